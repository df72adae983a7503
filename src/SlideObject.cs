using UnityEngine;
using System.Collections;

/// <summary>
/// オブジェクトをスライドさせる
/// </summary>
public class SlideObject : MonoBehaviour {

	/// <summary>
	/// Direction of the slide: IN ends at the centre, OUT starts at the centre.
	/// </summary>
	public enum IO {
		IN,
		OUT
	}
	public enum SIDE {
		LEFT,
		RIGHT
	}

	/// <summary>
	/// Shared by every instance, so these stay zero until some SlideObject's Start has run.
	/// </summary>
	private static float duration;
	private static Vector3 leftStart;
	private static Vector3 rightStart;
	
	private void Start () {
		// Slide distance in local units; both ends are placed this far from the centre.
		float offset = 960.0f;
		
		//アニメーションスピード
		duration = 0.4f;
		//添え字は計算の都合上逆になっているため注意
		rightStart.x = offset;
		leftStart.x = -offset;
	}
		
	/// <summary>
	/// 画面内へ右側からスライドさせる。
	/// </summary>
	/// <param name="gameObject">Game object.</param>
	public static void SlideInFromRight(GameObject gameObject) {
		gameObject.SetActive(true);
		
		//中央へ配置
		SetCenter(gameObject);
		
		// MoveFrom plays from the right edge back to the current (centred) position.
		Hashtable hash = iTween.Hash("x", rightStart.x, "islocal", true, "time", duration);
		
		iTween.MoveFrom(gameObject, hash);
	}
	
	/// <summary>
	/// 画面外へ左側にスライドさせる。
	/// </summary>
	/// <param name="gameObject">Game object.</param>
	public static void SlideOutToLeft(GameObject gameObject) {
		// Activated first because iTween needs an active object to run its tween.
		gameObject.SetActive(true);
		
		//中央へ配置
		SetCenter(gameObject);
		
		Hashtable hash = iTween.Hash("x", leftStart.x, "islocal", true, "time", duration);
		
		// MoveTo ends off screen; the object stays active afterwards.
		iTween.MoveTo(gameObject, hash);
	}
	
	/// <summary>
	/// 画面内へ左側からスライドさせる。
	/// </summary>
	/// <param name="gameObject">Game object.</param>
	public static void SlideInFromLeft(GameObject gameObject) {
		gameObject.SetActive(true);
		
		//中央へ配置
		SetCenter(gameObject);
		
		Hashtable hash = iTween.Hash("x", leftStart.x, "islocal", true, "time", duration);
		
		iTween.MoveFrom(gameObject, hash);
	}
	
	/// <summary>
	/// 画面外へ右側にスライドさせる。
	/// </summary>
	/// <param name="gameObject">Game object.</param>
	public static void SlideOutToRight(GameObject gameObject) {
		gameObject.SetActive(true);
		
		//中央へ配置
		SetCenter(gameObject);
		
		Hashtable hash = iTween.Hash("x", rightStart.x, "islocal", true, "time", duration);
		
		iTween.MoveTo(gameObject, hash);
	}
	
	/// <summary>
	/// スライド 指定サイド・スライドインorアウト
	/// </summary>
	/// <param name="slide_object">スライドさせたいオブジェクト</param>
	/// <param name="io">In→画面中央へスライド</param>
	/// <param name="io">Out→画面外へスライド</param>
	/// <param name="side">Left→オブジェクトの左側からスライド</param>
	/// <param name="side">Right→オブジェクトの右側からスライド</param>
	public static void SlideObjects(GameObject slide_object, IO io, SIDE side) {
		// A SpringPanel would keep pulling the panel toward its own target and fight the tween, so
		// it is disabled for good here.
		SpringPanel panel = slide_object.GetComponent<SpringPanel>();
		
		if(panel != null) {
			panel.enabled = false;
		}
		
		if(io == IO.IN) {
			if(side == SIDE.LEFT) {
				SlideInFromLeft(slide_object);
			} else {
				SlideInFromRight(slide_object);
			}
		} else {
			if(side == SIDE.LEFT) {
				SlideOutToLeft(slide_object);
			} else {
				SlideOutToRight(slide_object);
			}
		}
	}
	
	/// <summary>
	/// スライドさせるオブジェクトを複数指定
	/// </summary>
	/// <param name="slide_objects">Slide_objects.スライドさせたいオブジェクトの配列</param>
	/// <param name="io">In→画面中央へスライド</param>
	/// <param name="io">Out→画面外へスライド</param>
	/// <param name="side">Left→オブジェクトの左側からスライド</param>
	/// <param name="side">Right→オブジェクトの右側からスライド</param>
	public static void SlideObjects(GameObject[] slide_objects, IO io, SIDE side) {
		foreach(GameObject slide_object in slide_objects) {
			SlideObjects(slide_object, io, side);
		}
	}
	
	/// <summary>
	/// ローカル座標を中央にする
	/// </summary>
	/// <param name="gameObject">Game object.</param>
	private static void SetCenter(GameObject gameObject) {
		// Only x is reset so the tween always starts or ends at horizontal centre, and y and z are
		// kept.
		Vector3 start_point = gameObject.transform.localPosition;
		start_point.x = 0.0f;
		gameObject.transform.localPosition = start_point;
	}

}
