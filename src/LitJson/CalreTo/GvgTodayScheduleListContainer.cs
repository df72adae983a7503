/*
 * Adds a guild battle status code and the full map to a schedule entry, for today's schedule list.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class GvgTodayScheduleListContainer : GvgScheduleContainer{
		public int gvg_status;
		public GvgMapContainer gvg_map;
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
