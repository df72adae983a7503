/*
 * Carries everything needed to start a quest: result codes, quest rows, map and formation XML as
 * strings, card, deck, equipment, enemy, boss and user lists, a chat id, battle messages and a
 * collaboration type. Parse(string) turns text into JsonData for Parse(JsonData), which defers to
 * Create. ToString writes the sixteen fields back by hand in declaration order.
 */
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
    public class StartGvgQuestResponse
    {
        public int Rescode { get; set; }
        public int GvgRescode { get; set; }
        public List<DbResQuest> Quest { get; set; }
        /// <summary>
        /// MapXml and FormationXml are written as JSON values through string ToJson. ToString does
        /// not parse or check the XML.
        /// </summary>
        public string MapXml { get; set; }
        public string FormationXml { get; set; }
        public List<UserBattleCardContainer> QuestCardList { get; set; }
        public List<ClanMemberBattleCardContainer> ClanMemberCardList { get; set; }
        /// <summary>
        /// QuestDeckList holds longs, so each entry is written through the static
        /// JsonExtensions.ToJson instead of the extension form.
        /// </summary>
        public List<long> QuestDeckList { get; set; }
        public List<ClanEquipBattleContainer> ClanEquipList { get; set; }
        /// <summary>
        /// ClanEquipList and EnemyClanEquipList share a container type but are written under
        /// separate keys.
        /// </summary>
        public List<ClanEquipBattleContainer> EnemyClanEquipList { get; set; }
        public List<EnemyContainer> QuestEnemyList { get; set; }
        public List<BossContainer> QuestBossList { get; set; }
        public List<UserBaseContainer> UserBase { get; set; }
        public long ChatId { get; set; }
        public List<BattleMessageContainer> BattleMessage { get; set; }
        public int CollaborationType { get; set; }

        public override string ToString()
        {
            // Ten fields here are lists, and every one must be non-null, or Select throws
            // ArgumentNullException. Each item is written by its own ToJson, so a deck of two ids
            // gives a two-item array and any empty list gives [].
            var fields = new string[] {
                "\"rescode\":" + Rescode.ToJson(),
                "\"gvg_rescode\":" + GvgRescode.ToJson(),
                "\"quest\":[" + String.Join(",", Quest.Select(i => i.ToJson()).ToArray()) + "]",
                "\"map_xml\":" + MapXml.ToJson(),
                "\"formation_xml\":" + FormationXml.ToJson(),
                "\"quest_card_list\":[" + String.Join(",", QuestCardList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"clan_member_card_list\":[" + String.Join(",", ClanMemberCardList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"quest_deck_list\":[" + String.Join(",", QuestDeckList.Select(i => JsonExtensions.ToJson(i)).ToArray()) + "]",
                "\"clan_equip_list\":[" + String.Join(",", ClanEquipList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"enemy_clan_equip_list\":[" + String.Join(",", EnemyClanEquipList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"quest_enemy_list\":[" + String.Join(",", QuestEnemyList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"quest_boss_list\":[" + String.Join(",", QuestBossList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"user_base\":[" + String.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
                "\"chat_id\":" + JsonExtensions.ToJson(ChatId),
                "\"battle_message\":[" + String.Join(",", BattleMessage.Select(i => i.ToJson()).ToArray()) + "]",
                "\"collaboration_type\":" + CollaborationType.ToJson(),
            };
            return "{" + String.Join(",", fields) + "}";
        }
        public static StartGvgQuestResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        public static StartGvgQuestResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<StartGvgQuestResponse>();
        }
    }
}
