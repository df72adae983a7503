/*
 * Routes each clan and download-URL call in this part of the class either to a replaceable
 * coroutine stub or to the _api object. Most operations pair a settable Logic delegate with a
 * short overload and a full overload. When the delegate is set, the full overload packs its
 * arguments into a request object. That request's success callback runs the caller's callback and
 * then republishes the response as JSON through IResponseRaiser. The stub's enumerator is then run
 * under the caller's cancellation check. When no delegate is set, the call goes to _api with the
 * same arguments, except that a null error handler becomes ErrorHandler.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;

namespace CalreTo.SummonRoad {
  public partial class ConnecterDummyServer : ConnecterInterface, IResponseRaiser {

    #region GetDownloadUrlList

    /// <summary>
    /// The delegate is checked on every call rather than once at setup, so assigning or clearing
    /// GetDownloadUrlListLogic between calls switches the route for later calls without rebuilding
    /// anything.
    /// </summary>
    public IEnumerator GetDownloadUrlList(int clientVer, int resourceVer, int devicetype, Action<GetDownloadUrlListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      if (GetDownloadUrlListLogic != null) {
        // Stub branch: the three integers are copied into the request unchanged, and the stub's
        // enumerator is handed to RunWithCancellationToken together with throwIfCancelRequested.
        // reportProgress is never given to the stub, so callers get progress only on the _api
        // path.
        return RunWithCancellationToken(GetDownloadUrlListLogic(new GetDownloadUrlListRequest {
          ClientVer= clientVer,
          ResourceVer= resourceVer,
          Devicetype= devicetype,
          Success= x => {
            // The caller's callback runs before listeners are told. The response is rendered by
            // its own ToJson and reparsed by LitJson into a new JsonData tree, so RaiseResponded
            // listeners receive a separate JSON view rather than the typed response object.
            // Because the two steps are sequential, an exception thrown by success skips the
            // notification. On this path success must be non-null, since it is invoked directly.
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
          },
          Error= error == null ? ErrorHandler : error,
        }), throwIfCancelRequested);

      } else {
        // _api branch: every argument, including reportProgress, is passed straight through. The
        // same null-to-ErrorHandler substitution is applied here, so both branches fall back to
        // the same handler. No RaiseResponded call is made on this path by the code shown here.
        return _api.GetDownloadUrlList(clientVer, resourceVer, devicetype, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
      }
    }

    #endregion

    #region GetDownloadUrlListEx

    /// <summary>
    /// Stub hook for GetDownloadUrlListEx. When non-null, it receives the packed request and
    /// returns the coroutine that runs in place of the _api call. Setting it to null restores the
    /// _api route.
    /// </summary>
    public Func<GetDownloadUrlListExRequest, IEnumerator> GetDownloadUrlListExLogic { get; set; }

    /// <summary>
    /// Convenience overload: passes null for error, throwIfCancelRequested and reportProgress.
    /// Because of the substitution in the full overload, the error handler actually used is
    /// ErrorHandler.
    /// </summary>
    public IEnumerator GetDownloadUrlListEx(int clientVer, int resourceVer, int devicetype, Action<GetDownloadUrlListExResponse> success) {
      return GetDownloadUrlListEx(clientVer, resourceVer, devicetype, success, null, null, null);
    }

    /// <summary>
    /// Same routing as GetDownloadUrlList, but typed for the Ex request and response. The stub
    /// receives clientVer, resourceVer and devicetype exactly as given.
    /// </summary>
    public IEnumerator GetDownloadUrlListEx(int clientVer, int resourceVer, int devicetype, Action<GetDownloadUrlListExResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      if (GetDownloadUrlListExLogic != null) {
        return RunWithCancellationToken(GetDownloadUrlListExLogic(new GetDownloadUrlListExRequest {
          ClientVer= clientVer,
          ResourceVer= resourceVer,
          Devicetype= devicetype,
          Success= x => {
            // On the stub path, the response is republished through RaiseResponded only after
            // success has returned.
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
          },
          Error= error == null ? ErrorHandler : error,
        }), throwIfCancelRequested);

      } else {
        return _api.GetDownloadUrlListEx(clientVer, resourceVer, devicetype, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
      }
    }

    #endregion

    #region GetFirstDownloadUrlList

    /// <summary>
    /// Stub hook for the first download URL list. A null value sends calls to _api, and a non-null
    /// value replaces that call entirely for every later invocation.
    /// </summary>
    public Func<GetFirstDownloadUrlListRequest, IEnumerator> GetFirstDownloadUrlListLogic { get; set; }

    /// <summary>
    /// Example: GetFirstDownloadUrlList(3, 10, 1, cb) becomes the full call with error,
    /// throwIfCancelRequested and reportProgress all null. The stub or _api therefore sees
    /// ErrorHandler as the error callback.
    /// </summary>
    public IEnumerator GetFirstDownloadUrlList(int clientVer, int resourceVer, int devicetype, Action<GetFirstDownloadUrlListResponse> success) {
      return GetFirstDownloadUrlList(clientVer, resourceVer, devicetype, success, null, null, null);
    }

    /// <summary>
    /// Identical routing to the other URL-list operations. Only the request and response types
    /// differ, so any change to the shared pattern needs repeating here.
    /// </summary>
    public IEnumerator GetFirstDownloadUrlList(int clientVer, int resourceVer, int devicetype, Action<GetFirstDownloadUrlListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      if (GetFirstDownloadUrlListLogic != null) {
        return RunWithCancellationToken(GetFirstDownloadUrlListLogic(new GetFirstDownloadUrlListRequest {
          ClientVer= clientVer,
          ResourceVer= resourceVer,
          Devicetype= devicetype,
          Success= x => {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
          },
          Error= error == null ? ErrorHandler : error,
        }), throwIfCancelRequested);

      } else {
        return _api.GetFirstDownloadUrlList(clientVer, resourceVer, devicetype, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
      }
    }

    #endregion

    #region CreateClan

    /// <summary>
    /// CreateClanLogic receives name, summary, styleId and limit exactly as passed. Nothing is
    /// validated or trimmed at this layer, so empty or null strings and zero or negative numbers
    /// reach the stub or _api as given.
    /// </summary>
    public Func<CreateClanRequest, IEnumerator> CreateClanLogic { get; set; }

    public IEnumerator CreateClan(string name, string summary, int styleId, int limit, Action<CreateClanResponse> success) {
      // Short form: forwards all four clan fields and leaves error, cancellation and progress
      // null.
      return CreateClan(name, summary, styleId, limit, success, null, null, null);
    }

    public IEnumerator CreateClan(string name, string summary, int styleId, int limit, Action<CreateClanResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      if (CreateClanLogic != null) {
        // Builds a CreateClanRequest with all four fields and the wrapped callbacks, then runs the
        // stub's enumerator under the caller's cancellation check.
        return RunWithCancellationToken(CreateClanLogic(new CreateClanRequest {
          Name= name,
          Summary= summary,
          StyleId= styleId,
          Limit= limit,
          Success= x => {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
          },
          Error= error == null ? ErrorHandler : error,
        }), throwIfCancelRequested);

      } else {
        return _api.CreateClan(name, summary, styleId, limit, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
      }
    }

    #endregion

    #region GetClan

    /// <summary>
    /// GetClan carries no arguments besides callbacks, so a stub assigned here sees a request
    /// holding only Success and Error.
    /// </summary>
    public Func<GetClanRequest, IEnumerator> GetClanLogic { get; set; }

    public IEnumerator GetClan(Action<GetClanResponse> success) {
      return GetClan(success, null, null, null);
    }

    public IEnumerator GetClan(Action<GetClanResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      // With no arguments to copy, the stub branch differs from _api only by the JSON republishing
      // and the lack of progress reporting.
      if (GetClanLogic != null) {
        return RunWithCancellationToken(GetClanLogic(new GetClanRequest {
          Success= x => {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
          },
          Error= error == null ? ErrorHandler : error,
        }), throwIfCancelRequested);

      } else {
        return _api.GetClan(success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
      }
    }

    #endregion

    #region GetClanInfo

    /// <summary>
    /// Stub hook for GetClanInfo; clanId is a long and reaches either route unchanged.
    /// </summary>
    public Func<GetClanInfoRequest, IEnumerator> GetClanInfoLogic { get; set; }

    public IEnumerator GetClanInfo(long clanId, Action<GetClanInfoResponse> success) {
      return GetClanInfo(clanId, success, null, null, null);
    }

    /// <summary>
    /// The stub request carries ClanId; on the _api route, clanId is the first argument, ahead of
    /// the callbacks.
    /// </summary>
    public IEnumerator GetClanInfo(long clanId, Action<GetClanInfoResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      if (GetClanInfoLogic != null) {
        return RunWithCancellationToken(GetClanInfoLogic(new GetClanInfoRequest {
          ClanId= clanId,
          Success= x => {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
          },
          Error= error == null ? ErrorHandler : error,
        }), throwIfCancelRequested);

      } else {
        return _api.GetClanInfo(clanId, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
      }
    }

    #endregion

    #region GetClanBase

    /// <summary>
    /// Stub hook for GetClanBase, which takes no arguments, so the request holds only the two
    /// callbacks.
    /// </summary>
    public Func<GetClanBaseRequest, IEnumerator> GetClanBaseLogic { get; set; }

    public IEnumerator GetClanBase(Action<GetClanBaseResponse> success) {
      return GetClanBase(success, null, null, null);
    }

    public IEnumerator GetClanBase(Action<GetClanBaseResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      if (GetClanBaseLogic != null) {
        return RunWithCancellationToken(GetClanBaseLogic(new GetClanBaseRequest {
          Success= x => {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
          },
          Error= error == null ? ErrorHandler : error,
        }), throwIfCancelRequested);

      } else {
        return _api.GetClanBase(success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
      }
    }

    #endregion

    #region GetClanEquip

    /// <summary>
    /// Stub hook for GetClanEquip; like GetClanBase, it takes no arguments of its own.
    /// </summary>
    public Func<GetClanEquipRequest, IEnumerator> GetClanEquipLogic { get; set; }

    public IEnumerator GetClanEquip(Action<GetClanEquipResponse> success) {
      return GetClanEquip(success, null, null, null);
    }

    public IEnumerator GetClanEquip(Action<GetClanEquipResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      if (GetClanEquipLogic != null) {
        return RunWithCancellationToken(GetClanEquipLogic(new GetClanEquipRequest {
          Success= x => {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
          },
          Error= error == null ? ErrorHandler : error,
        }), throwIfCancelRequested);

      } else {
        return _api.GetClanEquip(success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
      }
    }

    #endregion

    #region ContributionClanEquip

    /// <summary>
    /// Stub hook for ContributionClanEquip. equipId and value are forwarded as given, with no range
    /// check at this layer, so a zero or negative value is passed on as is.
    /// </summary>
    public Func<ContributionClanEquipRequest, IEnumerator> ContributionClanEquipLogic { get; set; }

    public IEnumerator ContributionClanEquip(int equipId, int value, Action<ContributionClanEquipResponse> success) {
      return ContributionClanEquip(equipId, value, success, null, null, null);
    }

    /// <summary>
    /// Both integers go into the request or to _api in the same order, equipId before value.
    /// </summary>
    public IEnumerator ContributionClanEquip(int equipId, int value, Action<ContributionClanEquipResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      if (ContributionClanEquipLogic != null) {
        return RunWithCancellationToken(ContributionClanEquipLogic(new ContributionClanEquipRequest {
          EquipId= equipId,
          Value= value,
          Success= x => {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
          },
          Error= error == null ? ErrorHandler : error,
        }), throwIfCancelRequested);

      } else {
        return _api.ContributionClanEquip(equipId, value, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
      }
    }

    #endregion

    #region UpdateClanName

    /// <summary>
    /// Stub hook for UpdateClanName; the new name string is passed through without any length or
    /// content check.
    /// </summary>
    public Func<UpdateClanNameRequest, IEnumerator> UpdateClanNameLogic { get; set; }

    public IEnumerator UpdateClanName(string clanName, Action<UpdateClanNameResponse> success) {
      return UpdateClanName(clanName, success, null, null, null);
    }

    /// <summary>
    /// As with the other update calls, success sees the typed response first, and RaiseResponded
    /// listeners get the JSON copy afterwards.
    /// </summary>
    public IEnumerator UpdateClanName(string clanName, Action<UpdateClanNameResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      if (UpdateClanNameLogic != null) {
        return RunWithCancellationToken(UpdateClanNameLogic(new UpdateClanNameRequest {
          ClanName= clanName,
          Success= x => {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
          },
          Error= error == null ? ErrorHandler : error,
        }), throwIfCancelRequested);

      } else {
        return _api.UpdateClanName(clanName, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
      }
    }

    #endregion

    #region UpdateClanProfile

    /// <summary>
    /// Stub hook for UpdateClanProfile; the profile text is forwarded untouched.
    /// </summary>
    public Func<UpdateClanProfileRequest, IEnumerator> UpdateClanProfileLogic { get; set; }

    public IEnumerator UpdateClanProfile(string clanProfile, Action<UpdateClanProfileResponse> success) {
      return UpdateClanProfile(clanProfile, success, null, null, null);
    }

    public IEnumerator UpdateClanProfile(string clanProfile, Action<UpdateClanProfileResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      if (UpdateClanProfileLogic != null) {
        return RunWithCancellationToken(UpdateClanProfileLogic(new UpdateClanProfileRequest {
          ClanProfile= clanProfile,
          Success= x => {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
          },
          Error= error == null ? ErrorHandler : error,
        }), throwIfCancelRequested);

      } else {
        return _api.UpdateClanProfile(clanProfile, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
      }
    }

    #endregion

    #region UpdateClanMemo

    /// <summary>
    /// Stub hook for UpdateClanMemo; the memo string reaches the stub or _api unchanged, including
    /// null.
    /// </summary>
    public Func<UpdateClanMemoRequest, IEnumerator> UpdateClanMemoLogic { get; set; }

    public IEnumerator UpdateClanMemo(string clanMemo, Action<UpdateClanMemoResponse> success) {
      return UpdateClanMemo(clanMemo, success, null, null, null);
    }

    public IEnumerator UpdateClanMemo(string clanMemo, Action<UpdateClanMemoResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      if (UpdateClanMemoLogic != null) {
        return RunWithCancellationToken(UpdateClanMemoLogic(new UpdateClanMemoRequest {
          ClanMemo= clanMemo,
          Success= x => {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
          },
          Error= error == null ? ErrorHandler : error,
        }), throwIfCancelRequested);

      } else {
        return _api.UpdateClanMemo(clanMemo, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
      }
    }

    #endregion

    #region UpdateClanPlan

    /// <summary>
    /// Stub hook for UpdateClanPlan. plan is a bare int, and this layer does not interpret or bound
    /// it.
    /// </summary>
    public Func<UpdateClanPlanRequest, IEnumerator> UpdateClanPlanLogic { get; set; }

    public IEnumerator UpdateClanPlan(int plan, Action<UpdateClanPlanResponse> success) {
      return UpdateClanPlan(plan, success, null, null, null);
    }

    public IEnumerator UpdateClanPlan(int plan, Action<UpdateClanPlanResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      if (UpdateClanPlanLogic != null) {
        return RunWithCancellationToken(UpdateClanPlanLogic(new UpdateClanPlanRequest {
          Plan= plan,
          Success= x => {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
          },
          Error= error == null ? ErrorHandler : error,
        }), throwIfCancelRequested);

      } else {
        return _api.UpdateClanPlan(plan, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
      }
    }

    #endregion

    #region UpdateClanAddLimit

    /// <summary>
    /// Stub hook for UpdateClanAddLimit; addLimit is forwarded as given.
    /// </summary>
    public Func<UpdateClanAddLimitRequest, IEnumerator> UpdateClanAddLimitLogic { get; set; }

    public IEnumerator UpdateClanAddLimit(int addLimit, Action<UpdateClanAddLimitResponse> success) {
      return UpdateClanAddLimit(addLimit, success, null, null, null);
    }

    public IEnumerator UpdateClanAddLimit(int addLimit, Action<UpdateClanAddLimitResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      if (UpdateClanAddLimitLogic != null) {
        return RunWithCancellationToken(UpdateClanAddLimitLogic(new UpdateClanAddLimitRequest {
          AddLimit= addLimit,
          Success= x => {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
          },
          Error= error == null ? ErrorHandler : error,
        }), throwIfCancelRequested);

      } else {
        return _api.UpdateClanAddLimit(addLimit, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
      }
    }

    #endregion

    #region UpdateClanBattleSchedule

    /// <summary>
    /// Stub hook for UpdateClanBattleSchedule; schedule is an int copied into the request without
    /// conversion.
    /// </summary>
    public Func<UpdateClanBattleScheduleRequest, IEnumerator> UpdateClanBattleScheduleLogic { get; set; }

    public IEnumerator UpdateClanBattleSchedule(int schedule, Action<UpdateClanBattleScheduleResponse> success) {
      return UpdateClanBattleSchedule(schedule, success, null, null, null);
    }

    public IEnumerator UpdateClanBattleSchedule(int schedule, Action<UpdateClanBattleScheduleResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      if (UpdateClanBattleScheduleLogic != null) {
        return RunWithCancellationToken(UpdateClanBattleScheduleLogic(new UpdateClanBattleScheduleRequest {
          Schedule= schedule,
          Success= x => {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
          },
          Error= error == null ? ErrorHandler : error,
        }), throwIfCancelRequested);

      } else {
        return _api.UpdateClanBattleSchedule(schedule, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
      }
    }

    #endregion

    #region GetClanMember

    /// <summary>
    /// Stub hook for GetClanMember, which takes no arguments of its own.
    /// </summary>
    public Func<GetClanMemberRequest, IEnumerator> GetClanMemberLogic { get; set; }

    public IEnumerator GetClanMember(Action<GetClanMemberResponse> success) {
      return GetClanMember(success, null, null, null);
    }

    public IEnumerator GetClanMember(Action<GetClanMemberResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      if (GetClanMemberLogic != null) {
        return RunWithCancellationToken(GetClanMemberLogic(new GetClanMemberRequest {
          Success= x => {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
          },
          Error= error == null ? ErrorHandler : error,
        }), throwIfCancelRequested);

      } else {
        return _api.GetClanMember(success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
      }
    }

    #endregion

    #region GetOtherClanMember

    /// <summary>
    /// Stub hook for GetOtherClanMember. Unlike GetClanMember, it carries a targetClanId, a long
    /// forwarded unchanged.
    /// </summary>
    public Func<GetOtherClanMemberRequest, IEnumerator> GetOtherClanMemberLogic { get; set; }

    public IEnumerator GetOtherClanMember(long targetClanId, Action<GetOtherClanMemberResponse> success) {
      return GetOtherClanMember(targetClanId, success, null, null, null);
    }

    /// <summary>
    /// Routing is the same as for the argument-free member query. The only difference is the
    /// TargetClanId field on the request and the extra leading argument to _api.
    /// </summary>
    public IEnumerator GetOtherClanMember(long targetClanId, Action<GetOtherClanMemberResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      if (GetOtherClanMemberLogic != null) {
        return RunWithCancellationToken(GetOtherClanMemberLogic(new GetOtherClanMemberRequest {
          TargetClanId= targetClanId,
          Success= x => {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
          },
          Error= error == null ? ErrorHandler : error,
        }), throwIfCancelRequested);

      } else {
        return _api.GetOtherClanMember(targetClanId, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
      }
    }

    #endregion

    #region UpdateClanMemberJob

    /// <summary>
    /// Stub hook for UpdateClanMemberJob. targetUserId is a string and job an int, and both pass
    /// through without checks.
    /// </summary>
    public Func<UpdateClanMemberJobRequest, IEnumerator> UpdateClanMemberJobLogic { get; set; }

    public IEnumerator UpdateClanMemberJob(string targetUserId, int job, Action<UpdateClanMemberJobResponse> success) {
      return UpdateClanMemberJob(targetUserId, job, success, null, null, null);
    }

    /// <summary>
    /// Argument order is kept on both routes: targetUserId, then job, then the callbacks.
    /// </summary>
    public IEnumerator UpdateClanMemberJob(string targetUserId, int job, Action<UpdateClanMemberJobResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      if (UpdateClanMemberJobLogic != null) {
        return RunWithCancellationToken(UpdateClanMemberJobLogic(new UpdateClanMemberJobRequest {
          TargetUserId= targetUserId,
          Job= job,
          Success= x => {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
          },
          Error= error == null ? ErrorHandler : error,
        }), throwIfCancelRequested);

      } else {
        return _api.UpdateClanMemberJob(targetUserId, job, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
      }
    }

    #endregion

    #region GetRecruitClanList

    /// <summary>
    /// Stub hook for GetRecruitClanList. All four filters are copied field for field, and isFree is
    /// an int rather than a bool, forwarded without interpretation.
    /// </summary>
    public Func<GetRecruitClanListRequest, IEnumerator> GetRecruitClanListLogic { get; set; }

    public IEnumerator GetRecruitClanList(string clanName, int plan, int addLimit, int isFree, Action<GetRecruitClanListResponse> success) {
      return GetRecruitClanList(clanName, plan, addLimit, isFree, success, null, null, null);
    }

    /// <summary>
    /// Example: GetRecruitClanList("", 0, 0, 0, cb) with a stub set yields a request whose ClanName
    /// is an empty string and whose three ints are zero. The stub alone decides what those values
    /// mean.
    /// </summary>
    public IEnumerator GetRecruitClanList(string clanName, int plan, int addLimit, int isFree, Action<GetRecruitClanListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      if (GetRecruitClanListLogic != null) {
        return RunWithCancellationToken(GetRecruitClanListLogic(new GetRecruitClanListRequest {
          ClanName= clanName,
          Plan= plan,
          AddLimit= addLimit,
          IsFree= isFree,
          Success= x => {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
          },
          Error= error == null ? ErrorHandler : error,
        }), throwIfCancelRequested);

      } else {
        return _api.GetRecruitClanList(clanName, plan, addLimit, isFree, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
      }
    }

    #endregion

    #region AddRecruitUser

    /// <summary>
    /// Stub hook for AddRecruitUser. Here clanId is a string, whereas GetClanInfo and
    /// GetOtherClanMember take clan ids as long, so callers must supply the type this signature
    /// expects.
    /// </summary>
    public Func<AddRecruitUserRequest, IEnumerator> AddRecruitUserLogic { get; set; }

    /// <summary>
    /// Short form: forwards clanId and plan to the full overload with null error, cancellation and
    /// progress.
    /// </summary>
    public IEnumerator AddRecruitUser(string clanId, int plan, Action<AddRecruitUserResponse> success) {
      return AddRecruitUser(clanId, plan, success, null, null, null);
    }

    #endregion
  }
}
