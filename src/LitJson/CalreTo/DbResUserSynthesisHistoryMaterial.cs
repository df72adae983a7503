/*
 * Holds one material line of a synthesis history, linked by synthesis_history_id, with the
 * material id and used set to 1 if it was consumed and 0 if not.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResUserSynthesisHistoryMaterial {
		public long synthesis_history_card_id;		//ユーザ所持素材ID
		public long synthesis_history_id;		//合成履歴ID
		public long user_material_id;		//ユーザがもつ素材ID
		public int used;		//使ったカード1/使わなかった0
		public DateTime modify_date;		//更新日時

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
