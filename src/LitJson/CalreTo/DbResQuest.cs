using UnityEngine;
using System;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	//クエストマスタのデータ
	[System.Serializable]
	public class DbResQuest {
		/// <summary>
		/// Marked Serializable so that Unity can serialize it as well as LitJson.
		/// </summary>
		public int id;		//ID
		public int area;		//area
		public int setpos;		//セットポジション
		public int questrank;		//クエストランク
		public int event_id;		//イベントID
		/// <summary>
		/// 0 means normal, 1 means advanced and 2 means event.
		/// </summary>
		public int category;		//カテゴリ(0:通常、1:上級、2:イベント)
		public int subcategory;		//サブカテゴリ(0:通常、1:上級、2:イベント)
		public int element1;		//進行属性1
		public int element2;		//進行属性2
		public int lv;		//LV
		public string name;		//クエスト名
		public int cost;		//ct
		public int exp;		//exp
		public short hidden;		//非表示
		public short iscontinue;		//コンティニュー
		/// <summary>
		/// Scenario IDs that match DbResNovel.id.
		/// </summary>
		public string novel_prev;		//Novel_prev
		public string novel_after;		//Novel_after
		public int battlebg;		//BGでぃ
		public int bgm_normal;		//BGMﾉｰﾏﾙ
		public int bgm_boss;		//BGM ﾎﾞｽ
		public string map_xml;		//マップごと（大きい）
		public string formation_xml;		//マップごと（小さい）
		public string banner_url;		//バナーurl
		/// <summary>
		/// In seconds; for example, 300 is five minutes.
		/// </summary>
		public int timelimit;		//時間制クエストのタイムリミット（単位秒）
		public int opt;
		public int hero_id;		//主役カードID
		public int section;		//チュートリアルのセクション

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
