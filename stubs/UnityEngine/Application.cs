// Stand-in for Unity's UnityEngine.Application (the engine is not on this machine), with the RuntimePlatform and
// ThreadPriority enums. Scenes load from the table the start registers with EngineHost.RegisterScene:
// LoadLevel switches at the start of the next frame, LoadLevelAsync a few frames later and, while
// allowSceneActivation is false, holds at progress 0.9. The game is an Android build, so platform is Android.
// OpenURL only logs the address; Quit asks the host's loop to stop.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16
	}

	public enum ThreadPriority
	{
		Low = 0,
		BelowNormal = 1,
		Normal = 2,
		High = 4
	}

	public static class Application
	{
		internal static int s_TargetFrameRate = -1;
		private static ThreadPriority s_BackgroundLoadingPriority = ThreadPriority.BelowNormal;

		public static void LoadLevel(int index)
		{
			EngineHost.RequestLoad(EngineHost.SceneByIndex(index), "index " + index, null);
		}

		public static void LoadLevel(string name)
		{
			EngineHost.RequestLoad(EngineHost.SceneByName(name), "'" + name + "'", null);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			EngineHost.RequestLoad(EngineHost.SceneByName(name), "'" + name + "'", op);
			return op;
		}

		public static int loadedLevel { get { return EngineHost.s_LoadedIndex; } }

		public static string loadedLevelName { get { return EngineHost.s_LoadedName; } }

		public static bool isLoadingLevel { get { return EngineHost.IsLoadingLevel; } }

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static bool isPlaying { get { return true; } }

		public static int targetFrameRate
		{
			get { return s_TargetFrameRate; }
			set { s_TargetFrameRate = value; }
		}

		public static ThreadPriority backgroundLoadingPriority
		{
			get { return s_BackgroundLoadingPriority; }
			set { s_BackgroundLoadingPriority = value; }
		}

		public static string persistentDataPath
		{
			get { return EnsureDirectory(EngineHost.PersistentDataPath); }
		}

		public static string temporaryCachePath
		{
			get { return EnsureDirectory(Path.Combine(EngineHost.PersistentDataPath, "Cache")); }
		}

		public static string dataPath
		{
			get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); }
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
		}

		public static void Quit()
		{
			EngineHost.RequestQuit();
		}

		private static string EnsureDirectory(string path)
		{
			try
			{
				Directory.CreateDirectory(path);
			}
			catch (Exception)
			{
			}
			return path;
		}
	}
}
