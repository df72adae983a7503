/*
 * Gives clan, Gvg, world, daily-quest, story-event, raid, TP-rest and Musou requests on Connecter
 * shorter overloads that take only each request's own arguments and a success callback. Each
 * overload passes its arguments, in the same order, to the same-named overload that has three
 * further trailing parameters, and supplies null for all three. It returns that call's IEnumerator
 * unchanged. None of these methods keeps state, checks its arguments or yields by itself, so they
 * can be called in any order. What happens to the request and to the callback is decided by the
 * longer overloads alone.
 */
using CalreTo.SummonRoad;
using Ionic.Zip;
using MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace CalreTo.SummonRoad
{
    public  partial  class  Connecter  :
         ConnecterInterface  ,
         IResponseRaiser
    {
        /// <summary>
        /// The target user id and force flag go through in that order. Since the three extra
        /// arguments are the literal null, the matching parameters of the longer overload must be
        /// reference or nullable types. Overload resolution picks that signature by argument count,
        /// so adding another overload with the same leading types could make these calls ambiguous.
        /// </summary>
        public      System.Collections.        IEnumerator        RemoveClanMember       (                                                                                                      System.String                  @targetUserId                      ,                                                                         System.Int32                   @forceFlag                      ,                                            System.Action<CalreTo.SummonRoad.RemoveClanMemberResponse>                   @success                        )
        {
            // There is no yield here, so the longer RemoveClanMember runs as soon as this method
            // is called. Only work placed inside the returned enumerator waits until the caller
            // iterates it. A null success callback is forwarded as is, because this method does no
            // check of its own.
            return this.RemoveClanMember(@targetUserId, @forceFlag, @success, null, null, null);
        }

        /// <summary>
        /// clanId and addCp are forwarded unchanged. A zero or negative addCp passes through,
        /// because no range is enforced at this level.
        /// </summary>
        public      System.Collections.        IEnumerator        UpdateClanCp       (                                                                                                      System.String                  @clanId                      ,                                                                         System.Int32                   @addCp                      ,                                            System.Action<CalreTo.SummonRoad.UpdateClanCpResponse>                   @success                        )
        {
            return this.UpdateClanCp(@clanId, @addCp, @success, null, null, null);
        }

        /// <summary>
        /// addWin and addLose are both Int32, so a call site that swaps them still compiles and
        /// sends each count to the other parameter. For example, UpdateClanWinlose(id, 3, 1, cb)
        /// forwards 3 as addWin and 1 as addLose.
        /// </summary>
        public      System.Collections.        IEnumerator        UpdateClanWinlose       (                                                                                                      System.String                  @clanId                      ,                                                                         System.Int32                   @addWin                      ,                                                                         System.Int32                   @addLose                      ,                                            System.Action<CalreTo.SummonRoad.UpdateClanWinloseResponse>                   @success                        )
        {
            return this.UpdateClanWinlose(@clanId, @addWin, @addLose, @success, null, null, null);
        }

        /// <summary>
        /// prevRank is passed through without any bounds check, so zero and negative values reach
        /// the longer overload as given.
        /// </summary>
        public      System.Collections.        IEnumerator        UpdateClanPrevRank       (                                                                                                      System.String                  @clanId                      ,                                                                         System.Int32                   @prevRank                      ,                                            System.Action<CalreTo.SummonRoad.UpdateClanPrevRankResponse>                   @success                        )
        {
            return this.UpdateClanPrevRank(@clanId, @prevRank, @success, null, null, null);
        }

        /// <summary>
        /// With no request arguments, the forwarded call is just the success callback followed by
        /// three nulls. The same shape is used by every other parameterless request in this class.
        /// </summary>
        public      System.Collections.        IEnumerator        GetGvgTopPre       (                                            System.Action<CalreTo.SummonRoad.GetGvgTopPreResponse>                   @success                        )
        {
            return this.GetGvgTopPre(@success, null, null, null);
        }

        /// <summary>
        /// forceUpdate is an Int32 rather than a bool. Any value, not only 0 or 1, is handed on
        /// unchanged.
        /// </summary>
        public      System.Collections.        IEnumerator        GetGvgTopEx       (                                                                                                      System.Int32                   @forceUpdate                      ,                                            System.Action<CalreTo.SummonRoad.GetGvgTopExResponse>                   @success                        )
        {
            return this.GetGvgTopEx(@forceUpdate, @success, null, null, null);
        }

        /// <summary>
        /// Three of the six request arguments (action, deck and boostMode) are Int32, so
        /// misordering them at a call site is not caught by the compiler. elementId is the only
        /// Int64, and supportId the only string, and both keep their positions between action and
        /// boostMode.
        /// </summary>
        public      System.Collections.        IEnumerator        StartGvgQuest       (                                                                                                      System.Int32                   @action                      ,                                                                         System.Int64                   @elementId                      ,                                                                         System.Int32                   @deck                      ,                                                                         System.String                  @supportId                      ,                                                                         System.Int32                   @boostMode                      ,                                            System.Action<CalreTo.SummonRoad.StartGvgQuestResponse>                   @success                        )
        {
            // The argument order here must match the longer StartGvgQuest exactly. All three nulls
            // come after success, never between the request arguments.
            return this.StartGvgQuest(@action, @elementId, @deck, @supportId, @boostMode, @success, null, null, null);
        }

        /// <summary>
        /// The seven request arguments are all Int32, and they are forwarded by position only.
        /// ClearGvgQuest(90, 5, 2, 1, 0, 4, 1200, cb) sends 90 as clearTime and 1200 as hpTotal.
        /// Any reordering of the parameter list must be mirrored in the forwarding call below.
        /// </summary>
        public      System.Collections.        IEnumerator        ClearGvgQuest       (                                                                                                      System.Int32                   @clearTime                      ,                                                                         System.Int32                   @numKilledGoblin                      ,                                                                         System.Int32                   @numKilledSkeleton                      ,                                                                         System.Int32                   @numKilledArmor                      ,                                                                         System.Int32                   @numKilledByKill                      ,                                                                         System.Int32                   @numSkillChainMax                      ,                                                                         System.Int32                   @hpTotal                      ,                                            System.Action<CalreTo.SummonRoad.ClearGvgQuestResponse>                   @success                        )
        {
            // The same seven values go on in the order they were received, followed by success and
            // the three nulls.
            return this.ClearGvgQuest(@clearTime, @numKilledGoblin, @numKilledSkeleton, @numKilledArmor, @numKilledByKill, @numSkillChainMax, @hpTotal, @success, null, null, null);
        }

        public      System.Collections.        IEnumerator        CheerForGvg       (                                            System.Action<CalreTo.SummonRoad.CheerForGvgResponse>                   @success                        )
        {
            return this.CheerForGvg(@success, null, null, null);
        }

        /// <summary>
        /// count is not validated, so zero or negative values reach the longer CheerForGvgMulti as
        /// given.
        /// </summary>
        public      System.Collections.        IEnumerator        CheerForGvgMulti       (                                                                                                      System.Int32                   @count                      ,                                            System.Action<CalreTo.SummonRoad.CheerForGvgMultiResponse>                   @success                        )
        {
            return this.CheerForGvgMulti(@count, @success, null, null, null);
        }

        /// <summary>
        /// Like the other parameterless requests, only the success callback is meaningful to the
        /// caller here.
        /// </summary>
        public      System.Collections.        IEnumerator        GetGvgQuestSupporterList       (                                                 System.Action<CalreTo.SummonRoad.GetGvgQuestSupporterListResponse>                   @success                        )
        {
            return this.GetGvgQuestSupporterList(@success, null, null, null);
        }

        /// <summary>
        /// chatId is an Int64 and is passed through unchanged, with no narrowing.
        /// </summary>
        public      System.Collections.        IEnumerator        AnswerForGvgSupport       (                                                                                                      System.Int64                   @chatId                      ,                                            System.Action<CalreTo.SummonRoad.AnswerForGvgSupportResponse>                   @success                        )
        {
            return this.AnswerForGvgSupport(@chatId, @success, null, null, null);
        }

        /// <summary>
        /// lastCheckDate is forwarded as a raw string without parsing or format checks. A null or
        /// empty value passes straight through.
        /// </summary>
        public      System.Collections.        IEnumerator        GetGvgSupportAnswer       (                                                                                                      System.Int64                   @chatId                      ,                                                                         System.String                  @lastCheckDate                      ,                                            System.Action<CalreTo.SummonRoad.GetGvgSupportAnswerResponse>                   @success                        )
        {
            return this.GetGvgSupportAnswer(@chatId, @lastCheckDate, @success, null, null, null);
        }

        public      System.Collections.        IEnumerator        GetGvgTodaySchedule       (                                             System.Action<CalreTo.SummonRoad.GetGvgTodayScheduleResponse>                   @success                        )
        {
            return this.GetGvgTodaySchedule(@success, null, null, null);
        }

        /// <summary>
        /// deckId is forwarded as is. Whether it names an existing deck is not checked at this
        /// level.
        /// </summary>
        public      System.Collections.        IEnumerator        SetGvgDeck       (                                                                                                      System.Int32                   @deckId                      ,                                            System.Action<CalreTo.SummonRoad.SetGvgDeckResponse>                   @success                        )
        {
            return this.SetGvgDeck(@deckId, @success, null, null, null);
        }

        /// <summary>
        /// gvgMessage goes through untouched: no trimming, length limit or null check happens here.
        /// </summary>
        public      System.Collections.        IEnumerator        SetGvgMessage       (                                                                                                      System.String                  @gvgMessage                      ,                                            System.Action<CalreTo.SummonRoad.SetGvgMessageResponse>                   @success                        )
        {
            return this.SetGvgMessage(@gvgMessage, @success, null, null, null);
        }

        public      System.Collections.        IEnumerator        GetWorldCity       (                                          System.Action<CalreTo.SummonRoad.GetWorldCityResponse>                   @success                        )
        {
            return this.GetWorldCity(@success, null, null, null);
        }

        /// <summary>
        /// worldCityId selects the city whose areas are requested. It is forwarded without checking
        /// that it came from a prior GetWorldCity result.
        /// </summary>
        public      System.Collections.        IEnumerator        GetWorldArea       (                                                                                                      System.Int32                   @worldCityId                      ,                                            System.Action<CalreTo.SummonRoad.GetWorldAreaResponse>                   @success                        )
        {
            return this.GetWorldArea(@worldCityId, @success, null, null, null);
        }

        /// <summary>
        /// worldAreaId is forwarded in the same way, with no check against a prior GetWorldArea
        /// result.
        /// </summary>
        public      System.Collections.        IEnumerator        GetWorldQuest       (                                                                                                      System.Int32                   @worldAreaId                      ,                                            System.Action<CalreTo.SummonRoad.GetWorldQuestResponse>                   @success                        )
        {
            return this.GetWorldQuest(@worldAreaId, @success, null, null, null);
        }

        public      System.Collections.        IEnumerator        GetDailyQuestTop       (                                             System.Action<CalreTo.SummonRoad.GetDailyQuestTopResponse>                   @success                        )
        {
            return this.GetDailyQuestTop(@success, null, null, null);
        }

        /// <summary>
        /// questlistEventId is passed through unchanged to the longer GetStoryEventTop.
        /// </summary>
        public      System.Collections.        IEnumerator        GetStoryEventTop       (                                                                                                      System.Int32                   @questlistEventId                      ,                                            System.Action<CalreTo.SummonRoad.GetStoryEventTopResponse>                   @success                        )
        {
            return this.GetStoryEventTop(@questlistEventId, @success, null, null, null);
        }

        /// <summary>
        /// isReload is an Int32 flag rather than a bool, and is forwarded with whatever value the
        /// caller supplies.
        /// </summary>
        public      System.Collections.        IEnumerator        GetRaidTop       (                                                                                                      System.Int32                   @isReload                      ,                                            System.Action<CalreTo.SummonRoad.GetRaidTopResponse>                   @success                        )
        {
            return this.GetRaidTop(@isReload, @success, null, null, null);
        }

        public      System.Collections.        IEnumerator        GetRaidPrologue       (                                             System.Action<CalreTo.SummonRoad.GetRaidPrologueResponse>                   @success                        )
        {
            return this.GetRaidPrologue(@success, null, null, null);
        }

        /// <summary>
        /// raidId, ownerUserId and bossSeqId appear here in the same order and with the same types
        /// as in UpdateRaidResult. A caller can therefore pass one identifying triple to both
        /// requests. deck and boostMode are Int32 like raidId and bossSeqId, so their positions
        /// matter.
        /// </summary>
        public      System.Collections.        IEnumerator        StartRaidQuest       (                                                                                                      System.Int32                   @raidId                      ,                                                                         System.Int64                   @ownerUserId                      ,                                                                         System.Int32                   @bossSeqId                      ,                                                                         System.Int32                   @deck                      ,                                                                         System.String                  @supportId                      ,                                                                         System.Int32                   @boostMode                      ,                                            System.Action<CalreTo.SummonRoad.StartRaidQuestResponse>                   @success                        )
        {
            // The six request arguments keep their order, and success and three nulls follow,
            // matching the longer StartRaidQuest signature.
            return this.StartRaidQuest(@raidId, @ownerUserId, @bossSeqId, @deck, @supportId, @boostMode, @success, null, null, null);
        }

        /// <summary>
        /// The signature matches ClearGvgQuest except that the seventh Int32 is damage instead of
        /// hpTotal. Because the types are identical, mixing up the two requests at a call site
        /// still compiles.
        /// </summary>
        public      System.Collections.        IEnumerator        ClearRaidQuest       (                                                                                                      System.Int32                   @clearTime                      ,                                                                         System.Int32                   @numKilledGoblin                      ,                                                                         System.Int32                   @numKilledSkeleton                      ,                                                                         System.Int32                   @numKilledArmor                      ,                                                                         System.Int32                   @numKilledByKill                      ,                                                                         System.Int32                   @numSkillChainMax                      ,                                                                         System.Int32                   @damage                      ,                                            System.Action<CalreTo.SummonRoad.ClearRaidQuestResponse>                   @success                        )
        {
            // Forwarding is purely positional. For example, a damage of 5000 given seventh arrives
            // seventh in the longer ClearRaidQuest.
            return this.ClearRaidQuest(@clearTime, @numKilledGoblin, @numKilledSkeleton, @numKilledArmor, @numKilledByKill, @numSkillChainMax, @damage, @success, null, null, null);
        }

        /// <summary>
        /// isOnlyClan is an Int32 flag, and no restriction to 0 or 1 is applied before forwarding.
        /// </summary>
        public      System.Collections.        IEnumerator        SendHelpForRaid       (                                                                                                      System.Int32                   @isOnlyClan                      ,                                            System.Action<CalreTo.SummonRoad.SendHelpForRaidResponse>                   @success                        )
        {
            return this.SendHelpForRaid(@isOnlyClan, @success, null, null, null);
        }

        /// <summary>
        /// Only the three identifying values of a raid are needed here, with no deck, support or
        /// boost arguments.
        /// </summary>
        public      System.Collections.        IEnumerator        UpdateRaidResult       (                                                                                                      System.Int32                   @raidId                      ,                                                                         System.Int64                   @ownerUserId                      ,                                                                         System.Int32                   @bossSeqId                      ,                                            System.Action<CalreTo.SummonRoad.UpdateRaidResultResponse>                   @success                        )
        {
            return this.UpdateRaidResult(@raidId, @ownerUserId, @bossSeqId, @success, null, null, null);
        }

        /// <summary>
        /// RestTp takes no request arguments, so only the callback and the three nulls are
        /// forwarded.
        /// </summary>
        public      System.Collections.        IEnumerator        RestTp       (                                          System.Action<CalreTo.SummonRoad.RestTpResponse>                   @success                        )
        {
            return this.RestTp(@success, null, null, null);
        }

        public      System.Collections.        IEnumerator        GetMusouTop       (                                             System.Action<CalreTo.SummonRoad.GetMusouTopResponse>                   @success                        )
        {
            return this.GetMusouTop(@success, null, null, null);
        }

        /// <summary>
        /// musouType comes first, and deck, supportId and boostMode follow in the same relative
        /// order as in StartGvgQuest and StartRaidQuest. Keeping that order consistent lets callers
        /// build all three start requests the same way.
        /// </summary>
        public      System.Collections.        IEnumerator        StartMusouQuest       (                                                                                                      System.Int32                   @musouType                      ,                                                                         System.Int32                   @deck                      ,                                                                         System.String                  @supportId                      ,                                                                         System.Int32                   @boostMode                      ,                                            System.Action<CalreTo.SummonRoad.StartMusouQuestResponse>                   @success                        )
        {
            // The four request arguments, the success callback and three nulls are forwarded as
            // one call, and its enumerator is returned unchanged.
            return this.StartMusouQuest(@musouType, @deck, @supportId, @boostMode, @success, null, null, null);
        }
    }
}
