/*
 * Holds a monthly ranking entry built on a user list entry, with an integer rank and the point as
 * a string.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class GvgMonthRankingContainer : UserListContainer {
		public int ranking;
		public string point;
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
