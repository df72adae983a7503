using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CalreTo.SummonRoad;
using Start;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The new player's tutorial, the title's data take-over, the maintenance screen and the downloads, from the start as a
	// user runs them: the start's scene table, the real connecter, the game-server stand-in answering.
	public class TutorialJobTests
	{
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		[Fact]
		public void NewPlayerAgreesDownloadsWatchesPrologueAndStoryPlaysTheTutorialBattleAndReachesNameEntry()
		{
			GameRun.Fresh();
			GameRun.ToTitleAndTap();
			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "Tutorial_Agreement" && GameObject.Find("ConsentYes") != null));
			Assert.Null(GameObject.Find("ConfirmationYes"));			// the confirmation shows only after "agree"
			UICamera.Click(GameObject.Find("ConsentYes"));
			UICamera.Click(GameObject.Find("ConfirmationYes"));

			FirstDownloadRoot download = null;
			Assert.True(GameRun.StepUntil(() => (download = Find<FirstDownloadRoot>("FirstDownloadRoot")) != null));
			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "Prologue"));
			Array urls = (Array)Field(download, "MyUrlContainers");	// what GetFirstDownloadUrlList answered, every file loaded
			Assert.NotEmpty(urls.Cast<object>());
			Assert.Equal(urls.Length, (int)Field(download, "MyLoadingCount"));

			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "Story"));
			Assert.Equal(Global.TUTORIAL_STATE.STORY1, Global.Get_TutorialPhase());
			List<string> pages = TapThroughTheStory("BattleLoad");
			Assert.Equal(3, pages.Count);									// each page waits for its tap, the last one too
			Assert.StartsWith("ミンティー:遠い昔", pages[0]);				// the script GetNovel sent for the first tutorial story, its speaker
			Assert.Equal(":戦士を呼び、魔物から村を守ってください。", pages[2]);
			Assert.Equal(Global.TUTORIAL_STATE.BATTLE, Global.Get_TutorialPhase());

			// The tutorial battle, played as its lesson asks, every touch typed: the four card buttons, two drags, the level-up
			// and re-summon buttons, the skill and its "yes".
			BattleTutorialMix mix = null;
			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "Battle" && (mix = (BattleTutorialMix)UnityEngine.Object.FindObjectsOfType(typeof(BattleTutorialMix)).FirstOrDefault()) != null && (bool)Field(mix, "mMapInitFlag")));
			Assert.False(mix.mSkipBtn.gameObject.activeInHierarchy);		// the first lesson cannot be skipped (only a category 999 battle offers it)
			var said = new List<string>();
			var pagesSeen = new List<string>();
			bool allSummoned = false;
			int frame = 0;
			var console = Console.Out; var log = new System.IO.StringWriter(); Console.SetOut(log);
			try { Assert.True(GameRun.StepUntil(() =>
			{
				if (Application.loadedLevelName != "Battle") return true;
				object state = Field(mix, "mState");
				string page = state.ToString().Replace("eSTATE_", "");
				if (pagesSeen.LastOrDefault() != page) pagesSeen.Add(page);
				if (page == "PAGE4") allSummoned = Enumerable.Range(0, 5).All(mix.mBattleManager.IsSummonUnit);
				UILabel label = (int)state < mix.mMsgLabel.Length ? mix.mMsgLabel[(int)state] : null;
				if (label != null && label.gameObject.activeInHierarchy && !string.IsNullOrEmpty(label.text) && said.LastOrDefault() != label.text) said.Add(label.text);
				if (++frame % 5 != 0) return false;								// a user reads, then touches
				if (GameObject.Find("SkillMenuSelect") != null) Program.Tap("mBtnYes");
				else if ((bool)Field(mix, "mWaitFlag")) return false;				// the battle plays on until the next page
				else if (page == "PAGE3") Program.Tap(mix.mP3Button.First(b => b.gameObject.activeInHierarchy).name);
				else if (page == "PAGE9") Program.Drag(OnScreen(mix, mix.mBoxTapS), OnScreen(mix, mix.mBoxTapE));
				else if (page == "PAGE13") Program.Drag(OnScreen(mix, mix.mBoxTap13S), OnScreen(mix, mix.mBoxTap13E));
				else if (page == "PAGE_ADD5") Program.Tap("mPAdd5Button");
				else if (page == "PAGE_ADD7") Program.Tap("mPAdd7Button");
				else if (page == "PAGE18") Program.Tap("mP18Button");
				else Program.Tap("BattleManager");								// the next message, or the end
				return false;
			}, 4000)); }
			finally { Console.SetOut(console); }
			Assert.DoesNotContain("at UnitDamage.", log.ToString());			// the level-up effect (page ADD5) is not the data list's damage numbers
			Assert.Contains(said, t => t.Contains("残りの英雄も召喚"));
			Assert.True(allSummoned);										// the four card buttons summoned heroes 1 to 4
			string[] lesson = { "PAGE3", "PAGE4", "PAGE9", "PAGE10", "PAGE_ADD4", "PAGE6", "PAGE11", "PAGE_ADD5", "PAGE13", "PAGE15", "PAGE16", "PAGE_ADD7", "PAGE17", "PAGE18", "PAGE_END" };
			Assert.Equal(lesson, pagesSeen.Where(lesson.Contains).Distinct());
			Assert.Equal(0, mix.mBattleManager.GetEnemyScoreManager().GetScore());	// every enemy and the boss down

			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "Story"));
			Assert.Equal(Global.TUTORIAL_STATE.STORY2, Global.Get_TutorialPhase());
			Assert.NotEmpty(TapThroughTheStory("Tutorial_NameEntry"));
			Assert.True(GameRun.StepUntil(() => GameObject.Find("MyConnectButtonObject_False") != null));
			Assert.Equal(Global.TUTORIAL_STATE.NAME_ENTRY, Global.Get_TutorialPhase());
		}

		[Fact]
		public void FromNameEntryANewPlayerIsRegisteredLoggedInReachesMyPageAndSeesTheFirstDrawBeforeTheQuestWorld()
		{
			GameRun.Fresh();
			dataContainer.TutorialSkip = true;
			try
			{
				NameEntryConfirmationPopup confirm = EnterName("アリス");
				Assert.Equal("アリス", ((UILabel)Field(confirm, "MyNameLabel")).text);	// the typed name, in the label's "{0}"
				Program.Tap("Button_Yes");

				Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "MyPage"));
				Assert.Equal("アリス", Global.Get_TutorialName());
				Assert.Equal(Global.TUTORIAL_STATE.NONE, Global.Get_TutorialPhase());
				Assert.False(string.IsNullOrEmpty(dataContainer.AccountID));		// RegistUser's account, saved, then logged in
				Assert.Equal(dataContainer.AccountID, PlayerPrefs.GetString("pkey"));
				Assert.Equal("アリス", dataContainer.Username);				// the name RegistUser sent
				Assert.NotNull(dataContainer.FirstLoginData);						// Login's answer

				// the tutorial's first draw: its reveal (the jewel pulled down, each card's effect tapped through), then the quest world
				Func<string> shown = () => MyPageTransControl.Instance == null ? null : MyPageTransControl.Instance.LastTransCode;
				int frame = 0;
				Assert.True(GameRun.StepUntil(() =>
				{
					if (++frame % 20 == 0) Program.Drag(new Vector2(320, 900), new Vector2(320, 900 - Screen.height / 2));
					return GachaEffectWindow.IsOpen() || shown() == "QuestWorldMenu";
				}));
				Assert.Equal("LotoAnimMenu", shown());
				Assert.True(GameRun.StepUntil(() =>
				{
					if (GachaEffectWindow.IsOpen() && ++frame % 10 == 0) UICamera.Click(GameObject.Find("GachaEffectWindow/m_Plane"));
					return shown() == "QuestWorldMenu";
				}));
				Assert.True(MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaAction));
			}
			finally { dataContainer.TutorialSkip = false; }
		}

		[Fact]
		public void NameEntryKeepsEnterOffForABlankNameAndRefusesABadOne()
		{
			GameRun.Fresh();
			dataContainer.TutorialSkip = true;
			try
			{
				ToNameEntry();
				Type("　 ");
				Assert.Null(GameObject.Find("Enter"));
				Assert.NotNull(GameObject.Find("MyConnectButtonObject_False"));

				Type("運営さん");
				UICamera.Click(GameObject.Find("Enter"));
				NameEntryConfirmationPopup confirm = null;
				Assert.True(GameRun.StepUntil(() => (confirm = Find<NameEntryConfirmationPopup>("MyNameEntryConfirmationPopupPrefab(Clone)")) != null));
				Program.Tap("Button_Yes");
				PopupMessage refused = null;
				Assert.True(GameRun.StepUntil(() => (refused = Popups<PopupMessage>().LastOrDefault()) != null));
				Assert.EndsWith("不正なワードが含まれております。", ((UILabel)Field(refused, "m_LabelText")).text);
				GameRun.StepUntil(() => false, 30);
				Assert.Equal("Tutorial_NameEntry", Application.loadedLevelName);
				Assert.Equal(Global.TUTORIAL_STATE.NAME_ENTRY, Global.Get_TutorialPhase());
				Assert.False(PlayerPrefs.HasKey("TutorialName"));
			}
			finally { dataContainer.TutorialSkip = false; }
		}

		[Fact]
		public void TakeOverAtTheTitleRefusesAWrongPassThenMovesTheAccountToTheNewDevice()
		{
			// the old device: a take-over id and password issued on My page, as the profile's take-over screens ask the server
			GameRun.ToMyPageHome("7101");
			string changeId = null;
			dataContainer.Cm.setTask(dataContainer.Con.GetUserChangeId(res => { dataContainer.Cm.finish(); changeId = res.ChangeId; }, PopupError.GetHandler(), () => { }, null));
			Assert.True(GameRun.StepUntil(() => changeId != null));
			bool passSet = false;
			dataContainer.Cm.setTask(dataContainer.Con.SetUserChangePass("pass1234", res => { dataContainer.Cm.finish(); passSet = res.Rescode == 0; }, PopupError.GetHandler()));
			Assert.True(GameRun.StepUntil(() => passSet));

			// the new device
			GameRun.Fresh();
			EngineHost.Run(1);
			Assert.True(GameRun.StepUntil(() => GameRun.TitleState() == "INIT_WAIT"));
			Assert.Equal("完了", TakeOver(changeId, "wrong99"));
			Assert.Contains("間違いがあります", ((UILabel)Field(Popups<PopupMessage>().Last(), "m_LabelText")).text);
			Assert.False(PlayerPrefs.HasKey("pkey"));
			PopupStackable.closeStack(0);

			Assert.True(GameRun.StepUntil(() => GameRun.TitleState() == "INIT_WAIT"));
			TakeOver(changeId, "pass1234");
			Assert.Contains("データ引き継ぎが完了しました", ((UILabel)Field(Popups<PopupMessage>().Last(), "m_LabelText")).text);
			Assert.Equal("7101", dataContainer.AccountID);
			Assert.Equal("7101", PlayerPrefs.GetString("pkey"));
			Assert.Equal(3, PlayerPrefs.GetInt("CrossKing"));			// a first start on this device
		}

		// The title's buttons: the terms of use in the web page popup under its title; the cache cleared once the question
		// is answered yes.
		[Fact]
		public void TheTitleOpensTheTermsOfUseAndClearsTheCache()
		{
			GameRun.Fresh();
			EngineHost.Run(1);
			Assert.True(GameRun.StepUntil(() => GameRun.TitleState() == "INIT_WAIT"));
			UICamera.Click(GameObject.Find("AgreementButton"));
			WebViewPopup page = Popups<WebViewPopup>().Single();
			Assert.Equal("利用規約", ((UILabel)Field(page, "MyTitleLabel")).text);
			Assert.EndsWith("webview_html/rules.html", page.MyInitialState.MyURL);
			UICamera.Click(GameObject.Find("Button_Close"));

			UICamera.Click(GameObject.Find("CacheClearButton"));
			PopupMessage ask = Popups<PopupMessage>().Single();
			UICamera.Click(ask.GetComponentsInChildren<PopupButton>().Single(b => b.type.Equals(PopupButton.typeYes)).gameObject);
			Assert.True(GameRun.StepUntil(() => Popups<PopupMessage>().Any(p => ((UILabel)Field(p, "m_LabelText")).text.EndsWith("キャッシュを削除しました。"))));
		}

		[Fact]
		public void MaintenanceShowsTheServersMessage()
		{
			GameServer.Server.Maintenance = true;
			try
			{
				GameRun.Fresh();
				PlayerPrefs.SetString("pkey", "7102");
				EngineHost.Run(1);
				Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "Maintenance" && GameObject.Find("MyMessageLabel") != null));
				GameRun.StepUntil(() => false, 5);
				Assert.Equal(GameServer.Server.MaintenanceMessage, GameObject.Find("MyMessageLabel").GetComponent<UILabel>().text);
				Assert.Null(dataContainer.UserBase);
				// its buttons: the help page, then the question whether to close the application
				UICamera.Click(GameObject.Find("ContactButton"));
				Assert.Equal("ヘルプ", ((UILabel)Field(Popups<WebViewPopup>().Single(), "MyTitleLabel")).text);
				UICamera.Click(GameObject.Find("ExitButton"));
				Assert.True(ApplicationExitWindow.isActive());
			}
			finally { GameServer.Server.Maintenance = false; }
		}

		// An empty maintenance file says nothing of a maintenance: the title shows and waits for its tap.
		[Fact]
		public void AnEmptyMaintenanceFileLetsTheTitleShow()
		{
			GameServer.Server.MaintenanceBody = "";
			try
			{
				GameRun.Fresh();
				EngineHost.Run(1);
				Assert.True(GameRun.StepUntil(() => GameRun.TitleState() == "INIT_WAIT"), "the title never waited for a tap");
				Assert.Equal("Title", Application.loadedLevelName);
			}
			finally { GameServer.Server.MaintenanceBody = null; }
		}

		[Fact]
		public void FullDownloadFetchesEveryFileFromTheServerAndAServerStoppedMidwayOpensTheRetryWindow()
		{
			// A server of its own, stopped in the middle of the download and started again.
			var server = new GameServer.Server();
			string url = server.Start();
			string baseUrl = dataContainer.BaseURL, bundles = dataContainer.serverUrl;
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
			dataContainer.BaseURL = dataContainer.ServerAddress("http://gameapp.example");
			dataContainer.serverUrl = dataContainer.ServerAddress("http://cdn.gameapp.example/summonroad_data/AssetBundle/android/");
			try
			{
				GameRun.ToMyPageHome("7103");
				AssetBundleData.BundleHashTbl.Clear();
				MyPageTransControl.Instance.Trans("DownloadMenu", null);
				PopupMessage ask = null;
				Assert.True(GameRun.StepUntil(() => (ask = Popups<PopupMessage>().LastOrDefault()) != null));
				UICamera.Click(ask.GetComponentsInChildren<PopupButton>().Single(b => b.type.Equals(PopupButton.typeYes)).gameObject);

				FullDownloadRoot download = null;
				Assert.True(GameRun.StepUntil(() => (download = Find<FullDownloadRoot>("FullDownloadRoot")) != null && (int)Field(download, "MyLoadingCount") >= 10));
				server.Stop();
				PopupMessage retry = null;
				Assert.True(GameRun.StepUntil(() => (retry = Popups<PopupMessage>().LastOrDefault()) != null, 600));
				Assert.StartsWith("[ff0000]通信に失敗しました。", ((UILabel)Field(retry, "m_LabelText")).text);
				server.Start(new Uri(url).Port);
				UICamera.Click(retry.GetComponentsInChildren<PopupButton>().Single(b => b.type.Equals(PopupButton.typeYes)).gameObject);

				Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "MyPage"));
				Array urls = (Array)Field(download, "MyUrlContainers");	// GetDownloadUrlListEx's list, each file loaded
				Assert.NotEmpty(urls.Cast<object>());
				Assert.Equal(urls.Length, (int)Field(download, "MyLoadingCount"));
				Assert.Equal(urls.Length, AssetBundleData.BundleHashTbl.Count);
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_SERVER_URL", TestServer.Url);
				dataContainer.BaseURL = baseUrl;
				dataContainer.serverUrl = bundles;
				server.Dispose();
			}
		}

		// ---- the user's hands ----

		static void ToNameEntry()
		{
			GameRun.ToTitleAndTap();
			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "Tutorial_NameEntry" && GameObject.Find("MyConnectButtonObject_False") != null));
		}

		// From the title to name entry, a name typed and entered: the confirmation popup it opens.
		static NameEntryConfirmationPopup EnterName(string name)
		{
			ToNameEntry();
			Type(name);
			UICamera.Click(GameObject.Find("Enter"));
			NameEntryConfirmationPopup confirm = null;
			Assert.True(GameRun.StepUntil(() => (confirm = Find<NameEntryConfirmationPopup>("MyNameEntryConfirmationPopupPrefab(Clone)")) != null));
			return confirm;
		}

		// Text entered in the name field, then submitted, as the start's "type" command does.
		static void Type(string text)
		{
			UIInput input = GameObject.Find("MyNameEntryInput").GetComponent<UIInput>();
			input.value = text;
			EventDelegate.Execute(input.onSubmit);
		}

		// The title's take-over: its button, the id and password entered in the popup, "take", then "yes" on the question.
		static string TakeOver(string id, string pass)
		{
			UICamera.Click(GameObject.Find("IDConnectButton"));
			PopupIdConnect popup = Popups<PopupIdConnect>().Last();
			Program.Enter("m_InputId", id);
			Program.Enter("m_InputPass", pass);
			EngineHost.Step();
			UICamera.Click(popup.GetComponentsInChildren<PopupButton>().Single(b => b.type.Equals(PopupButton.typeTake)).gameObject);
			PopupMessage ask = Popups<PopupMessage>().Last();
			UICamera.Click(ask.GetComponentsInChildren<PopupButton>().Single(b => b.type.Equals(PopupButton.typeYes)).gameObject);
			PopupMessage done = null;
			Assert.True(GameRun.StepUntil(() => (done = Popups<PopupMessage>().LastOrDefault(p => p != ask && ((UILabel)Field(p, "m_LabelTitle")).text == "完了")) != null));
			return ((UILabel)Field(done, "m_LabelTitle")).text;
		}

		// Where an object of the tutorial battle's panel is on the screen: seen through the battle's UI camera, in whole
		// pixels as the start's "look" writes it out for a typed drag.
		static Vector2 OnScreen(BattleTutorialMix mix, Component c)
		{
			Vector3 p = mix.mUiCamera.WorldToScreenPoint(c.transform.position);
			return new Vector2((int)p.x, (int)p.y);
		}

		// A story's pages, each tapped on once it is shown whole, until the scene after it loads; the pages' speakers and texts.
		static List<string> TapThroughTheStory(string next)
		{
			var pages = new List<string>();
			Assert.True(GameRun.StepUntil(() =>
			{
				StoryManager story = Find<StoryManager>("StoryManager");
				if (story != null && (bool)Field(story, "mNextFlag") && pages.LastOrDefault() != story.mNameLabel.text + ":" + story.mStoryTextTop.text)
				{
					pages.Add(story.mNameLabel.text + ":" + story.mStoryTextTop.text);
					Program.Tap("StoryTapButton");
				}
				return Application.loadedLevelName == next;
			}));
			return pages;
		}

		static T Find<T>(string name) where T : Component
		{
			GameObject go = GameObject.Find(name);
			return go == null ? null : go.GetComponent<T>();
		}

		// The popups open now, oldest first, as PopupBase keeps them.
		static IEnumerable<T> Popups<T>() where T : PopupBase
		{
			var all = (List<PopupBase>)typeof(PopupBase).GetField("m_Popups", Any).GetValue(null);
			return all.Where(p => p != null).OfType<T>().ToList();
		}

		static object Field(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
				if (f != null) return f.GetValue(o);
			}
			throw new MissingFieldException(o.GetType().Name, name);
		}

		// A name with a double quote in it goes to the server as typed (its request's JSON escapes it) and is registered.
		[Fact]
		public void ANameWithADoubleQuoteIsRegisteredAsTyped()
		{
			GameRun.Fresh();
			dataContainer.TutorialSkip = true;
			try
			{
				EnterName("ア\"リス");
				Program.Tap("Button_Yes");
				Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "MyPage"));
				Assert.Equal("ア\"リス", dataContainer.Username);
			}
			finally { dataContainer.TutorialSkip = false; }
		}
	}
}
