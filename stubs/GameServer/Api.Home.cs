// Stand-in for the game's server: My page and its home menus (presents, mail, missions, trophies, emblems,
// news, banners, settings, profile, debug data).
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;

namespace GameServer
{
	public partial class Server
	{
		static readonly string[] NgText = { "ばか", "死ね" };

		/// <summary>300: the text holds an expression that is not allowed (the client's code for it).</summary>
		static bool BadText(string s)
		{
			return s != null && NgText.Any(w => s.Contains(w));
		}

		void RegisterHome()
		{
			Api("GetMyPage", c =>
			{
				var u = c.User;
				var w = c.World;
				return new Answer
				{
					["user_base"] = w.BaseList(u),
					["first_login_data"] = new[] { LoginData(u, false) },
					["banner_list_l"] = Master.Banners.Where(b => b.type == 0).ToList(), ["banner_list_s"] = Master.Banners.Where(b => b.type == 1).ToList(),
					["num_present"] = u.Presents.Count,
					["num_friend_request"] = u.RequestsIn.Count,
					["num_trophy"] = Master.Trophies.Count(t => w.Record(u, t.Record) >= t.Norm && !u.TrophyRewarded.Contains(t.Id)),
					["num_news"] = Master.News.Count(n => !u.ReadNews.Contains(n.news_id)),
					["num_emblem"] = Master.Emblems.Count(e => w.HasEmblem(u, e) && !u.SeenEmblems.Contains(e.Id)),
					["gvg_info"] = new[] { w.GvgInfo(u) },
					["raid_info"] = new[] { w.RaidInfo(u) },
					["story_event_info"] = new[] { w.StoryEventInfo() },
					["musou_info"] = new[] { w.MusouInfo(u) },
					["url_list"] = Master.BundleList(),
					["limit_list"] = new UserLimitContainer[0],
					["shop_sale_mode"] = 0
				};
			});

			Api("GetUserLimitList", c => new Answer { ["time_limit_list"] = new UserLimitContainer[0], ["count_limit_list"] = new UserLimitCountContainer[0] });

			Api("ReadNews", c =>
			{
				c.User.ReadNews.Add(c.Req.Int("news_id"));
				return new Answer();
			});

			Api("ReadFullBanner", c =>
			{
				c.User.ReadBanners.Add(c.Req.Int("banner_id"));
				return new Answer();
			});

			Api("GetAndroidAchievedList", c => new Answer { ["achieved_list"] = Achieved(c) });
			Api("GetIosAchievedList", c => new Answer { ["achieved_list"] = Achieved(c) });

			// ---- presents ----

			Api("GetPresentList", c => new Answer { ["present_list"] = PresentList(c.User) });

			Api("ReceivePresent", c =>
			{
				var u = c.User;
				var ids = new HashSet<long>(c.Req.Longs("target_ids|user_present_ids"));
				var recv = new List<ReceiveContentsResultContainer>();
				foreach (var p in u.Presents.Where(p => ids.Contains(p.present_id)).ToList()) recv.Add(c.World.Receive(u, p));
				return new Answer(recv.Count == 0 ? 1 : 0) { ["recv_list"] = recv, ["present_list"] = PresentList(u), ["user_base"] = c.World.BaseList(u) };
			});

			Api("ReceivePresentMulti", c =>
			{
				var u = c.User;
				int n = Math.Max(1, c.Req.Int("num_recv", 30));
				bool cards = c.Req.Int("is_recv_card") != 0;
				var recv = new List<ReceiveContentsResultContainer>();
				foreach (var p in u.Presents.OrderBy(p => p.limit_time).Where(p => cards || p.contents_type != Master.ContentsCard).Take(n).ToList())
					recv.Add(c.World.Receive(u, p));
				return new Answer { ["recv_list"] = recv, ["present_list"] = PresentList(u), ["user_base"] = c.World.BaseList(u) };
			});

			Api("ReceivePresentAll", c =>
			{
				var u = c.User;
				var recv = u.Presents.ToList().Select(p => c.World.Receive(u, p)).ToList();
				return new Answer { ["recv_list"] = recv, ["present_list"] = PresentList(u), ["user_base"] = c.World.BaseList(u) };
			});

			// ---- mail ----

			Api("GetMessage", c =>
			{
				var u = c.User;
				int page = Math.Max(1, c.Req.Int("page_num", 1));
				bool sent = c.Req.Str("type") == "send";
				var all = c.World.MailOf(u, sent);
				const int per = 10;
				return new Answer
				{
					["messagelist"] = all.Skip((page - 1) * per).Take(per).Select(m => c.World.MailView(m, sent)).ToList(),
					["hasnext"] = all.Count > page * per ? 1 : 0
				};
			});

			Api("ReadMessage", c =>
			{
				var m = c.World.FindMail(c.Req.Long("message_id"));
				if (m == null || m.To != c.User.Id) return new Answer(1);
				m.Read = true;
				return new Answer();
			});

			Api("DeleteMessage", c =>
			{
				var u = c.User;
				var m = c.World.FindMail(c.Req.Long("message_id"));
				bool sent = c.Req.Str("type") == "send";
				int rescode = 0;
				if (m == null) rescode = 1;
				else if (m.To == u.Id && !sent)
				{
					if (m.Locked) rescode = 2;
					else m.DeletedTo = true;
				}
				else if (m.From == u.Id) m.DeletedFrom = true;
				int page = Math.Max(1, c.Req.Int("page_num", 1));
				var all = c.World.MailOf(u, sent);
				return new Answer(rescode) { ["messagelist"] = all.Skip((page - 1) * 10).Take(10).Select(x => c.World.MailView(x, sent)).ToList() };
			});

			Api("DeleteMessageAll", c =>
			{
				foreach (var m in c.World.MailOf(c.User, false).Where(m => !m.Locked)) m.DeletedTo = true;
				return new Answer();
			});

			Api("SetMessageStatus", c =>
			{
				var m = c.World.FindMail(c.Req.Long("message_id"));
				if (m == null || m.To != c.User.Id) return new Answer(1);
				m.Locked = c.Req.Int("status_id") != 0;
				return new Answer();
			});

			Api("SendMessage", c =>
			{
				var u = c.User;
				string text = c.Req.Str("message");
				if (text.Trim().Length == 0) return new Answer(1);
				if (BadText(text)) return new Answer(ResCode.typeInvalidChatWord);
				foreach (long id in c.Req.Longs("target_ids"))
				{
					var to = c.World.FindUser(id);
					if (to == null) return new Answer(1);
					if (to.Blacklist.Contains(u.Id)) return new Answer(201);
					c.World.SendMail(u, to, text);
				}
				return new Answer();
			});

			Api("SendMessageToGuildMember", c =>
			{
				var u = c.User;
				var clan = c.World.FindClan(u.ClanId);
				string text = c.Req.Str("message");
				long now = World.Now();
				if (clan == null) return new Answer(1) { ["lock_time"] = 0L, ["unlock_time"] = 0L };
				if (BadText(text)) return new Answer(ResCode.typeInvalidChatWord) { ["lock_time"] = 0L, ["unlock_time"] = clan.LockUntil };
				if (clan.LockUntil > now) return new Answer(2) { ["lock_time"] = clan.LockUntil - now, ["unlock_time"] = clan.LockUntil };
				foreach (long id in clan.Members.Where(id => id != u.Id))
				{
					var to = c.World.FindUser(id);
					if (to != null) c.World.SendMail(u, to, text, 1);
				}
				clan.LockUntil = now + 3600;
				return new Answer { ["lock_time"] = 3600L, ["unlock_time"] = clan.LockUntil };
			});

			// ---- missions, trophies, emblems ----

			Api("GetMission", c => new Answer { ["mission_group_list"] = c.World.MissionGroups(c.User) });

			Api("GetUserTrophyList", c => new Answer { ["trophy_list"] = c.World.Trophies(c.User) });

			Api("GetUserTrophyReward", c =>
			{
				var u = c.User;
				int id = c.Req.Int("record_id");
				var t = Master.Trophies.FirstOrDefault(x => x.Id == id);
				int rescode = 0;
				string reward = "";
				if (t == null || c.World.Record(u, t.Record) < t.Norm) rescode = 1;
				else if (u.TrophyRewarded.Contains(id)) rescode = 2;
				else
				{
					u.TrophyRewarded.Add(id);
					var p = c.World.AddPresent(u, t.Contents, t.ContentsId, t.Amount, "称号「" + t.Name + "」の報酬", 0);
					reward = p.name + " x" + p.amount;
				}
				return new Answer(rescode) { ["reward_name"] = reward, ["trophy_list"] = c.World.Trophies(u) };
			});

			Api("GetUserEmblemList", c =>
			{
				var u = c.User;
				var normal = c.World.Emblems(u, false);
				var ev = c.World.Emblems(u, true);
				return new Answer
				{
					["user_normal_emblem_list"] = normal, ["user_event_emblem_list"] = ev,
					["user_normal_emblem_new_num"] = normal.Count(e => e.is_new == 1), ["user_event_emblem_new_num"] = ev.Count(e => e.is_new == 1),
					["user_emblem_effect"] = new[] { c.World.EmblemEffect(u) }
				};
			});

			Api("GetOtherUserEmblemList", c =>
			{
				var other = c.World.FindUser(c.Req.Long("user_id"));
				if (other == null) return new Answer(1) { ["user_normal_emblem_list"] = new UserEmblemContainer[0], ["user_event_emblem_list"] = new UserEmblemContainer[0], ["user_emblem_id"] = 0, ["user_emblem_effect"] = new[] { new EmblemEffectContainer() } };
				return new Answer
				{
					["user_normal_emblem_list"] = c.World.Emblems(other, false), ["user_event_emblem_list"] = c.World.Emblems(other, true),
					["user_emblem_id"] = other.EmblemId, ["user_emblem_effect"] = new[] { c.World.EmblemEffect(other) }
				};
			});

			Api("SetUserEmblem", c =>
			{
				var u = c.User;
				int id = c.Req.Int("user_emblem_id");
				var e = Master.Emblems.FirstOrDefault(x => x.Id == id);
				if (e == null || !c.World.HasEmblem(u, e)) return new Answer(1) { ["user_emblem_id"] = u.EmblemId };
				u.EmblemId = id;
				return new Answer { ["user_emblem_id"] = id };
			});

			Api("UpdateNewUserEmblem", c =>
			{
				foreach (long id in c.Req.Longs("user_emblem_ids")) c.User.SeenEmblems.Add((int)id);
				return new Answer();
			});

			// ---- settings, review flag ----

			Api("SetNotification", c =>
			{
				var u = c.User;
				int type = c.Req.Int("push_type");
				if (type >= 0 && type < u.Settings.Length) u.Settings[type] = c.Req.Int("flag") != 0 ? 1 : 0;
				return new Answer { ["user_setting"] = new[] { Setting(u) } };
			});

			// the review prompt (flag 2) is offered until the player has gone to review (flag 1)
			Api("SendFlag", c =>
			{
				var u = c.User;
				int type = c.Req.Int("flag_type|user_flag_type");
				if (type == 2 && u.Flags.ContainsKey(1)) return new Answer(1) { ["msg"] = "" };
				u.Flags[type] = c.Req.Int("flag|user_flag");
				return new Answer { ["msg"] = type == 1 ? "レビューありがとうございます！" : "いつも遊んでいただきありがとうございます。\nよろしければレビューをお願いします。" };
			});

			// ---- profile ----

			Api("GetProfile", c =>
			{
				var u = c.User;
				var t = c.World.FindUser(c.Req.Long("target_user_id"));
				if (t == null) return new Answer(1) { ["profile"] = new UserProfileContainer[0], ["clan"] = new ClanListContainer[0] };
				var clan = c.World.FindClan(t.ClanId);
				return new Answer(t.Blacklist.Contains(u.Id) && t != u ? 201 : 0)
				{
					["profile"] = new[] { c.World.ProfileOf(t) },
					// no guild: one entry of clan -1, as the client reads the first entry (FriendProfile)
					["clan"] = clan != null ? new[] { c.World.ClanList(clan) } : new[] { new ClanListContainer { clan_id = -1, name = "" } },
					["is_blocked"] = u.Blacklist.Contains(t.Id) ? 1 : 0, ["is_favorite"] = u.Favorites.Contains(t.Id) ? 1 : 0,
					["is_friend"] = u.Friends.Contains(t.Id) ? 1 : 0, ["is_friend_requested"] = t.RequestsIn.Contains(u.Id) ? 1 : 0
				};
			});

			Api("SetUserName", c =>
			{
				var u = c.User;
				string name = c.Req.Str("name");
				int check = CheckName(name);
				if (check != 0) return new Answer(BadText(name) ? ResCode.typeInvalidChatWord : check) { ["user_name"] = u.Name };
				u.Name = name;
				return new Answer { ["user_name"] = name };
			});

			Api("SetUserProfile", c =>
			{
				var u = c.User;
				string text = c.Req.Str("profile");
				if (BadText(text)) return new Answer(ResCode.typeInvalidChatWord) { ["user_profile"] = u.Profile };
				if (text.Length > 100) return new Answer(1) { ["user_profile"] = u.Profile };
				u.Profile = text;
				return new Answer { ["user_profile"] = text };
			});

			Api("SetGvgMessage", c =>
			{
				var u = c.User;
				string text = c.Req.Str("gvg_message");
				if (BadText(text)) return new Answer(ResCode.typeInvalidChatWord);
				if (c.World.GvgRunning()) return new Answer(531);
				u.GvgMessage = text;
				return new Answer();
			});

			Api("GetLeaderCardDetail", c =>
			{
				var t = c.World.FindUser(c.Req.Long("target_user_id"));
				var card = t != null ? (c.World.Card(t, t.LeaderUserCardId) ?? t.Cards.FirstOrDefault()) : null;
				if (card != null) c.World.DressCard(t, card);
				return new Answer(card == null ? 1 : 0) { ["leader_card_detail"] = card != null ? new[] { card } : new UserDetailCardContainer[0] };
			});

			// ---- debug data (the client's debug screen) ----

			Api("GetDebugData", c =>
			{
				var u = c.User;
				return new Answer
				{
					["debug_card_list"] = Master.Cards, ["debug_user_card_list"] = u.Cards, ["debug_item_list"] = c.World.ItemList(u),
					["debug_clan_equip_list"] = c.World.ClanEquips(c.World.FindClan(u.ClanId)),
					["debug_quest_list"] = Master.Quests.Concat(Master.EventQuests).ToList(),
					["debug_quest_unlock_list"] = Master.Quests.Where(q => Master.QuestOpen(u, q)).Select(q => new DbResUserQuestUnlock { user_id = u.Id, quest_id = q.id, status = u.ClearedQuests.Contains(q.id) ? 2 : 1, modify_date = DateTime.UtcNow }).ToList(),
					["user_base"] = c.World.BaseList(u)
				};
			});

			Api("EditDebugData", c =>
			{
				var u = c.User;
				var w = c.World;
				int type = c.Req.Int("debug_edit_type");
				int v1 = c.Req.Int("debug_edit_value1"), v2 = c.Req.Int("debug_edit_value2"), v3 = c.Req.Int("debug_edit_value3");
				w.EditDebug(u, type, v1, v2, v3);
				return new Answer();
			});
		}

		static List<AchievedContainer> Achieved(Call c)
		{
			var u = c.User;
			return Master.Trophies.Where(t => c.World.Record(u, t.Record) >= t.Norm).Select(t => new AchievedContainer { achieve_id = "trophy" + t.Id, exp = 100 }).ToList();
		}

		static List<PresentContainer> PresentList(User u)
		{
			long now = World.Now();
			foreach (var p in u.Presents) p.time_ago = Math.Max(0, now - (p.limit_time - 30 * 86400));
			// newest first (the client reverses the list to show the nearest limit first); the client reads limit_time
			// as the seconds left (the kept present holds the time it runs out)
			return u.Presents.OrderByDescending(p => p.present_id).Select(p =>
			{
				var shown = new PresentContainer();
				foreach (var f in typeof(PresentContainer).GetFields()) f.SetValue(shown, f.GetValue(p));
				shown.limit_time = Math.Max(0, p.limit_time - now);
				return shown;
			}).ToList();
		}
	}

	/// <summary>A mail between two players.</summary>
	public class Mail
	{
		public long Id;
		public long From;
		public long To;
		public string Text;
		public int Type;
		public long Time;
		public bool Read;
		public bool Locked;
		public bool DeletedTo;
		public bool DeletedFrom;
	}

	public partial class World
	{
		public readonly List<Mail> Mails = new List<Mail>();

		public Mail FindMail(long id)
		{
			return Mails.FirstOrDefault(m => m.Id == id);
		}

		public List<Mail> MailOf(User u, bool sent)
		{
			return Mails.Where(m => sent ? m.From == u.Id && !m.DeletedFrom : m.To == u.Id && !m.DeletedTo).OrderByDescending(m => m.Id).ToList();
		}

		/// <summary>A mail as the box shows it: the other player's name and leader card.</summary>
		public MessageContainer MailView(Mail m, bool sent)
		{
			var other = FindUser(sent ? m.To : m.From);
			var leader = other != null ? Card(other, other.LeaderUserCardId) : null;
			long now = Now();
			return new MessageContainer
			{
				message_id = m.Id, to_user_id = m.To, from_user_id = m.From, title = other != null ? other.Name : "", message = m.Text,
				leader_card_id = leader != null ? leader.card_id : 0, message_type = m.Type, army_type = leader != null ? leader.army_type : 0,
				elementType = leader != null ? leader.elementType : 0, last_login = other != null ? Date(other.LastLogin) : "", date = Date(m.Time),
				is_new = m.Read ? 0 : 1, time_ago = now - m.Time, status = m.Locked ? 1 : 0
			};
		}

		/// <summary>Takes one present: credits its contents and answers what was got.</summary>
		public ReceiveContentsResultContainer Receive(User u, PresentContainer p)
		{
			var r = new ReceiveContentsResultContainer { rescode = 0, get_cards = new UserDetailCardContainer[0] };
			int beforeLv = u.Rank;
			switch (p.contents_type)
			{
				case Master.ContentsMoney: u.Money += p.amount; r.get_money = p.amount; break;
				case Master.ContentsOrb: r.get_orb = p.amount; break;
				case Master.ContentsJuel: u.Juel += p.amount; r.get_juel = p.amount; break;
				case Master.ContentsMedal: u.Medal += p.amount; r.get_medal = p.amount; break;
				case Master.ContentsFriend: u.FriendMaxEx += p.amount; break;
				case Master.ContentsItem:
					AddItem(u, p.contents_id, p.amount);
					r.get_item = ItemView(u, p.contents_id);
					break;
				case Master.ContentsBadge:
					var m = Master.Badges.FirstOrDefault(b => b.badge_id == p.contents_id) ?? Master.Badges[0];
					UserBadgeContainer got = null;
					for (int i = 0; i < Math.Max(1, p.amount); i++) { got = NewBadge(u, m); u.Badges.Add(got); }
					r.get_badge = got;
					break;
				case Master.ContentsCard:
					var cards = new List<UserDetailCardContainer>();
					for (int i = 0; i < Math.Max(1, p.amount); i++) cards.Add(GiveCard(u, p.contents_id));
					r.get_cards = cards.ToArray();
					break;
			}
			r.before_lv = beforeLv;
			r.after_lv = u.Rank;
			u.Presents.Remove(p);
			return r;
		}

		/// <summary>A card got from a present or a gacha: a new card (g_state 0), an awakening of the one
		/// already owned (1), or sold at once when the box is full (2). Answers a copy as it is now.</summary>
		public UserDetailCardContainer GiveCard(User u, int cardId)
		{
			var m = Master.Card(cardId);
			var owned = u.Cards.Where(c => c.card_id == cardId && c.awake < c.awake_max).OrderByDescending(c => c.awake).FirstOrDefault();
			UserDetailCardContainer result;
			int state;
			if (owned != null)
			{
				owned.awake++;
				Refresh(owned);
				result = owned;
				state = 1;
			}
			else if (u.Cards.Count >= u.CardMax)
			{
				u.Money += m.sell_price;
				result = Master.CardAs<UserDetailCardContainer>(cardId);
				result.level = 1;
				result.user_id = u.Id;
				state = 2;
			}
			else
			{
				result = AddCard(u, cardId);
				state = 0;
			}
			var copy = new UserDetailCardContainer();
			foreach (var f in typeof(UserDetailCardContainer).GetFields()) f.SetValue(copy, f.GetValue(result));
			copy.g_state = state;
			return copy;
		}

		public UserItemContainer ItemView(User u, int itemId)
		{
			var m = Master.Item(itemId);
			if (m == null) return new UserItemContainer { item_id = itemId, item_name = "", item_text = "", count = ItemCount(u, itemId) };
			return new UserItemContainer
			{
				item_id = m.item_id, item_name = m.item_name, item_type = m.item_type, item_text = m.item_text, get_id = m.get_id, rarity = m.rarity,
				elementType = m.elementType, shop_flag = m.shop_flag, use_flag = m.use_flag, priority = m.priority, count = ItemCount(u, itemId)
			};
		}

		public List<UserItemContainer> ItemList(User u)
		{
			return Master.Items.Select(i => i.item_id).Union(u.Items.Keys).OrderBy(id => id).Select(id => ItemView(u, id)).ToList();	// every item, owned or not (the client lists those with a count)
		}

		// ---- missions, trophies, emblems ----

		public int[] CompletedMissionGroups(User u)
		{
			return Master.Missions.GroupBy(m => m.Group).Where(g => g.All(m => Record(u, m.Record) >= m.Norm)).Select(g => g.Key).ToArray();
		}

		/// <summary>Every sheet in order (the client shows group 0 as sheet 1, group 1 as sheet 2, locked until sheet 1
		/// is complete). A mission is 0 open, 1 cleared and not yet shown, 2 shown; a sheet's reward is sent once.</summary>
		public List<MissionGroupContainer> MissionGroups(User u)
		{
			var done = CompletedMissionGroups(u);
			var result = new List<MissionGroupContainer>();
			foreach (var group in Master.Missions.GroupBy(m => m.Group).OrderBy(g => g.Key))
			{
				var reward = new PresentContainer { contents_type = Master.ContentsJuel, amount = 5 * group.Key };
				Master.DescribeContents(reward);
				var list = group.Select(m =>
				{
					bool cleared = Record(u, m.Record) >= m.Norm;
					int status = !cleared ? 0 : u.Records.ContainsKey(10000 + m.Id) ? 2 : 1;
					if (cleared) u.Records[10000 + m.Id] = 1;
					var r = new PresentContainer { contents_type = Master.ContentsMoney, amount = Master.MissionMoney };
					Master.DescribeContents(r);
					return new MissionContainer { mission_id = m.Id, name = m.Name, status = status, jump_to = m.Jump, rewards = new[] { r } };
				}).ToArray();
				bool complete = done.Contains(group.Key);
				if (complete && !u.Records.ContainsKey(20000 + group.Key))
				{
					u.Records[20000 + group.Key] = 1;
					AddPresent(u, reward.contents_type, 0, reward.amount, "パネルミッション達成報酬", 0);
				}
				result.Add(new MissionGroupContainer { mission_group_id = group.Key, is_complete = complete ? 1 : 0, comp_rewards = new[] { reward }, mission_list = list });
			}
			return result;
		}

		public List<UserTrophyContainer> Trophies(User u)
		{
			return Master.Trophies.Select(t =>
			{
				var p = new PresentContainer { contents_type = t.Contents, contents_id = t.ContentsId, amount = t.Amount };
				Master.DescribeContents(p);
				return new UserTrophyContainer
				{
					record_id = t.Id, record_level = 1, pre_record_id = 0, name = t.Name, norm = t.Norm, value = Math.Min(Record(u, t.Record), t.Norm),
					is_get_reward = u.TrophyRewarded.Contains(t.Id) ? 1 : 0, contents_id = t.ContentsId, contents_type = t.Contents,
					reward_name = p.name, unit_name = p.unit_name, amount = t.Amount, sub_param = 0, is_special = 0
				};
			}).ToList();
		}

		public bool HasEmblem(User u, Master.Emblem e)
		{
			return e.Record == 0 || Record(u, e.Record) >= e.Norm;
		}

		/// <summary>The effects of the emblems the player holds, added up (the effect window shows them).</summary>
		public EmblemEffectContainer EmblemEffect(User u)
		{
			return new EmblemEffectContainer { emblem_effect_all_type0 = Master.Emblems.Where(e => HasEmblem(u, e)).Sum(e => e.Effect) };
		}

		public List<UserEmblemContainer> Emblems(User u, bool events)
		{
			return Master.Emblems.Where(e => e.Event == events).Select(e =>
			{
				bool has = HasEmblem(u, e);
				return new UserEmblemContainer
				{
					user_emblem_id = e.Id, name = e.Name, summary = e.Name, hint = e.Hint, level = has ? 1 : 0,
					exp = e.Norm == 0 ? 1 : Math.Min(Record(u, e.Record), e.Norm), next_exp = Math.Max(1, e.Norm),
					is_new = has && !u.SeenEmblems.Contains(e.Id) ? 1 : 0
				};
			}).ToList();
		}

		// ---- players as others see them ----

		public UserProfileContainer ProfileOf(User t)
		{
			var leader = Card(t, t.LeaderUserCardId) ?? t.Cards.FirstOrDefault();
			var clan = FindClan(t.ClanId);
			return new UserProfileContainer
			{
				user_id = t.Id, disp_id = t.DispId, leader_card_id = leader != null ? leader.card_id : 0, leader_card_level = leader != null ? leader.level : 0,
				leader_card_element_type = leader != null ? leader.elementType : 0, leader_card_rarity = leader != null ? leader.rarity : 0,
				leader_card_army_type = leader != null ? leader.army_type : 0, name = t.Name, clan_id = clan != null ? clan.Id : -1, clan_name = clan != null ? clan.Name : "",
				last_login = Date(t.LastLogin), rank = t.Rank, time_ago = (Now() - t.LastLogin) * 1000, profile = t.Profile, user_emblem_id = t.EmblemId
			};
		}

		/// <summary>Fills the common player-row fields of a list container (friends, guild members, supporters ...).</summary>
		public T ListRow<T>(User t, T row = null) where T : UserListContainer, new()
		{
			row = row ?? new T();
			var leader = Card(t, t.LeaderUserCardId) ?? t.Cards.FirstOrDefault();
			row.user_id = t.Id;
			row.rank = t.Rank;
			row.name = t.Name;
			row.leader_card_id = leader != null ? leader.card_id : 0;
			row.army_type = leader != null ? leader.army_type : 0;
			row.elementType = leader != null ? leader.elementType : 0;
			row.last_login = Date(t.LastLogin);
			row.card_level = leader != null ? leader.level : 0;
			row.card_atk = leader != null ? leader.last_atk : 0;
			row.card_def = leader != null ? leader.last_def : 0;
			row.card_hp = leader != null ? leader.last_hp : 0;
			row.time_ago = (Now() - t.LastLogin) * 1000;   // the client reads milliseconds (SummonUtil.GetLastTime)
			return row;
		}

		/// <summary>The debug screen's edits, by the client's type numbers (DebugEditData).</summary>
		public void EditDebug(User u, int type, int v1, int v2, int v3)
		{
			switch (type)
			{
				case 5: AddItem(u, v1, Math.Max(1, v2)); break;                                  // item
				case 7: var clan = FindClan(u.ClanId); if (clan != null && v1 >= 0 && v1 < 5) clan.EquipExp[v1] = v2; break;
				case 10: var card = Card(u, v1); if (card != null) { card.exp = Math.Max(0, v2); card.level = 1; AddCardExp(card, 0); } break;
				case 12: if (Master.Cards.Any(x => x.card_id == v1)) AddCard(u, v1); break;       // unit
				case 13: var b = NewBadge(u, Master.Badges.FirstOrDefault(x => x.badge_id == v1) ?? Master.Badges[0]); if (v2 > 0) b.power = v2; u.Badges.Add(b); break;
				case 14: u.ClearedQuests.Add(v1); break;
				case 15: for (int i = 0; i < 99; i++) AddPresent(u, Master.ContentsMoney, 0, 1000, "デバッグのプレゼント", 0); break;   // 99 presents
				case 16: u.LastLogin -= 86400; u.LastLoginDay--; break;                            // the last login a day earlier
				case 17: var c2 = FindClan(u.ClanId); if (c2 != null) c2.Rate = v1; break;
				case 18: u.Zukan.UnionWith(Master.Cards.Select(m => m.card_id)); break;              // the whole card book
				case 19: u.Zukan.UnionWith(Master.Cards.Where(m => m.evo_lv == 1).Select(m => m.card_id)); break;   // the unevolved cards of the book
				case 20: u.Money = Math.Max(0, v1); break;
				case 22: u.Juel = Math.Max(0, v1); break;
				case 23: u.Medal = Math.Max(0, v1); break;
				case 24: u.FriendPoint = Math.Max(0, v1); break;
				case 25: u.Exp = Math.Max(0, v1); u.Rank = 1; AddUserExp(u, 0); break;
			}
		}
	}
}
