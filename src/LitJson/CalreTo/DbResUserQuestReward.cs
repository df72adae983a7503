/*
 * Holds one quest reward for a user, keyed by a serial id: content type and id, amount, and a sub
 * parameter.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	//ユーザーのクエスト報酬に関するデータ
	public class DbResUserQuestReward {
		public long id;		//キー（連番）
		public long user_id;		//ユーザーID
		public int contents_type;		//コンテンツ種別
		public int item_id;		//コンテンツID
		public int amount;		//数量
		public int sub_param;		//サブパラメータ
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
