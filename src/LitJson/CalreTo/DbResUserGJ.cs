/*
 * Holds a single gj value for one user id.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResUserGJ {
		public long user_id;		//キー（ユーザーIDと統合）
		public int gj;		//ギルドJオン

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
