/*
 * Fits the cut-in camera's viewport to a 960x640 layout on Awake, letterboxing screens narrower
 * than 3:2 and pillarboxing wider ones.
 */
using UnityEngine;

public class CutInBaseCamera : MonoBehaviour {
	// Use this for initialization
	void Awake () {
		float s;
		Rect rt = calc_aspect(960f,640f,out s);
		camera.rect = rt;
	}
		
	Rect calc_aspect(float width, float height, out float res_scale) {
	    float aspect = width / height;//解像度の比率
		float target_aspect = (float)Screen.width / (float)Screen.height;//画面の比率
		float magnitude = target_aspect / aspect; //解像度と画面の比率の違いを求める
		Rect rt = new Rect(0,0,1,1);
		
		if(1 > magnitude) {
			rt.x = 0;											   //ビューポート矩形のX座標。画面を矩形に見立てた時の左下のX座標
			rt.width = 1;										   //ビューポートのエリアの幅
			rt.y = (1 - magnitude) / 2;							   //ビューポート矩形のY座標。画面を矩形に見立てた時の左下のY座標。相対位置
			rt.height = magnitude;								   //ビューポート矩形の高さ
			res_scale = width / (float)Screen.width;			   //カメラが映すu/uSceenPixel
		}
		else {
			// For 1136x640, magnitude 1.775 / 1.5 = 1.183 inverts to 0.845, which gives x = 0.0775
			// and width 0.845.
			magnitude = 1 / magnitude;
			rt.x = (1 - magnitude) / 2;
			rt.width = magnitude;
			rt.y = 0;
			rt.height = 1;
			res_scale = height / (float)Screen.height;
		}

		return rt;
	}
	
	// Use this for initialization
	void Start () {
	}
}
