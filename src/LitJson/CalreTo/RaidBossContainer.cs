/*
 * Describes one raid boss: level, HP and maximum HP, card and type data, owner details, timing,
 * flags and status. It also lists the attackers as RaidFriendContainer entries and the rewards
 * gained as PresentContainer entries.
 */
namespace LitJson.CalreTo
{
    public class RaidBossContainer
    {
        public int raid_id;
        public int level;
        public int max_hp;
        public int hp;
        public string name;
        public int cardno;
        public int army_type;
        public int elementType;
        public long owner_user_id;
        public int boss_seq_id;
        public string owner_user_name;
        public long limit_time;
        public long end_time;
        public int new_flag;
        public int status;
        public int owner_user_status;
        public RaidFriendContainer[] attacker_list;
        public PresentContainer[] get_rewards;

        public RaidBossContainer()
        {

        }

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
