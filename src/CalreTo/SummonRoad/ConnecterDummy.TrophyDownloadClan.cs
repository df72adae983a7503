/*
 * Each server call is answered locally from canned data rather than over a connection, and each
 * call comes in two overloads with the same shape. Every full overload is an iterator. It asks
 * HandleError whether to stop, fetches a positional ArrayList from GetDummySuccess keyed by the
 * call's name, casts each element into a field of the response object, hands that object to the
 * success callback, and yields null once. Each short overload only forwards to the full one with
 * null for the error handler, cancellation check and progress reporter. The element order in each
 * canned list is therefore part of the contract.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using Ionic.Zlib;
using Ionic.Zip;
using LitJson.CalreTo;

namespace CalreTo.SummonRoad
{
		public partial class ConnecterDummy : ConnecterInterface
		{
			/// <summary>
			/// Because the body contains yield, nothing here runs when the method is called;
			/// HandleError, the data lookup and the success callback all run during the caller's
			/// first MoveNext on the returned enumerator.
			/// </summary>
			public IEnumerator GetBlacklistUserList(Action<GetBlacklistUserListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				// HandleError decides whether a response is produced at all. When it returns true,
				// no ArrayList is fetched and success is never invoked, but the enumerator still
				// yields once, so the caller sees the same single step either way.
				if(!HandleError(error)){
					// The result is read purely by index, so the canned entry for this name must
					// hold the user list at position 0. An empty ArrayList makes the indexer throw
					// ArgumentOutOfRangeException before success is reached.
					ArrayList ret = GetDummySuccess("GetBlacklistUserList");
					// Success is called synchronously inside the first MoveNext and before the
					// yield, so the callback has already run by the time the caller gets control
					// back. A null success delegate throws NullReferenceException here.
					success(new GetBlacklistUserListResponse{
						UserList = (List<UserListContainer>)ret[0],
					});
				}
				// This single yield gives the enumerator exactly one step: the first MoveNext
				// returns true with Current null, and the second returns false.
				yield return null;
			}
			/// <summary>
			/// This overload has no yield of its own, so it returns the enumerator from the full
			/// overload immediately. The null error handler is what HandleError receives on this
			/// path.
			/// </summary>
			public IEnumerator AddBlacklistUser(long targetUserId, Action<AddBlacklistUserResponse> success){
				return AddBlacklistUser(targetUserId, success, null, null, null);
			}
			/// <summary>
			/// Two positional elements are expected: the boxed result code at 0 and the user list
			/// at 1. Swapping them in the canned data causes an InvalidCastException on the first
			/// cast.
			/// </summary>
			public IEnumerator AddBlacklistUser(long targetUserId, Action<AddBlacklistUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("AddBlacklistUser");
					// Casting object to int is an unbox, so the element must be a boxed int
					// exactly. A boxed long or short holding 0 throws InvalidCastException, and a
					// null element throws NullReferenceException.
					success(new AddBlacklistUserResponse{
						Rescode = (int)ret[0],
						UserList = (List<UserListContainer>)ret[1],
					});
				}
				yield return null;
			}
			/// <summary>
			/// Forwards to the full overload below with null error, cancellation and progress
			/// arguments.
			/// </summary>
			public IEnumerator RemoveBlacklistUser(long targetUserId, Action<RemoveBlacklistUserResponse> success){
				return RemoveBlacklistUser(targetUserId, success, null, null, null);
			}
			/// <summary>
			/// Uses the same two-element layout as AddBlacklistUser, with the code at 0 and the
			/// list at 1, so one canned shape can serve both calls.
			/// </summary>
			public IEnumerator RemoveBlacklistUser(long targetUserId, Action<RemoveBlacklistUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("RemoveBlacklistUser");
					success(new RemoveBlacklistUserResponse{
						Rescode = (int)ret[0],
						UserList = (List<UserListContainer>)ret[1],
					});
				}
				yield return null;
			}
			/// <summary>
			/// Forwards with null error, cancellation and progress arguments; the work is deferred
			/// until the enumerator is advanced.
			/// </summary>
			public IEnumerator GetUserTrophyList(Action<GetUserTrophyListResponse> success){
				return GetUserTrophyList(success, null, null, null);
			}
			/// <summary>
			/// Expects a single-element list whose element 0 is a List&lt;UserTrophyContainer&gt;.
			/// A reference cast of a null element succeeds and leaves TrophyList null.
			/// </summary>
			public IEnumerator GetUserTrophyList(Action<GetUserTrophyListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("GetUserTrophyList");
					success(new GetUserTrophyListResponse{
						TrophyList = (List<UserTrophyContainer>)ret[0],
					});
				}
				yield return null;
			}
			/// <summary>
			/// Forwards recordId unchanged and passes null for the error handler, cancellation
			/// check and progress reporter.
			/// </summary>
			public IEnumerator GetUserTrophyReward(int recordId, Action<GetUserTrophyRewardResponse> success){
				return GetUserTrophyReward(recordId, success, null, null, null);
			}
			/// <summary>
			/// Expects three elements in the order code, name, list. For example, a canned entry of
			/// { 0, "x", new List&lt;UserTrophyContainer&gt;() } fills Rescode 0, RewardName "x"
			/// and an empty TrophyList.
			/// </summary>
			public IEnumerator GetUserTrophyReward(int recordId, Action<GetUserTrophyRewardResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("GetUserTrophyReward");
					// The string cast at index 1 accepts null and yields a null RewardName. A null
					// at index 0 fails instead, because unboxing null to int throws
					// NullReferenceException.
					success(new GetUserTrophyRewardResponse{
						Rescode = (int)ret[0],
						RewardName = (string)ret[1],
						TrophyList = (List<UserTrophyContainer>)ret[2],
					});
				}
				yield return null;
			}
			public IEnumerator GetUserChangeId(Action<GetUserChangeIdResponse> success){
				return GetUserChangeId(success, null, null, null);
			}
			/// <summary>
			/// Expects two elements: an int code at 0 and a string at 1 that becomes ChangeId.
			/// </summary>
			public IEnumerator GetUserChangeId(Action<GetUserChangeIdResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("GetUserChangeId");
					success(new GetUserChangeIdResponse{
						Rescode = (int)ret[0],
						ChangeId = (string)ret[1],
					});
				}
				yield return null;
			}
			public IEnumerator SetUserChangePass(string pass, Action<SetUserChangePassResponse> success){
				return SetUserChangePass(pass, success, null, null, null);
			}
			/// <summary>
			/// Expects the same int-then-string layout as GetUserChangeId, but the string at index
			/// 1 lands in ChangeLimit and is not converted or parsed.
			/// </summary>
			public IEnumerator SetUserChangePass(string pass, Action<SetUserChangePassResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("SetUserChangePass");
					success(new SetUserChangePassResponse{
						Rescode = (int)ret[0],
						ChangeLimit = (string)ret[1],
					});
				}
				yield return null;
			}
			public IEnumerator DoUserChange(string changeId, string pass, string deviceinfo, Action<DoUserChangeResponse> success){
				return DoUserChange(changeId, pass, deviceinfo, success, null, null, null);
			}
			/// <summary>
			/// Expects the code at 0 and a boxed long at 1. Unboxing is exact, so an int 5 stored
			/// at index 1 throws InvalidCastException even though 5 fits in a long; it must be
			/// stored as 5L.
			/// </summary>
			public IEnumerator DoUserChange(string changeId, string pass, string deviceinfo, Action<DoUserChangeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("DoUserChange");
					success(new DoUserChangeResponse{
						Rescode = (int)ret[0],
						AccountId = (long)ret[1],
					});
				}
				yield return null;
			}
			public IEnumerator GetDownloadUrlList(int clientVer, int resourceVer, int devicetype, Action<GetDownloadUrlListResponse> success){
				return GetDownloadUrlList(clientVer, resourceVer, devicetype, success, null, null, null);
			}
			/// <summary>
			/// Expects one element, a List&lt;UrlContainer&gt;. The three version and device
			/// arguments are not part of the key passed to GetDummySuccess.
			/// </summary>
			public IEnumerator GetDownloadUrlList(int clientVer, int resourceVer, int devicetype, Action<GetDownloadUrlListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("GetDownloadUrlList");
					success(new GetDownloadUrlListResponse{
						UrlList = (List<UrlContainer>)ret[0],
					});
				}
				yield return null;
			}
			public IEnumerator GetDownloadUrlListEx(int clientVer, int resourceVer, int devicetype, Action<GetDownloadUrlListExResponse> success){
				return GetDownloadUrlListEx(clientVer, resourceVer, devicetype, success, null, null, null);
			}
			/// <summary>
			/// Has the same single-list layout as GetDownloadUrlList but is keyed by its own name,
			/// so the two can be given different canned lists.
			/// </summary>
			public IEnumerator GetDownloadUrlListEx(int clientVer, int resourceVer, int devicetype, Action<GetDownloadUrlListExResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("GetDownloadUrlListEx");
					success(new GetDownloadUrlListExResponse{
						UrlList = (List<UrlContainer>)ret[0],
					});
				}
				yield return null;
			}
			public IEnumerator GetFirstDownloadUrlList(int clientVer, int resourceVer, int devicetype, Action<GetFirstDownloadUrlListResponse> success){
				return GetFirstDownloadUrlList(clientVer, resourceVer, devicetype, success, null, null, null);
			}
			/// <summary>
			/// Is keyed by its own name but fills the same single UrlList field as the other two
			/// download-list calls.
			/// </summary>
			public IEnumerator GetFirstDownloadUrlList(int clientVer, int resourceVer, int devicetype, Action<GetFirstDownloadUrlListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("GetFirstDownloadUrlList");
					success(new GetFirstDownloadUrlListResponse{
						UrlList = (List<UrlContainer>)ret[0],
					});
				}
				yield return null;
			}
			public IEnumerator CreateClan(string name, string summary, int styleId, int limit, Action<CreateClanResponse> success){
				return CreateClan(name, summary, styleId, limit, success, null, null, null);
			}
			/// <summary>
			/// Only element 0 is read, so a one-element list holding a boxed int is enough; any
			/// extra elements are ignored.
			/// </summary>
			public IEnumerator CreateClan(string name, string summary, int styleId, int limit, Action<CreateClanResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("CreateClan");
					success(new CreateClanResponse{
						Rescode = (int)ret[0],
					});
				}
				yield return null;
			}
			public IEnumerator GetClan(Action<GetClanResponse> success){
				return GetClan(success, null, null, null);
			}
			/// <summary>
			/// Is the widest response here, with nine positional elements. Ints sit at indices 0, 4
			/// and 8 and lists fill the rest, so a canned entry with fewer than nine elements
			/// throws ArgumentOutOfRangeException partway through building the object.
			/// </summary>
			public IEnumerator GetClan(Action<GetClanResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("GetClan");
					// The indices run in declaration order: 1 clan, 2 equipment, 3 members, 4
					// amount, 5 and 6 the two Gvg lists, 7 layout, 8 emblem count. Inserting a
					// field means renumbering every element after it.
					success(new GetClanResponse{
						Rescode = (int)ret[0],
						Clan = (List<ClanContainer>)ret[1],
						EquipList = (List<ClanEquipContainer>)ret[2],
						MemberList = (List<ClanMemberContainer>)ret[3],
						GjAmount = (int)ret[4],
						GvgInfo = (List<GvgInfoContainer>)ret[5],
						GvgResult = (List<GvgResultContainer>)ret[6],
						LayoutClan = (List<LayoutClanTopContainer>)ret[7],
						NumNewClanEmblem = (int)ret[8],
					});
				}
				yield return null;
			}
			public IEnumerator GetClanInfo(long clanId, Action<GetClanInfoResponse> success){
				return GetClanInfo(clanId, success, null, null, null);
			}
			/// <summary>
			/// Expects one element, a List&lt;ClanListContainer&gt;. Note that a clan's info
			/// arrives as a list, not a single object.
			/// </summary>
			public IEnumerator GetClanInfo(long clanId, Action<GetClanInfoResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("GetClanInfo");
					success(new GetClanInfoResponse{
						ClanInfo = (List<ClanListContainer>)ret[0],
					});
				}
				yield return null;
			}
			public IEnumerator GetClanBase(Action<GetClanBaseResponse> success){
				return GetClanBase(success, null, null, null);
			}
			/// <summary>
			/// Expects one element, a List&lt;ClanBaseContainer&gt;, at index 0.
			/// </summary>
			public IEnumerator GetClanBase(Action<GetClanBaseResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("GetClanBase");
					success(new GetClanBaseResponse{
						ClanBase = (List<ClanBaseContainer>)ret[0],
					});
				}
				yield return null;
			}
			public IEnumerator GetClanEquip(Action<GetClanEquipResponse> success){
				return GetClanEquip(success, null, null, null);
			}
			/// <summary>
			/// The list comes first and the int amount second here. ContributionClanEquip puts a
			/// code first, which shifts the same two fields to indices 1 and 2, so canned data
			/// cannot be shared between the two calls.
			/// </summary>
			public IEnumerator GetClanEquip(Action<GetClanEquipResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("GetClanEquip");
					success(new GetClanEquipResponse{
						EquipList = (List<ClanEquipContainer>)ret[0],
						GjAmount = (int)ret[1],
					});
				}
				yield return null;
			}
			public IEnumerator ContributionClanEquip(int equipId, int value, Action<ContributionClanEquipResponse> success){
				return ContributionClanEquip(equipId, value, success, null, null, null);
			}
			/// <summary>
			/// Expects three elements: code 0, equipment list 1 and amount 2. A boxed long amount
			/// at index 2 throws InvalidCastException.
			/// </summary>
			public IEnumerator ContributionClanEquip(int equipId, int value, Action<ContributionClanEquipResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("ContributionClanEquip");
					success(new ContributionClanEquipResponse{
						Rescode = (int)ret[0],
						EquipList = (List<ClanEquipContainer>)ret[1],
						GjAmount = (int)ret[2],
					});
				}
				yield return null;
			}
			public IEnumerator UpdateClanName(string clanName, Action<UpdateClanNameResponse> success){
				return UpdateClanName(clanName, success, null, null, null);
			}
			/// <summary>
			/// Reads only a result code from index 0. The clanName argument is not passed to
			/// GetDummySuccess.
			/// </summary>
			public IEnumerator UpdateClanName(string clanName, Action<UpdateClanNameResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("UpdateClanName");
					success(new UpdateClanNameResponse{
						Rescode = (int)ret[0],
					});
				}
				yield return null;
			}
			public IEnumerator UpdateClanProfile(string clanProfile, Action<UpdateClanProfileResponse> success){
				return UpdateClanProfile(clanProfile, success, null, null, null);
			}
			/// <summary>
			/// Has the same one-int layout as UpdateClanName and is keyed by its own name.
			/// </summary>
			public IEnumerator UpdateClanProfile(string clanProfile, Action<UpdateClanProfileResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("UpdateClanProfile");
					success(new UpdateClanProfileResponse{
						Rescode = (int)ret[0],
					});
				}
				yield return null;
			}
			public IEnumerator UpdateClanMemo(string clanMemo, Action<UpdateClanMemoResponse> success){
				return UpdateClanMemo(clanMemo, success, null, null, null);
			}
			/// <summary>
			/// Like the other clan update calls, it needs only a boxed int at index 0.
			/// </summary>
			public IEnumerator UpdateClanMemo(string clanMemo, Action<UpdateClanMemoResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("UpdateClanMemo");
					success(new UpdateClanMemoResponse{
						Rescode = (int)ret[0],
					});
				}
				yield return null;
			}
			public IEnumerator UpdateClanPlan(int plan, Action<UpdateClanPlanResponse> success){
				return UpdateClanPlan(plan, success, null, null, null);
			}
			/// <summary>
			/// Reads only Rescode from element 0 of the canned list.
			/// </summary>
			public IEnumerator UpdateClanPlan(int plan, Action<UpdateClanPlanResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("UpdateClanPlan");
					success(new UpdateClanPlanResponse{
						Rescode = (int)ret[0],
					});
				}
				yield return null;
			}
			public IEnumerator UpdateClanAddLimit(int addLimit, Action<UpdateClanAddLimitResponse> success){
				return UpdateClanAddLimit(addLimit, success, null, null, null);
			}
			/// <summary>
			/// Reads only Rescode from element 0; the lookup key is the method name alone.
			/// </summary>
			public IEnumerator UpdateClanAddLimit(int addLimit, Action<UpdateClanAddLimitResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("UpdateClanAddLimit");
					success(new UpdateClanAddLimitResponse{
						Rescode = (int)ret[0],
					});
				}
				yield return null;
			}
			public IEnumerator UpdateClanBattleSchedule(int schedule, Action<UpdateClanBattleScheduleResponse> success){
				return UpdateClanBattleSchedule(schedule, success, null, null, null);
			}
			/// <summary>
			/// Is the last of the single-code clan updates and expects one boxed int at index 0.
			/// </summary>
			public IEnumerator UpdateClanBattleSchedule(int schedule, Action<UpdateClanBattleScheduleResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("UpdateClanBattleSchedule");
					success(new UpdateClanBattleScheduleResponse{
						Rescode = (int)ret[0],
					});
				}
				yield return null;
			}
			public IEnumerator GetClanMember(Action<GetClanMemberResponse> success){
				return GetClanMember(success, null, null, null);
			}
			/// <summary>
			/// Expects three elements: the member list at 0 and two boxed longs at 1 and 2. Storing
			/// the times as ints makes the unbox throw InvalidCastException.
			/// </summary>
			public IEnumerator GetClanMember(Action<GetClanMemberResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("GetClanMember");
					success(new GetClanMemberResponse{
						MemberList = (List<ClanMemberContainer>)ret[0],
						LockTime = (long)ret[1],
						UnlockTime = (long)ret[2],
					});
				}
				yield return null;
			}
			public IEnumerator GetOtherClanMember(long targetClanId, Action<GetOtherClanMemberResponse> success){
				return GetOtherClanMember(targetClanId, success, null, null, null);
			}
			/// <summary>
			/// Expects only the member list at index 0, unlike GetClanMember, which also returns
			/// the two time values.
			/// </summary>
			public IEnumerator GetOtherClanMember(long targetClanId, Action<GetOtherClanMemberResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("GetOtherClanMember");
					success(new GetOtherClanMemberResponse{
						MemberList = (List<ClanMemberContainer>)ret[0],
					});
				}
				yield return null;
			}
			public IEnumerator UpdateClanMemberJob(string targetUserId, int job, Action<UpdateClanMemberJobResponse> success){
				return UpdateClanMemberJob(targetUserId, job, success, null, null, null);
			}
			/// <summary>
			/// Expects the code at 0 and the refreshed member list at 1.
			/// </summary>
			public IEnumerator UpdateClanMemberJob(string targetUserId, int job, Action<UpdateClanMemberJobResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("UpdateClanMemberJob");
					success(new UpdateClanMemberJobResponse{
						Rescode = (int)ret[0],
						MemberList = (List<ClanMemberContainer>)ret[1],
					});
				}
				yield return null;
			}
			public IEnumerator GetRecruitClanList(string clanName, int plan, int addLimit, int isFree, Action<GetRecruitClanListResponse> success){
				return GetRecruitClanList(clanName, plan, addLimit, isFree, success, null, null, null);
			}
			/// <summary>
			/// Expects one element, a List&lt;ClanListContainer&gt;, which is the same element type
			/// GetScoutClanList uses.
			/// </summary>
			public IEnumerator GetRecruitClanList(string clanName, int plan, int addLimit, int isFree, Action<GetRecruitClanListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("GetRecruitClanList");
					success(new GetRecruitClanListResponse{
						ClanList = (List<ClanListContainer>)ret[0],
					});
				}
				yield return null;
			}
			public IEnumerator AddRecruitUser(string clanId, int plan, Action<AddRecruitUserResponse> success){
				return AddRecruitUser(clanId, plan, success, null, null, null);
			}
			/// <summary>
			/// Expects only a boxed int code at index 0.
			/// </summary>
			public IEnumerator AddRecruitUser(string clanId, int plan, Action<AddRecruitUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("AddRecruitUser");
					success(new AddRecruitUserResponse{
						Rescode = (int)ret[0],
					});
				}
				yield return null;
			}
			public IEnumerator GetRecruitUserList(Action<GetRecruitUserListResponse> success){
				return GetRecruitUserList(success, null, null, null);
			}
			/// <summary>
			/// Expects one element at index 0, a List&lt;ClanRecruitUserListContainer&gt;.
			/// </summary>
			public IEnumerator GetRecruitUserList(Action<GetRecruitUserListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("GetRecruitUserList");
					success(new GetRecruitUserListResponse{
						UserList = (List<ClanRecruitUserListContainer>)ret[0],
					});
				}
				yield return null;
			}
			public IEnumerator AnswerRecruit(string targetUserId, int answer, Action<AnswerRecruitResponse> success){
				return AnswerRecruit(targetUserId, answer, success, null, null, null);
			}
			/// <summary>
			/// Returns just the code at element 0; the answer value does not affect which canned
			/// entry is read.
			/// </summary>
			public IEnumerator AnswerRecruit(string targetUserId, int answer, Action<AnswerRecruitResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("AnswerRecruit");
					success(new AnswerRecruitResponse{
						Rescode = (int)ret[0],
					});
				}
				yield return null;
			}
			public IEnumerator AddScoutUser(int plan, Action<AddScoutUserResponse> success){
				return AddScoutUser(plan, success, null, null, null);
			}
			/// <summary>
			/// Reads a single int result code from index 0.
			/// </summary>
			public IEnumerator AddScoutUser(int plan, Action<AddScoutUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("AddScoutUser");
					success(new AddScoutUserResponse{
						Rescode = (int)ret[0],
					});
				}
				yield return null;
			}
			public IEnumerator GetScoutUserList(int plan, Action<GetScoutUserListResponse> success){
				return GetScoutUserList(plan, success, null, null, null);
			}
			/// <summary>
			/// Expects one element, a List&lt;ClanScoutUserListContainer&gt;. Putting a recruit
			/// list type here would fail the cast.
			/// </summary>
			public IEnumerator GetScoutUserList(int plan, Action<GetScoutUserListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("GetScoutUserList");
					success(new GetScoutUserListResponse{
						UserList = (List<ClanScoutUserListContainer>)ret[0],
					});
				}
				yield return null;
			}
			public IEnumerator DoScoutUser(string targetUserId, Action<DoScoutUserResponse> success){
				return DoScoutUser(targetUserId, success, null, null, null);
			}
			/// <summary>
			/// Reads a single int result code from index 0.
			/// </summary>
			public IEnumerator DoScoutUser(string targetUserId, Action<DoScoutUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("DoScoutUser");
					success(new DoScoutUserResponse{
						Rescode = (int)ret[0],
					});
				}
				yield return null;
			}
			public IEnumerator GetScoutClanList(Action<GetScoutClanListResponse> success){
				return GetScoutClanList(success, null, null, null);
			}
			/// <summary>
			/// Expects one List&lt;ClanListContainer&gt; at index 0.
			/// </summary>
			public IEnumerator GetScoutClanList(Action<GetScoutClanListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("GetScoutClanList");
					success(new GetScoutClanListResponse{
						ClanList = (List<ClanListContainer>)ret[0],
					});
				}
				yield return null;
			}
			public IEnumerator AnswerScout(string clanId, int answer, Action<AnswerScoutResponse> success){
				return AnswerScout(clanId, answer, success, null, null, null);
			}
			/// <summary>
			/// Mirrors AnswerRecruit with a single int code at index 0, under its own key.
			/// </summary>
			public IEnumerator AnswerScout(string clanId, int answer, Action<AnswerScoutResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
				if(!HandleError(error)){
					ArrayList ret = GetDummySuccess("AnswerScout");
					success(new AnswerScoutResponse{
						Rescode = (int)ret[0],
					});
				}
				// As in every call above, the one yield ends the enumerator after a single step,
				// whether or not success was called.
				yield return null;
			}
		}
}
