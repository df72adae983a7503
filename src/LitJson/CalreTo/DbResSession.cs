/*
 * Holds one session row: the string session id, an external account id, the user id, shared
 * session data as a string, and the last login.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResSession {
		public string session_id;		//セッションID（サーバにより発番）
		public long account_id;		//外部システム管理アカウントID
		public long user_id;		//ユーザID
		public string shared;		//セッション情報（バイナリ）
		public DateTime login_date;		//最終ログイン日時

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
