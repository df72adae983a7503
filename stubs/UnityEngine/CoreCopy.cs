// Part of the stand-in for Unity's player (the engine is not on this machine): Object.Instantiate. A GameObject
// is copied with its hierarchy (names, tags, active flags, local transform values) and its components; a
// component's fields are copied as Unity's serialization would copy them (the fields Unity serializes for a game
// script, every field for a library stand-in of this assembly), and references to objects inside the copied
// hierarchy point at their copies. The copy wakes (Awake, OnEnable) once it is whole.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Copies objects for Instantiate: a GameObject (or a component's GameObject) is first rebuilt
	/// whole by CopyTree, which records each original-to-copy pair in a reference map, and only
	/// then are component fields copied, so a reference to any object of the hierarchy, even a
	/// later sibling, points at its copy while outside objects stay shared. EngineHost.s_DeferDepth
	/// is raised for the whole copy and lowered in finally before EngineHost.Wake runs on the
	/// finished copy. Lists, arrays and serializable classes are copied deeply up to MaxDepth
	/// levels, and deeper values are shared with the original. A seen map per field keeps shared or
	/// cyclic instances shared in the copy. An object outside any GameObject is copied field by
	/// field by CopyAsset.
	/// </summary>
	internal static class CoreCopy
	{
		private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private const int MaxDepth = 8;

		private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceGo = original as GameObject;
			Component sourceComp = original as Component;
			if ((object)sourceGo == null && (object)sourceComp != null) sourceGo = sourceComp.m_GameObject;
			if ((object)sourceGo == null)
			{
				return CopyAsset(original);
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy;
			EngineHost.s_DeferDepth++;
			try
			{
				copy = CopyTree(sourceGo, null, map, pairs);
				copy.name = sourceGo.name + "(Clone)";
				foreach (KeyValuePair<Component, Component> p in pairs)
				{
					CopyFields(p.Key, p.Value, map, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
				}
				if (position.HasValue) copy.m_Transform.position = position.Value;
				if (rotation.HasValue) copy.m_Transform.rotation = rotation.Value;
			}
			finally
			{
				EngineHost.s_DeferDepth--;
			}
			EngineHost.Wake(copy);
			if ((object)sourceComp != null)
			{
				object c;
				return map.TryGetValue(sourceComp, out c) ? (Object)c : null;
			}
			return copy;
		}

		private static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name);
			map[src] = dst;
			map[src.m_Transform] = dst.m_Transform;
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.tag = src.tag;
			dst.IsPlaceholder = src.IsPlaceholder;
			dst.m_PlaceholderDepth = src.m_PlaceholderDepth;
			Transform st = src.m_Transform, dt = dst.m_Transform;
			if (parent != null)
			{
				dt.m_Parent = parent;
				parent.m_Children.Add(dt);
			}
			dt.m_LocalPosition = st.m_LocalPosition;
			dt.m_LocalRotation = st.m_LocalRotation;
			dt.m_LocalScale = st.m_LocalScale;
			dt.m_HasEulerHint = st.m_HasEulerHint;
			dt.m_EulerHint = st.m_EulerHint;
			foreach (Component c in src.m_Components.ToArray())
			{
				if (c.m_Destroyed || c is Transform) continue;
				Component d = dst.AddComponentCore(c.GetType(), false);
				if (d == null) continue;
				map[c] = d;
				pairs.Add(new KeyValuePair<Component, Component>(c, d));
			}
			foreach (Transform child in st.m_Children.ToArray())
			{
				if (!child.m_GameObject.m_Destroyed) CopyTree(child.m_GameObject, dt, map, pairs);
			}
			return dst;
		}

		private static Object CopyAsset(Object original)
		{
			Type type = original.GetType();
			Object copy;
			try
			{
				copy = (Object)Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				copy = (Object)RuntimeHelpers.GetUninitializedObject(type);
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			CopyFields(original, copy, map, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
			copy.name = original.name + "(Clone)";
			return copy;
		}

		private static bool IsStub(Type t)
		{
			return t.Assembly == typeof(Object).Assembly;
		}

		// The fields copied for a type, down to (not including) the engine's own base classes.
		private static FieldInfo[] FieldsOf(Type type)
		{
			lock (s_Fields)
			{
				FieldInfo[] fields;
				if (s_Fields.TryGetValue(type, out fields)) return fields;
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
					&& t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform) && t != typeof(GameObject); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(Flags))
					{
						if (f.IsStatic || f.IsLiteral || f.IsInitOnly) continue;
						if (!IsStub(t))
						{
							if (!CorePlaceholders.IsSerialized(f) || !IsSerializableType(f.FieldType, 0)) continue;
						}
						list.Add(f);
					}
				}
				fields = list.ToArray();
				s_Fields[type] = fields;
				return fields;
			}
		}

		// The field types Unity serializes.
		private static bool IsSerializableType(Type t, int depth)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsInterface || t == typeof(object)) return false;
			if (t.IsArray) return depth == 0 && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), 1);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return depth == 0 && IsSerializableType(t.GetGenericArguments()[0], 1);
			if (IsStub(t)) return true;
			if (t.Assembly == typeof(object).Assembly) return false;
			return t.IsSerializable && !t.IsAbstract;
		}

		private static void CopyFields(object src, object dst, Dictionary<object, object> objects, Dictionary<object, object> seen)
		{
			if (src is Behaviour)
			{
				((Behaviour)dst).m_Enabled = ((Behaviour)src).m_Enabled;
			}
			foreach (FieldInfo f in FieldsOf(src.GetType()))
			{
				object v = f.GetValue(src);
				if (v == null && !typeof(Object).IsAssignableFrom(f.FieldType) && !f.FieldType.IsValueType)
				{
					continue;   // the copy keeps what its own initializer gave it
				}
				f.SetValue(dst, CopyValue(v, objects, seen, 0));
			}
		}

		private static object CopyValue(object v, Dictionary<object, object> objects, Dictionary<object, object> seen, int depth)
		{
			if (v == null) return null;
			Object o = v as Object;
			if ((object)o != null)
			{
				object mapped;
				return objects.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is decimal || v is Delegate) return v;
			if (t.IsValueType) return v;
			if (depth >= MaxDepth) return v;
			object done;
			if (seen.TryGetValue(v, out done)) return done;
			Array arr = v as Array;
			if (arr != null)
			{
				if (arr.Rank != 1) return v;
				Array a = Array.CreateInstance(t.GetElementType(), arr.Length);
				seen[v] = a;
				for (int i = 0; i < arr.Length; i++) a.SetValue(CopyValue(arr.GetValue(i), objects, seen, depth + 1), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)v;
				IList list = (IList)Activator.CreateInstance(t, src.Count);
				seen[v] = list;
				foreach (object item in src) list.Add(CopyValue(item, objects, seen, depth + 1));
				return list;
			}
			if (!IsStub(t) && !(t.IsSerializable && t.Assembly != typeof(object).Assembly)) return v;
			if (t.Assembly == typeof(object).Assembly) return v;
			object copy;
			try
			{
				copy = Activator.CreateInstance(t, true);
			}
			catch (Exception)
			{
				copy = RuntimeHelpers.GetUninitializedObject(t);
			}
			seen[v] = copy;
			foreach (FieldInfo f in FieldsOf(t))
			{
				object fv = f.GetValue(v);
				if (fv == null && !typeof(Object).IsAssignableFrom(f.FieldType) && !f.FieldType.IsValueType) continue;
				f.SetValue(copy, CopyValue(fv, objects, seen, depth + 1));
			}
			return copy;
		}
	}
}
