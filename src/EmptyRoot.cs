/*
 * Scene behaviour that calls Global.GarbageCollection(true, true) every three seconds of real
 * time, timed by realtimeSinceStartup so timeScale has no effect.
 */
using UnityEngine;

public class EmptyRoot : MonoBehaviour
{
	float MyCleanTime;

	//============================================
	// MonoBehaviour
	//============================================
	void Start()
	{
		MyCleanTime = Time.realtimeSinceStartup + 3f;
	}

	void Update()
	{
		if( MyCleanTime <= Time.realtimeSinceStartup )
		{
			// The deadline is rescheduled from the current time rather than the old deadline, so a
			// long frame pushes later runs back instead of bunching them up.
			MyCleanTime = Time.realtimeSinceStartup + 3f;
			Global.GarbageCollection( true, true );
		}
	}
}
