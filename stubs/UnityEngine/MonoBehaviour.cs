// Stand-in for Unity's UnityEngine.MonoBehaviour (the engine is not on this machine): the base of the game's
// scripts. The host's player loop (EngineHost) calls its messages (Awake, OnEnable, Start, Update, LateUpdate,
// FixedUpdate, OnGUI, OnDisable, OnDestroy) by reflection. Written from the callers: StartCoroutine (an IEnumerator, or a
// method by name with an optional argument), StopCoroutine, StopAllCoroutines, print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public partial class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_LiveEnabled;   // OnEnable ran and OnDisable has not yet
		internal bool m_StartQueued;
		internal MessageCache m_Messages;
		internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutineCore(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null, false);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			return StartCoroutine(methodName, value, true);
		}

		private Coroutine StartCoroutine(string methodName, object value, bool hasValue)
		{
			MethodInfo m = MessageCache.FindMethod(GetType(), methodName, hasValue ? 1 : 0);
			if (m == null && !hasValue) m = MessageCache.FindMethod(GetType(), methodName, 1);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object result;
			try
			{
				result = m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				EngineHost.LogException(e.InnerException ?? e);
				return null;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutineCore(routine, methodName);
		}

		private Coroutine StartCoroutineCore(IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				return null;
			}
			if ((object)m_GameObject == null || m_GameObject.m_IsAsset || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, methodName);
			m_Coroutines.Add(c);
			EngineHost.AddCoroutine(c);
			c.Tick();
			return c;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			if (routine == null) return;
			foreach (Coroutine c in m_Coroutines.ToArray())
			{
				if (ReferenceEquals(c.m_Routine, routine)) c.Stop();
			}
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && ReferenceEquals(routine.m_Owner, this)) routine.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in m_Coroutines.ToArray()) c.Stop();
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
