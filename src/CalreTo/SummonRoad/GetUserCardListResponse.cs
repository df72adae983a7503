using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Response of GetUserCardList. ToString writes the fields back out as one JSON object, using the
	/// same snake_case keys that JsonExtensions.Create reads the reply with.
	/// </summary>
	public class GetUserCardListResponse{
		public List<LitJson.CalreTo.UserDetailCardContainer> UserCardList {get;set;}
		public List<LitJson.CalreTo.UserDeckContainer> UserDeckList {get;set;}
		public int UserCardLimit {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"user_card_list\":[" + string.Join(",", this.UserCardList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"user_deck_list\":[" + string.Join(",", this.UserDeckList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"user_card_limit\":" + UserCardLimit.ToJson()
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static GetUserCardListResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetUserCardListResponse Parse(JsonData jsonData){
			return jsonData.Create((GetUserCardListResponse)null);
		}
	}
}
