/*
 * Builds the raid prologue screen: an event period label, a vertical list of prologue quest rows,
 * a banner, and a link to the raid menu that appears once every prologue quest is cleared.
 * Initialize sends two independent requests, one for prologue data that fills dataContainer and
 * one for layout config, and IsInitializeEnd waits for both flags. Begin sets the title and return
 * action, starts _Loading, toggles the raid link, and may open the clear reward popup, tracked
 * through dataContainer.IsJustClearPrologue. _Loading loads three assets, formats the label,
 * builds the rows, then reveals the content and reports begin finished. Buttons and web view links
 * leave through MyPageTransControl or the main menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using CalreTo.SummonRoad;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

/// <summary>
/// RaidPrologueConfig.txt
/// </summary>
public class RaidPrologueContainer
{
	public int LabelEdgeColorR;
	public int LabelEdgeColorG;
	public int LabelEdgeColorB;
	public int LabelEdgeColorA;
	public string PeriodLabelFormat;
	public string AssetPathAtlas;
	public string AssetPathBG;
	public string AssetPathBanner;
}

public class RaidPrologue : MenuBaseSingleton<RaidPrologue>
{
	#region RaidPrologueConfig.txt

	/// <summary>
	/// Vertical spacing between quest rows in local units: row n sits at y = -96 * n, so the third
	/// row is at -192.
	/// </summary>
	const float NODE_HEIGHT = 96f; 

	#endregion

	[SerializeField]
	private GameObject MyInArea;
	[SerializeField]
	private UILabel MyPeriodLabel;
	[SerializeField]
	private AssetBundleLoadAtlas	MyAtlasLoad;
	[SerializeField]
	private AssetBundleLoadObject	MyBGLoad;
	[SerializeField]
	private AssetBundleLoadUITexture	MyBannerLoad;
	[SerializeField]
	private UIPanel MyQuestPanel;
	[SerializeField]
	private UIScrollView MyQuestScrollView;
	[SerializeField]
	private GameObject	MyRaidTransObject;

	/// <summary>
	/// Passed to the status bar's return button in Begin.
	/// </summary>
	public System.Action m_ReturnAct;

	/// <summary>
	/// Menu manager handed to MainMenu.ChangeMenu when a web view link is followed.
	/// </summary>
	public MenuManagerBase Manager { get { return QuestMenu.GetInstance();}}
	
	/// <summary>
	/// Requires all three loaders (atlas, background, banner) to be done.
	/// </summary>
	public bool isLoaded { get { return MyAtlasLoad.isLoadDone && MyBGLoad.isLoadDone && MyBannerLoad.isLoadDone; } }

	/// <summary>
	/// Checks only the first RaidQuestList entry; a quest whose disp_clear is null, empty or has
	/// false first makes this false, and an empty quest array gives true.
	/// </summary>
	private bool isPrologueClear
	{
		get {
			for (int i = 0; i < dataContainer.RaidQuestList [0].quest.Length; i++) {
				if (dataContainer.RaidQuestList [0].quest [i].disp_clear == null) {
					return false;
				}
				if (dataContainer.RaidQuestList [0].quest [i].disp_clear.Length == 0) {
					return false;
				}
				if (dataContainer.RaidQuestList [0].quest [i].disp_clear [0] == false) {
					return false;
				}
			}
			return true;
		}
	}

	// 状態
	enum STATE
	{
		INIT = 0,	// 初期化
		WAIT,		// 待機中
	}
	/// <summary>
	/// Update takes no action in either state, so this only records progress.
	/// </summary>
	STATE MyState;

	//-------------------------------------------
	// 生成
	//-------------------------------------------
	public static RaidPrologue GetInstance()
	{
		return MenuBaseSingleton<RaidPrologue>.GetInstance ("Prefabs/MyPage/Raid/RaidPrologue");
	}

	private List<RaidPrologueNode> MyRaidPrologueNodeList = new List<RaidPrologueNode>();

	public void PressCall_Click( string code ) {
		switch( code ) {
		case "BannerButton":
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans ("KillerLotoMenu");
			break;
		case "DetailButton":
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			// All three web view buttons open the same reward page and differ only in the page
			// parameter.
			OpenWebView ("イベント詳細", "&page=1");
			break;
		case "RewardButton":
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			OpenWebView ("報酬リスト", "&page=2");
			break;
		case "RaidTransButton":
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans ("RaidMainMenu", false);
			break;
		}
	}

	/// <summary>
	/// Kept so that both the popup's OK callback and a followed web view link can destroy the
	/// popup.
	/// </summary>
	GameObject MyRaidPrologueClearPopup;
	/// <summary>
	/// Non-null while a web view is open; Prev uses it to close the web view instead of going back,
	/// and the web view's close callback clears it.
	/// </summary>
	GameObject	MyWebViewObject;

	//-------------------------------------------
	// プロローグ情報取得
	//-------------------------------------------
	private void GetRaidPrologue(System.Action complete)
	{
		// The result code is checked inside the callback, and complete runs only on success; any
		// other code shows the error popup, whose retry asks again.
		dataContainer.Cm.setTask(dataContainer.Con.GetRaidPrologue(res =>
	    {
			// finish runs before the result code is examined, so both the success path and the
			// error-popup path pass through it.
			dataContainer.Cm.finish();
			if (res.Rescode == 0) {
				
				// Only the first raid info entry is kept.
				dataContainer.CommonRaidInfo = res.RaidInfo.First ();

				dataContainer.RaidQuestList = res.QuestList.ToArray ();

				// Stops at the first container whose category is 6; if none matches,
				// CurrentEventQuest keeps its previous value.
				foreach (var container in dataContainer.RaidQuestList) {
					// 任務リスト
					if (container.eventdata.category == 6) {
						dataContainer.CurrentEventQuest = container;
						break;
					}
				}

				if (complete != null) {
					complete ();
				}
			}else {
				PopupError.Open (null, () => {GetRaidPrologue (complete);});
			}
		}, PopupError.GetHandler(() => {
			GetRaidPrologue(complete);}), null, null));
	}

	RaidPrologueContainer		MyRaidPrologueContainer;

	/// <summary>
	/// The two flags are set by separate responses that may arrive in either order.
	/// </summary>
	bool MyServerLoaded = false;
	bool MyInitializeEnd = false;
	void GetRaidPrologueConfig() {
		LoadingIcon.Instance.ON ();

		dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("Raid/RaidPrologueConfig.txt",
			(GetLayoutXmlResponse res) => {
				// Turns off the icon this method turned on; _Loading turns it off again once the
				// screen is built.
				LoadingIcon.Instance.OFF ();
				if (res.Rescode != 0) {
					MyRaidPrologueContainer = new RaidPrologueContainer();
				}
				else {
					MyRaidPrologueContainer = 
						JsonMapper.ToObject<List<RaidPrologueContainer>>(res.XmlData).First();
				}
				// Set for any result code; only a communication error retries, and it leaves the
				// flag unset.
				MyInitializeEnd = true;
			},
			PopupError.GetHandler(() => {
				GetRaidPrologueConfig();
			}),
			
			null, null
		));
	}

	//-------------------------------------------
	// イベントルーチン
	//-------------------------------------------
	IEnumerator _Loading() {
		// アトラス読み込み
		if( string.IsNullOrEmpty(MyRaidPrologueContainer.AssetPathAtlas) ) {
			MyRaidPrologueContainer.AssetPathAtlas = "Event/Raid/Raid_UI1";
		}
		MyAtlasLoad.Load(MyRaidPrologueContainer.AssetPathAtlas);
		// 背景イメージ
		if( string.IsNullOrEmpty(MyRaidPrologueContainer.AssetPathBG) ) {
			MyRaidPrologueContainer.AssetPathBG = "Event/Raid/PrologueBG";
		}
		MyBGLoad.Load(MyRaidPrologueContainer.AssetPathBG);
		// バナーイメージ
		if( string.IsNullOrEmpty(MyRaidPrologueContainer.AssetPathBanner) ) {
			MyRaidPrologueContainer.AssetPathBanner = "Event/Raid/RaidGachaBanner";
		}
		MyBannerLoad.Load(MyRaidPrologueContainer.AssetPathBanner);

		do {
			yield return null;
		} while( !isLoaded );
		// 開催期間ラベル
		MyPeriodLabel.effectColor = new Color(MyRaidPrologueContainer.LabelEdgeColorR/255f, MyRaidPrologueContainer.LabelEdgeColorG/255f, MyRaidPrologueContainer.LabelEdgeColorB/255f, MyRaidPrologueContainer.LabelEdgeColorA/255f);
		MyPeriodLabel.text = MyRaidPrologueContainer.PeriodLabelFormat;
		var StartTime = Global.STime2CTime (dataContainer.RaidQuestList [0].eventdata.start_date);
		var EndTime = Global.STime2CTime (dataContainer.RaidQuestList [0].eventdata.end_date);
		// PeriodLabelFormat takes eight arguments: start month, day and weekday, then end month,
		// day and weekday, end hour and end minute, all from server times converted by
		// Global.STime2CTime.
		MyPeriodLabel.text = string.Format (MyPeriodLabel.text, StartTime.Month, StartTime.Day, Global.GetDayOfWeekJP(StartTime), EndTime.Month, EndTime.Day, Global.GetDayOfWeekJP(EndTime), EndTime.Hour, EndTime.Minute);

		CreateNode ();

		LoadingIcon.Instance.OFF ();
		MyInArea.SetActive (true);
		// Set last, so IsBeginEnd reports done only once the content is visible.
		MyBeginEnd = true;
		MyState = STATE.WAIT;
	}

	private void CreateNode()
	{
		// Old rows are destroyed first so that a repeated call does not duplicate them.
		foreach ( var node in MyRaidPrologueNodeList ) {
			Destroy (node.gameObject);
		}
		MyRaidPrologueNodeList.Clear ();

		int no = 0;
		// Walks the quests from last to first, so the last quest is on top; with three quests,
		// index 2 is at y 0, index 1 at -96, index 0 at -192.
		for (int idx = dataContainer.RaidQuestList [0].quest.Length - 1; idx >= 0 ; idx--) {
			
			RaidPrologueNode node = (RaidPrologueNode)Instantiate (Resources.Load<RaidPrologueNode>("Prefabs/MyPage/Raid/RaidPrologueNode"));
			node.transform.parent = this.MyQuestPanel.transform;
			node.transform.localPosition = new Vector3 (0.0f, -NODE_HEIGHT * no, 0.0f);
			node.transform.localScale = Vector3.one;

			_SetNode (idx, dataContainer.RaidQuestList [0].quest [idx], node);

			MyRaidPrologueNodeList.Add (node);

			no++;
		}

		// Called after all rows are added so the scroll view's bounds include them.
		MyQuestScrollView.ResetPosition ();

	}

	private void _SetNode(int index, QuestDataContainer container, RaidPrologueNode node)
	{
		// Records the quest type, requests the transition, then stores this row's array index as
		// the selected quest, with rank 0.
		Action go_quest = () => 
		{
			// 任務ID記録
			dataContainer.QuestTypeID = dataContainer.QuestType.RaidPrologue;
			MyPageTransControl.Instance.Trans ("QuestFriendMenu");
			dataContainer.EventQuestDataSelectId = index;
			dataContainer.EventQuestRankSelectId = 0;

		};

		Action shop = () => 
		{
			// トップへ
			MyPageTransControl.Instance.Trans ("ShopMenu");
		};
			
		// Passes the array index, not the display position, so the row's sprite number is index +
		// 1.
		node.Set (container, go_quest, shop, this.MyAtlasLoad.hasAtlas, index);

		Global.SetActiveCompletion (node.gameObject, true);
	}

	// レイドボスイベント（リンクの表示・非表示確認）
	void CheckRaidTrans()
	{
		// The raid link needs both a cleared prologue and raid info from the server.
		if (isPrologueClear && dataContainer.CommonRaidInfo != null) {
			MyRaidTransObject.SetActive (true);
		}else {
			MyRaidTransObject.SetActive (false);
		}

	}

	/// <summary>
	/// プロローグ全クリ報酬獲得ウィンドウを開く
	/// </summary>
	void PrologueClearWindow()
	{
		MyRaidPrologueClearPopup = RaidPrologueClearPopup.Instance;
		MyRaidPrologueClearPopup.transform.localScale = Vector3.one;
		MyRaidPrologueClearPopup.transform.localPosition = Vector3.zero;
		// OK destroys the popup and clears the field; the web button opens the notices page.
		MyRaidPrologueClearPopup.GetComponent<RaidPrologueClearPopup> ().Set (() => {
			Destroy(MyRaidPrologueClearPopup);
			MyRaidPrologueClearPopup = null;
		},
		() => {
			OpenWebView ("お知らせへ", "&page=3");
		});
	}

	/// <summary>
	/// WebView起動
	/// </summary>
	void OpenWebView (string title, string param)
	{
		// WebView ポップアップ起動
		MyWebViewObject = Global.CreateWebViewObject ();
		WebViewPopup wvp = MyWebViewObject.GetComponent<WebViewPopup> ();
		WebViewPopup.InitialState s = new WebViewPopup.InitialState();
		// The URL is InfoURL plus a fixed path, and the close callback clears MyWebViewObject so
		// that Prev goes back to page navigation.
		wvp.Opening (s.Set (title, dataContainer.InfoURL + "webview_html/event/raid_reward.php", () => {MyWebViewObject = null;})
			.SetURLParameter(param).SetReceiver((string link) => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Only a link that ChangeMenu accepts also destroys the clear popup and closes the web
			// view.
			if( MainMenu.GetInstance().ChangeMenu(link, Manager) ) {
				if( MyRaidPrologueClearPopup != null ) {
					Destroy(MyRaidPrologueClearPopup.gameObject);
					MyRaidPrologueClearPopup = null;
				}
				MyWebViewObject.GetComponent<WebViewPopup>().Close ();
			}
		}).SetFullMode(
				 new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width*0.9f), 60) 
			).SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(() => {
				// In full mode the main menu root is hidden, and it is shown again on leaving full
				// mode.
				Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
			},
			() => {
				Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
			}
		)));
		
	}

	//-------------------------------------------
	// 基本動作
	//-------------------------------------------
	public override void Initialize()
	{
		MyServerLoaded = false;
		MyInitializeEnd = false;
		MyBeginEnd = false;

		MyInArea.SetActive (false);

		LoadingIcon.Instance.ON();

		GetRaidPrologue(() => {
			MyServerLoaded = true;
		});

		GetRaidPrologueConfig ();

		// The two request callbacks set their flags, but this state itself is never advanced.
		MyState = STATE.INIT;
	}
	public override bool IsInitializeEnd()
	{
		if( IsInitializeCancel() ) {
			return false;
		}
		if( !MyServerLoaded || !MyInitializeEnd) {
			return false;
		}
		return base.IsInitializeEnd();
	}
	public override void Begin()
	{
		MenuFrame.SetTitlePlate (MenuFrame.TitlePlateType.EventQuest);
		var status_bar = MenuStatusBar.GetInstance ();
		if (status_bar != null) {
			status_bar.SetHpExpBar_Return (m_ReturnAct);
		}

		StartCoroutine (_Loading ());

		CheckRaidTrans ();

		// Shown only when the prologue is cleared and the stored flag is not yet set.
		if (isPrologueClear && !dataContainer.IsJustClearPrologue) {
			PrologueClearWindow ();
		}

		// Stores the current clear state, so if a new prologue is not cleared the flag resets and
		// the popup can appear again on the next clear.
		dataContainer.IsJustClearPrologue = isPrologueClear;

	}

	bool MyBeginEnd = false;
	public override bool IsBeginEnd()
	{
		return MyBeginEnd;
	}
	public override void End()
	{
		base.End();

		GameObject.Destroy(this.gameObject);
	}
	public override bool Prev()
	{
		if (PopupBase.PopupBaseTotal () > 0) {
			return false;
		}
		
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

		// An open web view is closed first; otherwise the page goes back.
		if( MyWebViewObject == null ) {
			MyPageTransControl.Instance.Back();
		} else {
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
		}

		return true;
	}

	//-------------------------------------------
	// 更新
	//-------------------------------------------
	void Update()
	{

		switch( MyState ) {
		case STATE.INIT:
			break;

		case STATE.WAIT:
			break;
		}
	}
}
