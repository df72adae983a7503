/// <summary>
/// Groups battle constants into const-only structs: status-effect durations, affinity result codes,
/// the scroll background count, and bullet speeds and counts. Nothing here is computed; every value
/// is a compile-time constant that other code reads by name.
/// </summary>
internal struct BattleAccidentState
{
	public const int POISON_TIME = 90;
	public const int POISON_COLOR_TIME = 30;
	
	public const int PARALYSIS_TIME = 10;
	
	public const int DARKNESS_TIME = 20;
	
	public const int SILENCE_TIME = 30;
}

internal struct BattleAffinityVal
{
	/// <summary>
	/// AFFINITY_WEEK is the only negative code; the rest run from 0 to 5 with no gaps.
	/// </summary>
	public const int AFFINITY_NORMAL = 0;		// 等倍
	public const int AFFINITY_FORTE = 1;		// 有利
	public const int AFFINITY_WEEK = -1;			// 不利
	public const int AFFINITY_HEAL = 2;			// 回復
	public const int AFFINITY_KILLER = 3;		// キラー
	public const int AFFINITY_POISON = 4;		// 毒
	public const int AFFINITY_MISS = 5;			// ミス
}

internal struct BattleBg
{
	public const int BATTLE_SCROLL_BG_MAX = 3;
}

internal struct BattleBulletSetting
{
	public const float RAPID_SPEED = 1.0f;
	public const float RAPID_HIGH_SPEED = 0.4f;
	
	/// <summary>
	/// Bullet counts from one to three are named constants.
	/// </summary>
	public const int ONE_BULLET = 1;
	public const int TWO_BULLET = 2;
	public const int THREE_BULLET = 3;
	
	public const int BULLET_DATA_NUM = 2;
	
}
