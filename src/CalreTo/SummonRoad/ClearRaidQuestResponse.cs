/*
 * Carries the data returned when a raid quest is cleared: result codes, level-up data for the
 * user, cards and decks, remaining-time bonuses, a novel flag and id, and refreshed user, card and
 * deck lists. ToString serialises the properties into a single JSON object, with snake_case keys
 * in declaration order. Parse turns JSON text, or an already parsed JsonData tree, back into an
 * instance through the Create extension. The long ids in LvUpDeckList are written through a double
 * conversion, which limits the range they keep exactly.
 */
using LitJson;
using LitJson.CalreTo;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
    /// <summary>
    /// ClearRaidQuestResponse
    /// </summary>
    public class ClearRaidQuestResponse
    {
        /// <summary>
        /// Rescode
        /// </summary>
        public int Rescode { get; set; }

        /// <summary>
        /// RaidRescode
        /// </summary>
        public int RaidRescode { get; set; }

        /// <summary>
        /// 経験値獲得によって上昇したユーザレベルのデータ
        /// </summary>
        public List<QuestLvUpUserContainer> LvUpUser { get; set; }

        /// <summary>
        /// 経験値獲得によって上昇したユーザの召喚石レベルのデータ
        /// </summary>
        public List<QuestLvUpCardContainer> LvUpCardList { get; set; }

        /// <summary>
        /// 経験値獲得によって上昇したパーティーレベルのIDリスト
        /// </summary>
        public List<long> LvUpDeckList { get; set; }

        /// <summary>
        /// 残り秒数でボーナスしたフルバースト
        /// </summary>
        public int TimebonusMoney { get; set; }

        /// <summary>
        /// 残り秒数でボーナスしたビット
        /// </summary>
        public int TimebonusOrb { get; set; }

        /// <summary>
        /// ノベル追加の有無
        /// </summary>
        public bool Novel { get; set; }

        /// <summary>
        /// ノベルID
        /// </summary>
        public string NovelId { get; set; }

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
        /// ClearRaidQuestResponseオブジェクトからJSON表現の文字列を生成します
        /// </summary>
        public override string ToString()
        {
            // Six lists are walked with Select here, so LvUpUser, LvUpCardList, LvUpDeckList,
            // UserBase, UserCardList and UserDeckList must all be non-null before ToString is
            // called. Each LvUpDeckList id is cast to double before ToJson, and a double holds
            // integers exactly only up to 2^53 (9,007,199,254,740,992). Novel and NovelId are
            // written as single values, not arrays.
            var js = new []
{
                "\"rescode\":" + Rescode.ToJson(),
                "\"raid_rescode\":" + RaidRescode.ToJson(),
                "\"lv_up_user\":[" + string.Join(",", LvUpUser.Select(i => i.ToJson()).ToArray()) + "]",
                "\"lv_up_card_list\":[" + string.Join(",", LvUpCardList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"lv_up_deck_list\":[" + string.Join(",", LvUpDeckList.Select(i => ((double)i).ToJson()).ToArray()) + "]",
                "\"timebonus_money\":" + TimebonusMoney.ToJson(),
                "\"timebonus_orb\":" + TimebonusOrb.ToJson(),
                "\"novel\":" + Novel.ToJson(),
                "\"novel_id\":" + NovelId.ToJson(),
                "\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
                "\"user_card_list\":[" + string.Join(",", UserCardList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"user_deck_list\":[" + string.Join(",", UserDeckList.Select(i => i.ToJson()).ToArray()) + "]",
            };
            // With every list empty the result has the form
            // {"rescode":...,"raid_rescode":...,"lv_up_user":[],"lv_up_card_list":[],"lv_up_deck_list":[],...},
            // with no spaces between tokens.
            return "{" + string.Join(",", js) + "}";
        }

        /// <summary>
        /// JSON表現の文字列をClearRaidQuestResponseオブジェクトに変換します
        /// </summary>
        /// <param name="json">JSON表現の文字列</param>
        /// <returns>ClearRaidQuestResponseオブジェクト</returns>
        public static ClearRaidQuestResponse Parse(string json)
        {
            // Parsing runs in two steps, so a caller already holding a JsonData subtree can skip
            // the text stage and call the other overload directly.
            return ClearRaidQuestResponse.Parse(JsonMapper.ToObject(json));
        }

        /// <summary>
        /// JsonDataオブジェクトをClearRaidQuestResponseオブジェクトに変換します
        /// </summary>
        /// <param name="jsonData">JsonDataオブジェクト</param>
        /// <returns>ClearRaidQuestResponseオブジェクト</returns>
        public static ClearRaidQuestResponse Parse(JsonData jsonData)
        {
            // The typed null argument only selects the target type; the values come entirely from
            // jsonData.
            return jsonData.Create(default(ClearRaidQuestResponse));
        }
    }
}
