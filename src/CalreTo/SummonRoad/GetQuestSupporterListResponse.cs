using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Response of GetQuestSupporterList. ToString writes the fields back out as one JSON object, using the
	/// same snake_case keys that JsonExtensions.Create reads the reply with.
	/// </summary>
	public class GetQuestSupporterListResponse{
		public List<LitJson.CalreTo.SupportUserListContainer> SupportUserList {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"support_user_list\":[" + string.Join(",", this.SupportUserList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static GetQuestSupporterListResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetQuestSupporterListResponse Parse(JsonData jsonData){
			return jsonData.Create((GetQuestSupporterListResponse)null);
		}
	}
}
