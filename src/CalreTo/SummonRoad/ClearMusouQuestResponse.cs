/*
 * Carries the data returned when a musou quest is cleared: two result codes, rare and stage
 * bonuses, a kill count, and refreshed user, card and deck lists. ToString writes the properties
 * as one compact JSON object, with snake_case keys in declaration order. The two Parse overloads
 * go the other way. Text is first turned into a LitJson JsonData tree, and that tree is handed to
 * a Create extension that builds the instance. All state lives in the public properties, and
 * nothing is shared between calls.
 */
using LitJson;
using LitJson.CalreTo;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
    /// <summary>
    /// ClearMusouQuestResponse
    /// </summary>
    public class ClearMusouQuestResponse
    {
        /// <summary>
        /// Rescode
        /// </summary>
        public int Rescode { get; set; }

        /// <summary>
        /// MusouRescode
        /// </summary>
        public int MusouRescode { get; set; }

        /// <summary>
        /// レアーボーナス
        /// </summary>
        public int RareBonus { get; set; }

        /// <summary>
        /// ステージボーナス
        /// </summary>
        public int StageBonus { get; set; }

        /// <summary>
        /// 討伐数
        /// </summary>
        public int KillCount { get; set; }

        /// <summary>
        /// ユーザー基本情報
        /// </summary>
        public List<UserBaseContainer> UserBase { get; set; }

        /// <summary>
        /// ユーザの召喚石リスト
        /// </summary>
        public List<UserDetailCardContainer> UserCardList { get; set; }

        /// <summary>
        /// パーティーデータ
        /// </summary>
        public List<UserDeckContainer> UserDeckList { get; set; }

        /// <summary>
        /// ClearMusouQuestResponseオブジェクトからJSON表現の文字列を生成します
        /// </summary>
        public override string ToString()
        {
            // Each element is one "key":value fragment. A list is rendered element by element and
            // wrapped in brackets, so an empty UserBase gives "user_base":[]. Select is called
            // directly on each list, so UserBase, UserCardList and UserDeckList must all be
            // non-null, or LINQ throws ArgumentNullException.
            var js = new []
{
                "\"rescode\":" + Rescode.ToJson(),
                "\"musou_rescode\":" + MusouRescode.ToJson(),
                "\"rare_bonus\":" + RareBonus.ToJson(),
                "\"stage_bonus\":" + StageBonus.ToJson(),
                "\"kill_count\":" + KillCount.ToJson(),
                "\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
                "\"user_card_list\":[" + string.Join(",", UserCardList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"user_deck_list\":[" + string.Join(",", UserDeckList.Select(i => i.ToJson()).ToArray()) + "]",
            };
            // Commas go between fragments and braces around them, giving
            // {"rescode":0,"musou_rescode":0,...}. The trailing comma in the initializer is only
            // C# syntax and never reaches the output.
            return "{" + string.Join(",", js) + "}";
        }

        /// <summary>
        /// JSON表現の文字列をClearMusouQuestResponseオブジェクトに変換します
        /// </summary>
        /// <param name="json">JSON表現の文字列</param>
        /// <returns>ClearMusouQuestResponseオブジェクト</returns>
        public static ClearMusouQuestResponse Parse(string json)
        {
            // Text is parsed into a JsonData tree first, so malformed JSON fails inside
            // JsonMapper.ToObject before any object is built.
            return ClearMusouQuestResponse.Parse(JsonMapper.ToObject(json));
        }

        /// <summary>
        /// JsonDataオブジェクトをClearMusouQuestResponseオブジェクトに変換します
        /// </summary>
        /// <param name="jsonData">JsonDataオブジェクト</param>
        /// <returns>ClearMusouQuestResponseオブジェクト</returns>
        public static ClearMusouQuestResponse Parse(JsonData jsonData)
        {
            // default(ClearMusouQuestResponse) is always null for this class. Only its static type
            // matters, telling Create which type to build from the tree.
            return jsonData.Create(default(ClearMusouQuestResponse));
        }
    }
}
