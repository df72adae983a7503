/*
 * Holds one numeric record for a user, keyed by record id, as a long with creation and update
 * times.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResUserRecord {
		public long user_id;		//キー（ユーザーIDと統合）
		public int record_id;		//記録ID
		public long value;		//値
		public DateTime regist_date;		//作成日目
		public DateTime modify_date;		//更新日時

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
