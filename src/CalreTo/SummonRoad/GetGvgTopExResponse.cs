/*
 * Carries a result code, position, status, remaining time, AP values, map and schedule lists,
 * boost and combo values, two attack-AP lists and a week number. Parse(string) goes through
 * JsonMapper.ToObject into Parse(JsonData) and Create. ToString writes the thirteen fields back by
 * hand in declaration order.
 */
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
    public class GetGvgTopExResponse
    {
        public int Rescode { get; set; }
        public int Position { get; set; }
        public int GvgStatus { get; set; }
        public long GvgRestTime { get; set; }
        public int Ap { get; set; }
        public int MaxAp { get; set; }
        public List<GvgMapContainer> GvgMapList { get; set; }
        public List<GvgScheduleContainer> GvgScheduleList { get; set; }
        public int BoostSp { get; set; }
        public int ComboCount { get; set; }
        /// <summary>
        /// AttackApStr and AttackAp are separate lists, written as two separate arrays. Nothing in
        /// this class ties their lengths together.
        /// </summary>
        public List<string> AttackApStr { get; set; }
        public List<int> AttackAp { get; set; }
        public int Week { get; set; }

        public override string ToString()
        {
            // All four lists must be non-null, or Select throws ArgumentNullException. AttackAp
            // with two ints is written as a two-item array of their ToJson forms, and any empty
            // list gives [].
            var fields = new string[] {
                "\"rescode\":" + Rescode.ToJson(),
                "\"position\":" + Position.ToJson(),
                "\"gvg_status\":" + GvgStatus.ToJson(),
                "\"gvg_rest_time\":" + JsonExtensions.ToJson(GvgRestTime),
                "\"ap\":" + Ap.ToJson(),
                "\"max_ap\":" + MaxAp.ToJson(),
                "\"gvg_map_list\":[" + String.Join(",", GvgMapList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"gvg_schedule_list\":[" + String.Join(",", GvgScheduleList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"boost_sp\":" + BoostSp.ToJson(),
                "\"combo_count\":" + ComboCount.ToJson(),
                "\"attack_ap_str\":[" + String.Join(",", AttackApStr.Select(i => i.ToJson()).ToArray()) + "]",
                "\"attack_ap\":[" + String.Join(",", AttackAp.Select(i => i.ToJson()).ToArray()) + "]",
                "\"week\":" + Week.ToJson(),
            };
            return "{" + String.Join(",", fields) + "}";
        }
        public static GetGvgTopExResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        public static GetGvgTopExResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<GetGvgTopExResponse>();
        }
    }
}
