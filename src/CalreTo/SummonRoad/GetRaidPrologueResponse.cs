/*
 * Holds a reply with a result code and two container lists, writes them back as one JSON object
 * string, and reads them from JSON text or a parsed LitJson tree. The string Parse only converts
 * the text and hands off to the JsonData one.
 */
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
   public class GetRaidPrologueResponse
   {
       public int Rescode { get; set; }
       public List<LitJson.CalreTo.RaidInfoContainer> RaidInfo { get; set; }
       public List<LitJson.CalreTo.EventQuestContainer> QuestList { get; set; }

       public override string ToString()
       {
           // Keys are written in this array's order, and an empty list writes [].
           var fields = new string[] {
                  "\"rescode\":" + JsonExtensions.ToJson(Rescode),
                  "\"raid_info\":[" + string.Join(",", RaidInfo.Select(i => i.ToJson()).ToArray()) + "]",
                  "\"quest_list\":[" + string.Join(",", QuestList.Select(i => i.ToJson()).ToArray()) + "]"
              };
           return "{" + string.Join(",", fields) + "}";
       }
       public static GetRaidPrologueResponse Parse(string json)
       {
           return Parse (LitJson.JsonMapper.ToObject (json));
       }
       public static GetRaidPrologueResponse Parse(LitJson.JsonData jsonData)
       {
	       return JsonExtensions.Create(jsonData, (GetRaidPrologueResponse)null);
       }
   }
}
