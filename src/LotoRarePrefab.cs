/*
 * Shows a carousel of rare-gacha pickup pages, plays each page's unit voice in turn, and sends
 * gacha requests for the two stored gacha IDs. Start hides the content and begins loading the
 * shared atlas and background. StartUp stores the IDs and sets LOAD; the next Update runs Init
 * once, and the _Init coroutine waits for those loads, builds one page per PICKUP_INFO entry, then
 * waits for every page's own assets before entering WAIT. In WAIT, Update follows the centred
 * page, moving voice playback to it and advancing when its voice ends. Button and web-view
 * handlers act only in WAIT.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;
using CalreTo.SummonRoad;
using System.Linq;

public class LotoRarePrefab : MonoBehaviour
{
	/// <summary>
	/// One carousel page per entry, in array order; entries with a negative MyID are still
	/// instantiated but never get RareGachaUnitPage.Set called.
	/// </summary>
	[SerializeField]
	private PICKUP_INFO[] MyPickUpInfos;
	[SerializeField]
	private AssetBundleLoadAtlas MyRareAtlasLoad;
	[SerializeField]
	private AssetBundleLoadObject MyRareBGLoad;
	[SerializeField]
	private GameObject MyHideObject;
	[SerializeField]
	private NodeListBase MyNodeListBase;
	[SerializeField]
	private PageManager MyPageManager;
	[SerializeField]
	private GameObject MyLeftArrowObject;
	[SerializeField]
	private GameObject MyRightArrowObject;

	public enum STATE
	{
		STARTUP,
		CONNECT,
		CONNECTING,
		LOAD,
		LOADING,
		WAIT,
	}
	/// <summary>
	/// Defaults to STARTUP and moves only after StartUp; STARTUP, CONNECT, CONNECTING and LOADING
	/// do nothing in Update here.
	/// </summary>
	private STATE MyState;

	[System.Serializable]
	public struct PICKUP_INFO
	{
		public GameObject MyPrefab;
		public int MyID;
	}
	
	/// <summary>
	/// True only when both loaders report isEnd and the atlas loader also holds an atlas; _Init
	/// polls this once per frame before building pages.
	/// </summary>
	public bool isAssetLoad
	{
		get {
			return MyRareAtlasLoad.isEnd &&
				MyRareAtlasLoad.hasAtlas != null &&
				MyRareBGLoad.isEnd;
		}
	}
	
	// ガチャ情報
	public void StartUp(int gacha1, int gacha10)
	{
		// The IDs are matched later against gacha_id in dataContainer.GachaList; setting LOAD
		// makes the next Update start Init, which also rebuilds the pages if StartUp is called
		// again.
		My1GachaID = gacha1;
		My10GachaID = gacha10;

		MyState = STATE.LOAD;
	}

	public void Next()
	{
		MyNodeListBase.Next();
	}
	
	public void Prev()
	{
		MyNodeListBase.Prev();
	}
	
	public void PressCall_Click(string code)
	{
		// Every case ignores presses outside WAIT, so taps during loading or before StartUp have
		// no effect.
		switch(code) {
			case "LeftArrowButton":
				if(MyState == STATE.WAIT) {
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					Next();
				}
				break;
				
			case "RightArrowButton":
				if(MyState == STATE.WAIT) {
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					Prev();
				}
				break;
				
			case "Rare1Button":
				if(MyState == STATE.WAIT) {
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					// System.Array.Find yields null when no entry has this gacha_id.
					GachaListContainer container1 = System.Array.Find(dataContainer.GachaList,
						                                                  x => x.gacha_id == My1GachaID);
					_ClickGachaButton(container1, 1);
				}
				break;

			case "Rare10Button":
				if(MyState == STATE.WAIT) {
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					GachaListContainer container10 = System.Array.Find(dataContainer.GachaList,
						                                                   x => x.gacha_id == My10GachaID);
					_ClickGachaButton(container10, 1);
				}
				break;
		}
	}
	
	public void PressCall_ClickWebView(string url)
	{
		if(MyState == STATE.WAIT) {
			// Kept in a field so the link receiver can close this popup; the close callback clears
			// it.
			MyWebViewObject = Global.CreateWebViewObject();
			WebViewPopup webViewPopup = MyWebViewObject.GetComponent<WebViewPopup>();
			WebViewPopup.InitialState param = new WebViewPopup.InitialState();
			// A url starting with "http" is used as given; anything else is appended to
			// dataContainer.InfoURL, so "gacha/rare.html" becomes InfoURL followed by
			// "gacha/rare.html".
			webViewPopup.Opening(param.Set("詳細",
			                               (url.StartsWith("http")) ? url : string.Format("{0}{1}", dataContainer.InfoURL, url),
			                               () => {
				MyWebViewObject = null;

			}).SetReceiver((string link) => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				// The popup closes only when MainMenu accepts the link as a menu change; otherwise
				// it stays open.
				if(MainMenu.GetInstance().ChangeMenu(link, LotoMenu.GetInstance()) == true)
				{
					MyWebViewObject.GetComponent<WebViewPopup>().Close();
				}
			}).SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width*0.9f),
			                                                             60
			                                                             ,0)).SetFullModeAction(
				new WebViewPopup.InitialState.FullModeAction(() => {
					// While the full-screen view is shown the main menu root is hidden, and it is
					// shown again by the second action; the close button is 90% of screen width,
					// e.g. 972 on a 1080-wide screen.
					Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);

				}, () => {
					Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
				})));
		}
	}
	
	public void _ReturnAction()
	{
		MyPageTransControl.Instance.Back();
	}

	void CreateErrorAssetBundleWindow(AssetBundleLoadBase assetBundleLoad)
	{
		// The failed load is queued for retry before the retry window, whose choices lead to the
		// HOME scene, is opened.
		Global.assetBundleManager.AddRetryList(assetBundleLoad);
		Global.assetBundleManager.RetryWindow(assetBundleLoad, AssetBundleManager.GOTO_SCENE.HOME, () => {
		});
	}
	
	private void _ClickGachaButton(GachaListContainer container, int amount)
	{
		// LotoMenu decides which callback runs: the first performs the gacha, the second opens
		// ShopMenu.
		LotoMenu.GetInstance().ClickGachaButton(container, () => {
			RunGacha(container, amount);
		}, () => {
			MyPageTransControl.Instance.Trans("ShopMenu", null);
		});
	}

	void _ReturnActionGachaListRenew()
	{
		MyPageTransControl.Instance.Back();
	}

	void RunGacha(GachaListContainer container, int amount)
	{
		// Balances are captured before the request, with the gacha price already subtracted from
		// juel; e.g. 50 juel and a price of 5 gives 45. They are written back after SetUserBase,
		// so UserBase ends with these local values while GachaNewJuel and GachaNewMoney keep the
		// server's.
		int prev_juel = dataContainer.UserBase.juel-container.value;
		int prev_money = dataContainer.UserBase.money;
		System.Action run_gacha_response = delegate()
		{
			dataContainer.UserBase.juel = prev_juel;
			dataContainer.UserBase.money = prev_money;
			// Retry goes back through _ClickGachaButton, so LotoMenu checks again before the next
			// pull.
			System.Action retry = ()=>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				_ClickGachaButton(container, amount);
			};
			System.Action result = () => {
				// 演出IN(白フェード)
				FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
				FadeManager.Instance.Wait();

				// The animation screen gets the rarest card of the result list, and on return
				// simply goes back one page.
				MyPageTransControl.Instance.Trans("LotoAnimMenu", new MyPageTransControl.LOTO_ANIM_INFO(_ReturnActionGachaListRenew
				                                                                                        ,LotoMenuResultList.ResultType.Rare
				                                                                                        ,LotoAnimMenu.LOTO_STONE.Rare
				                                                                                        ,dataContainer.GetRarest(dataContainer.GachaResultList)
				                                                                                        ,retry));
			};
			//ホームからメニューに復帰するところで下記の更新が起きる為、ポップアップが出ています。なので、覚醒ならホームに戻ってくるところでの更新が必要になる為、ガチャ終了後に限り
			//ホームを表示してからMyPageに復帰するように
			LotoMenu.GetInstance().GetMyPage(result);
		};

		System.Action<RunGachaExResponse> response = (RunGachaExResponse res)=>
		{
			// Order matters: results and the server user base are stored first, card image loading
			// starts, and only then does run_gacha_response restore balances and move on.
			dataContainer.GachaResultList = res.GachaCardList.ToArray();
			dataContainer.GachaNewJuel = res.UserBase.First().juel;
			dataContainer.GachaNewMoney = res.UserBase.First().money;
			dataContainer.GachaBonusItem = res.PresentList.ToArray();
			dataContainer.SetUserBase(res.UserBase.First());
			dataContainer.IsReloadUserCardList = true;

			dataContainer.AdjustGachaAwake();

			// A fresh loader is created for every gacha, fed one image URL per result card in the
			// same order as GachaResultList.
			AssetBundleLoader prefab = Resources.Load<AssetBundleLoader>("OnRom/MyPage/AssetBundleLoader");
			AssetBundleLoader load = (AssetBundleLoader)Instantiate(prefab);

			string[] MImageUrlArray = new string[dataContainer.GachaResultList.Length];
			for(int i = 0;i < dataContainer.GachaResultList.Length;++i)
			{
				MImageUrlArray[i] = Global.GetMImageUrl(dataContainer.GachaResultList[i].cardno);
			}
			load.LoadAssetBundles(MImageUrlArray);

			// ガチャ結果
			run_gacha_response();
		};
		
		LoadingIcon.Instance.ON();
		MyPageConnectAPI.RunGacha.Request(container.gacha_id, amount, response);
	}


	void Init()
	{
		// Runs as a coroutine so the waits below spread across frames instead of blocking.
		StartCoroutine(_Init());
	}

	IEnumerator _Init()
	{
		LoadingIcon.Instance.ON(new LoadingIcon.ONState().SetBlack(false));

		while(isAssetLoad == false) {
			yield return null;
		}

		Global.SetActiveCompletion(MyHideObject, true);

		MyNodeListBase.Reset();

		// Pages from an earlier run are destroyed before rebuilding, so calling StartUp again does
		// not stack duplicates.
		foreach(GameObject obj in MyPageObject) {
			Destroy(obj);
		}
		MyPageObject.Clear();
		for(int i = 0;i < MyPickUpInfos.Length;++i)
		{
			GameObject obj = Instantiate(MyPickUpInfos[i].MyPrefab) as GameObject;
			Global.SetActiveCompletion(obj, true);
			MyNodeListBase.Add(obj);
			// Each page object is named after its pickup ID.
			obj.transform.name = MyPickUpInfos[i].MyID.ToString();
			if(MyPickUpInfos[i].MyID >= 0) {
				obj.GetComponent<RareGachaUnitPage>().Set(i, MyPickUpInfos[i].MyID, MyRareAtlasLoad.hasAtlas);
			}
			MyPageObject.Add(obj);
		}

		MyPageManager.Create(MyPickUpInfos.Length);
		
		// -1 means no page is focused, so the first WAIT frame in Update sees a different centre
		// index and calls Attention on it.
		MyPageIndex = -1;
		
		// ロード待ち
		MyLeftArrowObject.transform.localPosition = new Vector3(MyPageManager.Left.x, MyLeftArrowObject.transform.localPosition.y, MyLeftArrowObject.transform.localPosition.z);
		MyRightArrowObject.transform.localPosition = new Vector3(MyPageManager.Right.x, MyRightArrowObject.transform.localPosition.y, MyRightArrowObject.transform.localPosition.z);
		bool LoadWait;
		// The do-while yields at least one frame before checking; each page must carry a
		// RareGachaPageBase component.
		do {
			yield return null;
			LoadWait = false;
			foreach(GameObject obj in MyPageObject) {
				if(obj.GetComponent<RareGachaPageBase>().isAssetLoad == false) {
					LoadWait = true;
				}
			}
		} while(LoadWait);

		// Auto-advance is enabled only once all pages have loaded.
		MyVoicePlayFlg = true;
		MyNodeListBase.Renew();
		
		MyState = STATE.WAIT;

		LoadingIcon.Instance.OFF();
	}
	List<GameObject> MyPageObject = new List<GameObject>();
	
	/// <summary>
	/// Stops the focused page's voice and turns off auto-advance until VoicePlay is called.
	/// </summary>
	public void VoiceStop()
	{
		MyPageObject[MyPageIndex].GetComponent<RareGachaPageBase>().Ignore();
		MyVoicePlayFlg = false;
	}
	
	public void VoicePlay()
	{
		MyVoicePlayFlg = true;
	}
	
	bool MyVoicePlayFlg;
	
	int My1GachaID;
	int My10GachaID;

	GameObject MyWebViewObject;
	int MyPageIndex;

	// Use this for initialization
	public void Start()
	{
		// Content stays hidden until _Init has both assets and shows it again.
		Global.SetActiveCompletion(MyHideObject, false);

		// ロードスタート
		MyRareAtlasLoad.Load();
		MyRareBGLoad.Load();
	}

	// Update is called once per frame
	public void Update()
	{
		switch(MyState) {
			case STATE.STARTUP:
				break;
				
			case STATE.CONNECT:
				break;
				
			case STATE.CONNECTING:
				break;
				
			case STATE.LOAD:
				MyState = STATE.LOADING;
				Init();
				break;
				
			case STATE.LOADING:
				break;
				
			case STATE.WAIT:
				// When auto-advance is on and the focused page's voice has stopped, the carousel
				// moves on; the block below then picks up the new centre page.
				if(MyVoicePlayFlg) {
					if(MyPageIndex >= 0 && MyPageIndex < MyPickUpInfos.Length) {
						if(MyPageObject[MyPageIndex].GetComponent<RareGachaPageBase>().isPlaying == false) {
							Next();
						}
					}
				}

				// On a focus change the old page's voice stops if its index is in range, the new
				// page's voice starts, and the page indicator is updated.
				if(MyPageIndex != MyNodeListBase.GetCenterIndex()) {
					if(MyPageIndex >= 0 && MyPageIndex < MyPickUpInfos.Length) {
						MyPageObject[MyPageIndex].GetComponent<RareGachaPageBase>().Ignore();
					}
					MyPageIndex = MyNodeListBase.GetCenterIndex();
					MyPageObject[MyPageIndex].GetComponent<RareGachaPageBase>().Attention();
					
					MyPageManager.NowPage(MyPageIndex);
				}
				break;
		}

	}
}
