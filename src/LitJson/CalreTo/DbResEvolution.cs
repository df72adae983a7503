using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	//進化DBのデータ
	public class DbResEvolution {
		/// <summary>
		/// There are up to three materials. Each materialN goes with the neednumN of the same
		/// number.
		/// </summary>
		public int id;		//ID
		public int base_id;		//進化元のカードID
		public int after_id;		//進化後のカードID
		/// <summary>
		/// Coins are charged in addition to the materials.
		/// </summary>
		public int money;		//必要コイン数
		public int material1;		//素材1
		public int neednum1;		//素材1必要個数
		public int material2;		//素材2
		public int neednum2;		//素材2必要個数
		public int material3;		//素材3
		public int neednum3;		//素材3必要個数
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
