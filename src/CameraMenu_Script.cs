using UnityEngine;

/// <summary>
/// Follows the main camera's orthographic size every frame so this camera stays in step with skill
/// zoom.
/// </summary>
public class CameraMenu_Script : MonoBehaviour {
	private Transform	cameraMain;

	// Use this for initialization
	void Start () {
		cameraMain = GameObject.FindWithTag ("CameraMain").transform;
	}
	
	// Update is called once per frame
	void Update () {
		//GUICameraはUSCameraに依存するので大きさを合わせる
		camera.orthographicSize = cameraMain.camera.orthographicSize;
	}
}
