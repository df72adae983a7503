using System;
using System.Linq;
using System.Reflection;
using LitJson.CalreTo;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// My page home and its menus, run from the start as a player runs them, against the game-server stand-in: the home
	// with its start-up popups (login bonus, panel missions, news), presents, mail, trophies and user emblems.
	public class HomeJobTests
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

		static string TopState() { return TopMenu.hasInstance == null ? null : Field<object>(TopMenu.hasInstance, "m_MenuState").ToString(); }

		// MainMenu has finished switching menus (its back key works again).
		static bool Settled() { return MainMenu.GetInstance() != null && MainMenu.GetInstance().isBackAction; }

		// A tap on the open popup's button of that kind (Yes, OK ...), as the player taps it.
		static bool TapPopup(PopupButton.Type type)
		{
			foreach (PopupButton b in Global.objectNGUIRoot.GetComponentsInChildren<PopupButton>())
				if (b.type == type) { UICamera.Click(b.gameObject); return true; }
			return false;
		}

		// The text of the open message popup, or null.
		static string PopupText()
		{
			PopupMessage p = Global.objectNGUIRoot.GetComponentsInChildren<PopupMessage>().FirstOrDefault();
			return p == null ? null : Field<UILabel>(p, "m_LabelText").text;
		}

		static LoginBonusThanksPopup Thanks() { return Global.objectNGUIRoot.GetComponentsInChildren<LoginBonusThanksPopup>().FirstOrDefault(); }

		// From the start to the home menu at rest, through its start-up popups as the player goes through them: the
		// login bonus (OK on the thanks popup, a tap on the screen), the panel missions (return), the news (a tap).
		static void ToHomeRun(string accountId)
		{
			GameRun.ToMyPageHome(accountId);
			GameRun.PastTheCampaign();
			Assert.True(GameRun.StepUntil(() => Thanks() != null, 600), "no login bonus");
			Thanks().PressCall_Click("Button_OK");
			Field<GameObject>(LoginBonusMenu.hasInstance, "MyBonusObject").GetComponent<LoginBonusPrefab>().PressCall_Click("EndCollider");
			Assert.True(GameRun.StepUntil(() => TopState() == "PanelMission" && HomeMenuPanelMissions.hasInstance != null && Settled(), 600), "no panel missions");
			HomeMenuPanelMissions.hasInstance.m_Return();
			Assert.True(GameRun.StepUntil(() => TopNews.isActive, 1000), "no news");
			UICamera.Click(TopNews.mTopNews);
			Assert.True(GameRun.StepUntil(() => TopState() == "Run" && Settled(), 300), "the home never came to rest");
		}

		static bool Open(string code, object arg, Func<bool> open)
		{
			MyPageTransControl.Instance.Trans(code, arg);
			return GameRun.StepUntil(() => open() && Settled(), 600);
		}

		[Fact]
		public void HomeShowsWhatGetMyPageAnsweredAndComesToRestAfterItsStartUpPopups()
		{
			ToHomeRun("2101");
			TopMenu top = TopMenu.hasInstance;
			var labels = Field<System.Collections.Generic.Dictionary<string, UILabel>>(top, "m_Labels");
			var numbers = Field<System.Collections.Generic.Dictionary<string, AtlasNumber>>(top, "m_AtlasNumbers");
			var sprites = Field<System.Collections.Generic.Dictionary<string, UISprite>>(top, "m_Sprites");
			Assert.Equal("プレイヤー", dataContainer.Username);
			Assert.Equal(dataContainer.Username, labels["UserName"].text);
			Assert.Equal("未所属", labels["Clan"].text);
			Assert.Equal(dataContainer.UserBase.hp + " / " + dataContainer.UserBase.max_hp, labels["HPLabel"].text);
			Assert.Equal(dataContainer.UserBase.rank, numbers["Rank"].m_Value);
			// four welcome presents and the day's login bonus
			Assert.Equal(5, dataContainer.NumPresent);
			Assert.True(sprites["PresentNumFrame"].gameObject.activeSelf);
			Assert.Equal(5, numbers["PresentValue"].m_Value);
			Assert.IsType<HomeMenuManager>(Field<MenuManagerBase>(MainMenu.GetInstance(), "MyNowManager"));
			// the start-up ends with the player's cards from GetUserCardList
			Assert.NotEmpty(dataContainer.UserCardList);
			// the large banner: its picture, which the server serves (the page is built every half second), and a tap jumps to the panel missions
			Assert.True(GameRun.StepUntil(() => GameObject.Find("mypage_lbanner_1") != null && GameObject.Find("mypage_lbanner_1").GetComponent<UITexture>().mainTexture != null, 3000));
			Assert.Equal(600, GameObject.Find("mypage_lbanner_1").GetComponent<UITexture>().mainTexture.width);
			Start.Program.Tap("mypage_lbanner_1");
			Assert.True(GameRun.StepUntil(() => MyPageTransControl.Instance.LastTransCode == "PanelMissionsMenu", 300));
		}

		[Fact]
		public void LoginBonusShowsTheDaysStampIsDismissedByTapsAndIsShownOnce()
		{
			GameRun.ToMyPageHome("2102");
			GameRun.PastTheCampaign();
			Assert.True(GameRun.StepUntil(() => Thanks() != null, 600));
			LoginDataContainer login = dataContainer.FirstLoginData;
			Assert.Equal(1, login.normal_login_stamp_day);
			Assert.Equal("LOGIN_WAIT", Field<object>(LoginBonusMenu.hasInstance, "MyState").ToString());
			Assert.Equal(login.normal_login_stamp[0].name, Thanks().MyInitialState.MyItemContainer.name);
			Assert.Equal("1", Thanks().MyInitialState.MyDay);

			// taps on what the prefabs hold: the thanks popup's OK, then the end collider, which shows only once OK is tapped
			GameObject end = Field<GameObject>(LoginBonusMenu.hasInstance, "MyBonusObject").GetComponentsInChildren<Transform>(true).First(t => t.name == "MyEndCollider").gameObject;
			Assert.False(end.activeInHierarchy);
			UICamera.Click(Thanks().GetComponentsInChildren<Transform>(true).First(t => t.name == "Button_OK").gameObject);
			Assert.True(GameRun.StepUntil(() => end.activeInHierarchy, 10));
			UICamera.Click(end);
			// the home goes on to its next start-up popup, and the bonus is not shown again
			Assert.True(GameRun.StepUntil(() => TopState() == "PanelMission", 600));
			Assert.Equal(0, dataContainer.FirstLoginData.is_first_login);
			Assert.Equal("END_WAIT", Field<object>(LoginBonusMenu.hasInstance, "MyState").ToString());
			Assert.Null(Thanks());
		}

		[Fact]
		public void PresentsAreReceivedOneByOneAndInABatchThatLeavesUnitsBehind()
		{
			ToHomeRun("2103");
			Assert.True(Open("PresentMenu", null, () => HomeMenuPresent.hasInstance != null));
			HomeMenuPresent menu = HomeMenuPresent.hasInstance;
			UILabel count = Field<UILabel>(menu, "m_Count");
			Assert.Equal("  5/200", count.text);
			GameRun.StepUntil(() => menu.GetComponentsInChildren<PresentNode>().Length == 5, 10);
			// the nearest limit first: the welcome jewels
			PresentNode first = menu.GetComponentsInChildren<PresentNode>().First(n => n.transform.localPosition.y == 0);
			Assert.Equal("はじめてのプレゼント", first.GetComponentsInChildren<UILabel>().First(l => l.name == "Subject").text);
			int juel = dataContainer.UserBase.juel, money = dataContainer.UserBase.money;

			UICamera.Click(Field<OnClickCallAction>(first, "m_GetButton").gameObject);
			Assert.True(TapPopup(PopupButton.typeYes));
			Assert.True(GameRun.StepUntil(() => PopupText() == "[ff0000]プレゼントを受け取りました。", 300));
			Assert.Equal(juel + 450, dataContainer.UserBase.juel);
			Assert.True(TapPopup(PopupButton.typeOk));
			Assert.True(GameRun.StepUntil(() => count.text == "  4/200", 100));

			// a batch with the unit filter off takes the rest (the login bonus's gold among them) and leaves the unit in the box
			Assert.Equal(0, MyPageData.m_PresentUnitFilter);
			UICamera.Click(Field<OnClickCallAction>(menu, "m_GetBunchButton").gameObject);
			Assert.True(TapPopup(PopupButton.typeYes));
			Assert.True(GameRun.StepUntil(() => PopupText() == "[ff0000]3件受け取りました。", 300));
			Assert.Equal(money + 1000, dataContainer.UserBase.money);
			Assert.True(TapPopup(PopupButton.typeOk));
			Assert.True(GameRun.StepUntil(() => count.text == "  1/200", 100));
			PresentContainer left = Field<PresentContainer[]>(menu, "MyPresentContainers").Single();
			Assert.Equal(GameServer.Master.ContentsCard, left.contents_type);
		}

		// Seven presents: the box draws six rows from the scroll position; a drag on its scrolling area brings the seventh
		// (the day's login bonus, the newest) into view, and its own button receives it alone.
		[Fact]
		public void TheSeventhPresentIsDraggedIntoViewAndReceivedOnItsOwn()
		{
			TestServer.Own(world =>
			{
				GameServer.User u = world.Register("プレイヤー", "2108");
				world.AddPresent(u, GameServer.Master.ContentsMoney, 0, 100, "おまけ", 0);
				world.AddPresent(u, GameServer.Master.ContentsMoney, 0, 200, "おまけ", 0);
			}, () =>
			{
				ToHomeRun("2108");
				Assert.True(Open("PresentMenu", null, () => HomeMenuPresent.hasInstance != null));
				HomeMenuPresent menu = HomeMenuPresent.hasInstance;
				Assert.Equal("  7/200", Field<UILabel>(menu, "m_Count").text);
				Func<PresentNode> seventh = () => menu.GetComponentsInChildren<PresentNode>().FirstOrDefault(n => n.GetComponentsInChildren<UILabel>().Any(l => l.name == "Subject" && l.text == "ログインボーナス 1日目"));
				GameRun.StepUntil(() => menu.GetComponentsInChildren<PresentNode>().Length == 6, 10);
				Assert.Null(seventh());

				Start.Program.Drag("m_TotalSize", new Vector2(320, 1100));
				Assert.True(GameRun.StepUntil(() => seventh() != null, 100), "the seventh present never came into view");
				UICamera.Click(Field<OnClickCallAction>(seventh(), "m_GetButton").gameObject);
				Assert.True(TapPopup(PopupButton.typeYes));
				Assert.True(GameRun.StepUntil(() => PopupText() == "[ff0000]プレゼントを受け取りました。", 300));
				Assert.True(TapPopup(PopupButton.typeOk));
				Assert.True(GameRun.StepUntil(() => Field<UILabel>(menu, "m_Count").text == "  6/200", 100));
				Assert.DoesNotContain(Field<PresentContainer[]>(menu, "MyPresentContainers"), p => p.message_text == "ログインボーナス 1日目");
			});
		}

		[Fact]
		public void MailBoxShowsTheMailsTheServerHolds()
		{
			ToHomeRun("2104");
			Assert.True(Open("PostMenu", null, () => HomeMenuPost.hasInstance != null));
			Assert.True(GameRun.StepUntil(() => Field<MessageContainer[]>(HomeMenuPost.hasInstance, "MyReceiveMessages") != null, 300));
			MessageContainer[] mails = Field<MessageContainer[]>(HomeMenuPost.hasInstance, "MyReceiveMessages");
			MessageContainer welcome = Assert.Single(mails);
			Assert.Equal("ようこそ！一緒に冒険しましょう。", welcome.message);
			Assert.Equal(dataContainer.UserBase.user_id, welcome.to_user_id);
			Assert.Equal(1, welcome.is_new);
			Assert.True(GameRun.StepUntil(() => HomeMenuPost.hasInstance.GetComponentsInChildren<HomeMessageNode>().Length > 0, 10));
		}

		[Fact]
		public void PanelMissionsOpenAtTheFirstVisitWithBothSheetsAndJumpToTheirScreens()
		{
			GameRun.ToMyPageHome("2105");
			GameRun.PastTheCampaign();
			Assert.True(GameRun.StepUntil(() => Thanks() != null, 600));
			Thanks().PressCall_Click("Button_OK");
			Field<GameObject>(LoginBonusMenu.hasInstance, "MyBonusObject").GetComponent<LoginBonusPrefab>().PressCall_Click("EndCollider");
			Assert.True(GameRun.StepUntil(() => HomeMenuPanelMissions.hasInstance != null && HomeMenuPanelMissions.hasInstance.gameObject.activeSelf && Settled(), 600));
			HomeMenuPanelMissions missions = HomeMenuPanelMissions.hasInstance;
			Assert.False(Global.Get_PanelMissionIsFirst());
			Assert.Equal(2, dataContainer.MissionGroupContainer.Length);
			Assert.Equal("クエストを1回クリアしよう", dataContainer.MissionGroupContainer[0].mission_list[0].name);
			Assert.Equal(0, dataContainer.MissionGroupContainer[0].is_complete);
			// the first sheet is shown, and its first panel jumps to its screen
			Assert.Equal(1, missions.seat_number);
			var clicks = Field<System.Collections.Generic.Dictionary<string, OnClickCallAction>>(missions, "m_Clicks");
			UICamera.Click(clicks["mission1_1"].gameObject);
			Assert.True(GameRun.StepUntil(() => QuestMenuWorld.hasInstance != null && QuestMenuWorld.hasInstance.gameObject.activeInHierarchy && Settled(), 600));
			Assert.Equal("QuestWorldMenu", MyPageTransControl.Instance.LastTransCode);

			// A mission cleared later (a friend made: the server's third player takes a request at once; a new player starts
			// as the first two's friend): its reward is in the present box, and the home opens the panel again to show it.
			PresentContainer[] box = null;
			dataContainer.Cm.setTask(dataContainer.Con.FriendRequest(new[] { "1003" }, r => { dataContainer.Cm.finish(); dataContainer.Cm.setTask(dataContainer.Con.GetPresentList(p => { dataContainer.Cm.finish(); box = p.PresentList.ToArray(); })); }));
			Assert.True(GameRun.StepUntil(() => box != null, 300));
			Assert.Contains(box, p => p.message_text == "パネルミッション「フレンドを作ろう」の達成報酬" && p.amount == GameServer.Master.MissionMoney);
			MyPageTransControl.Instance.Trans("HomeTopMenu");
			Assert.True(GameRun.StepUntil(() => TopState() == "PanelMission" && HomeMenuPanelMissions.hasInstance.gameObject.activeSelf && Settled(), 600), "the panel did not open again");
			Assert.Equal(1, dataContainer.MissionGroupContainer[0].mission_list[2].status);	// cleared, shown now
		}

		[Fact]
		public void TrophyRewardIsClaimedOnlyWhenReached()
		{
			ToHomeRun("2106");
			Assert.True(Open("TrophyMenu", null, () => HomeMenuTrophy.hasInstance != null));
			Assert.True(GameRun.StepUntil(() => HomeMenuTrophy.hasInstance.GetComponentsInChildren<TrophyNode>().Length >= 3, 10));
			UserTrophyContainer reached = dataContainer.TrophyList.Single(t => t.value >= t.norm);
			UserTrophyContainer notYet = dataContainer.TrophyList.First(t => t.value < t.norm);
			TrophyNode Node(UserTrophyContainer t) => HomeMenuTrophy.hasInstance.GetComponentsInChildren<TrophyNode>().First(n => Field<UILabel>(n, "MyTitleLabel").text == t.name);

			// a trophy not reached yet has nothing to claim: a tap sends nothing
			UICamera.Click(Field<OnClickCallAction>(Node(notYet), "m_Click").gameObject);
			GameRun.StepUntil(() => false, 20);
			Assert.Null(PopupText());

			UICamera.Click(Field<OnClickCallAction>(Node(reached), "m_Click").gameObject);
			Assert.True(GameRun.StepUntil(() => PopupText() != null, 300));
			Assert.StartsWith("[ff0000]" + reached.reward_name, PopupText());
			Assert.Equal(1, dataContainer.TrophyList.Single(t => t.record_id == reached.record_id).is_get_reward);
		}

		[Fact]
		public void UserEmblemIsSetAndTheOneInUseIsNotSentAgain()
		{
			ToHomeRun("2107");
			long me = dataContainer.UserBase.user_id;
			Assert.True(Open("UserEmblemMenuID", me, () => HomeMenuUserEmblem.hasInstance != null));
			HomeMenuUserEmblem menu = HomeMenuUserEmblem.hasInstance;
			var clicks = Field<System.Collections.Generic.Dictionary<string, OnClickCallAction>>(menu, "m_Clicks");
			UserEmblemIcon Icon(int id) => menu.GetComponentsInChildren<UserEmblemIcon>().First(i => i.m_EmblemNo == id);
			int inUse = dataContainer.UserBase.user_emblem_id;
			Assert.Equal("新米召喚士", Field<UserEmblemContainer[]>(menu, "m_NormalList").Single(e => e.user_emblem_id == inUse).name);

			// the title in use: OK says so and sends nothing
			Assert.True(GameRun.StepUntil(() => menu.GetComponentsInChildren<UserEmblemIcon>().Any(i => i.m_EmblemNo == inUse), 60));
			UICamera.Click(Field<OnClickCallAction>(Icon(inUse), "m_Click").gameObject);
			UICamera.Click(clicks["OkButton"].gameObject);
			Assert.Equal("[ff0000]現在設定中です", PopupText());
			Assert.True(TapPopup(PopupButton.typeClose));
			GameRun.StepUntil(() => PopupText() == null, 20);

			// a title not earned yet: its OK takes no tap (the menu switched its collider off) and nothing is sent
			UICamera.Click(Field<OnClickCallAction>(Icon(2), "m_Click").gameObject);
			UICamera.Click(clicks["OkButton"].gameObject);
			GameRun.StepUntil(() => false, 10);
			Assert.Null(PopupText());
			Assert.Equal(inUse, dataContainer.UserBase.user_emblem_id);

			// an event title the login gave: the event tab, the title, OK
			UICamera.Click(clicks["EventButton"].gameObject);
			Assert.True(GameRun.StepUntil(() => menu.GetComponentsInChildren<UserEmblemIcon>().Any(i => i.m_EmblemNo == 101 && i.gameObject.activeInHierarchy), 60));
			UICamera.Click(Field<OnClickCallAction>(Icon(101), "m_Click").gameObject);
			UICamera.Click(clicks["OkButton"].gameObject);
			Assert.True(GameRun.StepUntil(() => PopupText() != null, 300));
			Assert.Equal("[ff0000]称号を設定しました", PopupText());
			Assert.Equal(101, dataContainer.UserBase.user_emblem_id);

			// the effects of the titles, in the effect window the menu's button opens
			Assert.True(TapPopup(PopupButton.typeClose));
			UICamera.Click(clicks["EffectButton"].gameObject);
			Assert.True(GameRun.StepUntil(() => UnityEngine.Object.FindObjectsOfType(typeof(UserEmblemEffectWindow)).Length == 1 && dataContainer.Cm.isConnectComplete(), 300));
			UserEmblemEffectWindow window = (UserEmblemEffectWindow)UnityEngine.Object.FindObjectsOfType(typeof(UserEmblemEffectWindow)).Single();
			Assert.Equal("効果1：5%", window.GetComponentsInChildren<UILabel>(true).Single(l => l.name == "EffectText").text);	// the first title's, held from the start
		}

		// The footer, tapped as the player types it ("tap Footer/QuestButton" ...): each button opens its manager's first
		// screen ("Manager/Menu"; the chat is its manager alone), the home button leads back home.
		[Fact]
		public void TheFooterButtonsOpenEachManager()
		{
			CardJobTests.Home("2150");
			foreach (string[] shown in new[] { new[] { "QuestButton", "QuestMenu/QuestMenuWorld" }, new[] { "GuildButton", "GuildMenu/GuildMenuSoloTop" },
				new[] { "PartyButton", "PartyMenu/PartyMenuSummary" }, new[] { "LotoButton", "LotoMenu/LotoMenuRare" }, new[] { "MenuButton", "OtherMenu/OtherMenuTop" },
				new[] { "ChatButton", "ChatMenu/" }, new[] { "HomeButton", "HomeMenuManager/TopMenu" } })
			{
				Start.Program.Tap("Footer/" + shown[0]);
				string[] where = shown[1].Split('/');
				Assert.True(MyPageRun.Until(() => MyPageRun.Settled() && MyPageRun.Managers(false).Any(m => m.GetType().Name == where[0] && m.gameObject.activeInHierarchy
					&& (where[1] == "" || MyPageRun.Children(m).Any(c => c.GetType().Name == where[1] && c.gameObject.activeInHierarchy))), 1500), shown[0] + ": " + MyPageRun.State());
			}
		}
	}
}
