/*
 * Holds one synthesis history entry: the user, the starting card and badge, a short synthesis
 * type, before and after counts, and the creation time. Its id is what
 * DbResUserSynthesisHistoryMaterial rows point back to.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResUserSynthesisHistory {
		public long synthesis_history_id;		//合成履歴ID
		public long user_id;		//ユーザーID
		public long user_card_id;		//合成元ユーザーカードID
		public long user_badge_id;		//合成元ユーザーバッジID
		public short synthesis_type;		//強化種別
		public int before_money;		//合成前スロット数
		public int after_money;		//合成後スロット数
		public DateTime regist_date;		//作成日目

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
