/*
 * Holds a rescode and a list of user settings, parsed from JSON text through JsonMapper.ToObject
 * and the Create extension, and written back by ToString as a two-key JSON-shaped object.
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
	public class SetNotificationResponse
	{
		public int Rescode { get; set; }
		public List<UserSettingContainer> UserSetting { get; set; }
		/// <summary>
		/// UserSetting must be non-null, as Select throws on a null source; each element
		/// contributes its own ToJson text to the array.
		/// </summary>
		public override String ToString()
		{
			String[] arr = new String[2];

			arr[0] = "\"rescode\":" + Rescode.ToJson();
			arr[1] = "\"user_setting\":[" + String.Join(",", UserSetting.Select(i => i.ToJson()).ToArray()) + "]";

			return "{" + String.Join(",", arr) + "}";
		}
		public static SetNotificationResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static SetNotificationResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((SetNotificationResponse)null);
		}
	}
}
