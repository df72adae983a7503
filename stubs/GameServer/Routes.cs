// The game server stand-in's REST paths: the calls of Connecter.RestCalls.cs build a path from a template, each !name! token an
// argument encoded as Rpcoder's URLHelper encodes it (stubs/Rpcoder), and send it with a GET (a POST with the JSON
// body for four of them); the calls of Connecter.WwwGetCalls.cs GET <base>/<ApiName> with the arguments in the query. A GET's session
// is the query's session_id and its answer is plain JSON (the client parses the text as it comes).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using LitJson;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>The path templates of Connecter.RestCalls.cs and the API that answers each.</summary>
		static readonly string[,] RouteTable =
		{
			{ "/musou_quest/start_!musou_type!_!deck!_!support_id!_!boost_mode!", "StartMusouQuest" },
			{ "/musou_quest/clear_!clear_time!_!num_killed_goblin!_!num_killed_skeleton!_!num_killed_armor!_!num_killed_by_kill!_!num_skill_chain_max!_!kill_count!_!rare_kill_count!", "ClearMusouQuest" },
			{ "/rest/bp", "RestBp" },
			{ "/card/quest_!card_id!", "GetCardQuest" },
			{ "/card/quest", "GetCardQuestList" },
			{ "/flag/!flag_type!_!flag!", "SendFlag" },
			{ "/user_emblem", "GetUserEmblemList" },
			{ "/user/emblem_list_!user_id!", "GetOtherUserEmblemList" },
			{ "/emblem/set_user-emblem_!user_emblem_id!", "SetUserEmblem" },
			{ "/emblem/update-new_user-emblem", "UpdateNewUserEmblem" },
			{ "/clan_emblem", "GetClanEmblemList" },
			{ "/clan/emblem_list_!clan_id!", "GetOtherClanEmblemList" },
			{ "/emblem/set_clan-emblem_!clan_emblem_id!", "SetClanEmblem" },
			{ "/emblem/update-new_clan-emblem", "UpdateNewClanEmblem" },
			{ "/notification/!push_type!_!flag!", "SetNotification" },
			{ "/push/register!object_id!_!devicetype!", "RegistPushDevice" },
			{ "/test/add-test-data", "AddTestData" },
			{ "/test/add-test-badge-data", "AddTestBadgeData" },
			{ "/test/get-debug-data", "GetDebugData" },
			{ "/test/edit-debug-data", "EditDebugData" },
			{ "/test/create-dummy-user", "CreateDummyUser" },
			{ "/payment/get_payment_item_list_!device_type!", "GetPaymentItemList" },
			{ "/payment/ios_!product_id!_receiptval_!receipt!", "PaymentIOS" },
			{ "/payment/android", "PaymentAndroid" },
			{ "/scracth/get_scratch_list_!gacha_id!", "GetScratchList" },
			{ "/scracth/reset_!gacha_id!", "ResetScratch" },
			{ "/scracth/scratch_pos_!gacha_id!_!scratch_pannel_id!_!pos!", "SetScratchedPos" },
			{ "/step_up/get_!gacha_id!", "GetStepUp" },
			{ "/unlocked/buy_friend_max", "BuyFriendMax" },
			{ "/unlocked/buy_badge_max", "BuyBadgeMax" },
			{ "/mission", "GetMission" },
		};

		/// <summary>The tokens not encoded as an Int32 (encodeUnitId(v, 12, 34, 56)): plain decimal text, Int64s
		/// (encodeUnitId(v, 12, 34, 56, 12, 34, 56)) and strings (encodeString(s, 0)).</summary>
		static readonly HashSet<string> DecimalTokens = new HashSet<string> { "deck", "boost_mode", "devicetype" };
		static readonly HashSet<string> Int64Tokens = new HashSet<string> { "user_id", "clan_id" };
		static readonly HashSet<string> StringTokens = new HashSet<string> { "support_id", "object_id", "product_id", "receipt" };

		/// <summary>Each template as a pattern matching the end of a path (a token is what stands up to the next "_" or
		/// "/"), its token names and its API.</summary>
		static readonly List<Tuple<Regex, string[], string>> Routes = Enumerable.Range(0, RouteTable.GetLength(0)).Select(i =>
		{
			string[] parts = RouteTable[i, 0].Split('!');
			string pattern = string.Concat(parts.Select((p, j) => j % 2 == 0 ? Regex.Escape(p) : "([^_/]*)")) + "$";
			return Tuple.Create(new Regex(pattern), parts.Where((p, j) => j % 2 == 1).ToArray(), RouteTable[i, 1]);
		}).ToList();

		/// <summary>The API a path's template names, its token values put in data under their names (when data is
		/// given); null when no template matches.</summary>
		static string Route(string path, JsonData data)
		{
			foreach (var route in Routes)
			{
				Match m = route.Item1.Match(path);
				if (!m.Success) continue;
				for (int i = 0; data != null && i < route.Item2.Length; i++) data[route.Item2[i]] = Decode(route.Item2[i], Uri.UnescapeDataString(m.Groups[i + 1].Value));
				return route.Item3;
			}
			return null;
		}

		static JsonData Decode(string token, string v)
		{
			if (DecimalTokens.Contains(token)) return new JsonData(v);
			if (Int64Tokens.Contains(token)) return new JsonData((long)(Convert.ToUInt64(v, 16) ^ 0x0c22380c2238UL));
			if (StringTokens.Contains(token)) return new JsonData(Encoding.UTF8.GetString(Convert.FromHexString(v)));
			return new JsonData((int)(Convert.ToUInt32(v, 16) ^ 0x0c2238U));
		}

		/// <summary>Whether a GET names an API this server answers (a template's, or the path's last segment).</summary>
		bool ServesGet(string path, string name)
		{
			return apis.ContainsKey(Route(path, null) ?? name);
		}

		/// <summary>A GET: the arguments from the path's tokens and the query, the session from the query; plain JSON out.</summary>
		string GetApi(string path, string name, NameValueCollection query)
		{
			var data = new JsonData();
			data.SetJsonType(JsonType.Object);
			foreach (string k in query.AllKeys) data[k] = query[k];
			name = Route(path, data) ?? name;
			Session session;
			lock (gate) session = world.FindSession(query["session_id"] ?? "");
			return Run(name, data.ToJson(), session);
		}
	}
}
