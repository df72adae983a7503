/*
 * Routes badge, campaign, favorite, blacklist, trophy, account-change and download-list calls
 * either to a replaceable delegate or to the object held in _api. For most operations a public
 * settable Func property is checked on each call. When it is set, the arguments are packed into a
 * request object whose Success wraps the caller's callback, and the coroutine the delegate returns
 * is passed to RunWithCancellationToken together with throwIfCancelRequested. When it is null, the
 * same arguments go straight to the matching _api method. Short overloads fill error, cancellation
 * and progress with null, and on both paths a null error handler is replaced with ErrorHandler.
 */
namespace CalreTo.SummonRoad
{
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public partial class ConnecterDummyServer : ConnecterInterface, IResponseRaiser
{
	/// <summary>
	/// None of these methods contains a yield, so each one runs to completion when called and only
	/// returns an IEnumerator that the caller still has to drive, for example as a Unity coroutine.
	/// CompositionBadgeLogic is therefore read, and if set invoked, at call time. Changing the
	/// property later does not affect a coroutine that was already returned.
	/// </summary>
	public IEnumerator CompositionBadge(long userBadgeId, int numItem, Action<CompositionBadgeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
	{
		// This null check is the only switch between the two paths. Any non-null delegate fully
		// replaces the _api call for this request.
		if (this.CompositionBadgeLogic != null)
		{
			// On this path reportProgress is not forwarded anywhere. Only the delegate's coroutine
			// and throwIfCancelRequested reach RunWithCancellationToken, so a caller that relies
			// on progress callbacks gets none while a delegate is set.
			return RunWithCancellationToken(this.CompositionBadgeLogic(new CompositionBadgeRequest()
			{
				UserBadgeId = userBadgeId,
				NumItem = numItem,
				Success = x =>
				{
					// The caller's callback runs first and RaiseResponded second. If success
					// throws, the response is never raised, and a null success throws a
					// NullReferenceException here. The response's ToJson text is parsed by
					// LitJson's JsonMapper.ToObject into a generic JsonData tree, so listeners
					// receive a JSON view of the response and not the typed object.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				},
				Error = error ?? ErrorHandler
			}), throwIfCancelRequested);
		}
		else
		{
			// The fallback hands all arguments to _api in the same order, including
			// reportProgress. Only the error handler is altered, with a null value swapped for
			// ErrorHandler.
			return this._api.CompositionBadge(userBadgeId, numItem, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}
	}
	/// <summary>
	/// Assigning a function here diverts EquipBadge. The function receives an EquipBadgeRequest
	/// carrying the arguments plus the Success and Error callbacks, and must return the coroutine
	/// to run. Setting it back to null restores the _api path for later calls.
	/// </summary>
	public Func<EquipBadgeRequest, IEnumerator> EquipBadgeLogic { get; set; }

	/// <summary>
	/// Passes null for error, throwIfCancelRequested and reportProgress. The null error becomes
	/// ErrorHandler in the full overload, while the other two nulls travel on unchanged.
	/// </summary>
	public IEnumerator EquipBadge(Boolean equipflg, int position, long userBadgeId, long userCardId, Action<EquipBadgeResponse> success)
	{
		return EquipBadge(equipflg, position, userBadgeId, userCardId, success, null, null, null);
	}

	/// <summary>
	/// For example, EquipBadge(true, 2, 10, 20, cb) with EquipBadgeLogic set builds a request with
	/// Equipflg true, Position 2, UserBadgeId 10 and UserCardId 20. Calling the request's Success
	/// with a response runs cb and then raises that response as JSON.
	/// </summary>
	public IEnumerator EquipBadge(Boolean equipflg, int position, long userBadgeId, long userCardId, Action<EquipBadgeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
	{
		if (this.EquipBadgeLogic != null)
		{
			return RunWithCancellationToken(this.EquipBadgeLogic(new EquipBadgeRequest()
			{
				Equipflg = equipflg,
				Position = position,
				UserBadgeId = userBadgeId,
				UserCardId = userCardId,
				Success = x =>
				{
					// The same order applies here as in CompositionBadge: the caller sees the
					// typed response before RaiseResponded receives its parsed JSON form.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				},
				Error = error ?? ErrorHandler
			}), throwIfCancelRequested);
		}
		else
		{
			return this._api.EquipBadge(equipflg, position, userBadgeId, userCardId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}
	}
	/// <summary>
	/// This hook plays the same role for EquipBadgeMulti. Its request holds a sequence of badge IDs
	/// instead of a single ID and position.
	/// </summary>
	public Func<EquipBadgeMultiRequest, IEnumerator> EquipBadgeMultiLogic { get; set; }

	public IEnumerator EquipBadgeMulti(IEnumerable<string> userBadgeIds, long userCardId, Action<EquipBadgeMultiResponse> success)
	{
		return EquipBadgeMulti(userBadgeIds, userCardId, success, null, null, null);
	}

	/// <summary>
	/// userBadgeIds is stored by reference in the request or handed to _api as is, never
	/// materialized. A lazy sequence is enumerated by whoever reads it, possibly more than once,
	/// and an empty sequence is passed through without any check.
	/// </summary>
	public IEnumerator EquipBadgeMulti(IEnumerable<string> userBadgeIds, long userCardId, Action<EquipBadgeMultiResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
	{
		if (this.EquipBadgeMultiLogic != null)
		{
			return RunWithCancellationToken(this.EquipBadgeMultiLogic(new EquipBadgeMultiRequest()
			{
				UserBadgeIds = userBadgeIds,
				UserCardId = userCardId,
				Success = x =>
				{
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				},
				Error = error ?? ErrorHandler
			}), throwIfCancelRequested);
		}
		else
		{
			// The same IEnumerable instance reaches _api, so any change to the underlying
			// collection before enumeration is visible there.
			return this._api.EquipBadgeMulti(userBadgeIds, userCardId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}
	}
	public Func<UpdateBadgeLockRequest, IEnumerator> UpdateBadgeLockLogic { get; set; }

	/// <summary>
	/// lockflg is an int, unlike the Boolean equipflg. No range check happens here, so whatever
	/// value is given is forwarded unchanged.
	/// </summary>
	public IEnumerator UpdateBadgeLock(int lockflg, long userBadgeId, Action<UpdateBadgeLockResponse> success)
	{
		return UpdateBadgeLock(lockflg, userBadgeId, success, null, null, null);
	}

	public IEnumerator UpdateBadgeLock(int lockflg, long userBadgeId, Action<UpdateBadgeLockResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
	{
		if (this.UpdateBadgeLockLogic != null)
		{
			return RunWithCancellationToken(this.UpdateBadgeLockLogic(new UpdateBadgeLockRequest()
			{
				Lockflg = lockflg,
				UserBadgeId = userBadgeId,
				Success = x =>
				{
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				},
				Error = error ?? ErrorHandler
			}), throwIfCancelRequested);
		}
		else
		{
			// The fallback forwards lockflg and userBadgeId in that order. Both are numeric, so
			// swapped arguments would compile but address the wrong data.
			return this._api.UpdateBadgeLock(lockflg, userBadgeId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}
	}
	public Func<PayoutBadgeRequest, IEnumerator> PayoutBadgeLogic { get; set; }

	/// <summary>
	/// Badge IDs travel as strings here, while the single-badge methods take long. Nothing in this
	/// layer converts or validates them.
	/// </summary>
	public IEnumerator PayoutBadge(IEnumerable<string> userBadgeIds, Action<PayoutBadgeResponse> success)
	{
		return PayoutBadge(userBadgeIds, success, null, null, null);
	}

	public IEnumerator PayoutBadge(IEnumerable<string> userBadgeIds, Action<PayoutBadgeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
	{
		if (this.PayoutBadgeLogic != null)
		{
			// The request wraps the caller's sequence reference directly, so the delegate sees the
			// same collection the caller passed in.
			return RunWithCancellationToken(this.PayoutBadgeLogic(new PayoutBadgeRequest()
			{
				UserBadgeIds = userBadgeIds,
				Success = x =>
				{
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				},
				Error = error ?? ErrorHandler
			}), throwIfCancelRequested);
		}
		else
		{
			return this._api.PayoutBadge(userBadgeIds, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}
	}
	public Func<GetBadgeCompositionItemRequest, IEnumerator> GetBadgeCompositionItemLogic { get; set; }

	/// <summary>
	/// Only one badge ID is sent. Null handling and defaults for the other arguments follow the
	/// shared pattern.
	/// </summary>
	public IEnumerator GetBadgeCompositionItem(long userBadgeId, Action<GetBadgeCompositionItemResponse> success)
	{
		return GetBadgeCompositionItem(userBadgeId, success, null, null, null);
	}

	public IEnumerator GetBadgeCompositionItem(long userBadgeId, Action<GetBadgeCompositionItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
	{
		if (this.GetBadgeCompositionItemLogic != null)
		{
			return RunWithCancellationToken(this.GetBadgeCompositionItemLogic(new GetBadgeCompositionItemRequest()
			{
				UserBadgeId = userBadgeId,
				Success = x =>
				{
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				},
				Error = error ?? ErrorHandler
			}), throwIfCancelRequested);
		}
		else
		{
			return this._api.GetBadgeCompositionItem(userBadgeId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}
	}
	public Func<GetCampaignListRequest, IEnumerator> GetCampaignListLogic { get; set; }

	/// <summary>
	/// This call takes no request parameters, so the request object carries only the Success and
	/// Error callbacks.
	/// </summary>
	public IEnumerator GetCampaignList(Action<GetCampaignListResponse> success)
	{
		return GetCampaignList(success, null, null, null);
	}

	public IEnumerator GetCampaignList(Action<GetCampaignListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
	{
		if (this.GetCampaignListLogic != null)
		{
			// The delegate still receives a fresh request object on every call, even though it has
			// no data fields to read.
			return RunWithCancellationToken(this.GetCampaignListLogic(new GetCampaignListRequest()
			{
				Success = x =>
				{
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				},
				Error = error ?? ErrorHandler
			}), throwIfCancelRequested);
		}
		else
		{
			return this._api.GetCampaignList(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}
	}
	public Func<UseSerialCodeRequest, IEnumerator> UseSerialCodeLogic { get; set; }

	/// <summary>
	/// campaignId and serialCode are forwarded as given. A null or empty serialCode is not rejected
	/// at this layer.
	/// </summary>
	public IEnumerator UseSerialCode(int campaignId, string serialCode, Action<UseSerialCodeResponse> success)
	{
		return UseSerialCode(campaignId, serialCode, success, null, null, null);
	}

	public IEnumerator UseSerialCode(int campaignId, string serialCode, Action<UseSerialCodeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
	{
		if (this.UseSerialCodeLogic != null)
		{
			return RunWithCancellationToken(this.UseSerialCodeLogic(new UseSerialCodeRequest()
			{
				CampaignId = campaignId,
				SerialCode = serialCode,
				Success = x =>
				{
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				},
				Error = error ?? ErrorHandler
			}), throwIfCancelRequested);
		}
		else
		{
			// Both values reach _api unchanged, together with the resolved error handler.
			return this._api.UseSerialCode(campaignId, serialCode, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}
	}
	public Func<GetFavoriteUserListRequest, IEnumerator> GetFavoriteUserListLogic { get; set; }

	/// <summary>
	/// Like GetCampaignList, the request carries only callbacks, so a delegate can only choose the
	/// response to send.
	/// </summary>
	public IEnumerator GetFavoriteUserList(Action<GetFavoriteUserListResponse> success)
	{
		return GetFavoriteUserList(success, null, null, null);
	}

	public IEnumerator GetFavoriteUserList(Action<GetFavoriteUserListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
	{
		if (this.GetFavoriteUserListLogic != null)
		{
			return RunWithCancellationToken(this.GetFavoriteUserListLogic(new GetFavoriteUserListRequest()
			{
				Success = x =>
				{
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				},
				Error = error ?? ErrorHandler
			}), throwIfCancelRequested);
		}
		else
		{
			return this._api.GetFavoriteUserList(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}
	}
	public Func<AddFavoriteUserRequest, IEnumerator> AddFavoriteUserLogic { get; set; }

	/// <summary>
	/// targetUserId is forwarded without any check. Add, Remove and the blacklist variants below
	/// share this exact shape and differ only in request and response types.
	/// </summary>
	public IEnumerator AddFavoriteUser(long targetUserId, Action<AddFavoriteUserResponse> success)
	{
		return AddFavoriteUser(targetUserId, success, null, null, null);
	}

	public IEnumerator AddFavoriteUser(long targetUserId, Action<AddFavoriteUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
	{
		if (this.AddFavoriteUserLogic != null)
		{
			return RunWithCancellationToken(this.AddFavoriteUserLogic(new AddFavoriteUserRequest()
			{
				TargetUserId = targetUserId,
				Success = x =>
				{
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				},
				Error = error ?? ErrorHandler
			}), throwIfCancelRequested);
		}
		else
		{
			return this._api.AddFavoriteUser(targetUserId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}
	}
	public Func<RemoveFavoriteUserRequest, IEnumerator> RemoveFavoriteUserLogic { get; set; }

	/// <summary>
	/// This mirrors AddFavoriteUser. A delegate set on RemoveFavoriteUserLogic is entirely
	/// independent of AddFavoriteUserLogic, so setting one leaves the other on the _api path.
	/// </summary>
	public IEnumerator RemoveFavoriteUser(long targetUserId, Action<RemoveFavoriteUserResponse> success)
	{
		return RemoveFavoriteUser(targetUserId, success, null, null, null);
	}

	public IEnumerator RemoveFavoriteUser(long targetUserId, Action<RemoveFavoriteUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
	{
		if (this.RemoveFavoriteUserLogic != null)
		{
			return RunWithCancellationToken(this.RemoveFavoriteUserLogic(new RemoveFavoriteUserRequest()
			{
				TargetUserId = targetUserId,
				Success = x =>
				{
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				},
				Error = error ?? ErrorHandler
			}), throwIfCancelRequested);
		}
		else
		{
			return this._api.RemoveFavoriteUser(targetUserId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}
	}
	public Func<GetBlacklistUserListRequest, IEnumerator> GetBlacklistUserListLogic { get; set; }

	/// <summary>
	/// This parameterless list call follows the same callback-only request shape as
	/// GetFavoriteUserList.
	/// </summary>
	public IEnumerator GetBlacklistUserList(Action<GetBlacklistUserListResponse> success)
	{
		return GetBlacklistUserList(success, null, null, null);
	}

	public IEnumerator GetBlacklistUserList(Action<GetBlacklistUserListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
	{
		if (this.GetBlacklistUserListLogic != null)
		{
			return RunWithCancellationToken(this.GetBlacklistUserListLogic(new GetBlacklistUserListRequest()
			{
				Success = x =>
				{
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				},
				Error = error ?? ErrorHandler
			}), throwIfCancelRequested);
		}
		else
		{
			return this._api.GetBlacklistUserList(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}
	}
	public Func<AddBlacklistUserRequest, IEnumerator> AddBlacklistUserLogic { get; set; }

	/// <summary>
	/// The same single-ID pattern as the favorite-user methods applies, with a separate hook
	/// property.
	/// </summary>
	public IEnumerator AddBlacklistUser(long targetUserId, Action<AddBlacklistUserResponse> success)
	{
		return AddBlacklistUser(targetUserId, success, null, null, null);
	}

	public IEnumerator AddBlacklistUser(long targetUserId, Action<AddBlacklistUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
	{
		if (this.AddBlacklistUserLogic != null)
		{
			return RunWithCancellationToken(this.AddBlacklistUserLogic(new AddBlacklistUserRequest()
			{
				TargetUserId = targetUserId,
				Success = x =>
				{
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				},
				Error = error ?? ErrorHandler
			}), throwIfCancelRequested);
		}
		else
		{
			return this._api.AddBlacklistUser(targetUserId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}
	}
	public Func<RemoveBlacklistUserRequest, IEnumerator> RemoveBlacklistUserLogic { get; set; }

	/// <summary>
	/// This has the same shape as AddBlacklistUser. Each direction must be hooked separately.
	/// </summary>
	public IEnumerator RemoveBlacklistUser(long targetUserId, Action<RemoveBlacklistUserResponse> success)
	{
		return RemoveBlacklistUser(targetUserId, success, null, null, null);
	}

	public IEnumerator RemoveBlacklistUser(long targetUserId, Action<RemoveBlacklistUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
	{
		if (this.RemoveBlacklistUserLogic != null)
		{
			return RunWithCancellationToken(this.RemoveBlacklistUserLogic(new RemoveBlacklistUserRequest()
			{
				TargetUserId = targetUserId,
				Success = x =>
				{
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				},
				Error = error ?? ErrorHandler
			}), throwIfCancelRequested);
		}
		else
		{
			return this._api.RemoveBlacklistUser(targetUserId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}
	}
	public Func<GetUserTrophyListRequest, IEnumerator> GetUserTrophyListLogic { get; set; }

	/// <summary>
	/// This request has no data fields. The response is raised as JSON after the caller's callback,
	/// just like every other delegate path in this file.
	/// </summary>
	public IEnumerator GetUserTrophyList(Action<GetUserTrophyListResponse> success)
	{
		return GetUserTrophyList(success, null, null, null);
	}

	public IEnumerator GetUserTrophyList(Action<GetUserTrophyListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
	{
		if (this.GetUserTrophyListLogic != null)
		{
			return RunWithCancellationToken(this.GetUserTrophyListLogic(new GetUserTrophyListRequest()
			{
				Success = x =>
				{
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				},
				Error = error ?? ErrorHandler
			}), throwIfCancelRequested);
		}
		else
		{
			return this._api.GetUserTrophyList(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}
	}
	public Func<GetUserTrophyRewardRequest, IEnumerator> GetUserTrophyRewardLogic { get; set; }

	/// <summary>
	/// recordId is an int, not a long like the user and badge IDs. It is forwarded unchanged.
	/// </summary>
	public IEnumerator GetUserTrophyReward(int recordId, Action<GetUserTrophyRewardResponse> success)
	{
		return GetUserTrophyReward(recordId, success, null, null, null);
	}

	public IEnumerator GetUserTrophyReward(int recordId, Action<GetUserTrophyRewardResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
	{
		if (this.GetUserTrophyRewardLogic != null)
		{
			return RunWithCancellationToken(this.GetUserTrophyRewardLogic(new GetUserTrophyRewardRequest()
			{
				RecordId = recordId,
				Success = x =>
				{
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				},
				Error = error ?? ErrorHandler
			}), throwIfCancelRequested);
		}
		else
		{
			return this._api.GetUserTrophyReward(recordId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}
	}
	public Func<GetUserChangeIdRequest, IEnumerator> GetUserChangeIdLogic { get; set; }

	/// <summary>
	/// This takes no inputs, so a delegate can only decide which response or error to deliver.
	/// </summary>
	public IEnumerator GetUserChangeId(Action<GetUserChangeIdResponse> success)
	{
		return GetUserChangeId(success, null, null, null);
	}

	public IEnumerator GetUserChangeId(Action<GetUserChangeIdResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
	{
		if (this.GetUserChangeIdLogic != null)
		{
			return RunWithCancellationToken(this.GetUserChangeIdLogic(new GetUserChangeIdRequest()
			{
				Success = x =>
				{
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				},
				Error = error ?? ErrorHandler
			}), throwIfCancelRequested);
		}
		else
		{
			return this._api.GetUserChangeId(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}
	}
	public Func<SetUserChangePassRequest, IEnumerator> SetUserChangePassLogic { get; set; }

	/// <summary>
	/// pass is stored in the request's Pass field as a plain string. Only the response is
	/// serialized for RaiseResponded, so the password reaches listeners only if the response object
	/// itself contains it.
	/// </summary>
	public IEnumerator SetUserChangePass(string pass, Action<SetUserChangePassResponse> success)
	{
		return SetUserChangePass(pass, success, null, null, null);
	}

	public IEnumerator SetUserChangePass(string pass, Action<SetUserChangePassResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
	{
		if (this.SetUserChangePassLogic != null)
		{
			return RunWithCancellationToken(this.SetUserChangePassLogic(new SetUserChangePassRequest()
			{
				Pass = pass,
				Success = x =>
				{
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				},
				Error = error ?? ErrorHandler
			}), throwIfCancelRequested);
		}
		else
		{
			return this._api.SetUserChangePass(pass, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}
	}
	public Func<DoUserChangeRequest, IEnumerator> DoUserChangeLogic { get; set; }

	/// <summary>
	/// changeId, pass and deviceinfo are all strings, so passing them in the wrong order compiles
	/// and silently sends the wrong values. The short overload keeps their order when forwarding.
	/// </summary>
	public IEnumerator DoUserChange(string changeId, string pass, string deviceinfo, Action<DoUserChangeResponse> success)
	{
		return DoUserChange(changeId, pass, deviceinfo, success, null, null, null);
	}

	public IEnumerator DoUserChange(string changeId, string pass, string deviceinfo, Action<DoUserChangeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
	{
		if (this.DoUserChangeLogic != null)
		{
			// The three strings map one-to-one onto ChangeId, Pass and Deviceinfo.
			return RunWithCancellationToken(this.DoUserChangeLogic(new DoUserChangeRequest()
			{
				ChangeId = changeId,
				Pass = pass,
				Deviceinfo = deviceinfo,
				Success = x =>
				{
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				},
				Error = error ?? ErrorHandler
			}), throwIfCancelRequested);
		}
		else
		{
			return this._api.DoUserChange(changeId, pass, deviceinfo, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}
	}
	public Func<GetDownloadUrlListRequest, IEnumerator> GetDownloadUrlListLogic { get; set; }

	/// <summary>
	/// clientVer, resourceVer and devicetype are all ints, so their order is not checked by the
	/// compiler. This overload forwards them in the same order to the full overload, with null
	/// error, cancellation and progress.
	/// </summary>
	public IEnumerator GetDownloadUrlList(int clientVer, int resourceVer, int devicetype, Action<GetDownloadUrlListResponse> success)
	{
		return GetDownloadUrlList(clientVer, resourceVer, devicetype, success, null, null, null);
	}
}
}
