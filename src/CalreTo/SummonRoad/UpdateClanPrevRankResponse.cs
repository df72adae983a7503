/*
 * Carries a result code and a previous rank as ints. Text is parsed into JsonData and filled
 * through Create, and ToString writes both back as a two-key object.
 */
using LitJson;
using System;
using System.Linq;

namespace CalreTo.SummonRoad
{
    public class UpdateClanPrevRankResponse
    {
        public int Rescode { get; set; }
        public int PrevRank { get; set; }

        public override string ToString()
        {
            // The fields are joined with one comma between them, so the output is rescode first
            // and then prev_rank, inside braces.
            var fields = new string[] {
                "\"rescode\":" + Rescode.ToJson(),
                "\"prev_rank\":" + PrevRank.ToJson(),
            };
            return "{" + String.Join(",", fields) + "}";
        }
        public static UpdateClanPrevRankResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        public static UpdateClanPrevRankResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<UpdateClanPrevRankResponse>();
        }
    }
}
