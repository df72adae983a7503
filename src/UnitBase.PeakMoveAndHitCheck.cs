/*
 * Moves a unit toward a destination across a map whose obstacles are polygon outlines, each
 * bounded by a circle, and handles contact with other units. PeakMove picks the next waypoint
 * (mPosPointX/Y). If the straight line to the goal crosses an outline, it walks that outline's
 * vertex list one vertex at a time in the shorter direction. PointMove steps toward the waypoint
 * each call and, on arrival, calls PeakMove again or PeakMoveEnd. ForceBattleCheck, PlayerHitCheck
 * and EnemyHitCheck either start battle or push overlapping units apart. They share mUnitState,
 * the target IDs, mPosVec and transform.localPosition.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Globalization;

/// <summary>
/// ユニットの基本クラス(兵士/ボス/将軍共通)
/// </summary>
public partial class UnitBase : MonoBehaviour, IArmyParam {

	/// <summary>
	/// Ends path following and returns the unit to waiting. The -1 values mean no outline, vertex
	/// or direction is held, so the next blocked PeakMove call sees a changed mBridgeNo and plans
	/// the route around the outline from scratch.
	/// </summary>
	protected void PeakMoveEnd(){
		mNextPeak = false;
		mEndPeak = false;

		mPeakMoveFlag = false;

		mUnitState = eUNIT_STATE.eSTATE_WAIT;

		mBridgeNo = -1;
		mPeakNo = -1;
		mPeakMoveVal = -1;
	}

	/// <summary>
	/// Decides the next waypoint and sets mNextPeak/mEndPeak. mNextPeak true means "call again on
	/// arrival". mEndPeak true means "arrival ends the move". Entries of the circle list, point
	/// list and peak list share one index per obstacle. Circle entries hold radius, x, y. Point and
	/// peak entries are comma strings with x, y in fields 1 and 2.
	/// </summary>
	private void PeakMove(){
		// Ordering to a map position puts the unit in order-move state. Chasing a unit leaves the
		// state as it is.
		if(!mTargetPeak){
			mPeakMoveFlag = true;
			mUnitState = eUNIT_STATE.eSTATE_ORDER_MOVE;
		}

		Vector2 mUnitVec = new Vector2(transform.localPosition.x, transform.localPosition.y);

		//目的地
		Vector2 mTargetVec;

		// Default goal is the stored map position. It is overwritten below when a live target unit
		// is found.
		mTargetVec = new Vector2(mPosInstantiateX, mPosInstantiateY);
		
		//ターゲットが山の頂だったとき.
		if(mTargetPeak){
			// Targets are tried in order soldier, general, boss. The first one still above zero HP
			// supplies the goal position.
			bool mTargetFlag = false;
			if(mTargetUnitID >= 0){
				if(mPlayerFlag){
					if(0 < mBattleManager.GetEnemyUnit(mTargetUnitID).GetHp()){
						mTargetVec = mBattleManager.GetEnemyUnit(mTargetUnitID).GetNowPosition();
						mTargetFlag = true;
					}
				}else{
					if(0 < mBattleManager.GetPlayerUnit(mTargetUnitID).GetHp()){
						mTargetVec = mBattleManager.GetPlayerUnit(mTargetUnitID).GetNowPosition();
						mTargetFlag = true;
					}
				}
			}
			if(!mTargetFlag){
				if(mTargetGeneralID >= 0){
					if(0 < mBattleManager.GetGeneralUnit(mTargetGeneralID).GetHp()){
						mTargetVec = mBattleManager.GetGeneralUnit(mTargetGeneralID).GetNowPosition();
						mTargetFlag = true;
					}
				}
			}
			if(!mTargetFlag){
				if(mTargetBossID >= 0){
					if(0 < mBattleManager.GetBossUnit(mTargetBossID).GetHp()){
						mTargetVec = mBattleManager.GetBossUnit(mTargetBossID).GetNowPosition();
						mTargetFlag = true;
					}
				}
			}

			// No living target leaves nothing to path to, so the move is marked to end at the
			// current waypoint.
			if(!mTargetFlag){
				mNextPeak = false;
				mEndPeak = true;
				return;
			}
		}

		ArrayList mListPointA = mBattleManager.GetListPoint();
		ArrayList mListPointPeakA = mBattleManager.GetListPointPeak();
		ArrayList mListCircleA = mBattleManager.GetListCircle();

		// Collects the indices of circles the straight unit-to-goal segment passes through. The
		// array is sized to the circle count because each circle is added at most once.
		int[] mLineCheck = new int[mListCircleA.Count];
		int mLineCheckCount = 0;

		//全ての岬との判定
		for(int i=0;i<mListCircleA.Count;++i){
            ArrayList mListDataB = (ArrayList)mListCircleA[i];
			Vector2 mCirclePoint  = new Vector2((float)mListDataB[1],(float)mListDataB[2]);
			
			//移動先と岬の位置
			if(CollisionUtil.LineCircleIntersect(mUnitVec,mTargetVec,mCirclePoint,(float)mListDataB[0])){
				mLineCheck[mLineCheckCount] = i;
				mLineCheckCount++;
			}
		}

		//岬に引っかからなかった場合
		if(mLineCheckCount==0){
			//岬の上に下から入った場合、下の岬にめり込ませない為.
			if(!mTargetPeak){

				// The goal lies clear of every circle crossing, but it may sit on an outline edge.
				// Each edge touching the goal's hit circle adds its fields 3 and 4 to a sum, which
				// becomes the push direction.
				bool mPointCheckFlag = false;
				float mPointDistance = 0.0f;
				float mPointBufX = 0.0f;
				float mPointBufY = 0.0f;
				
				for(int i=0;i<mListCircleA.Count;++i){
					ArrayList mListPoint = (ArrayList)mListCircleA[i];
					
					Vector2 mCirclePoint  = new Vector2((float)mListPoint[1],(float)mListPoint[2]);
					
					//岬の上に入っているかどうか
					if(CollisionUtil.FastCircleCircleIntersect(mTargetVec,mArmyParamData.paramObjectHitRange,mCirclePoint, (float)mListPoint[0],out mPointDistance)){
                        // The same index i selects this circle's outline in the point list.
                        ArrayList mListDataB = (ArrayList)mListPointA[i];

						// Edges run from vertex j to j+1, and the modulo joins the last vertex
						// back to the first to close the outline.
						for(int j=0;j<mListDataB.Count;++j){
							string[] mListPointA1 = mListDataB[j].ToString().Split(',');
							string[] mListPointA2 = mListDataB[(j+1)%mListDataB.Count].ToString().Split(',');
							Vector2 mPointBufA = new Vector2(float.Parse(mListPointA1[1], CultureInfo.InvariantCulture),float.Parse(mListPointA1[2], CultureInfo.InvariantCulture));
							Vector2 mPointBufB = new Vector2(float.Parse(mListPointA2[1], CultureInfo.InvariantCulture),float.Parse(mListPointA2[2], CultureInfo.InvariantCulture));

							if(CollisionUtil.LineCircleIntersect(mPointBufA, mPointBufB, mTargetVec, mArmyParamData.paramObjectHitRange)){
								mPointCheckFlag = true;
								mPointBufX+=float.Parse(mListPointA1[3], CultureInfo.InvariantCulture);
								mPointBufY+=float.Parse(mListPointA1[4], CultureInfo.InvariantCulture);
							}
						}
					}
				}
				
				// With no edge touching, the goal stays as is.
				if(!mPointCheckFlag){
					mPosPointX = mPosInstantiateX;
					mPosPointY = mPosInstantiateY;
				}else{
					// The summed direction is normalized and scaled to the unit's hit range. For
					// example, sums (0,2) and hit range 10 move the goal by (0,10). The shifted
					// goal is written back to mPosInstantiateX/Y so later calls keep it. A zero
					// sum normalizes to zero, leaving the goal unmoved.
					Vector2 mVec = new Vector2(mPointBufX,mPointBufY);
					mVec.Normalize();
					mVec *= mArmyParamData.paramObjectHitRange;
					
					mPosPointX = mPosInstantiateX+mVec.x;
					mPosPointY = mPosInstantiateY+mVec.y;
					
					mPosInstantiateX = mPosPointX;
					mPosInstantiateY = mPosPointY;
				}
			}else{
				// When chasing a unit, the waypoint is its current position, with no edge
				// adjustment.
				mPosPointX = mTargetVec.x;
				mPosPointY = mTargetVec.y;
			}

			mNextPeak = false;
			mEndPeak = true;

			return;
		}
		
		//重なった物から最短ポイントを求める.
		Vector2 mPointIntersect = new Vector2(0,0);
		// For each crossed circle, these arrays record the crossing nearest the unit (index 1) and
		// the crossing nearest the goal (index 2), with their distances.
		Vector2[] mPIntersect1 = new Vector2[mLineCheckCount];
		Vector2[] mPIntersect2 = new Vector2[mLineCheckCount];
		float[]   mPDistance1  = new float[mLineCheckCount];
		float[]   mPDistance2  = new float[mLineCheckCount];
		
		bool mIntersectFlag = false;
		int[] mPointPeak = new int[mLineCheckCount];
		int[] mLineNo = new int[mLineCheckCount];
		int mPointCount = 0;

		//配置している分すべて検索する.
		for(int i=0;i<mLineCheckCount;++i){
            ArrayList mListDataB = (ArrayList)mListPointA[mLineCheck[i]];
			
			// MaxValue ensures the first real crossing always replaces the starting value.
			mPDistance1[i] = float.MaxValue;
			mPDistance2[i] = float.MaxValue;

			bool mPeakCheck = false;
			//リスト数まで.
			for(int j=0;j<mListDataB.Count;++j){
				string[] mListPointA1 = mListDataB[j].ToString().Split(',');
				string[] mListPointA2 = mListDataB[(j+1)%mListDataB.Count].ToString().Split(',');
				Vector2 mPointBufA = new Vector2(float.Parse(mListPointA1[1], CultureInfo.InvariantCulture),float.Parse(mListPointA1[2], CultureInfo.InvariantCulture));
				
				Vector2 mPointBufB = new Vector2(float.Parse(mListPointA2[1], CultureInfo.InvariantCulture),float.Parse(mListPointA2[2], CultureInfo.InvariantCulture));
				
				// Tests the travel segment against each outline edge. A circle can be crossed
				// while its polygon is missed, so only real edge hits count.
				if(CollisionUtil.LineLineIntersect(mUnitVec,mTargetVec, mPointBufA,mPointBufB, out mPointIntersect)){
					float mBufDistance = CollisionUtil.FastDistance(mUnitVec,mPointIntersect);
					float mBufDistance1 = CollisionUtil.FastDistance(mTargetVec,mPointIntersect);
					
					if(mPDistance1[i]>mBufDistance){
						mPDistance1[i] = mBufDistance;
						mPIntersect1[i] = mPointIntersect;
					}
					
					if(mPDistance2[i]>mBufDistance1){
						mPDistance2[i] = mBufDistance1;
						mPIntersect2[i] = mPointIntersect;
					}
					
					mIntersectFlag = true;
					mPeakCheck = true;
				}
			}
			// mPointPeak stores the obstacle index. mLineNo stores the slot i used by the distance
			// and crossing arrays, so the two can be matched later.
			if(mPeakCheck){
				mPointPeak[mPointCount] = mLineCheck[i];
				mLineNo[mPointCount] = i;
				mPointCount++;
			}
		}
		
		//求めた中で近い岬を求める.
		if(!mIntersectFlag){
			//岬の上に下から入った場合、下の岬にめり込ませない為.
			if(!mTargetPeak){
				// The segment passed through circles but hit no edge. The goal is then treated
				// exactly as in the no-circle case above.
				bool mPointCheckFlag = false;
				float mPointBufX = 0;
				float mPointBufY = 0;
				for(int i=0;i<mLineCheckCount;++i){
                    ArrayList mListDataB = (ArrayList)mListPointA[mLineCheck[i]];
					
					for(int j=0;j<mListDataB.Count;++j){
						string[] mListPointA1 = mListDataB[j].ToString().Split(',');
						string[] mListPointA2 = mListDataB[(j+1)%mListDataB.Count].ToString().Split(',');
						Vector2 mPointBufA = new Vector2(float.Parse(mListPointA1[1], CultureInfo.InvariantCulture),float.Parse(mListPointA1[2], CultureInfo.InvariantCulture));
						
						Vector2 mPointBufB = new Vector2(float.Parse(mListPointA2[1], CultureInfo.InvariantCulture),float.Parse(mListPointA2[2], CultureInfo.InvariantCulture));
						
						//岬の上に入っているか
						if(CollisionUtil.LineCircleIntersect(mPointBufA,mPointBufB,mTargetVec,mArmyParamData.paramObjectHitRange)){
							mPointCheckFlag = true;
							mPointBufX+=float.Parse(mListPointA1[3], CultureInfo.InvariantCulture);
							mPointBufY+=float.Parse(mListPointA1[4], CultureInfo.InvariantCulture);
						}
					}
				}

				if(!mPointCheckFlag){
					mPosPointX = mPosInstantiateX;
					mPosPointY = mPosInstantiateY;
				}else{
					Vector2 mVec = new Vector2(mPointBufX,mPointBufY);
					mVec.Normalize();
					mVec *= mArmyParamData.paramObjectHitRange;
					
					mPosPointX = mPosInstantiateX+mVec.x;
					mPosPointY = mPosInstantiateY+mVec.y;
					
					mPosInstantiateX = mPosPointX;
					mPosInstantiateY = mPosPointY;
				}
			}else{
				mPosPointX = mTargetVec.x;
				mPosPointY = mTargetVec.y;
			}

			mNextPeak = false;
			mEndPeak = true;

			return;
		}

		// Picks the crossed outline whose first crossing is nearest the unit. mP1Buf is where the
		// path enters it, and mP2Buf is where it leaves toward the goal.
		bool mChangeCheckFlag = false;
		float mCurveDistanceBuf = float.MaxValue;
		int mPeakNum = 0;
		Vector2 mP1Buf = new Vector2(0.0f,0.0f);
		Vector2 mP2Buf = new Vector2(0.0f,0.0f);
		//最後に求めた岬の最短の物を取る
		for(int i=0;i<mPointCount;++i){
			if(mCurveDistanceBuf > mPDistance1[mLineNo[i]]){
				mPeakNum = mPointPeak[i];
				mCurveDistanceBuf = mPDistance1[mLineNo[i]];
				mP1Buf = mPIntersect1[mLineNo[i]];
				mP2Buf = mPIntersect2[mLineNo[i]];
			}
		}

		// mBridgeNo remembers the outline currently being walked. Entry vertex and direction are
		// recomputed only when this changes. Otherwise the unit simply steps to the next vertex in
		// the stored direction.
		if(mPeakNum != mBridgeNo){
			mBridgeNo = mPeakNum;
			mChangeCheckFlag = true;
		}

        // Vertex list of the chosen outline, taken from the peak list at the same index.
        ArrayList mListDataA = (ArrayList)mListPointPeakA[mPeakNum];

		if(mChangeCheckFlag){
			// mPeakLine holds vertex positions. mPeakDistance holds each vertex's distance from
			// the entry crossing, for the fallback choice below.
			Vector2 [] mPeakLine = new Vector2[mListDataA.Count];
			float [] mPeakDistance = new float[mListDataA.Count];

			float mDistance1 = float.MaxValue;
			float mDistance2 = float.MaxValue;
			int mPosNo1 = 0;
			int mPosNo2 = 0;

			//最短岬と相対している岬の頂までの距離を求める.
			for(int i=0;i<mListDataA.Count;++i){
				
				string[] mListPointA1 = mListDataA[i].ToString().Split(',');

				Vector2 mMapVec = new Vector2(float.Parse(mListPointA1[1], CultureInfo.InvariantCulture),float.Parse(mListPointA1[2], CultureInfo.InvariantCulture));

				mPeakLine[i] = mMapVec;
				
				float distance1 = CollisionUtil.FastDistance(mP1Buf,mMapVec);
				float distance2 = CollisionUtil.FastDistance(mP2Buf,mMapVec);

				mPeakDistance[i] = distance1;

				// Vertices for which CheckLimitMapPos returns true are never chosen here. mPosNo1
				// becomes the allowed vertex nearest the entry crossing, and mPosNo2 the one
				// nearest the exit crossing. If every vertex is excluded, both stay 0.
				if(!CheckLimitMapPos(mMapVec.x,mMapVec.y)){
					if(mDistance1 > distance1){
						mDistance1 = distance1;
						mPosNo1 = i;
					}

					if(mDistance2 > distance2){
						mDistance2 = distance2;
						mPosNo2 = i;
					}
				}else{	//カリング
					mPeakDistance[i] = float.MaxValue;
				}
			}

			// Checks whether going straight from the unit to the entry vertex would itself cut an
			// edge of any crossed outline.
			bool mPeakCollition = false;

			for(int i=0;i<mLineCheckCount;++i){
                ArrayList mListDataB = (ArrayList)mListPointA[mLineCheck[i]];
				
				for(int j=0;j<mListDataB.Count;++j){
					string[] mListPointA1 = mListDataB[j].ToString().Split(',');
					string[] mListPointA2 = mListDataB[(j+1)%mListDataB.Count].ToString().Split(',');
					Vector2 mPointBufA = new Vector2(float.Parse(mListPointA1[1], CultureInfo.InvariantCulture),float.Parse(mListPointA1[2], CultureInfo.InvariantCulture));
					
					Vector2 mPointBufB = new Vector2(float.Parse(mListPointA2[1], CultureInfo.InvariantCulture),float.Parse(mListPointA2[2], CultureInfo.InvariantCulture));
					
					if(CollisionUtil.LineLineIntersect(mUnitVec,mPeakLine[mPosNo1], mPointBufA,mPointBufB,out mPointIntersect)){
						mPeakCollition = true;
						break;
					}
				}

				if(mPeakCollition){
					break;
				}
			}

			// If it would, the entry becomes the vertex with the next-smallest mPeakDistance,
			// skipping the first choice. Excluded vertices carry MaxValue and so lose.
			if(mPeakCollition){
				int mBu1 = mPosNo1;
				mDistance1 = float.MaxValue;
				for(int i=0;i<mListDataA.Count;++i){
					if(mBu1 != i){
						if(mDistance1 > mPeakDistance[i]){
							mDistance1 = mPeakDistance[i];
							mPosNo1 = i;
						}
					}
				}
			}

			// Entry and exit on the same vertex leave nothing to walk. The exit is recomputed as
			// the vertex nearest the goal itself, without the CheckLimitMapPos filter.
			if(mPosNo1 == mPosNo2){
				mDistance2 = float.MaxValue;
				for(int i=0;i<mListDataA.Count;++i){
					float mDis = CollisionUtil.FastDistance(mTargetVec,mPeakLine[i]);
					
					if(mDistance2 > mDis){
						mDistance2 = mDis;
						mPosNo2 = i;
					}
				}
			}
			
			// Measures the walk from entry to exit both ways round the outline. mLen counts down
			// the indices and mLen1 counts up. Both start with the unit-to-entry distance and each
			// loop pass adds one edge. For example, with 4 vertices, entry 0 and exit 2, the
			// downward route is 0→3→2 and the upward route is 0→1→2.
			float mLen = CollisionUtil.FastDistance(mUnitVec,mPeakLine[mPosNo1]);
			//半時計
			float mLen1 = mLen;
			int mBufNo = mPosNo1;
			int mBufNo1 = mPosNo1;
			for(int i=0;i<mListDataA.Count;++i){
				if(mBufNo != mPosNo2){
					int mBufNoA = mBufNo-1;
					if(mBufNoA < 0){
						mBufNoA = mListDataA.Count-1;
					}
					// Meeting an excluded vertex on the downward route sets mLen 1 and mLen1 0 and
					// stops, which forces the upward direction below.
					if(CheckLimitMapPos(mPeakLine[mBufNo].x,mPeakLine[mBufNo].y)){
						mLen = 1.0f;
						mLen1 = 0.0f;
						break;
					}

					mLen += CollisionUtil.FastDistance(mPeakLine[mBufNo],mPeakLine[mBufNoA]);
					mBufNo = mBufNoA;
				}

				if(mBufNo1 != mPosNo2){
					//時計
					int mBufNo1A = mBufNo1+1;
					mBufNo1A = mBufNo1A % mListDataA.Count;
					// Meeting an excluded vertex going upward sets mLen 0 and mLen1 1, which
					// forces the downward direction.
					if(CheckLimitMapPos(mPeakLine[mBufNo1].x,mPeakLine[mBufNo1].y)){
						mLen = 0.0f;
						mLen1 = 1.0f;
						break;
					}
					mLen1 += CollisionUtil.FastDistance(mPeakLine[mBufNo1],mPeakLine[mBufNo1A]);
					
					mBufNo1 = mBufNo1A;
				}
			}

			// The shorter side wins. -1 walks down the indices and 1 walks up, and a tie gives 1.
			// The first waypoint is the entry vertex. mNextPeak makes arrival call PeakMove again,
			// which rechecks the straight line before taking another vertex.
			mPeakNo = mPosNo1;
			if(mLen < mLen1){
				mPeakMoveVal = -1;
			}else{
				mPeakMoveVal = 1;
			}
			mPosPointX = mPeakLine[mPeakNo].x;
			mPosPointY = mPeakLine[mPeakNo].y;
			
			mNextPeak = true;
			mEndPeak = false;


		}else{
			//その他岬に居る場合は次の岬へ
			if(mPeakMoveVal > 0){
				// Same outline as before: advance one vertex in the stored direction, wrapping at
				// either end of the list.
				mPeakNo = mPeakNo+1;
				mPeakNo = mPeakNo % mListDataA.Count;
			}else{
				mPeakNo--;
				if(mPeakNo < 0){
					mPeakNo = mListDataA.Count-1;
				}
			}

			string[] mListPointA1 = mListDataA[mPeakNo].ToString().Split(',');

			Vector2 mMapVec = new Vector2(float.Parse(mListPointA1[1], CultureInfo.InvariantCulture),float.Parse(mListPointA1[2], CultureInfo.InvariantCulture));

			mPosPointX = mMapVec.x;
			mPosPointY = mMapVec.y;

			mNextPeak = true;
			mEndPeak = false;
		}
	}
	
	/// <summary>
	/// マップの移動.
	/// </summary>
	protected void PointMove(){
		//アニメーションが移動以外の場合.
		if(mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_MOVE){
			// The move animation is started only when another animation is playing, so it is not
			// restarted every call.
			mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_MOVE,mPosVec);
		}
		
		Vector2 mInKingOfVec = new Vector2(mPosPointX, mPosPointY);

		//この前の更新時のz位置を保持
		float mOZpos = transform.localPosition.z;
		// mPosVec becomes the unit direction toward the waypoint. The hit checks below also read
		// it as the facing.
		mPosVec.x = mPosPointX -transform.localPosition.x;
		mPosVec.y = mPosPointY - transform.localPosition.y;
		mPosVec.Normalize();
		
		float distance = 0.0f;
		
		// One step is move speed times the aura multiplier.
		float mBuf = mArmyParamData.paramMoveSpeed * mExAuraSpeed;
		Vector3 mMove = new Vector3(mPosVec.x*mBuf,mPosVec.y*mBuf,0.0f);

		transform.localPosition = transform.localPosition + mMove;
		
		Vector2 mCheckVec = new Vector2(transform.localPosition.x, transform.localPosition.y);
		
		// Arrival means the waypoint lies within one step of the new position. This avoids
		// overshooting back and forth around it.
		if(CollisionUtil.FastCircleCircleIntersect(mCheckVec,mArmyParamData.paramMoveSpeed * mExAuraSpeed,mInKingOfVec,0.0f,out distance)){
			
			// Intermediate waypoints are snapped to exactly, keeping the previous z. The final leg
			// is not snapped.
			if(!mEndPeak){
				transform.localPosition = new Vector3(mPosPointX, mPosPointY, mOZpos);
			}
			
			// Arrival at a vertex plans the next leg. Arrival at the final point ends the move.
			// With both flags false, arrival does nothing.
			if(mNextPeak){
				PeakMove();
			}else{
				if(mEndPeak){
					PeakMoveEnd();
				}
			}
		}
	}

	/// <summary>
	/// 強制バトルチェック.
	/// </summary>
	protected bool ForceBattleCheck(bool bUpdateVec = false){
		// Units with collision disabled never enter battle here.
		if(!mUnitHitEnable){
			return false;
		}
		if(!mPlayerFlag){
			// Enemy units further than 400 horizontally from the panel offset, counting their hit
			// range, are not checked.
			if(Math.Abs(tPanelMain.localPosition.x + transform.localPosition.x + mArmyParamData.paramObjectHitRange) > 400.0f){
				return false;
			}
		}

		Vector2 mAttackerVec = new Vector2(transform.localPosition.x, transform.localPosition.y);

		Vector2 mDefenceVec;
		float mDefenceRange = 0.0f;
		
		// The target kind selects which ID and manager list is used. Any type other than soldier
		// or general is read as a boss. A dead or unset target returns false.
		if(mTargetType == eCHOICE_TYPE.eSOLDIER){
			if(mTargetUnitID >= 0){
				if(mPlayerFlag){
					if(0 < mBattleManager.GetEnemyUnit(mTargetUnitID).GetHp()){
						mDefenceVec = mBattleManager.GetEnemyUnit(mTargetUnitID).GetNowPosition();
						mDefenceRange = mBattleManager.GetEnemyUnit(mTargetUnitID).GetObjHitRange();
					}else{
						return false;
					}
				}else{
					if(0 < mBattleManager.GetPlayerUnit(mTargetUnitID).GetHp()){
						mDefenceVec = mBattleManager.GetPlayerUnit(mTargetUnitID).GetNowPosition();
						mDefenceRange = mBattleManager.GetPlayerUnit(mTargetUnitID).GetObjHitRange();
					}else{
						return false;
					}
				}
			}else{
				return false;
			}
		}else if(mTargetType == eCHOICE_TYPE.eGENERAL){
			if(mTargetGeneralID >= 0){
				if(0 < mBattleManager.GetGeneralUnit(mTargetGeneralID).GetHp()){
					mDefenceVec = mBattleManager.GetGeneralUnit(mTargetGeneralID).GetNowPosition();
					mDefenceRange = mBattleManager.GetGeneralUnit(mTargetGeneralID).GetObjHitRange();
				}else{
					return false;
				}
			}else{
				return false;
			}
		}else{
			if(mTargetBossID >= 0){
				if(0 < mBattleManager.GetBossUnit(mTargetBossID).GetHp()){
					mDefenceVec = mBattleManager.GetBossUnit(mTargetBossID).GetNowPosition();
					mDefenceRange = mBattleManager.GetBossUnit(mTargetBossID).GetObjHitRange();
				}else{
					return false;
				}
			}else{
				return false;
			}
		}

		float mDistance = 0.0f;

		//基本距離攻撃.
		if(mArmyParamData.paramAttackType == eATTACK_TYPE.eLONG_ATTACK){
			//攻撃範囲にターゲットが存在する.
			if(CollisionUtil.FastCircleCircleIntersect(mAttackerVec,mParamAttackRangeStart,mDefenceVec,mDefenceRange,out mDistance)){
				// Both attack types use the same test: the attack circle of radius
				// mParamAttackRangeStart against the target's hit circle. A hit locks the target,
				// ends peak chasing and enters battle.
				mUnitState = eUNIT_STATE.eSTATE_BATTLE;
				mTargetPeak = false;
				mLockTarget = true;
                // When asked, the unit also turns to face the target.
                if (bUpdateVec) {
                    mPosVec = mDefenceVec - mAttackerVec;
                    mPosVec.Normalize();
                }
                return true;
			}
		//基本近距離攻撃.
		}else{
			//攻撃範囲にターゲットが存在する.
			if(CollisionUtil.FastCircleCircleIntersect(mAttackerVec,mParamAttackRangeStart,mDefenceVec,mDefenceRange,out mDistance)){
				mUnitState = eUNIT_STATE.eSTATE_BATTLE;
				mTargetPeak = false;
				mLockTarget = true;
                if (bUpdateVec) {
                    mPosVec = mDefenceVec - mAttackerVec;
                    mPosVec.Normalize();
                }
				return true;
			}
		
		}
		return false;
	}

    /// <summary>
    /// Stores the ID read elsewhere; no checks are made here.
    /// </summary>
    public void SetImpedimentUnitID(int set) {
        mImpedimentUnitID = set;
    }


    public void SetImpedimentGeneralID(int set) {
        mImpedimentGeneralID = set;
    }


    public void SetImpedimentBossID(int set) {
        mImpedimentBossID = set;
    }

	//当たり判定が有効かどうか.
	protected void HitEnableCheck(){
		// Collision is on only within 400 horizontally of the panel offset and while HP is above
		// zero. mSkillRange is cleared whenever collision is off.
		float mDis = Math.Abs( tPanelMain.localPosition.x + transform.localPosition.x );
		if(mDis < 400.0f){
			mUnitHitEnable = true;

			if(mArmyParamData.paramHp <= 0){
				mUnitHitEnable = false;
				mSkillRange = false;
			}
		}else{
			mUnitHitEnable = false;
			mSkillRange = false;
		}
	}
	
	//プレイヤーの当たり判定.
	protected void PlayerHitCheck(){
		// Handles contact with player units. Player units slide sideways around each other. Enemy
		// units either engage or, for avoid types, sidestep.
		if(!mUnitHitEnable){
			return;
		}
		int mCount = 0;
		bool mCheckFlag = false;
		
		if(mPlayerFlag){
			// Player units skip this check while hit-checking, choosing recovery, fighting, being
			// pushed back or under a move order. Enemy units skip it only while fighting.
			if(!mCheckHit && !mRecoverySelect && mUnitState != eUNIT_STATE.eSTATE_BATTLE && mUnitState != eUNIT_STATE.eSTATE_PUSH_BACK && mUnitState != eUNIT_STATE.eSTATE_ORDER_MOVE){
				mCheckFlag = true;
			}
		}else{
			if(mUnitState != eUNIT_STATE.eSTATE_BATTLE){
				mCheckFlag = true;
			}
		}

		//平常時.
		if(mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_MUSOU]){
			// The MUSOU skill flag turns the check off in every state.
			mCheckFlag = false;
		}

		if(mCheckFlag){
			if(mPlayerFlag){
				if(mPlayerHitEnable && !mPriorityHit){
					Vector3 mSetVec = new Vector3(0.0f, 0.0f, 0.0f);

					// Builds the two perpendiculars of mPosVec by rotating it ±90°, giving the
					// sidestep directions.
					float mAngle = Mathf.PI*(0.5f);
					Vector2 mRotRight = new Vector2();
					Vector2 mRotLeft = new Vector2();
					mRotRight.x = mPosVec.x*Mathf.Cos(mAngle)-mPosVec.y*Mathf.Sin(mAngle);
					mRotRight.y = mPosVec.x*Mathf.Sin(mAngle)+mPosVec.y*Mathf.Cos(mAngle);
					mRotLeft.x = -mRotRight.x;
					mRotLeft.y = -mRotRight.y;

					Vector2 mAttackerVec = GetNowPosition();

					// Scans the map blocks listed in mCheckBlock, where -1 marks an empty slot.
					// Each block lists the player units in it.
					for(int i=0;i<MAX_CHECK_BLOCK;++i){
						if(mCheckBlock[i] != -1){
							for(int j=0;j<mBattleManager.GetPlayerHitMapCount( mCheckBlock[i] );++j){
								int mID = mBattleManager.GetPlayerHitMapID(mCheckBlock[i],j);
								// Skips itself, and any unit not open to pushing or under order or
								// recovery.
								if(mID != mUnitID){
									if(mBattleManager.GetPlayerUnit( mID ).GetPlayerHitEnable() &&
									   !mBattleManager.GetPlayerUnit( mID ).GetPriorityHit() &&
									   !mBattleManager.GetPlayerUnit( mID ).IsOrderMove() && !mBattleManager.GetPlayerUnit( mID ).IsRecoverySelect() ){
										// Units only push units with the same GvG flag.
										if(mGvGUnitFlag && mBattleManager.GetPlayerUnit( mID ).GetGvGUnitFlag() ||
										   !mGvGUnitFlag && !mBattleManager.GetPlayerUnit( mID ).GetGvGUnitFlag()){
											Vector2 mEnemyVec = mBattleManager.GetPlayerUnit( mID ).GetNowPosition();
											float mDistance = 0.0f;
											
											if( CollisionUtil.FastCircleCircleIntersect(mAttackerVec,mArmyParamData.paramObjectHitRange,mEnemyVec,mBattleManager.GetPlayerUnit( mID ).GetObjHitRange(),out mDistance) ){
												// The out distance goes through Mathf.Sqrt, so it is
												// a squared distance. Push equals overlap plus 1,
												// capped at one step. For example, ranges 10 and 10
												// with squared distance 225 give 20-15+1=6, capped
												// to 3 if the step is 3.
												float mPower = mArmyParamData.paramObjectHitRange + mBattleManager.GetPlayerUnit( mID ).GetObjHitRange() - Mathf.Sqrt(mDistance);
												mPower+=1.0f;
												if(mPower > mArmyParamData.paramMoveSpeed * mExAuraSpeed){
													mPower = mArmyParamData.paramMoveSpeed * mExAuraSpeed;
												}

												Vector2 mHanteiVec = new Vector2(0.0f,0.0f);
												mHanteiVec.x = mAttackerVec.x - mEnemyVec.x;
												mHanteiVec.y = mAttackerVec.y - mEnemyVec.y;
												mHanteiVec.Normalize();
												
												float mDot1 = Vector2.Angle(mHanteiVec,mRotRight);
												float mDot2 = Vector2.Angle(mHanteiVec,mRotLeft);

												// Slides toward whichever perpendicular points more
												// away from the other unit, so units pass side by
												// side rather than backing off.
												if(mDot1 < mDot2){
													mAttackerVec+=mRotRight*mPower;
												}else{
													mAttackerVec+=mRotLeft*mPower;
												}

												++mCount;
												
												// After six pushes the accumulated position is
												// written and checking stops, which bounds the work
												// in crowds.
												if(mCount>5){
													mSetVec.x = mAttackerVec.x;
													mSetVec.y = mAttackerVec.y;
													transform.localPosition = mSetVec;

													return;
												}
											}
										}
									}
								}else{
									continue;
								}
							}
						}
					}

					// All pushes are applied at once. mSetVec keeps z at 0.
					mSetVec.x = mAttackerVec.x;
					mSetVec.y = mAttackerVec.y;
					transform.localPosition = mSetVec;
				}
			}else{
				
				bool mAerial = false;
				bool mAvoidEnable = false;
				
				int count = 0;
				float mRad = 0.0f;
				Vector3 mSetVec = new Vector3(0.0f, 0.0f, 0.0f);

				Vector2 mRotRight = new Vector2();
				Vector2 mRotLeft = new Vector2();
				
				// The enemy reads its own record through mUnitID to learn its army type.
				if(mBattleManager.GetEnemyUnit(mUnitID).GetArmyType() == eARMY_TYPE.eAERIAL){
					mAerial = true;
				}
				
				// Avoid-type enemies sidestep instead of fighting. Their move speed is restored to
				// the maximum at the start of each call, undoing the stop set below.
				if(mBattleManager.GetEnemyUnit(mUnitID).GetEnemyAIType() == eSPECIAL_ENEMY_TYPE.eAVOID_TYPE || mBattleManager.GetEnemyUnit(mUnitID).GetEnemyAIType() == eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE){
					mAvoidEnable = true;
					
					mRad = Mathf.PI*(0.5f);
					mRotRight.x = mPosVec.x*Mathf.Cos(mRad)-mPosVec.y*Mathf.Sin(mRad);
					mRotRight.y = mPosVec.x*Mathf.Sin(mRad)+mPosVec.y*Mathf.Cos(mRad);
					mRotLeft.x = -mRotRight.x;
					mRotLeft.y = -mRotRight.y;
					mArmyParamData.paramMoveSpeed = mParamMaxMoveSpeed;
				}

				Vector2 mAttackerVec = GetNowPosition();
				
				for(int i=0;i<MAX_CHECK_BLOCK;++i){
					if(mCheckBlock[i] != -1){
						for(int j=0;j<mBattleManager.GetPlayerHitMapCount( mCheckBlock[i] );++j){
							int mID = mBattleManager.GetPlayerHitMapID(mCheckBlock[i],j);

							// Aerial enemies only collide with archer and wizard player units.
							if(mAerial){
								if( mBattleManager.GetPlayerUnit( mID ).GetArmyType() != eARMY_TYPE.eARCHER
								   && mBattleManager.GetPlayerUnit( mID ).GetArmyType() != eARMY_TYPE.eWIZARD ){
									continue;
								}
							}

							Vector2 mEnemyVec = mBattleManager.GetPlayerUnit( mID ).GetNowPosition();
							float mDistance = 0.0f;
							
							if( CollisionUtil.FastCircleCircleIntersect(mAttackerVec,mArmyParamData.paramObjectHitRange,mEnemyVec,mBattleManager.GetPlayerUnit( mID ).GetObjHitRange(),out mDistance) ){
								// An ordinary enemy engages the first overlapping player unit as a
								// soldier target. This clears any general or boss target.
								if(!mAvoidEnable){
									mTargetType = eCHOICE_TYPE.eSOLDIER;
									mUnitState = eUNIT_STATE.eSTATE_BATTLE;
									mTargetUnitID = mID;
									mTargetGeneralID = -1;
									mTargetBossID = -1;
									mTargetPeak = false;
									mLockTarget = true;

									return;
								}else{
									float mPower = mArmyParamData.paramObjectHitRange + mBattleManager.GetPlayerUnit( mID ).GetObjHitRange() - Mathf.Sqrt(mDistance);
									mPower+=1.0f;
									if(mPower > mArmyParamData.paramMoveSpeed * mExAuraSpeed){
										mPower = mArmyParamData.paramMoveSpeed * mExAuraSpeed;
									}

									Vector2 mHanteiVec = new Vector2(0.0f,0.0f);
									mHanteiVec.x = mAttackerVec.x - mEnemyVec.x;
									mHanteiVec.y = mAttackerVec.y - mEnemyVec.y;
									mHanteiVec.Normalize();
									
									float mDot1 = Vector2.Angle(mHanteiVec,mRotRight);
									float mDot2 = Vector2.Angle(mHanteiVec,mRotLeft);
									if(mDot1 < mDot2){
										mAttackerVec+=mRotRight*mPower;
									}else{
										mAttackerVec+=mRotLeft*mPower;
									}

									// A negative dot means the player unit lies ahead along the
									// move direction. After two such blocked contacts the enemy's
									// position is set and its speed drops to 0 until the next call
									// restores it.
									float mDot = Vector2.Dot(mHanteiVec,mPosVec);
									if(mDot < 0.0f){
										++count;
									}

									if(count >= 2){
										mSetVec.x = mAttackerVec.x;
										mSetVec.y = mAttackerVec.y;
										transform.localPosition = mSetVec;
										mArmyParamData.paramMoveSpeed = 0.0f;
										return;
									}
								}
							}
						}
					}
				}
				// Only avoid types move here. Engaging enemies return above, and the others leave
				// the position untouched.
				if(mAvoidEnable){
					mSetVec.x = mAttackerVec.x;
					mSetVec.y = mAttackerVec.y;
					transform.localPosition = mSetVec;
				}
			}
		}
	}

	//敵の当たり判定.
	protected void EnemyHitCheck(){
		// Handles contact with enemy units. Player units engage or are pushed, and enemies
		// separate from each other.
		if(!mUnitHitEnable){
			return;
		}
		int mCount = 0;
		bool mCheckFlag = false;
		
		// Player units check in any state but battle. Enemy units also skip while hit-checking or
		// being pushed back.
		if(mPlayerFlag){
			if( mUnitState != eUNIT_STATE.eSTATE_BATTLE){
				mCheckFlag = true;
			}
		}else{
			if(!mCheckHit && mUnitState != eUNIT_STATE.eSTATE_BATTLE && mUnitState != eUNIT_STATE.eSTATE_PUSH_BACK){
				mCheckFlag = true;
			}
		}

		//平常時.
		if(mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_MUSOU]){
			mCheckFlag = false;
		}

		if(mCheckFlag){
			
			if(mPlayerFlag){
				Vector2 mAttackerVec = GetNowPosition();
				
				for(int i=0;i<MAX_CHECK_BLOCK;++i){
					if(mCheckBlock[i] != -1){
						for(int j=0;j<mBattleManager.GetEnemyHitMapCount( mCheckBlock[i] );++j){
							int mID = mBattleManager.GetEnemyHitMapID(mCheckBlock[i],j);

							// Player ground units ignore aerial enemies.
							if( mBattleManager.GetEnemyUnit( mID ).GetArmyType() == eARMY_TYPE.eAERIAL){
								continue;
							}
							
							Vector2 mEnemyVec = mBattleManager.GetEnemyUnit( mID ).GetNowPosition();
							float mDistance = 0.0f;
							
							//バトル開始.
							if( CollisionUtil.FastCircleCircleIntersect(mAttackerVec,mArmyParamData.paramObjectHitRange,mEnemyVec,mBattleManager.GetEnemyUnit( mID ).GetObjHitRange(),out mDistance) ){

								Vector2 mHanteiVec = new Vector2(0.0f,0.0f);
								mHanteiVec.x = mAttackerVec.x - mEnemyVec.x;
								mHanteiVec.y = mAttackerVec.y - mEnemyVec.y;
								mHanteiVec.Normalize();
								
								// A negative dot means the enemy is ahead in the move direction,
								// so the player unit engages it.
								float mDot = Vector2.Dot(mHanteiVec,mPosVec);
								if(mDot < 0.0f){
									mTargetType = eCHOICE_TYPE.eSOLDIER;
									mUnitState = eUNIT_STATE.eSTATE_BATTLE;
									mTargetUnitID = mID;
									mTargetGeneralID = -1;
									mTargetBossID = -1;
									mTargetPeak = false;
									mLockTarget = true;
									return;
								}else{

									// Avoid-type enemies are not pushed against. For the rest, the
									// push is along the away vector by sqrt(distance)+1, capped at
									// one step. For example, a squared distance of 4 gives 3.
									if(mBattleManager.GetEnemyUnit( mID ).GetEnemyAIType() != eSPECIAL_ENEMY_TYPE.eAVOID_TYPE && mBattleManager.GetEnemyUnit( mID ).GetEnemyAIType() != eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE){
										//完全に移動方向と逆だとめり込んでしまう.
										float mPower = Mathf.Sqrt(mDistance);
										mPower+=1.0f;
										if(mPower > mArmyParamData.paramMoveSpeed * mExAuraSpeed){
											mPower = mArmyParamData.paramMoveSpeed * mExAuraSpeed;
										}
										
										mHanteiVec*=mPower;
										Vector3 mSetVec = new Vector3(mHanteiVec.x,mHanteiVec.y,0.0f);
										transform.localPosition += mSetVec;
										
										++mCount;
										
										// Each push moves the transform at once, but mAttackerVec
										// is not updated here, so later overlaps are still
										// measured from the starting position. Checking stops
										// after six pushes.
										if(mCount>5){
											return;
										}
									}
								}
							}else{
								continue;
							}
						}
					}
				}
			}else{
				// Enemy units separate only from others on their own layer, aerial with aerial and
				// ground with ground.
				Vector2 mAttackerVec = GetNowPosition();
				bool mAerial = false;
				if( mBattleManager.GetEnemyUnit( mUnitID ).GetArmyType() == eARMY_TYPE.eAERIAL){
					mAerial = true;
				}
				
				for(int i=0;i<MAX_CHECK_BLOCK;++i){
					if(mCheckBlock[i] != -1){
						for(int j=0;j<mBattleManager.GetEnemyHitMapCount( mCheckBlock[i] );++j){
							int mID = mBattleManager.GetEnemyHitMapID(mCheckBlock[i],j);
							if( mID != mUnitID){
								if(mAerial){
									if( mBattleManager.GetEnemyUnit( mID ).GetArmyType() != eARMY_TYPE.eAERIAL){
										continue;
									}
								}else{
									if( mBattleManager.GetEnemyUnit( mID ).GetArmyType() == eARMY_TYPE.eAERIAL){
										continue;
									}
								}
								
								//戦闘中.
								if( mBattleManager.GetEnemyUnit( mID ).IsBattle()){
									// Fighting long-range allies are left out, so they do not push
									// or get pushed.
									if( mBattleManager.GetEnemyUnit( mID ).GetAttackType() == eATTACK_TYPE.eLONG_ATTACK ){
										continue;
									}
								}
								
								Vector2 mEnemyVec = mBattleManager.GetEnemyUnit( mID ).GetNowPosition();
								float mDistance = 0.0f;
								
								//バトル開始.
								if( CollisionUtil.FastCircleCircleIntersect(mAttackerVec,mArmyParamData.paramObjectHitRange,mEnemyVec,mBattleManager.GetEnemyUnit( mID ).GetObjHitRange(),out mDistance) ){
									
									Vector2 mHanteiVec = new Vector2(0.0f,0.0f);
									mHanteiVec.x = mAttackerVec.x - mEnemyVec.x;
									mHanteiVec.y = mAttackerVec.y - mEnemyVec.y;
									mHanteiVec.Normalize();
									
									// The push is one step scaled by UNIT_HIT_RET_VAL. It updates
									// both mAttackerVec and the transform, so later checks in this
									// scan use the moved position.
									mHanteiVec*=(mArmyParamData.paramMoveSpeed*mExAuraSpeed) * UNIT_HIT_RET_VAL;

									mAttackerVec+=mHanteiVec;

									Vector3 mSetVec = new Vector3(mHanteiVec.x,mHanteiVec.y,0.0f);
									transform.localPosition += mSetVec;
									
									++mCount;
									
									// Stops after six pushes in one call.
									if(mCount>5){
										return;
									}							
								}
							}
						}
					}
				}
			}
		}
	}

}
