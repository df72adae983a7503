using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Response of SetSupportUserCardId. ToString writes the fields back out as one JSON object, using the
	/// same snake_case keys that JsonExtensions.Create reads the reply with.
	/// </summary>
	public class SetSupportUserCardIdResponse{
		public int Rescode {get;set;}
		public int SupportCardId {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"support_card_id\":" + SupportCardId.ToJson()
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static SetSupportUserCardIdResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static SetSupportUserCardIdResponse Parse(JsonData jsonData){
			return jsonData.Create((SetSupportUserCardIdResponse)null);
		}
	}
}
