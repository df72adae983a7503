/*
 * Records one attacker's user id, name and damage, as used in RaidBossContainer's attacker list.
 */
namespace LitJson.CalreTo {
    public class RaidFriendContainer {
        public long user_id;
        public string name;
        public int damage;

        public RaidFriendContainer() { }

        public string ToJson() {
            return JsonMapper.ToJson(this);
        }
    }
}
