/*
 * Adds thin coroutine wrappers to the partial Connecter class for card, chat, item, shop, badge,
 * campaign, favorite and blacklist server calls. Every method builds one request object from its
 * arguments and hands it to InternalSend together with a fixed endpoint path and the callbacks. It
 * then re-yields each step InternalSend produces, so the caller drives the whole exchange by
 * enumerating the returned IEnumerator. Most endpoints come in a pair: a short overload that
 * passes null for the error handler, cancellation check and progress reporter, and a full overload
 * that forwards them. No method here validates, converts or keeps any state of its own; all
 * sending and response handling happens inside InternalSend.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using LitJson;
using MiniJSON;
using System.Security;
using static CalreTo.SummonRoad.ConnecterDummyServer;
namespace CalreTo.SummonRoad
{
	public partial class Connecter : ConnecterInterface, IResponseRaiser
	{


		/// <summary>
		/// 進化情報取得
		/// </summary>
		public IEnumerator GetEvolutionInfo(string userCardId, Action<GetEvolutionInfoResponse> success)
		{
			// Because this is an iterator method, its body does not run until the caller first
			// advances the enumerator, so the request object is built and InternalSend entered
			// only then; a returned IEnumerator that is never enumerated does nothing here.
			// Passing null for error, cancellation and progress is the only thing that separates
			// this overload from the next one.
			foreach (var step in InternalSend("Card/GetEvolutionInfo", new GetEvolutionInfoRequest() 
			{
				// ユーザカードID BIGINT(20)
				UserCardId = userCardId,
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// 進化情報取得
		/// </summary>
		public IEnumerator GetEvolutionInfo(string userCardId, Action<GetEvolutionInfoResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// Uses the same endpoint and request as the short overload, but error,
			// throwIfCancelRequested and reportProgress reach InternalSend as given. error has no
			// default, so a caller that only wants progress reporting must still pass an error
			// argument, which may be null.
			foreach (var step in InternalSend("Card/GetEvolutionInfo", new GetEvolutionInfoRequest() 
			{
				// ユーザカードID BIGINT(20)
				UserCardId = userCardId,
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// 進化する
		/// </summary>
		public IEnumerator EvolutionCard(string userCardId, Action<EvolutionCardResponse> success)
		{
			// The card ID travels as a string here, as in GetEvolutionInfo and UseAwakeItem, while
			// UpdateDeck takes it as a long. The string is placed in the request without parsing,
			// so any text reaches InternalSend unchanged.
			foreach (var step in InternalSend("Card/EvolutionCard", new EvolutionCardRequest() 
			{
				// ユーザカードID BIGINT(20)
				UserCardId = userCardId,
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// 進化する
		/// </summary>
		public IEnumerator EvolutionCard(string userCardId, Action<EvolutionCardResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// Each step InternalSend yields is handed straight to the caller, so whatever the
			// caller's coroutine runner does with a yielded value applies to the inner steps one
			// by one. The loop ends when InternalSend's sequence ends.
			foreach (var step in InternalSend("Card/EvolutionCard", new EvolutionCardRequest() 
			{
				// ユーザカードID BIGINT(20)
				UserCardId = userCardId,
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// デッキ登録
		/// </summary>
		public IEnumerator UpdateDeck(long userCardId, int deckId, int pos, Action<UpdateDeckResponse> success)
		{
			// deckId and pos are plain ints with no range check, so a position outside the deck's
			// slots is not caught in this method. In this endpoint userCardId is a long.
			foreach (var step in InternalSend("Card/UpdateDeck", new UpdateDeckRequest() 
			{
				// ユーザカードID BIGINT(20)
				UserCardId = userCardId,
				// デッキID BIGINT(20)
				DeckId = deckId,
				// デッキ位置
				Pos = pos,
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// デッキ登録
		/// </summary>
		public IEnumerator UpdateDeck(long userCardId, int deckId, int pos, Action<UpdateDeckResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// The argument order (card, deck, position) matches the request fields. Because deckId
			// and pos are both int, swapping them at a call site compiles without any warning.
			foreach (var step in InternalSend("Card/UpdateDeck", new UpdateDeckRequest() 
			{
				// ユーザカードID BIGINT(20)
				UserCardId = userCardId,
				// デッキID BIGINT(20)
				DeckId = deckId,
				// デッキ位置
				Pos = pos,
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// カード所持最大枠拡張
		/// </summary>
		public IEnumerator ExtendCardMax(Action<ExtendCardMaxResponse> success)
		{
			// This request carries no fields, so only the endpoint path tells the calls apart.
			// ExtendCardMax and the other calls with empty requests depend entirely on the path
			// string matching the server route.
			foreach (var step in InternalSend("Card/ExtendCardMax", new ExtendCardMaxRequest() 
			{
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// カード所持最大枠拡張
		/// </summary>
		public IEnumerator ExtendCardMax(Action<ExtendCardMaxResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// With no arguments besides callbacks, this overload differs from the short one only
			// in forwarding error, cancellation and progress; throwIfCancelRequested and
			// reportProgress default to null.
			foreach (var step in InternalSend("Card/ExtendCardMax", new ExtendCardMaxRequest() 
			{
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// チャット部屋リストを取得する
		/// </summary>
		/// <param name="chatGetType">チャット取得タイプ</param>
		/// <param name="keyword">キーワード</param>
		/// <param name="roomId">ルームID</param>
		/// <param name="offset">オフセット</param>
		/// <param name="limit">リミット</param>
		/// <param name="iconTalk">フキダシ表示</param>
		/// <param name="iconFriend">ともだち募集中</param>
		/// <param name="iconQuestion">困っています</param>
		/// <param name="iconRequest">お願いがあります</param>
		public IEnumerator GetChatRoom(int chatGetType, string keyword, string roomId, int offset, int limit, bool iconTalk, bool iconFriend, bool iconQuestion, bool iconRequest, Action<GetChatRoomResponse> success)
		{
			// All nine filter arguments are copied into the request as given, whatever the
			// ChatGetType. A field that the chosen mode does not use still goes into the request
			// with the value the caller supplied.
			foreach (var step in InternalSend("Chat/GetChatRoom", new GetChatRoomRequest() 
			{
				// チャット取得タイプ 0.部屋名検索 1.room_id指定 2.フッター検索
				ChatGetType = chatGetType,
				// キーワード
				Keyword = keyword,
				// ルームID
				RoomId = roomId,
				// オフセット
				Offset = offset,
				// リミット
				Limit = limit,
				// フキダシ表示
				IconTalk = iconTalk,
				// ともだち募集中
				IconFriend = iconFriend,
				// 困っています
				IconQuestion = iconQuestion,
				// お願いがあります
				IconRequest = iconRequest,
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// チャット部屋リストを取得する
		/// </summary>
		/// <param name="chatGetType">チャット取得タイプ</param>
		/// <param name="keyword">キーワード</param>
		/// <param name="roomId">ルームID</param>
		/// <param name="offset">オフセット</param>
		/// <param name="limit">リミット</param>
		/// <param name="iconTalk">フキダシ表示</param>
		/// <param name="iconFriend">ともだち募集中</param>
		/// <param name="iconQuestion">困っています</param>
		/// <param name="iconRequest">お願いがあります</param>
		public IEnumerator GetChatRoom(int chatGetType, string keyword, string roomId, int offset, int limit, bool iconTalk, bool iconFriend, bool iconQuestion, bool iconRequest, Action<GetChatRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// The four icon flags are independent bools, not one bitmask, so passing iconFriend
			// true and the other three false sets only IconFriend. offset and limit pass through
			// unchecked, so all paging arithmetic is done by the caller.
			foreach (var step in InternalSend("Chat/GetChatRoom", new GetChatRoomRequest() 
			{
				// チャット取得タイプ 0.部屋名検索 1.room_id指定 2.フッター検索
				ChatGetType = chatGetType,
				// キーワード
				Keyword = keyword,
				// ルームID
				RoomId = roomId,
				// オフセット
				Offset = offset,
				// リミット
				Limit = limit,
				// フキダシ表示
				IconTalk = iconTalk,
				// ともだち募集中
				IconFriend = iconFriend,
				// 困っています
				IconQuestion = iconQuestion,
				// お願いがあります
				IconRequest = iconRequest,
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// チャット取得
		/// </summary>
		/// <param name="chatType">チャット種別</param>
		/// <param name="chatGetType">チャット取得タイプ</param>
		/// <param name="chatId">チャットID</param>
		/// <param name="roomId">ルームID</param>
		/// <param name="offset">オフセット</param>
		/// <param name="limit">リミット</param>
		public IEnumerator GetChatList(int chatType, int chatGetType, long chatId, string roomId, int offset, int limit, Action<GetChatListResponse> success)
		{
			// chatId is a long and roomId is a string. Both are sent together with chatType and
			// chatGetType, and nothing here checks that the four values agree with each other.
			foreach (var step in InternalSend("Chat/GetChatList", new GetChatListRequest() 
			{
				// チャット種別  1.プレイヤー「個人」、2.運営アナウンス 3.クラン「グループ」
				ChatType = chatType,
				// チャット取得タイプ 0.新規決定 1.新着取得 2.古い履歴取得
				ChatGetType = chatGetType,
				// チャットID
				ChatId = chatId,
				// ルームID
				RoomId = roomId,
				// オフセット
				Offset = offset,
				// リミット
				Limit = limit,
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// チャット取得
		/// </summary>
		/// <param name="chatType">チャット種別</param>
		/// <param name="chatGetType">チャット取得タイプ</param>
		/// <param name="chatId">チャットID</param>
		/// <param name="roomId">ルームID</param>
		/// <param name="offset">オフセット</param>
		/// <param name="limit">リミット</param>
		public IEnumerator GetChatList(int chatType, int chatGetType, long chatId, string roomId, int offset, int limit, Action<GetChatListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// Paging values go straight into the request. This method adds no bounds or defaults,
			// so zero or negative offset and limit are not rejected here.
			foreach (var step in InternalSend("Chat/GetChatList", new GetChatListRequest() 
			{
				// チャット種別  1.プレイヤー「個人」、2.運営アナウンス 3.クラン「グループ」
				ChatType = chatType,
				// チャット取得タイプ 0.新規決定 1.新着取得 2.古い履歴取得
				ChatGetType = chatGetType,
				// チャットID
				ChatId = chatId,
				// ルームID
				RoomId = roomId,
				// オフセット
				Offset = offset,
				// リミット
				Limit = limit,
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// チャット送信
		/// </summary>
		/// <param name="chatType">チャット種別</param>
		/// <param name="roomId">ルームID</param>
		/// <param name="offset">オフセット</param>
		/// <param name="limit">リミット</param>
		/// <param name="message">メッセージ</param>
		public IEnumerator SendChat(int chatType, string roomId, int offset, int limit, string message, Action<SendChatResponse> success)
		{
			// SendChat also takes offset and limit, so the send request carries paging fields
			// beside the message. The message text is passed as is, with no trimming, length check
			// or null check in this method.
			foreach (var step in InternalSend("Chat/SendChat", new SendChatRequest() 
			{
				// チャット種別  1.プレイヤー「個人」、2.運営アナウンス 3.クラン「グループ」
				ChatType = chatType,
				// ルームID
				RoomId = roomId,
				// オフセット
				Offset = offset,
				// リミット
				Limit = limit,
				// メッセージ
				Message = message,
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// チャット送信
		/// </summary>
		/// <param name="chatType">チャット種別</param>
		/// <param name="roomId">ルームID</param>
		/// <param name="offset">オフセット</param>
		/// <param name="limit">リミット</param>
		/// <param name="message">メッセージ</param>
		public IEnumerator SendChat(int chatType, string roomId, int offset, int limit, string message, Action<SendChatResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// chatType is an int rather than an enum, so any integer compiles and is sent. The
			// listed meanings 1 to 3 are not enforced on the client.
			foreach (var step in InternalSend("Chat/SendChat", new SendChatRequest() 
			{
				// チャット種別  1.プレイヤー「個人」、2.運営アナウンス 3.クラン「グループ」
				ChatType = chatType,
				// ルームID
				RoomId = roomId,
				// オフセット
				Offset = offset,
				// リミット
				Limit = limit,
				// メッセージ
				Message = message,
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// チャット部屋作成
		/// </summary>
		/// <param name="name">名前</param>
		/// <param name="info">詳細</param>
		/// <param name="type">input</param>
		public IEnumerator CreateChatRoom(string name, string info, int type, Action<CreateChatRoomResponse> success)
		{
			// Type has no field comment and is placed in the request as given. name and info are
			// likewise unvalidated strings.
			foreach (var step in InternalSend("Chat/CreateChatRoom", new CreateChatRoomRequest() 
			{
				// 名前
				Name = name,
				// 詳細
				Info = info,
				Type = type,
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// チャット部屋作成
		/// </summary>
		/// <param name="name">名前</param>
		/// <param name="info">詳細</param>
		/// <param name="type">input</param>
		public IEnumerator CreateChatRoom(string name, string info, int type, Action<CreateChatRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// The three values map one to one onto Name, Info and Type, in that order, exactly as
			// in the short overload.
			foreach (var step in InternalSend("Chat/CreateChatRoom", new CreateChatRoomRequest() 
			{
				// 名前
				Name = name,
				// 詳細
				Info = info,
				Type = type,
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// チャット部屋更新
		/// </summary>
		/// <param name="roomId">ルームID</param>
		/// <param name="name">名前</param>
		/// <param name="info">詳細</param>
		/// <param name="type">input</param>
		public IEnumerator UpdateChatRoom(string roomId, string name, string info, int type, Action<UpdateChatRoomResponse> success)
		{
			// The update sends name, info and type together with the room ID, and nothing here
			// fills in unchanged values. A caller changing only the name still has to supply info
			// and type itself.
			foreach (var step in InternalSend("Chat/UpdateChatRoom", new UpdateChatRoomRequest() 
			{
				// ルームID
				RoomId = roomId,
				// 名前
				Name = name,
				// 詳細
				Info = info,
				Type = type,
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// チャット部屋更新
		/// </summary>
		/// <param name="roomId">ルームID</param>
		/// <param name="name">名前</param>
		/// <param name="info">詳細</param>
		/// <param name="type">input</param>
		public IEnumerator UpdateChatRoom(string roomId, string name, string info, int type, Action<UpdateChatRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// roomId is a string here, as in the other chat room calls, matching the RoomId field
			// that GetChatRoom sends.
			foreach (var step in InternalSend("Chat/UpdateChatRoom", new UpdateChatRoomRequest() 
			{
				// ルームID
				RoomId = roomId,
				// 名前
				Name = name,
				// 詳細
				Info = info,
				Type = type,
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// チャット部屋削除 
		/// </summary>
		/// <param name="roomId">ルームID</param>
		public IEnumerator DeleteChatRoom(string roomId, Action<DeleteChatRoomResponse> success)
		{
			// Only the room ID is sent. This method keeps no room list, so nothing local changes
			// when the call completes.
			foreach (var step in InternalSend("Chat/DeleteChatRoom", new DeleteChatRoomRequest() 
			{
				// ルームID
				RoomId = roomId,
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// チャット部屋削除 
		/// </summary>
		/// <param name="roomId">ルームID</param>
		public IEnumerator DeleteChatRoom(string roomId, Action<DeleteChatRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// A cancellation check passed as throwIfCancelRequested is only handed on to
			// InternalSend; this method never calls it itself.
			foreach (var step in InternalSend("Chat/DeleteChatRoom", new DeleteChatRoomRequest() 
			{
				// ルームID
				RoomId = roomId,
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// チャット部屋リストを取得する
		/// </summary>
		/// <param name="clan">クランメンター</param>
		/// <param name="room">部屋設立者</param>
		public IEnumerator GetChatBalloon(bool clan, bool room, Action<GetChatBalloonResponse> success)
		{
			// Both flags are sent as bools exactly as given. The summary text matches
			// GetChatRoom's, but the path Chat/GetChatBalloon and the request type differ, so the
			// path is the reliable guide to which call this is.
			foreach (var step in InternalSend("Chat/GetChatBalloon", new GetChatBalloonRequest() 
			{
				// クランメンター
				Clan = clan,
				// 部屋設立者
				Room = room,
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// チャット部屋リストを取得する
		/// </summary>
		/// <param name="clan">クランメンター</param>
		/// <param name="room">部屋設立者</param>
		public IEnumerator GetChatBalloon(bool clan, bool room, Action<GetChatBalloonResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// clan and room are independent flags. This method accepts both true, both false or
			// either one alone.
			foreach (var step in InternalSend("Chat/GetChatBalloon", new GetChatBalloonRequest() 
			{
				// クランメンター
				Clan = clan,
				// 部屋設立者
				Room = room,
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// アイテム所持数リストを取得する
		/// </summary>
		public IEnumerator GetUserItemList(Action<GetUserItemListResponse> success)
		{
			// The braces are empty but still create a new GetUserItemListRequest each time the
			// coroutine starts.
			foreach (var step in InternalSend("Item/GetUserItemList", new GetUserItemListRequest() 
			{
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// アイテム所持数リストを取得する
		/// </summary>
		public IEnumerator GetUserItemList(Action<GetUserItemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// Forwards error, cancellation and progress to the same Item/GetUserItemList path that
			// the short overload uses.
			foreach (var step in InternalSend("Item/GetUserItemList", new GetUserItemListRequest() 
			{
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// コンセプトアイテムの使用
		/// </summary>
		/// <param name="itemId">アイテムID</param>
		/// <param name="userCardId">USERカードID</param>
		public IEnumerator UseAwakeItem(string itemId, string userCardId, Action<UseAwakeItemResponse> success)
		{
			// Both IDs are strings and are sent item first, card second. Because both are strings,
			// swapping them at a call site compiles without warning.
			foreach (var step in InternalSend("Item/UseAwakeItem", new UseAwakeItemRequest() 
			{
				// アイテムID
				ItemId = itemId,
				// USERカードID
				UserCardId = userCardId,
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// コンセプトアイテムの使用
		/// </summary>
		/// <param name="itemId">アイテムID</param>
		/// <param name="userCardId">USERカードID</param>
		public IEnumerator UseAwakeItem(string itemId, string userCardId, Action<UseAwakeItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// The item and card IDs are not checked for emptiness or format before InternalSend
			// runs.
			foreach (var step in InternalSend("Item/UseAwakeItem", new UseAwakeItemRequest() 
			{
				// アイテムID
				ItemId = itemId,
				// USERカードID
				UserCardId = userCardId,
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// ショップリストを取得する
		/// </summary>
		public IEnumerator GetShopItemList(Action<GetShopItemListResponse> success)
		{
			// The shop list request carries no parameters, so this call sends no filter or sort
			// options.
			foreach (var step in InternalSend("Item/GetShopItemList", new GetShopItemListRequest() 
			{
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// ショップリストを取得する
		/// </summary>
		public IEnumerator GetShopItemList(Action<GetShopItemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// Sends the same empty request and path as the short overload, passing along the
			// caller's error handler and cancellation check.
			foreach (var step in InternalSend("Item/GetShopItemList", new GetShopItemListRequest() 
			{
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// ショップアイテムの購入
		/// </summary>
		/// <param name="shopId">ショップID</param>
		/// <param name="amount">数量</param>
		public IEnumerator BuyShopItem(int shopId, int amount, Action<BuyShopItemResponse> success)
		{
			// shopId and amount are both ints with no range check, so an amount of 0 or a negative
			// number is placed in the request unchanged. Because both are int, swapping them at a
			// call site also compiles.
			foreach (var step in InternalSend("Item/BuyShopItem", new BuyShopItemRequest() 
			{
				// ショップID
				ShopId = shopId,
				// 数量
				Amount = amount,
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// ショップアイテムの購入
		/// </summary>
		/// <param name="shopId">ショップID</param>
		/// <param name="amount">数量</param>
		public IEnumerator BuyShopItem(int shopId, int amount, Action<BuyShopItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// One call sends one BuyShopItem request however large amount is, because the quantity
			// travels as a single field.
			foreach (var step in InternalSend("Item/BuyShopItem", new BuyShopItemRequest() 
			{
				// ショップID
				ShopId = shopId,
				// 数量
				Amount = amount,
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// バッジ情報のリストを取得
		/// </summary>
		public IEnumerator GetUserBadgeList(Action<GetUserBadgeListResponse> success)
		{
			// The badge list request has no fields, so the path Badge/GetUserBadgeList alone
			// selects the call.
			foreach (var step in InternalSend("Badge/GetUserBadgeList", new GetUserBadgeListRequest() 
			{
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// バッジ情報のリストを取得
		/// </summary>
		public IEnumerator GetUserBadgeList(Action<GetUserBadgeListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// All three optional callbacks are forwarded. A reportProgress passed here receives
			// whatever progress values InternalSend reports for this fetch.
			foreach (var step in InternalSend("Badge/GetUserBadgeList", new GetUserBadgeListRequest() 
			{
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// バッジ作成
		/// </summary>
		/// <param name="userBadgeId">USERバッジID</param>
		/// <param name="numItem">所持数</param>
		public IEnumerator CompositionBadge(long userBadgeId, int numItem, Action<CompositionBadgeResponse> success)
		{
			// numItem is an int with no check, so a count of 0 or a negative count is not stopped
			// here.
			foreach (var step in InternalSend("Badge/CompositionBadge", new CompositionBadgeRequest() 
			{
				// USERバッジID BIGINT(20) 素材バッジ
				UserBadgeId = userBadgeId,
				// 所持数 選択素材数
				NumItem = numItem,
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// バッジ作成
		/// </summary>
		/// <param name="userBadgeId">USERバッジID</param>
		/// <param name="numItem">所持数</param>
		public IEnumerator CompositionBadge(long userBadgeId, int numItem, Action<CompositionBadgeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// The material badge ID is a long, the same kind of ID that GetBadgeCompositionItem
			// takes.
			foreach (var step in InternalSend("Badge/CompositionBadge", new CompositionBadgeRequest() 
			{
				// USERバッジID BIGINT(20) 素材バッジ
				UserBadgeId = userBadgeId,
				// 所持数 選択素材数
				NumItem = numItem,
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// バッジを装備する
		/// </summary>
		/// <param name="equipflg">装着フラグ 0:外す1:装着する※外す場合、best以外は削除force=1</param>
		/// <param name="position">装着位置 位置 0：白 1:黒 2:BEST 3:白SUB1 4:白SUB2 5:白SUB3 6:黒SUB1 7:黒SUB2 8:黒SUB3※装着の場合のみ</param>
		/// <param name="userBadgeId">USERバッジID</param>
		/// <param name="userCardId">Userカードid</param>
		public IEnumerator EquipBadge(bool equipflg, int position, long userBadgeId, long userCardId, Action<EquipBadgeResponse> success)
		{
			// userBadgeId is a non-nullable long, so some value is placed in the request even for
			// a detach, where the field is marked optional; the caller picks that value. Position
			// is sent as given, including values outside 0 to 8.
			foreach (var step in InternalSend("Badge/EquipBadge", new EquipBadgeRequest() 
			{
				// 装着フラグ 0:外す1:装着する
				Equipflg = equipflg,
				// 装着位置
				Position = position,
				// USERバッジID (任意)※装着の場合のみ
				UserBadgeId = userBadgeId,
				// Userカードid
				UserCardId = userCardId,
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// バッジを装備する
		/// </summary>
		/// <param name="equipflg">装着フラグ 0:外す1:装着する※外す場合、best以外は削除force=1</param>
		/// <param name="position">装着位置 位置 0：白 1:黒 2:BEST 3:白SUB1 4:白SUB2 5:白SUB3 6:黒SUB1 7:黒SUB2 8:黒SUB3※装着の場合のみ</param>
		/// <param name="userBadgeId">USERバッジID</param>
		/// <param name="userCardId">Userカードid</param>
		public IEnumerator EquipBadge(bool equipflg, int position, long userBadgeId, long userCardId, Action<EquipBadgeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// equipflg is a bool here, while UpdateBadgeLock takes its flag as an int, so the two
			// flags are built differently at call sites.
			foreach (var step in InternalSend("Badge/EquipBadge", new EquipBadgeRequest() 
			{
				// 装着フラグ 0:外す1:装着する
				Equipflg = equipflg,
				// 装着位置
				Position = position,
				// USERバッジID (任意)※装着の場合のみ
				UserBadgeId = userBadgeId,
				// Userカードid
				UserCardId = userCardId,
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// バッジを複数装備する
		/// </summary>
		/// <param name="userBadgeIds">USERバッジID</param>
		/// <param name="userCardId">USERカードID</param>
		public IEnumerator EquipBadgeMulti(IEnumerable<string> userBadgeIds, long userCardId, Action<EquipBadgeMultiResponse> success)
		{
			// The field comment describes comma-separated IDs, but this method receives a sequence
			// and stores it in the request as is. No joining, trimming or de-duplication happens
			// here, so a repeated ID stays in the sequence twice.
			foreach (var step in InternalSend("Badge/EquipBadgeMulti", new EquipBadgeMultiRequest() 
			{
				// USERバッジID  ,区切り
				UserBadgeIds = userBadgeIds,
				// USERカードID
				UserCardId = userCardId,
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// バッジを複数装備する
		/// </summary>
		/// <param name="userBadgeIds">USERバッジID</param>
		/// <param name="userCardId">USERカードID</param>
		public IEnumerator EquipBadgeMulti(IEnumerable<string> userBadgeIds, long userCardId, Action<EquipBadgeMultiResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// The sequence is stored, not enumerated, by this method. A lazily built IEnumerable
			// is therefore evaluated only when the request is read later.
			foreach (var step in InternalSend("Badge/EquipBadgeMulti", new EquipBadgeMultiRequest() 
			{
				// USERバッジID  ,区切り
				UserBadgeIds = userBadgeIds,
				// USERカードID
				UserCardId = userCardId,
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// バッジロック更新
		/// </summary>
		/// <param name="lockflg">ロックフラグ 0:解除1:ロック中</param>
		/// <param name="userBadgeId">USERバッジID</param>
		public IEnumerator UpdateBadgeLock(int lockflg, long userBadgeId, Action<UpdateBadgeLockResponse> success)
		{
			// lockflg is an int, so values other than the listed 0 and 1 compile and are sent
			// unchanged.
			foreach (var step in InternalSend("Badge/UpdateBadgeLock", new UpdateBadgeLockRequest() 
			{
				// ロックフラグ 0:解除1:ロック中
				Lockflg = lockflg,
				// USERバッジID (任意)※装着の場合のみ
				UserBadgeId = userBadgeId,
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// バッジロック更新
		/// </summary>
		/// <param name="lockflg">ロックフラグ 0:解除1:ロック中</param>
		/// <param name="userBadgeId">USERバッジID</param>
		public IEnumerator UpdateBadgeLock(int lockflg, long userBadgeId, Action<UpdateBadgeLockResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// Each request locks or unlocks one badge, so changing several badges takes one call
			// per badge.
			foreach (var step in InternalSend("Badge/UpdateBadgeLock", new UpdateBadgeLockRequest() 
			{
				// ロックフラグ 0:解除1:ロック中
				Lockflg = lockflg,
				// USERバッジID (任意)※装着の場合のみ
				UserBadgeId = userBadgeId,
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// バッジ破棄
		/// </summary>
		/// <param name="userBadgeIds">ユーザーバッジIDs</param>
		public IEnumerator PayoutBadge(IEnumerable<string> userBadgeIds, Action<PayoutBadgeResponse> success)
		{
			// Badge IDs for disposal arrive as a sequence of strings, while the single-badge calls
			// use long IDs. The sequence goes into the request without conversion.
			foreach (var step in InternalSend("Badge/PayoutBadge", new PayoutBadgeRequest() 
			{
				// ユーザーバッジIDs
				UserBadgeIds = userBadgeIds,
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// バッジ破棄
		/// </summary>
		/// <param name="userBadgeIds">ユーザーバッジIDs</param>
		public IEnumerator PayoutBadge(IEnumerable<string> userBadgeIds, Action<PayoutBadgeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// An empty sequence is not rejected here and is placed in the request like any other.
			foreach (var step in InternalSend("Badge/PayoutBadge", new PayoutBadgeRequest() 
			{
				// ユーザーバッジIDs
				UserBadgeIds = userBadgeIds,
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// 作成素材情報の取得
		/// </summary>
		/// <param name="userBadgeId">USERバッジID</param>
		public IEnumerator GetBadgeCompositionItem(long userBadgeId, Action<GetBadgeCompositionItemResponse> success)
		{
			// The result reaches the caller only through success, because the coroutine yields
			// steps but produces no value of its own.
			foreach (var step in InternalSend("Badge/GetBadgeCompositionItem", new GetBadgeCompositionItemRequest() 
			{
				// USERバッジID BIGINT(20)
				UserBadgeId = userBadgeId,
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// 作成素材情報の取得
		/// </summary>
		/// <param name="userBadgeId">USERバッジID</param>
		public IEnumerator GetBadgeCompositionItem(long userBadgeId, Action<GetBadgeCompositionItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// If InternalSend invokes error instead of success, nothing in this method reacts,
			// since all outcome handling is left to the callbacks.
			foreach (var step in InternalSend("Badge/GetBadgeCompositionItem", new GetBadgeCompositionItemRequest() 
			{
				// USERバッジID BIGINT(20)
				UserBadgeId = userBadgeId,
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// キャンペーンリストを取得する
		/// </summary>
		public IEnumerator GetCampaignList(Action<GetCampaignListResponse> success)
		{
			// The campaign list request has no fields, and each start of the returned coroutine
			// builds a new empty request.
			foreach (var step in InternalSend("Campaign/GetCampaignList", new GetCampaignListRequest() 
			{
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// キャンペーンリストを取得する
		/// </summary>
		public IEnumerator GetCampaignList(Action<GetCampaignListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// Uses the same path as the short overload and forwards the caller's callbacks.
			foreach (var step in InternalSend("Campaign/GetCampaignList", new GetCampaignListRequest() 
			{
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// シリアル入力によるキャンペーン特典を得る
		/// </summary>
		/// <param name="campaignId">キャンペーンID</param>
		/// <param name="serialCode">シリアルコード</param>
		public IEnumerator UseSerialCode(int campaignId, string serialCode, Action<UseSerialCodeResponse> success)
		{
			// The serial code string goes into the request exactly as given, so any whitespace or
			// case handling is up to the caller.
			foreach (var step in InternalSend("Campaign/UseSerialCode", new UseSerialCodeRequest() 
			{
				// キャンペーンID
				CampaignId = campaignId,
				// シリアルコード
				SerialCode = serialCode,
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// シリアル入力によるキャンペーン特典を得る
		/// </summary>
		/// <param name="campaignId">キャンペーンID</param>
		/// <param name="serialCode">シリアルコード</param>
		public IEnumerator UseSerialCode(int campaignId, string serialCode, Action<UseSerialCodeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// Enumerating a fresh coroutine from this method twice sends the request twice,
			// because nothing here guards against repeats.
			foreach (var step in InternalSend("Campaign/UseSerialCode", new UseSerialCodeRequest() 
			{
				// キャンペーンID
				CampaignId = campaignId,
				// シリアルコード
				SerialCode = serialCode,
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// フレンドリストを取得する
		/// </summary>
		public IEnumerator GetFavoriteUserList(Action<GetFavoriteUserListResponse> success)
		{
			// The friend list request is empty. The Favorite/ path prefix selects the server area
			// for this call and the two calls below.
			foreach (var step in InternalSend("Favorite/GetFavoriteUserList", new GetFavoriteUserListRequest() 
			{
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// フレンドリストを取得する
		/// </summary>
		public IEnumerator GetFavoriteUserList(Action<GetFavoriteUserListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// Forwards error, cancellation and progress for the friend list fetch.
			foreach (var step in InternalSend("Favorite/GetFavoriteUserList", new GetFavoriteUserListRequest() 
			{
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// フレンド追加
		/// </summary>
		/// <param name="targetUserId">対象ユーザID</param>
		public IEnumerator AddFavoriteUser(long targetUserId, Action<AddFavoriteUserResponse> success)
		{
			// targetUserId is a long sent unchanged. Adding a user who is already on the list is
			// not detected here.
			foreach (var step in InternalSend("Favorite/AddFavoriteUser", new AddFavoriteUserRequest() 
			{
				// 対象ユーザID
				TargetUserId = targetUserId,
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// フレンド追加
		/// </summary>
		/// <param name="targetUserId">対象ユーザID</param>
		public IEnumerator AddFavoriteUser(long targetUserId, Action<AddFavoriteUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// The target ID has the same long shape used by RemoveFavoriteUser and the blacklist
			// calls.
			foreach (var step in InternalSend("Favorite/AddFavoriteUser", new AddFavoriteUserRequest() 
			{
				// 対象ユーザID
				TargetUserId = targetUserId,
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// フレンド削除
		/// </summary>
		/// <param name="targetUserId">対象ユーザID</param>
		public IEnumerator RemoveFavoriteUser(long targetUserId, Action<RemoveFavoriteUserResponse> success)
		{
			// Only the target ID is sent, and whether the user is on the list is not checked
			// before sending.
			foreach (var step in InternalSend("Favorite/RemoveFavoriteUser", new RemoveFavoriteUserRequest() 
			{
				// 対象ユーザID
				TargetUserId = targetUserId,
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// フレンド削除
		/// </summary>
		/// <param name="targetUserId">対象ユーザID</param>
		public IEnumerator RemoveFavoriteUser(long targetUserId, Action<RemoveFavoriteUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// Same friend-removal request as the short overload, with the caller's callbacks
			// forwarded.
			foreach (var step in InternalSend("Favorite/RemoveFavoriteUser", new RemoveFavoriteUserRequest() 
			{
				// 対象ユーザID
				TargetUserId = targetUserId,
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// ブラックリストを取得する 
		/// </summary>
		public IEnumerator GetBlacklistUserList(Action<GetBlacklistUserListResponse> success)
		{
			// Fetches the blacklist with an empty request under the Blacklist/ path.
			foreach (var step in InternalSend("Blacklist/GetBlacklistUserList", new GetBlacklistUserListRequest() 
			{
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// ブラックリストを取得する 
		/// </summary>
		public IEnumerator GetBlacklistUserList(Action<GetBlacklistUserListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// Forwards the caller's error handler and the optional cancellation and progress
			// callbacks.
			foreach (var step in InternalSend("Blacklist/GetBlacklistUserList", new GetBlacklistUserListRequest() 
			{
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// ブラックリスト登録
		/// </summary>
		/// <param name="targetUserId">対象ユーザID</param>
		public IEnumerator AddBlacklistUser(long targetUserId, Action<AddBlacklistUserResponse> success)
		{
			// No check against the friend list is made here, so the same ID can be sent to both
			// AddFavoriteUser and AddBlacklistUser.
			foreach (var step in InternalSend("Blacklist/AddBlacklistUser", new AddBlacklistUserRequest() 
			{
				// 対象ユーザID
				TargetUserId = targetUserId,
				
			}, success, null, null, null))
				yield return step;
		}

		/// <summary>
		/// ブラックリスト登録
		/// </summary>
		/// <param name="targetUserId">対象ユーザID</param>
		public IEnumerator AddBlacklistUser(long targetUserId, Action<AddBlacklistUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// Same blacklist registration request as the short overload, with the callbacks
			// forwarded.
			foreach (var step in InternalSend("Blacklist/AddBlacklistUser", new AddBlacklistUserRequest() 
			{
				// 対象ユーザID
				TargetUserId = targetUserId,
				
			}, success, error, throwIfCancelRequested, reportProgress))
				yield return step;
		}

		/// <summary>
		/// ブラックリスト削除
		/// </summary>
		/// <param name="targetUserId">対象ユーザID</param>
		public IEnumerator RemoveBlacklistUser(long targetUserId, Action<RemoveBlacklistUserResponse> success)
		{
			// Blacklist removal has no full overload beside it here, so this call always passes
			// null for error, cancellation and progress.
			foreach (var step in InternalSend("Blacklist/RemoveBlacklistUser", new RemoveBlacklistUserRequest() 
			{
				// 対象ユーザID
				TargetUserId = targetUserId,
				
			}, success, null, null, null))
				yield return step;
		}
	}
}
