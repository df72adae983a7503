using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	//進化のコンテナ
	public class EvolutionContainer {
		/// <summary>
		/// The same data as DbResEvolution, without the id.
		/// </summary>
		public int base_id;		//進化元カードID
		public int after_id;		//進化先カードID
		public int money;		//必要金額
		public int material1;		//素材1ID
		public int neednum1;		//素材1必要個数
		public int material2;		//素材2ID
		public int neednum2;		//素材2必要個数
		public int material3;		//素材3ID
		public int neednum3;		//素材3必要個数
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
