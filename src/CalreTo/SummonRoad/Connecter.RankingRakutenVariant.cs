/*
 * Sends nine server API requests as JSON POST bodies and turns each reply into a typed response
 * object. Each method runs the same sequence. A failIf_CreateParams_ check decides whether to
 * build the body. request_post is then iterated, and its steps are yielded to the caller. The
 * reply is Base64-decoded and then either RC4-deciphered with shared_key or zlib-inflated. A
 * transport error goes to the error handler through the main thread, and any other reply goes to
 * ParseResponse. The response and errorProsessing locals are filled only by request_post
 * callbacks, so they are read only after the loop ends.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Ionic.Zlib;

namespace CalreTo.SummonRoad
{

	///========================================
	/// Request送信、Response受信を行う
	///========================================
	/// <summary>
	/// API Connecter.
	/// </summary>

	public partial class Connecter : ConnecterInterface, IResponseRaiser
	{

		#region Interface
		// Request API Interface

		/// <summary>
		/// Request API : GetMission
		/// </summary>
		public IEnumerator GetMission (
			Action<float> reportProgress,
			Action throwIfCancelRequested,
			Action<GetMissionResponse> success,
			RpcoderErrorHandler error = null
		)
		{
			// The escaped path is used both for the POST and for the debug-build error message, so
			// the two always name the same endpoint.
			string urlParam = WebServiceUtils.EscapeURL ("/api/mission/");
			LitJson.JsonData jsonRequest = null;
			// The body is built and sent only when this returns true; otherwise jsonRequest stays
			// null and no network call is made.
			bool createParams = failIf_CreateParams_GetMission (reportProgress, success, error);
			// Starts as the empty string rather than null, so the decode step below still runs
			// when no request was sent; only the request_post callback replaces it.
			string response = "";
			// Set only by request_post's error callback, which is reachable only inside the
			// createParams branch, so jsonRequest is never null whenever this is non-null; the
			// error message below relies on that.
			ApiWwwError errorProsessing = null;
			if (createParams) {
				// No fields are added because this endpoint takes no parameters.
				jsonRequest = new JsonData();

				// Each step of request_post is yielded outward, so the caller's iteration drives
				// the request; the lambdas store the reply text or the error, and
				// throwIfCancelRequested is passed through for request_post to call.
				foreach (var step in request_post (
					urlParam, 
					jsonRequest.ToJson (), 
					(x) => response = x,
					(x) => errorProsessing = x,
					throwIfCancelRequested
				)) {
					// Control returns to the caller here on every step, so code after the loop
					// sees the final response and error values.
					yield return step;
				}
			}
			// With verbose logging on, the still-encrypted Base64 text is logged before
			// deciphering.
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("encText    : " + response);
			}

			//暗号化済みの時のみ復号する
			if(response != null){
				// FromBase64
				var temp_string = Convert.FromBase64String(response);

				// decode	
				LitJson.CalreTo.RC4Util.Cipher(ref temp_string, shared_key);

				// After Base64 decoding, RC4Util.Cipher transforms the bytes through its ref
				// parameter using shared_key, and the result is read as UTF-8 text. A reply that
				// is not valid Base64 makes Convert.FromBase64String throw a FormatException
				// before any handler runs.
				response = System.Text.Encoding.UTF8.GetString (temp_string);
				}			

			// This second log shows the deciphered text, so comparing it with the encText line
			// shows whether deciphering produced readable JSON.
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("text      : " + response);
				}
			// When the caller passes no handler, the class's ErrorHandler is used, so error is
			// non-null from here on.
			if (error == null) {
				error = ErrorHandler;
			}
			// Every transport error is reported with RpcoderResultString.TIMEOUT, whatever its
			// cause; only debug builds append the base URL, path, request JSON and error text to
			// DefaultErrorMessage.
			if (errorProsessing != null) {
				// The handler is queued through ThreadUtil.runOnMainThread, while the debug log
				// lines below are written directly on the current thread.
				ThreadUtil.runOnMainThread (() => {
					Debug.Log ("errorText : " + errorProsessing.error);
					error (
						RpcoderResultString.TIMEOUT,
						DefaultErrorMessage +
						(Debug.isDebugBuild ?
							"\n" + BaseUrl + urlParam + " " + 
							jsonRequest.ToJson () + "\n" +
							errorProsessing.error :
							string.Empty),
						null,
						errorProsessing);	
					});
				// The debug log records the error text, the user ID and the encoded public key,
				// then saveDebugLog is called.
				dataContainer.addDebugLog("ERROR!! "+errorProsessing.error);
				dataContainer.addDebugLog("UID="+dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// ParseResponse receives the API name, the decoded text, a parser building
				// GetMissionResponse from the JSON, a wrapper forwarding the result to success,
				// and the resolved error handler.
				ParseResponse ("GetMission", response, jsonData => {
					return GetMissionResponse.Parse (jsonData);
				}, x => {
					// Success
					success (x);
				}, error);
			}
		}
		#endregion
		#region Interface
		// Request API Interface

		/// <summary>
		/// Request API : GetGvgMonthRanking
		/// </summary>
		public IEnumerator GetGvgMonthRanking (
			Action<float> reportProgress,
			int tab,
			int type,
			int year,
			int month,
			Action throwIfCancelRequested,
			Action<GetGvgMonthRankingResponse> success,
			RpcoderErrorHandler error = null
		)
		{
			string urlParam = WebServiceUtils.EscapeURL ("/api/gvg/ranking/view/month/");
			LitJson.JsonData jsonRequest = null;
			// tab, type, year and month go both to the parameter check and, unchanged, into the
			// JSON body.
			bool createParams = failIf_CreateParams_GetGvgMonthRanking (reportProgress, tab, type, year, month, success, error);
			string response = "";
			ApiWwwError errorProsessing = null;
			if (createParams) {
				jsonRequest = new JsonData();
				// These keys are the field names the server receives, so renaming them changes the
				// request.
				jsonRequest.Add("tab", tab);
				jsonRequest.Add("type", type);
				jsonRequest.Add("year", year);
				jsonRequest.Add("month", month);

				foreach (var step in request_post (
					urlParam, 
					jsonRequest.ToJson (), 
					(x) => response = x,
					(x) => errorProsessing = x,
					throwIfCancelRequested
				)) {
					yield return step;
				}
			}

			//圧縮を解除する
			//Decompress
			byte[] res = null;

			// This endpoint's reply is zlib-compressed rather than RC4-enciphered, so shared_key
			// is not used and no encText line is logged.
			if (response != null) {
				res = Convert.FromBase64String (response);

				// ms_r wraps the decoded compressed bytes. decmpStream collects the inflated
				// output written by comStream, which is opened with leaveOpen true so decmpStream
				// is not closed along with it.
				System.IO.MemoryStream ms_r = new System.IO.MemoryStream(res);
				System.IO.MemoryStream decmpStream = new System.IO.MemoryStream();
				Ionic.Zlib.ZlibStream comStream = new Ionic.Zlib.ZlibStream(decmpStream, Ionic.Zlib.CompressionMode.Decompress, true);
				// res is replaced by a fixed 2,048,000-byte buffer, and one Read copies up to that
				// many compressed bytes from ms_r. wsize is the count copied; for example, a
				// 40,000-byte payload gives a wsize of 40000, and the rest of the buffer is
				// unused.
				res = new byte [ 2048000 ] ;
				int wsize = ms_r.Read ( res , 0 , res.Length ) ;
				// Writing compressed bytes into a Decompress-mode ZlibStream inflates them into
				// decmpStream; Flush pushes pending output out before ToArray reads it.
				comStream.Write ( res , 0 , wsize ) ;
				comStream.Flush();

				// The inflated bytes are read as UTF-8 JSON text for ParseResponse.
				response = Encoding.UTF8.GetString(decmpStream.ToArray());
			}//終了コードまで解除する

			// Clearing the reference lets the 2,048,000-byte buffer be collected while the method
			// goes on.
			res = null;

			// On the compressed path, only the inflated text is logged.
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("text      : " + response);
			}
			if (error == null) {
				error = ErrorHandler;
			}
			// The error is reported as in GetMission: the TIMEOUT code, with details only in debug
			// builds, followed by the debug log entries.
			if (errorProsessing != null) {
				ThreadUtil.runOnMainThread (() => {
					Debug.Log ("errorText : " + errorProsessing.error);
					error (
						RpcoderResultString.TIMEOUT,
						DefaultErrorMessage +
						(Debug.isDebugBuild ?
							"\n" + BaseUrl + urlParam + " " + 
							jsonRequest.ToJson () + "\n" +
							errorProsessing.error :
							string.Empty),
						null,
						errorProsessing);	
					});
				dataContainer.addDebugLog("ERROR!! "+errorProsessing.error);
				dataContainer.addDebugLog("UID="+dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// The parser lambda builds GetGvgMonthRankingResponse from the inflated JSON.
				ParseResponse ("GetGvgMonthRanking", response, jsonData => {
					return GetGvgMonthRankingResponse.Parse (jsonData);
				}, x => {
					// Success
					success (x);
				}, error);
			}
		}
		#endregion
		#region Interface
		// Request API Interface

		/// <summary>
		/// Request API : GetGvgRankingHistory
		/// </summary>
		public IEnumerator GetGvgRankingHistory (
			Action<float> reportProgress,
			Action throwIfCancelRequested,
			Action<GetGvgRankingHistoryResponse> success,
			RpcoderErrorHandler error = null
		)
		{
			string urlParam = WebServiceUtils.EscapeURL ("/api/gvg/history/ranking/view/");
			LitJson.JsonData jsonRequest = null;
			// No parameters are checked or sent, like GetMission, but this reply is compressed
			// instead of enciphered.
			bool createParams = failIf_CreateParams_GetGvgRankingHistory (reportProgress, success, error);
			string response = "";
			ApiWwwError errorProsessing = null;
			if (createParams) {
				jsonRequest = new JsonData();

				foreach (var step in request_post (
					urlParam, 
					jsonRequest.ToJson (), 
					(x) => response = x,
					(x) => errorProsessing = x,
					throwIfCancelRequested
				)) {
					yield return step;
				}
			}

			//圧縮を解除する
			//Decompress
			byte[] res = null;

			if (response != null) {
				// The Base64 text decodes to compressed bytes, not to JSON.
				res = Convert.FromBase64String (response);

				System.IO.MemoryStream ms_r = new System.IO.MemoryStream(res);
				System.IO.MemoryStream decmpStream = new System.IO.MemoryStream();
				Ionic.Zlib.ZlibStream comStream = new Ionic.Zlib.ZlibStream(decmpStream, Ionic.Zlib.CompressionMode.Decompress, true);
				// The same 2,048,000-byte single-Read buffer as GetGvgMonthRanking limits how many
				// compressed bytes are passed to the inflater.
				res = new byte [ 2048000 ] ;
				int wsize = ms_r.Read ( res , 0 , res.Length ) ;
				comStream.Write ( res , 0 , wsize ) ;
				comStream.Flush();

				// Flush was called before this, so ToArray holds all output produced so far.
				response = Encoding.UTF8.GetString(decmpStream.ToArray());
			}//終了コードまで解除する

			res = null;

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("text      : " + response);
			}
			if (error == null) {
				error = ErrorHandler;
			}
			if (errorProsessing != null) {
				ThreadUtil.runOnMainThread (() => {
					Debug.Log ("errorText : " + errorProsessing.error);
					error (
						RpcoderResultString.TIMEOUT,
						DefaultErrorMessage +
						(Debug.isDebugBuild ?
							"\n" + BaseUrl + urlParam + " " + 
							jsonRequest.ToJson () + "\n" +
							errorProsessing.error :
							string.Empty),
						null,
						errorProsessing);	
					});
				dataContainer.addDebugLog("ERROR!! "+errorProsessing.error);
				dataContainer.addDebugLog("UID="+dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// The inflated text is parsed into GetGvgRankingHistoryResponse.
				ParseResponse ("GetGvgRankingHistory", response, jsonData => {
					return GetGvgRankingHistoryResponse.Parse (jsonData);
				}, x => {
					// Success
					success (x);
				}, error);
			}
		}
		#endregion
		#region Interface
		// Request API Interface

		/// <summary>
		/// Request API : ReadNews
		/// </summary>
		public IEnumerator ReadNews (
			Action<float> reportProgress,
			int newsId,
			Action throwIfCancelRequested,
			Action<ReadNewsResponse> success,
			RpcoderErrorHandler error = null
		)
		{
			string urlParam = WebServiceUtils.EscapeURL ("/api/news/read/");
			LitJson.JsonData jsonRequest = null;
			// newsId is checked first, and only a true result sends it.
			bool createParams = failIf_CreateParams_ReadNews (reportProgress, newsId, success, error);
			string response = "";
			ApiWwwError errorProsessing = null;
			if (createParams) {
				jsonRequest = new JsonData();
				// The newsId parameter is sent under the snake_case key news_id.
				jsonRequest.Add("news_id", newsId);

				foreach (var step in request_post (
					urlParam, 
					jsonRequest.ToJson (), 
					(x) => response = x,
					(x) => errorProsessing = x,
					throwIfCancelRequested
				)) {
					yield return step;
				}
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("encText    : " + response);
			}

			//暗号化済みの時のみ復号する
			if(response != null){
				// FromBase64
				var temp_string = Convert.FromBase64String(response);

				// decode	
				LitJson.CalreTo.RC4Util.Cipher(ref temp_string, shared_key);

				// The same RC4 step with shared_key as in GetMission; an enciphered reply must be
				// deciphered with the key this class holds.
				response = System.Text.Encoding.UTF8.GetString (temp_string);
				}			

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("text      : " + response);
				}
			if (error == null) {
				error = ErrorHandler;
			}
			if (errorProsessing != null) {
				ThreadUtil.runOnMainThread (() => {
					Debug.Log ("errorText : " + errorProsessing.error);
					error (
						RpcoderResultString.TIMEOUT,
						DefaultErrorMessage +
						(Debug.isDebugBuild ?
							"\n" + BaseUrl + urlParam + " " + 
							jsonRequest.ToJson () + "\n" +
							errorProsessing.error :
							string.Empty),
						null,
						errorProsessing);	
					});
				dataContainer.addDebugLog("ERROR!! "+errorProsessing.error);
				dataContainer.addDebugLog("UID="+dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// Parses the deciphered text into ReadNewsResponse.
				ParseResponse ("ReadNews", response, jsonData => {
					return ReadNewsResponse.Parse (jsonData);
				}, x => {
					// Success
					success (x);
				}, error);
			}
		}
		#endregion
		#region Interface
		// Request API Interface

		/// <summary>
		/// Request API : GetPaymentItemListRakuten
		/// </summary>
		public IEnumerator GetPaymentItemListRakuten (
			Action<float> reportProgress,
			int deviceType,
			Action throwIfCancelRequested,
			Action<GetPaymentItemListRakutenResponse> success,
			RpcoderErrorHandler error = null
		)
		{
			string urlParam = WebServiceUtils.EscapeURL ("/api/payment/itemlist/rakuten/");
			LitJson.JsonData jsonRequest = null;
			// deviceType is checked here before the body is built.
			bool createParams = failIf_CreateParams_GetPaymentItemListRakuten (reportProgress, deviceType, success, error);
			string response = "";
			ApiWwwError errorProsessing = null;
			if (createParams) {
				jsonRequest = new JsonData();
				// deviceType is sent as the JSON number device_type.
				jsonRequest.Add("device_type", deviceType);

				foreach (var step in request_post (
					urlParam, 
					jsonRequest.ToJson (), 
					(x) => response = x,
					(x) => errorProsessing = x,
					throwIfCancelRequested
				)) {
					yield return step;
				}
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("encText    : " + response);
			}

			//暗号化済みの時のみ復号する
			if(response != null){
				// FromBase64
				var temp_string = Convert.FromBase64String(response);

				// decode	
				LitJson.CalreTo.RC4Util.Cipher(ref temp_string, shared_key);

				// Deciphered bytes become the UTF-8 JSON passed to ParseResponse below.
				response = System.Text.Encoding.UTF8.GetString (temp_string);
				}			

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("text      : " + response);
				}
			if (error == null) {
				error = ErrorHandler;
			}
			if (errorProsessing != null) {
				ThreadUtil.runOnMainThread (() => {
					Debug.Log ("errorText : " + errorProsessing.error);
					error (
						RpcoderResultString.TIMEOUT,
						DefaultErrorMessage +
						(Debug.isDebugBuild ?
							"\n" + BaseUrl + urlParam + " " + 
							jsonRequest.ToJson () + "\n" +
							errorProsessing.error :
							string.Empty),
						null,
						errorProsessing);	
					});
				dataContainer.addDebugLog("ERROR!! "+errorProsessing.error);
				dataContainer.addDebugLog("UID="+dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// Parses the deciphered text into GetPaymentItemListRakutenResponse.
				ParseResponse ("GetPaymentItemListRakuten", response, jsonData => {
					return GetPaymentItemListRakutenResponse.Parse (jsonData);
				}, x => {
					// Success
					success (x);
				}, error);
			}
		}
		#endregion
		#region Interface
		// Request API Interface

		/// <summary>
		/// Request API : PaymentAndroidRakuten
		/// </summary>
		public IEnumerator PaymentAndroidRakuten (
			Action<float> reportProgress,
			string itemType,
			string orderId,
			string packageName,
			string sku,
			string purchaseTime,
			int purchaseState,
			string developerPayload,
			string token,
			string originalJson,
			string signature,
			Action throwIfCancelRequested,
			Action<PaymentAndroidRakutenResponse> success,
			RpcoderErrorHandler error = null
		)
		{
			string urlParam = WebServiceUtils.EscapeURL ("/api/payment/android/exe/rakuten/");
			LitJson.JsonData jsonRequest = null;
			// All ten purchase fields pass through the parameter check before any body is built.
			bool createParams = failIf_CreateParams_PaymentAndroidRakuten (reportProgress, itemType, orderId, packageName, sku, purchaseTime, purchaseState, developerPayload, token, originalJson, signature, success, error);
			string response = "";
			ApiWwwError errorProsessing = null;
			if (createParams) {
				jsonRequest = new JsonData();
				// Unlike the other endpoints here, these keys are camelCase and match the
				// parameter names exactly.
				jsonRequest.Add("itemType", itemType);
				jsonRequest.Add("orderId", orderId);
				jsonRequest.Add("packageName", packageName);
				jsonRequest.Add("sku", sku);
				jsonRequest.Add("purchaseTime", purchaseTime);
				// purchaseState is the only integer field, so it is serialized as a JSON number
				// while the rest are strings.
				jsonRequest.Add("purchaseState", purchaseState);
				jsonRequest.Add("developerPayload", developerPayload);
				jsonRequest.Add("token", token);
				// originalJson is added as a string value, so any JSON text it holds is escaped
				// inside the body rather than nested as an object.
				jsonRequest.Add("originalJson", originalJson);
				jsonRequest.Add("signature", signature);

				foreach (var step in request_post (
					urlParam, 
					jsonRequest.ToJson (), 
					(x) => response = x,
					(x) => errorProsessing = x,
					throwIfCancelRequested
				)) {
					yield return step;
				}
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("encText    : " + response);
			}

			//暗号化済みの時のみ復号する
			if(response != null){
				// FromBase64
				var temp_string = Convert.FromBase64String(response);

				// decode	
				LitJson.CalreTo.RC4Util.Cipher(ref temp_string, shared_key);

				// The purchase reply is deciphered with shared_key in the same way as the other
				// enciphered endpoints.
				response = System.Text.Encoding.UTF8.GetString (temp_string);
				}			

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("text      : " + response);
				}
			if (error == null) {
				error = ErrorHandler;
			}
			// On a transport error, debug builds include the full request JSON in the message,
			// including token and signature.
			if (errorProsessing != null) {
				ThreadUtil.runOnMainThread (() => {
					Debug.Log ("errorText : " + errorProsessing.error);
					error (
						RpcoderResultString.TIMEOUT,
						DefaultErrorMessage +
						(Debug.isDebugBuild ?
							"\n" + BaseUrl + urlParam + " " + 
							jsonRequest.ToJson () + "\n" +
							errorProsessing.error :
							string.Empty),
						null,
						errorProsessing);	
					});
				dataContainer.addDebugLog("ERROR!! "+errorProsessing.error);
				dataContainer.addDebugLog("UID="+dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// Parses the deciphered text into PaymentAndroidRakutenResponse.
				ParseResponse ("PaymentAndroidRakuten", response, jsonData => {
					return PaymentAndroidRakutenResponse.Parse (jsonData);
				}, x => {
					// Success
					success (x);
				}, error);
			}
		}
		#endregion
		#region Interface
		// Request API Interface

		/// <summary>
		/// Request API : GetSpCardList
		/// </summary>
		public IEnumerator GetSpCardList (
			Action<float> reportProgress,
			int spGeneralId,
			Action throwIfCancelRequested,
			Action<GetSpCardListResponse> success,
			RpcoderErrorHandler error = null
		)
		{
			string urlParam = WebServiceUtils.EscapeURL ("/api/sp_card/view/");
			LitJson.JsonData jsonRequest = null;
			bool createParams = failIf_CreateParams_GetSpCardList (reportProgress, spGeneralId, success, error);
			string response = "";
			ApiWwwError errorProsessing = null;
			if (createParams) {
				jsonRequest = new JsonData();
				// spGeneralId is sent as sp_general_id; GetSpSupporterList uses the same key, but
				// its reply is enciphered rather than compressed.
				jsonRequest.Add("sp_general_id", spGeneralId);

				foreach (var step in request_post (
					urlParam, 
					jsonRequest.ToJson (), 
					(x) => response = x,
					(x) => errorProsessing = x,
					throwIfCancelRequested
				)) {
					yield return step;
				}
			}

			//圧縮を解除する
			//Decompress
			byte[] res = null;

			// This reply is compressed, so it goes through the zlib step instead of RC4.
			if (response != null) {
				res = Convert.FromBase64String (response);

				System.IO.MemoryStream ms_r = new System.IO.MemoryStream(res);
				System.IO.MemoryStream decmpStream = new System.IO.MemoryStream();
				Ionic.Zlib.ZlibStream comStream = new Ionic.Zlib.ZlibStream(decmpStream, Ionic.Zlib.CompressionMode.Decompress, true);
				// The inflater receives at most 2,048,000 compressed bytes, read in one call.
				res = new byte [ 2048000 ] ;
				int wsize = ms_r.Read ( res , 0 , res.Length ) ;
				comStream.Write ( res , 0 , wsize ) ;
				comStream.Flush();

				// Only the inflated output is turned into text; the compressed input buffer is
				// cleared below.
				response = Encoding.UTF8.GetString(decmpStream.ToArray());
			}//終了コードまで解除する

			res = null;

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("text      : " + response);
			}
			if (error == null) {
				error = ErrorHandler;
			}
			if (errorProsessing != null) {
				ThreadUtil.runOnMainThread (() => {
					Debug.Log ("errorText : " + errorProsessing.error);
					error (
						RpcoderResultString.TIMEOUT,
						DefaultErrorMessage +
						(Debug.isDebugBuild ?
							"\n" + BaseUrl + urlParam + " " + 
							jsonRequest.ToJson () + "\n" +
							errorProsessing.error :
							string.Empty),
						null,
						errorProsessing);	
					});
				dataContainer.addDebugLog("ERROR!! "+errorProsessing.error);
				dataContainer.addDebugLog("UID="+dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// Parses the inflated text into GetSpCardListResponse.
				ParseResponse ("GetSpCardList", response, jsonData => {
					return GetSpCardListResponse.Parse (jsonData);
				}, x => {
					// Success
					success (x);
				}, error);
			}
		}
		#endregion
		#region Interface
		// Request API Interface

		/// <summary>
		/// Request API : GetSpSupporterList
		/// </summary>
		public IEnumerator GetSpSupporterList (
			Action<float> reportProgress,
			int spGeneralId,
			Action throwIfCancelRequested,
			Action<GetSpSupporterListResponse> success,
			RpcoderErrorHandler error = null
		)
		{
			string urlParam = WebServiceUtils.EscapeURL ("/api/sp_supporter/view/");
			LitJson.JsonData jsonRequest = null;
			bool createParams = failIf_CreateParams_GetSpSupporterList (reportProgress, spGeneralId, success, error);
			string response = "";
			ApiWwwError errorProsessing = null;
			if (createParams) {
				jsonRequest = new JsonData();
				// The same sp_general_id key as GetSpCardList.
				jsonRequest.Add("sp_general_id", spGeneralId);

				foreach (var step in request_post (
					urlParam, 
					jsonRequest.ToJson (), 
					(x) => response = x,
					(x) => errorProsessing = x,
					throwIfCancelRequested
				)) {
					yield return step;
				}
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("encText    : " + response);
			}

			//暗号化済みの時のみ復号する
			if(response != null){
				// FromBase64
				var temp_string = Convert.FromBase64String(response);

				// decode	
				LitJson.CalreTo.RC4Util.Cipher(ref temp_string, shared_key);

				// Deciphered with shared_key, unlike GetSpCardList, which inflates its reply.
				response = System.Text.Encoding.UTF8.GetString (temp_string);
				}			

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("text      : " + response);
				}
			if (error == null) {
				error = ErrorHandler;
			}
			if (errorProsessing != null) {
				ThreadUtil.runOnMainThread (() => {
					Debug.Log ("errorText : " + errorProsessing.error);
					error (
						RpcoderResultString.TIMEOUT,
						DefaultErrorMessage +
						(Debug.isDebugBuild ?
							"\n" + BaseUrl + urlParam + " " + 
							jsonRequest.ToJson () + "\n" +
							errorProsessing.error :
							string.Empty),
						null,
						errorProsessing);	
					});
				dataContainer.addDebugLog("ERROR!! "+errorProsessing.error);
				dataContainer.addDebugLog("UID="+dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// Parses the deciphered text into GetSpSupporterListResponse.
				ParseResponse ("GetSpSupporterList", response, jsonData => {
					return GetSpSupporterListResponse.Parse (jsonData);
				}, x => {
					// Success
					success (x);
				}, error);
			}
		}
		#endregion
		#region Interface
		// Request API Interface

		/// <summary>
		/// Request API : GetEventRoundOneTop
		/// </summary>
		public IEnumerator GetEventRoundOneTop (
			Action<float> reportProgress,
			int questEventId,
			Action throwIfCancelRequested,
			Action<GetEventRoundOneTopResponse> success,
			RpcoderErrorHandler error = null
		)
		{
			// This path is also used in the debug-build error message if the request fails.
			string urlParam = WebServiceUtils.EscapeURL ("/api/quest/event/view/");
			LitJson.JsonData jsonRequest = null;
			bool createParams = failIf_CreateParams_GetEventRoundOneTop (reportProgress, questEventId, success, error);
			string response = "";
			ApiWwwError errorProsessing = null;
			if (createParams) {
				jsonRequest = new JsonData();
				// questEventId is sent as quest_event_id.
				jsonRequest.Add("quest_event_id", questEventId);

				foreach (var step in request_post (
					urlParam, 
					jsonRequest.ToJson (), 
					(x) => response = x,
					(x) => errorProsessing = x,
					throwIfCancelRequested
				)) {
					yield return step;
				}
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("encText    : " + response);
			}

			//暗号化済みの時のみ復号する
			if(response != null){
				// FromBase64
				var temp_string = Convert.FromBase64String(response);

				// decode	
				LitJson.CalreTo.RC4Util.Cipher(ref temp_string, shared_key);

				// The RC4 step runs even when no request was sent, turning the empty response into
				// empty text.
				response = System.Text.Encoding.UTF8.GetString (temp_string);
				}			

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log ("text      : " + response);
				}
			if (error == null) {
				error = ErrorHandler;
			}
			if (errorProsessing != null) {
				ThreadUtil.runOnMainThread (() => {
					Debug.Log ("errorText : " + errorProsessing.error);
					error (
						RpcoderResultString.TIMEOUT,
						DefaultErrorMessage +
						(Debug.isDebugBuild ?
							"\n" + BaseUrl + urlParam + " " + 
							jsonRequest.ToJson () + "\n" +
							errorProsessing.error :
							string.Empty),
						null,
						errorProsessing);	
					});
				dataContainer.addDebugLog("ERROR!! "+errorProsessing.error);
				dataContainer.addDebugLog("UID="+dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// Parses the deciphered text into GetEventRoundOneTopResponse and forwards it to
				// success.
				ParseResponse ("GetEventRoundOneTop", response, jsonData => {
					return GetEventRoundOneTopResponse.Parse (jsonData);
				}, x => {
					// Success
					success (x);
				}, error);
			}
		}
		#endregion
	}
}
