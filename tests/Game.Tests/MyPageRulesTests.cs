using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LitJson.CalreTo;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The rules the My page menus rest on, through the project's own classes on the engine stand-in.
	public class MyPageRulesTests
	{
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		static UserDetailCardContainer Card(long id, short rarity, int cardno, int army = 0, int element = 0)
		{
			return new UserDetailCardContainer { user_card_id = id, card_id = (int)id, rarity = rarity, cardno = cardno, army_type = army, elementType = element };
		}

		static GameObject Child(GameObject parent, string name)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		// The card list as its prefab holds it: the named buttons and sprites that its Awake and Set look up.
		static CardList MakeCardList()
		{
			var root = new GameObject("CardList");
			foreach (string n in new[] { "PartyMod", "Evolution", "PowerUp", "Summary", "Sale", "Summary2", "SortFrame", "ChangeViewButton", "RejectPartyCard" })
				Child(root, n).AddComponent<OnClickCallAction>();
			foreach (string n in new[] { "IsFiltering", "Background", "SortTypeImage" })
				Child(root, n).AddComponent<UISprite>();
			return root.AddComponent<CardList>();
		}

		// The user card ids in the order the list lays them out, and the count it shows ("shown/max").
		static long[] Shown(CardList list)
		{
			var order = (int[])typeof(CardList).GetField("m_LocalCardIndex", Any).GetValue(list);
			return Array.ConvertAll(order, i => dataContainer.UserCardList[i].user_card_id);
		}

		static string CountLabel(CardList list)
		{
			return list.transform.Find("MyUnitOwnerShipNum").GetComponent<AtlasNumber_v2>().hasValue;
		}

		[Fact]
		public void CardListKeepsTheUnitsBothFiltersAdmitAndTheArousalItemsRarity()
		{
			GameRun.Fresh();
			dataContainer.MyHelpMessageContainer = new dataContainer.HelpMessageContainer();
			dataContainer.UnitMax = 200;
			dataContainer.UserCardList = new[]
			{
				Card(1, 3, 10, army: 1, element: 0),   // Lancer, Fire
				Card(2, 3, 11, army: 0, element: 0),   // Fencer: army filter drops it
				Card(3, 4, 12, army: 2, element: 1),   // Water: element filter drops it
				Card(4, 5, 13, army: 2, element: 2),   // Archer, Wind
			};
			MyPageData.m_UserCardListSortType = MyPageData.SortTypeRare;
			MyPageData.m_UserCardListSortDir = MyPageData.ListSortUpper;
			MyPageData.m_UserCardListArmyFilter = MyPageData.FilterArmy.Lancer | MyPageData.FilterArmy.Archer;
			MyPageData.m_UserCardListElementFilter = MyPageData.FilterElement.Fire | MyPageData.FilterElement.Wind;
			CardList list = MakeCardList();

			list.Set(CardList.MODE.SUMMARY);
			Assert.Equal(new long[] { 1, 4 }, Shown(list));
			Assert.Equal("2/200", CountLabel(list));
			Assert.True(list.transform.Find("IsFiltering").gameObject.activeSelf);

			// Awakening with the rarity-4 item (id 19) keeps rarity 4 alone, before the filters.
			MyPageData.m_UserCardListArmyFilter = MyPageData.FilterArmy.All;
			MyPageData.m_UserCardListElementFilter = MyPageData.FilterElement.All;
			list.SelectItemID = 19;
			list.Set(CardList.MODE.AROUSAL);
			Assert.Equal(new long[] { 3 }, Shown(list));
			Assert.False(list.transform.Find("IsFiltering").gameObject.activeSelf);
		}

		[Fact]
		public void CardListSortsByTheChosenKeyAndBreaksTiesByRarityThenCardNumber()
		{
			GameRun.Fresh();
			dataContainer.MyHelpMessageContainer = new dataContainer.HelpMessageContainer();
			MyPageData.m_UserCardListArmyFilter = MyPageData.FilterArmy.All;
			MyPageData.m_UserCardListElementFilter = MyPageData.FilterElement.All;
			var cards = new[] { Card(1, 2, 10), Card(2, 4, 11), Card(3, 2, 30), Card(4, 5, 12) };
			dataContainer.UserCardList = cards;
			CardList list = MakeCardList();

			// Rarity, ascending: the two rarity-2 units tie and go by card number, highest first, whatever the direction.
			MyPageData.m_UserCardListSortType = MyPageData.SortTypeRare;
			MyPageData.m_UserCardListSortDir = MyPageData.ListSortUpper;
			list.Set(CardList.MODE.SUMMARY);
			Assert.Equal(new long[] { 3, 1, 2, 4 }, Shown(list));
			MyPageData.m_UserCardListSortDir = MyPageData.ListSortDowner;
			list.Set(CardList.MODE.SUMMARY);
			Assert.Equal(new long[] { 4, 2, 3, 1 }, Shown(list));

			// Attack speed is compared in thousandths: 1.2501 and 1.2509 tie, and the tie goes to rarity.
			cards[0].attackSpeed = 1.2501f; cards[1].attackSpeed = 1.2509f; cards[2].attackSpeed = 0.9f; cards[3].attackSpeed = 2f;
			MyPageData.m_UserCardListSortType = MyPageData.SortTypeSpeed;
			MyPageData.m_UserCardListSortDir = MyPageData.ListSortUpper;
			list.Set(CardList.MODE.SUMMARY);
			Assert.Equal(new long[] { 3, 2, 1, 4 }, Shown(list));

			// A stored sort type with no comparator (3, army) falls back to the date of getting, and is stored back.
			// Dates are longs compared whole: 5e9 apart would overflow an int difference.
			cards[0].get_date = 5000000000L; cards[1].get_date = 1; cards[2].get_date = 3000000000L; cards[3].get_date = 2;
			MyPageData.m_UserCardListSortType = MyPageData.SortTypeArmy;
			list.Set(CardList.MODE.SUMMARY);
			Assert.Equal(MyPageData.SortTypeGetDate, MyPageData.m_UserCardListSortType);
			Assert.Equal(new long[] { 2, 4, 3, 1 }, Shown(list));
		}

		// The power-up screen as its prefab holds it: its lists of labels, buttons, colliders and sprites, in the
		// order of the screen's enums.
		static void WireList<T>(MonoBehaviour screen, string field, params string[] names) where T : Component
		{
			var list = new List<T>();
			foreach (string n in names)
			{
				GameObject go = Child(screen.gameObject, n);
				if (typeof(T) == typeof(ButtonCollider)) go.AddComponent<BoxCollider>();
				list.Add(go.AddComponent<T>());
			}
			screen.GetType().GetField(field, Any).SetValue(screen, list);
		}

		static string Text(PowerUpMenu screen, string label)
		{
			return screen.transform.Find(label).GetComponent<UILabel>().text;
		}

		[Fact]
		public void PowerUpCostsTheTableTotalOfTheTargetLevelLessTheCardsExpAndNothingPastTheTable()
		{
			GameRun.Fresh();
			EngineHost.Run(1);   // the start scene's lasting objects (the asset bundle manager loads the card image)
			var table = new DbResCardExpTable[100];
			for (int i = 0; i < table.Length; i++) table[i] = new DbResCardExpTable { lv = i + 1, total = (i + 1) * 1000 };
			dataContainer.ExpTbl = table;
			dataContainer.UserBase = new UserBaseContainer { money = 1000 };
			UserDetailCardContainer card = Card(7, 3, 7);
			card.level = 10; card.exp = 10500; card.max_level = 120; card.base_hp = 100; card.base_attack = 100; card.base_defense = 100;
			UserDetailCardContainer top = Card(8, 3, 8);
			top.level = 100; top.exp = 100000; top.max_level = 101; top.base_hp = 100; top.base_attack = 100; top.base_defense = 100;
			dataContainer.UserCardList = new[] { card, top };

			PowerUpMenu screen = new GameObject("PowerUpMenu").AddComponent<PowerUpMenu>();
			WireList<UILabel>(screen, "m_Labels", "HandUni", "NextLevelUni", "UpLevelDiff", "NextLevel", "CurrentLevel", "CardName",
				"LevelGauge", "NextHp", "NextAtk", "NextDef", "CurrentHp", "CurrentAtk", "CurrentDef", "NextExp");
			WireList<OnClickCallAction>(screen, "m_Actions", "PlusOne", "MinusOne", "PowerUpButton");
			WireList<ButtonCollider>(screen, "m_Colliders", "PlusOneCollider", "MinusOneCollider", "PowerUpCollider");
			WireList<UISprite>(screen, "m_Sprites", "Element", "Gauge");
			WireList<OnLongPress>(screen, "m_LongPress", "PlusOneLong", "MinusOneLong");
			Func<bool> canPowerUp = () => screen.transform.Find("PowerUpCollider").GetComponent<Collider>().enabled;

			// Level 10 with 10500 exp: level 11 needs the table's 11000, so 500.
			screen.UserCardId = 7;
			screen.Initialize();
			Assert.Equal("11", Text(screen, "NextLevel"));
			Assert.Equal("500", Text(screen, "NextLevelUni"));
			Assert.True(canPowerUp());

			// "+" checks the cost of the current target (500 <= 1000), so it moves to 12, which costs 1500 > 1000:
			// the power-up button turns off and "+" does nothing more.
			screen.transform.Find("PlusOne").GetComponent<OnClickCallAction>().m_Action();
			Assert.Equal("12", Text(screen, "NextLevel"));
			Assert.Equal("1500", Text(screen, "NextLevelUni"));
			Assert.False(canPowerUp());
			screen.transform.Find("PlusOne").GetComponent<OnClickCallAction>().m_Action();
			Assert.Equal("12", Text(screen, "NextLevel"));

			// "-" stops at level + 1.
			screen.transform.Find("MinusOne").GetComponent<OnClickCallAction>().m_Action();
			screen.transform.Find("MinusOne").GetComponent<OnClickCallAction>().m_Action();
			Assert.Equal("11", Text(screen, "NextLevel"));

			// Level 100 is the table's last row: level 101 is past it, and costs 0.
			screen.UserCardId = 8;
			screen.Initialize();
			Assert.Equal("101", Text(screen, "NextLevel"));
			Assert.Equal("0", Text(screen, "NextLevelUni"));
		}

		// The code and the argument of the last move My page's history recorded.
		static string LastCode() { return MyPageTransControl.Instance.LastTransCode; }

		static object LastArgument()
		{
			object log = typeof(MyPageTransControl).GetField("MyTransLog", Any).GetValue(MyPageTransControl.Instance);
			object last = log.GetType().GetProperty("Last").GetValue(log);
			object entry = last.GetType().GetProperty("Value").GetValue(last);
			return entry.GetType().GetField("MyTransObject", Any).GetValue(entry);
		}

		[Fact]
		public void BannerLinksMapToTransCodesAndTheirIds()
		{
			MyPageRun.ToMyPage();
			MainMenu main = MainMenu.GetInstance();
			Func<string, string> go = link => { Assert.True(main.ChangeMenu(link)); return LastCode(); };

			Assert.Equal("EventQuestMenu", go("Move1"));                 // whole-code cases
			Assert.Equal(true, LastArgument());
			Assert.Equal("MusouQuestMenu", go("Move20"));                // before the "Move2" prefix
			Assert.Equal("RareLotoMenuID", go("Move25"));                // "Move2" + gacha id
			Assert.Equal(5, LastArgument());
			Assert.Equal("EventLotoMenuID", go("Move8"));                // no id: -1
			Assert.Equal(-1, LastArgument());
			dataContainer.LoadXmlCount = 0;
			Assert.Equal("StoryQuestMenuID", go("Move1712"));            // "Move17" + event id, standing pictures held back
			Assert.Equal(12, LastArgument());
			Assert.Equal(1, dataContainer.LoadXmlCount);
			Assert.Equal("RaidMainMenu", go("RaidMain"));                // named links
			Assert.Equal(false, LastArgument());
			Assert.Equal("LotoMenuID", go("GachaID7"));
			Assert.Equal(7, ((MyPageTransControl.LOTO_INFO)LastArgument()).MyID);
			Assert.Equal("StepUpLotoMenuID", go("StepUpGachaTopx"));     // an id that is no number: -1
			Assert.Equal(-1, LastArgument());
			Assert.Equal("FriendMenu", go("FriendMenu"));                // anything else is a trans code itself

			// A link that is no trans code moves nowhere.
			TextWriter console = Console.Out;
			var log = new StringWriter();
			Console.SetOut(log);
			try { Assert.Equal("FriendMenu", go("Nowhere")); }
			finally { Console.SetOut(console); }
			Assert.Contains("TRAND CODE ERROR!", log.ToString());
		}

		[Fact]
		public void ClanMembersAreRankedByContributionWithTiesSharingARank()
		{
			ClanMemberContainer Member(long id, int points) => new ClanMemberContainer { user_id = id, cont_point = points };
			var members = new[] { Member(3, 40), Member(9, 50), Member(2, 50), Member(5, 10), Member(4, 10) };

			dataContainer.SetClanMemberList(members);

			Assert.Equal(new long[] { 2, 9, 3, 4, 5 }, Array.ConvertAll(dataContainer.ClanMemberList, m => m.user_id));
			Assert.Equal(new[] { 1, 1, 3, 4, 4 }, Array.ConvertAll(dataContainer.ClanMemberList, m => m.cont_order));
		}

		[Fact]
		public void GvgTimeIsTheRoundsWindowAfterTheFetchTimeOfDayWithAnExclusiveEnd()
		{
			const long Hour = 3600000;
			dataContainer.SetGvgInfo(new GvgInfoContainer
			{
				gvg_time_start = new long[] { -Hour, Hour, -Hour },
				gvg_time_end = new long[] { Hour, 2 * Hour },
			});

			Assert.True(dataContainer.IsGVGTime(0));    // started an hour before the fetch, ends an hour after
			Assert.False(dataContainer.IsGVGTime(1));   // starts an hour after the fetch
			Assert.False(dataContainer.IsGVGTime(2));   // no end time for round 2
			Assert.False(dataContainer.IsGVGTime(3));   // no such round

			// The end is exclusive: a round that ends at the fetch time is over.
			dataContainer.SetGvgInfo(new GvgInfoContainer { gvg_time_start = new long[] { -Hour }, gvg_time_end = new long[] { 0 } });
			Assert.False(dataContainer.IsGVGTime(0));
			dataContainer.SetGvgInfo(new GvgInfoContainer { gvg_time_end = new long[] { Hour } });
			Assert.False(dataContainer.IsGVGTime(0));
		}

		[Fact]
		public void GachaDuplicatesLoseOneAwakeAndFiveLevelsForEachLaterCopy()
		{
			UserDetailCardContainer Result(int card, int state)
			{
				UserDetailCardContainer c = Card(card, 3, card);
				c.g_state = state; c.awake = 3; c.max_level = 60;
				return c;
			}
			dataContainer.GachaResultList = new[] { Result(1, 1), Result(2, 1), Result(1, 1), Result(1, 0), Result(1, 1) };

			dataContainer.AdjustGachaAwake();

			// The last copy of card 1 keeps its values; the copy before it lost one step, the first one two.
			// A result in another state (0) neither changes nor counts.
			Assert.Equal(new[] { 1, 3, 2, 3, 3 }, Array.ConvertAll(dataContainer.GachaResultList, c => c.awake));
			Assert.Equal(new[] { 50, 60, 55, 60, 60 }, Array.ConvertAll(dataContainer.GachaResultList, c => c.max_level));
			Assert.Equal(new[] { 1, 2, 1, 1, 1 }, Array.ConvertAll(dataContainer.GachaResultList, c => c.card_id));
		}

		[Fact]
		public void GachaTypesFromTheServerOpenTheirLotoTab()
		{
			MethodInfo convert = typeof(LotoMenu).GetMethod("ConvertGachaType2LotoType", Any);
			LotoMenu.Type Tab(int gachaType) => (LotoMenu.Type)convert.Invoke(null, new object[] { gachaType });

			Assert.Equal(LotoMenu.Type.FRIEND, Tab(2));
			Assert.Equal(LotoMenu.Type.RARE, Tab(3));
			Assert.Equal(LotoMenu.Type.EVENT, Tab(6));
			Assert.Equal(LotoMenu.Type.TICKET, Tab(7));
			Assert.Equal(LotoMenu.Type.TUTORIAL, Tab(10));
			Assert.Equal(LotoMenu.Type.KILLER, Tab(11));
			Assert.Equal(LotoMenu.Type.SCRATCH, Tab((int)LotoMenu.LotoType.Scratch10));
			Assert.Equal(LotoMenu.Type.LIMIT, Tab(LotoMenu.TYPE.ADVANCE10));
			Assert.Equal(LotoMenu.Type.LIMIT, Tab(LotoMenu.TYPE.LIMIT1));
			Assert.Equal(LotoMenu.Type.ARMY, Tab(25));
			Assert.Equal(LotoMenu.Type.STEPUP, Tab((int)LotoMenu.LotoType.StepUp));
			Assert.Equal(LotoMenu.Type.ELEMENT, Tab(28));
			Assert.Equal(LotoMenu.Type.BEGINNER_SU, Tab(33));
			Assert.Equal(LotoMenu.Type.MEDAL, Tab(102));
			Assert.Equal(LotoMenu.Type.RARE, Tab(8));      // unknown types open the rare tab
		}

		[Fact]
		public void MyPageTutorialBitsAreKeptInPlayerPrefs()
		{
			GameRun.Fresh();
			MyPageTutorialData.Delete();

			// No saved key: every guide but Mission is marked done, and saved.
			MyPageTutorialData.Load();
			Assert.Equal(0x3F, PlayerPrefs.GetInt("MyPageTutorial"));
			Assert.True(MyPageTutorialData.Get(MyPageTutorialData.TutorialType.Quest));
			Assert.False(MyPageTutorialData.Get(MyPageTutorialData.TutorialType.Mission));

			// Clearing one guide clears its bit alone (ChatTop is bit 3).
			MyPageTutorialData.Set(MyPageTutorialData.TutorialType.ChatTop, false);
			Assert.Equal(0x37, PlayerPrefs.GetInt("MyPageTutorial"));
			Assert.False(MyPageTutorialData.Get(MyPageTutorialData.TutorialType.ChatTop));

			// Back at the title every bit is cleared in the save; the next Load reads it. The party guide is always done.
			MyPageTutorialData.InitMenuTutorial();
			Assert.True(MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaAction));
			MyPageTutorialData.Load();
			Assert.False(MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaAction));
			Assert.True(MyPageTutorialData.Get(MyPageTutorialData.TutorialType.PartyTop));
		}

		// A menu manager ended with a menu still queued takes that menu again.
		[Fact]
		public void AMenuManagerEndedWithAMenuQueuedOpensItAgain()
		{
			GameRun.Fresh();
			EngineHost.Run(1);
			HomeMenuManager manager = HomeMenuManager.GetInstance();
			HomeMenuPresent present = HomeMenuPresent.GetInstance();
			manager.SetOpenMenu(present, true);
			manager.End();
			Assert.False(manager.isMenu(present));

			manager.SetOpenMenu(present, true);
			Assert.True(manager.isMenu(present));
		}

		// An army banner's link ("Move21" + gacha id) opens the army tab at that gacha, not the rare tab that "Move2" + id opens.
		[Fact]
		public void AnArmyBannerLinkOpensTheArmyTab()
		{
			MyPageRun.ToMyPage();
			Assert.True(MainMenu.GetInstance().ChangeMenu("Move2111"));
			Assert.Equal("ArmyLotoMenuID", LastCode());
			Assert.Equal(11, LastArgument());
			Assert.True(MyPageRun.Until(() => MyPageRun.Settled() && LotoMenuArmy.hasInstance != null && LotoMenuArmy.hasInstance.gameObject.activeInHierarchy, 600), "no army tab: " + MyPageRun.State());
		}
	}
}
