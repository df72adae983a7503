/*
 * Sends debug, test, payment, clan-emblem and push-notification requests to the game server, each
 * as a Unity coroutine that must be stepped once per frame until it finishes. Every method takes
 * the same path: build a JSON body around the current user from dataContainer, post it through
 * CreateWWW, and poll until done while reporting upload progress and checking for cancellation. It
 * then reads and disposes the response, and either reports a transport error or hands the text to
 * ParseResponse with a typed parser. A reply is read in one of three forms: plain JSON text,
 * Base64 of zlib-compressed JSON, or Base64 of bytes passed through RC4Util.Cipher with
 * Connecter.shared_key. Request bodies and failures are also written to the dataContainer debug
 * log.
 */
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using Ionic.Zip;
using Ionic.Zlib;
using LitJson;
using LitJson.CalreTo;
using Dana;
using Mixer;

namespace CalreTo.SummonRoad
{
    public partial class Connecter : ConnecterInterface, IResponseRaiser
    {
        /// <summary>
        /// Fetches debug data for the current user. Its reply is Base64 text whose decoded bytes
        /// are zlib-compressed JSON, which is inflated before parsing. reportProgress may be null,
        /// but throwIfCancelRequested is called with no null check, so it must be supplied. A null
        /// error handler falls back to ErrorHandler.
        /// </summary>
        IEnumerator GetDebugData(Action<float> reportProgress, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<GetDebugDataResponse> success)
        {
            // BaseUrl is joined to the path with plain concatenation. For example, a BaseUrl of
            // host/api gives host/api/GetDebugData.
            var uri = string.Concat(this.BaseUrl, "/GetDebugData");
            
            // ---------------------------------------------------------------
            var jo = new JsonData();
            // The body is serialized once, and the same string is both logged and sent.
            jo["user_id"] = dataContainer.UserID;
            var body = jo.ToJson();
            // The body is logged before sending, so the request is recorded even if the call later
            // fails or is cancelled.
            dataContainer.addDebugLog("GetDebugData");
            dataContainer.addDebugLog(body);
            // ---------------------------------------------------------------
            bool isPoolWaitData = false;
            UnityWebRequest www = CreateWWW(uri, body, isPoolWaitData);
            // SendWebRequest only starts the transfer. The loop below yields one frame at a time
            // until isDone becomes true.
            www.SendWebRequest();
            while (!www.isDone)
            {
                if (reportProgress != null)
                {
                    // uploadProgress runs from 0 to 1, so the caller sees the fraction of the body
                    // uploaded, not download progress. A half-sent body reports 0.5.
                    reportProgress(www.uploadProgress);
                }

                // This runs once per frame while waiting. Cancellation works by this delegate
                // throwing, which ends the coroutine here.
                throwIfCancelRequested();

                // Yielding null resumes the coroutine on the next frame, so waiting never blocks a
                // frame.
                yield return null;
            }

            // encText stays null if reading the body throws, and wwwError is set only in that
            // case. Later steps use this pair to pick the error or success branch.
            string encText = null;
            ApiWwwError wwwError = null;
            try
            {
                // Reading the text is the only step inside the try, so an exception here is
                // treated as a transport failure.
                encText = www.downloadHandler.text;
            }
            catch (Exception ex)
            {
                wwwError = new ApiWwwError(www, ex);
            }
            // The request is disposed as soon as its text has been copied out, before any decoding
            // or callbacks run.
            www.Dispose();
            
            // ---------------------------------------------------------------
            byte[] decodedBytes = null;
            // This block is skipped on the error path because encText is still null there.
            if (encText != null) {
                // Base64 packs 3 bytes into 4 characters, so a 4000-character reply yields about
                // 3000 compressed bytes.
                decodedBytes = Convert.FromBase64String(encText);

                // fin holds the compressed bytes, and fout collects the inflated output.
                MemoryStream fin = new MemoryStream(decodedBytes);
                MemoryStream fout = new MemoryStream();
                // The zlib stream inflates whatever is written to it into fout. The final true
                // keeps fout open if the zlib stream is closed, so fout can still be read.
                ZlibStream zs = new ZlibStream(fout, Ionic.Zlib.CompressionMode.Decompress, true);
                // decodedBytes is reused as a 2048000-byte scratch buffer, because the compressed
                // bytes already live inside fin.
                decodedBytes = new byte[2048000];
                // A single Read copies the compressed input into the buffer. cur is the number of
                // bytes actually copied, for example 3000 for a 3000-byte payload, and only that
                // many are written on.
                int cur = fin.Read(decodedBytes, 0, decodedBytes.Length);
                zs.Write(decodedBytes,0,cur);
                // Flush pushes any pending inflated output into fout before ToArray copies it.
                zs.Flush();
                // The inflated bytes are read as UTF-8 and replace encText, so from here on
                // encText holds the JSON text.
                encText = Encoding.UTF8.GetString(fout.ToArray());
            }
            // This drops the reference to the large scratch buffer.
            decodedBytes = null;
            
            // The verbose log here shows text that has already been decoded.
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : " + encText);
            }
            
            // ---------------------------------------------------------------
            if (error == null)
            {
                // A null handler is replaced by the instance's ErrorHandler, so both branches
                // below can call error without a check.
                error = ErrorHandler;
            }
            
            if (wwwError != null)
            {
                // The error callback and its log line are handed to ThreadUtil.runOnMainThread
                // instead of being run directly in the coroutine.
                ThreadUtil.runOnMainThread(() =>
                {
                    Debug.Log("errorText : " + wwwError.error);
                    // A transport failure is always reported as APIResultCode.TIMEOUT. In a
                    // release build the message is DefaultErrorMessage alone. In a debug build it
                    // adds a newline, the URL and request JSON, another newline, and the error
                    // text. The third argument is null and the ApiWwwError is passed last.
                    error(APIResultCode.TIMEOUT, this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + this.BaseUrl + uri + " " + jo.ToJson() + "\n" + wwwError.error), null, wwwError);
                });
                // These log entries are written at once, not inside the queued callback.
                dataContainer.addDebugLog("ERROR!! " + wwwError.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                // saveDebugLog persists the log with the user ID and EncodedPublicKey just added.
                dataContainer.saveDebugLog();
            }
            else
            {
                // ParseResponse receives the endpoint name, the decoded text, a parser that builds
                // GetDebugDataResponse from JSON, and the success and error delegates. success is
                // wrapped in a lambda, so it runs only when ParseResponse calls back.
                ParseResponse<GetDebugDataResponse>("GetDebugData", encText, jsonData => GetDebugDataResponse.Parse(jsonData), x => success(x), error);
            }
        }
        /// <summary>
        /// Public entry that sends a debug edit: an integer edit type and three string values. The
        /// reply is used as plain JSON text, with no Base64, zlib or cipher step.
        /// </summary>
        public IEnumerator EditDebugData (Action<float> reportProgress, int debugEditType, string debugEditValue1, string debugEditValue2, string debugEditValue3, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<EditDebugDataResponse> success)
        {
            var uri = string.Concat(this.BaseUrl, "/EditDebugData");
            
            // ---------------------------------------------------------------
            var jo = new JsonData();
            // user_id is filled from dataContainer.DataName here, not from UserID. The error log
            // below still records UserID.
            jo["user_id"] = dataContainer.DataName;
            jo["debug_edit_type"] = debugEditType;
            // The three value strings are placed into the body unchanged.
            jo["debug_edit_value1"] = debugEditValue1;
            jo["debug_edit_value2"] = debugEditValue2;
            jo["debug_edit_value3"] = debugEditValue3;
            var body = jo.ToJson();
            dataContainer.addDebugLog("EditDebugData");
            dataContainer.addDebugLog(body);
            // ---------------------------------------------------------------
            bool isPoolWaitData = false;
            UnityWebRequest www = CreateWWW(uri, body, isPoolWaitData);
            www.SendWebRequest();
            while (!www.isDone)
            {
                if (reportProgress != null)
                {
                    reportProgress(www.uploadProgress);
                }

                // As in the other calls, this delegate is invoked every frame without a null
                // check.
                throwIfCancelRequested();

                yield return null;
            }

            string encText = null;
            ApiWwwError wwwError = null;
            try
            {
                // On failure encText stays null and wwwError carries the request and the
                // exception.
                encText = www.downloadHandler.text;
            }
            catch (Exception ex)
            {
                wwwError = new ApiWwwError(www, ex);
            }
            www.Dispose();
            
            // Only the raw text is logged, because this call does no decoding.
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : " + encText);
            }
            
            // ---------------------------------------------------------------
            if (error == null)
            {
                // The fallback lets a caller pass null and still get error reporting.
                error = ErrorHandler;
            }
            
            if (wwwError != null)
            {
                ThreadUtil.runOnMainThread(() =>
                {
                    Debug.Log("errorText : " + wwwError.error);
                    // As in the other calls, a debug build appends the URL, the body and the error
                    // text to the message.
                    error(APIResultCode.TIMEOUT, this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + this.BaseUrl + uri + " " + jo.ToJson() + "\n" + wwwError.error), null, wwwError);
                });
                dataContainer.addDebugLog("ERROR!! " + wwwError.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                // encText goes straight to ParseResponse because this call applies no decoding.
                ParseResponse<EditDebugDataResponse>("EditDebugData", encText, jsonData => EditDebugDataResponse.Parse(jsonData), x => success(x), error);
            }
        }
        /// <summary>
        /// Fetches the payment item list for a device type. The reply is Base64 of bytes that
        /// RC4Util.Cipher turns back into JSON using Connecter.shared_key, before parsing.
        /// </summary>
        IEnumerator GetPaymentItemList(Action<float> reportProgress, int deviceType, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<GetPaymentItemListResponse> success)
        {
            var uri = string.Concat(this.BaseUrl, "/GetPaymentItemList");

            // ---------------------------------------------------------------
            var jo = new JsonData();
            jo["user_id"] = dataContainer.UserID;
            // deviceType is sent as an integer under device_type, and its value is not checked
            // here.
            jo["device_type"] = deviceType;
            var body = jo.ToJson();
            dataContainer.addDebugLog("GetPaymentItemList");
            dataContainer.addDebugLog(body);
            // ---------------------------------------------------------------
            bool isPoolWaitData = false;
            UnityWebRequest www = CreateWWW(uri, body, isPoolWaitData);
            www.SendWebRequest();
            while (!www.isDone)
            {
                if (reportProgress != null)
                {
                    reportProgress(www.uploadProgress);
                }

                // Cancellation is checked before yielding, so a cancel request takes effect within
                // one frame.
                throwIfCancelRequested();

                yield return null;
            }
            string encText = null;
            ApiWwwError wwwError = null;
            try
            {
                encText = www.downloadHandler.text;
            }
            catch (Exception ex)
            {
                wwwError = new ApiWwwError(www, ex);
            }
            www.Dispose();
            
            if (dataContainer.EnableVerboseDebugLog)
            {
                // This logs the reply while it is still encoded. A second log after the cipher
                // step shows the readable text.
                Debug.Log("encText    : " + encText);
            }
            
            // ---------------------------------------------------------------
            if (encText != null) {
                // Input that is not valid Base64 makes Convert.FromBase64String throw a
                // FormatException here, outside the try above.
                byte[] decodedBytes = Convert.FromBase64String(encText);
                // The array is passed by ref, so the deciphered bytes are read back from
                // decodedBytes afterwards.
                RC4Util.Cipher(ref decodedBytes, Connecter.shared_key);
                // The result is treated as UTF-8 JSON.
                encText = Encoding.UTF8.GetString(decodedBytes);
            }

            // text holds the deciphered JSON on success and is null on the error path, where it is
            // never parsed.
            string text = encText;
            
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : " + text);
            }
            
            // ---------------------------------------------------------------
            if (error == null)
            {
                error = ErrorHandler;
            }
            
            if (wwwError != null)
            {
                ThreadUtil.runOnMainThread(() =>
                {
                    Debug.Log("errorText : " + wwwError.error);
                    // The body is serialized again here for the debug-build message.
                    error(APIResultCode.TIMEOUT, this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + this.BaseUrl + uri + " " + jo.ToJson() + "\n" + wwwError.error), null, wwwError);
                });
                dataContainer.addDebugLog("ERROR!! " + wwwError.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                // The deciphered text is parsed, not the Base64 form.
                ParseResponse<GetPaymentItemListResponse>("GetPaymentItemList", text, jsonData => GetPaymentItemListResponse.Parse(jsonData), x => success(x), error);
            }
        }

        /// <summary>
        /// Public entry that posts the user ID and product ID to /PaymentIOSAPI and uses the reply
        /// as plain JSON text.
        /// </summary>
        public IEnumerator PaymentIOS (Action<float> reportProgress, string receipt, string productId, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<PaymentIOSResponse> success)
        {
            var uri = string.Concat(this.BaseUrl, "/PaymentIOSAPI");

            // ---------------------------------------------------------------
            var jo = new JsonData();
            jo["user_id"] = dataContainer.UserID;
            // productId is sent as product_id next to user_id.
            jo["product_id"] = productId;
            dataContainer.addDebugLog("PaymentIOSAPI");
            // ToJson is called separately for the log and for the send. Both calls serialize the
            // same jo.
            dataContainer.addDebugLog(jo.ToJson());
            // ---------------------------------------------------------------
            bool isPoolWaitData = false;
            UnityWebRequest www = CreateWWW(uri, jo.ToJson(), isPoolWaitData);
            www.SendWebRequest();
            while (!www.isDone)
            {
                if (reportProgress != null)
                {
                    reportProgress(www.uploadProgress);
                }

                throwIfCancelRequested();

                yield return null;
            }
            string encText = null;
            ApiWwwError wwwError = null;
            try
            {
                encText = www.downloadHandler.text;
            }
            catch (Exception ex)
            {
                wwwError = new ApiWwwError(www, ex);
            }
            // The request is disposed before the error check, so the error callback cannot read it
            // except through the ApiWwwError built earlier.
            www.Dispose();
            
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : " + encText);
            }
            
            // ---------------------------------------------------------------
            if (error == null)
            {
                error = ErrorHandler;
            }
            
            if (wwwError != null)
            {
                ThreadUtil.runOnMainThread(() =>
                {
                    Debug.Log("errorText : " + wwwError.error);
                    error(APIResultCode.TIMEOUT, this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + this.BaseUrl + uri + " " + jo.ToJson() + "\n" + wwwError.error), null, wwwError);
                });
                dataContainer.addDebugLog("ERROR!! " + wwwError.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                // The name passed to ParseResponse is the endpoint path, PaymentIOSAPI, not the
                // method name.
                ParseResponse<PaymentIOSResponse>("PaymentIOSAPI", encText, jsonData => PaymentIOSResponse.Parse(jsonData), x => success(x), error);
            }
        }
        /// <summary>
        /// Posts the current UserID to /CreateDummyUser and parses the plain-text JSON reply into
        /// CreateDummyUserResponse.
        /// </summary>
        IEnumerator CreateDummyUser(Action<float> reportProgress, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<CreateDummyUserResponse> success)
        {
            var uri = string.Concat(this.BaseUrl, "/CreateDummyUser");

            // ---------------------------------------------------------------
            var jo = new JsonData();
            jo["user_id"] = dataContainer.UserID;
            var body = jo.ToJson();
            dataContainer.addDebugLog("CreateDummyUser");
            dataContainer.addDebugLog(body);
            // ---------------------------------------------------------------
            bool isPoolWaitData = false;
            UnityWebRequest www = CreateWWW(uri, body, isPoolWaitData);
            www.SendWebRequest();
            while (!www.isDone)
            {
                if (reportProgress != null)
                {
                    reportProgress(www.uploadProgress);
                }

                throwIfCancelRequested();

                yield return null;
            }
            string encText = null;
            ApiWwwError wwwError = null;
            try
            {
                // The text is read here, before disposal, exactly as in the other calls.
                encText = www.downloadHandler.text;
            }
            catch (Exception ex)
            {
                wwwError = new ApiWwwError(www, ex);
            }
            www.Dispose();
            
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : " + encText);
            }
            
            // ---------------------------------------------------------------
            if (error == null)
            {
                error = ErrorHandler;
            }
            
            if (wwwError != null)
            {
                ThreadUtil.runOnMainThread(() =>
                {
                    Debug.Log("errorText : " + wwwError.error);
                    error(APIResultCode.TIMEOUT, this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + this.BaseUrl + uri + " " + jo.ToJson() + "\n" + wwwError.error), null, wwwError);
                });
                dataContainer.addDebugLog("ERROR!! " + wwwError.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                ParseResponse<CreateDummyUserResponse>("CreateDummyUser", encText, jsonData => CreateDummyUserResponse.Parse(jsonData), x => success(x), error);
            }
        }

        /// <summary>
        /// Posts the current UserID to /AddTestBadgeData and parses the plain-text reply into
        /// AddTestBadgeDataResponse. Only the endpoint and response type differ from
        /// CreateDummyUser.
        /// </summary>
        IEnumerator AddTestBadgeData (Action<float> reportProgress, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<AddTestBadgeDataResponse> success)
        {
            var uri = string.Concat(this.BaseUrl, "/AddTestBadgeData");

            // ---------------------------------------------------------------
            var jo = new JsonData();
            jo["user_id"] = dataContainer.UserID;
            var body = jo.ToJson();
            dataContainer.addDebugLog("AddTestBadgeData");
            dataContainer.addDebugLog(body);
            // ---------------------------------------------------------------
            bool isPoolWaitData = false;
            UnityWebRequest www = CreateWWW(uri, body, isPoolWaitData);
            www.SendWebRequest();
            while (!www.isDone)
            {
                if (reportProgress != null)
                {
                    reportProgress(www.uploadProgress);
                }

                throwIfCancelRequested();

                yield return null;
            }
            string encText = null;
            ApiWwwError wwwError = null;
            try
            {
                // A failed read leaves encText null, and that value is passed nowhere on the error
                // branch.
                encText = www.downloadHandler.text;
            }
            catch (Exception ex)
            {
                wwwError = new ApiWwwError(www, ex);
            }
            www.Dispose();
            
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : " + encText);
            }
            
            // ---------------------------------------------------------------
            if (error == null)
            {
                error = ErrorHandler;
            }
            
            if (wwwError != null)
            {
                ThreadUtil.runOnMainThread(() =>
                {
                    Debug.Log("errorText : " + wwwError.error);
                    error(APIResultCode.TIMEOUT, this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + this.BaseUrl + uri + " " + jo.ToJson() + "\n" + wwwError.error), null, wwwError);
                });
                dataContainer.addDebugLog("ERROR!! " + wwwError.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                ParseResponse<AddTestBadgeDataResponse>("AddTestBadgeData", encText, jsonData => AddTestBadgeDataResponse.Parse(jsonData), x => success(x), error);
            }
        }
        
        /// <summary>
        /// Posts the current UserID to /AddTestData and parses the plain-text reply into
        /// AddTestDataResponse.
        /// </summary>
        IEnumerator AddTestData (Action<float> reportProgress, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<AddTestDataResponse> success)
        {
            var uri = string.Concat(this.BaseUrl, "/AddTestData");

            // ---------------------------------------------------------------
            var jo = new JsonData();
            jo["user_id"] = dataContainer.UserID;
            var body = jo.ToJson();
            dataContainer.addDebugLog("AddTestData");
            dataContainer.addDebugLog(body);
            // ---------------------------------------------------------------
            bool isPoolWaitData = false;
            UnityWebRequest www = CreateWWW(uri, body, isPoolWaitData);
            www.SendWebRequest();
            while (!www.isDone)
            {
                if (reportProgress != null)
                {
                    reportProgress(www.uploadProgress);
                }

                throwIfCancelRequested();

                yield return null;
            }
            string encText = null;
            ApiWwwError wwwError = null;
            try
            {
                // The text read here goes to ParseResponse unchanged.
                encText = www.downloadHandler.text;
            }
            catch (Exception ex)
            {
                wwwError = new ApiWwwError(www, ex);
            }
            www.Dispose();
            
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : " + encText);
            }
            
            // ---------------------------------------------------------------
            if (error == null)
            {
                error = ErrorHandler;
            }
            
            if (wwwError != null)
            {
                ThreadUtil.runOnMainThread(() =>
                {
                    Debug.Log("errorText : " + wwwError.error);
                    error(APIResultCode.TIMEOUT, this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + this.BaseUrl + uri + " " + jo.ToJson() + "\n" + wwwError.error), null, wwwError);
                });
                dataContainer.addDebugLog("ERROR!! " + wwwError.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                ParseResponse<AddTestDataResponse>("AddTestData", encText, jsonData => AddTestDataResponse.Parse(jsonData), x => success(x), error);
            }
        }
        /// <summary>
        /// Posts to /UpdateNewClanEmblem. Like GetPaymentItemList, it deciphers a Base64 reply with
        /// Connecter.shared_key before parsing.
        /// </summary>
        IEnumerator UpdateNewClanEmblem (Action<float> reportProgress, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<UpdateNewClanEmblemResponse> success)
        {
            var uri = string.Concat(this.BaseUrl, "/UpdateNewClanEmblem");

            // ---------------------------------------------------------------
            var jo = new JsonData();
            // As in EditDebugData, user_id comes from DataName rather than UserID.
            jo["user_id"] = dataContainer.DataName;
            var body = jo.ToJson();
            dataContainer.addDebugLog("UpdateNewClanEmblem");
            dataContainer.addDebugLog(body);
            // ---------------------------------------------------------------
            bool isPoolWaitData = false;
            UnityWebRequest www = CreateWWW(uri, body, isPoolWaitData);
            www.SendWebRequest();
            while (!www.isDone)
            {
                if (reportProgress != null)
                {
                    reportProgress(www.uploadProgress);
                }

                throwIfCancelRequested();

                yield return null;
            }
            string encText = null;
            ApiWwwError wwwError = null;
            try
            {
                encText = www.downloadHandler.text;
            }
            catch (Exception ex)
            {
                wwwError = new ApiWwwError(www, ex);
            }
            www.Dispose();
            
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("encText    : " + encText);
            }
            
            // ---------------------------------------------------------------
            if (encText != null) {
                byte[] decodedBytes = Convert.FromBase64String(encText);
                // This is the same by-ref cipher step as in GetPaymentItemList, with the same
                // shared key.
                RC4Util.Cipher(ref decodedBytes, Connecter.shared_key);
                encText = Encoding.UTF8.GetString(decodedBytes);
            }

            string text = encText;
            
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : " + text);
            }
            
            // ---------------------------------------------------------------
            if (error == null)
            {
                error = ErrorHandler;
            }
            
            if (wwwError != null)
            {
                ThreadUtil.runOnMainThread(() =>
                {
                    Debug.Log("errorText : " + wwwError.error);
                    error(APIResultCode.TIMEOUT, this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + this.BaseUrl + uri + " " + jo.ToJson() + "\n" + wwwError.error), null, wwwError);
                });
                dataContainer.addDebugLog("ERROR!! " + wwwError.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                // The deciphered text is parsed into UpdateNewClanEmblemResponse.
                ParseResponse<UpdateNewClanEmblemResponse>("UpdateNewClanEmblem", text, jsonData => UpdateNewClanEmblemResponse.Parse(jsonData), x => success(x), error);
            }
        }
        /// <summary>
        /// Registers a push device by sending objectId and the device type with the user ID. The
        /// Base64 reply is deciphered with Connecter.shared_key before parsing.
        /// </summary>
        IEnumerator RegistPushDevice (Action<float> reportProgress, string objectId, int devicetype, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<RegistPushDeviceResponse> success)
        {
            
            var uri = string.Concat(this.BaseUrl, "/RegistPushDevice");

            // ---------------------------------------------------------------
            var jo = new JsonData();
            jo["user_id"] = dataContainer.UserID;
            // objectId is placed into the body unchanged.
            jo["object_id"] = objectId;
            // The devicetype parameter is sent under the same device_type key that
            // GetPaymentItemList uses.
            jo["device_type"] = devicetype;
            var body = jo.ToJson();
            dataContainer.addDebugLog("RegistPushDevice");
            dataContainer.addDebugLog(body);
            // ---------------------------------------------------------------
            bool isPoolWaitData = false;
            UnityWebRequest www = CreateWWW(uri, body, isPoolWaitData);
            www.SendWebRequest();
            while (!www.isDone)
            {
                if (reportProgress != null)
                {
                    reportProgress(www.uploadProgress);
                }

                throwIfCancelRequested();

                yield return null;
            }
            
            string encText = null;
            ApiWwwError wwwError = null;
            try
            {
                encText = www.downloadHandler.text;
            }
            catch (Exception ex)
            {
                wwwError = new ApiWwwError(www, ex);
            }
            www.Dispose();
            
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("encText    : " + encText);
            }
            
            // ---------------------------------------------------------------
            if (encText != null) {
                byte[] decodedBytes = Convert.FromBase64String(encText);
                // The deciphered bytes come back through the ref argument before UTF-8 decoding.
                RC4Util.Cipher(ref decodedBytes, Connecter.shared_key);
                encText = Encoding.UTF8.GetString(decodedBytes);
            }

            string text = encText;
            
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : " + text);
            }
            
            // ---------------------------------------------------------------
            if (error == null)
            {
                error = ErrorHandler;
            }
            
            if (wwwError != null)
            {
                ThreadUtil.runOnMainThread(() =>
                {
                    Debug.Log("errorText : " + wwwError.error);
                    error(APIResultCode.TIMEOUT, this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + this.BaseUrl + uri + " " + jo.ToJson() + "\n" + wwwError.error), null, wwwError);
                });
                dataContainer.addDebugLog("ERROR!! " + wwwError.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                // RegistPushDeviceResponse is built from the deciphered text.
                ParseResponse<RegistPushDeviceResponse>("RegistPushDevice", text, jsonData => RegistPushDeviceResponse.Parse(jsonData), x => success(x), error);
            }
        }
        /// <summary>
        /// Sends a notification setting: flag and pushType as integers, plus the user ID. The
        /// Base64 reply is deciphered with the shared key before parsing.
        /// </summary>
        IEnumerator SetNotification(Action<float> reportProgress, int flag, int pushType, Action throwIfCancelRequested, RpcoderErrorHandler error, Action<SetNotificationResponse> success)
        {
            var uri = string.Concat(this.BaseUrl, "/SetNotification");

            // ---------------------------------------------------------------
            var jo = new JsonData();
            jo["user_id"] = dataContainer.UserID;
            // flag and push_type are the only fields that vary with the arguments.
            jo["flag"] = flag;
            jo["push_type"] = pushType;
            // dummy_id and object_id are always sent as empty strings for this call.
            jo["dummy_id"] = "";
            jo["object_id"] = "";
            var body = jo.ToJson();
            dataContainer.addDebugLog("SetNotification");
            dataContainer.addDebugLog(body);
            // ---------------------------------------------------------------
            bool isPoolWaitData = false;
            UnityWebRequest www = CreateWWW(uri, body, isPoolWaitData);
            www.SendWebRequest();
            while (!www.isDone)
            {
                if (reportProgress != null)
                {
                    reportProgress(www.uploadProgress);
                }

                throwIfCancelRequested();

                yield return null;
            }
            
            string encText = null;
            ApiWwwError wwwError = null;
            try
            {
                encText = www.downloadHandler.text;
            }
            catch (Exception ex)
            {
                wwwError = new ApiWwwError(www, ex);
            }
            www.Dispose();
            
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("encText    : " + encText);
            }
            
            // ---------------------------------------------------------------
            if (encText != null) {
                byte[] decodedBytes = Convert.FromBase64String(encText);
                // The deciphering is the same as in the other ciphered calls.
                RC4Util.Cipher(ref decodedBytes, Connecter.shared_key);
                encText = Encoding.UTF8.GetString(decodedBytes);
            }

            string text = encText;
            
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : " + text);
            }
            
            // ---------------------------------------------------------------
            if (error == null)
            {
                error = ErrorHandler;
            }
            
            // On a read failure the caller gets the TIMEOUT callback, and the debug log is saved
            // even if that callback is still queued.
            if (wwwError != null)
            {
                ThreadUtil.runOnMainThread(() =>
                {
                    Debug.Log("errorText : " + wwwError.error);
                    error(APIResultCode.TIMEOUT, this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + this.BaseUrl + uri + " " + jo.ToJson() + "\n" + wwwError.error), null, wwwError);
                });
                dataContainer.addDebugLog("ERROR!! " + wwwError.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                // The deciphered text is parsed into SetNotificationResponse.
                ParseResponse<SetNotificationResponse>("SetNotification", text, jsonData => SetNotificationResponse.Parse(jsonData), x => success(x), error);
            }
        }
    }
}
