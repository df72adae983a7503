/*
 * Wraps nine server endpoints as coroutines on the partial Connecter class. Each method copies its
 * arguments into a LitJson object under keys matching the parameter names, serializes it, and
 * walks Post, re-yielding every item so whoever drives the enumerator also drives the request.
 * Post hands back the response body and any transport error only through two callbacks that set
 * captured locals. A local action then decodes the body: six endpoints Base64-decode it and run it
 * through RC4Util.Cipher with shared_key, while GetGvgTopEx, StartGvgQuest and ClearGvgQuest
 * Base64-decode it and zlib-inflate it. A transport error goes to the error handler and the debug
 * log; otherwise the text goes to ParseResponse with the response type's Parse.
 */
using System;
using System.Collections;
using System.Text;
using Ionic.Zip;
using System.IO;
using System.Collections.Generic;
using LitJson.CalreTo;

namespace CalreTo.SummonRoad {
	using Ionic.Zlib;
	using MiniJSON;
	using System.Security.Cryptography;
	using UnityEngine.Scripting;

	public partial class Connecter : ConnecterInterface, IResponseRaiser {

		/// <summary>
		/// Sends the four counts as JSON numbers under clanId, winCount, loseCount and pushCount;
		/// the reply takes the Base64 plus RC4Util.Cipher path.
		/// </summary>
		public IEnumerator UpdateClanWinlose(int in_clanId, int in_winCount, int in_loseCount, int in_pushCount, System.Action<UpdateClanWinloseResponse> success,
			RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			string url = "UpdateClanWinlose";
			LitJson.JsonData jsonData = new LitJson.JsonData();
			jsonData["clanId"] = in_clanId;
			jsonData["winCount"] = in_winCount;
			jsonData["loseCount"] = in_loseCount;
			jsonData["pushCount"] = in_pushCount;
			string postData = jsonData.ToJson();
			string encText = null;
			ApiWwwError www_e = null;
			// encText and www_e stay null unless Post calls the matching lambda, so both may still
			// be null when the loop ends. The cancellation and progress callbacks go to Post
			// unchanged and are not used anywhere else in this method.
			foreach (object current in Post(url, postData, (x) => { encText = x; }, (x) => { www_e = x; }, throwIfCancelRequested, reportProgress)) {
				yield return current;
			}
			// The action is built and then invoked at once, so decoding, error routing and parsing
			// run synchronously in the same MoveNext step in which Post's enumeration finishes.
			System.Action onResponse = () => {
				if(dataContainer.EnableVerboseDebugLog) {
					UnityEngine.Debug.Log("encText    : " + encText);
				}

				string text = encText;
				if (text != null) {
					// Decoding happens before the www_e check, so a body delivered together with
					// an error is still decoded, then not used. Cipher takes the array by ref and
					// leaves its output in bufferText, which is then read as UTF-8.
					byte[] bufferText = System.Convert.FromBase64String(text);
					RC4Util.Cipher(ref bufferText, shared_key);
					text = System.Text.Encoding.UTF8.GetString(bufferText);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					UnityEngine.Debug.Log("text      : " + text);
				}

				// Reassigning the captured parameter means the fallback ErrorHandler is the one
				// used both for transport errors here and for whatever ParseResponse reports.
				if(error == null) {
					error = ErrorHandler;
				}

				// A non-null www_e ends the response here, so success is never called for that
				// request.
				if (www_e != null)
				{
					ThreadUtil.runOnMainThread(() => { 
						UnityEngine.Debug.Log("errorText : " + www_e.error);
						// Every transport error is reported with the TIMEOUT code. In release
						// builds the message is DefaultErrorMessage alone. In debug builds it adds
						// BaseUrl plus the endpoint name, the request JSON and the error text; for
						// example, clanId 7 with counts 3, 1 and 0 appends a line holding the
						// UpdateClanWinlose URL and its four fields.
						error.Invoke (TIMEOUT, DefaultErrorMessage + (UnityEngine.Debug.isDebugBuild == false ? string.Empty : "\n" + BaseUrl + url + " " + jsonData.ToJson() + "\n" + www_e.error), null, www_e);
					});

					// These log calls run on the current thread, outside the runOnMainThread
					// lambda, so the log may be saved before the error handler has run.
					dataContainer.addDebugLog("ERROR!! " + www_e.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				// text is null if Post never delivered a body and set no error; how that case ends
				// is left to ParseResponse.
				ParseResponse<UpdateClanWinloseResponse>(url, text, UpdateClanWinloseResponse.Parse, (x) => { success(x); }, error);
			};
			onResponse();
		}

		/// <summary>
		/// Unlike UpdateClanWinlose, clanId is a string here, so it is serialized as a JSON string
		/// rather than a number.
		/// </summary>
		public IEnumerator UpdateClanPrevRank(string clanId, int prevRank, System.Action<UpdateClanPrevRankResponse> success,
			RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			string url = "UpdateClanPrevRank";
			LitJson.JsonData jsonData = new LitJson.JsonData();
			jsonData["clanId"] = clanId;
			jsonData["prevRank"] = prevRank;
			string postData = jsonData.ToJson();
			string encText = null;
			ApiWwwError www_e = null;
			foreach (object current in Post(url, postData, (x) => { encText = x; }, (x) => { www_e = x; }, throwIfCancelRequested, reportProgress)) {
				yield return current;
			}
			System.Action onResponse = () => {
				if(dataContainer.EnableVerboseDebugLog) {
					UnityEngine.Debug.Log("encText    : " + encText);
				}

				string text = encText;
				if (text != null) {
					byte[] bufferText = System.Convert.FromBase64String(text);
					RC4Util.Cipher(ref bufferText, shared_key);
					text = System.Text.Encoding.UTF8.GetString(bufferText);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					UnityEngine.Debug.Log("text      : " + text);
				}

				if(error == null) {
					error = ErrorHandler;
				}

				if (www_e != null)
				{
					ThreadUtil.runOnMainThread(() => { 
						UnityEngine.Debug.Log("errorText : " + www_e.error);
						error.Invoke (TIMEOUT, DefaultErrorMessage + (UnityEngine.Debug.isDebugBuild == false ? string.Empty : "\n" + BaseUrl + url + " " + jsonData.ToJson() + "\n" + www_e.error), null, www_e);
					});

					dataContainer.addDebugLog("ERROR!! " + www_e.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				ParseResponse<UpdateClanPrevRankResponse>(url, text, UpdateClanPrevRankResponse.Parse, (x) => { success(x); }, error);
			};
			// Runs the decode-and-dispatch step for UpdateClanPrevRank once Post has finished
			// yielding.
			onResponse();
		}

		/// <summary>
		/// Sets no fields on jsonData, so the request carries no arguments; the reply takes the RC4
		/// path.
		/// </summary>
		public IEnumerator GetGvgTopPre(System.Action<GetGvgTopPreResponse> success,
			RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			string url = "GetGvgTopPre";
			LitJson.JsonData jsonData = new LitJson.JsonData();
			string postData = jsonData.ToJson();
			string encText = null;
			ApiWwwError www_e = null;
			foreach (object current in Post(url, postData, (x) => { encText = x; }, (x) => { www_e = x; }, throwIfCancelRequested, reportProgress)) {
				yield return current;
			}
			System.Action onResponse = () => {
				if(dataContainer.EnableVerboseDebugLog) {
					UnityEngine.Debug.Log("encText    : " + encText);
				}

				string text = encText;
				if (text != null) {
					byte[] bufferText = System.Convert.FromBase64String(text);
					RC4Util.Cipher(ref bufferText, shared_key);
					text = System.Text.Encoding.UTF8.GetString(bufferText);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					UnityEngine.Debug.Log("text      : " + text);
				}

				if(error == null) {
					error = ErrorHandler;
				}

				if (www_e != null)
				{
					ThreadUtil.runOnMainThread(() => { 
						UnityEngine.Debug.Log("errorText : " + www_e.error);
						error.Invoke (TIMEOUT, DefaultErrorMessage + (UnityEngine.Debug.isDebugBuild == false ? string.Empty : "\n" + BaseUrl + url + " " + jsonData.ToJson() + "\n" + www_e.error), null, www_e);
					});

					dataContainer.addDebugLog("ERROR!! " + www_e.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				ParseResponse<GetGvgTopPreResponse>(url, text, GetGvgTopPreResponse.Parse, (x) => { success(x); }, error);
			};
			onResponse();
		}

		/// <summary>
		/// forceUpdate is sent as an int. The reply is zlib-compressed rather than RC4-encrypted,
		/// and the decoded text replaces encText in place.
		/// </summary>
		public IEnumerator GetGvgTopEx(int forceUpdate, System.Action<GetGvgTopExResponse> success,
			RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			string url = "GetGvgTopEx";
			LitJson.JsonData jsonData = new LitJson.JsonData();
			jsonData["forceUpdate"] = forceUpdate;
			string postData = jsonData.ToJson();
			string encText = null;
			ApiWwwError www_e = null;
			foreach (object current in Post(url, postData, (x) => { encText = x; }, (x) => { www_e = x; }, throwIfCancelRequested, reportProgress)) {
				yield return current;
			}
			System.Action onResponse = () => {
				byte[] bufferText = null;
				if (encText != null) {
					bufferText = System.Convert.FromBase64String(encText);
					// The Base64 bytes become the input stream. result collects the inflated
					// output that the ZlibStream writes into.
					var inputStream = new System.IO.MemoryStream(bufferText);
					var result = new System.IO.MemoryStream();
					// Passing true for leaveOpen keeps result usable after the decompressor is
					// done with it, so result.ToArray below can still be read.
					var decompressor = new ZlibStream(result, CompressionMode.Decompress, true);
					bufferText = new byte[2048000];
					// A single Read call copies at most 2,048,000 bytes of compressed input. A
					// 5,000-byte payload reads 5,000 bytes; anything past 2,048,000 bytes is not
					// passed to the decompressor.
					long readBytes = inputStream.Read(bufferText, 0, bufferText.Length);
					decompressor.Write(bufferText, 0, (int)readBytes);
					// Flush pushes any inflated bytes still held by the decompressor into result
					// before result is read.
					decompressor.Flush();
					// Overwriting encText means the log, the error path and ParseResponse below
					// all see the inflated JSON text rather than the Base64 string.
					encText = System.Text.Encoding.UTF8.GetString(result.ToArray());
				}


				// Drops this lambda's reference to the 2,048,000-byte scratch array.
				bufferText = null;

				// Only the decoded text is logged on this path; the RC4 endpoints also log the raw
				// Base64 body.
				if(dataContainer.EnableVerboseDebugLog) {
					UnityEngine.Debug.Log("text      : " + encText);
				}

				if(error == null) {
					error = ErrorHandler;
				}

				if (www_e != null)
				{
					ThreadUtil.runOnMainThread(() => { 
						UnityEngine.Debug.Log("errorText : " + www_e.error);
						error.Invoke (TIMEOUT, DefaultErrorMessage + (UnityEngine.Debug.isDebugBuild == false ? string.Empty : "\n" + BaseUrl + url + " " + jsonData.ToJson() + "\n" + www_e.error), null, www_e);
					});

					dataContainer.addDebugLog("ERROR!! " + www_e.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				// Parses the inflated text with GetGvgTopExResponse.Parse and hands the result to
				// success.
				ParseResponse<GetGvgTopExResponse>(url, encText, GetGvgTopExResponse.Parse, (x) => { success(x); }, error);
			};
			onResponse();
		}

		/// <summary>
		/// elementId is a long and supportId a string. Only this method gives
		/// throwIfCancelRequested and reportProgress a default of null, and it passes them to Post
		/// as they are.
		/// </summary>
		public IEnumerator StartGvgQuest(int action, long elementId, int deck, string supportId, int boostMode, System.Action<StartGvgQuestResponse> success,
			RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null) {
			string url = "StartGvgQuest";
			LitJson.JsonData jsonData = new LitJson.JsonData();
			jsonData["action"] = action;
			jsonData["elementId"] = elementId;
			jsonData["deck"] = deck;
			jsonData["supportId"] = supportId;
			jsonData["boostMode"] = boostMode;
			string postData = jsonData.ToJson();
			string encText = null;
			ApiWwwError www_e = null;
			foreach (object current in Post(url, postData, (x) => { encText = x; }, (x) => { www_e = x; }, throwIfCancelRequested, reportProgress)) {
				yield return current;
			}
			System.Action onResponse = () => {
				byte[] bufferText = null;
				if (encText != null) {
					bufferText = System.Convert.FromBase64String(encText);
					var inputStream = new System.IO.MemoryStream(bufferText);
					var result = new System.IO.MemoryStream();
					// Same inflate sequence as GetGvgTopEx, with the same 2,048,000-byte cap on
					// compressed input read in one call.
					var decompressor = new ZlibStream(result, CompressionMode.Decompress, true);
					bufferText = new byte[2048000];
					long readBytes = inputStream.Read(bufferText, 0, bufferText.Length);
					decompressor.Write(bufferText, 0, (int)readBytes);
					decompressor.Flush();
					encText = System.Text.Encoding.UTF8.GetString(result.ToArray());
				}


				bufferText = null;

				if(dataContainer.EnableVerboseDebugLog) {
					UnityEngine.Debug.Log("text      : " + encText);
				}

				if(error == null) {
					error = ErrorHandler;
				}

				if (www_e != null)
				{
					ThreadUtil.runOnMainThread(() => { 
						UnityEngine.Debug.Log("errorText : " + www_e.error);
						error.Invoke (TIMEOUT, DefaultErrorMessage + (UnityEngine.Debug.isDebugBuild == false ? string.Empty : "\n" + BaseUrl + url + " " + jsonData.ToJson() + "\n" + www_e.error), null, www_e);
					});

					dataContainer.addDebugLog("ERROR!! " + www_e.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				// Parses the inflated text with StartGvgQuestResponse.Parse and hands the result
				// to success.
				ParseResponse<StartGvgQuestResponse>(url, encText, StartGvgQuestResponse.Parse, (x) => { success(x); }, error);
			};
			onResponse();
		}

		/// <summary>
		/// Copies the seven quest statistics into JSON keys that match the parameter names. No
		/// range or sign check is applied here, so negative or zero values are sent as given.
		/// </summary>
		public IEnumerator ClearGvgQuest(int clearTime, int numKilledGoblin, int numKilledSkeleton, int numKilledArmor, int numKilledByKill, int numSkillChainMax, int hpTotal, System.Action<ClearGvgQuestResponse> success,
			RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			string url = "ClearGvgQuest";
			LitJson.JsonData jsonData = new LitJson.JsonData();
			jsonData["clearTime"] = clearTime;
			jsonData["numKilledGoblin"] = numKilledGoblin;
			jsonData["numKilledSkeleton"] = numKilledSkeleton;
			jsonData["numKilledArmor"] = numKilledArmor;
			jsonData["numKilledByKill"] = numKilledByKill;
			jsonData["numSkillChainMax"] = numSkillChainMax;
			jsonData["hpTotal"] = hpTotal;
			string postData = jsonData.ToJson();
			string encText = null;
			ApiWwwError www_e = null;
			foreach (object current in Post(url, postData, (x) => { encText = x; }, (x) => { www_e = x; }, throwIfCancelRequested, reportProgress)) {
				yield return current;
			}
			System.Action onResponse = () => {
				byte[] bufferText = null;
				if (encText != null) {
					bufferText = System.Convert.FromBase64String(encText);
					var inputStream = new System.IO.MemoryStream(bufferText);
					var result = new System.IO.MemoryStream();
					// Same inflate sequence as GetGvgTopEx: leaveOpen keeps result readable, and
					// Flush must run before ToArray.
					var decompressor = new ZlibStream(result, CompressionMode.Decompress, true);
					bufferText = new byte[2048000];
					long readBytes = inputStream.Read(bufferText, 0, bufferText.Length);
					decompressor.Write(bufferText, 0, (int)readBytes);
					decompressor.Flush();
					encText = System.Text.Encoding.UTF8.GetString(result.ToArray());
				}


				bufferText = null;

				if(dataContainer.EnableVerboseDebugLog) {
					UnityEngine.Debug.Log("text      : " + encText);
				}

				if(error == null) {
					error = ErrorHandler;
				}

				if (www_e != null)
				{
					ThreadUtil.runOnMainThread(() => { 
						UnityEngine.Debug.Log("errorText : " + www_e.error);
						error.Invoke (TIMEOUT, DefaultErrorMessage + (UnityEngine.Debug.isDebugBuild == false ? string.Empty : "\n" + BaseUrl + url + " " + jsonData.ToJson() + "\n" + www_e.error), null, www_e);
					});

					dataContainer.addDebugLog("ERROR!! " + www_e.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				// Parses the inflated text with ClearGvgQuestResponse.Parse and hands the result
				// to success.
				ParseResponse<ClearGvgQuestResponse>(url, encText, ClearGvgQuestResponse.Parse, (x) => { success(x); }, error);
			};
			onResponse();
		}

		/// <summary>
		/// Sends no arguments; the reply takes the Base64 plus RC4Util.Cipher path.
		/// </summary>
		public IEnumerator CheerForGvg(System.Action<CheerForGvgResponse> success,
			RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			string url = "CheerForGvg";
			LitJson.JsonData jsonData = new LitJson.JsonData();
			string postData = jsonData.ToJson();
			string encText = null;
			ApiWwwError www_e = null;
			foreach (object current in Post(url, postData, (x) => { encText = x; }, (x) => { www_e = x; }, throwIfCancelRequested, reportProgress)) {
				yield return current;
			}
			System.Action onResponse = () => {
				if(dataContainer.EnableVerboseDebugLog) {
					UnityEngine.Debug.Log("encText    : " + encText);
				}

				string text = encText;
				if (text != null) {
					byte[] bufferText = System.Convert.FromBase64String(text);
					RC4Util.Cipher(ref bufferText, shared_key);
					text = System.Text.Encoding.UTF8.GetString(bufferText);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					UnityEngine.Debug.Log("text      : " + text);
				}

				if(error == null) {
					error = ErrorHandler;
				}

				// Same transport-error routing as the other endpoints: the handler is queued on
				// the main thread, and the debug log is written and saved here.
				if (www_e != null)
				{
					ThreadUtil.runOnMainThread(() => { 
						UnityEngine.Debug.Log("errorText : " + www_e.error);
						error.Invoke (TIMEOUT, DefaultErrorMessage + (UnityEngine.Debug.isDebugBuild == false ? string.Empty : "\n" + BaseUrl + url + " " + jsonData.ToJson() + "\n" + www_e.error), null, www_e);
					});

					dataContainer.addDebugLog("ERROR!! " + www_e.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				ParseResponse<CheerForGvgResponse>(url, text, CheerForGvgResponse.Parse, (x) => { success(x); }, error);
			};
			onResponse();
		}

		/// <summary>
		/// count is sent as given, with no bound or zero check in this method.
		/// </summary>
		public IEnumerator CheerForGvgMulti(int count, System.Action<CheerForGvgMultiResponse> success,
			RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			string url = "CheerForGvgMulti";
			LitJson.JsonData jsonData = new LitJson.JsonData();
			jsonData["count"] = count;
			string postData = jsonData.ToJson();
			string encText = null;
			ApiWwwError www_e = null;
			foreach (object current in Post(url, postData, (x) => { encText = x; }, (x) => { www_e = x; }, throwIfCancelRequested, reportProgress)) {
				yield return current;
			}
			System.Action onResponse = () => {
				if(dataContainer.EnableVerboseDebugLog) {
					UnityEngine.Debug.Log("encText    : " + encText);
				}

				string text = encText;
				if (text != null) {
					byte[] bufferText = System.Convert.FromBase64String(text);
					// Decrypts with the same shared_key as every other RC4 endpoint here.
					RC4Util.Cipher(ref bufferText, shared_key);
					text = System.Text.Encoding.UTF8.GetString(bufferText);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					UnityEngine.Debug.Log("text      : " + text);
				}

				if(error == null) {
					error = ErrorHandler;
				}

				if (www_e != null)
				{
					ThreadUtil.runOnMainThread(() => { 
						UnityEngine.Debug.Log("errorText : " + www_e.error);
						error.Invoke (TIMEOUT, DefaultErrorMessage + (UnityEngine.Debug.isDebugBuild == false ? string.Empty : "\n" + BaseUrl + url + " " + jsonData.ToJson() + "\n" + www_e.error), null, www_e);
					});

					dataContainer.addDebugLog("ERROR!! " + www_e.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				ParseResponse<CheerForGvgMultiResponse>(url, text, CheerForGvgMultiResponse.Parse, (x) => { success(x); }, error);
			};
			onResponse();
		}

		/// <summary>
		/// Sends no arguments and decrypts the reply with RC4Util.Cipher before parsing.
		/// </summary>
		public IEnumerator GetGvgQuestSupporterList(System.Action<GetGvgQuestSupporterListResponse> success,
			RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			string url = "GetGvgQuestSupporterList";
			LitJson.JsonData jsonData = new LitJson.JsonData();
			string postData = jsonData.ToJson();
			string encText = null;
			ApiWwwError www_e = null;
			foreach (object current in Post(url, postData, (x) => { encText = x; }, (x) => { www_e = x; }, throwIfCancelRequested, reportProgress)) {
				yield return current;
			}
			System.Action onResponse = () => {
				if(dataContainer.EnableVerboseDebugLog) {
					UnityEngine.Debug.Log("encText    : " + encText);
				}

				string text = encText;
				if (text != null) {
					byte[] bufferText = System.Convert.FromBase64String(text);
					RC4Util.Cipher(ref bufferText, shared_key);
					text = System.Text.Encoding.UTF8.GetString(bufferText);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					UnityEngine.Debug.Log("text      : " + text);
				}

				if(error == null) {
					error = ErrorHandler;
				}

				if (www_e != null)
				{
					ThreadUtil.runOnMainThread(() => { 
						UnityEngine.Debug.Log("errorText : " + www_e.error);
						error.Invoke (TIMEOUT, DefaultErrorMessage + (UnityEngine.Debug.isDebugBuild == false ? string.Empty : "\n" + BaseUrl + url + " " + jsonData.ToJson() + "\n" + www_e.error), null, www_e);
					});

					dataContainer.addDebugLog("ERROR!! " + www_e.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				// Parses the decrypted text with GetGvgQuestSupporterListResponse.Parse; errors
				// from parsing go to the same handler that transport errors use.
				ParseResponse<GetGvgQuestSupporterListResponse>(url, text, GetGvgQuestSupporterListResponse.Parse, (x) => { success(x); }, error);
			};
			onResponse();
		}

	}
}
