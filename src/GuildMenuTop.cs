/*
 * Drives the guild top menu: it fetches the player's guild data and a layout XML, loads the
 * optional background and battle-button asset bundles, and then fills the screen and wires its
 * buttons. The menu framework calls Initialize to start InitLoad, then polls IsInitializeEnd until
 * m_LoadState reaches FINISH. Begin then reads what the loads stored in dataContainer, m_EmblemNum
 * and m_HowToPlayUrl, and activates the screen. The chain is strict: the GetClan response leads to
 * RequestXml, whose callback starts both bundle loads. End and Prev handle leaving the menu, and
 * Prev closes an open web view first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using CalreTo;
using CalreTo.SummonRoad;
using LitJson.CalreTo;
using System.Xml;

/// <summary>
/// Singleton menu whose lifecycle runs through the overrides Initialize, IsInitializeEnd, Begin,
/// End and Prev, with the shared guild state kept in dataContainer.
/// </summary>
public class GuildMenuTop : MenuBaseSingleton<GuildMenuTop>
{
    /// <summary>
    /// Loading progress polled by IsInitializeEnd, which returns true only once the state is
    /// FINISH.
    /// </summary>
    enum LoadState
    {
        NON,
        REQUEST,
        LOAD_ASSETBUNDLE,
        FINISH
    }
    /// <summary>
    /// Written by InitLoad, LoadBGAssetBundle, LoadSetWebView and IsInitializeEnd, and read only by
    /// the last two.
    /// </summary>
    LoadState m_LoadState;

    /// <summary>
    /// Click handlers and labels keyed by strings such as "MemberButton" or "GuildName"; indexing a
    /// key that is absent throws KeyNotFoundException.
    /// </summary>
    Dictionary<string, OnClickCallAction> m_Clicks;
    Dictionary<string, UILabel> m_Labels;

    //ギルドバトルボタン
    [SerializeField]
    private ButtonCollider m_GuildBattleButton;
    [SerializeField]
    private UISprite m_GuildBattleButtonImage;
    [SerializeField]
    private UISprite m_GuildRankImage;

    [SerializeField]
    private ButtonCollider m_DailyRankingButton;

    [SerializeField]
    private AssetBundleLoadStoryChr MyStoryChrLoader;

    //スケジュール
    [SerializeField]
    private ButtonCollider m_ScheduleButton;

    [SerializeField]
    private Transform m_WebviewPivot;

    [SerializeField]
    private AssetBundleLoadObject MyMedalGetLoader;

    //アセットバンドル
    private GameObject m_WebViewButtonObj;
    /// <summary>
    /// True once the battle-button bundle has finished or is not needed; it is cleared right before
    /// a load starts so IsInitializeEnd keeps waiting.
    /// </summary>
    bool m_IsReadyButtonBandle;

    /// <summary>
    /// Created once in the first Begin and reused, with only its card data refreshed each time.
    /// </summary>
    FaceIcon m_FaceIcon;
    /// <summary>
    /// Destroyed and rebuilt in every Begin so repeated openings don't stack emblems.
    /// </summary>
    GameObject m_AwardObj;

    /// <summary>
    /// Non-null while a web view opened by this menu is showing; the popup's close callback clears
    /// it, and Prev checks it.
    /// </summary>
    GameObject MyWebViewObject;

    /// <summary>
    /// Count of new emblems from the GetClan response; any value above zero adds a new-icon badge
    /// in Begin.
    /// </summary>
    int m_EmblemNum;

    /// <summary>
    /// Reset to empty in Initialize and filled only from the version 0.1 layout XML; while it is
    /// empty, the HowToPlay button stays hidden.
    /// </summary>
    string m_HowToPlayUrl;

    /// <summary>
    /// One-shot action run at the end of Begin and then cleared.
    /// </summary>
    public Action m_ReturnAct;
    
    /// <summary>
    /// Collects the child handlers and labels, hides the menu until Begin activates it, and wires
    /// the buttons whose behaviour does not depend on loaded data.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        //ボタン登録
        m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(this.gameObject);
        
        //ラベル登録
        m_Labels = MyPageUtility.ListupComponent<UILabel>(this.gameObject);
        
        this.gameObject.SetActive(false);

        m_Clicks["MemberButton"].m_Action = () => 
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            MyPageTransControl.Instance.Trans("GuildMemberMenu");
        };

        // Compares the guild master's id with the player's own id, so a master tapping their own
        // icon gets their profile and anyone else gets the master's profile by id.
        m_Clicks["LeaderIcon"].m_Action = () => 
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            if (dataContainer.ClanTop.master_user_id == dataContainer.UserBase.user_id)
            {
                MyPageTransControl.Instance.Trans("MyProfileMenu");
            }
            else
            {
                MyPageTransControl.Instance.Trans("OtherProfileMenuID", dataContainer.ClanTop.master_user_id);
            }
        };

        m_Clicks["FacilityButton"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            MyPageTransControl.Instance.Trans("GuildFacilityMenu");
        };

        m_Clicks["SettingButton"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            MyPageTransControl.Instance.Trans("GuildSettingMenu");
        };

        m_Clicks["JoinButton"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            MyPageTransControl.Instance.Trans("GuildRecruitUserMenu");
        };
        
        m_Clicks["InvitationButton"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            MyPageTransControl.Instance.Trans("GuildScoutToUserMenu");
        };
    }

    /// <summary>
    /// Passes the prefab path to the base singleton loader.
    /// </summary>
    public static GuildMenuTop GetInstance()
    {
        return MenuBaseSingleton<GuildMenuTop>.GetInstance("Prefabs/MyPage/Guild/GuildTopMenu");
    }

    /// <summary>
    /// -1 means no voice handle is held.
    /// </summary>
    int voiceNo = -1;
    /// <summary>
    /// Only the "ChrVoice" code is handled. Random.Range with int bounds excludes the maximum, so
    /// one of three voices is chosen. Each case starts a voice only when none is held or the held
    /// one has stopped, so repeated taps never overlap voices.
    /// </summary>
    public void PressCall_Down (string code) 
    {
        switch (code) 
        {
        case "ChrVoice":
            switch (UnityEngine.Random.Range(0, 3)) {
            case 0:
                if (voiceNo == -1 || !CommonAudio.isPlayVOICE(voiceNo)) 
                    voiceNo = CommonAudio.PlayVOICE(CommonAudio.VOICE.TAP1);
                break;
            case 1:
                if (voiceNo == -1 || !CommonAudio.isPlayVOICE(voiceNo)) 
                    voiceNo = CommonAudio.PlayVOICE(CommonAudio.VOICE.TAP2);
                break;
            case 2:
                if (voiceNo == -1 || !CommonAudio.isPlayVOICE(voiceNo)) 
                    voiceNo = CommonAudio.PlayVOICE(CommonAudio.VOICE.TAP3);
                break;
            }
            break;
        }
    }

    /// <summary>
    /// Called before LoadSetWebView in the XML callback. An empty background URL moves straight to
    /// FINISH; otherwise the spinner is shown and the state holds at LOAD_ASSETBUNDLE until
    /// BackGroundManager reports the bundle ready.
    /// </summary>
    private void LoadBGAssetBundle()
    {
        if( !string.IsNullOrEmpty( dataContainer.ClanTopLayout.bg_bundle_url) )
        {
            //ローディングアイコン
            WaitIcon.Go(0.8f);

            BackGroundManager.LoadSetBGAssetBundle(dataContainer.ClanTopLayout.bg_bundle_url);
            m_LoadState = LoadState.LOAD_ASSETBUNDLE;
        }
        else
        {
            m_LoadState = LoadState.FINISH;
        }
    }

    /// <summary>
    /// Runs at the end of Begin, after the layout XML has set m_HowToPlayUrl. A reward status of 0
    /// loads the medal object; any other status hides one already loaded. The handler opens a
    /// full-screen web view of InfoURL plus the relative URL.
    /// </summary>
    private void SetHowToPlayBUtton()
    {
        if (string.IsNullOrEmpty(m_HowToPlayUrl))
        {
            m_Clicks["HowToPlay"].gameObject.SetActive(false);
            return;
        }

        if(dataContainer.GvgInfo.get_campaign_reward_status == 0)
        {
            MyMedalGetLoader.Load();
        }else
        {
            if(MyMedalGetLoader.hasObject != null)
            {
                MyMedalGetLoader.hasObject.SetActive(false);
            }
        }

        m_Clicks["HowToPlay"].gameObject.SetActive(true);


        m_Clicks["HowToPlay"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);


            // Stored so Prev can close this popup with the back action.
            MyWebViewObject = Global.CreateWebViewObject();
            WebViewPopup popup = MyWebViewObject.GetComponent<WebViewPopup>();


            WebViewPopup.InitialState state = new WebViewPopup.InitialState();

            popup.Opening(state.Set("ギルドバトルの遊び方",
                                                dataContainer.InfoURL + m_HowToPlayUrl,
                                                () =>
                                                {
                                                    // Cleared on close, so Prev falls through to normal
                                                    // back handling afterwards.
                                                    MyWebViewObject = null;
                                                })
                                        .SetURLParameter("&page=2")
                                        .SetReceiver((link) =>
                                                     {
                                                         CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                                                         
                                                         // The popup closes only when MainMenu accepts the
                                                         // tapped link as a menu change; otherwise it stays
                                                         // open.
                                                         if(MainMenu.GetInstance().ChangeMenu(link, Manager))
                                                         {
                                                             MyWebViewObject.GetComponent<WebViewPopup>().Close();
                                                         }
                                                     })
                                        .SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f),60,0))
                                        .SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(() =>
                                                                                                        {
                                                                                                            // The main menu root is hidden while the full-screen
                                                                                                            // view is shown and restored by the second action.
                                                                                                            Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
                                                                                                        },
                                                                                                        () =>
                                                                                                        {
                                                                                                            Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
                                                                                                        })));
        };
    }

    /// <summary>
    /// Resets to NON and sends GetClan only when the connection manager reports ready. If it is not
    /// ready, the state stays NON and IsInitializeEnd calls this again on its next poll. get_clan
    /// is declared as null first so the lambda can pass itself to PopupError.GetHandler as its
    /// retry.
    /// </summary>
    void InitLoad()
    {
        m_LoadState = LoadState.NON;

        if (dataContainer.Cm.isConnectComplete())
        {
            m_LoadState = LoadState.REQUEST;
            
            System.Action get_clan = null;
            get_clan = () =>
            {
                //ローディングアイコン
                WaitIcon.Go(0.8f);

                dataContainer.Cm.setTask(dataContainer.Con.GetClan(complete =>
                {
                    Debug.Log("GetClan Complete.\n");
                    WaitIcon.Stop();
                    
                    // On success, the first element of each returned list becomes the current
                    // clan, GVG info, GVG result and layout, and the clan id, name and orb count
                    // are copied into UserBase.
                    if (complete.Rescode == 0)
                    {
                        dataContainer.ClanTop = complete.Clan[0];
                        dataContainer.ClanEquipList = complete.EquipList.ToArray();
                        
                        //ギルド情報設定
                        dataContainer.UserBase.clan_id = dataContainer.ClanTop.clan_id;
                        dataContainer.UserBase.clan_name = dataContainer.ClanTop.name;
                        dataContainer.UserBase.orb = complete.GjAmount;
                        
                        dataContainer.SetClanMemberList(complete.MemberList.ToArray());
                        
                        dataContainer.SetGvgInfo( complete.GvgInfo[0]);
                        dataContainer.GvgResult = complete.GvgResult[0];
                        
                        dataContainer.ClanTopLayout = complete.LayoutClan[0];
                        
                        m_EmblemNum = complete.NumNewClanEmblem;
                        
                        // The GetClan task is finished before RequestXml queues its own task on
                        // the same manager.
                        dataContainer.Cm.finish();
                        
                        // The state stays REQUEST until this callback runs, so the bundle loads
                        // start only after the layout XML has been handled.
                        RequestXml(()=>
                                   {
                                        //アセットバンドル取得
                                        LoadBGAssetBundle();

                                        LoadSetWebView();
                                   });
                        
                    }
                    else if (complete.Rescode == 9001) // マスタデータ更新
                    {
                        string mes = "新しい配信データがあります。\nロードするためにホームに戻ります。";
 
                        PopupMessage.Builder builder = new PopupMessage.Builder();
                        builder.setText(mes)
                            .addButton(PopupButton.typeOk, (PopupMessage x) =>
                                       {
                                           x.close();
                                           MainMenu.GetInstance().ChangeSceneFade("MyPage");
                                       })
                            .open();
                    }
                    //アセットバンドル更新
                    else if (complete.Rescode == 9002)
                    {
                        string mes = "新しい配信データがあります。\nロードするためにタイトルに戻ります。";
                        
                        PopupMessage.Builder builder = new PopupMessage.Builder();
                        builder.setText(mes)
                            .addButton(PopupButton.typeOk, (PopupMessage x) =>
                                       {
                                           x.close();
                                           MainMenu.GetInstance().ChangeSceneFade("Title");
                                       })
                            .open();
                    }
                    else
                    {
                        PopupError.Open(null);
                    }
                    
                    //TopNews閉じる
                    TopNews.close();

                },
                PopupError.GetHandler(get_clan),
                () =>
                {

                },
                WaitIcon.Progress));
            };
            get_clan();
        }
    }

    /// <summary>
    /// Needs both the button bundle URL and the web view URL; if either is empty, no button is made
    /// and readiness is set at once.
    /// </summary>
    private void LoadSetWebView()
    {
        if( string.IsNullOrEmpty(dataContainer.ClanTopLayout.gvg_btn_bundle_url)
            || string.IsNullOrEmpty(dataContainer.ClanTopLayout.gvg_webview_url))
        {
            // Leaves LOAD_ASSETBUNDLE in place when the background load has set it, so the
            // background is not skipped by jumping to FINISH.
            if (m_LoadState != LoadState.LOAD_ASSETBUNDLE)
            {
                m_LoadState = LoadState.FINISH;
            }
            m_IsReadyButtonBandle = true;
        }
        else
        {
            m_LoadState = LoadState.LOAD_ASSETBUNDLE;

            Action<string> load = null;
            // Self-referencing so the error popup's retry can call load(url) again, which creates
            // a fresh loader each time.
            load = (url) =>
            {
                //ローディングアイコン
                WaitIcon.Go(0.8f);

                AssetBundleObjects asset_bundle_objects = null;

                // A new AssetBundleLoadAuto is instantiated from the Resources prefab for each
                // attempt.
                AssetBundleLoadAuto load_auto = (AssetBundleLoadAuto)Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));

                Action<UnityEngine.Object> complete = (asset) =>
                {
                    // Guards against the load finishing after this menu has been destroyed.
                    if (this != null && this.gameObject != null)
                    {
                        GameObject obj = (GameObject)Instantiate(asset);

                        // Readiness is set even when the instantiated object is null, so
                        // initialization can still complete without the button.
                        m_IsReadyButtonBandle = true;

                        if (obj != null)
                        {
                            // Any button from an earlier load is destroyed first, so only one
                            // exists under the pivot.
                            if (m_WebViewButtonObj != null)
                            {
                                Destroy(m_WebViewButtonObj);
                                m_WebViewButtonObj = null;
                            }

                            m_WebViewButtonObj = obj;
                            m_WebViewButtonObj.SetActive(true);

                            // The bundle's button opens the reward-list web view, with the same
                            // page parameter, link handling and full-mode actions as HowToPlay.
                            OnClickCallAction call_action = m_WebViewButtonObj.SafeGetComponent<OnClickCallAction>();

                            call_action.m_Action = () =>
                            {
                                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                                MyWebViewObject = Global.CreateWebViewObject();
                                WebViewPopup popup = MyWebViewObject.GetComponent<WebViewPopup>();
                                WebViewPopup.InitialState state = new WebViewPopup.InitialState();

                                popup.Opening(state.Set("報酬リスト",
                                                        dataContainer.InfoURL + dataContainer.ClanTopLayout.gvg_webview_url,
                                                        () =>
                                                        {
                                                            MyWebViewObject = null;
                                                        })
                                    .SetURLParameter("&page=2")
                                    .SetReceiver((link) =>
                                                 {
                                                     CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);


                                                     if(MainMenu.GetInstance().ChangeMenu(link, Manager))
                                                     {
                                                         MyWebViewObject.GetComponent<WebViewPopup>().Close();
                                                     }
                                                 })
                                    .SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f),60,0))
                                    .SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(() =>
                                                                                                                                               {
                                        Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
                                    },
                                    () =>
                                    {
                                        Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
                                    })));
                            };

                            // Parented to m_WebviewPivot, then scale and position are reset so the
                            // bundle prefab lines up with the pivot.
                            m_WebViewButtonObj.transform.parent = this.m_WebviewPivot;
                            m_WebViewButtonObj.transform.localScale = Vector3.one;
                            m_WebViewButtonObj.transform.localPosition = Vector3.zero;

                            m_WebViewButtonObj.SetActive(true);
                        }
                        asset_bundle_objects = null;
                    }
                };

                // Stops the spinner and shows an error popup whose retry restarts the load for the
                // same URL.
                Action error = () =>
                {
                    if (this.gameObject != null)
                    {
                        WaitIcon.Stop();
                        PopupError.Open(asset_bundle_objects, () =>
                                        {
                            load(url);
                        });
                        asset_bundle_objects = null;
                    }
                };

                // Cleared before LoadStart so IsInitializeEnd waits for this bundle even when the
                // background load has already set LOAD_ASSETBUNDLE.
                m_IsReadyButtonBandle = false;

                asset_bundle_objects = load_auto.LoadStart(url, complete, error, false);
            };
            
            load(dataContainer.ClanTopLayout.gvg_btn_bundle_url);
        }
    }

    /// <summary>
    /// True while PopupBase counts any open popup; Prev uses it to leave back handling to that
    /// popup.
    /// </summary>
    private bool PopupCheck()
    {
        if (PopupBase.PopupBaseTotal() > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Builds the last battle's result message. For a numeric prev_position, the addition runs
    /// before the string concatenation, so 0 gives the title "1回戦". The whole text sits inside a
    /// color tag that "[-]" closes at the end.
    /// </summary>
    void CreateGVGResultPopup()
    {
        GvgResultContainer gvg_result = dataContainer.GvgResult;
        
        string mes = "[200703]";
        string title = string.Empty;
        
        title += gvg_result.prev_position + 1 + "回戦";

        mes += "獲得拠点" + "\n";
        mes += "[00A4FF]" + gvg_result.get_element_num + "[-] - [FF0000]" + gvg_result.enemy_element_num + "[-]" + "\n";
        
        // Points are shown only when the bases taken tie, such as 3 to 3.
        if( gvg_result.get_element_num == gvg_result.enemy_element_num )
        {
            mes += "獲得ポイント" + "\n";
            mes += "[00A4FF]" + gvg_result.get_gvg_point + "pt[-] - [FF0000]" + gvg_result.enemy_gvg_point + "pt[-]" + "\n";
        }

        mes += "\n";
        
        mes += gvg_result.enemy_clan_name + "に";
        
        // Any status other than WIN or LOSE is reported as a draw.
        if (gvg_result.status == (int)GvgResultContainer.Status.WIN)
        {
            mes += "見事勝利しました。" + "\n";
        }
        else if (gvg_result.status == (int)GvgResultContainer.Status.LOSE)
        {
            mes += "敗北しました。" + "\n";
        }
        else
        {
            mes += "引き分けました。" + "\n";
        }
        
        mes += "次のバトルに備えましょう。";

        mes += "[-]";

        PopupMessage.Builder builder = new PopupMessage.Builder();
        builder.setTitle(title).setText(mes)
            .addButton(PopupButton.typeOk, (PopupMessage x) =>
                       {
                           x.close();
                       })
            .open();
    }
    
    /// <summary>
    /// Fetches GuildTop.xml and calls complete whether or not Rescode is 0, so a failed layout only
    /// leaves the HowToPlay URL empty. get_xml refers to itself as the retry handler, in the same
    /// way as get_clan.
    /// </summary>
    void RequestXml(Action complete)
    {
        Action get_xml = null;
        get_xml = () =>
        {
            WaitIcon.Go(0.8f);
            dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("GuildTop.xml", response =>
                                                                    {
                // Finished before parsing so the connection manager is free, even if the callback
                // fails later.
                dataContainer.Cm.finish();
                
                if (response.Rescode == 0)
                {
                    DecompressSwitching(response.XmlData);
                    
                    if(complete != null)
                    {
                        complete();
                    }
                }
                else
                {
                    if(complete != null)
                    {
                        complete();
                    }
                }
            },
            PopupError.GetHandler(get_xml),
            () =>
            {

            },
            WaitIcon.Progress));
        };
        
        get_xml();
    }
    
    /// <summary>
    /// Picks a parser by the root's Version element text; only "0.1" is handled, and any other
    /// version leaves m_HowToPlayUrl unchanged. With XmlResolver set to null, no external resources
    /// are fetched while parsing.
    /// </summary>
    void DecompressSwitching(string xml_text)
    {
        XmlDocument xml = new XmlDocument();
        xml.XmlResolver = null;
        xml.LoadXml(xml_text);

        XmlElement el_root = xml.DocumentElement;
        
        string version = el_root["Version"].InnerText;
        
        switch (version)
        {
        case "0.1":
            DecompressXmlVer_0_1(xml_text);
            break;
        }
    }

    /// <summary>
    /// Parses the text again and reads the HowToPlayURL child of the root; when that node is
    /// missing, the URL stays empty.
    /// </summary>
    void DecompressXmlVer_0_1(string xml_text)
    {
        XmlDocument xml = new XmlDocument();
        xml.XmlResolver = null;
        xml.LoadXml(xml_text);
        
        XmlElement el_root = xml.DocumentElement;
        
        XmlNode node_howtoplay_btn = el_root.SelectSingleNode ("HowToPlayURL");
        
        if(node_howtoplay_btn != null)
        {
            m_HowToPlayUrl = node_howtoplay_btn.InnerText;
        }
    }

    //-------------------------------------------------


    // 初期化
    // MenuManagerインスタンス取得直後の遷移を行いたいが、
    // 遷移を変更するときはAwakeが終了してからなので、1回分のフレームが遷移開始になり、１フレームの間レイアウトが壊れた表示する。
    // それを防ぐためにInitializeはレイアウトを透明にする程度の処理にしておく。メニュー開始後Beginで呼ばれた後、レイアウトを表示する。
    public override void Initialize()
    {
        // The spinner stays up through loading and is stopped in Begin.
        WaitIcon.Go(0.8f);

        // Both values are reset so data from a previous opening does not carry over when the new
        // responses leave them unset.
        m_EmblemNum = 0;
                                
        m_HowToPlayUrl = string.Empty;

        InitLoad();
    }
    
    // 初期化が終わったことを伝える。
    public override bool IsInitializeEnd()
    {
        // Polled by the framework: NON retries InitLoad, REQUEST waits, and LOAD_ASSETBUNDLE moves
        // to FINISH only when the background bundle and the button bundle are both ready.
        if(m_LoadState == LoadState.NON)
        {
            InitLoad();
            return false;
        }
        else if(m_LoadState == LoadState.REQUEST)
        {
            return false;
        }
        else if(m_LoadState == LoadState.LOAD_ASSETBUNDLE)
        {
            if (BackGroundManager.IsLoadSetBGAssetBundle() && m_IsReadyButtonBandle)
            {
                m_LoadState = LoadState.FINISH;
            }else
            {
                return false;
            }
        }

        return true;
    }
    
    // Menuを開始する
    public override void Begin()
    {
        //リードのためにMenu設定の前に表示しとく
        this.gameObject.SetActive(true);
        
        //メニューのセットアップ
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.GuildTop);
        
        // Stops the spinner that Initialize and the loads started.
        WaitIcon.Stop();
        
        //背景アセットがあればそちらを優先する
        if( !string.IsNullOrEmpty( dataContainer.ClanTopLayout.bg_bundle_url) )
        {
            BackGroundManager.EnableBGAssetBundle();
        }
        else
        {
            //背景のセットアップ
            BackGroundManager.SetBG(BackGroundManager.BGType.MYPAGE_GUILD);
        }

        // A clan id of -1 stops here, after the background is set, leaving the labels and buttons
        // unfilled.
        if (dataContainer.ClanTop.clan_id == -1)
        {
            return;
        }

        //ギルド名
        m_Labels["GuildName"].text = dataContainer.ClanTop.name;
        string leader_name = dataContainer.ClanTop.leader_user_name;
        m_Labels["MasterValue"].text = leader_name;
        // The member count is shown against a fixed 20.
        m_Labels["MemberValue"].text = dataContainer.ClanTop.member_count + "／20";

        //ギルドランクを反映
        int area_id = dataContainer.ClanTop.clan_area_id;
        // area_id picks the rank sprite by position, so 0 gives "tx_c_g_rank_d" and 4 gives
        // "tx_c_g_rank_s".
        string[] guild_rank_sprite = { "tx_c_g_rank_d", "tx_c_g_rank_c", "tx_c_g_rank_b", "tx_c_g_rank_a", "tx_c_g_rank_s" };
        m_GuildRankImage.spriteName = guild_rank_sprite[area_id];

        //ギルドレート
        m_Labels["GuildRateValue"].text = dataContainer.ClanTop.clan_rate.ToString();
        //HPレベル
        m_Labels["UnitHPLevelValue"].text = "Lv" + dataContainer.ClanEquipList[(int)ClanEquip.SNAP.HP_PLUS_NUM].lv;
        //HP
        m_Labels["PlayerHPValue"].text = "Lv" + dataContainer.ClanEquipList[(int)ClanEquip.SNAP.HP_PLAYER_NUM].lv;
        //攻撃力Lv
        m_Labels["AtkLvValue"].text = "Lv" + dataContainer.ClanEquipList[(int)ClanEquip.SNAP.ATK_LV_NUM].lv;
        //SPボーナス
        m_Labels["SPBonusValue"].text = "Lv" + dataContainer.ClanEquipList[(int)ClanEquip.SNAP.SP_BONUS_NUM].lv;
        //防御力Lv
        m_Labels["DefLevelValue"].text = "Lv" + dataContainer.ClanEquipList[(int)ClanEquip.SNAP.DEF_LV_NUM].lv;
        
        //ギルバトの戦績
        m_Labels["WinLoseValue"].text = dataContainer.ClanTop.win + "勝" + dataContainer.ClanTop.lose + "敗";

        //ひとこと
        if(dataContainer.ClanTopLayout.clan_message == null )
        {
            m_Labels["SerifValue"].text = string.Empty;
        }
        else
        {
            m_Labels["SerifValue"].text = dataContainer.ClanTopLayout.clan_message.message;
        }

        //仲間枠キャラを設定
        MyStoryChrLoader.Load("Story/Chr/chr001");

    
        // Without a clan message, face number 0 is used; otherwise the message's image_id is used.
        if(dataContainer.ClanTopLayout.clan_message == null)
        {
            MyStoryChrLoader.hasFaceNo = 0;
        }else
        {
            MyStoryChrLoader.hasFaceNo = dataContainer.ClanTopLayout.clan_message.image_id;
        }

        m_Clicks["DailyRanking"].m_Action = () =>
        {
            GVGDailyRankingWindow.Open(dataContainer.GvgInfo.gvg_ranking_list);
        };

        
        m_DailyRankingButton.Set(true);


        //ギルドバトル予告・開催時のみギルドバトルボタンを有効化する
        bool is_gvg_matching = false;
        // Matching is true when any entry of gvg_join_flag equals 1; for example {0, 1} gives
        // true.
        if (dataContainer.GvgInfo != null && dataContainer.GvgInfo.gvg_join_flag != null)
        {
            is_gvg_matching = Array.Exists(dataContainer.GvgInfo.gvg_join_flag, x => x == 1);
        }

        if(dataContainer.GvgInfo.is_event == 0)
        {
            m_GuildBattleButtonImage.spriteName = "tx_g_top1_btn_normal";
        }else
        {
            m_GuildBattleButtonImage.spriteName = "tx_g_top1_btn_eve";
        }

        // The local flag is captured by the handler as of this Begin, so the battle button keeps
        // that state until Begin runs again.
        m_GuildBattleButton.Set(is_gvg_matching);
        m_Clicks["BattleButton"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            
            if (is_gvg_matching)
            {
                MyPageTransControl.Instance.Trans("GuildBattleMenu");
            }
            else
            {
                PopupMessage.Builder builder = new PopupMessage.Builder();
                builder.setText("ギルドバトルが開催されていません。")
                    .addButton(PopupButton.typeOk, null)
                    .open();
            }
        };

        //スケジュールボタン
        m_Clicks["ScheduleButton"].m_Action = () =>
        {
            //データがあれば遷移
            if(dataContainer.GvgInfo.gvg_join_flag[0] == 1)
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyPageTransControl.Instance.Trans("GuildScheduleMenu", 0);
            }else
            {
                CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            }

        };

        // The schedule button and its handler check only the first join flag.
        m_ScheduleButton.Set(dataContainer.GvgInfo.gvg_join_flag[0] == 1);

        //戦績報告ポップアップを出すか不かの判断
        long last_get_gvg_map_id = MyPageData.GetGVGID(0);
        // The result popup appears once per map: the id saved in MyPageData slot 0 is compared, -1
        // is skipped, and the new id is stored before the popup opens.
        if (dataContainer.GvgResult != null && dataContainer.GvgResult.map_id!= last_get_gvg_map_id && dataContainer.GvgResult.map_id != -1)
        {
            MyPageData.SetGVGID(0, dataContainer.GvgResult.map_id);
            CreateGVGResultPopup();
        }

        //戻ってきたほうのメニューを起動する
        if (m_ReturnAct != null)
        {
            // Runs at most once, since it is cleared right after.
            m_ReturnAct();
        }
        m_ReturnAct = null;
        
        //ギルドマスターのフェイスアイコン作成
        if (m_FaceIcon == null)
        {
            // Created only once, with a fixed half scale, position and depth.
            m_FaceIcon = FaceIcon.GetInstance(this.transform);
            m_FaceIcon.transform.localScale = Vector3.one * 0.5f;
            m_FaceIcon.transform.localPosition = new Vector3(421, 196, 0);
            m_FaceIcon.m_Depth = 10;
        }
        // Refreshed on every Begin with the current master's card id, element and army.
        m_FaceIcon.Set(dataContainer.ClanTop.master_card_id, dataContainer.ClanTop.master_card_element, dataContainer.ClanTop.master_card_army);

        //エンブレム
        if (m_AwardObj != null)
        {
            // The emblem from the previous Begin is removed before a new one is loaded.
            Destroy(m_AwardObj);
        }

        Action emblemAction = () => 
        {
            // The tap reads UserBase.clan_id when pressed, not when Begin ran.
            if (dataContainer.UserBase.clan_id != -1)
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyPageTransControl.Instance.Trans("GuildEmblemMenuID", dataContainer.UserBase.clan_id);
            }
            else
            {
                CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            }
        };
        m_AwardObj = MyPage.GuildAward.Load(dataContainer.ClanTop.clan_emblem_id, this.transform, 10, false, emblemAction);
        m_AwardObj.name = "GuildAward";
        m_AwardObj.transform.localPosition = new Vector3(27, 229, 0);
        //新アイコン
        if (m_EmblemNum > 0)
        {
            // The badge is added only when the emblem object has an AwardBase component.
            MyPage.AwardBase award_base = m_AwardObj.GetComponent<MyPage.AwardBase>();
            if (award_base != null)
            {
                award_base.SetNewIcon(true, m_AwardObj.transform, new Vector2(-25, 41), 11);
            }
        }

        // Placed after the XML load has set m_HowToPlayUrl.
        SetHowToPlayBUtton();
        
        //メニューステータスバーのオブジェクト設定
        MenuStatusBar.GetInstance().SetOrbApBar();
    }
    
    // Menuを終了する
    public override void End()
    {
        // Stops this menu's voice only while it is still playing, then hides the menu until the
        // next Begin.
        base.End();

        if (voiceNo != -1 && CommonAudio.isPlayVOICE(voiceNo)) 
        {
            CommonAudio.StopVOICE(voiceNo);
            voiceNo = -1;
        }
        
        this.gameObject.SetActive(false);
    }
    
    // 前のMenuに戻る
    //  Menu内のモードが凝っている場合は、前のモードに戻ることに使用できる
    //  先にこっちでモードを切り替え、無理だったら前のMenuに戻るようにする。
    // 戻る先があって戻る処理しているときはtrue、それ以外(前を選択でゲーム終了等)はfalseを返す
    public override bool Prev()
    {
        // Order matters: an open web view is closed first; with no popup open, back navigation
        // runs; with a popup open, false is returned and nothing is done.
        if(MyWebViewObject != null)
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            MyWebViewObject.GetComponent<WebViewPopup>().Close();
        
            return true;
        }else if( !PopupCheck() )
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            MyPageTransControl.Instance.Back();
            
            return true;
        }
        else
        {
            return false;
        }
    }
}
