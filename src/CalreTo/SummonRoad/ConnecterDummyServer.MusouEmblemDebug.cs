/*
 * Routes each server call either to a settable handler property or to the backing _api object.
 * When the matching ...Logic property is non-null, the method does four things. It packs its
 * arguments into a request object and wraps the caller's success callback. The wrapper runs the
 * callback first, then turns the response into a JSON string with ToJson, parses it with LitJson
 * and passes the result to IResponseRaiser.RaiseResponded. The handler's enumerator then runs
 * through RunWithCancellationToken. When the property is null, the same-named _api method gets the
 * arguments directly and no RaiseResponded call happens in this code.
 */
namespace CalreTo.SummonRoad
{
	public partial class ConnecterDummyServer
	{
		/// <summary>
		/// Full form of the quest-start call with no short overload beside it, so callers supply
		/// error, cancellation and progress themselves; a null error still falls back to the
		/// instance ErrorHandler.
		/// </summary>
		public System.Collections.IEnumerator StartMusouQuest(int musouType, int deck, string supportId, int boostMode, System.Action<StartMusouQuestResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			// The handler property is read once per call, so assigning or clearing
			// StartMusouQuestLogic affects only later calls, not an enumerator already handed
			// back.
			if (StartMusouQuestLogic != null) {
				// The handler is invoked now, at call time, to obtain its enumerator; the four
				// arguments are copied into the request as given with no range or null checks, so
				// a null supportId reaches the handler as null.
				var enumerator = StartMusouQuestLogic(new StartMusouQuestRequest {
						MusouType = musouType,
						Deck = deck,
						SupportId = supportId,
						BoostMode = boostMode,
						Success = (x) => {
							// success is called with no null check, so a null success throws here
							// while the handler runs; because it comes first, an exception from it
							// also skips RaiseResponded for that response.
							success(x);
							((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson()));
						},
						Error = error ?? ErrorHandler,
				});
				// The handler's enumerator is not returned bare: it is passed with
				// throwIfCancelRequested to RunWithCancellationToken, and that result is what the
				// caller iterates.
				return RunWithCancellationToken(enumerator, throwIfCancelRequested);
			} else {
				// Without a handler the call is forwarded, and only this path passes
				// reportProgress onward; success goes to _api unwrapped.
				return _api.StartMusouQuest(musouType, deck, supportId, boostMode, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
			}
		}

		/// <summary>
		/// Assigning a function here makes ClearMusouQuest build a ClearMusouQuestRequest and use
		/// the enumerator it returns instead of calling _api; setting it back to null restores
		/// forwarding.
		/// </summary>
		public System.Func<ClearMusouQuestRequest, System.Collections.IEnumerator > ClearMusouQuestLogic { get; set; }
		public System.Collections.IEnumerator ClearMusouQuest(int clearTime, int numKilledGoblin, int numKilledSkeleton, int numKilledArmor, int numKilledByKill, int numSkillChainMax, int killCount, int rareKillCount, System.Action<ClearMusouQuestResponse> success) {
			// Convenience form, e.g. ClearMusouQuest(90, 5, 3, 1, 0, 4, 9, 2, cb) becomes the full
			// call with error, throwIfCancelRequested and reportProgress all null, so error
			// resolves to ErrorHandler.
			return ClearMusouQuest(clearTime, numKilledGoblin, numKilledSkeleton, numKilledArmor, numKilledByKill, numSkillChainMax, killCount, rareKillCount, success, null, null, null);
		}
		/// <summary>
		/// Takes the result counters as eight separate ints in a fixed order; swapping two of them
		/// still compiles, so callers must match the parameter order exactly.
		/// </summary>
		public System.Collections.IEnumerator ClearMusouQuest(int clearTime, int numKilledGoblin, int numKilledSkeleton, int numKilledArmor, int numKilledByKill, int numSkillChainMax, int killCount, int rareKillCount, System.Action<ClearMusouQuestResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if (ClearMusouQuestLogic != null) {
				// Each counter maps one-to-one onto the request property of the matching name,
				// with the value passed through unchanged, zero and negative values included.
				var enumerator = ClearMusouQuestLogic(new ClearMusouQuestRequest {
						ClearTime = clearTime,
						NumKilledGoblin = numKilledGoblin,
						NumKilledSkeleton = numKilledSkeleton,
						NumKilledArmor = numKilledArmor,
						NumKilledByKill = numKilledByKill,
						NumSkillChainMax = numSkillChainMax,
						KillCount = killCount,
						RareKillCount = rareKillCount,
						Success = (x) => {
							// Caller callback first, then a JSON round trip: the response is
							// serialized by its own ToJson and re-parsed with LitJson's
							// JsonMapper.ToObject, so RaiseResponded receives JsonData rather than
							// the typed response object.
							success(x);
							((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson()));
						},
						Error = error ?? ErrorHandler,
				});
				// Same cancellation wrapping as the other handler paths; the caller iterates the
				// wrapped enumerator, not the handler's own.
				return RunWithCancellationToken(enumerator, throwIfCancelRequested);
			} else {
				// Forwarding path: error has already been resolved against ErrorHandler, so a null
				// error from the caller reaches _api as ErrorHandler.
				return _api.ClearMusouQuest(clearTime, numKilledGoblin, numKilledSkeleton, numKilledArmor, numKilledByKill, numSkillChainMax, killCount, rareKillCount, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
			}
		}

		/// BP回復
		public System.Func<RestBpRequest, System.Collections.IEnumerator > RestBpLogic { get; set; }
		/// BP回復
		public System.Collections.IEnumerator RestBp(System.Action<RestBpResponse> success) {
			// RestBp takes no request data, so the short form only fills the three optional
			// parameters with null.
			return RestBp(success, null, null, null);
		}
		/// BP回復
		public System.Collections.IEnumerator RestBp(System.Action<RestBpResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			// With RestBpLogic set, the request carries only Success and Error, because RestBp has
			// no inputs.
			if (RestBpLogic != null) {
				var enumerator = RestBpLogic(new RestBpRequest {
						Success = (x) => {
							// Same wrapping as every handler path here: the caller sees the typed
							// response first, then RaiseResponded gets the LitJson-parsed JSON of
							// it.
							success(x);
							((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson()));
						},
						Error = error ?? ErrorHandler,
				});
				return RunWithCancellationToken(enumerator, throwIfCancelRequested);
			} else {
				// Forwarded calls do not pass through RunWithCancellationToken here;
				// throwIfCancelRequested is simply handed to _api.
				return _api.RestBp(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
			}
		}

		/// <summary>
		/// Replaceable handler for the card-quest lookup; when set, GetCardQuest passes it a
		/// request that holds CardId plus the two callbacks.
		/// </summary>
		public System.Func<GetCardQuestRequest, System.Collections.IEnumerator > GetCardQuestLogic { get; set; }
		public System.Collections.IEnumerator GetCardQuest(int cardId, System.Action<GetCardQuestResponse> success) {
			// cardId passes through as given, e.g. GetCardQuest(101, cb) reaches the full overload
			// as (101, cb, null, null, null).
			return GetCardQuest(cardId, success, null, null, null);
		}
		public System.Collections.IEnumerator GetCardQuest(int cardId, System.Action<GetCardQuestResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			// Branch chosen per call: a set handler receives CardId in its request, otherwise _api
			// receives cardId directly.
			if (GetCardQuestLogic != null) {
				var enumerator = GetCardQuestLogic(new GetCardQuestRequest {
						CardId = cardId,
						Success = (x) => {
							success(x);
							((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson()));
						},
						Error = error ?? ErrorHandler,
				});
				return RunWithCancellationToken(enumerator, throwIfCancelRequested);
			} else {
				return _api.GetCardQuest(cardId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
			}
		}

		/// <summary>
		/// Handler slot for the card-quest list; while it is null, GetCardQuestList forwards to
		/// _api.
		/// </summary>
		public System.Func<GetCardQuestListRequest, System.Collections.IEnumerator > GetCardQuestListLogic { get; set; }
		public System.Collections.IEnumerator GetCardQuestList(System.Action<GetCardQuestListResponse> success) {
			return GetCardQuestList(success, null, null, null);
		}
		public System.Collections.IEnumerator GetCardQuestList(System.Action<GetCardQuestListResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if (GetCardQuestListLogic != null) {
				// No input beyond the callbacks, so the handler's request holds just Success and
				// Error.
				var enumerator = GetCardQuestListLogic(new GetCardQuestListRequest {
						Success = (x) => {
							success(x);
							((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson()));
						},
						Error = error ?? ErrorHandler,
				});
				return RunWithCancellationToken(enumerator, throwIfCancelRequested);
			} else {
				return _api.GetCardQuestList(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
			}
		}

		/// <summary>
		/// Handler slot for SendFlag; the request it receives holds FlagType and Flag.
		/// </summary>
		public System.Func<SendFlagRequest, System.Collections.IEnumerator > SendFlagLogic { get; set; }
		public System.Collections.IEnumerator SendFlag(int flagType, int flag, System.Action<SendFlagResponse> success) {
			// e.g. SendFlag(2, 1, cb) forwards as (2, 1, cb, null, null, null); both ints share a
			// type, so their order matters.
			return SendFlag(flagType, flag, success, null, null, null);
		}
		public System.Collections.IEnumerator SendFlag(int flagType, int flag, System.Action<SendFlagResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if (SendFlagLogic != null) {
				// Both ints are copied into the request unchanged; no check on the value of flag
				// happens in this method.
				var enumerator = SendFlagLogic(new SendFlagRequest {
						FlagType = flagType,
						Flag = flag,
						Success = (x) => {
							success(x);
							((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson()));
						},
						Error = error ?? ErrorHandler,
				});
				return RunWithCancellationToken(enumerator, throwIfCancelRequested);
			} else {
				return _api.SendFlag(flagType, flag, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
			}
		}

		/// ユーザ称号一覧取得
		public System.Func<GetUserEmblemListRequest, System.Collections.IEnumerator > GetUserEmblemListLogic { get; set; }
		/// ユーザ称号一覧取得
		public System.Collections.IEnumerator GetUserEmblemList(System.Action<GetUserEmblemListResponse> success) {
			// Short form with a null error, so failures on either branch go to ErrorHandler.
			return GetUserEmblemList(success, null, null, null);
		}
		/// ユーザ称号一覧取得
		public System.Collections.IEnumerator GetUserEmblemList(System.Action<GetUserEmblemListResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if (GetUserEmblemListLogic != null) {
				// Handler branch; with no inputs, the request carries only the wrapped success and
				// the resolved error.
				var enumerator = GetUserEmblemListLogic(new GetUserEmblemListRequest {
						Success = (x) => {
							success(x);
							((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson()));
						},
						Error = error ?? ErrorHandler,
				});
				return RunWithCancellationToken(enumerator, throwIfCancelRequested);
			} else {
				return _api.GetUserEmblemList(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
			}
		}

		/// ユーザ称号（他人）一覧取得
		public System.Func<GetOtherUserEmblemListRequest, System.Collections.IEnumerator > GetOtherUserEmblemListLogic { get; set; }
		/// ユーザ称号（他人）一覧取得
		public System.Collections.IEnumerator GetOtherUserEmblemList(long userId, System.Action<GetOtherUserEmblemListResponse> success) {
			// userId is a long and passes through unchanged, e.g. GetOtherUserEmblemList(12345L,
			// cb) forwards as (12345L, cb, null, null, null).
			return GetOtherUserEmblemList(userId, success, null, null, null);
		}
		/// ユーザ称号（他人）一覧取得
		public System.Collections.IEnumerator GetOtherUserEmblemList(long userId, System.Action<GetOtherUserEmblemListResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if (GetOtherUserEmblemListLogic != null) {
				// The handler gets UserId in its request; without a handler, _api gets userId as
				// the first argument.
				var enumerator = GetOtherUserEmblemListLogic(new GetOtherUserEmblemListRequest {
						UserId = userId,
						Success = (x) => {
							success(x);
							((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson()));
						},
						Error = error ?? ErrorHandler,
				});
				return RunWithCancellationToken(enumerator, throwIfCancelRequested);
			} else {
				return _api.GetOtherUserEmblemList(userId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
			}
		}

		/// 称号をプロフィールに設定
		public System.Func<SetUserEmblemRequest, System.Collections.IEnumerator > SetUserEmblemLogic { get; set; }
		/// 称号をプロフィールに設定
		public System.Collections.IEnumerator SetUserEmblem(int userEmblemId, System.Action<SetUserEmblemResponse> success) {
			// userEmblemId is an int here, while UpdateNewUserEmblem takes emblem ids as strings;
			// this class does no conversion between the two.
			return SetUserEmblem(userEmblemId, success, null, null, null);
		}
		/// 称号をプロフィールに設定
		public System.Collections.IEnumerator SetUserEmblem(int userEmblemId, System.Action<SetUserEmblemResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if (SetUserEmblemLogic != null) {
				// Handler path copies userEmblemId into UserEmblemId with no validation.
				var enumerator = SetUserEmblemLogic(new SetUserEmblemRequest {
						UserEmblemId = userEmblemId,
						Success = (x) => {
							success(x);
							((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson()));
						},
						Error = error ?? ErrorHandler,
				});
				return RunWithCancellationToken(enumerator, throwIfCancelRequested);
			} else {
				return _api.SetUserEmblem(userEmblemId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
			}
		}

		/// ユーザ称号の新規フラグを下げる
		public System.Func<UpdateNewUserEmblemRequest, System.Collections.IEnumerator > UpdateNewUserEmblemLogic { get; set; }
		/// ユーザ称号の新規フラグを下げる
		public System.Collections.IEnumerator UpdateNewUserEmblem(System.Collections.Generic.IEnumerable<string> userEmblemIds, System.Action<UpdateNewUserEmblemResponse> success) {
			// The ids sequence is handed to the full overload as is, with no null or empty check
			// here.
			return UpdateNewUserEmblem(userEmblemIds, success, null, null, null);
		}
		/// ユーザ称号の新規フラグを下げる
		public System.Collections.IEnumerator UpdateNewUserEmblem(System.Collections.Generic.IEnumerable<string> userEmblemIds, System.Action<UpdateNewUserEmblemResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if (UpdateNewUserEmblemLogic != null) {
				// An empty sequence is assigned to UserEmblemIds as is; the request is still built
				// and the handler still runs.
				var enumerator = UpdateNewUserEmblemLogic(new UpdateNewUserEmblemRequest {
						UserEmblemIds = userEmblemIds,
						Success = (x) => {
							success(x);
							((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson()));
						},
						Error = error ?? ErrorHandler,
				});
				return RunWithCancellationToken(enumerator, throwIfCancelRequested);
			} else {
				return _api.UpdateNewUserEmblem(userEmblemIds, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
			}
		}

		/// クラン称号一覧取得
		public System.Func<GetClanEmblemListRequest, System.Collections.IEnumerator > GetClanEmblemListLogic { get; set; }
		/// クラン称号一覧取得
		public System.Collections.IEnumerator GetClanEmblemList(System.Action<GetClanEmblemListResponse> success) {
			// Short form for the clan emblem list; like the user list, it has no inputs besides
			// callbacks.
			return GetClanEmblemList(success, null, null, null);
		}
		/// クラン称号一覧取得
		public System.Collections.IEnumerator GetClanEmblemList(System.Action<GetClanEmblemListResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if (GetClanEmblemListLogic != null) {
				// The handler request holds only Success and Error.
				var enumerator = GetClanEmblemListLogic(new GetClanEmblemListRequest {
						Success = (x) => {
							success(x);
							((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson()));
						},
						Error = error ?? ErrorHandler,
				});
				return RunWithCancellationToken(enumerator, throwIfCancelRequested);
			} else {
				return _api.GetClanEmblemList(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
			}
		}

		/// クラン称号取得
		public System.Func<GetOtherClanEmblemListRequest, System.Collections.IEnumerator > GetOtherClanEmblemListLogic { get; set; }
		/// クラン称号取得
		public System.Collections.IEnumerator GetOtherClanEmblemList(long clanId, System.Action<GetOtherClanEmblemListResponse> success) {
			// clanId is a long passed through unchanged, e.g. GetOtherClanEmblemList(77L, cb)
			// forwards as (77L, cb, null, null, null).
			return GetOtherClanEmblemList(clanId, success, null, null, null);
		}
		/// クラン称号取得
		public System.Collections.IEnumerator GetOtherClanEmblemList(long clanId, System.Action<GetOtherClanEmblemListResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if (GetOtherClanEmblemListLogic != null) {
				// ClanId in the request carries the same value the caller gave.
				var enumerator = GetOtherClanEmblemListLogic(new GetOtherClanEmblemListRequest {
						ClanId = clanId,
						Success = (x) => {
							success(x);
							((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson()));
						},
						Error = error ?? ErrorHandler,
				});
				return RunWithCancellationToken(enumerator, throwIfCancelRequested);
			} else {
				return _api.GetOtherClanEmblemList(clanId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
			}
		}

		/// 称号をクランに設定
		public System.Func<SetClanEmblemRequest, System.Collections.IEnumerator > SetClanEmblemLogic { get; set; }
		/// 称号をクランに設定
		public System.Collections.IEnumerator SetClanEmblem(int clanEmblemId, System.Action<SetClanEmblemResponse> success) {
			// clanEmblemId is an int, matching SetUserEmblem's int id rather than the string ids
			// used by UpdateNewClanEmblem.
			return SetClanEmblem(clanEmblemId, success, null, null, null);
		}
		/// 称号をクランに設定
		public System.Collections.IEnumerator SetClanEmblem(int clanEmblemId, System.Action<SetClanEmblemResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if (SetClanEmblemLogic != null) {
				// Handler path copies clanEmblemId into ClanEmblemId with no validation.
				var enumerator = SetClanEmblemLogic(new SetClanEmblemRequest {
						ClanEmblemId = clanEmblemId,
						Success = (x) => {
							success(x);
							((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson()));
						},
						Error = error ?? ErrorHandler,
				});
				return RunWithCancellationToken(enumerator, throwIfCancelRequested);
			} else {
				return _api.SetClanEmblem(clanEmblemId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
			}
		}

		/// クラン称号の新規フラグを下げる
		public System.Func<UpdateNewClanEmblemRequest, System.Collections.IEnumerator > UpdateNewClanEmblemLogic { get; set; }
		/// クラン称号の新規フラグを下げる
		public System.Collections.IEnumerator UpdateNewClanEmblem(System.Collections.Generic.IEnumerable<string> clanEmblemIds, System.Action<UpdateNewClanEmblemResponse> success) {
			// clanEmblemIds is passed on as is, with no null or empty check.
			return UpdateNewClanEmblem(clanEmblemIds, success, null, null, null);
		}
		/// クラン称号の新規フラグを下げる
		public System.Collections.IEnumerator UpdateNewClanEmblem(System.Collections.Generic.IEnumerable<string> clanEmblemIds, System.Action<UpdateNewClanEmblemResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if (UpdateNewClanEmblemLogic != null) {
				// An empty sequence still produces a request and a handler run; nothing here skips
				// the call.
				var enumerator = UpdateNewClanEmblemLogic(new UpdateNewClanEmblemRequest {
						ClanEmblemIds = clanEmblemIds,
						Success = (x) => {
							success(x);
							((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson()));
						},
						Error = error ?? ErrorHandler,
				});
				return RunWithCancellationToken(enumerator, throwIfCancelRequested);
			} else {
				return _api.UpdateNewClanEmblem(clanEmblemIds, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
			}
		}

		/// お知らせフラグ切り替え
		public System.Func<SetNotificationRequest, System.Collections.IEnumerator > SetNotificationLogic { get; set; }
		/// お知らせフラグ切り替え
		public System.Collections.IEnumerator SetNotification(int pushType, int flag, System.Action<SetNotificationResponse> success) {
			// pushType and flag are both ints, e.g. SetNotification(1, 0, cb) forwards as (1, 0,
			// cb, null, null, null), so swapping them would still compile.
			return SetNotification(pushType, flag, success, null, null, null);
		}
		/// お知らせフラグ切り替え
		public System.Collections.IEnumerator SetNotification(int pushType, int flag, System.Action<SetNotificationResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if (SetNotificationLogic != null) {
				// Both values go into PushType and Flag unchanged.
				var enumerator = SetNotificationLogic(new SetNotificationRequest {
						PushType = pushType,
						Flag = flag,
						Success = (x) => {
							success(x);
							((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson()));
						},
						Error = error ?? ErrorHandler,
				});
				return RunWithCancellationToken(enumerator, throwIfCancelRequested);
			} else {
				return _api.SetNotification(pushType, flag, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
			}
		}

		/// プッシュ通知デバイス登録
		public System.Func<RegistPushDeviceRequest, System.Collections.IEnumerator > RegistPushDeviceLogic { get; set; }
		/// プッシュ通知デバイス登録
		public System.Collections.IEnumerator RegistPushDevice(string objectId, int devicetype, System.Action<RegistPushDeviceResponse> success) {
			// objectId and devicetype pass through unchanged; a null objectId is not rejected in
			// this method.
			return RegistPushDevice(objectId, devicetype, success, null, null, null);
		}
		/// プッシュ通知デバイス登録
		public System.Collections.IEnumerator RegistPushDevice(string objectId, int devicetype, System.Action<RegistPushDeviceResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if (RegistPushDeviceLogic != null) {
				// The request stores devicetype under Devicetype exactly as spelled by the
				// property.
				var enumerator = RegistPushDeviceLogic(new RegistPushDeviceRequest {
						ObjectId = objectId,
						Devicetype = devicetype,
						Success = (x) => {
							success(x);
							((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson()));
						},
						Error = error ?? ErrorHandler,
				});
				return RunWithCancellationToken(enumerator, throwIfCancelRequested);
			} else {
				return _api.RegistPushDevice(objectId, devicetype, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
			}
		}

		/// テストデータを追加
		public System.Func<AddTestDataRequest, System.Collections.IEnumerator > AddTestDataLogic { get; set; }
		/// テストデータを追加
		public System.Collections.IEnumerator AddTestData(System.Action<AddTestDataResponse> success) {
			// Short form of AddTestData; the error that is passed on is ErrorHandler because the
			// error argument is null.
			return AddTestData(success, null, null, null);
		}
		/// テストデータを追加
		public System.Collections.IEnumerator AddTestData(System.Action<AddTestDataResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if (AddTestDataLogic != null) {
				// The handler request carries only the callbacks, since the call takes no data.
				var enumerator = AddTestDataLogic(new AddTestDataRequest {
						Success = (x) => {
							success(x);
							((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson()));
						},
						Error = error ?? ErrorHandler,
				});
				return RunWithCancellationToken(enumerator, throwIfCancelRequested);
			} else {
				return _api.AddTestData(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
			}
		}

		/// バッジ確認用のデータを追加
		public System.Func<AddTestBadgeDataRequest, System.Collections.IEnumerator > AddTestBadgeDataLogic { get; set; }
		/// バッジ確認用のデータを追加
		public System.Collections.IEnumerator AddTestBadgeData(System.Action<AddTestBadgeDataResponse> success) {
			// Short form of AddTestBadgeData with all three optional parameters null.
			return AddTestBadgeData(success, null, null, null);
		}
		/// バッジ確認用のデータを追加
		public System.Collections.IEnumerator AddTestBadgeData(System.Action<AddTestBadgeDataResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if (AddTestBadgeDataLogic != null) {
				// Handler branch builds a request with only Success and Error.
				var enumerator = AddTestBadgeDataLogic(new AddTestBadgeDataRequest {
						Success = (x) => {
							success(x);
							((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson()));
						},
						Error = error ?? ErrorHandler,
				});
				return RunWithCancellationToken(enumerator, throwIfCancelRequested);
			} else {
				return _api.AddTestBadgeData(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
			}
		}

		/// データデバック取得
		public System.Func<GetDebugDataRequest, System.Collections.IEnumerator > GetDebugDataLogic { get; set; }
		/// データデバック取得
		public System.Collections.IEnumerator GetDebugData(System.Action<GetDebugDataResponse> success) {
			// Short form of GetDebugData; a null error resolves to ErrorHandler in the full
			// overload.
			return GetDebugData(success, null, null, null);
		}
		/// データデバック取得
		public System.Collections.IEnumerator GetDebugData(System.Action<GetDebugDataResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if (GetDebugDataLogic != null) {
				// The debug-data handler sees the same wrapped success as every other call, so
				// RaiseResponded fires for its responses as well.
				var enumerator = GetDebugDataLogic(new GetDebugDataRequest {
						Success = (x) => {
							success(x);
							((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson()));
						},
						Error = error ?? ErrorHandler,
				});
				return RunWithCancellationToken(enumerator, throwIfCancelRequested);
			} else {
				return _api.GetDebugData(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
			}
		}

		/// データデバック編集
		public System.Func<EditDebugDataRequest, System.Collections.IEnumerator > EditDebugDataLogic { get; set; }
		/// データデバック編集
		public System.Collections.IEnumerator EditDebugData(int debugEditType, string debugEditValue1, string debugEditValue2, string debugEditValue3, System.Action<EditDebugDataResponse> success)
		{
			// Short form for editing debug data: the type code and three string values are passed
			// on as given, and error, throwIfCancelRequested and reportProgress are set to null.
			return EditDebugData(debugEditType, debugEditValue1, debugEditValue2, debugEditValue3, success, null, null, null);
		}
	}
}
