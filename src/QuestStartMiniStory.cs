/*
 * Runs a mini-story event quest screen: eight swipeable party pages centered by a UICenterOnChild,
 * a start button loaded from an asset bundle, and arrow, skill and party-formation buttons. Awake
 * collects the child buttons and labels by name and hides the menu. Initialize creates the pages
 * and begins the button load, and IsInitializeEnd stays false until that load has added the
 * button. Begin then shows the menu, fills each page with a deck rotated so that the active deck
 * comes first, and wires the start button. QuestStart sends the start request and switches scene
 * by the response, and End destroys the pages, the button and the menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using LitJson.CalreTo;
using CalreTo.SummonRoad;

public class QuestStartMiniStory : MenuBaseSingleton<QuestStartMiniStory>
{
    /// <summary>
    /// Bundle path of the start button. SetStartButton and QuestStart look up an OnClickCallAction
    /// named "MiniStory_btnStart" that is expected to arrive with this bundle.
    /// </summary>
    private const string StartButtonFile = "Event/MiniStoryQuest/MiniStory_btnStart";

    [SerializeField]
    private UIPanel m_Panel;
    [SerializeField]
    private Transform m_Pivot;
    [SerializeField]
    private GridItemList m_GridItemList;

    /// <summary>
    /// Taken from a UIFont on this object and applied to the LP cost label.
    /// </summary>
    private UIFont m_Font;
    private UICenterOnChild m_Center;
    private List<GameObject> m_ButtonObj;
    private ScrollButton m_ScrollButton;
    private List<QuestPartyManager> m_Partys;
    /// <summary>
    /// Keyed by GameObject name. Awake fills these from this hierarchy, and LoadButtonBundle adds
    /// the loaded button's parts. When two objects share a name, the first one found is kept.
    /// </summary>
    private Dictionary<string, OnClickCallAction> m_Clicks;
    private Dictionary<string, UILabel> m_Labels;

    /// <summary>
    /// Set only by the callback passed to LoadButtonBundle from Initialize, once the button object
    /// has been added.
    /// </summary>
    private bool m_IsInitilizeEnd;

    public static QuestStartMiniStory GetInstance()
    {
        return MenuBaseSingleton<QuestStartMiniStory>.GetInstance("Prefabs/MyPage/Quest/QuestStartMiniStory");
    }

    public MenuManagerBase Manager
    {
        get {
            return QuestMenu.GetInstance();
        }
    }

    //--------------------------------------
    protected override void Awake ()
    {
        base.Awake();

        m_Font = this.GetComponent<UIFont>();
        m_ScrollButton = this.GetComponentInChildren<ScrollButton>();
        m_Center = this.GetComponentInChildren<UICenterOnChild>();

        m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(this.gameObject, false);
        m_Labels = MyPageUtility.ListupComponent<UILabel>(this.gameObject, false);

        // Shows the leader skill of slot 0 in the centered deck. The support's partner skill is
        // shown only when is_friend is 1. Otherwise the name is empty and a fixed notice replaces
        // the detail text.
        MyPageUtility.SetDictionaryClick(m_Clicks, "SkillViewButton",
            () => {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                QuestPartyManager _party_manager = this.GetCenterManager();
                UserDetailCardContainer _card = dataContainer.GetUserDeckCard(_party_manager.m_DeckIndex, 0);
                SupportUserListContainer _support = dataContainer.SupportUser;
                string _skill_name = string.Empty;
                string _skill_detail_plus = "フレンド以外はパートナースキルが有効になりません。";
                if (_support.is_friend == 1)
                {
                    _skill_name = _support.leader_skill_name;
                    _skill_detail_plus = _support.leader_skill_summary;
                }
                SkillInfoWindow.Open(_card.leader_skill_name, _card.leader_skill_summary, _skill_name, _skill_detail_plus);
            }
        );
        MyPageUtility.SetDictionaryClick(m_Clicks, "PartyMenuButton",
            () => {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                // Opens party formation on the deck currently centered.
                MyPageTransControl.Instance.Trans(
                    "PartyFormationMenu",
                    this.GetCenterManager().m_DeckIndex
                );
            }
        );
        // Kept hidden until Begin activates it.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Instantiates the asset loaded from url and removes "(Clone)" from its name. It then
    /// registers its clickables and labels by name, reparents it under m_Pivot, records it for
    /// DestroyButton, and calls next_ last. Because of that order, whatever next_ signals can rely
    /// on the button already being registered.
    /// </summary>
    private void LoadButtonBundle(string url, System.Action next_)
    {
        WaitIcon.Go(0.8f);
        Action<GameObject> init_gameobject = (GameObject obj) => {

            Debug.Log("obj_name:" + obj.name);
            // The prefab's local position is kept and reapplied after reparenting.
            Vector3 _tmp = obj.transform.localPosition;
            OnClickCallAction[] _clicks = obj.GetComponentsInChildren<OnClickCallAction>();
            System.Array.ForEach<OnClickCallAction>(_clicks, (OnClickCallAction x) => {
                if(false == m_Clicks.ContainsKey(x.name))
                {
                    m_Clicks.Add(x.name, x);
                }
            });
            UILabel[] _labels = obj.GetComponentsInChildren<UILabel>();
            System.Array.ForEach<UILabel>(_labels, (UILabel x) => {
                if(false == m_Labels.ContainsKey(x.name))
                {
                    m_Labels.Add(x.name, x);
                }
            });
            obj.transform.SetParent(m_Pivot, false);
            obj.transform.localPosition = _tmp;

            m_ButtonObj.Add(obj);

            if(null != next_)
            {
                next_();
            }
        };

        AssetBundleObjects objects = null;
        AssetBundleLoadAuto bundle_manager = AssetBundleLoadAuto.GetInstance();
        bundle_manager.LoadStartDefaultRetry(url,
            asset => {
                // Unity's overloaded null check is false once this menu has been destroyed, so a
                // load that finishes after End does not instantiate anything.
                if(null != this && null != this.gameObject)
                {
                    GameObject _obj = (GameObject)Instantiate(asset);
                    _obj.name = _obj.name.Replace("(Clone)", string.Empty);
                    init_gameobject(_obj);
                    objects = null;
                }
            },
            false,
            true
        );
    }

    //--------------------------------------
    public override void Initialize()
    {
        m_Partys = new List<QuestPartyManager>();
        // The pages are parented to the center object so that UICenterOnChild can snap to them.
        // They are named PartyNode0 to PartyNode7.
        for(int i=0; i<8; i++)
        {
            QuestPartyManager _party = QuestPartyManager.GetInstance(m_Center.transform);
            _party.name = "PartyNode" + i;
            m_Partys.Add(_party);
        }

        m_ButtonObj = new List<GameObject>();

        // Reset before the load starts so that IsInitializeEnd waits for the button.
        m_IsInitilizeEnd = false;
        LoadButtonBundle(StartButtonFile,
            () => {
                m_IsInitilizeEnd = true;
            }
        );
    }

    //--------------------------------------
    private void DestroyButton()
    {
        // Lets End run safely when Initialize never created the list.
        if(null == m_ButtonObj) return;

        for(int i=0; i<m_ButtonObj.Count; i++)
        {
            {
                Destroy(m_ButtonObj[i].gameObject);
                m_ButtonObj[i] = null;
            }
        }
        m_ButtonObj.Clear();
    }

    //--------------------------------------
    public override bool IsInitializeEnd()
    {
        if(!m_IsInitilizeEnd) return false;

        return base.IsInitializeEnd();
    }

    //--------------------------------------
    public override void Begin()
    {
        // Stops the wait icon that LoadButtonBundle started during Initialize.
        WaitIcon.Stop();

        this.gameObject.SetActive(true);

        // Resets the clip offset and the panel's x position to 0, returning the scroll to its
        // start before Recenter snaps to a page.
        m_Panel.clipOffset = new Vector2(0.0f, m_Panel.clipOffset.y);
        {
            Vector3 _tmp = m_Panel.transform.localPosition;
            _tmp.x = 0.0f;
            m_Panel.transform.localPosition = _tmp;
        }
        m_Center.Recenter();

        this.SetArrow();

        //========================
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Confirmation);
        MenuStatusBar.GetInstance().SetHpExpBar_Return(()=>
        {
            MyPageTransControl.Instance.Back();
        });

        // One scroll indicator per page, so eight.
        m_ScrollButton.Initialize(m_Partys.Count);

        // Opens unit status for the tapped card. The flag is 1 when the id resolves to one of the
        // user's own cards and 0 otherwise, for example when it is the support's card.
        Action<long> view_action = (long user_card_id) => {
            UserDetailCardContainer _user_card = dataContainer.getUserCardContainer(user_card_id);
            int _flag = 1;
            if(null == _user_card) _flag = 0;
            MyPageTransControl.Instance.Trans("UnitStatusParam",
                new MyPageTransControl.UNIT_STATUS_INFO(_flag, user_card_id, ()=>{
                    MyPageTransControl.Instance.Back();
                }, null));
        };

        for(int i=0; i<m_Partys.Count; i++)
        {
            // Rotates the deck order so that the first page shows the active deck. With
            // QuestActiveDeckID 5 and eight pages, pages 0 to 7 get decks 5, 6, 7, 0, 1, 2, 3, 4.
            // This assumes a non-negative ID, because C# % keeps the sign of the left operand.
            int index = (dataContainer.QuestActiveDeckID + i) % m_Partys.Count;
            QuestPartyManager item = m_Partys[i];
            item.m_DeckIndex = index;
            item.ViewAction = view_action;
            // Story mode makes the deck slots show the story killer icon.
            item.Initialize(QuestPartyManager.Mode.Story);
        }

        // Needs m_ButtonObj to hold the loaded button, which holds once IsInitializeEnd has
        // returned true before Begin.
        this.SetStartButton();

        m_Clicks["PartyMenuButton"].transform.localPosition = new Vector3(366.0f, -160.0f, 0.0f);
        m_Clicks["SkillViewButton"].transform.localPosition = new Vector3(-366.0f, -160.0f, 0.0f);
    }

    //--------------------------------------
    private void SetStartButton()
    {
        // Uses only the first quest entry of the current event quest, and only rank index 0 is
        // wired below.
        QuestDataContainer current_quest = dataContainer.CurrentEventQuest.quest[0];
        {
            // Writes "LP-" followed by the cost's JSON text into the label named "LpLabel", or
            // into the first UILabel under button index if no such label was registered. It also
            // makes the start button select rank index before starting. The lambda captures index,
            // so a later click still uses the same rank.
            Action<int> search = (int index) => {
                string _cost = "LP-" + current_quest.quest[index].cost.ToJson();
                string _label = "LpLabel";
                UILabel _lp_label = null;
                if(false == m_Labels.TryGetValue(_label, out _lp_label))
                {
                    _lp_label = m_ButtonObj[index].GetComponentInChildren<UILabel>();
                }
                if(null != _lp_label)
                {
                    _lp_label.bitmapFont = m_Font;
                    _lp_label.text = _cost;
                }

                string _name = "MiniStory_btnStart";
                m_Clicks[_name].m_Action = () => {
                    dataContainer.EventQuestRankSelectId = index;
                    this.QuestStart();
                };
            };
            search(0);
        }
    }

    //--------------------------------------
    public override void End()
    {
        // Tears down in this order: the bundle button, then every party page, then the menu object
        // itself.
        this.DestroyButton();

        for (int i = 0; i < m_Partys.Count; i++)
        {
            {
                Destroy(m_Partys[i].gameObject);
                m_Partys[i] = null;
            }
        }
        m_Partys.Clear();

        this.gameObject.SetActive(false);

        Destroy(this.gameObject);
    }

    //--------------------------------------
    public override bool Prev()
    {
        // Back is refused, and false is returned, while the quest menu's alert window or any popup
        // is open.
        if(QuestMenu.GetInstance().IsOpenAlretMessageWindow()) return false;
        if(PopupBase.PopupBaseTotal() > 0) return false;

        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        MyPageTransControl.Instance.Back();
        return true;
    }

    //--------------------------------------
    private void Update()
    {
        // Every frame, the scroll indicator is kept in sync with the deck of the page currently
        // centered. The update is skipped while no page is centered.
        QuestPartyManager center_manager = GetCenterManager();
        if (null != center_manager)
        {
            m_ScrollButton.Update(center_manager.m_DeckIndex);
        }
    }

    //--------------------------------------
    private void SetArrow()
    {
        {
            // The right arrow advances the grid and the left arrow goes back, both with the tap
            // sound.
            var _func = new System.Action(() => {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                m_GridItemList.Next(true);
            });
            var _func_prev = new System.Action(() => {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                m_GridItemList.Prev(true);
            });
            m_Clicks["RightArrow"].m_Action = _func;
            m_Clicks["LeftArrow"].m_Action = _func_prev;
        }

        // Each arrow is placed at ±454 and then ping-pongs in local space to ±444 and back, every
        // 0.5 seconds with sine easing, for as long as the object lives.
        var right_transform = m_Clicks["RightArrow"].transform;
        right_transform.localPosition = new Vector3(454.0f, 0.0f, 0.0f);
        var hashtable_r = new Hashtable();
        hashtable_r.Add("islocal", true);
        hashtable_r.Add("position", new Vector3(444.0f, 0.0f, 0.0f));
        hashtable_r.Add("time", 0.5f);
        hashtable_r.Add("easetype", iTween.EaseType.easeInOutSine);
        hashtable_r.Add("looptype", iTween.LoopType.pingPong);
        iTween.MoveTo(right_transform.gameObject, hashtable_r);

        var left_transform = m_Clicks["LeftArrow"].transform;
        left_transform.localPosition = new Vector3(-454.0f, 0.0f, 0.0f);
        var hashtable_l = new Hashtable();
        hashtable_l.Add("islocal", true);
        hashtable_l.Add("position", new Vector3(-444.0f, 0.0f, 0.0f));
        hashtable_l.Add("time", 0.5f);
        hashtable_l.Add("easetype", iTween.EaseType.easeInOutSine);
        hashtable_l.Add("looptype", iTween.LoopType.pingPong);
        iTween.MoveTo(left_transform.gameObject, hashtable_l);
    }

    //--------------------------------------
    public void QuestStart()
    {
        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

        // The deck index and supporter are read now, and the centered deck is stored as the active
        // one. That way the next Begin's rotation puts the same deck on the first page.
        int quest_id = dataContainer.getCurrentEventQuestRank().id;
        dataContainer.QuestActiveDeckID = this.GetCenterManager().m_DeckIndex;
        long supporter_id = dataContainer.SupportUser.user_id;

        Action autoFunc = null;
        // Built as a named delegate and invoked once right away.
        autoFunc = () => {
            Debug.Log(String.Format("Start StoryQuest: quest_id ={0} deck_index ={1}", quest_id.ToString(), dataContainer.QuestActiveDeckID.ToString()));

            WaitIcon.Go(0.8f);
            dataContainer.Cm.setTask(
                dataContainer.Con.StartQuest(
                    quest_id,
                    dataContainer.QuestActiveDeckID,
                    supporter_id.ToString(),
                    delegate(StartQuestResponse getStartQuestResponse) {
                        WaitIcon.Stop();
                        // Rescode 0 is success: the response is copied into dataContainer, taking
                        // element 0 of Quest, ClanEquipList and UserBase, so the server must
                        // return at least one of each.
                        if(getStartQuestResponse.Rescode == 0) {
                            dataContainer.QuestInfo = getStartQuestResponse.Quest[0];
                            dataContainer.MapXml = getStartQuestResponse.MapXml;
                            dataContainer.FormationXml = getStartQuestResponse.FormationXml;
                            dataContainer.QuestCardList = getStartQuestResponse.QuestCardList.ToArray();
                            dataContainer.QuestDeckList = getStartQuestResponse.QuestDeckList.ToArray();
                            dataContainer.ClanEquipBattle = getStartQuestResponse.ClanEquipList[0];
                            dataContainer.QuestEnemyList = getStartQuestResponse.QuestEnemyList.ToArray();
                            dataContainer.QuestBossList = getStartQuestResponse.QuestBossList.ToArray();
                            dataContainer.GetExp = getStartQuestResponse.GetExp;
                            dataContainer.GetMoney = getStartQuestResponse.GetMoney;
                            dataContainer.GetAp = getStartQuestResponse.GetAp;
                            dataContainer.GetJuel = getStartQuestResponse.GetJuel;
                            dataContainer.GetOrb = getStartQuestResponse.GetOrb;
                            dataContainer.GetTicket = getStartQuestResponse.GetTicket;
                            dataContainer.QuestItemList = getStartQuestResponse.QuestItemList.ToArray();
                            dataContainer.QuestBadgeList = getStartQuestResponse.QuestBadgeList.ToArray();
                            dataContainer.QuestGetCardList = getStartQuestResponse.QuestGetCardList.ToArray();
                            dataContainer.CollaborationType = getStartQuestResponse.CollaborationType;

                            Debug.Log("Recv Deck ID = " + dataContainer.QuestActiveDeckID.ToString());

                            dataContainer.SetUserBase(getStartQuestResponse.UserBase[0]);

                            dataContainer.SupportUserList = null;

                            // Clears the start handler so that a second tap cannot send another
                            // start request before the scene changes.
                            m_Clicks["MiniStory_btnStart"].m_Action = null;

                            QuestDataContainer _quest_container = dataContainer.getCurrentEventQuestData();

                            MyPageData.m_LastPage = MyPageData.LastPage.EventQuest;

                            // True leads to the Story scene and false leads to BattleLoad. It
                            // becomes false when any disp_clear entry is true, or when novel_prev
                            // is "0.0". For example, with no disp_clear set, novel_prev "0.0" and
                            // novel_after "1.0", StoryEndFlag is set and BattleLoad is loaded.
                            bool open_battle_flag = true;
                            if (null != _quest_container)
                            {
                                if (Array.Exists(_quest_container.disp_clear, x => { bool cmp = true; return (x == cmp); }))
                                {
                                    open_battle_flag = false;
                                }
                            }

                            // 戦闘シーンをスキップした場合、 EndStory をコールする必要があるので対策
                            if (true == open_battle_flag)
                            {
                                string _prev = dataContainer.QuestInfo.novel_prev;
                                if (0 == _prev.CompareTo("0.0"))
                                {
                                    string _after = dataContainer.QuestInfo.novel_after;
                                    if (0 != _after.CompareTo("0.0"))
                                    {
                                        BattleData.StoryEndFlag = true;
                                    }

                                    open_battle_flag = false;
                                }
                            }

                            if (true == open_battle_flag)
                            {
                                MainMenu.GetInstance().ChangeSceneFade("Story");
                            }
                            else
                            {
                                MainMenu.GetInstance().ChangeSceneFade("BattleLoad");
                            }
                        } else if(getStartQuestResponse.Rescode == 2)  {
                            MenuManagerBase _manager = Manager;
                            RestWindow _rest_window = new RestWindow();
                            _rest_window.Open(() => {
                                MyPageTransControl.Instance.Trans("ShopMenu");
                            });
                        } else {
                            // Any other code shows an OK popup, using this default text unless a
                            // branch below replaces it. Only code 12 attaches a callback, which
                            // opens the present menu and closes the popup.
                            string messageText = "エラーが発生しました。";

                            Action<PopupMessage> okCBfunc = null;

                            if(getStartQuestResponse.Rescode == 6) {
                                //	期限切れ
                                messageText =  "クエストの期限が切れています。";
                            } else if(getStartQuestResponse.Rescode == 8) {
                                //	敵取得失敗
                                messageText =  "敵のデータの取得に失敗しました。";
                            } else if(getStartQuestResponse.Rescode == 9) {
                                //	ボス取得失敗
                                messageText =  "ボスのデータの取得に失敗しました。";
                            } else if (getStartQuestResponse.Rescode == 11) {
                                // アーティファクト所持数エラー
                                messageText ="アーティファクトの所持数が、\n上限を超えているため、" + "\n売却して" + dataContainer.UserBase.badge_count_max.ToString() + "個以下にして下さい。";
                            } else if(getStartQuestResponse.Rescode == 12) {
                                // プレゼントボックスの件数超過
                                messageText =  "プレゼントボックスが" + 200 + "件を超えています。\nプレゼントを受け取ってください。";
                                okCBfunc = (PopupMessage x) => {
                                    MyPageTransControl.Instance.Trans("PresentMenu");
                                    x.close();
                                };
                            }
                            //	何かしらでエラー
                            new PopupMessage.Builder()
                                .setText(messageText)
                                .addButton(PopupButton.typeOk, okCBfunc)
                                .open();
                        }
                        // Reached after every response branch, so the queued task always finishes
                        // once a response arrives.
                        dataContainer.Cm.finish();
                    },
                    PopupError.GetHandler(),
                    delegate() {
                    },
                    (float progress_) => {
                        // Forwards the request progress to the wait icon.
                        WaitIcon.Progress(progress_);
                    }
                )
            );
        };
        autoFunc();
    }

    //--------------------------------------
    private QuestPartyManager GetCenterManager()
    {
        // Returns null when there is no center component, when nothing is centered yet, or when
        // the centered object has no QuestPartyManager.
        if(null == m_Center) return null;
        if(null == m_Center.centeredObject) return null;

        QuestPartyManager party_manager = m_Center.centeredObject.GetComponent<QuestPartyManager>();

        return party_manager;
    }
}
