using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Response of GetInitialUnits (sent when the tutorial battle is over): the offer, the gacha
	/// banners of the shop, the next tutorial stories and the tutorial results.
	/// ToString writes the fields back out as one JSON object, using the same snake_case keys that
	/// JsonExtensions.Create reads the reply with.
	/// </summary>
	public class GetInitialUnitsResponse{
		public int Rescode {get;set;}
		public int offerRate {get;set;}
		public int offerUnitId {get;set;}
		public List<CarouselGachaBanner> GachaBanner5 {get;set;}
		public int[] StoryData {get;set;}
		public int MypageTutorialResult {get;set;}
		public int StoryTitleTutorialResult {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"offer_rate\":" + offerRate.ToJson(),
				"\"offer_unit_id\":" + offerUnitId.ToJson(),
				"\"gacha_banner5\":[" + string.Join(",", this.GachaBanner5.Select(i => i.ToString()).ToArray()) + "]",
				"\"story_data\":[" + string.Join(",", this.StoryData.Select(i => i.ToJson()).ToArray()) + "]",
				"\"mypage_tutorial_result\":" + MypageTutorialResult.ToJson(),
				"\"story_title_tutorial_result\":" + StoryTitleTutorialResult.ToJson()
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static GetInitialUnitsResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetInitialUnitsResponse Parse(JsonData jsonData){
			return jsonData.Create((GetInitialUnitsResponse)null);
		}
	}
}
