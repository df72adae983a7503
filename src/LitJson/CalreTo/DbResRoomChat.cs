/*
 * Holds one chat room message row: chat, room and user ids, the sender name, a type code, the text
 * and the creation time.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResRoomChat {
		public long chat_id;		//チャットID
		public long room_id;		//ルームID
		public long user_id;		//ユーザーID
		public string name;		//ユーザ名
		public int type;		//メッセージタイプ
		public string message;		//メッセージ
		public DateTime date;		//作成日時
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
