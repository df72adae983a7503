using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	/// <summary>
	/// road_list, atack_list and defence_list hold the IDs of bases. atack_list is spelled this way
	/// as a JSON key.
	/// </summary>
	public class GvgMapContainer {
		public long map_id;		//拠点マップID
		public int mapst_id;		//参照マスタID
		public string name;		//拠点マップ名
		public string message;		//拠点マップ説明文
		public int map_bg_id;		//アセットＩＤ
		public int up_unit_element;		//上段属性効果
		/// <summary>
		/// The percent applies together with the element in the field above it.
		/// </summary>
		public float up_unit_percent;		//上段属性効果
		public int down_unit_element;		//下段属性効果
		public float down_unit_percent;		//下段属性効果
		public long[] road_list;		//接続している拠点
		public long[] atack_list;		//侵攻されている拠点
		public long[] defence_list;		//防衛されている拠点
		public GvgMapElementContainer[] element_list;		//各拠点の要素
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
