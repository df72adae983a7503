/*
 * Builds the client side of the server calls for user profile, gacha, friends, messages, presents
 * and cards, as one method per call, most with a shorter overload. Each full overload asks
 * requestCreator for a request object by server method name and fills its fields from the
 * arguments. It then clears the shared connector, adds the request, and registers a typed response
 * handler under the same name that forwards to success. Some calls also set
 * connector.allowEmptyBody or this instance's maximumRetryCount. None of these methods yields, so
 * all this setup runs as soon as the method is called, and DoRequest's enumerator is then
 * returned.
 */
namespace CalreTo.SummonRoad
{
	using UnityEngine;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Security.Cryptography.X509Certificates;

	/*
		Connecter クラスには、実際の RPC 通信時に呼ばれるメソッドがすべて記載されています。
		引数の並びは API リファレンスに記載されているものを踏襲しています。
		実行すると、successハンドラ内のresponseに通信で得られたデータが含まれた状態で呼ばれます。

		リクエスト、レスポンスクラスの設定はRPC/Server/以下にあります。
	*/
	public partial class Connecter : ConnecterInterface, IResponseRaiser
	{
		/// <summary>
		///	ユーザ情報を初期登録する 初回ログイン時にバックグラウンドで呼ばれます。
		/// </summary>
		/// <param name="name">ユーザネーム</param>
		/// <returns></returns>
		public IEnumerator SetUserName(string name, Action<SetUserNameResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// Unlike the other calls here, SetUserName has no short overload, so every caller
			// supplies error. The string given to requestCreator.Create picks the request object,
			// and the same string keys the response handler in the next statement. Every method in
			// this file keeps the two strings identical, and a new method must do the same.
			SetUserNameRequestValue request = requestCreator.Create("setUserName");
			// name is copied onto the request as given; no trimming, length or null check happens
			// here.
			request.name = name;

			// The chain starts with ClearData, so whatever an earlier call left on the shared
			// connector is cleared before this request and its handler are added. The handler
			// wraps success in a lambda that forwards the typed response. success is read only
			// when that lambda runs, so a null success throws a NullReferenceException at that
			// point rather than here.
			connector.ClearData().AddRequest(request).AddResponse<SetUserNameResponse>("setUserName", (response) => success(response));

			// DoRequest is called at once and its enumerator is returned unchanged. The error,
			// cancellation and progress callbacks reach only DoRequest, never the response
			// handler.
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}

		/// <summary>
		///	ユーザ情報を変更する
		/// </summary>
		/// <param name="profile">プロフィール</param>
		/// <returns></returns>
		public IEnumerator SetUserProfile(string profile, Action<SetUserProfileResponse> success)
		{
			// The short form passes null for error, throwIfCancelRequested and reportProgress.
			// Every short overload below follows this pattern, so callers that need error
			// handling, cancellation or progress must call the full overload.
			return SetUserProfile(profile, success, null, null, null);
		}
		
		public IEnumerator SetUserProfile(string profile, Action<SetUserProfileResponse> success,
		                                  RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			SetUserProfileRequestValue request = requestCreator.Create("setUserProfile");
			// profile is set unchanged. Like most calls here, this one leaves allowEmptyBody and
			// maximumRetryCount as they are.
			request.profile = profile;
			
			connector.ClearData().AddRequest(request).AddResponse<SetUserProfileResponse>("setUserProfile", (response) => success(response));
			
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
		/// <summary>
		///	ユーザのリーダーを変更する
		/// </summary>
		/// <param name="leaderUserCardId">リーダーカードのユーザカードID</param>
		/// <returns></returns>
		public IEnumerator SetLeaderUserCardId(long leaderUserCardId, Action<SetLeaderUserCardIdResponse> success)
		{
			// leaderUserCardId is a long user card id, unlike the int master card id taken by
			// SetLeaderUserCardIdEx.
			return SetLeaderUserCardId(leaderUserCardId, success, null, null, null);
		}
		
		public IEnumerator SetLeaderUserCardId(long leaderUserCardId, Action<SetLeaderUserCardIdResponse> success,
		                                       RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			SetLeaderUserCardIdRequestValue request = requestCreator.Create("setLeaderUserCardId");
			request.leaderUserCardId = leaderUserCardId;
			connector.ClearData().AddRequest(request).AddResponse<SetLeaderUserCardIdResponse>("setLeaderUserCardId", (response) => success(response));
			// Of the methods here, only this one and the Ex leader, icon and support setters set
			// connector.allowEmptyBody to true. Each does so after the ClearData chain and before
			// DoRequest; the other calls do not touch it.
			connector.allowEmptyBody = true;
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}

		/// <summary>
		///	ユーザのリーダーを変更する
		/// </summary>
		/// <param name="leaderCardId">リーダーカードのID</param>
		/// <returns></returns>
		public IEnumerator SetLeaderUserCardIdEx(int leaderCardId, Action<SetLeaderUserCardIdExResponse> success)
		{
			// Short form: it takes an int card id and passes null for the three optional
			// callbacks.
			return SetLeaderUserCardIdEx(leaderCardId, success, null, null, null);
		}
		
		public IEnumerator SetLeaderUserCardIdEx(int leaderCardId, Action<SetLeaderUserCardIdExResponse> success,
		                                         RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			SetLeaderUserCardIdExRequestValue request = requestCreator.Create("setLeaderUserCardIdEx");
			// The Ex request field is a string, so the int is concatenated onto an empty string to
			// get its decimal text; for example, 1203 becomes "1203".
			request.leaderCardIdEx = "" + leaderCardId;
			connector.ClearData().AddRequest(request).AddResponse<SetLeaderUserCardIdExResponse>("setLeaderUserCardIdEx", (response) => success(response));
			// This uses the same allowEmptyBody setting as the non-Ex leader call, so both leader
			// variants leave the connector in the same state.
			connector.allowEmptyBody = true;
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
		/// <summary>
		///	ユーザの名刺に使用するカードのidを変更する
		/// </summary>
		/// <param name="iconCardId">名刺にするカードのマスタid</param>
		/// <returns></returns>
		public IEnumerator SetIconCardId(int iconCardId, Action<SetIconCardIdResponse> success)
		{
			return SetIconCardId(iconCardId, success, null, null, null);
		}
		
		public IEnumerator SetIconCardId(int iconCardId, Action<SetIconCardIdResponse> success,
		                                 RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			SetIconCardIdRequestValue request = requestCreator.Create("setIconCardId");
			// iconCardId goes onto the request as an int master id with no conversion, unlike the
			// string form used by SetLeaderUserCardIdEx.
			request.iconCardId = iconCardId;
			connector.ClearData().AddRequest(request).AddResponse<SetIconCardIdResponse>("setIconCardId", (response) => success(response));
			connector.allowEmptyBody = true;
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}

		/// <summary>
		///	フレンドリーダーを変更する
		/// </summary>
		/// <param name="supportUserCardId">フレンドリーダーのユーザカードID</param>
		/// <returns></returns>
		public IEnumerator SetSupportUserCardId(long supportUserCardId, Action<SetSupportUserCardIdResponse> success)
		{
			return SetSupportUserCardId(supportUserCardId, success, null, null, null);
		}
		
		public IEnumerator SetSupportUserCardId(long supportUserCardId, Action<SetSupportUserCardIdResponse> success,
		                                        RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			SetSupportUserCardIdRequestValue request = requestCreator.Create("setSupportUserCardId");
			// supportUserCardId is a long user card id, the same kind of id that
			// SetLeaderUserCardId takes.
			request.supportUserCardId = supportUserCardId;
			connector.ClearData().AddRequest(request).AddResponse<SetSupportUserCardIdResponse>("setSupportUserCardId", (response) => success(response));
			connector.allowEmptyBody = true;
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}

		/// <summary>
		///	ガチャ一覧を取得する
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetGachaListEx(Action<GetGachaListExResponse> success)
		{
			// Short form with null callbacks. It still gets the raised retry count, because the
			// full overload sets it.
			return GetGachaListEx(success, null, null, null);
		}
		
		public IEnumerator GetGachaListEx(Action<GetGachaListExResponse> success,
		                                  RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// The request has no fields to fill. It is created only so it can be added to the
			// connector under its name.
			GetGachaListExRequestValue request = requestCreator.Create("getGachaListEx");

			connector.ClearData().AddRequest(request).AddResponse<GetGachaListExResponse>("getGachaListEx", (response) => success(response));
			
			// maximumRetryCount is a field of this class rather than of connector, and DoRequest
			// takes no retry argument, so the value set here is what this instance holds when
			// DoRequest is called. It is set to 2 here and in RunGachaEx, ReceivePresentMulti,
			// CompositionCard and CompositionCardEx. The other methods in this file leave whatever
			// value it already has.
			maximumRetryCount = 2;
			
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
		/// <summary>
		///	ガチャ名簿を取得する
		/// </summary>
		/// <param name="gachaId">ガチャマスタデータ内のid</param>
		/// <returns></returns>
		public IEnumerator GetGachaLineup(int gachaId, Action<GetGachaLineupResponse> success)
		{
			return GetGachaLineup(gachaId, success, null, null, null);
		}
		
		public IEnumerator GetGachaLineup(int gachaId, Action<GetGachaLineupResponse> success,
		                                  RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			GetGachaLineupRequestValue request = requestCreator.Create("getGachaLineup");
			// gachaId is the master id, and the lineup request carries nothing else.
			request.gachaId = gachaId;

			connector.ClearData().AddRequest(request).AddResponse<GetGachaLineupResponse>("getGachaLineup", (response) => success(response));
			
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}

		/// <summary>
		///	おすすめガチャ一覧を取得する
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetGachaRecommendList(Action<GetGachaRecommendListResponse> success)
		{
			return GetGachaRecommendList(success, null, null, null);
		}
		
		public IEnumerator GetGachaRecommendList(Action<GetGachaRecommendListResponse> success,
		                                         RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// Like GetGachaListEx, this sends an empty request, but it does not set
			// maximumRetryCount.
			GetGachaRecommendListRequestValue request = requestCreator.Create("getGachaRecommendList");

			connector.ClearData().AddRequest(request).AddResponse<GetGachaRecommendListResponse>("getGachaRecommendList", (response) => success(response));
			
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}

		/// <summary>
		///	ガチャを実行する
		/// </summary>
		/// <param name="gachaId">ガチャマスタデータ内のid</param>
		/// <param name="amount">実行回数</param>
		/// <returns></returns>
		public IEnumerator RunGacha(int gachaId, int amount, Action<RunGachaResponse> success)
		{
			return RunGacha(gachaId, amount, success, null, null, null);
		}
		
		public IEnumerator RunGacha(int gachaId, int amount, Action<RunGachaResponse> success,
		                            RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			RunGachaRequestValue request = requestCreator.Create("runGacha");
			// gachaId and amount are sent as given. amount is not checked here, so zero or
			// negative values reach the request unchanged.
			request.gachaId = gachaId;
			request.amount = amount;

			connector.ClearData().AddRequest(request).AddResponse<RunGachaResponse>("runGacha", (response) => success(response));
	
			// Unlike RunGachaEx, which takes the same arguments, this path does not set
			// maximumRetryCount before DoRequest.
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
		/// <summary>
		///	ガチャを実行する
		/// </summary>
		/// <param name="gachaId">ガチャマスタデータ内のid</param>
		/// <param name="amount">実行回数</param>
		/// <returns></returns>
		public IEnumerator RunGachaEx(int gachaId, int amount, Action<RunGachaExResponse> success)
		{
			return RunGachaEx(gachaId, amount, success, null, null, null);
		}
		
		public IEnumerator RunGachaEx(int gachaId, int amount, Action<RunGachaExResponse> success,
		                              RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			RunGachaExRequestValue request = requestCreator.Create("runGachaEx");
			request.gachaId = gachaId;
			request.amount = amount;
			
			connector.ClearData().AddRequest(request).AddResponse<RunGachaExResponse>("runGachaEx", (response) => success(response));
			
			// With this retry count of 2, the two gacha run variants differ on the connector only
			// in the method name and in this setting.
			maximumRetryCount = 2;
			
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
		/// <summary>
		///	ガチャアイテムを使用する
		/// </summary>
		/// <param name="itemId">アイテムマスタデータ内のid</param>
		/// <param name="amount">実行回数</param>
		/// <returns></returns>
		public IEnumerator RunItemGacha(int itemId, int amount, Action<RunItemGachaResponse> success)
		{
			return RunItemGacha(itemId, amount, success, null, null, null);
		}
		
		public IEnumerator RunItemGacha(int itemId, int amount, Action<RunItemGachaResponse> success,
		                                RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			RunItemGachaRequestValue request = requestCreator.Create("runItemGacha");
			// The id here names an item master entry, not a gacha. amount is passed through
			// unchanged, as in RunGacha.
			request.itemId = itemId;
			request.amount = amount;

			connector.ClearData().AddRequest(request).AddResponse<RunItemGachaResponse>("runItemGacha", (response) => success(response));
			
			// No retry count is set, so this instance's current maximumRetryCount applies.
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
		/// <summary>
		///	フレンド一覧を取得する
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetFriendList(Action<GetFriendListResponse> success)
		{
			return GetFriendList(success, null, null, null);
		}
		
		public IEnumerator GetFriendList(Action<GetFriendListResponse> success,
		                                 RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// The request is empty; the friend list comes back only through GetFriendListResponse
			// in the success handler.
			GetFriendListRequestValue request = requestCreator.Create("getFriendList");

			connector.ClearData().AddRequest(request).AddResponse<GetFriendListResponse>("getFriendList", (response) => success(response));
			
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
		/// <summary>
		///	フレンド状態を解除する
		/// </summary>
		/// <param name="targetId">解除したいユーザのid</param>
		/// <returns></returns>
		public IEnumerator FriendDelete(string targetId, Action<FriendDeleteResponse> success)
		{
			return FriendDelete(targetId, success, null, null, null);
		}
		
		public IEnumerator FriendDelete(string targetId, Action<FriendDeleteResponse> success,
		                                RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			FriendDeleteRequestValue request = requestCreator.Create("friendDelete");
			// targetId is a user id string and is sent unchanged.
			request.targetId = targetId;

			connector.ClearData().AddRequest(request).AddResponse<FriendDeleteResponse>("friendDelete", (response) => success(response));
			
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
		/// <summary>
		///	フレンドを検索する
		/// </summary>
		/// <param name="dispId">検索したい相手の表示用id</param>
		/// <returns></returns>
		public IEnumerator FriendSearch(string dispId, Action<FriendSearchResponse> success)
		{
			return FriendSearch(dispId, success, null, null, null);
		}
		
		public IEnumerator FriendSearch(string dispId, Action<FriendSearchResponse> success,
		                                RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			FriendSearchRequestValue request = requestCreator.Create("friendSearch");
			// dispId is the display id. It is a different value from the user id that FriendDelete
			// and AnswerFriendRequest take.
			request.dispId = dispId;

			connector.ClearData().AddRequest(request).AddResponse<FriendSearchResponse>("friendSearch", (response) => success(response));
			
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
		/// <summary>
		///	フレンド状態を申請する
		/// </summary>
		/// <param name="toUserIds">申請したユーザのリスト</param>
		/// <returns></returns>
		public IEnumerator FriendRequest(IEnumerable<String> toUserIds, Action<FriendRequestResponse> success)
		{
			return FriendRequest(toUserIds, success, null, null, null);
		}
		
		public IEnumerator FriendRequest(IEnumerable<String> toUserIds, Action<FriendRequestResponse> success,
		                                 RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			FriendRequestRequestValue request = requestCreator.Create("friendRequest");
			// The ids are copied into a new List when the method runs, so later changes to the
			// caller's sequence do not reach the request. Order and duplicates are kept, and an
			// empty sequence gives an empty list. A null sequence makes the List constructor throw
			// ArgumentNullException before the connector is touched.
			request.toUserIds = new List<String>(toUserIds);
			connector.ClearData().AddRequest(request).AddResponse<FriendRequestResponse>("friendRequest", (response) => success(response));

			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
		/// <summary>
		///	フレンド申請リストを取得する
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetFriendRequest(Action<GetFriendRequestResponse> success)
		{
			return GetFriendRequest(success, null, null, null);
		}
		
		public IEnumerator GetFriendRequest(Action<GetFriendRequestResponse> success,
		                                    RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			GetFriendRequestRequestValue request = requestCreator.Create("getFriendRequest");

			connector.ClearData().AddRequest(request).AddResponse<GetFriendRequestResponse>("getFriendRequest", (response) => success(response));
			
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
		/// <summary>
		///	フレンド承認リストを取得する
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetFriendTargetRequest(Action<GetFriendTargetRequestResponse> success)
		{
			return GetFriendTargetRequest(success, null, null, null);
		}
		
		public IEnumerator GetFriendTargetRequest(Action<GetFriendTargetRequestResponse> success,
		                                          RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			GetFriendTargetRequestRequestValue request = requestCreator.Create("getFriendTargetRequest");

			connector.ClearData().AddRequest(request).AddResponse<GetFriendTargetRequestResponse>("getFriendTargetRequest", (response) => success(response));
			
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
		/// <summary>
		///	フレンド申請を承認／拒否する
		/// </summary>
		/// <param name="targetId">申請したユーザのユーザid</param>
		/// <param name="answer">申請を承認する場合はtrue</param>
		/// <returns></returns>
		public IEnumerator AnswerFriendRequest(string targetId, bool answer, Action<AnswerFriendRequestResponse> success)
		{
			return AnswerFriendRequest(targetId, answer, success, null, null, null);
		}
		
		public IEnumerator AnswerFriendRequest(string targetId, bool answer, Action<AnswerFriendRequestResponse> success,
		                                       RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			AnswerFriendRequestRequestValue request = requestCreator.Create("answerFriendRequest");
			request.targetId = targetId;
			// The request field is an int, so the bool becomes 1 to approve and 0 to refuse; for
			// example, passing false sends answer 0.
			request.answer = answer ? 1 : 0;
			connector.ClearData().AddRequest(request).AddResponse<AnswerFriendRequestResponse>("answerFriendRequest", (response) => success(response));

			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
		/// <summary>
		///	フレンド申請を取り消す
		/// </summary>
		/// <param name="targetId">自分が申請したユーザのユーザid</param>
		/// <returns></returns>
		public IEnumerator CancelFriendTargetRequest(string targetId, Action<CancelFriendTargetRequestResponse> success)
		{
			return CancelFriendTargetRequest(targetId, success, null, null, null);
		}
		
		public IEnumerator CancelFriendTargetRequest(string targetId, Action<CancelFriendTargetRequestResponse> success,
		                                             RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			CancelFriendTargetRequestRequestValue request = requestCreator.Create("cancelFriendTargetRequest");
			// targetId is the user this user sent the request to, and it is sent unchanged.
			request.targetId = targetId;

			connector.ClearData().AddRequest(request).AddResponse<CancelFriendTargetRequestResponse>("cancelFriendTargetRequest", (response) => success(response));
			
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
		/// <summary>
		///	フレンドにメッセージを送信する
		/// </summary>
		/// <param name="targetIds">フレンドのユーザid一覧</param>
		/// <param name="message">送信するメッセージ（定型文)</param>
		/// <returns></returns>
		public IEnumerator SendMessage(IEnumerable<string> targetIds, string message, Action<SendMessageResponse> success)
		{
			return SendMessage(targetIds, message, success, null, null, null);
		}
		
		public IEnumerator SendMessage(IEnumerable<string> targetIds, string message, Action<SendMessageResponse> success,
		                               RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			SendMessageRequestValue request = requestCreator.Create("sendMessage");
			// targetIds is copied into a new List as in FriendRequest, so the same empty,
			// duplicate and null rules apply.
			request.targetIds = new List<string>(targetIds);
			// message is sent as given.
			request.message = message;
			connector.ClearData().AddRequest(request).AddResponse<SendMessageResponse>("sendMessage", (response) => success(response));

			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
		/// <summary>
		///	ギルドメンバー全員にメッセージを送信する
		/// </summary>
		/// <param name="message">送信するメッセージ（定型文)</param>
		/// <returns></returns>
		public IEnumerator SendMessageToGuildMember(string message, Action<SendMessageToGuildMemberResponse> success)
		{
			return SendMessageToGuildMember(message, success, null, null, null);
		}
		
		public IEnumerator SendMessageToGuildMember(string message, Action<SendMessageToGuildMemberResponse> success,
		                                            RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			SendMessageToGuildMemberRequestValue request = requestCreator.Create("sendMessageToGuildMember");
			// Only the message goes onto the request; unlike SendMessage, no recipient ids are
			// sent.
			request.message = message;
			connector.ClearData().AddRequest(request).AddResponse<SendMessageToGuildMemberResponse>("sendMessageToGuildMember", (response) => success(response));

			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}

		/// <summary>
		///	送信／受信したメッセージを取得する
		/// </summary>
		/// <param name="targetId">指定したユーザのuserId</param>
		/// <param name="pageNum">pageNum 1ページ15件</param>
		/// <param name="type">送信（send）か受信（resive）か</param>
		/// <returns></returns>
		public IEnumerator GetMessage(string targetId, int pageNum, string type, Action<GetMessageResponse> success)
		{
			return GetMessage(targetId, pageNum, type, success, null, null, null);
		}
		
		public IEnumerator GetMessage(string targetId, int pageNum, string type, Action<GetMessageResponse> success,
		                              RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			GetMessageRequestValue request = requestCreator.Create("getMessage");
			// All three values go onto the request unchanged. type is a plain string, so a value
			// other than the two listed is not rejected here.
			request.targetId = targetId;
			request.pageNum = pageNum;
			request.type = type;

			connector.ClearData().AddRequest(request).AddResponse<GetMessageResponse>("getMessage", (response) => success(response));
			
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
		/// <summary>
		///	指定したメッセージを削除する
		/// </summary>
		/// <param name="messageId">指定したメッセージのid</param>
		/// <param name="targetId">指定したユーザのuserId</param>
		/// <param name="pageNum">pageNum 1ページ15件</param>
		/// <param name="type">送信（send）か受信（resive）か</param>
		/// <returns></returns>
		public IEnumerator DeleteMessage(string messageId, string targetId, int pageNum, string type, Action<DeleteMessageResponse> success)
		{
			return DeleteMessage(messageId, targetId, pageNum, type, success, null, null, null);
		}
		
		public IEnumerator DeleteMessage(string messageId, string targetId, int pageNum, string type, Action<DeleteMessageResponse> success,
		                                 RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			DeleteMessageRequestValue request = requestCreator.Create("deleteMessage");
			// DeleteMessage sends the same targetId, pageNum and type fields as GetMessage, plus
			// messageId.
			request.messageId = messageId;
			request.targetId = targetId;
			request.pageNum = pageNum;
			request.type = type;

			connector.ClearData().AddRequest(request).AddResponse<DeleteMessageResponse>("deleteMessage", (response) => success(response));
			
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
		/// <summary>
		///	メッセージを既読にする。
		/// </summary>
		/// <param name="messageId">既読にするメッセージのid</param>
		/// <returns></returns>
		public IEnumerator ReadMessage(string messageId, Action<ReadMessageResponse> success)
		{
			return ReadMessage(messageId, success, null, null, null);
		}
		
		public IEnumerator ReadMessage(string messageId, Action<ReadMessageResponse> success,
		                               RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			ReadMessageRequestValue request = requestCreator.Create("readMessage");
			// Only the message id is sent.
			request.messageId = messageId;

			connector.ClearData().AddRequest(request).AddResponse<ReadMessageResponse>("readMessage", (response) => success(response));
			
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
		/// <summary>
		///	受取っていないプレゼント一覧を取得する
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetPresentList(Action<GetPresentListResponse> success)
		{
			return GetPresentList(success, null, null, null);
		}
		
		public IEnumerator GetPresentList(Action<GetPresentListResponse> success,
		                                  RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// The request is empty; the present list arrives only through the success handler.
			GetPresentListRequestValue request = requestCreator.Create("getPresentList");

			connector.ClearData().AddRequest(request).AddResponse<GetPresentListResponse>("getPresentList", (response) => success(response));
			
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
		/// <summary>
		/// プレゼントを回収する。
		/// </summary>
		/// <param name="targetIds">回収するプレゼントのid</param>
		/// <returns></returns>
		public IEnumerator ReceivePresent(IEnumerable<String> targetIds, Action<ReceivePresentResponse> success)
		{
			return ReceivePresent(targetIds, success, null, null, null);
		}
		
		public IEnumerator ReceivePresent(IEnumerable<String> targetIds, Action<ReceivePresentResponse> success,
		                                  RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			ReceivePresentRequestValue request = requestCreator.Create("receivePresent");
			// The parameter targetIds fills the request field userPresentIds. It is copied into a
			// new List, so empty, duplicate and null sequences behave as in FriendRequest.
			request.userPresentIds = new List<String>(targetIds);
			connector.ClearData().AddRequest(request).AddResponse<ReceivePresentResponse>("receivePresent", (response) => success(response));

			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
		/// <summary>
		/// すべてのプレゼントを回収する。
		/// </summary>
		/// <returns></returns>
		public IEnumerator ReceivePresentAll(Action<ReceivePresentAllResponse> success)
		{
			return ReceivePresentAll(success, null, null, null);
		}
		
		public IEnumerator ReceivePresentAll(Action<ReceivePresentAllResponse> success,
		                                     RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// No ids are sent; unlike ReceivePresent, this request carries no fields.
			ReceivePresentAllRequestValue request = requestCreator.Create("receivePresentAll");

			connector.ClearData().AddRequest(request).AddResponse<ReceivePresentAllResponse>("receivePresentAll", (response) => success(response));
			
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
		/// <summary>
		/// プレゼントを複数回収する。
		/// </summary>
		/// <returns></returns>
		public IEnumerator ReceivePresentMulti(int numRecv, int isRecvCard, Action<ReceivePresentMultiResponse> success)
		{
			return ReceivePresentMulti(numRecv, isRecvCard, success, null, null, null);
		}
		
		public IEnumerator ReceivePresentMulti(int numRecv, int isRecvCard, Action<ReceivePresentMultiResponse> success,
		                                       RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			ReceivePresentMultiRequestValue request = requestCreator.Create("receivePresentMulti");
			// Both values are ints and are sent as given. isRecvCard is an int rather than a bool,
			// so the caller chooses the exact number sent.
			request.numRecv = numRecv;
			request.isRecvCard = isRecvCard;
			connector.ClearData().AddRequest(request).AddResponse<ReceivePresentMultiResponse>("receivePresentMulti", (response) => success(response));
			
			// The retry count is raised to 2, as in the other calls listed at GetGachaListEx.
			maximumRetryCount = 2;

			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
		/// <summary>
		/// カードを売却する。
		/// </summary>
		/// <param name="userCardIds">売却したいカードのidの配列</param>
		/// <returns></returns>
		public IEnumerator PayoutCard(IEnumerable<String> userCardIds, Action<PayoutCardResponse> success)
		{
			return PayoutCard(userCardIds, success, null, null, null);
		}
		
		public IEnumerator PayoutCard(IEnumerable<String> userCardIds, Action<PayoutCardResponse> success,
		                              RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			PayoutCardRequestValue request = requestCreator.Create("payoutCard");
			// The ids are copied into a new List of strings, even though SetLeaderUserCardId takes
			// a user card id as a long.
			request.userCardIds = new List<String>(userCardIds);
			connector.ClearData().AddRequest(request).AddResponse<PayoutCardResponse>("payoutCard", (response) => success(response));

			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}

		/// <summary>
		/// カードをロックまたはアンロックする。
		/// </summary>
		/// <param name="usercardId">対象のユーザカードId</param>
		/// <param name="lockflag">ロックさせる場合は1、アンロックさせる場合は0を指定</param>
		/// <returns></returns>
		public IEnumerator UpdateCardLock(string usercardId, int lockflag, Action<UpdateCardLockResponse> success)
		{
			return UpdateCardLock(usercardId, lockflag, success, null, null, null);
		}
		
		public IEnumerator UpdateCardLock(string usercardId, int lockflag, Action<UpdateCardLockResponse> success,
		                                  RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			UpdateCardLockRequestValue request = requestCreator.Create("updateCardLock");
			request.usercardId = usercardId;
			// lockflag is not checked here, so any int, not only 1 or 0, reaches the request.
			request.lockflag = lockflag;
			connector.ClearData().AddRequest(request).AddResponse<UpdateCardLockResponse>("updateCardLock", (response) => success(response));

			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
		/// <summary>
		/// カードガール合成する。
		/// </summary>
		/// <param name="userCardId">対象のユーザカードId</param>
		/// <param name="money">合成に使うメダルの金額</param>
		/// <returns></returns>
		public IEnumerator CompositionCard(string userCardId, string money, Action<CompositionCardResponse> success)
		{
			return CompositionCard(userCardId, money, success, null, null, null);
		}
		
		public IEnumerator CompositionCard(string userCardId, string money, Action<CompositionCardResponse> success,
		                                   RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			CompositionCardRequestValue request = requestCreator.Create("compositionCard");
			request.userCardId = userCardId;
			// money is a string and is not parsed or checked here; it is sent as the caller wrote
			// it.
			request.money = money;
			connector.ClearData().AddRequest(request).AddResponse<CompositionCardResponse>("compositionCard", (response) => success(response));
			
			// The retry count is set to 2, the same as in GetGachaListEx and RunGachaEx.
			maximumRetryCount = 2;
			
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
		/// <summary>
		/// カードガール合成する（強化上限アップ対応版）
		/// </summary>
		/// <param name="userCardId">対象のユーザカードId</param>
		/// <param name="money">合成に使うメダルの金額</param>
		/// <param name="beforeLv">合成前のレベル</param>
		/// <param name="afterLv">合成後のレベル</param>
		/// <returns></returns>
		public IEnumerator CompositionCardEx(string userCardId, string money, int beforeLv, int afterLv, Action<CompositionCardExResponse> success)
		{
			return CompositionCardEx(userCardId, money, beforeLv, afterLv, success, null, null, null);
		}
		
		public IEnumerator CompositionCardEx(string userCardId, string money, int beforeLv, int afterLv, Action<CompositionCardExResponse> success,
		                                     RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			CompositionCardExRequestValue request = requestCreator.Create("compositionCardEx");
			request.userCardId = userCardId;
			request.money = money;
			// Both levels are sent as given; nothing here requires afterLv to be greater than
			// beforeLv.
			request.beforeLv = beforeLv;
			request.afterLv = afterLv;
			connector.ClearData().AddRequest(request).AddResponse<CompositionCardExResponse>("compositionCardEx", (response) => success(response));
			
			// This uses the same retry count of 2 as CompositionCard, so both composition variants
			// retry alike.
			maximumRetryCount = 2;
			
			return DoRequest(throwIfCancelRequested, reportProgress, error);
		}
		
	}
}
