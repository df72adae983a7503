/*
 * Holds one gacha listing: ids and type codes, name, value and status, and dates both as strings
 * and as long start_date_ut and end_date_ut. It also holds display paths, limits, display parts,
 * and present names and drop rates in separate arrays.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class GachaListContainer {
		public int gacha_id;
		public int gacha_type;
		public int pay_type;
		public string name;
		public int value;
		public int gacha_status;
		public string start_date;
		public string end_date;
		public string info;
		public int priority;
		public string bg_path;
		public string under_banner_path;
		public string payback_msg;
		public int gacha_limit;
		public long gacha_time_limit;
		public GachaPartsContainer[] parts;
		public string[] present_name_list;
		public float[] present_drop_rate;
		public long start_date_ut;
		public long end_date_ut;
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
