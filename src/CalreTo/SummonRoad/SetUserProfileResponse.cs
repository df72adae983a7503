using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Response of SetUserProfile. ToString writes the fields back out as one JSON object, using the
	/// same snake_case keys that JsonExtensions.Create reads the reply with.
	/// </summary>
	public class SetUserProfileResponse{
		public int Rescode {get;set;}
		public string UserProfile {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"user_profile\":" + UserProfile.ToJson()
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static SetUserProfileResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static SetUserProfileResponse Parse(JsonData jsonData){
			return jsonData.Create((SetUserProfileResponse)null);
		}
	}
}
