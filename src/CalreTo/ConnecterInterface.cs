using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using CalreTo.SummonRoad;

/// <summary>
/// 通信エラー時に呼ばれるハンドラ
/// </summary>
/// <param name="errorType">Connecter.TIMEOUT, Connecter.PARSE_ERROR or the errorType of the server's rpcoderError</param>
/// <param name="message">エラーの詳細</param>
/// <param name="targetScene">遷移先のシーン(サーバー指定、無ければ null)</param>
/// <param name="errorData">ApiWwwError / ApiHandleError / ApiJsonParseError / ApiProcessError</param>
public delegate void RpcoderErrorHandler(string errorType, string message, string targetScene, object errorData);

/// <summary>
/// レスポンスを受信した時に Responded イベントを発生させる
/// </summary>
public interface IResponseRaiser
{
	void RaiseResponded(JsonData jsonData);
}

/// <summary>
/// Connecter / ConnecterDummy / ConnecterDummyServer の共通インターフェース
/// ConnecterDummyServer calls the wrapped connecter through it, always in the long form
/// (data..., success, error, throwIfCancelRequested, reportProgress).
/// </summary>
public interface ConnecterInterface
{
	/// <summary>
	/// Handlers receive the raw JsonData, the same type IResponseRaiser.RaiseResponded takes, not a
	/// typed response.
	/// </summary>
	event Action<JsonData> Responded;
	/// <summary>
	/// This is the same delegate type as the error argument of each request below.
	/// </summary>
	RpcoderErrorHandler ErrorHandler { get; set; }
	string BaseUrl { get; set; }
	Action<string> Logger { get; set; }
	Func<string, string> CustomValidator { get; set; }
	void AddCommonParameter(string key, string value);
	string RemoveCommonParameter(string key);

	/// <summary>
	/// Every request ends with the same four arguments. success receives the response type named
	/// after the method. throwIfCancelRequested is a plain Action, so it can stop a request only by
	/// throwing. reportProgress takes a float. Results come through the callbacks, because the
	/// returned IEnumerator carries no typed value.
	/// </summary>
	IEnumerator CheckClientVersion(int clientVersion, int devicetype, Action<CheckClientVersionResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator FirstAuth(string encData, Action<FirstAuthResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// devicetype is a plain int shared by RegistUser, Login, SetDeviceToken, GetMyPage,
	/// GetUserLimitList, the download lists and RegistPushDevice. The interface does not restrict
	/// its values.
	/// </summary>
	IEnumerator RegistUser(string username, int devicetype, string deviceinfo, Action<RegistUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator RunFirstGacha(Action<RunFirstGachaResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// accountId is a string, while GetProfile and the favourite and blacklist calls take user ids
	/// as long.
	/// </summary>
	IEnumerator Login(string accountId, int devicetype, string deviceinfo, Action<LoginResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator CheckUserName(string username, Action<CheckUserNameResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator SetDeviceToken(int devicetype, string deviceinfo, string deviceToken, Action<SetDeviceTokenResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetLayoutXml(string xmlName, Action<GetLayoutXmlResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator ReadFullBanner(int bannerId, Action<ReadFullBannerResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetMyPage(int devicetype, Action<GetMyPageResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetUserLimitList(int devicetype, Action<GetUserLimitListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// Target user ids are long here but string in UpdateClanMemberJob, AnswerRecruit, DoScoutUser
	/// and RemoveClanMember, so callers convert depending on the call.
	/// </summary>
	IEnumerator GetProfile(long targetUserId, Action<GetProfileResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetLeaderCardDetail(long targetUserId, Action<GetLeaderCardDetailResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetQuestListCompress(Action<GetQuestListCompressResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetNormalQuestList(Action<GetNormalQuestListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetEventList(Action<GetEventListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetQuestNovelList(Action<GetQuestNovelListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetQuestSupporterList(Action<GetQuestSupporterListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// deck is an int and supportId a string. StartGvgQuest, StartRaidQuest and StartMusouQuest
	/// take the same pair and add boostMode.
	/// </summary>
	IEnumerator StartQuest(int questId, int deck, string supportId, Action<StartQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetNovel(string novelId, Action<GetNovelResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// The six values from clearTime to numSkillChainMax appear in this order in ClearGvgQuest,
	/// ClearRaidQuest and ClearMusouQuest too. Those calls append hpTotal, damage, or killCount and
	/// rareKillCount. All are ints, so a swapped argument still compiles.
	/// </summary>
	IEnumerator ClearQuest(int questId, int clearTime, int numKilledGoblin, int numKilledSkeleton, int numKilledArmor, int numKilledByKill, int numSkillChainMax, Action<ClearQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator SendQuestRecord(IEnumerable<string> recordsCount, Action<SendQuestRecordResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator ProcessQuest(Action<ProcessQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator ContinueQuest(int questId, Action<ContinueQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GameOver(Action<GameOverResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator RestHp(Action<RestHpResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetUserCardList(Action<GetUserCardListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetZukanCardList(Action<GetZukanCardListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator SetUserName(string name, Action<SetUserNameResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator SetUserProfile(string profile, Action<SetUserProfileResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// This takes a long user-card id, while SetLeaderUserCardIdEx takes an int card id, so the two
	/// are not interchangeable.
	/// </summary>
	IEnumerator SetLeaderUserCardId(long leaderUserCardId, Action<SetLeaderUserCardIdResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator SetLeaderUserCardIdEx(int leaderCardId, Action<SetLeaderUserCardIdExResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// iconCardId is an int card id, while SetSupportUserCardId below takes a long user-card id.
	/// </summary>
	IEnumerator SetIconCardId(int iconCardId, Action<SetIconCardIdResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator SetSupportUserCardId(long supportUserCardId, Action<SetSupportUserCardIdResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetGachaListEx(Action<GetGachaListExResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetGachaLineup(int gachaId, Action<GetGachaLineupResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetGachaRecommendList(Action<GetGachaRecommendListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// RunGacha and RunGachaEx take the same arguments and differ only in their response types.
	/// </summary>
	IEnumerator RunGacha(int gachaId, int amount, Action<RunGachaResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator RunGachaEx(int gachaId, int amount, Action<RunGachaExResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator RunItemGacha(int itemId, int amount, Action<RunItemGachaResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetFriendList(Action<GetFriendListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator FriendDelete(string targetId, Action<FriendDeleteResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator FriendSearch(string dispId, Action<FriendSearchResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// This takes many ids at once. FriendDelete, AnswerFriendRequest and CancelFriendTargetRequest
	/// each take a single string targetId.
	/// </summary>
	IEnumerator FriendRequest(IEnumerable<string> toUserIds, Action<FriendRequestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetFriendRequest(Action<GetFriendRequestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetFriendTargetRequest(Action<GetFriendTargetRequestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// answer is a bool here but an int in AnswerRecruit and AnswerScout.
	/// </summary>
	IEnumerator AnswerFriendRequest(string targetId, bool answer, Action<AnswerFriendRequestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator CancelFriendTargetRequest(string targetId, Action<CancelFriendTargetRequestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator SendMessage(IEnumerable<string> targetIds, string message, Action<SendMessageResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator SendMessageToGuildMember(string message, Action<SendMessageToGuildMemberResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetMessage(string targetId, int pageNum, string type, Action<GetMessageResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// This carries the same targetId, pageNum and type as GetMessage, placed after messageId in
	/// that order.
	/// </summary>
	IEnumerator DeleteMessage(string messageId, string targetId, int pageNum, string type, Action<DeleteMessageResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator ReadMessage(string messageId, Action<ReadMessageResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetPresentList(Action<GetPresentListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator ReceivePresent(IEnumerable<string> targetIds, Action<ReceivePresentResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator ReceivePresentAll(Action<ReceivePresentAllResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator ReceivePresentMulti(int numRecv, int isRecvCard, Action<ReceivePresentMultiResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// Card ids are strings here and in UpdateCardLock, CompositionCard and EvolutionCard, but long
	/// in UpdateDeck, EquipBadge and EquipBadgeMulti.
	/// </summary>
	IEnumerator PayoutCard(IEnumerable<string> userCardIds, Action<PayoutCardResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator UpdateCardLock(string usercardId, int lockflag, Action<UpdateCardLockResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// money is passed as a string. CompositionCardEx adds beforeLv and afterLv as ints.
	/// </summary>
	IEnumerator CompositionCard(string userCardId, string money, Action<CompositionCardResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator CompositionCardEx(string userCardId, string money, int beforeLv, int afterLv, Action<CompositionCardExResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetEvolutionInfo(string userCardId, Action<GetEvolutionInfoResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator EvolutionCard(string userCardId, Action<EvolutionCardResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// userCardId is a long, followed by two ints, deckId then pos, which compile in either order.
	/// </summary>
	IEnumerator UpdateDeck(long userCardId, int deckId, int pos, Action<UpdateDeckResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator ExtendCardMax(Action<ExtendCardMaxResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// Neighbouring parameters of one type, such as offset and limit or the four icon flags,
	/// compile in any order, so call sites must keep this order. GetChatList and SendChat also
	/// carry offset and limit.
	/// </summary>
	IEnumerator GetChatRoom(int chatGetType, string keyword, string roomId, int offset, int limit, bool iconTalk, bool iconFriend, bool iconQuestion, bool iconRequest, Action<GetChatRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// chatId is a long, the same type as the Int64 chatId of AnswerForGvgSupport and
	/// GetGvgSupportAnswer.
	/// </summary>
	IEnumerator GetChatList(int chatType, int chatGetType, long chatId, string roomId, int offset, int limit, Action<GetChatListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator SendChat(int chatType, string roomId, int offset, int limit, string message, Action<SendChatResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator CreateChatRoom(string name, string info, int type, Action<CreateChatRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator UpdateChatRoom(string roomId, string name, string info, int type, Action<UpdateChatRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator DeleteChatRoom(string roomId, Action<DeleteChatRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetChatBalloon(bool clan, bool room, Action<GetChatBalloonResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetUserItemList(Action<GetUserItemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator UseAwakeItem(string itemId, string userCardId, Action<UseAwakeItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetShopItemList(Action<GetShopItemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator BuyShopItem(int shopId, int amount, Action<BuyShopItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetUserBadgeList(Action<GetUserBadgeListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// userBadgeId is a long and numItem an int.
	/// </summary>
	IEnumerator CompositionBadge(long userBadgeId, int numItem, Action<CompositionBadgeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// Boolean is bool and both ids are long. EquipBadgeMulti takes badge ids as strings instead.
	/// </summary>
	IEnumerator EquipBadge(Boolean equipflg, int position, long userBadgeId, long userCardId, Action<EquipBadgeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator EquipBadgeMulti(IEnumerable<string> userBadgeIds, long userCardId, Action<EquipBadgeMultiResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// The lock flag comes before the id here, the reverse of UpdateCardLock.
	/// </summary>
	IEnumerator UpdateBadgeLock(int lockflg, long userBadgeId, Action<UpdateBadgeLockResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator PayoutBadge(IEnumerable<string> userBadgeIds, Action<PayoutBadgeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetBadgeCompositionItem(long userBadgeId, Action<GetBadgeCompositionItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetCampaignList(Action<GetCampaignListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// campaignId is an int and serialCode a string.
	/// </summary>
	IEnumerator UseSerialCode(int campaignId, string serialCode, Action<UseSerialCodeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetFavoriteUserList(Action<GetFavoriteUserListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator AddFavoriteUser(long targetUserId, Action<AddFavoriteUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator RemoveFavoriteUser(long targetUserId, Action<RemoveFavoriteUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetBlacklistUserList(Action<GetBlacklistUserListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator AddBlacklistUser(long targetUserId, Action<AddBlacklistUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator RemoveBlacklistUser(long targetUserId, Action<RemoveBlacklistUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetUserTrophyList(Action<GetUserTrophyListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetUserTrophyReward(int recordId, Action<GetUserTrophyRewardResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetUserChangeId(Action<GetUserChangeIdResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator SetUserChangePass(string pass, Action<SetUserChangePassResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator DoUserChange(string changeId, string pass, string deviceinfo, Action<DoUserChangeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// The three download-list calls take the same three ints in the same order and differ only in
	/// response type.
	/// </summary>
	IEnumerator GetDownloadUrlList(int clientVer, int resourceVer, int devicetype, Action<GetDownloadUrlListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetDownloadUrlListEx(int clientVer, int resourceVer, int devicetype, Action<GetDownloadUrlListExResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetFirstDownloadUrlList(int clientVer, int resourceVer, int devicetype, Action<GetFirstDownloadUrlListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator CreateClan(string name, string summary, int styleId, int limit, Action<CreateClanResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetClan(Action<GetClanResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// clanId is a long here and in GetOtherClanMember and GetOtherClanEmblemList. It is a string
	/// in AddRecruitUser, AnswerScout and the UpdateClanCp, UpdateClanWinlose and
	/// UpdateClanPrevRank calls.
	/// </summary>
	IEnumerator GetClanInfo(long clanId, Action<GetClanInfoResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetClanBase(Action<GetClanBaseResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetClanEquip(Action<GetClanEquipResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator ContributionClanEquip(int equipId, int value, Action<ContributionClanEquipResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator UpdateClanName(string clanName, Action<UpdateClanNameResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator UpdateClanProfile(string clanProfile, Action<UpdateClanProfileResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator UpdateClanMemo(string clanMemo, Action<UpdateClanMemoResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator UpdateClanPlan(int plan, Action<UpdateClanPlanResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator UpdateClanAddLimit(int addLimit, Action<UpdateClanAddLimitResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator UpdateClanBattleSchedule(int schedule, Action<UpdateClanBattleScheduleResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetClanMember(Action<GetClanMemberResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetOtherClanMember(long targetClanId, Action<GetOtherClanMemberResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator UpdateClanMemberJob(string targetUserId, int job, Action<UpdateClanMemberJobResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetRecruitClanList(string clanName, int plan, int addLimit, int isFree, Action<GetRecruitClanListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator AddRecruitUser(string clanId, int plan, Action<AddRecruitUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetRecruitUserList(Action<GetRecruitUserListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator AnswerRecruit(string targetUserId, int answer, Action<AnswerRecruitResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator AddScoutUser(int plan, Action<AddScoutUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetScoutUserList(int plan, Action<GetScoutUserListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator DoScoutUser(string targetUserId, Action<DoScoutUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetScoutClanList(Action<GetScoutClanListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator AnswerScout(string clanId, int answer, Action<AnswerScoutResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator RemoveClanMember(string targetUserId, int forceFlag, Action<RemoveClanMemberResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator UpdateClanCp(string clanId, int addCp, Action<UpdateClanCpResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// addWin and addLose are adjacent ints, so the compiler does not check their order.
	/// </summary>
	IEnumerator UpdateClanWinlose(string clanId, int addWin, int addLose, Action<UpdateClanWinloseResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator UpdateClanPrevRank(string clanId, int prevRank, Action<UpdateClanPrevRankResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetGvgTopPre(Action<GetGvgTopPreResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetGvgTopEx(int forceUpdate, Action<GetGvgTopExResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// action and elementId come before the deck and support pair, and elementId is a long.
	/// </summary>
	IEnumerator StartGvgQuest(int action, long elementId, int deck, string supportId, int boostMode, Action<StartGvgQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator ClearGvgQuest(int clearTime, int numKilledGoblin, int numKilledSkeleton, int numKilledArmor, int numKilledByKill, int numSkillChainMax, int hpTotal, Action<ClearGvgQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator CheerForGvg(Action<CheerForGvgResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator CheerForGvgMulti(int count, Action<CheerForGvgMultiResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetGvgQuestSupporterList(Action<GetGvgQuestSupporterListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// Int32, Int64 and String here and below are the same types as int, long and string elsewhere
	/// in this interface.
	/// </summary>
	IEnumerator AnswerForGvgSupport(Int64 chatId, Action<AnswerForGvgSupportResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// lastCheckDate is passed as a string, not as a date type.
	/// </summary>
	IEnumerator GetGvgSupportAnswer(Int64 chatId, String lastCheckDate, Action<GetGvgSupportAnswerResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetGvgTodaySchedule(Action<GetGvgTodayScheduleResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator SetGvgDeck(Int32 deckId, Action<SetGvgDeckResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator SetGvgMessage(String gvgMessage, Action<SetGvgMessageResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetWorldCity(Action<GetWorldCityResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetWorldArea(Int32 worldCityId, Action<GetWorldAreaResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetWorldQuest(Int32 worldAreaId, Action<GetWorldQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetDailyQuestTop(Action<GetDailyQuestTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetStoryEventTop(Int32 questlistEventId, Action<GetStoryEventTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// isReload is an Int32, not a bool. GetGvgTopEx's forceUpdate and SendHelpForRaid's isOnlyClan
	/// are ints in the same way.
	/// </summary>
	IEnumerator GetRaidTop(Int32 isReload, Action<GetRaidTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetRaidPrologue(Action<GetRaidPrologueResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// raidId, ownerUserId and bossSeqId appear in the same order in UpdateRaidResult.
	/// </summary>
	IEnumerator StartRaidQuest(Int32 raidId, Int64 ownerUserId, Int32 bossSeqId, Int32 deck, String supportId, Int32 boostMode, Action<StartRaidQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator ClearRaidQuest(Int32 clearTime, Int32 numKilledGoblin, Int32 numKilledSkeleton, Int32 numKilledArmor, Int32 numKilledByKill, Int32 numSkillChainMax, Int32 damage, Action<ClearRaidQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator SendHelpForRaid(Int32 isOnlyClan, Action<SendHelpForRaidResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator UpdateRaidResult(Int32 raidId, Int64 ownerUserId, Int32 bossSeqId, Action<UpdateRaidResultResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator RestTp(Action<RestTpResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetMusouTop(Action<GetMusouTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator StartMusouQuest(int musouType, int deck, string supportId, int boostMode, Action<StartMusouQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator ClearMusouQuest(int clearTime, int numKilledGoblin, int numKilledSkeleton, int numKilledArmor, int numKilledByKill, int numSkillChainMax, int killCount, int rareKillCount, Action<ClearMusouQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator RestBp(Action<RestBpResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetCardQuest(int cardId, Action<GetCardQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetCardQuestList(Action<GetCardQuestListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator SendFlag(int flagType, int flag, Action<SendFlagResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetUserEmblemList(Action<GetUserEmblemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// userId is a long here.
	/// </summary>
	IEnumerator GetOtherUserEmblemList(long userId, Action<GetOtherUserEmblemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator SetUserEmblem(int userEmblemId, Action<SetUserEmblemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// This is spelled out in full but is the same IEnumerable&lt;string&gt; as the other id lists.
	/// </summary>
	IEnumerator UpdateNewUserEmblem(System.Collections.Generic.IEnumerable<string> userEmblemIds, Action<UpdateNewUserEmblemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetClanEmblemList(Action<GetClanEmblemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetOtherClanEmblemList(long clanId, Action<GetOtherClanEmblemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator SetClanEmblem(int clanEmblemId, Action<SetClanEmblemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator UpdateNewClanEmblem(System.Collections.Generic.IEnumerable<string> clanEmblemIds, Action<UpdateNewClanEmblemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator SetNotification(int pushType, int flag, Action<SetNotificationResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// objectId is a string and comes before devicetype.
	/// </summary>
	IEnumerator RegistPushDevice(string objectId, int devicetype, Action<RegistPushDeviceResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// The test and debug calls down to CreateDummyUser are members like any other, so every
	/// implementation of this interface must provide them.
	/// </summary>
	IEnumerator AddTestData(Action<AddTestDataResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator AddTestBadgeData(Action<AddTestBadgeDataResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetDebugData(Action<GetDebugDataResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator EditDebugData(int debugEditType, string debugEditValue1, string debugEditValue2, string debugEditValue3, Action<EditDebugDataResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator CreateDummyUser(Action<CreateDummyUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetPaymentItemList(int deviceType, Action<GetPaymentItemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// productId and receipt are both strings, so the compiler does not check their order.
	/// </summary>
	IEnumerator PaymentIOS(string productId, string receipt, Action<PaymentIOSResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// sku, orderId and purchase are all strings, in this order.
	/// </summary>
	IEnumerator PaymentAndroid(string sku, string orderId, string purchase, Action<PaymentAndroidResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetScratchList(int gachaId, Action<GetScratchListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator ResetScratch(int gachaId, Action<ResetScratchResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// gachaId, scratchPannelId and pos are three ints in a row, so a swap still compiles.
	/// </summary>
	IEnumerator SetScratchedPos(int gachaId, int scratchPannelId, int pos, Action<SetScratchedPosResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetStepUp(int gachaId, Action<GetStepUpResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator BuyFriendMax(Action<BuyFriendMaxResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator BuyBadgeMax(Action<BuyBadgeMaxResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetMission(Action<GetMissionResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// These are four adjacent ints, so a swapped year and month still compiles.
	/// </summary>
	IEnumerator GetGvgMonthRanking(int tab, int type, int year, int month, Action<GetGvgMonthRankingResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetGvgRankingHistory(Action<GetGvgRankingHistoryResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator ReadNews(int newsId, Action<ReadNewsResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetPaymentItemListRakuten(int deviceType, Action<GetPaymentItemListRakutenResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// These are ten fields in fixed order, nine of them strings. Swapped strings compile, so this
	/// order is the only check.
	/// </summary>
	IEnumerator PaymentAndroidRakuten(string itemType, string orderId, string packageName, string sku, string purchaseTime, int purchaseState, string developerPayload, string token, string originalJson, string signature, Action<PaymentAndroidRakutenResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetSpCardList(int spGeneralId, Action<GetSpCardListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetSpSupporterList(int spGeneralId, Action<GetSpSupporterListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetEventRoundOneTop(int questEventId, Action<GetEventRoundOneTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetAndroidAchievedList(Action<GetAndroidAchievedListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetIosAchievedList(Action<GetIosAchievedListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator GetEventCollaboTop(int questEventId, Action<GetEventCollaboTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	IEnumerator CheckDeviceToken(string deviceId, Action<CheckDeviceTokenResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// This takes userId as a string, while GetProfile and the user list calls take long ids.
	/// </summary>
	IEnumerator DeleteMessageAll(string userId, Action<DeleteMessageAllResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
	/// <summary>
	/// messageId and statusId are both strings, so their order is unchecked.
	/// </summary>
	IEnumerator SetMessageStatus(string messageId, string statusId, Action<SetMessageStatusResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress);
}
