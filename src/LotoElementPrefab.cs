/*
 * Drives an element-pick gacha screen through a small state machine polled in Update. StartUp
 * stores the base 1-draw and 10-draw gacha IDs and sets GET, and Update then fetches the layout
 * JSON once. A successful fetch fills per-element ID arrays and sets LOAD, and Update then runs
 * the _Init coroutine once. That coroutine waits for the asset bundles started in Start and the
 * unit textures, builds the page and sets WAIT. In WAIT, button presses either swap the element
 * page with an iTween fade or run a draw that calls the gacha API and moves to the animation page.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using CalreTo;
using LitJson;
using LitJson.CalreTo;
using CalreTo.SummonRoad;



public class LotoElementPrefab : MonoBehaviour {
	
	//ローカルステート
	public enum STATE {
		/// <summary>
		/// STARTUP idles until StartUp is called, and a failed layout fetch also returns here.
		/// GETING and LOADING are set by Update before the work begins, so the fetch and _Init
		/// start only once. FADE blocks input, because every handler requires WAIT.
		/// </summary>
		STARTUP,
		GET,
		GETING,
		LOAD,
		LOADING,
		WAIT,
		FADE
	}
	
	/// <summary>
	/// The values are used as indexes into the five-entry ID arrays, m_FadePanels and the ON/OFF
	/// button arrays, and are also sent as the web view page parameter. Their order must match
	/// those arrays.
	/// </summary>
	public enum ELEMENT {
		RED = 0,
		BLUE,
		GREEN,
		YELLOW,
		PURPLE
	}
	
	//アニメーション
	[SerializeField]
	private iTween.EaseType m_FadeOut = iTween.EaseType.easeOutQuad;
	[SerializeField]
	private iTween.EaseType m_FadeIn;
	[SerializeField]
	private float m_FadeOutSecond = 0.05f;
	[SerializeField]
	private float m_FadeInSecond = 0.15f;
	
	//アニメーションするパネル
	[SerializeField]
	private UIPanel[] m_FadePanels;
	/// <summary>
	/// This is the element panel currently shown. It is null until _Init picks it, and OnChangeFade
	/// swaps it when the element changes.
	/// </summary>
	private UIPanel m_TargetPanel;//暗転操作するパネル
	
	//エレメントのデータ
	[SerializeField]
	private AssetBundleLoadAtlas MyElementAtlasLoad;
	[SerializeField]
	private AssetBundleLoadObject MyElementBGLoad;
	[SerializeField]
	private AssetBundleLoadObject MyCursorLoad;
	[SerializeField]
	private GameObject MyHideObject;
	
	[SerializeField]
	private AssetBundleLoadUITexture[] MyElementUnitLoader;
	
	[SerializeField]
	private GameObject[] MyElementONButtonObjects;
	[SerializeField]
	private GameObject[] MyElementOFFButtonObjects;
	
	[SerializeField]
	private UILabel[] MyUILabels;
	[SerializeField]
	private UILabel MyLimitLabel;
	
	
	private GameObject MyWebViewObject;//webで開いたもの
	
	
	
	//ALOHAで取ってきたデータ
	private ElementGachaContainer MyElementGachaContainer;
	/// <summary>
	/// These arrays are indexed by ELEMENT and are filled in GetElementGachaInfo.
	/// </summary>
	private int[] MyElementUserIDs;
	private int[] MyElementGacha1IDs;
	private int[] MyElementGacha10IDs;
	
	//ローカルステート
	private STATE MyState;
	
	//初回
	private int My1GachaID;
	/// <summary>
	/// My1GachaID selects the layout entry by KeyID. Both IDs act as markers that _GetGachaID maps
	/// to per-element gacha IDs.
	/// </summary>
	private int My10GachaID;
	
	//汎用バッファ
	private string MyBufferLimitLabel;
	
	//いま選んでいる属性
	private ELEMENT MySelectElement;
	
	
	/// <summary>
	/// This is true only when all three bundle loads report done. _Init polls it every frame.
	/// </summary>
	public bool isAssetLoad {
		get {
			return MyElementAtlasLoad.isLoadDone && MyElementBGLoad.isLoadDone && MyCursorLoad.isLoadDone;
		}
	}
	
	/// <summary>
	/// Returns null until the atlas load is done.
	/// </summary>
	public UIAtlas hasAtlas {
		get {
			if(MyElementAtlasLoad.isLoadDone) return MyElementAtlasLoad.hasAtlas;
			return null;
		}
	}
	
	/// <summary>
	/// Entry point. Update picks up GET on the next frame.
	/// </summary>
	public void StartUp( int gacha1, int gacha10 ) {
		My1GachaID = gacha1;
		My10GachaID = gacha10;
		MyState = STATE.GET;
	}
	
	//ページ切り替え
	public void PressCall_Click( string code ) {
		// Element buttons act only in WAIT and only when a different element is picked, so
		// pressing the current element does nothing. The 1-draw and 10-draw buttons both pass
		// amount 1. Which draw runs is set by the gacha ID that _GetGachaID returns for the
		// selected element.
		switch(code) {
			case "RedElementButton": //炎
				if(MyState == STATE.WAIT && MySelectElement != ELEMENT.RED) {
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
					MySelectElement = ELEMENT.RED;
					_PageChange();
				}
				break;
			case "BlueElementButton": //湧
				if(MyState == STATE.WAIT && MySelectElement != ELEMENT.BLUE) {
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
					MySelectElement = ELEMENT.BLUE;
					_PageChange();
				}
				break;
			case "GreenElementButton": //風
				if(MyState == STATE.WAIT && MySelectElement != ELEMENT.GREEN) {
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
					MySelectElement = ELEMENT.GREEN;
					_PageChange();
				}
				break;
			case "YellowElementButton": //地
				if(MyState == STATE.WAIT && MySelectElement != ELEMENT.YELLOW) {
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
					MySelectElement = ELEMENT.YELLOW;
					_PageChange();
				}
				break;
			case "PurpleElementButton": //闇
				if(MyState == STATE.WAIT && MySelectElement != ELEMENT.PURPLE) {
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
					MySelectElement = ELEMENT.PURPLE;
					_PageChange();
				}
				break;
			case "Element1Button":
				if(MyState == STATE.WAIT) {
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
					// Array.Find returns the default value when no GachaList entry has the mapped
					// ID.
					_GachaButton(Array.Find(dataContainer.GachaList, (GachaListContainer x) => x.gacha_id == _GetGachaID(My1GachaID)), 1);
				}
				break;
			case "Element10Button":
				if(MyState == STATE.WAIT) {
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
					_GachaButton(Array.Find(dataContainer.GachaList, (GachaListContainer x) => x.gacha_id == _GetGachaID(My10GachaID)), 1);
				}
				break;
			
			case "BonusInfoButton":
				if(MyState == STATE.WAIT) {
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
					PopupMessage.Builder builder = new PopupMessage.Builder();
					builder.setTitle( "おまけ排出率一覧" ).setText( MyElementGachaContainer.BonusInfo ).addButton( PopupButton.typeOk, null ).open();
				}
				break;
			
			case "UnitListButton":
				if(MyState == STATE.WAIT) {
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
					MyPageTransControl.Instance.Trans( "LotoProductListMenuID", _GetGachaID(My1GachaID) );
				}
				break;
			
			case "HelpWebViewButton":
				// There is no state check here, but PressCall_ClickWebView only opens in WAIT.
				PressCall_ClickWebView( MyElementGachaContainer.HelpURL );
				break;
		}
	}
	
	/// <summary>
	/// A URL not starting with "http" is appended to InfoURL, so "help.html" becomes InfoURL +
	/// "help.html". The page parameter is the element index, for example GREEN gives "&amp;page=2".
	/// The receiver closes the popup only when ChangeMenu returns true. Full mode hides the main
	/// menu root and restores it on exit.
	/// </summary>
	public void PressCall_ClickWebView( string url ) {
		if(MyState == STATE.WAIT) {
			MyWebViewObject = Global.CreateWebViewObject();
			MyWebViewObject.GetComponent<WebViewPopup>().Opening(
				new WebViewPopup.InitialState()
					.Set("詳細", url.StartsWith("http") ? url : dataContainer.InfoURL + url, () => {
						//閉じたとき
						MyWebViewObject = null;
					})
					.SetURLParameter(string.Format("&page={0}", (int)MySelectElement))
					.SetReceiver((string link) => {
						//ボタンをクリックした時の遷移
						CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
						if(MainMenu.GetInstance().ChangeMenu( link, LotoMenu.GetInstance() )) MyWebViewObject.GetComponent<WebViewPopup>().Close();
					})
					.SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.90f), 60, 0))
					.SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(() => {
						//フルスクリーンのとき
						Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
					}, () => {
						//フルスクリーン解除のとき
						Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
					}))
			);
		}
	}
	
	public void _ReturnAction() {
		MyPageTransControl.Instance.Back();
	}
	
	public void _ReturnActionGachaListRenew() {
		MyPageTransControl.Instance.Back();
	}
	
	
	
	/// <summary>
	/// Shows the wait icon, then requests the layout file. Any non-success code opens an error and
	/// drops to STARTUP, so nothing proceeds until StartUp runs again. The error handler retries by
	/// calling this method again.
	/// </summary>
	private void GetElementGachaInfo() {
		WaitIcon.Go( 0.8f );
		
		dataContainer.Cm.setTask( dataContainer.Con.GetLayoutXml("Loto/ElementGacha.txt", 
			(GetLayoutXmlResponse res) => { 
				WaitIcon.Stop();
				switch(res.Rescode)
				{
				//except
				case GetLayoutXmlResponse_RESCODE.SUCCESS:
				break;
				
				//undefine
				default:
					PopupError.Open();
					MyState = STATE.STARTUP;
				return;
				}
				
				// Takes the first entry in the parsed list whose KeyID equals My1GachaID. The
				// arrays below are built in ELEMENT order from that entry.
				MyElementGachaContainer = JsonMapper.ToObject<List<ElementGachaContainer>>(res.XmlData).Find((ElementGachaContainer x) => x.KeyID == My1GachaID);
				MyElementUserIDs = new int[]{
					MyElementGachaContainer.UnitIDs.Red,
					MyElementGachaContainer.UnitIDs.Blue,
					MyElementGachaContainer.UnitIDs.Green,
					MyElementGachaContainer.UnitIDs.Yellow,
					MyElementGachaContainer.UnitIDs.Purple
				};
				MyElementGacha1IDs = new int[]{
					MyElementGachaContainer.GachaIDs.Red1,
					MyElementGachaContainer.GachaIDs.Blue1,
					MyElementGachaContainer.GachaIDs.Green1,
					MyElementGachaContainer.GachaIDs.Yellow1,
					MyElementGachaContainer.GachaIDs.Purple1
				};
				MyElementGacha10IDs = new int[]{
					MyElementGachaContainer.GachaIDs.Red10,
					MyElementGachaContainer.GachaIDs.Blue10,
					MyElementGachaContainer.GachaIDs.Green10,
					MyElementGachaContainer.GachaIDs.Yellow10,
					MyElementGachaContainer.GachaIDs.Purple10
				};
				
				// Update sees LOAD on its next frame and starts _Init.
				MyState = STATE.LOAD;
			}, 
			PopupError.GetHandler(() => { GetElementGachaInfo(); }),
			null,
			null
		));
	}
	
	
	//エラー時
	private void CreateErrorAssetBundleWindow( AssetBundleLoadBase assetBundleLoad ) {
		// Registers the failed load for retry and opens a retry window that falls back to the home
		// scene. The completion callback is empty.
		Global.assetBundleManager.AddRetryList( assetBundleLoad );
		Global.assetBundleManager.RetryWindow( assetBundleLoad, AssetBundleManager.GOTO_SCENE.HOME, () => {
		});
	}
	
	//ガチャIDを取得
	private int _GetGachaID(int id) {
		// Maps a base ID to the ID for the selected element. For example, with GREEN (2) selected
		// and id == My1GachaID, the result is MyElementGacha1IDs[2]. Any other id gives -1. If
		// both base IDs are equal, the 1-draw branch wins.
		if(id == My1GachaID) return MyElementGacha1IDs[(int)MySelectElement];
		if(id == My10GachaID) return MyElementGacha10IDs[(int)MySelectElement];
		return -1;
	}
	
	//ガチャをやるより
	private void _GachaButton( GachaListContainer container, int amount ) {
		// LotoMenu handles confirmation. The first callback runs the draw and the second opens the
		// shop.
		LotoMenu.GetInstance().ClickGachaButton( container, () => {
			
			//ガチャするボタン
			RunGacha(container, amount);
		}, () => {
			
			//足りないボタン
			MyPageTransControl.Instance.Trans("ShopMenu", null);
		});
	}

	//ほんガチャ処理
	private void RunGacha( GachaListContainer container, int amount ) 
	{
		//ガチャAPIのレスポンスで行うこと
		int prev_juel = dataContainer.UserBase.juel - container.value;
		// prev_juel is computed before the request as current juel minus the price, for example 50
		// - 5 = 45. run_gacha_response writes these captured values back after the server's
		// UserBase has been applied.
		int prev_money = dataContainer.UserBase.money;
		
		System.Action run_gacha_response = () => {
			dataContainer.UserBase.juel = prev_juel;
			dataContainer.UserBase.money = prev_money;
			
			
			// Retry reruns the confirmation for the same container and amount.
			System.Action retry = () => {
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
				_GachaButton(container, amount);
			};
			
			// Switches to a white fade, then opens the animation page with the rarest result, the
			// retry action and the return action.
			System.Action next = () => {
				FadeManager.Instance.Set( FadeManager.FadeColor.WHITE );
				FadeManager.Instance.Wait( false );
				MyPageTransControl.Instance.Trans( "LotoAnimMenu", 
							new MyPageTransControl.LOTO_ANIM_INFO(
								_ReturnActionGachaListRenew,
								LotoMenuResultList.ResultType.Element,
								LotoAnimMenu.LOTO_STONE.Rare,
								dataContainer.GetRarest(dataContainer.GachaResultList),
								retry
							)
						);
			};
			
			// next is handed to GetMyPage as its callback rather than run here.
			LotoMenu.GetInstance().GetMyPage(next);
		};
		
		// Stores the cards, the new juel and money from the first UserBase entry and the bonus
		// items, then applies the user base and flags the card list for reload. It adjusts
		// awakening, preloads one image URL per result card, and finally runs run_gacha_response.
		System.Action<RunGachaExResponse> ReceiveRunGachaEx = (RunGachaExResponse res) =>
		{
			//結果格納
			dataContainer.GachaResultList = res.GachaCardList.ToArray();
			
			//ガチャ結果時のユーザー情報を保持
			dataContainer.GachaNewJuel = res.UserBase.First().juel;
			dataContainer.GachaNewMoney = res.UserBase.First().money;
			
			//おまけカードリスト
			dataContainer.GachaBonusItem = res.PresentList.ToArray();
			
			// ガチャ結果反映（ガチャ結果画面で正しい所持数を表示するため）
			dataContainer.SetUserBase(res.UserBase.First());
			
			// ガチャ施行しているのでUserCardList再取得しなくてはならない
			dataContainer.IsReloadUserCardList = true;
			//覚醒状態の調整
			dataContainer.AdjustGachaAwake();
			
			// 画像をDLキャッシュに乗せておく
			AssetBundleLoader loader_r = Resources.Load<AssetBundleLoader>("OnRom/MyPage/AssetBundleLoader");
			// The loader is instantiated from Resources and fed the card image URLs so they are
			// cached before the result screen.
			AssetBundleLoader loader = UnityEngine.Object.Instantiate(loader_r) as AssetBundleLoader;
			
			string[] urls = new string[dataContainer.GachaResultList.Length];
			for (int j = 0; j < dataContainer.GachaResultList.Length; ++j) {
				urls[j] = Global.GetMImageUrl(dataContainer.GachaResultList[j].cardno);
			}
			loader.LoadAssetBundles(urls);
			
			//実行できるようにする
			run_gacha_response.Invoke();
		};
		
		//オーバードロー対策
		LoadingIcon.Instance.ON();
		
		MyPageConnectAPI.RunGacha.Request(container.gacha_id, amount, ReceiveRunGachaEx);
	}
	
	
	
	
	
	
	
	private void Init() {//画像のロードが完全に終わってから初期化する
		StartCoroutine(_Init());
	}
	
	
	/// <summary>
	/// Starts the loading icon without a black background, then waits for the bundles and for each
	/// unit texture.
	/// </summary>
	private IEnumerator _Init() {
		LoadingIcon.Instance.ON( new LoadingIcon.ONState().SetBlack(false) );
		
		while(!isAssetLoad) yield return null;
		
		for(int i=0;i<MyElementUnitLoader.Length;i++) {
			// Loader i gets the image for MyElementUserIDs[i], so loader order follows ELEMENT.
			if(MyElementUnitLoader[i] != null) MyElementUnitLoader[i].Load(Global.GetMImageUrl(MyElementUserIDs[i]), null, false);
		}
		
		bool unitLoad;
		// The do-while yields at least one frame, then repeats until every loader reports isEnd.
		do {
			yield return null;
			unitLoad = false;
			foreach(AssetBundleLoadUITexture loader in MyElementUnitLoader) if(!loader.isEnd) unitLoad = true;
		} while(unitLoad);
		
		foreach(GameObject obj in MyElementONButtonObjects) Global.SetActiveCompletion( obj, false );
		foreach(GameObject obj in MyElementOFFButtonObjects) Global.SetActiveCompletion( obj, true );
		foreach(UILabel label in MyUILabels) label.trueTypeFont = ResourceRetention_Font.Instance.Resource;
		
		// The period label uses the GachaList entry for the 1-draw ID of the element held in
		// MySelectElement at this point.
		GachaListContainer container = Array.Find(dataContainer.GachaList, (GachaListContainer x) => x.gacha_id == _GetGachaID(My1GachaID));
		
		DateTime StartTime = Global.STime2CTime(container.start_date_ut);
		DateTime EndTime = Global.STime2CTime(container.end_date_ut);
		
		// MyBufferLimitLabel holds the label's original text, captured in Start, and is used as a
		// format string. Its eight arguments are start month, day and weekday, then end month,
		// day, weekday, hour and minute.
		MyLimitLabel.text = string.Format(MyBufferLimitLabel, StartTime.Month, StartTime.Day, Global.GetDayOfWeekJP(StartTime), 
								EndTime.Month, EndTime.Day, Global.GetDayOfWeekJP(EndTime), EndTime.Hour, EndTime.Minute);
		
		// Every panel is hidden at zero alpha, so only the target panel shown below is visible.
		foreach(UIPanel panel in m_FadePanels) {
			Global.SetActiveCompletion( panel.gameObject, false );
			panel.alpha = 0f;
		}
		
		// On the first pass, selects the first element whose 1-draw ID equals My1GachaID or whose
		// 10-draw ID equals My10GachaID. With no match, MySelectElement keeps its value.
		if(m_TargetPanel == null) {
			for(int i=0;i<MyElementGacha1IDs.Length;i++) {
				if(MyElementGacha1IDs[i] == My1GachaID) { MySelectElement = (ELEMENT)i; break; }
				if(MyElementGacha10IDs[i] == My10GachaID) { MySelectElement = (ELEMENT)i; break; }
			}
			m_TargetPanel = m_FadePanels[(int)MySelectElement];
		}
		Global.SetActiveCompletion( m_TargetPanel.gameObject, true );
		m_TargetPanel.alpha = 1f;
		
		_RenewElementPageButton();
		Global.SetActiveCompletion( MyHideObject, true );
		
		// WAIT is set last, so input stays blocked until the page is fully built.
		MyState = STATE.WAIT;
		LoadingIcon.Instance.OFF();
	}
	
	
	
	/// <summary>
	/// Resets every element button to OFF, turns on only the selected one and reparents the cursor
	/// to it at the local origin.
	/// </summary>
	private void _RenewElementPageButton() {
		foreach(GameObject obj in MyElementONButtonObjects) Global.SetActiveCompletion( obj, false );
		foreach(GameObject obj in MyElementOFFButtonObjects) Global.SetActiveCompletion( obj, true );
		Global.SetActiveCompletion( MyElementONButtonObjects[(int)MySelectElement], true );
		Global.SetActiveCompletion( MyElementOFFButtonObjects[(int)MySelectElement], false );
		MyCursorLoad.hasParent = MyElementONButtonObjects[(int)MySelectElement];
		MyCursorLoad.hasObject.transform.localPosition = Vector3.zero;
	}
	
	
	
	
	
	
	
	//暗転演出操作
	private void _PageChange() {
		// The fade-out's oncomplete calls OnChangeFade("FADE_IN"), which does the actual page
		// swap.
		OnChangeFade("FADE_OUT");
	}
	
	private void OnFrameAlpha(float alpha) {
		// iTween calls this on each update of the ValueTo.
		m_TargetPanel.alpha = alpha;
	}
	
	private void OnChangeFade(string state) {
		Hashtable item = new Hashtable();
		
		iTween tween = m_TargetPanel.gameObject.GetComponent<iTween>();
		// Removes any running tween on the panel so two tweens never drive the alpha at once.
		if(tween != null) Destroy(tween);
		
		switch(state) {
			//フラッシュアウト
			case "FADE_OUT":
				// FADE blocks input while alpha runs from its current value to 0 over
				// m_FadeOutSecond (0.05s by default).
				MyState = STATE.FADE;
				
				item.Add("from", m_TargetPanel.alpha);
				item.Add("to", 0f);
				item.Add("time", m_FadeOutSecond);
				item.Add("easetype", m_FadeOut);
				item.Add("onupdate", "OnFrameAlpha");
				item.Add("onupdatetarget", gameObject);
				item.Add("oncomplete", "OnChangeFade");
				item.Add("oncompletetarget", gameObject);
				item.Add("oncompleteparams", "FADE_IN");
				iTween.ValueTo( m_TargetPanel.gameObject, item );
				break;
			
			//フラッシュイン
			case "FADE_IN":
				// Swaps to the selected element's panel. The new panel starts from its stored
				// alpha, which was zeroed in _Init or by its last fade-out.
				Global.SetActiveCompletion( m_TargetPanel.gameObject, false );
				m_TargetPanel = m_FadePanels[(int)MySelectElement];
				Global.SetActiveCompletion( m_TargetPanel.gameObject, true );
				_RenewElementPageButton();
				// WAIT is set before the fade-in starts, so input is accepted while the new page
				// fades in over m_FadeInSecond.
				MyState = STATE.WAIT;
				
				item.Add("from", m_TargetPanel.alpha);
				item.Add("to", 1f);
				item.Add("time", m_FadeInSecond);
				item.Add("easetype", m_FadeIn);
				item.Add("onupdate", "OnFrameAlpha");
				item.Add("onupdatetarget", gameObject);
				iTween.ValueTo( m_TargetPanel.gameObject, item );
				break;
		}
	}
	
	

	
	// Use this for initialization
	public void Start () {
		// Hides the page content until _Init reveals it, clears the target panel so _Init picks
		// one, caches the label format and starts the three bundle loads with the retry handler.
		Global.SetActiveCompletion( MyHideObject, false );
		m_TargetPanel = null;
		
		MyBufferLimitLabel = MyLimitLabel.text;
		
		MyElementAtlasLoad.Load(CreateErrorAssetBundleWindow);
		MyElementBGLoad.Load(CreateErrorAssetBundleWindow);
		MyCursorLoad.Load(CreateErrorAssetBundleWindow);
	}
	
	// Update is called once per frame
	public void Update () {
		// GET and LOAD each last one frame. Update advances to the in-flight state first, then
		// starts the work. The other states do nothing here.
		switch(MyState) {
			case STATE.STARTUP:
				
				break;
			
			case STATE.GET:
				MyState = STATE.GETING;
				GetElementGachaInfo();
				break;
			
			case STATE.GETING:
				
				break;
			
			case STATE.LOAD:
				MyState = STATE.LOADING;
				Init();
				break;
			
			case STATE.LOADING:
				
				break;
			
			case STATE.WAIT:
				
				break;
		}
	}
}
