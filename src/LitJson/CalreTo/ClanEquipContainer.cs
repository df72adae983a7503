using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	/// <summary>
	/// value is a percentage, so 12.5 means 12.5%.
	/// </summary>
	public class ClanEquipContainer {
		public int equip_id;		//クランスキルID装備ID
		public string name;		//名前
		public string description;		//説明
		public int lv;		//装備レベル
		public int lv_max;		//装備レベル最大
		public int image_id;		//アイコンID
		public int exp;		//経験値
		/// <summary>
		/// The next level needs next_exp.
		/// </summary>
		public int next_exp;		//次のレベルまでに必要な経験値
		public float value;		//装備補正(%)

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
