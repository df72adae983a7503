/*
 * Runs one player-side battle unit as a state machine that advances once per physics frame, on top
 * of UnitBase. Input calls such as SetSelect, IsSelectObject, SetSelectPoint, SetRecoveryMode and
 * SelectMovePos write target IDs, lock IDs, destinations and recovery slots. FixedUpdate then
 * reads mUnitState and those fields to pick a target (locked IDs first, then nearest-target or
 * range searches), move, fight, walk to a recovery spot or tear the unit down on death. After that
 * it runs the collision, ability, healing and icon updates, and LateUpdate places the name label.
 * IsSelectObject must run before SetSelectPoint because it stores the lock IDs the latter checks,
 * and CreateDoppelUnit must run before SetDoppelUnit and DoppelStart.
 */
using UnityEngine;

public class PlayerUnit : UnitBase
{
	/// <summary>
	/// LateUpdate and SummonAgain subtract this from the icon offset, so being negative it places
	/// the name label 26 units above the icon anchor rather than below it.
	/// </summary>
	const float NAME_OFFSET_Y = -26.0f;
	/// <summary>
	/// RecoveryCheck compares this directly with CollisionUtil.FastDistance; elsewhere in this
	/// class that same measure is compared with squared speeds and squared ranges, so this
	/// threshold is on that scale.
	/// </summary>
	const float RECOVERY_RANGE = 14641.0f;
	/// <summary>
	/// Half-width of the healing box centred on general unit 0 in RecoveryCheck, spanning the
	/// commander's x minus 172 to x plus 172.
	/// </summary>
	const float RECOVERY_WID = 172.0f;
	/// <summary>
	/// Half-height of that box; vMinPos takes y + 70 and vMaxPos takes y − 70, so the "min" corner
	/// is the upper one.
	/// </summary>
	const float RECOVERY_HEI = 70.0f;

	/// <summary>
	/// Delay in seconds before GvGObjectDelete destroys the damage, name, heal and status overlays.
	/// </summary>
	const float DELETE_TIME = 2.0f;
	/// <summary>
	/// In MOVE state without a touch lock, mLockChangeCount cycles 1…9, 0 and SearchClosestEnemy
	/// runs only on the 0, so once every 10 fixed frames.
	/// </summary>
	const int LOCK_CHANGE_MAX = 10;

	// 優先ターゲットID
	int mLockEnemyID;
	/// <summary>
	/// Boss counterpart of mLockEnemyID; -1 means no lock. IsSelectObject writes both, and
	/// CheckSearchClosest clears each one once its target's HP is no longer above 0.
	/// </summary>
	int mLockBossID;
	int mLockChangeCount = 0;

	/// <summary>
	/// Destination for SelectMove while selected. SetSelect and SetManual set it to the current
	/// position, so a freshly selected unit holds still until SelectMovePos supplies a point.
	/// </summary>
	float mSelectMoveX = 0.0f;
	float mSelectMoveY = 0.0f;

	/// <summary>
	/// Position of the reserved recovery slot, read from general unit 0; RecoveryMove re-reads it
	/// every frame while that unit's move-animation flag is set.
	/// </summary>
	Vector2 mRecoveryPos = new Vector2(0.0f, 0.0f);

	/// <summary>
	/// Index of the recovery slot reserved on general unit 0, or -1 for none; SetRecoveryMode and
	/// SetRecoveryCancel release it with SetRecoveryUseID(id, -1) before replacing or dropping it.
	/// </summary>
	int mRecoveryID;
	/// <summary>
	/// Frames spent inside the healing zone since the last heal; RecoveryCheck resets it on each
	/// heal and whenever the unit leaves the zone or is at full HP.
	/// </summary>
	int mRecoveryCount = 0;
	/// <summary>
	/// Both this and mRecoveryHp are set only by SetRecoveryParam; mRecoveryHp is a fixed amount
	/// derived from max HP at that call.
	/// </summary>
	int mRecoveryCountMax = 0;
	int mRecoveryHp = 0;
	/// <summary>
	/// False while walking to the recovery spot and true once it has been reached; at that moment
	/// RecoveryMove also sets mPlayerHitEnable to false.
	/// </summary>
	bool mRecoveryStart = false;

	// 選択時のトルクアップ
	bool mSelect = false;
	//ドローフラグ
	bool mInitDraw = false;
	//有効フラグ
	bool mSummonActive = false;
	//付加効果有効化フラグ
	bool mShadowEnable = false;
	/// <summary>
	/// CheckExAura recomputes this at the start of every active frame; while it is set, GetExAttack
	/// and GetExDefense return 1.5 times the base value.
	/// </summary>
	bool mExAura = false;
	bool mSkillBgmSe = false;
	/// <summary>
	/// Stays -1 until SetSkillBgmSe finds a SkillBgmSeData component, and keeps its last value if a
	/// later call finds none.
	/// </summary>
	int mSkillBgmSeID = -1;

	//分身ユニット
	int mDoppelUnitMax = 0;
	/// <summary>
	/// Sized by CreateDoppelUnit and filled slot by slot with SetDoppelUnit; DoppelStart and
	/// DoppelEnd walk the first mDoppelUnitMax entries and call methods on each.
	/// </summary>
	DoppelgangerUnit[] mDoppelUnit = null;

	/// <summary>
	/// Keeps the overlays next to the unit. It does nothing unless the unit can be hit or is being
	/// pushed back, and while the GameObject is inactive it only hides the icon.
	/// </summary>
	void UpdateUnitIcon()
	{
		if (mUnitHitEnable || (mUnitState == eUNIT_STATE.eSTATE_PUSH_BACK))
		{
			if (this.gameObject.activeSelf)
			{
				if (mSelect)
				{
					// The select icon waits for the sprite renderer, which FixedUpdate switches on
					// only from the second active frame after a summon, so the icon does not
					// appear over an invisible unit.
					if (mChildrenObject.renderer.enabled)
					{
						mUnitIcon.SetActive(true);
						mUnitIcon.SetIcon(UnitIcon_Script.eUNIT_ICON_TYPE.eTYPE_SELECT);
					}
				}
				else
				{
					mUnitIcon.SetActive(false);
				}

				// Turns the skill-ready effect on once the battle manager reports the skill limit
				// for this unit, outside the skill and death states; nothing in this method turns
				// it back off.
				if (!mGvGUnitFlag && mBattleManager.IsBattleSkillLimit(mUnitID) && (mUnitState != eUNIT_STATE.eSTATE_SKILL_WAIT) && (mUnitState != eUNIT_STATE.eSTATE_SKILL_DAMAGE) && (mUnitState != eUNIT_STATE.eSTATE_DEATH))
				{
					mUnitEffect.SetActive(true);
					mUnitElement.SetSkillActive(true);
				}
				// The icon and the damage numbers share one anchor: the unit position raised by
				// paramIconOffset.
				mUnitIcon.SetPosition(transform.localPosition.x, transform.localPosition.y + mArmyParamData.paramIconOffset);
				mUnitDamage.SetPosition(transform.localPosition.x, transform.localPosition.y + mArmyParamData.paramIconOffset);
				if (!mGvGUnitFlag)
				{
					// GvG units skip the element marker, matching SummonAgain, which never
					// activates it for them.
					mUnitElement.SetPosition(transform.localPosition.x + mArmyParamData.paramSummonEffOffsetX, transform.localPosition.y + mArmyParamData.paramSummonEffOffsetY);
				}
				mUnitEffect.SetPosition(transform.localPosition.x, transform.localPosition.y);
				mUnitHeal.SetPosition(transform.localPosition.x, transform.localPosition.y);
			}
			else
			{
				mUnitIcon.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 選択状態にセット
	/// </summary>
	/// <param name="set">If set to <c>true</c> set.</param>
	public void SetSelect(bool set)
	{
		// Selecting drops every current, ordered and obstacle target and all peak-route flags, so
		// FixedUpdate's WAIT branch falls through to SelectMove instead of resuming a chase.
		if (set)
		{
			mTargetUnitID = -1;
			mTargetBossID = -1;
			mTargetOrderUnitID = -1;
			mTargetOrderBossID = -1;
			mImpedimentUnitID = -1;
			mImpedimentBossID = -1;
			// Storing the current position as the destination makes SelectMove hold still until
			// SelectMovePos gives a new point.
			mSelectMoveX = transform.localPosition.x;
			mSelectMoveY = transform.localPosition.y;

			mPeakMoveFlag = false;
			mTargetPeak = false;
			mNextPeak = false;
			mEndPeak = false;
			mLockTarget = false;
			mLockTouchTarget = false;

			//ノックバック中は待機状態にしない
			if (mUnitState != eUNIT_STATE.eSTATE_PUSH_BACK)
			{
				mUnitState = eUNIT_STATE.eSTATE_WAIT;
			}

			mMarchMode = false;
			mManualMarchMode = false;
		}

		mSelect = set;

		// mPriorityHit always mirrors mSelect, whichever way set goes; deselecting changes only
		// these two flags.
		mPriorityHit = mSelect;
	}

	/// <summary>
	/// アイコンの状態を強制的に選択状態に切り替え
	/// </summary>
	public void SetForceSelectIcon()
	{
		mUnitIcon.SetActive(true);
		mUnitIcon.SetIcon(UnitIcon_Script.eUNIT_ICON_TYPE.eTYPE_SELECT);
	}

	/// <summary>
	/// マニュアルモードセット
	/// </summary>
	public void SetManual()
	{
		// Acts only while the unit is chasing in MOVE. It performs the same reset as
		// SetSelect(true) but leaves mSelect unchanged, and because the state is known to be MOVE,
		// WAIT is forced without a push-back guard.
		if (mUnitState == eUNIT_STATE.eSTATE_MOVE)
		{

			mTargetUnitID = -1;
			mTargetBossID = -1;
			mTargetOrderUnitID = -1;
			mTargetOrderBossID = -1;
			mImpedimentUnitID = -1;
			mImpedimentBossID = -1;
			mSelectMoveX = transform.localPosition.x;
			mSelectMoveY = transform.localPosition.y;

			mPeakMoveFlag = false;
			mTargetPeak = false;
			mNextPeak = false;
			mEndPeak = false;
			mLockTarget = false;
			mLockTouchTarget = false;
			mUnitState = eUNIT_STATE.eSTATE_WAIT;

			mMarchMode = false;
			mManualMarchMode = false;
		}
	}

	/// <summary>
	/// リカバリー移動をセット
	/// </summary>
	/// <param name="vPosX">V position x.</param>
	/// <param name="vPosY">V position y.</param>
	public void SetRecoveryMode(float vPosX, float vPosY)
	{
		// Sends the unit to a recovery slot near general unit 0; all locks and targets are dropped
		// first so that FixedUpdate's WAIT branch reaches RecoveryMove rather than a target
		// search.
		Vector2 vVec = new Vector2(vPosX, vPosY);

		mLockEnemyID = -1;
		mLockBossID = -1;

		mTargetUnitID = -1;
		mTargetBossID = -1;
		mTargetOrderUnitID = -1;
		mTargetOrderBossID = -1;
		mImpedimentUnitID = -1;
		mImpedimentBossID = -1;
		mPeakMoveFlag = false;
		mTargetPeak = false;
		mNextPeak = false;
		mEndPeak = false;
		mLockTarget = false;
		mLockTouchTarget = false;
		mMarchMode = false;
		mManualMarchMode = false;

		// Releases any slot held from an earlier request before asking for a new one, so one unit
		// does not keep two slots reserved.
		if (mRecoveryID != -1)
		{
			mBattleManager.GetGeneralUnit(0).SetRecoveryUseID(mRecoveryID, -1);
		}

		// GetRecoveryPosID chooses a slot for the touched point and this unit; -1 means none was
		// given.
		mRecoveryID = mBattleManager.GetGeneralUnit(0).GetRecoveryPosID(vVec, mUnitID);

		// WAIT is required because RecoveryMove is reached only from the WAIT branch while
		// mRecoverySelect is true.
		mUnitState = eUNIT_STATE.eSTATE_WAIT;

		if (mRecoveryID != -1)
		{
			// Marks the slot as used by this unit, then copies its position as the walk target;
			// mRecoveryStart false makes the walk start over.
			mBattleManager.GetGeneralUnit(0).SetRecoveryUseID(mRecoveryID, mUnitID);

			mRecoveryPos = mBattleManager.GetGeneralUnit(0).GetRecoveryPos(mRecoveryID);
			mRecoverySelect = true;
			mRecoveryStart = false;
			mPlayerHitEnable = true;
		}
		else
		{
			// Without a slot the unit simply stays in WAIT with ordinary targeting.
			mRecoverySelect = false;
			mRecoveryStart = false;
			mPlayerHitEnable = true;
		}
	}

	/// <summary>
	/// リカバリーをキャンセル
	/// </summary>
	public void SetRecoveryCancel()
	{
		// Releases the reserved slot and restores mPlayerHitEnable, which RecoveryMove switched
		// off on arrival. With no slot held, only the flags are reset, because -1 skips the
		// release.
		if (mRecoveryID != -1)
		{
			mBattleManager.GetGeneralUnit(0).SetRecoveryUseID(mRecoveryID, -1);
			mRecoveryID = -1;
		}

		mRecoverySelect = false;
		mRecoveryStart = false;
		mPlayerHitEnable = true;
	}

	/// <summary>
	/// 選択中かどうかのフラグ
	/// </summary>
	public bool IsSelect()
	{
		return mSelect;
	}

	/// <summary>
	/// 選択ターゲット取得
	/// </summary>
	/// <returns>成立：true</returns>
	/// <param name="nEnemyID">Enemy target.</param>
	/// <param name="nBossID">Boss target.</param>
	public bool IsSelectObject(int nEnemyID, int nBossID)
	{
		// Returns true only when neither given target is alive. In every case the IDs, possibly
		// rewritten, are stored as mLockEnemyID and mLockBossID for SetSelectPoint and
		// CheckSearchClosest.
		bool rt = false;

		mLockEnemyID = -1;
		mLockBossID = -1;

		int nHp1 = 0, nHp2 = 0;

		if (nEnemyID >= 0)
		{
			nHp1 = mBattleManager.GetEnemyUnit(nEnemyID).GetHp();

			if (mBattleManager.GetEnemyUnit(nEnemyID).GetArmyType() == eARMY_TYPE.eAERIAL)
			{
				// An aerial enemy counts as absent unless this unit is an archer, a wizard or
				// deals dual-target damage. Example: enemy 3 is aerial, this unit is none of
				// those, and nBossID is -1; nEnemyID becomes -1, both HP values stay 0, the method
				// returns true and both locks end at -1.
				if ((mArmyParamData.paramArmyType != eARMY_TYPE.eARCHER) && (mArmyParamData.paramArmyType != eARMY_TYPE.eWIZARD) && (mArmyParamData.paramDamageType != eDAMAGE_TYPE.eDUAL_TARGET_DAMAGE))
				{
					nEnemyID = -1;
					nHp1 = 0;
				}
			}
		}

		if (nBossID >= 0)
		{
			nHp2 = mBattleManager.GetBossUnit(nBossID).GetHp();
		}

		// Any living target, enemy or boss, makes the selection fail.
		if ((nHp1 > 0) || (nHp2 > 0))
		{
			rt = false;
		}
		else
		{
			//どちらも生存していなければ成立
			rt = true;
		}

		mLockEnemyID = nEnemyID;
		mLockBossID = nBossID;

		return rt;
	}

	/// <summary>
	/// 指定ポイント配置
	/// </summary>
	/// <param name="fSetPosX">Fx.</param>
	/// <param name="fSetPosY">Fy.</param>
	public void SetSelectPoint(float fSetPosX, float fSetPosY)
	{
		// Deselects the unit and moves it toward the touched point, or toward the locked target if
		// that target is alive.
		mSelect = false;
		mPriorityHit = mSelect;

		mPosInstantiateX = fSetPosX;
		mPosInstantiateY = fSetPosY;

		// EnemyTouchCheck is tried first and short-circuits, so a living locked enemy wins over a
		// locked boss; either check switches the unit to MOVE with a touch lock.
		if (EnemyTouchCheck(mLockEnemyID) || BossTouchCheck(mLockBossID))
		{
			// A point counts as usable when its map attribute is non-zero and CheckLimitMapPos
			// returns false; a usable point is kept unchanged.
			if ((mBattleManager.GetTouchMapAttribute(mPosInstantiateX, mPosInstantiateY) != 0) && !CheckLimitMapPos(mPosInstantiateX, mPosInstantiateY))
			{

			}
			else
			{
				//XY値は"1"のはず
				Vector2 vVec = new Vector2(transform.localPosition.x - mPosInstantiateX, transform.localPosition.y - mPosInstantiateY);
				vVec.Normalize();

				// Otherwise the point walks back toward the unit one tile height per step, up to
				// six steps, stopping on the first usable tile. Example: unit at (100,0), touch at
				// (0,0), tile height 32; the direction is (1,0) and the tries are x = 32, 64, 96,
				// 128, 160 and 192, and if none is usable the last one is kept.
				for (int i = 0; i < 6; i++)
				{
					mPosInstantiateX += vVec.x * mTileTipHeight;
					mPosInstantiateY += vVec.y * mTileTipHeight;

					if ((mBattleManager.GetTouchMapAttribute(mPosInstantiateX, mPosInstantiateY) != 0) && !CheckLimitMapPos(mPosInstantiateX, mPosInstantiateY))
					{
						break;
					}
				}
			}

			/* 指定されたユニットに指定を与える */
			PeakMoveTargetSetting();
		}
		else
		{
			// With no living lock, current targets are dropped and the move goes to a plain point.
			mTargetUnitID = -1;
			mTargetBossID = -1;

			if ((mBattleManager.GetTouchMapAttribute(mPosInstantiateX, mPosInstantiateY) != 0) && !CheckLimitMapPos(mPosInstantiateX, mPosInstantiateY))
			{
			}
			else
			{
				//XY値は"1"のはず
				Vector2 vVec = new Vector2(transform.localPosition.x - mPosInstantiateX, transform.localPosition.y - mPosInstantiateY);
				vVec.Normalize();

				// The same back-off search as in the locked-target branch above.
				for (int i = 0; i < 6; i++)
				{
					mPosInstantiateX += vVec.x * mTileTipHeight;
					mPosInstantiateY += vVec.y * mTileTipHeight;

					if ((mBattleManager.GetTouchMapAttribute(mPosInstantiateX, mPosInstantiateY) != 0) && !CheckLimitMapPos(mPosInstantiateX, mPosInstantiateY))
					{
						break;
					}
				}
			}

			//Priority高めで地形回避
			PeakMoveSetting();
		}
	}

	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// Per frame the order is: game-end handling, pause, skill wait, base update, continue
	/// handling, ex-aura, state dispatch, then hit checks and icons. The death state returns before
	/// the hit checks.
	/// </summary>
	protected override void FixedUpdate()
	{
		// After the game ends, only the result icons and the base update run; the state machine no
		// longer advances.
		if (mGameEndFlag)
		{
			CheckResultElementIcon();
			base.FixedUpdate();
			return;
		}

		//戦闘一時停止中
		if (mBattleManager.GetGamePauseFlag()) return;

		//スキル演出中
		if (mBattleManager.GetGameSkillFlag())
		{
			// During a skill production SetSkillWait(false) is called every frame, and the state
			// machine still runs.
			SetSkillWait(false);
		}

		base.FixedUpdate();

		//動けないので回避しない
		if (mArmyParamData.paramHp > 0)
		{
			//コンティニュー進行中
			if (mUnitState == eUNIT_STATE.eSTATE_CONTINUE)
			{
				// A living unit in CONTINUE, or one under the global continue flag, spends the
				// whole frame on continue handling; a unit whose HP is not above 0 falls through,
				// so its death state can still finish.
				ContinueWaitUpdate();
				return;
			}
			else if (mBattleManager.GetContinueFlag())
			{
				ContinueSelectWait();
				return;
			}
		}

		//eXオーラ
		CheckExAura();

		//オート時のフラグリセット
		mManualMarchMode = false;

		// NONE is the state that SummonAgain leaves; the unit waits there until the game start
		// flag is set.
		if (mUnitState == eUNIT_STATE.eSTATE_NONE)
		{
			if (mBattleManager.GetGameStartFlag())
			{
				mUnitState = eUNIT_STATE.eSTATE_WAIT;
			}
		}
		else if (mUnitState == eUNIT_STATE.eSTATE_SKILL_WAIT)
		{
			CheckSkillWait();
		}
		else if (mUnitState == eUNIT_STATE.eSTATE_SKILL_DAMAGE)
		{
			CheckSkillDamage();
		}
		else if (mUnitState == eUNIT_STATE.eSTATE_SKILL_DAMAGE_WAIT)
		{
			CheckSkillWaitDamage();
		}
		else if (mUnitState == eUNIT_STATE.eSTATE_PARALYSIS_WAIT)
		{
			CheckParalysisWait();
		}
		else if (mUnitState == eUNIT_STATE.eSTATE_WAIT)
		{
			// While a recovery slot is selected, RecoveryMove replaces all targeting; march mode
			// is checked next and replaces it as well.
			if (!mRecoverySelect)
			{
				if (!mMarchMode)
				{
					//こちらで戦闘用のターゲットを設定する
					if (!CheckSearchClosest())
					{
						// With no lock and no nearest target, an unselected unit may still pick up
						// a target through CheckSurvivalUnit or, in manual games for non-GvG
						// units, through ManualBattleCheck; a selected unit walks to its select
						// point.
						if (!mSelect)
						{
							//生存させるターゲットが出たら取得する
							CheckSurvivalUnit();

							if (!mMarchMode)
							{
								//勇者じゃなく、1分が終わってたらマニュアル戦闘
								if (mBattleManager.GetGameManuaFlag())
								{
									if (!mGvGUnitFlag)
									{
										//手動モードの自動バトルチェック
										if (ManualBattleCheck())
										{
											mUnitState = eUNIT_STATE.eSTATE_BATTLE;
										}
									}
								}
							}


							//相手を探さない時はWAITのまま
							if (mUnitState == eUNIT_STATE.eSTATE_WAIT)
							{
								//だめならアニメ変更
								if (mBattleManager.GetGeneralUnit(0).GetMoveAnimeFlag())
								{
									// Still waiting: the move animation plays while general unit 0
									// reports its move-animation flag; otherwise the idle
									// animation plays.
									ManualAutoMoveAnim();
								}
								else
								{
									WaitAnim();
								}
							}
						}
						else
						{
							SelectMove();
						}
					}
					else
					{
						// Once a target is found, the unit enters MOVE and calls MoveToTarget in
						// the same frame, so a target already in reach becomes a fight without a
						// frame of delay.
						mUnitState = eUNIT_STATE.eSTATE_MOVE;

						// A result of -1 sends the unit back to WAIT; a result of 1 stops it with
						// the idle animation facing mPosVec and enters BATTLE.
						int nRt = MoveToTarget();
						if (nRt == -1)
						{//ターゲット消失
							mUnitState = eUNIT_STATE.eSTATE_WAIT;
						}
						else if (nRt == 1)
						{//戦闘状態
							// mBlockObjRange is zeroed whenever a fight starts from movement.
							mBlockObjRange = 0;
							mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
							mUnitState = eUNIT_STATE.eSTATE_BATTLE;
						}
					}
				}
				else
				{
					//マーチ移動
					MarchMove();
				}
			}
			else
			{
				//復旧地帯移動
				RecoveryMove();
			}
		}
		else if (mUnitState == eUNIT_STATE.eSTATE_MOVE)
		{
			int nRt = MoveToTarget();
			if (nRt == -1)
			{//ターゲット消失
				mUnitState = eUNIT_STATE.eSTATE_WAIT;
			}
			else if (nRt == 1)
			{//戦闘状態
				mBlockObjRange = 0;
				mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
				mUnitState = eUNIT_STATE.eSTATE_BATTLE;
			}
			else if (nRt == 0)
			{//ターゲットロックが掛かってない
				// Only units without a touch lock change target while walking; a touch lock keeps
				// the chosen target.
				if (!mLockTouchTarget)
				{
					//LOCK_CHANGE_MAXフレームに一回
					mLockChangeCount ++;
					// Example: with the counter at 9, 10 % 10 = 0, so SearchClosestEnemy runs on
					// every tenth frame.
					mLockChangeCount %= LOCK_CHANGE_MAX;

					if (mLockChangeCount == 0)
					{
						//移動中のターゲット変更
						SearchClosestEnemy();
					}
				}
			}
		}
		else if (mUnitState == eUNIT_STATE.eSTATE_BATTLE)
		{
			// BattleTarget returning false ends the fight; true means it continues, and
			// CancelMovePos may still abort it in favour of a selected move.
			if (!BattleTarget())
			{
				//バトル外ならWAITに戻る
				mUnitState = eUNIT_STATE.eSTATE_WAIT;
			}
			else
			{
				//ユーザー操作移動中に敵が来たら解除
				CancelMovePos();
			}
		}
		else if (mUnitState == eUNIT_STATE.eSTATE_ORDER_MOVE)
		{
			PointMove();
		}
		else if (mUnitState == eUNIT_STATE.eSTATE_PUSH_BACK)
		{
			// PushBack returns true when the knock-back is over.
			if (PushBack())
			{
				mUnitState = eUNIT_STATE.eSTATE_WAIT;
			}
		}
		else if (mUnitState == eUNIT_STATE.eSTATE_DEATH)
		{
			// mSummonActive separates the first death frame, which does the one-time teardown,
			// from later frames, which only wait for the fade.
			if(mSummonActive)
			{
				// Rolls the death-triggered abilities (skill charge, revival) before anything is
				// hidden.
				OneShotAbility();

				mBattleManager.AddCrushingUnitCount();

				mBattleManager.GetEffectManager().OneShotParticle(7, transform.localPosition.x + mArmyParamData.paramSummonEffOffsetX, transform.localPosition.y + mArmyParamData.paramSummonEffOffsetY);

				if (!mGvGUnitFlag)
				{
					//選択状態をWAITに戻す
					mBattleManager.SetUnitWait(mUnitID);
					// SetUnitWait and ResetUnitLevel run only for non-GvG units.
					mBattleManager.ResetUnitLevel(mUnitID);
				}

				if (mLevelUpEffect != null)
				{
					mLevelUpEffect.SetActive(false);
				}
				mUnitElement.SetActive(false);
				mUnitElement.SetSkillActive(false);
				mUnitName.SetActive(false);
				mUnitEffect.SetActive(false);
				mUnitHeal.SetActive(false);
				mUnitHpBar.SetActive(false);
				// Disabling hits takes the unit out of UpdateUnitIcon and the early-outs in the
				// hit searches; SetFadeOut starts the fade that later sets mFadeEnd.
				mUnitHitEnable = false;
				SetFadeOut();

				mBattleManager.GetAudioManager().PlaySe(8);
				mSummonActive = false;

				// Only units with an ID below 5 release their recovery slot here.
				if(mUnitID < 5)
				{
					SetRecoveryCancel();
				}
			}
			else
			{
				//フェードアウトが終わったらキャラクターの削除を行う
				if(mFadeEnd)
				{
					// After the fade, the unit is removed with UnitDeath(true), and GvG units also
					// destroy their overlays.
					UnitDeath(true);

					//ギルド対戦用
					if(mGvGActiveFlag && mGvGUnitFlag)
					{
						GvGObjectDelete();
					}

					// A revival rolled by OneShotAbility asks the battle manager to summon this
					// unit again, except during a skill production; the flag is cleared either
					// way.
					if (mAbilityAlive && !mBattleManager.GetGameSkillFlag())
					{
						mBattleManager.SummonAliveUnit(mUnitID);
					}
					mAbilityAlive = false;
				}
			}
			// The death state always ends the frame here, so no hit checks or ability updates run
			// for a dying unit.
			return;
		}

		// The renderer stays off for the first active frame after SummonAgain and is switched on
		// from the next frame.
		if(mInitDraw)
		{
			mChildrenObject.renderer.enabled = true;
		}
		else
		{
			mInitDraw = true;
		}

		//アニメ平面判定
		CalcAnimPlane();

		// All collision, healing, ability and icon work is skipped while a skill production runs.
		if (!mBattleManager.GetGameSkillFlag())
		{
			BitShotUpdate();

			//各種あたり判定
			HitEnableCheck();
			CalcCheckBlock();

			// These run in this order, so OutFrameHitCheck and ScreenFrameHitCheck see the
			// position after the pushes applied by the earlier checks.
			PlayerHitCheck();
			EnemyHitCheck();
			BossHitCheck();
			MoveHitCheck();
			RecoveryCheck();
			ClearLineHitCheck();
			OutFrameHitCheck();
			ScreenFrameHitCheck();

			//特殊能力更新
			CheckUpdateAbility();

			//アイコンの位置を修正
			UpdateUnitIcon();

			//マップ属性でにじみを作る
			CheckUnitMapAttr();

			//追加効果
			CheckAdditionalParam();

			//スキル待機中のダメージ与え
			CheckForceSkillWaitDamage();

			//ギルド対戦用
			if (mGvGUnitFlag)
			{
				//ギルド対戦用時間切れ
				if (mGvGActiveTime < mBattleManager.GetTimerManager().GetFloatTime())
				{
					// In GvG, HP is set to 0 once the timer passes the deadline that SummonAgain
					// computed.
					mArmyParamData.paramHp = 0;
				}
			}
		}

		//plain描画順更新
		CalcPriority();

		// Cleared at the end of every frame, so RecoveryMove sees a cancel request only if it was
		// raised before RecoveryMove ran in the same frame or between frames.
		mRecoveryCancelFlag = false;
	}
	/// <summary>
	/// Runs after the FixedUpdate work: the fade advances every frame, while the name label follows
	/// only friend and GvG units.
	/// </summary>
	private void LateUpdate()
	{
		//２D処理終了
		FadeUpdate();

		if (!mBattleManager.GetGameSkillFlag())
		{
			if (this.gameObject.activeSelf)
			{
				if (mUnitHitEnable || (mUnitState == eUNIT_STATE.eSTATE_PUSH_BACK))
				{
					if (mFriendUnitFlag || mGvGUnitFlag)
					{
						mUnitName.SetPosition(transform.localPosition.x, transform.localPosition.y + mArmyParamData.paramIconOffset - NAME_OFFSET_Y);

						//ギルド対戦用
						if (mGvGUnitFlag)
						{
							// Remaining GvG time for the label, clamped at zero. Example: deadline
							// 90 and timer 95 give −5, so the label shows 0.
							float fTime =  mGvGActiveTime - mBattleManager.GetTimerManager().GetFloatTime();
							if (fTime < 0.0f) fTime = 0.0f;
							mUnitName.SetActiveTime(fTime);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// クロージャーターゲットを探す
	/// </summary>
	bool CheckSearchClosest()
	{
		//選択状態なら探さない
		if (mSelect)	return false;

		//指定があるターゲットを見る
		if (mLockEnemyID >= 0)
		{
			// An enemy lock is checked before a boss lock, so with both alive the enemy is
			// targeted; a dead lock is cleared and the next source is tried.
			if (mBattleManager.GetEnemyUnit(mLockEnemyID).GetHp() > 0)
			{
				mLockTarget = true;

				mTargetUnitID = mLockEnemyID;
				mTargetBossID = -1;
				mImpedimentUnitID = -1;
				mImpedimentBossID = -1;
				mTargetType = eCHOICE_TYPE.eSOLDIER;
				return true;
			}
			else
			{
				// 生存してなかったら無効にする
				mLockEnemyID = -1;
			}
		}
		if (mLockBossID >= 0)
		{
			if (mBattleManager.GetBossUnit(mLockBossID).GetHp() > 0)
			{
				mLockTarget = true;

				mTargetUnitID = -1;
				mTargetBossID = mLockBossID;
				mImpedimentUnitID = -1;
				mImpedimentBossID = -1;
				mTargetType = eCHOICE_TYPE.eBOSS;
				return true;
			}
			else
			{
				// 生存してなかったら無効にする
				mLockBossID = -1;
			}
		}

		//ギルド対戦用ならターゲットを探しに行く
		if (!mGvGUnitFlag)
		{
			//オートバトルだと探さない
			if (mBattleManager.GetGameManuaFlag())
			{
				// Non-GvG units do not search in manual games, which leaves targeting to
				// ManualBattleCheck; GvG units always search.
				return false;
			}
		}

		//手動戦闘ならこちらに来る
		return SearchClosestEnemy();
	}

	/// <summary>
	/// 一番近い敵取得
	/// </summary>
	/// <returns>成立：true</returns>
	public bool SearchClosestEnemy(bool bAttackMode = false)
	{
		// Returns false without touching any target while this unit cannot be hit.
		if (!mUnitHitEnable)	return	false;

		//自分の座標を取得
		Vector2 vPos = GetNowPosition();

		//近くの敵を探す
		float fSubEnemyDis = float.MaxValue;
		float fSubBossDis = float.MaxValue;

		int nIDEnemy = -1;
		int nIDBoss = -1;

		//対象として一番近い1点を探す
		float fSubInit = float.MaxValue;

		//モンスター
		for (int i = 0; i < mBattleManager.GetEnemyHitEnableCount(); i++)
		{
			// Aerial enemies are skipped under the same rule as in IsSelectObject.
			int nID = mBattleManager.GetEnemyHitEnableID(i);

			//ユニットが飛行タイプかつ自分が遠距離攻撃系かつムレ強制ダメージでなければ無視
			if (mBattleManager.GetEnemyUnit(nID).GetArmyType() == eARMY_TYPE.eAERIAL)
			{
				if ((mArmyParamData.paramArmyType != eARMY_TYPE.eARCHER) && (mArmyParamData.paramArmyType != eARMY_TYPE.eWIZARD) && (mArmyParamData.paramDamageType != eDAMAGE_TYPE.eDUAL_TARGET_DAMAGE))
				{
					continue;
				}
			}

			//対象の位置を取得
			Vector2 vVec = mBattleManager.GetEnemyUnit(nID).GetNowPosition();

			//距離調べて一番近ければ記憶
			float fDis = CollisionUtil.FastDistance(vVec, vPos);
			// Strict less-than keeps the first of equally near candidates in list order.
			if (fDis < fSubEnemyDis)
			{
				fSubEnemyDis = fDis;
				nIDEnemy = nID;
			}
		}
		// fSubInit keeps the nearest enemy distance, or float.MaxValue when no enemy qualifies.
		fSubInit = fSubEnemyDis;

		//対象ボス
		for (int i = 0; i < mBattleManager.GetBossHitEnableCount(); i++)
		{
			int nID = mBattleManager.GetBossHitEnableID(i);

			//対象の位置を取得
			Vector2 vVec = mBattleManager.GetBossUnit(nID).GetNowPosition();

			//距離調べて一番近ければ記憶
			float fDis = CollisionUtil.FastDistance(vVec, vPos);
			if (fDis < fSubBossDis)
			{
				fSubBossDis = fDis;
				nIDBoss = nID;
			}
		}

		//敵とボスを比べて近いほうを採用
		if (fSubInit > fSubBossDis)
		{
			// On a tie the enemy is kept; a boss wins only when strictly nearer. With no
			// candidates at all, both IDs end as -1 and the method returns false.
			nIDEnemy = -1;
		}
		else
		{
			nIDBoss = -1;
		}

		//モンスターが居たらモンスター
		if (nIDEnemy != -1)
		{
			//攻撃可能なら更に攻撃判定を見る
			if (bAttackMode)
			{
				//生きてない
				if (mBattleManager.GetEnemyUnit(nIDEnemy).GetHp() <= 0)
				{
					// In attack mode, a dead target, or one whose hit circle does not overlap this
					// unit's attack-range circle (checked below), fails the call without changing
					// targets.
					return false;
				}

				//敵のステータス
				float paramEnemyObjectHitRange = mBattleManager.GetEnemyUnit(nIDEnemy).GetObjHitRange();

				//攻撃範囲外なら変更しない
				float fObjDis;
				Vector2 vEnemyPos = mBattleManager.GetEnemyUnit(nIDEnemy).GetNowPosition();
				if (!CollisionUtil.FastCircleCircleIntersect(vPos, mArmyParamData.paramAttackRange, vEnemyPos, paramEnemyObjectHitRange, out fObjDis))
				{
					return false;
				}
			}


			// Success sets the target, locks it and clears obstacle targets.
			mTargetUnitID = nIDEnemy;
			mTargetBossID = -1;
			mTargetType = eCHOICE_TYPE.eSOLDIER;
			mLockTarget = true;
			mImpedimentUnitID = -1;
			mImpedimentBossID = -1;
			return true;
		}
		else if (nIDBoss != -1)
		{
			//攻撃可能なら更に攻撃判定を見る
			if (bAttackMode)
			{
				//生きてない
				if (mBattleManager.GetBossUnit(nIDBoss).GetHp() <= 0)
				{
					return false;
				}

				//敵のステータス
				float paramEnemyObjectHitRange = mBattleManager.GetBossUnit(nIDBoss).GetObjHitRange();

				//攻撃範囲外なら変更しない
				float fObjDis;
				Vector2 vEnemyPos = mBattleManager.GetBossUnit(nIDBoss).GetNowPosition();
				if (!CollisionUtil.FastCircleCircleIntersect(vPos, mArmyParamData.paramAttackRange, vEnemyPos, paramEnemyObjectHitRange, out fObjDis))
				{
					return false;
				}

				// Only the boss path turns the facing vector toward the target.
				mPosVec = vEnemyPos - vPos;
				mPosVec.Normalize();
			}

			mTargetUnitID = -1;
			mTargetBossID = nIDBoss;
			mTargetType = eCHOICE_TYPE.eBOSS;
			mLockTarget = true;
			mImpedimentUnitID = -1;
			mImpedimentBossID = -1;
			return true;
		}

		//ターゲットは未定
		return false;
	}

	/// <summary>
	/// 一番近いボスを検索（エフェクト装飾用）
	/// </summary>
	/// <returns><c>true</c>, if closest boss was searched, <c>false</c> otherwise.</returns>
	/// <param name="bAttackMode">If set to <c>true</c> b attack mode.</param>
	public bool SearchClosestBoss(bool bAttackMode = false)
	{
		// Same search as SearchClosestEnemy, but bosses are scanned first and a tie goes to the
		// boss; it still returns an enemy when that enemy is strictly nearer.
		if (!mUnitHitEnable)	return	false;

		//自分の座標を取得
		Vector2 vPos = GetNowPosition();

		//近くの敵を探す
		float fSubEnemyDis = float.MaxValue;
		float fSubBossDis = float.MaxValue;

		int nIDEnemy = -1;
		int nIDBoss = -1;

		//対象として一番近い1点を探す
		float fSubInit = float.MaxValue;

		//対象ボス
		for (int i = 0; i < mBattleManager.GetBossHitEnableCount(); i++)
		{
			int nID = mBattleManager.GetBossHitEnableID(i);

			//対象の位置を取得
			Vector2 vVec = mBattleManager.GetBossUnit(nID).GetNowPosition();

			//距離調べて一番近ければ記憶
			float fDis = CollisionUtil.FastDistance(vVec, vPos);
			if (fDis < fSubBossDis)
			{
				fSubBossDis = fDis;
				nIDBoss = nID;
			}
		}

		fSubInit = fSubBossDis;

		//モンスター
		for (int i = 0; i < mBattleManager.GetEnemyHitEnableCount(); i++)
		{
			int nID = mBattleManager.GetEnemyHitEnableID(i);

			//ユニットが飛行タイプかつ自分が遠距離攻撃系かつムレ強制ダメージでなければ無視
			if (mBattleManager.GetEnemyUnit(nID).GetArmyType() == eARMY_TYPE.eAERIAL)
			{
				if ((mArmyParamData.paramArmyType != eARMY_TYPE.eARCHER) && (mArmyParamData.paramArmyType != eARMY_TYPE.eWIZARD) && (mArmyParamData.paramDamageType != eDAMAGE_TYPE.eDUAL_TARGET_DAMAGE))
				{
					continue;
				}
			}

			//対象の位置を取得
			Vector2 vVec = mBattleManager.GetEnemyUnit(nID).GetNowPosition();

			//距離調べて一番近ければ記憶
			float fDis = CollisionUtil.FastDistance(vVec, vPos);
			if (fDis < fSubEnemyDis)
			{
				fSubEnemyDis = fDis;
				nIDEnemy = nID;
			}
		}

		//敵とボスを比べて近いほうを採用
		if (fSubInit > fSubEnemyDis)
		{
			// An enemy wins only when strictly nearer than the nearest boss; fSubInit is updated
			// here but not read again.
			nIDBoss = -1;
			fSubInit = fSubEnemyDis;
		}
		else
		{
			nIDEnemy = -1;
		}

		//モンスターが居たらモンスター
		if (nIDEnemy != -1)
		{
			//攻撃可能なら更に攻撃判定を見る
			if (bAttackMode)
			{
				//生きてない
				if (mBattleManager.GetEnemyUnit(nIDEnemy).GetHp() <= 0)
				{
					return false;
				}

				//敵のステータス
				float paramEnemyObjectHitRange = mBattleManager.GetEnemyUnit(nIDEnemy).GetObjHitRange();

				//攻撃範囲外なら変更しない
				float fObjDis;
				Vector2 vEnemyPos = mBattleManager.GetEnemyUnit(nIDEnemy).GetNowPosition();
				if (!CollisionUtil.FastCircleCircleIntersect(vPos, mArmyParamData.paramAttackRange, vEnemyPos, paramEnemyObjectHitRange, out fObjDis))
				{
					return false;
				}
			}


			mTargetUnitID = nIDEnemy;
			mTargetBossID = -1;
			mTargetType = eCHOICE_TYPE.eSOLDIER;
			mLockTarget = true;
			mImpedimentUnitID = -1;
			mImpedimentBossID = -1;
			return true;
		}
		else if (nIDBoss != -1)
		{
			//攻撃可能なら更に攻撃判定を見る
			if (bAttackMode)
			{
				//生きてない
				if (mBattleManager.GetBossUnit(nIDBoss).GetHp() <= 0)
				{
					return false;
				}

				//敵のステータス
				float paramEnemyObjectHitRange = mBattleManager.GetBossUnit(nIDBoss).GetObjHitRange();

				//攻撃範囲外なら変更しない
				float fObjDis;
				Vector2 vEnemyPos = mBattleManager.GetBossUnit(nIDBoss).GetNowPosition();
				if (!CollisionUtil.FastCircleCircleIntersect(vPos, mArmyParamData.paramAttackRange, vEnemyPos, paramEnemyObjectHitRange, out fObjDis))
				{
					return false;
				}

				mPosVec = vEnemyPos - vPos;
				mPosVec.Normalize();
			}

			mTargetUnitID = -1;
			mTargetBossID = nIDBoss;
			mTargetType = eCHOICE_TYPE.eBOSS;
			mLockTarget = true;
			mImpedimentUnitID = -1;
			mImpedimentBossID = -1;
			return true;
		}

		//ターゲットは未定
		return false;
	}

	/// <summary>
	/// タッチ移動対象チェック
	/// </summary>
	/// <returns>成立：true</returns>
	/// <param name="ID">Identifier.</param>
	bool EnemyTouchCheck(int ID)
	{
		// Only -1 is treated as no target. A living enemy becomes a touch-locked order target,
		// marked with its target icon, and the unit switches to MOVE; a dead one returns false
		// with nothing changed.
		if (ID == -1)
		{
			//マイナスは初期値
			return false;
		}

		//エネルギー保有なら
		if (mBattleManager.GetEnemyUnit(ID).GetHp() > 0)
		{
			mLockTarget = true;
			mLockTouchTarget = true;
			mTargetType = eCHOICE_TYPE.eSOLDIER;
			mUnitState = eUNIT_STATE.eSTATE_MOVE;

			mTargetUnitID = ID;
			mTargetBossID = -1;
			mTargetOrderUnitID = mTargetUnitID;
			mTargetOrderBossID = -1;
			mImpedimentUnitID = -1;
			mImpedimentBossID = -1;

			mBattleManager.GetEnemyUnit(mTargetUnitID).SetTargetIcon();

			return true;
		}

		return false;
	}

	/// <summary>
	/// タッチ移動対象チェック
	/// </summary>
	/// <returns>成立：true</returns>
	/// <param name="ID">Identifier.</param>
	bool BossTouchCheck(int ID)
	{
		// Boss counterpart of EnemyTouchCheck, under the same rules.
		if (ID == -1)
		{
			//マイナスは初期値
			return false;
		}

		//エネルギー保有なら
		if (mBattleManager.GetBossUnit(ID).GetHp() > 0)
		{
			mLockTarget = true;
			mLockTouchTarget = true;
			mTargetType = eCHOICE_TYPE.eBOSS;
			mUnitState = eUNIT_STATE.eSTATE_MOVE;

			mTargetUnitID = -1;
			mTargetBossID = ID;
			mTargetOrderUnitID = -1;
			mTargetOrderBossID = mTargetBossID;
			mImpedimentUnitID = -1;
			mImpedimentBossID = -1;

			mBattleManager.GetBossUnit(mTargetBossID).SetTargetIcon();

			return true;
		}

		return false;
	}

	/// <summary>
	/// ギルド対戦用オブジェクト削除
	/// </summary>
	void GvGObjectDelete()
	{
		// Removes the child objects first, then every overlay this unit owns; the icon, HP bar,
		// element and effect go at once, and the optional status overlays are destroyed only when
		// they exist.
		DeleteChildrenObject();

		Object.Destroy(mUnitIcon.gameObject);
		Object.Destroy(mUnitHpBar.gameObject);
		Object.Destroy(mUnitDamage.gameObject, DELETE_TIME);
		Object.Destroy(mUnitElement.gameObject);
		Object.Destroy(mUnitName.gameObject, DELETE_TIME);
		Object.Destroy(mUnitEffect.gameObject);
		Object.Destroy(mUnitHeal.gameObject, DELETE_TIME);
		if (mUnitBarrier != null)
		{
			Object.Destroy(mUnitBarrier.gameObject, DELETE_TIME);
		}
		if (mUnitSlow != null)
		{
			Object.Destroy(mUnitSlow.gameObject, DELETE_TIME);
		}
		if (mUnitDark != null)
		{
			Object.Destroy(mUnitDark.gameObject, DELETE_TIME);
		}
		if (mUnitAtkUp != null)
		{
			Object.Destroy(mUnitAtkUp.gameObject, DELETE_TIME);
		}
		if (mUnitAtkDown != null)
		{
			Object.Destroy(mUnitAtkDown.gameObject, DELETE_TIME);
		}
		if (mUnitDefUp != null)
		{
			Object.Destroy(mUnitDefUp.gameObject, DELETE_TIME);
		}
		if (mUnitDefDown != null)
		{
			Object.Destroy(mUnitDefDown.gameObject, DELETE_TIME);
		}
	}

	/// <summary>
	/// left and right move
	/// </summary>
	void ScreenFrameHitCheck()
	{
		// Keeps the unit's hit circle within 400 units on either side of the x that cancels
		// tPanelMain's offset. Example: the panel at x = -1000 gives 1000; a unit at x = 1390 with
		// hit range 20 reaches 1410, which is over 1400, so it is set to 1380 and PeakMoveEnd ends
		// its route.
		float fPosX, fLimitMinX, fLimitMapX;
		Vector3 vVec;
		Vector3 vTemp;

		vTemp = transform.localPosition;
		fPosX = vTemp.x + mArmyParamData.paramObjectHitRange;
		vTemp = transform.localPosition;
		fLimitMinX = vTemp.x - mArmyParamData.paramObjectHitRange;
		fLimitMapX = -(tPanelMain.localPosition.x);

		// 両端の画面内チェック
		if (fLimitMapX + 400 < fPosX)
		{
			vVec = transform.localPosition;
			vVec.x = fLimitMapX + 400 - mArmyParamData.paramObjectHitRange;
			transform.localPosition = vVec;
			PeakMoveEnd();
		}
		else if (fLimitMapX - 400 > fLimitMinX)
		{
			vVec = transform.localPosition;
			vVec.x = fLimitMapX - 400 + mArmyParamData.paramObjectHitRange;
			transform.localPosition = vVec;
			PeakMoveEnd();
		}
	}

	/// <summary>
	/// muluti clear line hit check
	/// </summary>
	void ClearLineHitCheck()
	{
		//各モード中はスルー
		if (!mBattleManager.GetSubjugationFlag() && !mBattleManager.GetGvGModeFlag() && !mBattleManager.GetMatchlessModeFlag())
		{
			//当たる敵が画面内と画面外でいなかったら
			if ((mBattleManager.GetEnemyHitEnableCount() == 0) && (mBattleManager.GetEnemyScreenEnableCount() == 0) && (mBattleManager.GetBossHitEnableCount() == 0))
			{
				// Clear fires only when there are no enemies in the hit or screen lists and no
				// bosses, outside subjugation, GvG and matchless modes, once the unit's right edge
				// is within 80 of mMapLimitRD.x.
				float fPosX = transform.localPosition.x + mArmyParamData.paramObjectHitRange;

				// ステージクリアチェック
				if ((mMapLimitRD.x - 80) <= fPosX)
				{
					// SetBattleClear runs only while the quest result type is still 0, and it runs
					// again on every frame the condition holds.
					if (0 == (int)mBattleManager.GetQuestResultType())
					{
						mBattleManager.SetBattleClear(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// 召喚状態へ
	/// </summary>
	public void SummonWait()
	{
		// Forces the unit out of play. Non-GvG units get their element icon and effect refreshed
		// and die with UnitDeath(true); GvG units also hide the element, effect and heal objects
		// and die with UnitDeath(false). Both paths hide the status overlays and zero HP first.
		if (!mGvGUnitFlag)
		{
			mUnitElement.SetElementIcon((int)mArmyParamData.paramElementType);
			mUnitEffect.SetEffectElement((int)mArmyParamData.paramElementType);
			mUnitName.SetActive(false);

			if (mUnitBarrier != null)
			{
				mUnitBarrier.SetActive(false);
			}
			if (mUnitSlow != null)
			{
				mUnitSlow.SetActive(false);
			}
			if (mUnitDark != null)
			{
				mUnitDark.SetActive(false);
			}
			if (mUnitAtkUp != null)
			{
				mUnitAtkUp.SetActive(false);
			}
			if (mUnitAtkDown != null)
			{
				mUnitAtkDown.SetActive(false);
			}
			if (mUnitDefUp != null)
			{
				mUnitDefUp.SetActive(false);
			}
			if (mUnitDefDown != null)
			{
				mUnitDefDown.SetActive(false);
			}

			mArmyParamData.paramHp = 0;

			UnitDeath(true);
		}
		else
		{
			mUnitElement.SetActive(false);
			mUnitName.SetActive(false);

			if (mUnitBarrier != null)
			{
				mUnitBarrier.SetActive(false);
			}
			if (mUnitSlow != null)
			{
				mUnitSlow.SetActive(false);
			}
			if (mUnitDark != null)
			{
				mUnitDark.SetActive(false);
			}
			if (mUnitAtkUp != null)
			{
				mUnitAtkUp.SetActive(false);
			}
			if (mUnitAtkDown != null)
			{
				mUnitAtkDown.SetActive(false);
			}
			if (mUnitDefUp != null)
			{
				mUnitDefUp.SetActive(false);
			}
			if (mUnitDefDown != null)
			{
				mUnitDefDown.SetActive(false);
			}

			mUnitEffect.SetActive(false);
			mUnitHeal.SetActive(false);

			mArmyParamData.paramHp = 0;

			UnitDeath(false);
		}
	}

	/// <summary>
	/// 再召喚のセット
	/// </summary>
	public void SummonAgain()
	{
		//勇者で止めるか用に残しておく
		mLockEnemyID = -1;
		mLockBossID = -1;

		mSelectMoveX = 0.0f;
		mSelectMoveY = 0.0f;

		mRecoveryCancelFlag = false;
		// Recovery state starts empty; setting the ID to -1 here does not release a slot on
		// general unit 0.
		mRecoveryID = -1;
		mRecoveryCount = 0;
		mRecoverySelect = false;
		mRecoveryStart = false;
		mRecoveryPos = new Vector2(0.0f, 0.0f);
		mPlayerHitEnable = true;

		//ヒットポイントの復活
		mArmyParamData.paramHp = mParamMaxHp;

		//アニメ向きを初期化
		mPosVec.x = 1.0f;
		// The unit faces right by default.
		mPosVec.y = 0.0f;

		//フェードアウト解除
		mChildrenObject.renderer.enabled = false;

		//Priorityリセット
		mSelect = false;
		mPriorityHit = false;

		//ドローフラグリセット
		mInitDraw = false;

		//戦闘前の場所を記憶
		mBeforePosX = transform.localPosition.x;
		mBeforePosY = transform.localPosition.y;

		//親がいないと親子関係を切った時にエフェクトが出ないので現状維持
		mBattleManager.GetEffectManager().OneShotParticle(8, transform.localPosition.x + mArmyParamData.paramSummonEffOffsetX, transform.localPosition.y + mArmyParamData.paramSummonEffOffsetY);

		// NONE holds the unit until the game start flag; the renderer switched off above comes
		// back on the second active frame through mInitDraw.
		mUnitState = eUNIT_STATE.eSTATE_NONE;

		//位置の修正
		mUnitIcon.SetPosition(transform.localPosition.x, transform.localPosition.y + mArmyParamData.paramIconOffset);
		mUnitDamage.SetPosition(transform.localPosition.x, transform.localPosition.y + mArmyParamData.paramIconOffset);
		mUnitElement.SetPosition(transform.localPosition.x + mArmyParamData.paramSummonEffOffsetX, transform.localPosition.y + mArmyParamData.paramSummonEffOffsetY);
		if (mFriendUnitFlag || mGvGUnitFlag)
		{
			// Same label placement as in LateUpdate.
			mUnitName.SetPosition(transform.localPosition.x, transform.localPosition.y + mArmyParamData.paramIconOffset - NAME_OFFSET_Y);
			mUnitName.SetActive(true);
		}
		mUnitEffect.SetPosition(transform.localPosition.x, transform.localPosition.y);
		mUnitHeal.SetPosition(transform.localPosition.x, transform.localPosition.y);

		//本体を有効に戻す
		gameObject.SetActive(true);

		if (!mGvGUnitFlag)
		{
			mUnitElement.SetActive(true);

			// The skill-ready effect reappears at once if the skill limit already holds.
			if (mBattleManager.IsBattleSkillLimit(mUnitID))
			{
				mUnitEffect.SetActive(true);
				mUnitElement.SetSkillActive(true);
			}
		}
		else
		{
			//ギルド対戦用
			mGvGActiveFlag = true;
			// mGvGActiveTime holds a duration from SetGvGActiveTime; adding the current timer
			// turns it into the deadline checked by FixedUpdate and LateUpdate. Example: 30 at
			// time 60 gives 90. Each call adds the timer again.
			mGvGActiveTime += mBattleManager.GetTimerManager().GetFloatTime();
		}

		//アニメセット
		mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);

		//SE表現
		mBattleManager.GetAudioManager().PlaySe(9);

		//召喚状態へ移行
		mSummonActive = true;

		//色状態を元に戻す
		ColorReset();
	}

	/// <summary>
	/// boss hit check
	/// </summary>
	void BossHitCheck()
	{
		// Runs only outside BATTLE; for each overlapping boss it either starts a fight or pushes
		// the unit out.
		if (!mUnitHitEnable)	return;

		bool bTarget = false;

		if (mUnitState != eUNIT_STATE.eSTATE_BATTLE)
		{
			bTarget = true;
			//ターゲットが外れてて移動中のみ当たりを見る
		}

		if (bTarget)
		{
			//自分の座標を取得
			Vector2 vPos = GetNowPosition();

			//当たり判定
			for (int i = 0; i < mBattleManager.GetBossHitEnableCount(); i++)
			{
				//対象IDを取得
				int nID = mBattleManager.GetBossHitEnableID(i);

				//対象の位置を取得
				Vector2 vVec = mBattleManager.GetBossUnit(nID).GetNowPosition();

				//あたり判定
				float sq = 0;
				if (CollisionUtil.FastCircleCircleIntersect(vPos, mArmyParamData.paramObjectHitRange, vVec, mBattleManager.GetBossUnit(nID).GetObjHitRange(), out sq))
				{
					//対象への向きをあたりとして取得
					Vector2 vNormal = new Vector2(0.0f, 0.0f);

					//対象への方向をチェックして逆方向に動いている時は止める
					vNormal.x = vPos.x - vVec.x;
					vNormal.y = vPos.y - vVec.y;

					vNormal.Normalize();

					// A negative dot product means the unit is facing into the boss; outside
					// push-back, that switches to BATTLE with that boss and stops checking.
					float fRad = Vector2.Dot(vNormal, mPosVec);
					if ((fRad < 0.0f) && (mUnitState != eUNIT_STATE.eSTATE_PUSH_BACK))
					{
						mTargetType = eCHOICE_TYPE.eBOSS;
						mUnitState = eUNIT_STATE.eSTATE_BATTLE;

						mTargetUnitID = -1;
						mTargetBossID = nID;
						mTargetPeak = false;
						mLockTarget = true;
						break;
					}

					// Otherwise the unit is pushed away along vNormal by the square root of the
					// overlap value plus one, capped at one move step. Example: a value of 16
					// gives 4 + 1 = 5, which speed 3 without aura caps to 3.
					float fPush = Mathf.Sqrt(sq);
					++fPush;		//めり込み対策の低速度調整
					//再利用でスピードを調整して引っ掛かり対策
					if(fPush > mArmyParamData.paramMoveSpeed * mExAuraSpeed)
					{
						fPush = mArmyParamData.paramMoveSpeed * mExAuraSpeed;
					}
					vNormal *= fPush;

					Vector3 vVec3 = new Vector3(vNormal.x, vNormal.y, 0.0f);
					transform.localPosition += vVec3;
				}
			}
		}
	}

	/// <summary>
	/// 移動選択
	/// </summary>
	void SelectMove()
	{
		// Steps one move length per frame toward the select point. It never snaps onto the point,
		// so the unit stops within one step of it.
		Vector2 vSrc = GetNowPosition();
		Vector2 vDst = new Vector2(mSelectMoveX, mSelectMoveY);

		float fMoveEnd = CollisionUtil.FastDistance(vSrc, vDst);

		// FastDistance is compared with the squared step length. Example: speed 2 with aura 1.5
		// gives a step of 3 and a threshold of 9.
		float fSelfSpeed = mArmyParamData.paramMoveSpeed * mExAuraSpeed * (mArmyParamData.paramMoveSpeed * mExAuraSpeed);

		if (fMoveEnd >= fSelfSpeed)
		{
			mPosVec = vDst - vSrc;

			mPosVec.Normalize();
			Vector2 vPos = mPosVec;
			vPos *= mArmyParamData.paramMoveSpeed * mExAuraSpeed;
			vPos += vSrc;

			transform.localPosition = new Vector3(vPos.x, vPos.y, 0.0f);

			//歩きアニメーションセット
				if (mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_MOVE)
				{
					mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_MOVE, mPosVec);
				}
		}
		else
		{
			//待機アニメーションセット
				if (mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_WAIT)
				{
					// Inside that threshold only the animation changes.
					mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
				}
		}
	}

	/// <summary>
	/// 歩き移動の設定
	/// </summary>
	/// <param name="fX">F x.</param>
	/// <param name="fY">F y.</param>
	public void SelectMovePos(float fX, float fY)
	{
		// Only stores the point; SelectMove walks to it while the unit is selected, and
		// CancelMovePos reads it during a fight.
		mSelectMoveX = fX;
		mSelectMoveY = fY;
	}

	/// <summary>
	/// リカバリー地帯へ移動
	/// </summary>
	void RecoveryMove()
	{
		//オート移動チェック
		bool bMoveAnime = false;
		// While general unit 0 reports its move-animation flag, the spot is re-read every frame
		// and the unit keeps the move animation.
		if (mBattleManager.GetGeneralUnit(0).GetMoveAnimeFlag())
		{
			mRecoveryPos = mBattleManager.GetGeneralUnit(0).GetRecoveryPos(mRecoveryID);
			bMoveAnime = true;
		}
		
		//停止している場合
		if(!mRecoveryStart)
		{
			float fSelfSpeed = mArmyParamData.paramMoveSpeed * mExAuraSpeed * (mArmyParamData.paramMoveSpeed * mExAuraSpeed);

			Vector2 vSrc = GetNowPosition();

			float fMoveEnd = CollisionUtil.FastDistance(vSrc, mRecoveryPos);

			// Same stepping as SelectMove; on arrival the unit snaps onto the spot, faces right
			// and mPlayerHitEnable goes false.
			if(fMoveEnd >= fSelfSpeed)
			{
				mPosVec = mRecoveryPos - vSrc;

				mPosVec.Normalize();
				Vector2 vPos = mPosVec;
				vPos *= mArmyParamData.paramMoveSpeed * mExAuraSpeed;
				vPos += vSrc;

				transform.localPosition = new Vector3(vPos.x, vPos.y, 0.0f);

				//歩きアニメーションセット
				if (mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_MOVE)
				{
					mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_MOVE, mPosVec);
				}
			}
			else
			{
				mRecoveryStart = true;
				mPlayerHitEnable = false;
				mPosVec.x = 1.0f;
				mPosVec.y = 0.0f;

				transform.localPosition = new Vector3(mRecoveryPos.x, mRecoveryPos.y, 0.0f);

				if(!bMoveAnime)
				{
					if (mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_WAIT)
					{
						mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
					}
				}
				else
				{
					if (mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_MOVE)
					{
						mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_MOVE, mPosVec);
					}
				}
			}
		}
		else
		{
			if (!bMoveAnime)
			{
				if (mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_WAIT)
				{
					mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
				}
			}
			else
			{
				// After arrival, while that flag is set, the unit is pinned to the refreshed spot
				// every frame.
				transform.localPosition = new Vector3(mRecoveryPos.x, mRecoveryPos.y, 0.0f);

				if (mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_MOVE)
				{
					mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_MOVE, mPosVec);
				}
			}
		}

		//止まってHPが満タン
		if(mArmyParamData.paramHp == mParamMaxHp)
		{
			// Full HP ends recovery at any time, even in the middle of the walk.
			mRecoveryCancelFlag = false;
			//通常状態に戻す
			SetRecoveryCancel();
		}
		else if(mRecoveryCancelFlag)
		{
			//ターゲット停止でストップなら止める
			if(mRecoveryStart)
			{
				// A cancel request ends recovery only after arrival; during the walk it is
				// discarded.
				SetRecoveryCancel();
			}
			//キャンセル状態に戻す
			mRecoveryCancelFlag = false;
		}
	}

	/// <summary>
	/// ルート修正
	/// </summary>
	void CancelMovePos()
	{
		// During a fight, a selected unit whose facing points away from its select point (negative
		// dot product) drops the fight, clears all targets, returns to WAIT and takes one step
		// toward the point. When the unit stands on the point, the direction normalizes to zero,
		// the dot product is 0 and nothing changes.
		if (mSelect)
		{
			//選択時に伸ばした途中に敵が居たらキャンセルして戦闘ステート
			Vector2 vSrc = GetNowPosition();
			Vector2 vDst = new Vector2(mSelectMoveX - vSrc.x, mSelectMoveY - vSrc.y);

			vDst.Normalize();

			float fRad = Vector2.Dot(vDst, mPosVec);
			if (fRad < 0.0f)
			{
				mTargetUnitID = -1;
				mTargetBossID = -1;
				mTargetOrderUnitID = -1;
				mTargetOrderBossID = -1;
				mImpedimentUnitID = -1;
				mImpedimentBossID = -1;
				mPeakMoveFlag = false;
				mTargetPeak = false;
				mNextPeak = false;
				mEndPeak = false;
				mLockTarget = false;
				mLockTouchTarget = false;
				mUnitState = eUNIT_STATE.eSTATE_WAIT;
				mMarchMode = false;
				mManualMarchMode = false;

				mPosVec = vDst;

				Vector2 vPos = mPosVec;
				vPos *= mArmyParamData.paramMoveSpeed * mExAuraSpeed;
				vPos += vSrc;
				transform.localPosition = new Vector3(vPos.x, vPos.y, 0.0f);
			}
		}
	}

	/// <summary>
	/// 近い敵で止まる
	/// </summary>
	/// <returns><c>true</c>, if battle check was manualed, <c>false</c> otherwise.</returns>
	bool ManualBattleCheck()
	{
		// Picks a target only within the start range; enemies are tried first, so an enemy inside
		// that range is taken even when a boss is nearer.
		if (!mUnitHitEnable)	return	false;

		//自分の座標を取得
		Vector2 vPos = GetNowPosition();

		// The threshold is the start range squared. Example: 100 gives 10000.
		float fStart = mParamAttackRangeStart * mParamAttackRangeStart;

		//近くの敵を探す
		float fSubEnemyDis = float.MaxValue;
		float fSubBossDis = float.MaxValue;

		int nIDEnemy = -1;
		int nIDBoss = -1;

		//モンスター
		for (int i = 0; i < mBattleManager.GetEnemyHitEnableCount(); i++)
		{
			int nID = mBattleManager.GetEnemyHitEnableID(i);

			//ユニットが飛行タイプかつ自分が遠距離攻撃系かつムレ強制ダメージでなければ無視
			if (mBattleManager.GetEnemyUnit(nID).GetArmyType() == eARMY_TYPE.eAERIAL)
			{
				if ((mArmyParamData.paramArmyType != eARMY_TYPE.eARCHER) && (mArmyParamData.paramArmyType != eARMY_TYPE.eWIZARD) && (mArmyParamData.paramDamageType != eDAMAGE_TYPE.eDUAL_TARGET_DAMAGE))
				{
					continue;
				}
			}

			//対象の位置を取得
			Vector2 vVec = mBattleManager.GetEnemyUnit(nID).GetNowPosition();

			//距離調べて一番近ければ記憶
			float fDis = CollisionUtil.FastDistance(vVec, vPos);
			if (fDis < fSubEnemyDis)
			{
				fSubEnemyDis = fDis;
				nIDEnemy = nID;
			}
		}

		// With no eligible enemy, the distance stays float.MaxValue and the boss scan runs.
		if (fSubEnemyDis < fStart)
		{
			mLockTarget = true;

			mTargetUnitID = nIDEnemy;
			mTargetBossID = -1;
			mImpedimentUnitID = -1;
			mImpedimentBossID = -1;
			mTargetType = eCHOICE_TYPE.eSOLDIER;
			return true;
		}

		//対象ボス
		for (int i = 0; i < mBattleManager.GetBossHitEnableCount(); i++)
		{
			int nID = mBattleManager.GetBossHitEnableID(i);

			//対象の位置を取得
			Vector2 vVec = mBattleManager.GetBossUnit(nID).GetNowPosition();

			//距離調べて一番近ければ記憶
			float fDis = CollisionUtil.FastDistance(vVec, vPos);
			if (fDis < fSubBossDis)
			{
				fSubBossDis = fDis;
				nIDBoss = nID;
			}
		}

		if (fSubBossDis < fStart)
		{
			mLockTarget = true;

			mTargetUnitID = -1;
			mTargetBossID = nIDBoss;
			mImpedimentUnitID = -1;
			mImpedimentBossID = -1;
			mTargetType = eCHOICE_TYPE.eBOSS;
			return true;
		}

		return false;
	}

	/// <summary>
	/// ロード中にマイナスのHPになったものの処理
	/// </summary>
	void CheckResultElementIcon()
	{
			// Runs every frame after the game ends. If the element icon is hidden and no skill
			// production runs, the icons come back; otherwise a unit whose HP is not above 0 has
			// its overlays hidden and is removed with UnitDeath(true).
			if (!mUnitElement.IsActive())
			{
				if(!mBattleManager.GetSkillProductionManager().IsSkillProductionFlag())
				{
					if (!mGvGUnitFlag)
					{
						mUnitElement.SetActive(true);
	
						if (mFriendUnitFlag)
						{
							mUnitName.SetActive(true);
						}
					
						if (mBattleManager.IsBattleSkillLimit(mUnitID) )
						{
							mUnitEffect.SetActive(true);
							mUnitElement.SetSkillActive(true);
						}
					}
					else
					{
						mUnitName.SetActive(true);
					}
				}
			}
			else if (mArmyParamData.paramHp <= 0)
			{
				if (mLevelUpEffect != null)
				{
					mLevelUpEffect.SetActive(false);
				}
				mUnitElement.SetActive(false);
				mUnitElement.SetSkillActive(false);
				mUnitName.SetActive(false);

				if (mUnitBarrier != null)
				{
					mUnitBarrier.SetActive(false);
				}
				if (mUnitSlow != null)
				{
					mUnitSlow.SetActive(false);
				}
				if (mUnitDark != null)
				{
					mUnitDark.SetActive(false);
				}
				if (mUnitAtkUp != null)
				{
					mUnitAtkUp.SetActive(false);
				}
				if (mUnitAtkDown != null)
				{
					mUnitAtkDown.SetActive(false);
				}
				if (mUnitDefUp != null)
				{
					mUnitDefUp.SetActive(false);
				}
				if (mUnitDefDown != null)
				{
					mUnitDefDown.SetActive(false);
				}

				mUnitEffect.SetActive(false);
				mUnitHeal.SetActive(false);
				mUnitHpBar.SetActive(false);

				UnitDeath(true);
			}
	}

	/// <summary>
	/// フレンドユニット用
	/// </summary>
	public void SetFriendUnitName()
	{
		mUnitName.SetName(UnitUserName.eUNIT_USER_TYPE.eTYPE_FRIEND, "Friend", string.Empty);
	}

	/// <summary>
	/// ギルド対戦用
	/// </summary>
	/// <param name="name">Name.</param>
	public void SetGvGUnitName(string name)
	{
		mUnitName.SetName(UnitUserName.eUNIT_USER_TYPE.eTYPE_GUILD, name, string.Empty);
	}

	/// <summary>
	/// 撃破数取得用
	/// </summary>
	/// <param name="nID">N identifier.</param>
	public void SetDummy(int nID)
	{
		// Resets this instance to a bare state used for defeat counting: it keeps only the ID,
		// drops the battle manager reference, clears targets and flags, and allocates fresh
		// arrays.
		mUnitID = nID;
		mBattleManager = null;

		mSelect = false;
		mPriorityHit = false;

		mRecoverySelect = false;
		mRecoveryStart = false;
		mPlayerHitEnable = true;

		mTargetUnitID = -1;
		mTargetBossID = -1;
		mTargetOrderUnitID = -1;
		mTargetOrderBossID = -1;
		mImpedimentUnitID = -1;
		mImpedimentBossID = -1;

		mBridgeNo = 0;
		mPeakNo = 0;
		mPeakMoveVal = 0;
		mPeakMoveFlag = false;
		mTargetPeak = false;
		mNextPeak = false;
		mEndPeak = false;

		mPosInstantiateX = 0.0f;
		mPosInstantiateY = 0.0f;
		mPosPointX = 0.0f;
		mPosPointY = 0.0f;
		mAvoidancePointX = 0.0f;
		mAvoidancePointY = 0.0f;
		// The pre-battle position and the damage base position both start at the current position.
		mBeforePosX = transform.localPosition.x;
		mBeforePosY = transform.localPosition.y;

		mDamageBasePosX = mBeforePosX;
		mDamageBasePosY = mBeforePosY;

		mAttackStart = Time.time;
		mPushSub = 0.0f;
		mBlockObjRange = 0.0f;
		mPosVec = new Vector2(0.0f, 0.0f);
		mPushVec = new Vector2(0.0f, 0.0f);
		mSkillVec = new Vector2(0.0f, 0.0f);
		mSkillDamageVec = new Vector2(0.0f, 0.0f);
		// Four check points, sixteen block cells and six element values are newly allocated,
		// zero-filled arrays.
		mCheckPos = new Vector2[4];
		mPosPriority = new Vector3(0.0f, 0.0f, 0.0f);
		mContinuePush = false;
		mMarchMode = false;
		mManualMarchMode = false;
		mSkillUseFlag = false;
		mSkillDamageShake = false;
		mSkillDamagePush = false;
		mSkillDamageShakeTime = 0.0f;
		mSkillDamagePushSpeed = 0.0f;
		mTileMapNo = 0;
		mUnitMapAttr = 0;
		mCheckBlock = new int[16];
		mChargeAtkFlag = false;
		mDeathFlag = false;
		mCheckHit = false;
		mUnitHitEnable = false;
		mGvGUnitFlag = false;
		mGvGActiveTime = 0.0f;

		mParamElementVal = new float[6] {0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f};
		mLevelUpHpRate = 0.0f;
		mLevelUpParamRate = 0.0f;

		mUnitState = eUNIT_STATE.eSTATE_NONE;
		mBeforeState = eUNIT_STATE.eSTATE_NONE;

		mTargetType = eCHOICE_TYPE.eSOLDIER;
		// Marks the instance as a player unit.
		mPlayerFlag = true;
		mLockTarget = false;
		mLockTouchTarget = false;
		mAnimRightFlag = true;
		mGameEndFlag = false;
	}

	/// <summary>
	/// 依存オブジェクトの有無チェック
	/// </summary>
	public void CheckShadowEnable()
	{
		// Checks only direct children named "Sh0" or "Sh00"; a found Transform counts as true.
		mShadowEnable = false;

		//影を探す
		if (mChildrenObject.transform.FindChild("Sh0"))
		{
			mShadowEnable = true;
		}
		else if (mChildrenObject.transform.FindChild("Sh00"))
		{
			mShadowEnable = true;
		}
	}

	/// <summary>
	/// 分身スタート
	/// </summary>
	public void DoppelStart()
	{
		// Doppelgangers start only when no shadow child was found; every slot up to mDoppelUnitMax
		// must already be filled.
		if (!mShadowEnable)
		{
			//　影がない場合は分身する
			for (int i = 0; i < mDoppelUnitMax; i++)
			{
				mDoppelUnit[i].SetActive(true);
				mDoppelUnit[i].SetDoppelStart();
			}
		}
	}

	/// <summary>
	/// 分身終了
	/// </summary>
	public void DoppelEnd()
	{
		// Ends all doppelgangers whether or not a shadow child was found.
		for (int i = 0; i < mDoppelUnitMax; i++)
		{
			mDoppelUnit[i].SetDoppelEnd();
		}
	}

	/// <summary>
	/// オーラを表示
	/// </summary>
	public void AuraStart()
	{

	}

	/// <summary>
	/// オーラを非表示
	/// </summary>
	public void AuraEnd()
	{

	}

	/// <summary>
	/// SSRオーラを表示
	/// </summary>
	public void SSRAuraStart()
	{
		mElementAuraObj.SetActive(true);
	}

	/// <summary>
	/// SSRオーラを非表示
	/// </summary>
	public void SSRAuraEnd()
	{
		mElementAuraObj.SetActive(false);
	}

	/// <summary>
	/// 分身用のユニット作成
	/// </summary>
	/// <param name="nMax">N max.</param>
	public void CreateDoppelUnit(int nMax)
	{
		// Replaces any earlier array; a count of 0 gives an empty array and the doppel loops do
		// nothing.
		mDoppelUnitMax = nMax;
		mDoppelUnit = new DoppelgangerUnit[mDoppelUnitMax];
	}

	/// <summary>
	/// 分身用のユニット追加
	/// </summary>
	/// <param name="nNo">N no.</param>
	/// <param name="cUnit">C unit.</param>
	public void SetDoppelUnit(int nNo, DoppelgangerUnit cUnit)
	{
		// nNo must lie within 0 to mDoppelUnitMax − 1.
		mDoppelUnit[nNo] = cUnit;
	}

	/// <summary>
	/// スキル計算で使う基準Zを返す
	/// </summary>
	/// <returns>The skill base z.</returns>
	public float GetSkillBaseZ()
	{
		// z holds the draw depth, such as the one TutorialWaitSet writes.
		return transform.localPosition.z;
	}

	/// <summary>
	/// HP最大フラグ取得
	/// </summary>
	public bool IsMaxHp()
	{
		// Exact equality; RecoveryCheck clamps HP at the maximum.
		if (mParamMaxHp == mArmyParamData.paramHp)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// HP回復のチェック
	/// </summary>
	void RecoveryCheck()
	{
		//ギルド対戦中じゃなければ
		if (!mGvGUnitFlag)
		{
			//最大HPじゃなければ
			if (!IsMaxHp())
			{
				// Non-GvG units below max HP heal while they pass the distance test or the box
				// test around general unit 0.
				Vector2 vCommanderPos = mBattleManager.GetGeneralUnit(0).GetNowPosition();
				Vector2 vPos = GetNowPosition();

				Vector2 vMinPos = new Vector2(vCommanderPos.x - RECOVERY_WID, vCommanderPos.y + RECOVERY_HEI);
				Vector2 vMaxPos = new Vector2(vCommanderPos.x + RECOVERY_WID, vCommanderPos.y - RECOVERY_HEI);

				// Either test is enough on its own: the RECOVERY_RANGE distance, or the box of
				// ±172 in x and ±70 in y.
				if (CollisionUtil.FastDistance(vPos, vCommanderPos) <= RECOVERY_RANGE || CollisionUtil.SquarePointHit(vMinPos, vMaxPos, vPos))
				{
					mRecoveryCount++;

					//mRecoveryCountMaxごとに回復
					if (mRecoveryCount > mRecoveryCountMax)
					{
						// The count must exceed mRecoveryCountMax, so a heal lands every
						// mRecoveryCountMax + 1 frames. Example: 59 gives every 60th frame.
						mRecoveryCount = 0;

						mArmyParamData.paramHp += mRecoveryHp;

						int nDrawHp = mRecoveryHp;

						//MAXで止める
						if (mArmyParamData.paramHp > mParamMaxHp)
						{
							// The overshoot is trimmed from the displayed number. Example: HP 950,
							// max 1000 and heal 100 give 1050, so 50 is shown, HP is set to 1000
							// and the max SE plays.
							nDrawHp -= mArmyParamData.paramHp - mParamMaxHp;

							mArmyParamData.paramHp = mParamMaxHp;

							//SE表現 /MAX
							mBattleManager.GetAudioManager().PlaySe(32);
						}
						else
						{
							//SE表現 /中間
							mBattleManager.GetAudioManager().PlaySe(33);
						}

						//回復値の表示
						mUnitDamage.SetDamage(nDrawHp, false, 2);
						mUnitHpBar.SetHp(mArmyParamData.paramHp);
					}

					// The heal effect stays on for the whole stay in the zone, not just on heal
					// frames.
					if (!mUnitHeal.IsActive())
					{
						mUnitHeal.SetActive(true);
					}
				}
				else
				{
					// Leaving the zone restarts the count.
					mRecoveryCount = 0;

					if (mUnitHeal.IsActive())
					{
						mUnitHeal.SetActive(false);
					}
				}
			}
			else
			{
				mRecoveryCount = 0;

				if (mUnitHeal.IsActive())
				{
					mUnitHeal.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// 回復力のパラメータセット
	/// </summary>
	/// <param name="nCount">回復速度</param>
	/// <param name="fRate">回復割合</param>
	public void SetRecoveryParam(int nCount, float fRate)
	{
		// The heal amount is fixed from mParamMaxHp at this call and truncated, so this must run
		// after max HP is known. Example: 1000 × 0.05 gives 50.
		mRecoveryCountMax = nCount;
		mRecoveryHp = (int)(mParamMaxHp * fRate);
	}

	/// <summary>
	/// チュートリアル用のパラメータセットその１
	/// </summary>
	public void TutorialWaitSet()
	{
		//マップリミットの設定
		mMapLimitLU = mBattleManager.GetTileMap().GetPostRaceLimited(BattleRaceLimitedMap.MAP_RLIMITED_LU);
		// Tutorial setup: loads the map limits and tile size, shows the unit at once and fixes its
		// draw depth.
		mMapLimitRD = mBattleManager.GetTileMap().GetPostRaceLimited(BattleRaceLimitedMap.MAP_RLIMITED_RD);

		mTileTipWidth = mBattleManager.GetTileMap().GetTipWidth();
		mTileTipHeight = mBattleManager.GetTileMap().GetTipHeight();
		mTileMapWidth = mBattleManager.GetTileMap().GetMapWidth();
		mTileMapHeight = mBattleManager.GetTileMap().GetMapHeight();

		//エフェクト位置調整用に最大値を設定
		mUnitEffect.SetMapLimitY(mMapLimitRD.y);
		mUnitHeal.SetMapLimitY(mMapLimitRD.y);

		//HPの初期化
		if (mPlayerFlag)
		{
			mUnitHpBar.SetInitHpData(mArmyParamData.paramHp, UnitHpBar_Script.eHP_TYPE.ePLAYER_HP, (int)mArmyParamData.paramElementType);
		}
		else
		{
			mUnitHpBar.SetInitHpData(mArmyParamData.paramHp, UnitHpBar_Script.eHP_TYPE.eENEMY_HP, (int)mArmyParamData.paramElementType);

		}

		// Setting the renderer and mInitDraw together skips the one hidden frame that FixedUpdate
		// otherwise gives.
		mChildrenObject.renderer.enabled = true;
		mInitDraw = true;

		//コンティニュー座標でリセットされないので再設定
		ContinueSelectWait();

		//plain描画順
		mPosPriority.x = transform.localPosition.x;
		// The depth set below, for example: mMapLimitRD.y = -600 and y = -200 give z = 600 − 200 +
		// 300 = 700.
		mPosPriority.y = transform.localPosition.y;

		//下に行くほど小さく
		mPosPriority.z = -mMapLimitRD.y + transform.localPosition.y;
		//掃除機の手前以下に同位置
		mPosPriority.z += 300.0f;

		//チュートリアルはPriority有効
		transform.localPosition = mPosPriority;
	}

	/// <summary>
	/// チュートリアル用パラメータセットその２
	/// </summary>
	/// <param name="bSet">If set to <c>true</c> set.</param>
	public void TutorialSetSelect(bool bSet)
	{
		// Changes only the icon, not the selection state.
		if (bSet)
		{
			mUnitIcon.SetActive(true);
			mUnitIcon.SetIcon(UnitIcon_Script.eUNIT_ICON_TYPE.eTYPE_SELECT);
		}
		else
		{
			mUnitIcon.SetActive(false);
		}
	}

	/// <summary>
	/// 解放後の勇者（オート）の動き
	/// </summary>
	void ManualAutoMoveAnim()
	{
		//1分後のマニュアルモード中だったら
		if (mBattleManager.GetGameManuaFlag())
		{
			//ギルド対戦用でなければ
			if (!mGvGUnitFlag)
			{
				// In a manual game for non-GvG units, when the unit's left edge lies more than 400
				// left of the view centre, it faces right and plays the move animation; this
				// method changes only facing and animation, not position.
				float fPosX = 0.0f;
				float fLimitMapX = 0.0f;
				Vector3 vTemp;
				
				vTemp = transform.localPosition;
				fPosX = vTemp.x - mArmyParamData.paramObjectHitRange;
				fLimitMapX = -(tPanelMain.localPosition.x);
				
				// 両端の画面内チェック
				if (fLimitMapX - 400 > fPosX)
				{
					//左側に
					mPosVec.x = 1.0f;
					mPosVec.y = 0.0f;

					if (mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_MOVE)
					{
						mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_MOVE, mPosVec);
					}
				}
				else if (!mManualMarchMode)
				{
					//そうじき処理用
					WaitAnim();
				}
			}
			else
			{
				WaitAnim();
			}
		}
		else
		{
			WaitAnim();
		}
	}

	/// <summary>
	/// 回復中かどうかの判定
	/// </summary>
	public bool IsHealEffect()
	{
		// Reports the heal effect that RecoveryCheck switches on and off.
		return mUnitHeal.IsActive();
	}

	/// <summary>
	/// 子オブジェクトのパラメータセット
	/// </summary>
	/// <param name="UnitAnim">Unit animation.</param>
	/// <param name="SpRend">Sp rend.</param>
	public void SetChildObjectParam(UnitBaseAnim UnitAnim, SpriteRenderer SpRend)
	{
		mUnitAnim = UnitAnim;
		mSpRenderer = SpRend;
	}

	/// <summary>
	/// ギルド対戦用
	/// </summary>
	/// <param name="fTime">F time.</param>
	public void SetGvGActiveTime(float fTime)
	{
		// Stores a duration; SummonAgain adds the current timer to turn it into a deadline.
		mGvGActiveTime = fTime;
	}

	/// <summary>
	/// 特殊能力の更新
	/// </summary>
	void CheckUpdateAbility()
	{
		// Ability timing counts the fixed frames that reach this point: a wait phase, then an
		// active phase of mUseTime frames, after which both counters reset.
		if (mSpecialAbility)
		{
			// Abilities whose wait time and use time are both zero never run.
			if ((mAbilityParam.mWaitTime != 0) || (mAbilityParam.mUseTime != 0))
			{
				//能力発揮してなければ
				if (!mUseAbility)
				{
					mAbilityWaitTime++;

					//待機時間が経過
					if (mAbilityParam.mWaitTime <= mAbilityWaitTime)
					{
						//確率84%だと残りの16%で失敗
						if (mAbilityParam.mProbability != 100)
						{
							// A failed roll leaves the wait counter running, so the roll repeats
							// every frame until it succeeds.
							int nRandom = mBattleManager.GetRandom(0, 100);
							if (nRandom <= mAbilityParam.mProbability)
							{
								InvocationAbility();
								mUseAbility = true;
							}
						}
						//確率100%なら必ず発動
						else
						{
							InvocationAbility();
							mUseAbility = true;
						}
					}
				}
				else
				{
					mAbilityUseTime++;

					//継続時間が経過
					if (mAbilityParam.mUseTime <= mAbilityUseTime)
					{
						// The end of the active phase clears the effect flags set by
						// InvocationAbility.
						mAbilityWaitTime = 0;
						mAbilityUseTime = 0;
						mUseAbility = false;

						mAbilityCritical = false;
						mAbilityShield = false;
						mAbilityBomb = false;
					}
				}
			}
		}

		//スキルチャージ効果が発生したら
		if (mAbilitySkill)
		{
			// A rolled skill charge raises the skill points to half the maximum when they are
			// below it. Example: max 200 gives 100, so 40 becomes 100 while 130 stays.
			float fSkillMax = mBattleManager.GetBattleSkillPointMax(mUnitID);
			fSkillMax *= 0.5f;

			float fSkill = mBattleManager.GetBattleSkillPoint(mUnitID);

			Debug.Log(fSkillMax);
			Debug.Log(fSkill);

			if(fSkillMax > fSkill)
			{
				mBattleManager.SetBattleSkillPoint(mUnitID, (int)fSkillMax);
			}
		}

		//リミットしてれば
		mAbilitySkill = false;
	}

	/// <summary>
	/// 特殊能力の発動
	/// </summary>
	void InvocationAbility()
	{
		// Only critical, shield and bomb set a flag; other types leave every flag unchanged,
		// although the caller still marks the ability as used.
		switch (mAbilityParam.mAbilityType)
		{
			case eABILITY_TYPE.eCRITICAL:
			mAbilityCritical = true;
			break;
			case eABILITY_TYPE.eSHIELD:
			mAbilityShield= true;
			break;
			case eABILITY_TYPE.eBOMB:
			mAbilityBomb= true;
			break;
		}
	}

	/// <summary>
	/// ワンショットの特殊能力
	/// </summary>
	public void OneShotAbility()
	{
		// Called on the first death frame; each successful roll sets a flag that
		// CheckUpdateAbility or the death branch reads later.
		if (mSpecialAbility)
		{
			switch (mAbilityParam.mAbilityType)
			{
				case eABILITY_TYPE.eSKILL:
				{
					int nRandom = mBattleManager.GetRandom(0, 100);

					if (nRandom <= mAbilityParam.mProbability)
					{
						mAbilitySkill = true;
					}
				}
				break;
				case eABILITY_TYPE.eALIVE:
				{
					int nRandom = mBattleManager.GetRandom(0, 100);

					if (nRandom <= mAbilityParam.mProbability)
					{
						mAbilityAlive = true;
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// 強制的に待機アニメーションを行う
	/// </summary>
	public void SetForceWaitAnim()
	{
		mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
	}

	/// <summary>
	/// Set the atk se no.
	/// </summary>
	/// <param name="nSe">N se.</param>
	public void SetAtkSeNo(int nSe, int nEndSe)
	{
		mArmyParamData.paramAtkSe = nSe;
		mArmyParamData.paramAtkEndSe = nEndSe;
	}

	/// <summary>
	/// Gets the anim right flag.
	/// </summary>
	/// <returns><c>true</c>, if anim right flag was gotten, <c>false</c> otherwise.</returns>
	public bool GetAnimRightFlag()
	{
		return mAnimRightFlag;
	}

	/// <summary>
	/// ユニットの常時eXオーラのセット
	/// </summary>
	public void SetUnitExAura()
	{
		//全域スキルなら
		if (mArmyParamData.paramDamageType == eDAMAGE_TYPE.eSKILL_AURA_DAMAGE)
		{
			//エフェクトを探して
			foreach (Transform rTrans in mChildrenObject.transform)
			{
				// Only the first direct child named "ExAura" is moved.
				if (rTrans.name == "ExAura")
				{
					//プレイヤーをセット
					rTrans.GetComponent<UnitExAura>().SetPlayer(this);

					//位置とか摩ってやる
					Vector3 vPos = rTrans.localPosition;
					Quaternion rPos = rTrans.localRotation;
					Vector3 vScl = rTrans.localScale;

					// Assigning parent keeps the world position in Unity, so the saved local
					// position, rotation and scale are written back to keep the same offset under
					// mUnitEffect.
					rTrans.parent = mUnitEffect.transform;

					rTrans.localPosition = vPos;
					rTrans.localRotation = rPos;
					rTrans.localScale = vScl;

					//有効化
					rTrans.gameObject.SetActive(true);

					break;
				}
			}
		}
	}

	/// <summary>
	/// ## ゲッタ ##  / 現在の攻撃力
	/// </summary>
	public int GetExAttack()
	{
		// Example: attack 101 with aura gives 151.5, truncated to 151.
		int nRt = mArmyParamData.paramAttack;

		if (mExAura)
		{
			float fRt = mArmyParamData.paramAttack;
			fRt *= 1.5f;

			nRt = (int)fRt;
		}

		return nRt;
	}

	/// <summary>
	/// ## ゲッタ ##  / 現在の防御力
	/// </summary>
	public int GetExDefense()
	{
		// Same scaling and truncation as GetExAttack.
		int nRt = mArmyParamData.paramDefense;

		if (mExAura)
		{
			float fRt = mArmyParamData.paramDefense;
			fRt *= 1.5f;

			nRt = (int)fRt;
		}

		return nRt;
	}

	/// <summary>
	/// ## ゲッタ ##  / 現在の移動力
	/// </summary>
	/// <returns>The ex move speed.</returns>
	public float GetExMoveSpeed()
	{
		return mArmyParamData.paramMoveSpeed * mExAuraSpeed;
	}

	/// <summary>
	/// eXオーラチェック
	/// </summary>
	void CheckExAura()
	{
		//倍率
		mExAuraSpeed = 1.0f;

		//eXオーラフラグ
		mExAura = false;

		//eXオーラスキル所持＝SSRユニットのはず
		if (mArmyParamData.paramDamageType == eDAMAGE_TYPE.eSKILL_AURA_DAMAGE)
		{
			//ギルド対戦じゃない
			if (!mGvGUnitFlag)
			{
				//オーバーリミット発動
				if (mBattleManager.IsBattleSkillLimit(mUnitID))
				{
					// The aura applies only to aura-damage units outside GvG once the skill limit
					// holds; otherwise the reset above leaves the speed at 1.0.
					mExAura = true;

					//移動速度上昇
					mExAuraSpeed = 1.5f;
				}
			}
		}
	}

	/// <summary>
	/// BGM系SE呼び出しに変更するかチェックする
	/// </summary>
	public void SetSkillBgmSe()
	{
		mSkillBgmSe = false;

		// Looks only on mChildrenObject itself, not on its children.
		SkillBgmSeData rSkillBgmSeData = mChildrenObject.GetComponent<SkillBgmSeData>();

		//存在するならあり
		if (rSkillBgmSeData != null)
		{
			mSkillBgmSe = true;
			mSkillBgmSeID = rSkillBgmSeData.mSkillBgmSe;
		}
	}

	/// <summary>
	/// BGM系SEを出しているか取得
	/// </summary>
	/// <returns><c>true</c>, if call se was ised, <c>false</c> otherwise.</returns>
	public bool IsSkillBgmSe()
	{
		return mSkillBgmSe;
	}

	/// <summary>
	/// スキル用SE番号
	/// </summary>
	/// <returns>The skill BGM se.</returns>
	public int GetSkillBgmSeID()
	{
		return mSkillBgmSeID;
	}
}
