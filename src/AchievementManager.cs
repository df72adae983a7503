/*
 * Stays alive across scene loads, starts a Google Play connection on Start and logs either success
 * or the failure code of the result.
 */
using UnityEngine;

public class AchievementManager : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad (gameObject);
	}

	void Start() {
		// The handler is attached before Connect is called, so a result raised during that call is
		// still handled.
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
		SA_Singleton<GooglePlayConnection>.Instance.Connect();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	 

	private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
	{
		if(result.IsSuccess) {
			Debug.Log("Connected!");
		} else {
			Debug.Log("Cnnection failed with code: " + result.code.ToString());
		}
		
	}
}
