/*
 * Holds the player's own monthly rank and point, with the point kept as a string.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class GvgMonthRankingSelfContainer {
		public int ranking;
		public string point;
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
