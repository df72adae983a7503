/*
 * Carries the result of clearing a quest: two result codes, status, remaining time, AP values, map
 * and schedule lists, and the point figures that follow. Parse(string) builds a JsonData tree and
 * passes it to Parse(JsonData), which defers to Create. ToString writes all sixteen fields back by
 * hand in declaration order.
 */
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
    public class ClearGvgQuestResponse
    {
        public int Rescode { get; set; }
        public int GvgRescode { get; set; }
        public int GvgStatus { get; set; }
        /// <summary>
        /// GvgRestTime is a long, so ToString writes it through the static JsonExtensions.ToJson
        /// call, while the int fields use ToJson in extension form.
        /// </summary>
        public long GvgRestTime { get; set; }
        public int Ap { get; set; }
        public int MaxAp { get; set; }
        public List<GvgMapContainer> GvgMapList { get; set; }
        public List<GvgScheduleContainer> GvgScheduleList { get; set; }
        public int BoostSp { get; set; }
        public int PointBase { get; set; }
        public int TimeBonus { get; set; }
        public int ComboBonus { get; set; }
        public int Action { get; set; }
        public int IsBring { get; set; }
        public int GvgPoint { get; set; }
        public int BringPoint { get; set; }

        public override string ToString()
        {
            // GvgMapList and GvgScheduleList must both be non-null, or Select throws
            // ArgumentNullException. Each list item is written by its own ToJson and joined with
            // commas, so two map entries give [a,b] and an empty list gives [].
            var fields = new string[] {
                "\"rescode\":" + Rescode.ToJson(),
                "\"gvg_rescode\":" + GvgRescode.ToJson(),
                "\"gvg_status\":" + GvgStatus.ToJson(),
                "\"gvg_rest_time\":" + JsonExtensions.ToJson(GvgRestTime),
                "\"ap\":" + Ap.ToJson(),
                "\"max_ap\":" + MaxAp.ToJson(),
                "\"gvg_map_list\":[" + String.Join(",", GvgMapList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"gvg_schedule_list\":[" + String.Join(",", GvgScheduleList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"boost_sp\":" + BoostSp.ToJson(),
                "\"point_base\":" + PointBase.ToJson(),
                "\"time_bonus\":" + TimeBonus.ToJson(),
                "\"combo_bonus\":" + ComboBonus.ToJson(),
                "\"action\":" + Action.ToJson(),
                "\"is_bring\":" + IsBring.ToJson(),
                "\"gvg_point\":" + GvgPoint.ToJson(),
                "\"bring_point\":" + BringPoint.ToJson(),
            };
            // The braces go around the comma-joined fields, so the keys come out in the order of
            // the array above.
            return "{" + String.Join(",", fields) + "}";
        }
        public static ClearGvgQuestResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        public static ClearGvgQuestResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<ClearGvgQuestResponse>();
        }
    }
}
