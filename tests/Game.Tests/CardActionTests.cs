using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.CardJobTests;

namespace Game.Tests
{
	// What the player does with cards from My page: a deck saved, a card powered up, cards sold;
	// against the game-server stand-in.
	public class CardActionTests
	{

		// A returning player on My page home once home has settled (as CardJobTests starts).
		// before: what changes on the server first (then the player starts again and the client loads it).
		static void Home(string accountId, Action before = null)
		{
			GameRun.ToMyPageHome(accountId);
			Restart(accountId);
			if (before == null) return;
			before();
			Restart(accountId);
		}

		// A returning player whose card of that kind is at its top level, with the stone it takes (the debug screen's level and
		// item): that card's user card id.
		static long HomeReadyToEvolve(string accountId, int cardId, int stone)
		{
			long id = 0;
			Home(accountId, () =>
			{
				id = dataContainer.UserCardList.First(c => c.card_id == cardId).user_card_id;
				Edit(10, id, GameServer.Master.CardExp(19));
				Edit(5, stone, 1);
			});
			return id;
		}

		static void Restart(string accountId)
		{
			GameRun.Fresh();
			PlayerPrefs.SetString("pkey", accountId);
			PlayerPrefs.SetInt("MyPageTutorial", 0x30);
			PlayerPrefs.SetInt("PanelMissionIsFirst", 1);
			GameRun.ToTitleAndTap();
			Assert.True(MyPageRun.Until(() => dataContainer.UserCardList != null && MyPageRun.Settled(), 2000), "home never settled: " + MyPageRun.State());
		}

		// What the game's debug screen (DebugEditData) sends: a change to the player's data on the server.
		static void Edit(int type, object value1, object value2)
		{
			bool done = false;
			dataContainer.Cm.setTask(dataContainer.Con.EditDebugData(type, value1.ToString(), value2.ToString(), "0", r => { dataContainer.Cm.finish(); done = true; }));
			Assert.True(MyPageRun.Until(() => done, 300), "the debug edit never came back");
		}

		static string Shown(string label)
		{
			return GameObject.Find(label).GetComponent<UILabel>().text;
		}

		static LitJson.CalreTo.UserDetailCardContainer Card(long id)
		{
			return dataContainer.UserCardList.Single(c => c.user_card_id == id);
		}

		static bool Active(Component menu)
		{
			return menu != null && menu.gameObject.activeInHierarchy;
		}

		// A tap on the card list's icon that shows that card (the list makes its icons over the next frames).
		static void TapCard(long id)
		{
			Func<CardSmall> icon = () => MainMenu.GetInstance().hasCardList.GetComponentsInChildren<CardSmall>(false).FirstOrDefault(c => (long)typeof(CardSmall).GetField("UnitStatsuID", Any).GetValue(c) == id);
			Assert.True(MyPageRun.Until(() => icon() != null, 60), "no icon shows card " + id);
			UICamera.Click(icon().gameObject);
		}

		[Fact]
		public void APickedCardIsSavedInTheDeck()
		{
			Home("4201");
			Open("PartyFormationMenu", dataContainer.QuestActiveDeckID, () => Active(PartyMenuSelectParty.hasInstance));
			// the second place of deck 1, empty for a new player, as its node's tap sends
			Open("PartySelectMemberMenu", new MyPageTransControl.PARTY_SELECT_INFO(1, 1), () => Active(PartyMenuSelectPartyMember.hasInstance));
			long leader = dataContainer.GetUserDeckCard(1, 0).user_card_id;
			long picked = dataContainer.UserCardList.First(c => c.user_card_id != leader).user_card_id;
			TapCard(picked);
			Assert.True(MyPageRun.Until(() => MyPageRun.Settled() && Active(PartyMenuSelectParty.hasInstance), 1500), "the deck never came back: " + MyPageRun.State());
			Assert.Contains(dataContainer.UserDeckList, d => d.deck_id == 1 && d.pos == 1 && d.user_card_id == picked);
			Assert.Equal(picked, dataContainer.GetUserDeckCard(1, 1).user_card_id);
		}

		[Fact]
		public void TheFormationDrawsTheChangedDeckAtOnce()
		{
			Home("4225");
			Open("PartyFormationMenu", 0, () => Active(PartyMenuSelectParty.hasInstance));
			Func<CardSmall> leader = () => PartyMenuSelectParty.hasInstance.GetComponentsInChildren<DeckOrderManager>(true).Single(d => d.DeckIndex == 1).GetComponentsInChildren<CardSmall>(true)[0];	// deck 2: the guild battle's deck (1) is locked while a round runs
			UICamera.Click(leader().gameObject);	// the leader's place, as the deck node's tap sends
			Assert.True(MyPageRun.Until(() => MyPageRun.Settled() && Active(PartyMenuSelectPartyMember.hasInstance), 600), "the card list never opened: " + MyPageRun.State());
			var picked = dataContainer.UserCardList.Where(c => !dataContainer.UserDeckList.Any(d => d.deck_id == 1 && d.user_card_id == c.user_card_id)).OrderByDescending(c => c.last_hp).First();
			TapCard(picked.user_card_id);
			Assert.True(MyPageRun.Until(() => MyPageRun.Settled() && Active(PartyMenuSelectParty.hasInstance), 1500), "the deck never came back: " + MyPageRun.State());
			Assert.Equal(picked.last_hp.ToString(), leader().transform.Find("Status1Line2Value").GetComponent<UILabel>().text);
		}

		[Fact]
		public void APowerUpBuysALevelWithMoney()
		{
			Home("4202");
			var card = dataContainer.UserCardList[0];
			long id = card.user_card_id;
			int level = card.level, exp = card.exp, money = dataContainer.UserBase.money;
			Open("UnitPowerUpMenuID", id, () => Active(PowerUpMenu.hasInstance));
			Tap(PowerUpMenu.hasInstance, "m_Actions2");	// the power-up button (m_Actions: +, -, power up)
			Assert.True(MyPageRun.Until(() => dataContainer.getUserCardContainer(id).level == level + 1 && MyPageRun.Settled(), 600), "the power-up never came back: " + MyPageRun.State());
			Assert.Equal(money - (GameServer.Master.CardExp(level) - exp), dataContainer.UserBase.money);
			Assert.Equal(GameServer.Master.CardExp(level), dataContainer.getUserCardContainer(id).exp);
			// the status bar shows the money left and the jewels
			Assert.True(MyPageRun.Until(() => Shown("m_CoinValue") == dataContainer.UserBase.money.ToString(), 5), "the money shown: " + Shown("m_CoinValue"));
			Assert.Equal(dataContainer.UserBase.juel.ToString(), Shown("m_JuelValue"));
		}

		[Fact]
		public void TooLittleMoneyBuysNoLevel()
		{
			// the debug screen leaves the player 10 money; the next level costs 50
			Home("4209", () => Edit(20, 10, 0));
			var card = dataContainer.UserCardList[0];
			long id = card.user_card_id;
			int level = card.level;
			Assert.Equal(10, dataContainer.UserBase.money);
			Open("UnitPowerUpMenuID", id, () => Active(PowerUpMenu.hasInstance));
			Tap(PowerUpMenu.hasInstance, "m_Actions0");
			Tap(PowerUpMenu.hasInstance, "m_Actions2");
			Assert.True(MyPageRun.Until(() => Popups().OfType<PopupMessage>().Any(), 600), "nothing said: " + MyPageRun.State());
			Assert.EndsWith("Error Code 2：強化に失敗しました。", ((UILabel)typeof(PopupMessage).GetField("m_LabelText", Any).GetValue(Popups().OfType<PopupMessage>().Single())).text);
			Assert.Equal(level, Card(id).level);
			Assert.Equal(10, dataContainer.UserBase.money);
		}

		[Fact]
		public void ASoldCardIsGoneAndPaid()
		{
			Home("4205");
			// the card list's sale button, from the party's list
			Open("PartySummaryMenu", null, () => Active(PartyMenuSummary.hasInstance));
			Open("PartySaleMenu", null, () => Active(SelectSaleManager.hasInstance));
			// the second of deck 1: the screen asks first
			var sold = dataContainer.GetUserDeckCard(0, 1);
			int cards = dataContainer.UserCardList.Length, money = dataContainer.UserBase.money;
			TapCard(sold.user_card_id);
			Assert.EndsWith("にセット中のユニットです。\n売却しますか？", ((UILabel)typeof(PopupMessage).GetField("m_LabelText", Any).GetValue(Popups().Last())).text);
			Tap((PopupMessage)Popups().Last(), PopupButton.typeYes);
			Assert.True(MyPageRun.Until(() => Popups().Count == 0, 300));
			UICamera.Click(MainMenu.GetInstance().hasCardList.transform.Find("SaleConfine").gameObject);
			Tap((PopupMessage)Popups().Last(), PopupButton.typeYes);
			// the sale's end is shown first; closing it sends the sale
			Assert.True(MyPageRun.Until(() => Popups().Count == 2, 300), "no sale's end: " + Popups().Count);
			Assert.EndsWith("ユニを獲得しました。", ((UILabel)typeof(PopupMessage).GetField("m_LabelText", Any).GetValue(Popups().Last())).text);
			Tap((PopupMessage)Popups().Last(), PopupButton.typeClose);
			Assert.True(MyPageRun.Until(() => dataContainer.UserCardList.Length < cards && MyPageRun.Settled(), 600), "the sale never came back: " + MyPageRun.State());
			Assert.DoesNotContain(dataContainer.UserCardList, c => c.user_card_id == sold.user_card_id);
			Assert.DoesNotContain(dataContainer.UserDeckList, d => d.user_card_id == sold.user_card_id);
			Assert.Equal(money + sold.sell_price, dataContainer.UserBase.money);	// the price the screen totals
		}

		// The evolution list, then the card's icon in it: the card's evolution screen.
		static void OpenEvolution(long id)
		{
			Open("PartyEvolutionMenu", null, () => Active(SelectEvolutionMember.hasInstance));
			dataContainer.EvolutionInfo = null;
			TapCard(id);
			Assert.True(MyPageRun.Until(() => Active(EvolutionMember.hasInstance) && dataContainer.EvolutionInfo != null && MyPageRun.Settled(), 600), "no evolution screen: " + MyPageRun.State());
		}

		// The evolve button: a tap on it shows its confirmation.
		static void Evolve()
		{
			UICamera.Click(((Component)typeof(EvolutionMember).GetField("m_EvoButton", Any).GetValue(EvolutionMember.hasInstance)).gameObject);
		}

		// The evolution's window, tapped through once its animation ends: back to the evolution list.
		static void TapThroughTheEvolution()
		{
			Assert.True(MyPageRun.Until(() => { Start.Program.Tap("EvolutionWindow/m_Plane"); return Active(SelectEvolutionMember.hasInstance) && MyPageRun.Settled(); }, 1500), "the evolution window never closed: " + MyPageRun.State());
		}

		[Fact]
		public void AnEvolutionIsRefusedByItsButtonUntilTheCardIsReadyThenReplacesTheOldOne()
		{
			// an apprentice lancer at level 1 without its stone: the button takes no tap
			Home("4203");
			long id = dataContainer.UserCardList.First(c => c.card_id == 1101).user_card_id;
			OpenEvolution(id);
			Evolve();
			MyPageRun.Until(() => false, 10);
			Assert.Empty(Popups());
			// at its top level, with the stone it takes (the debug screen's level and item)
			Edit(10, id, GameServer.Master.CardExp(19));
			Edit(5, 32, 1);
			Restart("4203");
			int money = dataContainer.UserBase.money, cards = dataContainer.UserCardList.Length;
			OpenEvolution(id);
			Evolve();
			Tap((PopupMessage)Popups().Last(), PopupButton.typeYes);
			Assert.True(MyPageRun.Until(() => Card(id).card_id != 1101, 600), "the evolution never came back: " + MyPageRun.State());
			Assert.Equal(1102, Card(id).card_id);
			Assert.Equal(0, dataContainer.EvolutionState);	// a card he did not have
			Assert.Equal(cards, dataContainer.UserCardList.Length);
			Assert.Equal(money - 1000, dataContainer.UserBase.money);
			Assert.DoesNotContain(dataContainer.UserItemList, i => i.item_id == 32 && i.count > 0);
			TapThroughTheEvolution();
		}

		// A swordsman evolves into the swordsman he already has: that one is awakened, the evolved one goes, and the list says so.
		[Fact]
		public void AnEvolutionIntoACardHeHasAwakensThatOne()
		{
			long id = HomeReadyToEvolve("4210", 1001, 31);
			var had = dataContainer.UserCardList.Single(c => c.card_id == 1002);
			int cards = dataContainer.UserCardList.Length;
			OpenEvolution(id);
			Evolve();
			Tap((PopupMessage)Popups().Last(), PopupButton.typeYes);
			Assert.True(MyPageRun.Until(() => dataContainer.UserCardList.Length < cards, 600), "the evolution never came back: " + MyPageRun.State());
			Assert.DoesNotContain(dataContainer.UserCardList, c => c.user_card_id == id);
			Assert.Equal(had.awake + 1, Card(had.user_card_id).awake);
			Assert.Equal(had.user_card_id, dataContainer.GetUserDeckCard(0, 0).user_card_id);	// it leads the deck the swordsman led
			TapThroughTheEvolution();
			Assert.EndsWith("すでに同じユニットを所持していたので、\n剣士は覚醒に使用されます。", ((UILabel)typeof(PopupMessage).GetField("m_LabelText", Any).GetValue(Popups().Last())).text);
		}

		// The lancer's evolution taking a third material too (two summon tickets, more than he holds): the screen's rows stay the
		// first material's and the level gap its own, and the button takes no tap.
		[Fact]
		public void AThirdMaterialShortStopsTheEvolutionAndLeavesTheRowsAlone()
		{
			long id = HomeReadyToEvolve("4211", 1101, 32);
			var evolution = GameServer.Master.Evolutions.Single(e => e.base_id == 1101);
			evolution.material3 = GameServer.Master.ItemGachaTicket;
			evolution.neednum3 = 2;
			try { OpenEvolution(id); }
			finally { evolution.material3 = -1; evolution.neednum3 = 0; }
			var labels = (List<UILabel>)typeof(EvolutionMember).GetField("m_Labels", Any).GetValue(EvolutionMember.hasInstance);
			// needed, owned, short, name of the stone; the level gap
			Assert.Equal(new[] { "1", "1", "OK", dataContainer.getUserItemContainer(32).item_name, "OK" }, new[] { 4, 6, 8, 10, 12 }.Select(i => labels[i].text));
			Assert.Equal("tx_p_evo_ward2", ((List<UISprite>)typeof(EvolutionMember).GetField("m_Sprites", Any).GetValue(EvolutionMember.hasInstance))[1].spriteName);
			Evolve();
			MyPageRun.Until(() => false, 10);
			Assert.Empty(Popups());
		}

		[Fact]
		public void AnAwakeningItemRaisesTheCardsAwakening()
		{
			// an awakening item for rarity-1 cards, from the debug screen
			Home("4204", () => Edit(5, GameServer.Master.ItemAwakeFirst, 1));
			long id = dataContainer.UserCardList.First(c => c.rarity == 1).user_card_id;
			int awake = Card(id).awake;
			// the item screen's use button for that item
			Open("SelectTargetCardMenu", GameServer.Master.ItemAwakeFirst, () => Active(OtherMenuSelectTargetCard.hasInstance));
			TapCard(id);
			var window = Popups().OfType<UnitArousalWindows>().SingleOrDefault();
			Assert.NotNull(window);
			Tap(window, "YesButton");
			Assert.True(MyPageRun.Until(() => Card(id).awake == awake + 1, 600), "the awakening never came back: " + MyPageRun.State());
			Assert.DoesNotContain(dataContainer.UserItemList, i => i.item_id == GameServer.Master.ItemAwakeFirst && i.count > 0);
			// the item is used up: the screen says so
			Assert.True(MyPageRun.Until(() => Popups().OfType<PopupMessage>().Any(p => ((UILabel)typeof(PopupMessage).GetField("m_LabelText", Any).GetValue(p)).text.EndsWith("を使い切りました。")), 60));
		}

		[Fact]
		public void ASoldBadgeIsGoneAndPaid()
		{
			Home("4206");
			Open("ArtifactMenu", null, () => Active(ArtifactMenu.hasInstance));
			var badge = dataContainer.UserBadgeList.Single();
			int money = dataContainer.UserBase.money;
			Tap(ArtifactMenu.hasInstance, "SaleButton");
			// a tap on the badge in the sale list reserves it
			Tap(ArtifactMenu.hasInstance.GetComponentsInChildren<BadgeNode>(false).Single(), "Frame");
			Tap(ArtifactMenu.hasInstance, "DoneButton");
			Tap((PopupMessage)Popups().Last(), PopupButton.typeYes);
			Assert.True(MyPageRun.Until(() => dataContainer.UserBadgeList.Length == 0, 600), "the sale never came back: " + MyPageRun.State());
			Assert.Equal(money + badge.cost, dataContainer.UserBase.money);
			Assert.EndsWith("ユニと交換しました。", ((UILabel)typeof(PopupMessage).GetField("m_LabelText", Any).GetValue(Popups().Last())).text);
		}

		[Fact]
		public void ABadgeIsEquippedAndTakenOff()
		{
			Home("4207");
			Open("ArtifactMenu", null, () => Active(ArtifactMenu.hasInstance));
			var card = dataContainer.UserCardList[0];
			long badge = dataContainer.UserBadgeList.Single().user_badge_id;
			Assert.Equal(-1, dataContainer.UserBadgeList.Single().user_card_id);	// a new player's badge is on no unit
			// the unit's badge screen: the badge tapped in the list fills the first slot, then the confirm button
			Open("UnitStatusBadge", card, () => Active(UnitStatusBadge.hasInstance));
			Assert.True(MyPageRun.Until(() => UnitStatusBadge.hasInstance.GetComponentsInChildren<BadgeNodeSmall>(false).Length > 0, 60));
			var node = UnitStatusBadge.hasInstance.GetComponentsInChildren<BadgeNodeSmall>(false).Single();
			UICamera.Click(((Component)typeof(BadgeNodeSmall).GetField("m_Click", Any).GetValue(node)).gameObject);
			UICamera.Click(((Component)typeof(UnitStatusBadge).GetField("m_Confine", Any).GetValue(UnitStatusBadge.hasInstance)).gameObject);
			Assert.True(MyPageRun.Until(() => dataContainer.UserBadgeList.Single().user_card_id == card.user_card_id, 600), "the badge was never equipped: " + MyPageRun.State());
			Assert.Equal(badge, dataContainer.GetEquipUserBadgeID(dataContainer.getUserCardContainer(card.user_card_id), 0));

			// the badge screen's take-off mode: a tap on the badge, then yes
			Open("ArtifactMenu", null, () => Active(ArtifactMenu.hasInstance));
			Tap(ArtifactMenu.hasInstance, "EjectButton");
			Tap(ArtifactMenu.hasInstance.GetComponentsInChildren<BadgeNode>(false).Single(), "Frame");
			Tap((PopupMessage)Popups().Last(), PopupButton.typeYes);
			Assert.True(MyPageRun.Until(() => dataContainer.UserBadgeList.Single().user_card_id == -1, 600), "the badge was never taken off: " + MyPageRun.State());
			Assert.Equal(-1, dataContainer.GetEquipUserBadgeID(dataContainer.getUserCardContainer(card.user_card_id), 0));
			Assert.EndsWith("をユニットから外しました。", ((UILabel)typeof(PopupMessage).GetField("m_LabelText", Any).GetValue(Popups().Last())).text);
		}

		// A confirm the server refuses: its error shows, and no word that the artifacts changed follows it.
		[Fact]
		public void ARefusedEquipSaysNothingChanged()
		{
			Home("4212");
			Open("ArtifactMenu", null, () => Active(ArtifactMenu.hasInstance));
			Open("UnitStatusBadge", dataContainer.UserCardList[0], () => Active(UnitStatusBadge.hasInstance));
			Assert.True(MyPageRun.Until(() => UnitStatusBadge.hasInstance.GetComponentsInChildren<BadgeNodeSmall>(false).Length > 0, 60));
			var node = UnitStatusBadge.hasInstance.GetComponentsInChildren<BadgeNodeSmall>(false).Single();
			UICamera.Click(((Component)typeof(BadgeNodeSmall).GetField("m_Click", Any).GetValue(node)).gameObject);
			GameServer.Server.ForcedRescode["EquipBadgeMulti"] = 1;
			try
			{
				UICamera.Click(((Component)typeof(UnitStatusBadge).GetField("m_Confine", Any).GetValue(UnitStatusBadge.hasInstance)).gameObject);
				Assert.True(MyPageRun.Until(() => Popups().OfType<PopupMessage>().Any(), 600), "nothing said: " + MyPageRun.State());
				MyPageRun.Until(() => false, 60);	// past the half second a change waits before it is told
			}
			finally { GameServer.Server.ForcedRescode.TryRemove("EquipBadgeMulti", out _); }
			var said = Popups().OfType<PopupMessage>().Select(p => Text(p)).ToList();
			Assert.Contains(said, t => t.EndsWith("通信に失敗しました。\nタイトルに戻ります。"));
			Assert.DoesNotContain(said, t => t.EndsWith("アーティファクトを変更しました。"));
		}

		[Fact]
		public void ABadgePowerUpSpendsStones()
		{
			Home("4208");
			Open("ArtifactMenu", null, () => Active(ArtifactMenu.hasInstance));
			var badge = dataContainer.UserBadgeList.Single();
			Tap(ArtifactMenu.hasInstance, "PowerUpButton");
			Tap(ArtifactMenu.hasInstance.GetComponentsInChildren<BadgeNode>(false).Single(), "Frame");
			Assert.True(MyPageRun.Until(() => Popups().OfType<BadgePowerUpWindow>().Any(w => w.gameObject.activeInHierarchy), 300), "no power-up window");
			var window = Popups().OfType<BadgePowerUpWindow>().Single();
			var clicks = (List<OnClickCallAction>)typeof(BadgePowerUpWindow).GetField("m_Click", Any).GetValue(window);
			int stones = dataContainer.BadgeCompositionItem.count;
			UICamera.Click(clicks[1].gameObject);	// one stone more
			UICamera.Click(clicks[0].gameObject);	// power up
			Assert.True(MyPageRun.Until(() => dataContainer.BadgeCompositionItem.count == stones - 1, 600), "the power-up never came back: " + MyPageRun.State());
			Assert.Equal(Math.Round(badge.power + 0.1, 1), Math.Round(dataContainer.UserBadgeList.Single().power, 1));
			Assert.Contains(dataContainer.UserItemList, i => i.item_id == dataContainer.BadgeCompositionItem.item_id && i.count == stones - 1);
		}
	}
}
