// Stand-in for Unity's UnityEngine.Debug (the engine is not on this machine): the log goes to standard output,
// one line a message. isDebugBuild is true only when GAME_DEBUG_BUILD=1.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		private static readonly object s_Lock = new object();
		private static readonly bool s_DebugBuild = Environment.GetEnvironmentVariable("GAME_DEBUG_BUILD") == "1";

		public static bool isDebugBuild { get { return s_DebugBuild; } }

		private static string Text(object message)
		{
			if (message == null) return "Null";
			return message.ToString();
		}

		private static void Write(string line)
		{
			lock (s_Lock)
			{
				Console.Out.WriteLine(line);
			}
		}

		public static void Log(object message) { Write(Text(message)); }

		public static void LogWarning(object message) { Write("Warning: " + Text(message)); }

		public static void LogError(object message) { Write("Error: " + Text(message)); }

		public static void LogException(Exception exception) { Write("Error: " + Text(exception)); }

	}
}
