/*
 * Holds one character master row for scenarios: name, image and card numbers, then eight float
 * fields named mBody and mClip, and an integer opt.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	//キャラクターのマスタデータ
	public class DbResNovelChar {
		public int id;		//キャラクター用ID
		public string name;		//名称
		public int res_id;		//アドベンチャー画像ID
		public int cardno;		//カードNo
		public float mBodyPx;
		public float mBodyPy;
		public float mBodySx;
		public float mBodySy;
		public float mClipOx;
		public float mClipOy;
		public float mClipSx;
		public float mClipSy;
		public int opt;
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
