/*
 * Nine coroutines, each sending one named server call with its arguments as a JSON object and
 * delivering a typed response or an error to caller-supplied callbacks. Every method runs the same
 * pipeline: it yields each step of the shared WebCall enumeration, decodes the returned text,
 * picks a default error handler if none was given, and then reports either the transport error or
 * the parsed body. The first six methods base64-decode and then run the bytes through
 * RC4Util.Cipher with shared_key. The last three (the world city, area and quest lookups)
 * base64-decode and then zlib-inflate instead.
 */
namespace CalreTo.SummonRoad
{
	using System;
	using System.Collections;
	using System.IO;
	using Ionic.Zlib;
	using LitJson;
	using UnityEngine;
	using LitJson.CalreTo;

	public partial class Connecter : ConnecterInterface, IResponseRaiser
	{
		/// <summary>
		/// Sends gvgMessage, worldCityId, worldAreaId, chatId and lastCheckDate under those exact
		/// keys, so any renaming here changes the request the server sees.
		/// </summary>
		public IEnumerator GetGvgQuestSupporterListCoroutine(string gvgMessage, int worldCityId, int worldAreaId, long chatId, string lastCheckDate, Action<GetGvgQuestSupporterListResponse> success, RpcoderErrorHandler error, Action<float> reportProgress, Action throwIfCancelRequested)
		{
			string url = "GetGvgQuestSupporterList";
			JsonData param = new JsonData();
			param["gvgMessage"] = gvgMessage;
			param["worldCityId"] = worldCityId;
			param["worldAreaId"] = worldAreaId;
			param["chatId"] = chatId;
			param["lastCheckDate"] = lastCheckDate;
			string json = null;
			ApiWwwError apiWwwError = null;
			// Each step is yielded back to the driving coroutine, so the request only advances
			// while the caller keeps iterating; json and apiWwwError are captured locals that
			// WebCall fills through the two callbacks and are read only after the loop ends.
			foreach (object step in WebCall(url, param, reportProgress, throwIfCancelRequested, x => json = x, x => apiWwwError = x))
			{
				yield return step;
			}

			// Logs the raw text before decoding, so a verbose log shows both the encoded form and
			// the decoded form printed below.
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : " + json);
			}

			// A null body is skipped here and passed on as null to the error branch or to
			// ParseResponse, rather than being decoded.
			if (json != null)
			{
				byte[] data = System.Convert.FromBase64String(json);
				// The cipher works on the byte array through ref, so data holds the transformed
				// bytes afterwards; these are then read as UTF-8 JSON.
				RC4Util.Cipher(ref data, shared_key);
				json = System.Text.Encoding.UTF8.GetString(data);
			}

			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + json);
			}

			// The default handler is chosen before either branch below, so the error path and
			// ParseResponse both receive this handler and not a null.
			if (error == null)
			{
				error = this.ErrorHandler;
			}

			if (apiWwwError != null)
			{
				// The handler is invoked through runOnMainThread, so the error callback can touch
				// Unity objects even if this code resumes on another thread.
				ThreadUtil.runOnMainThread(() =>
				{
					Debug.Log("errorText : " + apiWwwError.error);
					// The error is always reported as TIMEOUT with DefaultErrorMessage. In a debug
					// build, a newline, BaseUrl plus url, a space, the parameters as JSON, and the
					// error text are appended; for example, SetGvgDeck with deckId 3 adds its path
					// and {"deckId":3}.
					error(RPCoderErrorCode.TIMEOUT, this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + this.BaseUrl + url + " " + param.ToJson() + "\n" + apiWwwError.error), null, apiWwwError);
				});
				// These four debug-log steps run right away, without waiting for the main-thread
				// callback, and saveDebugLog is called after the error text, user ID and encoded
				// public key have been added.
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// Runs only when there is no transport error. The call name, decoded text, a parse
				// delegate, a wrapper around success and the resolved error handler are handed to
				// ParseResponse, which owns the parse-and-report step.
				ParseResponse<GetGvgQuestSupporterListResponse>("GetGvgQuestSupporterList", json, jsonData => GetGvgQuestSupporterListResponse.Parse(jsonData), response => success(response), error);
			}
		}

		/// <summary>
		/// Takes only chatId and otherwise follows the same encrypted request, decode and report
		/// sequence as the supporter-list call above.
		/// </summary>
		public IEnumerator AnswerForGvgSupportCoroutine(long chatId, Action<AnswerForGvgSupportResponse> success, RpcoderErrorHandler error, Action<float> reportProgress, Action throwIfCancelRequested)
		{
			string url = "AnswerForGvgSupport";
			JsonData param = new JsonData();
			param["chatId"] = chatId;
			string json = null;
			ApiWwwError apiWwwError = null;
			// The yielded steps are the only way this request progresses; stopping iteration early
			// leaves json and apiWwwError null.
			foreach (object step in WebCall(url, param, reportProgress, throwIfCancelRequested, x => json = x, x => apiWwwError = x))
			{
				yield return step;
			}

			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : " + json);
			}

			// The same base64-then-cipher decode as the other encrypted calls. A body that is not
			// valid base64 throws here, before any callback is reached.
			if (json != null)
			{
				byte[] data = System.Convert.FromBase64String(json);
				RC4Util.Cipher(ref data, shared_key);
				json = System.Text.Encoding.UTF8.GetString(data);
			}

			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + json);
			}

			if (error == null)
			{
				error = this.ErrorHandler;
			}

			if (apiWwwError != null)
			{
				ThreadUtil.runOnMainThread(() =>
				{
					Debug.Log("errorText : " + apiWwwError.error);
					error(RPCoderErrorCode.TIMEOUT, this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + this.BaseUrl + url + " " + param.ToJson() + "\n" + apiWwwError.error), null, apiWwwError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// ParseResponse receives the resolved handler, so parse failures for this call go
				// to the same handler as transport errors.
				ParseResponse<AnswerForGvgSupportResponse>("AnswerForGvgSupport", json, jsonData => AnswerForGvgSupportResponse.Parse(jsonData), response => success(response), error);
			}
		}

		/// <summary>
		/// Sends chatId and lastCheckDate, both always present in the request object even when
		/// lastCheckDate is null.
		/// </summary>
		public IEnumerator GetGvgSupportAnswerCoroutine(long chatId, string lastCheckDate, Action<GetGvgSupportAnswerResponse> success, RpcoderErrorHandler error, Action<float> reportProgress, Action throwIfCancelRequested)
		{
			string url = "GetGvgSupportAnswer";
			JsonData param = new JsonData();
			param["chatId"] = chatId;
			param["lastCheckDate"] = lastCheckDate;
			string json = null;
			ApiWwwError apiWwwError = null;
			foreach (object step in WebCall(url, param, reportProgress, throwIfCancelRequested, x => json = x, x => apiWwwError = x))
			{
				yield return step;
			}

			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : " + json);
			}

			if (json != null)
			{
				byte[] data = System.Convert.FromBase64String(json);
				RC4Util.Cipher(ref data, shared_key);
				json = System.Text.Encoding.UTF8.GetString(data);
			}

			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + json);
			}

			if (error == null)
			{
				error = this.ErrorHandler;
			}

			if (apiWwwError != null)
			{
				ThreadUtil.runOnMainThread(() =>
				{
					Debug.Log("errorText : " + apiWwwError.error);
					error(RPCoderErrorCode.TIMEOUT, this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + this.BaseUrl + url + " " + param.ToJson() + "\n" + apiWwwError.error), null, apiWwwError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// On success, GetGvgSupportAnswerResponse.Parse builds the result, which is passed
				// to success through the wrapper lambda.
				ParseResponse<GetGvgSupportAnswerResponse>("GetGvgSupportAnswer", json, jsonData => GetGvgSupportAnswerResponse.Parse(jsonData), response => success(response), error);
			}
		}

		/// <summary>
		/// Sends an empty JsonData object, so the debug error message shows whatever ToJson
		/// produces for an object with no keys.
		/// </summary>
		public IEnumerator GetGvgTodayScheduleCoroutine(Action<GetGvgTodayScheduleResponse> success, RpcoderErrorHandler error, Action<float> reportProgress, Action throwIfCancelRequested)
		{
			string url = "GetGvgTodaySchedule";
			JsonData param = new JsonData();
			string json = null;
			ApiWwwError apiWwwError = null;
			foreach (object step in WebCall(url, param, reportProgress, throwIfCancelRequested, x => json = x, x => apiWwwError = x))
			{
				yield return step;
			}

			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : " + json);
			}

			if (json != null)
			{
				byte[] data = System.Convert.FromBase64String(json);
				RC4Util.Cipher(ref data, shared_key);
				json = System.Text.Encoding.UTF8.GetString(data);
			}

			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + json);
			}

			if (error == null)
			{
				error = this.ErrorHandler;
			}

			if (apiWwwError != null)
			{
				ThreadUtil.runOnMainThread(() =>
				{
					Debug.Log("errorText : " + apiWwwError.error);
					error(RPCoderErrorCode.TIMEOUT, this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + this.BaseUrl + url + " " + param.ToJson() + "\n" + apiWwwError.error), null, apiWwwError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// The success wrapper calls success directly, so a null success delegate would
				// fail only at this point, after the request has completed.
				ParseResponse<GetGvgTodayScheduleResponse>("GetGvgTodaySchedule", json, jsonData => GetGvgTodayScheduleResponse.Parse(jsonData), response => success(response), error);
			}
		}

		/// <summary>
		/// Sends a single integer deckId; the request and response handling match the other
		/// encrypted calls in this group.
		/// </summary>
		public IEnumerator SetGvgDeckCoroutine(int deckId, Action<SetGvgDeckResponse> success, RpcoderErrorHandler error, Action<float> reportProgress, Action throwIfCancelRequested)
		{
			string url = "SetGvgDeck";
			JsonData param = new JsonData();
			param["deckId"] = deckId;
			string json = null;
			ApiWwwError apiWwwError = null;
			foreach (object step in WebCall(url, param, reportProgress, throwIfCancelRequested, x => json = x, x => apiWwwError = x))
			{
				yield return step;
			}

			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : " + json);
			}

			if (json != null)
			{
				byte[] data = System.Convert.FromBase64String(json);
				RC4Util.Cipher(ref data, shared_key);
				json = System.Text.Encoding.UTF8.GetString(data);
			}

			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + json);
			}

			if (error == null)
			{
				error = this.ErrorHandler;
			}

			if (apiWwwError != null)
			{
				ThreadUtil.runOnMainThread(() =>
				{
					Debug.Log("errorText : " + apiWwwError.error);
					error(RPCoderErrorCode.TIMEOUT, this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + this.BaseUrl + url + " " + param.ToJson() + "\n" + apiWwwError.error), null, apiWwwError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// The response is parsed as SetGvgDeckResponse under the call name SetGvgDeck,
				// matching the url sent above.
				ParseResponse<SetGvgDeckResponse>("SetGvgDeck", json, jsonData => SetGvgDeckResponse.Parse(jsonData), response => success(response), error);
			}
		}

		/// <summary>
		/// Sends gvgMessage as given, with no length or null check in this method.
		/// </summary>
		public IEnumerator SetGvgMessageCoroutine(string gvgMessage, Action<SetGvgMessageResponse> success, RpcoderErrorHandler error, Action<float> reportProgress, Action throwIfCancelRequested)
		{
			string url = "SetGvgMessage";
			JsonData param = new JsonData();
			param["gvgMessage"] = gvgMessage;
			string json = null;
			ApiWwwError apiWwwError = null;
			foreach (object step in WebCall(url, param, reportProgress, throwIfCancelRequested, x => json = x, x => apiWwwError = x))
			{
				yield return step;
			}

			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : " + json);
			}

			if (json != null)
			{
				byte[] data = System.Convert.FromBase64String(json);
				RC4Util.Cipher(ref data, shared_key);
				json = System.Text.Encoding.UTF8.GetString(data);
			}

			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + json);
			}

			if (error == null)
			{
				error = this.ErrorHandler;
			}

			if (apiWwwError != null)
			{
				ThreadUtil.runOnMainThread(() =>
				{
					Debug.Log("errorText : " + apiWwwError.error);
					error(RPCoderErrorCode.TIMEOUT, this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + this.BaseUrl + url + " " + param.ToJson() + "\n" + apiWwwError.error), null, apiWwwError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// The SetGvgMessage name passed here is the same string as url; keep them in step
				// when renaming.
				ParseResponse<SetGvgMessageResponse>("SetGvgMessage", json, jsonData => SetGvgMessageResponse.Parse(jsonData), response => success(response), error);
			}
		}

		/// <summary>
		/// Takes no arguments and, unlike the methods above, expects a compressed body, not an
		/// encrypted one. It also logs only the decoded text, never the encoded form.
		/// </summary>
		public IEnumerator GetWorldCityCoroutine(Action<GetWorldCityResponse> success, RpcoderErrorHandler error, Action<float> reportProgress, Action throwIfCancelRequested)
		{
			string url = "GetWorldCity";
			JsonData param = new JsonData();
			string json = null;
			ApiWwwError apiWwwError = null;
			foreach (object step in WebCall(url, param, reportProgress, throwIfCancelRequested, x => json = x, x => apiWwwError = x))
			{
				yield return step;
			}

			if (json != null)
			{
				byte[] data = System.Convert.FromBase64String(json);
				// The base64-decoded bytes are wrapped as input, and the inflated bytes collect in
				// output.
				MemoryStream input = new MemoryStream(data);
				MemoryStream output = new MemoryStream();
				// The ZlibStream is in Decompress mode over output, so compressed bytes written to
				// it come out inflated in output. The true argument keeps output open after the
				// zlib stream is done with it.
				ZlibStream zlib = new ZlibStream(output, CompressionMode.Decompress, true);
				// The scratch buffer replaces data, so the compressed bytes are copied from input
				// in one Read of at most 2048000 bytes; a 5000-byte payload gives length 5000, and
				// all of it is written.
				data = new byte[2048000];
				int length = input.Read(data, 0, data.Length);
				zlib.Write(data, 0, length);
				// Flush pushes the inflated bytes into output before ToArray reads them as UTF-8
				// JSON.
				zlib.Flush();
				json = System.Text.Encoding.UTF8.GetString(output.ToArray());
			}

			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + json);
			}

			if (error == null)
			{
				error = this.ErrorHandler;
			}

			if (apiWwwError != null)
			{
				ThreadUtil.runOnMainThread(() =>
				{
					Debug.Log("errorText : " + apiWwwError.error);
					error(RPCoderErrorCode.TIMEOUT, this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + this.BaseUrl + url + " " + param.ToJson() + "\n" + apiWwwError.error), null, apiWwwError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// The inflated text is handled exactly like decrypted text in the encrypted calls:
				// it is parsed, then sent to success or to the error handler.
				ParseResponse<GetWorldCityResponse>("GetWorldCity", json, jsonData => GetWorldCityResponse.Parse(jsonData), response => success(response), error);
			}
		}

		/// <summary>
		/// Sends worldCityId and inflates the response with the same fixed-buffer zlib sequence as
		/// GetWorldCity.
		/// </summary>
		public IEnumerator GetWorldAreaCoroutine(int worldCityId, Action<GetWorldAreaResponse> success, RpcoderErrorHandler error, Action<float> reportProgress, Action throwIfCancelRequested)
		{
			string url = "GetWorldArea";
			JsonData param = new JsonData();
			param["worldCityId"] = worldCityId;
			string json = null;
			ApiWwwError apiWwwError = null;
			foreach (object step in WebCall(url, param, reportProgress, throwIfCancelRequested, x => json = x, x => apiWwwError = x))
			{
				yield return step;
			}

			if (json != null)
			{
				byte[] data = System.Convert.FromBase64String(json);
				MemoryStream input = new MemoryStream(data);
				MemoryStream output = new MemoryStream();
				// The decompressing stream again writes into output and leaves it open, so
				// output.ToArray below sees the inflated bytes.
				ZlibStream zlib = new ZlibStream(output, CompressionMode.Decompress, true);
				data = new byte[2048000];
				int length = input.Read(data, 0, data.Length);
				zlib.Write(data, 0, length);
				zlib.Flush();
				json = System.Text.Encoding.UTF8.GetString(output.ToArray());
			}

			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + json);
			}

			if (error == null)
			{
				error = this.ErrorHandler;
			}

			if (apiWwwError != null)
			{
				ThreadUtil.runOnMainThread(() =>
				{
					Debug.Log("errorText : " + apiWwwError.error);
					error(RPCoderErrorCode.TIMEOUT, this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + this.BaseUrl + url + " " + param.ToJson() + "\n" + apiWwwError.error), null, apiWwwError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// Parsing is handed off only when apiWwwError is null; a transport error skips
				// parsing even if a body was received and inflated.
				ParseResponse<GetWorldAreaResponse>("GetWorldArea", json, jsonData => GetWorldAreaResponse.Parse(jsonData), response => success(response), error);
			}
		}

		/// <summary>
		/// Sends worldAreaId and uses the compressed response path, so the debug log shows only the
		/// inflated text.
		/// </summary>
		public IEnumerator GetWorldQuestCoroutine(int worldAreaId, Action<GetWorldQuestResponse> success, RpcoderErrorHandler error, Action<float> reportProgress, Action throwIfCancelRequested)
		{
			string url = "GetWorldQuest";
			JsonData param = new JsonData();
			param["worldAreaId"] = worldAreaId;
			string json = null;
			ApiWwwError apiWwwError = null;
			foreach (object step in WebCall(url, param, reportProgress, throwIfCancelRequested, x => json = x, x => apiWwwError = x))
			{
				yield return step;
			}

			if (json != null)
			{
				byte[] data = System.Convert.FromBase64String(json);
				MemoryStream input = new MemoryStream(data);
				MemoryStream output = new MemoryStream();
				ZlibStream zlib = new ZlibStream(output, CompressionMode.Decompress, true);
				// Same single-read copy into a 2048000-byte buffer as the other compressed calls;
				// length is the number of bytes that Read actually returned.
				data = new byte[2048000];
				int length = input.Read(data, 0, data.Length);
				zlib.Write(data, 0, length);
				zlib.Flush();
				json = System.Text.Encoding.UTF8.GetString(output.ToArray());
			}

			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + json);
			}

			if (error == null)
			{
				error = this.ErrorHandler;
			}

			if (apiWwwError != null)
			{
				ThreadUtil.runOnMainThread(() =>
				{
					Debug.Log("errorText : " + apiWwwError.error);
					error(RPCoderErrorCode.TIMEOUT, this.DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : "\n" + this.BaseUrl + url + " " + param.ToJson() + "\n" + apiWwwError.error), null, apiWwwError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// The inflated JSON reaches GetWorldQuestResponse.Parse through ParseResponse, and
				// the resolved error handler is used for failures.
				ParseResponse<GetWorldQuestResponse>("GetWorldQuest", json, jsonData => GetWorldQuestResponse.Parse(jsonData), response => success(response), error);
			}
		}
	}
}
