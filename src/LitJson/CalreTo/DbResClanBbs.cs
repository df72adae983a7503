/*
 * Holds one clan board post: poster and clan ids, a message type code, the text and a DateTime
 * stamp, serialized through LitJson.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	//クラン内掲示板のコンテナ
	public class DbResClanBbs {
		public long id;
		public long clan_id;
		public long user_id;
		public int type;
		public string message;
		public DateTime date;
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
