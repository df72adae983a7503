using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using LitJson.CalreTo;
using UnityEngine;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// The transport helpers that the Connecter parts call, joined to the one transport of
	/// Connecter.WwwGetCalls.cs (PostTextFromWww, ParseResponse, HandleError).
	/// Every request but those of GetTextFromWww (the Get of Connecter.RestCalls.cs and the GETs of
	/// Connecter.WwwGetCalls.cs: the arguments and the common parameters in the query, a plain JSON reply) is a POST of the
	/// form field "body" to BaseUrl + "/" + route. The body is
	/// encrypted with cryptflag 1 once the shared key exists (after FirstAuth), and sent with
	/// cryptflag 0 (Base64 only) before it (CheckClientVersion, FirstAuth). The reply is decoded
	/// the same way: Base64, then RC4 with the shared key when the request had cryptflag 1.
	/// </summary>
	public partial class Connecter
	{
		const string STR_FAILED_REQUEST = "failed request";

		/// <summary>
		/// 0 before the key exchange, 1 once a shared key is set
		/// </summary>
		int CryptFlag
		{
			get { return string.IsNullOrEmpty(shared_key) ? 0 : 1; }
		}

		string ApiUrl(string route)
		{
			return BaseUrl + "/" + route;
		}

		/// <summary>
		/// Base64 (+ RC4 with shared_key for cryptflag 1) -> text. A reply that is not Base64 is
		/// passed on as it came, so ParseResponse reports it.
		/// </summary>
		string DecodeResponse(string text, int cryptflag)
		{
			if (text == null) {
				return null;
			}
			byte[] bytes;
			try {
				bytes = Convert.FromBase64String(text.Trim());
			} catch (FormatException) {
				return text;
			}
			if (cryptflag != 0) {
				RC4Util.Cipher(ref bytes, shared_key);
			}
			return Encoding.UTF8.GetString(bytes);
		}

		/// <summary>
		/// POST and decode the reply
		/// </summary>
		IEnumerable PostApi(string url, JsonData data, Action throwIfCancelRequested, Action<float> reportProgress,
			Action<string> success, Action<ApiWwwError> error)
		{
			var cryptflag = CryptFlag;
			foreach (var step in PostTextFromWww(url, data, throwIfCancelRequested, reportProgress, cryptflag,
				(x) => success(DecodeResponse(x, cryptflag)), error)) {
				yield return step;
			}
		}

		void OnWwwError(string apiName, string requestJson, ApiWwwError www_e, RpcoderErrorHandler error)
		{
			ThreadUtil.runOnMainThread(() => {
				Debug.Log("errorText : " + www_e.error);
				error.Invoke(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild == false ? string.Empty : "\n" + ApiUrl(apiName) + " " + requestJson + "\n" + www_e.error), null, www_e);
			});

			dataContainer.addDebugLog("ERROR!! " + www_e.error);
			dataContainer.addDebugLog("UID=" + dataContainer.UserID);
			dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
			dataContainer.saveDebugLog();
		}

		static JsonData ToJsonData(object request)
		{
			return request as JsonData ?? JsonMapper.ToObject(request.ToString());
		}

		/// <summary>
		/// One API call: request is a JsonData or an object whose ToString is the request JSON
		/// (the ConnecterDummyServer.XxxRequest classes).
		/// </summary>
		IEnumerable Send<T>(string route, object request, Func<JsonData, T> parser, Action<T> success,
			RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (error == null) {
				error = ErrorHandler;
			}
			JsonData jsonData = null;
			JsonException requestError = null;
			try {
				jsonData = ToJsonData(request);
			} catch (JsonException e) {
				// A request text that is no JSON is reported as a parse error.
				requestError = e;
			}
			if (requestError != null) {
				ThreadUtil.runOnMainThread(() => error(PARSE_ERROR, "Json parse Error\n" + requestError.Message + "\n" + request, null, new ApiJsonParseError(route, requestError)));
				yield break;
			}
			var requestJson = jsonData.ToJson();
			string text = null;
			ApiWwwError www_e = null;
			foreach (var step in PostApi(ApiUrl(route), jsonData, throwIfCancelRequested, reportProgress, (x) => { text = x; }, (x) => { www_e = x; })) {
				yield return step;
			}
			if (www_e != null) {
				OnWwwError(route, requestJson, www_e, error);
				yield break;
			}
			ParseResponse(route, text, parser, success, error);
		}

		#region SummonRoad/Connecter.cs: ConnectAPI / GetResponseData

		JsonData responseData;

		/// <summary>
		/// The reply of the call that is being parsed (read by the factories in Connecter.cs)
		/// </summary>
		JsonData GetResponseData()
		{
			return responseData;
		}

		IEnumerable ConnectAPI<T>(string apiName, Func<T> func, Action<T> success, RpcoderErrorHandler error,
			Action throwIfCancelRequested, Action<float> reportProgress, object request)
		{
			return Send(apiName, request, (x) => { responseData = x; return func(); }, success, error, throwIfCancelRequested, reportProgress);
		}

		#endregion

		#region Connecter.CardChatItemBadge.cs: InternalSend

		IEnumerable InternalSend<T>(string route, ConnecterDummyServer.IDummyRequest<T> request, Action<T> success,
			RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			return Send(route, request, (x) => x.Create<T>(), success, error, throwIfCancelRequested, reportProgress);
		}

		#endregion

		#region Connecter.GvgLongOverloads.cs: Post (the part decodes the reply itself)

		IEnumerable Post(string url, string postData, Action<string> success, Action<ApiWwwError> error,
			Action throwIfCancelRequested, Action<float> reportProgress)
		{
			return PostTextFromWww(ApiUrl(url), JsonMapper.ToObject(postData), throwIfCancelRequested, reportProgress, CryptFlag, success, error);
		}

		#endregion

		#region Connecter.WwwGetCalls.cs: Url

		UrlList Url
		{
			get { return new UrlList(BaseUrl); }
		}

		class UrlList
		{
			readonly string prefix;

			public UrlList(string baseUrl)
			{
				prefix = baseUrl + "/";
			}

			public string GetGvgMonthRanking { get { return prefix + "GetGvgMonthRanking"; } }
			public string GetGvgRankingHistory { get { return prefix + "GetGvgRankingHistory"; } }
			public string ReadNews { get { return prefix + "ReadNews"; } }
			public string GetPaymentItemListRakuten { get { return prefix + "GetPaymentItemListRakuten"; } }
			public string PaymentAndroidRakuten { get { return prefix + "PaymentAndroidRakuten"; } }
			public string GetSpCardList { get { return prefix + "GetSpCardList"; } }
			public string GetSpSupporterList { get { return prefix + "GetSpSupporterList"; } }
			public string GetEventRoundOneTop { get { return prefix + "GetEventRoundOneTop"; } }
			public string GetAndroidAchievedList { get { return prefix + "GetAndroidAchievedList"; } }
			public string GetIosAchievedList { get { return prefix + "GetIosAchievedList"; } }
			public string GetEventCollaboTop { get { return prefix + "GetEventCollaboTop"; } }
			public string CheckDeviceToken { get { return prefix + "CheckDeviceToken"; } }
			public string DeleteMessageAll { get { return prefix + "DeleteMessageAll"; } }
			public string SetMessageStatus { get { return prefix + "SetMessageStatus"; } }
		}

		#endregion

		#region Connecter.RestCalls.cs: Get / Post / raiseResponsesOnce

		/// <summary>
		/// GET BaseUrl + path + query through GetTextFromWww of Connecter.WwwGetCalls.cs (the common parameters carry
		/// the session), its failure reported as the GETs of Connecter.WwwGetCalls.cs report it
		/// </summary>
		IEnumerable Get<T>(string path_, string query_, object unused, Action<T> success, RpcoderErrorHandler error,
			Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (error == null) {
				error = ErrorHandler;
			}
			return GetTextFromWww(BaseUrl + path_ + query_, new Dictionary<string, object>(), throwIfCancelRequested, reportProgress
				, (x) => ParseResponse(path_, x, (d) => d.Create<T>(), success, error)
				, (www) => {
					Log(STR_FAILED_REQUEST);
					Log("www.error : " + www.error);
					error.Invoke(TIMEOUT, DefaultErrorMessage, null, new ApiWwwError(www));
				});
		}

		/// <summary>
		/// POST content_ (JSON) to BaseUrl + path + query as every other call is posted
		/// </summary>
		IEnumerable Post<T>(string path_, string query_, object unused, Action<T> success, RpcoderErrorHandler error,
			Action throwIfCancelRequested, Action<float> reportProgress, string content_)
		{
			return Send(path_.TrimStart('/') + query_, JsonMapper.ToObject(content_), (d) => d.Create<T>(), success, error, throwIfCancelRequested, reportProgress);
		}

		// ParseResponse raises IResponseRaiser.Responded once after success already, so the steps are passed on as they are.
		IEnumerable raiseResponsesOnce(IEnumerable steps)
		{
			return steps;
		}

		#endregion

		#region Connecter.ProfileGachaFriendMessage.cs: requestCreator / connector / DoRequest

		/// <summary>
		/// Retries of a failed request (set by some calls of Connecter.ProfileGachaFriendMessage.cs, kept until changed)
		/// </summary>
		int maximumRetryCount = 0;

		readonly RequestCreator requestCreator = new RequestCreator();
		readonly RequestConnector connector = new RequestConnector();

		/// <summary>
		/// Makes the XxxRequestValue of an RPC method name ("setUserName" -> SetUserNameRequestValue)
		/// </summary>
		class RequestCreator
		{
			public dynamic Create(string method)
			{
				var typeName = typeof(Connecter).Namespace + "." + char.ToUpper(method[0]) + method.Substring(1) + "RequestValue";
				return Activator.CreateInstance(typeof(Connecter).Assembly.GetType(typeName, true));
			}
		}

		/// <summary>
		/// The one request of this Connecter that DoRequest sends next
		/// </summary>
		class RequestConnector
		{
			public bool allowEmptyBody;
			public object request;
			public string method;
			public Func<JsonData, object> parser;
			public Action<object> response;

			public RequestConnector ClearData()
			{
				request = null;
				method = null;
				parser = null;
				response = null;
				allowEmptyBody = false;
				return this;
			}

			public RequestConnector AddRequest(object request)
			{
				this.request = request;
				return this;
			}

			public RequestConnector AddResponse<T>(string method, Action<T> response)
			{
				this.method = method;
				this.parser = (x) => x.Create<T>();
				this.response = (x) => response((T)x);
				return this;
			}
		}

		/// <summary>
		/// Sends what the connector holds when the returned enumerator is first stepped.
		/// </summary>
		IEnumerator DoRequest(Action throwIfCancelRequested, Action<float> reportProgress, RpcoderErrorHandler error)
		{
			if (error == null) {
				error = ErrorHandler;
			}
			var method = connector.method;
			var route = char.ToUpper(method[0]) + method.Substring(1);
			var parser = connector.parser;
			var response = connector.response;
			var allowEmptyBody = connector.allowEmptyBody;
			var jsonData = JsonMapper.ToObject(JsonMapper.ToJson(connector.request));
			var requestJson = jsonData.ToJson();

			string text = null;
			ApiWwwError www_e = null;
			for (var retry = 0; ; retry++) {
				www_e = null;
				foreach (var step in PostApi(ApiUrl(route), jsonData, throwIfCancelRequested, reportProgress, (x) => { text = x; }, (x) => { www_e = x; })) {
					yield return step;
				}
				if (www_e == null || retry >= maximumRetryCount) {
					break;
				}
			}
			if (www_e != null) {
				OnWwwError(route, requestJson, www_e, error);
				yield break;
			}
			if (allowEmptyBody && (text == null || text.Trim() == string.Empty)) {
				text = "{}";
			}
			ParseResponse(route, text, parser, response, error);
		}

		#endregion
	}

	/// <summary>
	/// LitJson importers registered by the Connecter constructor (JSON integers into double /
	/// nullable members)
	/// </summary>
	public static class DataExForJson
	{
		public static double? ToDoubleN(int i)
		{
			return i;
		}

		public static double ToDouble(int i)
		{
			return i;
		}

		public static int? ToIntN(int i)
		{
			return i;
		}
	}
}
