/*
 * Carries one card's master data plus values that depend on the user, as public fields mapped by
 * name through LitJson's JsonMapper. The fields mix snake_case keys with camelCase ones such as
 * elementType and attackSpeed, and each name must match its JSON key exactly.
 */
namespace LitJson.CalreTo
{
    public class MasterCardContainer
    {
        public int card_id;
        public int root_id;
        public int cardno;
        public int evo_lv;
        public int evo_max;
        public string name_f;
        public string card_name;
        public string card_summary;
        public string cv;
        public string illustrator;
        public short rarity;
        public int army_type;
        public int critical;
        public int base_hp;
        public int base_attack;
        public int base_defense;
        public short growth_type;
        public int leader_skill_id;
        public int skill_id;
        public int elementType;
        /// <summary>
        /// attackSpeed, evoOffsetX and evoOffsetY are floats, the only fractional values in this
        /// type.
        /// </summary>
        public float attackSpeed;
        public float evoOffsetX;
        public float evoOffsetY;
        public int card_sub;
        

        public string skill_name;
        public string skill_summary;
        public string leader_skill_name;
        public string leader_skill_summary;
        public string rarity_name;

        public int sell_price;

        // ユーザー依存
        public int cost;
        public int sp;
        public int max_level;
        public int awake_max;
        public int g_state;
        public string g_message;
        public int max_hp;
        public int max_attack;
        public int max_defense;
        public int is_awake;
        

        public MasterCardContainer() {}

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
