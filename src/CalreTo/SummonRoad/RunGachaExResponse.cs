/*
 * Models the response to an extended gacha run: a rescode, the drawn cards, the updated user base,
 * two int counters and four further lists. ToString writes eight fragments in declaration order,
 * and Parse turns text into JsonData and hands it to the typed Create call.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Web;
using LitJson;

namespace CalreTo.SummonRoad
{
	public class RunGachaExResponse{
		public int Rescode {get;set;}
		public List<LitJson.CalreTo.UserDetailCardContainer> GachaCardList {get;set;}
		public List<LitJson.CalreTo.UserBaseContainer> UserBase {get;set;}
		public int FriendPoint {get;set;}
		public int GachaLimit {get;set;}
		public List<LitJson.CalreTo.PresentContainer> PresentList {get;set;}
		public List<LitJson.CalreTo.ScratchGachaContainer> ScratchInfo {get;set;}
		public List<LitJson.CalreTo.StepUpGachaContainer> StepupInfo {get;set;}
		public override string ToString() {
			// Six of the eight properties are lists, and any one left null makes Select throw
			// ArgumentNullException. A response with no scratch or step-up data therefore needs
			// empty lists, which write [].
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"gacha_card_list\":[" + string.Join(",", this.GachaCardList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"user_base\":[" + string.Join(",", this.UserBase.Select(i => i.ToJson()).ToArray()) + "]",
				"\"friend_point\":" + FriendPoint.ToJson(),
				"\"gacha_limit\":" + GachaLimit.ToJson(),
				"\"present_list\":[" + string.Join(",", this.PresentList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"scratch_info\":[" + string.Join(",", this.ScratchInfo.Select(i => i.ToJson()).ToArray()) + "]",
				"\"stepup_info\":[" + string.Join(",", this.StepupInfo.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static RunGachaExResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static RunGachaExResponse Parse(JsonData jsonData){
			return jsonData.Create((RunGachaExResponse)null);
		}
	}
}
