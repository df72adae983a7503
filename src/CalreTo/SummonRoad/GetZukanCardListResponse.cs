using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Response of GetZukanCardList. ToString writes the fields back out as one JSON object, using the
	/// same snake_case keys that JsonExtensions.Create reads the reply with.
	/// </summary>
	public class GetZukanCardListResponse{
		public List<LitJson.CalreTo.MasterCardContainer> ZukanCardList {get;set;}
		public int AllCardNum {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"zukan_card_list\":[" + string.Join(",", this.ZukanCardList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"all_card_num\":" + AllCardNum.ToJson()
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static GetZukanCardListResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetZukanCardListResponse Parse(JsonData jsonData){
			return jsonData.Create((GetZukanCardListResponse)null);
		}
	}
}
