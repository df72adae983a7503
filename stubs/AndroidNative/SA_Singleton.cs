// Stand-in for Stan's Assets "Android Native" plug-in's SA_Singleton<T> (the plug-in is not on this
// machine): the component singleton its services hang on. The first use of .instance / .Instance makes
// a GameObject named after T with a T on it, kept across scene loads.
// What the device would answer through the plug-in's Java side arrives on a later frame; the stand-ins
// queue such answers with AnswerLater and this Update hands them out on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<T>();
			}
			return _instance;
		}
	}

	public static T Instance
	{
		get { return instance; }
	}

	readonly Queue<Action> answers = new Queue<Action>();

	protected void AnswerLater(Action answer)
	{
		answers.Enqueue(answer);
	}

	protected void Update()
	{
		int count = answers.Count;
		for (int i = 0; i < count; i++)
		{
			answers.Dequeue()();
		}
	}
}
