using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	/// <summary>
	/// Describes an enemy spawn. priority orders the spawns that share a setpos.
	/// </summary>
	public class DbResFormation {
		public int id;		//	クエストID
		public int country;		//	生息国ID
		public int area;		//	生息エリアID
		public int setpos;		//	セットポジション
		public int questrank;		//	クエストランク
		public int priority;		//	優先順位
		public int enemy_type;		//	生成敵種別
		public int enemy_id;		//	生成敵ID
		public int level;		//	生成敵Lv
		/// <summary>
		/// Levels are added on top of level.
		/// </summary>
		public int add_lv;
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
