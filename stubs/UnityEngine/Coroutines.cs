// Stand-in for Unity's coroutine types (the engine is not on this machine): YieldInstruction, Coroutine,
// WaitForSeconds (game time), WaitForEndOfFrame, CustomYieldInstruction and AsyncOperation. The host's player
// loop (EngineHost) resumes a Coroutine: null waits one frame, WaitForSeconds until the game time has passed,
// WaitForEndOfFrame until the end of the frame, a yielded IEnumerator runs nested to its end first (a
// CustomYieldInstruction is one: it waits while keepWaiting), a yielded Coroutine waits for that coroutine, an
// AsyncOperation until it is done.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }

		public bool MoveNext() { return keepWaiting; }

		public virtual void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal volatile bool m_IsDone;
		internal float m_Progress;
		internal bool m_AllowSceneActivation = true;

		public bool isDone { get { return m_IsDone; } }

		public float progress { get { return m_Progress; } }

		public bool allowSceneActivation
		{
			get { return m_AllowSceneActivation; }
			set { m_AllowSceneActivation = value; }
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum WaitKind { None, NextFrame, Seconds, EndOfFrame, Coroutine, Async }

		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Routine;
		internal readonly string m_MethodName;
		private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
		internal bool m_Done;
		internal WaitKind m_Wait;
		internal int m_WaitFrame;
		internal float m_WaitUntil;
		internal AsyncOperation m_WaitOp;
		internal Coroutine m_WaitCoroutine;
		private bool m_Running;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_Owner = owner;
			m_Routine = routine;
			m_MethodName = methodName;
			m_Stack.Push(routine);
		}

		// Is it due in this phase of the frame?
		internal bool IsDue(bool endOfFrame)
		{
			if (m_Done || m_Running) return false;
			int frame = EngineHost.FrameCount;
			switch (m_Wait)
			{
				case WaitKind.NextFrame: return !endOfFrame && frame > m_WaitFrame;
				case WaitKind.Seconds: return !endOfFrame && frame > m_WaitFrame && Time.time >= m_WaitUntil;
				case WaitKind.EndOfFrame: return endOfFrame;
				case WaitKind.Async: return !endOfFrame && frame > m_WaitFrame && (m_WaitOp == null || m_WaitOp.isDone);
				default: return false;
			}
		}

		// Runs the coroutine up to its next wait.
		internal void Tick()
		{
			if (m_Done || m_Running) return;
			m_Running = true;
			try
			{
				m_Wait = WaitKind.None;
				while (true)
				{
					if (m_Stack.Count == 0)
					{
						Finish();
						return;
					}
					IEnumerator top = m_Stack.Peek();
					bool more;
					try
					{
						more = top.MoveNext();
					}
					catch (Exception e)
					{
						EngineHost.LogException(e);
						Finish();
						return;
					}
					if (m_Done) return;
					if (!more)
					{
						m_Stack.Pop();
						continue;
					}
					object y = top.Current;
					m_WaitFrame = EngineHost.FrameCount;
					if (y == null)
					{
						m_Wait = WaitKind.NextFrame;
						return;
					}
					WaitForSeconds ws = y as WaitForSeconds;
					if (ws != null)
					{
						m_Wait = WaitKind.Seconds;
						m_WaitUntil = Time.time + ws.m_Seconds;
						return;
					}
					if (y is WaitForEndOfFrame)
					{
						m_Wait = WaitKind.EndOfFrame;
						return;
					}
					Coroutine other = y as Coroutine;
					if (other != null)
					{
						if (other.m_Done || ReferenceEquals(other, this)) continue;
						m_Wait = WaitKind.Coroutine;
						m_WaitCoroutine = other;
						other.m_Waiters.Add(this);
						return;
					}
					AsyncOperation op = y as AsyncOperation;
					if (op != null)
					{
						m_Wait = WaitKind.Async;
						m_WaitOp = op;
						return;
					}
					IEnumerator nested = y as IEnumerator;
					if (nested != null && m_Stack.Count < 1000)
					{
						m_Stack.Push(nested);
						continue;
					}
					m_Wait = WaitKind.NextFrame;
					return;
				}
			}
			finally
			{
				m_Running = false;
			}
		}

		private void Finish()
		{
			if (m_Done) return;
			m_Done = true;
			m_Stack.Clear();
			if ((object)m_Owner != null) m_Owner.m_Coroutines.Remove(this);
			EngineHost.RemoveCoroutine(this);
			Coroutine[] waiters = m_Waiters.ToArray();
			m_Waiters.Clear();
			foreach (Coroutine w in waiters)
			{
				if (!w.m_Done && w.m_Wait == WaitKind.Coroutine && ReferenceEquals(w.m_WaitCoroutine, this))
				{
					w.m_WaitCoroutine = null;
					w.Tick();
				}
			}
		}

		// Stopped from outside (StopCoroutine, the object deactivated or destroyed): coroutines that wait for it
		// are not resumed, as in Unity.
		internal void Stop()
		{
			if (m_Done) return;
			m_Done = true;
			m_Stack.Clear();
			m_Waiters.Clear();
			if ((object)m_Owner != null) m_Owner.m_Coroutines.Remove(this);
			EngineHost.RemoveCoroutine(this);
		}
	}
}
