/*
 * Adds the clan id and name to a monthly ranking entry, which is itself a user list entry.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class GvgMonthRankingClanContainer :GvgMonthRankingContainer{
		public long clan_id;
		public string clan_name;

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
