/*
 * Holds one clan ranking row for guild battles with rank, win, draw and lose counts, and the total
 * point.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class GvgRankingContainer {
		public long clan_id;	//クランID
		public string clan_name;	//クラン名
		public int rank;	//順位
		public int num_win;	//勝利数
		public int num_draw;	//引き分け数
		public int num_lose;	//敗北数
		public int total_point;	//勝点合計
	
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
