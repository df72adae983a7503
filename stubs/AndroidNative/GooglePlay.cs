// Stand-ins for Stan's Assets "Android Native" Google Play Games pieces (the plug-in and Google Play
// services are not on this machine): sign-in answers signed out (Connect fires
// ActionConnectionResultReceived on the next frame with IsSuccess false), achievement calls only log.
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
		Debug.Log("GooglePlayConnection.Connect: no Google Play services here, answering signed out");
		AnswerLater(delegate {
			GooglePlayConnectionResult result = new GooglePlayConnectionResult();
			result.code = GP_ConnectionResultCode.SIGN_IN_REQUIRED;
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
	public void ShowAchievementsUI()
	{
		Debug.Log("GooglePlayManager.ShowAchievementsUI (no Google Play here)");
	}

	public void UnlockAchievementById(string achievementId)
	{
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
