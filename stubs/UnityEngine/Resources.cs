// Stand-in for Unity's UnityEngine.Resources and UnityEngine.TextAsset (the engine is not on this machine).
// A data file under EngineHost.ResourcesPath (the path plus .xml, .txt, .bytes, .json or .csv) loads as a
// TextAsset. No prefab or art exists, so anything else loads as a blank placeholder of the type asked: a
// GameObject prefab asset (outside the scene, marked as a placeholder, so its copies add the components asked
// of them), the component of such a prefab, or a blank instance of another asset type. Loads are kept, as
// Unity keeps a loaded asset, until EngineHost.Reset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private byte[] m_Bytes = new byte[0];
		private string m_Text;

		public TextAsset()
		{
		}

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			m_Bytes = bytes ?? new byte[0];
		}

		public string text
		{
			get
			{
				if (m_Text == null)
				{
					using (StreamReader r = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true))
					{
						m_Text = r.ReadToEnd();
					}
				}
				return m_Text;
			}
		}

		public override string ToString() { return text; }
	}

	public static class Resources
	{
		private static readonly string[] s_DataExtensions = { ".xml", ".txt", ".bytes", ".json", ".csv" };
		private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			Type type = systemTypeInstance ?? typeof(Object);
			if (type == typeof(Object) || typeof(TextAsset).IsAssignableFrom(type))
			{
				TextAsset data = LoadData(path);
				if (data != null) return data;
			}
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				return LoadPrefab(path);
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				return LoadPrefab(path).GetComponent(type);
			}
			if (!typeof(Object).IsAssignableFrom(type)) return null;
			string key = type.FullName + ":" + path;
			Object asset;
			if (!s_Loaded.TryGetValue(key, out asset))
			{
				asset = EngineHost.MakePlaceholder(type, LastSegment(path));
				if (asset != null) s_Loaded[key] = asset;
			}
			return asset;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> list = new List<T>();
			if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
			{
				string dir = Path.Combine(EngineHost.ResourcesPath, path);
				if (Directory.Exists(dir))
				{
					foreach (string file in Directory.GetFiles(dir))
					{
						string ext = Path.GetExtension(file).ToLowerInvariant();
						if (Array.IndexOf(s_DataExtensions, ext) < 0) continue;
						string rel = path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(file);
						T t = LoadData(rel) as T;
						if (t != null) list.Add(t);
					}
				}
				else
				{
					T t = LoadData(path) as T;
					if (t != null) list.Add(t);
				}
			}
			return list.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.m_Progress = 1f;
			op.m_IsDone = true;
			return op;
		}

		private static TextAsset LoadData(string path)
		{
			string key = "data:" + path;
			Object cached;
			if (s_Loaded.TryGetValue(key, out cached)) return (TextAsset)cached;
			string root = EngineHost.ResourcesPath;
			if (string.IsNullOrEmpty(root)) return null;
			foreach (string ext in s_DataExtensions)
			{
				string file = Path.Combine(root, path + ext);
				if (File.Exists(file))
				{
					TextAsset asset = new TextAsset(LastSegment(path), File.ReadAllBytes(file));
					s_Loaded[key] = asset;
					return asset;
				}
			}
			return null;
		}

		private static GameObject LoadPrefab(string path)
		{
			string key = "prefab:" + path;
			Object cached;
			if (s_Loaded.TryGetValue(key, out cached) && !cached.m_Destroyed) return (GameObject)cached;
			GameObject go = (GameObject)EngineHost.MakePlaceholder(typeof(GameObject), LastSegment(path));
			s_Loaded[key] = go;
			return go;
		}

		private static string LastSegment(string path)
		{
			int i = path.LastIndexOf('/');
			return i < 0 ? path : path.Substring(i + 1);
		}

		internal static void Clear()
		{
			s_Loaded.Clear();
		}
	}
}
