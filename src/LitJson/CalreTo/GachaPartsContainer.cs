/*
 * Holds one display part of a gacha: a type code, two data strings and a URL, the card with its
 * root and element, leader and unit skill names and texts, cv and deco_url.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class GachaPartsContainer {
		public int type;
		public string data;
		public string data2;
		public string url;
		public int card_no;
		public int root_id;
		public int element_type;
		public string leader_skill_name;
		public string leader_skill_info;
		public string unit_skill_name;
		public string unit_skill_info;
		public string cv;
		public string deco_url;
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
