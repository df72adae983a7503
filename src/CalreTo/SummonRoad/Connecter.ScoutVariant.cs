/*
 * Sends game-server requests for recruiting, scouting, clan membership and clan score updates, one
 * coroutine method per endpoint, all nine built the same way. Each method packs its arguments into
 * a LitJson JsonData object and hands it to SendRequest, re-yielding every step so the caller's
 * coroutine advances with the request. Two closure variables, encText and wwwError, are filled by
 * SendRequest through setter lambdas and read by a final completion lambda. That lambda
 * Base64-decodes the response text, runs RC4Util.Cipher over it with shared_key and reads the
 * result as UTF-8. It then either reports a transport error or hands the text to ParseResponse
 * together with an endpoint-specific Parse function.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Ionic.Zip;

using LitJson;
using LitJson.CalreTo;

using UnityEngine;

namespace CalreTo.SummonRoad
{
    public partial class Connecter : ConnecterInterface, IResponseRaiser
    {

        #region アンサー後スカウト結果

        /// <summary>
        /// Yields whatever SendRequest yields; results never come back as a return value, only
        /// through success or error, so callers must run this as a coroutine or enumerate it to the
        /// end. reportProgress and throwIfCancelRequested are passed to SendRequest unchanged and
        /// may stay null.
        /// </summary>
        public IEnumerator AnswerRecruit(string clanId, int answer, System.Action<AnswerRecruitResponse> success, System.Action<float> reportProgress = null, System.Action throwIfCancelRequested = null, RpcoderErrorHandler error = null)
        {
            // Holds only the endpoint name. It goes to SendRequest and ParseResponse, and on debug
            // builds it is appended to BaseUrl in the error message, so it must keep matching the
            // server endpoint.
            string url = "AnswerRecruit";
            var jsonData = new JsonData();

            {
                // With clanId "c1" and answer 1 the body becomes {"clanId":"c1","answer":1},
                // because LitJson keeps the keys in the order they are assigned.
                jsonData["clanId"] = clanId;
                jsonData["answer"] = answer;
            }

            // Logs the plain request body before anything is sent, so it shows what the server
            // should receive.
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("AnswerRecruit json : " + jsonData.ToJson());
            }

            // Both locals start as null and are written only by the setter lambdas given to
            // SendRequest, so the completion lambda sees whatever SendRequest reported before
            // calling it.
            string encText = null;
            ApiWwwError wwwError = null;

            // Arguments go in this order: endpoint, body, progress and cancel callbacks, a setter
            // for the response text, a setter for the transport error, and the completion lambda
            // that decodes and dispatches the result.
            foreach (var current in SendRequest(url, jsonData, reportProgress, throwIfCancelRequested, x => encText = x, x => wwwError = x, () =>
            {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + encText);
                }
                // When no response text was set, encText stays null and, if there is also no
                // transport error, null is what reaches ParseResponse.
                if (encText != null)
                {
                    // The response is expected as Base64; text that is not valid Base64 makes
                    // Convert.FromBase64String throw FormatException before an error handler is
                    // even chosen.
                    var bytes = Convert.FromBase64String(encText);
                    // The ref parameter lets Cipher transform the byte array in place with
                    // shared_key, so the UTF-8 decode on the next line reads the transformed
                    // bytes.
                    RC4Util.Cipher(ref bytes, shared_key);
                    encText = System.Text.Encoding.UTF8.GetString(bytes);
                }
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + encText);
                }

                // Rebinding the captured parameter here makes the default ErrorHandler apply to
                // both the transport-error branch and ParseResponse below.
                if (error == null)
                {
                    error = ErrorHandler;
                }

                // A transport error takes priority: even if response text was decoded above, it is
                // dropped and only the error callback runs.
                if (wwwError != null)
                {
                    // The handler runs inside runOnMainThread, while the debug-log lines after
                    // this block run on the current thread and do not wait for it.
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + wwwError.error);
                        // Always reports the TIMEOUT code, whatever the transport error was. On a
                        // release build the message is DefaultErrorMessage alone. On a debug build
                        // it is DefaultErrorMessage, a newline, BaseUrl + "AnswerRecruit", a
                        // space, the request JSON, a newline and wwwError.error. The third
                        // argument is null and the raw wwwError goes fourth.
                        error(TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + BaseUrl + url + " " + jsonData.ToJson() + "\n" + wwwError.error), null, wwwError);
                    });
                    // Four entries are appended in a fixed order (error text, user id, encoded
                    // public key) and then saveDebugLog persists them; this happens for every
                    // transport error, whether or not verbose logging is on.
                    dataContainer.addDebugLog("ERROR!! " + wwwError.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // ParseResponse gets the endpoint name, the decoded text, a function that
                    // turns JSON into AnswerRecruitResponse, and success wrapped in a lambda.
                    // success is not checked for null here.
                    ParseResponse(url, encText, json => AnswerRecruitResponse.Parse(json), x => success(x), error);
                }
            }))
            {
                // Re-yielding each element passes SendRequest's waits up to the caller's coroutine
                // runner one by one.
                yield return current;
            }
        }
        #endregion

        #region ユーザー検索

        /// <summary>
        /// Works like AnswerRecruit, but the body carries only the integer plan and the result
        /// arrives as AddScoutUserResponse.
        /// </summary>
        public IEnumerator AddScoutUser(int plan, System.Action<AddScoutUserResponse> success, System.Action<float> reportProgress = null, System.Action throwIfCancelRequested = null, RpcoderErrorHandler error = null)
        {
            string url = "AddScoutUser";
            var jsonData = new JsonData();

            {
                // An int is stored as a JSON number, so plan 2 gives the body {"plan":2}.
                jsonData["plan"] = plan;
            }

            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("AddScoutUser json : " + jsonData.ToJson());
            }

            string encText = null;
            ApiWwwError wwwError = null;

            // The completion lambda captures this call's own encText, wwwError, jsonData and
            // error, so calls running at the same time do not share response state.
            foreach (var current in SendRequest(url, jsonData, reportProgress, throwIfCancelRequested, x => encText = x, x => wwwError = x, () =>
            {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + encText);
                }
                // Decoding runs whenever text was set, before the transport error is checked.
                if (encText != null)
                {
                    var bytes = Convert.FromBase64String(encText);
                    RC4Util.Cipher(ref bytes, shared_key);
                    encText = System.Text.Encoding.UTF8.GetString(bytes);
                }
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + encText);
                }

                if (error == null)
                {
                    error = ErrorHandler;
                }

                if (wwwError != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + wwwError.error);
                        // The request JSON is built again with ToJson here, and only when the
                        // debug-build branch of the conditional is taken.
                        error(TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + BaseUrl + url + " " + jsonData.ToJson() + "\n" + wwwError.error), null, wwwError);
                    });
                    dataContainer.addDebugLog("ERROR!! " + wwwError.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // The parse function runs inside ParseResponse, so how a body that cannot be
                    // parsed is reported is decided there and not in this method.
                    ParseResponse(url, encText, json => AddScoutUserResponse.Parse(json), x => success(x), error);
                }
            }))
            {
                // Stopping the enumeration early means the completion lambda may never run, and
                // then neither success nor error is called.
                yield return current;
            }
        }
        #endregion

        #region スカウト対象一覧

        /// <summary>
        /// Sends the same single-field body shape as AddScoutUser, {"plan":n}, to a different
        /// endpoint and delivers GetScoutUserListResponse.
        /// </summary>
        public IEnumerator GetScoutUserList(int plan, System.Action<GetScoutUserListResponse> success, System.Action<float> reportProgress = null, System.Action throwIfCancelRequested = null, RpcoderErrorHandler error = null)
        {
            string url = "GetScoutUserList";
            var jsonData = new JsonData();

            {
                jsonData["plan"] = plan;
            }

            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("GetScoutUserList json : " + jsonData.ToJson());
            }

            string encText = null;
            ApiWwwError wwwError = null;

            // SendRequest is consumed with foreach, so anything that makes it end its sequence
            // also ends this coroutine.
            foreach (var current in SendRequest(url, jsonData, reportProgress, throwIfCancelRequested, x => encText = x, x => wwwError = x, () =>
            {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + encText);
                }
                if (encText != null)
                {
                    var bytes = Convert.FromBase64String(encText);
                    RC4Util.Cipher(ref bytes, shared_key);
                    encText = System.Text.Encoding.UTF8.GetString(bytes);
                }
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + encText);
                }

                if (error == null)
                {
                    error = ErrorHandler;
                }

                if (wwwError != null)
                {
                    // Dispatching to the main thread lets the error handler touch Unity objects
                    // even if the completion lambda was invoked on another thread.
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + wwwError.error);
                        error(TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + BaseUrl + url + " " + jsonData.ToJson() + "\n" + wwwError.error), null, wwwError);
                    });
                    dataContainer.addDebugLog("ERROR!! " + wwwError.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // Only this branch can call success; after a transport error success is
                    // skipped entirely.
                    ParseResponse(url, encText, json => GetScoutUserListResponse.Parse(json), x => success(x), error);
                }
            }))
            {
                yield return current;
            }
        }
        #endregion

        #region スカウト対象候補リストにユーザーを追加

        /// <summary>
        /// Takes a user id string instead of an int plan; a null targetUserId is stored as-is in
        /// the body and not rejected here.
        /// </summary>
        public IEnumerator DoScoutUser(string targetUserId, System.Action<DoScoutUserResponse> success, System.Action<float> reportProgress = null, System.Action throwIfCancelRequested = null, RpcoderErrorHandler error = null)
        {
            string url = "DoScoutUser";
            var jsonData = new JsonData();

            {
                // For targetUserId "u9" the body is {"targetUserId":"u9"}.
                jsonData["targetUserId"] = targetUserId;
            }

            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("DoScoutUser json : " + jsonData.ToJson());
            }

            string encText = null;
            ApiWwwError wwwError = null;

            foreach (var current in SendRequest(url, jsonData, reportProgress, throwIfCancelRequested, x => encText = x, x => wwwError = x, () =>
            {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + encText);
                }
                if (encText != null)
                {
                    var bytes = Convert.FromBase64String(encText);
                    RC4Util.Cipher(ref bytes, shared_key);
                    encText = System.Text.Encoding.UTF8.GetString(bytes);
                }
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + encText);
                }

                if (error == null)
                {
                    error = ErrorHandler;
                }

                if (wwwError != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + wwwError.error);
                        // The error callback gets the captured jsonData, so the debug message
                        // shows exactly the body that was sent.
                        error(TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + BaseUrl + url + " " + jsonData.ToJson() + "\n" + wwwError.error), null, wwwError);
                    });
                    dataContainer.addDebugLog("ERROR!! " + wwwError.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // Delivers DoScoutUserResponse through the same ParseResponse path as the
                    // other endpoints.
                    ParseResponse(url, encText, json => DoScoutUserResponse.Parse(json), x => success(x), error);
                }
            }))
            {
                yield return current;
            }
        }
        #endregion

        #region スカウト団候補一覧

        /// <summary>
        /// The only method here without request arguments; apart from that it follows the same
        /// send, decode and dispatch sequence.
        /// </summary>
        public IEnumerator GetScoutClanList(System.Action<GetScoutClanListResponse> success, System.Action<float> reportProgress = null, System.Action throwIfCancelRequested = null, RpcoderErrorHandler error = null)
        {
            string url = "GetScoutClanList";
            // No fields are ever added, so the empty JsonData is what gets logged, sent and quoted
            // in debug error messages.
            var jsonData = new JsonData();

            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("GetScoutClanList json : " + jsonData.ToJson());
            }

            string encText = null;
            ApiWwwError wwwError = null;

            foreach (var current in SendRequest(url, jsonData, reportProgress, throwIfCancelRequested, x => encText = x, x => wwwError = x, () =>
            {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + encText);
                }
                // The decode steps are the same even though the request carries no fields; the
                // response is still expected to be Base64 text.
                if (encText != null)
                {
                    var bytes = Convert.FromBase64String(encText);
                    RC4Util.Cipher(ref bytes, shared_key);
                    encText = System.Text.Encoding.UTF8.GetString(bytes);
                }
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + encText);
                }

                if (error == null)
                {
                    error = ErrorHandler;
                }

                if (wwwError != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + wwwError.error);
                        error(TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + BaseUrl + url + " " + jsonData.ToJson() + "\n" + wwwError.error), null, wwwError);
                    });
                    dataContainer.addDebugLog("ERROR!! " + wwwError.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // Delivers GetScoutClanListResponse; the request body plays no part in
                    // parsing.
                    ParseResponse(url, encText, json => GetScoutClanListResponse.Parse(json), x => success(x), error);
                }
            }))
            {
                yield return current;
            }
        }
        #endregion

        #region スカウトに対する返答

        /// <summary>
        /// Takes the same arguments as AnswerRecruit, clanId and an int answer, and posts them to
        /// the AnswerScout endpoint.
        /// </summary>
        public IEnumerator AnswerScout(string clanId, int answer, System.Action<AnswerScoutResponse> success, System.Action<float> reportProgress = null, System.Action throwIfCancelRequested = null, RpcoderErrorHandler error = null)
        {
            string url = "AnswerScout";
            var jsonData = new JsonData();

            {
                jsonData["clanId"] = clanId;
                // answer is sent as a plain number, so with clanId "c1" and answer 0 the body is
                // {"clanId":"c1","answer":0}.
                jsonData["answer"] = answer;
            }

            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("AnswerScout json : " + jsonData.ToJson());
            }

            string encText = null;
            ApiWwwError wwwError = null;

            foreach (var current in SendRequest(url, jsonData, reportProgress, throwIfCancelRequested, x => encText = x, x => wwwError = x, () =>
            {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + encText);
                }
                if (encText != null)
                {
                    var bytes = Convert.FromBase64String(encText);
                    RC4Util.Cipher(ref bytes, shared_key);
                    encText = System.Text.Encoding.UTF8.GetString(bytes);
                }
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + encText);
                }

                if (error == null)
                {
                    error = ErrorHandler;
                }

                if (wwwError != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + wwwError.error);
                        error(TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + BaseUrl + url + " " + jsonData.ToJson() + "\n" + wwwError.error), null, wwwError);
                    });
                    // These log calls run whether or not the handler passed in was null, because
                    // they come after the handler is chosen and sit outside the main-thread
                    // dispatch.
                    dataContainer.addDebugLog("ERROR!! " + wwwError.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // Delivers AnswerScoutResponse.
                    ParseResponse(url, encText, json => AnswerScoutResponse.Parse(json), x => success(x), error);
                }
            }))
            {
                yield return current;
            }
        }
        #endregion

        #region メンバーを除名

        /// <summary>
        /// Sends a target user id together with an int forceFlag; the value of forceFlag is passed
        /// through unchanged and is interpreted only by the server.
        /// </summary>
        public IEnumerator RemoveClanMember(string targetUserId, int forceFlag, System.Action<RemoveClanMemberResponse> success, System.Action<float> reportProgress = null, System.Action throwIfCancelRequested = null, RpcoderErrorHandler error = null)
        {
            string url = "RemoveClanMember";
            var jsonData = new JsonData();

            {
                jsonData["targetUserId"] = targetUserId;
                // With targetUserId "u9" and forceFlag 1 the body is
                // {"targetUserId":"u9","forceFlag":1}.
                jsonData["forceFlag"] = forceFlag;
            }

            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("RemoveClanMember json : " + jsonData.ToJson());
            }

            string encText = null;
            ApiWwwError wwwError = null;

            foreach (var current in SendRequest(url, jsonData, reportProgress, throwIfCancelRequested, x => encText = x, x => wwwError = x, () =>
            {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + encText);
                }
                if (encText != null)
                {
                    var bytes = Convert.FromBase64String(encText);
                    RC4Util.Cipher(ref bytes, shared_key);
                    encText = System.Text.Encoding.UTF8.GetString(bytes);
                }
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + encText);
                }

                if (error == null)
                {
                    error = ErrorHandler;
                }

                if (wwwError != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + wwwError.error);
                        error(TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + BaseUrl + url + " " + jsonData.ToJson() + "\n" + wwwError.error), null, wwwError);
                    });
                    dataContainer.addDebugLog("ERROR!! " + wwwError.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // Delivers RemoveClanMemberResponse.
                    ParseResponse(url, encText, json => RemoveClanMemberResponse.Parse(json), x => success(x), error);
                }
            }))
            {
                yield return current;
            }
        }
        #endregion

        #region 団のCP加算

        /// <summary>
        /// Sends a clan id and an int addCp; the value is passed unchanged, so negative numbers and
        /// zero reach the server as they are.
        /// </summary>
        public IEnumerator UpdateClanCp(string clanId, int addCp, System.Action<UpdateClanCpResponse> success, System.Action<float> reportProgress = null, System.Action throwIfCancelRequested = null, RpcoderErrorHandler error = null)
        {
            string url = "UpdateClanCp";
            var jsonData = new JsonData();

            {
                jsonData["clanId"] = clanId;
                // For clanId "c1" and addCp 50 the body is {"clanId":"c1","addCp":50}.
                jsonData["addCp"] = addCp;
            }

            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("UpdateClanCp json : " + jsonData.ToJson());
            }

            string encText = null;
            ApiWwwError wwwError = null;

            foreach (var current in SendRequest(url, jsonData, reportProgress, throwIfCancelRequested, x => encText = x, x => wwwError = x, () =>
            {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + encText);
                }
                if (encText != null)
                {
                    var bytes = Convert.FromBase64String(encText);
                    RC4Util.Cipher(ref bytes, shared_key);
                    encText = System.Text.Encoding.UTF8.GetString(bytes);
                }
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + encText);
                }

                if (error == null)
                {
                    error = ErrorHandler;
                }

                if (wwwError != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + wwwError.error);
                        error(TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + BaseUrl + url + " " + jsonData.ToJson() + "\n" + wwwError.error), null, wwwError);
                    });
                    dataContainer.addDebugLog("ERROR!! " + wwwError.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // Delivers UpdateClanCpResponse.
                    ParseResponse(url, encText, json => UpdateClanCpResponse.Parse(json), x => success(x), error);
                }
            }))
            {
                yield return current;
            }
        }
        #endregion

        #region 団の勝敗加算

        /// <summary>
        /// Sends two separate int deltas, addWin and addLose, in one request, so both are applied
        /// through a single call.
        /// </summary>
        public IEnumerator UpdateClanWinlose(string clanId, int addWin, int addLose, System.Action<UpdateClanWinloseResponse> success, System.Action<float> reportProgress = null, System.Action throwIfCancelRequested = null, RpcoderErrorHandler error = null)
        {
            string url = "UpdateClanWinlose";
            var jsonData = new JsonData();

            {
                jsonData["clanId"] = clanId;
                jsonData["addWin"] = addWin;
                // For clanId "c1", addWin 1 and addLose 0 the body is
                // {"clanId":"c1","addWin":1,"addLose":0}, with keys in assignment order.
                jsonData["addLose"] = addLose;
            }

            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("UpdateClanWinlose json : " + jsonData.ToJson());
            }

            string encText = null;
            ApiWwwError wwwError = null;

            foreach (var current in SendRequest(url, jsonData, reportProgress, throwIfCancelRequested, x => encText = x, x => wwwError = x, () =>
            {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + encText);
                }
                if (encText != null)
                {
                    var bytes = Convert.FromBase64String(encText);
                    RC4Util.Cipher(ref bytes, shared_key);
                    encText = System.Text.Encoding.UTF8.GetString(bytes);
                }
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + encText);
                }

                if (error == null)
                {
                    error = ErrorHandler;
                }

                if (wwwError != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + wwwError.error);
                        // The message format matches the other endpoints except for the endpoint
                        // name, "UpdateClanWinlose", which follows BaseUrl.
                        error(TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + BaseUrl + url + " " + jsonData.ToJson() + "\n" + wwwError.error), null, wwwError);
                    });
                    dataContainer.addDebugLog("ERROR!! " + wwwError.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // Delivers UpdateClanWinloseResponse.
                    ParseResponse(url, encText, json => UpdateClanWinloseResponse.Parse(json), x => success(x), error);
                }
            }))
            {
                // Like every method here, this yields until SendRequest finishes; success or error
                // has then run, unless the text could not be decoded.
                yield return current;
            }
        }
        #endregion
    }
}
