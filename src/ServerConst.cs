/// <summary>
/// Game constants the client computes with, as the server uses them.
/// growth_type: 0 even, 1 early, 2 late. A card reaches base × CARD_GROWTH_MAX at its maximum
/// level before awakening; on the way the gain follows CARD_GROWTH at level progress 0, 1/4, 1/2,
/// 3/4 and 1.
/// </summary>
public static class ServerConst
{
	public static readonly double[] CARD_GROWTH_MAX = { 1.5, 1.5, 1.5 };

	public static readonly double[,] CARD_GROWTH =
	{
		{ 0.0, 0.25, 0.50, 0.75, 1.0 },		// 普通
		{ 0.0, 0.40, 0.65, 0.85, 1.0 },		// 早熟
		{ 0.0, 0.15, 0.35, 0.60, 1.0 },		// 晩成
	};

	// アーティファクトの装備数: rows are awake 0 to 4, columns rarity 0 to 5
	public static readonly int[,] BADGE_EQUIP_MAX_TABLE =
	{
		{ 1, 1, 1, 1, 2, 2 },
		{ 1, 1, 1, 2, 2, 3 },
		{ 1, 1, 2, 2, 3, 3 },
		{ 1, 2, 2, 3, 3, 4 },
		{ 2, 2, 3, 3, 4, 4 },
	};

	// 魔力の強化上限: an artifact of rarity r grows up to BADGE_POWER[r + 1]
	public static readonly float[] BADGE_POWER = { 0f, 10f, 20f, 30f, 40f, 50f, 60f };
}
