using UnityEngine;
using System;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	/// <summary>
	/// Shows a time-limited banner on my page.
	/// </summary>
	public class DbResMypageBanner {
		public int banner_id;		//バナーID
		/// <summary>
		/// devicetype is a bit flag: 1, 2, 4 and 8 each mark one kind of device, and 15 sets all
		/// four. For example, 12 = 4 + 8 covers the two app kinds.
		/// </summary>
		public int devicetype;		//利用機器　1:フルブラウザxgamesp 2:フルブラウザyamana 4:androidアプリ 8:iosアプリ 15:全機種
		public int type;		//バナーの種類
		public short state;		//バナーの状態
		public int size;		//バナーのテキストサイズ
		public int x;		//バナーのX座標
		public int y;		//バナーのY座標
		public string asset_url;		//アセットバンドルのパス
		/// <summary>
		/// deco_url is an array, so one banner can have several decoration bundles.
		/// </summary>
		public string[] deco_url;		//装飾アセットバンドルのパス
		public string link;		//選択時のリンクURL
		public string message;		//バナーに表示するメッセージ
		public DateTime start_date;		//開始日時
		public DateTime end_date;		//終了日時
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
