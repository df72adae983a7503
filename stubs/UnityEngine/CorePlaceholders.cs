// Part of the stand-in for Unity's player (the engine is not on this machine). No scene or prefab data exists,
// so the references a scene or prefab would have filled are blank placeholders: before a game script's Awake,
// each null field that Unity would serialize ([SerializeField] at any access level, or public and neither
// [NonSerialized] nor [HideInInspector]) whose type is GameObject, Transform or a concrete component type gets a
// new child GameObject named after the field, carrying that component; a null array or List<> of those types
// becomes empty. The child is itself a placeholder. The host stops at a depth of a few levels.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class CorePlaceholders
	{
		private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		internal static void Fill(MonoBehaviour mb)
		{
			GameObject go = mb.m_GameObject;
			if ((object)go == null) return;
			foreach (FieldInfo f in FieldsOf(mb.GetType()))
			{
				Type ft = f.FieldType;
				object value = f.GetValue(mb);
				if (value != null) continue;
				if (IsReferenceType(ft))
				{
					if (ft != typeof(GameObject) && ft != typeof(Transform) && !GameObject.CanAddForPlaceholder(ft)) continue;
					GameObject child = new GameObject(f.Name);
					child.IsPlaceholder = true;
					child.m_PlaceholderDepth = go.m_PlaceholderDepth + 1;
					child.m_Transform.SetParent(go.m_Transform, false);
					object filled;
					if (ft == typeof(GameObject)) filled = child;
					else if (ft == typeof(Transform)) filled = child.m_Transform;
					else filled = child.AddComponentCore(ft, true);
					if (filled != null && f.GetValue(mb) == null) f.SetValue(mb, filled);
				}
				else if (ft.IsArray)
				{
					f.SetValue(mb, Array.CreateInstance(ft.GetElementType(), 0));
				}
				else
				{
					f.SetValue(mb, Activator.CreateInstance(ft));
				}
			}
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

		private static bool IsReferenceList(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && IsReferenceType(t.GetElementType());
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && IsReferenceType(t.GetGenericArguments()[0]);
		}
	}
}
