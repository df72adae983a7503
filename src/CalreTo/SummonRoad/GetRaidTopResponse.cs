/*
 * Carries integer counters and ranks plus five container lists, turns them into a JSON object
 * string in ToString, and reads them back through Parse. Parse(string) converts the text with
 * LitJson and passes the tree to Parse(JsonData), which leaves all field mapping to
 * JsonExtensions.Create.
 */
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
   public class GetRaidTopResponse
   {
       public int Rescode { get; set; }
       public int KillCount { get; set; }
       public List<LitJson.CalreTo.RaidBossContainer> BossList { get; set; }
       public List<LitJson.CalreTo.UserBaseContainer> UserBase { get; set; }
       public List<LitJson.CalreTo.PresentContainer> GetReward { get; set; }
       public List<LitJson.CalreTo.PresentContainer> NextReward { get; set; }
       public int QuestCost { get; set; }
       public int QuestCostSp { get; set; }
       public int QuestTime { get; set; }
       public int QuestTimeSp { get; set; }
       public int EnableHelp { get; set; }
       public List<LitJson.CalreTo.RaidInfoContainer> RaidInfo { get; set; }
       public int TotalRank { get; set; }
       public int MaxRank { get; set; }
       public int ClanRank { get; set; }

       public override string ToString()
       {
           // Each entry is a ready "key":value piece, and the pieces are joined with commas inside
           // braces, so key order follows this array. Each list becomes [a,b,...] from its items'
           // own ToJson, and [] when it is empty. LINQ's Select throws ArgumentNullException if
           // any list is null, so all five lists must be set before calling.
           var fields = new string[] {
                  "\"rescode\":" + JsonExtensions.ToJson(Rescode),
                  "\"kill_count\":" + JsonExtensions.ToJson(KillCount),
                  "\"boss_list\":[" + string.Join(",", BossList.Select(i => i.ToJson()).ToArray()) + "]",
                  "\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
                  "\"get_reward\":[" + string.Join(",", GetReward.Select(i => i.ToJson()).ToArray()) + "]",
                  "\"next_reward\":[" + string.Join(",", NextReward.Select(i => i.ToJson()).ToArray()) + "]",
                  "\"quest_cost\":" + JsonExtensions.ToJson(QuestCost),
                  "\"quest_cost_sp\":" + JsonExtensions.ToJson(QuestCostSp),
                  "\"quest_time\":" + JsonExtensions.ToJson(QuestTime),
                  "\"quest_time_sp\":" + JsonExtensions.ToJson(QuestTimeSp),
                  "\"enable_help\":" + JsonExtensions.ToJson(EnableHelp),
                  "\"raid_info\":[" + string.Join(",", RaidInfo.Select(i => i.ToJson()).ToArray()) + "]",
                  "\"total_rank\":" + JsonExtensions.ToJson(TotalRank),
                  "\"max_rank\":" + JsonExtensions.ToJson(MaxRank),
                  "\"clan_rank\":" + JsonExtensions.ToJson(ClanRank)
              };
           return "{" + string.Join(",", fields) + "}";
       }
       public static GetRaidTopResponse Parse(string json)
       {
           return Parse (LitJson.JsonMapper.ToObject (json));
       }
       public static GetRaidTopResponse Parse(LitJson.JsonData jsonData)
       {
	       // The cast null passes no object; its static type only tells the compiler which Create
	       // to use.
	       return JsonExtensions.Create(jsonData, (GetRaidTopResponse)null);
       }
   }
}
