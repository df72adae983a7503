/*
 * Describes one mission by id, name, status, jump target and an array of PresentContainer rewards,
 * mapped to and from JSON by field name.
 */
namespace LitJson.CalreTo
{
    public class MissionContainer
    {
        public int mission_id;
        public string name;
        public int status;
        public string jump_to;
        public PresentContainer[] rewards;

        public MissionContainer() {}

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
