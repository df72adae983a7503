/*
 * Places and moves a bullet marker for the boss, starting parked at x = 100, z = 100. While Shot
 * is false, a nonzero event value from BossBaseAnim is decoded into an offset from the boss, the
 * marker is put there and Shot is set. While Shot is true, the marker moves along mDir by Speed
 * each frame. BossAnimButton re-arms it.
 */
using UnityEngine;

public class BossBulletPosCheck : MonoBehaviour {

	private const int	ANIM_EVENT_X_CHECK		= 10000000;	//!< 分岐(-表示するかどうか)
	private const int	ANIM_EVENT_Y_SET		= 10000;	
	private const int	ANIM_EVENT_Y_CHECK		= 1000;	    //!< 分岐(-表示するかどうか)
	private const int	ANIM_EVENT_X_VAL		= 10000;	//! X計算
	
	GameObject		Unit;
	BossBaseAnim	Anim;
	public Vector3	mDir;
	Vector3			mPos;
	public float	Speed;
	public bool		Shot;
	// Use this for initialization
	void Start () {
		int i;
		string name;
		for(i = 0; i < 50; i++){
			name = "Boss";
			name += i.ToString("0000");
			Unit = GameObject.Find(name);
			
			if(Unit){
			Anim = Unit.GetComponent<BossBaseAnim>();
				break;
			}
		}
		if(Unit){
			mDir = new Vector3(0.0f, 1.0f, 0.0f);
			mPos = new Vector3();
			mPos = Unit.transform.localPosition;
			Speed = 0;
			mPos.x = 100.0f;
			mPos.z = 100.0f;
			transform.localPosition = mPos;
			Shot = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Unit){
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
				
				// The digits pack an x sign, a 3-digit x, a y sign and a 3-digit y; a sign digit
				// above 1 negates. For example, Val 20122030 gives Check 2 and Temp_x 12, which
				// becomes -12, and temp 2030 gives Check2 2 and Temp_y 30, which becomes -30.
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
				
				// The offset is multiplied by the boss scale and then by 0.01, so -12 at scale 1
				// moves x by -0.12.
				mPos.x += (View_x * 0.01f);
				mPos.y += (View_y * 0.01f);
				transform.localPosition = mPos;
				transform.localScale = new Vector3((0.05f * Unit.transform.localScale.x),(0.05f * Unit.transform.localScale.y),0.1f);
				Shot = true;
			}
		}
	}
}
