/*
 * Holds guild battle info: start and end times in two pairs of long arrays, and a join flag array
 * where 0 means attack and 1 means defence. It also holds the ranking list, the is_event flag
 * where 0 is a guild battle and 1 an event, and two campaign reward fields.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class GvgInfoContainer {
		public long[] gvg_time_start;		//開催時刻（gvg_time_start_ut
		public long[] gvg_time_end;		//終了時刻（gvg_time_end_ut
		public long[] gvg_time_start_ut;		//クランバトル開催時刻
		public long[] gvg_time_end_ut;		//クランバトル終了時刻
		public int[] gvg_join_flag;		//0:攻め/1:守り
		public GvgRankingContainer[] gvg_ranking_list;		//ギルド対戦ランキング上位の配列
		public int is_event;		//0:ギルド対戦 1:イベント
		public int is_get_campaign_reward;
		public int get_campaign_reward_status;
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
