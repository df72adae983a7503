/*
 * Maps a card level to the total experience it requires.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResCardExpTable {
		public int lv;		//カードレベル
		public int total;		//合計必要経験値
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
