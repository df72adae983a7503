// Part of the stand-in for Unity's player (the engine is not on this machine). No scene or prefab data exists,
// so the references a scene or prefab would have filled are blank placeholders: once for each game script, before
// its Awake (for an object inactive when its scene loads, or made under an inactive one, at once), each null field that Unity would serialize ([SerializeField] at any access level, or public and neither
// [NonSerialized] nor [HideInInspector]) whose type is GameObject, Transform or a concrete component type gets a
// new child GameObject named after the field, carrying that component; a field of a game script's type that the
// object or one of its parents carries gets that one (the script that owns it), else one that a root object of the
// scene carries (the scene's manager of that kind). A null or empty array or List<> of those types or of an asset
// type (AudioClip, Sprite, Texture ...), and a null one of strings, gets ListLength of them, assets blank, strings
// empty (the code reads such lists by index: the clips of a sound list, the digits of a counter, the parts of a
// prefab list, a list of tips). The child is itself a placeholder. The host stops at a depth of a few levels.
// A placeholder prefab asset's components are filled the same way when they are added (see
// EngineHost.OnComponentAdded), with children outside the scene.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class CorePlaceholders
	{
		private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private const int ListLength = 32;

		private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<MonoBehaviour, object> s_Filled = new System.Runtime.CompilerServices.ConditionalWeakTable<MonoBehaviour, object>();

		// The scripts of an object that does not wake yet (inactive): filled now, as Unity reads them with the scene.
		internal static void FillAll(GameObject go)
		{
			if (go.m_PlaceholderDepth >= EngineHost.MaxPlaceholderDepth) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_Destroyed) Fill(mb);
			}
		}

		internal static void Fill(MonoBehaviour mb)
		{
			GameObject go = mb.m_GameObject;
			if ((object)go == null) return;
			lock (s_Filled)
			{
				if (s_Filled.TryGetValue(mb, out _)) return;
				s_Filled.Add(mb, null);
			}
			foreach (FieldInfo f in FieldsOf(mb.GetType()))
			{
				Type ft = f.FieldType;
				object value = f.GetValue(mb);
				if (value != null && !(value is System.Collections.IList && ((System.Collections.IList)value).Count == 0 && !IsStringList(ft))) continue;
				if (IsReferenceType(ft))
				{
					object filled = Make(go, ft, f.Name);
					if (filled != null && f.GetValue(mb) == null) f.SetValue(mb, filled);
				}
				else if (!Makeable(ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0]))
				{
					// a list of a kind no placeholder stands for (an abstract class): the children the start's prefab table put
					// into the prefab under the field's name and index ("m_Menu0", "m_Menu1" ...), else empty, as Unity reads an empty one
					Type et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
					var held = new List<Component>();
					for (Component c; (c = HeldEntry(go, f.Name + held.Count, et)) != null; ) held.Add(c);
					if (value != null && held.Count == 0) continue;
					System.Collections.IList list = ft.IsArray ? Array.CreateInstance(et, held.Count) : (System.Collections.IList)Activator.CreateInstance(ft);
					for (int i = 0; i < held.Count; i++) { if (ft.IsArray) list[i] = held[i]; else list.Add(held[i]); }
					f.SetValue(mb, list);
				}
				else if (ft.IsArray)
				{
					Type et = ft.GetElementType();
					Array array = Array.CreateInstance(et, ListLength);   // an empty one too: what the initializer left, the scene fills
					for (int i = 0; i < array.Length; i++) array.SetValue(Make(go, et, f.Name + i), i);
					f.SetValue(mb, array);
				}
				else
				{
					System.Collections.IList list = (System.Collections.IList)(value ?? Activator.CreateInstance(ft));
					Type et = ft.GetGenericArguments()[0];
					for (int i = 0; i < ListLength; i++) list.Add(Make(go, et, f.Name + i));
					f.SetValue(mb, list);
				}
			}
		}

		// One placeholder for a field (or an entry of a list field) of a component on go: a blank asset, the game
		// script of that type on go, a parent or a root object, or a new child of go (outside the scene when go is) that is, or
		// carries, what the field's type asks.
		private static object Make(GameObject go, Type ft, string name)
		{
			if (ft == typeof(string)) return string.Empty;
			if (IsAssetType(ft)) return EngineHost.MakePlaceholder(ft, name);
			if (ft != typeof(GameObject) && ft != typeof(Transform) && !GameObject.CanAddForPlaceholder(ft)) return null;
			// A child named after the field, that the start's prefab table put into the prefab: the one the prefab refers to.
			foreach (Transform own in go.m_Transform.m_Children)
			{
				if (own.m_GameObject.name != name) continue;
				if (ft == typeof(GameObject)) return own.m_GameObject;
				if (ft == typeof(Transform)) return own;
				Component held = own.m_GameObject.FindComponent(ft);
				if (held != null) return held;
			}
			// A prefab the field refers to that the start's prefab table holds under the field's name: a prefab asset of its own.
			// (held under its owner's name and its own, "Owner/Name", where the name alone stands for others too; a field of a
			// component type gets that component of the prefab)
			if (EngineHost.s_Prefabs.ContainsKey(go.name + "/" + name)) { Object owned = EngineHost.MakePlaceholder(ft, go.name + "/" + name); owned.name = name; return owned; }
			if (ft == typeof(GameObject) && EngineHost.s_Prefabs.ContainsKey(name)) return EngineHost.MakePlaceholder(ft, name);
			// A field named for a prefab of its script (m_XPrefab of type X) that the table holds under the script's name: that prefab asset.
			if (name.EndsWith(ft.Name + "Prefab") && EngineHost.s_Prefabs.ContainsKey(ft.Name)) return EngineHost.MakePlaceholder(ft, ft.Name);
			if (typeof(MonoBehaviour).IsAssignableFrom(ft) && ft.Assembly != typeof(MonoBehaviour).Assembly)
			{
				for (Transform t = go.m_Transform; t != null; t = t.m_Parent)
				{
					Component owner = t.m_GameObject.FindComponent(ft);
					if (owner != null) return owner;
				}
				foreach (GameObject root in EngineHost.SceneObjects())
				{
					if (root.m_Destroyed || root.m_Transform.m_Parent != null) continue;
					Component manager = root.FindComponent(ft);
					if (manager != null && !manager.m_AddedByCode) return manager;
				}
			}
			// An object the prefab holds under the field's name (the start's prefab table) is the one the field points at.
			GameObject named = Held(go.m_Transform, name);
			if (named != null) return ft == typeof(GameObject) ? named : ft == typeof(Transform) ? named.m_Transform : (object)(named.FindComponent(ft) ?? named.AddComponentCore(ft, true));
			// A script that keeps one instance of itself (X : Base<X>, a singleton) is not made again: a second one would destroy
			// itself and clear the first one's registration. The field stays empty until the one instance exists.
			if (IsSelfSingleton(ft)) return null;
			GameObject child = new GameObject(name, go.m_IsAsset);
			child.IsPlaceholder = true;
			child.m_PlaceholderDepth = go.m_PlaceholderDepth + 1;
			child.m_Transform.SetParent(go.m_Transform, false);
			if (ft == typeof(GameObject)) return child;
			if (ft == typeof(Transform)) return child.m_Transform;
			Component added = child.AddComponentCore(ft, true);
			if (!go.m_IsAsset && !child.activeInHierarchy) FillAll(child);
			return added;
		}

		private static bool IsSelfSingleton(Type ft)
		{
			for (Type t = ft.BaseType; t != null; t = t.BaseType)
				if (t.IsGenericType && Array.IndexOf(t.GetGenericArguments(), ft) >= 0) return true;
			return false;
		}

		private static Component HeldEntry(GameObject go, string name, Type type)
		{
			foreach (Transform own in go.m_Transform.m_Children)
				if (own.m_GameObject.name == name) return own.m_GameObject.FindComponent(type);
			return null;
		}

		private static GameObject Held(Transform t, string name)
		{
			foreach (Transform c in t.m_Children)
			{
				if (!c.m_GameObject.IsPlaceholder && c.m_GameObject.name == name) return c.m_GameObject;
				GameObject deeper = Held(c, name);
				if (deeper != null) return deeper;
			}
			return null;
		}

		// What Make can stand a placeholder for.
		private static bool Makeable(Type ft)
		{
			return ft == typeof(string) || IsAssetType(ft) || ft == typeof(GameObject) || ft == typeof(Transform) || GameObject.CanAddForPlaceholder(ft);
		}

		// The fields of a game script that a placeholder may fill (the library stand-ins in this assembly are left alone).
		private static FieldInfo[] FieldsOf(Type type)
		{
			lock (s_Fields)
			{
				FieldInfo[] fields;
				if (s_Fields.TryGetValue(type, out fields)) return fields;
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != null && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(Flags))
					{
						if (f.IsInitOnly || f.IsLiteral || !IsSerialized(f)) continue;
						Type ft = f.FieldType;
						if (IsReferenceType(ft) || IsReferenceList(ft)) list.Add(f);
					}
				}
				fields = list.ToArray();
				s_Fields[type] = fields;
				return fields;
			}
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic) return false;
			if (f.IsDefined(typeof(SerializeField), true)) return true;
			return f.IsPublic && !f.IsNotSerialized && !f.IsDefined(typeof(HideInInspector), true);
		}

		private static bool IsReferenceType(Type t)
		{
			return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
		}

		// An asset a scene refers to: an Object that is neither in a scene (GameObject, Component) nor abstract.
		private static bool IsAssetType(Type t)
		{
			return typeof(Object).IsAssignableFrom(t) && !IsReferenceType(t) && !t.IsAbstract && t != typeof(Object);
		}

		private static bool IsStringList(Type t)
		{
			return t == typeof(string[]) || t == typeof(List<string>);
		}

		private static bool IsReferenceList(Type t)
		{
			Type et;
			if (t.IsArray) { if (t.GetArrayRank() != 1) return false; et = t.GetElementType(); }
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) et = t.GetGenericArguments()[0];
			else return false;
			return IsReferenceType(et) || IsAssetType(et) || et == typeof(string);
		}
	}
}
