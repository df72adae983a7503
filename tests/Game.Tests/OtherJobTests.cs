using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson.CalreTo;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The other jobs: raid, musou, settings and notifications, web pages, XUI layouts and the debug scenes,
	// each run from the start against the game-server stand-in.
	public class OtherJobTests
	{
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		static T Field<T>(object target, string name)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
				if (f != null) return (T)f.GetValue(target);
			}
			throw new MissingFieldException(target.GetType().Name, name);
		}

		static object Call(object target, string name, params object[] args)
		{
			return target.GetType().GetMethod(name, Any).Invoke(target, args);
		}

		// Steps frames, giving the server's threads a moment while a request is out.
		static bool Until(Func<bool> condition, int maxFrames = 1500)
		{
			return GameRun.StepUntil(condition, maxFrames);
		}

		static bool Settled()
		{
			MainMenu main = MainMenu.GetInstance();
			return main != null && main.isBackAction && dataContainer.Cm.isConnectComplete();
		}

		// A menu opened as its footer/menu button opens it, stepped until MainMenu has switched and the server answered.
		static void Open(string code, object arg = null)
		{
			MyPageTransControl.Instance.Trans(code, arg);
			EngineHost.Step();
			Assert.True(Until(Settled), code + " never settled");
		}

		static PopupMessage TopPopup()
		{
			return Global.objectNGUIRoot.GetComponentsInChildren<PopupMessage>().LastOrDefault();
		}

		static string Text(PopupMessage popup)
		{
			return Field<UILabel>(popup, "m_LabelText").text;
		}

		static void Press(PopupMessage popup, PopupButton.Type type)
		{
			UICamera.Click(popup.GetComponentsInChildren<PopupButton>().Single(b => b.type == type).gameObject);
			EngineHost.Step();
		}

		[Fact]
		public void RaidPrologueListsTheServersPrologueQuests()
		{
			GameRun.ToMyPageHome("3101");
			Open("RaidPrologueMenu");
			RaidPrologue menu = RaidPrologue.hasInstance;
			Assert.True(Until(() => menu.IsBeginEnd(), 200));
			// The server's raid and its prologue quests landed where the screen reads them, one node a quest.
			Assert.Equal(GameServer.Server.RaidId, dataContainer.CommonRaidInfo.raid_id);
			Assert.Equal(GameServer.Server.EventRaidPrologue, dataContainer.RaidQuestList[0].eventdata.category);
			Assert.Same(dataContainer.RaidQuestList[0], dataContainer.CurrentEventQuest);
			var nodes = Field<List<RaidPrologueNode>>(menu, "MyRaidPrologueNodeList");
			Assert.True(dataContainer.RaidQuestList[0].quest.Length > 0);
			Assert.Equal(dataContainer.RaidQuestList[0].quest.Length, nodes.Count);
			// Not cleared yet: no way to the raid bosses.
			Assert.False(Field<GameObject>(menu, "MyRaidTransObject").activeSelf);
		}

		[Fact]
		public void RaidTopShowsTheRaidAndBuysJewelTp()
		{
			GameRun.ToMyPageHome("3102");
			Open("RaidMainMenu");
			RaidVersus menu = RaidVersus.hasInstance;
			Assert.True(Until(() => menu.IsBeginEnd(), 200));
			Assert.Equal(GameServer.Server.RaidId, dataContainer.CommonRaidInfo.raid_id);
			Assert.Equal(0.0, dataContainer.CommonRaidInfo.tp.juel_tp);
			long juel = dataContainer.UserBase.juel;

			// The TP button offers one jewel for 10 jewel TP; yes sends RestTp, and the answer lands in the raid info and the jewels.
			RaidTPManager tp = Field<RaidTPManager>(menu, "MyRaidTPManager");
			Start.Program.Tap("TPButton");
			GameRun.StepUntil(() => false, 3);
			PopupMessage ask = TopPopup();
			Assert.StartsWith("[ff0000]ジュエル1個を消費して", Text(ask));
			Press(ask, PopupButton.typeYes);
			Assert.True(Until(() => dataContainer.CommonRaidInfo.tp.juel_tp == 10.0 && dataContainer.Cm.isConnectComplete(), 300));
			Assert.Equal(juel - 1, dataContainer.UserBase.juel);
			Assert.Equal("tx_e_tp_on_rainbow", Field<UISprite[]>(tp, "MyTPSprite")[0].spriteName);

			// With 10 jewel TP left the button offers nothing more.
			int popups = PopupBase.PopupBaseTotal();
			Start.Program.Tap("TPButton");
			GameRun.StepUntil(() => false, 3);
			Assert.Equal(popups, PopupBase.PopupBaseTotal());
		}

		// The raid's prologue, then its top, each refused once by the server: the retry popup shows, and its yes asks again
		// and the screen loads.
		[Fact]
		public void ARefusedRaidPrologueAndRaidTopOfferARetryThatLoadsThem()
		{
			void RefusedOnceThenRetried(string api, string menu, Func<bool> loaded)
			{
				GameServer.Server.ForcedRescode[api] = 1;
				MyPageTransControl.Instance.Trans(menu);
				Assert.True(Until(() => TopPopup() != null, 300));
				Assert.Equal("[ff0000]通信に失敗しました。\nリトライしますか？", Text(TopPopup()));
				GameServer.Server.ForcedRescode.Clear();
				Press(TopPopup(), PopupButton.typeYes);
				Assert.True(Until(loaded, 300));
			}

			GameRun.ToMyPageHome("3116");
			try
			{
				RefusedOnceThenRetried("GetRaidPrologue", "RaidPrologueMenu", () => RaidPrologue.hasInstance.IsBeginEnd());
				Assert.Equal(GameServer.Server.RaidId, dataContainer.CommonRaidInfo.raid_id);
				RefusedOnceThenRetried("GetRaidTop", "RaidMainMenu", () => RaidVersus.hasInstance != null && RaidVersus.hasInstance.IsBeginEnd());
			}
			finally { GameServer.Server.ForcedRescode.Clear(); }
		}

		// The player's raid boss fought from its button: a fight that runs out of time lowers the boss's HP on the server by the
		// damage sent and shows the failure; a later fight ends it, and its success popup's OK sends UpdateRaidResult.
		[Fact]
		public void ARaidBossIsFoughtFromItsButtonLostThenBeaten()
		{
			GameRun.ToMyPageHome("3108");
			bool edited = false;	// the raid's prologue cleared, as its quest's clear leaves it
			dataContainer.Cm.setTask(dataContainer.Con.EditDebugData(14, "8001", "0", "0", r => { dataContainer.Cm.finish(); edited = true; }));
			MyPageConnectAPI.UserCardList.Request(null);	// the cards the party is made of, as home's start-up fetches them
			Assert.True(Until(() => edited && dataContainer.UserCardList != null && dataContainer.Cm.isConnectComplete()));
			Open("RaidMainMenu");
			Assert.True(Until(() => RaidVersus.hasInstance.IsBeginEnd(), 200));

			Start.Program.Tap("RaidBossButton");
			var bm = Fight("Raid_btnStartNormal");
			Assert.Equal(180, dataContainer.QuestInfo.timelimit);	// the quest time GetRaidTop reports
			Assert.True(Battle(bm, bm.IsRaidConnectOrder));	// time up: ClearRaidQuest with the damage dealt
			int damage = bm.GetRaidDamage();
			Assert.InRange(damage, 1, 3999);
			RaidQuestFailed failed = null;
			EndBattle(() => RaidVersus.hasInstance != null && RaidVersus.hasInstance.IsBeginEnd() && (failed = UnityEngine.Object.FindObjectsOfType(typeof(RaidQuestFailed)).OfType<RaidQuestFailed>().FirstOrDefault()) != null);
			Assert.Equal((4000 - damage) + "/4000", Field<UILabel>(failed, "MyBossHPLabel").text);	// the boss as the server keeps it
			EngineHost.Post(() => Input.PressKey(KeyCode.Escape));

			Start.Program.Tap("RaidBossButton");
			bm = Fight("Raid_btnStartNormal");
			// the boss at its full HP and the damage dealt so far, which the client takes off it when the boss shows
			Assert.Equal(4000, dataContainer.QuestBossList[0].base_hp);
			Assert.Equal(damage, dataContainer.RaidDamage);
			Assert.True(Battle(bm, () => bm.GetQuestResultType() == eRESULT_TYPE.eSUCCESS));
			EndBattle(() => RaidVersus.hasInstance != null && RaidVersus.hasInstance.IsBeginEnd());
			Start.Program.Tap("RaidBossButton");
			RaidQuestSuccess success = null;
			Assert.True(Until(() => (success = UnityEngine.Object.FindObjectsOfType(typeof(RaidQuestSuccess)).OfType<RaidQuestSuccess>().FirstOrDefault()) != null, 60));
			EngineHost.Post(() => Input.PressKey(KeyCode.Escape));
			// UpdateRaidResult: the boss seen dead is no longer listed (the next one appears)
			Assert.True(Until(() => success == null && dataContainer.Cm.isConnectComplete() && Field<List<RaidBossContainer>>(RaidVersus.hasInstance, "MyRaidBossContainerList").All(b => b.hp > 0), 300));
		}

		// A lost fight against the player's own boss: its result window asks for help, and a tap on all players, then on yes,
		// sends the request (the player's friends may now fight the boss) and closes the window.
		[Fact]
		public void ALostRaidFightsWindowSendsAHelpRequestFromItsButtons()
		{
			GameServer.World server = null;
			GameServer.User player = null;
			TestServer.Own(world =>
			{
				server = world;
				player = world.Register("プレイヤー", "3110");
				player.ClearedQuests.Add(8001);	// the raid's prologue cleared
			}, () =>
			{
				ToRaidPage("3110");
				Start.Program.Tap("RaidBossButton");
				RaidQuestFailed failed = LoseFight("Raid_btnStartNormal");

				Start.Program.Tap("HelpAllButton");
				GameRun.StepUntil(() => false, 3);
				Start.Program.Tap("Button_Yes");
				Assert.True(Until(() => failed == null && dataContainer.Cm.isConnectComplete(), 300));
				Assert.Equal(player.Friends.OrderBy(id => id), server.RaidBosses.Single().Helpers.OrderBy(id => id));
			});
		}

		// A fight lost against a boss another player asked help for: its node opens the fight, and the window shows OK alone,
		// which closes it.
		[Fact]
		public void ALostFightAgainstAnotherPlayersBossShowsAnOkThatClosesIt()
		{
			GameServer.User owner = null;
			TestServer.Own(world =>
			{
				GameServer.User player = world.Register("プレイヤー", "3113");
				player.ClearedQuests.Add(8001);	// the raid's prologue cleared
				owner = world.Register("アルト", "3114");
				var boss = new GameServer.RaidBoss { Seq = 7, Owner = owner.Id, Level = 1, MaxHp = 4000, Hp = 4000, Limit = GameServer.World.Now() + 3600 };
				boss.Helpers.Add(player.Id);
				world.RaidBosses.Add(boss);
			}, () =>
			{
				ToRaidPage("3113");
				Start.Program.Tap("OtherRaidBoss" + owner.Id + "_7");
				RaidQuestFailed failed = LoseFight("Raid_btnStartSupport");	// a boss he is new to: the support start alone

				Assert.Null(GameObject.Find("Button_Yes"));
				Start.Program.Tap("Button_OK");
				Assert.True(Until(() => failed == null, 300));
			});
		}

		// A fight that spends the player's last TP: back on the raid page the client keeps the server's 0 TP (it does not count
		// TP up on its own), and the boss's button offers the jewel TP instead of the supporters.
		[Fact]
		public void AfterTheLastTpIsSpentTheBossButtonOffersJewelTp()
		{
			GameServer.User player = null;
			TestServer.Own(world =>
			{
				player = world.Register("プレイヤー", "3115");
				player.ClearedQuests.Add(8001);	// the raid's prologue cleared
				player.Tp = 1;	// one fight's TP left, its recovery just begun
				player.TpTime = GameServer.World.NowMs();
			}, () =>
			{
				ToRaidPage("3115");
				Start.Program.Tap("RaidBossButton");
				RaidQuestFailed failed = LoseFight("Raid_btnStartNormal");
				EngineHost.Post(() => Input.PressKey(KeyCode.Escape));
				Assert.True(Until(() => failed == null && dataContainer.Cm.isConnectComplete(), 300));

				GameRun.StepUntil(() => false, 30);
				Assert.Equal(0.0, player.Tp);
				Assert.Equal(0.0, dataContainer.CommonRaidInfo.tp.tp);
				Start.Program.Tap("RaidBossButton");
				GameRun.StepUntil(() => false, 3);
				Assert.StartsWith("[ff0000]ジュエル1個を消費して", Text(TopPopup()));
			});
		}

		// Two musou battles from a boss's node: each one's result counts the kills of that battle as ClearMusouQuest sent them
		// (the server's answer replaces the battle's own count), not the player's running total.
		[Fact]
		public void EachMusouBattlesResultCountsItsOwnKills()
		{
			GameRun.ToMyPageHome("3109");
			MyPageConnectAPI.UserCardList.Request(null);	// the cards the party is made of, as home's start-up fetches them
			Assert.True(Until(() => dataContainer.UserCardList != null && dataContainer.Cm.isConnectComplete()));
			for (int battle = 0; battle < 2; battle++)
			{
				if (battle == 1) Open("HomeTopMenu");	// the musou top the battle returns to draws no boss nodes again (its atlas is not loaded again)
				Open("MusouQuestMenu");
				Assert.True(Until(() => Field<List<MusouNode>>(QuestMenuMusouMission.hasInstance, "m_MusouNode").Count == 3));
				UICamera.Click(Field<List<MusouNode>>(QuestMenuMusouMission.hasInstance, "m_MusouNode")[1].gameObject);
				var bm = Fight("Challenge_btnStartNormal");
				Assert.True(Battle(bm, bm.IsMatchlessConnectOrder));
				int kills = bm.GetMatKill();
				Assert.True(kills > 0);
				Assert.True(Until(() => Field<bool>(bm, "mClearConnectFlag"), 300));
				Assert.Equal(kills, bm.GetMatKill());
				EndBattle(Settled);
			}
		}

		// A player whose party is fetched, on the raid page.
		static void ToRaidPage(string account)
		{
			GameRun.ToMyPageHome(account);
			MyPageConnectAPI.UserCardList.Request(null);	// the cards the party is made of, as home's start-up fetches them
			Assert.True(Until(() => dataContainer.UserCardList != null && dataContainer.Cm.isConnectComplete()));
			Open("RaidMainMenu");
			Assert.True(Until(() => RaidVersus.hasInstance.IsBeginEnd(), 200));
		}

		// A raid fight from the supporters that runs out of time, back on the raid page: its failed window.
		static RaidQuestFailed LoseFight(string start)
		{
			var bm = Fight(start);
			Assert.True(Battle(bm, bm.IsRaidConnectOrder));
			RaidQuestFailed failed = null;
			EndBattle(() => RaidVersus.hasInstance != null && RaidVersus.hasInstance.IsBeginEnd() && (failed = UnityEngine.Object.FindObjectsOfType(typeof(RaidQuestFailed)).OfType<RaidQuestFailed>().FirstOrDefault()) != null);
			return failed;
		}

		// From the supporters: the first, then the confirmation's start button; the battle begun, the first card summoned.
		static Battle.BattleManager_Script Fight(string start)
		{
			Assert.True(Until(() => Settled() && MyPageTransControl.Instance.LastTransCode == "QuestFriendMenu"));
			Start.Program.Tap("m_Collider");
			Assert.True(Until(() => Settled() && MyPageTransControl.Instance.LastTransCode == "QuestConfirmationMenu"));
			Start.Program.Tap(start);
			Assert.True(Until(() => Application.loadedLevelName == "Battle", 2000));
			var bm = GameObject.Find("BattleManager").GetComponent<Battle.BattleManager_Script>();
			Assert.True(Until(() => bm.IsGameStartInitEnd()));
			Input.Tap(new Vector2(320f, 568f));
			Assert.True(Until(() => bm.GetGameStartFlag(), 10));
			UICamera.Press(bm.mPlayerCard[0].gameObject);
			EngineHost.Step();
			UICamera.Release(bm.mPlayerCard[0].gameObject);
			EngineHost.Step();
			return bm;
		}

		// Battle frames with the party on the field (each card whose unit is not there tapped), until the condition holds.
		static bool Battle(Battle.BattleManager_Script bm, Func<bool> condition)
		{
			for (int f = 0; f < 8000 && !condition(); f++)
			{
				if (f % 100 == 0) foreach (PlayerCard card in bm.mPlayerCard) if (!bm.IsSummonUnit(card.mCardID)) { UICamera.Press(card.gameObject); EngineHost.Step(); UICamera.Release(card.gameObject); }
				EngineHost.Step();
			}
			return condition();
		}

		// Taps on the battle's end and result until it is back on My page, then until the condition holds there.
		static void EndBattle(Func<bool> then)
		{
			for (int i = 0; i < 600 && Application.loadedLevelName == "Battle"; i++) { Input.Tap(new Vector2(320f, 568f)); GameRun.StepUntil(() => Application.loadedLevelName != "Battle", 5); }
			Assert.True(Until(() => Application.loadedLevelName == "MyPage" && then(), 3000));
		}

		[Fact]
		public void MusouTopListsTheBossesAndRefusesARestoreAtFullBp()
		{
			GameRun.ToMyPageHome("3103");
			Open("MusouQuestMenu");
			QuestMenuMusouMission menu = QuestMenuMusouMission.hasInstance;
			Assert.True(menu.gameObject.activeInHierarchy);
			// The server's musou info and its three bosses, one node each with the boss's stage.
			Assert.Equal(GameServer.Server.MusouId, dataContainer.MusouInfo.musou_id);
			Assert.Equal(dataContainer.MusouInfo.max_bp, dataContainer.MusouInfo.bp);
			var nodes = Field<List<MusouNode>>(menu, "m_MusouNode");
			Assert.Equal(3, nodes.Count);
			Assert.Equal("ステージ1", nodes[0].GetComponentsInChildren<UILabel>().Single(l => l.name == "StageName").text);

			// BP full: the restore is refused on the spot, and no request goes out.
			Start.Program.Tap("MusouBPButton(Clone)");
			GameRun.StepUntil(() => false, 3);
			Assert.Equal("[ff0000]BPが全快のため回復できません。", Text(TopPopup()));
			Assert.True(dataContainer.Cm.isConnectComplete());
			Press(TopPopup(), PopupButton.typeOk);

			// A boss's node, tapped with BP left, takes the boss to the supporter choice of the quest start.
			UICamera.Click(nodes[1].gameObject);
			Assert.True(Until(Settled));
			Assert.Equal(dataContainer.QuestType.Musou, dataContainer.QuestTypeID);
			Assert.Equal(2, dataContainer.MusouQuest.musou_type);
			Assert.Equal("QuestFriendMenu", MyPageTransControl.Instance.LastTransCode);
		}

		[Fact]
		public void SettingsTurnANotificationOffOnTheServerAndKeepTheFlagsAndADraggedVolumeOnTheDevice()
		{
			GameRun.ToMyPageHome("3104");
			// The login scheduled the three-day reminder through the notification plug-in and kept its id.
			Assert.True(PlayerPrefs.GetInt("After3D_Noti") > 0);
			Open("SettingMenu");
			OtherMenuSetting menu = OtherMenuSetting.hasInstance;
			Assert.True(menu.gameObject.activeInHierarchy);
			List<OnClickCallAction> notify = Field<List<OnClickCallAction>>(menu, "m_NotifyClick");
			List<UISprite> sprites = Field<List<UISprite>>(menu, "m_NotifyButton");

			// A new device has no switches saved: the LP-recovery switch asks the server to turn it on, and every switch
			// then takes the server's setting (on, but the midnight one), on the device and on the buttons.
			Assert.False(MyPageData.m_NotifyLPRest);
			UICamera.Click(notify[2].gameObject);
			Assert.True(Until(() => MyPageData.m_NotifyLPRest && dataContainer.Cm.isConnectComplete(), 300));
			Assert.True(MyPageData.m_NotifyNews);
			Assert.False(MyPageData.m_NotifyMidnight);
			Assert.Equal(1, PlayerPrefs.GetInt("NotifyNews"));
			Assert.Equal("tx_c_btn_on1", sprites[5].spriteName);

			// Tapped again it is turned off on the server, and so on the device.
			UICamera.Click(notify[2].gameObject);
			Assert.True(Until(() => !MyPageData.m_NotifyLPRest && dataContainer.Cm.isConnectComplete(), 300));
			Assert.Equal(0, PlayerPrefs.GetInt("NotifyLPRest"));
			Assert.Equal("tx_c_btn_off1", sprites[5].spriteName);
			Assert.True(MyPageData.m_NotifyNews);

			// The battle speed stays on the device alone.
			bool speed = MyPageData.m_BattleSpeed;
			UICamera.Click(Field<List<OnClickCallAction>>(menu, "m_BattleClick")[1].gameObject);
			Assert.Equal(!speed, MyPageData.m_BattleSpeed);
			Assert.Equal(speed ? 0 : 1, PlayerPrefs.GetInt("BattleSpeed"));

			// The voice slider dragged three quarters along its bar (the UI's units are screen pixels, from its middle): the release
			// plays a voice at that volume, and leaving the screen keeps it on the device, for the next start.
			UISlider voice = Field<List<UISlider>>(menu, "m_Sliders")[2];
			Assert.True(UICamera.Press(voice.gameObject));
			UICamera.Drag(voice.gameObject, UICamera.ScreenPosition(voice.gameObject) + new Vector2(voice.foregroundWidget.width / 4f, 0));
			UICamera.Release(voice.gameObject);
			Assert.Equal(0.75f, voice.value, 3);
			Assert.NotEqual(-1, Field<int>(menu, "m_PlayVoice"));
			MyPageTransControl.Instance.Back();
			Assert.True(Until(Settled));
			string device = EngineHost.PersistentDataPath;
			GameRun.Fresh();
			EngineHost.PersistentDataPath = device;
			GameRun.ToTitleAndTap();
			Assert.True(Until(() => TopMenu.hasInstance != null && dataContainer.UserBase != null && Settled(), 3000));
			Open("SettingMenu");
			Assert.Equal(0.75f, Field<List<UISlider>>(OtherMenuSetting.hasInstance, "m_Sliders")[2].value, 3);
		}

		// The page the web view popup loaded, and the popup.
		static string LoadedPage(out WebViewPopup popup)
		{
			popup = GameObject.Find("WebViewPopup(Clone)").GetComponent<WebViewPopup>();
			return Field<string>(GameObject.Find("WebViewByGree_Common").GetComponent<WebViewObject>(), "url");
		}

		[Fact]
		public void SerialCodeHelpAndRulesOpenTheirWebPagesWithThePlayersMaskedId()
		{
			GameRun.ToMyPageHome("3105");
			// My page kept the player's shown id; each page gets it RC4-masked, and the client version.
			string dispId = dataContainer.UserBase.disp_id.ToString();
			Assert.Equal(dispId, PlayerPrefs.GetString("dispID"));
			byte[] masked = System.Text.Encoding.UTF8.GetBytes(dispId);
			RC4Util.Cipher(ref masked, "CIPHER_KEY_PLACEHOLDER");
			string query = "?msk=" + Convert.ToBase64String(masked) + "&nkj=" + dataContainer.ClientVer;

			Open("OtherTopMenu");
			Open("SerialCodeMenu");
			Assert.Equal(dataContainer.InfoURL + "webview_html/code.php" + query, LoadedPage(out WebViewPopup popup));
			// Closing the page leaves the serial code screen as well.
			Start.Program.Tap("Button_Close");
			Assert.True(Until(() => Settled() && OtherMenuTop.hasInstance.gameObject.activeInHierarchy));
			Assert.Null(GameObject.Find("WebViewByGree_Common"));

			Open("HowToPlayMenu");
			Assert.Equal(dataContainer.InfoURL + "webview_html/help_top.html" + query, LoadedPage(out popup));
			Start.Program.Tap("Button_Close");
			Assert.True(Until(() => Settled() && OtherMenuTop.hasInstance.gameObject.activeInHierarchy));

			// The rules screen lists the documents; a tap opens one, and the back key closes it before leaving.
			Open("RuleMenu");
			OtherMenuRule rules = OtherMenuRule.hasInstance;
			UICamera.Click(rules.transform.Find("ScrollView/TermsOfUse").gameObject);
			EngineHost.Step();
			Assert.Equal(dataContainer.InfoURL + "webview_html/rules.html" + query, LoadedPage(out popup));
			Assert.True(rules.Prev());
			EngineHost.Step();
			Assert.Null(GameObject.Find("WebViewPopup(Clone)"));
			Assert.True(rules.gameObject.activeInHierarchy);
		}

		static Dictionary<string, XUI> Layouts()
		{
			return Field<Dictionary<string, XUI>>(XUIManager.getInstance(), "mXUIList");
		}

		[Fact]
		public void HomeLoadsItsBannerLayoutsFromTheServerIntoXui()
		{
			GameRun.ToMyPageHome("3106");
			// TopMenu asks for the two banner pages; GetLayoutXml's answers are handed to XUIManager, which builds them.
			Assert.True(Until(() => Layouts().ContainsKey("XUI/mypage_sbanner/MypageSbanner.xml") && Layouts().ContainsKey("XUI/mypage_lbanner/MypageLbanner.xml"), 300));
		}

		[Fact]
		public void ApiTestSceneLogsInByItselfAndLoadsItsXuiPage()
		{
			GameRun.Fresh();
			// The scene played first, as GAME_SCENE has the start play it.
			Application.LoadLevel("ApiTestScene");
			EngineHost.Run(1);
			Assert.True(Until(() => Layouts().ContainsKey("XUI/debug/ApiTest.xml"), 600));
			Assert.Equal("7", dataContainer.AccountID);
			Assert.NotNull(dataContainer.ExpTbl);
			Assert.True(PlayerPrefs.GetInt("After3D_Noti") > 0);
		}

		[Fact]
		public void TheStorySelectPlaysTheTypedQuestsStory()
		{
			GameRun.Fresh();
			Application.LoadLevel("DebugStorySelect");
			EngineHost.Run(1);
			// signed in by the API test beside it; map 0, area 0, quest 0 (quest 101) as typed, then played
			Assert.True(Until(() => Layouts().ContainsKey("XUI/debug/ApiTest.xml") && UnityEngine.GUI.Drawn.Contains("button Play"), 600));
			Assert.True(UnityEngine.GUI.Press("Play", 1));
			Assert.True(Until(() =>
			{
				GameObject story = GameObject.Find("StoryManager");
				return story != null && story.GetComponent<StoryManager>().mStoryTextTop.text == "この先に魔物の気配がある。";
			}, 900));
		}

		[Fact]
		public void TheDebugEditorsButtonsEditTheAccountAndItReadsTheServersDebugListsAgain()
		{
			// A server of its own, whose account 7 (the one its scene's API test signs in) the test reads.
			GameServer.World world = null;
			TestServer.Own(w => world = w, () =>
			{
				GameRun.Fresh();
				dataContainer.DebugClanEquipList = null;	// a new start has read no guild equipment yet
				Application.LoadLevel("DebugEditData");
				EngineHost.Run(1);
				// signed in (the API test's page loaded), the editor's menu drawn
				Assert.True(Until(() => Layouts().ContainsKey("XUI/debug/ApiTest.xml") && UnityEngine.GUI.Drawn.Contains("button 最終ログインを一日前に"), 600));
				// no debug lists read yet (the scene's own read goes out before the sign-in): the guild equipment panel says
				// 未所属, and its back button returns to the menu
				Assert.True(UnityEngine.GUI.Press("兵団施設値", 1));
				Assert.True(Until(() => UnityEngine.GUI.Drawn.Contains("label 未所属")));
				Assert.True(UnityEngine.GUI.Press("戻る", 1));
				Assert.True(Until(() => UnityEngine.GUI.Drawn.Contains("button 最終ログインを一日前に")));

				GameServer.User account = world.FindAccount("7");
				long lastDay = account.LastLoginDay;
				dataContainer.DebugCardList = null;
				Assert.True(UnityEngine.GUI.Press("最終ログインを一日前に", 1));
				Assert.True(Until(() => dataContainer.DebugCardList != null, 300));
				Assert.Equal(lastDay - 1, account.LastLoginDay);
				Assert.NotEmpty(dataContainer.DebugUserCardList);

				// the money panel: its text area takes the sum typed, and its apply button sends it
				Assert.True(UnityEngine.GUI.Press("お金", 1));
				Assert.True(Until(() => UnityEngine.GUI.Drawn.Contains("button 適用")));
				UnityEngine.GUI.Type(1, "12345");
				EngineHost.Step();
				Assert.True(UnityEngine.GUI.Press("適用", 1));
				Assert.True(Until(() => account.Money == 12345 && UnityEngine.GUI.Drawn.Contains("button プレゼント99個"), 300));
				Assert.Equal(12345, dataContainer.UserBase.money);
			});
		}
	}
}
