/*
 * Answers connector requests locally by forwarding each one to a matching per-endpoint dummy
 * server instead of the network. Each public method passes its request unchanged to that
 * endpoint's XxxDummyServer.Action, along with the caller's error handler and a wrapped success
 * callback. When a dummy response arrives, the wrapper first gives the typed response to the
 * caller. It then serializes the response with ToJson, parses that text into LitJson JsonData and
 * passes it to RaiseResponded, so response listeners see the same data in untyped form. Failures
 * go straight to the caller's error handler and raise no response event.
 */
using UnityEngine;
using System;
using SimpleJson;
using LitJson;
using Rpcoder;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Implements the connector contract that game code calls and IResponseRaiser, the channel
	/// through which each successful dummy response is published again. The class declares no
	/// fields, so it holds no state between calls. Any state a fake endpoint keeps belongs to that
	/// endpoint's dummy server type, and this class imposes no order on the calls.
	/// </summary>
	public class ConnecterDummyServer : global::ConnecterInterface, IResponseRaiser
	{
		/// <summary>
		/// ダミーデータ送信のラッパーインターフェース
		/// </summary>
		public interface IDummyRequest<T>
		{
			/// <summary>
			/// Callback that receives the typed dummy response of type T when the fake request
			/// succeeds.
			/// </summary>
			System.Action<T> Success { get; set; }
			/// <summary>
			/// Failure handler paired with Success, so one dummy request object carries both
			/// outcomes.
			/// </summary>
			RpcoderErrorHandler Error { get; set; }
		}
		
		#region 戦争

		// 応援送信
		public void CheerForGvg(CheerForGvgRequest param, System.Action<CheerForGvgResponse> success, RpcoderErrorHandler error)
		{
			// The request goes through as-is. The lambda stands in for the caller's success
			// callback so that one response reaches both the caller and the response listeners,
			// while error is passed straight through unwrapped.
			CheerForGvgDummyServer.Action(param
				, (x) =>
				{
					// The caller runs first. If success is null or throws, the exception leaves
					// the lambda before RaiseResponded, so listeners never see that response. The
					// ToJson then ToObject round trip gives listeners freshly parsed JsonData, not
					// the typed CheerForGvgResponse.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		// 応援まとめて送信
		public void CheerForGvgMulti(CheerForGvgMultiRequest param, System.Action<CheerForGvgMultiResponse> success, RpcoderErrorHandler error)
		{
            // Same forwarding as CheerForGvg, but the batch request is handed over whole; any
            // splitting into individual cheers is up to the dummy server.
            CheerForGvgMultiDummyServer.Action(param
				, (x) =>
				{
					// Listeners get one JsonData built from the whole multi-cheer response, not
					// one event per cheer.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}
		
		// 戦争応援リスト取得
		public void GetGvgQuestSupporterList(GetGvgQuestSupporterListRequest param, System.Action<GetGvgQuestSupporterListResponse> success, RpcoderErrorHandler error)
		{
            // The supporter list request goes to its own dummy endpoint; error is not wrapped, so
            // a failure reaches only the caller.
            GetGvgQuestSupporterListDummyServer.Action(param
				, (x) =>
				{
					// The typed list reaches the caller before the parsed JSON copy is raised to
					// listeners.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}
		
		// 戦争＿お助けリクエスト返信
		public void AnswerForGvgSupport(AnswerForGvgSupportRequest param, System.Action<AnswerForGvgSupportResponse> success, RpcoderErrorHandler error)
		{
            // The answer request is forwarded unchanged; nothing here checks or edits its contents
            // before the dummy server sees it.
            AnswerForGvgSupportDummyServer.Action(param
				, (x) =>
				{
					// A throwing caller handler cancels the RaiseResponded step for this answer.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		// お助けリクエスト返信取得
		public void GetGvgSupportAnswer(GetGvgSupportAnswerRequest param, System.Action<GetGvgSupportAnswerResponse> success, RpcoderErrorHandler error)
		{
            // Fetches the support answer from the dummy endpoint that pairs with
            // AnswerForGvgSupport.
            GetGvgSupportAnswerDummyServer.Action(param
				, (x) =>
				{
					// Listeners receive the answer as JsonData parsed from ToJson output,
					// independent of the typed object the caller holds.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		// 今日のイベント取得
		public void GetGvgTodaySchedule(GetGvgTodayScheduleRequest param, System.Action<GetGvgTodayScheduleResponse> success, RpcoderErrorHandler error)
		{
            // The schedule comes entirely from GetGvgTodayScheduleDummyServer; this method adds no
            // date logic of its own.
            GetGvgTodayScheduleDummyServer.Action(param
				, (x) =>
				{
					// The caller sees the typed schedule first and listeners see the same data
					// second.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		// 戦争のデッキをセットする
		public void SetGvgDeck(SetGvgDeckRequest param, System.Action<SetGvgDeckResponse> success, RpcoderErrorHandler error)
		{
            // The deck request passes through unchanged, so any deck validation happens only
            // inside the dummy server.
            SetGvgDeckDummyServer.Action(param
				, (x) =>
				{
					// The response event fires only after the caller's handler returns normally.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		// 戦争のメッセージをセットする
		public void SetGvgMessage(SetGvgMessageRequest param, System.Action<SetGvgMessageResponse> success, RpcoderErrorHandler error)
		{
            // The message request is forwarded without any length or content check in this class.
            SetGvgMessageDummyServer.Action(param
				, (x) =>
				{
					// A null success delegate throws here, so callers must always supply one.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}
		#endregion

		#region ワールド

		/// <summary>
		/// ワールド街取得
		/// </summary>
		public void GetWorldCity(GetWorldCityRequest param, System.Action<GetWorldCityResponse> success, global::RpcoderErrorHandler error)
		{
            // City data is served by GetWorldCityDummyServer; the error handler goes over
            // untouched.
            GetWorldCityDummyServer.Action(param
				, (x) =>
				{
					// After the caller, the city response is converted to JSON text and parsed
					// back for listeners.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		/// <summary>
		/// ワールドエリア取得
		/// </summary>
		public void GetWorldArea(GetWorldAreaRequest param, System.Action<GetWorldAreaResponse> success, global::RpcoderErrorHandler error)
		{
            // Area lookups go to their own dummy endpoint, separate from the city and quest ones.
            GetWorldAreaDummyServer.Action(param
				, (x) =>
				{
					// Listeners get untyped JsonData, so they read fields by key rather than
					// through GetWorldAreaResponse.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		/// <summary>
		/// ワールドダンジョン取得
		/// </summary>
		public void GetWorldQuest(GetWorldQuestRequest param, System.Action<GetWorldQuestResponse> success, global::RpcoderErrorHandler error)
		{
            // Forwards the quest request to GetWorldQuestDummyServer in the same way as the other
            // world lookups.
            GetWorldQuestDummyServer.Action(param
				, (x) =>
				{
					// The order is caller first and listeners second, the same for every world
					// endpoint.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		#endregion

		#region デイリー

		/// <summary>
		/// デイリー取得
		/// </summary>
		public void GetDailyQuestTop(GetDailyQuestTopRequest param, System.Action<GetDailyQuestTopResponse> success, global::RpcoderErrorHandler error)
		{
            // The daily top request is handed over unchanged to its dummy endpoint.
            GetDailyQuestTopDummyServer.Action(param
				, (x) =>
				{
					// If the dummy server reports an error instead, this lambda never runs and
					// nothing is raised.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		#endregion

		#region ストーリー

		/// <summary>
		/// ストーリーデータ取得
		/// </summary>
		public void GetStoryEventTop(GetStoryEventTopRequest param, System.Action<GetStoryEventTopResponse> success, global::RpcoderErrorHandler error)
		{
            // Story event data comes from GetStoryEventTopDummyServer, not from the network.
            GetStoryEventTopDummyServer.Action(param
				, (x) =>
				{
					// The response is raised as JsonData after the caller's own handling has
					// finished.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		#endregion

		#region レイド

		/// <summary>
		/// レイドデータ取得
		/// </summary>
		public void GetRaidTop(GetRaidTopRequest param, System.Action<GetRaidTopResponse> success, global::RpcoderErrorHandler error)
		{
            // First of the raid endpoints; each raid call below forwards to a separate dummy
            // server.
            GetRaidTopDummyServer.Action(param
				, (x) =>
				{
					// The typed raid top goes to the caller, then its JSON form goes to listeners.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		/// <summary>
		/// レイドプロローグデータ取得
		/// </summary>
		public void GetRaidPrologue(GetRaidPrologueRequest param, System.Action<GetRaidPrologueResponse> success, global::RpcoderErrorHandler error)
		{
            // The prologue request is passed along with the caller's error handler unchanged.
            GetRaidPrologueDummyServer.Action(param
				, (x) =>
				{
					// An exception from the caller here stops the prologue response from being
					// raised.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		/// <summary>
		/// レイド開始
		/// </summary>
		public void StartRaidQuest(StartRaidQuestRequest param, System.Action<StartRaidQuestResponse> success, global::RpcoderErrorHandler error)
		{
            // Starting a raid is faked by StartRaidQuestDummyServer; this class keeps no record of
            // which raids are running.
            StartRaidQuestDummyServer.Action(param
				, (x) =>
				{
					// Listeners learn of the raid start only through the parsed JSON copy raised
					// after the caller runs.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		/// <summary>
		/// レイドクリア
		/// </summary>
		public void ClearRaidQuest(ClearRaidQuestRequest param, System.Action<ClearRaidQuestResponse> success, global::RpcoderErrorHandler error)
		{
            // The clear request is forwarded as-is. The class does not check that StartRaidQuest
            // was called first, so any ordering rule belongs to the dummy servers.
            ClearRaidQuestDummyServer.Action(param
				, (x) =>
				{
					// The clear result reaches the caller before it reaches listeners.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		/// <summary>
		/// レイドお助け
		/// </summary>
		public void SendHelpForRaid(SendHelpForRaidRequest param, System.Action<SendHelpForRaidResponse> success, global::RpcoderErrorHandler error)
		{
            // The help request goes to its own dummy endpoint, and errors bypass the wrapper.
            SendHelpForRaidDummyServer.Action(param
				, (x) =>
				{
					// As with the other raid calls, the typed response goes out first and the
					// JsonData copy second.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		/// <summary>
		/// レイド結果更新
		/// </summary>
		public void UpdateRaidResult(UpdateRaidResultRequest param, System.Action<UpdateRaidResultResponse> success, global::RpcoderErrorHandler error)
		{
            // The result update is forwarded without modification to UpdateRaidResultDummyServer.
            UpdateRaidResultDummyServer.Action(param
				, (x) =>
				{
					// The JsonData handed to RaiseResponded is parsed from ToJson, so changing it
					// does not alter the caller's object.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		#endregion

		#region ショップ

		/// <summary>
		/// TP回復アイテム取得
		/// </summary>
		public void RestTp(RestTpRequest param, System.Action<RestTpResponse> success, global::RpcoderErrorHandler error)
		{
            // The TP recovery request is answered by RestTpDummyServer; no balance is tracked in
            // this class.
            RestTpDummyServer.Action(param
				, (x) =>
				{
					// The caller gets the typed result and listeners get it parsed from JSON.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		#endregion

		#region ムソウ

		/// <summary>
		/// ムソウトップ取得
		/// </summary>
		public void GetMusouTop(GetMusouTopRequest param, System.Action<GetMusouTopResponse> success, global::RpcoderErrorHandler error)
		{
            // Musou top data comes from its dedicated dummy endpoint.
            GetMusouTopDummyServer.Action(param
				, (x) =>
				{
					// The response is raised only after success returns without throwing.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		/// <summary>
		/// ムソウ開始
		/// </summary>
		public void StartMusouQuest(StartMusouQuestRequest param, System.Action<StartMusouQuestResponse> success, global::RpcoderErrorHandler error)
		{
            // Starting a musou quest is faked by StartMusouQuestDummyServer; the request is not
            // altered.
            StartMusouQuestDummyServer.Action(param
				, (x) =>
				{
					// Caller first, listeners second, the same order as the raid start.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		/// <summary>
		/// ムソウクリア
		/// </summary>
		public void ClearMusouQuest(ClearMusouQuestRequest param, System.Action<ClearMusouQuestResponse> success, global::RpcoderErrorHandler error)
		{
            // The clear is forwarded as-is; any pairing with StartMusouQuest is left to the dummy
            // servers.
            ClearMusouQuestDummyServer.Action(param
				, (x) =>
				{
					// Listeners receive the clear response as JsonData after the caller's handler.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		#endregion

		#region カード

		/// <summary>
		/// BP回復
		/// </summary>
		public void RestBp(RestBpRequest param, System.Action<RestBpResponse> success, global::RpcoderErrorHandler error)
		{
            // The BP recovery request goes to RestBpDummyServer with the error handler passed
            // through.
            RestBpDummyServer.Action(param
				, (x) =>
				{
					// A null or throwing success here skips the response event for this BP
					// recovery.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		#endregion

		#region クエスト

		//クエストのサポーターのカードを1件取得
		/// <summary>
		/// クエスト取得
		/// </summary>
		public void GetCardQuest(GetCardQuestRequest param, System.Action<GetCardQuestResponse> success, global::RpcoderErrorHandler error)
		{
            // The single-card request is answered by GetCardQuestDummyServer.
            GetCardQuestDummyServer.Action(param
				, (x) =>
				{
					// The typed card response goes to the caller, then its JSON copy goes to
					// listeners.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}
		// クエストのサポーターのカードをリストで取得
		/// <summary>
		/// クエスト一覧取得
		/// </summary>
		public void GetCardQuestList(GetCardQuestListRequest param, System.Action<GetCardQuestListResponse> success, global::RpcoderErrorHandler error)
		{
            // The list variant uses a separate dummy endpoint from GetCardQuest.
            GetCardQuestListDummyServer.Action(param
				, (x) =>
				{
					// Listeners receive the whole list as one JsonData value.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		#endregion

		#region フレンド

		/// <summary>
		/// フレンド申請
		/// </summary>
		public void SendFlag(SendFlagRequest param, System.Action<SendFlagResponse> success, global::RpcoderErrorHandler error)
		{
            // SendFlagRequest is forwarded unchanged to SendFlagDummyServer.
            SendFlagDummyServer.Action(param
				, (x) =>
				{
					// The response is raised after the caller has processed the typed result.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		#endregion

		#region エンブレム

		/// <summary>
		/// プレイヤー エンブレム取得
		/// </summary>
		public void GetUserEmblemList(GetUserEmblemListRequest param, System.Action<GetUserEmblemListResponse> success, global::RpcoderErrorHandler error)
		{
            // The player's own emblem list is served by its dummy endpoint.
            GetUserEmblemListDummyServer.Action(param
				, (x) =>
				{
					// Caller first and listeners second, the order shared by all the emblem calls
					// below.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		/// <summary>
		/// 他プレイヤーのエンブレム取得
		/// </summary>
		public void GetOtherUserEmblemList(GetOtherUserEmblemListRequest param, System.Action<GetOtherUserEmblemListResponse> success, global::RpcoderErrorHandler error)
		{
            // Emblems of other players come from a separate dummy endpoint; whose emblems are
            // returned depends only on param and that server.
            GetOtherUserEmblemListDummyServer.Action(param
				, (x) =>
				{
					// Listeners see the other player's emblems only in JsonData form.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		/// <summary>
		/// エンブレムを変更
		/// </summary>
		public void SetUserEmblem(SetUserEmblemRequest param, System.Action<SetUserEmblemResponse> success, global::RpcoderErrorHandler error)
		{
            // The emblem change is forwarded as-is; this class keeps no current-emblem state.
            SetUserEmblemDummyServer.Action(param
				, (x) =>
				{
					// A throwing caller handler prevents listeners from learning about the change.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		/// <summary>
		/// プレイヤー エンブレム解放演出
		/// </summary>
		public void UpdateNewUserEmblem(UpdateNewUserEmblemRequest param, System.Action<UpdateNewUserEmblemResponse> success, global::RpcoderErrorHandler error)
		{
            // The request marking new emblems is handed over unchanged.
            UpdateNewUserEmblemDummyServer.Action(param
				, (x) =>
				{
					// The typed result goes to the caller, then the parsed JSON copy is raised.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		/// <summary>
		/// クラン エンブレム取得
		/// </summary>
		public void GetClanEmblemList(GetClanEmblemListRequest param, System.Action<GetClanEmblemListResponse> success, global::RpcoderErrorHandler error)
		{
            // Clan emblem lookups use their own dummy endpoint, separate from the player ones.
            GetClanEmblemListDummyServer.Action(param
				, (x) =>
				{
					// Listeners receive the clan emblem list as JsonData.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		/// <summary>
		/// 他クランのエンブレム取得
		/// </summary>
		public void GetOtherClanEmblemList(GetOtherClanEmblemListRequest param, System.Action<GetOtherClanEmblemListResponse> success, global::RpcoderErrorHandler error)
		{
            // Other clans' emblems come from GetOtherClanEmblemListDummyServer.
            GetOtherClanEmblemListDummyServer.Action(param
				, (x) =>
				{
					// This response is raised after the caller's handler returns.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		/// <summary>
		/// クランエンブレムを変更
		/// </summary>
		public void SetClanEmblem(SetClanEmblemRequest param, System.Action<SetClanEmblemResponse> success, global::RpcoderErrorHandler error)
		{
            // The clan emblem change is forwarded unchanged, with no clan state kept in this
            // class.
            SetClanEmblemDummyServer.Action(param
				, (x) =>
				{
					// Caller first, then listeners through RaiseResponded.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		/// <summary>
		/// クラン エンブレム解放演出
		/// </summary>
		public void UpdateNewClanEmblem(UpdateNewClanEmblemRequest param, System.Action<UpdateNewClanEmblemResponse> success, global::RpcoderErrorHandler error)
		{
            // The request marking new clan emblems goes to its dummy endpoint as-is.
            UpdateNewClanEmblemDummyServer.Action(param
				, (x) =>
				{
					// Failures skip this lambda, so only successful updates are raised.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		#endregion

		#region デバイストークン

		/// <summary>
		/// FCM
		/// </summary>
		public void SetNotification(SetNotificationRequest param, System.Action<SetNotificationResponse> success, global::RpcoderErrorHandler error)
		{
            // The notification settings request is answered locally, so no real registration
            // happens through this path.
            SetNotificationDummyServer.Action(param
				, (x) =>
				{
					// Listeners receive the settings response as parsed JsonData.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		/// <summary>
		/// Device Tokenの登録(iOS)
		/// </summary>
		public void RegistPushDevice(RegistPushDeviceRequest param, System.Action<RegistPushDeviceResponse> success, global::RpcoderErrorHandler error)
		{
            // The device registration is faked by RegistPushDeviceDummyServer, and param is passed
            // through untouched.
            RegistPushDeviceDummyServer.Action(param
				, (x) =>
				{
					// The typed response goes out first and the JSON copy second.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		#endregion

		#region デバッグ

		/// <summary>
		/// テストデータ作成
		/// </summary>
		public void AddTestData(AddTestDataRequest param, System.Action<AddTestDataResponse> success, global::RpcoderErrorHandler error)
		{
            // Test data creation is handled entirely by the dummy endpoint.
            AddTestDataDummyServer.Action(param
				, (x) =>
				{
					// Even debug responses are raised to listeners, just like gameplay ones.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		/// <summary>
		/// テストデータ作成　バッジ件数用
		/// </summary>
		public void AddTestBadgeData(AddTestBadgeDataRequest param, System.Action<AddTestBadgeDataResponse> success, global::RpcoderErrorHandler error)
		{
            // The badge test data request goes to its own dummy endpoint.
            AddTestBadgeDataDummyServer.Action(param
				, (x) =>
				{
					// A throwing success here skips the raise for this debug call.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		/// <summary>
		/// デバッグデータ取得
		/// </summary>
		public void GetDebugData(GetDebugDataRequest param, System.Action<GetDebugDataResponse> success, global::RpcoderErrorHandler error)
		{
            // Debug data is read from GetDebugDataDummyServer.
            GetDebugDataDummyServer.Action(param
				, (x) =>
				{
					// Listeners get the debug data as JsonData after the caller.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		/// <summary>
		/// デバッグデータ書き換え
		/// </summary>
		public void EditDebugData(EditDebugDataRequest param, System.Action<EditDebugDataResponse> success, global::RpcoderErrorHandler error)
		{
            // The edit request is forwarded unchanged; what gets rewritten is decided by the dummy
            // server.
            EditDebugDataDummyServer.Action(param
				, (x) =>
				{
					// The edited result reaches the caller first, then listeners.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		/// <summary>
		/// ダミーアカウント作成
		/// </summary>
		public void CreateDummyUser(CreateDummyUserRequest param, System.Action<CreateDummyUserResponse> success, global::RpcoderErrorHandler error)
		{
            // Dummy account creation is handled by CreateDummyUserDummyServer.
            CreateDummyUserDummyServer.Action(param
				, (x) =>
				{
					// Listeners receive the new account response in JSON form.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}
		#endregion

		// 購入アイテムリスト取得
		public void GetPaymentItemList(GetPaymentItemListRequest param, System.Action<GetPaymentItemListResponse> success, RpcoderErrorHandler error)
		{
            // The payment item list comes from its dummy endpoint, not a store.
            GetPaymentItemListDummyServer.Action(param
				, (x) =>
				{
					// Caller first, then the parsed JSON goes to RaiseResponded.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		// 購入処理
		public void PaymentIOS(PaymentIOSRequest param, System.Action<PaymentIOSResponse> success, RpcoderErrorHandler error)
		{
            // The iOS purchase request is answered by PaymentIOSDummyServer, so no real purchase
            // goes through this method.
            PaymentIOSDummyServer.Action(param, (x) =>
            {
                // Listeners see the purchase result only after the caller's handler returns
                // normally.
                success(x);
                ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
            },
            error);
		}

		/// <summary>
		/// Android counterpart of PaymentIOS, with identical forwarding to its own dummy endpoint.
		/// </summary>
		public void PaymentAndroid(PaymentAndroidRequest param, System.Action<PaymentAndroidResponse> success, RpcoderErrorHandler error)
		{
            // The request goes to PaymentAndroidDummyServer unchanged, with error passed straight
            // through.
            PaymentAndroidDummyServer.Action(param, (x) =>
            {
                // The typed purchase result goes to the caller, then its JsonData copy goes to
                // listeners.
                success(x);
                ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
            },
            error);
		}

        // スクラッチガチャ用 一覧取得
        public void GetScratchList(GetScratchListRequest param, System.Action<GetScratchListResponse> success, RpcoderErrorHandler error)
        {
            // The scratch list comes from GetScratchListDummyServer.
            GetScratchListDummyServer.Action(param, (x) =>
            {
                // Listeners receive the list as JsonData after the caller.
                success(x);
                ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
            },
            error);
        }

        // スクラッチガチャ用 リセット
        public void ResetScratch(ResetScratchRequest param, System.Action<ResetScratchResponse> success, RpcoderErrorHandler error)
        {
            // The reset is forwarded as-is; this class keeps no scratch state to clear.
            ResetScratchDummyServer.Action(param, (x) =>
            {
                // A reset failure never reaches this lambda, so nothing is raised for it.
                success(x);
                ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
            },
            error);
        }

        // スクラッチガチャ用 削った場所をセット
        public void SetScratchedPos(SetScratchedPosRequest param, System.Action<SetScratchedPosResponse> success, RpcoderErrorHandler error)
        {
            // The scratched position in param reaches the dummy server without any range check
            // here.
            SetScratchedPosDummyServer.Action(param, (x) =>
            {
                // Caller first, then listeners.
                success(x);
                ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
            },
            error);
        }

        // ステップアップガチャ取得
        public void GetStepUp(GetStepUpRequest param, System.Action<GetStepUpResponse> success, RpcoderErrorHandler error)
        {
            // Step-up gacha data is served by its dummy endpoint.
            GetStepUpDummyServer.Action(param, (x) =>
            {
                // The response is raised as parsed JSON after success.
                success(x);
                ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
            },
            error);
        }

        // フレンド上限を購入
        public void BuyFriendMax(BuyFriendMaxRequest param, System.Action<BuyFriendMaxResponse> success, RpcoderErrorHandler error)
        {
            // The friend limit purchase is faked by BuyFriendMaxDummyServer.
            BuyFriendMaxDummyServer.Action(param, (x) =>
            {
                // Listeners learn of the new limit only through the raised JsonData.
                success(x);
                ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
            },
            error);
        }

		// バッジ上限を購入
        public void BuyBadgeMax(BuyBadgeMaxRequest param, System.Action<BuyBadgeMaxResponse> success, RpcoderErrorHandler error)
        {
            // The badge limit purchase goes to its own dummy endpoint, in the same way as
            // BuyFriendMax.
            BuyBadgeMaxDummyServer.Action(param, (x) =>
            {
                // The caller's handler runs before the response event.
                success(x);
                ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
            },
            error);
        }
		
		/// <summary>
        /// ミッション達成判定 
        /// </summary>
        public void GetMission(GetMissionRequest param, System.Action<GetMissionResponse> success, global::RpcoderErrorHandler error)
		{
            // Mission results are decided by GetMissionDummyServer alone.
            GetMissionDummyServer.Action(param, (x) =>
            {
				// The mission response is raised to listeners after the caller handles it.
				success(x);
				((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
            },
			error);
		}

		/// <summary>
        /// 当月順位取得 
        /// </summary>
        public void GetGvgMonthRanking(GetGvgMonthRankingRequest param, System.Action<GetGvgMonthRankingResponse> success, global::RpcoderErrorHandler error)
		{
            // Monthly ranking data comes from its dummy endpoint.
            GetGvgMonthRankingDummyServer.Action(param, (x) =>
            {
				// Listeners receive the ranking as JsonData.
				success(x);
				((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
            },
			error);
		}

		/// <summary>
        /// 過去順位取得 
        /// </summary>
        public void GetGvgRankingHistory(GetGvgRankingHistoryRequest param, System.Action<GetGvgRankingHistoryResponse> success, global::RpcoderErrorHandler error)
		{
            // The ranking history uses a separate dummy endpoint from the monthly ranking.
            GetGvgRankingHistoryDummyServer.Action(param, (x) =>
            {
				// Caller first, then the JSON copy is raised.
				success(x);
				((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
            },
			error);
		}

        /// <summary>
        /// お知らせ対象既読APIの通信処理
        /// </summary>
        public void ReadNews(ReadNewsRequest param, System.Action<ReadNewsResponse> success, global::RpcoderErrorHandler error)
		{
            // Marking news as read is answered by ReadNewsDummyServer; this class stores no read
            // flags.
            ReadNewsDummyServer.Action(param, (x) =>
            {
				// Listeners are told of the read only after success returns without throwing.
				success(x);
				((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
            }, error);
		}

		/// <summary>
		/// 購入リストRakutenを取得・更新するAPIの通信処理
		/// </summary>
		public void GetPaymentItemListRakuten(GetPaymentItemListRakutenRequest param, System.Action<GetPaymentItemListRakutenResponse> success, RpcoderErrorHandler error)
		{
            // The Rakuten item list is fetched from its own dummy endpoint, separate from
            // GetPaymentItemList.
            GetPaymentItemListRakutenDummyServer.Action(param
				, (x) =>
				{
					// The typed list goes to the caller, then the parsed JSON goes to listeners.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

        /// <summary>
		/// 購入Rakutenを実行するAPIの通信処理
		/// </summary>
		public void PaymentAndroidRakuten(PaymentAndroidRakutenRequest param, System.Action<PaymentAndroidRakutenResponse> success, RpcoderErrorHandler error)
		{
            // The Rakuten purchase is faked by PaymentAndroidRakutenDummyServer.
            PaymentAndroidRakutenDummyServer.Action(param
				, (x) =>
				{
					// As with the other payment calls, failures bypass RaiseResponded.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

		/// <summary>
        /// スペシャルカード一覧取得
        /// </summary>
        public void GetSpCardList(GetSpCardListRequest param, System.Action<GetSpCardListResponse> success, global::RpcoderErrorHandler error)
		{
            // Special card data comes from GetSpCardListDummyServer.
            GetSpCardListDummyServer.Action(param, (x) =>
            {
				// Listeners receive the card list as JsonData after the caller.
				success(x);
				((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
            },
			error);
		}

        /// <summary>
        /// スペシャルサポーター一覧取得
        /// </summary>
        public void GetSpSupporterList(GetSpSupporterListRequest param, System.Action<GetSpSupporterListResponse> success, global::RpcoderErrorHandler error)
		{
            // The special supporter list uses its own dummy endpoint.
            GetSpSupporterListDummyServer.Action(param, (x) =>
            {
				// Caller first, then the raised JSON copy.
				success(x);
				((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
            },
			error);
		}

        /// <summary>
        /// イベントクエスト一部挑戦可能数取得
        /// </summary>
        public void GetEventRoundOneTop(GetEventRoundOneTopRequest param, System.Action<GetEventRoundOneTopResponse> success, global::RpcoderErrorHandler error)
		{
            // Event round data comes from GetEventRoundOneTopDummyServer.
            GetEventRoundOneTopDummyServer.Action(param, (x) =>
            {
				// A null success throws here and the response is not raised.
				success(x);
				((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
            },
			error);
        } 
		
        /// <summary>
        /// アンドロイド達成済リストの通信処理
        /// </summary>
        public void GetAndroidAchievedList(GetAndroidAchievedListRequest param, System.Action<GetAndroidAchievedListResponse> success, RpcoderErrorHandler error)
		{
            // The Android achieved list comes from a dummy endpoint separate from the iOS one.
            GetAndroidAchievedListDummyServer.Action(param
				, (x) =>
				{
					// Listeners receive the list as parsed JsonData.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

        /// <summary>
        /// IOS達成済リストの通信処理
        /// </summary>
        public void GetIosAchievedList(GetIosAchievedListRequest param, System.Action<GetIosAchievedListResponse> success, RpcoderErrorHandler error)
		{
            // The iOS achieved list is forwarded in the same way as the Android one.
            GetIosAchievedListDummyServer.Action(param
				, (x) =>
				{
					// The typed list goes to the caller, then to listeners in JSON form.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

        /// <summary>
        /// コラボイベントトップ取得
        /// </summary>
        public void GetEventCollaboTop(GetEventCollaboTopRequest param, System.Action<GetEventCollaboTopResponse> success, global::RpcoderErrorHandler error)
		{
            // Collaboration event data is served by GetEventCollaboTopDummyServer.
            GetEventCollaboTopDummyServer.Action(param, (x) =>
            {
				// The response is raised after the caller's handler returns.
				success(x);
				((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
            },
			error);
		}

		/// <summary>
		/// DeviceToken確認APIの通信処理
		/// </summary>
		public void CheckDeviceToken(CheckDeviceTokenRequest param, System.Action<CheckDeviceTokenResponse> success, RpcoderErrorHandler error)
		{
            // The token check is answered locally by CheckDeviceTokenDummyServer.
            CheckDeviceTokenDummyServer.Action(param
				, (x) =>
				{
					// Listeners get the check result as JsonData.
					success(x);
					((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
				}
				, error);
		}

        /// <summary>
        /// 配信メッセージ 全件削除
        /// </summary>
        public void DeleteMessageAll(DeleteMessageAllRequest param, System.Action<DeleteMessageAllResponse> success, global::RpcoderErrorHandler error)
		{
            // Deleting all messages is faked by the dummy endpoint; this class holds no messages.
            DeleteMessageAllDummyServer.Action(param, (x) =>
            {
				// The deletion response reaches the caller first, then listeners.
				success(x);
				((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
            },
			error);
		}

        /// <summary>
        /// 配信メッセージ ステータス更新
        /// </summary>
        public void SetMessageStatus(SetMessageStatusRequest param, System.Action<SetMessageStatusResponse> success, global::RpcoderErrorHandler error)
		{
            // The status update in param is forwarded unchanged to SetMessageStatusDummyServer.
            SetMessageStatusDummyServer.Action(param, (x) =>
            {
				// As in every method here, the caller's success runs first and the JSON copy is
				// raised afterwards.
				success(x);
				((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
            },
			error);
		}
	}
}
