/*
 * Each public coroutine here sends one server command and hands back a typed response. It writes
 * its arguments onto the JsonData from DefaultCommandParam and runs ApiPostRequest, yielding each
 * of its values to the caller, then turns the reply back into JSON text. GetGachaLineup
 * zlib-decompresses the Base64-decoded reply; every other method passes the decoded bytes through
 * RC4Util.Cipher with shared_key. If ApiPostRequest reported an ApiWwwError, the error handler
 * runs on the main thread with TIMEOUT and the failure goes to dataContainer's debug log;
 * otherwise ParseResponse builds the response and calls success.
 */
using System;
using System.Collections;
using LitJson;
using UnityEngine;
using Extensions;
using Ionic.Zlib;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using CalreTo;
using LitJson.CalreTo;

namespace CalreTo.SummonRoad {
	/// <summary>
	/// 接続処理
	/// </summary>
	public partial class Connecter : ConnecterInterface, IResponseRaiser {
		/// <summary>
		/// サーバから応答データの生成
		/// </summary>
		/// <param name="success">処理成功コールバック</param>
		/// <param name="error">エラー発生時のハンドラ</param>
		public IEnumerator GetZukanCardList(string targetUserId, string pageNum, Action<float> reportProgress = null,string jobNum=null, Action throwIfCancelRequested = null, Action<GetZukanCardListResponse> success = null,RpcoderErrorHandler error = null) {
			// Locals are declared up front because the lambdas given to ApiPostRequest and the
			// main-thread error delegate capture them, and an iterator keeps them alive across
			// each yield.
			IEnumerable enumerable;
			IEnumerator enumerator;
			string uriName;
			string encodedParams;
			LitJson.JsonData requestParam;
			ApiWwwError apiWwwError;
			LitJson.JsonData jsonData;
			enumerable = null;
			uriName = null;
			encodedParams = null;
			requestParam = null;
			apiWwwError = null;
			jsonData = null;
			// Command fields are written onto the JsonData returned by DefaultCommandParam, and
			// that object is what CommandUtil.getCommandData encodes.
			jsonData = DefaultCommandParam;

			// These lines go to Unity's error log on every call, whether or not
			// EnableVerboseDebugLog is set.
			Debug.LogError("GetZukanCardList-----------------");
			Debug.LogError("TargetUserID:" + targetUserId);
			Debug.LogError("pageNum:" + pageNum);
			// Both values are stored as JSON strings, so the page keeps the caller's text as
			// given, for example "3" rather than the number 3.
			jsonData ["target_uid"] = (string)targetUserId;
			jsonData ["page"] = (string)pageNum;
			// concept is added only when jobNum is given; with jobNum null the body holds the
			// default fields plus target_uid and page.
			if(jobNum != null){
				jsonData ["concept"] =(string) jobNum;
			}
			// requestParam stays an empty JsonData; it is what ApiPostRequest receives and what
			// the debug-build error message prints.
			requestParam = new LitJson.JsonData();
			// encodedParams first holds the encoded command data and is replaced by the reply text
			// if ApiPostRequest's string callback fires.
			encodedParams = CommandUtil.getCommandData(jsonData);
			// ApiPostRequest reports through two callbacks rather than a return value: the string
			// one stores the reply in encodedParams, the other stores the ApiWwwError; both are
			// read only after the loop below has driven the request to its end.
			enumerable = ApiPostRequest(uriName, requestParam, delegate (string x) { encodedParams = x; }, delegate (ApiWwwError x) { apiWwwError = x; });
			enumerator = enumerable.GetEnumerator();
			// Every value the request yields is yielded again, so a Unity coroutine running this
			// method waits on the same steps as the inner request.
			try {
				while (enumerator.MoveNext()) {
					object current = enumerator.Current;
					yield return current;
				}
			}
			finally {
				// The finally block runs when the loop ends and also when the caller disposes this
				// iterator early, so the inner enumerator is disposed in both cases.
				if (enumerator is IDisposable)
					(enumerator as IDisposable).Dispose();
			}
			// With verbose logging on, the raw reply is logged here and the decoded text after
			// decoding.
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("encText    : " + encodedParams);
			}
			// The reply is read as Base64; Convert.FromBase64String throws FormatException on text
			// that is not valid Base64.
			if (encodedParams != null) {
				byte[] data = Convert.FromBase64String(encodedParams);
				// RC4Util.Cipher works on the byte array in place through ref, using shared_key,
				// and its result is read as UTF-8 to replace encodedParams.
				RC4Util.Cipher(ref data, shared_key);
				encodedParams = Encoding.UTF8.GetString(data);
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("text      : " + encodedParams);
			}
			// The fallback is set after the request, so ErrorHandler covers both the
			// transport-error branch and errors passed on by ParseResponse.
			if (error == null) {
				error = ErrorHandler;
			}
			// A transport error wins: even if encodedParams holds text, nothing is parsed and
			// success is not called.
			if (apiWwwError != null) {
				// The handler is queued through ThreadUtil.runOnMainThread, and each transport
				// failure is reported with the TIMEOUT code.
				ThreadUtil.runOnMainThread(delegate () {
					Debug.Log("errorText : " + apiWwwError.error);
					// In debug builds the message gains BaseUrl, uriName, the JSON of requestParam
					// and the error text; in other builds it is DefaultErrorMessage alone.
					error(TIMEOUT,
						DefaultErrorMessage
							+ (Debug.isDebugBuild
							? "\n" + BaseUrl + uriName + " " + requestParam.ToJson()
								+ "\n" + apiWwwError.error
							: string.Empty
							)
						, null, apiWwwError);
				});
				// The error text, dataContainer.UserID and EncodedPublicKey are appended to the
				// debug log, and saveDebugLog is called after the three lines are added.
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// ParseResponse receives the command name, a parser that builds
				// GetZukanCardListResponse from JSON, and a wrapper that skips success when it is
				// null.
				ParseResponse("GetZukanCardList", encodedParams, (JsonData json) => GetZukanCardListResponse.Parse(json), (GetZukanCardListResponse x) => { if (success != null) success(x); }, error);
			}
		}

		/// <summary>
		/// サーバから応答データの生成
		/// </summary>
		/// <param name="success">処理成功コールバック</param>
		/// <param name="error">エラー発生時のハンドラ</param>
		public IEnumerator SetUserName(string name, Action<float> reportProgress = null, Action throwIfCancelRequested = null, Action<SetUserNameResponse> success = null, RpcoderErrorHandler error = null) {
			// Same flow as GetZukanCardList; only the command field and the response type differ.
			IEnumerable enumerable;
			IEnumerator enumerator;
			string uriName;
			string encodedParams;
			LitJson.JsonData requestParam;
			ApiWwwError apiWwwError;
			LitJson.JsonData jsonData;
			enumerable = null;
			uriName = null;
			encodedParams = null;
			requestParam = null;
			apiWwwError = null;
			jsonData = null;
			jsonData = (DefaultCommandParam);
			// The name is the only field added and goes out as a JSON string.
			jsonData["name"] = ((string)name);
			requestParam = new LitJson.JsonData();
			encodedParams = CommandUtil.getCommandData(jsonData);
			// The reply or the ApiWwwError lands in the captured locals once the loop below
			// finishes.
			enumerable = ApiPostRequest(uriName, requestParam, delegate (string x) { encodedParams = x; }, delegate (ApiWwwError x) { apiWwwError = x; });
			enumerator = enumerable.GetEnumerator();
			try {
				while (enumerator.MoveNext()) {
					object current = enumerator.Current;
					yield return current;
				}
			}
			finally {
				if (enumerator is IDisposable)
					(enumerator as IDisposable).Dispose();
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("encText    : " + encodedParams);
			}
			// Decoding follows the shared pattern: Base64, then RC4Util.Cipher with shared_key,
			// then UTF-8 text.
			if (encodedParams != null) {
				byte[] bytes = Convert.FromBase64String(encodedParams);
				RC4Util.Cipher(ref bytes, shared_key);
				encodedParams = Encoding.UTF8.GetString(bytes);
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("text      : " + encodedParams);
			}
			// The default handler is chosen here, after the request, so ParseResponse also gets a
			// non-null handler.
			if (error == null) {
				error = ErrorHandler;
			}
			if (apiWwwError != null) {
				ThreadUtil.runOnMainThread(delegate () {
					Debug.Log("errorText : " + apiWwwError.error);
					error(TIMEOUT,
						DefaultErrorMessage
							+ (Debug.isDebugBuild
							? "\n" + BaseUrl + uriName + " " + requestParam.ToJson()
								+ "\n" + apiWwwError.error
							: string.Empty
							)
						, null, apiWwwError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// The text is parsed into SetUserNameResponse; success is called only if it was
				// supplied.
				ParseResponse("SetUserName", encodedParams, (JsonData json) => SetUserNameResponse.Parse(json), (SetUserNameResponse x) => { if (success != null) success(x); }, error);
			}
		}

		/// <summary>
		/// サーバから応答データの生成
		/// </summary>
		/// <param name="success">処理成功コールバック</param>
		/// <param name="error">エラー発生時のハンドラ</param>
		public IEnumerator SetUserProfile(string profile, Action<float> reportProgress = null, Action throwIfCancelRequested = null, Action<SetUserProfileResponse> success = null, RpcoderErrorHandler error = null) {
			IEnumerable enumerable;
			IEnumerator enumerator;
			string uriName;
			string encodedParams;
			LitJson.JsonData requestParam;
			ApiWwwError apiWwwError;
			LitJson.JsonData jsonData;
			enumerable = null;
			uriName = null;
			encodedParams = null;
			requestParam = null;
			apiWwwError = null;
			jsonData = null;
			jsonData = (DefaultCommandParam);
			// The profile text is the only field added, stored as a JSON string under profile.
			jsonData["profile"] = ((string)profile);
			requestParam = new LitJson.JsonData();
			encodedParams = CommandUtil.getCommandData(jsonData);
			enumerable = ApiPostRequest(uriName, requestParam, delegate (string x) { encodedParams = x; }, delegate (ApiWwwError x) { apiWwwError = x; });
			enumerator = enumerable.GetEnumerator();
			try {
				while (enumerator.MoveNext()) {
					object current = enumerator.Current;
					yield return current;
				}
			}
			finally {
				if (enumerator is IDisposable)
					(enumerator as IDisposable).Dispose();
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("encText    : " + encodedParams);
			}
			// A null encodedParams skips decoding and reaches the next steps as null.
			if (encodedParams != null) {
				byte[] bytes = Convert.FromBase64String(encodedParams);
				RC4Util.Cipher(ref bytes, shared_key);
				encodedParams = Encoding.UTF8.GetString(bytes);
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("text      : " + encodedParams);
			}
			if (error == null) {
				error = ErrorHandler;
			}
			if (apiWwwError != null) {
				ThreadUtil.runOnMainThread(delegate () {
					Debug.Log("errorText : " + apiWwwError.error);
					error(TIMEOUT,
						DefaultErrorMessage
							+ (Debug.isDebugBuild
							? "\n" + BaseUrl + uriName + " " + requestParam.ToJson()
								+ "\n" + apiWwwError.error
							: string.Empty
							)
						, null, apiWwwError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// Parsed into SetUserProfileResponse and passed to success when one was given.
				ParseResponse("SetUserProfile", encodedParams, (JsonData json) => SetUserProfileResponse.Parse(json), (SetUserProfileResponse x) => { if (success != null) success(x); }, error);
			}
		}

		/// <summary>
		/// サーバから応答データの生成
		/// </summary>
		/// <param name="success">処理成功コールバック</param>
		/// <param name="error">エラー発生時のハンドラ</param>
		public IEnumerator SetLeaderUserCardId(long leaderUserCardId, Action<float> reportProgress = null, Action throwIfCancelRequested = null, Action<SetLeaderUserCardIdResponse> success = null, RpcoderErrorHandler error = null) {
			IEnumerable enumerable;
			IEnumerator enumerator;
			string uriName;
			string encodedParams;
			LitJson.JsonData requestParam;
			ApiWwwError apiWwwError;
			LitJson.JsonData jsonData;
			enumerable = null;
			uriName = null;
			encodedParams = null;
			requestParam = null;
			apiWwwError = null;
			jsonData = null;
			jsonData = (DefaultCommandParam);
			// Stored as a JSON long under leaderUserCardId; SetLeaderUserCardIdEx instead sends an
			// int under leaderCardId.
			jsonData["leaderUserCardId"] = ((long)leaderUserCardId);
			requestParam = new LitJson.JsonData();
			encodedParams = CommandUtil.getCommandData(jsonData);
			enumerable = ApiPostRequest(uriName, requestParam, delegate (string x) { encodedParams = x; }, delegate (ApiWwwError x) { apiWwwError = x; });
			enumerator = enumerable.GetEnumerator();
			try {
				while (enumerator.MoveNext()) {
					object current = enumerator.Current;
					yield return current;
				}
			}
			finally {
				if (enumerator is IDisposable)
					(enumerator as IDisposable).Dispose();
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("encText    : " + encodedParams);
			}
			// Same Base64 and RC4Util.Cipher decoding with shared_key as the other commands.
			if (encodedParams != null) {
				byte[] bytes = Convert.FromBase64String(encodedParams);
				RC4Util.Cipher(ref bytes, shared_key);
				encodedParams = Encoding.UTF8.GetString(bytes);
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("text      : " + encodedParams);
			}
			if (error == null) {
				error = ErrorHandler;
			}
			if (apiWwwError != null) {
				ThreadUtil.runOnMainThread(delegate () {
					Debug.Log("errorText : " + apiWwwError.error);
					error(TIMEOUT,
						DefaultErrorMessage
							+ (Debug.isDebugBuild
							? "\n" + BaseUrl + uriName + " " + requestParam.ToJson()
								+ "\n" + apiWwwError.error
							: string.Empty
							)
						, null, apiWwwError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// Parsed into SetLeaderUserCardIdResponse.
				ParseResponse("SetLeaderUserCardId", encodedParams, (JsonData json) => SetLeaderUserCardIdResponse.Parse(json), (SetLeaderUserCardIdResponse x) => { if (success != null) success(x); }, error);
			}
		}

		/// <summary>
		/// サーバから応答データの生成
		/// </summary>
		/// <param name="success">処理成功コールバック</param>
		/// <param name="error">エラー発生時のハンドラ</param>
		public IEnumerator SetLeaderUserCardIdEx(int leaderCardId, Action<float> reportProgress = null, Action throwIfCancelRequested = null, Action<SetLeaderUserCardIdExResponse> success = null, RpcoderErrorHandler error = null) {
			IEnumerable enumerable;
			IEnumerator enumerator;
			string uriName;
			string encodedParams;
			LitJson.JsonData requestParam;
			ApiWwwError apiWwwError;
			LitJson.JsonData jsonData;
			enumerable = null;
			uriName = null;
			encodedParams = null;
			requestParam = null;
			apiWwwError = null;
			jsonData = null;
			jsonData = (DefaultCommandParam);
			// Stored as a JSON int under leaderCardId, a different key and width from
			// SetLeaderUserCardId.
			jsonData["leaderCardId"] = ((int)leaderCardId);
			requestParam = new LitJson.JsonData();
			encodedParams = CommandUtil.getCommandData(jsonData);
			enumerable = ApiPostRequest(uriName, requestParam, delegate (string x) { encodedParams = x; }, delegate (ApiWwwError x) { apiWwwError = x; });
			enumerator = enumerable.GetEnumerator();
			try {
				while (enumerator.MoveNext()) {
					object current = enumerator.Current;
					yield return current;
				}
			}
			finally {
				if (enumerator is IDisposable)
					(enumerator as IDisposable).Dispose();
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("encText    : " + encodedParams);
			}
			if (encodedParams != null) {
				byte[] bytes = Convert.FromBase64String(encodedParams);
				RC4Util.Cipher(ref bytes, shared_key);
				encodedParams = Encoding.UTF8.GetString(bytes);
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("text      : " + encodedParams);
			}
			if (error == null) {
				error = ErrorHandler;
			}
			if (apiWwwError != null) {
				ThreadUtil.runOnMainThread(delegate () {
					Debug.Log("errorText : " + apiWwwError.error);
					error(TIMEOUT,
						DefaultErrorMessage
							+ (Debug.isDebugBuild
							? "\n" + BaseUrl + uriName + " " + requestParam.ToJson()
								+ "\n" + apiWwwError.error
							: string.Empty
							)
						, null, apiWwwError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// Parsed into SetLeaderUserCardIdExResponse under the command name
				// SetLeaderUserCardIdEx.
				ParseResponse("SetLeaderUserCardIdEx", encodedParams, (JsonData json) => SetLeaderUserCardIdExResponse.Parse(json), (SetLeaderUserCardIdExResponse x) => { if (success != null) success(x); }, error);
			}
		}

		/// <summary>
		/// サーバから応答データの生成
		/// </summary>
		/// <param name="success">処理成功コールバック</param>
		/// <param name="error">エラー発生時のハンドラ</param>
		public IEnumerator SetIconCardId(int iconCardId, Action<float> reportProgress = null, Action throwIfCancelRequested = null, Action<SetIconCardIdResponse> success = null, RpcoderErrorHandler error = null) {
			IEnumerable enumerable;
			IEnumerator enumerator;
			string uriName;
			string encodedParams;
			LitJson.JsonData requestParam;
			ApiWwwError apiWwwError;
			LitJson.JsonData jsonData;
			enumerable = null;
			uriName = null;
			encodedParams = null;
			requestParam = null;
			apiWwwError = null;
			jsonData = null;
			jsonData = (DefaultCommandParam);
			// The icon card id goes out as a JSON int under iconCardId.
			jsonData["iconCardId"] = ((int)iconCardId);
			requestParam = new LitJson.JsonData();
			encodedParams = CommandUtil.getCommandData(jsonData);
			enumerable = ApiPostRequest(uriName, requestParam, delegate (string x) { encodedParams = x; }, delegate (ApiWwwError x) { apiWwwError = x; });
			enumerator = enumerable.GetEnumerator();
			try {
				while (enumerator.MoveNext()) {
					object current = enumerator.Current;
					yield return current;
				}
			}
			finally {
				if (enumerator is IDisposable)
					(enumerator as IDisposable).Dispose();
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("encText    : " + encodedParams);
			}
			if (encodedParams != null) {
				byte[] bytes = Convert.FromBase64String(encodedParams);
				RC4Util.Cipher(ref bytes, shared_key);
				encodedParams = Encoding.UTF8.GetString(bytes);
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("text      : " + encodedParams);
			}
			if (error == null) {
				error = ErrorHandler;
			}
			// On a transport error the handler gets TIMEOUT, a null third argument and the
			// ApiWwwError itself.
			if (apiWwwError != null) {
				ThreadUtil.runOnMainThread(delegate () {
					Debug.Log("errorText : " + apiWwwError.error);
					error(TIMEOUT,
						DefaultErrorMessage
							+ (Debug.isDebugBuild
							? "\n" + BaseUrl + uriName + " " + requestParam.ToJson()
								+ "\n" + apiWwwError.error
							: string.Empty
							)
						, null, apiWwwError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// Parsed into SetIconCardIdResponse.
				ParseResponse("SetIconCardId", encodedParams, (JsonData json) => SetIconCardIdResponse.Parse(json), (SetIconCardIdResponse x) => { if (success != null) success(x); }, error);
			}
		}

		/// <summary>
		/// サーバから応答データの生成
		/// </summary>
		/// <param name="success">処理成功コールバック</param>
		/// <param name="error">エラー発生時のハンドラ</param>
		public IEnumerator SetSupportUserCardId(long supportUserCardId, Action<float> reportProgress = null, Action throwIfCancelRequested = null, Action<SetSupportUserCardIdResponse> success = null, RpcoderErrorHandler error = null) {
			IEnumerable enumerable;
			IEnumerator enumerator;
			string uriName;
			string encodedParams;
			LitJson.JsonData requestParam;
			ApiWwwError apiWwwError;
			LitJson.JsonData jsonData;
			enumerable = null;
			uriName = null;
			encodedParams = null;
			requestParam = null;
			apiWwwError = null;
			jsonData = null;
			jsonData = (DefaultCommandParam);
			// Stored as a JSON long under supportUserCardId.
			jsonData["supportUserCardId"] = ((long)supportUserCardId);
			requestParam = new LitJson.JsonData();
			encodedParams = CommandUtil.getCommandData(jsonData);
			enumerable = ApiPostRequest(uriName, requestParam, delegate (string x) { encodedParams = x; }, delegate (ApiWwwError x) { apiWwwError = x; });
			enumerator = enumerable.GetEnumerator();
			try {
				while (enumerator.MoveNext()) {
					object current = enumerator.Current;
					yield return current;
				}
			}
			finally {
				if (enumerator is IDisposable)
					(enumerator as IDisposable).Dispose();
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("encText    : " + encodedParams);
			}
			if (encodedParams != null) {
				byte[] bytes = Convert.FromBase64String(encodedParams);
				RC4Util.Cipher(ref bytes, shared_key);
				encodedParams = Encoding.UTF8.GetString(bytes);
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("text      : " + encodedParams);
			}
			if (error == null) {
				error = ErrorHandler;
			}
			if (apiWwwError != null) {
				ThreadUtil.runOnMainThread(delegate () {
					Debug.Log("errorText : " + apiWwwError.error);
					error(TIMEOUT,
						DefaultErrorMessage
							+ (Debug.isDebugBuild
							? "\n" + BaseUrl + uriName + " " + requestParam.ToJson()
								+ "\n" + apiWwwError.error
							: string.Empty
							)
						, null, apiWwwError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// Parsed into SetSupportUserCardIdResponse.
				ParseResponse("SetSupportUserCardId", encodedParams, (JsonData json) => SetSupportUserCardIdResponse.Parse(json), (SetSupportUserCardIdResponse x) => { if (success != null) success(x); }, error);
			}
		}

		/// <summary>
		/// サーバから応答データの生成
		/// </summary>
		/// <param name="success">処理成功コールバック</param>
		/// <param name="error">エラー発生時のハンドラ</param>
		public IEnumerator GetGachaListEx(Action<float> reportProgress = null, Action throwIfCancelRequested = null, Action<GetGachaListExResponse> success = null, RpcoderErrorHandler error = null) {
			IEnumerable enumerable;
			IEnumerator enumerator;
			string uriName;
			string encodedParams;
			LitJson.JsonData requestParam;
			ApiWwwError apiWwwError;
			LitJson.JsonData jsonData;
			enumerable = null;
			uriName = null;
			encodedParams = null;
			requestParam = null;
			apiWwwError = null;
			jsonData = null;
			// No fields are added, so the request body is the default command data alone.
			jsonData = (DefaultCommandParam);
			requestParam = new LitJson.JsonData();
			encodedParams = CommandUtil.getCommandData(jsonData);
			enumerable = ApiPostRequest(uriName, requestParam, delegate (string x) { encodedParams = x; }, delegate (ApiWwwError x) { apiWwwError = x; });
			enumerator = enumerable.GetEnumerator();
			try {
				while (enumerator.MoveNext()) {
					object current = enumerator.Current;
					yield return current;
				}
			}
			finally {
				if (enumerator is IDisposable)
					(enumerator as IDisposable).Dispose();
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("encText    : " + encodedParams);
			}
			if (encodedParams != null) {
				byte[] bytes = Convert.FromBase64String(encodedParams);
				RC4Util.Cipher(ref bytes, shared_key);
				encodedParams = Encoding.UTF8.GetString(bytes);
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("text      : " + encodedParams);
			}
			if (error == null) {
				error = ErrorHandler;
			}
			if (apiWwwError != null) {
				ThreadUtil.runOnMainThread(delegate () {
					Debug.Log("errorText : " + apiWwwError.error);
					error(TIMEOUT,
						DefaultErrorMessage
							+ (Debug.isDebugBuild
							? "\n" + BaseUrl + uriName + " " + requestParam.ToJson()
								+ "\n" + apiWwwError.error
							: string.Empty
							)
						, null, apiWwwError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// Parsed into GetGachaListExResponse.
				ParseResponse("GetGachaListEx", encodedParams, (JsonData json) => GetGachaListExResponse.Parse(json), (GetGachaListExResponse x) => { if (success != null) success(x); }, error);
			}
		}

		/// <summary>
		/// サーバから応答データの生成
		/// </summary>
		/// <param name="success">処理成功コールバック</param>
		/// <param name="error">エラー発生時のハンドラ</param>
		public IEnumerator GetGachaLineup(int gachaId, Action<float> reportProgress = null, Action throwIfCancelRequested = null, Action<GetGachaLineupResponse> success = null, RpcoderErrorHandler error = null) {
			IEnumerable enumerable;
			IEnumerator enumerator;
			string uriName;
			string encodedParams;
			LitJson.JsonData requestParam;
			ApiWwwError apiWwwError;
			LitJson.JsonData jsonData;
			enumerable = null;
			uriName = null;
			encodedParams = null;
			requestParam = null;
			apiWwwError = null;
			jsonData = null;
			jsonData = (DefaultCommandParam);
			// The gacha id is sent as a JSON int under gachaId.
			jsonData["gachaId"] = ((int)gachaId);
			requestParam = new LitJson.JsonData();
			encodedParams = CommandUtil.getCommandData(jsonData);
			enumerable = ApiPostRequest(uriName, requestParam, delegate (string x) { encodedParams = x; }, delegate (ApiWwwError x) { apiWwwError = x; });
			enumerator = enumerable.GetEnumerator();
			try {
				while (enumerator.MoveNext()) {
					object current = enumerator.Current;
					yield return current;
				}
			}
			finally {
				if (enumerator is IDisposable)
					(enumerator as IDisposable).Dispose();
			}
			// Unlike the other commands, this reply is not passed through RC4Util.Cipher; it is
			// Base64-decoded and zlib-decompressed, and no raw encText line is logged.
			byte[] data = null;
			if (encodedParams != null) {
				data = Convert.FromBase64String(encodedParams);
				// ms holds the compressed bytes; ms1 collects the decompressed output that the
				// zlib stream writes into it.
				var ms = new MemoryStream(data);
				var ms1 = new MemoryStream();

				// The zlib stream decompresses what is written to it and, with leaveOpen true,
				// does not close ms1.
				var zs1 = new ZlibStream(ms1, CompressionMode.Decompress, true);

				// The compressed bytes are copied in one Read of at most 2,048,000 bytes; rc is
				// the count actually read, and only that many bytes are written to the zlib
				// stream.
				data = new byte[2048000];
				var rc = ms.Read(data, 0, data.Length);
				zs1.Write(data, 0, rc);
				// Flush pushes the decompressed bytes through to ms1 before it is read.
				zs1.Flush();



				// The decompressed bytes are read as UTF-8 JSON text and replace encodedParams.
				encodedParams = Encoding.UTF8.GetString(ms1.ToArray());

			}
			// data is cleared after decoding, whether or not a reply arrived.
			data = null;

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("text      : " + encodedParams);
			}
			if (error == null) {
				error = ErrorHandler;
			}
			if (apiWwwError != null) {
				ThreadUtil.runOnMainThread(delegate () {
					Debug.Log("errorText : " + apiWwwError.error);
					error(TIMEOUT,
						DefaultErrorMessage
							+ (Debug.isDebugBuild
							? "\n" + BaseUrl + uriName + " " + requestParam.ToJson()
								+ "\n" + apiWwwError.error
							: string.Empty
							)
						, null, apiWwwError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// Parsed into GetGachaLineupResponse.
				ParseResponse("GetGachaLineup", encodedParams, (JsonData json) => GetGachaLineupResponse.Parse(json), (GetGachaLineupResponse x) => { if (success != null) success(x); }, error);
			}
		}

		/// <summary>
		/// サーバから応答データの生成
		/// </summary>
		/// <param name="success">処理成功コールバック</param>
		/// <param name="error">エラー発生時のハンドラ</param>
		public IEnumerator GetGachaRecommendList(Action<float> reportProgress = null, Action throwIfCancelRequested = null, Action<GetGachaRecommendListResponse> success = null, RpcoderErrorHandler error = null) {
			IEnumerable enumerable;
			IEnumerator enumerator;
			string uriName;
			string encodedParams;
			LitJson.JsonData requestParam;
			ApiWwwError apiWwwError;
			LitJson.JsonData jsonData;
			enumerable = null;
			uriName = null;
			encodedParams = null;
			requestParam = null;
			apiWwwError = null;
			jsonData = null;
			// No extra fields are added; only the default command data is sent.
			jsonData = (DefaultCommandParam);
			requestParam = new LitJson.JsonData();
			encodedParams = CommandUtil.getCommandData(jsonData);
			enumerable = ApiPostRequest(uriName, requestParam, delegate (string x) { encodedParams = x; }, delegate (ApiWwwError x) { apiWwwError = x; });
			enumerator = enumerable.GetEnumerator();
			try {
				while (enumerator.MoveNext()) {
					object current = enumerator.Current;
					yield return current;
				}
			}
			finally {
				if (enumerator is IDisposable)
					(enumerator as IDisposable).Dispose();
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("encText    : " + encodedParams);
			}
			// Decoded with Base64 and RC4Util.Cipher using shared_key, like every command here
			// except GetGachaLineup.
			if (encodedParams != null) {
				byte[] bytes = Convert.FromBase64String(encodedParams);
				RC4Util.Cipher(ref bytes, shared_key);
				encodedParams = Encoding.UTF8.GetString(bytes);
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("text      : " + encodedParams);
			}
			if (error == null) {
				error = ErrorHandler;
			}
			if (apiWwwError != null) {
				ThreadUtil.runOnMainThread(delegate () {
					Debug.Log("errorText : " + apiWwwError.error);
					error(TIMEOUT,
						DefaultErrorMessage
							+ (Debug.isDebugBuild
							? "\n" + BaseUrl + uriName + " " + requestParam.ToJson()
								+ "\n" + apiWwwError.error
							: string.Empty
							)
						, null, apiWwwError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// Parsed into GetGachaRecommendListResponse and passed to success when one was
				// given.
				ParseResponse("GetGachaRecommendList", encodedParams, (JsonData json) => GetGachaRecommendListResponse.Parse(json), (GetGachaRecommendListResponse x) => { if (success != null) success(x); }, error);
			}
		}
	}
}
