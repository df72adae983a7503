/*
 * Routes each item-gacha, friend, message, present and card call either to a replaceable coroutine
 * delegate or to the wrapped _api object. Each operation has a settable Logic property that is
 * checked on every call. When it is non-null, the arguments are packed into a request object whose
 * Success callback runs the caller's callback and then raises the Responded event with a JSON copy
 * of the response, and the delegate's enumerator is wrapped by RunWithCancellationToken. When it
 * is null, the call goes straight to _api with the same arguments. On both paths a null error
 * handler becomes ErrorHandler, and each short overload passes null for error, cancellation and
 * progress.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace CalreTo.SummonRoad
{
    public partial class ConnecterDummyServer : ConnecterInterface, IResponseRaiser
    {
        /// <summary>
        /// Replaceable body for RunItemGacha; while it is null, calls go to _api. The delegate
        /// receives a request holding the item id, the amount and the wrapped callbacks, and
        /// decides itself when, or whether, to invoke Success or Error. The enumerator it returns
        /// is what the caller ends up iterating, after the cancellation wrapper.
        /// </summary>
        public System.Func<RunItemGachaRequest, IEnumerator> RunItemGachaLogic { get; set; }

        /// <summary>
        /// Short overload: error, cancellation and progress are all null, so failures go to
        /// ErrorHandler and no cancellation check or progress callback is supplied on either path.
        /// </summary>
        public IEnumerator RunItemGacha(int itemId, int amount, System.Action<RunItemGachaResponse> success)
        {
            return RunItemGacha(itemId, amount, success, null, null, null);
        }

        /// <summary>
        /// The property is tested on each call, so setting or clearing RunItemGachaLogic changes
        /// only later calls; an enumerator already returned keeps the path it was built on.
        /// </summary>
        public IEnumerator RunItemGacha(int itemId, int amount, System.Action<RunItemGachaResponse> success,
            RpcoderErrorHandler error, System.Action throwIfCancelRequested,
            System.Action<float> reportProgress)
        {
            if (RunItemGachaLogic != null)
            {
                // The delegate is invoked here, when RunItemGacha is called, not when the returned
                // enumerator is first advanced. reportProgress is not put into the request, so
                // only the _api branch receives it. Error is passed through unwrapped, so failures
                // reported by the logic do not raise the Responded event.
                var enumerator = RunItemGachaLogic(new RunItemGachaRequest
                    {
                        ItemId = itemId,
                        Amount = amount,
                        Success = (x) =>
                        {
                            // The caller's callback runs first; if it throws, RaiseResponded is
                            // never reached. success must be non-null here, or this line throws
                            // when the logic reports success. The response is serialized with
                            // ToJson and parsed back by JsonMapper.ToObject, so Responded
                            // listeners get a JsonData tree built from the response rather than
                            // the typed object.
                            success(x);
                            ((IResponseRaiser) this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                        },
                        Error = error == null ? ErrorHandler : error
                    }
                );
                // Gives the caller's cancellation check to the wrapper together with the
                // delegate's enumerator; throwIfCancelRequested is null whenever the short
                // overload was used.
                return RunWithCancellationToken(enumerator, throwIfCancelRequested);
            }
            else
            {
                // Passthrough: each argument reaches _api unchanged except the error handler, e.g.
                // error null → ErrorHandler, a caller's handler h → h.
                return _api.RunItemGacha(itemId, amount, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
            }
        }


        /// <summary>
        /// Replaceable body for GetFriendList; the request it receives carries no data fields, only
        /// the wrapped Success callback and the resolved Error handler.
        /// </summary>
        public System.Func<GetFriendListRequest, IEnumerator> GetFriendListLogic { get; set; }

        /// <summary>
        /// Forwards with null error, cancellation and progress, so the long overload substitutes
        /// ErrorHandler.
        /// </summary>
        public IEnumerator GetFriendList(System.Action<GetFriendListResponse> success)
        {
            return GetFriendList(success, null, null, null);
        }

        public IEnumerator GetFriendList(System.Action<GetFriendListResponse> success,
            RpcoderErrorHandler error, System.Action throwIfCancelRequested,
            System.Action<float> reportProgress)
        {
            // Non-null delegate means the faked path; the delegate runs immediately and its
            // enumerator is returned wrapped.
            if (GetFriendListLogic != null)
            {
                var enumerator = GetFriendListLogic(new GetFriendListRequest
                    {
                        Success = (x) =>
                        {
                            // Same order as every operation here: caller callback first, then the
                            // Responded event with a JsonData copy of GetFriendListResponse.
                            success(x);
                            ((IResponseRaiser) this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                        },
                        Error = error == null ? ErrorHandler : error
                    }
                );
                return RunWithCancellationToken(enumerator, throwIfCancelRequested);
            }
            else
            {
                // Without a delegate the call is forwarded to _api, with reportProgress reaching
                // it as given.
                return _api.GetFriendList(success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
            }
        }


        /// <summary>
        /// Replaceable body for FriendDelete; the request carries targetId as TargetId, copied
        /// without any null or empty check.
        /// </summary>
        public System.Func<FriendDeleteRequest, IEnumerator> FriendDeleteLogic { get; set; }

        /// <summary>
        /// Short form with null error, cancellation and progress.
        /// </summary>
        public IEnumerator FriendDelete(string targetId, System.Action<FriendDeleteResponse> success)
        {
            return FriendDelete(targetId, success, null, null, null);
        }

        public IEnumerator FriendDelete(string targetId, System.Action<FriendDeleteResponse> success,
            RpcoderErrorHandler error, System.Action throwIfCancelRequested,
            System.Action<float> reportProgress)
        {
            if (FriendDeleteLogic != null)
            {
                // Builds the request at call time; the string is stored as is, so whatever
                // validation of targetId happens is up to the delegate.
                var enumerator = FriendDeleteLogic(new FriendDeleteRequest
                    {
                        TargetId = targetId,
                        Success = (x) =>
                        {
                            // Raises Responded only after the caller's success callback has
                            // returned normally.
                            success(x);
                            ((IResponseRaiser) this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                        },
                        Error = error == null ? ErrorHandler : error
                    }
                );
                return RunWithCancellationToken(enumerator, throwIfCancelRequested);
            }
            else
            {
                // Passthrough to _api with targetId unchanged and ErrorHandler standing in for a
                // null error handler.
                return _api.FriendDelete(targetId, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
            }
        }


        /// <summary>
        /// Replaceable body for FriendSearch; the request carries the searched dispId as DispId.
        /// </summary>
        public System.Func<FriendSearchRequest, IEnumerator> FriendSearchLogic { get; set; }

        /// <summary>
        /// Short form; passes null for error, cancellation and progress.
        /// </summary>
        public IEnumerator FriendSearch(string dispId, System.Action<FriendSearchResponse> success)
        {
            return FriendSearch(dispId, success, null, null, null);
        }

        public IEnumerator FriendSearch(string dispId, System.Action<FriendSearchResponse> success,
            RpcoderErrorHandler error, System.Action throwIfCancelRequested,
            System.Action<float> reportProgress)
        {
            if (FriendSearchLogic != null)
            {
                // dispId is copied into the request without validation; an empty or null string
                // reaches the delegate unchanged.
                var enumerator = FriendSearchLogic(new FriendSearchRequest
                    {
                        DispId = dispId,
                        Success = (x) =>
                        {
                            // Responded listeners see the FriendSearchResponse only as its JSON
                            // round-trip, after the caller's callback.
                            success(x);
                            ((IResponseRaiser) this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                        },
                        Error = error == null ? ErrorHandler : error
                    }
                );
                return RunWithCancellationToken(enumerator, throwIfCancelRequested);
            }
            else
            {
                // With no delegate set, the search goes to _api unchanged apart from the error
                // handler default.
                return _api.FriendSearch(dispId, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
            }
        }


        /// <summary>
        /// Replaceable body for FriendRequest; the request holds toUserIds as ToUserIds.
        /// </summary>
        public System.Func<FriendRequestRequest, IEnumerator> FriendRequestLogic { get; set; }

        /// <summary>
        /// Short form with null error, cancellation and progress.
        /// </summary>
        public IEnumerator FriendRequest(IEnumerable<string> toUserIds, System.Action<FriendRequestResponse> success)
        {
            return FriendRequest(toUserIds, success, null, null, null);
        }

        public IEnumerator FriendRequest(IEnumerable<string> toUserIds, System.Action<FriendRequestResponse> success,
            RpcoderErrorHandler error, System.Action throwIfCancelRequested,
            System.Action<float> reportProgress)
        {
            if (FriendRequestLogic != null)
            {
                // Assigning the IEnumerable stores the caller's sequence reference without
                // enumerating or copying it, so a lazy sequence is evaluated only when the
                // delegate reads ToUserIds, and an empty one is passed on as empty.
                var enumerator = FriendRequestLogic(new FriendRequestRequest
                    {
                        ToUserIds = toUserIds,
                        Success = (x) =>
                        {
                            // Caller callback first, then Responded with the JSON copy of
                            // FriendRequestResponse.
                            success(x);
                            ((IResponseRaiser) this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                        },
                        Error = error == null ? ErrorHandler : error
                    }
                );
                return RunWithCancellationToken(enumerator, throwIfCancelRequested);
            }
            else
            {
                // The same sequence reference goes to _api when no delegate is set.
                return _api.FriendRequest(toUserIds, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
            }
        }


        /// <summary>
        /// Replaceable body for GetFriendRequest; its request has no data fields beyond the
        /// callbacks.
        /// </summary>
        public System.Func<GetFriendRequestRequest, IEnumerator> GetFriendRequestLogic { get; set; }

        /// <summary>
        /// Short form with null error, cancellation and progress.
        /// </summary>
        public IEnumerator GetFriendRequest(System.Action<GetFriendRequestResponse> success)
        {
            return GetFriendRequest(success, null, null, null);
        }

        public IEnumerator GetFriendRequest(System.Action<GetFriendRequestResponse> success,
            RpcoderErrorHandler error, System.Action throwIfCancelRequested,
            System.Action<float> reportProgress)
        {
            if (GetFriendRequestLogic != null)
            {
                // The delegate is called now; the returned enumerator is wrapped below with the
                // cancellation check.
                var enumerator = GetFriendRequestLogic(new GetFriendRequestRequest
                    {
                        Success = (x) =>
                        {
                            success(x);
                            ((IResponseRaiser) this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                        },
                        Error = error == null ? ErrorHandler : error
                    }
                );
                // When throwIfCancelRequested is null, the wrapper is still used; only the
                // enumerator and the null check are passed.
                return RunWithCancellationToken(enumerator, throwIfCancelRequested);
            }
            else
            {
                // Forwarded to _api when GetFriendRequestLogic is null.
                return _api.GetFriendRequest(success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
            }
        }


        /// <summary>
        /// Replaceable body for GetFriendTargetRequest; like GetFriendRequest its request carries
        /// only the callbacks, but it uses its own request and response types.
        /// </summary>
        public System.Func<GetFriendTargetRequestRequest, IEnumerator> GetFriendTargetRequestLogic { get; set; }

        /// <summary>
        /// Short form with null error, cancellation and progress.
        /// </summary>
        public IEnumerator GetFriendTargetRequest(System.Action<GetFriendTargetRequestResponse> success)
        {
            return GetFriendTargetRequest(success, null, null, null);
        }

        public IEnumerator GetFriendTargetRequest(System.Action<GetFriendTargetRequestResponse> success,
            RpcoderErrorHandler error, System.Action throwIfCancelRequested,
            System.Action<float> reportProgress)
        {
            if (GetFriendTargetRequestLogic != null)
            {
                var enumerator = GetFriendTargetRequestLogic(new GetFriendTargetRequestRequest
                    {
                        Success = (x) =>
                        {
                            // Responded is raised with a JsonData copy of
                            // GetFriendTargetRequestResponse after the caller's callback returns.
                            success(x);
                            ((IResponseRaiser) this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                        },
                        Error = error == null ? ErrorHandler : error
                    }
                );
                return RunWithCancellationToken(enumerator, throwIfCancelRequested);
            }
            else
            {
                // Passthrough to _api with the error default applied.
                return _api.GetFriendTargetRequest(success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
            }
        }


        /// <summary>
        /// Replaceable body for AnswerFriendRequest; the request carries TargetId and the boolean
        /// Answer.
        /// </summary>
        public System.Func<AnswerFriendRequestRequest, IEnumerator> AnswerFriendRequestLogic { get; set; }

        /// <summary>
        /// Short form with null error, cancellation and progress.
        /// </summary>
        public IEnumerator AnswerFriendRequest(string targetId, bool answer, System.Action<AnswerFriendRequestResponse> success)
        {
            return AnswerFriendRequest(targetId, answer, success, null, null, null);
        }

        public IEnumerator AnswerFriendRequest(string targetId, bool answer, System.Action<AnswerFriendRequestResponse> success,
            RpcoderErrorHandler error, System.Action throwIfCancelRequested,
            System.Action<float> reportProgress)
        {
            if (AnswerFriendRequestLogic != null)
            {
                // Both values are copied as given; the bool is passed through, and what true and
                // false lead to is decided by the delegate or by _api.
                var enumerator = AnswerFriendRequestLogic(new AnswerFriendRequestRequest
                    {
                        TargetId = targetId,
                        Answer = answer,
                        Success = (x) =>
                        {
                            // The caller's callback runs before the Responded event.
                            success(x);
                            ((IResponseRaiser) this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                        },
                        Error = error == null ? ErrorHandler : error
                    }
                );
                return RunWithCancellationToken(enumerator, throwIfCancelRequested);
            }
            else
            {
                // targetId and answer go to _api unchanged.
                return _api.AnswerFriendRequest(targetId, answer, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
            }
        }


        /// <summary>
        /// Replaceable body for CancelFriendTargetRequest; the request carries only TargetId
        /// besides the callbacks.
        /// </summary>
        public System.Func<CancelFriendTargetRequestRequest, IEnumerator> CancelFriendTargetRequestLogic { get; set; }

        /// <summary>
        /// Short form with null error, cancellation and progress.
        /// </summary>
        public IEnumerator CancelFriendTargetRequest(string targetId, System.Action<CancelFriendTargetRequestResponse> success)
        {
            return CancelFriendTargetRequest(targetId, success, null, null, null);
        }

        public IEnumerator CancelFriendTargetRequest(string targetId, System.Action<CancelFriendTargetRequestResponse> success,
            RpcoderErrorHandler error, System.Action throwIfCancelRequested,
            System.Action<float> reportProgress)
        {
            if (CancelFriendTargetRequestLogic != null)
            {
                var enumerator = CancelFriendTargetRequestLogic(new CancelFriendTargetRequestRequest
                    {
                        TargetId = targetId,
                        Success = (x) =>
                        {
                            // Responded gets a JSON copy of CancelFriendTargetRequestResponse once
                            // the caller's callback has finished.
                            success(x);
                            ((IResponseRaiser) this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                        },
                        Error = error == null ? ErrorHandler : error
                    }
                );
                return RunWithCancellationToken(enumerator, throwIfCancelRequested);
            }
            else
            {
                // Passthrough to _api with ErrorHandler replacing a null handler.
                return _api.CancelFriendTargetRequest(targetId, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
            }
        }


        /// <summary>
        /// Replaceable body for SendMessage; the request carries the recipient sequence as
        /// TargetIds and the text as Message.
        /// </summary>
        public System.Func<SendMessageRequest, IEnumerator> SendMessageLogic { get; set; }

        /// <summary>
        /// Short form with null error, cancellation and progress.
        /// </summary>
        public IEnumerator SendMessage(IEnumerable<string> targetIds, string message, System.Action<SendMessageResponse> success)
        {
            return SendMessage(targetIds, message, success, null, null, null);
        }

        public IEnumerator SendMessage(IEnumerable<string> targetIds, string message, System.Action<SendMessageResponse> success,
            RpcoderErrorHandler error, System.Action throwIfCancelRequested,
            System.Action<float> reportProgress)
        {
            if (SendMessageLogic != null)
            {
                // targetIds is stored by reference, not enumerated here, and message is copied as
                // given, including null or empty text.
                var enumerator = SendMessageLogic(new SendMessageRequest
                    {
                        TargetIds = targetIds,
                        Message = message,
                        Success = (x) =>
                        {
                            // Caller callback first, then Responded with the JSON copy of
                            // SendMessageResponse.
                            success(x);
                            ((IResponseRaiser) this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                        },
                        Error = error == null ? ErrorHandler : error
                    }
                );
                return RunWithCancellationToken(enumerator, throwIfCancelRequested);
            }
            else
            {
                // Without a delegate both arguments go to _api unchanged.
                return _api.SendMessage(targetIds, message, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
            }
        }


        /// <summary>
        /// Replaceable body for SendMessageToGuildMember; unlike SendMessage the request has no
        /// recipient list, only Message.
        /// </summary>
        public System.Func<SendMessageToGuildMemberRequest, IEnumerator> SendMessageToGuildMemberLogic { get; set; }

        /// <summary>
        /// Short form with null error, cancellation and progress.
        /// </summary>
        public IEnumerator SendMessageToGuildMember(string message, System.Action<SendMessageToGuildMemberResponse> success)
        {
            return SendMessageToGuildMember(message, success, null, null, null);
        }

        public IEnumerator SendMessageToGuildMember(string message, System.Action<SendMessageToGuildMemberResponse> success,
            RpcoderErrorHandler error, System.Action throwIfCancelRequested,
            System.Action<float> reportProgress)
        {
            if (SendMessageToGuildMemberLogic != null)
            {
                var enumerator = SendMessageToGuildMemberLogic(new SendMessageToGuildMemberRequest
                    {
                        Message = message,
                        Success = (x) =>
                        {
                            // Responded is raised only after the caller's callback returns
                            // normally.
                            success(x);
                            ((IResponseRaiser) this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                        },
                        Error = error == null ? ErrorHandler : error
                    }
                );
                return RunWithCancellationToken(enumerator, throwIfCancelRequested);
            }
            else
            {
                // Passthrough to _api with the error default applied.
                return _api.SendMessageToGuildMember(message, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
            }
        }


        /// <summary>
        /// Replaceable body for GetMessage; the request carries TargetId, PageNum and Type.
        /// </summary>
        public System.Func<GetMessageRequest, IEnumerator> GetMessageLogic { get; set; }

        /// <summary>
        /// Short form with null error, cancellation and progress.
        /// </summary>
        public IEnumerator GetMessage(string targetId, int pageNum, string type, System.Action<GetMessageResponse> success)
        {
            return GetMessage(targetId, pageNum, type, success, null, null, null);
        }

        public IEnumerator GetMessage(string targetId, int pageNum, string type, System.Action<GetMessageResponse> success,
            RpcoderErrorHandler error, System.Action throwIfCancelRequested,
            System.Action<float> reportProgress)
        {
            if (GetMessageLogic != null)
            {
                // Values are copied unchanged; e.g. GetMessage("a", 2, "t", cb) yields a request
                // with TargetId "a", PageNum 2, Type "t", and Error set to ErrorHandler because
                // error is null. pageNum has no range check, so zero or a negative value reaches
                // the delegate.
                var enumerator = GetMessageLogic(new GetMessageRequest
                    {
                        TargetId = targetId,
                        PageNum = pageNum,
                        Type = type,
                        Success = (x) =>
                        {
                            // Responded listeners receive the GetMessageResponse as a JsonData
                            // tree after the caller's callback.
                            success(x);
                            ((IResponseRaiser) this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                        },
                        Error = error == null ? ErrorHandler : error
                    }
                );
                return RunWithCancellationToken(enumerator, throwIfCancelRequested);
            }
            else
            {
                // All three values go to _api in the same order.
                return _api.GetMessage(targetId, pageNum, type, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
            }
        }


        /// <summary>
        /// Replaceable body for DeleteMessage; besides MessageId the request carries the same
        /// TargetId, PageNum and Type fields that GetMessage takes.
        /// </summary>
        public System.Func<DeleteMessageRequest, IEnumerator> DeleteMessageLogic { get; set; }

        /// <summary>
        /// Short form with null error, cancellation and progress.
        /// </summary>
        public IEnumerator DeleteMessage(string messageId, string targetId, int pageNum, string type, System.Action<DeleteMessageResponse> success)
        {
            return DeleteMessage(messageId, targetId, pageNum, type, success, null, null, null);
        }

        public IEnumerator DeleteMessage(string messageId, string targetId, int pageNum, string type, System.Action<DeleteMessageResponse> success,
            RpcoderErrorHandler error, System.Action throwIfCancelRequested,
            System.Action<float> reportProgress)
        {
            if (DeleteMessageLogic != null)
            {
                // Four values are copied as given, with no check that they match each other or an
                // earlier GetMessage call.
                var enumerator = DeleteMessageLogic(new DeleteMessageRequest
                    {
                        MessageId = messageId,
                        TargetId = targetId,
                        PageNum = pageNum,
                        Type = type,
                        Success = (x) =>
                        {
                            success(x);
                            ((IResponseRaiser) this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                        },
                        Error = error == null ? ErrorHandler : error
                    }
                );
                // The delegate's enumerator is wrapped with the caller's cancellation check.
                return RunWithCancellationToken(enumerator, throwIfCancelRequested);
            }
            else
            {
                // Passthrough to _api with all four values in the same order.
                return _api.DeleteMessage(messageId, targetId, pageNum, type, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
            }
        }


        /// <summary>
        /// Replaceable body for ReadMessage; the request carries only MessageId besides the
        /// callbacks.
        /// </summary>
        public System.Func<ReadMessageRequest, IEnumerator> ReadMessageLogic { get; set; }

        /// <summary>
        /// Short form with null error, cancellation and progress.
        /// </summary>
        public IEnumerator ReadMessage(string messageId, System.Action<ReadMessageResponse> success)
        {
            return ReadMessage(messageId, success, null, null, null);
        }

        public IEnumerator ReadMessage(string messageId, System.Action<ReadMessageResponse> success,
            RpcoderErrorHandler error, System.Action throwIfCancelRequested,
            System.Action<float> reportProgress)
        {
            if (ReadMessageLogic != null)
            {
                var enumerator = ReadMessageLogic(new ReadMessageRequest
                    {
                        MessageId = messageId,
                        Success = (x) =>
                        {
                            // Caller callback first, then Responded with the JSON copy of
                            // ReadMessageResponse.
                            success(x);
                            ((IResponseRaiser) this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                        },
                        Error = error == null ? ErrorHandler : error
                    }
                );
                return RunWithCancellationToken(enumerator, throwIfCancelRequested);
            }
            else
            {
                // Forwarded to _api when ReadMessageLogic is null.
                return _api.ReadMessage(messageId, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
            }
        }


        /// <summary>
        /// Replaceable body for GetPresentList; its request carries only the callbacks.
        /// </summary>
        public System.Func<GetPresentListRequest, IEnumerator> GetPresentListLogic { get; set; }

        /// <summary>
        /// Short form with null error, cancellation and progress.
        /// </summary>
        public IEnumerator GetPresentList(System.Action<GetPresentListResponse> success)
        {
            return GetPresentList(success, null, null, null);
        }

        public IEnumerator GetPresentList(System.Action<GetPresentListResponse> success,
            RpcoderErrorHandler error, System.Action throwIfCancelRequested,
            System.Action<float> reportProgress)
        {
            if (GetPresentListLogic != null)
            {
                var enumerator = GetPresentListLogic(new GetPresentListRequest
                    {
                        Success = (x) =>
                        {
                            // Responded gets a JsonData copy of GetPresentListResponse after the
                            // caller's callback.
                            success(x);
                            ((IResponseRaiser) this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                        },
                        Error = error == null ? ErrorHandler : error
                    }
                );
                return RunWithCancellationToken(enumerator, throwIfCancelRequested);
            }
            else
            {
                // Passthrough to _api with the error default applied.
                return _api.GetPresentList(success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
            }
        }


        /// <summary>
        /// Replaceable body for ReceivePresent; the request carries the chosen ids as TargetIds.
        /// </summary>
        public System.Func<ReceivePresentRequest, IEnumerator> ReceivePresentLogic { get; set; }

        /// <summary>
        /// Short form with null error, cancellation and progress.
        /// </summary>
        public IEnumerator ReceivePresent(IEnumerable<string> targetIds, System.Action<ReceivePresentResponse> success)
        {
            return ReceivePresent(targetIds, success, null, null, null);
        }

        public IEnumerator ReceivePresent(IEnumerable<string> targetIds, System.Action<ReceivePresentResponse> success,
            RpcoderErrorHandler error, System.Action throwIfCancelRequested,
            System.Action<float> reportProgress)
        {
            if (ReceivePresentLogic != null)
            {
                // The sequence reference is stored without enumerating it; duplicates or an empty
                // sequence are passed on unchanged.
                var enumerator = ReceivePresentLogic(new ReceivePresentRequest
                    {
                        TargetIds = targetIds,
                        Success = (x) =>
                        {
                            success(x);
                            ((IResponseRaiser) this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                        },
                        Error = error == null ? ErrorHandler : error
                    }
                );
                return RunWithCancellationToken(enumerator, throwIfCancelRequested);
            }
            else
            {
                // Without a delegate the same sequence goes to _api.
                return _api.ReceivePresent(targetIds, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
            }
        }


        /// <summary>
        /// Replaceable body for ReceivePresentAll; unlike ReceivePresent, no ids are sent, only the
        /// callbacks.
        /// </summary>
        public System.Func<ReceivePresentAllRequest, IEnumerator> ReceivePresentAllLogic { get; set; }

        /// <summary>
        /// Short form with null error, cancellation and progress.
        /// </summary>
        public IEnumerator ReceivePresentAll(System.Action<ReceivePresentAllResponse> success)
        {
            return ReceivePresentAll(success, null, null, null);
        }

        public IEnumerator ReceivePresentAll(System.Action<ReceivePresentAllResponse> success,
            RpcoderErrorHandler error, System.Action throwIfCancelRequested,
            System.Action<float> reportProgress)
        {
            if (ReceivePresentAllLogic != null)
            {
                var enumerator = ReceivePresentAllLogic(new ReceivePresentAllRequest
                    {
                        Success = (x) =>
                        {
                            // Caller callback first, then Responded with the JSON copy of
                            // ReceivePresentAllResponse.
                            success(x);
                            ((IResponseRaiser) this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                        },
                        Error = error == null ? ErrorHandler : error
                    }
                );
                return RunWithCancellationToken(enumerator, throwIfCancelRequested);
            }
            else
            {
                // Passthrough to _api.
                return _api.ReceivePresentAll(success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
            }
        }


        /// <summary>
        /// Replaceable body for ReceivePresentMulti; the request carries two ints, NumRecv and
        /// IsRecvCard.
        /// </summary>
        public System.Func<ReceivePresentMultiRequest, IEnumerator> ReceivePresentMultiLogic { get; set; }

        /// <summary>
        /// Short form with null error, cancellation and progress.
        /// </summary>
        public IEnumerator ReceivePresentMulti(int numRecv, int isRecvCard, System.Action<ReceivePresentMultiResponse> success)
        {
            return ReceivePresentMulti(numRecv, isRecvCard, success, null, null, null);
        }

        public IEnumerator ReceivePresentMulti(int numRecv, int isRecvCard, System.Action<ReceivePresentMultiResponse> success,
            RpcoderErrorHandler error, System.Action throwIfCancelRequested,
            System.Action<float> reportProgress)
        {
            if (ReceivePresentMultiLogic != null)
            {
                // Both ints are copied without range checks; IsRecvCard is an int, not a bool, so
                // any value, not just 0 or 1, reaches the delegate.
                var enumerator = ReceivePresentMultiLogic(new ReceivePresentMultiRequest
                    {
                        NumRecv = numRecv,
                        IsRecvCard = isRecvCard,
                        Success = (x) =>
                        {
                            success(x);
                            ((IResponseRaiser) this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                        },
                        Error = error == null ? ErrorHandler : error
                    }
                );
                return RunWithCancellationToken(enumerator, throwIfCancelRequested);
            }
            else
            {
                // Both ints go to _api unchanged.
                return _api.ReceivePresentMulti(numRecv, isRecvCard, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
            }
        }


        /// <summary>
        /// Replaceable body for PayoutCard; the request carries the card id sequence as
        /// UserCardIds.
        /// </summary>
        public System.Func<PayoutCardRequest, IEnumerator> PayoutCardLogic { get; set; }

        /// <summary>
        /// Short form with null error, cancellation and progress.
        /// </summary>
        public IEnumerator PayoutCard(IEnumerable<string> userCardIds, System.Action<PayoutCardResponse> success)
        {
            return PayoutCard(userCardIds, success, null, null, null);
        }

        public IEnumerator PayoutCard(IEnumerable<string> userCardIds, System.Action<PayoutCardResponse> success,
            RpcoderErrorHandler error, System.Action throwIfCancelRequested,
            System.Action<float> reportProgress)
        {
            if (PayoutCardLogic != null)
            {
                // userCardIds is stored by reference, not enumerated or copied here.
                var enumerator = PayoutCardLogic(new PayoutCardRequest
                    {
                        UserCardIds = userCardIds,
                        Success = (x) =>
                        {
                            // Responded is raised with a JsonData copy of PayoutCardResponse after
                            // the caller's callback.
                            success(x);
                            ((IResponseRaiser) this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
                        },
                        Error = error == null ? ErrorHandler : error
                    }
                );
                return RunWithCancellationToken(enumerator, throwIfCancelRequested);
            }
            else
            {
                // Passthrough to _api with the same sequence and the error default.
                return _api.PayoutCard(userCardIds, success, error == null ? ErrorHandler : error, throwIfCancelRequested, reportProgress);
            }
        }


        /// <summary>
        /// Replaceable body for UpdateCardLock; following the same pattern, it receives an
        /// UpdateCardLockRequest when set.
        /// </summary>
        public System.Func<UpdateCardLockRequest, IEnumerator> UpdateCardLockLogic { get; set; }

        /// <summary>
        /// Forwards to the six-argument overload with null error, cancellation and progress;
        /// usercardId and the int lockflag are passed on as given.
        /// </summary>
        public IEnumerator UpdateCardLock(string usercardId, int lockflag, System.Action<UpdateCardLockResponse> success)
        {
            return UpdateCardLock(usercardId, lockflag, success, null, null, null);
        }
    }
}
