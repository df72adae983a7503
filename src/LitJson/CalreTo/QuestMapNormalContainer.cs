/*
 * Has no fields, so ToJson yields an empty JSON object.
 */
namespace LitJson.CalreTo {
    public class QuestMapNormalContainer {
        public QuestMapNormalContainer() { }

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
