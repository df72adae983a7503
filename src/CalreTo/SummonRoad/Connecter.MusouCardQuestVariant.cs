/*
 * Sends the player's quest, musou, card-quest, flag and raid requests to the game server as
 * coroutines, each posting a JSON body that carries the current user ID plus its own arguments
 * through PostObjectCoroutine. Every reply arrives as Base64 text and is unwrapped in one of two
 * ways: four methods pass the decoded bytes through RC4Util.Cipher with the shared key, and five
 * inflate them with a zlib stream, before reading them as UTF-8. A transport error is reported on
 * the main thread as a TIMEOUT, through the caller's handler or the connecter's ErrorHandler, and
 * is also written to the data container's debug log. Otherwise the text goes to ParseResponse with
 * the response type's Parse method and the success callback, so a result exists only after the
 * coroutine has run past its yield.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Ionic.Zlib;
using LitJson;
using LitJson.CalreTo;
using UnityEngine;

namespace CalreTo.SummonRoad
{
	public partial class Connecter : ConnecterInterface, IResponseRaiser
	{
		/// <summary>
		/// Posts only the user ID to the locked bp endpoint and waits for the reply, which uses the
		/// ciphered Base64 format; success receives the object built by RestBpResponse.Parse.
		/// </summary>
		public IEnumerator RestBpLocked(Action<float> reportProgress, Action throwIfCancelRequested, Action<RestBpResponse> success, RpcoderErrorHandler error = null)
		{
			string path = "/rest/bp/locked/";
			JsonData jsonData = new JsonData();
			jsonData["user_id"] = dataContainer.UserID;
			// Falls back to the connecter's ErrorHandler, so the failure and parse paths below
			// receive a handler even when the caller passes none.
			if (error == null)
			{
				error = this.ErrorHandler;
			}
			// These two locals are filled in by the result and error callbacks of the post;
			// whichever callback ran is visible once the yield returns.
			string text = null;
			ApiWwwError apiError = null;
			// Suspends this coroutine until PostObjectCoroutine finishes, forwarding the caller's
			// progress and cancellation callbacks to it unchanged.
			yield return this.PostObjectCoroutine(path, jsonData, reportProgress, throwIfCancelRequested, delegate(string x)
			{
				text = x;
			}, delegate(ApiWwwError x)
			{
				apiError = x;
			});
			// With verbose logging on, the raw encoded reply is logged before decoding, so it can
			// be compared with the decoded text logged next.
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.LogFormat("encText    : {0}", new object[]
				{
					text
				});
			}
			// A null text means no reply body was captured, so decoding is skipped and null is
			// carried on to the checks below.
			if (text != null)
			{
				// Convert.FromBase64String throws FormatException on text that is not valid
				// Base64, and that exception leaves the coroutine before any callback runs. The
				// variable is passed by ref, so the bytes read as UTF-8 afterward are whatever
				// Cipher leaves in it.
				byte[] key = Convert.FromBase64String(text);
				RC4Util.Cipher(ref key, Connecter.shared_key);
				text = Encoding.UTF8.GetString(key);
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.LogFormat("text      : {0}", new object[]
				{
					text
				});
			}
			if (error == null)
			{
				error = this.ErrorHandler;
			}
			// A transport error takes precedence over any text, and the parse step is skipped
			// entirely.
			if (apiError != null)
			{
				// The error report goes through ThreadUtil.runOnMainThread instead of calling the
				// handler directly from the coroutine.
				ThreadUtil.runOnMainThread(delegate
				{
					Debug.LogFormat("errorText : {0}", new object[]
					{
						apiError.error
					});
					// Every transport failure is reported as ErrorType.TIMEOUT. Release builds
					// show only DefaultErrorMessage. Debug builds append a newline, BaseUrl joined
					// to the path, a space, the request JSON, another newline and the server's
					// error text.
					error(RpcoderErrorHandler.ErrorType.TIMEOUT, this.DefaultErrorMessage + ((!Debug.isDebugBuild) ? string.Empty : string.Concat(new string[]
					{
						"\n",
						this.BaseUrl,
						path,
						" ",
						jsonData.ToJson(),
						"\n",
						apiError.error
					})), null, apiError);
				});
				// Writes the error, the user ID and the encoded public key to the data container's
				// debug log, then saves it, so the saved log holds all three lines.
				dataContainer.addDebugLog("ERROR!! " + apiError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// With no transport error, the decoded text, which may still be null, goes to
				// ParseResponse under the name RestBp. The lambda only forwards the parsed object
				// to success.
				this.ParseResponse<RestBpResponse>("RestBp", text, new Func<JsonData, RestBpResponse>(RestBpResponse.Parse), delegate(RestBpResponse x)
				{
					success(x);
				}, error);
			}
			yield break;
		}

		/// <summary>
		/// Same request shape and ciphered reply as RestBpLocked, but it targets /rest/tp and
		/// parses the reply into RestTpResponse under the name RestTp.
		/// </summary>
		public IEnumerator RestTp(Action<float> reportProgress, Action throwIfCancelRequested, Action<RestTpResponse> success, RpcoderErrorHandler error = null)
		{
			string path = "/rest/tp";
			JsonData jsonData = new JsonData();
			jsonData["user_id"] = dataContainer.UserID;
			if (error == null)
			{
				error = this.ErrorHandler;
			}
			string text = null;
			ApiWwwError apiError = null;
			yield return this.PostObjectCoroutine(path, jsonData, reportProgress, throwIfCancelRequested, delegate(string x)
			{
				text = x;
			}, delegate(ApiWwwError x)
			{
				apiError = x;
			});
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.LogFormat("encText    : {0}", new object[]
				{
					text
				});
			}
			// Decodes the reply the same way: Base64, then Cipher with the shared key, then UTF-8.
			if (text != null)
			{
				byte[] key = Convert.FromBase64String(text);
				RC4Util.Cipher(ref key, Connecter.shared_key);
				text = Encoding.UTF8.GetString(key);
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.LogFormat("text      : {0}", new object[]
				{
					text
				});
			}
			if (error == null)
			{
				error = this.ErrorHandler;
			}
			// On failure the handler still receives the request JSON in debug builds, which here
			// contains only user_id.
			if (apiError != null)
			{
				ThreadUtil.runOnMainThread(delegate
				{
					Debug.LogFormat("errorText : {0}", new object[]
					{
						apiError.error
					});
					error(RpcoderErrorHandler.ErrorType.TIMEOUT, this.DefaultErrorMessage + ((!Debug.isDebugBuild) ? string.Empty : string.Concat(new string[]
					{
						"\n",
						this.BaseUrl,
						path,
						" ",
						jsonData.ToJson(),
						"\n",
						apiError.error
					})), null, apiError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// The name RestTp is passed to ParseResponse along with the reply text.
				this.ParseResponse<RestTpResponse>("RestTp", text, new Func<JsonData, RestTpResponse>(RestTpResponse.Parse), delegate(RestTpResponse x)
				{
					success(x);
				}, error);
			}
			yield break;
		}

		/// <summary>
		/// Starts a musou quest with the chosen type, deck, optional support user and boost mode.
		/// Unlike the ciphered calls, its reply is zlib-compressed Base64.
		/// </summary>
		public IEnumerator StartMusouQuest(int musouType, int deck, string supportId, int boostMode, Action<float> reportProgress, Action throwIfCancelRequested, Action<StartMusouQuestResponse> success, RpcoderErrorHandler error = null)
		{
			string path = "/rest/quest/start_musou";
			JsonData jsonData = new JsonData();
			jsonData["user_id"] = dataContainer.UserID;
			jsonData["musou_type"] = musouType;
			jsonData["deck"] = deck;
			// support_user_id is left out of the body when supportId is null or empty, so the
			// server receives no key rather than an empty string.
			if (!string.IsNullOrEmpty(supportId))
			{
				jsonData["support_user_id"] = supportId;
			}
			jsonData["boost_mode"] = boostMode;
			if (error == null)
			{
				error = this.ErrorHandler;
			}
			string text = null;
			ApiWwwError apiError = null;
			yield return this.PostObjectCoroutine(path, jsonData, reportProgress, throwIfCancelRequested, delegate(string x)
			{
				text = x;
			}, delegate(ApiWwwError x)
			{
				apiError = x;
			});
			byte[] bytes = null;
			if (text != null)
			{
				bytes = Convert.FromBase64String(text);
				// The decoded bytes are copied with a single Read into a 2,048,000-byte buffer,
				// and count bytes are then written to a decompressing ZlibStream. For example, a
				// 5,000-byte decoded payload gives count 5000.
				MemoryStream memoryStream = new MemoryStream(bytes);
				MemoryStream memoryStream2 = new MemoryStream();
				// leaveOpen is true, so memoryStream2 stays usable after the zlib stream. Flush
				// pushes the inflated bytes into it before ToArray reads them.
				ZlibStream zlibStream = new ZlibStream(memoryStream2, CompressionMode.Decompress, true);
				bytes = new byte[2048000];
				int count = memoryStream.Read(bytes, 0, bytes.Length);
				zlibStream.Write(bytes, 0, count);
				zlibStream.Flush();
				text = Encoding.UTF8.GetString(memoryStream2.ToArray());
			}
			// Drops the reference to the large buffer before the response is handled.
			bytes = null;
			// Only the inflated text is logged here; the compressed form is not.
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.LogFormat("text      : {0}", new object[]
				{
					text
				});
			}
			if (error == null)
			{
				error = this.ErrorHandler;
			}
			if (apiError != null)
			{
				ThreadUtil.runOnMainThread(delegate
				{
					Debug.LogFormat("errorText : {0}", new object[]
					{
						apiError.error
					});
					error(RpcoderErrorHandler.ErrorType.TIMEOUT, this.DefaultErrorMessage + ((!Debug.isDebugBuild) ? string.Empty : string.Concat(new string[]
					{
						"\n",
						this.BaseUrl,
						path,
						" ",
						jsonData.ToJson(),
						"\n",
						apiError.error
					})), null, apiError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// Parses under the name StartMusouQuest; success is called only through
				// ParseResponse.
				this.ParseResponse<StartMusouQuestResponse>("StartMusouQuest", text, new Func<JsonData, StartMusouQuestResponse>(StartMusouQuestResponse.Parse), delegate(StartMusouQuestResponse x)
				{
					success(x);
				}, error);
			}
			yield break;
		}

		/// <summary>
		/// Reports a finished musou run: the clear time, kill counts per enemy kind and by kill,
		/// the longest skill chain, and the total and rare-enemy kill counts. Each value is sent as
		/// its own JSON field.
		/// </summary>
		public IEnumerator ClearMusouQuest(int clearTime, int numKilledGoblin, int numKilledSkeleton, int numKilledArmor, int numKilledByKill, int numSkillChainMax, int killCount, int rareKillCount, Action<float> reportProgress, Action throwIfCancelRequested, Action<ClearMusouQuestResponse> success, RpcoderErrorHandler error = null)
		{
			string path = "/rest/quest/clear_musou";
			JsonData jsonData = new JsonData();
			jsonData["user_id"] = dataContainer.UserID;
			jsonData["clear_time"] = clearTime;
			jsonData["num_killed_goblin"] = numKilledGoblin;
			jsonData["num_killed_skeleton"] = numKilledSkeleton;
			jsonData["num_killed_armor"] = numKilledArmor;
			jsonData["num_killed_by_kill"] = numKilledByKill;
			jsonData["num_skill_chain_max"] = numSkillChainMax;
			jsonData["kill_count"] = killCount;
			// rareKillCount is sent under the key rare_enemy_kill_count, so the parameter name and
			// the key differ.
			jsonData["rare_enemy_kill_count"] = rareKillCount;
			if (error == null)
			{
				error = this.ErrorHandler;
			}
			string text = null;
			ApiWwwError apiError = null;
			yield return this.PostObjectCoroutine(path, jsonData, reportProgress, throwIfCancelRequested, delegate(string x)
			{
				text = x;
			}, delegate(ApiWwwError x)
			{
				apiError = x;
			});
			byte[] bytes = null;
			if (text != null)
			{
				// Uses the same zlib path as StartMusouQuest: Base64, one buffered Read, inflate
				// into memoryStream2, then UTF-8.
				bytes = Convert.FromBase64String(text);
				MemoryStream memoryStream = new MemoryStream(bytes);
				MemoryStream memoryStream2 = new MemoryStream();
				ZlibStream zlibStream = new ZlibStream(memoryStream2, CompressionMode.Decompress, true);
				bytes = new byte[2048000];
				int count = memoryStream.Read(bytes, 0, bytes.Length);
				zlibStream.Write(bytes, 0, count);
				zlibStream.Flush();
				text = Encoding.UTF8.GetString(memoryStream2.ToArray());
			}
			bytes = null;
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.LogFormat("text      : {0}", new object[]
				{
					text
				});
			}
			if (error == null)
			{
				error = this.ErrorHandler;
			}
			// In debug builds the error message includes every kill-count field from the request
			// JSON.
			if (apiError != null)
			{
				ThreadUtil.runOnMainThread(delegate
				{
					Debug.LogFormat("errorText : {0}", new object[]
					{
						apiError.error
					});
					error(RpcoderErrorHandler.ErrorType.TIMEOUT, this.DefaultErrorMessage + ((!Debug.isDebugBuild) ? string.Empty : string.Concat(new string[]
					{
						"\n",
						this.BaseUrl,
						path,
						" ",
						jsonData.ToJson(),
						"\n",
						apiError.error
					})), null, apiError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// Parses under the name ClearMusouQuest into ClearMusouQuestResponse.
				this.ParseResponse<ClearMusouQuestResponse>("ClearMusouQuest", text, new Func<JsonData, ClearMusouQuestResponse>(ClearMusouQuestResponse.Parse), delegate(ClearMusouQuestResponse x)
				{
					success(x);
				}, error);
			}
			yield break;
		}

		/// <summary>
		/// Fetches the musou top data with only the user ID. The reply is zlib-compressed and
		/// parsed into GetMusouTopResponse.
		/// </summary>
		public IEnumerator GetMusouTop(Action<float> reportProgress, Action throwIfCancelRequested, Action<GetMusouTopResponse> success, RpcoderErrorHandler error = null)
		{
			string path = "/rest/musou/top";
			JsonData jsonData = new JsonData();
			jsonData["user_id"] = dataContainer.UserID;
			if (error == null)
			{
				error = this.ErrorHandler;
			}
			string text = null;
			ApiWwwError apiError = null;
			yield return this.PostObjectCoroutine(path, jsonData, reportProgress, throwIfCancelRequested, delegate(string x)
			{
				text = x;
			}, delegate(ApiWwwError x)
			{
				apiError = x;
			});
			byte[] bytes = null;
			if (text != null)
			{
				// Inflates the Base64 reply before logging and parsing.
				bytes = Convert.FromBase64String(text);
				MemoryStream memoryStream = new MemoryStream(bytes);
				MemoryStream memoryStream2 = new MemoryStream();
				ZlibStream zlibStream = new ZlibStream(memoryStream2, CompressionMode.Decompress, true);
				bytes = new byte[2048000];
				int count = memoryStream.Read(bytes, 0, bytes.Length);
				zlibStream.Write(bytes, 0, count);
				zlibStream.Flush();
				text = Encoding.UTF8.GetString(memoryStream2.ToArray());
			}
			bytes = null;
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.LogFormat("text      : {0}", new object[]
				{
					text
				});
			}
			if (error == null)
			{
				error = this.ErrorHandler;
			}
			if (apiError != null)
			{
				ThreadUtil.runOnMainThread(delegate
				{
					Debug.LogFormat("errorText : {0}", new object[]
					{
						apiError.error
					});
					error(RpcoderErrorHandler.ErrorType.TIMEOUT, this.DefaultErrorMessage + ((!Debug.isDebugBuild) ? string.Empty : string.Concat(new string[]
					{
						"\n",
						this.BaseUrl,
						path,
						" ",
						jsonData.ToJson(),
						"\n",
						apiError.error
					})), null, apiError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// The name GetMusouTop is passed to ParseResponse along with the inflated text.
				this.ParseResponse<GetMusouTopResponse>("GetMusouTop", text, new Func<JsonData, GetMusouTopResponse>(GetMusouTopResponse.Parse), delegate(GetMusouTopResponse x)
				{
					success(x);
				}, error);
			}
			yield break;
		}

		/// <summary>
		/// Requests the card quest list with only the user ID. The reply is zlib-compressed, unlike
		/// the single card quest call below, which is ciphered.
		/// </summary>
		public IEnumerator GetCardQuestList(Action<float> reportProgress, Action throwIfCancelRequested, Action<GetCardQuestListResponse> success, RpcoderErrorHandler error = null)
		{
			string path = "/rest/quest/get_list";
			JsonData jsonData = new JsonData();
			jsonData["user_id"] = dataContainer.UserID;
			if (error == null)
			{
				error = this.ErrorHandler;
			}
			string text = null;
			ApiWwwError apiError = null;
			yield return this.PostObjectCoroutine(path, jsonData, reportProgress, throwIfCancelRequested, delegate(string x)
			{
				text = x;
			}, delegate(ApiWwwError x)
			{
				apiError = x;
			});
			byte[] bytes = null;
			if (text != null)
			{
				// Uses the same single-Read inflate step as the other zlib-format calls in this
				// class.
				bytes = Convert.FromBase64String(text);
				MemoryStream memoryStream = new MemoryStream(bytes);
				MemoryStream memoryStream2 = new MemoryStream();
				ZlibStream zlibStream = new ZlibStream(memoryStream2, CompressionMode.Decompress, true);
				bytes = new byte[2048000];
				int count = memoryStream.Read(bytes, 0, bytes.Length);
				zlibStream.Write(bytes, 0, count);
				zlibStream.Flush();
				text = Encoding.UTF8.GetString(memoryStream2.ToArray());
			}
			bytes = null;
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.LogFormat("text      : {0}", new object[]
				{
					text
				});
			}
			if (error == null)
			{
				error = this.ErrorHandler;
			}
			if (apiError != null)
			{
				ThreadUtil.runOnMainThread(delegate
				{
					Debug.LogFormat("errorText : {0}", new object[]
					{
						apiError.error
					});
					error(RpcoderErrorHandler.ErrorType.TIMEOUT, this.DefaultErrorMessage + ((!Debug.isDebugBuild) ? string.Empty : string.Concat(new string[]
					{
						"\n",
						this.BaseUrl,
						path,
						" ",
						jsonData.ToJson(),
						"\n",
						apiError.error
					})), null, apiError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// The name GetCardQuestList goes to ParseResponse with
				// GetCardQuestListResponse.Parse.
				this.ParseResponse<GetCardQuestListResponse>("GetCardQuestList", text, new Func<JsonData, GetCardQuestListResponse>(GetCardQuestListResponse.Parse), delegate(GetCardQuestListResponse x)
				{
					success(x);
				}, error);
			}
			yield break;
		}

		/// <summary>
		/// Fetches one card quest by cardId. Its reply uses the cipher format, so with verbose
		/// logging on the raw text is logged before decoding.
		/// </summary>
		public IEnumerator GetCardQuest(int cardId, Action<float> reportProgress, Action throwIfCancelRequested, Action<GetCardQuestResponse> success, RpcoderErrorHandler error = null)
		{
			string path = "/rest/quest/get_card";
			JsonData jsonData = new JsonData();
			jsonData["user_id"] = dataContainer.UserID;
			jsonData["card_id"] = cardId;
			if (error == null)
			{
				error = this.ErrorHandler;
			}
			string text = null;
			ApiWwwError apiError = null;
			yield return this.PostObjectCoroutine(path, jsonData, reportProgress, throwIfCancelRequested, delegate(string x)
			{
				text = x;
			}, delegate(ApiWwwError x)
			{
				apiError = x;
			});
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.LogFormat("encText    : {0}", new object[]
				{
					text
				});
			}
			if (text != null)
			{
				// Decodes with Base64, then Cipher with the shared key, then UTF-8, as in
				// RestBpLocked.
				byte[] key = Convert.FromBase64String(text);
				RC4Util.Cipher(ref key, Connecter.shared_key);
				text = Encoding.UTF8.GetString(key);
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.LogFormat("text      : {0}", new object[]
				{
					text
				});
			}
			if (error == null)
			{
				error = this.ErrorHandler;
			}
			if (apiError != null)
			{
				ThreadUtil.runOnMainThread(delegate
				{
					Debug.LogFormat("errorText : {0}", new object[]
					{
						apiError.error
					});
					error(RpcoderErrorHandler.ErrorType.TIMEOUT, this.DefaultErrorMessage + ((!Debug.isDebugBuild) ? string.Empty : string.Concat(new string[]
					{
						"\n",
						this.BaseUrl,
						path,
						" ",
						jsonData.ToJson(),
						"\n",
						apiError.error
					})), null, apiError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// Parses under the name GetCardQuest into GetCardQuestResponse.
				this.ParseResponse<GetCardQuestResponse>("GetCardQuest", text, new Func<JsonData, GetCardQuestResponse>(GetCardQuestResponse.Parse), delegate(GetCardQuestResponse x)
				{
					success(x);
				}, error);
			}
			yield break;
		}

		/// <summary>
		/// Sets one user flag: flagType and flag are sent as user_flag_type and user_flag, and the
		/// zlib-compressed reply is parsed into SendFlagResponse.
		/// </summary>
		public IEnumerator SendFlag(int flagType, int flag, Action<float> reportProgress, Action throwIfCancelRequested, Action<SendFlagResponse> success, RpcoderErrorHandler error = null)
		{
			string path = "/rest/user/flag";
			JsonData jsonData = new JsonData();
			jsonData["user_id"] = dataContainer.UserID;
			jsonData["user_flag_type"] = flagType;
			jsonData["user_flag"] = flag;
			if (error == null)
			{
				error = this.ErrorHandler;
			}
			string text = null;
			ApiWwwError apiError = null;
			yield return this.PostObjectCoroutine(path, jsonData, reportProgress, throwIfCancelRequested, delegate(string x)
			{
				text = x;
			}, delegate(ApiWwwError x)
			{
				apiError = x;
			});
			byte[] bytes = null;
			if (text != null)
			{
				// Inflates the reply before logging; a decoded payload that fits the
				// 2,048,000-byte buffer is written to the zlib stream in one call.
				bytes = Convert.FromBase64String(text);
				MemoryStream memoryStream = new MemoryStream(bytes);
				MemoryStream memoryStream2 = new MemoryStream();
				ZlibStream zlibStream = new ZlibStream(memoryStream2, CompressionMode.Decompress, true);
				bytes = new byte[2048000];
				int count = memoryStream.Read(bytes, 0, bytes.Length);
				zlibStream.Write(bytes, 0, count);
				zlibStream.Flush();
				text = Encoding.UTF8.GetString(memoryStream2.ToArray());
			}
			bytes = null;
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.LogFormat("text      : {0}", new object[]
				{
					text
				});
			}
			if (error == null)
			{
				error = this.ErrorHandler;
			}
			if (apiError != null)
			{
				ThreadUtil.runOnMainThread(delegate
				{
					Debug.LogFormat("errorText : {0}", new object[]
					{
						apiError.error
					});
					error(RpcoderErrorHandler.ErrorType.TIMEOUT, this.DefaultErrorMessage + ((!Debug.isDebugBuild) ? string.Empty : string.Concat(new string[]
					{
						"\n",
						this.BaseUrl,
						path,
						" ",
						jsonData.ToJson(),
						"\n",
						apiError.error
					})), null, apiError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// The name SendFlag goes to ParseResponse.
				this.ParseResponse<SendFlagResponse>("SendFlag", text, new Func<JsonData, SendFlagResponse>(SendFlagResponse.Parse), delegate(SendFlagResponse x)
				{
					success(x);
				}, error);
			}
			yield break;
		}

		/// <summary>
		/// Reports a raid result for playType. The signature takes no progress or cancellation
		/// callbacks, and the reply uses the cipher format.
		/// </summary>
		public IEnumerator UpdateRaidResult(string playType, Action<UpdateRaidResultResponse> success, RpcoderErrorHandler error = null)
		{
			string path = "/rest/raid/update_result";
			JsonData jsonData = new JsonData();
			jsonData["user_id"] = dataContainer.UserID;
			jsonData["play_type"] = playType;
			if (error == null)
			{
				error = this.ErrorHandler;
			}
			string text = null;
			ApiWwwError apiError = null;
			// Passes empty lambdas for progress and cancellation, so this request reports no
			// progress and supplies no cancellation check to the post.
			yield return this.PostObjectCoroutine(path, jsonData, delegate(float x)
			{
			}, delegate()
			{
			}, delegate(string x)
			{
				text = x;
			}, delegate(ApiWwwError x)
			{
				apiError = x;
			});
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.LogFormat("encText    : {0}", new object[]
				{
					text
				});
			}
			// Same Base64, Cipher and UTF-8 sequence as the other ciphered calls.
			if (text != null)
			{
				byte[] key = Convert.FromBase64String(text);
				RC4Util.Cipher(ref key, Connecter.shared_key);
				text = Encoding.UTF8.GetString(key);
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.LogFormat("text      : {0}", new object[]
				{
					text
				});
			}
			if (error == null)
			{
				error = this.ErrorHandler;
			}
			// Failures are handled like the other calls: the handler runs through the main thread
			// and the debug log is saved.
			if (apiError != null)
			{
				ThreadUtil.runOnMainThread(delegate
				{
					Debug.LogFormat("errorText : {0}", new object[]
					{
						apiError.error
					});
					error(RpcoderErrorHandler.ErrorType.TIMEOUT, this.DefaultErrorMessage + ((!Debug.isDebugBuild) ? string.Empty : string.Concat(new string[]
					{
						"\n",
						this.BaseUrl,
						path,
						" ",
						jsonData.ToJson(),
						"\n",
						apiError.error
					})), null, apiError);
				});
				dataContainer.addDebugLog("ERROR!! " + apiError.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// Parses under the name UpdateRaidResult into UpdateRaidResultResponse.
				this.ParseResponse<UpdateRaidResultResponse>("UpdateRaidResult", text, new Func<JsonData, UpdateRaidResultResponse>(UpdateRaidResultResponse.Parse), delegate(UpdateRaidResultResponse x)
				{
					success(x);
				}, error);
			}
			yield break;
		}
	}
}
