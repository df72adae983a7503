/*
 * Moves a unit-side bullet marker driven by UnitBaseAnim events. Start takes the lowest-numbered
 * UnitNNNN or EnemyNNNN object, trying Unit first at each index, and parks the marker at x = 100,
 * z = 100. Update decodes a nonzero event value into an offset from that unit, and once Shot is
 * set the marker moves along mDir. AnimButton re-arms it.
 */
using UnityEngine;

public class BulletPosCheck : MonoBehaviour {

	private const int	ANIM_EVENT_X_CHECK		= 10000000;	//!< 分岐(-表示するかどうか)
	private const int	ANIM_EVENT_Y_SET		= 10000;	
	private const int	ANIM_EVENT_Y_CHECK		= 1000;	    //!< 分岐(-表示するかどうか)
	private const int	ANIM_EVENT_X_VAL		= 10000;	//! X計算
	
	GameObject		Unit;
	UnitBaseAnim	Anim;
	public Vector3	mDir;
	Vector3			mPos;
	public float	Speed;
	public bool		Shot;
	// Use this for initialization
	void Start () {
		int i;
		string name;
		for(i = 0; i < 9999; i++){
			name = "Unit";
			name += i.ToString("0000");
			Unit = GameObject.Find(name);
			
			if(Unit){
			Anim = Unit.GetComponent<UnitBaseAnim>();
				break;
			}
			if(!Unit){
				name = "Enemy";
				name += i.ToString("0000");
				Unit = GameObject.Find(name);
				
				if(Unit){
				Anim = Unit.GetComponent<UnitBaseAnim>();
					break;
				}
			}
		}
		mDir = new Vector3(0.0f, 1.0f, 0.0f);
		mPos = new Vector3();
		mPos = Unit.transform.localPosition;
		Speed = 0;
		mPos.x = 100.0f;
		mPos.z = 100.0f;
		transform.localPosition = mPos;
		Shot = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(Shot == true){
			mPos += (mDir * (Speed * 0.01f));
			transform.localPosition = mPos;
			if(Anim.GetEventAVal() != 0){
				mPos.x = 100.0f;
				mPos.z = 100.0f;
			}
		}else if(Anim.GetEventAVal() != 0){
			int Val = Anim.GetEventAVal();
			mPos = Unit.transform.localPosition;
			float View_x = 0.0f, View_y = 0.0f;
			int Temp_x = 0, Temp_y = 0;
			
			// Decoding uses the same packing as the boss version, so 20122030 gives x -12 and y
			// -30 before scaling.
			int Check = Val / ANIM_EVENT_X_CHECK;
			int temp = Val % 10000;	
			int Check2 = temp / ANIM_EVENT_Y_CHECK;
			
			Temp_x = Val % ANIM_EVENT_X_CHECK / ANIM_EVENT_X_VAL;
			
			Temp_y = temp % ANIM_EVENT_Y_CHECK;
			
			Debug.Log(Check2);
			
			if(Check > 1){
				Temp_x *= -1;
			}
			if(Check2 > 1){
				Temp_y *= -1;
			}
			View_x = Temp_x;
			View_y = Temp_y;
			View_x *= Unit.transform.localScale.x;
			View_y *= Unit.transform.localScale.y;
						
			// Unlike the boss version, the scaled offset is added without the 0.01 factor, so -12
			// at scale 1 moves x by -12. The marker also gets a fixed 10 × 10 scale.
			mPos.x += View_x;
			mPos.y += View_y;
			transform.localPosition = mPos;
			transform.localScale = new Vector3(10.0f, 10.0f, 1.0f);
			Shot = true;
		}
	}
}
