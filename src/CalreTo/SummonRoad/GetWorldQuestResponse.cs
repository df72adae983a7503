/*
 * Holds two lists of quest data, normal and hard. ToString writes them as the two arrays of one
 * JSON object, and Parse fills them from JSON text or a LitJson tree through
 * JsonExtensions.Create.
 */
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
   public class GetWorldQuestResponse
   {
       public List<LitJson.CalreTo.QuestDataContainer> QuestListNormal { get; set; }
       public List<LitJson.CalreTo.QuestDataContainer> QuestListHard { get; set; }

       public override string ToString()
       {
           // Both lists must be set, because Select throws on a null list, while an empty one
           // writes [].
           var fields = new string[] {
                  "\"quest_list_normal\":[" + string.Join(",", QuestListNormal.Select(i => i.ToJson()).ToArray()) + "]",
                  "\"quest_list_hard\":[" + string.Join(",", QuestListHard.Select(i => i.ToJson()).ToArray()) + "]"
              };
           return "{" + string.Join(",", fields) + "}";
       }
       public static GetWorldQuestResponse Parse(string json)
       {
           return Parse (LitJson.JsonMapper.ToObject (json));
       }
       public static GetWorldQuestResponse Parse(LitJson.JsonData jsonData)
       {
	       return JsonExtensions.Create(jsonData, (GetWorldQuestResponse)null);
       }
   }
}
