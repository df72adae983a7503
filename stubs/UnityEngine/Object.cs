// Stand-in for Unity's UnityEngine.Object (the engine is not on this machine): the base of every engine object.
// Written from the callers: name, GetInstanceID, Instantiate (a copy of the object and its hierarchy),
// Destroy (at the end of the frame, or after t seconds), DestroyImmediate, DontDestroyOnLoad, and Unity's
// comparison with null, which is true once an object is destroyed.
using System;

namespace UnityEngine
{
	public class Object
	{
		private static int s_NextInstanceId;

		internal readonly int m_InstanceId;
		internal bool m_Destroyed;
		internal bool m_IsAsset;   // an asset (a prefab from Resources, a placeholder asset): outside the scene
		private string m_Name;

		public Object()
		{
			m_InstanceId = System.Threading.Interlocked.Increment(ref s_NextInstanceId);
		}

		public string name
		{
			get { return GetNameCore(); }
			set { SetNameCore(value); }
		}

		internal virtual string GetNameCore() { return m_Name ?? string.Empty; }
		internal virtual void SetNameCore(string value) { m_Name = value; }

		public int GetInstanceID() { return m_InstanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public override int GetHashCode() { return m_InstanceId; }

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}

		internal static bool IsNullOrDestroyed(Object o) { return (object)o == null || o.m_Destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNullOrDestroyed(x);
			bool yNull = IsNullOrDestroyed(y);
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object exists) { return !IsNullOrDestroyed(exists); }

		// ---- Instantiate ----

		public static Object Instantiate(Object original)
		{
			return CoreCopy.Instantiate(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return CoreCopy.Instantiate(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)CoreCopy.Instantiate(original, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)CoreCopy.Instantiate(original, position, rotation);
		}

		// ---- Destroy ----

		public static void Destroy(Object obj)
		{
			EngineHost.ScheduleDestroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			EngineHost.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			EngineHost.DestroyNow(obj);
		}

		/// <summary>Every loaded, active component of that type (the start lists what is on the screen with it).</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new System.Collections.Generic.List<Object>();
			foreach (GameObject go in EngineHost.SceneObjects())
				if (!go.m_Destroyed && go.activeInHierarchy)
					foreach (Component c in go.GetComponents<Component>())
						if (type.IsInstanceOfType(c)) found.Add(c);
			return found.ToArray();
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null)
			{
				Component c = target as Component;
				if ((object)c != null) go = c.gameObject;
			}
			if ((object)go == null) return;
			go.transform.root.gameObject.m_DontDestroyOnLoad = true;
		}
	}
}
