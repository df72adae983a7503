/*
 * Shows a user's emblems in pages of twelve, split into a Normal tab and an Event tab, and lets
 * the owner pick one as their title. Initialize asks the server for the list: the own list when
 * UserID is the logged-in user, otherwise another user's list. IsInitializeEnd stays false until
 * that reply is handled, and then Begin builds the view. Each page has an empty collision object
 * spaced one screen width apart for the centering grid, but only three pooled view pages are
 * filled with icons and reused around the centered page. Update polls the centered page every
 * frame to refresh the counter, arrows, cursor and view pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CalreTo.SummonRoad;
using LitJson.CalreTo;

public class HomeMenuUserEmblem : MenuBaseSingleton<HomeMenuUserEmblem>
{
	/// <summary>
	/// Icon index to page is index / 12, and a page's first icon is page * 12.
	/// </summary>
	private const int PAGE_ICON_NUM = 12;		//表示数
	/// <summary>
	/// Compared with is_new; UpdateNewUserEmblem only sends a read request for emblems carrying
	/// this value and then sets NEW_READ.
	/// </summary>
	private const int IS_NEW = 1;				//新着判定
	private const int NEW_READ = 0;				//新着判定OFF
	/// <summary>
	/// Size of the view page pool, matching the three candidates (center, center+1, center-1) tried
	/// by GetViewPageIndex.
	/// </summary>
	private const int VIEW_PAGE_NUM = 3;		//描画数

	[SerializeField] private AtlasNumber_v2 MyEmblemOwnewrshipAtlasNumber;	//所有/取得が最大の数
	[SerializeField] private AtlasNumber_v2 MyPageAtlasNumber;				//現在のページ数
	[SerializeField] private ArrowButtonPrefab MyArrowLeftPrefab;			//左の矢印
	[SerializeField] private ArrowButtonPrefab MyArrowRightPrefab;			//右の矢印
	[SerializeField] private UILabel MyHelpMessage;

	public enum Emblem_Type
	{
		Normal,		//ノーマル
		Event,		//イベント
	}
	private Emblem_Type m_type = Emblem_Type.Normal;

	/// <summary>
	/// Begin fills this with a default MyPageTransControl Back when it is null; Prev and the status
	/// bar return button both invoke it.
	/// </summary>
	public System.Action m_Return_act;

	/// <summary>
	/// Must be set before Initialize; comparing it with the logged-in user id picks the request and
	/// decides whether owner-only controls (Guild, OK button, progress text) appear.
	/// </summary>
	public long UserID
	{
		private get;
		set;
	}

	//ノーマルエンブレムのデータ
	private UserEmblemContainer[] m_NormalList;
	//イベントエンブレムのデータ
	private UserEmblemContainer[] m_EventList;
	//使用する方のデータ
	private UserEmblemContainer[] m_UseList;
	//エフェクトのデータ
	private EmblemEffectContainer[] m_EffectList;

	/// <summary>
	/// Drive the new-item badges on the tabs; UpdateNewUserEmblemView decrements them and
	/// SetNewUserEmblemView hides a badge at zero or below.
	/// </summary>
	private int m_NormalNewNum = 0;	//ノーマル新着枚数
	private int m_EventNewNum = 0;	//イベント新着枚数

	//オブジェクトリスト
	private Dictionary<string, UILabel> m_Labels;
	/// <summary>
	/// Filled in Awake from child components keyed by name; every later lookup uses a literal name,
	/// so a renamed child makes the indexer throw.
	/// </summary>
	private Dictionary<string, OnClickCallAction> m_Clicks;
	private Dictionary<string, UISprite> m_Sprites;
	private Dictionary<string, ButtonCollider> m_Colliders;
	private Dictionary<string, AtlasNumber> m_AtlasNumbers;

	/// <summary>
	/// Set false before a list request and true when the reply is handled, on both the success and
	/// the error path.
	/// </summary>
	private bool m_IsResponsData = false;

	//表示位置取得
	[SerializeField] private GridItemList m_GridItemList;
	//あたり判定
	[SerializeField] private Transform m_CollPivot;
	//表示用
	[SerializeField] private Transform m_ViewPivot;
	//表示位置補正
	[SerializeField] private UIPanel m_Panel;

	//表示するページ
	private List<UserEmblemPage> m_ViewPages;
	//表示するページに紐づいた番号
	private int[] m_ViewPagesIndex;
	//当たり判定
	private List<GameObject> m_CollisionPages;
	/// <summary>
	/// -1 makes the next UpdatePage rerun the cursor and arrow logic even if the centered page did
	/// not move.
	/// </summary>
	int m_PrevPage = -1;	//すでに選んだページ
	int m_PrevBG = -1;		//前の背景

	/// <summary>
	/// Page to center on when a tab is shown. SetFirstSelectEmblem sets it from the current title
	/// and ChangeModeType from the grid, which can store -1 when nothing is centered.
	/// </summary>
	int m_NormalCenterIndex = 0;	//ノーマルエンブレムを中心にしてるページ
	int m_EventCenterIndex = 0;		//イベントエンブレムを中心にしてるページ

	/// <summary>
	/// Kept per tab so switching tabs restores that tab's selection and detail text.
	/// </summary>
	UserEmblemContainer m_NormalSelectEmblem = null;		//ノーマルエンブレムセレクト
	UserEmblemContainer m_EventSelectEmblem = null;			//イベントエンブレムセレクト

	//init
	public static HomeMenuUserEmblem GetInstance()
	{
		// Loads or returns the singleton from this prefab path.
		return MenuBaseSingleton<HomeMenuUserEmblem>.GetInstance ("Prefabs/MyPage/Emblem/UserEmblemMenu");
	}


	public MenuManagerBase Manager
	{
		get{ return HomeMenuManager.GetInstance(); }
	}


	/// <summary>
	/// Collects named child components, wires every button action, then hides the object until
	/// Begin activates it.
	/// </summary>
	protected override void Awake()
	{
		base.Awake ();

		//オブジェクトリストを作成
		m_Labels = MyPageUtility.ListupComponent<UILabel>( gameObject );
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>( gameObject );
		m_Sprites = MyPageUtility.ListupComponent<UISprite>( gameObject );
		m_Colliders = MyPageUtility.ListupComponent<ButtonCollider>( gameObject );
		m_AtlasNumbers = MyPageUtility.ListupComponent<AtlasNumber>( gameObject );


		//ボタンコールバック登録
		m_Clicks["LeftArrowButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_GridItemList.Prev ();
		};
		m_Clicks["RightArrowButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_GridItemList.Next ();
		};
		// IsSelectEmblemIcon holds the selected emblem id, or -1 when none is selected. A
		// different id than the current title sends SetUserEmblem; the same id only shows a popup.
		m_Clicks["OkButton"].m_Action = () =>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			if( dataContainer.IsSelectEmblemIcon != dataContainer.UserBase.user_emblem_id ){
				//異なる称号なら使用
				SetUserEmblem( dataContainer.IsSelectEmblemIcon );
			}else{
				//同じだった場合
				PopupMessage.Builder b = new PopupMessage.Builder ();
				b.setTitle( "確認" ).setText( "現在設定中です" ).addButton( PopupButton.typeClose, null ).open ();
			}
		};

		m_Clicks["NormalButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ChangeModeType( Emblem_Type.Normal );
		};
		m_Clicks["EventButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ChangeModeType( Emblem_Type.Event );
		};
		m_Clicks["GuildButton"].m_Action = () => {
			// A clan_id of -1 plays the cancel sound and does nothing else; any other value opens
			// the guild emblem menu.
			if( dataContainer.UserBase.clan_id != -1 ){
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans( "MyGuildEmblemMenu" );
			}else{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			}
		};
		m_Clicks["EffectButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

		    // Only the first entry of the effect list is passed to the window.
		    UserEmblemEffectWindow.Open(m_EffectList[0]);
		};

		// Starts hidden; Begin shows it after initialization ends.
		gameObject.SetActive( false );
	}


	/// <summary>
	/// Resets the page pools, the tab and the centered pages, remembers the background for
	/// Terminate, and starts the list request. The object lists are new, so End must have destroyed
	/// the previous ones.
	/// </summary>
	public override void Initialize()
	{
		m_ViewPages = new List<UserEmblemPage> ();
		m_CollisionPages = new List<GameObject> ();


		m_type = Emblem_Type.Normal;		//初期状態はノーマルエンブレム
		m_NormalCenterIndex = 0;
		m_EventCenterIndex = 0;

		m_PrevBG = BackGroundManager.GetPrevID();

		// The own user gets the list with new counts; any other UserID gets the other-user
		// request.
		if( UserID == dataContainer.UserBase.user_id ){
			GetUserEmblemList();
		}else{
			GetOtherUserEmblemList();
		}
		
		m_PrevPage = -1;
	}


	public override bool IsInitializeEnd()
	{
		return m_IsResponsData;
	}


	//ユーザーエンブレムのリクエスト
	private void GetUserEmblemList()
	{
		// Cleared first so IsInitializeEnd keeps the menu manager waiting until the reply is
		// handled.
		m_IsResponsData = false;
		// Declared as null first so the lambda can refer to itself; PopupError.GetHandler gets it
		// so an error can rerun the whole request.
		Action get_user_emblem_list = null;
		get_user_emblem_list = () => {

			WaitIcon.Go( 0.8f );
			dataContainer.Cm.setTask(dataContainer.Con.GetUserEmblemList((GetUserEmblemListResponse getUserEmblemListRes) => 
			{
				Debug.Log("GetUserEmblemList Complete.\n");

				// On code 0 all three lists and the new counts are replaced. On any other code
				// they keep their previous values and an error popup opens.
				if( getUserEmblemListRes.Rescode == 0 ){
					m_NormalList = getUserEmblemListRes.UserNormalEmblemList.ToArray();
					m_EventList = getUserEmblemListRes.UserEventEmblemList.ToArray();
					m_EffectList = getUserEmblemListRes.UserEmblemEffect.ToArray();
					m_NormalNewNum = getUserEmblemListRes.UserNormalEmblemNewNum;
					m_EventNewNum = getUserEmblemListRes.UserEventEmblemNewNum;

					// The current title id is copied and used to work out which page each tab
					// should center on at first.
					dataContainer.UserSetEmblem = dataContainer.UserBase.user_emblem_id;
					SetFirstSelectEmblem( dataContainer.UserSetEmblem );

					//管理リストを使用するものに設定
					SetUserEmblemList(m_type);

				}else{
					PopupError.Open();
				}

				dataContainer.Cm.finish();
				WaitIcon.Stop();
				m_IsResponsData = true;
			}, PopupError.GetHandler( get_user_emblem_list ), () => {return;}, WaitIcon.Progress));//サーバにリクエストを送る
		};
		get_user_emblem_list ();
	}

	//他人ユーザーエンブレムのリクエスト
	private void GetOtherUserEmblemList()
	{
		m_IsResponsData = false;
		Action get_user_emblem_list = null;
		get_user_emblem_list = () => {
			
			WaitIcon.Go( 0.8f );
			dataContainer.Cm.setTask(dataContainer.Con.GetOtherUserEmblemList( UserID , (GetOtherUserEmblemListResponse getUserEmblemListRes) => 
			{
				Debug.Log("GetUserEmblemList Complete.\n");
				
				if( getUserEmblemListRes.Rescode == 0 ){
					m_NormalList = getUserEmblemListRes.UserNormalEmblemList.ToArray();
					m_EventList = getUserEmblemListRes.UserEventEmblemList.ToArray();
					m_EffectList = getUserEmblemListRes.UserEmblemEffect.ToArray();
					// Another user's list shows no new badges, and the selected title comes from
					// the response, not from the local user.
					m_NormalNewNum = 0;	//ノーマル新着枚数
					m_EventNewNum = 0;	//イベント新着枚数
					
					dataContainer.UserSetEmblem = getUserEmblemListRes.UserEmblemId;
					SetFirstSelectEmblem( dataContainer.UserSetEmblem );
					
					//管理リストを使用するものに設定
					SetUserEmblemList(m_type);
					
				}else{
					PopupError.Open();
				}
				
				dataContainer.Cm.finish();
				WaitIcon.Stop();
				m_IsResponsData = true;
			}, PopupError.GetHandler( get_user_emblem_list ), () => {return;}, WaitIcon.Progress));//サーバにリクエストを送る
		};
		get_user_emblem_list ();
	}

	/// <summary>
	/// Clears both selections and finds the page that holds the current title in each list. An id
	/// at index 25 gives page 25 / 12 = 2. When the id is absent, the center index keeps its
	/// earlier value (0 after Initialize).
	/// </summary>
	private void SetFirstSelectEmblem( int user_set_emblem )
	{
		m_NormalSelectEmblem = null;
		m_EventSelectEmblem = null;

		//ノーマルエンブレムから最初に現在設定中の称号を探す
		for( int i = 0 ; i < m_NormalList.Length ; ++i ){

			if( m_NormalList[i].user_emblem_id == user_set_emblem ){
				m_NormalCenterIndex = i / PAGE_ICON_NUM;
				break;
			}
		}

		//イベントエンブレムから最初に現在設定中の称号を探す
		for( int i = 0 ; i < m_EventList.Length ; ++i ){
			
			if( m_EventList[i].user_emblem_id == user_set_emblem ){
				m_EventCenterIndex = i / PAGE_ICON_NUM;
				break;
			}
		}
	}

	/// <summary>
	/// m_UseList refers to the chosen array itself, so later reads see the tab's own data.
	/// </summary>
	private void SetUserEmblemList( Emblem_Type setType )
	{
		switch( setType ){
		case Emblem_Type.Normal:
			m_UseList = m_NormalList;
			break;
		case Emblem_Type.Event:
			m_UseList = m_EventList;
			break;
		}
	}

	/// <summary>
	/// Expects the list request to have finished. It activates the menu, sets the return bar, title
	/// and background, then builds the pages for the current tab.
	/// </summary>
	public override void Begin()
	{
		WaitIcon.Stop();

		gameObject.SetActive( true );
		if( m_Return_act == null ){
			m_Return_act = () => {
				MyPageTransControl.Instance.Back();
			};
		}
		MenuStatusBar.GetInstance ().SetReturnBar (m_Return_act);


		MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.UserEmblem );
		
		//背景を変える
		BackGroundManager.SetBG ((int)BackGroundManager.BGType.MYPAGE);

		// Draws the badges before ResetViewType so the tab headers are right as soon as the pages
		// appear.
		SetNewUserEmblemView ();
		
		ResetViewType();

		// The Guild button exists only for the own user; it is enabled when clan_id is not -1.
		if( UserID == dataContainer.UserBase.user_id ){
			m_Colliders["GuildButton"].gameObject.SetActive( true );
			bool is_enable = ( dataContainer.UserBase.clan_id != -1 );
			if( is_enable == true ){
				m_Sprites["GuildImage"].spriteName = "tx_c_search";
			}else{
				m_Sprites["GuildImage"].spriteName = "tx_c_btn_m1_bla";
			}
			m_Colliders["GuildButton"].Set( is_enable );
		}else{
			m_Colliders["GuildButton"].gameObject.SetActive( false );
		}

		MyHelpMessage.text = dataContainer.MyHelpMessageContainer.UserEmblemList;
	}

	//モードチェンジでうごかす
	private void ResetViewType()
	{
		//設定のリセット
		if( m_UseList.Length > 0 ){
			//選択中のエンブレムと合ってなかったので初期化
			if( m_type == Emblem_Type.Normal ){
				// Restores the tab's remembered selection. A null selection clears the detail
				// labels through SetSelectEmblem.
				SetSelectEmblem( m_NormalSelectEmblem );
			}else{
				SetSelectEmblem( m_EventSelectEmblem );
			}
		}else{
			SetSelectEmblem( null );
		}

		//ページを作りなおす
		UserEmblemListCreate ();
		
		//中心位置のページインデックスを取得
		int page_index_cache;
		// The stored page for this tab decides where the panel jumps to.
		if( m_type == Emblem_Type.Normal ){
			page_index_cache = m_NormalCenterIndex;
		}else{
			page_index_cache = m_EventCenterIndex;
		}

		//カテゴリが存在し、ページもある場合だけ位置を合わせる
		if( page_index_cache != -1 ){
			// Skips positioning when the stored page is beyond the pages just created, for example
			// page 3 with 24 emblems, which is pages 0 and 1.
			if( page_index_cache < m_CollisionPages.Count && m_CollisionPages[page_index_cache] != null ){

				//現在位置表示カーソル設定
				SetCursor (page_index_cache);
				//ページ更新
				SetPage (page_index_cache);

				//セットした位置に座標を合わせる
				m_Panel.transform.localPosition = new Vector3 (page_index_cache * -1136.0f, 0.0f, 0.0f);
				// Each page is 1136 units wide here. Page 2 gives localPosition x = -2272 and
				// clipOffset x = 2272, so scrolling and clipping agree on that page.
				m_Panel.clipOffset = new Vector2 (-m_Panel.transform.localPosition.x, m_Panel.transform.localPosition.y);

				//あたり判定もあわせて
				m_GridItemList.m_CenterOnChild.CenterOn (m_CollisionPages [page_index_cache].transform);
			}
		}

		// Recenter and Init run after any jump, so the grid's centered object and touch state
		// match the new layout.
		m_GridItemList.m_CenterOnChild.Recenter ();

		//さわれるように更新
		m_GridItemList.Init ();

		// Uses m_PrevPage for the page counter; UpdatePage rewrites that counter on later frames.
		NumberFrameCreate ();

		//ボタンの状態を切り替える
		ChangeButtonImage();
	}

	/// <summary>
	/// The active tab's collider is turned off and the other tab's is turned on, so only the
	/// inactive tab can be tapped.
	/// </summary>
	private void ChangeButtonImage()
	{
		switch( m_type ){
		case Emblem_Type.Normal:
			m_Sprites["NormalImage"].spriteName = "tx_a_tab_normal1";
			m_Sprites["EventImage"].spriteName = "tx_a_tab_eve2";
			break;
		case Emblem_Type.Event:
			m_Sprites["NormalImage"].spriteName = "tx_a_tab_normal2";
			m_Sprites["EventImage"].spriteName = "tx_a_tab_eve1";
			break;
		}

		m_Colliders["NormalButton"].Set( m_type != Emblem_Type.Normal );
		m_Colliders["EventButton"].Set( m_type != Emblem_Type.Event );
	}

	//称号を使用するリクエスト
	private void SetUserEmblem( int user_emblem_id )
	{
		// Sends the chosen emblem id. Local user data and UserSetEmblem change only when the reply
		// echoes the same id; otherwise nothing is updated and no message appears.
		Action set_user_emblem = null;
		set_user_emblem = () => {

			WaitIcon.Go( 0.8f );
			dataContainer.Cm.setTask(dataContainer.Con.SetUserEmblem( user_emblem_id , (SetUserEmblemResponse getUserEmblemRes) => 
			{
				Debug.Log("SetUserEmblem Complete.\n");
				
				if( getUserEmblemRes.Rescode == 0 ){
					if( getUserEmblemRes.UserEmblemId == user_emblem_id ){
						//称号を更新
						dataContainer.UserBase.user_emblem_id = getUserEmblemRes.UserEmblemId;
						dataContainer.UserSetEmblem = getUserEmblemRes.UserEmblemId;

						//設定完了メッセージ
						PopupMessage.Builder b = new PopupMessage.Builder ();
						b.setTitle( "完了" ).setText( "称号を設定しました" ).addButton( PopupButton.typeClose, null ).open ();
					}
				}else{
					PopupError.Open();
				}
				
				dataContainer.Cm.finish();
				WaitIcon.Stop();
			}, PopupError.GetHandler( set_user_emblem ), () => {return;}, WaitIcon.Progress));//サーバにリクエストを送る
		};
		set_user_emblem ();
	}

	/// <summary>
	/// Grows or shrinks the collision pages to the page count of m_UseList, makes sure three view
	/// pages exist, then frees every view slot so SetPage can refill them.
	/// </summary>
	private void UserEmblemListCreate()
	{
		//今回生成するページの総数を調べておく
		int total_create_num = TotalPageNumCheck();

		//当たり判定を用意しておく
		for( int i = m_CollisionPages.Count ; i < total_create_num ; ++i ){
			GameObject page = new GameObject();
			// GetCenterPageIndex parses this name back into the page number, so the "Page" prefix
			// and number must stay.
			page.name = "Page" + i.ToString ();
			page.transform.parent = m_CollPivot.transform;
			page.transform.localScale = Vector3.one;
			// Collision pages sit one ScreenWidth apart, e.g. page 2 at x = 2 * ScreenWidth.
			page.transform.localPosition = new Vector3 ( dataContainer.ScreenWidth * i , 0.0f , 0.0f);
			m_CollisionPages.Add ( page );
		}

		//数が多いので開放しておく
		for( int i = total_create_num ; i < m_CollisionPages.Count ; ++i ){
			// Extra pages are destroyed and set to null first; RemoveAll then compacts the list so
			// indices still equal page numbers.
			Destroy ( m_CollisionPages[i].gameObject );
			m_CollisionPages[i] = null;
		}
		m_CollisionPages.RemoveAll ( (GameObject x) => {
			return x == null;
		});

		//有効化しておく
		for( int i = 0 ; i < m_CollisionPages.Count ; ++i ){
			m_CollisionPages[i].gameObject.SetActive( true );
		}


		//3つしか無いので不足分を補填しておく
		if( VIEW_PAGE_NUM - m_ViewPages.Count > 0 ){

			// The prefab is loaded only while the pool is short; the pool never shrinks before
			// End.
			UserEmblemPage resource = Resources.Load<UserEmblemPage>( "Prefabs/MyPage/Emblem/UserEmblemPage" );
			for( int i = m_ViewPages.Count ; i < VIEW_PAGE_NUM ; ++i ){
				//ページの用意
				UserEmblemPage page = Instantiate( resource , Vector3.zero , Quaternion.identity ) as UserEmblemPage;
				page.name = "ViewPage" + i.ToString ();
				page.transform.parent = m_ViewPivot.transform;
				page.transform.localScale = Vector3.one;
				page.transform.localPosition = Vector3.zero;
				m_ViewPages.Add ( page);
			}
		}

		//中身を更新するので管理情報をリセットしておく
		m_ViewPagesIndex = new int[ m_ViewPages.Count ];
		for( int i = 0 ; i < m_ViewPagesIndex.Length ; ++i ){
			// -1 marks a free slot; DisablePage and SetPage rely on this value.
			m_ViewPagesIndex[i] = -1;
			m_ViewPages[i].Release();
		}
	}

	private int GetCenterPageIndex()
	{
		// Returns the number parsed from the centered object's name ("Page4" gives 4), or -1 when
		// the grid has nothing centered.
		GameObject centerObject = m_GridItemList.m_CenterOnChild.centeredObject;

		//中心位置が見つからないなら返す
		if( centerObject == null ){
			return -1;
		}

		//番号を返す
		return int.Parse( centerObject.gameObject.name.Replace( "Page" , string.Empty ) );
	}

	private void UpdatePage()
	{
		//中心位置の検索
		int center_page = GetCenterPageIndex ();
		
		//見つからなかったので返す
		if( center_page == -1 ){
			// With nothing centered the counter shows 1/N, where N is at least 1 even for an empty
			// list, and both arrows stop.
			MyPageAtlasNumber.hasValue = string.Format("{0}/{1}",1,System.Math.Max( 1 , TotalPageNumCheck()) );
			
			MyArrowLeftPrefab.Stop();
			MyArrowRightPrefab.Stop();

			return;
		}

		//現在のページを更新
		MyPageAtlasNumber.hasValue = string.Format("{0}/{1}",center_page+1,System.Math.Max( 1 , TotalPageNumCheck()) );

		//前回のメニューと違ったら位置などを補正する
		if( m_PrevPage != center_page ){
			
			//選択位置の更新
			SetCursor ( center_page );

			// Cursor and arrows are refreshed only when the centered page changes; setting
			// m_PrevPage to -1 elsewhere forces this.
			m_PrevPage = center_page;

			//左矢印表示の制御
			if( m_PrevPage <= 0 ){
				MyArrowLeftPrefab.Stop();
			}else{
				MyArrowLeftPrefab.Play();
			}
			
			//右矢印表示の制御
			if( m_PrevPage+1 >= System.Math.Max(1,TotalPageNumCheck()) ){
				// With 30 emblems there are 3 pages. On page index 2, 2 + 1 >= 3, so the right
				// arrow stops.
				MyArrowRightPrefab.Stop();
			}else{
				MyArrowRightPrefab.Play();
			}
		}

		//ページの更新
		SetPage ( center_page );

	}

	/// <summary>
	/// Keeps the selection only if it is on the centered page. With the selection at list index 14,
	/// page 1 (icons 12 to 23) keeps it, while scrolling to page 2 clears it and empties the
	/// details.
	/// </summary>
	private void SetCursor( int center_page )
	{
		//現在の称号画面で1つも選んでいないならカーソルは消す
		if( m_type == Emblem_Type.Normal && m_NormalSelectEmblem == null ){
			return;
		}else if( m_type == Emblem_Type.Event && m_EventSelectEmblem == null ){
			return;
		}

		//現在の表示位置に選択した称号があったかチェックしてあったら表示を続ける
		int page_head_num = center_page * PAGE_ICON_NUM;
		for( int i = 0 ; i < PAGE_ICON_NUM ; ++i ){

			if( m_UseList == null ){
				break;
			}

			//配列エラーで落ちないように判定を追加
			if( page_head_num+i >= m_UseList.Length ){
				break;
			}

			UserEmblemContainer user_emblem = m_UseList[ page_head_num + i ];
			
			//同じエンブレムIDがあったので抜ける
			if( m_type == Emblem_Type.Normal ){
				if( user_emblem.user_emblem_id == m_NormalSelectEmblem.user_emblem_id ){
					return;
				}
			}else{
				if( user_emblem.user_emblem_id == m_EventSelectEmblem.user_emblem_id ){
					return;
				}
			}
		}

		//同じものが無かったので消す
		if( m_type == Emblem_Type.Normal ){
			m_NormalSelectEmblem = null;
		}else{
			m_EventSelectEmblem = null;
		}
		SetSelectEmblem (null);
	}

	/// <summary>
	/// Returns the first of center, center+1 and center-1 that lies inside the collision pages and
	/// has no view slot yet. For center 0 with 2 pages that is 0, then 1, and -1 is never a
	/// candidate; when all are loaded the result is -1.
	/// </summary>
	private int GetViewPageIndex( int center_index )
	{
		//追加する優先順位
		int[] check_page = new int[]{
			center_index + 0,
			center_index + 1,
			center_index - 1,
		};

		//絞込む時に使う関数
		Predicate<int> ex;

		for( int i = 0 ; i < check_page.Length ; i += 1){

			//探索するページ番号の補正
			if( check_page[i] < 0 ){
				continue;
			}

			//探索するページ番号の補正
			if( check_page[i] >= m_CollisionPages.Count ){
				continue;
			}

			// The predicate reads check_page[i], and Array.Exists uses it at once in the same loop
			// pass, so it always sees the current i.
			ex = (int x) => {
				return x == check_page[i];
			};

			//有効なインデックスの表示の優先順位で実行する
			if( Array.Exists ( m_ViewPagesIndex , ex ) ){
				continue;
			}

			//ここまで来たら見つかってるので返す
			return check_page[i];
		}

		//見つからなかったのでマイナスを返して終了
		return -1;
	}

	/// <summary>
	/// Frees every view slot whose page is outside center-1 to center+1. With center 5, pages 4 to
	/// 6 stay and the rest are released to -1.
	/// </summary>
	private void DisablePage( int center_index )
	{
		//なくても処理できる
		if( center_index < 0 ){
			return;
		}
		
		//なくても処理できる
		if( center_index >= m_CollisionPages.Count ){
			return;
		}
		
		for( int i = 0 ; i < m_ViewPagesIndex.Length ; ++i ){

			//中心位置に関わるか透過境界内にあるなら更新しない
			if( m_ViewPagesIndex[i] >= center_index-1 && m_ViewPagesIndex[i] <= center_index+1 ){
				continue;
			}

			m_ViewPagesIndex[i] = -1;
			m_ViewPages[i].Release();
		}
	}

	//引数で指定したページに回りを詰めてく
	private void SetPage( int page_index )
	{
		//なくとも展開できる
		if( page_index < 0 ){
			// SetPage assigns at most one view page per call. Because Update calls it every frame,
			// center and neighbours are filled over several frames.
			return;
		}

		//なくとも展開できる
		if( page_index >= m_CollisionPages.Count ){
			return;
		}

		//編集してよい配列の設定
		DisablePage( page_index );


		Predicate<UserEmblemPage> ex;

		//書き込み中かチェック
		ex = (UserEmblemPage x) => {
			return x.IsLoading();
		};
		// No new page is assigned while any view page is still loading; a later frame tries again.
		if( m_ViewPages.Exists ( ex ) ){
			return;
		}


		//重なってない状態で設定する状態を探す
		int page_index_cache = GetViewPageIndex( page_index );

		//見つからなかったので全部更新している
		if( page_index_cache == -1 ){
			// -1 means center and both neighbours already have slots or lie out of range.
			return;
		}

		//空き領域を求める
		int view_index = -1;
		for( int i = 0 ; i < m_ViewPagesIndex.Length ; ++i ){
			
			//空いてた
			if( m_ViewPagesIndex[i] == -1 ){
				// Takes the first free slot; DisablePage has just freed those far from the center.
				view_index = i;
				break;
			}
		}

		//見つからなかったので終了
		if( view_index == -1 ){
			return;
		}


		// Page 2 starts at icon 24.
		int icon_top = page_index_cache * PAGE_ICON_NUM;

		//配列に戻す
		if( icon_top < 0 ){
			return;
		}
		// Also catches an empty list, where even page 0 has no icons.
		if( icon_top >= m_UseList.Length ){
			return;
		}

		//配列位置を登録する
		m_ViewPagesIndex[ view_index ] = page_index_cache;

		//移動する
		m_ViewPages[ view_index ].transform.localPosition = m_CollisionPages[page_index_cache].transform.localPosition;

		//セットする
		//タッチ時のコールバック関数
		Action<UserEmblemContainer> tap = ( UserEmblemContainer data ) => {
			// A tap stores the emblem as the current tab's selection, then fills the details.
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			if( m_type == Emblem_Type.Normal ){
				m_NormalSelectEmblem = data;
			}else{
				m_EventSelectEmblem = data;
			}
			SetSelectEmblem ( data );
		};
		// The page gets the whole list plus the start offset and reads its icons from there.
		m_ViewPages[ view_index ].Set ( m_UseList , icon_top , tap );

	}

	//称号の新着の更新
	private void UpdateNewUserEmblem( UserEmblemContainer UserEmblem )
	{
		// Only a completed emblem still flagged new is sent as read.
		if( UserEmblem == null ){
			return;
		}
		
		bool isCheck = CheckComplete( UserEmblem );
		if( isCheck == false ){
			return;
		}

		if( UserEmblem.is_new != IS_NEW ){
			return;
		}
		
		string[] strArray = new string[1];
		strArray[0] = UserEmblem.user_emblem_id.ToString();
		
		Action newUserEmblem = null;
		newUserEmblem = () => {
			
			//先に設定しておく
			UserEmblem.is_new = NEW_READ;

			dataContainer.Cm.setTask( dataContainer.Con.UpdateNewUserEmblem( strArray , (UpdateNewUserEmblemResponse getUserEmblemRes) => 
			{
				Debug.Log("UpdateNewUserEmblem Complete.\n");
				dataContainer.Cm.finish();

				// On reply the badge count of the tab shown at that moment goes down by one.
				UpdateNewUserEmblemView();

			}, PopupError.GetHandler( newUserEmblem ), () => {return;}, WaitIcon.Progress));//サーバにリクエストを送る
		};
		newUserEmblem();
	}

	private void UpdateNewUserEmblemView()
	{
		switch( m_type ){
		case Emblem_Type.Normal:
			m_NormalNewNum--;
			break;
		case Emblem_Type.Event:
			m_EventNewNum--;
			break;
		}

		SetNewUserEmblemView();
	}

	private void SetNewUserEmblemView()
	{
		// Looks up the badge frames on the two tabs.
		GameObject normal = m_Sprites["NormalNewFrame"].gameObject;
		GameObject evemt = m_Sprites["EventNewFrame"].gameObject;


		// A count of zero or below hides the badge; otherwise the number is shown.
		if( m_NormalNewNum <= 0 ){
			normal.SetActive( false );
		}else{
			normal.SetActive( true );
			m_AtlasNumbers["NormalValue"].m_Value = m_NormalNewNum;
		}

		if( m_EventNewNum <= 0 ){
			evemt.SetActive( false );
		}else{
			evemt.SetActive( true );
			m_AtlasNumbers["EventValue"].m_Value = m_EventNewNum;
		}
	}

	/// <summary>
	/// Turns seconds into text. With days present it shows days and hours: 90061 gives 1日1時間.
	/// Otherwise it shows hours (only when above 0) and minutes: 3700 gives 1時間1分, and 59 gives 0分.
	/// </summary>
	private string GetLimitStr( long second )
	{
		TimeSpan timeSpan = new TimeSpan(0, 0, (int)second);
		string cacheStr = string.Empty;

		if( timeSpan.Days > 0 ){
			cacheStr = cacheStr + timeSpan.Days.ToString() + "日";
			cacheStr = cacheStr + timeSpan.Hours.ToString() + "時間";
		}else{
			if( timeSpan.Hours > 0 ){
				cacheStr = cacheStr + timeSpan.Hours.ToString() + "時間";
			}
			cacheStr = cacheStr + timeSpan.Minutes.ToString() + "分";
		}				

		return cacheStr;
	}

	//エンブレムの情報設定
	private void SetSelectEmblem( UserEmblemContainer user_emblem )
	{
		// With no selection the labels are cleared and the id is set to -1. The own user sees a
		// disabled OK button; other users see none.
		if( user_emblem == null ){
			m_Labels["EmblemTitle"].text = string.Empty;
			m_Labels["EmblemText"].text = string.Empty;
			m_Labels["EmblemHint"].text = string.Empty;

			//自分は消さない
			if( UserID == dataContainer.UserBase.user_id ){
				m_Sprites["OkButtonFrame"].gameObject.SetActive( true );
				m_Sprites["OkButtonFrame"].spriteName = "tx_c_btn_m1_bla";
				m_Sprites["OkImage"].spriteName = "tx_c1_btn_ok1";
				m_Colliders["OkButton"].Set( false );
				m_Clicks["OkButton"].enabled = false;
			}else{
				m_Sprites["OkButtonFrame"].gameObject.SetActive( false );
			}
			dataContainer.IsSelectEmblemIcon = -1;

			return;
		}
		
		dataContainer.IsSelectEmblemIcon = user_emblem.user_emblem_id;

		//自分に新着
		m_Sprites["OkButtonFrame"].gameObject.SetActive( UserID == dataContainer.UserBase.user_id );

		//編集
		m_Labels["EmblemTitle"].text = user_emblem.name;

		//エンブレムの完成しているか判定
		string hint = string.Empty;
		string text = string.Empty;

		//ヒントか文章か
		bool isCheck = CheckComplete( user_emblem );
		// A completed emblem shows its summary and an active OK look. An incomplete one shows its
		// hint, and the own user also sees exp/next_exp in red NGUI color markup.
		if( isCheck == true ){
			text = user_emblem.summary;

			//自称号のボタン
			m_Sprites["OkButtonFrame"].spriteName = "tx_c_btn_m1_re";
			m_Sprites["OkImage"].spriteName = "tx_c1_btn_ok";
		}else{
			text = user_emblem.hint;

			//他人称号のボタン
			m_Sprites["OkButtonFrame"].spriteName = "tx_c_btn_m1_bla";
			m_Sprites["OkImage"].spriteName = "tx_c1_btn_ok1";

			if( UserID == dataContainer.UserBase.user_id ){
				hint += " [FF3333]" + user_emblem.exp.ToString() + "/" + user_emblem.next_exp.ToString() + "[-] ";
			}
		}

		m_Labels["EmblemText"].text = text;

		//ヒントの残り時間
		long[] limitCheck = {
			user_emblem.effect_limit_type0,
			user_emblem.effect_limit_type1,
			user_emblem.effect_limit_type2,
		};

		float[] valueCheck = {
			user_emblem.effect_value_type0,
			user_emblem.effect_value_type1,
			user_emblem.effect_value_type2,
		};

		// The first slot with a positive value decides the message: a positive limit adds the
		// remaining time, and a zero limit adds the expired text. The break keeps it to one
		// message.
		for( int i = 0 ; i < limitCheck.Length ; ++i ){
			float limit = limitCheck[i];
			float value = valueCheck[i];
			
			//残り時間メッセージ
			if( value > 0.0f && limit > 0.0f ){
				hint += "[12FF00]効果時間:残り";
				hint += GetLimitStr(limitCheck[i]);
				hint += "[-]";
				break;
			}
			
			//有効期間切れ
			if( value > 0.0f && limit == 0.0f ){
				hint += "[FF3333]有効期間切れ[-]";
				break;
			}
		}
		m_Labels["EmblemHint"].text = hint;

		// OK can be pressed only for completed emblems.
		m_Colliders["OkButton"].Set( isCheck );
		m_Clicks["OkButton"].enabled = isCheck;

		// Runs after the details are set, so a new completed emblem is sent as read once it is
		// viewed.
		UpdateNewUserEmblem( user_emblem );
	}

	private bool CheckComplete( UserEmblemContainer UserEmblem )
	{
		// Complete means exp has reached exactly next_exp.
		return UserEmblem.exp == UserEmblem.next_exp;
	}

	//総ページ数を求める
	private int TotalPageNumCheck()
	{
		//割り切れない場合は足りない分を追加する
		return ( m_UseList.Length + ( PAGE_ICON_NUM - 1 ) ) / PAGE_ICON_NUM;
	}

	//現在所属してるエンブレムの総数（今後、表示数を取得する可能性があるので関数化）
	private int GetEmblemNumCheck()
	{
		int cacheValue = 0;
		// Counts completed emblems in the current tab's list.
		for( int i = 0 ; i < m_UseList.Length ; ++i){
			
			bool isCheck =  CheckComplete( m_UseList[i] );
			if( isCheck == false ){
				continue;
			}
			cacheValue += 1;
		}


		return cacheValue;
	}
	
	//インジケートの枠を設定する
	private void NumberFrameCreate()
	{
		//現在所属してるエンブレムの総数
		if( m_type == Emblem_Type.Normal ){
			// The Normal tab shows completed/total; the Event tab shows only the total.
			MyEmblemOwnewrshipAtlasNumber.hasValue = string.Format("{0}/{1}", GetEmblemNumCheck(), m_UseList.Length );
		}else{
			MyEmblemOwnewrshipAtlasNumber.hasValue = string.Format("{0}", m_UseList.Length );
		}

		//現在のページ数
		MyPageAtlasNumber.hasValue = string.Format("{0}/{1}",m_PrevPage+1,System.Math.Max( 1 , TotalPageNumCheck()) );

		//イベントは白い表示を表示する
		if( m_type == Emblem_Type.Event ){
			// On the Event tab this sprite shows only when the list is empty.
			m_Sprites["NonEmblem1"].gameObject.SetActive( m_UseList.Length == 0 );
		}else{
			m_Sprites["NonEmblem1"].gameObject.SetActive( false );
		}
	}

	//ノーマルモードとイベントモードのチェンジ
	private void ChangeModeType( Emblem_Type change )
	{
		// Tapping the tab already shown does nothing.
		if( m_type == change ){
			return;
		}

		//類似画面を開いたときに使うので座標を記憶しておく
		int center_page_index = GetCenterPageIndex();
		if( m_type == Emblem_Type.Normal ){
			m_NormalCenterIndex = center_page_index;
		}else{
			m_EventCenterIndex = center_page_index;
		}

		//強制的に座標と選択位置なども含めて強制アップデート
		m_PrevPage = -1;

		m_type = change;

		// The list must be switched before ResetViewType, which builds pages from m_UseList.
		SetUserEmblemList( m_type );

		ResetViewType();
	}

	public override void Terminate()
	{
		// Restores the background saved in Initialize, or turns asset bundle backgrounds back on
		// when none was saved.
		if( m_PrevBG == -1 ){
			BackGroundManager.EnableBGAssetBundle();
		}else{
			BackGroundManager.SetBG( m_PrevBG );
		}
	}

	//終わるとき
	public override void End()
	{
		// Destroys both page pools; Initialize creates fresh lists next time.
		for( int i = 0 ; i < m_ViewPages.Count ; ++i ){
			Destroy( m_ViewPages[i].gameObject );
		}

		for( int i = 0 ; i < m_CollisionPages.Count ; ++i ){
			Destroy( m_CollisionPages[i].gameObject );
		}

		gameObject.SetActive( false );
	}
	
	public override bool Prev() {
		//ポップアップ開いてたら返す
		if( PopupBase.PopupBaseTotal () > 0 ) {
			return false;
		}

		CommonAudio.PlaySE( CommonAudio.SE.CANCEL );

		//戻れる前ページに戻る
		if( m_Return_act != null ){
			m_Return_act();
		}else{
			MyPageTransControl.Instance.Back();
		}
		return true;
	}

	void Update()
	{
		// Polling the centered page here drives page counters, arrows, cursor clearing and filling
		// the view pages.
		UpdatePage();
	}

}
