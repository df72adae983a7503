/// <summary>
/// Guild facilities (clan equipment), dataContainer.ClanEquipList.
/// </summary>
public static class ClanEquip
{
	// ClanEquipList の並び (equip_id): 0 主人公のHP, 1 SPボーナス, 2 ユニットのHP, 3 ATK, 4 DEF
	public enum SNAP
	{
		HP_PLAYER_NUM = 0,
		SP_BONUS_NUM = 1,
		HP_PLUS_NUM = 2,
		ATK_LV_NUM = 3,
		DEF_LV_NUM = 4,
	}
}
