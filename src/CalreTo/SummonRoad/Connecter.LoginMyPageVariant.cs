/*
 * Implements a set of server calls on the partial Connecter as Unity coroutines: login, user-name
 * check, registration, device token, layout XML, first gacha, full banner, my page and user limit
 * list. Each one builds a JsonData request, yields on post to string_script_path plus the call
 * name, and then reads the shared www and sessionError fields that post leaves behind. No other
 * post on the same instance may run between that yield and those reads. A reply whose RESULT_CODE
 * is "20" makes the coroutine yield on fetchNewRpcSession and post the same param again, looping
 * until another code arrives or a retry fails. The ENCODED_TEXT payload is Base64-decoded, then
 * RC4-decrypted with shared_key or, for GetLayoutXml, zlib-inflated, and ParseResponse turns it
 * into a typed response for success; a failed first post goes to the error callback or the debug
 * log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Ionic.Zip;
using Ionic.Zlib;
using LitJson;
using LitJson.CalreTo;
using ProjectCosette;
using pelterel.gacha.protocol;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace CalreTo.SummonRoad
{
	public partial class Connecter : ConnecterInterface, IResponseRaiser
	{
		/// <summary>
		/// Logs in with accountId. The request starts from CreateParam and adds the account id, the
		/// device type and a nested device-info object; the reply is decoded into a LoginResponse.
		/// The deviceinfo string parameter and gameStartTime are not read here, because the device
		/// description is assembled from Unity SystemInfo instead.
		/// </summary>
		public override IEnumerator Login(Action<float> reportProgress, DateTime gameStartTime, string accountId, string deviceinfo, int devicetype, RpcoderErrorHandler error, Action<LoginResponse> success)
		{
			string path = "Login";
			JsonData param = this.CreateParam();
			param[Params.ACCOUNT_ID] = accountId;
			param[Params.DEVICE_TYPE] = devicetype;
			// The id is stored on a static of Connecter before the request goes out, so it is set
			// even when the login later fails.
			Connecter.InitializeLoginWithAccountID = accountId;
			JsonData device_info = new JsonData();
			// The OS type is sent as the fixed value 3. The chip model, OS version and memory
			// below are read from Unity's SystemInfo at call time.
			device_info[Params.OS_TYPE] = 3;
			device_info[Params.CHIP_MODEL] = SystemInfo.graphicsDeviceName;
			device_info[Params.DEVICE] = SusieDefines.getDeviceName();
			device_info[Params.DEVICE_OS_VERSION] = SystemInfo.operatingSystem;
			// systemMemorySize is in megabytes, so a device reporting 4096 is sent as the string
			// "4096MB".
			device_info[Params.DEVICE_MEMORY] = string.Format("{0}MB", SystemInfo.systemMemorySize);
			string saitouedefingerprint = BackForward.saitouedefingerprint();
			device_info[Params.AD_DEFINED_FINGERPRINT] = saitouedefingerprint;
			device_info[Params.UNI_DAKA_ID] = dataContainer.UniDakaID;
			// With verbose logging on, the full device-info JSON is printed together with the
			// request URL.
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log(this.string_script_path + path + ": " + device_info.ToJson());
			}
			// The device fields travel as one nested JSON object under DEVICE_INFO rather than as
			// top-level params.
			param[Params.DEVICE_INFO] = device_info;
			// Control returns here only after post finishes. param is kept because the retry path
			// posts the same object again.
			yield return this.post(reportProgress, this.string_script_path + path, param, error);
			// encodedText stays null unless a reply without code 20 is read. apiError is set only
			// when the first post failed.
			string encodedText = null;
			ApiWwwError apiError = null;
			if (this.sessionError == null)
			{
				// The reply is a JSON envelope. Its RESULT_CODE decides between retry and decode,
				// and its ENCODED_TEXT holds the payload.
				JsonData jsonData = JsonMapper.ToObject(this.www.text);
				for (;;)
				{
					// RESULT_CODE is compared through ToString, so both a numeric 20 and the
					// string "20" trigger a session refresh. Any other code, or a missing one,
					// takes the decode branch. The loop repeats for as long as the server keeps
					// answering 20.
					if (jsonData[Params.RESULT_CODE] != null && "20".Equals(jsonData[Params.RESULT_CODE].ToString()))
					{
						if (dataContainer.EnableVerboseDebugLog)
						{
							Debug.Log(path + " bad code : " + this.www.text);
						}
						// A new RPC session is fetched and the connection re-initialized before
						// the unchanged param object is posted again.
						yield return base.fetchNewRpcSession();
						SusieDefines.ReInitConnect();
						yield return this.post(reportProgress, this.string_script_path + path, param, error);
						// A failed retry ends the loop with encodedText still null.
						if (this.sessionError != null)
						{
							break;
						}
						jsonData = JsonMapper.ToObject(this.www.text);
					}
					else
					{
						if (dataContainer.EnableVerboseDebugLog)
						{
							Debug.Log(path + " result : " + this.www.text);
						}
						// The explicit string conversion of the JsonData field yields the Base64
						// payload.
						encodedText = (string)jsonData[Params.ENCODED_TEXT];
						break;
					}
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("encText    : " + encodedText);
				}
				if (encodedText != null)
				{
					// Decoding runs Base64 to bytes, then RC4 in place with shared_key, then
					// UTF-8. For example, a 16-character Base64 string gives 12 bytes, RC4 keeps
					// the length at 12, and the text is built from those 12 bytes. Because RC4 is
					// symmetric, the same Cipher call serves for both directions.
					byte[] bytesBySJIS = Convert.FromBase64String(encodedText);
					RC4Util.Cipher(ref bytesBySJIS, Connecter.shared_key);
					encodedText = Encoding.UTF8.GetString(bytesBySJIS);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + encodedText);
				}
				jsonData = null;
			}
			else
			{
				apiError = this.sessionError;
			}
			// A null error callback is replaced by ErrorHandler, so both the failure path and
			// ParseResponse below have a handler to call.
			if (error == null)
			{
				error = ErrorHandler;
			}
			// With verbose logging on, the failure is reported on the main thread with the TIMEOUT
			// code. The URL, params and raw error are appended to DefaultErrorMessage only in a
			// debug build.
			if (apiError != null)
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					// The lambda captures apiError, path, param and error, and uses their values
					// as they stand when the main thread runs it.
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + apiError.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + param.ToJson() + "\n" + apiError.error : string.Empty), null, apiError);
						}
 );
				}
				else
				{
					// Without verbose logging, the failure goes to dataContainer's debug log
					// together with the user id and the encoded public key, and that log is then
					// saved.
					dataContainer.addDebugLog("ERROR!! " + apiError.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				yield break;
			}
			// ParseResponse receives the decoded text, a parser delegate that builds the typed
			// response from JSON, the success callback wrapped in a delegate, and the error
			// handler chosen above.
			ParseResponse<LoginResponse>(path, encodedText, delegate(JsonData jsonData)
			{
				return LoginResponse.Parse(jsonData);
			}, delegate(LoginResponse x)
			{
				success(x);
			}, error);
			yield break;
		}

		/// <summary>
		/// Asks the server about a user name. Unlike most calls here, it starts from an empty
		/// JsonData instead of CreateParam, so USER_NAME is the only field sent.
		/// </summary>
		public override IEnumerator CheckUserName(Action<float> reportProgress, DateTime gameStartTime, string username, RpcoderErrorHandler error, Action<CheckUserNameResponse> success)
		{
			string path = "CheckUserName";
			JsonData param = new LitJson.JsonData();
			param[Params.USER_NAME] = username;
			yield return this.post(reportProgress, this.string_script_path + path, param, error);
			string encodedText = null;
			ApiWwwError apiError = null;
			if (this.sessionError == null)
			{
				JsonData jsonData = JsonMapper.ToObject(this.www.text);
				for (;;)
				{
					if (jsonData[Params.RESULT_CODE] != null && "20".Equals(jsonData[Params.RESULT_CODE].ToString()))
					{
						if (dataContainer.EnableVerboseDebugLog)
						{
							Debug.Log(path + " bad code : " + this.www.text);
						}
						yield return base.fetchNewRpcSession();
						// Login and this call re-initialize the connection through SusieDefines
						// after a session refresh; the later calls in this file go straight to the
						// second post.
						SusieDefines.ReInitConnect();
						yield return this.post(reportProgress, this.string_script_path + path, param, error);
						if (this.sessionError != null)
						{
							break;
						}
						jsonData = JsonMapper.ToObject(this.www.text);
					}
					else
					{
						if (dataContainer.EnableVerboseDebugLog)
						{
							Debug.Log(path + " result : " + this.www.text);
						}
						// This reads the same envelope field as Login, and the payload is decoded
						// with the same Base64, RC4 and UTF-8 chain below.
						encodedText = (string)jsonData[Params.ENCODED_TEXT];
						break;
					}
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("encText    : " + encodedText);
				}
				if (encodedText != null)
				{
					byte[] bytesBySJIS = Convert.FromBase64String(encodedText);
					RC4Util.Cipher(ref bytesBySJIS, Connecter.shared_key);
					encodedText = System.Text.Encoding.UTF8.GetString(bytesBySJIS);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + encodedText);
				}
				jsonData = null;
			}
			else
			{
				apiError = this.sessionError;
			}
			if (error == null)
			{
				error = ErrorHandler;
			}
			// The failure path mirrors Login's: the TIMEOUT code goes through the main thread when
			// verbose logging is on, and the debug-log file is used otherwise.
			if (apiError != null)
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
                    ThreadUtil.runOnMainThread(() => {
                        Debug.Log("errorText : " + apiError.error);
                        error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + param.ToJson() + "\n" + apiError.error : string.Empty), null, apiError);
                    }
                    );
				}
				else
				{
					dataContainer.addDebugLog("ERROR!! " + apiError.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				yield break;
			}
			// The parsed CheckUserNameResponse reaches success only through ParseResponse.
			ParseResponse<CheckUserNameResponse>(path, encodedText, delegate(JsonData jsonData)
			{
				return CheckUserNameResponse.Parse(jsonData);
			}, delegate (CheckUserNameResponse x)
			{
				success(x);
			}, error);
			yield break;
		}

		/// <summary>
		/// Registers a new user using only the CreateParam fields. It is the only call in this file
		/// that checks for a missing www object before reading the reply.
		/// </summary>
		public override IEnumerator RegistUser(Action<float> reportProgress, DateTime gameStartTime, RpcoderErrorHandler error, Action<RegistUserResponse> success)
		{
			string path = "RegistUser";
			JsonData param = base.CreateParam();
			yield return this.post(reportProgress, this.string_script_path + path, param, error);
			// A null www after post is reported at once with code -1 and the current sessionError,
			// before any JSON parsing. This check runs whether or not sessionError is set.
			if (this.www == null)
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log(path + " www null");
				}
				if (error == null)
				{
					error = ErrorHandler;
				}
				// The message extras (URL, params and "www null") are appended only in a debug
				// build, as in the other failure paths.
				error(-1, this.DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + this.BaseUrl + path + " " + param.ToJson() + "\nwww null" : string.Empty), null, this.sessionError);
				yield break;
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log(path + " : " + this.www.text);
			}
			string encodedText = null;
			ApiWwwError apiError = null;
			if (this.sessionError == null)
			{
				JsonData jsonData = JsonMapper.ToObject(this.www.text);
				// The flag on EnvironmentSetting is switched on as soon as any reply parses,
				// before its result code is examined.
				EnvironmentSetting.Instance.ENABLE_SEND_TIEAD_INFO = true;
				for (;;)
				{
					if (jsonData[Params.RESULT_CODE] != null && "20".Equals(jsonData[Params.RESULT_CODE].ToString()))
					{
						if (dataContainer.EnableVerboseDebugLog)
						{
							Debug.Log(path + " bad code : " + this.www.text);
						}
						// There is no SusieDefines.ReInitConnect here, unlike in Login and
						// CheckUserName.
						yield return base.fetchNewRpcSession();
						yield return post(reportProgress, this.string_script_path + path, param, error);
						if (this.sessionError != null)
						{
							break;
						}
						base.UpdateAccountID(jsonData);
						jsonData = JsonMapper.ToObject(this.www.text);
					}
					else
					{
						if (dataContainer.EnableVerboseDebugLog)
						{
							Debug.Log(path + " result : " + this.www.text);
						}
						// The final envelope goes to UpdateAccountID before its encoded payload is
						// read.
						base.UpdateAccountID(jsonData);
						encodedText = (string)jsonData[Params.ENCODED_TEXT];
						break;
					}
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("encText    : " + encodedText);
				}
				if (encodedText != null)
				{
					byte[] bytesBySJIS = Convert.FromBase64String(encodedText);
					RC4Util.Cipher(ref bytesBySJIS, Connecter.shared_key);
					encodedText = Encoding.UTF8.GetString(bytesBySJIS);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + encodedText);
				}
				jsonData = null;
			}
			else
			{
				apiError = this.sessionError;
			}
			if (error == null)
			{
				error = ErrorHandler; 
                }
			if (apiError != null)
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					ThreadUtil.runOnMainThread(() =>
					{
						Debug.Log("errorText : " + apiError.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + param.ToJson() + "\n" + apiError.error : string.Empty), null, apiError);
					}
                    );
				}
				else
				{
					dataContainer.addDebugLog("ERROR!! " + apiError.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				yield break;
			}
			ParseResponse<RegistUserResponse>(path, encodedText, delegate(JsonData jsonData)
			{
				return RegistUserResponse.Parse(jsonData);
			}, delegate(RegistUserResponse x)
			{
				success(x);
			}, error);
			yield break;
		}

		/// <summary>
		/// Sends the device token with the device type and the deviceinfo string. Here deviceinfo
		/// is a plain string field, whereas Login builds a nested object under the same DEVICE_INFO
		/// key.
		/// </summary>
		public override IEnumerator SetDeviceToken(Action<float> reportProgress, DateTime gameStartTime, int devicetype, string deviceinfo, string deviceToken, RpcoderErrorHandler error, Action<SetDeviceTokenResponse> success)
		{
			string path = "SetDeviceToken";
			JsonData param = base.CreateParam();
			param[Params.DEVICE_TYPE] = devicetype;
			param[Params.DEVICE_INFO] = deviceinfo;
			param[Params.DEVICE_TOKEN] = deviceToken;
			yield return post(reportProgress, this.string_script_path + path, param, error);
			string encodedText = null;
			ApiWwwError apiError = null;
			if (this.sessionError == null)
			{
				JsonData jsonData = JsonMapper.ToObject(this.www.text);
				for (;;)
				{
					if (jsonData[Params.RESULT_CODE] != null && "20".Equals(jsonData[Params.RESULT_CODE].ToString()))
					{
						if (dataContainer.EnableVerboseDebugLog)
						{
							Debug.Log(path + " bad code : " + this.www.text);
						}
						yield return base.fetchNewRpcSession();
						yield return post(reportProgress, this.string_script_path + path, param, error);
						if (this.sessionError != null)
						{
							break;
						}
						this.UpdateAccountID(jsonData);
						jsonData = JsonMapper.ToObject(this.www.text);
					}
					else
					{
						if (dataContainer.EnableVerboseDebugLog)
						{
							Debug.Log(path + " result : " + this.www.text);
						}
						// As in RegistUser, the envelope is handed to UpdateAccountID before the
						// payload is taken; the other calls in this file skip that step.
						this.UpdateAccountID(jsonData);
						encodedText = (string)jsonData[Params.ENCODED_TEXT];
						break;
					}
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("encText    : " + encodedText);
				}
				if (encodedText != null)
				{
					byte[] bytesBySJIS = Convert.FromBase64String(encodedText);
					RC4Util.Cipher(ref bytesBySJIS, Connecter.shared_key);
					encodedText = Encoding.UTF8.GetString(bytesBySJIS);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + encodedText);
				}
				jsonData = null;
			}
			else
			{
				apiError = this.sessionError;
			}
			if (error == null)
			{
				error = ErrorHandler;
			}
			if (apiError != null)
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					ThreadUtil.runOnMainThread(() =>
					{
						Debug.Log("errorText : " + apiError.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + param.ToJson() + "\n" + apiError.error : string.Empty), null, apiError);
					}
                    );
				}
				else
				{
					dataContainer.addDebugLog("ERROR!! " + apiError.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				yield break;
			}
			ParseResponse<SetDeviceTokenResponse>(path, encodedText, delegate(JsonData jsonData)
			{
				return SetDeviceTokenResponse.Parse(jsonData);
			}, delegate(SetDeviceTokenResponse x)
			{
				success(x);
			}, error);
			yield break;
		}

		/// <summary>
		/// Fetches a named layout file. The request holds only XML_NAME, and the payload is
		/// zlib-compressed rather than RC4-encrypted, so this call has its own decode step and no
		/// "encText" log.
		/// </summary>
		public override IEnumerator GetLayoutXml(Action<float> reportProgress, DateTime gameStartTime, string xmlName, RpcoderErrorHandler error, Action<GetLayoutXmlResponse> success)
		{
			string path = "GetLayoutXml";
			JsonData param = new LitJson.JsonData();
			param[Params.XML_NAME] = xmlName;
			yield return this.post(reportProgress, this.string_script_path + path, param, error);
			string encodedText = null;
			ApiWwwError apiError = null;
			if (this.sessionError == null)
			{
				JsonData jsonData = JsonMapper.ToObject(this.www.text);
				for (;;)
				{
					if (jsonData[Params.RESULT_CODE] != null && "20".Equals(jsonData[Params.RESULT_CODE].ToString()))
					{
						if (dataContainer.EnableVerboseDebugLog)
						{
							Debug.Log(path + " bad code : " + this.www.text);
						}
						yield return base.fetchNewRpcSession();
						yield return this.post(reportProgress, this.string_script_path + path, param, error);
						if (this.sessionError != null)
						{
							break;
						}
						jsonData = JsonMapper.ToObject(this.www.text);
					}
					else
					{
						if (dataContainer.EnableVerboseDebugLog)
						{
							Debug.Log(path + " result : " + this.www.text);
						}
						encodedText = (string)jsonData[Params.ENCODED_TEXT];
						break;
					}
				}
				// The Base64 text becomes compressed bytes, which are copied through a
				// 2,048,000-byte buffer and written into a ZlibStream in Decompress mode. Ionic's
				// ZlibStream inflates data written to it and writes the result to msOut.
				byte[] bytesBySJIS = null;
				if (encodedText != null)
				{
					bytesBySJIS = Convert.FromBase64String(encodedText);
					MemoryStream msIn = new MemoryStream(bytesBySJIS);
					MemoryStream msOut = new MemoryStream();
					// The third argument leaves msOut open when the ZlibStream is done. Flush
					// pushes pending inflated bytes into msOut before ToArray reads it.
					ZlibStream decompressionStream = new ZlibStream(msOut, CompressionMode.Decompress, true);
					bytesBySJIS = new byte[2048000];
					// One Read copies at most 2,048,000 bytes from msIn into the buffer, and only
					// the count it returns is passed to Write.
					int length = msIn.Read(bytesBySJIS, 0, bytesBySJIS.Length);
					decompressionStream.Write(bytesBySJIS, 0, length);
					decompressionStream.Flush();
					// The inflated bytes are read as UTF-8 text and passed to ParseResponse like
					// the RC4 output in the other calls.
					encodedText = Encoding.UTF8.GetString(msOut.ToArray());
				}
				bytesBySJIS = null;
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + encodedText);
				}
			}
			else
			{
				apiError = this.sessionError;
			}
			if (error == null)
			{
				error = ErrorHandler;
			}
			if (apiError != null)
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + apiError.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + param.ToJson() + "\n" + apiError.error : string.Empty), null, apiError);
						}
					
					);
				}
				else
				{
					dataContainer.addDebugLog("ERROR!! " + apiError.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				yield break;
			}
			ParseResponse<GetLayoutXmlResponse>(path, encodedText, delegate(JsonData jsonData)
			{
				return GetLayoutXmlResponse.Parse(jsonData);
			}, delegate(GetLayoutXmlResponse x)
			{
				success(x);
			}, error);
			yield break;
		}

		/// <summary>
		/// Runs the first gacha using only the CreateParam fields. The reply goes through the same
		/// retry, RC4 and parse path as Login.
		/// </summary>
		public override IEnumerator RunFirstGacha(Action<float> reportProgress, DateTime gameStartTime, RpcoderErrorHandler error, Action<RunFirstGachaResponse> success)
		{
			string path = "RunFirstGacha";
			JsonData param = base.CreateParam();
			yield return this.post(reportProgress, this.string_script_path + path, param, error);
			string encodedText = null;
			ApiWwwError apiError = null;
			if (this.sessionError == null)
			{
				JsonData jsonData = JsonMapper.ToObject(this.www.text);
				for (;;)
				{
					if (jsonData[Params.RESULT_CODE] != null && "20".Equals(jsonData[Params.RESULT_CODE].ToString()))
					{
						if (dataContainer.EnableVerboseDebugLog)
						{
							Debug.Log(path + " bad code : " + this.www.text);
						}
						yield return base.fetchNewRpcSession();
						yield return post(reportProgress, this.string_script_path + path, param, error);
						if (this.sessionError != null)
						{
							break;
						}
						jsonData = JsonMapper.ToObject(this.www.text);
					}
					else
					{
						if (dataContainer.EnableVerboseDebugLog)
						{
							Debug.Log(path + " result : " + this.www.text);
						}
						encodedText = (string)jsonData[Params.ENCODED_TEXT];
						break;
					}
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("encText    : " + encodedText);
				}
				if (encodedText != null)
				{
					byte[] bytesBySJIS = Convert.FromBase64String(encodedText);
					RC4Util.Cipher(ref bytesBySJIS, Connecter.shared_key);
					encodedText = Encoding.UTF8.GetString(bytesBySJIS);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + encodedText);
				}
				jsonData = null;
			}
			else
			{
				apiError = this.sessionError;
			}
			if (error == null)
			{
				error = ErrorHandler;
			}
			if (apiError != null)
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + apiError.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + param.ToJson() + "\n" + apiError.error : string.Empty), null, apiError);
						}
					);
				}
				else
				{
					dataContainer.addDebugLog("ERROR!! " + apiError.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				yield break;
			}
			ParseResponse<RunFirstGachaResponse>(path, encodedText, delegate(JsonData jsonData)
			{
				return RunFirstGachaResponse.Parse(jsonData);
			}, delegate(RunFirstGachaResponse x)
			{
				success(x);
			}, error);
			yield break;
		}

		/// <summary>
		/// Sends bannerId with the CreateParam fields and decodes the reply into a
		/// ReadFullBannerResponse.
		/// </summary>
		public override IEnumerator ReadFullBanner(Action<float> reportProgress, DateTime gameStartTime, int bannerId, RpcoderErrorHandler error, Action<ReadFullBannerResponse> success)
		{
			string path = "ReadFullBanner";
			JsonData param = base.CreateParam();
			param[Params.BANNER_ID] = bannerId;
			// This first post passes an extra true argument; the retry after a session refresh
			// below calls post without it.
			yield return this.post(reportProgress, this.string_script_path + path, param, error, true);
			string encodedText = null;
			ApiWwwError apiError = null;
			if (this.sessionError == null)
			{
				JsonData jsonData = JsonMapper.ToObject(this.www.text);
				for (;;)
				{
					if (jsonData[Params.RESULT_CODE] != null && "20".Equals(jsonData[Params.RESULT_CODE].ToString()))
					{
						if (dataContainer.EnableVerboseDebugLog)
						{
							Debug.Log(path + " bad code : " + this.www.text);
						}
						yield return base.fetchNewRpcSession();
						yield return this.post(reportProgress, this.string_script_path + path, param, error);
						if (this.sessionError != null)
						{
							break;
						}
						jsonData = JsonMapper.ToObject(this.www.text);
					}
					else
					{
						if (dataContainer.EnableVerboseDebugLog)
						{
							Debug.Log(path + " result : " + this.www.text);
						}
						encodedText = (string)jsonData[Params.ENCODED_TEXT];
						break;
					}
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("encText    : " + encodedText);
				}
				if (encodedText != null)
				{
					byte[] bytesBySJIS = Convert.FromBase64String(encodedText);
					RC4Util.Cipher(ref bytesBySJIS, Connecter.shared_key);
					encodedText = Encoding.UTF8.GetString(bytesBySJIS);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + encodedText);
				}
				jsonData = null;
			}
			else
			{
				apiError = this.sessionError;
			}
			if (error == null)
			{
				error = ErrorHandler;
			}
			if (apiError != null)
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + apiError.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + param.ToJson() + "\n" + apiError.error : string.Empty), null, apiError);
					}
					
					);
				}
				else
				{
					dataContainer.addDebugLog("ERROR!! " + apiError.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				yield break;
			}
			ParseResponse<ReadFullBannerResponse>(path, encodedText, delegate(JsonData jsonData)
			{
				return ReadFullBannerResponse.Parse(jsonData);
			}, delegate(ReadFullBannerResponse x)
			{
				success(x);
			}, error);
			yield break;
		}

		/// <summary>
		/// Requests the my-page data with the device type added to the CreateParam fields. The
		/// reply follows the shared retry, RC4 and parse path.
		/// </summary>
		public override IEnumerator GetMyPage(Action<float> reportProgress, DateTime gameStartTime, int devicetype, RpcoderErrorHandler error, Action<GetMyPageResponse> success)
		{
			string path = "GetMyPage";
			JsonData param = base.CreateParam();
			param[Params.DEVICE_TYPE] = devicetype;
			yield return this.post(reportProgress, this.string_script_path + path, param, error);
			string encodedText = null;
			ApiWwwError apiError = null;
			if (this.sessionError == null)
			{
				JsonData jsonData = JsonMapper.ToObject(this.www.text);
				for (;;)
				{
					if (jsonData[Params.RESULT_CODE] != null && "20".Equals(jsonData[Params.RESULT_CODE].ToString()))
					{
						if (dataContainer.EnableVerboseDebugLog)
						{
							Debug.Log(path + " bad code : " + this.www.text);
						}
						yield return base.fetchNewRpcSession();
						yield return this.post(reportProgress, this.string_script_path + path, param, error);
						if (this.sessionError != null)
						{
							break;
						}
						jsonData = JsonMapper.ToObject(this.www.text);
					}
					else
					{
						if (dataContainer.EnableVerboseDebugLog)
						{
							Debug.Log(path + " result : " + this.www.text);
						}
						encodedText = (string)jsonData[Params.ENCODED_TEXT];
						break;
					}
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("encText    : " + encodedText);
				}
				// Decoding matches Login's: Base64, then RC4 with shared_key, then UTF-8.
				if (encodedText != null)
				{
					byte[] bytesBySJIS = Convert.FromBase64String(encodedText);
					RC4Util.Cipher(ref bytesBySJIS, Connecter.shared_key);
					encodedText = Encoding.UTF8.GetString(bytesBySJIS);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + encodedText);
				}
				jsonData = null;
			}
			else
			{
				apiError = this.sessionError;
			}
			if (error == null)
			{
				error = ErrorHandler;
			}
			if (apiError != null)
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + apiError.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + param.ToJson() + "\n" + apiError.error : string.Empty), null, apiError);
					}
                    );
				}
				else
				{
					dataContainer.addDebugLog("ERROR!! " + apiError.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				yield break;
			}
			ParseResponse<GetMyPageResponse>(path, encodedText, delegate(JsonData jsonData)
			{
				return GetMyPageResponse.Parse(jsonData);
			}, delegate(GetMyPageResponse x)
			{
				success(x);
			}, error);
			yield break;
		}

		/// <summary>
		/// Has the same request shape as GetMyPage, the device type plus the CreateParam fields,
		/// but targets GetUserLimitList.
		/// </summary>
		public override IEnumerator GetUserLimitList(Action<float> reportProgress, DateTime gameStartTime, int devicetype, RpcoderErrorHandler error, Action<GetUserLimitListResponse> success)
		{
			string path = "GetUserLimitList";
			JsonData param = base.CreateParam();
			param[Params.DEVICE_TYPE] = devicetype;
			yield return this.post(reportProgress, this.string_script_path + path, param, error);
			string encodedText = null;
			ApiWwwError apiError = null;
			if (this.sessionError == null)
			{
				JsonData jsonData = JsonMapper.ToObject(this.www.text);
				for (;;)
				{
					if (jsonData[Params.RESULT_CODE] != null && "20".Equals(jsonData[Params.RESULT_CODE].ToString()))
					{
						if (dataContainer.EnableVerboseDebugLog)
						{
							Debug.Log(path + " bad code : " + this.www.text);
						}
						yield return base.fetchNewRpcSession();
						yield return this.post(reportProgress, this.string_script_path + path, param, error);
						if (this.sessionError != null)
						{
							break;
						}
						jsonData = JsonMapper.ToObject(this.www.text);
					}
					else
					{
						if (dataContainer.EnableVerboseDebugLog)
						{
							Debug.Log(path + " result : " + this.www.text);
						}
						encodedText = (string)jsonData[Params.ENCODED_TEXT];
						break;
					}
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("encText    : " + encodedText);
				}
				if (encodedText != null)
				{
					byte[] bytesBySJIS = Convert.FromBase64String(encodedText);
					RC4Util.Cipher(ref bytesBySJIS, Connecter.shared_key);
					encodedText = Encoding.UTF8.GetString(bytesBySJIS);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + encodedText);
				}
				jsonData = null;
			}
			else
			{
				apiError = this.sessionError;
			}
			if (error == null)
			{
				error = ErrorHandler;
			}
			if (apiError != null)
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + apiError.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + param.ToJson() + "\n" + apiError.error : string.Empty), null, apiError);
					}
					);
				}
				else
				{
					dataContainer.addDebugLog("ERROR!! " + apiError.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				yield break;
			}
			// The parser is written as a lambda here and behaves like the anonymous delegates in
			// the other calls.
			ParseResponse<GetUserLimitListResponse>(path, encodedText, (JsonData jsonData) => GetUserLimitListResponse.Parse(jsonData), delegate(GetUserLimitListResponse x)
			{
				success(x);
			}, error);
			yield break;
		}
	}
}
