/*
 * Holds a user's quest state: HP and its maximum, total experience as a long, next-level
 * experience values, and the country and area the user stands in to start quests. The class has
 * only plain fields, so whoever writes them must keep hp at or below hp_max.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	//ユーザーのクエスト進捗状態に関わるデータ
	public class DbResUserQuestStatus {
		public long user_id;		//キー（ユーザーIDと統合）
		public int hp;		//HP（hp_max以下に制限）
		public int hp_max;		//HPの最大値
		public long experience;		//経験値
		public int next_level_experience;		//次のレベルまでに必要な経験値
		public int next_level_require_experience;		//次のレベルに必要な経験値
		public int current_country_id;		//クエストを開始するために立っている国のID
		public int current_area_id;		//クエストを開始するために立っている地域のID
		public DateTime modify_date;		//データ変更日

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
