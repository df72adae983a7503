/*
 * Adds one attack or defence record on a guild battle map base to a user list entry, with the map,
 * base and clan ids, a chat id and a support flag.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class GvgMapAttackContainer :UserListContainer   {
		public long map_id;
		public long element_id;
		public long clan_id;
		public int action;
		public int state;
		public string date;
		public long chat_id;		//チャットID
		public int is_supported;
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
