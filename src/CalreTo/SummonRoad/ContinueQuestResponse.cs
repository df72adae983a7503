using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Response of ContinueQuest. ToString writes the fields back out as one JSON object, using the
	/// same snake_case keys that JsonExtensions.Create reads the reply with.
	/// </summary>
	public class ContinueQuestResponse{
		public int Rescode {get;set;}
		public int Juel {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"juel\":" + Juel.ToJson()
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static ContinueQuestResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static ContinueQuestResponse Parse(JsonData jsonData){
			return jsonData.Create((ContinueQuestResponse)null);
		}
	}
}
