/*
 * Places an arrow at a target point and keeps it spinning. Awake tilts it 60 degrees about X. Each
 * SetStartEnd call moves it to the end point and advances its Z rotation by 5.5 degrees, so
 * calling it every frame makes it turn.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
	/// <summary>
	/// 矢印の移動ベクトル.
	/// </summary>
	Vector2 mUpVec = new Vector2(0, 1);
	
	/// <summary>
	/// 矢印がくるくる回転して見える様に角度をとりま調整
	/// </summary>
	private const float ARROW_ROT_X = 60.0f;
	private const float ARROW_ROTATE_SPEED = 5.5f;	//回転のスピード
	Vector3 mRotate;
	
	void Awake(){
		mRotate = new Vector3();
		mRotate.x = ARROW_ROT_X;
		this.transform.localEulerAngles = mRotate;
	}
	
	public void SetStartEnd( Vector2 vStart, Vector2 vEnd ){
		Vector2 vec = new Vector2(vEnd.x - vStart.x, vEnd.y - vStart.y);
		float angle = Vector2.Angle(this.mUpVec, vec);
		
		if(vec.x<0){
			this.transform.localEulerAngles = new Vector3(0,0,angle);
		}else{
			this.transform.localEulerAngles = new Vector3(0,0,-angle);
		}
		// Accumulates across calls; ten calls add 55 degrees.
		mRotate.z += ARROW_ROTATE_SPEED;
		this.transform.localPosition = new Vector3(vEnd.x, vEnd.y, this.transform.localPosition.z);
		this.transform.localEulerAngles= mRotate;
	}
	
	/// <summary>
	/// Ise the set active.
	/// </summary>
	/// <param name='set'>
	/// Set.
	/// </param>
	public void SetActive( bool set ){
		gameObject.SetActive(set);
	}
}
