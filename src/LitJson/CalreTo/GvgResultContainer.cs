using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	/// <summary>
	/// prev_position is a short value.
	/// </summary>
	public class GvgResultContainer {
		public short prev_position;
		public int status;
		public long map_id;		//指定のあったスケジュールのマップのID
		public long enemy_clan_id;		//参加クランのID
		public string enemy_clan_name;		//参加クランの名前
		public int get_gvg_point;		//gvgで獲得した得点
		public int enemy_gvg_point;		//gvgで相手が得た得点
		public int get_element_num;		//自クランが占拠した拠点数
		public int enemy_element_num;		//敵クランが占拠した拠点数
		public string fine_player_name;		//今回一番貢献度の高かったプレイヤー名

		public string ToJson() {return JsonMapper.ToJson(this);}

		// status の値 (others are a draw), as in the schedule's status
		public enum Status {
			WIN = 0,
			LOSE = 1,
		}
	}
}
