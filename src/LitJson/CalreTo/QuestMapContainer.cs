/*
 * Pairs a DbResAreaCountry with its QuestAreaContainer areas; the nested Mode enum names the
 * normal (0) and EX (1) quest pages.
 */
namespace LitJson.CalreTo
{
    public class QuestMapContainer
    {
        public DbResAreaCountry country;
        public QuestAreaContainer[] area;

        public QuestMapContainer() { }

        // 通常 / EXクエストのページ (dataContainer.SelectAreaMode)
        public enum Mode
        {
            Normal = 0,
            Ex = 1,
        }

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
