/*
 * Runs a limited-count summon screen built around two lists from one group: a single-draw list and
 * a ten-draw list. Initialize picks that pair, then runs LoadXml, LoadAtlasListUp and LoadStart in
 * order, each starting the next from its completion callback, and sets m_IsBGLoaded at the end so
 * IsInitializeEnd can report readiness. Begin fills sprites, remaining-count labels, a countdown
 * coroutine and click actions from the chosen lists and the sprite table. A draw goes from
 * CheckGachaWindow to LimitGacha to RunGacha, which writes the server result into dataContainer
 * and updates the matching list's remaining count before moving to the animation menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LotoMenuLimit : MenuBaseSingleton<LotoMenuLimit>
{
    /// <summary>
    /// Gacha id to open on; -1 means none requested. Only GetInstance(int) sets it, and only with a
    /// value other than -1, so a later GetInstance() keeps the previous id.
    /// </summary>
    private int m_StartGachaId = -1;

    /// <summary>
    /// Table from UI object names to atlas and sprite names, filled by DecompressXmlVer_0_1 or
    /// DefaultAtlasSetting before atlases load.
    /// </summary>
    private List<SpriteAsset> m_SpriteAssets;

    /// <summary>
    /// Group of the starting gacha, or -1 when none was found; passed to TryOnceLotoData and used
    /// to build the top button name.
    /// </summary>
    private int m_Group = -1;

    /// <summary>
    /// Atlases this menu loaded itself, keyed by atlas name, holding only those LotoMenu's shared
    /// atlases lack; rebuilt on every LoadAtlasListUp.
    /// </summary>
    private Dictionary<string, UIAtlas> m_Atlas;

    /// <summary>
    /// Click handlers, labels and sprites gathered in Awake and looked up by the object names used
    /// in Begin and SetAtlas.
    /// </summary>
    private Dictionary<string, OnClickCallAction> m_Clicks;

    private Dictionary<string, UILabel> m_Labels;

    private Dictionary<string, UISprite> m_Sprites;

    /// <summary>
    /// Parent for the instantiated background; m_BG is the current instance, destroyed before each
    /// replacement.
    /// </summary>
    [SerializeField]
    private Transform m_BGPivot;

    private GameObject m_BG;

    /// <summary>
    /// Single-draw and ten-draw entries; the load chain starts only when both are set.
    /// </summary>
    private LitJson.CalreTo.GachaListContainer m_LimitGachaList;

    private LitJson.CalreTo.GachaListContainer m_Limit10GachaList;

    /// <summary>
    /// The user's limit record for the single-draw list, which drives the countdown; null means no
    /// countdown.
    /// </summary>
    private UserLimitData m_UserLimitData;

    private bool m_IsBGLoaded;

    private bool m_IsSingleGachaWait;

    /// <summary>
    /// Label the countdown writes to, chosen in Begin by gacha type.
    /// </summary>
    private UILabel m_UpdateLabel;

    /// <summary>
    /// Open web view popup; its close callback sets this back to null, and Prev closes it instead
    /// of going back while it is set.
    /// </summary>
    private GameObject MyWebViewObject;

    /// <summary>
    /// Passes -1, so any stored start id is left as it is.
    /// </summary>
    public static LotoMenuLimit GetInstance()
    {
        return GetInstance(-1);
    }

    public static LotoMenuLimit GetInstance(int gacha_id)
    {
        LotoMenuLimit instance = GetInstance("Prefabs/MyPage/Loto/LimitLotoMenu");
        if (gacha_id != -1)
            instance.m_StartGachaId = gacha_id;
        return instance;
    }

    /// <summary>
    /// Handed to MainMenu.ChangeMenu when a web view link is followed.
    /// </summary>
    public MenuManagerBase Manager { get { return LotoMenu.GetInstance(); } }

    /// <summary>
    /// Components are gathered once; the object stays hidden until Begin.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject);
        m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject);
        m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Picks the single/ten pair, then starts the asynchronous asset load whose end is signalled by
    /// m_IsBGLoaded.
    /// </summary>
    public override void Initialize()
    {
        m_LimitGachaList = null;
        m_Limit10GachaList = null;

        var gacha_datas = dataContainer.LotoDatas.Find(x => x.id == m_StartGachaId);
        m_Group = -1;
        if (gacha_datas != null)
            m_Group = gacha_datas.groupId;

        if (gacha_datas == null)
        {
            // Without a known start gacha, m_Group stays -1 and the families are tried in order
            // beginner, advanced, limited; the first family where both the 1 and 10 lists are
            // found wins.
            if (LotoMenu.TryOnceLotoData(LotoMenu.TYPE.BEGINNER1, m_Group, out m_LimitGachaList) &&
                    LotoMenu.TryOnceLotoData(LotoMenu.TYPE.BEGINNER10, m_Group, out m_Limit10GachaList))
                Debug.Log("is Beginner Gacha");
            else if (LotoMenu.TryOnceLotoData(LotoMenu.TYPE.ADVANCE1, m_Group, out m_LimitGachaList) &&
                    LotoMenu.TryOnceLotoData(LotoMenu.TYPE.ADVANCE10, m_Group, out m_Limit10GachaList))
                Debug.Log("is Advanced Gacha");
            else if (LotoMenu.TryOnceLotoData(LotoMenu.TYPE.LIMIT1, m_Group, out m_LimitGachaList) &&
                    LotoMenu.TryOnceLotoData(LotoMenu.TYPE.LIMIT10, m_Group, out m_Limit10GachaList))
                Debug.Log("is Limit Gacha");
        }
        else if (gacha_datas.type == LotoMenu.TYPE.BEGINNER1 || gacha_datas.type == LotoMenu.TYPE.BEGINNER10)
        {
            // With a known start gacha, both lists come from its family, whether the start id was
            // the 1 or the 10 variant.
            if (!LotoMenu.TryOnceLotoData(LotoMenu.TYPE.BEGINNER1, m_Group, out m_LimitGachaList))
                Debug.Log("not once BeginnerLoto1");
            if (!LotoMenu.TryOnceLotoData(LotoMenu.TYPE.BEGINNER10, m_Group, out m_Limit10GachaList))
                Debug.Log("not once BeginnerLoto10");
        }
        else if (gacha_datas.type == LotoMenu.TYPE.ADVANCE1 || gacha_datas.type == LotoMenu.TYPE.ADVANCE10)
        {
            if (!LotoMenu.TryOnceLotoData(LotoMenu.TYPE.ADVANCE1, m_Group, out m_LimitGachaList))
                Debug.Log("not once AdvancedLoto1");
            if (!LotoMenu.TryOnceLotoData(LotoMenu.TYPE.ADVANCE10, m_Group, out m_Limit10GachaList))
                Debug.Log("not once AdvancedLoto10");
        }
        else if (gacha_datas.type == LotoMenu.TYPE.LIMIT1 || gacha_datas.type == LotoMenu.TYPE.LIMIT10)
        {
            if (!LotoMenu.TryOnceLotoData(LotoMenu.TYPE.LIMIT1, m_Group, out m_LimitGachaList))
                Debug.Log("not once LimitLoto1");
            if (!LotoMenu.TryOnceLotoData(LotoMenu.TYPE.LIMIT10, m_Group, out m_Limit10GachaList))
                Debug.Log("not once LimitLoto10");
        }

        // Without both lists nothing loads, and m_IsBGLoaded keeps its earlier value.
        if (m_LimitGachaList == null || m_Limit10GachaList == null)
            return;

        // Cleared first so IsInitializeEnd reports false until the background is placed.
        m_IsBGLoaded = false;
        // The nesting sets the order: the sprite table must exist before its atlas names can be
        // listed, and the background loads last.
        LoadXml(() =>
            {
                LoadAtlasListUp(() =>
                    {
                        LoadStart(() =>
                                {
                                    m_IsBGLoaded = true;
                                });
                    });
            });
    }

    /// <summary>
    /// Collects distinct atlas names from the sprite table that LotoMenu does not already hold. For
    /// example, entries naming A, A and a shared B give the list [A].
    /// </summary>
    private void LoadAtlasListUp(Action complete)
    {
        List<string> atlas_list = new List<string>();
        for (int i = 0; i < m_SpriteAssets.Count; ++i)
        {
            string atlas_name = m_SpriteAssets[i].m_AtlasName;
            if (atlas_list.Contains(atlas_name))
                continue;
            if (LotoMenu.GetInstance().GetLotoAtlas(atlas_name) != null)
                continue;
            atlas_list.Add(atlas_name);
        }

        // Recreated here, so atlases from an earlier run are dropped before the new load.
        m_Atlas = new Dictionary<string, UIAtlas>();
        LoadAtlas(atlas_list, complete);
    }

    /// <summary>
    /// Loads the first name, removes it and calls itself on the rest, so the list passed in is used
    /// up. An empty or null list calls complete at once.
    /// </summary>
    private void LoadAtlas(List<string> atlas_names, Action complete)
    {
        if (atlas_names == null || atlas_names.Count == 0)
        {
            if (complete != null)
                complete();
            return;
        }

        // Shown for each atlas; it is stopped in LoadStart's callback.
        WaitIcon.Go();
        string path = atlas_names[0];

        AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(path, (asset) =>
                {
                    GameObject atlas_game_object = (GameObject)asset;
                    UIAtlas atlas = atlas_game_object.GetComponent<UIAtlas>();
                    // An asset with no UIAtlas is skipped, but the load still moves on to the next
                    // name.
                    if (atlas != null)
                    {
                        // Keyed by the same name SetAtlas and Begin look up later.
                        if (!m_Atlas.ContainsKey(path))
                            m_Atlas.Add(path, atlas);
                    }
                    atlas_names.RemoveAt(0);
                    LoadAtlas(atlas_names, complete);
                }, false, true);
    }

    /// <summary>
    /// Loads the background named by the single-draw list, replaces any earlier instance, then
    /// calls complete.
    /// </summary>
    private void LoadStart(Action complete)
    {
        WaitIcon.Go();
        string bg_path = m_LimitGachaList.bg_path;
        AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(bg_path, (asset) =>
                {
                    WaitIcon.Stop();
                    if (m_BG != null)
                        Destroy(m_BG);
                    m_BG = (GameObject)Instantiate(asset, Vector3.zero, Quaternion.identity);
                    UITexture bg_texture = m_BG.GetComponent<UITexture>();
                    if (bg_texture != null)
                        bg_texture.MakePixelPerfect();
                    // worldPositionStays false keeps the instance's local position under the
                    // pivot.
                    m_BG.transform.SetParent(m_BGPivot, false);
                    if (complete != null)
                        complete();
                }, false, true);
    }

    /// <summary>
    /// Ready only when the user's card list is non-empty and the background is placed.
    /// </summary>
    public override bool IsInitializeEnd()
    {
        if (dataContainer.UserCardList == null || dataContainer.UserCardList.Length == 0)
            return false;
        return m_IsBGLoaded;
    }

    public override void Begin()
    {
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Loto);
        gameObject.SetActive(true);
        WaitIcon.Stop();

        // The top button is named from the group, e.g. group 3 gives "Limit3".
        LotoMenu.GetInstance().GetTopParts().SetActiveButton("Limit" + m_Group);

        MenuStatusBar.GetInstance().SetMoneyJuelBar_Shop(() =>
            {
                MyPageTransControl.Instance.Trans("ShopMenu", null);
            });

        // The user's limit record is matched on the single-draw gacha id; if none is found, the
        // countdown coroutine stops at once.
        m_UserLimitData = dataContainer.GachaLimitList.Find(x => x.userLimit.limit_id == m_LimitGachaList.gacha_id);
        
        // Applies the whole table first; the two summon buttons are then set again with the open
        // or closed entry.
        SetAtlas();

        // When no draws are left (limit 0 or below), the "_close" sprite entry is used for the
        // button. Its atlas is looked up in LotoMenu's shared atlases first, then in m_Atlas.
        SpriteAsset gacha1 = m_SpriteAssets.Find(x => x.m_ObjectName == (m_LimitGachaList.gacha_limit <= 0 ? "Summon1_close" : "Summon1"));
        m_SpriteAssets.ForEach(x => { Debug.Log(x.m_ObjectName); });
        if (gacha1 != null)
        {
            // The atlas must be in LotoMenu's shared set or in m_Atlas, since the dictionary
            // indexer throws for a missing key.
            m_Sprites["Summon1"].atlas = LotoMenu.GetInstance().GetLotoAtlas(gacha1.m_AtlasName) ?? m_Atlas[gacha1.m_AtlasName];
            m_Sprites["Summon1"].spriteName = gacha1.m_SpriteName;
        }
        SpriteAsset gacha10 = m_SpriteAssets.Find(x => x.m_ObjectName == (m_Limit10GachaList.gacha_limit <= 0 ? "Summon10_close" : "Summon10"));
        if (gacha10 != null)
        {
            m_Sprites["Summon10"].atlas = LotoMenu.GetInstance().GetLotoAtlas(gacha10.m_AtlasName) ?? m_Atlas[gacha10.m_AtlasName];
            m_Sprites["Summon10"].spriteName = gacha10.m_SpriteName;
        }

        // Timer1 shows for every type except LIMIT1 and Timer2 only for LIMIT1, and m_UpdateLabel
        // picks the matching value label.
        m_Sprites["Timer1"].gameObject.SetActive(m_LimitGachaList.gacha_type != LotoMenu.TYPE.LIMIT1);
        m_Sprites["Timer2"].gameObject.SetActive(m_LimitGachaList.gacha_type == LotoMenu.TYPE.LIMIT1);
        m_UpdateLabel = m_LimitGachaList.gacha_type == LotoMenu.TYPE.LIMIT1 ? m_Labels["TimerValue2"] : m_Labels["TimerValue1"];
        StartCoroutine(LimitTimeUpdate());
        
        // The left banner is moved only for these types; other types keep the prefab position.
        switch(m_LimitGachaList.gacha_type)
        {
            case LotoMenu.TYPE.BEGINNER1:
            case LotoMenu.TYPE.ADVANCE1:
                m_Sprites["LeftBanner"].transform.localPosition = new Vector3(-477, 192, 0);
                break;
            case LotoMenu.TYPE.LIMIT1:
                m_Sprites["LeftBanner"].transform.localPosition = new Vector3(-568, 244, 0);
                break;
            default:
                break;
        }

        // Red when no draws remain (0 or less), green otherwise.
        m_Labels["Rest1Value"].color = m_LimitGachaList.gacha_limit <= 0 ? new Color32(227, 0, 1, 255) : new Color32(52, 226, 0, 255); 
        m_Labels["Rest1Value"].text = m_LimitGachaList.gacha_limit.ToString();
        m_Labels["Rest10Value"].color = m_Limit10GachaList.gacha_limit <= 0 ? new Color32(227, 0, 1, 255) : new Color32(52, 226, 0, 255); 
        m_Labels["Rest10Value"].text = m_Limit10GachaList.gacha_limit.ToString();

        SetListAndWebButton();

        // Both list buttons open the product list for the ten-draw gacha id; SetListAndWebButton
        // shows only one of them.
        m_Clicks["ProductList"].m_Action = () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyPageTransControl.Instance.Trans("LotoProductListMenuID", m_Limit10GachaList.gacha_id);
            };
        m_Clicks["ProductListMini"].m_Action = () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyPageTransControl.Instance.Trans("LotoProductListMenuID", m_Limit10GachaList.gacha_id);
            };

        OnClickCallAction click;
        // TryGetValue lets a prefab without the button skip this. A tap draws only while draws
        // remain, otherwise it plays the cancel sound.
        if (m_Clicks.TryGetValue("Summon1", out click))
        {
            click.m_Action = () =>
                {
                    if (m_LimitGachaList.gacha_limit > 0)
                    {
                        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                        CheckGachaWindow(m_LimitGachaList, () =>
                            {
                                LimitGacha(m_LimitGachaList, 1);
                            }, GetInstance(m_StartGachaId));
                    }
                    else
                    {
                        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
                    }
                };
        }
        if (m_Clicks.TryGetValue("Summon10", out click))
        {
            click.m_Action = () =>
                {
                    if (m_Limit10GachaList.gacha_limit > 0)
                    {
                        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                        CheckGachaWindow(m_Limit10GachaList, () =>
                            {
                                LimitGacha(m_Limit10GachaList, 1);
                            }, GetInstance(m_StartGachaId));
                    }
                    else
                    {
                        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
                    }
                };
        }
        // Sends the player into the gacha tutorial until the GachaTop step is recorded as done.
        bool is_gacha_tutorial_end = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaTop);
        if (!is_gacha_tutorial_end)
        {
            MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Gacha);
        }
    }

    /// <summary>
    /// For each table entry with a matching sprite, the atlas is taken from LotoMenu's shared set
    /// first, then m_Atlas, and the entry is skipped if neither has it. An empty sprite name keeps
    /// the prefab's sprite but still changes the atlas and resizes.
    /// </summary>
    private void SetAtlas()
    {
        for (int i = 0; i < m_SpriteAssets.Count; ++i)
        {
            SpriteAsset asset = m_SpriteAssets[i];
            UISprite sprite;
            if (!m_Sprites.TryGetValue(asset.m_ObjectName, out sprite))
                continue;

            UIAtlas atlas = LotoMenu.GetInstance().GetLotoAtlas(asset.m_AtlasName);
            if (atlas == null && !m_Atlas.TryGetValue(asset.m_AtlasName, out atlas))
                continue;

            sprite.atlas = atlas;
            if (!string.IsNullOrEmpty(asset.m_SpriteName))
                sprite.spriteName = asset.m_SpriteName;
            sprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Finds the first web view entry whose id matches either list. With no match, only the full
    /// product list button shows; with one, the mini list button and the web view button show.
    /// </summary>
    private void SetListAndWebButton()
    {
        string unique = string.Empty;
        int page = 0;
        if (dataContainer.LotoWebViews != null)
        {
            Predicate<LotoMenuDataContainers.LotoWebView> cmp = (x) => { return x.id == m_LimitGachaList.gacha_id || x.id == m_Limit10GachaList.gacha_id; };
            LotoMenuDataContainers.LotoWebView web_view = Array.Find(dataContainer.LotoWebViews, cmp);
            if (web_view != null)
            {
                unique = web_view.url;
                page = web_view.page;
            }
        }

        // Also taken when a match has an empty url.
        if (unique == string.Empty)
        {
            ActiveClick("ProductList", true);
            ActiveClick("ProductListMini", false);
            ActiveClick("WebViewButton", false);
        }
        else
        {
            ActiveClick("ProductList", false);
            ActiveClick("ProductListMini", true);
            ActiveClick("WebViewButton", true);

            m_Clicks["WebViewButton"].m_Action = () =>
                {
                    MyWebViewObject = Global.CreateWebViewObject();
                    WebViewPopup msg = MyWebViewObject.GetComponent<WebViewPopup>();
                    WebViewPopup.InitialState state = new WebViewPopup.InitialState();
                    // The page opens at InfoURL plus the entry's url, with the page number added
                    // as a URL parameter.
                    msg.Opening(state.Set("限定召喚", dataContainer.InfoURL + unique, () => { MyWebViewObject = null; })
                        .SetURLParameter(string.Format("&page={0}", page))
                        .SetReceiver((link) =>
                        {
                            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                            // The popup closes only when ChangeMenu reports that it switched menus
                            // for the link.
                            if (MainMenu.GetInstance().ChangeMenu(link, Manager))
                                MyWebViewObject.GetComponent<WebViewPopup>().Close();
                        })
                        .SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60, 0))
                        .SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(() =>
                        {
                            // While the popup is full-screen the main menu root is hidden, and it
                            // is shown again on leaving full mode. The close button is 90% of the
                            // screen width, e.g. 1152 on a 1280-wide screen.
                            Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
                        }, () =>
                        {
                            Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
                        })));
                };
        }
    }

    /// <summary>
    /// Names not found among the click handlers are ignored.
    /// </summary>
    private void ActiveClick(string obj_name, bool active)
    {
        if (!m_Clicks.ContainsKey(obj_name))
            return;
        m_Clicks[obj_name].gameObject.SetActive(active);
    }

    /// <summary>
    /// Stops the countdown coroutine.
    /// </summary>
    public override void Terminate()
    {
        StopAllCoroutines();
    }

    public override void End()
    {
        LotoMenu.GetInstance().GetTopParts().gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns false while LotoMenu's alert window is open. An open web view is closed first, and
    /// only otherwise does the screen go back.
    /// </summary>
    public override bool Prev()
    {
        if (LotoMenu.GetInstance().IsOpenAlretMessageWindow())
            return false;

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

    /// <summary>
    /// Rewrites the remaining time every frame. One day or more shows days and hours; under a day
    /// it shows hours only when above zero (otherwise the label turns pink) plus minutes, with
    /// negative minutes shown as 0. For example, 0 days 0 hours 12 minutes gives "12分" in pink.
    /// </summary>
    private IEnumerator LimitTimeUpdate()
    {
        if (m_UserLimitData == null)
            yield break;

        while(true)
        {
            TimeSpan limit = m_UserLimitData.GetElapsedTime();
            string limit_text = string.Empty;
            if (limit.Days > 0)
            {
                limit_text += limit.Days.ToString() + "日";
                limit_text += limit.Hours.ToString() + "時間";
            }
            else
            {
                if (limit.Hours > 0)
                {
                    limit_text += limit.Hours.ToString() + "時間";
                }
                else
                {
                    m_UpdateLabel.color = new Color32(255, 120, 120, 255);
                }
                if (limit.Minutes < 0)
                    limit_text += "0分";
                else
                    limit_text += limit.Minutes.ToString() + "分";
            }
            m_UpdateLabel.text = limit_text;
            // Stops after writing the final text once the limit is over.
            if (m_UserLimitData.IsLimitOver() == true)
                yield break;

            yield return null;
        }
    }

    /// <summary>
    /// Does nothing for a null list. If jewels are below the cost, it offers the shop; otherwise a
    /// confirmation runs the gacha action on yes.
    /// </summary>
    private void CheckGachaWindow(LitJson.CalreTo.GachaListContainer gacha_list, System.Action gacha, MenuBase shop_ret)
    {
        if (gacha_list == null)
            return;

        if (dataContainer.UserBase.juel < gacha_list.value)
        {
            new PopupMessage.Builder()
            .setText("[000000]ジュエルが不足しています。\n購入しますか？\n\n[ff0000]現在の所持ジュエル：" + dataContainer.UserBase.juel + "個")
            .addButton(PopupButton.typeNo, null)
            .addButton(PopupButton.typeYes, (PopupMessage msg) =>
                {
                    msg.close();
                    MyPageTransControl.Instance.Trans("ShopMenu", null);
                })
            .open();
        }
        else
        {
            new PopupMessage.Builder()
            .setTitle("召喚確認")
            .setText("[ff0000]" + gacha_list.name + "[000000]をしますか？\n[ff0000]ジュエル" + gacha_list.value + "個[000000]必要")
            .addButton(PopupButton.typeNo, null)
            .addButton(PopupButton.typeYes, (PopupMessage msg) =>
                {
                    msg.close();
                    gacha();
                })
            .open();
        }
    }

    /// <summary>
    /// Sends the draw request. The response stores the drawn cards and the first UserBase entry,
    /// updates the remaining count of whichever list has the requested id (neither if none
    /// matches), marks the card list for reload, starts loading each card's image, and then calls
    /// run_gacha_response.
    /// </summary>
    private void RunGacha(int gacha_list_id, int amount, System.Action run_gacha_response)
    {
        System.Action run_gacha_req = null;
        run_gacha_req = delegate ()
        {
            WaitIcon.Go(0.8f);
            Action<CalreTo.SummonRoad.RunGachaResponse> run_gacha_res = (runGachaRes) =>
            {
                dataContainer.GachaResultList = runGachaRes.GachaCardList.ToArray();
                dataContainer.GachaNewJuel = runGachaRes.UserBase[0].juel;
                dataContainer.GachaNewMoney = runGachaRes.UserBase[0].money;
                dataContainer.SetUserBase(runGachaRes.UserBase[0]);
                if (gacha_list_id == m_LimitGachaList.gacha_id)
                    m_LimitGachaList.gacha_limit = runGachaRes.GachaLimit;
                else if (gacha_list_id == m_Limit10GachaList.gacha_id)
                    m_Limit10GachaList.gacha_limit = runGachaRes.GachaLimit;
                dataContainer.IsReloadUserCardList = true;
                dataContainer.AdjustGachaAwake();
                AssetBundleLoader loader_obj = Resources.Load<AssetBundleLoader>("OnRom/MyPage/AssetBundleLoader");
                AssetBundleLoader assetBundleLoader = (AssetBundleLoader)UnityEngine.Object.Instantiate(loader_obj);
                String[] mimage_urls = new String[dataContainer.GachaResultList.Length];
                for (int i = 0; i < dataContainer.GachaResultList.Length; i++)
                {
                    mimage_urls[i] = Global.GetMImageUrl(dataContainer.GachaResultList[i].cardno);
                }
                assetBundleLoader.LoadAssetBundles(mimage_urls, 0, true);
                run_gacha_response();
            };
            MyPageConnectAPI.RunGacha.Request(gacha_list_id, amount, run_gacha_res);
        };
        run_gacha_req();
    }

    /// <summary>
    /// Shows an error popup for a null list; otherwise it draws and, once the response has arrived,
    /// moves to the result animation.
    /// </summary>
    private void LimitGacha(LitJson.CalreTo.GachaListContainer gacha_list, int amount)
    {
        if (gacha_list == null)
        {
            new PopupMessage.Builder()
                .setText("エラーが発生しました。")
                .addButton(PopupButton.typeOk, null)
                .open();
            return;
        }

        // Predicted balance after the cost, taken before the request, e.g. 500 jewels and a cost
        // of 300 give 200.
        int prev_juel = dataContainer.UserBase.juel - gacha_list.value;
        int prev_money = dataContainer.UserBase.money;
        Action run_gacha_res = delegate ()
        {
            // Overwrites UserBase with the pre-request prediction; the server's figures stay in
            // GachaNewJuel and GachaNewMoney.
            dataContainer.UserBase.juel = prev_juel;
            dataContainer.UserBase.money = prev_money;
            System.Action return_act = () => { MyPageTransControl.Instance.Back(); };
            // Used from the result screen to run the confirmation and the same draw again with the
            // same list and amount.
            Action retry = delegate ()
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                LotoMenuResultList loto_menu_result = LotoMenuResultList.GetInstance();
                CheckGachaWindow(gacha_list, () =>
                {
                    LimitGacha(gacha_list, amount);
                }, loto_menu_result);
            };
            // Runs after LotoMenu.GetMyPage finishes: it sets a white fade, then opens the
            // animation menu with the rarest drawn card.
            Action complete_act = () =>
            {
                FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
                FadeManager.Instance.Wait(false);
                MyPageTransControl.Instance.Trans("LotoAnimMenu", new MyPageTransControl.LOTO_ANIM_INFO(return_act, LotoMenuResultList.ResultType.Limit, LotoAnimMenu.LOTO_STONE.Rare, dataContainer.GetRarest(dataContainer.GachaResultList), retry));
            };
            LotoMenu.GetInstance().GetMyPage(complete_act);
        };
        RunGacha(gacha_list.gacha_id, amount, run_gacha_res);
    }

    /// <summary>
    /// Fetches the layout XML. Result code 0 parses it, any other code uses the built-in table, and
    /// complete runs either way. The error handler is given get_xml so a failed request can be sent
    /// again.
    /// </summary>
    private void LoadXml(System.Action complete)
    {
        System.Action get_xml = null;
        get_xml = delegate ()
        {
            WaitIcon.Go(0.8f);
            dataContainer.Cm.setTask(
                    dataContainer.Con.GetLayoutXml(
                        "Loto/LotoMenuLimit.xml",
                        (GetLayoutXmlRes) =>
                        {
                            if(GetLayoutXmlRes.Rescode == 0)
                            {
                                DecompressXmlVer_0_1(GetLayoutXmlRes.XmlData);
                            }
                            else
                            {
                                DefaultAtlasSetting();
                            }
                            if (complete != null)
                                complete();
                        },
                        PopupError.GetHandler(get_xml),
                        () => { },
                        (progress) => { WaitIcon.Progress(progress); })
                     );
        };
        get_xml();
    }

    /// <summary>
    /// Built-in table. Entry order matters, because indexes 0 to 3 are set below (left banner,
    /// right banner, Summon1, Summon10). The close entries and LIMIT1 banners keep empty sprite
    /// names, so SetAtlas leaves those prefab sprites.
    /// </summary>
    private void DefaultAtlasSetting()
    {
        m_SpriteAssets = new List<SpriteAsset>();
        m_SpriteAssets.Add(new SpriteAsset("LeftBanner", "LotoImage/Loto_Bundle_Common", string.Empty));
        m_SpriteAssets.Add(new SpriteAsset("RightBanner", "LotoImage/Loto_Bundle_Common", string.Empty));
        m_SpriteAssets.Add(new SpriteAsset("Summon1", "LotoImage/Loto_Bundle_Common", string.Empty));
        m_SpriteAssets.Add(new SpriteAsset("Summon10", "LotoImage/Loto_Bundle_Common", string.Empty));
        m_SpriteAssets.Add(new SpriteAsset("Summon1_close", "LotoImage/Loto_Bundle_Common", string.Empty));
        m_SpriteAssets.Add(new SpriteAsset("Summon10_close", "LotoImage/Loto_Bundle_Common", string.Empty));
        m_SpriteAssets.Add(new SpriteAsset("Rest1Frame", "LotoImage/Loto_Bundle_Common", string.Empty));
        m_SpriteAssets.Add(new SpriteAsset("Rest10Frame", "LotoImage/Loto_Bundle_Common", string.Empty));

        switch (m_LimitGachaList.gacha_type)
        {
            case LotoMenu.TYPE.BEGINNER1:
                m_SpriteAssets[0].m_SpriteName = "tx_g_gentei_mozi01_1";
                m_SpriteAssets[1].m_SpriteName = "tx_g_gentei_mozi02_1";
                break;
            case LotoMenu.TYPE.ADVANCE1:
                m_SpriteAssets[0].m_SpriteName = "tx_g_gentei_mozi01_2";
                m_SpriteAssets[1].m_SpriteName = "tx_g_gentei_mozi02_2";
                break;
            case LotoMenu.TYPE.LIMIT1:
                break;
        }
        // A limit of 0 or less picks the "_ng" button sprite.
        m_SpriteAssets[2].m_SpriteName = m_LimitGachaList.gacha_limit <= 0 ? "tx_g_gacya_btn_gentei01_ng" : "tx_g_gacya_btn_gentei01";
        m_SpriteAssets[3].m_SpriteName = m_Limit10GachaList.gacha_limit <= 0 ? "tx_g_gacya_btn_gentei02_ng" : "tx_g_gacya_btn_gentei02";
    }

    /// <summary>
    /// A layout with gacha_id -1 is the fallback, and only the first such layout counts. A layout
    /// matching either list's id replaces it whatever its position, and the last match wins. If
    /// nothing matches, m_SpriteAssets is left as it was, or set to the built-in table if unset.
    /// </summary>
    private void DecompressXmlVer_0_1(string xml_text)
    {
        System.Xml.XmlDocument document = new System.Xml.XmlDocument();
        // With no resolver, external DTDs or entities are not fetched while parsing.
        document.XmlResolver = null;
        document.LoadXml(xml_text);
        System.Xml.XmlElement root = document.DocumentElement;
        System.Xml.XmlNodeList layout_list = root.GetElementsByTagName("Layout");
        System.Xml.XmlNode node_layout = null;
        foreach (System.Xml.XmlNode layout in layout_list)
        {
            // Layouts with no children or no gacha_id attribute are ignored; a gacha_id that is
            // not an integer makes int.Parse throw.
            if (layout.HasChildNodes == false)
                continue;
            System.Xml.XmlNode node_gacha_id = layout.Attributes["gacha_id"];
            if (node_gacha_id == null)
                continue;

            int gacha_id = int.Parse(node_gacha_id.Value);
            if (gacha_id == -1)
            {
                if (node_layout == null)
                    node_layout = layout;
            }
            else
            {
                if (m_LimitGachaList.gacha_id == gacha_id || m_Limit10GachaList.gacha_id == gacha_id)
                    node_layout = layout;
            }
        }

        if (node_layout == null)
        {
            if (m_SpriteAssets == null)
                DefaultAtlasSetting();
            return;
        }

        m_SpriteAssets = new List<SpriteAsset>();

        // Only direct Sprite children are read. Each entry needs game_object, atlas and
        // sprite_name attributes. An empty atlas takes the name of LotoMenu's atlas at index 0,
        // and an empty sprite_name is kept.
        System.Xml.XmlNodeList asset_list = node_layout.SelectNodes("Sprite");
        foreach (System.Xml.XmlNode asset in asset_list)
        {
            string go_name = asset.Attributes["game_object"] == null ? null : asset.Attributes["game_object"].Value;
            string atlas = asset.Attributes["atlas"] == null ? null : asset.Attributes["atlas"].Value;
            if (go_name == null || atlas == null)
                continue;
            if (atlas == string.Empty)
            {
                UIAtlas def_atlas = LotoMenu.GetInstance().GetLotoAtlas(0);
                atlas = def_atlas.name;
            }
            string sprite_name = asset.Attributes["sprite_name"] == null ? null : asset.Attributes["sprite_name"].Value;
            if (sprite_name == null)
                continue;
            m_SpriteAssets.Add(new SpriteAsset(go_name, atlas, sprite_name));
        }
    }

    /// <summary>
    /// Plain record of one table entry; the parameterless constructor gives all-empty names.
    /// </summary>
    private class SpriteAsset
    {
        public string m_ObjectName;
        public string m_AtlasName;
        public string m_SpriteName;
        public SpriteAsset() : this(string.Empty, string.Empty, string.Empty) { }
        public SpriteAsset(string obj, string atlas, string sprite)
        {
            m_ObjectName = obj;
            m_AtlasName = atlas;
            m_SpriteName = sprite;
        }
    }
}
