/*
 * Seven coroutines on Connecter each send one named API call to a server path, wait for the queued
 * request, decode the reply, and pass it either to a typed parser or to an error callback. Each
 * one builds a JSON body from its arguments and creates a request through ApiWwwFactory with the
 * serial code and API name. It then yields on SendQueue, so the reply is read only after the send
 * finishes. Replies are Base64 text that is then either RC4-deciphered with shared_key or
 * zlib-inflated, depending on the call. A transport error goes to the error handler on the main
 * thread with a TIMEOUT code and is written to a saved debug log; otherwise ParseResponse turns
 * the text into the response type.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;
using Ionic.Zlib;
using CalreTo.RaidpodEngage;
using LitJson.CalreTo;

namespace CalreTo.SummonRoad
{
		public partial class Connecter : ConnecterInterface, IResponseRaiser
		{
				/// <summary>
				/// Requests the Android achieved list from the ranking path with an empty JSON
				/// body; the reply goes through the RC4 decoding path, and success receives the
				/// parsed GetAndroidAchievedListResponse.
				/// </summary>
				private IEnumerator<object> getAndroidAchievedListCoroutine (
						string serialCode,
						Action<float> reportProgress,
						Action throwIfCancelRequested,
			RpcoderErrorHandler error,
						Action<GetAndroidAchievedListResponse> success)
				{
						var apiName = "GetAndroidAchievedList";
						var url = BaseUrl + "ranking";
						// Parsing "{}" yields an empty JSON object; calls that take arguments add
						// keys to it before the request is created.
						var postData = LitJson.CalreTo.JsonMapper.ToObject ("{}");
						var www = ApiWwwFactory.Create (
								url,
								serialCode,
								apiName,
								postData);
						// Yielding the nested coroutine suspends this one until the send
						// completes, so Text and Error are read only once the reply or the failure
						// is in.
						yield return StartCoroutine (www.SendQueue ());
						var encText = www.Text;
						var apiWwwError = www.Error;
						// The raw Base64 reply is logged before deciphering, and only when verbose
						// logging is on.
						if (dataContainer.EnableVerboseDebugLog) {
								Debug.Log ("encText    : " + encText);
						}
						// Decoding runs whenever Text is non-null and happens before the error
						// check, so it also runs on a reply that arrived together with an error.
						if (encText != null) {
								var buffer = Convert.FromBase64String (encText);
								// RC4 is symmetric, so ciphering the Base64-decoded bytes in place
								// with shared_key restores the plaintext, which is then read as
								// UTF-8.
								RC4Util.Cipher (ref buffer, shared_key);
								encText = Encoding.UTF8.GetString (buffer);
						}
						if (dataContainer.EnableVerboseDebugLog) {
								Debug.Log ("text      : " + encText);
						}

						
						// A null handler falls back to the class-wide ErrorHandler, so both the
						// transport-error branch and ParseResponse have a handler to call.
						if (error == null) {
								error = ErrorHandler;
						}

						
			// Any transport error is reported as TIMEOUT, whatever its kind. In a debug build the
			// message gains BaseUrl joined directly to the API name, the JSON body and the error
			// text, e.g. DefaultErrorMessage + "\n" + BaseUrl + "GetAndroidAchievedList {}" + "\n"
			// + error text; other builds get DefaultErrorMessage alone.
			if (apiWwwError != null) {
								// The error callback is posted to the main thread, while the
								// debug-log lines below are written directly from this coroutine.
								ThreadUtil.runOnMainThread (() => {
										Debug.Log ("errorText : " + apiWwwError.error);
										error (
												RaidpodEngageErrorCode.TIMEOUT,
												DefaultErrorMessage +
												(!Debug.isDebugBuild ? String.Empty : 
														"\n" + BaseUrl + apiName + " " + postData.ToJson () + "\n" + apiWwwError.error),
												null,
												apiWwwError);
								});
								// The failure text, the user ID and the encoded public key are
								// appended to the debug log, then persisted with saveDebugLog.
								dataContainer.addDebugLog ("ERROR!! " + apiWwwError.error);
								dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
								dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
								dataContainer.saveDebugLog ();
						} else {
								// ParseResponse receives the decoded text, a delegate that builds
								// the typed response from JSON, and both callbacks; the choice
								// between success and error is made inside ParseResponse.
								ParseResponse<GetAndroidAchievedListResponse> (
										apiName,
										encText,
										jsonData => GetAndroidAchievedListResponse.Parse (jsonData),
										x => success (x),
										error);
						}
				}

				/// <summary>
				/// Same flow as the Android variant on the ranking path, with an empty body and the
				/// RC4 decoding path; only the API name and the response type differ.
				/// </summary>
				private IEnumerator<object> getIosAchievedListCoroutine (
						string serialCode,
						Action<float> reportProgress,
						Action throwIfCancelRequested,
					RpcoderErrorHandler error,
						Action<GetIosAchievedListResponse> success)
				{
						var apiName = "GetIosAchievedList";
						var url = BaseUrl + "ranking";
						var postData = LitJson.CalreTo.JsonMapper.ToObject ("{}");
						var www = ApiWwwFactory.Create (
								url,
								serialCode,
								apiName,
								postData);
						yield return StartCoroutine (www.SendQueue ());
						var encText = www.Text;
						var apiWwwError = www.Error;
						if (dataContainer.EnableVerboseDebugLog) {
								Debug.Log ("encText    : " + encText);
						}
						if (encText != null) {
								var buffer = Convert.FromBase64String (encText);
								RC4Util.Cipher (ref buffer, shared_key);
								encText = Encoding.UTF8.GetString (buffer);
						}
						if (dataContainer.EnableVerboseDebugLog) {
								Debug.Log ("text      : " + encText);
						}
						
						if (error == null) {
								error = ErrorHandler;
						}
						if (apiWwwError != null) {
								ThreadUtil.runOnMainThread (() => {
										Debug.Log ("errorText : " + apiWwwError.error);
										error (
												RaidpodEngageErrorCode.TIMEOUT,
												DefaultErrorMessage +
												(!Debug.isDebugBuild ? String.Empty : 
														"\n" + BaseUrl + apiName + " " + postData.ToJson () + "\n" + apiWwwError.error),
												null,
												apiWwwError);
								});
								dataContainer.addDebugLog ("ERROR!! " + apiWwwError.error);
								dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
								dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
								dataContainer.saveDebugLog ();
						} else {
								ParseResponse<GetIosAchievedListResponse> (
										apiName,
										encText,
										jsonData => GetIosAchievedListResponse.Parse (jsonData),
										x => success (x),
										error);
						}
				}

				/// <summary>
				/// Fetches round-one event data from the raid path with an empty body; this reply
				/// is zlib-compressed under the Base64, and unlike the RC4 calls the raw text is
				/// not logged before decoding.
				/// </summary>
				private IEnumerator<object> getEventRoundOneTopCoroutine (
						string serialCode,
						Action<float> reportProgress,
						Action throwIfCancelRequested,
			RpcoderErrorHandler error,
						Action<GetEventRoundOneTopResponse> success)
				{
						var apiName = "GetEventRoundOneTop";
						var url = BaseUrl + "raid";
						var postData = LitJson.CalreTo.JsonMapper.ToObject ("{}");
						var www = ApiWwwFactory.Create (
								url,
								serialCode,
								apiName,
								postData);
						yield return StartCoroutine (www.SendQueue ());
						var encText = www.Text;
						var apiWwwError = www.Error;
						byte[] buffer = null;
						if (encText != null) {
								buffer = Convert.FromBase64String (encText);
								MemoryStream msIn = new MemoryStream (buffer);
								MemoryStream msOut = new MemoryStream ();
								// In decompress mode, compressed bytes written into the ZlibStream
								// come out inflated into msOut; the true argument leaves msOut
								// open so its contents can be read afterwards.
								ZlibStream zlip = new ZlibStream (msOut, Ionic.Zlib.CompressionMode.Decompress, true);
								// The Base64-decoded bytes pass through this 2,048,000-byte array
								// in a single Read, so at most that many compressed bytes reach
								// the decompressor; for a 5,000-byte payload readCount is 5000.
								buffer = new byte[2048000];
								int readCount = msIn.Read (buffer, 0, buffer.Length);
								zlip.Write (buffer, 0, readCount);
								// Flush pushes inflated output still held by the stream into msOut
								// before ToArray copies it out for UTF-8 decoding.
								zlip.Flush ();
								encText = Encoding.UTF8.GetString (msOut.ToArray ());
						}
						// Clearing the reference releases this method's hold on the large scratch
						// array before logging and parsing continue.
						buffer = null;
						if (dataContainer.EnableVerboseDebugLog) {
								Debug.Log ("text      : " + encText);
						}
						
						if (error == null) {
								error = ErrorHandler;
						}
						
			if (apiWwwError != null) {
								ThreadUtil.runOnMainThread (() => {
										Debug.Log ("errorText : " + apiWwwError.error);
										error (
												RaidpodEngageErrorCode.TIMEOUT,
												DefaultErrorMessage +
												(!Debug.isDebugBuild ? String.Empty : 
														"\n" + BaseUrl + apiName + " " + postData.ToJson () + "\n" + apiWwwError.error),
												null,
												apiWwwError);
								});
								dataContainer.addDebugLog ("ERROR!! " + apiWwwError.error);
								dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
								dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
								dataContainer.saveDebugLog ();
						} else {
								ParseResponse<GetEventRoundOneTopResponse> (
										apiName,
										encText,
										jsonData => GetEventRoundOneTopResponse.Parse (jsonData),
										x => success (x),
										error);
						}
				}

				/// <summary>
				/// Same zlib flow on the raid path as the round-one call, but the body carries
				/// questEventId as its only field.
				/// </summary>
				private IEnumerator<object> getEventCollaboTopCoroutine (
						string serialCode,
						Action<float> reportProgress,
						Action throwIfCancelRequested,
			RpcoderErrorHandler error,
						int questEventId,
						Action<GetEventCollaboTopResponse> success)
				{
						var apiName = "GetEventCollaboTop";
						var url = BaseUrl + "raid";
						var postData = LitJson.CalreTo.JsonMapper.ToObject ("{}");
						// The int is stored in the body as a JSON number under the key
						// questEventId.
						postData ["questEventId"] = questEventId;
						var www = ApiWwwFactory.Create (
								url,
								serialCode,
								apiName,
								postData);
						yield return StartCoroutine (www.SendQueue ());
						var encText = www.Text;
						var apiWwwError = www.Error;
						byte[] buffer = null;
						if (encText != null) {
								buffer = Convert.FromBase64String (encText);
								MemoryStream msIn = new MemoryStream (buffer);
								MemoryStream msOut = new MemoryStream ();
								ZlibStream zlip = new ZlibStream (msOut, Ionic.Zlib.CompressionMode.Decompress, true);
								buffer = new byte[2048000];
								int readCount = msIn.Read (buffer, 0, buffer.Length);
								zlip.Write (buffer, 0, readCount);
								zlip.Flush ();
								encText = Encoding.UTF8.GetString (msOut.ToArray ());
						}
						buffer = null;
						if (dataContainer.EnableVerboseDebugLog) {
								Debug.Log ("text      : " + encText);
						}
						
						if (error == null) {
								error = ErrorHandler;
						}
						
			if (apiWwwError != null) {
								ThreadUtil.runOnMainThread (() => {
										Debug.Log ("errorText : " + apiWwwError.error);
										error (
												RaidpodEngageErrorCode.TIMEOUT,
												DefaultErrorMessage +
												(!Debug.isDebugBuild ? String.Empty : 
														"\n" + BaseUrl + apiName + " " + postData.ToJson () + "\n" + apiWwwError.error),
												null,
												apiWwwError);
								});
								dataContainer.addDebugLog ("ERROR!! " + apiWwwError.error);
								dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
								dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
								dataContainer.saveDebugLog ();
						} else {
								ParseResponse<GetEventCollaboTopResponse> (
										apiName,
										encText,
										jsonData => GetEventCollaboTopResponse.Parse (jsonData),
										x => success (x),
										error);
						}
				}

				/// <summary>
				/// Sends deviceId to the user path for CheckDeviceToken, and inflates the reply
				/// with zlib like the event calls do.
				/// </summary>
				private IEnumerator<object> checkDeviceTokenCoroutine (
						string serialCode,
						Action<float> reportProgress,
						Action throwIfCancelRequested,
					RpcoderErrorHandler error,
						string deviceId,
						Action<CheckDeviceTokenResponse> success)
				{
						var apiName = "CheckDeviceToken";
						var url = BaseUrl + "user";
						var postData = LitJson.CalreTo.JsonMapper.ToObject ("{}");
						postData ["deviceId"] = deviceId;
						var www = ApiWwwFactory.Create (
								url,
								serialCode,
								apiName,
								postData);
						yield return StartCoroutine (www.SendQueue ());
						var encText = www.Text;
						var apiWwwError = www.Error;
						byte[] buffer = null;
						if (encText != null) {
								buffer = Convert.FromBase64String (encText);
								MemoryStream msIn = new MemoryStream (buffer);
								MemoryStream msOut = new MemoryStream ();
								ZlibStream zlip = new ZlibStream (msOut, Ionic.Zlib.CompressionMode.Decompress, true);
								// Same single-Read copy as the event calls: at most 2,048,000
								// compressed bytes are handed to the decompressor.
								buffer = new byte[2048000];
								int readCount = msIn.Read (buffer, 0, buffer.Length);
								zlip.Write (buffer, 0, readCount);
								zlip.Flush ();
								encText = Encoding.UTF8.GetString (msOut.ToArray ());
						}
						buffer = null;
						if (dataContainer.EnableVerboseDebugLog) {
								Debug.Log ("text      : " + encText);
						}
						
						if (error == null) {
								error = ErrorHandler;
						}
						if (apiWwwError != null) {
								ThreadUtil.runOnMainThread (() => {
										Debug.Log ("errorText : " + apiWwwError.error);
										error (
												RaidpodEngageErrorCode.TIMEOUT,
												DefaultErrorMessage +
												(!Debug.isDebugBuild ? String.Empty : 
														"\n" + BaseUrl + apiName + " " + postData.ToJson () + "\n" + apiWwwError.error),
												null,
												apiWwwError);
								});
								dataContainer.addDebugLog ("ERROR!! " + apiWwwError.error);
								dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
								dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
								dataContainer.saveDebugLog ();
						} else {
								ParseResponse<CheckDeviceTokenResponse> (
										apiName,
										encText,
										jsonData => CheckDeviceTokenResponse.Parse (jsonData),
										x => success (x),
										error);
						}
				}

				/// <summary>
				/// Posts userId to the reward path for DeleteMessageAll; the reply uses the RC4
				/// decoding path with shared_key.
				/// </summary>
				private IEnumerator<object> deleteMessageAllCoroutine (
						string serialCode,
						Action<float> reportProgress,
						Action throwIfCancelRequested,
					RpcoderErrorHandler error,
						string userId,
						Action<DeleteMessageAllResponse> success)
				{
						var apiName = "DeleteMessageAll";
						var url = BaseUrl + "reward";
						var postData = LitJson.CalreTo.JsonMapper.ToObject ("{}");
						postData ["userId"] = userId;
						var www = ApiWwwFactory.Create (
								url,
								serialCode,
								apiName,
								postData);
						yield return StartCoroutine (www.SendQueue ());
						var encText = www.Text;
						var apiWwwError = www.Error;
						if (dataContainer.EnableVerboseDebugLog) {
								Debug.Log ("encText    : " + encText);
						}
						if (encText != null) {
								var buffer = Convert.FromBase64String (encText);
								// Deciphering happens in place through the ref parameter, so the
								// same buffer is then read as UTF-8 text.
								RC4Util.Cipher (ref buffer, shared_key);
								encText = Encoding.UTF8.GetString (buffer);
						}
						if (dataContainer.EnableVerboseDebugLog) {
								Debug.Log ("text      : " + encText);
						}
						
						if (error == null) {
								error = ErrorHandler;
						}
						// Failures follow the shared pattern: a TIMEOUT callback on the main
						// thread, followed by the saved debug-log entries.
						if (apiWwwError != null) {
								ThreadUtil.runOnMainThread (() => {
										Debug.Log ("errorText : " + apiWwwError.error);
										error (
												RaidpodEngageErrorCode.TIMEOUT,
												DefaultErrorMessage +
												(!Debug.isDebugBuild ? String.Empty : 
														"\n" + BaseUrl + apiName + " " + postData.ToJson () + "\n" + apiWwwError.error),
												null,
												apiWwwError);
								});
								dataContainer.addDebugLog ("ERROR!! " + apiWwwError.error);
								dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
								dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
								dataContainer.saveDebugLog ();
						} else {
								ParseResponse<DeleteMessageAllResponse> (
										apiName,
										encText,
										jsonData => DeleteMessageAllResponse.Parse (jsonData),
										x => success (x),
										error);
						}
				}

				/// <summary>
				/// Sends a message ID and a status ID, both as strings, to the reward path, and
				/// RC4-deciphers the reply.
				/// </summary>
				private IEnumerator<object> setMessageStatusCoroutine (
						string serialCode,
						Action<float> reportProgress,
						Action throwIfCancelRequested,
					RpcoderErrorHandler error,
						string messageId,
						string statusId,
						Action<SetMessageStatusResponse> success)
				{
						var apiName = "SetMessageStatus";
						var url = BaseUrl + "reward";
						var postData = LitJson.CalreTo.JsonMapper.ToObject ("{}");
						// Both identifiers go into the body as JSON strings, under the keys
						// messageId and statusId.
						postData ["messageId"] = messageId;
						postData ["statusId"] = statusId;
						var www = ApiWwwFactory.Create (
								url,
								serialCode,
								apiName,
								postData);
						yield return StartCoroutine (www.SendQueue ());
						var encText = www.Text;
						var apiWwwError = www.Error;
						if (dataContainer.EnableVerboseDebugLog) {
								Debug.Log ("encText    : " + encText);
						}
						if (encText != null) {
								var buffer = Convert.FromBase64String (encText);
								RC4Util.Cipher (ref buffer, shared_key);
								encText = Encoding.UTF8.GetString (buffer);
						}
						if (dataContainer.EnableVerboseDebugLog) {
								Debug.Log ("text      : " + encText);
						}
						
						if (error == null) {
								error = ErrorHandler;
						}
						if (apiWwwError != null) {
								ThreadUtil.runOnMainThread (() => {
										Debug.Log ("errorText : " + apiWwwError.error);
										error (
												RaidpodEngageErrorCode.TIMEOUT,
												DefaultErrorMessage +
												(!Debug.isDebugBuild ? String.Empty : 
														"\n" + BaseUrl + apiName + " " + postData.ToJson () + "\n" + apiWwwError.error),
												null,
												apiWwwError);
								});
								dataContainer.addDebugLog ("ERROR!! " + apiWwwError.error);
								dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
								dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
								dataContainer.saveDebugLog ();
						} else {
								// As in every call here, the same error handler passed to
								// ParseResponse covers parse failures, just as it covered
								// transport failures above.
								ParseResponse<SetMessageStatusResponse> (
										apiName,
										encText,
										jsonData => SetMessageStatusResponse.Parse (jsonData),
										x => success (x),
										error);
						}
				}
		}
}
