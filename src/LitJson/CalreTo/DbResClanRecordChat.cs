/*
 * Has the same fields as DbResClanChat but stays its own type, used for clan record messages. Its
 * date is a DateTime.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResClanRecordChat {
		public long chat_id;		//チャットID
		public long clan_id;		//クランID
		public long user_id;		//ユーザーID
		public string name;		//ユーザ名
		public int type;		//メッセージタイプ
		public string message;		//メッセージ
		public DateTime date;		//作成日時
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
