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
				// the scratch tab draws through RunGacha: a paid draw wins the card's next panel (its prize goes to the present box,
				// and the card's own when the panel completes it); its answer carries the card and the panel he may scratch now
				var g = Master.Gacha(c.Req.Int("gacha_id"));
				var prizes = new List<PresentContainer>();
				var comp = new List<ScratchPannelContainer>();
				if (draw.Item1 == 0 && g.gacha_type == 14 && Won(u, g.gacha_id) < 12)
				{
					int n = Won(u, g.gacha_id);
					u.Scratches[g.gacha_id] = Pending(u, g.gacha_id) + 1;
					prizes.Add(c.World.AddPresent(u, Prize(n).contents_type, 0, Prize(n).amount, "スクラッチ賞品", 0));
					if (n == 11)
					{
						prizes.Add(c.World.AddPresent(u, Master.ContentsJuel, 0, 50, "スクラッチコンプリート賞品", 0));
						comp.Add(new ScratchPannelContainer { scratch_pannel_id = 13, scratched_pos = -1, item_name = PrizeName(prizes[1]) });
					}
				}
				var s = g != null && g.gacha_type == 14 ? Scratch(u, g.gacha_id) : new ScratchGachaContainer { scratch_pannel_list = new ScratchPannelContainer[0], scratched_pannel = new ScratchPannelContainer[0] };
				return new Answer(draw.Item1)
				{
					["gacha_card_list"] = draw.Item2, ["user_base"] = c.World.BaseList(u), ["friend_point"] = u.FriendPoint, ["gacha_limit"] = g == null ? -1 : Left(u, g),
					["scratch_pannel_list"] = s.scratch_pannel_list, ["scratched_pannel"] = s.scratched_pannel,
					["scratch_comp_item"] = comp, ["scratch_comp_message"] = comp.Count > 0 ? "スクラッチカードをコンプリートしました！" : "", ["next_scratch_num"] = s.next_scratch_num,
					["present_list"] = prizes
				};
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
					u.StepUp[key] = step + 1;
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
					var lineup = Master.Lineups[Master.Gachas.First(g => g.gacha_type == item).gacha_id];	// the gacha paid in that item (its type the item's id)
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
				if (pos < 0 || pos >= 12 || opened.Contains(pos) || Pending(u, id) == 0) return new Answer(1);	// a scratch is a paid draw's
				opened.Add(pos);
				u.Scratches[id]--;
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

		// The steps of a step-up pair: each draw of the player's one step on, five steps a stage (stage 0 the first, 1 the second,
		// then the first again); the meter counts his draws up to its fixed top.
		static StepUpGachaContainer StepUpInfo(User u, int gachaId)
		{
			int draws;
			u.StepUp.TryGetValue(gachaId, out draws);
			return new StepUpGachaContainer { meter_max = new[] { 5, 10, 15 }, meter_value = draws, stage = draws / 5 % 2, step = draws % 5 };
		}

		static int Pending(User u, int gachaId)
		{
			int n;
			u.Scratches.TryGetValue(gachaId, out n);
			return n;
		}

		// The panels of the card won so far: those scratched and those a draw has won and he has yet to scratch.
		static int Won(User u, int gachaId)
		{
			List<int> opened;
			return (u.Scratched.TryGetValue(gachaId, out opened) ? opened.Count : 0) + Pending(u, gachaId);
		}

		// The prize of the card's n-th panel (0..11): jewels every third panel, else gold.
		static PresentContainer Prize(int n)
		{
			var p = new PresentContainer { contents_type = n % 3 == 0 ? Master.ContentsJuel : Master.ContentsMoney, amount = n % 3 == 0 ? 5 : 1000 };
			Master.DescribeContents(p);
			return p;
		}

		static string PrizeName(PresentContainer p)
		{
			return p.name + p.amount + p.unit_name;
		}

		static ScratchGachaContainer Scratch(User u, int gachaId)
		{
			List<int> opened;
			u.Scratched.TryGetValue(gachaId, out opened);
			opened = opened ?? new List<int>();
			// The card has 12 places (0..11, as the client's card menus and PlayScratch index them); the n-th panel won is panel n+1.
			// scratch_pannel_list: the panels scratched so far, each at its place; scratched_pannel: the panels won and not yet
			// scratched; next_scratch_num: the panels the next draw wins.
			Func<int, int, ScratchPannelContainer> panel = (n, pos) => new ScratchPannelContainer { scratch_pannel_id = n + 1, scratched_pos = pos, item_name = PrizeName(Prize(n)) };
			var panels = opened.Select((pos, n) => panel(n, pos)).ToArray();
			var pending = Enumerable.Range(opened.Count, Pending(u, gachaId)).Select(n => panel(n, -1)).ToArray();
			return new ScratchGachaContainer
			{
				scratch_pannel_list = panels, scratched_pannel = pending, scratch_comp_item = new ScratchPannelContainer[0],
				scratch_comp_message = "", next_scratch_num = Won(u, gachaId) < 12 ? 1 : 0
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
