/*
 * Carries the result of a TP rest: a result code, raid information entries and a juel count, with
 * JSON conversion both ways. ToString emits the three values in that order as one JSON object.
 * Parse goes through a LitJson JsonData tree to the Create extension.
 */
using LitJson;
using LitJson.CalreTo;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
    /// <summary>
    /// RestTpResponse
    /// </summary>
    public class RestTpResponse
    {
        /// <summary>
        /// Rescode
        /// </summary>
        public int Rescode { get; set; }

        /// <summary>
        /// レイド情報
        /// </summary>
        public List<RaidInfoContainer> RaidInfo { get; set; }

        /// <summary>
        /// ジュエル数
        /// </summary>
        public int Juel { get; set; }

        /// <summary>
        /// RestTpResponseオブジェクトからJSON表現の文字列を生成します
        /// </summary>
        public override string ToString()
        {
            // RaidInfo is enumerated with Select and must be non-null. An empty list gives
            // "raid_info":[].
            var js = new []
{
                "\"rescode\":" + Rescode.ToJson(),
                "\"raid_info\":[" + string.Join(",", RaidInfo.Select(i => i.ToJson()).ToArray()) + "]",
                "\"juel\":" + Juel.ToJson(),
            };
            // The output is {"rescode":…,"raid_info":[…],"juel":…} with no whitespace.
            return "{" + string.Join(",", js) + "}";
        }

        /// <summary>
        /// JSON表現の文字列をRestTpResponseオブジェクトに変換します
        /// </summary>
        /// <param name="json">JSON表現の文字列</param>
        /// <returns>RestTpResponseオブジェクト</returns>
        public static RestTpResponse Parse(string json)
        {
            // Text is parsed first, then handled by the JsonData overload.
            return RestTpResponse.Parse(JsonMapper.ToObject(json));
        }

        /// <summary>
        /// JsonDataオブジェクトをRestTpResponseオブジェクトに変換します
        /// </summary>
        /// <param name="jsonData">JsonDataオブジェクト</param>
        /// <returns>RestTpResponseオブジェクト</returns>
        public static RestTpResponse Parse(JsonData jsonData)
        {
            // default(RestTpResponse) is null, and only its type guides Create.
            return jsonData.Create(default(RestTpResponse));
        }
    }
}
