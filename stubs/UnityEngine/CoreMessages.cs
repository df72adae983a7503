// Part of the stand-in for Unity's player (the engine is not on this machine): finds the message methods of a
// script type (Awake, Start, Update ... and SendMessage / StartCoroutine / Invoke targets) by reflection, at any
// access level, through the base classes, and keeps them per type.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal sealed class MessageCache
	{
		private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static readonly Dictionary<Type, MessageCache> s_ByType = new Dictionary<Type, MessageCache>();
		private static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

		internal MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, OnApplicationQuit;

		internal static MessageCache For(Type type)
		{
			lock (s_ByType)
			{
				MessageCache m;
				if (!s_ByType.TryGetValue(type, out m))
				{
					m = new MessageCache();
					m.Awake = FindMethod(type, "Awake", 0);
					m.OnEnable = FindMethod(type, "OnEnable", 0);
					m.Start = FindMethod(type, "Start", 0);
					m.FixedUpdate = FindMethod(type, "FixedUpdate", 0);
					m.Update = FindMethod(type, "Update", 0);
					m.LateUpdate = FindMethod(type, "LateUpdate", 0);
					m.OnGUI = FindMethod(type, "OnGUI", 0);
					m.OnDisable = FindMethod(type, "OnDisable", 0);
					m.OnDestroy = FindMethod(type, "OnDestroy", 0);
					m.OnApplicationQuit = FindMethod(type, "OnApplicationQuit", 0);
					s_ByType[type] = m;
				}
				return m;
			}
		}

		// The most derived instance method of that name with that many parameters, declared below MonoBehaviour.
		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			if (name == null) return null;
			string key = type.AssemblyQualifiedName + "|" + name + "|" + parameterCount;
			lock (s_Methods)
			{
				MethodInfo found;
				if (s_Methods.TryGetValue(key, out found)) return found;
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				{
					foreach (MethodInfo mi in t.GetMethods(Flags))
					{
						if (mi.Name != name || mi.IsGenericMethodDefinition || mi.GetParameters().Length != parameterCount) continue;
						found = mi;
						break;
					}
					if (found != null) break;
				}
				s_Methods[key] = found;
				return found;
			}
		}
	}
}
