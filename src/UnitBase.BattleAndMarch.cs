/*
 * Runs a unit's combat and march behaviour. The melee and ranged battle routines wait for the
 * attack-speed timer, then start the attack animation and any element effect. When the animation
 * raises event A, the melee routine computes damage and applies it straight to the target. The
 * ranged routine instead loads a pooled bullet with the attack power and target. The state queries
 * read mUnitState or the current animation state, and UnitDeath strips targets, effects and stat
 * changes before deactivating the object. MarchMove and ManualMarchMove move the unit and then
 * call CheckSurvivalUnit, which sets the march flags from the battle manager's engaged counts.
 */
using UnityEngine;

/// <summary>
/// ユニット基底クラス Battle(戦闘)
/// </summary>
public partial class UnitBase : MonoBehaviour, IArmyParam
{

	#region 戦闘タイプ

	/// <summary>
	/// 近接攻撃
	/// </summary>
	private void BattleTypeShortDistance( Vector2 pos, Vector2 target , int hp, float objrange )
	{
		//流れを終了する
		mPlayerLockFlag = false;
		
		//発動間隔の計算
		float nowtime		= Time.time - mAttackStart;
		
		//アニメ-ション
		//アニメ-ションが終了しているなら待機モーションにする
		if( mUnitAnim.IsAnimEnd() && mUnitAnim.GetAnimState()!=eANIMATION_STATE.eSTATE_WAIT )
		{
			// Runs on every call, before the timer check: once a non-wait animation has finished,
			// the unit drops back to the wait motion, using the last stored facing.
			mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT,mPosVec);
		}
		
		//攻撃
		if( nowtime >= mArmyParamData.paramAttackSpeed )
		{
			//ターゲットが生きてる場合
			if( hp > 0 )
			{
				//向きセットのためにベクトル計算
				mPosVec = target-pos;
				// mPosVec is kept as a unit vector, because it feeds both the animation facing and
				// the movement step in MarchMove.
				mPosVec.Normalize();
				
				//通常
				if( mArmyParamData.paramAttackType != eATTACK_TYPE.eSPECIAL_ATTACK )
				{
					//攻撃アニメーション
					//攻撃アニメになっている場合は敵が射程距離内から外に出たかどうか
					if( mUnitAnim.GetAnimState()==eANIMATION_STATE.eSTATE_ATTACK )
					{
						// Only the boolean result of the overlap test is used; the distance
						// written to tdis is ignored.
						float tdis = 0.0f;
						// While the attack animation is still playing, this tests whether the
						// attack circle (radius paramAttackRange) and the target circle (radius
						// objrange) still overlap. If they no longer overlap, the unit returns to
						// wait without resetting mAttackStart. The timer therefore stays expired,
						// and the unit can attack again on the first call where the target is back
						// in range.
						if( !CollisionUtil.FastCircleCircleIntersect( pos, mArmyParamData.paramAttackRange, target, objrange, out tdis ) )
						{
							mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT,mPosVec);
							return;
						}
					}

					// The damage step below only runs on later calls, when the animation reports
					// event A; starting the animation here does not deal damage itself.
					mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_ATTACK,mPosVec);
					AtkSePlay();

					//属性アタック
					//属性ユニットの場合、アタック同時に生成を開始する
					int UseElement = mArmyParamData.paramElementAtkID;
					// A value of -1 or lower means the unit has no element effect; 0 or above
					// turns the effect objects on.
					if( UseElement > -1 )
					{
						//全て非表示にして
						for( int i = 0; i < 2 ; i++ )
						{
							// Both effect layers are hidden first, so only the one matching the
							// current facing is visible. mElementAtk must therefore hold at least
							// two entries.
							mElementAtk[i].SetActive(false);
						}

						//向きの差分
						Vector3 tvec = transform.localPosition;
						// The effect is placed at the unit's own local position, shifted by -1 on
						// z.
						tvec.z -= 1.0f;
						//ユニットの向きにより表示、向きの変更をする
						switch( mUnitAnim.GetAnimDir() )
						{
						// Right and left facings use the front layer, and up-right and up-left use
						// the back layer. An x scale of -1 mirrors the effect for leftward
						// facings. Any facing not listed leaves both layers hidden.
						case eUNIT_ANIM_DIR.eDIR_R:		mElementAtk[(int)eELEMENT_LAYER_ATK.eLAYER_FLONT].transform.localPosition = tvec;
														mElementAtk[(int)eELEMENT_LAYER_ATK.eLAYER_FLONT].transform.localScale = new Vector3(1,1,1);
														mElementAtk[(int)eELEMENT_LAYER_ATK.eLAYER_FLONT].SetActive(true);
														break;
						case eUNIT_ANIM_DIR.eDIR_L:		mElementAtk[(int)eELEMENT_LAYER_ATK.eLAYER_FLONT].transform.localPosition = tvec;
														mElementAtk[(int)eELEMENT_LAYER_ATK.eLAYER_FLONT].transform.localScale = new Vector3(-1,1,1);
														mElementAtk[(int)eELEMENT_LAYER_ATK.eLAYER_FLONT].SetActive(true);
														break;
						case eUNIT_ANIM_DIR.eDIR_RU:	mElementAtk[(int)eELEMENT_LAYER_ATK.eLAYER_BACK].transform.localPosition = tvec;
														mElementAtk[(int)eELEMENT_LAYER_ATK.eLAYER_BACK].transform.localScale = new Vector3(1,1,1);
														mElementAtk[(int)eELEMENT_LAYER_ATK.eLAYER_BACK].SetActive(true);
														break;
						case eUNIT_ANIM_DIR.eDIR_LU:	mElementAtk[(int)eELEMENT_LAYER_ATK.eLAYER_BACK].transform.localPosition = tvec;
														mElementAtk[(int)eELEMENT_LAYER_ATK.eLAYER_BACK].transform.localScale = new Vector3(-1,1,1);
														mElementAtk[(int)eELEMENT_LAYER_ATK.eLAYER_BACK].SetActive(true);
														break;
						}
					}
				}
				//必殺
				else
				{
					// Special attacks only play the animation: there is no range recheck, no sound
					// and no element effect.
					mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_ATTACK,mPosVec);
				}

				// Resetting the timer makes the next attack wait a full paramAttackSpeed. For
				// example, with a speed of 1.5 and an attack at t=10.0, nothing starts before
				// t=11.5. A dead target (hp <= 0) leaves the timer untouched.
				mAttackStart = Time.time;
			}
		}
		//ダメージ値
		else if( mUnitAnim.GetEventA() == true )
		{
			//初撃が判定を持つため、ここで初撃のイベントを解除する
			mUnitAnim.OffEventA();

			//移動型攻撃の場合は常に状態を非接敵にして移動を開始する
			//次回から発動判定が来ても移動型発動はない様にする為
			if( (int)mArmyParamData.paramDamageType >= (int)eDAMAGE_TYPE.eKNOCK_BACK && (int)mArmyParamData.paramDamageType <= (int)eDAMAGE_TYPE.eRUSH_ATTACK )
			{
				//移動状態に
				BitShotAttack();
			}

			//拡散攻撃は広範囲の為、射程で範囲を見て接敵している敵全てに攻撃する
			if( mArmyParamData.paramDamageType == eDAMAGE_TYPE.eHALF_RANGE_DAMAGE || mArmyParamData.paramDamageType == eDAMAGE_TYPE.eALL_RANGE_DAMAGE )
			{
				// Event A is only checked on calls where the attack timer has not yet run out.
				// Spread types hit every engaged unit through ShortMultiHit, and that skips all
				// the single-target branches below.
				ShortMultiHit( mArmyParamData.paramDamageType );
			}
			//単体ターゲット
			else if( mTargetType == eCHOICE_TYPE.eAUTO )
			{
				//クリティカル
				bool critical = false;
				//アビリティクリティカルが既に成立は判別を取らない
				if( !mAbilityCritical ){
					// Rolls for a critical: a paramCritical of 25 gives a critical when GetRandom
					// returns a value below 25. If mAbilityCritical is already set, the roll is
					// skipped and the hit is forced critical.
					int randcri = mBattleManager.GetRandom( 0, 100 );
					if( mArmyParamData.paramCritical > randcri ){
						critical = true;
					}
				}else{
					critical = true;
				}

				//プレイヤーの場合
				if( mPlayerFlag )
				{
					//攻撃
					int AttackPower = mBattleManager.GetPlayerUnit( mUnitID ).GetExAttack();
					//属性補正
					int tAffinity = mBattleManager.GetElementAffinityVal( mArmyParamData.paramElementType, mBattleManager.GetEnemyUnit( mTargetUnitID ).GetElementType() );
					//属性値
					float tElementVal = mParamElementVal[(int)mBattleManager.GetEnemyUnit( mTargetUnitID ).GetElementType()];
					//兵科補正
					float tArmyAffinity = mBattleManager.GetAffinityRate( mArmyParamData.paramArmyType, mBattleManager.GetEnemyUnit( mTargetUnitID ).GetArmyType() );

					//補正計算
					float tAddPower = AttackPower * tElementVal * tArmyAffinity * 0.1f;
					//クリティカルが成立してないなら防御ステの半減計算をする
					float tDefLow = 0.0f;
					if( !critical ){
						// On a normal hit, 5% of the enemy's defense is taken off; a critical
						// skips this reduction.
						tDefLow = mBattleManager.GetEnemyUnit( mTargetUnitID ).GetDefense() * 0.05f;
					}
					// Worked example: AttackPower 1000, element value 1.0 and army affinity 1.2
					// give 1000 × 1.0 × 1.2 × 0.1 = 120. A non-critical hit on defense 400 removes
					// 20, leaving 100. The int cast truncates toward zero, and a result of 0 or
					// below becomes 1. A random bonus from AttackPower/64 to AttackPower/32
					// (integer division, so 15 to 31 for 1000) is then added.
					int attackNum = (int)(tAddPower - tDefLow);
					//最低保障、ダメージ値を最低保障にする
					if( attackNum <= 0 ){ attackNum = 1; };
					//attack/64 - attack/32の幅をダメージに作る
					attackNum = attackNum + mBattleManager.GetRandom( (AttackPower/64),(AttackPower/32) );

					//キラー
					if( mKillerUnitFlag ){
						// A killer unit reports affinity 3 to the damage display and scales the
						// damage by mKillerRateVal, truncating the result; for example, 110 × 1.5
						// gives 165. The EX attack/defense adjustments and the enemy's AI-type
						// reduction are applied after this, and the result is clamped to at least
						// 1 again.
						tAffinity = 3;
						attackNum = (int)(attackNum * mKillerRateVal);
					}
					//EXアビリティによるダメージ調整
					//攻撃増加
					int exAtkVal = GetCalcAdditionalAtkVal( attackNum );
					//防御増加
					int exDefVal = mBattleManager.GetEnemyUnit( mTargetUnitID ).GetCalcAdditionalDefVal( attackNum );

					//適応
					attackNum = attackNum + exAtkVal + exDefVal;

					//敵AI値による減算処理。敵のAI知能値を最後に計算
					//敵側の兵科に対するAI知能値を防御ステから引く
					//減算値
					int aiDamageSub = mBattleManager.GetEnemyUnit( mTargetUnitID ).GetCalcAITypeDefVal( attackNum, mArmyParamData.paramArmyType );
					//適応
					attackNum = attackNum + aiDamageSub;

					//再度0ダメ-ジ状態を防御する
					//最低保証
					if( attackNum <= 0 ){ attackNum = 1; }

					// This flag stays false and is passed as is on normal targets. For avoid-EX
					// targets, !critical goes in its place, so a normal hit sends true and a
					// critical sends false. Both branches call SetAtkUnitID, SetDamage,
					// SetDamageVal, SetClosestPlayer and SetAdditionalParam in that order.
					bool tTargetExActiveFlag = false;
					//回避の敵の場合は通知を初撃でだが状態を保護中にして一定時間効かず、その後効く。
					if( mBattleManager.GetEnemyUnit(mTargetUnitID).GetEnemyAIType() == eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE )
					{
						//攻撃優先設定
						mBattleManager.GetEnemyUnit(mTargetUnitID).SetAtkUnitID( mUnitID );
						//ダメージセット
						mBattleManager.GetEnemyUnit(mTargetUnitID).SetDamage( attackNum, true, false, !critical );
						//クリティカル、メッセージ表示用の属性補正を送る
						mBattleManager.GetEnemyUnit(mTargetUnitID).SetDamageVal( attackNum, critical, tAffinity, false, !critical );
						//近接の場合は近接の流れにする
						mBattleManager.GetEnemyUnit(mTargetUnitID).SetClosestPlayer( mUnitID );
						//追加効果設定
						mBattleManager.GetEnemyUnit(mTargetUnitID).SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate, -1, AttackPower );
					}
					else
					{
						//攻撃優先設定
						mBattleManager.GetEnemyUnit(mTargetUnitID).SetAtkUnitID( mUnitID );
						//ダメージセット
						mBattleManager.GetEnemyUnit(mTargetUnitID).SetDamage( attackNum, true, false, tTargetExActiveFlag );
						//クリティカル、メッセージ表示用の属性補正を送る
						mBattleManager.GetEnemyUnit(mTargetUnitID).SetDamageVal( attackNum, critical, tAffinity, false, tTargetExActiveFlag );
						//近接の場合は近接の流れにする
						mBattleManager.GetEnemyUnit(mTargetUnitID).SetClosestPlayer( mUnitID );
						//追加効果設定
						mBattleManager.GetEnemyUnit(mTargetUnitID).SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate, -1, AttackPower );
					}
				}
				//敵の場合
				else
				{
					//攻撃
					int AttackPower = mArmyParamData.paramAttack;
					//属性補正
					int tAffinity = mBattleManager.GetElementAffinityVal( mArmyParamData.paramElementType, mBattleManager.GetPlayerUnit( mTargetUnitID ).GetElementType() );
					//属性値
					float tElementVal = mParamElementVal[(int)mBattleManager.GetPlayerUnit( mTargetUnitID ).GetElementType()];
					//兵科補正
					float tArmyAffinity = mBattleManager.GetAffinityRate( mArmyParamData.paramArmyType, mBattleManager.GetPlayerUnit( mTargetUnitID ).GetArmyType() );

					// Uses the same formula as the player side, with these differences:
					// AttackPower is the raw paramAttack, defense comes from the player's
					// GetExDefense, and there is no killer scaling and no AI-type reduction. The
					// target's attacker ID is also set to -1 rather than to this unit's ID.
					float tAddPower = AttackPower * tElementVal * tArmyAffinity * 0.1f;
					//クリティカルが成立してないなら防御ステの半減計算をする
					float tDefLow = 0.0f;
					if( !critical ){
						tDefLow = mBattleManager.GetPlayerUnit( mTargetUnitID ).GetExDefense() * 0.05f;
					}
					int attackNum = (int)(tAddPower - tDefLow);
					//最低保障、ダメージ値を最低保障にする
					if( attackNum <= 0 ){ attackNum = 1; };
					//attack/64 - attack/32の幅をダメージに作る
					attackNum = attackNum + mBattleManager.GetRandom( (AttackPower/64),(AttackPower/32) );
					//EXアビリティによるダメージ調整
					//攻撃増加
					int exAtkVal = GetCalcAdditionalAtkVal( attackNum );
					//防御増加
					int exDefVal = mBattleManager.GetPlayerUnit( mTargetUnitID ).GetCalcAdditionalDefVal( attackNum );
					//適応
					attackNum = attackNum + exAtkVal + exDefVal;
					//再度0ダメ-ジ状態を防御する
					//最低保証
					if( attackNum <= 0 ){ attackNum = 1; }

					//攻撃優先設定
					mBattleManager.GetPlayerUnit(mTargetUnitID).SetAtkUnitID( -1 );

					//ダメージセット
					mBattleManager.GetPlayerUnit(mTargetUnitID).SetDamage( attackNum, true, false, false );

					//クリティカル、メッセージ表示用の属性補正を送る
					mBattleManager.GetPlayerUnit(mTargetUnitID).SetDamageVal( attackNum, critical, tAffinity, false, false );

					//追加効果設定
					mBattleManager.GetPlayerUnit(mTargetUnitID).SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate, -1, AttackPower );
				}
			}
			//ジェネラルターゲット
			else if( mTargetType == eCHOICE_TYPE.eGENERAL )
			{
				//攻撃
				int AttackPower = mArmyParamData.paramAttack;
				//属性値
				float tElementVal = 1.0f;
				//兵科補正
				float tArmyAffinity = 1.0f;

				//敵によるステ補正の判断
				if( mPlayerFlag ){
					// Player units use the extended attack value, while enemy units keep
					// paramAttack. The element and army factors are fixed at 1.0, with no critical
					// roll and no defense reduction. For example, attack 1000 gives 100 before the
					// random bonus.
					AttackPower = mBattleManager.GetPlayerUnit( mUnitID ).GetExAttack();
				}

				float tAddPower = AttackPower * tElementVal * tArmyAffinity * 0.1f;
				//攻撃値
				int attackNum = (int)(tAddPower);
				//最低保障、ダメージ値を最低保障にする
				if( attackNum <= 0 ){ attackNum = 1; };
				// Integer division means an AttackPower below 64 makes the lower bound 0. For
				// example, 1000 gives GetRandom(15, 31).
				attackNum = attackNum + mBattleManager.GetRandom( (AttackPower/64),(AttackPower/32) );

				//キラー使用時は補正値が合算されるので少し弱くしておく
				if( mPlayerFlag && mKillerUnitFlag ){
					// Only player units apply killer scaling here. The affinity sent to the
					// display is always 0 on this path.
					attackNum = (int)(attackNum * mKillerRateVal);
				}

				//EXアビリティによるダメージ調整
				//攻撃増加
				int exAtkVal = GetCalcAdditionalAtkVal( attackNum );

				//最後に適応
				attackNum = attackNum + exAtkVal;
				//再度0ダメ-ジ状態を防御する
				//最低保証
				if( attackNum <= 0 ){ attackNum = 1; }

				//ジェネラルサイドに食らわせる
				mBattleManager.GetGeneralUnit( mTargetGeneralID ).SetDamage( attackNum, true );
				//ダメージ値表示
				mBattleManager.GetGeneralUnit( mTargetGeneralID ).SetDamageVal( attackNum, false, 0 );
			}
			//ボスターゲット
			else if( mTargetType == eCHOICE_TYPE.eBOSS )
			{
				//クリティカル
				bool critical = false;
				//アビリティクリティカルが既に成立は判別を取らない
				if( !mAbilityCritical ){
					// Uses the same critical roll as the unit path, so mAbilityCritical forces a
					// critical here too.
					int randcri = mBattleManager.GetRandom( 0, 100 );
					if( mArmyParamData.paramCritical > randcri ){
						critical = true;
					}
				}else{
					critical = true;
				}

				// paramAttack is only a starting value: for player units it is replaced below by
				// GetExAttack, after the element and army factors have been read from the boss.
				int AttackPower = mArmyParamData.paramAttack;
				//属性補正
				int tAffinity = mBattleManager.GetElementAffinityVal( mArmyParamData.paramElementType, mBattleManager.GetBossUnit( mTargetBossID ).GetElementType() );
				//属性値
				float tElementVal = mParamElementVal[(int)mBattleManager.GetBossUnit( mTargetBossID ).GetElementType()];
				//兵科補正
				float tArmyAffinity = mBattleManager.GetAffinityRate( mArmyParamData.paramArmyType, mBattleManager.GetBossUnit( mTargetBossID ).GetArmyType() );

				//敵によるステ補正の判断
				if( mPlayerFlag ){
					AttackPower = mBattleManager.GetPlayerUnit( mUnitID ).GetExAttack();
				}
				//プレイヤー
				float tAddPower = AttackPower * tElementVal * tArmyAffinity * 0.1f;
				//クリティカルが成立してないなら防御ステの半減計算をする
				float tDefLow = 0.0f;
				if( !critical ){
					// The boss's own GetDefense supplies the 5% reduction that non-critical hits
					// receive.
					tDefLow = mBattleManager.GetBossUnit( mTargetBossID ).GetDefense() * 0.05f;
				}
				int attackNum = (int)(tAddPower - tDefLow);
				//最低保障、ダメージ値を最低保障にする
				if( attackNum <= 0 ){ attackNum = 1; };
				//attack/64 - attack/32の幅をダメージに作る
				attackNum = attackNum + mBattleManager.GetRandom( (AttackPower/64),(AttackPower/32) );

				//キラー
				if( mPlayerFlag && mKillerUnitFlag ){
					// The killer adjustment applies only to player units and, as on the unit path,
					// reports affinity 3 to the damage display.
					tAffinity = 3;
					attackNum = (int)(attackNum * mKillerRateVal);
				}
				//EXアビリティによるダメージ調整
				//攻撃増加
				int exAtkVal = GetCalcAdditionalAtkVal( attackNum );

				//適応
				attackNum = attackNum + exAtkVal;
				//再度0ダメ-ジ状態を防御する
				//最低保証
				if( attackNum <= 0 ){ attackNum = 1; }
				//攻撃優先設定
				mBattleManager.GetBossUnit(mTargetBossID).SetAtkUnitID( mUnitID );
				//ダメージセット
				mBattleManager.GetBossUnit(mTargetBossID).SetDamage( attackNum, true );
				//クリティカル、メッセージ表示用の属性補正を送る
				mBattleManager.GetBossUnit(mTargetBossID).SetDamageVal( attackNum, critical, tAffinity, false );
				//追加効果設定
				mBattleManager.GetBossUnit(mTargetBossID).SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate, -1, AttackPower );
			}
		}
	}
	/// <summary>
	/// 遠距離攻撃
	/// </summary>
	private void BattleTypeLongDistance( Vector2 pos, Vector2 target ,int hp, float objrange )
	{
		//流れを終了する
		mPlayerLockFlag = false;

		//発動間隔の計算
		float nowtime		= Time.time - mAttackStart;
		
		//アニメ-ション
		//アニメ-ションが終了しているなら待機モーションにする
		if( mUnitAnim.IsAnimEnd() && mUnitAnim.GetAnimState()!=eANIMATION_STATE.eSTATE_WAIT )
		{
			// Same fall-back-to-wait rule as in the melee routine.
			mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT,mPosVec);
		}

		// An attack starts only when all of these hold: the timer has expired, the target is
		// alive, the bullet slot at mBulletCount is on standby, and the RANDOM_DAMAGE_RATE flag is
		// off. Only the current slot is checked, so a bullet still in flight there holds the
		// attack back even if other slots are free.
		if( nowtime >= mArmyParamData.paramAttackSpeed )
		{
			//ターゲットが生きてる場合かつ、弾が撃てる時は攻撃モーションに入る
			if( hp > 0 && mUnitBullet[mBulletCount].IsStandby() && !mAdditionalTypeFlag[RANDOM_DAMAGE_RATE] )//ジェネラルHP補充モードの場合は弾もなしで継続でモーション状態にする。
			{
				//向きセットのためにベクトル計算
				mPosVec = target-pos;
				// Same facing calculation as the melee routine.
				mPosVec.Normalize();
				
				//通常攻撃時
				if( mArmyParamData.paramAttackType != eATTACK_TYPE.eSPECIAL_ATTACK )
				{
					//攻撃アニメーション
					//攻撃アニメになっている場合は敵が射程距離内から外に出たかどうか
					if( mUnitAnim.GetAnimState()==eANIMATION_STATE.eSTATE_ATTACK )
					{
						float tdis = 0.0f;
						// If the target has moved out of range during the attack animation, the
						// unit returns to wait and leaves the timer expired, exactly as in the
						// melee routine.
						if( !CollisionUtil.FastCircleCircleIntersect( pos, mArmyParamData.paramAttackRange, target, objrange, out tdis ) )
						{
							mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT,mPosVec);
							return;
						}
					}
					
					// Both range tests rely on the declaration order of eDAMAGE_TYPE. Types from
					// eMINE_DAMAGE to eAREA_DAMAGE (bombs) and from eKNOCK_BACK to eRUSH_ATTACK
					// (movement attacks) skip the sound here. Bombs play it instead when the
					// bullet is released.
					mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_ATTACK,mPosVec);
					//ボムではない場合は同時にSEを鳴らす
					if( (int)mArmyParamData.paramDamageType < (int)eDAMAGE_TYPE.eMINE_DAMAGE || (int)mArmyParamData.paramDamageType > (int)eDAMAGE_TYPE.eAREA_DAMAGE )
					{
						//移動型攻撃でもない場合
						if( (int)mArmyParamData.paramDamageType < (int)eDAMAGE_TYPE.eKNOCK_BACK || (int)mArmyParamData.paramDamageType > (int)eDAMAGE_TYPE.eRUSH_ATTACK )
						{
							AtkSePlay();
						}
					}
					
					//属性アタック
					//属性ユニットの場合、アタック同時に生成を開始する
					int UseElement = mArmyParamData.paramElementAtkID;
					// The element effect is placed exactly as in the melee routine: front layer
					// for left and right, back layer for the upward facings.
					if( UseElement > -1 )
					{
						//全て非表示にして
						for( int i = 0; i < 2 ; i++ )
						{
							mElementAtk[i].SetActive(false);
						}

						//向きの差分
						Vector3 tvec = transform.localPosition;
						tvec.z -= 1.0f;
						//ユニットの向きにより表示、向きの変更をする
						switch( mUnitAnim.GetAnimDir() )
						{
						case eUNIT_ANIM_DIR.eDIR_R:		mElementAtk[(int)eELEMENT_LAYER_ATK.eLAYER_FLONT].transform.localPosition = tvec;
														mElementAtk[(int)eELEMENT_LAYER_ATK.eLAYER_FLONT].transform.localScale = new Vector3(1,1,1);
														mElementAtk[(int)eELEMENT_LAYER_ATK.eLAYER_FLONT].SetActive(true);
														break;
						case eUNIT_ANIM_DIR.eDIR_L:		mElementAtk[(int)eELEMENT_LAYER_ATK.eLAYER_FLONT].transform.localPosition = tvec;
														mElementAtk[(int)eELEMENT_LAYER_ATK.eLAYER_FLONT].transform.localScale = new Vector3(-1,1,1);
														mElementAtk[(int)eELEMENT_LAYER_ATK.eLAYER_FLONT].SetActive(true);
														break;
						case eUNIT_ANIM_DIR.eDIR_RU:	mElementAtk[(int)eELEMENT_LAYER_ATK.eLAYER_BACK].transform.localPosition = tvec;
														mElementAtk[(int)eELEMENT_LAYER_ATK.eLAYER_BACK].transform.localScale = new Vector3(1,1,1);
														mElementAtk[(int)eELEMENT_LAYER_ATK.eLAYER_BACK].SetActive(true);
														break;
						case eUNIT_ANIM_DIR.eDIR_LU:	mElementAtk[(int)eELEMENT_LAYER_ATK.eLAYER_BACK].transform.localPosition = tvec;
														mElementAtk[(int)eELEMENT_LAYER_ATK.eLAYER_BACK].transform.localScale = new Vector3(-1,1,1);
														mElementAtk[(int)eELEMENT_LAYER_ATK.eLAYER_BACK].SetActive(true);
														break;
						}
					}
				}
				//特別攻撃
				else
				{
					// Special attacks only start the animation; their bullet is still fired by the
					// event step below.
					mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_ATTACK,mPosVec);
				}
				
				// Starts the next cooldown. If the bullet slot was busy, the timer was not reset,
				// so the unit retries on every following call.
				mAttackStart = Time.time;
			}
		}
		//ダメージ値
		else if( mUnitAnim.GetEventA() == true )
		{
			//イベント値を保存
			int EventVal = mUnitAnim.GetEventAVal();

			// The event value is read before the event is turned off, and it then selects the
			// spawn offset through CalcBulletOffset.
			mUnitAnim.OffEventA();

			//移動型攻撃の場合は弾を撃たない
			if( (int)mArmyParamData.paramDamageType >= (int)eDAMAGE_TYPE.eKNOCK_BACK && (int)mArmyParamData.paramDamageType <= (int)eDAMAGE_TYPE.eRUSH_ATTACK )
			{
				// Movement-type attacks switch the unit into motion through BitShotAttack and fire
				// no bullet.
				BitShotAttack();
			}
			//限定遠距離攻撃。ボムの場合は同時にSEを鳴らす
			else
			{
				//ボムの場合は同時にSEを鳴らす
				if( (int)mArmyParamData.paramDamageType >= (int)eDAMAGE_TYPE.eMINE_DAMAGE && (int)mArmyParamData.paramDamageType <= (int)eDAMAGE_TYPE.eAREA_DAMAGE )
				{
					// Bombs play their attack sound at release rather than when the animation
					// starts.
					AtkSePlay();
				}

				//弾の再生成
				float modangle = 0.0f;
				float kx = 0,ky = 0;
				// kx and ky are added to the unit's local position to give the bullet's spawn
				// point.
				CalcBulletOffset( EventVal, out kx, out ky );
				//弾の終了SEの指定をする
				int tEndSe = mArmyParamData.paramAtkEndSe;
				// When true, the bullet is handed the target object itself; when false, it gets
				// only the target's position at the moment of firing.
				bool bNextTarget = true;
				//拡散攻撃は弾が誘導しない
				if( mArmyParamData.paramDamageType == eDAMAGE_TYPE.eMULTI_DAMAGE )
				{
					// Spread shots are fired at a fixed position rather than at a target object.
					bNextTarget = false;
				}
				//爆発属性はターゲットを移動しない
				//拡散攻撃 ボムはターゲットにそのまま打ち込む場合もあるので、弾の当たりもそのままにする
				if( mAbilityBomb ){
					// Bomb-ability units also fire at a fixed position, so the bullet lands where
					// the target stood when it was fired.
					bNextTarget = false;
				}

				//攻撃
				int AttackPower = mArmyParamData.paramAttack;
				if( mPlayerFlag )
				{
					// Player units fire with their extended attack value.
					AttackPower = mBattleManager.GetPlayerUnit( mUnitID ).GetExAttack();
				}
				//ランダム配置モードの時は攻撃力をなしにして計算する、方向はパラメータのランダム配置範囲から出す
				if( mAdditionalTypeFlag[RANDOM_DAMAGE_RATE] ){
					// In random-placement mode the bullet carries zero power.
					AttackPower = 0;
				}


				Vector2 targetpos;
				if( bNextTarget )
				{
					//ターゲットが生きてる場合は弾にターゲットを送る
					if( mTargetType == eCHOICE_TYPE.eAUTO )
					{
						if( mPlayerFlag ){
							// The bullet receives the target, the side flag, the owner ID, the
							// spawn point, the angle, the power and the end sound. The
							// additional-effect data is then attached to it.
							mUnitBullet[mBulletCount].SetTargetEnemy( mBattleManager.GetEnemyUnit( mTargetUnitID ), eOBJECT_TYPE.ePLAYER_OBJECT, GetID(), transform.localPosition.x + kx, transform.localPosition.y + ky, modangle, AttackPower, tEndSe );
							mUnitBullet[mBulletCount].SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate );
						}else{
							mUnitBullet[mBulletCount].SetTargetPlayer( mBattleManager.GetPlayerUnit( mTargetUnitID ), eOBJECT_TYPE.eENEMY_OBJECT, GetID(), transform.localPosition.x + kx, transform.localPosition.y + ky, modangle, AttackPower, tEndSe );
							mUnitBullet[mBulletCount].SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate );
						}
						mBulletCount++;
						// mBulletCount cycles through the pool as a ring. With mBulletMax set to
						// 4, it runs 0, 1, 2, 3, 0, so mBulletMax must be above 0.
						mBulletCount = mBulletCount % mBulletMax;
					}
					else if( mTargetType == eCHOICE_TYPE.eGENERAL )
					{
						if( mPlayerFlag ){
							// Bullets aimed at generals are given no additional-effect parameters.
							mUnitBullet[mBulletCount].SetTargetGeneral( mBattleManager.GetGeneralUnit( mTargetGeneralID ), eOBJECT_TYPE.ePLAYER_OBJECT, GetID(), transform.localPosition.x + kx, transform.localPosition.y + ky, modangle, AttackPower, tEndSe );
						}else{
							mUnitBullet[mBulletCount].SetTargetGeneral( mBattleManager.GetGeneralUnit( mTargetGeneralID ), eOBJECT_TYPE.eENEMY_OBJECT, GetID(), transform.localPosition.x + kx, transform.localPosition.y + ky, modangle, AttackPower, tEndSe );
						}
						mBulletCount++;
						mBulletCount = mBulletCount % mBulletMax;
					}
					else if( mTargetType == eCHOICE_TYPE.eBOSS )
					{
						if( mPlayerFlag ){
							mUnitBullet[mBulletCount].SetTargetBoss( mBattleManager.GetBossUnit( mTargetBossID ), eOBJECT_TYPE.ePLAYER_OBJECT, GetID(), transform.localPosition.x + kx, transform.localPosition.y + ky, modangle, AttackPower, tEndSe );
							mUnitBullet[mBulletCount].SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate );
						}else{
							mUnitBullet[mBulletCount].SetTargetBoss( mBattleManager.GetBossUnit( mTargetBossID ), eOBJECT_TYPE.eENEMY_OBJECT, GetID(), transform.localPosition.x + kx, transform.localPosition.y + ky, modangle, AttackPower, tEndSe );
							mUnitBullet[mBulletCount].SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate );
						}
						mBulletCount++;
						mBulletCount = mBulletCount % mBulletMax;
					}
				}
				else if( mPlayerFlag)
				{									
					//ターゲットが生存している場合はターゲットをセット
					if( mTargetType == eCHOICE_TYPE.eAUTO )			{ targetpos = mBattleManager.GetEnemyUnit( mTargetUnitID ).GetNowPosition(); }
					else if( mTargetType == eCHOICE_TYPE.eGENERAL )	{ targetpos = mBattleManager.GetGeneralUnit( mTargetGeneralID ).GetNowPosition(); }
					else{ targetpos = mBattleManager.GetBossUnit( mTargetBossID ).GetNowPosition(); }

					// The target position is read once, at fire time. Any target type other than
					// auto or general is treated as a boss.
					mUnitBullet[mBulletCount].SetTargetPosition( eOBJECT_TYPE.ePLAYER_OBJECT, GetID(), targetpos.x,targetpos.y, transform.localPosition.x + kx, transform.localPosition.y + ky, modangle, AttackPower, tEndSe );
					mUnitBullet[mBulletCount].SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate );

					mBulletCount++;
					mBulletCount = mBulletCount % mBulletMax;
				}
				else
				{
					//ターゲットが生存している場合はターゲットをセット
					if( mTargetType == eCHOICE_TYPE.eAUTO )			{ targetpos = mBattleManager.GetPlayerUnit( mTargetUnitID ).GetNowPosition(); }
					else if( mTargetType == eCHOICE_TYPE.eGENERAL )	{ targetpos = mBattleManager.GetGeneralUnit( mTargetGeneralID ).GetNowPosition(); }
					else{ targetpos = mBattleManager.GetBossUnit( mTargetBossID ).GetNowPosition(); }

					// Enemy side of the fixed-position shot; auto targets are looked up among the
					// player units.
					mUnitBullet[mBulletCount].SetTargetPosition( eOBJECT_TYPE.eENEMY_OBJECT, GetID(), targetpos.x,targetpos.y, transform.localPosition.x + kx, transform.localPosition.y + ky, modangle, AttackPower, tEndSe );
					mUnitBullet[mBulletCount].SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate );

					mBulletCount++;
					mBulletCount = mBulletCount % mBulletMax;
				}
			}
		}
	}

	#endregion

	/// <summary>
	/// 待機モーション中かどうか
	/// </summary>
	public bool IsWait()
	{
		//状態が待機中かどうか
		if( mUnitState == eUNIT_STATE.eSTATE_WAIT )
		{
			//待機アニメーションかどうか
			if( mUnitAnim.GetAnimState() == eANIMATION_STATE.eSTATE_WAIT )
			{
				// Returns true only when the unit state and the animation state are both wait.
				// IsActiveWait checks the unit state alone.
				return true;
			}else
			{
				return false;
			}
		}else
		{
			return false;
		}
	}

	/// <summary>
	/// 移動中かどうか
	/// </summary>
	public bool IsMove()
	{		
		// Unlike the other queries, this one reads the animation state rather than mUnitState.
		if( mUnitAnim.GetAnimState() == eANIMATION_STATE.eSTATE_MOVE )
		{
			return true;
		}else
		{
			return false;
		}
	}

	/// <summary>
	/// 命令移動中かどうか
	/// </summary>
	public bool IsOrderMove()
	{		
		if( mUnitState == eUNIT_STATE.eSTATE_ORDER_MOVE )
		{
			return true;
		}else
		{
			return false;
		}
	}

	/// <summary>
	/// 戦闘中かどうか
	/// </summary>
	public bool IsBattle()
	{
		if( mUnitState == eUNIT_STATE.eSTATE_BATTLE )
		{
			return true;
		}else
		{
			return false;
		}
	}

	/// <summary>
	/// 移動デフォルト状態かどうか
	/// </summary>
	public bool IsPushBack()
	{		
		if( mUnitState == eUNIT_STATE.eSTATE_PUSH_BACK )
		{
			return true;
		}else
		{
			return false;
		}
	}

	/// <summary>
	/// AT,DF,SD,CRIの復路移動かどうか
	/// </summary>
	public bool IsContinue()
	{		
		if( mUnitState == eUNIT_STATE.eSTATE_CONTINUE )
		{
			return true;
		}else
		{
			return false;
		}
	}


	/// <summary>
	/// スキル中かどうか
	/// </summary>
	public bool IsSkillDamage()
	{		
		if( mUnitState == eUNIT_STATE.eSTATE_SKILL_DAMAGE )
		{
			return true;
		}else
		{
			return false;
		}
	}

	/// <summary>
	/// 死亡中かどうか
	/// </summary>
	public bool IsDeath()
	{		
		if( mUnitState == eUNIT_STATE.eSTATE_DEATH )
		{
			return true;
		}else
		{
			return false;
		}
	}

	/// <summary>
	/// ユニットが停止中かどうか
	/// </summary>
	public bool IsActiveWait()
	{		
		if( mUnitState == eUNIT_STATE.eSTATE_WAIT )
		{
			return true;
		}else
		{
			return false;
		}
	}

	/// <summary>
	/// 待機アニメーション終了時にループ状態にして再生
	/// </summary>
	protected void WaitAnim()
	{
		// Does nothing unless the unit state is wait.
		if( mUnitState == eUNIT_STATE.eSTATE_WAIT )
		{
			bool tloop = false;
			//待機アニメーションはループ回数が足りないなら戻す
			if( mUnitAnim.GetAnimState() == eANIMATION_STATE.eSTATE_WAIT )
			{
				// When the wait animation is already playing, it is only restarted once its loop
				// count reaches 2.
				if( mUnitAnim.GetLoopCount() >= 2 )
				{
					tloop = true;
				}
			}else if( mUnitAnim.IsAnimEnd() ){
				// When any other animation is playing, the wait animation starts as soon as that
				// animation has ended.
				tloop = true;
			}

			//ループ路線なら
			if( tloop )
			{
				//アニメーションが終了しているなら待機モーションに戻す
				mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_WAIT, mPosVec );	
			}
		}
	}

	/// <summary>
	/// ユニット死亡時、色を通常に戻す
	/// ボス戦でリザルト時に全ユニットが死亡時アイコンが引かれる事ない様に処理分け
	/// </summary>
	protected void UnitDeath( bool bColor = true )
	{
		// Passing false keeps the current colour and skips ColorReset.
		if( bColor )
		{
			ColorReset();
		}

		//すべてのターゲットに対する認知状態を削除する
		mLockTarget			= false;
		mLockTouchTarget	= false;
		// -1 means "no target"; for example, MarchMove tests mTargetUnitID against -1 before using
		// it.
		mTargetUnitID		= -1;
		mTargetGeneralID	= -1;
		mTargetBossID		= -1;
		mTargetOrderUnitID		= -1;
		mTargetOrderGeneralID	= -1;
		mTargetOrderBossID		= -1;
		mImpedimentUnitID	= -1;
		mImpedimentGeneralID= -1;
		mImpedimentBossID	= -1;

		mSkillRange = false;

		//接敵状態を死亡と同時に削除する
		mUnitHitEnable		= false;
		
		//ユニット、スキル関係の断続処理等
		mUnitIcon.SetActive( false );
		BitTargetReset();
		// These status-effect objects are null-checked before use; mUnitIcon is not.
		if( mUnitSlow != null ){ mUnitSlow.SetActive( false ); }
		if( mUnitDark != null ){ mUnitDark.SetActive( false ); }
		if( mUnitBarrier != null ){ mUnitBarrier.SetActive( false ); }
		if( mUnitAtkUp != null ){ mUnitAtkUp.SetActive( false ); }
		if( mUnitAtkDown != null ){ mUnitAtkDown.SetActive( false ); }
		if( mUnitDefUp != null ){ mUnitDefUp.SetActive( false ); }
		if( mUnitDefDown != null ){ mUnitDefDown.SetActive( false ); }

		//追加効果の初期化
		for( int tloop = 0; tloop < 14; tloop++ )
		{
			// The loop clears 14 entries, so each additional-effect array must be at least that
			// long.
			mAdditionalTypeFlag[tloop] = false;
			mAdditionalCount[tloop]		= 0;
			mAdditionalCountMax[tloop]	= 0;
			mAdditionalRate[tloop] = 0.0f;
			mAdditionalVal[tloop] = 0;
		}

		// Copies the stored maximum values back over the live attack, defense, move-speed and
		// attack-speed values, which removes any buffs or debuffs.
		mArmyParamData.paramAttack			= mParamMaxAttack;
		mArmyParamData.paramDefense			= mParamMaxDefense;
		mArmyParamData.paramMoveSpeed		= mParamMaxMoveSpeed;
		mArmyParamData.paramAttackSpeed		= mParamMaxAtkSpeed;

		if( mGvGActiveFlag && mGvGUnitFlag ){
			// Runs only when both GvG flags are set.
			mBattleManager.SetSubActiveClanUnit();
		}

		//自己破棄
		gameObject.SetActive( false );
	}

	/// <summary>
	/// 行軍画面考慮最終的な移動
	/// </summary>
	protected void CheckSurvivalUnit()
	{
		//一番最後に接敵カウントを確認して、0なら行軍する
		if( mPlayerFlag )
		{
			// mManualMarchMode is cleared on every call and is only set again below.
			mManualMarchMode = false;
			//ゲーム中の場合の処理
			if( mBattleManager.GetGameManuaFlag() && !mGvGUnitFlag )
			{
				// When the manual flag is on and the unit is not a GvG unit, auto-march is always
				// off. Manual march is then allowed if no enemies or bosses are engaged.
				mMarchMode = false;
				//敵の接敵が0の場合
				if( mBattleManager.GetEnemyHitEnableCount() == 0 && mBattleManager.GetBossHitEnableCount() == 0 )
				{
					mManualMarchMode = true;
				}
				//敵がいるがボスだけの場合は隙間に生成できているボスに向かうかどうかの判定
				else if( mBattleManager.GetBossHitEnableCount() > 0 )
				{
					//ボス配列回して確認
					for( int tloop = 0; tloop < mBattleManager.GetBossHitEnableCount(); tloop++ )
					{
						// The loop index is converted to an actual boss ID. Manual march is
						// allowed as soon as any engaged boss reports IsNotMoveFlag.
						int tbossid = mBattleManager.GetBossHitEnableID( tloop );

						//ボスがいないならボスに飛びんで
						if( mBattleManager.GetBossUnit( tbossid ).IsNotMoveFlag() )
						{
							mManualMarchMode = true;					
							break;
						}
					}
				}
			}
			//ゲーム中でなかったら
			else
			{
				//エネミーがいなくて　ボスもいないなら行軍状態に
				if( mBattleManager.GetEnemyHitEnableCount() == 0 && mBattleManager.GetBossHitEnableCount() == 0 )
				{
					// The unit marches when nothing is engaged, or when this unit itself is not in
					// contact.
					mMarchMode = true;
				}
				//接触してないならマーチ状態に
				else if( !mUnitHitEnable ){
					mMarchMode = true;
				}
				//それ以外の場合は接敵中なのでマーチモードでない
				else{
					mMarchMode = false;
				}
			}
		}else
		{
			//味方のみ接敵がゼロの場合
			if( mBattleManager.GetPlayerHitEnableCount() == 0 )
			{
				// Enemy units march only while no player unit is engaged.
				mMarchMode = true;
			}else{
				mMarchMode = false;
			}
		}
	}

	/// <summary>
	/// マーチ移動処理
	/// </summary>
	protected void MarchMove()
	{
		// The y component is zeroed first, so any branch that only sets x gives a purely
		// horizontal step.
		mPosVec.y = 0.0f;

		//自身の座標
		Vector2 mypos;
		//味方
		if( mPlayerFlag )
		{
			// Player units always march straight to the right, at (1, 0).
			mPosVec.x = 1.0f;
		}
		//敵は回避属性を持つのでその補正をジェネラルを追いかける形で行う
		else if( mBattleManager.GetEnemyUnit( mUnitID ).GetEnemyAIType() == eSPECIAL_ENEMY_TYPE.eAVOID_TYPE ||
		         mBattleManager.GetEnemyUnit( mUnitID ).GetEnemyAIType() == eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE )
		{
			// Avoid-type enemies always head for general 0.
			mypos = new Vector2( transform.localPosition.x, transform.localPosition.y );

			//ジェネラルの最初の要素が船なのでアドレス管理下で0を指定する
			mPosVec = mBattleManager.GetGeneralUnit( 0 ).GetNowPosition() - mypos;
			mPosVec.Normalize();
		}
		//プレイヤーのロック流れ時のみユニットを優先する
		else if( mPlayerLockFlag )
		{
			//ロック中の場合でもユニットが倒されたらユニットを抜ける
			if( mTargetUnitID != -1 && mBattleManager.GetPlayerUnit( mTargetUnitID ).GetHp() <= 0 )
			{
				// If the locked target has died, the lock is dropped and the unit falls through to
				// the general-seeking branch below.
				mPlayerLockFlag = false;
				mTargetUnitID	= -1;
			}

			//対象が空中の場合は適したY位置に居ないといけない
			if( mTargetUnitID == -1 )
			{
				//左端より右側か
				if( tPanelMain.localPosition.x < -transform.localPosition.x )
				{
					// The branch is taken when the unit's x is less than the negative of the
					// panel's x. For example, with the panel at x=-300, a unit at 250 seeks a
					// general, while a unit at 350 moves by (-1, 0).
					mypos = new Vector2( transform.localPosition.x, transform.localPosition.y );

					//空中ユニットは飛行力で移動空間を切りわけられる
					if( mArmyParamData.paramArmyType == eARMY_TYPE.eAERIAL )
					{
						// Adds the aerial offset to the unit's own y before aiming. With an offset
						// of 40 and a general at y=0, the unit steers toward y=-40.
						mypos.y += mArmyParamData.paramPriorityOffset;
					}

					//ジェネラルのY座標を参照にして移動場所を制限する
					for( int tloop = 0; tloop < mBattleManager.GetGeneralCount(); tloop++ )
					{
						//ベクトルセット
						mPosVec = mBattleManager.GetGeneralUnit( tloop ).GetNowPosition() - mypos;
						// Each pass overwrites mPosVec, so the direction the unit uses is the one
						// toward the last general in the list.
						mPosVec.Normalize();
					}
				}else
				{
					mPosVec.x = -1.0f;
				}
			}else
			{
				//対象に向けて移動
				mypos = new Vector2( transform.localPosition.x, transform.localPosition.y );

				// While the lock holds and the target is alive, the unit moves straight at that
				// player unit.
				mPosVec = mBattleManager.GetPlayerUnit( mTargetUnitID ).GetNowPosition() - mypos;
				mPosVec.Normalize();
			}
		}
		//右から左なら単純に座標比較で動く
		//しかし同じ共通芯に乗るユニットが256より右で存在した場合は、移動値でいつかは近づく
		else if( !mRaidFlag )
		{
			//左端より右側か
			if( tPanelMain.localPosition.x < -transform.localPosition.x )
			{
				mypos = new Vector2( transform.localPosition.x, transform.localPosition.y );

				//空中ユニットは飛行力で移動空間を切りわけられる
				if( mArmyParamData.paramArmyType == eARMY_TYPE.eAERIAL )
				{
						// The same aerial offset applies here as in the lock branch.
						mypos.y += mArmyParamData.paramPriorityOffset;
				}

				//ジェネラルのY座標を参照にして移動場所を制限する
				for( int tloop = 0; tloop < mBattleManager.GetGeneralCount(); tloop++ )
				{
						//ベクトルセット
						mPosVec = mBattleManager.GetGeneralUnit( tloop ).GetNowPosition() - mypos;
						// As in the lock branch, the last general in the list sets the direction.
						mPosVec.Normalize();
				}
			}else
			{
				mPosVec.x = -1.0f;
			}
		}
		//レイド中の場合かつ、マーチ移動の場合は一番近い敵の方向に移動させる
		else
		{
			//一番近い味方ユニットの敵に向かう
			bool ttarget = false;
			// The search starts from float.MaxValue, so the first engaged player unit always
			// becomes the initial choice.
			float tmindif = float.MaxValue;
			
			mypos = new Vector2( transform.localPosition.x, transform.localPosition.y );
			//空中ユニットは飛行力で移動空間を切りわけられる	
			if( mArmyParamData.paramArmyType == eARMY_TYPE.eAERIAL )
			{
					mypos.y += mArmyParamData.paramPriorityOffset;
			}

			//全ての敵数分回して距離を確認する
			for( int tloop = 0; tloop < mBattleManager.GetPlayerHitEnableCount(); tloop++ )
			{
				int tunitid = mBattleManager.GetPlayerHitEnableID( tloop );
				Vector2 enepos = mBattleManager.GetPlayerUnit( tunitid ).GetNowPosition();

				float ttargetlen = CollisionUtil.FastDistance( enepos, mypos );

				if( ttargetlen < tmindif )
				{
					tmindif = ttargetlen;
					// The direction is updated only when a strictly closer engaged player unit is
					// found.
					mPosVec = enepos - mypos;
					mPosVec.Normalize();
					ttarget = true;
				}
			}

			//ターゲットがいない場合は一番左端のジェネラルに向かわせる、念のため0番地配列から値を入れて参照にする
			if( !ttarget )
			{
				//ジェネラルは必ず最後尾ユニットなので0番地指定を行う
				mPosVec = mBattleManager.GetGeneralUnit( 0 ).GetNowPosition() - mypos;
				mPosVec.Normalize();
			}
		}
		
		//ここに来る時点でアニメーションの変更が必須なら入れる
		//アニメーションの変更
		if( mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_MOVE )
		{
			// The move animation is only started when it is not already playing, so it does not
			// restart on every call.
			mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_MOVE,mPosVec);
		}
		
		Vector2 tadd = mPosVec;
		//移動速度反映
		tadd *= mArmyParamData.paramMoveSpeed * mExAuraSpeed;
		// The step per call is moveSpeed × mExAuraSpeed, with no Time.deltaTime. For example,
		// speed 2 with an aura of 1.5 moves the unit 3 units per call. CheckSurvivalUnit then
		// updates the march flags for the next call.
		this.transform.localPosition += new Vector3( tadd.x, tadd.y, 0.0f );

		//最後にマーチ状態も含めて確認して、行軍状態にするかどうかの判断をする
		CheckSurvivalUnit();
	}
	/// <summary>
	/// マニュアルマーチ移動
	/// </summary>
	public void ManualMarchMove( float fSet )
	{
		//方向関係無く行軍モードのユニットは進む
		if( mPlayerFlag )
		{
			// Only player units move here. The direction is fixed to the right, and fSet is the
			// distance covered per call.
			mPosVec.y = 0.0f;
			mPosVec.x = 1.0f;
		
			//アニメーションの確認
			if( mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_MOVE )
			{
				mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_MOVE,mPosVec);
			}
		
			Vector2 tadd = mPosVec;
			// After the step, CheckSurvivalUnit re-evaluates the march flags, just as MarchMove
			// does.
			tadd *= fSet;
			this.transform.localPosition += new Vector3( tadd.x, tadd.y, 0.0f );
			
			//最後にマーチ状態も含めて確認して、行軍状態にするかどうかの判断をする
			CheckSurvivalUnit();
		}
	}

}
