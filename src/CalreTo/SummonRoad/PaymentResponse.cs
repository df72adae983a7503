/*
 * Declares three data types that Parse builds from JSON text and that ToString renders back as a
 * JSON-shaped string of fixed keys. The two platform-named types have identical shapes, a rescode
 * plus a juel integer, and differ only in their type, which is what the typed null passed to
 * Create selects. The item list type holds only a list, so its ToString needs that list to be
 * non-null.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Security.Cryptography;
using LitJson;
using LitJson.CalreTo;
using CalreTo;

namespace CalreTo.SummonRoad
{
	public class GetPaymentItemListResponse
	{
		public List<PaymentItemContainer> PaymentItemList { get; set; }

		public override String ToString()
		{
			// An empty list gives {"payment_item_list":[]}.
			String[] arr = new String[]{
				"\"payment_item_list\":[" + String.Join(",", PaymentItemList.Select(i => i.ToJson()).ToArray()) + "]",
			};
			return "{" + String.Join(",", arr) + "}";
		}
		public static GetPaymentItemListResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetPaymentItemListResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((GetPaymentItemListResponse)null);
		}
	}

	public class PaymentIOSResponse
	{
		public int Rescode { get; set; }
		public int Juel { get; set; }

		public override String ToString()
		{
			String[] arr = new String[]{
				"\"rescode\":" + Rescode.ToJson(),
				"\"juel\":" + Juel.ToJson(),
			};
			return "{" + String.Join(",", arr) + "}";
		}
		public static PaymentIOSResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static PaymentIOSResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((PaymentIOSResponse)null);
		}
	}

	public class PaymentAndroidResponse
	{
		public int Rescode { get; set; }
		public int Juel { get; set; }

		public override String ToString()
		{
			String[] arr = new String[]{
				"\"rescode\":" + Rescode.ToJson(),
				"\"juel\":" + Juel.ToJson(),
			};
			return "{" + String.Join(",", arr) + "}";
		}
		public static PaymentAndroidResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static PaymentAndroidResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((PaymentAndroidResponse)null);
		}
	}
}
