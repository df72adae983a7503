/*
 * Holds one scenario entry whose id and data are both kept as strings.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResNovel {
		public string id;		//シナリオID
		public string data;		//シナリオデータ
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
