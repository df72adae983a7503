/*
 * Sends nine clan requests to a server and delivers each decoded reply to a caller's callbacks, as
 * coroutine-style IEnumerator methods. Every method builds a JSON request from GetRequestParameter
 * plus its own arguments, then hands it to ApiHttpWww.Rpcoder with three callbacks that share two
 * locals: one stores the reply text, one stores a transport error, and the last reads both. That
 * last callback turns the Base64 reply back into bytes, runs it through RC4Util.Cipher with
 * shared_key and reads it as UTF-8. It then either reports the transport error on the main thread
 * or passes the text to ParseResponse with the matching response type's Parse. Each method
 * forwards every step of the request enumerable, so the caller's coroutine runner drives the
 * request.
 */
using System;
using System.Text;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using ThreadPriority = UnityEngine.ThreadPriority;

namespace CalreTo
{
namespace SummonRoad
{
		public partial class Connecter :
  		ConnecterInterface,
		IResponseRaiser
		{
			/// <summary>
			/// Sends the request built by GetRequestParameter with no added parameters.
			/// reportProgress and throwIfCancelRequested go straight to ApiHttpWww.Rpcoder. success
			/// and error go to ParseResponse, and error is also used for transport failures.
			/// </summary>
			public IEnumerator GetClan (
				Action<float> reportProgress,
				Action throwIfCancelRequested,
				Action<GetClanResponse> success,
				RpcoderErrorHandler error
			)
			{
				const string apiName = "GetClan";
				// Built fresh on every call. The same object is serialized again in the
				// debug-build error message, so that message shows the exact request that was
				// sent.
				JsonData requestParams = GetRequestParameter(apiName);

				// These two locals are the only link between the callbacks. The completion
				// callback sees a result only if the text or error callback ran before it.
				string encText = null;
				ApiWwwError apiWwwError = null;

				// The endpoint string is the same for every method in this class. Only the apiName
				// inside the JSON body tells the requests apart.
				IEnumerable request = ApiHttpWww.Rpcoder ("Rpcoder", requestParams.ToJson(), reportProgress, throwIfCancelRequested,
					(text) => { encText = text; },
					(wwwError) => { apiWwwError = wwwError; },
					() =>
				{
				    // When verbose logging is on, this logs the reply still in its encoded form,
				    // so it can be compared with the decoded text logged below.
				    if (dataContainer.EnableVerboseDebugLog) {
						Debug.Log("encText    : " + encText);
					}
			        // Runs only when text arrived. If there was a transport error and no text,
			        // encText stays null and the error branch below never reads it.
			        if (encText != null) {
						// Convert.FromBase64String throws FormatException on malformed input, and
						// nothing in this callback catches it.
						byte[] bytes = Convert.FromBase64String(encText);
						// Cipher works on the array in place through ref, so bytes holds the
						// deciphered result when it returns.
						LitJson.CalreTo.RC4Util.Cipher(ref bytes, shared_key);
						// Invalid UTF-8 sequences become replacement characters rather than
						// throwing. Garbled deciphered bytes therefore reach ParseResponse as odd
						// text, not as an exception.
						encText = Encoding.UTF8.GetString(bytes);
					}
			        if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : " + encText);

                    // Runs before the branch, so both the transport-error path and ParseResponse
                    // get a non-null handler. Because error is a captured parameter, the
                    // substitution also applies to the main-thread lambda.
                    if (error == null) error = ErrorHandler; 

			        // A transport error wins over any text that also arrived: that text is decoded
			        // and logged but never parsed.
			        if (apiWwwError != null)
			        {
				        // Only the handler call is moved to the main thread. The addDebugLog and
				        // saveDebugLog calls below run on whatever thread runs this callback, so
				        // they may finish before the handler is invoked.
				        ThreadUtil.runOnMainThread(() =>
				        {
					        Debug.Log("errorText : " + apiWwwError.error);
					        // Every transport error is reported with the TIMEOUT code, whatever
					        // its actual cause. In a release build the message is just
					        // DefaultErrorMessage. In a debug build it is DefaultErrorMessage, a
					        // newline, BaseUrl joined directly to apiName, the request JSON, a
					        // newline and the error text.
					        error(TIMEOUT
					              , DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n"
					              + BaseUrl + apiName + " " + requestParams.ToJson() + "\n"
					              + apiWwwError.error)
					              , null
					              , apiWwwError
					        );
						});

				        // Four entries are added in order, and the log is saved only after all of
				        // them are added.
				        dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				        dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				        dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				        dataContainer.saveDebugLog();
			        }
			        else
			        {
				        // Runs whenever no transport error arrived. If no text arrived either,
				        // encText is still null when it reaches ParseResponse.
				        ParseResponse<GetClanResponse>(
				              apiName,
				              encText,
				              GetClanResponse.Parse,
				              success,
				              error);
			        }

		        });
				// Each step is forwarded unchanged, so this IEnumerator finishes only when the
				// request enumerable does.
				foreach (object step in request)
				{
					yield return step;
				}
			}

			/// <summary>
			/// Same flow as GetClan, with clanId added to the request parameters.
			/// </summary>
			public IEnumerator GetClanInfo (
				Action<float> reportProgress,
				long clanId,
				Action throwIfCancelRequested,
				Action<GetClanInfoResponse> success,
				RpcoderErrorHandler error
			)
			{
				const string apiName = "GetClanInfo";
				JsonData requestParams = GetRequestParameter(apiName);
				// This reads a params member from the GetRequestParameter result and sets clanId
				// inside it, so that result must already hold a params object. The long is written
				// as a JSON number, for example "clanId":42.
				requestParams["params"]["clanId"] = clanId;

				string encText = null;
				ApiWwwError apiWwwError = null;

				IEnumerable request = ApiHttpWww.Rpcoder ("Rpcoder", requestParams.ToJson(), reportProgress, throwIfCancelRequested,
					(text) => { encText = text; },
					(wwwError) => { apiWwwError = wwwError; },
					() =>
				{
				    if (dataContainer.EnableVerboseDebugLog) {
						Debug.Log("encText    : " + encText);
					}
			        if (encText != null) {
						byte[] bytes = Convert.FromBase64String(encText);
						LitJson.CalreTo.RC4Util.Cipher(ref bytes, shared_key);
						encText = Encoding.UTF8.GetString(bytes);
					}
			        if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : " + encText);

                    if (error == null) error = ErrorHandler; 

			        if (apiWwwError != null)
			        {
				        ThreadUtil.runOnMainThread(() =>
				        {
					        Debug.Log("errorText : " + apiWwwError.error);
					        // The debug message serializes requestParams again, so it includes the
					        // clanId that was sent.
					        error(TIMEOUT
					              , DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n"
					              + BaseUrl + apiName + " " + requestParams.ToJson() + "\n"
					              + apiWwwError.error)
					              , null
					              , apiWwwError
					        );
						});

				        dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				        dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				        dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				        dataContainer.saveDebugLog();
			        }
			        else
			        {
				        // GetClanInfoResponse.Parse is the parser handed to ParseResponse. It is
				        // the only part of the success path that differs from GetClan.
				        ParseResponse<GetClanInfoResponse>(
				              apiName,
				              encText,
				              GetClanInfoResponse.Parse,
				              success,
				              error);
			        }

		        });
				// Forwards the request's steps so the caller's coroutine advances it.
				foreach (object step in request)
				{
					yield return step;
				}
			}

			/// <summary>
			/// Same flow as GetClan with no extra parameters; only apiName and the response type
			/// differ.
			/// </summary>
			public IEnumerator GetClanBase (
				Action<float> reportProgress,
				Action throwIfCancelRequested,
				Action<GetClanBaseResponse> success,
				RpcoderErrorHandler error
			)
			{
				const string apiName = "GetClanBase";
				JsonData requestParams = GetRequestParameter(apiName);

				string encText = null;
				ApiWwwError apiWwwError = null;

				// The reply goes through the same decode chain as every other method here, so a
				// change to the server's encoding must be made in all nine copies.
				IEnumerable request = ApiHttpWww.Rpcoder ("Rpcoder", requestParams.ToJson(), reportProgress, throwIfCancelRequested,
					(text) => { encText = text; },
					(wwwError) => { apiWwwError = wwwError; },
					() =>
				{
				    if (dataContainer.EnableVerboseDebugLog) {
						Debug.Log("encText    : " + encText);
					}
			        if (encText != null) {
						byte[] bytes = Convert.FromBase64String(encText);
						LitJson.CalreTo.RC4Util.Cipher(ref bytes, shared_key);
						encText = Encoding.UTF8.GetString(bytes);
					}
			        if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : " + encText);

                    if (error == null) error = ErrorHandler; 

			        if (apiWwwError != null)
			        {
				        ThreadUtil.runOnMainThread(() =>
				        {
					        Debug.Log("errorText : " + apiWwwError.error);
					        error(TIMEOUT
					              , DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n"
					              + BaseUrl + apiName + " " + requestParams.ToJson() + "\n"
					              + apiWwwError.error)
					              , null
					              , apiWwwError
					        );
						});

				        dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				        dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				        dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				        dataContainer.saveDebugLog();
			        }
			        else
			        {
				        // The reply text is parsed as GetClanBaseResponse.
				        ParseResponse<GetClanBaseResponse>(
				              apiName,
				              encText,
				              GetClanBaseResponse.Parse,
				              success,
				              error);
			        }

		        });
				foreach (object step in request)
				{
					yield return step;
				}
			}

			/// <summary>
			/// Same flow as GetClan with no extra parameters; the reply is parsed as
			/// GetClanEquipResponse.
			/// </summary>
			public IEnumerator GetClanEquip (
				Action<float> reportProgress,
				Action throwIfCancelRequested,
				Action<GetClanEquipResponse> success,
				RpcoderErrorHandler error
			)
			{
				const string apiName = "GetClanEquip";
				JsonData requestParams = GetRequestParameter(apiName);

				string encText = null;
				ApiWwwError apiWwwError = null;

				IEnumerable request = ApiHttpWww.Rpcoder ("Rpcoder", requestParams.ToJson(), reportProgress, throwIfCancelRequested,
					(text) => { encText = text; },
					(wwwError) => { apiWwwError = wwwError; },
					() =>
				{
				    if (dataContainer.EnableVerboseDebugLog) {
						Debug.Log("encText    : " + encText);
					}
			        if (encText != null) {
						byte[] bytes = Convert.FromBase64String(encText);
						LitJson.CalreTo.RC4Util.Cipher(ref bytes, shared_key);
						encText = Encoding.UTF8.GetString(bytes);
					}
			        if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : " + encText);

                    if (error == null) error = ErrorHandler; 

			        if (apiWwwError != null)
			        {
				        ThreadUtil.runOnMainThread(() =>
				        {
					        Debug.Log("errorText : " + apiWwwError.error);
					        // GetClanEquip reports transport errors the same way as the other
					        // methods: code TIMEOUT, no parsed response (null) and the raw
					        // ApiWwwError.
					        error(TIMEOUT
					              , DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n"
					              + BaseUrl + apiName + " " + requestParams.ToJson() + "\n"
					              + apiWwwError.error)
					              , null
					              , apiWwwError
					        );
						});

				        dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				        dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				        dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				        dataContainer.saveDebugLog();
			        }
			        else
			        {
				        // Reached only when apiWwwError is null.
				        ParseResponse<GetClanEquipResponse>(
				              apiName,
				              encText,
				              GetClanEquipResponse.Parse,
				              success,
				              error);
			        }

		        });
				foreach (object step in request)
				{
					yield return step;
				}
			}

			/// <summary>
			/// Sends equipId and value together under params. Neither is range-checked here, so
			/// zero or negative numbers go to the server as given.
			/// </summary>
			public IEnumerator ContributionClanEquip (
				Action<float> reportProgress,
				int equipId,
				int value,
				Action throwIfCancelRequested,
				Action<ContributionClanEquipResponse> success,
				RpcoderErrorHandler error
			)
			{
				const string apiName = "ContributionClanEquip";
				JsonData requestParams = GetRequestParameter(apiName);
				// Assumes GetRequestParameter produced a params object. With equipId 3 and value
				// 10, params gains "equipId":3 and "value":10 next to whatever GetRequestParameter
				// placed there.
				requestParams["params"]["equipId"] = equipId;
				requestParams["params"]["value"] = value;

				string encText = null;
				ApiWwwError apiWwwError = null;

				IEnumerable request = ApiHttpWww.Rpcoder ("Rpcoder", requestParams.ToJson(), reportProgress, throwIfCancelRequested,
					(text) => { encText = text; },
					(wwwError) => { apiWwwError = wwwError; },
					() =>
				{
				    if (dataContainer.EnableVerboseDebugLog) {
						Debug.Log("encText    : " + encText);
					}
			        if (encText != null) {
						byte[] bytes = Convert.FromBase64String(encText);
						LitJson.CalreTo.RC4Util.Cipher(ref bytes, shared_key);
						encText = Encoding.UTF8.GetString(bytes);
					}
			        if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : " + encText);

                    if (error == null) error = ErrorHandler; 

			        if (apiWwwError != null)
			        {
				        ThreadUtil.runOnMainThread(() =>
				        {
					        Debug.Log("errorText : " + apiWwwError.error);
					        error(TIMEOUT
					              , DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n"
					              + BaseUrl + apiName + " " + requestParams.ToJson() + "\n"
					              + apiWwwError.error)
					              , null
					              , apiWwwError
					        );
						});

				        // The saved log includes UserID and EncodedPublicKey as well as the error
				        // text, for every failed call.
				        dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				        dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				        dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				        dataContainer.saveDebugLog();
			        }
			        else
			        {
				        // ContributionClanEquipResponse.Parse turns the decoded text into the
				        // object that success receives.
				        ParseResponse<ContributionClanEquipResponse>(
				              apiName,
				              encText,
				              ContributionClanEquipResponse.Parse,
				              success,
				              error);
			        }

		        });
				foreach (object step in request)
				{
					yield return step;
				}
			}

			/// <summary>
			/// Sends the new clan name as a string parameter.
			/// </summary>
			public IEnumerator UpdateClanName (
				Action<float> reportProgress,
				string clanName,
				Action throwIfCancelRequested,
				Action<UpdateClanNameResponse> success,
				RpcoderErrorHandler error
			)
			{
				const string apiName = "UpdateClanName";
				JsonData requestParams = GetRequestParameter(apiName);
				// No length or emptiness check is done here; LitJson escapes the string when
				// requestParams is serialized.
				requestParams["params"]["clanName"] = clanName;

				string encText = null;
				ApiWwwError apiWwwError = null;

				IEnumerable request = ApiHttpWww.Rpcoder ("Rpcoder", requestParams.ToJson(), reportProgress, throwIfCancelRequested,
					(text) => { encText = text; },
					(wwwError) => { apiWwwError = wwwError; },
					() =>
				{
				    if (dataContainer.EnableVerboseDebugLog) {
						Debug.Log("encText    : " + encText);
					}
			        if (encText != null) {
						byte[] bytes = Convert.FromBase64String(encText);
						LitJson.CalreTo.RC4Util.Cipher(ref bytes, shared_key);
						encText = Encoding.UTF8.GetString(bytes);
					}
			        if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : " + encText);

                    if (error == null) error = ErrorHandler; 

			        if (apiWwwError != null)
			        {
				        ThreadUtil.runOnMainThread(() =>
				        {
					        Debug.Log("errorText : " + apiWwwError.error);
					        error(TIMEOUT
					              , DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n"
					              + BaseUrl + apiName + " " + requestParams.ToJson() + "\n"
					              + apiWwwError.error)
					              , null
					              , apiWwwError
					        );
						});

				        dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				        dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				        dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				        dataContainer.saveDebugLog();
			        }
			        else
			        {
				        // The reply is parsed as UpdateClanNameResponse.
				        ParseResponse<UpdateClanNameResponse>(
				              apiName,
				              encText,
				              UpdateClanNameResponse.Parse,
				              success,
				              error);
			        }

		        });
				foreach (object step in request)
				{
					yield return step;
				}
			}

			/// <summary>
			/// Sends the profile text as a single string parameter, with the same flow as
			/// UpdateClanName.
			/// </summary>
			public IEnumerator UpdateClanProfile (
				Action<float> reportProgress,
				string clanProfile,
				Action throwIfCancelRequested,
				Action<UpdateClanProfileResponse> success,
				RpcoderErrorHandler error
			)
			{
				const string apiName = "UpdateClanProfile";
				JsonData requestParams = GetRequestParameter(apiName);
				// Stored as given, under the key clanProfile.
				requestParams["params"]["clanProfile"] = clanProfile;

				string encText = null;
				ApiWwwError apiWwwError = null;

				IEnumerable request = ApiHttpWww.Rpcoder ("Rpcoder", requestParams.ToJson(), reportProgress, throwIfCancelRequested,
					(text) => { encText = text; },
					(wwwError) => { apiWwwError = wwwError; },
					() =>
				{
				    if (dataContainer.EnableVerboseDebugLog) {
						Debug.Log("encText    : " + encText);
					}
			        if (encText != null) {
						byte[] bytes = Convert.FromBase64String(encText);
						LitJson.CalreTo.RC4Util.Cipher(ref bytes, shared_key);
						encText = Encoding.UTF8.GetString(bytes);
					}
			        if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : " + encText);

                    if (error == null) error = ErrorHandler; 

			        if (apiWwwError != null)
			        {
				        ThreadUtil.runOnMainThread(() =>
				        {
					        Debug.Log("errorText : " + apiWwwError.error);
					        error(TIMEOUT
					              , DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n"
					              + BaseUrl + apiName + " " + requestParams.ToJson() + "\n"
					              + apiWwwError.error)
					              , null
					              , apiWwwError
					        );
						});

				        dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				        dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				        dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				        dataContainer.saveDebugLog();
			        }
			        else
			        {
				        // The reply is parsed as UpdateClanProfileResponse.
				        ParseResponse<UpdateClanProfileResponse>(
				              apiName,
				              encText,
				              UpdateClanProfileResponse.Parse,
				              success,
				              error);
			        }

		        });
				foreach (object step in request)
				{
					yield return step;
				}
			}

			/// <summary>
			/// Sends the memo text as a single string parameter under the key clanMemo.
			/// </summary>
			public IEnumerator UpdateClanMemo (
				Action<float> reportProgress,
				string clanMemo,
				Action throwIfCancelRequested,
				Action<UpdateClanMemoResponse> success,
				RpcoderErrorHandler error
			)
			{
				const string apiName = "UpdateClanMemo";
				JsonData requestParams = GetRequestParameter(apiName);
				// As with the other string parameters, the text is not validated before it is
				// added.
				requestParams["params"]["clanMemo"] = clanMemo;

				string encText = null;
				ApiWwwError apiWwwError = null;

				IEnumerable request = ApiHttpWww.Rpcoder ("Rpcoder", requestParams.ToJson(), reportProgress, throwIfCancelRequested,
					(text) => { encText = text; },
					(wwwError) => { apiWwwError = wwwError; },
					() =>
				{
				    if (dataContainer.EnableVerboseDebugLog) {
						Debug.Log("encText    : " + encText);
					}
			        if (encText != null) {
						byte[] bytes = Convert.FromBase64String(encText);
						LitJson.CalreTo.RC4Util.Cipher(ref bytes, shared_key);
						encText = Encoding.UTF8.GetString(bytes);
					}
			        if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : " + encText);

                    if (error == null) error = ErrorHandler; 

			        if (apiWwwError != null)
			        {
				        ThreadUtil.runOnMainThread(() =>
				        {
					        Debug.Log("errorText : " + apiWwwError.error);
					        error(TIMEOUT
					              , DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n"
					              + BaseUrl + apiName + " " + requestParams.ToJson() + "\n"
					              + apiWwwError.error)
					              , null
					              , apiWwwError
					        );
						});

				        dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				        dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				        dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				        dataContainer.saveDebugLog();
			        }
			        else
			        {
				        // The reply is parsed as UpdateClanMemoResponse.
				        ParseResponse<UpdateClanMemoResponse>(
				              apiName,
				              encText,
				              UpdateClanMemoResponse.Parse,
				              success,
				              error);
			        }

		        });
				foreach (object step in request)
				{
					yield return step;
				}
			}

			/// <summary>
			/// Sends an int plan value; this method does not check which values are accepted.
			/// </summary>
			public IEnumerator UpdateClanPlan (
				Action<float> reportProgress,
				int plan,
				Action throwIfCancelRequested,
				Action<UpdateClanPlanResponse> success,
				RpcoderErrorHandler error
			)
			{
				const string apiName = "UpdateClanPlan";
				JsonData requestParams = GetRequestParameter(apiName);
				// Written as a JSON number, so a plan of 2 is sent as "plan":2.
				requestParams["params"]["plan"] = plan;

				string encText = null;
				ApiWwwError apiWwwError = null;

				IEnumerable request = ApiHttpWww.Rpcoder ("Rpcoder", requestParams.ToJson(), reportProgress, throwIfCancelRequested,
					(text) => { encText = text; },
					(wwwError) => { apiWwwError = wwwError; },
					() =>
				{
				    if (dataContainer.EnableVerboseDebugLog) {
						Debug.Log("encText    : " + encText);
					}
			        if (encText != null) {
						byte[] bytes = Convert.FromBase64String(encText);
						LitJson.CalreTo.RC4Util.Cipher(ref bytes, shared_key);
						encText = Encoding.UTF8.GetString(bytes);
					}
			        if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : " + encText);

                    // Without this default, a caller who passes a null error handler would hit a
                    // null delegate call in either branch below.
                    if (error == null) error = ErrorHandler; 

			        if (apiWwwError != null)
			        {
				        ThreadUtil.runOnMainThread(() =>
				        {
					        Debug.Log("errorText : " + apiWwwError.error);
					        error(TIMEOUT
					              , DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n"
					              + BaseUrl + apiName + " " + requestParams.ToJson() + "\n"
					              + apiWwwError.error)
					              , null
					              , apiWwwError
					        );
						});

				        dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				        dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				        dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				        dataContainer.saveDebugLog();
			        }
			        else
			        {
				        // UpdateClanPlanResponse.Parse is the parser passed to ParseResponse,
				        // together with the caller's success handler and the possibly defaulted
				        // error handler.
				        ParseResponse<UpdateClanPlanResponse>(
				              apiName,
				              encText,
				              UpdateClanPlanResponse.Parse,
				              success,
				              error);
			        }

		        });
				// As in every method here, the steps of the request enumerable are yielded one by
				// one until it ends.
				foreach (object step in request)
				{
					yield return step;
				}
			}
		}
}
}
