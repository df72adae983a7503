using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region BattleSet

/// <summary>
/// 定数 ダメージ計算
/// </summary>
struct BattleCalcDamage
{
    public const float DAMAGE_ATTACK_FLOAT = 2.0f;
    public const int DAMAGE_DEFFENSE_INT = 4;
    public const int DAMAGE_DEFFENSE_LAST_INT = 2;
    public const float DAMAGE_ATK_VAL1 = 0.1f;
    public const float DAMAGE_DEF_VAL1 = 0.05f;
    public const int DAMAGE_ATK_RAND1 = 64;
    public const int DAMAGE_ATK_RAND2 = 32;
}

/// <summary>
/// 定数 カード
/// </summary>
struct BattleCard
{
    public const int BATTLE_MY_CARD_MAX = 4;
    public const int BATTLE_CARD_MAX = 5;
}
/// <summary>
/// 定数 武将
/// </summary>
struct BattleGeneral
{
    /// <summary>
    /// Since MAIN_GENERAL_MAX is 1, the only valid main general index is 0.
    /// </summary>
    public const int MAIN_GENERAL_ID = 0;
    public const int MAIN_GENERAL_MAX = 1;
}

/// <summary>
/// 定数 部隊の召喚
/// </summary>
struct BattleGvG
{
    public const float GVG_RESCUE_WAIT = 10.0f;

    public const int GVG_MAX_SUMMON = 10;

    public const int GVG_TIME_LEVEL1 = 20;
    public const int GVG_TIME_LEVEL2 = 40;

    public const float GVG_TIME_ACTIVE1 = 30.0f;
    public const float GVG_TIME_ACTIVE2 = 30.0f;
    public const float GVG_TIME_ACTIVE3 = 30.0f;
}

/// <summary>
/// 定数 ターゲット距離
/// </summary>
struct BattleHitCheck
{
    public const int TOP_HIT_CHECK = 0;
    /// <summary>
    /// Directions run from TOP=0 to RIGHT=3, each one more than the last. MAX_HIT_CHECK (4) is the
    /// count for arrays indexed by them.
    /// </summary>
    public const int DOWN_HIT_CHECK = BattleHitCheck.TOP_HIT_CHECK + 1;
    public const int LEFT_HIT_CHECK = BattleHitCheck.DOWN_HIT_CHECK + 1;
    public const int RIGHT_HIT_CHECK = BattleHitCheck.LEFT_HIT_CHECK + 1;
    public const int MAX_HIT_CHECK = BattleHitCheck.RIGHT_HIT_CHECK + 1;

    public const float HIT_RANGE_DIST = 400.0f;
    /// <summary>
    /// 488 is 8 more than SCREEN_BASE_HALF_WIDTH (480). BOSS_TARGET_HIT_RANGE_DIST below equals
    /// HIT_RANGE_DIST at 400.
    /// </summary>
    public const float SCREEN_RANGE_DIST = 488.0f;
    public const float BOSS_HIT_RANGE_DIST = 780.0f;
    public const float BOSS_TARGET_HIT_RANGE_DIST = 400.0f;
}

/// <summary>
/// 定数 ライン移動コスト
/// </summary>
struct BattleLine
{
    public const float LINE_MOVE_SPEED = 2.50f;
    public const float LINE_ENEMY_POINT = 200.0f;
}

/// <summary>
/// 定数 マップポイント
/// </summary>
struct BattleMap
{
    /// <summary>
    /// The decimal values are 6, 20, 50 and 100, so PEAK is half of PEAK_MAX.
    /// </summary>
    public const int BATTLE_MAP_POINT_MAX = 0x06;
    public const int BATTLE_MAP_ENEMY_WAVE_MAX = 0x14;
    public const int BATTLE_MAP_POINT_PEAK = 0x32;
    public const int BATTLE_MAP_POINT_PEAK_MAX = 0x64;
}

/// <summary>
/// 定数
/// 誤差
/// </summary>
struct BattleMargin
{
    /// <summary>
    /// This is a tolerance of 0.01 for comparing float values, which rarely match exactly after
    /// arithmetic.
    /// </summary>
    public const float FLOAT_MARGIN = 0.01f;
}

/// <summary>
/// 定数 武闘大会の召喚
/// </summary>
struct BattleMatchless
{
    public const int MAT_MAX_SUMMON = 5;
}

/// <summary>
/// 定数
/// メッシュ
/// </summary>
struct BattleMesh
{
    /// <summary>
    /// Vertex indices are RU=0, LD=1, LU=2, RD=3 and MAX=4. Each entry is the previous one plus
    /// one, so inserting or moving an entry renumbers every entry after it and changes MAX.
    /// </summary>
    public const int BATTLE_MESH_VERTICES_RU = 0x00;
    public const int BATTLE_MESH_VERTICES_LD = BattleMesh.BATTLE_MESH_VERTICES_RU + 1;
    public const int BATTLE_MESH_VERTICES_LU = BattleMesh.BATTLE_MESH_VERTICES_LD + 1;
    public const int BATTLE_MESH_VERTICES_RD = BattleMesh.BATTLE_MESH_VERTICES_LU + 1;
    public const int BATTLE_MESH_VERTICES_MAX = BattleMesh.BATTLE_MESH_VERTICES_RD + 1;
}

/// <summary>
/// 定数 オブジェクト
/// </summary>
struct BattleObject
{
    /// <summary>
    /// The decimal values are 25, 100, 5, 10, 6, 50, 10000 for BOSS_SE_START_ID, and 300.
    /// </summary>
    public const int PLAYER_OBJECT_MAX = 0x19;
    public const int ENEMY_OBJECT_MAX = 0x64;
    public const int GENERAL_OBJECT_MAX = 0x05;
    public const int BOSS_OBJECT_MAX = 0x0A;
    public const int DOPPEL_UNIT_MAX = 0x06;
    public const int RECORD_ENEMY_MAX = 0x32;
    public const int BOSS_SE_START_ID = 0x2710;
    public const int UNLOAD_LIST_MAX = 0x012C;
}

/// <summary>
/// 定数 プライオリティ
/// </summary>
struct BattlePriority
{
    /// <summary>
    /// Ground layers step down by 5 from 995 to 965. GROUND_SKILL_FRONT_PRIO breaks that run at 5,
    /// the same value as ENEMY_INCOMING_PRIO and GROUND_UPPER_PRIO.
    /// </summary>
    public const float GROUND_LOWER_PRIO = 995;
    public const float GROUND_PRIO = 990;
    public const float GROUND_OBJECT_PRIO = 985;
    public const float GROUND_UNIT_BREAK_OBJ_PRIO = 980;
    public const float GROUND_UNIT_SELECT_RING_PRIO = 975;
    public const float GROUND_SKILL_BACK_PRIO = 970;
    public const float GROUND_SKILL_FRONT_PRIO = 5;
    public const float GROUND_SKILL_RANGE_PRIO = 965;
    public const float BASE_UNIT_PRIO_VAL = 300;
    public const float UNIT_HP_BAR_PRIO = 25;
    public const float UNIT_TARGET_PRIO = 22;
    public const float UNIT_ICON_PRIO = 20;
    /// <summary>
    /// Only this and UI_EFFECT_PRIO_VAL (-10) are negative, which puts them below every other value
    /// in this set.
    /// </summary>
    public const float UNIT_DAMAGE_ICON_PRIO = -800;
    public const float ENEMY_INCOMING_PRIO = 5;
    public const float EFFECT_PRIO_VAL = 15;
    public const float UI_EFFECT_PRIO_VAL = -10;
    public const float GROUND_UPPER_OBJECT_PRIO = 10;
    public const float GROUND_UPPER_PRIO = 5;
    public const float CHECK_DIST = 4.0f;
}

struct BattleRaceLimitedMap
{
    /// <summary>
    /// Corners run LU, RU, LD, RD here (0 to 3). This differs from BattleMesh (RU, LD, LU, RD) and
    /// BattleUnitPlacementVec (LU, LD, RU, RD), so an index from one of these sets cannot be reused
    /// in another.
    /// </summary>
    public const int MAP_RLIMITED_LU = 0x00;
    public const int MAP_RLIMITED_RU = BattleRaceLimitedMap.MAP_RLIMITED_LU + 1;
    public const int MAP_RLIMITED_LD = BattleRaceLimitedMap.MAP_RLIMITED_RU + 1;
    public const int MAP_RLIMITED_RD = BattleRaceLimitedMap.MAP_RLIMITED_LD + 1;
    public const int MAP_RLIMITED_MAX = BattleRaceLimitedMap.MAP_RLIMITED_RD + 1;
}

/// <summary>
/// 定数 スクリーンサイズ
/// </summary>
struct BattleScreen
{
    public const float SCREEN_BASE_HEIGHT = 640.0f;
    public const float SCREEN_BASE_WIDTH = 960.0f;
    public const float SCREEN_BASE_SUB_WIDTH = 1136.0f;
    /// <summary>
    /// Half sizes are the base sizes halved: 640 / 2 = 320 and 960 / 2 = 480. Change them together
    /// with the base sizes.
    /// </summary>
    public const float SCREEN_BASE_HALF_HEIGHT = 320.0f;
    public const float SCREEN_BASE_HALF_WIDTH = 480.0f;
    public const float SCREEN_TAP_LIMIT_HALF_HEIGHT = 320.0f;
    /// <summary>
    /// The tap limit is narrower than the half width: 480 - 413 leaves 67 units on each side
    /// outside it. The vertical limit equals the full half height of 320.
    /// </summary>
    public const float SCREEN_TAP_LIMIT_HALF_WIDTH = 413.0f;
    public const float SCREEN_GOAL_SUB_X = 80.0f;

    /// <summary>
    /// A Unity orthographic size is half the visible height, so 320 shows the full base height of
    /// 640.
    /// </summary>
    public const float CAMERA_ORTHOGRAPHIC_SIZE = 320.0f;
    public const float CAMERA_ORTHOGRAPHIC_CALC_SIZE = 276.0f;
    public const float CAMERA_ORTHOGRAPHIC_CALC_RATE = 0.86f;
	
	public const float CAMERA_SIZE_MIN = 0.5f;
    public const float CAMERA_SIZE_MAX = 1.25f;
	
    public const float SCREEN_SUMMON_POS_X = 360.0f;
    public const float SCREEN_MY_SUMMON_POS_X = 250.0f;
}

/// <summary>
/// 定数 タイム
/// </summary>
struct BattleTime
{
    /// <summary>
    /// 0x1E is 30 frames per second, and FPS_DELTA_RATE 0.033 is about 1/30 s. The quick pair
    /// doubles both, matching FPS_QUICK_TIME_SCALE 2.0 (0.066 s per frame).
    /// </summary>
    public const int FPS_TIME = 0x1E;
    public const float FPS_TIME_SCALE = 1.0f;
    public const float FPS_QUICK_TIME_SCALE = 2.0f;
    public const float FPS_DELTA_RATE = 0.033f;
    public const float FPS_QUICK_DELTA_RATE = 0.066f;
    public const float FPS_FINISH_SCALE = 0.35f;
    /// <summary>
    /// 0x78 is 120.
    /// </summary>
    public const int ICON_VIEW_TIME = 0x78;
}

struct BattleTouch
{
    public const int FIRST_TOUCH = 0;
    /// <summary>
    /// FIRST_TOUCH and SECOND_TOUCH are 0 and 1, while TOUCH_ONE and TOUCH_TWO are 1 and 2. All of
    /// them derive from FIRST_TOUCH, so changing it shifts every other value.
    /// </summary>
    public const int SECOND_TOUCH = FIRST_TOUCH + 1;
    public const int TOUCH_ONE = FIRST_TOUCH + 1;
    public const int TOUCH_TWO = SECOND_TOUCH + 1;
}

struct BattleTouchMapAttr
{
    /// <summary>
    /// Valid is -1 and invalid is 0, so compare against these constants rather than testing for a
    /// positive value.
    /// </summary>
    public const int ATTR_VALID = -1;
    public const int ATTR_INVALID = 0;
}

struct BattleUnitAtkSe
{
    public const int UNIT_ATK_SE_NO = 0;
    public const int UNIT_END_ATK_SE_NO = UNIT_ATK_SE_NO + 1;
    /// <summary>
    /// There are two sound slots, start at 0 and end at 1, so NUM is 2.
    /// </summary>
    public const int UNIT_ATK_SE_NUM = UNIT_END_ATK_SE_NO + 1;
}

struct BattleUnitDrawParam
{
    public const int FADE_COUNT_MAX = 10;
    public const int LEVEL_MAX = 30;
}

struct BattleUnitMapAttr
{
    //mapユニットアトリビュート
    public const int MAP_ATTR_NORMAL = -1;		//通常	
    /// <summary>
    /// Attributes from here run 0 to 3. MAP_ATTR_NORMAL above is -1 and lies outside that range, so
    /// it cannot serve as a zero-based index.
    /// </summary>
    public const int MAP_ATTR_SLOW = 0;		//速度低下	
    public const int MAP_ATTR_DEATH	= 1;		//死亡 	
    public const int MAP_ATTR_GOAL = 2;		//ゴール 	
    public const int MAP_ATTR_DEFENSE = 3;		//防御	
};

struct BattleUnitParam
{
	public const float SHORT_ASP_MIN = 0.25f; // wait middle.
	public const float LONG_ASP_MIN = 0.35f; // wait long.
	public const float EXAURA_RATE = 1.5f;
};

struct BattleUnitPlacementVec
{
    /// <summary>
    /// Order is LU=0, LD=1, RU=2, RD=3, with MAX=4 as the count. This differs from the corner order
    /// of BattleMesh and BattleRaceLimitedMap.
    /// </summary>
    public const int PLACEMENT_VEC_LU = 0;
    public const int PLACEMENT_VEC_LD = BattleUnitPlacementVec.PLACEMENT_VEC_LU + 1;
    public const int PLACEMENT_VEC_RU = BattleUnitPlacementVec.PLACEMENT_VEC_LD + 1;
    public const int PLACEMENT_VEC_RD = BattleUnitPlacementVec.PLACEMENT_VEC_RU + 1;
    public const int PLACEMENT_VEC_MAX = BattleUnitPlacementVec.PLACEMENT_VEC_RD + 1;
}
#endregion BattleSet

#region UrlSet
public static class UrlConst
{
    /// <summary>
    /// {0:D2} pads the index to at least two digits. For example, 3 gives "tx_q_world_map_icon03",
    /// 100 gives three digits, and a negative index gives "-03".
    /// </summary>
    public const string URL_COUNTRY_ICON = "tx_q_world_map_icon{0:D2}";
    public const string URL_COUNTRY_BG = "tx_q_quest_map{0:D2}";
    public const string URL_CITY_NAME_PLATE = "tx_q_mission_name{0:D2}";
}
#endregion UrlSet

#region ListSet

/// <summary>
/// 付加スキルパターン
/// SkillUtilityが参照しています。
/// </summary>
public enum eADDITIONAL_SKILL_TYPE
{
    //+---------------------------------------------------------------------------
    //|付加なし 
    //+---------------------------------------------------------------------------
    eSKILL_NON = 0,

    //+---------------------------------------------------------------------------
    //|付加スキル固定系 
    //+---------------------------------------------------------------------------
    eSKILL_ST_ATKUP,			//攻撃上昇
    /// <summary>
    /// Values count up from eSKILL_ST_ATKUP = 1, so inserting a skill anywhere before eSKILL_NUM
    /// renumbers every later one.
    /// </summary>
    eSKILL_ST_ATKDOWN,			//攻撃低下
    eSKILL_ST_DEFUP,			//防御上昇
    eSKILL_ST_DEFDOWN,			//防御低下
    eSKILL_ST_PROTECT,			//プロテクト
    eSKILL_ST_ALLBARRIER,		//魔法バリア
    eSKILL_AC_POISON,			//毒
    eSKILL_AC_PARALYSIS,		//マヒ
    eSKILL_AC_SLOW,				//行動遅延
    eSKILL_AC_DARKNESS,			//破綻
    eSKILL_AC_SILENCE,			//沈静
    eSKILL_ST_PROTECTKEEP,		//プロテクトキープ
    eSKILL_AC_PUSH,				//ノックバック
    /// <summary>
    /// This equals 14 and counts eSKILL_NON, so an array sized by it has a slot for "no skill" at
    /// index 0.
    /// </summary>
    eSKILL_NUM,
    eSKILL_ST_CHARM = eSKILL_NUM,	//魅了
    eSKILL_ST_NET,				//捕縛
    eSKILL_ST_NIGHTMARE,		//悪夢
    eSKILL_AC_CONFUSE,			//混乱
    eSKILL_AC_FEAR,				//恐怖
    eSKILL_ST_MUSOU,			//無双オーラ
    eSKILL_MAX,					//付加状態フラグの数
    eADDITIONAL_NUM = eSKILL_MAX,
    eSKILL_ST_NONE = eSKILL_NON,
}

/// <summary>
/// アニメの種類
/// AnimationControllerが参照しています。
/// </summary>
public enum eANIMATION_STATE
{
    eSTATE_WAIT = 0,	//待機
    eSTATE_MOVE = 1,	//移動
    eSTATE_ATTACK = 2,	//攻撃
    eSTATE_DAMAGE01 = 3,//被ダメ
    eSTATE_DAMAGE02 = 4,//被ダメ
    eSTATE_SKILL_WAIT = 5,//スキル待機
    eSTATE_SKILL_ATK = 6,//スキル攻撃
    eSTATE_TYPE01 = 7,	//一般兵
    eSTATE_TYPE02 = 8,	//将
    eSTATE_TYPE03 = 9,	//ボス
    /// <summary>
    /// This equals 10. The explicit numbers above must stay consecutive from 0 for this count to
    /// match.
    /// </summary>
    eSTATE_MAX,
    eSTATE_NONE = eSTATE_MAX,	//未再生
}

/// <summary>
/// 兵種
/// </summary>
public enum eARMY_TYPE
{
    eSOLDIER = 0,	//歩兵
    eLANCER,		//槍兵
    eARCHER,		//弓兵
    eKNIGHT,		//騎兵
    eWIZARD,		//法兵
    eBERSERKER,		//猛者
    eAERIAL,		//飛行
    eEVOLVE,		//進化
    /// <summary>
    /// This equals 8, the number of army types; new types must go before it.
    /// </summary>
    eARMY_NUM,		//兵種の数
    Max = eARMY_NUM,
    // リーダースキルの兵種指定
    eARMY_ATTACK = eSOLDIER,		//歩兵
    eARMY_LIFE = eLANCER,			//槍兵
    eARMY_MOBILITY = eKNIGHT,		//騎兵
    eARMY_RANGED = eARCHER,			//弓兵
    eARMY_FLIGHT = eAERIAL,			//飛行
    eARMY_DEFENSE = eBERSERKER,		//猛者(盾)
    eARMY_SUPPORT = eWIZARD,		//法兵
    eARMY_SECRETARY = eEVOLVE,		//進化
}

/// <summary>
/// 攻撃タイプ
/// SkillUtilityが参照しています。
/// </summary>
public enum eATTACK_TYPE
{
    eSHORT_ATTACK = 0,	//近距離攻撃
    eLONG_ATTACK,		//遠距離攻撃
    eSPECIAL_ATTACK,	//特殊攻撃
    eATTACK_NUM,		//攻撃タイプの数
    eATTACK_PHYSICAL = eSHORT_ATTACK,	//物理(近距離)攻撃
}

/// <summary>
/// コモンバンドルのバイナリ配列
/// </summary>
public enum eBATTLE_COMMON_BUNDLE
{
    eCOOMON_BCEFFECT = 0,	//ボスバトルエフェクト
    eCOMMON_BCOBJECT,		//ボスバトルオブジェクト
    eCOMMON_SCENE,			//バトルシーンオブジェクト
    eCOMMON_NUM,			//バトルエレメントタイプ
}

public enum eABILITY_TYPE
{
    eCRITICAL = 0,
    eSHIELD,
    eRAPID,
    eSKILL,
    eALIVE,
    eBOMB,
    eABILITY_NUM,
}

#endregion ListSet

#region Interface

#region IparamSetFromServer

/// <summary>
/// 兵種　インターフェイス
/// SKillのパラメータ設定
/// </summary>
public interface IArmyParam
{
    /// <summary>
    /// スキルParam変更
    /// </summary>
    void SetArmyParam(sArmyParam sArmyData);

    /// <summary>
    /// スキルParam取得
    /// </summary>
    sArmyParam GetArmyParam();
}


/// <summary>
/// ボス　インターフェイス
/// SKillのパラメータ設定
/// </summary>
public interface IBossParam
{
    /// <summary>
    /// スキルParam変更
    /// </summary>
    void SetBossParam(sBossParam sBossData);

    /// <summary>
    /// スキルParam取得
    /// </summary>
    sBossParam GetBossParam();
}


/// <summary>
/// 弾　インターフェイス
/// SKillのパラメータ設定
/// </summary>
public interface IBulletParam
{
    /// <summary>
    /// スキルParam変更
    /// </summary>
    void SetBulletParam(sBulletParam sBulletData, eARMY_TYPE setArmyType, eELEMENT_TYPE setElementType);

    /// <summary>
    /// スキルParam取得
    /// </summary>
    sBulletParam GetBulletParam();
}


/// <summary>
/// 武将　インターフェイス
/// SKillのパラメータ設定
/// </summary>
public interface IGeneralParam
{
    /// <summary>
    /// スキルParam変更
    /// </summary>
    void SetGeneralParam(sGeneralParam sGeneralData);

    /// <summary>
    /// スキルParam取得
    /// </summary>
    sGeneralParam GetGeneralParam();
}

#endregion IparamSetFromServer

#endregion Interface

#region RaidObjectInfo

[Serializable]
public struct RaidSkillData
{
    public Int32 mSkillID;		// スキルＩＤ 
    public Int32 mRangeType;	// 範囲タイプ
    public float mWidSize;		// 左右の範囲
    public float mHeiSize;		// 上下の範囲
    public float mAtkRate;		// 攻撃上昇レート
    public float mOffsetY;		// 描画位置のオフセット
}

#endregion RaidObjectInfo

public enum ISN_InAppType
{
    Consumable,
    NonConsumable
}

#region temp

public enum ISN_ImageSource {
    Library = 0,
    Album = 1,
    Camera = 2
}
#endregion

#region OneSignal

public interface OneSignalPlatform
{
    void SetLogLevel(OneSignal.LOG_LEVEL logLevel, OneSignal.LOG_LEVEL visualLevel);

    void RegisterForPushNotifications();

    void SendTag(string tagName, string tagValue);

    void SendTags(IDictionary<string, string> tags);

    /// <summary>
    /// This returns nothing, so tag values must reach the caller by some route other than a return
    /// value.
    /// </summary>
    void GetTags();
	
	void DeleteTag(string key);

    void DeleteTags(IList<string> keys);

    void OnApplicationPause(bool paused);

    void IdsAvailable();

    void FireNotificationReceivedEvent(string jsonString, OneSignal.NotificationReceived notificationReceived);
}

#endregion

#region Other

public enum InAppPurchaseState {
	Purchased,
	Failed,
	Deferred,
	Restored
}

public enum  GADInAppResolution {
	RESOLUTION_SUCCESS,
	RESOLUTION_FAILURE,
	RESOLUTION_INVALID_PRODUCT,
	RESOLUTION_CANCELLED
}

public enum IOSDateTimePickerMode {
	/// <summary>
	/// Values start at 1, so the default value 0 is not a named mode.
	/// </summary>
	Time = 1,
	Date = 2,
	DateAndTime = 3,
	CountdownTimer = 4
}

//Possible choices of the user
public enum IOSDialogResult {
	YES = 0,
	NO = 1,
	RATED = 2,
	REMIND = 3,
	DECLINED = 4
}

public enum IOSGalleryLoadImageFormat {
	PNG,
	JPEG
}

public enum MP_MusicPlaybackState
{
	Stopped = 0,
	Playing = 1,
	Paused = 2,
	MPMInterrupted = 3,
	SeekingForward = 4,
	SeekingBackward = 5
}

public enum MP_MusicRepeatMode
{
	Default = 0,
	None = 1,
	One = 2,
	All = 3
}

public enum MP_MusicShuffleMode
{
	Default = 0,
	Off = 1,
	Songs = 2,
	Albums = 3
}

public enum GADBannerSize {
	/// <summary>
	/// BANNER starts at 1 and later members follow as 2 to 5, so the default value 0 matches no
	/// member.
	/// </summary>
	BANNER = 1,
	SMART_BANNER,
	FULL_BANNER,
	LEADERBOARD,
	MEDIUM_RECTANGLE
}

/// <summary>
/// The nine positions run row by row over a 3 by 3 grid, so the row is value / 3 and the column is
/// value % 3. For example, Middle is 4, giving row 1, column 1.
/// </summary>
public enum ScreenPosition {
	UpperLeft,
	UpperMiddle,
	UpperRight,
	Left,
	Middle,
	Right,
	LowerLeft,
	LowerMiddle,
	LowerRight,
}

/**
* Visible state of the achievement,
*
*/
public enum GPAchievementState {
	STATE_UNLOCKED = 0, STATE_REVEALED = 1, STATE_HIDDEN = 2,
}


/**
 * Type of the achievement.
 *
 *
 */
public enum GPAchievementType {
	TYPE_STANDARD = 0, TYPE_INCREMENTAL = 1,
}



public enum GPBoardTimeSpan{
	/// <summary>
	/// TODAY=0, WEEK=1 and ALL_TIME=2 are listed in reverse. The explicit numbers, not the order of
	/// declaration, give the values, and GK_TimeSpan uses the same numbers.
	/// </summary>
	ALL_TIME = 2,
	WEEK = 1,
	TODAY = 0,
}


public enum GPCollectionType {
	GLOBAL = 0, FRIENDS = 1,
}




public enum GPConnectionState {
	STATE_UNCONFIGURED  = 0,
	STATE_DISCONNECTED  = 1,
	STATE_CONNECTING    = 2,
	STATE_CONNECTED     = 3,
};



public enum GPGameRequestType {
	/// <summary>
	/// Values start at 1, so the default value 0 is not a request type.
	/// </summary>
	TYPE_GIFT = 1,
	TYPE_WISH = 2,
};


public enum GPLogLevel {
	VERBOSE = 0,
	INFO = 1,
	WARNING = 2,
	ERROR = 3,
}





public enum GP_AppStateStatusCodes {

	/**
     * No error; the call succeeded.
     */
	STATUS_OK = 0,

	/**
     * An unknown error occurred; inspect logcat to determine the cause
     */
	STATUS_INTERNAL_ERROR = 1,

	/**
     * The key specified a version that was out of date. Reconnect to
     * the AppStateClient to have the current value returned.
     */
	STATUS_CLIENT_RECONNECT_REQUIRED = 2,

	/**
     * No data was found in the local cache (disk or memory), but data may exist if
     * the client reconnects to the service.
     */
	STATUS_NETWORK_ERROR_STALE_DATA = 3,

	/**
     * No data was found in the local cache (disk or memory), and the service was not
     * reachable.
     */
	STATUS_NETWORK_ERROR_NO_DATA = 4,

	/**
     * No data found in the local cache, and the operation is not available
     * at this time.
     */
	STATUS_NETWORK_ERROR_OPERATION_DEFERRED = 5,

	/**
     * No data found in the local cache, and the operation failed.
     */
	STATUS_NETWORK_ERROR_OPERATION_FAILED = 6,

	/**
     * The calling application did not properly configure the values for their
     * game in the developer console.
     */
	STATUS_DEVELOPER_ERROR = 7,

	/// <summary>
	/// Every member carries an explicit number, with gaps from 7 to 14 and from 15 to 2000. These
	/// mirror the service's status codes, so they must not be renumbered or filled in.
	/// </summary>
	STATUS_INTERRUPTED = 14,

	STATUS_TIMEOUT = 15,

	/**
     * An unexpected error occurred while attempting to write data -
     * the attempt to write data should be abandoned.
     */
	STATUS_WRITE_OUT_OF_DATE_VERSION = 2000,

	/**
 * Either the maximum state key limit or maximum data per key limit was exceeded
 */
	STATUS_WRITE_SIZE_EXCEEDED = 2001,

	/**
* An attempt to retrieve a state key that isn't in the application's state data.
*/
	STATUS_STATE_KEY_NOT_FOUND = 2002,

	/**
 * An attempt to write data under a new state key and the maximum number of state
 * keys are already in use.
 */
	STATUS_STATE_KEY_LIMIT_EXCEEDED = 2003
}


public enum  GP_GamesActivityResultCodes {

	/**
     * How the sign-in failed is not indicated. In either case, you can get the user to return
     * back to the sign-in flow by starting the sign-in activity.
     */
	RESULT_SIGN_IN_FAILED = 10002,

	/**
     * Standard activity result: operation canceled.
     */
	RESULT_CANCELED = 0,

	/**
     * Standard activity result: first user-defined activity result.
     */
	RESULT_FIRST_USER = 1,

	/**
     * Standard activity result: operation succeeded.
     */
	RESULT_OK = -1,

	/// <summary>
	/// These codes carry explicit numbers, as do RESULT_SIGN_IN_FAILED (10002) and the Android
	/// activity results RESULT_OK (-1) and RESULT_CANCELED (0) above. Keep them unchanged so they
	/// match the codes the platform returns.
	/// </summary>
	RESULT_RECONNECT_REQUIRED = 10001,
	RESULT_LICENSE_FAILED = 10003,
	RESULT_APP_MISCONFIGURED = 10004,
	RESULT_LEFT_ROOM = 10005,
	RESULT_NETWORK_FAILURE = 10006,
	RESULT_SEND_REQUEST_FAILED = 10007,
	RESULT_INVALID_ROOM = 10008
}

/**
 * Invitation types. An invitation can be for a real-time match or a turn-based match.
 *
 *
 */
public enum GP_InvitationType {
	INVITATION_TYPE_REAL_TIME = 0, INVITATION_TYPE_TURN_BASED = 1,
}



/**
 * Sort order for {@link com.google.android.gms.games.quest.Quests#loadQuests}.
 */

public enum GP_QuestSortOrder {
	/**
     * Sorting quests so that the recently updated ones are at the top of the list.
     */
	SORT_ORDER_RECENTLY_UPDATED_FIRST = 0,

	/**
     * Sorting quests so that those that end soon are at the top of the list.
     *
     * This order is only supported for {@link com.google.android.gms.games.quest.Quests#loadQuests}
     * if all the following quest states are included in the quests loaded:
     * {@link com.google.android.gms.games.quest.Quest#STATE_OPEN},
     * {@link com.google.android.gms.games.quest.Quest#STATE_ACCEPTED} and
     * {@link com.google.android.gms.games.quest.Quest#STATE_FAILED}.
     */
	SORT_ORDER_ENDING_SOON_FIRST = 1
}



/**
 * Description of a quest state as returned by {@link com.google.android.gms.games.quest.Quest#getState()}.
 *
 * The quest state determines what parts of the quest can be accessed.
 *
 * Typically, a quest gets into another state via a certain event like accepting the quest,
 * the clock running out or completing the quest.
 */

public enum GP_QuestState {

	/**
     * Quest is not yet open for acceptance.
     */
	STATE_UPCOMING = 1,

	/**
     * Quest is ready to be accepted.
     */
	STATE_OPEN = 2,

	/**
     * Quest is accepted. Show milestones in this state.
     */
	STATE_ACCEPTED = 3,

	/**
     * Quest has been completed and can no longer be accepted.
     * Show the completion reward in this state.
     *
     * Note that when a quest is completed, the client will receive the completion
     * reward if it is currently connected to Play Games. Otherwise, the completion reward is
     * delivered to the client the next time it connects.
     */
	STATE_COMPLETED = 4,

	/**
     * Quest has failed and can't be accepted any more.
     *
     * Note that this state is only relevant on the client-side as the servers will delete the
     * quests that are in the failed state.
     */
	STATE_EXPIRED = 5,	//starting version 6, this is a synonym for state_failed

	/**
     * Quest has failed.
     */
	STATE_FAILED = 6


}






/**
 * Possible message types supplied to onMessageReceived.
 */

public enum GP_RTM_MessageType {
	/// <summary>
	/// Reliable is 0 and Unreliable is 1, the same numbers as GP_RTM_PackageType and
	/// GK_MatchSendDataMode.
	/// </summary>
	Reliable = 0,
	Unreliable = 1,
}



public enum GP_RTM_PackageType {
	RELIABLE = 0, UNRELIABLE = 1,
};


public enum GP_RTM_ParticipantStatus {
	STATUS_NOT_INVITED_YET = 0,
	STATUS_INVITED = 1,
	STATUS_JOINED = 2,
	STATUS_DECLINED = 3,
	STATUS_LEFT = 4,
	STATUS_FINISHED = 5,
	STATUS_UNRESPONSIVE = 6,
};



public enum GP_RTM_RoomStatus {
	/// <summary>
	/// ROOM_VARIANT_DEFAULT sits at -1, below the room statuses 0 to 3.
	/// </summary>
	ROOM_VARIANT_DEFAULT = -1,
	ROOM_STATUS_INVITING = 0,
	ROOM_STATUS_AUTO_MATCHING = 1,
	ROOM_STATUS_CONNECTING = 2,
	ROOM_STATUS_ACTIVE = 3
};


public enum GP_TBM_MatchesSortOrder {
	SORT_ORDER_MOST_RECENT_FIRST = 0, SORT_ORDER_SOCIAL_AGGREGATION = 1,
}



public enum GP_TBM_MatchStatus {
	MATCH_STATUS_AUTO_MATCHING = 0,
	MATCH_STATUS_ACTIVE = 1,
	MATCH_STATUS_COMPLETE = 2,
	MATCH_STATUS_EXPIRED = 3,
	MATCH_STATUS_CANCELED = 4

};


public enum GP_TBM_MatchTurnStatus {
	MATCH_TURN_STATUS_INVITED = 0,
	MATCH_TURN_STATUS_MY_TURN = 1,
	MATCH_TURN_STATUS_THEIR_TURN = 2,
	MATCH_TURN_STATUS_COMPLETE = 3,
};
/// <summary>
/// GLOBAL is 1 and FRIENDS is 0 here, the reverse of GPCollectionType, so the two enums cannot be
/// converted into each other by value.
/// </summary>
public enum GK_CollectionType {
	GLOBAL = 1, FRIENDS = 0,

}

public enum GK_InviteRecipientResponse {

	Accepted = 0,
	Declined = 1,
	Failed = 2,
	Incompatible = 3,
	UnableToConnect = 4,
	NoAnswer = 5

};

public enum GK_MatchSendDataMode {
	RELIABLE,
	UNRELIABLE

};


public enum GK_MatchType {
	TurnBased,
	RealTime,
};



public enum GK_PhotoSize {
	GKPhotoSizeSmall = 0, GKPhotoSizeNormal = 1
};

public enum GK_PlayerConnectionState
{
	Unknown = 0,
	Connected = 1,
	Disconnected = 2
}



public enum GK_TimeSpan {
	ALL_TIME = 2,
	WEEK = 1,
	TODAY = 0,
}



public enum GK_TurnBasedMatchStatus {
	Unknown = 0,
	Open = 1,
	Ended = 2,
	Matching = 3
};

public enum GK_TurnBasedParticipantStatus {
	Unknown = 0,
	Invited = 1,
	Declined = 2,
	Matching = 3,
	Active = 4,
	Done = 5
};
public enum GooglePurchaseState {
	PURCHASED = 0,
	CANCELED = 1,
	REFUNDED = 2,
}
public enum GoogleGender {


	Unknown = 0,
	Male = 1,
	Female = 2,
}


public enum InstagramPostResult {
	RESULT_OK = 0,
	NO_APPLICATION_INSTALLED = 1,
	USER_CANCELLED = 2,
	SYSTEM_VERSION_ERROR = 3,
	INTERNAL_EXCEPTION = 4,
}

#endregion Other
