using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	//進化素材マスタのデータ
	public class DbResEvolutionMaterial {
		/// <summary>
		/// elementType is camel case, unlike the other fields. The JSON key must match it exactly.
		/// </summary>
		public int material_id;		//ID
		public string name;		//名称
		public string summary;		//素材説明文
		public int elementType;		//属性
		public int rarity;		//レアリティ
		public int price;		//売値
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
