/*
 * Holds one user's tutorial progress: the current place as a string, the last update time, and the
 * tutorial end time.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResUserTutorial {
		public long user_id;		//キー（ユーザーIDと統合）clan_idとシステムIDを統合
		public string place;		//現時点進行場所
		public DateTime modify_date;		//更新日時
		public DateTime tutorial_end;		//チュートリアル終了日時

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
