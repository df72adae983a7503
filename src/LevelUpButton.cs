/*
 * Spends the battle's cost count to raise the cost level. Level, rate and next cost are copied
 * from mBattleManager in Start, again once the map and cards are ready, and written back on each
 * level-up. Update spins two sprites and shows them white when a level-up is affordable or the
 * level is past the maximum, and grey otherwise. A press is accepted on release over the collider.
 * It then either levels up, playing sound 11, or plays sound 25.
 */
using Battle;
using UnityEngine;



public class LevelUpButton : MonoBehaviour 
{
	private const string 	LV_NAME = "tx_mainlv_";
	private const string	VAL_NAME = "tx_maincost_";
	
	private const int		MAX_LV_VAL = 10;
	
	private const int		PUSH_HALF = 3;
	/// <summary>
	/// The rate is shown as whole tenths; a rate of 1.5 draws as 15.
	/// </summary>
	private const float 	RATE_TO_INT = 10.0f;
	private const float		BIG_ROTATE_MIN_SPEED		= 0.0f;
	private const float		SMALL_ROTATE_MIN_SPEED		= 0.125f;
	private const float		BIG_ROTATE_SPEED		= 0.0f;
	private const float		SMALL_ROTATE_SPEED		= 0.25f;
	
	
	public BattleManager_Script		mBattleManager;
	public GameObject 		mUiCameraObj;
	public ScoreManager		mLevelScore;
	public ScoreManager		mSpScore;
	public ScoreManager		mCostScore;
	public GameObject		mLvButton2;
	public GameObject		mLvButton3;
	public GameObject		mMaxObj;
	public GameObject		mCostTitleObj;
	
	private UISprite		mBt2Sprite;
	private UISprite		mBt3Sprite;
	private Camera 			mUiCamera;
	private BoxCollider 	mBoxCollider;
	private Ray				mBoxRay;
	private int				mLevel;
	private int				mNextCost;
	private float			mRateSp;
	private int				mDrawRateSp;
	private Vector3			mBigRotate;
	private Vector3			mSmallRotate;
	private float			mBigRotateSpeed;
	private float			mSmallRotateSpeed;
	private bool			mInit;
	/// <summary>
	/// True while the sprites are in the white state; colors change only when this flips.
	/// </summary>
	private bool			mRotateFlag;
	
	private void Awake()
	{
		mBt2Sprite = mLvButton2.GetComponent<UISprite>();
		mBt3Sprite = mLvButton3.GetComponent<UISprite>();
		
		mBt2Sprite.color = Color.white;
		mBt3Sprite.color = Color.white;
		
		mLevel			= 0;
		mNextCost			= 0;
		mRateSp				= 0.0f;
		mDrawRateSp			= 0;
		mBigRotate			= new Vector3();
		mSmallRotate		= new Vector3();
		mBigRotateSpeed		= BIG_ROTATE_MIN_SPEED;
		mSmallRotateSpeed	= SMALL_ROTATE_SPEED;
		
		
		mInit				= false;
		// Starting true makes the first unaffordable frame switch the sprites to grey.
		mRotateFlag			= true;
	}
	
	private void Start()
	{
		mUiCamera	= mUiCameraObj.camera;
		
		mBoxCollider = gameObject.GetComponent<BoxCollider>();
		mLevel			= mBattleManager.GetCostLevel();
		mRateSp			= mBattleManager.GetCostAddRate();
		mNextCost		= mBattleManager.GetCostNextLevelVal();
		
		mDrawRateSp		= (int)( mRateSp * RATE_TO_INT );
		
	}
	
	private void Update () 
	{
		if( !mInit )
		{
			if( mBattleManager.GetMapCreatedFlag() && mBattleManager.GetAllCardInitEnd() )
			{
				mLevel			= mBattleManager.GetCostLevel();
				mRateSp			= mBattleManager.GetCostAddRate();
				mNextCost		= mBattleManager.GetCostNextLevelVal();

				mDrawRateSp		= (int)( mRateSp * RATE_TO_INT );
				// mInit is still false here, so this call updates the displays without speeding
				// the spin.
				UpdateVal();
				mInit	= true;
			}
		}
		
		int		nowCount = mBattleManager.GetCostCount();
		// Once mLevel passes MAX_LV_VAL the white spinning state stays on regardless of cost.
		if( nowCount >= mNextCost || mLevel > MAX_LV_VAL )
		{
			if( !mRotateFlag )
			{
				mBt2Sprite.color = Color.white;
				mBt3Sprite.color = Color.white;
				mBoxCollider.enabled = true;
				mRotateFlag = true;
			}
			
			mBigRotate.z += mBigRotateSpeed;
			// mSmallRotateSpeed starts at 0.25 and gains 0.25 per level-up, so after two level-ups
			// it turns 0.75 degrees a frame.
			mSmallRotate.z -= mSmallRotateSpeed;
			
			mLvButton2.transform.localEulerAngles = mBigRotate;
			mLvButton3.transform.localEulerAngles = mSmallRotate;
		}
		else
		{
			mBigRotate.z += 0;
			mSmallRotate.z -= SMALL_ROTATE_MIN_SPEED;
			
			mLvButton2.transform.localEulerAngles = mBigRotate;
			mLvButton3.transform.localEulerAngles = mSmallRotate;
			
			if( mRotateFlag )
			{
				mBt2Sprite.color = Color.grey;
				mBt3Sprite.color = Color.grey;
				mBoxCollider.enabled = true;
				mRotateFlag = false;
			}
			
		}
		
		
	}
		
	private void OnPress( bool pressed )
	{
		if( mBattleManager.IsTutorialFlag() )
		{
			return;
		}
		
		// Presses count only with no continue screen, no skill menu or skill, start-up done and no
		// quest result.
		if( !mBattleManager.GetContinueFlag() && !mBattleManager.GetGameSkillMenuFlag() && !mBattleManager.GetGameSkillFlag() && mBattleManager.IsGameStartInitEnd() && mBattleManager.GetQuestResultType() == eRESULT_TYPE.eNO_RESULT )
		{
			// Acts on release, and only if the release point is still over the button.
			if( !pressed )
			{
				if( CheckOnButton() )
				{
					if( !mBattleManager.GetTimerManager().IsStartFlag() )
					{
						mBattleManager.GetTimerManager().TimerStart();
					}
					mBattleManager.GameStartTime();
					
					int		nowCount = mBattleManager.GetCostCount();
					
					// Level-ups are allowed while mLevel is 10 or less, so it can reach 11. For
					// example, count 50, cost 30 and cost increase 20 leave count 20 and the next
					// cost at 50.
					if( nowCount >= mNextCost && mLevel <= MAX_LV_VAL )
					{
						mBattleManager.GetEffectManager().OneShotUIParticle( 4, transform.localPosition.x , transform.localPosition.y , false );
						mBattleManager.SetCostCount( nowCount - mNextCost );
						mNextCost		+= mBattleManager.GetCostAddNextLevelVal();
						mBattleManager.SetCostNextLevelVal( mNextCost );
						mLevel++;
						mBattleManager.SetCostLevel( mLevel );
						mRateSp				+= mBattleManager.GetCostAddRateVal();
						mBattleManager.SetCostAddRate( mRateSp );
						// The shown rate gains the truncated tenths of the increment.
						mDrawRateSp			+= (int)( mBattleManager.GetCostAddRateVal() * RATE_TO_INT );
						
						mBattleManager.GetAudioManager().PlaySe( 11 );
						
						UpdateVal();
					}
					else
					{
						mBattleManager.GetAudioManager().PlaySe( 25 );
					}
				}
			}
		
		}
		
	}

	/// <summary>
	/// Casts a ray from the UI camera through input point 0 and tests it only against this button's
	/// collider.
	/// </summary>
	private bool CheckOnButton()
	{
		Vector3		pos3;
		pos3 			= new Vector3( BattleInput.GetPositionX(0) , BattleInput.GetPositionY(0) , 0.0f );
		
		mBoxRay = mUiCamera.ScreenPointToRay( pos3 );
		
		
		RaycastHit hit = new RaycastHit();
		
		//Hit判定処理
		if( mBoxCollider.Raycast( mBoxRay, out hit ,Mathf.Infinity ))
		{
			return( true );
		}
		
		return( false );
	}
	
	/// <summary>
	/// After init each call raises the small sprite's spin speed; past the maximum level, level and
	/// cost are hidden and the max marker shown, while the rate stays visible.
	/// </summary>
	private void UpdateVal()
	{
		if( mInit )
		{
			mBigRotateSpeed		= BIG_ROTATE_SPEED;
			mSmallRotateSpeed	+= SMALL_ROTATE_SPEED;
		}
		
		if( mLevel <= MAX_LV_VAL )
		{
			mLevelScore.SetScore( mLevel );
			mSpScore.SetScore( mDrawRateSp );
			mCostScore.SetScore( mNextCost );
		}
		else
		{
			mSpScore.SetScore( mDrawRateSp );
			mLevelScore.OffVisible();
			mCostScore.OffVisible();
			mCostTitleObj.SetActive( false );
			mMaxObj.SetActive( true );
			
		}
	}
}
