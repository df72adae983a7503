// Stand-in for the game's server: quest lists, supporters, quest start / progress / clear / game over /
// continue, life-point recovery, story scripts, hero (card) quests.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;

namespace GameServer
{
	public partial class Server
	{
		// event categories the client looks for (QuestMenu): daily 1, story 3, drop 5, raid prologue 6, Round1 101
		public const int EventDaily = 1, EventStory = 3, EventDrop = 5, EventRaidPrologue = 6, EventRound1 = 101;
		// quest categories the battle reads (BattleRoot): GvG 2, raid 7, musou 9
		public const int QuestGvg = 2, QuestRaid = 7, QuestMusou = 9;

		void RegisterQuest()
		{
			Api("GetQuestListCompress", c =>
			{
				var u = c.User;
				var w = c.World;
				return new Answer
				{
					["questlist"] = w.QuestMaps(u), ["exquestlist"] = new QuestMapContainer[0],
					["guerrillalist"] = new EventQuestContainer[0], ["dailylist"] = w.EventList(u, EventDaily), ["storylist"] = w.EventList(u, EventStory),
					["droplist"] = w.EventList(u, EventDrop), ["raidlist"] = w.EventList(u, EventRaidPrologue), ["musoulist"] = new EventQuestContainer[0],
					["splist"] = w.EventList(u, EventRound1), ["splist2"] = w.EventList(u, EventStory),
					["url_list"] = Master.BundleList(), ["raid_info"] = new[] { w.RaidInfo(u) }, ["user_base"] = w.BaseList(u)
				};
			});

			Api("GetNormalQuestList", c => new Answer
			{
				["questlist"] = new object[0], ["exquestlist"] = new object[0], ["url_list"] = Master.BundleList(),
				["raid_info"] = new[] { c.World.RaidInfo(c.User) }, ["user_base"] = c.World.BaseList(c.User)
			});

			Api("GetEventList", c => new Answer { ["event_list"] = new object[0] });

			Api("GetDailyQuestTop", c => new Answer { ["quest_list"] = c.World.EventList(c.User, EventDaily) });

			Api("GetQuestSupporterList", c => new Answer { ["support_user_list"] = c.World.Supporters(c.User) });

			Api("StartQuest", c =>
			{
				var u = c.User;
				var w = c.World;
				var q = Master.Quest(c.Req.Int("quest_id"));
				int deck = c.Req.Int("deck");
				if (q == null || !Master.QuestOpen(u, q)) return w.StartFailed(u, 1);
				w.TickLp(u);
				if (Math.Floor(u.Lp) < q.cost) return w.StartFailed(u, 2);
				if (u.Badges.Count > w.BadgeMax(u)) return w.StartFailed(u, 11);
				if (u.Presents.Count > 200) return w.StartFailed(u, 12);
				if (w.DeckCards(u, deck).Count == 0) return w.StartFailed(u, 3);
				u.Lp -= q.cost;
				return w.StartBattle(u, q, deck, c.Req.Long("support_id"), "quest");
			});

			Api("ProcessQuest", c => new Answer(c.User.QuestId != 0 ? 0 : 1));

			Api("ClearQuest", c =>
			{
				var u = c.User;
				var w = c.World;
				int id = c.Req.Int("quest_id");
				if (u.QuestId == 0 || (id != 0 && id != u.QuestId) || u.QuestKind != "quest")
					return new Answer(1) { ["user_base"] = w.BaseList(u), ["user_card_list"] = u.Cards, ["user_deck_list"] = u.Decks, ["lv_up_user"] = new QuestLvUpUserContainer[0], ["lv_up_card_list"] = new QuestLvUpCardContainer[0] };
				var q = Master.Quest(u.QuestId);
				var answer = w.FinishBattle(u, q, c.Req.Int("clear_time"));
				u.ClearedQuests.Add(q.id);
				w.Count(u, Master.RecordQuestClear);
				string novel = q.novel_after != null && q.novel_after != "0.0" ? q.novel_after : "";
				answer["novel"] = novel.Length > 0;
				answer["novel_id"] = novel;
				answer["is_encount_raid"] = 0;
				return answer;
			});

			Api("GameOver", c =>
			{
				var u = c.User;
				u.QuestId = 0;
				u.QuestKind = null;
				return new Answer();
			});

			Api("ContinueQuest", c =>
			{
				var u = c.User;
				if (u.QuestId == 0) return new Answer(3) { ["juel"] = u.Juel };
				if (u.Juel < Master.ContinueJuel) return new Answer(2) { ["juel"] = u.Juel };
				u.Juel -= Master.ContinueJuel;
				u.QuestContinued = true;
				return new Answer { ["juel"] = u.Juel };
			});

			Api("SendQuestRecord", c => new Answer());

			Api("RestHp", c =>
			{
				var u = c.User;
				var w = c.World;
				w.TickLp(u);
				if (u.Lp >= World.MaxLp(u)) return new Answer(2) { ["user_base"] = w.BaseList(u) };
				if (u.Juel < Master.RestHpJuel) return new Answer(1) { ["user_base"] = w.BaseList(u) };
				u.Juel -= Master.RestHpJuel;
				u.Lp = World.MaxLp(u);
				u.LpTime = World.NowMs();
				return new Answer { ["user_base"] = w.BaseList(u) };
			});

			// ---- story ----

			Api("GetNovel", c =>
			{
				string id = c.Req.Str("novel_id");
				string script = Novel(id, c.Session != null && c.Session.User != null);
				// the characters ("$chr"/"$chn" + id + face) and backgrounds ("$bgi" + id) the script shows, which the client loads first
				int[] Named(string pattern) => System.Text.RegularExpressions.Regex.Matches(script, pattern).Select(m => int.Parse(m.Groups[1].Value)).Distinct().ToArray();
				return new Answer { ["loadimglist"] = Named(@"\$ch[rn](\d{3})\d"), ["loadbgilist"] = Named(@"\$bgi(\d{3})"), ["loadbgmlist"] = new int[0], ["noveldata"] = script };
			});

			Api("GetQuestNovelList", c =>
			{
				var u = c.User;
				var chapters = Master.Quests.Where(q => u.ClearedQuests.Contains(q.id)).GroupBy(q => q.area)
					.Select(g => new ChapterContainer { chapter_title = Master.Areas.First(a => a.id == g.Key).name, novel_no = g.Select(q => "1" + q.id.ToString("D6")).ToArray() }).ToArray();
				return new Answer
				{
					["normalnovellist"] = new[] { new StoryContainer { event_title = Master.Countries[0].name, chapter = chapters } },
					["eventnovellist"] = new StoryContainer[0], ["heronovellist"] = new StoryContainer[0]
				};
			});

			// ---- hero (card) quests: a quest for each kind of card owned ----

			Api("GetCardQuestList", c =>
			{
				var u = c.User;
				var roots = u.Cards.Select(x => x.root_id).Distinct().OrderBy(x => x);
				var list = roots.Select(r =>
				{
					var m = Master.Card(r);
					int questId = 9000 + r % 1000;
					return new CardQuestContainer
					{
						card_root_id = r, card_no = m.cardno, army_type = m.army_type, elementType = m.elementType, rarity = m.rarity,
						card_story_id = u.ClearedQuests.Contains(questId) ? 1 : 0, card_story_id_middle = 1, card_story_id_max = 1,
						require_msg = "", /* owned: open (the client shows a non-empty one as the unmet condition) */ reward_msg = "ジュエル5個", ex_msg = "", quest_id = questId, cost = 5,
						novel_part1 = new string[0], novel_part2 = new string[0]
					};
				}).ToList();
				return new Answer { ["quest_list"] = list };
			});
		}

		/// <summary>A story script in the client's novel format ('$' + three-letter command + fixed-width argument;
		/// "$nex" ends a page, the last one too, and waits for a tap; "$end" ends the story at once). The tutorial's scripts run before login, with the client's own tutorial cast (0 the player, 1 ミンティー).</summary>
		static string Novel(string id, bool loggedIn)
		{
			string me = loggedIn ? "$tal000" : "", friend = loggedIn ? "$tal001" : "";
			switch (id)
			{
				case "000000a": return "$bgi001$chr0010$tal001遠い昔、世界は召喚士たちに守られていた。$nex$nam、あなたも召喚士の一人。$nex戦士を呼び、魔物から村を守ってください。$nex$end";
				case "000000b": return "$bgi001$chr0010$tal001見事な戦いでした。$nex次はあなたの名前を教えてください。$nex$end";
				case "000000c": return "$bgi001$chr0010$tal001$namさん、よろしくお願いします。$nex旅の準備はできました。$nex$end";
				case "000000d": return "$bgi001$chr0010$tal001さあ、冒険の始まりです。$nex$end";
				default: return "$bgi001$chr0010" + friend + "この先に魔物の気配がある。$nex" + me + "みんな、行こう！$nex$end";   // the client loads the cast and background first (StoryManager.LoadData)
			}
		}
	}

	public partial class World
	{
		public QuestDataContainer QuestData(User u, DbResQuest q)
		{
			return new QuestDataContainer
			{
				name = q.name, info = q.name + "を進もう。", disp_new = !u.ClearedQuests.Contains(q.id), disp_clear = Master.Ranks(q).Select(r => u.ClearedQuests.Contains(r.id)).ToArray(),
				quest = Master.Ranks(q), ext_bundle_url = new string[0]
			};
		}

		/// <summary>The normal quests the player can see: open ones only, by country and area.</summary>
		public List<QuestMapContainer> QuestMaps(User u)
		{
			return Master.Countries.Select(country => new QuestMapContainer
			{
				country = country,
				area = Master.Areas.Where(a => a.country == country.id)
					.Select(a => new QuestAreaContainer { area = a, quest = Master.Quests.Where(q => q.area == a.id && Master.QuestOpen(u, q)).Select(q => QuestData(u, q)).ToArray() })
					.Where(a => a.quest.Length > 0).ToArray()
			}).ToList();
		}

		public List<EventQuestContainer> EventList(User u, int category)
		{
			return Master.Events.Where(e => e.category == category)
				.Select(e => new EventQuestContainer { eventdata = e, quest = Master.EventQuests.Where(q => q.event_id == e.questlist_event_id).Select(q => QuestData(u, q)).ToArray() })
				.ToList();
		}

		/// <summary>The players who lend their support card: friends first, then the server's own players.</summary>
		public List<SupportUserListContainer> Supporters(User u)
		{
			return Users.Values.Where(x => x.Id != u.Id && !u.Blacklist.Contains(x.Id) && (u.Friends.Contains(x.Id) || x.Npc))
				.OrderByDescending(x => u.Friends.Contains(x.Id)).Take(10).Select(x =>
				{
					var card = Card(x, x.SupportUserCardId) ?? x.Cards[0];
					var row = ListRow<SupportUserListContainer>(x);
					row.leader_card_id = card.card_id;
					row.army_type = card.army_type;
					row.elementType = card.elementType;
					row.card_level = card.level;
					row.point = u.Friends.Contains(x.Id) ? 10 : 5;
					row.is_friend = u.Friends.Contains(x.Id) ? 1 : 0;
					row.is_npc = x.Npc ? 1 : 0;
					row.sp = card.sp;
					row.rarity = card.rarity;
					row.evo_lv = card.evo_lv;
					row.evo_max = card.evo_max;
					row.card_max_level = card.max_level;
					row.last_atk = card.last_atk;
					row.last_def = card.last_def;
					row.last_hp = card.last_hp;
					row.leader_skill_name = card.leader_skill_name;
					row.leader_skill_summary = card.leader_skill_summary;
					return row;
				}).ToList();
		}

		public Answer StartFailed(User u, int rescode)
		{
			return new Answer(rescode) { ["user_base"] = BaseList(u) };
		}

		/// <summary>Starts a battle: the party of the deck (in place order) and the supporter's card, the enemies,
		/// the map, and the rewards (exp, money, drops) that ClearQuest then grants.</summary>
		public Answer StartBattle(User u, DbResQuest q, int deck, long supportId, string kind)
		{
			var party = DeckCards(u, deck).Select(id => Card(u, id)).Where(x => x != null).ToList();
			foreach (var d in u.Decks) d.is_active = d.deck_id == deck ? 1 : 0;
			u.ActiveDeck = deck;
			var supporter = FindUser(supportId);
			var cards = party.Select(BattleData.BattleCard).ToList();
			if (supporter != null)
			{
				var sc = Card(supporter, supporter.SupportUserCardId) ?? supporter.Cards[0];
				cards.Add(BattleData.BattleCard(sc));
			}
			u.QuestId = q.id;
			u.QuestKind = kind;
			u.QuestSupport = supporter != null ? supporter.Id : 0;
			u.QuestDeck = deck;
			u.QuestContinued = false;
			int seed = q.id;
			var drops = new List<UserItemContainer>();
			if (q.id % 2 == 1) drops.Add(ItemView(u, Master.ItemEvoStone + q.id % 5));
			var cardDrops = new List<MasterCardContainer>();
			if (q.setpos == 3) cardDrops.Add(Master.Card(Master.StarterCards[q.id % Master.StarterCards.Length]));
			u.QuestDrops = drops.Select(d => d.item_id).ToList();
			u.QuestCardDrops = cardDrops.Select(d => d.card_id).ToList();
			u.QuestMoney = 50 * q.lv + 100;
			u.QuestExp = q.exp;
			return new Answer
			{
				["quest"] = new[] { q }, ["map_xml"] = BattleData.MapXml(1), ["formation_xml"] = BattleData.FormationXml(3, 2),
				["quest_card_list"] = cards, ["quest_deck_list"] = party.Select(x => x.user_card_id).ToList(),
				["clan_equip_list"] = new[] { ClanEquipBattle(u) },
				["quest_enemy_list"] = BattleData.Enemies(q.lv, seed), ["quest_boss_list"] = BattleData.Bosses(q.lv, seed, kind == "raid" ? 5 : 1),
				["get_exp"] = u.QuestExp, ["get_money"] = u.QuestMoney, ["get_orb"] = 0, ["get_ap"] = 0, ["get_juel"] = 0, ["get_ticket"] = 0,
				["quest_item_list"] = drops, ["quest_badge_list"] = new UserBadgeContainer[0], ["quest_get_card_list"] = cardDrops,
				["user_base"] = BaseList(u), ["collaboration_type"] = 0
			};
		}

		/// <summary>Grants a won battle: user and card exp, money, the drops, the supporter's friend points.</summary>
		public Answer FinishBattle(User u, DbResQuest q, int clearTime)
		{
			int beforeFriendMax = FriendMax(u);
			int beforeRank = u.Rank;
			AddUserExp(u, u.QuestExp);
			var lvUp = new List<QuestLvUpCardContainer>();
			foreach (long id in DeckCards(u, u.QuestDeck))
			{
				var card = Card(u, id);
				if (card == null) continue;
				int prev = card.exp;
				AddCardExp(card, u.QuestExp);
				lvUp.Add(new QuestLvUpCardContainer { user_card_id = id, prev_exp = prev, get_exp = card.exp - prev, after_lv = card.level });
			}
			int timeBonus = clearTime > 0 && clearTime < 120 ? 100 : 0;
			u.Money += u.QuestMoney + timeBonus;
			foreach (int item in u.QuestDrops) AddItem(u, item, 1);
			foreach (int card in u.QuestCardDrops) GiveCard(u, card);
			var supporter = FindUser(u.QuestSupport);
			if (supporter != null) u.FriendPoint += u.Friends.Contains(supporter.Id) ? 10 : 5;
			var deckIds = DeckCards(u, u.QuestDeck);
			u.QuestId = 0;
			u.QuestKind = null;
			return new Answer
			{
				["lv_up_user"] = new[] { new QuestLvUpUserContainer { get_exp = q.exp, after_lv = u.Rank, before_friend_max = beforeFriendMax, after_friend_max = FriendMax(u) } },
				["lv_up_card_list"] = lvUp, ["lv_up_deck_list"] = deckIds, ["timebonus_money"] = timeBonus, ["timebonus_orb"] = 0,
				["user_base"] = BaseList(u), ["user_card_list"] = u.Cards, ["user_deck_list"] = u.Decks
			};
		}
	}
}
