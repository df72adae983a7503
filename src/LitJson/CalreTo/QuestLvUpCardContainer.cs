/*
 * Reports one card's experience after a quest: its user card id, previous and gained experience,
 * and its level afterwards.
 */
namespace LitJson.CalreTo
{
    public class QuestLvUpCardContainer
    {
        public long user_card_id;
        public int prev_exp;
        public int get_exp;
        public int after_lv;

        public QuestLvUpCardContainer() {}

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
