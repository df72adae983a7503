/*
 * Sends a set of API requests (iOS and Android purchase verification, scratch and step-up gacha
 * calls, and player purchases and mission fetch) and hands each parsed reply to a callback. Every
 * method is an iterator with the same steps: build a JsonData body, re-yield whatever ApiWww
 * yields while the request runs, Base64-decode the returned text and pass it through
 * RC4Util.Cipher with shared_key, then either report the error or step ParseResponse with the
 * response type's Parse method. The methods share the connecter's dataContainer (verbose-log flag,
 * debug log, user ID, encoded public key), shared_key, BaseUrl, DefaultErrorMessage and the
 * fallback ErrorHandler. Nothing runs until the returned enumerator is iterated, so callers must
 * drive it to the end, for example as a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LitJson;
using CalreTo.SummonRoad;
using LitJson.CalreTo;
using ResultCode=ApiWww.Result.Code;


namespace CalreTo.SummonRoad
{
	public partial class Connecter : ConnecterInterface, IResponseRaiser
	{
		#region Other_API






        /// <summary>
        /// Posts an iOS store receipt for verification. reportProgress and throwIfCancelRequested
        /// are passed straight to ApiWww. success receives the parsed PaymentIOSResponse. If error
        /// is null, the connecter's ErrorHandler is used instead.
        /// </summary>
        public IEnumerator PaymentIOS(
            string receipt,
            string transaction_id,
            string[] item_key,
            Action<float> reportProgress,
            Action throwIfCancelRequested,
            Action<PaymentIOSResponse> success,
            RpcoderErrorHandler error)
        {
            string url = "/api/iap/verify/ios";
            JsonData jsonData = new JsonData();
            
			/* リクエストJSONの生成 */
			jsonData.SetValue("app_store", 1);
			// The body is a flat object: app_store fixed at 1 (set just above), the receipt string
			// unchanged, the purchase ID and the item keys.
			jsonData.SetValue("receipt", receipt);
			// 購入ID
			jsonData.SetValue("transaction_id", transaction_id);
            // The whole string array becomes one value under item_key, so every key in it goes out
            // in this single request.
            jsonData.SetValue("item_key", item_key); 
			// encText and errorText are set only through the two lambdas given to ApiWww, so they
			// hold results only after the foreach below has finished.
			string encText = null;
			ApiWwwError errorText = null;
			// Each object ApiWww yields is yielded again, so whatever is iterating this method
			// waits on it too. If an exception escapes ApiWww here, it surfaces from the caller's
			// MoveNext and none of the steps below run.
			foreach (object current in ApiWww(reportProgress, url, jsonData, x => encText = x, x => errorText = x, throwIfCancelRequested))
			{
				yield return current;
			}
			// The raw Base64 text is logged only when EnableVerboseDebugLog is on. The decoded
			// text is logged the same way after decryption.
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : "+encText);
			}
			if (encText != null)
			{
				// FromBase64String throws FormatException on malformed input, which ends the
				// iterator with that exception before either the error or the success path is
				// reached.
				byte[] enc = Convert.FromBase64String(encText);
				// Cipher takes the array by ref, so whatever array it leaves in enc, transformed
				// with shared_key, is what gets read as UTF-8 next.
				RC4Util.Cipher(ref enc, shared_key);
				encText = Encoding.UTF8.GetString(enc);
			}
			if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : "+encText);
			
			RpcoderErrorHandler errorHandler;
			// A null error argument falls back to the connecter's own ErrorHandler, so the error
			// path below always has a handler to call.
			if(null == error) errorHandler = this.ErrorHandler;
			else errorHandler =  error;
			
			// Decryption above runs whenever text came back, but a non-null errorText still wins:
			// success is then never called.
			if(null != errorText)
			{
				// The handler is not called here but queued through ThreadUtil.runOnMainThread.
				// The lambda captures errorText, url and jsonData.
				ThreadUtil.runOnMainThread (()=>
				{
					Debug.Log("errorText : "+errorText.error);
					// Any error from ApiWww is reported as ResultCode.TIMEOUT, whatever errorText
					// holds. In debug builds the message also carries BaseUrl plus path, the
					// request JSON and the raw error; in other builds it is only
					// DefaultErrorMessage. The third argument is null because nothing was parsed.
					errorHandler(
						ResultCode.TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild?"\n"+BaseUrl+url+" "+jsonData.ToJson()+"\n"+errorText.error:string.Empty),
						null, errorText);
				});

                // These debug-log writes run directly in this iterator, not inside the queued
                // callback. saveDebugLog comes after the three entries so that all of them are
                // included when the log is saved.
                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
			}
			else
			{
				// ParseResponse is itself an enumerator. It is stepped by hand so its yields pass
				// through to the caller. It gets the method name, the decoded text (null if ApiWww
				// set neither output) and the type's Parse function.
				var ___it31 = ParseResponse<PaymentIOSResponse>("PaymentIOS", encText,
				                                                PaymentIOSResponse.Parse, 
				                                                success, errorHandler);
				while(___it31.MoveNext())
				{
					yield return ___it31.Current;
				}
			}
        }

        /// <summary>
        /// Same flow as PaymentIOS, for an Android purchase. sku is sent under product_id, orderId
        /// and purchase go under their own keys, and there is no app_store field.
        /// </summary>
        public IEnumerator PaymentAndroid(
            string sku,
            string orderId,
            string purchase,
            Action<float> reportProgress,
            Action throwIfCancelRequested,
            Action<PaymentAndroidResponse> success,
            RpcoderErrorHandler error)
        {
            string url = "/api/iap/verify/android";
            JsonData jsonData = new JsonData();
            
			/* リクエストJSONの生成 */
			jsonData.SetValue("product_id", sku);
			// Key names differ in style within one body (product_id versus orderId) and are sent
			// exactly as written here.
			jsonData.SetValue("orderId", orderId);
			// 購入ID
			jsonData.SetValue("purchase", purchase);
            
			string encText = null;
			ApiWwwError errorText = null;
			// ApiWww receives only the endpoint path. In this method BaseUrl appears only in the
			// debug error message below.
			foreach (object current in ApiWww(reportProgress, url, jsonData, x => encText = x, x => errorText = x, throwIfCancelRequested))
			{
				yield return current;
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : "+encText);
			}
			if (encText != null)
			{
				byte[] enc = Convert.FromBase64String(encText);
				RC4Util.Cipher(ref enc, shared_key);
				// Invalid UTF-8 byte sequences become U+FFFD replacement characters rather than
				// throwing, so undecodable output reaches ParseResponse as garbled text instead of
				// failing here.
				encText = Encoding.UTF8.GetString(enc);
			}
			if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : "+encText);
			
			RpcoderErrorHandler errorHandler;
			if(null == error) errorHandler = this.ErrorHandler;
			else errorHandler =  error;
			
			// When ApiWww reported an error, ParseResponse is skipped entirely, even if encText
			// was also set and decoded above.
			if(null != errorText)
			{
				ThreadUtil.runOnMainThread (()=>
				{
					Debug.Log("errorText : "+errorText.error);
					errorHandler(
						ResultCode.TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild?"\n"+BaseUrl+url+" "+jsonData.ToJson()+"\n"+errorText.error:string.Empty),
						null, errorText);
				});

                // The user ID and encoded public key are appended after the error line, so the
                // saved log shows which account the failure belongs to.
                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
			}
			else
			{
				// Only the response type, its Parse delegate and the name string differ between
				// endpoints at this step.
				var ___it33 = ParseResponse<PaymentAndroidResponse>("PaymentAndroid", encText,
				                                                PaymentAndroidResponse.Parse, 
				                                                success, errorHandler);
				while(___it33.MoveNext())
				{
					yield return ___it33.Current;
				}
			}
        }


        /// <summary>
        /// Fetches scratch data for one gacha. gachaId is the only field in the body.
        /// </summary>
        public IEnumerator GetScratchList(
            int gachaId,
            Action<float> reportProgress,
            Action throwIfCancelRequested,
            Action<GetScratchListResponse> success,
            RpcoderErrorHandler error)
        {
            string url = "/getscratchlist";
            JsonData jsonData = new JsonData();
            
            /* リクエストJSONの生成 */
            jsonData.SetValue("gachaId", gachaId);
			string encText = null;
			ApiWwwError errorText = null;
			foreach (object current in ApiWww(reportProgress, url, jsonData, x => encText = x, x => errorText = x, throwIfCancelRequested))
			{
				yield return current;
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : "+encText);
			}
			if (encText != null)
			{
				// Every 4 Base64 characters give 3 bytes, less one per trailing '='. For example,
				// a 24-character body ending in one '=' decodes to 17 bytes before Cipher runs.
				byte[] enc = Convert.FromBase64String(encText);
				RC4Util.Cipher(ref enc, shared_key);
				encText = Encoding.UTF8.GetString(enc);
			}
			if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : "+encText);
			
			// The handler is chosen only after the request finishes, so a null error argument
			// means whatever ErrorHandler the connecter holds at that moment.
			RpcoderErrorHandler errorHandler;
			if(null == error) errorHandler = this.ErrorHandler;
			else errorHandler =  error;
			
			if(null != errorText)
			{
				ThreadUtil.runOnMainThread (()=>
				{
					Debug.Log("errorText : "+errorText.error);
					errorHandler(
						ResultCode.TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild?"\n"+BaseUrl+url+" "+jsonData.ToJson()+"\n"+errorText.error:string.Empty),
						null, errorText);
				});

                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
			}
			else
			{
				// Parsing failures are left to ParseResponse and the chosen errorHandler. This
				// method adds no checks of its own on the decoded text.
				var ___it35 = ParseResponse<GetScratchListResponse>("GetScratchList", encText,
				                                                GetScratchListResponse.Parse, 
				                                                success, errorHandler);
				while(___it35.MoveNext())
				{
					yield return ___it35.Current;
				}
			}
        }

        /// <summary>
        /// Resets the scratch state of the given gacha. It is built like GetScratchList apart from
        /// the path and the response type.
        /// </summary>
        public IEnumerator ResetScratch(
            int gachaId,
            Action<float> reportProgress,
            Action throwIfCancelRequested,
            Action<ResetScratchResponse> success,
            RpcoderErrorHandler error)
        {
            string url = "/resetscratch";
            JsonData jsonData = new JsonData();
            
            /* リクエストJSONの生成 */
            jsonData.SetValue("gachaId", gachaId);
			string encText = null;
			ApiWwwError errorText = null;
			// The same reportProgress delegate is passed through, so progress reported for this
			// request reaches the caller unchanged.
			foreach (object current in ApiWww(reportProgress, url, jsonData, x => encText = x, x => errorText = x, throwIfCancelRequested))
			{
				yield return current;
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : "+encText);
			}
			if (encText != null)
			{
				byte[] enc = Convert.FromBase64String(encText);
				RC4Util.Cipher(ref enc, shared_key);
				encText = Encoding.UTF8.GetString(enc);
			}
			if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : "+encText);
			
			RpcoderErrorHandler errorHandler;
			if(null == error) errorHandler = this.ErrorHandler;
			else errorHandler =  error;
			
			if(null != errorText)
			{
				ThreadUtil.runOnMainThread (()=>
				{
					Debug.Log("errorText : "+errorText.error);
					errorHandler(
						ResultCode.TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild?"\n"+BaseUrl+url+" "+jsonData.ToJson()+"\n"+errorText.error:string.Empty),
						null, errorText);
				});

                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
			}
			else
			{
				var ___it37 = ParseResponse<ResetScratchResponse>("ResetScratch", encText,
				                                                ResetScratchResponse.Parse, 
				                                                success, errorHandler);
				while(___it37.MoveNext())
				{
					yield return ___it37.Current;
				}
			}
        }

        /// <summary>
        /// Records one scratched position. The body carries gachaId, scratchPannelId and pos as
        /// three integer fields.
        /// </summary>
        public IEnumerator SetScratchedPos(
            int gachaId,
            int scratchPannelId,
            int pos,
            Action<float> reportProgress,
            Action throwIfCancelRequested,
            Action<SetScratchedPosResponse> success,
            RpcoderErrorHandler error)
        {
            string url = "/setscratchedpos";
            JsonData jsonData = new JsonData();
            
            /* リクエストJSONの生成 */
            jsonData.SetValue("gachaId", gachaId);
            jsonData.SetValue("scratchPannelId", scratchPannelId);
            // No range check is made on pos or the IDs here: any int, including zero or a negative
            // value, is sent as given.
            jsonData.SetValue("pos", pos);
			string encText = null;
			ApiWwwError errorText = null;
			foreach (object current in ApiWww(reportProgress, url, jsonData, x => encText = x, x => errorText = x, throwIfCancelRequested))
			{
				yield return current;
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : "+encText);
			}
			if (encText != null)
			{
				byte[] enc = Convert.FromBase64String(encText);
				RC4Util.Cipher(ref enc, shared_key);
				encText = Encoding.UTF8.GetString(enc);
			}
			if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : "+encText);
			
			RpcoderErrorHandler errorHandler;
			if(null == error) errorHandler = this.ErrorHandler;
			else errorHandler =  error;
			
			if(null != errorText)
			{
				ThreadUtil.runOnMainThread (()=>
				{
					Debug.Log("errorText : "+errorText.error);
					errorHandler(
						ResultCode.TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild?"\n"+BaseUrl+url+" "+jsonData.ToJson()+"\n"+errorText.error:string.Empty),
						null, errorText);
				});

                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
			}
			else
			{
				// success runs only if ParseResponse calls it. This method never calls it
				// directly.
				var ___it39 = ParseResponse<SetScratchedPosResponse>("SetScratchedPos", encText,
				                                                SetScratchedPosResponse.Parse, 
				                                                success, errorHandler);
				while(___it39.MoveNext())
				{
					yield return ___it39.Current;
				}
			}
        }

        /// <summary>
        /// Fetches step-up data for the given gacha. The body holds only gachaId.
        /// </summary>
        public IEnumerator GetStepUp(
            int gachaId,
            Action<float> reportProgress,
            Action throwIfCancelRequested,
            Action<GetStepUpResponse> success,
            RpcoderErrorHandler error)
        {
            string url = "/getstepup";
            JsonData jsonData = new JsonData();
            
            /* リクエストJSONの生成 */
            jsonData.SetValue("gachaId", gachaId);
			string encText = null;
			ApiWwwError errorText = null;
			foreach (object current in ApiWww(reportProgress, url, jsonData, x => encText = x, x => errorText = x, throwIfCancelRequested))
			{
				yield return current;
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : "+encText);
			}
			if (encText != null)
			{
				byte[] enc = Convert.FromBase64String(encText);
				RC4Util.Cipher(ref enc, shared_key);
				encText = Encoding.UTF8.GetString(enc);
			}
			if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : "+encText);
			
			RpcoderErrorHandler errorHandler;
			if(null == error) errorHandler = this.ErrorHandler;
			else errorHandler =  error;
			
			// On this path the lambda builds its message from jsonData.ToJson(), so in debug
			// builds the logged request shows the gachaId that was sent.
			if(null != errorText)
			{
				ThreadUtil.runOnMainThread (()=>
				{
					Debug.Log("errorText : "+errorText.error);
					errorHandler(
						ResultCode.TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild?"\n"+BaseUrl+url+" "+jsonData.ToJson()+"\n"+errorText.error:string.Empty),
						null, errorText);
				});

                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
			}
			else
			{
				var ___it41 = ParseResponse<GetStepUpResponse>("GetStepUp", encText,
				                                                GetStepUpResponse.Parse, 
				                                                success, errorHandler);
				while(___it41.MoveNext())
				{
					yield return ___it41.Current;
				}
			}
        }
		#endregion

		#region Player_API
        /// <summary>
        /// Takes nothing but the callbacks. The body is a fresh JsonData with no values set.
        /// </summary>
        public IEnumerator BuyFriendMax(
            Action<float> reportProgress,
            Action throwIfCancelRequested,
            Action<BuyFriendMaxResponse> success,
            RpcoderErrorHandler error)
        {
            string url = "/buyfriendmax";
            JsonData jsonData = new JsonData();
            
            /* リクエストJSONの生成 */
			string encText = null;
			// With no fields added above, ApiWww is handed the empty JsonData as the request body.
			ApiWwwError errorText = null;
			foreach (object current in ApiWww(reportProgress, url, jsonData, x => encText = x, x => errorText = x, throwIfCancelRequested))
			{
				yield return current;
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : "+encText);
			}
			if (encText != null)
			{
				byte[] enc = Convert.FromBase64String(encText);
				RC4Util.Cipher(ref enc, shared_key);
				encText = Encoding.UTF8.GetString(enc);
			}
			if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : "+encText);
			
			RpcoderErrorHandler errorHandler;
			if(null == error) errorHandler = this.ErrorHandler;
			else errorHandler =  error;
			
			if(null != errorText)
			{
				ThreadUtil.runOnMainThread (()=>
				{
					Debug.Log("errorText : "+errorText.error);
					errorHandler(
						ResultCode.TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild?"\n"+BaseUrl+url+" "+jsonData.ToJson()+"\n"+errorText.error:string.Empty),
						null, errorText);
				});

                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
			}
			else
			{
				// The decoded reply is the only input to BuyFriendMaxResponse.Parse. No request
				// value is passed along with it.
				var ___it43 = ParseResponse<BuyFriendMaxResponse>("BuyFriendMax", encText,
				                                                BuyFriendMaxResponse.Parse, 
				                                                success, errorHandler);
				while(___it43.MoveNext())
				{
					yield return ___it43.Current;
				}
			}
        }

        /// <summary>
        /// バッジ購入回数MAX
        /// </summary>
        public IEnumerator BuyBadgeMax(
            Action<float> reportProgress,
            Action throwIfCancelRequested,
            Action<BuyBadgeMaxResponse> success,
            RpcoderErrorHandler error)
        {
            // As in BuyFriendMax, nothing is added to jsonData, so the request carries no
            // caller-supplied fields.
            string url = "/buybadgemax";
            JsonData jsonData = new JsonData();
            
            /* リクエストJSONの生成 */
			string encText = null;
			ApiWwwError errorText = null;
			foreach (object current in ApiWww(reportProgress, url, jsonData, x => encText = x, x => errorText = x, throwIfCancelRequested))
			{
				yield return current;
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : "+encText);
			}
			if (encText != null)
			{
				byte[] enc = Convert.FromBase64String(encText);
				RC4Util.Cipher(ref enc, shared_key);
				encText = Encoding.UTF8.GetString(enc);
			}
			if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : "+encText);
			
			RpcoderErrorHandler errorHandler;
			if(null == error) errorHandler = this.ErrorHandler;
			else errorHandler =  error;
			
			if(null != errorText)
			{
				ThreadUtil.runOnMainThread (()=>
				{
					Debug.Log("errorText : "+errorText.error);
					errorHandler(
						ResultCode.TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild?"\n"+BaseUrl+url+" "+jsonData.ToJson()+"\n"+errorText.error:string.Empty),
						null, errorText);
				});

                // The three debug-log entries are written even when verbose logging is off. Only
                // the Debug.Log calls above depend on that flag.
                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
			}
			else
			{
				var ___it45 = ParseResponse<BuyBadgeMaxResponse>("BuyBadgeMax", encText,
				                                                BuyBadgeMaxResponse.Parse, 
				                                                success, errorHandler);
				while(___it45.MoveNext())
				{
					yield return ___it45.Current;
				}
			}
        }
        /// <summary>
        /// マイミッション情報取得
        /// </summary>
        public IEnumerator GetMission(
            Action<float> reportProgress,
            Action throwIfCancelRequested,
            Action<GetMissionResponse> success,
            RpcoderErrorHandler error)
        {
            // Fetches mission data with an empty body. All identification is left to whatever
            // ApiWww adds.
            string url = "/getmission";
            JsonData jsonData = new JsonData();
            
            /* リクエストJSONの生成 */
			string encText = null;
			ApiWwwError errorText = null;
			foreach (object current in ApiWww(reportProgress, url, jsonData, x => encText = x, x => errorText = x, throwIfCancelRequested))
			{
				yield return current;
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : "+encText);
			}
			if (encText != null)
			{
				byte[] enc = Convert.FromBase64String(encText);
				RC4Util.Cipher(ref enc, shared_key);
				encText = Encoding.UTF8.GetString(enc);
			}
			if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : "+encText);
			
			RpcoderErrorHandler errorHandler;
			if(null == error) errorHandler = this.ErrorHandler;
			else errorHandler =  error;
			
			if(null != errorText)
			{
				ThreadUtil.runOnMainThread (()=>
				{
					Debug.Log("errorText : "+errorText.error);
					errorHandler(
						ResultCode.TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild?"\n"+BaseUrl+url+" "+jsonData.ToJson()+"\n"+errorText.error:string.Empty),
						null, errorText);
				});

                dataContainer.addDebugLog("ERROR!! " + errorText.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
			}
			else
			{
				var ___it47 = ParseResponse<GetMissionResponse>("GetMission", encText,
				                                                GetMissionResponse.Parse, 
				                                                success, errorHandler);
				while(___it47.MoveNext())
				{
					// The iterator finishes once ParseResponse's enumerator is exhausted. Callers
					// that stop iterating early may leave success or the error handler uncalled.
					yield return ___it47.Current;
				}
			}
        }
        #endregion
    }
}
