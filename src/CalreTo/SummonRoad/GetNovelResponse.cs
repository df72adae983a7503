using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Response of GetNovel. ToString writes the fields back out as one JSON object, using the
	/// same snake_case keys that JsonExtensions.Create reads the reply with.
	/// </summary>
	public class GetNovelResponse{
		public int Rescode {get;set;}
		public List<int> Loadimglist {get;set;}
		public List<int> Loadbgilist {get;set;}
		public List<int> Loadbgmlist {get;set;}
		public string Noveldata {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"loadimglist\":[" + string.Join(",", this.Loadimglist.Select(i => i.ToJson()).ToArray()) + "]",
				"\"loadbgilist\":[" + string.Join(",", this.Loadbgilist.Select(i => i.ToJson()).ToArray()) + "]",
				"\"loadbgmlist\":[" + string.Join(",", this.Loadbgmlist.Select(i => i.ToJson()).ToArray()) + "]",
				"\"noveldata\":" + Noveldata.ToJson()
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static GetNovelResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetNovelResponse Parse(JsonData jsonData){
			return jsonData.Create((GetNovelResponse)null);
		}
	}
}
