/*
 * Runs the per-tick countdown of a unit's timed added effects and applies their side effects:
 * status icons, tint flashes, poison damage, paralysis lock, speed restore and knockback. The
 * three arrays mAdditionalTypeFlag, mAdditionalCount and mAdditionalCountMax, indexed by the
 * eADDITIONAL_SKILL_TYPE value, are the shared state. CheckAdditionalParam advances them, and the
 * query and damage helpers read them. ShortMultiHit applies close-range area damage, whose hit
 * targets receive this unit's initial added effects through SetAdditionalParam. The tint setters
 * and the recovery helper feed the unit's colour and HP display.
 */
using UnityEngine;

public partial class UnitBase : MonoBehaviour , IArmyParam {

	/// <summary>
	/// Each call is one tick. For every active effect, the counter rises by one and the effect ends
	/// once the counter reaches its max. Ending clears the counter, max and flag together, so a
	/// later activation starts from zero. Inactive effects only force their icon off. Effects with
	/// an icon show it on the first active tick that finds it hidden, mirrored to match facing. The
	/// knockback effect is the exception: it fires on the tick it is found and clears itself
	/// immediately.
	/// </summary>
	protected void CheckAdditionalParam()
	{
		// Only indices 0 to 13 are visited; the arrays and the enum are indexed by the same
		// integer through the cast below.
		for( int i=14 , count = 0 ; count < i ; count++ )
		{
			if( mAdditionalTypeFlag[count] == true )
			{
				// The counter is incremented before the expiry test, so an effect with max N is
				// active for N ticks. With max 0 or 1 it expires on the first tick it is seen.
				mAdditionalCount[count]++;

				eADDITIONAL_SKILL_TYPE nType = (eADDITIONAL_SKILL_TYPE)count;

				switch( nType )
				{
					case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP:						//攻撃力増加
						if( mAdditionalCount[count] >= mAdditionalCountMax[count] )
						{
							mAdditionalCount[count]    = 0;
							mAdditionalCountMax[count] = 0;
							mAdditionalTypeFlag[count] = false;

							if( mUnitAtkUp != null )
							{
								mUnitAtkUp.SetActive(false);
							}
						}
						else
						{
							// The activeSelf test means the rotation is set only when the icon is
							// first shown. If the unit turns while the icon is visible, the icon
							// keeps its old orientation until it is hidden and shown again.
							if( (mUnitAtkUp != null) && (mUnitAtkUp.activeSelf == false) )
							{
								if( mAnimRightFlag == true )
								{
									// Facing right uses the icon's unrotated orientation; facing
									// left rotates it by REVERSAL_ANGLE around Y so it mirrors
									// with the unit.
									mUnitAtkUp.transform.localEulerAngles = new Vector3( 0.0f , 0.00f , 0.00f );
								}
								else
								{
									mUnitAtkUp.transform.localEulerAngles = new Vector3( 0.0f , REVERSAL_ANGLE , 0.00f );
								}

								mUnitAtkUp.SetActive(true);
							}
						}
					break;

					case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN:						//攻撃力減少
						if( mAdditionalCount[count] >= mAdditionalCountMax[count] )
						{
							mAdditionalCount[count]    = 0;
							mAdditionalCountMax[count] = 0;
							mAdditionalTypeFlag[count] = false;

							if( mUnitAtkDown != null )
							{
								mUnitAtkDown.SetActive(false);
							}
						}
						else
						{
							if( (mUnitAtkDown != null) && (mUnitAtkDown.activeSelf == false) )
							{
								if( mAnimRightFlag == true )
								{
									mUnitAtkDown.transform.localEulerAngles = new Vector3( 0.0f , 0.00f , 0.00f );
								}
								else
								{
									mUnitAtkDown.transform.localEulerAngles = new Vector3( 0.0f , REVERSAL_ANGLE , 0.00f );
								}

								mUnitAtkDown.SetActive(true);
							}
						}
					break;

					case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP:						//防御力増加
						if( mAdditionalCount[count] >= mAdditionalCountMax[count] )
						{
							mAdditionalCount[count]    = 0;
							mAdditionalCountMax[count] = 0;
							mAdditionalTypeFlag[count] = false;

							if( mUnitDefUp != null )
							{
								mUnitDefUp.SetActive(false);
							}
						}
						else
						{
							if( (mUnitDefUp != null) && (mUnitDefUp.activeSelf == false) )
							{
								if( mAnimRightFlag == true )
								{
									mUnitDefUp.transform.localEulerAngles = new Vector3( 0.0f , 0.00f , 0.00f );
								}
								else
								{
									mUnitDefUp.transform.localEulerAngles = new Vector3( 0.0f , REVERSAL_ANGLE , 0.00f );
								}

								mUnitDefUp.SetActive(true);
							}
						}
					break;

					case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN:						//防御力減少
						if( mAdditionalCount[count] >= mAdditionalCountMax[count] )
						{
							mAdditionalCount[count]    = 0;
							mAdditionalCountMax[count] = 0;
							mAdditionalTypeFlag[count] = false;

							if( mUnitDefDown != null )
							{
								mUnitDefDown.SetActive(false);
							}
						}
						else
						{
							if( (mUnitDefDown != null) && (mUnitDefDown.activeSelf == false) )
							{
								if( mAnimRightFlag == true )
								{
									mUnitDefDown.transform.localEulerAngles = new Vector3( 0.0f , 0.00f , 0.00f );
								}
								else
								{
									mUnitDefDown.transform.localEulerAngles = new Vector3( 0.0f , REVERSAL_ANGLE , 0.00f );
								}

								mUnitDefDown.SetActive(true);
							}
						}
					break;

					case eADDITIONAL_SKILL_TYPE.eSKILL_ST_PROTECT:						//保護
						// Protect has no icon or per-tick work here; only its lifetime is counted
						// down, and IsAdditionalParam reports it while the flag stays set.
						if( mAdditionalCount[count] >= mAdditionalCountMax[count] )
						{
							mAdditionalCount[count]    = 0;
							mAdditionalCountMax[count] = 0;
							mAdditionalTypeFlag[count] = false;
						}
					break;

					case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER:					//バリア
						if( mAdditionalCount[count] >= mAdditionalCountMax[count] )
						{
							mAdditionalCount[count]    = 0;
							mAdditionalCountMax[count] = 0;
							mAdditionalTypeFlag[count] = false;

							if( mUnitBarrier != null )
							{
								mUnitBarrier.SetActive(false);
							}
						}
						else
						{
							if( (mUnitBarrier != null) && (mUnitBarrier.activeSelf == false) )
							{
								if( mAnimRightFlag == true )
								{
									mUnitBarrier.transform.localEulerAngles = new Vector3( 0.0f , 0.00f , 0.00f );
								}
								else
								{
									mUnitBarrier.transform.localEulerAngles = new Vector3( 0.0f , REVERSAL_ANGLE , 0.00f );
								}

								mUnitBarrier.SetActive(true);
							}
						}
					break;
					
					case eADDITIONAL_SKILL_TYPE.eSKILL_AC_POISON:						//毒
						if( mAdditionalCount[count] >= mAdditionalCountMax[count] )
						{
							mAdditionalCount[count]    = 0;
							mAdditionalCountMax[count] = 0;
							mAdditionalTypeFlag[count] = false;
						}
						else
						{
							// Poison hits on every 90th tick and flashes the tint on every other
							// 30th tick. For example, counts 30 and 60 only tint, and count 90
							// deals damage and tints. With a max of 100, one damage tick happens
							// at 90.
							int		calcVal = mAdditionalCount[count] % 90;
							int		calcColor = mAdditionalCount[count] % 30;

							if( calcVal == 0 )
							{
								// Damage and tint are skipped once HP is 0, so a dead unit is not
								// hit again by the poison still counting down.
								if( mArmyParamData.paramHp > 0 ) {

									// 毒の攻撃者をセットして、ダメージを受ける。
									mAtkUnitID = mPoisonAtkUnitID;
									SetDamage( mAdditionalVal[count] , false , false , false );
									SetDamageVal( mAdditionalVal[count] , false , 4 , false , false );

									SetPoisonColor();
								}
							}
							else if( calcColor == 0 )
							{
								if( mArmyParamData.paramHp > 0 ) {
									SetPoisonColor();
								}
							}
						}
					break;
					
					case eADDITIONAL_SKILL_TYPE.eSKILL_AC_PARALYSIS:					//麻痺
						if( mAdditionalCount[count] >= mAdditionalCountMax[count] )
						{
							mAdditionalCount[count]    = 0;
							mAdditionalCountMax[count] = 0;
							mAdditionalTypeFlag[count] = false;
						}
						else
						{
							// The paralysis wait state is written on every active tick, so any
							// state change made elsewhere during paralysis is overwritten on the
							// next tick until the effect expires.
							mUnitState = eUNIT_STATE.eSTATE_PARALYSIS_WAIT;

							// The flash interval here comes from RANDOM_DAMAGE_RATE rather than a
							// fixed literal like the poison and silence intervals.
							int		calcColor = mAdditionalCount[count] % RANDOM_DAMAGE_RATE;

							if( calcColor == 0 )
							{
								if( mArmyParamData.paramHp > 0 ) {
									SetParalysisColor();
								}
							}
						}
					break;
					
					case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW:						//遅延
						if( mAdditionalCount[count] >= mAdditionalCountMax[count] )
						{
							// On expiry, attack and move speed are restored to the stored max
							// values. This overwrites whatever speeds were set during the slow.
							mArmyParamData.paramAttackSpeed = mParamMaxAtkSpeed;
							mArmyParamData.paramMoveSpeed = mParamMaxMoveSpeed;

							mAdditionalCount[count]    = 0;
							mAdditionalCountMax[count] = 0;
							mAdditionalTypeFlag[count] = false;
							
							if( mUnitSlow != null )
							{
								mUnitSlow.SetActive(false);
							}
						}
						else
						{
							if( (mUnitSlow != null) && (mUnitSlow.activeSelf == false) )
							{
								if( mAnimRightFlag == true )
								{
									mUnitSlow.transform.localEulerAngles = new Vector3( 0.0f , 0.00f , 0.00f );
								}
								else
								{
									mUnitSlow.transform.localEulerAngles = new Vector3( 0.0f , REVERSAL_ANGLE , 0.00f );
								}
								
								mUnitSlow.SetActive(true);
							}
						}
					break;
					
					case eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS:						//暗黒
						if( mAdditionalCount[count] >= mAdditionalCountMax[count] )
						{
							mAdditionalCount[count]    = 0;
							mAdditionalCountMax[count] = 0;
							mAdditionalTypeFlag[count] = false;
							
							if( mUnitDark != null )
							{
								mUnitDark.SetActive(false);
							}
						}
						else
						{
							if( (mUnitDark != null) && (mUnitDark.activeSelf == false) )
							{
								if( mAnimRightFlag == true )
								{
									mUnitDark.transform.localEulerAngles = new Vector3( 0.0f , 0.00f , 0.00f );
								}
								else
								{
									mUnitDark.transform.localEulerAngles = new Vector3( 0.0f , REVERSAL_ANGLE , 0.00f );
								}
								
								mUnitDark.SetActive(true);
							}
						}
					break;

					case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SILENCE:							//沈黙
						if( mAdditionalCount[count] >= mAdditionalCountMax[count] )
						{
							mAdditionalCount[count]    = 0;
							mAdditionalCountMax[count] = 0;
							mAdditionalTypeFlag[count] = false;
						}
						else
						{
							// Silence only flashes its tint every 30 ticks; the flag itself is
							// what other code reads through IsAdditionalParam.
							int		calcColor = mAdditionalCount[count] % 30;

							if( calcColor == 0 )
							{
								if( mArmyParamData.paramHp > 0 ) {
									SetSilenceColor();
								}
							}
						}
					break;

					case eADDITIONAL_SKILL_TYPE.eSKILL_ST_PROTECTKEEP:						//保護解除
						if( mAdditionalCount[count] >= mAdditionalCountMax[count] )
						{
							mAdditionalCount[count]    = 0;
							mAdditionalCountMax[count] = 0;
							mAdditionalTypeFlag[count] = false;
						}
					break;

					
					// The knockback does not check the counter. It clears its own slot first and
					// then pushes, so each activation produces exactly one push on the next tick.
					case eADDITIONAL_SKILL_TYPE.eSKILL_AC_PUSH:								//ノックバック
						{
							mAdditionalCount[count]    = 0;
							mAdditionalCountMax[count] = 0;
							mAdditionalTypeFlag[count] = false;

							// The push target is one unit along x from the current local position,
							// with y kept. Player units aim at +x and non-player units at -x, and
							// mAdditionalRate for this slot is passed as the push rate.
							Vector2 pos = transform.localPosition;
							Vector2	calcPos = new Vector2( pos.x , transform.localPosition.y );

							if( mPlayerFlag == true ) {
								//前に進むように

								calcPos.x += 1.0f;
								SetPush( calcPos , mAdditionalRate[count] , false );
							}
							else {
								//後ろにもどるように
								
								calcPos.x -= 1.0f;
								SetPush( calcPos , mAdditionalRate[count] , false );
							}
						}
					break;
				}
			}
			else
			{
				// Inactive slots hide their icon every tick. This keeps icons hidden even when a
				// flag was cleared elsewhere without touching the icon.
				eADDITIONAL_SKILL_TYPE nType = (eADDITIONAL_SKILL_TYPE)count;
				
				switch( nType )
				{
					case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP:						//攻撃力増加
						if( mUnitAtkUp != null ) { mUnitAtkUp.SetActive(false); }
					break;
					
					case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN:						//攻撃力減少
						if( mUnitAtkDown != null ) { mUnitAtkDown.SetActive(false); }
					break;
					
					case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP:							//防御力増加
						if( mUnitDefUp != null ) { mUnitDefUp.SetActive(false); }
					break;
					
					case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN:						//防御力減少
						if( mUnitDefDown != null ) { mUnitDefDown.SetActive(false); }
					break;
					
					case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER:					//バリア
						if( mUnitBarrier != null ) { mUnitBarrier.SetActive(false); }
					break;
					
					case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW:							//遅延
						if( mUnitSlow != null ) { mUnitSlow.SetActive(false); }
					break;
					
					case eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS:						//暗黒
						if( mUnitDark != null ) { mUnitDark.SetActive(false); }
					break;
				}
			}
		}
	}


	/// <summary>
	/// Raw flag lookup by enum index; the caller must pass a value within the array's length.
	/// </summary>
	public bool IsAdditionalParam( eADDITIONAL_SKILL_TYPE eType )
	{
		return mAdditionalTypeFlag[(int)eType];
	}

	/// <summary>
	/// The tint setters all follow one pattern. They set the sprite to a tint colour, keep the
	/// current alpha, and store a per-step delta in mSubColor. Adding that delta mColorCount times
	/// to mChangeColor gives back mColor. For example, with mColor.r 1.0, tint r 0.15 and a count
	/// of 10, the red step is 0.085.
	/// </summary>
	public void SetHealColor() {

		mChangeColor.r = 0.15f;
		mChangeColor.g = 1.0f;
		mChangeColor.b = 0.15f;
		mChangeColor.a = mAlpha;
		mColorCount = UnitBase.COLOR_DAMAGE_COUNT;
		mSpRenderer.color = mChangeColor;

		mSubColor = mColor - mChangeColor;
		mSubColor /= mColorCount;
	}

	public void SetPoisonColor() {
		
		mChangeColor.r = 0.85f;
		mChangeColor.g = 0.0f;
		mChangeColor.b = 0.85f;
		mChangeColor.a = mAlpha;
		// Poison's fade lasts 45 steps, half the 90-tick damage interval used in
		// CheckAdditionalParam.
		mColorCount = 45;
		mSpRenderer.color = mChangeColor;
		
		mSubColor = mColor - mChangeColor;
		mSubColor /= mColorCount;
	}
	
	public void SetParalysisColor() {
		
		mChangeColor.r = 0.85f;
		mChangeColor.g = 0.85f;
		mChangeColor.b = 0.0f;
		mChangeColor.a = mAlpha;
		// Paralysis uses a short 10-step fade.
		mColorCount = 10;
		mSpRenderer.color = mChangeColor;
		
		mSubColor = mColor - mChangeColor;
		mSubColor /= mColorCount;
	}
	
	public void SetSilenceColor() {
		
		mChangeColor.r = 0.25f;
		mChangeColor.g = 0.25f;
		mChangeColor.b = 1.0f;
		mChangeColor.a = mAlpha;
		// Silence's 30-step fade matches its 30-tick re-flash interval in CheckAdditionalParam, so
		// each fade ends as the next one starts.
		mColorCount = 30;
		mSpRenderer.color = mChangeColor;
		
		mSubColor = mColor - mChangeColor;
		mSubColor /= mColorCount;
	}

	public bool GetPriorityHit() {
		return mPriorityHit;
	}
	
	public void SetAtkUnitID( int nID ) {
		mAtkUnitID = nID;
	}

	/// <summary>
	/// This source ID is used only when a poison tick deals damage. It is kept apart from
	/// mAtkUnitID, which direct hits overwrite.
	/// </summary>
	public void SetPoisonAtkUnitID( int nID ) {
		mPoisonAtkUnitID = nID;
	}

	public bool	IsAbilityCritical() {
		return mAbilityCritical;
	}

	public bool IsAbilityShield()
	{
		return mAbilityShield;
	}

	public bool IsAbilityBomb()
	{
		return mAbilityBomb;
	}

	/// <summary>
	/// Returns false while either confuse or fear is active, and true otherwise.
	/// </summary>
	public bool IsSelectSkillState() {

		bool b = true;

		//混乱と恐怖はスキル不可能
		if( (mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_CONFUSE] == true) || 
			(mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_FEAR] == true) ) {
			b = false;
		}
		
		return b;
	}

	//回復用のスキル
	public void SkillRecoveryHp( int nHP , bool bDraw = true )
	{
		// HP is added first and clamped afterwards. The drawn value shrinks by the overflow. For
		// example, with HP 90, max 100 and nHP 20, HP becomes 110, the overflow is 10, the drawn
		// value becomes 10, and HP is set to 100.
		mArmyParamData.paramHp += nHP;

		int	nDrawVal = nHP;

		if( mArmyParamData.paramHp > mParamMaxHp )
		{
			//回復最大値より高かったら減らす
			nDrawVal -= (mArmyParamData.paramHp - mParamMaxHp);
			mArmyParamData.paramHp = mParamMaxHp;
		}

		// -1 marks the recovery total as unused since the last SkillSkipParamReset. The first
		// recovery afterwards turns it into 0 before adding, so the sentinel is never summed into
		// the total.
		if(mLateDrawRecoveryVal == -1) { mLateDrawRecoveryVal = 0; }
		mLateDrawRecoveryVal += nDrawVal;

		if( bDraw == true )
		{
			// The heal number goes through the damage popup with type 2. With bDraw false, the
			// amount is still added to mLateDrawRecoveryVal and the HP bar is still updated.
			mUnitDamage.SetDamage( nDrawVal , false , 2 );			//攻撃力用のシステムで回復描画
		}

		mUnitHpBar.SetHp(mArmyParamData.paramHp);

		return;
	}

	public void SetSkillDamageRate( float fSet ) { mSkillDamageRate = fSet; }
	public float GetSkillDamageRate() { return mSkillDamageRate; }

	public bool	GetManualMarchMode() { return mManualMarchMode; }


	//追加効果のアイコン位置計算
	private void AddIconCalcPos()
	{
		// The sign multiplies every x offset, so the icon layout mirrors when the unit faces left.
		// For example, -6 becomes +6.
		float	nReverseLeft;
		
		if( mAnimRightFlag == true ) {
			//右向いたら
			
			nReverseLeft = 1.0f;
		}
		else {
			//左向いたら
			
			nReverseLeft = -1.0f;
		}
		
		bool		bLeftAtkUp = false;
		bool		bLeftAtkDown = false;
		bool		bRightDefUp = false;
		bool		bRightDefDown = false;
		
		if( (mUnitAtkUp != null) && (mUnitAtkUp.activeSelf == true) ) {
			bLeftAtkUp = true;
		}
		
		if( (mUnitAtkDown != null) && (mUnitAtkDown.activeSelf == true) ) {
			bLeftAtkDown = true;
		}
		
		if( (mUnitDefUp != null) && (mUnitDefUp.activeSelf == true) ) {
			bRightDefUp = true;
		}
		
		if( (mUnitDefDown != null) && (mUnitDefDown.activeSelf == true) ) {
			bRightDefDown = true;
		}
		
		// Attack icons always sit at -6 on the facing side. Defence icons move to RIGHT_ADD_ICON_X
		// only when an attack icon is also visible; otherwise they take the -6 slot. Up and down
		// icons of the same stat share one position.
		if( (bLeftAtkUp == true) || (bLeftAtkDown == true) ) {
			
			if( (bRightDefUp == true) || (bRightDefDown == true) ) {
				//左と右が描画される
				
				if( bLeftAtkUp == true ) {
					mUnitAtkUp.transform.localPosition = new Vector3( ( -6.0f * nReverseLeft ) , UnitBase.ADD_ICON_Y , 0.0f );
				}
				
				if( bLeftAtkDown == true ) {
					mUnitAtkDown.transform.localPosition = new Vector3( ( -6.0f * nReverseLeft ) , UnitBase.ADD_ICON_Y , 0.0f );
				}
				
				if( bRightDefUp == true ) {
					mUnitDefUp.transform.localPosition = new Vector3( ( UnitBase.RIGHT_ADD_ICON_X * nReverseLeft ) , UnitBase.ADD_ICON_Y , 0.0f );
				}
				
				if( bRightDefDown == true ) {
					mUnitDefDown.transform.localPosition = new Vector3( ( UnitBase.RIGHT_ADD_ICON_X * nReverseLeft ) , UnitBase.ADD_ICON_Y , 0.0f );
				}
			}
			else {
				//攻撃力と攻撃力が描画される
				
				if( bLeftAtkUp == true ) {
					mUnitAtkUp.transform.localPosition = new Vector3( ( -6.0f * nReverseLeft ) , UnitBase.ADD_ICON_Y , 0.0f );
				}
				
				if( bLeftAtkDown == true ) {
					mUnitAtkDown.transform.localPosition = new Vector3( ( -6.0f * nReverseLeft ) , UnitBase.ADD_ICON_Y , 0.0f );
				}
			}
		}
		else {
			
			if( (bRightDefUp == true) || (bRightDefDown == true) ) {
				//防御だけ描画
				
				if( bRightDefUp == true ) {
					mUnitDefUp.transform.localPosition = new Vector3( ( -6.0f * nReverseLeft ) , UnitBase.ADD_ICON_Y , 0.0f );
				}
				
				if( bRightDefDown == true ) {
					mUnitDefDown.transform.localPosition = new Vector3( ( -6.0f * nReverseLeft ) , UnitBase.ADD_ICON_Y , 0.0f );
				}
			}
		}
	}

	/// <summary>
	/// Returns the extra damage from this unit's own attack effect as a signed amount derived from
	/// nVal. Attack-up is checked first, so if both flags are set, only the increase counts. For
	/// example, with nVal 100 and rate 0.2, attack-up gives 20 and attack-down gives -20. The int
	/// cast truncates toward zero.
	/// </summary>
	public int GetCalcAdditionalAtkVal( int nVal )
	{
		int	calcAtkVal = 0;
		float val = 0.0f;

		//追加効果　攻撃力
		if( mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP] == true ) {
			
			val = nVal;
			val *= mAdditionalRate[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP];
			calcAtkVal = (int)val;
		}
		else if( mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN] == true ) {
			
			val = nVal;
			val *= mAdditionalRate[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN];
			calcAtkVal = -(int)val;
		}

		return calcAtkVal;
	}

	/// <summary>
	/// Computed on the target, with the signs reversed from the attack helper. Defence-up returns a
	/// negative amount that lowers incoming damage, and defence-down returns a positive amount. For
	/// example, with nVal 50 and rate 0.2, the results are -10 and +10. Defence-up wins if both are
	/// set.
	/// </summary>
	public int GetCalcAdditionalDefVal( int nVal )
	{
		int	calcDefVal = 0;
		float val = 0.0f;

		//追加効果　防御力
		if( mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP] == true ) {
			
			val = nVal;
			val *= mAdditionalRate[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP];
			calcDefVal = -(int)val;
		}
		else if( mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN] == true ) {
			
			val = nVal;
			val *= mAdditionalRate[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN];
			calcDefVal = (int)val;
		}

		return calcDefVal;
	}

	public bool IsRecoverySelect() {
		return mRecoverySelect;
	}

	public void SkillSkipParamReset() {
		//初期化時に描画フレーム数をリセットする
		mLateDrawDamageVal = 0;
		// Damage total restarts at 0, and recovery goes back to the -1 "unused" mark that
		// SkillRecoveryHp checks for.
		mLateDrawRecoveryVal = -1;
	}

	public void SetLateSkipFlag(bool bSet) {
		mLateDrawSkipFlag = bSet;
	}

	//近距離複数攻撃
	private void ShortMultiHit( eDAMAGE_TYPE eType )
	{
		// The critical decision is made once per call and shared by every target hit in this
		// sweep. A unit with the critical ability always crits. Otherwise it crits when
		// paramCritical is greater than the random roll.
		bool	bCriticalReady = false;

		//プレイヤー、モンスターの必殺チェック
		if( mAbilityCritical == false )
		{
			int		nRand = mBattleManager.GetRandom( 0 , 100 );

			//必殺発動
			if( mArmyParamData.paramCritical > nRand ) {
				bCriticalReady = true;
			}
		}
		else
		{
			bCriticalReady = true;
		}

		//重なり合った時の抜け出しの位置
		float	nMultiPushout = 0.0f;
		
		//自分の位置計算
		Vector2 myLocalPosition = GetNowPosition();

		//前に当たったオブジェクトの判別
		Vector2		vTarget = new Vector2( 1.0f , 0.0f );
		
		if( mAnimRightFlag == false ) {
			vTarget.x = -1.0f;
		}
		
		// The four target loops share the same filter and damage steps but differ in their inputs.
		// Player units hit regular enemies and bosses using the ExAttack of their own entry in the
		// battle manager. Other units hit player units and generals using paramAttack.
		if( mPlayerFlag == true ) {
			//プレイヤー

			for( int count = 0 ; count < mBattleManager.GetEnemyHitEnableCount() ; count++ ) {
				
				int	nEnemyUnitID = mBattleManager.GetEnemyHitEnableID(count);

				//航空兵とHPが０の存在は除く
				if( (mBattleManager.GetEnemyUnit(nEnemyUnitID).GetArmyType() == eARMY_TYPE.eAERIAL) ||
					(mBattleManager.GetEnemyUnit(nEnemyUnitID).GetHp() <= 0) ) {
					continue;
				}
				
				//当たった相手の位置計算
				Vector2	vEnemyLocalPosition = mBattleManager.GetEnemyUnit(nEnemyUnitID).GetNowPosition();
				
				// A target counts as in range when this unit's multi-attack circle overlaps the
				// target's hit circle. The push-out value returned is not used here.
				if( CollisionUtil.FastCircleCircleIntersect( myLocalPosition , mArmyParamData.paramMultiAttackRange ,
					vEnemyLocalPosition , mBattleManager.GetEnemyUnit(nEnemyUnitID).GetObjHitRange() , out nMultiPushout ) == true ) {

					//半径内の敵にダメージ
					if( eType == eDAMAGE_TYPE.eHALF_RANGE_DAMAGE ) {

						//ベクトルで判定
						vEnemyLocalPosition -= myLocalPosition;
						vEnemyLocalPosition.Normalize();

						//内積で、同方向かどうかチェック
						if( Vector2.Dot( vTarget , vEnemyLocalPosition ) < 0.0f ) {

							//方向が違うから、次のターゲットをチェック
							continue;
						}
					}
					else {

						//すべてに当たる
					}
				}
				else {

					//範囲外
					continue;
				}

				//---------------------------
				//	ダメージ計算
				//---------------------------
				int		nAtkVal					= mBattleManager.GetPlayerUnit(mUnitID).GetExAttack();
				int		nEffectiveness			= mBattleManager.GetElementAffinityVal( mArmyParamData.paramElementType , mBattleManager.GetEnemyUnit(nEnemyUnitID).GetElementType() );
				float		nElementVal				= mParamElementVal[(int)mBattleManager.GetEnemyUnit(nEnemyUnitID).GetElementType()];				//自分の属性と相手の属性で相性チェック
				float		nAffRateVal				= mBattleManager.GetAffinityRate( mArmyParamData.paramArmyType , mBattleManager.GetEnemyUnit(nEnemyUnitID).GetArmyType() );		//兵種相性の倍率

				//ダメージ＝攻撃力×属性倍率（強い１．２倍、等倍１．０倍、弱い０．８倍）×兵種×0.1（ダメージデータ）
				float	nDamageVal = ((float)nAtkVal * nElementVal * nAffRateVal * 0.1f);
				
				float	nDefCalcVal = 0.0f;

				//必殺攻撃を使ってない場合のみ計算
				if( bCriticalReady == false )
				{
					//敵の防御力チェック　連携兵はユニットから計算
					nDefCalcVal = mBattleManager.GetEnemyUnit(nEnemyUnitID).GetDefense() * 0.05f;
				}

				// A critical skips the defence subtraction entirely, so crits ignore the target's
				// defence.
				int	resultVal = (int)(nDamageVal - nDefCalcVal);

				if( resultVal <= 0 ) { resultVal = 1; }				//最低保証は１

				// The floor of 1 is applied before this spread is added. With attack 200, the
				// spread is drawn between 3 and 6, and with attack below 32 both bounds are 0.
				resultVal += mBattleManager.GetRandom(nAtkVal/64,nAtkVal/32);							//乱数　誤差添付

				// The killer flag forces the effectiveness value passed to the popup to 3 and
				// scales the damage by mKillerRateVal after the random spread.
				if( mKillerUnitFlag == true ) {
					//テイムしている場合は必ず有利属性にして、倍率アップ
					
					nEffectiveness = 3;					//有利属性
					resultVal = (int)( resultVal * mKillerRateVal );
				}

				//在駐兵の攻撃力増減効果

				int		nAddAtkVal = GetCalcAdditionalAtkVal( resultVal );
				int		nAddDefVal = mBattleManager.GetEnemyUnit( nEnemyUnitID ).GetCalcAdditionalDefVal( resultVal );

				resultVal += nAddAtkVal;
				resultVal += nAddDefVal;

				//呪い（AI防御低下）			assassin
				int		nCalcAiDefDown = mBattleManager.GetEnemyUnit( nEnemyUnitID ).GetCalcAITypeDefVal( resultVal , mArmyParamData.paramArmyType );

				resultVal += nCalcAiDefDown;

				// A second floor of 1 is applied, because the signed modifiers can push the total
				// to zero or below.
				if( resultVal <= 0 ) { resultVal = 1; }				//最低保証は１

				//相手が回避スキルを持っている場合
				if (mBattleManager.GetEnemyUnit(nEnemyUnitID).GetEnemyAIType() == eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE)
				{
					mBattleManager.GetEnemyUnit(nEnemyUnitID).SetAtkUnitID(mUnitID);
					mBattleManager.GetEnemyUnit(nEnemyUnitID).SetDamage(resultVal, true, false, !bCriticalReady);
					mBattleManager.GetEnemyUnit(nEnemyUnitID).SetDamageVal(resultVal, bCriticalReady, nEffectiveness, false, !bCriticalReady);
					mBattleManager.GetEnemyUnit(nEnemyUnitID).SetClosestPlayer(mUnitID);
					// Each hit target receives this unit's initial added-effect set, with the
					// attack value passed along.
					mBattleManager.GetEnemyUnit(nEnemyUnitID).SetAdditionalParam(mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate, -1, nAtkVal);
				}
				else
				{
					//回避なしの場合

					//ダメージを設定
					mBattleManager.GetEnemyUnit(nEnemyUnitID).SetAtkUnitID(mUnitID);						//ダメージを受けたときに
					mBattleManager.GetEnemyUnit(nEnemyUnitID).SetDamage(resultVal, true, false, false);				//新ダメージ描画システム
					mBattleManager.GetEnemyUnit(nEnemyUnitID).SetDamageVal(resultVal, bCriticalReady, nEffectiveness, false, false);
					mBattleManager.GetEnemyUnit(nEnemyUnitID).SetClosestPlayer(mUnitID);
					mBattleManager.GetEnemyUnit(nEnemyUnitID).SetAdditionalParam(mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate, -1, nAtkVal);
				}
			}

			//プレイヤーは、ボスユニットの判定も入る
			for( int count = 0 ; count < mBattleManager.GetBossHitEnableCount() ; count++ ) {
				
				int	nEnemyUnitID = mBattleManager.GetBossHitEnableID(count);
				
				//HPが０の存在は除く
				if( mBattleManager.GetBossUnit(nEnemyUnitID).GetHp() <= 0 ) {
					continue;
				}
				
				//当たった相手の位置計算
				Vector2	vEnemyLocalPosition = mBattleManager.GetBossUnit(nEnemyUnitID).GetNowPosition();
		
				if( CollisionUtil.FastCircleCircleIntersect( myLocalPosition , mArmyParamData.paramMultiAttackRange ,
					vEnemyLocalPosition , mBattleManager.GetBossUnit(nEnemyUnitID).GetObjHitRange() , out nMultiPushout ) == true ) {

					//半径内の敵にダメージ
					if( eType == eDAMAGE_TYPE.eHALF_RANGE_DAMAGE ) {

						//ベクトルで判定
						vEnemyLocalPosition -= myLocalPosition;
						vEnemyLocalPosition.Normalize();

						//内積で、同方向かどうかチェック
						if( Vector2.Dot( vTarget , vEnemyLocalPosition ) < 0.0f ) {

							//方向が違うから、次のターゲットをチェック
							continue;
						}
					}
					else {

						//すべてに当たる
					}
				}
				else {

					//範囲外
					continue;
				}

				//---------------------------
				//	ダメージ計算
				//---------------------------
				int		nAtkVal					= mBattleManager.GetPlayerUnit(mUnitID).GetExAttack();
				int		nEffectiveness			= mBattleManager.GetElementAffinityVal( mArmyParamData.paramElementType , mBattleManager.GetBossUnit(nEnemyUnitID).GetElementType() );
				float		nElementVal				= mParamElementVal[(int)mBattleManager.GetBossUnit(nEnemyUnitID).GetElementType()];				//自分の属性と相手の属性で相性チェック
				float		nAffRateVal				= mBattleManager.GetAffinityRate( mArmyParamData.paramArmyType , mBattleManager.GetBossUnit(nEnemyUnitID).GetArmyType() );		//兵種相性の倍率

				//ダメージ＝攻撃力×属性倍率（強い１．２倍、等倍１．０倍、弱い０．８倍）×兵種×0.1（ダメージデータ）
				float	nDamageVal = ((float)nAtkVal * nElementVal * nAffRateVal * 0.1f);

				float	nDefCalcVal = 0.0f;

				//必殺攻撃を使ってない場合のみ計算
				if( bCriticalReady == false )
				{
					//敵の防御力チェック
					nDefCalcVal = mBattleManager.GetBossUnit(nEnemyUnitID).GetDefense() * 0.05f;
				}

				int	resultVal = (int)(nDamageVal - nDefCalcVal);

				if( resultVal <= 0 ) { resultVal = 1; }				//最低保証は１

				resultVal += mBattleManager.GetRandom(nAtkVal/64,nAtkVal/32);							//乱数　誤差添付

				if( (mPlayerFlag == true) && (mKillerUnitFlag == true) ) {
					//テイムしている場合は必ず有利属性にして、倍率アップ
					
					nEffectiveness = 3;					//有利属性
					resultVal = (int)( resultVal * mKillerRateVal );
				}

				//在駐兵の攻撃力増減効果

				int		nAddAtkVal = GetCalcAdditionalAtkVal( resultVal );

				resultVal += nAddAtkVal;

				if( resultVal <= 0 ) { resultVal = 1; }				//最低保証は１

				//ダメージを設定
				mBattleManager.GetBossUnit(nEnemyUnitID).SetAtkUnitID(mUnitID);						//ダメージを受けたときに
				mBattleManager.GetBossUnit(nEnemyUnitID).SetDamage( resultVal , true );					//新ダメージ描画システム
				mBattleManager.GetBossUnit(nEnemyUnitID).SetDamageVal( resultVal , bCriticalReady , nEffectiveness , false );
				mBattleManager.GetBossUnit(nEnemyUnitID).SetAdditionalParam(mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate, -1, nAtkVal);
			}
		}
		else
		{
			for( int count = 0 ; count < mBattleManager.GetPlayerHitEnableCount() ; count++ ) {
				
				int	nPlayerUnitID = mBattleManager.GetPlayerHitEnableID(count);
				
				//航空兵とHPが０の存在は除く
				if( (mBattleManager.GetPlayerUnit(nPlayerUnitID).GetArmyType() == eARMY_TYPE.eAERIAL) ||
					(mBattleManager.GetPlayerUnit(nPlayerUnitID).GetHp() <= 0) ) {
					continue;
				}
				
				//当たった相手の位置計算
				Vector2	vEnemyLocalPosition = mBattleManager.GetPlayerUnit(nPlayerUnitID).GetNowPosition();
		
				if( CollisionUtil.FastCircleCircleIntersect( myLocalPosition , mArmyParamData.paramMultiAttackRange ,
					vEnemyLocalPosition , mBattleManager.GetPlayerUnit(nPlayerUnitID).GetObjHitRange() , out nMultiPushout ) == true ) {

					//半径内の敵にダメージ
					if( eType == eDAMAGE_TYPE.eHALF_RANGE_DAMAGE ) {

						//ベクトルで判定
						vEnemyLocalPosition -= myLocalPosition;
						vEnemyLocalPosition.Normalize();

						//内積で、同方向かどうかチェック
						if( Vector2.Dot( vTarget , vEnemyLocalPosition ) < 0.0f ) {

							//方向が違うから、次のターゲットをチェック
							continue;
						}
					}
					else {

						//すべてに当たる
					}
				}
				else {

					//範囲外
					continue;
				}

				//---------------------------
				//	ダメージ計算
				//---------------------------
				int		nAtkVal					= mArmyParamData.paramAttack;
				int		nEffectiveness			= mBattleManager.GetElementAffinityVal( mArmyParamData.paramElementType , mBattleManager.GetPlayerUnit(nPlayerUnitID).GetElementType() );
				float	nElementVal				= mParamElementVal[(int)mBattleManager.GetPlayerUnit(nPlayerUnitID).GetElementType()];				//自分の属性と相手の属性で相性チェック
				float	nAffRateVal				= mBattleManager.GetAffinityRate( mArmyParamData.paramArmyType , mBattleManager.GetPlayerUnit(nPlayerUnitID).GetArmyType() );		//兵種相性の倍率

				//ダメージ＝攻撃力×属性倍率（強い１．２倍、等倍１．０倍、弱い０．８倍）×兵種×0.1（ダメージデータ）
				float	nDamageVal = ((float)nAtkVal * nElementVal * nAffRateVal * 0.1f);
				
				float	nDefCalcVal = 0.0f;
				
				//必殺攻撃を使ってない場合のみ計算
				if( bCriticalReady == false )
				{
					//敵の防御力チェック
					nDefCalcVal = mBattleManager.GetPlayerUnit(nPlayerUnitID).GetExDefense() * 0.05f;
				}

				int	resultVal = (int)(nDamageVal - nDefCalcVal);

				if( resultVal <= 0 ) { resultVal = 1; }				//最低保証は１

				resultVal += mBattleManager.GetRandom(nAtkVal/64,nAtkVal/32);							//乱数　誤差添付

				//在駐兵の攻撃力増減効果
				
				int		nAddAtkVal = GetCalcAdditionalAtkVal( resultVal );
				int		nAddDefVal = mBattleManager.GetPlayerUnit( nPlayerUnitID ).GetCalcAdditionalDefVal( resultVal );
				
				resultVal += nAddAtkVal;
				resultVal += nAddDefVal;

				if( resultVal <= 0 ) { resultVal = 1; }				//最低保証は１

				//ダメージを設定
				mBattleManager.GetPlayerUnit(nPlayerUnitID).SetAtkUnitID(-1);							//ダメージを受けたときに

				mBattleManager.GetPlayerUnit(nPlayerUnitID).SetDamage(resultVal, true, false, false);					//新ダメージ描画システム
				mBattleManager.GetPlayerUnit(nPlayerUnitID).SetDamageVal(resultVal, bCriticalReady, nEffectiveness, false, false);
				mBattleManager.GetPlayerUnit(nPlayerUnitID).SetAdditionalParam(mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate, -1, nAtkVal);
			}

			for( int count = 0 ; count < mBattleManager.GetGeneralHitEnableCount() ; count++ ) {

				int	nPlayerUnitID = mBattleManager.GetGeneralHitEnableID(count);

				//HPが０の存在は除く
				if( mBattleManager.GetGeneralUnit(nPlayerUnitID).GetHp() <= 0 ) {
					continue;
				}

				//当たった相手の位置計算
				Vector2	vEnemyLocalPosition = mBattleManager.GetGeneralUnit(nPlayerUnitID).GetNowPosition();

				if( CollisionUtil.FastCircleCircleIntersect( myLocalPosition , mArmyParamData.paramMultiAttackRange ,
					vEnemyLocalPosition , mBattleManager.GetGeneralUnit(nPlayerUnitID).GetObjHitRange() , out nMultiPushout ) == true ) {
					
					//半径内の敵にダメージ
					if( eType == eDAMAGE_TYPE.eHALF_RANGE_DAMAGE ) {
						
						//ベクトルで判定
						vEnemyLocalPosition -= myLocalPosition;
						vEnemyLocalPosition.Normalize();
						
						//内積で、同方向かどうかチェック
						if( Vector2.Dot( vTarget , vEnemyLocalPosition ) < 0.0f ) {
							
							//方向が違うから、次のターゲットをチェック
							continue;
						}
					}
					else {
						
						//すべてに当たる
					}
				}
				else {

					//範囲外
					continue;
				}

				//---------------------------
				//	ダメージ計算
				//---------------------------
				int		nAtkVal					= mArmyParamData.paramAttack;
				// Generals take flat damage: no element or affinity scaling, no defence, and no
				// target-side effects. Only this unit's attack effect and the spread are applied,
				// and no added effects are passed on.
				float	nElementVal				= 1.0f;				//相性は等倍
				float	nAffRateVal				= 1.0f;		//兵種の倍率も等倍

				//ダメージ＝攻撃力×0.1
				float	nDamageVal = ((float)nAtkVal * nElementVal * nAffRateVal * 0.1f);
				
				int	resultVal = (int)(nDamageVal);

				if( resultVal <= 0 ) { resultVal = 1; }				//最低保証は１

				resultVal += mBattleManager.GetRandom(nAtkVal/64,nAtkVal/32);							//乱数　誤差添付

				//在駐兵の攻撃力増減効果

				int		nAddAtkVal = GetCalcAdditionalAtkVal( resultVal );

				resultVal += nAddAtkVal;

				if( resultVal <= 0 ) { resultVal = 1; }				//最低保証は１

				//ダメージを設定
				mBattleManager.GetGeneralUnit(nPlayerUnitID).SetDamage(resultVal, true);									//新ダメージ描画システム
				// Effectiveness 0 and no critical flag are passed for generals, even when the
				// shared critical roll succeeded.
				mBattleManager.GetGeneralUnit(nPlayerUnitID).SetDamageVal(resultVal, false, 0);
			}
		}
	}

	/// <summary>
	/// Records the current target as the bit's target at the moment of firing, then activates the
	/// bit. All three IDs are reset to -1 first, so only the field matching the target type holds
	/// an ID. A target type outside the three cases leaves all of them at -1.
	/// </summary>
	private void BitShotAttack()
	{
		mBitTargetType = mTargetType;
		mBitTargetUnitID = -1;
		mBitTargetGeneralID = -1;
		mBitTargetBossID = -1;

		switch( mBitTargetType )
		{
		case eCHOICE_TYPE.eSOLDIER:
			mBitTargetUnitID = mTargetUnitID;
			break;

		case eCHOICE_TYPE.eGENERAL:
			mBitTargetGeneralID = mTargetGeneralID;
			break;

		case eCHOICE_TYPE.eBOSS:
			mBitTargetBossID = mTargetBossID;
			break;
		}

		mBitActive = true;
	}
}
