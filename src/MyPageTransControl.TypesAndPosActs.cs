/*
 * Holds the parameter structs that callers box into an object for screen transitions, plus static
 * handler triples, each an open handler, a close handler and a log predicate matching the delegate
 * types in TRANS_ACTION. Open handlers take the boxed parameter, configure a menu singleton, then
 * register it with MainMenu. Most go through OtherMenu or GuildMenu with SetOpenMenu and
 * OpenManager, while the chat handlers pick a ChatMenu type and use AddManager, undone by
 * SubManager in their close handlers. Predicates inspect one TRANS_LOG node: chat handlers answer
 * false for any chat screen code and true otherwise, and the rest always answer true.
 */
using System;
using System.Collections.Generic;
using LitJson.CalreTo;

public partial class MyPageTransControl
{
    /// <summary>
    /// Pairs a deck index with a member index inside that deck, constructed deck first, then
    /// member.
    /// </summary>
    public struct PARTY_SELECT_INFO
    {
        public int MyDeckIndex;
        public int MyMemberIndex;

        public PARTY_SELECT_INFO(int deck, int member)
        {
            MyDeckIndex = deck;
            MyMemberIndex = member;
        }
    }

    /// <summary>
    /// Boxed parameter for UnitStatusMenu_PosAct: MyType, MyIndex and MyRet go to
    /// UnitStatusParam.SetParam in that order, and MyDummy, which defaults to null, becomes
    /// UnitStatusParam.m_DummyUser.
    /// </summary>
    public struct UNIT_STATUS_INFO
    {
        // 自分のユニットを表示
        public const int TYPE_VIEW = UnitStatusParam.ListType_GetMyUnit;

        public int MyType;
        public long MyIndex;
        public Action MyRet;
        public UserDetailCardContainer MyDummy;

        public UNIT_STATUS_INFO(int type, long index, Action act, UserDetailCardContainer user = null)
        {
            MyType = type;
            MyIndex = index;
            MyRet = act;
            MyDummy = user;
        }
    }

    /// <summary>
    /// Where the unit status screen was opened from; the value is the screen's list type.
    /// </summary>
    public enum UNIT_STATUS_ORIGIN
    {
        /// <summary>
        /// Shares its value with UNIT_STATUS_INFO.TYPE_VIEW, so both select the same list type.
        /// </summary>
        BEFORE_TRANS_MULT = UnitStatusParam.ListType_GetMyUnit,   // 召喚結果一覧から
    }

    /// <summary>
    /// Mind the argument order: LOTO_INFO takes type then id, while LOTO_ARMY_INFO below takes id
    /// then type, so switching between the two without reordering arguments silently swaps the
    /// values.
    /// </summary>
    public struct LOTO_INFO
    {
        public int MyType;
        public int MyID;

        public LOTO_INFO(int type, int id)
        {
            MyType = type;
            MyID = id;
        }
    }

    public struct LOTO_ARMY_INFO
    {
        public int MyID;
        public int MyType;

        public LOTO_ARMY_INFO( int id, int type)
        {
            MyID = id;
            MyType = type;
        }
    }

    /// <summary>
    /// Bundles the return action, result list type, stone type and top rarity; MyRetry stays null
    /// unless the caller passes a retry action.
    /// </summary>
    public struct LOTO_ANIM_INFO
    {
        public Action MyReturnAct;
        public LotoMenuResultList.ResultType MyResultType;
        public LotoAnimMenu.LOTO_STONE MyStoneType;
        public int MyTopRarity;
        public Action MyRetry;

        public LOTO_ANIM_INFO(Action ret, LotoMenuResultList.ResultType result, LotoAnimMenu.LOTO_STONE type, int rarity, Action retry = null)
        {
            MyReturnAct = ret;
            MyResultType = result;
            MyStoneType = type;
            MyTopRarity = rarity;
            MyRetry = retry;
        }
    }

    /// <summary>
    /// Result list type plus a retry action; unlike LOTO_ANIM_INFO, the retry action here has no
    /// default and must be passed, though null is accepted.
    /// </summary>
    public struct LOTO_RESULTLIST_INFO
    {
        public LotoMenuResultList.ResultType MyListType;
        public Action MyRetryAction;

        public LOTO_RESULTLIST_INFO(LotoMenuResultList.ResultType type, Action act)
        {
            MyListType = type;
            MyRetryAction = act;
        }
    }

    /// <summary>
    /// Search request for GuildMenuSearchResult: a mode, a search word and two integers kept in
    /// plan, limit order; the word is stored as given, null included.
    /// </summary>
    public struct GUILD_SEARCH_INFO
    {
        public GuildMenuSearchResult.Mode MyMode;
        public string MyWord;
        public int MyPlan;
        public int MyLimit;

        public GUILD_SEARCH_INFO(GuildMenuSearchResult.Mode mode, string word, int plan, int limit)
        {
            MyMode = mode;
            MyWord = word;
            MyPlan = plan;
            MyLimit = limit;
        }
    }

    /// <summary>
    /// MyRankId is read as a user id by GuildRankingPersonalMenu_PosAct and as a guild id by the
    /// user page and emblem handlers; MyReturnAct is installed on GuildMenuTop after Back runs.
    /// </summary>
    public struct GVG_RANKING_INFO
    {
        public Int64 MyRankId;
        public Action MyReturnAct;

        public GVG_RANKING_INFO(Int64 id, Action ret)
        {
            MyRankId = id;
            MyReturnAct = ret;
        }
    }

    /// <summary>
    /// One registration per screen: MyTransAction opens it with the boxed parameter and a bool
    /// flag, MyCloseAction tears it down, and MyIsRecordFunction judges a transition log node; the
    /// handlers below fit these three delegate types.
    /// </summary>
    private struct TRANS_ACTION
    {
        public Action<object, bool> MyTransAction;
        public Action<object> MyCloseAction;
        public Func<LinkedListNode<TRANS_LOG>, bool> MyIsRecordFunction;

        public TRANS_ACTION(Action<object, bool> transAct, Action<object> backAct, Func<LinkedListNode<TRANS_LOG>, bool> recFunc)
        {
            MyTransAction = transAct;
            MyCloseAction = backAct;
            MyIsRecordFunction = recFunc;
        }
    }

    /// <summary>
    /// One transition log entry: the screen code string compared by the chat predicates, and the
    /// parameter object stored alongside it.
    /// </summary>
    private struct TRANS_LOG
    {
        public string MyTransCode;
        public object MyTransObject;

        public TRANS_LOG(string code, object obj)
        {
            MyTransCode = code;
            MyTransObject = obj;
        }
    }

    /// <summary>
    /// Pattern shared by most non-chat handlers: select the target screen inside OtherMenu with
    /// SetOpenMenu, then hand OtherMenu to MainMenu.OpenManager; neither the parameter nor the flag
    /// is read here.
    /// </summary>
    private static void FriendIdSearchMenu_PosAct(object obj, bool trans)
    {
        OtherMenu.GetInstance().SetOpenMenu(OtherMenuFriendIDSearch.GetInstance(), true);
        MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
    }

    /// <summary>
    /// Does nothing, unlike the chat close handlers, which remove ChatMenu through SubManager.
    /// </summary>
    private static void FriendIdSearchMenu_CloseAction(object obj)
    {
    }

    /// <summary>
    /// Answers true for every node, whatever its code.
    /// </summary>
    private static bool FriendIdSearchMenu_IsRecord(LinkedListNode<TRANS_LOG> obj)
    {
        return true;
    }

    private static void FriendRequestMenu_PosAct(object obj, bool trans)
    {
        OtherMenu.GetInstance().SetOpenMenu(OtherMenuFriendList.GetInstance(), true);
        MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
    }

    private static void FriendRequestMenu_CloseAction(object obj)
    {
    }

    private static bool FriendRequestMenu_IsRecord(LinkedListNode<TRANS_LOG> obj)
    {
        return true;
    }

    private static void FriendApplyMenu_PosAct(object obj, bool trans)
    {
        // Set before SetOpenMenu, so the reset flag is already in place when OtherMenu opens the
        // request list.
        OtherMenuFriendRequest.GetInstance().ResetListPosition = true;
        OtherMenu.GetInstance().SetOpenMenu(OtherMenuFriendRequest.GetInstance(), true);
        MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
    }

    private static void FriendApplyMenu_CloseAction(object obj)
    {
    }

    private static bool FriendApplyMenu_IsRecord(LinkedListNode<TRANS_LOG> obj)
    {
        return true;
    }

    private static void ShopMenu_PosAct(object obj, bool trans)
    {
        // The shop's return action calls Back on this controller's Instance, and it is installed
        // before the shop opens.
        ShopMenu.GetInstance().SetReturnAct(() => Instance.Back());

        OtherMenu.GetInstance().SetOpenMenu(ShopMenu.GetInstance(), true);
        MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
    }

    private static void ShopMenu_CloseAction(object obj)
    {
    }

    private static bool ShopMenu_IsRecord( LinkedListNode<TRANS_LOG> obj)
    {
        return true;
    }

    private static void UnitStatusBadgeMenu_PosAct(object obj, bool trans)
    {
        // Reference cast: null leaves m_CardData null, while any object that is not a
        // UserDetailCardContainer throws InvalidCastException.
        UnitStatusBadge.GetInstance().m_CardData = (UserDetailCardContainer)obj;
        OtherMenu.GetInstance().SetOpenMenu(UnitStatusBadge.GetInstance(), true);
        MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
    }

    private static void UnitStatusBadgeMenu_CloseAction(object obj)
    {
    }

    private static bool UnitStatusBadgeMenu_IsRecord(LinkedListNode<TRANS_LOG> obj)
    {
        return true;
    }


    private static void UnitStatusMenu_PosAct(object obj, bool trans)
    {

        // With null, SetParam and m_DummyUser are skipped, and the screen opens with whatever
        // UnitStatusParam already holds.
        if (obj != null)
        {
            // Unboxing cast: obj must be a boxed UNIT_STATUS_INFO, or InvalidCastException is
            // thrown.
            UNIT_STATUS_INFO param = (UNIT_STATUS_INFO)obj;

            UnitStatusParam.GetInstance().SetParam(param.MyType, param.MyIndex, param.MyRet);
            UnitStatusParam.GetInstance().m_DummyUser = param.MyDummy;
        }

        OtherMenu.GetInstance().SetOpenMenu(UnitStatusParam.GetInstance(), true);
        MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
    }

    private static void UnitStatusMenu_CloseAction(object obj)
    {
    }

    private static bool UnitStatusMenu_IsRecord(LinkedListNode<TRANS_LOG> obj)
    {
        return true;
    }

    /// <summary>
    /// Opens ChatMenu with no specific chat type and adds it through AddManager rather than
    /// OpenManager; the matching close handler removes it again, and Global.MainChatMenuTab is left
    /// untouched here.
    /// </summary>
    private static void ChatMenu_PosAct(object obj, bool trans)
    {
        ChatMenu.GetInstance().SetOpenMenu(ChatMenu.CHAT_TYPE.NONE);
        MainMenu.GetInstance().AddManager(ChatMenu.GetInstance());
    }

    private static void ChatMenu_CloseAct(object obj)
    {
        MainMenu.GetInstance().SubManager(ChatMenu.GetInstance());
    }

    /// <summary>
    /// Returns false when the node's code is any of the seven chat screen codes and true for
    /// everything else, unlisted codes included; each chat handler below repeats this same list, so
    /// adding a chat code means editing all seven copies to keep them alike.
    /// </summary>
    private static bool ChatMenu_IsRecored(LinkedListNode<TRANS_LOG> obj)
    {
        // Requires a non-null node, as Value is read without a check.
        TRANS_LOG log = obj.Value;

        switch (log.MyTransCode)
        {
            case "ChatMenu":
            case "GuildChatMenu":
            case "GuildHelpChatMenu":
            case "GuildBattleLogMenu":
            case "ChatRoomMenu":
            case "ChatRoomListMenu":
            case "ChatRoomCreateMenu":
                return false;
        }

        return true;
    }

    private static void GuildLogMenu_PosAct(object obj, bool trans)
    {
        // Tab index 0 pairs with GUILD_LOG; the handlers below use 1 for GUILD_HELP, 2 for
        // GUILD_BATTLELOG, 3 for ROOM_LOG and 4 for ROOM_LIST, each written before SetOpenMenu.
        Global.MainChatMenuTab = 0;
        ChatMenu.GetInstance().SetOpenMenu(ChatMenu.CHAT_TYPE.GUILD_LOG);
        MainMenu.GetInstance().AddManager(ChatMenu.GetInstance());
    }

    private static void GuildLogMenu_CloseAct(object obj)
    {
        MainMenu.GetInstance().SubManager(ChatMenu.GetInstance());
    }

    private static bool GuildLogMenu_IsRecored(LinkedListNode<TRANS_LOG> obj)
    {
        TRANS_LOG log = obj.Value;

        switch (log.MyTransCode)
        {
            case "ChatMenu":
            case "GuildChatMenu":
            case "GuildHelpChatMenu":
            case "GuildBattleLogMenu":
            case "ChatRoomMenu":
            case "ChatRoomListMenu":
            case "ChatRoomCreateMenu":
                return false;
        }

        return true;
    }

    private static void GuildHelpMenu_PosAct(object obj, bool trans)
    {
        Global.MainChatMenuTab = 1;
        ChatMenu.GetInstance().SetOpenMenu(ChatMenu.CHAT_TYPE.GUILD_HELP);
        MainMenu.GetInstance().AddManager(ChatMenu.GetInstance());
    }

    private static void GuildHelpMenu_CloseAct(object obj)
    {
        MainMenu.GetInstance().SubManager(ChatMenu.GetInstance());
    }

    private static bool GuildHelpMenu_IsRecored(LinkedListNode<TRANS_LOG> obj)
    {
        TRANS_LOG log = obj.Value;

        switch (log.MyTransCode)
        {
            case "ChatMenu":
            case "GuildChatMenu":
            case "GuildHelpChatMenu":
            case "GuildBattleLogMenu":
            case "ChatRoomMenu":
            case "ChatRoomListMenu":
            case "ChatRoomCreateMenu":
                return false;
        }

        return true;
    }

    private static void GuildBattleLogMenu_PosAct(object obj, bool trans)
    {
        Global.MainChatMenuTab = 2;
        ChatMenu.GetInstance().SetOpenMenu(ChatMenu.CHAT_TYPE.GUILD_BATTLELOG);
        MainMenu.GetInstance().AddManager(ChatMenu.GetInstance());
    }

    private static void GuildBattleLogMenu_CloseAct(object obj)
    {
        MainMenu.GetInstance().SubManager(ChatMenu.GetInstance());
    }

    private static bool GuildBattleLogMenu_IsRecored(LinkedListNode<TRANS_LOG> obj)
    {
        TRANS_LOG log = obj.Value;

        switch (log.MyTransCode)
        {
            case "ChatMenu":
            case "GuildChatMenu":
            case "GuildHelpChatMenu":
            case "GuildBattleLogMenu":
            case "ChatRoomMenu":
            case "ChatRoomListMenu":
            case "ChatRoomCreateMenu":
                return false;
        }

        return true;
    }

    private static void ChatRoomMenu_PosAct(object obj, bool trans)
    {
        Global.MainChatMenuTab = 3;
        ChatMenu.GetInstance().SetOpenMenu(ChatMenu.CHAT_TYPE.ROOM_LOG);
        MainMenu.GetInstance().AddManager(ChatMenu.GetInstance());
    }

    private static void ChatRoomMenu_CloseAct(object obj)
    {
        MainMenu.GetInstance().SubManager(ChatMenu.GetInstance());
    }

    private static bool ChatRoomMenu_IsRecored(LinkedListNode<TRANS_LOG> obj)
    {
        TRANS_LOG log = obj.Value;

        switch (log.MyTransCode)
        {
            case "ChatMenu":
            case "GuildChatMenu":
            case "GuildHelpChatMenu":
            case "GuildBattleLogMenu":
            case "ChatRoomMenu":
            case "ChatRoomListMenu":
            case "ChatRoomCreateMenu":
                return false;
        }

        return true;
    }

    private static void ChatRoomListMenu_PosAct(object obj, bool trans)
    {
        Global.MainChatMenuTab = 4;
        ChatMenu.GetInstance().SetOpenMenu(ChatMenu.CHAT_TYPE.ROOM_LIST);
        MainMenu.GetInstance().AddManager(ChatMenu.GetInstance());
    }

    private static void ChatRoomListMenu_CloseAct(object obj)
    {
        MainMenu.GetInstance().SubManager(ChatMenu.GetInstance());
    }

    private static bool ChatRoomListMenu_IsRecored(LinkedListNode<TRANS_LOG> obj)
    {
        TRANS_LOG log = obj.Value;

        switch (log.MyTransCode)
        {
            case "ChatMenu":
            case "GuildChatMenu":
            case "GuildHelpChatMenu":
            case "GuildBattleLogMenu":
            case "ChatRoomMenu":
            case "ChatRoomListMenu":
            case "ChatRoomCreateMenu":
                return false;
        }

        return true;
    }

    /// <summary>
    /// Unlike the other room handlers, this leaves Global.MainChatMenuTab at its previous value
    /// before opening ROOM_CREATE.
    /// </summary>
    private static void ChatRoomCreateMenu_PosAct(object obj, bool trans)
    {
        ChatMenu.GetInstance().SetOpenMenu(ChatMenu.CHAT_TYPE.ROOM_CREATE);
        MainMenu.GetInstance().AddManager(ChatMenu.GetInstance());
    }

    private static void ChatRoomCreateMenu_CloseAct(object obj)
    {
        MainMenu.GetInstance().SubManager(ChatMenu.GetInstance());
    }

    private static bool ChatRoomCreateMenu_IsRecored(LinkedListNode<TRANS_LOG> obj)
    {
        TRANS_LOG log = obj.Value;

        switch (log.MyTransCode)
        {
            case "ChatMenu":
            case "GuildChatMenu":
            case "GuildHelpChatMenu":
            case "GuildBattleLogMenu":
            case "ChatRoomMenu":
            case "ChatRoomListMenu":
            case "ChatRoomCreateMenu":
                return false;
        }

        return true;
    }

    /// <summary>
    /// Opens the profile screen inside OtherMenu with a new return action; only MyReturnAct is used
    /// here, while the personal, user page and emblem handlers also read MyRankId.
    /// </summary>
    private static void GuildRankingMenu_PosAct(object obj, bool trans)
    {
        // Unboxing: obj must hold a GVG_RANKING_INFO, since null or another type throws before any
        // menu is touched.
        var wrap = (GVG_RANKING_INFO)obj;
        // The lambda captures wrap, a local copy of the unboxed struct; when run, it first calls
        // Back on Instance and only then assigns MyReturnAct to GuildMenuTop.m_ReturnAct, the same
        // order the three handlers below follow.
        OtherMenuProfile.GetInstance().m_ReturnAct = () =>
        {
            Instance.Back();
            GuildMenuTop.GetInstance().m_ReturnAct = wrap.MyReturnAct;
        };

        OtherMenu.GetInstance().SetOpenMenu(OtherMenuProfile.GetInstance(), true);
        MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
    }

    private static void GuildRankingMenu_CloseAct(object obj)
    {
    }

    private static bool GuildRankingMenu_IsRecored(LinkedListNode<TRANS_LOG> obj)
    {
        return true;
    }

    private static void GuildRankingPersonalMenu_PosAct(object obj, bool trans)
    {
        var wrap = (GVG_RANKING_INFO)obj;
        FriendProfile.GetInstance().m_ReturnAct = () =>
        {
            Instance.Back();
            GuildMenuTop.GetInstance().m_ReturnAct = wrap.MyReturnAct;
        };

        // Here MyRankId serves as the profile's user id.
        FriendProfile.GetInstance().m_UserID = wrap.MyRankId;
        OtherMenu.GetInstance().SetOpenMenu(FriendProfile.GetInstance(), true);
        MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
    }

    private static void GuildRankingPersonalMenu_CloseAct(object obj)
    {
    }

    private static bool GuildRankingPersonalMenu_IsRecored(LinkedListNode<TRANS_LOG> obj)
    {
        return true;
    }

    private static void GuildRankingUserPageMenu_PosAct(object obj, bool trans)
    {
        var wrap = (GVG_RANKING_INFO)obj;
        OtherGuildMemberMenu.GetInstance().m_ReturnAct = () =>
        {
            Instance.Back();
            GuildMenuTop.GetInstance().m_ReturnAct = wrap.MyReturnAct;
        };

        // Here MyRankId becomes the guild id, and the screen opens inside GuildMenu rather than
        // OtherMenu.
        OtherGuildMemberMenu.GetInstance().GuildID = wrap.MyRankId;
        GuildMenu.GetInstance().SetOpenMenu(OtherGuildMemberMenu.GetInstance(), true);
        MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
    }

    private static void GuildRankingUserPageMenu_CloseAct(object obj)
    {
    }

    private static bool GuildRankingUserPageMenu_IsRecored(LinkedListNode<TRANS_LOG> obj)
    {
        return true;
    }

    private static void GuildRankingDecorateMenu_PosAct(object obj, bool trans)
    {
        var wrap = (GVG_RANKING_INFO)obj;
        // This screen's return field is spelled m_Return_act, not m_ReturnAct.
        GuildMenuGuildEmblem.GetInstance().m_Return_act = () =>
        {
            Instance.Back();
            GuildMenuTop.GetInstance().m_ReturnAct = wrap.MyReturnAct;
        };

        GuildMenuGuildEmblem.GetInstance().GuildID = wrap.MyRankId;
        // ChangeUserList is cleared on every open from this path, and MyRankId again serves as the
        // guild id.
        GuildMenuGuildEmblem.GetInstance().ChangeUserList = false;
        GuildMenu.GetInstance().SetOpenMenu(GuildMenuGuildEmblem.GetInstance(), true);
        MainMenu.GetInstance().OpenManager(GuildMenu.GetInstance());
    }

    private static void GuildRankingDecorateMenu_CloseAct(object obj)
    {
    }

    private static bool GuildRankingDecorateMenu_IsRecored(LinkedListNode<TRANS_LOG> obj)
    {
        return true;
    }
}
