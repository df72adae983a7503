/*
 * Starts a one-shot iTween rotation about the axis chosen by mRotateType (0 X, 1 Y, 2 Z). It turns
 * the object by mAngle degrees from its current local Euler angle over mRotateTime, after
 * mStartDelay. Any other type value starts nothing.
 */
using UnityEngine;

public class ParticleTargetRotate : MonoBehaviour {

	public int mRotateType=0;	// 0:X回転 1:Y回転 2:Z回転
	public float mStartDelay;
	public float mRotateTime;
	public float mAngle;

	void Start () {
		float start = 0.0f;
		if(mRotateType == 0) {
			Vector3 angle = this.gameObject.transform.localEulerAngles;
			start = angle.x;
			// The target is relative to the current angle; e.g. current x 30 and mAngle 90 give a
			// target of 120.
			iTween.RotateTo(this.gameObject, iTween.Hash("x",mAngle+start,"time",mRotateTime, "delay", mStartDelay));
		}
		else if(mRotateType == 1) {
			Vector3 angle = this.gameObject.transform.localEulerAngles;
			start = angle.y;
			iTween.RotateTo(this.gameObject, iTween.Hash("y",mAngle+start,"time",mRotateTime, "delay", mStartDelay));
		}
		else if(mRotateType == 2) {
			start = this.gameObject.transform.localEulerAngles.z;
			iTween.RotateTo(this.gameObject, iTween.Hash("z",mAngle+start,"time",mRotateTime, "delay", mStartDelay));
		}
	}
}
