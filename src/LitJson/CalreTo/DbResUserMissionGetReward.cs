/*
 * Holds one mission reward row for a user: mission and contents ids, a short delete flag, and
 * creation and update times.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResUserMissionGetReward {
		public long user_id;
		public int mission_id;		//ミッションID
		public int contents_id;		//コンテンツID
		public short delete_flag;		//ミッション削除フラグ
		public DateTime regist_date;		//作成日目
		public DateTime modify_date;		//更新日時

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
