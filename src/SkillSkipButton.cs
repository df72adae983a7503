/*
 * Toggles the battle manager's skill-skip flag on release over the button, playing a select sound
 * and swapping the sprite between on and off images. It hides itself in tutorials and re-syncs the
 * sprite with the flag whenever enabled.
 */
using Battle;
using UnityEngine;

public class SkillSkipButton : MonoBehaviour {
	public BattleManager_Script mBattleManager;
	public UISprite mButton;
	public BoxCollider mBoxCollider;
	public Camera mUiCamera;

	private Ray mBoxRay;

	private const string OFF_SKIP_NAME = "tx_b_btn_skip_off";
	private const string ON_SKIP_NAME = "tx_b_btn_skip_on";
	
	// Use this for initialization
	void Start () {
		if(mBattleManager.IsTutorialFlag()){
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnPress(bool pressed){
		if(mBattleManager.IsTutorialFlag()){
			return;
		}

		// Acts only on release and only if the pointer is still over the button, so sliding off
		// the button cancels the toggle.
		if(!pressed){
			if(CheckOnButton()){
				mBattleManager.GetAudioManager().PlaySe(Common.SE_ARMY_SELECT_1_INDEX);

				if(mBattleManager.GetSkillSkipFlag()){
					mBattleManager.SetSkillSkipFlag(false);
					mButton.spriteName = OFF_SKIP_NAME;
					mButton.MakePixelPerfect();
				}
				else{
					mBattleManager.SetSkillSkipFlag(true);
					mButton.spriteName = ON_SKIP_NAME;
					mButton.MakePixelPerfect();
				}
			}
		}
	}

	private bool CheckOnButton(){
		// Casts a ray from the UI camera through input slot 0's screen point against this button's
		// collider alone.
		Vector3 boxCastPosition = new Vector3(BattleInput.GetPositionX(0), BattleInput.GetPositionY(0), 0);
		mBoxRay = mUiCamera.ScreenPointToRay(boxCastPosition);

		RaycastHit boxRayHit;
		if(mBoxCollider.Raycast(mBoxRay, out boxRayHit, Mathf.Infinity)){
			return true;
		}

		return false;
	}

	void OnEnable(){
		if(mBattleManager.IsTutorialFlag()){
			gameObject.SetActive(false);
		}
		else if(mBattleManager.GetSkillSkipFlag()){
			mButton.spriteName = ON_SKIP_NAME;
			mButton.MakePixelPerfect();
		}
		else{
			mButton.spriteName = OFF_SKIP_NAME;
			mButton.MakePixelPerfect();
		}
	}
}
