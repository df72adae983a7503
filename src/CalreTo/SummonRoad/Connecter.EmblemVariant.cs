/*
 * Implements Connecter's emblem and flag API calls as Unity-style coroutines: each method builds a
 * request, passes ApiSend's yielded items up to its caller, then turns the returned text into a
 * typed response. The four list fetches treat the reply as base64 of zlib data and inflate it. The
 * set, update and flag calls treat it as base64 of bytes run through RC4Util.Cipher with
 * Connecter.shared_key. Every method falls back to ErrorHandler when no error handler is given,
 * reports a transport error with code TIMEOUT and saves dataContainer's debug log, and otherwise
 * hands the text to ParseResponse with a parser and the success callback. Results arrive only
 * through the callbacks, so the coroutine must be run to its end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Ionic.Zlib;
using LitJson;
using UnityEngine;

namespace CalreTo.SummonRoad
{
	public partial class Connecter : ConnecterInterface, IResponseRaiser
	{
		/// <summary>
		/// Fetches the caller's emblem list with a request that takes no arguments, and inflates
		/// the reply from base64 zlib data before parsing.
		/// </summary>
		public IEnumerator GetUserEmblemApiEnqueue(Action<float> reportProgress, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<GetUserEmblemListResponse> success)
		{
			var request = new GetUserEmblemListRequest();
			// The URL and JSON body are kept in locals because the debug-build error message
			// repeats both.
			var target = getApiUrl(request);
			var postData = request.GetPostJson();
			string text = null;
			ApiWwwError wwwError = null;
			// ApiSend reports its outcome only through these two lambdas, which write the captured
			// locals, so text and wwwError are read only after this loop has run ApiSend to its
			// end.
			foreach (var current in ApiSend(target, postData, reportProgress, throwIfCancelRequested, x => text = x, x => wwwError = x))
			{
				// Passing each item up lets the caller's coroutine runner wait on the same objects
				// that ApiSend yields.
				yield return current;
			}
			byte[] data = null;
			// A null text means the success lambda was never called, so decoding is skipped and
			// text stays null.
			if (text != null)
			{
				// Convert.FromBase64String throws FormatException on text that is not base64, and
				// that exception leaves the coroutine before any callback runs.
				data = System.Convert.FromBase64String(text);
				var decompress = new MemoryStream(data);
				var outstream = new MemoryStream();
				// A ZlibStream in Decompress mode inflates whatever is written into it and writes
				// the result to outstream. The true argument leaves outstream open, so ToArray can
				// still read it afterwards.
				var zip = new Ionic.Zlib.ZlibStream(outstream, CompressionMode.Decompress, true);
				
				// The decoded bytes are copied into a fresh 2,048,000-byte buffer by a single Read
				// call. For a 500-byte payload, read is 500 and only those 500 bytes reach
				// zip.Write.
				data = new byte[2048000];
				int read;
				read = decompress.Read(data, 0, data.Length);
				zip.Write(data, 0, read);
				// Flush pushes any inflated output still held inside the zlib stream into
				// outstream before outstream is read.
				zip.Flush();
				// The inflated bytes are read as UTF-8 JSON and replace the base64 text.
				text = System.Text.Encoding.UTF8.GetString(outstream.ToArray());
			}
			// Locals of an iterator live as fields of its enumerator, so clearing data stops the 2
			// MB buffer from staying alive as long as the enumerator is referenced.
			data = null;
			
			// With verbose logging on, this logs the decoded JSON, or null when ApiSend reported
			// no text.
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + text);
			}
			// The default is applied before both branches, so the transport-error path and
			// ParseResponse both receive a non-null handler.
			if (error == null)
			{
				error = ErrorHandler;
			}
			// A transport error takes priority over any text that was received: the handler is
			// invoked, and the method stops without calling ParseResponse.
			if (wwwError != null)
			{
				// The handler call is passed to ThreadUtil.runOnMainThread rather than being made
				// inline from this coroutine.
				ThreadUtil.runOnMainThread(
					()=>
					{
						Debug.Log("errorText : "+ wwwError.error);
						// Every transport failure is reported with code TIMEOUT and a null third
						// argument. Debug builds append the URL, the request JSON and the raw
						// error to DefaultErrorMessage; other builds send DefaultErrorMessage
						// alone.
						error(TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + this.BaseUrl + target + " " + postData.ToJson() + "\n" + wwwError.error : String.Empty), null, wwwError);
					}
				);
				// The error, the user ID and the encoded public key are added to dataContainer's
				// debug log, which is then saved.
				dataContainer.addDebugLog("ERROR!! "+wwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				// Ends the coroutine so that neither ParseResponse nor success is reached after a
				// transport error.
				yield break;
			}
			// ParseResponse receives the API name, the decoded text, a function that turns
			// JsonData into the typed response, the success callback and the resolved error
			// handler.
			ParseResponse(
				"GetUserEmblemList",
				text,
				jsonData =>
				{
					return GetUserEmblemListResponse.Parse(jsonData);
				},
				x=>
				{
					success (x);
				},
				error
			);
		}
		/// <summary>
		/// Follows the same flow as GetUserEmblemApiEnqueue, with userId passed to
		/// GetOtherUserEmblemListRequest; the reply is inflated the same way.
		/// </summary>
		public IEnumerator GetOtherUserEmblemApiEnqueue(Action<float> reportProgress, long userId, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<GetOtherUserEmblemListResponse> success)
		{
			var request = new GetOtherUserEmblemListRequest(userId);
			var target = getApiUrl(request);
			var postData = request.GetPostJson();
			string text = null;
			ApiWwwError wwwError = null;
			foreach (var current in ApiSend(target, postData, reportProgress, throwIfCancelRequested, x => text = x, x => wwwError = x))
			{
				yield return current;
			}
			byte[] data = null;
			if (text != null)
			{
				data = System.Convert.FromBase64String(text);
				var decompress = new MemoryStream(data);
				var outstream = new MemoryStream();
				var zip = new Ionic.Zlib.ZlibStream(outstream, CompressionMode.Decompress, true);
				
				// Uses the same single 2,048,000-byte Read as the other list calls.
				data = new byte[2048000];
				int read;
				read = decompress.Read(data, 0, data.Length);
				zip.Write(data, 0, read);
				zip.Flush();
				text = System.Text.Encoding.UTF8.GetString(outstream.ToArray());
			}
			data = null;
			
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + text);
			}
			if (error == null)
			{
				error = ErrorHandler;
			}
			if (wwwError != null)
			{
				ThreadUtil.runOnMainThread(
					()=>
					{
						Debug.Log("errorText : "+ wwwError.error);
						// Like the other methods, this reports the failure as TIMEOUT and adds
						// request details only in debug builds.
						error(TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + this.BaseUrl + target + " " + postData.ToJson() + "\n" + wwwError.error : String.Empty), null, wwwError);
					}
				);
				dataContainer.addDebugLog("ERROR!! "+wwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				yield break;
			}
			ParseResponse(
				"GetOtherUserEmblemList",
				text,
				jsonData =>
				{
					return GetOtherUserEmblemListResponse.Parse(jsonData);
				},
				x=>
				{
					success (x);
				},
				error
			);
		}
		/// <summary>
		/// Unlike the list calls, the reply here is base64 of ciphered bytes rather than zlib data;
		/// userEmblemId goes into the request body.
		/// </summary>
		public IEnumerator SetUserEmblemApiEnqueue(Action<float> reportProgress, int userEmblemId, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<SetUserEmblemResponse> success)
		{
			var request = new SetUserEmblemRequest(userEmblemId);
			var target = getApiUrl(request);
			var postData = request.GetPostJson();
			string text = null;
			ApiWwwError wwwError = null;
			foreach (var current in ApiSend(target, postData, reportProgress, throwIfCancelRequested, x => text = x, x => wwwError = x))
			{
				yield return current;
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				// Logs the still-encoded reply before it is replaced by the deciphered text.
				Debug.Log("encText    : " + text);
			}
			// Deciphering is skipped on null text, which leaves text null for the log below and
			// for ParseResponse.
			if (text != null) {
				var str = System.Convert.FromBase64String(text);
				// RC4Util.Cipher takes the byte array by ref together with Connecter.shared_key,
				// and the result is read as UTF-8. All five ciphered calls in this file use the
				// same key.
				LitJson.CalreTo.RC4Util.Cipher(ref str, Connecter.shared_key);
				text = System.Text.Encoding.UTF8.GetString(str);
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + text);
			}
			if (error == null)
			{
				error = ErrorHandler;
			}
			if (wwwError != null)
			{
				ThreadUtil.runOnMainThread(
					()=>
					{
						Debug.Log("errorText : "+ wwwError.error);
						error(TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + this.BaseUrl + target + " " + postData.ToJson() + "\n" + wwwError.error : String.Empty), null, wwwError);
						
					}
				);
				dataContainer.addDebugLog("ERROR!! "+wwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				// Stops here so that a failed call never reaches the parser or the success
				// callback.
				yield break;
			}
			
			ParseResponse(
				"SetUserEmblem",
				text,
				jsonData =>
				{
					return SetUserEmblemResponse.Parse(jsonData);
				},
				x =>
				{
					success (x);
				},
				error
			);
		}
		/// <summary>
		/// userEmblemIds is handed to UpdateNewUserEmblemRequest as given, and the reply is
		/// deciphered in the same way as SetUserEmblemApiEnqueue's.
		/// </summary>
		public IEnumerator UpdateNewUserEmblemApiEnqueue(Action<float> reportProgress, IEnumerable<string> userEmblemIds, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<UpdateNewUserEmblemResponse> success)
		{
			var request = new UpdateNewUserEmblemRequest(userEmblemIds);
			var target = getApiUrl(request);
			var postData = request.GetPostJson();
			string text = null;
			ApiWwwError wwwError = null;
			foreach (var current in ApiSend(target, postData, reportProgress, throwIfCancelRequested, x => text = x, x => wwwError = x))
			{
				yield return current;
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : " + text);
			}
			// The order is base64 decoding, then the cipher on raw bytes, then UTF-8 decoding; the
			// cipher must see the received bytes, not text.
			if (text != null) {
				var str = System.Convert.FromBase64String(text);
				LitJson.CalreTo.RC4Util.Cipher(ref str, Connecter.shared_key);
				text = System.Text.Encoding.UTF8.GetString(str);
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + text);
			}
			if (error == null)
			{
				error = ErrorHandler;
			}
			if (wwwError != null)
			{
				ThreadUtil.runOnMainThread(
					()=>
					{
						Debug.Log("errorText : "+ wwwError.error);
						error(TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + this.BaseUrl + target + " " + postData.ToJson() + "\n" + wwwError.error : String.Empty), null, wwwError);
					}
				);
				dataContainer.addDebugLog("ERROR!! "+wwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				yield break;
			}
			ParseResponse(
				"UpdateNewUserEmblem",
				text,
				jsonData =>
				{
					return UpdateNewUserEmblemResponse.Parse(jsonData);
				},
				x =>
				{
					success (x);
				},
				error
			);
		}
		/// <summary>
		/// Clan counterpart of GetUserEmblemApiEnqueue: it takes no request arguments, and its
		/// reply is inflated from base64 zlib data.
		/// </summary>
		public IEnumerator GetClanEmblemApiEnqueue(Action<float> reportProgress, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<GetClanEmblemListResponse> success)
		{
			var request = new GetClanEmblemListRequest();
			var target = getApiUrl(request);
			var postData = request.GetPostJson();
			string text = null;
			ApiWwwError wwwError = null;
			foreach (var current in ApiSend(target, postData, reportProgress, throwIfCancelRequested, x => text = x, x => wwwError = x))
			{
				yield return current;
			}
			byte[] data = null;
			if (text != null)
			{
				data = System.Convert.FromBase64String(text);
				var decompress = new MemoryStream(data);
				var outstream = new MemoryStream();
				var zip = new Ionic.Zlib.ZlibStream(outstream, CompressionMode.Decompress, true);
				
				data = new byte[2048000];
				int read;
				read = decompress.Read(data, 0, data.Length);
				zip.Write(data, 0, read);
				zip.Flush();
				text = System.Text.Encoding.UTF8.GetString(outstream.ToArray());
			}
			data = null;
			
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + text);
			}
			if (error == null)
			{
				error = ErrorHandler;
			}
			if (wwwError != null)
			{
				ThreadUtil.runOnMainThread(
					()=>
					{
						Debug.Log("errorText : "+ wwwError.error);
						// The transport failure is reported as TIMEOUT, as in the user list calls.
						error(TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + this.BaseUrl + target + " " + postData.ToJson() + "\n" + wwwError.error : String.Empty), null, wwwError);
					}
				);
				dataContainer.addDebugLog("ERROR!! "+wwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				yield break;
			}
			ParseResponse(
				"GetClanEmblemList",
				text,
				jsonData =>
				{
					return GetClanEmblemListResponse.Parse(jsonData);
				},
				x=>
				{
					success (x);
				},
				error
			);
		}
		/// <summary>
		/// Same as GetOtherUserEmblemApiEnqueue but keyed by clanId, with the reply inflated the
		/// same way.
		/// </summary>
		public IEnumerator GetOtherClanEmblemApiEnqueue(Action<float> reportProgress, long clanId, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<GetOtherClanEmblemListResponse> success)
		{
			var request = new GetOtherClanEmblemListRequest(clanId);
			var target = getApiUrl(request);
			var postData = request.GetPostJson();
			string text = null;
			ApiWwwError wwwError = null;
			foreach (var current in ApiSend(target, postData, reportProgress, throwIfCancelRequested, x => text = x, x => wwwError = x))
			{
				yield return current;
			}
			byte[] data = null;
			if (text != null)
			{
				data = System.Convert.FromBase64String(text);
				var decompress = new MemoryStream(data);
				var outstream = new MemoryStream();
				var zip = new Ionic.Zlib.ZlibStream(outstream, CompressionMode.Decompress, true);
				
				// Uses the same single 2,048,000-byte Read as the other list calls.
				data = new byte[2048000];
				int read;
				read = decompress.Read(data, 0, data.Length);
				zip.Write(data, 0, read);
				zip.Flush();
				text = System.Text.Encoding.UTF8.GetString(outstream.ToArray());
			}
			data = null;
			
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + text);
			}
			if (error == null)
			{
				error = ErrorHandler;
			}
			if (wwwError != null)
			{
				ThreadUtil.runOnMainThread(
					()=>
					{
						Debug.Log("errorText : "+ wwwError.error);
						error(TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + this.BaseUrl + target + " " + postData.ToJson() + "\n" + wwwError.error : String.Empty), null, wwwError);
					}
				);
				dataContainer.addDebugLog("ERROR!! "+wwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				yield break;
			}
			ParseResponse(
				"GetOtherClanEmblemList",
				text,
				jsonData =>
				{
					return GetOtherClanEmblemListResponse.Parse(jsonData);
				},
				x=>
				{
					success (x);
				},
				error
			);
		}
		/// <summary>
		/// Clan counterpart of SetUserEmblemApiEnqueue: clanEmblemId goes into the request, and the
		/// reply is deciphered with shared_key.
		/// </summary>
		public IEnumerator SetClanEmblemApiEnqueue(Action<float> reportProgress, int clanEmblemId, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<SetClanEmblemResponse> success)
		{
			var request = new SetClanEmblemRequest(clanEmblemId);
			var target = getApiUrl(request);
			var postData = request.GetPostJson();
			string text = null;
			ApiWwwError wwwError = null;
			foreach (var current in ApiSend(target, postData, reportProgress, throwIfCancelRequested, x => text = x, x => wwwError = x))
			{
				yield return current;
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : " + text);
			}
			// The same base64, cipher and UTF-8 sequence as the user set call turns the reply into
			// JSON.
			if (text != null) {
				var str = System.Convert.FromBase64String(text);
				LitJson.CalreTo.RC4Util.Cipher(ref str, Connecter.shared_key);
				text = System.Text.Encoding.UTF8.GetString(str);
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + text);
			}
			if (error == null)
			{
				error = ErrorHandler;
			}
			if (wwwError != null)
			{
				ThreadUtil.runOnMainThread(
					()=>
					{
						Debug.Log("errorText : "+ wwwError.error);
						error(TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + this.BaseUrl + target + " " + postData.ToJson() + "\n" + wwwError.error : String.Empty), null, wwwError);
						
					}
				);
				dataContainer.addDebugLog("ERROR!! "+wwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				yield break;
			}
			
			ParseResponse(
				"SetClanEmblem",
				text,
				jsonData =>
				{
					return SetClanEmblemResponse.Parse(jsonData);
				},
				x =>
				{
					success (x);
				},
				error
			);
		}
		/// <summary>
		/// Clan counterpart of UpdateNewUserEmblemApiEnqueue: clanEmblemIds goes into the request
		/// as given, and the reply is deciphered.
		/// </summary>
		public IEnumerator UpdateNewClanEmblemApiEnqueue(Action<float> reportProgress, IEnumerable<string> clanEmblemIds, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<UpdateNewClanEmblemResponse> success)
		{
			var request = new UpdateNewClanEmblemRequest(clanEmblemIds);
			var target = getApiUrl(request);
			var postData = request.GetPostJson();
			string text = null;
			ApiWwwError wwwError = null;
			foreach (var current in ApiSend(target, postData, reportProgress, throwIfCancelRequested, x => text = x, x => wwwError = x))
			{
				yield return current;
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : " + text);
			}
			if (text != null) {
				var str = System.Convert.FromBase64String(text);
				LitJson.CalreTo.RC4Util.Cipher(ref str, Connecter.shared_key);
				text = System.Text.Encoding.UTF8.GetString(str);
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + text);
			}
			if (error == null)
			{
				error = ErrorHandler;
			}
			if (wwwError != null)
			{
				ThreadUtil.runOnMainThread(
					()=>
					{
						Debug.Log("errorText : "+ wwwError.error);
						error(TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + this.BaseUrl + target + " " + postData.ToJson() + "\n" + wwwError.error : String.Empty), null, wwwError);
					}
				);
				// The log entries are written before the coroutine ends, as in every method here.
				dataContainer.addDebugLog("ERROR!! "+wwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				yield break;
			}
			ParseResponse(
				"UpdateNewClanEmblem",
				text,
				jsonData =>
				{
					return UpdateNewClanEmblemResponse.Parse(jsonData);
				},
				x =>
				{
					success (x);
				},
				error
			);
		}
		/// <summary>
		/// Takes a request the caller has already built instead of constructing one, so its URL and
		/// body come entirely from that object. The reply is deciphered like those of the set and
		/// update calls.
		/// </summary>
		public IEnumerator SendFlagApiEnqueue(Action<float> reportProgress, SendFlagRequest request, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<SendFlagResponse> success)
		{
			var target = getApiUrl(request);
			var postData = request.GetPostJson();
			string text = null;
			ApiWwwError wwwError = null;
			foreach (var current in ApiSend(target, postData, reportProgress, throwIfCancelRequested, x => text = x, x => wwwError = x))
			{
				yield return current;
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : " + text);
			}
			// A null text skips deciphering, just as it does in the set and update calls.
			if (text != null) {
				var str = System.Convert.FromBase64String(text);
				LitJson.CalreTo.RC4Util.Cipher(ref str, Connecter.shared_key);
				text = System.Text.Encoding.UTF8.GetString(str);
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + text);
			}
			if (error == null)
			{
				error = ErrorHandler;
			}
			if (wwwError != null)
			{
				ThreadUtil.runOnMainThread(
					()=>
					{
						Debug.Log("errorText : "+ wwwError.error);
						// Failures are reported as TIMEOUT here too, whatever error ApiSend
						// reported.
						error(TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + this.BaseUrl + target + " " + postData.ToJson() + "\n" + wwwError.error : String.Empty), null, wwwError);
						
					}
				);
				dataContainer.addDebugLog("ERROR!! "+wwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				yield break;
			}
			
			// Only reached when ApiSend reported no error; the text, possibly null, goes to
			// ParseResponse along with SendFlagResponse.Parse.
			ParseResponse(
				"SendFlag",
				text,
				jsonData =>
				{
					return SendFlagResponse.Parse(jsonData);
				},
				x =>
				{
					success (x);
				},
				error
			);
		}
	}
}
