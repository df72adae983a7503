/*
 * Carries a clan's editable base settings, with plan and schedule as the small integer codes noted
 * beside them. ToJson serializes every public field through LitJson.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class ClanBaseContainer {
		public long clan_id;		//クランID
		public string name;		//名称
		public string profile;		//プロフィール
		public string memo;		//メモ
		public int plan;		//方針（0なら参加自由、1なら参加承認制、2なら非公開）
		public int schedule;		//活動スケジュール（0なら週末のみ、1ならほぼ毎日）
		public int add_limit;		//自動加入（GvG戦終了後に条件未達の場合、-5点されます
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
