/*
 * Gives each remote call two entry points: a short overload that forwards to the full one with a
 * null error handler, null cancellation check and null progress reporter, and a full overload that
 * decides where the call goes. When the matching ...Logic delegate property is set, the full
 * overload copies its arguments into a request object, calls the delegate, and runs the returned
 * coroutine under RunWithCancellationToken. Otherwise it forwards every argument to the same-named
 * method on _api. Both paths replace a null error handler with this.ErrorHandler. In the delegate
 * path, the success callback is wrapped so that after the caller's callback runs, the response is
 * turned into JSON and passed to RaiseResponded through IResponseRaiser.
 */
namespace CalreTo.SummonRoad {
	using System;
	using System.Collections;
	using UnityEngine;
	using LitJson;

	public partial class ConnecterDummyServer : ConnecterInterface, IResponseRaiser {
		/// <summary>
		/// Passes null for the error handler, cancellation check and progress reporter. The full
		/// overload turns the null error into this.ErrorHandler, so calls made this way report
		/// failures through the instance handler.
		/// </summary>
		public IEnumerator AnswerForGvgSupport(Int64 chatId, Action<AnswerForGvgSupportResponse> success)
			{ return AnswerForGvgSupport(chatId, success, null, null, null); }
		/// <summary>
		/// The branch is picked on each call by whether AnswerForGvgSupportLogic is set at that
		/// moment. Assigning or clearing the property switches later calls between the handler and
		/// _api, while enumerators already returned keep the path they were built on.
		/// </summary>
		public IEnumerator AnswerForGvgSupport(Int64 chatId, Action<AnswerForGvgSupportResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			if (this.AnswerForGvgSupportLogic != null) {
				// The request's Success runs the caller's callback first. Only then does it raise
				// Responded, with res serialized by ToJson and parsed back by JsonMapper.ToObject,
				// so listeners get a generic JSON tree instead of the typed response. If the
				// caller's callback throws, the raise does not happen. A null success makes
				// Success throw NullReferenceException when the handler invokes it.
				return RunWithCancellationToken(
					this.AnswerForGvgSupportLogic(new AnswerForGvgSupportRequest {
						ChatId = chatId,
						Success = res => { success(res); ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(res.ToJson())); },
						Error = error ?? this.ErrorHandler,
					 }), throwIfCancelRequested);
			}
			// This is the path when no handler is set. Every argument, including reportProgress,
			// goes to _api, and success is passed unwrapped, so this method itself calls
			// RaiseResponded only in the handler branch.
			return _api.AnswerForGvgSupport(chatId, success, error ?? this.ErrorHandler, throwIfCancelRequested, reportProgress);
		}

		/// <summary>
		/// Optional replacement for the GetGvgSupportAnswer call. It receives a request holding
		/// chatId, lastCheckDate and the wrapped Success and Error, and returns the coroutine that
		/// runs instead of the _api call.
		/// </summary>
		public Func<GetGvgSupportAnswerRequest, IEnumerator> GetGvgSupportAnswerLogic { get; set; }
		public IEnumerator GetGvgSupportAnswer(Int64 chatId, String lastCheckDate, Action<GetGvgSupportAnswerResponse> success)
			{ return GetGvgSupportAnswer(chatId, lastCheckDate, success, null, null, null); }
		/// <summary>
		/// Follows the same routing as AnswerForGvgSupport, with lastCheckDate copied into the
		/// request unchanged. A null string reaches the handler or _api as null, because nothing
		/// here checks it.
		/// </summary>
		public IEnumerator GetGvgSupportAnswer(Int64 chatId, String lastCheckDate, Action<GetGvgSupportAnswerResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			if (this.GetGvgSupportAnswerLogic != null) {
				// The delegate is called right here, while this method runs. Its IEnumerator goes
				// to RunWithCancellationToken together with throwIfCancelRequested, and
				// reportProgress is not given to the handler in this branch.
				return RunWithCancellationToken(
					this.GetGvgSupportAnswerLogic(new GetGvgSupportAnswerRequest {
						ChatId = chatId,
						LastCheckDate = lastCheckDate,
						Success = res => { success(res); ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(res.ToJson())); },
						Error = error ?? this.ErrorHandler,
					 }), throwIfCancelRequested);
			}
			return _api.GetGvgSupportAnswer(chatId, lastCheckDate, success, error ?? this.ErrorHandler, throwIfCancelRequested, reportProgress);
		}

		/// <summary>
		/// GetGvgTodaySchedule takes no input, so the request built for this handler carries only
		/// the Success and Error callbacks.
		/// </summary>
		public Func<GetGvgTodayScheduleRequest, IEnumerator> GetGvgTodayScheduleLogic { get; set; }
		public IEnumerator GetGvgTodaySchedule(Action<GetGvgTodayScheduleResponse> success)
			{ return GetGvgTodaySchedule(success, null, null, null); }
		public IEnumerator GetGvgTodaySchedule(Action<GetGvgTodayScheduleResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			if (this.GetGvgTodayScheduleLogic != null) {
				return RunWithCancellationToken(
					this.GetGvgTodayScheduleLogic(new GetGvgTodayScheduleRequest {
						Success = res => { success(res); ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(res.ToJson())); },
						Error = error ?? this.ErrorHandler,
					 }), throwIfCancelRequested);
			}
			return _api.GetGvgTodaySchedule(success, error ?? this.ErrorHandler, throwIfCancelRequested, reportProgress);
		}

		/// <summary>
		/// Optional replacement for SetGvgDeck. Its request carries DeckId along with the wrapped
		/// callbacks.
		/// </summary>
		public Func<SetGvgDeckRequest, IEnumerator> SetGvgDeckLogic { get; set; }
		public IEnumerator SetGvgDeck(Int32 deckId, Action<SetGvgDeckResponse> success)
			{ return SetGvgDeck(deckId, success, null, null, null); }
		/// <summary>
		/// deckId is forwarded without any range check on either path. Zero or negative values
		/// reach the handler or _api exactly as given.
		/// </summary>
		public IEnumerator SetGvgDeck(Int32 deckId, Action<SetGvgDeckResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			if (this.SetGvgDeckLogic != null) {
				return RunWithCancellationToken(
					this.SetGvgDeckLogic(new SetGvgDeckRequest {
						DeckId = deckId,
						Success = res => { success(res); ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(res.ToJson())); },
						Error = error ?? this.ErrorHandler,
					 }), throwIfCancelRequested);
			}
			// The error handler falls back to this.ErrorHandler here too, so both branches report
			// failures to the same place when the caller passes none.
			return _api.SetGvgDeck(deckId, success, error ?? this.ErrorHandler, throwIfCancelRequested, reportProgress);
		}

		/// <summary>
		/// Optional replacement for SetGvgMessage. The message string is placed in GvgMessage as
		/// received, with no trimming or length limit applied here.
		/// </summary>
		public Func<SetGvgMessageRequest, IEnumerator> SetGvgMessageLogic { get; set; }
		public IEnumerator SetGvgMessage(String gvgMessage, Action<SetGvgMessageResponse> success)
			{ return SetGvgMessage(gvgMessage, success, null, null, null); }
		/// <summary>
		/// An empty or null gvgMessage is not rejected here. It is forwarded unchanged to whichever
		/// path is chosen.
		/// </summary>
		public IEnumerator SetGvgMessage(String gvgMessage, Action<SetGvgMessageResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			if (this.SetGvgMessageLogic != null) {
				return RunWithCancellationToken(
					this.SetGvgMessageLogic(new SetGvgMessageRequest {
						GvgMessage = gvgMessage,
						Success = res => { success(res); ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(res.ToJson())); },
						Error = error ?? this.ErrorHandler,
					 }), throwIfCancelRequested);
			}
			return _api.SetGvgMessage(gvgMessage, success, error ?? this.ErrorHandler, throwIfCancelRequested, reportProgress);
		}

		/// <summary>
		/// GetWorldCity has no arguments, so its handler request carries only the Success and Error
		/// callbacks.
		/// </summary>
		public Func<GetWorldCityRequest, IEnumerator> GetWorldCityLogic { get; set; }
		public IEnumerator GetWorldCity(Action<GetWorldCityResponse> success)
			{ return GetWorldCity(success, null, null, null); }
		public IEnumerator GetWorldCity(Action<GetWorldCityResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			if (this.GetWorldCityLogic != null) {
				return RunWithCancellationToken(
					this.GetWorldCityLogic(new GetWorldCityRequest {
						Success = res => { success(res); ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(res.ToJson())); },
						Error = error ?? this.ErrorHandler,
					 }), throwIfCancelRequested);
			}
			return _api.GetWorldCity(success, error ?? this.ErrorHandler, throwIfCancelRequested, reportProgress);
		}

		/// <summary>
		/// Optional replacement for GetWorldArea. The request carries WorldCityId copied from the
		/// caller.
		/// </summary>
		public Func<GetWorldAreaRequest, IEnumerator> GetWorldAreaLogic { get; set; }
		public IEnumerator GetWorldArea(Int32 worldCityId, Action<GetWorldAreaResponse> success)
			{ return GetWorldArea(worldCityId, success, null, null, null); }
		/// <summary>
		/// worldCityId passes straight through, and its value does not affect which branch runs;
		/// only the presence of GetWorldAreaLogic does.
		/// </summary>
		public IEnumerator GetWorldArea(Int32 worldCityId, Action<GetWorldAreaResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			if (this.GetWorldAreaLogic != null) {
				return RunWithCancellationToken(
					this.GetWorldAreaLogic(new GetWorldAreaRequest {
						WorldCityId = worldCityId,
						Success = res => { success(res); ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(res.ToJson())); },
						Error = error ?? this.ErrorHandler,
					 }), throwIfCancelRequested);
			}
			return _api.GetWorldArea(worldCityId, success, error ?? this.ErrorHandler, throwIfCancelRequested, reportProgress);
		}

		/// <summary>
		/// Optional replacement for GetWorldQuest. The request carries WorldAreaId copied from the
		/// caller.
		/// </summary>
		public Func<GetWorldQuestRequest, IEnumerator> GetWorldQuestLogic { get; set; }
		public IEnumerator GetWorldQuest(Int32 worldAreaId, Action<GetWorldQuestResponse> success)
			{ return GetWorldQuest(worldAreaId, success, null, null, null); }
		public IEnumerator GetWorldQuest(Int32 worldAreaId, Action<GetWorldQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			if (this.GetWorldQuestLogic != null) {
				return RunWithCancellationToken(
					this.GetWorldQuestLogic(new GetWorldQuestRequest {
						WorldAreaId = worldAreaId,
						Success = res => { success(res); ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(res.ToJson())); },
						Error = error ?? this.ErrorHandler,
					 }), throwIfCancelRequested);
			}
			return _api.GetWorldQuest(worldAreaId, success, error ?? this.ErrorHandler, throwIfCancelRequested, reportProgress);
		}

		/// <summary>
		/// GetDailyQuestTop takes no input, so its request holds only the callbacks.
		/// </summary>
		public Func<GetDailyQuestTopRequest, IEnumerator> GetDailyQuestTopLogic { get; set; }
		public IEnumerator GetDailyQuestTop(Action<GetDailyQuestTopResponse> success)
			{ return GetDailyQuestTop(success, null, null, null); }
		public IEnumerator GetDailyQuestTop(Action<GetDailyQuestTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			if (this.GetDailyQuestTopLogic != null) {
				return RunWithCancellationToken(
					this.GetDailyQuestTopLogic(new GetDailyQuestTopRequest {
						Success = res => { success(res); ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(res.ToJson())); },
						Error = error ?? this.ErrorHandler,
					 }), throwIfCancelRequested);
			}
			return _api.GetDailyQuestTop(success, error ?? this.ErrorHandler, throwIfCancelRequested, reportProgress);
		}

		/// <summary>
		/// Optional replacement for GetStoryEventTop. The request carries QuestlistEventId as
		/// given.
		/// </summary>
		public Func<GetStoryEventTopRequest, IEnumerator> GetStoryEventTopLogic { get; set; }
		public IEnumerator GetStoryEventTop(Int32 questlistEventId, Action<GetStoryEventTopResponse> success)
			{ return GetStoryEventTop(questlistEventId, success, null, null, null); }
		public IEnumerator GetStoryEventTop(Int32 questlistEventId, Action<GetStoryEventTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			if (this.GetStoryEventTopLogic != null) {
				return RunWithCancellationToken(
					this.GetStoryEventTopLogic(new GetStoryEventTopRequest {
						QuestlistEventId = questlistEventId,
						Success = res => { success(res); ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(res.ToJson())); },
						Error = error ?? this.ErrorHandler,
					 }), throwIfCancelRequested);
			}
			return _api.GetStoryEventTop(questlistEventId, success, error ?? this.ErrorHandler, throwIfCancelRequested, reportProgress);
		}

		/// <summary>
		/// Optional replacement for GetRaidTop. isReload is an Int32 copied into IsReload without
		/// converting it to a bool, so any integer value is passed on.
		/// </summary>
		public Func<GetRaidTopRequest, IEnumerator> GetRaidTopLogic { get; set; }
		public IEnumerator GetRaidTop(Int32 isReload, Action<GetRaidTopResponse> success)
			{ return GetRaidTop(isReload, success, null, null, null); }
		/// <summary>
		/// Follows the same routing as the other calls. The handler sees isReload exactly as
		/// received, and so does _api.
		/// </summary>
		public IEnumerator GetRaidTop(Int32 isReload, Action<GetRaidTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			if (this.GetRaidTopLogic != null) {
				return RunWithCancellationToken(
					this.GetRaidTopLogic(new GetRaidTopRequest {
						IsReload = isReload,
						Success = res => { success(res); ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(res.ToJson())); },
						Error = error ?? this.ErrorHandler,
					 }), throwIfCancelRequested);
			}
			return _api.GetRaidTop(isReload, success, error ?? this.ErrorHandler, throwIfCancelRequested, reportProgress);
		}

		/// <summary>
		/// GetRaidPrologue has no input, so its handler request carries only the callbacks.
		/// </summary>
		public Func<GetRaidPrologueRequest, IEnumerator> GetRaidPrologueLogic { get; set; }
		public IEnumerator GetRaidPrologue(Action<GetRaidPrologueResponse> success)
			{ return GetRaidPrologue(success, null, null, null); }
		public IEnumerator GetRaidPrologue(Action<GetRaidPrologueResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			if (this.GetRaidPrologueLogic != null) {
				return RunWithCancellationToken(
					this.GetRaidPrologueLogic(new GetRaidPrologueRequest {
						Success = res => { success(res); ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(res.ToJson())); },
						Error = error ?? this.ErrorHandler,
					 }), throwIfCancelRequested);
			}
			return _api.GetRaidPrologue(success, error ?? this.ErrorHandler, throwIfCancelRequested, reportProgress);
		}

		/// <summary>
		/// Optional replacement for StartRaidQuest. Its request receives all six inputs as named
		/// fields, so a handler does not depend on their order.
		/// </summary>
		public Func<StartRaidQuestRequest, IEnumerator> StartRaidQuestLogic { get; set; }
		/// <summary>
		/// Forwards the six inputs positionally to the full overload. Both signatures must keep the
		/// same order, since several of the inputs share the Int32 type and a swap would still
		/// compile.
		/// </summary>
		public IEnumerator StartRaidQuest(Int32 raidId, Int64 ownerUserId, Int32 bossSeqId, Int32 deck, String supportId, Int32 boostMode, Action<StartRaidQuestResponse> success)
			{ return StartRaidQuest(raidId, ownerUserId, bossSeqId, deck, supportId, boostMode, success, null, null, null); }
		public IEnumerator StartRaidQuest(Int32 raidId, Int64 ownerUserId, Int32 bossSeqId, Int32 deck, String supportId, Int32 boostMode, Action<StartRaidQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			if (this.StartRaidQuestLogic != null) {
				return RunWithCancellationToken(
					this.StartRaidQuestLogic(new StartRaidQuestRequest {
						RaidId = raidId,
						OwnerUserId = ownerUserId,
						BossSeqId = bossSeqId,
						Deck = deck,
						SupportId = supportId,
						BoostMode = boostMode,
						Success = res => { success(res); ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(res.ToJson())); },
						Error = error ?? this.ErrorHandler,
					 }), throwIfCancelRequested);
			}
			// _api receives the six values positionally, in this signature's order. For example,
			// exchanging bossSeqId and deck in this call would compile and silently swap the two
			// Int32 values.
			return _api.StartRaidQuest(raidId, ownerUserId, bossSeqId, deck, supportId, boostMode, success, error ?? this.ErrorHandler, throwIfCancelRequested, reportProgress);
		}

		/// <summary>
		/// Optional replacement for ClearRaidQuest. The request gets all seven Int32 statistics as
		/// named fields, copied without validation.
		/// </summary>
		public Func<ClearRaidQuestRequest, IEnumerator> ClearRaidQuestLogic { get; set; }
		/// <summary>
		/// Seven Int32 parameters in a row are forwarded positionally. A reordering in one overload
		/// but not the other compiles without error and mixes up the counts.
		/// </summary>
		public IEnumerator ClearRaidQuest(Int32 clearTime, Int32 numKilledGoblin, Int32 numKilledSkeleton, Int32 numKilledArmor, Int32 numKilledByKill, Int32 numSkillChainMax, Int32 damage, Action<ClearRaidQuestResponse> success)
			{ return ClearRaidQuest(clearTime, numKilledGoblin, numKilledSkeleton, numKilledArmor, numKilledByKill, numSkillChainMax, damage, success, null, null, null); }
		/// <summary>
		/// No value is checked here, so a negative count or damage is passed to the handler or _api
		/// as given.
		/// </summary>
		public IEnumerator ClearRaidQuest(Int32 clearTime, Int32 numKilledGoblin, Int32 numKilledSkeleton, Int32 numKilledArmor, Int32 numKilledByKill, Int32 numSkillChainMax, Int32 damage, Action<ClearRaidQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			if (this.ClearRaidQuestLogic != null) {
				return RunWithCancellationToken(
					this.ClearRaidQuestLogic(new ClearRaidQuestRequest {
						ClearTime = clearTime,
						NumKilledGoblin = numKilledGoblin,
						NumKilledSkeleton = numKilledSkeleton,
						NumKilledArmor = numKilledArmor,
						NumKilledByKill = numKilledByKill,
						NumSkillChainMax = numSkillChainMax,
						Damage = damage,
						Success = res => { success(res); ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(res.ToJson())); },
						Error = error ?? this.ErrorHandler,
					 }), throwIfCancelRequested);
			}
			// The order of the arguments to _api must match this method's parameter list, because
			// every statistic is an Int32 and the compiler cannot catch a swap.
			return _api.ClearRaidQuest(clearTime, numKilledGoblin, numKilledSkeleton, numKilledArmor, numKilledByKill, numSkillChainMax, damage, success, error ?? this.ErrorHandler, throwIfCancelRequested, reportProgress);
		}

		/// <summary>
		/// Optional replacement for SendHelpForRaid. isOnlyClan is an Int32 stored in IsOnlyClan
		/// unchanged.
		/// </summary>
		public Func<SendHelpForRaidRequest, IEnumerator> SendHelpForRaidLogic { get; set; }
		public IEnumerator SendHelpForRaid(Int32 isOnlyClan, Action<SendHelpForRaidResponse> success)
			{ return SendHelpForRaid(isOnlyClan, success, null, null, null); }
		public IEnumerator SendHelpForRaid(Int32 isOnlyClan, Action<SendHelpForRaidResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			if (this.SendHelpForRaidLogic != null) {
				return RunWithCancellationToken(
					this.SendHelpForRaidLogic(new SendHelpForRaidRequest {
						IsOnlyClan = isOnlyClan,
						Success = res => { success(res); ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(res.ToJson())); },
						Error = error ?? this.ErrorHandler,
					 }), throwIfCancelRequested);
			}
			return _api.SendHelpForRaid(isOnlyClan, success, error ?? this.ErrorHandler, throwIfCancelRequested, reportProgress);
		}

		/// <summary>
		/// Optional replacement for UpdateRaidResult. Its request carries raidId, ownerUserId and
		/// bossSeqId, the same three identifiers that StartRaidQuest sends.
		/// </summary>
		public Func<UpdateRaidResultRequest, IEnumerator> UpdateRaidResultLogic { get; set; }
		public IEnumerator UpdateRaidResult(Int32 raidId, Int64 ownerUserId, Int32 bossSeqId, Action<UpdateRaidResultResponse> success)
			{ return UpdateRaidResult(raidId, ownerUserId, bossSeqId, success, null, null, null); }
		/// <summary>
		/// Follows the same routing rules. ownerUserId stays an Int64 end to end, so no narrowing
		/// happens on either path.
		/// </summary>
		public IEnumerator UpdateRaidResult(Int32 raidId, Int64 ownerUserId, Int32 bossSeqId, Action<UpdateRaidResultResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			if (this.UpdateRaidResultLogic != null) {
				return RunWithCancellationToken(
					this.UpdateRaidResultLogic(new UpdateRaidResultRequest {
						RaidId = raidId,
						OwnerUserId = ownerUserId,
						BossSeqId = bossSeqId,
						Success = res => { success(res); ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(res.ToJson())); },
						Error = error ?? this.ErrorHandler,
					 }), throwIfCancelRequested);
			}
			// Here too, the three identifiers reach _api positionally. raidId and bossSeqId are
			// both Int32, so their order here must match the parameter order.
			return _api.UpdateRaidResult(raidId, ownerUserId, bossSeqId, success, error ?? this.ErrorHandler, throwIfCancelRequested, reportProgress);
		}

		/// <summary>
		/// RestTp takes no input. Its handler request carries only the callbacks, and the success
		/// wrapper still raises Responded afterwards.
		/// </summary>
		public Func<RestTpRequest, IEnumerator> RestTpLogic { get; set; }
		public IEnumerator RestTp(Action<RestTpResponse> success)
			{ return RestTp(success, null, null, null); }
		public IEnumerator RestTp(Action<RestTpResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			if (this.RestTpLogic != null) {
				return RunWithCancellationToken(
					this.RestTpLogic(new RestTpRequest {
						Success = res => { success(res); ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(res.ToJson())); },
						Error = error ?? this.ErrorHandler,
					 }), throwIfCancelRequested);
			}
			return _api.RestTp(success, error ?? this.ErrorHandler, throwIfCancelRequested, reportProgress);
		}

		/// <summary>
		/// GetMusouTop has no input, so the handler gets a request holding just Success and Error.
		/// </summary>
		public Func<GetMusouTopRequest, IEnumerator> GetMusouTopLogic { get; set; }
		public IEnumerator GetMusouTop(Action<GetMusouTopResponse> success)
			{ return GetMusouTop(success, null, null, null); }
		public IEnumerator GetMusouTop(Action<GetMusouTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			if (this.GetMusouTopLogic != null) {
				return RunWithCancellationToken(
					this.GetMusouTopLogic(new GetMusouTopRequest {
						Success = res => { success(res); ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(res.ToJson())); },
						Error = error ?? this.ErrorHandler,
					 }), throwIfCancelRequested);
			}
			return _api.GetMusouTop(success, error ?? this.ErrorHandler, throwIfCancelRequested, reportProgress);
		}

		/// <summary>
		/// Optional replacement for StartMusouQuest, used in the same way as the other Logic
		/// properties.
		/// </summary>
		public Func<StartMusouQuestRequest, IEnumerator> StartMusouQuestLogic { get; set; }
		/// <summary>
		/// Forwards musouType, deck, supportId and boostMode positionally to the full overload,
		/// with null error handler, cancellation check and progress reporter.
		/// </summary>
		public IEnumerator StartMusouQuest(Int32 musouType, Int32 deck, String supportId, Int32 boostMode, Action<StartMusouQuestResponse> success)
			{ return StartMusouQuest(musouType, deck, supportId, boostMode, success, null, null, null); }
	}
}
