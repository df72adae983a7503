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
				Assert.False(GameRun.StepUntil(() => GameRun.TitleState() == "INIT_WAIT", 600));
				Assert.Equal("INIT", GameRun.TitleState());
				Assert.Null(dataContainer.UserBase);
				Assert.False(GameObject.Find("TitleRoot").GetComponent<ServerConnect>().isCheckClient());
			}
			finally { GameServer.Server.ForcedRescode.Clear(); }
		}
	}
}
