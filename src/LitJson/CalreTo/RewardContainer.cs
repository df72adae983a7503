/*
 * Describes one reward with a 64-bit id, contents id and type, name, unit name, amount and sub
 * parameter.
 */
namespace LitJson.CalreTo
{
    public class RewardContainer
    {
        public long id;
        public int contents_id;
        public int contents_type;
        public string name;
        public string unit_name;
        public int amount;
        public int sub_param;

        public RewardContainer() {}

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
