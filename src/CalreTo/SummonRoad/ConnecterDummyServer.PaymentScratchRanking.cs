/*
 * Routes each client RPC in this part of the dummy server either to a test override or to the real
 * API object `_api`. Each RPC has a settable `...Logic` delegate. When that delegate is null, the
 * call goes to `_api`. When it is set, the arguments are packed into a request object and the
 * delegate's enumerator is run through `RunWithCancellationToken`. The request's `Success`
 * callback first calls the caller's `success` and then raises `IResponseRaiser.RaiseResponded`
 * with a JSON copy of the response. Short overloads pass null for the error handler, the
 * cancellation check and the progress callback. Both routes put `ErrorHandler` in place of a null
 * `error`.
 */
using CalreTo.SummonRoad;
using System;
using System.Collections;

namespace CalreTo.SummonRoad
{
    public partial class ConnecterDummyServer : ConnecterInterface, IResponseRaiser
    {
        /// <summary>
        /// Sends a debug edit made of one int type and three string values. The route is chosen
        /// from `EditDebugDataLogic` when the call is made, not when the returned enumerator is
        /// iterated.
        /// </summary>
        public IEnumerator EditDebugData(int debugEditType, string debugEditValue1, string debugEditValue2, string debugEditValue3, Action<EditDebugDataResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            // The property is read only here. Setting or clearing it between calls switches the
            // route for later calls only. An enumerator that was already returned keeps the path
            // it was built on.
            if (EditDebugDataLogic != null)
            {
                // The success wrapper runs the caller's callback before `RaiseResponded`. If that
                // callback throws, no Responded event fires. Listeners get a tree made by
                // serializing `x` with `ToJson` and parsing it back with `JsonMapper.ToObject`, so
                // they see the response as it stands after `success` has returned. This route
                // never receives `reportProgress`; only `throwIfCancelRequested` goes to
                // `RunWithCancellationToken`.
                return RunWithCancellationToken(EditDebugDataLogic(new EditDebugDataRequest
                {
                    DebugEditType = debugEditType,
                    DebugEditValue1 = debugEditValue1,
                    DebugEditValue2 = debugEditValue2,
                    DebugEditValue3 = debugEditValue3,
                    Success = (EditDebugDataResponse x) => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
                    Error = error ?? ErrorHandler,
                }), throwIfCancelRequested);
            }
            else
            {
                // The fallback passes every argument to `_api` in the same order. Only a null
                // `error` is replaced, by `ErrorHandler`. A null cancellation check or progress
                // callback is passed on as null.
                return _api.EditDebugData(debugEditType, debugEditValue1, debugEditValue2, debugEditValue3, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// When non-null, this replaces the `_api` call for `CreateDummyUser`. It gets a request
        /// holding only the two callbacks, because this RPC has no parameters. The Responded event
        /// fires only if the returned enumerator calls the request's `Success`.
        /// </summary>
        public Func<CreateDummyUserRequest, IEnumerator> CreateDummyUserLogic { get; set; }

        /// <summary>
        /// Fills the optional arguments with null. For example, `CreateDummyUser(cb)` with no
        /// override set becomes `_api.CreateDummyUser(cb, ErrorHandler, null, null)`.
        /// </summary>
        public IEnumerator CreateDummyUser(Action<CreateDummyUserResponse> success)
        {
            return CreateDummyUser(success, null, null, null);
        }

        /// <summary>
        /// Same two-way dispatch as `EditDebugData`. The override gets the caller's callbacks,
        /// wrapped as described there.
        /// </summary>
        public IEnumerator CreateDummyUser(Action<CreateDummyUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (CreateDummyUserLogic != null)
            {
                // The request carries no data fields, only `Success` and `Error`. The override
                // cannot report progress, because `reportProgress` goes to `_api` alone.
                return RunWithCancellationToken(CreateDummyUserLogic(new CreateDummyUserRequest
                {
                    Success = (CreateDummyUserResponse x) => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
                    Error = error ?? ErrorHandler,
                }), throwIfCancelRequested);
            }
            else
            {
                // `ErrorHandler` is used whenever the caller gave no error handler, so failures on
                // the `_api` path are never left without a handler.
                return _api.CreateDummyUser(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Override for the payment item list. The request carries `DeviceType` copied from the
        /// call.
        /// </summary>
        public Func<GetPaymentItemListRequest, IEnumerator> GetPaymentItemListLogic { get; set; }

        /// <summary>
        /// Example: `GetPaymentItemList(2, cb)` forwards to the full overload as `(2, cb, null,
        /// null, null)`.
        /// </summary>
        public IEnumerator GetPaymentItemList(int deviceType, Action<GetPaymentItemListResponse> success)
        {
            return GetPaymentItemList(deviceType, success, null, null, null);
        }

        /// <summary>
        /// `deviceType` is copied into the request unchanged. No range check is made here, so any
        /// int reaches the override or `_api`.
        /// </summary>
        public IEnumerator GetPaymentItemList(int deviceType, Action<GetPaymentItemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetPaymentItemListLogic != null)
            {
                // The success wrapper serializes `x` after the caller's `success` returns, so any
                // changes `success` makes to the response object appear in the Responded payload.
                return RunWithCancellationToken(GetPaymentItemListLogic(new GetPaymentItemListRequest
                {
                    DeviceType = deviceType,
                    Success = (GetPaymentItemListResponse x) => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
                    Error = error ?? ErrorHandler,
                }), throwIfCancelRequested);
            }
            else
            {
                // This path is taken when `GetPaymentItemListLogic` is null at call time.
                return _api.GetPaymentItemList(deviceType, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Override for the purchase call that takes a product id and a receipt string. Both
        /// strings are copied into the request as given, including null.
        /// </summary>
        public Func<PaymentIOSRequest, IEnumerator> PaymentIOSLogic { get; set; }

        /// <summary>
        /// Passes null for `error`, the cancellation check and progress. The full overload then
        /// puts in `ErrorHandler`.
        /// </summary>
        public IEnumerator PaymentIOS(string productId, string receipt, Action<PaymentIOSResponse> success)
        {
            return PaymentIOS(productId, receipt, success, null, null, null);
        }

        /// <summary>
        /// `productId` and `receipt` are not checked or changed here; validating them is left to
        /// the override or to `_api`.
        /// </summary>
        public IEnumerator PaymentIOS(string productId, string receipt, Action<PaymentIOSResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (PaymentIOSLogic != null)
            {
                // Builds a `PaymentIOSRequest` whose `Receipt` and `ProductId` match the arguments
                // one-to-one.
                return RunWithCancellationToken(PaymentIOSLogic(new PaymentIOSRequest
                {
                    ProductId = productId,
                    Receipt = receipt,
                    Success = (PaymentIOSResponse x) => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
                    Error = error ?? ErrorHandler,
                }), throwIfCancelRequested);
            }
            else
            {
                // `_api` receives the same two strings followed by the callbacks, with `error`
                // defaulted to `ErrorHandler`.
                return _api.PaymentIOS(productId, receipt, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Override for the purchase call that takes `sku`, `orderId` and `purchase`.
        /// </summary>
        public Func<PaymentAndroidRequest, IEnumerator> PaymentAndroidLogic { get; set; }

        /// <summary>
        /// Keeps the argument order `sku`, `orderId`, `purchase`, which must match the full
        /// overload because all three are strings and the compiler cannot catch a swap.
        /// </summary>
        public IEnumerator PaymentAndroid(string sku, string orderId, string purchase, Action<PaymentAndroidResponse> success)
        {
            return PaymentAndroid(sku, orderId, purchase, success, null, null, null);
        }

        /// <summary>
        /// All three strings are passed on untouched. Swapping two of them at a call site would
        /// compile but send the wrong values.
        /// </summary>
        public IEnumerator PaymentAndroid(string sku, string orderId, string purchase, Action<PaymentAndroidResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (PaymentAndroidLogic != null)
            {
                // Each string goes to the request property of the same name, so an override can
                // read them by name rather than by position.
                return RunWithCancellationToken(PaymentAndroidLogic(new PaymentAndroidRequest
                {
                    Sku = sku,
                    OrderId = orderId,
                    Purchase = purchase,
                    Success = (PaymentAndroidResponse x) => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
                    Error = error ?? ErrorHandler,
                }), throwIfCancelRequested);
            }
            else
            {
                // This is the only route on which `reportProgress` is used.
                return _api.PaymentAndroid(sku, orderId, purchase, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Override for reading the scratch list of one gacha, keyed by `GachaId`.
        /// </summary>
        public Func<GetScratchListRequest, IEnumerator> GetScratchListLogic { get; set; }

        /// <summary>
        /// Example: `GetScratchList(5, cb)` with no override set ends at `_api.GetScratchList(5,
        /// cb, ErrorHandler, null, null)`.
        /// </summary>
        public IEnumerator GetScratchList(int gachaId, Action<GetScratchListResponse> success)
        {
            return GetScratchList(gachaId, success, null, null, null);
        }

        /// <summary>
        /// Same routing rule: if the override is set at call time it is used; otherwise `_api` is.
        /// </summary>
        public IEnumerator GetScratchList(int gachaId, Action<GetScratchListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetScratchListLogic != null)
            {
                // Only `GachaId` travels in the request, besides the callbacks.
                return RunWithCancellationToken(GetScratchListLogic(new GetScratchListRequest
                {
                    GachaId = gachaId,
                    Success = (GetScratchListResponse x) => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
                    Error = error ?? ErrorHandler,
                }), throwIfCancelRequested);
            }
            else
            {
                // Fallback to the real API with the gacha id unchanged.
                return _api.GetScratchList(gachaId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Override for resetting the scratch state of one gacha.
        /// </summary>
        public Func<ResetScratchRequest, IEnumerator> ResetScratchLogic { get; set; }

        /// <summary>
        /// Short form with null optional arguments.
        /// </summary>
        public IEnumerator ResetScratch(int gachaId, Action<ResetScratchResponse> success)
        {
            return ResetScratch(gachaId, success, null, null, null);
        }

        /// <summary>
        /// Dispatches the reset either to the override or to `_api`, keyed by `gachaId`.
        /// </summary>
        public IEnumerator ResetScratch(int gachaId, Action<ResetScratchResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (ResetScratchLogic != null)
            {
                // The request has the same shape as the list request, but each type is separate,
                // so one delegate cannot be assigned to both properties.
                return RunWithCancellationToken(ResetScratchLogic(new ResetScratchRequest
                {
                    GachaId = gachaId,
                    Success = (ResetScratchResponse x) => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
                    Error = error ?? ErrorHandler,
                }), throwIfCancelRequested);
            }
            else
            {
                // `_api` handles the reset when no override is set.
                return _api.ResetScratch(gachaId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Override for recording a scratched position. The request carries a gacha id, a
        /// `scratchPannelId` and a `pos`.
        /// </summary>
        public Func<SetScratchedPosRequest, IEnumerator> SetScratchedPosLogic { get; set; }

        /// <summary>
        /// Forwards `gachaId`, `scratchPannelId` and `pos` in that order, with null optional
        /// arguments.
        /// </summary>
        public IEnumerator SetScratchedPos(int gachaId, int scratchPannelId, int pos, Action<SetScratchedPosResponse> success)
        {
            return SetScratchedPos(gachaId, scratchPannelId, pos, success, null, null, null);
        }

        /// <summary>
        /// The three ints are passed through without range checks, so a negative `pos` reaches the
        /// handler unchanged.
        /// </summary>
        public IEnumerator SetScratchedPos(int gachaId, int scratchPannelId, int pos, Action<SetScratchedPosResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (SetScratchedPosLogic != null)
            {
                // Maps the arguments to `GachaId`, `ScratchPannelId` and `Pos`.
                return RunWithCancellationToken(SetScratchedPosLogic(new SetScratchedPosRequest
                {
                    GachaId = gachaId,
                    ScratchPannelId = scratchPannelId,
                    Pos = pos,
                    Success = (SetScratchedPosResponse x) => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
                    Error = error ?? ErrorHandler,
                }), throwIfCancelRequested);
            }
            else
            {
                // Fallback to `_api` with the same three ints in the same order.
                return _api.SetScratchedPos(gachaId, scratchPannelId, pos, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Override for the step-up data of a gacha.
        /// </summary>
        public Func<GetStepUpRequest, IEnumerator> GetStepUpLogic { get; set; }

        /// <summary>
        /// Short form; the full overload puts in `ErrorHandler`.
        /// </summary>
        public IEnumerator GetStepUp(int gachaId, Action<GetStepUpResponse> success)
        {
            return GetStepUp(gachaId, success, null, null, null);
        }

        /// <summary>
        /// Routing is the same as for the other RPCs, keyed by `gachaId`.
        /// </summary>
        public IEnumerator GetStepUp(int gachaId, Action<GetStepUpResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetStepUpLogic != null)
            {
                // The wrapped `Success` also raises Responded, but only after the caller's
                // callback.
                return RunWithCancellationToken(GetStepUpLogic(new GetStepUpRequest
                {
                    GachaId = gachaId,
                    Success = (GetStepUpResponse x) => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
                    Error = error ?? ErrorHandler,
                }), throwIfCancelRequested);
            }
            else
            {
                // Real API call when `GetStepUpLogic` is null.
                return _api.GetStepUp(gachaId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Override for the `BuyFriendMax` purchase. The request holds only the callbacks.
        /// </summary>
        public Func<BuyFriendMaxRequest, IEnumerator> BuyFriendMaxLogic { get; set; }

        /// <summary>
        /// With no arguments but the callback, the short form simply adds three nulls.
        /// </summary>
        public IEnumerator BuyFriendMax(Action<BuyFriendMaxResponse> success)
        {
            return BuyFriendMax(success, null, null, null);
        }

        /// <summary>
        /// Without an override this becomes `_api.BuyFriendMax(success, error ?? ErrorHandler,
        /// ...)`.
        /// </summary>
        public IEnumerator BuyFriendMax(Action<BuyFriendMaxResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (BuyFriendMaxLogic != null)
            {
                // The override decides entirely what happens; nothing reaches `_api` on this path.
                return RunWithCancellationToken(BuyFriendMaxLogic(new BuyFriendMaxRequest
                {
                    Success = (BuyFriendMaxResponse x) => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
                    Error = error ?? ErrorHandler,
                }), throwIfCancelRequested);
            }
            else
            {
                // Fallback to the real API.
                return _api.BuyFriendMax(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Override for the `BuyBadgeMax` purchase. It has the same request shape as
        /// `BuyFriendMax`, but a separate type.
        /// </summary>
        public Func<BuyBadgeMaxRequest, IEnumerator> BuyBadgeMaxLogic { get; set; }

        /// <summary>
        /// Short form with null optional arguments.
        /// </summary>
        public IEnumerator BuyBadgeMax(Action<BuyBadgeMaxResponse> success)
        {
            return BuyBadgeMax(success, null, null, null);
        }

        /// <summary>
        /// Same dispatch; `error` defaults to `ErrorHandler` on both routes.
        /// </summary>
        public IEnumerator BuyBadgeMax(Action<BuyBadgeMaxResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (BuyBadgeMaxLogic != null)
            {
                // Builds a request with only the wrapped callbacks.
                return RunWithCancellationToken(BuyBadgeMaxLogic(new BuyBadgeMaxRequest
                {
                    Success = (BuyBadgeMaxResponse x) => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
                    Error = error ?? ErrorHandler,
                }), throwIfCancelRequested);
            }
            else
            {
                // Real API call when no override is set.
                return _api.BuyBadgeMax(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Override for reading missions; the request has no data fields.
        /// </summary>
        public Func<GetMissionRequest, IEnumerator> GetMissionLogic { get; set; }

        /// <summary>
        /// Short form that passes three nulls on.
        /// </summary>
        public IEnumerator GetMission(Action<GetMissionResponse> success)
        {
            return GetMission(success, null, null, null);
        }

        /// <summary>
        /// Dispatch between `GetMissionLogic` and `_api`.
        /// </summary>
        public IEnumerator GetMission(Action<GetMissionResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetMissionLogic != null)
            {
                // The Responded payload is a JSON tree, not the `GetMissionResponse` object
                // itself.
                return RunWithCancellationToken(GetMissionLogic(new GetMissionRequest
                {
                    Success = (GetMissionResponse x) => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
                    Error = error ?? ErrorHandler,
                }), throwIfCancelRequested);
            }
            else
            {
                // Fallback to `_api`.
                return _api.GetMission(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Override for a monthly ranking query. The request carries `Tab`, `Type`, `Year` and
        /// `Month`.
        /// </summary>
        public Func<GetGvgMonthRankingRequest, IEnumerator> GetGvgMonthRankingLogic { get; set; }

        /// <summary>
        /// Four int arguments in the order tab, type, year, month. A swap between them compiles
        /// silently.
        /// </summary>
        public IEnumerator GetGvgMonthRanking(int tab, int type, int year, int month, Action<GetGvgMonthRankingResponse> success)
        {
            return GetGvgMonthRanking(tab, type, year, month, success, null, null, null);
        }

        /// <summary>
        /// `year` and `month` are passed as plain ints; no date check happens here, so month 13
        /// would reach the handler.
        /// </summary>
        public IEnumerator GetGvgMonthRanking(int tab, int type, int year, int month, Action<GetGvgMonthRankingResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetGvgMonthRankingLogic != null)
            {
                // Each int maps to the property of the same name on the request.
                return RunWithCancellationToken(GetGvgMonthRankingLogic(new GetGvgMonthRankingRequest
                {
                    Tab = tab,
                    Type = type,
                    Year = year,
                    Month = month,
                    Success = (GetGvgMonthRankingResponse x) => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
                    Error = error ?? ErrorHandler,
                }), throwIfCancelRequested);
            }
            else
            {
                // `_api` gets the four ints in the same order as the arguments.
                return _api.GetGvgMonthRanking(tab, type, year, month, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Override for the ranking history; the request holds only callbacks.
        /// </summary>
        public Func<GetGvgRankingHistoryRequest, IEnumerator> GetGvgRankingHistoryLogic { get; set; }

        /// <summary>
        /// Short form with null optional arguments.
        /// </summary>
        public IEnumerator GetGvgRankingHistory(Action<GetGvgRankingHistoryResponse> success)
        {
            return GetGvgRankingHistory(success, null, null, null);
        }

        /// <summary>
        /// Same two-way dispatch as the other RPCs.
        /// </summary>
        public IEnumerator GetGvgRankingHistory(Action<GetGvgRankingHistoryResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetGvgRankingHistoryLogic != null)
            {
                // A request without data fields, wrapped for cancellation.
                return RunWithCancellationToken(GetGvgRankingHistoryLogic(new GetGvgRankingHistoryRequest
                {
                    Success = (GetGvgRankingHistoryResponse x) => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
                    Error = error ?? ErrorHandler,
                }), throwIfCancelRequested);
            }
            else
            {
                // Fallback to `_api`.
                return _api.GetGvgRankingHistory(success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Override for marking a news item, keyed by `NewsId`.
        /// </summary>
        public Func<ReadNewsRequest, IEnumerator> ReadNewsLogic { get; set; }

        /// <summary>
        /// Example: `ReadNews(7, cb)` calls the full overload as `(7, cb, null, null, null)`.
        /// </summary>
        public IEnumerator ReadNews(int newsId, Action<ReadNewsResponse> success)
        {
            return ReadNews(newsId, success, null, null, null);
        }

        /// <summary>
        /// `newsId` passes through unchanged to whichever route is taken.
        /// </summary>
        public IEnumerator ReadNews(int newsId, Action<ReadNewsResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (ReadNewsLogic != null)
            {
                // The request holds `NewsId` plus the wrapped callbacks.
                return RunWithCancellationToken(ReadNewsLogic(new ReadNewsRequest
                {
                    NewsId = newsId,
                    Success = (ReadNewsResponse x) => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
                    Error = error ?? ErrorHandler,
                }), throwIfCancelRequested);
            }
            else
            {
                // Real API call when `ReadNewsLogic` is null.
                return _api.ReadNews(newsId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Override for the second payment item list variant. It has the same `DeviceType` field as
        /// `GetPaymentItemList` but a separate request type.
        /// </summary>
        public Func<GetPaymentItemListRakutenRequest, IEnumerator> GetPaymentItemListRakutenLogic { get; set; }

        /// <summary>
        /// Short form; `deviceType` goes through unchanged.
        /// </summary>
        public IEnumerator GetPaymentItemListRakuten(int deviceType, Action<GetPaymentItemListRakutenResponse> success)
        {
            return GetPaymentItemListRakuten(deviceType, success, null, null, null);
        }

        /// <summary>
        /// Dispatch works like `GetPaymentItemList`, but this variant has its own override
        /// property.
        /// </summary>
        public IEnumerator GetPaymentItemListRakuten(int deviceType, Action<GetPaymentItemListRakutenResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetPaymentItemListRakutenLogic != null)
            {
                // Copies `deviceType` into the request and wraps the callbacks.
                return RunWithCancellationToken(GetPaymentItemListRakutenLogic(new GetPaymentItemListRakutenRequest
                {
                    DeviceType = deviceType,
                    Success = (GetPaymentItemListRakutenResponse x) => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
                    Error = error ?? ErrorHandler,
                }), throwIfCancelRequested);
            }
            else
            {
                // Fallback to the matching `_api` method.
                return _api.GetPaymentItemListRakuten(deviceType, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Override for the purchase variant with ten purchase fields. The request mirrors all ten
        /// arguments.
        /// </summary>
        public Func<PaymentAndroidRakutenRequest, IEnumerator> PaymentAndroidRakutenLogic { get; set; }

        /// <summary>
        /// Passes nine strings and one int, `purchaseState`, in a fixed order. Because most are
        /// strings, the order here must match the full overload exactly.
        /// </summary>
        public IEnumerator PaymentAndroidRakuten(string itemType, string orderId, string packageName, string sku, string purchaseTime, int purchaseState, string developerPayload, string token, string originalJson, string signature, Action<PaymentAndroidRakutenResponse> success)
        {
            return PaymentAndroidRakuten(itemType, orderId, packageName, sku, purchaseTime, purchaseState, developerPayload, token, originalJson, signature, success, null, null, null);
        }

        /// <summary>
        /// None of the ten fields is parsed or checked here. `purchaseTime` stays a string, and
        /// `originalJson` and `signature` are passed on as given.
        /// </summary>
        public IEnumerator PaymentAndroidRakuten(string itemType, string orderId, string packageName, string sku, string purchaseTime, int purchaseState, string developerPayload, string token, string originalJson, string signature, Action<PaymentAndroidRakutenResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (PaymentAndroidRakutenLogic != null)
            {
                // Each argument is copied into the property with the matching name, so the
                // override does not depend on position.
                return RunWithCancellationToken(PaymentAndroidRakutenLogic(new PaymentAndroidRakutenRequest
                {
                    ItemType = itemType,
                    OrderId = orderId,
                    PackageName = packageName,
                    Sku = sku,
                    PurchaseTime = purchaseTime,
                    PurchaseState = purchaseState,
                    DeveloperPayload = developerPayload,
                    Token = token,
                    OriginalJson = originalJson,
                    Signature = signature,
                    Success = (PaymentAndroidRakutenResponse x) => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
                    Error = error ?? ErrorHandler,
                }), throwIfCancelRequested);
            }
            else
            {
                // `_api` receives the ten values in the same positional order, then the callbacks.
                return _api.PaymentAndroidRakuten(itemType, orderId, packageName, sku, purchaseTime, purchaseState, developerPayload, token, originalJson, signature, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Override for the card list of one `SpGeneralId`.
        /// </summary>
        public Func<GetSpCardListRequest, IEnumerator> GetSpCardListLogic { get; set; }

        /// <summary>
        /// Short form with null optional arguments.
        /// </summary>
        public IEnumerator GetSpCardList(int spGeneralId, Action<GetSpCardListResponse> success)
        {
            return GetSpCardList(spGeneralId, success, null, null, null);
        }

        /// <summary>
        /// Dispatch keyed by `spGeneralId`.
        /// </summary>
        public IEnumerator GetSpCardList(int spGeneralId, Action<GetSpCardListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetSpCardListLogic != null)
            {
                // The request holds `SpGeneralId` and the wrapped callbacks.
                return RunWithCancellationToken(GetSpCardListLogic(new GetSpCardListRequest
                {
                    SpGeneralId = spGeneralId,
                    Success = (GetSpCardListResponse x) => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
                    Error = error ?? ErrorHandler,
                }), throwIfCancelRequested);
            }
            else
            {
                // Fallback to `_api`.
                return _api.GetSpCardList(spGeneralId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Override for the supporter list of one `SpGeneralId`. It has the same key as
        /// `GetSpCardList` but a separate request type.
        /// </summary>
        public Func<GetSpSupporterListRequest, IEnumerator> GetSpSupporterListLogic { get; set; }

        /// <summary>
        /// Short form that passes three nulls.
        /// </summary>
        public IEnumerator GetSpSupporterList(int spGeneralId, Action<GetSpSupporterListResponse> success)
        {
            return GetSpSupporterList(spGeneralId, success, null, null, null);
        }

        /// <summary>
        /// Same routing rule as the other RPCs.
        /// </summary>
        public IEnumerator GetSpSupporterList(int spGeneralId, Action<GetSpSupporterListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (GetSpSupporterListLogic != null)
            {
                // Copies `spGeneralId` into the request.
                return RunWithCancellationToken(GetSpSupporterListLogic(new GetSpSupporterListRequest
                {
                    SpGeneralId = spGeneralId,
                    Success = (GetSpSupporterListResponse x) => { success(x); ((IResponseRaiser)this).RaiseResponded(LitJson.JsonMapper.ToObject(x.ToJson())); },
                    Error = error ?? ErrorHandler,
                }), throwIfCancelRequested);
            }
            else
            {
                // Real API call when no override is set.
                return _api.GetSpSupporterList(spGeneralId, success, error ?? ErrorHandler, throwIfCancelRequested, reportProgress);
            }
        }

        /// <summary>
        /// Override for the event top data, keyed by `questEventId`.
        /// </summary>
        public Func<GetEventRoundOneTopRequest, IEnumerator> GetEventRoundOneTopLogic { get; set; }

        /// <summary>
        /// Short form: forwards `questEventId` and `success` with null error, cancellation and
        /// progress arguments to the full overload.
        /// </summary>
        public IEnumerator GetEventRoundOneTop(int questEventId, Action<GetEventRoundOneTopResponse> success)
        {
            return GetEventRoundOneTop(questEventId, success, null, null, null);
        }
    }
}
