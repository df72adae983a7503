/*
 * Drives one enemy soldier on top of UnitBase: Start and FixedUpdate call the base version first,
 * then run a state machine on mUnitState that finds targets, marches, fights, heals or dies.
 * LateUpdate then places the icon, HP bar, heal visuals and boss warning. Healer enemies are
 * marked by a negative attack value, and raid bosses (mRaidFlag) run a timed cycle of pre-action
 * skills whose per-slot arrays come from SetRaidAtkParam. Callers set the unit up through
 * IncomingIconInit, WarningSet (needed for raid units), WaveInit, and the wave and continue
 * resets. Death hands drops to the battle manager, fades the unit, and destroys its attached UI
 * objects.
 */
using System;
using UnityEngine;


/// <summary>
/// Fields such as mArmyParamData, mUnitAnim, mBattleManager, tPanelMain, the target IDs and
/// mRaidFlag belong to UnitBase. This class only reads and writes them, so their meaning is shared
/// with the base state handlers it calls (ForceBattleCheck, BattleTarget, PushBack and others).
/// </summary>
public class EnemyUnit : UnitBase {
	/// <summary>
	/// NAME_OFFSET_Y is subtracted from the icon offset, so a GvG name label sits 26 units above
	/// the icon anchor. GENERAL_OFFSET_Y is added to a general's y in the raid hit tests, which
	/// moves the general's hit point 39 units down.
	/// </summary>
	private const float NAME_OFFSET_Y				= -26.0f;
	private const float GENERAL_OFFSET_Y			= -39.0f;

	/// <summary>
	/// The first incoming trigger fires once the unit's x is less than the camera reference x plus
	/// 300. The incoming icon is drawn 40 units left of that reference x. INCOMING_UNIT_OFFSET_X is
	/// used as the hit radius of the side-sweep marker in BattleLockMoveRaid, not as an x offset.
	/// </summary>
	private const float INCOMING_ICON_LIMIT			= 300.0f;
	private const float INCOMING_ICON_OFFSET_X		= -40.0f;
	private const float INCOMING_UNIT_OFFSET_X		= 32.0f;

	/// <summary>
	/// Added to the fixed 400 in ReinforcementEnemy, so reinforcements appear 500 units past the
	/// camera's left edge.
	/// </summary>
	private const float SUMMON_OFFSET_X				= 100.0f;

	//消滅時間
	private const float DELETE_TIME		= 2.0f;

	//押し出しレートの調整用
	private const float PUSH_RATE		= 0.3f;

	//押し出し力最小値
	private const float PUSH_MIN_VAL	= 0.1f;

	// 敵ワイドレンジ回復力
	private const float HEAL_RATE_MAX	= 3.0f;

	// 撤退状態時の目標距離
	private const float RETREAT_LEN		= 4000.0f;

	// 敵ヒール開始距離
	private const float HEAL_START_RANGE	= 120.0f;

	// 出現フェードアウト開始座標
	private const float GVG_ENEMY_UNIT_DRAW_X	= 540.0f;

	// 描画ドーナッツの高さ調整用
	private const float DONUT_HEI_RATE		= 0.45f;

	// レイド前動作の種類
	private const int RAID_ATK_ELLIPSE_TYPE			= 0;
	/// <summary>
	/// Pre-action type IDs come from RaidDataList mRangeType. Types 0 (ellipse), 1 (stamp
	/// rectangle) and 7 (smash ring) hit directly around the boss in BattleAttackRaid, and any type
	/// not named in these branches falls to that method's circle test. The other named types place
	/// lock markers and are resolved in BattleLockAttackRaid.
	/// </summary>
	private const int RAID_ATK_STAMP_TYPE			= 1;
	private const int RAID_ATK_REVERSE_TYPE			= 4;
	private const int RAID_ATK_MULTI_TYPE			= 5;
	private const int RAID_ATK_THUNDER_TYPE			= 6;
	private const int RAID_ATK_SMASH_TYPE			= 7;
	/// <summary>
	/// Types 8 through 12 each aim at one element: subtracting RAID_ATK_BASE_TYPE gives the
	/// eELEMENT_TYPE value, so type 10 targets element value 2.
	/// </summary>
	private const int RAID_ATK_BASE_TYPE			= 8;	// 属性狙い撃ちの先頭
	private const int RAID_ATK_ELEMENT_LAST_TYPE	= 12;	// 属性狙い撃ちの末尾
	private const int RAID_ATK_CORNER_TYPE			= 13;
	private const int RAID_ATK_SIDE_TYPE			= 14;
	private const int RAID_ATK_BULLETX_TYPE			= 15;

	// ロック対象数
	private const int BULLETX_LOCK_NUM	= 3;
	/// <summary>
	/// These counts size every lock-marker array. Corner attacks reuse the count of 4, one marker
	/// per screen corner. The thunder attack keeps its last slot (index 5) for general 0.
	/// </summary>
	private const int REVERSE_LOCK_NUM	= 4;
	private const int MULTI_LOCK_NUM	= 5;
	private const int THUNDER_LOCK_NUM	= 6;
	private const int SIDE_LOCK_NUM		= 1;

	/// <summary>
	/// Created by IncomingIconInit and used every step in EnemyIncomingCheck. ObjectDelete destroys
	/// it immediately rather than after DELETE_TIME.
	/// </summary>
	private UnitIncoming mUnitIncoming;
	/// <summary>
	/// Read only in the death branch of FixedUpdate, where each drop value becomes a point item at
	/// the death position.
	/// </summary>
	private sBattleDropItemParam mDropItemParam = default(sBattleDropItemParam);


	// ターゲット表示時間
	private int mTargetIconTime;

	// 出現ウェーブ
	private int mWaveNo;
	/// <summary>
	/// A value of -1 means no stored target. These are set from outside through SetOutRangeUnitID
	/// and SetOutRangeGeneralID, and cleared at game start, when a search fails, after push-back
	/// and in both wave resets.
	/// </summary>
	private int mOutRangeUnitID;
	private int mOutRangeGeneralID;

	// 前動作
	private int[]		mRaidSkillID;
	/// <summary>
	/// These parallel arrays are indexed by the pre-action slot mRaidUseNo. They have mRaidUseNum
	/// entries, are filled from RaidDataList in SetRaidAtkParam, and stay null for units without
	/// raid data.
	/// </summary>
	private int[]		mRaidAtkType;
	private float[]		mRaidAtkRate;
	private float[]		mRaidAtkRangeWid;
	private float[]		mRaidAtkRangeHei;
	private float[]		mRaidOffsetY;

	/// <summary>
	/// Holds one effect object per slot. It is mirrored by x scale to match the boss's facing and
	/// placed on the boss when that slot's pre-action starts.
	/// </summary>
	private GameObject[]	mRaidSkillObj;
	/// <summary>
	/// The lock arrays all have mRaidLockNum entries. mRaidLockSkillPos stores the hit centre,
	/// which is the marker position plus the slot's Y offset. mRaidUseFlag marks which markers may
	/// deal damage in the current cycle.
	/// </summary>
	private GameObject[]	mRaidLockSkillObj;
	private Vector2[]		mRaidLockSkillPos;
	private float[]			mRaidLockMoveSpeed;
	/// <summary>
	/// Used only by the side-sweep marker: -1 means still sweeping and searching, -10 means stuck
	/// to general 0, and any other value is the player unit it follows.
	/// </summary>
	private int[]			mRaidLockUnitID;
	private bool[]			mRaidUseFlag;
	/// <summary>
	/// Set from the lock-type slots in SetRaidAtkParam. It bounds every loop over the marker
	/// arrays.
	/// </summary>
	private int				mRaidLockNum;
	/// <summary>
	/// The animation that counts as the pre-action. TYPE01, TYPE02 and TYPE03 go with slots 0, 1
	/// and 2. While this animation plays, RaidAtkUpdate stops counting and BattleRaidTarget waits
	/// for its event and its end.
	/// </summary>
	private eANIMATION_STATE	mRaidAnimState;

	/// <summary>
	/// mRaidAtkWaitCount counts fixed steps up to mRaidAtkLimitCount, which is mRaidAtkCoolCount
	/// plus GetRandom(0, mRaidAtkRandCount). With a move_time of 2 s and a wait_time of 1 s, the
	/// limit is 60 plus a roll from GetRandom(0, 30).
	/// </summary>
	private int				mRaidUseNo;
	private int				mRaidUseNum;
	private int				mRaidAtkWaitCount;
	private int				mRaidAtkLimitCount;
	private int				mRaidAtkCoolCount;
	private int				mRaidAtkRandCount;

	// コンテニュー用残りHP
	private int mContinueHp;

	// 怒り状態のHP
	private int mRaidAngerHp;

	// 怒り状態になる確率
	private int mRaidAngerProbability;

	// ボスの押し出し力
	private float mRaidPushPower;

	// バトル状態になったかのフラグ
	private bool mRaidAtkFlag;

	// レイド前動作があるかのフラグ
	private bool mRaidUseSkillFlag;

	// 出現ワーニング
	private GameObject	mWarningObj;

	// ワーニングアニメーター
	private Animator mWarningAnimator;

	// ウェーブ開始位置
	private Vector3	mWaveStartPos;

	// 死亡時の処理に使用するフラグ
	private bool mActiveDead;

	// 敵出現のフラグ
	private bool mIncomingFlag;

	// 画面内入ったかのフラグ
	private bool mScreenEnableFlag;

	// レイドのステータスを設定しているかのフラグ
	private bool	mRaidParamSet;

	// 敵の職業タイプ
	private eENEMY_JOB_TYPE	mJobType;
	/// <summary>
	/// Taken from the child object in WaveInit, and only for healers. It supplies the ellipse size
	/// and the two heal visuals that LateUpdate rotates.
	/// </summary>
	private HealRangeData	mHealRangeData;
	/// <summary>
	/// The facing that was last applied to the heal visuals. LateUpdate compares it with
	/// mAnimRightFlag, so the rotation is rewritten only when the unit turns.
	/// </summary>
	private bool			mHealObjRightFlag;
	/// <summary>
	/// mHealUnitHit is recomputed by SearchHealUnit on each step while the unit is alive. mHealMode
	/// latches true once an ally is first found in range, and only WaveInit and ResetParamUpdate
	/// clear it.
	/// </summary>
	private bool			mHealUnitHit;
	private bool			mHealMode;
	private int				mHealPower;		// 回復量
	private int				mHealCount;		// 次の回復までのカウント
	private int				mHealCountMax;	// 次の回復までの最大カウント
	private float			mHealRangeW;	// 回復有効範囲の横幅
	private float			mHealRangeH;	// 回復有効範囲の縦幅

	// 特殊敵ユニットのAIタイプの格納場所
	private eSPECIAL_ENEMY_TYPE mSpecialEnemyType;

	/**
	 * コンストラクタ
	 */
	public EnemyUnit() {
	}

	/**
	 * ウェーブ番号のセーブ
	 */
	public void SetWaveNo(int set) {
		// Compared against the wave argument in ReinforcementEnemy and WaveInit, which decides
		// whether this unit takes part in that wave.
		mWaveNo = set;
	}

	/**
	 * ウェーブ番号の取得
	 */
	public int GetWaveNo() {
		return mWaveNo;
	}

	/**
	 * 増援かの判断
	 */
	public void ReinforcementEnemy(int wave) {
		// Units of this wave with HP left are re-placed 500 ahead of the camera's left reference
		// point, plus their own x in the wave's layout. They keep their original y and z.
		if(mWaveNo == wave && mParamMaxHp > 0) {
			Vector3 position;
			Vector3 localPos = tPanelMain.localPosition;

			// カメラ座標から計算
			position = new Vector3(	-(localPos.x) + (gameObject.transform.localPosition.x) + 400.0f + SUMMON_OFFSET_X,
									gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);

			// Traced example: with a panel local x of -1000 and a unit layout x of 50, the new x
			// is 1000 + 50 + 400 + 100 = 1550.
			gameObject.transform.localPosition = position;

			mUnitHpBar.SetPosition(	gameObject.transform.localPosition.x,
									gameObject.transform.localPosition.y + mArmyParamData.paramHpBarOffset);
			mUnitHpBar.SetActive(true);
			// A nonzero mContinueHp is the HP saved by ResetParamUpdate, so a unit brought back
			// after a continue keeps its earlier damage. Otherwise it returns at full HP.
			if(mContinueHp != 0) {
				mArmyParamData.paramHp = mContinueHp;
			} else {
				mArmyParamData.paramHp = mParamMaxHp;
			}
			gameObject.SetActive(true);

			// WAIT makes the next FixedUpdate start searching for targets right away, without
			// waiting in NONE for the start flag.
			mUnitState = eUNIT_STATE.eSTATE_WAIT;

			// Plays the summon particle at the unit, moved by its summon effect offsets.
			mBattleManager.GetEffectManager().OneShotParticle(
					8,
					gameObject.transform.localPosition.x + mArmyParamData.paramSummonEffOffsetX,
					gameObject.transform.localPosition.y + mArmyParamData.paramSummonEffOffsetY);
		}
	}

	/**
	 * ウェーブでの初期設定
	 */
	public void WaveInit(int wave) {
		// Resets the pre-action cycle at the start of every wave, so a boss starts again from slot
		// 0 with a zero counter. mRaidAtkLimitCount is not reset here.
		mRaidAnimState			= eANIMATION_STATE.eSTATE_TYPE01;

		mRaidUseNo				= 0;
		mRaidUseNum				= 0;
		mRaidAtkWaitCount		= 0;
		mRaidPushPower			= 0.0f;
		mRaidAtkFlag			= false;
		mRaidUseSkillFlag		= false;
		mContinueHp				= 0;

		// A unit that does not belong to this wave gets HP 0 and is hidden together with its HP
		// bar and every status overlay it has, so FixedUpdate's alive checks skip it.
		if(mWaveNo != wave) {
			mArmyParamData.paramHp = 0;
			if(mUnitBarrier != null) {
				mUnitBarrier.SetActive(false);
			}
			if(mUnitSlow != null) {
				mUnitSlow.SetActive(false);
			}
			if(mUnitDark != null) {
				mUnitDark.SetActive(false);
			}
			if(mUnitAtkUp != null) {
				mUnitAtkUp.SetActive(false);
			}
			if(mUnitAtkDown != null) {
				mUnitAtkDown.SetActive(false);
			}
			if(mUnitDefUp != null) {
				mUnitDefUp.SetActive(false);
			}
			if(mUnitDefDown != null) {
				mUnitDefDown.SetActive(false);
			}
			gameObject.SetActive(false);
			mUnitHpBar.SetActive(false);
		}

		if(mGvGEnemyUnit) {
			mUnitName.SetActive(false);
		}

		// Dead units had mParamMaxHp set to 0 in the death branch, so they keep mActiveDead and
		// cannot run the death sequence a second time.
		if(mParamMaxHp > 0) {
			mActiveDead = false;
		}

		// This position is where ResetParamUpdate and ResetWaveWait put the unit back.
		mWaveStartPos = gameObject.transform.localPosition;

		// A negative attack value marks a healer. The heal power is the magnitude and the attack
		// becomes half of it, so an attack of -40 gives a heal power of 40 and an attack of 20.
		if(mArmyParamData.paramAttack >= 0) {
			mJobType			= eENEMY_JOB_TYPE.eENEMY_JOB_ATTACKER;
			mHealObjRightFlag	= false;
			mHealUnitHit		= false;
			mHealMode			= false;
			mHealPower			= 0;
			mHealCount			= 0;
			mHealCountMax		= 0;
			mHealRangeW			= 0.0f;
			mHealRangeH			= 0.0f;
		} else {
			mHealUnitHit		= false;
			mHealMode			= false;
			mJobType			= eENEMY_JOB_TYPE.eENEMY_JOB_HEALER;
			mHealPower			= -mArmyParamData.paramAttack;
			mArmyParamData.paramAttack = mHealPower / 2;
			mHealRangeData		= mChildrenObject.GetComponent<HealRangeData>();
			mHealCount			= 0;
			// The heal interval in fixed steps is attack speed × 3 × 30, so an attack speed of 1.0
			// gives 90 steps between heal animations.
			mHealCountMax		= (int)(mArmyParamData.paramAttackSpeed * HEAL_RATE_MAX * 30);
			mHealRangeW			= mHealRangeData.HealRangeWid;
			mHealRangeH			= mHealRangeData.HealRangeHei;
			// The heal visuals face right at 0° and are mirrored by a 180° turn about Y, matching
			// the unit's facing at wave start.
			mHealObjRightFlag	= mAnimRightFlag;
			if(mHealObjRightFlag) {
				mHealRangeData.HealObject.transform.localEulerAngles	= new Vector3(0.0f,   0.0f, 0.0f);
				mHealRangeData.HealSkillObject.transform.localEulerAngles	= new Vector3(0.0f,   0.0f, 0.0f);
			} else {
				mHealRangeData.HealObject.transform.localEulerAngles	= new Vector3(0.0f, 180.0f, 0.0f);
				mHealRangeData.HealSkillObject.transform.localEulerAngles	= new Vector3(0.0f, 180.0f, 0.0f);
			}
			// SetClosestPlayer and SetClosestLongTypePlayer accept a forced target only when
			// mParamRevengeHp is at least the current HP. Setting it to max HP lets a healer be
			// forced at any HP.
			mParamRevengeHp = mParamMaxHp;
		}

		// 特殊敵も反撃不可能にする
		if(mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eAVOID_TYPE ||
		   mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE) {
			// With a threshold of 0, those forced-target setters pass only once HP is 0 or less,
			// which keeps avoid-type units from being pulled onto player soldiers.
			mParamRevengeHp = 0;
		}
	}

	/**
	 * 初期設定
	 */
	protected override void Start () {
		// 基本のUnitスクリプトの処理
		base.Start();

		// The per-unit display and search state starts empty. Out-range IDs use -1 for none,
		// matching the checks elsewhere.
		mTargetIconTime		= 0;

		mOutRangeUnitID  = -1;
		mOutRangeGeneralID = -1;

		mIncomingFlag	 = false;
		mScreenEnableFlag	 = false;

		mPlayerLockFlag = false;

		mRaidParamSet	= false;

		// 待機アニメーション
		mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);

		// The HP bar is shown here. RaidParamSet waits for this bar to be active before it applies
		// the boss settings.
		mUnitHpBar.SetActive(true);
	}

	/**
	 * 更新
	 */
	protected override void FixedUpdate() {
		// ポーズ状態では処理しない
		if(mBattleManager.GetGamePauseFlag()) {
			// While paused the whole step is skipped, base logic included, so no counters move.
			return;
		}

		// 必殺中は止める
		if(mBattleManager.GetGameSkillFlag()) {
			// During a special skill the base is told to hold this unit, and whether it is on
			// screen decides how. Processing then continues so the skill states below can run.
			SetSkillWait(mScreenEnableFlag);
		}

		// 基本のUnitスクリプトの処理
		base.FixedUpdate();

		// This does work only once per raid boss, the first time its HP bar is active, and does
		// nothing for every other unit.
		RaidParamSet();

		// コンティニューの状態かのチェック
		if(mArmyParamData.paramHp > 0) {
			// In the continue state the unit either waits or, when subjugation is on and general 0
			// still has HP, retreats to the right. It returns early so no fighting happens.
			if(mUnitState == eUNIT_STATE.eSTATE_CONTINUE) {
				if(!mBattleManager.GetSubjugationFlag()) {
					ContinueWaitUpdate();
				} else if(mBattleManager.GetGeneralUnit(0).GetHp() > 0) {
					RetreatUpdate();
				} else {
					ContinueWaitUpdate();	// 野生将軍死亡時のコンティニューも何もしない
				}
				return;
			} else if(mBattleManager.GetContinueFlag()) {
				// どれかの味方コンティニュー状態になったら
				ContinueSelectWait();
				// Any continue on the player side freezes every living enemy here, which keeps
				// enemies from acting while the continue choice is open.
				return;
			} else if(mJobType == eENEMY_JOB_TYPE.eENEMY_JOB_HEALER) {
				// ヒール状態の変化
				mHealUnitHit = SearchHealUnit();
			}
		}

		switch(mUnitState) {
		// Units stay idle until the battle start flag is raised. Stored out-range IDs are then
		// dropped so no stale target carries over.
		case eUNIT_STATE.eSTATE_NONE:
			if(mBattleManager.GetGameStartTimeFlag()) {
				// 誘いIDリセット
				mOutRangeUnitID = -1;
				mOutRangeGeneralID = -1;

				mUnitState = eUNIT_STATE.eSTATE_WAIT;
			}
			break;

		case eUNIT_STATE.eSTATE_SKILL_WAIT:
			// A special skill cancels any pre-action in progress. Effects and lock markers are
			// hidden and the counter goes back to zero, so after the skill the boss waits a full
			// cycle before its next pre-action.
			if(mRaidUseSkillFlag) {
				mRaidAtkWaitCount	= 0;
				mPlayerLockFlag		= false;
				mTargetUnitID		= -1;
				mRaidAtkFlag		= false;
				for(int i = 0;i < mRaidUseNum;i++) {
					mRaidSkillObj[i].SetActive(false);
				}
				for(int i = 0;i < mRaidLockNum;i++) {
					mRaidLockSkillObj[i].SetActive(false);
					mRaidUseFlag[i] = false;
				}
			}
			CheckSkillWait();
			break;

		case eUNIT_STATE.eSTATE_SKILL_DAMAGE:
			CheckSkillDamage();
			break;

		case eUNIT_STATE.eSTATE_SKILL_DAMAGE_WAIT:
			CheckSkillWaitDamage();
			break;

		case eUNIT_STATE.eSTATE_PARALYSIS_WAIT:
			CheckParalysisWait();
			break;

		case eUNIT_STATE.eSTATE_WAIT:
			// Target search depends on the AI type. Dark and flight types prefer ranged players,
			// avoid types look only at general 0, and every other type takes the closest
			// hit-enabled player.
			if(!mHealUnitHit) {
				bool ret	= false;
				bool wide	= false;
				if(mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eDARK_TYPE ||
				   mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eFLIGHT_TYPE) {
					ret	 = SearchClosestLongPlayer();
					wide = true;
				} else if(mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eAVOID_TYPE ||
						  mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE) {
					ret = SearchGeneralPlayer();
				} else {
					ret = SearchClosestPlayer();
				}
				// With nothing in range the unit only updates its march toward the player side.
				if(!ret) {
					MarchMove();	// マーチ設定だけ
				} else {
					// Ground types set up the march before the battle check. Wide (dark and
					// flight) types try the battle check first and march only if it fails, so they
					// head straight for the target they already have.
					if(!wide) {
						MarchMove();	// マーチ設定だけ
						mMarchMode	= true;
						ForceBattleCheck(wide);
					} else {
						// ターゲットが既に決まっているのでその方向に移動
						if(!ForceBattleCheck(wide)) {
							MarchMove();	// マーチ設定
						}
						mMarchMode	= true;
					}
				}
				// Long-attack units may switch to a general target here even when no player
				// soldier was found.
				CheckLongMainAttack();
			} else {
				// A healer in range drops any forced player target, runs its heal timer, and
				// returns to the wait animation once any other animation has finished.
				mPlayerLockFlag	= false;
				CheckHeal();
				if(mUnitAnim.IsAnimEnd() && mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_WAIT) {
					mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
				}
			}
			break;

		case eUNIT_STATE.eSTATE_MOVE:
			// 移動主にランダム反応用
			mUnitState = eUNIT_STATE.eSTATE_WAIT;
			break;

		case eUNIT_STATE.eSTATE_BATTLE:
			// Non-boss battle. Dark and flight units disengage each time an attack animation ends:
			// targets are cleared, the hit range is restored and they return to WAIT, which gives
			// hit-and-run behaviour. Setting ret stops a search on that same step.
			if(!mRaidFlag) {
				bool ret = false;
				if(mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eDARK_TYPE ||
				   mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eFLIGHT_TYPE) {
					if(mUnitAnim.IsAnimEnd() && mUnitAnim.GetAnimState() == eANIMATION_STATE.eSTATE_ATTACK) {
						mTargetUnitID			= -1;
						mTargetGeneralID		= -1;
						mTargetBossID			= -1;
						mLockTarget		= false;
						mPlayerLockFlag		= false;
						mArmyParamData.paramObjectHitRange = mParamMaxObjectHitRange;
						mUnitState				= eUNIT_STATE.eSTATE_WAIT;
						mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);

						ret = true;
					}
				}
				// When BattleTarget reports the fight is over, the unit searches again. It stays
				// in battle only if ForceBattleCheck confirms the new target is in range, which
				// stops it swinging back and forth at the edge of its range.
				if(!BattleTarget() && !ret) {
					ret = false;
					if(mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eDARK_TYPE ||
					   mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eFLIGHT_TYPE) {
						ret = SearchClosestLongPlayer();
					} else if(mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eAVOID_TYPE ||
							  mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE) {
						ret = SearchGeneralPlayer();
					} else {
						ret = SearchClosestPlayer();
					}

					if(ret) {
						// 射程ギリギリにより出戻りを防ぐためレンジ判定
						if(!ForceBattleCheck(false)) {
							mUnitState = eUNIT_STATE.eSTATE_WAIT;
						}
					} else {
						// 関連ユニット達に伝播
						mOutRangeUnitID = -1;
						mOutRangeGeneralID = -1;

						mUnitState = eUNIT_STATE.eSTATE_WAIT;
					}
				}
			} else {
				// RaidAtkUpdate sets mRaidAtkFlag once the cycle counter passes its limit. From
				// then until BattleRaidTarget returns false, the boss plays its pre-action instead
				// of ordinary attacks.
				if(mRaidAtkFlag) {
					// スペシャルバトル
					if(!BattleRaidTarget()) {
						// 関連ユニット達に伝播
						mOutRangeUnitID = -1;
						mOutRangeGeneralID = -1;

						mUnitState = eUNIT_STATE.eSTATE_WAIT;
					}
				} else {
					bool ret = false;
					if(mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eDARK_TYPE ||
					   mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eFLIGHT_TYPE) {
						if(mUnitAnim.IsAnimEnd() && mUnitAnim.GetAnimState() == eANIMATION_STATE.eSTATE_ATTACK) {
							mTargetUnitID			= -1;
							mTargetGeneralID		= -1;
							mTargetBossID			= -1;
							mLockTarget		= false;
							mArmyParamData.paramObjectHitRange = mParamMaxObjectHitRange;
							mUnitState				= eUNIT_STATE.eSTATE_WAIT;
							mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);

							ret = true;
						}
					}

					if(!BattleTarget() && !ret) {
						// 通常バトル
						ret = false;
						if(mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eDARK_TYPE ||
						   mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eFLIGHT_TYPE) {
							ret = SearchClosestLongPlayer();
						} else if(mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eAVOID_TYPE ||
								  mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE) {
							ret = SearchGeneralPlayer();
						} else {
							ret = SearchClosestPlayer();
						}

						if(ret) {
							// 射程ギリギリにより出戻りを防ぐためレンジ判定
							if(!ForceBattleCheck(false)) {
								mUnitState = eUNIT_STATE.eSTATE_WAIT;
							}
						} else {
							// 関連ユニット達に伝播
							mOutRangeUnitID = -1;
							mOutRangeGeneralID = -1;

							mUnitState = eUNIT_STATE.eSTATE_WAIT;
						}
					}
				}
			}
			break;

		case eUNIT_STATE.eSTATE_ORDER_MOVE:
			// ORDER_MOVE hands movement to the base class's PointMove, whose destination comes
			// from SetSelectPoint.
			PointMove();
			break;

		case eUNIT_STATE.eSTATE_PUSH_BACK:
			// PushBack returns true when the knockback is finished, and only then does the unit go
			// back to WAIT.
			if(PushBack()) {
				// 関連ユニット達に伝播
				mOutRangeUnitID = -1;
				mOutRangeGeneralID = -1;

				mUnitState = eUNIT_STATE.eSTATE_WAIT;
			}
			break;

		case eUNIT_STATE.eSTATE_DEATH:
			// The first death step spends the drops, hides the overlays and starts the fade. Later
			// steps wait for mFadeEnd and then remove the unit. The return means none of the
			// shared per-step checks run for a dying unit.
			if(!mActiveDead) {
				// ドロップアイテムの生成
				Vector2 point = new Vector2(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y);
				// Reports the last attacker and skill stored on this unit so the battle manager
				// can credit the finishing blow.
				mBattleManager.CheckFinishAttack(mAtkUnitID, mAtkUnitSkill);

				// 撃破数
				if(mArmyParamData.paramRarityType == eRARITY_TYPE.eR)
					mBattleManager.AddCrushingCount(true);
				else
					mBattleManager.AddCrushingCount(false);

				// The SP drop is scaled by the cost rate and truncated: a base of 10 at a rate of
				// 1.25 gives 12.5, which becomes 12 points.
				float spCost = (float)mDropItemParam.paramDropSp;
				spCost *= mBattleManager.GetCostAddRate();
				mBattleManager.SetPointCreate(BattlePointItem.ePOINT_TYPE.TYPE_SP, (int)spCost, point, 0);
				mBattleManager.SetPointCreate(BattlePointItem.ePOINT_TYPE.TYPE_YUNI, mDropItemParam.paramDropMoney, point, 0);
				mBattleManager.SetPointCreate(BattlePointItem.ePOINT_TYPE.TYPE_GJ, mDropItemParam.paramDropGj, point, 0);
				// Items and badges also pass their stored rarity. Money and GJ pass 0.
				mBattleManager.SetPointCreate(BattlePointItem.ePOINT_TYPE.TYPE_ITEM, mDropItemParam.paramDropItemID,
											  point, mDropItemParam.paramDropItemRarity);
				mBattleManager.SetPointCreate(BattlePointItem.ePOINT_TYPE.TYPE_BADGE, mDropItemParam.paramDropBadgeID,
											  point, mDropItemParam.paramDropBadgeRarity);

				// The flag is cleared after one use, so a unit spawns at most one event item.
				if (mEventItemFlag) {
					mBattleManager.SetEventCreate(new Vector2(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y));
					mEventItemFlag = false;
				}

				// 死亡エフェクトをだす
				mBattleManager.GetEffectManager().OneShotParticle(
						7,
						point.x + mArmyParamData.paramSummonEffOffsetX,
						point.y + mArmyParamData.paramSummonEffOffsetY);

				// 特殊状態表示を全部消す
				if(mUnitBarrier != null) {
					mUnitBarrier.SetActive(false);
				}
				if(mUnitSlow != null) {
					mUnitSlow.SetActive(false);
				}
				if(mUnitDark != null) {
					mUnitDark.SetActive(false);
				}
				if(mUnitAtkUp != null) {
					mUnitAtkUp.SetActive(false);
				}
				if(mUnitAtkDown != null) {
					mUnitAtkDown.SetActive(false);
				}
				if(mUnitDefUp != null) {
					mUnitDefUp.SetActive(false);
				}
				if(mUnitDefDown != null) {
					mUnitDefDown.SetActive(false);
				}
				mUnitHpBar.SetActive(false);
				if(mGvGEnemyUnit) {
					mUnitName.SetActive(false);
				}


				// A max HP of 0 keeps WaveInit and ReinforcementEnemy from bringing the unit back.
				// mActiveDead stops this branch from repeating, and turning hits off takes the
				// unit out of collision.
				mParamMaxHp		= 0;
				mActiveDead		= true;
				mUnitHitEnable	= false;

				mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_DAMAGE01, mPosVec);

				SetFadeOut();

				mBattleManager.GetAudioManager().PlaySe(8);

				// This does the same raid cleanup as the skill-wait state, so a dying boss leaves
				// no pre-action effects or lock markers on screen.
				if(mRaidUseSkillFlag) {
					mRaidAtkWaitCount	= 0;
					mPlayerLockFlag		= false;
					mTargetUnitID		= -1;
					mRaidAtkFlag		= false;
					for(int i = 0;i < mRaidUseNum;i++) {
						mRaidSkillObj[i].SetActive(false);
					}
					for(int i = 0;i < mRaidLockNum;i++) {
						mRaidLockSkillObj[i].SetActive(false);
						mRaidUseFlag[i] = false;
					}
				}

				// ボス出現時の雑魚をHP0に向ける
				// 召喚系にはかけないほうがいい
				if(mRaidFlag) {
					for(int i = 0;i < mBattleManager.GetEnemyCount();i++) {
						if(i != GetID()) {
							int hp = mBattleManager.GetEnemyUnit(i).GetHp();

							if(hp > 0) {
								mBattleManager.GetEnemyUnit(i).SetDamage(hp, true);
							}
						}
					}
				}
			} else if(mFadeEnd) {
				// 死亡位置が決まってるなら何もしない
				UnitDeath(true);
				// 削除処理
				ObjectDelete();
			}
			return;
		}

		// ユニットの向き
		CalcAnimPlane();

		// During a special skill every collision, incoming, raid and status check is suspended,
		// which freezes the unit in place.
		if(!mBattleManager.GetGameSkillFlag()) {
			BitShotUpdate();

			// ユニットのヒット判定状態
			HitEnableCheck();

			// 塞がり状態のチェック
			CalcCheckBlock();

			Vector3 lp = tPanelMain.localPosition;
			// Enemy-to-enemy collision runs only for units left of the camera reference x, and
			// never for avoid types.
			if(-lp.x > gameObject.transform.localPosition.x &&
			   mSpecialEnemyType != eSPECIAL_ENEMY_TYPE.eAVOID_TYPE &&
			   mSpecialEnemyType != eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE) {
				// 敵ユニットのヒットチェック計算
				EnemyHitCheck();
			}

			// プレイヤーユニットのヒットチェック計算
			PlayerHitCheck();

			// 武将ユニットのヒットチェック計算
			GeneralHitCheck();

			// ボスユニットとのヒットチェック
			BossHitCheck();

			// ムーブラインの判定チェック
			MoveHitCheck();

			// 画面外のヒットチェック
			OutFrameHitCheck();

			// 敵出現チェック
			EnemyIncomingCheck();

			// 必殺中なら前動作や必殺ダメージは処理しないようにする
			RaidAtkUpdate();

			// マップ属性判定
			CheckUnitMapAttr();

			// 追加効果チェック
			CheckAdditionalParam();

			// 優先度の計算
			CalcPriority();

			// 必殺、ねばねば優先
			CheckForceSkillWaitDamage();
		}
	}
	/// <summary>
	/// LateUpdate runs once per rendered frame after the fixed steps, so icon and warning positions
	/// use the unit's final position for that frame.
	/// </summary>
	private void LateUpdate() {
		// 必殺フェードイン・アウト共通処理
		FadeUpdate();

		if(mJobType == eENEMY_JOB_TYPE.eENEMY_JOB_HEALER) {
			// オブジェクトの距離調整
			if(mHealObjRightFlag != mAnimRightFlag) {
				mHealObjRightFlag = mAnimRightFlag;
				if(mHealObjRightFlag) {
					mHealRangeData.HealObject.transform.localEulerAngles	= new Vector3(0.0f,   0.0f, 0.0f);
					mHealRangeData.HealSkillObject.transform.localEulerAngles	= new Vector3(0.0f,   0.0f, 0.0f);
				} else {
					mHealRangeData.HealObject.transform.localEulerAngles	= new Vector3(0.0f, 180.0f, 0.0f);
					mHealRangeData.HealSkillObject.transform.localEulerAngles	= new Vector3(0.0f, 180.0f, 0.0f);
				}
				mHealRangeData.HealObject.transform.localPosition		= new Vector3(0, 0, 0);
				mHealRangeData.HealSkillObject.transform.localPosition		= new Vector3(0, 0, 0);
			}
			// The heal visuals are hidden during a special skill and once the healer has no HP
			// left.
			if(mBattleManager.GetGameSkillFlag() || mArmyParamData.paramHp <= 0) {
				mHealRangeData.HealObject.SetActive(false);
				mHealRangeData.HealSkillObject.SetActive(false);
			}
		}

		// 必殺中は処理しない
		if(!mBattleManager.GetGameSkillFlag()) {
			// アイコンの表示位置の更新
			UpdateUnitIcon();
		}

		// ボスの雑魚出現時の警告
		if(mRaidFlag && mIncomingFlag && mWarningObj.activeSelf) {
			if(!mBattleManager.GetGameSkillFlag()) {
				mWarningObj.transform.localPosition = -(tPanelMain.localPosition);
				if(mWarningAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f) {
					mWarningObj.SetActive(false);
				}
			} else {
				mWarningObj.SetActive(false);
			}
		}
	}

	/**
	 * 選択時の移動点の設定
	 */
	public void SetSelectPoint(float fSetPosX, float fSetPosY) {
		// Stores the chosen point as the move destination and adjusts it before PeakMoveSetting
		// uses it.
		mPosInstantiateX = fSetPosX;
		mPosInstantiateY = fSetPosY;
		// タッチ位置に障害物があるかどうかで位置を調整する
		if(mBattleManager.GetTouchMapAttribute(mPosInstantiateX, mPosInstantiateY) == 0 ||
			CheckLimitMapPos(mPosInstantiateX, mPosInstantiateY)) {
			// If the point has map attribute 0 or is outside the map limits, it is moved toward
			// this unit one tile height at a time, up to 6 steps. With the unit at (100,0), the
			// touch at (0,0) and a tile height of 32, the tries are x = 32, 64, …, 192. If none is
			// valid, the last try is kept.
			Vector2 toMyVec = new Vector2(
					gameObject.transform.localPosition.x - mPosInstantiateX,
					gameObject.transform.localPosition.y - mPosInstantiateY);
			// 敵ユニットへのベクトルを正規化してあげる
			toMyVec.Normalize();
			for(int i = 0;i < 6;i++) {
				// 移動先に障害物があれば、その障害物を超えるまで値を加算する
				mPosInstantiateX = mPosInstantiateX + toMyVec.x * mTileTipHeight;
				mPosInstantiateY = mPosInstantiateY + toMyVec.y * mTileTipHeight;
				if(mBattleManager.GetTouchMapAttribute(mPosInstantiateX, mPosInstantiateY) != 0 &&
					!CheckLimitMapPos(mPosInstantiateX, mPosInstantiateY)) {
					break;
				}
			}
		}
		// 目標地へ移動する
		PeakMoveSetting();
	}

	/**
	 * 操作プレイヤーの強制設定
	 */
	public void SetClosestPlayer(int nID) {
		// A forced target is taken only when the unit has no soldier target yet and its HP is at
		// or below mParamRevengeHp.
		if(mTargetUnitID == -1 &&
		   mParamRevengeHp >= mArmyParamData.paramHp) {
			Vector2 thisPos	= GetNowPosition();
			// Ranges are squared before they are compared with FastDistance, so a start range of
			// 150 is tested against 22500.
			float enemyAttackRangeStart	= mParamAttackRangeStart * mParamAttackRangeStart;
			float distance = CollisionUtil.FastDistance(mBattleManager.GetPlayerUnit(nID).GetNowPosition(), thisPos);
	
			// With the player lock set, SearchClosestPlayer and SearchClosestLongPlayer return
			// false, so the forced target is not replaced. The lock is cleared by
			// SearchGeneralPlayer, the healer branch, the raid resets and ResetParamUpdate.
			mPlayerLockFlag		= true;
			// ターゲット設定
			mLockTarget		= true;			// ターゲットロックのOn
			mTargetUnitID		= nID;			// ターゲットの設定
			mTargetGeneralID	= -1;
			mImpedimentUnitID	= -1;
			mImpedimentGeneralID= -1;
			mTargetType			= eCHOICE_TYPE.eSOLDIER;

			// Inside range the unit engages straight away. Outside range a non-boss living unit
			// keeps the target but returns to WAIT with its wait animation and full hit range.
			if(distance < enemyAttackRangeStart) {	// ターゲットの方向へ一定距離進む
				ForceBattleCheck(false);
			} else if(!mRaidFlag && mArmyParamData.paramHp > 0) {
				mArmyParamData.paramObjectHitRange = mParamMaxObjectHitRange;
				mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
				// 通常の移動状態に戻す
				mUnitState				= eUNIT_STATE.eSTATE_WAIT;
			}
		}
	}

	/**
	 * プレイヤーユニットの最も近いユニットを探しを見つけたら目的地を設定する
	 */
	private bool SearchClosestPlayer() {
		// A forced player target blocks the automatic search.
		if(mPlayerLockFlag) {
			return false;
		}

		Vector2 thisPos	= GetNowPosition();
		float enemyAttackRangeStart	= mParamAttackRangeStart * mParamAttackRangeStart;
		float minDistance = float.MaxValue;	// 比較するために一応最-大の値を入れておく
		int minPlayerUnitID = -1;
		// 接近するプレイヤーユニットチェック
		for(int i = 0;i < mBattleManager.GetPlayerHitEnableCount();i++) {
			int nID = mBattleManager.GetPlayerHitEnableID(i);

			float distance = CollisionUtil.FastDistance(mBattleManager.GetPlayerUnit(nID).GetNowPosition(), thisPos);
			if(distance < minDistance) {
				// 最小値の更新
				minDistance = distance;
				minPlayerUnitID = nID;
			}
		}

		// ターゲット先が絞り込めたか
		if(minDistance < enemyAttackRangeStart) {	// ターゲットの方向へ一定距離進む
			// ターゲット設定
			mLockTarget		= true;			// ターゲットロックのOn
			mTargetUnitID		= minPlayerUnitID;	// ターゲットの設定
			mTargetGeneralID	= -1;
			mImpedimentUnitID	= -1;
			mImpedimentGeneralID	= -1;
			mTargetType			= eCHOICE_TYPE.eSOLDIER;

			return true;
		}

		return false;
	}

	/**
	 * 遠距離が優先のプレイヤーユニットを探しを見つけたら目的地を設定する
	 */
	private bool SearchClosestLongPlayer() {
		if(mPlayerLockFlag) {
			return false;
		}

		Vector2 thisPos	= GetNowPosition();
		float enemyAttackRangeStart	= mParamAttackRangeStart * mParamAttackRangeStart;
		float minLongDistance = float.MaxValue;	// 比較するために一応最-大の値を入れておく
		int minLongPlayerUnitID = -1;
		float minNearDistance = float.MaxValue;	// 比較するために一応最-大の値を入れておく
		int minNearPlayerUnitID = -1;
		// プレイヤーユニットチェック
		for(int i = 0;i < mBattleManager.GetPlayerHitEnableCount();i++) {
			int nID = mBattleManager.GetPlayerHitEnableID(i);

			float distance = CollisionUtil.FastDistance(mBattleManager.GetPlayerUnit(nID).GetNowPosition(), thisPos);
			if(mBattleManager.GetPlayerUnit(nID).GetArmyType() == eARMY_TYPE.eARCHER ||
			   mBattleManager.GetPlayerUnit(nID).GetArmyType() == eARMY_TYPE.eWIZARD) {
				if(distance < minLongDistance) {
					// 最小値の更新
					minLongDistance = distance;
					minLongPlayerUnitID = nID;
				}
			} else {
				if(distance < minNearDistance) {
					// 最小値の更新
					minNearDistance = distance;
					minNearPlayerUnitID = nID;
				}
			}
		}

		// 遠距離ユニットが射程内にいない場合はそれ以外のユニットを狙う
		if(minLongDistance > enemyAttackRangeStart) {
			minLongDistance		= minNearDistance;
			minLongPlayerUnitID	= minNearPlayerUnitID;
		}

		// ターゲット先が絞り込めたか
		if(minLongDistance < enemyAttackRangeStart) {	// ターゲットの方向へ一定距離進む
			// ターゲット設定
			mLockTarget		= true;			// ターゲットロックのOn
			mTargetUnitID		= minLongPlayerUnitID;	// ターゲットの設定
			mTargetGeneralID	= -1;
			mImpedimentUnitID	= -1;
			mImpedimentGeneralID	= -1;
			mTargetType			= eCHOICE_TYPE.eSOLDIER;

			return true;
		}

		return false;
	}

	/**
	 * 武将ユニットをターゲット先に設定する
	 */
	private bool SearchGeneralPlayer() {
		// Targeting the general clears any forced player lock first, so avoid types cannot be held
		// on a soldier.
		mPlayerLockFlag = false;

		Vector2 thisPos	= GetNowPosition();
		float enemyAttackRangeStart	= mParamAttackRangeStart * mParamAttackRangeStart;
		// Only general index 0 is checked, using the same squared start range as the soldier
		// searches.
		float distance = CollisionUtil.FastDistance(mBattleManager.GetGeneralUnit(0).GetNowPosition(), thisPos);
		// 武将ユニットチェック
		if(distance < enemyAttackRangeStart) {	// ターゲットの方向へ一定距離進む
			// ターゲット設定
			mLockTarget		= true;			// ターゲットロックのOn
			mTargetUnitID		= -1;
			mTargetGeneralID	= 0;	// ターゲットの設定
			mImpedimentUnitID	= -1;
			mImpedimentGeneralID	= -1;
			mTargetType			= eCHOICE_TYPE.eGENERAL;
			mOutRangeUnitID = -1;
			mOutRangeGeneralID = -1;

			return true;
		}

		return false;
	}

	/**
	 * 回復対象を探す
	 */
	private bool SearchHealUnit() {
		// Off-screen healers and healers during a skill never heal. While the heal animation is
		// playing the result stays true, so FixedUpdate keeps the heal branch until the animation
		// finishes.
		if(!mScreenEnableFlag || mBattleManager.GetGameSkillFlag()) {
			return false;
		} else if(mUnitAnim.GetAnimState() == eANIMATION_STATE.eSTATE_SKILL_ATK) {
			return true;
		}

		if(!mHealMode) {
			float posx;
			Vector3 localPos = tPanelMain.localPosition;
			// The distance from the camera centre is |panel x + unit x|. A heal target is first
			// looked for only within 368 units of that centre.
			posx = System.Math.Abs( localPos.x + gameObject.transform.localPosition.x );
			if(posx <= 368.0f) {
				Vector2	enemyPos;
				Vector2	enemyHitRange;

				// 回復判定用のプレイヤー設定
				enemyPos	= GetNowPosition();
				enemyPos.y += mArmyParamData.paramSummonEffOffsetY;
				// The heal area is an ellipse of the configured width and height around the
				// healer's effect point. Allies are tested at their own effect points, so height
				// offsets match.
				enemyHitRange= new Vector2(mHealRangeW, mHealRangeH);

				for(int i = 0;i < mBattleManager.GetEnemyHitEnableCount();i++) {
					int nID = mBattleManager.GetEnemyHitEnableID(i);

					if(nID != GetID() &&
					   mBattleManager.GetEnemyUnit(nID).GetHp() > 0 &&
					   mBattleManager.GetEnemyUnit(nID).GetJobType() != eENEMY_JOB_TYPE.eENEMY_JOB_HEALER) {
						Vector2 pos = mBattleManager.GetEnemyUnit(nID).GetNowPosition();
						pos.y += mBattleManager.GetEnemyUnit(nID).GetArmyParam().paramSummonEffOffsetY;
						if(CollisionUtil.EllipsPointHit(pos, enemyPos, enemyHitRange, 0.0f)) {
							// The first living non-healer ally inside the ellipse latches
							// mHealMode, and later steps skip the range test.
							mHealMode = true;
							return true;
						}
					}
				}
			}
		} else {
			// Once latched, any living non-healer hit-enabled ally anywhere keeps healing on. The
			// mode ends only when none are left or a reset clears it.
			for(int i = 0;i < mBattleManager.GetEnemyHitEnableCount();i++) {
				int nID = mBattleManager.GetEnemyHitEnableID(i);

				if(nID != GetID() &&
				   mBattleManager.GetEnemyUnit(nID).GetHp() > 0 &&
				   mBattleManager.GetEnemyUnit(nID).GetJobType() != eENEMY_JOB_TYPE.eENEMY_JOB_HEALER) {
					return true;
				}
			}
		}

		return false;
	}
	/// <summary>
	/// Healing runs in two phases: the counter climbs to mHealCountMax while no heal animation
	/// plays, and then the heal animation starts. Its event A applies the heal and resets the
	/// counter, so heals come every mHealCountMax steps plus the animation length.
	/// </summary>
	private void CheckHeal() {
		if(!mScreenEnableFlag || mBattleManager.GetGameSkillFlag()) {
			return;
		} else if(mUnitAnim.GetAnimState() == eANIMATION_STATE.eSTATE_SKILL_ATK) {
			if(mUnitAnim.GetEventA()) {
				// 回復カウントのリセット
				mHealCount = 0;

				// 次回捕捉
				mUnitAnim.OffEventA();

				// 回復値の設定
				mBattleManager.GetAudioManager().PlaySe(33);

				// 回復対象全員に回復パワーを分け与える
				for(int i = 0;i < mBattleManager.GetEnemyHitEnableCount();i++) {
					int nID = mBattleManager.GetEnemyHitEnableID(i);

					if(nID != GetID() &&
					   mBattleManager.GetEnemyUnit(nID).GetHp() > 0 &&
					   mBattleManager.GetEnemyUnit(nID).GetJobType() != eENEMY_JOB_TYPE.eENEMY_JOB_HEALER) {
						mBattleManager.GetEnemyUnit(nID).CalcHpHeal(mHealPower);
					}
				}
			}
		} else {
			mHealCount++;
			if(mHealCount >= mHealCountMax) {
				// The counter is held at the maximum so the heal animation is retried each step
				// until it is playing.
				mHealCount = mHealCountMax;
				if(mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_SKILL_ATK) {
					mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_SKILL_ATK, mPosVec);
				}
			}
		}
	}

	/**
	 * ターゲットアイコンの表示
	 */
	public void SetTargetIcon() {
		mUnitIcon.SetActive(true);
		mUnitIcon.SetIcon(UnitIcon_Script.eUNIT_ICON_TYPE.eTYPE_TARGET);
		// The target icon stays for 120 calls of UpdateUnitIcon, and LateUpdate runs that once per
		// frame.
		mTargetIconTime = 120;
	}

	/**
	 * アイコンの表示位置の更新
	 */
	private void UpdateUnitIcon() {
		//--------ターゲットアイコン---------
		if(mUnitHitEnable || mUnitState == eUNIT_STATE.eSTATE_PUSH_BACK) {
			// The icon countdown and damage-number position update only while the unit can be hit
			// or is being pushed back. The icon is hidden when the count reaches exactly 0.
			if(gameObject.activeSelf) {
				if(mTargetIconTime > 0) {
					mTargetIconTime--;
					if(mTargetIconTime == 0) {
						mUnitIcon.SetActive(false);
					}
				}
				mUnitDamage.SetPosition(gameObject.transform.localPosition.x,
										gameObject.transform.localPosition.y +
											mArmyParamData.paramIconOffset);
			}
		}
		// The icon and HP bar follow every active unit each frame, whether or not it can be hit.
		if(gameObject.activeSelf) {
			mUnitIcon.SetPosition(gameObject.transform.localPosition.x,
				gameObject.transform.localPosition.y + mArmyParamData.paramIconOffset);
			mUnitHpBar.SetPosition(gameObject.transform.localPosition.x,
				gameObject.transform.localPosition.y + mArmyParamData.paramHpBarOffset);
			// The GvG name is placed from the icon anchor. It is shown only while the unit has HP
			// and the label's own x is at or left of 540, and hidden once either stops being true.
			if(mGvGEnemyUnit) {
				mUnitName.SetPosition(gameObject.transform.localPosition.x,
					gameObject.transform.localPosition.y + mArmyParamData.paramIconOffset - NAME_OFFSET_Y);
				if(!mUnitName.gameObject.activeSelf) {
					if(mArmyParamData.paramHp > 0) {
						Vector3 pos = mUnitName.gameObject.transform.localPosition;
						if(pos.x <= GVG_ENEMY_UNIT_DRAW_X) {
							mUnitName.SetActive(true);
						}
					}
				} else {
					if(mArmyParamData.paramHp <= 0 ||
					   mUnitName.gameObject.transform.localPosition.x > GVG_ENEMY_UNIT_DRAW_X) {
						mUnitName.SetActive(false);
					}
				}
			}
		}
	}

	/**
	 * 射程距離のチェック
	 */
	private bool OutRangeCheck() {
		// Turns a stored out-range ID into this unit's own target, with the unit ID taking
		// priority over the general ID. It then passes the same IDs to every other living enemy
		// through SetTargetOutRange and clears its stored copy, so each ID is spread once.
		bool ret = false;

		// 射程距離のチェック
		if(mOutRangeUnitID != -1 || mOutRangeGeneralID != -1) {	// ターゲットの方向へ一定距離進む
			// ピークムーブ解除
			mPeakMoveFlag		= false;

			// ターゲット設定
			mLockTarget		= true;			// ターゲットロックのOn

			if(mOutRangeUnitID != -1) {
				// ユニットをターゲット先に目標付け
				mTargetUnitID		= mOutRangeUnitID;
				mTargetGeneralID	= -1;
				mImpedimentUnitID	= -1;
				mImpedimentGeneralID	= -1;
				mTargetType			= eCHOICE_TYPE.eSOLDIER;
			} else if(mOutRangeGeneralID != -1) {
				// 武将ユニットをターゲット先に目標付け
				mTargetUnitID		= -1;
				mTargetGeneralID	= mOutRangeGeneralID;
				mImpedimentUnitID	= -1;
				mImpedimentGeneralID	= -1;
				mTargetType			= eCHOICE_TYPE.eGENERAL;
			}

			// 関連ユニット達に伝播
			for(int i = 0;i < mBattleManager.GetEnemyCount();i++) {
				if(i != mUnitID && mBattleManager.GetEnemyUnit(i).GetHp() > 0) {	// 自分自身でない
					mBattleManager.GetEnemyUnit(i).SetTargetOutRange(mOutRangeUnitID, mOutRangeGeneralID);
				}
			}

			mOutRangeUnitID = -1;
			mOutRangeGeneralID = -1;

			ret = true;
		}

		return ret;
	}

	/**
	 * 目標設定
	 */
	public void SetTargetOutRange(int nUnitID, int nGeneralID) {
		// 待機中のみ
		if(mUnitState == eUNIT_STATE.eSTATE_WAIT) {
			mOutRangeUnitID = nUnitID;
			mOutRangeGeneralID = nGeneralID;

			// ピークムーブ解除
			mPeakMoveFlag		= false;

			// ターゲット設定
			mLockTarget		= true;			// ターゲットロックのOn

			if(mOutRangeUnitID != -1) {
				// ユニットをターゲット先に目標付け
				mTargetUnitID		= mOutRangeUnitID;
				mTargetGeneralID	= -1;
				mImpedimentUnitID	= -1;
				mImpedimentGeneralID	= -1;
				mTargetType			= eCHOICE_TYPE.eSOLDIER;
			} else if(mOutRangeGeneralID != -1) {
				// 武将ユニットをターゲット先に目標付け
				mTargetUnitID		= -1;
				mTargetGeneralID	= mOutRangeGeneralID;
				mImpedimentUnitID	= -1;
				mImpedimentGeneralID	= -1;
				mTargetType			= eCHOICE_TYPE.eGENERAL;
			}

			// The stored IDs are cleared after adoption so the target is not passed on again.
			mOutRangeUnitID = -1;
			mOutRangeGeneralID = -1;

			// 移動状態に変更
			mUnitState = eUNIT_STATE.eSTATE_MOVE;
		}
	}
	/// <summary>
	/// These store IDs without any checks. They take effect only through OutRangeCheck or the
	/// resets that clear them.
	/// </summary>
	public void SetOutRangeUnitID(int nUnitID) {
		mOutRangeUnitID = nUnitID;
	}
	public void SetOutRangeGeneralID(int nGeneralID) {
		mOutRangeGeneralID = nGeneralID;
	}

	/**
	 * 敵ユニット出現のチェック
	 */
	private void EnemyIncomingCheck() {
		float posx;

		// The first detection waits for the start flag, or runs during the tutorial. The reference
		// x is -panel x + 400, so with a panel x of -1000 it is 1400, the unit triggers once its x
		// drops below 1700, and a normal unit's icon appears at x 1360.
		if(!mIncomingFlag) {
			if(mBattleManager.GetGameStartTimeFlag() || mBattleManager.IsTutorialFlag()) {
				Vector3 localPos = tPanelMain.localPosition;
				posx = -localPos.x + 400.0f;
				if(posx + INCOMING_ICON_LIMIT > gameObject.transform.localPosition.x) {
					// 画面内に入ったか
					if(!mRaidFlag) {
						mUnitIncoming.SetIncoming(posx + INCOMING_ICON_OFFSET_X, gameObject.transform.localPosition.y);
					} else {
						// ボスの登場
						mBattleManager.GetAudioManager().StopBgm();
						mBattleManager.GetAudioManager().PlaySe(34);
						mWarningObj.SetActive(true);
						mWarningObj.transform.localPosition = tPanelMain.localPosition;
					}
					// Wave effects and mIncomingFlag are set once. Only ResetParamUpdate and
					// ResetWaveWait clear the flag.
					mBattleManager.SetWaveEffect(mWaveNo);

					mIncomingFlag = true;
				}
			}
		} else if(mArmyParamData.paramHp > 0) {
			Vector3 localPos = tPanelMain.localPosition;
			// After detection the icon hides when the unit is within 432 of the camera centre.
			// mScreenEnableFlag latches when the distance is between 432 and 488. Beyond 432 the
			// icon is shown again if a skill hid it.
			posx = System.Math.Abs( localPos.x + gameObject.transform.localPosition.x );
			if(posx < 432.0f) {
				if(mUnitIncoming.IsActive()) {
					mUnitIncoming.SetInvisible();
				}
			} else {
				if(posx < 488.0f) {
					mScreenEnableFlag = true;
				}
				if(!mBattleManager.GetGameSkillFlag() && mUnitIncoming.IsSkillInvisible()) {
					mUnitIncoming.SetVisible();
				}
			}
			// Boss music starts, looping, only after the warning has finished and while no other
			// music is playing.
			if(mRaidFlag && !mBattleManager.GetAudioManager().IsPlayBgm() && !mWarningObj.activeSelf) {
				mBattleManager.GetAudioManager().PlayBgm(Battle.Common.BGM_BF_BOSS_INDEX);
				mBattleManager.GetAudioManager().SetLoopBgm(true);
			}
		} else {
			// Dead units lose their incoming icon at once.
			if(mUnitIncoming.IsActive()) {
				mUnitIncoming.SetInvisible();
			}
		}
	}

	/**
	 * 出現のフラグ取得
	 */
	public bool GetEnemyIncoming() {
		return mIncomingFlag;
	}

	/**
	 * 画面内に入ったかの取得
	 */
	public bool GetScreenEnable() {
		return mScreenEnableFlag;
	}

	/**
	 * 扱いのステータスリセット
	 */
	public void ResetParamUpdate() {
		// Continue reset: the unit is sent back to its wave start position, with its current HP
		// saved for ReinforcementEnemy. Targets, locks and the incoming flags are cleared, so
		// detection runs again.
		mIncomingFlag = false;

		mUnitIncoming.SetInvisible();

		mScreenEnableFlag = false;

		mContinueHp = mArmyParamData.paramHp;

		gameObject.transform.localPosition = mWaveStartPos;

		mUnitHpBar.SetPosition(	gameObject.transform.localPosition.x,
								gameObject.transform.localPosition.y + mArmyParamData.paramHpBarOffset);
		if(mGvGEnemyUnit) {
			mUnitName.SetActive(false);
			mUnitName.SetPosition(	gameObject.transform.localPosition.x,
									gameObject.transform.localPosition.y +
										mArmyParamData.paramIconOffset - NAME_OFFSET_Y);
		}

		mOutRangeUnitID = -1;
		mOutRangeGeneralID = -1;
		mLockTarget = false;
		mTargetUnitID = -1;
		mTargetGeneralID = -1;
		mImpedimentUnitID = -1;
		mImpedimentGeneralID = -1;
		mUnitHitEnable = false;
		mMarchMode = false;
		mPlayerLockFlag = false;

		mHealUnitHit			= false;
		mHealMode				= false;

		mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_MOVE, mPosVec);

		mUnitState = eUNIT_STATE.eSTATE_WAIT;

		// 各パラメータのリセット
		mArmyParamData.paramAttack			= mParamMaxAttack;
		mArmyParamData.paramDefense			= mParamMaxDefense;
		mArmyParamData.paramAttackSpeed		= mParamMaxAtkSpeed;
		mArmyParamData.paramMoveSpeed		= mParamMaxMoveSpeed;

		// 設定状態のリセット
		for(int i = 0;i < (int)eADDITIONAL_SKILL_TYPE.eADDITIONAL_NUM;i++) {
			mAdditionalTypeFlag[i] = false;
			mAdditionalCount[i] = 0;
			mAdditionalCountMax[i] = 0;
			mAdditionalRate[i] = 0.0f;
			mAdditionalVal[i] = 0;
		}
	}

	/// <summary>
	/// Puts the unit back into its pre-wave state: HP 0, hidden, overlays off, and state NONE,
	/// which waits for the start flag again.
	/// </summary>
	public void ResetWaveWait() {
		mIncomingFlag = false;

		mScreenEnableFlag = false;

		mArmyParamData.paramHp = 0;

		gameObject.transform.localPosition = mWaveStartPos;

		mUnitHpBar.SetPosition(	gameObject.transform.localPosition.x,
								gameObject.transform.localPosition.y + mArmyParamData.paramHpBarOffset);
		if(mGvGEnemyUnit) {
			mUnitName.SetActive(false);
			mUnitName.SetPosition(	gameObject.transform.localPosition.x,
									gameObject.transform.localPosition.y +
										mArmyParamData.paramIconOffset - NAME_OFFSET_Y);
		}

		mOutRangeUnitID = -1;
		mOutRangeGeneralID = -1;
		mLockTarget = false;
		mTargetUnitID = -1;
		mTargetGeneralID = -1;
		mImpedimentUnitID = -1;
		mImpedimentGeneralID = -1;
		mUnitHitEnable = false;
		mMarchMode = false;
		mPlayerLockFlag	= false;

		mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);

		mUnitState = eUNIT_STATE.eSTATE_NONE;
		if(mUnitBarrier != null) {
			mUnitBarrier.SetActive(false);
		}
		if(mUnitSlow != null) {
			mUnitSlow.SetActive(false);
		}
		if(mUnitDark != null) {
			mUnitDark.SetActive(false);
		}
		if(mUnitAtkUp != null) {
			mUnitAtkUp.SetActive(false);
		}
		if(mUnitAtkDown != null) {
			mUnitAtkDown.SetActive(false);
		}
		if(mUnitDefUp != null) {
			mUnitDefUp.SetActive(false);
		}
		if(mUnitDefDown != null) {
			mUnitDefDown.SetActive(false);
		}
		gameObject.SetActive(false);
		mUnitHpBar.SetActive(false);
	}

	/**
	 * 死亡時のフラグ取得
	 */
	public bool GetActiveDeadFlag() {
		return mActiveDead;
	}

	/**
	 * 出現アイコンの初期化
	 */
	public void IncomingIconInit() {
		// The icon is parented under tPanelMain and its local scale reset to 1. Assigning
		// transform.parent keeps the world scale, so without the reset the icon would take on the
		// panel's scale.
		GameObject unitIcon = Instantiate(mBattleManager.GetIncomingObj(), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		unitIcon.SetActive(false);
		unitIcon.transform.parent = tPanelMain;
		unitIcon.transform.localScale = new Vector3(1, 1, 1);
		mUnitIncoming = unitIcon.GetComponent<UnitIncoming>();
		mUnitIncoming.FirstInit(mBattleManager);
	}

	private void CheckLongMainAttack() {
		// Only long-attack units that can be hit, are not already in battle, and are left of the
		// camera reference x look for generals here.
		if(mArmyParamData.paramAttackType == eATTACK_TYPE.eLONG_ATTACK &&
		   mUnitHitEnable &&
		   mUnitState != eUNIT_STATE.eSTATE_BATTLE) {
			Vector3 localPos = tPanelMain.localPosition;
			if(-localPos.x > gameObject.transform.localPosition.x) {
				Vector2 thisPos			= GetNowPosition();
				float enemyAttackRangeStart	= mParamAttackRangeStart * mParamAttackRangeStart;
				float minDistance		= float.MaxValue;	// 比較するために一応最-大の値を入れておく
				int minGeneralUnitID	= -1;
				// 接近する武将ユニットチェック
				for(int i = 0;i < mBattleManager.GetGeneralHitEnableCount();i++) {
					int nID = mBattleManager.GetGeneralHitEnableID(i);

					float distance = CollisionUtil.FastDistance(mBattleManager.GetGeneralUnit(nID).GetNowPosition(), thisPos);
					if(distance < minDistance) {
						// 最小値の更新
						minDistance = distance;
						minGeneralUnitID = nID;
					}
				}

				// ターゲット先が絞り込めたか
				if(minDistance < enemyAttackRangeStart) {	// ターゲットの方向へ一定距離進む
					// ターゲット設定
					mLockTarget		= true;			// ターゲットロックのOn
					mTargetUnitID		= -1;
					mTargetGeneralID	= minGeneralUnitID;	// ターゲットの設定
					mImpedimentUnitID	= -1;
					mImpedimentGeneralID	= -1;
					mTargetType			= eCHOICE_TYPE.eGENERAL;
					mUnitState			= eUNIT_STATE.eSTATE_BATTLE;
				}
			}
		}
	}

	/**
	 * ボスユニット当たり判定
	 */
	private void BossHitCheck() {
		// ヒット有効状態
		if(!mUnitHitEnable) {
			return;
		}

		Vector2 thisPos	= GetNowPosition();
		for(int i = 0;i < mBattleManager.GetBossHitEnableCount();i++) {
			int nID = mBattleManager.GetBossHitEnableID(i);

			// 衝突判定取得
			Vector2 pos							= mBattleManager.GetBossUnit(nID).GetNowPosition();
			float  thisRange						= mArmyParamData.paramObjectHitRange;
			// Overlap is tested between this unit's hit range and half the boss's hit range.
			float  posRange						= mBattleManager.GetBossUnit(nID).GetObjHitRange() * 0.5f;

			float ret = 0.0f;
			Vector2 normalVec = new Vector2(0.0f, 0.0f);
			if(CollisionUtil.FastCircleCircleIntersect(thisPos, thisRange, pos, posRange, out ret)) {
				normalVec.x = thisPos.x - pos.x;
				normalVec.y = thisPos.y - pos.y;
				// The unit is pushed straight away from the boss centre by half its move speed, so
				// a speed of 4 moves it 2 units per overlapping boss each step. The new position's
				// z is set to 0. If both centres are the same, the normal has zero length and the
				// unit does not move.
				normalVec.Normalize();

				// 立つポジションを調整
				float reWorkDist = mArmyParamData.paramMoveSpeed * 0.5f;
				Vector3	workPos = new Vector3(thisPos.x + normalVec.x * reWorkDist, thisPos.y + normalVec.y * reWorkDist, 0.0f);
				gameObject.transform.localPosition = workPos;
			}
		}
	}

	/**
	 * 開始ポジションの初期化
	 */
	public void StartSkillPosInit(float fBaseZ) {
		// For the skill cut-in the unit faces left and its depth offset from fBaseZ is scaled down
		// 1000 times: a z of 500 with a base of 0 becomes 0.5. This keeps the depth order while
		// placing the unit near the base plane.
		mPosVec	= new Vector2(-1.0f, 0.0f);		// 向かって左向きにしとく

		mBeforeSkillPos	= gameObject.transform.localPosition;

		float fCam = mBeforeSkillPos.z - fBaseZ;
		fCam *= 0.001f;
		mBeforeSkillPos.z = fBaseZ + fCam;

		gameObject.transform.localPosition = mBeforeSkillPos;
	}

	/**
	 * オブジェクト位置のアニメーション
	 */
	public void UpdateSkillPosAnim(Vector2 vPos) {
		// Skill animation offsets are relative to the position saved in StartSkillPosInit, and the
		// current z is kept.
		gameObject.transform.localPosition = new Vector3(vPos.x + mBeforeSkillPos.x,
														 vPos.y + mBeforeSkillPos.y,
														 gameObject.transform.localPosition.z);
	}

	/**
	 * ドロップ品パラメータの保存
	 */
	public void SetDropItemParam(sBattleDropItemParam sParamData) {
		// Replaces all stored drop values at once. The setters below change single fields after
		// this.
		mDropItemParam = sParamData;
	}

	/**
	 * ドロップ品IDの保存
	 */
	public void SetDropItemID(int nID) {
		mDropItemParam.paramDropItemID =  nID;
	}
	public int GetDropItemID() {
		return mDropItemParam.paramDropItemID;
	}
	public void SetDropBadgeID(int nID) {
		mDropItemParam.paramDropBadgeID =  nID;
	}
	public int GetDropBadgeID() {
		return mDropItemParam.paramDropBadgeID;
	}

	/**
	 * ドロップ品の品質保存
	 */
	public void SetDropItemRarity(int nRarity) {
		mDropItemParam.paramDropItemRarity = nRarity;
	}
	public void SetDropBadgeRarity(int nRarity) {
		mDropItemParam.paramDropBadgeRarity = nRarity;
	}

	/**
	 * プレイヤー強制攻撃先の設定
	 */
	public void SetPlayerLockFlag(bool bSet) {
		// Clearing the flag lets the automatic player search choose targets again.
		mPlayerLockFlag = bSet;
	}

	/**
	 * プレイヤー強制攻撃先の取得
	 */
	public bool GetPlayerLockFlag() {
		return mPlayerLockFlag;
	}

	/**
	 * オブジェクトの消去のシーケンス
	 */
	private void ObjectDelete() {
		// 子供オブジェクトのデータを削除
		DeleteChildrenObject();

		// The incoming icon, unit icon and target marker are destroyed at once. The HP bar, name,
		// damage numbers and status overlays go after DELETE_TIME (2 seconds) so their last
		// display can finish.
		Destroy(mUnitIncoming.gameObject);
		Destroy(mUnitIcon.gameObject);
		Destroy(mUnitTarget.gameObject);

		Destroy(mUnitHpBar.gameObject, DELETE_TIME);
		if(mGvGEnemyUnit) {
			Destroy(mUnitName.gameObject, DELETE_TIME);
		}

		Destroy(mUnitDamage.gameObject, DELETE_TIME);
		if(mUnitBarrier != null) {
			Destroy(mUnitBarrier.gameObject, DELETE_TIME);
		}
		if(mUnitSlow != null) {
			Destroy(mUnitSlow.gameObject, DELETE_TIME);
		}
		if(mUnitDark != null) {
			Destroy(mUnitDark.gameObject, DELETE_TIME);
		}
		if(mUnitAtkUp != null) {
			Destroy(mUnitAtkUp.gameObject, DELETE_TIME);
		}
		if(mUnitAtkDown != null) {
			Destroy(mUnitAtkDown.gameObject, DELETE_TIME);
		}
		if(mUnitDefUp != null) {
			Destroy(mUnitDefUp.gameObject, DELETE_TIME);
		}
		if(mUnitDefDown != null) {
			Destroy(mUnitDefDown.gameObject, DELETE_TIME);
		}

		// 属性補正用のパーティクル削除
		if(mArmyParamData.paramElementAtkID > -1 && mElementAtk != null) {
			for(int i = 0;i < mElementAtk.Length;i++) {
				Destroy(mElementAtk[i].gameObject, DELETE_TIME);
			}
		}
	}

	/**
	 * 撤退状態の更新
	 */
	private void RetreatUpdate() {
		// ここからいどー
		if(mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eAVOID_TYPE ||
		   mSpecialEnemyType == eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE) {
			// Avoid types get their full move speed back for the retreat.
			mArmyParamData.paramMoveSpeed = mParamMaxMoveSpeed;
		}
		// Retreat is measured along x from general 0. Once the unit is 4000 or more away it stops
		// moving.
		float targetPos = mBattleManager.GetGeneralUnit(0).GetNowPosition().x - gameObject.transform.localPosition.x;

		if(Math.Abs(targetPos) >= RETREAT_LEN) {
			return;
		}

		// 向かって右向きにしとく
		mPosVec.x = 1.0f;
		mPosVec.y = 0.0f;

		if(mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_MOVE) {
			// 走るアニメに変更
			mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_MOVE, mPosVec);
		}

		// 移動
		Vector2	atkPosVec   = mPosVec;
		// The retreat moves right at twice the move speed: with a speed of 3 the unit gains 6 in x
		// each step until the gap reaches RETREAT_LEN.
		atkPosVec	*= mArmyParamData.paramMoveSpeed + mArmyParamData.paramMoveSpeed;
		gameObject.transform.localPosition += new Vector3(atkPosVec.x, atkPosVec.y, 0.0f);

		// ユニットの向き
		CalcAnimPlane();

		// アイコンの消去
		if(mUnitIncoming.IsActive()) {
			// The incoming icon is hidden while retreating so it does not point at a unit that is
			// leaving.
			mUnitIncoming.SetInvisible();
		}
	}

	/**
	 * ワーニングパーツの生成
	 */
	public void WarningSet() {
		// Creates the boss warning from scene effect 0 under the panel and keeps it hidden until
		// EnemyIncomingCheck detects the boss.
		mWarningObj = Instantiate(mBattleManager.mBattleRoot.mSceneEffectObj[0]) as GameObject;
		mWarningObj.transform.parent = tPanelMain;
		mWarningObj.transform.localPosition = new Vector3(0, 0, 0);
		mWarningObj.transform.localScale = new Vector3(1, 1, 1);
		mWarningAnimator = mWarningObj.GetComponent<Animator>();
		mWarningObj.SetActive(false);
	}

	/**
	 * レイド用前動作の設定
	 */
	public void SetRaidAtkParam() {
		// Reads the boss's pre-action list from its child object and resets the cycle counters. A
		// unit without RaidDataList keeps mRaidUseSkillFlag false and never starts a pre-action.
		RaidDataList raidData	= mChildrenObject.GetComponent<RaidDataList>();

		mRaidAnimState		= eANIMATION_STATE.eSTATE_TYPE01;

		mRaidUseNo			= 0;
		mRaidUseNum			= 0;
		mRaidAtkWaitCount	= 0;
		mRaidAtkLimitCount	= 0;
		mRaidAtkCoolCount	= 0;
		mRaidAtkRandCount	= 1;
		mRaidLockNum		= 0;

		// 怒り確率の初期化
		mRaidAngerProbability = 0;

		// ボスの挙動スクリプト
		if(dataContainer.QuestBossList.Length > 0) {
			// Boss timings are given in seconds and multiplied by 30 to get fixed steps. A
			// move_time of 3 and a wait_time of 2 give a first pre-action after 90 steps plus a
			// roll from GetRandom(0, 60).
			float move_time	= dataContainer.QuestBossList[0].move_time * 30;	// 秒からフレームへ変更(*30)
			float wait_time	= dataContainer.QuestBossList[0].wait_time * 30;	// 秒からフレームへ変更(*30)
			mRaidAtkCoolCount	= (int)move_time;
			mRaidAtkRandCount	= (int)wait_time;
			mRaidAtkLimitCount	= mRaidAtkCoolCount + mBattleManager.GetRandom(0, mRaidAtkRandCount);

			mRaidAngerProbability = dataContainer.QuestBossList[0].anger_probability;
		}

		mRaidAtkFlag		= false;
		mRaidUseSkillFlag	= false;

		if(raidData != null && raidData.ListData != null && raidData.ListData.Length > 0) {
			mRaidUseNum			= raidData.ListData.Length;
			mRaidSkillID		= new int[mRaidUseNum];
			mRaidAtkType		= new int[mRaidUseNum];
			mRaidAtkRate		= new float[mRaidUseNum];
			mRaidAtkRangeWid	= new float[mRaidUseNum];
			mRaidAtkRangeHei	= new float[mRaidUseNum];
			mRaidOffsetY		= new float[mRaidUseNum];
			mRaidSkillObj		= new GameObject[mRaidUseNum];
			for(int i = 0;i < mRaidUseNum;i++) {
				mRaidSkillID[i]			= raidData.ListData[i].mSkillID;
				mRaidAtkType[i]			= raidData.ListData[i].mRangeType;
				mRaidAtkRate[i]			= raidData.ListData[i].mAtkRate;
				mRaidAtkRangeWid[i]		= raidData.ListData[i].mWidSize;
				mRaidAtkRangeHei[i]		= raidData.ListData[i].mHeiSize;
				mRaidOffsetY[i]			= raidData.ListData[i].mOffsetY;	// 縦方向はユニットエフェクトからのオフセットにする
				// Lock-type slots take entry 0 of the skill particle's GameObjectList as the main
				// effect and copy entry 1 once per lock marker. The template particle is then
				// destroyed.
				if(mRaidAtkType[i] == RAID_ATK_BULLETX_TYPE		||		// 周りに飛ぶ弾x
				   mRaidAtkType[i] == RAID_ATK_REVERSE_TYPE		||		// 逆槍
				   mRaidAtkType[i] == RAID_ATK_MULTI_TYPE		||
				   mRaidAtkType[i] == RAID_ATK_THUNDER_TYPE		||		// 落雷
				   (mRaidAtkType[i] >= RAID_ATK_BASE_TYPE &&
				    mRaidAtkType[i] <= RAID_ATK_ELEMENT_LAST_TYPE)	||		// 属性狙い撃ち
				   mRaidAtkType[i] == RAID_ATK_CORNER_TYPE		||
				   mRaidAtkType[i] == RAID_ATK_SIDE_TYPE) {
					GameObject particle	= mBattleManager.GetEffectManager().GetSkillParticle(raidData.ListData[i].mSkillID);
					GameObjectList skillEffect = particle.GetComponent<GameObjectList>();
					mRaidSkillObj[i]	= Instantiate(skillEffect.ListData[0], new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
					mRaidSkillObj[i].transform.parent = mBattleManager.GetPanelMainTransform();
					mRaidSkillObj[i].transform.localScale = new Vector3(1, 1, 1);
					mRaidSkillObj[i].SetActive(false);
					if(mRaidAtkType[i] == RAID_ATK_BULLETX_TYPE) {
						mRaidLockNum	= BULLETX_LOCK_NUM;
					} else if(mRaidAtkType[i] == RAID_ATK_REVERSE_TYPE ||
							  mRaidAtkType[i] == RAID_ATK_CORNER_TYPE) {
						mRaidLockNum	= REVERSE_LOCK_NUM;
					} else if(mRaidAtkType[i] == RAID_ATK_MULTI_TYPE	||
							  (mRaidAtkType[i] >= RAID_ATK_BASE_TYPE &&
							   mRaidAtkType[i] <= RAID_ATK_ELEMENT_LAST_TYPE)) {		// 属性狙い撃ち
						mRaidLockNum	= MULTI_LOCK_NUM;
					} else if(mRaidAtkType[i] == RAID_ATK_THUNDER_TYPE) {		// 落雷
						mRaidLockNum	= THUNDER_LOCK_NUM;
					} else if(mRaidAtkType[i] == RAID_ATK_SIDE_TYPE) {
						mRaidLockNum	= SIDE_LOCK_NUM;
					}
					// The lock arrays are allocated again for each lock-type slot, so they end up
					// sized and filled for the last such slot in the list.
					mRaidLockSkillObj	= new GameObject[mRaidLockNum];
					mRaidLockSkillPos	= new Vector2[mRaidLockNum];
					mRaidLockMoveSpeed	= new float[mRaidLockNum];
					mRaidLockUnitID		= new int[mRaidLockNum];
					mRaidUseFlag		= new bool[mRaidLockNum];
					for(int lock_num = 0;lock_num < mRaidLockNum;lock_num++) {
						mRaidLockSkillObj[lock_num]	= Instantiate(skillEffect.ListData[1], new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
						mRaidLockSkillObj[lock_num].transform.parent = mBattleManager.GetPanelMainTransform();
						mRaidLockSkillObj[lock_num].transform.localScale = new Vector3(1, 1, 1);
						mRaidLockSkillObj[lock_num].SetActive(false);
						mRaidLockMoveSpeed[lock_num]	= 0.0f;
						mRaidLockUnitID[lock_num]		= -1;
						mRaidUseFlag[lock_num] = false;
					}
					particle.SetActive(false);
					Destroy(particle.gameObject);
				} else {
					// A direct-hit slot uses the skill particle itself as its effect, moved under
					// the main panel and kept hidden.
					mRaidSkillObj[i]	= mBattleManager.GetEffectManager().GetSkillParticle(raidData.ListData[i].mSkillID);
					mRaidSkillObj[i].transform.parent = mBattleManager.GetPanelMainTransform();
					mRaidSkillObj[i].transform.localScale = new Vector3(1, 1, 1);
					mRaidSkillObj[i].SetActive(false);
				}
			}
			// Set only when the list has at least one entry. FixedUpdate checks this flag before
			// touching the raid arrays.
			mRaidUseSkillFlag	= true;
		}
	}

	/**
	 * スペシャルバトルのアップデート
	 */
	private void RaidAtkUpdate() {
		// Only a boss that has been detected advances its pre-action timer.
		if(mRaidFlag && mIncomingFlag) {
			// 攻撃アニメーションに合わせて音を入れる。
			CheckSkillAnimSe();

			// The counter runs while the pre-action animation is not playing. Past the limit,
			// mRaidAtkFlag is raised unless an attack animation is running, and the counter is
			// held at the limit so the check repeats every step until it succeeds.
			if(mRaidUseSkillFlag &&
				mUnitAnim.GetAnimState() != mRaidAnimState) {
				// 前動作に変更
				mRaidAtkWaitCount++;
				if(mRaidAtkWaitCount > mRaidAtkLimitCount) {
					if(mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_ATTACK) {
						mRaidAtkFlag = true;
						mUnitAnim.OffEventA();
					}
					mRaidAtkWaitCount = mRaidAtkLimitCount;
				}
			}
		}
	}

	/**
	 * ターゲット処理
	 */
	private bool BattleRaidTarget() {
		// 終了状態
		if(mUnitAnim.IsAnimEnd() &&
		   mUnitAnim.GetAnimState() == mRaidAnimState) {
			// ターゲット先を捨てる
			mTargetUnitID		= -1;
			mTargetGeneralID	= -1;
			mTargetBossID		= -1;

			// ターゲットロック解除
			mLockTarget		= false;			// ターゲットロックのOff
			mArmyParamData.paramObjectHitRange = mParamMaxObjectHitRange;

			// 攻撃状態の解除
			mRaidAtkFlag		= false;
			mRaidAtkWaitCount	= 0;

			// プレイヤーからの優先ロックの解除
			mPlayerLockFlag		= false;
			mTargetUnitID		= -1;

			// 次へ向けた時間調整
			mRaidAtkLimitCount	= mRaidAtkCoolCount + mBattleManager.GetRandom(0, mRaidAtkRandCount);

			// 前動作種類をランダムに設定
			if(mRaidUseNum > 1) {
				if(mRaidAtkType[0] != RAID_ATK_BASE_TYPE) {
					if(mRaidAngerProbability == 0) {
						mRaidUseNo = mBattleManager.GetRandom(0, mRaidUseNum);
						if(mRaidUseNo == 0) {
							mRaidAnimState = eANIMATION_STATE.eSTATE_TYPE01;
						} else if(mRaidUseNo == 1) {
							mRaidAnimState = eANIMATION_STATE.eSTATE_TYPE02;
						} else if(mRaidUseNo == 2) {
							mRaidAnimState = eANIMATION_STATE.eSTATE_TYPE03;
						}
					} else {
						// With anger set, slot 0 is used above mRaidAngerHp. At or below it, a
						// roll from GetRandom(0, 100) picks slot 1 when it is below the
						// probability: at 30, a roll of 12 gives slot 1 and a roll of 45 gives
						// slot 0.
						if(mArmyParamData.paramHp > mRaidAngerHp) {
							mRaidUseNo = 0;
							mRaidAnimState = eANIMATION_STATE.eSTATE_TYPE01;
						} else {
							// 怒り中
							int random = mBattleManager.GetRandom(0, 100);
							if(mRaidAngerProbability > random) {
								mRaidUseNo = 1;
								mRaidAnimState = eANIMATION_STATE.eSTATE_TYPE02;
							} else {
								mRaidUseNo = 0;
								mRaidAnimState = eANIMATION_STATE.eSTATE_TYPE01;
							}
						}
					}
				} else {
					// ベースアタック用（遠中近の3つかまされた時の例外）
					mRaidUseNo = mBattleManager.GetRandom(0, mRaidUseNum);
					// Element-type bosses pick a slot at random but always play TYPE01.
					// BattleRaidTarget then replaces the slot with an element at the start of the
					// pre-action.
					mRaidAnimState = eANIMATION_STATE.eSTATE_TYPE01;
				}
			}

			// Returning false makes FixedUpdate clear the out-range IDs and send the boss back to
			// WAIT until the next cycle.
			return false;
		}

		// 前動作するタイミングかを判断
		if(mUnitAnim.GetAnimState() != mRaidAnimState) {
			// Element bosses aim at the element of a random hit-enabled player, which works
			// because their slots are in element order. With no living pick, the boss's own
			// element is used.
			if(mRaidUseNum > 1 &&
			   mRaidAtkType[0] == RAID_ATK_BASE_TYPE) {
				if(mBattleManager.GetPlayerHitEnableCount() > 0) {
					int enePos = mBattleManager.GetRandom(0, mBattleManager.GetPlayerHitEnableCount());
					int nID = mBattleManager.GetPlayerHitEnableID(enePos);

					if(mBattleManager.GetPlayerUnit(nID).GetHp() > 0) {
						mRaidUseNo	= (int)mBattleManager.GetPlayerUnit(nID).GetElementType();
					} else {
						// 自分と同じ属性が敵にいない場合はその属性の枠のみ
						mRaidUseNo	= (int)mArmyParamData.paramElementType;
					}
				} else {
					// 自分と同じ属性が敵にいない場合はその属性の枠のみ
					mRaidUseNo	= (int)mArmyParamData.paramElementType;
				}
			}
			// Event A is cleared as the pre-action animation starts so that only an event raised
			// by this animation fires the hit.
			mUnitAnim.PlayAnim(mRaidAnimState, mPosVec);
			mUnitAnim.OffEventA();

			if(mAnimRightFlag) {
				mRaidSkillObj[mRaidUseNo].transform.localScale = new Vector3(1, 1, 1);
			} else {
				mRaidSkillObj[mRaidUseNo].transform.localScale = new Vector3(-1, 1, 1);
			}

			mRaidSkillObj[mRaidUseNo].transform.localPosition = GetTransPosition();
			mRaidSkillObj[mRaidUseNo].SetActive(true);

			for(int i = 0;i < mRaidLockNum;i++) {
				mRaidUseFlag[i] = false;
			}

			// ロック対象数に合わせて
			if(mRaidAtkType[mRaidUseNo] == RAID_ATK_BULLETX_TYPE) {
				// プレイヤーがまだいる状態
				if(mBattleManager.GetPlayerHitEnableCount() > 0) {
					// With more players than markers, up to the two players farthest from the boss
					// are left out. The first pass finds the farthest and later passes find the
					// farthest of the rest. With 5 players and 3 markers, both are left out and
					// the other 3 are locked in list order.
					if(mBattleManager.GetPlayerHitEnableCount() > mRaidLockNum) {
						// 遠いユニットを除く、中央から近いのをBULLETX_LOCK_NUM分抽出
						Vector2	farPos	= GetNowPosition();
						int		farId	= -1;
						int		farId2	= -1;
						for(int i = 0,end = mBattleManager.GetPlayerHitEnableCount() - mRaidLockNum;i < end;i++) {	// 最も遠いユニットを見つける。
							float minNear	= float.MinValue;

							// 通常処理
							for(int j = 0;j < mBattleManager.GetPlayerHitEnableCount();j++) {
								int nID = mBattleManager.GetPlayerHitEnableID(j);

								if(i == 0) {
									if(mBattleManager.GetPlayerUnit(nID).GetHp() > 0) {
										Vector2 thisPos = mBattleManager.GetPlayerUnit(nID).GetNowPosition();
										float distance = CollisionUtil.FastDistance(farPos, thisPos);
										if(minNear < distance) {
											// 最大値の更新
											minNear = distance;
											farId = nID;
										}
									}
								} else {
									if(nID != farId &&
									   mBattleManager.GetPlayerUnit(nID).GetHp() > 0) {
										Vector2 thisPos = mBattleManager.GetPlayerUnit(nID).GetNowPosition();
										float distance = CollisionUtil.FastDistance(farPos, thisPos);
										if(minNear < distance) {
											// 最大値の更新
											minNear = distance;
											farId2 = nID;
										}
									}
								}
							}
						}

						// 遠いユニットを除いて
						int bulletPos = 0;
						for(int i = 0;i < mBattleManager.GetPlayerHitEnableCount();i++) {
							int nID = mBattleManager.GetPlayerHitEnableID(i);

							if(mBattleManager.GetPlayerUnit(nID).GetHp() > 0	&&
							   farId != nID && farId2 != nID &&
							   bulletPos < mRaidLockNum) {
								Vector3 enePos = mBattleManager.GetPlayerUnit(nID).GetTransPosition();
								mRaidLockSkillObj[bulletPos].transform.localPosition = enePos;
								mRaidLockSkillObj[bulletPos].SetActive(true);
								mRaidLockSkillPos[bulletPos].x = enePos.x;
								mRaidLockSkillPos[bulletPos].y = enePos.y + mRaidOffsetY[mRaidUseNo];
								mRaidUseFlag[bulletPos] = true;
								bulletPos++;
							}
						}
					} else {
						// 全ユニットを狙う
						for(int i = 0;i < mBattleManager.GetPlayerHitEnableCount();i++) {
							int nID = mBattleManager.GetPlayerHitEnableID(i);

							if(mBattleManager.GetPlayerUnit(nID).GetHp() > 0) {
								Vector3 enePos = mBattleManager.GetPlayerUnit(nID).GetTransPosition();
								mRaidLockSkillObj[i].transform.localPosition = enePos;
								mRaidLockSkillObj[i].SetActive(true);
								mRaidLockSkillPos[i].x = enePos.x;
								mRaidLockSkillPos[i].y = enePos.y + mRaidOffsetY[mRaidUseNo];
								mRaidUseFlag[i] = true;
							}
						}
					}
				} else {
					// With no players left, marker 0 goes on general 0.
					Vector3 gPos = mBattleManager.GetGeneralUnit(0).GetTransPosition();
					mRaidLockSkillObj[0].transform.localPosition = gPos;
					mRaidLockSkillObj[0].SetActive(true);
					mRaidLockSkillPos[0].x = gPos.x;
					mRaidLockSkillPos[0].y = gPos.y + mRaidOffsetY[mRaidUseNo];
					mRaidUseFlag[0] = true;
				}
			} else if(mRaidAtkType[mRaidUseNo] == RAID_ATK_REVERSE_TYPE) {
				// プレイヤーがまだいる状態
				if(mBattleManager.GetPlayerHitEnableCount() > 0) {
					// With exactly 5 players, the one farthest from the boss is left out and the
					// other 4 are locked in order. Otherwise each living player uses its own list
					// index.
					if(mBattleManager.GetPlayerHitEnableCount() == REVERSE_LOCK_NUM + 1) {
						// 最も遠いユニットを除く、中央から近いのをREVERSE_LOCK_NUM分抽出
						Vector2	farPos	= GetNowPosition();
						float	maxFar	= float.MinValue;
						int		farId	= -1;
						for(int i = 0;i < mBattleManager.GetPlayerHitEnableCount();i++) {	// 最も遠いユニットを見つける。
							int nID = mBattleManager.GetPlayerHitEnableID(i);

							// 通常処理
							if(mBattleManager.GetPlayerUnit(nID).GetHp() > 0) {
								Vector2	thisPos		= mBattleManager.GetPlayerUnit(nID).GetNowPosition();
								float	distance	= CollisionUtil.FastDistance(farPos, thisPos);
								if(maxFar < distance) {
									// 最大値の更新
									maxFar	= distance;
									farId	= nID;
								}
							}
						}

						// farIdのユニットを除いて
						int reversePos = 0;
						for(int i = 0;i < mBattleManager.GetPlayerHitEnableCount();i++) {
							int nID = mBattleManager.GetPlayerHitEnableID(i);

							if(mBattleManager.GetPlayerUnit(nID).GetHp() > 0	&&
							   farId != nID && reversePos < mRaidLockNum) {
								Vector3 enePos = mBattleManager.GetPlayerUnit(nID).GetTransPosition();
								mRaidLockSkillObj[reversePos].transform.localPosition = enePos;
								mRaidLockSkillObj[reversePos].SetActive(true);
								mRaidLockSkillPos[reversePos].x = enePos.x;
								mRaidLockSkillPos[reversePos].y = enePos.y + mRaidOffsetY[mRaidUseNo];
								mRaidUseFlag[reversePos] = true;
								reversePos++;
							}
						}
					} else {
						// 全ユニットを狙う
						for(int i = 0;i < mBattleManager.GetPlayerHitEnableCount();i++) {
							int nID = mBattleManager.GetPlayerHitEnableID(i);

							if(mBattleManager.GetPlayerUnit(nID).GetHp() > 0) {
								Vector3 enePos = mBattleManager.GetPlayerUnit(nID).GetTransPosition();
								mRaidLockSkillObj[i].transform.localPosition = enePos;
								mRaidLockSkillObj[i].SetActive(true);
								mRaidLockSkillPos[i].x = enePos.x;
								mRaidLockSkillPos[i].y = enePos.y + mRaidOffsetY[mRaidUseNo];
								mRaidUseFlag[i] = true;
							}
						}
					}
				} else {
					Vector3 gPos = mBattleManager.GetGeneralUnit(0).GetTransPosition();
					mRaidLockSkillObj[0].transform.localPosition = gPos;
					mRaidLockSkillObj[0].SetActive(true);
					mRaidLockSkillPos[0].x = gPos.x;
					mRaidLockSkillPos[0].y = gPos.y + mRaidOffsetY[mRaidUseNo];
					mRaidUseFlag[0] = true;
				}
			} else if(mRaidAtkType[mRaidUseNo] == RAID_ATK_MULTI_TYPE) {
				if(mBattleManager.GetPlayerHitEnableCount() > 0) {
					// 全ユニットを狙う
					for(int i = 0;i < mBattleManager.GetPlayerHitEnableCount();i++) {
						int nID = mBattleManager.GetPlayerHitEnableID(i);

						if(mBattleManager.GetPlayerUnit(nID).GetHp() > 0) {
							Vector3 enePos = mBattleManager.GetPlayerUnit(nID).GetTransPosition();
							mRaidLockSkillObj[i].transform.localPosition = enePos;
							mRaidLockSkillObj[i].SetActive(true);
							mRaidLockSkillPos[i].x = enePos.x;
							mRaidLockSkillPos[i].y = enePos.y + mRaidOffsetY[mRaidUseNo];
							mRaidUseFlag[i] = true;
						}
					}
				} else {
					Vector3 gPos = mBattleManager.GetGeneralUnit(0).GetTransPosition();
					mRaidLockSkillObj[0].transform.localPosition = gPos;
					mRaidLockSkillObj[0].SetActive(true);
					mRaidLockSkillPos[0].x = gPos.x;
					mRaidLockSkillPos[0].y = gPos.y + mRaidOffsetY[mRaidUseNo];
					mRaidUseFlag[0] = true;
				}
			} else if(mRaidAtkType[mRaidUseNo] == RAID_ATK_THUNDER_TYPE) {
				// プレイヤーターゲットのみに表示する追加式
				for(int i = 0;i < mBattleManager.GetPlayerHitEnableCount();i++) {
					int nID = mBattleManager.GetPlayerHitEnableID(i);

					if(mBattleManager.GetPlayerUnit(nID).GetHp() > 0) {
						Vector3 enePos = mBattleManager.GetPlayerUnit(nID).GetTransPosition();
						mRaidLockSkillObj[i].transform.localPosition = enePos;
						mRaidLockSkillObj[i].SetActive(true);
						mRaidLockSkillPos[i].x = enePos.x;
						mRaidLockSkillPos[i].y = enePos.y + mRaidOffsetY[mRaidUseNo];
						mRaidUseFlag[i] = true;
					}
				}

				// 武将ユニットのみ最後に足しておく
				Vector3 gPos = mBattleManager.GetGeneralUnit(0).GetTransPosition();
				mRaidLockSkillObj[THUNDER_LOCK_NUM - 1].transform.localPosition = gPos;
				mRaidLockSkillObj[THUNDER_LOCK_NUM - 1].SetActive(true);
				mRaidLockSkillPos[THUNDER_LOCK_NUM - 1].x = gPos.x;
				mRaidLockSkillPos[THUNDER_LOCK_NUM - 1].y = gPos.y + mRaidOffsetY[mRaidUseNo];
				mRaidUseFlag[THUNDER_LOCK_NUM - 1] = true;
			} else if(mRaidAtkType[mRaidUseNo] >= RAID_ATK_BASE_TYPE &&
					  mRaidAtkType[mRaidUseNo] <= RAID_ATK_ELEMENT_LAST_TYPE) {		// 属性狙い撃ち
				// プレイヤーからターゲティング
				eELEMENT_TYPE atkElement = (eELEMENT_TYPE)(mRaidAtkType[mRaidUseNo] - RAID_ATK_BASE_TYPE);
				bool nonElement = false;
				if(mBattleManager.GetPlayerHitEnableCount() > 0) {
					for(int i = 0;i < mBattleManager.GetPlayerHitEnableCount();i++) {
						int nID = mBattleManager.GetPlayerHitEnableID(i);

						if(mBattleManager.GetPlayerUnit(nID).GetHp() > 0 &&
						   mBattleManager.GetPlayerUnit(nID).GetElementType() == atkElement) {
							Vector3 enePos = mBattleManager.GetPlayerUnit(nID).GetTransPosition();
							mRaidLockSkillObj[i].transform.localPosition = enePos;
							mRaidLockSkillObj[i].SetActive(true);
							mRaidLockSkillPos[i].x = enePos.x;
							mRaidLockSkillPos[i].y = enePos.y + mRaidOffsetY[mRaidUseNo];
							mRaidUseFlag[i] = true;
							nonElement = true;
						}
					}
				}
				if(!nonElement) {
					Vector3 gPos = mBattleManager.GetGeneralUnit(0).GetTransPosition();
					mRaidLockSkillObj[0].transform.localPosition = gPos;
					mRaidLockSkillObj[0].SetActive(true);
					mRaidLockSkillPos[0].x = gPos.x;
					mRaidLockSkillPos[0].y = gPos.y + mRaidOffsetY[mRaidUseNo];
					mRaidUseFlag[0] = true;
				}
			} else if(mRaidAtkType[mRaidUseNo] == RAID_ATK_CORNER_TYPE) {
				// The four markers start at the screen corners, ±300 in x and ±150 in y from the
				// camera centre. Their depth comes from y, so lower markers draw in front.
				Vector3 cameraPos = -(tPanelMain.localPosition);

				Vector3[] enemyPos = new Vector3[mRaidLockNum];
				enemyPos[0] = new Vector3(cameraPos.x - 300.0f,
										  cameraPos.y + 150.0f, cameraPos.z);
				enemyPos[1] = new Vector3(cameraPos.x + 300.0f,
										  cameraPos.y + 150.0f, cameraPos.z);
				enemyPos[2] = new Vector3(cameraPos.x - 300.0f,
										  cameraPos.y - 150.0f, cameraPos.z);
				enemyPos[3] = new Vector3(cameraPos.x + 300.0f,
										  cameraPos.y - 150.0f, cameraPos.z);

				for(int i = 0;i < mRaidLockNum;i++) {
					enemyPos[i].z = -mMapLimitRD.y + enemyPos[i].y + 300.0f;
				}
				// The speed is chosen so that each marker arrives in mRaidAtkRangeHei seconds: a
				// distance of 600 with a height value of 2 gives 600 / 60 = 10 units per step.
				float skillMoveTime = mRaidAtkRangeHei[mRaidUseNo] * 30;	// ボス攻撃パーティクルロックオン用の時間
																			// 秒からフレームに変更
				if(mBattleManager.GetPlayerHitEnableCount() > 0) {
					int playerRand = mBattleManager.GetRandom(0, mBattleManager.GetPlayerHitEnableCount());
					int nID = mBattleManager.GetPlayerHitEnableID(playerRand);
					Vector3 playerPos = mBattleManager.GetPlayerUnit(nID).GetTransPosition();
					for(int i = 0;i < mRaidLockNum;i++) {
						mRaidLockSkillObj[i].transform.localPosition = enemyPos[i];
						mRaidLockSkillObj[i].SetActive(true);
						// All four markers converge on one random player's position, or on general
						// 0 when no players are left. The stored hit centre includes the Y offset,
						// but the travel distance is measured without it.
						mRaidLockSkillPos[i].x = playerPos.x;
						mRaidLockSkillPos[i].y = playerPos.y + mRaidOffsetY[mRaidUseNo];
						float dist	= Vector2.Distance(new Vector2(enemyPos[i].x,enemyPos[i].y),
													 new Vector2(mRaidLockSkillPos[i].x,mRaidLockSkillPos[i].y-mRaidOffsetY[mRaidUseNo]));
						mRaidLockMoveSpeed[i] = dist / skillMoveTime;
						mRaidUseFlag[i] = true;
					}
				} else {
					Vector3 gPos = mBattleManager.GetGeneralUnit(0).GetTransPosition();
					for(int i = 0;i < mRaidLockNum;i++) {
						mRaidLockSkillObj[i].transform.localPosition = enemyPos[i];
						mRaidLockSkillObj[i].SetActive(true);
						mRaidLockSkillPos[i].x = gPos.x;
						mRaidLockSkillPos[i].y = gPos.y + mRaidOffsetY[mRaidUseNo];
						float dist	= Vector2.Distance(new Vector2(enemyPos[i].x,enemyPos[i].y),
													 new Vector2(mRaidLockSkillPos[i].x,mRaidLockSkillPos[i].y-mRaidOffsetY[mRaidUseNo]));
						mRaidLockMoveSpeed[i] = dist / skillMoveTime;
						mRaidUseFlag[i] = true;
					}
				}
			} else if(mRaidAtkType[mRaidUseNo] == RAID_ATK_SIDE_TYPE) {
				// カメラ座標
				Vector3 cameraPos = -(tPanelMain.localPosition);
				// The sweep marker starts 600 units right of the camera centre at the y and z of a
				// random player, or of general 0. Its per-step speed is the slot's height value,
				// and an unlocked ID of -1 lets BattleLockMoveRaid sweep it left.
				cameraPos.x += 600.0f;	// 横幅分カメラ外から
				if(mBattleManager.GetPlayerHitEnableCount() > 0) {
					int playerRand = mBattleManager.GetRandom(0, mBattleManager.GetPlayerHitEnableCount());
					int nID			= mBattleManager.GetPlayerHitEnableID(playerRand);
					Vector3 playerPos = mBattleManager.GetPlayerUnit(nID).GetTransPosition();
					cameraPos.y = playerPos.y;
					cameraPos.z = playerPos.z;
					mRaidLockSkillObj[0].transform.localPosition = cameraPos;
					mRaidLockSkillObj[0].SetActive(true);
					mRaidLockSkillPos[0].x = cameraPos.x;
					mRaidLockSkillPos[0].y = cameraPos.y + mRaidOffsetY[mRaidUseNo];
					mRaidLockMoveSpeed[0] = mRaidAtkRangeHei[mRaidUseNo];
					mRaidLockUnitID[0] = -1;
					mRaidUseFlag[0] = true;
				} else {
					Vector3 gPos = mBattleManager.GetGeneralUnit(0).GetTransPosition();
					cameraPos.y = gPos.y;
					cameraPos.z = gPos.z;
					mRaidLockSkillObj[0].transform.localPosition = cameraPos;
					mRaidLockSkillObj[0].SetActive(true);
					mRaidLockSkillPos[0].x = cameraPos.x;
					mRaidLockSkillPos[0].y = cameraPos.y + mRaidOffsetY[mRaidUseNo];
					mRaidLockMoveSpeed[0] = mRaidAtkRangeHei[mRaidUseNo];
					mRaidLockUnitID[0] = -1;
					mRaidUseFlag[0] = true;
				}
			}
		} else {
			// キネティック！
			if(mUnitAnim.GetEventA()) {
				mUnitAnim.OffEventA();
				if(mRaidAtkType[mRaidUseNo] == RAID_ATK_BULLETX_TYPE		||
				   mRaidAtkType[mRaidUseNo] == RAID_ATK_REVERSE_TYPE		||
				   mRaidAtkType[mRaidUseNo] == RAID_ATK_MULTI_TYPE			||
				   mRaidAtkType[mRaidUseNo] == RAID_ATK_THUNDER_TYPE		||
				   (mRaidAtkType[mRaidUseNo] >= RAID_ATK_BASE_TYPE &&
				    mRaidAtkType[mRaidUseNo] <= RAID_ATK_ELEMENT_LAST_TYPE)	||
				   mRaidAtkType[mRaidUseNo] == RAID_ATK_CORNER_TYPE			||
				   mRaidAtkType[mRaidUseNo] == RAID_ATK_SIDE_TYPE) {
					BattleLockAttackRaid();
				} else {
					BattleAttackRaid();
				}
			} else {
				BattleLockMoveRaid();
			}
		}

		return true;
	}

	/**
	 * ロック対象の移動
	 */
	private void BattleLockMoveRaid() {
		// ターゲットを対象に
		if(mRaidAtkType[mRaidUseNo] == RAID_ATK_CORNER_TYPE) {
			for(int i = 0;i < mRaidLockNum;i++) {
				if(mRaidLockMoveSpeed[i] > 0.01f &&
				   mRaidLockSkillObj[i].activeSelf) {
					// 弾が動く
					Vector2 target  = new Vector2(mRaidLockSkillObj[i].transform.localPosition.x,
												  mRaidLockSkillObj[i].transform.localPosition.y);
					Vector2 nextPos = new Vector2(mRaidLockSkillPos[i].x,
												  mRaidLockSkillPos[i].y - mRaidOffsetY[mRaidUseNo]);
					float   dist    = Vector2.Distance(target, nextPos);

					if(dist > mRaidLockMoveSpeed[i]) {
						Vector2 move = new Vector2(nextPos.x - target.x, nextPos.y - target.y);
						move.Normalize();
						move *= mRaidLockMoveSpeed[i];
						target += move;

						mRaidLockSkillObj[i].transform.localPosition = new Vector3(target.x,
																				   target.y,
																				   -mMapLimitRD.y + target.y + 300.0f);
					} else {
						mRaidLockSkillObj[i].transform.localPosition = new Vector3(nextPos.x,
																				   nextPos.y,
																				   -mMapLimitRD.y + nextPos.y + 300.0f);
					}
				}
			}
		} else if(mRaidAtkType[mRaidUseNo] == RAID_ATK_SIDE_TYPE) {
			if(mRaidLockMoveSpeed[0] > 0.01f &&
			   mRaidLockSkillObj[0].activeSelf &&
			   mRaidUseFlag[0]) {
				// While unlocked, the sweep marker moves left and tests a circle of radius 32
				// against each player's effect point. The overlapping player with the smallest ret
				// from FastCircleCircleIntersect becomes the lock. With no players left, generals
				// are tested instead and a hit locks onto general 0 with the code -10.
				if(mRaidLockUnitID[0] == -1) {
					Vector3 enemyPos = mRaidLockSkillObj[0].transform.localPosition;
					enemyPos.x -= mRaidLockMoveSpeed[0];

					mRaidLockSkillObj[0].transform.localPosition = enemyPos;
					mRaidLockSkillPos[0].x = enemyPos.x;
					mRaidLockSkillPos[0].y = enemyPos.y + mRaidOffsetY[mRaidUseNo];

					float atkRange	= INCOMING_UNIT_OFFSET_X;
					float ret		= 0;
					if(mBattleManager.GetPlayerHitEnableCount() > 0) {
						float minDist = float.MaxValue;
						for(int i = 0;i < mBattleManager.GetPlayerHitEnableCount();i++) {
							int nID = mBattleManager.GetPlayerHitEnableID(i);

							Vector2 playerPos = mBattleManager.GetPlayerUnit(nID).GetNowPosition();
							playerPos.y += mBattleManager.GetPlayerUnit(nID).GetArmyParam().paramSummonEffOffsetY;
							if(CollisionUtil.FastCircleCircleIntersect(mRaidLockSkillPos[0], atkRange, playerPos, 1.0f, out ret)) {
								if(minDist > ret) {
									minDist = ret;
									mRaidLockUnitID[0] = nID;
								}
							}
						}
					} else {
						for(int i = 0;i < mBattleManager.GetGeneralHitEnableCount();i++) {
							int nID = mBattleManager.GetGeneralHitEnableID(i);

							Vector2 genePos = mBattleManager.GetGeneralUnit(nID).GetNowPosition();
							genePos.y += GENERAL_OFFSET_Y;
							if(CollisionUtil.FastCircleCircleIntersect(mRaidLockSkillPos[0], atkRange, genePos, 1.0f, out ret)) {
								mRaidLockUnitID[0] = -10;
								break;
							}
						}
					}
				} else {
					// A locked marker follows general 0 or its player each step. If that player
					// dies, it unlocks and sweeps on from where it is.
					if(mRaidLockUnitID[0] == -10) {
						Vector3 enemyPos = mBattleManager.GetGeneralUnit(0).GetTransPosition();
						mRaidLockSkillObj[0].transform.localPosition = enemyPos;
						mRaidLockSkillPos[0].x = enemyPos.x;
						mRaidLockSkillPos[0].y = enemyPos.y + mRaidOffsetY[mRaidUseNo];
					} else if(mBattleManager.GetPlayerUnit(mRaidLockUnitID[0]).GetHp() > 0) {
						Vector3 enemyPos = mBattleManager.GetPlayerUnit(mRaidLockUnitID[0]).GetTransPosition();
						mRaidLockSkillObj[0].transform.localPosition = enemyPos;
						mRaidLockSkillPos[0].x = enemyPos.x;
						mRaidLockSkillPos[0].y = enemyPos.y + mRaidOffsetY[mRaidUseNo];
					} else {
						mRaidLockUnitID[0] = -1;
					}
				}
			}
		}
		return;
	}

	/**
	 * レイド用のスキル攻撃
	 */
	private void BattleAttackRaid() {
		// The attack centre is the boss position raised by the slot's Y offset. Width and height
		// are halved to give radii.
		Vector2 atkPos = new Vector2(
				gameObject.transform.localPosition.x,
				gameObject.transform.localPosition.y);

		float ret	= 0;

		float atkRangeW = mRaidAtkRangeWid[mRaidUseNo] * 0.5f;
		float atkRangeH = mRaidAtkRangeHei[mRaidUseNo] * 0.5f;
		float posY		= mRaidOffsetY[mRaidUseNo];

		Vector2 poAft	= new Vector2(atkPos.x - atkRangeW, atkPos.y + atkRangeH);
		Vector2 poBef	= new Vector2(atkPos.x + atkRangeW, atkPos.y - atkRangeH);
		Vector2 hitRange= new Vector2(atkRangeW, atkRangeH);
		// The smash ring is the area inside an ellipse of halfW × halfW·0.45 but outside one of
		// halfH × halfH·0.45: halfW 200 and halfH 80 give an outer 200×90 and an inner 80×36.
		Vector2 wDonut	= new Vector2(atkRangeW, atkRangeW * DONUT_HEI_RATE);
		Vector2 hDonut	= new Vector2(atkRangeH, atkRangeH * DONUT_HEI_RATE);

		atkPos.y += posY;

		// プレイヤーユニットとのヒットチェック
		for(int i = 0;i < mBattleManager.GetPlayerHitEnableCount();i++) {
			int nID = mBattleManager.GetPlayerHitEnableID(i);

			Vector2 pPos	= mBattleManager.GetPlayerUnit(nID).GetNowPosition();
			pPos.y			+= mBattleManager.GetPlayerUnit(nID).GetArmyParam().paramSummonEffOffsetY;
			bool isCut		= false;
			if(mRaidAtkType[mRaidUseNo] == RAID_ATK_ELLIPSE_TYPE) {
				isCut = CollisionUtil.EllipsPointHit(pPos, atkPos, hitRange, 0.0f);
			} else if(mRaidAtkType[mRaidUseNo] == RAID_ATK_STAMP_TYPE) {
				// The stamp rectangle has the full width and reaches from the attack centre in the
				// direction the boss faces.
				if(mAnimRightFlag) {
					poAft.x = atkPos.x;
					poBef.x = atkPos.x + atkRangeW + atkRangeW;
				} else {
					poAft.x = atkPos.x - atkRangeW - atkRangeW;
					poBef.x = atkPos.x;
				}
				isCut = CollisionUtil.SquareSphereHit(poAft, poBef, pPos, 1.0f);
			} else if(mRaidAtkType[mRaidUseNo] == RAID_ATK_SMASH_TYPE) {
				isCut = CollisionUtil.EllipsPointHit(pPos, atkPos, wDonut, 0.0f);
				if(isCut &&
				   CollisionUtil.EllipsPointHit(pPos, atkPos, hDonut, 0.0f)) {
					isCut = false;
				}
			} else {
				isCut = CollisionUtil.FastCircleCircleIntersect(atkPos, atkRangeW, pPos, 1.0f, out ret);
			}
			if(isCut) {
				int affinity = mBattleManager.GetElementAffinityVal(mArmyParamData.paramElementType,
																	mBattleManager.GetPlayerUnit(nID).GetElementType());
				float elementVal =
							 mParamElementVal[(int)mBattleManager.GetPlayerUnit(nID).GetElementType()];
				float armyRate   = 
							mBattleManager.GetAffinityRate(mArmyParamData.paramArmyType,
														   mBattleManager.GetPlayerUnit(nID).GetArmyType());

				// Damage is attack × slot rate × element value × unit-type rate × 0.1, minus a
				// tenth of the defence. PUSH_MIN_VAL doubles as the 0.1 factor. With an attack of
				// 1000, a rate of 2, both multipliers at 1 and a defence of 400, this is 200 − 20
				// = 180, before a roll of GetRandom(15, 31) from the integer divisions.
				float damage  = mArmyParamData.paramAttack * mRaidAtkRate[mRaidUseNo] * elementVal * armyRate * PUSH_MIN_VAL;
				float def	  = 0.0f;
				def = mBattleManager.GetPlayerUnit(nID).GetDefense() * 0.05f;


				int calcVal = (int)(damage - def);

				if(calcVal <= 0) {
					// The result is floored at 1 before the roll and again after the attack and
					// defence modifiers, so a hit never heals or does zero.
					calcVal = 1;
				}

				//通常攻撃にランダム実装
				calcVal += mBattleManager.GetRandom(mArmyParamData.paramAttack / 64, mArmyParamData.paramAttack / 32);

				int atkVal		= GetCalcAdditionalAtkVal(calcVal);
				int defVal		= mBattleManager.GetPlayerUnit(nID).GetCalcAdditionalDefVal(calcVal);
				calcVal += atkVal;
				calcVal += defVal;

				if(calcVal <= 0) {
					calcVal = 1;
				}

				// ダメージ割合に応じて押し出す
				float push_rate = (float)calcVal / (float)mBattleManager.GetPlayerUnit(nID).GetMaxHp();
				push_rate = push_rate / PUSH_RATE;
				if(push_rate > 1.0f) {
					push_rate = 1.0f;
				}
				float push = mRaidPushPower * push_rate;

				// The attacker ID is cleared to -1 before the damage, so the hit is not credited
				// to any unit.
				mBattleManager.GetPlayerUnit(nID).SetAtkUnitID(-1);

				// ダメージの設定
				mBattleManager.GetPlayerUnit(nID).SetDamage(calcVal, true);

				// 文字の表示
				mBattleManager.GetPlayerUnit(nID).SetDamageVal(calcVal, false, affinity);

				// ノックバック計算
				if(push > PUSH_MIN_VAL) {
					mBattleManager.GetPlayerUnit(nID).SetPush(atkPos, push);
				}
			}
		}

		// The rectangle corners are rebuilt from the raised attack centre for the general pass.
		poAft	= new Vector2(atkPos.x - atkRangeW, atkPos.y + atkRangeH);
		poBef	= new Vector2(atkPos.x + atkRangeW, atkPos.y - atkRangeH);

		// ヒットチェック
		for(int i = 0;i < mBattleManager.GetGeneralHitEnableCount();i++) {
			int nID = mBattleManager.GetGeneralHitEnableID(i);

			Vector2 pPos	= mBattleManager.GetGeneralUnit(nID).GetNowPosition();
			pPos.y			+= GENERAL_OFFSET_Y;
			bool isCut		= false;
			if(mRaidAtkType[mRaidUseNo] == RAID_ATK_ELLIPSE_TYPE) {
				isCut = CollisionUtil.EllipsPointHit(pPos, atkPos, hitRange, 0.0f);
			} else if(mRaidAtkType[mRaidUseNo] == RAID_ATK_STAMP_TYPE) {
				if(mAnimRightFlag) {
					poAft.x = atkPos.x;
					poBef.x = atkPos.x + atkRangeW + atkRangeW;
				} else {
					poAft.x = atkPos.x - atkRangeW - atkRangeW;
					poBef.x = atkPos.x;
				}
				isCut = CollisionUtil.SquareSphereHit(poAft, poBef, pPos, 1.0f);
			} else if(mRaidAtkType[mRaidUseNo] == RAID_ATK_SMASH_TYPE) {
				isCut = CollisionUtil.EllipsPointHit(pPos, atkPos, wDonut, 0.0f);
				if(isCut &&
				   CollisionUtil.EllipsPointHit(pPos, atkPos, hDonut, 0.0f)) {
					isCut = false;
				}
			} else {
				isCut = CollisionUtil.FastCircleCircleIntersect(atkPos, atkRangeW, pPos, 1.0f, out ret);
			}
			if(isCut) {
				// Generals take damage without element, unit-type or defence terms, and they
				// receive only the attacker's additional-attack modifier.
				float elementVal = 1.0f;
				float armyRate   = 1.0f;

				float damage  = mArmyParamData.paramAttack * mRaidAtkRate[mRaidUseNo] * elementVal * armyRate * PUSH_MIN_VAL;
				float def	  = 0.0f;

				int calcVal = (int)(damage - def);

				if(calcVal <= 0) {
					calcVal = 1;
				}

				//通常攻撃にランダム実装
				calcVal += mBattleManager.GetRandom(mArmyParamData.paramAttack / 64, mArmyParamData.paramAttack / 32);

				int atkVal		= GetCalcAdditionalAtkVal(calcVal);
				calcVal += atkVal;

				if(calcVal <= 0) {
					calcVal = 1;
				}

				// ダメージの設定
				mBattleManager.GetGeneralUnit(nID).SetDamage(calcVal, true);

				// 文字の表示
				mBattleManager.GetGeneralUnit(nID).SetDamageVal(calcVal, false, 0);
			}
		}

		return;
	}

	/**
	 * ロック対象を狙った必殺攻撃
	 */
	private void BattleLockAttackRaid() {
		float atkRangeW = mRaidAtkRangeWid[mRaidUseNo] * 0.5f;
		float ret = 0.0f;
		float posY		= mRaidOffsetY[mRaidUseNo];

		Vector2 atkPos = new Vector2(
				gameObject.transform.localPosition.x,
				gameObject.transform.localPosition.y);

		atkPos.y += posY;

		// プレイヤーユニットとのヒットチェック
		for(int i = 0;i < mBattleManager.GetPlayerHitEnableCount();i++) {
			int nID = mBattleManager.GetPlayerHitEnableID(i);

			Vector2 pPos	= mBattleManager.GetPlayerUnit(nID).GetNowPosition();
			pPos.y			+= mBattleManager.GetPlayerUnit(nID).GetArmyParam().paramSummonEffOffsetY;
			// Markers are tried in order and the first overlapping one deals damage, then the loop
			// breaks. A unit is therefore hit at most once per event, even under several markers.
			// Setting each speed to 0 freezes the markers where they are.
			for(int reverse_num = 0;reverse_num < mRaidLockNum;reverse_num++) {
				mRaidLockMoveSpeed[reverse_num] = 0.0f;
				if(mRaidUseFlag[reverse_num] &&
				   CollisionUtil.FastCircleCircleIntersect(mRaidLockSkillPos[reverse_num], atkRangeW, pPos, 1.0f, out ret)) {
					int affinity = mBattleManager.GetElementAffinityVal(mArmyParamData.paramElementType,
																		mBattleManager.GetPlayerUnit(nID).GetElementType());
					float elementVal =
								 mParamElementVal[(int)mBattleManager.GetPlayerUnit(nID).GetElementType()];
					float armyRate   = 
								mBattleManager.GetAffinityRate(mArmyParamData.paramArmyType,
															   mBattleManager.GetPlayerUnit(nID).GetArmyType());

					float damage  = mArmyParamData.paramAttack * mRaidAtkRate[mRaidUseNo] * elementVal * armyRate * PUSH_MIN_VAL;
					float def	  = 0.0f;
					def = mBattleManager.GetPlayerUnit(nID).GetDefense() * 0.05f;


					int calcVal = (int)(damage - def);

					if(calcVal <= 0) {
						calcVal = 1;
					}

					//通常攻撃にランダム実装
					calcVal += mBattleManager.GetRandom(mArmyParamData.paramAttack / 64, mArmyParamData.paramAttack / 32);

					int atkVal		= GetCalcAdditionalAtkVal(calcVal);
					int defVal		= mBattleManager.GetPlayerUnit(nID).GetCalcAdditionalDefVal(calcVal);
					calcVal += atkVal;
					calcVal += defVal;

					if(calcVal <= 0) {
						calcVal = 1;
					}

					// ダメージ割合に応じて押し出す
					float push_rate = (float)calcVal / (float)mBattleManager.GetPlayerUnit(nID).GetMaxHp();
					push_rate = push_rate / PUSH_RATE;
					if(push_rate > 1.0f) {
						push_rate = 1.0f;
					}
					float push = mRaidPushPower * push_rate;

					mBattleManager.GetPlayerUnit(nID).SetAtkUnitID(-1);

					// ダメージの設定
					mBattleManager.GetPlayerUnit(nID).SetDamage(calcVal, true);

					// 文字の表示
					mBattleManager.GetPlayerUnit(nID).SetDamageVal(calcVal, false, affinity);

					// ノックバック計算
					if(push > PUSH_MIN_VAL) {
						mBattleManager.GetPlayerUnit(nID).SetPush(atkPos, push);
					}
					break;
				}
			}
		}

		// ヒットチェック
		for(int i = 0;i < mBattleManager.GetGeneralHitEnableCount();i++) {
			int nID = mBattleManager.GetGeneralHitEnableID(i);

			Vector2 pPos	= mBattleManager.GetGeneralUnit(nID).GetNowPosition();
			pPos.y			+= GENERAL_OFFSET_Y;
			// The general pass uses the same markers with the unmodified damage formula and also
			// freezes the marker speeds.
			for(int reverse_num = 0;reverse_num < mRaidLockNum;reverse_num++) {
				mRaidLockMoveSpeed[reverse_num] = 0.0f;
				if(mRaidUseFlag[reverse_num] &&
				   CollisionUtil.FastCircleCircleIntersect(mRaidLockSkillPos[reverse_num], atkRangeW, pPos, 1.0f, out ret)) {
					float elementVal = 1.0f;
					float armyRate   = 1.0f;

					float damage  = mArmyParamData.paramAttack * mRaidAtkRate[mRaidUseNo] * elementVal * armyRate * PUSH_MIN_VAL;
					float def	  = 0.0f;

					int calcVal = (int)(damage - def);

					if(calcVal <= 0) {
						calcVal = 1;
					}

					//通常攻撃にランダム実装
					calcVal += mBattleManager.GetRandom(mArmyParamData.paramAttack / 64, mArmyParamData.paramAttack / 32);

					int atkVal		= GetCalcAdditionalAtkVal(calcVal);
					calcVal += atkVal;

					if(calcVal <= 0) {
						calcVal = 1;
					}

					// ダメージの設定
					mBattleManager.GetGeneralUnit(nID).SetDamage(calcVal, true);

					// 文字の表示
					mBattleManager.GetGeneralUnit(nID).SetDamageVal(calcVal, false, 0);
					break;
				}
			}
		}

		return;
	}

	/**
	 * スペシャルバトルでのパラメータリセット
	 * */
	private void RaidParamSet() {
		// Runs once per boss, after its HP bar is active. The push power and the anger threshold
		// come from the boss script: HP 100000 with anger_hp 30 gives a threshold of 30000.
		if(mRaidFlag && !mRaidParamSet && mUnitHpBar.gameObject.activeSelf) {
			mRaidAngerHp = 0;

			// ボスの挙動スクリプト
			if(dataContainer.QuestBossList.Length > 0) {
				// 押し出し力の設定
				mRaidPushPower = dataContainer.QuestBossList[0].push_power;

				// 怒り基準HPの処理
				float hp = mArmyParamData.paramHp;
				hp *= (float)dataContainer.QuestBossList[0].anger_hp*0.01f;
				mRaidAngerHp = (int)hp;
			}

			// The threshold uses HP before RaidDamage is subtracted. HP is floored at 1 so the
			// boss cannot start the fight already dead.
			mArmyParamData.paramHp -= dataContainer.RaidDamage;
			if(mArmyParamData.paramHp <= 0) {
				mArmyParamData.paramHp = 1;
			}

			mUnitHpBar.SetHp(mArmyParamData.paramHp);

			// 怒り確率の処理
			if(mRaidUseNum > 1 && mRaidAngerProbability > 0) {
				if(mArmyParamData.paramHp > mRaidAngerHp) {
					mRaidUseNo = 0;
					mRaidAnimState = eANIMATION_STATE.eSTATE_TYPE01;
				} else {
					// 怒り中
					int random = mBattleManager.GetRandom(0, 100);
					if(mRaidAngerProbability > random) {
						mRaidUseNo = 1;
						mRaidAnimState = eANIMATION_STATE.eSTATE_TYPE02;
					} else {
						mRaidUseNo = 0;
						mRaidAnimState = eANIMATION_STATE.eSTATE_TYPE01;
					}
				}
			}

			// 終わったらスルーする
			mRaidParamSet = true;
		}
	}

	/**
	 * HP回復
	 */
	public void CalcHpHeal(int nHeal) {
		//  HP更新（ダメージの場合はnHealに-値が入っているはず）
		mArmyParamData.paramHp += nHeal;

		// 最大値をオーバーしていたら補正してあげる
		int nUseHeal = nHeal;
		// Overheal is cut from the displayed amount: max 500, HP 480 and a heal of 40 give 520,
		// shown as 20 with HP set to 500. At full HP the shown amount is 0, and no number or
		// colour effect appears.
		if(mArmyParamData.paramHp > mParamMaxHp) {
			nUseHeal -= mArmyParamData.paramHp - mParamMaxHp;
			mArmyParamData.paramHp	= mParamMaxHp;
		}
		if(nUseHeal != 0) {
			// ダメージ位置とHPバーの現在位置計算
			mUnitDamage.SetDamage(nUseHeal, false, 2);
			mUnitHpBar.SetHp(mArmyParamData.paramHp);

			//　ユニットのステージ演出
			SetHealColor();
		}
	}

	/**
	 * ヒーラーかどうか取得
	 */
	public eENEMY_JOB_TYPE GetJobType() {
		return mJobType;
	}

	// 必殺用エフェクトのエフェクトに連動する音の処理
	private void CheckSkillAnimSe() {
		// アニメーションからSEのIDを取得する。
		int seNo = GetAnimSeNo();

		// The animation's sound number is offset by 10000 and looked up in mSkillSeList. The
		// matching index is the skill sound to play, and any raw number below 0 is skipped.
		seNo += 10000;

		// IDが10000以上の時。
		if(seNo >= 10000) {
			// mBattleManager.mBattleRoot.mSkillSeListからIDを探して抽出する。
			int skillID = -1;
			for(int i = 0; i < mBattleManager.mBattleRoot.mSkillSeList.Length; ++i) {
				if(mBattleManager.mBattleRoot.mSkillSeList[i] == seNo) {
					skillID = i;
					break;
				}
			}

			// 見つかったらSEのボタンのIDで音を流す。
			if(skillID >= 0) {
				mBattleManager.GetSkillAudioManager().PlaySe(skillID);
			}
		}
	}

	/**
	 * 通常の敵ユニットを特殊敵ユニットに変更する
	 */
	public void SetSpecialEnemyParam() {
		// The AI type and its additional skill both come from the unit's parameters. The base
		// class sets up the effect count, maximum and rate.
		mSpecialEnemyType	= (eSPECIAL_ENEMY_TYPE)mArmyParamData.paramAdditionalAIType;
		SetInitAdditionalParam((eADDITIONAL_SKILL_TYPE)mArmyParamData.paramAdditional,
							   mArmyParamData.paramAdditionalMax, mArmyParamData.paramAdditionalRate);
	}

	/**
	 * GvGでの敵ユニット名を設定
	 */
	public void SetGvGEnemyUnitName(string name, string sub_name) {
		// The name label is created only once. It starts hidden, and UpdateUnitIcon shows it when
		// the unit comes on screen.
		if(!mGvGEnemyUnit) {
			GameObject baseObj = Instantiate(mBattleManager.GetNameObj(), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			mUnitName = baseObj.GetComponent<UnitUserName>();
			mUnitName.transform.parent = mBattleManager.GetUIPanelObj().transform;
			mUnitName.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			mUnitName.FirstInit(mBattleManager.GetMainCamera(), mBattleManager.GetUICamera(), tPanelMain);
			mUnitName.SetName(UnitUserName.eUNIT_USER_TYPE.eTYPE_ENEMY, name, sub_name);
			mUnitName.SetActive(false);
			mGvGEnemyUnit = true;
		}
	}

	/**
	 * 特殊敵ユニットのAI種類のゲッター
	 */
	public eSPECIAL_ENEMY_TYPE GetEnemyAIType() {
		return mSpecialEnemyType;
	}

	/**
	 * 遠距離優先プレイヤーユニットの強制設定
	 */
	public void SetClosestLongTypePlayer(int nID, eSPECIAL_ENEMY_TYPE eSetAI) {
		// Only units whose AI type matches the caller's accept this forced target, and the target
		// must be an archer or a wizard. Otherwise it follows the same rules as SetClosestPlayer.
		if(mSpecialEnemyType != eSetAI) {
			return;
		}

		if(mTargetUnitID == -1 &&
		   mParamRevengeHp >= mArmyParamData.paramHp) {

			if(mBattleManager.GetPlayerUnit(nID).GetArmyType() != eARMY_TYPE.eARCHER &&
				mBattleManager.GetPlayerUnit(nID).GetArmyType() != eARMY_TYPE.eWIZARD) {
				return;
			}

			Vector2 thisPos	= GetNowPosition();
			float enemyAttackRangeStart	= mParamAttackRangeStart * mParamAttackRangeStart;
			float distance = CollisionUtil.FastDistance(mBattleManager.GetPlayerUnit(nID).GetNowPosition(), thisPos);
	
			mPlayerLockFlag		= true;
			// ターゲット設定
			mLockTarget		= true;			// ターゲットロックのOn
			mTargetUnitID		= nID;			// ターゲットの設定
			mTargetGeneralID	= -1;
			mImpedimentUnitID	= -1;
			mImpedimentGeneralID= -1;
			mTargetType			= eCHOICE_TYPE.eSOLDIER;

			if(distance < enemyAttackRangeStart) {	// ターゲットの方向へ一定距離進む
				ForceBattleCheck(false);
			} else if(!mRaidFlag && mArmyParamData.paramHp > 0) {
				mArmyParamData.paramObjectHitRange = mParamMaxObjectHitRange;
				mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
				// 通常の移動状態に戻す
				mUnitState				= eUNIT_STATE.eSTATE_WAIT;
			}
		}
	}

	/// <summary>
	/// These four getters index the raid arrays directly, so they need SetRaidAtkParam to have
	/// filled them and an index below mRaidUseNum.
	/// </summary>
	public int GetRaidAtkType(int nIndex) {
		return mRaidAtkType[nIndex];
	}

	public float GetRaidAtkRangeW(int nIndex) {
		return mRaidAtkRangeWid[nIndex];
	}

	public float GetRaidAtkRangeH(int nIndex) {
		return mRaidAtkRangeHei[nIndex];
	}

	public float GetRaidOffsetY(int nIndex) {
		return mRaidOffsetY[nIndex];
	}

	/// <summary>
	/// Returns null when the arrays are missing or the index is at or past their length.
	/// </summary>
	public GameObject GetRaidSkillObj(int nIndex) {
		if(mRaidSkillObj != null && mRaidSkillObj.Length > nIndex) {
			return mRaidSkillObj[nIndex];
		}
		return null;
	}

	public GameObject GetRaidLockSkillObj(int nIndex) {
		if(mRaidLockSkillObj != null && mRaidLockSkillObj.Length > nIndex) {
			return mRaidLockSkillObj[nIndex];
		}
		return null;
	}

	/**
	 * 特殊敵ユニットの防御補正値
	 * */
	public int GetCalcAITypeDefVal(int nVal, eARMY_TYPE eArmyType) {
		// Only the hard type changes defence. It returns the full value against wizards, 0 against
		// archers, and against other unit types the value scaled by UNIT_HIT_RET_VAL, truncated
		// and negated. Every other AI type returns 0.
		int fRetVal	= 0;
		float fCalc	= 0.0f;

		switch(mSpecialEnemyType) {
		case eSPECIAL_ENEMY_TYPE.eHARD_TYPE:
			if(eArmyType == eARMY_TYPE.eWIZARD) {
				fRetVal = nVal;
			} else if (eArmyType == eARMY_TYPE.eARCHER) {
				fRetVal = 0;
			} else {
				fCalc = nVal;
				fCalc *= UNIT_HIT_RET_VAL;
				fRetVal = -((int)fCalc);
			}
			break;
		}

		return fRetVal;
	}
}
