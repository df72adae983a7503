/*
 * Describes one login-bonus reward cell with its day, contents type, name, amount and item, card,
 * element, army and badge values, mapped to JSON by field name.
 */
namespace LitJson.CalreTo
{
    // ログイン報酬表示データ
    public class LoginStampContainer
    {
        public int day;
        public int contents_type;
        public string name;
        public int amount;
        public int item_id;
        public int card_id;
        public int element_type;
        public int army_type;
        public int badge_id;
        public int badge_rarity;
        
        public LoginStampContainer() { }
        
        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
