/*
 * Routes each game-server call for novels, quest progress, user profile, cards and gacha to one of
 * two places: a handler that a test or caller has installed in the matching ...Logic property, or
 * the real client in _api. Each call has a short overload that fills the error, cancellation and
 * progress arguments with null and forwards to the full overload. When a ...Logic delegate is set,
 * the full overload packs the arguments into a request object. It wraps success so that each
 * response is also re-parsed into LitJson JsonData and announced through RaiseResponded, picks an
 * error handler, and runs the delegate's iterator through RunWithCancellationToken. Otherwise the
 * call passes straight to _api with the same error-handler fallback, and reportProgress only has
 * an effect on that path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace CalreTo.SummonRoad
{
public partial class ConnecterDummyServer : ConnecterInterface
    , IResponseRaiser
{
/// <summary>
/// 指定したIDの小説を取得
/// </summary>
public IEnumerator GetNovel(string novelId, Action<GetNovelResponse> success)
{
    // Passing null for error means the full overload substitutes this.ErrorHandler, so callers of
    // this short form always get the connector's default error handling and no cancellation hook.
    return this.GetNovel(novelId, success, null, null, null);
}

/// <summary>
/// 指定したIDの小説を取得
/// </summary>
public IEnumerator GetNovel(string novelId, Action<GetNovelResponse> success
    , RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
{
    // The property is read each time the method is called, so installing or clearing GetNovelLogic
    // affects only later calls; an IEnumerator already returned keeps the branch chosen when it
    // was created.
    if(this.GetNovelLogic != null)
    {
        // The request carries the argument and both callbacks together, so the installed logic
        // receives everything it needs through this single parameter.
        var request = new GetNovelRequest();
        // The id string is stored as given; neither branch checks it for null or empty here.
        request.NovelId = novelId;
        // The wrapper runs whenever the installed logic invokes request.Success, so every response
        // produced on this path is also broadcast to IResponseRaiser listeners.
        request.Success = x =>
        {
            // success is called unconditionally, so it must not be null on this path. It runs
            // before RaiseResponded, so if it throws, the broadcast after it is skipped. The
            // response is serialized with ToJson and parsed back by JsonMapper.ToObject so that
            // listeners get a generic JsonData tree.
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
        };
        // For example, a null error gives request.Error = this.ErrorHandler, while a non-null one
        // is used as is; the else branch applies the same rule, so both paths end up with the same
        // handler.
        request.Error = error != null ? error : this.ErrorHandler;
        // GetNovel contains no yield, so building the request and invoking the delegate both
        // happen at call time rather than when the returned enumerator is first advanced.
        var iterator = this.GetNovelLogic(request);
        // throwIfCancelRequested is handed to the wrapper, but reportProgress is not used anywhere
        // on this path.
        return RunWithCancellationToken(iterator, throwIfCancelRequested);
    }
    else
    {
        // On this path the caller's success goes to _api unwrapped, so this method adds no
        // RaiseResponded call of its own here.
        return _api.GetNovel(novelId, success, error != null ? error : this.ErrorHandler, throwIfCancelRequested, reportProgress);
    }
}

    /// <summary>
    /// クエストのクリア情報登録API実行時に呼び出されるメソッド
    /// </summary>
    public Func<ClearQuestRequest, IEnumerator> ClearQuestLogic { get; set; }

/// <summary>
/// クエストのクリア情報を登録
/// </summary>
public IEnumerator ClearQuest(int questId, int clearTime, int numKilledGoblin, int numKilledSkeleton, int numKilledArmor, int numKilledByKill, int numSkillChainMax, Action<ClearQuestResponse> success)
{
    // All seven counts are plain ints passed by position, so swapping two of them, such as the
    // goblin and skeleton kill counts, still compiles and silently sends the wrong values.
    return this.ClearQuest(questId, clearTime, numKilledGoblin, numKilledSkeleton, numKilledArmor, numKilledByKill, numSkillChainMax, success, null, null, null);
}

/// <summary>
/// クエストのクリア情報を登録
/// </summary>
public IEnumerator ClearQuest(int questId, int clearTime, int numKilledGoblin, int numKilledSkeleton, int numKilledArmor, int numKilledByKill, int numSkillChainMax, Action<ClearQuestResponse> success
    , RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
{
    // ClearQuestLogic is checked at call time, just as GetNovelLogic is in GetNovel.
    if(this.ClearQuestLogic != null)
    {
        // Each int argument is copied into the request property of the same name. For example,
        // questId 3 and clearTime 120 become QuestId 3 and ClearTime 120, and changes the caller
        // makes afterward cannot reach the request.
        var request = new ClearQuestRequest();
        request.QuestId = questId;
        request.ClearTime = clearTime;
        request.NumKilledGoblin = numKilledGoblin;
        request.NumKilledSkeleton = numKilledSkeleton;
        request.NumKilledArmor = numKilledArmor;
        request.NumKilledByKill = numKilledByKill;
        // NumSkillChainMax is the last property filled; after it, only the callbacks remain to be
        // set before the logic runs.
        request.NumSkillChainMax = numSkillChainMax;
        // The response is re-serialized only after the caller's callback returns, so any changes
        // success makes to the response object appear in the JsonData that listeners receive.
        request.Success = x =>
        {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
        };
        // The same error fallback as in GetNovel is applied, so the installed logic never sees a
        // null handler unless this.ErrorHandler is itself null.
        request.Error = error != null ? error : this.ErrorHandler;
        // The installed logic decides when, or whether, to call Success or Error; this method only
        // supplies the request and returns the iterator.
        var iterator = this.ClearQuestLogic(request);
        return RunWithCancellationToken(iterator, throwIfCancelRequested);
    }
    else
    {
        // The arguments go to _api in the same order as this method's parameters, with only error
        // replaced when it is null.
        return _api.ClearQuest(questId, clearTime, numKilledGoblin, numKilledSkeleton, numKilledArmor, numKilledByKill, numSkillChainMax, success, error != null ? error : this.ErrorHandler, throwIfCancelRequested, reportProgress);
    }
}

    /// <summary>
    /// 経過・選択情報の登録API実行時に呼び出されるメソッド
    /// </summary>
    public Func<SendQuestRecordRequest, IEnumerator> SendQuestRecordLogic { get; set; }

/// <summary>
/// クエストの進行状況を表す情報の登録
/// </summary>
public IEnumerator SendQuestRecord(IEnumerable<string> recordsCount, Action<SendQuestRecordResponse> success)
{
    // The short form sends the sequence with default error handling and no cancellation or
    // progress hooks.
    return this.SendQuestRecord(recordsCount, success, null, null, null);
}

/// <summary>
/// クエストの進行状況を表す情報の登録
/// </summary>
public IEnumerator SendQuestRecord(IEnumerable<string> recordsCount, Action<SendQuestRecordResponse> success
    , RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
{
    // SendQuestRecordLogic selects the branch at call time; a null property sends the records to
    // _api.
    if(this.SendQuestRecordLogic != null)
    {
        var request = new SendQuestRecordRequest();
        // The request stores the same sequence object, not a copy. A lazily evaluated or
        // later-mutated collection is read by the installed logic whenever it enumerates it, not
        // as it stood when SendQuestRecord was called.
        request.RecordsCount = recordsCount;
        // The wrapper lets listeners observe the response exactly as they would for any other call
        // in this class.
        request.Success = x =>
        {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
        };
        request.Error = error != null ? error : this.ErrorHandler;
        // The delegate receives the request with its records, Success and Error already filled in.
        var iterator = this.SendQuestRecordLogic(request);
        return RunWithCancellationToken(iterator, throwIfCancelRequested);
    }
    else
    {
        // The sequence reference goes to _api unchanged as well.
        return _api.SendQuestRecord(recordsCount, success, error != null ? error : this.ErrorHandler, throwIfCancelRequested, reportProgress);
    }
}

    /// <summary>
    /// ゲームの進行状況を経過させるAPI実行時に呼び出されるメソッド
    /// </summary>
    public Func<ProcessQuestRequest, IEnumerator> ProcessQuestLogic { get; set; }

/// <summary>
/// ゲームの進行状況を経過させる
/// </summary>
public IEnumerator ProcessQuest(Action<ProcessQuestResponse> success)
{
    // ProcessQuest takes no request data, so the short form forwards only the success callback.
    return this.ProcessQuest(success, null, null, null);
}

/// <summary>
/// ゲームの進行状況を経過させる
/// </summary>
public IEnumerator ProcessQuest(Action<ProcessQuestResponse> success
    , RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
{
    if(this.ProcessQuestLogic != null)
    {
        // The request holds nothing but the two callbacks, so the installed logic must produce the
        // response from its own state.
        var request = new ProcessQuestRequest();
        request.Success = x =>
        {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
        };
        // The same null-to-ErrorHandler rule keeps the error behavior identical across both
        // branches.
        request.Error = error != null ? error : this.ErrorHandler;
        var iterator = this.ProcessQuestLogic(request);
        return RunWithCancellationToken(iterator, throwIfCancelRequested);
    }
    else
    {
        // Without an installed handler, progress reporting and cancellation are both handled by
        // _api.
        return _api.ProcessQuest(success, error != null ? error : this.ErrorHandler, throwIfCancelRequested, reportProgress);
    }
}

    /// <summary>
    /// ゲームの進行状況を確認するAPI実行時に呼び出されるメソッド
    /// </summary>
    public Func<ContinueQuestRequest, IEnumerator> ContinueQuestLogic { get; set; }

/// <summary>
/// ゲーム開始から現在までの進行状況を確認する
/// </summary>
public IEnumerator ContinueQuest(int questId, Action<ContinueQuestResponse> success)
{
    // The quest id is the only data; the short form uses the defaults for the other three
    // arguments.
    return this.ContinueQuest(questId, success, null, null, null);
}

/// <summary>
/// ゲーム開始から現在までの進行状況を確認する
/// </summary>
public IEnumerator ContinueQuest(int questId, Action<ContinueQuestResponse> success
    , RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
{
    if(this.ContinueQuestLogic != null)
    {
        var request = new ContinueQuestRequest();
        // The id is copied as an int, so the installed logic sees the value passed at call time.
        request.QuestId = questId;
        request.Success = x =>
        {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
        };
        request.Error = error != null ? error : this.ErrorHandler;
        var iterator = this.ContinueQuestLogic(request);
        // As in the other calls, the iterator from the logic is wrapped so that the cancellation
        // callback applies to it.
        return RunWithCancellationToken(iterator, throwIfCancelRequested);
    }
    else
    {
        return _api.ContinueQuest(questId, success, error != null ? error : this.ErrorHandler, throwIfCancelRequested, reportProgress);
    }
}

    /// <summary>
    /// ゲーム終了処理API実行時に呼び出されるメソッド
    /// </summary>
    public Func<GameOverRequest, IEnumerator> GameOverLogic { get; set; }

/// <summary>
/// ゲームを敗北終了させる
/// </summary>
public IEnumerator GameOver(Action<GameOverResponse> success)
{
    // GameOver carries no arguments, so this overload differs from the full one only by its null
    // defaults.
    return this.GameOver(success, null, null, null);
}

/// <summary>
/// ゲームを敗北終了させる
/// </summary>
public IEnumerator GameOver(Action<GameOverResponse> success
    , RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
{
    if(this.GameOverLogic != null)
    {
        // Only the callbacks are set, so the installed logic receives no data beyond Success and
        // Error.
        var request = new GameOverRequest();
        request.Success = x =>
        {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
        };
        request.Error = error != null ? error : this.ErrorHandler;
        // The logic delegate is invoked at call time, before the caller starts iterating the
        // result.
        var iterator = this.GameOverLogic(request);
        return RunWithCancellationToken(iterator, throwIfCancelRequested);
    }
    else
    {
        return _api.GameOver(success, error != null ? error : this.ErrorHandler, throwIfCancelRequested, reportProgress);
    }
}

    /// <summary>
    /// 宿のAPI実行時に呼び出されるメソッド
    /// </summary>
    public Func<RestHpRequest, IEnumerator> RestHpLogic { get; set; }

/// <summary>
/// HP回復処理
/// </summary>
public IEnumerator RestHp(Action<RestHpResponse> success)
{
    // RestHp carries no arguments and follows the same shape as GameOver.
    return this.RestHp(success, null, null, null);
}

/// <summary>
/// HP回復処理
/// </summary>
public IEnumerator RestHp(Action<RestHpResponse> success
    , RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
{
    if(this.RestHpLogic != null)
    {
        var request = new RestHpRequest();
        request.Success = x =>
        {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
        };
        request.Error = error != null ? error : this.ErrorHandler;
        // Whatever the installed logic passes to Success is also broadcast as JsonData by the
        // wrapper built just above.
        var iterator = this.RestHpLogic(request);
        return RunWithCancellationToken(iterator, throwIfCancelRequested);
    }
    else
    {
        return _api.RestHp(success, error != null ? error : this.ErrorHandler, throwIfCancelRequested, reportProgress);
    }
}

    /// <summary>
    /// 所持カード一覧取得API実行時に呼び出されるメソッド
    /// </summary>
    public Func<GetUserCardListRequest, IEnumerator> GetUserCardListLogic { get; set; }

/// <summary>
/// 所持カード一覧を取得
/// </summary>
public IEnumerator GetUserCardList(Action<GetUserCardListResponse> success)
{
    // The card list request has no parameters; the response content comes entirely from the
    // installed logic or _api.
    return this.GetUserCardList(success, null, null, null);
}

/// <summary>
/// 所持カード一覧を取得
/// </summary>
public IEnumerator GetUserCardList(Action<GetUserCardListResponse> success
    , RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
{
    if(this.GetUserCardListLogic != null)
    {
        var request = new GetUserCardListRequest();
        request.Success = x =>
        {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
        };
        request.Error = error != null ? error : this.ErrorHandler;
        // Replacing GetUserCardListLogic after this line does not affect the iterator already
        // created for this call.
        var iterator = this.GetUserCardListLogic(request);
        return RunWithCancellationToken(iterator, throwIfCancelRequested);
    }
    else
    {
        return _api.GetUserCardList(success, error != null ? error : this.ErrorHandler, throwIfCancelRequested, reportProgress);
    }
}

    /// <summary>
    /// 図鑑詳細を取得するAPI実行時に呼び出されるメソッド
    /// </summary>
    public Func<GetZukanCardListRequest, IEnumerator> GetZukanCardListLogic { get; set; }

/// <summary>
/// 図鑑詳細を取得するAPI
/// </summary>
public IEnumerator GetZukanCardList(Action<GetZukanCardListResponse> success)
{
    // Same parameterless pattern as GetUserCardList, with its own request, response and logic
    // types.
    return this.GetZukanCardList(success, null, null, null);
}

/// <summary>
/// 図鑑詳細を取得するAPI
/// </summary>
public IEnumerator GetZukanCardList(Action<GetZukanCardListResponse> success
    , RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
{
    if(this.GetZukanCardListLogic != null)
    {
        var request = new GetZukanCardListRequest();
        request.Success = x =>
        {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
        };
        request.Error = error != null ? error : this.ErrorHandler;
        var iterator = this.GetZukanCardListLogic(request);
        // The wrapped iterator is returned unstarted for the caller to drive, for example as a
        // Unity coroutine.
        return RunWithCancellationToken(iterator, throwIfCancelRequested);
    }
    else
    {
        return _api.GetZukanCardList(success, error != null ? error : this.ErrorHandler, throwIfCancelRequested, reportProgress);
    }
}

    /// <summary>
    /// ユーザー名設定API実行時に呼び出されるメソッド
    /// </summary>
    public Func<SetUserNameRequest, IEnumerator> SetUserNameLogic { get; set; }

/// <summary>
/// ユーザー名を設定する
/// </summary>
public IEnumerator SetUserName(string name, Action<SetUserNameResponse> success)
{
    // The name string is forwarded as given, with no length, emptiness or null check on either
    // branch.
    return this.SetUserName(name, success, null, null, null);
}

/// <summary>
/// ユーザー名を設定する
/// </summary>
public IEnumerator SetUserName(string name, Action<SetUserNameResponse> success
    , RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
{
    if(this.SetUserNameLogic != null)
    {
        var request = new SetUserNameRequest();
        // Name holds the caller's string reference; any validation is left to the installed logic
        // or to _api.
        request.Name = name;
        request.Success = x =>
        {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
        };
        request.Error = error != null ? error : this.ErrorHandler;
        var iterator = this.SetUserNameLogic(request);
        return RunWithCancellationToken(iterator, throwIfCancelRequested);
    }
    else
    {
        return _api.SetUserName(name, success, error != null ? error : this.ErrorHandler, throwIfCancelRequested, reportProgress);
    }
}

    /// <summary>
    /// ユーザープロフィール設定API実行時に呼び出されるメソッド
    /// </summary>
    public Func<SetUserProfileRequest, IEnumerator> SetUserProfileLogic { get; set; }

/// <summary>
/// ユーザープロフィールを設定する
/// </summary>
public IEnumerator SetUserProfile(string profile, Action<SetUserProfileResponse> success)
{
    return this.SetUserProfile(profile, success, null, null, null);
}

/// <summary>
/// ユーザープロフィールを設定する
/// </summary>
public IEnumerator SetUserProfile(string profile, Action<SetUserProfileResponse> success
    , RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
{
    if(this.SetUserProfileLogic != null)
    {
        var request = new SetUserProfileRequest();
        // Profile is forwarded as given, with no checks, just as Name is in SetUserName.
        request.Profile = profile;
        request.Success = x =>
        {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
        };
        request.Error = error != null ? error : this.ErrorHandler;
        var iterator = this.SetUserProfileLogic(request);
        return RunWithCancellationToken(iterator, throwIfCancelRequested);
    }
    else
    {
        return _api.SetUserProfile(profile, success, error != null ? error : this.ErrorHandler, throwIfCancelRequested, reportProgress);
    }
}

    /// <summary>
    /// リーダーキャラ設定API実行時に呼び出されるメソッド
    /// </summary>
    public Func<SetLeaderUserCardIdRequest, IEnumerator> SetLeaderUserCardIdLogic { get; set; }

/// <summary>
/// リーダーキャラを、指定したカードに変更する
/// </summary>
public IEnumerator SetLeaderUserCardId(long leaderUserCardId, Action<SetLeaderUserCardIdResponse> success)
{
    // The user card id is a long, while SetLeaderUserCardIdEx takes an int card id; the two calls
    // identify the leader differently.
    return this.SetLeaderUserCardId(leaderUserCardId, success, null, null, null);
}

/// <summary>
/// リーダーキャラを、指定したカードに変更する
/// </summary>
public IEnumerator SetLeaderUserCardId(long leaderUserCardId, Action<SetLeaderUserCardIdResponse> success
    , RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
{
    if(this.SetLeaderUserCardIdLogic != null)
    {
        var request = new SetLeaderUserCardIdRequest();
        // The long id is copied into LeaderUserCardId without any conversion.
        request.LeaderUserCardId = leaderUserCardId;
        request.Success = x =>
        {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
        };
        request.Error = error != null ? error : this.ErrorHandler;
        var iterator = this.SetLeaderUserCardIdLogic(request);
        return RunWithCancellationToken(iterator, throwIfCancelRequested);
    }
    else
    {
        return _api.SetLeaderUserCardId(leaderUserCardId, success, error != null ? error : this.ErrorHandler, throwIfCancelRequested, reportProgress);
    }
}

    /// <summary>
    /// ユーザーのリーダー設定情報を更新するAPI実行時に呼び出されるメソッド
    /// </summary>
    public Func<SetLeaderUserCardIdExRequest, IEnumerator> SetLeaderUserCardIdExLogic { get; set; }

/// <summary>
/// リーダーキャラを、指定したカードモデルに変更する
/// </summary>
public IEnumerator SetLeaderUserCardIdEx(int leaderCardId, Action<SetLeaderUserCardIdExResponse> success)
{
    // The int id goes into LeaderCardId on the request, a different property from the one
    // SetLeaderUserCardId fills.
    return this.SetLeaderUserCardIdEx(leaderCardId, success, null, null, null);
}

/// <summary>
/// リーダーキャラを、指定したカードモデルに変更する
/// </summary>
public IEnumerator SetLeaderUserCardIdEx(int leaderCardId, Action<SetLeaderUserCardIdExResponse> success
    , RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
{
    if(this.SetLeaderUserCardIdExLogic != null)
    {
        var request = new SetLeaderUserCardIdExRequest();
        request.LeaderCardId = leaderCardId;
        request.Success = x =>
        {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
        };
        request.Error = error != null ? error : this.ErrorHandler;
        var iterator = this.SetLeaderUserCardIdExLogic(request);
        return RunWithCancellationToken(iterator, throwIfCancelRequested);
    }
    else
    {
        return _api.SetLeaderUserCardIdEx(leaderCardId, success, error != null ? error : this.ErrorHandler, throwIfCancelRequested, reportProgress);
    }
}

    /// <summary>
    /// ユーザーのプレイヤーアイコン情報を更新するAPI実行時に呼び出されるメソッド
    /// </summary>
    public Func<SetIconCardIdRequest, IEnumerator> SetIconCardIdLogic { get; set; }

/// <summary>
/// アイコンを指定したカードに変更する
/// </summary>
public IEnumerator SetIconCardId(int iconCardId, Action<SetIconCardIdResponse> success)
{
    // The icon id is an int, like the card id in SetLeaderUserCardIdEx, and unlike the long user
    // card ids.
    return this.SetIconCardId(iconCardId, success, null, null, null);
}

/// <summary>
/// アイコンを指定したカードに変更する
/// </summary>
public IEnumerator SetIconCardId(int iconCardId, Action<SetIconCardIdResponse> success
    , RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
{
    if(this.SetIconCardIdLogic != null)
    {
        var request = new SetIconCardIdRequest();
        request.IconCardId = iconCardId;
        request.Success = x =>
        {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
        };
        request.Error = error != null ? error : this.ErrorHandler;
        var iterator = this.SetIconCardIdLogic(request);
        return RunWithCancellationToken(iterator, throwIfCancelRequested);
    }
    else
    {
        return _api.SetIconCardId(iconCardId, success, error != null ? error : this.ErrorHandler, throwIfCancelRequested, reportProgress);
    }
}

    /// <summary>
    /// ユーザーのサポートカード情報を更新するAPI実行時に呼び出されるメソッド
    /// </summary>
    public Func<SetSupportUserCardIdRequest, IEnumerator> SetSupportUserCardIdLogic { get; set; }

/// <summary>
/// 指定したユーザーカードIDをサポートに設定する
/// </summary>
public IEnumerator SetSupportUserCardId(long supportUserCardId, Action<SetSupportUserCardIdResponse> success)
{
    // The support card id is a long, like the one in SetLeaderUserCardId.
    return this.SetSupportUserCardId(supportUserCardId, success, null, null, null);
}

/// <summary>
/// 指定したユーザーカードIDをサポートに設定する
/// </summary>
public IEnumerator SetSupportUserCardId(long supportUserCardId, Action<SetSupportUserCardIdResponse> success
    , RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
{
    if(this.SetSupportUserCardIdLogic != null)
    {
        var request = new SetSupportUserCardIdRequest();
        request.SupportUserCardId = supportUserCardId;
        request.Success = x =>
        {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
        };
        request.Error = error != null ? error : this.ErrorHandler;
        var iterator = this.SetSupportUserCardIdLogic(request);
        return RunWithCancellationToken(iterator, throwIfCancelRequested);
    }
    else
    {
        return _api.SetSupportUserCardId(supportUserCardId, success, error != null ? error : this.ErrorHandler, throwIfCancelRequested, reportProgress);
    }
}

    /// <summary>
    /// 来街者リスト取得API実行時に呼び出されるメソッド
    /// </summary>
    public Func<GetGachaListExRequest, IEnumerator> GetGachaListExLogic { get; set; }

/// <summary>
/// 来街者リスト取得API(ver2)
/// </summary>
public IEnumerator GetGachaListEx(Action<GetGachaListExResponse> success)
{
    // The gacha list request has no parameters, so its result depends only on the installed logic
    // or on _api.
    return this.GetGachaListEx(success, null, null, null);
}

/// <summary>
/// 来街者リスト取得API(ver2)
/// </summary>
public IEnumerator GetGachaListEx(Action<GetGachaListExResponse> success
    , RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
{
    if(this.GetGachaListExLogic != null)
    {
        var request = new GetGachaListExRequest();
        request.Success = x =>
        {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
        };
        request.Error = error != null ? error : this.ErrorHandler;
        var iterator = this.GetGachaListExLogic(request);
        return RunWithCancellationToken(iterator, throwIfCancelRequested);
    }
    else
    {
        return _api.GetGachaListEx(success, error != null ? error : this.ErrorHandler, throwIfCancelRequested, reportProgress);
    }
}

    /// <summary>
    /// 来街者ガチャの指定したガチャIDのラインナップを取得するAPI実行時に呼び出されるメソッド
    /// </summary>
    public Func<GetGachaLineupRequest, IEnumerator> GetGachaLineupLogic { get; set; }

/// <summary>
/// 来街イベントで使われるガチャ(ミッションガチャを除く)情報を取得するAPI
/// </summary>
public IEnumerator GetGachaLineup(int gachaId, Action<GetGachaLineupResponse> success)
{
    // The gacha id is the only data; the short form applies default error handling.
    return this.GetGachaLineup(gachaId, success, null, null, null);
}

/// <summary>
/// 来街イベントで使われるガチャ(ミッションガチャを除く)情報を取得するAPI
/// </summary>
public IEnumerator GetGachaLineup(int gachaId, Action<GetGachaLineupResponse> success
    , RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
{
    if(this.GetGachaLineupLogic != null)
    {
        var request = new GetGachaLineupRequest();
        // The id is copied as an int, so the installed logic can choose the lineup by GachaId.
        request.GachaId = gachaId;
        request.Success = x =>
        {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
        };
        request.Error = error != null ? error : this.ErrorHandler;
        var iterator = this.GetGachaLineupLogic(request);
        return RunWithCancellationToken(iterator, throwIfCancelRequested);
    }
    else
    {
        return _api.GetGachaLineup(gachaId, success, error != null ? error : this.ErrorHandler, throwIfCancelRequested, reportProgress);
    }
}

    /// <summary>
    /// おすすめの来街者ガチャ情報を取得するAPI実行時に呼び出されるメソッド
    /// </summary>
    public Func<GetGachaRecommendListRequest, IEnumerator> GetGachaRecommendListLogic { get; set; }

/// <summary>
/// おすすめの来街者ガチャ情報を取得するAPI
/// </summary>
public IEnumerator GetGachaRecommendList(Action<GetGachaRecommendListResponse> success)
{
    // The recommendation request is parameterless and follows the same pattern as GetGachaListEx.
    return this.GetGachaRecommendList(success, null, null, null);
}

/// <summary>
/// おすすめの来街者ガチャ情報を取得するAPI
/// </summary>
public IEnumerator GetGachaRecommendList(Action<GetGachaRecommendListResponse> success
    , RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
{
    if(this.GetGachaRecommendListLogic != null)
    {
        var request = new GetGachaRecommendListRequest();
        request.Success = x =>
        {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
        };
        request.Error = error != null ? error : this.ErrorHandler;
        var iterator = this.GetGachaRecommendListLogic(request);
        return RunWithCancellationToken(iterator, throwIfCancelRequested);
    }
    else
    {
        return _api.GetGachaRecommendList(success, error != null ? error : this.ErrorHandler, throwIfCancelRequested, reportProgress);
    }
}

    /// <summary>
    /// 来街者ガチャの指定したガチャIDを指定回数抽選させるAPI実行時に呼び出されるメソッド
    /// </summary>
    public Func<RunGachaRequest, IEnumerator> RunGachaLogic { get; set; }

/// <summary>
/// 来街者ガチャの指定したガチャIDを指定回数抽選する
/// </summary>
public IEnumerator RunGacha(int gachaId, int amount, Action<RunGachaResponse> success)
{
    // For example, RunGacha(5, 10, cb) forwards gacha id 5 and amount 10 with default error
    // handling and no cancellation.
    return this.RunGacha(gachaId, amount, success, null, null, null);
}

/// <summary>
/// 来街者ガチャの指定したガチャIDを指定回数抽選する
/// </summary>
public IEnumerator RunGacha(int gachaId, int amount, Action<RunGachaResponse> success
    , RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
{
    if(this.RunGachaLogic != null)
    {
        var request = new RunGachaRequest();
        request.GachaId = gachaId;
        // Amount is stored as passed; zero or negative values are not rejected here and reach the
        // installed logic unchanged.
        request.Amount = amount;
        request.Success = x =>
        {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
        };
        request.Error = error != null ? error : this.ErrorHandler;
        var iterator = this.RunGachaLogic(request);
        return RunWithCancellationToken(iterator, throwIfCancelRequested);
    }
    else
    {
        // RunGacha and RunGachaEx have identical parameters but separate logic properties, request
        // types and _api methods, so installing one handler does not affect the other.
        return _api.RunGacha(gachaId, amount, success, error != null ? error : this.ErrorHandler, throwIfCancelRequested, reportProgress);
    }
}

    /// <summary>
    /// 来街者ガチャの指定したガチャIDを指定回数抽選させるAPI実行時に呼び出されるメソッド(新仕様版)
    /// </summary>
    public Func<RunGachaExRequest, IEnumerator> RunGachaExLogic { get; set; }

/// <summary>
/// 来街者ガチャの指定したガチャIDを指定回数抽選する(新仕様版)
/// </summary>
public IEnumerator RunGachaEx(int gachaId, int amount, Action<RunGachaExResponse> success)
{
    // The same positional pair, gacha id then amount, as RunGacha; swapping them still compiles
    // because both are int.
    return this.RunGachaEx(gachaId, amount, success, null, null, null);
}

/// <summary>
/// 来街者ガチャの指定したガチャIDを指定回数抽選する(新仕様版)
/// </summary>
public IEnumerator RunGachaEx(int gachaId, int amount, Action<RunGachaExResponse> success
    , RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
{
    if(this.RunGachaExLogic != null)
    {
        var request = new RunGachaExRequest();
        request.GachaId = gachaId;
        // As in RunGacha, the amount is copied without any range check.
        request.Amount = amount;
        request.Success = x =>
        {
            success(x);
            ((IResponseRaiser)this).RaiseResponded(JsonMapper.ToObject(x.ToJson()));
        };
        request.Error = error != null ? error : this.ErrorHandler;
        var iterator = this.RunGachaExLogic(request);
        return RunWithCancellationToken(iterator, throwIfCancelRequested);
    }
    else
    {
        // Without RunGachaExLogic, the draw goes to _api.RunGachaEx, not _api.RunGacha.
        return _api.RunGachaEx(gachaId, amount, success, error != null ? error : this.ErrorHandler, throwIfCancelRequested, reportProgress);
    }
}
}
}
