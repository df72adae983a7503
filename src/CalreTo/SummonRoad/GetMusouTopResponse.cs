/*
 * Carries the state for the musou top view: a kill count, boss entries, user data, rewards already
 * obtained and rewards now reachable, per-quest kill and rank info, and total and daily ranking
 * positions. ToString writes all nine properties as one JSON object in declaration order. Parse
 * rebuilds an instance from JSON text or from a parsed JsonData tree through the Create extension.
 */
using LitJson;
using LitJson.CalreTo;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
    /// <summary>
    /// GetMusouTopResponse
    /// </summary>
    public class GetMusouTopResponse
    {
        /// <summary>
        /// Rescode
        /// </summary>
        public int Rescode { get; set; }

        /// <summary>
        /// 討伐数
        /// </summary>
        public int KillCount { get; set; }

        /// <summary>
        /// ボスの情報
        /// </summary>
        public List<MusouQuestContainer> BossList { get; set; }

        /// <summary>
        /// ユーザー基本情報
        /// </summary>
        public List<UserBaseContainer> UserBase { get; set; }

        /// <summary>
        /// 討伐一覧で取得済みの報酬
        /// </summary>
        public List<PresentContainer> GetReward { get; set; }

        /// <summary>
        /// 報酬取得できる対象の報酬（討伐数に達成した）
        /// </summary>
        public List<PresentContainer> NextReward { get; set; }

        /// <summary>
        /// 無双以前クエストの討伐数とランク
        /// </summary>
        public List<MusouInfoContainer> MusouInfo { get; set; }

        /// <summary>
        /// 無双以前クエストの総合ランキング順位
        /// </summary>
        public int TotalRank { get; set; }

        /// <summary>
        /// 無双以前クエストのデイリーランキング順位
        /// </summary>
        public int DailyRank { get; set; }

        /// <summary>
        /// GetMusouTopResponseオブジェクトからJSON表現の文字列を生成します
        /// </summary>
        public override string ToString()
        {
            // Five lists are enumerated here: BossList, UserBase, GetReward, NextReward and
            // MusouInfo. Each must be non-null or Select throws ArgumentNullException. GetReward
            // and NextReward share the PresentContainer type but are kept apart under the
            // "get_reward" and "next_reward" keys. TotalRank and DailyRank come after the lists as
            // plain numbers.
            var js = new []
{
                "\"rescode\":" + Rescode.ToJson(),
                "\"kill_count\":" + KillCount.ToJson(),
                "\"boss_list\":[" + string.Join(",", BossList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
                "\"get_reward\":[" + string.Join(",", GetReward.Select(i => i.ToJson()).ToArray()) + "]",
                "\"next_reward\":[" + string.Join(",", NextReward.Select(i => i.ToJson()).ToArray()) + "]",
                "\"musou_info\":[" + string.Join(",", MusouInfo.Select(i => i.ToJson()).ToArray()) + "]",
                "\"total_rank\":" + TotalRank.ToJson(),
                "\"daily_rank\":" + DailyRank.ToJson(),
            };
            // If all lists are empty and every number is 0, this gives
            // {"rescode":0,"kill_count":0,"boss_list":[],"user_base":[],"get_reward":[],"next_reward":[],"musou_info":[],"total_rank":0,"daily_rank":0}.
            return "{" + string.Join(",", js) + "}";
        }

        /// <summary>
        /// JSON表現の文字列をGetMusouTopResponseオブジェクトに変換します
        /// </summary>
        /// <param name="json">JSON表現の文字列</param>
        /// <returns>GetMusouTopResponseオブジェクト</returns>
        public static GetMusouTopResponse Parse(string json)
        {
            // Parses the text into a JsonData tree and passes it to the other overload.
            return GetMusouTopResponse.Parse(JsonMapper.ToObject(json));
        }

        /// <summary>
        /// JsonDataオブジェクトをGetMusouTopResponseオブジェクトに変換します
        /// </summary>
        /// <param name="jsonData">JsonDataオブジェクト</param>
        /// <returns>GetMusouTopResponseオブジェクト</returns>
        public static GetMusouTopResponse Parse(JsonData jsonData)
        {
            // default(GetMusouTopResponse) is always null. It only fixes the type that Create
            // produces.
            return jsonData.Create(default(GetMusouTopResponse));
        }
    }
}
