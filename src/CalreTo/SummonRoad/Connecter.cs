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
		/// The handler is copied to a local first, so the null check and the call see the same
		/// delegate even if the last subscriber detaches in between. With no subscribers, the
		/// response is dropped silently.
		/// </summary>
		void IResponseRaiser.RaiseResponded (LitJson.JsonData jsonData)
		{
			var handler = Responded;
			if (handler != null) {
				handler (jsonData);
			}
		}
		#endregion
		#region shared_key
		/// <summary>
		/// This is static, so every Connecter instance shares one key. Setting it on any instance
		/// changes it for all of them.
		/// </summary>
		private static string shared_key;

		public void setSharedKey (string key)
		{
			shared_key = key;
		}

		public string getSharedKey ()
		{
			return shared_key;
		}

		/// <summary>
		/// Unlike shared_key and session_id, these are per instance. A new Connecter starts with
		/// both empty until they are set.
		/// </summary>
		private string client_version = string.Empty;
		private string server_version = string.Empty;

		#endregion
		#region session

		/// <summary>
		/// This is static like shared_key, so the session is process-wide and outlives any one
		/// Connecter. It starts empty rather than null, so callers can compare it to string.Empty
		/// before a login has set it.
		/// </summary>
		private static string session_id = string.Empty;

		public void setSessionId (string key)
		{
			session_id = key;
		}

		public string getSessionId ()
		{
			return session_id;
		}
		#endregion

		#region client_version

		public void setClientVersion (string ver)
		{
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
			// This must be created before any AddCommonParameter call, because the add and remove
			// methods index it without a null check.
			commonParameterList = new Dictionary<string, string> ();
			// Set Base Url
			this.BaseUrl = baseUrl;
			// Set Default Error Message
			this.DefaultErrorMessage = string.Empty;

			// RegisterImporter changes LitJson's global mapper, not this instance. Each
			// construction registers the same int-to-double, int-to-double? and int-to-int?
			// importers again. They let JSON integers fill double or nullable members, for example
			// 3 read as 3.0.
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
		private void Log (string log)
		{
			// Logging is optional, and nothing is written while Logger is null.
			if (this.Logger != null) {
				this.Logger (log);
			}
		}

		public Func<string, string> CustomValidator { get; set; }

		private string Validate (string source)
		{
			// With no validator set, the input passes through unchanged.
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
			// The indexer overwrites an existing key, so adding a duplicate key replaces its value
			// instead of throwing.
			this.commonParameterList[key] = value;
		}
		/// <summary>
		/// 共通パラメータ削除メソッド
		/// </summary>
		/// <returns>The common parameter.</returns>
		/// <param name="key">Key.</param>
		public string RemoveCommonParameter (string key)
		{
			// A missing key returns string.Empty, so callers cannot tell a missing key from one
			// stored with an empty value.
			string value = string.Empty;
			// The key is checked before reading, so removing an absent key is a no-op and never
			// throws.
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
				// An empty query gets "?" and any other gets "&". For example, "" becomes "?", and
				// "?a=1" becomes "?a=1&". A null source is not empty, so it takes the "&" branch.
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
		/// These are string tags for response handling outcomes, kept as constants so callers
		/// compare against one spelling.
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
		/// This alphabet has 36 symbols: the ten digits plus lowercase a to z.
		/// </summary>
		static readonly string passwordChars = "0123456789abcdefghijklmnopqrstuvwxyz";

		#region CheckClientVersion

		/// <summary>
		/// This short form passes null for the error handler, cancel check and progress callback.
		/// </summary>
		public IEnumerator CheckClientVersion (int clientVersion, int devicetype,
			                                   Action<CheckClientVersionResponse> success)
		{
			// The short overload returns the full overload's iterator instead of yielding itself,
			// so nothing runs until the caller iterates or starts it.
			return this.CheckClientVersion (clientVersion, devicetype, success, null, null, null);
		}

		public IEnumerator CheckClientVersion (int clientVersion, int devicetype,
			                                   Action<CheckClientVersionResponse> success,
												RpcoderErrorHandler error,
												Action throwIfCancelRequested,
												Action<float> reportProgress)
		{
			// The factory is only called when ConnectAPI invokes it, so GetResponseData is read
			// after the request has finished, not when the coroutine is built.
			Func<CheckClientVersionResponse> func = () =>  new CheckClientVersionResponse (this.GetResponseData());

			// Because the request is run with StartCoroutine and yielded, this coroutine resumes
			// only after ConnectAPI has completed.
			yield return StartCoroutine (this.ConnectAPI (
				"CheckClientVersion",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}

		#endregion

		#region FirstAuth

		/// <summary>
		/// This uses the same null defaults as the other short overloads. The request name passed
		/// on is fixed in the full overload.
		/// </summary>
		public IEnumerator FirstAuth (string encData, Action<FirstAuthResponse> success)
		{

			return this.FirstAuth (encData, success, null, null, null);
		}

		public IEnumerator FirstAuth (string encData, Action<FirstAuthResponse> success,
								      RpcoderErrorHandler error,
									  Action throwIfCancelRequested,
									  Action<float> reportProgress)
		{
			// This is the same deferred construction as the other requests: the response object is
			// built from whatever GetResponseData returns at completion time.
			Func<FirstAuthResponse> func = () =>  new FirstAuthResponse (this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"FirstAuth",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}

		#endregion

		#region RegistUser
		/// <summary>
		/// This returns the full overload with a null error handler, cancel check and progress
		/// callback.
		/// </summary>
		public IEnumerator RegistUser (string username, int devicetype,
									   string deviceinfo, Action<RegistUserResponse> success)
		{

			return this.RegistUser (username, devicetype, deviceinfo, success, null, null, null);
		}
		public IEnumerator RegistUser (string username, int devicetype,
                                       string deviceinfo, Action<RegistUserResponse> success,
									   RpcoderErrorHandler error,
									   Action throwIfCancelRequested,
									   Action<float> reportProgress)
		{
			Func<RegistUserResponse> func = () =>  new RegistUserResponse (this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"RegistUser",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}
		#endregion

		#region RunFirstGacha

		/// <summary>
		/// This request takes no arguments, and only callbacks are forwarded.
		/// </summary>
		public IEnumerator RunFirstGacha (Action<RunFirstGachaResponse> success)
		{
			return this.RunFirstGacha (success, null, null, null);
		}

		public IEnumerator RunFirstGacha (Action<RunFirstGachaResponse> success,
									   RpcoderErrorHandler error,
									   Action throwIfCancelRequested,
									   Action<float> reportProgress)
		{
			Func<RunFirstGachaResponse> func = () => new RunFirstGachaResponse (this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"RunFirstGacha",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}


		#endregion

		#region Login

		/// <summary>
		/// This returns the full overload with null error, cancel and progress callbacks.
		/// </summary>
		public IEnumerator Login (string accountId, int devicetype,
			string deviceinfo, Action<LoginResponse> success)
		{

			return this.Login (accountId, devicetype, deviceinfo, success, null, null, null);
		}
		public IEnumerator Login (string accountId, int devicetype,
			string deviceinfo, Action<LoginResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress)
		{
			Func<LoginResponse> func = () =>  new LoginResponse (this.GetResponseData());

			// The request name sent here is the literal below, which callers of Login should
			// expect in logs and error handling.
			yield return StartCoroutine (this.ConnectAPI (
				"LoginBonus",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}

		#endregion
		#region CheckUserName

		/// <summary>
		/// This forwards to the full overload with null optional callbacks.
		/// </summary>
		public IEnumerator CheckUserName(string username ,
			Action<CheckUserNameResponse> success)
		{
			return this.CheckUserName( username, success, null, null, null);
		}

		public IEnumerator CheckUserName (string username,
			Action<CheckUserNameResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress)
		{
			Func<CheckUserNameResponse> func = () =>  new CheckUserNameResponse (this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"CheckUserName",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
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

			// The device type, info and token are forwarded in the same order as the full
			// overload's parameters.
			return this.SetDeviceToken (devicetype,
				deviceinfo,
				deviceToken, success, null, null, null);
		}
		public IEnumerator SetDeviceToken (int devicetype, string deviceinfo,
			string deviceToken, Action<SetDeviceTokenResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress)
		{
			Func<SetDeviceTokenResponse> func = () =>  new SetDeviceTokenResponse (
				this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"SetDeviceToken",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}

		#endregion
		#region GetLayoutXml

		/// <summary>
		/// This returns the full overload with null optional callbacks.
		/// </summary>
		public IEnumerator GetLayoutXml (string xmlName,
			Action<GetLayoutXmlResponse> success)
		{

			return this.GetLayoutXml (xmlName, success, null, null, null);
		}
		public IEnumerator GetLayoutXml (string xmlName,
			Action<GetLayoutXmlResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress)
		{
			Func<GetLayoutXmlResponse> func = () =>  new GetLayoutXmlResponse (
				this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"GetLayoutXml",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}
		#endregion

		#region ReadFullBanner

		/// <summary>
		/// This returns the full overload with null optional callbacks.
		/// </summary>
		public IEnumerator ReadFullBanner (int bannerId,
			Action<ReadFullBannerResponse> success)
		{

			return this.ReadFullBanner (bannerId, success, null, null, null);
		}
		public IEnumerator ReadFullBanner (int bannerId,
			Action<ReadFullBannerResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress)
		{
			Func<ReadFullBannerResponse> func = () =>  new ReadFullBannerResponse (
				this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"ReadFullBanner",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}
		#endregion

		#region GetMyPage

		/// <summary>
		/// This returns the full overload with null optional callbacks.
		/// </summary>
		public IEnumerator GetMyPage (int devicetype,
			Action<GetMyPageResponse> success)
		{

			return this.GetMyPage (devicetype, success, null, null, null);
		}
		public IEnumerator GetMyPage (int devicetype,
			Action<GetMyPageResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress)
		{
			Func<GetMyPageResponse> func = () =>  new GetMyPageResponse (
				this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"GetMyPage",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}
		#endregion

		#region GetUserLimitList

		/// <summary>
		/// This returns the full overload with null optional callbacks.
		/// </summary>
		public IEnumerator GetUserLimitList (int devicetype,
			Action<GetUserLimitListResponse> success)
		{

			return this.GetUserLimitList (devicetype, success, null, null, null);
		}
		public IEnumerator GetUserLimitList (int devicetype,
			Action<GetUserLimitListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress)
		{
			Func<GetUserLimitListResponse> func = () =>  new GetUserLimitListResponse (
				this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"GetUserLimitList",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}
		#endregion

		#region GetProfile

		/// <summary>
		/// The long user id is passed through unchanged to the full overload.
		/// </summary>
		public IEnumerator GetProfile (long targetUserId,
			Action<GetProfileResponse> success)
		{

			return this.GetProfile (targetUserId, success, null, null, null);
		}
		public IEnumerator GetProfile (long targetUserId,
			Action<GetProfileResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress)
		{
			Func<GetProfileResponse> func = () =>  new GetProfileResponse (
				this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"GetProfile",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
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

			// This returns the full overload with null optional callbacks.
			return this.GetLeaderCardDetail (targetUserId, success, null, null, null);
		}
		public IEnumerator GetLeaderCardDetail (long targetUserId,
			Action<GetLeaderCardDetailResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress)
		{
			Func<GetLeaderCardDetailResponse> func = () =>  new GetLeaderCardDetailResponse (
				this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"GetLeaderCardDetail",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}

		#endregion

		#region GetQuestListCompress

		/// <summary>
		/// This returns the full overload with null optional callbacks.
		/// </summary>
		public IEnumerator GetQuestListCompress (Action<GetQuestListCompressResponse> success)
		{

			return this.GetQuestListCompress (success, null, null, null);
		}
		public IEnumerator GetQuestListCompress (Action<GetQuestListCompressResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress)
		{
			Func<GetQuestListCompressResponse> func = () =>  new GetQuestListCompressResponse (
				this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"GetQuestListCompress",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}
		#endregion

		#region GetNormalQuestList

		/// <summary>
		/// This returns the full overload with null optional callbacks.
		/// </summary>
		public IEnumerator GetNormalQuestList (Action<GetNormalQuestListResponse> success)
		{

			return this.GetNormalQuestList (success, null, null, null);
		}
		public IEnumerator GetNormalQuestList (Action<GetNormalQuestListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress)
		{
			Func<GetNormalQuestListResponse> func = () =>  new GetNormalQuestListResponse (
				this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"GetNormalQuestList",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}
		#endregion

		#region GetEventList

		/// <summary>
		/// This returns the full overload with null optional callbacks.
		/// </summary>
		public IEnumerator GetEventList (Action<GetEventListResponse> success)
		{

			return this.GetEventList (success, null, null, null);
		}
		public IEnumerator GetEventList (Action<GetEventListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress)
		{
			Func<GetEventListResponse> func = () =>  new GetEventListResponse (
				this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"GetEventList",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}
		#endregion
		#region GetQuestNovelList

		/// <summary>
		/// This returns the full overload with null optional callbacks.
		/// </summary>
		public IEnumerator GetQuestNovelList (Action<GetQuestNovelListResponse> success)
		{

			return this.GetQuestNovelList (success, null, null, null);
		}
		public IEnumerator GetQuestNovelList (Action<GetQuestNovelListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress)
		{
			Func<GetQuestNovelListResponse> func = () =>  new GetQuestNovelListResponse (
				this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"GetQuestNovelList",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}
		#endregion
		#region GetQuestSupporterList

		/// <summary>
		/// This returns the full overload with null optional callbacks.
		/// </summary>
		public IEnumerator GetQuestSupporterList (Action<GetQuestSupporterListResponse> success)
		{

			return this.GetQuestSupporterList (success, null, null, null);
		}
		public IEnumerator GetQuestSupporterList (Action<GetQuestSupporterListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress)
		{
			Func<GetQuestSupporterListResponse> func = () =>  new GetQuestSupporterListResponse (
				this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"GetQuestSupporterList",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}
		#endregion

		#region StartQuest

		/// <summary>
		/// The quest, deck and support id are forwarded in the same order as the full overload's
		/// parameters.
		/// </summary>
		public IEnumerator StartQuest (int questId, int deck, string supportId,
			Action<StartQuestResponse> success)
		{

			return this.StartQuest (questId, deck, supportId, success, null, null, null);
		}
		public IEnumerator StartQuest (int questId, int deck, string supportId,
			Action<StartQuestResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress)
		{
			Func<StartQuestResponse> func = () =>  new StartQuestResponse (
				this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"StartQuest",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}
		#endregion
		#region GetNovel

		/// <summary>
		/// This returns the full overload with null optional callbacks.
		/// </summary>
		public IEnumerator GetNovel (string novelId, Action<GetNovelResponse> success)
		{

			return this.GetNovel (novelId, success, null, null, null);
		}
		public IEnumerator GetNovel (string novelId, Action<GetNovelResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress)
		{
			Func<GetNovelResponse> func = () =>  new GetNovelResponse (
				this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"GetNovel",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}
		#endregion
		#region ClearQuest

		public IEnumerator ClearQuest (int questId, int clearTime,
			int numKilledGoblin, int numKilledSkeleton, int numKilledArmor,
			int numKilledByKill, int numSkillChainMax, Action<ClearQuestResponse> success)
		{

			// The seven counters must stay in the same order as the full overload's parameters.
			// Swapping two ints would still compile.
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
			Action throwIfCancelRequested,
			Action<float> reportProgress)
		{
			Func<ClearQuestResponse> func = () =>  new ClearQuestResponse (
				this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"ClearQuest",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}
		#endregion

		#region SendQuestRecord

		/// <summary>
		/// This forwards the sequence as given to the full overload.
		/// </summary>
		public IEnumerator SendQuestRecord (IEnumerable<string> recordsCount,
			Action<SendQuestRecordResponse> success)
		{

			return this.SendQuestRecord (recordsCount, success, null, null, null);
		}
		public IEnumerator SendQuestRecord (IEnumerable<string> recordsCount,
			Action<SendQuestRecordResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress)
		{
			Func<SendQuestRecordResponse> func = () =>  new SendQuestRecordResponse (
				this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"SendQuestRecord",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}
		#endregion

		#region ProcessQuest

		/// <summary>
		/// This returns the full overload with null optional callbacks.
		/// </summary>
		public IEnumerator ProcessQuest (Action<ProcessQuestResponse> success)
		{

			return this.ProcessQuest (success, null, null, null);
		}
		public IEnumerator ProcessQuest (Action<ProcessQuestResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress)
		{
			Func<ProcessQuestResponse> func = () =>  new ProcessQuestResponse (
				this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"ProcessQuest",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}
		#endregion

		#region ContinueQuest

		/// <summary>
		/// This returns the full overload with null optional callbacks.
		/// </summary>
		public IEnumerator ContinueQuest (int questId, Action<ContinueQuestResponse> success)
		{

			return this.ContinueQuest (questId, success, null, null, null);
		}
		public IEnumerator ContinueQuest (int questId, Action<ContinueQuestResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress)
		{
			Func<ContinueQuestResponse> func = () =>  new ContinueQuestResponse (
				this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"ContinueQuest",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}
		#endregion
		#region GameOver

		/// <summary>
		/// This returns the full overload with null optional callbacks.
		/// </summary>
		public IEnumerator GameOver (Action<GameOverResponse> success)
		{

			return this.GameOver (success, null, null, null);
		}
		public IEnumerator GameOver (Action<GameOverResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress)
		{
			Func<GameOverResponse> func = () =>  new GameOverResponse (
				this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"GameOver",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}
		#endregion

		#region RestHp

		/// <summary>
		/// This returns the full overload with null optional callbacks.
		/// </summary>
		public IEnumerator RestHp (Action<RestHpResponse> success)
		{

			return this.RestHp (success, null, null, null);
		}
		public IEnumerator RestHp (Action<RestHpResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress)
		{
			Func<RestHpResponse> func = () =>  new RestHpResponse (
				this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"RestHp",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}
		#endregion

		#region GetUserCardList

		/// <summary>
		/// This returns the full overload with null optional callbacks.
		/// </summary>
		public IEnumerator GetUserCardList (Action<GetUserCardListResponse> success)
		{

			return this.GetUserCardList (success, null, null, null);
		}
		public IEnumerator GetUserCardList (Action<GetUserCardListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress)
		{
			Func<GetUserCardListResponse> func = () =>  new GetUserCardListResponse (
				this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"GetUserCardList",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}
		#endregion

		#region GetZukanCardList

		/// <summary>
		/// This returns the full overload with null optional callbacks.
		/// </summary>
		public IEnumerator GetZukanCardList (Action<GetZukanCardListResponse> success)
		{

			return this.GetZukanCardList (success, null, null, null);
		}
		public IEnumerator GetZukanCardList (Action<GetZukanCardListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress)
		{
			Func<GetZukanCardListResponse> func = () =>  new GetZukanCardListResponse (
				this.GetResponseData());

			yield return StartCoroutine (this.ConnectAPI (
				"GetZukanCardList",
				func,
				success,
				error,
				throwIfCancelRequested,
				reportProgress));
		}
		#endregion
		#region SetUserName

		public IEnumerator SetUserName (string name, Action<SetUserNameResponse> success)
		{
        	// Like the other short forms, this passes null for the error handler, cancel check and
        	// progress callback.
        	return this.SetUserName (name, success, null, null, null);
		}
		#endregion

	}
}
