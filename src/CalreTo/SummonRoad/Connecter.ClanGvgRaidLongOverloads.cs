/*
 * Each method here starts one server call. It builds the typed request of the route from its
 * arguments, hands it with the matching Parse function to Send, and yields every step Send yields,
 * so the caller's coroutine drives the transfer. Being iterators, these methods send nothing until
 * the returned enumerator is first advanced. Send turns the request into JSON through its ToString
 * and posts it. It then either reports a failure to the error handler (ErrorHandler when error is
 * null) or passes the reply to ParseResponse with the parser and success callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// The long overloads (data..., success, error, throwIfCancelRequested, reportProgress) that the
	/// short overloads of Connecter.ClanGvgRaidShortOverloads.cs and Connecter.TrophyDownloadClan.cs (AnswerScout) forward to, and
	/// GetInitialUnits. Sent like the other parts through Send (Connecter.Transport.cs).
	/// </summary>
	public partial class Connecter
	{
		/// <summary>
		/// clanId and answer are copied into the request unchanged. The optional cancel check and
		/// progress callback default to null and are passed through Send to PostApi as they are.
		/// </summary>
		public IEnumerator AnswerScout(string clanId, int answer, Action<AnswerScoutResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// Send is itself lazy, so looping over it and yielding each step both starts the post
			// and lets the caller wait across frames. Returning Send directly would not fit,
			// because Send returns IEnumerable and this method must return IEnumerator.
			foreach (var step in Send("AnswerScout", new ConnecterDummyServer.AnswerScoutRequest { ClanId = clanId, Answer = answer }, AnswerScoutResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		/// <summary>
		/// Unlike its neighbours, this overload names its callbacks onComplete, onError, onCancel
		/// and progress. They sit in the same positions and are passed to Send in the same order.
		/// </summary>
		public IEnumerator RemoveClanMember(string member_data_id, int remove_type, Action<RemoveClanMemberResponse> onComplete, RpcoderErrorHandler onError, Action onCancel = null, Action<float> progress = null)
		{
			// member_data_id is stored as TargetUserId and remove_type as ForceFlag, so the
			// request fields do not follow the parameter names here.
			foreach (var step in Send("RemoveClanMember", new ConnecterDummyServer.RemoveClanMemberRequest { TargetUserId = member_data_id, ForceFlag = remove_type }, RemoveClanMemberResponse.Parse, onComplete, onError, onCancel, progress)) {
				yield return step;
			}
		}

		public IEnumerator UpdateClanCp(string clanId, int addCp, Action<UpdateClanCpResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			foreach (var step in Send("UpdateClanCp", new ConnecterDummyServer.UpdateClanCpRequest { ClanId = clanId, AddCp = addCp }, UpdateClanCpResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		/// <summary>
		/// Both counters are copied unchanged into AddWin and AddLose.
		/// </summary>
		public IEnumerator UpdateClanWinlose(string clanId, int addWin, int addLose, Action<UpdateClanWinloseResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			foreach (var step in Send("UpdateClanWinlose", new ConnecterDummyServer.UpdateClanWinloseRequest { ClanId = clanId, AddWin = addWin, AddLose = addLose }, UpdateClanWinloseResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		/// <summary>
		/// chatId, an Int64, is the only argument. GetGvgSupportAnswer takes the same id plus a
		/// date string.
		/// </summary>
		public IEnumerator AnswerForGvgSupport(Int64 chatId, Action<AnswerForGvgSupportResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			foreach (var step in Send("AnswerForGvgSupport", new ConnecterDummyServer.AnswerForGvgSupportRequest { ChatId = chatId }, AnswerForGvgSupportResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		/// <summary>
		/// lastCheckDate is a String copied as it is; no formatting or checking of the date happens
		/// here.
		/// </summary>
		public IEnumerator GetGvgSupportAnswer(Int64 chatId, String lastCheckDate, Action<GetGvgSupportAnswerResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			foreach (var step in Send("GetGvgSupportAnswer", new ConnecterDummyServer.GetGvgSupportAnswerRequest { ChatId = chatId, LastCheckDate = lastCheckDate }, GetGvgSupportAnswerResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		/// <summary>
		/// Routes with no arguments still send a request object, whose ToString supplies the JSON
		/// that Send parses. A text that is not JSON ends the call with a PARSE_ERROR report before
		/// anything is posted.
		/// </summary>
		public IEnumerator GetGvgTodaySchedule(Action<GetGvgTodayScheduleResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			foreach (var step in Send("GetGvgTodaySchedule", new ConnecterDummyServer.GetGvgTodayScheduleRequest {}, GetGvgTodayScheduleResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		/// <summary>
		/// deckId goes out as DeckId; nothing here checks it against any deck list.
		/// </summary>
		public IEnumerator SetGvgDeck(Int32 deckId, Action<SetGvgDeckResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			foreach (var step in Send("SetGvgDeck", new ConnecterDummyServer.SetGvgDeckRequest { DeckId = deckId }, SetGvgDeckResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		/// <summary>
		/// The message string is stored as given, null included. How it ends up in the JSON rests
		/// on the request's ToString.
		/// </summary>
		public IEnumerator SetGvgMessage(String gvgMessage, Action<SetGvgMessageResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			foreach (var step in Send("SetGvgMessage", new ConnecterDummyServer.SetGvgMessageRequest { GvgMessage = gvgMessage }, SetGvgMessageResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		public IEnumerator GetWorldCity(Action<GetWorldCityResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			foreach (var step in Send("GetWorldCity", new ConnecterDummyServer.GetWorldCityRequest {}, GetWorldCityResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		public IEnumerator GetWorldArea(Int32 worldCityId, Action<GetWorldAreaResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			foreach (var step in Send("GetWorldArea", new ConnecterDummyServer.GetWorldAreaRequest { WorldCityId = worldCityId }, GetWorldAreaResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		public IEnumerator GetWorldQuest(Int32 worldAreaId, Action<GetWorldQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			foreach (var step in Send("GetWorldQuest", new ConnecterDummyServer.GetWorldQuestRequest { WorldAreaId = worldAreaId }, GetWorldQuestResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		public IEnumerator GetDailyQuestTop(Action<GetDailyQuestTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			foreach (var step in Send("GetDailyQuestTop", new ConnecterDummyServer.GetDailyQuestTopRequest {}, GetDailyQuestTopResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		public IEnumerator GetStoryEventTop(Int32 questlistEventId, Action<GetStoryEventTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			foreach (var step in Send("GetStoryEventTop", new ConnecterDummyServer.GetStoryEventTopRequest { QuestlistEventId = questlistEventId }, GetStoryEventTopResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		/// <summary>
		/// isReload is an Int32, not a bool, and is forwarded unchanged.
		/// </summary>
		public IEnumerator GetRaidTop(Int32 isReload, Action<GetRaidTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			foreach (var step in Send("GetRaidTop", new ConnecterDummyServer.GetRaidTopRequest { IsReload = isReload }, GetRaidTopResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		public IEnumerator GetRaidPrologue(Action<GetRaidPrologueResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			foreach (var step in Send("GetRaidPrologue", new ConnecterDummyServer.GetRaidPrologueRequest {}, GetRaidPrologueResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		/// <summary>
		/// All six arguments map one to one onto the request properties of the same name; supportId
		/// is the only string among them.
		/// </summary>
		public IEnumerator StartRaidQuest(Int32 raidId, Int64 ownerUserId, Int32 bossSeqId, Int32 deck, String supportId, Int32 boostMode, Action<StartRaidQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			foreach (var step in Send("StartRaidQuest", new ConnecterDummyServer.StartRaidQuestRequest { RaidId = raidId, OwnerUserId = ownerUserId, BossSeqId = bossSeqId, Deck = deck, SupportId = supportId, BoostMode = boostMode }, StartRaidQuestResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		/// <summary>
		/// The seven Int32 values are copied in order into the request. No range or sign check is
		/// made here, so any Int32 reaches the server.
		/// </summary>
		public IEnumerator ClearRaidQuest(Int32 clearTime, Int32 numKilledGoblin, Int32 numKilledSkeleton, Int32 numKilledArmor, Int32 numKilledByKill, Int32 numSkillChainMax, Int32 damage, Action<ClearRaidQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			foreach (var step in Send("ClearRaidQuest", new ConnecterDummyServer.ClearRaidQuestRequest { ClearTime = clearTime, NumKilledGoblin = numKilledGoblin, NumKilledSkeleton = numKilledSkeleton, NumKilledArmor = numKilledArmor, NumKilledByKill = numKilledByKill, NumSkillChainMax = numSkillChainMax, Damage = damage }, ClearRaidQuestResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		public IEnumerator SendHelpForRaid(Int32 isOnlyClan, Action<SendHelpForRaidResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			foreach (var step in Send("SendHelpForRaid", new ConnecterDummyServer.SendHelpForRaidRequest { IsOnlyClan = isOnlyClan }, SendHelpForRaidResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		/// <summary>
		/// raidId, ownerUserId and bossSeqId are the same trio StartRaidQuest takes, and they are
		/// stored under the same property names.
		/// </summary>
		public IEnumerator UpdateRaidResult(Int32 raidId, Int64 ownerUserId, Int32 bossSeqId, Action<UpdateRaidResultResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			foreach (var step in Send("UpdateRaidResult", new ConnecterDummyServer.UpdateRaidResultRequest { RaidId = raidId, OwnerUserId = ownerUserId, BossSeqId = bossSeqId }, UpdateRaidResultResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		/// <summary>
		/// Send posts once, with no retry loop of its own, unlike DoRequest, which repeats the post
		/// up to maximumRetryCount times. A failed transfer goes to OnWwwError with the TIMEOUT
		/// code.
		/// </summary>
		public IEnumerator RestTp(Action<RestTpResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			foreach (var step in Send("RestTp", new ConnecterDummyServer.RestTpRequest {}, RestTpResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		public IEnumerator GetMusouTop(Action<GetMusouTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			foreach (var step in Send("GetMusouTop", new ConnecterDummyServer.GetMusouTopRequest {}, GetMusouTopResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}

		/// <summary>
		/// チュートリアル終了時の初期ユニット・ショップ・次のチュートリアル情報を取得
		/// </summary>
		public IEnumerator GetInitialUnits(Action<GetInitialUnitsResponse> success)
		{
			// The short overload returns the long one's enumerator without wrapping it. Its null
			// error makes Send fall back to ErrorHandler, and the null cancel check and progress
			// callback are passed on as null.
			return GetInitialUnits(success, null, null, null);
		}

		public IEnumerator GetInitialUnits(Action<GetInitialUnitsResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// The request is the string "{}" rather than a request object. Send sees that it is no
			// JsonData, parses its ToString, and posts an empty JSON object.
			foreach (var step in Send("GetInitialUnits", "{}", GetInitialUnitsResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
				yield return step;
			}
		}
	}
}
