// Stand-in for the game's server: friends (lists, search, requests, answers), favourites, the block list,
// and chat (rooms, lines, balloons).
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;

namespace GameServer
{
	public partial class Server
	{
		public const int FavoriteMax = 30, BlacklistMax = 30, RequestMax = 20;

		void RegisterSocial()
		{
			Api("GetFriendList", c =>
			{
				var u = c.User;
				return new Answer { ["user_list"] = Rows(c.World, u.Friends), ["num_friend_max"] = c.World.FriendMax(u) };
			});

			Api("BuyFriendMax", c =>
			{
				var u = c.User;
				if (u.Juel < Master.FriendMaxJuel) return new Answer(1001) { ["user_base"] = c.World.BaseList(u) };
				if (u.FriendMaxEx >= Master.FriendMaxExMax) return new Answer(1101) { ["user_base"] = c.World.BaseList(u) };
				u.Juel -= Master.FriendMaxJuel;
				u.FriendMaxEx += Master.FriendMaxStep;
				return new Answer { ["user_base"] = c.World.BaseList(u) };
			});

			Api("GetFriendRequest", c => new Answer { ["user_list"] = Rows(c.World, c.User.RequestsIn) });

			Api("GetFriendTargetRequest", c =>
			{
				var u = c.User;
				return new Answer { ["user_list"] = Rows(c.World, c.World.Users.Values.Where(x => x.RequestsIn.Contains(u.Id)).Select(x => x.Id)) };
			});

			Api("FriendSearch", c =>
			{
				var t = c.World.FindByDisp(c.Req.Long("disp_id"));
				// no one: one profile with user_id -1, which the client reads as "not found" (it reads profile[0])
				if (t == null || t == c.User) return new Answer(1) { ["profile"] = new[] { new UserProfileContainer { user_id = -1 } } };
				int code = FriendRequestCode(c.World, c.User, t);
				if (code != 4 && code != 6 && code != 8 && code != 10) code = 0;   // the codes the search screen tells apart
				return new Answer(code) { ["profile"] = new[] { c.World.ProfileOf(t) } };
			});

			Api("FriendRequest", c =>
			{
				var u = c.User;
				var w = c.World;
				foreach (long id in c.Req.Longs("to_user_ids"))
				{
					var t = w.FindUser(id);
					int code = FriendRequestCode(w, u, t);
					if (code != 0) return new Answer(code);
					t.RequestsIn.Add(u.Id);
					if (t.Npc)
					{
						// the server's own players accept at once
						t.RequestsIn.Remove(u.Id);
						u.Friends.Add(t.Id);
						t.Friends.Add(u.Id);
						w.Count(u, Master.RecordFriend);
					}
				}
				return new Answer();
			});

			Api("AnswerFriendRequest", c =>
			{
				var u = c.User;
				var w = c.World;
				var t = w.FindUser(c.Req.Long("target_id"));
				if (t == null || !u.RequestsIn.Contains(t.Id)) return new Answer(1);
				bool yes = c.Req.Int("answer") != 0;
				if (yes)
				{
					if (u.Friends.Contains(t.Id)) { u.RequestsIn.Remove(t.Id); return new Answer(8); }
					if (u.Blacklist.Contains(t.Id)) return new Answer(11);
					if (t.Blacklist.Contains(u.Id)) return new Answer(6);
					if (u.Friends.Count >= w.FriendMax(u)) return new Answer(3);
					if (t.Friends.Count >= w.FriendMax(t)) return new Answer(4);
					u.Friends.Add(t.Id);
					t.Friends.Add(u.Id);
					w.Count(u, Master.RecordFriend);
					w.Count(t, Master.RecordFriend);
				}
				u.RequestsIn.Remove(t.Id);
				return new Answer();
			});

			Api("CancelFriendTargetRequest", c =>
			{
				var t = c.World.FindUser(c.Req.Long("target_id"));
				if (t == null || !t.RequestsIn.Remove(c.User.Id)) return new Answer(1);
				return new Answer();
			});

			Api("FriendDelete", c =>
			{
				var u = c.User;
				var t = c.World.FindUser(c.Req.Long("target_id"));
				if (t == null || !u.Friends.Remove(t.Id)) return new Answer(1);
				t.Friends.Remove(u.Id);
				return new Answer();
			});

			Api("GetFavoriteUserList", c => new Answer { ["user_list"] = Rows(c.World, c.User.Favorites) });
			Api("GetBlacklistUserList", c => new Answer { ["user_list"] = Rows(c.World, c.User.Blacklist) });

			Api("AddFavoriteUser", c =>
			{
				var u = c.User;
				var t = c.World.FindUser(c.Req.Long("target_user_id"));
				if (t == null || t == u) return new Answer(1) { ["user_list"] = Rows(c.World, u.Favorites) };
				if (u.Favorites.Count >= FavoriteMax) return new Answer(2) { ["user_list"] = Rows(c.World, u.Favorites) };
				u.Favorites.Add(t.Id);
				return new Answer { ["user_list"] = Rows(c.World, u.Favorites) };
			});

			Api("RemoveFavoriteUser", c =>
			{
				var u = c.User;
				int code = u.Favorites.Remove(c.Req.Long("target_user_id")) ? 0 : 1;
				return new Answer(code) { ["user_list"] = Rows(c.World, u.Favorites) };
			});

			Api("AddBlacklistUser", c =>
			{
				var u = c.User;
				var t = c.World.FindUser(c.Req.Long("target_user_id"));
				if (t == null || t == u) return new Answer(1) { ["user_list"] = Rows(c.World, u.Blacklist) };
				if (u.Friends.Contains(t.Id)) return new Answer(3) { ["user_list"] = Rows(c.World, u.Blacklist) };
				if (u.Blacklist.Count >= BlacklistMax) return new Answer(2) { ["user_list"] = Rows(c.World, u.Blacklist) };
				u.Blacklist.Add(t.Id);
				u.RequestsIn.Remove(t.Id);
				return new Answer { ["user_list"] = Rows(c.World, u.Blacklist) };
			});

			Api("RemoveBlacklistUser", c =>
			{
				var u = c.User;
				int code = u.Blacklist.Remove(c.Req.Long("target_user_id")) ? 0 : 1;
				return new Answer(code) { ["user_list"] = Rows(c.World, u.Blacklist) };
			});

			// ---- chat ----

			Api("GetChatRoom", c =>
			{
				var w = c.World;
				string keyword = c.Req.Str("keyword");
				long roomId = c.Req.Long("room_id");
				int offset = Math.Max(0, c.Req.Int("offset")), limit = c.Req.Int("limit", 20);
				var rooms = w.Rooms.Values.Where(r => (roomId <= 0 || r.Id == roomId) && (keyword.Length == 0 || r.Name.Contains(keyword) || r.Info.Contains(keyword)))
					.OrderByDescending(r => r.Modified).Skip(offset).Take(limit <= 0 ? 20 : limit).Select(r => w.RoomView(r)).ToList();
				return new Answer { ["chat_list"] = rooms };
			});

			Api("CreateChatRoom", c =>
			{
				var u = c.User;
				var w = c.World;
				string name = c.Req.Str("name"), info = c.Req.Str("info");
				if (name.Trim().Length == 0) return new Answer(1) { ["room"] = new ChatRoomContainer[0] };
				if (BadText(name) || BadText(info)) return new Answer(ResCode.typeInvalidChatWord) { ["room"] = new ChatRoomContainer[0] };
				if (w.Rooms.Values.Any(r => r.Owner == u.Id && World.Day(r.Modified) == World.Day(World.Now()))) return new Answer(2) { ["room"] = new ChatRoomContainer[0] };
				var room = w.NewRoom(u, name, info, c.Req.Int("type"));
				return new Answer { ["room"] = new[] { w.RoomView(room) } };
			});

			Api("UpdateChatRoom", c =>
			{
				var r = c.World.Rooms.Values.FirstOrDefault(x => x.Id == c.Req.Long("room_id"));
				if (r == null || r.Owner != c.User.Id) return new Answer(1);
				r.Name = c.Req.Str("name", r.Name);
				r.Info = c.Req.Str("info", r.Info);
				r.Type = c.Req.Int("type", r.Type);
				r.Modified = World.Now();
				return new Answer { ["room"] = new[] { c.World.RoomView(r) } };
			});

			Api("DeleteChatRoom", c =>
			{
				var w = c.World;
				long id = c.Req.Long("room_id");
				ChatRoom r;
				if (!w.Rooms.TryGetValue(id, out r) || r.Owner != c.User.Id) return new Answer(1);
				w.Rooms.Remove(id);
				w.Chat.RemoveAll(l => l.Type == 0 && l.RoomId == id);
				return new Answer();
			});

			Api("GetChatList", c =>
			{
				var u = c.User;
				var w = c.World;
				int type = c.Req.Int("chat_type");
				long roomId = c.Req.Long("room_id");
				if (type == 0 && !w.Rooms.ContainsKey(roomId)) return new Answer(5) { ["chat_list"] = new ChatContainer[0], ["chat_count"] = 0 };
				var lines = w.ChatLines(u, type, roomId);
				var page = Page(lines, c.Req.Int("chat_get_type"), c.Req.Long("chat_id"), c.Req.Int("limit", 20));
				return new Answer { ["chat_list"] = page.Select(l => w.ChatView(l)).ToList(), ["chat_count"] = lines.Count };
			});

			Api("SendChat", c =>
			{
				var u = c.User;
				var w = c.World;
				int type = c.Req.Int("chat_type");
				long roomId = c.Req.Long("room_id");
				string text = c.Req.Str("message");
				if (type == 0 && !w.Rooms.ContainsKey(roomId)) return new Answer(5) { ["chat_list"] = new ChatContainer[0], ["chat_count"] = 0 };
				if ((type == 1 || type == 2) && u.ClanId == 0) return new Answer(1) { ["chat_list"] = new ChatContainer[0], ["chat_count"] = 0 };
				if (text.Trim().Length == 0) return new Answer(1) { ["chat_list"] = new ChatContainer[0], ["chat_count"] = 0 };
				int code = BadText(text) ? ResCode.typeChatWordReplaced : 0;   // 301: sent with its bad words hidden (the client takes it as sent)
				if (code == ResCode.typeChatWordReplaced) foreach (var ng in NgText) text = text.Replace(ng, new string('*', ng.Length));
				w.AddChat(type, roomId, u.ClanId, u.Id, text);
				ChatRoom room;
				if (type == 0 && w.Rooms.TryGetValue(roomId, out room)) room.Modified = World.Now();
				var lines = w.ChatLines(u, type, roomId);
				return new Answer(code) { ["chat_list"] = lines.Take(Math.Max(1, c.Req.Int("limit", 20))).Select(l => w.ChatView(l)).ToList(), ["chat_count"] = lines.Count };
			});

			Api("GetChatBalloon", c =>
			{
				var u = c.User;
				var w = c.World;
				var list = new List<ChatBalloonContainer>();
				if (c.Req.Bool("clan") && u.ClanId != 0)
				{
					var line = w.ChatLines(u, 1, 0).FirstOrDefault();
					if (line != null) list.Add(w.Balloon(line));
				}
				if (c.Req.Bool("room"))
				{
					var line = w.Chat.Where(l => l.Type == 0).OrderByDescending(l => l.Id).FirstOrDefault();
					if (line != null) list.Add(w.Balloon(line));
				}
				return new Answer { ["balloon"] = list };
			});
		}

		static List<UserListContainer> Rows(World w, IEnumerable<long> ids)
		{
			return ids.Select(w.FindUser).Where(x => x != null).Select(x => w.ListRow<UserListContainer>(x)).ToList();
		}

		/// <summary>The client's friend-request codes: 3 my list full, 4 theirs full, 6 they block me, 7 too many
		/// requests out, 8 already friends, 9 too many waiting on them, 10 already asked, 11 I block them.</summary>
		static int FriendRequestCode(World w, User u, User t)
		{
			if (t == null || t == u) return 1;
			if (u.Friends.Contains(t.Id)) return 8;
			if (u.Blacklist.Contains(t.Id)) return 11;
			if (t.Blacklist.Contains(u.Id)) return 6;
			if (t.RequestsIn.Contains(u.Id)) return 10;
			if (u.Friends.Count >= w.FriendMax(u)) return 3;
			if (t.Friends.Count >= w.FriendMax(t)) return 4;
			if (w.Users.Values.Count(x => x.RequestsIn.Contains(u.Id)) >= RequestMax) return 7;
			if (t.RequestsIn.Count >= RequestMax) return 9;
			return 0;
		}

		/// <summary>A page of chat lines (newest first), by the client's fetch kinds: 0 the newest, 1 older than id,
		/// 2 newer than id (the client adds them after its newest), 4 from id up to the newest.</summary>
		static List<ChatLine> Page(List<ChatLine> newestFirst, int getType, long id, int limit)
		{
			limit = limit <= 0 ? 20 : limit;
			switch (getType)
			{
				case 1: return newestFirst.Where(l => l.Id < id).Take(limit).ToList();
				case 2: return newestFirst.Where(l => l.Id > id).Reverse().Take(limit).Reverse().ToList();
				case 4: return newestFirst.Where(l => l.Id >= id).Take(limit).ToList();
				default: return newestFirst.Take(limit).ToList();
			}
		}
	}

	public partial class World
	{
		public List<ChatLine> ChatLines(User u, int type, long roomId)
		{
			return Chat.Where(l => l.Type == type && (type == 0 ? l.RoomId == roomId : l.ClanId == u.ClanId)).OrderByDescending(l => l.Id).ToList();
		}

		public ChatContainer ChatView(ChatLine l)
		{
			var who = FindUser(l.UserId);
			var leader = who != null ? Card(who, who.LeaderUserCardId) : null;
			long now = Now();
			return new ChatContainer
			{
				chat_id = l.Id, user_id = l.UserId, name = who != null ? who.Name : "", leader_card_id = leader != null ? leader.card_id : 0,
				leader_card_element_type = leader != null ? leader.elementType : 0, leader_card_army_type = leader != null ? leader.army_type : 0,
				message = l.Message, date = Date(l.Time), limit = "", time_ago = now - l.Time, time_limit = 0
			};
		}

		public ChatBalloonContainer Balloon(ChatLine l)
		{
			var who = FindUser(l.UserId);
			return new ChatBalloonContainer { name = who != null ? who.Name : "", message = l.Message, date = Date(l.Time), type = l.Type };
		}

		public ChatRoomContainer RoomView(ChatRoom r)
		{
			return new ChatRoomContainer
			{
				room_id = r.Id, room_name = r.Name, room_info = r.Info, owner_user_id = r.Owner, type = r.Type, room_capacity = 50,
				modify_date = Date(r.Modified), time_ago = Now() - r.Modified
			};
		}
	}
}
