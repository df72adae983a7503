using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Response of GetGachaLineup. ToString writes the fields back out as one JSON object, using the
	/// same snake_case keys that JsonExtensions.Create reads the reply with.
	/// </summary>
	public class GetGachaLineupResponse{
		public List<LitJson.CalreTo.MasterCardContainer> GachaList {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"gacha_list\":[" + string.Join(",", this.GachaList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static GetGachaLineupResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetGachaLineupResponse Parse(JsonData jsonData){
			return jsonData.Create((GetGachaLineupResponse)null);
		}
	}
}
