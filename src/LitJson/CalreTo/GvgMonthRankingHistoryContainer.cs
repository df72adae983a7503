/*
 * Holds one past monthly ranking: a type code, the rank, and the point kept as a string.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class GvgMonthRankingHistoryContainer {
		public int type;
		public int ranking;
		public string point;
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
