/*
 * Runs a skill cut-in as a state machine that advances one step per call to Update, over scene
 * objects looked up by name. SetGameObject must run first to cache those objects.
 * SetCutInCharSkillImage fills the per-card sprite and element slots, and SetCutIn arms one card's
 * cut-in. The owner then calls Update every frame: the window opens by stretching the model's Y
 * scale, the character fades and grows in, the window brightens during a hold, and then the window
 * fades out and everything is hidden. IsCutInEnd is true while idle and again once the fade
 * finishes.
 */
using UnityEngine;

public class CutInManager
{
	///////////////////////////////////////////////////////////////////////////////
	//	カットインキャラ画像定数

	private const float START_CHAR_SCALE = 0.9f;			// スタート時の画像サイズ
	private const float ADD_CHAR_APLHA = 0.2f;				// 不透明度のアルファ値
	private const float START_ADD_CHAR_SCALE = 0.020f;		// スケールの拡張値
	private const float WAIT_ADD_CHAR_SCALE = 0.005f;
	private const float END_ADD_CHAR_SCALE = 0.1f;

	/// <summary>
	/// Opening step for the window: the model's Y scale starts at this value and grows by it each
	/// frame, going 0.4, then 0.8, then clamped to 1.
	/// </summary>
	private const float ADD_SCALE_Y = 0.4f;					// ViewCameraの拡張値
	private const float MAX_SCALE_Y = 1.0f;					// ViewCameraの最大値
	private const float BASE_VAL = 1.0f;

	private const float SUB_WINDOW_APLHA = 0.1f;			// ウィンドウのアルファ値
	private const float SUB_WINDOW_CHAR_SCALE = 0.005f;
	private const float ADD_WINDOW_RGB = 0.4f;

	///////////////////////////////////////////////////////////////////////////////
	//	カットイン関数定数
	private const int ALL_WAIT_VAL				= 10;		// 待機時間
	/// <summary>
	/// Frame count within the hold from which the window colour starts brightening; the hold ends
	/// at ALL_WAIT_VAL, so the brightening runs on frames 8, 9 and 10.
	/// </summary>
	private const int ALL_WAIT_VAL_COLOR		= 8;		// 待機時間

	private const float CUT_IN_MODEL_SCALE_X	= 1.25f;
	private const float VIEW_CAMERA_SCALE_X		= 0.80f;
	private const float CUT_IN_BG_SCALE_X		= 1.25f;

	//	カットイン基本変数
	private enum eCUT_IN_STATE
	{
		/// <summary>
		/// INIT and END are idle states: Update has no case for them, so nothing moves until
		/// SetCutIn sets CAMERA_ON.
		/// </summary>
		eSTATE_INIT,										// 初期化
		eSTATE_CAMERA_ON,									// カメラオン
		eSTATE_DRAW,										// 描画
		eSTATE_WINDOW_WAIT,									// ウィンドウ表示待機
		eSTATE_CHAR_WAIT,									// 画像表示待機
		eSTATE_ALL_WAIT,									// 全体表示待機
		eSTATE_FADE_WAIT,									// フェードアウト
		eSTATE_END,											// 終了
	}
	//	カメラ関数用
	private GameObject[] mImageCutInBg;						// カットイン表示用サブカメラ
	private GameObject[] mImageCutInEffect;					// カットインエフェクト（属性）
	private GameObject mCutInCamera;						// カメラ格納用
	private GameObject mSkillCutModel;						// モデル格納用
	private GameObject mCutInViewCamera;					// カットイン表示用カメラ
	private GameObject mCutInChar;							// カットインキャラクター表示用  
	private SpriteRenderer mCharSpRenderer;					// カットインキャラクター表示用
	private eCUT_IN_STATE mCutInState;

	// カットインで使用する変数
	private Color mColor;									// カラー	
	private Color mCharColor;								// 画像	
	private Vector3 mBaseScale;
	private Vector3 mViewScale;
	private Vector3 mCharScale;								// キャラ画像
	private Sprite[] mCharImage;
	private int[] mElement;									// 属性格納用
	private int mCuntInAllWait;
	private int mCutInNo;
	private bool mCutInEndFlag;

	//	コンストラクタ
	public CutInManager()
	{
		// 各種初期化
		mCutInState = eCUT_IN_STATE.eSTATE_INIT;
		mColor		= new Color(0.5f, 0.5f, 0.5f, 0.0f);
		mCharColor	= new Color(1.0f, 1.0f, 1.0f, 1.0f);
		mBaseScale	= new Vector3(BASE_VAL, BASE_VAL, BASE_VAL);
		mViewScale	= new Vector3(BASE_VAL, BASE_VAL, BASE_VAL);
		mCharScale	= new Vector3(BASE_VAL, BASE_VAL, BASE_VAL);
		mCharImage	= new Sprite[5];
		mElement	= new int[5];
		

		mImageCutInBg		= new GameObject[5];
		mImageCutInEffect	= new GameObject[5];

		mCuntInAllWait		= 0;
		mCutInNo			= 0;
		mCutInEndFlag		= true;
	}

	// カットインスキルのセット
	public void SetCutInCharSkillImage( int nCardID, Sprite cSet, int nElement )
	{
		// nCardID and nElement must both be 0 to 4, because nCardID indexes these five-slot arrays
		// and the stored element later indexes the background and effect arrays.
		mElement[nCardID]  = nElement;
		mCharImage[nCardID] = cSet;
	}

	//カットインカメラにGameObjectの取得
	public void SetGameObject()
	{
		// Each name must belong to an active object in the scene; if one is missing, its field
		// stays null and later calls throw on it.
		mCutInCamera		= GameObject.Find("CutInCamera");
		mSkillCutModel		= GameObject.Find("SkillCutInModel");
		mCutInViewCamera	= GameObject.Find("CutInViewCamera");
		mCutInChar			= GameObject.Find("CutInChar");
		mCharSpRenderer		= mCutInChar.GetComponent<SpriteRenderer>();

		mImageCutInBg[0]= GameObject.Find("CutInBg0");
		mImageCutInBg[1]= GameObject.Find("CutInBg1");
		mImageCutInBg[2]= GameObject.Find("CutInBg2");
		mImageCutInBg[3]= GameObject.Find("CutInBg3");
		mImageCutInBg[4]= GameObject.Find("CutInBg4");

		mImageCutInEffect[0]= GameObject.Find("efc_cutin_flame");
		mImageCutInEffect[1]= GameObject.Find("efc_cutin_ice");
		mImageCutInEffect[2]= GameObject.Find("efc_cutin_slash");
		mImageCutInEffect[3]= GameObject.Find("efc_cutin_light");
		mImageCutInEffect[4]= GameObject.Find("efc_cutin_dark");

		for( int nIcnt = 0; nIcnt < 5; nIcnt++)
		{
			mImageCutInBg[nIcnt].SetActive( false);
			mImageCutInEffect[nIcnt].SetActive( false);
			mImageCutInBg[nIcnt].transform.localScale= new Vector3( CUT_IN_MODEL_SCALE_X, BASE_VAL, BASE_VAL);
		}

		mCutInViewCamera.transform.localScale = new Vector3( VIEW_CAMERA_SCALE_X, BASE_VAL, BASE_VAL);
	}

	//カットインスタート
	public void SetCutIn( int nCardID )
	{
		mCutInNo	= nCardID;
		mCharSpRenderer.sprite = mCharImage[nCardID];
		mCutInState	= eCUT_IN_STATE.eSTATE_CAMERA_ON;
		mColor.r	= 0.5f;
		mColor.g	= 0.5f;
		mColor.b	= 0.5f;
		mColor.a	= 0.5f;
		mCutInEndFlag = false;
		mSkillCutModel.renderer.material.SetColor ("_Color", mColor );	
		
		// The window starts at 0.4 of its height and the background gets the reciprocal, 1 / 0.4 =
		// 2.5, so the two Y scales multiplied together stay at 1.
		mViewScale.y = ADD_SCALE_Y;
		mBaseScale.y = BASE_VAL / mViewScale.y;

		mImageCutInBg[mElement[nCardID]].transform.localScale = new Vector3( CUT_IN_MODEL_SCALE_X, mBaseScale.y, mBaseScale.z);
		mCutInChar.transform.localScale = new Vector3( START_CHAR_SCALE, START_CHAR_SCALE, BASE_VAL);

		mSkillCutModel.transform.localScale = new Vector3( CUT_IN_MODEL_SCALE_X ,mViewScale.y, mViewScale.z);
	}

	//終了判定
	public bool IsCutInEnd()
	{
		return mCutInEndFlag;
	}

	//カットインの初期化
	public void InitGameObject()
	{
		// Only visibility changes here; mCutInState and mCutInEndFlag keep their values, so the
		// next Update continues from the current state.
		mCutInCamera.SetActive( false);
		mSkillCutModel.SetActive( false);
		mCutInViewCamera.SetActive( false);
		mCutInChar.SetActive( false);
		
		for( int nIcnt = 0; nIcnt < 5; nIcnt++)
		{
			mImageCutInBg[nIcnt].SetActive( false);
			mImageCutInEffect[nIcnt].SetActive( false);
		}
	}

	//カットインのアップデイト
	public void Update()
	{
		// Each call advances at most one state, so the camera and model appear one frame after the
		// background and effect.
		switch( mCutInState)
		{
		case eCUT_IN_STATE.eSTATE_CAMERA_ON:
			SetUpSkillCamera();
			break;
		case eCUT_IN_STATE.eSTATE_DRAW:	
			SetUpCutInCamera();
			break;
		case eCUT_IN_STATE.eSTATE_WINDOW_WAIT:
			WaitCutInWindow();
			break;
		case eCUT_IN_STATE.eSTATE_CHAR_WAIT:
			WaitCutInChar();
			break;
		case eCUT_IN_STATE.eSTATE_ALL_WAIT:
			WaitCutInAll();
			break;
		case eCUT_IN_STATE.eSTATE_FADE_WAIT:
			WaitCutInFade();
			break;
		}
	}

	//カメラセットアップ
	private void SetUpSkillCamera()
	{
		// All backgrounds and effects are cleared first, so that only the current card's element
		// shows even if an earlier cut-in used a different one.
		for( int nIcnt = 0; nIcnt < 5; nIcnt++)
		{
			mImageCutInBg[nIcnt].SetActive( false);
			mImageCutInEffect[nIcnt].SetActive( false);
		}

		mCutInViewCamera.SetActive( true);
		// The chosen element's background and effect are turned on here.
		mImageCutInBg[mElement[mCutInNo]].SetActive( true);
		mImageCutInEffect[mElement[mCutInNo]].SetActive( true);
		mCutInChar.SetActive( false);

		mCutInState = eCUT_IN_STATE.eSTATE_DRAW;

		mSkillCutModel.transform.localPosition = new Vector3( 0, 100.0f, mSkillCutModel.transform.localPosition.z);
	}

	private void SetUpCutInCamera()
	{
		mCutInCamera.SetActive( true);
		mSkillCutModel.SetActive( true);
		mCutInState = eCUT_IN_STATE.eSTATE_WINDOW_WAIT;
	}

	private void WaitCutInWindow()
	{
		if( mCutInEndFlag == false)
		{
			if( mViewScale.y < BASE_VAL)
			{
				// The window grows by 0.4 per frame: 0.4 becomes 0.8 with a background of 1.25,
				// then 1.2 is clamped to 1 with a background of 1. The frame after that takes the
				// else branch.
				mViewScale.y += ADD_SCALE_Y;
				if( mViewScale.y >= BASE_VAL)
				{
					mViewScale.y =  BASE_VAL;
					mBaseScale.y =  BASE_VAL;
				}
				else
				{
					mBaseScale.y =  BASE_VAL / mViewScale.y;
				}
			}
			else
			{
				// Once the window is fully open, the character is reset to 0.9 scale and zero
				// alpha, shown, and handed over to the fade-in.
				mCharScale.x =  START_CHAR_SCALE;
				mCharScale.y =  START_CHAR_SCALE;
				mCharColor.a = 0;
				mCutInChar.transform.localScale = mCharScale;
				mCharSpRenderer.color = mCharColor;
				mCutInChar.SetActive( true);
				mCutInState = eCUT_IN_STATE.eSTATE_CHAR_WAIT;
			}	

			mImageCutInBg[mElement[mCutInNo]].transform.localScale = new Vector3(CUT_IN_MODEL_SCALE_X, mBaseScale.y, mBaseScale.z);
			mSkillCutModel.transform.localScale = new Vector3( CUT_IN_MODEL_SCALE_X, mViewScale.y, mViewScale.z);
		}
	}

	private void WaitCutInChar()
	{
		bool bFlag1 = false;
		bool bFlag2 = false;

		// Alpha (+0.2 per frame from 0) and scale (+0.02 per frame from 0.9) rise independently.
		// Each is clamped once it passes 1 and passes again on every later frame. The state
		// changes only on a frame where both pass, so the faster one waits at 1 for the slower.
		mCharColor.a += ADD_CHAR_APLHA;
		if( mCharColor.a > 1.0f)
		{
			bFlag1 = true;
			mCharColor.a = 1.0f;
		}

		mCharScale.x += START_ADD_CHAR_SCALE;
		mCharScale.y += START_ADD_CHAR_SCALE;
		if( mCharScale.x > 1.0f)
		{
			bFlag2 = true;
			mCharScale.x = 1.0f;
			mCharScale.y = 1.0f;
		}

		mCutInChar.transform.localScale = mCharScale;
		mCharSpRenderer.color = mCharColor;

		if( bFlag1)
		{
			if( bFlag2)
			{
				mCuntInAllWait = 0;
				mCutInState = eCUT_IN_STATE.eSTATE_ALL_WAIT;
			}
		}
		
	}

	private void WaitCutInAll()
	{
		// The counter starts from 1, since it was reset to 0 before this state; the character
		// keeps growing by 0.005 per frame throughout the hold.
		mCuntInAllWait++;

		mCharScale.x += WAIT_ADD_CHAR_SCALE;
		mCharScale.y += WAIT_ADD_CHAR_SCALE;
		mCutInChar.transform.localScale = mCharScale;

		if( mCuntInAllWait >= ALL_WAIT_VAL_COLOR)
		{
			// The window colour rises 0.4 per channel: 0.5 becomes 0.9, then 1.3 is clamped to 1.
			// Alpha stays at 0.5 for the fade.
			mColor.r += ADD_WINDOW_RGB;
			mColor.g += ADD_WINDOW_RGB;
			mColor.b += ADD_WINDOW_RGB;
			if( mColor.r >= 1.0f)
			{
				mColor.r = 1.0f;
				mColor.g = 1.0f;
				mColor.b = 1.0f;
			}
			mSkillCutModel.renderer.material.SetColor ("_Color", mColor );	
		}
		
		if( mCuntInAllWait >= ALL_WAIT_VAL)
		{
			mCutInState = eCUT_IN_STATE.eSTATE_FADE_WAIT;
		}
	}

	private void WaitCutInFade()
	{
		// The window alpha falls 0.1 per frame from 0.5, reaching zero after about five frames,
		// while the character grows by 0.1 per frame.
		mColor.a -= SUB_WINDOW_APLHA;

		mCharScale.x += END_ADD_CHAR_SCALE;
		mCharScale.y += END_ADD_CHAR_SCALE;

		if( mColor.a <= 0.0f)
		{
			// On the final frame the last scale and colour step is not applied. Everything is
			// hidden, the end flag is set for IsCutInEnd, and Update goes idle in END.
			mCutInEndFlag = true;
			mCutInCamera.SetActive( false);
			mSkillCutModel.SetActive( false);
			mCutInViewCamera.SetActive( false);
			mImageCutInBg[mElement[mCutInNo]].SetActive( false);
			mImageCutInEffect[mElement[mCutInNo]].SetActive( false);
			mCutInChar.SetActive( false);
			mCutInState = eCUT_IN_STATE.eSTATE_END;
		}
		else
		{
			mCutInChar.transform.localScale = mCharScale;
			mSkillCutModel.renderer.material.SetColor ("_Color", mColor );	
		}
	}
}
