/*
 * Turns touch input on the battle screen into unit selection, drag arrows and move orders,
 * skill-menu openings, recovery orders and the end-of-battle flow. Update runs each frame. While
 * the game is paused, in a skill menu or in a tutorial, it only opens the forced tutorial skill or
 * handles skill tapping. Otherwise it computes a frame-rate factor, checks the quest result and
 * then dispatches on eTouchState. Touch points become panel-local coordinates (minus half the
 * screen, times scaleCal, minus the panel's local position) and are clamped by OutFrameHitCheck,
 * which returns its point through the shared field mCheckFramePos, so callers read that field
 * right after the call. Start must run first because it creates the arrow and selection objects
 * and sets every unit ID to -1.
 */
using Battle;
using UnityEngine;


public class TouchManager : MonoBehaviour
{
	/// <summary>
	/// Limit for the tap counters, which grow by mCalcDeltaSpeed per frame. At normal speed 5 is
	/// reached after about 5 × 0.033 = 0.165 s of held touch, and in quick mode after about 0.33 s;
	/// after that a held press counts as a drag.
	/// </summary>
	public const
		float TAP_COUNT_MAX		= 5.0f;
	/// <summary>
	/// Distance in panel units between the press point and the current finger point past which a
	/// held press turns into a drag even before the tap counter reaches TAP_COUNT_MAX.
	/// </summary>
	public const
		float KEEP_DIST_MAX		= 1024.0f;

	/// <summary>
	/// Base radius of the touch circle tested against enemies and bosses in EBG_TouchCheck; it is
	/// multiplied by GetGameScale before use.
	/// </summary>
	public const
		float TOUCH_HIT_RADIUS	= 96.0f;
	
	/// <summary>
	/// Base diameter for picking player units; CheckTouchUnit and CheckTouchSkillUnit scale it by
	/// GetGameScale and halve it, so at scale 1.0 the touch circle has radius 96.
	/// </summary>
	const
		float TOUCH_UNIT_RADIUS	= 192.0f;

	/// <summary>
	/// Margin passed to OutFrameHitCheck for press points and unit positions: the point is moved
	/// until a cross reaching this far on each side fits inside the limits.
	/// </summary>
	const
		float TOUCH_LIMIT_SIZE		= 32.0f;
	/// <summary>
	/// Smaller margin used for arrow end points, so the arrow tip may come 16 units closer to the
	/// limits than a press point.
	/// </summary>
	const
		float TOUCH_LIMIT_HALF_SIZE = 16.0f;

	const
		float MAGIC_HIT_SIZE	= 64.0f;

	/// <summary>
	/// Seconds of Time.time after the delayed finish starts before FinishMode shows the clear
	/// effect and switches to eSTATE_END.
	/// </summary>
	const
		float FINISH_WAIT_TIME	= 2.0f;

	/// <summary>
	/// After this many seconds FinishMode turns quick mode off, one second before the clear effect
	/// appears.
	/// </summary>
	const
		float FINISH_WAIT_HALF_TIME	= 1.0f;

	/// <summary>
	/// Fixed y used as the centre of the recovery ellipse in EBG_TouchCheck in place of the general
	/// unit's own y; only the x follows the unit.
	/// </summary>
	const
		float REC_BASE_Y		= 6.0f;

	/// <summary>
	/// Width value of the recovery ellipse, stored in mRecoverTouchRange and passed to
	/// CollisionUtil.EllipsPointHit.
	/// </summary>
	const
		float REC_W_VAL			= 170.0f;

	/// <summary>
	/// Height value of the recovery ellipse, stored with the width in mRecoverTouchRange.
	/// </summary>
	const
		float REC_H_VAL			= 110.0f;

	/// <summary>
	/// Touch phases dispatched by Update: INIT waits for the first touch, SLIDE is normal play,
	/// FINISH is the delay before a clear, END handles the result taps, and the last three wait for
	/// the result exchange in GvG, raid and matchless modes.
	/// </summary>
	public enum eTOUCH_STATE
	{
		eSTATE_INIT = 0,
		eSTATE_SLIDE,
		eSTATE_END,
		eSTATE_FINISH,
		eSTATE_GVG_END,
		eSTATE_RAID_END,
		eSTATE_MAT_END,
	};

	public BattleManager_Script			mBattleManager;
	public GameObject					mSkillMenuObj;
	public GameObject					mSkillRangeObj;
	public Camera						mUiCamera;

	/// <summary>
	/// Main panel transform; its localPosition is subtracted from every converted touch point to
	/// move it into panel space.
	/// </summary>
	Transform							tPanelMain;

	SelectedSpirte_Script				mSelectedSprite;

	GameObject							mArrowObj;
	GameObject							mArrowBarObj;

	Arrow								mArrow;
	ArrowBar							mArrowBar;
	SkillRange							mSkillRange;

	/// <summary>
	/// Left-top and right-bottom limits, rewritten on every OutFrameHitCheck call from the current
	/// panel x.
	/// </summary>
	Vector2								mScreenLimitLU;
	Vector2								mScreenLimitRD;
	/// <summary>
	/// Four probe points (up, down, left, right of the tested point) reused by OutFrameHitCheck to
	/// avoid allocating each call.
	/// </summary>
	Vector2[]							mCheckPos;
	/// <summary>
	/// Output of OutFrameHitCheck: the tested point after clamping. Any later call overwrites it.
	/// </summary>
	Vector2								mCheckFramePos;
	/// <summary>
	/// Recovery ellipse size, built once in Start from REC_W_VAL and REC_H_VAL.
	/// </summary>
	Vector2								mRecoverTouchRange;

	/// <summary>
	/// Unit picked by a press in SkillTapMode; -1 when the press did not land on a skill-ready
	/// unit.
	/// </summary>
	int									mSkillSelectUnitID;
	/// <summary>
	/// Nearest skill-ready unit under the last press in SlideMode, used as a fallback on a tap when
	/// the nearest unit cannot use its skill; -1 when none.
	/// </summary>
	int									mMaxSkillUnitID;
	/// <summary>
	/// Currently selected player unit; -1 means none. Many methods index GetPlayerUnit with it, so
	/// they check or set it before use.
	/// </summary>
	int									mSelectUnitID;
	/// <summary>
	/// Nearest enemy and boss found by the last EBG_TouchCheck; SetSelectUnitTargetPoint passes
	/// both to IsSelectObject, so it must run after that check.
	/// </summary>
	int									mLockEnemyID;
	int									mLockBossID;

	/// <summary>
	/// Screen-space vector reused to build the UI camera ray for presses.
	/// </summary>
	Vector3								vTouchPos;
	Ray									lRay;

	float								mFinishWaitTime;
	float								mCalcDeltaSpeed;
	/// <summary>
	/// Frame-scaled hold time of the current press in SlideMode, compared with TAP_COUNT_MAX.
	/// </summary>
	float								mTapCount;
	float								mTapSkillCount;
	/// <summary>
	/// Press position relative to the screen centre and scaled by scaleCal, before the panel offset
	/// is removed.
	/// </summary>
	float								mKeepPosX;
	float								mKeepPosY;
	float								mKeepSkillPosX;
	float								mKeepSkillPosY;
	float								mScreenHalfWidth;
	float								mScreenHalfHeight;
	/// <summary>
	/// Vertical offset of the selected unit's summon effect, applied to the selection sprite and
	/// arrow ends during a drag.
	/// </summary>
	float								mUnitOffsetY;
	/// <summary>
	/// Panel-local, clamped press point in SlideMode; the drag distance is measured from it.
	/// </summary>
	float								mUnitKeepPosX;
	float								mUnitKeepPosY;
	float								mUnitKeepSkillPosX;
	float								mUnitKeepSkillPosY;

	/// <summary>
	/// True while the current press started on a player unit and that unit is still being handled.
	/// </summary>
	bool								mUnitKeepFlag;
	/// <summary>
	/// Set in GvG, raid or matchless game over once the player taps or the wait ends; after that
	/// CheckQuestResult chooses the end state.
	/// </summary>
	bool								mGvGGameOverTapFlag;
	bool								mTapFlag;
	bool								mTapSkillFlag;
	bool								mEndFlag;
	bool								mResultVisible;
	bool								mClearEffectFlag;

	TouchManager.eTOUCH_STATE			eTouchState;

	/// <summary>
	/// Frames counted after the game-over effect ends in GvG, raid or matchless; at 30 the wait
	/// ends without a tap.
	/// </summary>
	int									mGameOverWaitCount;

	void Start()
	{
		//----------------------------------------------------------------
		// 初期化
		//----------------------------------------------------------------
		tPanelMain	= mBattleManager.GetPanelMainTransform();
		mSkillRange = mSkillRangeObj.GetComponent<SkillRange>();

		//----------------------------------------------------------------
		// 選んだキャラ
		//----------------------------------------------------------------
		GameObject obj	= Instantiate( mBattleManager.mBattleRoot.mCommonDataObj[8] ) as GameObject;
		// Parent the selection sprite to the main panel so SetPos takes panel-local coordinates
		// like the converted touch points.
		obj.transform.parent	= mBattleManager.GetPanelMainTransform();
		obj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		mSelectedSprite = obj.transform.GetComponent<SelectedSpirte_Script>();
		mSelectedSprite.FirstInit( mBattleManager, tPanelMain );	

		//----------------------------------------------------------------
		// ハーフ座標
		//----------------------------------------------------------------
		mScreenHalfWidth	= Screen.width * 0.5f;
		// Half of the screen size in pixels, subtracted from touch positions so coordinates start
		// at the screen centre. Screen size is read only here, so a later resolution change is not
		// picked up.
		mScreenHalfHeight	= Screen.height * 0.5f;

		mScreenLimitLU		= new Vector2();
		mScreenLimitRD		= new Vector2();
		mCheckPos			= new Vector2[ 4 ];
		mCheckFramePos		= new Vector2();
		mRecoverTouchRange	= new Vector2( REC_W_VAL, REC_H_VAL );

		// All unit IDs start at -1, which every method treats as no unit.
		mSkillSelectUnitID	= -1;
		mMaxSkillUnitID		= -1;
		mSelectUnitID		= -1;
		mLockEnemyID		= -1;
		mLockBossID			= -1;
		vTouchPos			= new Vector3();

		mFinishWaitTime		= 0.0f;
		mCalcDeltaSpeed		= 0.0f;
		mTapCount			= 0.0f;
		mTapSkillCount		= 0.0f;

		mTapFlag			= false;
		mTapSkillFlag		= false;
		mEndFlag			= false;
		mResultVisible		= false;
		mClearEffectFlag	= false;

		eTouchState			= eTOUCH_STATE.eSTATE_INIT;

		//----------------------------------------------------------------
		// 指示矢印
		//----------------------------------------------------------------
		mArrowObj			= Instantiate( mBattleManager.mBattleRoot.mCommonDataObj[9] ) as GameObject;
		// The arrow and its bar are separate instances from the common data list, both parented to
		// the main panel so SetStartEnd uses panel coordinates.
		mArrowBarObj		= Instantiate( mBattleManager.mBattleRoot.mCommonDataObj[10] ) as GameObject;
		mArrowObj.transform.parent		= tPanelMain;
		mArrowBarObj.transform.parent	= tPanelMain;

		//----------------------------------------------------------------
		// 指示矢印
		//----------------------------------------------------------------
		mArrow			= mArrowObj.transform.GetComponent<Arrow>();
		mArrowBar		= mArrowBarObj.transform.GetComponent<ArrowBar>();

		// Arrow and bar are given different z depths in the panel (975 and 980).
		mArrow.transform.localPosition = new Vector3( 0.0f, 0.0f, 975.0f );
		mArrow.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		mArrowBar.transform.localPosition = new Vector3( 0.0f, 0.0f, 980.0f );
		mArrowBar.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

		//----------------------------------------------------------------
		// 表示OFF
		//----------------------------------------------------------------
		mArrow.SetActive( false );
		// Arrow and bar stay hidden until a drag or SetDrawArrow turns them on.
		mArrowBar.SetActive( false );

		mUnitOffsetY = 0.0f;
		mUnitKeepPosX = 0.0f;
		mUnitKeepPosY = 0.0f;
		mUnitKeepSkillPosX = 0.0f;
		mUnitKeepSkillPosY = 0.0f;
		mUnitKeepFlag = false;
		mGvGGameOverTapFlag = false;

		mGameOverWaitCount = 0;
	}
	
	void Update()
	{
		//----------------------------------------------------------------
		// チュートリアルにかかわるタップ処理
		//----------------------------------------------------------------
		if( mBattleManager.GetGamePauseFlag() || mBattleManager.GetGameSkillFlag() || mBattleManager.IsTutorialFlag() != false)
		{
			// In a tutorial, when the skill menu is closed and the tutorial forces a unit ID whose
			// skill is ready, pause and open the skill menu and range for that unit, as a tap
			// would in normal play.
			if( mBattleManager.IsTutorialFlag() != false){
				if( mSkillMenuObj.activeSelf == false){
					int nID = mBattleManager.GetForceSkillID();
					if( nID >= 0 ){
						if( mBattleManager.IsBattleSkillLimit( nID ) != false )
						{
							mBattleManager.GetPlayerUnit( nID ).TutorialSetSelect( true );

							mBattleManager.SetGamePauseFlag( true );
							mBattleManager.SetGameSkillMenuFlag( true );
							mBattleManager.SetCardSkillID( nID );
							mSkillMenuObj.SetActive( true );
							mSkillRange.SetSkillRange( mBattleManager.mBattleRoot.mPlayerSkillParam[nID].paramRangeType, mBattleManager.mBattleRoot.mPlayerSkillParam[nID].paramHitType,
								mBattleManager.GetPlayerUnit(nID).GetNowVec(), mBattleManager.GetPlayerUnit(nID).GetNowPosition(), true, nID,
								mBattleManager.mBattleRoot.mPlayerSkillParam[nID].paramRangeWid, mBattleManager.mBattleRoot.mPlayerSkillParam[nID].paramRangeHei, mBattleManager.GetPlayerUnit(nID).GetArmyParam().paramSummonEffOffsetY );
						}
					}
				}
			} else {

				// Outside a tutorial the frame factor is still updated here, because
				// SkillTapMode's counter uses it while the game is paused.
				if( mBattleManager.GetGameQuickFlag() != true )
				{
					// The frame factor counts frames at 0.033 s each: at 30 fps deltaTime ≈ 0.033
					// gives 1.0, and at 60 fps it gives about 0.5. Quick mode divides by 0.066, so
					// counters grow half as fast for the same time.
					mCalcDeltaSpeed = Time.deltaTime / 0.033f;
				}
				else
				{
					mCalcDeltaSpeed = Time.deltaTime / 0.066f;
				}
				// スキル選択をここで行う
				if( mBattleManager.GetGameSkillMenuFlag() != false )
				{
					SkillTapMode();
				}
			}
			// Nothing else runs while paused, in the skill menu or in a tutorial; the slide and
			// result states wait.
			return;
		}

		//----------------------------------------------------------------
		// 演算用
		//----------------------------------------------------------------
		if( mBattleManager.GetGameQuickFlag() != true )
		{
			mCalcDeltaSpeed = Time.deltaTime / 0.033f;
		}
		else
		{
			mCalcDeltaSpeed = Time.deltaTime / 0.066f;
		}

		//----------------------------------------------------------------
		// ゲームオーバー時の挙動
		//----------------------------------------------------------------
		if( mBattleManager.GetContinueFlag() != false )
		{
			// On the continue screen any current selection is cancelled and the arrow, bar and
			// selection sprite are hidden, so no drag carries over.
			if( mSelectUnitID != -1 )
			{
				mUnitKeepFlag = false;
				mTapFlag = false;
				mTapCount = 0.0f;
				mArrow.SetActive( false );
				mArrowBar.SetActive( false );

				mSelectedSprite.SetActive( false, false );
				mBattleManager.GetPlayerUnit( mSelectUnitID ).SetSelect( false );
				mSelectUnitID = -1;
				mMaxSkillUnitID = -1;
			}
			// Result checks still run during continue so GvG, raid and matchless game overs can
			// move to their end states.
			CheckQuestResult();
			// During continue, only the GvG, raid and matchless end states go on to the state
			// switch; every other state stops here for the frame.
			if( ( eTouchState != eTOUCH_STATE.eSTATE_GVG_END ) && ( eTouchState != eTOUCH_STATE.eSTATE_RAID_END ) && ( eTouchState != eTOUCH_STATE.eSTATE_MAT_END ) )
			{
				return;
			}
		}
		else
		{
			// Normal play checks the result every frame before the state switch, so a new result
			// can move the state to END or FINISH in the same frame.
			CheckQuestResult();
		}

		//----------------------------------------------------------------
		// SLIDE_MODE
		//----------------------------------------------------------------
		switch( eTouchState )
		{
		// Remains in INIT until the first press after the start setup ends.
		case eTOUCH_STATE.eSTATE_INIT:
			if( IsTouchStartScene() != false )
			{
				eTouchState = eTOUCH_STATE.eSTATE_SLIDE;
			}
			break;
		case eTOUCH_STATE.eSTATE_SLIDE:
			SlideMode();
			break;
		case eTOUCH_STATE.eSTATE_END:
			TouchEndScene();
			break;
		case eTOUCH_STATE.eSTATE_FINISH:
			FinishMode();
			break;
		case eTOUCH_STATE.eSTATE_GVG_END:
			TouchEndGvGScene();
			break;
		case eTOUCH_STATE.eSTATE_RAID_END:
			TouchEndRaidScene();
			break;
		case eTOUCH_STATE.eSTATE_MAT_END:
			TouchEndMatScene();
			break;
		}
	}

	//----------------------------------------------------------------
	// スライド処理
	//----------------------------------------------------------------
	void SlideMode()
	{
		// A new press: remember where it started and test whether it landed on a player unit.
		if( BattleInput.GetTouchDown( 0 ) != false )
		{
			vTouchPos.x = BattleInput.GetPositionX( 0 );
			vTouchPos.y = BattleInput.GetPositionY( 0 );
			vTouchPos.z = 0.0f;

			// A press whose ray from the UI camera hits any collider is ignored, and mTapFlag
			// keeps its earlier value.
			lRay = mUiCamera.ScreenPointToRay( vTouchPos );
			RaycastHit hit;
			
			if( Physics.Raycast( lRay.origin, lRay.direction, out hit, Mathf.Infinity ) != false )
			{
				return;
			}

			mTapFlag = true;
			mTapCount = 0;
			
			// Example: on a 960-pixel-wide screen, a touch at x = 720 gives 720 − 480 = 240, then
			// times scaleCal.
			mKeepPosX = BattleInput.GetPositionX( 0 ) - mScreenHalfWidth;
			mKeepPosX *= mBattleManager.scaleCal();
			mKeepPosY = BattleInput.GetPositionY( 0 ) - mScreenHalfHeight;
			mKeepPosY *= mBattleManager.scaleCal();

            mUnitKeepFlag = false;
            // Removing the panel's local position turns the screen-centred point into panel-local
            // coordinates, the space unit positions use.
            mUnitKeepPosX = mKeepPosX - tPanelMain.localPosition.x;
            mUnitKeepPosY = mKeepPosY - tPanelMain.localPosition.y;
			// The press point is clamped 32 units inside the limits before the unit hit test.
			OutFrameHitCheck( new Vector2( mUnitKeepPosX, mUnitKeepPosY ), TOUCH_LIMIT_SIZE );
			mUnitKeepPosX = mCheckFramePos.x;
			mUnitKeepPosY = mCheckFramePos.y;

			// CheckTouchUnit also fills mSelectUnitID and mMaxSkillUnitID, which the release and
			// hold branches below rely on.
			if( CheckTouchUnit( mUnitKeepPosX, mUnitKeepPosY ) != false )
			{
				mUnitKeepFlag = true;
			}
		}
		else if( BattleInput.GetTouchUp( 0 ) != false )
		{
			// mTapFlag still true at release means the press never became a drag, so it is a tap.
			if( mTapFlag != false )
			{
				mTapFlag = false;
				mTapCount = 0;

				if( mSelectUnitID != -1 )
				{
					// If the tapped unit cannot use its skill now, deselect it. When the press was
					// on a unit and a skill-ready unit was also under it, that unit takes over the
					// selection.
					if( ( mBattleManager.IsBattleSkillLimit(mSelectUnitID) == false ) || ( mBattleManager.GetPlayerUnit(mSelectUnitID).IsSelectSkillState() == false ) )
					{
						bool bBackFlag = mUnitKeepFlag;
						mUnitKeepFlag = false;
						mBattleManager.GetPlayerUnit( mSelectUnitID ).SetSelect( false );
						if( ( bBackFlag != false ) && ( mMaxSkillUnitID != -1 ) )
						{
							if( ( mBattleManager.GetPlayerUnit( mMaxSkillUnitID ).GetHp() > 0 ) &&
								( mBattleManager.IsBattleSkillLimit(mMaxSkillUnitID) != false ) && ( mBattleManager.GetPlayerUnit(mMaxSkillUnitID).IsSelectSkillState() != false ) )
							{
								mUnitKeepFlag = true;
								mBattleManager.GetPlayerUnit( mMaxSkillUnitID ).SetSelect( false );
								mSelectUnitID = mMaxSkillUnitID;
							}
						}
					}
				}

				// A tap that still holds a unit opens the skill menu when the unit is alive and
				// GetFloatTime is at least 1.0; otherwise it only deselects.
				if( mUnitKeepFlag != false ){	// スキル発動挙動
					if( mBattleManager.GetPlayerUnit( mSelectUnitID ).GetHp() > 0 ){
						if( (mBattleManager.mTimeManager.GetFloatTime()) >= 1.0f ){
							if( mBattleManager.GetPlayerUnit( mSelectUnitID ).IsSelect() == false )
							{
								mBattleManager.GetPlayerUnit( mSelectUnitID ).SetSelect( true );
								mBattleManager.GetPlayerUnit( mSelectUnitID ).SetForceSelectIcon();
							}
							mUnitKeepFlag = false;
							// The menu opens by pausing the game, flagging the skill menu,
							// recording the unit as the card skill and drawing its range from its
							// skill parameters.
							mBattleManager.SetGamePauseFlag( true );
							mBattleManager.SetGameSkillMenuFlag( true );
							mBattleManager.SetCardSkillID( mSelectUnitID );
							mSkillMenuObj.SetActive( true );
							mSkillRange.SetSkillRange( mBattleManager.mBattleRoot.mPlayerSkillParam[mSelectUnitID].paramRangeType, mBattleManager.mBattleRoot.mPlayerSkillParam[mSelectUnitID].paramHitType,
								mBattleManager.GetPlayerUnit( mSelectUnitID ).GetNowVec(), mBattleManager.GetPlayerUnit( mSelectUnitID ).GetNowPosition(), true, mSelectUnitID,
								mBattleManager.mBattleRoot.mPlayerSkillParam[mSelectUnitID].paramRangeWid, mBattleManager.mBattleRoot.mPlayerSkillParam[mSelectUnitID].paramRangeHei, mBattleManager.GetPlayerUnit(mSelectUnitID).GetArmyParam().paramSummonEffOffsetY );
						}else{
							mUnitKeepFlag = false;
							mBattleManager.GetPlayerUnit( mSelectUnitID ).SetSelect( false );
						}
					}else{
						mUnitKeepFlag = false;
						mBattleManager.GetPlayerUnit( mSelectUnitID ).SetSelect( false );
					}
				}
			}
			else if( mUnitKeepFlag != false )
			{
				float x = (BattleInput.GetPositionX( 0 ) - mScreenHalfWidth) * mBattleManager.scaleCal() - tPanelMain.localPosition.x;
				float y = (BattleInput.GetPositionY( 0 ) - mScreenHalfHeight) * mBattleManager.scaleCal() - tPanelMain.localPosition.y;
				OutFrameHitCheck( new Vector2( x, y ), TOUCH_LIMIT_SIZE );
				x = mCheckFramePos.x;
				y = mCheckFramePos.y;

				// EBG_TouchCheck returns true only on the recovery ellipse with no enemy or boss
				// under the finger and the unit not at full HP. In manual mode even that becomes a
				// move order.
				if (!EBG_TouchCheck(x, y, mBattleManager.GetPlayerUnit(mSelectUnitID).IsMaxHp()))
				{
					SetSelectUnitTargetPoint( x, y );
				}
				else if (mBattleManager.GetGameManuaFlag())
				{
					SetSelectUnitTargetPoint( x, y );
				}
				else
				{
					mBattleManager.GetPlayerUnit(mSelectUnitID).SetSelect(false);
					mBattleManager.GetPlayerUnit(mSelectUnitID).SetRecoveryMode(x, y);
				}

				// The drag ends here in every branch, so the arrow, bar and selection sprite are
				// hidden.
				mUnitKeepFlag = false;
				mSelectedSprite.SetActive( false, false );
				mArrow.SetActive( false );
				mArrowBar.SetActive( false );
			}
		}
		else if( BattleInput.GetTouch( 0 ) != false )
		{
			// Hold time grows each frame of a held touch, whether or not a unit is kept.
			mTapCount += mCalcDeltaSpeed;

			if( mUnitKeepFlag != false )
			{
				float x = (BattleInput.GetPositionX( 0 ) - mScreenHalfWidth) * mBattleManager.scaleCal() - tPanelMain.localPosition.x;
				float y = (BattleInput.GetPositionY( 0 ) - mScreenHalfHeight) * mBattleManager.scaleCal() - tPanelMain.localPosition.y;

				// The move target starts at the finger point and may be pushed below.
				float fCheckX = x;
				float fCheckY = y;

				if( mSelectUnitID >= 0 )
				{
					Vector2 vCenterPos = new Vector2( x, y );
					float fCenterPosRange = mBattleManager.GetPlayerUnit( mSelectUnitID ).GetObjHitRange();

					// Each other hit-enabled unit that is in battle and not a GvG unit pushes the
					// target out of its circle along the line between centres, by the sum of both
					// radii. Pushes add up across units. A unit failing that test resets the
					// target to the current, possibly pushed, centre.
					for( int count = 0; count < mBattleManager.GetPlayerHitEnableCount(); count++ )
					{
						int nID = mBattleManager.GetPlayerHitEnableID( count );
						if( nID != mSelectUnitID )
						{
							if( ( mBattleManager.GetPlayerUnit(nID).IsBattle() != false ) && ( mBattleManager.GetPlayerUnit(nID).GetGvGUnitFlag() == false ) )
							{
								float fHitLength = 0.0f;
								float fCheckPosRange = mBattleManager.GetPlayerUnit( nID ).GetObjHitRange();
								Vector2 vCheckPos = mBattleManager.GetPlayerUnit( nID ).GetNowPosition();
								if( CollisionUtil.FastCircleCircleIntersect( vCenterPos, fCenterPosRange, vCheckPos, fCheckPosRange, out fHitLength ) )
								{
									Vector2 vFrontVec = new Vector2( vCenterPos.x - vCheckPos.x, vCenterPos.y - vCheckPos.y );
									// If the two centres are the same, Normalize gives a zero
									// vector and no push happens.
									vFrontVec.Normalize();

									vCenterPos += vFrontVec * ( fCenterPosRange + fCheckPosRange );
									fCheckX = vCenterPos.x;
									fCheckY = vCenterPos.y;
								}
							}
							else {
								fCheckX = vCenterPos.x;
								fCheckY = vCenterPos.y;
							}
						}
					}

					// フリックする力を計算する
					Vector2 vMousePos = new Vector2( mUnitKeepPosX, mUnitKeepPosY );
					Vector2 vUnitPos = mBattleManager.GetPlayerUnit( mSelectUnitID ).GetNowPosition();
					Vector2 vInputPos = new Vector2( x, y );

					// Drag distance is measured from the clamped press point, not from the unit.
					float fCalcDist = CollisionUtil.FastDistance( vMousePos, vInputPos );

					// The drag starts once the finger moves more than 1024 units or the hold time
					// reaches 5. From then on mTapFlag is false, so this block runs on every later
					// held frame.
					if( ( fCalcDist > KEEP_DIST_MAX ) || ( mTapCount >= TAP_COUNT_MAX ) || ( mTapFlag == false ) )
					{
						if( mTapFlag != false )
						{
							// First drag frame: store the unit's effect offset and show the
							// selection sprite above the unit.
							mTapFlag = false;
							mUnitOffsetY = mBattleManager.GetPlayerUnit( mSelectUnitID ).GetArmyParam().paramSummonEffOffsetY;
							mSelectedSprite.SetPos( vUnitPos.x, vUnitPos.y + mUnitOffsetY );
							mSelectedSprite.SetActive( true, true );
						}
						else {
							mSelectedSprite.SetPos( vUnitPos.x, vUnitPos.y + mUnitOffsetY );
						}
						// The unit end uses the 32 margin and the finger end the 16 margin; both
						// are then raised by the same offset so the arrow lines up with the
						// sprite.
						OutFrameHitCheck(vUnitPos, TOUCH_LIMIT_SIZE );
						vUnitPos = mCheckFramePos;
						OutFrameHitCheck(vInputPos, TOUCH_LIMIT_HALF_SIZE );
						vInputPos = mCheckFramePos;
						vUnitPos.y = vUnitPos.y + mUnitOffsetY;
						vInputPos.y = vInputPos.y + mUnitOffsetY;
						if( mBattleManager.GetPlayerUnit(mSelectUnitID).IsSelect() == false )
						{
							mBattleManager.GetPlayerUnit( mSelectUnitID ).SetSelect( true );
						}
						mArrow.SetActive( true );
						mArrowBar.SetActive( true );
						mArrow.SetStartEnd( vUnitPos, vInputPos );
						mArrowBar.SetStartEnd( vUnitPos, vInputPos );

						// The move target is the pushed point, which can differ from the arrow
						// tip; any recovery order in progress is cancelled.
						mBattleManager.GetPlayerUnit( mSelectUnitID ).SelectMovePos( fCheckX, fCheckY );
						mBattleManager.GetPlayerUnit( mSelectUnitID ).SetRecoveryCancel();
					}
				}

				// If no unit is selected or the unit has died during the hold, all drag state is
				// reset and the visuals hidden.
				if( ( mSelectUnitID == -1 ) || ( mBattleManager.GetPlayerUnit(mSelectUnitID).GetHp()) <= 0 )
				{
					mSelectUnitID = -1;
					mMaxSkillUnitID = -1;
					mUnitKeepFlag = false;
					mTapFlag = false;
					mTapCount = 0;
					mArrow.SetActive( false );
					mArrowBar.SetActive( false );
					mSelectedSprite.SetActive( false, false );
				}
			}
		}
	}

	//----------------------------------------------------------------
	// ユニットの目標地点に移動する
	//----------------------------------------------------------------
	void SetSelectUnitTargetPoint( float fMapPosX, float fMapPosY )
	{
		bool bEnemy = false;
		bool bFriend = false;
		// The selection sprite is hidden whether or not an order is given.
		mSelectedSprite.SetActive( false, false );
		// Both outcomes of IsSelectObject lead to the same SetSelectPoint call, so the order is
		// given whenever the unit is alive and selected.
		if( mBattleManager.GetPlayerUnit( mSelectUnitID ).GetHp() > 0 )
		{
			if( mBattleManager.GetPlayerUnit(mSelectUnitID).IsSelect() != false )
			{
				if( mBattleManager.GetPlayerUnit(mSelectUnitID).IsSelectObject(mLockEnemyID, mLockBossID) != false )
				{
					bEnemy = true;
				}
				else {
					bFriend = true;
				}
			}
		}
		if( ( bEnemy != false ) || ( bFriend != false ) )
		{
			mBattleManager.GetPlayerUnit( mSelectUnitID ).SetSelectPoint( fMapPosX, fMapPosY );
		}
	}

	bool IsTouchStartScene()
	{
		bool bStart = false;

		// The first press after the start setup ends starts the game; presses before that are
		// ignored.
		if( mBattleManager.IsGameStartInitEnd() != false )
		{
			if(BattleInput.GetTouchDown( 0 ) != false)
			{
				mBattleManager.SetGameStartFlag( true );
				bStart = true;
			}
		}

		return bStart;
	}

	void TouchEndScene()
	{
		// The end tap counts only once, and only after mClearEffectFlag has been set by
		// CheckQuestResult.
		if( ( BattleInput.GetTouchDown( 0 ) != false ) &&( mEndFlag == false ) && ( mClearEffectFlag != false ) )
		{
			if( mBattleManager.GetQuestResultType() == eRESULT_TYPE.eSUCCESS )
			{
				mEndFlag = true;

				//クリア時に画面中央に現れる「CLEAR」演出の停止
				mBattleManager.GetGameSceneEffect().SetActive(false);
				mBattleManager.GetClearBackObj().SetActive(false);

				// Only a normal quest calls SetClearOrder here; GvG, raid and matchless modes only
				// unload assets, since CheckQuestResult has already sent their clear orders.
				if ((!mBattleManager.GetGvGModeFlag()) && (!mBattleManager.GetSubjugationFlag()) && (!mBattleManager.GetMatchlessModeFlag()))
				{
					Resources.UnloadUnusedAssets();
					mBattleManager.SetClearOrder();
				}
				else if( mBattleManager.GetGvGModeFlag() )
				{
					Resources.UnloadUnusedAssets();
				}
				else if (mBattleManager.GetSubjugationFlag())
				{
					Resources.UnloadUnusedAssets();
				}
				else if (mBattleManager.GetMatchlessModeFlag())
				{
					Resources.UnloadUnusedAssets();
				}
				
			}
			else
			{
				// On failure the scene changes only after IsEndClearConnect reports the end
				// exchange done. Until then, a tap does nothing and mEndFlag stays false, so a
				// later tap tries again.
				if (mBattleManager.IsEndClearConnect() != false)
				{
					mEndFlag = true;
					Destroy(mBattleManager.mBattleRoot.gameObject);
					Resources.UnloadUnusedAssets();
					// StoryEndFlag chooses the scene that BattleEndScene moves on to.
					if (!BattleData.StoryEndFlag)
					{
						BattleData.StoryStartFlag = false;
						BattleData.NextSceneName = "MyPage";
						Application.LoadLevel("BattleEndScene");
					}
					else
					{
						BattleData.NextSceneName = "Story";
						Application.LoadLevel("BattleEndScene");
					}
				}
			}
		}
		else if( ( mEndFlag != false ) && ( mBattleManager.GetQuestResultType() == eRESULT_TYPE.eSUCCESS ) && ( mResultVisible == false ) )
		{
			// After the end tap, wait each frame for IsEndClearConnect, then show the level-up
			// object in normal and raid modes or the result object in GvG and matchless;
			// mResultVisible keeps this to once.
			if( (!mBattleManager.GetGvGModeFlag()) && (!mBattleManager.GetMatchlessModeFlag()))
			{
				if( mBattleManager.IsEndClearConnect() != false )
				{
					mBattleManager.GetUnitLevelUpObj().SetActive( true );
					mResultVisible = true;
				}
			}
			else
			{
				if (mBattleManager.IsEndClearConnect() != false)
				{
					mBattleManager.GetResultObj().SetActive(true);
					mResultVisible = true;
				}
			}
		}
	}

	void FinishMode()
	{
		// Example: with the wait started at Time.time 10.0, quick mode turns off from 11.0, and at
		// 12.0 the clear effect, win animation, clear BGM and finish sound start.
		float diff = (float)Time.time - mFinishWaitTime;
		if( diff >= FINISH_WAIT_TIME )
		{
			eTouchState = eTOUCH_STATE.eSTATE_END;
			mBattleManager.GetGameSceneEffect().SetActive(true);
			mBattleManager.GetClearBackObj().SetActive(true);
			mBattleManager.GetGeneralUnit( 0 ).SetWinAnim();
			mBattleManager.GetGameSceneEffect().DrawClear();
			mBattleManager.GetAudioManager().PlayBgm( Common.BGM_BF_CLEAR_INDEX );
			mBattleManager.GetAudioManager().PlaySe( Common.SE_BF_FINISH_INDEX );
		}else if( diff >= FINISH_WAIT_HALF_TIME )
		{
			mBattleManager.SetGameQuickFlag( false );
		}
	}

	void CheckQuestResult()
	{
		// Runs every frame while a result exists and the clear effect has not started, so the
		// state is set to END and the timer stopped on each such frame.
		if( mBattleManager.GetQuestResultType() != eRESULT_TYPE.eNO_RESULT && !mClearEffectFlag)
		{
			eTouchState = eTOUCH_STATE.eSTATE_END;
			mBattleManager.GetTimerManager().TimerStop();

			// Mode clear orders are sent only on success and only if the matching connect order is
			// not already running, so they go out once.
			if (mBattleManager.GetSubjugationFlag())
			{
				if (mBattleManager.GetQuestResultType() == eRESULT_TYPE.eSUCCESS)
				{
					if (!mBattleManager.IsRaidConnectOrder())
					{
						mBattleManager.SetRaidClear(true);
						mBattleManager.SetRaidClearOrder();
					}
				}
			}
			else if( mBattleManager.GetGvGModeFlag() )
			{
				if( mBattleManager.GetQuestResultType() == eRESULT_TYPE.eSUCCESS )
				{
					if( !mBattleManager.IsGvGConnectOrder() )
					{
						mBattleManager.SetGvGDamage(-1);

						mBattleManager.SetGvGClear(true);
						mBattleManager.SetGvGClearOrder();
					}
				}
			}
			else if (mBattleManager.GetMatchlessModeFlag())
			{
				if (mBattleManager.GetQuestResultType() == eRESULT_TYPE.eSUCCESS)
				{
					if (!mBattleManager.IsMatchlessConnectOrder())
					{
						mBattleManager.SetMatchlessClear(true);
						mBattleManager.SetMatchlessClearOrder();
					}
				}
			}

			// The clear effect starts once the result is success and GetBossEnd is true; until
			// then this block repeats each frame.
			if( ( mBattleManager.GetQuestResultType() == eRESULT_TYPE.eSUCCESS ) && ( mBattleManager.GetBossEnd() != false ) && ( mClearEffectFlag == false ) )
			{
				mClearEffectFlag = true;

				// When the goal or the final boss ended the battle, the clear is shown at once;
				// otherwise it waits two seconds in the FINISH state.
				if( (mBattleManager.IsGoalEnd() != false) || ( mBattleManager.IsFinishBossEnd() != false ) )
				{
					mBattleManager.SetGameQuickFlag( false );
					mBattleManager.GetGameSceneEffect().SetActive( true );
					mBattleManager.GetClearBackObj().SetActive( true );
					mBattleManager.GetGameSceneEffect().DrawClear();
					mBattleManager.GetGeneralUnit( 0 ).SetWinAnim();

					mBattleManager.GetAudioManager().PlayBgm( Common.BGM_BF_CLEAR_INDEX );
					mBattleManager.GetAudioManager().PlaySe( Common.SE_BF_FINISH_INDEX );
				}
				else
				{
					// Start time for FinishMode's wait, taken from Time.time.
					mFinishWaitTime = (float)Time.time;
					mBattleManager.SetFinishEndTimeScale();
					eTouchState = TouchManager.eTOUCH_STATE.eSTATE_FINISH;
				}
			}
		}
		else if( mBattleManager.GetContinueFlag() && mBattleManager.GetGameSceneEffect().IsEndFlag() )
		{
			// The first frame after the game-over effect ends sets up game over once; in a normal
			// quest it hides the effect, plays voice 6 and shows the continue object.
			if( mBattleManager.GetGameOverInitFlag() == false )
			{
				mBattleManager.SetGameOverInitFlag( true );

				if( ( mBattleManager.GetGvGModeFlag() == false ) && (mBattleManager.GetSubjugationFlag() == false) && (mBattleManager.GetMatchlessModeFlag()==false))
				{
					mBattleManager.GetGameSceneEffect().SetActive( false );

					mBattleManager.GetAudioManager().PlayVoice( 6 );
					mBattleManager.GetContinueObj().SetActive( true );
				}
			}
			else
			{
				// GvG, raid and matchless modes have no continue: they wait for a tap, or 30
				// frames, then choose an end state.
				if( ( mBattleManager.GetGvGModeFlag() != false ) || ( mBattleManager.GetSubjugationFlag() != false ) || ( mBattleManager.GetMatchlessModeFlag() != false )  )
				{
					if( mGvGGameOverTapFlag != false )
					{
						// With damage dealt the mode goes to its end state to wait for the result
						// exchange; with none the battle root is destroyed and the next scene is
						// MyPage once CheckAddWaitAlpha is true.
						if( mBattleManager.GetGvGModeFlag() )
						{
							if (mBattleManager.GetGvGDamage() > 0)
							{
								eTouchState = eTOUCH_STATE.eSTATE_GVG_END;
							}
							else
							{
								if (mBattleManager.CheckAddWaitAlpha())
								{
									Destroy(mBattleManager.mBattleRoot.gameObject);
									Resources.UnloadUnusedAssets();
									BattleData.StoryStartFlag = false;
									BattleData.StoryEndFlag = false;
									BattleData.NextSceneName = "MyPage";
									Application.LoadLevel("BattleEndScene");
								}
							}
						}
						else if (mBattleManager.GetSubjugationFlag())
						{
							if (mBattleManager.GetRaidDamage() > 0)
								{
								eTouchState = eTOUCH_STATE.eSTATE_RAID_END;
							}
							else
							{
								if (mBattleManager.CheckAddWaitAlpha())
								{
									Destroy(mBattleManager.mBattleRoot.gameObject);
									Resources.UnloadUnusedAssets();
									BattleData.StoryStartFlag = false;
									BattleData.StoryEndFlag = false;
									BattleData.NextSceneName = "MyPage";
									Application.LoadLevel("BattleEndScene");
								}
							}
						}
						else if (mBattleManager.GetMatchlessModeFlag())
						{
							if (mBattleManager.GetMatKill() > 0 || mBattleManager.GetMatRKill() > 0)
							{
								eTouchState = eTOUCH_STATE.eSTATE_MAT_END;
							}
							else
							{
								if (mBattleManager.CheckAddWaitAlpha())
								{
									Destroy(mBattleManager.mBattleRoot.gameObject);
									Resources.UnloadUnusedAssets();
									BattleData.StoryStartFlag = false;
									BattleData.StoryEndFlag = false;
									BattleData.NextSceneName = "MyPage";
									Application.LoadLevel("BattleEndScene");
								}
							}
						}
					}
					else
					{
						// A tap ends the wait at once and hides the game-over effect.
						if( BattleInput.GetTouchDown( 0 ) != false )
						{
							mBattleManager.GetGameSceneEffect().SetActive( false );
							mGvGGameOverTapFlag = true;
						}
						else
						{
							if( mBattleManager.GetGameSceneEffect().IsEndFlag() != false )
							{
								// The 30 frames are counted, not timed, so the wait is about one
								// second at 30 fps. With damage or kills recorded it also waits
								// for IsEndClearConnect.
								++mGameOverWaitCount;
								if( mGameOverWaitCount >= 30 )
								{
									if( ( mBattleManager.GetGvGDamage() > 0 ) || ( mBattleManager.GetRaidDamage() > 0 ) || (mBattleManager.GetMatKill() > 0) || (mBattleManager.GetMatRKill() > 0) )
									{
										if( mBattleManager.IsEndClearConnect() != false ) 										
										{
											mGvGGameOverTapFlag = true;
										}
									}
									else {
										mGvGGameOverTapFlag = true;
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows or hides this component's whole game object.
	/// </summary>
	public void SetActive( bool set )
	{
		gameObject.SetActive( set );
	}
	
	bool IsSelectedUnitCheck()
	{
		// True when any living player unit among the first GetPlayerCount units is selected.
		for( int count = 0; count < mBattleManager.GetPlayerCount(); count++ )
		{
			if( ( mBattleManager.GetPlayerUnit(count).GetHp() > 0 ) && ( mBattleManager.GetPlayerUnit(count).IsSelect() != false ) )
			{
				return true;
			}
		}
		
		return false;
	}

	bool IsSelectModeUnitCheck()
	{
		// Same test as IsSelectedUnitCheck: true when any living player unit is selected.
		for( int count = 0; count < mBattleManager.GetPlayerCount(); count++ )
		{
			if( ( mBattleManager.GetPlayerUnit(count).GetHp() > 0 ) && ( mBattleManager.GetPlayerUnit(count).IsSelect() != false ) )
			{
				return true;
			}
		}
		
		return false;
	}

	bool EBG_TouchCheck( float fTouchX, float fTouchY, bool bMaxHp )
	{
		// Both locks are cleared first, so after the call they hold only this touch's nearest
		// enemy and boss, or -1.
		mLockEnemyID = -1;
		mLockBossID = -1;
		// At game scale 1.0 the touch circle has radius 96.
		float fHitRadius = TOUCH_HIT_RADIUS * mBattleManager.GetGameScale();
		Vector2 vHitTouchPos = new Vector2( fTouchX, fTouchY );
		float fLengthEnemy = float.MaxValue;
		float fHitLengthEnemy = 0.0f;
		for( int count = 0; count < mBattleManager.GetEnemyHitEnableCount(); count++ )
		{
			int enemyID = mBattleManager.GetEnemyHitEnableID( count );
			float fEnemyRange;
			fEnemyRange = mBattleManager.GetEnemyUnit( enemyID ).GetArmyParam().paramObjectHitRange;
			Vector2 vEnemyPos = mBattleManager.GetEnemyUnit( enemyID ).GetNowPosition();
			if( CollisionUtil.FastCircleCircleIntersect( vHitTouchPos, fHitRadius, vEnemyPos, fEnemyRange, out fHitLengthEnemy ) )
			{
				// Keeps the enemy with the smallest hit length reported by
				// FastCircleCircleIntersect among all overlapping enemies.
				if( fHitLengthEnemy < fLengthEnemy )
				{
					fLengthEnemy = fHitLengthEnemy;
					mLockEnemyID = enemyID;
				}
			}
		}

		float fLengthBoss = float.MaxValue;
		float fHitLengthBoss = 0.0f;
		for( int count = 0; count < mBattleManager.GetBossHitEnableCount(); count++ )
		{
			int bossID = mBattleManager.GetBossHitEnableID( count );
			// Bosses flagged as not moving are skipped unless they allow touch position.
			if( ( mBattleManager.GetBossUnit( bossID ).IsNotMoveFlag() != false ) && ( mBattleManager.GetBossUnit( bossID ).IsTouchPos() == false ) )
			{
				continue;
			}
			float fBossRange;
			fBossRange = mBattleManager.GetBossUnit( bossID ).GetBossParam().paramObjectHitRange;
			Vector2 vBossPos = mBattleManager.GetBossUnit( bossID ).GetNowPosition();
			if( CollisionUtil.FastCircleCircleIntersect( vHitTouchPos, fHitRadius, vBossPos, fBossRange, out fHitLengthBoss ) )
			{
				if( fHitLengthBoss < fLengthBoss )
				{
					fLengthBoss = fHitLengthBoss;
					mLockBossID = bossID;
				}
			}
		}

		// Recovery is tested only when no enemy or boss is locked and the unit is not at full HP;
		// the ellipse is centred on the general unit's x at REC_BASE_Y.
		if( ( mLockEnemyID == -1 ) && ( mLockBossID == -1 ) && ( bMaxHp == false ) )
		{
			Vector2 vRecoveryPos = mBattleManager.GetGeneralUnit( 0 ).GetNowPosition();
			vRecoveryPos.y = REC_BASE_Y;
			if( CollisionUtil.EllipsPointHit( vRecoveryPos, vHitTouchPos, mRecoverTouchRange, 0.0f ) != false )
			{
				return true;
			}
		}

		return false;
	}

	bool CheckTouchUnit( float fPosX, float fPosY )
	{
		// Both picks are reset, so a miss leaves them at -1 and the method returns false.
		mMaxSkillUnitID = -1;
		mSelectUnitID = -1;
		Vector2 vHitTouchPos = new Vector2( fPosX, fPosY );
		float fHitRadius = TOUCH_UNIT_RADIUS * mBattleManager.GetGameScale();
		// Example: 192 × scale 1.0 × 0.5 = 96 units of radius.
		fHitRadius *= 0.5f;
		float fLengthUnit = float.MaxValue;
		float fMaxSkillLengthUnit = float.MaxValue;
		float fHitLengthUnit = 0.0f;
		for( int count = 0; count < mBattleManager.GetPlayerHitEnableCount(); count++ )
		{
			int unitID = mBattleManager.GetPlayerHitEnableID( count );
			// Only IDs below 5 can be picked, and paralysed units are skipped.
			if( unitID >= 5 ) continue;
			if( mBattleManager.GetPlayerUnit( unitID ).IsAdditionalParam( eADDITIONAL_SKILL_TYPE.eSKILL_AC_PARALYSIS ) != false ) continue;

			float fUnitRange;
			fUnitRange = mBattleManager.GetPlayerUnit( unitID ).GetArmyParam().paramObjectHitRange;
			Vector2 vUnitPos = mBattleManager.GetPlayerUnit( unitID ).GetNowPosition();
			if( CollisionUtil.FastCircleCircleIntersect( vHitTouchPos, fHitRadius, vUnitPos, fUnitRange, out fHitLengthUnit ) )
			{
				if( fHitLengthUnit < fLengthUnit )
				{
					fLengthUnit = fHitLengthUnit;
					mSelectUnitID = unitID;
				}
				// Alongside the nearest unit, it also tracks the nearest unit whose skill limit is
				// reached; the two can differ.
				if( ( mBattleManager.IsBattleSkillLimit(unitID) != false ) && ( fHitLengthUnit < fMaxSkillLengthUnit ) )
				{
					fMaxSkillLengthUnit = fHitLengthUnit;
					mMaxSkillUnitID = unitID;
				}
			}
		}

		if( mSelectUnitID != -1 )
		{
			return true;
		}
		return false;
	}

	bool CheckTouchSkillUnit( float fPosX, float fPosY )
	{
		// Like CheckTouchUnit, but only units whose skill is ready and in the select-skill state
		// count, and the pick goes to mSkillSelectUnitID.
		mSkillSelectUnitID = -1;
		Vector2 vHitTouchPos = new Vector2( fPosX, fPosY );
		float fHitRadius = TOUCH_UNIT_RADIUS * mBattleManager.GetGameScale();
		fHitRadius *= 0.5f;
		float fLengthUnit = float.MaxValue;
		float fHitLengthUnit = 0.0f;
		for( int count = 0; count < mBattleManager.GetPlayerHitEnableCount(); count++ )
		{
			int unitID = mBattleManager.GetPlayerHitEnableID( count );
			if( unitID >= 5 ) continue;
			if( ( mBattleManager.IsBattleSkillLimit(unitID) == false ) || ( mBattleManager.GetPlayerUnit(unitID).IsSelectSkillState() == false ) ) continue;

			float fUnitRange;
			fUnitRange = mBattleManager.GetPlayerUnit( unitID ).GetArmyParam().paramObjectHitRange;
			Vector2 vUnitPos = mBattleManager.GetPlayerUnit( unitID ).GetNowPosition();
			if( CollisionUtil.FastCircleCircleIntersect( vHitTouchPos, fHitRadius, vUnitPos, fUnitRange, out fHitLengthUnit ) )
			{
				if( fHitLengthUnit < fLengthUnit )
				{
					fLengthUnit = fHitLengthUnit;
					mSkillSelectUnitID = unitID;
				}
			}
		}

		if( mSkillSelectUnitID != -1 )
		{
			return true;
		}
		return false;
	}
	
	bool OutFrameHitCheck( Vector2 vTouchPos, float fSize )
	{
		// Clamps a point so a cross of half-size fSize stays inside the limits, writes it to
		// mCheckFramePos and returns whether it moved.
		bool bHit = false;
		mCheckFramePos = vTouchPos;
		// The x limits follow the panel, so they stay fixed on screen while the panel scrolls; the
		// y limits of 230 and -150 are not offset by the panel.
		mScreenLimitLU.x = -413.0f - tPanelMain.localPosition.x;
		mScreenLimitLU.y = 230.0f;
		mScreenLimitRD.x = 413.0f - tPanelMain.localPosition.x;
		mScreenLimitRD.y = -150.0f;

		mCheckPos[ 0 ].x = mCheckFramePos.x;
		mCheckPos[ 0 ].y = mCheckFramePos.y + fSize;

		mCheckPos[ 1 ].x = mCheckFramePos.x;
		mCheckPos[ 1 ].y = mCheckFramePos.y - fSize;

		mCheckPos[ 2 ].x = mCheckFramePos.x - fSize;
		mCheckPos[ 2 ].y = mCheckFramePos.y;

		mCheckPos[ 3 ].x = mCheckFramePos.x + fSize;
		mCheckPos[ 3 ].y = mCheckFramePos.y;

		//----------------------------------------------------------------
		// X
		//----------------------------------------------------------------
		if( mScreenLimitLU.x > mCheckPos[ 2 ].x )
		{
			// Only one side per axis is corrected, with the left checked before the right.
			// Example: panel x 0, point x 400, size 32: the right probe at 432 exceeds 413, so x
			// becomes 400 − 19 = 381.
			mCheckFramePos.x += mScreenLimitLU.x - mCheckPos[ 2 ].x;
			bHit = true;
		}
		else if( mScreenLimitRD.x < mCheckPos[ 3 ].x )
		{
			mCheckFramePos.x -= mCheckPos[ 3 ].x - mScreenLimitRD.x;
			bHit = true;
		}

		//----------------------------------------------------------------
		// Y
		//----------------------------------------------------------------
		if( mScreenLimitLU.y < mCheckPos[ 0 ].y )
		{
			// Example: point y 220 with size 16: the top probe at 236 exceeds 230, so y becomes
			// 214.
			mCheckFramePos.y -= mCheckPos[ 0 ].y - mScreenLimitLU.y;
			bHit = true;
		}
		else if( mScreenLimitRD.y > mCheckPos[ 1 ].y )
		{
			mCheckFramePos.y += mScreenLimitRD.y - mCheckPos[ 1 ].y;
			bHit = true;
		}

		return bHit;
	}

	//----------------------------------------------------------------
	// スキル範囲表示（スキル画面中に開始点をキープしておき、ドラッグで移動）
	//----------------------------------------------------------------
	public void SetDrawArrow( Vector2 vStart, Vector2 vEnd, float fOffsetY )
	{
		//----------------------------------------------------------------
		// 終了地点が画面外だった場合は戻す
		//----------------------------------------------------------------
		OutFrameHitCheck( vEnd, TOUCH_LIMIT_HALF_SIZE );
		// Only the end point is clamped, with the 16 margin; the start is used as given. The
		// offset is added to both after clamping.
		vEnd = mCheckFramePos;
		vStart.y += fOffsetY;
		vEnd.y += fOffsetY;

		//----------------------------------------------------------------
		// サークルの座標
		//----------------------------------------------------------------
		mSelectedSprite.SetPos( vStart.x, vStart.y );

		//----------------------------------------------------------------
		// 表示ON
		//----------------------------------------------------------------
		if( mSelectedSprite.gameObject.activeSelf == false ){
			// The selection sprite is turned on only when inactive; the arrow and bar are turned
			// on on every call.
			mSelectedSprite.SetActive( true, true );
		}
		mArrow.SetActive( true );
		mArrowBar.SetActive( true );
		mArrow.SetStartEnd( vStart, vEnd );
		mArrowBar.SetStartEnd( vStart, vEnd );
	}
	
	//----------------------------------------------------------------
	// スキル範囲非表示
	//----------------------------------------------------------------
	public void OffDrawArrow()
	{
		// Hides everything SetDrawArrow shows.
		mArrow.SetActive( false );
		mArrowBar.SetActive( false );
		mSelectedSprite.SetActive( false, false );
	}
	
	//----------------------------------------------------------------
	// 画面の何かしらをタッチしていた場合は
	//----------------------------------------------------------------
	public Vector2 GetTouchPos()
	{
		Vector2 vPos = new Vector2();
		
		// Same conversion as in SlideMode, but without clamping, so the point may lie outside the
		// limits.
		vPos.x = BattleInput.GetPositionX( 0 ) - mScreenHalfWidth;
		vPos.x *= mBattleManager.scaleCal();
		vPos.x -= tPanelMain.localPosition.x;

		vPos.y = BattleInput.GetPositionY( 0 ) - mScreenHalfHeight;
		vPos.y *= mBattleManager.scaleCal();
		vPos.y -= tPanelMain.localPosition.y;
		
		return vPos;
	}

	//----------------------------------------------------------------
	// スキルのタップ操作
	//----------------------------------------------------------------
	void SkillTapMode()
	{
		// While the skill menu is open, a press on a skill-ready unit prepares a switch of the
		// skill target to that unit.
		if( BattleInput.GetTouchDown( 0 ) != false )
		{
			vTouchPos.x = BattleInput.GetPositionX( 0 );
			vTouchPos.y = BattleInput.GetPositionY( 0 );
			vTouchPos.z = 0.0f;
			mSkillSelectUnitID = -1;

			lRay = mUiCamera.ScreenPointToRay( vTouchPos );
			RaycastHit hit;
			
			// A press whose UI camera ray hits a collider is ignored and keeps the earlier skill
			// pick state.
			if( Physics.Raycast( lRay.origin, lRay.direction, out hit, Mathf.Infinity ) != false )
			{
				return;
			}

			mTapSkillFlag = false;
			mTapSkillCount = 0;
			
			mKeepSkillPosX = BattleInput.GetPositionX( 0 ) - mScreenHalfWidth;
			mKeepSkillPosX *= mBattleManager.scaleCal();
			mKeepSkillPosY = BattleInput.GetPositionY( 0 ) - mScreenHalfHeight;
			mKeepSkillPosY *= mBattleManager.scaleCal();
			
			mUnitKeepSkillPosX = mKeepSkillPosX - tPanelMain.localPosition.x;
			mUnitKeepSkillPosY = mKeepSkillPosY - tPanelMain.localPosition.y;
			OutFrameHitCheck( new Vector2( mUnitKeepSkillPosX, mUnitKeepSkillPosY ), TOUCH_LIMIT_SIZE );
			mUnitKeepSkillPosX = mCheckFramePos.x;
			mUnitKeepSkillPosY = mCheckFramePos.y;
			
			// mTapSkillFlag becomes true only when the press lands on a skill-ready unit.
			if( CheckTouchSkillUnit( mUnitKeepSkillPosX, mUnitKeepSkillPosY ) != false )
			{
				mTapSkillFlag = true;
			}
		}
		else if( BattleInput.GetTouchUp( 0 ) != false )
		{
			if( mTapSkillFlag != false )
			{
				mTapSkillFlag = false;
				mTapSkillCount = 0;

				// A tap on a different unit deselects the old unit, including its tutorial
				// selection, and redraws the skill range for the new unit when it is alive.
				if( mSelectUnitID != mSkillSelectUnitID )
				{
					mBattleManager.GetPlayerUnit( mSelectUnitID ).SetSelect( false );
					mBattleManager.GetPlayerUnit( mSelectUnitID ).TutorialSetSelect( false );
					mSelectUnitID = mSkillSelectUnitID;

					if( mBattleManager.GetPlayerUnit( mSelectUnitID ).GetHp() > 0 )
					{
						if( mBattleManager.GetPlayerUnit( mSelectUnitID ).IsSelect() == false )
						{
							mBattleManager.GetPlayerUnit( mSelectUnitID ).SetSelect( true );
							mBattleManager.GetPlayerUnit( mSelectUnitID ).SetForceSelectIcon();
						}
						mBattleManager.SetCardSkillID( mSelectUnitID );
						mSkillRange.SetSkillRange( mBattleManager.mBattleRoot.mPlayerSkillParam[mSelectUnitID].paramRangeType, mBattleManager.mBattleRoot.mPlayerSkillParam[mSelectUnitID].paramHitType,
							mBattleManager.GetPlayerUnit( mSelectUnitID ).GetNowVec(), mBattleManager.GetPlayerUnit( mSelectUnitID ).GetNowPosition(), true, mSelectUnitID,
							mBattleManager.mBattleRoot.mPlayerSkillParam[mSelectUnitID].paramRangeWid, mBattleManager.mBattleRoot.mPlayerSkillParam[mSelectUnitID].paramRangeHei, mBattleManager.GetPlayerUnit(mSelectUnitID).GetArmyParam().paramSummonEffOffsetY );
					}
				}
			}
			else
			{
				// A release without a pending tap clears the skill pick.
				mTapSkillFlag = false;
				mTapSkillCount = 0;
				mSkillSelectUnitID = -1;
			}
		}
		else if ( BattleInput.GetTouch( 0 ) != false )
		{
			if( mTapSkillFlag != false )
			{
				mTapSkillCount += mCalcDeltaSpeed;

				float x = BattleInput.GetPositionX( 0 ) - mScreenHalfWidth;
				x *= mBattleManager.scaleCal();
				x -= tPanelMain.localPosition.x;

				float y = BattleInput.GetPositionY( 0 ) - mScreenHalfHeight;
				y *= mBattleManager.scaleCal();
				y -= tPanelMain.localPosition.y;

				if( mSkillSelectUnitID >= 0 ){
					// フリックする力を計算する
					Vector2 vMousePos = new Vector2( mUnitKeepSkillPosX, mUnitKeepSkillPosY );
					Vector2 vInputPos = new Vector2( x, y );

					float fCalcDist = CollisionUtil.FastDistance( vMousePos, vInputPos );

					// Moving more than 1024 units or holding until the counter reaches 5 clears
					// the tap flag, so the release then does not switch units.
					if( ( fCalcDist > KEEP_DIST_MAX ) || ( mTapSkillCount >= TAP_COUNT_MAX ) || ( mTapSkillFlag == false ) )
					{
						if( mTapSkillFlag != false )
						{
							mTapSkillFlag = false;
						}
					}
				}

				// If the picked unit dies during the hold, the pick is cancelled.
				if( ( mSkillSelectUnitID == -1 ) || ( mBattleManager.GetPlayerUnit(mSkillSelectUnitID).GetHp()) <= 0 )
				{
					mSkillSelectUnitID = -1;
					mTapSkillFlag = false;
					mTapSkillCount = 0;
				}
			}
		}
	}

	//----------------------------------------------------------------
	// 戦績取得＆リザルト表示
	//----------------------------------------------------------------
	void TouchEndRaidScene()
	{
		// Waits each frame for IsEndClearConnect, then once hides the clear effect and shows the
		// level-up object.
		if (mBattleManager.IsEndClearConnect() != false)
		{
			if (mEndFlag == false)
			{
				mEndFlag = true;
				//クリア時に画面中央に現れる「CLEAR」演出の停止
				mBattleManager.GetGameSceneEffect().SetActive(false);
				mBattleManager.GetClearBackObj().SetActive(false);

				if (mResultVisible == false)
				{
					mBattleManager.GetUnitLevelUpObj().SetActive(true);

					mResultVisible = true;
				}
			}
		}
	}

	//----------------------------------------------------------------
	// 戦績取得＆リザルト表示
	//----------------------------------------------------------------
	void TouchEndGvGScene()
	{
		// Same as the raid end, but it shows the result object instead of the level-up object.
		if( mBattleManager.IsEndClearConnect() != false )
		{
			if( mEndFlag == false )
			{
				mEndFlag = true;
				//クリア時に画面中央に現れる「CLEAR」演出の停止
				mBattleManager.GetGameSceneEffect().SetActive(false);
				mBattleManager.GetClearBackObj().SetActive(false);

				if (mResultVisible == false)
				{
					mBattleManager.GetResultObj().SetActive(true);

					mResultVisible = true;
				}
			}
		}
	}

	//----------------------------------------------------------------
	// 戦績取得＆リザルト表示
	//----------------------------------------------------------------
	void TouchEndMatScene()
	{
		// Matchless mode also shows the result object once the end exchange is done.
		if (mBattleManager.IsEndClearConnect() != false)
		{
			if (mEndFlag == false)
			{
				mEndFlag = true;
				//クリア時に画面中央に現れる「CLEAR」演出の停止
				mBattleManager.GetGameSceneEffect().SetActive(false);
				mBattleManager.GetClearBackObj().SetActive(false);

				if (mResultVisible == false)
				{
					mBattleManager.GetResultObj().SetActive(true);

					mResultVisible = true;
				}
			}
		}
	}
	
	//----------------------------------------------------------------
	// スキルゲージを表示したまま別のスキルを表示
	//----------------------------------------------------------------
	public void ChangeSkillSelectUnit( int nID )
	{
		// Switches the skill target to nID directly, with the same steps as a tap in SkillTapMode;
		// any pending tap is dropped first.
		mTapSkillFlag = false;
		mTapSkillCount = 0;
		mSkillSelectUnitID = nID;

		if( mSelectUnitID != mSkillSelectUnitID )
		{
			mBattleManager.GetPlayerUnit( mSelectUnitID ).SetSelect( false );
			mBattleManager.GetPlayerUnit( mSelectUnitID ).TutorialSetSelect( false );
			mSelectUnitID = mSkillSelectUnitID;

			if( mBattleManager.GetPlayerUnit( mSelectUnitID ).GetHp() > 0 )
			{
				if( mBattleManager.GetPlayerUnit( mSelectUnitID ).IsSelect() == false )
				{
					mBattleManager.GetPlayerUnit( mSelectUnitID ).SetSelect( true );
					mBattleManager.GetPlayerUnit( mSelectUnitID ).SetForceSelectIcon();
				}
				mBattleManager.SetCardSkillID( mSelectUnitID );
				mSkillRange.SetSkillRange( mBattleManager.mBattleRoot.mPlayerSkillParam[mSelectUnitID].paramRangeType, mBattleManager.mBattleRoot.mPlayerSkillParam[mSelectUnitID].paramHitType,
					mBattleManager.GetPlayerUnit( mSelectUnitID ).GetNowVec(), mBattleManager.GetPlayerUnit( mSelectUnitID ).GetNowPosition(), true, mSelectUnitID,
					mBattleManager.mBattleRoot.mPlayerSkillParam[mSelectUnitID].paramRangeWid, mBattleManager.mBattleRoot.mPlayerSkillParam[mSelectUnitID].paramRangeHei, mBattleManager.GetPlayerUnit(mSelectUnitID).GetArmyParam().paramSummonEffOffsetY );
			}
		}
	}

	//----------------------------------------------------------------
	// スキルの強制更新
	//----------------------------------------------------------------
	public void ForceRangeUpdate()
	{
		// Passes a forced redraw request to the SkillRange component.
		mSkillRange.SetForceUpdate();
	}
}
