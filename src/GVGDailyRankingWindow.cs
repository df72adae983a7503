/*
 * Shows a popup with the day's clan war standings: each entry's clan name, its win, loss and draw
 * digit sprites, a rank-number sprite, a separator line, and buttons that open a clan's detail
 * window. Open loads the prefab and passes the ranking array to _Open. If no ranking list is
 * stored yet, _Open shows a waiting message instead. Otherwise it fills the labels and sprites at
 * once and requests today's schedule. Only when that response arrives are the four clan buttons
 * given actions; each looks up its ranked clan among today's opponents and falls back to the
 * player's own clan.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CalreTo;
using LitJson.CalreTo;

public class GVGDailyRankingWindow : PopupStackable
{
    [SerializeField]
    List<UILabel> m_Labels = new List<UILabel>();
    [SerializeField]
    List<UISprite> m_Sprits = new List<UISprite>();

    /// <summary>
    /// Buttons 0 to 3 open details for ranking entries 0 to 3. Their actions are only assigned once
    /// the schedule response arrives.
    /// </summary>
    [SerializeField]
    OnClickCallAction m_ClanButton0;
    [SerializeField]
    OnClickCallAction m_ClanButton1;
    [SerializeField]
    OnClickCallAction m_ClanButton2;
    [SerializeField]
    OnClickCallAction m_ClanButton3;
    [SerializeField]
    UISprite m_Frame;

    [SerializeField]
    OnClickCallAction m_CloseButton;
    [SerializeField]
    OnClickCallAction m_Close2Button;
    [SerializeField]
    OnClickCallAction m_MonthRankButton;

    /// <summary>
    /// m_RankingMain and m_WaitMsg are shown alternately: the ranking when stored ranking data
    /// exists, the waiting message otherwise.
    /// </summary>
    [SerializeField]
    GameObject m_RankingMain;
    [SerializeField]
    GameObject m_WaitMsg;

    /// <summary>
    /// Loads the popup prefab and fills it. The clan buttons read the array at indexes 0 to 3, so
    /// it needs at least four entries by the time they are pressed.
    /// </summary>
    public static void Open(GvgRankingContainer[] daily_rakning)
    {
        PopupBase.load<GVGDailyRankingWindow>("Prefabs/Frontmost/GVGDailyRanking")._Open(daily_rakning);
    }
    void _Open(GvgRankingContainer[] daily_rakning)
    {
        // Hidden first, so that only the branch taken below decides whether the waiting message is
        // visible.
        m_WaitMsg.SetActive(false);
        // Stored info missing, list missing or zero length: only the waiting message is shown. The
        // schedule request is skipped, and labels, sprites and clan buttons are left untouched.
        if(dataContainer.GvgInfo == null || dataContainer.GvgInfo.gvg_ranking_list == null || dataContainer.GvgInfo.gvg_ranking_list.Length == 0)
        {
            m_RankingMain.SetActive(false);
            m_WaitMsg.SetActive(true);

            appear(null);
            gameObject.SetActive(true);
            return;
        }
        m_RankingMain.SetActive(true);

        // The wait icon runs until the schedule request succeeds. Its progress comes from the last
        // callback below, and EscapeKeyAction ignores Escape while it moves.
        WaitIcon.Go(0.8f);

        // Queues today's schedule request: the first callback handles success, the error handler
        // closes this popup and the last reports progress. The loop after this call runs before
        // the response arrives.
        dataContainer.Cm.setTask(dataContainer.Con.GetGvgTodaySchedule(
        (GetGvgTodayScheduleRes) => {
            Debug.Log("GetGvgTodaySchedule Complete.\n");

            // Builds a record for the player's own clan from the stored clan data, so it can be
            // shown in the same detail window as an opponent. The equipment levels read
            // ClanEquipList[0] to [4], so that list must hold at least five entries.
            ClanListContainer my_clan = new ClanListContainer();
            my_clan.clan_id = dataContainer.ClanTop.clan_id;
            my_clan.name = dataContainer.ClanTop.name;
            my_clan.plan = dataContainer.ClanTop.plan;
            my_clan.add_limit = dataContainer.ClanTop.add_limit;
            my_clan.schedule = dataContainer.ClanTop.schedule;
            my_clan.clan_emblem_id = dataContainer.ClanTop.clan_emblem_id;
            my_clan.member_count = dataContainer.ClanTop.member_count;
            my_clan.clan_area_id = dataContainer.ClanTop.clan_area_id;
            // The area name, leader card level and leader card rarity get fixed values instead of
            // being read from the stored clan data.
            my_clan.clan_area_name = "";
            my_clan.clan_rate = dataContainer.ClanTop.clan_rate;
            my_clan.equip_id0_lv = dataContainer.ClanEquipList[0].lv;
            my_clan.equip_id1_lv = dataContainer.ClanEquipList[1].lv;
            my_clan.equip_id2_lv = dataContainer.ClanEquipList[2].lv;
            my_clan.equip_id3_lv = dataContainer.ClanEquipList[3].lv;
            my_clan.equip_id4_lv = dataContainer.ClanEquipList[4].lv;
            my_clan.profile = dataContainer.ClanTop.profile;

            my_clan.leader_user_id = dataContainer.ClanTop.master_user_id;
            my_clan.leader_user_name = dataContainer.ClanTop.leader_user_name;
            my_clan.leader_card_id = dataContainer.ClanTop.master_card_id;
            my_clan.leader_card_level = 0;
            my_clan.leader_card_element_type = dataContainer.ClanTop.master_card_element;
            my_clan.leader_card_rarity = 0;
            my_clan.leader_card_army_type = dataContainer.ClanTop.master_card_army;
            my_clan.win = dataContainer.ClanTop.win;
            my_clan.lose = dataContainer.ClanTop.lose;

            // Member-list handler: plays the tap sound, moves to the guild member screen for the
            // given clan id and closes this popup. It does so whether or not the id matches the
            // player's clan.
            Action<long> member_act =  (guild_id) =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                if (guild_id == dataContainer.UserBase.clan_id)
                {
                    MyPageTransControl.Instance.Trans("OtherGuildMemberMenuID", guild_id);
                    close();
                    return;
                }
                else
                {
                    MyPageTransControl.Instance.Trans("OtherGuildMemberMenuID", guild_id);
                    close();
                    return;
                }
            };
            // Leader-face handler: the player's own user id goes to the player's profile screen
            // with no argument, and any other id goes to that user's profile screen. Either way
            // this popup closes.
            Action<long> face_click = (leader_user_id) =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                if (leader_user_id == dataContainer.UserBase.user_id)
                {
                    MyPageTransControl.Instance.Trans("MyProfileMenu", null);
                    close();
                    return;
                }
                else
                {
                    MyPageTransControl.Instance.Trans("OtherProfileMenuID", leader_user_id);
                    close();
                    return;
                }
            };
            // Emblem handler: an id of -1 only plays the sound and leaves this popup open. Any
            // other id opens the emblem screen and closes the popup.
            Action<long> emblem_click = (guild_id) =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                if (guild_id != -1)
                {
                    MyPageTransControl.Instance.Trans("GuildEmblemMenuID", guild_id);
                    close();
                }

                return;
            };

            // Searches today's schedule for the opponent whose clan id matches ranking entry 0 and
            // shows that clan. Buttons 1 to 3 repeat this for entries 1 to 3.
            m_ClanButton0.m_Action = delegate ()
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                bool flg = false;
                // The lambdas below capture the variable i itself and read it later, when pressed
                // in the detail window. The break keeps i at the matching index; continuing the
                // loop would leave them reading a later index.
                for (int i = 0; i < GetGvgTodayScheduleRes.Schedule.Count; i++)
                {
                    if (daily_rakning[0].clan_id == GetGvgTodayScheduleRes.Schedule[i].enemy_clan.clan_id)
                    {
                        GuildDetailInfoWindow.Open(GetGvgTodayScheduleRes.Schedule[i].enemy_clan, () =>
                        {
                            member_act(GetGvgTodayScheduleRes.Schedule[i].enemy_clan.clan_id);
                        }, () =>
                        {
                            face_click(GetGvgTodayScheduleRes.Schedule[i].enemy_clan.leader_user_id);
                        }, () =>
                        {
                            emblem_click(GetGvgTodayScheduleRes.Schedule[i].enemy_clan.clan_id);
                        });
                        flg = true;
                        break;
                    }
                }

                // No scheduled opponent matched this entry, so the player's own clan record is
                // shown instead.
                if (!flg)
                {
                    GuildDetailInfoWindow.Open(my_clan, () =>
                    {
                        member_act(my_clan.clan_id);
                    }, () =>
                    {
                        face_click(my_clan.leader_user_id);
                    }, () =>
                    {
                        emblem_click(my_clan.clan_id);
                    });
                }
            };
            // Same lookup as button 0, for ranking entry 1.
            m_ClanButton1.m_Action = delegate ()
            {
                bool flg = false;
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                for (int i = 0; i < GetGvgTodayScheduleRes.Schedule.Count; i++)
                {
                    if (daily_rakning[1].clan_id == GetGvgTodayScheduleRes.Schedule[i].enemy_clan.clan_id)
                    {
                        GuildDetailInfoWindow.Open(GetGvgTodayScheduleRes.Schedule[i].enemy_clan, () =>
                        {
                            member_act(GetGvgTodayScheduleRes.Schedule[i].enemy_clan.clan_id);
                        }, () =>
                        {
                            face_click(GetGvgTodayScheduleRes.Schedule[i].enemy_clan.leader_user_id);
                        }, () =>
                        {
                            emblem_click(GetGvgTodayScheduleRes.Schedule[i].enemy_clan.clan_id);
                        });
                        flg = true;
                        break;
                    }
                }

                if (!flg)
                {
                    GuildDetailInfoWindow.Open(my_clan, () =>
                    {
                        member_act(my_clan.clan_id);
                    }, () =>
                    {
                        face_click(my_clan.leader_user_id);
                    }, () =>
                    {
                        emblem_click(my_clan.clan_id);
                    });
                }
            };
            // Same lookup, for ranking entry 2.
            m_ClanButton2.m_Action = delegate ()
            {
                bool flg = false;
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                for (int i = 0; i < GetGvgTodayScheduleRes.Schedule.Count; i++)
                {
                    if (daily_rakning[2].clan_id == GetGvgTodayScheduleRes.Schedule[i].enemy_clan.clan_id)
                    {
                        GuildDetailInfoWindow.Open(GetGvgTodayScheduleRes.Schedule[i].enemy_clan, () =>
                        {
                            member_act(GetGvgTodayScheduleRes.Schedule[i].enemy_clan.clan_id);
                        }, () =>
                        {
                            face_click(GetGvgTodayScheduleRes.Schedule[i].enemy_clan.leader_user_id);
                        }, () =>
                        {
                            emblem_click(GetGvgTodayScheduleRes.Schedule[i].enemy_clan.clan_id);
                        });
                        flg = true;
                        break;
                    }
                }

                if (!flg)
                {
                    GuildDetailInfoWindow.Open(my_clan, () =>
                    {
                        member_act(my_clan.clan_id);
                    }, () =>
                    {
                        face_click(my_clan.leader_user_id);
                    }, () =>
                    {
                        emblem_click(my_clan.clan_id);
                    });
                }
            };
            // Same lookup, for ranking entry 3.
            m_ClanButton3.m_Action = delegate ()
            {
                bool flg = false;
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                for (int i = 0; i < GetGvgTodayScheduleRes.Schedule.Count; i++)
                {
                    if (daily_rakning[3].clan_id == GetGvgTodayScheduleRes.Schedule[i].enemy_clan.clan_id)
                    {
                        GuildDetailInfoWindow.Open(GetGvgTodayScheduleRes.Schedule[i].enemy_clan, () =>
                        {
                            member_act(GetGvgTodayScheduleRes.Schedule[i].enemy_clan.clan_id);
                        }, () =>
                        {
                            face_click(GetGvgTodayScheduleRes.Schedule[i].enemy_clan.leader_user_id);
                        }, () =>
                        {
                            emblem_click(GetGvgTodayScheduleRes.Schedule[i].enemy_clan.clan_id);
                        });
                        flg = true;
                        break;
                    }
                }

                if (!flg)
                {
                    GuildDetailInfoWindow.Open(my_clan, () =>
                    {
                        member_act(my_clan.clan_id);
                    }, () =>
                    {
                        face_click(my_clan.leader_user_id);
                    }, () =>
                    {
                        emblem_click(my_clan.clan_id);
                    });

                }
            };

            // Marks the queued task finished and stops the wait icon. This is reached only from
            // the success callback.
            dataContainer.Cm.finish();
            WaitIcon.Stop();
        },
        PopupError.GetHandler(close),
        () => {
        },
        (f) => { WaitIcon.Progress(f); }
        ));
        // Fills one row per ranking entry right away. m_Labels and m_Sprits must be long enough
        // for the array: 20 sprites for four entries.
        for (int i = 0; i < daily_rakning.Length; i++)
        {
            m_Labels[i].text = daily_rakning[i].clan_name;
            // Digit sprites are picked by appending the count to a fixed prefix, so num_win 3
            // selects tx_g_top_ranking_wp3.
            m_Sprits[i*2].spriteName = "tx_g_top_ranking_wp" + daily_rakning[i].num_win;
            m_Sprits[i*2+1].spriteName = "tx_g_top_ranking_wp" + daily_rakning[i].num_lose;
            m_Sprits[i+16].spriteName = "tx_g_top_ranking_wp" + daily_rakning[i].num_draw;
            // rank is zero-based: rank 0 gets the first line style and every other rank gets the
            // second.
            if(daily_rakning[i].rank == 0)
            {
                m_Sprits[i * 2 + 8].spriteName = "tx_g_top_ranking_line1";
            }
            else
            {
                m_Sprits[i * 2 + 8].spriteName = "tx_g_top_ranking_line2";
            }
            // The shown rank is one more than the stored one, so rank 0 selects the no1 sprite.
            int rank = daily_rakning[i].rank + 1;
            m_Sprits[i * 2 + 9].spriteName = "tx_g_top_ranking_no" + rank;
            // Resizes the widget to the chosen digit sprite's own pixel size.
            m_Sprits[i * 2 + 9].MakePixelPerfect();            
        }
        // Both branches of _Open end by playing the appear transition and activating the object
        // that Awake hid.
        appear(null);
        gameObject.SetActive(true);
    }

    void Awake()
    {
        // Starts hidden; _Open activates it after filling.
        gameObject.SetActive(false);

        m_CloseButton.m_Action = delegate ()
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            close();
        };
        m_Close2Button.m_Action = delegate ()
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            close();
        };
        // Opens the monthly ranking before closing this popup.
        m_MonthRankButton.m_Action = delegate ()
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            GVGMonthRankingWindow.Open();
            close();
        };
    }
    void EscapeKeyAction()
    {
        // Escape handling applies only on Android and in the Windows and macOS editors.
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
            return;
        //WaitIconが動いている場合には、入力判定を行わないように
        if (WaitIcon.IsMoving()) return;


        // Acts on key release, so one press triggers one close.
        if (!Input.GetKeyUp(KeyCode.Escape)) return;

        // Reuses the close button's action, so Escape plays the same sound and closes the same
        // way.
        if (m_CloseButton != null && m_CloseButton.m_Action != null)
        {
            m_CloseButton.m_Action();
            return;
        }
        return;
    }
    // Update is called once per frame
    void Update()
    {
        //escキーの動作
        EscapeKeyAction();
    }

}
