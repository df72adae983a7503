/// <summary>
/// Card rarity levels, compared with a card's rarity.
/// </summary>
struct eGACHA_RARE_TYPE
{
	public const int RARE_LV_PLATINUM = 3;	// プラチナ
}
