using Battle;
using UnityEngine;

/// <summary>
/// オートボタンクラス
/// </summary>
public class AutoButton : MonoBehaviour {
	/// <summary>
	/// オートボタンのテクスチャ名
	/// </summary>
	private const string OFF_AUTO_NAME = "tx_auto_off";
	private const string ON_AUTO_NAME = "tx_auto_on";
	
	/// <summary>
	/// バトルマネージャー.
	/// </summary>
	public BattleManager_Script mBattleManager;
	/// <summary>
	/// オートボタンのオブジェクト.
	/// </summary>
	public GameObject	mButtonObj;
	/// <summary>
	/// 表示系のカメラ.
	/// </summary>
	public GameObject mUiCameraObj;
	/// <summary>
	/// ボタンのスプライト.
	/// </summary>
	private UISprite mButton;
	/// <summary>
	/// ボタンのカメラ.
	/// </summary>
	private Camera mUiCamera;
	/// <summary>
	/// ボタンに設定されているコライダー.
	/// </summary>
	private BoxCollider mBoxCollider;
	/// <summary>
	/// カーソルの位置からのrayコライダー.
	/// </summary>
	private Ray mBoxRay;
	/// <summary>
	/// マニュアルフラグ.
	/// </summary>
	bool mManualFlag;
	
	// Use this for initialization
	void Start () {
		mUiCamera = mUiCameraObj.camera;
		mBoxCollider = (BoxCollider)GetComponent("BoxCollider");
		mButton = (UISprite)(mButtonObj.GetComponent("UISprite"));
		mManualFlag = false;
	}
	
	// Update is called once per frame
	void Update () {
		//フラグが違う場合
		if( mManualFlag != mBattleManager.GetGameManuaFlag() ){
			//オートモード
			if(mBattleManager.GetGameManuaFlag()){
				//スキルを使えるようにする
				mBattleManager.SetGameManualFlag(true);
				//ボタンのスプライト差し替え
				mButton.spriteName = OFF_AUTO_NAME;
				mButton.MakePixelPerfect();
				mManualFlag = true;
			}
			else{
				//スキルを使えなくする
				mBattleManager.SetGameManualFlag(false);
				//ボタンのスプライト差し替え
				mButton.spriteName = ON_AUTO_NAME;
				mButton.MakePixelPerfect();
				mManualFlag = false;
			}
		}
	}
	
	/// <summary>
	/// Toggles only on release and only while the touch is still over the button, and never during
	/// tutorial, continue, skill menu, skill use or after a result.
	/// </summary>
	void OnPress(bool pressed){
		// チュートリアル中の場合、押せない
		if (mBattleManager.IsTutorialFlag())return;
		
		//スキルの処理コンテニューに入っていないなら
		if( !mBattleManager.GetContinueFlag() 
			&& !mBattleManager.GetGameSkillMenuFlag()
			&& !mBattleManager.GetGameSkillFlag()
			&& mBattleManager.GetQuestResultType() == eRESULT_TYPE.eNO_RESULT ){
			//押したかどうか
			if( !pressed ){
				//ボタンの上で押されているかどうか
				if( CheckOnButton() ){
					mBattleManager.GetAudioManager().PlaySe(Common.SE_ARMY_SELECT_1_INDEX);
					//現在オートモード
					if(mBattleManager.GetGameManuaFlag()){
						//スキルを使えなくする
						mBattleManager.SetGameManualFlag(false);
						//ボタンのスプライト差し替え
						mButton.spriteName = ON_AUTO_NAME;
						mButton.MakePixelPerfect();
						mManualFlag = false;
					}
					else{
						//スキルを使えるようにする
						mBattleManager.SetGameManualFlag(true);
						//ボタンのスプライト差し替え
						mButton.spriteName = OFF_AUTO_NAME;
						mButton.MakePixelPerfect();
						mManualFlag = true;
					}
					
				}
			}
		}
	}
	
	/// <summary>
	/// ボタンを押しているかどうかのチェック
	/// </summary>
	/// <returns>
	/// 判定結果.
	/// </returns>
	private bool CheckOnButton(){
		// Uses touch index 0 through the UI camera and tests against this object's collider only.
		Vector3 touchPoint = new Vector3( BattleInput.GetPositionX(0), BattleInput.GetPositionY(0), 0.0f );
		mBoxRay = mUiCamera.ScreenPointToRay(touchPoint);
		RaycastHit hit;
		
		if( mBoxCollider.Raycast( mBoxRay, out hit, Mathf.Infinity ) ){
			return true;
		}
		return false;
	}
}
