/*
 * Holds a reply with one list of event quest containers, writes it back as a JSON object string in
 * ToString, and builds it from JSON text or from a LitJson tree that is already parsed, through
 * the two Parse overloads.
 */
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
   public class GetDailyQuestTopResponse
   {
       public List<LitJson.CalreTo.EventQuestContainer> QuestList { get; set; }

       public override string ToString()
       {
           var fields = new string[] {
                  "\"quest_list\":[" + string.Join(",", QuestList.Select(i => i.ToJson()).ToArray()) + "]"
              };
           return "{" + string.Join(",", fields) + "}";
       }
       public static GetDailyQuestTopResponse Parse(string json)
       {
           return Parse (LitJson.JsonMapper.ToObject (json));
       }
       public static GetDailyQuestTopResponse Parse(LitJson.JsonData jsonData)
       {
	       return JsonExtensions.Create(jsonData, (GetDailyQuestTopResponse)null);
       }
   }
}
