/*
 * Holds one data type that Parse reads from JSON text (through JsonMapper.ToObject, then Create)
 * and that ToString writes back with a rescode, a panel list and a next count.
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
	public class GetScratchListResponse
	{
		public int Rescode { get; set; }
		public List<ScratchPannelContainer> ScratchPannelList { get; set; }
		public int NextScratchNum { get; set; }

		/// <summary>
		/// The list is serialized inside the initializer, so a null ScratchPannelList throws before
		/// the array exists; an empty one writes as [].
		/// </summary>
		public override String ToString()
		{
			String[] arr = new String[]{
				"\"rescode\":" + Rescode.ToJson(),
				"\"scratch_pannel_list\":[" + String.Join(",", ScratchPannelList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"next_scratch_num\":" + NextScratchNum.ToJson(),
			};
			return "{" + String.Join(",", arr) + "}";
		}
		public static GetScratchListResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetScratchListResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((GetScratchListResponse)null);
		}
	}
}
