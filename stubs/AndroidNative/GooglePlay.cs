// Stand-ins for Stan's Assets "Android Native" Google Play Games pieces (the plug-in and Google Play
// services are not on this machine): Connect fires ActionConnectionResultReceived on the next frame, signed in when
// the user asked for it (a finger on the screen: a button's tap), as a device signed in to the service answers, and
// signed out when the game connects by itself; showing and unlocking achievements log what they would show.
using System;
using UnityEngine;

/// <summary>Connection result codes (the values of Google Play services' ConnectionResult).</summary>
public enum GP_ConnectionResultCode
{
	SUCCESS = 0,
	SERVICE_MISSING = 1,
	SIGN_IN_REQUIRED = 4,
}

public class GooglePlayConnectionResult
{
	public GP_ConnectionResultCode code;

	public bool IsSuccess
	{
		get { return code == GP_ConnectionResultCode.SUCCESS; }
	}
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };

	public void Connect()
	{
		bool asked = Input.touchCount > 0;
		Debug.Log("GooglePlayConnection.Connect: " + (asked ? "the user signs in" : "not asked by the user, answering signed out"));
		AnswerLater(delegate {
			GooglePlayConnectionResult result = new GooglePlayConnectionResult();
			result.code = asked ? GP_ConnectionResultCode.SUCCESS : GP_ConnectionResultCode.SIGN_IN_REQUIRED;
			ActionConnectionResultReceived(result);
		});
	}

	public void Disconnect()
	{
		Debug.Log("GooglePlayConnection.Disconnect");
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	readonly System.Collections.Generic.List<string> unlocked = new System.Collections.Generic.List<string>();

	public void ShowAchievementsUI()
	{
		Debug.Log("GooglePlayManager.ShowAchievementsUI: unlocked [" + string.Join(", ", unlocked) + "]");
	}

	public void UnlockAchievementById(string achievementId)
	{
		if (!unlocked.Contains(achievementId)) unlocked.Add(achievementId);
		Debug.Log("GooglePlayManager.UnlockAchievementById " + achievementId);
	}

	public void reportAchievementById(string achievementId)
	{
		Debug.Log("GooglePlayManager.reportAchievementById " + achievementId);
	}

	public void ResetAllAchievements()
	{
		Debug.Log("GooglePlayManager.ResetAllAchievements");
	}
}

public class GooglePlusAPI : SA_Singleton<GooglePlusAPI>
{
	public void ClearDefaultAccount()
	{
		Debug.Log("GooglePlusAPI.ClearDefaultAccount");
	}
}
