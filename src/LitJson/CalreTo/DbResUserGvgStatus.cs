/*
 * Holds one user's current and maximum AP for guild battles.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResUserGvgStatus {
		public long user_id;		//ユーザID
		public int ap;		//現在のAP
		public int ap_max;		//AP最大値

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
