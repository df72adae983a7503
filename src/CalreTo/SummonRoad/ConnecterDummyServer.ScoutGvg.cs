/*
 * Routes each clan recruit, scout, membership, clan-stat and GvG call either to a replaceable test
 * delegate or to the wrapped _api client, and returns an IEnumerator coroutine on both paths. For
 * each call, the full overload checks the matching XxxLogic property. When it is set, the overload
 * packs the arguments and the callbacks into a request object, invokes the delegate, and wraps the
 * resulting enumerator with RunWithCancellationToken. The success callback built there runs the
 * caller's handler first and then raises Responded with the response converted to JsonData. Short
 * overloads pass null for error, cancellation and progress, and a null error handler becomes
 * ErrorHandler on either path.
 */
using System;
using System.Collections;
using LitJson;

namespace CalreTo.SummonRoad
{
    /// <summary>
    /// Rpc代替実装用
    /// RpcoderApiを元にしていますが、Interfaceを読み込んで完了時にResponseデータを渡し
    /// Responseイベントを発行するようになっている
    ///
    /// 何かテストをする処理を割り込ませたい時は標準処理の代わりにXXXLogicをセットすると
    /// その処理が実行されるため、普通に処理を行わせたい場合はnullのまま
    /// </summary>
    public partial class ConnecterDummyServer : ConnecterInterface, IResponseRaiser
    {
        #region AddRecruitUser

        /// <summary>
        /// Takes the full argument set directly. The dispatch is the same as for every other call:
        /// a non-null AddRecruitUserLogic takes precedence, otherwise the call goes straight to
        /// _api.
        /// </summary>
        public IEnumerator AddRecruitUser(
            string clanId,
            int plan,
            Action<AddRecruitUserResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested,
            Action<float> reportProgress
            )
        {
            // The override is checked at call time, and the delegate is invoked right away to
            // build its enumerator. Replacing the property after this method returns does not
            // change a coroutine that has already been handed out.
            if (AddRecruitUserLogic != null)
            {
                // RunWithCancellationToken wraps the delegate's enumerator together with
                // throwIfCancelRequested. reportProgress is not forwarded on this path, so a test
                // delegate has no progress callback to report through.
                return RunWithCancellationToken(AddRecruitUserLogic(new AddRecruitUserRequest()
                {
                    ClanId = clanId,
                    Plan = plan,
                    Success = x =>
                    {
                        // The caller's handler runs before the Responded event, so an exception
                        // thrown by success stops the event from being raised. success must also
                        // be non-null, or this line throws when the delegate reports success.
                        // ToJson followed by JsonMapper.ToObject turns the typed response into an
                        // untyped JsonData tree, which lets one Responded signature serve every
                        // response type.
                        success(x);
                        ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error == null ? ErrorHandler : error
                }), throwIfCancelRequested);
            }
            // With no override, the arguments go to _api unchanged along with the unwrapped
            // success callback. On this path, this method itself never calls RaiseResponded.
            return _api.AddRecruitUser(
                clanId,
                plan,
                success,
                error == null ? ErrorHandler : error,
                throwIfCancelRequested,
                reportProgress);
        }

        #endregion

        #region GetRecruitUserList

        /// <summary>
        /// Assigning a delegate diverts GetRecruitUserList to test code that receives the request
        /// object. Leaving it null keeps the real _api route.
        /// </summary>
        public Func<GetRecruitUserListRequest, IEnumerator> GetRecruitUserListLogic { get; set; }

        public IEnumerator GetRecruitUserList(
            Action<GetRecruitUserListResponse> success)
        {
            // Passing null for error means ErrorHandler ends up handling failures. Null is also
            // passed for the cancellation check and the progress callback.
            return GetRecruitUserList(success, null, null, null);
        }

        public IEnumerator GetRecruitUserList(
            Action<GetRecruitUserListResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested,
            Action<float> reportProgress)
        {
            if (GetRecruitUserListLogic != null)
            {
                // This call has no arguments of its own, so the request carries only the Success
                // and Error callbacks.
                return RunWithCancellationToken(GetRecruitUserListLogic(new GetRecruitUserListRequest()
                {
                    Success = x =>
                    {
                        // As in every override path, success runs first and Responded follows with
                        // the JSON round-tripped copy of the response.
                        success(x);
                        ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error == null ? ErrorHandler : error,
                }), throwIfCancelRequested);
            }
            // `error == null ? ErrorHandler : error` behaves like `error ?? ErrorHandler`. It
            // guarantees that _api always receives a non-null handler, even from the short
            // overload.
            return _api.GetRecruitUserList(
                success,
                error == null ? ErrorHandler : error,
                throwIfCancelRequested,
                reportProgress);
        }

        #endregion

        #region AnswerRecruit

        /// <summary>
        /// The override for answering a recruit. It receives TargetUserId and Answer exactly as the
        /// caller passed them.
        /// </summary>
        public Func<AnswerRecruitRequest, IEnumerator> AnswerRecruitLogic { get; set; }

        public IEnumerator AnswerRecruit(
            string targetUserId,
            int answer,
            Action<AnswerRecruitResponse> success)
        {
            // Forwards targetUserId and answer unchanged. The three nulls select ErrorHandler and
            // supply no cancellation check or progress callback.
            return AnswerRecruit(targetUserId, answer, success, null, null, null);
        }

        public IEnumerator AnswerRecruit(
            string targetUserId,
            int answer,
            Action<AnswerRecruitResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested,
            Action<float> reportProgress)
        {
            if (AnswerRecruitLogic != null)
            {
                // Both ints and strings are copied into the request as is. No range check is made
                // on answer, so any int value reaches the delegate.
                return RunWithCancellationToken(AnswerRecruitLogic(new AnswerRecruitRequest()
                {
                    TargetUserId = targetUserId,
                    Answer = answer,
                    Success = x =>
                    {
                        success(x);
                        ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error == null ? ErrorHandler : error
                }), throwIfCancelRequested);
            }
            // The real path mirrors the override in argument order: target, answer, success,
            // resolved error handler, cancellation check, progress.
            return _api.AnswerRecruit(
                targetUserId,
                answer,
                success,
                error == null ? ErrorHandler : error,
                throwIfCancelRequested,
                reportProgress);
        }

        #endregion

        #region AddScoutUser

        /// <summary>
        /// The override for AddScoutUser. The delegate sees only Plan plus the two callbacks.
        /// </summary>
        public Func<AddScoutUserRequest, IEnumerator> AddScoutUserLogic { get; set; }

        public IEnumerator AddScoutUser(
            int plan,
            Action<AddScoutUserResponse> success)
        {
            // The short form keeps plan and success and defaults the rest.
            return AddScoutUser(plan, success, null, null, null);
        }

        public IEnumerator AddScoutUser(
            int plan,
            Action<AddScoutUserResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested,
            Action<float> reportProgress)
        {
            if (AddScoutUserLogic != null)
            {
                return RunWithCancellationToken(AddScoutUserLogic(new AddScoutUserRequest()
                {
                    Plan = plan,
                    Success = x =>
                    {
                        // The order matters for tests that listen to Responded. By the time the
                        // event fires, the caller's success handler has already finished.
                        success(x);
                        ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error == null ? ErrorHandler : error
                }), throwIfCancelRequested);
            }
            // Here reportProgress does reach the client, unlike on the override path.
            return _api.AddScoutUser(
                plan,
                success,
                error == null ? ErrorHandler : error,
                throwIfCancelRequested,
                reportProgress);
        }

        #endregion

        #region GetScoutUserList

        /// <summary>
        /// The override for GetScoutUserList. Like AddScoutUser, its request carries a Plan value.
        /// </summary>
        public Func<GetScoutUserListRequest, IEnumerator> GetScoutUserListLogic { get; set; }

        public IEnumerator GetScoutUserList(
            int plan,
            Action<GetScoutUserListResponse> success)
        {
            return GetScoutUserList(plan, success, null, null, null);
        }

        public IEnumerator GetScoutUserList(
            int plan,
            Action<GetScoutUserListResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested,
            Action<float> reportProgress)
        {
            if (GetScoutUserListLogic != null)
            {
                // Plan is passed through without validation. Zero or negative values reach the
                // delegate as they are.
                return RunWithCancellationToken(GetScoutUserListLogic(new GetScoutUserListRequest()
                {
                    Plan = plan,
                    Success = x =>
                    {
                        success(x);
                        ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error == null ? ErrorHandler : error,
                }), throwIfCancelRequested);
            }
            // The real client gets the same plan value and the resolved error handler.
            return _api.GetScoutUserList(
                plan,
                success,
                error == null ? ErrorHandler : error,
                throwIfCancelRequested,
                reportProgress);
        }

        #endregion

        #region DoScoutUser

        /// <summary>
        /// The override for DoScoutUser. The request carries only TargetUserId and the callbacks.
        /// </summary>
        public Func<DoScoutUserRequest, IEnumerator> DoScoutUserLogic { get; set; }

        public IEnumerator DoScoutUser(
            string targetUserId,
            Action<DoScoutUserResponse> success)
        {
            return DoScoutUser(targetUserId, success, null, null, null);
        }

        public IEnumerator DoScoutUser(
            string targetUserId,
            Action<DoScoutUserResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested,
            Action<float> reportProgress)
        {
            if (DoScoutUserLogic != null)
            {
                // A null targetUserId is not rejected here. It is copied into the request and left
                // for the delegate to handle.
                return RunWithCancellationToken(DoScoutUserLogic(new DoScoutUserRequest()
                {
                    TargetUserId = targetUserId,
                    Success = x =>
                    {
                        success(x);
                        ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error == null ? ErrorHandler : error
                }), throwIfCancelRequested);
            }
            // Without an override, the id and callbacks go straight to _api.DoScoutUser.
            return _api.DoScoutUser(
                targetUserId,
                success,
                error == null ? ErrorHandler : error,
                throwIfCancelRequested,
                reportProgress);
        }

        #endregion

        #region GetScoutClanList

        /// <summary>
        /// The override for GetScoutClanList, an argument-free call whose request holds only
        /// callbacks.
        /// </summary>
        public Func<GetScoutClanListRequest, IEnumerator> GetScoutClanListLogic { get; set; }

        public IEnumerator GetScoutClanList(
            Action<GetScoutClanListResponse> success)
        {
            // Equivalent to calling the full overload with null error, cancellation and progress.
            return GetScoutClanList(success, null, null, null);
        }

        public IEnumerator GetScoutClanList(
            Action<GetScoutClanListResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested,
            Action<float> reportProgress)
        {
            if (GetScoutClanListLogic != null)
            {
                return RunWithCancellationToken(GetScoutClanListLogic(new GetScoutClanListRequest()
                {
                    Success = x =>
                    {
                        // The JsonData passed to RaiseResponded is a fresh parse of the serialised
                        // response. Listeners therefore get the tree produced by ToObject, not the
                        // GetScoutClanListResponse instance itself.
                        success(x);
                        ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error == null ? ErrorHandler : error,
                }), throwIfCancelRequested);
            }
            return _api.GetScoutClanList(
                success,
                error == null ? ErrorHandler : error,
                throwIfCancelRequested,
                reportProgress);
        }

        #endregion

        #region AnswerScout

        /// <summary>
        /// The override for AnswerScout. Its request holds ClanId and Answer alongside the
        /// callbacks.
        /// </summary>
        public Func<AnswerScoutRequest, IEnumerator> AnswerScoutLogic { get; set; }

        public IEnumerator AnswerScout(
            string clanId,
            int answer,
            Action<AnswerScoutResponse> success)
        {
            return AnswerScout(clanId, answer, success, null, null, null);
        }

        public IEnumerator AnswerScout(
            string clanId,
            int answer,
            Action<AnswerScoutResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested,
            Action<float> reportProgress)
        {
            if (AnswerScoutLogic != null)
            {
                // Mirrors AnswerRecruit, except the answer is keyed by clanId rather than by a
                // target user id.
                return RunWithCancellationToken(AnswerScoutLogic(new AnswerScoutRequest()
                {
                    ClanId = clanId,
                    Answer = answer,
                    Success = x =>
                    {
                        success(x);
                        ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error == null ? ErrorHandler : error
                }), throwIfCancelRequested);
            }
            // Error falls back to ErrorHandler here too, so the shared handler sees failures from
            // both answer calls when the caller supplies none.
            return _api.AnswerScout(
                clanId,
                answer,
                success,
                error == null ? ErrorHandler : error,
                throwIfCancelRequested,
                reportProgress);
        }

        #endregion

        #region RemoveClanMember

        /// <summary>
        /// The override for RemoveClanMember. It receives TargetUserId and ForceFlag.
        /// </summary>
        public Func<RemoveClanMemberRequest, IEnumerator> RemoveClanMemberLogic { get; set; }

        public IEnumerator RemoveClanMember(
            string targetUserId,
            int forceFlag,
            Action<RemoveClanMemberResponse> success)
        {
            return RemoveClanMember(targetUserId, forceFlag, success, null, null, null);
        }

        public IEnumerator RemoveClanMember(
            string targetUserId,
            int forceFlag,
            Action<RemoveClanMemberResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested,
            Action<float> reportProgress)
        {
            if (RemoveClanMemberLogic != null)
            {
                // forceFlag is an int copied straight into the request. This code gives no meaning
                // to particular values.
                return RunWithCancellationToken(RemoveClanMemberLogic(new RemoveClanMemberRequest()
                {
                    TargetUserId = targetUserId,
                    ForceFlag = forceFlag,
                    Success = x =>
                    {
                        success(x);
                        ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error == null ? ErrorHandler : error
                }), throwIfCancelRequested);
            }
            // The real call keeps the order target, forceFlag, success, error, cancellation check,
            // progress.
            return _api.RemoveClanMember(
                targetUserId,
                forceFlag,
                success,
                error == null ? ErrorHandler : error,
                throwIfCancelRequested,
                reportProgress);
        }

        #endregion

        #region UpdateClanCp

        /// <summary>
        /// The override for UpdateClanCp, carrying ClanId and AddCp.
        /// </summary>
        public Func<UpdateClanCpRequest, IEnumerator> UpdateClanCpLogic { get; set; }

        public IEnumerator UpdateClanCp(
            string clanId,
            int addCp,
            Action<UpdateClanCpResponse> success)
        {
            return UpdateClanCp(clanId, addCp, success, null, null, null);
        }

        public IEnumerator UpdateClanCp(
            string clanId,
            int addCp,
            Action<UpdateClanCpResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested,
            Action<float> reportProgress)
        {
            if (UpdateClanCpLogic != null)
            {
                // addCp goes into the request unchanged. Negative or zero amounts are not filtered
                // here.
                return RunWithCancellationToken(UpdateClanCpLogic(new UpdateClanCpRequest()
                {
                    ClanId = clanId,
                    AddCp = addCp,
                    Success = x =>
                    {
                        success(x);
                        ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error == null ? ErrorHandler : error
                }), throwIfCancelRequested);
            }
            // Without an override, _api.UpdateClanCp gets the same clanId and addCp.
            return _api.UpdateClanCp(
                clanId,
                addCp,
                success,
                error == null ? ErrorHandler : error,
                throwIfCancelRequested,
                reportProgress);
        }

        #endregion

        #region UpdateClanWinlose

        /// <summary>
        /// The override for UpdateClanWinlose. It takes two separate counters, AddWin and AddLose.
        /// </summary>
        public Func<UpdateClanWinloseRequest, IEnumerator> UpdateClanWinloseLogic { get; set; }

        public IEnumerator UpdateClanWinlose(
            string clanId,
            int addWin,
            int addLose,
            Action<UpdateClanWinloseResponse> success)
        {
            // Argument order is clanId, addWin, addLose, so swapping the two ints at a call site
            // would silently swap the counts.
            return UpdateClanWinlose(clanId, addWin, addLose, success, null, null, null);
        }

        public IEnumerator UpdateClanWinlose(
            string clanId,
            int addWin,
            int addLose,
            Action<UpdateClanWinloseResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested,
            Action<float> reportProgress)
        {
            if (UpdateClanWinloseLogic != null)
            {
                // Both counters are copied as given. For example, addWin 1 and addLose 0 reach the
                // delegate as AddWin = 1 and AddLose = 0.
                return RunWithCancellationToken(UpdateClanWinloseLogic(new UpdateClanWinloseRequest()
                {
                    ClanId = clanId,
                    AddWin = addWin,
                    AddLose = addLose,
                    Success = x =>
                    {
                        success(x);
                        ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error == null ? ErrorHandler : error
                }), throwIfCancelRequested);
            }
            // The real client receives the counters in the same win-then-lose order.
            return _api.UpdateClanWinlose(
                clanId,
                addWin,
                addLose,
                success,
                error == null ? ErrorHandler : error,
                throwIfCancelRequested,
                reportProgress);
        }

        #endregion

        #region UpdateClanPrevRank

        /// <summary>
        /// The override for UpdateClanPrevRank, carrying ClanId and PrevRank.
        /// </summary>
        public Func<UpdateClanPrevRankRequest, IEnumerator> UpdateClanPrevRankLogic { get; set; }

        public IEnumerator UpdateClanPrevRank(
            string clanId,
            int prevRank,
            Action<UpdateClanPrevRankResponse> success)
        {
            return UpdateClanPrevRank(clanId, prevRank, success, null, null, null);
        }

        public IEnumerator UpdateClanPrevRank(
            string clanId,
            int prevRank,
            Action<UpdateClanPrevRankResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested,
            Action<float> reportProgress)
        {
            if (UpdateClanPrevRankLogic != null)
            {
                // prevRank is passed through with no bounds check.
                return RunWithCancellationToken(UpdateClanPrevRankLogic(new UpdateClanPrevRankRequest()
                {
                    ClanId = clanId,
                    PrevRank = prevRank,
                    Success = x =>
                    {
                        success(x);
                        ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error == null ? ErrorHandler : error
                }), throwIfCancelRequested);
            }
            return _api.UpdateClanPrevRank(
                clanId,
                prevRank,
                success,
                error == null ? ErrorHandler : error,
                throwIfCancelRequested,
                reportProgress);
        }

        #endregion

        #region GetGvgTopPre

        /// <summary>
        /// The override for GetGvgTopPre, an argument-free query.
        /// </summary>
        public Func<GetGvgTopPreRequest, IEnumerator> GetGvgTopPreLogic { get; set; }

        public IEnumerator GetGvgTopPre(
            Action<GetGvgTopPreResponse> success)
        {
            return GetGvgTopPre(success, null, null, null);
        }

        public IEnumerator GetGvgTopPre(
            Action<GetGvgTopPreResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested,
            Action<float> reportProgress)
        {
            if (GetGvgTopPreLogic != null)
            {
                // Only Success and Error are set, so a test delegate decides the whole response on
                // its own.
                return RunWithCancellationToken(GetGvgTopPreLogic(new GetGvgTopPreRequest()
                {
                    Success = x =>
                    {
                        success(x);
                        ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error == null ? ErrorHandler : error,
                }), throwIfCancelRequested);
            }
            return _api.GetGvgTopPre(
                success,
                error == null ? ErrorHandler : error,
                throwIfCancelRequested,
                reportProgress);
        }

        #endregion

        #region GetGvgTopEx

        /// <summary>
        /// The override for GetGvgTopEx. Its single ForceUpdate value is an int, not a bool.
        /// </summary>
        public Func<GetGvgTopExRequest, IEnumerator> GetGvgTopExLogic { get; set; }

        public IEnumerator GetGvgTopEx(
            int forceUpdate,
            Action<GetGvgTopExResponse> success)
        {
            return GetGvgTopEx(forceUpdate, success, null, null, null);
        }

        public IEnumerator GetGvgTopEx(
            int forceUpdate,
            Action<GetGvgTopExResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested,
            Action<float> reportProgress)
        {
            if (GetGvgTopExLogic != null)
            {
                // forceUpdate is copied as is. This code does not interpret the value.
                return RunWithCancellationToken(GetGvgTopExLogic(new GetGvgTopExRequest()
                {
                    ForceUpdate = forceUpdate,
                    Success = x =>
                    {
                        success(x);
                        ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error == null ? ErrorHandler : error,
                }), throwIfCancelRequested);
            }
            return _api.GetGvgTopEx(
                forceUpdate,
                success,
                error == null ? ErrorHandler : error,
                throwIfCancelRequested,
                reportProgress);
        }

        #endregion

        #region StartGvgQuest

        /// <summary>
        /// The override for StartGvgQuest, whose request carries five values.
        /// </summary>
        public Func<StartGvgQuestRequest, IEnumerator> StartGvgQuestLogic { get; set; }

        public IEnumerator StartGvgQuest(
            int action,
            long elementId,
            int deck,
            string supportId,
            int boostMode,
            Action<StartGvgQuestResponse> success)
        {
            // The short form still requires all five quest arguments and only defaults error,
            // cancellation and progress.
            return StartGvgQuest(action, elementId, deck, supportId, boostMode, success, null, null, null);
        }

        public IEnumerator StartGvgQuest(
            int action,
            long elementId,
            int deck,
            string supportId,
            int boostMode,
            Action<StartGvgQuestResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested,
            Action<float> reportProgress)
        {
            if (StartGvgQuestLogic != null)
            {
                // Each parameter maps to the property of the same name. elementId is the only
                // long; the rest are int apart from supportId, which is a string.
                return RunWithCancellationToken(StartGvgQuestLogic(new StartGvgQuestRequest()
                {
                    Action = action,
                    ElementId = elementId,
                    Deck = deck,
                    SupportId = supportId,
                    BoostMode = boostMode,
                    Success = x =>
                    {
                        success(x);
                        ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error == null ? ErrorHandler : error
                }), throwIfCancelRequested);
            }
            // Argument order must match the client's signature exactly. Because four of the values
            // share int or long types, a reordering would still compile.
            return _api.StartGvgQuest(
                action,
                elementId,
                deck,
                supportId,
                boostMode,
                success,
                error == null ? ErrorHandler : error,
                throwIfCancelRequested,
                reportProgress);
        }

        #endregion

        #region ClearGvgQuest

        /// <summary>
        /// The override for ClearGvgQuest, whose request carries seven integer counters.
        /// </summary>
        public Func<ClearGvgQuestRequest, IEnumerator> ClearGvgQuestLogic { get; set; }

        public IEnumerator ClearGvgQuest(
            int clearTime,
            int numKilledGoblin,
            int numKilledSkeleton,
            int numKilledArmor,
            int numKilledByKill,
            int numSkillChainMax,
            int hpTotal,
            Action<ClearGvgQuestResponse> success)
        {
            // The seven counters are forwarded positionally. Any swap between them compiles
            // without error because they are all int.
            return ClearGvgQuest(clearTime, numKilledGoblin, numKilledSkeleton, numKilledArmor, numKilledByKill, numSkillChainMax, hpTotal, success, null, null, null);
        }

        public IEnumerator ClearGvgQuest(
            int clearTime,
            int numKilledGoblin,
            int numKilledSkeleton,
            int numKilledArmor,
            int numKilledByKill,
            int numSkillChainMax,
            int hpTotal,
            Action<ClearGvgQuestResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested,
            Action<float> reportProgress)
        {
            if (ClearGvgQuestLogic != null)
            {
                // Each counter is assigned to the request property with the matching name, with no
                // totals or derived values computed here.
                return RunWithCancellationToken(ClearGvgQuestLogic(new ClearGvgQuestRequest()
                {
                    ClearTime = clearTime,
                    NumKilledGoblin = numKilledGoblin,
                    NumKilledSkeleton = numKilledSkeleton,
                    NumKilledArmor = numKilledArmor,
                    NumKilledByKill = numKilledByKill,
                    NumSkillChainMax = numSkillChainMax,
                    HpTotal = hpTotal,
                    Success = x =>
                    {
                        success(x);
                        ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error == null ? ErrorHandler : error
                }), throwIfCancelRequested);
            }
            // The real client receives the same seven counters in declaration order, followed by
            // the callbacks.
            return _api.ClearGvgQuest(
                clearTime,
                numKilledGoblin,
                numKilledSkeleton,
                numKilledArmor,
                numKilledByKill,
                numSkillChainMax,
                hpTotal,
                success,
                error == null ? ErrorHandler : error,
                throwIfCancelRequested,
                reportProgress);
        }

        #endregion

        #region CheerForGvg

        /// <summary>
        /// The override for CheerForGvg, an argument-free call.
        /// </summary>
        public Func<CheerForGvgRequest, IEnumerator> CheerForGvgLogic { get; set; }

        public IEnumerator CheerForGvg(
            Action<CheerForGvgResponse> success)
        {
            return CheerForGvg(success, null, null, null);
        }

        public IEnumerator CheerForGvg(
            Action<CheerForGvgResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested,
            Action<float> reportProgress)
        {
            if (CheerForGvgLogic != null)
            {
                return RunWithCancellationToken(CheerForGvgLogic(new CheerForGvgRequest()
                {
                    Success = x =>
                    {
                        success(x);
                        ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error == null ? ErrorHandler : error,
                }), throwIfCancelRequested);
            }
            // Without an override, only the callbacks and hooks are passed.
            return _api.CheerForGvg(
                success,
                error == null ? ErrorHandler : error,
                throwIfCancelRequested,
                reportProgress);
        }

        #endregion

        #region CheerForGvgMulti

        /// <summary>
        /// The override for CheerForGvgMulti, carrying a Count.
        /// </summary>
        public Func<CheerForGvgMultiRequest, IEnumerator> CheerForGvgMultiLogic { get; set; }

        public IEnumerator CheerForGvgMulti(
            int count,
            Action<CheerForGvgMultiResponse> success)
        {
            return CheerForGvgMulti(count, success, null, null, null);
        }

        public IEnumerator CheerForGvgMulti(
            int count,
            Action<CheerForGvgMultiResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested,
            Action<float> reportProgress)
        {
            if (CheerForGvgMultiLogic != null)
            {
                // count is not checked. Zero or negative values reach the delegate or _api
                // unchanged.
                return RunWithCancellationToken(CheerForGvgMultiLogic(new CheerForGvgMultiRequest()
                {
                    Count = count,
                    Success = x =>
                    {
                        success(x);
                        ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error == null ? ErrorHandler : error,
                }), throwIfCancelRequested);
            }
            return _api.CheerForGvgMulti(
                count,
                success,
                error == null ? ErrorHandler : error,
                throwIfCancelRequested,
                reportProgress);
        }

        #endregion

        #region GetGvgQuestSupporterList

        /// <summary>
        /// The override for GetGvgQuestSupporterList, which has no request arguments.
        /// </summary>
        public Func<GetGvgQuestSupporterListRequest, IEnumerator> GetGvgQuestSupporterListLogic { get; set; }

        public IEnumerator GetGvgQuestSupporterList(
            Action<GetGvgQuestSupporterListResponse> success)
        {
            return GetGvgQuestSupporterList(success, null, null, null);
        }

        public IEnumerator GetGvgQuestSupporterList(
            Action<GetGvgQuestSupporterListResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested,
            Action<float> reportProgress)
        {
            if (GetGvgQuestSupporterListLogic != null)
            {
                // The override result is wrapped for cancellation in the same way as every other
                // call.
                return RunWithCancellationToken(GetGvgQuestSupporterListLogic(new GetGvgQuestSupporterListRequest()
                {
                    Success = x =>
                    {
                        success(x);
                        ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error == null ? ErrorHandler : error,
                }), throwIfCancelRequested);
            }
            return _api.GetGvgQuestSupporterList(
                success,
                error == null ? ErrorHandler : error,
                throwIfCancelRequested,
                reportProgress);
        }

        #endregion

        #region AnswerForGvgSupport

        /// <summary>
        /// The settable hook for AnswerForGvgSupport follows the same Func&lt;Request,
        /// IEnumerator&gt; shape as the other overrides.
        /// </summary>
        public Func<AnswerForGvgSupportRequest, IEnumerator> AnswerForGvgSupportLogic { get; set; }

        #endregion
    }
}
