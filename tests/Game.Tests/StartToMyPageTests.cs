using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The start as a user runs it: StartUp, the title, a tap on the touch screen, the server stand-in answering.
	public class StartToMyPageTests
	{
		static void ToTitleAndTap()
		{
			EngineHost.Run(1);
			Assert.True(GameRun.StepUntil(() => GameRun.TitleState() == "INIT_WAIT", 3000));
			UICamera.Click(GameObject.Find("TitleBG"));
		}

		[Fact]
		public void ReturningPlayerReachesMyPageHomeWithWhatTheServerAnswered()
		{
			GameRun.Fresh();
			PlayerPrefs.SetString("pkey", "1001");
			PlayerPrefs.SetInt("MyPageTutorial", 0x30);
			ToTitleAndTap();
			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "MyPage" && TopMenu.hasInstance != null && dataContainer.UserBase != null, 3000));
			Assert.Equal("1001", dataContainer.AccountID);
			Assert.NotNull(dataContainer.UserBase);
			Assert.True(Global.firstDataCheck);
			Assert.NotEmpty(AssetBundleData.BundleHashTbl);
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
