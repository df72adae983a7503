/*
 * Carries a result code, a last-check date kept as a string, and a list of support answers.
 * Parsing goes from text to JsonData to Create, and ToString writes the three fields back by hand.
 */
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
    public class GetGvgSupportAnswerResponse
    {
        public int Rescode { get; set; }
        public string LastCheckDate { get; set; }
        /// <summary>
        /// Although the key is user_id_list, each entry is a GvgSupportAnswerListContainer written
        /// by its own ToJson rather than a bare id.
        /// </summary>
        public List<GvgSupportAnswerListContainer> UserIdList { get; set; }

        public override string ToString()
        {
            // UserIdList must be non-null for Select, and an empty list is written as [].
            var fields = new string[] {
                "\"rescode\":" + Rescode.ToJson(),
                "\"last_check_date\":" + LastCheckDate.ToJson(),
                "\"user_id_list\":[" + String.Join(",", UserIdList.Select(i => i.ToJson()).ToArray()) + "]",
            };
            return "{" + String.Join(",", fields) + "}";
        }
        public static GetGvgSupportAnswerResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        public static GetGvgSupportAnswerResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<GetGvgSupportAnswerResponse>();
        }
    }
}
