/*
 * Holds one message with its 64-bit message, recipient and sender ids, title, body, leader card,
 * type, time-ago count and status, as public fields that JsonMapper fills and ToJson serializes.
 */
namespace LitJson.CalreTo
{
    public class MessageContainer
    {
        public long message_id;
        public long to_user_id;
        public long from_user_id;
        public string title;
        public string message;
        public int leader_card_id;
        public int message_type;
        public int army_type;
        public int elementType;
        public string last_login;
        public string date;
        public int is_new;
        public long time_ago;
        public int status;
        
        public MessageContainer() {}

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
