/*
 * Drives a copy of a unit's sprite that follows the parent transform in one of two modes,
 * advancing once per FixedUpdate. In doppel mode it records the parent's position, rotation and
 * animation state into fixed-length history arrays and replays the oldest entry, so the copy
 * trails behind the parent. In aura mode, after a wait, it snaps to the parent's current pose each
 * step and pulses by growing and fading. SetInitLateFrame must run first to size the history and
 * set both colours; a start call then begins a mode and the matching end call stops it, after
 * which the object deactivates itself.
 */
using UnityEngine;

//-------------------------------------------------
// クラス宣言
// モデル取得、情報格納用クラス
//-------------------------------------------------
public class DoppelgangerUnit : MonoBehaviour
{
	private const float ADD_SCALE			= 0.050f;
	private const float SUB_ALPHA			= 0.080f;
	private const float DEFAULT_SCALE		= 1.0f;

	private enum eDOPPEL_MODE
	{
		eMODE_DOPPEL = 0,
		eMODE_AURA ,

		eMODE_NUM,
	}

	public	Transform	mParentTrans;
	public	UnitBaseAnim	mParentAnim;
	public	GameObject	mChildrenObject;

	private	UnitBaseAnim	mBaseAnim;
	/// <summary>
	/// History length in FixedUpdate steps; it is also copied to mDoppelPrio, which is added to the
	/// replayed Z.
	/// </summary>
	private	int	mLateFrameMax;
	private	int	mAuraWaitFrame;

	private float mDoppelPrio;
	private float mHalfSpriteHei;
	
	private	float	mScale;
	private	float	mAuraAlpha;

	private	Vector3	mAuraScale;
	private	Vector3[]	mPosList;
	private	Vector3[]	mRotateList;		// パラメーターリスト

	private float[]	mNormalizedTimeList; // アニメーションスピードのリスト

	private	int[]	mAnimHashList;
	/// <summary>
	/// In doppel mode this counts filled history slots, capped at mLateFrameMax; in aura mode it
	/// counts steps since the start, capped at mAuraWaitFrame.
	/// </summary>
	private	int		mListCount;
	/// <summary>
	/// Hash of the animation last started on the copy; -1 forces a restart on the first replayed
	/// entry.
	/// </summary>
	private	int		mNowHash;

	private	bool	mActiveList;		// 動作中
	private bool	mDoppelResetFlag;

	private	Color	mDoppelColor;
	private	Color	mAuraColor;
	private	SpriteRenderer	mSpRenderer  = null;
	private eDOPPEL_MODE mMode;

	//-------------------------------------------------
	// 初期化
	//-------------------------------------------------
	private void Awake()
	{
		mAuraScale		= new Vector3( DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE );
		mScale			= DEFAULT_SCALE;
		mAuraAlpha		= DEFAULT_SCALE;

		mListCount		= 0;
		mNowHash		= -1;
		mActiveList		= false;
		mDoppelResetFlag= false;

		mBaseAnim		= gameObject.transform.GetComponentInChildren<UnitBaseAnim>();
		mSpRenderer 	= gameObject.transform.GetComponentInChildren<SpriteRenderer>();
		// Half the sprite's rect height in pixels, which AuraUpdate uses to lift the copy as it
		// scales; a sprite must already be assigned when Awake runs.
		mHalfSpriteHei	= mSpRenderer.sprite.rect.height*0.5f;
	}

	//-------------------------------------------------
	// 更新
	//-------------------------------------------------
	private void FixedUpdate()
	{
		switch ( mMode )
		{
		case eDOPPEL_MODE.eMODE_DOPPEL:		DoppelUpdate();		break;
		case eDOPPEL_MODE.eMODE_AURA :		AuraUpdate();		break;
		}
	}

	//-------------------------------------------------
	// 更新
	//-------------------------------------------------
	private void LateUpdate()
	{
		if ( mActiveList )
		{
			switch( mMode)
			{
			case eDOPPEL_MODE.eMODE_DOPPEL:
				// Applies only once the doppel is visible. The doppel colour is used unless the
				// sprite's current alpha is lower, in which case that lower alpha is kept: an
				// alpha of 0.3 against a doppel alpha of 0.6 gives the doppel RGB at 0.3.
				if ( mLateFrameMax == mListCount )
				{
					Color	col;

					Color	cMain = mSpRenderer.color;		// 本物が描く前に現れた時
					if( cMain.a >= mDoppelColor.a)
					{				
						mSpRenderer.color = mDoppelColor;
					}
					else
					{
						col = new Color();
						col =  mDoppelColor;
						col.a = mSpRenderer.color.a;
						mSpRenderer.color = col;
					}
				}
				break;
			case eDOPPEL_MODE.eMODE_AURA:
				if ( mListCount == mAuraWaitFrame )
				{
					mSpRenderer.color = mAuraColor;
				}
				break;
			default :	break;
			}
		}
	}

	//-------------------------------------------------
	// リストのフレーム数の初期化
	//-------------------------------------------------
	public void SetInitLateFrame( int nFrame, Color cDoppel, Color cAura )
	{
		// nFrame must be at least 1, since both modes read and write index 0 of these arrays; the
		// arrays are reallocated on every call.
		mLateFrameMax	= nFrame;

		mDoppelPrio = mLateFrameMax;
		mPosList   		= new Vector3[mLateFrameMax];
		mRotateList		= new Vector3[mLateFrameMax];
		mNormalizedTimeList	= new float[mLateFrameMax];
		mAnimHashList	= new int[mLateFrameMax];

		mDoppelColor = new Color();
		mAuraColor	= new Color();
		mDoppelColor	= cDoppel;
		mAuraColor		= cAura;

		mListCount		= 0;
		mActiveList		= false;
		mDoppelResetFlag = false;

		gameObject.transform.localScale = new Vector3( DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE );
		mChildrenObject.renderer.enabled = false;
	}

	//-------------------------------------------------
	// リストの待機フレーム数の初期化
	//-------------------------------------------------
	public void SetInitAuraWaitFrame(  int nFrame )
	{
		mAuraWaitFrame = nFrame;
	}

	//-------------------------------------------------
	// リストに書き込み開始
	//-------------------------------------------------
	public void SetDoppelStart()
	{
		// Resetting the count restarts the history fill, so the copy stays hidden for the first
		// mLateFrameMax - 1 steps and appears on the step that fills the last slot.
		mMode = eDOPPEL_MODE.eMODE_DOPPEL;
		mNowHash		= -1;
		mListCount		= 0;
		mActiveList		= true;
		mDoppelResetFlag= false;

		mSpRenderer.color = mDoppelColor;

		mScale = DEFAULT_SCALE;
		mAuraScale.x = mScale * DEFAULT_SCALE;
		mAuraScale.y = mScale * DEFAULT_SCALE;
		gameObject.transform.localScale = mAuraScale;	

		mChildrenObject.renderer.enabled = false;
	}

	//-------------------------------------------------
	// リストに書き込み終了
	//-------------------------------------------------
	public void SetDoppelEnd()
	{
		mListCount		= 0;
		mActiveList		= false;
		mDoppelResetFlag = false;

		mChildrenObject.renderer.enabled = false;
		mBaseAnim.PlayAnimHash( BattleUnitAnimeTbl.Wait_R_Anim, 0f );
	}

	//-------------------------------------------------
	// リストのフレームに入れ変え
	//-------------------------------------------------
	private void DoppelUpdate()
	{
		if ( mActiveList)
		{
			if ( mListCount < mLateFrameMax )
			{
				mPosList[ mListCount ]			= mParentTrans.localPosition;
				mRotateList[ mListCount ]		= mParentTrans.localEulerAngles;
				mNormalizedTimeList[ mListCount ]	= mParentAnim.GetAnimNormalizedTime();
				mAnimHashList[ mListCount ]		= mParentAnim.GetHash();
				mListCount ++;
			}
			else
			{
				// Once full, every entry shifts one slot toward index 0 and the newest is written
				// at the end, so index 0 holds the oldest pose. With 3 slots, step 3 shows the
				// pose from step 1 and step 4 shows the pose from step 2, a lag of mLateFrameMax -
				// 1 steps.
				for ( int nNumber = 0; nNumber < mLateFrameMax - 1; nNumber ++ )
				{
					mPosList[ nNumber ]					= mPosList[ nNumber + 1 ];
					mRotateList[ nNumber ]				= mRotateList[ nNumber + 1 ];
					mNormalizedTimeList[ nNumber ]			= mNormalizedTimeList[ nNumber + 1 ];
					mAnimHashList[ nNumber ]			= mAnimHashList[ nNumber + 1 ];
				}	

				mPosList[ mLateFrameMax - 1 ]		= mParentTrans.localPosition;
				mRotateList[ mLateFrameMax - 1 ]	= mParentTrans.localEulerAngles;
				mNormalizedTimeList[ mLateFrameMax - 1 ]= mParentAnim.GetAnimNormalizedTime();
				mAnimHashList[ mLateFrameMax - 1 ]	= mParentAnim.GetHash();
				mListCount = mLateFrameMax;
			}
			if ( mLateFrameMax == mListCount )
			{
				if ( !mChildrenObject.renderer.enabled )
				{ 
					mChildrenObject.renderer.enabled = true;
				}
				
				// The Z offset is added to the stored entry, but the next shift overwrites slot 0,
				// so each entry gets it once and it does not build up.
				mPosList[ 0 ].z += mDoppelPrio;
				gameObject.transform.localPosition	= mPosList[ 0 ];
				gameObject.transform.localEulerAngles   = mRotateList[ 0 ];

				// A new recorded animation restarts from 0. For the same animation the copy is
				// pulled back only when it has run ahead of the recorded normalized time: a copy
				// at 0.45 against a record of 0.40 is reset to 0.40, while a copy that is behind
				// keeps playing.
				if ( mNowHash != mAnimHashList[ 0 ] )
				{
					mBaseAnim.PlayAnimHash( mAnimHashList[ 0 ], 0 );
					mNowHash = mAnimHashList[ 0 ];
				}
				else if ( mBaseAnim.GetAnimNormalizedTime() > mNormalizedTimeList[ 0 ] )
				{
					mBaseAnim.PlayAnimHash( mAnimHashList[ 0 ], mNormalizedTimeList[ 0 ] );
					mNowHash = mAnimHashList[ 0 ];	
				}
			}
		}
		else
		{
			// The first step after SetDoppelEnd only sets this flag; the second step deactivates
			// the object.
			if( !mDoppelResetFlag)
			{
				mDoppelResetFlag = true;
			}
			else
			{
				mDoppelResetFlag = false;
				gameObject.SetActive( false );
			}
		}
	}


	//-------------------------------------------------
	// リストにオーラ書き込み開始
	//-------------------------------------------------
	public void SetAuraStart()
	{
		// The copy stays hidden until mAuraWaitFrame steps have passed; from then on, AuraUpdate
		// sets its pose, scale and colour on every step.
		mMode = eDOPPEL_MODE.eMODE_AURA;
		mNowHash		= -1;
		mListCount		= 0;
		mActiveList		= true;
		mDoppelResetFlag= false;

		gameObject.transform.localScale = mAuraScale;

		mSpRenderer.color = mAuraColor;

		mAuraAlpha	= 1.00f;

		mScale = DEFAULT_SCALE;
		mAuraScale.x = mScale * DEFAULT_SCALE;
		mAuraScale.y = mScale * DEFAULT_SCALE;
		mAuraColor.a = mAuraAlpha;
		mChildrenObject.renderer.enabled = false;
		mBaseAnim.PlayAnimHash( BattleUnitAnimeTbl.Wait_R_Anim, 0f );
	}

	//-------------------------------------------------
	// リストにオーラ書き込み終了
	//-------------------------------------------------
	public void SetAuraEnd()
	{
		mScale = DEFAULT_SCALE;
		mAuraAlpha = DEFAULT_SCALE;
		mAuraScale.y = mScale;
		mListCount = 0;
		mActiveList = false;
		mDoppelResetFlag = false;

		mChildrenObject.renderer.enabled = false;
	}

	//-------------------------------------------------
	// リストのフレームに入れ変え
	//-------------------------------------------------
	private void AuraUpdate()
	{
		if ( mActiveList )
		{
			mListCount++;

			// Counting stops at mAuraWaitFrame, so from then on the branch below runs on every
			// step, using only slot 0 for the parent's current pose.
			if ( mListCount >= mAuraWaitFrame )
			{
				mListCount = mAuraWaitFrame;
			}

			if ( mListCount == mAuraWaitFrame )
			{
				mPosList[ 0 ]			= mParentTrans.localPosition;
				mRotateList[ 0 ]		= mParentTrans.localEulerAngles;
				mNormalizedTimeList[ 0 ]	= mParentAnim.GetAnimNormalizedTime();
				mAnimHashList[ 0 ]		= mParentAnim.GetHash();

				if ( !mChildrenObject.renderer.enabled )
				{ 
					mChildrenObject.renderer.enabled = true;
				}

				// Each step adds 0.05 to the scale and takes 0.08 off the alpha. Starting from 1,
				// twelve steps reach alpha 0.04 and scale 1.6; the thirteenth goes negative and
				// resets both to 1, giving a 13-step pulse.
				mScale += ADD_SCALE; 
				mAuraAlpha -= SUB_ALPHA;
				if( mAuraAlpha < 0.0f)
				{
					mAuraAlpha  = 1.0f;
					mScale = 1.0f;
				}

				mAuraColor.a = mAuraAlpha;
				mAuraScale.x = mScale * DEFAULT_SCALE;
				mAuraScale.y = mScale * DEFAULT_SCALE;

				// Raises the copy by the added scale times half the sprite height, so scale 1.6
				// with a half height of 32 raises Y by 19.2, and pushes Z out by the current
				// scale.
				mPosList[ 0 ].y		= mPosList[ 0 ].y + ( mScale - DEFAULT_SCALE ) * mHalfSpriteHei;
				mPosList[ 0 ].z		= mPosList[ 0 ].z + mScale;
				mSpRenderer.color   = mAuraColor;
				gameObject.transform.localPosition	= mPosList[ 0 ];
				gameObject.transform.localEulerAngles   = mRotateList[ 0 ];
				gameObject.transform.localScale = mAuraScale;
				if ( mNowHash != mAnimHashList[ 0 ] )
				{
					mBaseAnim.PlayAnimHash( mAnimHashList[ 0 ], 0 );
					mNowHash = mAnimHashList[ 0 ];
				}
				else if ( mBaseAnim.GetAnimNormalizedTime() > mNormalizedTimeList[ 0 ] )
				{
					mBaseAnim.PlayAnimHash( mAnimHashList[ 0 ], mNormalizedTimeList[ 0 ] );
					mNowHash = mAnimHashList[ 0 ];	
				}
			}
		}
		else
		{
			// Unlike doppel mode, aura mode deactivates on the first step after SetAuraEnd.
			gameObject.SetActive( false );
		}
	}

	//-------------------------------------------------
	// 表示の切り替え
	//-------------------------------------------------
	public void SetActive( bool bSet )
	{
		// Scale, alpha and counters are reset and recording stops before the object is shown or
		// hidden, so a later start call begins from the defaults.
		mScale = DEFAULT_SCALE;
		mAuraAlpha = DEFAULT_SCALE;
		mAuraScale.x = mScale * DEFAULT_SCALE;
		mAuraScale.y = mScale * DEFAULT_SCALE;
		mListCount = 0;
		mActiveList = false;
		mDoppelResetFlag = false;
	
		mChildrenObject.renderer.enabled = false;
		gameObject.SetActive ( bSet );	
	}
}
