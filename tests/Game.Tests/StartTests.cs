/*
 * Checks that a fresh run shows the StartUp scene with its StartUp component after one frame, then
 * within ten more frames has loaded scene one, the title, and dropped the StartUp object.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartUpLoadsSceneOneThroughThePlayerLoop()
		{
			GameRun.Fresh();
			EngineHost.Run(1);
			Assert.Equal("StartUp", Application.loadedLevelName);
			Assert.NotNull(GameObject.Find("StartUp").GetComponent<StartUp>());
			EngineHost.Run(10);
			Assert.Equal(1, Application.loadedLevel);
			Assert.Equal("Title", Application.loadedLevelName);
			Assert.Null(GameObject.Find("StartUp"));
		}
	}
}
