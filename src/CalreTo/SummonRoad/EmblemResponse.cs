/*
 * Holds eight data types that share one pattern: public properties filled from JSON by Parse, and
 * a ToString that rebuilds a JSON-shaped string from those properties. Parsing goes from text
 * through JsonMapper.ToObject to JsonData and then Create, so the string overload is only a thin
 * wrapper over the JsonData one. ToString builds an array of "key":value fragments in a fixed
 * order, joins them with commas and wraps them in braces. List properties are written as bracketed
 * arrays of each element's ToJson output. Only the two clan list types write is_event, and only
 * GetClanEmblemList writes is_edit.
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
	public class GetUserEmblemListResponse
	{
		public int Rescode { get; set; }
		public List<UserEmblemContainer> UserNormalEmblemList { get; set; }
		public List<UserEmblemContainer> UserEventEmblemList { get; set; }
		public int UserNormalEmblemNewNum { get; set; }
		public int UserEventEmblemNewNum { get; set; }
		public List<EmblemEffectContainer> UserEmblemEffect { get; set; }

		/// <summary>
		/// Fragments go out in slot order, so a rescode, two lists, two counts and the effect list
		/// join into one object with six keys. All three lists must be non-null, since Select
		/// throws on a null source, while an empty list writes as [].
		/// </summary>
		public override String ToString()
		{
			String[] arr = new String[6];

			arr[0] = "\"rescode\":" + Rescode.ToJson();
			arr[1] = "\"user_normal_emblem_list\":[" + String.Join(",", UserNormalEmblemList.Select(i => i.ToJson()).ToArray()) + "]";
			arr[2] = "\"user_event_emblem_list\":[" + String.Join(",", UserEventEmblemList.Select(i => i.ToJson()).ToArray()) + "]";
			arr[3] = "\"user_normal_emblem_new_num\":" + UserNormalEmblemNewNum.ToJson();
			arr[4] = "\"user_event_emblem_new_num\":" + UserEventEmblemNewNum.ToJson();
			arr[5] = "\"user_emblem_effect\":[" + String.Join(",", UserEmblemEffect.Select(i => i.ToJson()).ToArray()) + "]";

			return "{" + String.Join(",", arr) + "}";
		}
		public static GetUserEmblemListResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetUserEmblemListResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((GetUserEmblemListResponse)null);
		}
	}

	public class GetOtherUserEmblemListResponse
	{
		public int Rescode { get; set; }
		public List<UserEmblemContainer> UserNormalEmblemList { get; set; }
		public List<UserEmblemContainer> UserEventEmblemList { get; set; }
		public int UserEmblemId { get; set; }
		public List<EmblemEffectContainer> UserEmblemEffect { get; set; }

		/// <summary>
		/// Same layout as the list type above, but with a single user_emblem_id instead of the two
		/// new counts, so the array holds five slots. Keep the size in step with the assignments,
		/// because an unassigned slot stays null and String.Join writes it as an empty piece
		/// between commas.
		/// </summary>
		public override String ToString()
		{
			String[] arr = new String[5];

			arr[0] = "\"rescode\":" + Rescode.ToJson();
			arr[1] = "\"user_normal_emblem_list\":[" + String.Join(",", UserNormalEmblemList.Select(i => i.ToJson()).ToArray()) + "]";
			arr[2] = "\"user_event_emblem_list\":[" + String.Join(",", UserEventEmblemList.Select(i => i.ToJson()).ToArray()) + "]";
			arr[3] = "\"user_emblem_id\":" + UserEmblemId.ToJson();
			arr[4] = "\"user_emblem_effect\":[" + String.Join(",", UserEmblemEffect.Select(i => i.ToJson()).ToArray()) + "]";

			return "{" + String.Join(",", arr) + "}";
		}
		public static GetOtherUserEmblemListResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetOtherUserEmblemListResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((GetOtherUserEmblemListResponse)null);
		}
	}

	public class SetUserEmblemResponse
	{
		public int Rescode { get; set; }
		public int UserEmblemId { get; set; }

		/// <summary>
		/// Only integers here, so no null list can break this method. The trailing comma in the
		/// initializer is legal C# and adds no element.
		/// </summary>
		public override String ToString()
		{
			String[] arr = new String[]{
				"\"rescode\":" + Rescode.ToJson(),
				"\"user_emblem_id\":" + UserEmblemId.ToJson(),
			};
			return "{" + String.Join(",", arr) + "}";
		}
		public static SetUserEmblemResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static SetUserEmblemResponse Parse(JsonData jsonData)
		{
			// The cast null only fixes the static type that Create sees; every Parse(JsonData) in
			// this file follows the same form.
			return jsonData.Create((SetUserEmblemResponse)null);
		}
	}

	public class UpdateNewUserEmblemResponse
	{
		public int Rescode { get; set; }

		public override String ToString()
		{
			String[] arr = new String[]{
				"\"rescode\":" + Rescode.ToJson(),
			};
			return "{" + String.Join(",", arr) + "}";
		}
		public static UpdateNewUserEmblemResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static UpdateNewUserEmblemResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((UpdateNewUserEmblemResponse)null);
		}
	}

	public class GetClanEmblemListResponse
	{
		public int Rescode { get; set; }
		public List<ClanEmblemContainer> ClanNormalEmblemList { get; set; }
		public List<ClanEmblemContainer> ClanEventEmblemList { get; set; }
		public List<EmblemEffectContainer> ClanEmblemEffect { get; set; }
		public int ClanEmblemId { get; set; }
		public int IsEdit { get; set; }
		public int ClanNormalEmblemNewNum { get; set; }
		public int ClanEventEmblemNewNum { get; set; }
		public int IsEvent { get; set; }

		/// <summary>
		/// Nine slots: three lists first, then six integers, and the three lists must be set before
		/// the call. Reordering the assignments changes only the key order in the output, not which
		/// keys appear.
		/// </summary>
		public override String ToString()
		{
			String[] arr = new String[9];

			arr[0] = "\"rescode\":" + Rescode.ToJson();
			arr[1] = "\"clan_normal_emblem_list\":[" + String.Join(",", ClanNormalEmblemList.Select(i => i.ToJson()).ToArray()) + "]";
			arr[2] = "\"clan_event_emblem_list\":[" + String.Join(",", ClanEventEmblemList.Select(i => i.ToJson()).ToArray()) + "]";
			arr[3] = "\"clan_emblem_effect\":[" + String.Join(",", ClanEmblemEffect.Select(i => i.ToJson()).ToArray()) + "]";
			arr[4] = "\"clan_emblem_id\":" + ClanEmblemId.ToJson();
			arr[5] = "\"is_edit\":" + IsEdit.ToJson();
			arr[6] = "\"clan_normal_emblem_new_num\":" + ClanNormalEmblemNewNum.ToJson();
			arr[7] = "\"clan_event_emblem_new_num\":" + ClanEventEmblemNewNum.ToJson();
			arr[8] = "\"is_event\":" + IsEvent.ToJson();

			return "{" + String.Join(",", arr) + "}";
		}
		public static GetClanEmblemListResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetClanEmblemListResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((GetClanEmblemListResponse)null);
		}
	}

	public class GetOtherClanEmblemListResponse
	{
		public int Rescode { get; set; }
		public List<ClanEmblemContainer> ClanNormalEmblemList { get; set; }
		public List<ClanEmblemContainer> ClanEventEmblemList { get; set; }
		public List<EmblemEffectContainer> ClanEmblemEffect { get; set; }
		public int ClanEmblemId { get; set; }
		public int IsEvent { get; set; }

		/// <summary>
		/// Six slots covering a subset of the clan list fields, without is_edit or the two new
		/// counts.
		/// </summary>
		public override String ToString()
		{
			String[] arr = new String[6];

			arr[0] = "\"rescode\":" + Rescode.ToJson();
			arr[1] = "\"clan_normal_emblem_list\":[" + String.Join(",", ClanNormalEmblemList.Select(i => i.ToJson()).ToArray()) + "]";
			arr[2] = "\"clan_event_emblem_list\":[" + String.Join(",", ClanEventEmblemList.Select(i => i.ToJson()).ToArray()) + "]";
			arr[3] = "\"clan_emblem_effect\":[" + String.Join(",", ClanEmblemEffect.Select(i => i.ToJson()).ToArray()) + "]";
			arr[4] = "\"clan_emblem_id\":" + ClanEmblemId.ToJson();
			arr[5] = "\"is_event\":" + IsEvent.ToJson();

			return "{" + String.Join(",", arr) + "}";
		}
		public static GetOtherClanEmblemListResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetOtherClanEmblemListResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((GetOtherClanEmblemListResponse)null);
		}
	}

	public class SetClanEmblemResponse
	{
		public int Rescode { get; set; }
		public int ClanEmblemId { get; set; }
		public List<ClanContainer> Clan { get; set; }

		/// <summary>
		/// Clan is a list, so it is written as a bracketed array under one key, and it must be
		/// non-null like every other list here.
		/// </summary>
		public override String ToString()
		{
			String[] arr = new String[3];

			arr[0] = "\"rescode\":" + Rescode.ToJson();
			arr[1] = "\"clan_emblem_id\":" + ClanEmblemId.ToJson();
			arr[2] = "\"clan\":[" + String.Join(",", Clan.Select(i => i.ToJson()).ToArray()) + "]";

			return "{" + String.Join(",", arr) + "}";
		}
		public static SetClanEmblemResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static SetClanEmblemResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((SetClanEmblemResponse)null);
		}
	}

	public class UpdateNewClanEmblemResponse
	{
		public int Rescode { get; set; }

		/// <summary>
		/// A single fragment, so the join adds no comma and the output is one key inside braces.
		/// </summary>
		public override String ToString()
		{
			String[] arr = new String[]{
				"\"rescode\":" + Rescode.ToJson(),
			};
			return "{" + String.Join(",", arr) + "}";
		}
		public static UpdateNewClanEmblemResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static UpdateNewClanEmblemResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((UpdateNewClanEmblemResponse)null);
		}
	}
}
