/*
 * Carries the same three integers under the same keys and in the same order as
 * CheerForGvgMultiResponse. Text goes through JsonMapper.ToObject into Create, and ToString
 * rebuilds the object by hand.
 */
using LitJson;
using System;
using System.Linq;

namespace CalreTo.SummonRoad
{
    public class CheerForGvgResponse
    {
        public int Rescode { get; set; }
        public int BoostSp { get; set; }
        public int Ap { get; set; }

        public override string ToString()
        {
            var fields = new string[] {
                "\"rescode\":" + Rescode.ToJson(),
                "\"boost_sp\":" + BoostSp.ToJson(),
                "\"ap\":" + Ap.ToJson(),
            };
            return "{" + String.Join(",", fields) + "}";
        }
        public static CheerForGvgResponse Parse(string json)
        {
            // Malformed text makes JsonMapper.ToObject throw before Create is reached, so no
            // partly filled instance comes back.
            return Parse(JsonMapper.ToObject(json));
        }
        public static CheerForGvgResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<CheerForGvgResponse>();
        }
    }
}
