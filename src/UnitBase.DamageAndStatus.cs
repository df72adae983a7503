/*
 * Runs a battle unit's hit points, hit reactions, knockback, facing, map clamping, fades and
 * skill-pause states. SetDamage lowers HP, tints the sprite, reports totals to the battle manager
 * and may start a hit animation. FixedUpdate then turns HP at or below zero into the death state.
 * During a skill, SetSkillWait or SetSkillDamage hide the unit's overlays and fade it out, and
 * damage queued by the SetSkill*DamageVal methods waits. CheckSkillWait or CheckSkillDamage fade
 * the unit back in once the skill ends, and the queued damage lands only after that fade-in
 * finishes. FadeUpdate advances fade alpha and the damage tint.
 */
using System;
using UnityEngine;

//==============================
// ユニットベース用
//==============================


///<summary>
/// ユニットベース
///</summary>
public partial class UnitBase : MonoBehaviour, IArmyParam
{
	//==============================
    // initialize
    //==============================

	
	/// <summary>
    /// 初期化処理.
    /// </summary>
    protected virtual void Start()
    {
		// Map limits and tile sizes are cached once here. OutFrameHitCheck, CheckLimitMapPos and
		// CalcPriority read them every frame, so the tile map must be ready before Start runs. LU
		// is the left/top corner (larger y) and RD is the right/bottom corner.
		mMapLimitLU	= mBattleManager.GetTileMap().GetPostRaceLimited(BattleRaceLimitedMap.MAP_RLIMITED_LU);
		mMapLimitRD	= mBattleManager.GetTileMap().GetPostRaceLimited(BattleRaceLimitedMap.MAP_RLIMITED_RD);
		mTileTipWidth		= mBattleManager.GetTileMap().GetTipWidth();
		mTileTipHeight		= mBattleManager.GetTileMap().GetTipHeight();
		mTileMapWidth		= mBattleManager.GetTileMap().GetMapWidth();
		mTileMapHeight		= mBattleManager.GetTileMap().GetMapHeight();
		if(mPlayerFlag) {
			mUnitEffect.SetMapLimitY(mMapLimitRD.y);
			mUnitHeal.SetMapLimitY(mMapLimitRD.y);
			// The HP bar starts from the HP held at Start. Player and enemy bars differ only in
			// the type passed in.
			mUnitHpBar.SetInitHpData(mArmyParamData.paramHp, UnitHpBar_Script.eHP_TYPE.ePLAYER_HP, (int)mArmyParamData.paramElementType);
		} else {
			mUnitHpBar.SetInitHpData(mArmyParamData.paramHp, UnitHpBar_Script.eHP_TYPE.eENEMY_HP, (int)mArmyParamData.paramElementType);
		}
	}
	
	/// <summary>
    /// フレーム更新前の起動処理.
    /// </summary>
	protected virtual void FixedUpdate()
	{
		//座標を保存.
		mBeforePosX = transform.localPosition.x;
		// The position is saved before later per-frame logic moves the unit. HP at or below zero,
		// which SetDamage or PushBack can leave behind, switches the state to death here.
		mBeforePosY = transform.localPosition.y;
		//体力チェック
		if( mArmyParamData.paramHp <= 0 ) mUnitState = eUNIT_STATE.eSTATE_DEATH;
	}
	
	/// <summary>
	/// ノックバック起動処理.
	/// </summary>
	protected bool PushBack()
	{
		// Returns true only on the call that ends the knockback. The caller keeps calling it each
		// frame until then.
		var tPushEnd	= false;

		if (!mContinuePush)
		{
			// Decaying knockback loses mPushSub of speed per call. With speed 6 and mPushSub 2,
			// the unit moves 4 and then 2 times mPushVec, and the third call ends the push.
			mPushSpeed -= mPushSub;
			if (mPushSpeed <= 0.0f)
            {
            	if (!mDeathFlag)
				{
					mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
					tPushEnd = true;
				} else {
					// A unit whose push stops on a death tile is not returned to wait. Its HP is
					// zeroed, so FixedUpdate marks it dead, and the method keeps returning false.
					mArmyParamData.paramHp	= 0;
				}
            } else {
				var tTransX	= mPushSpeed * mPushVec.x;
				var tTransY	= mPushSpeed * mPushVec.y;
				transform.localPosition	+= new Vector3((float)tTransX, (float)tTransY ,0.0f);
            }
        } else {
			// Continuous knockback keeps a fixed speed. It only ends once hit checks are disabled
			// for the unit, which then returns to the wait animation.
			var tTransX	= mPushSpeed * mPushVec.x;
			var tTransY	= mPushSpeed * mPushVec.y;
			transform.localPosition	+= new Vector3((float)tTransX, (float)tTransY ,0.0f);
			if (!mUnitHitEnable)
			{
				mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
				mContinuePush	= false;
				tPushEnd	= true;
			}
        }
		return tPushEnd;
	}
	
	/// <summary>
	/// ダメージ処理.
	/// </summary>
	public void SetDamage(int damage, bool effect, bool magic = false, bool miss = false)
	{
		// A unit already at zero HP ignores further hits. Because of this, the lethal bookkeeping
		// at the end runs only for the first hit that drops HP to zero or below.
		if(mArmyParamData.paramHp <= 0) return;

		// Shields, misses and the all-barrier flag leave HP, tint and records untouched.
		// SetDamageVal shows the number for these cases separately.
		if(mAbilityShield || miss || mAdditionalTypeFlag[ (int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER ]) return;

		// The sprite turns red-orange, and FadeUpdate steps it back to mColor over
		// COLOR_DAMAGE_COUNT ticks. For example, with 10 ticks and a green channel of 1.0 in
		// mColor, green rises 0.085 per tick from 0.15.
		mColorCount	= COLOR_DAMAGE_COUNT;
		
		mChangeColor.r	= 1.0f;
		mChangeColor.g	= 0.15f;
		mChangeColor.b	= 0.0f;
		mChangeColor.a	= mAlpha;
		mSpRenderer.color	= mChangeColor;
		mSubColor	= mColor - mChangeColor;
		mSubColor /= (float)mColorCount;
		// HP is not clamped here and can go negative. Callers that read HP only compare it against
		// zero.
		mArmyParamData.paramHp -= damage;
		//# 防衛EX
		if(mRaidFlag) {
			mBattleManager.AddRaidDamage(damage);
		}
		//gv
		if (!mPlayerFlag)
		{
			// Only damage dealt to enemy units counts toward the GvG and overall damage totals.
			// The raid total above counts any unit with mRaidFlag set.
			if (mBattleManager.GetGvGModeFlag())
			{
				mBattleManager.AddGvGDamage(damage);
			}
			mBattleManager.AddDamageAll(damage);
		}

		mUnitHpBar.SetHp(mArmyParamData.paramHp);

		mRecoveryCancelFlag	= true;

        // The hit particle is skipped on the lethal hit. Player and enemy units use different
        // particles.
        if (effect && mArmyParamData.paramHp > 0) {
	        if(mPlayerFlag) {
				mBattleManager.GetEffectManager().OneShotParticle( (int)EffectManager_Script.eParticleList.eEfcUnitHit, 
																	transform.localPosition.x + mArmyParamData.paramHitEffOffsetX,
																	transform.localPosition.y + mArmyParamData.paramHitEffOffsetY
																	);
			} else {
				mBattleManager.GetEffectManager().OneShotParticle( (int)EffectManager_Script.eParticleList.eEfcEnemyHit, 
																	transform.localPosition.x + mArmyParamData.paramHitEffOffsetX,
																	transform.localPosition.y + mArmyParamData.paramHitEffOffsetY
																	);
			}
		}

		// A hit animation starts only from the wait animation, so attacks and other animations in
		// progress are not interrupted. Berserkers use the second damage animation for magic hits.
		if( (int)mUnitAnim.GetAnimState() == (int)eANIMATION_STATE.eSTATE_WAIT ) {
			var tbsm	= mArmyParamData.paramArmyType == eARMY_TYPE.eBERSERKER;
			if (tbsm)
			{
				if(magic == false) {
					mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_DAMAGE01, mPosVec);
				} else {
					mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_DAMAGE02, mPosVec);
				}
			}
			else
			{
				mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_DAMAGE01, mPosVec);
			}

		}

		// On the lethal hit, player units outside GvG are reported to the manager by ID. Enemy
		// units outside raids count toward the crushed-enemy record for their kind.
		if (mArmyParamData.paramHp <= 0)
		{
			if (mPlayerFlag)
			{
				if (!mGvGUnitFlag)
				{
					mBattleManager.SetUnitWait(mUnitID);
				}
			}
			else
			{
				if(!mRaidFlag) mBattleManager.AddRecordCrushingEnemy(mArmyParamData.paramKind);
			}
		}
	}
	
	
	//==============================
    // IArmyParam パラメータ取り出し
    //==============================
	
	/// <summary>
	/// 体力を取得する
	/// </summary>
	public int GetHp()
	{
		return mArmyParamData.paramHp;
	}
	
	/// <summary>
	/// The maximum comes from a separate field, because paramHp is lowered in place by SetDamage.
	/// </summary>
	public int GetMaxHp()
	{
		return mParamMaxHp;
	}
	
	/// <summary>
	/// 範囲を取得する
	/// </summary>
	public float GetObjHitRange()
	{
		return mArmyParamData.paramObjectHitRange;
	}
	
	public float GetBulletHitRange()
	{
		return mArmyParamData.paramBulletHitRange;
	}
	
	/// <summary>
	/// ユニットの兵種を取得する
	/// </summary>
	public eARMY_TYPE GetArmyType()
	{
		return mArmyParamData.paramArmyType;
	}
	
	/// <summary>
	/// ユニットの属性を取得する
	/// </summary>
	public eELEMENT_TYPE GetElementType()
	{
		return mArmyParamData.paramElementType;
	}
	
	/// <summary>
	/// Indexes mParamElementVal by the enum's integer value, so the array needs an entry for every
	/// element type used.
	/// </summary>
	public float GetElementVal(eELEMENT_TYPE eType)
	{
		return mParamElementVal[(int)eType];
	}
	
	/// <summary>
	/// ユニットの攻撃タイプを取得する
	/// </summary>
	public eATTACK_TYPE GetAttackType()
	{
		return mArmyParamData.paramAttackType;
	}
	
	/// <summary>
	/// ユニットの攻撃力を取得する
	/// </summary>
	public int GetAttack()
	{
		return mArmyParamData.paramAttack;
	}
	
	/// <summary>
	/// ユニットの防御力を取得する
	/// </summary>
	public int GetDefense()
	{
		return mArmyParamData.paramDefense;
	}
	
	/// <summary>
	/// ユニットの最大移動速度を取得する
	/// </summary>
	public float GetMoveSpeed()
	{
		// Returns the current speed. CheckUnitMapAttr halves it on slow tiles and restores it from
		// mParamMaxMoveSpeed on normal tiles.
		return mArmyParamData.paramMoveSpeed;
	}

	
	public int GetImageID()
	{
		return mArmyParamData.paramImageID;
	}
	
	//==============================
    // 当たり判定優先度計算
    //==============================
	
	/// <summary>
	/// 優先度再計算
	/// </summary>
	public void CalcPriority()
	{
		//更新チェック
		var tFastDist	= CollisionUtil.FastDistance(mPosPriority, transform.localPosition);
		// Depth is rewritten only after the unit moves more than 4.0, as measured by FastDistance,
		// from where it was last computed, and never while hit checks are off.
		if( mUnitHitEnable && tFastDist > 4.0f ){
			mPosPriority.x = transform.localPosition.x;
			mPosPriority.y = transform.localPosition.y;
			// Depth rises with height above the bottom limit, plus 300. With a bottom limit of
			// -400 and y at -100, z becomes 600, so lower units get smaller z.
			mPosPriority.z = -mMapLimitRD.y + transform.localPosition.y;	//優先度再計算前の座標を更新
			mPosPriority.z += 300.0f;
			
			//空中ユニット優先度変更
			if(mArmyParamData.paramArmyType == eARMY_TYPE.eAERIAL) mPosPriority.z += mArmyParamData.paramPriorityOffset;
			
			// Writing the whole vector also snaps x and y back to their values when this check
			// ran.
			transform.localPosition = mPosPriority;
		}
	}
	
	/// <summary>
	/// 表示物再計算
	/// </summary>
	protected void CalcAnimPlane()
	{
		// Facing and overlays are updated only while hit checks are enabled.
		if( mUnitHitEnable ){
			//表示物計算
			if(mPosVec.x >= 0.0f) {
				// mAnimRightFlag makes the flip run once per change of direction, not every frame.
				// Moving straight up or down (x equal to 0) counts as facing right.
				if(mAnimRightFlag == false) {
					transform.rotation		= Quaternion.Euler(0.0f, 0.0f, 0.0f);
					mAnimRightFlag			= true;
					// Only active status overlays are turned to match the body, so an overlay that
					// is inactive at the flip keeps its old angle.
					if(mUnitBarrier != null && mUnitBarrier.activeSelf)	mUnitBarrier.transform.localEulerAngles	= new Vector3(0.0f, 0.0f, 0.0f);
					if(mUnitSlow != null && mUnitSlow.activeSelf)	mUnitSlow.transform.localEulerAngles	= new Vector3(0.0f, 0.0f, 0.0f);
					if(mUnitDark != null && mUnitDark.activeSelf)	mUnitDark.transform.localEulerAngles	= new Vector3(0.0f, 0.0f, 0.0f);
					if(mUnitAtkUp != null && mUnitAtkUp.activeSelf)	mUnitAtkUp.transform.localEulerAngles	= new Vector3(0.0f, 0.0f, 0.0f);
					if(mUnitAtkDown != null && mUnitAtkDown.activeSelf)	mUnitAtkDown.transform.localEulerAngles	= new Vector3(0.0f, 0.0f, 0.0f);
					if(mUnitDefUp != null && mUnitDefUp.activeSelf)	mUnitDefUp.transform.localEulerAngles	= new Vector3(0.0f, 0.0f, 0.0f);
					if(mUnitDefDown != null && mUnitDefDown.activeSelf)	mUnitDefDown.transform.localEulerAngles	= new Vector3(0.0f, 0.0f, 0.0f);	
				}
			} else {
				if(mAnimRightFlag) {
					transform.rotation		= Quaternion.Euler(0.0f, REVERSAL_ANGLE, 0.0f);
					mAnimRightFlag			= false;
					if(mUnitBarrier != null && mUnitBarrier.activeSelf)	mUnitBarrier.transform.localEulerAngles	= new Vector3(0.0f, REVERSAL_ANGLE, 0.0f);
					if(mUnitSlow != null && mUnitSlow.activeSelf)	mUnitSlow.transform.localEulerAngles	= new Vector3(0.0f, REVERSAL_ANGLE, 0.0f);
					if(mUnitDark != null && mUnitDark.activeSelf)	mUnitDark.transform.localEulerAngles	= new Vector3(0.0f, REVERSAL_ANGLE, 0.0f);
					if(mUnitAtkUp != null && mUnitAtkUp.activeSelf)	mUnitAtkUp.transform.localEulerAngles	= new Vector3(0.0f, REVERSAL_ANGLE, 0.0f);
					if(mUnitAtkDown != null && mUnitAtkDown.activeSelf)	mUnitAtkDown.transform.localEulerAngles	= new Vector3(0.0f, REVERSAL_ANGLE, 0.0f);
					if(mUnitDefUp != null && mUnitDefUp.activeSelf)	mUnitDefUp.transform.localEulerAngles	= new Vector3(0.0f, REVERSAL_ANGLE, 0.0f);
					if(mUnitDefDown != null && mUnitDefDown.activeSelf)	mUnitDefDown.transform.localEulerAngles	= new Vector3(0.0f, REVERSAL_ANGLE, 0.0f);	
				}
			}
			//アニメーションマネージャー動作
			mUnitAnim.SetPosVecUpdate(mPosVec, false);
			// The icon position is recalculated after the animation takes the new direction.
			AddIconCalcPos();
		}
	}
	


	//==============================
    // 配置時アニメパラメータ強制変換
    //==============================
	/// <summary>
	/// 導入時出现位置无视P优先度重新计算
	/// </summary>
	public void ForceCalcInitPos()
	{
		//进攻方向设置.
		if(mPlayerFlag)	{
			// Player units face right (+x) and enemies face left when placed.
			mPosVec.x = 1.0f;
			mPosVec.y = 0.0f;
		} else{
			mPosVec.x = -1.0f;
			mPosVec.y = 0.0f;
		}
		//优先度强制计算
		mPosPriority.x = transform.localPosition.x;
		mPosPriority.y = transform.localPosition.y;
		// The same depth formula as CalcPriority, but applied without the movement threshold and
		// without the aerial offset.
		mPosPriority.z = -mMapLimitRD.y + transform.localPosition.y;	//计算前保存这个P值
		mPosPriority.z += 300.0f;

		transform.localPosition = mPosPriority;

		//画像镜向
		if(mPosVec.x >= 0.0f) {
			if(mAnimRightFlag == false) {
				transform.rotation		= Quaternion.Euler(0.0f, 0.0f, 0.0f);
				mAnimRightFlag			= true;
			}
		} else {
			if(mAnimRightFlag) {
				transform.rotation		= Quaternion.Euler(0.0f, REVERSAL_ANGLE, 0.0f);
				mAnimRightFlag			= false;
			}
		}
		//アニメーションマネージャー動作
		mUnitAnim.SetPosVecUpdate(mPosVec, false);
		
	}
	

	//==============================
    // バレット動作時オフセット判定
    //==============================
	
	/// <summary>
	/// バレット動作時の調整(攻撃アニメーションイベント)
	/// </summary>
	protected void CalcBulletOffset(int val, out float offsetX, out float offsetY)
	{
		// Both offsets default to zero, and a value of 0 means no adjustment.
		offsetX = 0;
		offsetY = 0;
		
		if(val == 0) return;
		
		// The value packs both axes. The digits below 10000 hold the Y part and those above hold
		// the X part. The quotient by each check constant selects the sign, and the remainder
		// gives the magnitude.
		var tcalcPosX	= val / ANIM_EVENT_X_CHECK;
		var tPosX		= val % 10000;
		var tcalcPosY	= tPosX / ANIM_EVENT_Y_CHECK;
		var tInperPosX	= (val % ANIM_EVENT_X_CHECK) / 10000;
		var tInperPosY	= tPosX % ANIM_EVENT_Y_CHECK;
		
		// A quotient greater than 1 makes that axis negative. A quotient of exactly 1 keeps it
		// positive.
		if(tcalcPosX > 1) tInperPosX	*= -1;	//符号変更
		if(tcalcPosY > 1) tInperPosY	*= -1;	//符号変更
		
		offsetX	= tInperPosX;
		offsetY = tInperPosY;
		
		//反転補正
		if(mPosVec.x < 0.0f)	offsetX	*= -1;	//符号変更
	}

	//==============================
    // 外部からユニットのパラメータアクセス用
    //==============================
	public Vector2 GetNowPosition()
	{
		var pos = transform.localPosition;
		return new Vector2(pos.x, transform.localPosition.y);
	}

	public Vector3 GetTransPosition()
	{
		return transform.localPosition;
	}

	public void SetNowPosition(Vector2 set)
	{
		// Z is reset to 0 before CalcPriority. That call only rewrites z when the new point is
		// more than 4.0 from the last priority position.
		transform.localPosition = new Vector3(set.x, set.y, 0.0f);
		CalcPriority();
	}

	public Vector2 GetNowVec()
	{
		return mPosVec;
	}

	public void SetNowVec(Vector2 set)
	{
		mPosVec = set;
	}

	public Vector2 GetPushVec()
	{
		return mPushVec;
	}


	public float GetPushSpeed()
	{
		return mPushSpeed;
	}

	public float GetPushSub()
	{
		return mPushSub;
	}

	public int GetMapNo()
	{
		return mTileMapNo;
	}

	
	//==============================
    // 地形取得
    //==============================
	
	/// <summary>
	/// 地形情報チェック.
	/// </summary>
	protected void CheckUnitMapAttr()
	{
        if( mUnitHitEnable ){
			var tAttr = 0;
			// The tile attribute is read at the unit's current position each check.
			mTileMapNo	= mBattleManager.CalcMapNo(transform.localPosition.x, transform.localPosition.y);
			tAttr		= mBattleManager.GetUnitMapAttribute(mTileMapNo);
			// The death flag is recomputed every check, so it only holds while the unit stands on a
			// non-movable tile.
			mDeathFlag	= (tAttr == BattleUnitMapAttr.MAP_ATTR_DEATH);
			// Speed is changed only when the attribute changes, which keeps per-frame cost low. A
			// death tile leaves the speed as it was.
			if(mUnitMapAttr != tAttr) {	//アトリビュート変更
				mUnitMapAttr = tAttr;
				switch(mUnitMapAttr) {
				case BattleUnitMapAttr.MAP_ATTR_NORMAL:	//地上
					mArmyParamData.paramMoveSpeed	= mParamMaxMoveSpeed;
					break;
				case BattleUnitMapAttr.MAP_ATTR_SLOW:	//水上
					// On slow tiles the unit moves at half its maximum speed. For example, a
					// maximum of 3 gives 1.5.
					mArmyParamData.paramMoveSpeed	= mParamMaxMoveSpeed*0.5f;
					break;
				case BattleUnitMapAttr.MAP_ATTR_DEATH:	//移動不可
					mDeathFlag						= true;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// 枠外判定.
	/// </summary>
	protected bool OutFrameHitCheck()
	{
		if(!mUnitHitEnable) return false;
		
		var bReturn				= false;
		
		//座標設定
		mCheckPos[0].x			= transform.localPosition.x;
		// Four probe points sit one object hit range above, below, left and right of the unit's
		// centre.
		mCheckPos[0].y			= transform.localPosition.y + mArmyParamData.paramObjectHitRange;
		mCheckPos[1].x			= transform.localPosition.x;
		mCheckPos[1].y			= transform.localPosition.y - mArmyParamData.paramObjectHitRange;
		mCheckPos[2].x			= transform.localPosition.x - mArmyParamData.paramObjectHitRange;
		mCheckPos[2].y			= transform.localPosition.y;
		mCheckPos[3].x			= transform.localPosition.x + mArmyParamData.paramObjectHitRange;
		mCheckPos[3].y			= transform.localPosition.y;
		
		var tTransPos			= transform.localPosition;
		
		//X座標判定
		if(mMapLimitLU.x > mCheckPos[2].x)	{	/// 左限界を超えた場合の補正
			// With a hit range of 20, a left limit of -500 and x at -490, the left probe is at
			// -510, so the unit shifts 10 to x -480.
			tTransPos.x				+= (mMapLimitLU.x - mCheckPos[2].x);
			bReturn					= true;
		} else if( mMapLimitRD.x < mCheckPos[3].x && mPlayerFlag) {	/// 右限界を超えた場合の補正
			tTransPos.x				-= (mCheckPos[3].x - mMapLimitRD.x);
			bReturn					= true;
		}
		
		
		//Y座標判定
		if(mMapLimitLU.y < mCheckPos[0].y)	{	/// 上限界を超えた場合の補正
			// LU.y is the top limit and RD.y the bottom, so the comparisons run in opposite
			// directions.
			tTransPos.y				-= (mCheckPos[0].y - mMapLimitLU.y);
			bReturn					= true;
		} else if(mMapLimitRD.y > mCheckPos[1].y)	{	/// 下限界を超えた場合の補正
			tTransPos.y				+= (mMapLimitRD.y - mCheckPos[1].y);
			bReturn					= true;
		}

		// The transform is written only when some correction was made. The return value tells the
		// caller whether the unit was clamped.
		if(bReturn) transform.localPosition	= tTransPos;
		
		return bReturn;
	}

	/// <summary>
	/// 枠外判定(マップ外判定)
	/// </summary>
	protected bool CheckLimitMapPos(float posX, float posY)
    {
		// Tests the bare point without any hit range, and returns true when it lies outside the
		// map.
		if(mMapLimitLU.x > posX) return true;
		if(mMapLimitRD.x < posX) return true;
		if(mMapLimitLU.y < posY)	return true;
		if(mMapLimitRD.y > posY) return true;
		return false;
	}

	//==============================
    // Fade系列
    //==============================
	protected void FadeUpdate()
	{
		// During a fade, alpha advances once per tick until the count hits zero. After the fade,
		// this method instead drives the damage tint or holds the faded-out alpha.
		if(!mFadeEnd)
		{
			if(mFadeCount > 0 )
			{
				// Pausing freezes the count, but the current alpha is still reapplied below.
				if (!mBattleManager.GetGamePauseFlag())
				{
					mFadeCount--;
					if(mFadeCount == 0)
					{
						// The final alpha is snapped to exactly 1.0 or 0.0, so rounding in
						// mAddAlpha cannot leave it slightly off.
						if(mFadeInAlpha)
						{
							mChangeAlpha	= 1.0f;
						}
						else if(mFadeOutAlpha)
						{
							mChangeAlpha	= 0.0f;
						}
						mFadeEnd		= true;
					}
					else
					{
						mChangeAlpha	+= mAddAlpha;
					}
				}

				mFadeColor.a 		= mChangeAlpha;
				mSpRenderer.color 	= mFadeColor;
			}
		}
		else 
		{
			// The damage tint from SetDamage decays only once a fade-in has finished. During a
			// fade, or after a fade-out, the tint is not stepped.
			if(mFadeInAlpha)
            {
            	//色変化中
	            if(mColorCount > 0) {
					if (!mBattleManager.GetGamePauseFlag())
					{
						mColorCount--;

						if (mColorCount == 0)
						{
							mSpRenderer.color	= mColor;
						}
						else
						{
							mChangeColor	+= mSubColor;
							mSpRenderer.color	= mChangeColor;
						}
					}
	            }
            } else if(mFadeOutAlpha)
            {
                // After a fade-out, the faded colour is reapplied whenever other code changed the
                // renderer alpha by more than COLOR_A_MIN.
                if (Math.Abs(mSpRenderer.color.a - mFadeColor.a) > COLOR_A_MIN)
                {
					mSpRenderer.color 	= mFadeColor;
                }
			}
		}
	}
	
	/// <summary>
	/// フェードアウトセット
	/// </summary>
	public void SetFadeOut()
	{
		// The fade lasts RANDOM_DAMAGE_RATE ticks, stepping alpha down by mAlpha divided by that
		// count. Both directions clear mFadeEnd, so IsFade reports true until FadeUpdate finishes.
		mFadeCount		= RANDOM_DAMAGE_RATE;
		mChangeAlpha	= 1.0f;
		mAddAlpha		= -(mAlpha / mFadeCount);
		mFadeOutAlpha	= true;
		mFadeInAlpha	= false;
		mFadeEnd		= false;
	}
	
	/// <summary>
	/// フェードインセット
	/// </summary>
	public void SetFadeIn()
	{
		mFadeCount		= RANDOM_DAMAGE_RATE;
		mChangeAlpha	= 0.0f;
		// The same tick count as SetFadeOut, with alpha rising from 0 in steps of mAlpha divided
		// by the count.
		mAddAlpha		= mAlpha / mFadeCount;
		mFadeOutAlpha	= false;
		mFadeInAlpha	= true;
		mFadeEnd		= false;
	}

	/// <summary>
	/// フェード中
	/// </summary>
	public bool IsFade()
	{
		// True from SetFadeIn or SetFadeOut until FadeUpdate counts down to zero.
		var bReturn	= false;
		if(!mFadeEnd)	bReturn	= true;
		return bReturn;
	}
	
	public void SetBaseFade()
	{
		// A fade-in is started only if one is not already set, so repeated calls do not restart
		// it.
		if(!mFadeInAlpha)
			SetFadeIn();
    }

	//==============================
    // スキルを使われて待機するフラグ
    //==============================
	public void SetSkillWait(bool bKeep = false)
	{
		// The state check makes repeated calls during one skill do nothing. Dead units are never
		// put into skill wait.
		if(mArmyParamData.paramHp > 0 && mUnitState != eUNIT_STATE.eSTATE_SKILL_WAIT && mUnitState != eUNIT_STATE.eSTATE_SKILL_DAMAGE)
		{
			mUnitState		= eUNIT_STATE.eSTATE_SKILL_WAIT;
			mUnitIcon.SetActive(false);
			mBridgeNo = -1;
			mPeakNo = -1;
			mPeakMoveVal = -1;
			mPeakMoveFlag = false;
			mTargetPeak = false;
			mNextPeak = false;
			mEndPeak = false;
			mLockTarget = false;
			mLockTouchTarget = false;
			mAttackStart = Time.time;
			mBitAttackStart = Time.time;
			// Route, lock and target fields are cleared and attack timers restarted, so the unit
			// picks a fresh target when the skill ends.
			BitTargetReset();
			
			//スキル動作中じゃなければスキル待機へ移行
			if(!mSkillUseFlag) {
				// Units using the skill face mSkillVec. Others keep their current direction.
				mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
			} else {
				mPosVec	= mSkillVec;
				mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
			}

			mSpRenderer.color = mColor;
			mUnitHpBar.SetActive(false);
			if(mUnitBarrier != null)	mUnitBarrier.SetActive(false);
			if(mUnitSlow != null)		mUnitSlow.SetActive(false);
			if(mUnitDark != null)		mUnitDark.SetActive(false);
			if(mUnitAtkUp != null)		mUnitAtkUp.SetActive(false);
			if(mUnitAtkDown != null)	mUnitAtkDown.SetActive(false);
			if(mUnitDefUp != null)		mUnitDefUp.SetActive(false);
			if(mUnitDefDown != null)	mUnitDefDown.SetActive(false);
			if(mPlayerFlag) {
				mUnitElement.SetActive(false);
				mUnitElement.SetSkillActive(false);
				mUnitName.SetActive(false);
				mUnitEffect.SetActive(false);
				mUnitHeal.SetActive(false);
			} else {
				if (mGvGEnemyUnit)
				{
					mUnitName.SetActive(false);
				}
			}

			// Units with hit checks disabled fade out unless bKeep is set.
			if(!this.mUnitHitEnable && !bKeep)	{
				SetFadeOut();
			}
		}
	}
	
	/// <summary>
	/// スキル待機チェック.
	/// </summary>
	protected void CheckSkillWait()
	{
		//スキル動作中
		if(mBattleManager.GetGameSkillFlag())
		{
			//全体攻撃スキルじゃなければ待機動作へ移行
			if(!mSkillUseFlag && mUnitAnim.IsAnimEnd() && (int)mUnitAnim.GetAnimState() != (int)eANIMATION_STATE.eSTATE_WAIT )
			{
				// While a skill runs, units not using it return to the wait animation once their
				// current animation ends.
				mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
			}
		}
		else
		{
			//スキルダメージ待機中の場合スキルダメージへ変更
			if(mSkillWaitDamageEnable) {
				// When the skill ends, pending skill damage sends the unit to the damage-wait
				// state. CheckSkillWaitDamage applies it there.
				mUnitState = eUNIT_STATE.eSTATE_SKILL_DAMAGE_WAIT;
				mSkillUseFlag = false;
			} else {
				mUnitState = eUNIT_STATE.eSTATE_WAIT;
				if(mSkillUseFlag) {
					mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
				}
				mSkillUseFlag = false;
			}
			
			// Overlays hidden by SetSkillWait are restored according to the unit kind. The skill
			// effect and skill icon reappear only when IsBattleSkillLimit is true for the unit.
			if(mPlayerFlag) {
				if(!mFriendUnitFlag && !mGvGUnitFlag) {
					mUnitElement.SetActive(true);
					if(mBattleManager.IsBattleSkillLimit(mUnitID)) {
						mUnitEffect.SetActive(true);
						mUnitElement.SetSkillActive(true);
					}
				} else {
					if(mFriendUnitFlag) {
						mUnitElement.SetActive(true);
						if(mBattleManager.IsBattleSkillLimit(mUnitID)) {
							mUnitEffect.SetActive(true);
							mUnitElement.SetSkillActive(true);
						}
					}
					mUnitName.SetActive(true);
				}
			} else {
				mUnitHpBar.SetActive(true);
				if (mGvGEnemyUnit)
				{
					mUnitName.SetActive(true);
				}
			}
			// A fade-in is started, and its end (mFadeEnd) is what CheckSkillWaitDamage waits for.
			SetBaseFade();
		}
	}
	
	/// <summary>
	/// スキルダメージ待機チェック.
	/// </summary>
	protected void CheckSkillWaitDamage()
	{
		//スキルカットインが閉じたのを確認した上でスキルダメージを入れる
		if(mFadeEnd)
		{
			// Pending damage is applied once, after the fade-in ends, and the flag is cleared
			// first so this cannot repeat.
			if(mSkillWaitDamageEnable) {
				mSkillWaitDamageEnable = false;
				SetDamage(mSkillWaitDamage, true);
				mSkillWaitDamage		= 0;
				//数字遅れ表示
				if(mLateDrawSkipFlag) {
					// The delayed number shows the total collected by SetSkillAddDamageVal, with
					// the element stored from the last call.
					SetDamageVal(mLateDrawDamageVal, false, mSkillWaitElement, true);
					//動作ない場合もあるけれど判断は飛ばす
					if(mArmyParamData.paramHp > 0) {
						if(mPlayerFlag) {
							mBattleManager.GetEffectManager().OneShotParticle( (int)EffectManager_Script.eParticleList.eEfcUnitHit, 
																				transform.localPosition.x + mArmyParamData.paramHitEffOffsetX,
																				transform.localPosition.y + mArmyParamData.paramHitEffOffsetY
																				);
						} else {
							mBattleManager.GetEffectManager().OneShotParticle( (int)EffectManager_Script.eParticleList.eEfcEnemyHit, 
																				transform.localPosition.x + mArmyParamData.paramHitEffOffsetX,
																				transform.localPosition.y + mArmyParamData.paramHitEffOffsetY
																				);
						}
					}
				}
				// -1 marks no pending recovery number, and CheckForceSkillWaitDamage tests for it.
				mLateDrawSkipFlag = false;
				mLateDrawDamageVal = 0;
				mLateDrawRecoveryVal = -1;
				// A unit that survives returns to the wait animation. An enemy killed by the skill
				// is flagged and counted as a skill kill.
				if(mArmyParamData.paramHp > 0) {	//スキルで倒される性があるためチェック
					mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
				} else {
					//スキル撃破
					if(!mPlayerFlag) {	//相手のみ
						mAtkUnitSkill	= true;
						mBattleManager.AddSkillCrushingEnemy();
					}
				}
				mUnitState		= eUNIT_STATE.eSTATE_WAIT;
			}
		}
	}

	/// <summary>
	/// スキルダメージ待機チェック(強制.スキル抜けた場合用)
	/// </summary>
	protected void CheckForceSkillWaitDamage()
	{
		//スキルカットインが閉じたのを確認した上でスキルダメージを入れる
		if(mSkillWaitDamageEnable )
		{
			// Handles units that left the skill without reaching the damage-wait state. It applies
			// the same pending damage but leaves state and animation alone.
			if( mFadeEnd && mUnitState != eUNIT_STATE.eSTATE_SKILL_DAMAGE_WAIT ) {
				mSkillWaitDamageEnable = false;
				SetDamage(mSkillWaitDamage, true);
				mSkillWaitDamage		= 0;
				//数字遅れ表示
				if(mLateDrawSkipFlag) {
					SetDamageVal(mLateDrawDamageVal, false, mSkillWaitElement, true);
					//動作ない場合もあるけれど判断は飛ばす
					if(mArmyParamData.paramHp > 0) {
						if(mPlayerFlag) {
							mBattleManager.GetEffectManager().OneShotParticle( (int)EffectManager_Script.eParticleList.eEfcUnitHit, 
																				transform.localPosition.x + mArmyParamData.paramHitEffOffsetX,
																				transform.localPosition.y + mArmyParamData.paramHitEffOffsetY
																				);
						} else {
							mBattleManager.GetEffectManager().OneShotParticle( (int)EffectManager_Script.eParticleList.eEfcEnemyHit, 
																				transform.localPosition.x + mArmyParamData.paramHitEffOffsetX,
																				transform.localPosition.y + mArmyParamData.paramHitEffOffsetY
																				);
						}
					}
				}
				mLateDrawSkipFlag = false;
				mLateDrawDamageVal = 0;
				mLateDrawRecoveryVal = -1;
				//体力取得
				if(mArmyParamData.paramHp <= 0) {
					//スキル撃破
					if(!mPlayerFlag) {	//相手のみ
						mAtkUnitSkill	= true;
						mBattleManager.AddSkillCrushingEnemy();
					}
				}
			}
		} else {
			//スキルダメージ表示
			if(mLateDrawSkipFlag && mFadeEnd && mLateDrawRecoveryVal > -1) {
				// With no damage pending, a stored recovery number is shown once after the fade
				// ends, using display type 2.
				mUnitDamage.SetDamage(mLateDrawRecoveryVal, false, 2);
				mLateDrawSkipFlag = false;
				mLateDrawDamageVal = 0;
				mLateDrawRecoveryVal = -1;
			}
		}
	}
	
	//==============================
    // スキルを使われてダメージフラグ
    //==============================
	public void SetSkillDamage( bool magic = false)
	{
		//ダメージアニメーション再生
		if(mArmyParamData.paramArmyType == eARMY_TYPE.eBERSERKER) {
			if(magic == false) {
				mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_DAMAGE01, mPosVec);
			} else {
				mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_DAMAGE02, mPosVec);
			}
		} else {
			mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_DAMAGE01, mPosVec);
		}

		// CheckSkillDamage then animates shake or push for this state until the skill ends.
		mUnitState		= eUNIT_STATE.eSTATE_SKILL_DAMAGE;
	}
	/// <summary>
	/// スキルを使われてダメージチェック.
	/// </summary>
	protected void CheckSkillDamage()
	{
		//スキル以外でまだスキルダメージ待機中の場合に待機中へ移行
		if(!mBattleManager.GetGameSkillFlag())
		{
			//スキルダメージ待機中の場合スキルダメージへ変更
			if(mSkillWaitDamageEnable) mUnitState = eUNIT_STATE.eSTATE_SKILL_DAMAGE_WAIT;
			else {
				mUnitState		= eUNIT_STATE.eSTATE_WAIT;
				mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
			}
			// When the skill ends, a fade-in starts and both shake and push stop. Enemy HP bars
			// are shown again.
			SetBaseFade();
			mSkillDamageShake	= false;
			mSkillDamagePush	= false;
			if(!mPlayerFlag) {
				mUnitHpBar.SetActive(true);
			}
		}
		else
		{
			//スキル中
			if(mSkillDamageShake)
			{
				// The shake moves 5 units toward the other side of mDamageBasePosX each tick until
				// mSkillDamageShakeTime passes, then snaps back to the base x.
				var pos = transform.localPosition;
				if(pos.x > mDamageBasePosX)
				{
					pos.x -= 5.0f;
				}
				else
				{
					pos.x += 5.0f;
				}

				if(mSkillDamageShakeTime < Time.time)
				{
					pos.x = mDamageBasePosX;
					mSkillDamageShake	= false;
				}
				transform.localPosition	= pos;
			}
			else if(mSkillDamagePush)
			{
				//ノックバック処理
				mSkillDamagePushSpeed	-= 0.5f;
				// Push speed drops 0.5 per tick. From 2.0 the unit moves 1.5, 1.0 and 0.5 times
				// mSkillDamageVec, then stops.
				if(mSkillDamagePushSpeed <= 0.0f)
				{
					mSkillDamagePush	= false;
				}
				else
				{
					var tVecX	= mSkillDamageVec.x * mSkillDamagePushSpeed;
					var tVecY	= mSkillDamageVec.y * mSkillDamagePushSpeed;
					var pos		= transform.localPosition;
					pos.x += tVecX;
					pos.y += tVecY;
					transform.localPosition	= pos;
				}
			}
		}
	}
	
	//==============================
    // 数字表示用
    //==============================
	public void SetDamageVal(int set, bool critical = false, int nVal = 0, bool bUpdate = false, bool miss = false)
	{
		if(mUnitState != eUNIT_STATE.eSTATE_DEATH) {
			// Blocked or missed hits show display type 5 with value 0 and no critical. Type 2 is
			// left as passed in.
			if(mAbilityShield || miss || mAdditionalTypeFlag[ (int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER ]) {
				if(nVal != 2) {
					nVal		= 5;
					critical	= false;
					set			= 0;
				}
			}
			// bUpdate moves the number to the unit's current position plus the icon offset before
			// it is shown.
			if(bUpdate) mUnitDamage.SetPosition(transform.localPosition.x, transform.localPosition.y + mArmyParamData.paramIconOffset);
			mUnitDamage.SetDamage(set, critical, nVal);
			//自分が与えたダメージだけ　スキルによってはフラグ立たなくてもダメージ食らっている可能性有り
			if(!mPlayerFlag && nVal != 2) {
				// Only numbers on enemy units, and not of type 2, feed the max-damage record.
				mBattleManager.SetRecordMaxDamage(set);
			}
		}
	}
	
	/// <summary>
	/// スキルダメージ待機中の数字表示用
	/// </summary>
	public void SetSkillWaitDamageVal(int set, bool critical = false, int nVal = 0)
	{
		// Overwrites any pending damage. It does not set mLateDrawDamageVal, so a delayed number
		// shows only after SetSkillAddDamageVal.
		mSkillWaitDamageEnable		= true;
		mSkillWaitDamage			= set;
		mSkillWaitCritical			= critical;
		mSkillWaitElement			= nVal;
	}
	/// <summary>
	/// スキルダメージを追加する
	/// </summary>
	public void SetSkillAddDamageVal(int set, bool critical = false, int nVal = 0)
	{
		mSkillWaitDamageEnable		= true;
		mSkillWaitDamage			+= set;
		mSkillWaitCritical			= critical;
		mSkillWaitElement			= nVal;
		// Hits add up. Two calls with 300 and 200 leave 500 pending, and the delayed number also
		// shows 500.
		mLateDrawDamageVal			= mSkillWaitDamage;
	}

	//==============================
    // マヒ待機
    //==============================
	protected void CheckParalysisWait()
	{
		// While paralysed, the first damage animation is restarted only when another animation
		// replaced it. When the flag clears, the unit returns to wait.
		if(mAdditionalTypeFlag[ (int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_PARALYSIS ]) {
			if(mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_DAMAGE01) mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_DAMAGE01, mPosVec);
		} else {
			mUnitState		= eUNIT_STATE.eSTATE_WAIT;
		}
	}
	
	//==============================
    // 継続待機になるフラグ
    //==============================
public void ContinueSelectWait()
	{
		//体力取得
		if(mArmyParamData.paramHp > 0)
		{
			// Same route and target reset as SetSkillWait, but overlays stay visible and there is
			// no fade. Dead units are skipped.
			mUnitState		= eUNIT_STATE.eSTATE_CONTINUE;
			mUnitIcon.SetActive(false);
			mLockTarget = false;
			mLockTouchTarget = false;
			mBridgeNo = -1;
			mPeakNo = -1;
			mPeakMoveVal = -1;
			mPeakMoveFlag = false;
			mTargetPeak = false;
			mNextPeak = false;
			mEndPeak = false;
			mAttackStart = Time.time;
			mBitAttackStart = Time.time;
			BitTargetReset();
		}
	}
	
	//==============================
    // 継続待機動作
    //==============================
	public void ContinueWaitUpdate()
	{
		//待機アニメーションじゃなければ待機アニメーションを再生する
		if(mUnitAnim.IsAnimEnd() && (int)mUnitAnim.GetAnimState() != (int)eANIMATION_STATE.eSTATE_WAIT )
		{
			// Lets the current animation finish before switching to wait, so motions are not cut
			// short.
			mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
		}
	}

	//==============================
    // ターゲット設定用
    //==============================
	protected void PeakMoveSetting()
	{
		// Target, obstacle and route IDs are reset to -1, meaning none, before PeakMove picks a
		// new route.
		mLockTarget			= false;
		mLockTouchTarget	= false;
		mTargetPeak			= false;
		mBridgeNo 			= -1;
		mPeakNo				= -1;
		mPeakMoveVal		= -1;
		mTargetUnitID 		= -1;
		mTargetGeneralID 	= -1;
		mTargetBossID 		= -1;
		
		mImpedimentUnitID	= -1;
		mImpedimentGeneralID	= -1;
		mImpedimentBossID	= -1;
		PeakMove();
	}
}
