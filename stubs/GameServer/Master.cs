// Stand-in for the game's server: its own small master data (a few plain cards, items, badges, quests, gachas,
// shop goods, trophies, emblems, missions, a campaign, banners), made here, in the shapes of the client's containers.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;

namespace GameServer
{
	public static class Master
	{
		// present / reward contents types (the client's PresentContainer.CONTENT_TYPE)
		public const int ContentsMoney = 0, ContentsOrb = 1, ContentsCard = 2, ContentsBadge = 3, ContentsItem = 4,
			ContentsJuel = 5, ContentsMedal = 6, ContentsFriend = 10;

		public const int DeckCount = 8;   // the client's deck table is [8 decks, 4 places]
		public const int DeckSize = 4;
		public const int MaxRank = 99;
		public const int FriendMaxBase = 20;
		public const int BadgeMaxBase = 50;
		public const long LpRecoverMs = 300000;   // one life point a 5 minutes (the client's own default)
		public const int RestHpJuel = 1;   // RestWindow: "ジュエル1個を消費して"
		public const int ContinueJuel = 1;   // ContinueMenu: "ジュエル１個[-]...消費してコンティニュー"
		public const int FriendMaxJuel = 1, FriendMaxStep = 5, FriendMaxExMax = 150;   // OtherMenuFriendList: 1 jewel for 5 slots, up to 150
		public const int BadgeMaxJuel = 5, BadgeMaxStep = 10;
		public const int RestBpJuel = 1;
		public const int RestTpJuel = 1;

		// ---- cards ----

		public static readonly List<MasterCardContainer> Cards = new List<MasterCardContainer>();
		public static readonly List<EvolutionContainer> Evolutions = new List<EvolutionContainer>();
		public static readonly int[] StarterCards = { 1001, 1101, 1201, 1601, 1002 };
		public const int StarterGift = 1301;

		static readonly string[] RarityNames = { "N", "R", "HR", "SR", "SSR", "LR" };
		static readonly int[] MaxLevels = { 20, 30, 40, 50, 60, 70 };

		static void AddCard(int cardId, int root, int evoLv, int evoMax, int cardno, string name, int rarity, int army, int element, int hp, int atk, int def, string skill, string leaderSkill)
		{
			var c = new MasterCardContainer
			{
				card_id = cardId, root_id = root, cardno = cardno, evo_lv = evoLv, evo_max = evoMax, name_f = name, card_name = name,
				card_summary = name + "。", cv = "", illustrator = "", rarity = (short)rarity, army_type = army, critical = 5 + rarity,
				base_hp = hp, base_attack = atk, base_defense = def, growth_type = (short)(cardId % 3), leader_skill_id = 1 + rarity,
				skill_id = 1 + army, elementType = element, attackSpeed = 1.0f, evoOffsetX = 0, evoOffsetY = 0, card_sub = 0,
				skill_name = skill, skill_summary = skill + "で敵を攻撃する。", leader_skill_name = leaderSkill,
				leader_skill_summary = "味方の攻撃力を少し上げる。", rarity_name = RarityNames[rarity], sell_price = 100 * (rarity + 1) * evoLv,
				cost = 3 + rarity * 2, sp = 3, max_level = MaxLevels[rarity] + 5 * (evoLv - 1), awake_max = 5, g_state = 0, g_message = "",
				max_hp = (int)(hp * 1.5), max_attack = (int)(atk * 1.5), max_defense = (int)(def * 1.5), is_awake = 1	// every card takes its awakening item (UseAwakeItem), up to awake_max
			};
			Cards.Add(c);
		}

		static Master()
		{
			AddCard(1001, 1001, 1, 2, 177, "見習い剣士", 0, 0, 0, 520, 110, 60, "斬り払い", "剣の心得");
			AddCard(1002, 1001, 2, 2, 177, "剣士", 1, 0, 0, 640, 140, 75, "斬り払い", "剣の心得");
			AddCard(1101, 1101, 1, 2, 416, "見習い槍兵", 0, 1, 1, 600, 95, 70, "突き", "槍の心得");
			AddCard(1102, 1101, 2, 2, 416, "槍兵", 1, 1, 1, 730, 120, 88, "突き", "槍の心得");
			AddCard(1201, 1201, 1, 2, 272, "見習い弓兵", 0, 2, 2, 450, 120, 50, "連射", "弓の心得");
			AddCard(1202, 1201, 2, 2, 272, "弓兵", 1, 2, 2, 560, 150, 62, "連射", "弓の心得");
			AddCard(1301, 1301, 1, 2, 124, "騎士", 2, 3, 3, 780, 150, 90, "突撃", "騎士の誓い");
			AddCard(1302, 1301, 2, 2, 124, "聖騎士", 3, 3, 3, 950, 185, 112, "突撃", "騎士の誓い");
			AddCard(1401, 1401, 1, 2, 361, "魔術師", 3, 4, 4, 500, 200, 55, "火球", "魔の探究");
			AddCard(1402, 1401, 2, 2, 361, "大魔術師", 4, 4, 4, 610, 245, 68, "火球", "魔の探究");
			AddCard(1501, 1501, 1, 1, 177, "狂戦士", 4, 5, 0, 900, 230, 80, "乱舞", "猛者の咆哮");
			AddCard(1601, 1601, 1, 1, 416, "見習い飛兵", 0, 3, 1, 480, 105, 55, "急降下", "空の心得");
			foreach (var c in Cards.Where(x => x.evo_lv < x.evo_max))
			{
				var after = Cards.First(x => x.root_id == c.root_id && x.evo_lv == c.evo_lv + 1);
				Evolutions.Add(new EvolutionContainer
				{
					base_id = c.card_id, after_id = after.card_id, money = 1000 * (c.rarity + 1),
					material1 = ItemEvoStone + c.elementType, neednum1 = 1 + c.rarity, material2 = -1, neednum2 = 0, material3 = -1, neednum3 = 0
				});
			}
			MakeQuests();
			MakeGachas();
		}

		public static MasterCardContainer Card(int cardId)
		{
			return Cards.FirstOrDefault(c => c.card_id == cardId) ?? Cards[0];
		}

		/// <summary>Copies the master fields into a card of a derived container (user card, battle card, shop card).</summary>
		public static void CopyCard(MasterCardContainer m, MasterCardContainer c)
		{
			foreach (var f in typeof(MasterCardContainer).GetFields()) f.SetValue(c, f.GetValue(m));
		}

		public static T CardAs<T>(int cardId) where T : MasterCardContainer, new()
		{
			var c = new T();
			CopyCard(Card(cardId), c);
			return c;
		}

		// ---- exp tables ----

		/// <summary>Total exp a card needs to reach level n+1 (the client's ExpTbl[n].total).</summary>
		public static int CardExp(int n)
		{
			return n <= 0 ? 0 : 10 * n * (n + 1) / 2 * 5;
		}

		/// <summary>Total exp to reach rank n+1 (UserExpTbl[n].total).</summary>
		public static int UserExp(int n)
		{
			return n <= 0 ? 0 : 20 * n * (n + 1) / 2;
		}

		public static int UserHpMax(int rank)
		{
			return 20 + Math.Min(rank, MaxRank) / 2;
		}

		public static List<DbResCardExpTable> CardExpTable()
		{
			var list = new List<DbResCardExpTable>();
			for (int n = 0; n <= 120; n++) list.Add(new DbResCardExpTable { lv = n + 1, total = CardExp(n) });
			return list;
		}

		public static List<DbResUserExpTable> UserExpTable()
		{
			var list = new List<DbResUserExpTable>();
			for (int n = 0; n <= MaxRank; n++)
				list.Add(new DbResUserExpTable { id = n + 1, lv = n + 1, hpmax = UserHpMax(n + 1), next = UserExp(n + 1) - UserExp(n), total = UserExp(n) });
			return list;
		}

		// ---- items and badges ----

		public const int ItemGachaTicket = 1;
		public const int ItemBadgeStone = 2;
		public const int ItemAwakeFirst = 16;      // 16..20: awakening items for rarity 1..5 (the client's numbering)
		public const int ItemEvoStone = 31;         // 31..35: evolution stones by element
		public const int ItemMedal = 101;           // the medal gacha's medal (the client reads the gacha type 101 as its item id)

		public static readonly List<UserItemContainer> Items = new List<UserItemContainer>
		{
			new UserItemContainer { item_id = 1, item_name = "召喚チケット", item_type = 1, item_text = "召喚を1回行える。", get_id = 0, rarity = 2, elementType = 5, shop_flag = 0, use_flag = 0, priority = 1 },
			new UserItemContainer { item_id = 2, item_name = "強化石", item_type = 2, item_text = "バッジの強化に使う。", get_id = 0, rarity = 1, elementType = 5, shop_flag = 1, use_flag = 0, priority = 2 },
			new UserItemContainer { item_id = 16, item_name = "覚醒の書R", item_type = 3, item_text = "Rの戦士を覚醒させる。", get_id = 0, rarity = 1, elementType = 5, shop_flag = 1, use_flag = 1, priority = 3 },
			new UserItemContainer { item_id = 17, item_name = "覚醒の書HR", item_type = 3, item_text = "HRの戦士を覚醒させる。", get_id = 0, rarity = 2, elementType = 5, shop_flag = 1, use_flag = 1, priority = 3 },
			new UserItemContainer { item_id = 18, item_name = "覚醒の書SR", item_type = 3, item_text = "SRの戦士を覚醒させる。", get_id = 0, rarity = 3, elementType = 5, shop_flag = 1, use_flag = 1, priority = 3 },
			new UserItemContainer { item_id = 19, item_name = "覚醒の書SSR", item_type = 3, item_text = "SSRの戦士を覚醒させる。", get_id = 0, rarity = 4, elementType = 5, shop_flag = 0, use_flag = 1, priority = 3 },
			new UserItemContainer { item_id = 20, item_name = "覚醒の書LR", item_type = 3, item_text = "LRの戦士を覚醒させる。", get_id = 0, rarity = 5, elementType = 5, shop_flag = 0, use_flag = 1, priority = 3 },
			new UserItemContainer { item_id = 101, item_name = "召喚メダル", item_type = 1, item_text = "メダル召喚を1回行える。", get_id = 0, rarity = 2, elementType = 5, shop_flag = 0, use_flag = 0, priority = 1 },
			new UserItemContainer { item_id = 31, item_name = "赤の進化石", item_type = 4, item_text = "赤の戦士の進化に使う。", get_id = 0, rarity = 1, elementType = 0, shop_flag = 1, use_flag = 0, priority = 4 },
			new UserItemContainer { item_id = 32, item_name = "青の進化石", item_type = 4, item_text = "青の戦士の進化に使う。", get_id = 0, rarity = 1, elementType = 1, shop_flag = 1, use_flag = 0, priority = 4 },
			new UserItemContainer { item_id = 33, item_name = "緑の進化石", item_type = 4, item_text = "緑の戦士の進化に使う。", get_id = 0, rarity = 1, elementType = 2, shop_flag = 1, use_flag = 0, priority = 4 },
			new UserItemContainer { item_id = 34, item_name = "黄の進化石", item_type = 4, item_text = "黄の戦士の進化に使う。", get_id = 0, rarity = 1, elementType = 3, shop_flag = 1, use_flag = 0, priority = 4 },
			new UserItemContainer { item_id = 35, item_name = "紫の進化石", item_type = 4, item_text = "紫の戦士の進化に使う。", get_id = 0, rarity = 1, elementType = 4, shop_flag = 1, use_flag = 0, priority = 4 },
		};

		public static UserItemContainer Item(int itemId)
		{
			return Items.FirstOrDefault(i => i.item_id == itemId);
		}

		public static readonly List<UserBadgeContainer> Badges = new List<UserBadgeContainer>
		{
			new UserBadgeContainer { badge_id = 1, badge_name = "力のバッジ", badge_text = "攻撃力が上がる。", power = 1.0f, rarity = 1, cost = 1 },
			new UserBadgeContainer { badge_id = 2, badge_name = "守りのバッジ", badge_text = "防御力が上がる。", power = 1.0f, rarity = 1, cost = 1 },
			new UserBadgeContainer { badge_id = 3, badge_name = "命のバッジ", badge_text = "HPが上がる。", power = 1.5f, rarity = 2, cost = 2 },
		};

		/// <summary>Fills the name fields of a present from its contents.</summary>
		public static void DescribeContents(PresentContainer p)
		{
			switch (p.contents_type)
			{
				case ContentsMoney: p.name = "ゴールド"; p.unit_name = "G"; break;
				case ContentsOrb: p.name = "オーブ"; p.unit_name = "個"; break;
				case ContentsJuel: p.name = "ジュエル"; p.unit_name = "個"; break;
				case ContentsMedal: p.name = "メダル"; p.unit_name = "枚"; break;
				case ContentsFriend: p.name = "フレンド枠"; p.unit_name = "人"; break;
				case ContentsCard:
					var c = Card(p.contents_id);
					p.name = c.card_name; p.unit_name = "体"; p.card_id = c.card_id; p.element_type = c.elementType; p.army_type = c.army_type;
					break;
				case ContentsItem:
					var i = Item(p.contents_id);
					p.name = i != null ? i.item_name : "アイテム"; p.unit_name = "個"; p.item_id = p.contents_id;
					break;
				case ContentsBadge:
					var b = Badges.FirstOrDefault(x => x.badge_id == p.contents_id) ?? Badges[0];
					p.name = b.badge_name; p.unit_name = "個"; p.badge_id = (int)b.badge_id; p.badge_rarity = b.rarity;
					break;
			}
		}

		// ---- quests ----

		public static readonly List<DbResAreaCountry> Countries = new List<DbResAreaCountry>();
		public static readonly List<DbResAreaCity> Areas = new List<DbResAreaCity>();
		public static readonly List<DbResQuest> Quests = new List<DbResQuest>();
		public static readonly List<DbResQuest> EventQuests = new List<DbResQuest>();
		public static readonly List<QuestlistEventContainer> Events = new List<QuestlistEventContainer>();

		static void MakeQuests()
		{
			Countries.Add(new DbResAreaCountry { id = 1, name = "はじまりの国", summary = "旅の始まりの地。", icon_url = "", bg_url = "", icon_x = 0, icon_y = 0 });
			Areas.Add(new DbResAreaCity { id = 1, number = 1, country = 1, name = "草原", summary = "穏やかな草原。", area_pos_x = -120, area_pos_y = 40, name_plate_url = "", reward = "", element = 2 });
			Areas.Add(new DbResAreaCity { id = 2, number = 2, country = 1, name = "森", summary = "深い森。", area_pos_x = 120, area_pos_y = -40, name_plate_url = "", reward = "", element = 1 });
			int id = 101;
			foreach (var area in Areas)
				for (int pos = 1; pos <= 3; pos++, id++)
					Quests.Add(Quest(id, area.id, pos, 0, 0, area.name + " " + pos, 2 + pos + area.id, 20 * pos * area.id, pos == 1 ? "1" + id.ToString("D6") : "0.0"));
			// events (the client's categories: daily 1, story 3, drop 5, raid prologue 6)
			Events.Add(EventData(1, Server.EventDaily, "曜日の試練"));
			Events.Add(EventData(2, Server.EventStory, "物語の章"));
			Events.Add(EventData(3, Server.EventDrop, "宝探し"));
			Events.Add(EventData(4, Server.EventRaidPrologue, "レイド前哨戦"));
			Events.Add(EventData(5, Server.EventRound1, "ラウンドワン"));	// Round1 (its own deck of lent cards)
			EventQuests.Add(Quest(5001, 0, 1, 1, Server.EventDaily, "曜日の試練", 5, 60, "0.0"));
			EventQuests.Add(Quest(6001, 0, 1, 2, Server.EventStory, "物語の章 第一話", 5, 60, "1006001"));
			EventQuests.Add(Quest(6002, 0, 2, 2, Server.EventStory, "物語の章 第二話", 5, 80, "0.0"));
			EventQuests.Add(Quest(7001, 0, 1, 3, Server.EventDrop, "宝探し", 5, 60, "0.0"));
			EventQuests.Add(Quest(8001, 0, 1, 4, Server.EventRaidPrologue, "レイド前哨戦", 5, 60, "0.0"));
			EventQuests.Add(Quest(9101, 0, 1, 5, Server.EventRound1, "ラウンドワン 第一戦", 5, 60, "0.0"));
			RaidQuest.timelimit = 180;	// the raid boss is fought against the clock
		}

		// the battles of the events: guild battle (category 2), raid boss (7), musou (9)
		public static readonly DbResQuest GvgQuest = Quest(9201, 0, 1, 0, Server.QuestGvg, "ギルドバトル", 0, 30, "0.0");
		public static readonly DbResQuest RaidQuest = Quest(9701, 0, 1, 4, Server.QuestRaid, "レイドボス", 0, 50, "0.0");
		public static readonly DbResQuest MusouQuest = Quest(9901, 0, 1, 0, Server.QuestMusou, "無双", 0, 40, "0.0");

		static DbResQuest Quest(int id, int area, int pos, int eventId, int category, string name, int cost, int exp, string novel)
		{
			return new DbResQuest
			{
				id = id, area = area, setpos = pos, questrank = 1, event_id = eventId, category = category, subcategory = 0,
				element1 = 0, element2 = 1, lv = pos * 3 + area, name = name, cost = cost, exp = exp, hidden = 0, iscontinue = 1,
				novel_prev = novel, novel_after = "0.0", battlebg = 0, bgm_normal = 0, bgm_boss = 0, map_xml = "map" + id, formation_xml = "formation" + id,
				banner_url = "", timelimit = 0, opt = 0, hero_id = 0
			};
		}

		static QuestlistEventContainer EventData(int id, int category, string name)
		{
			long now = World.Now();
			return new QuestlistEventContainer
			{
				questlist_event_id = id, category = category, name = name, title = name, summary = name + "に挑もう。",
				start_date = now - 86400, end_date = now + 30 * 86400, title_url = "", reward = "", bd_url = "", element = 0, option = 0,
				next_reward = null, quest_point = 0, next_point = 0, webview_url = "", banner_url = "", deco_url = new string[0], atlas_url = "",
				text_1 = "", text_2 = ""
			};
		}

		public static DbResQuest Quest(int id)
		{
			return Quests.FirstOrDefault(q => q.id == id) ?? EventQuests.FirstOrDefault(q => q.id == id) ?? RankQuest(id) ?? HeroQuest(id);
		}

		/// <summary>A normal or event quest's three ranks (easy, normal, hard), as the client's mission pages show them:
		/// the quest itself, then 10000 + id and 20000 + id, dearer and stronger.</summary>
		public static DbResQuest[] Ranks(DbResQuest q)
		{
			if (!Quests.Contains(q) && !EventQuests.Contains(q)) return new[] { q };
			return new[] { q, RankQuest(10000 + q.id), RankQuest(20000 + q.id) };
		}

		static DbResQuest RankQuest(int id)
		{
			int rank = id / 10000;
			var q = rank == 1 || rank == 2 ? Quests.Concat(EventQuests).FirstOrDefault(x => x.id == id % 10000) : null;
			if (q == null) return null;
			var r = Quest(id, q.area, q.setpos, q.event_id, q.category, q.name, q.cost + 2 * rank, q.exp * (rank + 1), q.novel_prev);
			r.questrank = rank + 1;
			r.lv = q.lv + 5 * rank;
			return r;
		}

		/// <summary>The hero (card) quests: 9000 + the card's root id.</summary>
		static DbResQuest HeroQuest(int id)
		{
			if (id < 9000 || id >= 9200 || !Cards.Any(c => c.root_id % 1000 == id - 9000)) return null;
			var q = Quest(id, 0, 1, 0, 0, "英雄の試練", 5, 80, "0.0");
			q.hero_id = Cards.First(c => c.root_id % 1000 == id - 9000).root_id;
			return q;
		}

		/// <summary>A quest is open when it is the first one or the one before it (in its list) is cleared.</summary>
		public static bool QuestOpen(User u, DbResQuest q)
		{
			if (q.event_id != 0 || q.hero_id != 0) return true;
			int i = Quests.FindIndex(x => x.id == q.id % 10000);
			return i <= 0 || u.ClearedQuests.Contains(Quests[i - 1].id);
		}

		// ---- gachas ----

		public static readonly List<GachaListContainer> Gachas = new List<GachaListContainer>();
		public static readonly Dictionary<int, int[]> Lineups = new Dictionary<int, int[]>();

		public const int GachaFriend = 1, GachaRare = 3, GachaTicket = 7, GachaStepUp = 26;

		static void MakeGachas()
		{
			long now = World.Now();
			var friend = new[] { 1001, 1101, 1201, 1601, 1002, 1102, 1202 };
			var rare = new[] { 1002, 1102, 1202, 1301, 1302, 1401, 1402, 1501 };
			Gacha(1, GachaFriend, Server.PayFriendPoint, "フレンド召喚", 200, friend, now);
			Gacha(5, GachaFriend + 1, Server.PayFriendPoint, "フレンド10連召喚", 2000, friend, now);
			Gacha(2, GachaRare, Server.PayJuel, "レア召喚", 25, rare, now);
			Gacha(6, GachaRare + 1, Server.PayJuel, "レア10連召喚", 250, rare, now);
			Gacha(3, GachaTicket, Server.PayTicket, "チケット召喚", 1, new[] { 1002, 1102, 1202, 1301, 1401 }, now);
			Gacha(4, GachaStepUp + 1, Server.PayJuel, "ステップアップ召喚", 150, new[] { 1301, 1302, 1401, 1402, 1501 }, now);
			// One gacha of each other kind the gacha menu has a tab for (event, killer, scratch, limited, army, element, beginner step-up, medal).
			Gacha(7, 5, Server.PayJuel, "イベント召喚", 25, rare, now);
			Gacha(8, 11, Server.PayJuel, "キラー召喚", 25, rare, now);
			Gacha(9, 14, Server.PayJuel, "スクラッチ召喚", 250, rare, now);	// the scratch tab's gacha is its ten draw (type 14)
			Gacha(10, 20, Server.PayJuel, "限定召喚", 25, rare, now);
			Gacha(11, 24, Server.PayJuel, "アーミー召喚", 25, ArmyCards(0), now);
			Gacha(12, 28, Server.PayJuel, "属性召喚", 25, rare, now);
			Gacha(13, 32, Server.PayJuel, "初心者ステップアップ召喚", 25, rare, now);
			Gacha(14, ItemMedal, 4, "メダル召喚", 1, new[] { 1302, 1402, 1501 }, now);	// the medal gacha: the rarest cards
			// The event and killer tabs draw once or ten times, each a gacha of its own.
			Gacha(15, 6, Server.PayJuel, "イベント10連召喚", 250, rare, now);
			Gacha(16, 12, Server.PayJuel, "キラー10連召喚", 250, rare, now);
			Gacha(17, 21, Server.PayJuel, "限定10連召喚", 250, rare, now);	// the limited tab's ten draw (the beginner pair 20/21)
			Gacha(24, 25, Server.PayJuel, "アーミー10連召喚", 250, ArmyCards(0), now);	// the army tab's ten draw (its pair 24/25)
			// the army tab's other classes (army types 1-5): a pair each, drawing that class's cards
			for (int army = 1; army < 6; army++) { Gacha(50 + army, 24, Server.PayJuel, "アーミー召喚", 25, ArmyCards(army), now); Gacha(60 + army, 25, Server.PayJuel, "アーミー10連召喚", 250, ArmyCards(army), now); }
			Gacha(40, 29, Server.PayJuel, "属性10連召喚", 250, rare, now);	// the element tab's ten draw (its pair 28/29: every element's)
			Gacha(41, 33, Server.PayJuel, "初心者ステップアップ10連召喚", 50, rare, now);	// the beginner step-up's ten draw (its pair 32/33), a beginner's price
			Gacha(42, GachaStepUp, Server.PayJuel, "ステップアップ単発召喚", 50, Lineups[4], now);	// the step-up's single draw (its pair 26/27: the steps are the pair's)
			foreach (var g in Gachas.Where(x => x.gacha_type >= 20 && x.gacha_type <= 23)) { g.gacha_limit = 1; g.gacha_time_limit = 3 * 86400; }	// the limited pair: one draw of each a player, for three days
		}

		static int[] ArmyCards(int army)
		{
			return Cards.Where(c => c.army_type == army).Select(c => c.card_id).ToArray();
		}

		static void Gacha(int id, int type, int payType, string name, int value, int[] lineup, long now)
		{
			Gachas.Add(new GachaListContainer
			{
				gacha_id = id, gacha_type = type, pay_type = payType, name = name, value = value, gacha_status = 1,
				start_date = World.Date(now - 86400), end_date = World.Date(now + 30 * 86400), info = name + "で戦士を仲間にしよう。",
				priority = id, bg_path = "LotoImage/BG/tx_g_bg" + id, under_banner_path = "", payback_msg = "", gacha_limit = -1, gacha_time_limit = 0,
				parts = new GachaPartsContainer[0], present_name_list = new string[0], present_drop_rate = new float[0],
				start_date_ut = now - 86400, end_date_ut = now + 30 * 86400
			});
			Lineups[id] = lineup;
		}

		/// <summary>Cards one run of a gacha gives: the second type of each pair (2, 4, 6, 12 ... 33) is a ten-draw.</summary>
		public static int DrawCount(GachaListContainer g)
		{
			int t = g.gacha_type;
			bool ten = (t >= 1 && t <= 6 && t % 2 == 0) || (t >= 11 && t <= 14 && t % 2 == 0) || (t >= 20 && t <= 33 && t % 2 == 1);
			return ten ? 10 : 1;
		}

		public static GachaListContainer Gacha(int id)
		{
			return Gachas.FirstOrDefault(g => g.gacha_id == id);
		}

		// ---- shop and payment ----

		public static readonly List<ShopItemContainer> ShopItems = new List<ShopItemContainer>
		{
			new ShopItemContainer { shop_id = 1, item_id = 2, item_name = "強化石", item_type = 2, item_text = "バッジの強化に使う。", get_id = 0, price = 1000, rarity = 1, elementType = 5, buy_limit_date = "", limit_item_bundle_url = "" },
			new ShopItemContainer { shop_id = 2, item_id = 16, item_name = "覚醒の書R", item_type = 3, item_text = "Rの戦士を覚醒させる。", get_id = 0, price = 3000, rarity = 1, elementType = 5, buy_limit_date = "", limit_item_bundle_url = "" },
			new ShopItemContainer { shop_id = 3, item_id = 31, item_name = "赤の進化石", item_type = 4, item_text = "赤の戦士の進化に使う。", get_id = 0, price = 500, rarity = 1, elementType = 0, buy_limit_date = "", limit_item_bundle_url = "" },
			new ShopItemContainer { shop_id = 4, item_id = 32, item_name = "青の進化石", item_type = 4, item_text = "青の戦士の進化に使う。", get_id = 0, price = 500, rarity = 1, elementType = 1, buy_limit_date = "", limit_item_bundle_url = "" },
			new ShopItemContainer { shop_id = 5, item_id = 33, item_name = "緑の進化石", item_type = 4, item_text = "緑の戦士の進化に使う。", get_id = 0, price = 500, rarity = 1, elementType = 2, buy_limit_date = "", limit_item_bundle_url = "" },
		};

		public static readonly List<ShopMedalContainer> MedalShop = new List<ShopMedalContainer>
		{
			new ShopMedalContainer { shop_id = 101, item_id = 1, item_name = "召喚チケット", item_type = 1, item_text = "召喚を1回行える。", get_id = 0, price = 10, buy_count = 0, buy_limit = 5 },
			new ShopMedalContainer { shop_id = 102, item_id = 17, item_name = "覚醒の書HR", item_type = 3, item_text = "HRの戦士を覚醒させる。", get_id = 0, price = 20, buy_count = 0, buy_limit = 3 },
		};

		/// <summary>The store products: the client's own SKU table, with plain prices.</summary>
		public static List<PaymentItemContainer> PaymentItems()
		{
			var list = new List<PaymentItemContainer>();
			int[] amounts = { 5, 12, 25, 45, 80, 120 };
			int i = 0;
			foreach (var sku in Global.shop_item_list)
			{
				int amount = amounts[i % amounts.Length];
				list.Add(new PaymentItemContainer
				{
					payment_item_id = i + 1, product_id = sku.name_id, unit_price = amount * 100, amount = amount, name = "ジュエル" + amount + "個",
					summary = "ジュエル" + amount + "個", reward_id = 0, time_limit_id = 0, add_buy = amount, add_free = 0,
					pay_limit_date = "", start_date = "", end_date = "", limit_date = "", end_time = 0
				});
				i++;
			}
			return list;
		}

		// ---- trophies, emblems, missions, news ----

		public class Trophy { public int Id; public string Name; public int Record; public int Norm; public int Contents; public int ContentsId; public int Amount; }

		public const int RecordQuestClear = 1, RecordGacha = 2, RecordFriend = 3, RecordLogin = 4;

		public static readonly List<Trophy> Trophies = new List<Trophy>
		{
			new Trophy { Id = 5, Name = "はじめてのログイン", Record = RecordLogin, Norm = 1, Contents = ContentsMoney, Amount = 1000 },
			new Trophy { Id = 1, Name = "クエストを1回クリア", Record = RecordQuestClear, Norm = 1, Contents = ContentsJuel, Amount = 5 },
			new Trophy { Id = 2, Name = "クエストを10回クリア", Record = RecordQuestClear, Norm = 10, Contents = ContentsJuel, Amount = 10 },
			new Trophy { Id = 3, Name = "召喚を1回行う", Record = RecordGacha, Norm = 1, Contents = ContentsMoney, Amount = 3000 },
			// the client draws a trophy's reward icon from its contents type alone: no item or badge rewards here
			new Trophy { Id = 4, Name = "3日ログイン", Record = RecordLogin, Norm = 3, Contents = ContentsMedal, Amount = 1 },
		};

		public class Emblem { public int Id; public string Name; public string Hint; public int Record; public int Norm; public bool Event; public float Effect; }	// Effect: the client's effect type 0, in percent

		public static readonly List<Emblem> Emblems = new List<Emblem>
		{
			new Emblem { Id = 1, Name = "新米召喚士", Hint = "はじめから持っている。", Record = 0, Norm = 0, Effect = 5 },
			new Emblem { Id = 2, Name = "冒険者", Hint = "クエストを1回クリアする。", Record = RecordQuestClear, Norm = 1 },
			new Emblem { Id = 3, Name = "召喚の達人", Hint = "召喚を5回行う。", Record = RecordGacha, Norm = 5 },
			new Emblem { Id = 101, Name = "祭りの参加者", Hint = "イベントに参加する。", Record = RecordLogin, Norm = 1, Event = true },
		};

		public class Mission { public int Group; public int Id; public string Name; public int Record; public int Norm; public string Jump; }

		public const int MissionMoney = 1000;	// what each mission gives, sent to the present box when it clears

		public static readonly List<Mission> Missions = new List<Mission>
		{
			new Mission { Group = 1, Id = 1, Name = "クエストを1回クリアしよう", Record = RecordQuestClear, Norm = 1, Jump = "QuestWorldTop" },
			new Mission { Group = 1, Id = 2, Name = "召喚を1回しよう", Record = RecordGacha, Norm = 1, Jump = "" },
			new Mission { Group = 1, Id = 3, Name = "フレンドを作ろう", Record = RecordFriend, Norm = 1, Jump = "ProfileTop" },
			new Mission { Group = 2, Id = 4, Name = "クエストを5回クリアしよう", Record = RecordQuestClear, Norm = 5, Jump = "QuestWorldTop" },
		};

		// the limited campaign running now (the login shows it at a day's first login)
		public static readonly List<LimitedCampaignContainer> Campaigns = new List<LimitedCampaignContainer>
		{
			new LimitedCampaignContainer { limited_campaign_id = 1, message = "限定キャンペーン開催中！", image_url = "tx_campaign1", start_date = World.Date(World.Now() - 86400), end_date = World.Date(World.Now() + 30 * 86400), rewards = new PresentContainer[0] },
		};

		// the banners: type 0 My page's large banner (also shown full-screen once), 1 its small one; a tap jumps to the link (MainMenu.ChangeMenu's code)
		public static readonly List<MypageBannerContainer> Banners = new List<MypageBannerContainer>
		{
			new MypageBannerContainer { banner_id = 1, type = 0, asset_url = "mypage_lbanner/banner1.png", deco_url = new string[0], link = "PanelMissionTop", message = "パネルミッションに挑戦しよう！", start_date = DateTime.UtcNow.AddDays(-1), end_date = DateTime.UtcNow.AddDays(30) },
			new MypageBannerContainer { banner_id = 2, type = 1, asset_url = "mypage_sbanner/banner2.png", deco_url = new string[0], link = "QuestWorldTop", message = "クエストに出発しよう！", start_date = DateTime.UtcNow.AddDays(-1), end_date = DateTime.UtcNow.AddDays(30) },
		};

		public static readonly List<NewsContainer> News = new List<NewsContainer>
		{
			new NewsContainer { news_id = 1, cmd_type = 0, cmd_param = "", url = "" },
		};

		public static List<DbResNovelChar> NovelChars()
		{
			// 0 is the player ("$nam" is the client's placeholder for the player's name), then a character for each card
			var list = new List<DbResNovelChar> { new DbResNovelChar { id = 0, name = "$nam", res_id = 0, cardno = -1, mBodySx = 1, mBodySy = 1, mClipSx = 1, mClipSy = 1 } };
			int i = 1;
			foreach (var c in Cards.Where(c => c.evo_lv == 1))
				list.Add(new DbResNovelChar { id = i++, name = c.card_name, res_id = c.cardno, cardno = c.cardno, mBodyPx = 0, mBodyPy = 0, mBodySx = 1, mBodySy = 1, mClipOx = 0, mClipOy = 0, mClipSx = 1, mClipSy = 1, opt = 0 });
			return list;
		}

		// ---- asset bundles: the download lists name the bundles of this server's screens, cards and events (its bundle host serves a small file for any) ----

		// the bundles of no card, quest or gacha of its own: the screens', the battle's and the events'; "A{1,2}" stands for A1 and A2
		static readonly string[] FixedBundles =
		{
			"TopFrame/asset_c_frame0", "Common/common_atlas", "Home/home_atlas", "Loading/Loading", "Prologue/PrList", "BCData/Data/BC{Data,Wave}",
			"BackGround/asset_{c,g,i,l}_bg0", "Campaign/tx_campaign1", "Campaign/tx_t_login_title", "Story/Bg/bg01", "Story/Chr/chr{000,001}", "bg/bg0{1,2,3}",
			"BattleBg/BattleBg0/BattleBg0", "BattleInitData/Data/BattleInit{G,S,M,B,N}Data", "BattleLoad/BattleLoad", "BattleLoad/b_tips_bg_{l,r0,rm}", "BattleUI/b_resuld_chr0",
			"Boss/Boss0000/Boss0000", "General/General0000/General0000", "Unit/Unit0001/Unit0001", "Sound/Voice/vo_{0000,0271}_{0,1}", "Sound/AtkSe/AtkSe_0",
			"Sound/SystemVoice/EventSysSe00_0{0,1,2,3,4}", "ElementEffect/Data/ElementEffect{0,1,2,3,4}", "ElementEffect/Data/efc_element_aura000{0,1,2,3,4}",
			"SkillEffect/efc_skill{0000,0001,0037,0171}", "UnitAtkEffect/UnitAtkEffect{0,2,6,9,10,12,16,23,26}",
			"Quest/Area/tx_q_quest_map02", "Quest/Mission/tx_q_mission_name02", "Quest/Supporter/SupporterPickUp1", "Quest/World/tx_q_world_map{0,1,_icon02}",
			"PanelMission/{PanelMissionAtlas,pm_clear,pm_complete,pm_missionclear,tx_pm_bg}", "GvG/MapBG/gvg_map_bg1",
			"LotoImage/Loto_Bundle_{Common,Gacha,medal,scratch}", "LotoImage/Loto_class_cursor", "LotoImage/Army/Loto_class_{UI,bg}", "LotoImage/TicketTrade/Trade",
			"LotoImage/StepUp/LotoStepUpPrefab", "LotoImage/StepUp/stage{1,2}_step{1,2,3,4,5}", "LotoImage/BeginnerSU/LotoBeginnerSUPrefab", "LotoImage/Element/LotoElementPrefab",
			"LotoImage/scratch_anim/loto_{scratch_bonus,scratch_chance,sheet_complete,sheet_kezuri}_anim",
			"Event/Bg/tx_q_bg_{drop,week}", "Event/Image/tx_q_image_{drop,week}", "Event/Title/tx_q_title_{drop,week}", "Event/quest/story_event", "Event/Musou/Musou_UI",
			"Event/MiniStoryQuest/{MiniStoryQuestAtlas,MiniStory_btnStart}", "Event/Challenge/Challenge_{UI,btnStartHard,btnStartNormal}", "Event/Round1/Round1{Atlas,_UI,_bg}",
			"Event/Raid/{EntryNewRaidBossEffect,EntryNewRaidBossSE,PrologueBG,RaidGachaBanner,Raid_RaidBG,Raid_UI1,Raid_btn_gacya,Raid_btnStartHard,Raid_btnStartHard_jewel,Raid_btnStartNormal,Raid_btnStartSupport,Raid_btnStartSupport_guild}",
			"Event/StoryQuest/Story_{UI,bg,tokkou,btn_gacya,btnStartClear,btnStartLv1,btnStartLv2,btnStartLv3,bonusAnim1,bonusAnim2,bonus_time1,bonus_time2,bonus_up1,bonus_up2}",
		};

		static string[] MakeBundles()
		{
			var names = new List<string>();
			foreach (string f in FixedBundles) names.AddRange(Expand(f));
			// a card's pictures, voices, battle unit and story figure (by its card id and by its picture number), the enemies', the emblems', the gachas'
			foreach (int id in Cards.SelectMany(c => new[] { c.card_id, c.cardno }).Distinct())
				names.AddRange(Expand("{CardImage/L/tx_chr_l_,CardImage/M/tx_chr_m_,CardImage/S/tx_chr_s_,CardImage/SS/tx_chr_ss_,CutInImage/C2/tx_chr_c2_}" + id.ToString("D4"))
					.Concat(Expand("Sound/Voice/vo_" + id.ToString("D4") + "_{0,1}")).Concat(new[] { "Unit/Unit" + id.ToString("D4") + "/Unit" + id.ToString("D4"), "Story/Chr/chr" + id.ToString("D3") }));
			names.AddRange(new[] { 32, 45, 49 }.Select(e => "Enemy/Enemy" + e.ToString("D4") + "/Enemy" + e.ToString("D4")));
			names.AddRange(Emblems.Select(e => "Award/User/a_user" + e.Id.ToString("D4")).Concat(Enumerable.Range(1, 4).Select(e => "Award/Guild/a_guild" + e.ToString("D4"))));
			names.AddRange(Gachas.Select(g => g.bg_path));
			return names.Distinct().ToArray();
		}

		// "A{x,y}B" → AxB, AyB (the first braces, then the rest in turn)
		static IEnumerable<string> Expand(string f)
		{
			int open = f.IndexOf('{');
			if (open < 0) return new[] { f };
			int close = f.IndexOf('}', open);
			return f.Substring(open + 1, close - open - 1).Split(',').SelectMany(x => Expand(f.Substring(0, open) + x + f.Substring(close + 1)));
		}

		public static List<UrlContainer> BundleList()
		{
			return MakeBundles().Select(b => new UrlContainer { url = b, crc = Crc(b).ToString() }).ToList();
		}

		static uint Crc(string s)
		{
			uint h = 2166136261;
			foreach (char ch in s) h = (h ^ ch) * 16777619;
			return h;
		}
	}
}
