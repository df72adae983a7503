using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	/// <summary>
	/// A master row for a city. area_pos_x and area_pos_y place the city on the area map.
	/// </summary>
	public class DbResAreaCity {
		public int id;		//都市ID
		public int number;		//地域番号
		public int country;		//国番号
		public string name;		//都市名
		public string summary;		//エリア説明
		public float area_pos_x;		//位置情報X
		public float area_pos_y;		//位置情報Y
		public string name_plate_url;		//市内表示アセットURL
		public string reward;		//都市制圧報酬
		public int element;		//都市属性
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
