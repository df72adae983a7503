/*
 * Client-side calls for gacha draws and friend management, each written as an iterator coroutine
 * on the partial Connecter class. Each sends one request and hands either a parsed response or an
 * error to callbacks. Every method follows the same sequence: build a JsonData of parameters, then
 * yield on dataContainer.StartCoroutine wrapped around api.postAPICoroutine or
 * api.getAPICoroutine. It then Base64-decodes the returned text, runs it through RC4Util.Cipher
 * with Connecter.shared_key, and either reports the transport failure or passes the UTF-8 text to
 * ParseResponse with the matching Response type's Parse. Because these are iterator methods,
 * nothing in the body runs, not even parameter building, until a caller starts the returned
 * IEnumerator. The two request callbacks reach the body only through captured locals, which are
 * read after the yield completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;
using UnityEngine;

namespace CalreTo.SummonRoad
{
	public partial class Connecter :
		ConnecterInterface,
		IResponseRaiser
	{
		// ガチャ情報の取得
		public IEnumerator GetGachaRecommendList (
			string userTargetType,
			System.Action<float> reportProgress = null,
			System.Action throwIfCancelRequested = null,
			RpcoderErrorHandler error = null,
			System.Action<GetGachaRecommendListResponse> success = null)
		{
			// path is both the endpoint name handed to the request coroutine and, in debug builds,
			// the suffix appended to BaseUrl in the error message.
			var path = "GetGachaRecommendList";

			// param の set
			var param = new JsonData();
			// JSON keys are snake_case wire names, so renaming the C# parameter leaves the request
			// unchanged, while changing the key string changes what the server receives.
			param["user_target_type"] = userTargetType;

			// api の call
			string encText = "";
			// apiError stays null unless the error callback fires, and it alone chooses the
			// failure branch below; encText keeps its initial value on failure rather than being
			// set to null.
			ApiWwwError apiError = null;
			// Yielding the Coroutine returned by StartCoroutine suspends this method until the
			// nested request coroutine has finished, so encText and apiError are settled before
			// the lines after the yield read them.
			yield return dataContainer.StartCoroutine(api.postAPICoroutine(
				path, param,
				reportProgress:reportProgress,
				throwIfCancelRequested: throwIfCancelRequested,
				success: (text) => {
					encText = text;
				},
				error: (wwwError) => {
					apiError = wwwError;
				}));

			// post 処理の共通部を処理
			if (dataContainer.EnableVerboseDebugLog) {
				// With verbose logging on, this prints the still-encoded response; the second log
				// after the decode step shows the readable text.
				Debug.Log ("encText    : " + encText);
			}

			// Convert.FromBase64String throws FormatException on text that is not valid Base64,
			// which would end this coroutine with an exception before either success or error is
			// called.
			if (encText != null) {
				var textByte = System.Convert.FromBase64String (encText);
				// Cipher takes the array by ref and rewrites it in place using
				// Connecter.shared_key. The resulting bytes are then read as UTF-8, and that
				// string is what ParseResponse receives.
				RC4Util.Cipher (ref textByte, Connecter.shared_key);
				encText = System.Text.Encoding.UTF8.GetString (textByte);
			}

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("text      : " + encText);
			}

			// Substituting this.ErrorHandler before the branch means both the failure path and
			// ParseResponse receive the class-wide handler when the caller passed none.
			if (error == null) {
				error = this.ErrorHandler;
			}

			// error の処理
			if (apiError != null) {
				// The error callback is handed to ThreadUtil.runOnMainThread. The debug-log writes
				// that follow are called directly from this coroutine, not from inside that queued
				// action.
				ThreadUtil.runOnMainThread(() => {
					Debug.Log ("errorText : " + apiError.error);
					// Every transport failure is reported as RpcoderErrorType.TIMEOUT, with null
					// as the third argument and the ApiWwwError itself as the fourth. Release
					// builds get DefaultErrorMessage alone. In debug builds, with userTargetType
					// "new", the message becomes DefaultErrorMessage + "\n" + BaseUrl +
					// "GetGachaRecommendList {\"user_target_type\":\"new\"}\n" + the error text.
					error(
						RpcoderErrorType.TIMEOUT,
						this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty: ("\n" + this.BaseUrl + path + " " + param.ToJson() + "\n" + apiError.error)),
						null,
						apiError);
				});
				// Three entries are appended (the error text, the user ID and the encoded public
				// key) before saveDebugLog, so the saved log holds all three together.
				dataContainer.addDebugLog("ERROR!! " + apiError.error);

				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY="  + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// ParseResponse に渡し、該当Responseクラスに Parse させる
				this.ParseResponse<GetGachaRecommendListResponse> (
					path,
					encText,
					(jsonData) => {
						// The lambda adapts the static Parse of the response type to the generic
						// ParseResponse, receiving whatever jsonData ParseResponse produces from
						// encText.
						return GetGachaRecommendListResponse.Parse (jsonData);
					},
					(response) => {
						// success is optional; when it is null the response is still parsed but
						// not delivered anywhere.
						if (success != null) success (response);
					},
					error);
			}

		}
				
		// ガチャ開始
		public IEnumerator RunGacha (
			int gachaId,
			int amount,
			System.Action<float> reportProgress = null,
			System.Action throwIfCancelRequested = null,
			RpcoderErrorHandler error = null,
			System.Action<RunGachaResponse> success = null)
		{
			// Only the path, the parameters and the response type differ from
			// GetGachaRecommendList; the decode, error and parse steps are the same.
			var path = "RunGacha";

			// param の set
			var param = new JsonData();
			param["gacha_id"] = gachaId;
			// Both values go as JSON integers, e.g. gachaId 3 and amount 10 give
			// {"gacha_id":3,"amount":10}; neither is range-checked before sending.
			param["amount"] = amount;

			// api の call
			string encText = "";
			ApiWwwError apiError = null;
			yield return dataContainer.StartCoroutine(api.postAPICoroutine(
				path, param,
				reportProgress:reportProgress,
				throwIfCancelRequested: throwIfCancelRequested,
				success: (text) => {
					encText = text;
				},
				error: (wwwError) => {
					apiError = wwwError;
				}));

			// post 処理の共通部を処理
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("encText    : " + encText);
			}

			if (encText != null) {
				var textByte = System.Convert.FromBase64String (encText);
				RC4Util.Cipher (ref textByte, Connecter.shared_key);
				encText = System.Text.Encoding.UTF8.GetString (textByte);
			}

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("text      : " + encText);
			}

			if (error == null) {
				error = this.ErrorHandler;
			}

			// error の処理
			if (apiError != null) {
				// As in the other calls, the caller's or the default handler is invoked through
				// runOnMainThread with the TIMEOUT type.
				ThreadUtil.runOnMainThread(() => {
					Debug.Log ("errorText : " + apiError.error);
					error(
						RpcoderErrorType.TIMEOUT,
						this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty: ("\n" + this.BaseUrl + path + " " + param.ToJson() + "\n" + apiError.error)),
						null,
						apiError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiError.error);

				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY="  + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// ParseResponse に渡し、該当Responseクラスに Parse させる
				this.ParseResponse<RunGachaResponse> (
					path,
					encText,
					(jsonData) => {
						// RunGachaResponse.Parse turns the jsonData into the typed response that
						// the success lambda receives.
						return RunGachaResponse.Parse (jsonData);
					},
					(response) => {
						if (success != null) success (response);
					},
					error);
			}
		}
				
		// id と coin を指定してガチャ開始
		public IEnumerator RunGachaEx (
			int gachaId,
			int amount,
			System.Action<float> reportProgress = null,
			System.Action throwIfCancelRequested = null,
			RpcoderErrorHandler error = null,
			System.Action<RunGachaExResponse> success = null)
		{
			// The request body carries the same two keys as RunGacha, gacha_id and amount. The
			// second argument is sent under amount, and the reply is parsed into
			// RunGachaExResponse.
			var path = "RunGachaEx";

			// param の set
			var param = new JsonData();
			param["gacha_id"] = gachaId;
			param["amount"] = amount;

			// api の call
			string encText = "";
			ApiWwwError apiError = null;
			// This call uses postAPICoroutine, so the parameters travel in the request rather than
			// being omitted as in the two list calls.
			yield return dataContainer.StartCoroutine(api.postAPICoroutine(
				path, param,
				reportProgress:reportProgress,
				throwIfCancelRequested: throwIfCancelRequested,
				success: (text) => {
					encText = text;
				},
				error: (wwwError) => {
					apiError = wwwError;
				}));

			// post 処理の共通部を処理
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("encText    : " + encText);
			}

			if (encText != null) {
				var textByte = System.Convert.FromBase64String (encText);
				RC4Util.Cipher (ref textByte, Connecter.shared_key);
				encText = System.Text.Encoding.UTF8.GetString (textByte);
			}

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("text      : " + encText);
			}

			if (error == null) {
				error = this.ErrorHandler;
			}

			// error の処理
			if (apiError != null) {
				ThreadUtil.runOnMainThread(() => {
					Debug.Log ("errorText : " + apiError.error);
					error(
						RpcoderErrorType.TIMEOUT,
						this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty: ("\n" + this.BaseUrl + path + " " + param.ToJson() + "\n" + apiError.error)),
						null,
						apiError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiError.error);

				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY="  + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// ParseResponse に渡し、該当Responseクラスに Parse させる
				this.ParseResponse<RunGachaExResponse> (
					path,
					encText,
					(jsonData) => {
						// Parsing is delegated to RunGachaExResponse.Parse, so changes to the
						// reply format belong there rather than in this method.
						return RunGachaExResponse.Parse (jsonData);
					},
					(response) => {
						if (success != null) success (response);
					},
					error);
			}
		}
				
		// アイテムを指定してガチャ開始
		public IEnumerator RunItemGacha (
			int itemId,
			int amount,
			System.Action<float> reportProgress = null,
			System.Action throwIfCancelRequested = null,
			RpcoderErrorHandler error = null,
			System.Action<RunItemGachaResponse> success = null)
		{
			var path = "RunItemGacha";

			// param の set
			var param = new JsonData();
			// The keys here are item_id and amount; no gacha_id is sent by this call.
			param["item_id"] = itemId;
			param["amount"] = amount;

			// api の call
			string encText = "";
			ApiWwwError apiError = null;
			yield return dataContainer.StartCoroutine(api.postAPICoroutine(
				path, param,
				reportProgress:reportProgress,
				throwIfCancelRequested: throwIfCancelRequested,
				success: (text) => {
					encText = text;
				},
				error: (wwwError) => {
					apiError = wwwError;
				}));

			// post 処理の共通部を処理
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("encText    : " + encText);
			}

			if (encText != null) {
				var textByte = System.Convert.FromBase64String (encText);
				RC4Util.Cipher (ref textByte, Connecter.shared_key);
				// The decoded text replaces encText, so the variable holds plain text from here on
				// despite its name.
				encText = System.Text.Encoding.UTF8.GetString (textByte);
			}

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("text      : " + encText);
			}

			if (error == null) {
				error = this.ErrorHandler;
			}

			// error の処理
			if (apiError != null) {
				ThreadUtil.runOnMainThread(() => {
					Debug.Log ("errorText : " + apiError.error);
					error(
						RpcoderErrorType.TIMEOUT,
						this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty: ("\n" + this.BaseUrl + path + " " + param.ToJson() + "\n" + apiError.error)),
						null,
						apiError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiError.error);

				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY="  + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// ParseResponse に渡し、該当Responseクラスに Parse させる
				this.ParseResponse<RunItemGachaResponse> (
					path,
					encText,
					(jsonData) => {
						// RunItemGachaResponse.Parse receives the jsonData built from the decoded
						// reply.
						return RunItemGachaResponse.Parse (jsonData);
					},
					(response) => {
						if (success != null) success (response);
					},
					error);
			}
		}
				
		// 友達一覧の取得
		public IEnumerator GetFriendList (
			System.Action<float> reportProgress = null,
			System.Action throwIfCancelRequested = null,
			RpcoderErrorHandler error = null,
			System.Action<GetFriendListResponse> success = null)
		{
			var path = "GetFriendList";

			// No parameters are set, but the empty JsonData is still passed to getAPICoroutine
			// and, in debug builds, serialized into the error message.
			var param = new JsonData();

			// api の call
			string encText = "";
			ApiWwwError apiError = null;
			// This call and GetFriendRequest use getAPICoroutine instead of postAPICoroutine;
			// everything after the yield is handled exactly as in the POST calls.
			yield return dataContainer.StartCoroutine(api.getAPICoroutine(
				path, param,
				reportProgress:reportProgress,
				throwIfCancelRequested: throwIfCancelRequested,
				success: (text) => {
					encText = text;
				},
				error: (wwwError) => {
					apiError = wwwError;
				}));

			// post 処理の共通部を処理
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("encText    : " + encText);
			}

			if (encText != null) {
				var textByte = System.Convert.FromBase64String (encText);
				RC4Util.Cipher (ref textByte, Connecter.shared_key);
				encText = System.Text.Encoding.UTF8.GetString (textByte);
			}

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("text      : " + encText);
			}

			if (error == null) {
				error = this.ErrorHandler;
			}

			// error の処理
			if (apiError != null) {
				ThreadUtil.runOnMainThread(() => {
					Debug.Log ("errorText : " + apiError.error);
					error(
						RpcoderErrorType.TIMEOUT,
						this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty: ("\n" + this.BaseUrl + path + " " + param.ToJson() + "\n" + apiError.error)),
						null,
						apiError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiError.error);

				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY="  + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// ParseResponse に渡し、該当Responseクラスに Parse させる
				this.ParseResponse<GetFriendListResponse> (
					path,
					encText,
					(jsonData) => {
						// GetFriendListResponse.Parse builds the typed friend-list response from
						// the jsonData.
						return GetFriendListResponse.Parse (jsonData);
					},
					(response) => {
						if (success != null) success (response);
					},
					error);
			}
		}
				
		// 友達登録
		public IEnumerator FriendRequest (
			IEnumerable<string> toUserIds,
			System.Action<float> reportProgress = null,
			System.Action throwIfCancelRequested = null,
			RpcoderErrorHandler error = null,
			System.Action<FriendRequestResponse> success = null)
		{
			var path = "FriendRequest";

			// param の set
			var param = new JsonData();
			// The ID sequence is converted by a ToJson extension when the coroutine body first
			// runs, not when FriendRequest is called. Changes to a lazily built sequence made
			// before the coroutine starts therefore end up in the request.
			param["to_user_ids"] = toUserIds.ToJson();

			// api の call
			string encText = "";
			ApiWwwError apiError = null;
			// The serialized ID list goes out as a POST under the single key to_user_ids.
			yield return dataContainer.StartCoroutine(api.postAPICoroutine(
				path, param,
				reportProgress:reportProgress,
				throwIfCancelRequested: throwIfCancelRequested,
				success: (text) => {
					encText = text;
				},
				error: (wwwError) => {
					apiError = wwwError;
				}));

			// post 処理の共通部を処理
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("encText    : " + encText);
			}

			if (encText != null) {
				var textByte = System.Convert.FromBase64String (encText);
				RC4Util.Cipher (ref textByte, Connecter.shared_key);
				encText = System.Text.Encoding.UTF8.GetString (textByte);
			}

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("text      : " + encText);
			}

			if (error == null) {
				error = this.ErrorHandler;
			}

			// error の処理
			if (apiError != null) {
				ThreadUtil.runOnMainThread(() => {
					Debug.Log ("errorText : " + apiError.error);
					error(
						RpcoderErrorType.TIMEOUT,
						this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty: ("\n" + this.BaseUrl + path + " " + param.ToJson() + "\n" + apiError.error)),
						null,
						apiError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiError.error);

				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY="  + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// ParseResponse に渡し、該当Responseクラスに Parse させる
				this.ParseResponse<FriendRequestResponse> (
					path,
					encText,
					(jsonData) => {
						return FriendRequestResponse.Parse (jsonData);
					},
					(response) => {
						if (success != null) success (response);
					},
					error);
			}
		}
				
		// 友達から申請一覧
		public IEnumerator GetFriendRequest (
			System.Action<float> reportProgress = null,
			System.Action throwIfCancelRequested = null,
			RpcoderErrorHandler error = null,
			System.Action<GetFriendRequestResponse> success = null)
		{
			var path = "GetFriendRequest";

			// As in GetFriendList, no parameters are set and the empty object is passed along
			// unchanged.
			var param = new JsonData();

			// api の call
			string encText = "";
			ApiWwwError apiError = null;
			// getAPICoroutine receives the empty param together with the same progress and
			// cancellation callbacks the caller supplied.
			yield return dataContainer.StartCoroutine(api.getAPICoroutine(
				path, param,
				reportProgress:reportProgress,
				throwIfCancelRequested: throwIfCancelRequested,
				success: (text) => {
					encText = text;
				},
				error: (wwwError) => {
					apiError = wwwError;
				}));

			// post 処理の共通部を処理
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("encText    : " + encText);
			}

			if (encText != null) {
				var textByte = System.Convert.FromBase64String (encText);
				RC4Util.Cipher (ref textByte, Connecter.shared_key);
				encText = System.Text.Encoding.UTF8.GetString (textByte);
			}

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("text      : " + encText);
			}

			if (error == null) {
				error = this.ErrorHandler;
			}

			// error の処理
			if (apiError != null) {
				ThreadUtil.runOnMainThread(() => {
					Debug.Log ("errorText : " + apiError.error);
					error(
						RpcoderErrorType.TIMEOUT,
						this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty: ("\n" + this.BaseUrl + path + " " + param.ToJson() + "\n" + apiError.error)),
						null,
						apiError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiError.error);

				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY="  + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// ParseResponse に渡し、該当Responseクラスに Parse させる
				this.ParseResponse<GetFriendRequestResponse> (
					path,
					encText,
					(jsonData) => {
						// GetFriendRequestResponse.Parse turns the decoded reply into the typed
						// response for pending requests.
						return GetFriendRequestResponse.Parse (jsonData);
					},
					(response) => {
						if (success != null) success (response);
					},
					error);
			}
		}
				
		// 友達検索
		public IEnumerator FriendSearch (
			string dispId,
			System.Action<float> reportProgress = null,
			System.Action throwIfCancelRequested = null,
			RpcoderErrorHandler error = null,
			System.Action<FriendSearchResponse> success = null)
		{
			var path = "FriendSearch";

			// param の set
			var param = new JsonData();
			// The search key is the display ID string, sent under disp_id exactly as given.
			param["disp_id"] = dispId;

			// api の call
			string encText = "";
			ApiWwwError apiError = null;
			yield return dataContainer.StartCoroutine(api.postAPICoroutine(
				path, param,
				reportProgress:reportProgress,
				throwIfCancelRequested: throwIfCancelRequested,
				success: (text) => {
					encText = text;
				},
				error: (wwwError) => {
					apiError = wwwError;
				}));

			// post 処理の共通部を処理
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("encText    : " + encText);
			}

			if (encText != null) {
				var textByte = System.Convert.FromBase64String (encText);
				RC4Util.Cipher (ref textByte, Connecter.shared_key);
				encText = System.Text.Encoding.UTF8.GetString (textByte);
			}

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("text      : " + encText);
			}

			if (error == null) {
				error = this.ErrorHandler;
			}

			// error の処理
			if (apiError != null) {
				ThreadUtil.runOnMainThread(() => {
					Debug.Log ("errorText : " + apiError.error);
					// A failed search is reported through the same TIMEOUT path as any other
					// transport error.
					error(
						RpcoderErrorType.TIMEOUT,
						this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty: ("\n" + this.BaseUrl + path + " " + param.ToJson() + "\n" + apiError.error)),
						null,
						apiError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiError.error);

				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY="  + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// ParseResponse に渡し、該当Responseクラスに Parse させる
				this.ParseResponse<FriendSearchResponse> (
					path,
					encText,
					(jsonData) => {
						return FriendSearchResponse.Parse (jsonData);
					},
					(response) => {
						if (success != null) success (response);
					},
					error);
			}
		}
				
		// 友達リストから削除
		public IEnumerator FriendDelete (
			string targetId,
			System.Action<float> reportProgress = null,
			System.Action throwIfCancelRequested = null,
			RpcoderErrorHandler error = null,
			System.Action<FriendDeleteResponse> success = null)
		{
			var path = "FriendDelete";

			// param の set
			var param = new JsonData();
			// The user to remove is identified by targetId, sent under target_id as a string.
			param["target_id"] = targetId;

			// api の call
			string encText = "";
			ApiWwwError apiError = null;
			yield return dataContainer.StartCoroutine(api.postAPICoroutine(
				path, param,
				reportProgress:reportProgress,
				throwIfCancelRequested: throwIfCancelRequested,
				success: (text) => {
					encText = text;
				},
				error: (wwwError) => {
					apiError = wwwError;
				}));

			// post 処理の共通部を処理
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("encText    : " + encText);
			}

			if (encText != null) {
				var textByte = System.Convert.FromBase64String (encText);
				RC4Util.Cipher (ref textByte, Connecter.shared_key);
				encText = System.Text.Encoding.UTF8.GetString (textByte);
			}

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("text      : " + encText);
			}

			if (error == null) {
				error = this.ErrorHandler;
			}

			// error の処理
			if (apiError != null) {
				ThreadUtil.runOnMainThread(() => {
					Debug.Log ("errorText : " + apiError.error);
					error(
						RpcoderErrorType.TIMEOUT,
						this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty: ("\n" + this.BaseUrl + path + " " + param.ToJson() + "\n" + apiError.error)),
						null,
						apiError);
				});
				// The debug-log entries are written whether or not the queued error callback has
				// run yet.
				dataContainer.addDebugLog("ERROR!! " + apiError.error);

				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY="  + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// ParseResponse に渡し、該当Responseクラスに Parse させる
				this.ParseResponse<FriendDeleteResponse> (
					path,
					encText,
					(jsonData) => {
						// FriendDeleteResponse.Parse builds the typed result that the success
						// lambda passes to the caller.
						return FriendDeleteResponse.Parse (jsonData);
					},
					(response) => {
						if (success != null) success (response);
					},
					error);
			}
		}
	}
}
