using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.CardJobTests;

namespace Game.Tests
{
	// The gacha kinds other than the rare draw (CardJobTests), each where its path differs: the event and killer tabs
	// with their own gachas, the medal gacha paid in items, the scratch card, the limited tab, the lineup; against the
	// game-server stand-in.
	public class GachaKindTests
	{
		// A returning player on My page home once home has settled, the gacha top seen: a tab of the player's choice opens.
		static void Home(string accountId) { CardJobTests.Home(accountId, 0x34); }

		static bool Shown(Component menu)
		{
			return menu != null && menu.gameObject.activeInHierarchy;
		}

		// The event and killer tabs: each its own menu, its own pair of gachas (one draw, ten draws), paid in jewels.
		[Theory]
		[InlineData("EventLotoMenu", "4303")]
		[InlineData("KillerLotoMenu", "4304")]
		public void ATabsDrawComesFromItsOwnGacha(string code, string account)
		{
			Home(account);
			Func<MenuBase> menu = code == "EventLotoMenu" ? () => LotoMenuEvent.hasInstance : (Func<MenuBase>)(() => LotoMenuKiller.hasInstance);
			Open(code, null, () => Shown(menu()));
			Tap(menu(), "Summon1");
			string kind = code == "EventLotoMenu" ? "イベント召喚" : "キラー召喚";
			Assert.Contains(kind, Text(Message()));
			dataContainer.GachaResultList = null;
			Tap(Message(), PopupButton.typeYes);
			Assert.True(MyPageRun.Until(() => dataContainer.GachaResultList != null && !dataContainer.IsReloadUserCardList, 1500), "the draw never came back: " + MyPageRun.State());
			var drawn = dataContainer.GachaResultList.Single();
			Assert.Contains(dataContainer.UserCardList, c => c.user_card_id == drawn.user_card_id && c.card_id == drawn.card_id);
			Assert.Equal(25, dataContainer.UserBase.juel);
			Assert.True(MyPageRun.Until(() => Shown(LotoAnimMenu.hasInstance), 600), "no animation: " + MyPageRun.State());
		}
			// The medal gacha: paid in medals (an item) through RunItemGacha; the medals left come back in the item list.
		[Fact]
		public void AMedalDrawSpendsAMedalAndTooFewMedalsSendNothing()
		{
			Home("4305");
			Open("MedalLotoMenu", null, () => Shown(LotoMenuMedal.hasInstance));
			MedalNode node = LotoMenuMedal.hasInstance.GetComponentsInChildren<MedalNode>(true).Single();
			// one medal: the ten draw only plays the cancel sound
			Tap(node, "Summon10");
			MyPageRun.Until(() => false, 30);
			Assert.Empty(Popups());
			Tap(node, "Summon1");
			Assert.Contains("メダル召喚", Text(Message()));
			dataContainer.GachaResultList = null;
			Tap(Message(), PopupButton.typeYes);
			Assert.True(MyPageRun.Until(() => dataContainer.GachaResultList != null && !dataContainer.IsReloadUserCardList, 1500), "the draw never came back: " + MyPageRun.State());
			var drawn = dataContainer.GachaResultList.Single();
			Assert.Contains(dataContainer.UserCardList, c => c.user_card_id == drawn.user_card_id && c.card_id == drawn.card_id);
			Assert.DoesNotContain(dataContainer.UserItemList, i => i.item_id == 101 && i.count > 0);
			Assert.Equal(50, dataContainer.UserBase.juel);
		}
			// The scratch tab: its card's panels come from GetScratchList for the tab's ten draw.
		[Fact]
		public void TheScratchTabShowsTheServersPanels()
		{
			Home("4306");
			Open("ScratchLotoMenu", null, () => Shown(LotoMenuScratch.hasInstance));
			// a new player's card: nine panels, none scratched yet, a scratch to come
			Assert.Equal(9, dataContainer.ScratchPannelList.Count);
			Assert.All(dataContainer.ScratchPannelList, p => Assert.Equal(-1, p.scratched_pos));
			Assert.Equal(1, dataContainer.ScratchNum);
		}
			// The lineup: a gacha's product list shows the cards the server says it draws from.
		[Fact]
		public void TheLineupListsTheGachasCards()
		{
			Home("4307");
			dataContainer.GachaCardList = null;
			Open("LotoProductListMenuID", 1, () => Shown(LotoMenuProductList.hasInstance) && dataContainer.GachaCardList != null);
			// the friend gacha's seven cards
			Assert.Equal(new[] { 1001, 1101, 1201, 1601, 1002, 1102, 1202 }, dataContainer.GachaCardList.Select(c => c.card_id).ToArray());
		}
			// The limited tab: the first pair of the server's limited gachas (here the beginner pair); a draw whose count is used
		// up (the server's remaining count is none) only plays the cancel sound and sends nothing.
		[Fact]
		public void TheLimitedTabsUsedUpDrawSendsNothing()
		{
			Home("4308");
			Open("LimitLotoMenu", null, () => Shown(LotoMenuLimit.hasInstance));
			var single = (LitJson.CalreTo.GachaListContainer)typeof(LotoMenuLimit).GetField("m_LimitGachaList", Any).GetValue(LotoMenuLimit.hasInstance);
			var ten = (LitJson.CalreTo.GachaListContainer)typeof(LotoMenuLimit).GetField("m_Limit10GachaList", Any).GetValue(LotoMenuLimit.hasInstance);
			Assert.Equal(new[] { 10, 17 }, new[] { single.gacha_id, ten.gacha_id });
			var lastDraw = dataContainer.GachaResultList;
			Tap(LotoMenuLimit.hasInstance, "Summon1");
			MyPageRun.Until(() => false, 30);
			Assert.Empty(Popups());
			Assert.Same(lastDraw, dataContainer.GachaResultList);
		}
	}
}
