/*
 * Wraps a list of world area containers. ToString writes it as {"world_area_list":[...]}, giving
 * [] for an empty list, and Parse reads such JSON from text or from a parsed LitJson tree via
 * JsonExtensions.Create.
 */
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
   public class GetWorldAreaResponse
   {
       public List<LitJson.CalreTo.WorldAreaContainer> WorldAreaList { get; set; }

       public override string ToString()
       {
           var fields = new string[] {
                  "\"world_area_list\":[" + string.Join(",", WorldAreaList.Select(i => i.ToJson()).ToArray()) + "]"
              };
           return "{" + string.Join(",", fields) + "}";
       }
       public static GetWorldAreaResponse Parse(string json)
       {
           return Parse (LitJson.JsonMapper.ToObject (json));
       }
       public static GetWorldAreaResponse Parse(LitJson.JsonData jsonData)
       {
	       return JsonExtensions.Create(jsonData, (GetWorldAreaResponse)null);
       }
   }
}
