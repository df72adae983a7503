/*
 * Sends card and chat requests to a server as Unity coroutines, and every method follows the same
 * sequence; CS0618 obsolete-member warnings are switched off for the file. Each method encrypts
 * its fields with shared_key into a JsonData request, attaches a _gdata value built from the URL
 * and those fields, then spends about 0.95 seconds of frame time reporting progress before handing
 * the request to StartCoroutineWWW. The reply is Base64-decoded and then RC4-deciphered or
 * zlib-inflated, depending on the endpoint, and passed to ParseResponse with that endpoint's Parse
 * method. If the transport reports an error, the error callback runs on the main thread with
 * ErrorType.TIMEOUT, and a debug log is saved.
 */
#pragma warning disable 618

namespace CalreTo.SummonRoad {
	using LitJson;
	using LitJson.CalreTo;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	public partial class Connecter : ConnecterInterface, IResponseRaiser {
		/// <summary>
		/// Coroutine for /api_ev/get_evolution_info that sends the viewer and one card id. The
		/// caller must run it with StartCoroutine or yield it from another coroutine, because
		/// nothing happens until it is iterated. The result is delivered only through success or
		/// error, never as a return value.
		/// </summary>
		public IEnumerator GetEvolutionInfo(string userCardId, System.Action<GetEvolutionInfoResponse> success, RpcoderErrorHandler error = null, System.Action<float> reportProgress = null, System.Action throwIfCancelRequested = null) {
			float progressRatio = 1f;
			var url = BaseUrl + "/api_ev/get_evolution_info";
			var json = new JsonData();

			// string.Format("{0}", ...) turns whatever Encrypt returns into a string, so every
			// field in the request is a string regardless of the source type.
			json["viewer_id"] = string.Format("{0}", Encrypt(dataContainer.UserID, shared_key));

			json["user_card_id"] = string.Format("{0}", Encrypt(userCardId, shared_key));

			// _gdata is computed once here from the URL and the request as built so far, so any
			// field that must be part of that computation has to be assigned above this line.
			json["_gdata"] = _gdata(url, json);
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("-----------------------");
				Debug.Log(url);
				Debug.Log("GetEvolutionInfoRequest:\n" + json.ToJson());
			}
			// Reports 0 first, so a progress bar starts from empty even if the first frame takes
			// long.
			if (reportProgress != null) reportProgress(0f);
			float progressTime = 0;
			float progressTimeMax = 0.95f;
			// Delays the real request by about 0.95 seconds of smoothed frame time and reports
			// progressTime / 0.95 each frame. At 60 fps, smoothDeltaTime is about 0.0167, so the
			// loop runs about 57 frames, and the reported values climb from about 0.018 toward 1.
			// The loop breaks before reporting once the sum reaches 0.95.
			while (true) {
				progressTime += Time.smoothDeltaTime;
				if (progressTime >= progressTimeMax) break;
				if (reportProgress != null) reportProgress(progressTime / progressTimeMax);
				yield return null;
			}

			ApiWwwError errorObject = null;
			string encText = null;
			// The success and error closures store the outcome in locals, and yielding the call
			// suspends this method until it finishes, so encText and errorObject are read only
			// afterwards. Transport progress x is mapped onto the top 5 percent: 0.95 + 0.05 * (x
			// / 1). For example, x = 0.5 reports 0.975 and x = 1 reports exactly 1.
			yield return StartCoroutineWWW(url, json, success: x => encText = x, error: x => errorObject = x, reportProgress: x => { if (reportProgress != null) reportProgress(progressTimeMax + ((1f - progressTimeMax) * (x / progressRatio))); });

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("encText    : " + encText);
			}
			// Skipped when no text came back (the error case), which leaves encText null for the
			// logging and parsing below.
			if (encText != null) {
				byte[] bytes = System.Convert.FromBase64String(encText);
				// RC4 is a symmetric stream cipher, so running the same shared_key over the
				// received bytes in place turns them back into plaintext, which is then read as
				// UTF-8.
				RC4Util.Cipher(ref bytes, Connecter.shared_key);
				encText = System.Text.Encoding.UTF8.GetString(bytes);
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("text      : " + encText);
			}
			// A missing error handler is replaced before either branch runs, so the error callback
			// and ParseResponse both receive a non-null handler.
			if (error == null) {
				error = ErrorHandler;
			}

			// A transport error takes priority: any text received is ignored, and the failure is
			// always reported as ErrorType.TIMEOUT, whatever errorObject holds.
			if (errorObject != null) {
				// The handler call is queued for the main thread. In debug builds the message also
				// carries BaseUrl, the URL, the request JSON and the raw error text; release
				// builds show only DefaultErrorMessage.
				ThreadUtil.runOnMainThread(() => {
					Debug.Log("errorText : " + errorObject.error);

					error(
						ErrorType.TIMEOUT,
						DefaultErrorMessage
							+ (!Debug.isDebugBuild ? string.Empty : "\n"
							+ BaseUrl + url + " " + json.ToJson() + "\n"
								+ errorObject.error
						),
						null,
						errorObject);
				});
				// These lines run right after the callback is queued, not after it runs, so the
				// debug log can be written and saved before the error handler has executed.
				dataContainer.addDebugLog("ERROR!! " + errorObject.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// ParseResponse receives the endpoint name, the decoded text, the type-specific
				// parser and a wrapper that forwards to success. success itself is not
				// null-checked here.
				ParseResponse("GetEvolutionInfo", encText, x => GetEvolutionInfoResponse.Parse(x), x => success(x), error);
			}
		}

		/// <summary>
		/// Coroutine for /api_ev/evolution_card with the same request fields as GetEvolutionInfo.
		/// The reply is zlib-compressed rather than RC4-enciphered, so it is inflated instead of
		/// deciphered, and only the inflated text is logged.
		/// </summary>
		public IEnumerator EvolutionCard(string userCardId, System.Action<EvolutionCardResponse> success, RpcoderErrorHandler error = null, System.Action<float> reportProgress = null, System.Action throwIfCancelRequested = null) {
			float progressRatio = 1f;
			var url = BaseUrl + "/api_ev/evolution_card";
			var json = new JsonData();

			json["viewer_id"] = string.Format("{0}", Encrypt(dataContainer.UserID, shared_key));

			json["user_card_id"] = string.Format("{0}", Encrypt(userCardId, shared_key));

			json["_gdata"] = _gdata(url, json);
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("-----------------------");
				Debug.Log(url);
				Debug.Log("EvolutionCardRequest:\n" + json.ToJson());
			}
			if (reportProgress != null) reportProgress(0f);
			float progressTime = 0;
			float progressTimeMax = 0.95f;
			while (true) {
				progressTime += Time.smoothDeltaTime;
				if (progressTime >= progressTimeMax) break;
				if (reportProgress != null) reportProgress(progressTime / progressTimeMax);
				yield return null;
			}

			ApiWwwError errorObject = null;
			string encText = null;
			yield return StartCoroutineWWW(url, json, success: x => encText = x, error: x => errorObject = x, reportProgress: x => { if (reportProgress != null) reportProgress(progressTimeMax + ((1f - progressTimeMax) * (x / progressRatio))); });

			// bytes is declared outside the block so that it can be cleared below whether or not a
			// reply arrived.
			byte[] bytes = null;
			if (encText != null) {
				bytes = System.Convert.FromBase64String(encText);
				// mi wraps the Base64-decoded payload. mo collects the inflated output, and true
				// keeps mo open after the ZlibStream is done so mo.ToArray can still read it.
				var mi = new System.IO.MemoryStream(bytes);
				var mo = new System.IO.MemoryStream();
				var decompressor = new Ionic.Zlib.ZlibStream(mo, Ionic.Zlib.CompressionMode.Decompress, true);
				// mi.Read copies at most 2,048,000 bytes (1024 * 1000 * 2) of the decoded data
				// into this buffer. Only the count actually read, __l, is written to the
				// decompressor.
				bytes = new byte[1024 * 1000 * 2];
				var __l = mi.Read(bytes, 0, bytes.Length);
				// In decompress mode, writing compressed bytes into the ZlibStream pushes inflated
				// bytes into mo. Flush forces pending output through before mo is read.
				decompressor.Write(bytes, 0, __l);
				decompressor.Flush();
				encText = System.Text.Encoding.UTF8.GetString(mo.ToArray());
			}
			// Drops the reference to the large buffer so it can be collected while the callbacks
			// run.
			bytes = null;
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("text      : " + encText);
			}
			if (error == null) {
				error = ErrorHandler;
			}

			// Same error path as GetEvolutionInfo. It is reached with encText still null, because
			// the inflate block above only runs on a non-null reply.
			if (errorObject != null) {
				ThreadUtil.runOnMainThread(() => {
					Debug.Log("errorText : " + errorObject.error);

					error(
						ErrorType.TIMEOUT,
						DefaultErrorMessage
							+ (!Debug.isDebugBuild ? string.Empty : "\n"
							+ BaseUrl + url + " " + json.ToJson() + "\n"
								+ errorObject.error
						),
						null,
						errorObject);
				});
				dataContainer.addDebugLog("ERROR!! " + errorObject.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// Parses the inflated JSON with EvolutionCardResponse.Parse. The endpoint name
				// passed here is what ParseResponse receives to tell endpoints apart.
				ParseResponse("EvolutionCard", encText, x => EvolutionCardResponse.Parse(x), x => success(x), error);
			}
		}

		/// <summary>
		/// Coroutine for /api_ev/update_deck that places a card at a position in a deck. Unlike the
		/// evolution calls, it takes the card id as a long. Every argument is encrypted separately
		/// before sending, and the reply is RC4-deciphered.
		/// </summary>
		public IEnumerator UpdateDeck(long userCardId, int deckId, int pos, System.Action<UpdateDeckResponse> success, RpcoderErrorHandler error = null, System.Action<float> reportProgress = null, System.Action throwIfCancelRequested = null) {
			float progressRatio = 1f;
			var url = BaseUrl + "/api_ev/update_deck";
			var json = new JsonData();

			json["viewer_id"] = string.Format("{0}", Encrypt(dataContainer.UserID, shared_key));

			// Encrypt is called here with a long, and with ints for deck_id and pos. Each result
			// is still formatted into a string field.
			json["user_card_id"] = string.Format("{0}", Encrypt(userCardId, shared_key));

			json["deck_id"] = string.Format("{0}", Encrypt(deckId, shared_key));

			json["pos"] = string.Format("{0}", Encrypt(pos, shared_key));

			// Computed after user_card_id, deck_id and pos are set, so all three are present in
			// the request it is built from.
			json["_gdata"] = _gdata(url, json);
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("-----------------------");
				Debug.Log(url);
				Debug.Log("UpdateDeckRequest:\n" + json.ToJson());
			}
			if (reportProgress != null) reportProgress(0f);
			float progressTime = 0;
			float progressTimeMax = 0.95f;
			while (true) {
				progressTime += Time.smoothDeltaTime;
				if (progressTime >= progressTimeMax) break;
				if (reportProgress != null) reportProgress(progressTime / progressTimeMax);
				yield return null;
			}

			ApiWwwError errorObject = null;
			string encText = null;
			// Same two-phase progress mapping as the other calls: simulated progress up to 0.95
			// seconds, then transport progress on the 0.95 to 1 range.
			yield return StartCoroutineWWW(url, json, success: x => encText = x, error: x => errorObject = x, reportProgress: x => { if (reportProgress != null) reportProgress(progressTimeMax + ((1f - progressTimeMax) * (x / progressRatio))); });

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("encText    : " + encText);
			}
			if (encText != null) {
				byte[] bytes = System.Convert.FromBase64String(encText);
				// Deciphers with the same shared_key that encrypted the outgoing fields.
				RC4Util.Cipher(ref bytes, Connecter.shared_key);
				encText = System.Text.Encoding.UTF8.GetString(bytes);
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("text      : " + encText);
			}
			if (error == null) {
				error = ErrorHandler;
			}

			// Only the transport error decides this branch; a reply that decrypts to an error
			// payload goes to ParseResponse instead.
			if (errorObject != null) {
				ThreadUtil.runOnMainThread(() => {
					Debug.Log("errorText : " + errorObject.error);

					error(
						ErrorType.TIMEOUT,
						DefaultErrorMessage
							+ (!Debug.isDebugBuild ? string.Empty : "\n"
							+ BaseUrl + url + " " + json.ToJson() + "\n"
								+ errorObject.error
						),
						null,
						errorObject);
				});
				dataContainer.addDebugLog("ERROR!! " + errorObject.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// The result is delivered through UpdateDeckResponse.Parse and success, or through
				// error if ParseResponse reports a failure.
				ParseResponse("UpdateDeck", encText, x => UpdateDeckResponse.Parse(x), x => success(x), error);
			}
		}

		/// <summary>
		/// Coroutine for /api_ev/composition_card_ex. Several card ids travel as one string,
		/// userCardIds, which is encrypted as a single field, so the caller must format the list
		/// before calling. The reply is zlib-inflated, like EvolutionCard's.
		/// </summary>
		public IEnumerator CompositionCardEx(int deckId, string userCardIds, System.Action<CompositionCardExResponse> success, RpcoderErrorHandler error = null, System.Action<float> reportProgress = null, System.Action throwIfCancelRequested = null) {
			float progressRatio = 1f;
			var url = BaseUrl + "/api_ev/composition_card_ex";
			var json = new JsonData();

			json["viewer_id"] = string.Format("{0}", Encrypt(dataContainer.UserID, shared_key));

			json["deck_id"] = string.Format("{0}", Encrypt(deckId, shared_key));

			// The whole id string is encrypted as one value; its internal layout is whatever the
			// caller passed in.
			json["user_card_ids"] = string.Format("{0}", Encrypt(userCardIds, shared_key));

			json["_gdata"] = _gdata(url, json);
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("-----------------------");
				Debug.Log(url);
				Debug.Log("CompositionCardExRequest:\n" + json.ToJson());
			}
			if (reportProgress != null) reportProgress(0f);
			float progressTime = 0;
			float progressTimeMax = 0.95f;
			while (true) {
				progressTime += Time.smoothDeltaTime;
				if (progressTime >= progressTimeMax) break;
				if (reportProgress != null) reportProgress(progressTime / progressTimeMax);
				yield return null;
			}

			ApiWwwError errorObject = null;
			string encText = null;
			yield return StartCoroutineWWW(url, json, success: x => encText = x, error: x => errorObject = x, reportProgress: x => { if (reportProgress != null) reportProgress(progressTimeMax + ((1f - progressTimeMax) * (x / progressRatio))); });

			byte[] bytes = null;
			if (encText != null) {
				// Same inflate sequence as EvolutionCard: decode Base64, read up to 2,048,000
				// bytes, write them through a decompressing ZlibStream into mo, then read mo as
				// UTF-8.
				bytes = System.Convert.FromBase64String(encText);
				var mi = new System.IO.MemoryStream(bytes);
				var mo = new System.IO.MemoryStream();
				var decompressor = new Ionic.Zlib.ZlibStream(mo, Ionic.Zlib.CompressionMode.Decompress, true);
				bytes = new byte[1024 * 1000 * 2];
				var __l = mi.Read(bytes, 0, bytes.Length);
				decompressor.Write(bytes, 0, __l);
				decompressor.Flush();
				encText = System.Text.Encoding.UTF8.GetString(mo.ToArray());
			}
			// Releases the buffer reference before the callbacks run.
			bytes = null;
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("text      : " + encText);
			}
			if (error == null) {
				error = ErrorHandler;
			}

			if (errorObject != null) {
				ThreadUtil.runOnMainThread(() => {
					Debug.Log("errorText : " + errorObject.error);

					error(
						ErrorType.TIMEOUT,
						DefaultErrorMessage
							+ (!Debug.isDebugBuild ? string.Empty : "\n"
							+ BaseUrl + url + " " + json.ToJson() + "\n"
								+ errorObject.error
						),
						null,
						errorObject);
				});
				dataContainer.addDebugLog("ERROR!! " + errorObject.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// Parses the inflated text with CompositionCardExResponse.Parse.
				ParseResponse("CompositionCardEx", encText, x => CompositionCardExResponse.Parse(x), x => success(x), error);
			}
		}

		/// <summary>
		/// Coroutine for /api_ev/extend_card_max. It takes no arguments of its own, so the request
		/// holds only viewer_id and _gdata. The reply is RC4-deciphered.
		/// </summary>
		public IEnumerator ExtendCardMax(System.Action<ExtendCardMaxResponse> success, RpcoderErrorHandler error = null, System.Action<float> reportProgress = null, System.Action throwIfCancelRequested = null) {
			float progressRatio = 1f;
			var url = BaseUrl + "/api_ev/extend_card_max";
			var json = new JsonData();

			json["viewer_id"] = string.Format("{0}", Encrypt(dataContainer.UserID, shared_key));

			// Here _gdata sees only viewer_id, because no other fields are added.
			json["_gdata"] = _gdata(url, json);
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("-----------------------");
				Debug.Log(url);
				Debug.Log("ExtendCardMaxRequest:\n" + json.ToJson());
			}
			if (reportProgress != null) reportProgress(0f);
			float progressTime = 0;
			float progressTimeMax = 0.95f;
			while (true) {
				progressTime += Time.smoothDeltaTime;
				if (progressTime >= progressTimeMax) break;
				if (reportProgress != null) reportProgress(progressTime / progressTimeMax);
				yield return null;
			}

			ApiWwwError errorObject = null;
			string encText = null;
			// The request is sent only after the simulated-progress loop ends.
			yield return StartCoroutineWWW(url, json, success: x => encText = x, error: x => errorObject = x, reportProgress: x => { if (reportProgress != null) reportProgress(progressTimeMax + ((1f - progressTimeMax) * (x / progressRatio))); });

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("encText    : " + encText);
			}
			if (encText != null) {
				byte[] bytes = System.Convert.FromBase64String(encText);
				RC4Util.Cipher(ref bytes, Connecter.shared_key);
				encText = System.Text.Encoding.UTF8.GetString(bytes);
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("text      : " + encText);
			}
			if (error == null) {
				error = ErrorHandler;
			}

			// Logs UserID and EncodedPublicKey into the saved debug log on failure, like the other
			// calls.
			if (errorObject != null) {
				ThreadUtil.runOnMainThread(() => {
					Debug.Log("errorText : " + errorObject.error);

					error(
						ErrorType.TIMEOUT,
						DefaultErrorMessage
							+ (!Debug.isDebugBuild ? string.Empty : "\n"
							+ BaseUrl + url + " " + json.ToJson() + "\n"
								+ errorObject.error
						),
						null,
						errorObject);
				});
				dataContainer.addDebugLog("ERROR!! " + errorObject.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// Hands the deciphered text to ExtendCardMaxResponse.Parse through ParseResponse.
				ParseResponse("ExtendCardMax", encText, x => ExtendCardMaxResponse.Parse(x), x => success(x), error);
			}
		}

		/// <summary>
		/// Coroutine for /api_ev/get_chat_room that queries rooms by type, keyword and room id with
		/// paging by offset and limit. Four boolean icon filters are sent as numbers. The reply is
		/// RC4-deciphered.
		/// </summary>
		public IEnumerator GetChatRoom(int chatGetType, string keyword, string roomId, int offset, int limit, bool iconTalk, bool iconFriend, bool iconQuestion, bool iconRequest, System.Action<GetChatRoomResponse> success, RpcoderErrorHandler error = null, System.Action<float> reportProgress = null, System.Action throwIfCancelRequested = null) {
			float progressRatio = 1f;
			var url = BaseUrl + "/api_ev/get_chat_room";
			var json = new JsonData();

			json["viewer_id"] = string.Format("{0}", Encrypt(dataContainer.UserID, shared_key));

			json["chat_get_type"] = string.Format("{0}", Encrypt(chatGetType, shared_key));

			// keyword and room_id are encrypted as strings, just as they are given. offset and
			// limit go through the int overload.
			json["keyword"] = string.Format("{0}", Encrypt(keyword, shared_key));

			json["room_id"] = string.Format("{0}", Encrypt(roomId, shared_key));

			json["offset"] = string.Format("{0}", Encrypt(offset, shared_key));

			json["limit"] = string.Format("{0}", Encrypt(limit, shared_key));

			// Each bool becomes the int 1 or 0 before encryption. For example, iconTalk true sends
			// Encrypt(1, shared_key) and iconFriend false sends Encrypt(0, shared_key).
			json["icon_talk"] = string.Format("{0}", Encrypt(iconTalk ? 1 : 0, shared_key));

			json["icon_friend"] = string.Format("{0}", Encrypt(iconFriend ? 1 : 0, shared_key));

			json["icon_question"] = string.Format("{0}", Encrypt(iconQuestion ? 1 : 0, shared_key));

			json["icon_request"] = string.Format("{0}", Encrypt(iconRequest ? 1 : 0, shared_key));

			// Computed after all ten fields are set, including the four icon flags.
			json["_gdata"] = _gdata(url, json);
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("-----------------------");
				Debug.Log(url);
				Debug.Log("GetChatRoomRequest:\n" + json.ToJson());
			}
			if (reportProgress != null) reportProgress(0f);
			float progressTime = 0;
			float progressTimeMax = 0.95f;
			while (true) {
				progressTime += Time.smoothDeltaTime;
				if (progressTime >= progressTimeMax) break;
				if (reportProgress != null) reportProgress(progressTime / progressTimeMax);
				yield return null;
			}

			ApiWwwError errorObject = null;
			string encText = null;
			// Transport progress is again scaled into the last 5 percent of the bar.
			yield return StartCoroutineWWW(url, json, success: x => encText = x, error: x => errorObject = x, reportProgress: x => { if (reportProgress != null) reportProgress(progressTimeMax + ((1f - progressTimeMax) * (x / progressRatio))); });

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("encText    : " + encText);
			}
			if (encText != null) {
				byte[] bytes = System.Convert.FromBase64String(encText);
				RC4Util.Cipher(ref bytes, Connecter.shared_key);
				encText = System.Text.Encoding.UTF8.GetString(bytes);
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("text      : " + encText);
			}
			if (error == null) {
				error = ErrorHandler;
			}

			// A transport error here is reported the same way as in every other call in this
			// class.
			if (errorObject != null) {
				ThreadUtil.runOnMainThread(() => {
					Debug.Log("errorText : " + errorObject.error);

					error(
						ErrorType.TIMEOUT,
						DefaultErrorMessage
							+ (!Debug.isDebugBuild ? string.Empty : "\n"
							+ BaseUrl + url + " " + json.ToJson() + "\n"
								+ errorObject.error
						),
						null,
						errorObject);
				});
				dataContainer.addDebugLog("ERROR!! " + errorObject.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// GetChatRoomResponse.Parse builds the result from the deciphered JSON.
				ParseResponse("GetChatRoom", encText, x => GetChatRoomResponse.Parse(x), x => success(x), error);
			}
		}

		/// <summary>
		/// Coroutine for /api_ev/get_chat_list that fetches messages for a chat type, fetch mode,
		/// chat id and room, paged by offset and limit. chatId is a long, so it uses the long
		/// Encrypt overload. The reply is RC4-deciphered.
		/// </summary>
		public IEnumerator GetChatList(int chatType, int chatGetType, long chatId, string roomId, int offset, int limit, System.Action<GetChatListResponse> success, RpcoderErrorHandler error = null, System.Action<float> reportProgress = null, System.Action throwIfCancelRequested = null) {
			float progressRatio = 1f;
			var url = BaseUrl + "/api_ev/get_chat_list";
			var json = new JsonData();

			json["viewer_id"] = string.Format("{0}", Encrypt(dataContainer.UserID, shared_key));

			json["chat_type"] = string.Format("{0}", Encrypt(chatType, shared_key));

			json["chat_get_type"] = string.Format("{0}", Encrypt(chatGetType, shared_key));

			// chat_id is encrypted from a long. The int fields around it use the int overload.
			json["chat_id"] = string.Format("{0}", Encrypt(chatId, shared_key));

			json["room_id"] = string.Format("{0}", Encrypt(roomId, shared_key));

			json["offset"] = string.Format("{0}", Encrypt(offset, shared_key));

			json["limit"] = string.Format("{0}", Encrypt(limit, shared_key));

			// _gdata covers chat_type, chat_get_type, chat_id, room_id, offset and limit along
			// with viewer_id.
			json["_gdata"] = _gdata(url, json);
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("-----------------------");
				Debug.Log(url);
				Debug.Log("GetChatListRequest:\n" + json.ToJson());
			}
			if (reportProgress != null) reportProgress(0f);
			float progressTime = 0;
			float progressTimeMax = 0.95f;
			while (true) {
				progressTime += Time.smoothDeltaTime;
				if (progressTime >= progressTimeMax) break;
				if (reportProgress != null) reportProgress(progressTime / progressTimeMax);
				yield return null;
			}

			ApiWwwError errorObject = null;
			string encText = null;
			// The closures capture encText and errorObject, and both are read only after this
			// yield returns.
			yield return StartCoroutineWWW(url, json, success: x => encText = x, error: x => errorObject = x, reportProgress: x => { if (reportProgress != null) reportProgress(progressTimeMax + ((1f - progressTimeMax) * (x / progressRatio))); });

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("encText    : " + encText);
			}
			if (encText != null) {
				byte[] bytes = System.Convert.FromBase64String(encText);
				RC4Util.Cipher(ref bytes, Connecter.shared_key);
				encText = System.Text.Encoding.UTF8.GetString(bytes);
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("text      : " + encText);
			}
			if (error == null) {
				error = ErrorHandler;
			}

			// On failure, the raw request JSON, including all encrypted fields, appears in the
			// message only in debug builds.
			if (errorObject != null) {
				ThreadUtil.runOnMainThread(() => {
					Debug.Log("errorText : " + errorObject.error);

					error(
						ErrorType.TIMEOUT,
						DefaultErrorMessage
							+ (!Debug.isDebugBuild ? string.Empty : "\n"
							+ BaseUrl + url + " " + json.ToJson() + "\n"
								+ errorObject.error
						),
						null,
						errorObject);
				});
				dataContainer.addDebugLog("ERROR!! " + errorObject.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// The parsed list is delivered through success inside ParseResponse.
				ParseResponse("GetChatList", encText, x => GetChatListResponse.Parse(x), x => success(x), error);
			}
		}

		/// <summary>
		/// Coroutine for /api_ev/send_chat that posts a message to a room. It also sends offset and
		/// limit, and the message text is encrypted like any other field. The reply is
		/// RC4-deciphered and parsed as a SendChatResponse.
		/// </summary>
		public IEnumerator SendChat(int chatType, string roomId, int offset, int limit, string message, System.Action<SendChatResponse> success, RpcoderErrorHandler error = null, System.Action<float> reportProgress = null, System.Action throwIfCancelRequested = null) {
			float progressRatio = 1f;
			var url = BaseUrl + "/api_ev/send_chat";
			var json = new JsonData();

			json["viewer_id"] = string.Format("{0}", Encrypt(dataContainer.UserID, shared_key));

			json["chat_type"] = string.Format("{0}", Encrypt(chatType, shared_key));

			json["room_id"] = string.Format("{0}", Encrypt(roomId, shared_key));

			json["offset"] = string.Format("{0}", Encrypt(offset, shared_key));

			json["limit"] = string.Format("{0}", Encrypt(limit, shared_key));

			// The message string goes through the same Encrypt call as the other string fields,
			// with no separate escaping here beyond what JsonData applies when serialized.
			json["message"] = string.Format("{0}", Encrypt(message, shared_key));

			// Built last, so the message field is part of the request it is computed from.
			json["_gdata"] = _gdata(url, json);
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("-----------------------");
				Debug.Log(url);
				Debug.Log("SendChatRequest:\n" + json.ToJson());
			}
			if (reportProgress != null) reportProgress(0f);
			float progressTime = 0;
			float progressTimeMax = 0.95f;
			while (true) {
				progressTime += Time.smoothDeltaTime;
				if (progressTime >= progressTimeMax) break;
				if (reportProgress != null) reportProgress(progressTime / progressTimeMax);
				yield return null;
			}

			ApiWwwError errorObject = null;
			string encText = null;
			// The request leaves only after the roughly 0.95-second progress loop above, so
			// sending a chat always waits at least that long.
			yield return StartCoroutineWWW(url, json, success: x => encText = x, error: x => errorObject = x, reportProgress: x => { if (reportProgress != null) reportProgress(progressTimeMax + ((1f - progressTimeMax) * (x / progressRatio))); });

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("encText    : " + encText);
			}
			if (encText != null) {
				byte[] bytes = System.Convert.FromBase64String(encText);
				RC4Util.Cipher(ref bytes, Connecter.shared_key);
				encText = System.Text.Encoding.UTF8.GetString(bytes);
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("text      : " + encText);
			}
			if (error == null) {
				error = ErrorHandler;
			}

			// Same main-thread error dispatch and debug-log save as the other requests.
			if (errorObject != null) {
				ThreadUtil.runOnMainThread(() => {
					Debug.Log("errorText : " + errorObject.error);

					error(
						ErrorType.TIMEOUT,
						DefaultErrorMessage
							+ (!Debug.isDebugBuild ? string.Empty : "\n"
							+ BaseUrl + url + " " + json.ToJson() + "\n"
								+ errorObject.error
						),
						null,
						errorObject);
				});
				dataContainer.addDebugLog("ERROR!! " + errorObject.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// SendChatResponse.Parse interprets the deciphered reply.
				ParseResponse("SendChat", encText, x => SendChatResponse.Parse(x), x => success(x), error);
			}
		}

		/// <summary>
		/// Coroutine for /api_ev/create_chat_room that sends a room name, an info text and a
		/// numeric type. Each is encrypted separately, and the reply is RC4-deciphered and parsed
		/// as a CreateChatRoomResponse.
		/// </summary>
		public IEnumerator CreateChatRoom(string name, string info, int type, System.Action<CreateChatRoomResponse> success, RpcoderErrorHandler error = null, System.Action<float> reportProgress = null, System.Action throwIfCancelRequested = null) {
			float progressRatio = 1f;
			var url = BaseUrl + "/api_ev/create_chat_room";
			var json = new JsonData();

			json["viewer_id"] = string.Format("{0}", Encrypt(dataContainer.UserID, shared_key));

			// name and info use the string overload of Encrypt; type uses the int overload.
			json["name"] = string.Format("{0}", Encrypt(name, shared_key));

			json["info"] = string.Format("{0}", Encrypt(info, shared_key));

			json["type"] = string.Format("{0}", Encrypt(type, shared_key));

			// _gdata is computed after name, info and type are set.
			json["_gdata"] = _gdata(url, json);
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("-----------------------");
				Debug.Log(url);
				Debug.Log("CreateChatRoomRequest:\n" + json.ToJson());
			}
			if (reportProgress != null) reportProgress(0f);
			float progressTime = 0;
			float progressTimeMax = 0.95f;
			while (true) {
				progressTime += Time.smoothDeltaTime;
				if (progressTime >= progressTimeMax) break;
				if (reportProgress != null) reportProgress(progressTime / progressTimeMax);
				yield return null;
			}

			ApiWwwError errorObject = null;
			string encText = null;
			// As in the other calls, encText is set only by the success closure and errorObject
			// only by the error closure.
			yield return StartCoroutineWWW(url, json, success: x => encText = x, error: x => errorObject = x, reportProgress: x => { if (reportProgress != null) reportProgress(progressTimeMax + ((1f - progressTimeMax) * (x / progressRatio))); });

			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("encText    : " + encText);
			}
			if (encText != null) {
				byte[] bytes = System.Convert.FromBase64String(encText);
				RC4Util.Cipher(ref bytes, Connecter.shared_key);
				encText = System.Text.Encoding.UTF8.GetString(bytes);
			}
			if (dataContainer.EnableVerboseDebugLog) {
				Debug.Log("text      : " + encText);
			}
			if (error == null) {
				error = ErrorHandler;
			}

			// The error is raised as ErrorType.TIMEOUT on the main thread, and the debug log is
			// then saved.
			if (errorObject != null) {
				ThreadUtil.runOnMainThread(() => {
					Debug.Log("errorText : " + errorObject.error);

					error(
						ErrorType.TIMEOUT,
						DefaultErrorMessage
							+ (!Debug.isDebugBuild ? string.Empty : "\n"
							+ BaseUrl + url + " " + json.ToJson() + "\n"
								+ errorObject.error
						),
						null,
						errorObject);
				});
				dataContainer.addDebugLog("ERROR!! " + errorObject.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else {
				// The final step: the deciphered text goes to CreateChatRoomResponse.Parse, and
				// success receives the result.
				ParseResponse("CreateChatRoom", encText, x => CreateChatRoomResponse.Parse(x), x => success(x), error);
			}
		}
	}
}
