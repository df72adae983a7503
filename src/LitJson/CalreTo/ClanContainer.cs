using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	/// <summary>
	/// A full clan record. The first seven fields match ClanBaseContainer, so both should keep the
	/// same names.
	/// </summary>
	public class ClanContainer {
		public long clan_id;		//クランID
		public string name;		//名称
		public string profile;		//プロフィール
		public string memo;		//メモ
		public int plan;		//方針（0なら参加自由、1なら参加承認制、2なら非公開）
		public int schedule;		//活動スケジュール（0なら週末のみ、1ならほぼ毎日）
		public int add_limit;		//自動加入（GvG戦終了後に条件未達の場合、-5点されます
		public string leader_user_name;		//リーダー情報
		public int clan_area_id;		//レベルエリア
		public int clan_rate;		//レート
		public int prev_rank;		//最終ランキング
		public int member_count;		//メンバー数
		public int win;		//勝利数
		public int lose;		//敗北数
		public int clan_emblem_id;		//クランエンブレム
		/// <summary>
		/// The master_* fields describe the master user and that user's card.
		/// </summary>
		public long master_user_id;		//マスター情報
		public int master_card_id;		//マスター情報
		public int master_card_army;		//マスター情報
		public int master_card_element;		//マスター情報
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
