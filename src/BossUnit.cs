/*
 * Runs one boss enemy as a per-tick state machine. FixedUpdate moves eBOSS_STATE through idle,
 * marching, anger charge, attacks, knockback, skill cutscenes and death, while LateUpdate places
 * the warning effect, icon, damage number and HP bar, which live as separate objects under the
 * shared panel. Setup runs in a fixed order: SetBossFirstInit creates the helper objects and
 * clears state, SetChildrenObject loads the optional rage skills, and SetBossParam copies the
 * stats and rescales the rage HP thresholds. Damage comes in through SetDamage, SetPush, the
 * skill-damage setters and SetAdditionalParam. Outgoing attacks reach the battle manager's player
 * and general units. Stats changed by status effects are rebuilt from the mParamMax copies taken
 * in SetBossParam.
 */
using Battle;
using System;

using UnityEngine;

public class BossUnit : MonoBehaviour, IBossParam
{
	/// <summary>
	/// Added to a general unit's y position when rage skills test for hits; player units add their
	/// army's summon effect offset instead.
	/// </summary>
	private const float GENERAL_OFFSET_Y = -39f;

	/// <summary>
	/// Seconds the boss spends in eSTATE_CHARGE. StartAngerCharge sets mChageTime to now plus this,
	/// and AngerCharge reports true once that time has passed.
	/// </summary>
	private const float ANGER_CHARGE_TIME = 1f;

	/// <summary>
	/// Skill shake lasts this many seconds. Each tick it steps SKILL_DAMAGE_SHAKE_POW units to the
	/// other side of the base x, and DeathWait uses the same step.
	/// </summary>
	private const float SKILL_DAMAGE_SHAKE_TIME = 0.5f;

	private const float SKILL_DAMAGE_SHAKE_POW = 5f;

	/// <summary>
	/// Skill push starts at speed 10 and loses 0.5 per tick, so it moves 9.5 + 9 + ... + 0.5 = 95
	/// units along its direction before it stops.
	/// </summary>
	private const float SKILL_DAMAGE_PUSH_POW = 10f;

	private const float SKILL_DAMAGE_PUSH_SPEED = 0.5f;

	private const float DEATH_DAMAGE_SHAKE_TIME = 3f;

	private const float REVERSAL_ANGLE = 180f;

	/// <summary>
	/// Halves the draw offset for the skill target icon and the first shake step, which is 2.5
	/// units.
	/// </summary>
	private const float HALF_FLOAT_VAL = 0.5f;

	/// <summary>
	/// CheckAngerAttack forces the anger attack once the miss counter exceeds this, so the fourth
	/// failed roll in a row triggers it.
	/// </summary>
	private const int ANGER_MISS_COUNT = 3;

	/// <summary>
	/// Sign digits in the packed bullet offset that CalcBulletOffset reads: a digit of 1 keeps an
	/// axis positive, and any larger digit (2 here) makes it negative.
	/// </summary>
	private const int ANIM_EVENT_PN = 1;

	private const int ANIM_EVENT_NN = 2;

	/// <summary>
	/// Flash colors passed to SetChangeColor. The sprite jumps to the color and then blends back to
	/// mColor over the given number of FadeUpdate ticks.
	/// </summary>
	private const float COLOR_DAMAGE_R = 1f;

	private const float COLOR_DAMAGE_G = 0.15f;

	private const float COLOR_DAMAGE_B = 0f;

	private const float COLOR_HEAL_R = 0.15f;

	private const float COLOR_HEAL_G = 1f;

	private const float COLOR_HEAL_B = 0.15f;

	private const float COLOR_POISON_R = 0.85f;

	private const float COLOR_POISON_G = 0f;

	private const float COLOR_POISON_B = 0.85f;

	private const float COLOR_PARALYSIS_R = 0.85f;

	private const float COLOR_PARALYSIS_G = 0.85f;

	private const float COLOR_PARALYSIS_B = 0f;

	private const float COLOR_DARKNESS_R = 0.15f;

	private const float COLOR_DARKNESS_G = 0.15f;

	private const float COLOR_DARKNESS_B = 0.15f;

	private const float COLOR_SILENCE_R = 0.25f;

	private const float COLOR_SILENCE_G = 0.25f;

	private const float COLOR_SILENCE_B = 1f;

	private const float COLOR_SKILL_RANGE_R = 0.8f;

	private const float COLOR_SKILL_RANGE_G = 0.8f;

	private const float COLOR_SKILL_RANGE_B = 0f;

	/// <summary>
	/// Number of FadeUpdate ticks the damage and heal flashes take to blend back to the base color.
	/// </summary>
	private const int COLOR_DAMAGE_COUNT = 12;

	/// <summary>
	/// SetPush divides the push speed by this to get the per-tick decay, so a non-continuous
	/// knockback stops after about 30 ticks whatever its strength.
	/// </summary>
	private const float KNOCK_BACK_UNIT_VAL = 30f;

	/// <summary>
	/// Alpha removed per tick in DeathWait; from full opacity the sprite needs roughly 100 ticks to
	/// vanish.
	/// </summary>
	private const float SUB_DEATH_COLOR_A_VAL = 0.01f;

	/// <summary>
	/// Bosses that fire bullets, and whose bullet is not yet on standby, wait only this fraction of
	/// paramWaitTime before they try again.
	/// </summary>
	private const float CANCEL_WAIT_RATE = 0.5f;

	/// <summary>
	/// Margin that OutFrameHitCheck keeps between the boss's transform position and the map limits.
	/// </summary>
	private const float BOSS_FRAME_HIT_VAL = 1f;

	/// <summary>
	/// Lowest dot product between the facing and the direction to a target; 0.25 admits targets up
	/// to about 75.5 degrees off the facing.
	/// </summary>
	private const float ATTACK_ANGLE = 0.25f;

	private const float RIGHT_ANGLE = 90f;

	/// <summary>
	/// Divisor for GetRandomDamage: attack 250 gives 25, and any attack below 10 gives the floor of
	/// 1.
	/// </summary>
	private const int RANDOM_DAMAGE_RATE = 10;

	private const float DEFAULT_SCALE = 1f;

	/// <summary>
	/// Packed offset layout read by CalcBulletOffset. The digit at 10,000,000 is the x sign, the
	/// next three digits are x, the digit at 1000 is the y sign, and the last three digits are y.
	/// </summary>
	private const int ANIM_EVENT_X_CHECK = 10000000;

	private const int ANIM_EVENT_Y_SET = 10000;

	private const int ANIM_EVENT_Y_CHECK = 1000;

	private const int ANIM_EVENT_X_VAL = 10000;

	/// <summary>
	/// ApplyUnitDamage reaches full push power once one hit removes 30% of the target's max HP.
	/// PUSH_MIN_VAL below also serves as the speed under which a boss counts as immobile.
	/// </summary>
	private const float PUSH_RATE = 0.3f;

	private const float PUSH_MIN_VAL = 0.1f;

	/// <summary>
	/// RetreatUpdate moves the boss only while it is closer than this, horizontally, to general
	/// unit 0.
	/// </summary>
	private const float RETREAT_LEN = 4000f;

	private BattleManager_Script mBattleManager;

	private Transform tPanelMain;

	private BossBaseAnim mBossAnim;

	private SpriteRenderer mSpRenderer;

	private GameObject mChildrenObject;

	private UnitIcon_Script mUnitIcon;

	private UnitHpBar_Script mUnitHpBar;

	private UnitDamage mUnitDamage;

	private Bullet_Script mBossBullet;

	private UnitSkillTarget mUnitTarget;

	/// <summary>
	/// Live stats. paramHp, attack, defense and the speeds change during battle, while the
	/// mParamMax fields keep the values copied in SetBossParam.
	/// </summary>
	private sBossParam mBossParamData;

	private sBattleDropItemParam mDropItemParam;

	private int mAngerMissCount;

	private int mTargetIconTime;

	private int mParamMaxHp;

	private int mParamMaxAttack;

	private int mParamMaxDefense;

	private float mParamMaxAtkSpeed;

	private float mParamMaxMoveSpeed;

	private int mParamRandomDamage;

	/// <summary>
	/// Damage multipliers indexed by eELEMENT_TYPE. The array is allocated in SetBossFirstInit and
	/// filled by SetBossParam, with eELEMENT_NON fixed at 1.
	/// </summary>
	private float[] mParamElementVal;

	private int mBossID;

	/// <summary>
	/// Knockback speed and its per-tick decrease. PushBack subtracts mPushSub each tick until the
	/// speed reaches zero.
	/// </summary>
	private float mPushSpeed;

	private float mPushSub;

	/// <summary>
	/// Vertical draw offset from paramDrawOffset, which is added to mCalcPos; mTargetOffsetY holds
	/// half of it for placing the skill target icon.
	/// </summary>
	private float mOffsetY;

	private float mTargetOffsetY;

	/// <summary>
	/// Hit-test position of the boss: the transform position plus the child object's offset
	/// (mirrored in x while facing left) plus mOffsetY, rebuilt by CalcBossPosition.
	/// </summary>
	private Vector2 mCalcPos;

	/// <summary>
	/// Facing and movement direction. It starts as (-1, 0), and the sign of its x decides the
	/// sprite rotation in SetAnimPlane.
	/// </summary>
	private Vector2 mPosVec;

	private Vector2 mPushVec;

	private Vector2 mSkillVec;

	private Vector2 mSkillDamageVec;

	private GameObject mWarningObj;

	private Animator mWarningAnimator;

	private DamagePosition mDamagePosition;

	private DamageFixPosition mDamageFixPosition;

	private bool mDamageFixFlag;

	private Vector3 mBeforeSkillPos;

	/// <summary>
	/// Position at which CalcPriority last rewrote the depth; the depth is recomputed only after
	/// the boss has moved away from it.
	/// </summary>
	private Vector3 mPosPriority;

	/// <summary>
	/// Position recorded by SetBasePos, which ResetParam restores.
	/// </summary>
	private Vector3 mInitBasePos;

	private int mStartMapX;

	/// <summary>
	/// Becomes true the first time the boss comes within 780 units of the screen center and is
	/// never cleared here. It gates the warning effect, marching and the switch to the boss BGM.
	/// </summary>
	private bool mActiveFlag;

	private bool mNonActiveMoveFlag;

	private bool mContinuePush;

	private bool mAngerFirstFlag;

	private bool mAngerAttackFlag;

	private bool mAttackAnimFlag;

	private bool mSkillUseFlag;

	private bool mSkillDamageShake;

	private bool mSkillDamagePush;

	private float mSkillDamageShakeTime;

	private float mSkillDamagePushSpeed;

	private float mDamageBasePosX;

	private float mDamageBasePosY;

	/// <summary>
	/// Time.time deadlines for the end of the current move phase and wait phase; mChageTime is the
	/// end of the anger charge.
	/// </summary>
	private float mMoveTime;

	private float mWaitTime;

	private float mChageTime;

	private float mDeathShakeTime;

	private Vector2 mMapLimitLU;

	private Vector2 mMapLimitRD;

	private bool mDeathFlag;

	private bool mTimeMoveFlag;

	/// <summary>
	/// True while the boss is within 780 units of screen center and alive. It gates the hit checks,
	/// the map clamp, the facing updates and the icon countdown.
	/// </summary>
	private bool mBossHitEnable;

	private bool mSkillWaitDamageEnable;

	/// <summary>
	/// Damage queued during a skill cutscene. ApplySkillWaitDamage applies it once the fade back in
	/// has finished; mSkillWaitElement is the element code used for the late damage number.
	/// </summary>
	private int mSkillWaitDamage;

	private int mSkillWaitElement;

	private bool mSkillRange;

	private bool mFadeOutAlpha;

	private bool mFadeInAlpha;

	private bool mFadeEnd;

	private bool mSkillAnimInit;

	private bool mEventItemFlag;

	/// <summary>
	/// Fade state: mChangeAlpha is the current alpha, mAddAlpha the per-tick step, and mFadeCount
	/// the ticks left before the alpha snaps to its final value.
	/// </summary>
	private float mAlpha;

	private float mChangeAlpha;

	private float mAddAlpha;

	private int mFadeCount;

	private Color mFadeColor;

	private Color mColor;

	private Color mChangeColor;

	/// <summary>
	/// Per-tick step from the flash color back to mColor, computed by SetChangeColor. mColorCount
	/// counts the remaining steps.
	/// </summary>
	private Color mSubColor;

	private Color mBaseColor;

	private int mColorCount;

	/// <summary>
	/// Unit credited with the kill through CheckFinishAttack in SetDeath; poison damage sets it to
	/// mPoisonAtkUnitID first.
	/// </summary>
	private int mAtkUnitID;

	private int mPoisonAtkUnitID;

	private bool mAtkUnitSkill;

	private eBOSS_STATE mBossState;

	private bool mAnimRightFlag;

	private bool mGameEndFlag;

	private bool mRaidFlag;

	private bool mRaidParamSet;

	/// <summary>
	/// Status effects in 14 slots indexed by eADDITIONAL_SKILL_TYPE: active flag, ticks elapsed,
	/// tick limit, rate and derived value.
	/// </summary>
	private bool[] mAdditionalTypeFlag;

	private int[] mAdditionalCount;

	private int[] mAdditionalCountMax;

	private float[] mAdditionalRate;

	private int[] mAdditionalVal;

	private GameObject[] mChiledEffectObject;

	private int mChildEffectMax;

	/// <summary>
	/// When set, ApplySkillWaitDamage also shows mLateDrawDamageVal, the total added through
	/// SetSkillAddDamageVal, as a damage number.
	/// </summary>
	private bool mLateDrawSkipFlag;

	private int mLateDrawDamageVal;

	/// <summary>
	/// mNotMoveFlag marks immobile bosses, whose move speed is under 0.1. Once such a boss takes
	/// damage, mNotMoveDamageFlag lets it target units and be touched from beyond 400 units.
	/// </summary>
	private bool mNotMoveFlag;

	private bool mNotMoveDamageFlag;

	private bool mRageSkillEnable;

	private BossSkillData mBossSkillData;

	/// <summary>
	/// Rage skill tables. Lock objects are indexed [skill][marker]; the position, speed and use
	/// arrays are indexed by marker and sized to the largest hit_num.
	/// </summary>
	private int mRageSkillCount;

	private int mRageSkillHitMax;

	/// <summary>
	/// Per skill, set when the skill must fire once its start HP is reached, bypassing the
	/// probability roll in CheckRageSkill.
	/// </summary>
	private bool[] mRageConfirmFlag;

	/// <summary>
	/// Index into mSkillData of the rage skill in progress, or -1 when the normal attack is used.
	/// </summary>
	private int mUseRageSkillID;

	private GameObject[] mRageSkillObj;

	private GameObject[][] mRageLockSkillObj;

	private Vector2[] mRageLockSkillPos;

	private float[] mRageLockMoveSpeed;

	private bool[] mRageUseFlag;

	private int mRageLockNum;

	public BossUnit()
	{
	}

	public sBossParam GetBossParam()
	{
		return mBossParamData;
	}

	/// <summary>
	/// Needs SetBossFirstInit to have allocated mParamElementVal, and SetChildrenObject to have set
	/// mChildrenObject (read by CalcBossPosition) and the rage skill data read by the loop below.
	/// </summary>
	public void SetBossParam(sBossParam sParamData)
	{
		mBossParamData = sParamData;
		mParamMaxHp = mBossParamData.paramHp;
		mParamMaxAttack = mBossParamData.paramAttack;
		mParamMaxDefense = mBossParamData.paramDefense;
		mParamMaxAtkSpeed = mBossParamData.paramAttackSpeed;
		mParamMaxMoveSpeed = mBossParamData.paramMoveSpeed;
		mParamElementVal[(int)eELEMENT_TYPE.eELEMENT_RED] = mBossParamData.paramElementRed;
		mParamElementVal[(int)eELEMENT_TYPE.eELEMENT_BLUE] = mBossParamData.paramElementBlue;
		mParamElementVal[(int)eELEMENT_TYPE.eELEMENT_GREEN] = mBossParamData.paramElementGreen;
		mParamElementVal[(int)eELEMENT_TYPE.eELEMENT_YELLOW] = mBossParamData.paramElementYellow;
		mParamElementVal[(int)eELEMENT_TYPE.eELEMENT_PURPLE] = mBossParamData.paramElementPurple;
		mParamElementVal[(int)eELEMENT_TYPE.eELEMENT_NON] = 1f;
		// Integer division, so attack 9 gives 0, which is then raised to 1.
		mParamRandomDamage = mBossParamData.paramAttack / RANDOM_DAMAGE_RATE;
		if (mParamRandomDamage == 0)
		{
			mParamRandomDamage = 1;
		}
		mOffsetY = mBossParamData.paramDrawOffset;
		mTargetOffsetY = mOffsetY * HALF_FLOAT_VAL;
		mCalcPos = Vector2.zero;
		CalcBossPosition();
		transform.localScale = new Vector3(DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE);
		// Rage skill HP bounds arrive as percentages and are overwritten with HP values: start_hp
		// 60 with max HP 5000 becomes 3000. The equal-bounds test runs first, so a skill with
		// identical bounds is marked to fire as soon as its threshold is reached. Because the data
		// is overwritten in place, the values count as percentages only until this loop runs.
		for (int i = 0; i < mRageSkillCount; i++)
		{
			mRageConfirmFlag[i] = false;
			if (mBossSkillData.mSkillData[i].start_hp == mBossSkillData.mSkillData[i].end_hp)
			{
				mRageConfirmFlag[i] = true;
			}
			if (mBossSkillData.mSkillData[i].start_hp > 0)
			{
				float fStartRate = mBossSkillData.mSkillData[i].start_hp / 100f;
				mBossSkillData.mSkillData[i].start_hp = (int)(mParamMaxHp * fStartRate);
			}
			if (mBossSkillData.mSkillData[i].end_hp > 0)
			{
				float fEndRate = mBossSkillData.mSkillData[i].end_hp / 100f;
				mBossSkillData.mSkillData[i].end_hp = (int)(mParamMaxHp * fEndRate);
			}
		}
		mNotMoveFlag = false;
		mNotMoveDamageFlag = false;
		// Bosses slower than PUSH_MIN_VAL are treated as immobile, which changes the range rules
		// in TargetHitCheck and IsTouchPos.
		if (mParamMaxMoveSpeed < PUSH_MIN_VAL)
		{
			mNotMoveFlag = true;
		}
	}

	public void SetDropItemParam(sBattleDropItemParam sParamData)
	{
		mDropItemParam = sParamData;
	}

	public void SetDropItemID(int nID)
	{
		mDropItemParam.paramDropItemID = nID;
	}

	public int GetDropItemID()
	{
		return mDropItemParam.paramDropItemID;
	}

	public void SetDropBadgeID(int nID)
	{
		mDropItemParam.paramDropBadgeID = nID;
	}

	public int GetDropBadgeID()
	{
		return mDropItemParam.paramDropBadgeID;
	}

	public void SetDropItemRarity(int nRarity)
	{
		mDropItemParam.paramDropItemRarity = nRarity;
	}

	public void SetDropBadgeRarity(int nRarity)
	{
		mDropItemParam.paramDropBadgeRarity = nRarity;
	}

	public void SetBulletParam(sBulletParam sParamData, eARMY_TYPE setArmy, eELEMENT_TYPE setElement)
	{
		mBossBullet.SetBulletParam(sParamData, setArmy, setElement);
	}

	public void SetID(int set)
	{
		mBossID = set;
	}

	public int GetID()
	{
		return mBossID;
	}

	public bool GetHitEnable()
	{
		return mBossHitEnable;
	}

	public int GetRandomDamage()
	{
		return mParamRandomDamage;
	}

	/// <summary>
	/// Instantiates a prefab at the origin, parents it to the scrolling panel and resets its scale,
	/// so that helper objects share the boss's coordinate space.
	/// </summary>
	private GameObject CreatePanelObject(UnityEngine.Object cBase)
	{
		GameObject cObj = Instantiate(cBase, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		cObj.transform.parent = tPanelMain;
		cObj.transform.localScale = new Vector3(DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE);
		return cObj;
	}

	/// <summary>
	/// Must run before the object's first Start and FixedUpdate, since both use the battle manager
	/// and the helper objects created here. It also reparents the boss itself under the panel.
	/// </summary>
	public void SetBossFirstInit(BattleManager_Script cBattleManager)
	{
		mBattleManager = cBattleManager;
		mBossAnim = transform.GetComponentInChildren<BossBaseAnim>();
		mSpRenderer = transform.GetComponentInChildren<SpriteRenderer>();
		tPanelMain = mBattleManager.GetPanelMainTransform();

		mUnitIcon = CreatePanelObject(mBattleManager.GetIconObj()).GetComponent<UnitIcon_Script>();
		mUnitIcon.FirstInit();
		mUnitHpBar = CreatePanelObject(mBattleManager.GetHpBarObj()).GetComponent<UnitHpBar_Script>();
		mUnitHpBar.FirstInit();
		mUnitDamage = CreatePanelObject(mBattleManager.GetDamageObj()).GetComponent<UnitDamage>();
		mUnitDamage.FirstInit();
		mBossBullet = CreatePanelObject(mBattleManager.GetBulletObj()).GetComponent<Bullet_Script>();
		mBossBullet.SetBulletFirstInit(mBattleManager);
		mUnitTarget = CreatePanelObject(mBattleManager.GetTargetObj()).GetComponent<UnitSkillTarget>();
		mUnitTarget.FirstInit();

		// The warning effect is the first scene effect object; it stays hidden until
		// HitEnableCheck activates the boss.
		mWarningObj = Instantiate(mBattleManager.mBattleRoot.mSceneEffectObj[0]) as GameObject;
		mWarningObj.transform.parent = tPanelMain;
		mWarningObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		mWarningObj.transform.localScale = new Vector3(DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE);
		mWarningAnimator = mWarningObj.GetComponent<Animator>();
		mWarningObj.SetActive(false);
		transform.parent = tPanelMain;

		mAngerMissCount = 0;
		mTargetIconTime = 0;
		mBossID = 0;
		mPushSub = 0f;
		mPosVec = new Vector2(-1f, 0f);
		mPushVec = Vector2.zero;
		mSkillVec = Vector2.zero;
		mSkillDamageVec = Vector2.zero;
		mBeforeSkillPos = Vector3.zero;
		mPosPriority = Vector3.zero;
		mInitBasePos = Vector3.zero;
		mStartMapX = -1;
		mActiveFlag = false;
		mNonActiveMoveFlag = false;
		mContinuePush = false;
		mAngerFirstFlag = false;
		mAngerAttackFlag = false;
		mAttackAnimFlag = false;
		mSkillUseFlag = false;
		mSkillDamageShake = false;
		mSkillDamagePush = false;
		mSkillDamageShakeTime = 0f;
		mSkillDamagePushSpeed = 0f;
		mDamageBasePosX = transform.localPosition.x;
		mDamageBasePosY = transform.localPosition.y;
		mMoveTime = 0f;
		mWaitTime = 0f;
		mChageTime = 0f;
		mDeathShakeTime = 0f;
		mDeathFlag = false;
		mTimeMoveFlag = false;
		mBossHitEnable = false;
		mSkillWaitDamageEnable = false;
		mSkillWaitDamage = 0;
		mSkillWaitElement = 0;
		mSkillRange = false;
		mFadeOutAlpha = false;
		mFadeInAlpha = true;
		mFadeEnd = true;
		mAlpha = 1f;
		mChangeAlpha = 1f;
		mAddAlpha = 0f;
		mFadeCount = 0;
		mSkillAnimInit = false;
		mEventItemFlag = false;
		// Only allocated here; SetBossParam fills it.
		mParamElementVal = new float[6];
		mFadeColor = new Color(1f, 1f, 1f, 1f);
		mColor = new Color(1f, 1f, 1f, 1f);
		mChangeColor = new Color(1f, 1f, 1f, 1f);
		mSubColor = new Color(1f, 1f, 1f, 1f);
		mBaseColor = new Color(1f, 1f, 1f, 1f);
		mColorCount = 0;
		mAtkUnitID = -1;
		mPoisonAtkUnitID = -1;
		mAtkUnitSkill = false;
		mBossState = eBOSS_STATE.eSTATE_NONE;
		mAnimRightFlag = true;
		mGameEndFlag = false;
		mRaidFlag = false;
		mRaidParamSet = false;
		// Status arrays have one slot per eADDITIONAL_SKILL_TYPE value, 14 in total, matching the
		// loops in ResetAdditionalAll and CheckAdditionalParam.
		mAdditionalTypeFlag = new bool[14];
		mAdditionalCount = new int[14];
		mAdditionalCountMax = new int[14];
		mAdditionalRate = new float[14];
		mAdditionalVal = new int[14];
		ResetAdditionalAll();
		mChiledEffectObject = null;
		mChildEffectMax = -1;
		mLateDrawSkipFlag = false;
		mLateDrawDamageVal = 0;
	}

	public void SetBasePos()
	{
		mInitBasePos = transform.localPosition;
	}

	/// <summary>
	/// Reads the movement limits used by OutFrameHitCheck, CalcPriority and the rage marker depths,
	/// and sizes the HP bar from the HP set by SetBossParam, which must therefore already have run.
	/// </summary>
	private void Start()
	{
		mMapLimitLU = mBattleManager.GetTileMap().GetPostRaceLimited(BattleRaceLimitedMap.MAP_RLIMITED_LU);
		mMapLimitRD = mBattleManager.GetTileMap().GetPostRaceLimited(BattleRaceLimitedMap.MAP_RLIMITED_RD);
		mUnitHpBar.SetInitHpData(mBossParamData.paramHp, UnitHpBar_Script.eHP_TYPE.eBOSS_HP, (int)mBossParamData.paramElementType);
	}

	/// <summary>
	/// One physics tick. After refreshing the position it stops at game end (fade only) or pause,
	/// handles entering and leaving the skill cutscene, applies the one-time raid HP cut and the
	/// fade, then runs the state switch. Hit, timer and priority checks run only while no skill is
	/// active and the game has started or is in tutorial.
	/// </summary>
	private void FixedUpdate()
	{
		CalcBossPosition();
		if (mGameEndFlag)
		{
			FadeUpdate();
			return;
		}
		if (mBattleManager.GetGamePauseFlag())
		{
			return;
		}
		if (mBattleManager.GetGameSkillFlag())
		{
			SetSkillWait();
		}
		else
		{
			SkillAnimInitEnd();
		}
		RaidParamSet();
		FadeUpdate();
		// The IsDeath test keeps DEATH_WAIT from being reset to DEATH, so the death effects in
		// SetDeath run only once.
		if (mBossParamData.paramHp <= 0 && !IsDeath())
		{
			mBossState = eBOSS_STATE.eSTATE_DEATH;
		}
		// Continue screens apply only to a living boss. In subjugation mode, with general unit 0
		// alive, the boss retreats; otherwise it idles until the continue ends.
		if (mBossParamData.paramHp > 0)
		{
			if (mBossState == eBOSS_STATE.eSTATE_CONTINUE)
			{
				if (mBattleManager.GetSubjugationFlag() && mBattleManager.GetGeneralUnit(0).GetHp() > 0)
				{
					RetreatUpdate();
				}
				else
				{
					ContinueWaitUpdate();
				}
				return;
			}
			if (mBattleManager.GetContinueFlag())
			{
				ContinueSelectWait();
				return;
			}
		}
		switch (mBossState)
		{
		case eBOSS_STATE.eSTATE_NONE:
			// The boss stays in NONE until the battle's start timer has run, then begins waiting.
			if (mBattleManager.GetGameStartTimeFlag())
			{
				mBossState = eBOSS_STATE.eSTATE_WAIT;
			}
			break;
		case eBOSS_STATE.eSTATE_SKILL_WAIT:
			// Hides any rage skill markers left visible when a cutscene interrupts an attack.
			if (mRageSkillEnable)
			{
				ResetRageSkillObj();
			}
			CheckSkillWait();
			break;
		case eBOSS_STATE.eSTATE_SKILL_DAMAGE:
			CheckSkillDamage();
			break;
		case eBOSS_STATE.eSTATE_SKILL_DAMAGE_WAIT:
			CheckSkillWaitDamage();
			break;
		case eBOSS_STATE.eSTATE_PARALYSIS_WAIT:
			CheckParalysisWait();
			break;
		case eBOSS_STATE.eSTATE_WAIT:
			if (mActiveFlag)
			{
				MarchMove();
			}
			else
			{
				CheckLastEnemyEnd();
			}
			break;
		case eBOSS_STATE.eSTATE_CHARGE:
			if (AngerCharge())
			{
				mBossState = eBOSS_STATE.eSTATE_BATTLE;
			}
			break;
		case eBOSS_STATE.eSTATE_BATTLE:
			// A rage skill chosen by CheckRageSkill at StartBattle takes this attack turn; when
			// none was chosen the normal or anger attack runs.
			if (mRageSkillEnable && mUseRageSkillID != -1)
			{
				if (!BattleRageSkillTarget())
				{
					mBossState = eBOSS_STATE.eSTATE_WAIT;
				}
			}
			else if (!BattleTarget())
			{
				mBossState = eBOSS_STATE.eSTATE_WAIT;
			}
			break;
		case eBOSS_STATE.eSTATE_PUSH_BACK:
			if (PushBack())
			{
				mBossState = eBOSS_STATE.eSTATE_WAIT;
			}
			break;
		case eBOSS_STATE.eSTATE_DEATH:
			// DEATH lasts one tick: it hides the HP bar, zeroes the max HP, starts the death
			// effects and moves straight on to DEATH_WAIT.
			mUnitHpBar.SetActive(false);
			mParamMaxHp = 0;
			SetDeath();
			mBossState = eBOSS_STATE.eSTATE_DEATH_WAIT;
			if (mRageSkillEnable)
			{
				ResetRageSkillObj();
			}
			break;
		case eBOSS_STATE.eSTATE_DEATH_WAIT:
			if (DeathWait())
			{
				// Only when GetBossRump returns 0 does the battle manager get told the boss phase
				// is over; the boss object is deactivated either way.
				if (mBattleManager.GetBossRump() == 0)
				{
					mBattleManager.SetBossEnd(true);
				}
				BossDeath();
			}
			break;
		}
		// Facing updates only while hit-enabled, so an off-screen boss keeps its rotation.
		CalcAnimPlane();
		if (!mBattleManager.GetGameSkillFlag() && (mBattleManager.GetGameStartFlag() || mBattleManager.IsTutorialFlag()))
		{
			HitEnableCheck();
			if (mBossHitEnable)
			{
				// Order matters: target detection can switch the state to BATTLE before the clamp,
				// the timer and the depth update run in the same tick.
				TargetHitCheck(false);
				OutFrameHitCheck();
				TimeMoveCheck();
				CalcPriority();
				CheckSkillAnimSe();
				CheckForceSkillWaitDamage();
			}
		}
	}

	/// <summary>
	/// Runs every rendered frame, not per physics tick, so the icon countdown below is measured in
	/// frames.
	/// </summary>
	private void LateUpdate()
	{
		if (mActiveFlag && mWarningObj.activeSelf)
		{
			if (!mBattleManager.GetGameSkillFlag())
			{
				// The warning effect is pinned to the screen center, the negative of the panel's
				// scroll offset, and hides itself once its animation has played through once
				// (normalizedTime 1).
				mWarningObj.transform.localPosition = -tPanelMain.localPosition;
				if (mWarningAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
				{
					mWarningObj.SetActive(false);
				}
			}
			else
			{
				mWarningObj.SetActive(false);
			}
		}
		// While a living boss is faded out for a cutscene, its child effect objects are forced off
		// every frame, in case something re-enables them.
		if (mFadeOutAlpha && mBossParamData.paramHp > 0)
		{
			for (int i = 0; i < mChildEffectMax; i++)
			{
				mChiledEffectObject[i].SetActive(false);
			}
		}
		if ((!mBattleManager.GetGameSkillFlag() && mBattleManager.GetGameStartFlag()) || mBattleManager.IsTutorialFlag())
		{
			UpdateUnitIcon();
		}
	}

	/// <summary>
	/// Hides every rage skill base and lock object and clears the marker speeds and use flags, so
	/// no marker keeps moving or hitting after an interruption.
	/// </summary>
	private void ResetRageSkillObj()
	{
		mRageLockNum = 0;
		for (int i = 0; i < mRageSkillCount; i++)
		{
			mRageSkillObj[i].SetActive(false);
			for (int j = 0; j < mBossSkillData.mSkillData[i].hit_num; j++)
			{
				mRageLockSkillObj[i][j].SetActive(false);
			}
		}
		for (int k = 0; k < mRageSkillHitMax; k++)
		{
			mRageLockMoveSpeed[k] = 0f;
			mRageUseFlag[k] = false;
		}
	}

	/// <summary>
	/// Starts both the move and the wait timer from now; bTimeMove picks whether the boss begins in
	/// the move phase (true) or in the wait phase.
	/// </summary>
	private void ResetActionTime(bool bTimeMove)
	{
		mMoveTime = Time.time + mBossParamData.paramMoveTime;
		mWaitTime = Time.time + mBossParamData.paramWaitTime;
		mChageTime = 0f;
		mAngerAttackFlag = false;
		mAttackAnimFlag = false;
		mTimeMoveFlag = bTimeMove;
	}

	private void MovePush()
	{
		// The push moves along the unit push vector by the current speed and then refreshes
		// mCalcPos so hit tests see the new position.
		transform.localPosition += new Vector3(mPushVec.x * mPushSpeed, mPushVec.y * mPushSpeed, 0f);
		CalcBossPosition();
	}

	/// <summary>
	/// Returns true when the knockback is over. Example: pow 15 gives mPushSub 0.5, so the boss
	/// moves 14.5, 14, ... 0.5, which is 217.5 units over 29 ticks, and stops on the 30th.
	/// </summary>
	private bool PushBack()
	{
		bool bEnd = false;
		if (!mContinuePush)
		{
			mPushSpeed -= mPushSub;
			if (mPushSpeed <= 0f)
			{
				if (!mDeathFlag)
				{
					mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
					bEnd = true;
				}
				else
				{
					mBossParamData.paramHp = 0;
				}
			}
			else
			{
				MovePush();
			}
		}
		else
		{
			// A continuous push does not decay; it keeps going until the boss leaves the
			// hit-enabled range.
			MovePush();
			if (!mBossHitEnable)
			{
				mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
				mContinuePush = false;
				bEnd = true;
			}
		}
		return bEnd;
	}

	/// <summary>
	/// Applies damage directly to HP. It is ignored once HP is at or below zero and while the
	/// all-barrier status is active. The flash color, raid total, HP bar and particle update before
	/// the kill is recorded.
	/// </summary>
	public void SetDamage(int damage, bool effect)
	{
		if (mBossParamData.paramHp <= 0)
		{
			return;
		}
		if (mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER])
		{
			return;
		}
		SetChangeColor(COLOR_DAMAGE_R, COLOR_DAMAGE_G, COLOR_DAMAGE_B, COLOR_DAMAGE_COUNT);
		mBossParamData.paramHp -= damage;
		if (mNotMoveFlag)
		{
			// Lets an immobile boss engage from beyond 400 units once something has hit it.
			mNotMoveDamageFlag = true;
		}
		if (mRaidFlag)
		{
			mBattleManager.AddRaidDamage(damage);
		}
		mBattleManager.AddDamageAll(damage);
		mUnitHpBar.SetHp(mBossParamData.paramHp);
		// The hit particle is skipped on the killing blow, since SetDeath plays its own death
		// effect.
		if (effect && mBossParamData.paramHp > 0)
		{
			mBattleManager.GetEffectManager().OneShotParticle(5, mCalcPos.x, mCalcPos.y);
		}
		// Only a boss in its wait animation switches to the damage animation, so moves and attacks
		// are not cut off.
		if (mBossAnim.GetAnimState() == eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT)
		{
			mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_DAMAGE);
		}
		// Counted once: the early return at the top ignores later hits once HP is at or below
		// zero.
		if (mBossParamData.paramHp <= 0)
		{
			mBattleManager.AddRecordCrushingEnemy(mBossParamData.paramKind);
		}
	}

	public int GetHp()
	{
		return mBossParamData.paramHp;
	}

	public int GetMaxHp()
	{
		return mParamMaxHp;
	}

	public float GetObjHitRange()
	{
		return mBossParamData.paramObjectHitRange;
	}

	public float GetBulletHitRange()
	{
		return mBossParamData.paramBulletHitRange;
	}

	public eARMY_TYPE GetArmyType()
	{
		return mBossParamData.paramArmyType;
	}

	public eELEMENT_TYPE GetElementType()
	{
		return mBossParamData.paramElementType;
	}

	public float GetElementVal(eELEMENT_TYPE eType)
	{
		return mParamElementVal[(int)eType];
	}

	public int GetDefense()
	{
		return mBossParamData.paramDefense;
	}

	/// <summary>
	/// Rewrites the depth only after the boss moves more than 4 (as measured by FastDistance) from
	/// the last recorded spot. Depth is -mMapLimitRD.y + y + 300, so z rises and falls with the
	/// vertical position, in line with the rage markers and ForceCalcInitPos.
	/// </summary>
	public void CalcPriority()
	{
		if (mBossHitEnable && 4f < CollisionUtil.FastDistance(mPosPriority, transform.localPosition))
		{
			CalcBossPosition();
			mPosPriority.x = transform.localPosition.x;
			mPosPriority.y = transform.localPosition.y;
			mPosPriority.z = -mMapLimitRD.y + mCalcPos.y;
			mPosPriority.z += 300f;
			transform.localPosition = mPosPriority;
		}
	}

	private void CalcAnimPlane()
	{
		if (mBossHitEnable)
		{
			SetAnimPlane();
		}
	}

	private void SetAnimPlane()
	{
		// The rotation is only reapplied when the facing sign changes; facing left is a 180-degree
		// turn about the y axis.
		if (mPosVec.x >= 0f)
		{
			if (!mAnimRightFlag)
			{
				transform.rotation = Quaternion.Euler(0f, 0f, 0f);
				mAnimRightFlag = true;
			}
		}
		else if (mAnimRightFlag)
		{
			transform.rotation = Quaternion.Euler(0f, REVERSAL_ANGLE, 0f);
			mAnimRightFlag = false;
		}
	}

	/// <summary>
	/// Decodes an animation event value into a bullet spawn offset. Example: 11502030 gives x sign
	/// 1 (positive), x 150, y sign 2 (negative), y 30, so (150, -30). While the boss faces left, x
	/// flips to -150. A value of 0 means no offset.
	/// </summary>
	private void CalcBulletOffset(int val, out float offsetX, out float offsetY)
	{
		offsetX = 0f;
		offsetY = 0f;
		if (val == 0)
		{
			return;
		}
		int nSignX = val / ANIM_EVENT_X_CHECK;
		int nValY = val % ANIM_EVENT_Y_SET;
		int nSignY = nValY / ANIM_EVENT_Y_CHECK;
		int nX = val % ANIM_EVENT_X_CHECK / ANIM_EVENT_X_VAL;
		int nY = nValY % ANIM_EVENT_Y_CHECK;
		if (nSignX > ANIM_EVENT_PN)
		{
			nX *= -1;
		}
		if (nSignY > ANIM_EVENT_PN)
		{
			nY *= -1;
		}
		offsetX = nX;
		offsetY = nY;
		if (mPosVec.x < 0f)
		{
			offsetX *= -1f;
		}
	}

	public Vector2 GetNowPosition()
	{
		CalcBossPosition();
		return mCalcPos;
	}

	public Vector3 GetTransPosition()
	{
		return transform.localPosition;
	}

	public void SetNowPosition(Vector2 set)
	{
		transform.localPosition = new Vector3(set.x, set.y, 0f);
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

	/// <summary>
	/// Clamps the transform inside the movement limits, 1 unit from each edge. LU gives the minimum
	/// x and maximum y, RD the maximum x and minimum y. Returns whether a clamp happened.
	/// </summary>
	private bool OutFrameHitCheck()
	{
		if (!mBossHitEnable)
		{
			return false;
		}
		bool bHit = false;
		Vector3 vPos = transform.localPosition;
		if (mMapLimitLU.x > vPos.x - BOSS_FRAME_HIT_VAL)
		{
			vPos.x = mMapLimitLU.x + BOSS_FRAME_HIT_VAL;
			bHit = true;
		}
		else if (mMapLimitRD.x < vPos.x + BOSS_FRAME_HIT_VAL)
		{
			vPos.x = mMapLimitRD.x - BOSS_FRAME_HIT_VAL;
			bHit = true;
		}
		if (mMapLimitLU.y < vPos.y + BOSS_FRAME_HIT_VAL)
		{
			vPos.y = mMapLimitLU.y - BOSS_FRAME_HIT_VAL;
			bHit = true;
		}
		else if (mMapLimitRD.y > vPos.y - BOSS_FRAME_HIT_VAL)
		{
			vPos.y = mMapLimitRD.y + BOSS_FRAME_HIT_VAL;
			bHit = true;
		}
		if (bHit)
		{
			transform.localPosition = vPos;
			CalcBossPosition();
		}
		return bHit;
	}

	/// <summary>
	/// With a fade in progress, steps the alpha for mFadeCount ticks and snaps it to 1 or 0 on the
	/// last. Otherwise, while faded in, it steps a damage or status flash back toward mColor. A
	/// fade therefore postpones any flash until it ends.
	/// </summary>
	private void FadeUpdate()
	{
		if (!mFadeEnd)
		{
			if (mFadeCount > 0)
			{
				mFadeCount--;
				if (mFadeCount == 0)
				{
					if (mFadeInAlpha)
					{
						mChangeAlpha = 1f;
					}
					else if (mFadeOutAlpha)
					{
						mChangeAlpha = 0f;
					}
					mFadeEnd = true;
				}
				else
				{
					mChangeAlpha += mAddAlpha;
				}
				mFadeColor.a = mChangeAlpha;
				mSpRenderer.color = mFadeColor;
			}
		}
		else if (mFadeInAlpha && mColorCount > 0)
		{
			mColorCount--;
			if (mColorCount == 0)
			{
				mSpRenderer.color = mColor;
			}
			else
			{
				mChangeColor += mSubColor;
				mSpRenderer.color = mChangeColor;
			}
		}
	}

	public void SetFadeOut()
	{
		// Ten ticks: nine steps of -0.1 bring the alpha to 0.1, and the tenth tick snaps it to 0.
		mFadeCount = 10;
		mChangeAlpha = 1f;
		mAddAlpha = -(mAlpha / mFadeCount);
		mFadeOutAlpha = true;
		mFadeInAlpha = false;
		mFadeEnd = false;
	}

	public void SetFadeIn()
	{
		mFadeCount = 10;
		mChangeAlpha = 0f;
		mAddAlpha = mAlpha / mFadeCount;
		mFadeOutAlpha = false;
		mFadeInAlpha = true;
		mFadeEnd = false;
	}

	public bool IsFade()
	{
		return !mFadeEnd;
	}

	public void SetBaseFade()
	{
		// Fades in only if the boss is faded out or fading out; a boss already visible is left
		// alone.
		if (!mFadeInAlpha)
		{
			SetFadeIn();
		}
	}

	/// <summary>
	/// Enters the skill cutscene. It is ignored for a dead boss or one already in SKILL_WAIT or
	/// SKILL_DAMAGE.
	/// </summary>
	public void SetSkillWait()
	{
		if (mBossParamData.paramHp <= 0 || mBossState == eBOSS_STATE.eSTATE_SKILL_WAIT || mBossState == eBOSS_STATE.eSTATE_SKILL_DAMAGE)
		{
			return;
		}
		mBossState = eBOSS_STATE.eSTATE_SKILL_WAIT;
		mUnitIcon.SetActive(false);
		// When mSkillUseFlag is clear the animation is frozen and mSkillAnimInit marks it for
		// SkillAnimInitEnd to restart. When set, the boss turns to mSkillVec and plays its wait
		// animation.
		if (!mSkillUseFlag)
		{
			mBossAnim.Stop();
			mSkillAnimInit = true;
		}
		else
		{
			mPosVec = mSkillVec;
			mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
		}
		mSpRenderer.color = mColor;
		mUnitHpBar.SetActive(false);
		// Bosses not hit-enabled resume animating and fade out for the cutscene, cancelling the
		// freeze set above.
		if (!mBossHitEnable)
		{
			mBossAnim.Play();
			mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
			mSkillAnimInit = false;
			SetFadeOut();
		}
	}

	/// <summary>
	/// While the skill runs, returns a finished non-wait animation to wait. Once the skill ends it
	/// routes to SKILL_DAMAGE_WAIT when damage is queued, otherwise to WAIT, then shows the HP bar
	/// and fades the boss back in.
	/// </summary>
	private void CheckSkillWait()
	{
		if (mBattleManager.GetGameSkillFlag())
		{
			if (!mSkillUseFlag && mBossAnim.IsAnimEnd() && !mSkillAnimInit && mBossAnim.GetAnimState() != eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT)
			{
				mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
			}
			return;
		}
		if (mSkillWaitDamageEnable)
		{
			mBossState = eBOSS_STATE.eSTATE_SKILL_DAMAGE_WAIT;
			mSkillUseFlag = false;
		}
		else
		{
			mBossState = eBOSS_STATE.eSTATE_WAIT;
			if (mSkillUseFlag)
			{
				mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
			}
			else
			{
				ResetActionTime(false);
			}
			mSkillUseFlag = false;
		}
		mUnitHpBar.SetActive(true);
		SetBaseFade();
	}

	/// <summary>
	/// Applies the queued damage, shows the late damage number when requested, and clears the queue
	/// so the damage is never applied twice.
	/// </summary>
	private void ApplySkillWaitDamage()
	{
		mSkillWaitDamageEnable = false;
		SetDamage(mSkillWaitDamage, true);
		mSkillWaitDamage = 0;
		if (mLateDrawSkipFlag)
		{
			SetDamageVal(mLateDrawDamageVal, false, mSkillWaitElement, true);
			if (mBossParamData.paramHp > 0)
			{
				mBattleManager.GetEffectManager().OneShotParticle(5, mCalcPos.x, mCalcPos.y);
			}
		}
		mLateDrawSkipFlag = false;
		mLateDrawDamageVal = 0;
	}

	/// <summary>
	/// Waits for the fade-in to finish so the damage lands on a visible boss. A survivor returns to
	/// WAIT with fresh timers; a kill is recorded as a skill kill.
	/// </summary>
	protected void CheckSkillWaitDamage()
	{
		if (!mFadeEnd || !mSkillWaitDamageEnable)
		{
			return;
		}
		ApplySkillWaitDamage();
		if (mBossParamData.paramHp > 0)
		{
			mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
			mBossState = eBOSS_STATE.eSTATE_WAIT;
			ResetActionTime(false);
		}
		else
		{
			mAtkUnitSkill = true;
			mBattleManager.AddSkillCrushingEnemy();
		}
	}

	/// <summary>
	/// Applies queued damage that arrives while the boss is outside SKILL_DAMAGE_WAIT, for example
	/// from SetSkillAddDamageVal, which queues poison during a skill.
	/// </summary>
	protected void CheckForceSkillWaitDamage()
	{
		if (!mSkillWaitDamageEnable || !mFadeEnd || mBossState == eBOSS_STATE.eSTATE_SKILL_DAMAGE_WAIT)
		{
			return;
		}
		ApplySkillWaitDamage();
		if (mBossParamData.paramHp <= 0)
		{
			mAtkUnitSkill = true;
			mBattleManager.AddSkillCrushingEnemy();
		}
	}

	public void SetSkillDamage()
	{
		mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_DAMAGE);
		mBossState = eBOSS_STATE.eSTATE_SKILL_DAMAGE;
	}

	/// <summary>
	/// Once the skill ends, moves to SKILL_DAMAGE_WAIT or WAIT and cancels any shake or push. While
	/// it runs, shake takes priority over push, so a push that overlaps a shake starts moving only
	/// after the shake ends.
	/// </summary>
	private void CheckSkillDamage()
	{
		if (!mBattleManager.GetGameSkillFlag())
		{
			if (mSkillWaitDamageEnable)
			{
				mBossState = eBOSS_STATE.eSTATE_SKILL_DAMAGE_WAIT;
			}
			else
			{
				mBossState = eBOSS_STATE.eSTATE_WAIT;
				mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
				ResetActionTime(false);
			}
			SetBaseFade();
			mSkillDamageShake = false;
			mSkillDamagePush = false;
			mUnitHpBar.SetActive(true);
		}
		else if (mSkillDamageShake)
		{
			Vector3 vPos = transform.localPosition;
			// Alternates 5 units either side of the base x. From the 2.5-unit start set in
			// SetSkillShakeDamage, base 100 goes 102.5, 97.5, 102.5, and so on, and snaps back to
			// base when the time runs out.
			if (vPos.x > mDamageBasePosX)
			{
				vPos.x -= SKILL_DAMAGE_SHAKE_POW;
			}
			else
			{
				vPos.x += SKILL_DAMAGE_SHAKE_POW;
			}
			if (mSkillDamageShakeTime < Time.time)
			{
				vPos.x = mDamageBasePosX;
				vPos.y = mDamageBasePosY;
				mSkillDamageShake = false;
			}
			transform.localPosition = vPos;
			CalcBossPosition();
		}
		else if (mSkillDamagePush)
		{
			mSkillDamagePushSpeed -= SKILL_DAMAGE_PUSH_SPEED;
			if (mSkillDamagePushSpeed <= 0f)
			{
				mSkillDamagePush = false;
			}
			else
			{
				Vector3 vPos = transform.localPosition;
				vPos.x += mSkillDamageVec.x * mSkillDamagePushSpeed;
				vPos.y += mSkillDamageVec.y * mSkillDamagePushSpeed;
				transform.localPosition = vPos;
				CalcBossPosition();
			}
		}
	}

	/// <summary>
	/// Shows a damage number without changing HP. Under all-barrier, anything except element code 2
	/// shows 0 with code 5. Code 2 is also kept out of the max-damage record.
	/// </summary>
	public void SetDamageVal(int set, bool critical = false, int nVal = 0, bool bUpdate = false)
	{
		if (IsDeath())
		{
			return;
		}
		if (mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER] && nVal != 2)
		{
			nVal = 5;
			critical = false;
			set = 0;
		}
		if (bUpdate)
		{
			mUnitDamage.SetPosition(mCalcPos.x, mCalcPos.y + mBossParamData.paramIconOffset);
		}
		mUnitDamage.SetDamage(set, critical, nVal);
		if (nVal != 2)
		{
			mBattleManager.SetRecordMaxDamage(set);
		}
	}

	/// <summary>
	/// Replaces the queued damage; SetSkillAddDamageVal instead adds to it and mirrors the running
	/// total into mLateDrawDamageVal.
	/// </summary>
	public void SetSkillWaitDamageVal(int set, bool critical = false, int nVal = 0)
	{
		mSkillWaitDamageEnable = true;
		mSkillWaitDamage = set;
		mSkillWaitElement = nVal;
	}

	public void SetSkillAddDamageVal(int set, bool critical = false, int nVal = 0)
	{
		mSkillWaitDamageEnable = true;
		mSkillWaitDamage += set;
		mSkillWaitElement = nVal;
		mLateDrawDamageVal = mSkillWaitDamage;
	}

	public void ContinueSelectWait()
	{
		if (mBossParamData.paramHp > 0)
		{
			mBossState = eBOSS_STATE.eSTATE_CONTINUE;
			mUnitIcon.SetActive(false);
		}
	}

	/// <summary>
	/// Lets a running animation finish before returning to wait, so the boss idles during the
	/// continue screen.
	/// </summary>
	public void ContinueWaitUpdate()
	{
		if (mBossAnim.IsAnimEnd() && mBossAnim.GetAnimState() != eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT)
		{
			mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
		}
	}

	/// <summary>
	/// Horizontal distance of the boss from the screen center, found by adding the panel's scroll
	/// offset to the boss's local x.
	/// </summary>
	private float GetScreenDistX()
	{
		return Math.Abs(tPanelMain.localPosition.x + transform.localPosition.x);
	}

	/// <summary>
	/// Within 780 units the boss becomes hit-enabled. The first time this happens it stops the BGM,
	/// plays one of two sounds depending on subjugation mode, shows the warning and starts the move
	/// timer. Later, once the warning is gone and no BGM plays, it starts the looping boss BGM.
	/// </summary>
	private void HitEnableCheck()
	{
		if (GetScreenDistX() < 780f)
		{
			if (!mActiveFlag)
			{
				mUnitHpBar.SetActive(true);
				mBattleManager.GetAudioManager().StopBgm();
				if (!mBattleManager.GetSubjugationFlag())
				{
					mBattleManager.GetAudioManager().PlaySe(30);
				}
				else
				{
					mBattleManager.GetAudioManager().PlaySe(34);
				}
				mWarningObj.SetActive(true);
				mWarningObj.transform.localPosition = tPanelMain.localPosition;
				mMoveTime = Time.time + mBossParamData.paramMoveTime;
				mWaitTime = Time.time + mBossParamData.paramWaitTime;
				mChageTime = 0f;
				mTimeMoveFlag = true;
			}
			else if (!mBattleManager.GetAudioManager().IsPlayBgm() && !mWarningObj.activeSelf)
			{
				mBattleManager.GetAudioManager().PlayBgm(Common.BGM_BF_BOSS_INDEX);
				mBattleManager.GetAudioManager().SetLoopBgm(true);
			}
			mBossHitEnable = true;
			mActiveFlag = true;
			// A dead boss stays active but cannot be hit or picked by skills.
			if (mBossParamData.paramHp <= 0)
			{
				mBossHitEnable = false;
				mSkillRange = false;
			}
		}
		else
		{
			// Before activation the boss may walk left on its own, but only once the start timer
			// has run and SetNonActiveMoveFlag has enabled it.
			if (!mActiveFlag && mBattleManager.GetGameStartTimeFlag() && mNonActiveMoveFlag)
			{
				NonActiveMove();
			}
			mBossHitEnable = false;
			mSkillRange = false;
		}
	}

	/// <summary>
	/// True when the two circles overlap and the target lies within the ATTACK_ANGLE cone around
	/// mPosVec.
	/// </summary>
	private bool IsFrontTarget(Vector2 vPos, float fRange, Vector2 vTarget, float fTargetRange)
	{
		float fLen = 0f;
		if (!CollisionUtil.FastCircleCircleIntersect(vPos, fRange, vTarget, fTargetRange, out fLen))
		{
			return false;
		}
		vTarget -= vPos;
		vTarget.Normalize();
		return Vector2.Dot(mPosVec, vTarget) >= ATTACK_ANGLE;
	}

	private void StartBattle()
	{
		if (mRageSkillEnable)
		{
			// Picks the rage skill, if any, for this attack; BattleRageSkillTarget then runs it
			// instead of the normal attack.
			CheckRageSkill();
		}
		mBossState = eBOSS_STATE.eSTATE_BATTLE;
		mAttackAnimFlag = false;
	}

	/// <summary>
	/// Starts a battle when any hit-enabled player, then general, unit is in front and in range. It
	/// only runs in WAIT during the move phase outside an anger attack, and only within 400 units
	/// of screen center unless the boss is immobile and has been hit.
	/// </summary>
	private void TargetHitCheck(bool bAttackMode = false)
	{
		if (!mBossHitEnable || mBossState != eBOSS_STATE.eSTATE_WAIT || !mTimeMoveFlag || mAngerAttackFlag)
		{
			return;
		}
		if (GetScreenDistX() >= 400f && !mNotMoveDamageFlag)
		{
			return;
		}
		float fRange = mBossParamData.paramObjectHitRange;
		if (bAttackMode)
		{
			// TimeMoveCheck passes true at the start of each move phase to use the longer attack
			// range; the per-tick call uses the body hit range.
			fRange = mBossParamData.paramAttackRange;
		}
		Vector2 vPos = mCalcPos;
		for (int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
		{
			int nID = mBattleManager.GetPlayerHitEnableID(i);
			if (IsFrontTarget(vPos, fRange, mBattleManager.GetPlayerUnit(nID).GetNowPosition(), mBattleManager.GetPlayerUnit(nID).GetObjHitRange()))
			{
				StartBattle();
				return;
			}
		}
		for (int j = 0; j < mBattleManager.GetGeneralHitEnableCount(); j++)
		{
			int nID = mBattleManager.GetGeneralHitEnableID(j);
			if (IsFrontTarget(vPos, fRange, mBattleManager.GetGeneralUnit(nID).GetNowPosition(), mBattleManager.GetGeneralUnit(nID).GetObjHitRange()))
			{
				StartBattle();
				return;
			}
		}
	}

	/// <summary>
	/// Pushes the boss directly away from vPos and turns it to face vPos. Every push decays to zero
	/// over 30 ticks. A dead boss only gets the vector and keeps its death state.
	/// </summary>
	public void SetPush(Vector2 vPos, float fPow, bool bPush = false)
	{
		mContinuePush = bPush;
		mPushVec.x = mCalcPos.x - vPos.x;
		mPushVec.y = mCalcPos.y - vPos.y;
		mPushVec.Normalize();
		mPosVec = -mPushVec;
		mPushSpeed = fPow;
		mPushSub = mPushSpeed / KNOCK_BACK_UNIT_VAL;
		if (!IsDeath())
		{
			mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_DAMAGE);
			mBossState = eBOSS_STATE.eSTATE_PUSH_BACK;
		}
	}

	public bool IsPushBackState()
	{
		return mBossState == eBOSS_STATE.eSTATE_PUSH_BACK;
	}

	/// <summary>
	/// Returns false, ending the battle, once the attack animation started by BattleBossAttack has
	/// played out; the wait phase then starts from now with a full wait time.
	/// </summary>
	protected bool BattleTarget()
	{
		if (mBossAnim.IsAnimEnd() && (mBossAnim.GetAnimState() == eBOSS_ANIMATION_STATE.eSTATE_BOSS_ATTACK01 || mBossAnim.GetAnimState() == eBOSS_ANIMATION_STATE.eSTATE_BOSS_ATTACK02) && mAttackAnimFlag)
		{
			mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
			mWaitTime = Time.time + mBossParamData.paramWaitTime;
			mTimeMoveFlag = false;
			mAttackAnimFlag = false;
			return false;
		}
		BattleBossAttack();
		return true;
	}

	private void BattleBossAttack()
	{
		if (mBossAnim.IsAnimEnd() && mBossAnim.GetAnimState() != eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT)
		{
			mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
		}
		if (!mAttackAnimFlag)
		{
			// A bullet boss whose bullet is not on standby gives up this attack, returning to WAIT
			// with half the usual wait.
			if (!mAngerAttackFlag && mBossParamData.paramBulletID >= 0 && !mBossBullet.IsStandby())
			{
				mWaitTime = Time.time + mBossParamData.paramWaitTime * CANCEL_WAIT_RATE;
				mTimeMoveFlag = false;
				mBossState = eBOSS_STATE.eSTATE_WAIT;
				return;
			}
			if (!mAngerAttackFlag)
			{
				mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_ATTACK01);
			}
			else
			{
				mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_ATTACK02);
			}
			mAttackAnimFlag = true;
		}
		else if (mBossAnim.GetEventA())
		{
			if (!mAngerAttackFlag)
			{
				if (mBossParamData.paramBulletID < 0)
				{
					BattleAttackNormalDamage();
				}
				else
				{
					BattleAttackLong();
				}
			}
			else
			{
				BattleAttackAnger();
			}
			mBossAnim.OffEventA();
			mAngerAttackFlag = false;
		}
	}

	/// <summary>
	/// Runs a rage skill in three steps: the first tick plays the skill animation and places the
	/// markers, event A deals the damage, and the end of the animation returns to wait with
	/// mUseRageSkillID cleared. Dense markers move every tick in between.
	/// </summary>
	private bool BattleRageSkillTarget()
	{
		if (mBossAnim.IsAnimEnd() && mBossAnim.GetAnimState() == mBossSkillData.mSkillData[mUseRageSkillID].anim_state && mAttackAnimFlag)
		{
			mUseRageSkillID = -1;
			mWaitTime = Time.time + mBossParamData.paramWaitTime;
			mTimeMoveFlag = false;
			mAttackAnimFlag = false;
			mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
			return false;
		}
		if (!mAttackAnimFlag)
		{
			mBossAnim.PlayAnim(mBossSkillData.mSkillData[mUseRageSkillID].anim_state);
			BattleRageSkillTargetSet();
			mAttackAnimFlag = true;
		}
		else
		{
			if (mBossAnim.GetEventA())
			{
				eRAGE_SKILL_TYPE eType = mBossSkillData.mSkillData[mUseRageSkillID].skill_type;
				if (eType == eRAGE_SKILL_TYPE.eRAGE_SKILL_MULTI || eType == eRAGE_SKILL_TYPE.eRAGE_SKILL_DENSE)
				{
					BattleRageSkillLockHitDamage();
				}
				else if (eType == eRAGE_SKILL_TYPE.eRAGE_SKILL_RANGE || eType == eRAGE_SKILL_TYPE.eRAGE_SKILL_EXRANGE)
				{
					BattleRageSkillRangeHitDamage();
				}
				mBossAnim.OffEventA();
			}
			BattleRageSkillLockMove();
		}
		return true;
	}

	/// <summary>
	/// Example with attack 1000, element rate 1 and affinity 1: 1000 × 0.1 = 100. A non-critical
	/// hit subtracts 5% of defense 200, giving 90. The result is then raised to at least 1, has
	/// GetRandom(15, 31) added plus the target's additional defense adjustment, and is floored at 1
	/// again.
	/// </summary>
	private int CalcUnitDamage(int nID, int nAttack, bool bCritical)
	{
		float fElement = mParamElementVal[(int)mBattleManager.GetPlayerUnit(nID).GetElementType()];
		float fAffinity = mBattleManager.GetAffinityRate(mBossParamData.paramArmyType, mBattleManager.GetPlayerUnit(nID).GetArmyType());
		float fAttack = nAttack * fElement * fAffinity * 0.1f;
		float fDefense = 0f;
		if (!bCritical)
		{
			fDefense = mBattleManager.GetPlayerUnit(nID).GetDefense() * 0.05f;
		}
		int nDamage = (int)(fAttack - fDefense);
		if (nDamage <= 0)
		{
			nDamage = 1;
		}
		nDamage += mBattleManager.GetRandom(nAttack / 64, nAttack / 32);
		nDamage += mBattleManager.GetPlayerUnit(nID).GetCalcAdditionalDefVal(nDamage);
		if (nDamage <= 0)
		{
			nDamage = 1;
		}
		return nDamage;
	}

	/// <summary>
	/// Push scales with the share of max HP removed: 150 damage on 1000 HP is 0.15 / 0.3 = 0.5, so
	/// half of paramPushPower. Pushes of 0.1 or less are skipped.
	/// </summary>
	private void ApplyUnitDamage(int nID, int nDamage, bool bCritical, int nElement, Vector2 vPushPos)
	{
		float fRate = (float)nDamage / (float)mBattleManager.GetPlayerUnit(nID).GetMaxHp();
		fRate /= PUSH_RATE;
		if (fRate > 1f)
		{
			fRate = 1f;
		}
		float fPush = mBossParamData.paramPushPower * fRate;
		mBattleManager.GetPlayerUnit(nID).SetAtkUnitID(-1);
		mBattleManager.GetPlayerUnit(nID).SetDamage(nDamage, true, false, false);
		mBattleManager.GetPlayerUnit(nID).SetDamageVal(nDamage, bCritical, nElement, false, false);
		if (fPush > PUSH_MIN_VAL)
		{
			mBattleManager.GetPlayerUnit(nID).SetPush(vPushPos, fPush, false);
		}
	}

	/// <summary>
	/// Generals ignore defense, element and affinity: attack 1000 gives 100 plus GetRandom(15, 31),
	/// with the base floored at 1.
	/// </summary>
	private int CalcGeneralDamage(int nAttack)
	{
		int nDamage = (int)(nAttack * 0.1f);
		if (nDamage <= 0)
		{
			nDamage = 1;
		}
		nDamage += mBattleManager.GetRandom(nAttack / 64, nAttack / 32);
		return nDamage;
	}

	private void RageSkillUnitDamage(int nID, int nAttack, Vector2 vPushPos)
	{
		int nElement = mBattleManager.GetElementAffinityVal(mBossParamData.paramElementType, mBattleManager.GetPlayerUnit(nID).GetElementType());
		int nDamage = CalcUnitDamage(nID, nAttack, false);
		ApplyUnitDamage(nID, nDamage, false, nElement, vPushPos);
	}

	private void RageSkillGeneralDamage(int nID, int nAttack)
	{
		int nDamage = CalcGeneralDamage(nAttack);
		if (nDamage <= 0)
		{
			nDamage = 1;
		}
		mBattleManager.GetGeneralUnit(nID).SetDamage(nDamage, true);
		mBattleManager.GetGeneralUnit(nID).SetDamageVal(nDamage, false, 0);
	}

	/// <summary>
	/// RANGE tests a circle of the given radius; EXRANGE tests an ellipse with the same width and
	/// half the height. Any other skill type never hits.
	/// </summary>
	private bool IsRageRangeHit(Vector2 vTarget, Vector2 vPos, float fRadius, Vector2 vEllipse)
	{
		float fLen = 0f;
		eRAGE_SKILL_TYPE eType = mBossSkillData.mSkillData[mUseRageSkillID].skill_type;
		if (eType == eRAGE_SKILL_TYPE.eRAGE_SKILL_RANGE)
		{
			return CollisionUtil.FastCircleCircleIntersect(vPos, fRadius, vTarget, 1f, out fLen);
		}
		if (eType == eRAGE_SKILL_TYPE.eRAGE_SKILL_EXRANGE)
		{
			return CollisionUtil.EllipsPointHit(vTarget, vPos, vEllipse, 0f);
		}
		return false;
	}

	/// <summary>
	/// Area rage skills are centered on the boss transform raised by the skill's offset_y, with
	/// radius half of hit_range. Every hit-enabled player and general inside takes damage at attack
	/// × atk_rate.
	/// </summary>
	private void BattleRageSkillRangeHitDamage()
	{
		Vector2 vPos = new Vector2(transform.localPosition.x, transform.localPosition.y);
		float fRadius = mBossSkillData.mSkillData[mUseRageSkillID].hit_range * 0.5f;
		Vector2 vEllipse = new Vector2(fRadius, fRadius * 0.5f);
		vPos.y += mBossSkillData.mSkillData[mUseRageSkillID].offset_y;
		int nAttack = (int)(mBossParamData.paramAttack * mBossSkillData.mSkillData[mUseRageSkillID].atk_rate);
		for (int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
		{
			int nID = mBattleManager.GetPlayerHitEnableID(i);
			Vector2 vTarget = mBattleManager.GetPlayerUnit(nID).GetNowPosition();
			vTarget.y += mBattleManager.GetPlayerUnit(nID).GetArmyParam().paramSummonEffOffsetY;
			if (IsRageRangeHit(vTarget, vPos, fRadius, vEllipse))
			{
				RageSkillUnitDamage(nID, nAttack, vPos);
			}
		}
		for (int j = 0; j < mBattleManager.GetGeneralHitEnableCount(); j++)
		{
			int nID = mBattleManager.GetGeneralHitEnableID(j);
			Vector2 vTarget = mBattleManager.GetGeneralUnit(nID).GetNowPosition();
			vTarget.y += GENERAL_OFFSET_Y;
			if (IsRageRangeHit(vTarget, vPos, fRadius, vEllipse))
			{
				RageSkillGeneralDamage(nID, nAttack);
			}
		}
	}

	/// <summary>
	/// True when the target lies within fRadius of any marker placed for this use.
	/// </summary>
	private bool IsRageLockHit(Vector2 vTarget, float fRadius)
	{
		float fLen = 0f;
		for (int i = 0; i < mRageLockNum; i++)
		{
			if (mRageUseFlag[i] && CollisionUtil.FastCircleCircleIntersect(mRageLockSkillPos[i], fRadius, vTarget, 1f, out fLen))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Marker rage skills hit every unit within half of hit_range of a placed marker. The push
	/// origin is the boss position raised by mOffsetY.
	/// </summary>
	private void BattleRageSkillLockHitDamage()
	{
		Vector2 vPos = new Vector2(transform.localPosition.x, transform.localPosition.y);
		float fRadius = mBossSkillData.mSkillData[mUseRageSkillID].hit_range * 0.5f;
		int nAttack = (int)(mBossParamData.paramAttack * mBossSkillData.mSkillData[mUseRageSkillID].atk_rate);
		vPos.y += mOffsetY;
		// This clears the move speed of every active marker, since the speed array is indexed by
		// marker.
		for (int k = 0; k < mRageLockNum; k++)
		{
			mRageLockMoveSpeed[k] = 0f;
		}
		for (int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
		{
			int nID = mBattleManager.GetPlayerHitEnableID(i);
			Vector2 vTarget = mBattleManager.GetPlayerUnit(nID).GetNowPosition();
			vTarget.y += mBattleManager.GetPlayerUnit(nID).GetArmyParam().paramSummonEffOffsetY;
			if (IsRageLockHit(vTarget, fRadius))
			{
				RageSkillUnitDamage(nID, nAttack, vPos);
			}
		}
		for (int j = 0; j < mBattleManager.GetGeneralHitEnableCount(); j++)
		{
			int nID = mBattleManager.GetGeneralHitEnableID(j);
			Vector2 vTarget = mBattleManager.GetGeneralUnit(nID).GetNowPosition();
			vTarget.y += GENERAL_OFFSET_Y;
			if (IsRageLockHit(vTarget, fRadius))
			{
				RageSkillGeneralDamage(nID, nAttack);
			}
		}
	}

	/// <summary>
	/// The marker object is drawn at the unit's position, while the stored hit position is raised
	/// by the skill's offset_y.
	/// </summary>
	private void SetRageLockTarget(int nIndex, Vector3 vPos)
	{
		mRageLockSkillObj[mUseRageSkillID][nIndex].transform.localPosition = vPos;
		mRageLockSkillObj[mUseRageSkillID][nIndex].SetActive(true);
		mRageLockSkillPos[nIndex].x = vPos.x;
		mRageLockSkillPos[nIndex].y = vPos.y + mBossSkillData.mSkillData[mUseRageSkillID].offset_y;
		mRageUseFlag[nIndex] = true;
	}

	/// <summary>
	/// Dense markers start at vStart and travel to the target. The target already includes
	/// offset_y, so the travel length is measured to the drawn point, and the speed is that length
	/// divided by the frame count.
	/// </summary>
	private void SetRageDenseTarget(int nIndex, Vector3 vStart, float fTargetX, float fTargetY, float fMoveFrame)
	{
		mRageLockSkillObj[mUseRageSkillID][nIndex].transform.localPosition = vStart;
		mRageLockSkillObj[mUseRageSkillID][nIndex].SetActive(true);
		mRageLockSkillPos[nIndex].x = fTargetX;
		mRageLockSkillPos[nIndex].y = fTargetY;
		float fLen = Vector2.Distance(new Vector2(vStart.x, vStart.y), new Vector2(mRageLockSkillPos[nIndex].x, mRageLockSkillPos[nIndex].y - mBossSkillData.mSkillData[mUseRageSkillID].offset_y));
		mRageLockMoveSpeed[nIndex] = fLen / fMoveFrame;
		mRageUseFlag[nIndex] = true;
	}

	/// <summary>
	/// Places the markers for the chosen rage skill and shows its base effect at the boss's child
	/// object. With no hit-enabled players, the skill aims at general unit 0.
	/// </summary>
	private void BattleRageSkillTargetSet()
	{
		mRageLockNum = 0;
		Vector2 vBasePos = new Vector2(transform.localPosition.x, transform.localPosition.y);
		vBasePos.y += mOffsetY;
		int nPlayerCount = mBattleManager.GetPlayerHitEnableCount();
		int nHitNum = mBossSkillData.mSkillData[mUseRageSkillID].hit_num;
		float fOffsetY = mBossSkillData.mSkillData[mUseRageSkillID].offset_y;
		for (int i = 0; i < nHitNum; i++)
		{
			mRageLockSkillObj[mUseRageSkillID][i].SetActive(false);
		}
		mRageSkillObj[mUseRageSkillID].transform.position = mChildrenObject.transform.position;
		mRageSkillObj[mUseRageSkillID].SetActive(true);
		switch (mBossSkillData.mSkillData[mUseRageSkillID].skill_type)
		{
		case eRAGE_SKILL_TYPE.eRAGE_SKILL_MULTI:
			if (nPlayerCount > 0)
			{
				int nLockIndex = 0;
				bool bAllTarget = false;
				mRageLockNum = nHitNum;
				if (nHitNum >= 1)
				{
					if (mBossSkillData.mSkillData[mUseRageSkillID].random_flag)
					{
						// With random_flag set, the number of locks is drawn from GetRandom(1,
						// hit_num + 1); otherwise it is hit_num.
						mRageLockNum = mBattleManager.GetRandom(1, nHitNum + 1);
						if (nPlayerCount <= mRageLockNum)
						{
							mRageLockNum = nPlayerCount;
							bAllTarget = true;
						}
						else
						{
							// More players than locks: with random_flag the player list is
							// shuffled and the first ones are taken.
							int[] nTargetID = new int[nPlayerCount];
							for (int i = 0; i < nPlayerCount; i++)
							{
								nTargetID[i] = mBattleManager.GetPlayerHitEnableID(i);
							}
							Shuffle(nTargetID);
							for (int i = 0; i < mRageLockNum; i++)
							{
								SetRageLockTarget(nLockIndex, mBattleManager.GetPlayerUnit(nTargetID[i]).GetTransPosition());
								nLockIndex++;
							}
						}
					}
					else if (nPlayerCount <= mRageLockNum)
					{
						mRageLockNum = nPlayerCount;
						bAllTarget = true;
					}
					else
					{
						// Without random_flag the players are sorted by distance from the boss's
						// raised center and the nearest ones are locked.
						int[] nTargetID = new int[nPlayerCount];
						float[] fTargetLen = new float[nPlayerCount];
						for (int i = 0; i < nPlayerCount; i++)
						{
							nTargetID[i] = mBattleManager.GetPlayerHitEnableID(i);
							fTargetLen[i] = CollisionUtil.FastDistance(vBasePos, mBattleManager.GetPlayerUnit(nTargetID[i]).GetNowPosition());
						}
						for (int i = 0; i < nPlayerCount - 1; i++)
						{
							for (int j = nPlayerCount - 1; j > i; j--)
							{
								if (fTargetLen[j] < fTargetLen[j - 1])
								{
									float fLen = fTargetLen[j];
									fTargetLen[j] = fTargetLen[j - 1];
									fTargetLen[j - 1] = fLen;
									int nID = nTargetID[j];
									nTargetID[j] = nTargetID[j - 1];
									nTargetID[j - 1] = nID;
								}
							}
						}
						for (int i = 0; i < mRageLockNum; i++)
						{
							SetRageLockTarget(nLockIndex, mBattleManager.GetPlayerUnit(nTargetID[i]).GetTransPosition());
							nLockIndex++;
						}
					}
				}
				// When there are no more players than locks, every hit-enabled player gets one
				// marker.
				if (bAllTarget)
				{
					for (int i = 0; i < mRageLockNum; i++)
					{
						int nID = mBattleManager.GetPlayerHitEnableID(i);
						SetRageLockTarget(nLockIndex, mBattleManager.GetPlayerUnit(nID).GetTransPosition());
						nLockIndex++;
					}
				}
			}
			else
			{
				mRageLockNum = 1;
				SetRageLockTarget(0, mBattleManager.GetGeneralUnit(0).GetTransPosition());
			}
			break;
		case eRAGE_SKILL_TYPE.eRAGE_SKILL_DENSE:
		{
			// Four markers start 300 units left or right and 150 up or down from the screen
			// center, and all converge on one target.
			mRageLockNum = 4;
			Vector3 vCenter = -tPanelMain.localPosition;
			Vector3[] vStartPos = new Vector3[mRageLockNum];
			vStartPos[0] = new Vector3(vCenter.x - 300f, vCenter.y + 150f, vCenter.z);
			vStartPos[1] = new Vector3(vCenter.x + 300f, vCenter.y + 150f, vCenter.z);
			vStartPos[2] = new Vector3(vCenter.x - 300f, vCenter.y - 150f, vCenter.z);
			vStartPos[3] = new Vector3(vCenter.x + 300f, vCenter.y - 150f, vCenter.z);
			for (int i = 0; i < mRageLockNum; i++)
			{
				vStartPos[i].z = -mMapLimitRD.y + vStartPos[i].y + 300f;
			}
			// move_time is turned into frames at 30 per second: 0.5 s gives 15 frames.
			float fMoveFrame = mBossSkillData.mSkillData[mUseRageSkillID].move_time * 30f;
			if (nPlayerCount > 0)
			{
				if (mBossSkillData.mSkillData[mUseRageSkillID].random_flag)
				{
					int nIndex = mBattleManager.GetRandom(0, mBattleManager.GetPlayerHitEnableCount());
					int nID = mBattleManager.GetPlayerHitEnableID(nIndex);
					Vector3 vTarget = mBattleManager.GetPlayerUnit(nID).GetTransPosition();
					for (int i = 0; i < mRageLockNum; i++)
					{
						SetRageDenseTarget(i, vStartPos[i], vTarget.x, vTarget.y + fOffsetY, fMoveFrame);
					}
				}
				else
				{
					// Without random_flag the target is the player nearest to the boss's raised
					// center.
					float fMinLen = float.MaxValue;
					Vector2 vTarget = default(Vector2);
					for (int i = 0; i < nPlayerCount; i++)
					{
						int nID = mBattleManager.GetPlayerHitEnableID(i);
						Vector2 vPos = mBattleManager.GetPlayerUnit(nID).GetNowPosition();
						vPos.y += fOffsetY;
						float fLen = CollisionUtil.FastDistance(vPos, vBasePos);
						if (fMinLen > fLen)
						{
							fMinLen = fLen;
							vTarget = vPos;
						}
					}
					for (int i = 0; i < mRageLockNum; i++)
					{
						SetRageDenseTarget(i, vStartPos[i], vTarget.x, vTarget.y, fMoveFrame);
					}
				}
			}
			else
			{
				Vector3 vTarget = mBattleManager.GetGeneralUnit(0).GetTransPosition();
				for (int i = 0; i < mRageLockNum; i++)
				{
					SetRageDenseTarget(i, vStartPos[i], vTarget.x, vTarget.y + fOffsetY, fMoveFrame);
				}
			}
			break;
		}
		}
	}

	/// <summary>
	/// Each tick moves every active dense marker toward its drawn target by its speed, snapping
	/// onto the target when closer than one step. Markers whose speed was zeroed on impact stay
	/// put.
	/// </summary>
	private void BattleRageSkillLockMove()
	{
		if (mBossSkillData.mSkillData[mUseRageSkillID].skill_type != eRAGE_SKILL_TYPE.eRAGE_SKILL_DENSE)
		{
			return;
		}
		for (int i = 0; i < mRageLockNum; i++)
		{
			GameObject cLockObj = mRageLockSkillObj[mUseRageSkillID][i];
			if (mRageLockMoveSpeed[i] > 0.01f && cLockObj.activeSelf)
			{
				Vector2 vPos = new Vector2(cLockObj.transform.localPosition.x, cLockObj.transform.localPosition.y);
				Vector2 vTarget = new Vector2(mRageLockSkillPos[i].x, mRageLockSkillPos[i].y - mBossSkillData.mSkillData[mUseRageSkillID].offset_y);
				if (Vector2.Distance(vPos, vTarget) > mRageLockMoveSpeed[i])
				{
					Vector2 vMove = new Vector2(vTarget.x - vPos.x, vTarget.y - vPos.y);
					vMove.Normalize();
					vMove *= mRageLockMoveSpeed[i];
					vPos += vMove;
					cLockObj.transform.localPosition = new Vector3(vPos.x, vPos.y, -mMapLimitRD.y + vPos.y + 300f);
				}
				else
				{
					cLockObj.transform.localPosition = new Vector3(vTarget.x, vTarget.y, -mMapLimitRD.y + vTarget.y + 300f);
				}
			}
		}
	}

	public bool IsWait()
	{
		return mBossState == eBOSS_STATE.eSTATE_WAIT && mBossAnim.GetAnimState() == eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT;
	}

	/// <summary>
	/// An immobile boss never reports moving, even during its move animation.
	/// </summary>
	public bool IsMove()
	{
		if (mBossParamData.paramMoveSpeed < PUSH_MIN_VAL)
		{
			return false;
		}
		return mBossAnim.GetAnimState() == eBOSS_ANIMATION_STATE.eSTATE_BOSS_MOVE;
	}

	public bool IsBattle()
	{
		return mBossState == eBOSS_STATE.eSTATE_BATTLE;
	}

	public bool IsPushBack()
	{
		return mBossState == eBOSS_STATE.eSTATE_PUSH_BACK;
	}

	public bool IsContinue()
	{
		return mBossState == eBOSS_STATE.eSTATE_CONTINUE;
	}

	public bool IsSkillDamage()
	{
		return mBossState == eBOSS_STATE.eSTATE_SKILL_DAMAGE;
	}

	public bool IsDeath()
	{
		return mBossState == eBOSS_STATE.eSTATE_DEATH || mBossState == eBOSS_STATE.eSTATE_DEATH_WAIT;
	}

	public bool IsActiveWait()
	{
		return mBossState == eBOSS_STATE.eSTATE_NONE;
	}

	private void ClearAdditional(int nIndex)
	{
		mAdditionalCount[nIndex] = 0;
		mAdditionalCountMax[nIndex] = 0;
		mAdditionalTypeFlag[nIndex] = false;
	}

	private void ResetAdditionalAll()
	{
		for (int i = 0; i < 14; i++)
		{
			mAdditionalTypeFlag[i] = false;
			mAdditionalCount[i] = 0;
			mAdditionalCountMax[i] = 0;
			mAdditionalRate[i] = 0f;
			mAdditionalVal[i] = 0;
		}
	}

	/// <summary>
	/// Final cleanup after DeathWait: status effects are cleared, stats restored from the max
	/// copies, and the object deactivated, which ends its updates.
	/// </summary>
	private void BossDeath()
	{
		mSkillRange = false;
		mBossHitEnable = false;
		ResetAdditionalAll();
		mBossParamData.paramAttack = mParamMaxAttack;
		mBossParamData.paramDefense = mParamMaxDefense;
		mBossParamData.paramMoveSpeed = mParamMaxMoveSpeed;
		mBossParamData.paramAttackSpeed = mParamMaxAtkSpeed;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// During the move phase, walks along mPosVec at paramMoveSpeed per tick. The first tick only
	/// switches to the move animation, and immobile bosses stay in their wait animation. During the
	/// wait phase the current animation is allowed to finish first.
	/// </summary>
	private void MarchMove()
	{
		if (mTimeMoveFlag)
		{
			if (mBossParamData.paramMoveSpeed < PUSH_MIN_VAL)
			{
				if (mBossAnim.GetAnimState() != eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT)
				{
					mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
				}
				CalcBossPosition();
			}
			else if (mBossAnim.GetAnimState() != eBOSS_ANIMATION_STATE.eSTATE_BOSS_MOVE)
			{
				mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_MOVE);
			}
			else
			{
				Vector2 vMove = mPosVec * mBossParamData.paramMoveSpeed;
				transform.localPosition += new Vector3(vMove.x, vMove.y, 0f);
				CalcBossPosition();
			}
		}
		else if (mBossAnim.IsAnimEnd() && mBossAnim.GetAnimState() != eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT)
		{
			mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
		}
	}

	private void NonActiveMove()
	{
		// Always walks left before activation, whatever the current facing.
		mPosVec.x = -1f;
		Vector2 vMove = mPosVec * mBossParamData.paramMoveSpeed;
		transform.localPosition += new Vector3(vMove.x, vMove.y, 0f);
		CalcBossPosition();
	}

	public void SetSkillRangeFlag(bool set)
	{
		mSkillRange = set;
		// The target icon appears only while the skill menu is open; otherwise it is hidden
		// whatever the flag.
		if (mBattleManager.GetGameSkillMenuFlag())
		{
			SetSkillTargetIcon(mSkillRange);
		}
		else
		{
			mUnitTarget.SetActive(false);
		}
	}

	public void SetSkillTargetIcon(bool set)
	{
		if (set)
		{
			mUnitTarget.SetPosition(transform.localPosition.x, transform.localPosition.y + mTargetOffsetY);
			mUnitTarget.SetActive(true);
		}
		else
		{
			mUnitTarget.SetActive(false);
		}
	}

	public bool IsSkillRangeFlag()
	{
		if (mBossParamData.paramHp <= 0)
		{
			return false;
		}
		return mSkillRange;
	}

	public void SetSkillVec(Vector2 vSet)
	{
		mSkillVec = vSet;
	}

	public void SetSkillUseFlag(bool bSet)
	{
		mSkillUseFlag = bSet;
	}

	public bool GetSkillUseFlag()
	{
		return mSkillUseFlag;
	}

	/// <summary>
	/// Starts the skill-hit shake. Returns false while a shake is already running, so overlapping
	/// hits neither restart it nor move the base position.
	/// </summary>
	public bool SetSkillShakeDamage()
	{
		if (mSkillDamageShake)
		{
			return false;
		}
		if (mBossState != eBOSS_STATE.eSTATE_SKILL_DAMAGE)
		{
			SetSkillDamage();
		}
		mSkillDamageShake = true;
		mSkillDamageShakeTime = Time.time + SKILL_DAMAGE_SHAKE_TIME;
		mDamageBasePosX = transform.localPosition.x;
		mDamageBasePosY = transform.localPosition.y;
		Vector3 vPos = transform.localPosition;
		vPos.x += SKILL_DAMAGE_SHAKE_POW * HALF_FLOAT_VAL;
		transform.localPosition = vPos;
		CalcBossPosition();
		return true;
	}

	/// <summary>
	/// Starts a 95-unit skill push directly away from (fX, fY). Returns false while a push is
	/// running.
	/// </summary>
	public bool SetSkillPushDamage(float fX, float fY)
	{
		if (mSkillDamagePush)
		{
			return false;
		}
		if (mBossState != eBOSS_STATE.eSTATE_SKILL_DAMAGE)
		{
			SetSkillDamage();
		}
		mSkillDamagePush = true;
		mSkillDamagePushSpeed = SKILL_DAMAGE_PUSH_POW;
		mSkillDamageVec.x = mCalcPos.x - fX;
		mSkillDamageVec.y = mCalcPos.y - fY;
		mSkillDamageVec.Normalize();
		return true;
	}

	public bool GetSkillDamageShakeFlag()
	{
		return mSkillDamageShake;
	}

	public bool GetSkillDamagePushFlag()
	{
		return mSkillDamagePush;
	}

	public Vector2 GetSkillDamageVec()
	{
		return mSkillDamageVec;
	}

	/// <summary>
	/// Returns the boss to WAIT with fresh timers and restores its stats and status. An active boss
	/// goes back to its base position, but no further right than 780 units from screen center, so
	/// it stays reachable.
	/// </summary>
	public void ResetParam()
	{
		mNotMoveDamageFlag = false;
		ResetState();
		if (mActiveFlag)
		{
			if (mBossParamData.paramHp > 0)
			{
				mUnitHpBar.SetActive(true);
			}
			float fLimitX = -tPanelMain.localPosition.x + 780f;
			if (mInitBasePos.x < fLimitX)
			{
				transform.localPosition = mInitBasePos;
			}
			else
			{
				transform.localPosition = new Vector3(fLimitX, mInitBasePos.y, mInitBasePos.z);
			}
			CalcBossPosition();
			CalcPriority();
		}
		else
		{
			transform.localPosition = mInitBasePos;
			CalcBossPosition();
		}
		mBossParamData.paramAttack = mParamMaxAttack;
		mBossParamData.paramDefense = mParamMaxDefense;
		mBossParamData.paramAttackSpeed = mParamMaxAtkSpeed;
		mBossParamData.paramMoveSpeed = mParamMaxMoveSpeed;
		ResetAdditionalAll();
	}

	public void KeepColor()
	{
		mBaseColor = mSpRenderer.color;
	}

	public void ReturnColor()
	{
		mSpRenderer.color = mBaseColor;
	}

	public void SetTargetIcon()
	{
		mUnitIcon.SetActive(true);
		mUnitIcon.SetIcon(UnitIcon_Script.eUNIT_ICON_TYPE.eTYPE_TARGET);
		// The target icon hides after 120 LateUpdate calls that run while the boss is hit-enabled
		// or being pushed.
		mTargetIconTime = 120;
	}

	private void UpdateUnitIcon()
	{
		if (!gameObject.activeSelf)
		{
			return;
		}
		if (mBossHitEnable || mBossState == eBOSS_STATE.eSTATE_PUSH_BACK)
		{
			if (mTargetIconTime > 0)
			{
				mTargetIconTime--;
				if (mTargetIconTime == 0)
				{
					mUnitIcon.SetActive(false);
				}
			}
			mUnitDamage.SetPosition(mCalcPos.x, mCalcPos.y + mBossParamData.paramIconOffset);
		}
		mUnitIcon.SetPosition(mCalcPos.x, mCalcPos.y + mBossParamData.paramIconOffset);
		mUnitHpBar.SetPosition(mCalcPos.x, mCalcPos.y + mBossParamData.paramHpBarOffset);
	}

	/// <summary>
	/// Once every other enemy is defeated, a boss still waiting off-screen jumps to 780 units right
	/// of screen center, where it can activate and move onto the screen.
	/// </summary>
	private void CheckLastEnemyEnd()
	{
		if (!mActiveFlag && mBattleManager.IsAllCrushingEnemy() && GetScreenDistX() > 780f)
		{
			transform.localPosition = new Vector3(-tPanelMain.localPosition.x + 780f, transform.localPosition.y, transform.localPosition.z);
			CalcBossPosition();
		}
	}

	/// <summary>
	/// A living boss stops in GAME_END and from then on only fades. A boss already dying clears the
	/// flag so its death sequence can finish.
	/// </summary>
	public void SetGameEnd()
	{
		mGameEndFlag = true;
		if (mBossParamData.paramHp > 0)
		{
			mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
			mBossState = eBOSS_STATE.eSTATE_GAME_END;
		}
		else if (IsDeath())
		{
			mGameEndFlag = false;
		}
	}

	private void StartAngerCharge()
	{
		mChageTime = Time.time + ANGER_CHARGE_TIME;
		mAngerAttackFlag = true;
		mAttackAnimFlag = false;
		mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_CHARGE);
		mBossState = eBOSS_STATE.eSTATE_CHARGE;
		mAngerMissCount = 0;
	}

	/// <summary>
	/// Alternates move and wait phases. When a wait ends and the next move starts, a boss at or
	/// below paramAngerHp charges an anger attack: always the first time, then when
	/// CheckAngerAttack succeeds. Otherwise it looks for targets at attack range.
	/// </summary>
	private void TimeMoveCheck()
	{
		if (mTimeMoveFlag)
		{
			if (mMoveTime < Time.time)
			{
				mWaitTime = Time.time + mBossParamData.paramWaitTime;
				mTimeMoveFlag = false;
			}
			return;
		}
		if (mWaitTime >= Time.time)
		{
			return;
		}
		mMoveTime = Time.time + mBossParamData.paramMoveTime;
		mTimeMoveFlag = true;
		if (mBossParamData.paramAngerHp >= mBossParamData.paramHp)
		{
			if (!mAngerFirstFlag)
			{
				mAngerFirstFlag = true;
				StartAngerCharge();
			}
			else if (CheckAngerAttack())
			{
				StartAngerCharge();
			}
		}
		if (!mAngerAttackFlag)
		{
			TargetHitCheck(true);
		}
	}

	/// <summary>
	/// Succeeds when GetRandom(0, 100) is below paramAngerProbability. Each failure adds to the
	/// miss counter, and more than three failures in a row force success; StartAngerCharge resets
	/// the counter.
	/// </summary>
	private bool CheckAngerAttack()
	{
		int nRand = mBattleManager.GetRandom(0, 100);
		if (mBossParamData.paramAngerProbability > nRand)
		{
			return true;
		}
		mAngerMissCount++;
		return mAngerMissCount > ANGER_MISS_COUNT;
	}

	/// <summary>
	/// Melee hits every hit-enabled unit inside the front cone within paramAttackRange. Each player
	/// rolls its own critical and element affinity. Generals show the critical flag, but their
	/// damage does not depend on it.
	/// </summary>
	private void BattleAttackNormalDamage()
	{
		Vector2 vPos = mCalcPos;
		for (int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
		{
			int nID = mBattleManager.GetPlayerHitEnableID(i);
			if (!IsFrontTarget(vPos, mBossParamData.paramAttackRange, mBattleManager.GetPlayerUnit(nID).GetNowPosition(), mBattleManager.GetPlayerUnit(nID).GetObjHitRange()))
			{
				continue;
			}
			int nRand = mBattleManager.GetRandom(0, 100);
			int nElement = mBattleManager.GetElementAffinityVal(mBossParamData.paramElementType, mBattleManager.GetPlayerUnit(nID).GetElementType());
			bool bCritical = mBossParamData.paramCritical > nRand;
			int nDamage = CalcUnitDamage(nID, mBossParamData.paramAttack, bCritical);
			ApplyUnitDamage(nID, nDamage, bCritical, nElement, vPos);
		}
		for (int j = 0; j < mBattleManager.GetGeneralHitEnableCount(); j++)
		{
			int nID = mBattleManager.GetGeneralHitEnableID(j);
			if (!IsFrontTarget(vPos, mBossParamData.paramAttackRange, mBattleManager.GetGeneralUnit(nID).GetNowPosition(), mBattleManager.GetGeneralUnit(nID).GetObjHitRange()))
			{
				continue;
			}
			int nRand = mBattleManager.GetRandom(0, 100);
			bool bCritical = mBossParamData.paramCritical > nRand;
			int nDamage = CalcGeneralDamage(mBossParamData.paramAttack);
			mBattleManager.GetGeneralUnit(nID).SetDamage(nDamage, true);
			mBattleManager.GetGeneralUnit(nID).SetDamageVal(nDamage, bCritical, 0);
		}
	}

	/// <summary>
	/// Fires at the nearest player in the front cone, with ties going to the later unit.
	/// FastDistance is compared with the square of paramAttackRange.
	/// </summary>
	private void BattleAttackLong()
	{
		int nTargetID = -1;
		Vector2 vTarget = default(Vector2);
		float fMinLen = float.MaxValue;
		Vector2 vPos = mCalcPos;
		float fRange = mBossParamData.paramAttackRange * mBossParamData.paramAttackRange;
		for (int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
		{
			int nID = mBattleManager.GetPlayerHitEnableID(i);
			Vector2 vUnitPos = mBattleManager.GetPlayerUnit(nID).GetNowPosition();
			Vector2 vDir = vUnitPos - vPos;
			vDir.Normalize();
			if (Vector2.Dot(mPosVec, vDir) >= ATTACK_ANGLE)
			{
				float fLen = CollisionUtil.FastDistance(vUnitPos, vPos);
				if (fLen <= fRange && fMinLen >= fLen)
				{
					nTargetID = nID;
					vTarget = vUnitPos;
					fMinLen = fLen;
				}
			}
		}
		// With no player in reach, aims at general unit 0 if it is in range, otherwise at the
		// point attack range away in its direction.
		if (nTargetID == -1)
		{
			Vector2 vGeneralPos = mBattleManager.GetGeneralUnit(0).GetNowPosition();
			if (CollisionUtil.FastDistance(vGeneralPos, vPos) <= fRange)
			{
				vTarget = vGeneralPos;
			}
			else
			{
				Vector2 vDir = vGeneralPos - vPos;
				vDir.Normalize();
				vTarget = vPos;
				vTarget.x += vDir.x * mBossParamData.paramAttackRange;
				vTarget.y += vDir.y * mBossParamData.paramAttackRange;
			}
		}
		float fOffsetX = 0f;
		float fOffsetY = 0f;
		CalcBulletOffset(mBossAnim.GetEventAVal(), out fOffsetX, out fOffsetY);
		int nSe = mBossParamData.paramAtkEndSe;
		int nAttack = mBossParamData.paramAttack;
		// Under darkness the bullet still fires but carries zero attack.
		if (mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS])
		{
			nAttack = 0;
		}
		mBossBullet.SetTargetPosition(eOBJECT_TYPE.eBOSS_OBJECT, GetID(), vTarget.x, vTarget.y, transform.localPosition.x + fOffsetX, transform.localPosition.y + fOffsetY, 0f, nAttack, nSe);
	}

	/// <summary>
	/// Tests a point against the anger hit box: the box's center is mirrored in x while facing left
	/// and then offset by the boss transform. The fixed box is used once SetDamageFixPosition has
	/// succeeded.
	/// </summary>
	private bool IsAngerRangeHit(Vector2 vPos)
	{
		Vector2 vCenter;
		Vector2 vHalfSize;
		if (!mDamageFixFlag)
		{
			vCenter = mDamagePosition.GetPos();
			vHalfSize = mDamagePosition.GetHalfSize();
		}
		else
		{
			vCenter = mDamageFixPosition.GetPos();
			vHalfSize = mDamageFixPosition.GetHalfSize();
		}
		if (!mAnimRightFlag)
		{
			vCenter.x *= -1f;
		}
		vCenter.x += transform.localPosition.x;
		vCenter.y += transform.localPosition.y;
		return vCenter.x - vHalfSize.x <= vPos.x && vCenter.x + vHalfSize.x >= vPos.x && vCenter.y - vHalfSize.y <= vPos.y && vCenter.y + vHalfSize.y >= vPos.y;
	}

	private void BattleAttackAnger()
	{
		for (int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
		{
			int nID = mBattleManager.GetPlayerHitEnableID(i);
			if (IsAngerRangeHit(mBattleManager.GetPlayerUnit(nID).GetNowPosition()))
			{
				UnitAngerDamage(nID);
			}
		}
		for (int j = 0; j < mBattleManager.GetGeneralHitEnableCount(); j++)
		{
			int nID = mBattleManager.GetGeneralHitEnableID(j);
			if (IsAngerRangeHit(mBattleManager.GetGeneralUnit(nID).GetNowPosition()))
			{
				GeneralAngerDamage(nID);
			}
		}
	}

	private void UnitAngerDamage(int nID)
	{
		int nRand = mBattleManager.GetRandom(0, 100);
		int nElement = mBattleManager.GetElementAffinityVal(mBossParamData.paramElementType, mBattleManager.GetPlayerUnit(nID).GetElementType());
		bool bCritical = mBossParamData.paramCritical > nRand;
		int nDamage = CalcUnitDamage(nID, mBossParamData.paramAngerAttack, bCritical);
		Vector2 vPushPos = mBattleManager.GetPlayerUnit(nID).GetNowPosition();
		// The push origin sets the knockback direction: one unit behind the target along the
		// facing (front), the boss center (center), or one unit ahead along the facing (back).
		switch (mBossParamData.paramAngerHitType)
		{
		case eBOSS_ANGER_HIT_TYPE.eFRONT_HIT_TYPE:
			vPushPos -= mPosVec;
			break;
		case eBOSS_ANGER_HIT_TYPE.eCENTER_HIT_TYPE:
			vPushPos = GetNowPosition();
			break;
		case eBOSS_ANGER_HIT_TYPE.eBACK_HIT_TYPE:
			vPushPos += mPosVec;
			break;
		}
		mBattleManager.GetPlayerUnit(nID).SetAtkUnitID(-1);
		mBattleManager.GetPlayerUnit(nID).SetDamage(nDamage, true, false, false);
		mBattleManager.GetPlayerUnit(nID).SetDamageVal(nDamage, bCritical, nElement, false, false);
		mBattleManager.GetPlayerUnit(nID).SetPush(vPushPos, mBossParamData.paramAngerPushPower, false);
	}

	private void GeneralAngerDamage(int nID)
	{
		int nDamage = CalcGeneralDamage(mBossParamData.paramAngerAttack);
		mBattleManager.GetGeneralUnit(nID).SetDamage(nDamage, true);
		mBattleManager.GetGeneralUnit(nID).SetDamageVal(nDamage, true, 0);
	}

	/// <summary>
	/// Starts the death sequence: it resets the flash and fade so the sprite is fully opaque,
	/// credits the kill, and spawns the drops at the current position. SP is scaled by the battle's
	/// cost rate before spawning.
	/// </summary>
	private void SetDeath()
	{
		mUnitIcon.SetActive(false);
		mDeathShakeTime = Time.time + DEATH_DAMAGE_SHAKE_TIME;
		mDamageBasePosX = transform.localPosition.x;
		mDamageBasePosY = transform.localPosition.y;
		mFadeEnd = true;
		mFadeInAlpha = true;
		mChangeColor = new Color(1f, 1f, 1f, 1f);
		mSpRenderer.color = mChangeColor;
		mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_DAMAGE);
		Vector2 vPos = new Vector2(mDamageBasePosX, mDamageBasePosY);
		mBattleManager.CheckFinishAttack(mAtkUnitID, mAtkUnitSkill);
		mBattleManager.AddBossCrushingCount();
		float fDropSp = mDropItemParam.paramDropSp;
		fDropSp *= mBattleManager.GetCostAddRate();
		mBattleManager.SetPointCreate(BattlePointItem.ePOINT_TYPE.TYPE_SP, (int)fDropSp, vPos, 0);
		mBattleManager.SetPointCreate(BattlePointItem.ePOINT_TYPE.TYPE_YUNI, mDropItemParam.paramDropMoney, vPos, 0);
		mBattleManager.SetPointCreate(BattlePointItem.ePOINT_TYPE.TYPE_GJ, mDropItemParam.paramDropGj, vPos, 0);
		mBattleManager.SetPointCreate(BattlePointItem.ePOINT_TYPE.TYPE_ITEM, mDropItemParam.paramDropItemID, vPos, mDropItemParam.paramDropItemRarity);
		mBattleManager.SetPointCreate(BattlePointItem.ePOINT_TYPE.TYPE_BADGE, mDropItemParam.paramDropBadgeID, vPos, mDropItemParam.paramDropBadgeRarity);
		if (mEventItemFlag)
		{
			mBattleManager.SetEventCreate(new Vector2(transform.localPosition.x, transform.localPosition.y));
			mEventItemFlag = false;
		}
		// DeadType picks one of two death particles; other values play none.
		if (mBossAnim.DeadType == 0)
		{
			mBattleManager.GetEffectManager().OneShotParticle(10, mDamageBasePosX, mDamageBasePosY);
		}
		else if (mBossAnim.DeadType == 1)
		{
			mBattleManager.GetEffectManager().OneShotParticle(21, mDamageBasePosX, mDamageBasePosY);
		}
		mBattleManager.GetAudioManager().PlaySe(26);
	}

	/// <summary>
	/// Shakes 5 units around the base x until the 3-second deadline and lowers the alpha each tick.
	/// Returns true only once the alpha has hit 0 and the shake time has also passed.
	/// </summary>
	private bool DeathWait()
	{
		bool bEnd = false;
		Vector3 vPos = transform.localPosition;
		if (vPos.x > mDamageBasePosX)
		{
			vPos.x -= SKILL_DAMAGE_SHAKE_POW;
		}
		else
		{
			vPos.x += SKILL_DAMAGE_SHAKE_POW;
		}
		if (mDeathShakeTime < Time.time)
		{
			vPos.x = mDamageBasePosX;
			vPos.y = mDamageBasePosY;
		}
		mChangeColor.a -= SUB_DEATH_COLOR_A_VAL;
		if (mChangeColor.a < 0f)
		{
			mChangeColor.a = 0f;
			if (mDeathShakeTime < Time.time)
			{
				bEnd = true;
			}
		}
		mSpRenderer.color = mChangeColor;
		transform.localPosition = vPos;
		return bEnd;
	}

	public float GetOffsetY()
	{
		return mOffsetY;
	}

	/// <summary>
	/// Like CalcPriority, but immediate and based on the transform y instead of mCalcPos. It also
	/// resets the facing to the left and applies the matching rotation.
	/// </summary>
	public void ForceCalcInitPos()
	{
		mPosVec = new Vector2(-1f, 0f);
		mPosPriority.x = transform.localPosition.x;
		mPosPriority.y = transform.localPosition.y;
		mPosPriority.z = -mMapLimitRD.y + transform.localPosition.y;
		mPosPriority.z += 300f;
		transform.localPosition = mPosPriority;
		CalcBossPosition();
		SetAnimPlane();
	}

	private GameObject CreateRageSkillObject(UnityEngine.Object cBase)
	{
		GameObject cObj = Instantiate(cBase, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		cObj.transform.parent = mBattleManager.GetPanelMainTransform();
		cObj.transform.localScale = new Vector3(DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE);
		cObj.SetActive(false);
		return cObj;
	}

	/// <summary>
	/// Caches the child effect objects and, when a BossSkillData component is present, builds the
	/// rage skill tables. It must run before SetBossParam and before the first FixedUpdate, which
	/// read mChildrenObject.
	/// </summary>
	public void SetChildrenObject(GameObject cSet)
	{
		mChildrenObject = cSet;
		mChildEffectMax = mChildrenObject.transform.childCount;
		mChiledEffectObject = new GameObject[mChildEffectMax];
		for (int i = 0; i < mChildEffectMax; i++)
		{
			mChiledEffectObject[i] = mChildrenObject.transform.GetChild(i).gameObject;
		}
		mRageSkillEnable = false;
		mRageSkillCount = 0;
		mRageSkillHitMax = 0;
		mRageConfirmFlag = null;
		mUseRageSkillID = -1;
		mRageSkillObj = null;
		mRageLockSkillObj = null;
		mRageLockSkillPos = null;
		mRageLockMoveSpeed = null;
		mRageUseFlag = null;
		mRageLockNum = 0;
		mBossSkillData = mChildrenObject.GetComponent<BossSkillData>();
		if (mBossSkillData == null)
		{
			return;
		}
		mRageSkillEnable = true;
		mRageSkillCount = mBossSkillData.mSkillData.Length;
		mRageLockSkillObj = new GameObject[mRageSkillCount][];
		for (int i = 0; i < mRageSkillCount; i++)
		{
			mRageLockSkillObj[i] = new GameObject[mBossSkillData.mSkillData[i].hit_num];
			if (mRageSkillHitMax < mBossSkillData.mSkillData[i].hit_num)
			{
				mRageSkillHitMax = mBossSkillData.mSkillData[i].hit_num;
			}
		}
		mRageConfirmFlag = new bool[mRageSkillCount];
		mRageSkillObj = new GameObject[mRageSkillCount];
		mRageLockSkillPos = new Vector2[mRageSkillHitMax];
		mRageLockMoveSpeed = new float[mRageSkillHitMax];
		mRageUseFlag = new bool[mRageSkillHitMax];
		Transform cSkillList = mChildrenObject.transform.FindChild("SkillList");
		if (cSkillList != null)
		{
			GameObjectList cList = cSkillList.GetComponent<GameObjectList>();
			if (cList != null)
			{
				for (int i = 0; i < mRageSkillCount; i++)
				{
					// Each skill needs a "skill<id>base" entry and a "skill<id>lock" entry in the
					// SkillList. Later loops call SetActive on every base slot and on hit_num lock
					// slots per skill.
					string strBaseName = "skill" + mBossSkillData.mSkillData[i].skill_id.ToString() + "base";
					string strLockName = "skill" + mBossSkillData.mSkillData[i].skill_id.ToString() + "lock";
					for (int j = 0; j < cList.ListData.Length; j++)
					{
						if (cList.ListData[j].name == strBaseName)
						{
							mRageSkillObj[i] = CreateRageSkillObject(cList.ListData[j]);
						}
						if (cList.ListData[j].name == strLockName)
						{
							for (int k = 0; k < mBossSkillData.mSkillData[i].hit_num; k++)
							{
								mRageLockSkillObj[i][k] = CreateRageSkillObject(cList.ListData[j]);
							}
						}
					}
				}
			}
			// The list's own prefab entries are destroyed once copies have been made, so this
			// setup works only once per list.
			for (int j = 0; j < cList.ListData.Length; j++)
			{
				Destroy(cList.ListData[j]);
				cList.ListData[j] = null;
			}
		}
		for (int i = 0; i < mRageSkillCount; i++)
		{
			mRageConfirmFlag[i] = false;
			mRageSkillObj[i].SetActive(false);
			for (int j = 0; j < mBossSkillData.mSkillData[i].hit_num; j++)
			{
				mRageLockSkillObj[i][j].SetActive(false);
			}
		}
		for (int k = 0; k < mRageSkillHitMax; k++)
		{
			mRageLockMoveSpeed[k] = 0f;
			mRageUseFlag[k] = false;
		}
	}

	public void SetDamagePosition(DamagePosition cSet)
	{
		mDamagePosition = cSet;
		mDamagePosition.gameObject.SetActive(false);
	}

	public bool SetDamageFixPosition(DamageFixPosition cSet)
	{
		if (cSet == null)
		{
			return false;
		}
		mDamageFixPosition = cSet;
		mDamageFixPosition.gameObject.SetActive(false);
		mDamageFixFlag = true;
		return true;
	}

	/// <summary>
	/// Saves the pre-skill position for UpdateSkillPosAnim and squeezes the depth toward fBaseZ:
	/// base 100 and z 350 give 100 + 250 × 0.001 = 100.25, which keeps the boss's ordering around
	/// the skill layer.
	/// </summary>
	public void StartSkillPosInit(float fBaseZ)
	{
		mPosVec = new Vector2(-1f, 0f);
		mBeforeSkillPos = transform.localPosition;
		float fOffsetZ = mBeforeSkillPos.z - fBaseZ;
		fOffsetZ *= 0.001f;
		mBeforeSkillPos.z = fBaseZ + fOffsetZ;
		transform.localPosition = mBeforeSkillPos;
	}

	public void UpdateSkillPosAnim(Vector2 vPos)
	{
		transform.localPosition = new Vector3(vPos.x + mBeforeSkillPos.x, vPos.y + mBeforeSkillPos.y, transform.localPosition.z);
	}

	/// <summary>
	/// Mirrors the child's x offset while facing left, because the sprite is rotated and not
	/// scaled.
	/// </summary>
	private void CalcBossPosition()
	{
		if (mAnimRightFlag)
		{
			mCalcPos.x = transform.localPosition.x + mChildrenObject.transform.localPosition.x;
		}
		else
		{
			mCalcPos.x = transform.localPosition.x - mChildrenObject.transform.localPosition.x;
		}
		mCalcPos.y = transform.localPosition.y + mChildrenObject.transform.localPosition.y + mOffsetY;
	}

	private bool AngerCharge()
	{
		return mChageTime < Time.time;
	}

	public void ResetState()
	{
		mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
		mBossState = eBOSS_STATE.eSTATE_WAIT;
		ResetActionTime(true);
		mAngerMissCount = 0;
	}

	public void SkillAnimInitEnd()
	{
		if (mSkillAnimInit)
		{
			mBossAnim.Play();
			mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
			mSkillAnimInit = false;
		}
	}

	public void SetEventItemFlag(bool bSet)
	{
		mEventItemFlag = bSet;
	}

	private void CheckSkillAnimSe()
	{
		// Animation sound events are matched by value + 10000 against the skill sound list and
		// played by their index there. A negative event value means there is none.
		int nSeNo = GetAnimSeNo() + 10000;
		if (nSeNo < 10000)
		{
			return;
		}
		int nIndex = -1;
		for (int i = 0; i < mBattleManager.mBattleRoot.mSkillSeList.Length; i++)
		{
			if (mBattleManager.mBattleRoot.mSkillSeList[i] == nSeNo)
			{
				nIndex = i;
				break;
			}
		}
		if (nIndex >= 0)
		{
			mBattleManager.GetSkillAudioManager().PlaySe(nIndex);
		}
	}

	/// <summary>
	/// Reading an event clears it, so each sound plays once.
	/// </summary>
	public int GetAnimSeNo()
	{
		int nSeNo = mBossAnim.GetEventSe();
		if (nSeNo >= 0)
		{
			mBossAnim.OffEventSe();
		}
		return nSeNo;
	}

	/// <summary>
	/// Retreats right at twice the move speed while within RETREAT_LEN of general unit 0, and
	/// resets the rotation to face right. An immobile boss keeps its wait animation and creeps left
	/// instead.
	/// </summary>
	private void RetreatUpdate()
	{
		float fLen = mBattleManager.GetGeneralUnit(0).GetNowPosition().x - transform.localPosition.x;
		if (Math.Abs(fLen) >= RETREAT_LEN)
		{
			return;
		}
		mPosVec.x = 1f;
		mPosVec.y = 0f;
		if (mBossParamData.paramMoveSpeed < PUSH_MIN_VAL)
		{
			mPosVec.x = -1f;
			if (mBossAnim.GetAnimState() != eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT)
			{
				mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT);
			}
		}
		else if (mBossAnim.GetAnimState() != eBOSS_ANIMATION_STATE.eSTATE_BOSS_MOVE)
		{
			mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_MOVE);
		}
		Vector2 vMove = mPosVec * (mBossParamData.paramMoveSpeed + mBossParamData.paramMoveSpeed);
		transform.localPosition += new Vector3(vMove.x, vMove.y, 0f);
		transform.rotation = Quaternion.Euler(0f, 0f, 0f);
	}

	public void SetRaidFlag(bool bSet)
	{
		mRaidFlag = bSet;
	}

	/// <summary>
	/// Runs once, the first tick the HP bar is visible in a raid. It subtracts the raid damage
	/// already dealt, keeping at least 1 HP. Forced rage skills whose start threshold is now above
	/// HP are unmarked, so they do not all fire at once.
	/// </summary>
	private void RaidParamSet()
	{
		if (!mRaidFlag || mRaidParamSet || !mUnitHpBar.gameObject.activeSelf)
		{
			return;
		}
		mBossParamData.paramHp -= dataContainer.RaidDamage;
		if (mBossParamData.paramHp <= 0)
		{
			mBossParamData.paramHp = 1;
		}
		mUnitHpBar.SetHp(mBossParamData.paramHp);
		mRaidParamSet = true;
		if (mRageSkillEnable)
		{
			for (int i = 0; i < mRageSkillCount; i++)
			{
				if (mBossSkillData.mSkillData[i].start_hp > mBossParamData.paramHp)
				{
					mRageConfirmFlag[i] = false;
				}
			}
		}
	}

	public void SetAtkUnitID(int nID)
	{
		mAtkUnitID = nID;
	}

	public void SetPoisonAtkUnitID(int nID)
	{
		mPoisonAtkUnitID = nID;
	}

	/// <summary>
	/// Holds the damage animation while paralysis lasts, then returns to WAIT.
	/// </summary>
	private void CheckParalysisWait()
	{
		if (mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_PARALYSIS])
		{
			if (mBossAnim.GetAnimState() != eBOSS_ANIMATION_STATE.eSTATE_BOSS_DAMAGE)
			{
				mBossAnim.PlayAnim(eBOSS_ANIMATION_STATE.eSTATE_BOSS_DAMAGE);
			}
		}
		else
		{
			mBossState = eBOSS_STATE.eSTATE_WAIT;
		}
	}

	private bool IsBadAdditional(eADDITIONAL_SKILL_TYPE eType)
	{
		switch (eType)
		{
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN:
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN:
		case eADDITIONAL_SKILL_TYPE.eSKILL_AC_POISON:
		case eADDITIONAL_SKILL_TYPE.eSKILL_AC_PARALYSIS:
		case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW:
		case eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS:
		case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SILENCE:
			return true;
		default:
			return false;
		}
	}

	private void ClearBadAdditional()
	{
		if (mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN])
		{
			mBossParamData.paramAttack = mParamMaxAttack;
		}
		if (mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN])
		{
			mBossParamData.paramDefense = mParamMaxDefense;
		}
		mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN] = false;
		mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN] = false;
		mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_POISON] = false;
		mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_PARALYSIS] = false;
		mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW] = false;
		mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS] = false;
		mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_SILENCE] = false;
	}

	/// <summary>
	/// Starts or refreshes a status effect. Type 0 and dead bosses are ignored, and protect,
	/// all-barrier or protect-keep block harmful types. Up and down versions of a stat cancel each
	/// other and are computed from the max stat, so they never stack: rate 0.2 on attack 1000 gives
	/// 1200.
	/// </summary>
	public void SetAdditionalParam(eADDITIONAL_SKILL_TYPE eAdditional, int nMax, float fRate = 0f, int nPoisonID = -1, int nBaseAtkDamage = 0)
	{
		int nType = (int)eAdditional;
		if (nType == 0)
		{
			return;
		}
		if (mBossParamData.paramHp <= 0)
		{
			return;
		}
		bool bProtect = mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_PROTECT]
			|| mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER]
			|| mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_PROTECTKEEP];
		if (bProtect && IsBadAdditional(eAdditional))
		{
			return;
		}
		mAdditionalTypeFlag[nType] = true;
		mAdditionalCount[nType] = 0;
		mAdditionalCountMax[nType] = nMax;
		mAdditionalRate[nType] = fRate;
		switch (eAdditional)
		{
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP:
			mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN] = false;
			mAdditionalVal[nType] = (int)(mParamMaxAttack * mAdditionalRate[nType]);
			mBossParamData.paramAttack = mParamMaxAttack + mAdditionalVal[nType];
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN:
			mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP] = false;
			mAdditionalVal[nType] = (int)(mParamMaxAttack * mAdditionalRate[nType]);
			mBossParamData.paramAttack = mParamMaxAttack - mAdditionalVal[nType];
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP:
			mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN] = false;
			mAdditionalVal[nType] = (int)(mParamMaxDefense * mAdditionalRate[nType]);
			mBossParamData.paramDefense = mParamMaxDefense + mAdditionalVal[nType];
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN:
			mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP] = false;
			mAdditionalVal[nType] = (int)(mParamMaxDefense * mAdditionalRate[nType]);
			mBossParamData.paramDefense = mParamMaxDefense - mAdditionalVal[nType];
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_PROTECT:
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER:
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_PROTECTKEEP:
			// Gaining any protection clears the harmful statuses already on the boss.
			ClearBadAdditional();
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_AC_POISON:
			mPoisonAtkUnitID = nPoisonID;
			// Poison hits once at once for rate × base damage and then every 90 ticks in
			// CheckAdditionalParam. During a skill the first hit is queued, not applied.
			mAdditionalVal[nType] = (int)(mAdditionalRate[nType] * nBaseAtkDamage);
			mAtkUnitID = mPoisonAtkUnitID;
			if (mBattleManager.GetGameSkillFlag())
			{
				SetSkillAddDamageVal(mAdditionalVal[nType], false, 4);
			}
			else
			{
				SetDamage(mAdditionalVal[nType], false);
			}
			SetDamageVal(mAdditionalVal[nType], false, 4, false);
			SetPoisonColor();
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW:
			// Slow raises attack speed and lowers move speed by the same rate: rate 0.5 turns 2.0
			// into 3.0 and 1.0 into 0.5.
			mBossParamData.paramAttackSpeed = mParamMaxAtkSpeed + mParamMaxAtkSpeed * mAdditionalRate[nType];
			mBossParamData.paramMoveSpeed = mParamMaxMoveSpeed - mParamMaxMoveSpeed * mAdditionalRate[nType];
			break;
		}
	}

	/// <summary>
	/// Ages every active status by one tick and ends it at its tick limit, restoring the affected
	/// stat. Poison, paralysis, darkness and silence repeat their flash at the same period as the
	/// flash's length, so the tint stays on.
	/// </summary>
	protected void CheckAdditionalParam()
	{
		for (int i = 0; i < 14; i++)
		{
			if (!mAdditionalTypeFlag[i])
			{
				continue;
			}
			mAdditionalCount[i]++;
			bool bEnd = mAdditionalCount[i] >= mAdditionalCountMax[i];
			switch ((eADDITIONAL_SKILL_TYPE)i)
			{
			case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP:
			case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN:
				if (bEnd)
				{
					mBossParamData.paramAttack = mParamMaxAttack;
					ClearAdditional(i);
				}
				break;
			case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP:
			case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN:
				if (bEnd)
				{
					mBossParamData.paramDefense = mParamMaxDefense;
					ClearAdditional(i);
				}
				break;
			case eADDITIONAL_SKILL_TYPE.eSKILL_ST_PROTECT:
			case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER:
			case eADDITIONAL_SKILL_TYPE.eSKILL_ST_PROTECTKEEP:
				if (bEnd)
				{
					ClearAdditional(i);
				}
				break;
			case eADDITIONAL_SKILL_TYPE.eSKILL_AC_POISON:
				if (bEnd)
				{
					ClearAdditional(i);
				}
				else if (mAdditionalCount[i] % 90 == 0 && mBossParamData.paramHp > 0)
				{
					mAtkUnitID = mPoisonAtkUnitID;
					SetDamage(mAdditionalVal[i], false);
					SetDamageVal(mAdditionalVal[i], false, 4, false);
					SetPoisonColor();
				}
				break;
			case eADDITIONAL_SKILL_TYPE.eSKILL_AC_PARALYSIS:
				if (bEnd)
				{
					ClearAdditional(i);
				}
				else
				{
					// Paralysis forces PARALYSIS_WAIT on every tick it is active, overriding
					// whatever state was set.
					mBossState = eBOSS_STATE.eSTATE_PARALYSIS_WAIT;
					if (mAdditionalCount[i] % 10 == 0 && mBossParamData.paramHp > 0)
					{
						SetParalysisColor();
					}
				}
				break;
			case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW:
				if (bEnd)
				{
					mBossParamData.paramAttackSpeed = mParamMaxAtkSpeed;
					mBossParamData.paramMoveSpeed = mParamMaxMoveSpeed;
					ClearAdditional(i);
				}
				break;
			case eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS:
				if (bEnd)
				{
					ClearAdditional(i);
				}
				else if (mAdditionalCount[i] % 20 == 0 && mBossParamData.paramHp > 0)
				{
					SetDarknessColor();
				}
				break;
			case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SILENCE:
				if (bEnd)
				{
					ClearAdditional(i);
				}
				else if (mAdditionalCount[i] % 30 == 0 && mBossParamData.paramHp > 0)
				{
					SetSilenceColor();
				}
				break;
			}
		}
	}

	public bool IsAdditionalParam(eADDITIONAL_SKILL_TYPE eType)
	{
		return mAdditionalTypeFlag[(int)eType];
	}

	/// <summary>
	/// Jumps the sprite to the given color and sets mSubColor to the step that returns it to mColor
	/// in nCount ticks. From white, the damage flash's green of 0.15 climbs by about 0.071 per tick
	/// over 12 ticks.
	/// </summary>
	private void SetChangeColor(float fR, float fG, float fB, int nCount)
	{
		mChangeColor.r = fR;
		mChangeColor.g = fG;
		mChangeColor.b = fB;
		mChangeColor.a = mAlpha;
		mColorCount = nCount;
		mSpRenderer.color = mChangeColor;
		mSubColor = mColor - mChangeColor;
		mSubColor /= (float)mColorCount;
	}

	public void SetHealColor()
	{
		SetChangeColor(COLOR_HEAL_R, COLOR_HEAL_G, COLOR_HEAL_B, COLOR_DAMAGE_COUNT);
	}

	public void SetPoisonColor()
	{
		SetChangeColor(COLOR_POISON_R, COLOR_POISON_G, COLOR_POISON_B, 90);
	}

	public void SetParalysisColor()
	{
		SetChangeColor(COLOR_PARALYSIS_R, COLOR_PARALYSIS_G, COLOR_PARALYSIS_B, 10);
	}

	public void SetDarknessColor()
	{
		SetChangeColor(COLOR_DARKNESS_R, COLOR_DARKNESS_G, COLOR_DARKNESS_B, 20);
	}

	public void SetSilenceColor()
	{
		SetChangeColor(COLOR_SILENCE_R, COLOR_SILENCE_G, COLOR_SILENCE_B, 30);
	}

	public void SetNonActiveMoveFlag(bool bSet)
	{
		mNonActiveMoveFlag = bSet;
	}

	public void SetStartMapX(int nMapX)
	{
		mStartMapX = nMapX;
	}

	public int GetStartMapX()
	{
		return mStartMapX;
	}

	public void SkillSkipParamReset()
	{
		mLateDrawDamageVal = 0;
	}

	public void SetLateSkipFlag(bool bSet)
	{
		mLateDrawSkipFlag = bSet;
	}

	/// <summary>
	/// Chooses the rage skill for this attack. Forced skills whose start HP has been reached win,
	/// the lowest such threshold first. Otherwise skills whose HP window holds the current HP are
	/// rolled: with probabilities 30 and 50 and a roll of 42, the running total 30 fails and 80
	/// picks the second. A roll past the total picks nothing.
	/// </summary>
	private bool CheckRageSkill()
	{
		mUseRageSkillID = -1;
		int nConfirmID = -1;
		int nCandidateCount = 0;
		int[] nProbability = new int[mRageSkillCount];
		int[] nCandidateID = new int[mRageSkillCount];
		bool bConfirm = false;
		int nMinStartHp = mParamMaxHp;
		for (int i = 0; i < mRageSkillCount; i++)
		{
			if (mRageConfirmFlag[i])
			{
				if (mBossSkillData.mSkillData[i].start_hp >= mBossParamData.paramHp && nMinStartHp >= mBossSkillData.mSkillData[i].start_hp)
				{
					nMinStartHp = mBossSkillData.mSkillData[i].start_hp;
					nConfirmID = i;
					bConfirm = true;
				}
			}
			else if (mBossSkillData.mSkillData[i].start_hp >= mBossParamData.paramHp && mBossSkillData.mSkillData[i].end_hp < mBossParamData.paramHp)
			{
				nProbability[nCandidateCount] = mBossSkillData.mSkillData[i].probability;
				nCandidateID[nCandidateCount] = i;
				nCandidateCount++;
			}
		}
		if (!bConfirm)
		{
			int nTotal = 0;
			int nRand = mBattleManager.GetRandom(0, 100);
			int nSelectID = -1;
			for (int i = 0; i < nCandidateCount; i++)
			{
				nTotal += nProbability[i];
				if (nTotal > nRand)
				{
					nSelectID = nCandidateID[i];
					break;
				}
			}
			mUseRageSkillID = nSelectID;
			return nSelectID != -1;
		}
		// Forced skills with a higher threshold than the chosen one are unmarked too, so
		// thresholds skipped in one big hit do not fire later.
		for (int i = 0; i < mRageSkillCount; i++)
		{
			if (nConfirmID != i && mBossSkillData.mSkillData[nConfirmID].start_hp < mBossSkillData.mSkillData[i].start_hp)
			{
				mRageConfirmFlag[i] = false;
			}
		}
		mUseRageSkillID = nConfirmID;
		mRageConfirmFlag[nConfirmID] = false;
		return true;
	}

	/// <summary>
	/// Swaps each position with a position drawn from GetRandom(0, length), in place.
	/// </summary>
	private void Shuffle(int[] deck)
	{
		for (int i = 0; i < deck.Length; i++)
		{
			int nTemp = deck[i];
			int nIndex = mBattleManager.GetRandom(0, deck.Length);
			deck[i] = deck[nIndex];
			deck[nIndex] = nTemp;
		}
	}

	public bool IsNotMoveFlag()
	{
		return mNotMoveFlag;
	}

	public bool IsTouchPos()
	{
		// The boss can be touched while hit-enabled and within 400 units of screen center, or
		// anywhere in range once it is immobile and has been hit.
		return mBossHitEnable && (GetScreenDistX() < 400f || mNotMoveDamageFlag);
	}

	/// <summary>
	/// Boss states. NONE waits for the start timer. WAIT alternates moving and pausing, BATTLE and
	/// CHARGE run attacks, and PUSH_BACK runs knockback. The SKILL states cover cutscenes and their
	/// queued damage, DEATH leads into DEATH_WAIT, and GAME_END stops everything except fading.
	/// </summary>
	public enum eBOSS_STATE
	{
		eSTATE_NONE,
		eSTATE_SKILL_WAIT,
		eSTATE_SKILL_DAMAGE,
		eSTATE_SKILL_DAMAGE_WAIT,
		eSTATE_PARALYSIS_WAIT,
		eSTATE_CONTINUE,
		eSTATE_WAIT,
		eSTATE_CHARGE,
		eSTATE_BATTLE,
		eSTATE_PUSH_BACK,
		eSTATE_DEATH,
		eSTATE_DEATH_WAIT,
		eSTATE_GAME_END
	}

	/// <summary>
	/// Raid attack range types, as EnemyUnit.GetRaidAtkType returns them.
	/// </summary>
	public struct ATK_TYPE
	{
		public const int ATK_TYPE_CIRCLE = 0;	// 円(楕円)範囲
	}
}
