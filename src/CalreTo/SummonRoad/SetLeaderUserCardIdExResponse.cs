using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Response of SetLeaderUserCardIdEx. ToString writes the fields back out as one JSON object, using the
	/// same snake_case keys that JsonExtensions.Create reads the reply with.
	/// </summary>
	public class SetLeaderUserCardIdExResponse{
		public int Rescode {get;set;}
		public int LeaderCardId {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"leader_card_id\":" + LeaderCardId.ToJson()
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static SetLeaderUserCardIdExResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static SetLeaderUserCardIdExResponse Parse(JsonData jsonData){
			return jsonData.Create((SetLeaderUserCardIdExResponse)null);
		}
	}
}
