/*
 * Links a gacha list to one card id, with the integer probability that the card comes out.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	//ガチャ確率
	public class DbResGachaProb {
		public int list_id;		//	リストID
		public int card_id;		//	カードID
		public int prob;		//	出る確率
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
