using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	/// <summary>
	/// A list entry for clan search. The equip_idN_lv fields are numbered 0 to 4, the same as
	/// ClanEquipBattleContainer.
	/// </summary>
	public class ClanListContainer {
		public long clan_id;		//クランID
		public string name;		//名称
		/// <summary>
		/// Uses the same codes as ClanBaseContainer.plan.
		/// </summary>
		public int plan;		//方針（0なら参加自由、1なら参加承認制、2なら非公開）
		public int add_limit;		//自動加入（GvG戦終了後に条件未達の場合、-5点されます
		public int schedule;		//活動スケジュール（0なら週末のみ、1ならほぼ毎日）
		public int clan_emblem_id;		//クランエンブレムID
		public int member_count;		//メンバー数
		public int clan_area_id;		// クランエリアID
		public string clan_area_name;		// クランエリア名
		public int clan_rate;		// クランレート
		/// <summary>
		/// One level per clan equipment slot, slots 0 to 4.
		/// </summary>
		public int equip_id0_lv;		//クラン装備0レベル
		public int equip_id1_lv;		//クラン装備1レベル
		public int equip_id2_lv;		//クラン装備2レベル
		public int equip_id3_lv;		//クラン装備3レベル
		public int equip_id4_lv;		//クラン装備4レベル
		public string profile;		//プロフィール
		public long leader_user_id;		//リーダーのユーザID
		public string leader_user_name;		//リーダーのユーザ名
		/// <summary>
		/// The leader_card_* fields describe the leader's card, not the leader user.
		/// </summary>
		public int leader_card_id;		//リーダーのカードライブラリID
		public int leader_card_level;		//リーダーのカードレベル
		public int leader_card_element_type;		//リーダーのエレメントタイプ
		public int leader_card_rarity;		//リーダーのカードレアリティ
		public int leader_card_army_type;		//リーダーの陣営
		public int win;		//勝利数
		public int lose;		//敗北数

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
