using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Response of GetQuestNovelList. ToString writes the fields back out as one JSON object, using the
	/// same snake_case keys that JsonExtensions.Create reads the reply with.
	/// </summary>
	public class GetQuestNovelListResponse{
		public List<LitJson.CalreTo.StoryContainer> Normalnovellist {get;set;}
		public List<LitJson.CalreTo.StoryContainer> Eventnovellist {get;set;}
		public List<LitJson.CalreTo.StoryContainer> Heronovellist {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"normalnovellist\":[" + string.Join(",", this.Normalnovellist.Select(i => i.ToJson()).ToArray()) + "]",
				"\"eventnovellist\":[" + string.Join(",", this.Eventnovellist.Select(i => i.ToJson()).ToArray()) + "]",
				"\"heronovellist\":[" + string.Join(",", this.Heronovellist.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static GetQuestNovelListResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetQuestNovelListResponse Parse(JsonData jsonData){
			return jsonData.Create((GetQuestNovelListResponse)null);
		}
	}
}
