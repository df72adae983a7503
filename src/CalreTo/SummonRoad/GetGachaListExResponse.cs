/*
 * Carries the gacha list reply: a result code, gacha entries, parts, friend points, URLs and a
 * sale mode. Parse turns JSON text into a LitJson tree, then the JsonData overload fills a new
 * object from that tree.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Response of GetGachaListEx. ToString writes the fields back out as one JSON object, using the
	/// same snake_case keys that JsonExtensions.Create reads the reply with.
	/// </summary>
	public class GetGachaListExResponse{
		public int Rescode {get;set;}
		public List<LitJson.CalreTo.GachaListContainer> GachaList {get;set;}
		public List<LitJson.CalreTo.GachaPartsContainer> GachaParts {get;set;}
		public int FriendPoint {get;set;}
		public List<LitJson.CalreTo.UrlContainer> UrlList {get;set;}
		public int ShopSaleMode {get;set;}
		/// <summary>
		/// Every list must be set before this is called, because each one is passed to Select; an
		/// empty list is written as [].
		/// </summary>
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"gacha_list\":[" + string.Join(",", this.GachaList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"gacha_parts\":[" + string.Join(",", this.GachaParts.Select(i => i.ToJson()).ToArray()) + "]",
				"\"friend_point\":" + FriendPoint.ToJson(),
				"\"url_list\":[" + string.Join(",", this.UrlList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"shop_sale_mode\":" + ShopSaleMode.ToJson()
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static GetGachaListExResponse Parse(string json){
			// The text path and the tree path both end in the same Create call.
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetGachaListExResponse Parse(JsonData jsonData){
			return jsonData.Create((GetGachaListExResponse)null);
		}
	}
}
