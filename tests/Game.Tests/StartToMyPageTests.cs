using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The start as a user runs it: StartUp, the title, a tap on the touch screen, the server stand-in answering.
	public class StartToMyPageTests
	{
		[Fact]
		public void ReturningPlayerReachesMyPageHomeWithWhatTheServerAnswered()
		{
			GameRun.ToMyPageHome("1001");
			Assert.Equal("1001", dataContainer.AccountID);
			Assert.NotNull(dataContainer.UserBase);
			Assert.True(Global.firstDataCheck);
			Assert.NotEmpty(AssetBundleData.BundleHashTbl);
		}

		[Fact]
		public void NewPlayerGoesFromTheTitleToTheTutorial()
		{
			GameRun.Fresh();
			GameRun.ToTitleAndTap();
			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "Tutorial", 3000));
			Assert.False(PlayerPrefs.HasKey("pkey"));
			Assert.True(dataContainer.Connecting);
		}

		[Fact]
		public void VersionGateStopsTheStart()
		{
			GameRun.Fresh();
			PlayerPrefs.SetString("pkey", "1002");
			GameServer.Server.ForcedRescode["CheckClientVersion"] = 102;
			try
			{
				EngineHost.Run(1);
				Assert.True(GameRun.StepUntil(() => GameRun.TitleState() == "INIT", 3000));
				// the store's update popup is up, and the title never waits for a tap, however long it runs
				Assert.True(GameRun.StepUntil(() => Global.objectNGUIRoot.GetComponentInChildren<PopupMessage>() != null, 3000));
				Assert.False(GameRun.StepUntil(() => GameRun.TitleState() != "INIT", 300));
				Assert.False(GameObject.Find("TitleRoot").GetComponent<ServerConnect>().isCheckClient());
			}
			finally { GameServer.Server.ForcedRescode.Clear(); }
		}
	}
}
