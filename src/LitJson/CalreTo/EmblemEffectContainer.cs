/*
 * Holds totals of emblem effects as floats: four slots for the increasing (all) kind and four for
 * the limited kind. The slots are numbered 0 to 3 like the effect fields in ClanEmblemContainer.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class EmblemEffectContainer {
		public float emblem_effect_all_type0;		//紋章効果(増加型)
		public float emblem_effect_all_type1;
		public float emblem_effect_all_type2;
		public float emblem_effect_all_type3;
		public float emblem_effect_limited_type0;		//紋章効果(制限型)
		public float emblem_effect_limited_type1;
		public float emblem_effect_limited_type2;
		public float emblem_effect_limited_type3;

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
