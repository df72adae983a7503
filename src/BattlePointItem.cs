/*
 * A pooled pickup that pops out of a spot on the field, bounces twice, pauses, then flies along a
 * curve to the on-screen counter for its kind and credits that counter on arrival. FirstInit must
 * run first: it caches the battle manager and panel transform, reads each counter position from
 * its score manager and hides every visual. SetPointParam arms one run by choosing the sprite, a
 * random side speed and a random left or right launch, then activating the object. FixedUpdate
 * steps BOUND, WAIT, MOVE and END, writing only mPositon, and LateUpdate copies that to the
 * transform. While the game pause flag is set, both updates return at once, so motion freezes.
 */
using Battle;
using UnityEngine;

//! スコア同士がくっつく演出
public class BattlePointItem : MonoBehaviour
{	

	//! 弾む演出の横移動力
	private const float MOVE_SPEED = 35.0f;
	//! 弾む演出の上方向移動力
	private const float BOUND_SPEED = 10.0f;
	//! 弾む演出中のランダム移動パラメータ(整数値から少数に変換する際の除数なので大きい程影響が少ない)
	private const float SUB_BOUND_SPEED = 1.0f;
	//! 弾む演出の横方向移動力
	private const float BOUND_SIDE_SPEED = 2.5f;
	//! 跳ね返りによって変化する力量
	private const float BOUND_SECOUND_POW = 0.75f;
	//! 回転デフォ値
	private const float DEF_ANGLE = 90.0f;
	//! 弾む演出終わった後、移動するまでの待機時間
	private const int WAIT_COUNT = 20;
	//! ベジエ曲線開始制御点のランダム範囲調整用
	private const float START_ADJUSTMENT_VAL = 1.25f;
	//! ベジエ曲線終了制御点のランダム範囲調整用
	private const float END_ADJUSTMENT_VAL = 0.75f;

	//! ユニの画像オブジェクト
	public GameObject	mYuniObject;
	//! GJの画像オブジェクト
	public GameObject	mGjObject;
	//! バッチの画像オブジェクト
	public GameObject[]	mBadgeObject;
	//! アイテムの画像オブジェクト
	public GameObject[]	mItemObject;
	//! SPの画像オブジェクト
	public GameObject	mSpObject;
	//! ユニのパーティクルオブジェクト
	public GameObject	mYuniObiObject;
	//! GJのパーティクルオブジェクト
	public GameObject	mGjObiObject;
	//! バッチのパーティクルオブジェクト
	public GameObject[]	mBadgeObiObject;
	//! アイテムのパーティクルオブジェクト
	public GameObject[]	mItemObiObject;
	//! SPのパーティクルオブジェクト
	public GameObject	mSpObiObject;
	//! ユニのパーティクルシステム
	public ParticleSystem	mYuniObiParticleSystem;
	//! GJのパーティクルシステム
	public ParticleSystem	mGjObiParticleSystem;
	//! バッチのパーティクルシステム
	public ParticleSystem[]	mBadgeObiParticleSystem;
	//! アイテムのパーティクルシステム
	public ParticleSystem[]	mItemObiParticleSystem;
	//! SPのパーティクルシステム
	public ParticleSystem	mSpObiParticleSystem;
	//! ポイントの種類
	public enum ePOINT_TYPE
	{
		TYPE_YUNI = 0,		//!< ユニ
		TYPE_GJ ,			//!< GJ
		TYPE_BADGE,			//!< バッジ
		TYPE_ITEM,			//!< アイテム
		TYPE_SP,			//!< SP
		TYPE_NUM,
	};
	//! ポイント演出状態
	public enum ePOINT_STATE
	{
		eSTATE_BOUND = 0,		//!< 弾む演出
		eSTATE_WAIT,			//!< 弾んだ後のウエイト
		eSTATE_MOVE,			//!< 移動
		eSTATE_END,				//!< 演出終わり
	};

	//! バトルマネージャーのキャッシュ
	private BattleManager_Script mBattleManager;
	//! 描画基盤
	private Transform mPanelMain;
	//! ターゲット画面座標
	private Vector2 mTargetScreenYuniPos;
	//! ターゲット画面座標
	private Vector2 mTargetScreenGjPos;
	//! ターゲット画面座標
	private Vector2 mTargetScreenBadgePos;
	//! ターゲット画面座標
	private Vector2 mTargetScreenItemPos;
	//! ターゲット画面座標
	private Vector2 mTargetScreenSpPos;
	//! ターゲットゲーム座標
	private Vector2 mTargetGameYuniPos;
	//! ターゲットゲーム座標
	private Vector2 mTargetGameGjPos;
	//! ターゲットゲーム座標
	private Vector2 mTargetGameBadgePos;
	//! ターゲットゲーム座標
	private Vector2 mTargetGameItemPos;
	//! ターゲットゲーム座標
	private Vector2 mTargetGameSpPos;
	//! ターゲットゲーム座標
	private Vector2 mTargetScreenPos;
	//! 基準位置
	Vector2 mBasePos;
	//! 移動方向
	Vector2 mDir;
	//! 移動時の右斜めベクトル
	private Vector2 mRightDir;
	//! 上方向ベクトル
	private Vector2 mUpDir;
	//! ポイント位置
	Vector3 mPositon;
	//! 回転角度
	Vector3 mRotateAngle;
	//! 回転デフォ値
	Vector3 mRotateDef;
	//! ポイント
	int mPoint;
	//! 待機カウンタ
	int mWaitCount;
	//! レアリティ
	int mRarity;
	//! 横移動力
	float mBoundSideSpeed;
	//! 上下移動力
	float mBoundPow;
	//! ラストのはねかえり
	bool mLastBound;
	//! ベジエ曲線初期化
	private bool mBezierInit;
	//! ベジエ曲線終了
	private bool mBezierEnd;
	//! 現在の距離
	private float mNowDist;
	//! ターゲットの距離
	private float mTargetDist;
	//! ベジエ曲線			
	private Bezier mBezier;
	//! ベジエ曲線計算の為のT
	private float mBezierT;
	//! ポイントの種類
	ePOINT_TYPE mPointType;
	//! ポイント演出状態
	ePOINT_STATE mPointState;

    /// <summary>
    /// The length includes slots whose objects DeleteBadgeObj has destroyed, because that method
    /// leaves the array entries in place.
    /// </summary>
    public int GetBadgeNum()
    {
        return mBadgeObject.Length;
    }

    /// <summary>
    /// Destroys the sprite and trail at index no and clears the particle slot. Unity reports
    /// destroyed objects as null, so the null checks elsewhere skip these slots afterwards.
    /// </summary>
    public void DeleteBadgeObj(int no)
    {
        if ( mBadgeObject.Length > no )
        {
            Destroy( mBadgeObject[no].gameObject );
            Destroy( mBadgeObiObject[no].gameObject );
            mBadgeObiParticleSystem[no] = null;
        }
    }

    public int GetItemNum()
    {
        return mItemObject.Length;
    }

    /// <summary>
    /// Same as DeleteBadgeObj, for the item sprite, trail and particle arrays.
    /// </summary>
    public void DeleteItemObj(int no)
    {
        if ( mItemObject.Length > no )
        {
            Destroy( mItemObject[no].gameObject );
            Destroy( mItemObiObject[no].gameObject );
            mItemObiParticleSystem[no] = null;
        }
    }

	//! 初期化
	public void FirstInit(BattleManager_Script cBattleManager ,Transform tTrans)
	{
		// Both references must be set before any update runs, because FixedUpdate and LateUpdate
		// call mBattleManager without a null check and UpdateTargetMove reads mPanelMain.
		mBattleManager		= cBattleManager;
		mPanelMain			= tTrans;

		mPositon			= Vector3.zero;
		mRotateAngle		= Vector3.zero;
		mTargetScreenYuniPos	= Vector2.zero;
		mTargetScreenGjPos	= Vector2.zero;
		mTargetScreenBadgePos	= Vector2.zero;
		mTargetScreenItemPos	= Vector2.zero;
		mTargetScreenSpPos	= Vector2.zero;
		mTargetScreenPos	= Vector2.zero;
		mTargetGameYuniPos		= Vector2.zero;
		mTargetGameGjPos	= Vector2.zero;
		mTargetGameBadgePos	= Vector2.zero;
		mTargetGameItemPos	= Vector2.zero;
		mTargetGameSpPos	= Vector2.zero;
		mDir				= Vector2.zero;
		mBasePos			= Vector2.zero;
		// Normalized at the end of this setup to about (0.707, 0.707), a 45 degree up-right launch
		// that SetPointParam may mirror to the left.
		mRightDir			= new Vector2( 1.0f ,1.0f );
		mUpDir				= new Vector2( 0.0f ,1.0f );
		// UpdateTargetMove only overwrites the x component of the trail rotation, so y stays at 90
		// through the flight.
		mRotateDef			= new Vector3( 90.0f, 90.0f, 0.0f );
		mPoint				= 0;
		mWaitCount			= 0;
		mRarity				= 0;
		mBoundSideSpeed		= 0.0f;
		mBoundPow			= 0.0f;
		mLastBound			= false;
		mPointType			= ePOINT_TYPE.TYPE_YUNI;
		mPointState			= ePOINT_STATE.eSTATE_END;
		mRightDir.Normalize();
		mBezierInit			= false;
		mBezierEnd			= false;
		mNowDist			= 0.0f;
		mTargetDist			= 0.0f;
		mBezier				= new Bezier();
		mBezierT			= 0.0f;

		// Counter positions are read once here. A counter that moves later is not tracked.
		mTargetScreenYuniPos	= mBattleManager.GetYuniScoreManager().GetPos();
		mTargetScreenGjPos	= mBattleManager.GetGjScoreManager().GetPos();
		mTargetScreenBadgePos	= mBattleManager.GetBadgeScoreManager().GetPos();
		mTargetScreenItemPos	= mBattleManager.GetItemScoreManager().GetPos();
		mTargetScreenSpPos	= mBattleManager.GetSpScoreManager().GetPos();

		// The targets used for movement are the counter positions scaled by 0.86. For example,
		// (400, 300) becomes (344, 258). The unscaled values are kept for the arrival effect in
		// SetPointEnd.
		mTargetGameYuniPos		= mTargetScreenYuniPos * 0.86f;
		mTargetGameGjPos	= mTargetScreenGjPos * 0.86f;
		mTargetGameBadgePos	= mTargetScreenBadgePos * 0.86f;
		mTargetGameItemPos	= mTargetScreenItemPos * 0.86f;
		mTargetGameSpPos	= mTargetScreenSpPos * 0.86f;

		// Hides all sprites and trails. The null checks skip slots that are unset or have already
		// been destroyed.
		mYuniObject.SetActive( false );
		mGjObject.SetActive( false );
		for ( int i = 0; i < mBadgeObject.Length; ++i )
		{
			if ( mBadgeObject[i] != null )
			{
				mBadgeObject[i].SetActive( false );
			}
		}
        for (int i = 0; i < mItemObject.Length; ++i)
		{
			if ( mItemObject[i] != null )
			{
				mItemObject[i].SetActive( false );
			}
		}
		mSpObject.SetActive( false );
		mYuniObiObject.SetActive( false );
		mGjObiObject.SetActive( false );
		for ( int i = 0; i < mBadgeObiObject.Length; ++i )
		{
			if ( mBadgeObiObject[i] != null )
			{
				mBadgeObiObject[i].SetActive( false );
			}
		}
		for ( int i = 0; i < mItemObiObject.Length; ++i )
		{
			if ( mItemObiObject[i] != null )
			{
				mItemObiObject[i].SetActive( false );
			}
		}
		mSpObiObject.SetActive( false );
		// The object starts inactive, so neither update runs until SetPointParam activates it.
		gameObject.SetActive( false );
	}
	//! 更新
	void FixedUpdate()
	{
		// While paused, the state and position stay as they are, and no tick is consumed.
		if( mBattleManager.GetGamePauseFlag() == true )
		{
			return;
		}
		
		// Each state reports completion by returning true. The switch to the next state takes
		// effect on the following tick.
		switch( mPointState )
		{
			// 弾む演出
			case ePOINT_STATE.eSTATE_BOUND:
				if( UpdateBound() == true )
				{
					mPointState = ePOINT_STATE.eSTATE_WAIT;
				}
				break;
			// 跳ねた後、移動する前の待機時間
			case ePOINT_STATE.eSTATE_WAIT:
				if( UpdateWait() == true )
				{
					mPointState	= ePOINT_STATE.eSTATE_MOVE;
				}
				break;
			// 移動
			case ePOINT_STATE.eSTATE_MOVE:
				if( UpdateTargetMove() == true )
				{
					mPointState	= ePOINT_STATE.eSTATE_END;
				}
				break;
			// 演出終わり
			case ePOINT_STATE.eSTATE_END:
				// SetPointEnd deactivates the object, so it runs once per run through this path.
				SetPointEnd();
				break;
		}
	}
	//! Updateの後、
	void LateUpdate()
	{
		if( mBattleManager.GetGamePauseFlag() == true )
		{
			return;
		}
		transform.localPosition	= mPositon;
	}
	//! 切り替え
	public void SetActive( bool bSet )
	{
		gameObject.SetActive( bSet );
	}
	//! ポイント取得
	public int GetPoint()
	{
		return mPoint;
	}
	//! ポイント演出終了フラグ
	public bool IsEnd()
	{
		// Also true straight after FirstInit, which leaves the state at END before any run is
		// armed.
		if( mPointState == ePOINT_STATE.eSTATE_END )
		{
			return true;
		}
		return false;
	}
	//! パラメータ設定
	public void SetPointParam( ePOINT_TYPE eType ,int nPoint ,Vector2 vBasePos ,int nRarity = 0 )
	{
		// For badge and item types, nRarity indexes both the sprite and trail arrays, so it must
		// be below their lengths. For badges and items, nPoint is a drop index rather than a
		// score.
		mPointType		= eType;
		mPoint			= nPoint;
		mPointState		= ePOINT_STATE.eSTATE_BOUND;
		mBasePos		= vBasePos;
		mLastBound		= false;
		mWaitCount		= 0;
		mRarity			= nRarity;
		// Only the three single trails are hidden here. Badge and item trails were already hidden
		// by FirstInit or SetPointEnd.
		mYuniObiObject.SetActive(false);
		mGjObiObject.SetActive(false);
		mSpObiObject.SetActive(false);
		switch( mPointType )
		{
			case ePOINT_TYPE.TYPE_YUNI:
				{
					mYuniObject.SetActive( true );
					mGjObject.SetActive( false );
					for ( int i = 0; i < mBadgeObject.Length; ++i )
					{
						if ( mBadgeObject[i] != null )
						{
							mBadgeObject[i].SetActive( false );
						}
					}
					for (int i = 0; i < mItemObject.Length; ++i)
					{
						if ( mItemObject[i] != null )
						{
							mItemObject[i].SetActive( false );
						}
					}
					mSpObject.SetActive( false );
				}
				break;
			case ePOINT_TYPE.TYPE_GJ:
				{
					mYuniObject.SetActive( false );
					mGjObject.SetActive( true );
					for ( int i = 0; i < mBadgeObject.Length; ++i )
					{
						if ( mBadgeObject[i] != null )
						{
							mBadgeObject[i].SetActive( false );
						}
					}
					for (int i = 0; i < mItemObject.Length; ++i)
					{
						if ( mItemObject[i] != null )
						{
							mItemObject[i].SetActive( false );
						}
					}
					mSpObject.SetActive( false );
				}
				break;
			case ePOINT_TYPE.TYPE_BADGE:
				{
					mYuniObject.SetActive( false );
					mGjObject.SetActive( false );
					for ( int i = 0; i < mBadgeObject.Length; ++i )
					{
						if ( mBadgeObject[i] != null )
						{
							mBadgeObject[i].SetActive( false );
						}
					}
					for (int i = 0; i < mItemObject.Length; ++i)
					{
						if ( mItemObject[i] != null )
						{
							mItemObject[i].SetActive( false );
						}
					}
					// Rarity chooses which badge sprite to show. If that slot has been destroyed,
					// no sprite appears.
					if( mBadgeObject[mRarity] != null )
					{
						mBadgeObject[mRarity].SetActive( true );
					}
					mSpObject.SetActive( false );
				}
				break;
			case ePOINT_TYPE.TYPE_ITEM:
				{
					mYuniObject.SetActive( false );
					mGjObject.SetActive( false );
					for ( int i = 0; i < mBadgeObject.Length; ++i )
					{
						if ( mBadgeObject[i] != null )
						{
							mBadgeObject[i].SetActive( false );
						}
					}
					for (int i = 0; i < mItemObject.Length; ++i)
					{
						if ( mItemObject[i] != null )
						{
							mItemObject[i].SetActive( false );
						}
					}
					if( mItemObject[mRarity] != null )
					{
						mItemObject[mRarity].SetActive( true );
					}
					mSpObject.SetActive( false );
				}
				break;
			case ePOINT_TYPE.TYPE_SP:
				{
					mYuniObject.SetActive( false );
					mGjObject.SetActive( false );
					for ( int i = 0; i < mBadgeObject.Length; ++i )
					{
						if ( mBadgeObject[i] != null )
						{
							mBadgeObject[i].SetActive( false );
						}
					}
					for (int i = 0; i < mItemObject.Length; ++i)
					{
						if ( mItemObject[i] != null )
						{
							mItemObject[i].SetActive( false );
						}
					}
					mSpObject.SetActive( true );
				}
				break;
		}
		mRotateAngle	= mRotateDef;

		// The random value is divided by 100. A result of 50 gives a side speed of 2.5 + 2.5 * 0.5
		// = 3.75.
		float	fRandSpeed	= mBattleManager.GetRandom(1, 101) / 100.0f;
		mBoundSideSpeed = BOUND_SIDE_SPEED + BOUND_SIDE_SPEED * fRandSpeed;
		mBoundPow		= BOUND_SPEED;

		// A nonzero result mirrors x, turning (0.707, 0.707) into (-0.707, 0.707) for a leftward
		// launch.
		int nRandom		    = mBattleManager.GetRandom(0, 2);
		mDir				= mRightDir;
		if( nRandom != 0 )
		{
			mDir.x *= (-1);
		}
		mPositon.x		= mBasePos.x;
		mPositon.y		= mBasePos.y;
		// Depth is fixed at 15 for the whole run. Later steps change only x and y.
		mPositon.z		= 15;
		gameObject.SetActive( true );
	}
	//! 弾む演出
	bool UpdateBound()
	{
		bool	bEnd	= false;
		// Vertical power drops by one before each move, so the first step rises 9 * 0.707. The
		// first arc uses powers 9 down to -10, about 20 ticks, before y falls below the base.
		mBoundPow--;
		
		mPositon.x		+= mDir.x * mBoundSideSpeed;
		mPositon.y		+= mDir.y * mBoundPow;

		// The comparison is strict, so landing exactly on the base line keeps the arc going for
		// another tick.
		if( mBasePos.y > mPositon.y )
		{
			if( mLastBound == false )
			{
				mLastBound	= true;

				// The second bounce starts at 7.5 and then runs 6.5 down to -7.5, about 15 ticks.
				// The side speed is scaled by 0.75, for example 3.75 becomes 2.8125.
				mBoundPow		= 7.5f * 1.0f;
				mBoundSideSpeed *= BOUND_SECOUND_POW * 1.0f;

				// Snapping to the base line makes the second arc start from ground level instead
				// of below it.
				mPositon.y	= mBasePos.y;
			}
			else
			{
				// The second landing also snaps to the base and ends the bounce, so the pickup
				// rests exactly on the base line during WAIT.
				mPositon.y	= mBasePos.y;
				bEnd		= true;
			}
		}
		return bEnd;
	}

	//! 弾んだ後の待機時間
	bool UpdateWait()
	{
		bool	bEnd		= false;
		// The counter is reset by SetPointParam and reaches 20 on the twentieth tick, which ends
		// the wait.
		++mWaitCount;
		if( mWaitCount >= WAIT_COUNT )
		{
			bEnd			= true;
		}
		return bEnd;
	}
	//! ターゲットに吸い寄せられる
	bool UpdateTargetMove()
	{
		// The target is recomputed every tick by subtracting the panel's local position, so it
		// shifts if mPanelMain moves.
		switch( mPointType )
		{
			case ePOINT_TYPE.TYPE_YUNI:
				mTargetScreenPos.x = -mPanelMain.localPosition.x + mTargetGameYuniPos.x;
				mTargetScreenPos.y = -mPanelMain.localPosition.y + mTargetGameYuniPos.y;
				break;
			case ePOINT_TYPE.TYPE_GJ:
				mTargetScreenPos.x = -mPanelMain.localPosition.x + mTargetGameGjPos.x;
				mTargetScreenPos.y = -mPanelMain.localPosition.y + mTargetGameGjPos.y;
				break;
			case ePOINT_TYPE.TYPE_BADGE:
				mTargetScreenPos.x = -mPanelMain.localPosition.x + mTargetGameBadgePos.x;
				mTargetScreenPos.y = -mPanelMain.localPosition.y + mTargetGameBadgePos.y;
				break;
			case ePOINT_TYPE.TYPE_ITEM:
				mTargetScreenPos.x = -mPanelMain.localPosition.x + mTargetGameItemPos.x;
				mTargetScreenPos.y = -mPanelMain.localPosition.y + mTargetGameItemPos.y;
				break;
			case ePOINT_TYPE.TYPE_SP:
				mTargetScreenPos.x = -mPanelMain.localPosition.x + mTargetGameSpPos.x;
				mTargetScreenPos.y = -mPanelMain.localPosition.y + mTargetGameSpPos.y;
				break;
		}

		// The curve is built on the first MOVE tick while mBezierInit is false, from the current
		// position to the target at that moment.
		if( mBezierInit == false )
		{
			// 初期化
			mNowDist 	= 0.0f;
			mDir.x		=  mTargetScreenPos.x - mPositon.x;
			mDir.y		=  mTargetScreenPos.y - mPositon.y;
			mDir.Normalize();
			
			mTargetDist = Vector2.Distance( mPositon , mTargetScreenPos );
			
			// The control vectors are half the straight distance long. A 700-unit gap gives 350.
			float fAdjustment = mTargetDist * 0.5f;
			//ベジエ曲線制御力
			Vector2 cp1 = new Vector2();
			Vector2 cp2 = new Vector2();
            float fRot = 0.0f;
            // The bend angle is a random number of degrees with a random sign. For example, 20
            // degrees gives a start rotation of 25 and an end rotation of -15.
            if( mBattleManager.GetRandom(0, 2) == 0 )
            {
                 fRot = mBattleManager.GetRandom( 1,45 );
            }
            else
            {
                 fRot = -mBattleManager.GetRandom( 1,45 );
            }
			fRot = fRot * Mathf.Deg2Rad;
			float fStart	= fRot * START_ADJUSTMENT_VAL;
			float fEnd		= -fRot * END_ADJUSTMENT_VAL;
			
			// cp1 is the travel direction rotated by fStart. cp2 is the reversed travel direction
			// rotated by fEnd. Both are passed to SetData scaled to fAdjustment.
			cp1.x = mDir.x * Mathf.Cos( fStart ) - mDir.y * Mathf.Sin( fStart );
			cp1.y = mDir.x * Mathf.Sin( fStart ) + mDir.y * Mathf.Cos( fStart );

			cp2.x =  -mDir.x * Mathf.Cos( fEnd ) + mDir.y * Mathf.Sin( fEnd );
			cp2.y = -mDir.x * Mathf.Sin( fEnd ) - mDir.y * Mathf.Cos( fEnd );
			mBezier.SetData( mPositon ,cp1 * fAdjustment , cp2 * fAdjustment , mTargetScreenPos );
			mBezierT	= 0.0f;
			// Sets an initial heading from a point early on the curve. The curve branch below
			// recomputes mDir on the same tick.
			Vector2 vTestDir	= mBezier.GetPointAtTime( 0.1f );

			mDir.x	= vTestDir.x - mPositon.x;
			mDir.y	= vTestDir.y - mPositon.y;
			mDir.Normalize();
			mBezierInit	= true;
		}

		// 曲線として移動したい
		if( mBezierEnd == false )
		{
			// t advances by 35 divided by the start distance each tick. At 700 units it steps by
			// 0.05, passes 0.8 on the seventeenth tick, is clamped and ends the curve.
			mNowDist	+= MOVE_SPEED;
			// The distance is taken once, when the curve is built, so t does not change if the
			// target later shifts.
			mBezierT	= mNowDist / mTargetDist;
			if( mBezierT > 0.8f )
			{
				mBezierT		= 0.8f;
				mBezierEnd	= true;
			}
		}
		// On the tick the clamp happens, the point at t = 0.8 is not applied. The straight branch
		// moves the pickup instead.
		if( mBezierEnd == false )
		{
			Vector2 vDir = mBezier.GetPointAtTime( mBezierT );
			mDir.x	= vDir.x - mPositon.x;
			mDir.y	= vDir.y - mPositon.y;
			mDir.Normalize();

			mPositon.x = vDir.x;
			mPositon.y = vDir.y;
		}
		else
		{
			// After the curve, the pickup homes straight at the current target, 35 units per tick.
			mDir.x	=  mTargetScreenPos.x - mPositon.x;
			mDir.y	=  mTargetScreenPos.y - mPositon.y;
			mDir.Normalize();

			mPositon.x +=  mDir.x * MOVE_SPEED;
			mPositon.y +=  mDir.y * MOVE_SPEED;
		}


		// Vector2.Angle has no sign, from 0 to 180, so the sign is chosen from mDir.x. Moving up
		// gives 90, moving right gives 180, and moving left gives 0.
		float fAngle	= Vector2.Angle( mUpDir , mDir );
		if( mDir.x < 0.0f )
		{
			mRotateAngle.x		= ( 0.0f - fAngle ) + 90.0f;
		}
		else
		{
			mRotateAngle.x		= 0.0f + fAngle + 90.0f;
		}
		// The trail for the active type is switched on at its first move tick, then turned to face
		// the travel direction on every tick.
		switch( mPointType )
		{
			case ePOINT_TYPE.TYPE_YUNI:
				{
					if( mYuniObiObject.activeSelf == false )
					{
						mYuniObiObject.SetActive( true );
					}
					mYuniObiObject.transform.localEulerAngles = mRotateAngle;
				}
				break;
			case ePOINT_TYPE.TYPE_GJ:
				{
					if( mGjObiObject.activeSelf == false )
					{
						mGjObiObject.SetActive( true );
					}
					mGjObiObject.transform.localEulerAngles = mRotateAngle;
				}
				break;
			case ePOINT_TYPE.TYPE_BADGE:
				if( mBadgeObiObject[mRarity] != null )
				{
					if( mBadgeObiObject[mRarity].activeSelf == false )
					{
						mBadgeObiObject[mRarity].SetActive( true );
					}
					mBadgeObiObject[mRarity].transform.localEulerAngles = mRotateAngle;
				}
				break;
			case ePOINT_TYPE.TYPE_ITEM:
				if( mItemObiObject[mRarity] != null )
				{
					if( mItemObiObject[mRarity].activeSelf == false )
					{
						mItemObiObject[mRarity].SetActive( true );
					}
					mItemObiObject[mRarity].transform.localEulerAngles = mRotateAngle;
				}
				break;
			case ePOINT_TYPE.TYPE_SP:
				if( mSpObiObject.activeSelf == false )
				{
					mSpObiObject.SetActive( true );
				}
				mSpObiObject.transform.localEulerAngles = mRotateAngle;
				break;
				
		}
		// The threshold is 35 * 35 = 1225, built from the per-tick step. On arrival the position
		// snaps exactly onto the target.
		if( CollisionUtil.FastDistance( new Vector2( mPositon.x , mPositon.y ) ,mTargetScreenPos ) <= 35*35 )
		{
			mPositon.x	= mTargetScreenPos.x;
			mPositon.y	= mTargetScreenPos.y;
			return true;
		}

		return false;
	}
	//! 演出終了
	public void SetPointEnd()
	{

		bool	bParticleFlag	= true;
		// Arrival particles are skipped while the skill flag or continue flag is set, or once the
		// quest result is a success.
		if( mBattleManager.GetGameSkillFlag() == true
		||  mBattleManager.GetContinueFlag() == true
		||	mBattleManager.GetQuestResultType() == eRESULT_TYPE.eSUCCESS )
		{
			bParticleFlag	= false;
		}
		switch( mPointType )
		{
			case ePOINT_TYPE.TYPE_YUNI:
				// Yuni and GJ add mPoint as score. Badge and item add 1 and mark drop index
				// mPoint. SP adds mPoint to the cost count.
				mBattleManager.GetYuniScoreManager().AddScore( mPoint );
				if( bParticleFlag == true )
				{
					// The effect is placed at the unscaled counter position, not at the
					// 0.86-scaled target the pickup flew to.
					mBattleManager.GetEffectManager().OneShotUIParticle( 9, mTargetScreenYuniPos.x , mTargetScreenYuniPos.y , false );
				}
				// Clearing the trail particles stops leftover particles from showing the next time
				// this pooled object is armed.
				mYuniObiParticleSystem.Clear();
				break;
			case ePOINT_TYPE.TYPE_GJ:
				mBattleManager.GetGjScoreManager().AddScore( mPoint );
				if( bParticleFlag == true )
				{
					mBattleManager.GetEffectManager().OneShotUIParticle( 9, mTargetScreenGjPos.x , mTargetScreenGjPos.y , false );
				}
				mGjObiParticleSystem.Clear();
				break;
			case ePOINT_TYPE.TYPE_BADGE:
				mBattleManager.GetBadgeScoreManager().AddScore( 1 );
				mBattleManager.SetDropBadgeIndex( mPoint , true );
				if( bParticleFlag == true )
				{
					mBattleManager.GetEffectManager().OneShotUIParticle( 9, mTargetScreenBadgePos.x , mTargetScreenBadgePos.y , false );
				}
				if( mBadgeObiParticleSystem[mRarity] != null )
				{
					mBadgeObiParticleSystem[mRarity].Clear();
				}
				break;
			case ePOINT_TYPE.TYPE_ITEM:
				mBattleManager.GetItemScoreManager().AddScore( 1 );
				mBattleManager.SetDropItemIndex( mPoint , true );
				if( bParticleFlag == true )
				{
					mBattleManager.GetEffectManager().OneShotUIParticle( 9, mTargetScreenItemPos.x , mTargetScreenItemPos.y , false );
				}
				if( mItemObiParticleSystem[mRarity] != null )
				{
					mItemObiParticleSystem[mRarity].Clear();
				}
				break;
			case ePOINT_TYPE.TYPE_SP:
				mBattleManager.AddCostCount( mPoint );
				if( bParticleFlag == true )
				{
					mBattleManager.GetEffectManager().OneShotUIParticle( 9, mTargetScreenSpPos.x , mTargetScreenSpPos.y , false );
				}
				mSpObiParticleSystem.Clear();
				break;
		}
		// SE再生
		mBattleManager.GetAudioManager().PlaySe( 0x15 );
		// Hides all visuals and deactivates the object, which stops the updates until
		// SetPointParam arms it again.
		mYuniObject.SetActive( false );
		mGjObject.SetActive( false );
		for ( int i = 0; i < mBadgeObject.Length; ++i )
		{
			if ( mBadgeObject[i] != null )
			{
				mBadgeObject[i].SetActive( false );
			}
		}
		for (int i = 0; i < mItemObject.Length; ++i)
		{
			if ( mItemObject[i] != null )
			{
				mItemObject[i].SetActive( false );
			}
		}
		mSpObject.SetActive( false );
		mYuniObiObject.SetActive( false );
		mGjObiObject.SetActive( false );
		for ( int i = 0; i < mBadgeObiObject.Length; ++i )
		{
			if ( mBadgeObiObject[i] != null )
			{
				mBadgeObiObject[i].SetActive( false );
			}
		}
		for ( int i = 0; i < mItemObiObject.Length; ++i )
		{
			if ( mItemObiObject[i] != null )
			{
				mItemObiObject[i].SetActive( false );
			}
		}
		mSpObiObject.SetActive( false );
		gameObject.SetActive( false );
	}
}
