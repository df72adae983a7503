/*
 * Wraps a list of world city containers. ToString writes it as {"world_city_list":[...]}, giving
 * [] for an empty list, and Parse reads such JSON from text or from a parsed LitJson tree via
 * JsonExtensions.Create.
 */
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
   public class GetWorldCityResponse
   {
       public List<LitJson.CalreTo.WorldCityContainer> WorldCityList { get; set; }

       public override string ToString()
       {
           var fields = new string[] {
                  "\"world_city_list\":[" + string.Join(",", WorldCityList.Select(i => i.ToJson()).ToArray()) + "]"
              };
           return "{" + string.Join(",", fields) + "}";
       }
       public static GetWorldCityResponse Parse(string json)
       {
           return Parse (LitJson.JsonMapper.ToObject (json));
       }
       public static GetWorldCityResponse Parse(LitJson.JsonData jsonData)
       {
	       return JsonExtensions.Create(jsonData, (GetWorldCityResponse)null);
       }
   }
}
