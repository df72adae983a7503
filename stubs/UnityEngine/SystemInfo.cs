// Stand-in for Unity's UnityEngine.SystemInfo, QualitySettings and Caching (the engine is not on this machine):
// a fixed description of a plain device, a vSync setting that is only kept, and an always-ready, empty asset cache.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19 (stand-in)"; } }
		public static string deviceModel { get { return "StandIn Device"; } }
		public static int systemMemorySize { get { return 2048; } }
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
		public static bool CleanCache() { return true; }
	}
}
