/*
 * Drives the main orthographic battle camera. Awake fits the viewport to the screen aspect, and
 * Start fixes the size at 276. SetSkillStart and SetSkillEnd set a target size and a per-step
 * speed, which SkillUpdate, called from outside, steps toward. While the battle manager reports a
 * skill and no stepped zoom is pending, LateUpdate instead derives the size from the z scale of
 * the transform passed to SetStartSkillTrans.
 */
using Battle;
using System;
using UnityEngine;

public class CameraMain_Script : MonoBehaviour {

	//スキルの初期化カメラフレーム(5f = 80f * スキルスケール(1 / 16))
	private const  float SKILL_INIT_CAMERA_FRAME = 5f;
	
	public BattleManager_Script mBattleManager;

	private	float	mDefCameraSize;
	private float	mNowCameraSize;
	private float	mInitCameraSize;
	
	private bool	mSkillFlag;
	private bool	mSkillScaleFlag;
	private bool	mSkillTransFlag;
	private float	mSkillNextScale;
	private float	mSkillBeforeScale;
	private float   mResolutionPosScale;
	private float	mCalcSpeed;
	
	private Transform	mSkillAnimTrans;

	public float GetPosScale() {
		return mResolutionPosScale;
	}
	public float GetCameraScale() {
		return mNowCameraSize;
	}
	public float GetCameraScaleReciprocal() {
		// Returns 2 minus the current size, so with the size of 1 set in Start this yields 1.
		return (1f + (1f - mNowCameraSize));
	}
	public float GetCameraInitScale() {
		return mInitCameraSize;
	}
	public float GetGameScale() {
		// Within this class mDefCameraSize is set only in Awake and mNowCameraSize only in Start,
		// both to 1, so this yields 1.
		return (mDefCameraSize / mNowCameraSize);
	}
	/// <summary>
	/// set_scale must not be zero. Example: set_scale 2 gives a target of 160 and a step of
	/// |160 - current size| / 5 per SkillUpdate call.
	/// </summary>
	public void SetSkillStart(float set_scale) {
        mSkillScaleFlag = true;
		mSkillBeforeScale	= 320f;
        mSkillNextScale = mSkillBeforeScale / set_scale;
		mCalcSpeed = System.Math.Abs(mSkillNextScale - camera.orthographicSize);
		mCalcSpeed /= SKILL_INIT_CAMERA_FRAME;
    }
    public void SetSkillEnd() {
		mSkillBeforeScale	= 276f;
		mSkillNextScale		= mSkillBeforeScale;
		// Targets 276, the size Start sets; from a size of 160 the step is (276 - 160) / 5 = 23.2.
		mCalcSpeed = System.Math.Abs(mSkillNextScale - camera.orthographicSize);
		mCalcSpeed /= SKILL_INIT_CAMERA_FRAME;
		mSkillScaleFlag = true;
	}
	public void SetSkillFlag(bool set) {
		mSkillFlag = set;
	}
	public void SetStartSkillTrans(Transform tSet) {
		// Uses Unity's object test, so a destroyed Transform clears the skill transform just as
		// null does.
		if(tSet) {
			mSkillAnimTrans = tSet;
		    mSkillTransFlag = true;
        } else {
			mSkillAnimTrans = null;
			mSkillTransFlag = false;
        }
	}
	public void SetEndSkillTrans() {
		mSkillAnimTrans = null;
		mSkillTransFlag = false;
    }
	public bool IsSkillFlag() {
		return mSkillFlag;
	}
	public bool IsSkillScaleFlag() {
		return mSkillScaleFlag;
	}
	public bool IsSkillTransFlag() {
		return mSkillTransFlag;
    }
	
	// Use this for initialization
	void Awake () {
		//現在の比率に合わせて調整
		calc_aspect(960f, 640f, 1136f, out mResolutionPosScale);
		mDefCameraSize		= 1f;
		mInitCameraSize		= 0.8625f;
	}

	/// <summary>
	/// Works in viewport fractions. It letterboxes screens narrower than width/height and
	/// pillarboxes wider ones. For example, 1024x768 against 960x640 gives magnitude 0.889, so y =
	/// 0.056, height = 0.889 and res_scale = 960 / 1024 = 0.9375.
	/// </summary>
	Rect calc_aspect(float width, float height, float sub_wid, out float res_scale) {
	    float aspect = width / height;//解像度の比率
		float target_aspect = (float)Screen.width / (float)Screen.height;//画面の比率
		float magnitude = target_aspect / aspect; //解像度と画面の比率の違いを求める
		Rect rt			= new Rect(0, 0, 1, 1);
		
		if(1 > magnitude) {
			rt.x = 0;											   //ビューポート矩形のX座標。画面を矩形に見立てた時の左下のX座標
			rt.width = 1;										   //ビューポートのエリアの幅
			rt.y = (1 - magnitude) / 2;							   //ビューポート矩形のY座標。画面を矩形に見立てた時の左下のY座標。相対位置
			rt.height = magnitude;								   //ビューポート矩形の高さ
			
			res_scale = width / (float)Screen.width;			   //カメラが映すu/uSceenPixel
			camera.rect = rt;									   //描画領域指定
		}
		else {
			magnitude = 1 / magnitude;
			rt.x = (1 - magnitude) / 2;
			rt.width = magnitude;
			rt.y = 0;
			rt.height = 1;
			
			res_scale = height / (float)Screen.height;
			
			// On wider screens the rect applied is sized against sub_wid x height rather than rt.
			// At 1136x640 magnitude_added is 1, which gives the full screen. At 1280x640 it is
			// 1.775 / 2 = 0.8875, with x = 0.056.
			Rect notRt = new Rect(0 ,0, 1, 1);
			float added_height = sub_wid / height;
		    float magnitude_added = target_aspect / added_height;
		    magnitude_added = 1 / magnitude_added;
		    notRt.x = (1 - magnitude_added) / 2;
			notRt.width = magnitude_added;
			notRt.y = 0;
			notRt.height = 1;
			
			camera.rect = notRt;
		}

		return rt;
	}
	// Use this for initialization
	void Start () {
		mSkillFlag			= false;
		mSkillScaleFlag		= false;
		mSkillTransFlag		= false;
		mSkillNextScale		= 1;
		mSkillBeforeScale	= 1;
		mCalcSpeed			= 0f;
        // 変動しないように上書き.
		mNowCameraSize = mDefCameraSize;

		camera.orthographicSize = 276f;
	}
	
	//==========================================
	// Late Update..
	//==========================================
	void LateUpdate () {
        // Takes over only when no stepped zoom is pending and SetStartSkillTrans has stored a
        // transform. A z scale of 2 with mSkillBeforeScale 320 gives a size of 160.
        if (mBattleManager.GetGameSkillFlag() == true && mSkillScaleFlag == false && mSkillTransFlag == true) {
			camera.orthographicSize = mSkillBeforeScale / mSkillAnimTrans.localScale.z;
        }
	}
	
	public void SkillUpdate() {
		// Moves by mCalcSpeed per call and snaps to the target on reaching or passing it, then
		// clears mSkillScaleFlag. If the size already equals the target, the else branch subtracts
		// 0 and snaps at once.
		if(mSkillScaleFlag == true) {
			 //必殺技を数フレームかけて拡大
        	if(mSkillNextScale > camera.orthographicSize) {
				camera.orthographicSize	+= mCalcSpeed;
				if(mSkillNextScale <= camera.orthographicSize) {
					camera.orthographicSize = mSkillNextScale;
					mSkillScaleFlag = false;
                }					
			}
			else {
				camera.orthographicSize	-= mCalcSpeed;
				if(mSkillNextScale >= camera.orthographicSize) {
					camera.orthographicSize = mSkillNextScale;
					mSkillScaleFlag = false;
                }					
            }
		}
	}
}
