using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson.CalreTo;
using Start;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The scenes and the systems under them (tutorial steps, asset bundles, XUI layouts, popups, schedules).
	public class SystemsTests
	{
		// The program started, then moved to a scene that does nothing by itself (the title would go on to the server).
		static void StartInQuietScene()
		{
			GameRun.Fresh();
			EngineHost.Run(5);
			Application.LoadLevel("Maintenance");
			EngineHost.Run(2);
			Assert.Equal("Maintenance", Application.loadedLevelName);
		}

		// What the engine wrote as logged exceptions while the action ran.
		static List<string> Exceptions(Action action)
		{
			var log = new StringWriter();
			TextWriter old = Console.Out;
			Console.SetOut(log);
			try { action(); }
			finally { Console.SetOut(old); }
			// An exception is logged with its stack: keep its first line and where it was thrown.
			string[] lines = log.ToString().Split('\n');
			return Enumerable.Range(0, lines.Length).Where(i => lines[i].StartsWith("Error: System."))
				.Select(i => lines[i].Trim() + (i + 1 < lines.Length ? " " + lines[i + 1].Trim() : "")).ToList();
		}

		static bool Ran(MonoBehaviour mb, string flag)
		{
			return (bool)typeof(MonoBehaviour).GetField(flag, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(mb);
		}

		[Fact]
		public void EachSceneOfTheTableOpensFromTheStartAndRunsItsRoots()
		{
			var scenes = (string[][])typeof(SceneTable).GetField("Scenes", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			var failures = new List<string>();
			dataContainer.Cm = null;
			GameRun.Fresh();
			// StartUp, then the title until it has checked for maintenance with the server and set up the connection.
			failures.AddRange(Exceptions(() => { EngineHost.Run(5); Assert.True(GameRun.StepUntil(() => dataContainer.Cm != null, 400)); }).Select(e => "StartUp/Title: " + e));
			foreach (string[] scene in scenes.Skip(1).Where(sc => sc[0] != "Battle"))
			{
				var found = new List<string>();
				failures.AddRange(Exceptions(() =>
				{
					// The story and the battle open as the tutorial opens them; the battle's end scene after a battle.
					if (scene[0] == "Story") Global.Save_TutorialPhase(Global.TUTORIAL_STATE.STORY1);
					if (scene[0] == "BattleLoad") Global.Save_TutorialPhase(Global.TUTORIAL_STATE.BATTLE);
					if (scene[0] == "BattleEndScene") BattleData.NextSceneName = "MyPage";
					// The debug scenes open as GAME_SCENE opens them: played first, as the editor plays the open scene.
					if (scene[0] == "ApiTestScene" || scene[0].StartsWith("Debug")) GameRun.Fresh();
					Application.LoadLevel(scene[0]);
					EngineHost.Step();
					if (Application.loadedLevelName != scene[0]) found.Add("did not open");
					Check(scene, found);
					if (scene[0] == "BattleLoad")
					{
						if (!GameRun.StepUntil(() => Application.loadedLevelName == "Battle", 600)) found.Add("did not open the battle");
						else Check(scenes.First(sc => sc[0] == "Battle"), found);
					}
					EngineHost.Run(30);
					Global.Delete_TutorialPhase();
				}).Concat(found).Select(e => Application.loadedLevelName + ": " + e));
			}
			Assert.True(failures.Count == 0, string.Join("\n", failures.Distinct()));
		}

		// The frame that opens a scene builds its objects, wakes and starts the classes the table puts on them (those
		// that the game's own code turns off in that frame excepted).
		static void Check(string[] scene, List<string> found)
		{
			foreach (string entry in scene.Skip(1).Where(e => !e.Contains('>') && !e.StartsWith("-")))
			{
				string[] parts = entry.Split(':');
				string[] path = parts[0].Split('#')[0].Split('/', 2);
				GameObject root = GameObject.Find(path[0]);
				Transform t = root == null ? null : path.Length > 1 ? root.transform.Find(path[1]) : root.transform;
				if (t == null || !t.gameObject.activeInHierarchy) continue;
				foreach (string typeName in parts[1].Split(',', StringSplitOptions.RemoveEmptyEntries))
				{
					MonoBehaviour mb = t.GetComponents<MonoBehaviour>().FirstOrDefault(c => c.GetType().FullName == typeName || c.GetType().Name == typeName);
					if (mb == null) { if (Type.GetType(typeName + ", Game") != null) found.Add(t.name + ": no " + typeName); continue; }
					if (!Ran(mb, "m_Awoken")) found.Add(t.name + ": " + typeName + " did not wake");
					else if (mb.enabled && !Ran(mb, "m_Started")) found.Add(t.name + ": " + typeName + " did not start");
				}
			}
		}

		[Fact]
		public void TutorialRootStepsThePhaseAndOpensEachScene()
		{
			StartInQuietScene();
			dataContainer.Connecting = true;
			dataContainer.Cm = new ConnectManager();
			Global.firstDataCheck = true;
			try
			{
				// No phase saved yet: the tutorial starts at INIT and goes to the agreement.
				Global.Delete_TutorialPhase();
				Application.LoadLevel("Tutorial");
				Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "Tutorial_Agreement", 20));
				Assert.Equal((int)Global.TUTORIAL_STATE.AGREEMENT, PlayerPrefs.GetInt("TutorialPhase"));

				// Each scene saves its *_END phase and goes back to Tutorial, which steps on to the next part.
				var steps = new (Global.TUTORIAL_STATE end, Global.TUTORIAL_STATE next, string scene)[]
				{
					(Global.TUTORIAL_STATE.AGREEMENT_END, Global.TUTORIAL_STATE.FIRST_DL, "FirstDownload"),
					(Global.TUTORIAL_STATE.FIRST_DL_END, Global.TUTORIAL_STATE.PROLOGUE, "Prologue"),
					(Global.TUTORIAL_STATE.PROLOGUE_END, Global.TUTORIAL_STATE.STORY1, "Story"),
					(Global.TUTORIAL_STATE.STORY1_END, Global.TUTORIAL_STATE.BATTLE, "BattleLoad"),
					(Global.TUTORIAL_STATE.BATTLE_END, Global.TUTORIAL_STATE.STORY2, "Story"),
					(Global.TUTORIAL_STATE.STORY2_END, Global.TUTORIAL_STATE.NAME_ENTRY, "Tutorial_NameEntry"),
					(Global.TUTORIAL_STATE.NAME_ENTRY_END, Global.TUTORIAL_STATE.STORY3, "Story"),
					(Global.TUTORIAL_STATE.STORY3_END, Global.TUTORIAL_STATE.END, "Tutorial_Login"),
				};
				foreach (var step in steps)
				{
					Global.Save_TutorialPhase(step.end);
					Application.LoadLevel("Tutorial");
					Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == step.scene, 20), step.end + " did not open " + step.scene);
					Assert.Equal((int)step.next, PlayerPrefs.GetInt("TutorialPhase"));
					Assert.Equal(step.next, Global.Get_TutorialPhase());
				}
				// The end of the tutorial marks the mission panel's first showing.
				Assert.True(Global.Get_PanelMissionTutorialIsFirst());
			}
			finally
			{
				dataContainer.Connecting = false;
				Global.firstDataCheck = false;
			}
		}

		[Fact]
		public void AssetBundleManagerBuildsTheUrlSharesABundleAndFinishesTheLoad()
		{
			StartInQuietScene();
			AssetBundleManager manager = Global.assetBundleManager;
			AssetBundleData.BundleHashTbl.Clear();
			AssetBundleData.CheckAndUpdateBundleHashTbl(new[] { new UrlContainer { url = "unit/u0001", crc = "305419896" } });

			// A path of the hash table gets the extension and its crc; another path the extension only.
			int known = manager.Load("unit/u0001");
			int again = manager.Load("unit/u0001");
			int other = manager.Load("bg/bg01");
			Assert.Equal(dataContainer.serverUrl + "unit/u0001.unity3d?crc=305419896", manager.Get(known).m_Path);
			Assert.Equal(dataContainer.serverUrl + "bg/bg01.unity3d", manager.Get(other).m_Path);
			Assert.True(known < again && again < other);
			Assert.Same(manager.Get(known), manager.Get(again));

			// A loader of the game finishes through the engine: done, no error, its number let go.
			var loader = new GameObject("loader").AddComponent<AssetBundleLoadBase>();
			loader.Load("bg/bg02");
			Assert.True(GameRun.StepUntil(() => loader.isLoadDone, 30));
			Assert.False(loader.isError);
			Assert.Null(loader.hasAssetBundleObjects);

			manager.Unload(known);
			Assert.Null(manager.Get(known));
			Assert.NotNull(manager.Get(again));
			AssetBundleData.BundleHashTbl.Clear();
		}

		[Fact]
		public void AssetBundleRetryListRunsOnceAndIsDroppedOnASceneChange()
		{
			StartInQuietScene();
			AssetBundleManager manager = Global.assetBundleManager;
			var loader = new GameObject("loader").AddComponent<AssetBundleLoadBase>();
			loader.Load("bg/bg03");
			Assert.True(GameRun.StepUntil(() => loader.isLoadDone, 30));
			int runs = 0;

			// Retry loads each queued loader again and runs the action once; the list is then empty.
			manager.AddRetryList(loader);
			manager.Retry(() => runs++);
			Assert.Equal(1, runs);
			Assert.False(loader.isLoadDone);
			Assert.NotNull(loader.hasAssetBundleObjects);
			manager.Retry(() => runs++);
			Assert.Equal(1, runs);

			// A retry queued in one scene is dropped once another scene is loaded.
			manager.AddRetryList(loader);
			Application.LoadLevel("Title");
			EngineHost.Run(2);
			Assert.Equal("Title", Application.loadedLevelName);
			manager.Retry(() => runs++);
			Assert.Equal(1, runs);
		}

		[Fact]
		public void XuiLayoutXmlBuildsItsObjectsConstantsConditionsAndHandlers()
		{
			StartInQuietScene();
			new GameObject("XuiAnchor");
			Global.Save_TutorialName("Alice");
			Global.Save_TutorialPhase(Global.TUTORIAL_STATE.STORY1);
			string xml =
				"<root name=\"XuiAnchor\">" +
				"<set id=\"title\" group=\"menu\">Hello</set>" +
				"<div name=\"panel\" x=\"10\" y=\"50%\" depth=\"3\">" +
				"<label name=\"caption\" font_size=\"20\" pivot=\"Left\"><text>Caption</text></label>" +
				"<if comp=\"Global.Get_TutorialName() = Alice\"><div name=\"named\"/></if>" +
				"<if comp=\"Global.Get_TutorialPhase() ] 5\"><div name=\"later\"/></if>" +
				"<if comp=\"Global.Get_TutorialName() = Alice and Global.Get_TutorialPhase() [ 3\"><div name=\"both\"/></if>" +
				"<if comp=\"Global.Get_TutorialName() = Bob or Global.Get_TutorialPhase() = 7\"><div name=\"either\"/></if>" +
				"</div>" +
				"<init method=\"Global.Save_TutorialBreak()\"/>" +
				"</root>";
			XUIManager xui = XUIManager.getInstance();
			xui.setXml("menu", xml);
			xui.updateMain();

			GameObject panel = GameObject.Find("panel");
			Assert.NotNull(panel);
			Assert.Equal("XuiAnchor", panel.transform.parent.name);
			Assert.Equal(new Vector3(10, Screen.height * 0.5f, 0), panel.transform.localPosition);
			Assert.Equal(3, panel.GetComponent<UIPanel>().depth);
			UILabel caption = GameObject.Find("caption").GetComponent<UILabel>();
			Assert.Equal("Caption", caption.text);
			Assert.Equal(20, caption.fontSize);
			Assert.Equal(UIWidget.Pivot.Left, caption.pivot);
			Assert.Equal("Hello", xui.getConst().get("menu", "title"));
			Assert.NotNull(GameObject.Find("named"));
			Assert.NotNull(GameObject.Find("later"));
			Assert.Null(GameObject.Find("both"));
			Assert.NotNull(GameObject.Find("either"));
			Assert.Equal("panel", GameObject.Find("either").transform.parent.name);
			Assert.True(Global.Get_TutorialBreak());

			// A second pass finds every element done: nothing is built twice.
			Global.Delete_TutorialBreak();
			xui.updateMain();
			Assert.Single(panel.GetComponents<UIPanel>());
			Assert.False(Global.Get_TutorialBreak());
			xui.destroy("menu");
		}

		// A condition that turns true on the next pass, before the layout is complete: its child is built then, and the
		// element after it keeps its own object.
		[Fact]
		public void XuiConditionTurningTrueOnALaterPassBuildsItsChildAndLeavesTheNextElementAlone()
		{
			StartInQuietScene();
			new GameObject("XuiAnchor");
			Global.Save_TutorialName("Bob");
			XUIManager xui = XUIManager.getInstance();
			xui.setXml("flip", "<root name=\"XuiAnchor\"><div name=\"panel\">" +
				"<if comp=\"Global.Get_TutorialName() = Alice\"><div name=\"inside\"/></if>" +
				"<label name=\"after\"><text>After</text></label></div></root>");
			xui.updateMain();
			GameObject panel = GameObject.Find("panel");
			Assert.Null(GameObject.Find("inside"));
			Assert.Equal("After", GameObject.Find("after").GetComponent<UILabel>().text);

			Global.Save_TutorialName("Alice");
			xui.updateMain();
			Assert.NotNull(GameObject.Find("inside"));
			Assert.Equal("panel", GameObject.Find("inside").transform.parent.name);
			UILabel after = panel.GetComponentsInChildren<UILabel>().Single();
			Assert.Equal("after", after.name);
			Assert.Equal("After", after.text);
			Assert.Equal(2, panel.transform.childCount);
			xui.destroy("flip");
		}

		// A layout whose root was hidden before its picture came, then destroyed by a scene change (My page's banners when
		// a quest starts): it waits, and the layouts after it are still built.
		[Fact]
		public void XuiLayoutWhoseRootWasDestroyedLetsTheOtherLayoutsGoOn()
		{
			StartInQuietScene();
			GameObject top = new GameObject("Top");
			new GameObject("XuiAnchor").transform.parent = top.transform;
			dataContainer.XUIResourceURL = dataContainer.ServerAddress("http://cdn.game.example");	// as the title sets it
			XUIManager xui = XUIManager.getInstance();
			xui.setXml("banner", "<root name=\"XuiAnchor\"><img name=\"pic\"><url>mypage_lbanner/banner1.png</url></img></root>");
			xui.updateMain();
			top.SetActive(false);
			Application.LoadLevel("Maintenance");
			List<string> thrown = Exceptions(() =>
			{
				// the picture comes, the passes go on (the manager's half-second passes, run here back to back)
				for (int i = 0; i < 20; i++) { xui.updateMain(); GameRun.StepUntil(() => false, 5); }
				new GameObject("OtherAnchor");
				xui.setXml("other", "<root name=\"OtherAnchor\"><label name=\"later\"><text>Later</text></label></root>");
				xui.updateMain();
			});
			Assert.Empty(thrown);
			Assert.NotNull(GameObject.Find("later"));
			xui.destroy("banner");
			xui.destroy("other");
		}

		// A digit display hidden (OffVisible) and then added to counts from no score.
		[Fact]
		public void ScoreManagerAddsToNoScoreAfterItWasHidden()
		{
			StartInQuietScene();
			GameObject go = new GameObject("Score");
			go.SetActive(false);	// its digits are wired before it wakes, as the prefab holds them
			ScoreManager score = go.AddComponent<ScoreManager>();
			score.VAL_NAME = "num_";
			score.mVal3Obj = new GameObject("Val3");
			score.mVal3Obj.AddComponent<UISprite>();
			score.mVal3Obj.transform.SetParent(go.transform, false);
			score.mVal4Obj = new GameObject("Val4");
			score.mVal4Obj.AddComponent<UISprite>();
			score.mVal4Obj.transform.SetParent(go.transform, false);
			go.SetActive(true);

			score.SetScore(3);
			score.OffVisible();
			score.AddScore(5);
			Assert.Equal(5, score.GetScore());
			Assert.Equal("num_5", score.mVal4Obj.GetComponent<UISprite>().spriteName);
			Assert.Equal("num_0", score.mVal3Obj.GetComponent<UISprite>().spriteName);
		}

		// The backdrops as My page's manager holds them: shown, hidden, then the same one asked for again is shown again.
		[Fact]
		public void BackGroundManagerShowsTheSameBackdropAgainAfterItWasHidden()
		{
			StartInQuietScene();
			GameObject go = new GameObject("BackGroundManager");
			var backdrops = new List<GameObject> { new GameObject("bg_common"), new GameObject("bg_guild"), new GameObject("bg_loto") };
			go.AddComponent<BackGroundManager>();
			typeof(BackGroundManager).GetField("MyObjectList", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(go.GetComponent<BackGroundManager>(), backdrops);

			BackGroundManager.SetBG(BackGroundManager.BGType.MYPAGE);
			Assert.True(backdrops[0].activeSelf);
			BackGroundManager.DisableBG();
			Assert.False(backdrops[0].activeSelf);
			BackGroundManager.SetBG(BackGroundManager.BGType.MYPAGE);
			Assert.True(backdrops[0].activeSelf);
			Assert.False(backdrops[1].activeSelf);
			Assert.False(backdrops[2].activeSelf);
		}

		// The world cities as GetWorldCity's answer is read: each city's id and name.
		[Fact]
		public void GetWorldCityAnswerGivesEachCitysIdAndName()
		{
			var response = CalreTo.SummonRoad.GetWorldCityResponse.Parse(LitJson.JsonMapper.ToObject(
				"{\"rescode\":0,\"world_city_list\":[{\"world_city_id\":3,\"name\":\"Lumina\"}]}"));
			WorldCityContainer city = Assert.Single(response.WorldCityList);
			Assert.Equal(3, city.world_city_id);
			Assert.Equal("Lumina", city.name);
		}

		[Fact]
		public void CheckTodayScheduleReadsTheJapaneseWeekdayOfTheClanSchedule()
		{
			try
			{
				// Three bits a weekday from Monday; the day is Japan's (UTC+9), counted from today.
				for (int day = 0; day < 7; day++)
				{
					DayOfWeek jst = DateTime.UtcNow.AddHours(9 + 24 * day).DayOfWeek;
					int bit = 1 << (3 * (((int)jst + 6) % 7) + 1);
					dataContainer.ClanBase = new ClanBaseContainer { schedule = bit };
					Assert.True(Global.CheckTodaySchedule(day), "day " + day);
					Assert.False(Global.CheckTodaySchedule((day + 1) % 7), "day " + ((day + 1) % 7));
					Assert.False(Global.CheckTodaySchedule(day + 6), "day " + (day + 6));
				}
				dataContainer.ClanBase = new ClanBaseContainer { schedule = 0 };
				Assert.False(Global.CheckTodaySchedule(0));
			}
			finally
			{
				dataContainer.ClanBase = null;
			}
		}

		static PopupMessage TopPopup()
		{
			return Global.objectNGUIRoot.GetComponentsInChildren<PopupMessage>().LastOrDefault();
		}

		static void Press(PopupMessage popup, PopupButton.Type type)
		{
			UICamera.Click(popup.GetComponentsInChildren<PopupButton>().Single(b => b.type == type).gameObject);
			EngineHost.Run(2);
		}

		[Fact]
		public void PopupErrorHandlersRetryOrSendThePlayerBackToTitle()
		{
			StartInQuietScene();
			int retries = 0;
			RpcoderErrorHandler withRetry = PopupError.GetHandler(() => retries++);

			// Yes runs the request again and stays.
			withRetry("error", "message", "Title", null);
			EngineHost.Run(2);
			Press(TopPopup(), PopupButton.typeYes);
			Assert.Equal(1, retries);
			Assert.Equal(0, PopupBase.PopupBaseTotal());
			Assert.Equal("Maintenance", Application.loadedLevelName);

			// No asks once more, then OK drops the pending requests and loads the title.
			dataContainer.Cm = new ConnectManager();
			dataContainer.Cm.setTask(Enumerable.Empty<object>().GetEnumerator());
			withRetry("error", "message", "Title", null);
			EngineHost.Run(2);
			Press(TopPopup(), PopupButton.typeNo);
			Assert.Equal("Maintenance", Application.loadedLevelName);
			Press(TopPopup(), PopupButton.typeOk);
			Assert.Equal(1, retries);
			Assert.True(dataContainer.Cm.isConnectComplete());
			Assert.Equal("Title", Application.loadedLevelName);

			// The handler without retry: OK, then OK again, goes to the title as well.
			Application.LoadLevel("Maintenance");
			EngineHost.Run(2);
			PopupError.GetHandler()("error", "message", "Title", null);
			EngineHost.Run(2);
			Press(TopPopup(), PopupButton.typeOk);
			Assert.Equal("Maintenance", Application.loadedLevelName);
			Press(TopPopup(), PopupButton.typeOk);
			Assert.Equal("Title", Application.loadedLevelName);

			// Open without retry has one OK that goes straight to the title.
			Application.LoadLevel("Maintenance");
			EngineHost.Run(2);
			PopupError.Open();
			EngineHost.Run(2);
			Press(TopPopup(), PopupButton.typeOk);
			Assert.Equal("Title", Application.loadedLevelName);
		}

		// A layout and a constants file that start with an XML declaration, as the server's files do: both are read.
		[Fact]
		public void XuiLayoutAndConstantsStartingWithAnXmlDeclarationAreRead()
		{
			StartInQuietScene();
			new GameObject("XuiAnchor");
			const string decl = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n";
			XUIManager xui = XUIManager.getInstance();
			xui.setXml("declared", decl + "<root name=\"XuiAnchor\"><label name=\"declared_label\"><text>Hi</text></label></root>");
			xui.setConstXml("declared", decl + "<root><set id=\"title\">Hello</set></root>");
			xui.updateMain();
			Assert.NotNull(GameObject.Find("declared_label"));
			Assert.Equal("Hello", xui.getConst().get("declared", "title"));
			xui.destroy("declared");
		}

		// A layout with a back handler set again (updateXml): the rebuilt layout holds its handler once, so back runs it once.
		[Fact]
		public void XuiLayoutSetAgainHoldsItsBackHandlerOnce()
		{
			StartInQuietScene();
			new GameObject("XuiAnchor");
			string xml = "<root name=\"XuiAnchor\"><back method=\"Global.Save_TutorialBreak()\"/></root>";
			XUIManager xui = XUIManager.getInstance();
			xui.setXml("backed", xml);
			xui.updateMain();
			xui.setXml("backed", xml);
			xui.updateMain();
			var list = (Dictionary<string, XUI>)typeof(XUIManager).GetField("mXUIList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(xui);
			Assert.Equal(1, list["backed"].getOnBackCount());
			xui.destroy("backed");
		}
	}
}
