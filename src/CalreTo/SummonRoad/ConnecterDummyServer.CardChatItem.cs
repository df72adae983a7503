/*
 * Routes each card, deck, chat, item, shop and badge call either to a replaceable handler or to
 * the wrapped _api client, returning an IEnumerator that the caller steps through. A handler
 * property per call, named with a Logic suffix, picks the path. When it is set, the arguments and
 * callbacks are packed into a nested request object and handed to it. When it is null, the same
 * arguments go straight to _api. On the handler path the caller's success callback runs first,
 * then the response, round-tripped through JSON, is raised through IResponseRaiser. Short
 * overloads pass null for error, cancellation and progress.
 */
using System;
using System.Collections;
using LitJson;

namespace CalreTo.SummonRoad
{
    public partial class ConnecterDummyServer : ConnecterInterface, IResponseRaiser
    {
        /// <summary>
        /// Takes usercardId and lockflag unchanged into either path. error, throwIfCancelRequested
        /// and reportProgress may each be null. A null error is replaced by ErrorHandler on both
        /// branches, so neither the handler nor _api is given a null error callback unless
        /// ErrorHandler itself is null.
        /// </summary>
        public IEnumerator UpdateCardLock(string usercardId, int lockflag, Action<UpdateCardLockResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            // A non-null UpdateCardLockLogic overrides the _api call entirely. _api is not touched
            // on this branch, so whatever the handler does is the whole effect of the call.
            if (UpdateCardLockLogic != null) {
                // The property is read once into a local, so the delegate that passed the null
                // check is the one invoked even if the property is reassigned between two reads.
                var func = UpdateCardLockLogic;
                IEnumerator r;
                // The request bundles the two arguments with wrapped callbacks. The handler
                // receives no reportProgress, so progress can only be reported on the _api branch.
                var req = new ConnecterDummyServer.UpdateCardLockRequest()
                    {
                        UsercardId = usercardId,
                        Lockflag = lockflag,
                        Success = x => {
                            // The caller's callback runs before RaiseResponded, so IResponseRaiser
                            // listeners see the response only after the caller has handled it. If
                            // success throws, the raise is skipped. success is invoked without a
                            // null check, so it must be non-null whenever the handler calls
                            // Success.
                            success(x);
                            ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(((UpdateCardLockResponse)x).ToJson()));
                        },
                        Error = error ?? ErrorHandler
                    };
                // This method has no yield, so the handler is called at once when UpdateCardLock
                // is called, not when the result is first stepped. Only the work inside the
                // returned enumerator waits for iteration.
                r = func(req);
                // The handler's enumerator is not returned as is. It is passed with
                // throwIfCancelRequested to RunWithCancellationToken, and that result is what the
                // caller iterates. On the other branch the same cancel callback goes straight to
                // _api.
                return RunWithCancellationToken(r, throwIfCancelRequested);
            } else {
                // Fallback when no handler is set: all six arguments are forwarded in their
                // original order, and reportProgress reaches _api only here.
                return _api.UpdateCardLock(usercardId, lockflag, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Assigning this property redirects CompositionCard calls to the given handler until it is
        /// set back to null. The handler gets a CompositionCardRequest and returns the enumerator
        /// to run.
        /// </summary>
        public Func<ConnecterDummyServer.CompositionCardRequest, IEnumerator> CompositionCardLogic { get; set; }
        public IEnumerator CompositionCard(string userCardId, string money, Action<CompositionCardResponse> success)
        {
            // Convenience form with error, throwIfCancelRequested and reportProgress all null. On
            // either branch the error callback becomes ErrorHandler, while the null cancel and
            // progress callbacks are passed on as they are.
            return CompositionCard(userCardId, money, success, null, null, null);
        }
        public IEnumerator CompositionCard(string userCardId, string money, Action<CompositionCardResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (CompositionCardLogic != null) {
                var func = CompositionCardLogic;
                IEnumerator r;
                var req = new ConnecterDummyServer.CompositionCardRequest()
                    {
                        UserCardId = userCardId,
                        Money = money,
                        Success = x => {
                            // The response is serialized with its own ToJson and parsed back by
                            // LitJson's JsonMapper.ToObject into a JsonData tree. RaiseResponded
                            // receives that tree, not the typed object the caller got.
                            success(x);
                            ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(((CompositionCardResponse)x).ToJson()));
                        },
                        Error = error ?? ErrorHandler
                    };
                r = func(req);
                return RunWithCancellationToken(r, throwIfCancelRequested);
            } else {
                // money is a string here and is handed to _api unchanged; this class does no
                // parsing or checking of it.
                return _api.CompositionCard(userCardId, money, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Handler hook for CompositionCardEx. Its request carries the same card id and money as
        /// CompositionCard, plus the two level values.
        /// </summary>
        public Func<ConnecterDummyServer.CompositionCardExRequest, IEnumerator> CompositionCardExLogic { get; set; }
        public IEnumerator CompositionCardEx(string userCardId, string money, int beforeLv, int afterLv, Action<CompositionCardExResponse> success)
        {
            // Example: CompositionCardEx("c1", "100", 3, 5, cb) reaches the full overload with
            // error, cancel and progress null. With CompositionCardExLogic set, the handler sees
            // BeforeLv 3 and AfterLv 5; otherwise _api gets 3 and 5 in the same positions.
            return CompositionCardEx(userCardId, money, beforeLv, afterLv, success, null, null, null);
        }
        public IEnumerator CompositionCardEx(string userCardId, string money, int beforeLv, int afterLv, Action<CompositionCardExResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (CompositionCardExLogic != null) {
                var func = CompositionCardExLogic;
                IEnumerator r;
                var req = new ConnecterDummyServer.CompositionCardExRequest()
                    {
                        UserCardId = userCardId,
                        Money = money,
                        BeforeLv = beforeLv,
                        AfterLv = afterLv,
                        Success = x => {
                            // Only Success is wrapped, while Error is stored as given. A handler
                            // that reports failure through Error therefore raises nothing through
                            // IResponseRaiser; only successful responses reach those listeners.
                            success(x);
                            ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(((CompositionCardExResponse)x).ToJson()));
                        },
                        Error = error ?? ErrorHandler
                    };
                r = func(req);
                return RunWithCancellationToken(r, throwIfCancelRequested);
            } else {
                // This class applies no check relating beforeLv to afterLv; both are forwarded
                // exactly as received.
                return _api.CompositionCardEx(userCardId, money, beforeLv, afterLv, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Handler hook for GetEvolutionInfo. Besides the callbacks, its request carries only the
        /// user card id.
        /// </summary>
        public Func<ConnecterDummyServer.GetEvolutionInfoRequest, IEnumerator> GetEvolutionInfoLogic { get; set; }
        public IEnumerator GetEvolutionInfo(string userCardId, Action<GetEvolutionInfoResponse> success)
        {
            return GetEvolutionInfo(userCardId, success, null, null, null);
        }
        public IEnumerator GetEvolutionInfo(string userCardId, Action<GetEvolutionInfoResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetEvolutionInfoLogic != null) {
                var func = GetEvolutionInfoLogic;
                IEnumerator r;
                // Request field names mirror the parameter names. A handler reads UserCardId by
                // name, while the _api branch receives userCardId by position.
                var req = new ConnecterDummyServer.GetEvolutionInfoRequest()
                    {
                        UserCardId = userCardId,
                        Success = x => {
                            // Each call builds a fresh closure over its own success, so
                            // overlapping requests keep their callbacks apart even while sharing
                            // one handler delegate.
                            success(x);
                            ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(((GetEvolutionInfoResponse)x).ToJson()));
                        },
                        Error = error ?? ErrorHandler
                    };
                r = func(req);
                return RunWithCancellationToken(r, throwIfCancelRequested);
            } else {
                // On both branches `error ?? ErrorHandler` is evaluated when the call is made.
                // Reassigning ErrorHandler afterwards does not change the callback of a request
                // already started.
                return _api.GetEvolutionInfo(userCardId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        public Func<ConnecterDummyServer.EvolutionCardRequest, IEnumerator> EvolutionCardLogic { get; set; }
        public IEnumerator EvolutionCard(string userCardId, Action<EvolutionCardResponse> success)
        {
            // Forwards with null error, cancel and progress. With no handler set, _api receives
            // ErrorHandler as its error callback.
            return EvolutionCard(userCardId, success, null, null, null);
        }
        public IEnumerator EvolutionCard(string userCardId, Action<EvolutionCardResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (EvolutionCardLogic != null) {
                var func = EvolutionCardLogic;
                IEnumerator r;
                var req = new ConnecterDummyServer.EvolutionCardRequest()
                    {
                        UserCardId = userCardId,
                        Success = x => {
                            // Listeners on IResponseRaiser get a parsed JSON copy, so changes they
                            // make do not reach the EvolutionCardResponse the caller's callback
                            // received.
                            success(x);
                            ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(((EvolutionCardResponse)x).ToJson()));
                        },
                        Error = error ?? ErrorHandler
                    };
                r = func(req);
                return RunWithCancellationToken(r, throwIfCancelRequested);
            } else {
                return _api.EvolutionCard(userCardId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Deck hook. Here the card id is a long rather than a string, and it is passed on
        /// unchanged to either path.
        /// </summary>
        public Func<ConnecterDummyServer.UpdateDeckRequest, IEnumerator> UpdateDeckLogic { get; set; }
        public IEnumerator UpdateDeck(long userCardId, int deckId, int pos, Action<UpdateDeckResponse> success)
        {
            // Short form: deckId and pos travel with the card id. No range check on pos happens in
            // this class, so a negative position goes through as given.
            return UpdateDeck(userCardId, deckId, pos, success, null, null, null);
        }
        public IEnumerator UpdateDeck(long userCardId, int deckId, int pos, Action<UpdateDeckResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (UpdateDeckLogic != null) {
                var func = UpdateDeckLogic;
                IEnumerator r;
                // The request carries UserCardId, DeckId and Pos in the same order as the
                // parameters.
                var req = new ConnecterDummyServer.UpdateDeckRequest()
                    {
                        UserCardId = userCardId,
                        DeckId = deckId,
                        Pos = pos,
                        Success = x => {
                            success(x);
                            ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(((UpdateDeckResponse)x).ToJson()));
                        },
                        Error = error ?? ErrorHandler
                    };
                r = func(req);
                return RunWithCancellationToken(r, throwIfCancelRequested);
            } else {
                return _api.UpdateDeck(userCardId, deckId, pos, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Hook for ExtendCardMax. The call takes no input, so its request holds only the two
        /// callbacks.
        /// </summary>
        public Func<ConnecterDummyServer.ExtendCardMaxRequest, IEnumerator> ExtendCardMaxLogic { get; set; }
        public IEnumerator ExtendCardMax(Action<ExtendCardMaxResponse> success)
        {
            // Passes only success; the remaining three parameters are null.
            return ExtendCardMax(success, null, null, null);
        }
        public IEnumerator ExtendCardMax(Action<ExtendCardMaxResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (ExtendCardMaxLogic != null) {
                var func = ExtendCardMaxLogic;
                IEnumerator r;
                var req = new ConnecterDummyServer.ExtendCardMaxRequest()
                    {
                        Success = x => {
                            success(x);
                            ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(((ExtendCardMaxResponse)x).ToJson()));
                        },
                        Error = error ?? ErrorHandler
                    };
                r = func(req);
                return RunWithCancellationToken(r, throwIfCancelRequested);
            } else {
                return _api.ExtendCardMax(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Hook for chat room lookup. Besides the callbacks, its request holds all nine query
        /// values, including the four icon flags.
        /// </summary>
        public Func<ConnecterDummyServer.GetChatRoomRequest, IEnumerator> GetChatRoomLogic { get; set; }
        public IEnumerator GetChatRoom(int chatGetType, string keyword, string roomId, int offset, int limit, bool iconTalk, bool iconFriend, bool iconQuestion, bool iconRequest, Action<GetChatRoomResponse> success)
        {
            // Reaches the thirteen-parameter form by appending three nulls; the nine query values
            // keep their order.
            return GetChatRoom(chatGetType, keyword, roomId, offset, limit, iconTalk, iconFriend, iconQuestion, iconRequest, success, null, null, null);
        }
        public IEnumerator GetChatRoom(int chatGetType, string keyword, string roomId, int offset, int limit, bool iconTalk, bool iconFriend, bool iconQuestion, bool iconRequest, Action<GetChatRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetChatRoomLogic != null) {
                var func = GetChatRoomLogic;
                IEnumerator r;
                // offset and limit are copied as given. This class does not clamp them, so a limit
                // of 0 or a negative offset reaches the handler or _api unchanged.
                var req = new ConnecterDummyServer.GetChatRoomRequest()
                    {
                        ChatGetType = chatGetType,
                        Keyword = keyword,
                        RoomId = roomId,
                        Offset = offset,
                        Limit = limit,
                        IconTalk = iconTalk,
                        IconFriend = iconFriend,
                        IconQuestion = iconQuestion,
                        IconRequest = iconRequest,
                        Success = x => {
                            success(x);
                            ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(((GetChatRoomResponse)x).ToJson()));
                        },
                        Error = error ?? ErrorHandler
                    };
                r = func(req);
                return RunWithCancellationToken(r, throwIfCancelRequested);
            } else {
                // The four icon flags go to _api by position as iconTalk, iconFriend,
                // iconQuestion, iconRequest. Because all four are bool, the compiler will not
                // catch two swapped flags at a call site.
                return _api.GetChatRoom(chatGetType, keyword, roomId, offset, limit, iconTalk, iconFriend, iconQuestion, iconRequest, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Hook for chat message lists. Its request adds ChatType and ChatId, the latter a long, to
        /// the room and paging values.
        /// </summary>
        public Func<ConnecterDummyServer.GetChatListRequest, IEnumerator> GetChatListLogic { get; set; }
        public IEnumerator GetChatList(int chatType, int chatGetType, long chatId, string roomId, int offset, int limit, Action<GetChatListResponse> success)
        {
            return GetChatList(chatType, chatGetType, chatId, roomId, offset, limit, success, null, null, null);
        }
        public IEnumerator GetChatList(int chatType, int chatGetType, long chatId, string roomId, int offset, int limit, Action<GetChatListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetChatListLogic != null) {
                var func = GetChatListLogic;
                IEnumerator r;
                // chatGetType sits alongside chatType, and both are plain ints copied without
                // interpretation here.
                var req = new ConnecterDummyServer.GetChatListRequest()
                    {
                        ChatType = chatType,
                        ChatGetType = chatGetType,
                        ChatId = chatId,
                        RoomId = roomId,
                        Offset = offset,
                        Limit = limit,
                        Success = x => {
                            success(x);
                            ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(((GetChatListResponse)x).ToJson()));
                        },
                        Error = error ?? ErrorHandler
                    };
                r = func(req);
                return RunWithCancellationToken(r, throwIfCancelRequested);
            } else {
                return _api.GetChatList(chatType, chatGetType, chatId, roomId, offset, limit, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Hook for sending chat. The request holds the message text together with the room and
        /// paging values.
        /// </summary>
        public Func<ConnecterDummyServer.SendChatRequest, IEnumerator> SendChatLogic { get; set; }
        public IEnumerator SendChat(int chatType, string roomId, int offset, int limit, string message, Action<SendChatResponse> success)
        {
            // message is passed through as given; this class does not reject an empty or null
            // string.
            return SendChat(chatType, roomId, offset, limit, message, success, null, null, null);
        }
        public IEnumerator SendChat(int chatType, string roomId, int offset, int limit, string message, Action<SendChatResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (SendChatLogic != null) {
                var func = SendChatLogic;
                IEnumerator r;
                // The paging values are copied next to Message, so the handler sees the same five
                // inputs _api would receive.
                var req = new ConnecterDummyServer.SendChatRequest()
                    {
                        ChatType = chatType,
                        RoomId = roomId,
                        Offset = offset,
                        Limit = limit,
                        Message = message,
                        Success = x => {
                            success(x);
                            ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(((SendChatResponse)x).ToJson()));
                        },
                        Error = error ?? ErrorHandler
                    };
                r = func(req);
                return RunWithCancellationToken(r, throwIfCancelRequested);
            } else {
                return _api.SendChat(chatType, roomId, offset, limit, message, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Room creation hook; its request holds Name, Info and Type.
        /// </summary>
        public Func<ConnecterDummyServer.CreateChatRoomRequest, IEnumerator> CreateChatRoomLogic { get; set; }
        public IEnumerator CreateChatRoom(string name, string info, int type, Action<CreateChatRoomResponse> success)
        {
            return CreateChatRoom(name, info, type, success, null, null, null);
        }
        public IEnumerator CreateChatRoom(string name, string info, int type, Action<CreateChatRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (CreateChatRoomLogic != null) {
                var func = CreateChatRoomLogic;
                IEnumerator r;
                var req = new ConnecterDummyServer.CreateChatRoomRequest()
                    {
                        Name = name,
                        Info = info,
                        Type = type,
                        Success = x => {
                            // The response raised after creation is a JSON copy, so
                            // IResponseRaiser listeners cannot alter the CreateChatRoomResponse
                            // the caller received.
                            success(x);
                            ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(((CreateChatRoomResponse)x).ToJson()));
                        },
                        Error = error ?? ErrorHandler
                    };
                r = func(req);
                return RunWithCancellationToken(r, throwIfCancelRequested);
            } else {
                return _api.CreateChatRoom(name, info, type, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Update hook for an existing room identified by roomId, taking the same three editable
        /// values as creation.
        /// </summary>
        public Func<ConnecterDummyServer.UpdateChatRoomRequest, IEnumerator> UpdateChatRoomLogic { get; set; }
        public IEnumerator UpdateChatRoom(string roomId, string name, string info, int type, Action<UpdateChatRoomResponse> success)
        {
            return UpdateChatRoom(roomId, name, info, type, success, null, null, null);
        }
        /// <summary>
        /// roomId comes first, ahead of name, info and type; the request and the _api call keep
        /// that order.
        /// </summary>
        public IEnumerator UpdateChatRoom(string roomId, string name, string info, int type, Action<UpdateChatRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (UpdateChatRoomLogic != null) {
                var func = UpdateChatRoomLogic;
                IEnumerator r;
                var req = new ConnecterDummyServer.UpdateChatRoomRequest()
                    {
                        RoomId = roomId,
                        Name = name,
                        Info = info,
                        Type = type,
                        Success = x => {
                            success(x);
                            ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(((UpdateChatRoomResponse)x).ToJson()));
                        },
                        Error = error ?? ErrorHandler
                    };
                r = func(req);
                return RunWithCancellationToken(r, throwIfCancelRequested);
            } else {
                return _api.UpdateChatRoom(roomId, name, info, type, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Delete hook whose request carries only RoomId.
        /// </summary>
        public Func<ConnecterDummyServer.DeleteChatRoomRequest, IEnumerator> DeleteChatRoomLogic { get; set; }
        public IEnumerator DeleteChatRoom(string roomId, Action<DeleteChatRoomResponse> success)
        {
            return DeleteChatRoom(roomId, success, null, null, null);
        }
        public IEnumerator DeleteChatRoom(string roomId, Action<DeleteChatRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (DeleteChatRoomLogic != null) {
                var func = DeleteChatRoomLogic;
                IEnumerator r;
                var req = new ConnecterDummyServer.DeleteChatRoomRequest()
                    {
                        RoomId = roomId,
                        Success = x => {
                            success(x);
                            ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(((DeleteChatRoomResponse)x).ToJson()));
                        },
                        Error = error ?? ErrorHandler
                    };
                r = func(req);
                return RunWithCancellationToken(r, throwIfCancelRequested);
            } else {
                return _api.DeleteChatRoom(roomId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Chat balloon hook. The two bools, clan and room, go into the request's Clan and Room.
        /// </summary>
        public Func<ConnecterDummyServer.GetChatBalloonRequest, IEnumerator> GetChatBalloonLogic { get; set; }
        public IEnumerator GetChatBalloon(bool clan, bool room, Action<GetChatBalloonResponse> success)
        {
            return GetChatBalloon(clan, room, success, null, null, null);
        }
        public IEnumerator GetChatBalloon(bool clan, bool room, Action<GetChatBalloonResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetChatBalloonLogic != null) {
                var func = GetChatBalloonLogic;
                IEnumerator r;
                var req = new ConnecterDummyServer.GetChatBalloonRequest()
                    {
                        Clan = clan,
                        Room = room,
                        Success = x => {
                            success(x);
                            ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(((GetChatBalloonResponse)x).ToJson()));
                        },
                        Error = error ?? ErrorHandler
                    };
                r = func(req);
                return RunWithCancellationToken(r, throwIfCancelRequested);
            } else {
                return _api.GetChatBalloon(clan, room, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Item list hook; like ExtendCardMax, it takes no input.
        /// </summary>
        public Func<ConnecterDummyServer.GetUserItemListRequest, IEnumerator> GetUserItemListLogic { get; set; }
        public IEnumerator GetUserItemList(Action<GetUserItemListResponse> success)
        {
            return GetUserItemList(success, null, null, null);
        }
        public IEnumerator GetUserItemList(Action<GetUserItemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetUserItemListLogic != null) {
                var func = GetUserItemListLogic;
                IEnumerator r;
                var req = new ConnecterDummyServer.GetUserItemListRequest()
                    {
                        Success = x => {
                            success(x);
                            ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(((GetUserItemListResponse)x).ToJson()));
                        },
                        Error = error ?? ErrorHandler
                    };
                r = func(req);
                // A handler that finishes without yielding still has its enumerator passed through
                // RunWithCancellationToken, so the caller steps it the same way as any other.
                return RunWithCancellationToken(r, throwIfCancelRequested);
            } else {
                return _api.GetUserItemList(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Awake item hook. The item id comes before the card id in the parameters, the request
        /// initializer and the _api call alike.
        /// </summary>
        public Func<ConnecterDummyServer.UseAwakeItemRequest, IEnumerator> UseAwakeItemLogic { get; set; }
        public IEnumerator UseAwakeItem(string itemId, string userCardId, Action<UseAwakeItemResponse> success)
        {
            return UseAwakeItem(itemId, userCardId, success, null, null, null);
        }
        public IEnumerator UseAwakeItem(string itemId, string userCardId, Action<UseAwakeItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (UseAwakeItemLogic != null) {
                var func = UseAwakeItemLogic;
                IEnumerator r;
                var req = new ConnecterDummyServer.UseAwakeItemRequest()
                    {
                        ItemId = itemId,
                        UserCardId = userCardId,
                        Success = x => {
                            success(x);
                            ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(((UseAwakeItemResponse)x).ToJson()));
                        },
                        Error = error ?? ErrorHandler
                    };
                r = func(req);
                return RunWithCancellationToken(r, throwIfCancelRequested);
            } else {
                return _api.UseAwakeItem(itemId, userCardId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Shop list hook with no input.
        /// </summary>
        public Func<ConnecterDummyServer.GetShopItemListRequest, IEnumerator> GetShopItemListLogic { get; set; }
        public IEnumerator GetShopItemList(Action<GetShopItemListResponse> success)
        {
            return GetShopItemList(success, null, null, null);
        }
        public IEnumerator GetShopItemList(Action<GetShopItemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetShopItemListLogic != null) {
                var func = GetShopItemListLogic;
                IEnumerator r;
                var req = new ConnecterDummyServer.GetShopItemListRequest()
                    {
                        Success = x => {
                            success(x);
                            ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(((GetShopItemListResponse)x).ToJson()));
                        },
                        Error = error ?? ErrorHandler
                    };
                r = func(req);
                return RunWithCancellationToken(r, throwIfCancelRequested);
            } else {
                return _api.GetShopItemList(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Purchase hook taking an int shop id and an amount.
        /// </summary>
        public Func<ConnecterDummyServer.BuyShopItemRequest, IEnumerator> BuyShopItemLogic { get; set; }
        public IEnumerator BuyShopItem(int shopId, int amount, Action<BuyShopItemResponse> success)
        {
            return BuyShopItem(shopId, amount, success, null, null, null);
        }
        /// <summary>
        /// This class does not check amount for zero or negative values. It reaches the handler as
        /// Amount, or _api as its second argument.
        /// </summary>
        public IEnumerator BuyShopItem(int shopId, int amount, Action<BuyShopItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (BuyShopItemLogic != null) {
                var func = BuyShopItemLogic;
                IEnumerator r;
                var req = new ConnecterDummyServer.BuyShopItemRequest()
                    {
                        ShopId = shopId,
                        Amount = amount,
                        Success = x => {
                            success(x);
                            ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(((BuyShopItemResponse)x).ToJson()));
                        },
                        Error = error ?? ErrorHandler
                    };
                r = func(req);
                return RunWithCancellationToken(r, throwIfCancelRequested);
            } else {
                return _api.BuyShopItem(shopId, amount, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Badge list hook with no input.
        /// </summary>
        public Func<ConnecterDummyServer.GetUserBadgeListRequest, IEnumerator> GetUserBadgeListLogic { get; set; }
        public IEnumerator GetUserBadgeList(Action<GetUserBadgeListResponse> success)
        {
            return GetUserBadgeList(success, null, null, null);
        }
        public IEnumerator GetUserBadgeList(Action<GetUserBadgeListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetUserBadgeListLogic != null) {
                var func = GetUserBadgeListLogic;
                IEnumerator r;
                var req = new ConnecterDummyServer.GetUserBadgeListRequest()
                    {
                        Success = x => {
                            success(x);
                            ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(((GetUserBadgeListResponse)x).ToJson()));
                        },
                        Error = error ?? ErrorHandler
                    };
                r = func(req);
                return RunWithCancellationToken(r, throwIfCancelRequested);
            } else {
                return _api.GetUserBadgeList(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Hook for badge composition, typed over CompositionBadgeRequest like the other Logic
        /// properties.
        /// </summary>
        public Func<ConnecterDummyServer.CompositionBadgeRequest, IEnumerator> CompositionBadgeLogic { get; set; }
        public IEnumerator CompositionBadge(long userBadgeId, int numItem, Action<CompositionBadgeResponse> success)
        {
            // Forwards the long badge id and numItem to the six-argument overload, with null
            // error, cancel and progress callbacks.
            return CompositionBadge(userBadgeId, numItem, success, null, null, null);
        }
    }
}
