/*
 * Drives the scratch-card summon menu. Initialize finds the Scratch10 gacha for the group of the
 * starting gacha id, then starts several parallel loads: the server's scratch panel list, the
 * background bundle and the thumbnail atlas bundle. When the panel list reports a next scratch
 * count of 2, it also loads a bonus animation bundle. IsInitializeEnd polls the completion flag of
 * each load, and Begin fills the twelve card nodes from the panel list and moves the loaded atlas
 * onto the menu sprites. The summon button checks the jewel cost, calls the gacha API, stores the
 * response in dataContainer and preloads the result card images before opening the animation menu.
 */
using System;
using System.Collections.Generic;
using LitJson.CalreTo;
using CalreTo.SummonRoad;
using UnityEngine;

public class LotoMenuScratch : MenuBaseSingleton<LotoMenuScratch>
{
	//MenuFrameBuilderBase(MyPageSceneBase)で指定されています。
	//MyPageScratchPrefabを直接生成して使用する場合は、そのインスタンスから取り出して使用する。

	public static LotoMenuScratch GetInstance() { return GetInstance(-1); }
	public static LotoMenuScratch GetInstance(int gacha_id)
	{
		LotoMenuScratch mps = GetInstance("Prefabs/MyPage/Loto/ScratchLotoMenu");
		// A gacha_id of -1 leaves m_StartGachaId as it was, so the parameterless overload reopens
		// the menu with the last requested gacha.
		if (gacha_id != -1)
		{
			//setup value
			mps.m_StartGachaId = gacha_id;
		}
		return mps;
	}

	public MenuManagerBase Manager { get { return LotoMenu.GetInstance(); } }


	/// <summary>
	/// Both dictionaries are indexed with fixed child names in Awake and SetAtlas; a name missing
	/// from the prefab throws KeyNotFoundException at that lookup.
	/// </summary>
	private Dictionary<string, OnClickCallAction> m_Clicks;
	private Dictionary<string, UISprite> m_Sprites;
	
	private UIGrid m_ScratchCardNodePivot;
	private List<ScratchCardNode> m_ScratchNode;

	//背景Bundle
	[SerializeField]
	private Transform m_BGPivot;
	/// <summary>
	/// The background bundle is instantiated under m_BGPivot, and each new load replaces it;
	/// m_IsBGLoaded is the flag IsInitializeEnd waits on.
	/// </summary>
	private GameObject m_BGObj;
	private AssetBundleObjects m_BGAssetBundle = null;
	private bool m_IsBGLoaded = false;
	private bool m_IsShopListError = false;

	//その他サムネイルなどで使用するBundle
	//プレハブに貼っておくとメモリに残るのでプログラムで取得し
	//m_Atlasに格納する。
	private UIAtlas m_Atlas;
	private AssetBundleObjects m_AtlasAssetBundle = null;

	private int m_StartGachaId = -1;
	/// <summary>
	/// This stays -1 when the start id is not in LotoDatas, and Begin builds the top-part button
	/// name from it, e.g. group 3 gives "Scratch3".
	/// </summary>
	private int m_Group = -1;
	private GachaListContainer m_Scratch10GachaList;
	public UIAtlas GetScratchAtlas() { return m_Atlas; }


	//webview
	GameObject MyWebViewObject;


	protected override void Awake()
	{
		base.Awake();

		m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject);

		m_ScratchNode = new List<ScratchCardNode>();
		m_ScratchCardNodePivot = GetComponentInChildren<UIGrid>();
		ScratchCardNode gachaNodePrefab = Resources.Load<ScratchCardNode>("Prefabs/MyPage/Loto/ScratchCardNode");
		// Exactly twelve card nodes are created once, so valid scratched positions in Begin run
		// from 0 to 11.
		for (int i = 0; i < 12; i++)
		{
			ScratchCardNode addNode = (ScratchCardNode)Instantiate(gachaNodePrefab);
			addNode.name += i.ToString();
			addNode.transform.parent = m_ScratchCardNodePivot.transform;
			addNode.transform.localScale = Vector3.one;
			m_ScratchNode.Add(addNode);
		}
		// Reposition runs after every node is parented, so the grid lays out all twelve at once.
		m_ScratchCardNodePivot.Reposition();

		//ボタン
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject);
		// m_Scratch10GachaList is read when the button is clicked, so the summon uses whatever the
		// latest Initialize found; ClickGachaButton returns without a popup when it is null.
		m_Clicks["SummonButton"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ClickGachaButton(m_Scratch10GachaList, () =>
				{
					ScratchGacha(m_Scratch10GachaList, 1);
				}, this);
		};

		m_Clicks["ScratchCardButton"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("LotoScratchCardMenu");
		};

		m_Clicks["ProductListButton"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("LotoProductListMenuID", m_Scratch10GachaList.gacha_id);
		};


		m_Clicks["InfoButton"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// The web view is kept in MyWebViewObject so Prev can close it; the close callback
			// passed to Set clears the field again.
			MyWebViewObject = Global.CreateWebViewObject();
			WebViewPopup wvp = MyWebViewObject.GetComponent<WebViewPopup>();
			WebViewPopup.InitialState setting = new WebViewPopup.InitialState();
			setting = setting.Set("スクラッチ付き召喚とは？"
								, dataContainer.InfoURL + "webview_html/event/scratch.php"
			                      , () => { MyWebViewObject = null; })
							.SetURLParameter(string.Format("&page=1&scratch={0}", m_Scratch10GachaList.gacha_id))
							.SetReceiver((string link) =>
							{
								CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
								// The popup is closed only when ChangeMenu accepts the link and
								// returns true.
								if (MainMenu.GetInstance().ChangeMenu(link, Manager))
									MyWebViewObject.GetComponent<WebViewPopup>().Close();
							})
							.SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60, 0))
							.SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(() => { Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false); }, () => { Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true); }));
			wvp.Opening(setting);
		};

		// The menu stays hidden after Awake and is shown only in Begin.
		gameObject.SetActive(false);
	}

	public override void Initialize()
	{
        //check once gacha
        m_Scratch10GachaList = null;

        // An unknown start id leaves m_Group at -1, and that -1 is what TryOnceLotoData receives.
        LotoMenuDataContainers.LotoData checkGachaData = dataContainer.LotoDatas.Find(x => x.id == m_StartGachaId);
        m_Group = -1;
        if (checkGachaData != null)
        {
            m_Group = checkGachaData.groupId;
        }

        // On failure m_Scratch10GachaList stays null and nothing is loaded; IsInitializeCancel
        // then cancels, and InitializeCancel treats null as invalid data.
        if (!LotoMenu.TryOnceLotoData((int)LotoMenu.LotoType.Scratch10, m_Group, out m_Scratch10GachaList))
        {
            Debug.Log("not once Scratch");
            return;
        }
        
		//NETWORK Shop一覧取得
		GetShopItemList();

		//背景LOAD
		string bgpath = m_Scratch10GachaList.bg_path;
		BGLoadStart(bgpath);
		
		//AssetBundleLoad
		//サムネイルの大元のバンドル
		string address = @"LotoImage/Loto_Bundle_scratch";
		AssetbundleLoadStart(address);
	}

	#region Assetbundle読み込み
	/// <summary>
	/// m_Atlas is cleared before loading, so IsAssetbundleLoadEnd stays false until the callback
	/// stores the UIAtlas found on the loaded GameObject. The error popup's retry restarts this
	/// same method with the same path.
	/// </summary>
	private void AssetbundleLoadStart(string path)
	{
		//バンドルのローダを起動
		var loader = (AssetBundleLoadAuto)Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));
		System.Action<UnityEngine.Object> callbackFunc = (asset) =>
		{

			var obj = (GameObject)asset;
			UIAtlas atlas = obj.GetComponent<UIAtlas>();
			m_Atlas = atlas;
			m_AtlasAssetBundle = null;
		};
		System.Action errorFunc = () =>
		{
			WaitIcon.Stop();
			PopupError.Open(m_AtlasAssetBundle, () =>
			{
				AssetbundleLoadStart(path);
			});
			m_AtlasAssetBundle = null;
		};
		//NETWORK ここでバンドルの取得を行っている。
		WaitIcon.Go();
		m_Atlas = null;
		m_AtlasAssetBundle = loader.LoadStart(path, callbackFunc, errorFunc, false);
	}
	private bool IsAssetbundleLoadEnd()
	{
		return m_Atlas != null;
	}
	#endregion

	#region AssetbundleDoubleChanceアニメ読み込み
	//アニメートの読み込み
	[SerializeField]
	private Transform m_DoubleChanceAnimPivot;
	private GameObject m_DoubleChanceAnim;
	private AssetBundleObjects m_DoubleChanceAnimAssetBundle = null;
	private bool m_IsDoubleChanceAnimLoaded = false;
	/// <summary>
	/// The loaded animation is instantiated under m_DoubleChanceAnimPivot and replaces any earlier
	/// one. On error, the popup retries with the same path.
	/// </summary>
	private void DoubleChanceAssetbundleLoadStart(string path)
	{
		var loader = (AssetBundleLoadAuto)Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));
		System.Action<UnityEngine.Object> callbackFunc = (asset) =>
		{
			// The "as" cast gives null for an asset that is not a GameObject; the loaded flag is
			// still set below, so initialization does not wait on it.
			var obj = Instantiate(asset) as GameObject;
			if (obj != null)
			{
				Destroy(m_DoubleChanceAnim);
				obj.transform.parent = m_DoubleChanceAnimPivot;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;
				m_DoubleChanceAnim = obj;
			}
			m_DoubleChanceAnimAssetBundle = null;
			m_IsDoubleChanceAnimLoaded = true;
		};
		System.Action errorFunc = () =>
		{
			WaitIcon.Stop();
			PopupError.Open(m_DoubleChanceAnimAssetBundle, () =>
			{
				DoubleChanceAssetbundleLoadStart(path);
			});
			m_DoubleChanceAnimAssetBundle = null;
		};
		WaitIcon.Go();
		m_DoubleChanceAnimAssetBundle = loader.LoadStart(path, callbackFunc, errorFunc, false);
	}
	private bool IsDoubleChanceAnimLoadEnd()
	{
		return m_IsDoubleChanceAnimLoaded;
	}
	#endregion

	#region ネットワークから取得
	/// <summary>
	/// ScratchPannelList is nulled first, so IsGetShopItemList reports false until a response with
	/// Rescode 0 stores a new list. A nonzero Rescode sets m_IsShopListError, which
	/// IsInitializeCancel turns into a cancel. The error handler from PopupError.GetHandler retries
	/// the whole request.
	/// </summary>
	private void GetShopItemList()
	{
		dataContainer.ScratchPannelList = null;
		m_IsShopListError = false;
		WaitIcon.Go();
		dataContainer.Cm.setTask(dataContainer.Con.GetScratchList(m_Scratch10GachaList.gacha_id, getScratchListRes =>
		{
			if (getScratchListRes.Rescode == 0)
			{
				dataContainer.ScratchPannelList = getScratchListRes.ScratchPannelList;
				dataContainer.ScratchNum = getScratchListRes.NextScratchNum;
				// When the next scratch count is 2, the bonus animation is loaded. For any other
				// count, an old animation is destroyed and the flag is marked done at once, so
				// IsInitializeEnd does not wait for a load that never starts.
				if (dataContainer.ScratchNum == 2)
				{
					m_IsDoubleChanceAnimLoaded = false;
					string path = @"LotoImage/loto_scratch_bonus";
					DoubleChanceAssetbundleLoadStart(path);
				}
				else
				{
					if (m_DoubleChanceAnim != null)
					{
						Destroy(m_DoubleChanceAnim);
						m_DoubleChanceAnim = null;
					}
					m_IsDoubleChanceAnimLoaded = true;
				}
			}
			else
			{
				m_IsShopListError = true;
			}
			// finish is called on both the success and the Rescode-error branch.
			dataContainer.Cm.finish();
		}, PopupError.GetHandler(GetShopItemList), () =>
		{ }, (x) => { WaitIcon.Progress(x); }));
	}

	private bool IsGetShopItemList()
	{
		return dataContainer.ScratchPannelList != null;
	}
	#endregion

	#region 背景読み込み

	/// <summary>
	/// The flag is reset before loading so IsInitializeEnd waits for this load. The callback
	/// destroys the previous background before attaching the new instance at the pivot origin.
	/// </summary>
	private void BGLoadStart(string path)
	{
		m_IsBGLoaded = false;
		WaitIcon.Go();

		var loader = (AssetBundleLoadAuto)Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));

		System.Action<UnityEngine.Object> callbackFunc = (asset) =>
		{

			WaitIcon.Stop();
			var obj = (GameObject)Instantiate(asset);

			m_BGAssetBundle = null;
			if (m_BGObj != null)
			{
				Destroy(m_BGObj);
			}
			if (obj != null)
			{
				obj.transform.parent = m_BGPivot;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;
				m_BGObj = obj;
			}
			m_IsBGLoaded = true;
		};

		System.Action errorFunc = () =>
		{
			WaitIcon.Stop();
			PopupError.Open(m_BGAssetBundle, () =>
			{
				BGLoadStart(path);
			});
			m_BGAssetBundle = null;
		};

		m_BGAssetBundle = loader.LoadStart(path, callbackFunc, errorFunc, false);
	}
	private bool IsBGLoadStart()
	{
		return m_IsBGLoaded;
	}
	#endregion
	/// <summary>
	/// All four loads must report done, and each check is only a flag test, so the order of the
	/// checks does not matter. The bonus animation flag can become true only through the shop list
	/// response.
	/// </summary>
	public override bool IsInitializeEnd()
	{
		if (!IsBGLoadStart())
		{
			return false;
		}
		
		if (!IsGetShopItemList())
		{
			return false;
		}

		if (!IsAssetbundleLoadEnd())
		{
			return false;
		}

		if (!IsDoubleChanceAnimLoadEnd())
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// A missing scratch gacha, a failed scratch list or a background bundle error cancels
	/// initialization; atlas and anim errors go through their own retry popups instead.
	/// </summary>
	public override bool IsInitializeCancel()
	{
		if (m_Scratch10GachaList == null || m_IsShopListError)
		{
			return true;
		}
		if(m_BGAssetBundle != null && m_BGAssetBundle.isError)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The message is chosen in the same order as the checks in IsInitializeCancel. The background
	/// case appends the cause from Global.getErrorCauseString.
	/// </summary>
	public override void InitializeCancel()
	{
		WaitIcon.Stop();
		string errmsg = string.Empty;
		if (m_Scratch10GachaList == null)
		{
			errmsg = "不正なデータが存在するため選択できません。";
		}
		else if (m_IsShopListError)
		{
			errmsg = "通信に失敗しました。";
		}
		else
		{
			errmsg = "通信に失敗しました。" + Global.getErrorCauseString(m_BGAssetBundle);
		}

		PopupMessage.Builder message = new PopupMessage.Builder();
		message.setTitle("確認")
			.setText(errmsg)
				   .addButton(PopupButton.typeOk, (pm) => { pm.close(); })
				   .open();
	}

	public override void Begin()
	{
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Loto);

		// Stops the wait icon that the atlas, shop list and bonus animation loads started without
		// stopping it on success.
		WaitIcon.Stop();
		gameObject.SetActive(true);
		var lotoMenu = LotoMenu.GetInstance();
		lotoMenu.GetTopParts().SetActiveButton("Scratch" + m_Group.ToString());
		MenuStatusBar.GetInstance().SetMoneyJuelBar_Shop(() => MyPageTransControl.Instance.Trans("ShopMenu"));
		float wait = 0.3f;
		// Every node is first reset to the None material with a 0.3 wait. The panels from the
		// server are then laid over their scratched positions, so earlier contents never remain.
		foreach(ScratchCardNode node in m_ScratchNode)
		{
			node.SetItem(m_Atlas, (int)LotoMenu.LotoMaterialType.None, wait);
		}

		for(int i = 0; i < dataContainer.ScratchPannelList.Count; ++i)
		{
			ScratchPannelContainer addContainer = dataContainer.ScratchPannelList[i];
			int addpos = addContainer.scratched_pos;
			// Positions outside the twelve nodes are skipped; for example, scratched_pos 5 sets
			// node 5, while 12 or -1 is ignored.
			if(addpos < 0 || addpos >= m_ScratchNode.Count)
			{
				continue;
			}
			m_ScratchNode[addpos].SetItem(m_Atlas, addContainer.scratch_pannel_id, wait);
		}


		// SetAtlas relies on m_Atlas being loaded, which IsInitializeEnd required before Begin
		// could run.
		SetAtlas();

		// The gacha tutorial is forwarded only while the GachaTop tutorial flag is unset.
		bool finish = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaTop);
		if (!finish)
		{
			MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Gacha);
		}
	}

	private void SetAtlas()
	{
		m_Sprites["ProductListButton"].atlas = m_Atlas;
		m_Sprites["RightBanner"].atlas = m_Atlas;
		m_Sprites["InfoButton"].atlas = m_Atlas;

		m_Sprites["SummonButton"].atlas = m_Atlas;
		m_Sprites["ScratchCardButton"].atlas = m_Atlas;
		m_Sprites["ScratchTitle"].atlas = m_Atlas;
		m_Sprites["ScratchCardUnderBanner"].atlas = m_Atlas;
		m_Sprites["CharaBanner"].atlas = m_Atlas;
	}

	public override void Terminate()
	{

	}

	/// <summary>
	/// End also hides LotoMenu's shared top parts, which Begin had set to this menu's button.
	/// </summary>
	public override void End()
	{
		LotoMenu.GetInstance().GetTopParts().gameObject.SetActive(false);
		gameObject.SetActive(false);
	}
	/// <summary>
	/// Returns false while LotoMenu's alert window is open. Otherwise an open web view is closed
	/// first, and only when none is open does the back transition run.
	/// </summary>
	public override bool Prev()
	{
		if (LotoMenu.GetInstance().IsOpenAlretMessageWindow()) { return false; }
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		if (MyWebViewObject != null)
		{
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
			return true;
		}
		MyPageTransControl.Instance.Back();
		return true;
	}

    /// <summary>
    /// Compares the user's jewels with the gacha price. For example, 30 jewels against a price of
    /// 50 opens the shortage popup, whose Yes button goes to ShopMenu. Otherwise a confirmation
    /// popup runs the gacha action on Yes.
    /// </summary>
    private void ClickGachaButton(GachaListContainer gacha_list, Action gacha, MenuBase shop_ret)
    {
        if (gacha_list == null)
        {
            return;
        }

        if (dataContainer.UserBase.juel < gacha_list.value)
        {
            PopupMessage.Builder message = new PopupMessage.Builder();
            message.setText("[000000]ジュエルが不足しています。\n購入しますか？\n\n[ff0000]現在の所持ジュエル：" + dataContainer.UserBase.juel + "個")
            .addButton(PopupButton.typeNo, null)
            .addButton(PopupButton.typeYes, (x) =>
            {
                x.close();
                MyPageTransControl.Instance.Trans("ShopMenu");
            }).open();
        }
        else
        {
            PopupMessage.Builder message = new PopupMessage.Builder();
            message.setTitle("召喚確認").setText("[ff0000]" + gacha_list.name + "[000000]をしますか？\n[ff0000]ジュエル" + gacha_list.value + "個[000000]必要")
            .addButton(PopupButton.typeNo, null)
            .addButton(PopupButton.typeYes, (x) =>
            {
                x.close();
                gacha();
            }).open();
        }
    }

    /// <summary>
    /// Sends the gacha request; this method passes only a success callback. The callback copies the
    /// result cards, the first UserBase entry and the scratch panel state into dataContainer,
    /// starts preloading one image bundle per result card, and then calls run_gacha_response.
    /// </summary>
    private void RunGacha(int gacha_list_id, int amount, Action run_gacha_response)
    {
        Action taskFunc = null;
        taskFunc = () =>
        {
            WaitIcon.Go();

            Action<RunGachaResponse> callbackFunc = (runGachaRes) =>
            {
                dataContainer.GachaResultList = runGachaRes.GachaCardList.ToArray();
                dataContainer.GachaNewJuel = runGachaRes.UserBase[0].juel;
                dataContainer.GachaNewMoney = runGachaRes.UserBase[0].money;
                dataContainer.SetUserBase(runGachaRes.UserBase[0]);
				dataContainer.ScratchPannelList = runGachaRes.ScratchPannelList;
				dataContainer.ScratchedPannel = runGachaRes.ScratchedPannel;
				dataContainer.ScratchCompItem = runGachaRes.ScratchCompItem;
				dataContainer.ScratchCompMessage = runGachaRes.ScratchCompMessage;
				dataContainer.NextScratchNum = runGachaRes.NextScratchNum;
                dataContainer.IsReloadUserCardList = true;
                dataContainer.AdjustGachaAwake();
				
				var gachaBundleLoader = (AssetBundleLoader)Instantiate(Resources.Load<AssetBundleLoader>("OnRom/MyPage/AssetBundleLoader"));
				
				string[] cardPath = new string[dataContainer.GachaResultList.Length];
				
				for(int i= 0; i < dataContainer.GachaResultList.Length; ++i)
				{
					cardPath[i] = Global.GetMImageUrl(dataContainer.GachaResultList[i].cardno);
				}
				gachaBundleLoader.LoadAssetBundles(cardPath, 0, true);

                run_gacha_response();
            };

            MyPageConnectAPI.RunGacha.Request(gacha_list_id, amount, callbackFunc);
        };
        taskFunc();
    }
    
	/// <summary>
	/// A null gacha shows a generic error popup. Otherwise the action given to RunGacha runs after
	/// the response is stored: it goes through GetMyPage, fades to white and opens LotoAnimMenu
	/// with the rarest result card.
	/// </summary>
	private void ScratchGacha(GachaListContainer gacha_list, int amount)
    {
        if (gacha_list == null)
        {
            PopupMessage.Builder message = new PopupMessage.Builder();
            message.setText("エラーが発生しました。").addButton(PopupButton.typeOk, null).open();
            return;
        }
        int prev_juel = dataContainer.UserBase.juel - gacha_list.value;
        int prev_money = dataContainer.UserBase.money;
        Action errorFunc = () =>
        {
            //rollback user base info
            dataContainer.UserBase.juel = prev_juel;
            dataContainer.UserBase.money = prev_money;

            // The retry action reopens the confirmation for the same gacha and amount, so a
            // retried summon repeats the same cost check.
            Action retry = () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				LotoMenuResultList mpsList = LotoMenuResultList.GetInstance();
                ClickGachaButton(gacha_list, () => ScratchGacha(gacha_list, amount), mpsList);
            };

            Action anim = () =>
            {
                FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
                FadeManager.Instance.Wait(false);

                MyPageTransControl.Instance.Trans("LotoAnimMenu", 
				     new MyPageTransControl.LOTO_ANIM_INFO(() => MyPageTransControl.Instance.Back(),
				                                      LotoMenuResultList.ResultType.ScratchBeforeAnim, LotoAnimMenu.LOTO_STONE.Rare, dataContainer.GetRarest(dataContainer.GachaResultList), retry));
            };

            Action mypage = () =>
            {
                    LotoMenu.GetInstance().GetMyPage(anim);
            };

            mypage();
        };

        RunGacha(gacha_list.gacha_id, amount, errorFunc);
    }
}
