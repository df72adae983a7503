using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Response of SetIconCardId. ToString writes the fields back out as one JSON object, using the
	/// same snake_case keys that JsonExtensions.Create reads the reply with.
	/// </summary>
	public class SetIconCardIdResponse{
		public int Rescode {get;set;}
		public int IconCardId {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"icon_card_id\":" + IconCardId.ToJson()
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static SetIconCardIdResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static SetIconCardIdResponse Parse(JsonData jsonData){
			return jsonData.Create((SetIconCardIdResponse)null);
		}
	}
}
