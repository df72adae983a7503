/*
 * Pairs an icon id with a message text for a clan message, serialized through LitJson.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class ClanMessageContainer {
		public int image_id;		//アイコンID
		public string message;		//メッセージ
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
