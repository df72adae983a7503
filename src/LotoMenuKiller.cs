/*
 * A menu for two paid summon lists. GetInstance stores an optional starting gacha id. Initialize
 * uses that id to pick a group, fetches the single and ten-summon lists for it, builds one banner
 * page per part of the single list and starts the background load. IsInitializeEnd stays false
 * until the user card list is non-empty, every page has loaded and the background is set. Begin
 * then shows the pages, sets the buttons and starts a coroutine that plays voices and moves to the
 * next banner after idle time. A summon click asks for confirmation, sends the request, updates
 * the stored balance and moves to the animation menu.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CalreTo.SummonRoad;
using LitJson;
using System.Linq;

public class LotoMenuKiller : MenuBaseSingleton<LotoMenuKiller> {

	[SerializeField]	private UIPanel							m_GachaAdPanel = null;
	[SerializeField]	private GridItemList					m_GridItemList = null;
	[SerializeField]	private UICenterOnChild					m_CenterOnChild = null;
	[SerializeField]	private UIWrapContent					m_WrapContent = null;
						/// <summary>
						/// One banner page per part of m_KillerGachaList, in the same order, so a
						/// centered page index also indexes parts.
						/// </summary>
						private List<GachaAdPage>				m_AdPages = new List<GachaAdPage>();
	[SerializeField]	private Transform						m_AdPagePivot = null;
						private List<SpriteAsset>				m_SpriteAssets;
						private string							m_AdPageAtlasName;
						private Dictionary<string, UIAtlas>		m_Atlas;
						private Dictionary<string, OnClickCallAction>	m_Clicks;
						private Dictionary<string, UISprite>	m_Sprites;
	[SerializeField]	private UIScrollView					m_ScrollView = null;
	[SerializeField]	private UITexture						m_BG = null;
	[SerializeField]	private List<UISprite>					m_LotoAtlasSprites = new List<UISprite>();
	[SerializeField]	private List<UISprite>					m_LotoCommonAtlasSprites = new List<UISprite>();
	[SerializeField]	private ScrollButton					m_ScrollButton = null;
						private LitJson.CalreTo.GachaListContainer	m_KillerGachaList = null;
						private LitJson.CalreTo.GachaListContainer	m_Killer10GachaList = null;
						/// <summary>
						/// Cleared while banners are rebuilt or a web view is open, and set again
						/// in Begin; PlayUnitVoice does nothing while it is false.
						/// </summary>
						private bool							m_IsPlayVoice = false;
						private bool							m_IsBGLoaded = false;
						/// <summary>
						/// Set by Start, so the first Begin after Awake skips the wrap re-sort and
						/// later ones run it.
						/// </summary>
						private bool							m_ReSortCullContent = false;
						private GameObject						MyWebViewObject;

						/// <summary>
						/// Handle of the voice that is playing, or -1 when none has been started or
						/// StopVoice has run.
						/// </summary>
						private int								m_PlayVoiceID = -1;
						private int								m_StartGachaId = -1;
						private int								m_Group = -1;


	public static LotoMenuKiller GetInstance() {
		return GetInstance( -1 );
	}

	/// <summary>
	/// A gacha_id of -1 keeps the start id saved by an earlier call, because the singleton instance
	/// is reused.
	/// </summary>
	public static LotoMenuKiller GetInstance(int gacha_id) {

		LotoMenuKiller a	= MenuBaseSingleton<LotoMenuKiller>.GetInstance("Prefabs/MyPage/Loto/KillerLotoMenu");

		if(gacha_id != -1) {
			a.m_StartGachaId = gacha_id;
		}

		return a;
	}

	public MenuManagerBase Manager {
		get { return LotoMenu.GetInstance(); }
	}

	//****************************************************************
	// Unity
	//****************************************************************
	protected override void Awake() {
		base.Awake();

		// Keyed by object name; the keys below are used directly, so each named child must exist
		// under this object.
		m_Clicks	= MyPageUtility.ListupComponent<OnClickCallAction>( base.gameObject );
		m_Clicks["Summon1"].m_Action = delegate () {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			ClickGachaButton(
				m_KillerGachaList, delegate() {
					KillerGacha(m_KillerGachaList, 1);
				},this);
		};

		m_Clicks["Summon10"].m_Action = delegate () {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			ClickGachaButton(
				m_Killer10GachaList, delegate() {
					// Same confirm-then-summon flow as Summon1 but with the ten-summon list; the
					// amount passed is still 1.
					KillerGacha(m_Killer10GachaList, 1);
				}, this);
		};

		m_Clicks["LeftArrow"].m_Action = () => {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			m_GridItemList.Prev( true );
		};
		
		m_Clicks["RightArrow"].m_Action = () => {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			m_GridItemList.Next( true );
		};

		m_Clicks["ProductList"].m_Action = () => {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			MyPageTransControl.Instance.Trans("LotoProductListMenuID", m_Killer10GachaList.gacha_id);
		};
		
		m_Clicks["ProductListMini"].m_Action = () => {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			MyPageTransControl.Instance.Trans("LotoProductListMenuID", m_Killer10GachaList.gacha_id);
		};
		
		// Starts hidden; Begin activates it once loading is done.
		gameObject.SetActive( false );
	}

	public override void Initialize() {

		m_KillerGachaList = null;
		m_Killer10GachaList = null;

		// With m_StartGachaId at -1 or not found, the group stays -1 and the lookups below use
		// that value.
		var a				= dataContainer.LotoDatas.Find(x => x.id == m_StartGachaId);
		m_Group				= -1;

		if(a != null) {
			m_Group		= a.groupId;
		}

		if( !LotoMenu.TryOnceLotoData(11, m_Group, out m_KillerGachaList) ) {
			Debug.Log("not once KillerLoto1");
		}

		if( !LotoMenu.TryOnceLotoData(12, m_Group, out m_Killer10GachaList) ) {
			Debug.Log("not once KillerLoto10");
		}

		// If either list is missing, no banners are built and no load starts, so Begin's later
		// steps would have no list to use.
		if( m_KillerGachaList == null || m_Killer10GachaList == null )  {
			return; 
		}

		InitializeBannerPage();

		LoadStart();
	}

	private void InitializeBannerPage(){

		// Pages from an earlier visit are destroyed at once so that a new list with fewer parts
		// leaves no extra pages.
		for(int i = 0; i < m_AdPages.Count; i++) {
			DestroyImmediate(m_AdPages[i].gameObject);
		}

		m_AdPages.Clear();

		GachaAdPage template = Resources.Load<GachaAdPage>("Prefabs/MyPage/Loto/GachaAdPage");
		// m_AdPages is empty after Clear, so this makes exactly one page per part.
		for( int i = m_AdPages.Count; i < m_KillerGachaList.parts.Length; i++ ) {
			GachaAdPage temp = (GachaAdPage)Instantiate(template, Vector3.zero, Quaternion.identity);
			temp.transform.SetParent(m_AdPagePivot, false);
			m_AdPages.Add(temp);
			
		}

		UIAtlas a = LotoMenu.GetInstance().GetLotoAtlas(0);

		int n	= 0;
		for(int i = 0; i < m_AdPages.Count; ++ i) {

			// Pages sit side by side at a fixed 1136 spacing: page 2 is at x = 2272.
			m_AdPages[i].transform.localPosition = new Vector3(1136f * i, 0f, 0f);

			string s = string.Empty;

			// n counts only type-1 parts: for part types [1, 0, 1] the names are
			// "tx_g_un_killer00", empty, and "tx_g_un_killer01".
			if(m_KillerGachaList.parts[i].type == 1) {
				s = string.Format("tx_g_un_killer{0:D2}", n);
				n ++;
			}

			m_AdPages[i].Initialize(m_KillerGachaList.parts[i], a, s);
			m_AdPages[i].gameObject.SetActive( false );
		}

		// Stops any banner coroutine from an earlier Begin, because it would still index the
		// destroyed pages.
		StopAllCoroutines();
		StopVoice();
		m_IsPlayVoice		= false;
	}

	private void LoadStart() {

		m_IsBGLoaded = false;
		WaitIcon.Go();

		string bg_name		= m_KillerGachaList.bg_path;
		// If the asset has no UITexture, m_IsBGLoaded stays false and IsInitializeEnd never
		// returns true.
		AssetBundleLoadAuto.GetInstance(null).LoadStartDefaultRetry(bg_name, delegate(UnityEngine.Object asset) {
			WaitIcon.Stop();
			GameObject temp		= asset as GameObject;
			UITexture	a		= temp.GetComponent<UITexture>();
			if(a != null) {
				m_BG.mainTexture = a.mainTexture;
				m_BG.SetDirty();
				m_IsBGLoaded = true;
			}
		}, false, true);
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// 全部読み込めたかを返す
	/// </summary>
	public override bool IsInitializeEnd() {
		if(dataContainer.UserCardList == null || dataContainer.UserCardList.Length == 0) {
			return false;
		}

		if(m_AdPages.Exists(x => x.IsLoadEnd == false)) {
			return false;
		}

		return m_IsBGLoaded;
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// Initialize後に呼ばれる
	/// </summary>
	public override void Begin() {

		MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.Loto );

		gameObject.SetActive( true );
		WaitIcon.Stop();

		LotoMenu li = LotoMenu.GetInstance();
		li.GetTopParts().SetActiveButton("Killer" + m_Group.ToString());

		MenuStatusBar.GetInstance().SetMoneyJuelBar_Shop( delegate() {
			MyPageTransControl.Instance.Trans("ShopMenu", null);
		} );

		// Set before the coroutine starts so its first pass can play the voice for the centered
		// page.
		m_IsPlayVoice		= true;

		for(int i = 0; i < m_LotoAtlasSprites.Count; ++ i) {
			m_LotoAtlasSprites[i].atlas = LotoMenu.GetInstance().GetLotoAtlas(0);
		}

		for(int i = 0; i < m_LotoCommonAtlasSprites.Count; ++ i) {
			m_LotoCommonAtlasSprites[i].atlas = LotoMenu.GetInstance().GetLotoAtlas("Loto_Bundle_Common");
		}

		// Indexes 0 and 1 are fixed, so each inspector list needs at least that many sprites.
		m_LotoAtlasSprites[0].spriteName		= "tx_g_killer_mozi";

		m_LotoCommonAtlasSprites[0].spriteName	= "tx_g_gacya_btn_event03";
		m_LotoCommonAtlasSprites[1].spriteName	= "tx_g_gacya_btn_event04";

		m_AdPages.ForEach(x => x.gameObject.SetActive(true));

		// The panel moves left by 155 and its clip offset moves right by 155, so the clipped area
		// stays put while the content shifts.
		m_GachaAdPanel.clipOffset = new Vector2(155f, 0f);
		m_GachaAdPanel.transform.localPosition = new Vector3(-155f, 12f, 0f);

		if(m_ReSortCullContent == true) {
			m_WrapContent.SortBasedOnScrollMovement();
		}

		m_GridItemList.Init();
		m_WrapContent.WrapContent();

		// Centering on page 0 resets the scroll so the coroutine starts from the first banner.
		if(m_AdPages.Count > 0) {
			m_CenterOnChild.CenterOn(m_AdPages[0].transform);
			m_CenterOnChild.Recenter();
		}

		SetListAndWebButton();

		m_ScrollButton.Initialize( m_KillerGachaList.parts.Length );

		StartCoroutine( UnitPageUpdate() );

		bool tutorial_flag = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaTop);
		if(tutorial_flag == false) {
			MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Gacha);
		}
	}

	void SetListAndWebButton() {
		// The web view is matched by either summon list's gacha id; the first match wins.
		string webviewurl				= string.Empty;
		int	page						= 0;

		if( dataContainer.LotoWebViews != null ) {
			var a = Array.Find(dataContainer.LotoWebViews,
				x => (x.id == m_KillerGachaList.gacha_id || x.id == m_Killer10GachaList.gacha_id)
			);

			if(a != null) {
				webviewurl			= a.url;
				page				= a.page;
			}
		}

		// Without a URL only the large product list button shows; with a URL it is replaced by the
		// mini button plus the web view button.
		if(webviewurl == string.Empty) {
			ActiveClick( "ProductList", true );
			ActiveClick( "ProductListMini", false );
			ActiveClick( "WebViewButton", false );
		}
		else {
			ActiveClick( "ProductList", false );
			ActiveClick( "ProductListMini", true );
			ActiveClick( "WebViewButton", true );

			m_Clicks["WebViewButton"].m_Action	= delegate() {
				// The voice is stopped and kept off while the popup is open; the close callback
				// turns it back on and clears the reference that Prev checks.
				StopVoice();
				m_IsPlayVoice		= false;

				MyWebViewObject						= Global.CreateWebViewObject();
				WebViewPopup dc						= MyWebViewObject.GetComponent<WebViewPopup>();
				WebViewPopup.InitialState initparam	= new WebViewPopup.InitialState();
				dc.Opening(initparam.Set("キラー召喚", dataContainer.InfoURL + webviewurl, delegate () {
					m_IsPlayVoice	= true;
					MyWebViewObject	= null;
					})
					.SetURLParameter(string.Format("&page={0}", page))
					.SetReceiver(delegate (string link) {
						CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
						// The popup is closed only when the main menu accepts the link as a menu
						// change.
						if(MainMenu.GetInstance().ChangeMenu(link, this.Manager)) {
							MyWebViewObject.GetComponent<WebViewPopup>().Close();
						}
					})
					.SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60, 0))
					.SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(
						delegate () {
							Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
						},
						delegate () {
							Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
						}
					))
				);
			};
		}

	}
	//--------------------------------------------------------------------------------
	/// <summary>
	/// ボタンのアクティブ処理
	/// </summary>
	private void ActiveClick(string obj_name, bool active) {
		// Missing names are ignored, so "WebViewButton" may be absent from the prefab.
		if( !m_Clicks.ContainsKey(obj_name) ) {
			return;
		}
		m_Clicks[obj_name].gameObject.SetActive( active );
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// Terminateの直前に呼ばれる
	/// </summary>
	public override void Terminate() {
		StopAllCoroutines();
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// Endの直前に呼ばれる
	/// </summary>
	public override void End() {

		StopVoice();
		LotoMenu.GetInstance().GetTopParts().gameObject.SetActive(false);
		gameObject.SetActive( false );
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// 戻るボタンが押された
	/// </summary>
	/// <returns>falseを返すと無視される</returns>
	public override bool Prev() {
		// Returning false leaves the back press to the alert window.
		if(LotoMenu.GetInstance().IsOpenAlretMessageWindow()) {
			return false;
		}

		// An open web view is closed first, and this menu stays open.
		if(MyWebViewObject != null) {
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
			return true;
		}

		CommonAudio.PlaySE( CommonAudio.SE.CANCEL );

		MyPageTransControl.Instance.Back();

		return true;
	}

	private void Start() {
		m_ReSortCullContent = true;
	}


	public void StopVoice() {
		CommonAudio.StopVOICE(m_PlayVoiceID);
		m_PlayVoiceID = -1;
	}


	// 一定間隔でアニメーション
	private IEnumerator UnitPageUpdate() {

		// The banner moves to the next page only after 5 seconds with no page change, no dragging
		// and no voice playing.
		DateTime last_banner_move	= DateTime.Now;
		int prev_page_index			= -1;

		while(true){

			int index = m_GridItemList.GetCenterObjectIndex();
			// Runs on the first pass too, because prev_page_index starts at -1, so the first
			// page's voice plays right away.
			if(index != prev_page_index) {
				m_ScrollButton.Update(index);
				prev_page_index	= index;
				last_banner_move	= DateTime.Now;
				StopVoice();
				PlayUnitVoice(index);
			}

			if(m_ScrollView.isDragging == true) {
				last_banner_move	= DateTime.Now;
			} else {

				TimeSpan sub		= DateTime.Now - last_banner_move;
				if(sub.TotalSeconds > 5.0 ) {
					if(CommonAudio.isPlayVOICE(m_PlayVoiceID) == false) {
						m_GridItemList.Next( true );
					}
				}
			}
			yield return null;
		}
	}

	// ボイスを再生する
	void PlayUnitVoice(int index) {

		if(m_IsPlayVoice == false) {
			return;
		}

		if(m_KillerGachaList == null) {
			return;
		}

		if(m_KillerGachaList.parts == null) {
			return;
		}

		// Guards against a page index past the part list, such as a centered child that is not a
		// banner.
		if(index >= m_KillerGachaList.parts.Length) {
			return;
		}

		// Only type-1 parts have a voice, matching the pages that got a numbered sprite in
		// InitializeBannerPage.
		if(m_KillerGachaList.parts[index].type != 1) {
			return;
		}

		if(CommonAudio.isPlayVOICE(m_PlayVoiceID) == true) {
			return;
		}

		if(ChatMenu.hasInstance != null && ChatMenu.hasInstance.gameObject.activeSelf == true) {
			return;
		}

		m_PlayVoiceID		= m_AdPages[index].PlayVoice();

	}

	private void ClickGachaButton(LitJson.CalreTo.GachaListContainer gacha_list, Action gacha, MenuBase shop_ret) {
		if(gacha_list == null) {
			return;
		}

		// Compares the stored balance with the list's price; if short, the user is offered the
		// shop instead of the summon.
		if(dataContainer.UserBase.juel < gacha_list.value) {
			new PopupMessage.Builder()
				.setText("[000000]ジュエルが不足しています。\n購入しますか？\n\n[ff0000]現在の所持ジュエル：" + dataContainer.UserBase.juel + "個")
				.addButton(PopupButton.typeNo, null )
				.addButton(PopupButton.typeYes, delegate( PopupMessage x ) {
					x.close();
					MyPageTransControl.Instance.Trans("ShopMenu", null);
				} )
				.open();
		}
		else {
			new PopupMessage.Builder()
				.setTitle("召喚確認")
				.setText("[ff0000]" + gacha_list.name + "[000000]をしますか？\n[ff0000]ジュエル" + gacha_list.value + "個[000000]必要")
				.addButton( PopupButton.typeNo, null )
				.addButton( PopupButton.typeYes, delegate( PopupMessage x ) {
					x.close();
					// The summon request is sent only after Yes; No closes the popup with no other
					// action.
					gacha();
				} )
				.open();
		}
	}

	private void RunGacha(int gacha_list_id, int amount, System.Action run_gacha_response) {

		Action stuff = null;
		// The request is wrapped in a delegate that is run once, right away.
		stuff = delegate() {
			WaitIcon.Go(0.8f);
			MyPageConnectAPI.RunGacha.Request( gacha_list_id, amount,
				(CalreTo.SummonRoad.RunGachaResponse runGachaRes) => {
					// Stores the result cards and the server's new balance, and marks the card
					// list for a reload before the result screen reads it.
					dataContainer.GachaResultList = runGachaRes.GachaCardList.ToArray();
					dataContainer.GachaNewJuel = runGachaRes.UserBase[0].juel;
					dataContainer.GachaNewMoney = runGachaRes.UserBase[0].money;
					dataContainer.SetUserBase( runGachaRes.UserBase[0] );
					dataContainer.IsReloadUserCardList = true;

					dataContainer.AdjustGachaAwake();
					
					AssetBundleLoader abl = Resources.Load<AssetBundleLoader>("OnRom/MyPage/AssetBundleLoader");
					AssetBundleLoader temp = (AssetBundleLoader)Instantiate( abl );
					// Starts fetching each result card's image ahead of the animation.
					temp.LoadAssetBundles(
							Array.ConvertAll( dataContainer.GachaResultList,
								x => Global.GetMImageUrl( x.cardno ) ), 0, true
					);

					run_gacha_response();
				} );
		};
		stuff();
	}
	
	private void KillerGacha(LitJson.CalreTo.GachaListContainer gacha_list, int amount) {
		if(gacha_list == null) {
			new PopupMessage.Builder()
				.setText("エラーが発生しました。")
				.addButton( PopupButton.typeOk, null )
				.open();
			return;
		}

		// Balance after this summon, figured before the request: 50 jewels with a price of 5 gives
		// 45, while money is kept as it was.
		int prev_juel			= dataContainer.UserBase.juel - gacha_list.value;
		int prev_money			= dataContainer.UserBase.money;
		
		RunGacha(gacha_list.gacha_id, amount, delegate() {
			// Overwrites the balance the response just stored with the values computed before the
			// request; the server's values stay in GachaNewJuel and GachaNewMoney.
			dataContainer.UserBase.juel	= prev_juel;
			dataContainer.UserBase.money	= prev_money;

			Action return_act	= delegate() {
				MyPageTransControl.Instance.Back();
			};

			// A repeat summon from the results screen goes through the same price check and
			// confirmation, with the same list and amount.
			Action retry		= delegate() {
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
				LotoMenuResultList a = LotoMenuResultList.GetInstance();
				ClickGachaButton(
					gacha_list,
					delegate() {
						KillerGacha(gacha_list, amount);
					}, a);
			};

			Action url			= delegate() {
				FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
				FadeManager.Instance.Wait(false);

				StopVoice();
				m_IsPlayVoice		= false;										

				// The animation menu gets the way back, the result type, the rarest result card
				// and the repeat action.
				MyPageTransControl.Instance.Trans( "LotoAnimMenu", new MyPageTransControl.LOTO_ANIM_INFO(return_act, LotoMenuResultList.ResultType.Killer, LotoAnimMenu.LOTO_STONE.Rare, dataContainer.GetRarest( dataContainer.GachaResultList ), retry) );
			};
			LotoMenu.GetInstance().GetMyPage( url );
		});
	}
	
	public RpcoderErrorHandler RunGachaError() {
		// The handler hides the wait icon, shows the failure cause and, on OK, marks the card list
		// for a reload and goes to the home menu.
		var errorHandler = new RpcoderErrorHandler((string errorType, string message, string targetScene, object errorData) => {
			Action ret_home = delegate () {
				dataContainer.IsReloadUserCardList = true;
				MyPageTransControl.Instance.Trans( "HomeTopMenu", null );
			};
			WaitIcon.Stop();
			string err_message = "通信に失敗しました。" + Global.getErrorCauseString( errorData ) + "\nホームに戻ります。";
			new PopupMessage.Builder()
				.setText(err_message)
				.addButton(PopupButton.typeOk, delegate( PopupMessage x ) {
					ret_home();
					x.close();
				} )
				.open();
		});

		return errorHandler;
	}

	/// <summary>
	/// Holds an object, atlas and sprite name; the default constructor sets all three to empty
	/// strings.
	/// </summary>
	class SpriteAsset {
		public string m_ObjectName;
		public string m_AtlasName;
		public string m_SpriteName;
		
		public SpriteAsset() : this(string.Empty, string.Empty, string.Empty) { }
		public SpriteAsset(string obj, string atlas, string sprite) {
			m_ObjectName	= obj;
			m_AtlasName		= atlas;
			m_SpriteName	= sprite;
		}
	}
}
