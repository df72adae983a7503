/*
 * Extends the user list entry with support-choice fields such as friend and NPC flags, card stats
 * and leader skill text, which ToJson serializes.
 */
namespace LitJson.CalreTo
{
  public class SupportUserListContainer : UserListContainer
  {
    public int point;
    public int is_friend;
    public int is_npc;
    public int sp;
    public int rarity;
    public int evo_lv;
    public int evo_max;
    public int card_max_level;
    public int last_atk;
    public int last_def;
    public int last_hp;
    public string leader_skill_name;
    public string leader_skill_summary;
        public string ToJson()
{
    return JsonMapper.ToJson(this);
}
    }
}
