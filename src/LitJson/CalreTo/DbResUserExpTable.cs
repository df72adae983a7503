/*
 * Holds one user level row with the required and cumulative experience and the HP maximum at that
 * level.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResUserExpTable {
		public int id;		//ID
		public int hpmax;		//Hpマックス
		public int lv;		//レベル
		public int next;		//必要経験値
		public int total;		//累計経験値

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
