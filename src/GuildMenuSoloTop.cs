/*
 * Builds the guild screen shown to a user without a guild. Initialize requests the NoGuild.txt
 * layout, parses its JSON into a NoGuildContainer and sets MyInfoLoadFlg for IsInitializeEnd.
 * Begin shows a wait icon and starts _Load, which waits for the atlas and clones the template page
 * loader once per configured page, plus a button where one is named. It registers each button's
 * web-view handler, sizes the page indicator and wires the four navigation buttons.
 * PressCall_Click routes button codes, Update keeps the indicator on the centered page, and End
 * clears the pages and lookup tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalreTo.SummonRoad;
using UnityEngine;
using LitJson;

public class GuildMenuSoloTop : MenuBaseSingleton<GuildMenuSoloTop>
{
	[SerializeField]
	private AssetBundleLoadAtlas MyAtlasLoad;
	[SerializeField]
	private AssetBundleLoadObject MyPageLoadParent;
	[SerializeField]
	private NoGuildPageButton MyNoGuildPageButtonParent;

	[SerializeField]
	private NodeListBase MyNodeListBase;
	[SerializeField]
	private PageManager MyPageManager;

	/// <summary>
	/// Both dictionaries are keyed by generated button names such as "Page0Button": one holds the
	/// click handler and the other the page index. _Load and End clear them so the same names can
	/// be added again without Dictionary.Add throwing on duplicate keys.
	/// </summary>
	private Dictionary<string, Action<string>> MyClickCallDictionary = new Dictionary<string, Action<string>>();
	private Dictionary<string, int> MyLinkNumberDictionary = new Dictionary<string, int>();

	/// <summary>
	/// Filled in Awake and looked up by fixed names like "MakeButton"; a missing name throws
	/// KeyNotFoundException in set_button.
	/// </summary>
	private Dictionary<string, OnClickCallAction> m_Clicks;
	
	private NoGuildContainer MyNoGuildContainer;
	private bool MyInfoLoadFlg;
	
	private GameObject MyStartPage;
	private GameObject MyWebViewObject;
	
	public static GuildMenuSoloTop GetInstance()
	{
		return GetInstance("Prefabs/MyPage/Guild/GuildSoloTopMenu");
	}
	
	public override MenuManagerBase Manager
	{
		get
		{
			return GuildMenu.GetInstance();
		}
	}
	
	public bool isAssetLoad
	{
		get { return this.MyAtlasLoad.isLoadDone; }
	}
	
	public UIAtlas hasAtlas
	{
		// Null until the atlas has finished loading.
		get { return this.MyAtlasLoad.isLoadDone ? this.MyAtlasLoad.hasAtlas : null; }
	}
	
	public void NextPage()
	{
		this.MyNodeListBase.Next(true);
	}
	public void PrevPage()
	{
		this.MyNodeListBase.Prev(true);
	}
	public void JumpPage(int num)
	{
		this.MyNodeListBase.Jump(num);
	}
	/// <summary>
	/// Arrow codes are handled first; any other code runs its registered handler, and unknown codes
	/// are ignored.
	/// </summary>
	public void PressCall_Click(string code)
	{
		switch(code)
		{
		case "LeftArrowButton": CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP); PrevPage(); return;
		case "RightArrowButton": CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP); NextPage(); return;
		}
		
		if (this.MyClickCallDictionary.ContainsKey(code)) this.MyClickCallDictionary[code](code);
	}
	
	private void GetNoGuildInfo()
	{
		WaitIcon.Go(0.8f);
		// Any non-success rescode shows an error and leaves the container unset, but the flag is
		// still set so initialization ends. A connection failure retries the whole request. A
		// successful response must hold at least one entry, since First() throws on an empty list.
		dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("NoGuild.txt", (GetLayoutXmlResponse res) => {
			WaitIcon.Stop();
			
			switch (res.Rescode) {
			case GetLayoutXmlResponse_RESCODE.SUCCESS:
				this.MyNoGuildContainer = LitJson.JsonMapper.ToObject<List<NoGuildContainer>>( res.XmlData ).First();
				break;

			default:
				PopupError.Open(null, null);
				break;
			}

			MyInfoLoadFlg = true;

			return;
		}, PopupError.GetHandler(() => { this.GetNoGuildInfo(); } ), null, null));
	}
	
	private void CreateErrorAssetBundleWindow( AssetBundleLoadBase assetBundleLoad ) {
		// Queues the failed loader for retry, then opens the retry window that can send the user
		// home.
		Global.assetBundleManager.AddRetryList( assetBundleLoad );
		Global.assetBundleManager.RetryWindow( assetBundleLoad, AssetBundleManager.GOTO_SCENE.HOME, () => {} );
	}
	private bool PopupCheck()
	{
		if (0 < PopupBase.PopupBaseTotal())
		{
			return true;
		}
		
		return false;
	}
	
	public override void Initialize()
	{
		this.GetNoGuildInfo();
		return;
	}
	
	public override bool IsInitializeEnd()
	{
		if (this.MyInfoLoadFlg) return true;
		return false;
	}
	
	private IEnumerator _Load()
	{
		this.MyAtlasLoad.Load( this.CreateErrorAssetBundleWindow, false );
		// The do-while yields at least one frame before checking whether the atlas is loaded.
		do yield return null; while(!isAssetLoad);
		
		// Deferred so the navigation buttons get their actions only after any first-time tutorial
		// has finished.
		Action set_button = () => {
			this.m_Clicks["MakeButton"].m_Action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				
				MyPageTransControl.Instance.Trans("GuildMakeMenu");
			};
			
			this.m_Clicks["SearchButton"].m_Action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				
				MyPageTransControl.Instance.Trans("GuildSearchMenu");
			};
			
			this.m_Clicks["WaitScoutButton"].m_Action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				
				MyPageTransControl.Instance.Trans("GuildWaitScoutMenu");
			};

			this.m_Clicks["ScoutClanListButton"].m_Action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				
				MyPageTransControl.Instance.Trans("GuildScoutMenu");
			};
		};

		//! リストを初期化する
		this.MyNodeListBase.Reset();
		
		//! システム変数初期化
		this.MyStartPage = null;
		this.MyClickCallDictionary.Clear();
		this.MyLinkNumberDictionary.Clear();
		
		int pageCnt = 0;
		bool firstObj=true;


		
		// Without a config (the request failed) no pages are built; only the buttons are wired.
		if (this.MyNoGuildContainer == null) {
			set_button();
			WaitIcon.Stop();
			yield break;
		}
		// The templates are activated so their clones start active, then deactivated again after
		// the loop.
		this.MyPageLoadParent.gameObject.SetActive(true);
		this.MyNoGuildPageButtonParent.gameObject.SetActive(true);
		foreach (var page in this.MyNoGuildContainer.InfoPages) {
			//! コンフィグファイルからページを読み込む
			var objPow = GameObject.Instantiate(this.MyPageLoadParent.gameObject) as GameObject;
			
			objPow.transform.parent = this.MyNodeListBase.transform;
			objPow.transform.localPosition = Vector3.zero;
			objPow.transform.localScale= Vector3.one;
			
			var loader = objPow.GetComponent<AssetBundleLoadObject>();
			loader.Load( page.InfoPath, null );
			if (firstObj) {
				// The first page becomes the start page passed to Renew.
				this.MyStartPage = objPow;
				firstObj = false;
			}
			
			if (!string.IsNullOrEmpty(page.ButtonName)) {
				//! ボタンオブジェクト生成
				var objButton = GameObject.Instantiate(this.MyNoGuildPageButtonParent.gameObject) as GameObject;
				
				objButton.transform.parent = objPow.transform;
				objButton.transform.localPosition = new Vector3( page.ButtonPosX, page.ButtonPosY, 0.0f );
				objButton.transform.localScale = Vector3.one;
				
				var button = objButton.GetComponent<NoGuildPageButton>();
				button.Set( hasAtlas, page.ButtonName,page.LabelName );
				// pageCnt counts every page, including those without a button, so the name carries
				// the page's InfoPages index; the third page yields "Page2Button".
				objButton.name = string.Format("Page{0}Button", pageCnt);
				
				//! ギルド制御
				this.MyLinkNumberDictionary.Add(objButton.name, pageCnt);
				this.MyClickCallDictionary.Add(objButton.name, (key) => {
					int num = this.MyLinkNumberDictionary[key];
					//! URLを読み込む
					var url = this.MyNoGuildContainer.InfoPages[num].OpenURL;
					this.MyWebViewObject = Global.CreateWebViewObject();
					var ui = this.MyWebViewObject.GetComponent<WebViewPopup>();
					ui.Opening(
						new WebViewPopup.InitialState().Set("詳細", url.StartsWith("http") ? url : string.Format("{0}{1}", dataContainer.InfoURL, url),
						                                    () => { this.MyWebViewObject = null; } )
						.SetReceiver( (link) => {
							CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
							// The web view closes only when MainMenu accepts the link as a menu
							// change.
							if (MainMenu.GetInstance().ChangeMenu( link, this.Manager ))
								this.MyWebViewObject.GetComponent<WebViewPopup>().Close();
						} )
						.SetURLParameter( this.MyNoGuildContainer.InfoPages[num].URLParameter )
						.SetFullMode(
							new WebViewPopup.InitialState.CloseButtonInfo(( int )(Screen.width * 0.9f), 60)
						)
					);
				});
			}
			//! ページ正在設定
			++pageCnt;
		}
		
		this.MyPageLoadParent.gameObject.SetActive(false);
		this.MyNoGuildPageButtonParent.gameObject.SetActive(false);
		
		//! PageManagerを初期化する
		this.MyPageManager.Create(this.MyNoGuildContainer.InfoPages.Length);
		
		//! リストを再描画してリスト内をリセットする
		this.MyNodeListBase.Renew(this.MyStartPage);
		
		//! チュートリアルを再生するか
		if (!MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GuildTop))
		{
			MyPageTutorialManager.Set(MyPageTutorialManager.Type.Guild, () => {
				MyPageTutorialData.Set(MyPageTutorialData.TutorialType.GuildTop, true);
				set_button();
			});
		}
		else
		{
			set_button();
		}
		
		//! 通信終了
		WaitIcon.Stop();
	}
	
	public override void Begin ()
	{
		gameObject.SetActive(true);
		
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.GuildSoloTop);
		
		BackGroundManager.SetBG((int)BackGroundManager.BGType.MYPAGE_GUILD);
		
		MenuStatusBar.GetInstance().DisableBar();

		//! 通信開始
		WaitIcon.Go(0.8f);
		
		// Loading runs as a coroutine because it waits across frames for the atlas.
		this.StartCoroutine(this._Load());
	}
	
	public override void End()
	{
		base.End();
		
		// Cleared so the next Initialize waits for fresh layout data.
		this.MyInfoLoadFlg = false;
		//! リストを初期化する
		this.MyNodeListBase.Reset();
		
		//! システム変数初期化
		this.MyStartPage = null;
		this.MyClickCallDictionary.Clear();
		this.MyLinkNumberDictionary.Clear();
		
		gameObject.SetActive(false);
	}
	
	public override bool Prev ()
	{
		// An open web view takes the back input first; only then does the popup check decide
		// whether to navigate back.
		if (this.MyWebViewObject != null) {
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			this.MyWebViewObject.GetComponent<WebViewPopup>().Close();
			return true;
		}
		if (!PopupCheck())
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			
			MyPageTransControl.Instance.Back();
			return true;
		}
		
		return false;
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		// Click actions are collected once here and looked up by name in _Load.
		this.m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);

		gameObject.SetActive(false);
	}
	
	private void Update()
	{
		// Runs every frame so the indicator follows the page currently centered in the list.
		this.MyPageManager.NowPage(this.MyNodeListBase.GetCenterIndex());
	}
}
