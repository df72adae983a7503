/*
 * Holds the gacha draw reply: drawn cards, updated user base, friend points, draw limit, scratch
 * panel state and presents. Parse(string) builds a LitJson tree, and Parse(JsonData) passes a
 * typed null to the generic Create so the converter for this class is chosen. ToString writes the
 * properties back as one JSON object, in declaration order.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Response of RunGacha. ToString writes the fields back out as one JSON object, using the
	/// same snake_case keys that JsonExtensions.Create reads the reply with.
	/// </summary>
	public class RunGachaResponse{
		public int Rescode {get;set;}
		public List<LitJson.CalreTo.UserDetailCardContainer> GachaCardList {get;set;}
		public List<LitJson.CalreTo.UserBaseContainer> UserBase {get;set;}
		public int FriendPoint {get;set;}
		public int GachaLimit {get;set;}
		/// <summary>
		/// The three scratch lists share one container type and differ only by their keys.
		/// </summary>
		public List<LitJson.CalreTo.ScratchPannelContainer> ScratchPannelList {get;set;}
		public List<LitJson.CalreTo.ScratchPannelContainer> ScratchedPannel {get;set;}
		public List<LitJson.CalreTo.ScratchPannelContainer> ScratchCompItem {get;set;}
		public string ScratchCompMessage {get;set;}
		public int NextScratchNum {get;set;}
		public List<LitJson.CalreTo.PresentContainer> PresentList {get;set;}
		public override string ToString() {
			// Each list is written as a JSON array of its items' ToJson text, or [] when empty. No
			// list may be null, because Select throws on null; the scalar fields go through their
			// own ToJson extensions.
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"gacha_card_list\":[" + string.Join(",", this.GachaCardList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"user_base\":[" + string.Join(",", this.UserBase.Select(i => i.ToJson()).ToArray()) + "]",
				"\"friend_point\":" + FriendPoint.ToJson(),
				"\"gacha_limit\":" + GachaLimit.ToJson(),
				"\"scratch_pannel_list\":[" + string.Join(",", this.ScratchPannelList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"scratched_pannel\":[" + string.Join(",", this.ScratchedPannel.Select(i => i.ToJson()).ToArray()) + "]",
				"\"scratch_comp_item\":[" + string.Join(",", this.ScratchCompItem.Select(i => i.ToJson()).ToArray()) + "]",
				"\"scratch_comp_message\":" + ScratchCompMessage.ToJson(),
				"\"next_scratch_num\":" + NextScratchNum.ToJson(),
				"\"present_list\":[" + string.Join(",", this.PresentList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static RunGachaResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static RunGachaResponse Parse(JsonData jsonData){
			return jsonData.Create((RunGachaResponse)null);
		}
	}
}
