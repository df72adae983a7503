/*
 * Provides coroutine methods that each fetch one server response and hand the parsed result to a
 * success callback. When hash is null, each method calls RequestWWWWithGET; when hash is set,
 * every method except GetNovel calls RequestWWW and passes it the progress and cancel callbacks.
 * The request runs through ThreadUtil.runThreadCoroutine, and a 200 response yields Base64 text.
 * ClearQuest and GetUserCardList zlib-inflate that text; the others RC4-decipher it with
 * shared_key. The bytes are then read as UTF-8 and given to ParseResponse, while a failure goes to
 * the error handler on the main thread and into dataContainer's saved debug log.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;
using System.Text;

using LitJson;
using LitJson.CalreTo;

namespace CalreTo.SummonRoad
{
	public partial class Connecter : ConnecterInterface, IResponseRaiser
	{
		/// <summary>
		/// Only the null-hash branch sends a request. With a hash, the URL is only logged and
		/// encText stays null, so ParseResponse is reached with null text.
		/// </summary>
		public IEnumerator GetNovel (string url, LitJson.JsonData hash, RpcoderErrorHandler error, System.Action<GetNovelResponse> success) { 
			ApiWwwError errorText = null;
			string encText = null;

			if (hash != null) {
				//serverdataセット
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("server : " + url);
				}
			} else {
				if (dataContainer.EnableVerboseDebugLog)
					Debug.Log ("server : " + url);

				// The yield suspends this coroutine until the worker-run request has called back.
				// Only status 200 stores the Base64 body; any other status keeps the response's
				// error object, which is what selects the error branch further down.
				yield return ThreadUtil.runThreadCoroutine (RequestWWWWithGET (url, hash, (response) => {
					if (response.responseCode == 200)
						encText = response.encText;
					else
						errorText = response.error;
				}));
			}

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("encText    : " + encText);
			}

			//復号
			if (encText != null) {
				// Base64 is decoded first, then the bytes are deciphered in place through the ref
				// argument with shared_key. For example, 8 Base64 characters give 6 bytes, which
				// become 6 bytes of UTF-8 text.
				byte[] _body = Convert.FromBase64String (encText);
				RC4Util.Cipher (ref _body, shared_key);
				encText = Encoding.UTF8.GetString (_body);
			}

			if (dataContainer.EnableVerboseDebugLog)
				Debug.Log ("text      : " + encText);

			//エラーハンドリング
			if (error == null) {
				error = ErrorHandler;
			}
			if (errorText != null) {
				// The handler is queued through runOnMainThread instead of being called directly,
				// while the debug-log writes below run straight away on the current thread.
				ThreadUtil.runOnMainThread (() => {
					Debug.Log ("errorText : " + errorText.error);
					// Every failure is reported with the TIMEOUT code, whatever the status was.
					// Debug builds append the full URL, the request JSON and the error text; with
					// a null hash the detail reads newline, BaseUrl + url, a space, then newline
					// and the error, because the JSON part is empty.
					error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n" + BaseUrl + url + " " + (hash != null ? hash.ToJson () : string.Empty) + "\n" + errorText.error) : string.Empty), null, errorText);
				});
                // The error, user ID and encoded public key are added to dataContainer's debug
                // log, and saveDebugLog then stores the accumulated entries.
                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
			} 
            else {
                // ParseResponse gets the method name, a parser from JsonData to GetNovelResponse,
                // the success callback and the resolved error handler.
                ParseResponse ("GetNovel", encText, (jsonData) => GetNovelResponse.Parse (jsonData), (x) => success(x), error);
			}
		}

		/// <summary>
		/// The 200 body here is zlib-compressed data wrapped in Base64, which is inflated rather
		/// than deciphered with shared_key.
		/// </summary>
		public IEnumerator ClearQuest (string url, LitJson.JsonData hash, int questId, int clearTime, int numKilledGoblin, int numKilledSkeleton, int numKilledArmor, int numKilledByKill, int numSkillChainMax, RpcoderErrorHandler error, System.Action<ClearQuestResponse> success, System.Action<float> reportProgress, System.Action throwIfCancelRequested) { 
			ApiWwwError errorText = null;
			string encText = null;

			byte[] body;

			if (hash != null) {
				//serverdataセット
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("server : " + url + " hash:" + hash.ToJson ());
				}

				// With a hash, reportProgress and throwIfCancelRequested are passed through to
				// RequestWWW; the GET branch receives neither.
				yield return ThreadUtil.runThreadCoroutine (RequestWWW (url, hash, (response) => {
					if (response.responseCode == 200)
						encText = response.encText;
					else
						errorText = response.error;
				}, reportProgress, throwIfCancelRequested));
			} else {
				if (dataContainer.EnableVerboseDebugLog)
					Debug.Log ("server : " + url);

				yield return ThreadUtil.runThreadCoroutine (RequestWWWWithGET (url, hash, (response) => {
					if (response.responseCode == 200)
						encText = response.encText;
					else
						errorText = response.error;
				}));
			}

			if (encText != null) {
				// The decoded bytes are copied into a 2,048,000-byte scratch buffer by a single
				// Read and then written to a decompressing ZlibStream, which inflates them into
				// outStream. For example, a 1,500-byte payload makes Read return 1500, and all
				// 1500 bytes are written.
				byte[] _body = Convert.FromBase64String (encText);
				//解凍
				MemoryStream inStream = new MemoryStream (_body);
				MemoryStream outStream = new MemoryStream ();

				// Passing true as the last argument leaves outStream open after the zlib stream,
				// and Flush pushes pending inflated bytes into it before ToArray copies them out.
				Ionic.Zlib.ZlibStream zlibStream = new Ionic.Zlib.ZlibStream (outStream, Ionic.Zlib.CompressionMode.Decompress, true);
				body = new byte[2048000];
				int length = inStream.Read (body, 0, body.Length);
				zlibStream.Write (body, 0, length);
				zlibStream.Flush ();
				_body = null;
				encText = System.Text.Encoding.UTF8.GetString (outStream.ToArray ());
			}
			// The buffer reference is cleared after the if block so that the path where encText is
			// null also leaves body assigned.
			body = null;

			// Only the inflated text is logged here; this method has no separate log of the raw
			// Base64 text.
			if (dataContainer.EnableVerboseDebugLog)
				Debug.Log ("text      : " + encText);

			//エラーハンドリング
			if (error == null) {
				error = ErrorHandler;
			}
			if (errorText != null) {
				ThreadUtil.runOnMainThread (() => {
					Debug.Log ("errorText : " + errorText.error);
					error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n" + BaseUrl + url + " " + (hash != null ? hash.ToJson () : string.Empty) + "\n" + errorText.error) : string.Empty), null, errorText);
				});
                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
			} else {
				// The JSON is parsed into ClearQuestResponse; ParseResponse decides whether
				// success or error receives the outcome.
				ParseResponse ("ClearQuest", encText, (jsonData) => ClearQuestResponse.Parse (jsonData), (x) => success(x), error);
			}
		}

		/// <summary>
		/// This method follows the same request, RC4, log and parse sequence as ProcessQuest, with
		/// only the parser and the name passed to ParseResponse differing.
		/// </summary>
		public IEnumerator SendQuestRecord (string url, LitJson.JsonData hash, System.Collections.Generic.IEnumerable<string> recordsCount, RpcoderErrorHandler error, System.Action<SendQuestRecordResponse> success, System.Action<float> reportProgress, System.Action throwIfCancelRequested) {
			ApiWwwError errorText = null;
			string encText = null;

			if (hash != null) {
				//serverdataセット
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("server : " + url + " hash:" + hash.ToJson ());
				}

				// Status 200 is the only success signal; encText and errorText are captured
				// variables that the callback fills before the coroutine resumes.
				yield return ThreadUtil.runThreadCoroutine (RequestWWW (url, hash, (response) => {
					if (response.responseCode == 200)
						encText = response.encText;
					else
						errorText = response.error;
				}, reportProgress, throwIfCancelRequested));
			} else {
				if (dataContainer.EnableVerboseDebugLog)
					Debug.Log ("server : " + url);

				yield return ThreadUtil.runThreadCoroutine (RequestWWWWithGET (url, hash, (response) => {
					if (response.responseCode == 200)
						encText = response.encText;
					else
						errorText = response.error;
				}));
			}

			// The text logged here is still Base64, because deciphering happens just after.
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("encText    : " + encText);
			}
			//復号
			if (encText != null) {
				// The byte array is scoped to this block and replaced through ref by
				// RC4Util.Cipher before UTF-8 decoding.
				byte[] body = Convert.FromBase64String (encText);
				RC4Util.Cipher (ref body, shared_key);
				encText = Encoding.UTF8.GetString (body);
			}
			if (dataContainer.EnableVerboseDebugLog)
				Debug.Log ("text      : " + encText);

			//エラーハンドリング
			if (error == null) {
				error = ErrorHandler;
			}
			if (errorText != null) {
				ThreadUtil.runOnMainThread (() => {
					Debug.Log ("errorText : " + errorText.error);
					// The message prefix is always DefaultErrorMessage; the extra detail appears
					// only when Debug.isDebugBuild is true.
					error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n" + BaseUrl + url + " " + (hash != null ? hash.ToJson () : string.Empty) + "\n" + errorText.error) : string.Empty), null, errorText);
				});
                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
			} 
            else {
                // With no error and no 200 body, encText is still null when it reaches
                // ParseResponse.
                ParseResponse ("SendQuestRecord", encText, (jsonData) => SendQuestRecordResponse.Parse (jsonData), (x) => success(x), error);
			}
		}

		/// <summary>
		/// A hash selects RequestWWW with progress and cancel support; a null hash falls back to
		/// the GET request.
		/// </summary>
		public IEnumerator ProcessQuest (string url, LitJson.JsonData hash, RpcoderErrorHandler error, System.Action<ProcessQuestResponse> success, System.Action<float> reportProgress, System.Action throwIfCancelRequested) {
			ApiWwwError errorText = null;
			string encText = null;

			if (hash != null) {
				//serverdataセット
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("server : " + url + " hash:" + hash.ToJson ());
				}

				// A non-200 status leaves encText null, so the deciphering block below is skipped.
				yield return ThreadUtil.runThreadCoroutine (RequestWWW (url, hash, (response) => {
					if (response.responseCode == 200)
						encText = response.encText;
					else
						errorText = response.error;
				}, reportProgress, throwIfCancelRequested));
			} else {
				if (dataContainer.EnableVerboseDebugLog)
					Debug.Log ("server : " + url);

				yield return ThreadUtil.runThreadCoroutine (RequestWWWWithGET (url, hash, (response) => {
					if (response.responseCode == 200)
						encText = response.encText;
					else
						errorText = response.error;
				}));
			}

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("encText    : " + encText);
			}
			//復号
			if (encText != null) {
				// Deciphering needs the same shared_key that was used to encipher the body, or the
				// UTF-8 decoding that follows produces unreadable text.
				byte[] body = Convert.FromBase64String (encText);
				RC4Util.Cipher (ref body, shared_key);
				encText = Encoding.UTF8.GetString (body);
			}
			if (dataContainer.EnableVerboseDebugLog)
				Debug.Log ("text      : " + encText);

			//エラーハンドリング
			if (error == null) {
				error = ErrorHandler;
			}
			if (errorText != null) {
				ThreadUtil.runOnMainThread (() => {
					Debug.Log ("errorText : " + errorText.error);
					// Because this lambda captures url, hash and errorText, it reads them when the
					// main thread runs it.
					error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n" + BaseUrl + url + " " + (hash != null ? hash.ToJson () : string.Empty) + "\n" + errorText.error) : string.Empty), null, errorText);
				});
                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
			} 
            else {
                // The name "ProcessQuest" is passed to ParseResponse along with a parser into
                // ProcessQuestResponse.
                ParseResponse ("ProcessQuest", encText, (jsonData) => ProcessQuestResponse.Parse (jsonData), (x) => success(x), error);
			}
		}

		/// <summary>
		/// questId is not read in this body; the request contents come from url and hash.
		/// </summary>
		public IEnumerator ContinueQuest (string url, LitJson.JsonData hash, int questId, RpcoderErrorHandler error, System.Action<ContinueQuestResponse> success, System.Action<float> reportProgress, System.Action throwIfCancelRequested) {
			ApiWwwError errorText = null;
			string encText = null;

			if (hash != null) {
				//serverdataセット
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("server : " + url + " hash:" + hash.ToJson ());
				}

				// This request gets the caller's progress and cancel callbacks; how it uses them
				// is decided by RequestWWW.
				yield return ThreadUtil.runThreadCoroutine (RequestWWW (url, hash, (response) => {
					if (response.responseCode == 200)
						encText = response.encText;
					else
						errorText = response.error;
				}, reportProgress, throwIfCancelRequested));
			} else {
				if (dataContainer.EnableVerboseDebugLog)
					Debug.Log ("server : " + url);

				yield return ThreadUtil.runThreadCoroutine (RequestWWWWithGET (url, hash, (response) => {
					if (response.responseCode == 200)
						encText = response.encText;
					else
						errorText = response.error;
				}));
			}

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("encText    : " + encText);
			}
			//復号
			if (encText != null) {
				// The steps must run in this order: Base64 decoding, then in-place RC4 with
				// shared_key, then UTF-8. Reversing any of them corrupts the text.
				byte[] body = Convert.FromBase64String (encText);
				RC4Util.Cipher (ref body, shared_key);
				encText = Encoding.UTF8.GetString (body);
			}
			if (dataContainer.EnableVerboseDebugLog)
				Debug.Log ("text      : " + encText);

			//エラーハンドリング
			if (error == null) {
				error = ErrorHandler;
			}
			if (errorText != null) {
				ThreadUtil.runOnMainThread (() => {
					Debug.Log ("errorText : " + errorText.error);
					// Debug-build detail includes BaseUrl + url and the JSON of hash when one was
					// sent.
					error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n" + BaseUrl + url + " " + (hash != null ? hash.ToJson () : string.Empty) + "\n" + errorText.error) : string.Empty), null, errorText);
				});
                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
			} 
            else {
                // The parser lambda turns JsonData into ContinueQuestResponse; success is wrapped
                // so it matches the delegate ParseResponse expects.
                ParseResponse ("ContinueQuest", encText, (jsonData) => ContinueQuestResponse.Parse (jsonData), (x) => success(x), error);
			}
		}

		/// <summary>
		/// The flow is identical to ProcessQuest apart from the parser, so changes to one usually
		/// apply to all of the RC4-based methods in this class.
		/// </summary>
		public IEnumerator GameOver (string url, LitJson.JsonData hash, RpcoderErrorHandler error, System.Action<GameOverResponse> success, System.Action<float> reportProgress, System.Action throwIfCancelRequested) {
			ApiWwwError errorText = null;
			string encText = null;

			if (hash != null) {
				//serverdataセット
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("server : " + url + " hash:" + hash.ToJson ());
				}

				yield return ThreadUtil.runThreadCoroutine (RequestWWW (url, hash, (response) => {
					if (response.responseCode == 200)
						encText = response.encText;
					else
						errorText = response.error;
				}, reportProgress, throwIfCancelRequested));
			} else {
				if (dataContainer.EnableVerboseDebugLog)
					Debug.Log ("server : " + url);

				yield return ThreadUtil.runThreadCoroutine (RequestWWWWithGET (url, hash, (response) => {
					if (response.responseCode == 200)
						encText = response.encText;
					else
						errorText = response.error;
				}));
			}

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("encText    : " + encText);
			}

			//復号
			if (encText != null) {
				// This block runs only for a 200 response; on a failure encText is null and
				// errorText drives the branch below.
				byte[] body = Convert.FromBase64String (encText);
				RC4Util.Cipher (ref body, shared_key);
				encText = Encoding.UTF8.GetString (body);
			}
			if (dataContainer.EnableVerboseDebugLog)
				Debug.Log ("text      : " + encText);

			//エラーハンドリング
			if (error == null) {
				error = ErrorHandler;
			}
			if (errorText != null) {
				ThreadUtil.runOnMainThread (() => {
					Debug.Log ("errorText : " + errorText.error);
					error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n" + BaseUrl + url + " " + (hash != null ? hash.ToJson () : string.Empty) + "\n" + errorText.error) : string.Empty), null, errorText);
				});
                // These writes happen outside the main-thread lambda, so the debug log is saved
                // before or while the handler runs.
                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
			} else {
                ParseResponse ("GameOver", encText, (jsonData) => GameOverResponse.Parse (jsonData), (x) => success(x), error);
			}
		}

		/// <summary>
		/// Like ClearQuest, this method inflates a zlib body instead of running RC4 over it.
		/// </summary>
		public IEnumerator GetUserCardList (string url, LitJson.JsonData hash, RpcoderErrorHandler error, System.Action<GetUserCardListResponse> success, System.Action<float> reportProgress, System.Action throwIfCancelRequested) {
			ApiWwwError errorText = null;
			string encText = null;

			byte[] body;

			if (hash != null) {
				//serverdataセット
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("server : " + url + " hash:" + hash.ToJson ());
				}

				yield return ThreadUtil.runThreadCoroutine (RequestWWW (url, hash, (response) => {
					if (response.responseCode == 200)
						encText = response.encText;
					else
						errorText = response.error;
				}, reportProgress, throwIfCancelRequested));
			} else {
				if (dataContainer.EnableVerboseDebugLog)
					Debug.Log ("server : " + url);

				yield return ThreadUtil.runThreadCoroutine (RequestWWWWithGET (url, hash, (response) => {
					if (response.responseCode == 200)
						encText = (response.encText);
					else
						errorText = response.error;
				}));
			}

			// Inflation goes from the Base64-decoded bytes into outStream, whose full contents
			// become the UTF-8 text.
			if (encText != null) {
				byte[] _body = Convert.FromBase64String (encText);
				//解凍
				MemoryStream inStream = new MemoryStream (_body);
				MemoryStream outStream = new MemoryStream ();

				Ionic.Zlib.ZlibStream zlibStream = new Ionic.Zlib.ZlibStream (outStream, Ionic.Zlib.CompressionMode.Decompress, true);
				// Read on a MemoryStream returns at most the bytes that remain, so length equals
				// the payload size when the payload is not larger than the buffer.
				body = new byte[2048000];
				int length = inStream.Read (body, 0, body.Length);
				zlibStream.Write (body, 0, length);
				zlibStream.Flush ();
				_body = null;
				encText = System.Text.Encoding.UTF8.GetString (outStream.ToArray ());
			}
			// The scratch buffer reference is dropped on both paths, including the one where
			// encText was null.
			body = null;

			if (dataContainer.EnableVerboseDebugLog)
				Debug.Log ("text      : " + encText);

			//エラーハンドリング
			if (error == null) {
				error = ErrorHandler;
			}
			if (errorText != null) {
				ThreadUtil.runOnMainThread (() => {
					Debug.Log ("errorText : " + errorText.error);
					error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n" + BaseUrl + url + " " + (hash != null ? hash.ToJson () : string.Empty) + "\n" + errorText.error) : string.Empty), null, errorText);
				});
                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
			} else {
                // The inflated JSON text is parsed into GetUserCardListResponse.
                ParseResponse ("GetUserCardList", encText, (jsonData) => GetUserCardListResponse.Parse (jsonData), (x) => success(x), error);
			}
		}

		/// <summary>
		/// This method runs the same request, RC4, log and parse sequence as the other
		/// non-compressed methods.
		/// </summary>
		public IEnumerator GetZukanCardList (string url, LitJson.JsonData hash, RpcoderErrorHandler error, System.Action<GetZukanCardListResponse> success, System.Action<float> reportProgress, System.Action throwIfCancelRequested) {
			ApiWwwError errorText = null;
			string encText = null;

			if (hash != null) {
				//serverdataセット
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("server : " + url + " hash:" + hash.ToJson ());
				}

				yield return ThreadUtil.runThreadCoroutine (RequestWWW (url, hash, (response) => {
					if (response.responseCode == 200)
						encText = response.encText;
					else
						errorText = response.error;
				}, reportProgress, throwIfCancelRequested));
			} else {
				if (dataContainer.EnableVerboseDebugLog)
					Debug.Log ("server : " + url);

				yield return ThreadUtil.runThreadCoroutine (RequestWWWWithGET (url, hash, (response) => {
					if (response.responseCode == 200)
						encText = response.encText;
					else
						errorText = response.error;
				}));
			}

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("encText    : " + encText);
			}

			//復号
			if (encText != null) {
				// The body is Base64-decoded, then deciphered in place with shared_key.
				byte[] body = Convert.FromBase64String (encText);
				RC4Util.Cipher (ref body, shared_key);
				encText = Encoding.UTF8.GetString (body);
			}
			if (dataContainer.EnableVerboseDebugLog)
				Debug.Log ("text      : " + encText);

			//エラーハンドリング
			if (error == null) {
				error = ErrorHandler;
			}
			if (errorText != null) {
				ThreadUtil.runOnMainThread (() => {
					Debug.Log ("errorText : " + errorText.error);
					// The TIMEOUT code is used here whatever the status was.
					error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n" + BaseUrl + url + " " + (hash != null ? hash.ToJson () : string.Empty) + "\n" + errorText.error) : string.Empty), null, errorText);
				});
                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
			} 
            else {
                // Success and error delivery for the GetZukanCardList result is left to
                // ParseResponse.
                ParseResponse ("GetZukanCardList", encText, (jsonData) => GetZukanCardListResponse.Parse (jsonData), (x) => success(x), error);
			}
		}

		/// <summary>
		/// The flow is request, RC4 deciphering, logging, then either the error handler or
		/// ParseResponse into RestHpResponse.
		/// </summary>
		public IEnumerator RestHp (string url, LitJson.JsonData hash, RpcoderErrorHandler error, System.Action<RestHpResponse> success, System.Action<float> reportProgress, System.Action throwIfCancelRequested) {
			ApiWwwError errorText = null;
			string encText = null;

			if (hash != null) {
				//serverdataセット
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("server : " + url + " hash:" + hash.ToJson ());
				}

				yield return ThreadUtil.runThreadCoroutine (RequestWWW (url, hash, (response) => {
					if (response.responseCode == 200)
						encText = response.encText;
					else
						errorText = response.error;
				}, reportProgress, throwIfCancelRequested));
			} else {
				if (dataContainer.EnableVerboseDebugLog)
					Debug.Log ("server : " + url);

				yield return ThreadUtil.runThreadCoroutine (RequestWWWWithGET (url, hash, (response) => {
					if (response.responseCode == 200)
						encText = response.encText;
					else
						errorText = response.error;
				}));
			}

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("encText    : " + encText);
			}

			//復号
			if (encText != null) {
				// The same shared_key is used here as in every RC4 method in this class.
				byte[] body = Convert.FromBase64String (encText);
				RC4Util.Cipher (ref body, shared_key);
				encText = Encoding.UTF8.GetString (body);
			}
			if (dataContainer.EnableVerboseDebugLog)
				Debug.Log ("text      : " + encText);

			//エラーハンドリング
			if (error == null) {
				error = ErrorHandler;
			}
			if (errorText != null) {
				ThreadUtil.runOnMainThread (() => {
					Debug.Log ("errorText : " + errorText.error);
					error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n" + BaseUrl + url + " " + (hash != null ? hash.ToJson () : string.Empty) + "\n" + errorText.error) : string.Empty), null, errorText);
				});
                // These lines record failure details for later inspection; saveDebugLog runs after
                // the three entries have been appended.
                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
			} 
            else {
                // The name "RestHp" is passed to ParseResponse, and the JSON is parsed into
                // RestHpResponse.
                ParseResponse ("RestHp", encText, (jsonData) => RestHpResponse.Parse (jsonData), (x) => success(x), error);
			}
		}
	}
}
