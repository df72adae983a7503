/*
 * Carries the data returned when a musou quest starts: result codes, quest records, map and
 * formation XML strings, card, deck, equipment, enemy and boss lists, money and orb gains, user
 * data, a collaboration type, helper cards and card boosts. ToString writes all sixteen properties
 * as one JSON object in declaration order. Parse rebuilds an instance from text or a JsonData tree
 * through the Create extension.
 */
using LitJson;
using LitJson.CalreTo;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
    /// <summary>
    /// StartMusouQuestResponse
    /// </summary>
    public class StartMusouQuestResponse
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
        /// Written as the "quest" array, and must be non-null for ToString.
        /// </summary>
        public List<DbResQuest> Quest { get; set; }

        /// <summary>
        /// Map XML
        /// </summary>
        public string MapXml { get; set; }

        /// <summary>
        /// Formation XML
        /// </summary>
        public string FormationXml { get; set; }

        /// <summary>
        /// Written as "quest_card_list".
        /// </summary>
        public List<UserBattleCardContainer> QuestCardList { get; set; }

        /// <summary>
        /// Long ids, written through a double conversion, so they are exact only up to 2^53 in
        /// magnitude.
        /// </summary>
        public List<long> QuestDeckList { get; set; }

        /// <summary>
        /// Written as "clan_equip_list".
        /// </summary>
        public List<ClanEquipBattleContainer> ClanEquipList { get; set; }

        /// <summary>
        /// Written as "quest_enemy_list".
        /// </summary>
        public List<EnemyContainer> QuestEnemyList { get; set; }

        /// <summary>
        /// Written as "quest_boss_list".
        /// </summary>
        public List<BossContainer> QuestBossList { get; set; }

        /// <summary>
        /// Written as the scalar "get_money".
        /// </summary>
        public int GetMoney { get; set; }

        /// <summary>
        /// Written as the scalar "get_orb".
        /// </summary>
        public int GetOrb { get; set; }

        public List<UserBaseContainer> UserBase { get; set; }

        /// <summary>
        /// Written as the scalar "collaboration_type".
        /// </summary>
        public int CollaborationType { get; set; }

        /// <summary>
        /// Written as "help_member_card_list".
        /// </summary>
        public List<HelpMemberBattleCardContainer> HelpMemberCardList { get; set; }

        /// <summary>
        /// Written as "quest_card_boost", the last key in the output.
        /// </summary>
        public List<UserCardBoostContainer> QuestCardBoost { get; set; }

        /// <summary>
        /// StartMusouQuestResponseオブジェクトからJSON表現の文字列を生成します
        /// </summary>
        public override string ToString()
        {
            // Ten list properties are enumerated here, every one except the six scalar and string
            // values. Each list must be non-null, or Select throws ArgumentNullException. MapXml
            // and FormationXml are embedded through ToJson as single values, not as nested
            // objects.
            var js = new []
{
                "\"rescode\":" + Rescode.ToJson(),
                "\"musou_rescode\":" + MusouRescode.ToJson(),
                "\"quest\":[" + string.Join(",", Quest.Select(i => i.ToJson()).ToArray()) + "]",
                "\"map_xml\":" + MapXml.ToJson(),
                "\"formation_xml\":" + FormationXml.ToJson(),
                "\"quest_card_list\":[" + string.Join(",", QuestCardList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"quest_deck_list\":[" + string.Join(",", QuestDeckList.Select(i => ((double)i).ToJson()).ToArray()) + "]",
                "\"clan_equip_list\":[" + string.Join(",", ClanEquipList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"quest_enemy_list\":[" + string.Join(",", QuestEnemyList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"quest_boss_list\":[" + string.Join(",", QuestBossList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"get_money\":" + GetMoney.ToJson(),
                "\"get_orb\":" + GetOrb.ToJson(),
                "\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
                "\"collaboration_type\":" + CollaborationType.ToJson(),
                "\"help_member_card_list\":[" + string.Join(",", HelpMemberCardList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"quest_card_boost\":[" + string.Join(",", QuestCardBoost.Select(i => i.ToJson()).ToArray()) + "]",
            };
            // Joining the sixteen fragments gives one object that opens
            // {"rescode":…,"musou_rescode":…,"quest":[…],… and closes with
            // "quest_card_boost":[…]}.
            return "{" + string.Join(",", js) + "}";
        }

        /// <summary>
        /// JSON表現の文字列をStartMusouQuestResponseオブジェクトに変換します
        /// </summary>
        /// <param name="json">JSON表現の文字列</param>
        /// <returns>StartMusouQuestResponseオブジェクト</returns>
        public static StartMusouQuestResponse Parse(string json)
        {
            // Delegates to the JsonData overload after LitJson parses the text.
            return StartMusouQuestResponse.Parse(JsonMapper.ToObject(json));
        }

        /// <summary>
        /// JsonDataオブジェクトをStartMusouQuestResponseオブジェクトに変換します
        /// </summary>
        /// <param name="jsonData">JsonDataオブジェクト</param>
        /// <returns>StartMusouQuestResponseオブジェクト</returns>
        public static StartMusouQuestResponse Parse(JsonData jsonData)
        {
            // The null default(StartMusouQuestResponse) only fixes the type for Create.
            return jsonData.Create(default(StartMusouQuestResponse));
        }
    }
}
