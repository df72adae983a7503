/*
 * Sends account, download, trophy and clan requests to the server as Unity coroutines, and every
 * method follows the same fixed sequence. It builds a JsonData copy of the request fields and a
 * URL-encoded postData string, encrypts the string with getPostDataEncrypted, and posts it through
 * a coroutine started on ConnectionStarter.current. It then Base64-decodes the reply and runs it
 * through RC4Util.Cipher with shared_key. On a transport error it calls the error handler on the
 * main thread and writes a debug log through dataContainer. Otherwise it waits WAIT_TIME seconds
 * and passes the decrypted text to ParseResponse together with the response type's Parse method
 * and the success callback.
 */
namespace CalreTo.SummonRoad
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Text;

	using UnityEngine;

	using LitJson;
	using LitJson.CalreTo;

	using Debug = UnityEngine.Debug;
	
	public partial class Connecter : ConnecterInterface, IResponseRaiser
	{
		/// <summary>
		/// Requests the first download URL list for the given client version, resource version and
		/// device type. The result reaches the caller only through the success or error callbacks,
		/// never as a return value. The caller must drive the returned IEnumerator as a coroutine:
		/// the request is posted only when enumeration reaches the first yield.
		/// </summary>
		public IEnumerator GetFirstDownloadUrlList (
			Action<float> reportProgress,
			Action throwIfCancelRequested,
			RpcoderErrorHandler error,
			Action<GetFirstDownloadUrlListResponse> success,
			int clientVer,
			int resourceVer,
			int devicetype)
		{
			// Progress is reported only once, as 0, at the start; no later stage of this method
			// reports progress.
			reportProgress(0);

			string path = "/summonroad/master/GetFirstDownloadUrlList";
			LitJson.JsonData jsonData = new JsonData();
			// A null UserID or auth key is sent as the literal "x", not left out, so user_id and
			// app_auth_key are always present. postData below applies the same placeholder rule.
			jsonData ["user_id"] = (dataContainer.UserID == null) ? "x" : dataContainer.UserID.ToString();
			jsonData ["app_auth_key"] = (dataContainer.UserAuthKey == null) ? "x" : dataContainer.UserAuthKey;
			{
				// rev and os always go into jsonData, but postData carries them only in debug
				// builds. This JSON is therefore not a copy of what is sent; it is read only to
				// build the debug-build error message. An RsvNo of 0 becomes "x".
				jsonData ["rev"] = (dataContainer.RsvNo == 0) ? "x" : dataContainer.RsvNo.ToString();
				jsonData ["os"] = UnitConst.OSTypeName;
			}
			jsonData ["random_str"] = random_str;
			// The helper returns the JsonData to use from here on, so its result replaces the
			// local variable.
			jsonData = dataContainer.UserCommonValues.AddUserCommonValutesToDictonary(jsonData);
			{
				// These three ints appear under the same keys in postData below, so the JSON shown
				// in debug error text matches the sent values.
				jsonData["resource_ver"] = resourceVer;
				jsonData["clientver"] = clientVer;
				jsonData["type"] = devicetype;
			}
			// Worked example for a release build with UserID 42, auth key "k", random_str "r",
			// resourceVer 3, clientVer 5 and devicetype 1:
			// "user_id=42&app_auth_key=k&random_str=r", then the common-values string, then
			// "&resource_ver=3&clientver=5&type=1".
			string postData = "user_id=" + ((dataContainer.UserID == null) ? "x" : dataContainer.UserID.ToString());
			postData += "&app_auth_key=" + ((dataContainer.UserAuthKey == null) ? "x" : dataContainer.UserAuthKey);
			if (Debug.isDebugBuild)
			{
				postData += "&rev=" + ((dataContainer.RsvNo == 0) ? "x" : dataContainer.RsvNo.ToString());
				postData += "&os=" + UnitConst.OSTypeName;
			}
			postData += "&random_str=" + random_str;
			// The string returned by AddUserCommonValutesToRequest is concatenated as is, so it
			// lands between random_str and resource_ver with no separator added here.
			postData += dataContainer.UserCommonValues.AddUserCommonValutesToRequest();
			postData += "&resource_ver=" + resourceVer;
			postData += "&clientver=" + clientVer;
			postData += "&type=" + devicetype;
			// Only these encrypted bytes are posted; the plain postData string is never sent.
			byte[] data = getPostDataEncrypted (postData);
			// Cancellation checkpoint after the payload is built and before any network traffic
			// starts.
			throwIfCancelRequested ();

			string encText = null;
			ApiWwwError errorData = null;
			// The yield waits for the started post coroutine to finish, so encText and errorData
			// are read only after post has had the chance to set them through these callbacks.
			yield return ConnectionStarter.current.startCorutine (post (path, data, (text) => {
				encText = text;		
			}, (apiError) => {
				errorData = apiError;
			}));
			if(dataContainer.EnableVerboseDebugLog){
				// With verbose logging on, the raw Base64 reply is logged before decryption and
				// the plain text after it.
				Debug.Log("encText    : " + encText);
			}
			if (encText != null) {
				// The reply is Base64 text. Convert.FromBase64String throws FormatException on
				// malformed input, which would end this coroutine before either callback runs.
				var buffer = Convert.FromBase64String (encText);
				// The bytes are deciphered in place through the ref parameter with the shared key,
				// then decoded as UTF-8.
				LitJson.CalreTo.RC4Util.Cipher (ref buffer, shared_key);
				encText = Encoding.UTF8.GetString (buffer);
			}
			if(dataContainer.EnableVerboseDebugLog){
				Debug.Log("text      : " + encText);
			}

			// text_compressed simply holds the decrypted text (or null) handed to ParseResponse.
			var text_compressed = encText;

			// The fallback is assigned before the lambdas below capture error, so they use the
			// class-level ErrorHandler when the caller passed null.
			if (error == null) {
				error = ErrorHandler;
			}
			
			if (errorData != null) {
				// The error callback is queued to the main thread, while the debug-log writes
				// after it run directly in this coroutine.
				ThreadUtil.runOnMainThread (delegate() {
					Debug.Log ("errorText : " + errorData.error);
					// Every transport error is reported as ErrorType.TIMEOUT. Only debug builds
					// append the full URL, the request JSON and the raw error text to
					// DefaultErrorMessage.
					error.Invoke (ErrorType.TIMEOUT,
					              DefaultErrorMessage + (Debug.isDebugBuild ? ("\n" + BaseUrl + path + " " + jsonData.ToJson () + "\n" + errorData.error) : string.Empty),
					              null, errorData);
				});
				// The log entries are added first and then persisted in one saveDebugLog call.
				dataContainer.addDebugLog("ERROR!! " + errorData.error );
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// The success path waits WAIT_TIME seconds and checks for cancellation again
				// before parsing, so a cancel during the wait stops the response from being
				// delivered.
				yield return new WaitForSeconds (WAIT_TIME);
				throwIfCancelRequested ();

				// If post reported no error, parsing runs even when encText is still null, so
				// ParseResponse can receive null. The generic argument and the Parse lambda must
				// name the same response type.
				yield return ConnectionStarter.current.startCorutine (ParseResponse<GetFirstDownloadUrlListResponse> (path, text_compressed, (jsonData_res) => {
					return GetFirstDownloadUrlListResponse.Parse (jsonData_res);
				}, (x) => {
					success (x);
				}, error));
			}
		}

		/// <summary>
		/// Same request and flow as GetFirstDownloadUrlList, but posted to GetDownloadUrlList and
		/// parsed into GetDownloadUrlListResponse.
		/// </summary>
		public IEnumerator GetDownloadUrlList (
			Action<float> reportProgress,
			Action throwIfCancelRequested,
			RpcoderErrorHandler error,
			Action<GetDownloadUrlListResponse> success,
			int clientVer,
			int resourceVer,
			int devicetype)
		{
			// Progress is reported only as 0, as in the other methods.
			reportProgress(0);
			
			string path = "/summonroad/master/GetDownloadUrlList";
			LitJson.JsonData jsonData = new JsonData();
			jsonData ["user_id"] = (dataContainer.UserID == null) ? "x" : dataContainer.UserID.ToString();
			jsonData ["app_auth_key"] = (dataContainer.UserAuthKey == null) ? "x" : dataContainer.UserAuthKey;
			{
				jsonData ["rev"] = (dataContainer.RsvNo == 0) ? "x" : dataContainer.RsvNo.ToString();
				jsonData ["os"] = UnitConst.OSTypeName;
			}
			jsonData ["random_str"] = random_str;
			jsonData = dataContainer.UserCommonValues.AddUserCommonValutesToDictonary(jsonData);
			{
				jsonData["resource_ver"] = resourceVer;
				jsonData["clientver"] = clientVer;
				jsonData["type"] = devicetype;
			}
			string postData = "user_id=" + ((dataContainer.UserID == null) ? "x" : dataContainer.UserID.ToString());
			postData += "&app_auth_key=" + ((dataContainer.UserAuthKey == null) ? "x" : dataContainer.UserAuthKey);
			// rev and os are sent only in debug builds, although jsonData always holds them.
			if (Debug.isDebugBuild)
			{
				postData += "&rev=" + ((dataContainer.RsvNo == 0) ? "x" : dataContainer.RsvNo.ToString());
				postData += "&os=" + UnitConst.OSTypeName;
			}
			postData += "&random_str=" + random_str;
			postData += dataContainer.UserCommonValues.AddUserCommonValutesToRequest();
			postData += "&resource_ver=" + resourceVer;
			postData += "&clientver=" + clientVer;
			postData += "&type=" + devicetype;
			// The encrypted form of postData is what gets posted.
			byte[] data = getPostDataEncrypted (postData);
			throwIfCancelRequested ();
			
			string encText = null;
			ApiWwwError errorData = null;
			
				// Waits for the post coroutine; the two lambdas capture the reply text or the
				// ApiWwwError into these locals.
				yield return ConnectionStarter.current.startCorutine(post(path, data,
				                           (text) => {encText = text;},
					(apiError) => {errorData = apiError;}
				));

			if(dataContainer.EnableVerboseDebugLog){
				Debug.Log("encText    : " + encText);
			}
			// Base64 decode followed by in-place deciphering with shared_key, skipped when no
			// reply text arrived.
			if (encText != null) {
				var buffer = Convert.FromBase64String (encText);
				LitJson.CalreTo.RC4Util.Cipher (ref buffer, shared_key);
				encText = Encoding.UTF8.GetString (buffer);
			}
			if(dataContainer.EnableVerboseDebugLog){
				Debug.Log("text      : " + encText);
			}

			var text_compressed = encText;

			// Falls back to ErrorHandler before any closure captures error.
			if (error == null) {
				error = ErrorHandler;
			}
			
			// Transport errors go to the error handler on the main thread, labelled TIMEOUT, and
			// the debug log is saved.
			if (errorData != null) {
				ThreadUtil.runOnMainThread(delegate() {
					Debug.Log ("errorText : " + errorData.error);
					error (ErrorType.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n" + BaseUrl + path + " " + jsonData.ToJson () + "\n" + errorData.error) : string.Empty), null, errorData);
				});
				dataContainer.addDebugLog("ERROR!! " + errorData.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// Waits WAIT_TIME seconds and re-checks cancellation before handing the text to
				// ParseResponse.
				yield return new WaitForSeconds (WAIT_TIME);
				throwIfCancelRequested ();
				yield return ConnectionStarter.current.startCorutine (ParseResponse<GetDownloadUrlListResponse> (path, text_compressed, (jsonData_res) => {
					return GetDownloadUrlListResponse.Parse (jsonData_res);
				}, (x) => {
						success (x);
				}, error));
			}
		}

		/// <summary>
		/// Sends the same fields to the same server path as GetDownloadUrlList; the only difference
		/// is that the reply is parsed into GetDownloadUrlListExResponse.
		/// </summary>
		public IEnumerator GetDownloadUrlListEx (
			Action<float> reportProgress,
			Action throwIfCancelRequested,
			RpcoderErrorHandler error,
			Action<GetDownloadUrlListExResponse> success,
			int clientVer,
			int resourceVer,
			int devicetype)
				{
			reportProgress(0);
			
			// The path matches GetDownloadUrlList's exactly, so the server cannot tell the two
			// calls apart; only the client-side parsing differs.
			string path = "/summonroad/master/GetDownloadUrlList";
			LitJson.JsonData jsonData = new JsonData();
			jsonData ["user_id"] = (dataContainer.UserID == null) ? "x" : dataContainer.UserID.ToString();
			jsonData ["app_auth_key"] = (dataContainer.UserAuthKey == null) ? "x" : dataContainer.UserAuthKey;
			{
				jsonData ["rev"] = (dataContainer.RsvNo == 0) ? "x" : dataContainer.RsvNo.ToString();
				jsonData ["os"] = UnitConst.OSTypeName;
			}
			jsonData ["random_str"] = random_str;
			jsonData = dataContainer.UserCommonValues.AddUserCommonValutesToDictonary(jsonData);
			{
				jsonData["resource_ver"] = resourceVer;
				jsonData["clientver"] = clientVer;
				jsonData["type"] = devicetype;
			}
			string postData = "user_id=" + ((dataContainer.UserID == null) ? "x" : dataContainer.UserID.ToString());
			postData += "&app_auth_key=" + ((dataContainer.UserAuthKey == null) ? "x" : dataContainer.UserAuthKey);
			if (Debug.isDebugBuild)
			{
				postData += "&rev=" + ((dataContainer.RsvNo == 0) ? "x" : dataContainer.RsvNo.ToString());
				postData += "&os=" + UnitConst.OSTypeName;
			}
			postData += "&random_str=" + random_str;
			postData += dataContainer.UserCommonValues.AddUserCommonValutesToRequest();
			postData += "&resource_ver=" + resourceVer;
			postData += "&clientver=" + clientVer;
			postData += "&type=" + devicetype;
			// The encrypted payload, not postData itself, is passed to post.
			byte[] data = getPostDataEncrypted (postData);
			throwIfCancelRequested ();
			
			string encText = null;
			ApiWwwError errorData = null;
			
			yield return ConnectionStarter.current.startCorutine(post(path, data,
				                                (text) => {encText = text;},
				(apiError) => {errorData = apiError;}
			));

			if(dataContainer.EnableVerboseDebugLog){
				Debug.Log("encText    : " + encText);
			}
			// Decrypts only when a reply arrived; a null encText stays null.
			if (encText != null) {
				var buffer = Convert.FromBase64String (encText);
				LitJson.CalreTo.RC4Util.Cipher (ref buffer, shared_key);
				encText = Encoding.UTF8.GetString (buffer);
			}
			if(dataContainer.EnableVerboseDebugLog){
				Debug.Log("text      : " + encText);
			}

			var text_compressed = encText;

			if (error == null) {
				error = ErrorHandler;
			}
			
			// Reported as TIMEOUT for any transport error; success is never called on this branch.
			if (errorData != null) {
				ThreadUtil.runOnMainThread(delegate() {
					Debug.Log ("errorText : " + errorData.error);
					error (ErrorType.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n" + BaseUrl + path + " " + jsonData.ToJson () + "\n" + errorData.error) : string.Empty), null, errorData);
				});
				dataContainer.addDebugLog("ERROR!! " + errorData.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				yield return new WaitForSeconds (WAIT_TIME);
				throwIfCancelRequested ();
				
				// Parses the same reply text with GetDownloadUrlListExResponse.Parse instead.
				yield return ConnectionStarter.current.startCorutine (ParseResponse<GetDownloadUrlListExResponse> (path, text_compressed, (jsonData_res) => {
					return GetDownloadUrlListExResponse.Parse (jsonData_res);
				}, (x) => {
					success (x);
				}, error));
			}
		}

		/// <summary>
		/// Requests the account-change ID for the current user. It sends only the common fields:
		/// user_id, app_auth_key, random_str, the common values and, in debug builds, rev and os.
		/// </summary>
		public IEnumerator GetUserChangeId(
			Action<float> reportProgress,
			Action throwIfCancelRequested,
			RpcoderErrorHandler error,
			Action<GetUserChangeIdResponse> success
		)
		{
			// Only an initial progress of 0 is reported.
			reportProgress(0);
			
			string path = "/summonroad/user/change/GetUserChangeId";
			LitJson.JsonData jsonData = new JsonData();
			jsonData ["user_id"] = (dataContainer.UserID == null) ? "x" : dataContainer.UserID.ToString();
			jsonData ["app_auth_key"] = (dataContainer.UserAuthKey == null) ? "x" : dataContainer.UserAuthKey;
			{
				jsonData ["rev"] = (dataContainer.RsvNo == 0) ? "x" : dataContainer.RsvNo.ToString();
				jsonData ["os"] = UnitConst.OSTypeName;
			}
			jsonData ["random_str"] = random_str;
			// Unlike the download URL methods, there are no per-call fields, so the common values
			// end both jsonData and postData.
			jsonData = dataContainer.UserCommonValues.AddUserCommonValutesToDictonary(jsonData);
			string postData = "user_id=" + ((dataContainer.UserID == null) ? "x" : dataContainer.UserID.ToString());
			postData += "&app_auth_key=" + ((dataContainer.UserAuthKey == null) ? "x" : dataContainer.UserAuthKey);
			if (Debug.isDebugBuild)
			{
				postData += "&rev=" + ((dataContainer.RsvNo == 0) ? "x" : dataContainer.RsvNo.ToString());
				postData += "&os=" + UnitConst.OSTypeName;
			}
			postData += "&random_str=" + random_str;
			postData += dataContainer.UserCommonValues.AddUserCommonValutesToRequest();
			// Encrypts the assembled string. The cancellation check follows, so a cancel request
			// made while the fields were being built stops the call before posting.
			byte[] data = getPostDataEncrypted (postData);
			throwIfCancelRequested ();
			
			string encText = null;
			ApiWwwError errorData = null;
			
			yield return ConnectionStarter.current.startCorutine(post(path, data,
				                      (text) => {encText = text;},
				(apiError) => {errorData = apiError;}
			));

			if(dataContainer.EnableVerboseDebugLog){
				Debug.Log("encText    : " + encText);
			}
			// Base64 decode, then in-place deciphering with shared_key, then UTF-8, as in the
			// other methods.
			if (encText != null) {
				var buffer = Convert.FromBase64String (encText);
				LitJson.CalreTo.RC4Util.Cipher (ref buffer, shared_key);
				encText = Encoding.UTF8.GetString (buffer);
			}
			if(dataContainer.EnableVerboseDebugLog){
				Debug.Log("text      : " + encText);
			}

			var text_compressed = encText;

			if (error == null) {
				error = ErrorHandler;
			}
			
			// On a transport error the caller receives TIMEOUT on the main thread, and the UID and
			// public key are written to the saved debug log.
			if (errorData != null) {
				ThreadUtil.runOnMainThread(delegate() {
					Debug.Log ("errorText : " + errorData.error);
					error (ErrorType.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n" + BaseUrl + path + " " + jsonData.ToJson () + "\n" + errorData.error) : string.Empty), null, errorData);
				});
				dataContainer.addDebugLog("ERROR!! " + errorData.error );
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				yield return new WaitForSeconds (WAIT_TIME);
				throwIfCancelRequested ();
				
				// Parses the reply into GetUserChangeIdResponse after the WAIT_TIME delay and the
				// cancellation check.
				yield return ConnectionStarter.current.startCorutine (ParseResponse<GetUserChangeIdResponse> (path, text_compressed, (jsonData_res) => {
					return GetUserChangeIdResponse.Parse (jsonData_res);
				}, (x) => {
					success (x);
				}, error));
			}
		}

		/// <summary>
		/// Performs an account change using a change ID, a password and a device info string. Each
		/// of the three may be null; a null value is sent as "x".
		/// </summary>
		public IEnumerator DoUserChange(
			Action<float> reportProgress,
			Action throwIfCancelRequested,
			RpcoderErrorHandler error,
			Action<DoUserChangeResponse> success,
			string changeId, string pass, string deviceinfo
			)
				{
			// Only 0 is reported as progress.
			reportProgress(0);
			
			string path = "/summonroad/user/change/DoUserChange";
			LitJson.JsonData jsonData = new JsonData();
			jsonData ["user_id"] = (dataContainer.UserID == null) ? "x" : dataContainer.UserID.ToString();
			jsonData ["app_auth_key"] = (dataContainer.UserAuthKey == null) ? "x" : dataContainer.UserAuthKey;
			{
				jsonData ["rev"] = (dataContainer.RsvNo == 0) ? "x" : dataContainer.RsvNo.ToString();
				jsonData ["os"] = UnitConst.OSTypeName;
			}
			jsonData ["random_str"] = random_str;
			{
				// These per-call fields are inserted before the common values here, which is the
				// same order postData uses below.
				jsonData ["change_id"] = (changeId == null) ? "x" : changeId;
				jsonData ["pass"] = (pass == null) ? "x" : pass;
				jsonData ["deviceinfo"] = (deviceinfo == null) ? "x" : deviceinfo;
			}
			jsonData = dataContainer.UserCommonValues.AddUserCommonValutesToDictonary(jsonData);
			string postData = "user_id=" + ((dataContainer.UserID == null) ? "x" : dataContainer.UserID.ToString());
			postData += "&app_auth_key=" + ((dataContainer.UserAuthKey == null) ? "x" : dataContainer.UserAuthKey);
			if (Debug.isDebugBuild)
			{
				postData += "&rev=" + ((dataContainer.RsvNo == 0) ? "x" : dataContainer.RsvNo.ToString());
				postData += "&os=" + UnitConst.OSTypeName;
			}
			postData += "&random_str=" + random_str;
			{
				// Uri.EscapeDataString percent-encodes characters such as "&" and "=", so a
				// password like "a&b" is sent as "a%26b" and cannot split into a second field.
				// jsonData keeps the unescaped text.
				postData += "&change_id=" + ((changeId == null) ? "x" : Uri.EscapeDataString(changeId));
				postData += "&pass=" + ((pass == null) ? "x" : Uri.EscapeDataString(pass));
				postData += "&deviceinfo=" + ((deviceinfo == null) ? "x" : deviceinfo);
			}
			// The common values come after the change fields in this method, whereas the download
			// URL methods put them before their own fields.
			postData += dataContainer.UserCommonValues.AddUserCommonValutesToRequest();
			// The password travels inside the encrypted payload. In debug builds it also appears
			// in plain text inside the JSON of the error message.
			byte[] data = getPostDataEncrypted (postData);
			throwIfCancelRequested ();
			
			string encText = null;
			ApiWwwError errorData = null;
			
			yield return ConnectionStarter.current.startCorutine(post(path, data,
				                      (text) => {encText = text;},
				(apiError) => {errorData = apiError;}
			));

			if(dataContainer.EnableVerboseDebugLog){
				Debug.Log("encText    : " + encText);
			}
			// Decrypts the Base64 reply with shared_key when one arrived.
			if (encText != null) {
				var buffer = Convert.FromBase64String (encText);
				LitJson.CalreTo.RC4Util.Cipher (ref buffer, shared_key);
				encText = Encoding.UTF8.GetString (buffer);
			}
			if(dataContainer.EnableVerboseDebugLog){
				Debug.Log("text      : " + encText);
			}

			var text_compressed = encText;

				// Falls back to ErrorHandler when the caller gave no error callback.
				if (error == null) {
					error = ErrorHandler;
				}
			
				// A transport error is reported as TIMEOUT on the main thread and logged with the
				// UID and public key; success is not called.
				if (errorData != null) {
				ThreadUtil.runOnMainThread(delegate() {
					Debug.Log ("errorText : " + errorData.error);
					error (ErrorType.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n" + BaseUrl + path + " " + jsonData.ToJson () + "\n" + errorData.error) : string.Empty), null, errorData);
				});
				dataContainer.addDebugLog("ERROR!! " + errorData.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				yield return new WaitForSeconds (WAIT_TIME);
				throwIfCancelRequested ();
				
				// After the delay and the cancellation check, the reply is parsed into
				// DoUserChangeResponse and passed to success.
				yield return ConnectionStarter.current.startCorutine (ParseResponse<DoUserChangeResponse> (path, text_compressed, (jsonData_res) => {
					return DoUserChangeResponse.Parse (jsonData_res);
				}, (x) => {
					success (x);
				}, error));
			}
		}

		/// <summary>
		/// Sets the password used for account change. A null pass is sent as "x" rather than
		/// rejected.
		/// </summary>
		public IEnumerator SetUserChangePass(
			Action<float> reportProgress,
			Action throwIfCancelRequested,
			RpcoderErrorHandler error,
			Action<SetUserChangePassResponse> success,
			string pass)
				{
			// Progress is reported only as 0.
			reportProgress(0);
			
			string path = "/summonroad/user/change/SetUserChangePass";
			LitJson.JsonData jsonData = new JsonData();
			jsonData ["user_id"] = (dataContainer.UserID == null) ? "x" : dataContainer.UserID.ToString();
			jsonData ["app_auth_key"] = (dataContainer.UserAuthKey == null) ? "x" : dataContainer.UserAuthKey;
			{
				jsonData ["rev"] = (dataContainer.RsvNo == 0) ? "x" : dataContainer.RsvNo.ToString();
				jsonData ["os"] = UnitConst.OSTypeName;
			}
			jsonData ["random_str"] = random_str;
			{
				// jsonData holds the raw password, which the debug-build error message prints.
				jsonData ["pass"] = (pass == null) ? "x" : pass;
			}
			jsonData = dataContainer.UserCommonValues.AddUserCommonValutesToDictonary(jsonData);
			string postData = "user_id=" + ((dataContainer.UserID == null) ? "x" : dataContainer.UserID.ToString());
			postData += "&app_auth_key=" + ((dataContainer.UserAuthKey == null) ? "x" : dataContainer.UserAuthKey);
			if (Debug.isDebugBuild)
			{
				postData += "&rev=" + ((dataContainer.RsvNo == 0) ? "x" : dataContainer.RsvNo.ToString());
				postData += "&os=" + UnitConst.OSTypeName;
			}
			postData += "&random_str=" + random_str;
			{
				// Percent-encoded with Uri.EscapeDataString so reserved characters in the password
				// stay inside the pass field.
				postData += "&pass=" + ((pass == null) ? "x" : Uri.EscapeDataString(pass));
			}
			postData += dataContainer.UserCommonValues.AddUserCommonValutesToRequest();
			// Encrypts the full form string, including the escaped password.
			byte[] data = getPostDataEncrypted (postData);
			throwIfCancelRequested ();
			
			string encText = null;
			ApiWwwError errorData = null;
			
			yield return ConnectionStarter.current.startCorutine(post(path, data,
				                      (text) => {encText = text;},
				(apiError) => {errorData = apiError;}
			));

			if(dataContainer.EnableVerboseDebugLog){
				Debug.Log("encText    : " + encText);
			}
			// A reply that is not valid Base64 throws here before any callback runs.
			if (encText != null) {
				var buffer = Convert.FromBase64String (encText);
				LitJson.CalreTo.RC4Util.Cipher (ref buffer, shared_key);
				encText = Encoding.UTF8.GetString (buffer);
			}
			if(dataContainer.EnableVerboseDebugLog){
				Debug.Log("text      : " + encText);
			}

			var text_compressed = encText;

			if (error == null) {
				error = ErrorHandler;
			}
			
			// Transport failure path: TIMEOUT on the main thread plus a saved debug log.
			if (errorData != null) {
				ThreadUtil.runOnMainThread(delegate() {
					Debug.Log ("errorText : " + errorData.error);
					error (ErrorType.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n" + BaseUrl + path + " " + jsonData.ToJson () + "\n" + errorData.error) : string.Empty), null, errorData);
				});
				dataContainer.addDebugLog("ERROR!! " + errorData.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				yield return new WaitForSeconds (WAIT_TIME);
				throwIfCancelRequested ();
				
				// Parses the reply into SetUserChangePassResponse after WAIT_TIME and a
				// cancellation check.
				yield return ConnectionStarter.current.startCorutine (ParseResponse<SetUserChangePassResponse> (path, text_compressed, (jsonData_res) => {
					return SetUserChangePassResponse.Parse (jsonData_res);
				}, (x) => {
					success (x);
				}, error));
			}
		}

		/// <summary>
		/// Requests the user's trophy reward with only the common fields and no per-call
		/// parameters.
		/// </summary>
		public IEnumerator GetUserTrophyReward(
			Action<float> reportProgress,
			Action throwIfCancelRequested,
			RpcoderErrorHandler error,
			Action<GetUserTrophyRewardResponse> success)
		{
			// Progress starts and stays at 0 in this method.
			reportProgress(0);
			
			string path = "/summonroad/user/trophy/GetUserTrophyReward";
			LitJson.JsonData jsonData = new JsonData();
			jsonData ["user_id"] = (dataContainer.UserID == null) ? "x" : dataContainer.UserID.ToString();
			jsonData ["app_auth_key"] = (dataContainer.UserAuthKey == null) ? "x" : dataContainer.UserAuthKey;
			{
				jsonData ["rev"] = (dataContainer.RsvNo == 0) ? "x" : dataContainer.RsvNo.ToString();
				jsonData ["os"] = UnitConst.OSTypeName;
			}
			jsonData ["random_str"] = random_str;
			jsonData = dataContainer.UserCommonValues.AddUserCommonValutesToDictonary(jsonData);
			string postData = "user_id=" + ((dataContainer.UserID == null) ? "x" : dataContainer.UserID.ToString());
			postData += "&app_auth_key=" + ((dataContainer.UserAuthKey == null) ? "x" : dataContainer.UserAuthKey);
			if (Debug.isDebugBuild)
			{
				postData += "&rev=" + ((dataContainer.RsvNo == 0) ? "x" : dataContainer.RsvNo.ToString());
				postData += "&os=" + UnitConst.OSTypeName;
			}
			postData += "&random_str=" + random_str;
			postData += dataContainer.UserCommonValues.AddUserCommonValutesToRequest();
			// Only the encrypted bytes are sent.
			byte[] data = getPostDataEncrypted (postData);
			throwIfCancelRequested ();
			
			string encText = null;
			ApiWwwError errorData = null;
			// The yield waits until the post coroutine has finished and filled encText or
			// errorData.
			yield return ConnectionStarter.current.startCorutine(post(path, data,
				                      (text) => {encText = text;},
				(apiError) => {errorData = apiError;}
			));

			if(dataContainer.EnableVerboseDebugLog){
				Debug.Log("encText    : " + encText);
			}
			// Deciphers the Base64 reply in place with shared_key.
			if (encText != null) {
				var buffer = Convert.FromBase64String (encText);
				LitJson.CalreTo.RC4Util.Cipher (ref buffer, shared_key);
				encText = Encoding.UTF8.GetString (buffer);
			}
			if(dataContainer.EnableVerboseDebugLog){
				Debug.Log("text      : " + encText);
			}

			var text_compressed = encText;

			if (error == null) {
				error = ErrorHandler;
			}
			
			// Any transport error becomes TIMEOUT; the request JSON appears in the message only in
			// debug builds.
			if (errorData != null) {
				ThreadUtil.runOnMainThread(delegate() {
					Debug.Log ("errorText : " + errorData.error);
					error (ErrorType.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n" + BaseUrl + path + " " + jsonData.ToJson () + "\n" + errorData.error) : string.Empty), null, errorData);
				});
				dataContainer.addDebugLog("ERROR!! " + errorData.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				yield return new WaitForSeconds (WAIT_TIME);
				throwIfCancelRequested ();
				
				// After the wait and cancellation check, the reply is parsed into
				// GetUserTrophyRewardResponse.
				yield return ConnectionStarter.current.startCorutine (ParseResponse<GetUserTrophyRewardResponse> (path, text_compressed, (jsonData_res) => {
					return GetUserTrophyRewardResponse.Parse (jsonData_res);
				}, (x) => {
					success (x);
				}, error));
			}
		}

		/// <summary>
		/// Creates a clan from a name, summary, style ID and member limit. A null name or summary
		/// becomes "x"; the two ints are sent as given, with no range check here.
		/// </summary>
		public IEnumerator CreateClan(
			Action<float> reportProgress,
			Action throwIfCancelRequested,
			RpcoderErrorHandler error,
			Action<CreateClanResponse> success,
			string name, string summary, int styleId, int limit
			)
				{
			// Only the starting progress of 0 is reported.
			reportProgress(0);
			
			string path = "/summonroad/clan/CreateClan";
			LitJson.JsonData jsonData = new JsonData();
			jsonData ["user_id"] = (dataContainer.UserID == null) ? "x" : dataContainer.UserID.ToString();
			jsonData ["app_auth_key"] = (dataContainer.UserAuthKey == null) ? "x" : dataContainer.UserAuthKey;
			{
				jsonData ["rev"] = (dataContainer.RsvNo == 0) ? "x" : dataContainer.RsvNo.ToString();
				jsonData ["os"] = UnitConst.OSTypeName;
			}
			jsonData ["random_str"] = random_str;
			{
				// The strings are stored unescaped in jsonData, while postData escapes them below.
				jsonData ["name"] = (name == null) ? "x" : name;
				jsonData ["summary"] = (summary == null) ? "x" : summary;
				// The JSON key keeps the camel-case spelling "styleId", which matches the form
				// field name used below.
				jsonData ["styleId"] = styleId;
				jsonData ["limit"] = limit;
			}
			jsonData = dataContainer.UserCommonValues.AddUserCommonValutesToDictonary(jsonData);
			string postData = "user_id=" + ((dataContainer.UserID == null) ? "x" : dataContainer.UserID.ToString());
			postData += "&app_auth_key=" + ((dataContainer.UserAuthKey == null) ? "x" : dataContainer.UserAuthKey);
			if (Debug.isDebugBuild)
			{
				postData += "&rev=" + ((dataContainer.RsvNo == 0) ? "x" : dataContainer.RsvNo.ToString());
				postData += "&os=" + UnitConst.OSTypeName;
			}
			postData += "&random_str=" + random_str;
			{
				// Worked example: a name of "A B" is sent as "name=A%20B", because
				// EscapeDataString encodes the space.
				postData += "&name=" + ((name == null) ? "x" : Uri.EscapeDataString(name));
				postData += "&summary=" + ((summary == null) ? "x" : Uri.EscapeDataString(summary));
				// The ints are appended in their default string form, for example a limit of 30
				// gives "&limit=30".
				postData += "&styleId=" + styleId;
				postData += "&limit=" + limit;
			}
			postData += dataContainer.UserCommonValues.AddUserCommonValutesToRequest();
			// The clan fields and common values are encrypted together as one payload.
			byte[] data = getPostDataEncrypted (postData);
			throwIfCancelRequested ();
			
			string encText = null;
			ApiWwwError errorData = null;
			
			yield return ConnectionStarter.current.startCorutine(post(path, data,
				                      (text) => {encText = text;},
				(apiError) => {errorData = apiError;}
			));

			if(dataContainer.EnableVerboseDebugLog){
				Debug.Log("encText    : " + encText);
			}
			// Decrypts the reply only when one arrived.
			if (encText != null) {
				var buffer = Convert.FromBase64String (encText);
				LitJson.CalreTo.RC4Util.Cipher (ref buffer, shared_key);
				encText = Encoding.UTF8.GetString (buffer);
			}
			if(dataContainer.EnableVerboseDebugLog){
				Debug.Log("text      : " + encText);
			}

			var text_compressed = encText;

			if (error == null) {
				error = ErrorHandler;
			}
			
			// On a transport error the clan request is reported as TIMEOUT on the main thread and
			// logged.
			if (errorData != null) {
				ThreadUtil.runOnMainThread(delegate() {
					Debug.Log ("errorText : " + errorData.error);
					error (ErrorType.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n" + BaseUrl + path + " " + jsonData.ToJson () + "\n" + errorData.error) : string.Empty), null, errorData);
				});
				dataContainer.addDebugLog("ERROR!! " + errorData.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				yield return new WaitForSeconds (WAIT_TIME);
				throwIfCancelRequested ();
				
				// After the WAIT_TIME delay and the cancellation check, the reply is parsed into
				// CreateClanResponse.
				yield return ConnectionStarter.current.startCorutine (ParseResponse<CreateClanResponse> (path, text_compressed, (jsonData_res) => {
					return CreateClanResponse.Parse (jsonData_res);
				}, (x) => {
					success (x);
				}, error));
			}
		}

		/// <summary>
		/// Fetches clan information for the current user, sending only the common fields.
		/// </summary>
		public IEnumerator GetClan(
			Action<float> reportProgress,
			Action throwIfCancelRequested,
			RpcoderErrorHandler error,
			Action<GetClanResponse> success
			)
				{
			// Progress is reported only once, as 0.
			reportProgress(0);
			
			string path = "/summonroad/clan/GetClan";
			LitJson.JsonData jsonData = new JsonData();
			jsonData ["user_id"] = (dataContainer.UserID == null) ? "x" : dataContainer.UserID.ToString();
			jsonData ["app_auth_key"] = (dataContainer.UserAuthKey == null) ? "x" : dataContainer.UserAuthKey;
			{
				jsonData ["rev"] = (dataContainer.RsvNo == 0) ? "x" : dataContainer.RsvNo.ToString();
				jsonData ["os"] = UnitConst.OSTypeName;
			}
			jsonData ["random_str"] = random_str;
			jsonData = dataContainer.UserCommonValues.AddUserCommonValutesToDictonary(jsonData);
			string postData = "user_id=" + ((dataContainer.UserID == null) ? "x" : dataContainer.UserID.ToString());
			postData += "&app_auth_key=" + ((dataContainer.UserAuthKey == null) ? "x" : dataContainer.UserAuthKey);
			if (Debug.isDebugBuild)
			{
				postData += "&rev=" + ((dataContainer.RsvNo == 0) ? "x" : dataContainer.RsvNo.ToString());
				postData += "&os=" + UnitConst.OSTypeName;
			}
			postData += "&random_str=" + random_str;
			postData += dataContainer.UserCommonValues.AddUserCommonValutesToRequest();
			// Encrypts the common-field string before posting.
			byte[] data = getPostDataEncrypted (postData);
			throwIfCancelRequested ();
			
			string encText = null;
			ApiWwwError errorData = null;
			
			yield return ConnectionStarter.current.startCorutine(post(path, data,
				                              (text) => {encText = text;},
				(apiError) => {errorData = apiError;}
			));

			if(dataContainer.EnableVerboseDebugLog){
				Debug.Log("encText    : " + encText);
			}
			// Base64 decode and in-place deciphering with shared_key.
			if (encText != null) {
				var buffer = Convert.FromBase64String (encText);
				LitJson.CalreTo.RC4Util.Cipher (ref buffer, shared_key);
				encText = Encoding.UTF8.GetString (buffer);
			}
			if(dataContainer.EnableVerboseDebugLog){
				Debug.Log("text      : " + encText);
			}

			var text_compressed = encText;

			if (error == null) {
				error = ErrorHandler;
			}
			
			// A transport error is delivered as TIMEOUT on the main thread, and the debug log with
			// the UID and public key is saved.
			if (errorData != null) {
				ThreadUtil.runOnMainThread(delegate() {
					Debug.Log ("errorText : " + errorData.error);
					error (ErrorType.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n" + BaseUrl + path + " " + jsonData.ToJson () + "\n" + errorData.error) : string.Empty), null, errorData);
				});
				dataContainer.addDebugLog("ERROR!! " + errorData.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				yield return new WaitForSeconds (WAIT_TIME);
				throwIfCancelRequested ();
				
				// The last step parses the reply into GetClanResponse and forwards it to success;
				// parse failures go to the same error handler.
				yield return ConnectionStarter.current.startCorutine (ParseResponse<GetClanResponse> (path, text_compressed, (jsonData_res) => {
					return GetClanResponse.Parse (jsonData_res);
				}, (x) => {
					success (x);
				}, error));
			}
		}
	}
}
