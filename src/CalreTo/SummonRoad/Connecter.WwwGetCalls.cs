/*
 * Sends the game's server requests as Unity coroutines and turns the JSON replies into typed
 * response objects. Each public API method copies its arguments as strings into a new dictionary
 * and iterates GetTextFromWww. That method adds the common parameters, builds a query string,
 * polls a WWW download once per frame, and then calls either a parse callback or a failure
 * callback. The parse callback is ParseResponse: it validates the text, logs any debugMessage, and
 * routes an rpcoderError to the error handler through HandleError; otherwise it passes the parsed
 * object to success via ThreadUtil.runOnMainThread. PostTextFromWww is a separate POST path that
 * base64-encodes or ciphers a JSON body using a token from GeneratePassword, and it enforces a
 * timeout. Every request method is an iterator, so nothing is built or sent until the caller
 * drives the returned IEnumerator, for example with StartCoroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;


namespace CalreTo.SummonRoad {
  public partial class Connecter : ConnecterInterface, IResponseRaiser {
    #region Raw API Methods

    /// <summary>
    /// Only the full overload exists for this call, so callers always supply error. Each int is
    /// sent as its decimal ToString, so tab 1 becomes the pair "tab=1".
    /// </summary>
    public IEnumerator GetGvgMonthRanking(int tab, int type, int year, int month,
      Action<GetGvgMonthRankingResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      var data = new Dictionary<string, object>() {
        { "tab", tab.ToString() },
        { "type", type.ToString() },
        { "year", year.ToString() },
        { "month", month.ToString() },
      };
      foreach (var step in GetTextFromWww(Url.GetGvgMonthRanking, data, throwIfCancelRequested, reportProgress
        , (x) => ParseResponse("GetGvgMonthRanking", x, GetGvgMonthRankingResponse.Parse, success, error)
        , (www) => {
          Log(STR_FAILED_REQUEST);
          Log("www.error : " + www.error);
          // Any transport error is reported with the TIMEOUT code and DefaultErrorMessage, not
          // only an actual time-out. targetScene is null, and ApiWwwError wraps the WWW object
          // that GetTextFromWww disposes right after this callback returns.
          error.Invoke(TIMEOUT, DefaultErrorMessage, null, new ApiWwwError(www));
        }
      )) {
        yield return step;
      }
    }

    /// <summary>
    /// Passes null for error, cancellation and progress. GetTextFromWww checks the cancellation and
    /// progress delegates for null before calling them.
    /// </summary>
    public IEnumerator GetGvgRankingHistory(Action<GetGvgRankingHistoryResponse> success) {
      return GetGvgRankingHistory(success, null, null, null);
    }

    public IEnumerator GetGvgRankingHistory(Action<GetGvgRankingHistoryResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      // The dictionary starts empty, so the query carries only the entries copied from
      // commonParameterList.
      var data = new Dictionary<string, object>() {
      };
      foreach (var step in GetTextFromWww(Url.GetGvgRankingHistory, data, throwIfCancelRequested, reportProgress
        , (x) => ParseResponse("GetGvgRankingHistory", x, GetGvgRankingHistoryResponse.Parse, success, error)
        , (www) => {
          Log(STR_FAILED_REQUEST);
          Log("www.error : " + www.error);
          error.Invoke(TIMEOUT, DefaultErrorMessage, null, new ApiWwwError(www));
        }
      )) {
        yield return step;
      }
    }

    public IEnumerator ReadNews(int newsId,
      Action<ReadNewsResponse> success) {
      return ReadNews(newsId, success, null, null, null);
    }

    public IEnumerator ReadNews(int newsId,
      Action<ReadNewsResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      // Worked example: ReadNews(5, ...) puts the single pair "newsId" → "5" here before the
      // common parameters are merged in.
      var data = new Dictionary<string, object>() {
        { "newsId", newsId.ToString() },
      };
      foreach (var step in GetTextFromWww(Url.ReadNews, data, throwIfCancelRequested, reportProgress
        , (x) => ParseResponse("ReadNews", x, ReadNewsResponse.Parse, success, error)
        , (www) => {
          Log(STR_FAILED_REQUEST);
          Log("www.error : " + www.error);
          error.Invoke(TIMEOUT, DefaultErrorMessage, null, new ApiWwwError(www));
        }
      )) {
        yield return step;
      }
    }

    public IEnumerator GetPaymentItemListRakuten(int deviceType,
      Action<GetPaymentItemListRakutenResponse> success) {
      return GetPaymentItemListRakuten(deviceType, success, null, null, null);
    }

    public IEnumerator GetPaymentItemListRakuten(int deviceType,
      Action<GetPaymentItemListRakutenResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      var data = new Dictionary<string, object>() {
        { "deviceType", deviceType.ToString() },
      };
      foreach (var step in GetTextFromWww(Url.GetPaymentItemListRakuten, data, throwIfCancelRequested, reportProgress
        , (x) => ParseResponse("GetPaymentItemListRakuten", x, GetPaymentItemListRakutenResponse.Parse, success, error)
        , (www) => {
          Log(STR_FAILED_REQUEST);
          Log("www.error : " + www.error);
          error.Invoke(TIMEOUT, DefaultErrorMessage, null, new ApiWwwError(www));
        }
      )) {
        yield return step;
      }
    }

    public IEnumerator PaymentAndroidRakuten(string itemType, string orderId, string packageName, string sku, string purchaseTime, int purchaseState, string developerPayload, string token, string originalJson, string signature,
      Action<PaymentAndroidRakutenResponse> success) {
      return PaymentAndroidRakuten(itemType, orderId, packageName, sku, purchaseTime, purchaseState, developerPayload, token, originalJson, signature, success, null, null, null);
    }

    public IEnumerator PaymentAndroidRakuten(string itemType, string orderId, string packageName, string sku, string purchaseTime, int purchaseState, string developerPayload, string token, string originalJson, string signature,
      Action<PaymentAndroidRakutenResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      // ToString is called on every string argument, so each one must be non-null or this line
      // throws before any request is made. purchaseState is sent as its decimal text.
      var data = new Dictionary<string, object>() {
        { "itemType", itemType.ToString() },
        { "orderId", orderId.ToString() },
        { "packageName", packageName.ToString() },
        { "sku", sku.ToString() },
        { "purchaseTime", purchaseTime.ToString() },
        { "purchaseState", purchaseState.ToString() },
        { "developerPayload", developerPayload.ToString() },
        { "token", token.ToString() },
        { "originalJson", originalJson.ToString() },
        { "signature", signature.ToString() },
      };
      foreach (var step in GetTextFromWww(Url.PaymentAndroidRakuten, data, throwIfCancelRequested, reportProgress
        , (x) => ParseResponse("PaymentAndroidRakuten", x, PaymentAndroidRakutenResponse.Parse, success, error)
        , (www) => {
          Log(STR_FAILED_REQUEST);
          Log("www.error : " + www.error);
          error.Invoke(TIMEOUT, DefaultErrorMessage, null, new ApiWwwError(www));
        }
      )) {
        yield return step;
      }
    }

    public IEnumerator GetSpCardList(int spGeneralId,
      Action<GetSpCardListResponse> success) {
      return GetSpCardList(spGeneralId, success, null, null, null);
    }

    public IEnumerator GetSpCardList(int spGeneralId,
      Action<GetSpCardListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      var data = new Dictionary<string, object>() {
        { "spGeneralId", spGeneralId.ToString() },
      };
      foreach (var step in GetTextFromWww(Url.GetSpCardList, data, throwIfCancelRequested, reportProgress
        , (x) => ParseResponse("GetSpCardList", x, GetSpCardListResponse.Parse, success, error)
        , (www) => {
          Log(STR_FAILED_REQUEST);
          Log("www.error : " + www.error);
          error.Invoke(TIMEOUT, DefaultErrorMessage, null, new ApiWwwError(www));
        }
      )) {
        yield return step;
      }
    }

    public IEnumerator GetSpSupporterList(int spGeneralId,
      Action<GetSpSupporterListResponse> success) {
      return GetSpSupporterList(spGeneralId, success, null, null, null);
    }

    public IEnumerator GetSpSupporterList(int spGeneralId,
      Action<GetSpSupporterListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      var data = new Dictionary<string, object>() {
        { "spGeneralId", spGeneralId.ToString() },
      };
      foreach (var step in GetTextFromWww(Url.GetSpSupporterList, data, throwIfCancelRequested, reportProgress
        , (x) => ParseResponse("GetSpSupporterList", x, GetSpSupporterListResponse.Parse, success, error)
        , (www) => {
          Log(STR_FAILED_REQUEST);
          Log("www.error : " + www.error);
          error.Invoke(TIMEOUT, DefaultErrorMessage, null, new ApiWwwError(www));
        }
      )) {
        yield return step;
      }
    }

    public IEnumerator GetEventRoundOneTop(int questEventId,
      Action<GetEventRoundOneTopResponse> success) {
      return GetEventRoundOneTop(questEventId, success, null, null, null);
    }

    public IEnumerator GetEventRoundOneTop(int questEventId,
      Action<GetEventRoundOneTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      var data = new Dictionary<string, object>() {
        { "questEventId", questEventId.ToString() },
      };
      foreach (var step in GetTextFromWww(Url.GetEventRoundOneTop, data, throwIfCancelRequested, reportProgress
        , (x) => ParseResponse("GetEventRoundOneTop", x, GetEventRoundOneTopResponse.Parse, success, error)
        , (www) => {
          Log(STR_FAILED_REQUEST);
          Log("www.error : " + www.error);
          error.Invoke(TIMEOUT, DefaultErrorMessage, null, new ApiWwwError(www));
        }
      )) {
        yield return step;
      }
    }

    public IEnumerator GetAndroidAchievedList(
      Action<GetAndroidAchievedListResponse> success) {
      return GetAndroidAchievedList(success, null, null, null);
    }

    public IEnumerator GetAndroidAchievedList(
      Action<GetAndroidAchievedListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null) {
      var data = new Dictionary<string, object>() {
      };
      foreach (var step in GetTextFromWww(Url.GetAndroidAchievedList, data, throwIfCancelRequested, reportProgress
        , (x) => ParseResponse("GetAndroidAchievedList", x, GetAndroidAchievedListResponse.Parse, success, error)
        , (www) => {
          Log(STR_FAILED_REQUEST);
          Log("www.error : " + www.error);
          error.Invoke(TIMEOUT, DefaultErrorMessage, null, new ApiWwwError(www));
        }
      )) {
        yield return step;
      }
    }

    public IEnumerator GetIosAchievedList(
      Action<GetIosAchievedListResponse> success) {
      return GetIosAchievedList(success, null, null, null);
    }

    public IEnumerator GetIosAchievedList(
      Action<GetIosAchievedListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      var data = new Dictionary<string, object>() {
      };
      foreach (var step in GetTextFromWww(Url.GetIosAchievedList, data, throwIfCancelRequested, reportProgress
        , (x) => ParseResponse("GetIosAchievedList", x, GetIosAchievedListResponse.Parse, success, error)
        , (www) => {
          Log(STR_FAILED_REQUEST);
          Log("www.error : " + www.error);
          error.Invoke(TIMEOUT, DefaultErrorMessage, null, new ApiWwwError(www));
        }
      )) {
        yield return step;
      }
    }

    public IEnumerator GetEventCollaboTop(int questEventId,
      Action<GetEventCollaboTopResponse> success) {
      return GetEventCollaboTop(questEventId, success, null, null, null);
    }

    public IEnumerator GetEventCollaboTop(int questEventId,
      Action<GetEventCollaboTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      var data = new Dictionary<string, object>() {
        { "questEventId", questEventId.ToString() },
      };
      foreach (var step in GetTextFromWww(Url.GetEventCollaboTop, data, throwIfCancelRequested, reportProgress
        , (x) => ParseResponse("GetEventCollaboTop", x, GetEventCollaboTopResponse.Parse, success, error)
        , (www) => {
          Log(STR_FAILED_REQUEST);
          Log("www.error : " + www.error);
          error.Invoke(TIMEOUT, DefaultErrorMessage, null, new ApiWwwError(www));
        }
      )) {
        yield return step;
      }
    }

    public IEnumerator CheckDeviceToken(string deviceId,
      Action<CheckDeviceTokenResponse> success) {
      return CheckDeviceToken(deviceId, success, null, null, null);
    }

    public IEnumerator CheckDeviceToken(string deviceId,
      Action<CheckDeviceTokenResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      // deviceId must be non-null, because ToString is called on it while the dictionary is built.
      var data = new Dictionary<string, object>() {
        { "deviceId", deviceId.ToString() },
      };
      foreach (var step in GetTextFromWww(Url.CheckDeviceToken, data, throwIfCancelRequested, reportProgress
        , (x) => ParseResponse("CheckDeviceToken", x, CheckDeviceTokenResponse.Parse, success, error)
        , (www) => {
          Log(STR_FAILED_REQUEST);
          Log("www.error : " + www.error);
          error.Invoke(TIMEOUT, DefaultErrorMessage, null, new ApiWwwError(www));
        }
      )) {
        yield return step;
      }
    }

    public IEnumerator DeleteMessageAll(string userId,
      Action<DeleteMessageAllResponse> success) {
      return DeleteMessageAll(userId, success, null, null, null);
    }

    public IEnumerator DeleteMessageAll(string userId,
      Action<DeleteMessageAllResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      var data = new Dictionary<string, object>() {
        { "userId", userId.ToString() },
      };
      foreach (var step in GetTextFromWww(Url.DeleteMessageAll, data, throwIfCancelRequested, reportProgress
        , (x) => ParseResponse("DeleteMessageAll", x, DeleteMessageAllResponse.Parse, success, error)
        , (www) => {
          Log(STR_FAILED_REQUEST);
          Log("www.error : " + www.error);
          error.Invoke(TIMEOUT, DefaultErrorMessage, null, new ApiWwwError(www));
        }
      )) {
        yield return step;
      }
    }

    public IEnumerator SetMessageStatus(string messageId, string statusId,
      Action<SetMessageStatusResponse> success) {
      return SetMessageStatus(messageId, statusId, success, null, null, null);
    }

    public IEnumerator SetMessageStatus(string messageId, string statusId,
      Action<SetMessageStatusResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
      // Both IDs are strings here and must be non-null for the same ToString reason.
      var data = new Dictionary<string, object>() {
        { "messageId", messageId.ToString() },
        { "statusId", statusId.ToString() },
      };
      foreach (var step in GetTextFromWww(Url.SetMessageStatus, data, throwIfCancelRequested, reportProgress
        , (x) => ParseResponse("SetMessageStatus", x, SetMessageStatusResponse.Parse, success, error)
        , (www) => {
          Log(STR_FAILED_REQUEST);
          Log("www.error : " + www.error);
          error.Invoke(TIMEOUT, DefaultErrorMessage, null, new ApiWwwError(www));
        }
      )) {
        yield return step;
      }
    }

    private IEnumerable GetTextFromWww(string url, IDictionary<string, object> data, Action throwIfCancelRequested, Action<float> reportProgress,
Action<string> success, Action<WWW> error) {
      // The indexer assigns rather than adds, so a common parameter overwrites any caller key with
      // the same name, and the caller's dictionary is changed in place.
      foreach (var key in commonParameterList.Keys) {
        data[key] = commonParameterList[key];
      }
      var argsPath = string.Empty;
      foreach (var x in data) {
        // AddQueryDelimiter receives the path built so far and is called before each pair is
        // appended.
        argsPath = AddQueryDelimiter(argsPath);
        argsPath += WWW.EscapeURL(x.Key) + "=" + WWW.EscapeURL(x.Value.ToString());
      }
      var fullPath = url + argsPath;
      Log("request " + fullPath);
      // The using block disposes the WWW once the callback returns, so the error callback must not
      // keep the WWW for later use.
      using(var www = new WWW(fullPath)) {
        var canceled = false;
        // Cancellation works by throwIfCancelRequested throwing. The exception leaves the
        // iterator, and the using block still disposes the WWW as it unwinds.
        while (!www.isDone && !canceled) {
          if (throwIfCancelRequested != null) {
            throwIfCancelRequested();
          }
          if (reportProgress != null) {
            reportProgress(www.progress);
          }
          // Yielding null makes a Unity coroutine wait one frame before isDone is checked again.
          yield return null;
        }
        if (www.error != null) {
          Debug.Log("www.error : " + www.error);
          error(www);
        } else {
          success(www.text);
        }
      }
    }

    /// <summary>
    /// Performs a form POST. The JSON body, with the common parameters added, is sent as one "body"
    /// field, either base64-encoded or ciphered and then base64-encoded. Session, token and version
    /// values go in the headers. A reply arriving before the timeout is passed to success as text,
    /// and an error or time-out is passed to error as an ApiWwwError.
    /// </summary>
    private IEnumerable PostTextFromWww(
      string url
      , LitJson.JsonData data
      , Action throwIfCancelRequested
      , Action<float> reportProgress
      , int cryptflag
      , Action<string> success
      , Action<ApiWwwError> error) {
      // The common keys are written into the caller's JsonData, so they become part of the JSON
      // body instead of the headers.
      foreach (var key in commonParameterList.Keys) {
        data[key] = commonParameterList[key];
      }
      var form = new WWWForm();
      var headers = form.headers;
      // A fresh 8-character token is made for each request. It is sent in the token header and
      // also appended to shared_key to form the cipher key, so the key changes with every request.
      var token = GeneratePassword(8);
      headers["session_id"] = session_id;
      headers["cryptflag"] = cryptflag;
      headers["token"] = token;
      headers["client_version"] = client_version;
      // The server version echoed here is updated from the SERVER_VERSION response header after a
      // successful reply.
      headers["server_ver"] = dataContainer.ServerVer;
      headers["client_type"] = "android";

      var origBody = data.ToJson();
      // An empty JSON string is replaced by a single space so the body is never empty. With
      // cryptflag 0 that space is sent as "IA==".
      var reqBody = origBody != string.Empty ? origBody : " ";
      // cryptflag 0 means base64 only; any other value means cipher first, then base64.
      if (cryptflag == 0) {
        reqBody = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(reqBody));
      } else {
        //RC4
        var reqBodyBytes = System.Text.Encoding.UTF8.GetBytes(reqBody);
        // Cipher takes the byte array by ref, so reqBodyBytes holds the ciphered bytes afterward.
        // The key is the string shared_key concatenated with this request's token.
        LitJson.CalreTo.RC4Util.Cipher(ref reqBodyBytes, shared_key + token);
        reqBody = Convert.ToBase64String(reqBodyBytes);
      }
      form.AddField("body", reqBody);

      // form.data holds the encoded form bytes containing only the "body" field.
      var byteArray = form.data;

      Debug.Log ("request " + url + " " + origBody);
      using (var www = new WWW(url, byteArray, headers)) {
        var canceled = false;
        var timed_out = false;
        // Time.time is Unity's scaled game time, so the timeout clock stops while Time.timeScale
        // is 0.
        var requestTime = Time.time;

        var timeout_sec = 30f;
        // A loaded UserSetting replaces the 30-second default with its own timeout_sec.
        if (dataContainer.UserSetting != null) {
          timeout_sec = dataContainer.UserSetting.timeout_sec;
        }

        while (!www.isDone && !canceled && !timed_out) {

          if (throwIfCancelRequested != null) {
            throwIfCancelRequested();
          }
          if (reportProgress != null) {
            reportProgress(www.progress);
          }

          // Worked example: a request started at Time.time 10 with a 30-second timeout is flagged
          // on the first frame past 40. The loop exits after one more yield.
          if (Time.time - requestTime > timeout_sec) {
            timed_out = true;
          }
          yield return null;
        }
        if (www.error != null && www.error != string.Empty || timed_out) {
          error(new ApiWwwError(www));
        } else {
          string resultText = www.text;
          try {
            // A missing header raises KeyNotFoundException and a non-numeric value raises
            // FormatException. Both are caught here, leaving ServerVer unchanged, so the reply is
            // still delivered.
            dataContainer.ServerVer = int.Parse(www.responseHeaders["SERVER_VERSION"]);
          } catch (Exception e) {
          }

          // resultText will be null depending on the situations
          // In that case we will go with bytes instead
          if (resultText == null || resultText == string.Empty) {
            // The fallback decodes the raw response bytes as UTF-8.
            resultText = System.Text.Encoding.UTF8.GetString(www.bytes);
          }

          success(resultText);
        }
      }
    }

    /// <summary>
    /// Builds a string of length characters, each chosen from passwordChars by a 4-byte value from
    /// RNGCryptoServiceProvider taken modulo the alphabet size. A length of 0 returns an empty
    /// string.
    /// </summary>
    public string GeneratePassword(int length) {
      var sb  = new System.Text.StringBuilder(length);
      var rng = new System.Security.Cryptography.RNGCryptoServiceProvider();
      var buffer = new byte[4];
      for (var i = 0; i < length; i++) {
        rng.GetBytes(buffer);
        // Worked example: if passwordChars held 62 characters, a buffer value of 1000 would give
        // 1000 % 62 = 8, selecting passwordChars[8].
        var rnd = (int)(BitConverter.ToUInt32(buffer, 0) % (uint)passwordChars.Length);
        var c = passwordChars[rnd];
        sb.Append(c);
      }
      return sb.ToString();
    }

    #endregion

    #region Shared methods

    /// <summary>
    /// Returns true only when the reply has an rpcoderError object containing errorType. If either
    /// is absent it returns false, and ParseResponse parses the reply as a normal response.
    /// </summary>
    static bool HandleError(string methodName, JsonData jsonData, RpcoderErrorHandler error) {
      JsonData errData;
      if (!jsonData.TryGetValue("rpcoderError", out errData)) {
        return false;
      }

      JsonData errorType;
      if (!errData.TryGetValue("errorType", out errorType)) {
        return false;
      }

      // LitJson's explicit string cast throws when errorType is not a JSON string. The generic
      // catch in ParseResponse turns that into PARSE_ERROR.
      var errorTypeStr = (string)errorType;
      // message defaults to empty and targetScene to null when the server omits them.
      var message = string.Empty;

      JsonData messageData;
      if (errData.TryGetValue("message", out messageData)) {
        message = (string)messageData;
      }

      string targetScene = null;
      JsonData targetSceneData;
      if (errData.TryGetValue("targetScene", out targetSceneData)) {
        targetScene = (string)targetSceneData;
      }

      // methodName is wrapped in ApiHandleError so the handler can tell which call the server
      // rejected.
      ThreadUtil.runOnMainThread(() => error.Invoke(errorTypeStr, message, targetScene, new ApiHandleError(methodName)));

      return true;
    }

    /// <summary>
    /// Forwards a debugMessage field to logger through ThreadUtil.runOnMainThread, and does nothing
    /// when the field is absent.
    /// </summary>
    public static void HandleDebugMessage(JsonData jsonData, Action<string> logger) {
      JsonData message;
      if (jsonData.TryGetValue("debugMessage", out message)) {
        ThreadUtil.runOnMainThread(() => logger((string)message));
      }
    }

    /// <summary>
    /// These helpers use implicit widening. Every 32-bit int is represented exactly as a double, so
    /// no value changes.
    /// </summary>
    static double? IntToNullableDouble(int i) {
      return i;
    }

    static double IntToDouble(int i) {
      return i;
    }

    static int? IntToNullableInt(int i) {
      return i;
    }

    #endregion

    /// <summary>
    /// Turns one reply into a callback: Validate, then JsonMapper.ToObject, then the debug log,
    /// then the server error check, then the type-specific parser. On success, both success and
    /// RaiseResponded are queued through ThreadUtil.runOnMainThread. Each failure becomes
    /// PARSE_ERROR with the raw jsonText in the message.
    /// </summary>
    void ParseResponse<T>(string methodName, string jsonText, Func<JsonData, T> parser, Action<T> success, RpcoderErrorHandler error) {
      Log(methodName + " responded " + jsonText);
      string validatedText;
      bool handled;
      try {
        // The JSON is parsed from the text Validate returns, not from the raw jsonText.
        validatedText = Validate(jsonText);
        var jsonData = JsonMapper.ToObject(validatedText);
        HandleDebugMessage(jsonData, Log);
        // When the server sent an rpcoderError, the error callback has already been queued, and
        // neither the parser nor success runs.
        handled = HandleError(methodName, jsonData, error);
        if (!handled) {
          // The parser runs here rather than in the queued action, so its exceptions reach the
          // outer catches below.
          T parsedData = parser(jsonData);
          ThreadUtil.runOnMainThread(() => {
            try {
              // If success throws, RaiseResponded is skipped and the same handler reports
              // PARSE_ERROR with ApiProcessError, even though the JSON itself parsed.
              success(parsedData);
              ((IResponseRaiser)this).RaiseResponded(jsonData);
            } catch (Exception ex) {
              Debug.Log(ex);
              error(PARSE_ERROR, "Json parse Error\n" + ex.Message + "\n" + jsonText, null, new ApiProcessError(methodName, ex));
            }
          });
        }
      } catch (JsonException e) {
        // JsonException comes from JsonMapper.ToObject or from a parser reading malformed data,
        // and it is reported with ApiJsonParseError.
        Debug.Log(e);
        ThreadUtil.runOnMainThread(() => error(PARSE_ERROR, "Json parse Error\n" + e.Message + "\n" + jsonText, null, new ApiJsonParseError(methodName, e)));
      } catch (Exception e) {
        Debug.Log(e);
        // Any other exception, such as a failed string cast in HandleError or an exception thrown
        // by Validate or the parser, is reported with ApiProcessError.
        ThreadUtil.runOnMainThread(() => error(PARSE_ERROR, "Json parse Error\n" + e.Message + "\n" + jsonText, null, new ApiProcessError(methodName, e)));
      }
    }
  }
}
