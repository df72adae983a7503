/*
 * Wraps another connecter so that each server call either goes to it unchanged or is answered by a
 * substitute coroutine supplied through the matching ...Logic property. Settings, common
 * parameters and the Responded event pass straight through to the wrapped instance, so that
 * instance holds all shared state. A call whose Logic is set packs its arguments and callbacks
 * into a request object, hands it to that delegate, and runs the returned enumerator through
 * RunWithCancellationToken. A call without one goes to the wrapped connecter. On substitute
 * success, the caller's callback runs first, and the response is then re-parsed to JsonData and
 * raised through the wrapped instance.
 */
using System;
using System.Collections;
using LitJson;


namespace CalreTo.SummonRoad
{
    /// <summary>
    /// サーバーとの通信を振る舞いを変えられる(ダミーサーバー等)Connecter
    /// </summary>
    public partial class ConnecterDummyServer : ConnecterInterface, IResponseRaiser
    {
        /// <summary>
        /// The wrapped connecter. Every property, the event, the common parameters and each call
        /// without a substitute go through it, so it must be non-null before any member is used.
        /// </summary>
        ConnecterInterface _api;


        /// <summary>
        /// The given connecter is stored as is and becomes the target of all forwarding; no copy or
        /// validation is made here.
        /// </summary>
        public ConnecterDummyServer(ConnecterInterface api)
        {
            _api = api;
        }

        /// <summary>
        /// Handlers are attached to and removed from the wrapped connecter's own event, so this
        /// wrapper keeps no handler list of its own. Subscribing here is the same as subscribing on
        /// _api, and the substitute path's RaiseResponded calls reach these handlers through _api.
        /// </summary>
        public event Action<JsonData> Responded
        {
            add
            {
                _api.Responded += value;
            }
            remove
            {
                _api.Responded -= value;
            }
        }

        /// <summary>
        /// Implemented explicitly, so the success wrappers below must cast this to IResponseRaiser
        /// to call it. It raises nothing itself and only delegates to the wrapped connecter.
        /// </summary>
        void IResponseRaiser.RaiseResponded(JsonData jsonData)
        {
            // If the wrapped connecter does not implement IResponseRaiser, the as cast yields null
            // and nothing is raised. In that case Responded handlers never see substitute results.
            var api = _api as IResponseRaiser;
            if(api != null) {
                api.RaiseResponded (jsonData);
            }
        }

        /// <summary>
        /// Reads and writes go to _api. The fallback used by every call below (error ??
        /// ErrorHandler) is therefore the wrapped connecter's handler as it stands at the moment
        /// each call is made.
        /// </summary>
        public RpcoderErrorHandler ErrorHandler
        {
            get
            {
                return _api.ErrorHandler;
            }
            set
            {
                _api.ErrorHandler = value;
            }
        }

        /// <summary>
        /// Stored only on the wrapped connecter; the request objects built for substitutes do not
        /// carry it.
        /// </summary>
        public string BaseUrl
        {
            get
            {
                return _api.BaseUrl;
            }
            set
            {
                _api.BaseUrl = value;
            }
        }

        public Action<string> Logger
        {
            get
            {
                return _api.Logger;
            }
            set
            {
                _api.Logger = value;
            }
        }

        /// <summary>
        /// This property is forwarded like the others, so a value set here is seen by the wrapped
        /// connector.
        /// </summary>
        public Func<string, string> CustomValidator
        {
            get
            {
                return _api.CustomValidator;
            }
            set
            {
                _api.CustomValidator = value;
            }
        }

        /// <summary>
        /// Common parameters live only in the wrapped connecter. They are not copied into any
        /// request object handed to a substitute Logic.
        /// </summary>
        public void AddCommonParameter(string key, string value)
        {
            _api.AddCommonParameter(key, value);
        }

        /// <summary>
        /// Returns whatever the wrapped connecter returns for the removed key.
        /// </summary>
        public string RemoveCommonParameter(string key)
        {
            return _api.RemoveCommonParameter(key);
        }

        /// <summary>
        /// <paramref name="logic"/>の実行中にキャンセルリクエストがあった場合に例外を発生させる非同期処理を生成
        /// </summary>
        /// <returns>生成した非同期処理のIEnumerator</returns>
        /// <param name="logic">処理を遅らせていたFunc</param>
        /// <param name="throwIfCancelRequested">クライアントからのcancel要求を受け取ったら、処理を取りやめるためのAction</param>
        private IEnumerator RunWithCancellationToken(IEnumerator logic, Action throwIfCancelRequested)
        {
            // As an iterator, this runs nothing until its first MoveNext. Each pass advances logic
            // one step, checks for cancellation, then passes on the value logic yielded. For a
            // logic that yields twice: step 1 runs, check, yield; step 2 runs, check, yield; the
            // third MoveNext returns false and the loop ends with no further check. A cancel
            // requested before the first step still lets that step run.
            while (logic.MoveNext()) {
                // ここで例外を投げることでforスコープでcatchされ、Unity側でStopCoroutineされる
                if (throwIfCancelRequested != null) throwIfCancelRequested();

                // Current is forwarded unchanged, so the driver sees whatever the logic yields as
                // if the logic had yielded it directly. A null throwIfCancelRequested simply skips
                // the check on every pass.
                yield return logic.Current;
            }
        }

        /// <summary>
        /// カスタムロジックを行うFunc
        /// </summary>
        public Func<CheckClientVersionRequest, IEnumerator> CheckClientVersionLogic { get; set; }

        /// <summary>
        /// クライアントバージョン確認
        /// </summary>
        public IEnumerator CheckClientVersion(int clientVersion, int devicetype, Action<CheckClientVersionResponse> success)
        {
            // The short form passes null for error, cancellation and progress. The call then falls
            // back to ErrorHandler and runs without a cancel check.
            return CheckClientVersion(clientVersion, devicetype, success, null, null, null);
        }

        /// <summary>
        /// クライアントバージョン確認
        /// </summary>
        public IEnumerator CheckClientVersion(int clientVersion, int devicetype, Action<CheckClientVersionResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            // The path is chosen when the call is made. Setting or clearing
            // CheckClientVersionLogic afterwards does not change an enumerator already returned.
            if (CheckClientVersionLogic != null) {
                // The Func is invoked right away, not on the first MoveNext. If it is an iterator
                // method, its body still waits until the enumerator is stepped. The request
                // carries the two arguments, a wrapped success callback and the already-resolved
                // error handler.
                var logic = CheckClientVersionLogic(new CheckClientVersionRequest() {
                    ClientVersion = clientVersion,
                    Devicetype = devicetype,
                    Success = x => {
                        // The caller's callback runs first. Then x is turned into text by its
                        // ToJson and re-parsed by JsonMapper.ToObject, so Responded handlers get a
                        // separate JsonData tree rather than the response object. If success
                        // throws, Responded is not raised for this response.
                        success(x);
                        (this as IResponseRaiser).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error ?? ErrorHandler
                });
                // The wrapper lets throwIfCancelRequested stop the substitute between steps. The
                // same Action is handed to _api on the other path.
                return RunWithCancellationToken(logic, throwIfCancelRequested);
            }

            // Without a substitute, the arguments pass through unchanged except that a null error
            // becomes ErrorHandler. Success is passed as given, so raising Responded on this path
            // is left to _api.
            return _api.CheckClientVersion(clientVersion, devicetype, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
        }

        /// <summary>
        /// カスタムロジックを行うFunc
        /// </summary>
        public Func<FirstAuthRequest, IEnumerator> FirstAuthLogic { get; set; }

        /// <summary>
        /// assetbundle取得のための認証
        /// </summary>
        public IEnumerator FirstAuth(string encData, Action<FirstAuthResponse> success)
        {
            // Same defaults as every short form here: no per-call error handler, no cancellation,
            // no progress.
            return FirstAuth(encData, success, null, null, null);
        }

        /// <summary>
        /// assetbundle取得のための認証
        /// </summary>
        public IEnumerator FirstAuth(string encData, Action<FirstAuthResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            // When FirstAuthLogic is set, only the substitute runs and _api.FirstAuth is not
            // called for this invocation.
            if (FirstAuthLogic != null) {
                // encData is copied into EncData unchanged; this wrapper neither inspects nor
                // transforms it.
                var logic = FirstAuthLogic(new FirstAuthRequest() {
                    EncData = encData,
                    Success = x => {
                        success(x);
                        (this as IResponseRaiser).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error ?? ErrorHandler
                });
                return RunWithCancellationToken(logic, throwIfCancelRequested);
            }

            // Example: FirstAuth(data, cb) with no substitute becomes _api.FirstAuth(data, cb,
            // _api.ErrorHandler, null, null).
            return _api.FirstAuth(encData, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
        }

        /// <summary>
        /// カスタムロジックを行うFunc
        /// </summary>
        public Func<RegistUserRequest, IEnumerator> RegistUserLogic { get; set; }

        /// <summary>
        /// ユーザー新規作成
        /// </summary>
        public IEnumerator RegistUser(string username, int devicetype, string deviceinfo, Action<RegistUserResponse> success)
        {
            // The three value arguments keep their order in the delegation: username, devicetype,
            // deviceinfo.
            return RegistUser(username, devicetype, deviceinfo, success, null, null, null);
        }

        /// <summary>
        /// ユーザー新規作成
        /// </summary>
        public IEnumerator RegistUser(string username, int devicetype, string deviceinfo, Action<RegistUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (RegistUserLogic != null) {
                // Username, Devicetype and Deviceinfo are filled straight from the arguments. The
                // substitute therefore sees exactly what the caller passed, null strings included.
                var logic = RegistUserLogic(new RegistUserRequest() {
                    Username = username,
                    Devicetype = devicetype,
                    Deviceinfo = deviceinfo,
                    Success = x => {
                        // A substitute that never invokes Success leaves both the caller's
                        // callback and Responded uncalled. Merely finishing the enumerator reports
                        // nothing.
                        success(x);
                        (this as IResponseRaiser).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error ?? ErrorHandler
                });
                return RunWithCancellationToken(logic, throwIfCancelRequested);
            }

            // A per-call error handler given here overrides ErrorHandler for this request only;
            // the connecter-wide handler is left untouched.
            return _api.RegistUser(username, devicetype, deviceinfo, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
        }

        /// <summary>
        /// カスタムロジックを行うFunc
        /// </summary>
        public Func<RunFirstGachaRequest, IEnumerator> RunFirstGachaLogic { get; set; }

        /// <summary>
        /// 初回限定ガチャを回す
        /// </summary>
        public IEnumerator RunFirstGacha(Action<RunFirstGachaResponse> success)
        {
            // This call takes no request data, so the short form only supplies the three trailing
            // nulls.
            return RunFirstGacha(success, null, null, null);
        }

        /// <summary>
        /// 初回限定ガチャを回す
        /// </summary>
        public IEnumerator RunFirstGacha(Action<RunFirstGachaResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (RunFirstGachaLogic != null) {
                // The request holds nothing but the two callbacks, so a substitute decides the
                // whole response by itself.
                var logic = RunFirstGachaLogic(new RunFirstGachaRequest() {
                    Success = x => {
                        success(x);
                        (this as IResponseRaiser).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error ?? ErrorHandler
                });
                return RunWithCancellationToken(logic, throwIfCancelRequested);
            }

            // Progress reporting reaches the wrapped connecter through reportProgress on this
            // path.
            return _api.RunFirstGacha(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
        }

        /// <summary>
        /// カスタムロジックを行うFunc
        /// </summary>
        public Func<LoginRequest, IEnumerator> LoginLogic { get; set; }

        /// <summary>
        /// ログイン
        /// </summary>
        public IEnumerator Login(string accountId, int devicetype, string deviceinfo, Action<LoginResponse> success)
        {
            // Delegates with accountId, devicetype and deviceinfo in the same order the full
            // overload expects.
            return Login(accountId, devicetype, deviceinfo, success, null, null, null);
        }

        /// <summary>
        /// ログイン
        /// </summary>
        public IEnumerator Login(string accountId, int devicetype, string deviceinfo, Action<LoginResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (LoginLogic != null) {
                // Argument values are captured into the request at call time. Later reassignment
                // of the caller's variables does not reach the substitute.
                var logic = LoginLogic(new LoginRequest() {
                    AccountId = accountId,
                    Devicetype = devicetype,
                    Deviceinfo = deviceinfo,
                    Success = x => {
                        // A substitute that calls the request's Error reaches the per-call handler
                        // when one was given, otherwise the connecter-wide handler read at call
                        // time.
                        success(x);
                        (this as IResponseRaiser).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error ?? ErrorHandler
                });
                return RunWithCancellationToken(logic, throwIfCancelRequested);
            }

            // The resolved handler is computed once here, so _api receives a non-null handler
            // whenever either the argument or ErrorHandler is set.
            return _api.Login(accountId, devicetype, deviceinfo, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
        }

        /// <summary>
        /// カスタムロジックを行うFunc
        /// </summary>
        public Func<CheckUserNameRequest, IEnumerator> CheckUserNameLogic { get; set; }

        /// <summary>
        /// ユーザー名重複チェック
        /// </summary>
        public IEnumerator CheckUserName(string username, Action<CheckUserNameResponse> success)
        {
            // Single-argument call: only username is forwarded, plus the three nulls.
            return CheckUserName(username, success, null, null, null);
        }

        /// <summary>
        /// ユーザー名重複チェック
        /// </summary>
        public IEnumerator CheckUserName(string username, Action<CheckUserNameResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (CheckUserNameLogic != null) {
                // Username is the only data field; the substitute alone decides what
                // CheckUserNameResponse to report.
                var logic = CheckUserNameLogic(new CheckUserNameRequest() {
                    Username = username,
                    Success = x => {
                        success(x);
                        (this as IResponseRaiser).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error ?? ErrorHandler
                });
                // Cancellation is checked after each step of the substitute, not before it starts.
                return RunWithCancellationToken(logic, throwIfCancelRequested);
            }

            // The fallback call receives the same cancel Action unchanged.
            return _api.CheckUserName(username, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
        }

        /// <summary>
        /// カスタムロジックを行うFunc
        /// </summary>
        public Func<SetDeviceTokenRequest, IEnumerator> SetDeviceTokenLogic { get; set; }

        /// <summary>
        /// プッシュ通知用DeviceToken登録
        /// </summary>
        public IEnumerator SetDeviceToken(int devicetype, string deviceinfo, string deviceToken, Action<SetDeviceTokenResponse> success)
        {
            // Argument order for the full overload: devicetype, deviceinfo, deviceToken, then the
            // callbacks.
            return SetDeviceToken(devicetype, deviceinfo, deviceToken, success, null, null, null);
        }

        /// <summary>
        /// プッシュ通知用DeviceToken登録
        /// </summary>
        public IEnumerator SetDeviceToken(int devicetype, string deviceinfo, string deviceToken, Action<SetDeviceTokenResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (SetDeviceTokenLogic != null) {
                // All three values are copied into the request unchanged, deviceToken included.
                var logic = SetDeviceTokenLogic(new SetDeviceTokenRequest() {
                    Devicetype = devicetype,
                    Deviceinfo = deviceinfo,
                    DeviceToken = deviceToken,
                    Success = x => {
                        success(x);
                        (this as IResponseRaiser).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error ?? ErrorHandler
                });
                return RunWithCancellationToken(logic, throwIfCancelRequested);
            }

            // The wrapped connecter receives the three values in the same order as the short form
            // supplied them.
            return _api.SetDeviceToken(devicetype, deviceinfo, deviceToken, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
        }

        /// <summary>
        /// カスタムロジックを行うFunc
        /// </summary>
        public Func<GetLayoutXmlRequest, IEnumerator> GetLayoutXmlLogic { get; set; }

        /// <summary>
        /// レイアウト設定情報取得
        /// </summary>
        public IEnumerator GetLayoutXml(string xmlName, Action<GetLayoutXmlResponse> success)
        {
            // Only xmlName is passed on, with no error handler, cancellation or progress.
            return GetLayoutXml(xmlName, success, null, null, null);
        }

        /// <summary>
        /// レイアウト設定情報取得
        /// </summary>
        public IEnumerator GetLayoutXml(string xmlName, Action<GetLayoutXmlResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetLayoutXmlLogic != null) {
                // XmlName carries the argument as given; any lookup by name is up to the
                // substitute.
                var logic = GetLayoutXmlLogic(new GetLayoutXmlRequest() {
                    XmlName = xmlName,
                    Success = x => {
                        success(x);
                        (this as IResponseRaiser).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error ?? ErrorHandler
                });
                return RunWithCancellationToken(logic, throwIfCancelRequested);
            }

            // Without a substitute, xmlName goes to the wrapped connecter as is.
            return _api.GetLayoutXml(xmlName, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
        }

        /// <summary>
        /// カスタムロジックを行うFunc
        /// </summary>
        public Func<ReadFullBannerRequest, IEnumerator> ReadFullBannerLogic { get; set; }

        /// <summary>
        /// バナー表示
        /// </summary>
        public IEnumerator ReadFullBanner(int bannerId, Action<ReadFullBannerResponse> success)
        {
            // bannerId is forwarded with the three default nulls.
            return ReadFullBanner(bannerId, success, null, null, null);
        }

        /// <summary>
        /// バナー表示
        /// </summary>
        public IEnumerator ReadFullBanner(int bannerId, Action<ReadFullBannerResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (ReadFullBannerLogic != null) {
                // BannerId is an int copied by value into the request.
                var logic = ReadFullBannerLogic(new ReadFullBannerRequest() {
                    BannerId = bannerId,
                    Success = x => {
                        success(x);
                        (this as IResponseRaiser).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error ?? ErrorHandler
                });
                return RunWithCancellationToken(logic, throwIfCancelRequested);
            }

            // The fallback path hands bannerId and the resolved handler to _api.
            return _api.ReadFullBanner(bannerId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
        }

        /// <summary>
        /// カスタムロジックを行うFunc
        /// </summary>
        public Func<GetMyPageRequest, IEnumerator> GetMyPageLogic { get; set; }

        /// <summary>
        /// マイページ情報取得
        /// </summary>
        public IEnumerator GetMyPage(int devicetype, Action<GetMyPageResponse> success)
        {
            // devicetype is the only data argument for this call.
            return GetMyPage(devicetype, success, null, null, null);
        }

        /// <summary>
        /// マイページ情報取得
        /// </summary>
        public IEnumerator GetMyPage(int devicetype, Action<GetMyPageResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetMyPageLogic != null) {
                // The substitute gets Devicetype plus the callbacks; the response type it reports
                // is GetMyPageResponse.
                var logic = GetMyPageLogic(new GetMyPageRequest() {
                    Devicetype = devicetype,
                    Success = x => {
                        success(x);
                        (this as IResponseRaiser).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error ?? ErrorHandler
                });
                return RunWithCancellationToken(logic, throwIfCancelRequested);
            }

            // With no substitute, this behaves exactly as calling _api.GetMyPage with a non-null
            // error handler where one exists.
            return _api.GetMyPage(devicetype, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
        }

        /// <summary>
        /// カスタムロジックを行うFunc
        /// </summary>
        public Func<GetUserLimitListRequest, IEnumerator> GetUserLimitListLogic { get; set; }

        /// <summary>
        /// 制限解除フラグリスト取得
        /// </summary>
        public IEnumerator GetUserLimitList(int devicetype, Action<GetUserLimitListResponse> success)
        {
            // Same shape as GetMyPage: devicetype and the three trailing nulls.
            return GetUserLimitList(devicetype, success, null, null, null);
        }

        /// <summary>
        /// 制限解除フラグリスト取得
        /// </summary>
        public IEnumerator GetUserLimitList(int devicetype, Action<GetUserLimitListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetUserLimitListLogic != null) {
                // Devicetype is the only field copied into this request.
                var logic = GetUserLimitListLogic(new GetUserLimitListRequest() {
                    Devicetype = devicetype,
                    Success = x => {
                        success(x);
                        (this as IResponseRaiser).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error ?? ErrorHandler
                });
                return RunWithCancellationToken(logic, throwIfCancelRequested);
            }

            // Falls through to the wrapped connecter when GetUserLimitListLogic is null.
            return _api.GetUserLimitList(devicetype, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
        }

        /// <summary>
        /// カスタムロジックを行うFunc
        /// </summary>
        public Func<GetProfileRequest, IEnumerator> GetProfileLogic { get; set; }

        /// <summary>
        /// プロフィール情報取得
        /// </summary>
        public IEnumerator GetProfile(long targetUserId, Action<GetProfileResponse> success)
        {
            // targetUserId is a long and passes through without conversion.
            return GetProfile(targetUserId, success, null, null, null);
        }

        /// <summary>
        /// プロフィール情報取得
        /// </summary>
        public IEnumerator GetProfile(long targetUserId, Action<GetProfileResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetProfileLogic != null) {
                // TargetUserId keeps the full long value given by the caller.
                var logic = GetProfileLogic(new GetProfileRequest() {
                    TargetUserId = targetUserId,
                    Success = x => {
                        success(x);
                        (this as IResponseRaiser).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error ?? ErrorHandler
                });
                return RunWithCancellationToken(logic, throwIfCancelRequested);
            }

            // The wrapped connecter receives targetUserId and the resolved error handler.
            return _api.GetProfile(targetUserId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
        }

        /// <summary>
        /// カスタムロジックを行うFunc
        /// </summary>
        public Func<GetLeaderCardDetailRequest, IEnumerator> GetLeaderCardDetailLogic { get; set; }

        /// <summary>
        /// [サポート]編成ユニット取得
        /// </summary>
        public IEnumerator GetLeaderCardDetail(long targetUserId, Action<GetLeaderCardDetailResponse> success)
        {
            // Takes the same single long argument as GetProfile, with the usual defaults.
            return GetLeaderCardDetail(targetUserId, success, null, null, null);
        }

        /// <summary>
        /// [サポート]編成ユニット取得
        /// </summary>
        public IEnumerator GetLeaderCardDetail(long targetUserId, Action<GetLeaderCardDetailResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetLeaderCardDetailLogic != null) {
                // TargetUserId is copied as is; the substitute builds its own
                // GetLeaderCardDetailResponse.
                var logic = GetLeaderCardDetailLogic(new GetLeaderCardDetailRequest() {
                    TargetUserId = targetUserId,
                    Success = x => {
                        success(x);
                        (this as IResponseRaiser).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error ?? ErrorHandler
                });
                return RunWithCancellationToken(logic, throwIfCancelRequested);
            }

            // Forwarded with the same five-argument shape as GetProfile.
            return _api.GetLeaderCardDetail(targetUserId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
        }

        /// <summary>
        /// カスタムロジックを行うFunc
        /// </summary>
        public Func<GetQuestListCompressRequest, IEnumerator> GetQuestListCompressLogic { get; set; }

        /// <summary>
        /// 圧縮クエスト情報取得
        /// </summary>
        public IEnumerator GetQuestListCompress(Action<GetQuestListCompressResponse> success)
        {
            // No request data: only success plus the three nulls.
            return GetQuestListCompress(success, null, null, null);
        }

        /// <summary>
        /// 圧縮クエスト情報取得
        /// </summary>
        public IEnumerator GetQuestListCompress(Action<GetQuestListCompressResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetQuestListCompressLogic != null) {
                // The request has only Success and Error. The whole response comes from the
                // substitute.
                var logic = GetQuestListCompressLogic(new GetQuestListCompressRequest() {
                    Success = x => {
                        success(x);
                        (this as IResponseRaiser).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error ?? ErrorHandler
                });
                return RunWithCancellationToken(logic, throwIfCancelRequested);
            }

            // Without a substitute, the wrapped connecter handles the call unchanged.
            return _api.GetQuestListCompress(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
        }

        /// <summary>
        /// カスタムロジックを行うFunc
        /// </summary>
        public Func<GetNormalQuestListRequest, IEnumerator> GetNormalQuestListLogic { get; set; }

        /// <summary>
        /// 通常クエスト情報取得
        /// </summary>
        public IEnumerator GetNormalQuestList(Action<GetNormalQuestListResponse> success)
        {
            // Like the other no-data calls, only the callback is supplied.
            return GetNormalQuestList(success, null, null, null);
        }

        /// <summary>
        /// 通常クエスト情報取得
        /// </summary>
        public IEnumerator GetNormalQuestList(Action<GetNormalQuestListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetNormalQuestListLogic != null) {
                // The request carries only callbacks, so the substitute reports its response
                // solely through Success.
                var logic = GetNormalQuestListLogic(new GetNormalQuestListRequest() {
                    Success = x => {
                        success(x);
                        (this as IResponseRaiser).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error ?? ErrorHandler
                });
                return RunWithCancellationToken(logic, throwIfCancelRequested);
            }

            // The fallback is identical in shape to GetQuestListCompress.
            return _api.GetNormalQuestList(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
        }

        /// <summary>
        /// カスタムロジックを行うFunc
        /// </summary>
        public Func<GetEventListRequest, IEnumerator> GetEventListLogic { get; set; }

        /// <summary>
        /// 開催中のイベント情報取得
        /// </summary>
        public IEnumerator GetEventList(Action<GetEventListResponse> success)
        {
            // Only success is supplied; errors go to ErrorHandler.
            return GetEventList(success, null, null, null);
        }

        /// <summary>
        /// 開催中のイベント情報取得
        /// </summary>
        public IEnumerator GetEventList(Action<GetEventListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetEventListLogic != null) {
                // A substitute reporting through Success also triggers Responded, as in every call
                // here.
                var logic = GetEventListLogic(new GetEventListRequest() {
                    Success = x => {
                        success(x);
                        (this as IResponseRaiser).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error ?? ErrorHandler
                });
                return RunWithCancellationToken(logic, throwIfCancelRequested);
            }

            // The wrapped connecter receives the resolved handler, never a null one when
            // ErrorHandler is set.
            return _api.GetEventList(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
        }

        /// <summary>
        /// カスタムロジックを行うFunc
        /// </summary>
        public Func<GetQuestNovelListRequest, IEnumerator> GetQuestNovelListLogic { get; set; }

        /// <summary>
        /// 完了しているクエスト小説一覧取得
        /// </summary>
        public IEnumerator GetQuestNovelList(Action<GetQuestNovelListResponse> success)
        {
            // Only success is given; the defaults follow.
            return GetQuestNovelList(success, null, null, null);
        }

        /// <summary>
        /// 完了しているクエスト小説一覧取得
        /// </summary>
        public IEnumerator GetQuestNovelList(Action<GetQuestNovelListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetQuestNovelListLogic != null) {
                // The substitute answers with GetQuestNovelListResponse through the wrapped
                // Success.
                var logic = GetQuestNovelListLogic(new GetQuestNovelListRequest() {
                    Success = x => {
                        success(x);
                        (this as IResponseRaiser).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error ?? ErrorHandler
                });
                return RunWithCancellationToken(logic, throwIfCancelRequested);
            }

            // Falls through to _api when no substitute is set.
            return _api.GetQuestNovelList(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
        }

        /// <summary>
        /// カスタムロジックを行うFunc
        /// </summary>
        public Func<GetQuestSupporterListRequest, IEnumerator> GetQuestSupporterListLogic { get; set; }

        /// <summary>
        /// クエスト開始時に選択されるサポート情報一覧を取得
        /// </summary>
        public IEnumerator GetQuestSupporterList(Action<GetQuestSupporterListResponse> success)
        {
            // Only success is supplied; no cancellation or progress.
            return GetQuestSupporterList(success, null, null, null);
        }

        /// <summary>
        /// クエスト開始時に選択されるサポート情報一覧を取得
        /// </summary>
        public IEnumerator GetQuestSupporterList(Action<GetQuestSupporterListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetQuestSupporterListLogic != null) {
                // The substitute receives only the two callbacks and decides the supporter list
                // itself.
                var logic = GetQuestSupporterListLogic(new GetQuestSupporterListRequest() {
                    Success = x => {
                        success(x);
                        (this as IResponseRaiser).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error ?? ErrorHandler
                });
                return RunWithCancellationToken(logic, throwIfCancelRequested);
            }

            // The call without a substitute passes the cancel Action and progress callback to
            // _api.
            return _api.GetQuestSupporterList(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
        }

        /// <summary>
        /// カスタムロジックを行うFunc
        /// </summary>
        public Func<StartQuestRequest, IEnumerator> StartQuestLogic { get; set; }

        /// <summary>
        /// クエストを開始する
        /// </summary>
        public IEnumerator StartQuest(int questId, int deck, string supportId, Action<StartQuestResponse> success)
        {
            // Argument order is kept: questId, deck, supportId, then the callbacks.
            return StartQuest(questId, deck, supportId, success, null, null, null);
        }

        /// <summary>
        /// クエストを開始する
        /// </summary>
        public IEnumerator StartQuest(int questId, int deck, string supportId, Action<StartQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (StartQuestLogic != null) {
                // QuestId, Deck and SupportId are copied unchanged; supportId may be null and is
                // passed on as such.
                var logic = StartQuestLogic(new StartQuestRequest() {
                    QuestId = questId,
                    Deck = deck,
                    SupportId = supportId,
                    Success = x => {
                        success(x);
                        (this as IResponseRaiser).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                    },
                    Error = error ?? ErrorHandler
                });
                // Cancellation can end the substitute between steps; a step already running is not
                // interrupted.
                return RunWithCancellationToken(logic, throwIfCancelRequested);
            }

            // Without a substitute, all three values and the resolved handler go to _api in the
            // same order.
            return _api.StartQuest(questId, deck, supportId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
        }

        /// <summary>
        /// カスタムロジックを行うFunc
        /// </summary>
        public Func<GetNovelRequest, IEnumerator> GetNovelLogic { get; set; }
    }
}
