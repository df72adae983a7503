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

		// The event, killer and army tabs, tapped on the gacha top (a tab its kind and group, "-1" where the layout gives none): each its
		// own menu, its own pair of gachas (one draw, ten draws), paid in jewels (the army tab's pair and its classes come from its layout).
		[Theory]
		[InlineData("Event-1", "4303", "イベント召喚")]
		[InlineData("Killer-1", "4304", "キラー召喚")]
		[InlineData("Army-1", "4310", "アーミー召喚")]
		public void ATabsDrawComesFromItsOwnGacha(string tab, string account, string kind)
		{
			Home(account);
			Func<MenuBase> menu = tab == "Event-1" ? () => LotoMenuEvent.hasInstance
				: tab == "Killer-1" ? () => LotoMenuKiller.hasInstance : () => LotoMenuArmy.hasInstance;
			Open("LotoMenu", null, () => Shown(LotoMenuRare.hasInstance));
			Tap(LotoMenu.GetInstance().GetTopParts(), tab);
			Assert.True(MyPageRun.Until(() => MyPageRun.Settled() && Shown(menu()), 1500), tab + " never opened: " + MyPageRun.State());
			Tap(menu(), "Summon1");
			Assert.Contains(kind, Text(Message()));
			dataContainer.GachaResultList = null;
			Tap(Message(), PopupButton.typeYes);
			Assert.True(MyPageRun.Until(() => dataContainer.GachaResultList != null && !dataContainer.IsReloadUserCardList, 1500), "the draw never came back: " + MyPageRun.State());
			var drawn = dataContainer.GachaResultList.Single();
			Assert.Contains(dataContainer.UserCardList, c => c.user_card_id == drawn.user_card_id && c.card_id == drawn.card_id);
			Assert.Equal(25, dataContainer.UserBase.juel);
			if (tab == "Army-1") Assert.Equal(0, drawn.army_type);	// the first class tab's (the fencers')
			Assert.True(MyPageRun.Until(() => Shown(LotoAnimMenu.hasInstance), 600), "no animation: " + MyPageRun.State());
		}

		// The army tab: a class's tab shows that class (its title, its card) once the frame has faded over; the ten draw with too
		// few jewels (50 of 250) asks to buy more instead, sends nothing, and its yes takes him to the shop.
		[Fact]
		public void AnArmyClassTabShowsItsClassAndTooFewJewelsOfferTheShop()
		{
			Home("4311");
			Open("ArmyLotoMenu", null, () => Shown(LotoMenuArmy.hasInstance));
			var army = LotoMenuArmy.hasInstance;
			var sprites = army.GetComponentsInChildren<UISprite>(true);
			Func<string> title = () => sprites.Single(s => s.name == "ArmyTitle").spriteName;
			var units = (UITexture[])typeof(LotoMenuArmy).GetField("m_UnitTextures", Any).GetValue(army);
			Assert.Equal("tx_g_class_title_fencer", title());
			Assert.Equal(new[] { true, false, false, false, false, false }, units.Select(u => u.gameObject.activeSelf).ToArray());
			Tap(army, "TabLancer");
			var summon10 = army.GetComponentsInChildren<BoxCollider>(true).Single(c => c.name == "Summon10");
			Assert.False(summon10.enabled);
			Assert.True(MyPageRun.Until(() => summon10.enabled, 300), "the class never faded in");
			Assert.Equal("tx_g_class_title_lancer", title());
			Assert.Equal("tx_g_class_btn_lancer_on", sprites.Single(s => s.name == "TabLancerImage").spriteName);
			Assert.Equal(new[] { false, false, true, false, false, false }, units.Select(u => u.gameObject.activeSelf).ToArray());
			var lastDraw = dataContainer.GachaResultList;
			Tap(army, "Summon10");
			Assert.Contains("ジュエルが不足しています", Text(Message()));
			Tap(Message(), PopupButton.typeYes);
			Assert.True(MyPageRun.Until(() => MyPageRun.Settled() && Shown(ShopMenu.hasInstance), 600), "no shop: " + MyPageRun.State());
			Assert.Same(lastDraw, dataContainer.GachaResultList);
			Assert.Equal(50, dataContainer.UserBase.juel);
			// back on the army tab, the lancers' one draw gives a lancer (the first class's draw gives its own: ATabsDrawComesFromItsOwnGacha)
			MyPageTransControl.Instance.Back();
			Assert.True(MyPageRun.Until(() => MyPageRun.Settled() && Shown(LotoMenuArmy.hasInstance), 600), "no army tab: " + MyPageRun.State());
			Tap(LotoMenuArmy.hasInstance, "Summon1");
			Tap(Message(), PopupButton.typeYes);
			Assert.True(MyPageRun.Until(() => dataContainer.GachaResultList != lastDraw && !dataContainer.IsReloadUserCardList, 1500), "the draw never came back: " + MyPageRun.State());
			Assert.Equal(1, dataContainer.GachaResultList.Single().army_type);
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
			Assert.Contains(drawn.card_id, new[] { 1302, 1402, 1501 });	// the medal gacha's own lineup
			Assert.DoesNotContain(dataContainer.UserItemList, i => i.item_id == GameServer.Master.ItemMedal && i.count > 0);
			Assert.Equal(50, dataContainer.UserBase.juel);
		}
			// The scratch tab: its card's panels come from GetScratchList for the tab's ten draw; a scratch is a paid draw's, so one
		// sent with no draw behind it is refused and the card stays empty.
		[Fact]
		public void TheScratchTabShowsTheServersPanelsAndNoScratchWithoutADraw()
		{
			Home("4306");
			Open("ScratchLotoMenu", null, () => Shown(LotoMenuScratch.hasInstance));
			// a new player's card: no panel scratched yet (the list holds the scratched panels, each at its place), the next draw wins one
			Assert.Empty(dataContainer.ScratchPannelList);
			Assert.Equal(1, dataContainer.ScratchNum);
			// a scratch at place 10 of the card's twelve, as PlayScratch sends it
			int rescode = -1;
			dataContainer.Cm.setTask(dataContainer.Con.SetScratchedPos(9, 1, 10, r => { rescode = r.Rescode; dataContainer.Cm.finish(); }));
			Assert.True(MyPageRun.Until(() => rescode != -1, 600), "the scratch never came back");
			Assert.NotEqual(0, rescode);
			Open("HomeTopMenu", null, () => true);
			Open("ScratchLotoMenu", null, () => Shown(LotoMenuScratch.hasInstance) && dataContainer.ScratchPannelList != null);
			Assert.Empty(dataContainer.ScratchPannelList);
		}
			// The friend tab: paid in friend points (the player has 200, one draw's worth); ten draws ask for more, the server
		// refuses, and the screen says so with nothing drawn; the one draw spends them and its card lands.
		[Fact]
		public void AFriendDrawSpendsFriendPointsAndTooFewPointsDrawNothing()
		{
			Home("4309");
			Open("FriendLotoMenu", null, () => Shown(LotoMenuFriend.hasInstance));
			dataContainer.GachaResultList = null;
			Tap(LotoMenuFriend.hasInstance, "LowSummon10");
			Assert.Contains("2000FP", Text(Message()));
			Tap(Message(), PopupButton.typeYes);
			Assert.True(MyPageRun.Until(() => Message() != null && Text(Message()).Contains("フレンドポイントが足りません"), 600), "no refusal: " + MyPageRun.State());
			Assert.Null(dataContainer.GachaResultList);
			Assert.Equal(200, LotoMenu.GetInstance().m_FriendPoint);
			Tap(Message(), PopupButton.typeOk);
			Assert.True(MyPageRun.Until(() => Popups().Count == 0, 300), "the refusal never closed");
			Tap(LotoMenuFriend.hasInstance, "LowSummon1");
			Assert.Contains("200FP", Text(Message()));
			Tap(Message(), PopupButton.typeYes);
			Assert.True(MyPageRun.Until(() => dataContainer.GachaResultList != null && !dataContainer.IsReloadUserCardList, 1500), "the draw never came back: " + MyPageRun.State());
			var drawn = dataContainer.GachaResultList.Single();
			Assert.Contains(dataContainer.UserCardList, c => c.user_card_id == drawn.user_card_id && c.card_id == drawn.card_id);
			Assert.Equal(0, LotoMenu.GetInstance().m_FriendPoint);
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
			// The limited tab: the first pair of the server's limited gachas (here the beginner pair), one draw of each a player; the
		// draw's answer says none is left, and a draw whose count is used up only plays the cancel sound and sends nothing.
		[Fact]
		public void TheLimitedTabDrawsOnceAndThenSendsNothing()
		{
			Home("4308");
			Open("LimitLotoMenu", null, () => Shown(LotoMenuLimit.hasInstance));
			var single = (LitJson.CalreTo.GachaListContainer)typeof(LotoMenuLimit).GetField("m_LimitGachaList", Any).GetValue(LotoMenuLimit.hasInstance);
			var ten = (LitJson.CalreTo.GachaListContainer)typeof(LotoMenuLimit).GetField("m_Limit10GachaList", Any).GetValue(LotoMenuLimit.hasInstance);
			Assert.Equal(new[] { 10, 17 }, new[] { single.gacha_id, ten.gacha_id });
			Assert.Equal("1", LotoMenuLimit.hasInstance.GetComponentsInChildren<UILabel>(true).Single(l => l.name == "Rest1Value").text);
			Tap(LotoMenuLimit.hasInstance, "Summon1");
			Assert.Contains("限定召喚", Text(Message()));
			dataContainer.GachaResultList = null;
			Tap(Message(), PopupButton.typeYes);
			Assert.True(MyPageRun.Until(() => dataContainer.GachaResultList != null && !dataContainer.IsReloadUserCardList, 1500), "the draw never came back: " + MyPageRun.State());
			Assert.Equal(0, single.gacha_limit);
			Assert.Equal(25, dataContainer.UserBase.juel);
			var lastDraw = dataContainer.GachaResultList;
			Assert.True(MyPageRun.Until(() => Popups().Count == 0, 300));
			Tap(LotoMenuLimit.hasInstance, "Summon1");
			MyPageRun.Until(() => false, 30);
			Assert.Empty(Popups());
			Assert.Same(lastDraw, dataContainer.GachaResultList);
		}
	}
}
