/*
 * Holds one scheduled guild battle: own clan name, both scores, a status code, string start and
 * end dates, and the enemy clan as a ClanListContainer.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class GvgScheduleContainer {
		public string clan_name;
		public int get_gvg_point;
		public int enemy_gvg_point;
		public int status;
		public string start_date;
		public string end_date;
		public ClanListContainer enemy_clan;


		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
