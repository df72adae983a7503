using System;
using System.IO;
using Start;
using UnityEngine;

namespace Game.Tests
{
	// Runs the program as the start does: the engine stand-in, the start's scene table, PlayerPrefs in a new folder.
	public static class GameRun
	{
		public static void Fresh()
		{
			EngineHost.Reset();
			// A new start is a new process on a device: FrontmostCamera's one instance is kept in a static weak reference,
			// the store plug-in keeps its operation queue and flags in statics, the store's events their handlers, and
			// dataContainer the connection.
			const System.Reflection.BindingFlags statics = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
			typeof(FrontmostCamera).GetField("m_Instance", statics).SetValue(null, new WeakReference(null));
			((System.Collections.Generic.Queue<Action>)typeof(NativePluginBilling).GetField("_operationQueue", statics).GetValue(null)).Clear();
			foreach (string flag in new[] { "MyInited", "MyPurchasing" }) typeof(NativePluginBilling).GetField(flag, statics).SetValue(null, false);
			foreach (var f in typeof(AndroidInAppPurchaseManager).GetFields(statics))
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
			// No in-menu guide seen yet (a new player's start never loads the flags; an earlier start's stay in memory).
			typeof(MyPageTutorialData).GetField("m_MyPageTutorialClearFlag", statics).SetValue(null, 0);
			// No connection yet: an earlier start's pending calls stay with it; no quest kind or rank picked yet.
			dataContainer.QuestTypeID = dataContainer.QuestType.Normal;
			dataContainer.QuestRankSelectId = 0;
			dataContainer.EventQuestRankSelectId = 0;
			dataContainer.Cm = null;
			dataContainer.Con = null;
			dataContainer.Connecting = false;
			dataContainer.GameService = 0;	// nor a game-service sign-in
			EngineHost.PersistentDataPath = Directory.CreateTempSubdirectory().FullName;
			SceneTable.Register();
		}

		// Steps frames until the condition holds; false if it never did within maxFrames. A frame takes at least a
		// millisecond of real time, and waits up to 200 ms for requests in flight, so the server stand-in's answers
		// arrive within a few frames as on a device, however busy this machine is.
		public static bool StepUntil(Func<bool> condition, int maxFrames = 3000)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				EngineHost.Step();
				System.Threading.Thread.Sleep(1);
				for (int wait = 0; wait < 200 && WWW.InFlight > 0; wait++) System.Threading.Thread.Sleep(1);
			}
			return condition();
		}

		// From the start to the title's touch screen, then a tap on it, as a user starts the game.
		public static void ToTitleAndTap()
		{
			EngineHost.Run(1);
			if (!StepUntil(() => TitleState() == "INIT_WAIT", 3000)) throw new Exception("the title never waited for a tap");
			UICamera.Click(GameObject.Find("TitleBG"));
		}

		// A returning player (an account saved on the device, the in-menu tutorials done) started to My page home.
		public static void ToMyPageHome(string accountId)
		{
			Fresh();
			PlayerPrefs.SetString("pkey", accountId);
			PlayerPrefs.SetInt("MyPageTutorial", 0x30);
			ToTitleAndTap();
			if (!StepUntil(() => Application.loadedLevelName == "MyPage" && TopMenu.hasInstance != null && dataContainer.UserBase != null, 3000))
				throw new Exception("My page home was not reached");
		}

		// The campaign running now, which the day's first login shows before its stamp: its window closed with a tap on its end.
		public static void PastTheCampaign()
		{
			if (dataContainer.FirstLoginData.limited_campaign.Length == 0) return;	// not the day's first login
			const System.Reflection.BindingFlags own = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
			if (!StepUntil(() => LoginBonusMenu.hasInstance != null && typeof(LoginBonusMenu).GetField("MyState", own).GetValue(LoginBonusMenu.hasInstance).ToString() == "CAMPAIGN_WAIT", 600))
				throw new Exception("the campaign was not shown");
			UICamera.Click(((GameObject)typeof(LoginBonusMenu).GetField("MyBonusObject", own).GetValue(LoginBonusMenu.hasInstance)).transform.Find("End").gameObject);
		}

		// The title's state, as TitleRoot keeps it.
		public static string TitleState()
		{
			GameObject root = GameObject.Find("TitleRoot");
			return root == null ? null : typeof(TitleRoot).GetField("MyState", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(root.GetComponent<TitleRoot>()).ToString();
		}
	}
}

namespace Game.Tests
{
	static class TestServer
	{
		// One game-server stand-in for the whole test run, on a free loopback port, as the start starts it.
		public static readonly string Url = new GameServer.Server().Start();

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init() => Environment.SetEnvironmentVariable("GAME_SERVER_URL", Url);

		// A server of its own for one test: its state set up first, the program pointed at it while the test runs, then every
		// address the program took from it (the API, bundle and XUI hosts) back at the shared one.
		public static void Own(Action<GameServer.World> setUp, Action test)
		{
			var server = new GameServer.Server();
			string url = server.Start();
			setUp((GameServer.World)typeof(GameServer.Server).GetField("world", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(server));
			string baseUrl = dataContainer.BaseURL, bundles = dataContainer.serverUrl, xuiUrl = dataContainer.XUIResourceURL;
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
			dataContainer.BaseURL = url.TrimEnd('/');
			try
			{
				test();
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_SERVER_URL", Url);
				dataContainer.BaseURL = baseUrl;
				dataContainer.serverUrl = bundles;
				dataContainer.XUIResourceURL = xuiUrl;
				server.Dispose();
			}
		}
	}
}
