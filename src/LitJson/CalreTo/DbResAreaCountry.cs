/*
 * Holds one row of country data: name, description, icon and background URLs, and the icon's float
 * x and y position. ToJson serializes it.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResAreaCountry {
		public int id;		//国ID
		public string name;		//国名
		public string summary;		//国の説明
		public string icon_url;		//国アイコンのURL
		public string bg_url;		//国の背景のURL
		public float icon_x;		//アイコンのx座標
		public float icon_y;		//アイコンのy座標
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
