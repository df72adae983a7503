/*
 * Handles a battle unit's non-movement bookkeeping. It builds the list of nearby map cells used
 * for hit checks, applies and undoes level-based stat growth, tracks skill targeting and skill-hit
 * reactions, resets stats and visuals between rounds, and applies timed buffs and debuffs. The
 * stats in mArmyParamData are rebuilt from the unit's base mParamMax values rather than undone
 * step by step. Skill moves rely on call order: SetStartSkillPos saves the current position,
 * SetMoveStartSkillPos moves the unit to the stored start point, and SetBeforeSkillPos puts it
 * back. Animation-event queries are forwarded to mUnitAnim, and two of them clear the event once
 * it has been read.
 */
using UnityEngine;
using System;
using Ionic.Zip;

public partial class UnitBase : MonoBehaviour , IArmyParam
{
	//--------------------------------------------------------------
	// マップチェック用添え字計算
	// 引数		： なし
	// 戻り値	： なし
	//--------------------------------------------------------------
	protected void CalcCheckBlock()
	{
        // Builds the list of map cells around the unit that hit checks scan. mTileMapNo gets the
        // unit's cell, and mCheckBlock gets up to 16 cell numbers from a window of at most 4 by 4
        // cells. mTileMapNo is set to -1 first, so a unit that skips the calculation reports no
        // cell.
        mTileMapNo		 = -1;

		// ユニットが当たり判定を行わないユニットは当たりブロックを-1としておき、後の当たり判定に引っかからないようにする
		if( mUnitHitEnable == false ){
			// Only mTileMapNo is reset on this path; the mCheckBlock entries keep whatever they
			// held before.
			return ;
		}

		int				a;

		// チェックブロックの初期化
		for( a=0; a<MAX_CHECK_BLOCK; a++ ){
			// Every slot starts at -1, and any slot after the last cell written below keeps that
			// value.
			mCheckBlock[a]	 = -1;
		}

		if( CheckLimitMapPos( transform.localPosition.x, transform.localPosition.y ) == true ){
			// When CheckLimitMapPos returns true, mTileMapNo stays -1 and every check slot stays
			// -1.
			return ;
		}

		// ユニットのいるブロックを取得し、ブロックNo取得
        mTileMapNo = mBattleManager.CalcMapNo( transform.localPosition.x, transform.localPosition.y );

		// ブロックの座標を左下座標にコンバート
        float		lx = 0.0f;
		float		ly = 0.0f;
        // lx and ly receive the game-space reference point of the unit's cell. It is compared with
        // the unit's position below to tell which side of that point the unit stands on.
        mBattleManager.MapNoToGamePos( mTileMapNo, out lx, out ly );

		bool		xflag = true;
		bool		yflag = true;

		// X軸のボーダー判定(判定したのは左下座標なのでどこのブロックにいるのかを判定)
        if( lx < transform.localPosition.x ){
			// xflag stays true when the unit's x is at or left of the cell's reference x. In that
			// case the window starts two columns back; otherwise it starts one column back.
			xflag = false;
		}
		// Y軸のボーダー判定(判定したのは左下座標なのでどこのブロックにいるのかを判定)
        if( ly < transform.localPosition.y ){
			yflag = false;
		}


		// チェックを行うブロックの添え字計算
		int ox = -1;
		int oy = -1;

		// 右上にいれば2列左をチェックし、右下にいれば2列左かつチェック列を増やす
		if( xflag == true ){
			// An offset of -2 makes the window cover columns c-2 to c+1, and -1 makes it cover c-1
			// to c+2. Either way the unit's own column lies inside the window with neighbours on
			// both sides.
			ox = -2;
		}
		// 左上にいれば2行下をチェックし、行左下にいれば2列下かつチェック列を増やす
		if( yflag == true ){
			oy = -2;
		}
		
		// ブロックの捜査開始位置計算
        int cx = mTileMapNo % mTileMapWidth;
        // Splits the cell number into column and row, in row-major order. Example: width 10 and
        // cell 23 give column 3, row 2. With xflag true the columns run 1 to 4; with xflag false
        // they run 2 to 5.
        int cy = mTileMapNo / mTileMapWidth;

        cx += ox;
        cy += oy;

        int ax = cx + 4;
        // ax and ay are exclusive end bounds four past the start. They are computed before the
        // start is clamped, so a window cut off at the left or bottom edge holds fewer cells
        // instead of sliding inward.
        int ay = cy + 4;

		// cx,cyがマイナスならゼロに設定
		if( cx < 0 )
		{
			cx = 0;
		}
		if( cy < 0 )
		{
			cy = 0;
		}

		// ax,ayが上限より大きければ上限に設定
		if( ax > mTileMapWidth-1 )
		{
			// When this clamp applies, the exclusive loop bound makes width-2 the last column
			// visited.
			ax = mTileMapWidth-1;
		}
		if( ay > mTileMapHeight-1 )
		{
			ay = mTileMapHeight-1;
		}

		int				ci = 0;

		// 当たり判定テーブルに対し、ブロック番号を入力
        for (int y = cy; y < ay; y++)
        {
            for (int x = cx; x < ax; x++)
            {
                // Cell numbers are written row by row from slot 0. A full window writes 16 slots,
                // so MAX_CHECK_BLOCK must be at least 16.
                mCheckBlock[ci] = (y * mTileMapWidth)+ x;
                ci++;
            }
        }
	}
	
	//--------------------------------------------------------------
	// レベルアップ(ステータスアップ)
	// 引数		： bool bMax	最大レベルフラグ
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void SetLevelUp( bool bMax = false )
	{
		// Adds one level of growth. HP grows by mLevelUpHpRate of the base maximum, and attack and
		// defense grow by mLevelUpParamRate of their bases; each gain is truncated to int.
		// Example: base HP 1000 with a rate of 0.1 adds 100, so a unit at 950 HP reaches 1050 and
		// is then capped at 1000.
		float fMaxHp = mParamMaxHp;
		float fMaxAtk = mParamMaxAttack;
		float fMaxDef = mParamMaxDefense;
		
		fMaxHp *= mLevelUpHpRate;
		fMaxAtk *= mLevelUpParamRate;
		fMaxDef *= mLevelUpParamRate;
		
		mArmyParamData.paramHp += (int)fMaxHp;
		// With bMax set only HP grows, so attack and defense keep their current values.
		if( bMax == false )
		{
			mArmyParamData.paramAttack += (int)fMaxAtk;
			mArmyParamData.paramDefense += (int)fMaxDef;
		}

		// HP is capped at the base maximum, so a level-up heals the unit but never raises its
		// maximum HP.
		if( mArmyParamData.paramHp > mParamMaxHp )
		{
			mArmyParamData.paramHp = mParamMaxHp;
		}
		
		mUnitHpBar.SetHp( mArmyParamData.paramHp );

		// エフェクト出現
		if( mLevelUpEffect == null )
		{
			// The effect from particle slot 1 is fetched only once and parented to the unit at its
			// local origin, so it moves with the unit. Later level-ups reuse the same object.
			mLevelUpEffect = mBattleManager.GetEffectManager().GetParticle( 1 ); // レベルアップのエフェクト
			mLevelUpEffect.transform.parent = transform;
			mLevelUpEffect.transform.localPosition = new Vector3(0,0,0);
		}
		else
		{
			// Deactivating before reactivating lets an effect that is already active go through
			// activation again.
			mLevelUpEffect.SetActive(false);
		}
		mLevelUpEffect.SetActive(true);

	}

	
	//--------------------------------------------------------------
	// レベルのリセット(攻撃力、防御力を元に戻す)
	// 引数		： なし
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void ResetLevel()
	{
		// Puts attack and defense back to their bases. HP and any level growth added to it are not
		// touched.
		mArmyParamData.paramAttack = mParamMaxAttack;
		mArmyParamData.paramDefense = mParamMaxDefense;
	}
	
	//--------------------------------------------------------------
	// レベルのリセット(プレイヤー用、最大レベルでのステ計算)
	// 引数		： なし
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void ResetLastLevel()
	{
		// Rebuilds attack and defense from their bases. For the player it then adds, in one step,
		// the growth for the card level minus one.
		mArmyParamData.paramAttack = mParamMaxAttack;
		mArmyParamData.paramDefense = mParamMaxDefense;
	
		// プレイヤーならレベルアップの加算を行う
		if( mPlayerFlag == true ){
			float fMaxAtk = mParamMaxAttack;
			float fMaxDef = mParamMaxDefense;
			fMaxAtk *= mLevelUpParamRate;
			fMaxDef *= mLevelUpParamRate;
			// Example: base attack 200, rate 0.05 and card level 5 give 200*0.05*4 = 40, so attack
			// becomes 240. Card level 1 adds nothing.
			fMaxAtk *= mBattleManager.GetBattleCardLv(mUnitID)-1;
			fMaxDef *= mBattleManager.GetBattleCardLv(mUnitID)-1;
			
			// styleは-になる場合もある
			if( fMaxAtk < 0 )
			{
				// A card level below 1 makes the multiplier negative. Clamping at zero keeps
				// attack and defense from dropping under their bases.
				fMaxAtk = 0;
			}
			if( fMaxDef < 0 )
			{
				fMaxDef = 0;
			}
			
			mArmyParamData.paramAttack += (int)fMaxAtk;
			mArmyParamData.paramDefense += (int)fMaxDef;
		}
	}

	//--------------------------------------------------------------
	// スキル撃てる状態か
	// 引数		： bool set		撃てる状態かフラグ
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void SetSkillRangeFlag( bool set )
	{
		// The flag is stored before the null check, so it is kept even when no battle manager is
		// attached.
		mSkillRange = set;
		if( mBattleManager == null ){
			return ;
		}

		// The target marker is shown at the unit's position only while the skill menu is open and
		// the unit is in range. Outside the menu the marker is always hidden.
		if( mBattleManager.GetGameSkillMenuFlag() == true ){
			if( mUnitTarget != null ){
				if( mSkillRange == true ){
					mUnitTarget.SetPosition( transform.localPosition.x, transform.localPosition.y );
					mUnitTarget.SetActive(true);
				}
				else
				{
					mUnitTarget.SetActive(false);
				}
			}
		}
		else
		{
			SetSkillTargetIcon(false);
		}
	}

	//--------------------------------------------------------------
	// スキルを撃つ時のアイコン点灯
	// 引数		： bool set		撃てる状態かフラグ
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void SetSkillTargetIcon( bool set )
	{
		// Uses the same marker handling as SetSkillRangeFlag, but is driven directly by the
		// argument without checking the skill menu or mSkillRange.
		if( mUnitTarget != null ){
			if( set == true ){
				mUnitTarget.SetPosition( transform.localPosition.x, transform.localPosition.y );
				mUnitTarget.SetActive(true);
			}
			else
			{
				mUnitTarget.SetActive(false);
			}
		}
	}

	//--------------------------------------------------------------
	// スキル撃てる状態か取得
	// 引数		： なし
	// 戻り値	： bool		撃てる状態かフラグ
	//--------------------------------------------------------------
	public bool IsSkillRangeFlag()
	{
		// A unit with no HP left never counts as in skill range, whatever mSkillRange holds.
		if( mArmyParamData.paramHp <= 0 ){
			return false;
		}

		return mSkillRange;
	}

	//--------------------------------------------------------------
	// スキルベクトルの設定
	// 引数		： Vector2		ベクトル
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void SetSkillVec( Vector2 vSet )
	{
		mSkillVec = vSet;
	}

	//--------------------------------------------------------------
	// スキル使用する時のフラグ設定(操作のロック用のみ)
	// 引数		： bool		フラグ
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void SetSkillUseFlag(bool bSet)
	{
		mSkillUseFlag = bSet;
	}

	//--------------------------------------------------------------
	// スキル使用する時のフラグ取得(操作のロック用のみ)
	// 引数		： なし
	// 戻り値	： bool		フラグ
	//--------------------------------------------------------------
	public bool GetSkillUseFlag()
	{
		return mSkillUseFlag;
	}

	//--------------------------------------------------------------
	// スキル使用する時のアニメーション(待機状態)
	// 引数		： なし
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void SetSkillWaitAnim(  )
	{			
		// mPosVec supplies the facing for both skill animations. SetMoveStartSkillPos sets it to
		// +x for the player and -x for other units.
		mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_SKILL_WAIT, mPosVec );
	}
	
	//--------------------------------------------------------------
	// スキル使用する時のアニメーション(攻撃状態へ)
	// 引数		： なし
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void SetSkillAtkAnim(  )
	{			
		mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_SKILL_ATK, mPosVec );
	}
	
	//--------------------------------------------------------------
	// スキルダメージ時の振動開始
	// 引数		： なし
	// 戻り値	： bool		振動を開始したかフラグ
	//--------------------------------------------------------------
	public bool SetSkillShakeDamage()
	{
		// Starts the shake only once. While mSkillDamageShake stays true, further calls change
		// nothing and return false.
		if( mSkillDamageShake == false )
		{
			// The damage animation starts only when the unit is not already in the skill-damage
			// state, so a second skill hit does not restart it.
			if( mUnitState != eUNIT_STATE.eSTATE_SKILL_DAMAGE )
			{
				mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_DAMAGE01, mPosVec );
				mUnitState = eUNIT_STATE.eSTATE_SKILL_DAMAGE;
			}

			mSkillDamageShake = true;
			// The shake is given an end time half a second from now.
			mSkillDamageShakeTime = Time.time + 0.5f;

			// 退避した座標を取得しておく
			mDamageBasePosX = mBeforePosX;
			// The base is copied from the saved mBeforePosX and mBeforePosY, not from the current
			// transform, so it does not include the 2.5 x offset applied next.
			mDamageBasePosY = mBeforePosY;

			// X座標をずらす
			Vector3 vBasePos = transform.localPosition;
			vBasePos.x += 2.5f;
			transform.localPosition = vBasePos;

			return true;
		}
		return false;
	}
	
	//--------------------------------------------------------------
	// スキルダメージ時の吹き飛ばし開始
	// 引数		： float fX,fY		術者の座標
	// 戻り値	： bool		吹き飛ばしを開始したかフラグ
	//--------------------------------------------------------------
	public bool SetSkillPushDamage( float fX, float fY )
	{
		// Starts a push only once; while mSkillDamagePush is true, later calls return false. The
		// push speed starts at SKILL_DAMAGE_PUSH_POW.
		if( mSkillDamagePush == false )
		{
			if( mUnitState != eUNIT_STATE.eSTATE_SKILL_DAMAGE )
			{
				mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_DAMAGE01, mPosVec );
				mUnitState = eUNIT_STATE.eSTATE_SKILL_DAMAGE;
			}
			
			mSkillDamagePush = true;
			mSkillDamagePushSpeed = SKILL_DAMAGE_PUSH_POW;

			// 術者からの方向を取得しておく
			mSkillDamageVec.x = transform.localPosition.x - fX;
			mSkillDamageVec.y = transform.localPosition.y - fY;
			// The direction points from the caster to this unit and is scaled to length 1. A unit
			// standing exactly on the caster gets a zero vector, since Unity's Normalize gives
			// zero for near-zero lengths.
			mSkillDamageVec.Normalize();
			return true;
		}
		return false;
	}

	//--------------------------------------------------------------
	// 必殺技発動中に強制的に振動状態の時の階層の変更に入るか
	// 引数		： なし
	// 戻り値	： bool		ダメージ振動再生するかフラグ
	//--------------------------------------------------------------
	public bool GetSkillDamageShakeFlag()
	{
		return mSkillDamageShake;
	}
	
	//--------------------------------------------------------------
	// 必殺技発動中に強制的に吹き飛ばし状態の時の階層の変更に入るか
	// 引数		： なし
	// 戻り値	： bool		ダメージ吹き飛ばし再生するかフラグ
	//--------------------------------------------------------------
	public bool GetSkillDamagePushFlag()
	{
		return mSkillDamagePush;
	}
	
	//--------------------------------------------------------------
	// 必殺技発動中に強制的に吹き飛ばし状態の時に飛ばされる方向
	// 引数		： なし
	// 戻り値	： Vector2		ベクトル
	//--------------------------------------------------------------
	public Vector2 GetSkillDamageVec()
	{
		return mSkillDamageVec;
	}

	//--------------------------------------------------------------
	// パラメータのリセット(体力以外なので必要ならHpの方も使う)
	// 引数		： なし
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void ResetParam()
	{
		// Full reset between rounds: it hides every status icon, refills HP, restarts the attack
		// timers, returns to the wait state, rebuilds stats from their bases and clears all buffs
		// and debuffs. mUnitIcon is used without a null check, unlike the other icons, so it must
		// be assigned.
		mUnitIcon.SetActive( false );

		if( mUnitSlow != null )
		{
			mUnitSlow.SetActive( false );
		}
		
		if( mUnitDark != null )
		{
			mUnitDark.SetActive( false );
		}

		if( mUnitBarrier != null )
		{
			mUnitBarrier.SetActive( false );
		}

		if( mUnitAtkUp != null )
		{
			mUnitAtkUp.SetActive( false );
		}
		
		if( mUnitAtkDown != null )
		{
			mUnitAtkDown.SetActive( false );
		}

		if( mUnitDefUp != null )
		{
			mUnitDefUp.SetActive( false );
		}
		
		if( mUnitDefDown != null )
		{
			mUnitDefDown.SetActive( false );
		}

		mArmyParamData.paramHp = mParamMaxHp;
		mUnitHpBar.SetHp( mArmyParamData.paramHp );
		// Both attack timers are measured from the current time again.
		mAttackStart = Time.time;

		mBitAttackStart = Time.time;
		BitTargetReset();

		mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_WAIT , mPosVec );
		mUnitState = eUNIT_STATE.eSTATE_WAIT;

		// プレイヤーなら、レベルアップを加算する
		if( mPlayerFlag == true ){
			// Player attack and defense include card-level growth, computed as in ResetLastLevel;
			// other units return to their plain bases. Both speeds are reset on either path, which
			// also undoes any slow.
			float fMaxAtk = mParamMaxAttack;
			float fMaxDef = mParamMaxDefense;
			fMaxAtk *= mLevelUpParamRate;
			fMaxDef *= mLevelUpParamRate;
			fMaxAtk *= mBattleManager.GetBattleCardLv(mUnitID)-1;
			fMaxDef *= mBattleManager.GetBattleCardLv(mUnitID)-1;

			if( fMaxAtk < 0 ){
				fMaxAtk = 0;
			}
			if( fMaxDef < 0 ){
				fMaxDef = 0;
			}

			mArmyParamData.paramAttack = mParamMaxAttack + (int)fMaxAtk;
			mArmyParamData.paramDefense = mParamMaxDefense + (int)fMaxDef;
			mArmyParamData.paramAttackSpeed = mParamMaxAtkSpeed;
			mArmyParamData.paramMoveSpeed = mParamMaxMoveSpeed;
		}
		else
		{
			mArmyParamData.paramAttack = mParamMaxAttack;
			mArmyParamData.paramDefense = mParamMaxDefense;
			mArmyParamData.paramAttackSpeed = mParamMaxAtkSpeed;
			mArmyParamData.paramMoveSpeed = mParamMaxMoveSpeed;
		}

		// Every buff and debuff slot from 0 up to eSKILL_MAX - 1 is cleared, so no effect survives
		// the reset.
		for( int i=0; i<(int)eADDITIONAL_SKILL_TYPE.eSKILL_MAX; i++ ){
			mAdditionalTypeFlag[i] = false;
			mAdditionalCount[i] = 0;
			mAdditionalCountMax[i] = 0;
			mAdditionalRate[i] = 0.0f;
			mAdditionalVal[i] = 0;
		}
	}
	
	//--------------------------------------------------------------
	// リセット(Hpは残す使用)
	// 引数		： なし
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void ResetState()
	{
		// A lighter reset that keeps HP, stats and active effects. It only restarts the attack
		// timers and the wait animation.
		mAttackStart = Time.time;

		mBitAttackStart = Time.time;
		BitTargetReset();

		mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_WAIT , mPosVec );
		mUnitState = eUNIT_STATE.eSTATE_WAIT;
	}

	//--------------------------------------------------------------
	// 現在の色を保存しておく
	// 引数		： なし
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void KeepColor()
	{
		// KeepColor and ReturnColor form a pair: the color saved here is what ReturnColor puts
		// back. ColorReset overwrites the saved color with white.
		mBaseColor = mSpRenderer.color;
	}

	//--------------------------------------------------------------
	// 保存しておいた色を代入
	// 引数		： なし
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void ReturnColor()
	{
		mSpRenderer.color = mBaseColor;
	}
	
	//--------------------------------------------------------------
	// ゲーム終了時のセット
	// 引数		： なし
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void SetGameEnd()
	{
		// The game-end flag is set on every unit; the rest of this method applies only to units
		// still alive.
		mGameEndFlag = true;
		if( mArmyParamData.paramHp > 0 )
		{
            // 残っている弾の削除
			mBulletCount = 0;
            // Deletes all mBulletMax bullets, so mUnitBullet must hold at least that many entries.
            for (int i = 0; i < mBulletMax; i++)
            {
                mUnitBullet[i].DeleteBullet();
            }
            
			mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_WAIT , mPosVec);
			// A surviving player unit moves to the game-end state. Any other surviving unit is set
			// to 0 HP and put into the death state.
			if( mPlayerFlag == true )
			{
				mUnitState = eUNIT_STATE.eSTATE_GAME_END;
			}
			else
			{
				mArmyParamData.paramHp = 0;
				mUnitState = eUNIT_STATE.eSTATE_DEATH;
			}
		}
	}
	//--------------------------------------------------------------
	// 紐付けられたオブジェクトを追加する
	// 引数		： なし
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void SetChildrenObject( GameObject cSet )
	{
		// Replacing the reference does not destroy an object set earlier; DeleteChildrenObject
		// destroys only the one currently stored.
		mChildrenObject = cSet;
	}
	
	//--------------------------------------------------------------
	// 紐付けられたオブジェクトを削除する
	// 引数		： なし
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void DeleteChildrenObject()
	{
		// Unity's Destroy takes effect later in the frame. Clearing the field right away stops the
		// object from being reached through it.
		Destroy(mChildrenObject);
		mChildrenObject = null;
	}
	
	//--------------------------------------------------------------
	// ユニットアニメーションの終了判定用
	// 引数		： なし
	// 戻り値	： bool		終了するかフラグ
	//--------------------------------------------------------------
	public bool IsAnimEnd()
	{
		return mUnitAnim.IsAnimEnd();
	}

	//--------------------------------------------------------------
	// ユニットアニメーションの終了判定用(スキルで使用、ループしていても判定する)
	// 引数		： なし
	// 戻り値	： bool		終了するかフラグ
	//--------------------------------------------------------------
	public bool IsAnimNormalTimeEnd()
	{
		return mUnitAnim.IsAnimNormalTimeEnd();
	}

	//--------------------------------------------------------------
	// ユニットアニメーションのステートを取得
	// 引数		： なし
	// 戻り値	： eANIMATION_STATE		ステート状態
	//--------------------------------------------------------------
	public eANIMATION_STATE GetAnimState()
	{
		return mUnitAnim.GetAnimState();
	}

	//--------------------------------------------------------------
	// スキルを使用する時の開始ポジションを取得する
	// 引数		： Vector2	vPos
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void SetStartSkillPos( Vector2 vPos )
	{
		// ポジションの設定
		mStartSkillPos = new Vector3( vPos.x, vPos.y, transform.localPosition.z );



		// 元のポジションを退避しておく
		mBeforeSkillPos = transform.localPosition;
	}
		
	//--------------------------------------------------------------
	// スキルを設定したポジションに移動する
	// 引数		： なし
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void SetMoveStartSkillPos()
	{
		// Faces the unit toward the other side, +x for the player and -x otherwise, before jumping
		// to the point saved by SetStartSkillPos.
		if( mPlayerFlag == true ){
			mPosVec = new Vector2( 1.0f, 0.0f );
		}
		else
		{
			mPosVec = new Vector2( -1.0f, 0.0f );
		}

		// ポジションの設定
		transform.localPosition = mStartSkillPos;

		// Runs after the move so the calculation sees the new position.
		CalcPriority();
	}
		
	//--------------------------------------------------------------
	// スキルを使用した終わりにポジションを戻す
	// 引数		： なし
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void SetBeforeSkillPos()
	{
		// ポジションを戻す
		transform.localPosition = mBeforeSkillPos;
	}

	//--------------------------------------------------------------
	// イベントのヒットエフェクトを取得
	// 引数		： なし
	// 戻り値	： bool		発生するかフラグ
	//--------------------------------------------------------------
	public bool GetEventHitEffect()
	{
		// This and the event getters below only forward to mUnitAnim and leave the event set.
		// Callers clear the hit-effect and damage events with SetEventHitEffectOff and
		// OffEventDamage, whereas IsAnimCamera and GetAnimSeNo clear their own events.
		return mUnitAnim.GetEventHitEffect();
	}
	
	//--------------------------------------------------------------
	// イベントのヒットエフェクトをオフに
	// 引数		： なし
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void SetEventHitEffectOff()
	{
		mUnitAnim.OffEventHitEffect();
	}

	//--------------------------------------------------------------
	// イベントの判定フレーム
	// 引数		： なし
	// 戻り値	： bool		判定を行うか
	//--------------------------------------------------------------
	public bool GetEventHit()
	{
		return mUnitAnim.GetEventHit();
	}
	
	//--------------------------------------------------------------
	// イベントのダメージフレーム
	// 引数		： なし
	// 戻り値	： bool		判定を行うか
	//--------------------------------------------------------------
	public bool GetEventDamage()
	{
		return mUnitAnim.GetEventDamage();
	}

	//--------------------------------------------------------------
	// イベントのダメージフレームを終了
	// 引数		： なし
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void OffEventDamage()
	{
		mUnitAnim.OffEventDamage();
	}

	//--------------------------------------------------------------
	// イベントのフレームでの敵の座標に移動
	// 引数		： なし
	// 戻り値	： bool		移動するか
	//--------------------------------------------------------------
	public bool GetEventEnemyTrans()
	{
		return mUnitAnim.GetEventEnemyTrans();
	}

	//--------------------------------------------------------------
	// 経過時間を取得(0.0～1.0)
	// 引数		： なし
	// 戻り値	： 経過時間
	//--------------------------------------------------------------
	public float GetTimeEvent()
	{
		return mUnitAnim.GetTimeEvent();
	}

	//--------------------------------------------------------------
	// イベントのアニメーション終了
	// 引数		： なし
	// 戻り値	： bool		終了するかフラグ
	//--------------------------------------------------------------
	public bool GetEventFinish()
	{
		return mUnitAnim.GetEventFinish();
	}

	//--------------------------------------------------------------
	// 黒色のフェードを取得
	// 引数		： なし
	// 戻り値	： bool		フェードするかフラグ
	//--------------------------------------------------------------
	public bool GetEventBlack()
	{
		return mUnitAnim.GetEventBlack();
	}

	//--------------------------------------------------------------
	// 白色のフェードを取得
	// 引数		： なし
	// 戻り値	： bool		フェードするかフラグ
	//--------------------------------------------------------------
	public bool GetEventWhite()
	{
		return mUnitAnim.GetEventWhite();
	}

	//--------------------------------------------------------------
	// 色操作用
	// 引数		： なし
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void ColorReset()
	{
		// Puts every color and fade field back to opaque white, with the fade marked finished, and
		// applies the result to the sprite. This also overwrites the color saved by KeepColor.
		mFadeOutAlpha = false;
		mFadeInAlpha = true;
		mFadeEnd = true;

		mAlpha = 1.0f;
		mChangeAlpha = 1.0f;
		mAddAlpha = 0.0f;
		mFadeCount = 0;

		mFadeColor = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		mColor = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		mChangeColor = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		mSubColor = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		mBaseColor = new Color( 1.0f, 1.0f, 1.0f, 1.0f );

		mColorCount = 0;

		// 色情報をセット
		mSpRenderer.color = mBaseColor;
	}

	//--------------------------------------------------------------
	// 属性の領域オブジェクトの設定
	// 引数		： int nID	属性ID
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void SetElementAura( int nID )
	{
		// A null prefab entry gives the element no aura and leaves any earlier mElementAuraObj as
		// it was. The copy is a child of the unit at local z -1 and starts inactive.
		if( mBattleManager.mBattleRoot.mElementAuraObj[nID] != null )
		{
			mElementAuraObj = (GameObject)Instantiate(mBattleManager.mBattleRoot.mElementAuraObj[nID]);
			mElementAuraObj.transform.parent = transform;
			mElementAuraObj.transform.localPosition = new Vector3(0,0,-1);
			mElementAuraObj.transform.localScale = new Vector3(1,1,1);
			mElementAuraObj.SetActive(false);
		}
	}

	//--------------------------------------------------------------
	// 属性の攻撃オブジェクトの設定
	// 引数		： int nID	属性ID
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void SetElementAtk( int nID )
	{
		// Each element owns two consecutive prefabs, at 2*nID and 2*nID+1; element 3 uses entries
		// 6 and 7. The copies are parented to tPanelMain rather than to the unit, so they do not
		// follow it, and they start hidden. Each call allocates a new array.
		mElementAtk = new GameObject[2];
		int	nCnt = nID*2;
		for( int i=0; i<2; i++ )
		{
			mElementAtk[i] = (GameObject)Instantiate( mBattleManager.mBattleRoot.mElementAtkObj[nCnt+i] );
			mElementAtk[i].transform.parent = tPanelMain;
			mElementAtk[i].transform.localPosition = new Vector3(0,0,-1);
			mElementAtk[i].transform.localScale = new Vector3(1,1,1);
			// Rotation is reset to identity in world space.
			mElementAtk[i].transform.rotation = Quaternion.Euler(0,0,0);
			mElementAtk[i].SetActive(false);
		}
	}

	//--------------------------------------------------------------
	// 属性の攻撃オブジェクトの設定
	// 引数		： int nID	属性ID
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void SetElementEnemyAtk( int nID )
	{
		// Same layout as SetElementAtk, but the prefabs come from the enemy table.
		mElementAtk = new GameObject[2];
		int	nCnt = nID*2;
		for( int i=0; i<2; i++ )
		{
			mElementAtk[i] = (GameObject)Instantiate( mBattleManager.mBattleRoot.mElementEnemyAtkObj[nCnt+i] );
			mElementAtk[i].transform.parent = tPanelMain;
			mElementAtk[i].transform.localPosition = new Vector3(0,0,-1);
			mElementAtk[i].transform.localScale = new Vector3(1,1,1);
			mElementAtk[i].transform.rotation = Quaternion.Euler(0,0,0);
			mElementAtk[i].SetActive(false);
		}
	}

	//--------------------------------------------------------------
	// 属性の攻撃オブジェクトの設定
	// 引数		： int nID	属性ID
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void SetElementClanAtk( int nID )
	{
		// Same layout again, using the clan prefab table.
		mElementAtk = new GameObject[2];
		int	nCnt = nID*2;
		for( int i=0; i<2; i++ )
		{
			mElementAtk[i] = (GameObject)Instantiate( mBattleManager.mBattleRoot.mElementClanAtkObj[nCnt+i] );
			mElementAtk[i].transform.parent = tPanelMain;
			mElementAtk[i].transform.localPosition = new Vector3(0,0,-1);
			mElementAtk[i].transform.localScale = new Vector3(1,1,1);
			mElementAtk[i].transform.rotation = Quaternion.Euler(0,0,0);
			mElementAtk[i].SetActive(false);
		}
	}

	//--------------------------------------------------------------
	// アニメーションカメラ中か
	// 引数		： なし
	// 戻り値	： bool		するかフラグ
	//--------------------------------------------------------------
	public bool IsAnimCamera()
	{
		// Reads the camera event once. A true result clears the event, so the next call returns
		// false until the animation raises it again.
		bool	bFlag = false;
		if( mUnitAnim.GetEventAnimCamera() == true ){
			mUnitAnim.OffEventAnimCamera();
			bFlag = true;
		}
		return bFlag;
	}

	//--------------------------------------------------------------
	// アニメーションSE取得
	// 引数		： なし
	// 戻り値	： int		SENO
	//--------------------------------------------------------------
	public int GetAnimSeNo()
	{
		// Returns the pending sound number and clears it. A negative value, -1 by default, means
		// no sound is waiting and nothing is cleared.
		int		nSeNo = -1;
		
		nSeNo = mUnitAnim.GetEventSe();
		if( nSeNo >= 0 ){
			mUnitAnim.OffEventSe();
		}
		return nSeNo;
	}

	//--------------------------------------------------------------
	// リベンジ時の体力回復量の設定
	// 引数		： int nQuestDif	ノーマル、ハード、ベリーハード(イベント時はハードで固定のはず)
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void SetRevengeHp( int nQuestDif )
	{
		// Only difficulties 1 and 2 set the value; any other number leaves mParamRevengeHp
		// unchanged. Example: base HP 1000 with a rate of 0.3 would store 300.
		if( nQuestDif == 1 ){
			float fHp = mParamMaxHp;
			fHp *= REVENGE_NORMAL;
			mParamRevengeHp = (int)fHp;
		}
		else if( nQuestDif == 2 ){
			float fHp = mParamMaxHp;
			fHp *= REVENGE_HARD;
			mParamRevengeHp = (int)fHp;
		}
	}

	//--------------------------------------------------------------
	// イベントのアイテムを出現するかフラグのセット
	// 引数		： bool		セットするフラグ
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void SetEventItemFlag( bool bSet )
	{
		mEventItemFlag = bSet;
	}

	//--------------------------------------------------------------
	// レイドCPUフラグのセット
	// 引数		： bool		セットするフラグ
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void SetRaidFlag( bool bSet )
	{
		mRaidFlag = bSet;
	}

	//--------------------------------------------------------------
	// レイドCPUフラグのゲット
	// 引数		： なし
	// 戻り値	： bool		レイドCPUフラグ
	//--------------------------------------------------------------
	public bool GetRaidFlag()
	{
		return mRaidFlag;
	}

	//--------------------------------------------------------------
	// キラーCPUフラグのセット
	// 引数		： bool		セットするフラグ
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void SetKillerUnitFlag( bool bSet )
	{
		mKillerUnitFlag = bSet;
	}

	//--------------------------------------------------------------
	// キラーCPUフラグのゲット
	// 引数		： なし
	// 戻り値	： bool		キラーCPUフラグ
	//--------------------------------------------------------------
	public bool GetKillerUnitFlag()
	{
		return mKillerUnitFlag;
	}

	//--------------------------------------------------------------
	// キラーCPUの倍率セット
	// 引数		： float		セットする倍率
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void SetKillerRate( float fRate )
	{
		mKillerRateVal = fRate;
	}

	//--------------------------------------------------------------
	// キラーCPUの倍率ゲット
	// 引数		： なし
	// 戻り値	： float		キラーCPUの倍率
	//--------------------------------------------------------------
	public float GetKillerRate()
	{
		return mKillerRateVal;
	}
	
	//--------------------------------------------------------------
	// 追加効果の設定
	// 引数		： eADDITIONAL_SKILL_TYPE eAdditional バフ、デバフの種類
	// 引数		： int nMax	保有カウント数
	// 引数		： float fRate	倍率
	// 引数		： int nPoisonID	毒のユニットID
	// 引数		： int nBaseAtkDamage	毒の倍率用の攻撃者の攻撃力
	// 戻り値	： なし
	//--------------------------------------------------------------
	public void SetAdditionalParam( eADDITIONAL_SKILL_TYPE eAdditional, int nMax, float fRate=0.0f, int nPoisonID=-1, int nBaseAtkDamage=0 )
	{
		// スキル効果無しなら無視
		if( eAdditional == eADDITIONAL_SKILL_TYPE.eSKILL_ST_NONE ){
			// Applies one buff or debuff. The slot for eAdditional gets its flag, a zeroed
			// counter, nMax and fRate; then type-specific work runs and the icon positions are
			// recomputed.
			return ;
		}
		
		// 死んでいたら無視
		if( mArmyParamData.paramHp <= 0 ){
			// A dead unit accepts no effect, so effects never start on a defeated unit.
			return ;
		}
		int		i = (int)eAdditional;

		// 保護中はデバフを受けない
		if( ( mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_PROTECT] == true )
			||	( mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_PROTECTKEEP]	== true )
			||	( mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER] == true ) ){
			// While any of the three guards is active, the eight debuffs listed here are dropped
			// before anything is stored. Buffs and other types still go through.
			if( i==(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN
			||	i==(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN
			||	i==(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_POISON
			||	i==(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS
			||	i==(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW
			||	i==(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_NIGHTMARE
			||	i==(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_CHARM
			||	i==(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_NET ){
				return ;
			}
		}

		// Re-applying an active effect restarts it: the counter goes back to 0, and the new
		// maximum and rate replace the old ones.
		mAdditionalTypeFlag[i] = true;
		mAdditionalCount[i] = 0;
		mAdditionalCountMax[i] = nMax;
		mAdditionalRate[i] = fRate;

		// Types without a case below, such as nightmare, charm and net, keep only the flag,
		// counter, maximum and rate stored above.
		switch( eAdditional )
		{
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP:
			{
				// 攻撃力ダウンと打ち消しあう
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN] = false;

				// Up and down of the same stat cancel each other: the opposite flag is cleared and
				// its icon hidden. mAdditionalVal is set to 1 for all four of these types.
				mAdditionalVal[i] = 1;
				if( mUnitAtkUp != null )
				{
					// Icons match the unit's facing: when it faces left they are rotated by
					// REVERSAL_ANGLE around y.
					if( mAnimRightFlag == true )
					{
						mUnitAtkUp.transform.localEulerAngles = new Vector3(0, 0, 0);
					}	
					else
					{
						mUnitAtkUp.transform.localEulerAngles = new Vector3(0, REVERSAL_ANGLE, 0);
					}
					mUnitAtkUp.SetActive( true );
				}
				
				if( mUnitAtkDown != null )
				{
					mUnitAtkDown.SetActive( false );
				}
			}
			break;
			
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN:
			{
				// 攻撃力アップと打ち消しあう
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP] = false;

				mAdditionalVal[i] = 1;
				if( mUnitAtkDown != null )
				{
					if( mAnimRightFlag == true )
					{
						mUnitAtkDown.transform.localEulerAngles = new Vector3(0, 0, 0);
					}	
					else
					{
						mUnitAtkDown.transform.localEulerAngles = new Vector3(0, REVERSAL_ANGLE, 0);
					}
					mUnitAtkDown.SetActive( true );
				}
				
				if( mUnitAtkUp != null )
				{
					mUnitAtkUp.SetActive( false );
				}
			}
			break;
			
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP:
			{
				// 防御力ダウンと打ち消しあう
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN] = false;

				mAdditionalVal[i] = 1;
				if( mUnitDefUp != null )
				{
					if( mAnimRightFlag == true )
					{
						mUnitDefUp.transform.localEulerAngles = new Vector3(0, 0, 0);
					}	
					else
					{
						mUnitDefUp.transform.localEulerAngles = new Vector3(0, REVERSAL_ANGLE, 0);
					}
					mUnitDefUp.SetActive( true );
				}
				
				if( mUnitDefDown != null )
				{
					mUnitDefDown.SetActive( false );
				}
			}
			break;

		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN:
			{
				// 防御力アップと打ち消しあう
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP] = false;

				mAdditionalVal[i] = 1;
				if( mUnitDefDown != null )
				{
					if( mAnimRightFlag == true )
					{
						mUnitDefDown.transform.localEulerAngles = new Vector3(0, 0, 0);
					}	
					else
					{
						mUnitDefDown.transform.localEulerAngles = new Vector3(0, REVERSAL_ANGLE, 0);
					}
					mUnitDefDown.SetActive( true );
				}
				
				if( mUnitDefUp != null )
				{
					mUnitDefUp.SetActive( false );
				}
			}
			break;
		
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_PROTECT:
			{
				// ガードを受けた時のフラグ設定
				// 狩人の保護はデバフが全て無効
				// 攻撃力ダウン、防御力ダウン、毒、暗闇、鈍足、悪夢、魅了、ネットは消える
				if( mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW] == true ){
					// If a slow is active, both speeds go back to their bases before the slow flag
					// is cleared, because clearing the flag alone would leave the slowed values in
					// place.
					mArmyParamData.paramAttackSpeed = mParamMaxAtkSpeed;
					mArmyParamData.paramMoveSpeed = mParamMaxMoveSpeed;
				}
				// Only the eight debuff flags are cleared in this case; their icon objects are not
				// touched here.
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN] = false;
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN] = false;
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_POISON] = false;
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS] = false;
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW] = false;
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_NIGHTMARE] = false;
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_CHARM] = false;
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_NET] = false;
			}
			break;
		
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER:
			{
				// ガードを受けた時のフラグ設定
				// 加護(WARD)はデバフが全て無効
				// 攻撃力ダウン、防御力ダウン、毒、暗闇、鈍足、悪夢、魅了、ネットは消える
				if( mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW] == true ){
					mArmyParamData.paramAttackSpeed = mParamMaxAtkSpeed;
					mArmyParamData.paramMoveSpeed = mParamMaxMoveSpeed;
				}
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN] = false;
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN] = false;
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_POISON] = false;
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS] = false;
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW] = false;
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_NIGHTMARE] = false;
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_CHARM] = false;
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_NET] = false;
				// Unlike PROTECT and PROTECTKEEP, the all-barrier guard also shows the barrier
				// icon, turned to match the unit's facing.
				if( mUnitBarrier != null )
				{
					if( mAnimRightFlag == true )
					{
						mUnitBarrier.transform.localEulerAngles = new Vector3(0, 0, 0);
					}	
					else
					{
						mUnitBarrier.transform.localEulerAngles = new Vector3(0, REVERSAL_ANGLE, 0);
					}
					mUnitBarrier.SetActive(true);
				}
			}
			break;
			
		case eADDITIONAL_SKILL_TYPE.eSKILL_AC_POISON:
			{
				// Poison damage is fRate times the attacker's attack, truncated to int. Example: a
				// rate of 0.2 and an attack of 350 give 70.
				mPoisonAtkUnitID = nPoisonID;
				float		fPoison = mAdditionalRate[i] * nBaseAtkDamage;
				mAdditionalVal[i] = (int)fPoison;
				
				// 後の流れでダメージを加算してしまうので、毒の攻撃力数値で計算させて
				// ダメージ表記だけこっちの値にする
				mAtkUnitID = mPoisonAtkUnitID;

				// スキルのヒット計算時はスキル効果ダメージの計算
				if( ( mBattleManager.GetGameSkillFlag() == true ) )
				{
					// During a skill the damage goes through SetSkillAddDamageVal; otherwise it
					// goes through SetDamage. Either way it is dealt once, at the moment the
					// poison is applied, with mAtkUnitID already naming the poisoner.
					SetSkillAddDamageVal( mAdditionalVal[i], false, 4 );
				}
				else
				{
					SetDamage( mAdditionalVal[i], false, false, false );
				}

				// ダメージ表記
				SetDamageVal( mAdditionalVal[i], false, 4, false, false );
				
				SetPoisonColor();
			}
			break;
			
		case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW:
			{
				// Slow is computed from the base speeds, so applying it again does not stack.
				// Attack speed rises and move speed falls by fRate of their bases; for example,
				// attack speed 1.0, move speed 2.0 and a rate of 0.3 give 1.3 and 1.4.
				float fAtkSpd = mParamMaxAtkSpeed * mAdditionalRate[i];
				float fMove = mParamMaxMoveSpeed * mAdditionalRate[i];
				
				mArmyParamData.paramAttackSpeed = mParamMaxAtkSpeed + fAtkSpd;
				mArmyParamData.paramMoveSpeed = mParamMaxMoveSpeed - fMove;
				
				if( mUnitSlow != null )
				{
					if( mAnimRightFlag == true )
					{
						mUnitSlow.transform.localEulerAngles = new Vector3(0, 0, 0);
					}	
					else
					{
						mUnitSlow.transform.localEulerAngles = new Vector3(0, REVERSAL_ANGLE, 0);
					}
					mUnitSlow.SetActive( true );
				}
			}
			break;
			
		case eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS:
			{
				// Darkness changes no stats here; besides the flag stored above, it only shows its
				// icon.
				if( mUnitDark != null )
				{
					if( mAnimRightFlag == true )
					{
						mUnitDark.transform.localEulerAngles = new Vector3(0, 0, 0);
					}	
					else
					{
						mUnitDark.transform.localEulerAngles = new Vector3(0, REVERSAL_ANGLE, 0);
					}
					mUnitDark.SetActive( true );
				}
			}
			break;
			
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_PROTECTKEEP:
			{
				// ガードを受けた時のフラグ設定
				// 保護(KEEP)はデバフが全て無効
				if( mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW] == true ){
					mArmyParamData.paramAttackSpeed = mParamMaxAtkSpeed;
					mArmyParamData.paramMoveSpeed = mParamMaxMoveSpeed;
				}
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN] = false;
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN] = false;
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_POISON] = false;
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS] = false;
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW] = false;
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_NIGHTMARE] = false;
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_CHARM] = false;
				mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_NET] = false;
			}
			break;
		}
		
		// Recomputed after every accepted effect, including types with no case in the switch.
		AddIconCalcPos();
	}
}
