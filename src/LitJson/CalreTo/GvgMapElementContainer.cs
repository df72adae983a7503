/*
 * Holds one base on a guild battle map: owning clan, HP and DP with their maxima, owner, field
 * quest id, state, shelter and event flag. It also lists the ids of connected bases and the attack
 * records on the base as GvgMapAttackContainer items.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class GvgMapElementContainer {
		public long element_id;
		public long clan_id;
		public int maxhp;
		public int hp;
		public int maxdp;
		public int dp;
		public long  owner_user_id;
		public string owner_user_name;
		public int owner_card_id;
		public int quest_id;		//ギルド対戦フィールドクエストID
		public int state;
		public int shelter;
		public short event_id;	//イベント演出を行うか
		public long[] connect;
		public GvgMapAttackContainer[] attackStatus;

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
