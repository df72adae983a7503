/*
 * Routes each API call either to a replaceable dummy handler or to the client held in _api, and
 * defines the request objects those handlers receive. For each call, a public Func property named
 * after it is checked first. When it is set, the arguments are packed into the matching nested
 * request class, whose Success wraps the caller's callback so each response is also passed to
 * RaiseResponded as LitJson data, and the handler's enumerator goes through
 * RunWithCancellationToken. When the property is null, the same arguments go straight to _api.
 * Short overloads pass null for the error handler, cancellation check and progress callback, and a
 * null error handler is replaced by ErrorHandler on both paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Ionic.Zip;
using System.Linq;
using LitJson;

namespace CalreTo.SummonRoad {
	/// <summary>
	/// ConnecterInterfaceをDummyServerを使用して実装したコネクター.
	/// </summary>
	public partial class ConnecterDummyServer : ConnecterInterface, IResponseRaiser {
		
		#region Other

		/// <summary>
		/// GetEventRoundOneTopLogic is read and invoked while this method runs, not when the
		/// returned enumerator is stepped, so a handler assigned after the call does not affect
		/// that call.
		/// </summary>
		public IEnumerator GetEventRoundOneTop(int questEventId, Action<GetEventRoundOneTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			// A non-null handler takes over the whole call; _api is not used on this path.
			if (GetEventRoundOneTopLogic != null) {
				// Success first runs the caller's success, then turns the response into a string
				// with ToJson and parses it back with JsonMapper.ToObject, so RaiseResponded
				// listeners get a JsonData tree rather than the typed response. If success throws,
				// the raise does not happen. reportProgress is not given to the handler; only
				// throwIfCancelRequested goes along, through RunWithCancellationToken.
				return RunWithCancellationToken((GetEventRoundOneTopLogic(new GetEventRoundOneTopRequest() {
					QuestEventId = questEventId,
					Success = x => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
					Error = error ?? ErrorHandler,
				})), throwIfCancelRequested);
			}

			// All five arguments go to _api, with ErrorHandler standing in for a null error
			// handler. This method itself adds no RaiseResponded call on this path; only the
			// handler path wraps success that way.
			return _api.GetEventRoundOneTop(questEventId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}

		/// <summary>
		/// アンドロイド実績一覧のダミー実装.
		/// GetAndroidAchievedListLogicプロパティで指定されている場合はそちらで処理させます.
		/// GetAndroidAchievedListLogicがnullの場合はApiClientに処理を渡します.
		/// </summary>
		public Func<GetAndroidAchievedListRequest, IEnumerator> GetAndroidAchievedListLogic { get; set; }
		
		/// <summary>
		/// Overload for callers that need only a success callback.
		/// </summary>
		public IEnumerator GetAndroidAchievedList(Action<GetAndroidAchievedListResponse> success)
		{
			// A null error makes the full overload fall back to ErrorHandler; the null
			// cancellation check and null progress callback are forwarded unchanged.
			return GetAndroidAchievedList(success, null, null, null);
		}

		/// <summary>
		/// This call takes no parameters, so the request carries only the two callbacks and the
		/// handler decides the whole result by what it passes to Success.
		/// </summary>
		public IEnumerator GetAndroidAchievedList(Action<GetAndroidAchievedListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (GetAndroidAchievedListLogic != null) {
				// The success wrapper is a new lambda built per call and captures this call's
				// success delegate, so two calls served by the same handler keep their own
				// callbacks.
				return RunWithCancellationToken((GetAndroidAchievedListLogic(new GetAndroidAchievedListRequest() {
					Success = x => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
					Error = error ?? ErrorHandler,
				})), throwIfCancelRequested);
			}

			// The fallback is evaluated here as well, so both paths report errors to the same
			// handler when the caller gives none.
			return _api.GetAndroidAchievedList(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}

		/// <summary>
		/// IOS実績一覧のダミー実装.
		/// GetIosAchievedListLogicプロパティで指定されている場合はそちらで処理させます.
		/// GetIosAchievedListLogicがnullの場合はApiClientに処理を渡します.
		/// </summary>
		public Func<GetIosAchievedListRequest, IEnumerator> GetIosAchievedListLogic { get; set; }
		
		/// <summary>
		/// Overload that leaves error, cancellation and progress to the full overload's defaults.
		/// </summary>
		public IEnumerator GetIosAchievedList(Action<GetIosAchievedListResponse> success)
		{
			return GetIosAchievedList(success, null, null, null);
		}

		/// <summary>
		/// Independent of GetAndroidAchievedList: setting GetAndroidAchievedListLogic does not
		/// affect this call, so each platform's list must be stubbed through its own property.
		/// </summary>
		public IEnumerator GetIosAchievedList(Action<GetIosAchievedListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (GetIosAchievedListLogic != null) {
				// The enumerator the handler returns is wrapped by RunWithCancellationToken;
				// throwIfCancelRequested is null when the call came through the one-argument
				// overload.
				return RunWithCancellationToken((GetIosAchievedListLogic(new GetIosAchievedListRequest() {
					Success = x => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
					Error = error ?? ErrorHandler,
				})), throwIfCancelRequested);
			}

			// With no handler set, the call and all its callbacks go to _api unchanged apart from
			// the error fallback.
			return _api.GetIosAchievedList(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}

		/// <summary>
		/// 7日間コライボイベントランキング集計結果取得のダミー実装.
		/// GetEventCollaboTopLogicプロパティで指定されている場合はそちらで処理させます.
		/// GetEventCollaboTopLogicがnullの場合はApiClientに処理を渡します.
		/// </summary>
		public Func<GetEventCollaboTopRequest, IEnumerator> GetEventCollaboTopLogic { get; set; }
		
		/// <summary>
		/// Overload that forwards questEventId and success and passes null for the remaining three.
		/// </summary>
		public IEnumerator GetEventCollaboTop(int questEventId, Action<GetEventCollaboTopResponse> success)
		{
			return GetEventCollaboTop(questEventId, success, null, null, null);
		}

		/// <summary>
		/// Same routing as GetEventRoundOneTop with the collabo request and response types; the two
		/// events have separate handler properties.
		/// </summary>
		public IEnumerator GetEventCollaboTop(int questEventId, Action<GetEventCollaboTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (GetEventCollaboTopLogic != null) {
				// questEventId is stored on the request, so a handler can choose its response per
				// event, for example returning different rankings for QuestEventId 10 and 11.
				return RunWithCancellationToken((GetEventCollaboTopLogic(new GetEventCollaboTopRequest() {
					QuestEventId = questEventId,
					Success = x => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
					Error = error ?? ErrorHandler,
				})), throwIfCancelRequested);
			}

			// The id goes to _api exactly as received; this method applies no range check to it.
			return _api.GetEventCollaboTop(questEventId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}

		#endregion
		#region Startup

		/// <summary>
		/// デバイストークン疎通確認のダミー実装.
		/// CheckDeviceTokenLogicプロパティで指定されている場合はそちらで処理させます.
		/// CheckDeviceTokenLogicがnullの場合はApiClientに処理を渡します.
		/// </summary>
		public Func<CheckDeviceTokenRequest, IEnumerator> CheckDeviceTokenLogic { get; set; }
		
		/// <summary>
		/// Overload that forwards deviceId and success and leaves the other arguments null.
		/// </summary>
		public IEnumerator CheckDeviceToken(string deviceId, Action<CheckDeviceTokenResponse> success)
		{
			return CheckDeviceToken(deviceId, success, null, null, null);
		}

		/// <summary>
		/// deviceId is not checked here, so a null or empty id reaches the handler or _api as
		/// given.
		/// </summary>
		public IEnumerator CheckDeviceToken(string deviceId, Action<CheckDeviceTokenResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (CheckDeviceTokenLogic != null) {
				// DeviceId is the only data field; the handler sees it through the request,
				// alongside the wrapped success and the chosen error handler.
				return RunWithCancellationToken((CheckDeviceTokenLogic(new CheckDeviceTokenRequest() {
					DeviceId = deviceId,
					Success = x => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
					Error = error ?? ErrorHandler,
				})), throwIfCancelRequested);
			}

			// Without a handler, the device id and callbacks pass straight to _api.
			return _api.CheckDeviceToken(deviceId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}
		
		
		#endregion
		#region debug

		/// <summary>
		/// メッセージ情報を保存と疎通確認のダミー実装.
		/// DeleteMessageAllLogicプロパティで指定されている場合はそちらで処理させます.
		/// DeleteMessageAllLogicがnullの場合はApiClientに処理を渡します.
		/// </summary>
		public Func<DeleteMessageAllRequest, IEnumerator> DeleteMessageAllLogic { get; set; }
		
		/// <summary>
		/// Overload that forwards userId and success and leaves the other arguments null.
		/// </summary>
		public IEnumerator DeleteMessageAll(string userId, Action<DeleteMessageAllResponse> success)
		{
			return DeleteMessageAll(userId, success, null, null, null);
		}

		/// <summary>
		/// userId is passed on untouched; deciding which messages belong to it is left to the
		/// handler or to _api.
		/// </summary>
		public IEnumerator DeleteMessageAll(string userId, Action<DeleteMessageAllResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (DeleteMessageAllLogic != null) {
				// The handler receives UserId on the request and must call Success or Error
				// itself; this method does not call either on the handler path.
				return RunWithCancellationToken((DeleteMessageAllLogic(new DeleteMessageAllRequest() {
					UserId = userId,
					Success = x => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
					Error = error ?? ErrorHandler,
				})), throwIfCancelRequested);
			}

			// Fallback keeps the argument order of the full overload, with ErrorHandler replacing
			// a null error.
			return _api.DeleteMessageAll(userId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}

		/// <summary>
		/// メッセージ情報保存処理のダミー実装.
		/// SetMessageStatusLogicプロパティで指定されている場合はそちらで処理させます.
		/// SetMessageStatusLogicがnullの場合はApiClientに処理を渡します.
		/// </summary>
		public Func<SetMessageStatusRequest, IEnumerator> SetMessageStatusLogic { get; set; }
		
		/// <summary>
		/// Overload that forwards both ids and success and leaves the other arguments null.
		/// </summary>
		public IEnumerator SetMessageStatus(string messageId, string statusId, Action<SetMessageStatusResponse> success)
		{
			return SetMessageStatus(messageId, statusId, success, null, null, null);
		}

		/// <summary>
		/// messageId and statusId are both strings, so swapping them still compiles; callers and
		/// handlers rely on this parameter order.
		/// </summary>
		public IEnumerator SetMessageStatus(string messageId, string statusId, Action<SetMessageStatusResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (SetMessageStatusLogic != null) {
				// The two ids are copied into MessageId and StatusId in parameter order, so a
				// handler reads them by name rather than position.
				return RunWithCancellationToken((SetMessageStatusLogic(new SetMessageStatusRequest() {
					MessageId = messageId,
					StatusId = statusId,
					Success = x => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
					Error = error ?? ErrorHandler,
				})), throwIfCancelRequested);
			}

			// Both ids go to _api in the same order as received.
			return _api.SetMessageStatus(messageId, statusId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
		}

		#endregion
		
		#region dummy requests
		
		/// <summary>
		/// バージョンチェック に対応するリクエストを表します.
		/// </summary>
		public class CheckClientVersionRequest : IDummyRequest<CheckClientVersionResponse> {
			/// <summary>
			/// クライアントバージョン.
			/// </summary>
			public int ClientVersion { get; set; }

			/// <summary>
			/// OS<br/>
	/// 1:Android<br/>
	/// 2:iOS.
			/// </summary>
			public int Devicetype { get; set; }

			/// <inheritdoc/>
			public Action<CheckClientVersionResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// The array order fixes the key order of the output, so client_version always
				// comes before devicetype.
				var items = new string[] {
					"\"client_version\":" + JsonExtensions.ToJson(ClientVersion),
					"\"devicetype\":" + JsonExtensions.ToJson(Devicetype),
				};
				// Joins the pairs into a single object. Two entries come out as
				// {"client_version":…,"devicetype":…}, with the values as
				// JsonExtensions.ToJson writes them.
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// 初回認証リクエスト に対応するリクエストを表します.
		/// </summary>
		public class FirstAuthRequest : IDummyRequest<FirstAuthResponse> {
			/// <summary>
			/// 暗号化された内容(中身はjson).
			/// </summary>
			public string EncData { get; set; }

			/// <inheritdoc/>
			public Action<FirstAuthResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// EncData is written through JsonExtensions.ToJson like any other string; this
				// method does not decrypt or read it.
				var items = new string[] {
					"\"encData\":" + JsonExtensions.ToJson(EncData),
				};
				// With one entry Join adds no comma, giving {"encData":value}.
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// ユーザー登録・再登録 に対応するリクエストを表します.
		/// </summary>
		public class RegistUserRequest : IDummyRequest<RegistUserResponse> {
			/// <summary>
			/// ユーザ名.
			/// </summary>
			public string Username { get; set; }

			/// <summary>
			/// OS<br/>
	/// 1:Android<br/>
	/// 2:iOS.
			/// </summary>
			public int Devicetype { get; set; }

			/// <summary>
			/// デバイスの型式(■更新、insert時にサーバで時刻も登録).
			/// </summary>
			public string Deviceinfo { get; set; }

			/// <inheritdoc/>
			public Action<RegistUserResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// Three pairs are joined with two commas, in the order username, devicetype,
				// deviceinfo.
				var items = new string[] {
					"\"username\":" + JsonExtensions.ToJson(Username),
					"\"devicetype\":" + JsonExtensions.ToJson(Devicetype),
					"\"deviceinfo\":" + JsonExtensions.ToJson(Deviceinfo),
				};
				// Each value is rendered by JsonExtensions.ToJson according to its type, string
				// for username and deviceinfo, int for devicetype.
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// 初回ガチャ実行 に対応するリクエストを表します.
		/// </summary>
		public class RunFirstGachaRequest : IDummyRequest<RunFirstGachaResponse> {

			/// <inheritdoc/>
			public Action<RunFirstGachaResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// This request has no parameters, so the array is empty.
				var items = new string[] {
				};
				// Joining an empty array gives an empty string, so the result is exactly {}.
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// ログインリクエスト に対応するリクエストを表します.
		/// </summary>
		public class LoginRequest : IDummyRequest<LoginResponse> {
			/// <summary>
			/// ユーザID.
			/// </summary>
			public string AccountId { get; set; }

			/// <summary>
			/// OS<br/>
	/// 1:Android<br/>
	/// 2:iOS.
			/// </summary>
			public int Devicetype { get; set; }

			/// <summary>
			/// デバイスの型式(■更新、insert時にサーバで時刻も登録).
			/// </summary>
			public string Deviceinfo { get; set; }

			/// <inheritdoc/>
			public Action<LoginResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// The key account_id is written from the AccountId property; the JSON keys here
				// use snake_case while the properties use PascalCase.
				var items = new string[] {
					"\"account_id\":" + JsonExtensions.ToJson(AccountId),
					"\"devicetype\":" + JsonExtensions.ToJson(Devicetype),
					"\"deviceinfo\":" + JsonExtensions.ToJson(Deviceinfo),
				};
				// Output holds three pairs, account_id first and deviceinfo last.
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// ユーザー登録用ユーザー名重複チェック に対応するリクエストを表します.
		/// </summary>
		public class CheckUserNameRequest : IDummyRequest<CheckUserNameResponse> {
			/// <summary>
			/// 重複チェック対象ユーザ名.
			/// </summary>
			public string Username { get; set; }

			/// <inheritdoc/>
			public Action<CheckUserNameResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// Same key as RegistUserRequest uses for its name, but this object holds only that
				// one pair.
				var items = new string[] {
					"\"username\":" + JsonExtensions.ToJson(Username),
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// デバイス紐付け最新化通信 に対応するリクエストを表します.
		/// </summary>
		public class SetDeviceTokenRequest : IDummyRequest<SetDeviceTokenResponse> {
			/// <summary>
			/// OS<br/>
	/// 1:Android<br/>
	/// 2:iOS.
			/// </summary>
			public int Devicetype { get; set; }

			/// <summary>
			/// デバイスの型式(■更新、insert時にサーバで時刻も登録).
			/// </summary>
			public string Deviceinfo { get; set; }

			/// <summary>
			/// デバイストークン.
			/// </summary>
			public string DeviceToken { get; set; }

			/// <inheritdoc/>
			public Action<SetDeviceTokenResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// The keys follow the property order: devicetype, deviceinfo, then device_token.
				var items = new string[] {
					"\"devicetype\":" + JsonExtensions.ToJson(Devicetype),
					"\"deviceinfo\":" + JsonExtensions.ToJson(Deviceinfo),
					"\"device_token\":" + JsonExtensions.ToJson(DeviceToken),
				};
				// Two commas separate the three pairs.
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// レイアウトXML取得リクエスト に対応するリクエストを表します.
		/// </summary>
		public class GetLayoutXmlRequest : IDummyRequest<GetLayoutXmlResponse> {
			/// <summary>
			/// xmlファイル名.
			/// </summary>
			public string XmlName { get; set; }

			/// <inheritdoc/>
			public Action<GetLayoutXmlResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// XmlName is written under xml_name with no check on its value.
				var items = new string[] {
					"\"xml_name\":" + JsonExtensions.ToJson(XmlName),
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// バナー取得 に対応するリクエストを表します.
		/// </summary>
		public class ReadFullBannerRequest : IDummyRequest<ReadFullBannerResponse> {
			/// <summary>
			/// バナーID.
			/// </summary>
			public int BannerId { get; set; }

			/// <inheritdoc/>
			public Action<ReadFullBannerResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// BannerId is an int, so the value comes from the int form of
				// JsonExtensions.ToJson.
				var items = new string[] {
					"\"banner_id\":" + JsonExtensions.ToJson(BannerId),
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// 作戦本部 に対応するリクエストを表します.
		/// </summary>
		public class GetMyPageRequest : IDummyRequest<GetMyPageResponse> {
			/// <summary>
			/// OS<br/>
	/// 1:Android<br/>
	/// 2:iOS.
			/// </summary>
			public int Devicetype { get; set; }

			/// <inheritdoc/>
			public Action<GetMyPageResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// Only the device type is sent, under devicetype.
				var items = new string[] {
					"\"devicetype\":" + JsonExtensions.ToJson(Devicetype),
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// 期間限定カード一覧取得 に対応するリクエストを表します.
		/// </summary>
		public class GetUserLimitListRequest : IDummyRequest<GetUserLimitListResponse> {
			/// <summary>
			/// OS<br/>
	/// 1:Android<br/>
	/// 2:iOS.
			/// </summary>
			public int Devicetype { get; set; }

			/// <inheritdoc/>
			public Action<GetUserLimitListResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// Same single devicetype pair as GetMyPageRequest.
				var items = new string[] {
					"\"devicetype\":" + JsonExtensions.ToJson(Devicetype),
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		///  に対応するリクエストを表します.
		/// </summary>
		public class GetProfileRequest : IDummyRequest<GetProfileResponse> {
			/// <summary>
			/// プロフィールを参照するユーザーID.
			/// </summary>
			public long TargetUserId { get; set; }

			/// <inheritdoc/>
			public Action<GetProfileResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// TargetUserId is a long, so ids beyond the int range are kept in the output.
				var items = new string[] {
					"\"target_user_id\":" + JsonExtensions.ToJson(TargetUserId),
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		///  に対応するリクエストを表します.
		/// </summary>
		public class GetLeaderCardDetailRequest : IDummyRequest<GetLeaderCardDetailResponse> {
			/// <summary>
			/// プロフィールを参照するユーザーID.
			/// </summary>
			public long TargetUserId { get; set; }

			/// <inheritdoc/>
			public Action<GetLeaderCardDetailResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// Uses the same target_user_id key and long type as GetProfileRequest.
				var items = new string[] {
					"\"target_user_id\":" + JsonExtensions.ToJson(TargetUserId),
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// クエスト一覧圧縮 に対応するリクエストを表します.
		/// </summary>
		public class GetQuestListCompressRequest : IDummyRequest<GetQuestListCompressResponse> {

			/// <inheritdoc/>
			public Action<GetQuestListCompressResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// No parameters, so this renders as {}.
				var items = new string[] {
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// 通常クエスト一覧取得 に対応するリクエストを表します.
		/// </summary>
		public class GetNormalQuestListRequest : IDummyRequest<GetNormalQuestListResponse> {

			/// <inheritdoc/>
			public Action<GetNormalQuestListResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// No parameters, so this renders as {}.
				var items = new string[] {
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// クエストイベント一覧取得 に対応するリクエストを表します.
		/// </summary>
		public class GetEventListRequest : IDummyRequest<GetEventListResponse> {

			/// <inheritdoc/>
			public Action<GetEventListResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// No parameters, so this renders as {}.
				var items = new string[] {
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// クエスト小説一覧取得 に対応するリクエストを表します.
		/// </summary>
		public class GetQuestNovelListRequest : IDummyRequest<GetQuestNovelListResponse> {

			/// <inheritdoc/>
			public Action<GetQuestNovelListResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				var items = new string[] {
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// サポートカード一取得 に対応するリクエストを表します.
		/// </summary>
		public class GetQuestSupporterListRequest : IDummyRequest<GetQuestSupporterListResponse> {

			/// <inheritdoc/>
			public Action<GetQuestSupporterListResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// No parameters, so this renders as {}.
				var items = new string[] {
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// クエスト開始 に対応するリクエストを表します.
		/// </summary>
		public class StartQuestRequest : IDummyRequest<StartQuestResponse> {
			/// <summary>
			/// クエストID.
			/// </summary>
			public int QuestId { get; set; }

			/// <summary>
			/// デッキ番号.
			/// </summary>
			public int Deck { get; set; }

			/// <summary>
			/// サポートカードをユーザーカードIDの先頭15byteで指定（ガチャとかのカードは-1）.
			/// </summary>
			public string SupportId { get; set; }

			/// <inheritdoc/>
			public Action<StartQuestResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// quest_id and deck come from ints and support_id from the string SupportId, each
				// rendered by the matching JsonExtensions.ToJson form.
				var items = new string[] {
					"\"quest_id\":" + JsonExtensions.ToJson(QuestId),
					"\"deck\":" + JsonExtensions.ToJson(Deck),
					"\"support_id\":" + JsonExtensions.ToJson(SupportId),
				};
				// Three pairs in the order quest_id, deck, support_id.
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		///  に対応するリクエストを表します.
		/// </summary>
		public class GetNovelRequest : IDummyRequest<GetNovelResponse> {
			/// <summary>
			/// 小説ID.
			/// </summary>
			public string NovelId { get; set; }

			/// <inheritdoc/>
			public Action<GetNovelResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// NovelId is a string here, unlike the numeric ids used by the other requests.
				var items = new string[] {
					"\"novel_id\":" + JsonExtensions.ToJson(NovelId),
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// クエストキャンペーンクリア に対応するリクエストを表します.
		/// </summary>
		public class ClearQuestRequest : IDummyRequest<ClearQuestResponse> {
			/// <summary>
			/// クエストID.
			/// </summary>
			public int QuestId { get; set; }

			/// <summary>
			/// クリアタイム 秒.
			/// </summary>
			public int ClearTime { get; set; }

			/// <summary>
			/// 討伐したゴブリン数.
			/// </summary>
			public int NumKilledGoblin { get; set; }

			/// <summary>
			/// 討伐したスケルトン数.
			/// </summary>
			public int NumKilledSkeleton { get; set; }

			/// <summary>
			/// 討伐したアーマー数.
			/// </summary>
			public int NumKilledArmor { get; set; }

			/// <summary>
			/// 倒した数.
			/// </summary>
			public int NumKilledByKill { get; set; }

			/// <summary>
			/// 連撃数.
			/// </summary>
			public int NumSkillChainMax { get; set; }

			/// <inheritdoc/>
			public Action<ClearQuestResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// Seven pairs joined with six commas; the order starts with quest_id and
				// clear_time, then the three per-monster kill counts, then num_killed_by_kill and
				// num_skill_chain_max.
				var items = new string[] {
					"\"quest_id\":" + JsonExtensions.ToJson(QuestId),
					"\"clear_time\":" + JsonExtensions.ToJson(ClearTime),
					"\"num_killed_goblin\":" + JsonExtensions.ToJson(NumKilledGoblin),
					"\"num_killed_skeleton\":" + JsonExtensions.ToJson(NumKilledSkeleton),
					"\"num_killed_armor\":" + JsonExtensions.ToJson(NumKilledArmor),
					"\"num_killed_by_kill\":" + JsonExtensions.ToJson(NumKilledByKill),
					"\"num_skill_chain_max\":" + JsonExtensions.ToJson(NumSkillChainMax),
				};
				// The kill counts are ints rendered as given; no totals are computed here.
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// クエスト報酬取得 に対応するリクエストを表します.
		/// </summary>
		public class SendQuestRecordRequest : IDummyRequest<SendQuestRecordResponse> {
			/// <summary>
			/// 各レコードの長さ.
			/// </summary>
			public IEnumerable<string> RecordsCount { get; set; }

			/// <inheritdoc/>
			public Action<SendQuestRecordResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// Each element of RecordsCount is rendered on its own and joined inside brackets,
				// so two elements come out as "records_count":[a,b] and an empty sequence as
				// "records_count":[]. Select needs a non-null RecordsCount, since
				// Enumerable.Select throws on a null source.
				var items = new string[] {
					"\"records_count\":[" + string.Join(",", RecordsCount.Select(i => JsonExtensions.ToJson(i)).ToArray()) + "]",
				};
				// The outer object holds that single array pair.
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// クエスト報酬取得 に対応するリクエストを表します.
		/// </summary>
		public class ProcessQuestRequest : IDummyRequest<ProcessQuestResponse> {

			/// <inheritdoc/>
			public Action<ProcessQuestResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// No parameters, so this renders as {}.
				var items = new string[] {
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// クエスト続投 に対応するリクエストを表します.
		/// </summary>
		public class ContinueQuestRequest : IDummyRequest<ContinueQuestResponse> {
			/// <summary>
			/// クエストID.
			/// </summary>
			public int QuestId { get; set; }

			/// <inheritdoc/>
			public Action<ContinueQuestResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// Only the quest id is sent, under quest_id.
				var items = new string[] {
					"\"quest_id\":" + JsonExtensions.ToJson(QuestId),
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// ゲームオーバー に対応するリクエストを表します.
		/// </summary>
		public class GameOverRequest : IDummyRequest<GameOverResponse> {

			/// <inheritdoc/>
			public Action<GameOverResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// No parameters, so this renders as {}.
				var items = new string[] {
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// 宿屋 に対応するリクエストを表します.
		/// </summary>
		public class RestHpRequest : IDummyRequest<RestHpResponse> {

			/// <inheritdoc/>
			public Action<RestHpResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// No parameters, so this renders as {}.
				var items = new string[] {
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// カード表示一覧取得 に対応するリクエストを表します.
		/// </summary>
		public class GetUserCardListRequest : IDummyRequest<GetUserCardListResponse> {

			/// <inheritdoc/>
			public Action<GetUserCardListResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// No parameters, so this renders as {}.
				var items = new string[] {
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// カード図鑑一覧通信 に対応するリクエストを表します.
		/// </summary>
		public class GetZukanCardListRequest : IDummyRequest<GetZukanCardListResponse> {

			/// <inheritdoc/>
			public Action<GetZukanCardListResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// No parameters, so this renders as {}.
				var items = new string[] {
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// ユーザー名設定 に対応するリクエストを表します.
		/// </summary>
		public class SetUserNameRequest : IDummyRequest<SetUserNameResponse> {
			/// <summary>
			/// 変更後の名前.
			/// </summary>
			public string Name { get; set; }

			/// <inheritdoc/>
			public Action<SetUserNameResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// Name is written under the key name.
				var items = new string[] {
					"\"name\":" + JsonExtensions.ToJson(Name),
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// プロフィール設定 に対応するリクエストを表します.
		/// </summary>
		public class SetUserProfileRequest : IDummyRequest<SetUserProfileResponse> {
			/// <summary>
			/// 変更後のプロフィール.
			/// </summary>
			public string Profile { get; set; }

			/// <inheritdoc/>
			public Action<SetUserProfileResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// Profile is written under the key profile.
				var items = new string[] {
					"\"profile\":" + JsonExtensions.ToJson(Profile),
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// リーダーカード変更通信 に対応するリクエストを表します.
		/// </summary>
		public class SetLeaderUserCardIdRequest : IDummyRequest<SetLeaderUserCardIdResponse> {
			/// <summary>
			/// リーダーに指定するカードのID.
			/// </summary>
			public long LeaderUserCardId { get; set; }

			/// <inheritdoc/>
			public Action<SetLeaderUserCardIdResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// LeaderUserCardId is a long, while the Ex request below uses an int LeaderCardId
				// under a different key.
				var items = new string[] {
					"\"leader_user_card_id\":" + JsonExtensions.ToJson(LeaderUserCardId),
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// リーダーカード変更通信 に対応するリクエストを表します.
		/// </summary>
		public class SetLeaderUserCardIdExRequest : IDummyRequest<SetLeaderUserCardIdExResponse> {
			/// <summary>
			/// リーダーに指定するカードのID.
			/// </summary>
			public int LeaderCardId { get; set; }

			/// <inheritdoc/>
			public Action<SetLeaderUserCardIdExResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// leader_card_id is written from an int, unlike leader_user_card_id above.
				var items = new string[] {
					"\"leader_card_id\":" + JsonExtensions.ToJson(LeaderCardId),
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// 募集用カードID設定 に対応するリクエストを表します.
		/// </summary>
		public class SetIconCardIdRequest : IDummyRequest<SetIconCardIdResponse> {
			/// <summary>
			/// 募集時に使用するカードのID.
			/// </summary>
			public int IconCardId { get; set; }

			/// <inheritdoc/>
			public Action<SetIconCardIdResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// IconCardId is an int written under icon_card_id.
				var items = new string[] {
					"\"icon_card_id\":" + JsonExtensions.ToJson(IconCardId),
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// サポートカード指定通信 に対応するリクエストを表します.
		/// </summary>
		public class SetSupportUserCardIdRequest : IDummyRequest<SetSupportUserCardIdResponse> {
			/// <summary>
			/// サポートに指定するカードのID.
			/// </summary>
			public long SupportUserCardId { get; set; }

			/// <inheritdoc/>
			public Action<SetSupportUserCardIdResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// SupportUserCardId is a long written under support_user_card_id.
				var items = new string[] {
					"\"support_user_card_id\":" + JsonExtensions.ToJson(SupportUserCardId),
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// ガチャ一覧取得 に対応するリクエストを表します.
		/// </summary>
		public class GetGachaListExRequest : IDummyRequest<GetGachaListExResponse> {

			/// <inheritdoc/>
			public Action<GetGachaListExResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// No parameters, so this renders as {}.
				var items = new string[] {
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// ガチャラインナップ情報取得 に対応するリクエストを表します.
		/// </summary>
		public class GetGachaLineupRequest : IDummyRequest<GetGachaLineupResponse> {
			/// <summary>
			/// ガチャID.
			/// </summary>
			public int GachaId { get; set; }

			/// <inheritdoc/>
			public Action<GetGachaLineupResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// The gacha id is the only pair, under gacha_id.
				var items = new string[] {
					"\"gacha_id\":" + JsonExtensions.ToJson(GachaId),
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// もくじ画面用ガチャ一覧取得 に対応するリクエストを表します.
		/// </summary>
		public class GetGachaRecommendListRequest : IDummyRequest<GetGachaRecommendListResponse> {

			/// <inheritdoc/>
			public Action<GetGachaRecommendListResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// No parameters, so this renders as {}.
				var items = new string[] {
				};
				return "{" + string.Join(",", items) + "}";
			}
		}
		/// <summary>
		/// ガチャ実行 に対応するリクエストを表します.
		/// </summary>
		public class RunGachaRequest : IDummyRequest<RunGachaResponse> {
			/// <summary>
			/// ガチャID.
			/// </summary>
			public int GachaId { get; set; }

			/// <summary>
			/// 引く回数.
			/// </summary>
			public int Amount { get; set; }

			/// <inheritdoc/>
			public Action<RunGachaResponse> Success { get; set; }
			/// <inheritdoc/>
			public RpcoderErrorHandler Error { get; set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				// gacha_id comes before amount; Amount is rendered as given, with no check on its
				// range.
				var items = new string[] {
					"\"gacha_id\":" + JsonExtensions.ToJson(GachaId),
					"\"amount\":" + JsonExtensions.ToJson(Amount),
				};
				// Two pairs give one comma: {"gacha_id":…,"amount":…}.
				return "{" + string.Join(",", items) + "}";
			}
		}
		#endregion
	}

}
