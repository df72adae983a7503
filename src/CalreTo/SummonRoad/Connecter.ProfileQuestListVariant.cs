/*
 * Each public coroutine here makes one server call through GetDRApiWww. That call returns either a
 * response body or an ApiWwwError, through two callbacks that write into locals. Calls that pass
 * true as the fifth argument get a Base64 body, which is RC4-deciphered with shared_key and read
 * as UTF-8. Calls that pass false get a Base64 body, which is zlib-inflated and read as UTF-8. A
 * transport error goes to the error handler on the main thread and is added to the debug log that
 * dataContainer saves; otherwise the text goes to ParseResponse with a typed Parse delegate and
 * the caller's success callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

using LitJson.CalreTo;

using Ionic.Zlib;


namespace CalreTo.SummonRoad {
	// ネットワーク通信クラス
	public partial class Connecter : ConnecterInterface, IResponseRaiser {
		/// <summary>
		/// Fetches another user's profile. The user id goes into the API path, not the JSON body,
		/// so targetUserId 42 requests "GetProfile/42" with only the fields InitJsonData supplies.
		/// </summary>
		public IEnumerator GetProfile (long targetUserId, Action<float> reportProgress, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<GetProfileResponse> success) {
			string apiName = "GetProfile/" + targetUserId;

			// InitJsonData builds the base request body that every call here starts from; this
			// call adds nothing to it.
			LitJson.JsonData jsonData = InitJsonData();

			ApiWwwError apiWwwError = null;
			string encText = null;
			// The coroutine waits here until the request finishes. Only after that do encText and
			// apiWwwError hold values, so all decoding and dispatch below must stay after this
			// yield.
			yield return GetDRApiWww(reportProgress, throwIfCancelRequested, apiName, jsonData, true,
				(text) => encText = text,
				(www) => apiWwwError = www
			);
	
			if (dataContainer.EnableVerboseDebugLog) {
				UnityEngine.Debug.Log("encText    : " + encText);
			}
			// Decoding runs whenever a body arrived, even if an error was also set. A null body
			// skips it, and when there was no error it reaches ParseResponse as null.
			if (encText != null) {
				byte[] buff = System.Convert.FromBase64String(encText);
				// RC4 is symmetric, so the same Cipher call both encrypts and deciphers; it
				// rewrites buff in place through ref before the UTF-8 conversion.
				LitJson.CalreTo.RC4Util.Cipher(ref buff, shared_key);
				encText = System.Text.Encoding.UTF8.GetString(buff);
			}
	
			if (dataContainer.EnableVerboseDebugLog) {
				UnityEngine.Debug.Log("text      : " + encText);
			}
			// The fallback is set before the branch so that both the error path and ParseResponse
			// get a non-null handler.
			if (error == null) {
				error = ErrorHandler;
			}
			if (apiWwwError != null) {
				// The handler is queued through runOnMainThread, not called inline. Every
				// transport failure is reported with the TIMEOUT code, whatever the error text is.
				ThreadUtil.runOnMainThread(() => {
					UnityEngine.Debug.Log("errorText : " + apiWwwError.error);
					// In a debug build, the full URL, the request JSON and the raw error are added
					// to the message on new lines; other builds show DefaultErrorMessage alone.
					error(TIMEOUT, DefaultErrorMessage + (!UnityEngine.Debug.isDebugBuild ? string.Empty : "\n" + BaseUrl + apiName + " " + jsonData.ToJson() + "\n" + apiWwwError.error), null, apiWwwError);
				});
				
				// These entries are added after the handler is queued and are then saved, so the
				// stored log holds the error text, the user id and the encoded public key.
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// ParseResponse gets the API name without the user-id suffix, a factory that turns
				// JSON into the typed response, and a wrapper around success; errors it reports go
				// to the same handler.
				ParseResponse("GetProfile", encText, (jsonData_) => {
					return GetProfileResponse.Parse(jsonData_);
				}, (x) => {
					success(x);
				}, error);
			}
			yield break;
		}

		/// <summary>
		/// Same encrypted flow as GetProfile, with the target user id again in the path, for
		/// example "GetLeaderCardDetail/42".
		/// </summary>
		public IEnumerator GetLeaderCardDetail (long targetUserId, Action<float> reportProgress, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<GetLeaderCardDetailResponse> success) {
			string apiName = "GetLeaderCardDetail/" + targetUserId;

			LitJson.JsonData jsonData = InitJsonData();

			ApiWwwError apiWwwError = null;
			string encText = null;
			yield return GetDRApiWww(reportProgress, throwIfCancelRequested, apiName, jsonData, true,
				(text) => encText = text,
				(www) => apiWwwError = www
			);
	
			if (dataContainer.EnableVerboseDebugLog) {
				UnityEngine.Debug.Log("encText    : " + encText);
			}
			if (encText != null) {
				byte[] buff = System.Convert.FromBase64String(encText);
				LitJson.CalreTo.RC4Util.Cipher(ref buff, shared_key);
				encText = System.Text.Encoding.UTF8.GetString(buff);
			}
	
			if (dataContainer.EnableVerboseDebugLog) {
				UnityEngine.Debug.Log("text      : " + encText);
			}
			if (error == null) {
				error = ErrorHandler;
			}
			if (apiWwwError != null) {
				ThreadUtil.runOnMainThread(() => {
					UnityEngine.Debug.Log("errorText : " + apiWwwError.error);
					error(TIMEOUT, DefaultErrorMessage + (!UnityEngine.Debug.isDebugBuild ? string.Empty : "\n" + BaseUrl + apiName + " " + jsonData.ToJson() + "\n" + apiWwwError.error), null, apiWwwError);
				});
				
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				ParseResponse("GetLeaderCardDetail", encText, (jsonData_) => {
					return GetLeaderCardDetailResponse.Parse(jsonData_);
				}, (x) => {
					success(x);
				}, error);
			}
			yield break;
		}

		/// <summary>
		/// In this compressed variant, false as the fifth argument selects a body of Base64 zlib
		/// data rather than RC4 ciphertext, so shared_key is not used.
		/// </summary>
		public IEnumerator GetQuestListCompress (Action<float> reportProgress, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<GetQuestListCompressResponse> success) {
			string apiName = "GetQuestListCompress";

			LitJson.JsonData jsonData = InitJsonData();
			ApiWwwError apiWwwError = null;

			string text = null;
			yield return GetDRApiWww(reportProgress, throwIfCancelRequested, apiName, jsonData, false,
				(text_) => text = text_,
				(www) => apiWwwError = www
			);
			byte[] b = null;
			if (text != null) {
				b = Convert.FromBase64String(text);
				// ms wraps the decoded bytes as input and outs collects the inflated output; the
				// leaveOpen argument true keeps outs open so ToArray can read it afterwards.
				MemoryStream ms = new MemoryStream(b);
				MemoryStream outs = new MemoryStream();
				ZlibStream ogz = new ZlibStream(outs, Ionic.Zlib.CompressionMode.Decompress, true);
				// One Read copies up to 2,048,000 bytes of compressed data into this buffer, and
				// only the num bytes it returns are written to the inflater.
				b = new byte[2048000];
				int num = ms.Read(b, 0, b.Length);
				ogz.Write(b, 0, num);
				// Flush pushes any inflated data still held by the zlib stream into outs before
				// its contents are read.
				ogz.Flush();
				text = Encoding.UTF8.GetString(outs.ToArray());
			}
			// Clearing b drops the reference to the large scratch buffer before logging and
			// parsing.
			b = null;
	
			if (dataContainer.EnableVerboseDebugLog) {
				UnityEngine.Debug.Log("text      : " + text);
			}
			if (error == null) {
				error = ErrorHandler;
			}
			// Unlike the encrypted calls, these calls log only the decompressed text, not the raw
			// Base64 body.
			if (apiWwwError != null) {
				ThreadUtil.runOnMainThread(() => {
					UnityEngine.Debug.Log("errorText : " + apiWwwError.error);
					error(TIMEOUT, DefaultErrorMessage + (!UnityEngine.Debug.isDebugBuild ? string.Empty : "\n" + BaseUrl + apiName + " " + jsonData.ToJson() + "\n" + apiWwwError.error), null, apiWwwError);
				});

				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				ParseResponse("GetQuestListCompress", text, (jsonData_) => {
					return GetQuestListCompressResponse.Parse(jsonData_);
				}, (x) => {
					success(x);
				}, error);
			}
			yield break;
		}

		/// <summary>
		/// Matches GetQuestListCompress except for the API name and response type, so a change to
		/// the inflate steps must be made in all three compressed calls.
		/// </summary>
		public IEnumerator GetNormalQuestList (Action<float> reportProgress, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<GetNormalQuestListResponse> success) {
			string apiName = "GetNormalQuestList";

			LitJson.JsonData jsonData = InitJsonData();
			ApiWwwError apiWwwError = null;

			string text = null;
			yield return GetDRApiWww(reportProgress, throwIfCancelRequested, apiName, jsonData, false,
				(text_) => text = text_,
				(www) => apiWwwError = www
			);
			byte[] b = null;
			if (text != null) {
				b = Convert.FromBase64String(text);
				MemoryStream ms = new MemoryStream(b);
				MemoryStream outs = new MemoryStream();
				ZlibStream ogz = new ZlibStream(outs, Ionic.Zlib.CompressionMode.Decompress, true);
				b = new byte[2048000];
				int num = ms.Read(b, 0, b.Length);
				ogz.Write(b, 0, num);
				ogz.Flush();
				text = Encoding.UTF8.GetString(outs.ToArray());
			}
			b = null;
	
			if (dataContainer.EnableVerboseDebugLog) {
				UnityEngine.Debug.Log("text      : " + text);
			}
			if (error == null) {
				error = ErrorHandler;
			}
			if (apiWwwError != null) {
				ThreadUtil.runOnMainThread(() => {
					UnityEngine.Debug.Log("errorText : " + apiWwwError.error);
					error(TIMEOUT, DefaultErrorMessage + (!UnityEngine.Debug.isDebugBuild ? string.Empty : "\n" + BaseUrl + apiName + " " + jsonData.ToJson() + "\n" + apiWwwError.error), null, apiWwwError);
				});

				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				ParseResponse("GetNormalQuestList", text, (jsonData_) => {
					return GetNormalQuestListResponse.Parse(jsonData_);
				}, (x) => {
					success(x);
				}, error);
			}
			yield break;
		}

		/// <summary>
		/// The third compressed call, with the same Base64 and zlib decoding and the same error
		/// path.
		/// </summary>
		public IEnumerator GetEventList (Action<float> reportProgress, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<GetEventListResponse> success) {
			string apiName = "GetEventList";

			LitJson.JsonData jsonData = InitJsonData();
			ApiWwwError apiWwwError = null;

			string text = null;
			yield return GetDRApiWww(reportProgress, throwIfCancelRequested, apiName, jsonData, false,
				(text_) => text = text_,
				(www) => apiWwwError = www
			);
			byte[] b = null;
			if (text != null) {
				b = Convert.FromBase64String(text);
				MemoryStream ms = new MemoryStream(b);
				MemoryStream outs = new MemoryStream();
				ZlibStream ogz = new ZlibStream(outs, Ionic.Zlib.CompressionMode.Decompress, true);
				b = new byte[2048000];
				int num = ms.Read(b, 0, b.Length);
				ogz.Write(b, 0, num);
				ogz.Flush();
				text = Encoding.UTF8.GetString(outs.ToArray());
			}
			b = null;
	
			if (dataContainer.EnableVerboseDebugLog) {
				UnityEngine.Debug.Log("text      : " + text);
			}
			if (error == null) {
				error = ErrorHandler;
			}
			if (apiWwwError != null) {
				ThreadUtil.runOnMainThread(() => {
					UnityEngine.Debug.Log("errorText : " + apiWwwError.error);
					error(TIMEOUT, DefaultErrorMessage + (!UnityEngine.Debug.isDebugBuild ? string.Empty : "\n" + BaseUrl + apiName + " " + jsonData.ToJson() + "\n" + apiWwwError.error), null, apiWwwError);
				});

				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				ParseResponse("GetEventList", text, (jsonData_) => {
					return GetEventListResponse.Parse(jsonData_);
				}, (x) => {
					success(x);
				}, error);
			}
			yield break;
		}
		
		/// <summary>
		/// Encrypted call with no path or body values beyond what InitJsonData supplies.
		/// </summary>
		public IEnumerator GetQuestNovelList (Action<float> reportProgress, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<GetQuestNovelListResponse> success) {
			string apiName = "GetQuestNovelList";

			LitJson.JsonData jsonData = InitJsonData();

			ApiWwwError apiWwwError = null;
			string encText = null;
			yield return GetDRApiWww(reportProgress, throwIfCancelRequested, apiName, jsonData, true,
				(text) => encText = text,
				(www) => apiWwwError = www
			);
	
			if (dataContainer.EnableVerboseDebugLog) {
				UnityEngine.Debug.Log("encText    : " + encText);
			}
			if (encText != null) {
				byte[] buff = System.Convert.FromBase64String(encText);
				LitJson.CalreTo.RC4Util.Cipher(ref buff, shared_key);
				encText = System.Text.Encoding.UTF8.GetString(buff);
			}
	
			if (dataContainer.EnableVerboseDebugLog) {
				UnityEngine.Debug.Log("text      : " + encText);
			}
			if (error == null) {
				error = ErrorHandler;
			}
			if (apiWwwError != null) {
				ThreadUtil.runOnMainThread(() => {
					UnityEngine.Debug.Log("errorText : " + apiWwwError.error);
					error(TIMEOUT, DefaultErrorMessage + (!UnityEngine.Debug.isDebugBuild ? string.Empty : "\n" + BaseUrl + apiName + " " + jsonData.ToJson() + "\n" + apiWwwError.error), null, apiWwwError);
				});
				
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				ParseResponse("GetQuestNovelList", encText, (jsonData_) => {
					return GetQuestNovelListResponse.Parse(jsonData_);
				}, (x) => {
					success(x);
				}, error);
			}
			yield break;
		}

		/// <summary>
		/// Encrypted call with no extra values; GetQuestSupporterListResponse parses the result.
		/// </summary>
		public IEnumerator GetQuestSupporterList (Action<float> reportProgress, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<GetQuestSupporterListResponse> success) {
			string apiName = "GetQuestSupporterList";

			LitJson.JsonData jsonData = InitJsonData();

			ApiWwwError apiWwwError = null;
			string encText = null;
			yield return GetDRApiWww(reportProgress, throwIfCancelRequested, apiName, jsonData, true,
				(text) => encText = text,
				(www) => apiWwwError = www
			);
	
			if (dataContainer.EnableVerboseDebugLog) {
				UnityEngine.Debug.Log("encText    : " + encText);
			}
			if (encText != null) {
				byte[] buff = System.Convert.FromBase64String(encText);
				LitJson.CalreTo.RC4Util.Cipher(ref buff, shared_key);
				encText = System.Text.Encoding.UTF8.GetString(buff);
			}
	
			if (dataContainer.EnableVerboseDebugLog) {
				UnityEngine.Debug.Log("text      : " + encText);
			}
			if (error == null) {
				error = ErrorHandler;
			}
			if (apiWwwError != null) {
				ThreadUtil.runOnMainThread(() => {
					UnityEngine.Debug.Log("errorText : " + apiWwwError.error);
					error(TIMEOUT, DefaultErrorMessage + (!UnityEngine.Debug.isDebugBuild ? string.Empty : "\n" + BaseUrl + apiName + " " + jsonData.ToJson() + "\n" + apiWwwError.error), null, apiWwwError);
				});
				
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				ParseResponse("GetQuestSupporterList", encText, (jsonData_) => {
					return GetQuestSupporterListResponse.Parse(jsonData_);
				}, (x) => {
					success(x);
				}, error);
			}
			yield break;
		}
		
		/// <summary>
		/// Sends the quest id and deck as strings and adds support_char_id only when supportId has
		/// content. So questId 7, deck 2 and a null supportId produce "quest_id":"7" and "deck":"2"
		/// with no support key.
		/// </summary>
		public IEnumerator StartQuest (int questId, int deck, string supportId, Action<float> reportProgress, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<StartQuestResponse> success) {
			string apiName = "StartQuest";
			
			LitJson.JsonData jsonData = InitJsonData();
			// These values go into the body, not the path, so apiName stays "StartQuest" and the
			// debug error message shows them only through jsonData.ToJson().
			jsonData["quest_id"] = questId.ToString();
			jsonData["deck"] = deck.ToString();
			if ( !string.IsNullOrEmpty(supportId) ) {
				jsonData["support_char_id"] = supportId;
			}

			ApiWwwError apiWwwError = null;
			string encText = null;
			yield return GetDRApiWww(reportProgress, throwIfCancelRequested, apiName, jsonData, true,
				(text) => encText = text,
				(www) => apiWwwError = www
			);
	
			if (dataContainer.EnableVerboseDebugLog) {
				UnityEngine.Debug.Log("encText    : " + encText);
			}
			if (encText != null) {
				byte[] buff = System.Convert.FromBase64String(encText);
				LitJson.CalreTo.RC4Util.Cipher(ref buff, shared_key);
				encText = System.Text.Encoding.UTF8.GetString(buff);
			}
	
			if (dataContainer.EnableVerboseDebugLog) {
				UnityEngine.Debug.Log("text      : " + encText);
			}
			if (error == null) {
				error = ErrorHandler;
			}
			if (apiWwwError != null) {
				ThreadUtil.runOnMainThread(() => {
					UnityEngine.Debug.Log("errorText : " + apiWwwError.error);
					error(TIMEOUT, DefaultErrorMessage + (!UnityEngine.Debug.isDebugBuild ? string.Empty : "\n" + BaseUrl + apiName + " " + jsonData.ToJson() + "\n" + apiWwwError.error), null, apiWwwError);
				});
				
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				ParseResponse("StartQuest", encText, (jsonData_) => {
					return StartQuestResponse.Parse(jsonData_);
				}, (x) => {
					success(x);
				}, error);
			}
			yield break;
		}
		
		/// <summary>
		/// Sends novel_id as given. Unlike supportId in StartQuest, it is not checked, so a null or
		/// empty novelId is still set on the key.
		/// </summary>
		public IEnumerator GetNovel (string novelId, Action<float> reportProgress, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<GetNovelResponse> success) {
			string apiName = "GetNovel";

			LitJson.JsonData jsonData = InitJsonData();
			jsonData["novel_id"] = novelId;

			ApiWwwError apiWwwError = null;
			string encText = null;
			yield return GetDRApiWww(reportProgress, throwIfCancelRequested, apiName, jsonData, true,
				(text) => encText = text,
				(www) => apiWwwError = www
			);
	
			if (dataContainer.EnableVerboseDebugLog) {
				UnityEngine.Debug.Log("encText    : " + encText);
			}
			if (encText != null) {
				byte[] buff = System.Convert.FromBase64String(encText);
				LitJson.CalreTo.RC4Util.Cipher(ref buff, shared_key);
				// The same decipher step as the other encrypted calls, using the imported Encoding
				// name rather than the fully qualified one.
				encText = Encoding.UTF8.GetString(buff);
			}

			if (dataContainer.EnableVerboseDebugLog) {
				UnityEngine.Debug.Log("text      : " + encText);
			}
			if (error == null) {
				error = ErrorHandler;
			}
			if (apiWwwError != null) {
				ThreadUtil.runOnMainThread(() => {
					UnityEngine.Debug.Log("errorText : " + apiWwwError.error);
					error(TIMEOUT, DefaultErrorMessage + (!UnityEngine.Debug.isDebugBuild ? string.Empty : "\n" + BaseUrl + apiName + " " + jsonData.ToJson() + "\n" + apiWwwError.error), null, apiWwwError);
				});
				
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				ParseResponse("GetNovel", encText, (jsonData_) => {
					return GetNovelResponse.Parse(jsonData_);
				}, (x) => {
					success(x);
				}, error);
			}
			// The coroutine ends here; any result or error has already gone to ParseResponse or
			// been queued for the main thread.
			yield break;
		}
	}
}
