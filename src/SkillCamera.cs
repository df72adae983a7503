/*
 * Each late update, puts this object at the local position of the first UnitNNNN's AnimCamera
 * child, moved 1000 units back along z.
 */
using UnityEngine;

public class SkillCamera : MonoBehaviour {

	Transform		mCameraTrans;
	// Use this for initialization
	void Awake () {
		int i;
		string name;
		for(i = 0; i < 9999; i++){
			name = "Unit";
			name += i.ToString("0000");
			GameObject Unit = GameObject.Find(name);
			if(Unit){
				mCameraTrans = Unit.transform.FindChild("AnimCamera");			
				break;
			}
		}
	}
	void LateUpdate(){
		if(mCameraTrans){
			Vector3 pos = mCameraTrans.localPosition;
			
			pos.z -= 1000.0f;
			transform.localPosition = pos;
		}
	}
}
