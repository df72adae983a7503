/*
 * Carries a result code and a long Cp value. Parsing runs from text to JsonData to Create, and
 * ToString writes the two fields back by hand.
 */
using LitJson;
using System;
using System.Linq;

namespace CalreTo.SummonRoad
{
    public class UpdateClanCpResponse
    {
        public int Rescode { get; set; }
        public long Cp { get; set; }

        public override string ToString()
        {
            // Cp is a long, so it is written through the static JsonExtensions.ToJson call, while
            // Rescode uses the int extension.
            var fields = new string[] {
                "\"rescode\":" + Rescode.ToJson(),
                "\"cp\":" + JsonExtensions.ToJson(Cp),
            };
            return "{" + String.Join(",", fields) + "}";
        }
        public static UpdateClanCpResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        public static UpdateClanCpResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<UpdateClanCpResponse>();
        }
    }
}
