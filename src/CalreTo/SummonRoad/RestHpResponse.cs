using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Response of RestHp. ToString writes the fields back out as one JSON object, using the
	/// same snake_case keys that JsonExtensions.Create reads the reply with.
	/// </summary>
	public class RestHpResponse{
		public int Rescode {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson()
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static RestHpResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static RestHpResponse Parse(JsonData jsonData){
			return jsonData.Create((RestHpResponse)null);
		}
	}
}
