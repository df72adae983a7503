/*
 * Declares five plain data types whose static Parse methods turn JSON text into an instance and
 * whose ToString writes the current values back out as a JSON-shaped string. Parse(string) reads
 * the text with LitJson's JsonMapper.ToObject and hands the resulting JsonData tree to
 * Parse(JsonData), which builds the object through the Create extension. Three of the types carry
 * no properties, so their ToString always yields "{}".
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
	public class AddTestDataResponse
	{

		/// <summary>
		/// With an empty array, String.Join returns an empty string, so the result is just the two
		/// braces.
		/// </summary>
		public override String ToString()
		{
			String[] arr = new String[]{
			};
			return "{" + String.Join(",", arr) + "}";
		}
		public static AddTestDataResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static AddTestDataResponse Parse(JsonData jsonData)
		{
			// The typed null carries no data. Its static type selects which Create overload or
			// type argument applies, so the cast must name this class.
			return jsonData.Create((AddTestDataResponse)null);
		}
	}

	public class AddTestBadgeDataResponse
	{

		public override String ToString()
		{
			String[] arr = new String[]{
			};
			return "{" + String.Join(",", arr) + "}";
		}
		public static AddTestBadgeDataResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static AddTestBadgeDataResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((AddTestBadgeDataResponse)null);
		}
	}

	public class GetDebugDataResponse
	{
		public List<MasterCardContainer> DebugCardList { get; set; }
		public List<UserDetailCardContainer> DebugUserCardList { get; set; }
		public List<UserItemContainer> DebugItemList { get; set; }
		public List<ClanEquipContainer> DebugClanEquipList { get; set; }
		public List<DbResQuest> DebugQuestList { get; set; }
		public List<DbResUserQuestUnlock> DebugQuestUnlockList { get; set; }
		public List<UserBaseContainer> UserBase { get; set; }

		/// <summary>
		/// Every list must be non-null before this is called, because Enumerable.Select throws on a
		/// null source; an empty list writes as []. Keys are written by hand in snake_case, so
		/// adding a property means adding a slot here and growing the array size. A slot left
		/// unassigned stays null, which String.Join writes as an empty entry between commas.
		/// </summary>
		public override String ToString()
		{
			String[] arr = new String[7];

			arr[0] = "\"debug_card_list\":[" + String.Join(",", DebugCardList.Select(i => i.ToJson()).ToArray()) + "]";
			arr[1] = "\"debug_user_card_list\":[" + String.Join(",", DebugUserCardList.Select(i => i.ToJson()).ToArray()) + "]";
			arr[2] = "\"debug_item_list\":[" + String.Join(",", DebugItemList.Select(i => i.ToJson()).ToArray()) + "]";
			arr[3] = "\"debug_clan_equip_list\":[" + String.Join(",", DebugClanEquipList.Select(i => i.ToJson()).ToArray()) + "]";
			arr[4] = "\"debug_quest_list\":[" + String.Join(",", DebugQuestList.Select(i => i.ToJson()).ToArray()) + "]";
			arr[5] = "\"debug_quest_unlock_list\":[" + String.Join(",", DebugQuestUnlockList.Select(i => i.ToJson()).ToArray()) + "]";
			arr[6] = "\"user_base\":[" + String.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]";

			return "{" + String.Join(",", arr) + "}";
		}
		public static GetDebugDataResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetDebugDataResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((GetDebugDataResponse)null);
		}
	}

	public class EditDebugDataResponse
	{
		public int Rescode { get; set; }

		public override String ToString()
		{
			String[] arr = new String[]{
				"\"rescode\":" + Rescode.ToJson(),
			};
			return "{" + String.Join(",", arr) + "}";
		}
		public static EditDebugDataResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static EditDebugDataResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((EditDebugDataResponse)null);
		}
	}

	public class CreateDummyUserResponse
	{

		public override String ToString()
		{
			String[] arr = new String[]{
			};
			return "{" + String.Join(",", arr) + "}";
		}
		public static CreateDummyUserResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static CreateDummyUserResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((CreateDummyUserResponse)null);
		}
	}
}
