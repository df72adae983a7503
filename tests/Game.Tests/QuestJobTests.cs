using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CalreTo.SummonRoad;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The quest jobs as a player runs them from My page: world / area / stage, supporter, confirmation and start,
	// the LP restore, the event / daily / drop / story-event / hero quest screens and the re-watch of the story,
	// through the start's scenes, the real connecter and the game-server stand-in.
	public class QuestJobTests
	{
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		static T Field<T>(object target, string name)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Any);
				if (f != null) return (T)f.GetValue(target);
			}
			throw new MissingFieldException(target.GetType().Name, name);
		}

		static bool Settled() { MainMenu m = MainMenu.GetInstance(); return m != null && m.isBackAction; }

		static bool Shown(MenuBase menu) { return menu != null && menu.gameObject.activeInHierarchy && Settled(); }

		// A returning player on My page, the day's login bonus closed as the player closes it, the cards loaded.
		static void Home(string account)
		{
			// A new start is a new process: no page is left from a quest that an earlier test started.
			MyPageData.m_LastPage = MyPageData.LastPage.Non;
			GameRun.ToMyPageHome(account);
			GameRun.PastTheCampaign();
			Func<LoginBonusThanksPopup> bonus = () => Global.objectNGUIRoot.GetComponentsInChildren<LoginBonusThanksPopup>(true).FirstOrDefault();
			GameRun.StepUntil(() => bonus() != null || (Settled() && dataContainer.UserCardList != null), 2000);
			if (bonus() != null)
			{
				bonus().PressCall_Click("Button_OK");
				Field<GameObject>(LoginBonusMenu.hasInstance, "MyBonusObject").GetComponent<LoginBonusPrefab>().PressCall_Click("EndCollider");
			}
			Assert.True(GameRun.StepUntil(() => Settled() && dataContainer.UserCardList != null, 2000), "home never loaded the cards");
		}

		static void Tap(OnClickCallAction button)
		{
			UICamera.Click(button.gameObject);
		}

		// A call of the program's own connecter (the debug screen's edits, a quest start), waited for.
		static void Call(Func<Action, IEnumerator> request)
		{
			bool done = false;
			dataContainer.Cm.setTask(request(() => { done = true; dataContainer.Cm.finish(); }));
			Assert.True(GameRun.StepUntil(() => done, 1000), "the server never answered");
		}

		static void DebugEdit(int type, int value)
		{
			Call(done => dataContainer.Con.EditDebugData(type, value.ToString(), "0", "0", res => done(), PopupError.GetHandler(), () => { }, null));
		}

		static PopupMessage TopPopup()
		{
			GameRun.StepUntil(() => Global.objectNGUIRoot.GetComponentsInChildren<PopupMessage>().Length > 0, 300);
			return Global.objectNGUIRoot.GetComponentsInChildren<PopupMessage>().LastOrDefault();
		}

		static string Text(PopupMessage popup)
		{
			return string.Join("\n", popup.GetComponentsInChildren<UILabel>().Select(l => l.text));
		}

		static void Press(PopupMessage popup, PopupButton.Type type)
		{
			UICamera.Click(popup.GetComponentsInChildren<PopupButton>().Single(b => b.type == type).gameObject);
			EngineHost.Run(2);
		}

		// Quest footer -> the world map -> the first country -> the first area: its mission page.
		static QuestMissionPage ToMissionPage()
		{
			MyPageTransControl.Instance.Trans("QuestWorldMenu");
			Assert.True(GameRun.StepUntil(() => Shown(QuestMenuWorld.hasInstance) && dataContainer.QuestList != null, 2000), "the world map never opened");
			var countries = Field<List<QuestStageNode>>(MainMenu.GetInstance().hasQuestWorldMap, "m_Nodes");
			Assert.Equal(dataContainer.QuestList.Length, countries.Count(n => n.gameObject.activeSelf));
			Tap(Field<OnClickCallAction>(countries[0], "m_Click"));
			Assert.True(GameRun.StepUntil(() => Shown(QuestMenuArea.hasInstance), 2000), "the area map never opened");
			var areas = Field<List<QuestAreaNode>>(QuestMenuArea.hasInstance, "m_Node");
			Assert.Equal(dataContainer.QuestList[0].area.Length, areas.Count(n => n.gameObject.activeSelf));
			Tap(Field<OnClickCallAction>(areas[0], "m_Button"));
			Assert.True(GameRun.StepUntil(() => Shown(QuestMenuMission.hasInstance), 2000), "the mission page never opened");
			return Field<List<QuestMissionPage>>(QuestMenuMission.hasInstance, "m_Pages")[0];
		}

		static Dictionary<string, T> Named<T>(object menu, string field) { return Field<Dictionary<string, T>>(menu, field); }

		// The supporter screen: the server's list in its rows; the first row's tap opens the confirmation.
		static void PickFirstSupporter()
		{
			Assert.True(GameRun.StepUntil(() => Shown(QuestMenuFriend.hasInstance), 2000), "the supporter list never opened");
			var rows = Field<List<QuestSupporterNode>>(QuestMenuFriend.hasInstance, "m_Items");
			Assert.NotEmpty(dataContainer.SupportUserList);
			Assert.Equal(dataContainer.SupportUserList.Length, rows.Count);
			Tap(Field<OnClickCallAction>(rows[0], "m_Collider"));
			Assert.Same(dataContainer.SupportUserList[0], dataContainer.SupportUser);
			Assert.True(GameRun.StepUntil(() => Shown(QuestMenuConfirmation.hasInstance), 2000), "the confirmation never opened");
		}

		// The start button of the confirmation; the scene the quest goes to.
		static string StartQuest()
		{
			Tap(Named<OnClickCallAction>(QuestMenuConfirmation.hasInstance, "m_Clicks")["QuestStartButton"]);
			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName != "MyPage", 2000), "the quest never started");
			return Application.loadedLevelName;
		}

		[Fact]
		public void NormalQuestGoesFromTheWorldMapThroughTheSupporterToItsStory()
		{
			Home("6101");
			double lp = dataContainer.UserBase.hp;
			QuestMissionPage page = ToMissionPage();
			var labels = Named<UILabel>(page, "m_Labels");
			var area = dataContainer.QuestList[0].area[0];
			Assert.Equal(area.area.name, labels["QuestName"].text);
			Assert.Equal(area.quest[0].name, labels["Quest1Name"].text);

			Tap(Named<OnClickCallAction>(page, "m_Click")["Quest1"]);
			Assert.Equal(dataContainer.QuestType.Normal, dataContainer.QuestTypeID);
			PickFirstSupporter();
			AssertTheQuestPickedIs(area.quest[0].quest[0].id);

			// The first quest has a story before its battle and was never cleared: the Story scene comes first.
			Assert.Equal("Story", StartQuest());
			Assert.Equal(area.quest[0].quest[0].id, dataContainer.QuestInfo.id);
			Assert.Equal(lp - area.quest[0].quest[0].cost, Math.Floor(dataContainer.UserBase.hp));
			Assert.NotEmpty(dataContainer.QuestEnemyList);
			Assert.Equal(MyPageData.LastPage.Quest, MyPageData.m_LastPage);
		}

		static void AssertTheQuestPickedIs(int id)
		{
			Assert.Equal(id, dataContainer.getCurrentQuestRank().id);
		}

		// LP spent on two hard quests (started through the connecter, as the confirmation starts them): 20 - 8 - 8.
		static void SpendLp()
		{
			int hard = dataContainer.QuestList[0].area[0].quest[0].quest[2].id;
			for (int i = 0; i < 2; i++)
				Call(done => dataContainer.Con.StartQuest(hard, 0, "0",
					res => { dataContainer.SetUserBase(res.UserBase[0]); done(); }, PopupError.GetHandler(), () => { }, null));
		}

		// The hard rank of the first mission, which costs more LP than is left: the rest window offers a jewel.
		static PopupMessage TapHardQuestShortOfLp()
		{
			QuestMissionPage page = ToMissionPage();
			SpendLp();
			var clicks = Named<OnClickCallAction>(page, "m_Click");
			Tap(clicks["Hard"]);
			Assert.True(dataContainer.QuestList[0].area[0].quest[0].quest[2].cost > dataContainer.UserBase.hp);
			Tap(clicks["Quest1"]);
			PopupMessage rest = TopPopup();
			Assert.Contains("LPが不足しています", Text(rest));
			Assert.Equal("QuestMissionMenu", MyPageTransControl.Instance.LastTransCode);
			return rest;
		}

		[Fact]
		public void TooLittleLpOpensTheRestWindowAndAJewelRestoresIt()
		{
			Home("6102");
			PopupMessage rest = TapHardQuestShortOfLp();
			long juel = dataContainer.UserBase.juel;
			Press(rest, PopupButton.typeYes);
			PopupMessage done = TopPopup();
			Assert.True(GameRun.StepUntil(() => Text(done = TopPopup()).Contains("LPが全回復しました"), 1000), Text(done));
			Press(done, PopupButton.typeOk);
			// OK fetches My page again: the restored LP and the jewel spent land in the user base.
			Assert.True(GameRun.StepUntil(() => dataContainer.UserBase.juel == juel - 1, 1000), "the user base was not fetched again");
			Assert.Equal(GameServer.Master.UserHpMax(dataContainer.UserBase.rank), (int)dataContainer.UserBase.hp);
		}

		[Fact]
		public void TooLittleLpWithoutJewelsOffersTheShop()
		{
			Home("6103");
			DebugEdit(22, 0);   // the debug screen's "jewels" edit: none left
			MyPageConnectAPI.GetMyPage.Request(res => { });
			Assert.True(GameRun.StepUntil(() => dataContainer.UserBase.juel == 0, 1000));
			PopupMessage rest = TapHardQuestShortOfLp();
			Press(rest, PopupButton.typeYes);
			PopupMessage shop = TopPopup();
			Assert.Contains("ジュエルが不足しています", Text(shop));
			Press(shop, PopupButton.typeYes);
			Assert.True(GameRun.StepUntil(() => MyPageTransControl.Instance.LastTransCode == "ShopMenu", 300), "the shop was not opened");
		}

		[Theory]
		[InlineData("DailyQuestMenuID", GameServer.Server.EventDaily)]
		[InlineData("DropQuestMenuID", GameServer.Server.EventDrop)]
		[InlineData("StoryQuestMenuID", GameServer.Server.EventStory)]
		public void EventQuestScreensShowTheirEvent(string code, int category)
		{
			Home(code == "DailyQuestMenuID" ? "6104" : code == "DropQuestMenuID" ? "6105" : "6106");
			MyPageTransControl.Instance.Trans("EventQuestMenu", true);
			Assert.True(GameRun.StepUntil(() => Shown(QuestMenuEvent.hasInstance), 2000), "the event list never opened");
			// the event list's banner of that kind of event (the server's EventBanner page), tapped
			string banner = "event_banner_" + GameServer.Master.Events.First(e => e.category == category).questlist_event_id;
			Assert.True(GameRun.StepUntil(() => GameObject.Find(banner) != null && GameObject.Find(banner).GetComponent<UILabel>() != null, 1000), "no banner " + banner);
			Start.Program.Tap(banner);
			Assert.True(GameRun.StepUntil(() => MyPageTransControl.Instance.LastTransCode == code && Settled(), 2000), code + " never opened");
			Assert.Equal(category, dataContainer.CurrentEventQuest.eventdata.category);
			switch (code)
			{
				case "DailyQuestMenuID":
					// The daily screen asks the server again, then starts its quest: no story before it, straight to the battle.
					Assert.Same(dataContainer.CurrentEventQuest, dataContainer.Dailylist[0]);
					var daily = Field<DailyEventNode>(QuestMenuDailyMission.hasInstance, "m_ViewObject");
					var start = Field<List<OnClickCallAction>>(daily, "m_Click")[3];
					Assert.True(GameRun.StepUntil(() => start.m_Action != null, 1000), "the daily quest never came");
					Tap(start);
					Assert.Equal(dataContainer.QuestType.Daily, dataContainer.QuestTypeID);
					PickFirstSupporter();
					Assert.Equal("BattleLoad", StartQuest());
					Assert.Equal(dataContainer.Dailylist[0].quest[0].quest[0].id, dataContainer.QuestInfo.id);
					Assert.Equal(MyPageData.LastPage.EventQuest, MyPageData.m_LastPage);
					break;
				case "DropQuestMenuID":
					Assert.Same(dataContainer.CurrentEventQuest, dataContainer.Droplist[0]);
					Assert.True(QuestMenuDropMission.hasInstance.gameObject.activeInHierarchy);
					break;
				case "StoryQuestMenuID":
					// One page a story of the event, each with its quests as rows.
					var pages = Field<List<StoryQuestNode>>(StoryQuest.hasInstance, "m_PageNode");
					Assert.Equal(dataContainer.Storylist.Length, pages.Count);
					Assert.Equal(dataContainer.Storylist[0].quest[0].name, Named<UILabel>(pages[0], "m_Labels")["m_QuestNode0Name"].text);
					// the top's points: the account's total (none yet), then the points to the next reward (its first, at 100)
					Assert.Equal("0", Named<UILabel>(StoryQuest.hasInstance, "m_Labels")["TotalPointValue"].text);
					Assert.Equal("100pt", Named<UILabel>(StoryQuest.hasInstance, "m_Labels")["NextPoint"].text);
					break;
			}
		}

		// A story-event quest won since the top's last visit, at 950 points, to 1050: the top shows this visit's points and
		// every reward earned, then the window of the one reward reached (1000 points), which is in the present box.
		[Fact]
		public void StoryEventTopShowsThePointsSinceTheLastVisitThenTheRewardReached()
		{
			GameServer.User u = null;
			TestServer.Own(world =>
			{
				u = world.Register("プレイヤー", "6109");
				u.ClearedQuests.Add(6001);	// the event's first quest: 100 points
				u.Records[GameServer.Master.RecordQuestClear] = 95;	// 10 points a quest cleared
				u.StoryEventPoint = 950;
			}, () =>
			{
				Home("6109");
				MyPageTransControl.Instance.Trans("EventQuestMenu", true);
				Assert.True(GameRun.StepUntil(() => GameObject.Find("event_banner_2") != null && GameObject.Find("event_banner_2").GetComponent<UILabel>() != null, 2000), "no banner");
				Start.Program.Tap("event_banner_2");
				Func<StoryQuestResultWindow> points = () => Global.objectNGUIRoot.GetComponentsInChildren<StoryQuestResultWindow>().FirstOrDefault();
				Assert.True(GameRun.StepUntil(() => points() != null, 2000), "the points window never opened");
				Assert.Equal("100pt", Named<UILabel>(points(), "m_Labels")["GetPoint"].text);
				Assert.Equal("全ての報酬を獲得しました！", Named<UILabel>(points(), "m_Labels")["NextReward"].text);
				Tap(Field<OnClickCallAction>(points(), "m_OKButton"));
				Func<QuestPresentWindow> reward = () => Global.objectNGUIRoot.GetComponentsInChildren<QuestPresentWindow>().FirstOrDefault();
				Assert.True(GameRun.StepUntil(() => reward() != null, 300), "the reward's window never opened");
				Assert.StartsWith("[FF0000]1000[-]", Field<UILabel>(reward(), "m_Message").text);
				Tap(Field<OnClickCallAction>(reward(), "m_OKButton"));
				Assert.True(GameRun.StepUntil(() => reward() == null, 300), "the reward's window never closed");
				Assert.Single(u.Presents, p => p.message_text == "1000ポイント達成報酬" && p.contents_type == GameServer.Master.ContentsJuel);
			});
		}

		// The quest footer, and the server refuses the quest list with a code the game has no case for: the error popup
		// says so, and its OK goes back to the title.
		[Fact]
		public void ARefusedQuestListShowsTheErrorPopup()
		{
			Home("6110");
			GameServer.Server.ForcedRescode["GetQuestListCompress"] = 1;
			try
			{
				MyPageTransControl.Instance.Trans("QuestWorldMenu");
				PopupMessage error = TopPopup();
				Assert.NotNull(error);
				Assert.StartsWith("[ff0000]通信に失敗しました。", Field<UILabel>(error, "m_LabelText").text);
				Press(error, PopupButton.typeOk);
				Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "Title", 300), "OK never went back to the title");
			}
			finally { GameServer.Server.ForcedRescode.Clear(); }
		}

		[Fact]
		public void HeroQuestsListAQuestForEachKindOfCardOwned()
		{
			Home("6107");
			MyPageTransControl.Instance.Trans("HeroQuestMenu", true);
			Assert.True(GameRun.StepUntil(() => Shown(QuestMenuSelectHero.hasInstance), 2000), "the hero quests never opened");
			var running = Field<List<LitJson.CalreTo.CardQuestContainer>>(QuestMenuSelectHero.hasInstance, "m_RunList");
			int kinds = dataContainer.UserCardList.Select(c => c.root_id).Distinct().Count();
			Assert.Equal(kinds, running.Count + Field<List<LitJson.CalreTo.CardQuestContainer>>(QuestMenuSelectHero.hasInstance, "m_CompleteList").Count);
			var nodes = Field<List<HeroQuestNode>>(QuestMenuSelectHero.hasInstance, "m_CardNodes");
			Assert.Contains(nodes, n => n.gameObject.activeSelf && Field<List<UILabel>>(n, "m_Labels")[0].text.StartsWith("LP " + running[0].cost));
		}

		[Fact]
		public void StoryOfAClearedQuestIsWatchedAgainFromTheStoryMenu()
		{
			Home("6108");
			DebugEdit(14, 101);   // the debug screen's "quest cleared" edit: the first quest
			MyPageTransControl.Instance.Trans("StoryMenu");
			Assert.True(GameRun.StepUntil(() => Shown(OtherMenuStory.hasInstance) && dataContainer.NormalNovelList != null, 2000), "the story menu never opened");
			var rows = Field<List<StoryListNode>>(OtherMenuStory.hasInstance, "m_NodeList");
			Tap(Field<OnClickCallAction>(rows[1], "m_Click"));   // メインストーリー
			Assert.True(GameRun.StepUntil(() => Field<UILabel>(rows[0], "m_StoryTitle").text == dataContainer.NormalNovelList[0].event_title, 300), "the main story list never showed");
			Tap(Field<OnClickCallAction>(rows[0], "m_Click"));
			var chapter = dataContainer.NormalNovelList[0].chapter[0];
			Assert.True(GameRun.StepUntil(() => Field<UILabel>(rows[0], "m_StoryTitle").text == chapter.chapter_title, 300), "the chapters never showed");
			Tap(Field<OnClickCallAction>(rows[0], "m_Click"));
			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "Story", 1000), "the Story scene never came");
			Assert.True(BattleData.StoryOnlyFlag);
			Assert.Equal(chapter.novel_no[0], BattleData.StoryPrevList[0]);
			Assert.Equal("1000101", BattleData.StoryPrevList[0]);
		}
	}
}
