/*
 * Holds one limited campaign entry: ids, message, image URL, string start and end dates, and its
 * rewards as PresentContainer items.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class LimitedCampaignContainer {
		public int limited_campaign_id;
		public int contents_id;
		public string message;
		public string image_url;
		public string start_date;
		public string end_date;
		public PresentContainer[] rewards;

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
