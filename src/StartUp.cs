/*
 * Boot-scene component. It turns on the NCMB objects when a pkey preference exists, sets the frame
 * rate and immersive mode, and starts push notification setup. After a 0.1 second wait it loads
 * the scene at build index 1.
 */
using UnityEngine;
using System.Collections;

public class StartUp : MonoBehaviour {
	
	[SerializeField]
	public GameObject NCMBManager;
	[SerializeField]
	public GameObject NCMBSettings;

	void Awake()
	{
		GetNCMB();
		
		Application.targetFrameRate = Global.DefaultFPS;


		SA_Singleton<ImmersiveMode>.instance.EnableImmersiveMode();
	}

	// Use this for initialization
	void Start ()
	{		

		
		SA_Singleton<GoogleCloudMessageService>.instance.InitPushNotifications();

		SA_Singleton<ImmersiveMode>.instance.EnableImmersiveMode();

		StartCoroutine("NextScene");
	}

	IEnumerator NextScene() {

		//最初の1回はプレイヤーの処理も動くので、必ず待つ。
		yield return new WaitForSeconds(0.1f);

		Application.LoadLevel(1);
	}

	private void GetNCMB ()
	{
		print ("hasKey " + PlayerPrefs.HasKey("pkey").ToString());
		if ( PlayerPrefs.HasKey("pkey"))
		{
			print ("hit");
			NCMBManager.SetActive(true);
			NCMBSettings.SetActive(true);

		}
	}
}
