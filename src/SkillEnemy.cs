/*
 * Every frame, copies the local position of the first UnitNNNN object's EnemyTrans child onto this
 * object; nothing happens if either one is missing.
 */
using UnityEngine;

public class SkillEnemy : MonoBehaviour {
	
	Transform		mEnemyTrans;
	// Use this for initialization
	void Awake () {
		int i;
		string name;
		for(i = 0; i < 9999; i++){
			name = "Unit";
			name += i.ToString("0000");
			GameObject Unit = GameObject.Find(name);
			if(Unit){
				mEnemyTrans = Unit.transform.FindChild("EnemyTrans");
				break;
			}
		}
	}
	void Update () {
		if(mEnemyTrans){
			transform.localPosition = mEnemyTrans.localPosition;
		}
	}
}
