/*
 * Carries a result code and a list of card quest entries, and converts itself to and from JSON.
 * ToString writes {"rescode":…,"quest_list":[…]}. Parse goes from text through a LitJson JsonData
 * tree to the Create extension.
 */
using LitJson;
using LitJson.CalreTo;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
    /// <summary>
    /// GetCardQuestListResponse
    /// </summary>
    public class GetCardQuestListResponse
    {
        /// <summary>
        /// Rescode
        /// </summary>
        public int Rescode { get; set; }

        /// <summary>
        ///  クエスト情報リスト
        /// </summary>
        public List<CardQuestContainer> QuestList { get; set; }

        /// <summary>
        /// GetCardQuestListResponseオブジェクトからJSON表現の文字列を生成します
        /// </summary>
        public override string ToString()
        {
            // QuestList is enumerated with Select, so it must be non-null. Zero entries give
            // "quest_list":[].
            var js = new []
{
                "\"rescode\":" + Rescode.ToJson(),
                "\"quest_list\":[" + string.Join(",", QuestList.Select(i => i.ToJson()).ToArray()) + "]",
            };
            // Exactly two fragments are joined, so the output always has these two keys in this
            // order.
            return "{" + string.Join(",", js) + "}";
        }

        /// <summary>
        /// JSON表現の文字列をGetCardQuestListResponseオブジェクトに変換します
        /// </summary>
        /// <param name="json">JSON表現の文字列</param>
        /// <returns>GetCardQuestListResponseオブジェクト</returns>
        public static GetCardQuestListResponse Parse(string json)
        {
            // Delegates to the JsonData overload after LitJson parses the text.
            return GetCardQuestListResponse.Parse(JsonMapper.ToObject(json));
        }

        /// <summary>
        /// JsonDataオブジェクトをGetCardQuestListResponseオブジェクトに変換します
        /// </summary>
        /// <param name="jsonData">JsonDataオブジェクト</param>
        /// <returns>GetCardQuestListResponseオブジェクト</returns>
        public static GetCardQuestListResponse Parse(JsonData jsonData)
        {
            // default(GetCardQuestListResponse) is null. Its type alone tells Create what to
            // build.
            return jsonData.Create(default(GetCardQuestListResponse));
        }
    }
}
