/*
 * Holds one direct message row from one user id to another, with the text and its creation time as
 * a DateTime.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResMessage {
		public long id;		//メッセージID
		public long to_user_id;		//送信先ユーザID
		public long from_user_id;		//送信元ユーザID
		public string message;		//メッセージ
		public DateTime date;		//作成日時

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
