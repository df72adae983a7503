/*
 * Holds one chat room entry as public fields, so LitJson's JsonMapper can fill it and ToJson can
 * turn it back into JSON text.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class ChatRoomContainer {
		public long room_id;		//ID
		public string room_name;		//名前
		public string room_info;		//情報
		public long owner_user_id;		//オーナーID
		public int type;		//ルームタイプ
		public int room_capacity;		//定員
		public string modify_date;		//最終更新
		public long time_ago;		//何秒前に書き込み

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
