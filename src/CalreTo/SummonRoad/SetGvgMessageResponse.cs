/*
 * Carries only a result code. Text goes through LitJson into Create, and ToString writes it back
 * as a single-key object.
 */
using LitJson;
using System;
using System.Linq;

namespace CalreTo.SummonRoad
{
    public class SetGvgMessageResponse
    {
        public int Rescode { get; set; }

        public override string ToString()
        {
            var fields = new string[] {
                "\"rescode\":" + Rescode.ToJson(),
            };
            return "{" + String.Join(",", fields) + "}";
        }
        /// <summary>
        /// Malformed text makes JsonMapper.ToObject throw, so the JsonData overload never runs.
        /// </summary>
        public static SetGvgMessageResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        public static SetGvgMessageResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<SetGvgMessageResponse>();
        }
    }
}
