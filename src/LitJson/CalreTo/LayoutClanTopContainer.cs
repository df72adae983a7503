/*
 * Holds layout data for the clan top: a clan message, asset bundle URLs for the background and the
 * battle button, and a web view URL.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class LayoutClanTopContainer {
		public ClanMessageContainer clan_message;
		public string bg_bundle_url;
		public string gvg_btn_bundle_url;
		public string gvg_webview_url;		//10/28より拡張　バトルモードを処理する
		
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
