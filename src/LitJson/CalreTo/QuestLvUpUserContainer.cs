/*
 * Reports the user's gained experience, resulting level, and friend limit before and after a
 * quest.
 */
namespace LitJson.CalreTo
{
    public class QuestLvUpUserContainer
    {
        public int get_exp;
        public int after_lv;
        public int before_friend_max;
        public int after_friend_max;

        public QuestLvUpUserContainer() {}

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
