/*
 * Holds one banned-word entry: an integer id and the word text.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResChatNGWord {
		public int id;		//ID
		public string word;		//NGワード
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
