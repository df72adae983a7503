/*
 * Holds one experience table row, keyed by group, rarity and army type for each level, with the
 * experience needed for the next level and the cumulative total.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResExpTable {
		public int id;		//ID
		public int group_id;		//経験値テーブルID
		public short rarity;		//レアリティ
		public int army_type;		//カードタイプ（攻撃タイプ／支援タイプ）
		public int lv;		//レベル
		public int next;		//必要経験値
		public int total;		//累計経験値
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
