/*
 * Holds the quest list reply: regular and extra quest maps, eight event quest lists of one shared
 * container type, the link list, raid info and user base. Parse(string) builds a LitJson tree, and
 * Parse(JsonData) passes it to the generic Create through a typed null, so the type parameter is
 * this class. ToString writes the fields back in declaration order.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Response of GetQuestListCompress. ToString writes the fields back out as one JSON object, using the
	/// same snake_case keys that JsonExtensions.Create reads the reply with.
	/// </summary>
	public class GetQuestListCompressResponse{
		public int Rescode {get;set;}
		public List<LitJson.CalreTo.QuestMapContainer> Questlist {get;set;}
		public List<LitJson.CalreTo.QuestMapContainer> Exquestlist {get;set;}
		/// <summary>
		/// Guerrillalist through Splist2 all hold the same container type, so the lists are told
		/// apart only by their keys in the reply.
		/// </summary>
		public List<LitJson.CalreTo.EventQuestContainer> Guerrillalist {get;set;}
		public List<LitJson.CalreTo.EventQuestContainer> Dailylist {get;set;}
		public List<LitJson.CalreTo.EventQuestContainer> Storylist {get;set;}
		public List<LitJson.CalreTo.EventQuestContainer> Droplist {get;set;}
		public List<LitJson.CalreTo.EventQuestContainer> Raidlist {get;set;}
		public List<LitJson.CalreTo.EventQuestContainer> Musoulist {get;set;}
		public List<LitJson.CalreTo.EventQuestContainer> Splist {get;set;}
		public List<LitJson.CalreTo.EventQuestContainer> Splist2 {get;set;}
		public List<LitJson.CalreTo.UrlContainer> UrlList {get;set;}
		public List<LitJson.CalreTo.RaidInfoContainer> RaidInfo {get;set;}
		public List<LitJson.CalreTo.UserBaseContainer> UserBase {get;set;}
		public override string ToString() {
			// The order of this array is the key order of the output. Each list becomes a JSON
			// array of its items' ToJson text joined by commas, so two quests give [a,b] and an
			// empty list gives []. A null list throws from Select, so a reply built by hand needs
			// every list set.
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"questlist\":[" + string.Join(",", this.Questlist.Select(i => i.ToJson()).ToArray()) + "]",
				"\"exquestlist\":[" + string.Join(",", this.Exquestlist.Select(i => i.ToJson()).ToArray()) + "]",
				"\"guerrillalist\":[" + string.Join(",", this.Guerrillalist.Select(i => i.ToJson()).ToArray()) + "]",
				"\"dailylist\":[" + string.Join(",", this.Dailylist.Select(i => i.ToJson()).ToArray()) + "]",
				"\"storylist\":[" + string.Join(",", this.Storylist.Select(i => i.ToJson()).ToArray()) + "]",
				"\"droplist\":[" + string.Join(",", this.Droplist.Select(i => i.ToJson()).ToArray()) + "]",
				"\"raidlist\":[" + string.Join(",", this.Raidlist.Select(i => i.ToJson()).ToArray()) + "]",
				"\"musoulist\":[" + string.Join(",", this.Musoulist.Select(i => i.ToJson()).ToArray()) + "]",
				"\"splist\":[" + string.Join(",", this.Splist.Select(i => i.ToJson()).ToArray()) + "]",
				"\"splist2\":[" + string.Join(",", this.Splist2.Select(i => i.ToJson()).ToArray()) + "]",
				"\"url_list\":[" + string.Join(",", this.UrlList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"raid_info\":[" + string.Join(",", this.RaidInfo.Select(i => i.ToJson()).ToArray()) + "]",
				"\"user_base\":[" + string.Join(",", this.UserBase.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static GetQuestListCompressResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetQuestListCompressResponse Parse(JsonData jsonData){
			return jsonData.Create((GetQuestListCompressResponse)null);
		}
	}
}
