// Stand-in for the game's server: the start-up calls (version check, key exchange, account, login, layouts,
// download lists, data takeover) and the user base every other answer carries.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using LitJson.CalreTo;

namespace GameServer
{
	/// <summary>One JSON answer; rescode first.</summary>
	public class Answer : Dictionary<string, object>
	{
		public Answer(int rescode = 0)
		{
			this["rescode"] = rescode;
		}
	}

	public partial class Server
	{
		/// <summary>The client version this server takes (dataContainer.ClientVer); an older one is told to update (rescode 102).</summary>
		public const int ClientVersion = 40;
		public const string StoreUrl = "market://details?id=YOUR_PACKAGE_NAME";
		public const int NameMax = 8;   // the client's PopupNameChange limit
		static readonly string[] NgWords = { "admin", "運営", "ばか" };

		/// <summary>0 when the name can be used, 1 when it is empty, too long or holds a word that is not allowed.</summary>
		static int CheckName(string name)
		{
			if (name == null || name.Trim().Length == 0 || name.Length > NameMax) return 1;
			string lower = name.ToLowerInvariant();
			return NgWords.Any(w => lower.Contains(w)) ? 1 : 0;
		}

		void RegisterBoot()
		{
			Api("CheckClientVersion", c =>
			{
				int version = c.Req.Int("client_version");
				return new Answer(version != 0 && version < ClientVersion ? 102 : 0) { ["storeurl"] = StoreUrl };
			});

			Api("FirstAuth", c =>
			{
				var s = c.World.NewSession();
				byte[] shared;
				try
				{
					using (var rsa = new RSACryptoServiceProvider())
					{
						rsa.ImportCspBlob(Convert.FromBase64String(c.Req.Str("encData")));
						shared = rsa.Encrypt(Encoding.UTF8.GetBytes(s.Key), false);
					}
				}
				catch (Exception e) when (e is FormatException || e is CryptographicException || e is IndexOutOfRangeException || e is ArgumentException)
				{
					c.World.Sessions.Remove(s.Id);
					throw new RpcError("RESTART", "FirstAuth: the public key could not be read", "Title");
				}
				return new Dictionary<string, object>
				{
					["session_id"] = s.Id, ["shared"] = Convert.ToBase64String(shared), ["server_state"] = 0, ["summary"] = "", ["king_url"] = ""
				};
			});

			Api("RegistUser", c =>
			{
				string name = c.Req.Str("username");
				if (c.Session == null) throw new RpcError("SESSION_TIMEOUT", "no session", "Title");
				var u = c.World.Register(CheckName(name) == 0 ? name : "ななし");
				u.DeviceType = c.Req.Int("devicetype");
				u.DeviceInfo = c.Req.Str("deviceinfo");
				c.Session.User = u;
				return new Answer { ["account_id"] = u.AccountId, ["info"] = "" };
			});

			Api("CheckUserName", c =>
			{
				string name = c.Req.Str("username");
				return new Answer(CheckName(name)) { ["username"] = name };
			});

			Api("LoginBonus", Login);
			Api("Login", Login);

			Api("GetLayoutXml", c =>
			{
				string name = c.Req.Str("xml_name");
				string xml = Layouts.Get(name, c);
				return new Answer(xml == null ? 1 : 0) { ["xml_name"] = name, ["xml_data"] = xml ?? "" };
			});

			Api("GetDownloadUrlListEx", c => new Answer { ["url_list"] = Master.BundleList() });
			Api("GetDownloadUrlList", c => new Answer { ["url_list"] = Master.BundleList() });
			Api("GetFirstDownloadUrlList", c => new Answer { ["url_list"] = Master.BundleList() });

			// the take-over id: 12 characters, as the title's take-over popup (PopupIdConnect) asks
			Api("GetUserChangeId", c =>
			{
				var u = c.User;
				if (u.ChangeId == null) u.ChangeId = World.RandomText(12);
				return new Answer { ["change_id"] = u.ChangeId };
			});

			Api("SetUserChangePass", c =>
			{
				var u = c.User;
				string pass = c.Req.Str("pass");
				if (pass.Length < 4 || pass.Length > 16) return new Answer(1) { ["change_limit"] = "" };
				if (u.ChangeId == null) u.ChangeId = World.RandomText(12);
				u.ChangePass = pass;
				u.ChangeLimit = World.Now() + 30 * 86400;
				return new Answer { ["change_limit"] = World.Date(u.ChangeLimit) };
			});

			Api("DoUserChange", c =>
			{
				string id = c.Req.Str("change_id");
				string pass = c.Req.Str("pass");
				var u = c.World.Users.Values.FirstOrDefault(x => !x.Npc && x.ChangeId == id && x.ChangePass != null && x.ChangePass == pass && x.ChangeLimit >= World.Now());
				if (u == null) return new Answer(1) { ["account_id"] = 0L };
				u.ChangePass = null;
				if (c.Session != null) c.Session.User = u;
				return new Answer { ["account_id"] = long.Parse(u.AccountId) };
			});

			Api("SetDeviceToken", c => new Answer());
			Api("CheckDeviceToken", c => new Answer());

			Api("RunFirstGacha", c =>
			{
				var u = c.User;
				var lineup = Master.Lineups[2];
				c.World.AddCard(u, lineup[c.World.Rand(lineup.Length)]);
				return new Answer { ["gacha_card_list"] = u.Cards, ["user_deck_list"] = u.Decks };
			});

			// After the tutorial battle (played again from the Other menu): the story of the player's next quest, and whether the
			// player has been through My page and has a partner (the client reads 1 as done); no offer, no sale banners
			Api("GetInitialUnits", c =>
			{
				var u = c.User;
				var next = Master.Quests.FirstOrDefault(q => !u.ClearedQuests.Contains(q.id) && Master.QuestOpen(u, q));
				return new Answer
				{
					["offer_rate"] = 0, ["offer_unit_id"] = 0, ["gacha_banner5"] = new object[0],
					["story_data"] = next != null && next.novel_prev != "0.0" ? new[] { int.Parse(next.novel_prev) } : new int[0],
					["mypage_tutorial_result"] = u.LastLoginDay >= 0 ? 1 : 0, ["story_title_tutorial_result"] = u.SupportUserCardId != 0 ? 1 : 0
				};
			});
		}

		/// <summary>Login (the client sends it under the name "LoginBonus"): binds the account to the session and
		/// gives the day's login stamp on the first login of a day (Japan time).</summary>
		object Login(Call c)
		{
			string accountId = c.Req.Str("account_id");
			var w = c.World;
			var u = w.FindAccount(accountId);
			long parsed;
			int rescode = 0;
			if (u == null)
			{
				if (long.TryParse(accountId, out parsed) && parsed > 0)
				{
					// an account saved on the device that this server (which keeps nothing between runs) does not know
					u = w.Register("プレイヤー", accountId);
				}
				else
				{
					rescode = 1;
				}
			}
			var first = new LoginDataContainer();
			if (u != null)
			{
				if (c.Session != null) c.Session.User = u;
				u.DeviceType = c.Req.Int("devicetype");
				u.DeviceInfo = c.Req.Str("deviceinfo");
				long now = World.Now();
				long day = World.Day(now);
				if (u.LastLoginDay != day)
				{
					u.LoginDays = u.LastLoginDay == day - 1 ? u.LoginDays + 1 : 1;
					// back after two weeks or more away: the comeback bonus, one stamp a day for the next seven days of login
					u.ComebackDay = u.LastLoginDay >= 0 && day - u.LastLoginDay >= 14 ? 1 : u.ComebackDay > 0 && u.ComebackDay < 7 ? u.ComebackDay + 1 : 0;
					if (u.ComebackDay > 0) { var cb = ComebackStamp()[u.ComebackDay - 1]; w.AddPresent(u, cb.contents_type, Math.Max(cb.item_id, cb.card_id), cb.amount, "カムバックボーナス " + u.ComebackDay + "日目", 0); }
					u.Records[Master.RecordLogin] = w.Record(u, Master.RecordLogin) + 1;
					u.LastLoginDay = day;
					var stamp = LoginStamp(u.LoginDays);
					var today = stamp[(u.LoginDays - 1) % stamp.Length];
					w.AddPresent(u, today.contents_type, Math.Max(today.item_id, today.card_id), today.amount, "ログインボーナス " + u.LoginDays + "日目", 0);
					first = LoginData(u, true);
					if (u.ComebackDay > 0) { first.cb_login_stamp = ComebackStamp(); first.cb_login_stamp_day = u.ComebackDay; first.cb_login_msg1 = "本日のボーナス：{0}"; first.cb_login_msg2 = "明日のボーナス：{0}"; first.cb_login_msg3 = "7日目のボーナス：{0}"; }
					string at = World.Date(now);
					first.limited_campaign = w.Campaigns.Where(k => string.CompareOrdinal(k.start_date, at) <= 0 && string.CompareOrdinal(at, k.end_date) <= 0).ToArray();
				}
				else
				{
					first = LoginData(u, false);
				}
				u.LastLogin = now;
			}
			return new Answer(rescode)
			{
				["best_support_user_name"] = "", ["support_count"] = 0, ["support_fp"] = 0,
				["first_login_data"] = new[] { first },
				["news_list"] = u == null ? new List<NewsContainer>() : Master.News.Where(n => !u.ReadNews.Contains(n.news_id)).ToList(),
				["exp_tbl"] = Master.CardExpTable(), ["user_exp_tbl"] = Master.UserExpTable(), ["novel_char"] = Master.NovelChars(),
				["chat_room_id"] = -1L, ["chat_room_type"] = 0, ["chat_room_name"] = "",
				["user_setting"] = new[] { Setting(u) }
			};
		}

		static LoginStampContainer[] ComebackStamp()
		{
			var list = new LoginStampContainer[7];
			for (int i = 0; i < 7; i++)
				list[i] = i == 6 ? new LoginStampContainer { day = 7, contents_type = Master.ContentsJuel, name = "ジュエル", amount = 50 }
					: new LoginStampContainer { day = i + 1, contents_type = Master.ContentsMoney, name = "ゴールド", amount = 5000 };
			return list;
		}

		static LoginStampContainer[] LoginStamp(int days)
		{
			var list = new LoginStampContainer[7];
			for (int i = 0; i < 7; i++)
			{
				var s = new LoginStampContainer { day = i + 1 };
				switch (i % 7)
				{
					case 6: s.contents_type = Master.ContentsJuel; s.name = "ジュエル"; s.amount = 10; break;
					case 2: s.contents_type = Master.ContentsItem; s.item_id = Master.ItemGachaTicket; s.name = "召喚チケット"; s.amount = 1; break;
					case 4: s.contents_type = Master.ContentsItem; s.item_id = Master.ItemBadgeStone; s.name = "強化石"; s.amount = 3; break;
					default: s.contents_type = Master.ContentsMoney; s.name = "ゴールド"; s.amount = 1000 * (i + 1); break;
				}
				list[i] = s;
			}
			return list;
		}

		/// <summary>The login data the client shows its login bonus from (is_first_login 1 on the day's first login).</summary>
		static LoginDataContainer LoginData(User u, bool firstToday)
		{
			int day = Math.Max(1, u.LoginDays);
			return new LoginDataContainer
			{
				is_first_login = firstToday ? 1 : 0,
				normal_login_stamp_type = 0,
				normal_login_stamp = LoginStamp(day),
				normal_login_stamp_day = (day - 1) % 7 + 1,
				normal_login_stamp_msg1 = "ログインボーナス",
				normal_login_stamp_msg2 = day + "日目のボーナスをプレゼントボックスに送りました。",
				normal_login_stamp_image_title = "", normal_login_stamp_image_bg = "", normal_login_stamp_image_char = "", normal_login_stamp_image_eff = "",
				sp_login_stamp1 = new LoginStampContainer[0], sp_login_stamp2 = new LoginStampContainer[0], sp_login_stamp3 = new LoginStampContainer[0],
				tlb_stamp = new LoginStampContainer[0], cb_login_stamp = new LoginStampContainer[0], limited_campaign = new LimitedCampaignContainer[0],
				tlb_msg = "", cb_login_msg1 = "", cb_login_msg2 = "", cb_login_msg3 = ""
			};
		}

		static UserSettingContainer Setting(User u)
		{
			int[] s = u != null ? u.Settings : new[] { 1, 1, 1, 1, 1, 1, 1, 0 };
			return new UserSettingContainer
			{
				is_push_type_master = (short)s[0], is_push_type_clan = (short)s[1], is_push_type_hp = (short)s[2], is_push_type_explore = (short)s[3],
				is_push_type_message = (short)s[4], is_push_type_guild_welcome = (short)s[5], is_push_type_guild_apply = (short)s[6],
				is_push_type_midnight = (short)s[7], timeout_sec = 30
			};
		}
	}

	public partial class World
	{
		public int Record(User u, int record)
		{
			int v;
			return u.Records.TryGetValue(record, out v) ? v : 0;
		}

		public void Count(User u, int record, int n = 1)
		{
			int before = Record(u, record);
			u.Records[record] = before + n;
			// a panel mission this clears: its reward to the present box
			foreach (var m in Master.Missions.Where(m => m.Record == record && before < m.Norm && before + n >= m.Norm))
				AddPresent(u, Master.ContentsMoney, 0, Master.MissionMoney, "パネルミッション「" + m.Name + "」の達成報酬", 0);
		}

		/// <summary>The user base every answer that carries one sends ("user_base": [one]).</summary>
		public UserBaseContainer Base(User u)
		{
			TickLp(u);
			int max = MaxLp(u);
			long now = NowMs();
			var clan = FindClan(u.ClanId);
			var leader = Card(u, u.LeaderUserCardId) ?? u.Cards.FirstOrDefault();
			var support = Card(u, u.SupportUserCardId) ?? leader;
			double lp = u.Lp >= max ? u.Lp : u.Lp + (double)(now - u.LpTime) / Master.LpRecoverMs;	// with the part of the next point gone by
			return new UserBaseContainer
			{
				user_id = u.Id, disp_id = u.DispId, leader_card_id = leader != null ? leader.card_id : 0, support_card_id = support != null ? support.card_id : 0,
				rank = u.Rank, name = u.Name, profile = u.Profile, clan_id = clan != null ? clan.Id : -1, clan_name = clan != null ? clan.Name : "",
				is_clan_master = clan != null && clan.Master == u.Id ? 1 : 0, ap = GvgAp(u), max_ap = Server.GvgApMax, hp = (float)lp, max_hp = max,
				recovery_time = (int)Master.LpRecoverMs, comp_recovery_time = u.Lp >= max ? 0 : (int)((max - lp) * Master.LpRecoverMs),	// the client counts hp up a point each recovery_time ms
				exp = u.Exp, next_exp = Master.UserExp(u.Rank), juel = u.Juel, money = u.Money, orb = 0, medal = u.Medal,
				gvg_deck_no = u.GvgDeckId, gvg_message = u.GvgMessage, current_country_id = 1, current_area_id = 1,
				leader_user_card_id = leader != null ? leader.user_card_id : 0, support_user_card_id = support != null ? support.user_card_id : 0,
				user_emblem_id = u.EmblemId, regist_date = Date(u.Registered), play_day = Math.Max(1, u.LoginDays),
				friend_count = u.Friends.Count, friend_count_max = FriendMax(u), badge_count_max = BadgeMax(u), friend_count_max_ex = u.FriendMaxEx,
				badge_count_max_ex = u.BadgeMaxEx, comp_mission_group_ids = CompletedMissionGroups(u),
				is_update_mission = Master.Missions.Any(m => Record(u, m.Record) >= m.Norm && !u.Records.ContainsKey(10000 + m.Id)) ? 1 : 0,	// a cleared mission not shown yet (MissionGroups)
				read_news_list = u.ReadNews.ToArray(), read_banner_list = u.ReadBanners.ToArray(), limited_pay_list = new string[0],
				campaign_stat = "", is_beginner = u.Rank < 10 ? 1 : 0, is_daily_drop_up = 0
			};
		}

		public List<UserBaseContainer> BaseList(User u)
		{
			return new List<UserBaseContainer> { Base(u) };
		}
	}
}
