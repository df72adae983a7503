/// <summary>
/// Battle definitions of the common data bundle.
/// </summary>
public class BattleDefine
{
	/// <summary>
	/// Entries of BattleRoot.mCommonDataObj (the common data list of the battle bundle).
	/// </summary>
	public enum COMMON_LIST
	{
		ePOINT_AND_ITEM_LIST = 11,	// ポイント・アイテム (BattlePointItem)
	}
}
