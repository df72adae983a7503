/*
 * Holds the normal quest list reply. Parse(string) turns the text into a LitJson tree, and
 * Parse(JsonData) hands that tree to the generic Create, which uses the type's own
 * JsonExtensions.Create or else LitJson's mapper. ToString rebuilds one JSON object from the
 * properties, keeping the order in which they are declared.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Response of GetNormalQuestList. ToString writes the fields back out as one JSON object, using the
	/// same snake_case keys that JsonExtensions.Create reads the reply with.
	/// </summary>
	public class GetNormalQuestListResponse{
		public int Rescode {get;set;}
		public List<LitJson.CalreTo.QuestMapNormalContainer> Questlist {get;set;}
		public List<LitJson.CalreTo.QuestMapNormalContainer> Exquestlist {get;set;}
		public List<LitJson.CalreTo.UrlContainer> UrlList {get;set;}
		public List<LitJson.CalreTo.RaidInfoContainer> RaidInfo {get;set;}
		public List<LitJson.CalreTo.UserBaseContainer> UserBase {get;set;}
		public override string ToString() {
			// Every list must be set before ToString is called, because Select throws on a null
			// list; an empty list is written as [].
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"questlist\":[" + string.Join(",", this.Questlist.Select(i => i.ToJson()).ToArray()) + "]",
				"\"exquestlist\":[" + string.Join(",", this.Exquestlist.Select(i => i.ToJson()).ToArray()) + "]",
				"\"url_list\":[" + string.Join(",", this.UrlList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"raid_info\":[" + string.Join(",", this.RaidInfo.Select(i => i.ToJson()).ToArray()) + "]",
				"\"user_base\":[" + string.Join(",", this.UserBase.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static GetNormalQuestListResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetNormalQuestListResponse Parse(JsonData jsonData){
			return jsonData.Create((GetNormalQuestListResponse)null);
		}
	}
}
