using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Response of GameOver. ToString writes the fields back out as one JSON object, using the
	/// same snake_case keys that JsonExtensions.Create reads the reply with.
	/// </summary>
	public class GameOverResponse{
		public override string ToString() {
			string[] jsonParams = new string[] {
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static GameOverResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static GameOverResponse Parse(JsonData jsonData){
			return jsonData.Create((GameOverResponse)null);
		}
	}
}
