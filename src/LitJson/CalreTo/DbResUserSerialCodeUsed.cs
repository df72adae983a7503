/*
 * Marks that a user used a campaign's serial code, with the target card or material id and its
 * timestamps.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResUserSerialCodeUsed {
		public long user_id;		//キー（ユーザーIDと統合）
		public int campaign_id;		//リワードキャンペーンマスタ主キー
		public long target_id;		//カードID、マテリアルID
		public DateTime regist_date;		//作成日目
		public DateTime modify_date;		//更新日時

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
