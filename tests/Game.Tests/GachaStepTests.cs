using System;
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;
using UnityEngine;
using Xunit;
using static Game.Tests.CardJobTests;

namespace Game.Tests
{
	// The gacha tabs whose screen is a bundle's prefab (step-up, beginner step-up, element) and the ticket trade, each opened
	// from My page as its link does, drawn or traded through the screen's own buttons and popups, against the game-server stand-in.
	public class GachaStepTests
	{
		// A returning player on My page home, the gacha top seen; with the debug screen's edit of that type first (22 jewels, 23 tickets).
		static void Home(string accountId, int edit = 0, int value = 0)
		{
			CardJobTests.Home(accountId, 0x34);
			if (edit == 0) return;
			bool edited = false;
			dataContainer.Cm.setTask(dataContainer.Con.EditDebugData(edit, value.ToString(), "0", "0", r => { edited = true; dataContainer.Cm.finish(); }));
			Assert.True(MyPageRun.Until(() => edited, 600), "the debug edit never came back");
			CardJobTests.Home(accountId, 0x34);
		}

		static T Field<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, Any).GetValue(target);
		}

		// Opens the tab as its link does and steps until its screen (the prefab the tab loads) waits for a tap.
		static Component Screen(string code, Func<MenuBase> menu, string field, object wait)
		{
			Open(code, null, () => menu() != null && menu().gameObject.activeInHierarchy);
			Func<Component> screen = () => Field<Component>(menu(), field);
			Assert.True(MyPageRun.Until(() => screen() != null && wait.Equals(Field<object>(screen(), "MyState")), 1500), code + "'s screen never got ready: " + MyPageRun.State());
			return screen();
		}

		// A draw as the screen's button and the confirmation popup make it: the confirmation names the gacha, its cards land.
		static void Draw(Component screen, string button, string gacha)
		{
			Tap(screen, button);
			Assert.Contains(gacha, Text(Message()));
			dataContainer.GachaResultList = null;
			Tap(Message(), PopupButton.typeYes);
			Assert.True(MyPageRun.Until(() => dataContainer.GachaResultList != null && !dataContainer.IsReloadUserCardList, 1500), "the draw never came back: " + MyPageRun.State());
			Assert.All(dataContainer.GachaResultList, d => Assert.Contains(dataContainer.UserCardList, c => c.user_card_id == d.user_card_id && c.card_id == d.card_id));
		}

		// The step-up tab (its single and ten draw a pair): the ten draw (150 jewels) gives ten cards of its own pool, and the step
		// the screen shows next is one on.
		[Fact]
		public void AStepUpDrawAdvancesTheStep()
		{
			Home("4400", 22, 150);
			var screen = Screen("StepUpLotoMenu", () => LotoMenuStepUp.hasInstance, "MyLotoStepUpPrefab", LotoStepUpPrefab.STATE.WAIT);
			var before = Field<StepUpGachaContainer>(screen, "MyBeforeContainer");
			Draw(screen, "StepUp10Button", "ステップアップ召喚");
			Assert.Equal(10, dataContainer.GachaResultList.Length);
			Assert.All(dataContainer.GachaResultList, d => Assert.Contains(d.card_id, new[] { 1301, 1302, 1401, 1402, 1501 }));
			Assert.Equal(0, dataContainer.UserBase.juel);
			Assert.Equal(before.step + 1, Field<StepUpGachaContainer>(screen, "MyAfterContainer").step);
			// the help the step-up's layout names for it
			Assert.Equal("webview_html/gacha.php", Field<StepUpGachaInfoContainer>(screen, "MyStepUpGachaInfoContainer").HelpURL);
		}

		// Five draws of the step-up make a stage: after four (sent as its screen sends them), the screen shows the first stage's last
		// step, and the fifth opens the second stage.
		[Fact]
		public void TheFifthStepUpDrawOpensTheSecondStage()
		{
			Home("4404", 22, 250);
			for (int i = 0; i < 4; i++)
			{
				bool drawn = false;
				dataContainer.Cm.setTask(dataContainer.Con.RunGachaEx(42, 1, r => { drawn = true; dataContainer.Cm.finish(); }));
				Assert.True(MyPageRun.Until(() => drawn, 600), "the draw never came back");
			}
			var screen = Screen("StepUpLotoMenu", () => LotoMenuStepUp.hasInstance, "MyLotoStepUpPrefab", LotoStepUpPrefab.STATE.WAIT);
			var before = Field<StepUpGachaContainer>(screen, "MyBeforeContainer");
			Assert.Equal(new[] { 0, 4 }, new[] { before.stage, before.step });
			Draw(screen, "StepUp1Button", "ステップアップ単発召喚");
			var after = Field<StepUpGachaContainer>(screen, "MyAfterContainer");
			Assert.Equal(new[] { 1, 0 }, new[] { after.stage, after.step });
		}

		// The beginner step-up tab: its step is its single gacha's, its draw the pair's ten draw at a beginner's price.
		[Fact]
		public void ABeginnerStepUpDrawAdvancesItsStep()
		{
			Home("4401");
			var screen = Screen("BeginnerSULotoMenu", () => LotoMenuBeginnerSU.hasInstance, "MyLotoBeginnerSUPrefab", LotoBeginnerSUPrefab.STATE.WAIT);
			var before = Field<StepUpGachaContainer>(screen, "MyBeforeContainer");
			Draw(screen, "BeginnerSU10Button", "初心者ステップアップ10連召喚");
			Assert.Equal(10, dataContainer.GachaResultList.Length);
			Assert.Equal(0, dataContainer.UserBase.juel);
			Assert.Equal(before.step + 1, Field<StepUpGachaContainer>(screen, "MyAfterContainer").step);
		}

		// The element tab: the element chosen (its button, the page fading over to it) draws from the gacha its layout names for it.
		[Fact]
		public void AnElementDrawComesFromTheElementGacha()
		{
			Home("4402");
			var screen = Screen("ElementLotoMenu", () => LotoMenuElement.hasInstance, "MyLotoElementPrefab", LotoElementPrefab.STATE.WAIT);
			Tap(screen, "BlueElementButton");
			Assert.True(MyPageRun.Until(() => LotoElementPrefab.STATE.WAIT.Equals(Field<object>(screen, "MyState")) && Field<object>(screen, "MySelectElement").ToString() == "BLUE", 600), "blue was never chosen");
			Draw(screen, "Element1Button", "属性召喚");
			Assert.Single(dataContainer.GachaResultList);
			Assert.Equal(25, dataContainer.UserBase.juel);
		}

		// The ticket trade: a medal-shop good paid in tickets (the player's medals); the tickets are spent, the trade counted,
		// and with too few tickets left the trade button only plays its tap.
		[Fact]
		public void ATicketTradeSpendsTicketsAndTooFewTicketsTradeNothing()
		{
			Home("4403", 23, 10);
			Assert.Equal(10, dataContainer.UserBase.medal);
			Open("TradeMenu", null, () => LotoMenuTrade.hasInstance != null && LotoMenuTrade.hasInstance.gameObject.activeInHierarchy);
			var node = Field<List<TradeMedalNode>>(LotoMenuTrade.hasInstance, "m_TradeMedalNodes")[0];
			Assert.Equal(101, dataContainer.ShopMedalList[0].shop_id);
			Tap(node, "m_TradeButton");
			Tap(Popups().OfType<PopupTicketCheck>().Single(), PopupButton.typeOk);
			Assert.True(MyPageRun.Until(() => Message() != null && dataContainer.Cm.isConnectComplete(), 600), "the trade never came back: " + MyPageRun.State());
			Assert.Contains("召喚チケット×1", Text(Message()));
			Assert.Equal(0, dataContainer.UserBase.medal);
			Assert.Equal("現在の交換回数:1", Field<Dictionary<string, UILabel>>(node, "m_Labels")["ChangeNum"].text);
			Tap(Message(), PopupButton.typeClose);
			Assert.True(MyPageRun.Until(() => Popups().Count == 0, 300), "the message never closed");
			// no tickets left: nothing opens, nothing is sent
			Tap(node, "m_TradeButton");
			MyPageRun.Until(() => false, 30);
			Assert.Empty(Popups());
			Assert.Equal(1, dataContainer.ShopMedalList[0].buy_count);
		}

		// A trade the server refuses: the screen says so, and the trade is not counted.
		[Fact]
		public void ARefusedTicketTradeCountsNothing()
		{
			Home("4405", 23, 10);
			Open("TradeMenu", null, () => LotoMenuTrade.hasInstance != null && LotoMenuTrade.hasInstance.gameObject.activeInHierarchy);
			var node = Field<List<TradeMedalNode>>(LotoMenuTrade.hasInstance, "m_TradeMedalNodes")[0];
			GameServer.Server.ForcedRescode["BuyShopItem"] = 1;
			try
			{
				Tap(node, "m_TradeButton");
				Tap(Popups().OfType<PopupTicketCheck>().Single(), PopupButton.typeOk);
				Assert.True(MyPageRun.Until(() => Message() != null && dataContainer.Cm.isConnectComplete(), 600), "the trade never came back: " + MyPageRun.State());
			}
			finally { GameServer.Server.ForcedRescode.TryRemove("BuyShopItem", out _); }
			Assert.EndsWith("エラーが発生しました。", Text(Message()));
			Assert.Equal(0, dataContainer.ShopMedalList[0].buy_count);
			Assert.Equal("現在の交換回数:0", Field<Dictionary<string, UILabel>>(node, "m_Labels")["ChangeNum"].text);
		}
	}
}
