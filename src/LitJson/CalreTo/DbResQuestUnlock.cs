/*
 * Links a quest id to the quest it unlocks, which is held in unrock_id.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	//クエスト解放条件マスタのデータ
	public class DbResQuestUnlock {
		public int id;		//ID
		public int quest_id;		//クエストID
		public int unrock_id;		//解放クエストID
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
