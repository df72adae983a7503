/*
 * Drives the rare-summon screen of the lottery menu, which shows a scrolling banner page for each
 * part of the single-draw gacha list and offers one-draw and ten-draw buttons. Awake wires the
 * buttons, Initialize picks the two gacha lists and builds the banners and background,
 * IsInitializeEnd waits for the loads, and Begin shows the pages and starts a per-frame coroutine
 * that auto-advances banners and plays unit voices. A draw goes through ClickGachaButton for the
 * jewel check and confirmation, then RareGacha and RunGacha for the request and the animation.
 * While the first-gacha tutorial is unfinished, Initialize requests the free gacha instead, and
 * Update plays its result once the manager has begun.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MyPageConnectAPI;
using LitJson.CalreTo;
using CalreTo.SummonRoad;

using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Singleton menu loaded from a prefab; its Manager is the parent LotoMenu, which owns the tab bar
/// and atlases used here.
/// </summary>
public class LotoMenuRare : MenuBaseSingleton<LotoMenuRare>
{
    [SerializeField]
    private GridItemList            m_GridItemList;
    [SerializeField]
    private UICenterOnChild         m_CenterOnChild;
    [SerializeField]
    private UIPanel                 m_GachaAdPanel;
    [SerializeField]
    private UIWrapContent           m_WrapContent;
    [SerializeField]
    private Transform               m_AdPagePivot;
    [SerializeField]
    private UIScrollView            m_ScrollView;
    [SerializeField]
    private UITexture               m_BG;
    /// <summary>
    /// Sprites whose atlas is replaced in Begin with LotoMenu's atlas 0.
    /// </summary>
    [SerializeField]
    private List<UISprite>          m_LotoAtlasSprites = new List<UISprite>();
    /// <summary>
    /// Sprites whose atlas is replaced in Begin with LotoMenu's "Loto_Bundle_Common" atlas.
    /// </summary>
    [SerializeField]
    private List<UISprite>          m_LotoCommonAtlasSprites = new List<UISprite>();
    [SerializeField]
    private ScrollButton            m_ScrollButton;

    /// <summary>
    /// TUTORIAL is set by Begin when the first gacha is still pending, and Update watches for it.
    /// </summary>
    private enum STATE
    {
        NONE = 0,
        TUTORIAL,
    }

    /// <summary>
    /// Click handlers found in Awake under this object, keyed by name; ActiveClick skips names that
    /// are not in it.
    /// </summary>
    private Dictionary<string, OnClickCallAction> m_Clicks;
    /// <summary>
    /// One banner page for each part of m_RareGachaList, in the same order, so a part index is also
    /// a page index.
    /// </summary>
    private List<GachaAdPage>   m_AdPages = new List<GachaAdPage>();
    private DateTime            m_LastBannerMove;
    /// <summary>
    /// Single-draw list from LotoMenu.TryOnceLotoData type 3; it also supplies the banner parts and
    /// the background path.
    /// </summary>
    private GachaListContainer  m_RareGachaList = null;
    /// <summary>
    /// Ten-draw list from TryOnceLotoData type 4; the product-list buttons open its gacha_id.
    /// </summary>
    private GachaListContainer  m_Rare10GachaList = null;
    /// <summary>
    /// Set by LoadStart; IsInitializeEnd waits on it once the first-gacha tutorial is done.
    /// </summary>
    private bool                m_IsBGLoaded = false;
    /// <summary>
    /// Gate for unit voices, cleared while a web view, a draw animation or the tutorial overlay is
    /// up.
    /// </summary>
    private bool                m_IsPlayVoice;
    /// <summary>
    /// Voice handle from CommonAudio; -1 after StopVoice.
    /// </summary>
    private int                 m_PlayVoiceID = -1;
    /// <summary>
    /// Gacha id asked for by GetInstance(int); Initialize uses it to find the group.
    /// GetInstance(-1) leaves the old value in place.
    /// </summary>
    private int                 m_StartGachaId = -1;
    /// <summary>
    /// Group of the start gacha, or -1 when none matched; it picks the lists and the tab name
    /// "Rare" plus the group, e.g. group 2 gives "Rare2".
    /// </summary>
    private int                 m_Group = -1;
    private GameObject          MyWebViewObject = null;
    /// <summary>
    /// False until the first Begin, so the wrap content is re-sorted only on the second and later
    /// openings.
    /// </summary>
    private bool                m_ReSortCullContent = false;
    private GameObject          MyCenterObject = null;
    private STATE               MyState = STATE.NONE;

    public static LotoMenuRare GetInstance()
    {
        // Passing -1 keeps any start gacha id set by an earlier call.
        return GetInstance( -1 );
    }

    public static LotoMenuRare GetInstance( int gacha_id )
    {
        var instance = MenuBaseSingleton<LotoMenuRare>.GetInstance( "Prefabs/MyPage/Loto/RareLotoMenu" );

        if( gacha_id != -1 )
        {
            instance.m_StartGachaId = gacha_id;
        }

        return instance;
    }

    public MenuManagerBase Manager
    {
        get { return LotoMenu.GetInstance(); }
    }

    public void StopVoice()
    {
        CommonAudio.StopVOICE( m_PlayVoiceID );
        m_PlayVoiceID = -1;
    }

    private void InitializeBannerPage()
    {
        // Without a single-draw list or its parts, the old banner pages are kept as they are.
        if( m_RareGachaList == null || m_RareGachaList.parts == null )
        {
            return;
        }

        for (int i = 0; i < m_AdPages.Count; ++i)
        {
            // Old pages are destroyed at once so that the new pages are the only children under
            // the pivot when they are built.
            DestroyImmediate(m_AdPages[i].gameObject);
        }

        m_AdPages.Clear();

        var adPageRes = Resources.Load<GachaAdPage>("Prefabs/MyPage/Loto/GachaAdPage");

        // m_AdPages was just cleared, so this creates one page for every part.
        for (int i = m_AdPages.Count; i < m_RareGachaList.parts.Length; ++i)
        {
            var card = Instantiate(adPageRes, Vector3.zero, Quaternion.identity) as GachaAdPage;
            card.transform.SetParent(m_AdPagePivot, false);
            m_AdPages.Add(card);
        }

        UIAtlas atlas = LotoMenu.GetInstance().GetLotoAtlas( 0 );

        int unit_ref_count = 0;

        for (int i = 0; i < m_RareGachaList.parts.Length; ++i)
        {
            // Pages sit 1136 units apart on the x axis; page 2 goes to x = 2272.
            m_AdPages[i].transform.localPosition = new Vector3(1136 * i, 0, 0);
            string unique = string.Empty;
            // Only unit parts get a texture key, numbered among unit parts alone: part types Unit,
            // other, Unit give "tx_g_un_rare00", an empty key, and "tx_g_un_rare01".
            if (m_RareGachaList.parts[i].type == (int)GachaPart.Type.Unit)
            {
                unique = string.Format("tx_g_un_rare{0:D2}", unit_ref_count);
                ++unit_ref_count;
            }
            m_AdPages[i].Initialize( m_RareGachaList.parts[i], atlas, unique );
            // Pages stay hidden until Begin activates them.
            m_AdPages[i].gameObject.SetActive(false);
        }

        // Rebuilding the pages ends the page coroutine and any voice, and voices stay off until
        // Begin turns them back on.
        StopAllCoroutines();
        StopVoice();
        m_IsPlayVoice = false;
    }

    private void GetFirstGacha()
    {
        // The GachaAction flag records that the first free gacha has been handled; once set,
        // nothing is requested here.
        bool get_first_gacha = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaAction);
        if (get_first_gacha == true)
        {
            return;
        }


        Action run_first_gacha = null;
        // The lambda refers to itself so that PopupError.GetHandler can run the same request again
        // after a failure.
        run_first_gacha = () =>
        {
            Debug.Log("Request RunFirstGacha.\n");
            // The card list is cleared first, so IsInitializeEnd returns false until this response
            // fills it.
            dataContainer.UserCardList = null;
            WaitIcon.Go(0.8f);

            dataContainer.Cm.setTask(dataContainer.Con.RunFirstGacha((RunFirstGachaResponse getRunFirstGacha) =>
            {
                dataContainer.Cm.finish();
                WaitIcon.Stop();
                Debug.Log("RunFirstGacha Complete.\n");

                // Rescode 0 is success: the drawn cards become the user's card list and the deck
                // is updated from the response.
                if (getRunFirstGacha.Rescode == 0)
                {
                    dataContainer.UserCardList = getRunFirstGacha.GachaCardList.ToArray();
                    dataContainer.UserDeckList = getRunFirstGacha.UserDeckList.ToArray();
                    dataContainer.UpdateUserDeck(dataContainer.UserDeckList);
                }
                else
                {
                    PopupError.Open();
                }
            }, PopupError.GetHandler(run_first_gacha)));
        };
        run_first_gacha();
    }

    private void LoadStart()
    {
        m_IsBGLoaded = false;

        // With no single-draw list there is no background to load, so the flag is set at once and
        // initialization is not held up.
        if (m_RareGachaList == null)
        {
            m_IsBGLoaded = true;
            return;
        }

        // 背景
        WaitIcon.Go(0.0f);

        //                          url作成
        string url = m_RareGachaList.bg_path;

        // assetbundle要求
        AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(url, (asset) =>
        {
            // The loaded asset is expected to be a GameObject; its UITexture's texture is copied
            // to the background.
            WaitIcon.Stop();
            var go = asset as GameObject;
            var uiTexture = go.GetComponent<UITexture>();

            // If the prefab has no UITexture, m_IsBGLoaded stays false and IsInitializeEnd keeps
            // returning false after the tutorial.
            if (uiTexture != null)
            {
                m_BG.mainTexture = uiTexture.mainTexture;
                m_BG.SetDirty();
                m_IsBGLoaded = true;
            }
        }, returnRef: false, showErrorPopup: true);
    }

    private void SetListAndWebButton()
    {
        string unique = string.Empty;
        int page = 0;

        if (dataContainer.LotoWebViews != null)
        {
            // Matches a web-view entry for either the single-draw or the ten-draw gacha;
            // Array.Find returns the first match.
            Predicate<LotoMenuDataContainers.LotoWebView> match = (x) => {
                return (m_RareGachaList != null && x.id == m_RareGachaList.gacha_id) ||
                       (m_Rare10GachaList != null && x.id == m_Rare10GachaList.gacha_id);
            };
            var param = Array.Find(dataContainer.LotoWebViews, match);

            if (param != null)
            {
                unique = param.url;
                page = param.page;
            }
        }

        // With no matching entry only the full product-list button shows; with one, the mini list
        // and the web-view button show instead.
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

            // The handler captures unique and page as they are now, so it is rebuilt each time
            // Begin calls this method.
            m_Clicks["WebViewButton"].m_Action = () => {
                StopVoice();
                // Voices stop while the web view is open; its close callback turns them back on
                // and clears MyWebViewObject, which Prev checks.
                m_IsPlayVoice = false;
                MyWebViewObject = Global.CreateWebViewObject();
                WebViewPopup webViewPopup = MyWebViewObject.GetComponent<WebViewPopup>();
                WebViewPopup.InitialState initialState = new WebViewPopup.InitialState();
                webViewPopup.Opening(
                    initialState.Set("レア召喚", dataContainer.InfoURL + unique, () =>
                    {
                        m_IsPlayVoice = true;
                        MyWebViewObject = null;
                    })
                    .SetURLParameter(string.Format("&page={0}", page))
                    .SetReceiver((link) =>
                    {
                        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                        // A link from the page is passed to ChangeMenu, and the popup closes only
                        // when ChangeMenu returns true.
                        if (MainMenu.GetInstance().ChangeMenu(link, Manager))
                        {
                            MyWebViewObject.GetComponent<WebViewPopup>().Close();
                        }
                    })
                    .SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width*0.9f), 60, 0))
                    .SetFullModeAction(
                        new WebViewPopup.InitialState.FullModeAction(
                            () => {
                                // In full mode the main menu root is hidden, and the second action
                                // shows it again.
                                Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
                            },
                            () => {
                                Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
                            })
                    )
                );
            };
        }
    }

    private void ActiveClick(string obj_name, bool active)
    {
        // Names not found in Awake are ignored, so a button missing from the prefab does not
        // throw.
        if (m_Clicks.ContainsKey(obj_name) == false)
        {
            return;
        }

        m_Clicks[obj_name].gameObject.SetActive(active);
    }

    /// <summary>
    /// Runs once per frame from Begin until StopAllCoroutines; it tracks the centered page, drives
    /// the scroll indicator and voices, and auto-advances the banners.
    /// </summary>
    private IEnumerator UnitPageUpdate()
    {
        DateTime last_banner_move = DateTime.Now;
        int prev_page_index = -1;

        while (true)
        {
            int index = m_GridItemList.GetCenterObjectIndex();

            // A new centered page updates the indicator, restarts the idle timer and swaps the
            // voice to the new page's unit.
            if (index != prev_page_index)
            {
                // Panel更新
                m_ScrollButton.Update(index);

                prev_page_index = index;
                last_banner_move = DateTime.Now;

                // ボイス停止
                StopVoice();
                PlayUnitVoice(index);
            }

            if (m_ScrollView.isDragging == true)
            {
                // ドラッグ中はタイマー動かさない
                last_banner_move = DateTime.Now;
            }
            else
            {
                // Time since the last page change or drag; on 7 idle seconds with no voice
                // playing, this fires.
                TimeSpan sub = DateTime.Now - last_banner_move;

                // 5秒以上停まっている
                if (sub.TotalSeconds > 5.0f &&
                    CommonAudio.isPlayVOICE(m_PlayVoiceID) == false)
                {
                    // Next is called on every idle frame until the centered index changes, which
                    // resets the timer.
                    m_GridItemList.Next();
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Plays the voice of the banner at index only when every guard below passes; otherwise it does
    /// nothing.
    /// </summary>
    private void PlayUnitVoice(int index)
    {
        // チュートリアル完了してない
        if( MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaTop) == false )
        {
            return;
        }

        if( m_IsPlayVoice == false )
        {
            return;
        }

        if( m_RareGachaList == null )
        {
            return;
        }

        if( m_RareGachaList.parts == null )
        {
            return;
        }

        // Index is compared to the part count because pages are built one per part.
        if( index >= m_RareGachaList.parts.Length )
        {
            return;
        }

        // ガチャがユニットでない
        if( m_RareGachaList.parts[ index ].type != (int)GachaPart.Type.Unit )
        {
            return;
        }

        // 再生中
        if( CommonAudio.isPlayVOICE( m_PlayVoiceID ) == true )
        {
            return;
        }

        if ((ChatMenu.hasInstance != null) &&
            ChatMenu.hasInstance.gameObject.activeSelf)
        {
            return;
        }

        // The returned handle is kept so StopVoice and the idle timer can test or stop this voice.
        m_PlayVoiceID = m_AdPages[index].PlayVoice();
    }

    /// <summary>
    /// Checks the jewel balance against the list's price before running gacha; shop_ret is handed
    /// on to GoShop.
    /// </summary>
    private void ClickGachaButton(GachaListContainer gacha_list, Action gacha, MenuBase shop_ret)
    {
        if (gacha_list == null)
        {
            return;
        }

        // Example: 200 jewels against a price of 250 opens the shortage popup, and Yes goes to the
        // shop; with 250 or more the confirmation opens instead.
        if (dataContainer.UserBase.juel < gacha_list.value)
        {
            new PopupMessage.Builder()
                .setText("[000000]ジュエルが不足しています。\n購入しますか？\n\n" +
                            "[ff0000]現在の所持ジュエル：" + dataContainer.UserBase.juel + "個")
                .addButton(PopupButton.typeNo, null)
                .addButton(PopupButton.typeYes, x =>
                {
                    x.close();
                    GoShop(shop_ret);
                })
                .open();
            return;
        }

        PopupMessage.Builder builder = new PopupMessage.Builder();
        builder.setTitle("召喚確認")
            .setText("[ff0000]" + gacha_list.name + "[000000]をしますか？\n[ff0000]ジュエル" + gacha_list.value + "個[000000]必要")
            .addButton(PopupButton.typeNo, null)
            .addButton(PopupButton.typeYes, x =>
            {
                x.close();
                // The draw only starts after the player confirms.
                gacha();
            })
            .open();
    }

    /// <summary>
    /// Sends the gacha request and, on response, stores the results and balances, starts preloading
    /// the drawn cards' images, then calls run_gacha_response.
    /// </summary>
    private void RunGacha(int gacha_list_id, int amount, Action run_gacha_response)
    {
        Action gacha = null;
        gacha = () =>
        {
            WaitIcon.Go(0.8f);
            var gachaCallBack = new Action<RunGachaResponse>(runGachaRes =>
            {
                // Results go to shared data, where the animation and result menus read them;
                // GachaNewJuel and GachaNewMoney keep the server's new balances.
                dataContainer.GachaResultList = runGachaRes.GachaCardList.ToArray();
                dataContainer.GachaNewJuel = runGachaRes.UserBase[0].juel;
                dataContainer.GachaNewMoney = runGachaRes.UserBase[0].money;
                dataContainer.SetUserBase(runGachaRes.UserBase[0]);
                dataContainer.IsReloadUserCardList = true;
                dataContainer.AdjustGachaAwake();

                var pre = Resources.Load<AssetBundleLoader>("OnRom/MyPage/AssetBundleLoader");
                // A new loader instance fetches image bundles for every drawn card number,
                // starting at index 0.
                var loader = Instantiate(pre) as AssetBundleLoader;
                string[] urls = new string[dataContainer.GachaResultList.Length];
                for (int i = 0; i < dataContainer.GachaResultList.Length; ++i)
                {
                    urls[i] = Global.GetMImageUrl(dataContainer.GachaResultList[i].cardno);
                }
                loader.LoadAssetBundles(urls, 0);

                run_gacha_response();
            });
            // run gacha
            MyPageConnectAPI.RunGacha.Request(gacha_list_id, amount, gachaCallBack);
        };
        gacha();
    }

    //  いわゆるレアガチャ
    private void RareGacha(GachaListContainer gacha_list, int amount)
    {
        if (gacha_list == null)
        {
            new PopupMessage.Builder()
                .setTitle("確認")
                .setText("エラーが発生しました")
                .addButton(PopupButton.typeOk, x =>
                {
                    x.close();
                })
                .open();
            return;
        }

        // Captured before the request: with 500 jewels and a price of 250, prev_juel is 250.
        int prev_juel = dataContainer.UserBase.juel - gacha_list.value;
        int prev_money = dataContainer.UserBase.money;

        Action gacha = () =>
        {
            // These overwrite the balances just set from the response with the values captured
            // above, while the server values stay in GachaNewJuel and GachaNewMoney.
            dataContainer.UserBase.juel = prev_juel;
            dataContainer.UserBase.money = prev_money;

            Action animation = () =>
            {
                // The screen is set to white and held before the animation menu is entered.
                FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);

                FadeManager.Instance.Wait();
                StopVoice();
                m_IsPlayVoice = false;

                // Run from the result screen: it replays the same list's confirmation, so drawing
                // again goes through the jewel check once more.
                Action ok_call_back = () =>
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                    LotoMenuResultList lotoMenuResultList = LotoMenuResultList.GetInstance();

                    ClickGachaButton(gacha_list, () => {
                        RareGacha(gacha_list, amount);
                    }, lotoMenuResultList);
                };

                MyPageTransControl.Instance.Trans("LotoAnimMenu",
                    new MyPageTransControl.LOTO_ANIM_INFO(
                        () => { MyPageTransControl.Instance.Back(); },
                        LotoMenuResultList.ResultType.Rare,
                        LotoAnimMenu.LOTO_STONE.Rare,
                        dataContainer.GetRarest(dataContainer.GachaResultList),
                        ok_call_back));
            };

            // The animation starts through LotoMenu.GetMyPage, with the rarest result passed for
            // the stone effect.
            LotoMenu.GetInstance().GetMyPage(animation);
        };
        RunGacha(gacha_list.gacha_id, amount, gacha);
    }

    private void TutorialGacha()
    {
        // Shows at most ten cards from the first-gacha result: with 14 cards, indexes 0 to 9 are
        // copied.
        int max = dataContainer.UserCardList.Length;
        if (max > 10)
        {
            max = 10;
        }
        dataContainer.GachaResultList = new UserDetailCardContainer[max];

        for (int i = 0; i < dataContainer.GachaResultList.Length; ++i)
        {
            dataContainer.GachaResultList[i] = dataContainer.UserCardList[i];
        }

        // The copied cards are reversed, so the tenth card is shown first.
        Array.Reverse(dataContainer.GachaResultList);

        FadeManager.Instance.FadeIn(0.4f);

        StopVoice();
        m_IsPlayVoice = false;

        // Tutorial result type with no OK callback, so the result screen offers no repeat draw.
        MyPageTransControl.Instance.Trans("LotoAnimMenu",
            new MyPageTransControl.LOTO_ANIM_INFO(
                () => { MyPageTransControl.Instance.Back(); },
                LotoMenuResultList.ResultType.Tutorial,
                LotoAnimMenu.LOTO_STONE.Rare,
                dataContainer.GetRarest(dataContainer.GachaResultList),
                null));
    }

    private void SetLotoDeco(bool active)
    {
        LotoMenu loto_menu = LotoMenu.GetInstance();
        loto_menu.GetTopParts().gameObject.SetActive( active );
    }
    
    private void GoShop(MenuBase ret_menu)
    {
        // Always goes to the shop menu; the return menu is not used.
        MyPageTransControl.Instance.Trans("ShopMenu", null);
    }

    private void NotifyPopup()
    {
        // Collects result cards with g_state 2 and a non-empty g_message.
        List<UserDetailCardContainer> m_payout_list = new List<UserDetailCardContainer>();

        for (int i = 0; i < dataContainer.GachaResultList.Length; ++i)
        {
            if (dataContainer.GachaResultList[i].g_state == 2 &&
                dataContainer.GachaResultList[i].g_message != null && 
                dataContainer.GachaResultList[i].g_message != string.Empty)
            {
                m_payout_list.Add(dataContainer.GachaResultList[i]);
            }
        }

        Action notify_popup = null;
        // Shows one message at a time; closing it removes nothing more but calls the lambda again,
        // which opens the next until the list is empty.
        notify_popup = () =>
        {
            if (m_payout_list.Count > 0)
            {
                string status_message = m_payout_list[0].g_message;
                m_payout_list.Remove(m_payout_list[0]);
                
                new PopupMessage.Builder()
                        .setTitle("確認")
                        .setText(status_message)
                        .setSortOrder(20)
                        .addButton(PopupButton.typeOk, x =>
                        {
                            x.close();
                            notify_popup();
                        })
                        .open();
            }
        };

        notify_popup();
    }

    /// <summary>
    /// Until the first gacha is done, this only holds a black fade and requests it; otherwise it
    /// picks the lists, builds banners and starts the background load.
    /// </summary>
    public override void Initialize()
    {
        bool get_first_gacha = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaAction);
        if (get_first_gacha == false)
        {
            FadeManager.Instance.Set(FadeManager.FadeColor.BLACK);
            FadeManager.Instance.Wait(true);
            GetFirstGacha();
            return;
        }


        m_RareGachaList = null;
        m_Rare10GachaList = null;

        // Finds the lottery entry for the requested start gacha; with no match the group stays -1.
        var ptr = dataContainer.LotoDatas.Find((x) => { return x.id == m_StartGachaId; });
        m_Group = -1;
        if (ptr != null)
        {
            m_Group = ptr.groupId;
        }

        // Failing lookups only log, leaving the list null, and the later steps check for null.
        if (LotoMenu.TryOnceLotoData(3, m_Group, out m_RareGachaList) == false)
        {
            Debug.Log("not once RareLoto1");
        }

        if (LotoMenu.TryOnceLotoData(4, m_Group, out m_Rare10GachaList) == false)
        {
            Debug.Log("not once RareLoto10");
        }

        // 配置情報から作成
        InitializeBannerPage();

        LoadStart();
    }

    /// <summary>
    /// Reports ready only when the card list is non-empty and every banner has loaded; after the
    /// tutorial it also waits for the background.
    /// </summary>
    public override bool IsInitializeEnd()
    {
        if (dataContainer.UserCardList == null ||
            dataContainer.UserCardList.Length == 0)
        {
            return false;
        }

        // 全てロードが終わっていない
        if (m_AdPages.Exists(x => { return x.IsLoadEnd == false; }))
        {
            return false;
        }

        bool get_first_gacha = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaAction);
        // During the first-gacha tutorial the background is not waited for, since Update plays the
        // tutorial result instead of showing this screen.
        if (get_first_gacha == false)
        {
            return true;
        }
        else
        {
            return m_IsBGLoaded;
        }
    }

    public override void Begin()
    {
        bool get_first_gacha = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaAction);
        // In the tutorial only the state is switched and the top bar is hidden; Update does the
        // rest.
        if (get_first_gacha == false)
        {
            MyState = STATE.TUTORIAL;
            LotoMenu.GetInstance().GetTopParts().gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

        WaitIcon.Stop();

        // タイトルプレート
        MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.Loto );

        LotoMenu.GetInstance().GetTopParts().gameObject.SetActive(true);

        // ステータスバー
        MenuStatusBar.GetInstance().SetMoneyJuelBar_Shop(() => {
            GoShop(this);
        });

        LotoMenu loto_menu = LotoMenu.GetInstance();

        // タブ
        loto_menu.GetTopParts().SetActiveButton( "Rare" + m_Group.ToString() );


        // ボイスON
        m_IsPlayVoice = true;

        // アトラス設定
        for (int i = 0; i < m_LotoAtlasSprites.Count; ++i)
        {
            m_LotoAtlasSprites[i].atlas = loto_menu.GetLotoAtlas( 0 );
        }

        // アトラス設定
        for( int i = 0; i < m_LotoCommonAtlasSprites.Count; ++i )
        {
            m_LotoCommonAtlasSprites[ i ].atlas = loto_menu.GetLotoAtlas( "Loto_Bundle_Common" );
        }

        // 有効
        m_AdPages.ForEach(x =>
        {
            x.gameObject.SetActive(true);
        });

        // 初期位置に戻す
        m_GachaAdPanel.clipOffset = new Vector2(155.0f, 0.0f);
        m_GachaAdPanel.transform.localPosition = new Vector3(-155.0f, 12.0f, 0.0f);

        // Skipped on the first opening, then run on every later Begin, so the reused pages are
        // re-sorted from their scroll positions.
        if (m_ReSortCullContent == true)
        {
            m_WrapContent.SortBasedOnScrollMovement();
        }
        m_ReSortCullContent = true;

        m_GridItemList.Init();
        m_WrapContent.WrapContent();

        if (m_AdPages.Count > 0)
        {
            // Centers on the first banner page at once.
            m_CenterOnChild.CenterOn(m_AdPages[0].transform);
            m_CenterOnChild.Recenter();
        }

        // Rebuilt each opening so the web-view handler uses the current lists.
        SetListAndWebButton();

        // Without a single-draw list there are no pages, so the scroll button is hidden.
        if (m_RareGachaList == null || m_RareGachaList.parts.Length == 0)
        {
            m_ScrollButton.gameObject.SetActive(false);
        }
        else
        {
            m_ScrollButton.gameObject.SetActive(true);
            m_ScrollButton.Initialize(m_RareGachaList.parts.Length);
        }

        // Stopped by Terminate, and also by InitializeBannerPage when the banners are rebuilt.
        StartCoroutine(UnitPageUpdate());


        bool tutorial_gacha_top = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaTop);
        // The first visit plays the gacha tutorial with voices muted; its finish callback turns
        // voices on and stores the GachaTop flag.
        if (tutorial_gacha_top == false)
        {
            m_IsPlayVoice = false;
            MyPageTutorialManager.Set(MyPageTutorialManager.Type.Gacha,
                                        () =>
                                        {
                                            m_IsPlayVoice = true;
                                            MyPageTutorialData.Set(MyPageTutorialData.TutorialType.GachaTop, true);
                                        });
            MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Gacha);
        }
    }

    public override void Terminate()
    {
        // Ends UnitPageUpdate.
        StopAllCoroutines();
    }

    public override void End()
    {
        // Stops the voice and hides the shared top bar before deactivating, so nothing from this
        // screen stays visible.
        StopVoice();
        m_IsPlayVoice = false;

        LotoMenu.GetInstance().GetTopParts().gameObject.SetActive(false);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Back handling: blocked while an alert is open, closes an open web view first, and otherwise
    /// goes back a menu.
    /// </summary>
    public override bool Prev()
    {
        if( LotoMenu.GetInstance().IsOpenAlretMessageWindow() )
        {
            return false;
        }

        if( MyWebViewObject != null )
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            MyWebViewObject.GetComponent<WebViewPopup>().Close();
            return true;
        }
        
        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        MyPageTransControl transControl = MyPageTransControl.Instance;
        transControl.Back();
        return true;
    }

    protected override void Awake()
    {
        base.Awake();

        // Handlers are looked up by exact name; each entry below assumes the prefab contains that
        // object.
        m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);

        m_Clicks["Summon1"].m_Action = () => {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            ClickGachaButton(m_RareGachaList, () =>
            {
                RareGacha(m_RareGachaList, 1);
            }, this);
        };

        // The ten-draw button passes m_Rare10GachaList, and RareGacha sends its gacha id.
        m_Clicks["Summon10"].m_Action = () => {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            ClickGachaButton(m_Rare10GachaList, () =>
            {
                RareGacha(m_Rare10GachaList, 1);
            }, this);
        };

        m_Clicks["LeftArrow"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            m_GridItemList.Prev();
        };

        m_Clicks["RightArrow"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            m_GridItemList.Next();
        };
        
        m_Clicks["ProductList"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            // Both product-list buttons open m_Rare10GachaList's product list, whichever button is
            // showing.
            MyPageTransControl.Instance.Trans("LotoProductListMenuID", m_Rare10GachaList.gacha_id);
        };

        m_Clicks["ProductListMini"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            MyPageTransControl.Instance.Trans("LotoProductListMenuID", m_Rare10GachaList.gacha_id);
        };

        
        // The menu starts hidden; Begin shows it.
        gameObject.SetActive(false);
    }

    private void Update()
    {
        // Polls each frame; only TUTORIAL does work, and only once.
        switch( MyState )
        {
            case STATE.NONE:
            break;

            case STATE.TUTORIAL:

            // Waits until the parent manager has begun before starting the tutorial animation.
            if( Manager.isBegan == false )
            {
                return;
            }

            TutorialGacha();

            // After the tutorial result, finishing the GachaAction tutorial goes to the quest
            // world and stores the flag that ends first-gacha mode.
            MyPageTutorialManager.Set(MyPageTutorialManager.Type.GachaAction,
                                    () =>
                                    {
                                        MyPageTransControl.Instance.Trans("QuestWorldMenu");
                                        MyPageTutorialData.Set(MyPageTutorialData.TutorialType.GachaAction, true);
                                    });

            gameObject.SetActive( false );

            // Returning to NONE makes this branch run only once.
            MyState = STATE.NONE;

            break;
        }
    }
}
