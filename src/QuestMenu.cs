/*
 * Loads the data the quest menus need and then decides which quest screen to open. Initialize
 * picks a deck id, shows the wait icon and calls InitLoad. Once the connection manager reports
 * complete, InitLoad may refresh my-page and card data and then calls GetQuestList. GetQuestList
 * requests the quest list only when needed and branches on MyGetQuestType, either to pick the
 * current event quest or, for RENEW, to compare the old and new lists. Every branch ends in
 * NextStep, which runs the base Initialize and sets m_LoadState to FINISH. IsInitializeEnd polls
 * that state.
 */
using System;
using System.Linq;
using LitJson.CalreTo;
using CalreTo.SummonRoad;
using UnityEngine;

public class QuestMenu : MenuBaseManagerSingleton<QuestMenu>
{

    /// <summary>
    /// Chooses the branch GetQuestList takes once the list is available. QUEST_GVG also skips the
    /// quest list request, and NONE, RAID, QUEST_GVG and QUEST_START do nothing beyond finishing
    /// the load.
    /// </summary>
    public enum GetQuestType
    {
        NONE           = 0,
        RENEW          = 1,
        EVENT          = 2,
        DAILY          = 3,
        DROP           = 4,
        STORY          = 5,
        MINISTORY      = 6,
        RAID           = 7,
        MUSOU          = 8,
        ROUND1         = 9,
        QUEST_GVG      = 10,
		QUEST_START    = 11
    }
    public GetQuestType MyGetQuestType = GetQuestType.NONE;

    /// <summary>
    /// NON means loading has not started, including when InitLoad found the connection not yet
    /// complete. REQUEST means requests are in flight, and FINISH means NextStep has run.
    /// </summary>
    enum LoadState
    {
        NON = 0,
        REQUEST,
        FINISH
    }

    LoadState m_LoadState;

    /// <summary>
    /// -1 means no specific event. Otherwise the DAILY, DROP, STORY, MINISTORY and ROUND1 branches
    /// look up the entry by questlist_event_id instead of by category.
    /// </summary>
    int m_EventID = -1;
    public int LinkEventID
    {
        get
        {
            return m_EventID;
        }

        set
        {
            m_EventID = value;
        }
    }

    public static QuestMenu GetInstance()
    {
        return GetInstance("Prefabs/MyPage/Manager/QuestManager");
    }

    public bool IsActiveMenu(MenuBase menu_base)
    {
        if (m_ChildMenuList.Find( menu_base ) != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True while any popup is open; QuestMenuArea.Prev uses it to ignore back input under a popup.
    /// </summary>
    public bool IsOpenAlretMessageWindow()
    {
        if (PopupBase.PopupBaseTotal() > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Leaves the state at NON until the connection manager reports complete, so IsInitializeEnd
    /// calls it again on its next poll. Setting REQUEST first keeps a later poll from starting a
    /// second load. When the quest tutorial flag is unset, it refreshes my-page data first, and
    /// also the user card list when the card or deck list is missing, before calling GetQuestList.
    /// </summary>
    void InitLoad()
    {
        if (dataContainer.Cm.isConnectComplete())
        {
            m_LoadState = LoadState.REQUEST;

            if (MyPageTutorialData.Get(MyPageTutorialData.TutorialType.Quest) == false)
            {
                MyPageConnectAPI.GetMyPage.Request(getMyPageRes => {

                    if (dataContainer.UserCardList == null || dataContainer.UserDeckList == null)
                    {
                        MyPageConnectAPI.UserCardList.Request((response) => {
                            WaitIcon.Stop();
                            GetQuestList();
                        });
                    }
                    else
                    {
                        dataContainer.Cm.finish();
                        WaitIcon.Stop();
                        GetQuestList();
                    }
                });
            }
            else
            {
                GetQuestList();
            }
        }
    }

    /// <summary>
    /// Picks the screen after a RENEW reload by comparing the new list (now) with the list held
    /// before the request (prev). The checks run in order, so CheckNewArea is reached only when
    /// world counts match, and CheckNewMission only when the selected world's area counts also
    /// match. When none of them detects a change, mission select opens.
    /// </summary>
    private void _NewQuestInduction(QuestMapContainer[] now, QuestMapContainer[] prev)
    {
        System.Action _action = null;
        MenuFrame.TitlePlateType titleplate = MenuFrame.TitlePlateType.World;
        MenuClear();

        // ワールド追加チェック
        if (CheckNewWorld(now, prev))
        {
            // ワールド選択メニュー
            MyPageTransControl.Instance.Trans( "QuestWorldMenu" );
        }
        // エリア追加チェック
        else if (CheckNewArea(now, prev))
        {
            // エリア選択メニュー
            MyPageTransControl.Instance.Trans( "QuestAreaMenu", true );
        }
        // ミッション追加チェック
        else if (CheckNewMission(now, prev))
        {
            // ミッション選択メニュー
            MyPageTransControl.Instance.Trans( "QuestMissionMenu" );
        }
        // 最終ミッションクリアチェック
        else if (CheckLastMissionClear(now, prev))
        {
            // ミッション選択メニュー
            MyPageTransControl.Instance.Trans( "QuestMissionMenu" );
            // The end-of-story notice is deferred so that it is shown only if the raid menu does
            // not open below.
            _action = () => {
                PopupMessage.Builder builder = new PopupMessage.Builder();
                builder.setText("現在、遊べるメインストーリーはここまでです。\n次回アップデートをお待ち下さい！")
                        .addButton(PopupButton.typeOk, (x) => {
                            x.close();
                        }).open();
            };
        }
        else
        {
            
            MyPageTransControl.Instance.Trans( "QuestMissionMenu" );
        }

        // A pending raid encounter, or a return from the raid main page, takes priority, and any
        // queued notice is then dropped.
        if (dataContainer.IsEncountRaid == 1 || MyPageData.m_LastPage == MyPageData.LastPage.RaidMain)
        {
            MyPageTransControl.Instance.Trans( "RaidBossPopMenu" );
        }
        else if(_action != null)
        {
            _action();
        }
    }

    /// <summary>
    /// The current list is read before any request so RENEW can compare it with the list stored
    /// afterwards. BeginLoad receives the response, or null when no request is made; the branches
    /// only pass it on to NextStep.
    /// </summary>
    private void GetQuestList()
    {
        QuestMapContainer[] prev_quest_list = dataContainer.QuestList;

        System.Action<GetQuestListCompressResponse> BeginLoad =
            (GetQuestListCompressResponse x) =>
            {
                // NextStep is the only place that sets FINISH, so a branch that never reaches it
                // leaves IsInitializeEnd returning false.
                System.Action<GetQuestListCompressResponse> NextStep =
                    (GetQuestListCompressResponse x2) =>
                    {
                        WaitIcon.Stop();
                        MyPageData.m_LastPage = MyPageData.LastPage.Non;
                        // The base initialization waits until the data is ready; the Initialize
                        // override itself never calls it.
                        base.Initialize();
                        m_LoadState = LoadState.FINISH;
                    };
                switch (MyGetQuestType)
                {
                    case GetQuestType.NONE:
                        NextStep(x);
                        break;
                    case GetQuestType.RENEW:
                        // Captured before the request stores the new list; Renew compares it with
                        // the newly stored list.
                        QuestMapContainer[] prev_list = prev_quest_list ?? dataContainer.QuestList;

                        // When nothing was cached before, the new list is compared with itself.
                        // Every count check is then false and CheckLastMissionClear returns false,
                        // so mission select opens without a notice.
                        System.Action Renew =
                            () =>
                            {
                                _NewQuestInduction(dataContainer.QuestList, prev_list);
                                NextStep(x);
                            };

                        Renew();
                        break;
                    case GetQuestType.EVENT:
                        XUIUtil.loadXml( "XUI/event_banner/EventBanner.xml" );
                        NextStep(x);
                        break;
                    case GetQuestType.DAILY:
                        EventQuestContainer currentEventQuest;

                        // Unlike the other event branches, DAILY fetches the daily quest top
                        // through the connection manager's task queue and finishes only in the
                        // success callback. The error handler passed here does nothing further.
                        dataContainer.Cm.setTask(dataContainer.Con.GetDailyQuestTop(success =>
                        {
                            dataContainer.Dailylist = success.QuestList.ToArray();
                            if (m_EventID != -1)
                            {
                                currentEventQuest = GetEventQuestData(dataContainer.Dailylist, m_EventID);
                            }
                            else
                            {
                                // With no event id, the first entry whose category is 1 is used,
                                // or null if none matches.
                                currentEventQuest = GetCategoryQuestData(dataContainer.Dailylist, 1);
                            }

                            dataContainer.CurrentEventQuest = currentEventQuest;

                            NextStep(x);

                        }, PopupError.GetHandler(() => { }), null, null));
                        break;
                    // DROP uses the cached drop list without a request, falling back to the first
                    // entry with category 5.
                    case GetQuestType.DROP:
                        {
                            EventQuestContainer current;

                            System.Action GetDropQuest = () =>
                            {
                                if (m_EventID != -1)
                                {
                                    current = GetEventQuestData(dataContainer.Droplist, m_EventID);
                                }
                                else
                                {
                                    current = GetCategoryQuestData(dataContainer.Droplist, 5);
                                }
                                dataContainer.CurrentEventQuest = current;
                                NextStep(x);
                            };

                            GetDropQuest();
                        }
                        break;
                    case GetQuestType.STORY:
                        {
                            EventQuestContainer current;

                            System.Action GetStoryQuest = () =>
                            {
                                if (m_EventID != -1)
                                {
                                    current = GetEventQuestData(dataContainer.Storylist, m_EventID);
                                }
                                else
                                {
                                    current = GetCategoryQuestData(dataContainer.Storylist, 3);
                                }
                                dataContainer.CurrentEventQuest = current;

                                // ソート済み前提
                                var lastStory = dataContainer.Storylist[dataContainer.Storylist.Length - 1];
                                var lastQuest = lastStory.quest[lastStory.quest.Length - 1];
                                // If the final quest of the final entry is marked new, that entry
                                // is preselected; for example, index 3 for a four-entry list.
                                if (lastQuest.disp_new)
                                {
                                    dataContainer.EventQuestSelectId = dataContainer.Storylist.Length - 1;
                                }

                                NextStep(x);
                            };

                            GetStoryQuest();
                        }
                        break;
                    case GetQuestType.MINISTORY:
                        {
                            EventQuestContainer current;

                            System.Action GetMiniStoryQuest = () =>
                            {
                                if (m_EventID != -1)
                                {
                                    current = GetEventQuestData(dataContainer.MiniStoryQuest, m_EventID);
                                }
                                else
                                {
                                    // Falls back to category 3, the same value the STORY branch
                                    // uses.
                                    current = GetCategoryQuestData(dataContainer.MiniStoryQuest, 3);
                                }

                                dataContainer.CurrentEventQuest = current;

                                NextStep(x);
                            };

                            GetMiniStoryQuest();
                        }
                        break;
                    case GetQuestType.RAID:
                        NextStep(x);
                        break;
                    case GetQuestType.MUSOU:
                        dataContainer.EventQuestRankSelectId = 0; // ランキングすべて                   
                        MyPageData.m_LastPage = MyPageData.LastPage.Non;
                        NextStep(x);
                        break;
                    case GetQuestType.ROUND1:
                        {
                            EventQuestContainer current;

                            System.Action GetRound1Quest = () =>
                            {
                                if (m_EventID != -1)
                                {
                                    current = GetEventQuestData(dataContainer.Round1Quest, m_EventID);
                                }
                                else
                                {
                                    // Falls back to the first entry with category 101.
                                    current = GetCategoryQuestData(dataContainer.Round1Quest, 101);
                                }
                                dataContainer.CurrentEventQuest = current;

                                NextStep(x);
                            };

                            GetRound1Quest();
                        }
                        break;
                    case GetQuestType.QUEST_GVG:
                        NextStep(x);
                        break;
					case GetQuestType.QUEST_START:
						NextStep(x);
						break;
                    default:
                        NextStep(x);
                        break;
                }
            };

        // QUEST_GVG never requests. Other types request only when nothing is cached or a reload is
        // flagged; otherwise BeginLoad runs at once with null.
        if (MyGetQuestType != GetQuestType.QUEST_GVG && (dataContainer.QuestList == null || dataContainer.IsReloadQuestList))
        {
            MyPageConnectAPI.GetQuestList.Request(BeginLoad);
        }
        else
        {
            BeginLoad(null);

        }
    }

    /// <summary>
    /// Any difference in length counts, including a shorter now.
    /// </summary>
    bool CheckNewWorld(QuestMapContainer[] now, QuestMapContainer[] prev)
    {
        if (now.Length == prev.Length)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Compares the area counts at the selected world index in both lists.
    /// </summary>
    bool CheckNewArea(QuestMapContainer[] now, QuestMapContainer[] prev)
    {
        if (now[dataContainer.QuestMapSelectId].area.Length == prev[dataContainer.QuestMapSelectId].area.Length)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Compares mission counts in the selected area of the selected world in both lists.
    /// </summary>
    bool CheckNewMission(QuestMapContainer[] now, QuestMapContainer[] prev)
    {
        QuestAreaContainer next = now[dataContainer.QuestMapSelectId].area[dataContainer.QuestAreaSelectId];
        QuestAreaContainer curr = prev[dataContainer.QuestMapSelectId].area[dataContainer.QuestAreaSelectId];
        if (next.quest.Length == curr.quest.Length)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Looks only at the last quest of the last area of the last world. It returns true only when
    /// prev's disp_clear has no true entry and now's has at least one; for example, prev
    /// [false,false] and now [true,false] gives true. An empty array counts as not cleared.
    /// </summary>
    bool CheckLastMissionClear(QuestMapContainer[] now, QuestMapContainer[] prev)
    {
        // 一つ前のをとるのが無難
        QuestMapContainer prevMap = prev[prev.Length - 1];
        QuestAreaContainer prevArea = prevMap.area[prevMap.area.Length - 1];
        QuestDataContainer prevQuestData = prevArea.quest[prevArea.quest.Length - 1];

        foreach (var temp in prevQuestData.disp_clear)
        {
            if (temp)
            {
                return false;
            }
        }

        QuestMapContainer currentMap = now[now.Length - 1];
        QuestAreaContainer currentArea = currentMap.area[currentMap.area.Length - 1];
        QuestDataContainer currentQuestData = currentArea.quest[currentArea.quest.Length - 1];

        foreach (var temp in currentQuestData.disp_clear)
        {
            if (temp)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns false for null, an empty array or a null first element; only the first element is
    /// checked.
    /// </summary>
    bool IsEventQuestData(EventQuestContainer[] event_quest)
    {
        if (event_quest == null ||
            event_quest.Length == 0 ||
            event_quest[0] == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Linear search that returns the first entry with the given category, or null when none
    /// matches or the list is empty. It expects a non-null list with non-null entries.
    /// </summary>
    EventQuestContainer GetCategoryQuestData(EventQuestContainer[] event_quest_list, int category)
    {
        for (int i = 0; i < event_quest_list.Length; i++)
        {
            if (category == event_quest_list[i].eventdata.category)
            {
                return event_quest_list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Same search as GetCategoryQuestData but matching questlist_event_id.
    /// </summary>
    EventQuestContainer GetEventQuestData(EventQuestContainer[] event_quest_list, int event_id)
    {
        for (int i = 0; i < event_quest_list.Length; i++)
        {
            if (event_id == event_quest_list[i].eventdata.questlist_event_id)
            {
                return event_quest_list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Resets the load state. When decks are loaded and the stored id lies outside 0 to 7, it takes
    /// the deck_id of the first deck whose is_active is 1, or 0 if none is active; for example, -1
    /// becomes that active deck's id.
    /// </summary>
    public override void Initialize()
    {
        m_LoadState = LoadState.NON;

        if (dataContainer.UserDeckList != null)
        {
            if (dataContainer.QuestActiveDeckID < 0 || dataContainer.QuestActiveDeckID >= 8)
            {
                UserDeckContainer value = Array.Find<UserDeckContainer>(dataContainer.UserDeckList, x => x.is_active == 1);
                if (value != null)
                {
                    dataContainer.QuestActiveDeckID = value.deck_id;
                }
                else
                {
                    dataContainer.QuestActiveDeckID = 0;
                }
            }
        }

        WaitIcon.Go(0.8f);

        InitLoad();
    }

    /// <summary>
    /// Polled until it returns true. It restarts InitLoad while the state is NON, waits while it is
    /// REQUEST, and after FINISH defers to the base check.
    /// </summary>
    public override bool IsInitializeEnd()
    {
        if (m_LoadState == LoadState.NON)
        {
            InitLoad();
            return false;
        }

        if (m_LoadState == LoadState.REQUEST)
        {
            return false;
        }

        if (base.IsInitializeEnd() == false)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Fades in only when the fade manager is active, then runs the base Begin.
    /// </summary>
    public override void Begin()
    {
        if (FadeManager.Instance.isActive)
        {
            FadeManager.Instance.FadeIn(0.4f);
        }

        base.Begin();
    }

}
