// Stand-in for NGUI's EventDelegate and BetterList<T> (NGUI, a commercial UI library, is not on this machine).
// Written from the game's callers: an EventDelegate wraps either a Callback or a target MonoBehaviour plus a method
// name (called by reflection); Execute(list) runs every valid entry of a list.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	Callback mCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	bool isValid
	{
		get
		{
			if (mCallback != null) return true;
			return (object)mTarget != null && mTarget != null && !string.IsNullOrEmpty(mMethodName);
		}
	}

	/// <summary>Runs the callback, or the named method of the target (public or not, no parameters).</summary>
	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (!isValid) return false;
		MethodInfo mi = FindMethod(mTarget.GetType(), mMethodName);
		if (mi == null)
		{
			Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName + "()");
			return false;
		}
		mi.Invoke(mTarget, null);
		return true;
	}

	static MethodInfo FindMethod(Type type, string name)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = type; t != null; t = t.BaseType)
		{
			MethodInfo mi = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
			if (mi != null) return mi;
		}
		return null;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		// A handler may change the list while it runs, so the loop re-reads the count each step.
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del == null) { list.RemoveAt(i); continue; }
			del.Execute();
			++i;
		}
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		if (del != null) list.Add(del);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list)
			if (d != null && d.mCallback == callback && callback != null) return d;
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}
}

/// <summary>NGUI's growable list: the callers read its public size.</summary>
public class BetterList<T>
{
	public T[] buffer = new T[0];
	public int size = 0;

	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

	public void Add(T item)
	{
		if (size == buffer.Length) Array.Resize(ref buffer, Math.Max(8, size * 2));
		buffer[size++] = item;
	}
}
