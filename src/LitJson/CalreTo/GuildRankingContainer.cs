/*
 * Holds one guild ranking row: rank and point, the user's card, army and element, and both the
 * user and guild ids and names.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class GuildRankingContainer {
		public int rank;
		public int card_id;
		public int army_type;
		public int elementType;
		public long user_id;
		public long clan_id;
		public int point;
		public string user_name;
		public string guild_name;
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
