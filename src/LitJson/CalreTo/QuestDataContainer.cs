/*
 * Holds one quest entry's name, info, new flag, per-slot clear flags, DbResQuest data and extra
 * bundle URLs; isClear is true only when every disp_clear flag is true.
 */
namespace LitJson.CalreTo
{
    public class QuestDataContainer
    {
        public QuestDataContainer()
        {	
            // name and info start empty instead of null when the JSON leaves them out; the arrays
            // still start null.
            name = string.Empty;
            info = string.Empty;
        }
        
        public string name;
        public string info;
        public bool disp_new;
        public bool[] disp_clear;
        public DbResQuest[] quest;
        public string[] ext_bundle_url;

        public bool isClear() {
            // disp_clear must be non-null; an empty array counts as cleared.
            for (int i = 0; i < disp_clear.Length; ++i) {
                if (!disp_clear[i]) {
                    return false;
                }
            }

            return true;
        }

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
