// Stand-in for the game's server: the events it runs all the time: raid (bosses that appear after the raid's
// prologue quests, fought with TP and shared by friends), musou (endless waves fought with BP), the story
// event (points from its quests), the collaboration and Round1 pages, and the state of guild battle rounds.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;

namespace GameServer
{
	public class RaidBoss
	{
		public int Seq;
		public long Owner;
		public int Level;
		public int MaxHp;
		public int Hp;
		public long Limit;
		public Dictionary<long, int> Damage = new Dictionary<long, int>();
		public HashSet<long> Helpers = new HashSet<long>();
		public HashSet<long> Seen = new HashSet<long>();
	}

	public partial class Server
	{
		public const int RaidId = 1, MusouId = 1, StoryEventId = 2;
		public const int TpMax = 8, BpMax = 5;	// the client's TP cap (RaidTPManager), jewel TP and TP together
		public const long TpRecoverSec = 1200, BpRecoverSec = 1800;

		void RegisterEvents()
		{
			// ---- raid ----

			Api("GetRaidPrologue", c => new Answer { ["raid_info"] = new[] { c.World.RaidInfo(c.User) }, ["quest_list"] = c.World.EventList(c.User, EventRaidPrologue) });

			Api("GetRaidTop", c =>
			{
				var u = c.User;
				var w = c.World;
				w.SpawnRaidBoss(u);
				var bosses = w.RaidBossesOf(u);
				int kills = w.RaidBosses.Count(b => b.Hp <= 0 && b.Damage.ContainsKey(u.Id));
				var reward = new PresentContainer { contents_type = Master.ContentsJuel, amount = 5 };
				Master.DescribeContents(reward);
				return new Answer
				{
					["kill_count"] = kills, ["boss_list"] = bosses.Select(b => w.RaidBossView(u, b)).ToList(), ["user_base"] = w.BaseList(u),
					["get_reward"] = new[] { new PresentContainer() }, ["next_reward"] = new[] { reward }, ["quest_cost"] = 1, ["quest_cost_sp"] = 3,
					["quest_time"] = Master.RaidQuest.timelimit, ["quest_time_sp"] = Master.RaidQuest.timelimit, ["enable_help"] = 1, ["raid_info"] = new[] { w.RaidInfo(u) },
					["total_rank"] = 1 + w.Users.Values.Count(x => x.RaidDamage > u.RaidDamage), ["max_rank"] = w.Users.Count, ["clan_rank"] = 1
				};
			});

			Api("StartRaidQuest", c =>
			{
				var u = c.User;
				var w = c.World;
				var boss = w.RaidBosses.FirstOrDefault(b => b.Seq == c.Req.Int("boss_seq_id") && b.Owner == c.Req.Long("owner_user_id"));
				int cost = c.Req.Int("boost_mode") != 0 ? 3 : 1;
				int deck = c.Req.Int("deck");
				w.TickTp(u);
				if (boss == null || boss.Hp <= 0 || boss.Limit < World.Now()) return new Answer { ["raid_rescode"] = 1, ["user_base"] = w.BaseList(u) };
				if (boss.Owner != u.Id && !boss.Helpers.Contains(u.Id)) return new Answer { ["raid_rescode"] = 2, ["user_base"] = w.BaseList(u) };
				if (Math.Floor(u.Tp) + Math.Floor(u.JuelTp) < cost) return new Answer { ["raid_rescode"] = 3, ["user_base"] = w.BaseList(u) };
				if (w.DeckCards(u, deck).Count == 0) return new Answer { ["raid_rescode"] = 4, ["user_base"] = w.BaseList(u) };
				double fromJuel = Math.Min(Math.Floor(u.JuelTp), cost);
				u.JuelTp -= fromJuel;
				u.Tp -= cost - fromJuel;
				u.RaidBossSeq = boss.Seq;
				u.RaidBossOwner = boss.Owner;
				var answer = w.StartBattle(u, Master.RaidQuest, deck, c.Req.Long("support_id"), "raid");
				var bosses = BattleData.Bosses(boss.Level, boss.Seq);
				bosses[0].base_hp = boss.MaxHp;	// the client takes the damage already dealt off it (BossUnit.RaidParamSet)
				answer["quest_boss_list"] = bosses;
				answer["raid_rescode"] = 0;
				answer["quest_card_boost"] = new UserCardBoostContainer[0];
				answer["damage"] = boss.MaxHp - boss.Hp;
				return answer;
			});

			Api("ClearRaidQuest", c =>
			{
				var u = c.User;
				var w = c.World;
				if (u.QuestKind != "raid") return new Answer(1) { ["raid_rescode"] = 1, ["user_base"] = w.BaseList(u) };
				var boss = w.RaidBosses.FirstOrDefault(b => b.Seq == u.RaidBossSeq && b.Owner == u.RaidBossOwner);
				int damage = Math.Max(0, c.Req.Int("damage"));
				var answer = w.FinishBattle(u, Master.RaidQuest, c.Req.Int("clear_time"));
				if (boss != null)
				{
					int dealt = Math.Min(damage, boss.Hp);
					boss.Hp -= dealt;
					int had;
					boss.Damage.TryGetValue(u.Id, out had);
					boss.Damage[u.Id] = had + dealt;
					u.RaidDamage += dealt;
					if (boss.Hp <= 0)
					{
						foreach (long id in boss.Damage.Keys)
						{
							var who = w.FindUser(id);
							if (who != null) w.AddPresent(who, Master.ContentsJuel, 0, id == boss.Owner ? 5 : 3, "レイドボス討伐報酬", 0);
						}
					}
				}
				answer["raid_rescode"] = boss != null && boss.Hp > 0 ? 700 : 0;	// 700: the boss lives on (the client's failure popup)
				answer["novel"] = false;
				answer["novel_id"] = "";
				return answer;
			});

			Api("UpdateRaidResult", c =>
			{
				var boss = c.World.RaidBosses.FirstOrDefault(b => b.Seq == c.Req.Int("boss_seq_id") && b.Owner == c.Req.Long("owner_user_id"));
				if (boss == null) return new Answer(1);
				boss.Seen.Add(c.User.Id);
				return new Answer();
			});

			Api("SendHelpForRaid", c =>
			{
				var u = c.User;
				var w = c.World;
				var boss = w.RaidBosses.FirstOrDefault(b => b.Owner == u.Id && b.Hp > 0);
				if (boss == null) return new Answer(1) { ["num_send"] = 0 };
				var clan = w.FindClan(u.ClanId);
				IEnumerable<long> to = c.Req.Int("is_only_clan") != 0 ? (clan != null ? clan.Members : new List<long>()) : u.Friends.Concat(clan != null ? clan.Members : new List<long>());
				int n = 0;
				foreach (long id in to.Where(id => id != u.Id).Distinct())
					if (boss.Helpers.Add(id)) n++;
				return new Answer { ["num_send"] = n };
			});

			Api("RestTp", c =>
			{
				var u = c.User;
				var w = c.World;
				w.TickTp(u);
				// one jewel buys 10 jewel TP while less than 10 is left (RaidTPManager)
				if (u.Juel < Master.RestTpJuel) return new Answer(1) { ["raid_info"] = new[] { w.RaidInfo(u) }, ["juel"] = u.Juel };
				if (u.JuelTp >= 10) return new Answer(2) { ["raid_info"] = new[] { w.RaidInfo(u) }, ["juel"] = u.Juel };
				u.Juel -= Master.RestTpJuel;
				u.JuelTp += 10;
				return new Answer { ["raid_info"] = new[] { w.RaidInfo(u) }, ["juel"] = u.Juel };
			});

			// ---- musou ----

			Api("GetMusouTop", c =>
			{
				var u = c.User;
				var w = c.World;
				w.TickBp(u);
				var next = new PresentContainer { contents_type = Master.ContentsJuel, amount = 5 };
				Master.DescribeContents(next);
				return new Answer
				{
					["kill_count"] = u.MusouKills,
					["boss_list"] = Enumerable.Range(1, 3).Select(t => new MusouQuestContainer
					{
						name = "無双" + t, musou_type = t, stage = 1 + u.MusouKills / 100, kill_count = u.MusouKills, bonus_num = 0, sp_bonus_num = 0,
						ranking = 1 + w.Users.Values.Count(x => x.MusouKills > u.MusouKills), killer_cards = new MusouKillerContainer[0]
					}).ToList(),
					["user_base"] = w.BaseList(u), ["get_reward"] = new PresentContainer[0], ["next_reward"] = new[] { next },
					["musou_info"] = new[] { w.MusouInfo(u) }, ["total_rank"] = 1 + w.Users.Values.Count(x => x.MusouKills > u.MusouKills), ["daily_rank"] = 1
				};
			});

			Api("RestBp", c =>
			{
				var u = c.User;
				var w = c.World;
				w.TickBp(u);
				Func<int, Answer> result = code => new Answer(code)
				{
					["num_free_rest"] = u.FreeRests, ["is_free"] = 0, ["bp"] = u.Bp, ["max_bp"] = BpMax, ["free_rest_reset_time"] = w.SecondsToNextDay(), ["user_base"] = w.BaseList(u)
				};
				if (u.Bp >= BpMax) return result(802);
				bool free = u.FreeRests > 0;
				if (!free && u.Juel < Master.RestBpJuel) return result(1);
				if (free) u.FreeRests--; else u.Juel -= Master.RestBpJuel;
				u.Bp = BpMax;
				var a = result(0);
				a["is_free"] = free ? 1 : 0;
				return a;
			});

			Api("StartMusouQuest", c =>
			{
				var u = c.User;
				var w = c.World;
				w.TickBp(u);
				int deck = c.Req.Int("deck");
				if (u.Bp < 1) return new Answer { ["musou_rescode"] = 801, ["user_base"] = w.BaseList(u) };
				if (w.DeckCards(u, deck).Count == 0) return new Answer { ["musou_rescode"] = 3, ["user_base"] = w.BaseList(u) };
				if (u.Bp >= BpMax) u.BpTime = World.NowMs();
				u.Bp--;
				var answer = w.StartBattle(u, Master.MusouQuest, deck, c.Req.Long("support_id"), "musou");
				answer["musou_rescode"] = 0;
				answer["help_member_card_list"] = u.Friends.Select(w.FindUser).Where(x => x != null).Take(2).Select(x =>
				{
					var b = new HelpMemberBattleCardContainer();
					var src = BattleData.BattleCard(w.Card(x, x.SupportUserCardId) ?? x.Cards[0]);
					foreach (var f in typeof(UserBattleCardContainer).GetFields()) f.SetValue(b, f.GetValue(src));
					b.user_name = x.Name;
					return b;
				}).ToList();
				answer["quest_card_boost"] = new UserCardBoostContainer[0];
				return answer;
			});

			Api("ClearMusouQuest", c =>
			{
				var u = c.User;
				var w = c.World;
				if (u.QuestKind != "musou") return new Answer(1) { ["musou_rescode"] = 1, ["user_base"] = w.BaseList(u) };
				int kills = Math.Max(0, c.Req.Int("kill_count")), rare = Math.Max(0, c.Req.Int("rare_kill_count"));
				var answer = w.FinishBattle(u, Master.MusouQuest, c.Req.Int("clear_time"));
				u.MusouKills += kills;
				int rareBonus = rare * 10, stageBonus = kills / 10 * 10;
				u.Money += rareBonus + stageBonus;
				return new Answer
				{
					["musou_rescode"] = 0, ["rare_bonus"] = rareBonus, ["stage_bonus"] = stageBonus, ["kill_count"] = kills,
					["user_base"] = w.BaseList(u), ["user_card_list"] = u.Cards, ["user_deck_list"] = u.Decks
				};
			});

			// ---- story event, collaboration, Round1 ----

			Api("GetStoryEventTop", c =>
			{
				var u = c.User;
				var w = c.World;
				int point = Master.EventQuests.Count(q => q.event_id == StoryEventId && u.ClearedQuests.Contains(q.id)) * 100 + w.Record(u, Master.RecordQuestClear) * 10;
				var rewards = new[] { 100, 300, 1000 }.Select((p, i) =>
				{
					var present = new PresentContainer { contents_type = i == 2 ? Master.ContentsJuel : Master.ContentsMoney, amount = i == 2 ? 10 : 1000 * (i + 1) };
					Master.DescribeContents(present);
					return new StoryEventPointRewardContainer { point = p, contents_id = 0, feever_stat = 0, present = present };
				}).ToList();
				// the points and rewards reached since the account's last visit of the top, those rewards sent to its present box
				var got = rewards.Where(r => r.point > u.StoryEventPoint && r.point <= point).ToList();
				foreach (var r in got) w.AddPresent(u, r.present.contents_type, 0, r.present.amount, r.point + "ポイント達成報酬", 0);
				int last = u.StoryEventPoint;
				u.StoryEventPoint = point;
				// text_1: the total (the top puts its unit beside it); text_2: the points after 「次の報酬まで」
				var next = rewards.Where(r => r.point > point).Take(1).ToList();
				return new Answer
				{
					["current_point"] = point, ["get_point"] = point - last, ["get_point_boost_double"] = 0, ["get_point_boost_triple"] = 0, ["get_point_sp_unit"] = 0,
					["get_reward_list"] = got, ["next_reward"] = next.DefaultIfEmpty(new StoryEventPointRewardContainer { present = new PresentContainer { name = "" } }).ToList(),	// every reward earned: a present named ""
					["text_1"] = point.ToString(), ["text_2"] = next.Select(r => (r.point - point) + "pt").FirstOrDefault() ?? "", ["deco_url"] = new string[0], ["gacha_id"] = 0, ["gacha_type"] = 0,
					["story_event_info"] = new[] { w.StoryEventInfo() }
				};
			});

			Api("GetEventCollaboTop", c =>
			{
				long now = World.Now();
				return new Answer
				{
					["event_quest_list"] = c.World.EventList(c.User, EventStory), ["reward_list"] = new PresentContainer[0],
					["start_date_ut"] = now - 86400, ["end_date_ut"] = now + 30 * 86400
				};
			});

			Api("GetEventRoundOneTop", c => new Answer
			{
				["event_quest_list"] = c.World.EventList(c.User, EventRound1), ["support_user_list"] = c.World.Supporters(c.User), ["sp_card_list"] = c.User.Cards.Take(5).ToArray()	// the event's lent deck (the client renumbers them)
			});

			Api("GetSpCardList", c => new Answer { ["sp_card_list"] = c.User.Cards.Take(5).ToArray() });
			Api("GetSpSupporterList", c => new Answer { ["support_user_list"] = c.World.Supporters(c.User) });
		}
	}

	public partial class World
	{
		public readonly List<RaidBoss> RaidBosses = new List<RaidBoss>();
		int nextRaidSeq = 1;
		public readonly Dictionary<long, long> GvgOwners = new Dictionary<long, long>();   // map element → owning guild

		public long SecondsToNextDay()
		{
			long now = Now();
			return (Day(now) + 1) * 86400 - 9 * 3600 - now;
		}

		// ---- raid ----

		public bool RaidPrologueCleared(User u)
		{
			return Master.EventQuests.Where(q => q.category == Server.EventRaidPrologue).All(q => u.ClearedQuests.Contains(q.id));
		}

		public void SpawnRaidBoss(User u)
		{
			if (!RaidPrologueCleared(u)) return;
			if (RaidBosses.Any(b => b.Owner == u.Id && b.Hp > 0 && b.Limit > Now())) return;
			int level = 1 + RaidBosses.Count(b => b.Owner == u.Id);
			int hp = 3000 + 1000 * level;
			RaidBosses.Add(new RaidBoss { Seq = nextRaidSeq++, Owner = u.Id, Level = level, MaxHp = hp, Hp = hp, Limit = Now() + 3 * 3600 });
		}

		public List<RaidBoss> RaidBossesOf(User u)
		{
			return RaidBosses.Where(b => (b.Owner == u.Id || b.Helpers.Contains(u.Id)) && (b.Hp > 0 ? b.Limit > Now() : !b.Seen.Contains(u.Id))).ToList();
		}

		public RaidBossContainer RaidBossView(User u, RaidBoss b)
		{
			var owner = FindUser(b.Owner);
			long now = Now();
			return new RaidBossContainer
			{
				raid_id = Server.RaidId, level = b.Level, max_hp = b.MaxHp, hp = b.Hp, name = "グリフォン", cardno = 0, army_type = 7, elementType = b.Seq % 5,
				owner_user_id = b.Owner, boss_seq_id = b.Seq, owner_user_name = owner != null ? owner.Name : "", limit_time = Math.Max(0, b.Limit - now), end_time = b.Limit,
				new_flag = b.Damage.ContainsKey(u.Id) ? 0 : 1, status = b.Hp <= 0 ? 1 : 0, owner_user_status = b.Owner == u.Id ? 1 : 0,
				attacker_list = b.Damage.Select(kv => new RaidFriendContainer { user_id = kv.Key, name = FindUser(kv.Key) != null ? FindUser(kv.Key).Name : "", damage = kv.Value }).ToArray(),
				get_rewards = new PresentContainer[0]
			};
		}

		/// <summary>The most TP that recovers with time: what jewel TP leaves of the cap, as the client fills it.</summary>
		static double TpCap(User u)
		{
			return Server.TpMax - Math.Min(u.JuelTp, Server.TpMax);
		}

		public void TickTp(User u)
		{
			long now = NowMs();
			double max = TpCap(u);
			if (u.Tp >= max) { u.TpTime = now; return; }
			long gained = (now - u.TpTime) / (Server.TpRecoverSec * 1000);
			if (gained > 0)
			{
				u.Tp = Math.Min(max, u.Tp + gained);
				u.TpTime += gained * Server.TpRecoverSec * 1000;
			}
		}

		public RaidInfoContainer RaidInfo(User u)
		{
			TickTp(u);
			long now = Now();
			double missing = TpCap(u) - u.Tp;
			long next = missing <= 0 ? 0 : Server.TpRecoverSec - (NowMs() - u.TpTime) / 1000;
			return new RaidInfoContainer
			{
				raid_id = Server.RaidId, num_boss_self = RaidBosses.Count(b => b.Owner == u.Id && b.Hp > 0), num_boss_help = RaidBosses.Count(b => b.Helpers.Contains(u.Id) && b.Hp > 0),
				num_boss_help_first = RaidBosses.Count(b => b.Helpers.Contains(u.Id) && b.Hp > 0 && !b.Damage.ContainsKey(u.Id)), killer_card_ids = new int[0], is_active = 1,
				start_date = Date(now - 86400), end_date = Date(now + 30 * 86400), is_clear_pre_quest = RaidPrologueCleared(u) ? 1 : 0,
				appeared_boss = RaidBosses.Any(b => b.Owner == u.Id && b.Hp > 0) ? 1 : 0, cost_type = 1,
				tp = new RaidTpContainer { tp = Math.Floor(u.Tp), juel_tp = u.JuelTp, recovery_time_one = Server.TpRecoverSec, recovery_time = next, recovery_time_ut = next > 0 ? now + next + ((long)missing - 1) * Server.TpRecoverSec : 0 }	// the time TP is full again
			};
		}

		// ---- musou ----

		public void TickBp(User u)
		{
			long now = NowMs();
			if (Day(now / 1000) != u.FreeRestDay) { u.FreeRestDay = Day(now / 1000); u.FreeRests = 1; }
			if (u.Bp >= Server.BpMax) { u.BpTime = now; return; }
			long gained = (now - u.BpTime) / (Server.BpRecoverSec * 1000);
			if (gained > 0)
			{
				u.Bp = (int)Math.Min(Server.BpMax, u.Bp + gained);
				u.BpTime += gained * Server.BpRecoverSec * 1000;
			}
		}

		public MusouInfoContainer MusouInfo(User u)
		{
			TickBp(u);
			long now = Now();
			long next = u.Bp >= Server.BpMax ? 0 : Server.BpRecoverSec - (NowMs() - u.BpTime) / 1000;
			return new MusouInfoContainer
			{
				musou_id = Server.MusouId, start_date = now - 86400, end_date = now + 30 * 86400, bp = u.Bp, max_bp = Server.BpMax,
				bp_recovery_time = next, max_bp_recovery_time = next == 0 ? 0 : next + (Server.BpMax - u.Bp - 1) * Server.BpRecoverSec,
				num_free_rest = u.FreeRests, free_rest_reset_time = SecondsToNextDay(), killer_cards = new MusouKillerContainer[0]
			};
		}

		public StoryEventInfoContainer StoryEventInfo()
		{
			return new StoryEventInfoContainer { event_storyquest_id = Server.StoryEventId, feever_stat = 0, sp_card_ids = new int[0], sp_card_point_rate = 1f };
		}

		// ---- guild battle: three rounds a day (Japan time 12:00, 19:00, 22:00, half an hour each) ----

		static readonly int[] GvgHours = { 12, 19, 22 };
		const int GvgMinutes = 30;

		long RoundStart(int round)
		{
			return MapStart(Day(Now()) * 10 + round);
		}

		/// <summary>The map of the round running now (day * 10 + round), -1 between rounds.</summary>
		long GvgRound()
		{
			return Enumerable.Range(0, GvgHours.Length).Where(r => Now() >= RoundStart(r) && Now() < RoundStart(r) + GvgMinutes * 60).Select(r => Day(Now()) * 10 + r).DefaultIfEmpty(-1).First();
		}

		public bool GvgRunning()
		{
			long now = Now();
			for (int r = 0; r < GvgHours.Length; r++)
				if (now >= RoundStart(r) && now < RoundStart(r) + GvgMinutes * 60) return true;
			return false;
		}

		public long GvgRestTime()
		{
			long now = Now();
			for (int r = 0; r < GvgHours.Length; r++)
				if (now >= RoundStart(r) && now < RoundStart(r) + GvgMinutes * 60) return RoundStart(r) + GvgMinutes * 60 - now;
			return 0;
		}

		public GvgInfoContainer GvgInfo(User u)
		{
			long now = Now();
			int n = GvgHours.Length;
			var info = new GvgInfoContainer
			{
				gvg_time_start = new long[n], gvg_time_end = new long[n], gvg_time_start_ut = new long[n], gvg_time_end_ut = new long[n],
				gvg_join_flag = new int[n], gvg_ranking_list = Clans.Values.OrderByDescending(c => c.Rate).Select((c, i) => new GvgRankingContainer { clan_id = c.Id, clan_name = c.Name, rank = i + 1, num_win = c.Win, num_lose = c.Lose, total_point = c.Rate }).ToArray(),
				is_event = 0, is_get_campaign_reward = 0, get_campaign_reward_status = 0
			};
			for (int r = 0; r < n; r++)
			{
				long start = RoundStart(r), end = start + GvgMinutes * 60;
				info.gvg_time_start_ut[r] = start;
				info.gvg_time_end_ut[r] = end;
				info.gvg_time_start[r] = (start - now) * 1000;   // offsets from now, in ms (the client's IsGVGTime)
				info.gvg_time_end[r] = (end - now) * 1000;
				info.gvg_join_flag[r] = u.ClanId != 0 ? 1 : 0;
			}
			return info;
		}

		/// <summary>The last round the player's guild fought (took a base in), once it is over; map -1 when there is none.</summary>
		public GvgResultContainer GvgResult(User u)
		{
			var mine = FindClan(u.ClanId);
			var enemy = GvgEnemy(u);
			long map = mine == null ? -1 : GvgOwners.Where(kv => kv.Value == mine.Id && MapStart(kv.Key / 100) + GvgMinutes * 60 <= Now()).Select(kv => kv.Key / 100).DefaultIfEmpty(-1).Max();
			if (map < 0) return new GvgResultContainer { map_id = -1, enemy_clan_name = "", fine_player_name = "" };
			int got = Enumerable.Range(1, GvgElements).Count(e => GvgOwner(map, e, mine, enemy) == mine.Id), lost = Enumerable.Range(1, GvgElements).Count(e => enemy != null && GvgOwner(map, e, mine, enemy) == enemy.Id);
			var best = mine.Members.Select(FindUser).Where(x => x != null).OrderByDescending(x => x.GvgPoint).First();
			return new GvgResultContainer
			{
				prev_position = (short)(map % 10), status = got > lost ? 0 : got < lost ? 1 : 2, map_id = map, enemy_clan_id = enemy != null ? enemy.Id : 0, enemy_clan_name = enemy != null ? enemy.Name : "",
				get_gvg_point = got * 100, enemy_gvg_point = lost * 100, get_element_num = got, enemy_element_num = lost, fine_player_name = best.Name
			};
		}

		/// <summary>When the round of a map (day * 10 + round) starts.</summary>
		static long MapStart(long map)
		{
			return map / 10 * 86400 - 9 * 3600 + GvgHours[map % 10] * 3600;
		}

		/// <summary>Who holds a base of a map: the one who took it, else each guild its castle (1 ours, 11 theirs), else nobody (-1).</summary>
		long GvgOwner(long map, int e, Clan mine, Clan enemy)
		{
			long owner;
			return GvgOwners.TryGetValue(map * 100 + e, out owner) ? owner : e == 1 && mine != null ? mine.Id : e == GvgElements && enemy != null ? enemy.Id : -1;
		}

		/// <summary>The player's AP in the round running now: full at the start of each round (and between rounds).</summary>
		public int GvgAp(User u)
		{
			long round = GvgRound();
			if (round < 0 || u.GvgApRound != round) { u.GvgApRound = round; u.GvgAp = Server.GvgApMax; u.GvgCombo = 0; }
			return u.GvgAp;
		}

		/// <summary>The spirit a player's run of won battles in a round brings to the next (GvgConst's step and cap).</summary>
		public int GvgBoostSp(User u)
		{
			GvgAp(u);
			return Math.Min(GvgConst.SP_BOOST_MAX, GvgConst.SP_BOOST_VALUE * u.GvgCombo);
		}

		public Clan GvgEnemy(User u)
		{
			return Clans.Values.Where(c => c.Id != u.ClanId).OrderBy(c => c.Id).FirstOrDefault();
		}

		public List<GvgTodayScheduleListContainer> GvgSchedule(User u)
		{
			var mine = FindClan(u.ClanId);
			var enemy = GvgEnemy(u);
			long now = Now();
			var list = new List<GvgTodayScheduleListContainer>();
			for (int r = 0; r < GvgHours.Length; r++)
			{
				long start = RoundStart(r), end = start + GvgMinutes * 60;
				int status = now < start ? 0 : now < end ? 1 : 2;
				long mapId = Day(now) * 10 + r;
				var elements = new List<GvgMapElementContainer>();
				// the client's map: element 1 the left castle (ours), 11 the right castle (theirs), 2..10 the bases "a".."i";
				// clan -1 is a neutral base (GuildBattleNode, GuildMenuSchedule)
				for (int e = 1; e <= GvgElements; e++)
				{
					long owner = GvgOwner(mapId, e, mine, enemy);
					elements.Add(new GvgMapElementContainer
					{
						element_id = e, clan_id = owner, maxhp = 1000, hp = 1000, maxdp = 100, dp = 100, owner_user_id = 0, owner_user_name = "",
						owner_card_id = 0, quest_id = Master.GvgQuest.id, state = 0, shelter = e == 1 || e == GvgElements ? 1 : 0, event_id = 0,
						connect = new long[] { e - 1, e + 1 }.Where(x => x >= 1 && x <= GvgElements).ToArray(), attackStatus = new GvgMapAttackContainer[0]
					});
				}
				int myPoint = mine != null ? elements.Count(x => x.clan_id == mine.Id) * 100 : 0;
				int theirPoint = enemy != null ? elements.Count(x => x.clan_id == enemy.Id) * 100 : 0;
				list.Add(new GvgTodayScheduleListContainer
				{
					clan_name = enemy != null ? enemy.Name : "", get_gvg_point = myPoint, enemy_gvg_point = theirPoint, status = status,
					start_date = Date(start), end_date = Date(end), enemy_clan = enemy != null ? ClanList(enemy) : null, gvg_status = status,
					gvg_map = new GvgMapContainer
					{
						map_id = mapId, mapst_id = 1, name = "第" + (r + 1) + "戦", message = "", map_bg_id = 1, up_unit_element = 0, up_unit_percent = 0,
						down_unit_element = 0, down_unit_percent = 0, road_list = elements.Select(x => x.element_id).ToArray(),
						atack_list = elements.Where(x => mine == null || x.clan_id != mine.Id).Select(x => x.element_id).ToArray(),
						defence_list = elements.Where(x => mine != null && x.clan_id == mine.Id).Select(x => x.element_id).ToArray(), element_list = elements.ToArray()
					}
				});
			}
			return list;
		}

		public const int GvgElements = 11;

		public void GvgTake(User u, long elementId)
		{
			// the base of the round running now
			long map = GvgRound();
			if (u.ClanId != 0 && elementId != 0 && map >= 0) GvgOwners[map * 100 + elementId] = u.ClanId;
		}
	}
}
