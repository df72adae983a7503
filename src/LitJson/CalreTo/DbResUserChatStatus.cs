/*
 * Holds one user's chat status: the current room id and a short flag for creating a new room
 * today.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResUserChatStatus {
		public long user_id;		//キー（ユーザーIDと統合）
		public long room_id;		//チャットルームID
		public short today_create;		//本日中に新しくチャットルームを作る権利付与

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
