/*
 * Shows and switches the battle's double-speed flag, which BattleManager_Script holds. Update
 * checks the manager every frame and changes the sprite if the flag was changed somewhere else.
 * OnPress flips the flag on release, but only if the touch ray hits this object's box collider.
 * mQuickFlag keeps the state last shown, so the sprite is reset only when the state changes.
 */
using Battle;
using UnityEngine;

public class QuickButton : MonoBehaviour {
	
	private const string OFF_QUICK_NAME = "tx_speedup_off";      //倍速・OFF名
	private const string ON_QUICK_NAME = "tx_speedup_on";        //倍速・ON名

	public BattleManager_Script	mBattleManager;			//Battleマネージャ
	public GameObject			mButtonObj;			//ボタンオブジェ
	public GameObject			mUiCameraObj;			//UIカメラオブジェ

	private UISprite			mButton;			//ボタン
	private Camera				mUiCamera;			//UIカメラ
	private BoxCollider			mBoxCollider;			//ボックスコライダー
	private Ray				mBoxRay;			//ボックスコライダーレイ

	private bool				mQuickFlag;			//倍速フラグ

	void Start () {
		mButton			= mButtonObj.GetComponent<UISprite>();		//ボタン
		mUiCamera		= mUiCameraObj.camera;				//UIカメラ
		mBoxCollider		= GetComponent<BoxCollider>();			//ボックスコライダー

		mQuickFlag		= false;
	}

	void Update () {

		//倍速状態が変化
		if (mQuickFlag != mBattleManager.GetGameQuickFlag()) {
			//ON
			if (mBattleManager.GetGameQuickFlag()) {
				mButton.spriteName = ON_QUICK_NAME;
				mButton.MakePixelPerfect();
				mQuickFlag	= true;
			}
			//OFF
			else {
				mButton.spriteName = OFF_QUICK_NAME;
				mButton.MakePixelPerfect();
				mQuickFlag	= false;
			}
		}
	}
	
	//プレスボタン
	private void OnPress(bool pressed) {
		if (mBattleManager.IsTutorialFlag()) {
			return;
		}

		//ボタンOFF
		if (mBattleManager.GetContinueFlag()) {
		}
		else if (mBattleManager.GetQuestResultType() != eRESULT_TYPE.eNO_RESULT) {
		}
		else if (!pressed) {
			//ボタンON
			if (CheckOnButton()) {
				//サウンド
				mBattleManager.GetAudioManager().PlaySe(Common.SE_ARMY_SELECT_1_INDEX);
		
				//ON
				if (mBattleManager.GetGameQuickFlag()) {
					mBattleManager.SetGameQuickFlag(false);
					mButton.spriteName = OFF_QUICK_NAME;
					mButton.MakePixelPerfect();
					mQuickFlag	= false;
				}
				//OFF
				else {
					mBattleManager.SetGameQuickFlag(true);
					mButton.spriteName = ON_QUICK_NAME;
					mButton.MakePixelPerfect();
					mQuickFlag	= true;
				}
			}
		}
	}
	
	//ボタンにタッチしているか確認
	private bool CheckOnButton() {
		//AREボックスコライダー
		Vector3	point = new Vector3(BattleInput.GetPositionX(0), BattleInput.GetPositionY(0), 0f);
		mBoxRay = mUiCamera.ScreenPointToRay(point);	
			
		RaycastHit hitInfo;
		// Casts against this collider only, with no distance limit.
		if (mBoxCollider.Raycast(mBoxRay, out hitInfo, Mathf.Infinity)) {
			return	true;
		}
		return	false;
	}
}
