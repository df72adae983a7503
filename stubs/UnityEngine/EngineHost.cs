// Stand-in for Unity's player (the engine is not on this machine): the host that the start and the tests drive.
// It keeps the scene table, the objects of the scene and the player loop: each frame runs the posted actions, a
// pending scene switch, Start, FixedUpdate, Update, coroutines, the animators' clip events, LateUpdate,
// OnGUI, the end-of-frame coroutines and the pending Destroy calls. Messages are found by reflection; an exception in one
// is logged and the loop goes on, as in Unity. While a scene's builder runs, Awake / OnEnable wait until it returns.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	/// <summary>
	/// Drives a player loop built on static state: scenes registered by index and by name, the live
	/// objects and behaviours, a Start queue, the coroutines, delayed destroys, and actions posted
	/// through a concurrent queue. Run loads scene 0 when nothing is loaded or pending, then
	/// repeats Step until a quit is requested or the frame cap is reached. Each Step moves the
	/// frame count and the clock on, then walks the lists in a fixed order. Before each walk it
	/// copies the list to an array, so messages that add or destroy objects do not disturb the
	/// walk. Behaviours come to life through WakeBehaviour, MarkLive and the Start queue. Teardown
	/// sends OnDisable to a whole tree before any OnDestroy, and destroyed entries leave the lists
	/// only at the end of the frame.
	/// </summary>
	public static class EngineHost
	{
		private sealed class SceneEntry
		{
			public int Index;
			public string Name;
			public Action Build;
		}

		private sealed class DestroyEntry
		{
			public Object Target;
			public float At;
		}

		private static readonly Dictionary<int, SceneEntry> s_ScenesByIndex = new Dictionary<int, SceneEntry>();
		private static readonly Dictionary<string, SceneEntry> s_ScenesByName = new Dictionary<string, SceneEntry>();

		private static readonly List<GameObject> s_Objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		private static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
		private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static readonly List<DestroyEntry> s_DestroyQueue = new List<DestroyEntry>();
		private static readonly ConcurrentQueue<Action> s_Posted = new ConcurrentQueue<Action>();
		private static readonly Dictionary<string, Type> s_TypesByName = new Dictionary<string, Type>();

		private static SceneEntry s_PendingScene;
		private static AsyncOperation s_PendingOp;
		private static bool s_SceneLoaded;
		internal static int s_LoadedIndex = -1;
		internal static string s_LoadedName = string.Empty;
		internal static int s_DeferDepth;
		private static int s_FrameCount;
		private static volatile bool s_QuitRequested;
		private static bool s_QuitSent;
		private static string s_ResourcesPath;
		private static string s_PersistentDataPath;

		internal const int MaxPlaceholderDepth = 4;

		// ---- host API ----

		public static bool RealTime { get; set; }

		public static string ResourcesPath
		{
			get { return s_ResourcesPath ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
			set { s_ResourcesPath = value; }
		}

		public static string PersistentDataPath
		{
			get
			{
				if (s_PersistentDataPath != null) return s_PersistentDataPath;
				string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (!string.IsNullOrEmpty(env)) return env;
				// Without an override or GAME_DATA_PATH, the data path is GameData under local
				// application data. Unity on Windows uses a LocalLow folder named after the
				// company and the product instead.
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameData");
			}
			set { s_PersistentDataPath = value; }
		}

		public static int FrameCount { get { return s_FrameCount; } }

		public static void RegisterScene(int index, string name, Action build)
		{
			SceneEntry e = new SceneEntry { Index = index, Name = name, Build = build };
			SceneEntry old;
			if (s_ScenesByIndex.TryGetValue(index, out old) && old.Name != null) s_ScenesByName.Remove(old.Name);
			s_ScenesByIndex[index] = e;
			if (name != null) s_ScenesByName[name] = e;
		}

		public static void Post(Action a)
		{
			if (a != null) s_Posted.Enqueue(a);
		}

		public static void Reset()
		{
			Action ignored;
			while (s_Posted.TryDequeue(out ignored)) { }
			s_PendingScene = null;
			s_PendingOp = null;
			s_DeferDepth = 0;
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyGameObject(go);
			}
			foreach (Coroutine c in s_Coroutines.ToArray()) c.Stop();
			Resources.Clear();
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_StartQueue.Clear();
			s_Coroutines.Clear();
			s_DestroyQueue.Clear();
			s_SceneLoaded = false;
			s_LoadedIndex = -1;
			s_LoadedName = string.Empty;
			s_FrameCount = 0;
			s_QuitRequested = false;
			s_QuitSent = false;
			Application.s_TargetFrameRate = -1;
			Time.ResetClock();
		}

		public static int Run(int maxFrames = -1)
		{
			if (!s_SceneLoaded && s_PendingScene == null)
			{
				SceneEntry first = SceneByIndexCore(0);
				if (first != null) s_PendingScene = first;
				else Debug.LogError("No scene is registered at index 0.");
			}
			int frames = 0;
			Stopwatch clock = Stopwatch.StartNew();
			double due = 0.0;
			while (!s_QuitRequested && (maxFrames < 0 || frames < maxFrames))
			{
				Step();
				frames++;
				// With RealTime off, frames run back to back and game time moves by the fixed step
				// whatever the wall clock does, unlike Unity, whose clock follows real time. With
				// it on, a frame more than a second late resets the schedule rather than running
				// catch-up frames without sleeping.
				if (RealTime)
				{
					due += FrameSeconds();
					double wait = due - clock.Elapsed.TotalSeconds;
					if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
					else if (wait < -1.0) due = clock.Elapsed.TotalSeconds;
				}
			}
			return frames;
		}

		public static void Step()
		{
			s_FrameCount++;
			Time.AdvanceFrame(FrameSeconds());

			Action a;
			for (int n = s_Posted.Count; n > 0 && s_Posted.TryDequeue(out a); n--)   // what these post runs next frame
			{
				try { a(); }
				catch (Exception e) { LogException(e); }
			}

			ProcessSceneLoad();
			RunStarts();

			MonoBehaviour[] behaviours = s_Behaviours.ToArray();
			foreach (MonoBehaviour mb in behaviours)
			{
				// FixedUpdate runs exactly once a frame, just before Update, on the same step.
				// Unity runs it on its own fixed timestep, zero or several times a frame.
				if (IsUpdating(mb)) { MethodInfo m = Messages(mb).FixedUpdate; if (m != null) Call(mb, m); }
			}
			foreach (MonoBehaviour mb in behaviours)
			{
				if (IsUpdating(mb)) { MethodInfo m = Messages(mb).Update; if (m != null) Call(mb, m); }
			}

			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.IsDue(false)) c.Tick();
			}

			try { Animator.UpdateAll(); }   // the animation update: clips' events
			catch (Exception e) { LogException(e); }

			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (IsUpdating(mb)) { MethodInfo m = Messages(mb).LateUpdate; if (m != null) Call(mb, m); }
			}

			GUI.BeginPass();   // the immediate-mode GUI's pass
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (IsUpdating(mb)) { MethodInfo m = Messages(mb).OnGUI; if (m != null) Call(mb, m); }
			}
			GUI.EndPass();

			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.IsDue(true)) c.Tick();
			}

			ProcessDestroys();
			EndFrameHooks();

			s_Objects.RemoveAll(go => go.m_Destroyed);
			s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
			s_Coroutines.RemoveAll(c => c.m_Done);

			if (s_QuitRequested && !s_QuitSent)
			{
				s_QuitSent = true;
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				{
					if (!mb.m_Destroyed && mb.m_Awoken) { MethodInfo m = Messages(mb).OnApplicationQuit; if (m != null) Call(mb, m); }
				}
			}
		}

		internal static readonly Dictionary<string, Action<GameObject>> s_Prefabs = new Dictionary<string, Action<GameObject>>();
		internal static bool s_BuildingPrefab;

		/// <summary>Host: what a prefab of that name holds (its named children), built into each blank prefab asset of that
		/// name; objects made while build runs belong to the asset.</summary>
		public static void RegisterPrefab(string name, Action<GameObject> build)
		{
			s_Prefabs[name] = build;
		}

		/// <summary>Host: a blank asset of that type (a GameObject prefab marked as placeholder, the component of
		/// such a prefab, or a blank instance of another Object type), outside the scene. Used by Resources and
		/// by the asset bundle stand-in.</summary>
		public static Object MakePlaceholder(Type type, string name)
		{
			if (type == null || type == typeof(Object) || type == typeof(GameObject))
			{
				GameObject go = new GameObject(name, true);
				go.IsPlaceholder = true;
				Action<GameObject> build;
				if (s_Prefabs.TryGetValue(name, out build))
				{
					s_BuildingPrefab = true;
					try { build(go); } finally { s_BuildingPrefab = false; }
				}
				return go;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = (GameObject)MakePlaceholder(typeof(GameObject), name);
				return go.GetComponent(type);
			}
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract) return null;
			Object o;
			try
			{
				o = (Object)Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				o = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
				return null;
			}
			o.name = name;
			o.m_IsAsset = true;
			return o;
		}

		// ---- frame helpers ----

		private static float FrameSeconds()
		{
			int fps = Application.s_TargetFrameRate;
			// The frame step is fixed from the target frame rate, not measured: 60 gives 1/60 s,
			// and the default -1 gives 1/30 s. Unity measures each frame's real duration.
			return 1f / (fps > 0 ? fps : 30);
		}

		// Input's per-frame state (keys pressed for one frame) moves on at the end of each frame.
		private static void EndFrameHooks()
		{
			try { Input.EndFrame(); }
			catch (Exception e) { LogException(e); }
		}

		private static bool IsUpdating(MonoBehaviour mb)
		{
			return mb.m_Started && mb.m_LiveEnabled && !mb.m_Destroyed;
		}

		private static MessageCache Messages(MonoBehaviour mb)
		{
			return mb.m_Messages ?? (mb.m_Messages = MessageCache.For(mb.GetType()));
		}

		private static object Call(MonoBehaviour mb, MethodInfo m)
		{
			try
			{
				return m.Invoke(mb, null);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
				return null;
			}
		}

		internal static void LogException(Exception e)
		{
			Debug.LogException(e);
		}

		private static void RunStarts()
		{
			for (int pass = 0; pass < 16 && s_StartQueue.Count > 0; pass++)
			{
				MonoBehaviour[] queue = s_StartQueue.ToArray();
				s_StartQueue.Clear();
				foreach (MonoBehaviour mb in queue)
				{
					mb.m_StartQueued = false;
					if (mb.m_Started || mb.m_Destroyed || !mb.m_LiveEnabled) continue;
					mb.m_Started = true;
					MethodInfo m = Messages(mb).Start;
					if (m == null) continue;
					IEnumerator routine = Call(mb, m) as IEnumerator;
					if (routine != null) mb.StartCoroutine(routine);
				}
			}
		}

		internal static void AddCoroutine(Coroutine c)
		{
			s_Coroutines.Add(c);
		}

		internal static void RemoveCoroutine(Coroutine c)
		{
			// Finished coroutines leave the list at the end of the frame.
		}

		// ---- scenes ----

		private static SceneEntry SceneByIndexCore(int index)
		{
			SceneEntry e;
			return s_ScenesByIndex.TryGetValue(index, out e) ? e : null;
		}

		internal static object SceneByIndex(int index) { return SceneByIndexCore(index); }

		internal static object SceneByName(string name)
		{
			SceneEntry e;
			return name != null && s_ScenesByName.TryGetValue(name, out e) ? e : null;
		}

		internal static bool IsLoadingLevel { get { return s_PendingScene != null; } }

		internal static void RequestLoad(object scene, string description, AsyncOperation op)
		{
			SceneEntry e = scene as SceneEntry;
			if (e == null)
			{
				Debug.LogError("Level " + description + " (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			s_PendingScene = e;
			s_PendingOp = op;
		}

		private static void ProcessSceneLoad()
		{
			SceneEntry e = s_PendingScene;
			if (e == null) return;
			AsyncOperation op = s_PendingOp;
			if (op != null)
			{
				// An async load here takes two frames: progress goes 0, then 0.45, then 0.9. At
				// 0.9 the switch happens in that same call unless allowSceneActivation is false,
				// which holds progress at 0.9 as Unity does. Unity's progress follows the actual
				// load.
				if (op.m_Progress < 0.9f) op.m_Progress = Math.Min(0.9f, op.m_Progress + 0.45f);
				if (op.m_Progress < 0.9f || !op.m_AllowSceneActivation) return;
			}
			s_PendingScene = null;
			s_PendingOp = null;
			SwitchScene(e);
			if (op != null)
			{
				op.m_Progress = 1f;
				op.m_IsDone = true;
			}
		}

		private static void SwitchScene(SceneEntry e)
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad) DestroyGameObject(go);
			}
			s_LoadedIndex = e.Index;
			s_LoadedName = e.Name ?? string.Empty;
			s_SceneLoaded = true;
			s_DeferDepth++;
			try
			{
				if (e.Build != null) e.Build();
			}
			catch (Exception ex)
			{
				LogException(ex);
			}
			finally
			{
				s_DeferDepth--;
			}
			// Unity reads the scene's inactive objects too: their scripts' placeholders are made now, the active ones' at Awake.
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.m_Destroyed && !go.activeInHierarchy) CorePlaceholders.FillAll(go);
			}
			WakeAll();
		}

		internal static void RequestQuit()
		{
			s_QuitRequested = true;
		}

		// ---- objects ----

		internal static List<GameObject> SceneObjects()
		{
			return s_Objects;
		}

		internal static void RegisterObject(GameObject go)
		{
			s_Objects.Add(go);
		}

		internal static Type FindTypeByName(string name)
		{
			lock (s_TypesByName)
			{
				Type found;
				if (s_TypesByName.TryGetValue(name, out found)) return found;
				foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try { types = asm.GetTypes(); }
					catch (ReflectionTypeLoadException ex) { types = ex.Types; }
					foreach (Type t in types)
					{
						if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
					}
					if (found != null) break;
				}
				s_TypesByName[name] = found;
				return found;
			}
		}

		internal static void OnComponentAdded(Component c)
		{
			GameObject go = c.m_GameObject;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			if (go.m_IsAsset)
			{
				// A placeholder prefab's script never wakes; its fields are filled as the prefab would have held them.
				if (go.IsPlaceholder && go.m_PlaceholderDepth < MaxPlaceholderDepth) CorePlaceholders.Fill(mb);
				return;
			}
			s_Behaviours.Add(mb);
			if (s_DeferDepth == 0 && go.activeInHierarchy) WakeBehaviour(mb);
			// A script a placeholder copy takes on while inactive (asked for by GetComponent) was in the prefab: its fields are there before it wakes.
			else if (go.IsPlaceholder && !go.activeInHierarchy && go.m_PlaceholderDepth < MaxPlaceholderDepth) CorePlaceholders.Fill(mb);
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.m_Destroyed || !mb.m_Awoken) return;
			GameObject go = mb.m_GameObject;
			if ((object)go == null || go.m_IsAsset || !go.activeInHierarchy) return;
			if (mb.m_Enabled && !mb.m_LiveEnabled)
			{
				MarkLive(mb);
				MethodInfo m = Messages(mb).OnEnable;
				if (m != null) Call(mb, m);
			}
			else if (!mb.m_Enabled && mb.m_LiveEnabled)
			{
				mb.m_LiveEnabled = false;
				MethodInfo m = Messages(mb).OnDisable;
				if (m != null) Call(mb, m);
			}
		}

		internal static void OnActiveChanged(GameObject go, bool nowActive)
		{
			if (go.m_IsAsset || go.m_Destroyed) return;
			if (nowActive) Wake(go);
			else Deactivate(go);
		}

		private static void MarkLive(MonoBehaviour mb)
		{
			mb.m_LiveEnabled = true;
			if (!mb.m_Started && !mb.m_StartQueued)
			{
				mb.m_StartQueued = true;
				s_StartQueue.Add(mb);
			}
		}

		internal static void Wake(GameObject go)
		{
			if (s_DeferDepth > 0 || go.m_IsAsset || go.m_Destroyed || !go.activeInHierarchy) return;
			WakeTree(go);
		}

		private static void WakeAll()
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null) Wake(go);
			}
		}

		private static void WakeTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) return;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_Destroyed) WakeBehaviour(mb);
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				GameObject cg = child.m_GameObject;
				if (!cg.m_Destroyed && cg.activeInHierarchy) WakeTree(cg);
			}
		}

		private static void WakeBehaviour(MonoBehaviour mb)
		{
			GameObject go = mb.m_GameObject;
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				if (go.m_PlaceholderDepth < MaxPlaceholderDepth) CorePlaceholders.Fill(mb);
				MethodInfo m = Messages(mb).Awake;
				if (m != null) Call(mb, m);
			}
			if (mb.m_Enabled && !mb.m_LiveEnabled && !mb.m_Destroyed && !go.m_Destroyed && go.activeInHierarchy)
			{
				MarkLive(mb);
				MethodInfo m = Messages(mb).OnEnable;
				if (m != null) Call(mb, m);
			}
		}

		private static void Deactivate(GameObject go)
		{
			List<GameObject> all = new List<GameObject>();
			CollectTree(go.m_Transform, all);
			foreach (GameObject g in all)
			{
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.m_Destroyed) continue;
					if (mb.m_LiveEnabled)
					{
						mb.m_LiveEnabled = false;
						MethodInfo m = Messages(mb).OnDisable;
						if (m != null) Call(mb, m);
					}
					mb.StopAllCoroutines();
				}
			}
		}

		private static void CollectTree(Transform t, List<GameObject> list)
		{
			list.Add(t.m_GameObject);
			foreach (Transform child in t.m_Children.ToArray()) CollectTree(child, list);
		}

		// ---- destruction ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (Object.IsNullOrDestroyed(obj)) return;
			s_DestroyQueue.Add(new DestroyEntry { Target = obj, At = Time.time + Math.Max(0f, delay) });
		}

		private static void ProcessDestroys()
		{
			for (int pass = 0; pass < 16; pass++)
			{
				float now = Time.time;
				List<DestroyEntry> due = s_DestroyQueue.FindAll(e => e.At <= now);
				if (due.Count == 0) return;
				s_DestroyQueue.RemoveAll(e => e.At <= now);
				foreach (DestroyEntry e in due) DestroyNow(e.Target);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNullOrDestroyed(obj)) return;
			Component comp = obj as Component;
			if (obj.m_IsAsset || (comp != null && (object)comp.m_GameObject != null && comp.m_GameObject.m_IsAsset))
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			if (comp != null)
			{
				DestroyComponent(comp);
				return;
			}
			obj.m_Destroyed = true;
		}

		private static void DestroyGameObject(GameObject go)
		{
			List<GameObject> all = new List<GameObject>();
			CollectTree(go.m_Transform, all);
			foreach (GameObject g in all)
			{
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_Destroyed && mb.m_LiveEnabled)
					{
						mb.m_LiveEnabled = false;
						MethodInfo m = Messages(mb).OnDisable;
						if (m != null) Call(mb, m);
					}
				}
			}
			foreach (GameObject g in all)
			{
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.m_Destroyed) continue;
					mb.StopAllCoroutines();
					if (mb.m_Awoken)
					{
						MethodInfo m = Messages(mb).OnDestroy;
						if (m != null) Call(mb, m);
					}
				}
			}
			foreach (GameObject g in all)
			{
				foreach (Component c in g.m_Components) c.m_Destroyed = true;
				g.m_Destroyed = true;
			}
			Transform parent = go.m_Transform.m_Parent;
			if (parent != null) parent.m_Children.Remove(go.m_Transform);
		}

		private static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.m_LiveEnabled)
				{
					mb.m_LiveEnabled = false;
					MethodInfo m = Messages(mb).OnDisable;
					if (m != null) Call(mb, m);
				}
				mb.StopAllCoroutines();
				if (mb.m_Awoken)
				{
					MethodInfo m = Messages(mb).OnDestroy;
					if (m != null) Call(mb, m);
				}
			}
			c.m_Destroyed = true;
			if ((object)c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
		}

		// ---- SendMessage ----

		internal static void SendMessage(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				MethodInfo m = MessageCache.FindMethod(mb.GetType(), methodName, 1);
				object[] args = null;
				if (m != null)
				{
					Type pt = m.GetParameters()[0].ParameterType;
					if (value == null)
					{
						args = new object[] { pt.IsValueType ? Activator.CreateInstance(pt) : null };
					}
					else if (!pt.IsInstanceOfType(value))
					{
						MethodInfo m0 = MessageCache.FindMethod(mb.GetType(), methodName, 0);
						if (m0 != null) m = m0;
						else
						{
							Debug.LogError("Failed to call function " + methodName + " of class " + mb.GetType().Name + ": the argument does not fit.");
							continue;
						}
					}
					else args = new object[] { value };
				}
				else
				{
					m = MessageCache.FindMethod(mb.GetType(), methodName, 0);
				}
				if (m == null) continue;
				received = true;
				try
				{
					m.Invoke(mb, args);
				}
				catch (TargetInvocationException e)
				{
					LogException(e.InnerException ?? e);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}
	}
}
