/*
 * Supplies ConnecterDummy with request methods that return canned responses and make no remote
 * call. Each request comes as a pair: the short overload forwards to the full overload with a null
 * error handler, cancellation check and progress reporter. The full overload is an iterator, so
 * its body runs only when the caller first advances the enumerator. The body asks HandleError
 * whether to skip the success path. If it does not, most methods fetch a positional ArrayList from
 * GetDummySuccess under the request's name, cast each slot into a response property, hand the
 * response to success, and then yield null once.
 */
using System;
using System.Collections;
using LitJson.CalreTo;

namespace CalreTo.SummonRoad
{

    public partial class ConnecterDummy : ConnecterInterface
    {
        #region 召喚

        #region 召喚ポイントの使用

		/// <summary>一人救援</summary>
		public IEnumerator SendHelpForRaid(int isOnlyClan, Action<SendHelpForRaidResponse> success)
		{
			// The called overload contains a yield, so this returns an enumerator whose body has
			// not started yet. HandleError, GetDummySuccess and success all run later, on the
			// caller's first MoveNext, not at this call.
			return SendHelpForRaid( isOnlyClan,  success, null, null, null);
        }

		/// <summary>一人救援</summary>
		public IEnumerator SendHelpForRaid(int isOnlyClan, Action<SendHelpForRaidResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			// When HandleError returns true, success is never invoked, but the single yield below
			// still runs. A caller stepping the enumerator therefore sees the same one-step
			// lifetime on both branches.
			if (!HandleError(error))
			{
                // The returned list is read purely by position: slot 0 feeds Rescode and slot 1
                // feeds NumSend. For a list holding boxed 0 and 3, the response carries Rescode 0
                // and NumSend 3.
                ArrayList arguments = GetDummySuccess("SendHelpForRaid");
            
				// success runs synchronously inside the first MoveNext, before the yield. All slot
				// casts in the initializer finish before the call, so a failing cast means success
				// is never reached.
				success(new SendHelpForRaidResponse(){
						Rescode = (int)arguments[0],
						NumSend = (int)arguments[1]});



            }
                // This yield makes the method a one-step coroutine. The first MoveNext returns
                // true after success has run, and the second returns false.
                yield return null;
        }

        #endregion
        #region 召喚の結果書き込み

		/// <summary>召喚の結果書き込み</summary>
		public IEnumerator UpdateRaidResult(int raidId, long ownerUserId, Int32 bossSeqId, Action<UpdateRaidResultResponse> success)
		{
			// Forwards with null for the error handler, the cancellation check and the progress
			// reporter. The result is the same lazily started enumerator that the full overload
			// produces.
			return UpdateRaidResult( raidId,  ownerUserId,  bossSeqId,  success, null, null, null);
        }

		/// <summary>召喚の結果書き込み</summary>
		public IEnumerator UpdateRaidResult(int raidId, long ownerUserId, Int32 bossSeqId, Action<UpdateRaidResultResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // (int) on an ArrayList element is an unboxing conversion, so slot 0 must hold
                // exactly a boxed int. A boxed long or short there throws InvalidCastException,
                // and a null slot throws NullReferenceException.
                ArrayList arguments = GetDummySuccess("UpdateRaidResult");
            
				// Only slot 0 is read here, so a one-element dummy list is enough, and any further
				// elements are ignored.
				success(new UpdateRaidResultResponse(){
						Rescode = (int)arguments[0]});



            }
                yield return null;
        }

        #endregion
        #region 即バトル

		/// <summary>即バトル</summary>
		public IEnumerator RestTp(Action<RestTpResponse> success)
		{
			return RestTp( success, null, null, null);
        }

		/// <summary>即バトル</summary>
		public IEnumerator RestTp(Action<RestTpResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // Three slots are read: the result code, a raid list and the Juel count, in that
                // order.
                ArrayList arguments = GetDummySuccess("RestTp");
            
				// Slot 1 is a reference cast to List<RaidInfoContainer>. A null slot gives a null
				// RaidInfo, while a list of any other element type throws InvalidCastException.
				// For example, data of [0, list, 50] yields Juel 50.
				success(new RestTpResponse(){
						Rescode = (int)arguments[0],
						RaidInfo = (System.Collections.Generic.List<RaidInfoContainer>)arguments[1],
						Juel = (int)arguments[2]});



            }
                yield return null;
        }

        #endregion

        #endregion

        #region クエスト

        #region ムソウモード

        #region ムソウモードの開始時に呼び出す

		/// <summary>ムソウモードの開始時に呼び出す</summary>
		public IEnumerator GetMusouTop(Action<GetMusouTopResponse> success)
		{
			// Without an error handler, the HandleError check in the full overload is made with
			// null.
			return GetMusouTop( success, null, null, null);
        }

		/// <summary>ムソウモードの開始時に呼び出す</summary>
		public IEnumerator GetMusouTop(Action<GetMusouTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // Nine slots, 0 through 8, are read. The ArrayList indexer throws
                // ArgumentOutOfRangeException when fewer exist: an eight-element list fails at
                // arguments[8] for DailyRank, after the earlier casts and before success runs.
                ArrayList arguments = GetDummySuccess("GetMusouTop");
            
				// GetReward and NextReward are both List<PresentContainer> from slots 4 and 5. If
				// the dummy data swaps them, no cast fails, so their order can only be kept by how
				// the data is built.
				success(new GetMusouTopResponse(){
						Rescode = (int)arguments[0],
						KillCount = (int)arguments[1],
						BossList = (System.Collections.Generic.List<MusouQuestContainer>)arguments[2],
						UserBase = (System.Collections.Generic.List<UserBaseContainer>)arguments[3],
						GetReward = (System.Collections.Generic.List<PresentContainer>)arguments[4],
						NextReward = (System.Collections.Generic.List<PresentContainer>)arguments[5],
						MusouInfo = (System.Collections.Generic.List<MusouInfoContainer>)arguments[6],
						TotalRank = (int)arguments[7],
						DailyRank = (int)arguments[8]});



            }
                yield return null;
        }

        #endregion
        #region ムソウモードでのクエスト開始

		/// <summary>ムソウモードでのクエスト開始</summary>
		public IEnumerator StartMusouQuest(Int32 musouType, Int32 deck, string supportId, Int32 boostMode, Action<StartMusouQuestResponse> success)
		{
			// All four request values plus success are forwarded unchanged. The cancellation and
			// progress parameters become null.
			return StartMusouQuest( musouType,  deck,  supportId,  boostMode,  success, null, null, null);
        }

		/// <summary>ムソウモードでのクエスト開始</summary>
		public IEnumerator StartMusouQuest(Int32 musouType, Int32 deck, string supportId, Int32 boostMode, Action<StartMusouQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // Sixteen slots, 0 through 15, back this response, which is the largest slot
                // layout in these methods. Adding or reordering a property means shifting every
                // later index and the dummy data together.
                ArrayList arguments = GetDummySuccess("StartMusouQuest");
            
				// MapXml and FormationXml are string casts, so null slots pass through as null.
				// QuestDeckList needs List<Int64>, and a List<int> there throws
				// InvalidCastException because distinct generic list types do not convert to each
				// other.
				success(new StartMusouQuestResponse(){
						Rescode = (int)arguments[0],
						MusouRescode = (int)arguments[1],
						Quest = (System.Collections.Generic.List<DbResQuest>)arguments[2],
						MapXml = (string)arguments[3],
						FormationXml = (string)arguments[4],
						QuestCardList = (System.Collections.Generic.List<UserBattleCardContainer>)arguments[5],
						QuestDeckList = (System.Collections.Generic.List<Int64>)arguments[6],
						ClanEquipList = (System.Collections.Generic.List<ClanEquipBattleContainer>)arguments[7],
						QuestEnemyList = (System.Collections.Generic.List<EnemyContainer>)arguments[8],
						QuestBossList = (System.Collections.Generic.List<BossContainer>)arguments[9],
						GetMoney = (int)arguments[10],
						GetOrb = (int)arguments[11],
						UserBase = (System.Collections.Generic.List<UserBaseContainer>)arguments[12],
						CollaborationType = (int)arguments[13],
						HelpMemberCardList = (System.Collections.Generic.List<HelpMemberBattleCardContainer>)arguments[14],
						QuestCardBoost = (System.Collections.Generic.List<UserCardBoostContainer>)arguments[15]});



            }
                yield return null;
        }

        #endregion
        #region ムソウクエストのクリア報告

		/// <summary>ムソウクエストのクリア報告</summary>
		public IEnumerator ClearMusouQuest(Int32 clearTime, Int32 numKilledGoblin, Int32 numKilledSkeleton, Int32 numKilledArmor, Int32 numKilledByKill, Int32 numSkillChainMax, Int32 killCount, Int32 rareKillCount, Action<ClearMusouQuestResponse> success)
		{
			// Forwards the eight counters and the callback, with the three optional parameters set
			// to null.
			return ClearMusouQuest( clearTime,  numKilledGoblin,  numKilledSkeleton,  numKilledArmor,  numKilledByKill,  numSkillChainMax,  killCount,  rareKillCount,  success, null, null, null);
        }

		/// <summary>ムソウクエストのクリア報告</summary>
		public IEnumerator ClearMusouQuest(Int32 clearTime, Int32 numKilledGoblin, Int32 numKilledSkeleton, Int32 numKilledArmor, Int32 numKilledByKill, Int32 numSkillChainMax, Int32 killCount, Int32 rareKillCount, Action<ClearMusouQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // Eight slots are read. The three int bonuses and counts sit at slots 2 to 4,
                // between MusouRescode and the UserBase list.
                ArrayList arguments = GetDummySuccess("ClearMusouQuest");
            
				// KillCount comes from slot 4 of the dummy data, not from the killCount argument.
				// With data of [0, 0, 10, 5, 120, …], the response reports RareBonus 10,
				// StageBonus 5 and KillCount 120.
				success(new ClearMusouQuestResponse(){
						Rescode = (int)arguments[0],
						MusouRescode = (int)arguments[1],
						RareBonus = (int)arguments[2],
						StageBonus = (int)arguments[3],
						KillCount = (int)arguments[4],
						UserBase = (System.Collections.Generic.List<UserBaseContainer>)arguments[5],
						UserCardList = (System.Collections.Generic.List<UserDetailCardContainer>)arguments[6],
						UserDeckList = (System.Collections.Generic.List<UserDeckContainer>)arguments[7]});



            }
                yield return null;
        }

        #endregion
        #region 確実な撃破に使用したBPの回復（ムソウクエスト）

		/// <summary>確実な撃破に使用したBPの回復（ムソウクエスト</summary>
		public IEnumerator RestBp(Action<RestBpResponse> success)
		{
			return RestBp( success, null, null, null);
        }

		/// <summary>確実な撃破に使用したBPの回復（ムソウクエスト</summary>
		public IEnumerator RestBp(Action<RestBpResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // Seven slots are read. Slots 0 to 4 are ints, slot 5 is a long and slot 6 is a
                // list.
                ArrayList arguments = GetDummySuccess("RestBp");
            
				// FreeRestResetTime unboxes slot 5 as long, so the slot must hold a boxed long. A
				// boxed int such as 0 instead of 0L throws InvalidCastException, even though the
				// value would fit.
				success(new RestBpResponse(){
						Rescode = (int)arguments[0],
						NumFreeRest = (int)arguments[1],
						IsFree = (int)arguments[2],
						Bp = (int)arguments[3],
						MaxBp = (int)arguments[4],
						FreeRestResetTime = (long)arguments[5],
						UserBase = (System.Collections.Generic.List<UserBaseContainer>)arguments[6]});



            }
                yield return null;
        }

        #endregion

        #endregion
        #region カードクエスト

        #region カード詳細の進化ボタンタップ時に呼び出す

		/// <summary>カード詳細の進化ボタンタップ時に呼び出す</summary>
		public IEnumerator GetCardQuest(Int32 cardId, Action<GetCardQuestResponse> success)
		{
			// cardId is passed through to the full overload, which builds its response from dummy
			// data alone.
			return GetCardQuest( cardId,  success, null, null, null);
        }

		/// <summary>カード詳細の進化ボタンタップ時に呼び出す</summary>
		public IEnumerator GetCardQuest(Int32 cardId, Action<GetCardQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // Four slots are read: the code, a quest list and two strings. RequireMsg and
                // RewardMsg accept null slots without error.
                ArrayList arguments = GetDummySuccess("GetCardQuest");
            
				success(new GetCardQuestResponse(){
						Rescode = (int)arguments[0],
						QuestList = (System.Collections.Generic.List<QuestDataContainer>)arguments[1],
						RequireMsg = (string)arguments[2],
						RewardMsg = (string)arguments[3]});



            }
                yield return null;
        }

        #endregion
        #region カードクエスト詳細を開くときに呼び出す

		/// <summary>カードクエスト詳細を開くときに呼び出す</summary>
		public IEnumerator GetCardQuestList(Action<GetCardQuestListResponse> success)
		{
			return GetCardQuestList( success, null, null, null);
        }

		/// <summary>カードクエスト詳細を開くときに呼び出す</summary>
		public IEnumerator GetCardQuestList(Action<GetCardQuestListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // Two slots are read. The list type here is CardQuestContainer, unlike the
                // QuestDataContainer list that GetCardQuest reads.
                ArrayList arguments = GetDummySuccess("GetCardQuestList");
            
				success(new GetCardQuestListResponse(){
						Rescode = (int)arguments[0],
						QuestList = (System.Collections.Generic.List<CardQuestContainer>)arguments[1]});



            }
                yield return null;
        }

        #endregion

        #endregion

        #endregion


        #region フラッグ通信

        #region フラッグ使用獲得数の送信

		/// <summary>フラッグ使用獲得数の送信</summary>
		public IEnumerator SendFlag(Int32 flagType, Int32 flag, Action<SendFlagResponse> success)
		{
			return SendFlag( flagType,  flag,  success, null, null, null);
        }

		/// <summary>フラッグ使用獲得数の送信</summary>
		public IEnumerator SendFlag(Int32 flagType, Int32 flag, Action<SendFlagResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // Two slots are read: an int result code and a message string at slot 1.
                ArrayList arguments = GetDummySuccess("SendFlag");
            
				success(new SendFlagResponse(){
						Rescode = (int)arguments[0],
						Msg = (string)arguments[1]});



            }
                yield return null;
        }

        #endregion

        #endregion
        #region エンブレム通信

        #region エンブレムリスト取得時に呼び出し

		/// <summary>エンブレムリスト取得時に呼び出し</summary>
		public IEnumerator GetUserEmblemList(Action<GetUserEmblemListResponse> success)
		{
			return GetUserEmblemList( success, null, null, null);
        }

		/// <summary>エンブレムリスト取得時に呼び出し</summary>
		public IEnumerator GetUserEmblemList(Action<GetUserEmblemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // Six slots are read. The two new-item counts at slots 3 and 4 come after both
                // emblem lists, and the effect list is last at slot 5.
                ArrayList arguments = GetDummySuccess("GetUserEmblemList");
            
				// Normal and event lists share the element type UserEmblemContainer. Swapping
				// slots 1 and 2 in the data would therefore be accepted without any exception.
				success(new GetUserEmblemListResponse(){
						Rescode = (int)arguments[0],
						UserNormalEmblemList = (System.Collections.Generic.List<UserEmblemContainer>)arguments[1],
						UserEventEmblemList = (System.Collections.Generic.List<UserEmblemContainer>)arguments[2],
						UserNormalEmblemNewNum = (int)arguments[3],
						UserEventEmblemNewNum = (int)arguments[4],
						UserEmblemEffect = (System.Collections.Generic.List<EmblemEffectContainer>)arguments[5]});



            }
                yield return null;
        }

        #endregion
        #region プレイヤー詳細時の他プレイヤーのエンブレム取得時に呼び出し

		/// <summary>プレイヤー詳細時の他プレイヤーのエンブレム取得時に呼び出し</summary>
		public IEnumerator GetOtherUserEmblemList(Int64 userId, Action<GetOtherUserEmblemListResponse> success)
		{
			return GetOtherUserEmblemList( userId,  success, null, null, null);
        }

		/// <summary>プレイヤー詳細時の他プレイヤーのエンブレム取得時に呼び出し</summary>
		public IEnumerator GetOtherUserEmblemList(Int64 userId, Action<GetOtherUserEmblemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // This layout differs from GetUserEmblemList. Slot 3 is the selected UserEmblemId
                // rather than a new-item count, and there are five slots, so dummy data from one
                // cannot be reused for the other.
                ArrayList arguments = GetDummySuccess("GetOtherUserEmblemList");
            
				success(new GetOtherUserEmblemListResponse(){
						Rescode = (int)arguments[0],
						UserNormalEmblemList = (System.Collections.Generic.List<UserEmblemContainer>)arguments[1],
						UserEventEmblemList = (System.Collections.Generic.List<UserEmblemContainer>)arguments[2],
						UserEmblemId = (int)arguments[3],
						UserEmblemEffect = (System.Collections.Generic.List<EmblemEffectContainer>)arguments[4]});



            }
                yield return null;
        }

        #endregion
        #region プレイヤー用エンブレム変更時に呼び出し

		/// <summary>プレイヤー用エンブレム変更時に呼び出し</summary>
		public IEnumerator SetUserEmblem(Int32 userEmblemId, Action<SetUserEmblemResponse> success)
		{
			return SetUserEmblem( userEmblemId,  success, null, null, null);
        }

		/// <summary>プレイヤー用エンブレム変更時に呼び出し</summary>
		public IEnumerator SetUserEmblem(Int32 userEmblemId, Action<SetUserEmblemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // Two slots are read: the result code and the emblem id echoed in the response.
                ArrayList arguments = GetDummySuccess("SetUserEmblem");
            
				success(new SetUserEmblemResponse(){
						Rescode = (int)arguments[0],
						UserEmblemId = (int)arguments[1]});



            }
                yield return null;
        }

        #endregion
        #region プレイヤー用新着エンブレム削除

		/// <summary>プレイヤー用新着エンブレム削除</summary>
		public IEnumerator UpdateNewUserEmblem(System.Collections.Generic.IEnumerable<String> userEmblemIds, Action<UpdateNewUserEmblemResponse> success)
		{
			return UpdateNewUserEmblem( userEmblemIds,  success, null, null, null);
        }

		/// <summary>プレイヤー用新着エンブレム削除</summary>
		public IEnumerator UpdateNewUserEmblem(System.Collections.Generic.IEnumerable<String> userEmblemIds, Action<UpdateNewUserEmblemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // Only the result code is read from the dummy list for this request.
                ArrayList arguments = GetDummySuccess("UpdateNewUserEmblem");
            
				success(new UpdateNewUserEmblemResponse(){
						Rescode = (int)arguments[0]});



            }
                yield return null;
        }

        #endregion
        #region 団エンブレムリスト取得時に呼び出し

		/// <summary>団エンブレムリスト取得時に呼び出し</summary>
		public IEnumerator GetClanEmblemList(Action<GetClanEmblemListResponse> success)
		{
			return GetClanEmblemList( success, null, null, null);
        }

		/// <summary>団エンブレムリスト取得時に呼び出し</summary>
		public IEnumerator GetClanEmblemList(Action<GetClanEmblemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // Nine slots are read. Unlike the user emblem variant, the effect list sits early
                // at slot 3, followed by the int fields ClanEmblemId, IsEdit, the two new counts
                // and IsEvent at slot 8.
                ArrayList arguments = GetDummySuccess("GetClanEmblemList");
            
				success(new GetClanEmblemListResponse(){
						Rescode = (int)arguments[0],
						ClanNormalEmblemList = (System.Collections.Generic.List<ClanEmblemContainer>)arguments[1],
						ClanEventEmblemList = (System.Collections.Generic.List<ClanEmblemContainer>)arguments[2],
						ClanEmblemEffect = (System.Collections.Generic.List<EmblemEffectContainer>)arguments[3],
						ClanEmblemId = (int)arguments[4],
						IsEdit = (int)arguments[5],
						ClanNormalEmblemNewNum = (int)arguments[6],
						ClanEventEmblemNewNum = (int)arguments[7],
						IsEvent = (int)arguments[8]});



            }
                yield return null;
        }

        #endregion
        #region 団詳細時の他団のエンブレム取得時に呼び出し

		/// <summary>団詳細時の他団のエンブレム取得時に呼び出し</summary>
		public IEnumerator GetOtherClanEmblemList(Int64 clanId, Action<GetOtherClanEmblemListResponse> success)
		{
			return GetOtherClanEmblemList( clanId,  success, null, null, null);
        }

		/// <summary>団詳細時の他団のエンブレム取得時に呼び出し</summary>
		public IEnumerator GetOtherClanEmblemList(Int64 clanId, Action<GetOtherClanEmblemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // Six slots are read. IsEvent is at slot 5 here, but at slot 8 for
                // GetClanEmblemList, because IsEdit and the two new counts are absent.
                ArrayList arguments = GetDummySuccess("GetOtherClanEmblemList");
            
				success(new GetOtherClanEmblemListResponse(){
						Rescode = (int)arguments[0],
						ClanNormalEmblemList = (System.Collections.Generic.List<ClanEmblemContainer>)arguments[1],
						ClanEventEmblemList = (System.Collections.Generic.List<ClanEmblemContainer>)arguments[2],
						ClanEmblemEffect = (System.Collections.Generic.List<EmblemEffectContainer>)arguments[3],
						ClanEmblemId = (int)arguments[4],
						IsEvent = (int)arguments[5]});



            }
                yield return null;
        }

        #endregion
        #region 団の団エンブレム変更時に呼び出し

		/// <summary>団の団エンブレム変更時に呼び出し</summary>
		public IEnumerator SetClanEmblem(Int32 clanEmblemId, Action<SetClanEmblemResponse> success)
		{
			return SetClanEmblem( clanEmblemId,  success, null, null, null);
        }

		/// <summary>団の団エンブレム変更時に呼び出し</summary>
		public IEnumerator SetClanEmblem(Int32 clanEmblemId, Action<SetClanEmblemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // Three slots are read. Slot 2 must be a List<ClanContainer> or null.
                ArrayList arguments = GetDummySuccess("SetClanEmblem");
            
				success(new SetClanEmblemResponse(){
						Rescode = (int)arguments[0],
						ClanEmblemId = (int)arguments[1],
						Clan = (System.Collections.Generic.List<ClanContainer>)arguments[2]});



            }
                yield return null;
        }

        #endregion
        #region 団エンブレム新着削除

		/// <summary>団エンブレム新着削除</summary>
		public IEnumerator UpdateNewClanEmblem(System.Collections.Generic.IEnumerable<String> clanEmblemIds, Action<UpdateNewClanEmblemResponse> success)
		{
			return UpdateNewClanEmblem( clanEmblemIds,  success, null, null, null);
        }

		/// <summary>団エンブレム新着削除</summary>
		public IEnumerator UpdateNewClanEmblem(System.Collections.Generic.IEnumerable<String> clanEmblemIds, Action<UpdateNewClanEmblemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // Only slot 0 is read, so a one-element dummy list is enough.
                ArrayList arguments = GetDummySuccess("UpdateNewClanEmblem");
            
				success(new UpdateNewClanEmblemResponse(){
						Rescode = (int)arguments[0]});



            }
                yield return null;
        }

        #endregion

        #endregion
        #region 詠唱

        #region プッシュ通知設定保存時に呼び出す

		/// <summary>プッシュ通知設定保存時に呼び出す</summary>
		public IEnumerator SetNotification(Int32 pushType, Int32 flag, Action<SetNotificationResponse> success)
		{
			return SetNotification( pushType,  flag,  success, null, null, null);
        }

		/// <summary>プッシュ通知設定保存時に呼び出す</summary>
		public IEnumerator SetNotification(Int32 pushType, Int32 flag, Action<SetNotificationResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // Two slots are read: the code and a List<UserSettingContainer>.
                ArrayList arguments = GetDummySuccess("SetNotification");
            
				success(new SetNotificationResponse(){
						Rescode = (int)arguments[0],
						UserSetting = (System.Collections.Generic.List<UserSettingContainer>)arguments[1]});



            }
                yield return null;
        }

        #endregion
        #region プッシュ通知設定保存時に呼び出す

		/// <summary>プッシュ通知設定保存時に呼び出す</summary>
		public IEnumerator RegistPushDevice(string objectId, Int32 devicetype, Action<RegistPushDeviceResponse> success)
		{
			return RegistPushDevice( objectId,  devicetype,  success, null, null, null);
        }

		/// <summary>プッシュ通知設定保存時に呼び出す</summary>
		public IEnumerator RegistPushDevice(string objectId, Int32 devicetype, Action<RegistPushDeviceResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // Only the result code is read for this request.
                ArrayList arguments = GetDummySuccess("RegistPushDevice");
            
				success(new RegistPushDeviceResponse(){
						Rescode = (int)arguments[0]});



            }
                yield return null;
        }

        #endregion
        #region テストデータ追加

		/// <summary>テストデータ追加</summary>
		public IEnumerator AddTestData(Action<AddTestDataResponse> success)
		{
			return AddTestData( success, null, null, null);
        }

		/// <summary>テストデータ追加</summary>
		public IEnumerator AddTestData(Action<AddTestDataResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			// When HandleError returns false, no dummy data is looked up at all.
			if (!HandleError(error))
			{
			
				// The response is an empty object initializer, so this path has no slot casts that
				// could fail; only a null success would throw.
				success(new AddTestDataResponse(){});



            }
                yield return null;
        }

        #endregion
        #region テストデーターバッチ追加

		/// <summary>テストデーターバッチ追加</summary>
		public IEnumerator AddTestBadgeData(Action<AddTestBadgeDataResponse> success)
		{
			return AddTestBadgeData( success, null, null, null);
        }

		/// <summary>テストデーターバッチ追加</summary>
		public IEnumerator AddTestBadgeData(Action<AddTestBadgeDataResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
			
				// As with AddTestData, success receives a freshly constructed response without
				// consulting GetDummySuccess.
				success(new AddTestBadgeDataResponse(){});



            }
                yield return null;
        }

        #endregion
        #region デバッグデータ取得

		/// <summary>デバッグデータ取得</summary>
		public IEnumerator GetDebugData(Action<GetDebugDataResponse> success)
		{
			return GetDebugData( success, null, null, null);
        }

		/// <summary>デバッグデータ取得</summary>
		public IEnumerator GetDebugData(Action<GetDebugDataResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // This response has no Rescode, so slot 0 is a list. Data shaped like the other
                // requests, with a boxed int first, throws InvalidCastException on the very first
                // cast.
                ArrayList arguments = GetDummySuccess("GetDebugData");
            
				// Seven list slots are read, 0 through 6, with UserBase last at slot 6.
				success(new GetDebugDataResponse(){
						DebugCardList = (System.Collections.Generic.List<MasterCardContainer>)arguments[0],
						DebugUserCardList = (System.Collections.Generic.List<UserDetailCardContainer>)arguments[1],
						DebugItemList = (System.Collections.Generic.List<UserItemContainer>)arguments[2],
						DebugClanEquipList = (System.Collections.Generic.List<ClanEquipContainer>)arguments[3],
						DebugQuestList = (System.Collections.Generic.List<DbResQuest>)arguments[4],
						DebugQuestUnlockList = (System.Collections.Generic.List<DbResUserQuestUnlock>)arguments[5],
						UserBase = (System.Collections.Generic.List<UserBaseContainer>)arguments[6]});



            }
                yield return null;
        }

        #endregion
        #region デバッグデータ所持追加

		/// <summary>デバッグデータ所持追加</summary>
		public IEnumerator EditDebugData(Int32 debugEditType, string debugEditValue1, string debugEditValue2, string debugEditValue3, Action<EditDebugDataResponse> success)
		{
			return EditDebugData( debugEditType,  debugEditValue1,  debugEditValue2,  debugEditValue3,  success, null, null, null);
        }

		/// <summary>デバッグデータ所持追加</summary>
		public IEnumerator EditDebugData(Int32 debugEditType, string debugEditValue1, string debugEditValue2, string debugEditValue3, Action<EditDebugDataResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // Only the result code is read here.
                ArrayList arguments = GetDummySuccess("EditDebugData");
            
				success(new EditDebugDataResponse(){
						Rescode = (int)arguments[0]});



            }
                yield return null;
        }

        #endregion
        #region 自分自身のダミーユーザーを作る

		/// <summary>自分自身のダミーユーザーを作る</summary>
		public IEnumerator CreateDummyUser(Action<CreateDummyUserResponse> success)
		{
			return CreateDummyUser( success, null, null, null);
        }

		/// <summary>自分自身のダミーユーザーを作る</summary>
		public IEnumerator CreateDummyUser(Action<CreateDummyUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
			
				// The response is constructed empty, and GetDummySuccess is not called for this
				// request.
				success(new CreateDummyUserResponse(){});



            }
                yield return null;
        }

        #endregion

        #endregion
        #region 内購

        #region 内購商品取得

		/// <summary>内購商品取得</summary>
		public IEnumerator GetPaymentItemList(Int32 deviceType, Action<GetPaymentItemListResponse> success)
		{
			return GetPaymentItemList( deviceType,  success, null, null, null);
        }

		/// <summary>内購商品取得</summary>
		public IEnumerator GetPaymentItemList(Int32 deviceType, Action<GetPaymentItemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // A single slot is read, and it is a list rather than a result code. Slot 0 must
                // therefore be a List<PaymentItemContainer> or null.
                ArrayList arguments = GetDummySuccess("GetPaymentItemList");
            
				success(new GetPaymentItemListResponse(){
						PaymentItemList = (System.Collections.Generic.List<PaymentItemContainer>)arguments[0]});



            }
                yield return null;
        }

        #endregion

		/// <summary>内購申請</summary>
		public IEnumerator PaymentIOS(string productId, string receipt, Action<PaymentIOSResponse> success)
		{
			return PaymentIOS( productId,  receipt,  success, null, null, null);
        }

		/// <summary>内購申請</summary>
		public IEnumerator PaymentIOS(string productId, string receipt, Action<PaymentIOSResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // Two int slots are read, the code and the Juel balance. PaymentAndroid uses the
                // same layout under its own key, so each key needs its own matching data.
                ArrayList arguments = GetDummySuccess("PaymentIOS");
            
				success(new PaymentIOSResponse(){
						Rescode = (int)arguments[0],
						Juel = (int)arguments[1]});



            }
                yield return null;
        }

		/// <summary>内購申請</summary>
		public IEnumerator PaymentAndroid(string sku, string orderId, string purchase, Action<PaymentAndroidResponse> success)
		{
			return PaymentAndroid( sku,  orderId,  purchase,  success, null, null, null);
        }

		/// <summary>内購申請</summary>
		public IEnumerator PaymentAndroid(string sku, string orderId, string purchase, Action<PaymentAndroidResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // The layout matches PaymentIOS: slot 0 is the code and slot 1 is Juel. For
                // example, data of [0, 300] gives Juel 300.
                ArrayList arguments = GetDummySuccess("PaymentAndroid");
            
				success(new PaymentAndroidResponse(){
						Rescode = (int)arguments[0],
						Juel = (int)arguments[1]});



            }
                yield return null;
        }

        #endregion
        #region スクラッチ

        #region スクラッチリスト取得

		/// <summary>スクラッチリスト取得</summary>
		public IEnumerator GetScratchList(Int32 gachaId, Action<GetScratchListResponse> success)
		{
			return GetScratchList( gachaId,  success, null, null, null);
        }

		/// <summary>スクラッチリスト取得</summary>
		public IEnumerator GetScratchList(Int32 gachaId, Action<GetScratchListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // Three slots are read. NextScratchNum at slot 2 must be a boxed int.
                ArrayList arguments = GetDummySuccess("GetScratchList");
            
				success(new GetScratchListResponse(){
						Rescode = (int)arguments[0],
						ScratchPannelList = (System.Collections.Generic.List<ScratchPannelContainer>)arguments[1],
						NextScratchNum = (int)arguments[2]});



            }
                yield return null;
        }

        #endregion
        #region スクラッチリセット

		/// <summary>スクラッチリセット</summary>
		public IEnumerator ResetScratch(Int32 gachaId, Action<ResetScratchResponse> success)
		{
			return ResetScratch( gachaId,  success, null, null, null);
        }

		/// <summary>スクラッチリセット</summary>
		public IEnumerator ResetScratch(Int32 gachaId, Action<ResetScratchResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<Single> reportProgress)
        {
			if (!HandleError(error))
			{
                // Only the result code is read. After success returns, the enumerator still yields
                // once before it ends.
                ArrayList arguments = GetDummySuccess("ResetScratch");
            
				success(new ResetScratchResponse(){
						Rescode = (int)arguments[0]});



            }
                yield return null;
        }

        #endregion

        #endregion

    }
}
