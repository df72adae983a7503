/*
 * Describes one clan emblem with its rank, its progress from exp toward next_exp, and four effect
 * slots. Each slot pairs a float value with a long limit, numbered by the suffix 0 to 3, and
 * ToJson serializes all public fields.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class ClanEmblemContainer {
		public int clan_emblem_id;		//紋章ID
		public string name;		//名前
		public string summary;		//紋章紹介文
		public string hint;		//取得ヒント
		public int level;		//初期ランク
		public int exp;		//現在のEP
		public int next_exp;		//必要EP
		public int is_new;		//New
		public float effect_value_type0;		//補正値
		public long effect_limit_type0;		//上限値
		public float effect_value_type1;
		public long effect_limit_type1;
		public float effect_value_type2;
		public long effect_limit_type2;
		public float effect_value_type3;
		public long effect_limit_type3;
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
