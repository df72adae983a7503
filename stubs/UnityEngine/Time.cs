// Stand-in for Unity's UnityEngine.Time (the engine is not on this machine). Game time advances by frame in the
// host's player loop (EngineHost.Step): every frame lasts 1/targetFrameRate seconds (30 when unset), scaled by
// timeScale. realtimeSinceStartup is the real clock.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		internal static float s_Time;
		internal static float s_DeltaTime;
		internal static float s_UnscaledDeltaTime;
		internal static float s_TimeScale = 1f;
		internal static Stopwatch s_Clock = Stopwatch.StartNew();

		public static float time { get { return s_Time; } }

		public static float deltaTime { get { return s_DeltaTime; } }

		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }

		// Advances the game time by one frame.
		internal static void AdvanceFrame(float frameSeconds)
		{
			s_UnscaledDeltaTime = frameSeconds;
			s_DeltaTime = frameSeconds * s_TimeScale;
			s_Time += s_DeltaTime;
		}

		internal static void ResetClock()
		{
			s_Time = 0f;
			s_DeltaTime = 0f;
			s_UnscaledDeltaTime = 0f;
			s_TimeScale = 1f;
			s_Clock = Stopwatch.StartNew();
		}
	}
}
