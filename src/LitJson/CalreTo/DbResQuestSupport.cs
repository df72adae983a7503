/*
 * Links a user to a helper user by support id, with the helper's last login as a DateTime.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResQuestSupport {
		public long support_id;		//助太刀ID
		public long user_id;		//ユーザID
		public long support_user_id;		//助太刀相手ユーザID
		public DateTime login_date;		//最終ログイン日時

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
