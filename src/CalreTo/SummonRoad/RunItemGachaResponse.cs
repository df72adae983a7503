/*
 * Models the response to an item gacha run: rescode, drawn cards, user base, friend point and the
 * user's item list, written as JSON by a hand-built ToString and read back through
 * JsonMapper.ToObject and a typed Create call.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Web;
using LitJson;

namespace CalreTo.SummonRoad
{
	public class RunItemGachaResponse{
		public int Rescode {get;set;}
		public List<LitJson.CalreTo.UserDetailCardContainer> GachaCardList {get;set;}
		public List<LitJson.CalreTo.UserBaseContainer> UserBase {get;set;}
		public int FriendPoint {get;set;}
		public List<LitJson.CalreTo.UserItemContainer> UserItemList {get;set;}
		public override string ToString() {
			// Unlike RunGachaExResponse, this has no gacha_limit and no present, scratch or
			// step-up lists, and it writes user_item_list last.
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"gacha_card_list\":[" + string.Join(",", this.GachaCardList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"user_base\":[" + string.Join(",", this.UserBase.Select(i => i.ToJson()).ToArray()) + "]",
				"\"friend_point\":" + FriendPoint.ToJson(),
				"\"user_item_list\":[" + string.Join(",", this.UserItemList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static RunItemGachaResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static RunItemGachaResponse Parse(JsonData jsonData){
			return jsonData.Create((RunItemGachaResponse)null);
		}
	}
}
