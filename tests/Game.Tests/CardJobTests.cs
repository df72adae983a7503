using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The card jobs from My page home, as the player reaches them: the gacha, the jewel shop, items and the card binder,
	// the party screens, evolution and power-up, badges; against the game-server stand-in.
	public class CardJobTests
	{
		// A returning player on My page home once home has settled: its start-up done and the player's cards fetched.
		internal static void Home(string accountId, int tutorialBits = 0x30)
		{
			// The day's first start shows the login bonus; the player starts again, as after taking it, on a device
			// that has shown the panel missions before.
			GameRun.ToMyPageHome(accountId);
			GameRun.Fresh();
			PlayerPrefs.SetString("pkey", accountId);
			PlayerPrefs.SetInt("MyPageTutorial", tutorialBits);
			PlayerPrefs.SetInt("PanelMissionIsFirst", 1);
			GameRun.ToTitleAndTap();
			Assert.True(MyPageRun.Until(() => dataContainer.UserCardList != null && MyPageRun.Settled(), 2000), "home never settled: " + MyPageRun.State());
		}

		internal const System.Reflection.BindingFlags Any = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;

		// The popups open now (PopupBase keeps them), the last opened last.
		internal static List<PopupBase> Popups()
		{
			return ((List<PopupBase>)typeof(PopupBase).GetField("m_Popups", Any).GetValue(null)).Where(p => p != null).ToList();
		}

		internal static PopupMessage Message()
		{
			return Popups().OfType<PopupMessage>().LastOrDefault();
		}

		internal static string Text(PopupMessage popup)
		{
			return ((UILabel)typeof(PopupMessage).GetField("m_LabelText", Any).GetValue(popup)).text;
		}

		// A tap on a popup's button of that kind.
		internal static void Tap(PopupButtons popup, PopupButton.Type type)
		{
			var buttons = (List<PopupButton>)typeof(PopupButtons).GetField("m_Buttons", Any).GetValue(popup);
			UICamera.Click(buttons.First(b => b.type == type).gameObject);
		}

		// A tap on a screen's object of that name.
		internal static void Tap(Component screen, string name)
		{
			UICamera.Click(screen.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject);
		}

		// Opens a screen as its button does and steps until MainMenu has switched to it.
		internal static void Open(string code, object arg, Func<bool> open)
		{
			MyPageTransControl.Instance.Trans(code, arg);
			Assert.True(MyPageRun.Until(() => MyPageRun.Settled() && open(), 1500), code + " never opened: " + MyPageRun.State());
		}

		[Fact]
		public void ARareDrawLandsInThePlayersCards()
		{
			Home("4101");
			Open("LotoMenu", null, () => LotoMenuRare.hasInstance != null && LotoMenuRare.hasInstance.gameObject.activeInHierarchy);
			Tap(LotoMenuRare.hasInstance, "Summon1");
			Assert.Contains("レア召喚", Text(Message()));
			dataContainer.GachaResultList = null;	// no earlier draw's results
			Tap(Message(), PopupButton.typeYes);
			Assert.True(MyPageRun.Until(() => dataContainer.GachaResultList != null && !dataContainer.IsReloadUserCardList, 1500), "the draw never came back");
			var drawn = dataContainer.GachaResultList.Single();
			Assert.Contains(dataContainer.UserCardList, c => c.user_card_id == drawn.user_card_id && c.card_id == drawn.card_id);
			Assert.Equal(25, dataContainer.UserBase.juel);
			// the draw's animation shows it: the jewel pulled, the card's effect, then a tap opens the drawn card's status
			Assert.True(MyPageRun.Until(() => LotoAnimMenu.hasInstance != null && LotoAnimMenu.hasInstance.gameObject.activeInHierarchy, 600), "no animation: " + MyPageRun.State());
			PullTheJewel();
			Assert.True(MyPageRun.Until(() => GachaEffectWindow.IsOpen(), 600), "no card effect: " + MyPageRun.State());
			Assert.True(MyPageRun.Until(() => { UICamera.Click(GameObject.Find("GachaEffectWindow/m_Plane")); return Active(UnitStatusParam.hasInstance); }, 600), "no status: " + MyPageRun.State());
			var shown = (LitJson.CalreTo.UserDetailCardContainer)typeof(UnitStatusParam).GetField("m_CardData", Any).GetValue(UnitStatusParam.hasInstance);
			Assert.Equal(drawn.user_card_id, shown.user_card_id);
		}

		// A player who has not seen the gacha top's guide gets it there: each tap on the guide turns its page, the last one ends
		// it and marks it seen (MyPageTutorialData), and the top opens without it from then on.
		[Fact]
		public void TheGachaTopsGuideIsTappedThroughOnce()
		{
			Home("4170");
			Open("LotoMenu", null, () => MyPageTutorialManager.IsTutorial());
			for (int page = 0; page < 20 && MyPageTutorialManager.IsTutorial(); page++) { Start.Program.Tap("m_Prefab3(Clone)"); MyPageRun.Until(() => false, 20); }
			Assert.False(MyPageTutorialManager.IsTutorial());
			Assert.True(MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaTop));
			Open("HomeTopMenu", null, () => true);
			Open("LotoMenu", null, () => LotoMenuRare.hasInstance != null);
			MyPageRun.Until(() => false, 50);
			Assert.False(MyPageTutorialManager.IsTutorial());
		}

		// The draw's animation: once the jewel waits, the player pulls it down as typed ("drag": a finger down, dragged half the screen, let go).
		static void PullTheJewel()
		{
			var scenes = (GachaSceneManager)typeof(LotoAnimMenu).GetField("m_GachaSceneManager", Any).GetValue(LotoAnimMenu.hasInstance);
			Func<object> scene = () => typeof(GachaSceneManager).GetField("m_GachaScene", Any).GetValue(scenes);
			Assert.True(MyPageRun.Until(() => typeof(GachaScene).GetField("subTask", Any).GetValue(scene()).ToString() == "WaitJewel", 300), "the jewel never waited");
			Start.Program.Drag(new Vector2(320, 900), new Vector2(320, 900 - Screen.height / 2));
		}

		// A ten draw from the rare tab (the debug screen's edit gives the player its 250 jewels): the jewel pulled, each card's
		// magic circle and effect, tapped through, lead to the result list, whose rows show the cards the server drew; a tap on
		// the first row's icon opens that card's status.
		[Fact]
		public void ATenDrawsAnimationLeadsToTheResultListAndACardsStatus()
		{
			GameRun.ToMyPageHome("4150");
			bool edited = false;
			dataContainer.Cm.setTask(dataContainer.Con.EditDebugData(22, "250", "0", "0", r => { dataContainer.Cm.finish(); edited = true; }));
			Assert.True(MyPageRun.Until(() => edited, 300), "the debug edit never came back");
			Home("4150");
			Open("LotoMenu", null, () => LotoMenuRare.hasInstance != null && LotoMenuRare.hasInstance.gameObject.activeInHierarchy);
			Tap(LotoMenuRare.hasInstance, "Summon10");
			Assert.Contains("レア10連召喚", Text(Message()));
			dataContainer.GachaResultList = null;
			Tap(Message(), PopupButton.typeYes);
			Assert.True(MyPageRun.Until(() => dataContainer.GachaResultList != null && !dataContainer.IsReloadUserCardList, 1500), "the draw never came back");
			var drawn = dataContainer.GachaResultList.ToArray();
			Assert.Equal(10, drawn.Length);
			Assert.All(drawn, d => Assert.Contains(dataContainer.UserCardList, c => c.user_card_id == d.user_card_id && c.card_id == d.card_id));
			Assert.True(MyPageRun.Until(() => Active(LotoAnimMenu.hasInstance), 600), "no animation: " + MyPageRun.State());

			PullTheJewel();
			int frame = 0;
			Assert.True(MyPageRun.Until(() =>
			{
				if (GachaEffectWindow.IsOpen() && ++frame % 10 == 0) UICamera.Click(GameObject.Find("GachaEffectWindow/m_Plane"));
				return MyPageRun.Settled() && Active(LotoMenuResultList.hasInstance);
			}, 3000), "no result list: " + MyPageRun.State());
			Assert.False(Active(LotoAnimMenu.hasInstance));
			Assert.Equal(0, dataContainer.UserBase.juel);
			// the rows shown (five at a time) are the drawn cards, the rarest first (then by card)
			var rows = ((List<LotoResultNode>)typeof(LotoMenuResultList).GetField("m_Nodes", Any).GetValue(LotoMenuResultList.hasInstance)).Where(n => n.gameObject.activeSelf).ToList();
			Func<LotoResultNode, string> name = n => ((List<UILabel>)typeof(LotoResultNode).GetField("m_Labels", Any).GetValue(n))[1].text;
			Assert.Equal(drawn.OrderByDescending(d => d.rarity).ThenBy(d => d.card_id).Take(5).Select(d => d.card_name), rows.Select(name));

			var icon = (FaceIcon)typeof(LotoResultNode).GetField("m_FaceIcon", Any).GetValue(rows[0]);
			UICamera.Click(((OnClickCallAction)typeof(FaceIcon).GetField("m_Click", Any).GetValue(icon)).gameObject);
			Assert.True(MyPageRun.Until(() => MyPageRun.Settled() && Active(UnitStatusParam.hasInstance), 600), "no status: " + MyPageRun.State());
			Assert.Equal("LotoUnitStatusParam", MyPageTransControl.Instance.LastTransCode);
			var shown = (LitJson.CalreTo.UserDetailCardContainer)typeof(UnitStatusParam).GetField("m_CardData", Any).GetValue(UnitStatusParam.hasInstance);
			Assert.Equal(dataContainer.GachaResultList[0].user_card_id, shown.user_card_id);
			Assert.Equal(name(rows[0]), shown.card_name);
		}

		[Fact]
		public void TooFewJewelsForATenDrawSendNothing()
		{
			Home("4102");
			Open("LotoMenu", null, () => LotoMenuRare.hasInstance != null && LotoMenuRare.hasInstance.gameObject.activeInHierarchy);
			int cards = dataContainer.UserCardList.Length;
			var lastDraw = dataContainer.GachaResultList;
			Tap(LotoMenuRare.hasInstance, "Summon10");
			Assert.Contains("ジュエルが不足しています", Text(Message()));
			Tap(Message(), PopupButton.typeNo);
			MyPageRun.Until(() => false, 30);
			Assert.Empty(Popups());
			Assert.Same(lastDraw, dataContainer.GachaResultList);
			Assert.Equal(50, dataContainer.UserBase.juel);
			Assert.Equal(cards, dataContainer.UserCardList.Length);
		}

		[Fact]
		public void TheShopListsTheStoresJewelsAndAPurchaseIsRefused()
		{
			Home("4103");
			Open("ShopMenu", null, () => ShopMenu.hasInstance != null && ShopMenu.hasInstance.gameObject.activeInHierarchy && Popups().Count > 0);
			// the server's products landed as the shop's items
			var items = (List<ShopItemBase>)typeof(ShopMenu).GetField("m_Nodes", Any).GetValue(ShopMenu.hasInstance);
			Assert.NotEmpty(dataContainer.PaymentItemList);
			Assert.Equal(dataContainer.PaymentItemList.Length, items.Count);
			// first visit: the age consent, answered "over 20"
			Tap((PopupShopCheck)Popups().Single(), PopupButton.typeOver);
			Assert.True(MyPageRun.Until(() => Popups().Count == 0, 60));
			Assert.True(MyPageData.m_IsShopJuelCheck);
			// LP restore with full LP: the shop answers itself and asks the server nothing
			Tap(ShopMenu.hasInstance, "Recovery");
			Assert.EndsWith("LPが全快です。", Text(Message()));
			Tap(Message(), PopupButton.typeOk);
			Assert.True(MyPageRun.Until(() => Popups().Count == 0, 60));

			// the store on this machine answers unpaid: nothing is bought, the shop can be tapped again
			int juel = dataContainer.UserBase.juel;
			UICamera.Click(items[0].gameObject);
			Assert.True(MyPageRun.Until(() => !(bool)typeof(NativePluginBilling).GetField("MyPurchasing", Any).GetValue(null), 60));
			Assert.True(Message() == null, Message() == null ? "" : Text(Message()));
			Assert.Equal(juel, dataContainer.UserBase.juel);

			// a store that takes the payment: the server refuses the receipt, and the shop says so
			AndroidInAppPurchaseManager.SetPurchaseResultForTest(true);
			try
			{
				UICamera.Click(items[0].gameObject);
				Assert.True(MyPageRun.Until(() => Message() != null, 300), "the shop said nothing");
				Assert.EndsWith("不正なレシートと判断しました。", Text(Message()));
				Assert.Equal(juel, dataContainer.UserBase.juel);
			}
			finally { AndroidInAppPurchaseManager.SetPurchaseResultForTest(false); }
		}

		static bool Active(Component menu)
		{
			return menu != null && menu.gameObject.activeInHierarchy;
		}

		[Fact]
		public void ItemsAndTheCardBinderShowWhatThePlayerHolds()
		{
			Home("4104");
			Open("ItemMenu", null, () => Active(OtherMenuItem.hasInstance) && MainMenu.GetInstance().isBackAction);
			// a new player holds one summon ticket (item 1); the item screen lists what the server answered
			Assert.Contains(dataContainer.UserItemList, i => i.item_id == GameServer.Master.ItemGachaTicket && i.count == 1);
			var listed = (LitJson.CalreTo.UserItemContainer[])typeof(OtherMenuItem).GetField("m_LocalUserItemList", Any).GetValue(OtherMenuItem.hasInstance);
			Assert.Contains(listed, i => i.item_id == GameServer.Master.ItemGachaTicket);

			Open("CardListMenu", null, () => Active(OtherMenuCardList.hasInstance));
			// the binder holds every card the player has met
			Assert.All(dataContainer.UserCardList, c => Assert.Contains(dataContainer.ZukanCardList, z => z.card_id == c.card_id));
		}

		[Fact]
		public void ABinderIconOpensItsCardsStatus()
		{
			Home("4125");
			Open("CardListMenu", null, () => Active(OtherMenuCardList.hasInstance));
			// the first icon the binder shows (as look lists them) is its first card's
			var card = dataContainer.ZukanCardList[dataContainer.CardParamIndexList[0]];
			UICamera.Click(OtherMenuCardList.hasInstance.GetComponentsInChildren<OnClickCallAction>().First(c => c.name == "m_Click").gameObject);
			Assert.True(MyPageRun.Until(() => MyPageRun.Settled() && Active(UnitStatusParam.hasInstance), 600), "the card's status never opened: " + MyPageRun.State());
			Assert.Equal(card.card_name, UnitStatusParam.hasInstance.GetComponentsInChildren<UILabel>().First(l => l.name == "NameLabel").text);
		}

		[Fact]
		public void PartyScreensListThePlayersCards()
		{
			Home("4105");
			Open("PartySummaryMenu", null, () => Active(PartyMenuSummary.hasInstance));
			CardList list = MainMenu.GetInstance().hasCardList;
			Assert.Equal(dataContainer.UserCardList.Length, ((int[])typeof(CardList).GetField("m_LocalCardIndex", Any).GetValue(list)).Length);
			Open("PartySaleMenu", null, () => Active(SelectSaleManager.hasInstance));
			Assert.Equal(CardList.MODE.SALE, typeof(CardList).GetField("m_Mode", Any).GetValue(list));
			Open("PartyPowerUpMenu", null, () => Active(SelectPowerUpMember.hasInstance));
			Open("PartyEvolutionMenu", null, () => Active(SelectEvolutionMember.hasInstance));
			Open("PartyFormationMenu", dataContainer.QuestActiveDeckID, () => Active(PartyMenuSelectParty.hasInstance));
		}

		[Fact]
		public void EvolutionAndPowerUpOpenForTheChosenCard()
		{
			Home("4106");
			long card = dataContainer.UserCardList[0].user_card_id;
			dataContainer.EvolutionInfo = null;
			Open("PartyEvolutionMenuID", card, () => Active(EvolutionMember.hasInstance));
			// the server's evolution info for that card landed where the screen reads it
			Assert.NotNull(dataContainer.EvolutionInfo);
			Assert.NotNull(dataContainer.EvolutionAfterCard);
			Open("UnitPowerUpMenuID", card, () => Active(PowerUpMenu.hasInstance));
		}

		[Fact]
		public void BadgesListThePlayersBadges()
		{
			Home("4107");
			Open("ArtifactMenu", null, () => Active(ArtifactMenu.hasInstance));
			// a new player holds one badge
			Assert.Single(dataContainer.UserBadgeList);
			// a tap on it lists the units to equip it on, a row each; a row's first slot equips it
			Tap(ArtifactMenu.hasInstance.GetComponentsInChildren<BadgeNode>(false).Single(), "Frame");
			BadgeUserNode[] rows = null;
			Assert.True(MyPageRun.Until(() => (rows = ArtifactMenu.hasInstance.GetComponentsInChildren<BadgeUserNode>(false)).Length == dataContainer.UserCardList.Length, 60), "the units never listed");
			Tap(rows[0], "Badge1Frame");
			Assert.True(MyPageRun.Until(() => dataContainer.UserBadgeList.Single().user_card_id == rows[0].m_CardData.user_card_id, 600), "the badge was never equipped: " + MyPageRun.State());
			Open("UnitStatusBadge", dataContainer.UserCardList[0], () => Active(UnitStatusBadge.hasInstance));
		}
	}
}
