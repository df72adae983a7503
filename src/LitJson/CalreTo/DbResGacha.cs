using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	/// <summary>
	/// start_date and end_date are strings, not DateTime.
	/// </summary>
	public class DbResGacha {
		public int gacha_id;		//ガチャID
		public int gacha_type;		//ガチャタイプ
		public int pay_type;		//ガチャ消費タイプ
		public int gacha_count;		//ガチャ回数
		public string name;		//ガチャ名
		public int value;		//値
		public string start_date;		//開始日
		public string end_date;		//終了日
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
