using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Response of GetGachaRecommendList. ToString writes the fields back out as one JSON object, using the
	/// same snake_case keys that JsonExtensions.Create reads the reply with.
	/// </summary>
	public class GetGachaRecommendListResponse{
		public List<string> GachaRecommendUrlList {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"gacha_recommend_url_list\":[" + string.Join(",", this.GachaRecommendUrlList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static GetGachaRecommendListResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetGachaRecommendListResponse Parse(JsonData jsonData){
			return jsonData.Create((GetGachaRecommendListResponse)null);
		}
	}
}
