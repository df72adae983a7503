// Stand-in for Unity's UnityEngine.Component and UnityEngine.Behaviour (the engine is not on this machine):
// a part of a GameObject. Written from the callers: gameObject, transform, name, tag, the GetComponent* family
// (forwarded to the GameObject), and Behaviour.enabled / isActiveAndEnabled, whose changes run
// OnEnable / OnDisable through the host's player loop.
using System;

namespace UnityEngine
{
	public partial class Component : Object
	{
		[ThreadStatic] internal static GameObject s_PendingOwner;

		internal GameObject m_GameObject;
		// Added by the game's code as it runs (AddComponent outside a scene's or prefab's making): no scene or prefab field refers to it.
		internal bool m_AddedByCode;

		public Component()
		{
			m_GameObject = s_PendingOwner;
			s_PendingOwner = null;
		}

		public GameObject gameObject { get { return m_GameObject; } }

		public Transform transform { get { return (object)m_GameObject == null ? null : m_GameObject.m_Transform; } }

		internal override string GetNameCore()
		{
			return (object)m_GameObject == null ? base.GetNameCore() : m_GameObject.name;
		}

		internal override void SetNameCore(string value)
		{
			if ((object)m_GameObject == null) base.SetNameCore(value);
			else m_GameObject.name = value;
		}

		public string tag
		{
			get { return (object)m_GameObject == null ? "Untagged" : m_GameObject.tag; }
			set { if ((object)m_GameObject != null) m_GameObject.tag = value; }
		}

		public T GetComponent<T>()
		{
			return (object)m_GameObject == null ? default(T) : m_GameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return (object)m_GameObject == null ? null : m_GameObject.GetComponent(type);
		}

		public Component GetComponent(string type)
		{
			return (object)m_GameObject == null ? null : m_GameObject.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return (object)m_GameObject == null ? new T[0] : m_GameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return (object)m_GameObject == null ? default(T) : m_GameObject.GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (object)m_GameObject == null ? default(T) : m_GameObject.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return (object)m_GameObject == null ? new T[0] : m_GameObject.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return (object)m_GameObject == null ? new T[0] : m_GameObject.GetComponentsInChildren<T>(includeInactive);
		}

	}

	public partial class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				EngineHost.OnEnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_Enabled && (object)m_GameObject != null && m_GameObject.activeInHierarchy; }
		}
	}
}
