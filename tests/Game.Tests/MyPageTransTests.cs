using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using LitJson.CalreTo;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	// My page as the program reaches it: the start, the title's tap, login and the data check, then the MyPage scene,
	// against the game-server stand-in, for a returning player whose in-menu guides are all done.
	static class MyPageRun
	{
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		// Frames run at once; the server answers (calls and asset bundles) on its own threads, so each frame gives it a moment.
		public static bool Until(Func<bool> condition, int maxFrames)
		{
			return GameRun.StepUntil(() => { Thread.Sleep(1); return condition(); }, maxFrames);
		}

		// True once the home menu opened by itself, as MainMenu's first menu, and sent the player on to the day's login bonus.
		public static bool ToMyPage()
		{
			GameRun.Fresh();
			PlayerPrefs.SetString("pkey", "4242");
			PlayerPrefs.SetInt("MyPageTutorial", 0x7F);
			PlayerPrefs.SetInt("PanelMissionIsFirst", 1);
			PlayerPrefs.Save();
			EngineHost.Run(1);
			Assert.True(Until(() => GameObject.Find("TitleBG") != null, 100), "the title screen never came");
			Assert.True(Until(() => { UICamera.Click(GameObject.Find("TitleBG")); return Application.loadedLevelName == "MyPage"; }, 3000),
				"the tap on the title never led to My page");
			return Until(() => MyPageTransControl.Instance.LastTransCode == "LoginBonusMenu" && Quiet(), 600);
		}

		// Back to My page as the program goes back to it (MainMenu.ChangeSceneFade("MyPage")): a new scene, home first.
		public static bool Reload()
		{
			Application.LoadLevel("MyPage");
			EngineHost.Step();
			return Until(() => MyPageTransControl.Instance.LastTransCode == "HomeTopMenu" && Quiet(), 200);
		}

		// What MainMenu is doing: its state, and the managers it has and is switching to.
		public static string State()
		{
			MainMenu main = MainMenu.GetInstance();
			if (main == null) return "no MainMenu";
			object state = typeof(MainMenu).GetField("MyState", Any).GetValue(main);
			var now = Field<MenuManagerBase>(typeof(MainMenu), main, "MyNowManager");
			var next = Field<MenuManagerBase>(typeof(MainMenu), main, "MyNextManager");
			return "MainMenu " + state + ", now " + (now == null ? "none" : now.GetType().Name) + ", next " + (next == null ? "none" : next.GetType().Name);
		}

		// MainMenu has finished switching menus (its back key works again).
		public static bool Settled()
		{
			MainMenu main = MainMenu.GetInstance();
			return main != null && main.isBackAction;
		}

		static T Field<T>(Type type, object target, string name)
		{
			return (T)type.GetField(name, Any).GetValue(target);
		}

		// Settled, and the screen's server calls have come back (no call pending, the wait icon off) for a few frames in a row.
		public static bool Quiet()
		{
			if (!Settled() || dataContainer.Cm == null || !dataContainer.Cm.isConnectComplete() || WaitIcon.IsMoving()) quiet = 0;
			else quiet++;
			return quiet > 3;
		}

		static int quiet;

		// The managers MainMenu is opening or has open: the current one, the one it is switching to, the added ones.
		public static List<MenuManagerBase> Managers(bool includeNext)
		{
			MainMenu main = MainMenu.GetInstance();
			var list = new List<MenuManagerBase>();
			if (main == null) return list;
			list.Add(Field<MenuManagerBase>(typeof(MainMenu), main, "MyNowManager"));
			if (includeNext) list.Add(Field<MenuManagerBase>(typeof(MainMenu), main, "MyNextManager"));
			list.AddRange(Field<List<MenuManagerBase>>(typeof(MainMenu), main, "MyAddManagerList"));
			list.RemoveAll(m => m == null);
			return list;
		}

		// The menus a manager has begun.
		public static IEnumerable<MenuBase> Children(MenuManagerBase manager)
		{
			return Field<LinkedList<MenuBase>>(typeof(MenuManagerBase), manager, "m_ChildMenuList").Where(m => m != null);
		}

		public static object Instance(Type singleton)
		{
			for (Type t = singleton; t != null; t = t.BaseType)
			{
				PropertyInfo p = t.GetProperty("hasInstance", BindingFlags.Public | BindingFlags.Static);
				if (p != null) return p.GetValue(null);
			}
			return null;
		}

		public static string[] TransCodes()
		{
			var dictionary = Field<System.Collections.IDictionary>(typeof(MyPageTransControl), MyPageTransControl.Instance, "MyTransDictionary");
			return dictionary.Keys.Cast<string>().ToArray();
		}
	}

	public class MyPageTransTests
	{
		readonly ITestOutputHelper output;

		public MyPageTransTests(ITestOutputHelper output)
		{
			this.output = output;
		}

		// What each trans code opens for a player without a guild: "Manager/Menu"; "Manager/*" is the first menu the
		// manager picks itself (the gacha tab of the server's default gacha, the quest screen the renewed quest list leads
		// to); "Manager/" is the manager alone (the chat
		// window keeps its tabs inside). The guild's own screens send a player without a guild to the solo screen.
		static readonly Dictionary<string, string> Opens = new Dictionary<string, string>
		{
			["HomeTopMenu"] = "HomeMenuManager/TopMenu", ["PostMenu"] = "HomeMenuManager/HomeMenuPost", ["PresentMenu"] = "HomeMenuManager/HomeMenuPresent",
			["TrophyMenu"] = "HomeMenuManager/HomeMenuTrophy", ["UserEmblemMenuID"] = "HomeMenuManager/HomeMenuUserEmblem",
			["LoginBonusMenu"] = "HomeMenuManager/LoginBonusMenu", ["PanelMissionsMenu"] = "HomeMenuManager/HomeMenuPanelMissions",
			["QuestWorldMenu"] = "QuestMenu/QuestMenuWorld", ["QuestRenewMenu"] = "QuestMenu/*", ["QuestAreaMenu"] = "QuestMenu/QuestMenuArea",
			["QuestMissionMenu"] = "QuestMenu/QuestMenuMission", ["QuestFriendMenu"] = "QuestMenu/QuestMenuFriend", ["QuestGvGFriendMenu"] = "QuestMenu/QuestMenuFriend",
			["QuestConfirmationMenu"] = "QuestMenu/QuestMenuConfirmation", ["QuestGvGConfirmationMenu"] = "QuestMenu/QuestMenuConfirmation",
			["StartStoryQuestMenu"] = "QuestMenu/QuestStartStory", ["StartMiniStoryQuestMenu"] = "QuestMenu/QuestStartMiniStory",
			["StartRound1Menu"] = "QuestMenu/QuestStartRound1", ["EventQuestMenu"] = "QuestMenu/QuestMenuEvent", ["HeroQuestMenu"] = "QuestMenu/QuestMenuSelectHero",
			["HeroQuestMenuID"] = "QuestMenu/QuestMenuSelectHero", ["DailyQuestMenu"] = "QuestMenu/QuestMenuDailyMission",
			["DailyQuestMenuID"] = "QuestMenu/QuestMenuDailyMission", ["DropQuestMenu"] = "QuestMenu/QuestMenuDropMission",
			["DropQuestMenuID"] = "QuestMenu/QuestMenuDropMission", ["StoryQuestMenu"] = "QuestMenu/StoryQuest", ["StoryQuestMenuID"] = "QuestMenu/StoryQuest",
			["MiniStoryQuestMenu"] = "QuestMenu/MiniStoryQuest", ["RaidPrologueMenu"] = "QuestMenu/RaidPrologue", ["RaidMainMenu"] = "QuestMenu/RaidVersus",
			["RaidBossPopMenu"] = "QuestMenu/RaidBossPop", ["MusouQuestMenu"] = "QuestMenu/QuestMenuMusouMission", ["Round1Menu"] = "QuestMenu/Round1Quest",
			["GuildSoloMenu"] = "GuildMenu/GuildMenuSoloTop", ["GuildMakeMenu"] = "GuildMenu/GuildMenuMakeGuild", ["GuildScoutMenu"] = "GuildMenu/GuildMenuScoutClan",
			["GuildSearchMenu"] = "GuildMenu/GuildMenuSearchGuild", ["GuildSearchResultMenu"] = "GuildMenu/GuildMenuSearchResult",
			["GuildWaitScoutMenu"] = "GuildMenu/GuildMenuWaitScout",
			["GuildTopMenu"] = "GuildMenu/GuildMenuSoloTop", ["GuildBattleMenu"] = "GuildMenu/GuildMenuSoloTop", ["GuildScheduleMenu"] = "GuildMenu/GuildMenuSoloTop",
			["GuildScoutToUserMenu"] = "GuildMenu/GuildMenuSoloTop", ["GuildFacilityMenu"] = "GuildMenu/GuildMenuSoloTop",
			["MyGuildEmblemMenu"] = "GuildMenu/GuildMenuSoloTop", ["GuildMemberMenu"] = "GuildMenu/GuildMenuSoloTop",
			["GuildRecruitUserMenu"] = "GuildMenu/GuildMenuSoloTop", ["GuildSettingMenu"] = "GuildMenu/GuildMenuSoloTop",
			["GuildEmblemMenuID"] = "GuildMenu/GuildMenuGuildEmblem", ["OtherGuildMemberMenuID"] = "GuildMenu/OtherGuildMemberMenu",
			["PartySummaryMenu"] = "PartyMenu/PartyMenuSummary", ["PartyEvolutionMenuID"] = "PartyMenu/EvolutionMember",
			["PartyFormationMenu"] = "PartyMenu/PartyMenuSelectParty", ["PartySelectMemberMenu"] = "PartyMenu/PartyMenuSelectPartyMember",
			["UnitPowerUpMenuID"] = "PartyMenu/PowerUpMenu", ["PartyEvolutionMenu"] = "PartyMenu/SelectEvolutionMember",
			["PartyPowerUpMenu"] = "PartyMenu/SelectPowerUpMember", ["PartySaleMenu"] = "PartyMenu/SelectSaleManager",
			["SelectTargetCardMenu"] = "PartyMenu/OtherMenuSelectTargetCard",
			["LotoMenu"] = "LotoMenu/*", ["LotoMenuID"] = "LotoMenu/LotoMenuRare", ["TradeMenu"] = "LotoMenu/LotoMenuTrade",
			["LotoProductListMenuID"] = "OtherMenu/LotoMenuProductList", ["LotoAnimMenu"] = "LotoMenu/LotoAnimMenu",
			["LotoResultListMenu"] = "LotoMenu/LotoMenuResultList", ["LotoUnitStatusParam"] = "LotoMenu/UnitStatusParam",
			["BeginnerSULotoMenu"] = "LotoMenu/LotoMenuBeginnerSU", ["BeginnerSULotoMenuID"] = "LotoMenu/LotoMenuBeginnerSU",
			["LimitLotoMenu"] = "LotoMenu/LotoMenuLimit", ["LimitLotoMenuID"] = "LotoMenu/LotoMenuLimit",
			["FriendLotoMenu"] = "LotoMenu/LotoMenuFriend", ["FriendLotoMenuID"] = "LotoMenu/LotoMenuFriend",
			["RareLotoMenu"] = "LotoMenu/LotoMenuRare", ["RareLotoMenuID"] = "LotoMenu/LotoMenuRare", ["MedalLotoMenu"] = "LotoMenu/LotoMenuMedal",
			["EventLotoMenu"] = "LotoMenu/LotoMenuEvent", ["EventLotoMenuID"] = "LotoMenu/LotoMenuEvent",
			["KillerLotoMenu"] = "LotoMenu/LotoMenuKiller", ["KillerLotoMenuID"] = "LotoMenu/LotoMenuKiller",
			["ArmyLotoMenu"] = "LotoMenu/LotoMenuArmy", ["ArmyLotoMenuID"] = "LotoMenu/LotoMenuArmy", ["ArmyLotoMenuTrans"] = "LotoMenu/LotoMenuArmy",
			["ElementLotoMenu"] = "LotoMenu/LotoMenuElement", ["ElementLotoMenuID"] = "LotoMenu/LotoMenuElement",
			["ScratchLotoMenu"] = "LotoMenu/LotoMenuScratch", ["ScratchLotoMenuID"] = "LotoMenu/LotoMenuScratch", ["LotoScratchAnimMenu"] = "LotoMenu/*",
			["LotoScratchCardMenu"] = "OtherMenu/ScratchCardMenu", ["StepUpLotoMenu"] = "LotoMenu/LotoMenuStepUp", ["StepUpLotoMenuID"] = "LotoMenu/LotoMenuStepUp",
			["OtherTopMenu"] = "OtherMenu/OtherMenuTop", ["ItemMenu"] = "OtherMenu/OtherMenuItem", ["ArtifactMenu"] = "OtherMenu/ArtifactMenu",
			["RuleMenu"] = "OtherMenu/OtherMenuRule", ["CardListMenu"] = "OtherMenu/OtherMenuCardList", ["DownloadMenu"] = "OtherMenu/OtherMenuDownload",
			["HowToPlayMenu"] = "OtherMenu/OtherMenuHowToPlay", ["MyProfileMenu"] = "OtherMenu/OtherMenuProfile",
			["BlockListMenu"] = "OtherMenu/OtherMenuProfileBlockList", ["FavListMenu"] = "OtherMenu/OtherMenuProfileFavList",
			["OtherProfileMenuID"] = "OtherMenu/FriendProfile", ["StoryMenu"] = "OtherMenu/OtherMenuStory", ["StoryViewMenu"] = "OtherMenu/OtherMenuStory",
			["EventViewMenu"] = "OtherMenu/OtherMenuStory", ["SerialCodeMenu"] = "OtherMenu/OtherMenuSerialCode", ["SettingMenu"] = "OtherMenu/OtherMenuSetting",
			["FriendMenu"] = "OtherMenu/OtherMenuFriend", ["FriendConsentMenu"] = "OtherMenu/OtherMenuFriendConsent",
			["FriendIDSearchMenu"] = "OtherMenu/OtherMenuFriendIDSearch", ["FriendListMenu"] = "OtherMenu/OtherMenuFriendList",
			["FriendRequestMenu"] = "OtherMenu/OtherMenuFriendRequest", ["ShopMenu"] = "OtherMenu/ShopMenu", ["UnitStatusBadge"] = "OtherMenu/UnitStatusBadge",
			["UnitStatusParam"] = "OtherMenu/UnitStatusParam",
			["ChatMenu"] = "ChatMenu/", ["GuildChatMenu"] = "ChatMenu/", ["GuildHelpChatMenu"] = "ChatMenu/", ["GuildBattleLogMenu"] = "ChatMenu/",
			["ChatRoomMenu"] = "ChatMenu/", ["ChatRoomListMenu"] = "ChatMenu/", ["ChatRoomCreateMenu"] = "ChatMenu/",
			["GvGRankingMyProfile"] = "OtherMenu/OtherMenuProfile", ["GvGRankingOtherProfile"] = "OtherMenu/FriendProfile",
			["GvGRankingOtherMemberMenuID"] = "GuildMenu/OtherGuildMemberMenu", ["GvGRankingEmblemMenuID"] = "GuildMenu/GuildMenuGuildEmblem",
		};

		// What the guild's own codes open for a member of a guild.
		static readonly Dictionary<string, string> InGuild = new Dictionary<string, string>
		{
			["GuildTopMenu"] = "GuildMenuTop", ["GuildBattleMenu"] = "GuildMenuBattle", ["GuildScheduleMenu"] = "GuildMenuSchedule",
			["GuildScoutToUserMenu"] = "GuildMenuClanScoutToUser", ["GuildFacilityMenu"] = "GuildMenuFacility", ["MyGuildEmblemMenu"] = "GuildMenuGuildEmblem",
			["GuildMemberMenu"] = "GuildMenuMember", ["GuildRecruitUserMenu"] = "GuildMenuRecruitUser", ["GuildSettingMenu"] = "GuildMenuSetting",
		};

		const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

		// Waits for the message popup that says this (its server answer has come back), then taps its button.
		static bool Press(string says, PopupButton.Type type)
		{
			Func<PopupMessage> popup = () => Global.objectNGUIRoot.GetComponentsInChildren<PopupMessage>().LastOrDefault(p => p.GetComponentsInChildren<UILabel>().Any(l => l.text.Contains(says)));
			if (!MyPageRun.Until(() => popup() != null && dataContainer.Cm.isConnectComplete(), 600)) return false;
			UICamera.Click(popup().GetComponentsInChildren<PopupButton>().Single(b => b.type == type).gameObject);
			EngineHost.Step();
			return true;
		}

		// The argument each code takes, as its callers pass it (ids of this player's own cards, -1 for "no particular one").
		static object Argument(string code)
		{
			long card = dataContainer.UserCardList != null && dataContainer.UserCardList.Length > 0 ? dataContainer.UserCardList[0].user_card_id : 1;
			long user = dataContainer.UserBase != null ? dataContainer.UserBase.user_id : 1;
			// A guild the guild search listed (the emblem screens are opened from a guild's row).
			long clan = dataContainer.ClanRecruitList != null && dataContainer.ClanRecruitList.Length > 0 ? dataContainer.ClanRecruitList[0].clan_id : 1;
			switch (code)
			{
				case "HeroQuestMenuID": case "DailyQuestMenuID": case "DropQuestMenuID": case "StoryQuestMenuID": case "LotoProductListMenuID":
				case "BeginnerSULotoMenuID": case "LimitLotoMenuID": case "FriendLotoMenuID": case "RareLotoMenuID": case "EventLotoMenuID":
				case "KillerLotoMenuID": case "ArmyLotoMenuID": case "ElementLotoMenuID": case "ScratchLotoMenuID": case "StepUpLotoMenuID":
					return -1;
				case "SelectTargetCardMenu": return 16;
				case "LotoMenuID": return new MyPageTransControl.LOTO_INFO(0, -1);
				case "PartyEvolutionMenuID": case "UnitPowerUpMenuID": return card;
				case "UnitStatusBadge": return dataContainer.UserCardList[0];
				case "UnitStatusParam":
					return new MyPageTransControl.UNIT_STATUS_INFO(MyPageTransControl.UNIT_STATUS_INFO.TYPE_VIEW, card, () => MyPageTransControl.Instance.Back());
				// The draw's screens, as the rare gacha and the result list open them for the cards drawn.
				case "LotoAnimMenu":
					return new MyPageTransControl.LOTO_ANIM_INFO(() => MyPageTransControl.Instance.Back(), LotoMenuResultList.ResultType.Rare,
						LotoAnimMenu.LOTO_STONE.Rare, dataContainer.GetRarest(dataContainer.GachaResultList));
				case "LotoResultListMenu": return new MyPageTransControl.LOTO_RESULTLIST_INFO(LotoMenuResultList.ResultType.Rare, null);
				case "LotoUnitStatusParam":
					return new MyPageTransControl.UNIT_STATUS_INFO((int)MyPageTransControl.UNIT_STATUS_ORIGIN.BEFORE_TRANS_MULT, dataContainer.GachaResultList[0].user_card_id,
						() => MyPageTransControl.Instance.Back());
				case "OtherProfileMenuID": case "OtherGuildMemberMenuID": return user;
				case "GuildEmblemMenuID": return clan;
				case "GvGRankingEmblemMenuID": return new MyPageTransControl.GVG_RANKING_INFO { MyRankId = clan };
				case "GvGRankingMyProfile": case "GvGRankingOtherProfile": case "GvGRankingOtherMemberMenuID":
					return new MyPageTransControl.GVG_RANKING_INFO { MyRankId = user };
			}
			return null;
		}

		// One rare draw (gacha 2, one card) from the gacha top, as its rare tab's button sends it, the answer stored where the
		// draw's screens read it (they open inside the gacha's manager, which a fresh open would give its first tab), then the
		// player's data and cards fetched again as the tab does.
		void Draw()
		{
			if (drawn) return;
			MyPageTransControl.Instance.Trans("LotoMenu");
			Assert.True(MyPageRun.Until(() => MyPageRun.Quiet() && LotoMenuRare.hasInstance != null && LotoMenuRare.hasInstance.gameObject.activeInHierarchy, 600), "no gacha top: " + MyPageRun.State());
			MyPageConnectAPI.RunGacha.Request(2, 1, new Action<CalreTo.SummonRoad.RunGachaResponse>(res =>
			{
				dataContainer.GachaResultList = res.GachaCardList.ToArray();
				dataContainer.GachaNewJuel = res.UserBase[0].juel;
				dataContainer.GachaNewMoney = res.UserBase[0].money;
				// the player's cards are fetched again, the drawn ones with them, before the animation
				LotoMenu.GetInstance().GetMyPage(() => drawn = true);
			}));
			Assert.True(MyPageRun.Until(() => drawn, 600), "the draw never came back");
		}

		bool drawn;

		// Where the code stopped: the first exception the program logged (or threw) while the code ran whose stack goes
		// through the code's manager or menu, MainMenu's switch or the trans table (screens left from earlier codes log too).
		static string Where(string log, params string[] names)
		{
			string first = null;
			foreach (string block in Regex.Split(log, @"(?=Error: )"))
			{
				Match m = Regex.Match(block, @"^Error: (?<ex>[\w.`]+)[^\n]*\n(?:\s+at [^\n]*\n)*?\s+at (?<at>[^\n]*?) in /[^\n]*?(?<file>[\w.]+\.cs):line (?<line>\d+)");
				if (!m.Success) continue;
				string where = m.Groups["ex"].Value.Split('.').Last() + " at " + m.Groups["file"].Value + ":" + m.Groups["line"].Value + " (" + m.Groups["at"].Value + ")";
				if (names.Any(n => n.Length > 0 && block.Contains(" at " + n + ".")) || block.Contains(" at MainMenu.") || block.Contains(" at MyPageTransControl.")) return where;
				first = first ?? where;
			}
			return first == null ? "no error logged" : "no error of its own (first logged: " + first + ")";
		}

		[Fact]
		public void EveryTransCodeRoutesToItsMenu()
		{
			TextWriter console = Console.Out;
			var log = new StringWriter();
			Console.SetOut(log);
			var routed = new List<string>();
			var opened = new List<string>();
			var report = new List<string>();
			var guildOpened = new List<string>();
			bool joined = false;
			try
			{
				bool home = MyPageRun.ToMyPage();
				report.Add("home opened by itself: " + home + (home ? "" : "  " + Where(log.ToString()) + "; last " + MyPageTransControl.Instance.LastTransCode + "; " + MyPageRun.State()));
				// MainMenu's first menu starts the history; without it the walk starts it as that does.
				if (!home) MyPageTransControl.Instance.Reset();
				Assert.Equal(Opens.Keys.OrderBy(k => k), MyPageRun.TransCodes().OrderBy(k => k));

				// Round1's start screen follows its event screen, which fetched the event and its lent deck.
				foreach (string code in MyPageRun.TransCodes().OrderBy(c => c == "StartRound1Menu"))
				{
					string[] expected = Opens[code].Split('/');
					Type managerType = typeof(MainMenu).Assembly.GetType(expected[0]);
					Type menuType = expected[1].Length > 1 ? typeof(MainMenu).Assembly.GetType(expected[1]) : null;
					if (code == "Round1Menu") Round1Quest.GetInstance(-1);   // its callers make the screen for an event first
					// The quest's start screens follow the friend list, where a tap on a supporter picks them.
					if (code.StartsWith("Start") || code.EndsWith("ConfirmationMenu")) dataContainer.SupportUser = dataContainer.SupportUserList[0];
					// A tap on a story (mini story) event's node picks the event first.
					if (code == "StartStoryQuestMenu") dataContainer.CurrentEventQuest = dataContainer.Storylist[0];
					if (code == "StartMiniStoryQuestMenu") dataContainer.CurrentEventQuest = dataContainer.MiniStoryQuest[0];
					// The draw's animation, result list and drawn card's status follow a draw: the rare gacha's, through its API.
					if (code.StartsWith("LotoAnim") || code.StartsWith("LotoResult") || code == "LotoUnitStatusParam") Draw();
					log.GetStringBuilder().Clear();
					string thrown = null;
					try { MyPageTransControl.Instance.Trans(code, Argument(code)); }
					catch (Exception e) { thrown = e.ToString(); }

					// The manager the code opens (MainMenu switches to it, or adds it: the chat window), with the menu handed to it:
					// at once, or once MainMenu has taken the step the code starts (a manager's tab switches a frame later).
					MenuManagerBase manager = null;
					Func<bool> routes = () =>
					{
						manager = (MenuManagerBase)MyPageRun.Instance(managerType);
						var menu = menuType == null ? null : (MenuBase)MyPageRun.Instance(menuType);
						return thrown == null && manager != null && (expected[1] == "" || MyPageRun.Managers(true).Contains(manager))
							&& (menu == null || manager.isMenu(menu));
					};
					bool isRouted = routes();
					bool settled = MyPageRun.Until(MyPageRun.Settled, 60);
					isRouted = routes() || isRouted;
					if (isRouted) routed.Add(code);

					if (settled) MyPageRun.Until(MyPageRun.Quiet, 120);
					bool isOpen = settled && manager != null && MyPageRun.Managers(false).Contains(manager) && manager.gameObject.activeInHierarchy
						&& (expected[1] == "" || MyPageRun.Children(manager).Any(c => (menuType == null || menuType.IsInstanceOfType(c)) && c.gameObject.activeInHierarchy));
					if (isOpen) opened.Add(code);
					// A manager that picks its menu as it opens (LotoMenu's first tab) shows the route only once open.
					if (isOpen && !isRouted) routed.Add(code);
					report.Add(code + ": " + (isOpen ? "opened" : (isRouted ? "routed to " : "NOT routed to ") + Opens[code] + ", stops at "
						+ Where((thrown != null ? "Error: " + thrown + "\n" : "") + log, expected[0], expected[1]) + "; " + MyPageRun.State()));
					// A switch that never ended leaves MainMenu waiting for good: each code starts from a fresh My page.
					if (!settled && !MyPageRun.Reload()) MyPageTransControl.Instance.Reset();
				}

				// Then a player in a guild: he joins the server's guild from the search screen's row (the popup's yes, then
				// the done popup's close), goes to the guild's top, and the guild's own screens open.
				log.GetStringBuilder().Clear();
				MyPageTransControl.Instance.Trans("GuildSearchResultMenu");
				MyPageRun.Until(MyPageRun.Quiet, 300);
				var search = (GuildMenuSearchResult)MyPageRun.Instance(typeof(GuildMenuSearchResult));
				GuildNode row = search == null ? null : ((List<GuildNode>)typeof(GuildMenuSearchResult).GetField("m_Nodes", Any).GetValue(search)).FirstOrDefault(n => n.gameObject.activeInHierarchy);
				string steps = row == null ? "no guild listed" : "a guild listed";
				if (row != null)
				{
					UICamera.Click(((OnClickCallAction)typeof(GuildNode).GetField("m_Button", Any).GetValue(row)).gameObject);
					// The server's guild takes an application (its master is the server's own player) and lets him in at once.
					steps += Press("しますか", PopupButton.typeYes) && Press("しました", PopupButton.typeClose) ? ", joined" : ", no join popup";
				}
				// Back on My page (its home reads the player's state again), the footer's guild button takes him to the guild's top.
				MyPageRun.Reload();
				MyPageTransControl.Instance.Trans("GuildTopMenu");
				joined = MyPageRun.Until(() => MyPageRun.Quiet() && GuildMenuTop.hasInstance != null && GuildMenuTop.hasInstance.gameObject.activeInHierarchy, 600);
				report.Add("joined the server's guild: " + joined + (joined ? "" : "  " + steps + "; " + Where(log.ToString(), "GuildMenuSearchResult", "PopupGuildJoin") + "; " + MyPageRun.State()));
				foreach (var guild in InGuild)
				{
					Type menuType = typeof(MainMenu).Assembly.GetType(guild.Value);
					log.GetStringBuilder().Clear();
					string thrown = null;
					try { MyPageTransControl.Instance.Trans(guild.Key, Argument(guild.Key)); }
					catch (Exception e) { thrown = e.ToString(); }
					bool settled = MyPageRun.Until(MyPageRun.Settled, 60);
					if (settled) MyPageRun.Until(MyPageRun.Quiet, 120);
					var manager = GuildMenu.hasInstance;
					bool isOpen = joined && settled && manager != null && MyPageRun.Managers(false).Contains(manager)
						&& MyPageRun.Children(manager).Any(c => menuType.IsInstanceOfType(c) && c.gameObject.activeInHierarchy);
					if (isOpen) guildOpened.Add(guild.Key);
					report.Add("in a guild, " + guild.Key + ": " + (isOpen ? "opened" : "not open, stops at "
						+ Where((thrown != null ? "Error: " + thrown + "\n" : "") + log, "GuildMenu", guild.Value) + "; " + MyPageRun.State()));
					if (!settled && !MyPageRun.Reload()) MyPageTransControl.Instance.Reset();
				}
			}
			finally
			{
				Console.SetOut(console);
				output.WriteLine(opened.Count + " of " + Opens.Count + " codes opened their menu");
				foreach (string line in report) output.WriteLine(line);
			}
			// Every code reaches its manager and menu class and opens it.
			string[] notRouted = Opens.Keys.Except(routed).ToArray();
			Assert.True(notRouted.Length == 0, "not routed to their menu:\n" + string.Join("\n", report.Where(r => notRouted.Any(c => r.StartsWith(c + ": ")))));
			string[] notOpened = Opens.Keys.Except(opened).ToArray();
			Assert.True(notOpened.Length == 0, "routed but not opened:\n" + string.Join("\n", report.Where(r => notOpened.Any(c => r.StartsWith(c + ": ")))));
			Assert.True(joined, string.Join("\n", report.Where(r => r.StartsWith("joined"))));
			string[] guildNotOpened = InGuild.Keys.Except(guildOpened).ToArray();
			Assert.True(guildNotOpened.Length == 0, "not opened in a guild:\n" + string.Join("\n", report.Where(r => r.StartsWith("in a guild, "))));
		}
	}
}
