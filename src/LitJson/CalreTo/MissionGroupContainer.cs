/*
 * Groups MissionContainer entries under one id, with a completion flag and a PresentContainer
 * array of completion rewards.
 */
namespace LitJson.CalreTo
{
    public class MissionGroupContainer
    {
        public int mission_group_id;
        public int is_complete;
        public PresentContainer[] comp_rewards;
        public MissionContainer[] mission_list;

        public MissionGroupContainer() {}

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
