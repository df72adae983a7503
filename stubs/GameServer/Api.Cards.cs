// Stand-in for the game's server: cards, decks, power-up, evolution, awakening, sale, badges and items.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;

namespace GameServer
{
	public partial class Server
	{
		void RegisterCards()
		{
			Api("GetUserCardList", c =>
			{
				var u = c.User;
				foreach (var card in u.Cards) c.World.DressCard(u, card);
				return new Answer { ["user_card_list"] = u.Cards, ["user_deck_list"] = u.Decks, ["user_card_limit"] = u.CardMax };
			});

			Api("GetZukanCardList", c =>
			{
				var u = c.User;
				return new Answer { ["zukan_card_list"] = Master.Cards.Where(m => u.Zukan.Contains(m.card_id)).ToList(), ["all_card_num"] = Master.Cards.Count };
			});

			Api("UpdateDeck", c =>
			{
				var u = c.User;
				long id = c.Req.Long("user_card_id");
				int deck = c.Req.Int("deck_id"), pos = c.Req.Int("pos");
				if (deck < 0 || deck >= Master.DeckCount || pos < 0 || pos >= Master.DeckSize) return new Answer(1) { ["user_deck_list"] = u.Decks };
				if (deck == u.GvgDeckId && c.World.GvgRunning()) return new Answer(531) { ["user_deck_list"] = u.Decks };
				if (id > 0 && c.World.Card(u, id) == null) return new Answer(1) { ["user_deck_list"] = u.Decks };
				var slot = u.Decks.FirstOrDefault(d => d.deck_id == deck && d.pos == pos);
				var already = id > 0 ? u.Decks.FirstOrDefault(d => d.deck_id == deck && d.user_card_id == id) : null;
				if (already != null && slot != null && already != slot)
				{
					already.user_card_id = slot.user_card_id;         // swap places within the deck
				}
				else if (already != null && slot == null)
				{
					u.Decks.Remove(already);
				}
				if (id <= 0)
				{
					if (slot != null && u.Decks.Count(d => d.deck_id == deck) > 1) u.Decks.Remove(slot);
				}
				else if (slot != null) slot.user_card_id = id;
				else u.Decks.Add(new UserDeckContainer { user_id = u.Id, deck_id = deck, pos = pos, user_card_id = id, is_active = deck == u.ActiveDeck ? 1 : 0 });
				u.Decks.RemoveAll(d => d.user_card_id == 0);
				u.Decks.Sort((a, b) => a.deck_id != b.deck_id ? a.deck_id - b.deck_id : a.pos - b.pos);
				return new Answer { ["user_deck_list"] = u.Decks };
			});

			Api("SetGvgDeck", c =>
			{
				var u = c.User;
				int deck = c.Req.Int("deck_id");
				if (c.World.GvgRunning()) return new Answer(530);
				if (deck < 0 || deck >= Master.DeckCount) return new Answer(1);
				u.GvgDeckId = deck;
				return new Answer();
			});

			Api("SetIconCardId", c =>
			{
				var u = c.User;
				int cardId = c.Req.Int("icon_card_id");
				var card = u.Cards.Where(x => x.card_id == cardId).OrderByDescending(x => x.level).FirstOrDefault();
				if (card == null) return new Answer(1) { ["icon_card_id"] = u.IconCardId };
				u.IconCardId = cardId;
				u.LeaderUserCardId = card.user_card_id;
				return new Answer { ["icon_card_id"] = cardId };
			});

			Api("SetLeaderUserCardId", c => SetLeader(c, "leader_user_card_id"));
			Api("SetLeaderUserCardIdEx", c => SetLeader(c, "leader_user_card_id"));

			Api("SetSupportUserCardId", c =>
			{
				var u = c.User;
				var card = c.World.Card(u, c.Req.Long("support_user_card_id"));
				if (card == null) return new Answer(1) { ["support_card_id"] = 0 };
				u.SupportUserCardId = card.user_card_id;
				return new Answer { ["support_card_id"] = card.card_id };
			});

			Api("UpdateCardLock", c =>
			{
				var u = c.User;
				var card = c.World.Card(u, c.Req.Long("usercard_id"));
				if (card == null) return new Answer(1) { ["is_lock"] = 0 };
				card.protect = c.Req.Int("lockflag") != 0 ? 1 : 0;
				return new Answer { ["is_lock"] = card.protect };
			});

			Api("ExtendCardMax", c =>
			{
				var u = c.User;
				if (u.Juel < 5) return new Answer(1001) { ["user_base"] = c.World.BaseList(u) };
				u.Juel -= 5;
				u.CardMax += 5;
				return new Answer { ["user_base"] = c.World.BaseList(u), ["user_card_limit"] = u.CardMax };
			});

			// power-up: buy levels with money (cost = exp table total at the target level − the card's exp)
			Api("CompositionCardEx", c =>
			{
				var u = c.User;
				var w = c.World;
				var card = w.Card(u, c.Req.Long("user_card_id"));
				int after = c.Req.Int("after_lv");
				int rescode = 0;
				if (card == null) rescode = 1;
				else if (after <= card.level || after > card.max_level) rescode = 3;
				else
				{
					int cost = Master.CardExp(after - 1) - card.exp;
					if (cost > u.Money) rescode = 2;
					else
					{
						u.Money -= Math.Max(0, cost);
						card.exp = Master.CardExp(after - 1);
						card.level = after;
						w.Refresh(card);
					}
				}
				return new Answer(rescode) { ["money"] = u.Money, ["user_card_list"] = u.Cards, ["user_deck_list"] = u.Decks };
			});

			Api("GetEvolutionInfo", c =>
			{
				var u = c.User;
				var card = c.World.Card(u, c.Req.Long("user_card_id"));
				var evo = card != null ? Master.Evolutions.FirstOrDefault(e => e.base_id == card.card_id) : null;
				if (evo == null)
				{
					var none = new EvolutionContainer { base_id = -1, after_id = -1, material1 = -1, material2 = -1, material3 = -1 };
					return new Answer(2) { ["evolution_after_card"] = new[] { card != null ? Master.Card(card.card_id) : Master.Cards[0] }, ["evolution_info"] = new[] { none }, ["user_item_list"] = c.World.ItemList(u) };
				}
				return new Answer { ["evolution_after_card"] = new[] { Master.Card(evo.after_id) }, ["evolution_info"] = new[] { evo }, ["user_item_list"] = c.World.ItemList(u) };
			});

			Api("EvolutionCard", c =>
			{
				var u = c.User;
				var w = c.World;
				var card = w.Card(u, c.Req.Long("user_card_id"));
				var evo = card != null ? Master.Evolutions.FirstOrDefault(e => e.base_id == card.card_id) : null;
				int rescode = 0, state = 0;
				var result = new List<UserDetailCardContainer>();
				if (card == null) rescode = 3;
				else if (evo == null) rescode = 2;
				else if (card.level < card.max_level - 5 * card.awake) rescode = 12;
				else if (u.Money < evo.money) rescode = 5;
				else if (w.ItemCount(u, evo.material1) < evo.neednum1 || (evo.material2 > 0 && w.ItemCount(u, evo.material2) < evo.neednum2)) rescode = 7;
				else
				{
					u.Money -= evo.money;
					w.AddItem(u, evo.material1, -evo.neednum1);
					if (evo.material2 > 0) w.AddItem(u, evo.material2, -evo.neednum2);
					result.Add(new UserDetailCardContainer());	// the card as it was (the client's ResultCardList[0]), then as it is
					foreach (var f in typeof(UserDetailCardContainer).GetFields()) f.SetValue(result[0], f.GetValue(card));
					var owned = u.Cards.FirstOrDefault(x => x.card_id == evo.after_id);
					if (owned != null)
					{
						// a card he already has: the evolved one awakens it (state 1), or is sold when its awakening is at the top (2);
						// it takes the evolved one's places
						state = owned.awake < owned.awake_max ? 1 : 2;
						if (state == 1) owned.awake++;
						else u.Money += owned.sell_price;
						w.Refresh(owned);
						u.Decks.RemoveAll(d => d.user_card_id == card.user_card_id && u.Decks.Any(o => o.deck_id == d.deck_id && o.user_card_id == owned.user_card_id));
						foreach (var d in u.Decks.Where(d => d.user_card_id == card.user_card_id)) d.user_card_id = owned.user_card_id;
						if (u.LeaderUserCardId == card.user_card_id) u.LeaderUserCardId = owned.user_card_id;
						if (u.SupportUserCardId == card.user_card_id) u.SupportUserCardId = owned.user_card_id;
						w.RemoveCards(u, new[] { card.user_card_id });
						card = owned;
					}
					else
					{
						int awake = card.awake;
						int protect = card.protect;
						Master.CopyCard(Master.Card(evo.after_id), card);
						card.awake = awake;
						card.protect = protect;
						card.level = 1;
						card.exp = 0;
						w.Refresh(card);
						u.Zukan.Add(card.card_id);
					}
					if (u.IconCardId == evo.base_id) u.IconCardId = evo.after_id;
					w.DressCard(u, card);
					result.Add(card);
				}
				return new Answer(rescode)
				{
					["state"] = state, ["money"] = u.Money, ["result_card_list"] = result, ["user_card_list"] = u.Cards, ["user_deck_list"] = u.Decks,
					["user_badge_list"] = u.Badges, ["user_item_list"] = w.ItemList(u), ["num_payback_ticket"] = 0, ["ticket"] = u.Medal
				};
			});

			Api("UseAwakeItem", c =>
			{
				var u = c.User;
				var w = c.World;
				int item = c.Req.Int("item_id");
				var card = w.Card(u, c.Req.Long("user_card_id"));
				int rescode = 0;
				if (card == null || w.ItemCount(u, item) <= 0) rescode = 1;
				else if (item - Master.ItemAwakeFirst + 1 != card.rarity) rescode = 2;
				else if (card.awake >= card.awake_max) rescode = 3;
				else
				{
					w.AddItem(u, item, -1);
					card.awake++;
					w.Refresh(card);
				}
				return new Answer(rescode) { ["user_item_list"] = w.ItemList(u), ["user_card_list"] = u.Cards };
			});

			Api("PayoutCard", c =>
			{
				var u = c.User;
				var w = c.World;
				var ids = c.Req.Longs("user_card_ids");
				var cards = ids.Select(id => w.Card(u, id)).ToList();
				int rescode = 0;
				if (cards.Count == 0 || cards.Any(x => x == null)) rescode = 1;
				else if (cards.Any(x => x.protect != 0)) rescode = 2;
				else if (cards.Any(x => w.Leads(u, x.user_card_id))) rescode = 3;
				else
				{
					u.Money += cards.Sum(x => x.sell_price);	// the price the sale screen totals
					w.RemoveCards(u, ids);
				}
				return new Answer(rescode) { ["money"] = u.Money, ["user_card_list"] = u.Cards, ["user_deck_list"] = u.Decks };
			});

			// ---- badges ----

			Api("GetUserBadgeList", c =>
			{
				var u = c.User;
				foreach (var card in u.Cards) c.World.DressCard(u, card);
				return new Answer { ["user_badge_list"] = u.Badges, ["user_card_list"] = u.Cards };
			});

			Api("EquipBadge", c =>
			{
				var u = c.User;
				var w = c.World;
				var badge = u.Badges.FirstOrDefault(b => b.user_badge_id == c.Req.Long("user_badge_id"));
				var card = w.Card(u, c.Req.Long("user_card_id"));
				int pos = c.Req.Int("position");
				bool equip = c.Req.Bool("equipflg");
				int rescode = 0;
				if (badge == null) rescode = 1;
				else if (!equip && badge.user_card_id != -1 && (card == null || badge.user_card_id == card.user_card_id))
				{
					var from = w.Card(u, badge.user_card_id);
					badge.user_card_id = -1;
					badge.position = -1;
					if (from != null) w.DressCard(u, from);
				}
				else if (card == null || pos < 0 || pos > 4) rescode = 1;
				else
				{
					var from = w.Card(u, badge.user_card_id);
					foreach (var other in u.Badges.Where(b => b.user_card_id == card.user_card_id && b.position == pos)) { other.user_card_id = -1; other.position = -1; }
					badge.user_card_id = card.user_card_id;
					badge.position = pos;
					if (from != null) w.DressCard(u, from);
					w.DressCard(u, card);
				}
				return new Answer(rescode) { ["user_card_list"] = u.Cards, ["user_badge_list"] = u.Badges };
			});

			Api("EquipBadgeMulti", c =>
			{
				var u = c.User;
				var w = c.World;
				var card = w.Card(u, c.Req.Long("user_card_id"));
				var ids = c.Req.Longs("user_badge_ids");
				if (card == null) return new Answer(1) { ["user_card_list"] = u.Cards, ["user_badge_list"] = u.Badges };
				foreach (var b in u.Badges.Where(b => b.user_card_id == card.user_card_id)) { b.user_card_id = -1; b.position = -1; }
				for (int pos = 0; pos < ids.Count && pos < 5; pos++)
				{
					var b = u.Badges.FirstOrDefault(x => x.user_badge_id == ids[pos]);
					if (b == null) continue;
					var from = w.Card(u, b.user_card_id);
					b.user_card_id = card.user_card_id;
					b.position = pos;
					if (from != null) w.DressCard(u, from);
				}
				foreach (var x in u.Cards) w.DressCard(u, x);
				return new Answer { ["user_card_list"] = u.Cards, ["user_badge_list"] = u.Badges };
			});

			Api("BuyBadgeMax", c =>
			{
				var u = c.User;
				if (u.BadgeMaxEx >= 10 * Master.BadgeMaxStep) return new Answer(1101) { ["user_base"] = c.World.BaseList(u) };
				if (u.Juel < Master.BadgeMaxJuel) return new Answer(1001) { ["user_base"] = c.World.BaseList(u) };
				u.Juel -= Master.BadgeMaxJuel;
				u.BadgeMaxEx += Master.BadgeMaxStep;
				return new Answer { ["user_base"] = c.World.BaseList(u) };
			});

			Api("PayoutBadge", c =>
			{
				var u = c.User;
				var ids = new HashSet<long>(c.Req.Longs("user_badge_ids"));
				var sold = u.Badges.Where(b => ids.Contains(b.user_badge_id)).ToList();
				if (sold.Count == 0 || sold.Any(b => b.protect != 0)) return new Answer(1) { ["user_badge_list"] = u.Badges, ["money"] = u.Money };
				foreach (var b in sold)
				{
					u.Money += b.cost;	// the price the sale screen shows and totals (ArtifactList)
					u.Badges.Remove(b);
				}
				foreach (var x in u.Cards) c.World.DressCard(u, x);
				return new Answer { ["user_badge_list"] = u.Badges, ["money"] = u.Money };
			});

			Api("GetBadgeCompositionItem", c =>
			{
				var u = c.User;
				var badge = u.Badges.FirstOrDefault(b => b.user_badge_id == c.Req.Long("user_badge_id"));
				return new Answer(badge == null ? 1 : 0) { ["max_num"] = BadgeStoneMax(c.World, u, badge), ["badge_item_list"] = new[] { BadgeStone(c.World, u, badge) } };
			});

			Api("CompositionBadge", c =>
			{
				var u = c.User;
				var w = c.World;
				var badge = u.Badges.FirstOrDefault(b => b.user_badge_id == c.Req.Long("user_badge_id"));
				int n = c.Req.Int("num_item");
				int rescode = 0;
				if (badge == null || n <= 0) rescode = 1;
				else if (n > BadgeStoneMax(w, u, badge)) rescode = 2;
				else
				{
					w.AddItem(u, Master.ItemBadgeStone, -n);
					badge.power = (float)Math.Round(badge.power + 0.1 * n, 1);
					var card = w.Card(u, badge.user_card_id);
					if (card != null) w.DressCard(u, card);
				}
				return new Answer(rescode)
				{
					["max_num"] = BadgeStoneMax(w, u, badge), ["badge_item_list"] = new[] { BadgeStone(w, u, badge) },
					["user_card_list"] = u.Cards, ["user_badge_list"] = u.Badges, ["user_item_list"] = w.ItemList(u)
				};
			});

			Api("UpdateBadgeLock", c =>
			{
				var u = c.User;
				var badge = u.Badges.FirstOrDefault(b => b.user_badge_id == c.Req.Long("user_badge_id"));
				if (badge == null) return new Answer(1) { ["is_lock"] = 0 };
				badge.protect = c.Req.Int("lockflg") != 0 ? 1 : 0;
				return new Answer { ["is_lock"] = badge.protect };
			});

			// ---- items ----

			Api("GetUserItemList", c => new Answer { ["user_item_list"] = c.World.ItemList(c.User) });
		}

		static object SetLeader(Call c, string key)
		{
			var u = c.User;
			var card = c.World.Card(u, c.Req.Long(key));
			if (card == null) return new Answer(1);
			u.LeaderUserCardId = card.user_card_id;
			u.IconCardId = card.card_id;
			return new Answer { ["leader_card_id"] = card.card_id };
		}

		/// <summary>A badge takes at most (5 − power) / 0.1 more stones, and no more than are owned.</summary>
		static int BadgeStoneMax(World w, User u, UserBadgeContainer badge)
		{
			if (badge == null) return 0;
			int room = (int)Math.Round((5.0 - badge.power) * 10);
			return Math.Max(0, Math.Min(room, w.ItemCount(u, Master.ItemBadgeStone)));
		}

		static BadgeItemContainer BadgeStone(World w, User u, UserBadgeContainer badge)
		{
			var m = Master.Item(Master.ItemBadgeStone);
			return new BadgeItemContainer
			{
				badge_id = badge != null ? badge.badge_id : 0, user_badge_id = badge != null ? badge.user_badge_id : 0, user_id = u.Id,
				item_id = m.item_id, item_name = m.item_name, item_type = m.item_type, item_text = m.item_text, rarity = m.rarity,
				elementType = m.elementType, count = w.ItemCount(u, Master.ItemBadgeStone)
			};
		}
	}
}
