/*
 * Describes one scratch panel by id, scratched position and item name.
 */
namespace LitJson.CalreTo
{
    public class ScratchPannelContainer
    {
        public int scratch_pannel_id;
        public int scratched_pos;
        public string item_name;

        public ScratchPannelContainer() { }

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
