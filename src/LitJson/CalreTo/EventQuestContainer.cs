/*
 * Groups one event's data with its quests and reports whether every quest is cleared.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class EventQuestContainer {
		public QuestlistEventContainer eventdata;		//イベント情報
		public QuestDataContainer[] quest;		//クエスト情報
		
		//全てのクエストをクリアしているか
		public bool isClear() {
			// Returns false at the first uncleared quest. An empty array returns true, and quest
			// must not be null.
			for(int i=0; i<quest.Length; i++) {
				if(!quest[i].isClear()) {
					return false;
				}
			}
			return true;
		}
		
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
