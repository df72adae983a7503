using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// One gacha banner of the shop carousel (dataContainer.SaleGacha.banners), shown in
	/// ascending ShopCount order. ShopType tells which shop the banner opens (8: the banners of
	/// GetInitialUnits).
	/// </summary>
	public class CarouselGachaBanner{
		public int ShopType {get;set;}
		public int ShopCount {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"shop_type\":" + ShopType.ToJson(),
				"\"shop_count\":" + ShopCount.ToJson()
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static CarouselGachaBanner Parse(JsonData jsonData){
			return jsonData.Create((CarouselGachaBanner)null);
		}
	}
}
