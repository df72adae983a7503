using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.CardJobTests;

namespace Game.Tests
{
	// The news (the server's news page in XUI, a tap reads a news) and the scratch draw (a draw of the scratch tab,
	// then a panel scratched on the scratch screen), each run from the start against the game-server stand-in.
	public class NewsScratchTests
	{
		// A finger's tap as the start types it: down on one frame, up on the next (XUI reads the touch itself).
		static void PressThenRelease(GameObject go)
		{
			Assert.True(UICamera.Press(go));
			MyPageRun.Until(() => false, 1);
			UICamera.Release(go);
			MyPageRun.Until(() => false, 1);
		}

		static GameObject Find(string name)
		{
			return UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		// The news the start-up shows (the server's XUI pages): the unread news marked new and counted on the home's notice icon;
		// a tap reads it (its page opens, the mark goes), the banner's link closes the news for the scratch tab, and the server
		// keeps it read: the next GetMyPage's user base names it, and the news opened from the notice icon no longer marks it.
		[Fact]
		public void TheNewsShowsTheUnreadNewsAndReadingItLandsOnTheServer()
		{
			TopNews.news_list.Clear();	// a new process: nothing read yet on the device
			// the start-up shows the news (after the login bonus and the panel missions)
			Home("2301", 0x34);
			Assert.DoesNotContain(1, dataContainer.UserBase.read_news_list);
			Assert.True(MyPageRun.Until(() => TopNews.isActive && Find("top_news_new") != null, 1500), "no news page");
			var count = TopMenu.hasInstance.GetComponentsInChildren<AtlasNumber>(true).Single(a => a.name == "NoticeValue");
			Assert.True(MyPageRun.Until(() => count.m_Value == 1 && count.transform.parent.gameObject.activeSelf, 1500), "no unread count");

			GameObject news = Find("top_news_1");
			PressThenRelease(news);
			Assert.False(news.transform.Find("top_news_new").gameObject.activeSelf);
			Assert.True(MyPageRun.Until(() => GameObject.Find("WebViewByGree_Common") != null && dataContainer.Cm.isConnectComplete(), 300), "the news page never opened");
			Assert.Contains("webview_html/news/1.html?", Field(GameObject.Find("WebViewByGree_Common").GetComponent<WebViewObject>(), "url"));
			Start.Program.Tap("Button_Close");
			MyPageRun.Until(() => false, 3);
			// the news's banner links to the scratch gacha: the news closes (no unread count left) and its tab opens
			PressThenRelease(Find("top_banner_scratch"));
			Assert.False(TopNews.isActive);
			Assert.False(count.transform.parent.gameObject.activeSelf);
			Assert.True(MyPageRun.Until(() => MyPageRun.Settled() && Shown(LotoMenuScratch.hasInstance), 600), "no scratch tab: " + MyPageRun.State());

			// the next start: GetMyPage's user base has it read, and the news opened from the home's notice icon shows it so
			TopNews.news_list.Clear();
			Home("2301", 0x34);
			Assert.Contains(1, dataContainer.UserBase.read_news_list);
			Assert.True(MyPageRun.Until(() => Find("top_news_1") != null, 1500), "no news page");
			UICamera.Click(TopNews.mTopNews);
			Tap(TopMenu.hasInstance, "Icon_Notice");
			Assert.True(MyPageRun.Until(() => Find("top_news_1") != null, 1500), "no news page from home");
			Assert.Null(Find("top_news_new"));
		}

		// The scratch draw: the welcome presents (jewels enough for the scratch tab's draw), received through the present box; the
		// scratch tab's summon button draws, its panel's prize goes to the box, and the draw's scratch screen lets him scratch the panel.
		[Fact]
		public void AScratchDrawLetsThePlayerScratchAPanelOfTheCard()
		{
			CardJobTests.Home("2310", 0x34);
			Open("PresentMenu", null, () => HomeMenuPresent.hasInstance != null && HomeMenuPresent.hasInstance.gameObject.activeInHierarchy);
			Tap(HomeMenuPresent.hasInstance, "m_GetBunchButton");
			Tap(Message(), PopupButton.typeYes);
			Assert.True(MyPageRun.Until(() => dataContainer.UserBase.juel == 500, 600), "the jewels never came: " + dataContainer.UserBase.juel);
			Tap(Message(), PopupButton.typeOk);
			Open("ScratchLotoMenu", null, () => Shown(LotoMenuScratch.hasInstance));
			Assert.Empty(dataContainer.ScratchPannelList);
			Tap(LotoMenuScratch.hasInstance, "SummonButton");
			Assert.Contains("スクラッチ召喚", Text(Message()));
			dataContainer.GachaResultList = null;
			Tap(Message(), PopupButton.typeYes);
			// the draw: its cards land in the player's cards, its price is taken, and it lets him scratch one panel
			Assert.True(MyPageRun.Until(() => dataContainer.GachaResultList != null && !dataContainer.IsReloadUserCardList, 1500), "the draw never came back: " + MyPageRun.State());
			Assert.All(dataContainer.GachaResultList, d => Assert.Contains(dataContainer.UserCardList, c => c.user_card_id == d.user_card_id));
			Assert.Equal(250, dataContainer.UserBase.juel);
			var won = dataContainer.ScratchedPannel.Single();
			int panel = won.scratch_pannel_id;
			Assert.True(MyPageRun.Until(() => Shown(LotoAnimMenu.hasInstance), 600), "no animation: " + MyPageRun.State());
			PullTheJewel();
			var skip = (OnClickCallAction)typeof(LotoAnimMenu).GetField("m_SkipButton", Any).GetValue(LotoAnimMenu.hasInstance);
			Assert.True(MyPageRun.Until(() => skip.gameObject.activeInHierarchy, 600), "no skip button: " + MyPageRun.State());
			UICamera.Click(skip.gameObject);

			// the result list opens the scratch card: a first tap on a panel puts the cursor there, a second scratches it
			PlayScratch play = null;
			Func<string> state = () => typeof(PlayScratch).GetField("m_State", Any).GetValue(play).ToString();
			Assert.True(MyPageRun.Until(() => Shown(LotoMenuResultList.hasInstance) && Shown(play = LotoMenuResultList.hasInstance.GetComponentInChildren<PlayScratch>()) && state() == "SelectCell", 600), "no scratch card: " + MyPageRun.State());
			var anims = (List<Animator>)typeof(PlayScratch).GetField("m_Anim", Any).GetValue(play);
			var card = anims[1].GetComponent<ScratchEntryAnim>();
			var cells = (List<OnClickCallAction>)typeof(ScratchEntryAnim).GetField("m_Clicks", Any).GetValue(card);
			var items = (List<UISprite>)typeof(ScratchEntryAnim).GetField("m_Items", Any).GetValue(card);
			UICamera.Click(cells[3].gameObject);
			UICamera.Click(cells[3].gameObject);
			Assert.True(MyPageRun.Until(() => state() == "WaitScratchCellTap", 600), "the scratch never came back: " + state());
			Assert.Equal(3, dataContainer.ScratchPannelList.Single().scratched_pos);
			Assert.True(items[3].enabled);
			Assert.Equal("tx_g_scratch_item" + (panel + 1), items[3].spriteName);
			// a tap on the won panel's board closes the scratch screen
			UICamera.Click(((OnClickCallAction)typeof(ScratchSheetAnim).GetField("m_Click", Any).GetValue(anims[2].GetComponent<ScratchSheetAnim>())).gameObject);
			Assert.True(MyPageRun.Until(() => play == null, 300), "the scratch screen stayed");
			// the panel's prize is in the present box
			Open("PresentMenu", null, () => Shown(HomeMenuPresent.hasInstance));
			var prize = typeof(HomeMenuPresent).GetField("MyPresentContainers", Any).GetValue(HomeMenuPresent.hasInstance) as LitJson.CalreTo.PresentContainer[];
			Assert.Contains(won.item_name, prize.Select(p => p.name + p.amount + p.unit_name));

			// the scratch tab again: the server kept the panel at its place, and the scratch card screen shows it there
			Open("ScratchLotoMenu", null, () => Shown(LotoMenuScratch.hasInstance) && dataContainer.ScratchPannelList != null);
			Assert.Equal(3, dataContainer.ScratchPannelList.Single().scratched_pos);
			Tap(LotoMenuScratch.hasInstance, "ScratchCardButton");
			Assert.True(MyPageRun.Until(() => MyPageRun.Settled() && Shown(ScratchCardMenu.hasInstance), 600), "no scratch card screen: " + MyPageRun.State());
			var nodes = (List<ScratchCardNode>)typeof(ScratchCardMenu).GetField("m_ScratchNode", Any).GetValue(ScratchCardMenu.hasInstance);
			Assert.Equal((long)panel, typeof(ScratchCardNode).GetField("m_ItemId", Any).GetValue(nodes[3]));

			// its reset button, confirmed, clears the card on the server
			Tap(ScratchCardMenu.hasInstance, "ResetCardButton");
			Tap(Message(), PopupButton.typeYes);
			Assert.True(MyPageRun.Until(() => Message() != null && Text(Message()).Contains("スクラッチカードをリセットしました。"), 900), "no reset: " + MyPageRun.State());
			Assert.Null(dataContainer.ScratchPannelList);
			Tap(Message(), PopupButton.typeOk);
			// an empty card's reset button only says no
			Tap(ScratchCardMenu.hasInstance, "ResetCardButton");
			Assert.Empty(Popups());
			Open("ScratchLotoMenu", null, () => Shown(LotoMenuScratch.hasInstance) && dataContainer.ScratchPannelList != null);
			Assert.Empty(dataContainer.ScratchPannelList);
		}

		static bool Shown(Component menu)
		{
			return menu != null && menu.gameObject.activeInHierarchy;
		}

		// The jewel of the draw's animation pulled down, as the player swipes it.
		static void PullTheJewel()
		{
			var scenes = (GachaSceneManager)typeof(LotoAnimMenu).GetField("m_GachaSceneManager", Any).GetValue(LotoAnimMenu.hasInstance);
			Func<object> scene = () => typeof(GachaSceneManager).GetField("m_GachaScene", Any).GetValue(scenes);
			Assert.True(MyPageRun.Until(() => typeof(GachaScene).GetField("subTask", Any).GetValue(scene()).ToString() == "WaitJewel", 300), "the jewel never waited");
			int finger = Input.PressTouch(new Vector2(320, 900));
			MyPageRun.Until(() => false, 3);
			Input.MoveTouch(finger, new Vector2(320, 900 - Screen.height / 2));
			MyPageRun.Until(() => false, 3);
			Input.ReleaseTouch(finger);
		}

		static string Field(object o, string name)
		{
			return (string)o.GetType().GetField(name, Any).GetValue(o);
		}
	}
}
