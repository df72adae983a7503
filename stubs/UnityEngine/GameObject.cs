// Stand-in for Unity's UnityEngine.GameObject (the engine is not on this machine): an object of the scene that
// holds a Transform and components. Written from the callers: ctors, transform, SetActive / activeSelf /
// activeInHierarchy, AddComponent (also Unity 4's by class name), GetComponent* (also by type name), static Find
// (by name or "a/b/c" path, active objects only), FindWithTag, tag, SendMessage. A GameObject marked as a
// placeholder (a prefab from Resources, its copies, the blank objects that stand in for scene references)
// answers GetComponent for a component type it lacks by adding that component to itself, since no scene or
// prefab data exists.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_DontDestroyOnLoad;
		internal int m_PlaceholderDepth;
		private string m_Tag = "Untagged";

		/// <summary>Host: true for a blank object that stands in for prefab or scene data (see the file header).</summary>
		public bool IsPlaceholder { get; set; }

		public GameObject() : this("New Game Object", EngineHost.s_BuildingPrefab) { }

		public GameObject(string name) : this(name, EngineHost.s_BuildingPrefab) { }

		internal GameObject(string name, bool asset)
		{
			SetNameCore(name);
			m_IsAsset = asset;
			Component.s_PendingOwner = this;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!asset) EngineHost.RegisterObject(this);
		}

		public GameObject gameObject { get { return this; } }

		public Transform transform { get { return m_Transform; } }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
				{
					if (!t.m_GameObject.m_ActiveSelf) return false;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (was != now) EngineHost.OnActiveChanged(this, now);
		}

		public string tag
		{
			get { return m_Tag; }
			// Any string is accepted as a tag here, and null becomes "Untagged"; Unity accepts
			// only tags defined in the project and reports an error for any other.
			set { m_Tag = value ?? "Untagged"; }
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = AddComponentCore(componentType, true);
			if (c != null && EngineHost.s_DeferDepth == 0 && !EngineHost.s_BuildingPrefab) c.m_AddedByCode = true;
			return c;
		}

		public Component AddComponent(string className)
		{
			Type t = EngineHost.FindTypeByName(className);
			if (t == null)
			{
				Debug.LogError("AddComponent asking for invalid class name '" + className + "'");
				return null;
			}
			return AddComponentCore(t, true);
		}

		internal Component AddComponentCore(Type componentType, bool addRequired)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType))
			{
				Debug.LogError("AddComponent asking for invalid type " + componentType);
				return null;
			}
			if (componentType == typeof(Transform))
			{
				return m_Transform;
			}
			if (componentType.IsAbstract || componentType.IsInterface || componentType.ContainsGenericParameters)
			{
				Debug.LogError("Cannot add component of abstract type " + componentType.Name + " to " + name);
				return null;
			}
			if (addRequired)
			{
				foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				{
					foreach (Type r in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					{
						if (r != null && FindComponent(r) == null) AddComponentCore(r, true);
					}
				}
			}
			Component c;
			Component.s_PendingOwner = this;
			try
			{
				c = (Component)Activator.CreateInstance(componentType, true);
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				Component.s_PendingOwner = null;
				EngineHost.LogException(e.InnerException ?? e);
				return null;
			}
			catch (MissingMethodException)
			{
				Component.s_PendingOwner = null;
				Debug.LogError("Cannot add component " + componentType.Name + " to " + name + ": it has no parameterless constructor.");
				return null;
			}
			Component.s_PendingOwner = null;
			c.m_GameObject = this;
			m_Components.Add(c);
			EngineHost.OnComponentAdded(c);
			return c;
		}

		internal Component FindComponent(Type type)
		{
			for (int i = 0; i < m_Components.Count; i++)
			{
				Component c = m_Components[i];
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		// A placeholder adds a component type it lacks (a concrete component type only).
		private Component FindOrAddForPlaceholder(Type type)
		{
			Component c = FindComponent(type);
			if (c == null && IsPlaceholder && !m_Destroyed && CanAddForPlaceholder(type))
			{
				c = AddComponentCore(type, true);
			}
			// Asked for an abstract base (a popup loaded as PopupBase): a prefab named after a script of that kind carries that script.
			else if (c == null && IsPlaceholder && !m_Destroyed && type != null && type.IsAbstract)
			{
				Type named = EngineHost.FindTypeByName(name);
				if (named != null && type.IsAssignableFrom(named) && CanAddForPlaceholder(named)) c = AddComponentCore(named, true);
			}
			return c;
		}

		internal static bool CanAddForPlaceholder(Type type)
		{
			return type != null && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
				&& !type.ContainsGenericParameters && type != typeof(Component) && type != typeof(Behaviour)
				&& type != typeof(MonoBehaviour) && type != typeof(Transform);
		}

		public T GetComponent<T>()
		{
			Component c = FindOrAddForPlaceholder(typeof(T));
			return c == null ? default(T) : (T)(object)c;
		}

		public Component GetComponent(Type type)
		{
			return FindOrAddForPlaceholder(type);
		}

		public Component GetComponent(string type)
		{
			for (int i = 0; i < m_Components.Count; i++)
			{
				Component c = m_Components[i];
				if (!c.m_Destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
			}
			if (IsPlaceholder)
			{
				Type t = EngineHost.FindTypeByName(type);
				if (t != null && CanAddForPlaceholder(t)) return AddComponentCore(t, true);
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			for (int i = 0; i < m_Components.Count; i++)
			{
				Component c = m_Components[i];
				if (!c.m_Destroyed && c is T) list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			Component c = FindInChildren(m_Transform, typeof(T), includeInactive);
			// a placeholder (this, or the first placeholder under it: a blank prefab put under a made object) carries what is asked
			GameObject holder = IsPlaceholder ? this : FindPlaceholder(m_Transform, includeInactive);
			if (c == null && holder != null && !m_Destroyed && CanAddForPlaceholder(typeof(T)))
			{
				c = holder.AddComponentCore(typeof(T), true);
			}
			return c == null ? default(T) : (T)(object)c;
		}

		private static GameObject FindPlaceholder(Transform t, bool includeInactive)
		{
			for (int i = 0; i < t.m_Children.Count; i++)
			{
				GameObject go = t.m_Children[i].m_GameObject;
				if (!includeInactive && !go.activeInHierarchy) continue;
				if (go.IsPlaceholder) return go;
				go = FindPlaceholder(go.m_Transform, includeInactive);
				if (go != null) return go;
			}
			return null;
		}

		private static Component FindInChildren(Transform t, Type type, bool includeInactive)
		{
			GameObject go = t.m_GameObject;
			if (!includeInactive && !go.activeInHierarchy) return null;
			Component c = go.FindComponent(type);
			if (c != null) return c;
			for (int i = 0; i < t.m_Children.Count; i++)
			{
				c = FindInChildren(t.m_Children[i], type, includeInactive);
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(m_Transform, list, includeInactive);
			return list.ToArray();
		}

		private static void CollectInChildren<T>(Transform t, List<T> list, bool includeInactive)
		{
			GameObject go = t.m_GameObject;
			if (!includeInactive && !go.activeInHierarchy) return;
			for (int i = 0; i < go.m_Components.Count; i++)
			{
				Component c = go.m_Components[i];
				if (!c.m_Destroyed && c is T) list.Add((T)(object)c);
			}
			for (int i = 0; i < t.m_Children.Count; i++)
			{
				CollectInChildren(t.m_Children[i], list, includeInactive);
			}
		}

		// ---- messages ----

		public void SendMessage(string methodName, object value)
		{
			EngineHost.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			EngineHost.SendMessage(this, methodName, value, true, options);
		}

		// ---- finding ----

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (go.m_Destroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go.m_Transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0; i--)
				{
					t = t.m_Parent;
					if (t == null || t.m_GameObject.name != parts[i]) { ok = false; break; }
				}
				if (ok && rooted && t.m_Parent != null) ok = false;
				if (ok) return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				// An undefined tag simply matches nothing and gives null in this stub, unlike
				// Unity, which throws for a tag that is not defined in the project.
				if (!go.m_Destroyed && go.m_Tag == tag && go.activeInHierarchy) return go;
			}
			return null;
		}
	}
}
