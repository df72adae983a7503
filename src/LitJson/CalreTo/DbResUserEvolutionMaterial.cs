/*
 * Holds one stack of evolution material a user owns: a per-user row id, the owner, the material id
 * and the count held.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	//ユーザーが所持している進化素材マスタのデータ
	public class DbResUserEvolutionMaterial {
		public long user_material_id;		//ユーザ所持素材ID
		public long user_id;		//ユーザID
		public int material_id;		//素材ID
		public int count;		//所持数
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
