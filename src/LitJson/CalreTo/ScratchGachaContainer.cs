/*
 * Holds a scratch gacha's full panel list, the panels already scratched, the completion items and
 * message, and the next scratch number, each panel being a ScratchPannelContainer.
 */
namespace LitJson.CalreTo
{
    public class ScratchGachaContainer
    {
        public ScratchPannelContainer[] scratch_pannel_list;
        public ScratchPannelContainer[] scratched_pannel;
        public ScratchPannelContainer[] scratch_comp_item;
        public string scratch_comp_message;
        public int next_scratch_num;

        public ScratchGachaContainer() {}

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
