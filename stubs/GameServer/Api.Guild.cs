// Stand-in for the game's server: guilds (make, find, apply, invite, members, settings, emblems, facilities)
// and guild battle (GvG: today's three rounds against the server's own guild, its map, battles and rankings).
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;

namespace GameServer
{
	public partial class Server
	{
		public const int ClanRankNeeded = 10;   // the client's message says rank 10
		public const int ClanMemberMax = 20;   // the client shows "n／20"
		public const int JobMaster = 2, JobSubMaster = 1, JobMember = 0;   // as the client reads job_id (MyPageData.ClanJob)
		public const int GvgApMax = 100;   // a player's guild battle AP at the start of each round (an attack costs 10, a defence 20: GvgConst)

		void RegisterGuild()
		{
			Api("GetClan", c =>
			{
				var u = c.User;
				var w = c.World;
				var clan = w.FindClan(u.ClanId);
				if (clan == null) return new Answer(1) { ["clan"] = new ClanContainer[0], ["equip_list"] = new ClanEquipContainer[0], ["member_list"] = new ClanMemberContainer[0] };
				return new Answer
				{
					["clan"] = new[] { w.ClanView(clan) }, ["equip_list"] = w.ClanEquips(clan), ["member_list"] = w.Members(clan), ["gj_amount"] = u.Gj,
					["gvg_info"] = new[] { w.GvgInfo(u) }, ["gvg_result"] = new[] { w.GvgResult(u) },
					["layout_clan"] = new[] { new LayoutClanTopContainer { clan_message = new ClanMessageContainer { image_id = 1, message = "ギルドへようこそ！" }, bg_bundle_url = "", gvg_btn_bundle_url = "", gvg_webview_url = "" } },
					["num_new_clan_emblem"] = w.ClanEmblems(clan).Count(e => e.is_new == 1)
				};
			});

			Api("GetClanBase", c =>
			{
				var clan = c.World.FindClan(c.User.ClanId);
				// no guild: one blank entry (clan 0, no battle days), as the client reads the first entry on every login
				return new Answer { ["clan_base"] = clan == null ? new[] { new ClanBaseContainer { name = "", profile = "", memo = "" } } : new[] { new ClanBaseContainer { clan_id = clan.Id, name = clan.Name, profile = clan.Profile, memo = clan.Memo, plan = clan.Plan, schedule = clan.Schedule, add_limit = clan.AddLimit } } };
			});

			Api("GetClanInfo", c =>
			{
				var clan = c.World.FindClan(c.Req.Long("clan_id"));
				return new Answer(clan == null ? 1 : 0) { ["clan_info"] = clan == null ? new ClanListContainer[0] : new[] { c.World.ClanList(clan) } };
			});

			Api("CreateClan", c =>
			{
				var u = c.User;
				var w = c.World;
				string name = c.Req.Str("name");
				if (u.ClanId != 0) return new Answer(2);
				if (u.Rank < ClanRankNeeded) return new Answer(6);
				if (name.Trim().Length == 0 || name.Length > MyPageData.ClanNameLength) return new Answer(1);
				if (BadText(name) || BadText(c.Req.Str("summary"))) return new Answer(ResCode.typeInvalidChatWord);
				if (w.Clans.Values.Any(x => x.Name == name)) return new Answer(3);
				var clan = w.NewClan(u, name);
				clan.Profile = c.Req.Str("summary");
				clan.Plan = c.Req.Int("style_id");
				clan.AddLimit = c.Req.Int("limit");
				return new Answer();
			});

			Api("GetRecruitClanList", c =>
			{
				var w = c.World;
				string name = c.Req.Str("clan_name");
				int plan = c.Req.Int("plan"), limit = c.Req.Int("add_limit");
				bool random = c.Req.Int("is_free") != 0;     // the client's search mode: 0 by the conditions, 1 at random
				var list = w.Clans.Values.Where(x => x.Id != c.User.ClanId && x.Members.Count < ClanMemberMax
					&& (random || ((name.Length == 0 || x.Name.Contains(name)) && (plan <= 0 || x.Plan == plan) && (limit <= 0 || x.AddLimit == limit))))
					.Select(w.ClanList).ToList();
				return new Answer { ["clan_list"] = list };
			});

			Api("GetScoutClanList", c => new Answer { ["clan_list"] = c.User.ScoutsIn.Select(c.World.FindClan).Where(x => x != null).Select(c.World.ClanList).ToList() });

			Api("AnswerScout", c =>
			{
				var u = c.User;
				var w = c.World;
				var clan = w.FindClan(c.Req.Long("clan_id"));
				if (clan == null || !u.ScoutsIn.Contains(clan.Id)) return new Answer(1);
				u.ScoutsIn.Remove(clan.Id);
				if (c.Req.Int("answer") == 0) return new Answer();
				var master = w.FindUser(clan.Master);
				if (master != null && master.Blacklist.Contains(u.Id)) return new Answer(ResCode.typeClanBlockOccured);
				if (clan.Members.Count >= ClanMemberMax) return new Answer(2);
				w.Join(clan, u, JobMember);
				return new Answer();
			});

			Api("AddScoutUser", c =>
			{
				c.User.RecruitPlan = c.Req.Int("plan");
				return new Answer();
			});

			Api("GetScoutUserList", c =>
			{
				var u = c.User;
				var w = c.World;
				int plan = c.Req.Int("plan", -1);
				var list = w.Users.Values.Where(x => x.ClanId == 0 && x.RecruitPlan >= 0 && x.Id != u.Id && (plan < 0 || x.RecruitPlan == plan))
					.Select(x => { var r = w.ListRow<ClanScoutUserListContainer>(x); r.scout_regist_date = World.Date(x.LastLogin); r.plan = x.RecruitPlan; return r; }).ToList();
				return new Answer { ["user_list"] = list };
			});

			Api("DoScoutUser", c =>
			{
				var u = c.User;
				var w = c.World;
				var clan = w.FindClan(u.ClanId);
				var t = w.FindUser(c.Req.Long("target_user_id"));
				if (clan == null || u.ClanJob == JobMember || t == null || t.ClanId != 0) return new Answer(1);
				if (t.Blacklist.Contains(u.Id)) return new Answer(201);
				t.ScoutsIn.Add(clan.Id);
				clan.Scouted.Add(t.Id);
				return new Answer();
			});

			Api("AddRecruitUser", c =>
			{
				var u = c.User;
				var w = c.World;
				var clan = w.FindClan(c.Req.Long("clan_id"));
				if (clan == null || u.ClanId != 0) return new Answer(1);
				if (clan.Members.Count >= ClanMemberMax) return new Answer(2);
				var master = w.FindUser(clan.Master);
				if (master != null && master.Blacklist.Contains(u.Id)) return new Answer(ResCode.typeClanBlockOccured);
				if (clan.AddLimit == 0 || (master != null && master.Npc))
					w.Join(clan, u, JobMember);          // open guilds (and the server's own) take applicants at once
				else clan.Applicants.Add(u.Id);
				return new Answer();
			});

			Api("GetRecruitUserList", c =>
			{
				var w = c.World;
				var clan = w.FindClan(c.User.ClanId);
				var list = clan == null ? new List<ClanRecruitUserListContainer>() : clan.Applicants.Select(w.FindUser).Where(x => x != null)
					.Select(x => { var r = w.ListRow<ClanRecruitUserListContainer>(x); r.recruit_regist_date = World.Date(x.LastLogin); r.plan = clan.Plan; return r; }).ToList();
				return new Answer { ["user_list"] = list };
			});

			Api("AnswerRecruit", c =>
			{
				var u = c.User;
				var w = c.World;
				var clan = w.FindClan(u.ClanId);
				var t = w.FindUser(c.Req.Long("target_user_id"));
				if (clan == null || u.ClanJob == JobMember || t == null || !clan.Applicants.Remove(t.Id)) return new Answer(1);
				if (c.Req.Int("answer") != 0)
				{
					if (t.ClanId != 0) return new Answer(3);
					if (clan.Members.Count >= ClanMemberMax) return new Answer(2);
					w.Join(clan, t, JobMember);
				}
				return new Answer();
			});

			Api("GetClanMember", c =>
			{
				var clan = c.World.FindClan(c.User.ClanId);
				long now = World.Now();
				return new Answer(clan == null ? 1 : 0)
				{
					["member_list"] = clan == null ? new List<ClanMemberContainer>() : c.World.Members(clan),
					["lock_time"] = clan != null && clan.LockUntil > now ? clan.LockUntil - now : 0L, ["unlock_time"] = clan != null ? clan.LockUntil : 0L
				};
			});

			Api("GetOtherClanMember", c =>
			{
				var clan = c.World.FindClan(c.Req.Long("target_clan_id"));
				return new Answer(clan == null ? 1 : 0) { ["member_list"] = clan == null ? new List<ClanMemberContainer>() : c.World.Members(clan) };
			});

			Api("RemoveClanMember", c =>
			{
				var u = c.User;
				var w = c.World;
				var clan = w.FindClan(u.ClanId);
				long target = c.Req.Long("target_user_id");
				if (clan == null) return new Answer(1) { ["member_list"] = new ClanMemberContainer[0] };
				if (w.GvgRunning()) return new Answer(530) { ["member_list"] = w.Members(clan) };
				var t = w.FindUser(target);
				if (t == null || t.ClanId != clan.Id) return new Answer(1) { ["member_list"] = w.Members(clan) };
				if (t != u && (u.ClanJob == JobMember || (t.ClanJob == JobMaster))) return new Answer(541) { ["member_list"] = w.Members(clan) };
				if (t == u && u.ClanJob == JobMaster && clan.Members.Count > 1 && c.Req.Int("force_flag") == 0) return new Answer(532) { ["member_list"] = w.Members(clan) };
				w.Leave(t);
				var left = w.FindClan(clan.Id);
				return new Answer { ["member_list"] = left == null ? new List<ClanMemberContainer>() : w.Members(left) };
			});

			Api("UpdateClanMemberJob", c =>
			{
				var u = c.User;
				var w = c.World;
				var clan = w.FindClan(u.ClanId);
				var t = w.FindUser(c.Req.Long("target_user_id"));
				int job = c.Req.Int("job");
				if (clan == null || u.ClanJob != JobMaster || t == null || t.ClanId != clan.Id || job < JobMember || job > JobMaster) return new Answer(1) { ["member_list"] = clan == null ? new List<ClanMemberContainer>() : w.Members(clan) };
				if (job == JobMaster)
				{
					u.ClanJob = JobSubMaster;
					clan.Master = t.Id;
				}
				t.ClanJob = job;
				return new Answer { ["member_list"] = w.Members(clan) };
			});

			Api("UpdateClanName", c => EditClan(c, clan =>
			{
				string name = c.Req.Str("clan_name");
				if (name.Trim().Length == 0 || name.Length > MyPageData.ClanNameLength) return 1;
				if (BadText(name)) return ResCode.typeInvalidChatWord;
				clan.Name = name;
				return 0;
			}));
			Api("UpdateClanProfile", c => EditClan(c, clan => { string t = c.Req.Str("clan_profile"); if (BadText(t)) return ResCode.typeInvalidChatWord; clan.Profile = t; return 0; }));
			Api("UpdateClanMemo", c => EditClan(c, clan => { string t = c.Req.Str("clan_memo"); if (BadText(t)) return ResCode.typeInvalidChatWord; clan.Memo = t; return 0; }));
			Api("UpdateClanPlan", c => EditClan(c, clan => { clan.Plan = c.Req.Int("plan"); return 0; }));
			Api("UpdateClanAddLimit", c => EditClan(c, clan => { if (c.World.GvgRunning()) return 530; clan.AddLimit = c.Req.Int("add_limit"); return 0; }));
			Api("UpdateClanBattleSchedule", c => EditClan(c, clan => { clan.Schedule = c.Req.Int("schedule"); return 0; }));
			Api("UpdateClanPrevRank", c => EditClan(c, clan => 0));

			// ---- emblems ----

			Api("GetClanEmblemList", c =>
			{
				var u = c.User;
				var clan = c.World.FindClan(u.ClanId);
				if (clan == null) return new Answer(1) { ["clan_normal_emblem_list"] = new ClanEmblemContainer[0], ["clan_event_emblem_list"] = new ClanEmblemContainer[0], ["clan_emblem_effect"] = new[] { new EmblemEffectContainer() } };
				var list = c.World.ClanEmblems(clan);
				return new Answer
				{
					["clan_normal_emblem_list"] = list, ["clan_event_emblem_list"] = new ClanEmblemContainer[0], ["clan_emblem_effect"] = new[] { new EmblemEffectContainer() },
					["clan_emblem_id"] = clan.Emblem, ["is_edit"] = u.ClanJob == JobMember ? 0 : 1, ["clan_normal_emblem_new_num"] = list.Count(e => e.is_new == 1),
					["clan_event_emblem_new_num"] = 0, ["is_event"] = 0
				};
			});

			Api("GetOtherClanEmblemList", c =>
			{
				var clan = c.World.FindClan(c.Req.Long("clan_id"));
				if (clan == null) return new Answer(1) { ["clan_normal_emblem_list"] = new ClanEmblemContainer[0], ["clan_event_emblem_list"] = new ClanEmblemContainer[0], ["clan_emblem_effect"] = new[] { new EmblemEffectContainer() } };
				return new Answer
				{
					["clan_normal_emblem_list"] = c.World.ClanEmblems(clan), ["clan_event_emblem_list"] = new ClanEmblemContainer[0],
					["clan_emblem_effect"] = new[] { new EmblemEffectContainer() }, ["clan_emblem_id"] = clan.Emblem, ["is_event"] = 0
				};
			});

			Api("SetClanEmblem", c =>
			{
				var u = c.User;
				var clan = c.World.FindClan(u.ClanId);
				int id = c.Req.Int("clan_emblem_id");
				if (clan == null || u.ClanJob == JobMember || !c.World.ClanEmblems(clan).Any(e => e.clan_emblem_id == id && e.level > 0)) return new Answer(1) { ["clan_emblem_id"] = clan != null ? clan.Emblem : 0, ["clan"] = new ClanContainer[0] };
				clan.Emblem = id;
				return new Answer { ["clan_emblem_id"] = id, ["clan"] = new[] { c.World.ClanView(clan) } };
			});

			Api("UpdateNewClanEmblem", c =>
			{
				var clan = c.World.FindClan(c.User.ClanId);
				if (clan != null) foreach (long id in c.Req.Longs("clan_emblem_ids")) clan.SeenEmblems.Add((int)id);
				return new Answer();
			});

			// ---- facilities (guild equipment) ----

			Api("GetClanEquip", c =>
			{
				var clan = c.World.FindClan(c.User.ClanId);
				return new Answer(clan == null ? 1 : 0) { ["equip_list"] = c.World.ClanEquips(clan), ["gj_amount"] = c.User.Gj };
			});

			Api("ContributionClanEquip", c =>
			{
				var u = c.User;
				var clan = c.World.FindClan(u.ClanId);
				int id = c.Req.Int("equip_id"), value = c.Req.Int("value");
				if (clan == null || id < 0 || id >= 5 || value <= 0) return new Answer(1) { ["equip_list"] = c.World.ClanEquips(clan), ["gj_amount"] = u.Gj };
				if (value > u.Gj) return new Answer(2) { ["equip_list"] = c.World.ClanEquips(clan), ["gj_amount"] = u.Gj };
				u.Gj -= value;
				u.ClanPoint += value;
				clan.EquipExp[id] += value;
				return new Answer { ["equip_list"] = c.World.ClanEquips(clan), ["gj_amount"] = u.Gj };
			});

			// ---- guild battle ----

			Api("GetGvgTodaySchedule", c =>
			{
				var u = c.User;
				var clan = c.World.FindClan(u.ClanId);
				if (clan == null) return new Answer(535) { ["schedule"] = new GvgTodayScheduleListContainer[0] };
				return new Answer { ["schedule"] = c.World.GvgSchedule(u) };
			});

			Api("GetGvgTopEx", c => new Answer
			{
				["gvg_status"] = c.World.GvgRunning() ? 1 : 0, ["gvg_map_list"] = c.World.GvgSchedule(c.User).Select(s => s.gvg_map).ToList(),
				["gvg_schedule_list"] = c.World.GvgSchedule(c.User).Cast<GvgScheduleContainer>().ToList(), ["gvg_info"] = new[] { c.World.GvgInfo(c.User) },
				["ap"] = c.World.GvgAp(c.User), ["max_ap"] = GvgApMax, ["combo_count"] = c.User.GvgCombo, ["boost_sp"] = c.World.GvgBoostSp(c.User), ["gvg_rest_time"] = c.World.GvgRestTime(),
				// the confirmation's start buttons (normal, easy, hard) and what each costs
				["attack_ap"] = new[] { GvgConst.APCOST_ATTACK, GvgConst.APCOST_ATTACK, GvgConst.APCOST_ATTACK }, ["attack_ap_str"] = Enumerable.Repeat("AP-" + GvgConst.APCOST_ATTACK, 3).ToArray()
			});
			Api("GetGvgTopPre", c => new Answer { ["gvg_info"] = new[] { c.World.GvgInfo(c.User) } });

			Api("StartGvgQuest", c =>
			{
				var u = c.User;
				var w = c.World;
				var clan = w.FindClan(u.ClanId);
				int deck = c.Req.Int("deck");
				if (clan == null) return new Answer { ["gvg_rescode"] = 535, ["user_base"] = w.BaseList(u) };
				if (!w.GvgRunning()) return new Answer { ["gvg_rescode"] = 533, ["user_base"] = w.BaseList(u) };
				if (w.DeckCards(u, deck).Count == 0) return new Answer { ["gvg_rescode"] = 3, ["user_base"] = w.BaseList(u) };
				int cost = c.Req.Int("action") == GvgConst.MAPACT_STATE_DEFENCE ? GvgConst.APCOST_DEFENCE : GvgConst.APCOST_ATTACK;
				if (w.GvgAp(u) < cost) return new Answer(GvgConst.ACT_GVG_MAP_ERROR_AP) { ["user_base"] = w.BaseList(u) };
				u.GvgAp -= cost;
				u.GvgElement = c.Req.Long("element_id");
				u.GvgAction = c.Req.Int("action");
				var answer = w.StartBattle(u, Master.GvgQuest, deck, c.Req.Long("support_id"), "gvg");
				answer["gvg_rescode"] = 0;
				answer["clan_member_card_list"] = clan.Members.Where(id => id != u.Id).Select(w.FindUser).Where(x => x != null).Take(2).Select(x =>
				{
					var card = w.Card(x, x.LeaderUserCardId) ?? x.Cards[0];
					var b = new ClanMemberBattleCardContainer();
					var src = BattleData.BattleCard(card);
					foreach (var f in typeof(UserBattleCardContainer).GetFields()) f.SetValue(b, f.GetValue(src));
					return b;
				}).ToList();
				answer["enemy_clan_equip_list"] = new[] { new ClanEquipBattleContainer() };
				answer["chat_id"] = w.AddChat(2, 0, clan.Id, u.Id, "ギルドバトルの救援をお願いします！").Id;	// the guild's help line, which members answer (AnswerForGvgSupport)
				// the two sides' words at the start (StartComment): the player's, then the rival guild master's
				answer["battle_message"] = new[] { u, w.FindUser(w.GvgEnemy(u).Master) }.Select(x => new BattleMessageContainer { name = x.Name, message = x.GvgMessage, leader_card_id = (w.Card(x, x.LeaderUserCardId) ?? x.Cards[0]).card_id.ToString() }).ToList();
				return answer;
			});

			Api("ClearGvgQuest", c =>
			{
				var u = c.User;
				var w = c.World;
				if (u.QuestKind != "gvg") return new Answer(1);
				int clearTime = c.Req.Int("clear_time");
				int basePoint = 100, timeBonus = clearTime > 0 && clearTime < 120 ? 50 : 0, combo = Math.Min(50, 5 * c.Req.Int("num_skill_chain_max"));
				int point = basePoint + timeBonus + combo;
				w.FinishBattle(u, Master.GvgQuest, clearTime);
				u.GvgPoint += point;
				u.GvgCombo++;
				u.Gj += 10;
				w.GvgTake(u, u.GvgElement);
				return new Answer
				{
					["gvg_rescode"] = 0, ["gvg_status"] = 1, ["gvg_rest_time"] = w.GvgRestTime(), ["ap"] = w.GvgAp(u), ["max_ap"] = GvgApMax,
					["gvg_map_list"] = w.GvgSchedule(u).Select(s => s.gvg_map).ToList(), ["gvg_schedule_list"] = w.GvgSchedule(u).Cast<GvgScheduleContainer>().ToList(),
					["boost_sp"] = w.GvgBoostSp(u), ["point_base"] = basePoint, ["time_bonus"] = timeBonus, ["combo_bonus"] = combo, ["action"] = u.GvgAction,
					["is_bring"] = 0, ["gvg_point"] = point, ["bring_point"] = 0
				};
			});

			Api("GetGvgQuestSupporterList", c => new Answer { ["support_user_list"] = c.World.Supporters(c.User) });

			// the members who answered the help line since the date asked
			Api("GetGvgSupportAnswer", c =>
			{
				var line = c.World.Chat.FirstOrDefault(l => l.Id == c.Req.Long("chat_id"));
				string since = c.Req.Str("last_check_date");
				return new Answer
				{
					["last_check_date"] = World.Date(World.Now()),
					["user_id_list"] = line == null ? new List<GvgSupportAnswerListContainer>() : line.Answers.Where(kv => string.CompareOrdinal(World.Date(kv.Value), since) >= 0).Select(kv => new GvgSupportAnswerListContainer { user_id = kv.Key }).ToList()
				};
			});

			Api("AnswerForGvgSupport", c =>
			{
				var u = c.User;
				if (u.ClanId == 0) return new Answer(601) { ["get_money"] = 0, ["get_ticket"] = 0, ["user_base"] = c.World.BaseList(u) };
				var line = c.World.Chat.FirstOrDefault(l => l.Id == c.Req.Long("chat_id"));
				if (line == null) return new Answer(611) { ["get_money"] = 0, ["get_ticket"] = 0, ["user_base"] = c.World.BaseList(u) };
				if (line.Answers.ContainsKey(u.Id)) return new Answer(610) { ["get_money"] = 0, ["get_ticket"] = 0, ["user_base"] = c.World.BaseList(u) };
				line.Answers[u.Id] = World.Now();
				u.Money += 100;
				return new Answer { ["get_money"] = 100, ["get_ticket"] = 0, ["user_base"] = c.World.BaseList(u) };
			});

			Api("CheerForGvg", c => new Answer());
			Api("CheerForGvgMulti", c => new Answer());

			Api("GetGvgMonthRanking", c =>
			{
				var w = c.World;
				var u = c.User;
				var now = DateTimeOffset.UtcNow.ToOffset(TimeSpan.FromHours(9));
				int year = c.Req.Int("year", now.Year), month = c.Req.Int("month", now.Month);
				if (year <= 0) year = now.Year;
				if (month <= 0) month = now.Month;
				var prev = new DateTime(year, month, 1).AddMonths(-1);
				var next = new DateTime(year, month, 1).AddMonths(1);
				var users = w.Users.Values.Where(x => x.ClanId != 0).OrderByDescending(x => x.GvgPoint).ThenBy(x => x.Id).ToList();
				var rows = users.Select((x, i) => { var r = w.ListRow<GvgMonthRankingContainer>(x); r.ranking = i + 1; r.point = x.GvgPoint.ToString(); return r; }).ToList();
				int mine = users.IndexOf(u);
				// the list the window shows (ranking_list_clan): the players (tab 0) or the guilds by their members' points, each with its place and points
				var clans = w.Clans.Values.Select(k => new { Clan = k, Points = w.Users.Values.Where(x => x.ClanId == k.Id).Sum(x => x.GvgPoint) }).OrderByDescending(e => e.Points).ThenBy(e => e.Clan.Id).ToList();
				bool byUser = c.Req.Int("tab", 0) == 0;
				var shown = byUser
					? users.Select((x, i) => { var r = w.ListRow<GvgMonthRankingClanContainer>(x); r.ranking = i + 1; r.point = x.GvgPoint.ToString(); r.clan_id = x.ClanId; r.clan_name = w.Clans.TryGetValue(x.ClanId, out Clan k) ? k.Name : ""; return r; }).ToList()
					: clans.Select((e, i) => new GvgMonthRankingClanContainer { clan_id = e.Clan.Id, clan_name = e.Clan.Name, name = e.Clan.Name, ranking = i + 1, point = e.Points.ToString() }).ToList();
				if (!byUser) mine = clans.FindIndex(e => e.Clan.Id == u.ClanId);
				return new Answer
				{
					["ranking_self"] = new[] { new GvgMonthRankingSelfContainer { ranking = mine < 0 ? 0 : mine + 1, point = byUser || mine < 0 ? u.GvgPoint.ToString() : clans[mine].Points.ToString() } },
					["ranking_list_user"] = rows,
					["ranking_list_clan"] = shown,
					["year"] = year, ["monh"] = month, ["next_year"] = next.Year, ["next_monh"] = next.Month, ["prev_year"] = prev.Year, ["prev_monh"] = prev.Month
				};
			});

			// the player's record this month: the place in the month's ranking (-1 outside it: not in a guild) and the points
			Api("GetGvgRankingHistory", c =>
			{
				var u = c.User;
				int mine = c.World.Users.Values.Where(x => x.ClanId != 0).OrderByDescending(x => x.GvgPoint).ThenBy(x => x.Id).ToList().IndexOf(u);
				return new Answer { ["history"] = new[] { new GvgMonthRankingHistoryContainer { type = 0, ranking = mine < 0 ? -1 : mine + 1, point = u.GvgPoint.ToString() } } };
			});
		}

		/// <summary>A guild setting only its master or sub master may change.</summary>
		static object EditClan(Call c, Func<Clan, int> edit)
		{
			var u = c.User;
			var clan = c.World.FindClan(u.ClanId);
			if (clan == null || u.ClanJob == JobMember) return new Answer(1);
			return new Answer(edit(clan));
		}
	}

	public partial class World
	{
		static readonly string[] EquipNames = { "訓練場", "武器庫", "防壁", "医務室", "作戦室" };

		public ClanContainer ClanView(Clan c)
		{
			var master = FindUser(c.Master);
			var card = master != null ? Card(master, master.LeaderUserCardId) : null;
			return new ClanContainer
			{
				clan_id = c.Id, name = c.Name, profile = c.Profile, memo = c.Memo, plan = c.Plan, schedule = c.Schedule, add_limit = c.AddLimit,
				leader_user_name = master != null ? master.Name : "", clan_area_id = c.Area, clan_rate = c.Rate, prev_rank = 0, member_count = c.Members.Count,
				win = c.Win, lose = c.Lose, clan_emblem_id = c.Emblem, master_user_id = c.Master, master_card_id = card != null ? card.card_id : 0,
				master_card_army = card != null ? card.army_type : 0, master_card_element = card != null ? card.elementType : 0
			};
		}

		public ClanListContainer ClanList(Clan c)
		{
			var master = FindUser(c.Master);
			var card = master != null ? Card(master, master.LeaderUserCardId) : null;
			int[] lv = c.EquipExp.Select(EquipLevel).ToArray();
			return new ClanListContainer
			{
				clan_id = c.Id, name = c.Name, plan = c.Plan, add_limit = c.AddLimit, schedule = c.Schedule, clan_emblem_id = c.Emblem, member_count = c.Members.Count,
				clan_area_id = c.Area, clan_area_name = "はじまりの国", clan_rate = c.Rate, equip_id0_lv = lv[0], equip_id1_lv = lv[1], equip_id2_lv = lv[2],
				equip_id3_lv = lv[3], equip_id4_lv = lv[4], profile = c.Profile, leader_user_id = c.Master, leader_user_name = master != null ? master.Name : "",
				leader_card_id = card != null ? card.card_id : 0, leader_card_level = card != null ? card.level : 0, leader_card_element_type = card != null ? card.elementType : 0,
				leader_card_rarity = card != null ? card.rarity : 0, leader_card_army_type = card != null ? card.army_type : 0, win = c.Win, lose = c.Lose
			};
		}

		public List<ClanMemberContainer> Members(Clan c)
		{
			return c.Members.Select(FindUser).Where(x => x != null).Select(x =>
			{
				var m = ListRow<ClanMemberContainer>(x);
				m.job_id = x.ClanJob;
				m.cont_point = x.ClanPoint;
				m.total_clan_point = x.ClanPoint;
				m.total_equip_point = x.ClanPoint;
				m.total_battle_param = m.card_atk + m.card_def + m.card_hp;
				m.joined_date = (int)Math.Max(0, (Now() - x.ClanJoined) / 86400);
				return m;
			}).ToList();
		}

		static int EquipLevel(int exp)
		{
			return Math.Min(10, 1 + exp / 100);
		}

		public List<ClanEquipContainer> ClanEquips(Clan c)
		{
			var list = new List<ClanEquipContainer>();
			for (int i = 0; i < 5; i++)
			{
				int exp = c != null ? c.EquipExp[i] : 0;
				int lv = EquipLevel(exp);
				list.Add(new ClanEquipContainer
				{
					equip_id = i, name = EquipNames[i], description = EquipNames[i] + "の力でギルドの戦士が強くなる。", lv = lv, lv_max = 10, image_id = i,
					exp = exp, next_exp = lv >= 10 ? exp : lv * 100, value = lv * 0.5f
				});
			}
			return list;
		}

		/// <summary>The guild's facility bonuses as the battle reads them.</summary>
		public ClanEquipBattleContainer ClanEquipBattle(User u)
		{
			var clan = FindClan(u.ClanId);
			if (clan == null) return new ClanEquipBattleContainer();
			var lv = clan.EquipExp.Select(EquipLevel).ToArray();
			return new ClanEquipBattleContainer { equip_id0_val = lv[0], equip_id1_val = lv[1], equip_id2_val = lv[2], equip_id3_val = lv[3], equip_id4_val = lv[4] };
		}

		/// <summary>The guild's emblems: one for founding, one each for 5 and 10 members, one for a facility at level 3.</summary>
		public List<ClanEmblemContainer> ClanEmblems(Clan c)
		{
			var defs = new[]
			{
				new { Id = 1, Name = "ギルドの紋章", Hint = "ギルドを作る。", Exp = 1, Norm = 1 },
				new { Id = 2, Name = "仲間の紋章", Hint = "メンバーを5人にする。", Exp = Math.Min(c.Members.Count, 5), Norm = 5 },
				new { Id = 3, Name = "大所帯の紋章", Hint = "メンバーを10人にする。", Exp = Math.Min(c.Members.Count, 10), Norm = 10 },
				new { Id = 4, Name = "職人の紋章", Hint = "施設をレベル3にする。", Exp = Math.Min(c.EquipExp.Select(EquipLevel).Max(), 3), Norm = 3 },
			};
			return defs.Select(d => new ClanEmblemContainer
			{
				clan_emblem_id = d.Id, name = d.Name, summary = d.Name, hint = d.Hint, level = d.Exp >= d.Norm ? 1 : 0, exp = d.Exp, next_exp = d.Norm,
				is_new = d.Exp >= d.Norm && !c.SeenEmblems.Contains(d.Id) ? 1 : 0
			}).ToList();
		}
	}
}
