/*
 * Holds one chat room row with the owner's id and name, a room type code, and the last created
 * time as a DateTime.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResChatRoom {
		public long room_id;		//ルームID
		public string room_name;		//ルーム名
		public string room_info;		//ルーム情報
		public long owner_user_id;		//オーナーID
		public string owner_name;		//オーナー名
		public int type;		//ルームタイプ
		public DateTime date;		//最終作成日時
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
