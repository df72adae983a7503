/*
 * Holds one guild battle attack row: user, map, sortie base and clan ids, the actcion and state
 * codes, and a string change date.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResGvgMapAttackStatus {
		public long user_id;		//ユーザID
		public long map_id;		//拠点マップID
		public long element_id;		//出撃拠点
		public long clan_id;		//突撃ギルド
		public int actcion;		//侵攻、防衛
		public int state;		//ステート
		public string date;		//変更日

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
