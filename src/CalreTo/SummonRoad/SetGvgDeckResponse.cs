/*
 * Carries only a result code. It is parsed through JsonMapper.ToObject and Create, and ToString
 * writes it as a single-key object.
 */
using LitJson;
using System;
using System.Linq;

namespace CalreTo.SummonRoad
{
    public class SetGvgDeckResponse
    {
        public int Rescode { get; set; }

        public override string ToString()
        {
            // With one entry, String.Join adds no separator, so the output is just the rescode
            // pair inside braces.
            var fields = new string[] {
                "\"rescode\":" + Rescode.ToJson(),
            };
            return "{" + String.Join(",", fields) + "}";
        }
        public static SetGvgDeckResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        public static SetGvgDeckResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<SetGvgDeckResponse>();
        }
    }
}
