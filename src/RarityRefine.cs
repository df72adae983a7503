/// <summary>
/// Rarity filter of the hero quest list: ALL keeps every card, ONE to SIX keep rarity 0 to 5.
/// SEVEN is one past the last, for the reversed button order.
/// </summary>
public enum RarityRefine
{
	ALL = 0,
	ONE,
	TWO,
	THREE,
	FOUR,
	FIVE,
	SIX,
	SEVEN,
}
