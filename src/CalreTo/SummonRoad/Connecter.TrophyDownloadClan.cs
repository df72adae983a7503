// The methods of Connecter.TrophyDownloadClanVariant.cs that the game calls, built in this form (Connecter.TrophyDownloadClanVariant.cs is left out of the build; see src/Game.csproj).
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace CalreTo.SummonRoad
{
public partial class Connecter : ConnecterInterface, IResponseRaiser
{
	/// <summary>
	/// ブラックリストから削除.
	/// </summary>
	public IEnumerator RemoveBlacklistUser(long targetUserId, System.Action<RemoveBlacklistUserResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// RemoveBlacklistUser has only this full signature, so every caller must pass an error
		// handler argument explicitly. The Send call receives the RPC name "RemoveBlacklistUser",
		// a request whose TargetUserId holds the long targetUserId, and
		// RemoveBlacklistUserResponse.Parse, which turns the reply into the object given to
		// success. This method contains yield, so none of it runs until the caller first advances
		// the returned IEnumerator, for example through Unity's StartCoroutine. That includes
		// building the request.
		foreach (var step in Send("RemoveBlacklistUser", new ConnecterDummyServer.RemoveBlacklistUserRequest { TargetUserId = targetUserId }, RemoveBlacklistUserResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Each step Send produces is yielded back unchanged, so the outer coroutine pauses
			// exactly when Send pauses. If the caller stops enumerating early, foreach disposes
			// Send's enumerator too.
			yield return step;
		}
	}

	/// <summary>
	/// ユーザ保護獲得情報を取得
	/// </summary>
	public IEnumerator GetUserTrophyList(System.Action<GetUserTrophyListResponse> success)
	{
		// The short overload passes null for error, throwIfCancelRequested and reportProgress, so
		// errors go to ErrorHandler.
		return GetUserTrophyList(success, null, null, null);
	}
	/// <summary>
	/// ユーザ保護獲得情報を取得
	/// </summary>
	public IEnumerator GetUserTrophyList(System.Action<GetUserTrophyListResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// The request object is empty, so this call carries no arguments, only the RPC name
		// "GetUserTrophyList" and the parser for GetUserTrophyListResponse.
		foreach (var step in Send("GetUserTrophyList", new ConnecterDummyServer.GetUserTrophyListRequest {}, GetUserTrophyListResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Steps pass straight through, so the caller's coroutine ends only when Send's
			// sequence ends.
			yield return step;
		}
	}

	/// <summary>
	/// ユーザ保護獲得報酬を取得.
	/// </summary>
	public IEnumerator GetUserTrophyReward(int recordId, System.Action<GetUserTrophyRewardResponse> success)
	{
		// The short overload forwards recordId and uses ErrorHandler for errors.
		return GetUserTrophyReward(recordId, success, null, null, null);
	}
	/// <summary>
	/// ユーザ保護獲得報酬を取得.
	/// </summary>
	public IEnumerator GetUserTrophyReward(int recordId, System.Action<GetUserTrophyRewardResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// recordId is copied into the request's RecordId. Because this is an iterator, the value
		// is captured when the method is called, but the request is built only at the first
		// MoveNext.
		foreach (var step in Send("GetUserTrophyReward", new ConnecterDummyServer.GetUserTrophyRewardRequest { RecordId = recordId }, GetUserTrophyRewardResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Each yielded step comes from Send as is. This wrapper adds no waits or steps of its
			// own.
			yield return step;
		}
	}

	/// <summary>
	/// ユーザ引き継ぎコード発行.
	/// </summary>
	public IEnumerator GetUserChangeId(System.Action<GetUserChangeIdResponse> success)
	{
		// Passes null for error, throwIfCancelRequested and reportProgress. This overload is not
		// an iterator, so it calls the long overload at once and returns that iterator. The
		// request itself is still not built until enumeration starts.
		return GetUserChangeId(success, null, null, null);
	}
	/// <summary>
	/// ユーザ引き継ぎコード発行.
	/// </summary>
	public IEnumerator GetUserChangeId(System.Action<GetUserChangeIdResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// The empty GetUserChangeIdRequest means the RPC name and the GetUserChangeIdResponse
		// parser are all that identify this call.
		foreach (var step in Send("GetUserChangeId", new ConnecterDummyServer.GetUserChangeIdRequest {}, GetUserChangeIdResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Pass-through of Send's steps keeps the caller's coroutine in step with the request.
			yield return step;
		}
	}

	/// <summary>
	/// ユーザ引き継ぎパスコード設定.
	/// </summary>
	public IEnumerator SetUserChangePass(string pass, System.Action<SetUserChangePassResponse> success)
	{
		// The short overload forwards pass unchanged and reports errors through
		// ErrorHandler.
		return SetUserChangePass(pass, success, null, null, null);
	}
	/// <summary>
	/// ユーザ引き継ぎパスコード設定.
	/// </summary>
	public IEnumerator SetUserChangePass(string pass, System.Action<SetUserChangePassResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// pass goes into the request's Pass field exactly as given. No trimming or checking
		// happens here, so any validation of the passcode is outside this method.
		foreach (var step in Send("SetUserChangePass", new ConnecterDummyServer.SetUserChangePassRequest { Pass = pass }, SetUserChangePassResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Yields every step from Send so the caller can wait on the request from its own
			// coroutine.
			yield return step;
		}
	}

	/// <summary>
	/// ユーザ引き継ぎ実行.
	/// </summary>
	public IEnumerator DoUserChange(string changeId, string pass, string deviceinfo, System.Action<DoUserChangeResponse> success)
	{
		// The short overload forwards all three strings and uses ErrorHandler.
		return DoUserChange(changeId, pass, deviceinfo, success, null, null, null);
	}
	/// <summary>
	/// ユーザ引き継ぎ実行.
	/// </summary>
	public IEnumerator DoUserChange(string changeId, string pass, string deviceinfo, System.Action<DoUserChangeResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// The three strings map to ChangeId, Pass and Deviceinfo in that order. All three share
		// one type, so swapped arguments at a call site still compile, and the positional order is
		// the only guard.
		foreach (var step in Send("DoUserChange", new ConnecterDummyServer.DoUserChangeRequest { ChangeId = changeId, Pass = pass, Deviceinfo = deviceinfo }, DoUserChangeResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Send's steps are forwarded one by one. The success callback receives the parsed
			// DoUserChangeResponse from Send, not from this loop.
			yield return step;
		}
	}

	/// <summary>
	/// ダウンロードURLリストを取得.次回以降DLはGetFirstDownloadUrlListを使用のこと
	/// </summary>
	public IEnumerator GetDownloadUrlList(int clientVer, int resourceVer, int devicetype, System.Action<GetDownloadUrlListResponse> success)
	{
		// Forwards the three ints with null error, cancellation and progress callbacks, returning
		// the long overload's iterator directly.
		return GetDownloadUrlList(clientVer, resourceVer, devicetype, success, null, null, null);
	}
	/// <summary>
	/// ダウンロードURLリストを取得.次回以降DLはGetFirstDownloadUrlListを使用のこと
	/// </summary>
	public IEnumerator GetDownloadUrlList(int clientVer, int resourceVer, int devicetype, System.Action<GetDownloadUrlListResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// The three ints fill ClientVer, ResourceVer and Devicetype one to one. For example, (5,
		// 20, 1) yields a request with ClientVer=5, ResourceVer=20, Devicetype=1.
		// GetDownloadUrlList, GetDownloadUrlListEx and GetFirstDownloadUrlList all build this same
		// shape of request. They differ only in RPC name, request type and response parser.
		foreach (var step in Send("GetDownloadUrlList", new ConnecterDummyServer.GetDownloadUrlListRequest { ClientVer = clientVer, ResourceVer = resourceVer, Devicetype = devicetype }, GetDownloadUrlListResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Every step is handed back so a download screen can drive the request from its own
			// coroutine.
			yield return step;
		}
	}

	/// <summary>
	/// ダウンロードURLリストを取得EXでは、DLする量を減らせます.
	/// </summary>
	public IEnumerator GetDownloadUrlListEx(int clientVer, int resourceVer, int devicetype, System.Action<GetDownloadUrlListExResponse> success)
	{
		// Like the other short overloads, this one supplies null for the three optional callbacks
		// and is not itself deferred.
		return GetDownloadUrlListEx(clientVer, resourceVer, devicetype, success, null, null, null);
	}
	/// <summary>
	/// ダウンロードURLリストを取得EXでは、DLする量を減らせます.
	/// </summary>
	public IEnumerator GetDownloadUrlListEx(int clientVer, int resourceVer, int devicetype, System.Action<GetDownloadUrlListExResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// The request carries the same three fields as GetDownloadUrlList. Only the name
		// "GetDownloadUrlListEx" and the GetDownloadUrlListExResponse parser differ, so which
		// variant runs is decided entirely by which method the caller picks.
		foreach (var step in Send("GetDownloadUrlListEx", new ConnecterDummyServer.GetDownloadUrlListExRequest { ClientVer = clientVer, ResourceVer = resourceVer, Devicetype = devicetype }, GetDownloadUrlListExResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Forwarding Send's steps unchanged keeps progress and cancellation handling inside
			// Send.
			yield return step;
		}
	}

	/// <summary>
	/// ダウンロードURLリストを取得.サーバーよりも先にクライアントから使われることを想定
	/// </summary>
	public IEnumerator GetFirstDownloadUrlList(int clientVer, int resourceVer, int devicetype, System.Action<GetFirstDownloadUrlListResponse> success)
	{
		// The short overload forwards the version and device values and uses ErrorHandler.
		return GetFirstDownloadUrlList(clientVer, resourceVer, devicetype, success, null, null, null);
	}
	/// <summary>
	/// ダウンロードURLリストを取得.サーバーよりも先にクライアントから使われることを想定
	/// </summary>
	public IEnumerator GetFirstDownloadUrlList(int clientVer, int resourceVer, int devicetype, System.Action<GetFirstDownloadUrlListResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// Same field mapping as the other two URL-list calls, sent under the name
		// "GetFirstDownloadUrlList" and parsed into GetFirstDownloadUrlListResponse.
		foreach (var step in Send("GetFirstDownloadUrlList", new ConnecterDummyServer.GetFirstDownloadUrlListRequest { ClientVer = clientVer, ResourceVer = resourceVer, Devicetype = devicetype }, GetFirstDownloadUrlListResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Steps from Send are yielded as is.
			yield return step;
		}
	}

	/// <summary>
	/// 団結を作る.
	/// </summary>
	public IEnumerator CreateClan(string name, string summary, int styleId, int limit, System.Action<CreateClanResponse> success)
	{
		// Forwards name, summary, styleId and limit in order with null callbacks, returning the
		// long overload's iterator.
		return CreateClan(name, summary, styleId, limit, success, null, null, null);
	}
	/// <summary>
	/// 団結を作る.
	/// </summary>
	public IEnumerator CreateClan(string name, string summary, int styleId, int limit, System.Action<CreateClanResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// name, summary, styleId and limit become Name, Summary, StyleId and Limit. Both string
		// parameters come first, so swapping name and summary would not be caught by the compiler.
		foreach (var step in Send("CreateClan", new ConnecterDummyServer.CreateClanRequest { Name = name, Summary = summary, StyleId = styleId, Limit = limit }, CreateClanResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Each Send step is yielded so the caller waits until clan creation finishes.
			yield return step;
		}
	}

	/// <summary>
	/// 団結情報を取得.
	/// </summary>
	public IEnumerator GetClan(System.Action<GetClanResponse> success)
	{
		// Calls the long overload immediately with null for error, throwIfCancelRequested and
		// reportProgress.
		return GetClan(success, null, null, null);
	}
	/// <summary>
	/// 団結情報を取得.
	/// </summary>
	public IEnumerator GetClan(System.Action<GetClanResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// GetClan sends an empty request. GetClanInfo below returns the same kind of clan
		// information but names the clan through a clanId.
		foreach (var step in Send("GetClan", new ConnecterDummyServer.GetClanRequest {}, GetClanResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Send's steps are forwarded without change.
			yield return step;
		}
	}

	/// <summary>
	/// 団結情報を取得.
	/// </summary>
	public IEnumerator GetClanInfo(long clanId, System.Action<GetClanInfoResponse> success)
	{
		// The short overload forwards clanId and uses ErrorHandler.
		return GetClanInfo(clanId, success, null, null, null);
	}
	/// <summary>
	/// 団結情報を取得.
	/// </summary>
	public IEnumerator GetClanInfo(long clanId, System.Action<GetClanInfoResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// clanId is a long here and is copied into the request's ClanId.
		foreach (var step in Send("GetClanInfo", new ConnecterDummyServer.GetClanInfoRequest { ClanId = clanId }, GetClanInfoResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// The caller's coroutine advances exactly as Send does.
			yield return step;
		}
	}
	/// <summary>
	/// 団結基本情報を取得.
	/// </summary>
	public IEnumerator GetClanBase(System.Action<GetClanBaseResponse> success)
	{
		// The short overload takes no request arguments; errors go to ErrorHandler.
		return GetClanBase(success, null, null, null);
	}
	/// <summary>
	/// 団結基本情報を取得.
	/// </summary>
	public IEnumerator GetClanBase(System.Action<GetClanBaseResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// Empty request: only the RPC name "GetClanBase" and the GetClanBaseResponse parser
		// distinguish this call.
		foreach (var step in Send("GetClanBase", new ConnecterDummyServer.GetClanBaseRequest {}, GetClanBaseResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Pass-through of Send's steps.
			yield return step;
		}
	}

	/// <summary>
	/// 団結装備情報を取得.
	/// </summary>
	public IEnumerator GetClanEquip(System.Action<GetClanEquipResponse> success)
	{
		// The short overload takes no request arguments; errors go to ErrorHandler.
		return GetClanEquip(success, null, null, null);
	}
	/// <summary>
	/// 団結装備情報を取得.
	/// </summary>
	public IEnumerator GetClanEquip(System.Action<GetClanEquipResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// Empty request sent under "GetClanEquip". The reply is parsed into GetClanEquipResponse
		// before success sees it.
		foreach (var step in Send("GetClanEquip", new ConnecterDummyServer.GetClanEquipRequest {}, GetClanEquipResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Each step is handed back unchanged.
			yield return step;
		}
	}

	/// <summary>
	/// 団結強化装備への投資.
	/// </summary>
	public IEnumerator ContributionClanEquip(int equipId, int value, System.Action<ContributionClanEquipResponse> success)
	{
		// Forwards equipId and value in that order with null callbacks.
		return ContributionClanEquip(equipId, value, success, null, null, null);
	}
	/// <summary>
	/// 団結強化装備への投資.
	/// </summary>
	public IEnumerator ContributionClanEquip(int equipId, int value, System.Action<ContributionClanEquipResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// equipId and value become EquipId and Value. Both are ints, so a swapped call still
		// compiles and would send the amount as the equipment id.
		foreach (var step in Send("ContributionClanEquip", new ConnecterDummyServer.ContributionClanEquipRequest { EquipId = equipId, Value = value }, ContributionClanEquipResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Steps from Send are yielded, so the contribution's result reaches success only after
			// the caller has run this sequence to the end.
			yield return step;
		}
	}

	/// <summary>
	/// 団結名を更新
	/// </summary>
	public IEnumerator UpdateClanName(string clanName, System.Action<UpdateClanNameResponse> success)
	{
		// The short overload forwards clanName and uses ErrorHandler.
		return UpdateClanName(clanName, success, null, null, null);
	}
	/// <summary>
	/// 団結名を更新
	/// </summary>
	public IEnumerator UpdateClanName(string clanName, System.Action<UpdateClanNameResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// clanName is copied into ClanName. The four UpdateClan* text and number setters below
		// share this single-field request shape.
		foreach (var step in Send("UpdateClanName", new ConnecterDummyServer.UpdateClanNameRequest { ClanName = clanName }, UpdateClanNameResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Send's steps pass straight through.
			yield return step;
		}
	}

	/// <summary>
	/// 団結ヒトコトを更新
	/// </summary>
	public IEnumerator UpdateClanProfile(string clanProfile, System.Action<UpdateClanProfileResponse> success)
	{
		// The short overload forwards clanProfile and uses ErrorHandler.
		return UpdateClanProfile(clanProfile, success, null, null, null);
	}
	/// <summary>
	/// 団結ヒトコトを更新
	/// </summary>
	public IEnumerator UpdateClanProfile(string clanProfile, System.Action<UpdateClanProfileResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// clanProfile becomes the request's ClanProfile, sent under "UpdateClanProfile".
		foreach (var step in Send("UpdateClanProfile", new ConnecterDummyServer.UpdateClanProfileRequest { ClanProfile = clanProfile }, UpdateClanProfileResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Each step is yielded back to the caller's coroutine.
			yield return step;
		}
	}

	/// <summary>
	/// 団結メモを更新
	/// </summary>
	public IEnumerator UpdateClanMemo(string clanMemo, System.Action<UpdateClanMemoResponse> success)
	{
		// The short overload forwards clanMemo and uses ErrorHandler.
		return UpdateClanMemo(clanMemo, success, null, null, null);
	}
	/// <summary>
	/// 団結メモを更新
	/// </summary>
	public IEnumerator UpdateClanMemo(string clanMemo, System.Action<UpdateClanMemoResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// clanMemo becomes ClanMemo. Like the other single-string updates, the value is sent as
		// given.
		foreach (var step in Send("UpdateClanMemo", new ConnecterDummyServer.UpdateClanMemoRequest { ClanMemo = clanMemo }, UpdateClanMemoResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Pass-through of Send's steps.
			yield return step;
		}
	}

	/// <summary>
	/// 団結方針を更新
	/// </summary>
	public IEnumerator UpdateClanPlan(int plan, System.Action<UpdateClanPlanResponse> success)
	{
		// The short overload forwards plan and uses ErrorHandler.
		return UpdateClanPlan(plan, success, null, null, null);
	}
	/// <summary>
	/// 団結方針を更新
	/// </summary>
	public IEnumerator UpdateClanPlan(int plan, System.Action<UpdateClanPlanResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// The int plan is copied into Plan. Its allowed values are not checked here.
		foreach (var step in Send("UpdateClanPlan", new ConnecterDummyServer.UpdateClanPlanRequest { Plan = plan }, UpdateClanPlanResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Yields each Send step unchanged.
			yield return step;
		}
	}

	/// <summary>
	/// 団結加入数を増加.
	/// </summary>
	public IEnumerator UpdateClanAddLimit(int addLimit, System.Action<UpdateClanAddLimitResponse> success)
	{
		// The short overload forwards addLimit and uses ErrorHandler.
		return UpdateClanAddLimit(addLimit, success, null, null, null);
	}
	/// <summary>
	/// 団結加入数を増加.
	/// </summary>
	public IEnumerator UpdateClanAddLimit(int addLimit, System.Action<UpdateClanAddLimitResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// addLimit becomes AddLimit. Whatever amount the caller passes is sent as is.
		foreach (var step in Send("UpdateClanAddLimit", new ConnecterDummyServer.UpdateClanAddLimitRequest { AddLimit = addLimit }, UpdateClanAddLimitResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Send's steps are forwarded one for one.
			yield return step;
		}
	}

	/// <summary>
	/// 団結対戦の戦闘スケジュールを更新
	/// </summary>
	public IEnumerator UpdateClanBattleSchedule(int schedule, System.Action<UpdateClanBattleScheduleResponse> success)
	{
		// The short overload forwards schedule and uses ErrorHandler.
		return UpdateClanBattleSchedule(schedule, success, null, null, null);
	}
	/// <summary>
	/// 団結対戦の戦闘スケジュールを更新
	/// </summary>
	public IEnumerator UpdateClanBattleSchedule(int schedule, System.Action<UpdateClanBattleScheduleResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// schedule becomes Schedule in a request sent under "UpdateClanBattleSchedule".
		foreach (var step in Send("UpdateClanBattleSchedule", new ConnecterDummyServer.UpdateClanBattleScheduleRequest { Schedule = schedule }, UpdateClanBattleScheduleResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Every step is handed back to the caller.
			yield return step;
		}
	}

	/// <summary>
	/// 団結メンバー一覧を取得.
	/// </summary>
	public IEnumerator GetClanMember(System.Action<GetClanMemberResponse> success)
	{
		// The short overload takes no request arguments; errors go to ErrorHandler.
		return GetClanMember(success, null, null, null);
	}
	/// <summary>
	/// 団結メンバー一覧を取得.
	/// </summary>
	public IEnumerator GetClanMember(System.Action<GetClanMemberResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// Empty request. GetOtherClanMember below asks for the member list of a clan named by
		// targetClanId instead.
		foreach (var step in Send("GetClanMember", new ConnecterDummyServer.GetClanMemberRequest {}, GetClanMemberResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Steps pass through unchanged.
			yield return step;
		}
	}

	/// <summary>
	/// 他団結メンバー一覧情報を取得.
	/// </summary>
	public IEnumerator GetOtherClanMember(long targetClanId, System.Action<GetOtherClanMemberResponse> success)
	{
		// The short overload forwards targetClanId and uses ErrorHandler.
		return GetOtherClanMember(targetClanId, success, null, null, null);
	}
	/// <summary>
	/// 他団結メンバー一覧情報を取得.
	/// </summary>
	public IEnumerator GetOtherClanMember(long targetClanId, System.Action<GetOtherClanMemberResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// targetClanId, a long, becomes the request's TargetClanId.
		foreach (var step in Send("GetOtherClanMember", new ConnecterDummyServer.GetOtherClanMemberRequest { TargetClanId = targetClanId }, GetOtherClanMemberResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// The caller drives this request through the yielded steps.
			yield return step;
		}
	}

	/// <summary>
	/// 団結メンバーの団結での地位を変更.
	/// </summary>
	public IEnumerator UpdateClanMemberJob(string targetUserId, int job, System.Action<UpdateClanMemberJobResponse> success)
	{
		// Forwards targetUserId and job with null callbacks, returning the long overload's
		// iterator directly.
		return UpdateClanMemberJob(targetUserId, job, success, null, null, null);
	}
	/// <summary>
	/// 団結メンバーの団結での地位を変更.
	/// </summary>
	public IEnumerator UpdateClanMemberJob(string targetUserId, int job, System.Action<UpdateClanMemberJobResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// targetUserId is a string in this request, while RemoveBlacklistUser sends it as a long.
		// Callers must therefore pass the id in the form each method's signature asks for. job
		// becomes Job.
		foreach (var step in Send("UpdateClanMemberJob", new ConnecterDummyServer.UpdateClanMemberJobRequest { TargetUserId = targetUserId, Job = job }, UpdateClanMemberJobResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Each Send step is yielded unchanged.
			yield return step;
		}
	}

	/// <summary>
	/// 団結スカウト一覧を取得.
	/// </summary>
	public IEnumerator GetRecruitClanList(string clanName, int plan, int addLimit, int isFree, System.Action<GetRecruitClanListResponse> success)
	{
		// Forwards clanName, plan, addLimit and isFree in order with null callbacks.
		return GetRecruitClanList(clanName, plan, addLimit, isFree, success, null, null, null);
	}
	/// <summary>
	/// 団結スカウト一覧を取得.
	/// </summary>
	public IEnumerator GetRecruitClanList(string clanName, int plan, int addLimit, int isFree, System.Action<GetRecruitClanListResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// The four search values fill ClanName, Plan, AddLimit and IsFree. isFree is an int, not a
		// bool, and is sent as given. Because plan, addLimit and isFree are all ints, their order
		// at the call site matters.
		foreach (var step in Send("GetRecruitClanList", new ConnecterDummyServer.GetRecruitClanListRequest { ClanName = clanName, Plan = plan, AddLimit = addLimit, IsFree = isFree }, GetRecruitClanListResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Steps pass straight through to the caller.
			yield return step;
		}
	}
	/// <summary>
	/// 団結に入るのを希望する.
	/// </summary>
	public IEnumerator AddRecruitUser(string clanId, int plan, System.Action<AddRecruitUserResponse> success)
	{
		// Forwards the string clanId and plan with null for error, throwIfCancelRequested and
		// reportProgress.
		return AddRecruitUser(clanId, plan, success, null, null, null);
	}
	/// <summary>
	/// 団結に入るのを希望する.
	/// </summary>
	public IEnumerator AddRecruitUser(string clanId, int plan, System.Action<AddRecruitUserResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// clanId here is a string, while GetClanInfo takes it as a long. The value is copied into
		// ClanId alongside Plan.
		foreach (var step in Send("AddRecruitUser", new ConnecterDummyServer.AddRecruitUserRequest { ClanId = clanId, Plan = plan }, AddRecruitUserResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Yields every step Send produces.
			yield return step;
		}
	}
	/// <summary>
	/// 団結に入るのを希望しているリストを取得.
	/// </summary>
	public IEnumerator GetRecruitUserList(System.Action<GetRecruitUserListResponse> success)
	{
		// The short overload takes no request arguments; errors go to ErrorHandler.
		return GetRecruitUserList(success, null, null, null);
	}
	/// <summary>
	/// 団結に入るのを希望しているリストを取得.
	/// </summary>
	public IEnumerator GetRecruitUserList(System.Action<GetRecruitUserListResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// Empty request sent under "GetRecruitUserList", parsed into GetRecruitUserListResponse.
		foreach (var step in Send("GetRecruitUserList", new ConnecterDummyServer.GetRecruitUserListRequest {}, GetRecruitUserListResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Pass-through of Send's steps.
			yield return step;
		}
	}
	/// <summary>
	/// スカウト回答してリストから削除する.
	/// </summary>
	public IEnumerator AnswerRecruit(string targetUserId, int answer, System.Action<AnswerRecruitResponse> success)
	{
		// Forwards targetUserId and answer with null callbacks, calling the long overload right
		// away.
		return AnswerRecruit(targetUserId, answer, success, null, null, null);
	}
	/// <summary>
	/// スカウト回答してリストから削除する.
	/// </summary>
	public IEnumerator AnswerRecruit(string targetUserId, int answer, System.Action<AnswerRecruitResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// targetUserId and answer become TargetUserId and Answer. The int answer is sent without
		// any check of its value.
		foreach (var step in Send("AnswerRecruit", new ConnecterDummyServer.AnswerRecruitRequest { TargetUserId = targetUserId, Answer = answer }, AnswerRecruitResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Each step is yielded unchanged.
			yield return step;
		}
	}
	/// <summary>
	/// ユーザにスカウトを送る.
	/// </summary>
	public IEnumerator AddScoutUser(int plan, System.Action<AddScoutUserResponse> success)
	{
		// The short overload forwards plan and uses ErrorHandler.
		return AddScoutUser(plan, success, null, null, null);
	}
	/// <summary>
	/// ユーザにスカウトを送る.
	/// </summary>
	public IEnumerator AddScoutUser(int plan, System.Action<AddScoutUserResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// plan is the only field of the request. Its value is passed through as is.
		foreach (var step in Send("AddScoutUser", new ConnecterDummyServer.AddScoutUserRequest { Plan = plan }, AddScoutUserResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Send's steps are forwarded to the caller.
			yield return step;
		}
	}
	/// <summary>
	/// スカウトリストを取得.
	/// </summary>
	public IEnumerator GetScoutUserList(int plan, System.Action<GetScoutUserListResponse> success)
	{
		// The short overload forwards plan and uses ErrorHandler.
		return GetScoutUserList(plan, success, null, null, null);
	}
	/// <summary>
	/// スカウトリストを取得.
	/// </summary>
	public IEnumerator GetScoutUserList(int plan, System.Action<GetScoutUserListResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// plan becomes Plan in a request sent under "GetScoutUserList".
		foreach (var step in Send("GetScoutUserList", new ConnecterDummyServer.GetScoutUserListRequest { Plan = plan }, GetScoutUserListResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Every step passes through, so the list reaches success only through Send.
			yield return step;
		}
	}

	/// <summary>
	/// ユーザにスカウトを送る.
	/// </summary>
	public IEnumerator DoScoutUser(string targetUserId, System.Action<DoScoutUserResponse> success)
	{
		// The short overload forwards targetUserId and uses ErrorHandler.
		return DoScoutUser(targetUserId, success, null, null, null);
	}
	/// <summary>
	/// ユーザにスカウトを送る.
	/// </summary>
	public IEnumerator DoScoutUser(string targetUserId, System.Action<DoScoutUserResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// The string targetUserId becomes TargetUserId in a request sent under "DoScoutUser".
		foreach (var step in Send("DoScoutUser", new ConnecterDummyServer.DoScoutUserRequest { TargetUserId = targetUserId }, DoScoutUserResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Steps from Send are yielded unchanged.
			yield return step;
		}
	}

	/// <summary>
	/// クランスカウト獲得リストを取得.
	/// </summary>
	public IEnumerator GetScoutClanList(System.Action<GetScoutClanListResponse> success)
	{
		// The short overload takes no request arguments; errors go to ErrorHandler.
		return GetScoutClanList(success, null, null, null);
	}
	/// <summary>
	/// クランスカウト獲得リストを取得.
	/// </summary>
	public IEnumerator GetScoutClanList(System.Action<GetScoutClanListResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null)
	{
		// Empty request. The RPC name and the GetScoutClanListResponse parser are all that define
		// this call.
		foreach (var step in Send("GetScoutClanList", new ConnecterDummyServer.GetScoutClanListRequest {}, GetScoutClanListResponse.Parse, success, error, throwIfCancelRequested, reportProgress)) {
			// Pass-through of Send's steps.
			yield return step;
		}
	}

	/// <summary>
	/// ユーザにスカウトを回答する.
	/// </summary>
	public IEnumerator AnswerScout(string clanId, int answer, System.Action<AnswerScoutResponse> success)
	{
		// Forwards clanId and answer with null for error, throwIfCancelRequested and
		// reportProgress. It returns the iterator of the longer overload that takes those
		// callbacks. Since this method is not an iterator, that call happens immediately rather
		// than on first enumeration.
		return AnswerScout(clanId, answer, success, null, null, null);
	}
}
}
