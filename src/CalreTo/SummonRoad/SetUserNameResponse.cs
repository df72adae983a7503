using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Response of SetUserName. ToString writes the fields back out as one JSON object, using the
	/// same snake_case keys that JsonExtensions.Create reads the reply with.
	/// </summary>
	public class SetUserNameResponse{
		public int Rescode {get;set;}
		public string UserName {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"user_name\":" + UserName.ToJson()
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static SetUserNameResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static SetUserNameResponse Parse(JsonData jsonData){
			return jsonData.Create((SetUserNameResponse)null);
		}
	}
}
