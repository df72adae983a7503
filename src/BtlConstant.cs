/// <summary>
/// Battle constants of the data loader.
/// </summary>
struct BtlConstant
{
	/// <summary>
	/// Own card slots whose voice is loaded, friend included.
	/// </summary>
	public const int PLAYER_BATTLE_OBJECT_MAX = BattleCard.BATTLE_CARD_MAX;
}
