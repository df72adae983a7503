/*
 * Shows a popup of monthly guild-battle rankings with a user tab and a guild tab. Each tab has
 * several ranking types, a view of past months and a history log. Every view change asks the
 * server for one tab, type, year and month through dataContainer.Con.GetGvgMonthRanking. A
 * successful reply first stores the returned year, month, neighbouring months and own rank in
 * shared fields. Then SetRankingNodeData fills the labels and the list, and the Change* methods
 * switch which objects are visible. Each frame, Update runs FadeUpdate to cross-fade between the
 * summary panel and the list panel, and checks for the escape key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using CalreTo.SummonRoad;
using LitJson.CalreTo;

/// <summary>
/// Popup window class. Callers create it through the static Open or ReOpen and never construct it
/// directly.
/// </summary>
public class GVGMonthRankingWindow : PopupStackable
{
	/// <summary>
	/// Alpha step that FadeUpdate adds or removes each frame. Going from 0 it reaches 0.3, 0.6 and
	/// 0.9, then clamps to 1 on the fourth frame.
	/// </summary>
	private const float AddAlpha = 0.3f;

	[SerializeField]
	private UILabel m_MainTitleLabel;
	[SerializeField]
	private UILabel m_ListTitleLabel;

	[SerializeField]
	private OnClickCallAction m_CloseButton;
	[SerializeField]
	private OnClickCallAction m_DailyRankButton;
	[SerializeField]
	private OnClickCallAction m_RightMoveButton;
	[SerializeField]
	private OnClickCallAction m_LeftMoveButton;
	[SerializeField]
	private List<OnClickCallAction> m_UserButton = new List<OnClickCallAction>();
	[SerializeField]
	private List<OnClickCallAction> m_GuildButton = new List<OnClickCallAction>();
	[SerializeField]
	private List<OnClickCallAction> m_OldButton = new List<OnClickCallAction>();

	[SerializeField]
	private UIPanel m_BasePanel;
	[SerializeField]
	private UIPanel m_ListPanel;
	/// <summary>
	/// Index 0 and 1 are frame sprites and 2 is the title sprite. Indices 4–7 are the type
	/// highlights that ChangeUserButton dims to half alpha, except for the selected one.
	/// </summary>
	[SerializeField]
	private UISprite[] m_UserSprite;
	/// <summary>
	/// Index 0 and 1 are frame sprites and 2 is the title sprite. Indices 3–5 are the type
	/// highlights for guild types 0–2.
	/// </summary>
	[SerializeField]
	private UISprite[] m_GuildSprite;
	[SerializeField]
	private UISprite[] m_OldSprite;
	[SerializeField]
	private UILabel[] m_UserLabel;
	[SerializeField]
	private UILabel[] m_GuildLabel;
	[SerializeField]
	private UILabel[] m_OldLabel;
	/// <summary>
	/// Index 0 holds the log title. From index 1 on, labels come in pairs per history entry, a rank
	/// followed by a point. The array therefore needs at least twice the entry count plus one
	/// labels.
	/// </summary>
	[SerializeField]
	private UILabel[] m_LogLabel;
	/// <summary>
	/// ChangeOldRank hides entries from index 5 up for the past-month view. ChangeLog hides entries
	/// from index 1 up for the log view.
	/// </summary>
	[SerializeField]
	private GameObject[] m_UserDrawObj;
	/// <summary>
	/// ChangeOldRank hides entries from index 4 up for the past-month view. ChangeLog hides entries
	/// from index 1 up for the log view.
	/// </summary>
	[SerializeField]
	private GameObject[] m_GuildDrawObj;
	/// <summary>
	/// Index 0 is the previous-month button that SetOldRanking can dim and disable. ChangeLog
	/// toggles index 2 separately from the rest.
	/// </summary>
	[SerializeField]
	private GameObject[] m_OldRankDrawObj;
	/// <summary>
	/// Index 0 is shown in the normal and past-month views. Indices 1–7 belong to the log view.
	/// Indices 4/5 are the user/guild log content and 6/7 the user/guild log buttons.
	/// </summary>
	[SerializeField]
	private GameObject[] m_LogDrawObj;
	[SerializeField]
	private GameObject m_RightMoveObj;
	[SerializeField]
	private GameObject m_LeftMoveObj;
	[SerializeField]
	private UIScrollView m_LogUserPanelScroll;
	[SerializeField]
	private UIScrollView m_LogGuildPanelScroll;
	[SerializeField]
	private UIFlick m_WindowFlick;
	[SerializeField]
	private UIFlick m_ListWindowFlick;

	/// <summary>
	/// True when the user tab is shown, false for the guild tab. It selects tab 0 or 1 in every
	/// request and picks which label set receives data.
	/// </summary>
	private bool m_UserTabEnable = true;
	/// <summary>
	/// True while the past-month view is shown. Only ChangeOldRank assigns it outside of _ReOpen.
	/// </summary>
	private bool m_OldRankEnable = false;
	/// <summary>
	/// False fades toward the summary panel (m_BasePanel) and true fades toward the list panel
	/// (m_ListPanel). FadeUpdate acts on it every frame.
	/// </summary>
	private bool m_RankingView = false;
	/// <summary>
	/// True while the history log is shown. ChangeLog keeps it in step, and the return buttons
	/// branch on it.
	/// </summary>
	private bool m_LogView = false;

	/// <summary>
	/// Selected user ranking type, 0–3. ClickUserButton changes it only after a successful reply,
	/// so a failed request keeps the previous selection.
	/// </summary>
	private int m_UserButtonID = 0;
	/// <summary>
	/// Selected guild ranking type, 0–2. ClickGuildButton changes it only after a successful reply.
	/// </summary>
	private int m_GuildButtonID = 0;
	/// <summary>
	/// Year and month of the ranking on screen. They stay -1 until the first reply arrives, and
	/// every successful reply overwrites them with the server's values.
	/// </summary>
	private int m_NowYear = -1;
	private int m_NowMonh = -1;
	/// <summary>
	/// Neighbouring months from the last reply. SetOldRanking and SetOldRankData read them, and
	/// they treat -1 as no such month.
	/// </summary>
	private int m_NextYear = -1;
	private int m_NextMonh = -1;
	private int m_PrevYear = -1;
	private int m_PrevMonh = -1;
	/// <summary>
	/// Own rank from the last reply, -1 before any reply. GetRank exposes it.
	/// </summary>
	private int m_MyRank = -1;

	/// <summary>
	/// Scroll list component created in Awake under m_ListPanel. The list is filled through its
	/// m_ViewList and configured through SetListParam.
	/// </summary>
	private GVGMenuMonthRanking m_MonthRanking = null;

	/// <summary>
	/// Loads the prefab and starts the first request for the current month with the stored tab and
	/// type. The window stays inactive until the reply arrives.
	/// </summary>
	public static void Open()
	{
		PopupStackable.load<GVGMonthRankingWindow>("Prefabs/Frontmost/GVGMonthRanking")._Open();
	}
	
	/// <summary>
	/// The -1 year and month let the server choose the month. The reply's Year and Monh then become
	/// the current month for every later request.
	/// </summary>
	private void _Open()
	{
		int nTab = 0;
		int nType = m_UserButtonID;
		if ( m_UserTabEnable==false ) {
			nTab = 1;
			nType = m_GuildButtonID;
		}

		// The wait icon runs from here until the success callback or RankingError stops it.
		WaitIcon.Go(timeout: 0.8f);
		dataContainer.Cm.setTask(
			dataContainer.Con.GetGvgMonthRanking(
				nTab, ////nTab 0或ユーザー、1或ギルド
				nType, ////nType ユーザー：0戦績、1救援、2SP、3救援回数　ギルド：0戦績、1累計、2レート
				-1, ////年
				-1, ////月
				(GetGvgMonthRankingResponse GvgRankingRes) => {
					// finish and WaitIcon.Stop run before any result check, so the error path also
					// leaves the wait icon stopped.
					dataContainer.Cm.finish();
					WaitIcon.Stop();

					if ( GvgRankingRes.Rescode==0 ) {
						//今月ランキング
						m_NowYear = GvgRankingRes.Year; ////年
						m_NowMonh = GvgRankingRes.Monh; ////月
						m_NextYear = GvgRankingRes.NextYear; ////次年
						m_NextMonh = GvgRankingRes.NextMonh; ////次月
						m_PrevYear = GvgRankingRes.PrevYear; ////前年
						m_PrevMonh = GvgRankingRes.PrevMonh; ////前月
						// Reading element 0 requires the server to return at least one own-rank
						// entry in RankingSelf.
						m_MyRank = GvgRankingRes.RankingSelf[0].ranking;
						
						////表示
						this.appear();
						// Data is written first and visibility switched afterwards. This way
						// ChangeUserButton and ChangeGuildButton, which call UpdateOldRankData,
						// work on the new reply.
						SetRankingNodeData(GvgRankingRes.RankingSelf[0],GvgRankingRes.RankingListClan.ToArray());

						////表示切り替え
						if ( m_UserTabEnable==true ) {
							ChangeTab(m_UserTabEnable);
							ChangeOldRank(m_OldRankEnable);
							ChangeUserButton(m_UserButtonID);
							ChangeLog(m_LogView);
						}
						else {
							ChangeTab(m_UserTabEnable);
							ChangeOldRank(m_OldRankEnable);
							ChangeGuildButton(m_GuildButtonID);
							ChangeLog(m_LogView);
						}

						// The window is activated only after every view has been set. Because
						// Awake deactivates it, a failed request never shows a half-filled window.
						this.gameObject.SetActive(true);
					}
					else {
						//通信完了が失敗していたら、
						CloseError(GvgRankingRes.Rescode);
					}
				},
				RankingError(_Open),
				() => {
					//キャンセルはいらん
				},
				(progress) => {
					WaitIcon.Progress(progress);
				}
			)
		);
	}


	/// <summary>
	/// Reopens the window in a saved state. The parameters match the accessors GetYear, GetMonh,
	/// IsUserTab, IsOldRank, GetUserTabID, GetGuildTabID and GetSliderValue, so another screen can
	/// save those values and restore the view.
	/// </summary>
	public static void ReOpen(int year,int monh,bool user,bool old_rank,int user_tab_id,int guild_tab_id,float slider_value)
	{
		PopupStackable.load<GVGMonthRankingWindow>("Prefabs/Frontmost/GVGMonthRanking")._ReOpen(year,monh,user,old_rank,user_tab_id,guild_tab_id,slider_value);
	}
	
	/// <summary>
	/// Restores the saved selections before the request, so the request uses the saved tab, type
	/// and month instead of -1.
	/// </summary>
	private void _ReOpen(int year,int monh,bool user,bool old_rank,int user_tab_id,int guild_tab_id,float slider_value)
	{
		m_NowYear = year;
		m_NowMonh = monh;

		////選択味再現
		m_UserTabEnable = user;
		m_OldRankEnable = old_rank;
		m_UserButtonID = user_tab_id;
		m_GuildButtonID = guild_tab_id;

		// The log view is not restored. The list panel is shown, because m_RankingView = true
		// makes FadeUpdate fade the list in.
		m_LogView = false;
		m_RankingView = true;

		////再取得
		Action open_action=null;
		open_action = new Action(()=>{

			int nTab = 0;
			int nType = m_UserButtonID;
			if ( m_UserTabEnable==false ) {
				nTab = 1;
				nType = m_GuildButtonID;
			}
			
			WaitIcon.Go(timeout: 0.8f);
			dataContainer.Cm.setTask(
				dataContainer.Con.GetGvgMonthRanking(
					nTab, ////nTab 0或ユーザー、1或ギルド
					nType, ////nType ユーザー：0戦績、1救援、2SP、3救援回数　ギルド：0戦績、1累計、2レート
					m_NowYear, ////年
					m_NowMonh, ////月
					(GetGvgMonthRankingResponse GvgRankingRes) => {
						dataContainer.Cm.finish();
						WaitIcon.Stop();
						
						if ( GvgRankingRes.Rescode==0 ) {
							//今月ランキング
							m_NowYear = GvgRankingRes.Year; ////年
							m_NowMonh = GvgRankingRes.Monh; ////月
							m_NextYear = GvgRankingRes.NextYear; ////次年
							m_NextMonh = GvgRankingRes.NextMonh; ////次月
							m_PrevYear = GvgRankingRes.PrevYear; ////前年
							m_PrevMonh = GvgRankingRes.PrevMonh; ////前月
							m_MyRank = GvgRankingRes.RankingSelf[0].ranking;
							
							////表示
							this.appear();
							SetRankingNodeData(GvgRankingRes.RankingSelf[0],GvgRankingRes.RankingListClan.ToArray());
							
							////表示切り替え
							if ( m_UserTabEnable==true ) {
								ChangeTab(m_UserTabEnable);
								ChangeOldRank(m_OldRankEnable);
								ChangeUserButton(m_UserButtonID);
								ChangeLog(m_LogView);
								
								////旧ランキング一覧
								if ( m_OldRankEnable==true ) {
									// ChangeOldRank(true) was already applied above when
									// m_OldRankEnable is true. This second call re-applies it
									// after ChangeLog, which can show m_UserDrawObj again, and
									// UpdateOldRankData then refreshes the past-month title and
									// list parameters.
									ChangeOldRank(m_OldRankEnable);
									UpdateOldRankData();
								}
							}
							else {
								ChangeTab(m_UserTabEnable);
								ChangeOldRank(m_OldRankEnable);
								ChangeGuildButton(m_GuildButtonID);
								ChangeLog(m_LogView);
								
								////旧ランキング一覧
								if ( m_OldRankEnable==true ) {
									ChangeOldRank(m_OldRankEnable);
									UpdateOldRankData();
								}
							}

							////バーの位置
							m_MonthRanking.SetSliderValue(slider_value);
							
							this.gameObject.SetActive(true);
						}
						else {
							//通信完了が失敗していたら、
							CloseError(GvgRankingRes.Rescode);
						}
					},
					RankingError(open_action),
					() => {
						//キャンセルはいらん
					},
					(progress) => {
						WaitIcon.Progress(progress);
					}
				)
			);
		});
		// Runs the request once. Retries from the error popup call the same delegate again.
		open_action();
	}

	//==============================================================================
	// MonoBehaviour method
	//==============================================================================
	
	void Awake()
	{
		// The window starts inactive so nothing shows before the first reply. The list component
		// gets a back-reference to this window.
		this.gameObject.SetActive(false);
		m_MonthRanking = GVGMenuMonthRanking.GetInstance(m_ListPanel.transform);
		m_MonthRanking.RankingWindow = this;

		///////////////////////////////////////////////////////////////
		//おまけ

		m_CloseButton.m_Action = new Action(()=>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			this.close();
		});

		m_DailyRankButton.m_Action = new Action(()=>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Opens the daily ranking with dataContainer.GvgInfo.gvg_ranking_list, then closes
			// this popup.
			GVGDailyRankingWindow.Open(dataContainer.GvgInfo.gvg_ranking_list);
			this.close();
		});

		//右に動かすボタン
		m_RightMoveButton.m_Action = new Action(()=>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			m_RankingView = true;
			m_RightMoveObj.SetActive(true);
			m_LeftMoveObj.SetActive(true);
		});

		//左に動かすボタン
		m_LeftMoveButton.m_Action = new Action(()=>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			m_RankingView = false;
			m_RightMoveObj.SetActive(true);
			m_LeftMoveObj.SetActive(true);
		});
		
		///////////////////////////////////////////////////////////////
		//ユーザー

		m_UserButton[0].m_Action = new Action(()=>{
		});

		//ボタン1を押した時
		m_UserButton[1].m_Action = new Action(()=>{

			////現在ログ表示なら、
			if ( m_LogView==true ) {

				// In the log view this returns to the user ranking without a request, using the
				// data already loaded.
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				////ここに戻る
				m_UserTabEnable = true;
				ChangeTab(m_UserTabEnable);
				ChangeOldRank(m_OldRankEnable);
				ChangeUserButton(m_UserButtonID);

				ChangeLog(m_LogView);
			}
			
			////通常ならば
			else {
				//ユーザー貢献

				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				// Outside the log view, this reloads the current user type for the stored month
				// and switches to the user tab on success.
				WaitIcon.Go(timeout: 0.8f);
				dataContainer.Cm.setTask(
					dataContainer.Con.GetGvgMonthRanking(
						0, ////nTab 0或ユーザー、1或ギルド
						m_UserButtonID, ////nType ユーザー：0戦績、1救援、2SP、3救援回数　ギルド：0戦績、1累計、2レート
						m_NowYear, ////年
						m_NowMonh, ////月
						(GetGvgMonthRankingResponse GvgRankingRes) => {
							dataContainer.Cm.finish();
							WaitIcon.Stop();

							if ( GvgRankingRes.Rescode==0 ) {
								//今月ランキング
								m_NowYear = GvgRankingRes.Year; ////年
								m_NowMonh = GvgRankingRes.Monh; ////月
								m_NextYear = GvgRankingRes.NextYear; ////次年
								m_NextMonh = GvgRankingRes.NextMonh; ////次月
								m_PrevYear = GvgRankingRes.PrevYear; ////前年
								m_PrevMonh = GvgRankingRes.PrevMonh; ////前月
								// m_UserTabEnable is set only after the reply. Before that point,
								// SetRankingNodeData would still see the previous tab.
								m_MyRank = GvgRankingRes.RankingSelf[0].ranking;

								////切り替え
								m_UserTabEnable = true;

								////ユーザーランキングに取得と表示ランキング取得
								SetRankingNodeData(GvgRankingRes.RankingSelf[0],GvgRankingRes.RankingListClan.ToArray());
								// Same view switch as _Open, except ChangeLog, which is not needed
								// because this branch only runs outside the log view.
								ChangeTab(m_UserTabEnable);
								ChangeOldRank(m_OldRankEnable);
								ChangeUserButton(m_UserButtonID);
							}
							else {
								//通信完了が失敗していたら、
								CloseError(GvgRankingRes.Rescode);
							}
						},
						RankingError(m_UserButton[1].m_Action),
						() => {
							//キャンセルはいらん
						},
						(progress) => {
							WaitIcon.Progress(progress);
						}
					)
				);
			}
		});

		//ユーザー月間
		m_UserButton[2].m_Action = new Action( () => {
			// Button index and ranking type differ by 2. This button requests type 0, and its own
			// action is passed so that a retry repeats the same click.
			ClickUserButton(0,m_UserButton[2].m_Action);	////クリック動作と戻り値
		});
		
		//ユーザーSPアップ
		m_UserButton[3].m_Action = new Action( () => {
			// Requests user type 1 and passes its own action for a retry.
			ClickUserButton(1,m_UserButton[3].m_Action);	////クリック動作と戻り値
		});

		//ユーザー救援
		m_UserButton[4].m_Action = new Action( () => {
			// Requests user type 2 and passes its own action for a retry.
			ClickUserButton(2,m_UserButton[4].m_Action);	////クリック動作と戻り値
		});

		//ユーザー累計回数救援
		m_UserButton[5].m_Action = new Action( () => {
			// Requests user type 3 and passes its own action for a retry.
			ClickUserButton(3,m_UserButton[5].m_Action);	////クリック動作と戻り値
		});

		//報酬ボタン
		m_UserButton[6].m_Action = new Action( () => {
			// Opens the reward page from dataContainer.InfoURL in a full-mode web view. No ranking
			// request is made.
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			//GameObjectを持った、WebViewPopupを取得できる
			WebViewPopup webViewPopup = Global.CreateWebViewObject().GetComponent<WebViewPopup>();

			//スプラッシュ作成
			webViewPopup.Opening(new WebViewPopup.InitialState().Set("報酬について", dataContainer.InfoURL + "webview_html/event/gvg_ranking_reward.php", () =>
			{
			})
			.SetReceiver((string link) =>
			{
				// Links inside the page are passed to MainMenu.ChangeMenu. The web view closes
				// only when that call returns true.
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				//メニューが有効の時だけ動作させる
				if (MainMenu.GetInstance().ChangeMenu(link))
				{
					// Only the web view closes. This ranking window stays open behind the new
					// menu.
					webViewPopup.Close();
				}
			})
			.SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60))
			.SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(() =>
			{
				//メニュー含め非表示
				Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot,false);
			}, () =>
			{
				// The first full-mode action hides MainMenu's root and this second action shows it
				// again.
				Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
			})));

		});

		//先月
		m_UserButton[7].m_Action = new Action(()=>{
			// Requests the previous month stored from the last reply. On success the past-month
			// view is shown.
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			WaitIcon.Go(timeout: 0.8f);
			dataContainer.Cm.setTask(
				dataContainer.Con.GetGvgMonthRanking(
					0, ////nTab 0或ユーザー、1或ギルド
					m_UserButtonID, ////nType ユーザー：0戦績、1救援、2SP、3救援回数　ギルド：0戦績、1累計、2レート
					m_PrevYear, ////年
					m_PrevMonh, ////月
					(GetGvgMonthRankingResponse GvgRankingRes) => {
						// After success, m_NowYear and m_NowMonh hold the previous month, so
						// further requests and SetOldRanking's title use that month.
						dataContainer.Cm.finish();
						WaitIcon.Stop();

						if ( GvgRankingRes.Rescode==0 ) {
							//今月ランキング
							m_NowYear = GvgRankingRes.Year; ////年
							m_NowMonh = GvgRankingRes.Monh; ////月
							m_NextYear = GvgRankingRes.NextYear; ////次年
							m_NextMonh = GvgRankingRes.NextMonh; ////次月
							m_PrevYear = GvgRankingRes.PrevYear; ////前年
							m_PrevMonh = GvgRankingRes.PrevMonh; ////前月
							m_MyRank = GvgRankingRes.RankingSelf[0].ranking;
							
							////表示切り替え
							SetRankingNodeData(GvgRankingRes.RankingSelf[0],GvgRankingRes.RankingListClan.ToArray());
							// ChangeOldRank(true) stores the past-month state and runs
							// SetOldRanking with the fields just stored. UpdateOldRankData then
							// sets the past-month title for the current type.
							ChangeOldRank(true);
							UpdateOldRankData();
						}
						else {
							//通信完了が失敗していたら、
							CloseError(GvgRankingRes.Rescode);
						}
					},
					RankingError(m_UserButton[7].m_Action),
					() => {
						//キャンセルはいらん
					},
					(progress) => {
						WaitIcon.Progress(progress);
					}
				)
			);
		});
		
		//戦績ログ
		m_UserButton[8].m_Action = new Action(()=>{
			// Loads the history log. This request has no Rescode check, and the reply goes
			// straight into ChangeLog.
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			WaitIcon.Go(timeout: 0.8f);
			dataContainer.Cm.setTask(
				dataContainer.Con.GetGvgRankingHistory(
					(GetGvgRankingHistoryResponse GvgHistoryRes) => {
						// ChangeLog(true) hides the ranking objects, writes each history entry
						// into m_LogLabel and sets m_LogView.
						dataContainer.Cm.finish();
						WaitIcon.Stop();

						//表示切り替え
						ChangeLog(true,GvgHistoryRes.History.ToArray());
					},
					RankingError(m_UserButton[8].m_Action),
					() => {
						//キャンセルはいらん
					},
					(progress) => {
						WaitIcon.Progress(progress);
					}
				)
			);
		});

		///////////////////////////////////////////////////////////////
		//ギルド

		m_GuildButton[0].m_Action = new Action(()=>{
		});

		//ボタン1を押した時
		m_GuildButton[1].m_Action = new Action(()=>{

			////現在ログ表示なら、
			if ( m_LogView==true ) {

				// Guild counterpart of the user return path. It leaves the log view using the data
				// already loaded.
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				////ここに戻る
				m_UserTabEnable = false;
				ChangeTab(m_UserTabEnable);
				ChangeOldRank(m_OldRankEnable);
				ChangeGuildButton(m_GuildButtonID);
				ChangeLog(m_LogView);
			}
			////通常ならば、
			else {
				//ギルド貢献

				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				// Reloads the current guild type for the stored month and switches to the guild
				// tab on success.
				WaitIcon.Go(timeout: 0.8f);
				dataContainer.Cm.setTask(
					dataContainer.Con.GetGvgMonthRanking(
						1, ////nTab 0或ユーザー、1或ギルド
						m_GuildButtonID, ////nType ユーザー：0戦績、1救援、2SP、3救援回数　ギルド：0戦績、1累計、2レート
						m_NowYear, ////年
						m_NowMonh, ////月
						(GetGvgMonthRankingResponse GvgRankingRes) => {
							dataContainer.Cm.finish();
							WaitIcon.Stop();

							// Same order as the user branch. Fields are stored, the tab flag is
							// set, then data is written and views are switched.
							if ( GvgRankingRes.Rescode==0 ) {
								//今月ランキング
								m_NowYear = GvgRankingRes.Year; ////年
								m_NowMonh = GvgRankingRes.Monh; ////月
								m_NextYear = GvgRankingRes.NextYear; ////次年
								m_NextMonh = GvgRankingRes.NextMonh; ////次月
								m_PrevYear = GvgRankingRes.PrevYear; ////前年
								m_PrevMonh = GvgRankingRes.PrevMonh; ////前月
								m_MyRank = GvgRankingRes.RankingSelf[0].ranking;

								////切り替え
								m_UserTabEnable = false;

								////ユーザーランキングに取得と表示ランキング取得
								SetRankingNodeData(GvgRankingRes.RankingSelf[0],GvgRankingRes.RankingListClan.ToArray());
								ChangeTab(m_UserTabEnable);
								ChangeOldRank(m_OldRankEnable);
								ChangeGuildButton(m_GuildButtonID);
							}
							else {
								//通信完了が失敗していたら、
								CloseError(GvgRankingRes.Rescode);
							}
						},
						RankingError(m_GuildButton[1].m_Action),
						() => {
							//キャンセルはいらん
						},
						(progress) => {
							WaitIcon.Progress(progress);
						}
					)
				);
			}
		});
		
		//ギルド月間
		m_GuildButton[2].m_Action = new Action( () => {
			// Requests guild type 0 and passes its own action for a retry.
			ClickGuildButton(0,m_GuildButton[2].m_Action);	////クリック動作と戻り値
		});
		
		//ギルド月間
		m_GuildButton[3].m_Action = new Action( () => {
			// Requests guild type 1 and passes its own action for a retry.
			ClickGuildButton(1,m_GuildButton[3].m_Action);	////クリック動作と戻り値
		});

		//ギルドレート
		m_GuildButton[4].m_Action = new Action( () => {
			// Requests guild type 2 and passes its own action for a retry.
			ClickGuildButton(2,m_GuildButton[4].m_Action);	////クリック動作と戻り値
		});

		//先月
		m_GuildButton[5].m_Action = new Action(()=>{
			// Requests the previous month for the current guild type and shows the past-month view
			// on success.
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			WaitIcon.Go(timeout: 0.8f);
			dataContainer.Cm.setTask(
				dataContainer.Con.GetGvgMonthRanking(
					1, ////nTab 0或ユーザー、1或ギルド
					m_GuildButtonID, ////nType ユーザー：0戦績、1救援、2SP、3救援回数　ギルド：0戦績、1累計、2レート
					m_PrevYear, ////年
					m_PrevMonh, ////月
					(GetGvgMonthRankingResponse GvgRankingRes) => {
						dataContainer.Cm.finish();
						WaitIcon.Stop();
						
						if ( GvgRankingRes.Rescode==0 ) {
							//今月ランキング
							m_NowYear = GvgRankingRes.Year; ////年
							m_NowMonh = GvgRankingRes.Monh; ////月
							m_NextYear = GvgRankingRes.NextYear; ////次年
							m_NextMonh = GvgRankingRes.NextMonh; ////次月
							m_PrevYear = GvgRankingRes.PrevYear; ////前年
							m_PrevMonh = GvgRankingRes.PrevMonh; ////前月
							m_MyRank = GvgRankingRes.RankingSelf[0].ranking;

							////表示切り替え
							SetRankingNodeData(GvgRankingRes.RankingSelf[0],GvgRankingRes.RankingListClan.ToArray());
							// ChangeOldRank(true) runs SetOldRanking with the newly stored months.
							// UpdateOldRankData then sets the guild past-month title.
							ChangeOldRank(true);
							UpdateOldRankData();
						}
						else {
							//通信完了が失敗していたら、
							CloseError(GvgRankingRes.Rescode);
						}
					},
					RankingError(m_GuildButton[5].m_Action),
					() => {
						//キャンセルはいらん
					},
					(progress) => {
						WaitIcon.Progress(progress);
					}
				)
			);
		});
		
		//戦績ログ
		m_GuildButton[6].m_Action = new Action(()=>{
			// Loads the same history request as the user log button. ChangeLog picks the guild
			// layout because m_UserTabEnable is false.
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			WaitIcon.Go(timeout: 0.8f);
			dataContainer.Cm.setTask(
				dataContainer.Con.GetGvgRankingHistory(
					(GetGvgRankingHistoryResponse GvgHistoryRes) => {
						dataContainer.Cm.finish();
						WaitIcon.Stop();
						
						//表示切り替え
						ChangeLog(true,GvgHistoryRes.History.ToArray());
					},
					RankingError(m_GuildButton[6].m_Action),
					() => {
						//キャンセルはいらん
					},
					(progress) => {
						WaitIcon.Progress(progress);
					}
				)
			);
		});
		
		///////////////////////////////////////////////////////////////
		//月間ランキング

		//昔ランキング
		m_OldButton[0].m_Action = new Action(()=>{
			// Moves one month back, using the previous month stored from the last reply.
			this.SetOldRankData(false);	////クリック動作と戻り値
		});
		
		//新ランキング
		m_OldButton[1].m_Action = new Action(()=>{
			// Moves one month forward, using the next month stored from the last reply.
			this.SetOldRankData(true);	////クリック動作と戻り値
		});

		//月間ランキングからの戻るボタン
		m_OldButton[2].m_Action = new Action(()=>{

			//ログ表示だったなら、
			if ( m_LogView==true ) {
				// From the log view, this reloads the current type and passes log_return = true,
				// so the reply also calls ChangeLog(false).
				if ( m_UserTabEnable==true ) {
					ClickUserButton(m_UserButtonID,m_OldButton[2].m_Action,true);	////クリック動作と戻り値
				}
				else {
					ClickGuildButton(m_GuildButtonID,m_OldButton[2].m_Action,true);	////クリック動作と戻り値
				}
			}

			else {
				// Outside the log view, this reloads the current month with -1 year and month and
				// leaves the past-month view.
				int nTab = 0;
				int nType = m_UserButtonID;
				if ( m_UserTabEnable==false ) {
					nTab = 1;
					nType = m_GuildButtonID;
				}
				
				WaitIcon.Go(timeout: 0.8f);
				dataContainer.Cm.setTask(
					dataContainer.Con.GetGvgMonthRanking(
						nTab, ////nTab 0或ユーザー、1或ギルド
						nType, ////nType ユーザー：0戦績、1救援、2SP、3救援回数　ギルド：0戦績、1累計、2レート
						-1, ////年
						-1, ////月
						(GetGvgMonthRankingResponse GvgRankingRes) => {
							dataContainer.Cm.finish();
							WaitIcon.Stop();

							// On success, m_Now*, m_Next* and m_Prev* are replaced by the current
							// month's values, which ends the past-month navigation.
							if ( GvgRankingRes.Rescode==0 ) {
								//今月ランキング
								m_NowYear = GvgRankingRes.Year; ////年
								m_NowMonh = GvgRankingRes.Monh; ////月
								m_NextYear = GvgRankingRes.NextYear; ////次年
								m_NextMonh = GvgRankingRes.NextMonh; ////次月
								m_PrevYear = GvgRankingRes.PrevYear; ////前年
								m_PrevMonh = GvgRankingRes.PrevMonh; ////前月
								m_MyRank = GvgRankingRes.RankingSelf[0].ranking;
								
								////本物ランキングに取得と表示ランキング取得
								SetRankingNodeData(GvgRankingRes.RankingSelf[0],GvgRankingRes.RankingListClan.ToArray());
								
								////表示切り替え
								if ( m_UserTabEnable==true ) {
									// ChangeOldRank(false), called after this block, re-shows
									// every draw object of the active tab and resets the list
									// parameters and main title.
									ChangeTab(m_UserTabEnable);
									ChangeUserButton(m_UserButtonID);
								}
								else {
									ChangeTab(m_UserTabEnable);
									ChangeGuildButton(m_GuildButtonID);
								}

								////旧ランキング一覧
								ChangeOldRank(false);
							}
							else {
								//通信完了が失敗していたら、
								CloseError(GvgRankingRes.Rescode);
							}
						},
						RankingError(m_OldButton[2].m_Action),
						() => {
							//キャンセルはいらん
						},
						(progress) => {
							WaitIcon.Progress(progress);
						}
					)
				);
			}

		});

	}

	/// <summary>
	/// Back-key handling for Android and Windows player/editor only. Other platforms return at
	/// once.
	/// </summary>
	void EscapeKeyAction()
	{
		if ( Application.platform != RuntimePlatform.Android &&
		     Application.platform != RuntimePlatform.WindowsPlayer &&
		    Application.platform != RuntimePlatform.WindowsEditor ) 
			return;

		// Ignored while the wait icon is active, so the window cannot close during a request.
		if(WaitIcon.IsMoving())
			return;
		
		if(!Input.GetKeyUp(KeyCode.Escape))
			return;

		// Uses the close button's action, so the back key plays the same sound and closes the same
		// way.
		if(m_CloseButton!=null && m_CloseButton.m_Action!=null) {
			m_CloseButton.m_Action();
		}
	}

	/// <summary>
	/// Runs every frame while the window is active. It handles flick switches and the panel fade,
	/// then the back key.
	/// </summary>
	void Update()
	{
		FadeUpdate();
		
		//エスケープキー戻るボタンの場合に対応
		EscapeKeyAction();
	}


	/// <summary>
	/// ==============================================================================
	/// タブの切り替え
	/// ==============================================================================
	/// </summary>
	void ChangeTab( bool bUser )
	{
		////ユーザーに変更するなら、
		if ( bUser==true ) {
			//ギルドを非表示
			for ( int i=0 ; i<m_GuildDrawObj.Length ; i++ ) {
				// ChangeTab: shows every draw object of one tab and hides every draw object of the
				// other. Callers that need a partial view call ChangeOldRank or ChangeLog
				// afterwards.
				m_GuildDrawObj[i].SetActive(false);
			}
			//ユーザー表示
			for ( int i=0 ; i<m_UserDrawObj.Length ; i++ ) {
				m_UserDrawObj[i].SetActive(true);
			}
		}
		//ギルドに変更するならば、
		else {
			//ユーザーを非表示
			for ( int i=0 ; i<m_UserDrawObj.Length ; i++ ) {
				m_UserDrawObj[i].SetActive(false);
			}
			//ギルド表示
			for ( int i=0 ; i<m_GuildDrawObj.Length ; i++ ) {
				m_GuildDrawObj[i].SetActive(true);
			}
		}
	}


	/// <summary>
	/// ==============================================================================
	/// ユーザーの各ボタンの動作
	/// ==============================================================================
	/// </summary>
	void ChangeUserButton( int nID )
	{
		// ChangeUserButton: selects user type nID. It resets the shared sprites and labels, then
		// sets the frame, title, texts, list parameters and button colliders for that type. An nID
		// outside 0–3 matches no case and leaves every highlight at half alpha.
		Global.GarbageCollection(true, true);
		////使いまわすので、初期化しておく
		m_UserSprite[4].color = new Color(1,1,1,0.5f);
		m_UserSprite[5].color = new Color(1,1,1,0.5f);
		m_UserSprite[6].color = new Color(1,1,1,0.5f);
		m_UserSprite[7].color = new Color(1,1,1,0.5f);
		
		// The footer texts are reset on each call, so the type cases share one default.
		m_UserLabel[3].text = "[dad1d2]・ランキングは、ギルドバトル終了から約30分後に更新されます。";
		m_UserLabel[4].text = "[dad1d2]　※ランキング更新には時間が掛かる場合があります。";
		m_UserLabel[5].text = "[ffe400]・ランキングは、毎月1日にリセットされます。";

		////通常は残しておく
		m_LogDrawObj[0].SetActive(true);
		
		//初期化
		int nSetType = nID;

		// Case n lights m_UserSprite[4 + n] and disables the collider of m_UserButton[2 + n]. The
		// selected type cannot be re-requested, while the other three stay clickable.
		switch( nSetType ) {
		////1個目
		case 0:
			////変化
			m_UserSprite[4].color = new Color(1,1,1,1);
			m_UserSprite[0].spriteName = "tx_g_rank_frame_r2";
			m_UserSprite[1].spriteName = "tx_g_rank_frame_r1";
			m_UserSprite[2].spriteName = "tx_g_rank_title_user1";
			////ローカルラベル
			m_UserLabel[0].text = "1試合中に獲得した貢献ポイントでランキングが決まります。";
			////リストラベル
			m_ListTitleLabel.text = "個人貢献ポイントランキング(1試合)";
			////使うのを保持
			m_MonthRanking.SetListParam(_ListType:false, _RankingType:0);
			////探し式
			m_UserButton[2].gameObject.GetComponent<BoxCollider>().enabled=false;
			m_UserButton[3].gameObject.GetComponent<BoxCollider>().enabled=true;
			m_UserButton[4].gameObject.GetComponent<BoxCollider>().enabled=true;
			m_UserButton[5].gameObject.GetComponent<BoxCollider>().enabled=true;
			break;
		case 1:
			////変化
			m_UserSprite[5].color = new Color(1,1,1,1);
			m_UserSprite[0].spriteName = "tx_g_rank_frame_r2";
			m_UserSprite[1].spriteName = "tx_g_rank_frame_r1";
			m_UserSprite[2].spriteName = "tx_g_rank_title_user2";
			////ローカルラベル
			m_UserLabel[0].text = "1ヶ月間で獲得した貢献ポイントでランキングが決まります。";
			////リストラベル
			m_ListTitleLabel.text = "個人貢献ポイントランキング(累計/1ヶ月)";
			////使うのを保持
			m_MonthRanking.SetListParam(_ListType:false, _RankingType:0);
			////探し式
			m_UserButton[2].gameObject.GetComponent<BoxCollider>().enabled=true;
			m_UserButton[3].gameObject.GetComponent<BoxCollider>().enabled=false;
			m_UserButton[4].gameObject.GetComponent<BoxCollider>().enabled=true;
			m_UserButton[5].gameObject.GetComponent<BoxCollider>().enabled=true;
			break;
		case 2:
			////変化
			m_UserSprite[6].color = new Color(1,1,1,1);
			m_UserSprite[0].spriteName = "tx_g_rank_frame_b2";
			m_UserSprite[1].spriteName = "tx_g_rank_frame_b1";
			m_UserSprite[2].spriteName = "tx_g_rank_title_user3";
			////ローカルラベル
			m_UserLabel[0].text = "1ヶ月間で行ったSPアップ回数の累計でランキングが決まります。";
			////リストラベル
			m_ListTitleLabel.text = "個人SPアップ回数ランキング(累計/1ヶ月)";
			////使うのを保持
			m_MonthRanking.SetListParam(_ListType:false, _RankingType:1);
			////探し式
			m_UserButton[2].gameObject.GetComponent<BoxCollider>().enabled=true;
			m_UserButton[3].gameObject.GetComponent<BoxCollider>().enabled=true;
			m_UserButton[4].gameObject.GetComponent<BoxCollider>().enabled=false;
			m_UserButton[5].gameObject.GetComponent<BoxCollider>().enabled=true;
			break;
		case 3:
			////変化
			m_UserSprite[7].color = new Color(1,1,1,1);
			m_UserSprite[0].spriteName = "tx_g_rank_frame_g2";
			m_UserSprite[1].spriteName = "tx_g_rank_frame_g1";
			m_UserSprite[2].spriteName = "tx_g_rank_title_user4";
			////ローカルラベル
			m_UserLabel[0].text = "1ヶ月間で行った救援回数の累計でランキングが決まります。";
			////リストラベル
			m_ListTitleLabel.text = "個人救援回数ランキング(累計/1ヶ月)";
			////使うのを保持
			m_MonthRanking.SetListParam(_ListType:false		, _RankingType:1);
			////探し式
			m_UserButton[2].gameObject.GetComponent<BoxCollider>().enabled=true;
			m_UserButton[3].gameObject.GetComponent<BoxCollider>().enabled=true;
			m_UserButton[4].gameObject.GetComponent<BoxCollider>().enabled=true;
			m_UserButton[5].gameObject.GetComponent<BoxCollider>().enabled=false;
			break;
		}
		////共通
		m_UserSprite[2].MakePixelPerfect();
		m_UserSprite[3].MakePixelPerfect();
		
		////旧ランキング一覧
		UpdateOldRankData();

		////ここでは、移動させず、Updateで枠を移動させるかを操作している
		if ( m_RankingView==false ) {

			// The alphas are set at once instead of faded, so the selected panel is fully visible
			// right after a reply. m_RankingView then picks which move arrow is shown.
			m_BasePanel.alpha = 1;
			m_ListPanel.alpha = 0;
			m_RightMoveObj.SetActive(true);
			m_LeftMoveObj.SetActive(false);
		}
		else {
			m_BasePanel.alpha = 0;
			m_ListPanel.alpha = 1;
			m_RightMoveObj.SetActive(false);
			m_LeftMoveObj.SetActive(true);
		}

	}


	/// <summary>
	/// ==============================================================================
	/// ギルドの各ボタンの動作
	/// ==============================================================================
	/// </summary>
	void ChangeGuildButton( int nID )
	{

		// ChangeGuildButton: guild counterpart of ChangeUserButton with types 0–2. Case n lights
		// m_GuildSprite[3 + n] and disables the collider of m_GuildButton[2 + n].
		Global.GarbageCollection(true, true);
		////使いまわすので、初期化しておく
		m_GuildSprite[3].color = new Color(1,1,1,0.5f);
		m_GuildSprite[4].color = new Color(1,1,1,0.5f);
		m_GuildSprite[5].color = new Color(1,1,1,0.5f);

		// The three footer labels are reset before the switch because case 2 overwrites them.
		// Without the reset, its texts would remain after switching to type 0 or 1.
		m_GuildLabel[3].text = "[dad1d2]・ランキングは、ギルドバトル終了から約30分後に更新されます。";
		m_GuildLabel[4].text = "[dad1d2]　※ランキング更新には時間が掛かる場合があります。";
		m_GuildLabel[5].text = "[ffe400]・ランキングは、毎月1日の13時頃にリセットされます。";

		////通常は残しておく
		m_LogDrawObj[0].SetActive(true);

		//初期化
		int nSetType = nID;

		switch( nSetType ) {
		////1個目
		case 0:
			////変化
			m_GuildSprite[3].color = new Color(1,1,1,1);
			m_GuildSprite[0].spriteName = "tx_g_rank_frame_y2";
			m_GuildSprite[1].spriteName = "tx_g_rank_frame_y1";
			m_GuildSprite[2].spriteName = "tx_g_rank_title_guild1";
			////ローカルラベル
			m_GuildLabel[0].text = "1試合中に獲得した貢献ポイントでランキングが決まります。";
			////リストラベル
			m_ListTitleLabel.text = "ギルド貢献ポイントランキング(1試合)";
			////使うのを保持
			m_MonthRanking.SetListParam(_ListType:true, _RankingType:0);
			////探し式
			m_GuildButton[2].gameObject.GetComponent<BoxCollider>().enabled=false;
			m_GuildButton[3].gameObject.GetComponent<BoxCollider>().enabled=true;
			m_GuildButton[4].gameObject.GetComponent<BoxCollider>().enabled=true;
			break;
		case 1:
			////変化
			m_GuildSprite[4].color = new Color(1,1,1,1);
			m_GuildSprite[0].spriteName = "tx_g_rank_frame_y2";
			m_GuildSprite[1].spriteName = "tx_g_rank_frame_y1";
			m_GuildSprite[2].spriteName = "tx_g_rank_title_guild2";
			////ローカルラベル
			m_GuildLabel[0].text = "1ヶ月間で獲得した貢献ポイントでランキングが決まります。";
			////リストラベル
			m_ListTitleLabel.text = "ギルド貢献ポイントランキング(累計/1ヶ月)";
			////使うのを保持
			m_MonthRanking.SetListParam(_ListType:true, _RankingType:0);
			////探し式
			m_GuildButton[2].gameObject.GetComponent<BoxCollider>().enabled=true;
			m_GuildButton[3].gameObject.GetComponent<BoxCollider>().enabled=false;
			m_GuildButton[4].gameObject.GetComponent<BoxCollider>().enabled=true;
			break;
		case 2:
			////変化
			m_GuildSprite[5].color = new Color(1,1,1,1);
			m_GuildSprite[0].spriteName = "tx_g_rank_frame_p2";
			m_GuildSprite[1].spriteName = "tx_g_rank_frame_p1";
			m_GuildSprite[2].spriteName = "tx_g_rank_title_guild3";
			////ローカルラベル
			m_GuildLabel[0].text = "現在のギルドレートランキングが決まります。";
			// Type 2 uses its own footer texts, overwriting the defaults set above.
			m_GuildLabel[3].text = "[dad1d2]・ランキングは、午前5時頃に更新されます。";
			m_GuildLabel[4].text = "[dad1d2]　※ランキング更新には時間が掛かる場合があります。";
			m_GuildLabel[5].text = "[ffe400]・3日以上ギルドバトルに参加していないギルドは、集計の対象外となります。";
			////リストラベル
			m_ListTitleLabel.text = "ギルドレートランキング(デイリー)";
			////使うのを保持
			m_MonthRanking.SetListParam(_ListType:true, _RankingType:2);
			////探し式
			m_GuildButton[2].gameObject.GetComponent<BoxCollider>().enabled=true;
			m_GuildButton[3].gameObject.GetComponent<BoxCollider>().enabled=true;
			m_GuildButton[4].gameObject.GetComponent<BoxCollider>().enabled=false;
			break;
		}
		////共通
		m_GuildSprite[2].MakePixelPerfect();

		////旧ランキング一覧
		UpdateOldRankData();

		////ここでは、移動させず、Updateで枠を移動させるかを操作している
		if ( m_RankingView==false ) {

			// Unlike ChangeUserButton, this sets only the move arrows. The panel alphas are left
			// to FadeUpdate.
			m_RightMoveObj.SetActive(true);
			m_LeftMoveObj.SetActive(false);
		}
		else {

			m_RightMoveObj.SetActive(false);
			m_LeftMoveObj.SetActive(true);
		}
	}


	/// <summary>
	/// ==============================================================================
	/// 旧ランキング一覧へ移動する時あしあとアップデート
	/// ==============================================================================
	/// </summary>
	void ChangeOldRank( bool bChange )
	{
		////移動する
		if ( bChange==true ) {
			//ユーザー表示
			if ( m_UserTabEnable==true ) {
				// ChangeOldRank(true) keeps user draw objects 0–4 and hides the rest, to make room
				// for the past-month objects.
				for ( int i=5 ; i<m_UserDrawObj.Length ; i++ ) {
					m_UserDrawObj[i].SetActive(false);
				}
			}
			//ギルド表示
			else {
				// Guild draw objects 0–3 stay visible and the rest are hidden.
				for ( int i=4 ; i<m_GuildDrawObj.Length ; i++ ) {
					m_GuildDrawObj[i].SetActive(false);
				}
			}
			//旧ランキング表示
			for ( int i=0 ; i<m_OldRankDrawObj.Length ; i++ ) {
				m_OldRankDrawObj[i].SetActive(true);
			}
			//ログは全部表示
			m_LogDrawObj[0].SetActive(true);

			//旧ランキングの情報
			SetOldRanking();
		}
		else {
			//ユーザー表示
			if ( m_UserTabEnable==true ) {
				// ChangeOldRank(false) re-shows every draw object of the active tab and hides the
				// past-month objects.
				for ( int i=0 ; i<m_UserDrawObj.Length ; i++ ) {
					m_UserDrawObj[i].SetActive(true);
				}
			}
			//ギルド表示
			else {
				for ( int i=0 ; i<m_GuildDrawObj.Length ; i++ ) {
					m_GuildDrawObj[i].SetActive(true);
				}
			}
			//ランキング削除
			for ( int i=0 ; i<m_OldRankDrawObj.Length ; i++ ) {
				m_OldRankDrawObj[i].SetActive(false);
			}

			////使うのを保持
			if( m_UserTabEnable==true ){
				// The list parameters are set again from the stored type, using the same mapping
				// as ChangeUserButton and ChangeGuildButton. Any other type ID leaves them
				// unchanged.
				switch ( m_UserButtonID ) {
				case 0:
				case 1:
					m_MonthRanking.SetListParam(_ListType:false, _RankingType:0);
					break;
				case 2:
				case 3:
					m_MonthRanking.SetListParam(_ListType:false, _RankingType:1);
					break;
				}
			}
			else {
				switch ( m_GuildButtonID ) {
				case 0:
				case 1:
					m_MonthRanking.SetListParam(_ListType:true, _RankingType:0);
					break;
				case 2:
					m_MonthRanking.SetListParam(_ListType:true, _RankingType:2);
					break;
				}
			}

			// The month-specific title from SetOldRanking is replaced by the fixed monthly title.
			m_MainTitleLabel.text = "月間ランキング";
		}

		// The flag is stored last, and the list title's parent object is shown only outside the
		// past-month view.
		m_OldRankEnable = bChange;
		if ( m_OldRankEnable==false ) {
			m_ListTitleLabel.transform.parent.gameObject.SetActive(true);
		}
		else {
			m_ListTitleLabel.transform.parent.gameObject.SetActive(false);
		}
	}


	/// <summary>
	/// Only active in the past-month view. It copies the frame, title and texts of the stored type
	/// into the past-month widgets and sets the list parameters. Types outside the cases leave
	/// these unchanged.
	/// </summary>
	void UpdateOldRankData()
	{
		////もし、旧ランキングモードなら、
		if ( m_OldRankEnable==true ) {
			if ( m_UserTabEnable==true ) {
				switch ( m_UserButtonID ) {
				case 0:
					m_OldSprite[0].spriteName = "tx_g_rank_frame_r2";
					m_OldSprite[1].spriteName = "tx_g_rank_frame_r1";
					m_OldSprite[2].spriteName = "tx_g_rank_title_user1";
					m_OldLabel[2].text = "個人貢献ポイントランキング(1試合)";
					m_OldLabel[3].text = "1試合中に獲得した貢献ポイントでランキングが決まります。";
					m_MonthRanking.SetListParam(_ListType:false, _RankingType:0);
					break;
				case 1:
					m_OldSprite[0].spriteName = "tx_g_rank_frame_r2";
					m_OldSprite[1].spriteName = "tx_g_rank_frame_r1";
					m_OldSprite[2].spriteName = "tx_g_rank_title_user1";
					m_OldLabel[2].text = "個人貢献ポイントランキング(累計/1ヶ月)";
					m_OldLabel[3].text = "1ヶ月間で獲得した貢献ポイントでランキングが決まります。";
					m_MonthRanking.SetListParam(_ListType:false, _RankingType:0);
					break;
				case 2:
					m_OldSprite[0].spriteName = "tx_g_rank_frame_b2";
					m_OldSprite[1].spriteName = "tx_g_rank_frame_b1";
					m_OldSprite[2].spriteName = "tx_g_rank_title_user3";
					m_OldLabel[2].text = "個人SPアップ回数ランキング(累計/1ヶ月)";
					m_OldLabel[3].text = "1ヶ月間で行ったSPアップ回数の累計でランキングが決まります。";
					m_MonthRanking.SetListParam(_ListType:false, _RankingType:1);
					break;
				case 3:
					m_OldSprite[0].spriteName = "tx_g_rank_frame_g2";
					m_OldSprite[1].spriteName = "tx_g_rank_frame_g1";
					m_OldSprite[2].spriteName = "tx_g_rank_title_user4";
					m_OldLabel[2].text = "個人救援回数ランキング(累計/1ヶ月)";
					m_OldLabel[3].text = "1ヶ月間で行った救援回数の累計でランキングが決まります。";
					m_MonthRanking.SetListParam(_ListType:false, _RankingType:1);
					break;
				}
			}
			else {
				switch ( m_GuildButtonID ) {
				case 0:
					m_OldSprite[0].spriteName = "tx_g_rank_frame_y2";
					m_OldSprite[1].spriteName = "tx_g_rank_frame_y1";
					m_OldSprite[2].spriteName = "tx_g_rank_title_guild1";
					m_OldLabel[2].text = "ギルド貢献ポイントランキング(1試合)";
					m_OldLabel[3].text = "1試合中に獲得した貢献ポイントでランキングが決まります。";
					m_MonthRanking.SetListParam(_ListType:true, _RankingType:0);
					break;
				case 1:
					m_OldSprite[0].spriteName = "tx_g_rank_frame_y2";
					m_OldSprite[1].spriteName = "tx_g_rank_frame_y1";
					m_OldSprite[2].spriteName = "tx_g_rank_title_guild2";
					m_OldLabel[2].text = "ギルド貢献ポイントランキング(累計/1ヶ月)";
					m_OldLabel[3].text = "1ヶ月間で獲得した貢献ポイントでランキングが決まります。";
					m_MonthRanking.SetListParam(_ListType:true, _RankingType:0);
					break;
				case 2:
					m_OldSprite[0].spriteName = "tx_g_rank_frame_p2";
					m_OldSprite[1].spriteName = "tx_g_rank_frame_p1";
					m_OldSprite[2].spriteName = "tx_g_rank_title_guild3";
					m_OldLabel[2].text = "ギルドレートランキング(デイリー)";
					m_OldLabel[3].text = "現在のギルドレートランキングが決まります。";
					m_MonthRanking.SetListParam(_ListType:true, _RankingType:2);
					break;
				}
			}
			// Resizes the title sprite after its name may have changed.
			m_OldSprite[2].MakePixelPerfect();
		}
	}


	/// <summary>
	/// ==============================================================================
	/// 戦績レポートへ移動する時あしあとアップデート
	/// ==============================================================================
	/// </summary>
	void ChangeLog( bool bEnable, GvgMonthRankingHistoryContainer[] history_list=null )
	{
		// The flag is set before the branches, so every caller can rely on m_LogView matching the
		// view shown.
		m_LogView = bEnable;
		////戻すか
		if ( m_LogView==true ) {

			////ログ情報アップデート
			if ( history_list!=null ) {
				// Entries fill labels in pairs from index 1. Entry i uses label 2i+1 for its rank
				// and 2i+2 for its point, so two entries fill labels 1 to 4.
				int nLogPos = 1;
				for ( int i=0 ; i<history_list.Length ; i++ ) {
					////順位情報
					if ( history_list[i].ranking!=-1 ) {
						m_LogLabel[nLogPos].text = "[ffe400]" + history_list[i].ranking.ToString() + "位";
					}
					else {
						m_LogLabel[nLogPos].text = "[ffe400]-位";
					}
					nLogPos++;

					////防衛戦績
					m_LogLabel[nLogPos].text = history_list[i].point;

					// An empty point string is shown as a dash.
					if( m_LogLabel[nLogPos].text==string.Empty){
						m_LogLabel[nLogPos].text = "-";
					}
					nLogPos++;
				}
			}
			
			////移動ボタンを非表示にする
			m_RightMoveObj.SetActive(false);
			m_LeftMoveObj.SetActive(false);

			////ランキング表示
			m_OldRankDrawObj[2].SetActive(true);

			//ログは全部表示
			m_LogDrawObj[0].SetActive(false);
			m_LogDrawObj[1].SetActive(true);
			m_LogDrawObj[2].SetActive(true);
			m_LogDrawObj[3].SetActive(true);
			// The list panel object is deactivated in the log view. The false branch activates it
			// again.
			m_ListPanel.gameObject.SetActive(false);

			//ユーザー表示
			if ( m_UserTabEnable==true ) {
				////スクロールを戻しておく
				m_LogUserPanelScroll.ResetPosition();
				m_LogGuildPanelScroll.ResetPosition();

				// Only draw object 0 of the user tab remains visible next to the log.
				for ( int i=1 ; i<m_UserDrawObj.Length ; i++ ) {
					m_UserDrawObj[i].SetActive(false);
				}
				// Indices 4 and 6 are the user-side log objects, and 5 and 7 are the guild-side
				// ones.
				m_LogDrawObj[4].SetActive(true);
				m_LogDrawObj[5].SetActive(false);

				////ボタン操作
				m_LogDrawObj[6].SetActive(true);
				m_LogDrawObj[7].SetActive(false);

				m_LogLabel[0].text = "今までの記録(個人)";
			}
			//ギルド表示
			else {
				////スクロールを戻しておく
				m_LogUserPanelScroll.ResetPosition();
				m_LogGuildPanelScroll.ResetPosition();
				
				// Only draw object 0 of the guild tab remains visible next to the log.
				for ( int i=1 ; i<m_GuildDrawObj.Length ; i++ ) {
					m_GuildDrawObj[i].SetActive(false);
				}
				m_LogDrawObj[4].SetActive(false);
				m_LogDrawObj[5].SetActive(true);

				////ボタン操作
				m_LogDrawObj[6].SetActive(false);
				m_LogDrawObj[7].SetActive(true);

				m_LogLabel[0].text = "今までの記録(ギルド)";
			}
		}
		////標準状態に戻る
		else {
			////ランキング削除
			m_OldRankDrawObj[2].SetActive(false);

			//ログは全部表示
			m_LogDrawObj[0].SetActive(true);
			m_ListPanel.gameObject.SetActive(true);
			// Every log object from index 1 is hidden, and index 0 stays visible.
			for ( int i=1 ; i<m_LogDrawObj.Length ; i++ ) {
				m_LogDrawObj[i].SetActive(false);
			}

			//ユーザー表示
			if ( m_UserTabEnable==true ) {
				// Every draw object of the active tab is re-shown. A caller in the past-month view
				// has to call ChangeOldRank(true) afterwards to hide the extra objects again, as
				// _ReOpen does.
				for ( int i=0 ; i<m_UserDrawObj.Length ; i++ ) {
					m_UserDrawObj[i].SetActive(true);
				}
			}
			//ギルド表示
			else {
				for ( int i=0 ; i<m_GuildDrawObj.Length ; i++ ) {
					m_GuildDrawObj[i].SetActive(true);
				}
			}

			//ここでは、移動させず、Updateで枠を移動させるかを操作している
			if ( m_RankingView==false ) {

				// The arrow state matches m_RankingView, the same rule as in ChangeUserButton and
				// ChangeGuildButton.
				m_RightMoveObj.SetActive(true);
				m_LeftMoveObj.SetActive(false);
			}
			else {
				
				m_RightMoveObj.SetActive(false);
				m_LeftMoveObj.SetActive(true);
			}
		}
	}


	/// <summary>
	/// ==============================================================================
	/// 画面の切替用にかけるフェードの処理
	/// ==============================================================================
	/// </summary>
	void FadeUpdate()
	{
		// The flick checks run before the fade step. A switch triggered this frame therefore
		// starts fading in the same frame.
		SetAllRanking();
		SetMyRanking();


		////全ランキングへ移動する
		if ( m_RankingView==false ) {
			// Each frame moves both panel alphas one AddAlpha step toward the target and clamps
			// them to the 0–1 range.
			m_BasePanel.alpha += AddAlpha;
			if ( m_BasePanel.alpha>=1.0f ) {
				m_BasePanel.alpha = 1.0f;
			}

			m_ListPanel.alpha -= AddAlpha;
			if ( m_ListPanel.alpha<=0.0f ) {
				m_ListPanel.alpha = 0.0f;
			}
		}
		////マイランキングへ移動する
		else {
			m_BasePanel.alpha -= AddAlpha;
			if ( m_BasePanel.alpha<=0.0f ) {
				m_BasePanel.alpha = 0.0f;
			}

			m_ListPanel.alpha += AddAlpha;
			if ( m_ListPanel.alpha>=1.0f ) {
				m_ListPanel.alpha = 1.0f;
			}
		}

	}

	/// <summary>
	/// ==============================================================================
	/// アクセサ
	/// ==============================================================================
	/// </summary>
	public int GetRank()
	{
		// Own rank from the last successful reply, -1 before any reply.
		return m_MyRank;
	}
	/// <summary>
	/// Year of the ranking on screen. This is the value ReOpen takes as its year.
	/// </summary>
	public int GetYear()
	{
		return m_NowYear;
	}
	/// <summary>
	/// Month of the ranking on screen. This is the value ReOpen takes as its month.
	/// </summary>
	public int GetMonh()
	{
		return m_NowMonh;
	}
	public bool IsUserTab()
	{
		return m_UserTabEnable;
	}
	public bool IsOldRank()
	{
		return m_OldRankEnable;
	}
	public int GetUserTabID()
	{
		return m_UserButtonID;
	}
	public int GetGuildTabID()
	{
		return m_GuildButtonID;
	}
	/// <summary>
	/// Reads the slider position from the list component, for passing back into ReOpen.
	/// </summary>
	public float GetSliderValue()
	{
		return m_MonthRanking.GetSliderValue();
	}


	/// <summary>
	/// ==============================================================================
	/// リトライ処理
	/// ==============================================================================
	/// </summary>
	public RpcoderErrorHandler RankingError( Action retry )
	{
		// Builds the network error handler for one request. The popup offers two choices: retry
		// runs the given action again, and declining leads to a second popup that returns to the
		// title scene.
		return new RpcoderErrorHandler((errorType, message, targetScene, errorData) =>
			{
				WaitIcon.Stop();

				PopupMessage.Builder builder = new PopupMessage.Builder();
				builder
						.setText("通信に失敗しました。" + Global.getErrorCauseString(errorData) + "\nリトライしますか？")
						.addButton(
							PopupButton.typeNo,
							(PopupMessage p) =>
							{
								// Declining closes this popup after a delay and opens a
								// confirmation. Its OK button closes the ranking window, calls
								// Clear on dataContainer.Cm when it is not null, and loads the
								// "Title" scene.
								p.delayClose();

								PopupMessage.Builder b = new PopupMessage.Builder();
								b
									.setText("タイトルに戻ります。")
									.addButton(
										PopupButton.typeOk,
										(PopupMessage p2) =>
										{
											p2.close();

											//通信を強制的に抜ける
											this.close();
											if(dataContainer.Cm != null)
												dataContainer.Cm.Clear();
											
											Application.LoadLevel("Title");
										}
									)
									.open();
							}
						)
						.addButton(
							PopupButton.typeYes,
							(PopupMessage p) =>
							{
								// Retry closes the popup and calls the action given to
								// RankingError. That action is usually the button action or the
								// delegate that sent the failed request.
								p.close();
								retry();
							}
						)
						.open();
			}
		);
	}
	/// <summary>
	/// Used when the server replies with a nonzero Rescode. The popup shows the code, and its close
	/// button closes both the ranking window and the popup, with no retry offered.
	/// </summary>
	public void CloseError( int nError )
	{
		string eString = "通信エラーが発生しました。(エラー" + nError.ToString() + ")\nしばらく時間をあけてから\n再度、お試しください。";
		PopupMessage.Builder builder = new PopupMessage.Builder();
		builder.setText(eString).addButton(
			PopupButton.typeClose,
			(PopupMessage x) =>
			{
				//通信を強制的に抜ける
				this.close();
				//ポップアップを閉じる
				x.close();
			}
		).open();
	}

	/// <summary>
	/// ==============================================================================
	/// それぞれのボタン操作
	/// ==============================================================================
	/// </summary>
	//ボタンクリック処理
	private void ClickUserButton( int btn_id , Action set , bool log_return=false )
	{
		// ClickUserButton: requests user type btn_id for the stored month. The set parameter is
		// the action to repeat on a network retry. log_return additionally leaves the log view
		// after a successful reply.
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		
		WaitIcon.Go(timeout: 0.8f);
		dataContainer.Cm.setTask(
			dataContainer.Con.GetGvgMonthRanking(
				0, ////nTab 0或ユーザー、1或ギルド
				btn_id, ////nType ユーザー：0戦績、1救援、2SP、3救援回数　ギルド：0戦績、1累計、2レート
				m_NowYear, ////年
				m_NowMonh, ////月
				(GetGvgMonthRankingResponse GvgRankingRes) => {
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					
					if ( GvgRankingRes.Rescode==0 ) {
						//今月ランキング
						m_NowYear = GvgRankingRes.Year; ////年
						m_NowMonh = GvgRankingRes.Monh; ////月
						m_NextYear = GvgRankingRes.NextYear; ////次年
						m_NextMonh = GvgRankingRes.NextMonh; ////次月
						m_PrevYear = GvgRankingRes.PrevYear; ////前年
						m_PrevMonh = GvgRankingRes.PrevMonh; ////前月
						m_MyRank = GvgRankingRes.RankingSelf[0].ranking;
						// The selection is stored only on success, before ChangeUserButton reads
						// it.
						m_UserButtonID = btn_id;
						
						////表示切り替え
						SetRankingNodeData(GvgRankingRes.RankingSelf[0],GvgRankingRes.RankingListClan.ToArray());
						
						ChangeUserButton(m_UserButtonID);
						
						// ChangeLog(false) runs after ChangeUserButton, so the re-shown objects
						// and arrow state come from the newly selected type.
						if ( log_return==true ) {
							ChangeLog(false);
						}
					}
					else {
						//通信完了が失敗していたら、
						CloseError(GvgRankingRes.Rescode);
					}
				},
				RankingError(set),
				() => {
					//キャンセルはいらん
				},
				(progress) => {
					WaitIcon.Progress(progress);
				}
			)
		);
	}
	private void ClickGuildButton( int btn_id , Action set , bool log_return=false )
	{
		// ClickGuildButton: guild counterpart of ClickUserButton with tab 1.
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		
		WaitIcon.Go(timeout: 0.8f);
		dataContainer.Cm.setTask(
			dataContainer.Con.GetGvgMonthRanking(
				1, ////nTab 0或ユーザー、1或ギルド
				btn_id, ////nType ユーザー：0戦績、1救援、2SP、3救援回数　ギルド：0戦績、1累計、2レート
				m_NowYear, ////年
				m_NowMonh, ////月
				(GetGvgMonthRankingResponse GvgRankingRes) => {
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					
					if ( GvgRankingRes.Rescode==0 ) {
						//今月ランキング
						m_NowYear = GvgRankingRes.Year; ////年
						m_NowMonh = GvgRankingRes.Monh; ////月
						m_NextYear = GvgRankingRes.NextYear; ////次年
						m_NextMonh = GvgRankingRes.NextMonh; ////次月
						m_PrevYear = GvgRankingRes.PrevYear; ////前年
						m_PrevMonh = GvgRankingRes.PrevMonh; ////前月
						m_MyRank = GvgRankingRes.RankingSelf[0].ranking;
						// The guild selection is stored only on success, before ChangeGuildButton
						// reads it.
						m_GuildButtonID = btn_id;
						
						////表示切り替え
						SetRankingNodeData(GvgRankingRes.RankingSelf[0],GvgRankingRes.RankingListClan.ToArray());
						
						ChangeGuildButton(m_GuildButtonID);

						if ( log_return==true ) {
							ChangeLog(false);
						}
					}
					else {
						//通信完了が失敗していたら、
						CloseError(GvgRankingRes.Rescode);
					}
				},
				RankingError(set),
				() => {
					//キャンセルはいらん
				},
				(progress) => {
					WaitIcon.Progress(progress);
				}
			)
		);
	}

	/// <summary>
	/// ==============================================================================
	/// それぞれのテキストを書き換え
	/// ==============================================================================
	/// </summary>
	private void SetRankingNodeData(GvgMonthRankingSelfContainer my_rank , GvgMonthRankingClanContainer[] node_data )
	{
		////ヘッダー

		//ユーザー
		if ( m_UserTabEnable==true ) {
			// SetRankingNodeData: writes the own rank and point into the active tab's header and
			// into the past-month header. It then rebuilds the list array. A rank of -1 shows as a
			// dash rank and an empty point string as a dash.
			if ( my_rank.ranking!=-1 ) {
				m_UserLabel[1].text = "[ffe400]" + my_rank.ranking.ToString() + "位";
			}
			else {
				m_UserLabel[1].text = "[ffe400]-位";
			}
			m_UserLabel[2].text = my_rank.point;

			if ( my_rank.point==string.Empty ) {
				m_UserLabel[2].text = "-";
			}
		}
		//ギルド
		else {
			if ( my_rank.ranking!=-1 ) {
				m_GuildLabel[1].text = "[ffe400]" + my_rank.ranking.ToString() + "位";
			}
			else {
				m_GuildLabel[1].text = "[ffe400]-位";
			}
			m_GuildLabel[2].text = my_rank.point;

			if ( my_rank.point==string.Empty ) {
				m_GuildLabel[2].text = "-";
			}
		}

		//旧ランキング回数情報
		if ( my_rank.ranking!=-1 ) {
			// The past-month labels are filled on every reply, whichever view is shown, so they
			// are ready when ChangeOldRank(true) shows them.
			m_OldLabel[4].text = "[ffe400]" + my_rank.ranking.ToString() + "位";
		}
		else {
			m_OldLabel[4].text = "[ffe400]-位";
		}
		m_OldLabel[5].text = my_rank.point;

		if ( my_rank.point==string.Empty ) {
			m_OldLabel[5].text = "-";
		}

		////ランキングリスト
		m_MonthRanking.m_ViewList = new GuildRankingContainer[node_data.Length];
		for ( int i=0 ; i<node_data.Length ; i++ ) {
			m_MonthRanking.m_ViewList[i] = new GuildRankingContainer();
			m_MonthRanking.m_ViewList[i].rank = node_data[i].ranking;								////順位
			m_MonthRanking.m_ViewList[i].card_id = node_data[i].leader_card_id;						////カードID
			m_MonthRanking.m_ViewList[i].army_type = node_data[i].army_type;						////陣営属性
			m_MonthRanking.m_ViewList[i].elementType = node_data[i].elementType;					////属性タイプ
			m_MonthRanking.m_ViewList[i].user_id = node_data[i].user_id;							////ユーザーなら、ユーザーIDが入る
			m_MonthRanking.m_ViewList[i].clan_id = node_data[i].clan_id;							////ギルドなら、ギルドIDが入る
			// List points are converted to numbers with int.Parse, while header points above are
			// shown as the raw string.
			m_MonthRanking.m_ViewList[i].point = int.Parse(node_data[i].point);						////順位獲得ポイント
			m_MonthRanking.m_ViewList[i].user_name = node_data[i].name;								////カードに表示する名称情報
			m_MonthRanking.m_ViewList[i].guild_name = node_data[i].clan_name;						////カードに表示するギルド名情報
		}
	}
	/// <summary>
	/// Builds the past-month title and the labels of the two month buttons from the fields stored
	/// by the last reply.
	/// </summary>
	private void SetOldRanking()
	{
		m_MainTitleLabel.text = m_NowYear.ToString() + "年" + m_NowMonh.ToString() + "月のランキング";

		////過去がない時は、月を減らす。
		if ( m_PrevYear==-1 ) {
			int nMonh = m_NowMonh-1;
			int nYear = m_NowYear;
			if ( nMonh==0 ) {
				nMonh = 12;
				nYear -= 1;
			}
			m_OldLabel[0].text = nYear.ToString() + "年" + nMonh.ToString() + "月";
			////暗く&当たり判定消し
			m_OldRankDrawObj[0].GetComponent<BoxCollider>().enabled=false;
			m_OldRankDrawObj[0].transform.GetChild(0).GetComponent<UISprite>().color = new Color(0.5f,0.5f,0.5f,1.0f);
		}
		else {
			m_OldLabel[0].text = m_PrevYear.ToString() + "年" + m_PrevMonh.ToString() + "月";
			////明るく&当たり判定あり
			m_OldRankDrawObj[0].GetComponent<BoxCollider>().enabled=true;
			m_OldRankDrawObj[0].transform.GetChild(0).GetComponent<UISprite>().color = new Color(1.0f,1.0f,1.0f,1.0f);
		}
		// The next month is written without a -1 check. SetOldRankData leaves the past-month view
		// when m_NextYear is -1.
		m_OldLabel[1].text = m_NextYear.ToString() + "年" + m_NextMonh.ToString() + "月";

	}

	/// <summary>
	/// Requests the month before or after the one shown. The year and month are read once here, so
	/// the captured values are reused if the retry popup repeats the request.
	/// </summary>
	private void SetOldRankData( bool next )
	{
		int nTab = 0;
		int nType = m_UserButtonID;
		if ( m_UserTabEnable==false ) {
			nTab = 1;
			nType = m_GuildButtonID;
		}

		int nYear = -1;
		int nMonh = -1;
		if ( next==true ) {
			nYear = m_NextYear;
			nMonh = m_NextMonh;
		}
		else {
			nYear = m_PrevYear;
			nMonh = m_PrevMonh;
		}

		Action old_action=null;
		// The variable is declared first so the lambda can pass itself to RankingError as the
		// retry action.
		old_action = new Action(()=>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			WaitIcon.Go(timeout: 0.8f);
			dataContainer.Cm.setTask(
				dataContainer.Con.GetGvgMonthRanking(
					nTab, ////nTab 0或ユーザー、1或ギルド
					nType, ////nType ユーザー：0戦績、1救援、2SP、3救援回数　ギルド：0戦績、1累計、2レート
					nYear, ////年
					nMonh, ////月
					(GetGvgMonthRankingResponse GvgRankingRes) => {
						dataContainer.Cm.finish();
						WaitIcon.Stop();
						
						if ( GvgRankingRes.Rescode==0 ) {
							//今月ランキング
							m_NowYear = GvgRankingRes.Year; ////年
							m_NowMonh = GvgRankingRes.Monh; ////月
							m_NextYear = GvgRankingRes.NextYear; ////次年
							m_NextMonh = GvgRankingRes.NextMonh; ////次月
							m_PrevYear = GvgRankingRes.PrevYear; ////前年
							m_PrevMonh = GvgRankingRes.PrevMonh; ////前月
							m_MyRank = GvgRankingRes.RankingSelf[0].ranking;
							
							////表示切り替え
							SetRankingNodeData(GvgRankingRes.RankingSelf[0],GvgRankingRes.RankingListClan.ToArray());
							
							// After the stored fields are updated, a next year of -1 means there
							// is no later month. The view then returns to the normal ranking. Any
							// other value keeps the past-month view for the new month.
							if ( m_NextYear==-1 ) {
								if ( m_UserTabEnable==true ) {
									ChangeTab(m_UserTabEnable);
									ChangeUserButton(m_UserButtonID);
								}
								else {
									ChangeTab(m_UserTabEnable);
									ChangeGuildButton(m_GuildButtonID);
								}

								////旧ランキング一覧
								ChangeOldRank(false);
							}
							else {
								////旧ランキング一覧
								ChangeOldRank(true);

								UpdateOldRankData();
							}
						}
						else {
							//通信完了が失敗していたら、
							CloseError(GvgRankingRes.Rescode);
						}
					},
					RankingError(old_action),
					() => {
						//キャンセルはいらん
					},
					(progress) => {
						WaitIcon.Progress(progress);
					}
				)
			);
		});
		old_action();
	}

	/// <summary>
	/// ==============================================================================
	/// フリックによる画面切り替え
	/// ==============================================================================
	/// </summary>
	private void SetAllRanking()
	{
		// Flick on the summary panel: it switches to the list only while the right arrow object is
		// active and the summary panel has fully faded in. Flicks during a fade are therefore
		// ignored.
		if ( m_RightMoveObj.activeSelf==true ) {
			if ( m_WindowFlick.IsFlickLeft() || m_WindowFlick.IsFlickRight() ) {
				if ( m_RankingView==false && m_BasePanel.alpha>=0.99f ) {
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					m_RankingView = true;
					
					m_RightMoveObj.SetActive(true);
					m_LeftMoveObj.SetActive(true);
				}
			}
		}
	}
	/// <summary>
	/// Flick on the list panel: it is handled only while the left arrow object is active.
	/// </summary>
	private void SetMyRanking()
	{
		if ( m_LeftMoveObj.activeSelf==true ) {
			if ( m_ListWindowFlick.IsFlickRight() || m_ListWindowFlick.IsFlickLeft() ) {
				SetMyRankingChange();
			}
		}
	}
	/// <summary>
	/// Public so other code can switch back to the summary. It acts only when the list is the
	/// target and has finished fading in (alpha at least 0.99).
	/// </summary>
	public void SetMyRankingChange()
	{
		if ( m_RankingView==true && m_ListPanel.alpha>=0.99f ) {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_RankingView = false;
			m_RightMoveObj.SetActive(true);
			m_LeftMoveObj.SetActive(true);
		}
	}
}
