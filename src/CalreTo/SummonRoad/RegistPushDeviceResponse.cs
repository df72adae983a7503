/*
 * Holds a single integer rescode that Parse reads from JSON text through JsonMapper.ToObject and
 * Create, and that ToString writes back as a one-key JSON-shaped object.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Security.Cryptography;
using LitJson;
using LitJson.CalreTo;
using CalreTo;

namespace CalreTo.SummonRoad
{	public class RegistPushDeviceResponse
	{
		public int Rescode { get; set; }

		public override String ToString()
		{
			String[] arr = new String[]{
				"\"rescode\":" + Rescode.ToJson(),
			};
			return "{" + String.Join(",", arr) + "}";
		}
		public static RegistPushDeviceResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static RegistPushDeviceResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((RegistPushDeviceResponse)null);
		}
	}
}
