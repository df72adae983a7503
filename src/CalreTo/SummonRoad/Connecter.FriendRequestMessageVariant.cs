/*
 * Wraps nine server calls for friend requests and messages as coroutines that all follow one
 * sequence. Each method puts its arguments into a LitJson JsonData body, passes the RC4-serialized
 * body to PostApi, and yields every step PostApi produces, so whoever iterates the enumerator
 * drives the transfer. PostApi reports back through two callbacks that fill the locals encText and
 * wwwError. When the steps run out, any returned text is Base64-decoded, run through RC4 with
 * Connecter.shared_key and read as UTF-8. A transport error goes to the error handler on the main
 * thread and into the dataContainer debug log; otherwise ParseResponse builds the method's
 * response type and hands it to success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JsonData = LitJson.JsonData;

namespace CalreTo.SummonRoad {
	public partial class Connecter : ConnecterInterface, IResponseRaiser {


		/// <summary>
		/// Sends an empty body, because no caller arguments go into this request. The enumerator
		/// does nothing until it is iterated. Success or error is reached only after the last
		/// PostApi step has been yielded, so a caller that stops iterating early gets neither
		/// callback.
		/// </summary>
		public IEnumerator GetFriendRequest(
			Action<float> reportProgress,
			Action throwIfCancelRequested,
			Action<GetFriendRequestResponse> success,
			RpcoderErrorHandler error = null
		) {
			// Used only in the debug-build error message. PostApi and ParseResponse each receive
			// their own literal endpoint name, so renaming an endpoint means changing all three
			// strings together.
			var url = "GetFriendRequest";
			var requestBody = new JsonData();
			string encText = null;
			ApiWwwError wwwError = null;
			// The two lambdas capture encText and wwwError by closure, so whatever PostApi passes
			// to them is visible here after the loop ends. throwIfCancelRequested is only passed
			// on to PostApi; this method never calls it.
			foreach (var step in this.PostApi("GetFriendRequest", JsonUtil.SerializeWithRC4(requestBody), reportProgress, throwIfCancelRequested, text => encText = text, e => wwwError = e)) {
				yield return step;
			}
			// The default is chosen after the transfer finishes, so a null error argument falls
			// back to whatever ErrorHandler holds at completion, not at the time of the call.
			if(error == null) error = ErrorHandler;
			// With verbose logging on, the raw Base64 text is logged before decoding; a null body
			// logs just the label.
			if (dataContainer.EnableVerboseDebugLog) 
			{
				Debug.Log("encText    : " + encText); 
			}
			// Decoding runs before the wwwError check, so text that arrives alongside an error is
			// still decoded. A null body skips this block and, when there is also no error,
			// reaches ParseResponse as null. Convert.FromBase64String throws FormatException on
			// invalid Base64, and that exception leaves the enumerator without calling error.
			if (encText != null)
			{
				byte[] byts = Convert.FromBase64String(encText);
				// RC4 XORs the data with the same keystream in both directions, so this single
				// call turns the received bytes back into plain bytes by rewriting byts through
				// the ref parameter.
				LitJson.CalreTo.RC4Util.Cipher(ref byts, Connecter.shared_key);
				encText = System.Text.Encoding.UTF8.GetString(byts);
			}
			if (dataContainer.EnableVerboseDebugLog) { Debug.Log("text      : " + encText); }

			// Every transport failure is reported with the TIMEOUT code, whatever wwwError.error
			// contains. The method then ends without calling ParseResponse or success.
			if(wwwError != null) {
				// The handler is queued through ThreadUtil.runOnMainThread rather than called
				// directly, while the debug-log lines below run on the current thread.
				ThreadUtil.runOnMainThread(delegate {
					Debug.Log("errorText : " + wwwError.error);
        	 		// Release builds show only DefaultErrorMessage. When Debug.isDebugBuild is
        	 		// true, the message adds a newline, BaseUrl joined to url (for example BaseUrl
        	 		// + "GetFriendRequest"), the unencrypted request JSON, and the error text.
        	 		error(TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty :
        	 			"\n" + BaseUrl + url + " " + requestBody.ToJson() + "\n" + wwwError.error
        	 		), null, wwwError);
        	 	});
				// These entries are appended and then written by saveDebugLog. They include the
				// user ID and the encoded public key next to the error.
				dataContainer.addDebugLog("ERROR!! " + wwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				yield break;
			}

			// ParseResponse receives the endpoint name, the decoded text, a parser that yields
			// GetFriendRequestResponse, and the success and error callbacks; handling of malformed
			// payloads is left to ParseResponse.
			ParseResponse(
				"GetFriendRequest",
				encText,
				json => GetFriendRequestResponse.Parse(json),
				x => {
					success(x);
				},
				error
			);
		}

		/// <summary>
		/// Same flow as GetFriendRequest, also with an empty body; only the endpoint and the
		/// response type differ.
		/// </summary>
		public IEnumerator GetFriendTargetRequest(
			Action<float> reportProgress,
			Action throwIfCancelRequested,
			Action<GetFriendTargetRequestResponse> success,
			RpcoderErrorHandler error = null
		) {
			var url = "GetFriendTargetRequest";
			var requestBody = new JsonData();
			string encText = null;
			ApiWwwError wwwError = null;
			// The endpoint literal here must match both the url local and the name passed to
			// ParseResponse below.
			foreach (var step in this.PostApi("GetFriendTargetRequest", JsonUtil.SerializeWithRC4(requestBody), reportProgress, throwIfCancelRequested, text => encText = text, e => wwwError = e)) {
				yield return step;
			}
			if(error == null) error = ErrorHandler;
			if (dataContainer.EnableVerboseDebugLog) 
			{
				Debug.Log("encText    : " + encText); 
			}
			if (encText != null)
			{
				byte[] byts = Convert.FromBase64String(encText);
				LitJson.CalreTo.RC4Util.Cipher(ref byts, Connecter.shared_key);
				encText = System.Text.Encoding.UTF8.GetString(byts);
			}
			if (dataContainer.EnableVerboseDebugLog) { Debug.Log("text      : " + encText); }

			if(wwwError != null) {
				ThreadUtil.runOnMainThread(delegate {
					Debug.Log("errorText : " + wwwError.error);
        	 		error(TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty :
        	 			"\n" + BaseUrl + url + " " + requestBody.ToJson() + "\n" + wwwError.error
        	 		), null, wwwError);
        	 	});
				dataContainer.addDebugLog("ERROR!! " + wwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				yield break;
			}

			ParseResponse(
				"GetFriendTargetRequest",
				encText,
				json => GetFriendTargetRequestResponse.Parse(json),
				x => {
					success(x);
				},
				error
			);
		}

		/// <summary>
		/// Sends targetId together with answer, which LitJson stores as a JSON boolean, so the
		/// server receives true or false rather than a string.
		/// </summary>
		public IEnumerator AnswerFriendRequest(
			Action<float> reportProgress,
			string targetId,bool answer,
			Action throwIfCancelRequested,
			Action<AnswerFriendRequestResponse> success,
			RpcoderErrorHandler error = null
		) {
			var url = "AnswerFriendRequest";
			var requestBody = new JsonData();
			requestBody["targetId"] = targetId;
			requestBody["answer"] = answer;
			string encText = null;
			ApiWwwError wwwError = null;
			foreach (var step in this.PostApi("AnswerFriendRequest", JsonUtil.SerializeWithRC4(requestBody), reportProgress, throwIfCancelRequested, text => encText = text, e => wwwError = e)) {
				// Steps are passed on unchanged; progress is reported by PostApi through
				// reportProgress, not by this method.
				yield return step;
			}
			if(error == null) error = ErrorHandler;
			if (dataContainer.EnableVerboseDebugLog) 
			{
				Debug.Log("encText    : " + encText); 
			}
			if (encText != null)
			{
				byte[] byts = Convert.FromBase64String(encText);
				LitJson.CalreTo.RC4Util.Cipher(ref byts, Connecter.shared_key);
				encText = System.Text.Encoding.UTF8.GetString(byts);
			}
			if (dataContainer.EnableVerboseDebugLog) { Debug.Log("text      : " + encText); }

			if(wwwError != null) {
				ThreadUtil.runOnMainThread(delegate {
					Debug.Log("errorText : " + wwwError.error);
        	 		// In a debug build, requestBody.ToJson() repeats targetId and answer in plain
        	 		// text, not in the RC4 form that was sent.
        	 		error(TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty :
        	 			"\n" + BaseUrl + url + " " + requestBody.ToJson() + "\n" + wwwError.error
        	 		), null, wwwError);
        	 	});
				dataContainer.addDebugLog("ERROR!! " + wwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				yield break;
			}

			ParseResponse(
				"AnswerFriendRequest",
				encText,
				json => AnswerFriendRequestResponse.Parse(json),
				x => {
					success(x);
				},
				error
			);
		}

		/// <summary>
		/// Sends targetId as its only field, with no answer flag.
		/// </summary>
		public IEnumerator CancelFriendTargetRequest(
			Action<float> reportProgress,
			string targetId,
			Action throwIfCancelRequested,
			Action<CancelFriendTargetRequestResponse> success,
			RpcoderErrorHandler error = null
		) {
			var url = "CancelFriendTargetRequest";
			var requestBody = new JsonData();
			requestBody["targetId"] = targetId;
			string encText = null;
			ApiWwwError wwwError = null;
			foreach (var step in this.PostApi("CancelFriendTargetRequest", JsonUtil.SerializeWithRC4(requestBody), reportProgress, throwIfCancelRequested, text => encText = text, e => wwwError = e)) {
				yield return step;
			}
			if(error == null) error = ErrorHandler;
			if (dataContainer.EnableVerboseDebugLog) 
			{
				Debug.Log("encText    : " + encText); 
			}
			if (encText != null)
			{
				byte[] byts = Convert.FromBase64String(encText);
				LitJson.CalreTo.RC4Util.Cipher(ref byts, Connecter.shared_key);
				encText = System.Text.Encoding.UTF8.GetString(byts);
			}
			if (dataContainer.EnableVerboseDebugLog) { Debug.Log("text      : " + encText); }

			if(wwwError != null) {
				ThreadUtil.runOnMainThread(delegate {
					Debug.Log("errorText : " + wwwError.error);
        	 		error(TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty :
        	 			"\n" + BaseUrl + url + " " + requestBody.ToJson() + "\n" + wwwError.error
        	 		), null, wwwError);
        	 	});
				dataContainer.addDebugLog("ERROR!! " + wwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				yield break;
			}

			ParseResponse(
				"CancelFriendTargetRequest",
				encText,
				json => CancelFriendTargetRequestResponse.Parse(json),
				x => {
					success(x);
				},
				error
			);
		}

		/// <summary>
		/// Posts one message to a set of targets in a single request.
		/// </summary>
		public IEnumerator SendMessage(
			Action<float> reportProgress,
			IEnumerable<string> targetIds,string message,
			Action throwIfCancelRequested,
			Action<SendMessageResponse> success,
			RpcoderErrorHandler error = null
		) {
			var url = "SendMessage";
			var requestBody = new JsonData();
			// targetIds is converted by JsonUtil.GetJson before storing, because the JsonData
			// indexer takes a JsonData value, not an IEnumerable<string>; message goes in as a
			// plain string.
			requestBody["targetIds"] = JsonUtil.GetJson(targetIds);
			requestBody["message"] = message;
			string encText = null;
			ApiWwwError wwwError = null;
			foreach (var step in this.PostApi("SendMessage", JsonUtil.SerializeWithRC4(requestBody), reportProgress, throwIfCancelRequested, text => encText = text, e => wwwError = e)) {
				yield return step;
			}
			if(error == null) error = ErrorHandler;
			if (dataContainer.EnableVerboseDebugLog) 
			{
				Debug.Log("encText    : " + encText); 
			}
			if (encText != null)
			{
				byte[] byts = Convert.FromBase64String(encText);
				LitJson.CalreTo.RC4Util.Cipher(ref byts, Connecter.shared_key);
				encText = System.Text.Encoding.UTF8.GetString(byts);
			}
			if (dataContainer.EnableVerboseDebugLog) { Debug.Log("text      : " + encText); }

			if(wwwError != null) {
				ThreadUtil.runOnMainThread(delegate {
					Debug.Log("errorText : " + wwwError.error);
        	 		error(TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty :
        	 			"\n" + BaseUrl + url + " " + requestBody.ToJson() + "\n" + wwwError.error
        	 		), null, wwwError);
        	 	});
				dataContainer.addDebugLog("ERROR!! " + wwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				yield break;
			}

			ParseResponse(
				"SendMessage",
				encText,
				json => SendMessageResponse.Parse(json),
				x => {
					success(x);
				},
				error
			);
		}

		/// <summary>
		/// Sends only message; no recipient field is included, unlike SendMessage.
		/// </summary>
		public IEnumerator SendMessageToGuildMember(
			Action<float> reportProgress,
			string message,
			Action throwIfCancelRequested,
			Action<SendMessageToGuildMemberResponse> success,
			RpcoderErrorHandler error = null
		) {
			var url = "SendMessageToGuildMember";
			var requestBody = new JsonData();
			requestBody["message"] = message;
			string encText = null;
			ApiWwwError wwwError = null;
			foreach (var step in this.PostApi("SendMessageToGuildMember", JsonUtil.SerializeWithRC4(requestBody), reportProgress, throwIfCancelRequested, text => encText = text, e => wwwError = e)) {
				yield return step;
			}
			if(error == null) error = ErrorHandler;
			if (dataContainer.EnableVerboseDebugLog) 
			{
				Debug.Log("encText    : " + encText); 
			}
			if (encText != null)
			{
				byte[] byts = Convert.FromBase64String(encText);
				LitJson.CalreTo.RC4Util.Cipher(ref byts, Connecter.shared_key);
				encText = System.Text.Encoding.UTF8.GetString(byts);
			}
			if (dataContainer.EnableVerboseDebugLog) { Debug.Log("text      : " + encText); }

			if(wwwError != null) {
				ThreadUtil.runOnMainThread(delegate {
					Debug.Log("errorText : " + wwwError.error);
        	 		error(TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty :
        	 			"\n" + BaseUrl + url + " " + requestBody.ToJson() + "\n" + wwwError.error
        	 		), null, wwwError);
        	 	});
				dataContainer.addDebugLog("ERROR!! " + wwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				yield break;
			}

			ParseResponse(
				"SendMessageToGuildMember",
				encText,
				json => SendMessageToGuildMemberResponse.Parse(json),
				x => {
					success(x);
				},
				error
			);
		}

		/// <summary>
		/// Sends targetId, pageNum and type. pageNum is an int, which LitJson stores as a JSON
		/// number.
		/// </summary>
		public IEnumerator GetMessage(
			Action<float> reportProgress,
			string targetId,int pageNum,string type,
			Action throwIfCancelRequested,
			Action<GetMessageResponse> success,
			RpcoderErrorHandler error = null
		) {
			var url = "GetMessage";
			var requestBody = new JsonData();
			requestBody["targetId"] = targetId;
			requestBody["pageNum"] = pageNum;
			requestBody["type"] = type;
			string encText = null;
			ApiWwwError wwwError = null;
			foreach (var step in this.PostApi("GetMessage", JsonUtil.SerializeWithRC4(requestBody), reportProgress, throwIfCancelRequested, text => encText = text, e => wwwError = e)) {
				yield return step;
			}
			if(error == null) error = ErrorHandler;
			if (dataContainer.EnableVerboseDebugLog) 
			{
				Debug.Log("encText    : " + encText); 
			}
			if (encText != null)
			{
				byte[] byts = Convert.FromBase64String(encText);
				LitJson.CalreTo.RC4Util.Cipher(ref byts, Connecter.shared_key);
				encText = System.Text.Encoding.UTF8.GetString(byts);
			}
			if (dataContainer.EnableVerboseDebugLog) { Debug.Log("text      : " + encText); }

			if(wwwError != null) {
				ThreadUtil.runOnMainThread(delegate {
					Debug.Log("errorText : " + wwwError.error);
        	 		error(TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty :
        	 			"\n" + BaseUrl + url + " " + requestBody.ToJson() + "\n" + wwwError.error
        	 		), null, wwwError);
        	 	});
				dataContainer.addDebugLog("ERROR!! " + wwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				// yield break ends the enumerator, so success is never called for a request that
				// failed in transport.
				yield break;
			}

			ParseResponse(
				"GetMessage",
				encText,
				json => GetMessageResponse.Parse(json),
				x => {
					success(x);
				},
				error
			);
		}

		/// <summary>
		/// Carries messageId plus the same targetId, pageNum and type fields as GetMessage, so the
		/// body is a GetMessage query with one extra key.
		/// </summary>
		public IEnumerator DeleteMessage(
			Action<float> reportProgress,
			string messageId,string targetId,int pageNum,string type,
			Action throwIfCancelRequested,
			Action<DeleteMessageResponse> success,
			RpcoderErrorHandler error = null
		) {
			var url = "DeleteMessage";
			var requestBody = new JsonData();
			requestBody["messageId"] = messageId;
			requestBody["targetId"] = targetId;
			requestBody["pageNum"] = pageNum;
			requestBody["type"] = type;
			string encText = null;
			ApiWwwError wwwError = null;
			foreach (var step in this.PostApi("DeleteMessage", JsonUtil.SerializeWithRC4(requestBody), reportProgress, throwIfCancelRequested, text => encText = text, e => wwwError = e)) {
				yield return step;
			}
			if(error == null) error = ErrorHandler;
			if (dataContainer.EnableVerboseDebugLog) 
			{
				Debug.Log("encText    : " + encText); 
			}
			if (encText != null)
			{
				byte[] byts = Convert.FromBase64String(encText);
				LitJson.CalreTo.RC4Util.Cipher(ref byts, Connecter.shared_key);
				encText = System.Text.Encoding.UTF8.GetString(byts);
			}
			if (dataContainer.EnableVerboseDebugLog) { Debug.Log("text      : " + encText); }

			if(wwwError != null) {
				ThreadUtil.runOnMainThread(delegate {
					Debug.Log("errorText : " + wwwError.error);
        	 		error(TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty :
        	 			"\n" + BaseUrl + url + " " + requestBody.ToJson() + "\n" + wwwError.error
        	 		), null, wwwError);
        	 	});
				dataContainer.addDebugLog("ERROR!! " + wwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				yield break;
			}

			// ParseResponse is called directly from the enumerator, not through runOnMainThread as
			// in the transport-error branch.
			ParseResponse(
				"DeleteMessage",
				encText,
				json => DeleteMessageResponse.Parse(json),
				x => {
					success(x);
				},
				error
			);
		}

		/// <summary>
		/// Sends messageId as its only field.
		/// </summary>
		public IEnumerator ReadMessage(
			Action<float> reportProgress,
			string messageId,
			Action throwIfCancelRequested,
			Action<ReadMessageResponse> success,
			RpcoderErrorHandler error = null
		) {
			var url = "ReadMessage";
			var requestBody = new JsonData();
			requestBody["messageId"] = messageId;
			string encText = null;
			ApiWwwError wwwError = null;
			foreach (var step in this.PostApi("ReadMessage", JsonUtil.SerializeWithRC4(requestBody), reportProgress, throwIfCancelRequested, text => encText = text, e => wwwError = e)) {
				yield return step;
			}
			if(error == null) error = ErrorHandler;
			if (dataContainer.EnableVerboseDebugLog) 
			{
				Debug.Log("encText    : " + encText); 
			}
			if (encText != null)
			{
				byte[] byts = Convert.FromBase64String(encText);
				LitJson.CalreTo.RC4Util.Cipher(ref byts, Connecter.shared_key);
				encText = System.Text.Encoding.UTF8.GetString(byts);
			}
			if (dataContainer.EnableVerboseDebugLog) { Debug.Log("text      : " + encText); }

			if(wwwError != null) {
				ThreadUtil.runOnMainThread(delegate {
					Debug.Log("errorText : " + wwwError.error);
        	 		error(TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty :
        	 			"\n" + BaseUrl + url + " " + requestBody.ToJson() + "\n" + wwwError.error
        	 		), null, wwwError);
        	 	});
				dataContainer.addDebugLog("ERROR!! " + wwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				yield break;
			}

			// The parser lambda only forwards to ReadMessageResponse.Parse. Converting text into a
			// typed response happens there, and the success callback receives its result.
			ParseResponse(
				"ReadMessage",
				encText,
				json => ReadMessageResponse.Parse(json),
				x => {
					success(x);
				},
				error
			);
		}
	
	}
	
}
