/*
 * Extends UserListContainer with a member's standing in the clan: job id, contribution and its
 * rank, running totals of points, equipment and battle power, and the join date.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	//メンバー一覧のエントリーのコンテナ
	public class ClanMemberContainer : UserListContainer   {
		public int job_id;
		//貢献度
		public int cont_point;
		//貢献順位
		public int cont_order;
		//獲得貢献度合計値
		public long total_clan_point;		
		//獲得ギルド装備レベル合計値
		public long total_equip_point;		
		//加入していた期間の戦闘力合計値
		public int total_battle_param;
		//加入年月日
		public int joined_date;
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
