/*
 * Shows a pre-battle comment box for the player or the enemy, fades it in and destroys it when its
 * animation ends. SetPlayerComment or SetEnemyComment lays out the box, loads the face and message
 * and holds the animator on its first frame; SetStartComment then runs the animation and the fade.
 * One shared alpha drives the background, face and both labels, and a game pause resets it to 0.
 */
using Battle;
using UnityEngine;

public class StartComment : MonoBehaviour {
	public BattleManager_Script  	mBattleManager;				//	バトルマネージャー
	public GameObject				mMainObj;					//	メインパーツ
	public UI2DSprite				mBgSprite;					//	背景
	public UI2DSprite				mFaceSprite;				//	フェイス
	public UILabel					mNameLabel;					//	名前
	public UILabel					mCommentLabel;				//	コメント
	public Animator					mAnimator;					//	アニメーター

	/// <summary>
	/// True while the layout is in its player arrangement; Awake starts it true, so the first
	/// SetPlayerComment leaves the authored positions untouched.
	/// </summary>
	private bool					mPlayerFlag;				//	プレイヤーフラグ
	private float					mColorAlpha;				//	カラーアルファ
	private bool					mStartFlag;					//	スタート
	private bool					mAnimFlag;					//	アニメ開始
	
	void Awake(){
		mPlayerFlag		= true;
		mColorAlpha		= 0.0f;
		mStartFlag		= false;
		mAnimFlag		= false;
	}

	void Update(){
		// A pause hides the box at once and stops the fade, but mAnimFlag stays set, so the
		// end-of-animation check keeps running.
		if(mBattleManager.GetGamePauseFlag() && mStartFlag){
			mColorAlpha 		= 0.0f;
			mBgSprite.alpha 	= mColorAlpha;
			mFaceSprite.alpha 	= mColorAlpha;
			mNameLabel.alpha 	= mColorAlpha;
			mCommentLabel.alpha	= mColorAlpha;
			mStartFlag 			= false;
		}
	}
	 
	void FixedUpdate(){
		if(mBattleManager.GetGamePauseFlag() && mStartFlag){
			mColorAlpha 		= 0.0f;
			mBgSprite.alpha 	= mColorAlpha;
			mFaceSprite.alpha 	= mColorAlpha;
			mNameLabel.alpha 	= mColorAlpha;
			mCommentLabel.alpha	= mColorAlpha;
			mStartFlag 			= false;
		}

		//--- 入場相手のコメント ---
		if(mStartFlag){
			// Rises 0.05 per fixed step, so from 0 it reaches full opacity after 20 steps and is
			// then clamped at 1.
			mColorAlpha += 0.05f;
			if(mColorAlpha>=1.0f){
				mColorAlpha=1.0f;
			}
			mBgSprite.alpha 	= mColorAlpha;
			mFaceSprite.alpha 	= mColorAlpha;
			mNameLabel.alpha 	= mColorAlpha;
			mCommentLabel.alpha	= mColorAlpha;
		}

		//--- アニメが終わったら消す ---
		if(mAnimFlag){
			// Normalized time on layer 0 reaching 1 means the current state has played through
			// once, so the box is removed then.
			if(mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime>=1.0f){
				Object.Destroy(mMainObj.gameObject);
			}
		}
	}

	// コメントの初期化
	public void SetPlayerComment(){
		mBgSprite.gameObject.transform.localScale	= new Vector3(1.0f, 1.0f, 1.0f);

		// Mirrors back only when switching from the enemy layout; for example, a face at x = -300
		// returns to 300.
		if(mPlayerFlag==false){
			Vector3 facePosition 	= mFaceSprite.transform.localPosition;
			Vector3 namePosition 	= mNameLabel.transform.localPosition;
			Vector3 commentPosition	= mCommentLabel.transform.localPosition;
			
			facePosition.x 	= facePosition.x*-1.0f;
			namePosition.x	= -270.0f;
			commentPosition.x	= -271.0f;

			mFaceSprite.transform.localPosition 	= facePosition;
			mNameLabel.transform.localPosition 		= namePosition;
			mCommentLabel.transform.localPosition 	= commentPosition;
		}

		//--- 画像 ---
		mFaceSprite.sprite2D 		= mBattleManager.mBattleRoot.mPlayerSprite[5];
		mFaceSprite.MakePixelPerfect();
		mFaceSprite.transform.localScale = new Vector3(1.5f, 1.5f, 1.0f);

		//--- テキスト ---
		mNameLabel.text 		= dataContainer.BattleMessage[0].name;
		mCommentLabel.text 		= dataContainer.BattleMessage[0].message;

		//--- 初期化 ---
		mBgSprite.alpha 		= mColorAlpha;
		mFaceSprite.alpha 		= mColorAlpha;
		mNameLabel.alpha 		= mColorAlpha;
		mCommentLabel.alpha		= mColorAlpha;

		mMainObj.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		// Speed 0 holds the first frame until SetStartComment sets the speed to 1.
		mAnimator.Play("StartComment", -1, 0);
		mAnimator.speed	= 0;

		mPlayerFlag 		= true;
	}

	// コメントの初期化
	public void SetEnemyComment(){
		// A negative x scale flips the background horizontally for the enemy side.
		mBgSprite.gameObject.transform.localScale	= new Vector3(-1.0f, 1.0f, 1.0f);

		// Flips the face x only when coming from the player layout, so repeated enemy calls do not
		// flip it back.
		if(mPlayerFlag==true){
			Vector3 cursedPosition 	= mFaceSprite.transform.localPosition;
			cursedPosition.x 		= cursedPosition.x*-1.0f;
			mFaceSprite.transform.localPosition 		= cursedPosition;

			Vector3 namePosition 		= mNameLabel.transform.localPosition;
			namePosition.x 				= -445.0f;
			mNameLabel.transform.localPosition 			= namePosition;
			
			Vector3 commentPosition 	= mCommentLabel.transform.localPosition;
			commentPosition.x 			= -446.0f;
			mCommentLabel.transform.localPosition 		= commentPosition;
		}

		//--- 画像 ---
		mFaceSprite.sprite2D 		= mBattleManager.mBattleRoot.mPlayerSprite[6];
		mFaceSprite.MakePixelPerfect();
		mFaceSprite.transform.localScale = new Vector3(1.5f, 1.5f, 1.0f);

		//--- テキスト ---
		mNameLabel.text 		= dataContainer.BattleMessage[1].name;
		mCommentLabel.text 		= dataContainer.BattleMessage[1].message;
		
		//--- 初期化 ---
		mBgSprite.alpha 		= mColorAlpha;
		mFaceSprite.alpha 		= mColorAlpha;
		mNameLabel.alpha 		= mColorAlpha;
		mCommentLabel.alpha		= mColorAlpha;

		mMainObj.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		mAnimator.Play("EnemyStartComment", -1, 0);
		mAnimator.speed	= 0;

		mPlayerFlag 		= false;
	}

	// スタート
	public void SetStartComment(){
		mStartFlag	= true;
		mAnimFlag	= true;
		mAnimator.speed = 1.0f;
	}
}
