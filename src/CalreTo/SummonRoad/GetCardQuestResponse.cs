/*
 * Carries a result code, a list of quests and two message strings, with JSON conversion both ways.
 * ToString emits the four values in declaration order as one JSON object. Parse turns text into a
 * JsonData tree, and that tree into an instance through the Create extension.
 */
using LitJson;
using LitJson.CalreTo;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
    /// <summary>
    /// GetCardQuestResponse
    /// </summary>
    public class GetCardQuestResponse
    {
        /// <summary>
        /// Rescode
        /// </summary>
        public int Rescode { get; set; }

        /// <summary>
        /// 受注可能なクエストリスト
        /// </summary>
        public List<QuestDataContainer> QuestList { get; set; }

        /// <summary>
        /// Written under the "require_msg" key by ToString, as a single string value.
        /// </summary>
        public string RequireMsg { get; set; }

        /// <summary>
        /// Written under "reward_msg", directly after require_msg.
        /// </summary>
        public string RewardMsg { get; set; }

        /// <summary>
        /// GetCardQuestResponseオブジェクトからJSON表現の文字列を生成します
        /// </summary>
        public override string ToString()
        {
            // Only QuestList is enumerated, so it is the one property that must be non-null here.
            // The two messages go through ToJson as scalar values.
            var js = new []
{
                "\"rescode\":" + Rescode.ToJson(),
                "\"quest_list\":[" + string.Join(",", QuestList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"require_msg\":" + RequireMsg.ToJson(),
                "\"reward_msg\":" + RewardMsg.ToJson(),
            };
            // The result is {"rescode":…,"quest_list":[…],"require_msg":…,"reward_msg":…} with no
            // whitespace.
            return "{" + string.Join(",", js) + "}";
        }

        /// <summary>
        /// JSON表現の文字列をGetCardQuestResponseオブジェクトに変換します
        /// </summary>
        /// <param name="json">JSON表現の文字列</param>
        /// <returns>GetCardQuestResponseオブジェクト</returns>
        public static GetCardQuestResponse Parse(string json)
        {
            // Text is parsed with JsonMapper.ToObject and then handled by the JsonData overload.
            return GetCardQuestResponse.Parse(JsonMapper.ToObject(json));
        }

        /// <summary>
        /// JsonDataオブジェクトをGetCardQuestResponseオブジェクトに変換します
        /// </summary>
        /// <param name="jsonData">JsonDataオブジェクト</param>
        /// <returns>GetCardQuestResponseオブジェクト</returns>
        public static GetCardQuestResponse Parse(JsonData jsonData)
        {
            // The null default only carries the target type for Create.
            return jsonData.Create(default(GetCardQuestResponse));
        }
    }
}
