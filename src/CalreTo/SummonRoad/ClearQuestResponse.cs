/*
 * Holds the reply of the ClearQuest call. Parse(string) turns the reply text into a JsonData tree
 * and hands it to Parse(JsonData), which lets JsonExtensions.Create fill the properties. ToString
 * goes the other way, writing each property as one "key":value piece and joining the pieces with
 * commas inside braces.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Response of ClearQuest. ToString writes the fields back out as one JSON object, using the
	/// same snake_case keys that JsonExtensions.Create reads the reply with.
	/// </summary>
	public class ClearQuestResponse{
		public int Rescode {get;set;}
		public List<LitJson.CalreTo.QuestLvUpUserContainer> LvUpUser {get;set;}
		public List<LitJson.CalreTo.QuestLvUpCardContainer> LvUpCardList {get;set;}
		public List<long> LvUpDeckList {get;set;}
		public int TimebonusMoney {get;set;}
		public int TimebonusOrb {get;set;}
		public bool Novel {get;set;}
		public string NovelId {get;set;}
		public List<LitJson.CalreTo.UserBaseContainer> UserBase {get;set;}
		public List<LitJson.CalreTo.UserDetailCardContainer> UserCardList {get;set;}
		public List<LitJson.CalreTo.UserDeckContainer> UserDeckList {get;set;}
		public int IsEncountRaid {get;set;}
		/// <summary>
		/// Each list property is rendered by calling ToJson on every element and joining the
		/// results inside brackets, so an empty list becomes []. Every list must be non-null before
		/// this is called, since Select is applied to it directly.
		/// </summary>
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"lv_up_user\":[" + string.Join(",", this.LvUpUser.Select(i => i.ToJson()).ToArray()) + "]",
				"\"lv_up_card_list\":[" + string.Join(",", this.LvUpCardList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"lv_up_deck_list\":[" + string.Join(",", this.LvUpDeckList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"timebonus_money\":" + TimebonusMoney.ToJson(),
				"\"timebonus_orb\":" + TimebonusOrb.ToJson(),
				"\"novel\":" + Novel.ToJson(),
				"\"novel_id\":" + NovelId.ToJson(),
				"\"user_base\":[" + string.Join(",", this.UserBase.Select(i => i.ToJson()).ToArray()) + "]",
				"\"user_card_list\":[" + string.Join(",", this.UserCardList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"user_deck_list\":[" + string.Join(",", this.UserDeckList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"is_encount_raid\":" + IsEncountRaid.ToJson()
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static ClearQuestResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		/// <summary>
		/// The null cast to ClearQuestResponse only gives Create its type argument. Parse(string)
		/// ends here too.
		/// </summary>
		public static ClearQuestResponse Parse(JsonData jsonData){
			return jsonData.Create((ClearQuestResponse)null);
		}
	}
}
