/*
 * Sets this camera's orthographic size to 640 divided by the UI root's manual height, such as 1
 * for 640, then removes itself.
 */
using UnityEngine;

public class CameraSizeCheck : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		GameObject uiRoot = GameObject.Find ("UI Root (2D)");
		var setManualHeight = uiRoot.GetComponent<UIRoot>().manualHeight;		//解像度を取ってくる
		var re_scale = 640f / setManualHeight;
		camera.orthographicSize = re_scale;
		Destroy (this);			//1回実行されたらスクリプトを消去
	}
}
