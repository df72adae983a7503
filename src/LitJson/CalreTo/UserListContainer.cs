/*
 * Flat player summary with leader card stats and login timing; ToJson turns it into a JSON string
 * via JsonMapper.
 */
namespace LitJson.CalreTo
{
  public class UserListContainer
  {
    public long user_id;
    public int rank;
    public string name;
    public int leader_card_id;
    public int army_type;
    public int elementType;
    public string last_login;
    public int card_level;
    public int card_atk;
    public int card_def;
    public int card_hp;
    public long time_ago;
        public string ToJson()
{
    return JsonMapper.ToJson(this);
}
    }
}
