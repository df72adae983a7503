/*
 * Holds the my-page screens' shared constants, enums and master lookup tables. It also holds
 * static fields that keep UI choices while screens change, since statics live for the whole run:
 * sort keys and directions, filters, selections, volumes, and notification and battle settings.
 * Most lookups index a private jagged array by id and return string.Empty for an id outside it; a
 * few clamp or fall back instead. GetAdjustCardParam derives a card's stats at a given level from
 * its base stats and the growth tables in ServerConst. Guild battle IDs for three rounds are
 * cached in memory and saved to PlayerPrefs. UserLimitData turns a limit in seconds into a local
 * deadline.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson.CalreTo;

public static class MyPageData
{
    /// <summary>
    /// Sentinel for "no value", used by the quest selection fields and the GVG ID helpers.
    /// </summary>
    public const int NODATA = -1;

    #region ソートタイプ
    /// <summary>
    /// Sort keys are plain ints shared by the list screens. SortType, UserBadgeListSortType and the
    /// per-screen fields below all reuse these numbers, so renumbering one changes what every
    /// screen that holds it sorts by.
    /// </summary>
    public const int SortTypeRare = 0;
    public const int SortTypeLevel = 1;
    public const int SortTypeElement = 2;
    public const int SortTypeArmy = 3;
    public const int SortTypeHp = 4;
    public const int SortTypeAtk = 5;
    public const int SortTypeDef = 6;
    public const int SortTypeCri = 7;
    public const int SortTypeRange = 8;
    public const int SortTypeSpeed = 9;
    public const int SortTypeEvo = 10;
    public const int SortTypeSp = 11;
    public const int SortTypeMagicPower = 12;
    public const int SortTypeQuality = 13;
    public const int SortTypeProtect = 14;

    public const int SortTypeRank = 15;
    public const int SortTypeLoginDate = 16;
    public const int SortTypeCardNo = 17;
    public const int SortTypeStrength = 18;
    public const int SortTypeContribution = 19;
    public const int SortTypeJob = 20;
    public const int SortTypeTotalContribution = 21;
    public const int SortTypeDonation = 22;
    public const int SortTypeGuildWorkingDays = 23;
    public const int SortTypeGetDate = 24;

    /// <summary>
    /// Sort direction values. Every per-screen direction field below starts at ListSortDowner.
    /// </summary>
    public const int ListSortUpper = 0;
    public const int ListSortDowner = 1;

    /// <summary>
    /// The card sort keys above, by name (BadgeList's card list).
    /// </summary>
    public enum SortType
    {
        Rare = SortTypeRare,
        Level = SortTypeLevel,
        HP = SortTypeHp,
        Attack = SortTypeAtk,
        Defense = SortTypeDef,
        Cri = SortTypeCri,
        AttackSpeed = SortTypeSpeed,
        CostChg = SortTypeEvo,
        SP = SortTypeSp,
        ID = SortTypeCardNo,
        Get = SortTypeGetDate,
    }

    /// <summary>
    /// HIGH is direction 0, the one drawn with the "2" sort-bar sprite, as in CardList.
    /// </summary>
    public enum SortDir
    {
        HIGH = ListSortUpper,
    }

    /// <summary>
    /// The badge sort keys; ints, since they are passed as a sort type.
    /// </summary>
    public static class UserBadgeListSortType
    {
        public const int Element = SortTypeElement;
        public const int Power = SortTypeMagicPower;
        public const int Rarity = SortTypeQuality;
        public const int Protect = SortTypeProtect;
    }
    #endregion

    /// <summary>
    /// Present contents types (contents_type), in the numbering of ItemIconPrefab_v2 and
    /// PresentItemFrameBase: 0 money, 1 orb, 2 card, 3 artifact, 4 item, 5 jewel, 6 medal,
    /// 10 friend slots, 11 and 12 pets.
    /// </summary>
    public enum PresentType
    {
        INVALID = -1,
        OCTAVALUMN = 0,
        ORB = 1,
        CARD = 2,
        ARTIFACT = 3,
        PRESENT_ITEM = 4,
        JEWEL = 5,
        MEDAL = 6,
        BP_ITEM = 7,
        BOX_ITEM = 8,
        FRIEND_NUM = 10,
        PET = 11,
        PET_ITEM = 12,
    }

    public const int ClanNameLength = 8;

    #region 部隊数フィルタ

    /// <summary>
    /// These are bit flags, so filters combine: Fencer | Archer is 5. None is 0. All is -1, which
    /// has every bit set, so an All filter contains any flag tested against it.
    /// </summary>
    [Flags]
    public enum FilterArmy
    {
        None = 0,
        Fencer = 1 << 0,
        Lancer = 1 << 1,
        Archer = 1 << 2,
        Trooper = 1 << 3,
        Sorcerer = 1 << 4,
        Berserker = 1 << 5,
        All = -1,
    }
    #endregion

    #region 属性数フィルタ

    /// <summary>
    /// Same layout as FilterArmy; Fire | Light is 9.
    /// </summary>
    [Flags]
    public enum FilterElement
    {
        None = 0,
        Fire = 1 << 0,
        Water = 1 << 1,
        Wind = 1 << 2,
        Light = 1 << 3,
        Darkness = 1 << 4,
        All = -1,
    }
    #endregion

    #region どこから来たかのフラグ
    /// <summary>
    /// Records which screen led here. m_LastPage is static, so it survives screen changes, and it
    /// starts as Non.
    /// </summary>
    public enum LastPage
    {
        Non,
        Quest,
        EventQuest,
        StoryView,
		GuildBattle,
        RaidMain,
        HeroQuest,
        MusouQuest,
        Round1Quest,
        ReBattleTutorial,
    }
    public static LastPage m_LastPage = LastPage.Non;
    #endregion

    // クエストでひとつ前のリストへエスケープするためのデータ
    public static int LastQuestMapSelectId = NODATA;
    /// <summary>
    /// Like the map id above, these start at NODATA, so there is no earlier list to step back to
    /// until a selection is stored.
    /// </summary>
    public static int LastQuestAreaSelectId = NODATA;
    public static int LastQuestDataSelectId = NODATA;
    public static int LastQuestRankSelectId = NODATA;
    // ストーリーでスライダーを保持
    public static float m_SliderBarPosStory = 0.0f;
    // ストーリーで章のスライダーを保持
    public static float m_SliderBarPosStoryChapter = 0.0f;
	// 直前に選択していたストーリーモードのデータ
	public static int m_LastPlayStoryMode = 0;
    // 直前に選択していたストーリーの章
    public static int m_LastPlayStoryChapter = 0;
    // 直前に選択していたストーリー
    public static int m_LastPlayStory = 0;

    #region カード一覧画面のデータ保持
    /// <summary>
    /// By default all armies and elements are shown, sorted by SortTypeGetDate in the
    /// ListSortDowner direction. The binder and supporter screens keep their own sort key and
    /// direction, so changing one screen's order leaves the others alone.
    /// </summary>
    public static FilterArmy m_UserCardListArmyFilter = FilterArmy.All;
    public static FilterElement m_UserCardListElementFilter = FilterElement.All;
    public static int m_UserCardListSortType = SortTypeGetDate;
    public static int m_BinderSortType = SortTypeHp;            // バインダー画面用
    public static int m_SupporterSortType = SortTypeLevel;      // サポーター選択用
    public static int m_UserCardListSortDir = ListSortDowner;
    public static int m_BinderSortDir = ListSortDowner;            // バインダー画面用
    public static int m_SupporterSortDir = ListSortDowner;      // サポーター選択用
    #endregion
    #region バッジ一覧画面のデータ保持
    /// <summary>
    /// The badge list sorts by SortTypeMagicPower, which UserBadgeListSortType names Power.
    /// </summary>
    public static int m_UserBadgeListSortType = SortTypeMagicPower;
    public static int m_UserBadgeListSortDir = ListSortDowner;
    #endregion
    #region ユーザー一覧画面のデータ保持
    public static int m_UserListSortType = SortTypeRank;
    public static int m_UserListSortDir = ListSortDowner;
    #endregion
    #region ギルド情報のメンバー一覧画面のデータ保持
    /// <summary>
    /// Your own guild's members default to contribution order; other guilds' members default to
    /// strength order.
    /// </summary>
    public static int m_GuildMemberSortType = SortTypeContribution;
    public static int m_GuildMemberSortDir = ListSortDowner;
    public static int m_OtherGuildMemberSortType = SortTypeStrength;
    public static int m_OtherGuildMemberSortDir = ListSortDowner;
    #endregion

    #region プレゼント・ボックスフィルタ
    public static int m_PresentUnitFilter = 0;
    #endregion

    #region 装備中のバッジ情報
    public static long m_SelectBadgeEquipCardId = 0;
    public static long m_SelectBadgeId = 0;
    public static int m_SelectBadgeIndex = 0;
    #endregion

    // BGM音量
    public static float m_BGMVolume = 0.5f;
    // SE音量
    public static float m_SEVolume = 0.5f;
    // ボイス音量
    public static float m_VoiceVolume = 0.5f;
	// お知らせ通知の保持
	public static bool m_NotifyNews = true;
	// ギルド通知の保持
	public static bool m_NotifyGuild = true;
	// LP回復の保持
	public static bool m_NotifyLPRest = true;
    // 探索報酬の保持
    public static bool m_NotifyExplore = true;
    // メッセージ通知の保持
    public static bool m_NotifyMessage = true;
    // ギルド通知の保持
    public static bool m_NotifyGuildWelcome = true;
    public static bool m_NotifyGuildApply = true;
    // 深夜通知の保持
    public static bool m_NotifyMidnight = true;
    // バトルスキップ演出
    public static bool m_BattleSkillEffect = false;
    // バトルスピードアップ
    public static bool m_BattleSpeed = false;
    // バトルオート設定
    public static bool m_BattleAuto = true;
	// ログイン後のお知らせ表示
	public static bool m_LoginAfterNews = true;
    //ギルドログ
    public static bool m_IsPopupGuildLog = true;
    public static bool m_IsPopupRoomLog = true;
	/// <summary>
	/// Unlike the other flags in this group, this one starts false.
	/// </summary>
	public static bool m_IsShopJuelCheck = false;

    #region カードの情報のマスタデータ
    // 職名テキストの先頭'0'から
    static string[][] ArmyNameData = new string[][]
    {
        new string[] { "剣", "tx_c_job_icon_soldier" },             // 0 剣
        new string[] { "槍", "tx_c_job_icon_yarihei" },             // 1 槍
        new string[] { "弓", "tx_c_job_icon_yumihei" },             // 2 弓
        new string[] { "騎", "tx_c_job_icon_kihei" },               // 3 騎
        new string[] { "魔", "tx_c_job_icon_mahoutukai" },          // 4 魔
        new string[] { "重", "tx_c_job_icon_berserker" },           // 5 重
        new string[] { "工", "tx_c_job_icon_kihei" },               // 6 ギルド用
        new string[] { "敵", "tx_c_job_icon_boss" },                // 7 防衛ポイント用
    };
    // 部隊アイコンの'0'から
    public static string GetArmyTypeName(int id)
    {
		// Ids 0 to 7 are valid, and -1 or 8 return string.Empty. Column 0 is the name text and
		// column 1 the icon sprite, so rows 3 and 6 share an icon sprite but have different name
		// text.
		if (-1 < id && id < ArmyNameData.Length)
        {
            return ArmyNameData[id][0];
        }
        return string.Empty;
    }
    /// <summary>
    /// Same bounds as GetArmyTypeName, but reads the icon column.
    /// </summary>
    public static string GetArmyIconName(int id)
    {
		if (-1 < id && id < ArmyNameData.Length)
        {
            return ArmyNameData[id][1];
        }
        return string.Empty;
    }

    // 属性テキストの'0'から
    static string[][] ElementData = new string[][]
    {
        new string[] { "火", "tx_c_card_l_r", "tx_c_card_s_r", "tx_c_card_job_rd", "tx_q_mission_info_iconrd" }, //0火
        new string[] { "水", "tx_c_card_l_b", "tx_c_card_s_b", "tx_c_card_job_bl", "tx_q_mission_info_iconbl" }, //1水
        new string[] { "風", "tx_c_card_l_g", "tx_c_card_s_g", "tx_c_card_job_gr", "tx_q_mission_info_icongr" }, //2風
        new string[] { "光", "tx_c_card_l_y", "tx_c_card_s_y", "tx_c_card_job_ye", "tx_q_mission_info_iconye" }, //3光
        new string[] { "闇", "tx_c_card_l_p", "tx_c_card_s_p", "tx_c_card_job_pu", "tx_q_mission_info_iconpu" }, //4闇
        new string[] { "無", string.Empty, "tx_c_card_s_no", string.Empty, string.Empty }, // 5 ギルドディフェンダー
    };
    public static string GetElementName(int id)
    {
		// Each element getter reads one column of ElementData for ids 0 to 5. Row 5 has
		// string.Empty in columns 1, 3 and 4, so those getters return string.Empty for it, just as
		// for an id out of range.
		if (-1 < id && id < ElementData.Length)
        {
            return ElementData[id][0];
        }
        return string.Empty;
    }
    public static string GetElementCardFrameName(int id)
    {
		if (-1 < id && id < ElementData.Length)
        {
            return ElementData[id][1];
        }
        return string.Empty;
    }
    // 属性テキストの'0'から
    public static string GetElementFaceFrameName(int id)
    {
		if (-1 < id && id < ElementData.Length)
        {
            return ElementData[id][2];
        }
        return string.Empty;
    }
    // ギルドバトル用
    public static string GetElementIconName(int id)
    {
		if (-1 < id && id < ElementData.Length)
        {
            return ElementData[id][3];
        }
        return string.Empty;
    }
    public static string GetElementMissionIconName(int id)
    {
		if (-1 < id && id < ElementData.Length)
        {
            return ElementData[id][4];
        }
        return string.Empty;
    }

    //カード装備バッチ数
    public static int GetEquipBadgeNum(int rarity, int awake)
    {
        // Rarity must be 0..5 and awake must not be negative, otherwise the result is 0. Awake
        // above 4 is capped, so awake 7 with rarity 3 reads ServerConst.BADGE_EQUIP_MAX_TABLE[4,
        // 3].
        if (rarity < 0 || rarity > 5)
        {
            return 0;
        }

        if (awake < 0)
        {
            return 0;
        }
        else if (awake > 4)
        {
            awake = 4;
        }
        return ServerConst.BADGE_EQUIP_MAX_TABLE[awake, rarity];
    }

    //バッチアイコン
    static string[][] BadgeData = new string[][]
    {
		new string[] { "tx_c_badge_atk" },	// 攻撃系
		new string[] { "tx_c_badge_hp" },	// 体力・防御
        new string[] { "tx_c_badge_quick" },	// 射速系
		new string[] { "tx_c_badge_crt" },	// 匠系
		new string[] { "tx_c_badge_def" },	// 防御系
    };
    //バッチアイコン取得
	public static string GetBadgeIconName(int id)
    {
        // Returns the base sprite name with no rarity suffix. Ids 0 to 4 are valid.
        if (0 <= id && id < BadgeData.Length)
        {
            return BadgeData[id][0];
        }
        return string.Empty;
    }    
    public static string GetBadgeIconName(long id, int rarity)
    {
        // The long id is cast to int and then handled by the int overload.
        return GetBadgeIconName((int)id, rarity);
    }
    public static string GetBadgeIconName(int id, int rarity)
    {
        if (id < 0 || id >= BadgeData.Length)
        {
            return string.Empty;
        }

        // The suffix is rarity - 1, with a floor of 1. Rarity 4 gives suffix 3, while rarity 0, 1
        // and 2 all give 1.
        int index = rarity - 1;
        if (index < 1)
        {
            index = 1;
        }

        return BadgeData[id][0] + index.ToString();
    }

    //バッジレアリティ
    static string[] BadgeRarityName = new string[]
    {
        "並",//0
        "並",//1
        "並",//2
        "良",//3
        "特良",//4
        "極良",//5
    };
    public static string GetBadgeRarityName(int rarity)
    {
        // Rarities 0 to 2 share one label; 3, 4 and 5 each have their own.
        if(0 <= rarity && rarity < BadgeRarityName.Length)
        {
            return BadgeRarityName[rarity];
        }
        return string.Empty;
    }

    //ステージデータ
    static string[][] StageData = new string[][]
    {
        // ステージ名、ステージ名sprite名、ステージ画像sprite名
        new string[] { "首都ネファス", "tx_q_mission_name1", "tx_q_quest_map1" },//0
        new string[] { "田園都市アグリス", "tx_q_mission_name2", "tx_q_quest_map2" },//1
        new string[] { "要塞都市アル・ツェ", "tx_q_mission_name3", "tx_q_quest_map3" },//2
        new string[] { "山村ベルク", "tx_q_mission_name4", "tx_q_quest_map4" },//3
        new string[] { "海港都市ハーフェン", "tx_q_mission_name5", "tx_q_quest_map5" },//4
        new string[] { "商業都市クラージュ", "tx_q_mission_name6", "tx_q_quest_map6" },//5
        new string[] { "廃都市ルイン", "tx_q_mission_name7", "tx_q_quest_map7" },//6
        new string[] { "雪原都市ヴェンデッタ", "tx_q_mission_name8", "tx_q_quest_map8" },//7
        new string[] { "砂塵都市ワスティタス", "tx_q_mission_name9", "tx_q_quest_map9" },//8
        new string[] { "古都アンシャン", "tx_q_mission_name10", "tx_q_quest_map10" },//9
        new string[] { "天を貫く塔", "tx_q_mission_name11", "tx_q_quest_map11" },//10
        new string[] { "監獄都市レウス", "tx_q_mission_name12", "tx_q_quest_map12" },//11
        new string[] { "マーレ海", "tx_q_mission_name13", "tx_q_quest_map13" },//12
        new string[] { "賢者の里", "tx_q_mission_name14", "tx_q_quest_map14" },//13
        new string[] { "惑星の中枢ネイヴル", "tx_q_mission_name15", "tx_q_quest_map15" },//14
    };
    //ステージ名取得
    public static string GetStageName(int id)
    {
        // StageData holds 15 stages, ids 0 to 14. Each stage getter returns one column for the id,
        // or string.Empty outside that range.
        if (id < 0 || id >= StageData.Length)
        {
            return string.Empty;
        }
        return StageData[id][0];
    }
    //ステージ名sprite名取得
	public static string GetStageNameSprite(int id)
    {
        if (id < 0 || id >= StageData.Length)
        {
            return string.Empty;
        }
        return StageData[id][1];
    }
    //ステージ画像sprite名取得
    public static string GetMapImageSpriteName(int id)
    {
        if (id < 0 || id >= StageData.Length)
        {
            return string.Empty;
        }
        return StageData[id][2];
    }

    /// <summary>
    /// Element ids in ElementData's numbering. Rows are stages 0 to 10 and columns are areas 0 to
    /// 4.
    /// </summary>
    static int[][] AreaElement = new int[][]{
        new int[] { 1, 2, 4, 1, 3 },	//首都ネファス(水風闇水光)
        new int[] { 0, 2, 4, 0, 3 },	//田園都市アグリス(火風闇火光)
        new int[] { 4, 0, 3, 3, 4 },	//要塞都市アル・ツェ(闇火光光闇)
        new int[] { 2, 4, 0, 1, 0 },	//山村ベルク(風闇火水火)
        new int[] { 2, 3, 0, 2, 1 },	//海港都市ハーフェン
        new int[] { 2, 3, 0, 2, 1 },	//商業都市クラージュ
        new int[] { 2, 3, 0, 2, 1 },	//廃都市ルイン
        new int[] { 2, 3, 0, 2, 1 },	//雪原都市ヴェンデッタ
        new int[] { 2, 3, 0, 2, 1 },	//砂塵都市ワスティタス
        new int[] { 2, 3, 0, 2, 1 },	//古都アンシャン
        new int[] { 2, 3, 0, 2, 1 },	//天を貫く塔(風光火風水)
    };

    // エリア属性のアイコン
    static string[] AreaElementIconName = new string[] {
        "tx_q_mission_info_iconrd",
        "tx_q_mission_info_iconbl",
        "tx_q_mission_info_icongr",
        "tx_q_mission_info_iconye",
        "tx_q_mission_info_iconpu",
        "tx_q_mission_info_iconno",
        };

    public static int GetAreaElement(int stage_id, int area_id)
    {
        // Ids past the table fall back to element 0; for example, stage 12 returns 0.
        if (stage_id < AreaElement.Length && area_id < AreaElement[stage_id].Length)
        {
            return AreaElement[stage_id][area_id];
        }
        return 0;
    }
    public static string GetAreaElementIconName(int element_id)
    {
        return AreaElementIconName[element_id];
    }

    // ステージごとのエリア属性アイコンの表示位置
    static Vector2[][] AreaIconPos = new Vector2[][] {
        new Vector2[] { new Vector2( 323, -83), new Vector2(  32, -5), new Vector2( 170, 184),  new Vector2(-320, 40),  new Vector2(-130,-149) },//首都ネファス
        new Vector2[] { new Vector2( -99, 193), new Vector2(-253, 23), new Vector2( 190, 138),  new Vector2(  33,-65),  new Vector2( 333,-22) },//田園都市アグリス
        new Vector2[] { new Vector2(-127, 188), new Vector2( 171,139), new Vector2(-306,  61),  new Vector2( -28,-15),  new Vector2( 263,-65) },//要塞都市アル・ツェ
        new Vector2[] { new Vector2(-170, 200), new Vector2(  43,110), new Vector2(-229, -42),  new Vector2( 140,-100), new Vector2( 327, 39) },//山村ベルク
        new Vector2[] { new Vector2( 325, -47), new Vector2( 207, 77), new Vector2(  -6, 197),  new Vector2(-162, 53),  new Vector2(-330, -48) },//海港都市ハーフェン
    };
    /// <summary>
    /// Instead of failing, a stage past the five rows falls back to stage 0, and an area past its
    /// row falls back to area 0. For example, stage 7, area 2 returns the first stage's third
    /// position, (170, 184).
    /// </summary>
    public static Vector2 GetAreaIconPos(int stage_id, int area_id)
    {
        if (stage_id >= AreaIconPos.Length)
        {
            stage_id = 0;
        }
        if (area_id >= AreaIconPos[stage_id].Length)
        {
            area_id = 0;
        }
        return AreaIconPos[stage_id][area_id];
    }

    // チャットルームのノード数
    public static int ChatRoomNodeNum = 300;
    public static int ChatRoomViewNodeNum = 100;
    
    //ルームアイコン
    static string[] ChatRoomIconName = new string[] {
        "tx_c_ch_roomsetting_icon_zatugaku",
        "tx_c_ch_roomsetting_icon_senyuu",
        "tx_c_ch_roomsetting_icon_situmon",
        "tx_c_ch_roomsetting_icon_youbou",
    };
    public static string GetChatRoomIconName(int type)
    {
        // Room types are 0 to 3; any other value gives string.Empty.
        if (type < 0 || type >= ChatRoomIconName.Length)
        {
            return string.Empty;
        }
        return ChatRoomIconName[type];
    }

    //ギルド職名
    static string[] ClanJob = new string[] { "メンバー", "サブマス", "マスター", };
    public static string GetClanJobName(int job)
    {
        if (job < 0 || job >= ClanJob.Length)
        {
            return string.Empty;
        }
        return ClanJob[job];
    }
    //ギルドスタイル
    static string[] ClanStyle = new string[] { "まったり", "こつこつ", "がっつり", };
    public static string GetClanStyleName(int job)
    {
        if (job < 0 || job >= ClanStyle.Length)
        {
            return string.Empty;
        }
        return ClanStyle[job];
    }
    //ギルド加入方法
    static string[] ClanAddLimit = new string[] { "自動確認", "手動確認" };
    public static string GetClanAddLimit(int add_limit)
    {
        if (add_limit < 0 || add_limit >= ClanAddLimit.Length)
        {
            return string.Empty;
        }
        return ClanAddLimit[add_limit];
    }
    //ギルドエリア獲得ポイントステータス
    static string[] CrystalName = new string[] { "bl", "gr", "pu", "rd", "ye", };
    public static string GetCrystalSpriteName(int type, int step)
    {
        // Type 0 to 4 picks the suffix. Step counts from 0 and goes into the name plus one, so
        // type 3, step 2 gives the prefix, then 3, then the fourth suffix.
        if (type < 0 || type > CrystalName.Length - 1)
        {
            return string.Empty;
        }
        return "tx_g_invest_jw_" + (step + 1) + CrystalName[type];
    }

    //ギルドの順位
    static string[] ClanRnakName = new string[] { "Dランク", "Cランク", "Bランク", "Aランク", "Sランク", };
    public static string GetClanRank(int clan_area_id)
    {
        // Valid indexes are 0 to 4; any other value gives string.Empty.
        if (clan_area_id < 0 || ClanRnakName.Length <= clan_area_id)
        {
            return string.Empty;
        }
        return ClanRnakName[clan_area_id];
    }

    //レアリティ名
    static string[][] RarityData = new string[][]
    {
        new string[] { "N", "tx_c_card_l_bg_n" },//0:紅
        new string[] { "R", "tx_c_card_l_bg_r" },//1:煌
        new string[] { "HR","tx_c_card_l_bg_hr"},//2:金
        new string[] { "SR","tx_c_card_l_bg_sr"},//3:虹
        new string[] { "SSR", "tx_c_card_l_bg_ssr" },//4:銀
        new string[] { "LR","tx_c_card_l_bg_l" },//5:伝説
    };
    public static string GetRarityCardFrame(int rarity)
    {
        if (rarity < 0 || rarity >= RarityData.Length)
        {
            return string.Empty;
        }
        return RarityData[rarity][1];
    }

    //攻撃速度
    static string[] AttackSpeedName = new string[] { "凄く早い", "早い", "遅い", "凄く遅い" };
    public static string GetAttackSpeedName(float atk_speed)
    {
        // Bands are checked from fastest down. 2.5 and above is index 0, 2.3 up to 2.5 is index 1,
        // 1.4 up to 2.3 is index 2, and below 1.4 is index 3. So 2.4 gives index 1.
        if (2.5f <= atk_speed) return AttackSpeedName[0];
        if (2.3f <= atk_speed) return AttackSpeedName[1];
        if (1.4f <= atk_speed) return AttackSpeedName[2];
        return AttackSpeedName[3];
    }

    //射程
    static string[] AttackRangeName = new string[] { "凄く広い", "広い", "狭い", "凄く狭い" };
    public static string GetAttackRangeName(float atk_range)
    {
        // Same banding on range, with lower bounds 300, 240 and 120. So 250 gives index 1 and 100
        // gives index 3.
        if (300f <= atk_range) return AttackRangeName[0];
        if (240f <= atk_range) return AttackRangeName[1];
        if (120f <= atk_range) return AttackRangeName[2];
        return AttackRangeName[3];
    }

    // カード情報を補正値で計算する（仮）
    public static Dictionary<string, int> GetAdjustCardParam(int temp_level, UserDetailCardContainer card_data)
    {
        // Unpacks the container's fields into the overload below. temp_level is the level to
        // compute stats for.
        return GetAdjustCardParam(temp_level, card_data.max_level, card_data.base_hp, card_data.base_attack, card_data.base_defense, card_data.awake, card_data.attackSpeed, card_data.critical, (int)card_data.growth_type, card_data.awake);
    }
    public static Dictionary<string, int> GetAdjustCardParam(int lv, int maxlv, int base_hp, int base_atk, int base_def, int attack_speed, float attackSpeed, int critical, int growth_type, int awake)
    {
        // 元の最大レベル（１つ進化させている？）
        maxlv -= awake * 5;

        // 成長タイプ用の補正値から算出
        double max_growth_val_h = base_hp * (ServerConst.CARD_GROWTH_MAX[growth_type]);
        double max_growth_val_a = base_atk * (ServerConst.CARD_GROWTH_MAX[growth_type]);
        double max_growth_val_d = base_def * (ServerConst.CARD_GROWTH_MAX[growth_type]);
        // The _pow values are the gain from the base stat to full growth, where full growth is the
        // base times the growth type's CARD_GROWTH_MAX factor. The level cases below apply all of
        // this gain, more than it, or a share of it.
        double max_growth_val_pow_h = max_growth_val_h - base_hp;
        double max_growth_val_pow_a = max_growth_val_a - base_atk;
        double max_growth_val_pow_d = max_growth_val_d - base_def;

        int temp_hp = 0; // ステータスの上昇値
        int temp_ak = 0; // ステータスの上昇値
        int temp_df = 0; // ステータスの上昇値
        int temp_ac = 0; // 効率の上昇値
        double temp_sp = 0; // 攻撃速度の上昇値;

        int total_hp = 0;
        int total_ak = 0;
        int total_df = 0;
        int total_ac = 0;
        int total_sp = 0;
        int real_max_lv = maxlv;

        // At exactly the base max level, the whole gain applies.
        if (lv == maxlv)
        {
            temp_hp = (int)max_growth_val_pow_h;
            temp_ak = (int)max_growth_val_pow_a;
            temp_df = (int)max_growth_val_pow_d;
        }
        else if (lv > maxlv)
        {
            // Past the base max level, the gain keeps rising by gain / (maxlv - 1) for each extra
            // level. For example, gain 490 with maxlv 50 and lv 53 gives 490 + 30 = 520.
            int diff_lv = lv - maxlv;
            temp_hp = (int)max_growth_val_pow_h + (int)((max_growth_val_pow_h / (maxlv - 1)) * diff_lv);
            temp_ak = (int)max_growth_val_pow_a + (int)((max_growth_val_pow_a / (maxlv - 1)) * diff_lv);
            temp_df = (int)max_growth_val_pow_d + (int)((max_growth_val_pow_d / (maxlv - 1)) * diff_lv);
        }
        else if (1 < lv)
        {
            // From level 2 up to just below maxlv, progress val_5 = (lv - 1) / (maxlv - 1) is
            // split into four quarters. num_1_4 picks the quarter and ratio_1_4 the position
            // inside it. growth then interpolates linearly between CARD_GROWTH[growth_type,
            // num_1_4] and the next column. val_5 stays below 1 here, so num_1_4 is at most 3.
            // Level 1 or below matches none of the cases and keeps a gain of 0.
            int cur = lv - 1;
            int max_lv_m = maxlv - 1;
            double val_5 = (double)cur / max_lv_m;
            // Example: lv 26 with maxlv 51 gives val_5 0.5, num_1_4 2 and ratio_1_4 0, so growth
            // is exactly column 2. lv 32 gives val_5 0.62, num_1_4 2 and ratio_1_4 0.48.
            int num_1_4 = (int)Math.Floor(4 * val_5);
            double ratio_1_4 = (val_5 - (0.25 * num_1_4)) / 0.25;
            double gap_1_4 = ServerConst.CARD_GROWTH[growth_type, num_1_4 + 1] - ServerConst.CARD_GROWTH[growth_type, num_1_4];
            double growth = ServerConst.CARD_GROWTH[growth_type, num_1_4] + (gap_1_4 * ratio_1_4);
            // Gains are floored, so any fraction of a point is dropped.
            temp_hp += (int)Math.Floor(max_growth_val_pow_h * growth);
            temp_ak += (int)Math.Floor(max_growth_val_pow_a * growth);
            temp_df += (int)Math.Floor(max_growth_val_pow_d * growth);
        }

        // Each awake adds 1 to the reported critical value.
        if (0 < awake)
        {
            // 効率Lv表示
            temp_ac += awake;
            // 攻撃速度上昇値
            temp_sp += awake * 0.1;
        }

        // 上限Lv表示を進化回数分追加
        real_max_lv += awake * 5;

        // ステータス過渡を最終出力の項目に補正値を加算
        total_hp = base_hp + temp_hp;
        total_ak = base_atk + temp_ak;
        total_df = base_def + temp_df;
        total_sp = (int)((attackSpeed + temp_sp) * 100);
        total_ac = critical + temp_ac;

        // The result has exactly five keys: hp, attack, defence, critical and max_lv.
        Dictionary<string, int> ret_dic = new Dictionary<string, int>();
        ret_dic.Add("hp",       total_hp);
        ret_dic.Add("attack",   total_ak);
        ret_dic.Add("defence",  total_df);
        ret_dic.Add("critical", total_ac);
        // max_lv adds back the awake levels removed at the start, so it equals the maxlv passed
        // in.
        ret_dic.Add("max_lv",   real_max_lv);

        return ret_dic;
    }
    #endregion

    // 画面遷移を跨って保持するなら static

    #region ギルド合言葉保持
    static long[] GVGIDRound = new long[] { MyPageData.NODATA, MyPageData.NODATA, MyPageData.NODATA };
    #region セーブキー
    /// <summary>
    /// Each key is this base plus the round digit, one key for each round from 0 to 2.
    /// </summary>
    const string SaveNameBase = "GvgMapIdRound";          // ギルド合言葉保存用 
    #endregion


    public static void SetGVGID(int round, long id)
    {
        // Rounds outside 0..2 are ignored.
        if (round < 0 || round > 2)
        {
            return;
        }

        // 同じギルドコールIDなら上書きしない
        if (GVGIDRound[round] == id)
        {
            return;
        }

        //データ更新
        GVGIDRound[round] = id;

        string save_name = SaveNameBase + round.ToString();

        // The id is stored as decimal text. PlayerPrefs.Save writes it out now instead of waiting
        // for the application to quit.
        UnityEngine.PlayerPrefs.SetString(save_name, id.ToString());
        UnityEngine.PlayerPrefs.Save();
    }
    public static long GetGVGID(int round)
    {
        if (round < 0 || round > 2)
        {
            return MyPageData.NODATA;
        }

        string save_name = SaveNameBase + round.ToString();

        // The value is read from PlayerPrefs, not from GVGIDRound, so an id saved in an earlier
        // run is found. GetString returns an empty string for a missing key, and that becomes
        // NODATA.
        string key_string = UnityEngine.PlayerPrefs.GetString(save_name);

        if (key_string == null || key_string == string.Empty)
        {
            return MyPageData.NODATA;
        }

        // long.Parse throws if the stored text is not a number.
        long key_long = long.Parse(key_string);

        return key_long;
    }
    public static void DeleteGVGID()
    {
        // Removes the saved key for each of the three rounds.
        for (int i = 0; i < 3; ++i)
        {
            string save_name = SaveNameBase + i.ToString();
            UnityEngine.PlayerPrefs.DeleteKey(save_name);
        }
    }
    #endregion

    #region アイコン拡縮アニメ用データ
    /// <summary>
    /// Scale targets and duration for icon press animations. They are mutable statics, so assigning
    /// one changes it for every later reader.
    /// </summary>
    public static Vector3 m_ScaleHover = new Vector3(1.0f, 1.0f, 1.0f);

    // 大きく移行押下
    public static Vector3 m_ScalePressedExpansion_1 = new Vector3(1.1f, 1.1f, 1.1f);
    // キャラカード画像表示時
    public static Vector3 m_ScalePressedExpansion_2 = new Vector3(1.1f, 1.1f, 1.1f);

    // 少し小さく縮小＋大
    public static Vector3 m_ScalePressedReduction_L_1 = new Vector3(0.95f, 0.95f, 0.95f);//縮小
    public static Vector3 m_ScalePressedReduction_S_1 = new Vector3(0.9f, 0.9f, 0.9f);//戻り

    // 少し小さく縮小＋大
    public static Vector3 m_ScalePressedReduction_L_2 = new Vector3(0.95f, 0.95f, 0.95f);//縮小
    public static Vector3 m_ScalePressedReduction_S_2 = new Vector3(0.9f, 0.9f, 0.9f);//戻り

    public static float m_ScaleDuration = 0.05f;
    #endregion
}

// 期限付きのユーザーデータ
public class UserLimitData
{
    public UserLimitContainer userLimit;
    public DateTime dataLimitTime;

    public void SetUserLimitContainer(UserLimitContainer user_limit)
    {
        userLimit = user_limit;
        // The deadline is the local time now plus limit_time seconds, fixed when this is called.
        // Later changes to userLimit.limit_time do not move it.
        dataLimitTime = DateTime.Now;
        dataLimitTime = dataLimitTime.AddSeconds((double)userLimit.limit_time);
    }

    public void SetUserLimitContainer(int limit_id, long limit_second)
    {
        // Builds a new container from the id and seconds, then sets the deadline the same way as
        // the overload above.
        userLimit = new UserLimitContainer();
        userLimit.limit_id = limit_id;
        userLimit.limit_time = limit_second;
        dataLimitTime = DateTime.Now;
        dataLimitTime = dataLimitTime.AddSeconds((double)userLimit.limit_time);
    }

    // 期限までの残り時間
    public TimeSpan GetElapsedTime()
    {
        DateTime now = DateTime.Now;
        // Time left before the deadline, negative once it has passed. DateTime.Now is local time,
        // the same clock the deadline was set with.
        return dataLimitTime - now;
    }

    // 期限切れ判定
    public bool IsLimitOver()
    {
        // True only once the deadline is strictly in the past. At the exact deadline the remaining
        // ticks are 0, so this returns false.
        return GetElapsedTime().Ticks < 0;
    }
}
