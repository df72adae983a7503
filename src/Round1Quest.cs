/*
 * Drives an event quest screen as a singleton menu. Initialize chains three asynchronous steps: it
 * fetches the event top data, then fetches a layout XML that lists asset bundles, then loads those
 * bundles one at a time. Only after the last step does it set the flag that IsInitializeEnd
 * reports. Begin depends on the loaded assets: it takes the atlas and background, wires the
 * buttons, starts the arrow tweens and the banner auto-scroll coroutine, and builds the banner
 * sprites. Prev closes an open web view before navigating back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Round1Quest : MenuBaseSingleton<Round1Quest>
{
    [SerializeField]
    private UICenterOnChild m_CenterOnChild = null;

    [SerializeField]
    private Transform m_BGPivot = null;

    [SerializeField]
    private Transform m_SBannerPivot = null;

    [SerializeField]
    private GridItemList m_GridItemList = null;
    
    [SerializeField]
    private UIScrollView m_ScrollView = null;
    
    [SerializeField]
    private ScrollButton m_ScrollButton = null;

    private LitJson.CalreTo.SupportUserListContainer[] m_SupportUserList;

    private UIAtlas m_Atlas = null;
    
    /// <summary>
    /// Filled once in Awake and indexed directly by fixed strings in SetClickButtons,
    /// SetRewardButton and MoveArrow, so each of those keys must be present or the Dictionary
    /// indexer throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, OnClickCallAction> m_Clicks = null;
    private Dictionary<string, UISprite> m_Sprites = null;

    private bool m_InitializeEnd = false;

    /// <summary>
    /// Set by DecompressXmlVer_0_1 and keyed by obj_name; LoadLocalAsset and Begin read it, and
    /// Begin looks up the "Atlas" and "BG" entries.
    /// </summary>
    private Dictionary<string, LocalAsset> m_LocalAssets = null;

    /// <summary>
    /// Not null while a web view opened here is showing; Prev uses this to close the view instead
    /// of leaving the screen.
    /// </summary>
    private GameObject MyWebViewObject = null;

    /// <summary>
    /// -1 means no event was chosen, which makes Initialize pick one from the data container.
    /// </summary>
    private int m_EventID = -1;

    public static Round1Quest GetInstance(int event_id)
    {
        Round1Quest instance = MenuBaseSingleton<Round1Quest>.GetInstance("Prefabs/MyPage/Quest/Round1Quest");
        if (instance != null)
        {
            // The id is stored on the instance so the following Initialize requests that event.
            instance.m_EventID = event_id;
        }
        return instance; 
    }

    public MenuManagerBase Manager
    {
        get
        {
            return QuestMenu.GetInstance();
        }
    }

	protected override void Awake()
	{
        base.Awake();
        // Components are gathered once, including those on inactive children (the true argument),
        // before the object is hidden.
        m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, true);
        m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject, true);
		// The screen starts hidden; Begin activates it once loading has finished.
		this.gameObject.SetActive(false);
	}

    /// <summary>
    /// Runs once per frame until Terminate stops all coroutines; it auto-advances the banner after
    /// more than 5 seconds without dragging or a change of centered banner.
    /// </summary>
    private IEnumerator BannerMove()
    {
        DateTime last = DateTime.Now;
        int prev_index = -1;
        while(true)
        {
            if (m_ScrollView.isDragging == true)
            {
                // While the user drags, the idle timer keeps restarting, so no auto-advance
                // happens mid-drag.
                last = DateTime.Now;
            }
            else
            {
                TimeSpan sub = DateTime.Now - last;
                if (sub.TotalSeconds > 5.0)
                {
                    m_GridItemList.Next(true);
                    last = DateTime.Now;
                }
            }
            // Any change of the centered banner, whether from a drag, an arrow tap or the
            // auto-advance, restarts the timer and updates the scroll indicator; for example,
            // tapping an arrow 3 seconds into the wait pushes the next auto-advance to 5 seconds
            // after that tap.
            int index = m_GridItemList.GetCenterObjectIndex();
            if (index != prev_index)
            {
                last = DateTime.Now;
                prev_index = index;
                m_ScrollButton.Update(index);
            }
            yield return null;
        }
    }
    
    /// <summary>
    /// One asset bundle entry from the layout XML: the file to load, its declared type, and the
    /// loaded object once loading finishes.
    /// </summary>
    private class LocalAsset
    {
        public UnityEngine.Object m_Obj;
        public string m_FileName;
        public string m_ObjType;
    }

    public override void Initialize()
    {
        m_InitializeEnd = false;

        // Without a chosen id, the last non-null event quest entry is taken, so the newest event
        // in the list is played.
        if (m_EventID == -1)
        {
            // 前回の月で開催中のイベントがまだあったとき（開催延長）は今月のイベントを遊びたいので
            // 選択が見つからなければ末尾の要素を選択する処理を加えました
            LitJson.CalreTo.EventQuestContainer findItem = System.Array.FindLast(dataContainer.Round1Quest, x => x != null);
            m_EventID = findItem.eventdata.questlist_event_id;
        }

        // Each callback starts the next step, and the order matters: LoadLocalAsset reads the
        // m_LocalAssets filled by LoadXml.
        GetEventRoundOneTop(
            () => {
                LoadXml(
                    () => {
                        LoadLocalAsset(
                            () => {
                                m_InitializeEnd = true;
                            });
                    });
            });
    }
    
    /// <summary>
    /// A cancelled initialization always reports not finished; otherwise this class's own flag must
    /// be set before the base check is consulted.
    /// </summary>
    public override bool IsInitializeEnd()
    {
        if( IsInitializeCancel() )
        {
            return false;
        }

        if( m_InitializeEnd == false )
        {
            return false;
        }
        return base.IsInitializeEnd();
    }

	private void GetEventRoundOneTop( System.Action complete )
	{
		// Declared before it is assigned so the lambda can refer to itself; the error handler
		// receives get_round1_data and can rerun the same request.
		System.Action get_round1_data = null;
		get_round1_data = ()=>
		{
            WaitIcon.Go( 0.8f );  // ローディング開始
            dataContainer.Cm.setTask(dataContainer.Con.GetEventRoundOneTop(
                m_EventID,
                (CalreTo.SummonRoad.GetEventRoundOneTopResponse getEventRoundOneTopRes) =>
                {
                    Debug.Log("GetEventRoundOneTop Complete.\n");
                    // Only the first entry of EventQuestList becomes the current event quest.
                    dataContainer.CurrentEventQuest = getEventRoundOneTopRes.EventQuestList[0];
                    m_SupportUserList = getEventRoundOneTopRes.SupportUserList.ToArray();
                    var specialCardList = getEventRoundOneTopRes.SpCardList.ToArray();
                    for (int i = 0; i < specialCardList.Length; i++)
                    {
                        // Each special card's user_card_id is overwritten with its array index,
                        // for example 0, 1, 2 for three cards, before the extra deck is updated.
                        specialCardList[i].user_card_id = i;
                    }
                    dataContainer.UpdateUserExDeck(specialCardList);
                    if (complete != null)
                    {
                        complete();
                    }

                    // complete runs before finish, so the next step's request is queued while this
                    // task is still open.
                    dataContainer.Cm.finish();
                },
                PopupError.GetHandler(get_round1_data), 
                () =>
                {
                },
                new System.Action<float>(WaitIcon.Progress)));
        };
        get_round1_data();
	}

    private void LoadLocalAsset(System.Action compete)
    {
        // The list holds the same LocalAsset objects as the dictionary, so m_Obj set during
        // loading is visible through m_LocalAssets, while removing entries from the list leaves
        // the dictionary intact.
        List<LocalAsset> local_assets = new List<LocalAsset>(m_LocalAssets.Values);
        LoadAssetBundles(local_assets, compete);
    }

    /// <summary>
    /// Loads the head of the list, removes it and calls itself again; an empty list ends the chain
    /// by calling compete.
    /// </summary>
    private void LoadAssetBundles(List<LocalAsset> local_assets, System.Action compete)
    {
        if (local_assets.Count == 0)
        {
            if (compete != null)
            {
                compete();
            }
            return;
        }

        string obj_type = local_assets[0].m_ObjType;
        switch (obj_type)
        {
        case "UIAtlas":
            LoadAssetBundle<UIAtlas>(local_assets, compete);
            break;

        case "UITexture":
            LoadAssetBundle<UITexture>(local_assets, compete);
            break;

        case "GameObject":
            LoadAssetBundle(local_assets, compete);
            break;

        case "AudioSource":
            LoadAssetBundle<AudioSource>(local_assets, compete);
            break;
        }
    }

    /// <summary>
    /// Used for "GameObject" entries: the loaded object is stored as is.
    /// </summary>
    private void LoadAssetBundle(List<LocalAsset> local_assets, System.Action complete_act)
    {
        AssetBundleLoadAuto.GetInstance(null).LoadStartDefaultRetry(
            local_assets[0].m_FileName,
            (UnityEngine.Object asset) =>
            {
                // The Unity null check makes the callback do nothing once this menu has been
                // destroyed, which also stops the chain.
                if ((this != null) && (this.gameObject != null))
                {
                    local_assets[0].m_Obj = asset;
                    local_assets.RemoveAt(0);
                    LoadAssetBundles(local_assets, complete_act);
                }
            },
            false,
            true);
    }

    /// <summary>
    /// Used for component types: the loaded object is cast to GameObject, and the component is
    /// searched on the root and then in its children.
    /// </summary>
    private void LoadAssetBundle<T>(List<LocalAsset> local_assets, System.Action complete_act) where T : Component
	{
        AssetBundleLoadAuto.GetInstance(null).LoadStartDefaultRetry(
            local_assets[0].m_FileName,
            (UnityEngine.Object asset) =>
            {
                if ((this != null) && (this.gameObject != null))
                {
                    GameObject go = ((GameObject)asset);
                    T component = go.GetComponent<T>();
                    if (component == null)
                    {
                        component = go.GetComponentInChildren<T>();
                    }
                    // If no component is found, m_Obj stays null, but the entry is still removed
                    // so the remaining loads go on.
                    if (component != null)
                    {
                        local_assets[0].m_Obj = component;
                    }
                    local_assets.RemoveAt(0);
                    LoadAssetBundles(local_assets, complete_act);
                }

            },
            false,
            true);
	}

    /// <summary>
    /// 開始
    /// </summary>
    public override void Begin()
    {
        this.gameObject.SetActive(true);
        // By this point loading has finished, so the loading icon started by the requests is
        // stopped here.
        WaitIcon.Stop();
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.EventQuest); 

		LocalAsset local_asset = null;
		// m_Atlas is replaced only when the "Atlas" entry holds a UIAtlas.
		if (m_LocalAssets.TryGetValue("Atlas", out local_asset) == true)
		{
			UIAtlas atlas = local_asset.m_Obj as UIAtlas;
			if (atlas != null)
			{
				m_Atlas = atlas;
			}
		}

        LocalAsset bg_asset = null;
        if ((m_LocalAssets.TryGetValue("BG", out bg_asset) == true) &&
            (bg_asset != null) &&
            (bg_asset.m_Obj != null))
        {
            // The background prefab is instantiated and parented with worldPositionStays false, so
            // it keeps its own local layout under the pivot.
            GameObject go = GameObject.Instantiate(bg_asset.m_Obj, Vector3.zero, Quaternion.identity) as GameObject;
            if (go != null)
            {
                go.transform.SetParent(m_BGPivot, false);
            }
        }

        MenuStatusBar.GetInstance().SetHpExpBar_Return(
            () =>
            {
                // The status bar's return button goes to EventQuestMenu rather than using Prev.
                MyPageTransControl.Instance.Trans("EventQuestMenu", true);
            });

        SetAtlas(m_Atlas);
        SetClickButtons();
        MoveArrow();

        // The coroutine keeps running until Terminate calls StopAllCoroutines.
        StartCoroutine(BannerMove());

        { // Bannner
            UIWrapContent widget = m_SBannerPivot.GetComponent<UIWrapContent>();
            int part_width = widget.itemSize;

            // One banner is made for each atlas sprite whose name starts with the prefix, and
            // names are rebuilt as prefix plus 1, 2, and so on.
            List<UISpriteData> banners = m_Atlas.spriteList.FindAll(x => x.name.StartsWith("tx_e_round1_about"));
            for (int i = 0; i < banners.Count; ++i)
            {
                UISprite sprite = null;
                // Existing children under the pivot are reused in order, and a new sprite object
                // is created only when there are more banners than children.
                if (i < m_SBannerPivot.childCount)
                {
                    sprite = m_SBannerPivot.GetChild(i).GetComponent<UISprite>();
                }
                else
                {
                    GameObject go = new GameObject("SBanner" + i);
                    sprite = go.AddComponent<UISprite>();
                    go.transform.SetParent(m_SBannerPivot, false);
                }
                int index = i + 1;
                sprite.atlas = m_Atlas;
                sprite.spriteName = "tx_e_round1_about" + index;
                sprite.autoResizeBoxCollider = true;
                sprite.MakePixelPerfect();
                // Banners are placed side by side at the wrap content's item size; an item size of
                // 600 puts them at x = 0, 600, 1200.
                sprite.transform.localPosition = new Vector3(part_width * i, 0.0f, 0.0f);
            }

            // The grid, the scroll indicator and the recentering are set up only after every
            // banner is placed, so they see the final children.
            m_GridItemList.Init();
            m_ScrollButton.Initialize(banners.Count);
            m_CenterOnChild.Recenter();
        }
    }

    private void SetAtlas(UIAtlas atlas)
    {
        // Names missing from m_Sprites are skipped, unlike the click lookups, which throw on a
        // missing key.
        string[] names = { "DetailImage", "RewardImage", "LBanner", "StartButtonImage", "QuestRule", };
        System.Array.ForEach(names, x=> {
            UISprite getter = null;
            if (m_Sprites.TryGetValue(x, out getter) == true)
            {
                getter.atlas = atlas;
            }
        });
    }

    // 煩雑になるから分離した
    private void SetClickButtons()
    {
        // スタートボタン
        m_Clicks["StartButton"].m_Action = () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                // The quest type is set before the transition so the next menu knows this is a
                // Round1 quest.
                dataContainer.QuestTypeID = dataContainer.QuestType.Round1;
                MyPageTransControl.Instance.Trans("QuestFriendMenu", null);
            };

        // 詳細ボタン
        m_Clicks["DetailButton"].m_Action = () =>
            {
                // 開催詳細ページ　
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                // The web view opens page "0" of the notes page under InfoURL.
                OpenWebView("webview_html/event/collabo/round1.php", "0", "イベント注意事項");
            };

        // 報酬ボタン
        SetRewardButton();

        // ラウンドEvトップ報酬ボタン ArrowRight
        m_Clicks["ArrowRight"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            m_GridItemList.Next(true);
        };

        // ラウンドEvトップ報酬ボタン ArrowLeft
        m_Clicks["ArrowLeft"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            m_GridItemList.Prev(true);
        };
    }

    /// <summary>
    /// Keeps the created popup in MyWebViewObject, and the close callback clears it again. A link
    /// the page reports is passed to ChangeMenu, and the view closes only when that returns true.
    /// Full mode hides the main menu root while the view is open and shows it again afterwards. The
    /// close button is 90% of the screen width; for example 1080 pixels gives 972.
    /// </summary>
    private void OpenWebView( string base_url, string page, string title)
    {
        // WebView
        MyWebViewObject = Global.CreateWebViewObject();
        var webView = MyWebViewObject.GetComponent<WebViewPopup>();

        var info = new WebViewPopup.InitialState();

        webView.Opening(info.Set(title, dataContainer.InfoURL + base_url, () =>
        {
            MyWebViewObject = null;
        }).SetURLParameter(string.Format("&page={0}", page))
        .SetReceiver((string link) =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            // 遷移先が存在するない(他の遷移になるか)場合WebViewは消さずに
            if ( MainMenu.GetInstance().ChangeMenu(link, this.Manager) )
            {
                MyWebViewObject.GetComponent<WebViewPopup>().Close();
            }
        })
        .SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60, 0))
        .SetFullModeAction(
            new WebViewPopup.InitialState.FullModeAction(
                () => { Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false); },
                () => { Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true); })
        ));
    }

    /// <summary>
    /// Assigns the handler only when none is set. A tap clears the handler, so further taps do
    /// nothing until the package check result re-arms it.
    /// </summary>
    void SetRewardButton()
    {
        if (m_Clicks["RewardButton"].m_Action == null)
        {
            m_Clicks["RewardButton"].m_Action = () =>
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                    m_Clicks["RewardButton"].m_Action = null;
                    // Android
                    AndroidNativeUtility.OnPackageCheckResult += OnPackageCheckResult;
                    // The result comes back through the OnPackageCheckResult event, which is
                    // subscribed just before the check starts.
                    AndroidNativeUtility.instance.CheckIsPackageInstalled("com.Round1");
                };
        }
    }

    private void MoveArrow()
    {
        Transform tf = m_Clicks["ArrowRight"].transform;
        // Each arrow starts 218 units out and ping-pongs to 208 in local space, taking 0.5 seconds
        // each way with cubic easing.
        tf.localPosition = new Vector3(218.0f, 0.0f, 0.0f);

        Hashtable arg = new Hashtable();
        arg.Add("islocal", true);
        arg.Add("position", new Vector3(208.0f, 0.0f, 0.0f));
        arg.Add("time", 0.5f);
        arg.Add("easetype", iTween.EaseType.easeInOutCubic);
        arg.Add("looptype", iTween.LoopType.pingPong);
        iTween.MoveTo(tf.gameObject, arg);

        tf = m_Clicks["ArrowLeft"].transform;
        tf.localPosition = new Vector3(-218.0f, 0.0f, 0.0f);

        arg = new Hashtable();
        arg.Add("islocal", true);
        arg.Add("position", new Vector3(-208.0f, 0.0f, 0.0f));
        arg.Add("time", 0.5f);
        arg.Add("easetype", iTween.EaseType.easeInOutCubic);
        arg.Add("looptype", iTween.LoopType.pingPong);
        iTween.MoveTo(tf.gameObject, arg);
    }

    void OnPackageCheckResult( AN_PackageCheckResult res )
    {
        // If the package is installed, a confirmation popup opens the app through its URL scheme
        // on Yes; otherwise a store page is opened.
        if (res.IsSucceeded == true)
        {
            //起動確認ポップアップ
            var builder = new PopupMessage.Builder();
            builder.setText("Round1アプリを起動しますか？")
                    .addButton(PopupButton.typeNo)
                    .addButton(
                     PopupButton.typeYes, (popup) =>
                     {
                         popup.close();
                         Application.OpenURL("raupokebrowser://round1_rmc");
                     })
                    .open();
        }
        else
        {
            // インストールなしで
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.Round1");
        }
        // Re-arming the reward button and then unsubscribing lets the next tap subscribe again
        // without the handler running twice.
        SetRewardButton();

        // Android
        AndroidNativeUtility.OnPackageCheckResult -= OnPackageCheckResult;
    }

    /// <summary>
    /// 終了
    /// </summary>
    public override void Terminate()
    {
        // 禁忌の方法　Updateで処理する方が効率が良い事もあるがたまになるなら許可する
        StopAllCoroutines();
    }

    /// <summary>
    /// 最終更新
    /// </summary>
    public override void End()
    {
        base.End();
        // Once destroyed, pending asset callbacks see this object as null and stop.
        Destroy(this.gameObject);
    }

    public override bool Prev()
    {
        // Returns false, so back is not handled, while an alert window is open.
        if ( QuestMenu.GetInstance().IsOpenAlretMessageWindow() )
            return false;
        
        // An open web view is closed first and counts as handled, so back does not leave the
        // screen at the same time.
        if (MyWebViewObject != null)
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            MyWebViewObject.GetComponent<WebViewPopup>().Close();
            return true;
        }

        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        MyPageTransControl.Instance.Back();
        return true;
    }

	private void LoadXml(System.Action complete = null)
	{
		System.Action get_xml = null;
		get_xml = ()=>
		{
            WaitIcon.Go( 0.8f );  // ローディング開始
            dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml(
                "Round1Quest.xml",
                (CalreTo.SummonRoad.GetLayoutXmlResponse GetLayoutXmlRes) =>
                {
                    //XMLデータ保存
                    dataContainer.Cm.finish();
                    // The task is finished before the result code is checked. A nonzero code opens
                    // an error popup that reruns this same request.
                    if (GetLayoutXmlRes.Rescode == 0)
                    {
                        // Parsing must finish before complete runs, because the next step reads
                        // m_LocalAssets.
                        DecompressSwitching(GetLayoutXmlRes.XmlData);
                        if (complete != null)
                        {
                            complete();
                        }
                    }
                    else
                    {
                        PopupError.Open(null, get_xml);
                    }
                },
                PopupError.GetHandler(get_xml),
                () =>
                {
                },
                new System.Action<float>(WaitIcon.Progress)));
		};
		get_xml();
	}

    /// <summary>
    /// 解凍バージョンで分岐する
    /// </summary>
    /// <param name="xml_text">Xmlテキスト</param>
    private void DecompressSwitching(string xml_text)
    {
        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        // A null XmlResolver keeps external resources referenced by the XML from being resolved.
        doc.XmlResolver = null;
        doc.LoadXml(xml_text);
        System.Xml.XmlElement root = doc.DocumentElement;

        // 共通で使用されるバージョンを取得
        string verXml = root["Version"].InnerText;

        // バージョン別分岐
        switch (verXml)
        {
            // 0.1
            case "0.1":
                // Only Version "0.1" is parsed; any other value leaves m_LocalAssets unchanged.
                DecompressXmlVer_0_1(xml_text);
                break;
        }
    }

    /// <summary>
    /// ローカルアセットの解析
    /// </summary>
    private void DecompressXmlVer_0_1(string xml_text)
    {
        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(xml_text);

        // 現在のVerと一致するアセットの取得
        int targetVersionNo = 0;
        // Looks first for the Round1QuestData element with id "0" and then for id "-1"; if neither
        // exists, an error is logged and m_LocalAssets is left unchanged.
        var musicListItem = doc.SelectSingleNode("//Round1QuestData[@id='" + targetVersionNo + "']");
        if (musicListItem == null)
        {
            musicListItem = doc.SelectSingleNode("//Round1QuestData[@id='-1']");
            if (musicListItem == null)
            {
                Debug.LogError("not found:Round1QuestData");
                return;
            }
        }

        Dictionary<string, LocalAsset> local_assets = new Dictionary<string, LocalAsset>();
        // Each child with a non-empty obj_name becomes an entry. For a repeated obj_name the first
        // entry is kept, and a missing file_name or object_type becomes an empty string.
        foreach (System.Xml.XmlNode item in musicListItem.ChildNodes)
        {
            System.Xml.XmlNode obj_name_node = item.Attributes.GetNamedItem("obj_name");
            if ((obj_name_node == null) || (string.IsNullOrEmpty(obj_name_node.Value)))
            {
                continue;
            }
            if (local_assets.ContainsKey(obj_name_node.Value))
            {
                continue;
            }

            System.Xml.XmlNode file_name_node = item.Attributes.GetNamedItem("file_name");
            System.Xml.XmlNode object_type_node = item.Attributes.GetNamedItem("object_type");

            LocalAsset local_asset = new LocalAsset();
            local_asset.m_FileName = (file_name_node == null) ? string.Empty : file_name_node.Value;
            local_asset.m_ObjType = (object_type_node == null) ? string.Empty : object_type_node.Value;
            local_assets.Add(obj_name_node.Value, local_asset);
        }

        // The dictionary is swapped in whole only after every child has been read.
        m_LocalAssets = local_assets;
    }
}
