/*
 * Moves a battle unit toward its target, keeps it out of obstacles and generals, and decides each
 * frame whether it keeps fighting. MoveHitCheck pushes the unit out of obstacle outlines and sets
 * mCheckHit, which GeneralHitCheck reads to skip general collisions on that frame. A blocked unit
 * may switch to peak routing: PeakMoveTargetSetting sets mTargetPeak and MoveToTarget then hands
 * movement to PointMoveTarget until the route ends. BattleTarget runs while engaged and either
 * keeps the battle going or drops the target. SetPush clears every target and route field and puts
 * the unit into the push-back state.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public partial class UnitBase : MonoBehaviour, IArmyParam
{
	/// <summary>
	/// 通常の当たり判定
	/// </summary>
	protected void GeneralHitCheck()
	{
		// Both early returns leave the unit where it is, with no collision against generals.
		if( mUnitHitEnable == false )
		{
			return;
		}

		if( mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_NIGHTMARE] == true )
		{
			return ;
		}

		// mCheckHit is set by MoveHitCheck when an obstacle edge moved the unit this frame, so
		// that correction is never overridden here.
		if( mCheckHit == false )
		{
			if( mUnitState != eUNIT_STATE.eSTATE_BATTLE &&
				mUnitState != eUNIT_STATE.eSTATE_PUSH_BACK )
			{
				// Every hit-enabled general is tested in turn, so with two overlapping generals
				// the last one tested decides the final position.
				Vector2 vPos = GetNowPosition();
				for( int i=0; i<mBattleManager.GetGeneralHitEnableCount(); i++ )
				{
					int nID = mBattleManager.GetGeneralHitEnableID( i );
					Vector2 va = mBattleManager.GetGeneralUnit( nID ).GetNowPosition();
					float fRange = mBattleManager.GetGeneralUnit( nID ).GetObjHitRange();
					float fVal = 0.0f;
					Vector2 vPushVec = new Vector2( 0.0f, 0.0f );
					if( CollisionUtil.FastCircleCircleIntersect( vPos, mArmyParamData.paramObjectHitRange, va, fRange, out fVal ) == true )
					{
						// The unit is placed on the line from the general's centre through the
						// unit, at exactly the sum of both radii. Example: general at (0,0) with
						// radius 1, unit at (1,0) with radius 0.5 gives direction (1,0) scaled to
						// 1.5, so the unit ends at (1.5,0).
						vPushVec.x = vPos.x - va.x;
						vPushVec.y = vPos.y - va.y;
						vPushVec.Normalize();
						vPushVec *= mArmyParamData.paramObjectHitRange + fRange;
						Vector3 vSetPos = new Vector3( vPushVec.x + va.x, vPushVec.y + va.y, 0.0f );
						// The new position has z = 0, so any depth the unit had is replaced.
						transform.localPosition = vSetPos;
						//プレイヤー以外の場合のみ
						if( mPlayerFlag == false )
						{
							// A non-player unit that touches a general locks onto it and starts
							// fighting it; BLOCK_LINE_DIST widens the range BattleTarget uses
							// against that general.
							mTargetUnitID = -1;
							mTargetGeneralID = mBattleManager.GetGeneralUnit( nID ).GetID();
							mTargetBossID = -1;
							mTargetType = eCHOICE_TYPE.eGENERAL;
							mUnitState = eUNIT_STATE.eSTATE_BATTLE;
							mBlockObjRange = BLOCK_LINE_DIST;
							mLockTarget = true;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// プッシュ設定
	/// </summary>
	/// <param name="vPos">Position </param>
	public void		SetPush( Vector2 vPos, float fPow, bool bPush=false )
	{
		// The push direction points away from vPos, and mPosVec is its opposite, so the damage
		// animation faces the source of the push.
		mContinuePush = bPush;
		mPushVec.x = transform.localPosition.x - vPos.x;
		mPushVec.y = transform.localPosition.y - vPos.y;
		mPushVec.Normalize();
		mPosVec = -mPushVec;
		mPushSpeed = fPow;
		// mPushSub is derived from the push strength: a push of 10 with KNOCK_BACK_UNIT_VAL of 5
		// stores 2.
		mPushSub = mPushSpeed / KNOCK_BACK_UNIT_VAL;
		mLockTarget = false;
		mLockTouchTarget = false;
		mPeakMoveFlag = false;
		mTargetPeak = false;
		// Every target, order and obstacle ID is reset to -1, so after a push the unit has to
		// choose a new target.
		mTargetUnitID = -1;
		mTargetGeneralID = -1;
		mTargetBossID = -1;
		mTargetOrderUnitID = -1;
		mTargetOrderGeneralID = -1;
		mTargetOrderBossID = -1;
		mImpedimentUnitID = -1;
		mImpedimentGeneralID = -1;
		mImpedimentBossID = -1;
		// A dead unit keeps its death state and animation, but its targets are still cleared.
		if( mUnitState != eUNIT_STATE.eSTATE_DEATH )
		{
			mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_DAMAGE01, mPosVec );
			mUnitState = eUNIT_STATE.eSTATE_PUSH_BACK;
		}
	}

	/// <summary>
	/// ノックバック状態か取得
	/// </summary>
	public bool IsPushBackState()
	{
		bool bFlag = false;
		if( mUnitState == eUNIT_STATE.eSTATE_PUSH_BACK )
		{
			bFlag = true;
		}
		return bFlag;
	}

	/// <summary>
	/// 峰経由の経路検索ターゲット設定
	/// </summary>
	protected void PeakMoveTargetSetting()
	{
		// The bridge, peak and step indices are set to -1 so that the route is searched again from
		// the start.
		mTargetPeak = true;
		mBridgeNo = -1;
		mPeakNo = -1;
		mPeakMoveVal = -1;
		mImpedimentUnitID = -1;
		mImpedimentGeneralID = -1;
		mImpedimentBossID = -1;
		// PeakMove is called only when ForceBattleCheck(false) returns false.
		if( ForceBattleCheck(false) == false )
		{
			PeakMove();
		}
	}
	
	/// <summary>
	/// 峰経由の経路検索ターゲット移動
	/// </summary>
	protected void PointMoveTarget()
	{
		Vector2 vTargetPos = new Vector2();
		float fRangeVal = 0.0f;
		// Before the last peak the unit heads for the stored waypoint. On the last leg it heads
		// for the live target and copies that target's position into mPosPointX/Y each frame.
		if( mEndPeak == false )
		{
			vTargetPos.x = mPosPointX;
			vTargetPos.y = mPosPointY;
		}
		else
		{
			//ユニットID
			bool bSet = false;
			// Unit, general and boss IDs are tried in that order, and the first living target
			// among them is used.
			if( mTargetUnitID >= 0 )
			{
				//プレイヤー・エネミー
				if( mPlayerFlag == true )
				{
					if( mBattleManager.GetEnemyUnit(mTargetUnitID).GetHp() > 0 )
					{
						vTargetPos = mBattleManager.GetEnemyUnit(mTargetUnitID).GetNowPosition();
						mPosPointX = vTargetPos.x;
						mPosPointY = vTargetPos.y;
						fRangeVal = mBattleManager.GetEnemyUnit(mTargetUnitID).GetObjHitRange();
						bSet = true;
					}
				}
				else
				{
					if( mBattleManager.GetPlayerUnit(mTargetUnitID).GetHp() > 0 )
					{
						vTargetPos = mBattleManager.GetPlayerUnit(mTargetUnitID).GetNowPosition();
						mPosPointX = vTargetPos.x;
						mPosPointY = vTargetPos.y;
						fRangeVal = mBattleManager.GetPlayerUnit(mTargetUnitID).GetObjHitRange();
						bSet = true;
					}
				}
			}
			if( bSet == false && mTargetGeneralID >= 0 )
			{
				if( mBattleManager.GetGeneralUnit(mTargetGeneralID).GetHp() > 0 )
				{
					vTargetPos = mBattleManager.GetGeneralUnit(mTargetGeneralID).GetNowPosition();
					mPosPointX = vTargetPos.x;
					mPosPointY = vTargetPos.y;
					fRangeVal = mBattleManager.GetGeneralUnit(mTargetGeneralID).GetObjHitRange();
					bSet = true;
				}
			}
			if( bSet == false && mTargetBossID >= 0 )
			{
				if( mBattleManager.GetBossUnit(mTargetBossID).GetHp() > 0 )
				{
					vTargetPos = mBattleManager.GetBossUnit(mTargetBossID).GetNowPosition();
					mPosPointX = vTargetPos.x;
					mPosPointY = vTargetPos.y;
					fRangeVal = mBattleManager.GetBossUnit(mTargetBossID).GetObjHitRange();
					bSet = true;
				}
			}
			//ここまでに変わらなかったら、ターゲットが死んだか、NOTARGETだった
			if( bSet == false )
			{
				mTargetPeak = false;
				return;
			}
		}

		float fUnitZVal = transform.localPosition.z;
		// The direction is taken before the step, and the step length is move speed times the aura
		// multiplier.
		mPosVec.x = mPosPointX - transform.localPosition.x;
		mPosVec.y = mPosPointY - transform.localPosition.y;
		mPosVec.Normalize();
		float fVal = 0.0f;
		//移動速度(オーラ付く場合)
		float fSpeed = mArmyParamData.paramMoveSpeed * mExAuraSpeed;
		Vector3 vMovePos = new Vector3( mPosVec.x*fSpeed, mPosVec.y*fSpeed, 0.0f );
		transform.localPosition += vMovePos;
		Vector2 va = new Vector2( transform.localPosition.x, transform.localPosition.y );
		// On a waypoint leg the arrival radius is one step's length and the waypoint itself has
		// radius 0. On the last leg the radius is the attack range, tested against the target's
		// hit radius.
		float fValRange = mArmyParamData.paramMoveSpeed * mExAuraSpeed;
		if( mEndPeak == true )
		{
			fValRange = mArmyParamData.paramAttackRange;
		}
		if( CollisionUtil.FastCircleCircleIntersect( va, fValRange, vTargetPos, fRangeVal, out fVal ) == true )
		{
			if( mNextPeak == true )
			{
				// The unit snaps to the waypoint while keeping its z value, then PeakMove picks
				// the next point.
				transform.localPosition = new Vector3( mPosPointX, mPosPointY, fUnitZVal );
				PeakMove();
			}
			else if( mEndPeak == true )
			{
				// Clearing mTargetPeak returns MoveToTarget to direct approach.
				mTargetPeak = false;
			}
		}
	}

	/// <summary>
	/// 移動中の障害オブジェクト判定
	/// </summary>
	protected void	MoveHitCheck()
	{
		//周囲のオブジェクトチェック
		if( mUnitState != eUNIT_STATE.eSTATE_PUSH_BACK )
		{
			bool bHitFlag = false;
			Vector2 vBeforePos = new Vector2( mBeforePosX, mBeforePosY );
			Vector2 vPos = new Vector2( transform.localPosition.x, transform.localPosition.y );

			//ほとんど動いていなかったら、リターン
			float fDistance = Vector2.Distance( vBeforePos, vPos );
			// A move shorter than 0.1 since mBeforePosX/Y returns early and leaves mCheckHit with
			// its previous value.
			if( fDistance < 0.1f )
			{
				return;
			}

			mCheckHit = false;
			// Each alHit entry is an ArrayList of radius, x and y that bounds one obstacle. The
			// alOutLine entry at the same index holds that obstacle's outline points as
			// comma-separated strings.
			ArrayList alOutLine = mBattleManager.GetListPoint();
			ArrayList alHit = mBattleManager.GetListCircle();

			Vector2 vMoveVec = new Vector2( vPos.x - vBeforePos.x, vPos.y - vBeforePos.y );
			vMoveVec.Normalize();

			float fRange = mArmyParamData.paramObjectHitRange;
			int[] nCheckID = new int[alHit.Count];
			int nCheckNum = 0;
			// This first pass only collects the obstacles whose bounding circle overlaps the
			// unit's hit circle.
			for( int i=0; i<alHit.Count; i++ )
			{
				ArrayList alHitData = (ArrayList)alHit[i];
				Vector2 vCenter = new Vector2( (float)alHitData[1], (float)alHitData[2] );
				float fVal = 0.0f;
				//コリジョンに当たったか
				bool bHit = CollisionUtil.FastCircleCircleIntersect( vPos, fRange, vCenter, (float)alHitData[0], out fVal );
				if( bHit == true )
				{
					nCheckID[nCheckNum] = i;
					nCheckNum++;
				}
			}
			//コリジョンに当たったオブジェクトがなかったら
			if( nCheckNum == 0 )
			{
				return;
			}
			Vector2[] vCircleOutVec = new Vector2[2];
			Vector2[] vPointBeforePos = new Vector2[2];
			Vector2[] vPointNowPos = new Vector2[2];
			int nHitNum = 0;
			for( int i=0; i<nCheckNum; i++ )
			{
				ArrayList alInfo = (ArrayList)alOutLine[nCheckID[i]];
				//ポイント数分ループ
				for( int j=0; j<alInfo.Count; j++ )
				{
					// The index wraps with the modulo, so the last point joins the first and the
					// outline is a closed polygon. Fields 1 and 2 give a point, and fields 3 and 4
					// give the normal of the edge that starts at it.
					string[] strLine1 = alInfo[j].ToString().Split( ',' );
					string[] strLine2 = alInfo[(j+1)%alInfo.Count].ToString().Split( ',' );
					// InvariantCulture makes '.' the decimal separator on any device locale.
					Vector2 vTmpPointBefore = new Vector2( float.Parse(strLine1[1], CultureInfo.InvariantCulture), float.Parse(strLine1[2], CultureInfo.InvariantCulture) );
					Vector2 vTmpPointNow = new Vector2( float.Parse(strLine2[1], CultureInfo.InvariantCulture), float.Parse(strLine2[2], CultureInfo.InvariantCulture) );
					bool bHit = CollisionUtil.LineCircleIntersect( vTmpPointBefore, vTmpPointNow, vPos, fRange );
					//ポイント間にあたったら
					if( bHit == true )
					{
						vPointBeforePos[nHitNum] = vTmpPointBefore;
						vPointNowPos[nHitNum] = vTmpPointNow;
						vCircleOutVec[nHitNum].x = float.Parse(strLine1[3], CultureInfo.InvariantCulture);	//法線設定
						vCircleOutVec[nHitNum].y = float.Parse(strLine1[4], CultureInfo.InvariantCulture);	//法線設定
						// Only edges whose normal faces against the direction of travel count. An
						// edge the unit is moving away from would otherwise pull it back.
						float fDot = Vector2.Dot( vCircleOutVec[nHitNum], vMoveVec );
						//内積をとって、進行方向と法線の関係が直角±90度以上だったら、チェック
						if( fDot < 0.0f )
						{
							nHitNum++;
							// At most two edges are kept, which covers sliding into a corner; both
							// the inner and outer loops stop at two.
							if( nHitNum == 2 )
							{
								break;
							}
						}
					}
				}
				if( nHitNum == 2 )
				{
					break;
				}
			}
			//当たらなったらリターン
			if( nHitNum == 0 )
			{
				return;
			}
			//当たり判定チェック
			mCheckHit = true;

			// For each edge, a segment is cast from the centre in the direction opposite the
			// normal, to the edge of the unit's circle. Where it crosses the edge, the centre is
			// placed one radius out along the normal, which leaves the circle tangent to the edge.
			int nPointHit = 0;
			for( int i=0; i<nHitNum; i++ )
			{
				Vector2 vClosestPoint = new Vector2();
				Vector2 vOutPos = new Vector2();
				// The position is read again on every pass because the previous edge may already
				// have moved the unit.
				vPos.x = transform.localPosition.x;
				vPos.y = transform.localPosition.y;
				vOutPos = vCircleOutVec[i];
				vOutPos *= -fRange;
				vOutPos.x = vOutPos.x + transform.localPosition.x;
				vOutPos.y = vOutPos.y + transform.localPosition.y;
				//小円の先端と、ポイント間の交差判定
				if( CollisionUtil.LineLineIntersect( vPos, vOutPos, vPointBeforePos[i], vPointNowPos[i], out vClosestPoint ) == true )
				{
					vClosestPoint.x = vClosestPoint.x + vCircleOutVec[i].x*fRange;
					vClosestPoint.y = vClosestPoint.y + vCircleOutVec[i].y*fRange;
					Vector3 vMoveVal = new Vector3( vClosestPoint.x, vClosestPoint.y, 0.0f );
					transform.localPosition =  vMoveVal;
					nPointHit++;
					bHitFlag = true;
				}
			}

			//小円の先端上でのあたりとかでポイントと交差しなかったら、
			if( nPointHit == 0 )
			{
				// When no cast crossed an edge (for example, touching near a vertex), the unit is
				// pushed away from the nearest edge endpoint instead.
				float fPointDist = float.MaxValue;
				Vector2 vPointVec = default(Vector2);
				Vector2 vPush = new Vector2( 0.0f, 0.0f ); 
				for( int i=0; i<nHitNum; i++ )
				{
					//お互いの球から近いポイントを探す
					float fTmpPoint1Dist = CollisionUtil.FastDistance( vPos, vPointBeforePos[i] );
					float fTmpPoint2Dist = CollisionUtil.FastDistance( vPos, vPointNowPos[i] );
					if( fPointDist > fTmpPoint1Dist )
					{
						fPointDist = fTmpPoint1Dist;
						vPointVec = vPointBeforePos[i];
					}
					if( fPointDist > fTmpPoint2Dist )
					{
						fPointDist = fTmpPoint2Dist;
						vPointVec = vPointNowPos[i];
					}
					vPush += vCircleOutVec[i];
				}

				// With one edge the push points from that vertex to the unit. With two edges it
				// follows the normalised sum of both normals.
				if( nHitNum < 2 )
				{
					vPush.x = vPos.x - vPointVec.x;
					vPush.y = vPos.y - vPointVec.y;
					vPush.Normalize();
				}
				else
				{
					vPush.Normalize();
				}
				// The push length is the overlap: radius 1 with the vertex 0.6 away moves the unit
				// 0.4.
				float fVal = fRange - Vector2.Distance( vPos, vPointVec );
				vPush *= fVal;
				Vector3 vSetVec = new Vector3( vPush.x, vPush.y, 0.0f );
				transform.localPosition += vSetVec;
				bHitFlag = true;
			}
			// A unit that is still moving and not yet routing starts peak routing around the
			// obstacle. Otherwise an active route is recalculated from the corrected position.
			if( mUnitState == eUNIT_STATE.eSTATE_MOVE && mTargetPeak == false )
			{
				PeakMoveTargetSetting();
			}
			else if( bHitFlag == true )
			{
				//経路探索中はそのまま
				if( mPeakMoveFlag == true )
				{
					PeakMoveSetting();
				}
				else if( mTargetPeak == true )
				{
					PeakMoveTargetSetting();
				}
			}
		}
	}
	
	/// <summary>
	/// 当たり判定が設定された距離まで近づいているかチェック
	/// </summary>
	protected int MoveToTarget()
	{
		//アニメーション
		if( mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_MOVE )
		{
			// Movement waits until any other animation has finished, and it returns 0 until then.
			if( mUnitAnim.IsAnimEnd() == true )
			{
				mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_MOVE, mPosVec );
			}
			else
			{
				return 0;
			}
		}
		//ターゲットは死んだのか?
		if( mTargetUnitID == -1 && mTargetGeneralID == -1 && mTargetBossID == -1 )
		{
			mLockTarget = false;
			mLockTouchTarget = false;
			mTargetPeak = false;
			return -1;
		}
		//ターゲットのHPが0だったら、ターゲットをはずす
		if( mTargetUnitID >= 0 )
		{
			//プレイヤー・エネミー
			if( mPlayerFlag == true )
			{
				if( mBattleManager.GetEnemyUnit(mTargetUnitID).GetHp() <= 0 )
				{
					mPeakMoveFlag = false;
					mTargetPeak = false;
					mNextPeak = false;
					mEndPeak = false;
					mLockTarget = false;
					mLockTouchTarget = false;
				mTargetUnitID = -1;
				mTargetGeneralID = -1;
					mTargetBossID = -1;
					return -1;
				}
			}
			else
			{
				if( mBattleManager.GetPlayerUnit(mTargetUnitID).GetHp() <= 0 )
				{
					mPeakMoveFlag = false;
					mTargetPeak = false;
					mNextPeak = false;
					mEndPeak = false;
					mLockTarget = false;
					mLockTouchTarget = false;
					mTargetPeak = false;
					mTargetUnitID = -1;
					mTargetGeneralID = -1;
					mTargetBossID = -1;
					return -1;
				}
			}
		}
		//ターゲットが武将
		else if( mTargetGeneralID >= 0 )
		{
			//エネミー
			if( mBattleManager.GetGeneralUnit(mTargetGeneralID).GetHp() <= 0 )
			{
				mPeakMoveFlag = false;
				mTargetPeak = false;
				mNextPeak = false;
				mEndPeak = false;
				mLockTarget = false;
				mLockTouchTarget = false;
				mTargetUnitID = -1;
				mTargetGeneralID = -1;
				mTargetBossID = -1;
				return -1;
			}
		}
		//ターゲットがボス
		else if( mTargetBossID >= 0 )
		{
			//エネミー
			if( mBattleManager.GetBossUnit(mTargetBossID).GetHp() <= 0 )
			{
				mPeakMoveFlag = false;
				mTargetPeak = false;
				mNextPeak = false;
				mEndPeak = false;
				mLockTarget = false;
				mLockTouchTarget = false;
				mTargetPeak = false;
				mTargetUnitID = -1;
				mTargetGeneralID = -1;
				mTargetBossID = -1;
				return -1;
			}
		}
		//峰経由の場合
		if( mTargetPeak == true )
		{
			// While routing, PointMoveTarget moves the unit and the attack-range test below is
			// skipped for this frame.
			PointMoveTarget();
			return 0;
		}

		Vector2 vMyUnitPos = new Vector2( transform.localPosition.x, transform.localPosition.y );
		Vector2 vTargetPos = new Vector2();
		float fRange = 0.0f;
		if( mTargetUnitID >= 0 )
		{
			if( mPlayerFlag == true )
			{
				vTargetPos = mBattleManager.GetEnemyUnit(mTargetUnitID).GetNowPosition();
				fRange = mBattleManager.GetEnemyUnit(mTargetUnitID).GetObjHitRange();
			}
			else
			{
				vTargetPos = mBattleManager.GetPlayerUnit(mTargetUnitID).GetNowPosition();
				fRange = mBattleManager.GetPlayerUnit(mTargetUnitID).GetObjHitRange();
			}
		}
		else if( mTargetGeneralID >= 0 )
		{
			vTargetPos = mBattleManager.GetGeneralUnit(mTargetGeneralID).GetNowPosition();
			fRange = mBattleManager.GetGeneralUnit(mTargetGeneralID).GetObjHitRange();
		}
		else if( mTargetBossID >= 0 )
		{
			vTargetPos = mBattleManager.GetBossUnit(mTargetBossID).GetNowPosition();
			fRange = mBattleManager.GetBossUnit(mTargetBossID).GetObjHitRange();
		}
		float fVal = 0.0f;
		mPosVec = vTargetPos - vMyUnitPos;
		mPosVec.Normalize();
		// mParamAttackRangeStart, not the attack range itself, decides when the approach ends.
		bool bFlag = CollisionUtil.FastCircleCircleIntersect( vMyUnitPos, mParamAttackRangeStart, vTargetPos, fRange, out fVal );
		//攻撃範囲内までユニットが移動していたら
		if( bFlag == true )
		{
			return 1;
		}
		//攻撃範囲外だったら、近づく
		Vector2 v = mPosVec;
		// When out of range, the unit steps one move-speed (times aura) length straight toward the
		// target.
		v*= mArmyParamData.paramMoveSpeed * mExAuraSpeed;
		transform.localPosition += new Vector3(v.x,v.y,0.0f);
		return 0;
	}
	
	/// <summary>
	/// バトルするターゲットのチェック
	/// </summary>
	protected bool	BattleTarget()
	{
		bool bRet = true;
		mLockTouchTarget = true;
		// Engaging restores the object hit radius to its maximum. It is reset again on every exit
		// that gives up the target.
		mArmyParamData.paramObjectHitRange = mParamMaxObjectHitRange;
		
		// With no target, the method waits for the current animation to end before giving up, so
		// an attack in progress can finish.
		if( mTargetUnitID == -1 && mTargetGeneralID == -1 && mTargetBossID == -1 )
		{
			if( mUnitAnim.IsAnimEnd() == true || mUnitAnim.GetAnimState() == eANIMATION_STATE.eSTATE_NONE )
			{
				mArmyParamData.paramObjectHitRange = mParamMaxObjectHitRange;
				mLockTarget = false;
				mLockTouchTarget = false;
				return false;
			}
		}

		Vector2 vMyUnitPos = new Vector2( transform.localPosition.x, transform.localPosition.y );
		Vector2 vTargetPos = new Vector2();
		float fRange = 0.0f;
		int	nHp = 0;
		bool bRetreat = false;
		// Here the target is chosen by mTargetType, not by which ID is set.
		if( mTargetType == eCHOICE_TYPE.eENEMY )
		{
			if( mTargetUnitID >= 0 )
			{
				if( mPlayerFlag == true )
				{
					vTargetPos = mBattleManager.GetEnemyUnit(mTargetUnitID).GetNowPosition();
					fRange = mBattleManager.GetEnemyUnit(mTargetUnitID).GetObjHitRange();
					nHp = mBattleManager.GetEnemyUnit(mTargetUnitID).GetHp();
					if( nHp <= 0 )
					{
						// A player long-range unit whose target died during an attack asks the
						// battle manager's player unit at mUnitID to search for the closest enemy
						// or boss.
						if( mArmyParamData.paramAttackType == eATTACK_TYPE.eLONG_ATTACK )
						{
							if( mUnitAnim.GetAnimState() == eANIMATION_STATE.eSTATE_ATTACK )
							{
								if( mBattleManager.GetPlayerUnit(mUnitID).SearchClosestEnemy(true) == true )
								{
									bRetreat = true;
								}
							}
						}
					}
				}
				else
				{
					vTargetPos = mBattleManager.GetPlayerUnit(mTargetUnitID).GetNowPosition();
					fRange = mBattleManager.GetPlayerUnit(mTargetUnitID).GetObjHitRange();
					nHp = mBattleManager.GetPlayerUnit(mTargetUnitID).GetHp();
				}
			}
		}
		else if( mTargetType == eCHOICE_TYPE.eGENERAL)
		{
			if( mTargetGeneralID >= 0 )
			{
				vTargetPos = mBattleManager.GetGeneralUnit(mTargetGeneralID).GetNowPosition();
				fRange = mBattleManager.GetGeneralUnit(mTargetGeneralID).GetObjHitRange();
				// A general's range is widened by mBlockObjRange, which GeneralHitCheck sets after
				// a collision.
				fRange += mBlockObjRange;
				nHp = mBattleManager.GetGeneralUnit(mTargetGeneralID).GetHp();
			}
		}
		else if( mTargetType == eCHOICE_TYPE.eBOSS )
		{
			if( mTargetBossID >= 0 )
			{
				vTargetPos = mBattleManager.GetBossUnit(mTargetBossID).GetNowPosition();
				fRange = mBattleManager.GetBossUnit(mTargetBossID).GetObjHitRange();
				nHp = mBattleManager.GetBossUnit(mTargetBossID).GetHp();
				if( mPlayerFlag == true )
				{
					if( nHp <= 0 )
					{
						if( mArmyParamData.paramAttackType == eATTACK_TYPE.eLONG_ATTACK )
						{
							if( mUnitAnim.GetAnimState() == eANIMATION_STATE.eSTATE_ATTACK )
							{
								if( mBattleManager.GetPlayerUnit(mUnitID).SearchClosestBoss(true) == true )
								{
									bRetreat = true;
								}
							}
						}
					}
				}
			}
		}
		// After a successful search, position, radius and HP are read again through the current
		// target ID.
		if( bRetreat == true )
		{
			if( mTargetType == eCHOICE_TYPE.eENEMY )
			{
				if( mTargetUnitID >= 0 )
				{
					vTargetPos = mBattleManager.GetEnemyUnit(mTargetUnitID).GetNowPosition();
					fRange = mBattleManager.GetEnemyUnit(mTargetUnitID).GetObjHitRange();
					nHp = mBattleManager.GetEnemyUnit(mTargetUnitID).GetHp();
				}
			}
			else if( mTargetType == eCHOICE_TYPE.eBOSS )
			{
				if( mTargetBossID >= 0 )
				{
					vTargetPos = mBattleManager.GetBossUnit(mTargetBossID).GetNowPosition();
					fRange = mBattleManager.GetBossUnit(mTargetBossID).GetObjHitRange();
					nHp = mBattleManager.GetBossUnit(mTargetBossID).GetHp();
				}
			}
		}
		//ここから評価チェック
		switch(mArmyParamData.paramAttackType)
		{
			case eATTACK_TYPE.eSHORT_ATTACK:
				BattleTypeShortDistance( vMyUnitPos, vTargetPos, nHp, fRange );
			break;
			
			case eATTACK_TYPE.eLONG_ATTACK:
				BattleTypeLongDistance( vMyUnitPos, vTargetPos, nHp, fRange );
			break;
			
			// A special attack uses the short-distance routine against enemy-type targets and the
			// long-distance routine for generals and bosses.
			case eATTACK_TYPE.eSPECIAL_ATTACK:
				if( mTargetType == eCHOICE_TYPE.eENEMY )
				{
					BattleTypeShortDistance( vMyUnitPos, vTargetPos, nHp, fRange );
				}
				else
				{
					BattleTypeLongDistance( vMyUnitPos, vTargetPos, nHp, fRange );
				}
			break;
		}
		//ターゲットの距離が目的距離内にいるかどうか
		float fRetreatVal = 0.0f;
		// A dead target or one outside the attack range ends the engagement, but only once the
		// attack animation is no longer playing.
		if( nHp <= 0 || CollisionUtil.FastCircleCircleIntersect( vMyUnitPos, mArmyParamData.paramAttackRange, vTargetPos, fRange, out fRetreatVal ) == false )
		{
			//攻撃アニメーション中以外
			if( mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_ATTACK )
			{
				if( nHp > 0 )
				{
					//第一階層の場合は、移動可能
					if( mPlayerFlag == true || mRaidFlag == true )
					{
						mUnitState = eUNIT_STATE.eSTATE_MOVE;
						ForceBattleCheck(false);
					}
					//それ以外は、その場にとどまる
					else
					{
						mTargetUnitID = -1;
						mTargetGeneralID = -1;
						mTargetBossID = -1;
						mLockTarget = false;
						mLockTouchTarget = false;
						mPlayerLockFlag = false;
						mArmyParamData.paramObjectHitRange = mParamMaxObjectHitRange;
						bRet = false;
					}
				}
				else
				{
					// A dead target is always dropped, whatever side the unit is on.
					mTargetUnitID = -1;
					mTargetGeneralID = -1;
					mTargetBossID = -1;
					mLockTarget = false;
					mLockTouchTarget = false;
					mPlayerLockFlag = false;
					mArmyParamData.paramObjectHitRange = mParamMaxObjectHitRange;
					bRet = false;
				}
			}
		}
		//ここまで
		return bRet;
	}
}
