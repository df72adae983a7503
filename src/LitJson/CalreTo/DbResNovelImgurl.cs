/*
 * Ties an image URL id to an index position inside the scenario named by novel_id.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResNovelImgurl {
		public int id;		//画像URL用ID
		public string novel_id;		//シナリオID
		public int index_id;		//シナリオ内Index
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
