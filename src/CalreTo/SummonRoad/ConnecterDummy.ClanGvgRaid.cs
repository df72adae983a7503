/*
 * Answers the clan, GVG, world map, event and raid calls of ConnecterDummy from canned argument
 * lists rather than from the arguments each call receives. Every call comes as a pair: the short
 * overload forwards to the full one with null error, cancel and progress callbacks, and the full
 * overload is an iterator whose body runs only when the caller first advances it. That body asks
 * HandleError whether to take the error path. When it gets false, it fetches an ArrayList from
 * GetDummySuccess under a key equal to the method's own name and unboxes each position into the
 * matching response property before calling success. On both paths the enumerator then yields a
 * single null and ends.
 */
#pragma warning disable 414

using System.Collections;
using LitJson.CalreTo;

namespace CalreTo.SummonRoad
{
	public partial class ConnecterDummy : ConnecterInterface
	{
        #region RemoveClanMember

        /// <summary>
        /// 氏族メンバー追放
        /// 対象氏族からメンバーを追放する。
        /// </summary>
        /// <param name="targetUserId">targetUserId:メンバーから追放するユーザーのID</param>
        /// <param name="forceFlag">forceFlag:オンラインの状態でも強制追い出し</param>
        /// <param name="success">正常に処理が完了した際にコールバックされで氏族内のメンバー情報一覧を返します。</param>
        public IEnumerator RemoveClanMember (string targetUserId,
		                                     int forceFlag,
		                                     System.Action<RemoveClanMemberResponse> success)
		{
			// Uses return rather than yield, so this overload is not an iterator itself: it hands
			// back the full overload's enumerator unstarted, and neither HandleError nor success
			// runs until the caller calls MoveNext.
			return RemoveClanMember(targetUserId, forceFlag, success, null, null, null);
		}

		/// <summary>
		/// 氏族メンバー追放
		/// 対象氏族からメンバーを追放する。
		/// </summary>
		/// <param name="targetUserId">targetUserId:メンバーから追放するユーザーのID</param>
		/// <param name="forceFlag">forceFlag:オンラインの状態でも強制追い出し</param>
		/// <param name="success">正常に処理が完了した際にコールバックされで氏族内のメンバー情報一覧を返します。</param>
		/// ここから、通信APIと共通のコールバックを指定する。
		/// <param name="error">通信エラー時のエラーハンドラ。</param>
		/// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
		/// <param name="reportProgress">Report progress.</param>
		public IEnumerator RemoveClanMember (string targetUserId,
		                                     int forceFlag,
		                                     System.Action<RemoveClanMemberResponse> success,
		                                     RpcoderErrorHandler error,
		                                     System.Action throwIfCancelRequested,
		                                     System.Action<float> reportProgress)
		{
			// Only a false result from HandleError leads to a response. On true, success is never
			// called, but the enumerator still yields once below. The error handler arrives here
			// as given, null when the short overload was used.
			if (HandleError(error) == false)
			{
				// The key must match the method name exactly. The stored list needs at least two
				// entries, or the indexing below throws ArgumentOutOfRangeException.
				ArrayList arguments = GetDummySuccess("RemoveClanMember");

                // Positions map straight onto properties, so reordering the stored entries swaps
                // fields. The (int) unbox needs an exact boxed int: a stored 0L throws
                // InvalidCastException and a null throws NullReferenceException. The list cast is
                // a reference cast, so a null gives a null MemberList and an existing list is
                // handed over without copying. success is called without a null check and must be
                // non-null.
                success(new RemoveClanMemberResponse
                {
                    Rescode = (int)arguments[0],
                    MemberList = (System.Collections.Generic.List<LitJson.CalreTo.ClanMemberContainer>)arguments[1]
                });
            }

			// The enumerator has exactly one element, null, on both paths. The first MoveNext runs
			// the body and returns true, and the second returns false.
			yield return null;
		}

		#endregion

	    #region UpdateClanCp

	    /// <summary>
	    /// 氏族CP更新
	    /// 対象氏族のCP更新
	    /// </summary>
	    /// <param name="clanId">clanId:氏族ID</param>
	    /// <param name="addCp">addCp:獲得したcp</param>
	    /// <param name="success">正常に処理が完了した際にコールバックされで更新後のCPを返します。</param>
	    public IEnumerator UpdateClanCp (string clanId,
										 int addCp,
										 System.Action<UpdateClanCpResponse> success)
	    {
	        // Same pass-through as the other short overloads: the three shared callbacks are null
	        // and the returned enumerator has not run yet.
	        return UpdateClanCp(clanId, addCp, success, null, null, null);
	    }

	    /// <summary>
	    /// 氏族CP更新
	    /// 対象氏族のCP更新
	    /// </summary>
	    /// <param name="clanId">clanId:氏族ID</param>
	    /// <param name="addCp">addCp:獲得したcp</param>
	    /// <param name="success">正常に処理が完了した際にコールバックされで更新後のCPを返します。</param>
	    /// ここから、通信APIと共通のコールバックを指定する。
	    /// <param name="error">通信エラー時のエラーハンドラ。</param>
	    /// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
	    /// <param name="reportProgress">Report progress.</param>
	    public IEnumerator UpdateClanCp (string clanId,
									     int addCp,
									     System.Action<UpdateClanCpResponse> success,
									     RpcoderErrorHandler error,
									     System.Action throwIfCancelRequested,
									     System.Action<float> reportProgress)
	    {
	        // Gate shared by every full overload in this file: a response is built only when
	        // HandleError returns false.
	        if (HandleError(error) == false)
	        {
	            // The entry under "UpdateClanCp" needs two items, with a boxed long, not an int,
	            // at index 1.
	            ArrayList arguments = GetDummySuccess("UpdateClanCp");

	            // Unboxing does not convert between numeric types. A stored 1500L gives Cp = 1500,
	            // while a stored 1500 (an int) throws InvalidCastException here. Rescode still
	            // reads index 0 as an int.
	            success(new UpdateClanCpResponse
	            {
	                Rescode = (int)arguments[0],
	                Cp = (long)arguments[1]
	            });
	        }

	        // Reached only after success returns. Any exception from the casts or from success
	        // leaves through the first MoveNext before this yield.
	        yield return null;
	    }

	    #endregion

	    #region UpdateClanWinlose

	    /// <summary>
	    /// 氏族WinLose更新
	    /// 対象氏族の勝敗数を更新
	    /// </summary>
	    /// <param name="clanId">clanId:氏族ID</param>
	    /// <param name="addWin">addWin:勝数</param>
	    /// <param name="addLose">addLose:敗数</param>
	    /// <param name="success">正常に処理が完了した際にコールバックされで更新後の勝敗数を返します。</param>
	    public IEnumerator UpdateClanWinlose (string clanId,
										      int addWin,
										      int addLose,
										      System.Action<UpdateClanWinloseResponse> success)
	    {
	        // Forwards all four inputs plus three null callbacks. The iterator body starts only
	        // when the enumerator is stepped.
	        return UpdateClanWinlose(clanId, addWin, addLose, success, null, null, null);
	    }

	    /// <summary>
	    /// 氏族WinLose更新
	    /// 対象氏族の勝敗数を更新
	    /// </summary>
	    /// <param name="clanId">clanId:氏族ID</param>
	    /// <param name="addWin">addWin:勝数</param>
	    /// <param name="addLose">addLose:敗数</param>
	    /// <param name="success">正常に処理が完了した際にコールバックされで更新後の勝敗数を返します。</param>
	    /// ここから、通信APIと共通のコールバックを指定する。
	    /// <param name="error">通信エラー時のエラーハンドラ。</param>
	    /// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
	    /// <param name="reportProgress">Report progress.</param>
	    public IEnumerator UpdateClanWinlose (string clanId,
										      int addWin,
										      int addLose,
										      System.Action<UpdateClanWinloseResponse> success,
										      RpcoderErrorHandler error,
										      System.Action throwIfCancelRequested,
										      System.Action<float> reportProgress)
	    {
	        // When HandleError returns true, nothing below runs except the final yield.
	        if (HandleError(error) == false)
	        {
	            // Needs three boxed ints under "UpdateClanWinlose": result code, wins and losses,
	            // in that order.
	            ArrayList arguments = GetDummySuccess("UpdateClanWinlose");

	            // Indexes 1 and 2 are both ints, so a swap in the stored list passes the casts
	            // unnoticed. For example, entries {0, 3, 1} give AddWin 3 and AddLose 1, and {0,
	            // 1, 3} give the reverse.
	            success(new UpdateClanWinloseResponse
	            {
	                Rescode = (int)arguments[0],
	                AddWin = (int)arguments[1],
	                AddLose = (int)arguments[2]
	            });
	        }

	        // The single null yield lets a caller step this the same way as every other call here.
	        yield return null;
	    }

	    #endregion

	    #region UpdateClanPrevRank

	    /// <summary>
	    /// 氏族前回順位更新
	    /// 対象氏族の前回順位を更新
	    /// </summary>
	    /// <param name="clanId">clanId:氏族ID</param>
	    /// <param name="prevRank">prevRank:順位</param>
	    /// <param name="success">正常に処理が完了した際にコールバックされで更新後の順位を返します。</param>
	    public IEnumerator UpdateClanPrevRank (string clanId,
										       int prevRank,
										       System.Action<UpdateClanPrevRankResponse> success)
	    {
	        // Short form for callers without error, cancel or progress handlers, which all become
	        // null.
	        return UpdateClanPrevRank(clanId, prevRank, success, null, null, null);
	    }

	    /// <summary>
	    /// 氏族前回順位更新
	    /// 対象氏族の前回順位を更新
	    /// </summary>
	    /// <param name="clanId">clanId:氏族ID</param>
	    /// <param name="prevRank">prevRank:順位</param>
	    /// <param name="success">正常に処理が完了した際にコールバックされで更新後の順位を返します。</param>
	    /// ここから、通信APIと共通のコールバックを指定する。
	    /// <param name="error">通信エラー時のエラーハンドラ。</param>
	    /// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
	    /// <param name="reportProgress">Report progress.</param>
	    public IEnumerator UpdateClanPrevRank (string clanId,
										       int prevRank,
										       System.Action<UpdateClanPrevRankResponse> success,
										       RpcoderErrorHandler error,
										       System.Action throwIfCancelRequested,
										       System.Action<float> reportProgress)
	    {
	        // A true result from HandleError suppresses the success callback for this call.
	        if (HandleError(error) == false)
	        {
	            // Two boxed ints are expected under "UpdateClanPrevRank".
	            ArrayList arguments = GetDummySuccess("UpdateClanPrevRank");

	            // PrevRank is unboxed from index 1. A stored 2 yields PrevRank 2, and a stored 2L
	            // throws InvalidCastException.
	            success(new UpdateClanPrevRankResponse
	            {
	                Rescode = (int)arguments[0],
	                PrevRank = (int)arguments[1]
	            });
	        }

	        // The yield runs whether or not success was called.
	        yield return null;
	    }

	    #endregion

	    #region GetGvgTopPre

	    /// <summary>
	    /// Gvg小マップ情報取得
	    /// 攻め込んでいる氏族の情報を取得する。
	    /// </summary>
	    /// <param name="success">正常に処理が完了した際にコールバックされて氏族GVG小マップ情報を返します。</param>
	    public IEnumerator GetGvgTopPre (System.Action<GetGvgTopPreResponse> success)
	    {
	        // Takes no request data at all. Only the callback is forwarded, together with three
	        // nulls.
	        return GetGvgTopPre(success, null, null, null);
	    }

	    /// <summary>
	    /// Gvg小マップ情報取得
	    /// 攻め込んでいる氏族の情報を取得する。
	    /// </summary>
	    /// <param name="success">正常に処理が完了した際にコールバックされて氏族GVG小マップ情報を返します。</param>
	    /// ここから、通信APIと共通のコールバックを指定する。
	    /// <param name="error">通信エラー時のエラーハンドラ。</param>
	    /// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
	    /// <param name="reportProgress">Report progress.</param>
	    public IEnumerator GetGvgTopPre (System.Action<GetGvgTopPreResponse> success,
									     RpcoderErrorHandler error,
									     System.Action throwIfCancelRequested,
									     System.Action<float> reportProgress)
	    {
	        // The response is skipped entirely when HandleError returns true.
	        if (HandleError(error) == false)
	        {
	            // Under "GetGvgTopPre" the list holds three items: an int code, an int IsRefresh
	            // flag and a GvgMapAttackContainer list.
	            ArrayList arguments = GetDummySuccess("GetGvgTopPre");

	            // The generic-list cast must match the element type exactly. A List<object> at
	            // index 2 throws InvalidCastException even if its items are GvgMapAttackContainer,
	            // while a null gives a null AttakerList.
	            success(new GetGvgTopPreResponse
	            {
	                Rescode = (int)arguments[0],
	                IsRefresh = (int)arguments[1],
	                AttakerList = (System.Collections.Generic.List<LitJson.CalreTo.GvgMapAttackContainer>)arguments[2]
	            });
	        }

	        // Ends the enumerator after its only element.
	        yield return null;
	    }

	    #endregion

	    #region GetGvgTopEx

	    /// <summary>
	    /// Gvg小マップ情報取得
	    /// Gvg小マップの情報を取得する
	    /// </summary>
	    /// <param name="forceUpdate">forceUpdate:強制更新フラグ</param>
	    /// <param name="success">正常に処理が完了した際にコールバックされてGVG小マップ情報を返します。</param>
	    public IEnumerator GetGvgTopEx (int forceUpdate,
								     	System.Action<GetGvgTopExResponse> success)
	    {
	        // forceUpdate is passed through unchanged, and the three trailing handlers are null.
	        return GetGvgTopEx(forceUpdate, success, null, null, null);
	    }

	    /// <summary>
	    /// Gvg小マップ情報取得
	    /// Gvg小マップの情報を取得する
	    /// </summary>
	    /// <param name="forceUpdate">forceUpdate:強制更新フラグ</param>
	    /// <param name="success">正常に処理が完了した際にコールバックされてGVG小マップ情報を返します。</param>
	    /// ここから、通信APIと共通のコールバックを指定する。
	    /// <param name="error">通信エラー時のエラーハンドラ。</param>
	    /// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
	    /// <param name="reportProgress">Report progress.</param>
	    public IEnumerator GetGvgTopEx (int forceUpdate,
									    System.Action<GetGvgTopExResponse> success,
									    RpcoderErrorHandler error,
									    System.Action throwIfCancelRequested,
									    System.Action<float> reportProgress)
	    {
	        // Builds the response only when HandleError returns false.
	        if (HandleError(error) == false)
	        {
	            // This entry needs 13 items, indexes 0 through 12. A 12-item list fails at Week
	            // with ArgumentOutOfRangeException after the earlier casts have already run.
	            ArrayList arguments = GetDummySuccess("GetGvgTopEx");

	            // GvgRestTime at index 3 must be a boxed long and every other scalar a boxed int.
	            // AttackApStr (index 10) and AttackAp (index 11) must be exactly List<string> and
	            // List<int>, so a List<long> at 11 throws InvalidCastException. Indexes 2 to 8
	            // have the same types and targets as in ClearGvgQuest, but index 1 here is
	            // Position, not GvgRescode.
	            success(new GetGvgTopExResponse
	            {
	                Rescode = (int)arguments[0],
	                Position = (int)arguments[1],
	                GvgStatus = (int)arguments[2],
	                GvgRestTime = (long)arguments[3],
	                Ap = (int)arguments[4],
	                MaxAp = (int)arguments[5],
	                GvgMapList = (System.Collections.Generic.List<LitJson.CalreTo.GvgMapContainer>)arguments[6],
	                GvgScheduleList = (System.Collections.Generic.List<LitJson.CalreTo.GvgScheduleContainer>)arguments[7],
	                BoostSp = (int)arguments[8],
	                ComboCount = (int)arguments[9],
	                AttackApStr = (System.Collections.Generic.List<string>)arguments[10],
	                AttackAp = (System.Collections.Generic.List<int>)arguments[11],
	                Week = (int)arguments[12]
	            });
	        }

	        // Exceptions from the casts above surface from the first MoveNext, before this line is
	        // reached.
	        yield return null;
	    }

	    #endregion

	    #region StartGvgQuest

	    /// <summary>
	    /// クエスト開始
	    /// クエストを開始する。
	    /// </summary>
	    /// <param name="action">クエスト情報。</param>
	    /// <param name="elementId">target要素ID</param>
	    /// <param name="deck">使用デッキ</param>
	    /// <param name="supportId">サポートUserCardId</param>
	    /// <param name="boostMode">使用BoostMode</param>
	    /// <param name="success">コールバック関数</param>
	    public IEnumerator StartGvgQuest (int action,
	                                      long elementId,
	                                      int deck,
	                                      string supportId,
	                                      int boostMode,
	                                      System.Action<StartGvgQuestResponse> success)
	    {
	        // Forwards the five quest inputs and success. Error, cancel and progress are null.
	        return StartGvgQuest(action, elementId, deck, supportId, boostMode, success, null, null, null);
	    }

	    /// <summary>
	    /// クエスト開始
	    /// クエストを開始する。
	    /// </summary>
	    /// <param name="action">クエスト情報。</param>
	    /// <param name="elementId">ターゲット要素ID</param>
	    /// <param name="deck">使用デッキ</param>
	    /// <param name="supportId">サポートUserCardId</param>
	    /// <param name="boostMode">使用BoostMode</param>
	    /// <param name="success">コールバック関数</param>
	    /// ここから、通信APIと共通のコールバックを指定する。
	    /// <param name="error">通信エラー時のエラーハンドラ。</param>
	    /// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
	    /// <param name="reportProgress">Report progress.</param>
	    public IEnumerator StartGvgQuest (int action,
	                                      long elementId,
	                                      int deck,
	                                      string supportId,
	                                      int boostMode,
	                                      System.Action<StartGvgQuestResponse> success,
	                                      RpcoderErrorHandler error,
	                                      System.Action throwIfCancelRequested,
	                                      System.Action<float> reportProgress)
	    {
	        // On a true result from HandleError, the caller gets no quest data, only the single
	        // yield.
	        if (HandleError(error) == false)
	        {
	            // The "StartGvgQuest" entry must hold 16 items, indexes 0 through 15.
	            ArrayList arguments = GetDummySuccess("StartGvgQuest");

	            // ChatId at index 13 is unboxed as a long, and the other scalars as ints. MapXml
	            // and FormationXml are plain reference casts, so null strings pass through.
	            // QuestDeckList needs a List<long>. Indexes 0 to 5 line up with StartRaidQuest,
	            // but from index 6 on the layouts diverge: here 6 is ClanMemberCardList, while in
	            // the raid call 6 is QuestDeckList.
	            success(new StartGvgQuestResponse
	            {
	                Rescode = (int)arguments[0],
	                GvgRescode = (int)arguments[1],
	                Quest = (System.Collections.Generic.List<LitJson.CalreTo.DbResQuest>)arguments[2],
	                MapXml = (string)arguments[3],
	                FormationXml = (string)arguments[4],
	                QuestCardList = (System.Collections.Generic.List<LitJson.CalreTo.UserBattleCardContainer>)arguments[5],
	                ClanMemberCardList = (System.Collections.Generic.List<LitJson.CalreTo.ClanMemberBattleCardContainer>)arguments[6],
	                QuestDeckList = (System.Collections.Generic.List<long>)arguments[7],
	                ClanEquipList = (System.Collections.Generic.List<LitJson.CalreTo.ClanEquipBattleContainer>)arguments[8],
	                EnemyClanEquipList = (System.Collections.Generic.List<LitJson.CalreTo.ClanEquipBattleContainer>)arguments[9],
	                QuestEnemyList = (System.Collections.Generic.List<LitJson.CalreTo.EnemyContainer>)arguments[10],
	                QuestBossList = (System.Collections.Generic.List<LitJson.CalreTo.BossContainer>)arguments[11],
	                UserBase = (System.Collections.Generic.List<LitJson.CalreTo.UserBaseContainer>)arguments[12],
	                ChatId = (long)arguments[13],
                    BattleMessage = (System.Collections.Generic.List<LitJson.CalreTo.BattleMessageContainer>)arguments[14],
	                CollaborationType = (int)arguments[15]
	            });
	        }

	        // One null element, then the enumerator is done.
	        yield return null;
	    }

	    #endregion

	    #region ClearGvgQuest

	    /// <summary>
	    /// クエスト終了・クリア
	    /// クエストをクリアする。
	    /// </summary>
	    /// <param name="clearTime">クリア時間。</param>
	    /// <param name="numKilledGoblin">倒したゴブリン数</param>
	    /// <param name="numKilledSkeleton">倒したスケルトン数</param>
	    /// <param name="numKilledArmor">倒したアーマー数</param>
	    /// <param name="numKilledByKill">一撃必殺で倒した数</param>
	    /// <param name="numSkillChainMax">最大スキルチェイン数</param>
	    /// <param name="hpTotal">HP割合（0〜100）</param>
	    /// <param name="success">コールバック関数</param>
	    public IEnumerator ClearGvgQuest (int clearTime,
	                                      int numKilledGoblin,
	                                      int numKilledSkeleton,
	                                      int numKilledArmor,
	                                      int numKilledByKill,
	                                      int numSkillChainMax,
	                                      int hpTotal,
	                                      System.Action<ClearGvgQuestResponse> success)
	    {
	        // Passes the seven result values and success on, with null for the remaining three
	        // handlers.
	        return ClearGvgQuest(clearTime, numKilledGoblin, numKilledSkeleton,
	                             numKilledArmor, numKilledByKill, numSkillChainMax, hpTotal,
	                             success, null, null, null);
	    }

	    /// <summary>
	    /// クエスト終了・クリア
	    /// クエストをクリアする。
	    /// </summary>
	    /// <param name="clearTime">クリア時間。</param>
	    /// <param name="numKilledGoblin">倒したゴブリン数</param>
	    /// <param name="numKilledSkeleton">倒したスケルトン数</param>
	    /// <param name="numKilledArmor">倒したアーマー数</param>
	    /// <param name="numKilledByKill">一撃必殺で倒した数</param>
	    /// <param name="numSkillChainMax">最大スキルチェイン数</param>
	    /// <param name="hpTotal">HP割合（0〜100）</param>
	    /// <param name="success">コールバック関数</param>
	    /// ここから、通信APIと共通のコールバックを指定する。
	    /// <param name="error">通信エラー時のエラーハンドラ。</param>
	    /// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
	    /// <param name="reportProgress">Report progress.</param>
	    public IEnumerator ClearGvgQuest (int clearTime,
	                                      int numKilledGoblin,
	                                      int numKilledSkeleton,
	                                      int numKilledArmor,
	                                      int numKilledByKill,
	                                      int numSkillChainMax,
	                                      int hpTotal,
	                                      System.Action<ClearGvgQuestResponse> success,
	                                      RpcoderErrorHandler error,
	                                      System.Action throwIfCancelRequested,
	                                      System.Action<float> reportProgress)
	    {
	        // HandleError decides between the error path and the canned response, which is built
	        // only on false.
	        if (HandleError(error) == false)
	        {
	            // The "ClearGvgQuest" entry needs 16 items.
	            ArrayList arguments = GetDummySuccess("ClearGvgQuest");

	            // Index 3 (GvgRestTime) is a long and the scalar fields at 0 to 5 and 8 to 15 are
	            // ints. Indexes 6 and 7 hold the map and schedule lists. Positions 2 to 8 match
	            // GetGvgTopEx, so that stretch of one entry's values can be copied into the other.
	            success(new ClearGvgQuestResponse
	            {
	                Rescode = (int)arguments[0],
	                GvgRescode = (int)arguments[1],
	                GvgStatus = (int)arguments[2],
	                GvgRestTime = (long)arguments[3],
	                Ap = (int)arguments[4],
	                MaxAp = (int)arguments[5],
	                GvgMapList = (System.Collections.Generic.List<LitJson.CalreTo.GvgMapContainer>)arguments[6],
	                GvgScheduleList = (System.Collections.Generic.List<LitJson.CalreTo.GvgScheduleContainer>)arguments[7],
	                BoostSp = (int)arguments[8],
	                PointBase = (int)arguments[9],
	                TimeBonus = (int)arguments[10],
	                ComboBonus = (int)arguments[11],
	                Action = (int)arguments[12],
	                IsBring = (int)arguments[13],
	                GvgPoint = (int)arguments[14],
	                BringPoint = (int)arguments[15]
	            });
	        }

	        // The caller sees one step on both the error and success paths.
	        yield return null;
	    }

	    #endregion

	    #region CheerForGvg

	    /// <summary>
	    /// GVG応援
	    /// ターゲットの氏族のSPを上げる。
	    /// </summary>
	    /// <param name="success">正常に処理が完了した際にコールバックされてブーストSP、APを返します。</param>
	    public IEnumerator CheerForGvg (System.Action<CheerForGvgResponse> success)
	    {
	        // Forwards success with three null handlers.
	        return CheerForGvg(success, null, null, null);
	    }

	    /// <summary>
	    /// GVG応援
	    /// ターゲットの氏族のSPを上げる。
	    /// </summary>
	    /// <param name="success">正常に処理が完了した際にコールバックされてブーストSP、APを返します。</param>
	    /// ここから、通信APIと共通のコールバックを指定する。
	    /// <param name="error">通信エラー時のエラーハンドラ。</param>
	    /// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
	    /// <param name="reportProgress">Report progress.</param>
	    public IEnumerator CheerForGvg (System.Action<CheerForGvgResponse> success,
	                                    RpcoderErrorHandler error,
	                                    System.Action throwIfCancelRequested,
	                                    System.Action<float> reportProgress)
	    {
	        // Skips building the response when HandleError returns true.
	        if (HandleError(error) == false)
	        {
	            // Three boxed ints under "CheerForGvg": code, BoostSp and Ap.
	            ArrayList arguments = GetDummySuccess("CheerForGvg");

	            // Each value is unboxed by position. For example, entries {0, 120, 30} give
	            // BoostSp 120 and Ap 30.
	            success(new CheerForGvgResponse
	            {
	                Rescode = (int)arguments[0],
	                BoostSp = (int)arguments[1],
	                Ap = (int)arguments[2]
	            });
	        }

	        // Finishes after one yield.
	        yield return null;
	    }

	    #endregion

	    #region CheerForGvgMulti

	    /// <summary>
	    /// GVG応援
	    /// ターゲットの氏族のSPを指定値分上げる。
	    /// </summary>
	    /// <param name="count">加算倍数</param>
	    /// <param name="success">正常に処理が完了した際にコールバックされてブーストSP、APを返します。</param>
		public IEnumerator CheerForGvgMulti (int count,
	                                     System.Action<CheerForGvgMultiResponse> success)
	    {
	        // count is forwarded unchanged, and the three trailing handlers are null.
	        return CheerForGvgMulti(count, success, null, null, null);
	    }

	    /// <summary>
	    /// GVG応援
	    /// ターゲットの氏族のSPを指定値分上げる。
	    /// </summary>
	    /// <param name="count">加算倍数</param>
	    /// <param name="success">正常に処理が完了した際にコールバックされてブーストSP、APを返します。</param>
	    /// ここから、通信APIと共通のコールバックを指定する。
	    /// <param name="error">通信エラー時のエラーハンドラ。</param>
	    /// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
	    /// <param name="reportProgress">Report progress.</param>
		public IEnumerator CheerForGvgMulti (int count,
	                                     System.Action<CheerForGvgMultiResponse> success,
	                                     RpcoderErrorHandler error,
	                                     System.Action throwIfCancelRequested,
	                                     System.Action<float> reportProgress)
	    {
	        // Only a false result from HandleError reaches the response below.
	        if (HandleError(error) == false)
	        {
	            // Uses its own key, "CheerForGvgMulti", even though the layout matches
	            // CheerForGvg, so that layout must be stored under both keys.
	            ArrayList arguments = GetDummySuccess("CheerForGvgMulti");

	            // The same three-int layout as CheerForGvg, filled into a different response type.
	            success(new CheerForGvgMultiResponse
	            {
	                Rescode = (int)arguments[0],
	                BoostSp = (int)arguments[1],
	                Ap = (int)arguments[2]
	            });
	        }

	        // A single null element ends the enumerator.
	        yield return null;
	    }

	    #endregion

	    #region GetGvgQuestSupporterList

	    /// <summary>
	    /// GVG応援回答依頼チャット情報を取得する。
	    /// GVGクエストで使用された回数分、応援依頼の情報リストを取得する。
	    /// </summary>
	    /// <param name="success">正常に処理が完了した際にコールバックされて応援回答依頼情報リストを返します。</param>
	    public IEnumerator GetGvgQuestSupporterList (System.Action<GetGvgQuestSupporterListResponse> success)
	    {
	        // The callback is the only input, and the rest are passed as null.
	        return GetGvgQuestSupporterList(success, null, null, null);
	    }

	    /// <summary>
	    /// GVG応援回答依頼チャット情報を取得する。
	    /// GVGクエストで使用された回数分、応援依頼の情報リストを取得する。
	    /// </summary>
	    /// <param name="success">正常に処理が完了した際にコールバックされて応援回答依頼情報リストを返します。</param>
	    /// ここから、通信APIと共通のコールバックを指定する。
	    /// <param name="error">通信エラー時のエラーハンドラ。</param>
	    /// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
	    /// <param name="reportProgress">Report progress.</param>
	    public IEnumerator GetGvgQuestSupporterList (System.Action<GetGvgQuestSupporterListResponse> success,
	                                                 RpcoderErrorHandler error,
	                                                 System.Action throwIfCancelRequested,
	                                                 System.Action<float> reportProgress)
	    {
	        // When HandleError returns true, success is not called.
	        if (HandleError(error) == false)
	        {
	            // Two items are expected: an int code and a GvgSupportUserListContainer list.
	            ArrayList arguments = GetDummySuccess("GetGvgQuestSupporterList");

	            // A null at index 1 yields a null GvgSupportUserList rather than an empty list,
	            // because the reference cast does not create one.
	            success(new GetGvgQuestSupporterListResponse
	            {
	                Rescode = (int)arguments[0],
	                GvgSupportUserList = (System.Collections.Generic.List<LitJson.CalreTo.GvgSupportUserListContainer>)arguments[1]
	            });
	        }

	        // Yields once after the optional callback.
	        yield return null;
	    }

	    #endregion

	    #region AnswerForGvgSupport

	    /// <summary>
	    /// GVG応援の回答を送信する。
	    /// </summary>
	    /// <param name="chatId">チャットId</param>
	    /// <param name="success">正常に処理が完了した際にコールバックされて報酬、ユーザーベース情報を返します。</param>
	    public IEnumerator AnswerForGvgSupport (long chatId,
	                                            System.Action<AnswerForGvgSupportResponse> success)
	    {
	        // chatId and success go through, and the other three handlers are null.
	        return AnswerForGvgSupport(chatId, success, null, null, null);
	    }

	    /// <summary>
	    /// GVG応援の回答を送信する。
	    /// </summary>
	    /// <param name="chatId">チャットId</param>
	    /// <param name="success">正常に処理が完了した際にコールバックされて報酬、ユーザーベース情報を返します。</param>
	    /// ここから、通信APIと共通のコールバックを指定する。
	    /// <param name="error">通信エラー時のエラーハンドラ。</param>
	    /// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
	    /// <param name="reportProgress">Report progress.</param>
	    public IEnumerator AnswerForGvgSupport (long chatId,
	                                            System.Action<AnswerForGvgSupportResponse> success,
	                                            RpcoderErrorHandler error,
	                                            System.Action throwIfCancelRequested,
	                                            System.Action<float> reportProgress)
	    {
	        // HandleError gates the response for this call too.
	        if (HandleError(error) == false)
	        {
	            // The "AnswerForGvgSupport" entry holds four items: three ints and a
	            // UserBaseContainer list at index 3.
	            ArrayList arguments = GetDummySuccess("AnswerForGvgSupport");

	            // GetMoney and GetTicket are both ints at adjacent indexes 1 and 2, so swapping
	            // them is not caught by the casts.
	            success(new AnswerForGvgSupportResponse
	            {
	                Rescode = (int)arguments[0],
	                GetMoney = (int)arguments[1],
	                GetTicket = (int)arguments[2],
	                UserBase = (System.Collections.Generic.List<LitJson.CalreTo.UserBaseContainer>)arguments[3]
	            });
	        }

	        // The enumerator ends after this yield.
	        yield return null;
	    }

	    #endregion

	    #region GetGvgSupportAnswer

	    /// <summary>
	    /// GVG応援の回答者情報を取得する。
	    /// </summary>
	    /// <param name="chatId">チャットId</param>
	    /// <param name="lastCheckDate">最終チェック日</param>
	    /// <param name="success">正常に処理が完了した際にコールバックされて応援回答者リストを返します。</param>
		public IEnumerator GetGvgSupportAnswer (long chatId,
	                                            string lastCheckDate,
	                                            System.Action<GetGvgSupportAnswerResponse> success)
	    {
	        // Passes chatId and lastCheckDate on, with null error, cancel and progress handlers.
	        return GetGvgSupportAnswer(chatId, lastCheckDate, success, null, null, null);
	    }

	    /// <summary>
	    /// GVG応援の回答者情報を取得する。
	    /// </summary>
	    /// <param name="chatId">チャットId</param>
	    /// <param name="lastCheckDate">最終チェック日</param>
	    /// <param name="success">正常に処理が完了した際にコールバックされて応援回答者リストを返します。</param>
	    /// ここから、通信APIと共通のコールバックを指定する。
	    /// <param name="error">通信エラー時のエラーハンドラ。</param>
	    /// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
	    /// <param name="reportProgress">Report progress.</param>
		public IEnumerator GetGvgSupportAnswer (long chatId,
	                                            string lastCheckDate,
	                                            System.Action<GetGvgSupportAnswerResponse> success,
	                                            RpcoderErrorHandler error,
	                                            System.Action throwIfCancelRequested,
	                                            System.Action<float> reportProgress)
	    {
	        // A response is produced only when HandleError returns false.
	        if (HandleError(error) == false)
	        {
	            // Three items are read: an int code, a string and a GvgSupportAnswerListContainer
	            // list.
	            ArrayList arguments = GetDummySuccess("GetGvgSupportAnswer");

	            // LastCheckDate is taken from the stored string at index 1, not from the
	            // lastCheckDate argument. A null stored value gives a null LastCheckDate without
	            // error.
	            success(new GetGvgSupportAnswerResponse
	            {
	                Rescode = (int)arguments[0],
	                LastCheckDate = (string)arguments[1],
	                UserIdList = (System.Collections.Generic.List<LitJson.CalreTo.GvgSupportAnswerListContainer>)arguments[2]
	            });
	        }

	        // One step, then done.
	        yield return null;
	    }

	    #endregion

	    #region GetGvgTodaySchedule

	    /// <summary>
	    /// 指定日のGVGスケジュールの情報を返します。
	    /// </summary>
	    /// <param name="success">正常に処理が完了した際にコールバックされてGVGスケジュール情報を返します。</param>
	    public IEnumerator GetGvgTodaySchedule (System.Action<GetGvgTodayScheduleResponse> success)
	    {
	        // Forwards only success. The three shared handlers are null.
	        return GetGvgTodaySchedule(success, null, null, null);
	    }

	    /// <summary>
	    /// 指定日のGVGスケジュールの情報を返します。
	    /// </summary>
	    /// <param name="success">正常に処理が完了した際にコールバックされてGVGスケジュール情報を返します。</param>
	    /// ここから、通信APIと共通のコールバックを指定する。
	    /// <param name="error">通信エラー時のエラーハンドラ。</param>
	    /// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
	    /// <param name="reportProgress">Report progress.</param>
		public IEnumerator GetGvgTodaySchedule (System.Action<GetGvgTodayScheduleResponse> success,
	                                            RpcoderErrorHandler error,
	                                            System.Action throwIfCancelRequested,
	                                            System.Action<float> reportProgress)
	    {
	        // Returns no schedule when HandleError returns true.
	        if (HandleError(error) == false)
	        {
	            // Two items are needed: an int code and a GvgTodayScheduleListContainer list.
	            ArrayList arguments = GetDummySuccess("GetGvgTodaySchedule");

	            // Schedule takes index 1 as stored, with no copy.
	            success(new GetGvgTodayScheduleResponse
	            {
	                Rescode = (int)arguments[0],
	                Schedule = (System.Collections.Generic.List<LitJson.CalreTo.GvgTodayScheduleListContainer>)arguments[1]
	            });
	        }

	        // Single yield on both paths.
	        yield return null;
	    }

	    #endregion

	    #region SetGvgDeck

	    /// <summary>
	    /// GVGデッキ設定
	    /// GVGで使用するデッキを設定する。
	    /// </summary>
	    /// <param name="deckId">Deck id.</param>
	    /// <param name="success">正常に処理が完了した際にコールバックされます。</param>
	    public IEnumerator SetGvgDeck (int deckId, System.Action<SetGvgDeckResponse> success)
	    {
	        // deckId and success are forwarded, and the rest are null.
	        return SetGvgDeck(deckId, success, null, null, null);
	    }

	    /// <summary>
	    /// GVGデッキ設定
	    /// GVGで使用するデッキを設定する。
	    /// </summary>
	    /// <param name="deckId">Deck id.</param>
	    /// <param name="success">正常に処理が完了した際にコールバックされます。</param>
	    /// ここから、通信APIと共通のコールバックを指定する。
	    /// <param name="error">通信エラー時のエラーハンドラ。</param>
	    /// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
	    /// <param name="reportProgress">Report progress.</param>
	    public IEnumerator SetGvgDeck (int deckId,
	                                   System.Action<SetGvgDeckResponse> success,
	                                   RpcoderErrorHandler error,
	                                   System.Action throwIfCancelRequested,
	                                   System.Action<float> reportProgress)
	    {
	        // The empty acknowledgement is built only when HandleError returns false.
	        if (HandleError(error) == false)
	        {
	            // Only index 0 is read, so a one-item list is enough and any further items are
	            // ignored.
	            ArrayList arguments = GetDummySuccess("SetGvgDeck");

	            // A result code is the only content of this response. It must be a boxed int.
	            success(new SetGvgDeckResponse
	            {
	                Rescode = (int)arguments[0]
	            });
	        }

	        // Ends the enumerator.
	        yield return null;
	    }

	    #endregion

	    #region SetGvgMessage

	    /// <summary>
	    /// GVG氏族メッセージの設定をする。
	    /// </summary>
	    /// <param name="gvgMessage">氏族メッセージ</param>
	    /// <param name="success">正常に処理が完了した際にコールバックされます。</param>
	    public IEnumerator SetGvgMessage (string gvgMessage, System.Action<SetGvgMessageResponse> success)
	    {
	        // gvgMessage and success go on to the full overload, and the three handlers are null.
	        return SetGvgMessage(gvgMessage, success, null, null, null);
	    }

	    /// <summary>
	    /// GVG氏族メッセージの設定をする。
	    /// </summary>
	    /// <param name="gvgMessage">氏族メッセージ</param>
	    /// <param name="success">正常に処理が完了した際にコールバックされます。</param>
	    /// ここから、通信APIと共通のコールバックを指定する。
	    /// <param name="error">通信エラー時のエラーハンドラ。</param>
	    /// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
	    /// <param name="reportProgress">Report progress.</param>
	    public IEnumerator SetGvgMessage (string gvgMessage,
	                                      System.Action<SetGvgMessageResponse> success,
	                                      RpcoderErrorHandler error,
	                                      System.Action throwIfCancelRequested,
	                                      System.Action<float> reportProgress)
	    {
	        // Skips the acknowledgement when HandleError returns true.
	        if (HandleError(error) == false)
	        {
	            // Only index 0 of the "SetGvgMessage" entry is used.
	            ArrayList arguments = GetDummySuccess("SetGvgMessage");

	            // The stored code is unboxed as an int. For example, a stored 0 gives Rescode 0.
	            success(new SetGvgMessageResponse
	            {
	                Rescode = (int)arguments[0]
	            });
	        }

	        // One yield after the optional callback.
	        yield return null;
	    }

	    #endregion

	    #region GetWorldCity

	    /// <summary>
	    /// 都市詳細の情報を取得する
	    /// </summary>
	    /// <param name="success">正常に処理が完了した際にコールバックされて、都市詳細データを返します。</param>
	    public IEnumerator GetWorldCity (System.Action<GetWorldCityResponse> success)
	    {
	        // Forwards success with three null handlers.
	        return GetWorldCity(success, null, null, null);
	    }

	    /// <summary>
	    /// 都市詳細の情報を取得する
	    /// </summary>
	    /// <param name="success">正常に処理が完了した際にコールバックされて、都市詳細データを返します。</param>
	    /// ここから、通信APIと共通のコールバックを指定する。
	    /// <param name="error">通信エラー時のエラーハンドラ。</param>
	    /// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
	    /// <param name="reportProgress">Report progress.</param>
	    public IEnumerator GetWorldCity (System.Action<GetWorldCityResponse> success,
	                                     RpcoderErrorHandler error,
	                                     System.Action throwIfCancelRequested,
	                                     System.Action<float> reportProgress)
	    {
	        // HandleError gates this call like the others.
	        if (HandleError(error) == false)
	        {
	            // Unlike most entries in this file, index 0 here is the city list itself, not a
	            // result code.
	            ArrayList arguments = GetDummySuccess("GetWorldCity");

	            // No Rescode is assigned, so only WorldCityList carries data. A stored int at
	            // index 0 would throw InvalidCastException against the list cast.
	            success(new GetWorldCityResponse
	            {
	                WorldCityList = (System.Collections.Generic.List<LitJson.CalreTo.WorldCityContainer>)arguments[0]
	            });
	        }

	        // Finishes after one element.
	        yield return null;
	    }

	    #endregion

	    #region GetWorldArea

	    /// <summary>
	    /// 都市のエリア情報を取得する
	    /// </summary>
	    /// <param name="worldCityId">アクセス都市ID</param>
	    /// <param name="success">正常に処理が完了した際にコールバックされて、都市のエリア情報を返します。</param>
	    public IEnumerator GetWorldArea (int worldCityId, System.Action<GetWorldAreaResponse> success)
	    {
	        // worldCityId and success are forwarded, with null for the other handlers.
	        return GetWorldArea(worldCityId,success, null, null, null);
	    }

	    /// <summary>
	    /// 都市のエリア情報を取得する
	    /// </summary>
	    /// <param name="worldCityId">アクセス都市ID</param>
	    /// <param name="success">正常に処理が完了した際にコールバックされて、都市のエリア情報を返します。</param>
	    /// ここから、通信APIと共通のコールバックを指定する。
	    /// <param name="error">通信エラー時のエラーハンドラ。</param>
	    /// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
	    /// <param name="reportProgress">Report progress.</param>
	    public IEnumerator GetWorldArea (int worldCityId,
	                                     System.Action<GetWorldAreaResponse> success,
	                                     RpcoderErrorHandler error,
	                                     System.Action throwIfCancelRequested,
	                                     System.Action<float> reportProgress)
	    {
	        // The area list is delivered only when HandleError returns false.
	        if (HandleError(error) == false)
	        {
	            // Index 0 holds the area list and there is no result code at the front.
	            ArrayList arguments = GetDummySuccess("GetWorldArea");

	            // A null at index 0 gives a null WorldAreaList, while an object of any other list
	            // type throws InvalidCastException.
	            success(new GetWorldAreaResponse
	            {
	                WorldAreaList = (System.Collections.Generic.List<LitJson.CalreTo.WorldAreaContainer>)arguments[0]
	            });
	        }

	        // Ends after the single null.
	        yield return null;
	    }

	    #endregion

	    #region GetWorldQuest

	    /// <summary>
	    /// WOLRD MAP エリア情報取得
	    /// </summary>
	    /// <param name="worldAreaId">エリアID</param>
	    /// <param name="success">正常に処理が完了した際にコールバックされて、WORLD MAPの情報を返します。</param>
	    public IEnumerator GetWorldQuest (int worldAreaId, System.Action<GetWorldQuestResponse> success)
	    {
	        // worldAreaId and success are passed on, and the rest are null.
	        return GetWorldQuest(worldAreaId, success, null, null, null);
	    }

	    /// <summary>
	    /// WOLRD MAP エリア情報取得
	    /// </summary>
	    /// <param name="worldAreaId">エリアID</param>
	    /// <param name="success">正常に処理が完了した際にコールバックされて、WORLD MAPの情報を返します。</param>
	    /// ここから、通信APIと共通のコールバックを指定する。
	    /// <param name="error">通信エラー時のエラーハンドラ。</param>
	    /// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
	    /// <param name="reportProgress">Report progress.</param>
	    public IEnumerator GetWorldQuest (int worldAreaId,
	                                      System.Action<GetWorldQuestResponse> success,
	                                      RpcoderErrorHandler error,
	                                      System.Action throwIfCancelRequested,
	                                      System.Action<float> reportProgress)
	    {
	        // No quest lists are produced when HandleError returns true.
	        if (HandleError(error) == false)
	        {
	            // Two lists are expected with no result code: normal at index 0 and hard at index
	            // 1.
	            ArrayList arguments = GetDummySuccess("GetWorldQuest");

	            // Both indexes share the element type QuestDataContainer, so stored lists in the
	            // wrong order pass the casts and show up as swapped difficulty lists.
	            success(new GetWorldQuestResponse
	            {
	                QuestListNormal = (System.Collections.Generic.List<LitJson.CalreTo.QuestDataContainer>)arguments[0],
                    QuestListHard = (System.Collections.Generic.List<LitJson.CalreTo.QuestDataContainer>)arguments[1]
	            });
	        }

	        // Yields once and ends.
	        yield return null;
	    }

        #endregion

        #region GetDailyQuestTop

        /// <summary>
        /// デイリーイベント-クエストTOPを取得
        /// </summary>
        /// <param name="success">正常に処理が完了した際にコールバックされて、デイリークエストTOP情報を返します。</param>
        public IEnumerator GetDailyQuestTop(System.Action<GetDailyQuestTopResponse> success)
        {
            // Forwards only success. Error, cancel and progress are null.
            return GetDailyQuestTop(success, null, null, null);
        }

        /// <summary>
        /// デイリーイベント-クエストTOPを取得
        /// </summary>
        /// <param name="success">正常に処理が完了した際にコールバックされて、デイリークエストTOP情報を返します。</param>
        /// ここから、通信APIと共通のコールバックを指定する。
        /// <param name="error">通信エラー時のエラーハンドラ。</param>
        /// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
        /// <param name="reportProgress">Report progress.</param>
        public IEnumerator GetDailyQuestTop(System.Action<GetDailyQuestTopResponse> success,
                                        RpcoderErrorHandler error,
                                        System.Action throwIfCancelRequested,
                                        System.Action<float> reportProgress)
        {
            // The quest list is returned only when HandleError returns false.
            if (HandleError(error) == false)
            {
                // Index 0 is the quest list itself and no code precedes it.
                ArrayList arguments = GetDummySuccess("GetDailyQuestTop");

                // QuestList receives the stored EventQuestContainer list as is, which may be null.
                success(new GetDailyQuestTopResponse
                {
                    QuestList = (System.Collections.Generic.List<LitJson.CalreTo.EventQuestContainer>)arguments[0]
                });
            }

            // One step on both paths.
            yield return null;
        }

	    #endregion

        #region GetStoryEventTop

        /// <summary>
        /// ストーリーイベント-TOP情報取得
        /// </summary>
        /// <param name="questlistEventId">ストーリーイベントID</param>
        /// <param name="success">正常に処理が完了した際にコールバックされて、ストーリーイベントTOP情報を返します。</param>
        public IEnumerator GetStoryEventTop(int questlistEventId, System.Action<GetStoryEventTopResponse> success)
        {
            // questlistEventId and success are forwarded, and the three handlers are null.
            return GetStoryEventTop(questlistEventId, success, null, null, null);
        }

        /// <summary>
        /// ストーリーイベント-TOP情報取得
        /// </summary>
        /// <param name="questlistEventId">ストーリーイベントID</param>
        /// <param name="success">正常に処理が完了した際にコールバックされて、ストーリーイベントTOP情報を返します。</param>
        /// ここから、通信APIと共通のコールバックを指定する。
        /// <param name="error">通信エラー時のエラーハンドラ。</param>
        /// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
        /// <param name="reportProgress">Report progress.</param>
        public IEnumerator GetStoryEventTop(int questlistEventId, System.Action<GetStoryEventTopResponse> success,
                                        RpcoderErrorHandler error,
                                        System.Action throwIfCancelRequested,
                                        System.Action<float> reportProgress)
        {
            // HandleError chooses between the error path and this canned top-page data.
            if (HandleError(error) == false)
            {
                // The "GetStoryEventTop" entry needs 14 items, indexes 0 through 13.
                ArrayList arguments = GetDummySuccess("GetStoryEventTop");

                // Indexes 0 to 5 and 11 to 12 are ints. Indexes 6 and 7 are both
                // StoryEventPointRewardContainer lists, so their order is not checked by the
                // casts. Text1 and Text2 are strings at 8 and 9, DecoUrl must be exactly
                // List<string> at 10, and the StoryEventInfoContainer list comes last at 13.
                success(new GetStoryEventTopResponse
                {
                    Rescode = (int)arguments[0],
                    CurrentPoint = (int)arguments[1],
                    GetPoint = (int)arguments[2],
                    GetPointBoostDouble = (int)arguments[3],
                    GetPointBoostTriple = (int)arguments[4],
                    GetPointSpUnit = (int)arguments[5],
                    GetRewardList = (System.Collections.Generic.List<LitJson.CalreTo.StoryEventPointRewardContainer>)arguments[6],
                    NextReward = (System.Collections.Generic.List<LitJson.CalreTo.StoryEventPointRewardContainer>)arguments[7],
                    Text1 = (string)arguments[8],
                    Text2 = (string)arguments[9],
                    DecoUrl = (System.Collections.Generic.List<string>)arguments[10],
                    GachaId = (int)arguments[11],
                    GachaType = (int)arguments[12],
                    StoryEventInfo = (System.Collections.Generic.List<LitJson.CalreTo.StoryEventInfoContainer>)arguments[13]
                });
            }

            // Exceptions from any of the 14 casts leave through the first MoveNext, before this
            // yield.
            yield return null;
        }

        #endregion

	    #region GetRaidTop

	    /// <summary>
	    /// レイドTOP情報取得
	    /// </summary>
	    /// <param name="isReload">isReload:リロードフラグ</param>
	    /// <param name="success">正常に処理が完了した際にコールバックされて、レイドTOP情報を返します。</param>
	    public IEnumerator GetRaidTop (int isReload, System.Action<GetRaidTopResponse> success)
	    {
	        // isReload and success are forwarded, with null for the other three handlers.
	        return GetRaidTop(isReload, success, null, null, null);
	    }

	    /// <summary>
	    /// レイドTOP情報取得
	    /// </summary>
	    /// <param name="isReload">isReload:リロードフラグ</param>
	    /// <param name="success">正常に処理が完了した際にコールバックされて、レイドTOP情報を返します。</param>
	    /// ここから、通信APIと共通のコールバックを指定する。
	    /// <param name="error">通信エラー時のエラーハンドラ。</param>
	    /// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
	    /// <param name="reportProgress">Report progress.</param>
	    public IEnumerator GetRaidTop (int isReload,
	                                   System.Action<GetRaidTopResponse> success,
	                                   RpcoderErrorHandler error,
	                                   System.Action throwIfCancelRequested,
	                                   System.Action<float> reportProgress)
	    {
	        // The raid data is built only when HandleError returns false.
	        if (HandleError(error) == false)
	        {
	            // This entry needs 15 items, indexes 0 through 14.
	            ArrayList arguments = GetDummySuccess("GetRaidTop");

	            // GetReward and NextReward (indexes 4 and 5) are both PresentContainer lists, so
	            // the casts cannot catch a swap between them. Indexes 6 to 10 are five consecutive
	            // ints (costs, times and the help flag), so an entry shifted by one position among
	            // them still unboxes without error. The last three items, TotalRank, MaxRank and
	            // ClanRank, are ints at 12 to 14.
	            success(new GetRaidTopResponse
	            {
	                Rescode = (int)arguments[0],
	                KillCount = (int)arguments[1],
	                BossList = (System.Collections.Generic.List<LitJson.CalreTo.RaidBossContainer>)arguments[2],
	                UserBase = (System.Collections.Generic.List<LitJson.CalreTo.UserBaseContainer>)arguments[3],
	                GetReward = (System.Collections.Generic.List<LitJson.CalreTo.PresentContainer>)arguments[4],
	                NextReward = (System.Collections.Generic.List<LitJson.CalreTo.PresentContainer>)arguments[5],
	                QuestCost = (int)arguments[6],
	                QuestCostSp = (int)arguments[7],
	                QuestTime = (int)arguments[8],
	                QuestTimeSp = (int)arguments[9],
	                EnableHelp = (int)arguments[10],
	                RaidInfo = (System.Collections.Generic.List<LitJson.CalreTo.RaidInfoContainer>)arguments[11],
	                TotalRank = (int)arguments[12],
	                MaxRank = (int)arguments[13],
	                ClanRank = (int)arguments[14]
	            });
	        }

	        // One null element, then the enumerator ends.
	        yield return null;
	    }

	    #endregion

	    #region GetRaidPrologue

	    /// <summary>
	    /// レイド(序章)TOP情報取得
	    /// </summary>
	    /// <param name="success">正常に処理が完了した際にコールバックされて、レイド(序章)TOP情報を返します。</param>
	    public IEnumerator GetRaidPrologue (System.Action<GetRaidPrologueResponse> success)
	    {
	        // Forwards success with three null handlers.
	        return GetRaidPrologue(success, null, null, null);
	    }

	    /// <summary>
	    /// レイド(序章)TOP情報取得
	    /// </summary>
	    /// <param name="success">正常に処理が完了した際にコールバックされて、レイド(序章)TOP情報を返します。</param>
	    /// ここから、通信APIと共通のコールバックを指定する。
	    /// <param name="error">通信エラー時のエラーハンドラ。</param>
	    /// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
	    /// <param name="reportProgress">Report progress.</param>
	    public IEnumerator GetRaidPrologue (System.Action<GetRaidPrologueResponse> success,
	                                        RpcoderErrorHandler error,
	                                        System.Action throwIfCancelRequested,
	                                        System.Action<float> reportProgress)
	    {
	        // Skips the prologue data when HandleError returns true.
	        if (HandleError(error) == false)
	        {
	            // Three items: an int code, a RaidInfoContainer list and an EventQuestContainer
	            // list.
	            ArrayList arguments = GetDummySuccess("GetRaidPrologue");

	            // The two lists have different element types, so a swap at indexes 1 and 2 throws
	            // InvalidCastException instead of passing silently.
	            success(new GetRaidPrologueResponse
	            {
	                Rescode = (int)arguments[0],
	                RaidInfo = (System.Collections.Generic.List<LitJson.CalreTo.RaidInfoContainer>)arguments[1],
	                QuestList = (System.Collections.Generic.List<LitJson.CalreTo.EventQuestContainer>)arguments[2]
	            });
	        }

	        // Ends after one yield.
	        yield return null;
	    }

        #endregion

        #region StartRaidQuest

        /// <summary>
        /// クエスト開始
        /// クエストを開始する。
        /// </summary>
        /// <param name="raidId">レイドID</param>
        /// <param name="ownerUserId">ボスのオーナー</param>
        /// <param name="bossSeqId">ボスの順番</param>
        /// <param name="deck">使用デッキ</param>
        /// <param name="supportId">サポートUserCardId</param>
        /// <param name="boostMode">使用BoostMode</param>
        /// <param name="success">コールバック関数</param>
        public IEnumerator StartRaidQuest(int raidId,
                                          long ownerUserId,
                                          int bossSeqId,
                                          int deck,
                                          string supportId,
                                          int boostMode,
                                          System.Action<StartRaidQuestResponse> success)
        {
            // Forwards the six raid inputs and success. Error, cancel and progress become null.
            return StartRaidQuest(raidId, ownerUserId, bossSeqId, deck, supportId, boostMode, success, null, null, null);
        }

        /// <summary>
        /// クエスト開始
        /// クエストを開始する。
        /// </summary>
        /// <param name="raidId">レイドID</param>
        /// <param name="ownerUserId">ボスの所有者</param>
        /// <param name="bossSeqId">ボスの順番</param>
        /// <param name="deck">使用デッキ</param>
        /// <param name="supportId">サポートUserCardId</param>
        /// <param name="boostMode">使用BoostMode</param>
        /// <param name="success">コールバック関数</param>
        /// ここから、通信APIと共通のコールバックを指定する。
        /// <param name="error">通信エラー時のエラーハンドラ。</param>
        /// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
        /// <param name="reportProgress">Report progress.</param>
        public IEnumerator StartRaidQuest(int raidId,
                                          long ownerUserId,
                                          int bossSeqId,
                                          int deck,
                                          string supportId,
                                          int boostMode,
                                          System.Action<StartRaidQuestResponse> success,
                                          RpcoderErrorHandler error,
                                          System.Action throwIfCancelRequested,
                                          System.Action<float> reportProgress)
        {
            // Battle data is produced only when HandleError returns false.
            if (HandleError(error) == false)
            {
                // The "StartRaidQuest" entry must hold 23 items, indexes 0 through 22.
                ArrayList arguments = GetDummySuccess("StartRaidQuest");

                // The layout matches StartGvgQuest only through index 5. Here QuestDeckList
                // (List<long>) sits at 6, and there is no clan member card list or enemy clan
                // equipment. The reward counts GetExp through GetTicket are six consecutive ints
                // at 10 to 15, Damage is an int at 21 and CollaborationType is last at 22. Every
                // scalar here is an int, with no longs.
                success(new StartRaidQuestResponse
                {
                    Rescode = (int)arguments[0],
                    RaidRescode = (int)arguments[1],
                    Quest = (System.Collections.Generic.List<LitJson.CalreTo.DbResQuest>)arguments[2],
                    MapXml = (string)arguments[3],
                    FormationXml = (string)arguments[4],
                    QuestCardList = (System.Collections.Generic.List<LitJson.CalreTo.UserBattleCardContainer>)arguments[5],
                    QuestDeckList = (System.Collections.Generic.List<long>)arguments[6],
                    ClanEquipList = (System.Collections.Generic.List<LitJson.CalreTo.ClanEquipBattleContainer>)arguments[7],
                    QuestEnemyList = (System.Collections.Generic.List<LitJson.CalreTo.EnemyContainer>)arguments[8],
                    QuestBossList = (System.Collections.Generic.List<LitJson.CalreTo.BossContainer>)arguments[9],
                    GetExp = (int)arguments[10],
                    GetMoney = (int)arguments[11],
                    GetOrb = (int)arguments[12],
                    GetAp = (int)arguments[13],
                    GetJuel = (int)arguments[14],
                    GetTicket = (int)arguments[15],
                    QuestItemList = (System.Collections.Generic.List<LitJson.CalreTo.UserItemContainer>)arguments[16],
                    QuestBadgeList = (System.Collections.Generic.List<LitJson.CalreTo.UserBadgeContainer>)arguments[17],
                    QuestGetCardList = (System.Collections.Generic.List<LitJson.CalreTo.MasterCardContainer>)arguments[18],
                    UserBase = (System.Collections.Generic.List<LitJson.CalreTo.UserBaseContainer>)arguments[19],
                    QuestCardBoost = (System.Collections.Generic.List<LitJson.CalreTo.UserCardBoostContainer>)arguments[20],
                    Damage = (int)arguments[21],
                    CollaborationType = (int)arguments[22]
                });
            }

            // Reached after success returns, on both paths.
            yield return null;
        }

        #endregion

        #region ClearRaidQuest

        /// <summary>
        /// レイドクエスト終了・クリア
        /// クエストをクリアする。
        /// </summary>
        /// <param name="clearTime">クリア時間。</param>
        /// <param name="numKilledGoblin">倒したゴブリン数</param>
        /// <param name="numKilledSkeleton">倒したスケルトン数</param>
        /// <param name="numKilledArmor">倒したアーマー数</param>
        /// <param name="numKilledByKill">一撃必殺で倒した数</param>
        /// <param name="numSkillChainMax">最大スキルチェイン数</param>
        /// <param name="damage">与えたダメージ量</param>
        /// <param name="success">コールバック関数</param>
        public IEnumerator ClearRaidQuest(int clearTime,
                                          int numKilledGoblin,
                                          int numKilledSkeleton,
                                          int numKilledArmor,
                                          int numKilledByKill,
                                          int numSkillChainMax,
                                          int damage,
                                          System.Action<ClearRaidQuestResponse> success)
        {
            // Passes the seven result values and success on, with null for the three shared
            // handlers.
            return ClearRaidQuest(clearTime, numKilledGoblin, numKilledSkeleton,
                                 numKilledArmor, numKilledByKill, numSkillChainMax, damage,
                                 success, null, null, null);
        }

        /// <summary>
        /// レイドクエスト終了・クリア
        /// クエストをクリアする。
        /// </summary>
        /// <param name="clearTime">クリア時間。</param>
        /// <param name="numKilledGoblin">倒したゴブリン数</param>
        /// <param name="numKilledSkeleton">倒したスケルトン数</param>
        /// <param name="numKilledArmor">倒したアーマー数</param>
        /// <param name="numKilledByKill">一撃必殺で倒した数</param>
        /// <param name="numSkillChainMax">最大スキルチェイン数</param>
        /// <param name="damage">与えたダメージ量</param>
        /// <param name="success">コールバック関数</param>
        /// ここから、通信APIと共通のコールバックを指定する。
        /// <param name="error">通信エラー時のエラーハンドラ。</param>
        /// <param name="throwIfCancelRequested">Throw if cancel requested.</param>
        /// <param name="reportProgress">Report progress.</param>
        public IEnumerator ClearRaidQuest(int clearTime,
                                          int numKilledGoblin,
                                          int numKilledSkeleton,
                                          int numKilledArmor,
                                          int numKilledByKill,
                                          int numSkillChainMax,
                                          int damage,
                                          System.Action<ClearRaidQuestResponse> success,
                                          RpcoderErrorHandler error,
                                          System.Action throwIfCancelRequested,
                                          System.Action<float> reportProgress)
        {
            // The level-up and reward data are built only when HandleError returns false.
            if (HandleError(error) == false)
            {
                // The "ClearRaidQuest" entry needs 12 items, indexes 0 through 11.
                ArrayList arguments = GetDummySuccess("ClearRaidQuest");

                // Novel at index 7 is unboxed with (bool), so a stored 1 or "true" throws
                // InvalidCastException and only a boxed true or false works. NovelId is a string
                // at 8. LvUpDeckList must be exactly List<long>. TimebonusMoney and TimebonusOrb
                // are ints at 5 and 6, and the three trailing lists hold user base, card and deck
                // data.
                success(new ClearRaidQuestResponse
                {
                    Rescode = (int)arguments[0],
                    RaidRescode = (int)arguments[1],
                    LvUpUser = (System.Collections.Generic.List<LitJson.CalreTo.QuestLvUpUserContainer>)arguments[2],
                    LvUpCardList = (System.Collections.Generic.List<LitJson.CalreTo.QuestLvUpCardContainer>)arguments[3],
                    LvUpDeckList = (System.Collections.Generic.List<long>)arguments[4],
                    TimebonusMoney = (int)arguments[5],
                    TimebonusOrb = (int)arguments[6],
                    Novel = (bool)arguments[7],
                    NovelId = (string)arguments[8],
                    UserBase = (System.Collections.Generic.List<LitJson.CalreTo.UserBaseContainer>)arguments[9],
                    UserCardList = (System.Collections.Generic.List<LitJson.CalreTo.UserDetailCardContainer>)arguments[10],
                    UserDeckList = (System.Collections.Generic.List<LitJson.CalreTo.UserDeckContainer>)arguments[11]
                });
            }

            // The enumerator ends after this single null, closing the last call in this part of
            // the class.
            yield return null;
        }

        #endregion
    }
}
