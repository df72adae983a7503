using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Response of GetEventList. ToString writes the fields back out as one JSON object, using the
	/// same snake_case keys that JsonExtensions.Create reads the reply with.
	/// </summary>
	public class GetEventListResponse{
		public int Rescode {get;set;}
		public List<LitJson.CalreTo.EventContainer> EventList {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"event_list\":[" + string.Join(",", this.EventList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static GetEventListResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetEventListResponse Parse(JsonData jsonData){
			return jsonData.Create((GetEventListResponse)null);
		}
	}
}
