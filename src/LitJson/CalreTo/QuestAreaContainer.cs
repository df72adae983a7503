/*
 * Pairs a DbResAreaCity with its QuestDataContainer entries and counts the area as cleared only
 * when each entry reports itself cleared.
 */
namespace LitJson.CalreTo
{
    public class QuestAreaContainer
    {
        public DbResAreaCity area = null;
        public QuestDataContainer[] quest;

        public QuestAreaContainer() { }

        public bool isClear() {
            // quest must be non-null; an empty array returns true, and the first uncleared entry
            // ends the scan with false.
            for (int i = 0; i < quest.Length; ++i) {
                if (!quest[i].isClear()) {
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
