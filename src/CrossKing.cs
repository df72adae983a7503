/*
 * Builds a tracking URL for an install endpoint from device identifiers and stored preferences,
 * loads it in a hidden webview, and tears everything down after a fixed wait. Awake keeps the
 * object alive across scene loads so the request started in Start and the timeout coroutine are
 * not cut short by a scene change. Start gathers a millisecond timestamp, the Android ID, the
 * advertising info and a stored referrer, picks the query parameters by the limit-ad-tracking
 * flag, saves a preference flag, then opens the webview and starts CheckTimeOut, which closes it
 * and destroys this object.
 */
using UnityEngine;
using System;
using System.Collections;

public class CrossKing : MonoBehaviour
{
	WebViewPopup webview;
	/// <summary>
	/// Seconds CheckTimeOut waits before closing the webview; the page gets this long to load, with
	/// no check of whether it finished.
	/// </summary>
	private float timeoutsec = 10f;
	static Action runGameIntroduceLogic;
	
	void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}
	
	void Start()
	{
		string url = "https://play.king.com/install";
		string install_id = string.Empty;
		string install_flavour_id = string.Empty;
		string country_code = "JP";
		string client_timestamp = string.Empty;
		string device_id_limited = string.Empty;
		
		// A non-empty stored URL preference replaces the default base URL, and the query string is
		// appended to whichever one is chosen.
		string SavedUrl = PlayerPrefs.GetString ("KingUrl", string.Empty);
		if (SavedUrl != string.Empty) {
			url = SavedUrl;
		}
		
		//client_timestamp
		DateTime origin = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// Milliseconds since the Unix epoch in UTC, truncated to a whole number; exactly
		// 1,500,000,000 seconds after the epoch gives "1500000000000".
		DateTime dt = DateTime.Now;
		dt = dt.ToUniversalTime ();
		TimeSpan diff = dt.Subtract (origin);
		client_timestamp = ((long)diff.TotalMilliseconds).ToString ();
		
		//install_flavour_id
		install_flavour_id = "100107";
		
		string google_ad_id = string.Empty;
		string android_id = string.Empty;
		string referrer = string.Empty;
		
		AndroidJavaClass jcUnity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jcUnity.GetStatic<AndroidJavaObject> ("currentActivity");
		
		// Get ANDROD_ID from Global System
		AndroidJavaObject mContentResolver = jo.Call<AndroidJavaObject> ("getContentResolver");
		AndroidJavaClass jcSecure = new AndroidJavaClass ("android.provider.Settings$Secure");
		// The Settings.Secure "android_id" value is read through the activity's content resolver
		// and becomes installId in both branches below.
		string ANDROID_ID = jcSecure.CallStatic<string> ("getString", new object[] { mContentResolver,
				"android_id" });
		
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject context = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		
		AndroidJavaClass jcAdvertisingIdClient = new AndroidJavaClass (
				"com.google.android.gms.ads.identifier.AdvertisingIdClient");
		// アドバタイジング ID の取得
		AndroidJavaObject adInfo = jcAdvertisingIdClient.CallStatic<AndroidJavaObject> ("getAdvertisingIdInfo",
			new object[]{ context });
		
		// Get Referrer
		string SavedRefer = PlayerPrefs.GetString ("KingRef", string.Empty);
		if (SavedRefer != string.Empty) {
			referrer = SavedRefer;
		}
		
		install_id = ANDROID_ID;
		// When tracking is limited, the Android ID is sent as androidId and getId() is never
		// called; otherwise googleAdId carries getId() instead. Both branches also send
		// deviceIdLimited, countryCode JP, the timestamp and the referrer, which stays empty
		// unless one was stored.
		bool isLimitAdTrackingEnabled = adInfo.Call<bool> ("isLimitAdTrackingEnabled");
		if (isLimitAdTrackingEnabled == true) {
			android_id = ANDROID_ID;
			device_id_limited = "true";
			url = url + "?installId=" + install_id;
			url = url + "&installFlavourId=" + install_flavour_id;
			url = url + "&androidId=" + android_id;
			url = url + "&deviceIdLimited=" + device_id_limited;
			url = url + "&countryCode=" + country_code;
			url = url + "&clientTimestamp=" + client_timestamp;
			url = url + "&referrer=" + referrer;
		} else {
			// トラッキングが有効な場合のみ AdvertisingId を取得
			google_ad_id = adInfo.Call<string> ("getId").ToString ();
			device_id_limited = "false";
			url = url + "?installId=" + install_id;
			url = url + "&installFlavourId=" + install_flavour_id;
			url = url + "&googleAdId=" + google_ad_id;
			url = url + "&deviceIdLimited=" + device_id_limited;
			url = url + "&countryCode=" + country_code;
			url = url + "&clientTimestamp=" + client_timestamp;
			url = url + "&referrer=" + referrer;
		}
		
		//Set next time Kingran Flag
		PlayerPrefs.SetInt ("CrossKing", 2);
		PlayerPrefs.Save ();
		
		webview = Global.CreateWebViewObject ().GetComponent<WebViewPopup> ();
		webview.Opening (new WebViewPopup.InitialState ()
				.Set (string.Empty, string.Empty, () => {})
				.SetChangeURL (url)
				.SetInvisible ()
				.SetDontDestroy ());
		
		Debug.Log ("Set url: " + url);
		StartCoroutine (CheckTimeOut (timeoutsec));
	}
	
	IEnumerator CheckTimeOut(float timeout)
	{
		yield return new WaitForSeconds (timeout);
		
		Debug.Log ("TimeOut");
		// Runs after the wait whatever the page state, then the object kept alive by Awake is
		// destroyed, ending this component's lifetime.
		webview.Close ();
		
		UnityEngine.Object.Destroy (gameObject);
		
	}
}
