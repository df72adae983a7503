/*
 * Builds the table that maps each screen code string to a TRANS_ACTION made of three delegates.
 * The first is an open action that takes the payload object and a bool. The second is a close
 * action that takes the payload. The third is a bool check that takes a node whose Value carries
 * MyTransCode and MyTransObject. Most open actions fill fields or a return callback on a sub-menu
 * singleton from the payload, select that sub-menu in its parent manager with SetOpenMenu, and
 * then pass the parent to MainMenu. Guild entries first test dataContainer.UserBase.clan_id and
 * may forward to another code through Instance._Trans instead of opening anything themselves. The
 * constructor ends by creating an empty MyTransLog, so both the table and the log exist before any
 * lambda here can run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson.CalreTo;


public partial class MyPageTransControl
{
    /// <summary>
    /// Registers every transition code in one pass. Each key must be unique, because Dictionary.Add
    /// throws ArgumentException on a duplicate and that would abort construction. The lambdas are
    /// only stored here; they read dataContainer, Instance and the menu singletons later, when a
    /// transition runs, not at construction time.
    /// </summary>
    public MyPageTransControl()
    {
        // A new dictionary replaces any earlier table, so the set of valid codes is exactly the
        // keys added below.
        MyTransDictionary = new Dictionary<string, TRANS_ACTION>();

        // Entry for the home top screen. It ignores both the payload and the direction flag, sets
        // no return callback, and its check delegate always returns true.
        MyTransDictionary.Add("HomeTopMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                // As in most entries, the sub-menu is chosen in the parent manager first. Only
                // then is the parent passed to MainMenu, so the parent already knows which child
                // to show when it opens.
                HomeMenuManager.GetInstance().SetOpenMenu(TopMenu.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(HomeMenuManager.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                // A constant true: this entry never inspects the node it is given.
                return true;
            })
        );
        // Same shape as the other home sub-menus: install a back callback, select the child under
        // HomeMenuManager, then open the manager.
        MyTransDictionary.Add("PostMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                // The return callback is reassigned on every open, replacing whatever an earlier
                // transition left there. It routes through the static Instance rather than this,
                // and calls Back.
                HomeMenuPost.GetInstance().ReturnAction = () =>
                {
                    Instance.Back();
                };

                HomeMenuManager.GetInstance().SetOpenMenu(HomeMenuPost.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(HomeMenuManager.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Home present screen. The pattern is identical to PostMenu, except that the callback
        // field on this menu is m_Return.
        MyTransDictionary.Add("PresentMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                // Stores the back handler before SetOpenMenu runs, so the menu already has a
                // handler when it is shown.
                HomeMenuPresent.GetInstance().m_Return = () =>
                {
                    Instance.Back();
                };

                HomeMenuManager.GetInstance().SetOpenMenu(HomeMenuPresent.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(HomeMenuManager.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Home trophy screen. It uses the same back-callback, select and open sequence as the post
        // and present entries.
        MyTransDictionary.Add("TrophyMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                HomeMenuTrophy.GetInstance().ReturnAction = () =>
                {
                    Instance.Back();
                };

                HomeMenuManager.GetInstance().SetOpenMenu(HomeMenuTrophy.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(HomeMenuManager.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Shows an emblem screen for a user. The payload, when given, must be a boxed long,
        // because the cast below unboxes it; a boxed int would throw InvalidCastException.
        MyTransDictionary.Add("UserEmblemMenuID", new TRANS_ACTION(
            (obj, trans) =>
            {
                HomeMenuUserEmblem.GetInstance().m_Return_act = () =>
                {
                    Instance.Back();
                };

                // A null payload is not an error here. It selects the current player, while any
                // other value selects that user id.
                if (obj != null)
                {
                    HomeMenuUserEmblem.GetInstance().UserID = (long)obj;
                }
                else
                {
                    // Fallback example: Trans("UserEmblemMenuID", null) shows the emblem of
                    // dataContainer.UserBase.user_id, while a payload of 42L shows user 42.
                    HomeMenuUserEmblem.GetInstance().UserID = dataContainer.UserBase.user_id;
                }

                HomeMenuManager.GetInstance().SetOpenMenu(HomeMenuUserEmblem.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(HomeMenuManager.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Login bonus screen. It sits under HomeMenuManager like the other home entries, and its
        // back handler lives in m_ReturnAction.
        MyTransDictionary.Add("LoginBonusMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                LoginBonusMenu.GetInstance().m_ReturnAction = () =>
                {
                    Instance.Back();
                };

                HomeMenuManager.GetInstance().SetOpenMenu(LoginBonusMenu.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(HomeMenuManager.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Panel missions screen, under HomeMenuManager, with the same back-callback pattern.
        MyTransDictionary.Add("PanelMissionsMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                HomeMenuPanelMissions.GetInstance().ReturnAction = () =>
                {
                    Instance.Back();
                };

                HomeMenuManager.GetInstance().SetOpenMenu(HomeMenuPanelMissions.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(HomeMenuManager.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Quest world map. The trans flag splits the path: when true the quest list is flagged for
        // reload and the map opens without FastView; when false the map is shown with FastView and
        // SetOpenMenu gets false.
        MyTransDictionary.Add("QuestWorldMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                // DefaultStarting runs on both paths and before the quest type or FastView is set,
                // so anything it resets is in place before either branch adjusts state.
                QuestMenuWorld.GetInstance().DefaultStarting();
                // The direction flag chooses between a full reload and a quick redisplay. Per the
                // comment in the result-list entry, false is the value used when returning.
                if (trans)
                {
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.NONE;

                    // Only the true path sets IsReloadQuestList. A return leaves whatever reload
                    // flag was already in dataContainer.
                    dataContainer.IsReloadQuestList = true;

                    MainMenu.GetInstance().hasQuestWorldMap.FastView = false;
                    QuestMenu.GetInstance().SetOpenMenu(QuestMenuWorld.GetInstance(), true);
                }
                else
                {
                    // MyGetQuestType is set to NONE on both branches, so world-map entry always
                    // clears any quest type left from RENEW, RAID, EVENT and so on.
                    QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.NONE;

                    // FastView and the second SetOpenMenu argument are kept opposite here:
                    // FastView true pairs with false, and FastView false pairs with true on the
                    // other branch.
                    MainMenu.GetInstance().hasQuestWorldMap.FastView = true;
                    QuestMenu.GetInstance().SetOpenMenu(QuestMenuWorld.GetInstance(), false);
                }
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Same world map as QuestWorldMenu, but it tags the quest type as RENEW and never sets
        // IsReloadQuestList.
        MyTransDictionary.Add("QuestRenewMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                // Unlike QuestWorldMenu, the quest type is assigned before DefaultStarting, so
                // DefaultStarting runs with RENEW already set.
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.RENEW;
                QuestMenuWorld.GetInstance().DefaultStarting();
                if (trans)
                {
                    MainMenu.GetInstance().hasQuestWorldMap.FastView = false;
                    QuestMenu.GetInstance().SetOpenMenu(QuestMenuWorld.GetInstance(), true);
                }
                else
                {
                    MainMenu.GetInstance().hasQuestWorldMap.FastView = true;
                    QuestMenu.GetInstance().SetOpenMenu(QuestMenuWorld.GetInstance(), false);
                }
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                // This check returns false without looking at the node, unlike most entries, which
                // return true.
                return false;
            })
        );
        // Quest area screen. The payload, when present, must be a boxed bool that becomes
        // isMoveStart; a null payload means true.
        MyTransDictionary.Add("QuestAreaMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.NONE;
                // Example: a payload of false skips the move-start behaviour that a null payload
                // or a payload of true would enable.
                if (obj != null)
                {
                    QuestMenuArea.GetInstance().isMoveStart = (bool)obj;
                }
                else
                {
                    QuestMenuArea.GetInstance().isMoveStart = true;
                }

                // Arriving forward selects the area with true. Arriving the other way first calls
                // SetWaitAnim on the area and then selects it with false.
                if (trans)
                {
                    QuestMenu.GetInstance().SetOpenMenu(QuestMenuArea.GetInstance(), true);
                }
                else
                {
                    // SetWaitAnim is called before SetOpenMenu so the area is already in its wait
                    // state when it is selected.
                    QuestMenuArea.GetInstance().SetWaitAnim();
                    QuestMenu.GetInstance().SetOpenMenu(QuestMenuArea.GetInstance(), false);
                }
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Mission list inside the quest flow. The area is selected with false before the mission
        // menu is selected with true; the order of these two calls matters, because the later
        // SetOpenMenu call is the one the manager ends with.
        MyTransDictionary.Add("QuestMissionMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.NONE;

                QuestMenu.GetInstance().SetOpenMenu(QuestMenuArea.GetInstance(), false);
                QuestMenu.GetInstance().SetOpenMenu(QuestMenuMission.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Friend selection before starting a normal quest. It is paired with QuestGvGFriendMenu,
        // which opens the same friend menu with the quest type set to QUEST_GVG instead.
        MyTransDictionary.Add("QuestFriendMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.QUEST_START;
                // The back handler is installed through SetParam here rather than a field. The
                // quest type above is set first, so it is already in place when SetParam runs.
                QuestMenuFriend.GetInstance().SetParam(() =>
                {
                    Instance.Back();
                });

                QuestMenu.GetInstance().SetOpenMenu(QuestMenuFriend.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // GvG variant of the friend menu. Only the QuestMenu type differs from QuestFriendMenu;
        // the same QuestMenuFriend instance and its single back handler are reused.
        MyTransDictionary.Add("QuestGvGFriendMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.QUEST_GVG;
                QuestMenuFriend.GetInstance().SetParam(() =>
                {
                    Instance.Back();
                });

                QuestMenu.GetInstance().SetOpenMenu(QuestMenuFriend.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Quest start confirmation. It shares the QuestMenuConfirmation instance with
        // QuestGvGConfirmationMenu, and the only difference between them is MyGetQuestType.
        MyTransDictionary.Add("QuestConfirmationMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.QUEST_START;
                QuestMenu.GetInstance().SetOpenMenu(QuestMenuConfirmation.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // GvG confirmation: same menu as QuestConfirmationMenu, tagged QUEST_GVG.
        MyTransDictionary.Add("QuestGvGConfirmationMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.QUEST_GVG;
                QuestMenu.GetInstance().SetOpenMenu(QuestMenuConfirmation.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Story start screen. This entry and the following two (mini story and Round1 start) set
        // QUEST_START and select a different starter menu under QuestMenu.
        MyTransDictionary.Add("StartStoryQuestMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.QUEST_START;
                QuestMenu.GetInstance().SetOpenMenu(QuestStartStory.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        MyTransDictionary.Add("StartMiniStoryQuestMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.QUEST_START;
                QuestMenu.GetInstance().SetOpenMenu(QuestStartMiniStory.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        MyTransDictionary.Add("StartRound1Menu", new TRANS_ACTION(
            (obj, trans) =>
            {
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.QUEST_START;
                QuestMenu.GetInstance().SetOpenMenu(QuestStartRound1.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Event quest list. The world map is prepared in event mode and selected silently with
        // false, then the event menu is faded in and selected with true on top of it.
        MyTransDictionary.Add("EventQuestMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.EVENT;

                // EventQuestStarting replaces the DefaultStarting call used by the plain world-map
                // entries, and FastView is forced true whatever the direction flag is.
                QuestMenuWorld.GetInstance().EventQuestStarting();
                MainMenu.GetInstance().hasQuestWorldMap.FastView = true;
                QuestMenu.GetInstance().SetOpenMenu(QuestMenuWorld.GetInstance(), false);

                // A boxed bool payload sets isStartView; a null payload defaults it to true, the
                // same pattern as QuestAreaMenu.
                if (obj != null)
                {
                    QuestMenuEvent.GetInstance().isStartView = (bool)obj;
                }
                else
                {
                    QuestMenuEvent.GetInstance().isStartView = true;
                }
                // FadeIn is started before the event menu is selected and before QuestMenu is
                // opened.
                QuestMenuEvent.GetInstance().FadeIn();
                QuestMenu.GetInstance().SetOpenMenu(QuestMenuEvent.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Hero quest selection with no preset unit. LinkEventID is reset to -1, and the world map
        // is selected with false before the hero menu.
        MyTransDictionary.Add("HeroQuestMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.NONE;

                QuestMenuWorld.GetInstance().HeroQuestStarting();
                MainMenu.GetInstance().hasQuestWorldMap.FastView = true;

                // A -1 here clears any event link left by the Daily, Drop or Story ID entries,
                // which store a real id in the same field.
                QuestMenu.GetInstance().LinkEventID = -1;

                QuestMenu.GetInstance().SetOpenMenu(QuestMenuWorld.GetInstance(), false);

                if (obj != null)
                {
                    QuestMenuSelectHero.GetInstance().IsStartView = (bool)obj;
                }
                else
                {
                    QuestMenuSelectHero.GetInstance().IsStartView = true;
                }

                QuestMenuSelectHero.GetInstance().FadeIn();
                QuestMenu.GetInstance().SetOpenMenu(QuestMenuSelectHero.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Hero quest selection for a given unit. The payload is required and must be a boxed int,
        // because the cast below unboxes it with no null check.
        MyTransDictionary.Add("HeroQuestMenuID", new TRANS_ACTION(
            (obj, trans) =>
            {
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.NONE;

                QuestMenuWorld.GetInstance().HeroQuestStarting();
                MainMenu.GetInstance().hasQuestWorldMap.FastView = true;

                QuestMenu.GetInstance().LinkEventID = -1;

                // Unlike HeroQuestMenu, the world map is selected with true here before the hero
                // menu is selected.
                QuestMenu.GetInstance().SetOpenMenu(QuestMenuWorld.GetInstance(), true);

                // Example: Trans("HeroQuestMenuID", 1005) sets StartUnitID to 1005 and always sets
                // IsStartView to true.
                QuestMenuSelectHero.GetInstance().StartUnitID = (int)obj;
                QuestMenuSelectHero.GetInstance().IsStartView = true;

                QuestMenuSelectHero.GetInstance().FadeIn();
                QuestMenu.GetInstance().SetOpenMenu(QuestMenuSelectHero.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Daily quest list without a linked event. It is paired with DailyQuestMenuID, which
        // stores the given id instead of -1.
        MyTransDictionary.Add("DailyQuestMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.DAILY;
                // The -1 written here is the same value the Hero and Drop entries use when no
                // event is linked.
                QuestMenu.GetInstance().LinkEventID = -1;

                QuestMenu.GetInstance().SetOpenMenu(QuestMenuDailyMission.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Daily quest list linked to an event. The payload must be a boxed int, and a null payload
        // would throw on the unbox.
        MyTransDictionary.Add("DailyQuestMenuID", new TRANS_ACTION(
            (obj, trans) =>
            {
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.DAILY;
                // The payload becomes LinkEventID; for example 12 makes QuestMenu hold 12 instead
                // of -1.
                QuestMenu.GetInstance().LinkEventID = (int)obj;

                QuestMenu.GetInstance().SetOpenMenu(QuestMenuDailyMission.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Drop quest list without a linked event; LinkEventID is reset to -1.
        MyTransDictionary.Add("DropQuestMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.DROP;
                QuestMenu.GetInstance().LinkEventID = -1;

                QuestMenu.GetInstance().SetOpenMenu(QuestMenuDropMission.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Drop quest list with a linked event. The payload must be a boxed int.
        MyTransDictionary.Add("DropQuestMenuID", new TRANS_ACTION(
            (obj, trans) =>
            {
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.DROP;
                QuestMenu.GetInstance().LinkEventID = (int)obj;

                QuestMenu.GetInstance().SetOpenMenu(QuestMenuDropMission.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Story quest list; LinkEventID is cleared to -1 as in the other non-ID list entries.
        MyTransDictionary.Add("StoryQuestMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.STORY;
                QuestMenu.GetInstance().LinkEventID = -1;

                QuestMenu.GetInstance().SetOpenMenu(StoryQuest.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Story quest list with a linked event id taken from a required boxed int payload.
        MyTransDictionary.Add("StoryQuestMenuID", new TRANS_ACTION(
            (obj, trans) =>
            {
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.STORY;
                QuestMenu.GetInstance().LinkEventID = (int)obj;

                QuestMenu.GetInstance().SetOpenMenu(StoryQuest.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Mini-story list. It sets MINISTORY but leaves LinkEventID untouched, unlike the story,
        // daily and drop entries.
        MyTransDictionary.Add("MiniStoryQuestMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.MINISTORY;

                QuestMenu.GetInstance().SetOpenMenu(MiniStoryQuest.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Raid prologue. The quest type is set to RAID before the back handler is installed and
        // the prologue is selected.
        MyTransDictionary.Add("RaidPrologueMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.RAID;
                RaidPrologue.GetInstance().m_ReturnAct = () =>
                {
                    Instance.Back();
                };
                QuestMenu.GetInstance().SetOpenMenu(RaidPrologue.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Raid main screen. A boxed bool payload sets MyBlack; a null payload defaults it to true.
        MyTransDictionary.Add("RaidMainMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.RAID;
                RaidVersus.GetInstance().m_ReturnThis = () =>
                {
                    Instance.Back();
                };

                // Example: a payload of false leaves MyBlack false, while omitting the payload
                // gives true.
                if (obj != null)
                {
                    RaidVersus.GetInstance().MyBlack = (bool)obj;
                }
                else
                {
                    RaidVersus.GetInstance().MyBlack = true;
                }

                QuestMenu.GetInstance().SetOpenMenu(RaidVersus.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Raid boss pop screen. It has no back callback and no payload.
        MyTransDictionary.Add("RaidBossPopMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.RAID;

                QuestMenu.GetInstance().SetOpenMenu(RaidBossPop.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                // This check always returns false, like the QuestRenewMenu and LotoAnimMenu
                // entries.
                return false;
            })
        );
        // Musou mission list under QuestMenu, tagged with quest type MUSOU.
        MyTransDictionary.Add("MusouQuestMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.MUSOU;
                QuestMenu.GetInstance().SetOpenMenu(QuestMenuMusouMission.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Round1 quest list, tagged ROUND1. Compare StartRound1Menu, which opens a different menu
        // with QUEST_START.
        MyTransDictionary.Add("Round1Menu", new TRANS_ACTION(
            (obj, trans) =>
            {
                QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.ROUND1;

                QuestMenu.GetInstance().SetOpenMenu(Round1Quest.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // The guild entries split into two groups by dataContainer.UserBase.clan_id, where -1
        // marks a player with no guild. This group (solo, make, scout, search, search result, wait
        // scout) only opens for players with no guild; otherwise it forwards to GuildTopMenu.
        MyTransDictionary.Add("GuildSoloMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                // Example: with clan_id 7 this call becomes _Trans("GuildTopMenu", obj); with
                // clan_id -1 the solo top is opened.
                if (dataContainer.UserBase.clan_id != -1)
                {
                    // The original payload is passed on unchanged, and this entry opens nothing
                    // itself.
                    Instance._Trans("GuildTopMenu", obj);
                }
                else
                {
                    GuildMenu.GetInstance().SetOpenMenu(GuildMenuSoloTop.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
                }
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Guild creation screen; it redirects to GuildTopMenu if the player already has a guild.
        MyTransDictionary.Add("GuildMakeMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                if (dataContainer.UserBase.clan_id != -1)
                {
                    Instance._Trans("GuildTopMenu", obj);
                }
                else
                {
                    GuildMenu.GetInstance().SetOpenMenu(GuildMenuMakeGuild.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
                }
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Guild scout screen for players with no guild; players in a guild are redirected to the
        // top.
        MyTransDictionary.Add("GuildScoutMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                if (dataContainer.UserBase.clan_id != -1)
                {
                    Instance._Trans("GuildTopMenu", obj);
                }
                else
                {
                    GuildMenu.GetInstance().SetOpenMenu(GuildMenuScoutClan.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
                }
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Guild search screen. The back handler is only installed on the no-guild path, because
        // players in a guild never reach this menu.
        MyTransDictionary.Add("GuildSearchMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                if (dataContainer.UserBase.clan_id != -1)
                {
                    Instance._Trans("GuildTopMenu", obj);
                }
                else
                {
                    // Set inside the else branch so that a redirect to GuildTopMenu leaves this
                    // menu's previous handler as it was.
                    GuildMenuSearchGuild.GetInstance().m_ReturnAction = () =>
                    {
                        Instance.Back();
                    };

                    GuildMenu.GetInstance().SetOpenMenu(GuildMenuSearchGuild.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
                }
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Guild search results. With no guild, the search parameters are copied from an optional
        // GUILD_SEARCH_INFO payload before the results menu is selected.
        MyTransDictionary.Add("GuildSearchResultMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                if (dataContainer.UserBase.clan_id != -1)
                {
                    Instance._Trans("GuildTopMenu", obj);
                }
                else
                {
                    GuildMenuSearchResult.GetInstance().m_ReturnAction = () =>
                    {
                        Instance.Back();
                    };

                    // With a null payload, SearchMode, SearchWord, Plan and AddLimit keep whatever
                    // values the results menu already holds.
                    if (obj != null)
                    {
                        // The four fields are copied one by one into the results menu singleton
                        // before SetOpenMenu.
                        GUILD_SEARCH_INFO search_info = (GUILD_SEARCH_INFO)obj;
                        GuildMenuSearchResult.GetInstance().SearchMode = search_info.MyMode;
                        GuildMenuSearchResult.GetInstance().SearchWord = search_info.MyWord;
                        GuildMenuSearchResult.GetInstance().Plan = search_info.MyPlan;
                        GuildMenuSearchResult.GetInstance().AddLimit = search_info.MyLimit;
                    }

                    GuildMenu.GetInstance().SetOpenMenu(GuildMenuSearchResult.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
                }
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Screen for players without a guild who have pending scouts; it redirects to the top when
        // in a guild.
        MyTransDictionary.Add("GuildWaitScoutMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                if (dataContainer.UserBase.clan_id != -1)
                {
                    Instance._Trans("GuildTopMenu", obj);
                }
                else
                {
                    GuildMenu.GetInstance().SetOpenMenu(GuildMenuWaitScout.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
                }
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Guild top, the target of every redirect in the no-guild group. It forwards to
        // GuildSoloMenu when clan_id is -1, so the two entries point at each other on opposite
        // conditions.
        MyTransDictionary.Add("GuildTopMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                // Because GuildSoloMenu forwards here only when clan_id != -1 and this entry
                // forwards there only when clan_id == -1, a single call ends at exactly one opened
                // menu as long as clan_id does not change between the two lookups.
                if (dataContainer.UserBase.clan_id != -1)
                {
                    GuildMenu.GetInstance().SetOpenMenu(GuildMenuTop.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
                }
                else
                {
                    // Players with no guild are sent to the solo top along with the same payload.
                    Instance._Trans("GuildSoloMenu", obj);
                }
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // The guild-only group starts here (battle, schedule, scout to user, facility, own emblem,
        // member, recruit, setting). Each of these forwards to GuildSoloMenu when clan_id is -1.
        MyTransDictionary.Add("GuildBattleMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                if (dataContainer.UserBase.clan_id != -1)
                {
                    GuildMenu.GetInstance().SetOpenMenu(GuildMenuBattle.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
                }
                else
                {
                    Instance._Trans("GuildSoloMenu", obj);
                }
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Guild schedule. It has two gates: the player must be in a guild, and GvgInfo must exist
        // with its first join flag equal to 1; otherwise it falls back to the top or solo screen.
        MyTransDictionary.Add("GuildScheduleMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                if (dataContainer.UserBase.clan_id != -1)
                {
                    // The null test is checked first, so a missing GvgInfo goes to GuildTopMenu
                    // without reading gvg_join_flag. Only gvg_join_flag[0] is tested, and only the
                    // value 1 passes.
                    if (dataContainer.GvgInfo != null && dataContainer.GvgInfo.gvg_join_flag[0] == 1)
                    {
                        if (obj != null)
                        {
                            // An optional boxed int payload selects CurrentMap; a null payload
                            // keeps the map the schedule menu already had.
                            GuildMenuSchedule.GetInstance().CurrentMap = (int)obj;
                        }

                        GuildMenu.GetInstance().SetOpenMenu(GuildMenuSchedule.GetInstance(), true);
                        MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
                    }
                    else
                    {
                        // In a guild but not joined: the payload is still forwarded, so
                        // GuildTopMenu receives the map number it does not read.
                        Instance._Trans("GuildTopMenu", obj);
                    }
                }
                else
                {
                    Instance._Trans("GuildSoloMenu", obj);
                }
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Guild scout-to-user screen; it forwards to the solo top when the player has no guild.
        MyTransDictionary.Add("GuildScoutToUserMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                if (dataContainer.UserBase.clan_id != -1)
                {
                    GuildMenu.GetInstance().SetOpenMenu(GuildMenuClanScoutToUser.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
                }
                else
                {
                    Instance._Trans("GuildSoloMenu", obj);
                }
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Guild facility screen, limited to players in a guild.
        MyTransDictionary.Add("GuildFacilityMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                if (dataContainer.UserBase.clan_id != -1)
                {
                    GuildMenu.GetInstance().SetOpenMenu(GuildMenuFacility.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
                }
                else
                {
                    Instance._Trans("GuildSoloMenu", obj);
                }
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Emblem of the player's own guild. The guild id comes from UserBase.clan_id rather than
        // the payload, and ChangeUserList is set true.
        MyTransDictionary.Add("MyGuildEmblemMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                if (dataContainer.UserBase.clan_id != -1)
                {
                    GuildMenuGuildEmblem.GetInstance().m_Return_act = () =>
                    {
                        Instance.Back();
                    };

                    // Here clan_id is known not to be -1, because of the enclosing test.
                    GuildMenuGuildEmblem.GetInstance().GuildID = dataContainer.UserBase.clan_id;
                    GuildMenuGuildEmblem.GetInstance().ChangeUserList = true;

                    GuildMenu.GetInstance().SetOpenMenu(GuildMenuGuildEmblem.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
                }
                else
                {
                    Instance._Trans("GuildSoloMenu", obj);
                }
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Emblem of an arbitrary guild. It has no clan_id gate, and the payload must be a boxed
        // long guild id; ChangeUserList is false, the opposite of MyGuildEmblemMenu.
        MyTransDictionary.Add("GuildEmblemMenuID", new TRANS_ACTION(
            (obj, trans) =>
            {
                GuildMenuGuildEmblem.GetInstance().m_Return_act = () =>
                {
                    Instance.Back();
                };

                // Example: a payload of 300L shows guild 300; passing an int such as 300 throws
                // InvalidCastException when unboxed as long.
                GuildMenuGuildEmblem.GetInstance().GuildID = (long)obj;
                GuildMenuGuildEmblem.GetInstance().ChangeUserList = false;

                GuildMenu.GetInstance().SetOpenMenu(GuildMenuGuildEmblem.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Own guild member list, with a back handler, limited to players in a guild.
        MyTransDictionary.Add("GuildMemberMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                if (dataContainer.UserBase.clan_id != -1)
                {
                    GuildMenuMember.GetInstance().m_ReturnAct = () =>
                    {
                        Instance.Back();
                    };

                    GuildMenu.GetInstance().SetOpenMenu(GuildMenuMember.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
                }
                else
                {
                    Instance._Trans("GuildSoloMenu", obj);
                }
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Guild recruit screen, limited to players in a guild.
        MyTransDictionary.Add("GuildRecruitUserMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                if (dataContainer.UserBase.clan_id != -1)
                {
                    GuildMenu.GetInstance().SetOpenMenu(GuildMenuRecruitUser.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
                }
                else
                {
                    Instance._Trans("GuildSoloMenu", obj);
                }
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Guild setting screen, limited to players in a guild.
        MyTransDictionary.Add("GuildSettingMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                if (dataContainer.UserBase.clan_id != -1)
                {
                    GuildMenu.GetInstance().SetOpenMenu(GuildMenuSetting.GetInstance(), true);
                    MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
                }
                else
                {
                    Instance._Trans("GuildSoloMenu", obj);
                }
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Member list of another guild. It is reachable without a guild and requires a boxed long
        // guild id payload.
        MyTransDictionary.Add("OtherGuildMemberMenuID", new TRANS_ACTION(
            (obj, trans) =>
            {
                OtherGuildMemberMenu.GetInstance().m_ReturnAct = () =>
                {
                    Instance.Back();
                };

                // The id is unboxed as long before SetOpenMenu, so a missing or int payload throws
                // before anything is opened.
                OtherGuildMemberMenu.GetInstance().GuildID = (long)obj;

                GuildMenu.GetInstance().SetOpenMenu(OtherGuildMemberMenu.GetInstance(), true);

                MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Party summary. The card-list flag depends on direction: forward arrival uses the
        // payload, or true when there is none, while the other direction forces false.
        MyTransDictionary.Add("PartySummaryMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                PartyMenu.GetInstance().SetOpenMenu(PartyMenuSummary.GetInstance(), true);

                // Example: a forward arrival with null sets isSetCardList true, a forward arrival
                // with false sets it false, and a return always sets it false whatever the
                // payload.
                if (trans)
                {
                    if (obj != null)
                    {
                        PartyMenuSummary.GetInstance().isSetCardList = (bool)obj;
                    }
                    else
                    {
                        PartyMenuSummary.GetInstance().isSetCardList = true;
                    }
                }
                else
                {
                    // The sub-menu was already selected above, so this flag is written after
                    // SetOpenMenu and before OpenManager.
                    PartyMenuSummary.GetInstance().isSetCardList = false;
                }
                MainMenu.GetInstance().OpenManager(PartyMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Evolution screen for one card. The payload must be a boxed long user card id.
        MyTransDictionary.Add("PartyEvolutionMenuID", new TRANS_ACTION(
            (obj, trans) =>
            {
                // The card id is written before the menu is selected, so it is in place when
                // PartyMenu opens it.
                EvolutionMember.GetInstance().UserCardId = (long)obj;
                PartyMenu.GetInstance().SetOpenMenu(EvolutionMember.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(PartyMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Deck selection. The deck index is only written on forward arrival; on return, the
        // previously set TopDeckIndex is kept.
        MyTransDictionary.Add("PartyFormationMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                PartyMenuSelectParty.GetInstance().m_ReturnAct = () =>
                {
                    Instance.Back();
                };

                // Forward arrival: a boxed int payload picks the deck, and null falls back to
                // dataContainer.QuestActiveDeckID.
                if (trans)
                {
                    if (obj != null)
                    {
                        PartyMenuSelectParty.GetInstance().TopDeckIndex = (int)obj;
                    }
                    else
                    {
                        // Example: with QuestActiveDeckID 2 and no payload, the selector starts at
                        // deck 2.
                        PartyMenuSelectParty.GetInstance().TopDeckIndex = dataContainer.QuestActiveDeckID;
                    }
                }
                PartyMenu.GetInstance().SetOpenMenu(PartyMenuSelectParty.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(PartyMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Member selection. The menu is selected first, then deck and member indexes are copied
        // from an optional PARTY_SELECT_INFO payload, and finally the list reset flag is set from
        // the direction.
        MyTransDictionary.Add("PartySelectMemberMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                PartyMenu.GetInstance().SetOpenMenu(PartyMenuSelectPartyMember.GetInstance(), true);

                // A null payload keeps the previous SelectDeckIndex and SelectMemberIndex.
                if (obj != null)
                {
                    PARTY_SELECT_INFO select_info = (PARTY_SELECT_INFO)obj;
                    PartyMenuSelectPartyMember.GetInstance().SelectDeckIndex = select_info.MyDeckIndex;
                    PartyMenuSelectPartyMember.GetInstance().SelectMemberIndex = select_info.MyMemberIndex;
                }

                // isResetListPosition simply mirrors trans: forward arrival resets the list
                // position, and a return keeps it.
                if (trans)
                {
                    PartyMenuSelectPartyMember.GetInstance().isResetListPosition = true;
                }
                else
                {
                    PartyMenuSelectPartyMember.GetInstance().isResetListPosition = false;
                }
                MainMenu.GetInstance().OpenManager(PartyMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Power-up screen for one card. The back handler is set first, then the required boxed
        // long card id, then the selection.
        MyTransDictionary.Add("UnitPowerUpMenuID", new TRANS_ACTION(
            (obj, trans) =>
            {
                PowerUpMenu.GetInstance().ReturnAction = () =>
                {
                    Instance.Back();
                };

                PowerUpMenu.GetInstance().UserCardId = (long)obj;
                PartyMenu.GetInstance().SetOpenMenu(PowerUpMenu.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(PartyMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Evolution member picker. It uses the same direction and payload rule for isSetCardList
        // as PartySummaryMenu.
        MyTransDictionary.Add("PartyEvolutionMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                PartyMenu.GetInstance().SetOpenMenu(SelectEvolutionMember.GetInstance(), true);
                if (trans)
                {
                    if (obj != null)
                    {
                        SelectEvolutionMember.GetInstance().isSetCardList = (bool)obj;
                    }
                    else
                    {
                        SelectEvolutionMember.GetInstance().isSetCardList = true;
                    }
                }
                else
                {
                    SelectEvolutionMember.GetInstance().isSetCardList = false;
                }
                MainMenu.GetInstance().OpenManager(PartyMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Power-up member picker, with the same isSetCardList rule as PartySummaryMenu.
        MyTransDictionary.Add("PartyPowerUpMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                PartyMenu.GetInstance().SetOpenMenu(SelectPowerUpMember.GetInstance(), true);
                if (trans)
                {
                    if (obj != null)
                    {
                        SelectPowerUpMember.GetInstance().isSetCardList = (bool)obj;
                    }
                    else
                    {
                        SelectPowerUpMember.GetInstance().isSetCardList = true;
                    }
                }
                else
                {
                    SelectPowerUpMember.GetInstance().isSetCardList = false;
                }
                MainMenu.GetInstance().OpenManager(PartyMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Sale picker, with the same isSetCardList rule as PartySummaryMenu.
        MyTransDictionary.Add("PartySaleMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                PartyMenu.GetInstance().SetOpenMenu(SelectSaleManager.GetInstance(), true);
                if (trans)
                {
                    if (obj != null)
                    {
                        SelectSaleManager.GetInstance().isSetCardList = (bool)obj;
                    }
                    else
                    {
                        SelectSaleManager.GetInstance().isSetCardList = true;
                    }
                }
                else
                {
                    SelectSaleManager.GetInstance().isSetCardList = false;
                }
                MainMenu.GetInstance().OpenManager(PartyMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Target-card picker for an item. The payload is a required boxed int item id, and the
        // list position is always reset, whatever the direction.
        MyTransDictionary.Add("SelectTargetCardMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                // Unboxed as int, so the caller must pass an int-typed value.
                OtherMenuSelectTargetCard.GetInstance().UseItemID = (int)obj;
                OtherMenuSelectTargetCard.GetInstance().isResetListPosition = true;

                PartyMenu.GetInstance().SetOpenMenu(OtherMenuSelectTargetCard.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(PartyMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // The Loto entries come in pairs: the plain code passes -1 as the id to the static
        // SetFirstMenu, and the ID code passes a required boxed int from the payload. LotoMenu
        // itself is then opened with OpenManager.
        MyTransDictionary.Add("LotoMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                // NON with -1 is used for the generic entry; SetFirstMenu is static and called
                // before the manager is opened.
                LotoMenu.SetFirstMenu(LotoMenu.Type.NON, -1);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Loto entry driven by a LOTO_INFO payload, whose MyType and MyID go straight into
        // SetFirstMenu.
        MyTransDictionary.Add("LotoMenuID", new TRANS_ACTION(
            (obj, trans) =>
            {
                // The payload is cast with no null check, so this code expects a LOTO_INFO
                // payload.
                LOTO_INFO info = (LOTO_INFO)obj;
                LotoMenu.SetFirstMenu(info.MyType, info.MyID);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Trade screen. It reuses LotoMenu with type TICKET and no id.
        MyTransDictionary.Add("TradeMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                LotoMenu.SetFirstMenu(LotoMenu.Type.TICKET, -1);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Product list for a gacha. It lives under OtherMenu rather than LotoMenu, and takes a
        // required boxed int list id.
        MyTransDictionary.Add("LotoProductListMenuID", new TRANS_ACTION(
            (obj, trans) =>
            {
                LotoMenuProductList.GetInstance().m_ReturnAction = () =>
                {
                    Instance.Back();
                };

                // The back handler is set before the id, and both are set before SetOpenMenu.
                LotoMenuProductList.GetInstance().GachaListID = (int)obj;

                OtherMenu.GetInstance().SetOpenMenu(LotoMenuProductList.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Draw animation. It marks LotoMenu's list for renewal, passes the optional LOTO_ANIM_INFO
        // fields to SetParam, and opens LotoMenu through MainMenu.OpenMenu instead of OpenManager.
        MyTransDictionary.Add("LotoAnimMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                // MyListRenew is set on every arrival, even when the payload is null.
                LotoMenu.GetInstance().MyListRenew = true;
                if (obj != null)
                {
                    LOTO_ANIM_INFO anim_info = (LOTO_ANIM_INFO)obj;
                    // All five animation parameters are passed in one call. With a null payload,
                    // SetParam is skipped and the menu keeps its last parameters.
                    LotoAnimMenu.GetInstance().SetParam(anim_info.MyReturnAct, anim_info.MyResultType, anim_info.MyStoneType, anim_info.MyTopRarity, anim_info.MyRetry);
                }

                LotoMenu.GetInstance().SetOpenMenu(LotoAnimMenu.GetInstance(), true);
                // OpenMenu is used here, as in LotoResultListMenu and LotoUnitStatusParam; every
                // other non-chat entry uses OpenManager.
                MainMenu.GetInstance().OpenMenu(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                // A constant false, shared with QuestRenewMenu and RaidBossPopMenu.
                return false;
            })
        );
        // Draw result list. ResetListPosition runs first, then the optional LOTO_RESULTLIST_INFO
        // sets ListType and Retry; ScratchBeforeAnim is switched to ScratchAfterAnim when arriving
        // by return.
        MyTransDictionary.Add("LotoResultListMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                LotoMenuResultList.GetInstance().ReturnAction = () =>
                {
                    Instance.Back();
                };
                // The reset happens before the payload is read, and on every arrival in both
                // directions.
                LotoMenuResultList.GetInstance().ResetListPosition();

                if (obj != null)
                {
                    //再度アニメ再生へ
                    LOTO_RESULTLIST_INFO stInfo = (LOTO_RESULTLIST_INFO)obj;

                    //最終再生後に再生してるので、戻る際のみ再度遷移する
                    if (trans == false && stInfo.MyListType == LotoMenuResultList.ResultType.ScratchBeforeAnim)
                    {
                        // Example: returning here with ScratchBeforeAnim makes the list use
                        // ScratchAfterAnim, while forward arrival applies ScratchBeforeAnim
                        // unchanged.
                        stInfo.MyListType = LotoMenuResultList.ResultType.ScratchAfterAnim;
                    }

                    LotoMenuResultList.GetInstance().ListType = stInfo.MyListType;
                    LotoMenuResultList.GetInstance().Retry = stInfo.MyRetryAction;
                }

                LotoMenu.GetInstance().SetOpenMenu(LotoMenuResultList.GetInstance(), true);
                MainMenu.GetInstance().OpenMenu(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (node) =>
            {
                // The check takes the node's Value and tests three conditions in a fixed order,
                // and the first matching rule decides the result.
                var pass_data = node.Value;
                // Rule one: a node for the animation or the result list itself gives false, before
                // LastTransCode is even consulted.
                if (pass_data.MyTransCode == "LotoAnimMenu" ||
                    pass_data.MyTransCode == "LotoResultListMenu")
                {
                    return false;
                }

                // Rule two: if the last transition was the Loto unit status screen, any other node
                // gives true.
                if (Instance.LastTransCode == "LotoUnitStatusParam")
                {
                    return true;
                }

                // Rule three: a chat code gives true only while LotoMenu's GameObject is active,
                // and any other code gives false.
                switch (node.Value.MyTransCode)
                {
                    case "ChatMenu":
                    case "GuildChatMenu":
                    case "GuildHelpChatMenu":
                    case "GuildBattleLogMenu":
                    case "ChatRoomMenu":
                    case "ChatRoomListMenu":
                    case "ChatRoomCreateMenu":
                        // activeSelf is Unity's local active flag for that GameObject, read
                        // through LotoMenu.hasInstance.
                        if (LotoMenu.hasInstance.gameObject.activeSelf)
                        {
                            return true;
                        }
                        break;

                    default:
                        break;
                }
                // Any code other than the seven chat codes ends here with false, as does a chat
                // code while LotoMenu is inactive.
                return false;
            })
        );
        // Unit status shown inside LotoMenu. It applies the optional UNIT_STATUS_INFO the same way
        // as UnitStatusParam, but selects the menu under LotoMenu and opens it with OpenMenu.
        MyTransDictionary.Add("LotoUnitStatusParam", new TRANS_ACTION(
            (obj, trans) =>
            {
                if (obj != null)
                {
                    UNIT_STATUS_INFO stInfo = (UNIT_STATUS_INFO)obj;
                    UnitStatusParam.GetInstance().SetParam(stInfo.MyType, stInfo.MyIndex, stInfo.MyRet);
                    // m_DummyUser is copied only when a payload is present; with null, SetParam
                    // and this assignment are both skipped.
                    UnitStatusParam.GetInstance().m_DummyUser = stInfo.MyDummy;
                }

                LotoMenu.GetInstance().SetOpenMenu(UnitStatusParam.GetInstance(), true);
                // Opened under LotoMenu, unlike the UnitStatusParam entry, which places the same
                // singleton under OtherMenu.
                MainMenu.GetInstance().OpenMenu(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (node) =>
            {
                // Uses the same chat rule as rule three of LotoResultListMenu: true only for the
                // seven chat codes while LotoMenu's GameObject is active, and false otherwise.
                switch (node.Value.MyTransCode)
                {
                    case "ChatMenu":
                    case "GuildChatMenu":
                    case "GuildHelpChatMenu":
                    case "GuildBattleLogMenu":
                    case "ChatRoomMenu":
                    case "ChatRoomListMenu":
                    case "ChatRoomCreateMenu":
                        if (LotoMenu.hasInstance.gameObject.activeSelf)
                        {
                            return true;
                        }
                        break;

                    default:
                        break;
                }
                return false;
            })
        );
        // Beginner step-up gacha with no preset id.
        MyTransDictionary.Add("BeginnerSULotoMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                LotoMenu.SetFirstMenu(LotoMenu.Type.BEGINNER_SU, -1);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Beginner step-up gacha starting on the gacha whose id is a required boxed int payload.
        MyTransDictionary.Add("BeginnerSULotoMenuID", new TRANS_ACTION(
            (obj, trans) =>
            {
                // Example: a payload of 8 calls SetFirstMenu(BEGINNER_SU, 8); the plain code
                // passes -1 instead.
                LotoMenu.SetFirstMenu(LotoMenu.Type.BEGINNER_SU, (int)obj);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Limited gacha pair (plain and ID); the pattern is the same as the other Loto pairs.
        MyTransDictionary.Add("LimitLotoMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                LotoMenu.SetFirstMenu(LotoMenu.Type.LIMIT, -1);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        MyTransDictionary.Add("LimitLotoMenuID", new TRANS_ACTION(
            (obj, trans) =>
            {
                LotoMenu.SetFirstMenu(LotoMenu.Type.LIMIT, (int)obj);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Friend gacha pair.
        MyTransDictionary.Add("FriendLotoMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                LotoMenu.SetFirstMenu(LotoMenu.Type.FRIEND, -1);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        MyTransDictionary.Add("FriendLotoMenuID", new TRANS_ACTION(
            (obj, trans) =>
            {
                LotoMenu.SetFirstMenu(LotoMenu.Type.FRIEND, (int)obj);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Rare gacha pair.
        MyTransDictionary.Add("RareLotoMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                LotoMenu.SetFirstMenu(LotoMenu.Type.RARE, -1);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        MyTransDictionary.Add("RareLotoMenuID", new TRANS_ACTION(
            (obj, trans) =>
            {
                LotoMenu.SetFirstMenu(LotoMenu.Type.RARE, (int)obj);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Medal gacha. This type has only the plain entry with -1 and no ID variant.
        MyTransDictionary.Add("MedalLotoMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                LotoMenu.SetFirstMenu(LotoMenu.Type.MEDAL, -1);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Event gacha pair.
        MyTransDictionary.Add("EventLotoMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                LotoMenu.SetFirstMenu(LotoMenu.Type.EVENT, -1);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        MyTransDictionary.Add("EventLotoMenuID", new TRANS_ACTION(
            (obj, trans) =>
            {
                LotoMenu.SetFirstMenu(LotoMenu.Type.EVENT, (int)obj);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Killer gacha pair.
        MyTransDictionary.Add("KillerLotoMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                LotoMenu.SetFirstMenu(LotoMenu.Type.KILLER, -1);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        MyTransDictionary.Add("KillerLotoMenuID", new TRANS_ACTION(
            (obj, trans) =>
            {
                LotoMenu.SetFirstMenu(LotoMenu.Type.KILLER, (int)obj);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Army gacha pair; see ArmyLotoMenuTrans for selecting the army sub-menu directly.
        MyTransDictionary.Add("ArmyLotoMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                LotoMenu.SetFirstMenu(LotoMenu.Type.ARMY, -1);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        MyTransDictionary.Add("ArmyLotoMenuID", new TRANS_ACTION(
            (obj, trans) =>
            {
                LotoMenu.SetFirstMenu(LotoMenu.Type.ARMY, (int)obj);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Opens the army gacha menu under LotoMenu. An optional LOTO_ARMY_INFO sets StartArmyType
        // on the instance returned for MyID.
        MyTransDictionary.Add("ArmyLotoMenuTrans", new TRANS_ACTION(
            (obj, trans) =>
            {
                if (obj != null)
                {
                    LOTO_ARMY_INFO stInfo = (LOTO_ARMY_INFO)obj;
                    // This uses the GetInstance overload that takes MyID, while SetOpenMenu below
                    // uses the parameterless GetInstance.
                    LotoMenuArmy.GetInstance(stInfo.MyID).StartArmyType = stInfo.MyType;
                }

                // The army menu is selected directly with SetOpenMenu, not through the static
                // SetFirstMenu used by the other Loto entries.
                LotoMenu.GetInstance().SetOpenMenu(LotoMenuArmy.GetInstance(), true);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Element gacha pair.
        MyTransDictionary.Add("ElementLotoMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                LotoMenu.SetFirstMenu(LotoMenu.Type.ELEMENT, -1);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        MyTransDictionary.Add("ElementLotoMenuID", new TRANS_ACTION(
            (obj, trans) =>
            {
                LotoMenu.SetFirstMenu(LotoMenu.Type.ELEMENT, (int)obj);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Scratch gacha pair.
        MyTransDictionary.Add("ScratchLotoMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                LotoMenu.SetFirstMenu(LotoMenu.Type.SCRATCH, -1);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        MyTransDictionary.Add("ScratchLotoMenuID", new TRANS_ACTION(
            (obj, trans) =>
            {
                LotoMenu.SetFirstMenu(LotoMenu.Type.SCRATCH, (int)obj);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Only reopens LotoMenu as a manager, with no SetFirstMenu or SetOpenMenu call, so
        // LotoMenu keeps its current first menu and child selection.
        MyTransDictionary.Add("LotoScratchAnimMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Scratch card screen. It is placed under OtherMenu, not LotoMenu.
        MyTransDictionary.Add("LotoScratchCardMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                OtherMenu.GetInstance().SetOpenMenu(ScratchCardMenu.GetInstance(), true);

                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Step-up gacha pair.
        MyTransDictionary.Add("StepUpLotoMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                LotoMenu.SetFirstMenu(LotoMenu.Type.STEPUP, -1);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        MyTransDictionary.Add("StepUpLotoMenuID", new TRANS_ACTION(
            (obj, trans) =>
            {
                LotoMenu.SetFirstMenu(LotoMenu.Type.STEPUP, (int)obj);

                MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // The OtherMenu group starts here. Each entry selects one child under OtherMenu and opens
        // OtherMenu, and some of them also set a back handler or list reset first.
        MyTransDictionary.Add("OtherTopMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                OtherMenu.GetInstance().SetOpenMenu(OtherMenuTop.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Item list. The list position is reset on every arrival, whatever the direction.
        MyTransDictionary.Add("ItemMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                // The field name is used as spelled, IsListPositonReset.
                OtherMenuItem.GetInstance().IsListPositonReset = true;
                OtherMenu.GetInstance().SetOpenMenu(OtherMenuItem.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Artifact screen, with a back handler set on each open.
        MyTransDictionary.Add("ArtifactMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                ArtifactMenu.GetInstance().ReturnAction = () =>
                {
                    Instance.Back();
                };
                OtherMenu.GetInstance().SetOpenMenu(ArtifactMenu.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Rule screen. The back handler is passed through SetReturnAct rather than assigned to a
        // field.
        MyTransDictionary.Add("RuleMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                OtherMenuRule.GetInstance().SetReturnAct(() =>
                {
                    Instance.Back();
                });
                OtherMenu.GetInstance().SetOpenMenu(OtherMenuRule.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        MyTransDictionary.Add("CardListMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                OtherMenu.GetInstance().SetOpenMenu(OtherMenuCardList.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        MyTransDictionary.Add("DownloadMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                OtherMenu.GetInstance().SetOpenMenu(OtherMenuDownload.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        MyTransDictionary.Add("HowToPlayMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                OtherMenu.GetInstance().SetOpenMenu(OtherMenuHowToPlay.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Own profile. The handler here only calls Back, unlike GvGRankingMyProfile, which
        // installs a handler on the same menu that also restores GuildMenuTop's callback;
        // whichever entry ran last owns the field.
        MyTransDictionary.Add("MyProfileMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                OtherMenuProfile.GetInstance().m_ReturnAct = () =>
                {
                    Instance.Back();
                };
                OtherMenu.GetInstance().SetOpenMenu(OtherMenuProfile.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Block list. It sets the back handler and list reset before selection.
        MyTransDictionary.Add("BlockListMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                OtherMenuProfileBlockList.GetInstance().ReturnAction = () =>
                {
                    Instance.Back();
                };
                OtherMenuProfileBlockList.GetInstance().ResetListPosition = true;
                OtherMenu.GetInstance().SetOpenMenu(OtherMenuProfileBlockList.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Favourites list, with the same set-up as the block list.
        MyTransDictionary.Add("FavListMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                OtherMenuProfileFavList.GetInstance().ReturnAction = () =>
                {
                    Instance.Back();
                };
                OtherMenuProfileFavList.GetInstance().ResetListPosition = true;
                OtherMenu.GetInstance().SetOpenMenu(OtherMenuProfileFavList.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Another player's profile. The payload must be a boxed long user id, and the check below
        // looks at the previous log entry.
        MyTransDictionary.Add("OtherProfileMenuID", new TRANS_ACTION(
            (obj, trans) =>
            {
                FriendProfile.GetInstance().m_ReturnAct = () =>
                {
                    Instance.Back();
                };

                // The user id is unboxed as long, so an int payload throws here.
                FriendProfile.GetInstance().m_UserID = (long)obj;
                OtherMenu.GetInstance().SetOpenMenu(FriendProfile.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (node) =>
            {
                // Compares this node with node.Previous and returns false when both have the same
                // code and the same user id, unboxing both objects as long. Example: previous
                // (OtherProfileMenuID, 42L) and current (OtherProfileMenuID, 42L) give false,
                // while 43L gives true.
                if (node.Previous.Value.MyTransCode == node.Value.MyTransCode &&
                    (long)node.Previous.Value.MyTransObject == (long)node.Value.MyTransObject)
                {
                    return false;
                }

                // Different codes or different ids give true.
                return true;
            })
        );
        // Story archive with no start mode set, so OtherMenuStory keeps whatever IsStartMode the
        // View entries last gave it.
        MyTransDictionary.Add("StoryMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                OtherMenu.GetInstance().SetOpenMenu(OtherMenuStory.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Story archive forced to MainStory; EventViewMenu is the same with EventStory.
        MyTransDictionary.Add("StoryViewMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                // The mode is written before selection, so the menu opens in that mode.
                OtherMenuStory.GetInstance().IsStartMode = OtherMenuStory.ViewMode.MainStory;
                OtherMenu.GetInstance().SetOpenMenu(OtherMenuStory.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        MyTransDictionary.Add("EventViewMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                OtherMenuStory.GetInstance().IsStartMode = OtherMenuStory.ViewMode.EventStory;
                OtherMenu.GetInstance().SetOpenMenu(OtherMenuStory.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Serial code entry screen.
        MyTransDictionary.Add("SerialCodeMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                OtherMenu.GetInstance().SetOpenMenu(OtherMenuSerialCode.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Settings screen.
        MyTransDictionary.Add("SettingMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                OtherMenu.GetInstance().SetOpenMenu(OtherMenuSetting.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // The friend entries (friend top, consent, ID search, list, request) each select their own
        // OtherMenu child.
        MyTransDictionary.Add("FriendMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                OtherMenu.GetInstance().SetOpenMenu(OtherMenuFriend.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Friend consent screen, with a back handler set through m_ReturnAct.
        MyTransDictionary.Add("FriendConsentMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                OtherMenuFriendConsent.GetInstance().m_ReturnAct = () =>
                {
                    Instance.Back();
                };
                OtherMenu.GetInstance().SetOpenMenu(OtherMenuFriendConsent.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        MyTransDictionary.Add("FriendIDSearchMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                OtherMenu.GetInstance().SetOpenMenu(OtherMenuFriendIDSearch.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        MyTransDictionary.Add("FriendListMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                OtherMenu.GetInstance().SetOpenMenu(OtherMenuFriendList.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Friend request list. The list position is reset on every arrival.
        MyTransDictionary.Add("FriendRequestMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                OtherMenuFriendRequest.GetInstance().ResetListPosition = true;
                OtherMenu.GetInstance().SetOpenMenu(OtherMenuFriendRequest.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Shop. The back handler is passed through SetReturnAct before selection.
        MyTransDictionary.Add("ShopMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                ShopMenu.GetInstance().SetReturnAct(() =>
                {
                    Instance.Back();
                });
                OtherMenu.GetInstance().SetOpenMenu(ShopMenu.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Badge view for a card. The payload is cast to UserDetailCardContainer and stored as
        // m_CardData before selection.
        MyTransDictionary.Add("UnitStatusBadge", new TRANS_ACTION(
            (obj, trans) =>
            {
                // An as-is cast, so a payload of any other type throws InvalidCastException.
                UnitStatusBadge.GetInstance().m_CardData = (UserDetailCardContainer)obj;
                OtherMenu.GetInstance().SetOpenMenu(UnitStatusBadge.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // Unit status under OtherMenu. An optional UNIT_STATUS_INFO passes type, index and return
        // data to SetParam and sets the dummy-user flag; a null payload keeps the previous
        // parameters.
        MyTransDictionary.Add("UnitStatusParam", new TRANS_ACTION(
            (obj, trans) =>
            {
                if (obj != null)
                {
                    UNIT_STATUS_INFO stInfo = (UNIT_STATUS_INFO)obj;
                    UnitStatusParam.GetInstance().SetParam(stInfo.MyType, stInfo.MyIndex, stInfo.MyRet);
                    UnitStatusParam.GetInstance().m_DummyUser = stInfo.MyDummy;
                }

                OtherMenu.GetInstance().SetOpenMenu(UnitStatusParam.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );
        // The chat entries differ from all the others. They add ChatMenu with AddManager instead
        // of replacing the current manager, and they are the only entries whose close action does
        // anything: it removes ChatMenu again with SubManager.
        MyTransDictionary.Add("ChatMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                ChatMenu.GetInstance().SetOpenMenu(ChatMenu.CHAT_TYPE.NONE);
                // AddManager, paired with SubManager in the close action, rather than the
                // OpenManager used elsewhere.
                MainMenu.GetInstance().AddManager(ChatMenu.GetInstance());
            },
            (obj) =>
            {
                // Undoes the AddManager above. Each chat code registers its own copy of this close
                // action.
                MainMenu.GetInstance().SubManager(ChatMenu.GetInstance());
            },
            (obj) =>
            {
                // Every chat entry uses this same check: any of the seven chat codes gives false
                // and any other code gives true. The list is the same one that LotoResultListMenu
                // and LotoUnitStatusParam test.
                switch (obj.Value.MyTransCode)
                {
                    case "ChatMenu":
                    case "GuildChatMenu":
                    case "GuildHelpChatMenu":
                    case "GuildBattleLogMenu":
                    case "ChatRoomMenu":
                    case "ChatRoomListMenu":
                    case "ChatRoomCreateMenu":
                        return false;
                    default:
                        break;
                }
                return true;
            })
        );
        // Guild log chat. It sets Global.MainChatMenuTab to 0 before opening; the following
        // entries use 1 to 4 for help, battle log, room log and room list.
        MyTransDictionary.Add("GuildChatMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                // ChatMenu and ChatRoomCreateMenu leave MainChatMenuTab unchanged, so after them
                // it still holds the last tab set by another chat code.
                Global.MainChatMenuTab = 0;
                ChatMenu.GetInstance().SetOpenMenu(ChatMenu.CHAT_TYPE.GUILD_LOG);
                MainMenu.GetInstance().AddManager(ChatMenu.GetInstance());
            },
            (obj) =>
            {
                MainMenu.GetInstance().SubManager(ChatMenu.GetInstance());
            },
            (obj) =>
            {
                switch (obj.Value.MyTransCode)
                {
                    case "ChatMenu":
                    case "GuildChatMenu":
                    case "GuildHelpChatMenu":
                    case "GuildBattleLogMenu":
                    case "ChatRoomMenu":
                    case "ChatRoomListMenu":
                    case "ChatRoomCreateMenu":
                        return false;
                    default:
                        break;
                }
                return true;
            })
        );
        // Guild help chat, tab 1.
        MyTransDictionary.Add("GuildHelpChatMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                Global.MainChatMenuTab = 1;
                ChatMenu.GetInstance().SetOpenMenu(ChatMenu.CHAT_TYPE.GUILD_HELP);
                MainMenu.GetInstance().AddManager(ChatMenu.GetInstance());
            },
            (obj) =>
            {
                MainMenu.GetInstance().SubManager(ChatMenu.GetInstance());
            },
            (obj) =>
            {
                switch (obj.Value.MyTransCode)
                {
                    case "ChatMenu":
                    case "GuildChatMenu":
                    case "GuildHelpChatMenu":
                    case "GuildBattleLogMenu":
                    case "ChatRoomMenu":
                    case "ChatRoomListMenu":
                    case "ChatRoomCreateMenu":
                        return false;
                    default:
                        break;
                }
                return true;
            })
        );
        // Guild battle log, tab 2.
        MyTransDictionary.Add("GuildBattleLogMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                Global.MainChatMenuTab = 2;
                ChatMenu.GetInstance().SetOpenMenu(ChatMenu.CHAT_TYPE.GUILD_BATTLELOG);
                MainMenu.GetInstance().AddManager(ChatMenu.GetInstance());
            },
            (obj) =>
            {
                MainMenu.GetInstance().SubManager(ChatMenu.GetInstance());
            },
            (obj) =>
            {
                switch (obj.Value.MyTransCode)
                {
                    case "ChatMenu":
                    case "GuildChatMenu":
                    case "GuildHelpChatMenu":
                    case "GuildBattleLogMenu":
                    case "ChatRoomMenu":
                    case "ChatRoomListMenu":
                    case "ChatRoomCreateMenu":
                        return false;
                    default:
                        break;
                }
                return true;
            })
        );
        // Chat room log, tab 3.
        MyTransDictionary.Add("ChatRoomMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                Global.MainChatMenuTab = 3;
                ChatMenu.GetInstance().SetOpenMenu(ChatMenu.CHAT_TYPE.ROOM_LOG);
                MainMenu.GetInstance().AddManager(ChatMenu.GetInstance());
            },
            (obj) =>
            {
                MainMenu.GetInstance().SubManager(ChatMenu.GetInstance());
            },
            (obj) =>
            {
                switch (obj.Value.MyTransCode)
                {
                    case "ChatMenu":
                    case "GuildChatMenu":
                    case "GuildHelpChatMenu":
                    case "GuildBattleLogMenu":
                    case "ChatRoomMenu":
                    case "ChatRoomListMenu":
                    case "ChatRoomCreateMenu":
                        return false;
                    default:
                        break;
                }
                return true;
            })
        );
        // Chat room list, tab 4.
        MyTransDictionary.Add("ChatRoomListMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                Global.MainChatMenuTab = 4;
                ChatMenu.GetInstance().SetOpenMenu(ChatMenu.CHAT_TYPE.ROOM_LIST);
                MainMenu.GetInstance().AddManager(ChatMenu.GetInstance());
            },
            (obj) =>
            {
                MainMenu.GetInstance().SubManager(ChatMenu.GetInstance());
            },
            (obj) =>
            {
                switch (obj.Value.MyTransCode)
                {
                    case "ChatMenu":
                    case "GuildChatMenu":
                    case "GuildHelpChatMenu":
                    case "GuildBattleLogMenu":
                    case "ChatRoomMenu":
                    case "ChatRoomListMenu":
                    case "ChatRoomCreateMenu":
                        return false;
                    default:
                        break;
                }
                return true;
            })
        );
        // Chat room creation. It has no tab assignment, unlike the tab-numbered chat entries.
        MyTransDictionary.Add("ChatRoomCreateMenu", new TRANS_ACTION(
            (obj, trans) =>
            {
                ChatMenu.GetInstance().SetOpenMenu(ChatMenu.CHAT_TYPE.ROOM_CREATE);
                MainMenu.GetInstance().AddManager(ChatMenu.GetInstance());
            },
            (obj) =>
            {
                MainMenu.GetInstance().SubManager(ChatMenu.GetInstance());
            },
            (obj) =>
            {
                switch (obj.Value.MyTransCode)
                {
                    case "ChatMenu":
                    case "GuildChatMenu":
                    case "GuildHelpChatMenu":
                    case "GuildBattleLogMenu":
                    case "ChatRoomMenu":
                    case "ChatRoomListMenu":
                    case "ChatRoomCreateMenu":
                        return false;
                    default:
                        break;
                }
                return true;
            })
        );

        // The GvG ranking entries take a required GVG_RANKING_INFO. The back handler they install
        // goes back first and then restores GuildMenuTop.m_ReturnAct from the payload.
        MyTransDictionary.Add("GvGRankingMyProfile", new TRANS_ACTION(
            (obj, trans) =>
            {
                // info is captured by the lambda below, so the return action read at back time is
                // the one from this transition's payload.
                GVG_RANKING_INFO info = (GVG_RANKING_INFO)obj;
                OtherMenuProfile.GetInstance().m_ReturnAct = () =>
                {
                    // Back runs before the restore, so the transition back has already been
                    // requested when GuildMenuTop's callback is replaced.
                    Instance.Back();

                    // This assignment is the only change these four entries make outside the
                    // opened menu.
                    GuildMenuTop.GetInstance().m_ReturnAct = info.MyReturnAct;
                };
                OtherMenu.GetInstance().SetOpenMenu(OtherMenuProfile.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );

        // Another player's profile from the ranking. The user id comes from info.MyRankId instead
        // of a boxed long payload, and this entry has no previous-node check.
        MyTransDictionary.Add("GvGRankingOtherProfile", new TRANS_ACTION(
            (obj, trans) =>
            {
                GVG_RANKING_INFO info = (GVG_RANKING_INFO)obj;
                FriendProfile.GetInstance().m_ReturnAct = () =>
                {
                    Instance.Back();

                    GuildMenuTop.GetInstance().m_ReturnAct = info.MyReturnAct;
                };

                // MyRankId is used as the user id here and as the guild id in the two guild
                // entries below.
                FriendProfile.GetInstance().m_UserID = info.MyRankId;
                OtherMenu.GetInstance().SetOpenMenu(FriendProfile.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );

        // Member list of a ranked guild. The guild id comes from info.MyRankId, and the back
        // handler also restores GuildMenuTop's callback.
        MyTransDictionary.Add("GvGRankingOtherMemberMenuID", new TRANS_ACTION(
            (obj, trans) =>
            {
                GVG_RANKING_INFO info = (GVG_RANKING_INFO)obj;
                OtherGuildMemberMenu.GetInstance().m_ReturnAct = () =>
                {
                    Instance.Back();

                    GuildMenuTop.GetInstance().m_ReturnAct = info.MyReturnAct;
                };

                OtherGuildMemberMenu.GetInstance().GuildID = info.MyRankId;

                GuildMenu.GetInstance().SetOpenMenu(OtherGuildMemberMenu.GetInstance(), true);

                MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );

        // Emblem of a ranked guild. The set-up is the same as GuildEmblemMenuID, but the id comes
        // from info and the back handler also restores GuildMenuTop's callback.
        MyTransDictionary.Add("GvGRankingEmblemMenuID", new TRANS_ACTION(
            (obj, trans) =>
            {
                GVG_RANKING_INFO info = (GVG_RANKING_INFO)obj;
                GuildMenuGuildEmblem.GetInstance().m_Return_act = () =>
                {
                    Instance.Back();

                    GuildMenuTop.GetInstance().m_ReturnAct = info.MyReturnAct;
                };

                GuildMenuGuildEmblem.GetInstance().GuildID = info.MyRankId;
                // ChangeUserList is false, as with GuildEmblemMenuID; only MyGuildEmblemMenu sets
                // it true.
                GuildMenuGuildEmblem.GetInstance().ChangeUserList = false;

                GuildMenu.GetInstance().SetOpenMenu(GuildMenuGuildEmblem.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
            },
            (obj) =>
            {
            },
            (obj) =>
            {
                return true;
            })
        );

        // The log starts empty after the table is built. The check delegates above inspect nodes
        // with their Value and Previous, and are handed nodes by code outside this constructor.
        MyTransLog = new LinkedList<TRANS_LOG>();
    }
}
