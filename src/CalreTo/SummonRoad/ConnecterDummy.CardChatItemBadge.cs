/*
 * Stands in for the card, badge, chat, item, shop, campaign and favorite-user calls of
 * ConnecterInterface by serving canned responses, so no request is sent anywhere. Each call has a
 * short overload that forwards to a full overload, passing null for the error handler, the
 * cancellation check and the progress reporter. The full overload is an iterator. On its first
 * step it asks HandleError whether to stop; if not, it fetches a positional object array from
 * GetDummySuccess, keyed by the method's name, casts the entries into the matching response and
 * passes that response to success. None of these methods read their request arguments, the
 * cancellation check or the progress reporter, and each coroutine ends after yielding null once.
 */
namespace CalreTo.SummonRoad
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using UnityEngine;

  public partial class ConnecterDummy : ConnecterInterface
  {
    /// <summary>
    /// カードロック状態書き換え
    /// </summary>
    public IEnumerator UpdateCardLock(string usercardId, int lockflag, Action<UpdateCardLockResponse> success)
    {
      // This overload is not an iterator, so it only builds the full overload's enumerator.
      // Nothing in that body runs, and success is not called, until the caller first calls
      // MoveNext on the returned enumerator.
      return UpdateCardLock(usercardId, lockflag, success, null, null, null);
    }

    /// <summary>
    /// カードロック状態書き換え
    /// </summary>
    public IEnumerator UpdateCardLock(string usercardId, int lockflag, Action<UpdateCardLockResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      // This check runs on the first MoveNext, not when the method is called. When HandleError
      // returns true, success is skipped and only the trailing yield remains, so the caller gets
      // the same one-step coroutine on both paths.
      if (!HandleError(error))
      {
        // The key is the literal method name. The returned array is read purely by position, so
        // its order must match the casts that follow: index 0 is Rescode and index 1 is IsLock.
        var arguments = GetDummySuccess("UpdateCardLock");
        // Unboxing with (int) needs an entry that is exactly a boxed int. A boxed long throws
        // InvalidCastException and a null entry throws NullReferenceException, out of MoveNext and
        // before success runs. A null success also throws here, because the delegate is invoked
        // without a check. The reported lock state comes only from the canned data, never from
        // lockflag.
        success(new UpdateCardLockResponse(){Rescode = (int)arguments[0],IsLock=(int)arguments[1]});
      }
      // This yield comes after success has already run, so the callback fires synchronously inside
      // the first step. The second MoveNext returns false.
      yield return null;
    }

    /// <summary>
    /// カード合成
    /// </summary>
    public IEnumerator CompositionCard(string userCardId, string money, Action<CompositionCardResponse> success)
    {
      // Passing null for error means HandleError receives null here. Whatever it returns for that
      // null still decides whether success is invoked.
      return CompositionCard(userCardId, money, success, null, null, null);
    }

    /// <summary>
    /// カード合成
    /// </summary>
    public IEnumerator CompositionCard(string userCardId, string money, Action<CompositionCardResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        // The array needs four entries: 0 Rescode and 1 Money as boxed ints, 2 the card list and 3
        // the deck list.
        var arguments = GetDummySuccess("CompositionCard");
        // A null entry at index 2 or 3 passes the reference cast and leaves that list null in the
        // response, while a null at 0 or 1 throws on unboxing. The request's money is a string and
        // is ignored; the response's Money is the int taken from index 1.
        success(new CompositionCardResponse(){Rescode = (int)arguments[0],Money=(int)arguments[1],UserCardList = (System.Collections.Generic.List<LitJson.CalreTo.UserDetailCardContainer>)arguments[2],UserDeckList = (System.Collections.Generic.List<LitJson.CalreTo.UserDeckContainer>)arguments[3]});
      }
      // On the path where HandleError returns true, this yield is all the coroutine does.
      yield return null;
    }

    /// <summary>
    /// カード合成(EX)
    /// </summary>
    public IEnumerator CompositionCardEx(string userCardId, string money, int beforeLv, int afterLv, Action<CompositionCardExResponse> success)
    {
      // beforeLv and afterLv are forwarded, but the full overload reads them no more than any
      // other request argument.
      return CompositionCardEx(userCardId, money, beforeLv, afterLv, success, null, null, null);
    }

    /// <summary>
    /// カード合成(EX)
    /// </summary>
    public IEnumerator CompositionCardEx(string userCardId, string money, int beforeLv, int afterLv, Action<CompositionCardExResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        // This call has its own key, so it can be served data separate from CompositionCard even
        // though the layout is the same four entries: Rescode, Money, card list, deck list.
        var arguments = GetDummySuccess("CompositionCardEx");
        success(new CompositionCardExResponse(){Rescode = (int)arguments[0],Money=(int)arguments[1],UserCardList = (System.Collections.Generic.List<LitJson.CalreTo.UserDetailCardContainer>)arguments[2],UserDeckList = (System.Collections.Generic.List<LitJson.CalreTo.UserDeckContainer>)arguments[3]});
      }
      yield return null;
    }

    /// <summary>
    /// 進化一覧取得
    /// </summary>
    /// <param name="userCardId">参加するユーザカードID</param>
    public IEnumerator GetEvolutionInfo(string userCardId, Action<GetEvolutionInfoResponse> success)
    {
      // The result depends only on what GetDummySuccess returns for this key; the userCardId
      // passed in does not select anything.
      return GetEvolutionInfo(userCardId, success, null, null, null);
    }

    /// <summary>
    /// 進化一覧取得
    /// </summary>
    /// <param name="userCardId">参加するユーザカードID</param>
    public IEnumerator GetEvolutionInfo(string userCardId, Action<GetEvolutionInfoResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        // This response has no Rescode, so index 0 is the list of master cards after evolution, 1
        // the evolution info and 2 the user items. An array that starts with a boxed result code
        // fails the first cast with InvalidCastException.
        var arguments = GetDummySuccess("GetEvolutionInfo");
        success(new GetEvolutionInfoResponse(){EvolutionAfterCard = (System.Collections.Generic.List<LitJson.CalreTo.MasterCardContainer>)arguments[0],EvolutionInfo = (System.Collections.Generic.List<LitJson.CalreTo.EvolutionContainer>)arguments[1],UserItemList = (System.Collections.Generic.List<LitJson.CalreTo.UserItemContainer>)arguments[2]});
      }
      yield return null;
    }

    /// <summary>
    /// 進化
    /// </summary>
    /// <param name="userCardId">参加するユーザカードID</param>
    public IEnumerator EvolutionCard(string userCardId, Action<EvolutionCardResponse> success)
    {
      // Like every short overload, this one leaves cancellation and progress null, which costs
      // nothing since the full overload never calls either.
      return EvolutionCard(userCardId, success, null, null, null);
    }

    /// <summary>
    /// 進化
    /// </summary>
    /// <param name="userCardId">参加するユーザカードID</param>
    public IEnumerator EvolutionCard(string userCardId, Action<EvolutionCardResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        // This is the longest layout here, with ten entries: 0 Rescode, 1 State, 2 Money, 3 result
        // cards, 4 user cards, 5 decks, 6 badges, 7 items, 8 NumPaybackTicket, 9 Ticket. Indices 0
        // to 2, 8 and 9 must be boxed ints, and an array of only nine entries throws
        // IndexOutOfRangeException when index 9 is read.
        var arguments = GetDummySuccess("EvolutionCard");
        // The response is fully built before success is called, so a failed cast on any entry
        // means success is never invoked and the caller sees only the exception.
        success(new EvolutionCardResponse(){Rescode = (int)arguments[0],State = (int)arguments[1],Money = (int)arguments[2],ResultCardList = (System.Collections.Generic.List<LitJson.CalreTo.UserDetailCardContainer>)arguments[3],UserCardList = (System.Collections.Generic.List<LitJson.CalreTo.UserDetailCardContainer>)arguments[4],UserDeckList = (System.Collections.Generic.List<LitJson.CalreTo.UserDeckContainer>)arguments[5],UserBadgeList = (System.Collections.Generic.List<LitJson.CalreTo.UserBadgeContainer>)arguments[6],UserItemList = (System.Collections.Generic.List<LitJson.CalreTo.UserItemContainer>)arguments[7],NumPaybackTicket = (int)arguments[8],Ticket = (int)arguments[9]});
      }
      yield return null;
    }

    /// <summary>
    /// デッキ更新
    /// </summary>
    public IEnumerator UpdateDeck(long userCardId, int deckId, int pos, Action<UpdateDeckResponse> success)
    {
      // userCardId is a long here, while the composition calls take it as a string. deckId and pos
      // are passed along but ignored.
      return UpdateDeck(userCardId, deckId, pos, success, null, null, null);
    }

    /// <summary>
    /// デッキ更新
    /// </summary>
    public IEnumerator UpdateDeck(long userCardId, int deckId, int pos, Action<UpdateDeckResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        // Two entries are read: the Rescode, then the deck list at index 1.
        var arguments = GetDummySuccess("UpdateDeck");
        success(new UpdateDeckResponse(){Rescode = (int)arguments[0],UserDeckList = (System.Collections.Generic.List<LitJson.CalreTo.UserDeckContainer>)arguments[1]});
      }
      yield return null;
    }

    /// <summary>
    /// 所持カード枠拡張
    /// </summary>
    public IEnumerator ExtendCardMax(Action<ExtendCardMaxResponse> success)
    {
      // This call takes no request data, so only the callbacks are forwarded.
      return ExtendCardMax(success, null, null, null);
    }

    /// <summary>
    /// 所持カード枠拡張
    /// </summary>
    public IEnumerator ExtendCardMax(Action<ExtendCardMaxResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        // A one-entry array is enough, because only index 0 (Rescode) is read and any extra
        // entries are ignored.
        var arguments = GetDummySuccess("ExtendCardMax");
        success(new ExtendCardMaxResponse(){Rescode = (int)arguments[0]});
      }
      yield return null;
    }

    /// <summary>
    /// チャットメッセージ取得
    /// </summary>
    public IEnumerator GetChatRoom(int chatGetType, string keyword, string roomId, int offset, int limit, bool iconTalk, bool iconFriend, bool iconQuestion, bool iconRequest, Action<GetChatRoomResponse> success)
    {
      // All nine filter and paging arguments are dropped by the full overload, so offset and limit
      // do not page the canned ChatList.
      return GetChatRoom(chatGetType, keyword, roomId, offset, limit, iconTalk, iconFriend, iconQuestion, iconRequest, success, null, null, null);
    }

    /// <summary>
    /// チャットメッセージ取得
    /// </summary>
    public IEnumerator GetChatRoom(int chatGetType, string keyword, string roomId, int offset, int limit, bool iconTalk, bool iconFriend, bool iconQuestion, bool iconRequest, Action<GetChatRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        var arguments = GetDummySuccess("GetChatRoom");
        // Index 1 is a list of room containers, whereas GetChatList and SendChat place message
        // containers at the same position.
        success(new GetChatRoomResponse(){Rescode = (int)arguments[0],ChatList = (System.Collections.Generic.List<LitJson.CalreTo.ChatRoomContainer>)arguments[1]});
      }
      yield return null;
    }

    /// <summary>
    /// チャットメッセージリスト取得
    /// </summary>
    public IEnumerator GetChatList(int chatType, int chatGetType, long chatId, string roomId, int offset, int limit, Action<GetChatListResponse> success)
    {
      // chatId, roomId and the paging values have no effect; only the key GetChatList selects the
      // data.
      return GetChatList(chatType, chatGetType, chatId, roomId, offset, limit, success, null, null, null);
    }

    /// <summary>
    /// チャットメッセージリスト取得
    /// </summary>
    public IEnumerator GetChatList(int chatType, int chatGetType, long chatId, string roomId, int offset, int limit, Action<GetChatListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        // There are three entries: Rescode, the message list and ChatCount. ChatCount is taken as
        // stored and is not derived from the list's length, so a canned array with three messages
        // and a count of 10 is passed through unchanged.
        var arguments = GetDummySuccess("GetChatList");
        success(new GetChatListResponse(){Rescode = (int)arguments[0],ChatList = (System.Collections.Generic.List<LitJson.CalreTo.ChatContainer>)arguments[1],ChatCount = (int)arguments[2]});
      }
      yield return null;
    }

    /// <summary>
    /// チャット投稿
    /// </summary>
    public IEnumerator SendChat(int chatType, string roomId, int offset, int limit, string message, Action<SendChatResponse> success)
    {
      // message is dropped, so nothing in these methods makes a posted message show up in later
      // GetChatList results.
      return SendChat(chatType, roomId, offset, limit, message, success, null, null, null);
    }

    /// <summary>
    /// チャット投稿
    /// </summary>
    public IEnumerator SendChat(int chatType, string roomId, int offset, int limit, string message, Action<SendChatResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        // This is the same three-entry layout as GetChatList, read under its own key.
        var arguments = GetDummySuccess("SendChat");
        success(new SendChatResponse(){Rescode = (int)arguments[0],ChatList = (System.Collections.Generic.List<LitJson.CalreTo.ChatContainer>)arguments[1],ChatCount = (int)arguments[2]});
      }
      yield return null;
    }

    /// <summary>
    /// チャットルーム作成
    /// </summary>
    public IEnumerator CreateChatRoom(string name, string info, int type, Action<CreateChatRoomResponse> success)
    {
      // name, info and type never reach the response; the room comes only from the canned data.
      return CreateChatRoom(name, info, type, success, null, null, null);
    }

    /// <summary>
    /// チャットルーム作成
    /// </summary>
    public IEnumerator CreateChatRoom(string name, string info, int type, Action<CreateChatRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        // Room is a list even though one room is created, and it sits at index 1 after the
        // Rescode.
        var arguments = GetDummySuccess("CreateChatRoom");
        success(new CreateChatRoomResponse(){Rescode = (int)arguments[0],Room = (System.Collections.Generic.List<LitJson.CalreTo.ChatRoomContainer>)arguments[1]});
      }
      yield return null;
    }

    /// <summary>
    /// チャットルーム情報更新
    /// </summary>
    public IEnumerator UpdateChatRoom(string roomId, string name, string info, int type, Action<UpdateChatRoomResponse> success)
    {
      // roomId is ignored, so updating a room that was never created still returns the canned
      // result.
      return UpdateChatRoom(roomId, name, info, type, success, null, null, null);
    }

    /// <summary>
    /// チャットルーム情報更新
    /// </summary>
    public IEnumerator UpdateChatRoom(string roomId, string name, string info, int type, Action<UpdateChatRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        // This is the only call here that reads a string at index 1 (ErrorMsg), which pushes the
        // room list to index 2. The (string) cast accepts a null entry but throws on any
        // non-string one.
        var arguments = GetDummySuccess("UpdateChatRoom");
        success(new UpdateChatRoomResponse(){Rescode = (int)arguments[0], ErrorMsg = (string)arguments[1], Room = (System.Collections.Generic.List<LitJson.CalreTo.ChatRoomContainer>)arguments[2]});
      }
      yield return null;
    }

    /// <summary>
    /// チャットルーム削除
    /// </summary>
    public IEnumerator DeleteChatRoom(string roomId, Action<DeleteChatRoomResponse> success)
    {
      // Deleting the same roomId twice is not detected, because the id is never read.
      return DeleteChatRoom(roomId, success, null, null, null);
    }

    /// <summary>
    /// チャットルーム削除
    /// </summary>
    public IEnumerator DeleteChatRoom(string roomId, Action<DeleteChatRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        var arguments = GetDummySuccess("DeleteChatRoom");
        // Only Rescode is read, so a one-entry array is enough.
        success(new DeleteChatRoomResponse(){Rescode = (int)arguments[0]});
      }
      yield return null;
    }

    /// <summary>
    /// チャット可能バルーン取得
    /// </summary>
    public IEnumerator GetChatBalloon(bool clan, bool room, Action<GetChatBalloonResponse> success)
    {
      // The clan and room flags do not filter anything in the canned response.
      return GetChatBalloon(clan, room, success, null, null, null);
    }

    /// <summary>
    /// チャット可能バルーン取得
    /// </summary>
    public IEnumerator GetChatBalloon(bool clan, bool room, Action<GetChatBalloonResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        var arguments = GetDummySuccess("GetChatBalloon");
        // There is no Rescode here: index 0 is the balloon list and is the only entry read.
        success(new GetChatBalloonResponse(){Balloon = (System.Collections.Generic.List<LitJson.CalreTo.ChatBalloonContainer>)arguments[0]});
      }
      yield return null;
    }

    /// <summary>
    /// 所持アイテムリスト取得
    /// </summary>
    public IEnumerator GetUserItemList(Action<GetUserItemListResponse> success)
    {
      return GetUserItemList(success, null, null, null);
    }

    /// <summary>
    /// 所持アイテムリスト取得
    /// </summary>
    public IEnumerator GetUserItemList(Action<GetUserItemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        var arguments = GetDummySuccess("GetUserItemList");
        // This is a single entry at index 0, the item list, with no result code in front of it.
        success(new GetUserItemListResponse(){UserItemList = (System.Collections.Generic.List<LitJson.CalreTo.UserItemContainer>)arguments[0]});
      }
      yield return null;
    }

    /// <summary>
    /// 限界突破アイテム使用
    /// </summary>
    public IEnumerator UseAwakeItem(string itemId, string userCardId, Action<UseAwakeItemResponse> success)
    {
      // itemId and userCardId are dropped, so using any item on any card gives the same canned
      // outcome.
      return UseAwakeItem(itemId, userCardId, success, null, null, null);
    }

    /// <summary>
    /// 限界突破アイテム使用
    /// </summary>
    public IEnumerator UseAwakeItem(string itemId, string userCardId, Action<UseAwakeItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        var arguments = GetDummySuccess("UseAwakeItem");
        // The layout is 0 Rescode, 1 items, 2 cards. An array built in card-then-item order fails
        // the cast at index 1 whenever the two entries are non-null lists of different element
        // types.
        success(new UseAwakeItemResponse(){Rescode = (int)arguments[0],UserItemList = (System.Collections.Generic.List<LitJson.CalreTo.UserItemContainer>)arguments[1],UserCardList = (System.Collections.Generic.List<LitJson.CalreTo.UserDetailCardContainer>)arguments[2]});
      }
      yield return null;
    }

    /// <summary>
    /// ショップアイテムリスト取得
    /// </summary>
    public IEnumerator GetShopItemList(Action<GetShopItemListResponse> success)
    {
      return GetShopItemList(success, null, null, null);
    }

    /// <summary>
    /// ショップアイテムリスト取得
    /// </summary>
    public IEnumerator GetShopItemList(Action<GetShopItemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        var arguments = GetDummySuccess("GetShopItemList");
        // There are four entries, with ShopSaleMode last as a boxed int at index 3.
        success(new GetShopItemListResponse(){Rescode = (int)arguments[0],ShopItemList = (System.Collections.Generic.List<LitJson.CalreTo.ShopItemContainer>)arguments[1],ShopMedalList = (System.Collections.Generic.List<LitJson.CalreTo.ShopMedalContainer>)arguments[2],ShopSaleMode = (int)arguments[3]});
      }
      yield return null;
    }

    /// <summary>
    /// 商品購入
    /// </summary>
    public IEnumerator BuyShopItem(int shopId, int amount, Action<BuyShopItemResponse> success)
    {
      // amount is not applied, so buying one or many gives the same canned response.
      return BuyShopItem(shopId, amount, success, null, null, null);
    }

    /// <summary>
    /// 商品購入
    /// </summary>
    public IEnumerator BuyShopItem(int shopId, int amount, Action<BuyShopItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        var arguments = GetDummySuccess("BuyShopItem");
        // There are five entries: Rescode, UserBase (as a list), shop items, shop cards,
        // ShopSaleMode. This response carries ShopCardList where GetShopItemList carries
        // ShopMedalList at index 2, so arrays for the two keys are not interchangeable.
        success(new BuyShopItemResponse(){Rescode = (int)arguments[0],UserBase = (System.Collections.Generic.List<LitJson.CalreTo.UserBaseContainer>)arguments[1],ShopItemList = (System.Collections.Generic.List<LitJson.CalreTo.ShopItemContainer>)arguments[2],ShopCardList = (System.Collections.Generic.List<LitJson.CalreTo.ShopCardContainer>)arguments[3],ShopSaleMode = (int)arguments[4]});
      }
      yield return null;
    }

    /// <summary>
    /// 所持バッジリスト取得
    /// </summary>
    public IEnumerator GetUserBadgeList(Action<GetUserBadgeListResponse> success)
    {
      return GetUserBadgeList(success, null, null, null);
    }

    /// <summary>
    /// 所持バッジリスト取得
    /// </summary>
    public IEnumerator GetUserBadgeList(Action<GetUserBadgeListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        var arguments = GetDummySuccess("GetUserBadgeList");
        // There is no Rescode: index 0 is the badge list and index 1 the card list.
        success(new GetUserBadgeListResponse(){UserBadgeList = (System.Collections.Generic.List<LitJson.CalreTo.UserBadgeContainer>)arguments[0],UserCardList = (System.Collections.Generic.List<LitJson.CalreTo.UserDetailCardContainer>)arguments[1]});
      }
      yield return null;
    }

    /// <summary>
    /// バッジ合成
    /// </summary>
    public IEnumerator CompositionBadge(long userBadgeId, int numItem, Action<CompositionBadgeResponse> success)
    {
      // numItem is ignored, so the number of items spent does not change the canned result.
      return CompositionBadge(userBadgeId, numItem, success, null, null, null);
    }

    /// <summary>
    /// バッジ合成
    /// </summary>
    public IEnumerator CompositionBadge(long userBadgeId, int numItem, Action<CompositionBadgeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        var arguments = GetDummySuccess("CompositionBadge");
        // There are six entries: 0 Rescode, 1 MaxNum, 2 badge items, 3 cards, 4 badges, 5 items.
        // GetBadgeCompositionItem reads MaxNum and the badge items from indices 0 and 1, one
        // position earlier, because it has no Rescode.
        success(new CompositionBadgeResponse(){Rescode = (int)arguments[0],MaxNum = (int)arguments[1],BadgeItemList = (System.Collections.Generic.List<LitJson.CalreTo.BadgeItemContainer>)arguments[2],UserCardList = (System.Collections.Generic.List<LitJson.CalreTo.UserDetailCardContainer>)arguments[3],UserBadgeList = (System.Collections.Generic.List<LitJson.CalreTo.UserBadgeContainer>)arguments[4],UserItemList = (System.Collections.Generic.List<LitJson.CalreTo.UserItemContainer>)arguments[5]});
      }
      yield return null;
    }

    /// <summary>
    /// バッジ装着
    /// </summary>
    public IEnumerator EquipBadge(bool equipflg, int position, long userBadgeId, long userCardId, Action<EquipBadgeResponse> success)
    {
      // equipflg, position and both ids are dropped, so every value of equipflg yields the same
      // canned result.
      return EquipBadge(equipflg, position, userBadgeId, userCardId, success, null, null, null);
    }

    /// <summary>
    /// バッジ装着
    /// </summary>
    public IEnumerator EquipBadge(bool equipflg, int position, long userBadgeId, long userCardId, Action<EquipBadgeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        var arguments = GetDummySuccess("EquipBadge");
        success(new EquipBadgeResponse(){Rescode = (int)arguments[0],UserCardList = (System.Collections.Generic.List<LitJson.CalreTo.UserDetailCardContainer>)arguments[1],UserBadgeList = (System.Collections.Generic.List<LitJson.CalreTo.UserBadgeContainer>)arguments[2]});
      }
      yield return null;
    }

    /// <summary>
    /// バッジ装着(一括)
    /// </summary>
    public IEnumerator EquipBadgeMulti(IEnumerable<string> userBadgeIds, long userCardId, Action<EquipBadgeMultiResponse> success)
    {
      // userBadgeIds is never enumerated, so a lazy sequence passed here is not evaluated and none
      // of its side effects occur.
      return EquipBadgeMulti(userBadgeIds, userCardId, success, null, null, null);
    }

    /// <summary>
    /// バッジ装着(一括)
    /// </summary>
    public IEnumerator EquipBadgeMulti(IEnumerable<string> userBadgeIds, long userCardId, Action<EquipBadgeMultiResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        // This is the same three-entry layout as EquipBadge (Rescode, cards, badges), but under
        // its own key.
        var arguments = GetDummySuccess("EquipBadgeMulti");
        success(new EquipBadgeMultiResponse(){Rescode = (int)arguments[0],UserCardList = (System.Collections.Generic.List<LitJson.CalreTo.UserDetailCardContainer>)arguments[1],UserBadgeList = (System.Collections.Generic.List<LitJson.CalreTo.UserBadgeContainer>)arguments[2]});
      }
      yield return null;
    }

    /// <summary>
    /// バッジロック状態切り替え
    /// </summary>
    public IEnumerator UpdateBadgeLock(int lockflg, long userBadgeId, Action<UpdateBadgeLockResponse> success)
    {
      // The lock flag comes before the id here, the reverse of UpdateCardLock's argument order.
      return UpdateBadgeLock(lockflg, userBadgeId, success, null, null, null);
    }

    /// <summary>
    /// バッジロック状態切り替え
    /// </summary>
    public IEnumerator UpdateBadgeLock(int lockflg, long userBadgeId, Action<UpdateBadgeLockResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        var arguments = GetDummySuccess("UpdateBadgeLock");
        // IsLock is copied from index 1 of the canned data, not from lockflg.
        success(new UpdateBadgeLockResponse(){Rescode = (int)arguments[0],IsLock=(int)arguments[1]});
      }
      yield return null;
    }
    /// <summary>
    /// バッジ売却
    /// </summary>
    public IEnumerator PayoutBadge(IEnumerable<string> userBadgeIds, Action<PayoutBadgeResponse> success)
    {
      // As in EquipBadgeMulti, the id sequence is passed through but never enumerated.
      return PayoutBadge(userBadgeIds, success, null, null, null);
    }

    /// <summary>
    /// バッジ売却
    /// </summary>
    public IEnumerator PayoutBadge(IEnumerable<string> userBadgeIds, Action<PayoutBadgeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        var arguments = GetDummySuccess("PayoutBadge");
        // Money is the last entry here, at index 2 after the badge list, whereas the composition
        // calls put it at index 1.
        success(new PayoutBadgeResponse(){Rescode = (int)arguments[0],UserBadgeList = (System.Collections.Generic.List<LitJson.CalreTo.UserBadgeContainer>)arguments[1],Money = (int)arguments[2]});
      }
      yield return null;
    }

    /// <summary>
    /// バッジ合成候補取得
    /// </summary>
    public IEnumerator GetBadgeCompositionItem(long userBadgeId, Action<GetBadgeCompositionItemResponse> success)
    {
      // userBadgeId does not choose which candidates come back.
      return GetBadgeCompositionItem(userBadgeId, success, null, null, null);
    }

    /// <summary>
    /// バッジ合成候補取得
    /// </summary>
    public IEnumerator GetBadgeCompositionItem(long userBadgeId, Action<GetBadgeCompositionItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        var arguments = GetDummySuccess("GetBadgeCompositionItem");
        success(new GetBadgeCompositionItemResponse(){MaxNum = (int)arguments[0],BadgeItemList = (System.Collections.Generic.List<LitJson.CalreTo.BadgeItemContainer>)arguments[1]});
      }
      yield return null;
    }

    /// <summary>
    /// キャンペーンリスト取得
    /// </summary>
    public IEnumerator GetCampaignList(Action<GetCampaignListResponse> success)
    {
      return GetCampaignList(success, null, null, null);
    }

    /// <summary>
    /// キャンペーンリスト取得
    /// </summary>
    public IEnumerator GetCampaignList(Action<GetCampaignListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        var arguments = GetDummySuccess("GetCampaignList");
        // Index 0 is read with a string cast, so a null entry gives a null InvitedCode instead of
        // an exception; index 1 is the campaign list.
        success(new GetCampaignListResponse(){InvitedCode = (string)arguments[0],CampaignList = (System.Collections.Generic.List<LitJson.CalreTo.CampaignContainer>)arguments[1]});
      }
      yield return null;
    }

    /// <summary>
    /// シリアルコード使用
    /// </summary>
    public IEnumerator UseSerialCode(int campaignId, string serialCode, Action<UseSerialCodeResponse> success)
    {
      // serialCode is ignored, so any code, including an empty one, gets the same canned result.
      return UseSerialCode(campaignId, serialCode, success, null, null, null);
    }

    /// <summary>
    /// シリアルコード使用
    /// </summary>
    public IEnumerator UseSerialCode(int campaignId, string serialCode, Action<UseSerialCodeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        var arguments = GetDummySuccess("UseSerialCode");
        // The layout is Rescode then the campaign list. The campaign list sits at index 1, as in
        // GetCampaignList, but index 0 is an int here and a string there.
        success(new UseSerialCodeResponse(){Rescode = (int)arguments[0],CampaignList = (System.Collections.Generic.List<LitJson.CalreTo.CampaignContainer>)arguments[1]});
      }
      yield return null;
    }

    /// <summary>
    /// お気に入りユーザ一覧取得
    /// </summary>
    public IEnumerator GetFavoriteUserList(Action<GetFavoriteUserListResponse> success)
    {
      return GetFavoriteUserList(success, null, null, null);
    }

    /// <summary>
    /// お気に入りユーザ一覧取得
    /// </summary>
    public IEnumerator GetFavoriteUserList(Action<GetFavoriteUserListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        var arguments = GetDummySuccess("GetFavoriteUserList");
        // There is no Rescode; the user list is the only entry read.
        success(new GetFavoriteUserListResponse(){UserList = (System.Collections.Generic.List<LitJson.CalreTo.UserListContainer>)arguments[0]});
      }
      yield return null;
    }

    /// <summary>
    /// お気に入りユーザ追加
    /// </summary>
    public IEnumerator AddFavoriteUser(long targetUserId, Action<AddFavoriteUserResponse> success)
    {
      // targetUserId is ignored, so adding the same user twice is not detected and UserList comes
      // only from the canned data.
      return AddFavoriteUser(targetUserId, success, null, null, null);
    }

    /// <summary>
    /// お気に入りユーザ追加
    /// </summary>
    public IEnumerator AddFavoriteUser(long targetUserId, Action<AddFavoriteUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        var arguments = GetDummySuccess("AddFavoriteUser");
        success(new AddFavoriteUserResponse(){Rescode = (int)arguments[0],UserList = (System.Collections.Generic.List<LitJson.CalreTo.UserListContainer>)arguments[1]});
      }
      yield return null;
    }

    /// <summary>
    /// お気に入りユーザ削除
    /// </summary>
    public IEnumerator RemoveFavoriteUser(long targetUserId, Action<RemoveFavoriteUserResponse> success)
    {
      // Removing a user that was never added still returns the canned list, because targetUserId
      // is never read.
      return RemoveFavoriteUser(targetUserId, success, null, null, null);
    }

    /// <summary>
    /// お気に入りユーザ削除
    /// </summary>
    public IEnumerator RemoveFavoriteUser(long targetUserId, Action<RemoveFavoriteUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
    {
      if (!HandleError(error))
      {
        // This is the same two-entry layout as AddFavoriteUser (Rescode, then the user list),
        // under its own key.
        var arguments = GetDummySuccess("RemoveFavoriteUser");
        success(new RemoveFavoriteUserResponse(){Rescode = (int)arguments[0],UserList = (System.Collections.Generic.List<LitJson.CalreTo.UserListContainer>)arguments[1]});
      }
      yield return null;
    }

    /// <summary>
    /// ブラックリストユーザ一覧取得
    /// </summary>
    public IEnumerator GetBlacklistUserList(Action<GetBlacklistUserListResponse> success)
    {
      // Like every short overload, this forwards null for the error handler, cancellation and
      // progress. The returned enumerator is lazy, so nothing runs until it is stepped.
      return GetBlacklistUserList(success, null, null, null);
    }
  }
}
