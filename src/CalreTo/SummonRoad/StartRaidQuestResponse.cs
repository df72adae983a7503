/*
 * Holds result codes, quest and card data, map and formation XML strings, enemy and boss lists, a
 * deck list of longs, reward amounts and user state. ToString hand-writes all of it as one JSON
 * object, in the key order of its fields array. Parse reads it back from JSON text or a LitJson
 * tree, with JsonExtensions.Create doing the mapping.
 */
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
   public class StartRaidQuestResponse
   {
       public int Rescode { get; set; }
       public int RaidRescode { get; set; }
       public List<LitJson.CalreTo.DbResQuest> Quest { get; set; }
       public string MapXml { get; set; }
       public string FormationXml { get; set; }
       public List<LitJson.CalreTo.UserBattleCardContainer> QuestCardList { get; set; }
       /// <summary>
       /// Deck entries are 64-bit. When serialized they pass through a double, which holds whole
       /// numbers exactly only up to 2^53.
       /// </summary>
       public List<long> QuestDeckList { get; set; }
       public List<LitJson.CalreTo.ClanEquipBattleContainer> ClanEquipList { get; set; }
       public List<LitJson.CalreTo.EnemyContainer> QuestEnemyList { get; set; }
       public List<LitJson.CalreTo.BossContainer> QuestBossList { get; set; }
       public int GetExp { get; set; }
       public int GetMoney { get; set; }
       public int GetOrb { get; set; }
       public int GetAp { get; set; }
       public int GetJuel { get; set; }
       public int GetTicket { get; set; }
       public List<LitJson.CalreTo.UserItemContainer> QuestItemList { get; set; }
       public List<LitJson.CalreTo.UserBadgeContainer> QuestBadgeList { get; set; }
       public List<LitJson.CalreTo.MasterCardContainer> QuestGetCardList { get; set; }
       public List<LitJson.CalreTo.UserBaseContainer> UserBase { get; set; }
       public List<LitJson.CalreTo.UserCardBoostContainer> QuestCardBoost { get; set; }
       public int Damage { get; set; }
       public int CollaborationType { get; set; }

       public override string ToString()
       {
           // Eleven lists feed this array, and each must be non-null because Select throws on a
           // null source; an empty one writes []. MapXml and FormationXml are written through
           // JsonExtensions.ToJson as strings, like the other scalar fields. Each QuestDeckList
           // long is cast to double before ToJson, so 9007199254740993 (2^53+1), for example,
           // comes out as 9007199254740992, while smaller magnitudes keep their value.
           var fields = new string[] {
                  "\"rescode\":" + JsonExtensions.ToJson(Rescode),
                  "\"raid_rescode\":" + JsonExtensions.ToJson(RaidRescode),
                  "\"quest\":[" + string.Join(",", Quest.Select(i => i.ToJson()).ToArray()) + "]",
                  "\"map_xml\":" + JsonExtensions.ToJson(MapXml),
                  "\"formation_xml\":" + JsonExtensions.ToJson(FormationXml),
                  "\"quest_card_list\":[" + string.Join(",", QuestCardList.Select(i => i.ToJson()).ToArray()) + "]",
                  "\"quest_deck_list\":[" + string.Join(",", QuestDeckList.Select(i => JsonExtensions.ToJson((double)i)).ToArray()) + "]",
                  "\"clan_equip_list\":[" + string.Join(",", ClanEquipList.Select(i => i.ToJson()).ToArray()) + "]",
                  "\"quest_enemy_list\":[" + string.Join(",", QuestEnemyList.Select(i => i.ToJson()).ToArray()) + "]",
                  "\"quest_boss_list\":[" + string.Join(",", QuestBossList.Select(i => i.ToJson()).ToArray()) + "]",
                  "\"get_exp\":" + JsonExtensions.ToJson(GetExp),
                  "\"get_money\":" + JsonExtensions.ToJson(GetMoney),
                  "\"get_orb\":" + JsonExtensions.ToJson(GetOrb),
                  "\"get_ap\":" + JsonExtensions.ToJson(GetAp),
                  "\"get_juel\":" + JsonExtensions.ToJson(GetJuel),
                  "\"get_ticket\":" + JsonExtensions.ToJson(GetTicket),
                  "\"quest_item_list\":[" + string.Join(",", QuestItemList.Select(i => i.ToJson()).ToArray()) + "]",
                  "\"quest_badge_list\":[" + string.Join(",", QuestBadgeList.Select(i => i.ToJson()).ToArray()) + "]",
                  "\"quest_get_card_list\":[" + string.Join(",", QuestGetCardList.Select(i => i.ToJson()).ToArray()) + "]",
                  "\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
                  "\"quest_card_boost\":[" + string.Join(",", QuestCardBoost.Select(i => i.ToJson()).ToArray()) + "]",
                  "\"damage\":" + JsonExtensions.ToJson(Damage),
                  "\"collaboration_type\":" + JsonExtensions.ToJson(CollaborationType)
              };
           // The fields are joined with commas and wrapped in braces, so the result is one JSON
           // object with no whitespace between entries.
           return "{" + string.Join(",", fields) + "}";
       }
       public static StartRaidQuestResponse Parse(string json)
       {
           return Parse (LitJson.JsonMapper.ToObject (json));
       }
       /// <summary>
       /// The typed null hands no instance to Create; its cast only fixes which Create the compiler
       /// picks.
       /// </summary>
       public static StartRaidQuestResponse Parse(LitJson.JsonData jsonData)
       {
	       return JsonExtensions.Create(jsonData, (StartRaidQuestResponse)null);
       }
   }
}
