/*
 * Holds one raid's settings and state: boss counts, killer card ids, active and pre-quest flags,
 * dates, appeared boss, cost type and a RaidTpContainer.
 */
namespace LitJson.CalreTo
{
    using System;

    public class RaidInfoContainer
    {
        public int raid_id;
        public int num_boss_self;
        public int num_boss_help;
        public int num_boss_help_first;
        public int[] killer_card_ids;
        public int is_active;
        public string start_date;
        public string end_date;
        public int is_clear_pre_quest;
        public int appeared_boss;
        public int cost_type;
        public RaidTpContainer tp;

        public RaidInfoContainer() {}

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }

        public bool IsKillerUnit(int card_id)
        {
			if (killer_card_ids == null || killer_card_ids.Length == 0)
			{
                return false;
			}

            // Array.Exists runs the lambda on each id and stops at the first match; for ids {12,
            // 40} and card_id 40, it returns true on the second id.
            return Array.Exists(killer_card_ids, (int x) => { return x == card_id; });
        }
    }
}
