/*
 * Sends clan requests to a server, one coroutine per request, and every coroutine follows the same
 * sequence. Each one builds a JSON object from its arguments, ciphers the UTF-8 bytes with
 * shared_key and waits on the master-data check. It then hands the bytes and a per-request
 * serverHash string to RetryRPC, which passes back the WWW through a callback. The coroutine polls
 * that WWW each frame until it is done or near its timeout, reads the reply through readEncText,
 * and Base64-decodes and deciphers it with the same key. A read error goes to the error handler on
 * the main thread and into the debug log; otherwise ParseResponse turns the text into the typed
 * response for success.
 */
using I2.Loc;
using LitJson.CalreTo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace CalreTo.SummonRoad {
    /// <summary>
    /// The coroutines below share the connecter's shared_key, dataContainer, ErrorHandler,
    /// DefaultErrorMessage and BaseUrl, so a change to any of these affects every request here at
    /// once.
    /// </summary>
    public class Connecter: ConnecterInterface, IResponseRaiser {
        /// <summary>
        /// This method yields, so it does nothing unless it is run as a Unity coroutine, for
        /// example through StartCoroutine. Results come back only through success or error, never
        /// as a return value. When error is omitted, the connecter's ErrorHandler is used instead.
        /// </summary>
        public IEnumerator UpdateClanPlan(
            System.Action<float> reportProgress,
            string clan_name,
            int plan,
            int addLimit,
            int isFree,
            System.Action throwIfCancelRequested,
            System.Action<UpdateClanPlanResponse> success,
            RpcoderErrorHandler error = default(RpcoderErrorHandler))
        {
            // The same string goes to both RetryRPC and ParseResponse, so both calls see the same
            // request identifier.
            var serverHash = "UpdateClanPlan";
            LitJson.JsonData param = new LitJson.JsonData ();
            // Setting the object type before adding keys makes param serialize as a JSON object;
            // the requests below that add no keys depend on this to send {}.
            param.SetJsonType (JsonType.Object);
            param["clan_name"] = clan_name;
            param ["plan"] = plan;
            param ["add_limit"] = addLimit;
            param ["is_free"] =isFree;
            // Example: clan_name "Red", plan 2, addLimit 5 and isFree 1 give
            // {"clan_name":"Red","plan":2,"add_limit":5,"is_free":1}. Trim strips surrounding
            // whitespace, and the result is encoded as UTF-8 and ciphered with shared_key before
            // anything is sent.
            byte[] data = RC4Util.Cipher (System.Text.Encoding.UTF8.GetBytes (param.ToJson ().Trim ()), shared_key);
            // target_url is not passed to RetryRPC; it appears only in the debug-build error
            // message below. Editing it changes that text, not the request that RetryRPC makes.
            string target_url = "clan_summon_road/update_clan_plan";
            // The request is not sent until the master-data check coroutine has finished.
            yield return MasterDataManager.SharedInstance.chkMasterUpdate();
            // www stays null unless RetryRPC invokes the callback; the null check below then skips
            // the wait and goes straight to readEncText.
            WWW www = null;
            yield return StartCoroutine(RetryRPC(
				data,
				serverHash,
				reportProgress,
				(w)=>www=w
				)
			);
            if (www != null)
            {
                // t marks when polling began, measured in game time.
                float t = Time.time;
                while (true)
                {
                    // Runs once per frame before the isDone check. If this delegate throws, the
                    // exception leaves the coroutine, nothing below runs, and neither success nor
                    // error is called.
                    throwIfCancelRequested();
                    if (!(www.isDone))
                    {
                        if (Time.time - t >= www.timeout - 1f) break;
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            // text and errorText are filled only through the callbacks given to readEncText. Both
            // start as null, so a callback that is never invoked leaves its value null.
            string text=null; ApiWwwError errorText=null;
            // readEncText runs as a nested coroutine, and this one resumes only after it finishes.
            yield return StartCoroutine(readEncText(www,(x)=>text=x,(x)=>errorText=x));
            if (dataContainer.EnableVerboseDebugLog)
            {
                // At this point text is still the encoded reply from the server, or null.
                Debug.Log("encText    : " + text);
            }

            if (text != null)
            {
                // The reply is Base64 text. If it is not valid Base64, FromBase64String throws
                // FormatException and the coroutine ends without calling success or error.
                byte[] readData = System.Convert.FromBase64String(text);
                // Deciphers in place with the same Cipher routine and shared_key that the request
                // used. readData is then read back as UTF-8 JSON.
                LitJson.CalreTo.RC4Util.Cipher(ref readData, shared_key);
                text = System.Text.Encoding.UTF8.GetString(readData);
            }

            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : " + text);
            }

            // The default handler is set before the branch below so that the main-thread lambda
            // captures a non-null error.
            if (error == null) {
				error = ErrorHandler;
			}

			// A read error takes precedence. Even if text was also produced, ParseResponse is not
			// called when errorText is set.
			if (errorText != null) {
				ThreadUtil.runOnMainThread( () => {
					Debug.Log("errorText : " + errorText.error);
					// Every read error is reported with the code RpcoderConst.TIMEOUT and a null
					// third argument, whatever errorText.error says. In a debug build the message
					// gains a line with BaseUrl, "clan_summon_road/update_clan_plan" and the
					// request JSON, then a line with the error text. Other builds show only
					// DefaultErrorMessage.
					error(
						RpcoderConst.TIMEOUT,
						DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty :
							"\n" + BaseUrl + target_url + " " + param.ToJson() + "\n" + errorText.error),
						null,
						errorText);
				} );
				// These debug-log lines are added right here in the coroutine, not inside the
				// main-thread lambda. They record the error, the user ID and the encoded public
				// key, and saveDebugLog then writes them out.
				dataContainer.addDebugLog("ERROR!! "+errorText.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
            }
            else
            {
                // This branch is taken whenever errorText is null, which includes the case where
                // text is also null. The lambda tells ParseResponse how to build
                // UpdateClanPlanResponse, and success is wrapped so that it receives the typed
                // result.
                ParseResponse (
                    serverHash,
                    text,
                    (jsonData) => UpdateClanPlanResponse.Parse (jsonData),
                    (x) => success (x),
                    error);   
            }

            // Waits one more frame after the result has been dispatched before the coroutine ends.
            yield return null;
        }

        /// <summary>
        /// Same flow as UpdateClanPlan, but the request body carries only the add_limit value.
        /// </summary>
        public IEnumerator UpdateClanAddLimit(System.Action<float> reportProgress,
            int addLimit,
            System.Action throwIfCancelRequested,
            System.Action<UpdateClanAddLimitResponse> success,
            RpcoderErrorHandler error = default(RpcoderErrorHandler))
        {
            var serverHash = "UpdateClanAddLimit";
            LitJson.JsonData param = new LitJson.JsonData();
            param.SetJsonType(JsonType.Object);
            // Example: addLimit 3 gives the body {"add_limit":3} before ciphering.
            param["add_limit"] = addLimit;
            byte[] data = RC4Util.Cipher(System.Text.Encoding.UTF8.GetBytes(param.ToJson().Trim()), shared_key);
            // Used only in the debug-build error text; RetryRPC identifies the call by serverHash.
            string target_url = "clan_summon_road/update_clan_add_limit";
            yield return MasterDataManager.SharedInstance.chkMasterUpdate();
            // Remains null if RetryRPC never hands back a WWW, and the polling below is then
            // skipped.
            WWW www = null;
            yield return StartCoroutine(RetryRPC(
                data,
                serverHash,
                reportProgress,
                (w) => www = w
                )
            );
            if (www != null)
            {
                float t = Time.time;
                while (true)
                {
                    // A throwing cancel delegate ends the coroutine here, so neither callback
                    // runs.
                    throwIfCancelRequested();
                    if (!(www.isDone))
                    {
                        if (Time.time - t >= www.timeout - 1f) break;
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            string text = null; ApiWwwError errorText = null;
            // Hands whatever WWW is present, finished or not, to readEncText and waits for it to
            // complete.
            yield return StartCoroutine(readEncText(www, (x) => text = x, (x) => errorText = x));
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("encText    : " + text);
            }

            if (text != null)
            {
                byte[] readData = System.Convert.FromBase64String(text);
                // The reply is deciphered with the same key that ciphered the request.
                LitJson.CalreTo.RC4Util.Cipher(ref readData, shared_key);
                text = System.Text.Encoding.UTF8.GetString(readData);
            }

            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : " + text);
            }

            if (error == null)
            {
                error = ErrorHandler;
            }

            // Any read error is reported with the code RpcoderConst.TIMEOUT, and the handler is
            // invoked through ThreadUtil.runOnMainThread.
            if (errorText != null)
            {
                ThreadUtil.runOnMainThread(() => {
                    Debug.Log("errorText : " + errorText.error);
                    error(
                        RpcoderConst.TIMEOUT,
                        DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty :
                            "\n" + BaseUrl + target_url + " " + param.ToJson() + "\n" + errorText.error),
                        null,
                        errorText);
                });
                // Written to the debug log at once, whatever the main-thread handler does.
                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                // UpdateClanAddLimitResponse.Parse builds the typed result, which goes to success.
                ParseResponse(
                    serverHash,
                    text,
                    (jsonData) => UpdateClanAddLimitResponse.Parse(jsonData),
                    (x) => success(x),
                    error);
            }

            yield return null;
        }

        /// <summary>
        /// クランのボス許可日時更新API
        /// </summary>
        public IEnumerator UpdateClanBattleSchedule(System.Action<float> reportProgress,
            int schedule,
            System.Action throwIfCancelRequested,
            System.Action<UpdateClanBattleScheduleResponse> success,
            RpcoderErrorHandler error = default(RpcoderErrorHandler))
        {
            // Sends the schedule integer under the key "schedule". Example: schedule 7 gives
            // {"schedule":7}.
            var serverHash = "UpdateClanBattleSchedule";
            LitJson.JsonData param = new LitJson.JsonData();
            param.SetJsonType(JsonType.Object);
            param["schedule"] = schedule;
            byte[] data = RC4Util.Cipher(System.Text.Encoding.UTF8.GetBytes(param.ToJson().Trim()), shared_key);
            // Appears only in the debug-build message built on the error path.
            string target_url = "clan_summon_road/update_clan_battle_schedule";
            yield return MasterDataManager.SharedInstance.chkMasterUpdate();
            WWW www = null;
            // RetryRPC receives the ciphered body, serverHash and the progress callback, and hands
            // the WWW back through the lambda.
            yield return StartCoroutine(RetryRPC(
                data,
                serverHash,
                reportProgress,
                (w) => www = w
                )
            );
            if (www != null)
            {
                float t = Time.time;
                while (true)
                {
                    // Checked every frame while the WWW is pending.
                    throwIfCancelRequested();
                    if (!(www.isDone))
                    {
                        if (Time.time - t >= www.timeout - 1f) break;
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            string text = null; ApiWwwError errorText = null;
            yield return StartCoroutine(readEncText(www, (x) => text = x, (x) => errorText = x));
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("encText    : " + text);
            }

            if (text != null)
            {
                // Base64 decoding comes first because the server reply arrives as text.
                byte[] readData = System.Convert.FromBase64String(text);
                LitJson.CalreTo.RC4Util.Cipher(ref readData, shared_key);
                text = System.Text.Encoding.UTF8.GetString(readData);
            }

            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : " + text);
            }

            if (error == null)
            {
                error = ErrorHandler;
            }

            // With errorText set, the reply is not parsed, even if text was produced.
            if (errorText != null)
            {
                ThreadUtil.runOnMainThread(() => {
                    Debug.Log("errorText : " + errorText.error);
                    error(
                        RpcoderConst.TIMEOUT,
                        DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty :
                            "\n" + BaseUrl + target_url + " " + param.ToJson() + "\n" + errorText.error),
                        null,
                        errorText);
                });
                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                // UpdateClanBattleScheduleResponse.Parse builds the typed result delivered to
                // success.
                ParseResponse(
                    serverHash,
                    text,
                    (jsonData) => UpdateClanBattleScheduleResponse.Parse(jsonData),
                    (x) => success(x),
                    error);
            }

            yield return null;
        }

        /// <summary>
        /// クランのメンバー一覧取得API
        /// </summary>
        public IEnumerator GetClanMember(System.Action<float> reportProgress,
            System.Action throwIfCancelRequested,
            System.Action<GetClanMemberResponse> success,
            RpcoderErrorHandler error = default(RpcoderErrorHandler))
        {
            // No keys are added, so the request body is the ciphered bytes of {}.
            var serverHash = "GetClanMember";
            LitJson.JsonData param = new LitJson.JsonData();
            param.SetJsonType(JsonType.Object);
            // Even an empty object is ciphered, so the server always receives a body of the same
            // form.
            byte[] data = RC4Util.Cipher(System.Text.Encoding.UTF8.GetBytes(param.ToJson().Trim()), shared_key);
            // Used only in the debug-build error message.
            string target_url = "clan_summon_road/get_clan_member";
            yield return MasterDataManager.SharedInstance.chkMasterUpdate();
            WWW www = null;
            yield return StartCoroutine(RetryRPC(
                data,
                serverHash,
                reportProgress,
                (w) => www = w
                )
            );
            if (www != null)
            {
                float t = Time.time;
                while (true)
                {
                    // A cancel delegate that throws stops the member fetch before any callback
                    // runs.
                    throwIfCancelRequested();
                    if (!(www.isDone))
                    {
                        if (Time.time - t >= www.timeout - 1f) break;
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            string text = null; ApiWwwError errorText = null;
            yield return StartCoroutine(readEncText(www, (x) => text = x, (x) => errorText = x));
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("encText    : " + text);
            }

            if (text != null)
            {
                // An invalid Base64 reply throws here and ends the coroutine.
                byte[] readData = System.Convert.FromBase64String(text);
                LitJson.CalreTo.RC4Util.Cipher(ref readData, shared_key);
                text = System.Text.Encoding.UTF8.GetString(readData);
            }

            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : " + text);
            }

            if (error == null)
            {
                error = ErrorHandler;
            }

            // The error path reports through the handler on the main thread and writes the debug
            // log.
            if (errorText != null)
            {
                ThreadUtil.runOnMainThread(() => {
                    Debug.Log("errorText : " + errorText.error);
                    error(
                        RpcoderConst.TIMEOUT,
                        DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty :
                            "\n" + BaseUrl + target_url + " " + param.ToJson() + "\n" + errorText.error),
                        null,
                        errorText);
                });
                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                // GetClanMemberResponse.Parse builds the typed result for success.
                ParseResponse(
                    serverHash,
                    text,
                    (jsonData) => GetClanMemberResponse.Parse(jsonData),
                    (x) => success(x),
                    error);
            }

            yield return null;
        }

        /// <summary>
        /// クランのメンバー一覧取得API(他ユーザー用)
        /// </summary>
        public IEnumerator GetOtherClanMember(System.Action<float> reportProgress,
            long targetClanId,
            System.Action throwIfCancelRequested,
            System.Action<GetOtherClanMemberResponse> success,
            RpcoderErrorHandler error = default(RpcoderErrorHandler))
        {
            // Sends the target clan as a long under clan_id, so it goes out as a JSON number.
            // Example: 42 gives {"clan_id":42}.
            var serverHash = "GetOtherClanMember";
            LitJson.JsonData param = new LitJson.JsonData();
            param.SetJsonType(JsonType.Object);
            // A long is stored as a numeric JSON value, which differs from AddRecruitUser, where
            // clan_id is sent as a string.
            param["clan_id"] = targetClanId;
            byte[] data = RC4Util.Cipher(System.Text.Encoding.UTF8.GetBytes(param.ToJson().Trim()), shared_key);
            // Used only in the debug-build error text.
            string target_url = "clan_summon_road/get_other_clan_member";
            yield return MasterDataManager.SharedInstance.chkMasterUpdate();
            WWW www = null;
            yield return StartCoroutine(RetryRPC(
                data,
                serverHash,
                reportProgress,
                (w) => www = w
                )
            );
            if (www != null)
            {
                float t = Time.time;
                while (true)
                {
                    // Called before the isDone check on each polling pass.
                    throwIfCancelRequested();
                    if (!(www.isDone))
                    {
                        // Example: timeout 15 and t = 100 end the wait at Time.time 114 even if
                        // the request is unfinished.
                        if (Time.time - t >= www.timeout - 1f) break;
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            string text = null; ApiWwwError errorText = null;
            yield return StartCoroutine(readEncText(www, (x) => text = x, (x) => errorText = x));
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("encText    : " + text);
            }

            if (text != null)
            {
                byte[] readData = System.Convert.FromBase64String(text);
                // Same key and routine as the outgoing request.
                LitJson.CalreTo.RC4Util.Cipher(ref readData, shared_key);
                text = System.Text.Encoding.UTF8.GetString(readData);
            }

            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : " + text);
            }

            if (error == null)
            {
                error = ErrorHandler;
            }

            // errorText takes precedence over any text that was produced.
            if (errorText != null)
            {
                ThreadUtil.runOnMainThread(() => {
                    Debug.Log("errorText : " + errorText.error);
                    error(
                        RpcoderConst.TIMEOUT,
                        DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty :
                            "\n" + BaseUrl + target_url + " " + param.ToJson() + "\n" + errorText.error),
                        null,
                        errorText);
                });
                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                // GetOtherClanMemberResponse.Parse builds the result passed to success.
                ParseResponse(
                    serverHash,
                    text,
                    (jsonData) => GetOtherClanMemberResponse.Parse(jsonData),
                    (x) => success(x),
                    error);
            }

            yield return null;
        }

        /// <summary>
        /// クランのメンバーの役職更新API
        /// </summary>
        public IEnumerator UpdateClanMemberJob(System.Action<float> reportProgress,
            string targetUserId,
            int job,
            System.Action throwIfCancelRequested,
            System.Action<UpdateClanMemberJobResponse> success,
            RpcoderErrorHandler error = default(RpcoderErrorHandler))
        {
            // Sends the target user ID as a string plus the job integer. Example: "u1" and 3 give
            // {"target_user_id":"u1","job":3}.
            var serverHash = "UpdateClanMemberJob";
            LitJson.JsonData param = new LitJson.JsonData();
            param.SetJsonType(JsonType.Object);
            param["target_user_id"] = targetUserId;
            param["job"] = job;
            byte[] data = RC4Util.Cipher(System.Text.Encoding.UTF8.GetBytes(param.ToJson().Trim()), shared_key);
            // Appears only in the debug-build error message.
            string target_url = "clan_summon_road/update_clan_member_job";
            yield return MasterDataManager.SharedInstance.chkMasterUpdate();
            WWW www = null;
            yield return StartCoroutine(RetryRPC(
                data,
                serverHash,
                reportProgress,
                (w) => www = w
                )
            );
            if (www != null)
            {
                float t = Time.time;
                while (true)
                {
                    // If this throws, the job update neither reports success nor calls error.
                    throwIfCancelRequested();
                    if (!(www.isDone))
                    {
                        if (Time.time - t >= www.timeout - 1f) break;
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            string text = null; ApiWwwError errorText = null;
            yield return StartCoroutine(readEncText(www, (x) => text = x, (x) => errorText = x));
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("encText    : " + text);
            }

            if (text != null)
            {
                // The reply is decoded from Base64 and then deciphered in place.
                byte[] readData = System.Convert.FromBase64String(text);
                LitJson.CalreTo.RC4Util.Cipher(ref readData, shared_key);
                text = System.Text.Encoding.UTF8.GetString(readData);
            }

            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : " + text);
            }

            if (error == null)
            {
                error = ErrorHandler;
            }

            // The error code is always RpcoderConst.TIMEOUT, and the parsed-response argument is
            // null.
            if (errorText != null)
            {
                ThreadUtil.runOnMainThread(() => {
                    Debug.Log("errorText : " + errorText.error);
                    error(
                        RpcoderConst.TIMEOUT,
                        DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty :
                            "\n" + BaseUrl + target_url + " " + param.ToJson() + "\n" + errorText.error),
                        null,
                        errorText);
                });
                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                // UpdateClanMemberJobResponse.Parse builds the typed result.
                ParseResponse(
                    serverHash,
                    text,
                    (jsonData) => UpdateClanMemberJobResponse.Parse(jsonData),
                    (x) => success(x),
                    error);
            }

            yield return null;
        }

        /// <summary>
        /// クランの加入募集リスト取得API
        /// </summary>
        public IEnumerator GetRecruitClanList(System.Action<float> reportProgress,
            string clanName,
            int plan,
            int addLimit,
            int isFree,
            System.Action throwIfCancelRequested,
            System.Action<GetRecruitClanListResponse> success,
            RpcoderErrorHandler error = default(RpcoderErrorHandler))
        {
            // Sends the same four keys, with the same names, as UpdateClanPlan; only serverHash,
            // target_url and the response type differ. Example: clanName "" with plan 0, addLimit
            // 0 and isFree 0 gives {"clan_name":"","plan":0,"add_limit":0,"is_free":0}.
            var serverHash = "GetRecruitClanList";
            LitJson.JsonData param = new LitJson.JsonData();
            param.SetJsonType(JsonType.Object);
            param["clan_name"] = clanName;
            param["plan"] = plan;
            param["add_limit"] = addLimit;
            param["is_free"] = isFree;
            byte[] data = RC4Util.Cipher(System.Text.Encoding.UTF8.GetBytes(param.ToJson().Trim()), shared_key);
            // target_url is used only in the debug-build error message.
            string target_url = "clan_summon_road/get_recruit_clan_list";
            yield return MasterDataManager.SharedInstance.chkMasterUpdate();
            WWW www = null;
            yield return StartCoroutine(RetryRPC(
                data,
                serverHash,
                reportProgress,
                (w) => www = w
                )
            );
            if (www != null)
            {
                float t = Time.time;
                while (true)
                {
                    // Polling stops here if the cancel delegate throws.
                    throwIfCancelRequested();
                    if (!(www.isDone))
                    {
                        if (Time.time - t >= www.timeout - 1f) break;
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            string text = null; ApiWwwError errorText = null;
            yield return StartCoroutine(readEncText(www, (x) => text = x, (x) => errorText = x));
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("encText    : " + text);
            }

            if (text != null)
            {
                // Decoding order is Base64 first, then the cipher, then UTF-8.
                byte[] readData = System.Convert.FromBase64String(text);
                LitJson.CalreTo.RC4Util.Cipher(ref readData, shared_key);
                text = System.Text.Encoding.UTF8.GetString(readData);
            }

            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : " + text);
            }

            if (error == null)
            {
                error = ErrorHandler;
            }

            // A read error skips parsing and goes to the handler on the main thread.
            if (errorText != null)
            {
                ThreadUtil.runOnMainThread(() => {
                    Debug.Log("errorText : " + errorText.error);
                    error(
                        RpcoderConst.TIMEOUT,
                        DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty :
                            "\n" + BaseUrl + target_url + " " + param.ToJson() + "\n" + errorText.error),
                        null,
                        errorText);
                });
                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                // GetRecruitClanListResponse.Parse builds the typed result for success.
                ParseResponse(
                    serverHash,
                    text,
                    (jsonData) => GetRecruitClanListResponse.Parse(jsonData),
                    (x) => success(x),
                    error);
            }

            yield return null;
        }

        /// <summary>
        /// クラン加入希望API
        /// </summary>
        public IEnumerator AddRecruitUser(System.Action<float> reportProgress,
            string clanId,
            int plan,
            System.Action throwIfCancelRequested,
            System.Action<AddRecruitUserResponse> success,
            RpcoderErrorHandler error = default(RpcoderErrorHandler))
        {
            // clan_id is a string here, so it is sent as a JSON string. Example: "42" and plan 1
            // give {"clan_id":"42","plan":1}, unlike the numeric clan_id that GetOtherClanMember
            // sends.
            var serverHash = "AddRecruitUser";
            LitJson.JsonData param = new LitJson.JsonData();
            param.SetJsonType(JsonType.Object);
            param["clan_id"] = clanId;
            param["plan"] = plan;
            byte[] data = RC4Util.Cipher(System.Text.Encoding.UTF8.GetBytes(param.ToJson().Trim()), shared_key);
            // Used only in the debug-build error message.
            string target_url = "clan_summon_road/add_recruit_user";
            yield return MasterDataManager.SharedInstance.chkMasterUpdate();
            WWW www = null;
            yield return StartCoroutine(RetryRPC(
                data,
                serverHash,
                reportProgress,
                (w) => www = w
                )
            );
            if (www != null)
            {
                float t = Time.time;
                while (true)
                {
                    // If the cancel delegate throws, no callback runs for the join request.
                    throwIfCancelRequested();
                    if (!(www.isDone))
                    {
                        if (Time.time - t >= www.timeout - 1f) break;
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            string text = null; ApiWwwError errorText = null;
            yield return StartCoroutine(readEncText(www, (x) => text = x, (x) => errorText = x));
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("encText    : " + text);
            }

            if (text != null)
            {
                // An invalid Base64 reply throws FormatException here.
                byte[] readData = System.Convert.FromBase64String(text);
                LitJson.CalreTo.RC4Util.Cipher(ref readData, shared_key);
                text = System.Text.Encoding.UTF8.GetString(readData);
            }

            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : " + text);
            }

            if (error == null)
            {
                error = ErrorHandler;
            }

            // The error handler runs through ThreadUtil.runOnMainThread, while the debug-log
            // writes that follow happen immediately.
            if (errorText != null)
            {
                ThreadUtil.runOnMainThread(() => {
                    Debug.Log("errorText : " + errorText.error);
                    error(
                        RpcoderConst.TIMEOUT,
                        DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty :
                            "\n" + BaseUrl + target_url + " " + param.ToJson() + "\n" + errorText.error),
                        null,
                        errorText);
                });
                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                // AddRecruitUserResponse.Parse builds the typed result.
                ParseResponse(
                    serverHash,
                    text,
                    (jsonData) => AddRecruitUserResponse.Parse(jsonData),
                    (x) => success(x),
                    error);
            }

            yield return null;
        }

        /// <summary>
        /// クランの申請者リスト取得API
        /// </summary>
        public IEnumerator GetRecruitUserList(System.Action<float> reportProgress,
            System.Action throwIfCancelRequested,
            System.Action<GetRecruitUserListResponse> success,
            RpcoderErrorHandler error = default(RpcoderErrorHandler))
        {
            // No keys are added, so the ciphered body is {} and the request carries no arguments.
            var serverHash = "GetRecruitUserList";
            LitJson.JsonData param = new LitJson.JsonData();
            param.SetJsonType(JsonType.Object);
            byte[] data = RC4Util.Cipher(System.Text.Encoding.UTF8.GetBytes(param.ToJson().Trim()), shared_key);
            // Used only in the debug-build error text.
            string target_url = "clan_summon_road/get_recruit_user_list";
            yield return MasterDataManager.SharedInstance.chkMasterUpdate();
            WWW www = null;
            yield return StartCoroutine(RetryRPC(
                data,
                serverHash,
                reportProgress,
                (w) => www = w
                )
            );
            if (www != null)
            {
                float t = Time.time;
                while (true)
                {
                    // A throwing cancel delegate ends the applicant-list fetch with no callback.
                    throwIfCancelRequested();
                    if (!(www.isDone))
                    {
                        if (Time.time - t >= www.timeout - 1f) break;
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            string text = null; ApiWwwError errorText = null;
            yield return StartCoroutine(readEncText(www, (x) => text = x, (x) => errorText = x));
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("encText    : " + text);
            }

            if (text != null)
            {
                // The reply is decoded from Base64 before it is deciphered with shared_key.
                byte[] readData = System.Convert.FromBase64String(text);
                LitJson.CalreTo.RC4Util.Cipher(ref readData, shared_key);
                text = System.Text.Encoding.UTF8.GetString(readData);
            }

            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : " + text);
            }

            if (error == null)
            {
                error = ErrorHandler;
            }

            // The error path reports RpcoderConst.TIMEOUT with a debug-build message that includes
            // target_url and {}.
            if (errorText != null)
            {
                ThreadUtil.runOnMainThread(() => {
                    Debug.Log("errorText : " + errorText.error);
                    error(
                        RpcoderConst.TIMEOUT,
                        DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty :
                            "\n" + BaseUrl + target_url + " " + param.ToJson() + "\n" + errorText.error),
                        null,
                        errorText);
                });
                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                // GetRecruitUserListResponse.Parse builds the result for success.
                ParseResponse(
                    serverHash,
                    text,
                    (jsonData) => GetRecruitUserListResponse.Parse(jsonData),
                    (x) => success(x),
                    error);
            }

            yield return null;
        }

        /// <summary>
        /// 加入希望への返答API
        /// </summary>
        public IEnumerator AnswerRecruit(System.Action<float> reportProgress,
            string targetUserId,
            int answer,
            System.Action throwIfCancelRequested,
            System.Action<AnswerRecruitResponse> success,
            RpcoderErrorHandler error = default(RpcoderErrorHandler))
        {
            // Sends the applicant's user ID and the answer integer. Example: "u9" and 1 give
            // {"target_user_id":"u9","answer":1}.
            var serverHash = "AnswerRecruit";
            LitJson.JsonData param = new LitJson.JsonData();
            param.SetJsonType(JsonType.Object);
            param["target_user_id"] = targetUserId;
            param["answer"] = answer;
            byte[] data = RC4Util.Cipher(System.Text.Encoding.UTF8.GetBytes(param.ToJson().Trim()), shared_key);
            // Appears only in the debug-build error message.
            string target_url = "clan_summon_road/answer_recruit";
            yield return MasterDataManager.SharedInstance.chkMasterUpdate();
            WWW www = null;
            yield return StartCoroutine(RetryRPC(
                data,
                serverHash,
                reportProgress,
                (w) => www = w
                )
            );
            if (www != null)
            {
                float t = Time.time;
                while (true)
                {
                    // If this throws, the answer call ends with no callback.
                    throwIfCancelRequested();
                    if (!(www.isDone))
                    {
                        if (Time.time - t >= www.timeout - 1f) break;
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            string text = null; ApiWwwError errorText = null;
            yield return StartCoroutine(readEncText(www, (x) => text = x, (x) => errorText = x));
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("encText    : " + text);
            }

            if (text != null)
            {
                // The reply is decoded from Base64 and then deciphered with the shared key.
                byte[] readData = System.Convert.FromBase64String(text);
                LitJson.CalreTo.RC4Util.Cipher(ref readData, shared_key);
                text = System.Text.Encoding.UTF8.GetString(readData);
            }

            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : " + text);
            }

            if (error == null)
            {
                error = ErrorHandler;
            }

            // A read error is reported on the main thread and saved to the debug log, and parsing
            // is skipped.
            if (errorText != null)
            {
                ThreadUtil.runOnMainThread(() => {
                    Debug.Log("errorText : " + errorText.error);
                    error(
                        RpcoderConst.TIMEOUT,
                        DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty :
                            "\n" + BaseUrl + target_url + " " + param.ToJson() + "\n" + errorText.error),
                        null,
                        errorText);
                });
                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                // AnswerRecruitResponse.Parse builds the typed result passed to success.
                ParseResponse(
                    serverHash,
                    text,
                    (jsonData) => AnswerRecruitResponse.Parse(jsonData),
                    (x) => success(x),
                    error);
            }

            // One final frame passes before the coroutine completes.
            yield return null;
        }
    }
}
