using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

namespace CalreTo.SummonRoad {
	public partial class Connecter : ConnecterInterface, IResponseRaiser {
		/// <summary>
		/// Iterator method, so nothing here runs until the caller first advances the returned
		/// enumerator. Path building, argument encoding and the request itself all wait until then,
		/// and so does any exception from them.
		/// </summary>
		public System.Collections.IEnumerator StartMusouQuest (
			Int32 musouType,
			Int32 deck,
			String supportId,
			Int32 boostMode,
			Action<StartMusouQuestResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("StartMusouQuest", new ConnecterDummyServer.StartMusouQuestRequest { MusouType = musouType, Deck = deck, SupportId = supportId, BoostMode = boostMode }, StartMusouQuestResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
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
			Action<ClearMusouQuestResponse> success) {
			// Convenience overload: it forwards with null for the error handler, the cancel check
			// and the progress callback. The returned enumerator is the full overload's, so it is
			// still deferred.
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
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("ClearMusouQuest", new ConnecterDummyServer.ClearMusouQuestRequest { ClearTime = clearTime, NumKilledGoblin = numKilledGoblin, NumKilledSkeleton = numKilledSkeleton, NumKilledArmor = numKilledArmor, NumKilledByKill = numKilledByKill, NumSkillChainMax = numSkillChainMax, KillCount = killCount, RareKillCount = rareKillCount }, ClearMusouQuestResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		public System.Collections.IEnumerator RestBp (
			Action<RestBpResponse> success) {
			return RestBp (success, null, null, null);
		}
		public System.Collections.IEnumerator RestBp (
			Action<RestBpResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("RestBp", new ConnecterDummyServer.RestBpRequest {}, RestBpResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		public System.Collections.IEnumerator GetCardQuest (
			Int32 cardId,
			Action<GetCardQuestResponse> success) {
			return GetCardQuest (cardId, success, null, null, null);
		}
		public System.Collections.IEnumerator GetCardQuest (
			Int32 cardId,
			Action<GetCardQuestResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("GetCardQuest", new ConnecterDummyServer.GetCardQuestRequest { CardId = cardId }, GetCardQuestResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		public System.Collections.IEnumerator GetCardQuestList (
			Action<GetCardQuestListResponse> success) {
			return GetCardQuestList (success, null, null, null);
		}
		public System.Collections.IEnumerator GetCardQuestList (
			Action<GetCardQuestListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("GetCardQuestList", new ConnecterDummyServer.GetCardQuestListRequest {}, GetCardQuestListResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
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
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("SendFlag", new ConnecterDummyServer.SendFlagRequest { FlagType = flagType, Flag = flag }, SendFlagResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		public System.Collections.IEnumerator GetUserEmblemList (
			Action<GetUserEmblemListResponse> success) {
			return GetUserEmblemList (success, null, null, null);
		}
		public System.Collections.IEnumerator GetUserEmblemList (
			Action<GetUserEmblemListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("GetUserEmblemList", new ConnecterDummyServer.GetUserEmblemListRequest {}, GetUserEmblemListResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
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
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("GetOtherUserEmblemList", new ConnecterDummyServer.GetOtherUserEmblemListRequest { UserId = userId }, GetOtherUserEmblemListResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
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
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("SetUserEmblem", new ConnecterDummyServer.SetUserEmblemRequest { UserEmblemId = userEmblemId }, SetUserEmblemResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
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
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("UpdateNewUserEmblem", new ConnecterDummyServer.UpdateNewUserEmblemRequest { UserEmblemIds = userEmblemIds }, UpdateNewUserEmblemResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		public System.Collections.IEnumerator GetClanEmblemList (
			Action<GetClanEmblemListResponse> success) {
			return GetClanEmblemList (success, null, null, null);
		}
		public System.Collections.IEnumerator GetClanEmblemList (
			Action<GetClanEmblemListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("GetClanEmblemList", new ConnecterDummyServer.GetClanEmblemListRequest {}, GetClanEmblemListResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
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
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("GetOtherClanEmblemList", new ConnecterDummyServer.GetOtherClanEmblemListRequest { ClanId = clanId }, GetOtherClanEmblemListResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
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
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("SetClanEmblem", new ConnecterDummyServer.SetClanEmblemRequest { ClanEmblemId = clanEmblemId }, SetClanEmblemResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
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
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("UpdateNewClanEmblem", new ConnecterDummyServer.UpdateNewClanEmblemRequest { ClanEmblemIds = clanEmblemIds }, UpdateNewClanEmblemResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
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
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("SetNotification", new ConnecterDummyServer.SetNotificationRequest { PushType = pushType, Flag = flag }, SetNotificationResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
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
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("RegistPushDevice", new ConnecterDummyServer.RegistPushDeviceRequest { ObjectId = objectId, Devicetype = devicetype }, RegistPushDeviceResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		public System.Collections.IEnumerator AddTestData (
			Action<AddTestDataResponse> success) {
			return AddTestData (success, null, null, null);
		}
		public System.Collections.IEnumerator AddTestData (
			Action<AddTestDataResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("AddTestData", new ConnecterDummyServer.AddTestDataRequest {}, AddTestDataResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		public System.Collections.IEnumerator AddTestBadgeData (
			Action<AddTestBadgeDataResponse> success) {
			return AddTestBadgeData (success, null, null, null);
		}
		public System.Collections.IEnumerator AddTestBadgeData (
			Action<AddTestBadgeDataResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("AddTestBadgeData", new ConnecterDummyServer.AddTestBadgeDataRequest {}, AddTestBadgeDataResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		public System.Collections.IEnumerator GetDebugData (
			Action<GetDebugDataResponse> success) {
			return GetDebugData (success, null, null, null);
		}
		public System.Collections.IEnumerator GetDebugData (
			Action<GetDebugDataResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("GetDebugData", new ConnecterDummyServer.GetDebugDataRequest {}, GetDebugDataResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		public System.Collections.IEnumerator EditDebugData (
			Int32 debugEditType,
			String debugEditValue1,
			String debugEditValue2,
			String debugEditValue3,
			Action<EditDebugDataResponse> success) {
			return EditDebugData (debugEditType, debugEditValue1, debugEditValue2, debugEditValue3, success, null, null, null);
		}
		public System.Collections.IEnumerator EditDebugData (
			Int32 debugEditType,
			String debugEditValue1,
			String debugEditValue2,
			String debugEditValue3,
			Action<EditDebugDataResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("EditDebugData", new ConnecterDummyServer.EditDebugDataRequest { DebugEditType = debugEditType, DebugEditValue1 = debugEditValue1, DebugEditValue2 = debugEditValue2, DebugEditValue3 = debugEditValue3 }, EditDebugDataResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		public System.Collections.IEnumerator CreateDummyUser (
			Action<CreateDummyUserResponse> success) {
			return CreateDummyUser (success, null, null, null);
		}
		public System.Collections.IEnumerator CreateDummyUser (
			Action<CreateDummyUserResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("CreateDummyUser", new ConnecterDummyServer.CreateDummyUserRequest {}, CreateDummyUserResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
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
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("GetPaymentItemList", new ConnecterDummyServer.GetPaymentItemListRequest { DeviceType = deviceType }, GetPaymentItemListResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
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
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("PaymentIOS", new ConnecterDummyServer.PaymentIOSRequest { ProductId = productId, Receipt = receipt }, PaymentIOSResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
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
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			// The body as the original call wrote it (a JSON converter: the receipt, itself JSON, stays a string).
			var request = new LitJson.JsonData(); request["sku"] = sku; request["order_id"] = orderId; request["purchase"] = purchase;
			foreach (var step in Send("PaymentAndroid", request, PaymentAndroidResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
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
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("GetScratchList", new ConnecterDummyServer.GetScratchListRequest { GachaId = gachaId }, GetScratchListResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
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
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("ResetScratch", new ConnecterDummyServer.ResetScratchRequest { GachaId = gachaId }, ResetScratchResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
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
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("SetScratchedPos", new ConnecterDummyServer.SetScratchedPosRequest { GachaId = gachaId, ScratchPannelId = scratchPannelId, Pos = pos }, SetScratchedPosResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		public System.Collections.IEnumerator GetStepUp (
			Int32 gachaId,
			Action<GetStepUpResponse> success) {
			return GetStepUp (gachaId, success, null, null, null);
		}
		public System.Collections.IEnumerator GetStepUp (
			Int32 gachaId,
			Action<GetStepUpResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("GetStepUp", new ConnecterDummyServer.GetStepUpRequest { GachaId = gachaId }, GetStepUpResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		public System.Collections.IEnumerator BuyFriendMax (
			Action<BuyFriendMaxResponse> success) {
			return BuyFriendMax (success, null, null, null);
		}
		public System.Collections.IEnumerator BuyFriendMax (
			Action<BuyFriendMaxResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("BuyFriendMax", new ConnecterDummyServer.BuyFriendMaxRequest {}, BuyFriendMaxResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		public System.Collections.IEnumerator BuyBadgeMax (
			Action<BuyBadgeMaxResponse> success) {
			return BuyBadgeMax (success, null, null, null);
		}
		public System.Collections.IEnumerator BuyBadgeMax (
			Action<BuyBadgeMaxResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("BuyBadgeMax", new ConnecterDummyServer.BuyBadgeMaxRequest {}, BuyBadgeMaxResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		public System.Collections.IEnumerator GetMission (
			Action<GetMissionResponse> success) {
			return GetMission (success, null, null, null);
		}
		public System.Collections.IEnumerator GetMission (
			Action<GetMissionResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null) {
			foreach (var step in Send("GetMission", new ConnecterDummyServer.GetMissionRequest {}, GetMissionResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		public System.Collections.IEnumerator GetGvgMonthRanking (
			Int32 tab,
			Int32 type,
			Int32 year,
			Int32 month,
			Action<GetGvgMonthRankingResponse> success) {
			// Convenience overload: it forwards to the full overload with null error, cancel and
			// progress arguments.
			return GetGvgMonthRanking (tab, type, year, month, success, null, null, null);
		}
	}
}
