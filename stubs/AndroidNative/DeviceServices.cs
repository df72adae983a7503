// Stand-ins for Stan's Assets "Android Native" device services (the plug-in and the device are not on
// this machine): immersive mode, push registration, local notifications and the package check. They
// log and do nothing else. A package check answers "not installed" on the next frame.
using System;
using UnityEngine;

public class ImmersiveMode : SA_Singleton<ImmersiveMode>
{
	public void EnableImmersiveMode()
	{
		Debug.Log("ImmersiveMode.EnableImmersiveMode (no device here)");
	}
}

public class GoogleCloudMessageService : SA_Singleton<GoogleCloudMessageService>
{
	public void InitPushNotifications()
	{
		Debug.Log("GoogleCloudMessageService.InitPushNotifications (no push service here)");
	}
}

public class AndroidNotificationManager : SA_Singleton<AndroidNotificationManager>
{
	int lastId;

	/// <summary>Returns a new id (1, 2, 3 ...); nothing is shown.</summary>
	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		lastId++;
		Debug.Log("AndroidNotificationManager.ScheduleLocalNotification #" + lastId + " in " + seconds + " s: " + title + " / " + message);
		return lastId;
	}

	public void CancelLocalNotification(int id, bool clearFromPrefs = true)
	{
		Debug.Log("AndroidNotificationManager.CancelLocalNotification #" + id);
	}

	public void CancelAllLocalNotifications()
	{
		Debug.Log("AndroidNotificationManager.CancelAllLocalNotifications");
	}
}

public class AN_PackageCheckResult
{
	readonly string packageName;
	readonly bool installed;

	public AN_PackageCheckResult(string packageName, bool installed)
	{
		this.packageName = packageName;
		this.installed = installed;
	}

	public bool IsSucceeded
	{
		get { return installed; }
	}
}

public class AndroidNativeUtility : SA_Singleton<AndroidNativeUtility>
{
	public static event Action<AN_PackageCheckResult> OnPackageCheckResult = delegate { };

	/// <summary>Answers on the next frame that the package is not installed.</summary>
	public void CheckIsPackageInstalled(string packageName)
	{
		Debug.Log("AndroidNativeUtility.CheckIsPackageInstalled " + packageName + ": not installed (no device here)");
		AnswerLater(delegate { OnPackageCheckResult(new AN_PackageCheckResult(packageName, false)); });
	}
}
