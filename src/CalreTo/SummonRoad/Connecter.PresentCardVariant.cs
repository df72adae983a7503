/*
 * Calls the server's present, message and card endpoints as coroutines. Every method sends the
 * same base fields: the encoded public key under "akey", the user id and the title name. It posts
 * them through ApiManager and writes the URL, request and raw response to dataContainer's debug
 * log. A second await turns the reply into either response text or an ApiWwwError. The text is
 * Base64-decoded, then run through RC4Util with the shared_key field, or zlib-inflated for
 * PayoutCard and CompositionCard. A failure goes to the error handler on the main thread; success
 * goes to ParseResponse with the endpoint's Parse. Nothing happens until the returned IEnumerator
 * is iterated, for example by StartCoroutine.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;

using UnityEngine;

using LitJson;
using UniRx;

using CalreTo.Common;

#region SummonRoad

namespace CalreTo.SummonRoad
{
    /// <summary>
    /// サーバ接続リクエスト.
    /// </summary>
    public class Connecter : ConnecterInterface ,IResponseRaiser
    {
        #region ReadMessage (メッセージ既読)

        /// <summary>
        /// メッセージ既読.
        /// </summary>
        public IEnumerator requestReadMessage(float playTime ,System.Action<ReadMessageResponse> success ,RpcoderErrorHandler error=null ,System.Action<float> reportProgress=null ,System.Action throwIfCancelRequested=null)
        {
            // Every form value is a string, so numbers are turned into text before they are
            // stored. The "akey" entry is also named again as the third argument to postAwaiter
            // and CreateRequest below.
            var param = new Dictionary<string, string>();
            param["akey"] = dataContainer.EncodedPublicKey;
            param["userId"] = "" + dataContainer.UserID;
            // String concatenation formats the float with float.ToString under the current
            // culture, so 12.5f is sent as "12.5" where the decimal separator is a dot.
            param["playTime"] = ""+playTime;
            param["titleName"] = ConstParam.titleName;

            // This endpoint name is used three ways: joined to BaseUrl for the post, written into
            // the debug log, and passed to ParseResponse as the label for this call.
            var url = "ReadMessage";

            //API通信
            LitJson.JsonData jsonData = null;
            // The callback writes the raw JsonData into the local that the code reads after this
            // yield. If the callback never fires, jsonData stays null and the log and error
            // message below see null.
            yield return ApiManager.Instance.postAwaiter (
                System.IO.Path.Combine (BaseUrl, url), 
                param
                ,"akey"
                , x=> {jsonData=x;});

            //Debug
            dataContainer.addDebugLog("URL     : "+BaseUrl+url);
            // CreateRequest rebuilds the request from the same param dictionary and key name. Its
            // result is used here only as text for the debug log.
            dataContainer.addDebugLog("REQUEST : "+ApiManager.Instance.CreateRequest(url, param,"akey"));
            dataContainer.addDebugLog("RESPONSE: "+jsonData);

            // The second awaiter takes the first reply and reports through two callbacks: text
            // receives the encoded response string and apiError receives a failure. The code after
            // the yield reads whichever was set.
            ApiWwwError apiError = null;
            string text = null;
            yield return ApiManager.Instance.postAwaiter (
                jsonData, 
                x=> {text=x;},
                x=> {apiError=x;}
            );

            // Logs the still-encoded response and shows only whether shared_key is set, never its
            // content.
            if(dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("encText    : "+text);
                Debug.Log("shared_key : "+(shared_key!=null ? "(set)" : "(null)"));
            }

            // Decoding is skipped when text is null, so a failed call reaches the error branch
            // with text still null. A string that is not valid Base64 makes
            // Convert.FromBase64String throw FormatException, which ends the coroutine before the
            // error handling below runs.
            if(text!=null)
            {
                //デコード
                byte[] data=Convert.FromBase64String (text);
                // data is passed by ref, so Cipher may transform the array in place or replace it.
                // The UTF-8 text on the next line is read from whatever array data holds
                // afterwards.
                LitJson.CalreTo.RC4Util.Cipher (ref data, shared_key);
                text = Encoding.UTF8.GetString (data);
            }

            //Debug
            if(dataContainer.EnableVerboseDebugLog)
            {
                // Logs the decoded plain text, which is the string that ParseResponse receives
                // below.
                Debug.Log("text      : "+text);
            }

            //エラー処理
            if(error==null) {
                // The default is swapped in here so that both the failure branch and ParseResponse
                // get a handler when the caller passed none.
                error=ErrorHandler;
            }
            // Every transport failure is reported as ConnectResult.TIMEOUT, whatever apiError
            // holds. Only debug builds append the URL, the request JSON and the error text to
            // DefaultErrorMessage; release builds show the default message alone.
            if(apiError!=null)
            {
                ThreadUtil.runOnMainThread(()=> {
                    Debug.Log("errorText : "+apiError.error);
                    error.Invoke(ConnectResult.TIMEOUT ,DefaultErrorMessage + (
                        Debug.isDebugBuild 
                        ? "\n"+BaseUrl+url+" "+jsonData.ToJson ()+ "\n" + apiError.error 
                        : ""
                        ), null, apiError);
                });
                // These log lines run at once on the coroutine's own thread and do not wait for
                // the handler queued on the main thread. The user id and public key are written
                // before saveDebugLog is called.
                dataContainer.addDebugLog("ERROR!! "+apiError.error);
                dataContainer.addDebugLog("UID="+dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
                // Stopping here means the success callback and ParseResponse never run after a
                // failure.
                yield break;
            }
            // The lambda passes each parsed ReadMessageResponse on to success. Parsing and any
            // parse-error reporting are left to ParseResponse, which receives the same error
            // handler.
            ParseResponse<ReadMessageResponse> (
                url
                , text
                , json =>ReadMessageResponse.Parse (json), x => success(x), error);
        }
        #endregion
    
        #region GetPresentList (プレゼント一覧取得)

        /// <summary>
        /// プレゼント一覧取得.
        /// </summary>
        public IEnumerator requestGetPresentList(System.Action<GetPresentListResponse> success ,RpcoderErrorHandler error=null ,System.Action<float> reportProgress=null ,System.Action throwIfCancelRequested=null)
        {
            // Sends only the three base fields; the flow after it matches requestReadMessage.
            var param = new Dictionary<string, string>();
            param["akey"] = dataContainer.EncodedPublicKey;
            param["userId"] = "" + dataContainer.UserID;
            param["titleName"] = ConstParam.titleName;

            var url = "GetPresentList";

            //API通信
            LitJson.JsonData jsonData = null;
            // Same two-stage exchange as in requestReadMessage: this post yields JsonData, and the
            // next await splits it into text or apiError.
            yield return ApiManager.Instance.postAwaiter (
                System.IO.Path.Combine (BaseUrl, url), 
                param
                ,"akey"
                , x=> {jsonData=x;});

            //Debug
            dataContainer.addDebugLog("URL     : "+BaseUrl+url);
            dataContainer.addDebugLog("REQUEST : "+ApiManager.Instance.CreateRequest(url, param,"akey"));
            dataContainer.addDebugLog("RESPONSE: "+jsonData);

            ApiWwwError apiError = null;
            string text = null;
            yield return ApiManager.Instance.postAwaiter (
                jsonData, 
                x=> {text=x;},
                x=> {apiError=x;}
                );

            if(dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("encText    : "+text);
                Debug.Log("shared_key : "+(shared_key!=null ? "(set)" : "(null)"));
            }

            // Base64 followed by RC4 with shared_key, as in the other cipher endpoints.
            if(text!=null)
            {
                //デコード
                byte[] data=Convert.FromBase64String (text);
                LitJson.CalreTo.RC4Util.Cipher (ref data, shared_key);
                text = Encoding.UTF8.GetString (data);
            }

            //Debug
            if(dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : "+text);
            }

            //エラー処理
            if(error==null) {
                error=ErrorHandler;
            }
            // A failure is reported as TIMEOUT on the main thread and logged, then the coroutine
            // stops before the present list is parsed.
            if(apiError!=null)
            {
                ThreadUtil.runOnMainThread(()=> {
                    Debug.Log("errorText : "+apiError.error);
                    error.Invoke(ConnectResult.TIMEOUT ,DefaultErrorMessage + (
                        Debug.isDebugBuild 
                        ? "\n"+BaseUrl+url+" "+jsonData.ToJson ()+ "\n" + apiError.error 
                        : ""
                        ), null, apiError);
                });
                dataContainer.addDebugLog("ERROR!! "+apiError.error);
                dataContainer.addDebugLog("UID="+dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
                yield break;
            }
            // GetPresentListResponse.Parse turns the decoded text into the typed result that
            // ParseResponse hands to success.
            ParseResponse<GetPresentListResponse> (
                url
                , text
                , json =>GetPresentListResponse.Parse (json), x => success(x), error);
        }
        #endregion
    
        #region ReceivePresent (プレゼント受取)

        /// <summary>
        /// プレゼント受取.
        /// </summary>
        public IEnumerator requestReceivePresent(IEnumerable<string> targetIds ,System.Action<ReceivePresentResponse> success ,RpcoderErrorHandler error=null ,System.Action<float> reportProgress=null ,System.Action throwIfCancelRequested=null)
        {
            // The base fields are set first; the target ids are added below as one extra string
            // field.
            var param = new Dictionary<string, string>();
            param["akey"] = dataContainer.EncodedPublicKey;
            param["userId"] = "" + dataContainer.UserID;
            param["titleName"] = ConstParam.titleName;

			{
				// Builds a brace-wrapped, comma-separated list of quoted ids. The counter i only
				// decides whether a comma goes first, so ids a and b give {"a","b"} and an empty
				// sequence gives {}.
				int i = 0;
				var strbuf=new System.Text.StringBuilder();
				strbuf.Append("{");
				foreach(var e in targetIds)
				{
					if(i!=0) strbuf.Append(",");
					strbuf.Append("\"");
					// Each id is written exactly as its ToString returns it, between the two quote
					// characters.
					strbuf.Append(e.ToString());
					strbuf.Append("\"");
					i++;
				}
				strbuf.Append("}");
				// The whole list travels as one form value under "targetIds", not as repeated
				// keys.
				param["targetIds"] = strbuf.ToString();
			}

            var url = "ReceivePresent";

            //API通信
            LitJson.JsonData jsonData = null;
            yield return ApiManager.Instance.postAwaiter (
                System.IO.Path.Combine (BaseUrl, url), 
                param
                ,"akey"
                , x=> {jsonData=x;});

            //Debug
            dataContainer.addDebugLog("URL     : "+BaseUrl+url);
            dataContainer.addDebugLog("REQUEST : "+ApiManager.Instance.CreateRequest(url, param,"akey"));
            dataContainer.addDebugLog("RESPONSE: "+jsonData);

            ApiWwwError apiError = null;
            string text = null;
            // The reply is decoded the same way as for the other cipher endpoints; only the
            // response type differs.
            yield return ApiManager.Instance.postAwaiter (
                jsonData, 
                x=> {text=x;},
                x=> {apiError=x;}
            );

            if(dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("encText    : "+text);
                Debug.Log("shared_key : "+(shared_key!=null ? "(set)" : "(null)"));
            }

            if(text!=null)
            {
                //デコード
                byte[] data=Convert.FromBase64String (text);
                LitJson.CalreTo.RC4Util.Cipher (ref data, shared_key);
                text = Encoding.UTF8.GetString (data);
            }

            //Debug
            if(dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : "+text);
            }

            //エラー処理
            if(error==null) {
                error=ErrorHandler;
            }
            // The failure path is the same as elsewhere: TIMEOUT on the main thread, debug log
            // saved, then an early exit.
            if(apiError!=null)
            {
                ThreadUtil.runOnMainThread(()=> {
                    Debug.Log("errorText : "+apiError.error);
                    error.Invoke(ConnectResult.TIMEOUT ,DefaultErrorMessage + (
                        Debug.isDebugBuild 
                        ? "\n"+BaseUrl+url+" "+jsonData.ToJson ()+ "\n" + apiError.error 
                        : ""
                        ), null, apiError);
                });
                dataContainer.addDebugLog("ERROR!! "+apiError.error);
                dataContainer.addDebugLog("UID="+dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
                yield break;
            }
            ParseResponse<ReceivePresentResponse> (
                url
                , text
                , json =>ReceivePresentResponse.Parse (json), x => success(x), error);
        }
        #endregion
    
        #region ReceivePresentAll (プレゼント一括受取)

        /// <summary>
        /// プレゼント一括受取.
        /// </summary>
        public IEnumerator requestReceivePresentAll(System.Action<ReceivePresentAllResponse> success ,RpcoderErrorHandler error=null ,System.Action<float> reportProgress=null ,System.Action throwIfCancelRequested=null)
        {
            // Carries no target list, only the three base fields; which presents are taken is left
            // to the server.
            var param = new Dictionary<string, string>();
            param["akey"] = dataContainer.EncodedPublicKey;
            param["userId"] = "" + dataContainer.UserID;
            param["titleName"] = ConstParam.titleName;

            var url = "ReceivePresentAll";

            //API通信
            LitJson.JsonData jsonData = null;
            yield return ApiManager.Instance.postAwaiter (
                System.IO.Path.Combine (BaseUrl, url), 
                param
                ,"akey"
                , x=> {jsonData=x;});

            //Debug
            dataContainer.addDebugLog("URL     : "+BaseUrl+url);
            dataContainer.addDebugLog("REQUEST : "+ApiManager.Instance.CreateRequest(url, param,"akey"));
            dataContainer.addDebugLog("RESPONSE: "+jsonData);

            ApiWwwError apiError = null;
            string text = null;
            // Decoding, error handling and parsing follow the same steps as in requestReadMessage.
            yield return ApiManager.Instance.postAwaiter (
                jsonData, 
                x=> {text=x;},
                x=> {apiError=x;}
            );

            if(dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("encText    : "+text);
                Debug.Log("shared_key : "+(shared_key!=null ? "(set)" : "(null)"));
            }

            if(text!=null)
            {
                //デコード
                byte[] data=Convert.FromBase64String (text);
                LitJson.CalreTo.RC4Util.Cipher (ref data, shared_key);
                text = Encoding.UTF8.GetString (data);
            }

            //Debug
            if(dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : "+text);
            }

            //エラー処理
            if(error==null) {
                error=ErrorHandler;
            }
            if(apiError!=null)
            {
                ThreadUtil.runOnMainThread(()=> {
                    Debug.Log("errorText : "+apiError.error);
                    error.Invoke(ConnectResult.TIMEOUT ,DefaultErrorMessage + (
                        Debug.isDebugBuild 
                        ? "\n"+BaseUrl+url+" "+jsonData.ToJson ()+ "\n" + apiError.error 
                        : ""
                        ), null, apiError);
                });
                dataContainer.addDebugLog("ERROR!! "+apiError.error);
                dataContainer.addDebugLog("UID="+dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
                yield break;
            }
            // ReceivePresentAllResponse.Parse produces the value that success receives.
            ParseResponse<ReceivePresentAllResponse> (
                url
                , text
                , json =>ReceivePresentAllResponse.Parse (json), x => success(x), error);
        }
        #endregion
    
        #region ReceivePresentMulti (プレゼントまとめて受取)

        /// <summary>
        /// プレゼント受取.
        /// </summary>
        public IEnumerator requestReceivePresentMulti(int numRecv ,int isRecvCard ,System.Action<ReceivePresentMultiResponse> success ,RpcoderErrorHandler error=null ,System.Action<float> reportProgress=null ,System.Action throwIfCancelRequested=null)
        {
            // Two integer arguments are added to the base fields below.
            var param = new Dictionary<string, string>();
            param["akey"] = dataContainer.EncodedPublicKey;
            param["userId"] = "" + dataContainer.UserID;
            // Both integers are sent as their decimal text, so numRecv 5 and isRecvCard 1 become
            // "5" and "1". The method does not check their range.
            param["numRecv"] = ""+numRecv;
            param["isRecvCard"] = ""+isRecvCard;
            param["titleName"] = ConstParam.titleName;

            var url = "ReceivePresentMulti";

            //API通信
            LitJson.JsonData jsonData = null;
            yield return ApiManager.Instance.postAwaiter (
                System.IO.Path.Combine (BaseUrl, url), 
                param
                ,"akey"
                , x=> {jsonData=x;});

            //Debug
            dataContainer.addDebugLog("URL     : "+BaseUrl+url);
            dataContainer.addDebugLog("REQUEST : "+ApiManager.Instance.CreateRequest(url, param,"akey"));
            dataContainer.addDebugLog("RESPONSE: "+jsonData);

            ApiWwwError apiError = null;
            string text = null;
            yield return ApiManager.Instance.postAwaiter (
                jsonData, 
                x=> {text=x;},
                x=> {apiError=x;}
                );

            if(dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("encText    : "+text);
                Debug.Log("shared_key : "+(shared_key!=null ? "(set)" : "(null)"));
            }

            // The reply is decrypted with shared_key like the other cipher endpoints.
            if(text!=null)
            {
                //デコード
                byte[] data=Convert.FromBase64String (text);
                LitJson.CalreTo.RC4Util.Cipher (ref data, shared_key);
                text = Encoding.UTF8.GetString (data);
            }

            //Debug
            if(dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : "+text);
            }

            //エラー処理
            if(error==null) {
                error=ErrorHandler;
            }
            if(apiError!=null)
            {
                ThreadUtil.runOnMainThread(()=> {
                    Debug.Log("errorText : "+apiError.error);
                    error.Invoke(ConnectResult.TIMEOUT ,DefaultErrorMessage + (
                        Debug.isDebugBuild 
                        ? "\n"+BaseUrl+url+" "+jsonData.ToJson ()+ "\n" + apiError.error 
                        : ""
                        ), null, apiError);
                });
                dataContainer.addDebugLog("ERROR!! "+apiError.error);
                dataContainer.addDebugLog("UID="+dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
                yield break;
            }
            // The parsed ReceivePresentMultiResponse goes to success, and any error goes to the
            // handler chosen above.
            ParseResponse<ReceivePresentMultiResponse> (
                url
                , text
                , json =>ReceivePresentMultiResponse.Parse (json), x => success(x), error);
        }
        #endregion
    
        #region PayoutCard (カード受取)

        /// <summary>
        /// カード受取.
        /// </summary>
        public IEnumerator requestPayoutCard(IEnumerable<string> userCardIds ,System.Action<PayoutCardResponse> success ,RpcoderErrorHandler error=null ,System.Action<float> reportProgress=null ,System.Action throwIfCancelRequested=null)
        {
            // Same base fields; the card ids are added below in the same brace format that
            // requestReceivePresent uses.
            var param = new Dictionary<string, string>();
            param["akey"] = dataContainer.EncodedPublicKey;
            param["userId"] = "" + dataContainer.UserID;
            param["titleName"] = ConstParam.titleName;
            DebugUtil.Log("カードIDす" +userCardIds);
            {
                // Example: ids "10" and "11" give {"10","11"}, and no ids give {}. Each id is also
                // written with Debug.LogError as it is appended.
                int i = 0;
                var strbuf=new System.Text.StringBuilder();
                strbuf.Append("{");
                foreach(var e in userCardIds)
                {
                    
                    if(i!=0) strbuf.Append(",");
                    strbuf.Append("\"");
                    strbuf.Append(e.ToString());
                    strbuf.Append("\"");
                    Debug.LogError(e.ToString());
                    i++;
                }
                strbuf.Append("}");
                // Sent as a single form value under "userCardIds".
                param["userCardIds"] = strbuf.ToString();
            }

            var url = "PayoutCard";

            //API通信
            LitJson.JsonData jsonData = null;
            yield return ApiManager.Instance.postAwaiter (
                System.IO.Path.Combine (BaseUrl, url), 
                param
                ,"akey"
                , x=> {jsonData=x;});

            //Debug
            dataContainer.addDebugLog("URL     : "+BaseUrl+url);
            dataContainer.addDebugLog("REQUEST : "+ApiManager.Instance.CreateRequest(url, param,"akey"));
            dataContainer.addDebugLog("RESPONSE: "+jsonData);

            ApiWwwError apiError = null;
            string text = null;
            yield return ApiManager.Instance.postAwaiter (
                jsonData, 
                x=> {text=x;},
                x=> {apiError=x;}
            );

            // Unlike the cipher endpoints, this reply is Base64 followed by zlib and is not run
            // through RC4. For that reason no encText or shared_key line is logged here.
            byte[] data=null;
            if(text!=null)
            {
                data=Convert.FromBase64String (text);
                var compress = new System.IO.MemoryStream (data);
                var decompress = new System.IO.MemoryStream ();
                // The ZlibStream inflates whatever is written into it and sends the output to
                // decompress. The final true keeps decompress open, so its bytes can still be read
                // after the ZlibStream is done with it.
                var zlib = new Ionic.Zlib.ZlibStream (decompress, Ionic.Zlib.CompressionMode.Decompress, true);
                // A single Read copies at most 2048000 bytes of the Base64-decoded payload into
                // this buffer, and only readSize bytes are passed to the inflater.
                data = new byte[2048000];
                int readSize = compress.Read (data, 0, data.Length);
                zlib.Write (data, 0, readSize);
                // Flush pushes the inflated output into decompress before ToArray collects it; the
                // collected bytes are then decoded as UTF-8.
                zlib.Flush();
                text = System.Text.Encoding.UTF8.GetString (decompress.ToArray ());
            }
            // Drops the reference to the large buffer once the text is built.
            data=null;

            //Debug
            if(dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : "+text);
            }

            //エラー処理
            if(error==null) {
                error=ErrorHandler;
            }
            // Because decoding runs before this check, a call that failed reaches here with text
            // still null.
            if(apiError!=null)
            {
                ThreadUtil.runOnMainThread(()=> {
                    Debug.Log("errorText : "+apiError.error);
                    error.Invoke(ConnectResult.TIMEOUT ,DefaultErrorMessage + (
                        Debug.isDebugBuild 
                        ? "\n"+BaseUrl+url+" "+jsonData.ToJson ()+ "\n" + apiError.error 
                        : ""
                        ), null, apiError);
                });
                dataContainer.addDebugLog("ERROR!! "+apiError.error);
                dataContainer.addDebugLog("UID="+dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
                yield break;
            }
            // PayoutCardResponse.Parse receives the inflated text, not cipher output.
            ParseResponse<PayoutCardResponse> (
                url
                , text
                , json =>PayoutCardResponse.Parse (json), x => success(x), error);
        }
        #endregion
    
        #region UpdateCardLock (カードロック or ロック解除)

        /// <summary>
        /// カードロック or ロック解除.
        /// </summary>
        public IEnumerator requestUpdateCardLock(string usercardId ,int lockflag ,System.Action<UpdateCardLockResponse> success ,RpcoderErrorHandler error=null ,System.Action<float> reportProgress=null ,System.Action throwIfCancelRequested=null)
        {
            // Sends one card id and a lock flag on top of the base fields.
            var param = new Dictionary<string, string>();
            param["akey"] = dataContainer.EncodedPublicKey;
            param["userId"] = "" + dataContainer.UserID;
            // usercardId is stored exactly as passed, and lockflag is converted with Tostr.
            param["usercardId"]=usercardId;
            param["lockflag"]= lockflag.Tostr();
            param["titleName"] = ConstParam.titleName;
            var url = "UpdateCardLock";

            //API通信
            LitJson.JsonData jsonData = null;
            yield return ApiManager.Instance.postAwaiter (
                System.IO.Path.Combine (BaseUrl, url), 
                param
                ,"akey"
                , x=> {jsonData=x;});

            //Debug
            dataContainer.addDebugLog("URL     : "+BaseUrl+url);
            dataContainer.addDebugLog("REQUEST : "+ApiManager.Instance.CreateRequest(url, param,"akey"));
            dataContainer.addDebugLog("RESPONSE: "+jsonData);

            ApiWwwError apiError = null;
            string text = null;
            // From here on the flow is the same as the other RC4 endpoints.
            yield return ApiManager.Instance.postAwaiter (
                jsonData, 
                x=> {text=x;},
                x=> {apiError=x;}
                );

            if(dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("encText    : "+text);
                Debug.Log("shared_key : "+(shared_key!=null ? "(set)" : "(null)"));
            }

            if(text!=null)
            {
                //デコード
                byte[] data=Convert.FromBase64String (text);
                // The response is decrypted in place with shared_key and then read as UTF-8.
                LitJson.CalreTo.RC4Util.Cipher (ref data, shared_key);
                text = Encoding.UTF8.GetString (data);
            }

            //Debug
            if(dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : "+text);
            }

            //エラー処理
            if(error==null) {
                error=ErrorHandler;
            }
            if(apiError!=null)
            {
                ThreadUtil.runOnMainThread(()=> {
                    Debug.Log("errorText : "+apiError.error);
                    error.Invoke(ConnectResult.TIMEOUT ,DefaultErrorMessage + (
                        Debug.isDebugBuild 
                        ? "\n"+BaseUrl+url+" "+jsonData.ToJson ()+ "\n" + apiError.error 
                        : ""
                        ), null, apiError);
                });
                dataContainer.addDebugLog("ERROR!! "+apiError.error);
                dataContainer.addDebugLog("UID="+dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
                yield break;
            }
            // UpdateCardLockResponse.Parse turns the text into the value handed to success.
            ParseResponse<UpdateCardLockResponse> (
                url
                , text
                , json =>UpdateCardLockResponse.Parse (json), x => success(x), error);
        }
        #endregion
    
        #region CompositionCard (エクスカード決定戦)

        /// <summary>
        /// エクスカード決定戦.
        /// </summary>
        public IEnumerator requestCompositionCard(string userCardId ,string money ,System.Action<CompositionCardResponse> success ,RpcoderErrorHandler error=null ,System.Action<float> reportProgress=null ,System.Action throwIfCancelRequested=null)
        {
            // Base fields, plus the card id and amount below.
            var param = new Dictionary<string, string>();
            param["akey"] = dataContainer.EncodedPublicKey;
            param["userId"] = "" + dataContainer.UserID;

            param["userCardId"]= userCardId;
            // money arrives already as a string and is forwarded unchanged, with no numeric check.
            param["money"]= money;
            param["titleName"] = ConstParam.titleName;
            var url = "CompositionCard";

            //API通信
            LitJson.JsonData jsonData = null;
            yield return ApiManager.Instance.postAwaiter (
                System.IO.Path.Combine (BaseUrl, url), 
                param
                ,"akey"
                , x=> {jsonData=x;});

            //Debug
            dataContainer.addDebugLog("URL     : "+BaseUrl+url);
            dataContainer.addDebugLog("REQUEST : "+ApiManager.Instance.CreateRequest(url, param,"akey"));
            dataContainer.addDebugLog("RESPONSE: "+jsonData);

            ApiWwwError apiError = null;
            string text = null;
            yield return ApiManager.Instance.postAwaiter (
                jsonData, 
                x=> {text=x;},
                x=> {apiError=x;}
                );

            // Like requestPayoutCard, this reply is Base64 followed by zlib, inflated from at most
            // 2048000 decoded bytes, and it is not RC4-decrypted.
            byte[] data=null;
            if(text!=null)
            {
                data=Convert.FromBase64String (text);
                var compress = new System.IO.MemoryStream (data);
                var decompress = new System.IO.MemoryStream ();
                var zlib = new Ionic.Zlib.ZlibStream (decompress, Ionic.Zlib.CompressionMode.Decompress, true);
                data = new byte[2048000];
                int readSize = compress.Read (data, 0, data.Length);
                zlib.Write (data, 0, readSize);
                zlib.Flush();
                // The text comes from the inflated bytes gathered in decompress, not from the
                // buffer.
                text = System.Text.Encoding.UTF8.GetString (decompress.ToArray ());
            }
            data=null;

            //Debug
            if(dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : "+text);
            }

            //エラー処理
            if(error==null) {
                error=ErrorHandler;
            }
            // The failure path is the same as in the other methods and returns before
            // CompositionCardResponse is parsed.
            if(apiError!=null)
            {
                ThreadUtil.runOnMainThread(()=> {
                    Debug.Log("errorText : "+apiError.error);
                    error.Invoke(ConnectResult.TIMEOUT ,DefaultErrorMessage + (
                        Debug.isDebugBuild 
                        ? "\n"+BaseUrl+url+" "+jsonData.ToJson ()+ "\n" + apiError.error 
                        : ""
                        ), null, apiError);
                });
                dataContainer.addDebugLog("ERROR!! "+apiError.error);
                dataContainer.addDebugLog("UID="+dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
                yield break;
            }
            ParseResponse<CompositionCardResponse> (
                url
                , text
                , json =>CompositionCardResponse.Parse (json), x => success(x), error);
        }
        #endregion
    
        #region CompositionCardEx (カード錬金 拡張)

        /// <summary>
        /// カード錬金 拡張.
        /// </summary>
        public IEnumerator requestCompositionCardEx(string userCardId ,string money ,int beforeLv ,int afterLv ,System.Action<CompositionCardExResponse> success ,RpcoderErrorHandler error=null ,System.Action<float> reportProgress=null ,System.Action throwIfCancelRequested=null)
        {
            // Base fields, plus card id, amount and two levels below.
            var param = new Dictionary<string, string>();
            param["akey"] = dataContainer.EncodedPublicKey;
            param["userId"] = "" + dataContainer.UserID;

            param["userCardId"]= userCardId;
            param["money"]= money;
            // Both levels go through Tostr, so they reach the server as text like the other
            // values. The method does not compare beforeLv with afterLv.
            param["beforeLv"]= beforeLv.Tostr();
            param["afterLv"]= afterLv.Tostr();
            param["titleName"] = ConstParam.titleName;
            var url = "CompositionCardEx";

            //API通信
            LitJson.JsonData jsonData = null;
            yield return ApiManager.Instance.postAwaiter (
                System.IO.Path.Combine (BaseUrl, url), 
                param
                ,"akey"
                , x=> {jsonData=x;});

            //Debug
            dataContainer.addDebugLog("URL     : "+BaseUrl+url);
            dataContainer.addDebugLog("REQUEST : "+ApiManager.Instance.CreateRequest(url, param,"akey"));
            dataContainer.addDebugLog("RESPONSE: "+jsonData);

            ApiWwwError apiError = null;
            string text = null;
            yield return ApiManager.Instance.postAwaiter (
                jsonData, 
                x=> {text=x;},
                x=> {apiError=x;}
            );

            if(dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("encText    : "+text);
                Debug.Log("shared_key : "+(shared_key!=null ? "(set)" : "(null)"));
            }

            // Unlike requestCompositionCard, this extended call uses the RC4 path with shared_key
            // rather than zlib.
            if(text!=null)
            {
                //デコード
                byte[] data=Convert.FromBase64String (text);
                LitJson.CalreTo.RC4Util.Cipher (ref data, shared_key);
                text = Encoding.UTF8.GetString (data);
            }

            //Debug
            if(dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("text      : "+text);
            }

            //エラー処理
            if(error==null) {
                error=ErrorHandler;
            }
            if(apiError!=null)
            {
                ThreadUtil.runOnMainThread(()=> {
                    Debug.Log("errorText : "+apiError.error);
                    error.Invoke(ConnectResult.TIMEOUT ,DefaultErrorMessage + (
                        Debug.isDebugBuild 
                        ? "\n"+BaseUrl+url+" "+jsonData.ToJson ()+ "\n" + apiError.error 
                        : ""
                        ), null, apiError);
                });
                dataContainer.addDebugLog("ERROR!! "+apiError.error);
                dataContainer.addDebugLog("UID="+dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
                yield break;
            }
            // CompositionCardExResponse.Parse produces the value that success receives, and any
            // error goes to the handler chosen above.
            ParseResponse<CompositionCardExResponse> (
                url
                , text
                , json =>CompositionCardExResponse.Parse (json), x => success(x), error);
        }
        #endregion
    
    }
}
#endregion
