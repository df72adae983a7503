/*
 * Answers each API call in this part of ConnecterDummy without contacting anything: every long
 * overload asks HandleError whether an error state is set and, if not, takes an ArrayList from
 * GetDummySuccess keyed by its own method name, unboxes the elements by position into a new
 * response and passes it to the success callback. Each short overload only forwards to its long
 * overload with null for the error handler, cancel check and progress reporter. As iterators, none
 * of them run until first advanced; that step fires exactly one callback, then yields null once
 * and ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;
using System;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// APIのダミー実装です。
	/// </summary>
	public partial class ConnecterDummy : ConnecterInterface 
	{
		/// <summary>
		/// gvgマス目のスクラッチマスをタップしたことを通知し、「ごほうびゲット」の結果を返す
	    /// </summary>
		public IEnumerator SetScratchedPos(int gachaId, int scratchPannelId, int pos, Action<SetScratchedPosResponse> success)
		{
	        // Returning the long overload's iterator keeps this method from being an iterator
	        // itself; passing null for the handler makes HandleError fall back to the default
	        // ErrorHandler when an error is set.
	        return this.SetScratchedPos(gachaId, scratchPannelId, pos, success, null, null, null);
	    }

	    /// <summary>
		/// gvgマス目のスクラッチマスをタップしたことを通知し、「ごほうびゲット」の結果を返す
	    /// </summary>
		public IEnumerator SetScratchedPos(int gachaId, int scratchPannelId, int pos, Action<SetScratchedPosResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) 	{
			// HandleError returns true only after it has already reported the error, so on that
			// path success is never called and the caller sees just the error callback.
			if (!HandleError(error)) {
				// The literal name is the lookup key, so it must match the key GetDummySuccess
				// uses, and each element's position decides which response field it fills.
				ArrayList arguments = GetDummySuccess("SetScratchedPos");
				SetScratchedPosResponse response = new SetScratchedPosResponse();
				// Unboxing needs a boxed int exactly; a boxed long or a string here throws
				// InvalidCastException during the first MoveNext, not when the method was called.
				response.Rescode = (int)arguments[0];
				// success is invoked without a null check, so callers must always supply it; it
				// runs synchronously inside the first step of the iterator, before the yield.
				success(response);
			}
			// The single yield runs on both the success and the error path, so a caller driving
			// this as a Unity coroutine resumes one frame later either way.
			yield return null;
		}
		
		/// <summary>
		/// ステップアップガチャ情報を返す
		/// </summary>
		public IEnumerator GetStepUp(int gachaId, Action<GetStepUpResponse> success)
		{
			// Same forwarding as the other short overloads: the gacha id passes through with three
			// nulls.
			return this.GetStepUp(gachaId, success, null, null, null);
		}

		/// <summary>
		/// ステップアップガチャ情報を返す
		/// </summary>
		public IEnumerator GetStepUp(int gachaId, Action<GetStepUpResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) 	{
			if (!HandleError(error)) {
				ArrayList arguments = GetDummySuccess("GetStepUp");
				GetStepUpResponse response = new GetStepUpResponse();
				response.Rescode = (int)arguments[0];
				// Index 1 must be a List<StepUpGachaContainer> itself, since a reference cast does
				// not convert; a list of another element type throws here, while a null element
				// simply leaves StepupInfo null.
				response.StepupInfo = (List<StepUpGachaContainer>)arguments[1];
				success(response);
			}
			yield return null;
		}
		
		/// <summary>
		/// 仲間スロット最大数購入
		/// </summary>
		public IEnumerator BuyFriendMax(Action<BuyFriendMaxResponse> success)
		{
	        // The short form only returns the long form's iterator, so no step of the reply runs
	        // until that iterator is advanced.
	        return this.BuyFriendMax(success, null, null, null);
		}

		/// <summary>
		/// 仲間スロット最大数購入
		/// </summary>
		public IEnumerator BuyFriendMax(Action<BuyFriendMaxResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) 	{
			if (!HandleError(error)) {
				ArrayList arguments = GetDummySuccess ("BuyFriendMax");
				BuyFriendMaxResponse response = new BuyFriendMaxResponse ();
				response.Rescode = (int)arguments [0];
				// A null element at index 1 passes the reference cast and leaves UserBase null,
				// whereas a null at index 0 would throw on the int unboxing above.
				response.UserBase = (List<UserBaseContainer>)arguments [1];
				success (response);
			}
			yield return null;
		}
		
		/// <summary>
		/// バッジスロット最大数購入
		/// </summary>
		public IEnumerator BuyBadgeMax(Action<BuyBadgeMaxResponse> success)
		{
	        return this.BuyBadgeMax(success, null, null, null);
		}

		/// <summary>
		/// バッジスロット最大数購入
		/// </summary>
		public IEnumerator BuyBadgeMax(Action<BuyBadgeMaxResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) 	{
			if (!HandleError(error)) {
				ArrayList arguments = GetDummySuccess("BuyBadgeMax");
				BuyBadgeMaxResponse response = new BuyBadgeMaxResponse();
				response.Rescode = (int)arguments[0];
				// Same layout as BuyFriendMax: index 0 the result code, index 1 the user base
				// list.
				response.UserBase = (List<UserBaseContainer>)arguments[1];
				success(response);
			}
			yield return null;
		}
		
		/// <summary>
		/// ミッション
		/// </summary>
		public IEnumerator GetMission(Action<GetMissionResponse> success)
		{
	        return this.GetMission(success, null, null, null);
		}

		/// <summary>
		/// ミッション
		/// </summary>
		public IEnumerator GetMission(Action<GetMissionResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) 	{
			if (!HandleError(error)) {
				ArrayList arguments = GetDummySuccess("GetMission");
				GetMissionResponse response = new GetMissionResponse();
				response.Rescode = (int)arguments[0];
				// An ArrayList with fewer than two elements throws ArgumentOutOfRangeException at
				// this index, after Rescode has already been set.
				response.MissionGroupList = (List<MissionGroupContainer>)arguments[1];
				success(response);
			}
			yield return null;
		}
		
		/// <summary>
		/// ギルド戦月間ランキング取得 (ベター７）
		/// </summary>
		public IEnumerator GetGvgMonthRanking(int tab, int type, int year, int month, Action<GetGvgMonthRankingResponse> success)
		{
	        // All four numeric arguments pass through in the same order, followed by the three
	        // nulls.
	        return this.GetGvgMonthRanking(tab, type, year, month, success, null, null, null);
		}

		/// <summary>
		/// ギルド戦月間ランキング取得 (ベター７）
		/// </summary>
		public IEnumerator GetGvgMonthRanking(int tab, int type, int year, int month, Action<GetGvgMonthRankingResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) 	{
			if (!HandleError(error)) {
				ArrayList arguments = GetDummySuccess("GetGvgMonthRanking");
				GetGvgMonthRankingResponse response = new GetGvgMonthRankingResponse();
				// This reply needs ten elements in fixed order: the result code, the self, user
				// and clan ranking lists at 1 to 3, then three year and month pairs at 4 to 9.
				response.Rescode = (int)arguments[0];
				response.RankingSelf = (List<GvgMonthRankingSelfContainer>)arguments[1];
				response.RankingListUser = (List<GvgMonthRankingContainer>)arguments[2];
				response.RankingListClan = (List<GvgMonthRankingClanContainer>)arguments[3];
				// Elements 4 and 5 give the displayed month; for example with elements 4 to 9 as
				// Y, 5, Y, 6, Y, 4 the reply has Monh 5, NextMonh 6 and PrevMonh 4.
				response.Year = (int)arguments[4];
				response.Monh = (int)arguments[5];
				// The next-month pair sits at 6 and 7, between the displayed pair and the previous
				// pair; swapping them would swap the two navigation targets.
				response.NextYear = (int)arguments[6];
				response.NextMonh = (int)arguments[7];
				response.PrevYear = (int)arguments[8];
				response.PrevMonh = (int)arguments[9];
				success(response);
			}
			yield return null;
		}
		
		/// <summary>
		/// ギルド戦月間ランキング履歴取得
		/// </summary>
		public IEnumerator GetGvgRankingHistory(Action<GetGvgRankingHistoryResponse> success)
		{
	        // No arguments besides the callback: the history call forwards only success and the
	        // three nulls.
	        return this.GetGvgRankingHistory(success, null, null, null);
		}

		/// <summary>
		/// ギルド戦月間ランキング履歴取得
		/// </summary>
		public IEnumerator GetGvgRankingHistory(Action<GetGvgRankingHistoryResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) 	{
			if (!HandleError(error)) {
				ArrayList arguments = GetDummySuccess("GetGvgRankingHistory");
				GetGvgRankingHistoryResponse response = new GetGvgRankingHistoryResponse();
				// Unlike most replies here this one has no result code, so the history list sits
				// at index 0; adding a code to the layout would shift this index.
				response.History = (List<GvgMonthRankingHistoryContainer>)arguments[0];
				success(response);
			}
			yield return null;
		}
		
		/// <summary>
		/// 「お知らせ」からお知らせ記事を開いた際のコール
		/// </summary>
		public IEnumerator ReadNews(int newsId, Action<ReadNewsResponse> success)
		{
			// The news id is forwarded with the three nulls like the other short overloads.
			return this.ReadNews(newsId, success, null, null, null);
		}

		/// <summary>
		/// 「お知らせ」からお知らせ記事を開いた際のコール
		/// </summary>
		public IEnumerator ReadNews(int newsId, Action<ReadNewsResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) 	{
			if (!HandleError(error)) {
				// ReadNews never consults GetDummySuccess; the callback gets a freshly constructed
				// response whose fields keep whatever defaults ReadNewsResponse gives them.
				success(new ReadNewsResponse());
			}
			yield return null;
		}
		
		/// <summary>
		/// 楽天市場：ストアに実装するアイテム一覧を取得
		/// </summary>
		public IEnumerator GetPaymentItemListRakuten(int deviceType, Action<GetPaymentItemListRakutenResponse> success)
		{
	        // The device type is forwarded unchanged with the three nulls.
	        return this.GetPaymentItemListRakuten(deviceType, success, null, null, null);
		}

		/// <summary>
		/// 楽天市場：ストアに実装するアイテム一覧を取得
		/// </summary>
		public IEnumerator GetPaymentItemListRakuten(int deviceType, Action<GetPaymentItemListRakutenResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) 	{
			if (!HandleError(error)) {
				ArrayList arguments = GetDummySuccess("GetPaymentItemListRakuten");
				GetPaymentItemListRakutenResponse response = new GetPaymentItemListRakutenResponse();
				// Another reply without a result code, so the item list is element 0.
				response.PaymentItemList = (List<PaymentItemContainer>)arguments[0];
				success(response);
			}
			yield return null;
		}
		
		/// <summary>
		/// Google Play 課金の後処理
		/// </summary>
		public IEnumerator PaymentAndroidRakuten(string itemType, string orderId, string packageName, string sku, string purchaseTime, int purchaseState, string developerPayload, string token, string originalJson, string signature, Action<PaymentAndroidRakutenResponse> success)
		{
	        // All ten purchase fields are forwarded in the same order, followed by the three
	        // nulls.
	        return this.PaymentAndroidRakuten(itemType, orderId, packageName, sku, purchaseTime, purchaseState, developerPayload, token, originalJson, signature, success, null, null, null);
		}

		/// <summary>
		/// Google Play 課金の後処理
		/// </summary>
		public IEnumerator PaymentAndroidRakuten(string itemType, string orderId, string packageName, string sku, string purchaseTime, int purchaseState, string developerPayload, string token, string originalJson, string signature, Action<PaymentAndroidRakutenResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) 	{
			if (!HandleError(error)) {
				ArrayList arguments = GetDummySuccess("PaymentAndroidRakuten");
				PaymentAndroidRakutenResponse response = new PaymentAndroidRakutenResponse();
				response.Rescode = (int)arguments[0];
				// Juel at index 1 is unboxed like Rescode, so both elements must be stored as
				// boxed ints.
				response.Juel = (int)arguments[1];
				success(response);
			}
			yield return null;
		}
		
		/// <summary>
		/// 指定したSPガチャIDのスペシャルカード一覧を返す
		/// </summary>
		public IEnumerator GetSpCardList(int spGeneralId, Action<GetSpCardListResponse> success)
		{
	        // The SP gacha id is forwarded unchanged with the three nulls.
	        return this.GetSpCardList(spGeneralId, success, null, null, null);
		}

		/// <summary>
		/// 指定したSPガチャIDのスペシャルカード一覧を返す
		/// </summary>
		public IEnumerator GetSpCardList(int spGeneralId, Action<GetSpCardListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) 	{
			if (!HandleError(error)) {
				ArrayList arguments = GetDummySuccess("GetSpCardList");
				GetSpCardListResponse response = new GetSpCardListResponse();
				// The card list is element 0; there is no leading result code in this reply.
				response.SpCardList = (List<UserDetailCardContainer>)arguments[0];
				success(response);
			}
			yield return null;
		}
		
		/// <summary>
		/// 取り巻き武将を返す
		/// </summary>
		public IEnumerator GetSpSupporterList(int spGeneralId, Action<GetSpSupporterListResponse> success)
		{
	        return this.GetSpSupporterList(spGeneralId, success, null, null, null);
		}

		/// <summary>
		/// 取り巻き武将を返す
		/// </summary>
		public IEnumerator GetSpSupporterList(int spGeneralId, Action<GetSpSupporterListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) 	{
			if (!HandleError(error)) {
				ArrayList arguments = GetDummySuccess("GetSpSupporterList");
				GetSpSupporterListResponse response = new GetSpSupporterListResponse();
				// Element 0 holds the supporter list; a null entry leaves SupportUserList null
				// rather than throwing.
				response.SupportUserList = (List<SupportUserListContainer>)arguments[0];
				success(response);
			}
			yield return null;
		}
		
		/// <summary>
		/// 第１クール 新規オープンイベント
		/// </summary>
		public IEnumerator GetEventRoundOneTop(int questEventId, Action<GetEventRoundOneTopResponse> success)
		{
	        return this.GetEventRoundOneTop(questEventId, success, null, null, null);
		}

		/// <summary>
		/// 第１クール 新規オープンイベント
		/// </summary>
		public IEnumerator GetEventRoundOneTop(int questEventId, Action<GetEventRoundOneTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) 	{
			if (!HandleError(error)) {
				ArrayList arguments = GetDummySuccess("GetEventRoundOneTop");
				GetEventRoundOneTopResponse response = new GetEventRoundOneTopResponse();
				// Three lists at indexes 0 to 2 in the order quests, supporters, cards; the last
				// two use the same container types as GetSpSupporterList and GetSpCardList.
				response.EventQuestList = (List<EventQuestContainer>)arguments[0];
				response.SupportUserList = (List<SupportUserListContainer>)arguments[1];
				response.SpCardList = (List<UserDetailCardContainer>)arguments[2];
				success(response);
			}
			yield return null;
		}
		
		/// <summary>
		/// 取得条件を満たした実績のリストを取得する
		/// </summary>
		public IEnumerator GetAndroidAchievedList(Action<GetAndroidAchievedListResponse> success)
		{
	        return this.GetAndroidAchievedList(success, null, null, null);
		}

		/// <summary>
		/// 取得条件を満たした実績のリストを取得する
		/// </summary>
		public IEnumerator GetAndroidAchievedList(Action<GetAndroidAchievedListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) 	{
			if (!HandleError(error)) {
				ArrayList arguments = GetDummySuccess("GetAndroidAchievedList");
				GetAndroidAchievedListResponse response = new GetAndroidAchievedListResponse();
				// The Android and iOS variants read identical one-element layouts but from
				// separate keys, so each needs its own entry in GetDummySuccess.
				response.AchievedList = (List<AchievedContainer>)arguments[0];
				success(response);
			}
			yield return null;
		}
		
		/// <summary>
		/// 取得条件を満たした実績のリストを取得する
		/// </summary>
		public IEnumerator GetIosAchievedList(Action<GetIosAchievedListResponse> success)
		{
	        return this.GetIosAchievedList(success, null, null, null);
		}

		/// <summary>
		/// 取得条件を満たした実績のリストを取得する
		/// </summary>
		public IEnumerator GetIosAchievedList(Action<GetIosAchievedListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) 	{
			if (!HandleError(error)) {
				ArrayList arguments = GetDummySuccess("GetIosAchievedList");
				GetIosAchievedListResponse response = new GetIosAchievedListResponse();
				// Same single list at index 0 as the Android variant, cast to the same
				// AchievedContainer list type.
				response.AchievedList = (List<AchievedContainer>)arguments[0];
				success(response);
			}
			yield return null;
		}
		
		/// <summary>
		/// 期間限定 コラボイベント TOP
		/// </summary>
		public IEnumerator GetEventCollaboTop(int questEventId, Action<GetEventCollaboTopResponse> success)
		{
	        return this.GetEventCollaboTop(questEventId, success, null, null, null);
		}

		/// <summary>
		/// 期間限定 コラボイベント TOP
		/// </summary>
		public IEnumerator GetEventCollaboTop(int questEventId, Action<GetEventCollaboTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) 	{
			if (!HandleError(error)) {
				ArrayList arguments = GetDummySuccess("GetEventCollaboTop");
				GetEventCollaboTopResponse response = new GetEventCollaboTopResponse();
				// Quest list and reward list take indexes 0 and 1, then the start and end times
				// take 2 and 3.
				response.EventQuestList = (List<EventQuestContainer>)arguments[0];
				response.RewardList = (List<PresentContainer>)arguments[1];
				// A (long) cast on an object only unboxes a boxed long, so an element stored as
				// int 0 throws InvalidCastException; the times must be added as long values such
				// as 0L.
				response.StartDateUt = (long)arguments[2];
				response.EndDateUt = (long)arguments[3];
				success(response);
			}
			yield return null;
		}
		
		/// <summary>
		/// deviceIdからデバイストークンを返す
		/// </summary>
		public IEnumerator CheckDeviceToken(string deviceId, Action<CheckDeviceTokenResponse> success)
		{
	        return this.CheckDeviceToken(deviceId, success, null, null, null);
		}

		/// <summary>
		/// deviceIdからデバイストークンを返す
		/// </summary>
		public IEnumerator CheckDeviceToken(string deviceId, Action<CheckDeviceTokenResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) 	{
			if (!HandleError(error)) {
				ArrayList arguments = GetDummySuccess("CheckDeviceToken");
				CheckDeviceTokenResponse response = new CheckDeviceTokenResponse();
				response.Rescode = (int)arguments[0];
				// Result at index 1 is a second int separate from Rescode at index 0, so the list
				// needs at least two boxed ints.
				response.Result = (int)arguments[1];
				success(response);
			}
			yield return null;
		}
		
		/// <summary>
		/// DeleteMessageAll
		/// </summary>
		public IEnumerator DeleteMessageAll(string userId, Action<DeleteMessageAllResponse> success)
		{
	        return this.DeleteMessageAll(userId, success, null, null, null);
		}

		/// <summary>
		/// DeleteMessageAll
		/// </summary>
		public IEnumerator DeleteMessageAll(string userId, Action<DeleteMessageAllResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) 	{
			if (!HandleError(error)) {
				ArrayList arguments = GetDummySuccess("DeleteMessageAll");
				DeleteMessageAllResponse response = new DeleteMessageAllResponse();
				response.Rescode = (int)arguments[0];
				// Messagelist comes after the result code, at index 1.
				response.Messagelist = (List<MessageContainer>)arguments[1];
				success(response);
			}
			yield return null;
		}
		
		/// <summary>
		/// SetMessageStatus
		/// </summary>
		public IEnumerator SetMessageStatus(string messageId, string statusId, Action<SetMessageStatusResponse> success)
		{
	        return this.SetMessageStatus(messageId, statusId, success, null, null, null);
		}

		/// <summary>
		/// SetMessageStatus
		/// </summary>
		public IEnumerator SetMessageStatus(string messageId, string statusId, Action<SetMessageStatusResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) 	{
			if (!HandleError(error)) {
				ArrayList arguments = GetDummySuccess("SetMessageStatus");
				SetMessageStatusResponse response = new SetMessageStatusResponse();
				// Only a result code comes back, so this key needs just one element.
				response.Rescode = (int)arguments[0];
				success(response);
			}
			yield return null;
		}
		
		/// <summary>
		/// エラーハンドリング処理
		/// </summary>
		private bool HandleError(RpcoderErrorHandler errorHandler)
		{
			// IsError and the error field are state of the object rather than of any call, so
			// while they are set every long overload here reports the same error type, message and
			// target scene.
			if (IsError) {
				// コールバックが渡されていない場合はデフォルトのコールバックを呼び出す
				if (errorHandler != null) {
					// The caller's handler receives the three fields of error and null as its
					// fourth argument.
					errorHandler(error.ErrorType, error.Message, error.TargetScene, null);
				} else {
					ErrorHandler(error.ErrorType, error.Message, error.TargetScene, null);
				}
				// Returning true tells the calling method to skip building a success reply.
				return true;
			}
			// false lets the caller go on to read its reply from GetDummySuccess.
			return false;
		}
	}
}
