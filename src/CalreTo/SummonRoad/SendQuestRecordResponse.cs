using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Response of SendQuestRecord. ToString writes the fields back out as one JSON object, using the
	/// same snake_case keys that JsonExtensions.Create reads the reply with.
	/// </summary>
	public class SendQuestRecordResponse{
		public int Rescode {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson()
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static SendQuestRecordResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static SendQuestRecordResponse Parse(JsonData jsonData){
			return jsonData.Create((SendQuestRecordResponse)null);
		}
	}
}
