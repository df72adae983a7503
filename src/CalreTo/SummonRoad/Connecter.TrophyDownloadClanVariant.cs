/*
 * Builds coroutine pipelines for a set of server calls on the Connecter partial class and reports
 * each result through a caller callback. Every full overload follows the same order: a Before step
 * runs first. Next, DoParallelShort runs a group holding an event coroutine object beside the
 * matching Imp coroutine. An After step comes last. That sequence goes to DoSequencial with a
 * callback that hands the event object's Response to success, and with either the caller's error
 * handler or the shared netProcesser.Error. Each short overload forwards to its full form with
 * null error, cancel check and progress reporter. After the sequence, the class-wide useed flag is
 * set to false when netProcesser.TaskCount is exactly 1.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rpcoder;
using Connecter.Shared;
using ProtoBuf;
using ProtoBuf.Meta;
using DebugTool = NDreamLib.DebugTool;

namespace CalreTo.SummonRoad
{
public partial class Connecter : ConnecterInterface, IResponseRaiser
{
	/// <summary>
	/// ブラックリストから削除.
	/// </summary>
	public IEnumerator RemoveBlacklistUser(long targetUserId, System.Action<RemoveBlacklistUserResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		// Both inner lists must exist before the indexed Adds below. Slot 0 takes the event object
		// and slot 1 takes the Imp coroutine. Without these two Adds, parallelList[0] would throw
		// ArgumentOutOfRangeException.
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// This method is an iterator, so this list building runs only when the returned enumerator
		// is first advanced, not when RemoveBlacklistUser is called. targetUserId goes unchanged
		// to the Before, Imp and After steps.
		list.Add(BeforeRemoveBlacklistUser(targetUserId));
		// イベント
		EventGetRemoveBlacklistUserCoroutine eventPart = new EventGetRemoveBlacklistUserCoroutine();
		// The event object is also kept in the local eventPart so the completion callback can read
		// its Response. The lambda captures the variable, so Response is read when the callback
		// runs, not when the object is built.
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpRemoveBlacklistUser(targetUserId));
		// The entries are appended in order, so DoSequencial receives three: index 0 is Before,
		// index 1 is the DoParallelShort result and index 2 is After.
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterRemoveBlacklistUser(targetUserId));


		// Error handler choice: success set with error null takes this branch and uses
		// netProcesser.Error. Any non-null error takes the second branch, whatever success is.
		// Both null falls to the last branch, again with netProcesser.Error. Example: success=null
		// and error=h uses h, and the callback then does nothing.
		if (success != null && error == null)
		{
			// The callback ignores its argument a and passes eventPart.Response instead. So
			// success receives whatever the event object holds when DoSequencial invokes the
			// callback.
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// This is reached only after the yield above resumes, so useed keeps its value until
			// the whole sequence ends. It is cleared only when TaskCount is exactly 1 at that
			// moment. With a count of 2, for example, it stays as it was.
			useed = false;
		}
	}

	/// <summary>
	/// ユーザ保護獲得情報を取得
	/// </summary>
	public IEnumerator GetUserTrophyList(System.Action<GetUserTrophyListResponse> success)
	{
		// Null is passed for error, throwIfCancelRequested and reportProgress, so failures go to
		// netProcesser.Error. This is a plain return, so the full overload's body does not start
		// until the caller advances the enumerator.
		return GetUserTrophyList(success, null, null, null);
	}
	/// <summary>
	/// ユーザ保護獲得情報を取得
	/// </summary>
	public IEnumerator GetUserTrophyList(System.Action<GetUserTrophyListResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		// The two slots line up with the indexes used below: the event object at 0 and the Imp
		// coroutine at 1.
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// The Before, Imp and After steps for this call take no arguments.
		list.Add(BeforeGetUserTrophyList());
		// イベント
		EventGetUserTrophyListCoroutine eventPart = new EventGetUserTrophyListCoroutine();
		// This is the same object the completion callback reads Response from, so it has to be
		// this instance that goes into the parallel group.
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpGetUserTrophyList());
		// DoParallelShort receives the whole two-slot list. The After step is added only after it,
		// so After comes behind the parallel group in the sequence.
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterGetUserTrophyList());


		if (success != null && error == null)
		{
			// No null check is needed here, because this branch is entered only when success is
			// non-null.
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			// A caller-supplied handler replaces netProcesser.Error for this call only. success
			// may still be null here, hence the check inside the lambda.
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			// This is reached only when both success and error are null. The callback then does
			// nothing, and failures go to netProcesser.Error.
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// This is the same end-of-call step as in every full overload here: useed becomes
			// false only when netProcesser.TaskCount equals 1 after the sequence.
			useed = false;
		}
	}

	/// <summary>
	/// ユーザ保護獲得報酬を取得.
	/// </summary>
	public IEnumerator GetUserTrophyReward(int recordId, System.Action<GetUserTrophyRewardResponse> success)
	{
		// recordId is forwarded as given, with null error handler, cancel check and progress
		// reporter.
		return GetUserTrophyReward(recordId, success, null, null, null);
	}
	/// <summary>
	/// ユーザ保護獲得報酬を取得.
	/// </summary>
	public IEnumerator GetUserTrophyReward(int recordId, System.Action<GetUserTrophyRewardResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// recordId is passed to all three steps, Before, Imp and After, so each sees the same
		// value the caller gave.
		list.Add(BeforeGetUserTrophyReward(recordId));
		// イベント
		EventGetUserTrophyRewardCoroutine eventPart = new EventGetUserTrophyRewardCoroutine();
		// eventPart's Response is the value later given to success. The Imp coroutine beside it in
		// slot 1 receives only recordId.
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpGetUserTrophyReward(recordId));
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterGetUserTrophyReward(recordId));


		// With success set and no error handler, this branch routes failures to
		// netProcesser.Error. Example: GetUserTrophyReward(5, cb) comes here through the short
		// overload.
		if (success != null && error == null)
		{
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// The flag is touched only once the sequence has finished. An exception or a
			// never-ending sequence leaves it unchanged.
			useed = false;
		}
	}

	/// <summary>
	/// ユーザ引き継ぎコード発行.
	/// </summary>
	public IEnumerator GetUserChangeId(System.Action<GetUserChangeIdResponse> success)
	{
		// The short form gives no way to cancel or to observe progress, since both delegates are
		// passed as null.
		return GetUserChangeId(success, null, null, null);
	}
	/// <summary>
	/// ユーザ引き継ぎコード発行.
	/// </summary>
	public IEnumerator GetUserChangeId(System.Action<GetUserChangeIdResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// No parameters exist for this call, so the Before, Imp and After steps are all invoked
		// without arguments.
		list.Add(BeforeGetUserChangeId());
		// イベント
		EventGetUserChangeIdCoroutine eventPart = new EventGetUserChangeIdCoroutine();
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpGetUserChangeId());
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterGetUserChangeId());


		// The three branches differ only in the handler passed to DoSequencial. Branches one and
		// three both use netProcesser.Error.
		if (success != null && error == null)
		{
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// useed is set here and nowhere else in these methods, so every call in this group can
			// only clear it, never set it.
			useed = false;
		}
	}

	/// <summary>
	/// ユーザ引き継ぎパスコード設定.
	/// </summary>
	public IEnumerator SetUserChangePass(string pass, System.Action<SetUserChangePassResponse> success)
	{
		// pass is forwarded unchanged. The full overload does no checks on it before handing it to
		// the steps.
		return SetUserChangePass(pass, success, null, null, null);
	}
	/// <summary>
	/// ユーザ引き継ぎパスコード設定.
	/// </summary>
	public IEnumerator SetUserChangePass(string pass, System.Action<SetUserChangePassResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// The same pass string reaches Before, Imp and After. A null or empty value is passed
		// through as is.
		list.Add(BeforeSetUserChangePass(pass));
		// イベント
		EventSetUserChangePassCoroutine eventPart = new EventSetUserChangePassCoroutine();
		// The event object sits in the first parallel slot, independent of the pass argument.
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpSetUserChangePass(pass));
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterSetUserChangePass(pass));


		if (success != null && error == null)
		{
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			// Example: SetUserChangePass("x", null, h, null, null) lands here, uses h for failures
			// and calls no success callback.
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// This runs after the callback stage, so by the time useed may be cleared, success has
			// already had its chance to run.
			useed = false;
		}
	}

	/// <summary>
	/// ユーザ引き継ぎ実行.
	/// </summary>
	public IEnumerator DoUserChange(string changeId, string pass, string deviceinfo, System.Action<DoUserChangeResponse> success)
	{
		// All three strings are forwarded in the order changeId, pass, deviceinfo, followed by
		// three nulls.
		return DoUserChange(changeId, pass, deviceinfo, success, null, null, null);
	}
	/// <summary>
	/// ユーザ引き継ぎ実行.
	/// </summary>
	public IEnumerator DoUserChange(string changeId, string pass, string deviceinfo, System.Action<DoUserChangeResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// The three strings keep the same positional order in all three steps, so reordering
		// parameters here would also have to change the Before, Imp and After calls.
		list.Add(BeforeDoUserChange(changeId, pass, deviceinfo));
		// イベント
		EventDoUserChangeCoroutine eventPart = new EventDoUserChangeCoroutine();
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpDoUserChange(changeId, pass, deviceinfo));
		list.Add(DoParallelShort(parallelList));
		// The After step receives the original arguments again, not anything taken from the
		// response.
		list.Add(AfterDoUserChange(changeId, pass, deviceinfo));


		if (success != null && error == null)
		{
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			// A non-null error always wins, so even with success set the caller's handler replaces
			// netProcesser.Error.
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// The check reads netProcesser.TaskCount at this moment, so tasks started elsewhere
			// while this sequence ran affect whether useed is cleared.
			useed = false;
		}
	}

	/// <summary>
	/// ダウンロードURLリストを取得.次回以降DLはGetFirstDownloadUrlListを使用のこと
	/// </summary>
	public IEnumerator GetDownloadUrlList(int clientVer, int resourceVer, int devicetype, System.Action<GetDownloadUrlListResponse> success)
	{
		// The three integers are forwarded unchanged in the order clientVer, resourceVer,
		// devicetype.
		return GetDownloadUrlList(clientVer, resourceVer, devicetype, success, null, null, null);
	}
	/// <summary>
	/// ダウンロードURLリストを取得.次回以降DLはGetFirstDownloadUrlListを使用のこと
	/// </summary>
	public IEnumerator GetDownloadUrlList(int clientVer, int resourceVer, int devicetype, System.Action<GetDownloadUrlListResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// All three version and device integers go to each step in the same order. Swapping two
		// int arguments would still compile, so the order has to be kept by hand.
		list.Add(BeforeGetDownloadUrlList(clientVer, resourceVer, devicetype));
		// イベント
		EventGetDownloadUrlListCoroutine eventPart = new EventGetDownloadUrlListCoroutine();
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpGetDownloadUrlList(clientVer, resourceVer, devicetype));
		list.Add(DoParallelShort(parallelList));
		// This After step is the last entry in the sequence and runs after the parallel group.
		list.Add(AfterGetDownloadUrlList(clientVer, resourceVer, devicetype));


		if (success != null && error == null)
		{
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			// The caller's handler is used for this call. The callback still forwards
			// eventPart.Response when success is supplied.
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// This is the same end-of-sequence flag reset as the other calls, tied to a TaskCount
			// of exactly 1.
			useed = false;
		}
	}

	/// <summary>
	/// ダウンロードURLリストを取得EXでは、DLする量を減らせます.
	/// </summary>
	public IEnumerator GetDownloadUrlListEx(int clientVer, int resourceVer, int devicetype, System.Action<GetDownloadUrlListExResponse> success)
	{
		// This mirrors GetDownloadUrlList's short form, but the response type is
		// GetDownloadUrlListExResponse.
		return GetDownloadUrlListEx(clientVer, resourceVer, devicetype, success, null, null, null);
	}
	/// <summary>
	/// ダウンロードURLリストを取得EXでは、DLする量を減らせます.
	/// </summary>
	public IEnumerator GetDownloadUrlListEx(int clientVer, int resourceVer, int devicetype, System.Action<GetDownloadUrlListExResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// The argument order matches GetDownloadUrlList, so the same three integers can be passed
		// to either call.
		list.Add(BeforeGetDownloadUrlListEx(clientVer, resourceVer, devicetype));
		// イベント
		EventGetDownloadUrlListExCoroutine eventPart = new EventGetDownloadUrlListExCoroutine();
		// This event object's Response is typed for the Ex call and is what success receives.
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpGetDownloadUrlListEx(clientVer, resourceVer, devicetype));
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterGetDownloadUrlListEx(clientVer, resourceVer, devicetype));


		if (success != null && error == null)
		{
			// Example: GetDownloadUrlListEx(1, 2, 3, cb) reaches this branch with
			// netProcesser.Error as the handler.
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// The reset happens only after the full Before, parallel and After sequence has
			// finished.
			useed = false;
		}
	}

	/// <summary>
	/// ダウンロードURLリストを取得.サーバーよりも先にクライアントから使われることを想定
	/// </summary>
	public IEnumerator GetFirstDownloadUrlList(int clientVer, int resourceVer, int devicetype, System.Action<GetFirstDownloadUrlListResponse> success)
	{
		// The shape is the same as the other download-list calls, with null error, cancel and
		// progress delegates.
		return GetFirstDownloadUrlList(clientVer, resourceVer, devicetype, success, null, null, null);
	}
	/// <summary>
	/// ダウンロードURLリストを取得.サーバーよりも先にクライアントから使われることを想定
	/// </summary>
	public IEnumerator GetFirstDownloadUrlList(int clientVer, int resourceVer, int devicetype, System.Action<GetFirstDownloadUrlListResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// The three integers go unchanged to Before, Imp and After, in that order.
		list.Add(BeforeGetFirstDownloadUrlList(clientVer, resourceVer, devicetype));
		// イベント
		EventGetFirstDownloadUrlListCoroutine eventPart = new EventGetFirstDownloadUrlListCoroutine();
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpGetFirstDownloadUrlList(clientVer, resourceVer, devicetype));
		// The Imp coroutine is the second slot's only entry. The event object is the first slot's
		// only entry.
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterGetFirstDownloadUrlList(clientVer, resourceVer, devicetype));


		if (success != null && error == null)
		{
			// The lambda calls success directly, since this branch guarantees it is non-null.
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// The flag is cleared only when exactly one task remains counted by netProcesser.
			useed = false;
		}
	}

	/// <summary>
	/// 団結を作る.
	/// </summary>
	public IEnumerator CreateClan(string name, string summary, int styleId, int limit, System.Action<CreateClanResponse> success)
	{
		// name, summary, styleId and limit are forwarded in declaration order with three nulls.
		return CreateClan(name, summary, styleId, limit, success, null, null, null);
	}
	/// <summary>
	/// 団結を作る.
	/// </summary>
	public IEnumerator CreateClan(string name, string summary, int styleId, int limit, System.Action<CreateClanResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// Two strings and two ints go to every step. Reordering styleId and limit would still
		// compile but would swap their meaning in Before, Imp and After.
		list.Add(BeforeCreateClan(name, summary, styleId, limit));
		// イベント
		EventCreateClanCoroutine eventPart = new EventCreateClanCoroutine();
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpCreateClan(name, summary, styleId, limit));
		list.Add(DoParallelShort(parallelList));
		// After receives the same four inputs as Before and Imp, not values from the response.
		list.Add(AfterCreateClan(name, summary, styleId, limit));


		if (success != null && error == null)
		{
			// The callback reads eventPart.Response when invoked, so it sees what the event object
			// holds after the parallel group has run.
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// This flag reset is common to every full overload in this file.
			useed = false;
		}
	}

	/// <summary>
	/// 団結情報を取得.
	/// </summary>
	public IEnumerator GetClan(System.Action<GetClanResponse> success)
	{
		// This is the argument-free short form. Only success is kept, and everything else is null.
		return GetClan(success, null, null, null);
	}
	/// <summary>
	/// 団結情報を取得.
	/// </summary>
	public IEnumerator GetClan(System.Action<GetClanResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// The Before step takes no arguments for this call.
		list.Add(BeforeGetClan());
		// イベント
		EventGetClanCoroutine eventPart = new EventGetClanCoroutine();
		// The event object occupies slot 0, as in every method here. Its Response becomes the
		// success argument.
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpGetClan());
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterGetClan());


		if (success != null && error == null)
		{
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			// A non-null error is used regardless of success. If success is null, the callback is
			// a no-op.
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// This runs only after the yield resumes, at the very end of the coroutine.
			useed = false;
		}
	}

	/// <summary>
	/// 団結情報を取得.
	/// </summary>
	public IEnumerator GetClanInfo(long clanId, System.Action<GetClanInfoResponse> success)
	{
		// clanId is a long here and is forwarded unchanged.
		return GetClanInfo(clanId, success, null, null, null);
	}
	/// <summary>
	/// 団結情報を取得.
	/// </summary>
	public IEnumerator GetClanInfo(long clanId, System.Action<GetClanInfoResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// The same clanId value reaches all three steps.
		list.Add(BeforeGetClanInfo(clanId));
		// イベント
		EventGetClanInfoCoroutine eventPart = new EventGetClanInfoCoroutine();
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpGetClanInfo(clanId));
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterGetClanInfo(clanId));


		if (success != null && error == null)
		{
			// Example: GetClanInfo(42, cb) takes this branch, and cb later receives
			// eventPart.Response.
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// useed is cleared only on TaskCount == 1. Otherwise it stays as it was.
			useed = false;
		}
	}
	/// <summary>
	/// 団結基本情報を取得.
	/// </summary>
	public IEnumerator GetClanBase(System.Action<GetClanBaseResponse> success)
	{
		// This forwards with null error, cancel check and progress reporter, so the full overload
		// picks netProcesser.Error.
		return GetClanBase(success, null, null, null);
	}
	/// <summary>
	/// 団結基本情報を取得.
	/// </summary>
	public IEnumerator GetClanBase(System.Action<GetClanBaseResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// No arguments are passed to the Before step for this call.
		list.Add(BeforeGetClanBase());
		// イベント
		EventGetClanBaseCoroutine eventPart = new EventGetClanBaseCoroutine();
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpGetClanBase());
		// DoParallelShort gets the two-slot list. Its result is the middle entry of the sequence.
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterGetClanBase());


		if (success != null && error == null)
		{
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			// The caller's handler is used only for this call. netProcesser.Error is not replaced
			// globally.
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// The reset depends on the shared netProcesser count at this instant.
			useed = false;
		}
	}

	/// <summary>
	/// 団結装備情報を取得.
	/// </summary>
	public IEnumerator GetClanEquip(System.Action<GetClanEquipResponse> success)
	{
		// This is the short form with no request parameters besides success.
		return GetClanEquip(success, null, null, null);
	}
	/// <summary>
	/// 団結装備情報を取得.
	/// </summary>
	public IEnumerator GetClanEquip(System.Action<GetClanEquipResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// The Before, Imp and After steps for this call are all parameterless.
		list.Add(BeforeGetClanEquip());
		// イベント
		EventGetClanEquipCoroutine eventPart = new EventGetClanEquipCoroutine();
		// eventPart must be the same instance captured by the callback below, or success would get
		// a different Response.
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpGetClanEquip());
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterGetClanEquip());


		if (success != null && error == null)
		{
			// This branch applies when success is given and error is null, the usual case through
			// the short overload.
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// The flag is cleared after completion only when one task is counted.
			useed = false;
		}
	}

	/// <summary>
	/// 団結強化装備への投資.
	/// </summary>
	public IEnumerator ContributionClanEquip(int equipId, int value, System.Action<ContributionClanEquipResponse> success)
	{
		// equipId and value are forwarded in that order, both ints.
		return ContributionClanEquip(equipId, value, success, null, null, null);
	}
	/// <summary>
	/// 団結強化装備への投資.
	/// </summary>
	public IEnumerator ContributionClanEquip(int equipId, int value, System.Action<ContributionClanEquipResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// Both ints go to each step in the same order. Swapping them would compile silently.
		list.Add(BeforeContributionClanEquip(equipId, value));
		// イベント
		EventContributionClanEquipCoroutine eventPart = new EventContributionClanEquipCoroutine();
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpContributionClanEquip(equipId, value));
		list.Add(DoParallelShort(parallelList));
		// The After step sees the original equipId and value, unaffected by the response.
		list.Add(AfterContributionClanEquip(equipId, value));


		if (success != null && error == null)
		{
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			// Example: ContributionClanEquip(3, 100, null, h, null, null) uses h and calls no
			// success callback.
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// This is the same completion step as the other calls: useed becomes false only when
			// TaskCount equals 1.
			useed = false;
		}
	}

	/// <summary>
	/// 団結名を更新
	/// </summary>
	public IEnumerator UpdateClanName(string clanName, System.Action<UpdateClanNameResponse> success)
	{
		// clanName is forwarded unchanged, with null for the remaining delegates.
		return UpdateClanName(clanName, success, null, null, null);
	}
	/// <summary>
	/// 団結名を更新
	/// </summary>
	public IEnumerator UpdateClanName(string clanName, System.Action<UpdateClanNameResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// The same clanName string, null or not, is handed to Before, Imp and After.
		list.Add(BeforeUpdateClanName(clanName));
		// イベント
		EventUpdateClanNameCoroutine eventPart = new EventUpdateClanNameCoroutine();
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpUpdateClanName(clanName));
		// The parallel group comes before After, so After runs only after the group returned by
		// DoParallelShort.
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterUpdateClanName(clanName));


		if (success != null && error == null)
		{
			// The non-null success guaranteed by this branch lets the lambda call it without a
			// check.
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// This is reached after the callback stage, so success has already run when useed may
			// be cleared.
			useed = false;
		}
	}

	/// <summary>
	/// 団結ヒトコトを更新
	/// </summary>
	public IEnumerator UpdateClanProfile(string clanProfile, System.Action<UpdateClanProfileResponse> success)
	{
		// clanProfile is forwarded unchanged through the short overload.
		return UpdateClanProfile(clanProfile, success, null, null, null);
	}
	/// <summary>
	/// 団結ヒトコトを更新
	/// </summary>
	public IEnumerator UpdateClanProfile(string clanProfile, System.Action<UpdateClanProfileResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// clanProfile reaches each of the three steps as the same reference.
		list.Add(BeforeUpdateClanProfile(clanProfile));
		// イベント
		EventUpdateClanProfileCoroutine eventPart = new EventUpdateClanProfileCoroutine();
		// The event object is added before the Imp coroutine's slot is filled, matching slot order
		// 0 then 1.
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpUpdateClanProfile(clanProfile));
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterUpdateClanProfile(clanProfile));


		if (success != null && error == null)
		{
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			// The caller's handler takes precedence over netProcesser.Error whenever it is
			// non-null.
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// The flag is cleared only at the end and only for a TaskCount of exactly 1.
			useed = false;
		}
	}

	/// <summary>
	/// 団結メモを更新
	/// </summary>
	public IEnumerator UpdateClanMemo(string clanMemo, System.Action<UpdateClanMemoResponse> success)
	{
		// clanMemo is forwarded with null error, cancel and progress delegates.
		return UpdateClanMemo(clanMemo, success, null, null, null);
	}
	/// <summary>
	/// 団結メモを更新
	/// </summary>
	public IEnumerator UpdateClanMemo(string clanMemo, System.Action<UpdateClanMemoResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// The same clanMemo is given to Before, Imp and After.
		list.Add(BeforeUpdateClanMemo(clanMemo));
		// イベント
		EventUpdateClanMemoCoroutine eventPart = new EventUpdateClanMemoCoroutine();
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpUpdateClanMemo(clanMemo));
		// The sequence now holds Before and the parallel group. After is appended next as the
		// third entry.
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterUpdateClanMemo(clanMemo));


		if (success != null && error == null)
		{
			// Example: UpdateClanMemo("m", cb) comes here, and failures go to netProcesser.Error.
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// This is the end-of-call reset of useed, conditional on TaskCount equals 1.
			useed = false;
		}
	}

	/// <summary>
	/// 団結方針を更新
	/// </summary>
	public IEnumerator UpdateClanPlan(int plan, System.Action<UpdateClanPlanResponse> success)
	{
		// plan is an int forwarded unchanged.
		return UpdateClanPlan(plan, success, null, null, null);
	}
	/// <summary>
	/// 団結方針を更新
	/// </summary>
	public IEnumerator UpdateClanPlan(int plan, System.Action<UpdateClanPlanResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// plan reaches all three steps. No range check is done here.
		list.Add(BeforeUpdateClanPlan(plan));
		// イベント
		EventUpdateClanPlanCoroutine eventPart = new EventUpdateClanPlanCoroutine();
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpUpdateClanPlan(plan));
		list.Add(DoParallelShort(parallelList));
		// After receives plan again, in the same position as Before and Imp.
		list.Add(AfterUpdateClanPlan(plan));


		if (success != null && error == null)
		{
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			// When error is supplied, it handles failures even if success is also supplied.
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// useed is only ever set to false here, and only at a TaskCount of 1.
			useed = false;
		}
	}

	/// <summary>
	/// 団結加入数を増加.
	/// </summary>
	public IEnumerator UpdateClanAddLimit(int addLimit, System.Action<UpdateClanAddLimitResponse> success)
	{
		// addLimit is forwarded as given, with null delegates.
		return UpdateClanAddLimit(addLimit, success, null, null, null);
	}
	/// <summary>
	/// 団結加入数を増加.
	/// </summary>
	public IEnumerator UpdateClanAddLimit(int addLimit, System.Action<UpdateClanAddLimitResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// The same addLimit value goes to each of the three steps, unvalidated here.
		list.Add(BeforeUpdateClanAddLimit(addLimit));
		// イベント
		EventUpdateClanAddLimitCoroutine eventPart = new EventUpdateClanAddLimitCoroutine();
		// The event object's Response, typed UpdateClanAddLimitResponse, is what success receives.
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpUpdateClanAddLimit(addLimit));
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterUpdateClanAddLimit(addLimit));


		if (success != null && error == null)
		{
			// Example: UpdateClanAddLimit(5, cb) uses this branch with netProcesser.Error as the
			// handler.
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// The reset follows the finished sequence and depends on netProcesser.TaskCount.
			useed = false;
		}
	}

	/// <summary>
	/// 団結対戦の戦闘スケジュールを更新
	/// </summary>
	public IEnumerator UpdateClanBattleSchedule(int schedule, System.Action<UpdateClanBattleScheduleResponse> success)
	{
		// schedule is forwarded unchanged through the short form.
		return UpdateClanBattleSchedule(schedule, success, null, null, null);
	}
	/// <summary>
	/// 団結対戦の戦闘スケジュールを更新
	/// </summary>
	public IEnumerator UpdateClanBattleSchedule(int schedule, System.Action<UpdateClanBattleScheduleResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// schedule is passed to Before, Imp and After in the same position.
		list.Add(BeforeUpdateClanBattleSchedule(schedule));
		// イベント
		EventUpdateClanBattleScheduleCoroutine eventPart = new EventUpdateClanBattleScheduleCoroutine();
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpUpdateClanBattleSchedule(schedule));
		// DoParallelShort receives both slots, the event object and the Imp coroutine, as one
		// sequence entry.
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterUpdateClanBattleSchedule(schedule));


		if (success != null && error == null)
		{
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			// The caller-supplied error handler replaces netProcesser.Error for this call.
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// The clearing happens only after the whole sequence and only when TaskCount is
			// exactly 1.
			useed = false;
		}
	}

	/// <summary>
	/// 団結メンバー一覧を取得.
	/// </summary>
	public IEnumerator GetClanMember(System.Action<GetClanMemberResponse> success)
	{
		// This is the parameterless short form that forwards success with three nulls.
		return GetClanMember(success, null, null, null);
	}
	/// <summary>
	/// 団結メンバー一覧を取得.
	/// </summary>
	public IEnumerator GetClanMember(System.Action<GetClanMemberResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// The steps for this call take no arguments.
		list.Add(BeforeGetClanMember());
		// イベント
		EventGetClanMemberCoroutine eventPart = new EventGetClanMemberCoroutine();
		// Slot 0 holds this event object. Its Response is read by the callback once it runs.
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpGetClanMember());
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterGetClanMember());


		if (success != null && error == null)
		{
			// Direct call without a null check, since success is known non-null in this branch.
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// This is the same conditional reset of useed as elsewhere in the class.
			useed = false;
		}
	}

	/// <summary>
	/// 他団結メンバー一覧情報を取得.
	/// </summary>
	public IEnumerator GetOtherClanMember(long targetClanId, System.Action<GetOtherClanMemberResponse> success)
	{
		// targetClanId is a long and is forwarded unchanged.
		return GetOtherClanMember(targetClanId, success, null, null, null);
	}
	/// <summary>
	/// 他団結メンバー一覧情報を取得.
	/// </summary>
	public IEnumerator GetOtherClanMember(long targetClanId, System.Action<GetOtherClanMemberResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// targetClanId goes to all three steps with the same value.
		list.Add(BeforeGetOtherClanMember(targetClanId));
		// イベント
		EventGetOtherClanMemberCoroutine eventPart = new EventGetOtherClanMemberCoroutine();
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpGetOtherClanMember(targetClanId));
		// The parallel group is the second of three sequence entries.
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterGetOtherClanMember(targetClanId));


		if (success != null && error == null)
		{
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			// Example: GetOtherClanMember(7, null, h, null, null) uses h and does not call any
			// success callback.
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// useed is set to false after completion only if netProcesser.TaskCount is 1.
			useed = false;
		}
	}

	/// <summary>
	/// 団結メンバーの団結での地位を変更.
	/// </summary>
	public IEnumerator UpdateClanMemberJob(string targetUserId, int job, System.Action<UpdateClanMemberJobResponse> success)
	{
		// targetUserId here is a string, with job an int. Both are forwarded in that order.
		return UpdateClanMemberJob(targetUserId, job, success, null, null, null);
	}
	/// <summary>
	/// 団結メンバーの団結での地位を変更.
	/// </summary>
	public IEnumerator UpdateClanMemberJob(string targetUserId, int job, System.Action<UpdateClanMemberJobResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// The string and int are handed to each step in the same order.
		list.Add(BeforeUpdateClanMemberJob(targetUserId, job));
		// イベント
		EventUpdateClanMemberJobCoroutine eventPart = new EventUpdateClanMemberJobCoroutine();
		// This is the event object whose Response the callback forwards to success.
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpUpdateClanMemberJob(targetUserId, job));
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterUpdateClanMemberJob(targetUserId, job));


		if (success != null && error == null)
		{
			// With success given and error null, this branch uses netProcesser.Error.
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// This is the end-of-call flag reset, conditional on TaskCount equals 1.
			useed = false;
		}
	}

	/// <summary>
	/// 団結スカウト一覧を取得.
	/// </summary>
	public IEnumerator GetRecruitClanList(string clanName, int plan, int addLimit, int isFree, System.Action<GetRecruitClanListResponse> success)
	{
		// The four filters are forwarded in declaration order: clanName, plan, addLimit, isFree.
		return GetRecruitClanList(clanName, plan, addLimit, isFree, success, null, null, null);
	}
	/// <summary>
	/// 団結スカウト一覧を取得.
	/// </summary>
	public IEnumerator GetRecruitClanList(string clanName, int plan, int addLimit, int isFree, System.Action<GetRecruitClanListResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// Three of the four arguments are ints, so their order must match in Before, Imp and
		// After, or values would silently swap meaning.
		list.Add(BeforeGetRecruitClanList(clanName, plan, addLimit, isFree));
		// イベント
		EventGetRecruitClanListCoroutine eventPart = new EventGetRecruitClanListCoroutine();
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpGetRecruitClanList(clanName, plan, addLimit, isFree));
		list.Add(DoParallelShort(parallelList));
		// After receives the same four filter values as the earlier steps.
		list.Add(AfterGetRecruitClanList(clanName, plan, addLimit, isFree));


		if (success != null && error == null)
		{
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			// A non-null error handler is used, and success may still be null, which makes the
			// callback a no-op.
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// The reset runs only after the sequence completes, at a TaskCount of exactly 1.
			useed = false;
		}
	}
	/// <summary>
	/// 団結に入るのを希望する.
	/// </summary>
	public IEnumerator AddRecruitUser(string clanId, int plan, System.Action<AddRecruitUserResponse> success)
	{
		// clanId is a string here, followed by plan, and both are forwarded unchanged.
		return AddRecruitUser(clanId, plan, success, null, null, null);
	}
	/// <summary>
	/// 団結に入るのを希望する.
	/// </summary>
	public IEnumerator AddRecruitUser(string clanId, int plan, System.Action<AddRecruitUserResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// clanId and plan go to all three steps in the same order.
		list.Add(BeforeAddRecruitUser(clanId, plan));
		// イベント
		EventAddRecruitUserCoroutine eventPart = new EventAddRecruitUserCoroutine();
		// The event object in slot 0 supplies the AddRecruitUserResponse given to success.
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpAddRecruitUser(clanId, plan));
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterAddRecruitUser(clanId, plan));


		if (success != null && error == null)
		{
			// Example: AddRecruitUser("c", 1, cb) takes this branch, and cb receives
			// eventPart.Response on completion.
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// useed is cleared here only when netProcesser.TaskCount equals 1.
			useed = false;
		}
	}
	/// <summary>
	/// 団結に入るのを希望しているリストを取得.
	/// </summary>
	public IEnumerator GetRecruitUserList(System.Action<GetRecruitUserListResponse> success)
	{
		// This parameterless short form passes null for error, cancel check and progress reporter.
		return GetRecruitUserList(success, null, null, null);
	}
	/// <summary>
	/// 団結に入るのを希望しているリストを取得.
	/// </summary>
	public IEnumerator GetRecruitUserList(System.Action<GetRecruitUserListResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// No arguments go to the Before step for this call.
		list.Add(BeforeGetRecruitUserList());
		// イベント
		EventGetRecruitUserListCoroutine eventPart = new EventGetRecruitUserListCoroutine();
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpGetRecruitUserList());
		// The sequence receives the parallel group as its middle entry, between Before and After.
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterGetRecruitUserList());


		if (success != null && error == null)
		{
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			// The caller's handler applies for this call whenever it is non-null.
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// This is the same conditional end step as all the full overloads here.
			useed = false;
		}
	}
	/// <summary>
	/// スカウト回答してリストから削除する.
	/// </summary>
	public IEnumerator AnswerRecruit(string targetUserId, int answer, System.Action<AnswerRecruitResponse> success)
	{
		// targetUserId (string) and answer (int) are forwarded in that order.
		return AnswerRecruit(targetUserId, answer, success, null, null, null);
	}
	/// <summary>
	/// スカウト回答してリストから削除する.
	/// </summary>
	public IEnumerator AnswerRecruit(string targetUserId, int answer, System.Action<AnswerRecruitResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// Both values reach Before, Imp and After unchanged and in the same order.
		list.Add(BeforeAnswerRecruit(targetUserId, answer));
		// イベント
		EventAnswerRecruitCoroutine eventPart = new EventAnswerRecruitCoroutine();
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpAnswerRecruit(targetUserId, answer));
		// DoParallelShort runs over both slots. Its result is appended after Before.
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterAnswerRecruit(targetUserId, answer));


		if (success != null && error == null)
		{
			// success is called directly because this branch requires it to be non-null.
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// The flag reset happens after the callback stage, only for a TaskCount of 1.
			useed = false;
		}
	}
	/// <summary>
	/// ユーザにスカウトを送る.
	/// </summary>
	public IEnumerator AddScoutUser(int plan, System.Action<AddScoutUserResponse> success)
	{
		// plan is the only request argument and is forwarded with three nulls.
		return AddScoutUser(plan, success, null, null, null);
	}
	/// <summary>
	/// ユーザにスカウトを送る.
	/// </summary>
	public IEnumerator AddScoutUser(int plan, System.Action<AddScoutUserResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// plan goes to each of the three steps.
		list.Add(BeforeAddScoutUser(plan));
		// イベント
		EventAddScoutUserCoroutine eventPart = new EventAddScoutUserCoroutine();
		// This event object is captured by the callback, which later hands its Response to
		// success.
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpAddScoutUser(plan));
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterAddScoutUser(plan));


		if (success != null && error == null)
		{
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			// When error is non-null it is used instead of netProcesser.Error, regardless of
			// success.
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// useed is cleared only after completion, and only if exactly one task is counted.
			useed = false;
		}
	}
	/// <summary>
	/// スカウトリストを取得.
	/// </summary>
	public IEnumerator GetScoutUserList(int plan, System.Action<GetScoutUserListResponse> success)
	{
		// plan is forwarded unchanged with null error, cancel and progress delegates.
		return GetScoutUserList(plan, success, null, null, null);
	}
	/// <summary>
	/// スカウトリストを取得.
	/// </summary>
	public IEnumerator GetScoutUserList(int plan, System.Action<GetScoutUserListResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// The same plan value reaches Before, Imp and After.
		list.Add(BeforeGetScoutUserList(plan));
		// イベント
		EventGetScoutUserListCoroutine eventPart = new EventGetScoutUserListCoroutine();
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpGetScoutUserList(plan));
		// The After step is appended after this entry, so it follows the parallel group.
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterGetScoutUserList(plan));


		if (success != null && error == null)
		{
			// Example: GetScoutUserList(2, cb) comes here, and failures are routed to
			// netProcesser.Error.
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// This is the same conditional reset tied to netProcesser.TaskCount equals 1.
			useed = false;
		}
	}

	/// <summary>
	/// ユーザにスカウトを送る.
	/// </summary>
	public IEnumerator DoScoutUser(string targetUserId, System.Action<DoScoutUserResponse> success)
	{
		// targetUserId is a string here and is forwarded unchanged.
		return DoScoutUser(targetUserId, success, null, null, null);
	}
	/// <summary>
	/// ユーザにスカウトを送る.
	/// </summary>
	public IEnumerator DoScoutUser(string targetUserId, System.Action<DoScoutUserResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// targetUserId is given to all three steps in this call's sequence.
		list.Add(BeforeDoScoutUser(targetUserId));
		// イベント
		EventDoScoutUserCoroutine eventPart = new EventDoScoutUserCoroutine();
		// Slot 0 gets the event object, and its Response becomes the success argument.
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpDoScoutUser(targetUserId));
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterDoScoutUser(targetUserId));


		if (success != null && error == null)
		{
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			// The caller-supplied handler replaces netProcesser.Error for this call only.
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// The flag is cleared only once the sequence ends with TaskCount at 1.
			useed = false;
		}
	}

	/// <summary>
	/// クランスカウト獲得リストを取得.
	/// </summary>
	public IEnumerator GetScoutClanList(System.Action<GetScoutClanListResponse> success)
	{
		// This parameterless short form keeps only success and nulls the other three delegates.
		return GetScoutClanList(success, null, null, null);
	}
	/// <summary>
	/// クランスカウト獲得リストを取得.
	/// </summary>
	public IEnumerator GetScoutClanList(System.Action<GetScoutClanListResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
	{
		// Sequencial
		List<IEnumerator> list = new List<IEnumerator>();
		// Parallel
		List<List<IEnumerator>> parallelList = new List<List<IEnumerator>>();
		parallelList.Add(new List<IEnumerator>());
		parallelList.Add(new List<IEnumerator>());

		// The Before step takes no arguments here.
		list.Add(BeforeGetScoutClanList());
		// イベント
		EventGetScoutClanListCoroutine eventPart = new EventGetScoutClanListCoroutine();
		parallelList[0].Add(eventPart);
		// インプリメント
		parallelList[1].Add(ImpGetScoutClanList());
		// The parallel group sits between Before and After in the sequence passed to DoSequencial.
		list.Add(DoParallelShort(parallelList));
		list.Add(AfterGetScoutClanList());


		if (success != null && error == null)
		{
			yield return DoSequencial(list, (a)=>{ success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}
		else if (error != null)
		{
			// A non-null error handler is chosen over netProcesser.Error. With success null, the
			// callback does nothing.
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, error, throwIfCancelRequested, reportProgress);
		}
		else
		{
			yield return DoSequencial(list, (a)=>{ if (success != null) success(eventPart.Response); }, this.netProcesser.Error, throwIfCancelRequested, reportProgress);
		}

		// Loading Finished.
		if(netProcesser.TaskCount == 1)
		{
			// This is the end-of-sequence reset of useed, applied only at a TaskCount of 1.
			useed = false;
		}
	}

	/// <summary>
	/// ユーザにスカウトを回答する.
	/// </summary>
	public IEnumerator AnswerScout(string clanId, int answer, System.Action<AnswerScoutResponse> success)
	{
		// clanId (string) and answer (int) are forwarded with null error handler, cancel check and
		// progress reporter to the full AnswerScout overload.
		return AnswerScout(clanId, answer, success, null, null, null);
	}
}
}
