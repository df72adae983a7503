/*
 * Opens the game's menu screens by name. Each screen has three static handlers: an _AddAction, a
 * _Back and an _OverwriteCheck. An _AddAction writes its inputs onto the screen object returned by
 * GetInstance(), registers that screen with its parent manager through SetOpenMenu, and then has
 * MainMenu open the parent manager. The obj argument carries each screen's payload, and the trans
 * flag changes how some list screens are set up. Guild screens first check
 * dataContainer.UserBase.clan_id and may re-route by name through Instance._Trans. The _Back
 * handlers are empty, and each _OverwriteCheck returns a constant, false only for the raid boss
 * pop and gacha animation screens.
 */
using System.Collections.Generic;

public partial class MyPageTransControl
{
    /// <summary>
    /// Sets the quest type, gives RaidVersus a return callback and a darkening flag, and only then
    /// opens QuestMenu with RaidVersus as its screen, so every value is in place before OpenManager
    /// runs.
    /// </summary>
    private static void Raid_AddAction(object obj, bool trans)
    {
        // RaidBossPop_AddAction sets RAID here too, so both raid screens open QuestMenu in the
        // same quest mode.
        QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.RAID;

        // The versus screen's return goes through Instance.Back() rather than to a fixed screen.
        RaidVersus.GetInstance().m_ReturnThis = () =>
        {
            Instance.Back();
        };

        //暗転させない場合はnullでボスポップから「強制的に」ここに来ている
        if (obj != null)
        {
            // obj must be a boxed bool, or the unboxing throws InvalidCastException. For example,
            // obj = false gives MyBlack false, and obj = null takes the else branch and gives
            // MyBlack true.
            RaidVersus.GetInstance().MyBlack = (bool)obj;
        }
        else
        {
            RaidVersus.GetInstance().MyBlack = true;
        }

        // Every SetOpenMenu call in this file passes true as its second argument.
        QuestMenu.GetInstance().SetOpenMenu(RaidVersus.GetInstance(), true);
        MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
    }
    /// <summary>
    /// Empty, like every _Back handler in this file.
    /// </summary>
    private static void Raid_Back(object obj)
    {
    }
    /// <summary>
    /// The node argument is never read by any _OverwriteCheck in this file; each one returns a
    /// fixed value.
    /// </summary>
    private static bool Raid_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる Back ボスポップに戻る
        //止まる Ok 次への画面
        return true;
    }
    /// <summary>
    /// Opens the raid boss pop with no payload; obj and trans are ignored.
    /// </summary>
    private static void RaidBossPop_AddAction(object obj, bool trans)
    {
        QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.RAID;
        QuestMenu.GetInstance().SetOpenMenu(RaidBossPop.GetInstance(), true);
        MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
    }
    private static void RaidBossPop_Back(object obj)
    {
    }
    /// <summary>
    /// This is one of only two checks here that return false; the other is
    /// LotoAnimMenu_OverwriteCheck.
    /// </summary>
    private static bool RaidBossPop_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まらない Back ひとつ前に戻る
        //止まらない Ok 次への画面
        return false;
    }

    //ここから下は　それぞれのメニューごとになる。　
    //=== 強敵(無双) ===================//
    private static void QuestMenuMusouMission_AddAction(object obj, bool trans)
    {
        // Same pattern as the raid screens, with the MUSOU quest type and no payload.
        QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.MUSOU;
        QuestMenu.GetInstance().SetOpenMenu(QuestMenuMusouMission.GetInstance(), true);
        MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
    }
    private static void QuestMenuMusouMission_Back(object obj)
    {
    }
    private static bool QuestMenuMusouMission_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる
        return true;
    }

    //=== 決闘(ラウンド1) ===================//
    private static void QuestMenuRound1_AddAction(object obj, bool trans)
    {
        // Same pattern with the ROUND1 quest type; obj and trans are ignored.
        QuestMenu.GetInstance().MyGetQuestType = QuestMenu.GetQuestType.ROUND1;
        QuestMenu.GetInstance().SetOpenMenu(Round1Quest.GetInstance(string.Empty), true);
        MainMenu.GetInstance().OpenManager(QuestMenu.GetInstance());
    }
    private static void QuestMenuRound1_Back(object obj)
    {
    }
    private static bool QuestMenuRound1_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる
        return true;
    }

    //=== GuildTopMenu ===================//
    private static void GuildTopMenu_AddAction(object obj, bool trans)
    {
        // A clan_id of -1 means the user has no guild. Members are shown the member guild top,
        // and users without a guild the solo top.
        if (dataContainer.UserBase.clan_id != -1)
        {
            // A guild member gets GuildMenuTop, the same screen GuildTrunMenu opens for members.
            GuildMenu.GetInstance().SetOpenMenu(GuildMenuTop.GetInstance(), true);
            MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
        }
        else
        {
            // Without a guild, the solo top is opened directly here instead of re-routing to
            // "GuildSoloMenu", as the later handlers do.
            GuildMenu.GetInstance().SetOpenMenu(GuildMenuSoloTop.GetInstance(), true);
            MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
        }
    }
    private static void GuildTopMenu_Back(object obj)
    {
    }
    private static bool GuildTopMenu_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる
        return true;
    }

    //=== GuildMakeMenu ===================//
    private static void GuildMakeMenu_AddAction(object obj, bool trans)
    {
        // The make, scout, search, result and wait screens are only for users without a guild. A
        // member is re-routed by name to "GuildTopMenu", and obj is passed on unchanged.
        if (dataContainer.UserBase.clan_id != -1)
        {
            Instance._Trans("GuildTopMenu", obj);
        }
        else
        {
            // With clan_id == -1, the guild-creation screen opens under GuildMenu.
            GuildMenu.GetInstance().SetOpenMenu(GuildMenuMakeGuild.GetInstance(), true);
            MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
        }
    }
    private static void GuildMakeMenu_Back(object obj)
    {
    }
    private static bool GuildMakeMenu_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる
        return true;
    }

    //=== GuildScoutMenu ===================//
    private static void GuildScoutMenu_AddAction(object obj, bool trans)
    {
        // Same membership gate as GuildMakeMenu_AddAction: a member is sent to "GuildTopMenu".
        if (dataContainer.UserBase.clan_id != -1)
        {
            Instance._Trans("GuildTopMenu", obj);
        }
        else
        {
            // A user without a guild gets the clan scout screen.
            GuildMenu.GetInstance().SetOpenMenu(GuildMenuScoutClan.GetInstance(), true);
            MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
        }
    }
    private static void GuildScoutMenu_Back(object obj)
    {
    }
    private static bool GuildScoutMenu_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる
        return true;
    }

    //=== SearchGuild ===================//
    private static void SearchGuild_AddAction(object obj, bool trans)
    {
        // Members are re-routed to "GuildTopMenu" before anything is written to the search screen.
        if (dataContainer.UserBase.clan_id != -1)
        {
            Instance._Trans("GuildTopMenu", obj);
        }
        else
        {
            // The return callback is set only on the no-guild branch, because members never reach
            // this screen.
            GuildMenuSearchGuild.GetInstance().m_ReturnAction = () =>
            {
                Instance.Back();
            };
            GuildMenu.GetInstance().SetOpenMenu(GuildMenuSearchGuild.GetInstance(), true);
            MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
        }
    }
    private static void SearchGuild_Back(object obj)
    {
    }
    private static bool SearchGuild_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる
        return true;
    }

    //=== SearchResult ===================//
    private static void SearchResult_AddAction(object obj, bool trans)
    {
        // Same member redirect; the search payload is only read when the user has no guild.
        if (dataContainer.UserBase.clan_id != -1)
        {
            Instance._Trans("GuildTopMenu", obj);
        }
        else
        {
            // Leaving the result list goes through Instance.Back().
            GuildMenuSearchResult.GetInstance().m_ReturnAction = () =>
            {
                Instance.Back();
            };

            // With obj == null, SearchMode, SearchWord, Plan and AddLimit keep whatever the
            // instance already holds, so a null payload reuses the previous search.
            if (obj != null)
            {
                // obj must be a GUILD_SEARCH_INFO; any other type throws InvalidCastException.
                GUILD_SEARCH_INFO info = (GUILD_SEARCH_INFO)obj;
                GuildMenuSearchResult.GetInstance().SearchMode = info.MyMode;
                GuildMenuSearchResult.GetInstance().SearchWord = info.MyWord;
                GuildMenuSearchResult.GetInstance().Plan = info.MyPlan;
                GuildMenuSearchResult.GetInstance().AddLimit = info.MyLimit;
            }
            // The search fields are written before the screen is registered and opened.
            GuildMenu.GetInstance().SetOpenMenu(GuildMenuSearchResult.GetInstance(), true);
            MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
        }
    }
    private static void SearchResult_Back(object obj)
    {
    }
    private static bool SearchResult_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる
        return true;
    }

    //=== GuildWait ===================//
    private static void GuildWait_AddAction(object obj, bool trans)
    {
        // Same member redirect to "GuildTopMenu" as the other no-guild-only screens.
        if (dataContainer.UserBase.clan_id != -1)
        {
            Instance._Trans("GuildTopMenu", obj);
        }
        else
        {
            // A user without a guild gets the screen for waiting on a scout.
            GuildMenu.GetInstance().SetOpenMenu(GuildMenuWaitScout.GetInstance(), true);
            MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
        }
    }
    private static void GuildWait_Back(object obj)
    {
    }
    private static bool GuildWait_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }

    //=== GuildTrunMenu ===================//
    private static void GuildTrunMenu_AddAction(object obj, bool trans)
    {
        //ギルド あり
        if (dataContainer.UserBase.clan_id != -1)
        {
            // From here on, the screens need a guild: members get the screen, and the rest are
            // re-routed to "GuildSoloMenu".
            GuildMenu.GetInstance().SetOpenMenu(GuildMenuTop.GetInstance(), true);
            MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
        }
        else
        { //ギルド なし
            // obj is passed on unchanged to the "GuildSoloMenu" transition.
            Instance._Trans("GuildSoloMenu", obj);
        }
    }
    private static void GuildTrunMenu_Back(object obj)
    {
    }
    private static bool GuildTrunMenu_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }

    //=== GuildWarMenu ===================//
    private static void GuildWarMenu_AddAction(object obj, bool trans)
    {
        //ギルド あり
        if (dataContainer.UserBase.clan_id != -1)
        {
            // Members open the guild battle screen; obj and trans are not read on this branch.
            GuildMenu.GetInstance().SetOpenMenu(GuildMenuBattle.GetInstance(), true);
            MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
        }
        else
        { //ギルドなし
            Instance._Trans("GuildSoloMenu", obj);
        }
    }
    private static void GuildWarMenu_Back(object obj)
    {
    }
    private static bool GuildWarMenu_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }

    //=== GuildWarEntry ===================//
    private static void GuildWarEntry_AddAction(object obj, bool trans)
    {
        //ギルド あり
        if (dataContainer.UserBase.clan_id != -1)
        {
            // The null check short-circuits, so gvg_join_flag is indexed only when GvgInfo exists,
            // and the array must then have at least one element. For example, a member with
            // gvg_join_flag[0] == 0 or with no GvgInfo falls to the else branch and goes to
            // "GuildTopMenu".
            if (dataContainer.GvgInfo != null && dataContainer.GvgInfo.gvg_join_flag[0] == 1)
            {
                if (obj != null)
                {
                    // obj must be a boxed int here; with null, CurrentMap keeps its previous
                    // value.
                    GuildMenuSchedule.GetInstance().CurrentMap = (int)obj;
                }
                GuildMenu.GetInstance().SetOpenMenu(GuildMenuSchedule.GetInstance(), true);
                MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
            }
            else
            {
                // A member who fails the join-flag check gets the guild top, not the solo menu.
                Instance._Trans("GuildTopMenu", obj);
            }
        }
        else
        { //ギルド なし
            // The membership check runs before the join-flag check, so a user without a guild
            // always lands on "GuildSoloMenu".
            Instance._Trans("GuildSoloMenu", obj);
        }
    }
    private static void GuildWarEntry_Back(object obj)
    {
    }
    private static bool GuildWarEntry_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }

    //=== ClanScout ===================//
    private static void ClanScout_AddAction(object obj, bool trans)
    {
        //ギルド あり
        if (dataContainer.UserBase.clan_id != -1)
        {
            // Members open the clan-scout-to-user screen; users without a guild are re-routed.
            GuildMenu.GetInstance().SetOpenMenu(GuildMenuClanScoutToUser.GetInstance(), true);
            MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
        }
        else
        { //ギルド なし
            Instance._Trans("GuildSoloMenu", obj);
        }
    }
    private static void ClanScout_Back(object obj)
    {
    }
    private static bool ClanScout_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }

    //=== FacilityMenu ===================//
    private static void FacilityMenu_AddAction(object obj, bool trans)
    {
        //ギルド あり
        if (dataContainer.UserBase.clan_id != -1)
        {
            // Members open the facility screen under GuildMenu.
            GuildMenu.GetInstance().SetOpenMenu(GuildMenuFacility.GetInstance(), true);
            MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
        }
        else
        { //ギルドなし
            Instance._Trans("GuildSoloMenu", obj);
        }
    }
    private static void FacilityMenu_Back(object obj)
    {
    }
    private static bool FacilityMenu_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }

    //=== GuildEmblem ===================//
    private static void GuildEmblem_AddAction(object obj, bool trans)
    {
        //ギルド あり
        if (dataContainer.UserBase.clan_id != -1)
        {
            // The emblem screen's return goes through Instance.Back().
            GuildMenuGuildEmblem.GetInstance().m_Return_act = () =>
            {
                Instance.Back();
            };
            // On this path the emblem screen shows the user's own guild, with ChangeUserList true.
            // OtherGuildEmblemAnswer_AddAction opens the same screen for another guild, with
            // ChangeUserList false.
            GuildMenuGuildEmblem.GetInstance().GuildID = dataContainer.UserBase.clan_id;
            GuildMenuGuildEmblem.GetInstance().ChangeUserList = true;
            GuildMenu.GetInstance().SetOpenMenu(GuildMenuGuildEmblem.GetInstance(), true);
            MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
        }
        else
        { //ギルドなし
            Instance._Trans("GuildSoloMenu", obj);
        }
    }
    private static void GuildEmblem_Back(object obj)
    {
    }
    private static bool GuildEmblem_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }
    //=== GuildEmblem（回答側） ===================//
    private static void OtherGuildEmblemAnswer_AddAction(object obj, bool trans)
    {
        // This handler has no membership check, so the emblem screen opens whatever the user's
        // clan_id.
        GuildMenuGuildEmblem.GetInstance().m_Return_act = () =>
        {
            Instance.Back();
        };
        // obj must be a boxed long. Unboxing null throws NullReferenceException, and a boxed int
        // throws InvalidCastException.
        GuildMenuGuildEmblem.GetInstance().GuildID = (long)obj;
        GuildMenuGuildEmblem.GetInstance().ChangeUserList = false;
        GuildMenu.GetInstance().SetOpenMenu(GuildMenuGuildEmblem.GetInstance(), true);
        MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
    }
    private static void OtherGuildEmblemAnswer_Back(object obj)
    {
    }
    private static bool OtherGuildEmblemAnswer_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }

    //=== GuildMemberMenu ===================//
    private static void GuildMemberMenu_AddAction(object obj, bool trans)
    {
        //ギルド あり
        if (dataContainer.UserBase.clan_id != -1)
        {
            // Only members reach the member list; its return action goes through Instance.Back().
            GuildMenuMember.GetInstance().m_ReturnAct = () =>
            {
                Instance.Back();
            };
            //ギルドへリダイレクト
            GuildMenu.GetInstance().SetOpenMenu(GuildMenuMember.GetInstance(), true);
            MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
        }
        else
        { //ギルドなし
            Instance._Trans("GuildSoloMenu", obj);
        }
    }
    private static void GuildMemberMenu_Back(object obj)
    {
    }
    private static bool GuildMemberMenu_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }

    //=== GuildDompuruMenu ===================//
    private static void GuildDompuruMenu_AddAction(object obj, bool trans)
    {
        //ギルド あり
        if (dataContainer.UserBase.clan_id != -1)
        {
            // Members open the recruit-user screen under GuildMenu.
            GuildMenu.GetInstance().SetOpenMenu(GuildMenuRecruitUser.GetInstance(), true);
            MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
        }
        else
        { //ギルドなし
            Instance._Trans("GuildSoloMenu", obj);
        }
    }
    private static void GuildDompuruMenu_Back(object obj)
    {
    }
    private static bool GuildDompuruMenu_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }

    //=== GuildSetting ===================//
    private static void GuildSetting_AddAction(object obj, bool trans)
    {
        //ギルド あり
        if (dataContainer.UserBase.clan_id != -1)
        {
            // Members open the guild settings screen; the rest are re-routed to "GuildSoloMenu".
            GuildMenu.GetInstance().SetOpenMenu(GuildMenuSetting.GetInstance(), true);
            MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
        }
        else
        { //ギルドなし
            Instance._Trans("GuildSoloMenu", obj);
        }
    }
    private static void GuildSetting_Back(object obj)
    {
    }
    private static bool GuildSetting_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }

    //=== ギルド情報 ===================//
    private static void OtherGuildMemberMenu_AddAction(object obj, bool trans)
    {
        // This handler has no membership check; the viewed guild comes entirely from obj.
        OtherGuildMemberMenu.GetInstance().m_ReturnAct = () =>
        {
            Instance.Back();
        };
        // obj must be a boxed long guild id; any other payload throws during unboxing.
        OtherGuildMemberMenu.GetInstance().GuildID = (long)obj;
        GuildMenu.GetInstance().SetOpenMenu(OtherGuildMemberMenu.GetInstance(), true);
        MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
    }
    private static void OtherGuildMemberMenu_Back(object obj)
    {
    }
    private static bool OtherGuildMemberMenu_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }

    //=== PartyMenuSummary ===================//
    private static void PartyMenuSummary_AddAction(object obj, bool trans)
    {
        // Here the screen is registered before its flag is written, but the flag is still set
        // before OpenManager runs.
        PartyMenu.GetInstance().SetOpenMenu(PartyMenuSummary.GetInstance(), true);
        // Worked cases: trans = true and obj = null give true; trans = true and obj = false give
        // false; trans = false gives false whatever obj holds.
        if (trans)
        {
            if (obj != null)
            {
                // obj must be a boxed bool when trans is true and obj is not null.
                PartyMenuSummary.GetInstance().isSetCardList = (bool)obj;
            }
            else
            {
                PartyMenuSummary.GetInstance().isSetCardList = true;
            }
        }
        else
        {
            PartyMenuSummary.GetInstance().isSetCardList = false;
        }
        MainMenu.GetInstance().OpenManager(PartyMenu.GetInstance());
    }
    private static void PartyMenuSummary_Back(object obj)
    {
    }
    private static bool PartyMenuSummary_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }

    //=== EvolutionMember ===================//
    private static void EvolutionMember_AddAction(object obj, bool trans)
    {
        // There is no null check here: obj must be a boxed long card id. Unlike PowerUpMenu, no
        // return action is set.
        EvolutionMember.GetInstance().UserCardId = (long)obj;
        PartyMenu.GetInstance().SetOpenMenu(EvolutionMember.GetInstance(), true);
        MainMenu.GetInstance().OpenManager(PartyMenu.GetInstance());
    }
    private static void EvolutionMember_Back(object obj)
    {
    }
    private static bool EvolutionMember_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }

    //=== PartyMenuSelectParty ===================//
    private static void PartyMenuSelectParty_AddAction(object obj, bool trans)
    {
        // The return callback is set on every call, whatever trans is.
        PartyMenuSelectParty.GetInstance().m_ReturnAct = () =>
        {
            Instance.Back();
        };
        // When trans is false, TopDeckIndex is not written, so the value the instance already
        // holds is used.
        if (trans)
        {
            if (obj != null)
            {
                // A supplied obj must be a boxed int deck index.
                PartyMenuSelectParty.GetInstance().TopDeckIndex = (int)obj;
            }
            else
            {
                // With no payload, the deck selection starts at dataContainer.QuestActiveDeckID.
                PartyMenuSelectParty.GetInstance().TopDeckIndex = dataContainer.QuestActiveDeckID;
            }
        }
        PartyMenu.GetInstance().SetOpenMenu(PartyMenuSelectParty.GetInstance(), true);
        MainMenu.GetInstance().OpenManager(PartyMenu.GetInstance());
    }
    private static void PartyMenuSelectParty_Back(object obj)
    {
    }
    private static bool PartyMenuSelectParty_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }

    //=== PartyMenuSelectPartyMember ===================//
    private static void PartyMenuSelectPartyMember_AddAction(object obj, bool trans)
    {
        PartyMenu.GetInstance().SetOpenMenu(PartyMenuSelectPartyMember.GetInstance(), true);
        // A null obj leaves SelectDeckIndex and SelectMemberIndex unchanged.
        if (obj != null)
        {
            // obj must be a PARTY_SELECT_INFO; any other type throws InvalidCastException.
            PARTY_SELECT_INFO info = (PARTY_SELECT_INFO)obj;
            PartyMenuSelectPartyMember.GetInstance().SelectDeckIndex = info.MyDeckIndex;
            PartyMenuSelectPartyMember.GetInstance().SelectMemberIndex = info.MyMemberIndex;
        }
        // isResetListPosition copies trans exactly: true resets the list position, and false keeps
        // it.
        if (trans)
        {
            PartyMenuSelectPartyMember.GetInstance().isResetListPosition = true;
        }
        else
        {
            PartyMenuSelectPartyMember.GetInstance().isResetListPosition = false;
        }
        MainMenu.GetInstance().OpenManager(PartyMenu.GetInstance());
    }
    private static void PartyMenuSelectPartyMember_Back(object obj)
    {
    }
    private static bool PartyMenuSelectPartyMember_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }

    //=== PowerUpMenu ===================//
    private static void PowerUpMenu_AddAction(object obj, bool trans)
    {
        // The power-up screen returns through Instance.Back().
        PowerUpMenu.GetInstance().ReturnAction = () =>
        {
            Instance.Back();
        };
        // obj must be a boxed long card id; null or a boxed int throws during unboxing.
        PowerUpMenu.GetInstance().UserCardId = (long)obj;
        PartyMenu.GetInstance().SetOpenMenu(PowerUpMenu.GetInstance(), true);
        MainMenu.GetInstance().OpenManager(PartyMenu.GetInstance());
    }
    private static void PowerUpMenu_Back(object obj)
    {
    }
    private static bool PowerUpMenu_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }

    //=== SelectEvolutionMember ===================//
    private static void SelectEvolutionMember_AddAction(object obj, bool trans)
    {
        // Same trans and obj rule as PartyMenuSummary_AddAction: true only when trans is true and
        // obj is null or true.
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
    }
    private static void SelectEvolutionMember_Back(object obj)
    {
    }
    private static bool SelectEvolutionMember_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }

    //=== SelectPowerUpMember ===================//
    private static void SelectPowerUpMember_AddAction(object obj, bool trans)
    {
        // Same isSetCardList rule as SelectEvolutionMember_AddAction, applied to the power-up
        // member list.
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
    }
    private static void SelectPowerUpMember_Back(object obj)
    {
    }
    private static bool SelectPowerUpMember_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }

    //=== SelectSaleManager ===================//
    private static void SelectSaleManager_AddAction(object obj, bool trans)
    {
        // Same isSetCardList rule, applied to the sale list, also under PartyMenu.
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
    }
    private static void SelectSaleManager_Back(object obj)
    {
    }
    private static bool SelectSaleManager_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }

    //=== ChangeTargetCardMenu ===================//
    private static void ChangeTargetCardMenu_AddAction(object obj, bool trans)
    {
        // obj must be a boxed int item id. The list position is reset on every call, whatever
        // trans is.
        OtherMenuSelectTargetCard.GetInstance().UseItemID = (int)obj;
        OtherMenuSelectTargetCard.GetInstance().isResetListPosition = true;
        PartyMenu.GetInstance().SetOpenMenu(OtherMenuSelectTargetCard.GetInstance(), true);
        MainMenu.GetInstance().OpenManager(PartyMenu.GetInstance());
    }
    private static void ChangeTargetCardMenu_Back(object obj)
    {
    }
    private static bool ChangeTargetCardMenu_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }

    //=== LotoMainMenu ===================//
    private static void LotoMainMenu_AddAction(object obj, bool trans)
    {
        // The gacha manager is opened through LotoMenu.SetFirstMenu, not SetOpenMenu. This entry
        // passes a fixed type and id.
        LotoMenu.SetFirstMenu(LotoMenu.Type.NON, -1);
        MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
    }
    private static void LotoMainMenu_Back(object obj)
    {
    }
    private static bool LotoMainMenu_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }

    //=== LotoLimitMenu ===================//
    private static void LotoLimitMenu_AddAction(object obj, bool trans)
    {
        // Here the type and id both come from the payload; obj must be a non-null LOTO_INFO.
        LOTO_INFO info = (LOTO_INFO)obj;
        LotoMenu.SetFirstMenu(info.MyType, info.MyID);
        MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
    }
    private static void LotoLimitMenu_Back(object obj)
    {
    }
    private static bool LotoLimitMenu_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }

    //=== LotoTicketMenu ===================//
    private static void LotoTicketMenu_AddAction(object obj, bool trans)
    {
        // Same as LotoMainMenu_AddAction, except that the fixed type is TICKET.
        LotoMenu.SetFirstMenu(LotoMenu.Type.TICKET, -1);
        MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
    }
    private static void LotoTicketMenu_Back(object obj)
    {
    }
    private static bool LotoTicketMenu_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }

    //==================================================//
    //=== LotoProductListMenu ===================//
    private static void LotoProductListMenu_AddAction(object obj, bool trans)
    {
        // The product list goes back through Instance.Back().
        LotoMenuProductList.GetInstance().m_ReturnAction = () =>
        {
            Instance.Back();
        };
        // obj must be a boxed int gacha list id.
        LotoMenuProductList.GetInstance().GachaListID = (int)obj;
        // This gacha screen is registered under OtherMenu, not LotoMenu.
        OtherMenu.GetInstance().SetOpenMenu(LotoMenuProductList.GetInstance(), true);
        MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
    }
    private static void LotoProductListMenu_Back(object obj)
    {
    }
    private static bool LotoProductListMenu_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まる 
        return true;
    }

    //=== AnimViewer（ガシャ） ================//
    private static void LotoAnimMenu_AddAction(object obj, bool trans)
    {
        // MyListRenew is set on every call, before the payload is checked.
        LotoMenu.GetInstance().MyListRenew = true;
        if (obj != null)
        {
            LOTO_ANIM_INFO info = (LOTO_ANIM_INFO)obj;
            // All five animation parameters, including the return action and the retry value, come
            // from the LOTO_ANIM_INFO payload. With null, SetParam is skipped.
            LotoAnimMenu.GetInstance().SetParam(info.MyReturnAct, info.MyResultType, info.MyStoneType, info.MyTopRarity, info.MyRetry);
        }
        LotoMenu.GetInstance().SetOpenMenu(LotoAnimMenu.GetInstance(), true);
        // This and the result list call MainMenu.OpenMenu, while the other handlers call
        // OpenManager.
        MainMenu.GetInstance().OpenMenu(LotoMenu.GetInstance());
    }
    private static void LotoAnimMenu_Back(object obj)
    {
    }
    /// <summary>
    /// Returns false, like RaidBossPop_OverwriteCheck.
    /// </summary>
    private static bool LotoAnimMenu_OverwriteCheck(LinkedListNode<TRANS_LOG> obj)
    {
        //止まらない Ok Akなら次の画面 削除なら 止める
        return false;
    }

    //==================================================//
    //=== リザルトリスト（ガシャ） ================//
    private static void LotoResultListMenu_AddAction(object obj, bool trans)
    {
        // The result list's return goes through Instance.Back().
        LotoMenuResultList.GetInstance().ReturnAction = () =>
        {
            Instance.Back();
        };
        // The list position is reset on every call, whatever the payload or trans.
        LotoMenuResultList.GetInstance().ResetListPosition();
        if (obj != null)
        {
            // obj must be a LOTO_RESULTLIST_INFO when it is not null.
            LOTO_RESULTLIST_INFO info = (LOTO_RESULTLIST_INFO)obj;
            //スクラッチ　結果リストの場合
            if (!trans && info.MyListType == LotoMenuResultList.ResultType.ScratchBeforeAnim)
            {
                //アニメの代わりにF5保存没対応で、トランスしなかった場合、結果からリザルトリストの状態に
                info.MyListType = LotoMenuResultList.ResultType.ScratchAfterAnim;
            }
            // For example, trans = false with ScratchBeforeAnim results in ListType
            // ScratchAfterAnim. trans = true keeps ScratchBeforeAnim, and any other list type
            // passes through unchanged.
            LotoMenuResultList.GetInstance().ListType = info.MyListType;
            // The retry action comes from the payload; with a null payload, ListType and Retry
            // keep their previous values.
            LotoMenuResultList.GetInstance().Retry = info.MyRetryAction;
        }
        // The result list opens under LotoMenu, like the animation screen.
        LotoMenu.GetInstance().SetOpenMenu(LotoMenuResultList.GetInstance(), true);
        MainMenu.GetInstance().OpenMenu(LotoMenu.GetInstance());
    }
    /// <summary>
    /// Empty, like the other _Back handlers.
    /// </summary>
    private static void LotoResultListMenu_Back(object obj)
    {
    }
}
