/*
 * Holds the reply that starts a quest: the quest rows, map and formation text, battle cards and
 * deck, clan equipment, enemies and bosses, the rewards and the user base. Parse(string) turns the
 * text into a LitJson tree, and Parse(JsonData) hands it to the generic Create with a typed null
 * so this class is the type built. ToString writes all twenty properties back as one JSON object,
 * in declaration order.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Response of StartQuest. ToString writes the fields back out as one JSON object, using the
	/// same snake_case keys that JsonExtensions.Create reads the reply with.
	/// </summary>
	public class StartQuestResponse{
		public int Rescode {get;set;}
		public List<LitJson.CalreTo.DbResQuest> Quest {get;set;}
		public string MapXml {get;set;}
		public string FormationXml {get;set;}
		public List<LitJson.CalreTo.UserBattleCardContainer> QuestCardList {get;set;}
		/// <summary>
		/// Deck entries are plain longs, written by this namespace's long ToJson as digits without
		/// quotes, so a deck of 101 and 205 becomes [101,205].
		/// </summary>
		public List<long> QuestDeckList {get;set;}
		public List<LitJson.CalreTo.ClanEquipBattleContainer> ClanEquipList {get;set;}
		public List<LitJson.CalreTo.EnemyContainer> QuestEnemyList {get;set;}
		public List<LitJson.CalreTo.BossContainer> QuestBossList {get;set;}
		public int GetExp {get;set;}
		public int GetMoney {get;set;}
		public int GetOrb {get;set;}
		public int GetAp {get;set;}
		public int GetJuel {get;set;}
		public int GetTicket {get;set;}
		public List<LitJson.CalreTo.UserItemContainer> QuestItemList {get;set;}
		public List<LitJson.CalreTo.UserBadgeContainer> QuestBadgeList {get;set;}
		public List<LitJson.CalreTo.MasterCardContainer> QuestGetCardList {get;set;}
		public List<LitJson.CalreTo.UserBaseContainer> UserBase {get;set;}
		public int CollaborationType {get;set;}
		public override string ToString() {
			// Every list must be non-null before ToString, because Select throws on null. An empty
			// list gives [], and a one-item list gives that item's ToJson text inside brackets.
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"quest\":[" + string.Join(",", this.Quest.Select(i => i.ToJson()).ToArray()) + "]",
				"\"map_xml\":" + MapXml.ToJson(),
				"\"formation_xml\":" + FormationXml.ToJson(),
				"\"quest_card_list\":[" + string.Join(",", this.QuestCardList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"quest_deck_list\":[" + string.Join(",", this.QuestDeckList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"clan_equip_list\":[" + string.Join(",", this.ClanEquipList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"quest_enemy_list\":[" + string.Join(",", this.QuestEnemyList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"quest_boss_list\":[" + string.Join(",", this.QuestBossList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"get_exp\":" + GetExp.ToJson(),
				"\"get_money\":" + GetMoney.ToJson(),
				"\"get_orb\":" + GetOrb.ToJson(),
				"\"get_ap\":" + GetAp.ToJson(),
				"\"get_juel\":" + GetJuel.ToJson(),
				"\"get_ticket\":" + GetTicket.ToJson(),
				"\"quest_item_list\":[" + string.Join(",", this.QuestItemList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"quest_badge_list\":[" + string.Join(",", this.QuestBadgeList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"quest_get_card_list\":[" + string.Join(",", this.QuestGetCardList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"user_base\":[" + string.Join(",", this.UserBase.Select(i => i.ToJson()).ToArray()) + "]",
				"\"collaboration_type\":" + CollaborationType.ToJson()
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static StartQuestResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static StartQuestResponse Parse(JsonData jsonData){
			// The cast null only fixes T for Create, which caches the converter once per type.
			return jsonData.Create((StartQuestResponse)null);
		}
	}
}
