// Stand-in for Unity's UnityEngine.PlayerPrefs (the engine is not on this machine): typed key/value settings kept in
// "PlayerPrefs.txt" (JSON: key -> {"type": "int"|"float"|"string", "value": ...}) under Application.persistentDataPath.
// Loaded the first time it is used and again whenever that path changes; written on every change and on Save().
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Unity's PlayerPrefs also has DeleteAll. This one does not, so keys can only be removed one
	/// at a time with DeleteKey.
	/// </summary>
	public static class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs.txt";

		private static readonly object s_Lock = new object();
		private static Dictionary<string, object> s_Values = new Dictionary<string, object>();
		private static string s_LoadedDir;

		private static string CurrentDir()
		{
			string dir = Application.persistentDataPath;
			return string.IsNullOrEmpty(dir) ? "." : dir;
		}

		// Loads the file when the folder is new to us (first use, or the path was pointed elsewhere).
		private static void Ensure()
		{
			string dir = CurrentDir();
			if (s_LoadedDir == dir) return;
			s_LoadedDir = dir;
			s_Values = new Dictionary<string, object>();
			string path = Path.Combine(dir, FileName);
			if (!File.Exists(path)) return;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path, Encoding.UTF8)))
				{
					foreach (JsonProperty p in doc.RootElement.EnumerateObject())
					{
						string type = p.Value.GetProperty("type").GetString();
						JsonElement v = p.Value.GetProperty("value");
						if (type == "int") s_Values[p.Name] = v.GetInt32();
						else if (type == "float") s_Values[p.Name] = v.GetSingle();
						else s_Values[p.Name] = v.GetString() ?? string.Empty;
					}
				}
			}
			catch (Exception e)
			{
				Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + e.Message);
			}
		}

		private static void Write()
		{
			string dir = CurrentDir();
			Directory.CreateDirectory(dir);
			string path = Path.Combine(dir, FileName);
			using (MemoryStream ms = new MemoryStream())
			{
				using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true }))
				{
					w.WriteStartObject();
					foreach (KeyValuePair<string, object> kv in s_Values)
					{
						w.WriteStartObject(kv.Key);
						if (kv.Value is int)
						{
							w.WriteString("type", "int");
							w.WriteNumber("value", (int)kv.Value);
						}
						else if (kv.Value is float)
						{
							w.WriteString("type", "float");
							w.WriteNumber("value", (float)kv.Value);
						}
						else
						{
							w.WriteString("type", "string");
							w.WriteString("value", (string)kv.Value);
						}
						w.WriteEndObject();
					}
					w.WriteEndObject();
				}
				string tmp = path + ".tmp";
				File.WriteAllBytes(tmp, ms.ToArray());
				File.Move(tmp, path, true);
			}
		}

		private static void Set(string key, object value)
		{
			lock (s_Lock)
			{
				Ensure();
				s_Values[key] = value;
				Write();
			}
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

		public static int GetInt(string key, int defaultValue)
		{
			lock (s_Lock)
			{
				Ensure();
				object v;
				if (s_Values.TryGetValue(key, out v) && v is int) return (int)v;
				return defaultValue;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static float GetFloat(string key, float defaultValue)
		{
			lock (s_Lock)
			{
				Ensure();
				object v;
				if (s_Values.TryGetValue(key, out v) && v is float) return (float)v;
				return defaultValue;
			}
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }

		public static string GetString(string key, string defaultValue)
		{
			lock (s_Lock)
			{
				Ensure();
				object v;
				if (s_Values.TryGetValue(key, out v) && v is string) return (string)v;
				return defaultValue;
			}
		}

		public static string GetString(string key) { return GetString(key, string.Empty); }

		public static bool HasKey(string key)
		{
			lock (s_Lock)
			{
				Ensure();
				return s_Values.ContainsKey(key);
			}
		}

		public static void DeleteKey(string key)
		{
			lock (s_Lock)
			{
				Ensure();
				if (s_Values.Remove(key)) Write();
			}
		}

		public static void Save()
		{
			lock (s_Lock)
			{
				Ensure();
				Write();
			}
		}
	}
}
