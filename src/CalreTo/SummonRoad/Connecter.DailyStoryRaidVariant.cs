/*
 * Coroutines that each call one server endpoint for the daily quest, story event, raid and world
 * quest screens. Each builds a LitJson request body from its arguments and yields on `_request`,
 * whose two callbacks store the response text or an `ApiWwwError` in captured locals. Most methods
 * then Base64-decode and zlib-inflate the text into UTF-8 JSON; `SendHelpForRaid` instead
 * RC4-encrypts its body and decrypts the reply, using the class field `shared_key`, which it
 * regenerates per call. A null error handler falls back to `ErrorHandler`. A transport error is
 * reported on the main thread and written to the persisted debug log, otherwise `ParseResponse`
 * builds the typed response and hands it to `success`.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace CalreTo.SummonRoad
{
public partial class Connecter : ConnecterInterface, IResponseRaiser
{
/// <summary>
/// Requests the daily quest top data with a body that has no fields set, then decodes and parses
/// the reply through the steps shared by the other methods here.
/// </summary>
public IEnumerator GetDailyQuestTop(Action<float> reportProgress, Action throwIfCancelRequested, Action<GetDailyQuestTopResponse> success, RpcoderErrorHandler error) // (Optional)
{
	string apiPath = "dailyquest/top";
	LitJson.JsonData jsonData = new LitJson.JsonData();
	string text = null;
	ApiWwwError apiWwwError = null;
	// `yield return StartCoroutine` suspends this coroutine until `_request` finishes, so `text`
	// and `apiWwwError` are only read after the callbacks have had their chance to set them.
	yield return StartCoroutine(_request(reportProgress, apiPath, jsonData, delegate(string x)
	{
			text = x;
	}, delegate(ApiWwwError x)
	{
			apiWwwError = x;
	}));
	byte[] bytes = null;
	// A null `text` skips decoding entirely, and the null is what reaches the log and the branch
	// below.
	if (text != null)
	{
		// The payload arrives as Base64 of zlib-compressed bytes, so it is decoded to raw bytes
		// before inflating.
		bytes = Convert.FromBase64String(text);
		var ms = new MemoryStream(bytes);
		var outStr = new MemoryStream();
		// In Decompress mode, bytes written into the `ZlibStream` come out inflated in `outStr`.
		// Passing true for leaveOpen keeps `outStr` usable for `ToArray` below.
		var zipstream = new Ionic.Zlib.ZlibStream(outStr, Ionic.Zlib.CompressionMode.Decompress, true);

		// The buffer holds 2000 * 1024 = 2,048,000 bytes, and a `MemoryStream` hands back its
		// remaining bytes up to that length in one `Read`. A 5,000-byte payload, for example,
		// gives count = 5000.
		bytes = new byte[2000 * 1024];
		int count = ms.Read(bytes, 0, bytes.Length);
		zipstream.Write(bytes, 0, count);
		// `Flush` pushes any inflated output still held inside the zlib stream into `outStr`
		// before its contents are taken.
		zipstream.Flush();
		// The inflated bytes are read as UTF-8 JSON, replacing the Base64 text that
		// `ParseResponse` will receive.
		text = Encoding.UTF8.GetString(outStr.ToArray());
	}
	bytes = null;
	if(dataContainer.EnableVerboseDebugLog)
	Debug.Log("text      : " + text);
	// With no handler supplied, failures go to the class-wide `ErrorHandler`, so `error` is never
	// null in the branches below.
	if (error == null)
	{
		error = ErrorHandler;
	}

	// A transport error wins over any text that was also delivered: the reply is then not parsed
	// and `success` is not called.
	if (apiWwwError != null)
	{
		// The handler call is queued to the main thread, while the debug-log writes that follow
		// run on the current one.
		ThreadUtil.runOnMainThread(() => {
		Debug.Log("errorText : " + apiWwwError.error);
		// Every transport failure is reported as `TIMEOUT`. Outside debug builds only
		// `DefaultErrorMessage` is shown. Debug builds append the full URL, the request JSON and
		// the raw error text.
		error(ApiException.Code.TIMEOUT, DefaultErrorMessage +
			(!Debug.isDebugBuild ? string.Empty
				: "\n" + BaseUrl + apiPath + " " + jsonData.ToJson() + "\n" +
						apiWwwError.error),
				null, apiWwwError);
		});
		// The error, user id and encoded public key are appended as three entries, and
		// `saveDebugLog` then persists them together.
		dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
		dataContainer.addDebugLog("UID=" + dataContainer.UserID);
		dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
		dataContainer.saveDebugLog();
	}
	else
	{
		// `ParseResponse` receives the endpoint name, the JSON text, a factory building the typed
		// response from the parsed JSON, the `success` callback and the resolved `error` handler.
		ParseResponse("GetDailyQuestTop", text, (jsonData2) =>
		{
			return GetDailyQuestTopResponse.Parse(jsonData2);
		}, delegate(GetDailyQuestTopResponse x)
		{
			success(x);
		}, error);
	}
}

/// <summary>
/// Fetches the story event top data for one event, sending `questlistEventId` as the only request
/// field.
/// </summary>
public IEnumerator GetStoryEventTop(Action<float> reportProgress, int questlistEventId, Action throwIfCancelRequested, Action<GetStoryEventTopResponse> success, RpcoderErrorHandler error) // (Optional)
{
	string apiPath = "storyevent/top";
	LitJson.JsonData jsonData = new LitJson.JsonData();
	// The JSON key must match the server's field name exactly; the value is stored as an int.
	jsonData["questlistEventId"] = questlistEventId;
	string text = null;
	ApiWwwError apiWwwError = null;
	yield return StartCoroutine(_request(reportProgress, apiPath, jsonData, delegate(string x)
	{
			text = x;
	}, delegate(ApiWwwError x)
	{
			apiWwwError = x;
	}));
	byte[] bytes = null;
	if (text != null)
	{
		bytes = Convert.FromBase64String(text);
		var ms = new MemoryStream(bytes);
		var outStr = new MemoryStream();
		var zipstream = new Ionic.Zlib.ZlibStream(outStr, Ionic.Zlib.CompressionMode.Decompress, true);

		bytes = new byte[2000 * 1024];
		int count = ms.Read(bytes, 0, bytes.Length);
		zipstream.Write(bytes, 0, count);
		zipstream.Flush();
		text = Encoding.UTF8.GetString(outStr.ToArray());
	}
	bytes = null;
	if(dataContainer.EnableVerboseDebugLog)
	Debug.Log("text      : " + text);
	if (error == null)
	{
		error = ErrorHandler;
	}

	if (apiWwwError != null)
	{
		// Error reporting mirrors the other endpoints, so the debug-build message includes
		// `questlistEventId` through `jsonData.ToJson()`.
		ThreadUtil.runOnMainThread(() => {
		Debug.Log("errorText : " + apiWwwError.error);
		error(ApiException.Code.TIMEOUT, DefaultErrorMessage +
			(!Debug.isDebugBuild ? string.Empty
				: "\n" + BaseUrl + apiPath + " " + jsonData.ToJson() + "\n" +
						apiWwwError.error),
				null, apiWwwError);
		});
		dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
		dataContainer.addDebugLog("UID=" + dataContainer.UserID);
		dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
		dataContainer.saveDebugLog();
	}
	else
	{
		// The decoded JSON is handed to `GetStoryEventTopResponse.Parse`, and the result goes to
		// `success` only if parsing succeeds.
		ParseResponse("GetStoryEventTop", text, (jsonData2) =>
		{
			return GetStoryEventTopResponse.Parse(jsonData2);
		}, delegate(GetStoryEventTopResponse x)
		{
			success(x);
		}, error);
	}
}

/// <summary>
/// Fetches raid top data. `isReload` is sent as an int field rather than a bool, so callers pass a
/// number.
/// </summary>
public IEnumerator GetRaidTop(Action<float> reportProgress, int isReload, Action throwIfCancelRequested, Action<GetRaidTopResponse> success, RpcoderErrorHandler error) // (Optional)
{
	string apiPath = "raid/top";
	LitJson.JsonData jsonData = new LitJson.JsonData();
	// The int value is serialised as a JSON number under the key `isReload`.
	jsonData["isReload"] = isReload;
	string text = null;
	ApiWwwError apiWwwError = null;
	yield return StartCoroutine(_request(reportProgress, apiPath, jsonData, delegate(string x)
	{
			text = x;
	}, delegate(ApiWwwError x)
	{
			apiWwwError = x;
	}));
	byte[] bytes = null;
	if (text != null)
	{
		bytes = Convert.FromBase64String(text);
		var ms = new MemoryStream(bytes);
		var outStr = new MemoryStream();
		var zipstream = new Ionic.Zlib.ZlibStream(outStr, Ionic.Zlib.CompressionMode.Decompress, true);

		bytes = new byte[2000 * 1024];
		int count = ms.Read(bytes, 0, bytes.Length);
		zipstream.Write(bytes, 0, count);
		zipstream.Flush();
		text = Encoding.UTF8.GetString(outStr.ToArray());
	}
	bytes = null;
	if(dataContainer.EnableVerboseDebugLog)
	Debug.Log("text      : " + text);
	if (error == null)
	{
		error = ErrorHandler;
	}

	if (apiWwwError != null)
	{
		ThreadUtil.runOnMainThread(() => {
		Debug.Log("errorText : " + apiWwwError.error);
		error(ApiException.Code.TIMEOUT, DefaultErrorMessage +
			(!Debug.isDebugBuild ? string.Empty
				: "\n" + BaseUrl + apiPath + " " + jsonData.ToJson() + "\n" +
						apiWwwError.error),
				null, apiWwwError);
		});
		dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
		dataContainer.addDebugLog("UID=" + dataContainer.UserID);
		dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
		dataContainer.saveDebugLog();
	}
	else
	{
		// The inflated text of the raid top reply is parsed into `GetRaidTopResponse`.
		ParseResponse("GetRaidTop", text, (jsonData2) =>
		{
			return GetRaidTopResponse.Parse(jsonData2);
		}, delegate(GetRaidTopResponse x)
		{
			success(x);
		}, error);
	}
}

/// <summary>
/// Fetches the raid prologue with a body that has no fields set. Its decoding and error flow match
/// `GetDailyQuestTop`.
/// </summary>
public IEnumerator GetRaidPrologue(Action<float> reportProgress, Action throwIfCancelRequested, Action<GetRaidPrologueResponse> success, RpcoderErrorHandler error) // (Optional)
{
	string apiPath = "raid/getraidprologue";
	LitJson.JsonData jsonData = new LitJson.JsonData();
	string text = null;
	ApiWwwError apiWwwError = null;
	yield return StartCoroutine(_request(reportProgress, apiPath, jsonData, delegate(string x)
	{
			text = x;
	}, delegate(ApiWwwError x)
	{
			apiWwwError = x;
	}));
	byte[] bytes = null;
	if (text != null)
	{
		bytes = Convert.FromBase64String(text);
		var ms = new MemoryStream(bytes);
		var outStr = new MemoryStream();
		var zipstream = new Ionic.Zlib.ZlibStream(outStr, Ionic.Zlib.CompressionMode.Decompress, true);

		bytes = new byte[2000 * 1024];
		int count = ms.Read(bytes, 0, bytes.Length);
		zipstream.Write(bytes, 0, count);
		zipstream.Flush();
		text = Encoding.UTF8.GetString(outStr.ToArray());
	}
	bytes = null;
	if(dataContainer.EnableVerboseDebugLog)
	Debug.Log("text      : " + text);
	if (error == null)
	{
		error = ErrorHandler;
	}

	if (apiWwwError != null)
	{
		ThreadUtil.runOnMainThread(() => {
		Debug.Log("errorText : " + apiWwwError.error);
		error(ApiException.Code.TIMEOUT, DefaultErrorMessage +
			(!Debug.isDebugBuild ? string.Empty
				: "\n" + BaseUrl + apiPath + " " + jsonData.ToJson() + "\n" +
						apiWwwError.error),
				null, apiWwwError);
		});
		dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
		dataContainer.addDebugLog("UID=" + dataContainer.UserID);
		dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
		dataContainer.saveDebugLog();
	}
	else
	{
		// The parsed prologue reaches the caller only through `success`; nothing is stored on this
		// class.
		ParseResponse("GetRaidPrologue", text, (jsonData2) =>
		{
			return GetRaidPrologueResponse.Parse(jsonData2);
		}, delegate(GetRaidPrologueResponse x)
		{
			success(x);
		}, error);
	}
}

/// <summary>
/// Starts a raid quest. The raid, its owner, the boss sequence, deck, support and boost mode are
/// each sent as separate JSON fields.
/// </summary>
public IEnumerator StartRaidQuest(Action<float> reportProgress, int raidId, long ownerUserId, int bossSeqId, int deck, string supportId, int boostMode, Action throwIfCancelRequested, Action<StartRaidQuestResponse> success, RpcoderErrorHandler error) // (Optional)
{
	string apiPath = "raid/startquest";
	LitJson.JsonData jsonData = new LitJson.JsonData();
	jsonData["raidId"] = raidId;
	// `ownerUserId` is a long, so the JSON number can exceed the int range used by the other
	// fields.
	jsonData["ownerUserId"] = ownerUserId;
	jsonData["bossSeqId"] = bossSeqId;
	jsonData["deck"] = deck;
	// `supportId` is sent as a string; a null value is passed to LitJson as is.
	jsonData["supportId"] = supportId;
	jsonData["boostMode"] = boostMode;
	string text = null;
	ApiWwwError apiWwwError = null;
	yield return StartCoroutine(_request(reportProgress, apiPath, jsonData, delegate(string x)
	{
			text = x;
	}, delegate(ApiWwwError x)
	{
			apiWwwError = x;
	}));
	byte[] bytes = null;
	if (text != null)
	{
		bytes = Convert.FromBase64String(text);
		var ms = new MemoryStream(bytes);
		var outStr = new MemoryStream();
		var zipstream = new Ionic.Zlib.ZlibStream(outStr, Ionic.Zlib.CompressionMode.Decompress, true);

		bytes = new byte[2000 * 1024];
		int count = ms.Read(bytes, 0, bytes.Length);
		zipstream.Write(bytes, 0, count);
		zipstream.Flush();
		text = Encoding.UTF8.GetString(outStr.ToArray());
	}
	bytes = null;
	if(dataContainer.EnableVerboseDebugLog)
	Debug.Log("text      : " + text);
	if (error == null)
	{
		error = ErrorHandler;
	}

	if (apiWwwError != null)
	{
		ThreadUtil.runOnMainThread(() => {
		Debug.Log("errorText : " + apiWwwError.error);
		error(ApiException.Code.TIMEOUT, DefaultErrorMessage +
			(!Debug.isDebugBuild ? string.Empty
				: "\n" + BaseUrl + apiPath + " " + jsonData.ToJson() + "\n" +
						apiWwwError.error),
				null, apiWwwError);
		});
		dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
		dataContainer.addDebugLog("UID=" + dataContainer.UserID);
		dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
		dataContainer.saveDebugLog();
	}
	else
	{
		// The start-quest reply is parsed into `StartRaidQuestResponse` once it has been inflated
		// from Base64 zlib.
		ParseResponse("StartRaidQuest", text, (jsonData2) =>
		{
			return StartRaidQuestResponse.Parse(jsonData2);
		}, delegate(StartRaidQuestResponse x)
		{
			success(x);
		}, error);
	}
}

/// <summary>
/// Posts to raid/updatequest, identifying the raid by the same `raidId`, `ownerUserId` and
/// `bossSeqId` triple that `StartRaidQuest` sends.
/// </summary>
public IEnumerator UpdateRaidResult(Action<float> reportProgress, int raidId, long ownerUserId, int bossSeqId, Action throwIfCancelRequested, Action<UpdateRaidResultResponse> success, RpcoderErrorHandler error) // (Optional)
{
	string apiPath = "raid/updatequest";
	LitJson.JsonData jsonData = new LitJson.JsonData();
	jsonData["raidId"] = raidId;
	jsonData["ownerUserId"] = ownerUserId;
	jsonData["bossSeqId"] = bossSeqId;
	string text = null;
	ApiWwwError apiWwwError = null;
	yield return StartCoroutine(_request(reportProgress, apiPath, jsonData, delegate(string x)
	{
			text = x;
	}, delegate(ApiWwwError x)
	{
			apiWwwError = x;
	}));
	byte[] bytes = null;
	if (text != null)
	{
		bytes = Convert.FromBase64String(text);
		var ms = new MemoryStream(bytes);
		var outStr = new MemoryStream();
		var zipstream = new Ionic.Zlib.ZlibStream(outStr, Ionic.Zlib.CompressionMode.Decompress, true);

		bytes = new byte[2000 * 1024];
		int count = ms.Read(bytes, 0, bytes.Length);
		zipstream.Write(bytes, 0, count);
		zipstream.Flush();
		text = Encoding.UTF8.GetString(outStr.ToArray());
	}
	bytes = null;
	if(dataContainer.EnableVerboseDebugLog)
	Debug.Log("text      : " + text);
	if (error == null)
	{
		error = ErrorHandler;
	}

	if (apiWwwError != null)
	{
		ThreadUtil.runOnMainThread(() => {
		Debug.Log("errorText : " + apiWwwError.error);
		error(ApiException.Code.TIMEOUT, DefaultErrorMessage +
			(!Debug.isDebugBuild ? string.Empty
				: "\n" + BaseUrl + apiPath + " " + jsonData.ToJson() + "\n" +
						apiWwwError.error),
				null, apiWwwError);
		});
		dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
		dataContainer.addDebugLog("UID=" + dataContainer.UserID);
		dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
		dataContainer.saveDebugLog();
	}
	else
	{
		// The reply is parsed into `UpdateRaidResultResponse` and passed to `success`.
		ParseResponse("UpdateRaidResult", text, (jsonData2) =>
		{
			return UpdateRaidResultResponse.Parse(jsonData2);
		}, delegate(UpdateRaidResultResponse x)
		{
			success(x);
		}, error);
	}
}

/// <summary>
/// Reports a finished raid quest: clear time, kill counts per enemy kind, the kill count stored as
/// `numKilledByKill`, the longest skill chain and damage, all as int fields.
/// </summary>
public IEnumerator ClearRaidQuest(Action<float> reportProgress, int clearTime, int numKilledGoblin, int numKilledSkeleton, int numKilledArmor, int numKilledByKill, int numSkillChainMax, int damage, Action throwIfCancelRequested, Action<ClearRaidQuestResponse> success, RpcoderErrorHandler error) // (Optional)
{
	string apiPath = "raid/clearquest";
	LitJson.JsonData jsonData = new LitJson.JsonData();
	// Each statistic goes under its own key, so renaming a key here changes what the server
	// receives.
	jsonData["clearTime"] = clearTime;
	jsonData["numKilledGoblin"] = numKilledGoblin;
	jsonData["numKilledSkeleton"] = numKilledSkeleton;
	jsonData["numKilledArmor"] = numKilledArmor;
	jsonData["numKilledByKill"] = numKilledByKill;
	jsonData["numSkillChainMax"] = numSkillChainMax;
	jsonData["damage"] = damage;
	string text = null;
	ApiWwwError apiWwwError = null;
	yield return StartCoroutine(_request(reportProgress, apiPath, jsonData, delegate(string x)
	{
			text = x;
	}, delegate(ApiWwwError x)
	{
			apiWwwError = x;
	}));
	byte[] bytes = null;
	if (text != null)
	{
		bytes = Convert.FromBase64String(text);
		var ms = new MemoryStream(bytes);
		var outStr = new MemoryStream();
		var zipstream = new Ionic.Zlib.ZlibStream(outStr, Ionic.Zlib.CompressionMode.Decompress, true);

		bytes = new byte[2000 * 1024];
		int count = ms.Read(bytes, 0, bytes.Length);
		zipstream.Write(bytes, 0, count);
		zipstream.Flush();
		text = Encoding.UTF8.GetString(outStr.ToArray());
	}
	bytes = null;
	if(dataContainer.EnableVerboseDebugLog)
	Debug.Log("text      : " + text);
	if (error == null)
	{
		error = ErrorHandler;
	}

	if (apiWwwError != null)
	{
		ThreadUtil.runOnMainThread(() => {
		Debug.Log("errorText : " + apiWwwError.error);
		error(ApiException.Code.TIMEOUT, DefaultErrorMessage +
			(!Debug.isDebugBuild ? string.Empty
				: "\n" + BaseUrl + apiPath + " " + jsonData.ToJson() + "\n" +
						apiWwwError.error),
				null, apiWwwError);
		});
		dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
		dataContainer.addDebugLog("UID=" + dataContainer.UserID);
		dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
		dataContainer.saveDebugLog();
	}
	else
	{
		// The clear-quest reply is parsed into `ClearRaidQuestResponse`.
		ParseResponse("ClearRaidQuest", text, (jsonData2) =>
		{
			return ClearRaidQuestResponse.Parse(jsonData2);
		}, delegate(ClearRaidQuestResponse x)
		{
			success(x);
		}, error);
	}
}

/// <summary>
/// Sends a raid help request with an encrypted body and decrypts the reply with the same key,
/// without the zlib step the other methods use. `isOnlyClan` is sent as an int.
/// </summary>
public IEnumerator SendHelpForRaid(Action<float> reportProgress, int isOnlyClan, Action throwIfCancelRequested, Action<SendHelpForRaidResponse> success, RpcoderErrorHandler error) // (Optional)
{
	LitJson.JsonData jsonData = new LitJson.JsonData();
	jsonData["isOnlyClan"] = isOnlyClan;
	SendHelpForRaidRequest encVo = new SendHelpForRaidRequest();
	// The plain JSON is kept in `encVo.json` before encryption, so it is available for the verbose
	// log lines.
	encVo.json = jsonData.ToJson();
	// A new 256-bit key is stored in the class field `shared_key` for each call, and the reply
	// below is decrypted with whatever that field holds when the coroutine resumes.
	shared_key = LitJson.CalreTo.RC4Util.Generate256BitKey();
	if(dataContainer.EnableVerboseDebugLog)
	Debug.Log("encVo=" + encVo.json);
	// RC4 works on bytes, so the JSON string is first turned into UTF-8 bytes.
	var encVoBytes = System.Text.Encoding.UTF8.GetBytes(encVo.json);
	Debug.Log("A");
	// The bytes are enciphered in place through `ref`, and Base64 then makes them fit in a JSON
	// string field.
	LitJson.CalreTo.RC4Util.Cipher(ref encVoBytes, shared_key);
	Debug.Log("B");
	encVo.encrypted_json = Convert.ToBase64String(encVoBytes);
	if(dataContainer.EnableVerboseDebugLog)
	Debug.Log("encVo=" + encVo.json);
	// The wrapper object is serialised and parsed back into `JsonData`, because `_request` takes
	// `JsonData` rather than a typed request.
	LitJson.JsonData encData = LitJson.JsonMapper.ToObject(encVo.ToJson());
	
	Debug.Log(encData.ToJson());

	if(dataContainer.EnableVerboseDebugLog)
	Debug.Log("SendHelpForRaidRequest=" + encVo.ToJson());
	string apiPath = "help/sendhelpforraid";
	string text = null;
	ApiWwwError apiWwwError = null;
	// The wrapper `encData` is sent here, not the plain `jsonData`.
	yield return StartCoroutine(_request(reportProgress, apiPath, encData, delegate(string x)
	{
			text = x;
	}, delegate(ApiWwwError x)
	{
			apiWwwError = x;
	}));
	if(dataContainer.EnableVerboseDebugLog)
	{
		Debug.Log("encText    : " + text);
	}
	// RC4 is symmetric, so running the same cipher with the same key over the Base64-decoded reply
	// recovers the plaintext UTF-8 JSON.
	if(text != null)
	{
		var decrypted = Convert.FromBase64String(text);
		LitJson.CalreTo.RC4Util.Cipher(ref decrypted, shared_key);
		text = Encoding.UTF8.GetString(decrypted);
	}
	if(dataContainer.EnableVerboseDebugLog)
	Debug.Log("text      : " + text);
	if (error == null)
	{
		error = ErrorHandler;
	}

	if (apiWwwError != null)
	{
		ThreadUtil.runOnMainThread(() => {
		Debug.Log("errorText : " + apiWwwError.error);
		// The debug-build message includes the plain `jsonData` rather than the encrypted wrapper
		// that was actually sent.
		error(ApiException.Code.TIMEOUT, DefaultErrorMessage +
			(!Debug.isDebugBuild ? string.Empty
				: "\n" + BaseUrl + apiPath + " " + jsonData.ToJson() + "\n" +
						apiWwwError.error),
				null, apiWwwError);
		});
		dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
		dataContainer.addDebugLog("UID=" + dataContainer.UserID);
		dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
		dataContainer.saveDebugLog();
	}
	else
	{
		// The decrypted JSON is parsed into `SendHelpForRaidResponse`.
		ParseResponse("SendHelpForRaid", text, (jsonData2) =>
		{
			return SendHelpForRaidResponse.Parse(jsonData2);
		}, delegate(SendHelpForRaidResponse x)
		{
			success(x);
		}, error);
	}
}

/// <summary>
/// Fetches world quest top data with a body that has no fields set, using the same Base64 and zlib
/// reply handling as the other top-data methods.
/// </summary>
public IEnumerator GetWorldQuest(Action<float> reportProgress, Action throwIfCancelRequested, Action<GetWorldQuestResponse> success, RpcoderErrorHandler error) // (Optional)
{
	string apiPath = "worldquest/top";
	LitJson.JsonData jsonData = new LitJson.JsonData();
	string text = null;
	ApiWwwError apiWwwError = null;
	yield return StartCoroutine(_request(reportProgress, apiPath, jsonData, delegate(string x)
	{
			text = x;
	}, delegate(ApiWwwError x)
	{
			apiWwwError = x;
	}));
	byte[] bytes = null;
	if (text != null)
	{
		bytes = Convert.FromBase64String(text);
		var ms = new MemoryStream(bytes);
		var outStr = new MemoryStream();
		var zipstream = new Ionic.Zlib.ZlibStream(outStr, Ionic.Zlib.CompressionMode.Decompress, true);

		bytes = new byte[2000 * 1024];
		int count = ms.Read(bytes, 0, bytes.Length);
		zipstream.Write(bytes, 0, count);
		zipstream.Flush();
		text = Encoding.UTF8.GetString(outStr.ToArray());
	}
	bytes = null;
	if(dataContainer.EnableVerboseDebugLog)
	Debug.Log("text      : " + text);
	if (error == null)
	{
		error = ErrorHandler;
	}

	if (apiWwwError != null)
	{
		ThreadUtil.runOnMainThread(() => {
		Debug.Log("errorText : " + apiWwwError.error);
		error(ApiException.Code.TIMEOUT, DefaultErrorMessage +
			(!Debug.isDebugBuild ? string.Empty
				: "\n" + BaseUrl + apiPath + " " + jsonData.ToJson() + "\n" +
						apiWwwError.error),
				null, apiWwwError);
		});
		dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
		dataContainer.addDebugLog("UID=" + dataContainer.UserID);
		dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
		dataContainer.saveDebugLog();
	}
	else
	{
		// The inflated world quest reply is parsed into `GetWorldQuestResponse` and delivered
		// through `success`.
		ParseResponse("GetWorldQuest", text, (jsonData2) =>
		{
			return GetWorldQuestResponse.Parse(jsonData2);
		}, delegate(GetWorldQuestResponse x)
		{
			success(x);
		}, error);
	}
}
}
}
