// Stand-in for the game's server: its state, kept in memory for the life of the server (accounts, sessions,
// guilds, chat). Each account holds what the client's calls read and change: the user base, cards, decks,
// items, badges, presents, mail, friends, guild, quest progress.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using LitJson.CalreTo;

namespace GameServer
{
	/// <summary>A session made by FirstAuth: its shared RC4 key, and the account once RegistUser / Login / DoUserChange named it.</summary>
	public class Session
	{
		public string Id;
		public string Key;
		public User User;
	}

	/// <summary>One player's state (also the few players the server makes itself, to be friends, supporters and guild mates).</summary>
	public class User
	{
		public long Id;
		public long DispId;
		public string AccountId;
		public string Name;
		public string Profile = "よろしくお願いします。";
		public string GvgMessage = "";
		public bool Npc;
		public long Registered;
		public long LastLogin;
		public int LoginDays;
		public long LastLoginDay = -1;
		public Dictionary<int, int> Flags = new Dictionary<int, int>();	// the flags the client sends (SendFlag): 2 the review prompt shown, 1 the player went to review
		public int ComebackDay;	// the day of the comeback bonus (1-7) of a player back after a long absence, 0 none
		public int DeviceType;
		public string DeviceInfo = "";

		public int Rank = 1;
		public int Exp;
		public int Juel;
		public int Money;
		public int Medal;
		public int FriendPoint;
		public int Ticket;
		public double Lp;           // life points (hp in the user base), recovering with time
		public long LpTime;         // when Lp was last worked out (ms)
		public int FriendMaxEx;
		public int BadgeMaxEx;
		public int CardMax = 100;
		public int EmblemId = 1;
		public long LeaderUserCardId;
		public long SupportUserCardId;
		public int IconCardId;

		public List<UserDetailCardContainer> Cards = new List<UserDetailCardContainer>();
		public List<UserDeckContainer> Decks = new List<UserDeckContainer>();
		public int GvgDeckId = 0;
		public Dictionary<int, int> Items = new Dictionary<int, int>();
		public List<UserBadgeContainer> Badges = new List<UserBadgeContainer>();
		public List<PresentContainer> Presents = new List<PresentContainer>();
		public HashSet<long> Friends = new HashSet<long>();
		public HashSet<long> RequestsIn = new HashSet<long>();      // friend requests others sent me
		public HashSet<long> Favorites = new HashSet<long>();
		public HashSet<long> Blacklist = new HashSet<long>();
		public HashSet<int> Zukan = new HashSet<int>();             // card ids ever owned
		public HashSet<int> ClearedQuests = new HashSet<int>();
		public HashSet<int> ReadNews = new HashSet<int>();
		public HashSet<int> ReadBanners = new HashSet<int>();
		public HashSet<int> TrophyRewarded = new HashSet<int>();
		public HashSet<int> SeenEmblems = new HashSet<int>();
		public Dictionary<int, int> Records = new Dictionary<int, int>(); // trophy records: id → value
		public Dictionary<int, int> Shopped = new Dictionary<int, int>();  // shop id → bought
		public Dictionary<int, int> Drawn = new Dictionary<int, int>();    // limited gacha id → draws made
		public Dictionary<int, int> StepUp = new Dictionary<int, int>();   // step-up gacha id → draws of its pair
		public Dictionary<int, List<int>> Scratched = new Dictionary<int, List<int>>(); // gacha id → opened positions
		public Dictionary<int, int> Scratches = new Dictionary<int, int>();   // gacha id → panels its draws have won, not yet scratched
		public int[] Settings = { 1, 1, 1, 1, 1, 1, 1, 0 };           // push flags, UserSettingContainer order
		public long ClanId;
		public int ClanJob;                  // 2 master, 1 sub master, 0 member
		public int ClanPoint;
		public long ClanJoined;
		public HashSet<long> ScoutsIn = new HashSet<long>();        // clans that invited me
		public int RecruitPlan = -1;         // looking for a guild (AddScoutUser), -1 when not
		public string ChangeId;
		public string ChangePass;
		public long ChangeLimit;

		// the quest being played
		public int QuestId;
		public string QuestKind;             // "quest", "raid", "musou", "gvg"
		public long QuestSupport;
		public int QuestDeck;
		public int ActiveDeck;
		public bool QuestContinued;
		public int Bp = Server.BpMax;
		public long BpTime;
		public int MusouKills;
		public int RaidDamage;
		public double Tp = Server.TpMax;
		public double JuelTp;   // raid TP bought with jewels (RestTp), spent before the TP that recovers with time
		public long TpTime;
		public List<int> QuestDrops = new List<int>();
		public List<int> QuestCardDrops = new List<int>();
		public int QuestMoney;
		public int QuestExp;
		public int Gj = 100;                 // guild points, spent on the guild's facilities
		public long GvgElement;
		public int GvgAction;
		public int GvgPoint;
		public int GvgAp;                    // guild battle AP of the round GvgApRound, spent by StartGvgQuest
		public long GvgApRound;
		public int GvgCombo;                 // guild battles won in that round
		public int RaidBossSeq;
		public long RaidBossOwner;
		public int FreeRests = 1;
		public long FreeRestDay = -1;
		public int StoryEventPoint;          // the story event's points at the account's last visit of its top
	}

	public class Clan
	{
		public long Id;
		public string Name;
		public string Profile = "";
		public string Memo = "";
		public int Plan;
		public int Schedule;
		public int AddLimit = 1;
		public int Emblem = 1;
		public int Area = 1;
		public int Rate = 1000;
		public int Win, Lose;
		public int Gj;
		public long Master;
		public List<long> Members = new List<long>();
		public HashSet<long> Applicants = new HashSet<long>();
		public HashSet<long> Scouted = new HashSet<long>();
		public int[] EquipExp = new int[5];
		public HashSet<int> SeenEmblems = new HashSet<int>();
		public long LockUntil;
	}

	public class ChatLine
	{
		public long Id;
		public int Type;          // chat_type: 0 world / room, 1 guild, 2 guild help, 3 battle log
		public long RoomId;
		public long ClanId;
		public long UserId;
		public string Message;
		public long Time;
		public Dictionary<long, long> Answers = new Dictionary<long, long>();	// a guild battle's help line: who answered it, when
	}

	public class ChatRoom
	{
		public long Id;
		public string Name;
		public string Info;
		public int Type;
		public long Owner;
		public long Modified;
	}

	/// <summary>All the state, and the rules the handlers share.</summary>
	public partial class World
	{
		public readonly Dictionary<string, Session> Sessions = new Dictionary<string, Session>();
		public readonly Dictionary<long, User> Users = new Dictionary<long, User>();
		public readonly Dictionary<string, User> Accounts = new Dictionary<string, User>();
		public readonly List<LimitedCampaignContainer> Campaigns = new List<LimitedCampaignContainer>(Master.Campaigns);	// limited campaigns, shown at a day's first login while running
		public readonly Dictionary<long, Clan> Clans = new Dictionary<long, Clan>();
		public readonly List<ChatLine> Chat = new List<ChatLine>();
		public readonly Dictionary<long, ChatRoom> Rooms = new Dictionary<long, ChatRoom>();
		readonly Random random = new Random(12345);
		long nextUserId = 1001;
		long nextCardId = 100001;
		long nextBadgeId = 500001;
		int nextPresentId = 1;
		long nextMessageId = 1;
		long nextClanId = 201;
		long nextChatId = 1;
		long nextRoomId = 301;

		public World()
		{
			MakeNpcs();
		}

		/// <summary>Epoch seconds.</summary>
		public static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		public static long NowMs()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		/// <summary>The day number in Japan time (the game's day changes at midnight JST).</summary>
		public static long Day(long epochSeconds)
		{
			return (epochSeconds + 9 * 3600) / 86400;
		}

		/// <summary>"yyyy-MM-dd HH:mm:ss" in Japan time, as the client shows dates.</summary>
		public static string Date(long epochSeconds)
		{
			return DateTimeOffset.FromUnixTimeSeconds(epochSeconds).ToOffset(TimeSpan.FromHours(9)).ToString("yyyy-MM-dd HH:mm:ss");
		}

		public int Rand(int max)
		{
			return random.Next(max);
		}

		public static string RandomText(int length)
		{
			const string chars = "0123456789abcdefghijklmnopqrstuvwxyz";
			var b = new byte[length];
			RandomNumberGenerator.Fill(b);
			var c = new char[length];
			for (int i = 0; i < length; i++) c[i] = chars[b[i] % chars.Length];
			return new string(c);
		}

		// ---- sessions and accounts ----

		/// <summary>Session keys of every server of this process: a client keeps its key (a static in Connecter)
		/// when a new server takes over in the same process (as tests do), so its requests can still be read.</summary>
		static readonly System.Collections.Concurrent.ConcurrentDictionary<string, string> KnownKeys = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();

		public Session FindSession(string id)
		{
			Session s;
			if (string.IsNullOrEmpty(id)) return null;
			if (Sessions.TryGetValue(id, out s)) return s;
			string key;
			if (!KnownKeys.TryGetValue(id, out key)) return null;
			s = new Session { Id = id, Key = key };
			Sessions[id] = s;
			return s;
		}

		public Session NewSession()
		{
			var s = new Session { Id = RandomText(32), Key = RandomText(32) };
			Sessions[s.Id] = s;
			KnownKeys[s.Id] = s.Key;
			return s;
		}

		public User FindAccount(string accountId)
		{
			User u;
			return accountId != null && Accounts.TryGetValue(accountId, out u) ? u : null;
		}

		public User FindUser(long id)
		{
			User u;
			return Users.TryGetValue(id, out u) ? u : null;
		}

		public User FindByDisp(long dispId)
		{
			return Users.Values.FirstOrDefault(u => u.DispId == dispId);
		}

		/// <summary>A new account with the starting cards, deck, items and a welcome present.</summary>
		public User Register(string name, string accountId = null, bool npc = false)
		{
			var u = new User();
			u.Id = nextUserId++;
			u.Npc = npc;
			u.DispId = 100000000 + u.Id * 7919 % 900000000;
			// numeric: DoUserChange answers it as a number (account_id is a long there)
			u.AccountId = accountId ?? (u.Id * 1000000 + RandomNumberGenerator.GetInt32(1000000)).ToString();
			u.Name = name;
			u.Registered = Now();
			u.LastLogin = u.Registered;
			u.Juel = 50;
			u.Money = 10000;
			u.FriendPoint = 200;
			u.Lp = MaxLp(u);
			u.LpTime = NowMs();
			u.BpTime = u.LpTime;
			u.TpTime = u.LpTime;
			foreach (int cardId in Master.StarterCards) AddCard(u, cardId);
			for (int i = 0; i < u.Cards.Count && i < Master.DeckSize; i++)
				u.Decks.Add(new UserDeckContainer { user_id = u.Id, deck_id = 0, pos = i, user_card_id = u.Cards[i].user_card_id, is_active = 1 });
			for (int d = 1; d < Master.DeckCount; d++)
				u.Decks.Add(new UserDeckContainer { user_id = u.Id, deck_id = d, pos = 0, user_card_id = u.Cards[0].user_card_id, is_active = 0 });
			u.LeaderUserCardId = u.Cards[0].user_card_id;
			u.SupportUserCardId = u.Cards[0].user_card_id;
			u.IconCardId = u.Cards[0].card_id;
			u.Items[Master.ItemGachaTicket] = 1;
			u.Items[Master.ItemBadgeStone] = 5;
			u.Items[Master.ItemMedal] = 1;
			u.Badges.Add(NewBadge(u, Master.Badges[0]));
			// with what he starts with, a draw of each kind of gacha (500 jewels for one draw of each tab paid in jewels, the scratch
			// card's 250 among them) and one ticket trade (the cheapest); the gift card, and an awakening item of its rarity
			AddPresent(u, Master.ContentsJuel, 0, 450, "はじめてのプレゼント", 0);
			AddPresent(u, Master.ContentsCard, Master.StarterGift, 1, "はじめてのプレゼント", 0);
			AddPresent(u, Master.ContentsMedal, 0, Master.MedalShop.Min(m => m.price), "はじめてのプレゼント", 0);
			AddPresent(u, Master.ContentsItem, Master.ItemAwakeFirst + Master.Card(Master.StarterGift).rarity - 1, 1, "はじめてのプレゼント", 0);
			Users[u.Id] = u;
			Accounts[u.AccountId] = u;
			if (!u.Npc)
			{
				foreach (var friend in Users.Values.Where(x => x.Npc).Take(2))
				{
					u.Friends.Add(friend.Id);
					friend.Friends.Add(u.Id);
				}
				var first = Users.Values.FirstOrDefault(x => x.Npc);
				if (first != null) SendMail(first, u, "ようこそ！一緒に冒険しましょう。");
			}
			return u;
		}

		void MakeNpcs()
		{
			string[] names = { "アルト", "ベル", "シオン", "ディア" };
			for (int i = 0; i < names.Length; i++)
			{
				var u = Register(names[i], null, true);
				u.Rank = 10 + i * 7;
				u.Exp = Master.UserExp(u.Rank - 1);
				u.LastLogin = Now() - 600 * (i + 1);
				foreach (var c in u.Cards) GrowCard(c, 10 + i * 5);
				int extra = Master.Cards[(i * 3 + 2) % Master.Cards.Count].card_id;
				var ex = AddCard(u, extra);
				GrowCard(ex, 15);
				u.SupportUserCardId = ex.user_card_id;
				u.LeaderUserCardId = ex.user_card_id;
				u.IconCardId = ex.card_id;
				u.Presents.Clear();
			}
			// one guild the player can find and join
			var clan = new Clan { Id = nextClanId++, Name = "はじまりの騎士団", Profile = "初心者歓迎！", Plan = 0, Master = Users.Values.First(x => x.Npc).Id };
			foreach (var npc in Users.Values.Where(x => x.Npc).Take(3))
			{
				clan.Members.Add(npc.Id);
				npc.ClanId = clan.Id;
				npc.ClanJob = npc.Id == clan.Master ? Server.JobMaster : Server.JobMember;
				npc.ClanJoined = Now() - 86400;
				npc.ClanPoint = 100 * (int)(npc.Id % 7);
			}
			Clans[clan.Id] = clan;
			// and a rival guild, the other side of the guild battles
			var rival = Users.Values.Where(x => x.Npc).Skip(3).First();
			var rivals = new Clan { Id = nextClanId++, Name = "黄昏の傭兵団", Profile = "腕に覚えのある者たち。", Plan = 1, Master = rival.Id, Members = { rival.Id } };
			rival.ClanId = rivals.Id;
			rival.ClanJob = Server.JobMaster;
			rival.ClanJoined = Now() - 86400;
			Clans[rivals.Id] = rivals;
			var room = new ChatRoom { Id = nextRoomId++, Name = "雑談部屋", Info = "なんでも話そう", Type = 0, Owner = clan.Master, Modified = Now() };
			Rooms[room.Id] = room;
			AddChat(0, room.Id, 0, clan.Master, "こんにちは！");
		}

		// ---- cards ----

		public UserDetailCardContainer AddCard(User u, int cardId)
		{
			var m = Master.Card(cardId);
			var c = new UserDetailCardContainer();
			Master.CopyCard(m, c);
			c.user_card_id = nextCardId++;
			c.user_id = u.Id;
			c.level = 1;
			c.exp = 0;
			c.awake = 0;
			c.protect = 0;
			c.is_disp = 1;
			c.get_date = Now();
			c.card_story_id = 0;
			c.card_story_id_max = 0;
			Refresh(c);
			u.Cards.Add(c);
			u.Zukan.Add(cardId);
			return c;
		}

		public UserDetailCardContainer Card(User u, long userCardId)
		{
			return u.Cards.FirstOrDefault(c => c.user_card_id == userCardId);
		}

		/// <summary>Works out the level-dependent stats of a card by the client's own rule (MyPageData.GetAdjustCardParam).</summary>
		public void Refresh(UserDetailCardContainer c)
		{
			c.max_level = Master.Card(c.card_id).max_level + 5 * c.awake;
			var p = MyPageData.GetAdjustCardParam(c.level, c);
			c.last_hp = p["hp"];
			c.last_atk = p["attack"];
			c.last_def = p["defence"];
		}

		public void GrowCard(UserDetailCardContainer c, int level)
		{
			c.level = Math.Min(level, c.max_level);
			c.exp = Master.CardExp(c.level - 1);
			Refresh(c);
		}

		/// <summary>Adds exp to a card; returns the levels gained.</summary>
		public int AddCardExp(UserDetailCardContainer c, int exp)
		{
			int before = c.level;
			c.exp += exp;
			while (c.level < c.max_level && c.exp >= Master.CardExp(c.level)) c.level++;
			if (c.level >= c.max_level) c.exp = Math.Min(c.exp, Master.CardExp(c.max_level - 1));
			Refresh(c);
			return c.level - before;
		}

		/// <summary>The player's leader (his icon's card, or a deck's first) or his support card.</summary>
		public bool Leads(User u, long userCardId)
		{
			return u.Decks.Any(d => d.pos == 0 && d.user_card_id == userCardId) || u.LeaderUserCardId == userCardId || u.SupportUserCardId == userCardId;
		}

		/// <summary>Takes the cards away, out of the decks too.</summary>
		public void RemoveCards(User u, IEnumerable<long> ids)
		{
			var set = new HashSet<long>(ids);
			u.Cards.RemoveAll(c => set.Contains(c.user_card_id));
			u.Decks.RemoveAll(d => set.Contains(d.user_card_id));
			foreach (var b in u.Badges.Where(b => set.Contains(b.user_card_id)))
			{
				b.user_card_id = -1;
				b.position = -1;
			}
		}

		public List<long> DeckCards(User u, int deckId)
		{
			return u.Decks.Where(d => d.deck_id == deckId && d.user_card_id != 0).OrderBy(d => d.pos).Select(d => d.user_card_id).ToList();
		}

		// ---- badges ----

		public UserBadgeContainer NewBadge(User u, UserBadgeContainer m)
		{
			return new UserBadgeContainer
			{
				badge_id = m.badge_id, user_badge_id = nextBadgeId++, user_card_id = -1, badge_name = m.badge_name,
				badge_text = m.badge_text, power = m.power, rarity = m.rarity, position = -1, protect = 0, cost = m.cost
			};
		}

		/// <summary>Writes the badges a card wears into its badge_pos fields.</summary>
		public void DressCard(User u, UserDetailCardContainer c)
		{
			var on = new UserBadgeContainer[5];
			foreach (var b in u.Badges.Where(b => b.user_card_id == c.user_card_id && b.position >= 0 && b.position < 5)) on[b.position] = b;
			c.badge_pos0_id = on[0] != null ? (int)on[0].badge_id : 0; c.badge_pos0_rarity = on[0] != null ? on[0].rarity : 0; c.badge_id0_power = on[0] != null ? on[0].power : 0;
			c.badge_pos1_id = on[1] != null ? (int)on[1].badge_id : 0; c.badge_pos1_rarity = on[1] != null ? on[1].rarity : 0; c.badge_id1_power = on[1] != null ? on[1].power : 0;
			c.badge_pos2_id = on[2] != null ? (int)on[2].badge_id : 0; c.badge_pos2_rarity = on[2] != null ? on[2].rarity : 0; c.badge_id2_power = on[2] != null ? on[2].power : 0;
			c.badge_pos3_id = on[3] != null ? (int)on[3].badge_id : 0; c.badge_pos3_rarity = on[3] != null ? on[3].rarity : 0; c.badge_id3_power = on[3] != null ? on[3].power : 0;
			c.badge_pos4_id = on[4] != null ? (int)on[4].badge_id : 0; c.badge_pos4_rarity = on[4] != null ? on[4].rarity : 0; c.badge_id4_power = on[4] != null ? on[4].power : 0;
		}

		// ---- items, presents, mail ----

		public int ItemCount(User u, int itemId)
		{
			int n;
			return u.Items.TryGetValue(itemId, out n) ? n : 0;
		}

		public void AddItem(User u, int itemId, int n)
		{
			u.Items[itemId] = Math.Max(0, ItemCount(u, itemId) + n);
		}

		public PresentContainer AddPresent(User u, int contentsType, int contentsId, int amount, string message, long fromUser)
		{
			var p = new PresentContainer();
			p.present_id = nextPresentId++;
			p.present_type = 0;
			p.present_send_type = fromUser != 0 ? 1 : 0;
			p.from_user_id = fromUser;
			var from = FindUser(fromUser);
			p.from_user_name = from != null ? from.Name : "運営";
			p.message_text = message;
			p.contents_type = contentsType;
			p.contents_id = contentsId;
			p.amount = amount;
			p.send_date = Date(Now());
			p.time_ago = 0;
			p.limit_time = Now() + 30 * 86400;
			Master.DescribeContents(p);
			u.Presents.Add(p);
			return p;
		}

		public void SendMail(User from, User to, string text, int type = 0)
		{
			Mails.Add(new Mail { Id = nextMessageId++, From = from.Id, To = to.Id, Text = text, Type = type, Time = Now() });
		}

		// ---- life points (hp in the user base), user exp ----

		public static int MaxLp(User u)
		{
			return Master.UserHpMax(u.Rank);
		}

		/// <summary>Brings Lp up to now: one point every LpRecoverMs.</summary>
		public void TickLp(User u)
		{
			long now = NowMs();
			int max = MaxLp(u);
			if (u.Lp >= max) { u.LpTime = now; return; }
			long gained = (now - u.LpTime) / Master.LpRecoverMs;
			if (gained > 0)
			{
				u.Lp = Math.Min(max, u.Lp + gained);
				u.LpTime += gained * Master.LpRecoverMs;
			}
			if (u.Lp >= max) u.LpTime = now;
		}

		/// <summary>Adds user exp; returns the ranks gained (a rank up fills Lp).</summary>
		public int AddUserExp(User u, int exp)
		{
			int before = u.Rank;
			u.Exp += exp;
			while (u.Rank < Master.MaxRank && u.Exp >= Master.UserExp(u.Rank)) u.Rank++;
			if (u.Rank > before)
			{
				TickLp(u);
				u.Lp = Math.Max(u.Lp, MaxLp(u));
			}
			return u.Rank - before;
		}

		public int FriendMax(User u)
		{
			return Master.FriendMaxBase + u.Rank / 5 + u.FriendMaxEx;
		}

		public int BadgeMax(User u)
		{
			return Master.BadgeMaxBase + u.BadgeMaxEx;
		}

		// ---- guilds, chat ----

		public Clan FindClan(long id)
		{
			Clan c;
			return Clans.TryGetValue(id, out c) ? c : null;
		}

		public Clan NewClan(User master, string name)
		{
			var c = new Clan { Id = nextClanId++, Name = name, Master = master.Id };
			Clans[c.Id] = c;
			Join(c, master, Server.JobMaster);
			return c;
		}

		public void Join(Clan c, User u, int job)
		{
			Leave(u);
			if (!c.Members.Contains(u.Id)) c.Members.Add(u.Id);
			u.ClanId = c.Id;
			u.ClanJob = job;
			u.ClanJoined = Now();
			u.ClanPoint = 0;
			u.ScoutsIn.Clear();
			u.RecruitPlan = -1;
			foreach (var other in Clans.Values) other.Applicants.Remove(u.Id);
		}

		public void Leave(User u)
		{
			var c = FindClan(u.ClanId);
			u.ClanId = 0;
			u.ClanJob = 0;
			if (c == null) return;
			c.Members.Remove(u.Id);
			if (c.Members.Count == 0) Clans.Remove(c.Id);
			else if (c.Master == u.Id)
			{
				c.Master = c.Members[0];
				var m = FindUser(c.Master);
				if (m != null) m.ClanJob = Server.JobMaster;
			}
		}

		public ChatLine AddChat(int type, long roomId, long clanId, long userId, string message)
		{
			var line = new ChatLine { Id = nextChatId++, Type = type, RoomId = roomId, ClanId = clanId, UserId = userId, Message = message, Time = Now() };
			Chat.Add(line);
			return line;
		}

		public ChatRoom NewRoom(User owner, string name, string info, int type)
		{
			var r = new ChatRoom { Id = nextRoomId++, Name = name, Info = info, Type = type, Owner = owner.Id, Modified = Now() };
			Rooms[r.Id] = r;
			return r;
		}
	}
}
