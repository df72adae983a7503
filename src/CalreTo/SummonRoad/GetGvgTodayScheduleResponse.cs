/*
 * Carries a result code and the day's schedule entries. Text is parsed into JsonData and filled
 * through Create, and ToString writes both back by hand.
 */
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
    public class GetGvgTodayScheduleResponse
    {
        public int Rescode { get; set; }
        public List<GvgTodayScheduleListContainer> Schedule { get; set; }

        public override string ToString()
        {
            // Schedule must be non-null, or Select throws. Each entry is written by its own ToJson
            // inside brackets, so an empty schedule is written as [].
            var fields = new string[] {
                "\"rescode\":" + Rescode.ToJson(),
                "\"schedule\":[" + String.Join(",", Schedule.Select(i => i.ToJson()).ToArray()) + "]",
            };
            return "{" + String.Join(",", fields) + "}";
        }
        public static GetGvgTodayScheduleResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        public static GetGvgTodayScheduleResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<GetGvgTodayScheduleResponse>();
        }
    }
}
