/*
 * Client-side gateway for a set of server API calls, written as one part of a partial class. Each
 * API comes in two overloads. The short one forwards to the full one with no error handler, cancel
 * check or progress callback. The full one is a coroutine: it wraps its arguments in a request
 * object and steps through ConnectAPI, passing a deferred lambda that turns GetResponseData into a
 * typed response. Alongside the calls the class keeps connection state: a shared key and session
 * id in static fields seen by every instance, per-instance client and server versions, a base URL,
 * and a dictionary of common parameters that setSessionId also writes into.
 */
#define TEST_MODE
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace CalreTo.SummonRoad
{
	public partial class Connecter : ConnecterInterface, IResponseRaiser
	{
		#region IResponseRaiser
		/// <summary>
		/// ResponseRaiser の Responded イベント
		/// </summary>
		public event System.Action<LitJson.JsonData> Responded;
		/// <summary>
		/// This is an explicit interface implementation, so it is reachable only through an
		/// IResponseRaiser reference, not through a Connecter variable. Raising it with no
		/// subscribers does nothing.
		/// </summary>
		void IResponseRaiser.RaiseResponded (LitJson.JsonData jsonData)
		{
			// Copying the delegate to a local first means a subscriber removed between the null
			// check and the call cannot make the invocation throw NullReferenceException.
			var handler = Responded;
			if (handler != null) {
				handler (jsonData);
			}
		}
		#endregion
		#region shared_key
		/// <summary>
		/// Static, so one value is shared by every Connecter instance: setting it through one
		/// connector changes what getSharedKey returns on all of them. It stays null, not empty,
		/// until setSharedKey is first called.
		/// </summary>
		private static string shared_key;

		/// <summary>
		/// Stores the key exactly as given, null included; no check or transformation is applied
		/// here.
		/// </summary>
		public void setSharedKey (string key)
		{
			shared_key = key;
		}

		public string getSharedKey ()
		{
			return shared_key;
		}

		/// <summary>
		/// Unlike the shared key and session id these are instance fields, so each Connecter tracks
		/// its own versions, and both start as empty strings.
		/// </summary>
		private string client_version = string.Empty;
		private string server_version = string.Empty;

		#endregion
		#region session

		/// <summary>
		/// Static like shared_key, so shared across instances, but it starts as an empty string
		/// rather than null.
		/// </summary>
		private static string session_id = string.Empty;

		/// <summary>
		/// Updates two places: the static session_id visible to every instance, and this instance's
		/// common parameter list under "session_id". Another instance sees the new id through
		/// getSessionId but does not get the parameter unless setSessionId is called on it too.
		/// Calling this again replaces the stored parameter rather than adding a second one.
		/// </summary>
		public void setSessionId (string key)
		{
			session_id = key;
			AddCommonParameter("session_id", key);
		}

		public string getSessionId ()
		{
			// Reads the static field, so the value returned may have been set through a different
			// instance.
			return session_id;
		}
		#endregion

		#region client_version

		public void setClientVersion (string ver)
		{
			// Plain per-instance setter; the string is stored as given and not parsed or compared
			// here.
			client_version = ver;
		}

		public string getClientVersion ()
		{
			return client_version;
		}
		#endregion

		#region server_version

		public void setServerVersion (string ver)
		{
			// Plain per-instance setter, stored as given, like the client version.
			server_version = ver;
		}

		public string getServerVersion ()
		{
			return server_version;
		}
		#endregion

		#region connter

		public Connecter (string baseUrl)
		{
			// The dictionary is created first because setSessionId, AddCommonParameter and
			// RemoveCommonParameter all index into it and would throw on a null dictionary.
			commonParameterList = new Dictionary<string, string> ();
			// Set Base Url
			this.BaseUrl = baseUrl;
			// Set Default Error Message
			this.DefaultErrorMessage = string.Empty;

			// These registrations are global to LitJson's JsonMapper, not tied to this instance:
			// they let JSON integers be imported into double?, double and int? members through the
			// DataExForJson converters, for all mapping in the process. Constructing another
			// Connecter registers the same type pairs again.
			LitJson.JsonMapper.RegisterImporter<int,double?>(DataExForJson.ToDoubleN);
			LitJson.JsonMapper.RegisterImporter<int,double>(DataExForJson.ToDouble);
			LitJson.JsonMapper.RegisterImporter<int,int?>(DataExForJson.ToIntN);

		}
		#endregion

		#region Base Url

		/// <summary>
		/// Base Urlを取得/設定する
		/// </summary>
		public string BaseUrl { get; set; }

		/// <summary>
		/// 独自処理メソッドのログ出力関数へのアクセッサ
		/// </summary>
		public Action<string> Logger { get; set; }
		/// <summary>
		/// Logging is optional: with no Logger assigned, the message is dropped without error.
		/// </summary>
		private void Log (string log)
		{
			if (this.Logger != null) {
				this.Logger (log);
			}
		}

		/// <summary>
		/// Optional hook that may rewrite a string; when unset, Validate returns its input
		/// unchanged.
		/// </summary>
		public Func<string, string> CustomValidator { get; set; }

		private string Validate (string source)
		{
			// Example: with CustomValidator = s => s.Trim(), Validate(" a ") returns "a"; with
			// CustomValidator null, Validate(" a ") returns " a " as is.
			return this.CustomValidator != null ? this.CustomValidator (source) : source;
		}

		#endregion

		#region Common Parameter

		// Store Common Parameter List.
		private Dictionary<string, string> commonParameterList;
		/// <summary>
		/// 共通パラメータの追加メソッド
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public void AddCommonParameter (string key, string value)
		{
			// The indexer overwrites an existing entry instead of throwing, so adding the same key
			// twice keeps only the last value. A null key throws ArgumentNullException.
			this.commonParameterList[key] = value;
		}
		/// <summary>
		/// 共通パラメータ削除メソッド
		/// </summary>
		/// <returns>The common parameter.</returns>
		/// <param name="key">Key.</param>
		public string RemoveCommonParameter (string key)
		{
			// Empty string comes back both for a missing key and for a key stored with an empty
			// value, so the result alone cannot tell those cases apart. A null key throws from
			// ContainsKey.
			string value = string.Empty;
			if(this.commonParameterList.ContainsKey(key))
			{
				value = this.commonParameterList[key];
				this.commonParameterList.Remove(key);
			}
			return value;
		}

		#endregion

		#region Default Error Message

		// Store Default Error Message
		public string DefaultErrorMessage { get; set; }

		#endregion

		#region Error Handler

		/// <summary>
		/// Instance-level handler; each full API overload also takes its own RpcoderErrorHandler
		/// argument, passed to ConnectAPI separately.
		/// </summary>
		public RpcoderErrorHandler ErrorHandler { get; set; }

		#endregion

		#region Add Delimiter

		/// <summary>
		/// 区切り文字列の取得/設定
		/// </summary>
		private string AddQueryDelimiter (string source)
		{
			// If Signal Character nothing in URL, Add '?', else Add '&'.
			if(source == string.Empty)
			{
				// Only an exactly empty string takes this branch. Example: "" becomes "?", while
				// "?a=1" becomes "?a=1&". A null source goes to the else branch and yields "&",
				// because string concatenation treats null as empty.
				source += "?";
			}
			else
			{
				source += "&";
			}
			return source;
		}

		#endregion

		/// <summary>
		/// Each of these constants holds a string equal to its own name, so comparing against
		/// RESTART and against the literal "RESTART" give the same result.
		/// </summary>
		public const string RESTART = "RESTART";
		public const string RETENTION = "RETENTION";
		public const string TRANSITION = "TRANSITION";
		public const string RELOAD = "RELOAD";
		public const string UPDATE = "UPDATE";
		public const string TIMEOUT = "TIMEOUT";
		public const string SESSION_TIMEOUT = "SESSION_TIMEOUT";
		public const string PARSE_ERROR = "PARSE_ERROR";

		/// <summary>
		/// レスポンスの rescode
		/// </summary>
		public static class RESCODE
		{
			/// <summary>
			/// Zero is the success value of the response code; any nonzero code is not SUCCESS.
			/// </summary>
			public const int SUCCESS = 0;
		}

		/// <summary>
		/// Thirty-six characters: the ten digits followed by the lowercase ASCII letters.
		/// </summary>
		static readonly string passwordChars = "0123456789abcdefghijklmnopqrstuvwxyz";

		#region CheckClientVersion

		public IEnumerator CheckClientVersion (int clientVersion, int devicetype,
			                                   Action<CheckClientVersionResponse> success)
		{
			// Short overload: it returns the full overload's iterator without running it, so no
			// request starts until the caller enumerates it, for example by handing it to
			// StartCoroutine. Error is passed as null, so this call has no per-call error handler.
			return this.CheckClientVersion (clientVersion, devicetype, success, null, null, null);
		}

		/// <summary>
		/// Being an iterator block, none of its body runs when it is called; the first MoveNext
		/// builds the parse lambda and starts ConnectAPI. The argument values are captured at call
		/// time, so later changes to the caller's variables do not reach the request.
		/// </summary>
		public IEnumerator CheckClientVersion (int clientVersion, int devicetype,
			                                   Action<CheckClientVersionResponse> success,
												RpcoderErrorHandler error,
												Action throwIfCancelRequested = null,
												Action<float> reportProgress = null)
		{
			// The lambda is only built here; it reads GetResponseData when ConnectAPI invokes it,
			// so it parses whatever response data the connector holds at that moment, not at this
			// line.
			Func<CheckClientVersionResponse> func = () =>  CheckClientVersionResponse.Parse (this.GetResponseData());

			// Because the steps of ConnectAPI are yielded one by one, this coroutine finishes
			// only after ConnectAPI has completed.
			foreach (var step in this.ConnectAPI (
				"CheckClientVersion",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.CheckClientVersionRequest { ClientVersion = clientVersion, Devicetype = devicetype }))
				yield return step;
		}

		#endregion

		#region FirstAuth

		public IEnumerator FirstAuth (string encData, Action<FirstAuthResponse> success)
		{

			// Same short-overload pattern: the encoded data string is forwarded with a null error
			// handler, cancel check and progress callback.
			return this.FirstAuth (encData, success, null, null, null);
		}

		public IEnumerator FirstAuth (string encData, Action<FirstAuthResponse> success,
								      RpcoderErrorHandler error,
									  Action throwIfCancelRequested = null,
									  Action<float> reportProgress = null)
		{
			Func<FirstAuthResponse> func = () =>  FirstAuthResponse.Parse (this.GetResponseData());

			// The request carries only EncData; the string is not encoded, decoded or checked in
			// this method.
			foreach (var step in this.ConnectAPI (
				"FirstAuth",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.FirstAuthRequest { EncData = encData }))
				yield return step;
		}

		#endregion

		#region RegistUser
		public IEnumerator RegistUser (string username, int devicetype,
									   string deviceinfo, Action<RegistUserResponse> success)
		{

			// Forwards the three request arguments in the same order as the full overload, with
			// null for the error handler and both optional callbacks.
			return this.RegistUser (username, devicetype, deviceinfo, success, null, null, null);
		}
		public IEnumerator RegistUser (string username, int devicetype,
                                       string deviceinfo, Action<RegistUserResponse> success,
									   RpcoderErrorHandler error,
									   Action throwIfCancelRequested = null,
									   Action<float> reportProgress = null)
		{
			// Username, devicetype and deviceinfo go into the request unchanged; no null or length
			// check is made here.
			Func<RegistUserResponse> func = () =>  RegistUserResponse.Parse (this.GetResponseData());

			foreach (var step in this.ConnectAPI (
				"RegistUser",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.RegistUserRequest { Username = username, Devicetype = devicetype, Deviceinfo = deviceinfo }))
				yield return step;
		}
		#endregion

		#region RunFirstGacha

		public IEnumerator RunFirstGacha (Action<RunFirstGachaResponse> success)
		{
			// Takes no request data; only the success callback is forwarded.
			return this.RunFirstGacha (success, null, null, null);
		}

		public IEnumerator RunFirstGacha (Action<RunFirstGachaResponse> success,
									   RpcoderErrorHandler error,
									   Action throwIfCancelRequested = null,
									   Action<float> reportProgress = null)
		{
			// The request below is created with no fields set, so ConnectAPI receives an empty
			// RunFirstGachaRequest.
			Func<RunFirstGachaResponse> func = () => RunFirstGachaResponse.Parse (this.GetResponseData());

			foreach (var step in this.ConnectAPI (
				"RunFirstGacha",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.RunFirstGachaRequest {}))
				yield return step;
		}


		#endregion

		#region Login

		public IEnumerator Login (string accountId, int devicetype,
			string deviceinfo, Action<LoginResponse> success)
		{

			return this.Login (accountId, devicetype, deviceinfo, success, null, null, null);
		}
		/// <summary>
		/// The account id and device fields are copied into a LoginRequest; the parsed
		/// LoginResponse reaches success only through ConnectAPI.
		/// </summary>
		public IEnumerator Login (string accountId, int devicetype,
			string deviceinfo, Action<LoginResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null)
		{
			Func<LoginResponse> func = () =>  LoginResponse.Parse (this.GetResponseData());

			foreach (var step in this.ConnectAPI (
				"LoginBonus",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.LoginRequest { AccountId = accountId, Devicetype = devicetype, Deviceinfo = deviceinfo }))
				yield return step;
		}

		#endregion
		#region CheckUserName

		public IEnumerator CheckUserName(string username ,
			Action<CheckUserNameResponse> success)
		{
			// Forwards the username and callback with null error handler, cancel check and
			// progress callback.
			return this.CheckUserName( username, success, null, null, null);
		}

		public IEnumerator CheckUserName (string username,
			Action<CheckUserNameResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null)
		{
			// The username is placed in the request as given; any availability decision comes back
			// in the parsed CheckUserNameResponse.
			Func<CheckUserNameResponse> func = () =>  CheckUserNameResponse.Parse (this.GetResponseData());

			foreach (var step in this.ConnectAPI (
				"CheckUserName",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.CheckUserNameRequest { Username = username }))
				yield return step;
		}

		#endregion
		#region SetDeviceToken
		/// <summary>
		/// SetDeviceToken
		/// </summary>
		/// <returns>The setting success.</returns>
		/// <param name="deviceinfo">Deviceinfo.</param>
		/// <param name="deviceToken">Device token.</param>
		public IEnumerator SetDeviceToken (int devicetype, string deviceinfo,
			string deviceToken, Action<SetDeviceTokenResponse> success)
		{

			// Positional forwarding: devicetype, deviceinfo and deviceToken keep the full
			// overload's order. Because deviceinfo and deviceToken are both strings, swapping them
			// at a call site still compiles but fills the wrong request fields.
			return this.SetDeviceToken (devicetype,
				deviceinfo,
				deviceToken, success, null, null, null);
		}
		public IEnumerator SetDeviceToken (int devicetype, string deviceinfo,
			string deviceToken, Action<SetDeviceTokenResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null)
		{
			// Parsing is deferred as in the other calls and uses the same GetResponseData source;
			// only the Parse method differs between endpoints.
			Func<SetDeviceTokenResponse> func = () =>  SetDeviceTokenResponse.Parse (
				this.GetResponseData());

			foreach (var step in this.ConnectAPI (
				"SetDeviceToken",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.SetDeviceTokenRequest { Devicetype = devicetype, Deviceinfo = deviceinfo, DeviceToken = deviceToken }))
				yield return step;
		}

		#endregion
		#region GetLayoutXml

		public IEnumerator GetLayoutXml (string xmlName,
			Action<GetLayoutXmlResponse> success)
		{

			// Short overload for the layout request; xmlName is forwarded untouched.
			return this.GetLayoutXml (xmlName, success, null, null, null);
		}
		public IEnumerator GetLayoutXml (string xmlName,
			Action<GetLayoutXmlResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null)
		{
			// The name is passed through as XmlName without a null or empty check, so an empty
			// name still produces a request.
			Func<GetLayoutXmlResponse> func = () =>  GetLayoutXmlResponse.Parse (
				this.GetResponseData());

			foreach (var step in this.ConnectAPI (
				"GetLayoutXml",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.GetLayoutXmlRequest { XmlName = xmlName }))
				yield return step;
		}
		#endregion

		#region ReadFullBanner

		public IEnumerator ReadFullBanner (int bannerId,
			Action<ReadFullBannerResponse> success)
		{

			// Short overload; the banner id is forwarded without a range check, so zero or
			// negative ids are sent as well.
			return this.ReadFullBanner (bannerId, success, null, null, null);
		}
		public IEnumerator ReadFullBanner (int bannerId,
			Action<ReadFullBannerResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null)
		{
			Func<ReadFullBannerResponse> func = () =>  ReadFullBannerResponse.Parse (
				this.GetResponseData());

			foreach (var step in this.ConnectAPI (
				"ReadFullBanner",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.ReadFullBannerRequest { BannerId = bannerId }))
				yield return step;
		}
		#endregion

		#region GetMyPage

		public IEnumerator GetMyPage (int devicetype,
			Action<GetMyPageResponse> success)
		{

			// Short overload; devicetype is forwarded as a plain int with no check on its value.
			return this.GetMyPage (devicetype, success, null, null, null);
		}
		public IEnumerator GetMyPage (int devicetype,
			Action<GetMyPageResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null)
		{
			Func<GetMyPageResponse> func = () =>  GetMyPageResponse.Parse (
				this.GetResponseData());

			foreach (var step in this.ConnectAPI (
				"GetMyPage",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.GetMyPageRequest { Devicetype = devicetype }))
				yield return step;
		}
		#endregion

		#region GetUserLimitList

		public IEnumerator GetUserLimitList (int devicetype,
			Action<GetUserLimitListResponse> success)
		{

			// Same pattern as GetMyPage: only devicetype and the callback are forwarded.
			return this.GetUserLimitList (devicetype, success, null, null, null);
		}
		public IEnumerator GetUserLimitList (int devicetype,
			Action<GetUserLimitListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null)
		{
			Func<GetUserLimitListResponse> func = () =>  GetUserLimitListResponse.Parse (
				this.GetResponseData());

			foreach (var step in this.ConnectAPI (
				"GetUserLimitList",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.GetUserLimitListRequest { Devicetype = devicetype }))
				yield return step;
		}
		#endregion

		#region GetProfile

		public IEnumerator GetProfile (long targetUserId,
			Action<GetProfileResponse> success)
		{

			// The target id is a long here, unlike the int ids used by quest and banner calls, and
			// is forwarded with null error handler and optional callbacks.
			return this.GetProfile (targetUserId, success, null, null, null);
		}
		public IEnumerator GetProfile (long targetUserId,
			Action<GetProfileResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null)
		{
			Func<GetProfileResponse> func = () =>  GetProfileResponse.Parse (
				this.GetResponseData());

			foreach (var step in this.ConnectAPI (
				"GetProfile",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.GetProfileRequest { TargetUserId = targetUserId }))
				yield return step;
		}
		#endregion
		#region GetLeaderCardDetail

		/// <summary>
		/// GetLeaderCardDetail
		/// </summary>
		/// <returns>The response.</returns>
		/// <param name="targetUserId">リーダーカードを取得したいユーザーのUID</param>
		public IEnumerator GetLeaderCardDetail (long targetUserId,
			Action<GetLeaderCardDetailResponse> success)
		{

			// Forwards the target user id and callback to the full overload with null error
			// handler, cancel check and progress callback.
			return this.GetLeaderCardDetail (targetUserId, success, null, null, null);
		}
		public IEnumerator GetLeaderCardDetail (long targetUserId,
			Action<GetLeaderCardDetailResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null)
		{
			// The target user id goes into the request as TargetUserId; the parsed
			// GetLeaderCardDetailResponse is produced only when ConnectAPI runs the lambda.
			Func<GetLeaderCardDetailResponse> func = () =>  GetLeaderCardDetailResponse.Parse (
				this.GetResponseData());

			foreach (var step in this.ConnectAPI (
				"GetLeaderCardDetail",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.GetLeaderCardDetailRequest { TargetUserId = targetUserId }))
				yield return step;
		}

		#endregion

		#region GetQuestListCompress

		public IEnumerator GetQuestListCompress (Action<GetQuestListCompressResponse> success)
		{

			// No request data; the short overload only supplies null for the error handler and
			// both optional callbacks.
			return this.GetQuestListCompress (success, null, null, null);
		}
		public IEnumerator GetQuestListCompress (Action<GetQuestListCompressResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null)
		{
			Func<GetQuestListCompressResponse> func = () =>  GetQuestListCompressResponse.Parse (
				this.GetResponseData());

			// The request object is sent empty; the quest list is read entirely from the response
			// parsed by the lambda above.
			foreach (var step in this.ConnectAPI (
				"GetQuestListCompress",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.GetQuestListCompressRequest {}))
				yield return step;
		}
		#endregion

		#region GetNormalQuestList

		public IEnumerator GetNormalQuestList (Action<GetNormalQuestListResponse> success)
		{

			// Same no-argument pattern as GetQuestListCompress.
			return this.GetNormalQuestList (success, null, null, null);
		}
		public IEnumerator GetNormalQuestList (Action<GetNormalQuestListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null)
		{
			Func<GetNormalQuestListResponse> func = () =>  GetNormalQuestListResponse.Parse (
				this.GetResponseData());

			foreach (var step in this.ConnectAPI (
				"GetNormalQuestList",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.GetNormalQuestListRequest {}))
				yield return step;
		}
		#endregion

		#region GetEventList

		public IEnumerator GetEventList (Action<GetEventListResponse> success)
		{

			// No request arguments; forwards the callback with null error handler, cancel check
			// and progress callback.
			return this.GetEventList (success, null, null, null);
		}
		public IEnumerator GetEventList (Action<GetEventListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null)
		{
			Func<GetEventListResponse> func = () =>  GetEventListResponse.Parse (
				this.GetResponseData());

			foreach (var step in this.ConnectAPI (
				"GetEventList",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.GetEventListRequest {}))
				yield return step;
		}
		#endregion
		#region GetQuestNovelList

		public IEnumerator GetQuestNovelList (Action<GetQuestNovelListResponse> success)
		{

			// Forwards only the success callback, with nulls for the rest.
			return this.GetQuestNovelList (success, null, null, null);
		}
		public IEnumerator GetQuestNovelList (Action<GetQuestNovelListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null)
		{
			Func<GetQuestNovelListResponse> func = () =>  GetQuestNovelListResponse.Parse (
				this.GetResponseData());

			foreach (var step in this.ConnectAPI (
				"GetQuestNovelList",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.GetQuestNovelListRequest {}))
				yield return step;
		}
		#endregion
		#region GetQuestSupporterList

		public IEnumerator GetQuestSupporterList (Action<GetQuestSupporterListResponse> success)
		{

			// Forwards only the success callback, with nulls for the rest.
			return this.GetQuestSupporterList (success, null, null, null);
		}
		public IEnumerator GetQuestSupporterList (Action<GetQuestSupporterListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null)
		{
			Func<GetQuestSupporterListResponse> func = () =>  GetQuestSupporterListResponse.Parse (
				this.GetResponseData());

			foreach (var step in this.ConnectAPI (
				"GetQuestSupporterList",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.GetQuestSupporterListRequest {}))
				yield return step;
		}
		#endregion

		#region StartQuest

		public IEnumerator StartQuest (int questId, int deck, string supportId,
			Action<StartQuestResponse> success)
		{

			// The three request values keep their order when forwarded; supportId is a string, not
			// an int like questId and deck.
			return this.StartQuest (questId, deck, supportId, success, null, null, null);
		}
		public IEnumerator StartQuest (int questId, int deck, string supportId,
			Action<StartQuestResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null)
		{
			Func<StartQuestResponse> func = () =>  StartQuestResponse.Parse (
				this.GetResponseData());

			// QuestId, Deck and SupportId are copied into the request as given, so a null
			// supportId is sent as null.
			foreach (var step in this.ConnectAPI (
				"StartQuest",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.StartQuestRequest { QuestId = questId, Deck = deck, SupportId = supportId }))
				yield return step;
		}
		#endregion
		#region GetNovel

		public IEnumerator GetNovel (string novelId, Action<GetNovelResponse> success)
		{

			// Short overload; the novel id string is forwarded without a null or empty check.
			return this.GetNovel (novelId, success, null, null, null);
		}
		public IEnumerator GetNovel (string novelId, Action<GetNovelResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null)
		{
			Func<GetNovelResponse> func = () =>  GetNovelResponse.Parse (
				this.GetResponseData());

			foreach (var step in this.ConnectAPI (
				"GetNovel",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.GetNovelRequest { NovelId = novelId }))
				yield return step;
		}
		#endregion
		#region ClearQuest

		public IEnumerator ClearQuest (int questId, int clearTime,
			int numKilledGoblin, int numKilledSkeleton, int numKilledArmor,
			int numKilledByKill, int numSkillChainMax, Action<ClearQuestResponse> success)
		{

			// Seven ints are forwarded positionally in the same order as the full overload, so
			// reordering parameters in one overload without the other would silently send counts
			// in the wrong fields.
			return this.ClearQuest (questId, clearTime,
				numKilledGoblin,
				numKilledSkeleton,
				numKilledArmor,
				numKilledByKill,
				numSkillChainMax,
				success, null, null, null);
		}
		public IEnumerator ClearQuest (int questId, int clearTime,
			int numKilledGoblin, int numKilledSkeleton, int numKilledArmor,
			int numKilledByKill, int numSkillChainMax, Action<ClearQuestResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null)
		{
			Func<ClearQuestResponse> func = () =>  ClearQuestResponse.Parse (
				this.GetResponseData());

			// Each parameter maps one-to-one onto a request property of matching name; no totals
			// or derived values are computed before sending.
			foreach (var step in this.ConnectAPI (
				"ClearQuest",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.ClearQuestRequest { QuestId = questId, ClearTime = clearTime, NumKilledGoblin = numKilledGoblin, NumKilledSkeleton = numKilledSkeleton, NumKilledArmor = numKilledArmor, NumKilledByKill = numKilledByKill, NumSkillChainMax = numSkillChainMax }))
				yield return step;
		}
		#endregion

		#region SendQuestRecord

		public IEnumerator SendQuestRecord (IEnumerable<string> recordsCount,
			Action<SendQuestRecordResponse> success)
		{

			// The sequence is forwarded as the same reference, not copied into a list here.
			return this.SendQuestRecord (recordsCount, success, null, null, null);
		}
		public IEnumerator SendQuestRecord (IEnumerable<string> recordsCount,
			Action<SendQuestRecordResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null)
		{
			Func<SendQuestRecordResponse> func = () =>  SendQuestRecordResponse.Parse (
				this.GetResponseData());

			// RecordsCount receives the sequence as given without enumerating it, so a lazily
			// built sequence is only evaluated if and when something downstream reads it.
			foreach (var step in this.ConnectAPI (
				"SendQuestRecord",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.SendQuestRecordRequest { RecordsCount = recordsCount }))
				yield return step;
		}
		#endregion

		#region ProcessQuest

		public IEnumerator ProcessQuest (Action<ProcessQuestResponse> success)
		{

			// No request arguments; forwards the callback with nulls for the rest.
			return this.ProcessQuest (success, null, null, null);
		}
		public IEnumerator ProcessQuest (Action<ProcessQuestResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null)
		{
			Func<ProcessQuestResponse> func = () =>  ProcessQuestResponse.Parse (
				this.GetResponseData());

			foreach (var step in this.ConnectAPI (
				"ProcessQuest",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.ProcessQuestRequest {}))
				yield return step;
		}
		#endregion

		#region ContinueQuest

		public IEnumerator ContinueQuest (int questId, Action<ContinueQuestResponse> success)
		{

			// Forwards the quest id and callback to the full overload.
			return this.ContinueQuest (questId, success, null, null, null);
		}
		public IEnumerator ContinueQuest (int questId, Action<ContinueQuestResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null)
		{
			// The request holds only QuestId; the parsed ContinueQuestResponse reaches success
			// only through ConnectAPI.
			Func<ContinueQuestResponse> func = () =>  ContinueQuestResponse.Parse (
				this.GetResponseData());

			foreach (var step in this.ConnectAPI (
				"ContinueQuest",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.ContinueQuestRequest { QuestId = questId }))
				yield return step;
		}
		#endregion
		#region GameOver

		public IEnumerator GameOver (Action<GameOverResponse> success)
		{

			// No request arguments; same forwarding pattern as ProcessQuest.
			return this.GameOver (success, null, null, null);
		}
		public IEnumerator GameOver (Action<GameOverResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null)
		{
			Func<GameOverResponse> func = () =>  GameOverResponse.Parse (
				this.GetResponseData());

			foreach (var step in this.ConnectAPI (
				"GameOver",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.GameOverRequest {}))
				yield return step;
		}
		#endregion

		#region RestHp

		public IEnumerator RestHp (Action<RestHpResponse> success)
		{

			// No request arguments; forwards the callback with null error handler, cancel check
			// and progress callback.
			return this.RestHp (success, null, null, null);
		}
		public IEnumerator RestHp (Action<RestHpResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null)
		{
			Func<RestHpResponse> func = () =>  RestHpResponse.Parse (
				this.GetResponseData());

			foreach (var step in this.ConnectAPI (
				"RestHp",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.RestHpRequest {}))
				yield return step;
		}
		#endregion

		#region GetUserCardList

		public IEnumerator GetUserCardList (Action<GetUserCardListResponse> success)
		{

			// Forwards only the success callback, with nulls for the rest.
			return this.GetUserCardList (success, null, null, null);
		}
		public IEnumerator GetUserCardList (Action<GetUserCardListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null)
		{
			Func<GetUserCardListResponse> func = () =>  GetUserCardListResponse.Parse (
				this.GetResponseData());

			foreach (var step in this.ConnectAPI (
				"GetUserCardList",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.GetUserCardListRequest {}))
				yield return step;
		}
		#endregion

		#region GetZukanCardList

		public IEnumerator GetZukanCardList (Action<GetZukanCardListResponse> success)
		{

			// Forwards only the success callback, with nulls for the rest.
			return this.GetZukanCardList (success, null, null, null);
		}
		public IEnumerator GetZukanCardList (Action<GetZukanCardListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested = null,
			Action<float> reportProgress = null)
		{
			Func<GetZukanCardListResponse> func = () =>  GetZukanCardListResponse.Parse (
				this.GetResponseData());

			foreach (var step in this.ConnectAPI (
				"GetZukanCardList",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress,
				new ConnecterDummyServer.GetZukanCardListRequest {}))
				yield return step;
		}
		#endregion
		#region SetUserName

		public IEnumerator SetUserName (string name, Action<SetUserNameResponse> success)
		{
        	// Same forwarding pattern: name and success go to the five-argument overload, with
        	// null for the error handler, cancel check and progress callback.
        	return this.SetUserName (name, success, null, null, null);
		}
		#endregion

	}
}
