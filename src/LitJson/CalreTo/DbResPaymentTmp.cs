/*
 * Has exactly the fields of DbResPaymentResult but is a separate type, so code cannot pass one
 * where the other is expected.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class DbResPaymentTmp {
		public string payment_id;		//決済ID
		public string user_id;		//ユーザID
		public int item_id;		//購入したアイテムのID
		public int amount;		//アイテムの個数
		public int unit_price;		//アイテムの単価
		public DateTime regist_date;		//作成日時

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
