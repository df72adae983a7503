/*
 * Client-side wrappers that turn typed arguments into requests for a game server's REST-style
 * endpoints, with one pair of methods per endpoint. The full overloads fill a path template by
 * replacing !name! placeholders with encoded argument values, or for a few endpoints serialize an
 * anonymous object into a JSON body. They then hand the path, an empty query string and the
 * callbacks to Get or Post. The resulting sequence goes through raiseResponsesOnce, and every item
 * it yields is yielded again, so the caller drives the whole request by enumerating one
 * IEnumerator. The short overloads only forward to the full ones, passing null for the error
 * handler, the cancellation check and the progress callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using Rpcoder;

namespace CalreTo.SummonRoad {
	public partial class Connecter : ConnecterInterface, IResponseRaiser {
		/// <summary>
		/// Because the body contains yield, none of it runs until the returned enumerator is first
		/// advanced. The path is built at that point, not when the method is called. Its four
		/// values are encoded in three different ways, shown below.
		/// </summary>
		public System.Collections.IEnumerator StartMusouQuest (
			Int32 musouType,
			Int32 deck,
			String supportId,
			Int32 boostMode,
			Action<StartMusouQuestResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// Each !name! token is a placeholder that is replaced below. The literal prefix and
			// the underscores between tokens stay in the final path, so the values reach the
			// server joined by underscores.
			string path_ = "/musou_quest/start_!musou_type!_!deck!_!support_id!_!boost_mode!";
			// No endpoint in this file sends a query string. Parameters travel either in the path
			// or in a JSON body.
			string query_ = "";

			// The same three fixed trailing arguments, 12, 34, 56, appear at every Int32
			// encodeUnitId call site in this file. Changing them at one site alone would make that
			// endpoint's encoding differ from all the others.
			path_ = path_.Replace("!musou_type!", URLHelper.encodeUnitId(musouType, 12, 34, 56));
			// deck is only percent-escaped decimal text, not passed through encodeUnitId. For deck
			// = 3 the token becomes "3", because digits need no escaping.
			path_ = path_.Replace("!deck!", Uri.EscapeDataString(deck.ToString()));
			// supportId is the only string in this path and goes through encodeString with a
			// second argument of 0. What a null supportId produces is decided by encodeString.
			path_ = path_.Replace("!support_id!", URLHelper.encodeString(supportId, 0));
			// boostMode is escaped the same way as deck. For example, boostMode = 2 fills the last
			// slot with "2".
			path_ = path_.Replace("!boost_mode!", Uri.EscapeDataString(boostMode.ToString()));

			// The third argument to Get is null here and at every call in this file. The loop
			// forwards each item of the wrapped sequence unchanged, so the caller sees the same
			// steps Get produces without anything being buffered.
			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		/// <summary>
		/// This short overload is not an iterator itself. It returns the full overload's enumerator
		/// at once, so argument values are captured at the call while the path is built only when
		/// the enumerator is advanced.
		/// </summary>
		public System.Collections.IEnumerator ClearMusouQuest (
			Int32 clearTime,
			Int32 numKilledGoblin,
			Int32 numKilledSkeleton,
			Int32 numKilledArmor,
			Int32 numKilledByKill,
			Int32 numSkillChainMax,
			Int32 killCount,
			Int32 rareKillCount,
			Action<ClearMusouQuestResponse> success) {
			// All eight counts are positional Int32 values. Swapping two of them still compiles
			// but puts each value into the wrong path slot.
			return ClearMusouQuest (clearTime, numKilledGoblin, numKilledSkeleton, numKilledArmor, numKilledByKill, numSkillChainMax, killCount, rareKillCount, success, null, null, null);
		}
		public System.Collections.IEnumerator ClearMusouQuest (
			Int32 clearTime,
			Int32 numKilledGoblin,
			Int32 numKilledSkeleton,
			Int32 numKilledArmor,
			Int32 numKilledByKill,
			Int32 numSkillChainMax,
			Int32 killCount,
			Int32 rareKillCount,
			Action<ClearMusouQuestResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// The order of the eight tokens in this template fixes the order of the values in the
			// request path.
			string path_ = "/musou_quest/clear_!clear_time!_!num_killed_goblin!_!num_killed_skeleton!_!num_killed_armor!_!num_killed_by_kill!_!num_skill_chain_max!_!kill_count!_!rare_kill_count!";
			string query_ = "";

			// Every value here, clearTime included, goes through encodeUnitId rather than the
			// plain escaping used for deck in StartMusouQuest.
			path_ = path_.Replace("!clear_time!", URLHelper.encodeUnitId(clearTime, 12, 34, 56));
			path_ = path_.Replace("!num_killed_goblin!", URLHelper.encodeUnitId(numKilledGoblin, 12, 34, 56));
			path_ = path_.Replace("!num_killed_skeleton!", URLHelper.encodeUnitId(numKilledSkeleton, 12, 34, 56));
			path_ = path_.Replace("!num_killed_armor!", URLHelper.encodeUnitId(numKilledArmor, 12, 34, 56));
			// !num_killed_by_kill! and !kill_count! are separate tokens. Replace matches the whole
			// token including both exclamation marks, so neither replacement touches the other.
			path_ = path_.Replace("!num_killed_by_kill!", URLHelper.encodeUnitId(numKilledByKill, 12, 34, 56));
			path_ = path_.Replace("!num_skill_chain_max!", URLHelper.encodeUnitId(numSkillChainMax, 12, 34, 56));
			path_ = path_.Replace("!kill_count!", URLHelper.encodeUnitId(killCount, 12, 34, 56));
			path_ = path_.Replace("!rare_kill_count!", URLHelper.encodeUnitId(rareKillCount, 12, 34, 56));

			// The fully substituted path is requested with GET even though it carries eight
			// values.
			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator RestBp (
			Action<RestBpResponse> success) {
			// Forwards with null for the three optional callbacks.
			return RestBp (success, null, null, null);
		}
		public System.Collections.IEnumerator RestBp (
			Action<RestBpResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// The path has no placeholders, so it is sent exactly as written.
			string path_ = "/rest/bp";
			string query_ = "";

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator GetCardQuest (
			Int32 cardId,
			Action<GetCardQuestResponse> success) {
			// Forwards cardId and success with null for the remaining callbacks.
			return GetCardQuest (cardId, success, null, null, null);
		}
		public System.Collections.IEnumerator GetCardQuest (
			Int32 cardId,
			Action<GetCardQuestResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// The encoded cardId directly follows the literal quest_ prefix, so the final path
			// differs from GetCardQuestList's plain /card/quest only by that suffix.
			string path_ = "/card/quest_!card_id!";
			string query_ = "";

			// For example, encodeUnitId(cardId, 12, 34, 56) output replaces the single !card_id!
			// token, and nothing else in the path changes.
			path_ = path_.Replace("!card_id!", URLHelper.encodeUnitId(cardId, 12, 34, 56));

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator GetCardQuestList (
			Action<GetCardQuestListResponse> success) {
			return GetCardQuestList (success, null, null, null);
		}
		public System.Collections.IEnumerator GetCardQuestList (
			Action<GetCardQuestListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// The path has no suffix, which keeps it distinct from the /card/quest_<id> form that
			// GetCardQuest builds.
			string path_ = "/card/quest";
			string query_ = "";

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator SendFlag (
			Int32 flagType,
			Int32 flag,
			Action<SendFlagResponse> success) {
			return SendFlag (flagType, flag, success, null, null, null);
		}
		public System.Collections.IEnumerator SendFlag (
			Int32 flagType,
			Int32 flag,
			Action<SendFlagResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// Two tokens sit on either side of one underscore after the /flag/ prefix.
			string path_ = "/flag/!flag_type!_!flag!";
			string query_ = "";

			// !flag_type! is replaced before !flag!. The two tokens never overlap, because !flag!
			// needs the closing mark straight after flag, which !flag_type! does not have.
			path_ = path_.Replace("!flag_type!", URLHelper.encodeUnitId(flagType, 12, 34, 56));
			// flag is encoded the same way as flagType, using the same fixed arguments.
			path_ = path_.Replace("!flag!", URLHelper.encodeUnitId(flag, 12, 34, 56));

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator GetUserEmblemList (
			Action<GetUserEmblemListResponse> success) {
			return GetUserEmblemList (success, null, null, null);
		}
		public System.Collections.IEnumerator GetUserEmblemList (
			Action<GetUserEmblemListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// Takes no identifying argument, unlike GetOtherUserEmblemList, which puts a user id
			// in the path.
			string path_ = "/user_emblem";
			string query_ = "";

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator GetOtherUserEmblemList (
			Int64 userId,
			Action<GetOtherUserEmblemListResponse> success) {
			return GetOtherUserEmblemList (userId, success, null, null, null);
		}
		public System.Collections.IEnumerator GetOtherUserEmblemList (
			Int64 userId,
			Action<GetOtherUserEmblemListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			string path_ = "/user/emblem_list_!user_id!";
			string query_ = "";

			// userId is Int64, so this calls the encodeUnitId overload that takes six fixed
			// values, which are the three Int32 values given twice.
			path_ = path_.Replace("!user_id!", URLHelper.encodeUnitId(userId, 12, 34, 56, 12, 34, 56));

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator SetUserEmblem (
			Int32 userEmblemId,
			Action<SetUserEmblemResponse> success) {
			return SetUserEmblem (userEmblemId, success, null, null, null);
		}
		public System.Collections.IEnumerator SetUserEmblem (
			Int32 userEmblemId,
			Action<SetUserEmblemResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// The hyphen in set_user-emblem is part of the literal path and is kept as written.
			string path_ = "/emblem/set_user-emblem_!user_emblem_id!";
			string query_ = "";

			// userEmblemId is an Int32 here, while UpdateNewUserEmblem takes emblem ids as
			// strings.
			path_ = path_.Replace("!user_emblem_id!", URLHelper.encodeUnitId(userEmblemId, 12, 34, 56));

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator UpdateNewUserEmblem (
			IEnumerable<String> userEmblemIds,
			Action<UpdateNewUserEmblemResponse> success) {
			return UpdateNewUserEmblem (userEmblemIds, success, null, null, null);
		}
		public System.Collections.IEnumerator UpdateNewUserEmblem (
			IEnumerable<String> userEmblemIds,
			Action<UpdateNewUserEmblemResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// This is a POST with a JSON body, so the path has no placeholders to replace.
			string path_ = "/emblem/update-new_user-emblem";
			string query_ = "";
			// The member name user_emblem_ids is what JsonConvert.ConvertToJsonString receives.
			// Renaming it changes the field name in the request body.
			object obj_ = new {
				user_emblem_ids = userEmblemIds,
			};
			// Serialization runs only when the enumerator is first advanced. If userEmblemIds is a
			// list that changes before then, the changed contents are what gets serialized.
			string content_ = JsonConvert.ConvertToJsonString(obj_);

			// Post takes the serialized body as its last argument. Its other arguments line up
			// with the Get calls.
			foreach(string r_ in this.raiseResponsesOnce(Post(path_, query_, null, success, error, throwIfCancelRequested, reportProgress, content_))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator GetClanEmblemList (
			Action<GetClanEmblemListResponse> success) {
			return GetClanEmblemList (success, null, null, null);
		}
		public System.Collections.IEnumerator GetClanEmblemList (
			Action<GetClanEmblemListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// This is the clan counterpart of GetUserEmblemList and also takes no identifying
			// argument.
			string path_ = "/clan_emblem";
			string query_ = "";

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator GetOtherClanEmblemList (
			Int64 clanId,
			Action<GetOtherClanEmblemListResponse> success) {
			return GetOtherClanEmblemList (clanId, success, null, null, null);
		}
		public System.Collections.IEnumerator GetOtherClanEmblemList (
			Int64 clanId,
			Action<GetOtherClanEmblemListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			string path_ = "/clan/emblem_list_!clan_id!";
			string query_ = "";

			// clanId is Int64, so it uses the same six-value encodeUnitId overload as userId
			// above.
			path_ = path_.Replace("!clan_id!", URLHelper.encodeUnitId(clanId, 12, 34, 56, 12, 34, 56));

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator SetClanEmblem (
			Int32 clanEmblemId,
			Action<SetClanEmblemResponse> success) {
			return SetClanEmblem (clanEmblemId, success, null, null, null);
		}
		public System.Collections.IEnumerator SetClanEmblem (
			Int32 clanEmblemId,
			Action<SetClanEmblemResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// Same shape as the user emblem setter, with clan-emblem in the literal path.
			string path_ = "/emblem/set_clan-emblem_!clan_emblem_id!";
			string query_ = "";

			path_ = path_.Replace("!clan_emblem_id!", URLHelper.encodeUnitId(clanEmblemId, 12, 34, 56));

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator UpdateNewClanEmblem (
			IEnumerable<String> clanEmblemIds,
			Action<UpdateNewClanEmblemResponse> success) {
			return UpdateNewClanEmblem (clanEmblemIds, success, null, null, null);
		}
		public System.Collections.IEnumerator UpdateNewClanEmblem (
			IEnumerable<String> clanEmblemIds,
			Action<UpdateNewClanEmblemResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			string path_ = "/emblem/update-new_clan-emblem";
			string query_ = "";
			// The body field is clan_emblem_ids. Apart from that field name and the path, this
			// matches UpdateNewUserEmblem.
			object obj_ = new {
				clan_emblem_ids = clanEmblemIds,
			};
			string content_ = JsonConvert.ConvertToJsonString(obj_);

			foreach(string r_ in this.raiseResponsesOnce(Post(path_, query_, null, success, error, throwIfCancelRequested, reportProgress, content_))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator SetNotification (
			Int32 pushType,
			Int32 flag,
			Action<SetNotificationResponse> success) {
			return SetNotification (pushType, flag, success, null, null, null);
		}
		public System.Collections.IEnumerator SetNotification (
			Int32 pushType,
			Int32 flag,
			Action<SetNotificationResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// Both tokens follow the /notification/ prefix, joined by an underscore, in the order
			// push type and then flag.
			string path_ = "/notification/!push_type!_!flag!";
			string query_ = "";

			// pushType and flag both go through encodeUnitId with the usual fixed arguments.
			path_ = path_.Replace("!push_type!", URLHelper.encodeUnitId(pushType, 12, 34, 56));
			path_ = path_.Replace("!flag!", URLHelper.encodeUnitId(flag, 12, 34, 56));

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator RegistPushDevice (
			String objectId,
			Int32 devicetype,
			Action<RegistPushDeviceResponse> success) {
			return RegistPushDevice (objectId, devicetype, success, null, null, null);
		}
		public System.Collections.IEnumerator RegistPushDevice (
			String objectId,
			Int32 devicetype,
			Action<RegistPushDeviceResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// No underscore separates the literal register from the object id token, so the
			// encoded objectId directly follows register in the path.
			string path_ = "/push/register!object_id!_!devicetype!";
			string query_ = "";

			// objectId is a string and goes through encodeString with 0, the same treatment as
			// supportId.
			path_ = path_.Replace("!object_id!", URLHelper.encodeString(objectId, 0));
			// devicetype is only percent-escaped decimal text, whereas GetPaymentItemList passes
			// its device type through encodeUnitId.
			path_ = path_.Replace("!devicetype!", Uri.EscapeDataString(devicetype.ToString()));

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator AddTestData (
			Action<AddTestDataResponse> success) {
			return AddTestData (success, null, null, null);
		}
		public System.Collections.IEnumerator AddTestData (
			Action<AddTestDataResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// Sends a GET to a fixed path under /test with no arguments.
			string path_ = "/test/add-test-data";
			string query_ = "";

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator AddTestBadgeData (
			Action<AddTestBadgeDataResponse> success) {
			return AddTestBadgeData (success, null, null, null);
		}
		public System.Collections.IEnumerator AddTestBadgeData (
			Action<AddTestBadgeDataResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// Also a fixed /test path with no arguments, differing from AddTestData only in the
			// path.
			string path_ = "/test/add-test-badge-data";
			string query_ = "";

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator GetDebugData (
			Action<GetDebugDataResponse> success) {
			return GetDebugData (success, null, null, null);
		}
		public System.Collections.IEnumerator GetDebugData (
			Action<GetDebugDataResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// Reads rather than edits. The edit goes through EditDebugData as a POST.
			string path_ = "/test/get-debug-data";
			string query_ = "";

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator EditDebugData (
			Int32 debugEditType,
			String debugEditValue1,
			String debugEditValue2,
			String debugEditValue3,
			Action<EditDebugDataResponse> success) {
			// Forwards the type and all three string values in order, with null for the optional
			// callbacks.
			return EditDebugData (debugEditType, debugEditValue1, debugEditValue2, debugEditValue3, success, null, null, null);
		}
		public System.Collections.IEnumerator EditDebugData (
			Int32 debugEditType,
			String debugEditValue1,
			String debugEditValue2,
			String debugEditValue3,
			Action<EditDebugDataResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			string path_ = "/test/edit-debug-data";
			string query_ = "";
			// The four members map one to one onto the arguments. A null string value is handed to
			// the serializer as is.
			object obj_ = new {
				debug_edit_type = debugEditType,
				debug_edit_value1 = debugEditValue1,
				debug_edit_value2 = debugEditValue2,
				debug_edit_value3 = debugEditValue3,
			};
			// The body is built at the first MoveNext, like the other POST calls.
			string content_ = JsonConvert.ConvertToJsonString(obj_);

			foreach(string r_ in this.raiseResponsesOnce(Post(path_, query_, null, success, error, throwIfCancelRequested, reportProgress, content_))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator CreateDummyUser (
			Action<CreateDummyUserResponse> success) {
			return CreateDummyUser (success, null, null, null);
		}
		public System.Collections.IEnumerator CreateDummyUser (
			Action<CreateDummyUserResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// A fixed /test path with no arguments, sent with GET.
			string path_ = "/test/create-dummy-user";
			string query_ = "";

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator GetPaymentItemList (
			Int32 deviceType,
			Action<GetPaymentItemListResponse> success) {
			return GetPaymentItemList (deviceType, success, null, null, null);
		}
		public System.Collections.IEnumerator GetPaymentItemList (
			Int32 deviceType,
			Action<GetPaymentItemListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			string path_ = "/payment/get_payment_item_list_!device_type!";
			string query_ = "";

			// deviceType is encoded with encodeUnitId here, which differs from the plain escaping
			// applied to devicetype in RegistPushDevice.
			path_ = path_.Replace("!device_type!", URLHelper.encodeUnitId(deviceType, 12, 34, 56));

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator PaymentIOS (
			String productId,
			String receipt,
			Action<PaymentIOSResponse> success) {
			return PaymentIOS (productId, receipt, success, null, null, null);
		}
		public System.Collections.IEnumerator PaymentIOS (
			String productId,
			String receipt,
			Action<PaymentIOSResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// The product id and receipt occupy two path segments, separated by the literal
			// _receiptval_.
			string path_ = "/payment/ios_!product_id!_receiptval_!receipt!";
			string query_ = "";

			// Both strings pass through encodeString with 0, so whatever characters the receipt
			// contains are handled by that encoder before entering the path.
			path_ = path_.Replace("!product_id!", URLHelper.encodeString(productId, 0));
			path_ = path_.Replace("!receipt!", URLHelper.encodeString(receipt, 0));

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator PaymentAndroid (
			String sku,
			String orderId,
			String purchase,
			Action<PaymentAndroidResponse> success) {
			return PaymentAndroid (sku, orderId, purchase, success, null, null, null);
		}
		public System.Collections.IEnumerator PaymentAndroid (
			String sku,
			String orderId,
			String purchase,
			Action<PaymentAndroidResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// Unlike PaymentIOS, the Android purchase data goes in a JSON body instead of the
			// path.
			string path_ = "/payment/android";
			string query_ = "";
			// The body fields are sku, order_id and purchase. Only orderId is renamed, from camel
			// case to order_id.
			object obj_ = new {
				sku = sku,
				order_id = orderId,
				purchase = purchase,
			};
			string content_ = JsonConvert.ConvertToJsonString(obj_);

			foreach(string r_ in this.raiseResponsesOnce(Post(path_, query_, null, success, error, throwIfCancelRequested, reportProgress, content_))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator GetScratchList (
			Int32 gachaId,
			Action<GetScratchListResponse> success) {
			return GetScratchList (gachaId, success, null, null, null);
		}
		public System.Collections.IEnumerator GetScratchList (
			Int32 gachaId,
			Action<GetScratchListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// The path segment is spelled as written. GetScratchList, ResetScratch and
			// SetScratchedPos all share the same prefix.
			string path_ = "/scracth/get_scratch_list_!gacha_id!";
			string query_ = "";

			// gachaId is encoded with encodeUnitId before filling the only token.
			path_ = path_.Replace("!gacha_id!", URLHelper.encodeUnitId(gachaId, 12, 34, 56));

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator ResetScratch (
			Int32 gachaId,
			Action<ResetScratchResponse> success) {
			return ResetScratch (gachaId, success, null, null, null);
		}
		public System.Collections.IEnumerator ResetScratch (
			Int32 gachaId,
			Action<ResetScratchResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// Uses the same prefix and gachaId encoding as GetScratchList, under a different
			// action segment.
			string path_ = "/scracth/reset_!gacha_id!";
			string query_ = "";

			path_ = path_.Replace("!gacha_id!", URLHelper.encodeUnitId(gachaId, 12, 34, 56));

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator SetScratchedPos (
			Int32 gachaId,
			Int32 scratchPannelId,
			Int32 pos,
			Action<SetScratchedPosResponse> success) {
			return SetScratchedPos (gachaId, scratchPannelId, pos, success, null, null, null);
		}
		public System.Collections.IEnumerator SetScratchedPos (
			Int32 gachaId,
			Int32 scratchPannelId,
			Int32 pos,
			Action<SetScratchedPosResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// The three tokens appear in the order gacha id, panel id and position, joined by
			// underscores.
			string path_ = "/scracth/scratch_pos_!gacha_id!_!scratch_pannel_id!_!pos!";
			string query_ = "";

			path_ = path_.Replace("!gacha_id!", URLHelper.encodeUnitId(gachaId, 12, 34, 56));
			path_ = path_.Replace("!scratch_pannel_id!", URLHelper.encodeUnitId(scratchPannelId, 12, 34, 56));
			// pos is encoded like the two ids, so a position of 0 is still passed through
			// encodeUnitId rather than inserted as literal text.
			path_ = path_.Replace("!pos!", URLHelper.encodeUnitId(pos, 12, 34, 56));

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator GetStepUp (
			Int32 gachaId,
			Action<GetStepUpResponse> success) {
			return GetStepUp (gachaId, success, null, null, null);
		}
		/// <summary>
		/// Here the last two parameters default to null, so a call that gives gachaId, success and
		/// error binds to this overload. A call with only gachaId and success still binds to the
		/// two-parameter overload.
		/// </summary>
		public System.Collections.IEnumerator GetStepUp (
			Int32 gachaId,
			Action<GetStepUpResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			string path_ = "/step_up/get_!gacha_id!";
			string query_ = "";

			// This follows the same single-token Int32 pattern as GetScratchList, under the
			// step_up prefix.
			path_ = path_.Replace("!gacha_id!", URLHelper.encodeUnitId(gachaId, 12, 34, 56));

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator BuyFriendMax (
			Action<BuyFriendMaxResponse> success) {
			return BuyFriendMax (success, null, null, null);
		}
		public System.Collections.IEnumerator BuyFriendMax (
			Action<BuyFriendMaxResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// A fixed path with no arguments. The result arrives only through the success
			// callback.
			string path_ = "/unlocked/buy_friend_max";
			string query_ = "";

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator BuyBadgeMax (
			Action<BuyBadgeMaxResponse> success) {
			return BuyBadgeMax (success, null, null, null);
		}
		public System.Collections.IEnumerator BuyBadgeMax (
			Action<BuyBadgeMaxResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// Same shape as BuyFriendMax, differing only in the path.
			string path_ = "/unlocked/buy_badge_max";
			string query_ = "";

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator GetMission (
			Action<GetMissionResponse> success) {
			return GetMission (success, null, null, null);
		}
		public System.Collections.IEnumerator GetMission (
			Action<GetMissionResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress) {
			// A fixed path with no arguments.
			string path_ = "/mission";
			string query_ = "";

			foreach(string r_ in this.raiseResponsesOnce(Get(path_, query_, null, success, error, throwIfCancelRequested, reportProgress))) {
				yield return r_;
			}
		}

		public System.Collections.IEnumerator GetGvgMonthRanking (
			Int32 tab,
			Int32 type,
			Int32 year,
			Int32 month,
			Action<GetGvgMonthRankingResponse> success) {
			// Forwards tab, type, year and month in this order with null for the three optional
			// callbacks. Like the other short overloads, it returns the enumerator without
			// starting any request.
			return GetGvgMonthRanking (tab, type, year, month, success, null, null, null);
		}
	}
}
