namespace CalreTo
{
	/// <summary>
	/// Raid constants (RaidVersus reads them through the alias Constant). The raid result codes
	/// are the ones QuestMenuConfirmation handles: 700 while a raid quest is started and not yet
	/// cleared (a lost battle keeps it), 701 the raid period is over, 702 the boss is already
	/// defeated, 703 the boss has left.
	/// </summary>
	public static class Constant
	{
		// 救援要請
		public enum ENABLE_RAID_TYPE
		{
			ON = 1,
		}

		// 初見の凶敵
		public enum NewEntry
		{
			ON = 1,
		}

		// 凶敵の状態 (0 is a boss still fighting)
		public enum RAID_BOSS_STATUS_TYPE
		{
			DEAD = 1,			// 討伐
			SURVIVED = 2,		// 逃亡
			FINISHED = 3,		// 終了
		}

		public enum ResCode
		{
			SUCCESS = 0,
			RAID_QUEST_FAIL = 700,
			RAID_ALREADY_FINISHED = 701,
			RAID_BOSS_ALREADY_FINISHED = 702,
			RAID_BOSS_UP_TIME = 703,
			RAID_BOSS_INVALID_TIME = 704,
			RAID_FAIL = 705,
		}
	}
}
