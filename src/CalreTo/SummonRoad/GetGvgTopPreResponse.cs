/*
 * Carries a result code, a refresh flag held as an int, and a list of attackers. Text becomes
 * JsonData and then an instance through Create, and ToString writes the three fields back by hand.
 */
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
    public class GetGvgTopPreResponse
    {
        public int Rescode { get; set; }
        public int IsRefresh { get; set; }
        /// <summary>
        /// The property is named AttakerList and ToString writes it under attaker_list. Renaming
        /// either one changes the JSON this class produces.
        /// </summary>
        public List<GvgMapAttackContainer> AttakerList { get; set; }

        public override string ToString()
        {
            // AttakerList must be non-null for Select, and an empty list is written as [].
            var fields = new string[] {
                "\"rescode\":" + Rescode.ToJson(),
                "\"is_refresh\":" + IsRefresh.ToJson(),
                "\"attaker_list\":[" + String.Join(",", AttakerList.Select(i => i.ToJson()).ToArray()) + "]",
            };
            return "{" + String.Join(",", fields) + "}";
        }
        public static GetGvgTopPreResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        public static GetGvgTopPreResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<GetGvgTopPreResponse>();
        }
    }
}
