/*
 * Turns a release over this button into a one-time selection. OnPress acts only on release, while
 * unselected and with no connection wait. CheckOnButton then raycasts the current input position
 * through the UI camera against this object's BoxCollider. Once set, the flag blocks further
 * presses until SetSelectFlag(false).
 */
using Battle;
using UnityEngine;

public class ContinueSelect : MonoBehaviour {
	
	public BattleManager_Script	mBattleManager;
	
	private bool				mSelectFlag;
	public GameObject			mUiCameraObj;
	private	Camera				mUiCamera;
	private	BoxCollider			mBoxCollider;
	private Ray					mBoxRay;
	
	// Use this for initialization
	void Awake () {
		mSelectFlag		= false;
		mUiCamera		= mUiCameraObj.camera;
		mBoxCollider	= GetComponent<BoxCollider>();
	}
	
	void OnPress (bool pressed) {
		//押した瞬間は判定取らない
		if(mSelectFlag == false) {
			if(mBattleManager.IsConnectWait() == false) {
				if(pressed == false) {
					if(CheckOnButton()) {
						mBattleManager.GetAudioManager().PlaySe(Common.SE_ARMY_SELECT_1_INDEX);
						mSelectFlag = true;
					}
				}
			}
		}
	}
	
	bool CheckOnButton() {
		// Reads input index 0 at release, so lifting the finger off the button selects nothing.
		var pos = new Vector3(BattleInput.GetPositionX(0), BattleInput.GetPositionY(0), 0);
		mBoxRay = mUiCamera.ScreenPointToRay(pos);
		RaycastHit hit = new RaycastHit();
				
		// box collider 判定
		if(mBoxCollider.Raycast(mBoxRay, out hit, Mathf.Infinity)) {
			return true;
		}
		return false;
	}
	
	public void SetSelectFlag(bool bSet) {
		mSelectFlag = bSet;
	}
	
	public bool GetSelectFlag() {
		return mSelectFlag;
	}
}
