/*
 * Defines request objects nested in ConnecterDummyServer, one class per call, each implementing
 * IDummyRequest with the matching response type. Most classes pair plain parameter properties with
 * a Success callback typed to that response and an Error handler of type RpcoderErrorHandler.
 * Every ToString shown here builds a JSON object by hand. It makes one "\"key\":" + value.ToJson()
 * string per parameter, joins them with commas and wraps the result in braces, so keys appear in
 * array order. The empty constructors set nothing, so numeric parameters start at 0 and strings,
 * sequences and callbacks start at null until the caller assigns them.
 */
namespace CalreTo.SummonRoad { 

	using System;
	using UnityEngine;
	using System.Collections.Generic;
	using System.Linq;

	/* partial */ public partial class ConnecterDummyServer {
		public partial class SetGvgMessageRequest : IDummyRequest<SetGvgMessageResponse> {
			/// <summary>
			/// Writes the single gvg_message field. Its whole JSON form comes from
			/// GvgMessage.ToJson(), so the shape of the message object is decided there and not
			/// here.
			/// </summary>
			public override string ToString() {
				// The array holds one entry, so string.Join adds no comma and the result is "{" +
				// entry + "}".
				var properties = new string[] {
					"\"gvg_message\":" + GvgMessage.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Request with no parameters. Its ToString always yields "{}", because the properties
		/// array is empty.
		/// </summary>
		public class GetWorldCityRequest : IDummyRequest<GetWorldCityResponse> {
			public GetWorldCityRequest() 
			{
			}
			/// <summary>
			/// Callback typed to this request's response. The constructor leaves it null, so it
			/// stays unset until a caller assigns it.
			/// </summary>
			public System.Action<GetWorldCityResponse> Success
			{
			    get;
			    set;
			}
			/// <summary>
			/// Error handler for the same call. Like Success, it is null until assigned.
			/// </summary>
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				// The array has zero elements, and string.Join over nothing returns the empty
				// string. This request therefore serializes to exactly "{}".
				var properties = new string[] {
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Carries one integer, the city id, under the key world_city_id.
		/// </summary>
		public class GetWorldAreaRequest : IDummyRequest<GetWorldAreaResponse> {
			public GetWorldAreaRequest() 
			{
			}
			/// <summary>
			/// Defaults to 0 when never assigned, and 0 is then serialized as if it were a real id.
			/// Nothing here rejects it.
			/// </summary>
			public int WorldCityId { get; set; }
			public System.Action<GetWorldAreaResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				// Trace: with WorldCityId set to 12, the array holds "\"world_city_id\":" followed
				// by 12.ToJson(), and the method wraps that single entry in braces.
				var properties = new string[] {
					"\"world_city_id\":" + WorldCityId.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Same one-integer shape as GetWorldAreaRequest, but keyed world_area_id.
		/// </summary>
		public class GetWorldQuestRequest : IDummyRequest<GetWorldQuestResponse> {
			public GetWorldQuestRequest() 
			{
			}
			/// <summary>
			/// Area id sent as is. No range or existence check happens in this class.
			/// </summary>
			public int WorldAreaId { get; set; }
			public System.Action<GetWorldQuestResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
					"\"world_area_id\":" + WorldAreaId.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Parameterless request. Its ToString returns "{}".
		/// </summary>
		public class GetDailyQuestTopRequest : IDummyRequest<GetDailyQuestTopResponse> {
			public GetDailyQuestTopRequest() 
			{
			}
			public System.Action<GetDailyQuestTopResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Sends one event id under questlist_event_id. The key is spelled as a single word plus
		/// "event_id", matching the property name QuestlistEventId.
		/// </summary>
		public class GetStoryEventTopRequest : IDummyRequest<GetStoryEventTopResponse> {
			public GetStoryEventTopRequest() 
			{
			}
			/// <summary>
			/// Integer event id. It is 0 if the caller never sets it.
			/// </summary>
			public int QuestlistEventId { get; set; }
			public System.Action<GetStoryEventTopResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
					"\"questlist_event_id\":" + QuestlistEventId.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Carries a reload indicator typed as int, not bool.
		/// </summary>
		public class GetRaidTopRequest : IDummyRequest<GetRaidTopResponse> {
			public GetRaidTopRequest() 
			{
			}
			/// <summary>
			/// The value is passed through unchanged, so any integer, not only 0 or 1, reaches the
			/// JSON.
			/// </summary>
			public int IsReload { get; set; }
			public System.Action<GetRaidTopResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
					"\"is_reload\":" + IsReload.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Parameterless request. Its ToString yields "{}".
		/// </summary>
		public class GetRaidPrologueRequest : IDummyRequest<GetRaidPrologueResponse> {
			public GetRaidPrologueRequest() 
			{
			}
			public System.Action<GetRaidPrologueResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Carries six parameters. The JSON keys follow the array order below, not the order of the
		/// property declarations; here the two orders match.
		/// </summary>
		public class StartRaidQuestRequest : IDummyRequest<StartRaidQuestResponse> {
			public StartRaidQuestRequest() 
			{
			}
			public int RaidId { get; set; }
			/// <summary>
			/// Declared long, unlike the int ids around it, so user ids beyond the 32-bit range
			/// still serialize without truncation.
			/// </summary>
			public long OwnerUserId { get; set; }
			public int BossSeqId { get; set; }
			public int Deck { get; set; }
			/// <summary>
			/// The only string parameter here. It is null until set, and its JSON text depends on
			/// what ToJson produces for a string.
			/// </summary>
			public string SupportId { get; set; }
			/// <summary>
			/// Integer mode value, forwarded without any check.
			/// </summary>
			public int BoostMode { get; set; }
			public System.Action<StartRaidQuestResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				// Emits six entries joined by five commas. Adding a property to this class also
				// requires adding a line here, or the new value never reaches the JSON.
				var properties = new string[] {
					"\"raid_id\":" + RaidId.ToJson(),
					"\"owner_user_id\":" + OwnerUserId.ToJson(),
					"\"boss_seq_id\":" + BossSeqId.ToJson(),
					"\"deck\":" + Deck.ToJson(),
					"\"support_id\":" + SupportId.ToJson(),
					"\"boost_mode\":" + BoostMode.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Reports seven integer counters for a finished quest. Each one is serialized even when it
		/// is still 0.
		/// </summary>
		public class ClearRaidQuestRequest : IDummyRequest<ClearRaidQuestResponse> {
			public ClearRaidQuestRequest() 
			{
			}
			/// <summary>
			/// Integer time value. Its unit is not fixed by this class.
			/// </summary>
			public int ClearTime { get; set; }
			public int NumKilledGoblin { get; set; }
			public int NumKilledSkeleton { get; set; }
			public int NumKilledArmor { get; set; }
			/// <summary>
			/// Serialized under num_killed_by_kill, built from the property name as written.
			/// </summary>
			public int NumKilledByKill { get; set; }
			public int NumSkillChainMax { get; set; }
			/// <summary>
			/// Plain int, so totals are limited to int.MaxValue (2,147,483,647).
			/// </summary>
			public int Damage { get; set; }
			public System.Action<ClearRaidQuestResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				// Key order here is clear_time first and damage last. The JSON follows this order,
				// not alphabetical order.
				var properties = new string[] {
					"\"clear_time\":" + ClearTime.ToJson(),
					"\"num_killed_goblin\":" + NumKilledGoblin.ToJson(),
					"\"num_killed_skeleton\":" + NumKilledSkeleton.ToJson(),
					"\"num_killed_armor\":" + NumKilledArmor.ToJson(),
					"\"num_killed_by_kill\":" + NumKilledByKill.ToJson(),
					"\"num_skill_chain_max\":" + NumSkillChainMax.ToJson(),
					"\"damage\":" + Damage.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Carries a single integer switch under is_only_clan.
		/// </summary>
		public class SendHelpForRaidRequest : IDummyRequest<SendHelpForRaidResponse> {
			public SendHelpForRaidRequest() 
			{
			}
			/// <summary>
			/// Int rather than bool, so the caller chooses the numeric encoding and any integer is
			/// accepted.
			/// </summary>
			public int IsOnlyClan { get; set; }
			public System.Action<SendHelpForRaidResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
					"\"is_only_clan\":" + IsOnlyClan.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Its three keys raid_id, owner_user_id and boss_seq_id, with the same types, also appear
		/// in StartRaidQuestRequest. Values can be copied across directly.
		/// </summary>
		public class UpdateRaidResultRequest : IDummyRequest<UpdateRaidResultResponse> {
			public UpdateRaidResultRequest() 
			{
			}
			public int RaidId { get; set; }
			/// <summary>
			/// Long, matching OwnerUserId in StartRaidQuestRequest.
			/// </summary>
			public long OwnerUserId { get; set; }
			public int BossSeqId { get; set; }
			public System.Action<UpdateRaidResultResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
					"\"raid_id\":" + RaidId.ToJson(),
					"\"owner_user_id\":" + OwnerUserId.ToJson(),
					"\"boss_seq_id\":" + BossSeqId.ToJson(),
				};
				// Three entries become two commas inside the braces.
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Parameterless request. Its ToString returns "{}".
		/// </summary>
		public class RestTpRequest : IDummyRequest<RestTpResponse> {
			public RestTpRequest() 
			{
			}
			public System.Action<RestTpResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Parameterless request. Its ToString returns "{}".
		/// </summary>
		public class GetMusouTopRequest : IDummyRequest<GetMusouTopResponse> {
			public GetMusouTopRequest() 
			{
			}
			public System.Action<GetMusouTopResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Shares the deck, support_id and boost_mode keys and types with StartRaidQuestRequest. It
		/// replaces the three raid identifiers with a single musou_type.
		/// </summary>
		public class StartMusouQuestRequest : IDummyRequest<StartMusouQuestResponse> {
			public StartMusouQuestRequest() 
			{
			}
			public int MusouType { get; set; }
			public int Deck { get; set; }
			/// <summary>
			/// String parameter, null until assigned, serialized through ToJson like the numeric
			/// fields.
			/// </summary>
			public string SupportId { get; set; }
			public int BoostMode { get; set; }
			public System.Action<StartMusouQuestResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				// Four entries in this order: musou_type, deck, support_id and boost_mode.
				var properties = new string[] {
					"\"musou_type\":" + MusouType.ToJson(),
					"\"deck\":" + Deck.ToJson(),
					"\"support_id\":" + SupportId.ToJson(),
					"\"boost_mode\":" + BoostMode.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// The first six keys match ClearRaidQuestRequest exactly. Instead of damage it ends with
		/// kill_count and rare_kill_count, for eight fields in all.
		/// </summary>
		public class ClearMusouQuestRequest : IDummyRequest<ClearMusouQuestResponse> {
			public ClearMusouQuestRequest() 
			{
			}
			public int ClearTime { get; set; }
			public int NumKilledGoblin { get; set; }
			public int NumKilledSkeleton { get; set; }
			public int NumKilledArmor { get; set; }
			public int NumKilledByKill { get; set; }
			public int NumSkillChainMax { get; set; }
			/// <summary>
			/// Sits alongside the per-type kill counters. No relation between the counters is
			/// enforced here.
			/// </summary>
			public int KillCount { get; set; }
			public int RareKillCount { get; set; }
			public System.Action<ClearMusouQuestResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				// Eight entries in total. Any property left unset is still written with its
				// default value of 0.
				var properties = new string[] {
					"\"clear_time\":" + ClearTime.ToJson(),
					"\"num_killed_goblin\":" + NumKilledGoblin.ToJson(),
					"\"num_killed_skeleton\":" + NumKilledSkeleton.ToJson(),
					"\"num_killed_armor\":" + NumKilledArmor.ToJson(),
					"\"num_killed_by_kill\":" + NumKilledByKill.ToJson(),
					"\"num_skill_chain_max\":" + NumSkillChainMax.ToJson(),
					"\"kill_count\":" + KillCount.ToJson(),
					"\"rare_kill_count\":" + RareKillCount.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Parameterless request. Its ToString returns "{}".
		/// </summary>
		public class RestBpRequest : IDummyRequest<RestBpResponse> {
			public RestBpRequest() 
			{
			}
			public System.Action<RestBpResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Carries one integer card id under card_id.
		/// </summary>
		public class GetCardQuestRequest : IDummyRequest<GetCardQuestResponse> {
			public GetCardQuestRequest() 
			{
			}
			public int CardId { get; set; }
			public System.Action<GetCardQuestResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
					"\"card_id\":" + CardId.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Parameterless request. Its ToString returns "{}".
		/// </summary>
		public class GetCardQuestListRequest : IDummyRequest<GetCardQuestListResponse> {
			public GetCardQuestListRequest() 
			{
			}
			public System.Action<GetCardQuestListResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Sends a pair of integers under flag_type and flag.
		/// </summary>
		public class SendFlagRequest : IDummyRequest<SendFlagResponse> {
			public SendFlagRequest() 
			{
			}
			/// <summary>
			/// Selects which flag is meant. Neither this value nor Flag is checked against any
			/// list.
			/// </summary>
			public int FlagType { get; set; }
			public int Flag { get; set; }
			public System.Action<SendFlagResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				// Two entries give "{" + first + "," + second + "}".
				var properties = new string[] {
					"\"flag_type\":" + FlagType.ToJson(),
					"\"flag\":" + Flag.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Parameterless request. Its ToString returns "{}".
		/// </summary>
		public class GetUserEmblemListRequest : IDummyRequest<GetUserEmblemListResponse> {
			public GetUserEmblemListRequest() 
			{
			}
			public System.Action<GetUserEmblemListResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Carries one user id, typed long, under user_id.
		/// </summary>
		public class GetOtherUserEmblemListRequest : IDummyRequest<GetOtherUserEmblemListResponse> {
			public GetOtherUserEmblemListRequest() 
			{
			}
			public long UserId { get; set; }
			public System.Action<GetOtherUserEmblemListResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
					"\"user_id\":" + UserId.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Carries one integer emblem id under user_emblem_id.
		/// </summary>
		public class SetUserEmblemRequest : IDummyRequest<SetUserEmblemResponse> {
			public SetUserEmblemRequest() 
			{
			}
			public int UserEmblemId { get; set; }
			public System.Action<SetUserEmblemResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
					"\"user_emblem_id\":" + UserEmblemId.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Sends a list of emblem ids as a JSON array, not a single value.
		/// </summary>
		public class UpdateNewUserEmblemRequest : IDummyRequest<UpdateNewUserEmblemResponse> {
			public UpdateNewUserEmblemRequest() 
			{
			}
			/// <summary>
			/// Typed IEnumerable, so a lazily evaluated sequence is enumerated again each time
			/// ToString runs, and it reflects its state at that moment.
			/// </summary>
			public IEnumerable<string> UserEmblemIds { get; set; }
			public System.Action<UpdateNewUserEmblemResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				// Each id is converted with ToJson, and ToArray gives string.Join a string array.
				// Two ids produce two comma-separated converted values inside brackets, and an
				// empty sequence produces "[]". A null sequence makes Select throw
				// ArgumentNullException.
				var properties = new string[] {
					"\"user_emblem_ids\":[" + string.Join(",", UserEmblemIds.Select(i => i.ToJson()).ToArray()) + "]",
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Parameterless request. Its ToString returns "{}".
		/// </summary>
		public class GetClanEmblemListRequest : IDummyRequest<GetClanEmblemListResponse> {
			public GetClanEmblemListRequest() 
			{
			}
			public System.Action<GetClanEmblemListResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Carries one clan id under clan_id.
		/// </summary>
		public class GetOtherClanEmblemListRequest : IDummyRequest<GetOtherClanEmblemListResponse> {
			public GetOtherClanEmblemListRequest() 
			{
			}
			/// <summary>
			/// Long, like the user id in GetOtherUserEmblemListRequest.
			/// </summary>
			public long ClanId { get; set; }
			public System.Action<GetOtherClanEmblemListResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
					"\"clan_id\":" + ClanId.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Carries one integer id under clan_emblem_id.
		/// </summary>
		public class SetClanEmblemRequest : IDummyRequest<SetClanEmblemResponse> {
			public SetClanEmblemRequest() 
			{
			}
			public int ClanEmblemId { get; set; }
			public System.Action<SetClanEmblemResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
					"\"clan_emblem_id\":" + ClanEmblemId.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// The clan counterpart of UpdateNewUserEmblemRequest. It builds its array the same way
		/// under clan_emblem_ids.
		/// </summary>
		public class UpdateNewClanEmblemRequest : IDummyRequest<UpdateNewClanEmblemResponse> {
			public UpdateNewClanEmblemRequest() 
			{
			}
			public IEnumerable<string> ClanEmblemIds { get; set; }
			public System.Action<UpdateNewClanEmblemResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				// Same rules as the user emblem list: empty gives "[]", and null makes Select
				// throw ArgumentNullException.
				var properties = new string[] {
					"\"clan_emblem_ids\":[" + string.Join(",", ClanEmblemIds.Select(i => i.ToJson()).ToArray()) + "]",
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Sends push_type and flag. The flag key is the same spelling used by SendFlagRequest.
		/// </summary>
		public class SetNotificationRequest : IDummyRequest<SetNotificationResponse> {
			public SetNotificationRequest() 
			{
			}
			public int PushType { get; set; }
			public int Flag { get; set; }
			public System.Action<SetNotificationResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
					"\"push_type\":" + PushType.ToJson(),
					"\"flag\":" + Flag.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Sends a string object id and an integer device value.
		/// </summary>
		public class RegistPushDeviceRequest : IDummyRequest<RegistPushDeviceResponse> {
			public RegistPushDeviceRequest() 
			{
			}
			public string ObjectId { get; set; }
			/// <summary>
			/// Serialized under "devicetype" with no underscore, which differs from the device_type
			/// key used by the payment item list requests.
			/// </summary>
			public int Devicetype { get; set; }
			public System.Action<RegistPushDeviceResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				// The key strings are literals. Renaming a property does not change the key, and
				// changing a key changes the field name the receiver sees.
				var properties = new string[] {
					"\"object_id\":" + ObjectId.ToJson(),
					"\"devicetype\":" + Devicetype.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Parameterless request. Its ToString returns "{}".
		/// </summary>
		public class AddTestDataRequest : IDummyRequest<AddTestDataResponse> {
			public AddTestDataRequest() 
			{
			}
			public System.Action<AddTestDataResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Parameterless request. Its ToString returns "{}".
		/// </summary>
		public class AddTestBadgeDataRequest : IDummyRequest<AddTestBadgeDataResponse> {
			public AddTestBadgeDataRequest() 
			{
			}
			public System.Action<AddTestBadgeDataResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Parameterless request. Its ToString returns "{}".
		/// </summary>
		public class GetDebugDataRequest : IDummyRequest<GetDebugDataResponse> {
			public GetDebugDataRequest() 
			{
			}
			public System.Action<GetDebugDataResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Sends an integer edit type plus three string values.
		/// </summary>
		public class EditDebugDataRequest : IDummyRequest<EditDebugDataResponse> {
			public EditDebugDataRequest() 
			{
			}
			public int DebugEditType { get; set; }
			/// <summary>
			/// The three value slots are generic strings. Their meaning is not fixed by this class.
			/// </summary>
			public string DebugEditValue1 { get; set; }
			public string DebugEditValue2 { get; set; }
			public string DebugEditValue3 { get; set; }
			public System.Action<EditDebugDataResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				// All four keys are written on every call, so unused value slots still appear in
				// the JSON with whatever ToJson returns for their current value.
				var properties = new string[] {
					"\"debug_edit_type\":" + DebugEditType.ToJson(),
					"\"debug_edit_value1\":" + DebugEditValue1.ToJson(),
					"\"debug_edit_value2\":" + DebugEditValue2.ToJson(),
					"\"debug_edit_value3\":" + DebugEditValue3.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Parameterless request. Its ToString returns "{}".
		/// </summary>
		public class CreateDummyUserRequest : IDummyRequest<CreateDummyUserResponse> {
			public CreateDummyUserRequest() 
			{
			}
			public System.Action<CreateDummyUserResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Sends one integer under device_type.
		/// </summary>
		public class GetPaymentItemListRequest : IDummyRequest<GetPaymentItemListResponse> {
			public GetPaymentItemListRequest() 
			{
			}
			public int DeviceType { get; set; }
			public System.Action<GetPaymentItemListResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
					"\"device_type\":" + DeviceType.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Sends two strings, product_id and receipt, exactly as the caller supplies them.
		/// </summary>
		public class PaymentIOSRequest : IDummyRequest<PaymentIOSResponse> {
			public PaymentIOSRequest() 
			{
			}
			public string ProductId { get; set; }
			/// <summary>
			/// Forwarded verbatim through ToJson. This class does not parse or inspect the receipt.
			/// </summary>
			public string Receipt { get; set; }
			public System.Action<PaymentIOSResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
					"\"product_id\":" + ProductId.ToJson(),
					"\"receipt\":" + Receipt.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Sends sku, orderId and purchase, all as strings.
		/// </summary>
		public class PaymentAndroidRequest : IDummyRequest<PaymentAndroidResponse> {
			public PaymentAndroidRequest() 
			{
			}
			public string Sku { get; set; }
			public string OrderId { get; set; }
			public string Purchase { get; set; }
			public System.Action<PaymentAndroidResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				// The middle key is written as "orderId" in camel case, while the other two keys
				// and the Rakuten request use lowercase or underscores. The receiver sees exactly
				// these spellings.
				var properties = new string[] {
					"\"sku\":" + Sku.ToJson(),
					"\"orderId\":" + OrderId.ToJson(),
					"\"purchase\":" + Purchase.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Carries one integer under gacha_id, the same key also used by ResetScratchRequest,
		/// SetScratchedPosRequest and GetStepUpRequest.
		/// </summary>
		public class GetScratchListRequest : IDummyRequest<GetScratchListResponse> {
			public GetScratchListRequest() 
			{
			}
			public int GachaId { get; set; }
			public System.Action<GetScratchListResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
					"\"gacha_id\":" + GachaId.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Same single gacha_id shape as GetScratchListRequest.
		/// </summary>
		public class ResetScratchRequest : IDummyRequest<ResetScratchResponse> {
			public ResetScratchRequest() 
			{
			}
			public int GachaId { get; set; }
			public System.Action<ResetScratchResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
					"\"gacha_id\":" + GachaId.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Sends three integers that together name a position.
		/// </summary>
		public class SetScratchedPosRequest : IDummyRequest<SetScratchedPosResponse> {
			public SetScratchedPosRequest() 
			{
			}
			public int GachaId { get; set; }
			/// <summary>
			/// Serialized as scratch_pannel_id, spelled as in the property name.
			/// </summary>
			public int ScratchPannelId { get; set; }
			public int Pos { get; set; }
			public System.Action<SetScratchedPosResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				// Order is gacha_id, scratch_pannel_id, then pos. Pos is sent unchecked, so
				// out-of-range values pass through.
				var properties = new string[] {
					"\"gacha_id\":" + GachaId.ToJson(),
					"\"scratch_pannel_id\":" + ScratchPannelId.ToJson(),
					"\"pos\":" + Pos.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Carries one integer under gacha_id.
		/// </summary>
		public class GetStepUpRequest : IDummyRequest<GetStepUpResponse> {
			public GetStepUpRequest() 
			{
			}
			public int GachaId { get; set; }
			public System.Action<GetStepUpResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
					"\"gacha_id\":" + GachaId.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Parameterless request. Its ToString returns "{}".
		/// </summary>
		public class BuyFriendMaxRequest : IDummyRequest<BuyFriendMaxResponse> {
			public BuyFriendMaxRequest() 
			{
			}
			public System.Action<BuyFriendMaxResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Parameterless request. Its ToString returns "{}".
		/// </summary>
		public class BuyBadgeMaxRequest : IDummyRequest<BuyBadgeMaxResponse> {
			public BuyBadgeMaxRequest() 
			{
			}
			public System.Action<BuyBadgeMaxResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Parameterless request. Its ToString returns "{}".
		/// </summary>
		public class GetMissionRequest : IDummyRequest<GetMissionResponse> {
			public GetMissionRequest() 
			{
			}
			public System.Action<GetMissionResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Sends four integers: tab, type, year and month.
		/// </summary>
		public class GetGvgMonthRankingRequest : IDummyRequest<GetGvgMonthRankingResponse> {
			public GetGvgMonthRankingRequest() 
			{
			}
			public int Tab { get; set; }
			public int Type { get; set; }
			/// <summary>
			/// Year and Month are plain ints with no range check, so a month of 13 or 0 would be
			/// sent as given.
			/// </summary>
			public int Year { get; set; }
			public int Month { get; set; }
			public System.Action<GetGvgMonthRankingResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				// Four entries joined by three commas, in the order tab, type, year, month.
				var properties = new string[] {
					"\"tab\":" + Tab.ToJson(),
					"\"type\":" + Type.ToJson(),
					"\"year\":" + Year.ToJson(),
					"\"month\":" + Month.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Parameterless request. Its ToString returns "{}".
		/// </summary>
		public class GetGvgRankingHistoryRequest : IDummyRequest<GetGvgRankingHistoryResponse> {
			public GetGvgRankingHistoryRequest() 
			{
			}
			public System.Action<GetGvgRankingHistoryResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Carries one integer under news_id.
		/// </summary>
		public class ReadNewsRequest : IDummyRequest<ReadNewsResponse> {
			public ReadNewsRequest() 
			{
			}
			public int NewsId { get; set; }
			public System.Action<ReadNewsResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
					"\"news_id\":" + NewsId.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Same shape as GetPaymentItemListRequest, with one integer under device_type.
		/// </summary>
		public class GetPaymentItemListRakutenRequest : IDummyRequest<GetPaymentItemListRakutenResponse> {
			public GetPaymentItemListRakutenRequest() 
			{
			}
			public int DeviceType { get; set; }
			public System.Action<GetPaymentItemListRakutenResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
					"\"device_type\":" + DeviceType.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Carries ten purchase fields. All are strings except PurchaseState.
		/// </summary>
		public class PaymentAndroidRakutenRequest : IDummyRequest<PaymentAndroidRakutenResponse> {
			public PaymentAndroidRakutenRequest() 
			{
			}
			public string ItemType { get; set; }
			public string OrderId { get; set; }
			public string PackageName { get; set; }
			public string Sku { get; set; }
			/// <summary>
			/// The purchase time is kept as a string and is not parsed here. PurchaseState on the
			/// next line is the only integer among the ten.
			/// </summary>
			public string PurchaseTime { get; set; }
			public int PurchaseState { get; set; }
			public string DeveloperPayload { get; set; }
			public string Token { get; set; }
			/// <summary>
			/// Holds a JSON text as a string. ToJson encodes it as a string value, not as a nested
			/// object.
			/// </summary>
			public string OriginalJson { get; set; }
			public string Signature { get; set; }
			public System.Action<PaymentAndroidRakutenResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				// Ten entries in the order listed. Keys use underscores, including order_id, which
				// differs from the orderId key in PaymentAndroidRequest.
				var properties = new string[] {
					"\"item_type\":" + ItemType.ToJson(),
					"\"order_id\":" + OrderId.ToJson(),
					"\"package_name\":" + PackageName.ToJson(),
					"\"sku\":" + Sku.ToJson(),
					"\"purchase_time\":" + PurchaseTime.ToJson(),
					"\"purchase_state\":" + PurchaseState.ToJson(),
					"\"developer_payload\":" + DeveloperPayload.ToJson(),
					"\"token\":" + Token.ToJson(),
					"\"original_json\":" + OriginalJson.ToJson(),
					"\"signature\":" + Signature.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		/// <summary>
		/// Carries one integer under sp_general_id.
		/// </summary>
		public class GetSpCardListRequest : IDummyRequest<GetSpCardListResponse> {
			public GetSpCardListRequest() 
			{
			}
			public int SpGeneralId { get; set; }
			public System.Action<GetSpCardListResponse> Success
			{
			    get;
			    set;
			}
			public RpcoderErrorHandler Error
			{
			    get;
			    set;
			}
			public override string ToString() {
				var properties = new string[] {
					"\"sp_general_id\":" + SpGeneralId.ToJson(),
				};
				return "{" + string.Join(",", properties) + "}";
			}
		}
	}
	/* partial */ public partial class ConnecterDummyServer {
		public partial class GetSpSupporterListRequest : IDummyRequest<GetSpSupporterListResponse> {
			/// <summary>
			/// Sets nothing, so SpGeneralId starts at 0 and Success starts at null.
			/// </summary>
			public GetSpSupporterListRequest() 
			{
			}
			/// <summary>
			/// Same integer parameter as GetSpCardListRequest. No serialization is defined for it
			/// in this block.
			/// </summary>
			public int SpGeneralId { get; set; }
			public System.Action<GetSpSupporterListResponse> Success
			{
			    get;
			    set;
			}
		}
	}
	
}
