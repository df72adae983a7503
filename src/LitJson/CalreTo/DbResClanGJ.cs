/*
 * Records one contribution change for a user in a clan: a property id, the value, and when it
 * changed.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResClanGJ {
		public long id;		//キー（連番）
		public long clan_id;		//クランID
		public long user_id;		//ユーザID
		public int property_id;		//属性ID
		public int value;		//貢献度
		public DateTime date;		//変更日

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
