/*
 * Holds one user's progress on a mission: the count so far, a short completion flag, and the last
 * update time.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResUserMission {
		public long user_id;		//ユーザーID
		public int mission_id;		//ミッションID
		public int count;		//ミッション進捗数
		public short complete_flag;		//ミッションクリアフラグ
		public DateTime modify_date;		//更新日時

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
