/*
 * Holds one chat message row with a type code and text. Both limit_date and date are DateTime
 * fields, while some other containers here keep dates as strings.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResChat {
		public long chat_id;		//チャットID
		public long clan_id;		//クランID
		public long user_id;		//ユーザーID
		public string name;		//ユーザ名
		public int type;		//メッセージタイプ
		public string message;		//メッセージ
		public DateTime limit_date;		//制限日時
		public DateTime date;		//作成日時
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
