// Stand-in for the game's server: gachas of every kind (the draw is the server's), step-up and scratch
// gachas, the ticket trade (its item and medal goods), and the store products (a purchase is refused: nothing is bought here).
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;

namespace GameServer
{
	public partial class Server
	{
		public const int PayJuel = 1, PayFriendPoint = 2, PayTicket = 3;

		void RegisterGacha()
		{
			Api("GetGachaListEx", c => new Answer
			{
				["gacha_list"] = Master.Gachas.Select(g => g.gacha_limit < 0 ? g : Limited(g, Left(c.User, g))).ToList(), ["gacha_parts"] = new[] { new GachaPartsContainer { url = "LotoImage/Loto_Bundle_Gacha", data = "", data2 = "", leader_skill_name = "", leader_skill_info = "", unit_skill_name = "", unit_skill_info = "", cv = "", deco_url = "" } }, ["friend_point"] = c.User.FriendPoint,
				["url_list"] = Master.BundleList(), ["shop_sale_mode"] = 0
			});

			Api("GetGachaRecommendList", c => new Answer { ["gacha_list"] = Master.Gachas });

			Api("GetGachaLineup", c =>
			{
				int[] lineup;
				if (!Master.Lineups.TryGetValue(c.Req.Int("gacha_id"), out lineup)) return new Answer(4) { ["gacha_list"] = new MasterCardContainer[0] };
				return new Answer { ["gacha_list"] = lineup.Select(id => Master.Card(id)).ToList() };
			});

			Api("RunGacha", c =>
			{
				var u = c.User;
				var draw = Draw(c, c.Req.Int("gacha_id"), c.Req.Int("amount"));
				// the scratch tab draws through RunGacha: its answer carries the card and the panel the draw lets him scratch
				var g = Master.Gacha(c.Req.Int("gacha_id"));
				var s = g != null && g.gacha_type == 14 ? Scratch(u, g.gacha_id) : new ScratchGachaContainer { scratch_pannel_list = new ScratchPannelContainer[0], scratched_pannel = new ScratchPannelContainer[0] };
				var answer = new Answer(draw.Item1)
				{
					["gacha_card_list"] = draw.Item2, ["user_base"] = c.World.BaseList(u), ["friend_point"] = u.FriendPoint, ["gacha_limit"] = g == null ? -1 : Left(u, g),
					["scratch_pannel_list"] = s.scratch_pannel_list, ["scratched_pannel"] = s.scratched_pannel,
					["scratch_comp_item"] = new ScratchPannelContainer[0], ["scratch_comp_message"] = "", ["next_scratch_num"] = s.next_scratch_num,
					["present_list"] = new PresentContainer[0]
				};
				return answer;
			});

			Api("RunGachaEx", c =>
			{
				var u = c.User;
				int id = c.Req.Int("gacha_id");
				var draw = Draw(c, id, c.Req.Int("amount"));
				var g = Master.Gacha(id);
				bool stepUp = g != null && (g.gacha_type / 2 == Master.GachaStepUp / 2 || g.gacha_type / 2 == 16);	// step-up 26/27, beginner step-up 32/33
				int key = stepUp ? StepKey(g) : id;
				if (draw.Item1 == 0 && stepUp)
				{
					int step;
					u.StepUp.TryGetValue(key, out step);
					u.StepUp[key] = (step + 1) % 5;
				}
				return new Answer(draw.Item1)
				{
					["gacha_card_list"] = draw.Item2, ["user_base"] = c.World.BaseList(u), ["friend_point"] = u.FriendPoint, ["gacha_limit"] = -1,
					["present_list"] = new PresentContainer[0], ["scratch_info"] = new[] { Scratch(u, id) }, ["stepup_info"] = new[] { StepUpInfo(u, key) }
				};
			});

			Api("RunItemGacha", c =>
			{
				var u = c.User;
				var w = c.World;
				int item = c.Req.Int("item_id");
				int amount = Math.Max(1, c.Req.Int("amount"));
				var list = new List<UserDetailCardContainer>();
				int rescode = 0;
				if (w.ItemCount(u, item) < amount) rescode = 2;
				else
				{
					w.AddItem(u, item, -amount);
					var lineup = Master.Lineups[3];
					for (int i = 0; i < amount; i++) list.Add(w.GiveCard(u, lineup[w.Rand(lineup.Length)]));
					w.Count(u, Master.RecordGacha, amount);
				}
				return new Answer(rescode) { ["gacha_card_list"] = list, ["user_base"] = w.BaseList(u), ["friend_point"] = u.FriendPoint, ["user_item_list"] = w.ItemList(u) };
			});

			Api("GetStepUp", c =>
			{
				int id = c.Req.Int("gacha_id");
				return new Answer(Master.Gacha(id) == null ? 4 : 0) { ["stepup_info"] = new[] { StepUpInfo(c.User, id) } };
			});

			Api("GetScratchList", c =>
			{
				var s = Scratch(c.User, c.Req.Int("gacha_id"));
				return new Answer { ["scratch_pannel_list"] = s.scratch_pannel_list, ["next_scratch_num"] = s.next_scratch_num };
			});

			Api("SetScratchedPos", c =>
			{
				var u = c.User;
				int id = c.Req.Int("gacha_id");
				List<int> opened;
				if (!u.Scratched.TryGetValue(id, out opened)) u.Scratched[id] = opened = new List<int>();
				int pos = c.Req.Int("pos");
				if (pos < 0 || pos >= 12 || opened.Contains(pos)) return new Answer(1);
				opened.Add(pos);
				return new Answer();
			});

			Api("ResetScratch", c =>
			{
				c.User.Scratched.Remove(c.Req.Int("gacha_id"));
				return new Answer();
			});

			// ---- shops: the ticket trade (its items and medal goods are paid in tickets, the player's medals; what is traded goes to the present box) ----

			Api("GetShopItemList", c => new Answer { ["shop_item_list"] = Master.ShopItems, ["shop_medal_list"] = MedalShop(c.User), ["shop_sale_mode"] = 0 });

			Api("BuyShopItem", c =>
			{
				var u = c.User;
				var w = c.World;
				int shopId = c.Req.Int("shop_id");
				int amount = Math.Max(1, c.Req.Int("amount"));
				var item = Master.ShopItems.FirstOrDefault(s => s.shop_id == shopId);
				var medal = Master.MedalShop.FirstOrDefault(s => s.shop_id == shopId);
				int rescode = 0;
				if (item != null)
				{
					if (u.Medal < item.price * amount) rescode = 1;
					else { u.Medal -= item.price * amount; w.AddPresent(u, Master.ContentsItem, item.item_id, amount, "チケット交換", 0); }
				}
				else if (medal != null)
				{
					int bought;
					u.Shopped.TryGetValue(shopId, out bought);
					if (bought + amount > medal.buy_limit) rescode = 201;
					else if (u.Medal < medal.price * amount) rescode = 1;
					else { u.Medal -= medal.price * amount; u.Shopped[shopId] = bought + amount; w.AddPresent(u, Master.ContentsItem, medal.item_id, amount, "チケット交換", 0); }
				}
				else rescode = 4;
				return new Answer(rescode)
				{
					["user_base"] = w.BaseList(u), ["shop_item_list"] = Master.ShopItems, ["shop_card_list"] = new ShopCardContainer[0], ["shop_sale_mode"] = 0
				};
			});

			Api("GetPaymentItemList", c => new Answer { ["payment_item_list"] = Master.PaymentItems() });
			Api("GetPaymentItemListRakuten", c => new Answer { ["payment_item_list"] = Master.PaymentItems() });

			// No store exists on this machine: every receipt is refused (3, "invalid receipt"; the client keeps the item unconsumed).
			Api("PaymentAndroid", c => new Answer(3) { ["juel"] = c.User.Juel });
			Api("PaymentAndroidRakuten", c => new Answer(3) { ["juel"] = c.User.Juel });
			Api("PaymentIOS", c => new Answer(3) { ["juel"] = c.User.Juel });
		}

		/// <summary>One gacha run: checks the gacha and the price (2 jewels short, 3 friend points short, 4 no such gacha),
		/// pays, and gives the cards drawn.</summary>
		static Tuple<int, List<UserDetailCardContainer>> Draw(Call c, int gachaId, int amount)
		{
			var u = c.User;
			var w = c.World;
			var list = new List<UserDetailCardContainer>();
			var g = Master.Gacha(gachaId);
			int runs = Math.Max(1, amount);
			if (g == null || g.gacha_status != 1 || g.gacha_limit >= 0 && Left(u, g) < runs) return Tuple.Create(4, list);
			int count = Master.DrawCount(g) * runs;
			int price = g.value * runs;
			switch (g.pay_type)
			{
				case PayJuel:
					if (u.Juel < price) return Tuple.Create(2, list);
					u.Juel -= price;
					break;
				case PayFriendPoint:
					if (u.FriendPoint < price) return Tuple.Create(3, list);
					u.FriendPoint -= price;
					break;
				default:
					if (w.ItemCount(u, Master.ItemGachaTicket) < price) return Tuple.Create(2, list);
					w.AddItem(u, Master.ItemGachaTicket, -price);
					break;
			}
			var lineup = Master.Lineups[gachaId];
			for (int i = 0; i < count; i++) list.Add(w.GiveCard(u, lineup[w.Rand(lineup.Length)]));
			w.Count(u, Master.RecordGacha, count);
			if (g.gacha_limit >= 0) u.Drawn[gachaId] = g.gacha_limit - Left(u, g) + runs;
			return Tuple.Create(0, list);
		}

		/// <summary>The draws a player has left of a limited gacha (-1: no limit).</summary>
		static int Left(User u, GachaListContainer g)
		{
			int drawn;
			u.Drawn.TryGetValue(g.gacha_id, out drawn);
			return g.gacha_limit < 0 ? -1 : g.gacha_limit - drawn;
		}

		/// <summary>A limited gacha as one player sees it: the draws he has left.</summary>
		static GachaListContainer Limited(GachaListContainer g, int left)
		{
			var own = LitJson.JsonMapper.ToObject<GachaListContainer>(LitJson.JsonMapper.ToJson(g));
			own.gacha_limit = left;
			return own;
		}

		/// <summary>A step-up pair's steps are kept under its first gacha (the one its screen asks GetStepUp for).</summary>
		static int StepKey(GachaListContainer g)
		{
			int kind = g.gacha_type / 2;
			return Master.Gachas.Where(x => x.gacha_type / 2 == kind).OrderBy(x => x.gacha_type).First().gacha_id;
		}

		static StepUpGachaContainer StepUpInfo(User u, int gachaId)
		{
			int step;
			u.StepUp.TryGetValue(gachaId, out step);
			return new StepUpGachaContainer { meter_max = new[] { 1, 2, 3, 4, 5 }, meter_value = step, stage = 0, step = step + 1 };	// stage 0: the first (LotoStepUpPrefab)
		}

		static ScratchGachaContainer Scratch(User u, int gachaId)
		{
			List<int> opened;
			u.Scratched.TryGetValue(gachaId, out opened);
			opened = opened ?? new List<int>();
			// The card has 12 places (0..11, as the client's card menus and PlayScratch index them); the n-th scratch wins panel n+1.
			// scratch_pannel_list: the panels scratched so far, each at its place; scratched_pannel: the panel the next scratch wins.
			Func<int, int, ScratchPannelContainer> panel = (n, pos) => new ScratchPannelContainer { scratch_pannel_id = n + 1, scratched_pos = pos, item_name = n % 3 == 0 ? "ジュエル" : "ゴールド" };
			var panels = opened.Select((pos, n) => panel(n, pos)).ToArray();
			var next = opened.Count < 12 ? new[] { panel(opened.Count, -1) } : new ScratchPannelContainer[0];
			return new ScratchGachaContainer
			{
				scratch_pannel_list = panels, scratched_pannel = next, scratch_comp_item = new ScratchPannelContainer[0],
				scratch_comp_message = "", next_scratch_num = next.Length
			};
		}

		static List<ShopMedalContainer> MedalShop(User u)
		{
			return Master.MedalShop.Select(m =>
			{
				int bought;
				u.Shopped.TryGetValue(m.shop_id, out bought);
				return new ShopMedalContainer
				{
					shop_id = m.shop_id, item_id = m.item_id, item_name = m.item_name, item_type = m.item_type, item_text = m.item_text, get_id = m.get_id,
					price = m.price, buy_count = bought, buy_limit = m.buy_limit
				};
			}).ToList();
		}
	}
}
