/*
 * Holds the unlock state of one quest for a user: an integer status code and the time it last
 * changed.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	//ユーザーの解放されているクエストに関するデータ
	public class DbResUserQuestUnlock {
		public long user_id;		//キー（ユーザーIDと統合）
		public int quest_id;		//クエストID
		public int status;		//クエストの状態
		public DateTime modify_date;		//データ変更日

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
