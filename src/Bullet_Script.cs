/*
 * Moves one reusable projectile from its launch point to a unit or a map point and applies its
 * damage on arrival. SetBulletFirstInit must run first; SetBulletParam or SetClanBulletParam then
 * attaches any trail effect and parks the object inactive, and a SetTarget method stores shooter,
 * damage and target and enters the shot state. FixedUpdate steps through shot, move and attack:
 * ShotInitCheck fixes the aim point and the optional Bezier arc, and MoveToTarget moves the bullet
 * and runs the hit check for its target kind, which computes damage and hands it to the struck
 * unit. The bullet then returns to the init state, which IsStandby reports as free.
 */
using Battle;
using UnityEngine;

using System;

/// <summary>
/// Bulletのスクリプトファイル(assetstore提供物)
/// [Comments]
/// BulletState用に複数処理を追加中
/// 随時、追記、修正を行ってます（日本語での記述に切替中です）
/// 最大アクティブ処理回数
/// </summary>
public class Bullet_Script : MonoBehaviour, IBulletParam
{
	//--------------------------------------------------------------------------------------
	// Define
	//--------------------------------------------------------------------------------------
	private const int MAX_ACTIVE_COUNT = 300;	// アクティブの時に敵が見つからなかった場合のアクティブ時間

    private const float RIGHT_ANGLE = 90.0f;    // 直角

    /// <summary>
    /// Multipliers on the launch angle when ShotInitCheck builds the Bezier arc. The start control
    /// direction is turned by 1.25 times the angle, and the end control direction by 0.75 times it
    /// the opposite way, so a 40 degree launch turns them by 50 and -30 degrees.
    /// </summary>
    private const float START_ADJUSTMENT_VAL = 1.25f;   // 開始点時の座標調整値
    private const float END_ADJUSTMENT_VAL = 0.75f;     // 終了点時の座標調整値

	//--------------------------------------------------------------------------------------
	// Enum
	//--------------------------------------------------------------------------------------
	private enum eBULLET_STATE
	{
		/// <summary>
		/// eSTATE_NONE is only the default of a field that was never set, and IsStandby treats it
		/// as busy. SetBulletFirstInit and DeleteBullet set INIT (free), the SetTarget methods set
		/// SHOT, and FixedUpdate turns SHOT into MOVE after one tick. It turns MOVE into ATTACK
		/// once MoveToTarget reports an end, and ATTACK back into INIT while hiding the object.
		/// </summary>
		eSTATE_NONE = 0,
		eSTATE_INIT,
		eSTATE_SHOT,
		eSTATE_MOVE,
		eSTATE_ATTACK,

	};

	/// <summary>
	/// Decides two things. ShotInitCheck reads the aim point from the matching unit field, or uses
	/// mTargetPos as given for eTARGET_POS. MoveToTarget uses it to pick which hit check to call
	/// each tick.
	/// </summary>
	private enum eBULLET_TARGET
	{
		eTARGET_PLAYER = 0,
		eTARGET_ENEMY,
        eTARGET_GENERAL,
        eTARGET_BOSS,
        eTARGET_POS,
	};
	
	//--------------------------------------------------------------------------------------
	// Function
	//--------------------------------------------------------------------------------------
	//[Comments]
	//初期化ルーチン
	//MapのRectがRuntimeでしか、計算できない為、Firstの領域で処理を行う

    BattleManager_Script mBattleManager;

    /// <summary>
    /// Trail effect parented under the bullet; it stays null when no trail was attached.
    /// MoveToTarget and the straight-shot branch of ShotInitCheck test it before indexing
    /// mTrackParticleRotate.
    /// </summary>
    GameObject mTrackParticleObject;
    GameObject mSubTrackParticleObject;
    /// <summary>
    /// Slots 0 to mTrackChildCount-1 hold the ParticleRotate of each direct child of the trail, and
    /// the last slot holds the trail root's own component, so the length is mTrackChildCount+1. A
    /// trail with 3 children gives 4 slots, with the root at index 3. A slot stays null when that
    /// object has no such component.
    /// </summary>
    ParticleRotate[] mTrackParticleRotate;
    Int32 mTrackChildCount;

	/// <summary>
	/// Only the field that matches mBulletTarget is read. Each SetTarget method overwrites just its
	/// own field, and DeleteBullet nulls all four.
	/// </summary>
	PlayerUnit mTargetPlayer;
	EnemyUnit mTargetEnemy;
    GeneralUnit mTargetGeneral;
    BossUnit mTargetBoss;
	/// <summary>
	/// Shot settings copied in by SetBulletParam or SetClanBulletParam. They cover speed and
	/// acceleration, the hit and damage radii, the trail and end effect IDs, the effect offset and
	/// the rotate type.
	/// </summary>
	sBulletParam mBulletParamData;

    /// <summary>
    /// Shooter's army and element as given to SetBulletParam or SetClanBulletParam. Only
    /// SetBulletParam reads them, to pick a default trail.
    /// </summary>
    eARMY_TYPE  mUserArmyType;
    eELEMENT_TYPE   mUserElementType;

    // beziérカーブ用
    Bezier  mBezier;
    /// <summary>
    /// Curve time from 0 to 1, recomputed by RotateUpdate each tick from mNowDist and mTargetDist.
    /// </summary>
    Single  mBezierT;
    /// <summary>
    /// ShotInitCheck sets this when the launch angle is above 0.1 degrees. RotateUpdate then places
    /// the bullet on the curve instead of stepping it straight.
    /// </summary>
    Boolean mBezierEnable;

    /// <summary>
    /// Distance travelled so far, and below it the straight distance to the aim point at launch.
    /// Their ratio is the curve time, so the arc is paced as if it were as long as the straight
    /// line.
    /// </summary>
    Single mNowDist;
    Single mTargetDist;

	/// <summary>
	/// Base damage of the shot. In every hit check, zero or less takes the no-damage branch;
	/// positive values also size the random bonus and go to SetAdditionalParam.
	/// </summary>
	Int32 mDamage;
	/// <summary>
	/// Counts MoveToTarget calls since launch. When the count passes MAX_ACTIVE_COUNT the flight is
	/// forced to end, so a bullet that never reaches its mark still stops after 301 move ticks.
	/// </summary>
	Int32 mMaxActiveCount;

    /// <summary>
    /// mUserObject picks the formula branch in the hit checks. mUserID is the shooter's index and
    /// is looked up again at hit time as a player, enemy or boss, depending on that branch. The
    /// shooter therefore has to stay reachable through mBattleManager until the bullet lands.
    /// </summary>
    eOBJECT_TYPE    mUserObject;
    Int32 mUserID;

    /// <summary>
    /// -1 means no SE ID. The hit checks then skip their sound lookup, and MoveToTarget plays a
    /// default sound chosen by the shooter's army type instead.
    /// </summary>
    Int32 mBreakSe; // 当たった時のSE

	// move
	Single mLaunchAngle;
	/// <summary>
	/// Current speed in units per fixed tick. Each launch resets it to paramMoveSpeed, and
	/// RotateUpdate raises it by paramMoveSpeedAcceleration up to paramMoveMaxSpeed. It also serves
	/// as the arrival radius around mTargetPos in the hit checks.
	/// </summary>
	Single mMoveSpeed;
	
	// pos
	Single mPosX;
	/// <summary>
	/// mPosX and mPosY hold the bullet position at the start of the current tick. FixedUpdate
	/// copies them from the transform before any state runs, so RotateUpdate can take the travel
	/// direction from the old point to the new one.
	/// </summary>
	Single mPosY;
	/// <summary>
	/// Fixed up vector that RotateAnim measures the heading against.
	/// </summary>
	Vector2 mPosVecUp;
	/// <summary>
	/// Normalised travel direction, refreshed by ShotInitCheck, CalcInitRotate and every
	/// RotateUpdate. RotateAnim turns the sprite from it.
	/// </summary>
	Vector2 mPosVec;

	/// <summary>
	/// Aim point. Position shots set it directly; otherwise ShotInitCheck samples the target unit's
	/// position once, so later movement of the unit does not steer the bullet.
	/// </summary>
	Vector2 mTargetPos;

	/// <summary>
	/// Euler angles reused for the transform; only z is written, by RotateAnim.
	/// </summary>
	Vector3 mRotateAngle;

    /// <summary>
    /// Map corners, read once in FixedUpdate when the map is ready. CheckLimitMapPos treats LU as
    /// minimum x and maximum y, and RD as maximum x and minimum y.
    /// </summary>
    Vector2 mMapLimitLU;
    Vector2 mMapLimitRD;

    /// <summary>
    /// Stays false until the corners have been read. The map rectangle only exists once the map is
    /// built at runtime, so the read waits for GetMapCreatedFlag.
    /// </summary>
    Boolean mMapInit;

    /// <summary>
    /// Extra skill effect handed to the struck unit through SetAdditionalParam. Every SetTarget
    /// method and the attack state clear it, so SetAdditionalParam must be called after the
    /// SetTarget call for each shot.
    /// </summary>
    eADDITIONAL_SKILL_TYPE  mAdditionalType;
    Int32 mAdditionalMax;
    Single mAdditionalRate;

	// Enum
	eBULLET_STATE   mBulletState;
    eBULLET_TARGET  mBulletTarget;

    //--------------------------------------------------------------------------------------
    // IBulletParam
    //--------------------------------------------------------------------------------------
    public sBulletParam GetBulletParam()
    {
        return mBulletParamData;
    }
    // Bulletパラメーターを設定する
    public void SetBulletParam(sBulletParam sBulletData,eARMY_TYPE setArmy, eELEMENT_TYPE setElement)
    {
        // Uses mBattleManager, so SetBulletFirstInit must already have run. Calling
        // SetBulletFirstInit afterwards would null the trail reference again.
        mUserArmyType = setArmy;
        mUserElementType = setElement;

        mBulletParamData = sBulletData;
        // A trail ID of 0 or more takes a dedicated bullet trail, and -1 takes a default trail
        // only for archer and wizard shooters. Any other value, or -1 with another army, leaves
        // the bullet without a trail.
        if (mBulletParamData.paramTrackEffectID >= 0)
        {
            mTrackParticleObject = mBattleManager.GetEffectManager().GeBullettParticle(mBulletParamData.paramTrackEffectID);
            mTrackParticleObject.transform.parent = this.transform;
            mTrackParticleObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            // Puts the trail at the configured offset from the bullet, at z -1 relative to it and
            // at unit scale, so it inherits the bullet's own transform.
            mTrackParticleObject.transform.localPosition = new Vector3(mBulletParamData.paramEffectOffsetX, mBulletParamData.paramEffectOffsetY, -1.0f);
            mTrackChildCount = mTrackParticleObject.transform.childCount;
            // One extra slot holds the root's component, filled after the loop.
            mTrackParticleRotate = new ParticleRotate[mTrackChildCount + 1];
            for (Int32 i = 0; i < mTrackChildCount; i++)
            {
                Transform eSetObj = mTrackParticleObject.transform.GetChild(i);
                mTrackParticleRotate[i] = eSetObj.transform.GetComponent<ParticleRotate>();
                // A missing Unity component tests false, so children without ParticleRotate are
                // left null; each one that exists is given the bullet's transform.
                if (mTrackParticleRotate[i])
                {
                    mTrackParticleRotate[i].SetParentTransform(this.transform);
                }
            }

            // The trail root may carry its own ParticleRotate; it goes in the last slot.
            mTrackParticleRotate[mTrackChildCount] = mTrackParticleObject.transform.GetComponent<ParticleRotate>();
            if (mTrackParticleRotate[mTrackChildCount])
            {
                mTrackParticleRotate[mTrackChildCount].SetParentTransform(this.transform);
            }

            // Hidden until ShotInitCheck shows it at launch.
            mTrackParticleObject.SetActive(false);
        }
        else if (mBulletParamData.paramTrackEffectID == -1)
        {
            if (mUserArmyType == eARMY_TYPE.eARCHER || mUserArmyType == eARMY_TYPE.eWIZARD)
            {
                if (mUserArmyType == eARMY_TYPE.eARCHER)
                {
                    // The particle index is a base number plus the element enum value, so each
                    // element gets its own default trail. For example, element value 2 gives index
                    // 13 for an archer and 18 for a wizard.
                    mTrackParticleObject = mBattleManager.GetEffectManager().GetParticle(11 + (Int32)mUserElementType);
                }
                else if(mUserArmyType == eARMY_TYPE.eWIZARD)
                {
                    mTrackParticleObject = mBattleManager.GetEffectManager().GetParticle(16 + (Int32)mUserElementType);
                }

                mTrackParticleObject.transform.parent = this.transform;
                mTrackParticleObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                mTrackParticleObject.transform.localPosition = new Vector3(mBulletParamData.paramEffectOffsetX, mBulletParamData.paramEffectOffsetY, -1.0f);
                mTrackChildCount = mTrackParticleObject.transform.childCount;
                mTrackParticleRotate = new ParticleRotate[mTrackChildCount + 1];
                for (Int32 i = 0; i < mTrackChildCount; i++)
                {
                    Transform eSetObj = mTrackParticleObject.transform.GetChild(i);
                    mTrackParticleRotate[i] = eSetObj.transform.GetComponent<ParticleRotate>();
                    if (mTrackParticleRotate[i])
                    {
                        mTrackParticleRotate[i].SetParentTransform(this.transform);
                    }
                }

                mTrackParticleRotate[mTrackChildCount] = mTrackParticleObject.transform.GetComponent<ParticleRotate>();
                if (mTrackParticleRotate[mTrackChildCount])
                {
                    mTrackParticleRotate[mTrackChildCount].SetParentTransform(this.transform);
                }

                mTrackParticleObject.SetActive(false);
            }
        }

        // Parks the bullet inactive until a SetTarget method activates it.
        gameObject.SetActive(false);
    }
    // 氏族用のBulletパラメーターを設定する
    public void SetClanBulletParam(sBulletParam sBulletData, eARMY_TYPE setArmy, eELEMENT_TYPE setElement, GameObject cObj)
    {
        // Same wiring as SetBulletParam, except that it always attaches a trail and builds it as a
        // fresh copy of cObj rather than taking one from the effect manager. Instantiate throws on
        // a null cObj.
        mUserArmyType = setArmy;
        mUserElementType = setElement;

        mBulletParamData = sBulletData;

        mTrackParticleObject = (GameObject)Instantiate(cObj, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
        mTrackParticleObject.transform.parent = this.transform;
        mTrackParticleObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        mTrackParticleObject.transform.localPosition = new Vector3(mBulletParamData.paramEffectOffsetX, mBulletParamData.paramEffectOffsetY, -1.0f);
        mTrackChildCount = mTrackParticleObject.transform.childCount;
        mTrackParticleRotate = new ParticleRotate[mTrackChildCount + 1];
        for (Int32 i = 0; i < mTrackChildCount; i++)
        {
            Transform eSetObj = mTrackParticleObject.transform.GetChild(i);
            mTrackParticleRotate[i] = eSetObj.transform.GetComponent<ParticleRotate>();
            if (mTrackParticleRotate[i])
            {
                mTrackParticleRotate[i].SetParentTransform(this.transform);
            }
        }

        mTrackParticleRotate[mTrackChildCount] = mTrackParticleObject.transform.GetComponent<ParticleRotate>();
        if (mTrackParticleRotate[mTrackChildCount])
        {
            mTrackParticleRotate[mTrackChildCount].SetParentTransform(this.transform);
        }

        mTrackParticleObject.SetActive(false);

        // Parks the bullet inactive until a SetTarget method activates it.
        this.gameObject.SetActive(false);
    }
    /// <summary>検索用の関数(設定用ではありません)</summary>
    /// <returns>True:使用OK,False:使用中</returns>
    public Boolean IsStandby()
	{
		// Only the init state counts as free. A bullet in shot, move or attack, or one never
		// initialised, reports busy.
		if(mBulletState == eBULLET_STATE.eSTATE_INIT)
		{
			return true;
		}
		
		return false;
	}
	/// <summary>プレイヤーをターゲットにする処理</summary>
	public void SetTargetPlayer( PlayerUnit set, eOBJECT_TYPE eUser, Int32 nID, Single fStartX, Single fStartY, Single angle, Int32 nDamage, Int32 nBreakSe = -1)
	{
        // Each SetTarget method first clears the additional skill, the tick counter and the
        // previous shooter data, then lets ShotInitSetting launch the bullet.
        mAdditionalType = eADDITIONAL_SKILL_TYPE.eSKILL_NON;
        mAdditionalMax = 0;
        mAdditionalRate = 0.0f;

        mUserObject = eUser;
        mUserID = nID;

		mMaxActiveCount =0;
		mTargetPlayer = set;
		mPosX = fStartX;
		mPosY = fStartY;
		mLaunchAngle = angle;
		mDamage = nDamage;
		mBulletTarget = eBULLET_TARGET.eTARGET_PLAYER;
        mBreakSe = nBreakSe;

		// Activates the bullet in the shot state. The aim point is read on the next FixedUpdate,
		// so the target unit passed in must still be non-null then.
		ShotInitSetting();
	}
	/// <summary>エネミーをターゲットにする処理</summary>
	public void SetTargetEnemy(EnemyUnit set, eOBJECT_TYPE eUser, Int32 nID, Single fStartX, Single fStartY, Single angle, Int32 nDamage, Int32 nBreakSe = -1)
	{
        mAdditionalType = eADDITIONAL_SKILL_TYPE.eSKILL_NON;
        mAdditionalMax = 0;
        mAdditionalRate = 0.0f;

        mUserObject = eUser;
        mUserID = nID;

		mMaxActiveCount =0;
		mTargetEnemy = set;
		mPosX = fStartX;
		mPosY = fStartY;
		mLaunchAngle = angle;
		mDamage = nDamage;
		mBulletTarget = eBULLET_TARGET.eTARGET_ENEMY;
        mBreakSe = nBreakSe;

		ShotInitSetting();
	}
    /// <summary>姫用をターゲットにする処理</summary>
    public void SetTargetGeneral(GeneralUnit set, eOBJECT_TYPE eUser, Int32 nID, Single fStartX, Single fStartY, Single angle, Int32 nDamage, Int32 nBreakSe = -1)
    {
        mAdditionalType = eADDITIONAL_SKILL_TYPE.eSKILL_NON;
        mAdditionalMax = 0;
        mAdditionalRate = 0.0f;

        mUserObject = eUser;
        mUserID = nID;

        mMaxActiveCount = 0;
        mTargetGeneral = set;
        mPosX = fStartX;
        mPosY = fStartY;
        mLaunchAngle = angle;
        mDamage = nDamage;
        mBulletTarget = eBULLET_TARGET.eTARGET_GENERAL;
        mBreakSe = nBreakSe;

        ShotInitSetting();
    }
    /// <summary>Boss用のをターゲットにする処理</summary>
    public void SetTargetBoss(BossUnit set, eOBJECT_TYPE eUser, Int32 nID, Single fStartX, Single fStartY, Single angle, Int32 nDamage, Int32 nBreakSe = -1)
    {
        mAdditionalType = eADDITIONAL_SKILL_TYPE.eSKILL_NON;
        mAdditionalMax = 0;
        mAdditionalRate = 0.0f;

        mUserObject = eUser;
        mUserID = nID;

        mMaxActiveCount = 0;
        mTargetBoss = set;
        mPosX = fStartX;
        mPosY = fStartY;
        mLaunchAngle = angle;
        mDamage = nDamage;
        mBulletTarget = eBULLET_TARGET.eTARGET_BOSS;
        mBreakSe = nBreakSe;

        ShotInitSetting();
    }
    /// <summary>ターゲットの位置をターゲットにする処理</summary>
    public void SetTargetPosition(eOBJECT_TYPE eUser, Int32 nID, Single fTargetX, Single fTargetY, Single fStartX, Single fStartY, Single angle, Int32 nDamage, Int32 nBreakSe = -1)
    {
        mAdditionalType = eADDITIONAL_SKILL_TYPE.eSKILL_NON;
        mAdditionalMax = 0;
        mAdditionalRate = 0.0f;

        mUserObject = eUser;
        mUserID = nID;

        // No unit is stored for a position shot. On arrival, PosHitCheck damages every live unit
        // of the opposing side near the landing point instead.
        mMaxActiveCount = 0;
        mPosX = fStartX;
        mPosY = fStartY;
        mLaunchAngle = angle;
        mTargetPos.x = fTargetX;
        mTargetPos.y = fTargetY;
        mDamage = nDamage;
        mBulletTarget = eBULLET_TARGET.eTARGET_POS;
        mBreakSe = nBreakSe;

        ShotInitSetting();
    }
    /// <summary>特殊設定</summary>
    public void SetAdditionalParam(eADDITIONAL_SKILL_TYPE eAdditional, Int32 nMax, Single fRate = 0.0f)
    {
        // Sets the additional skill for the current shot. At hit time it is passed to the struck
        // unit together with mDamage.
        mAdditionalType = eAdditional;
        mAdditionalMax = nMax;
        mAdditionalRate = fRate;
    }
    //--------------------------------------------------------------------------------------
    // ショット
    //--------------------------------------------------------------------------------------
    void ShotInitSetting()
	{
		// Resets the speed so that acceleration from the previous use does not carry over.
		mMoveSpeed = mBulletParamData.paramMoveSpeed;

        Vector3 pos = new Vector3(mPosX,mPosY,0.0f);
		// Puts the bullet at the launch point with z 0; CalcPriority moves z to 300 on the next
		// tick.
		transform.localPosition = pos;

		mBulletState = eBULLET_STATE.eSTATE_SHOT;
		gameObject.SetActive( true );
	}
    //--------------------------------------------------------------------------------------
    // 削除処理
    //--------------------------------------------------------------------------------------
    public void DeleteBullet()
    {
        // Returns the bullet to the free state at once, skipping the attack state. FixedUpdate
        // calls this while a skill is active or the first general has fallen.
        mMaxActiveCount = 0;
        mTargetPlayer = null;
        mTargetEnemy = null;
        mTargetGeneral = null;
        mTargetBoss = null;

        mBulletState = eBULLET_STATE.eSTATE_INIT;
        gameObject.SetActive(false);
    }
    //--------------------------------------------------------------------------------------
    // 初回起動用の処理
    //--------------------------------------------------------------------------------------
    public void SetBulletFirstInit(BattleManager_Script cBattleManager)
    {
        // 先にバトルマネージャテーをセットする
        mBattleManager = cBattleManager;

        // Forces the map corners to be read again on the next tick.
        mMapInit = false;

        mPosVecUp = new Vector2(0, 1);
        mPosVec = new Vector2();
        mTargetPos = new Vector2();

        mRotateAngle = new Vector3(0.0f, 0.0f, 0.0f);

        mMoveSpeed = 0.0f;
        mDamage = 0;
        mLaunchAngle = 0.0f;

        // Starts free so that IsStandby reports it as available.
        mBulletState = eBULLET_STATE.eSTATE_INIT;

        mUserObject = eOBJECT_TYPE.ePLAYER_OBJECT;
        mUserID = -1;

        mBreakSe = -1;  // SeなしだとNo2を指定する

        mBezier = new Bezier();
        mBezierT = 0.0f;
        mBezierEnable = false;

        // mPosX and mPosY start at the current transform position.
        mPosX = this.transform.localPosition.x;
        mPosY = this.transform.localPosition.y;

        mNowDist = 0.0f;
        mTargetDist = 0.0f;

        mMaxActiveCount = 0;
        mTargetPlayer = null;
        mTargetEnemy = null;
        mTargetGeneral = null;
        mTargetBoss = null;

        // Trail references start empty, which is why SetBulletParam must come after this call.
        mTrackParticleObject = null;
        mSubTrackParticleObject = null;
        mTrackChildCount = 0;


        mAdditionalType = eADDITIONAL_SKILL_TYPE.eSKILL_NON;
        mAdditionalMax = 0;
        mAdditionalRate = 0.0f;

        // Leaves the object active, so FixedUpdate runs in the init state. There it does little
        // beyond the map read, the skill check and CalcPriority until SetBulletParam or
        // SetClanBulletParam hides it.
        gameObject.SetActive( true );
    }
    //--------------------------------------------------------------------------------------
    // 起動用共通初期化
    //--------------------------------------------------------------------------------------
    void Start ()
	{
	}
	void FixedUpdate ()
	{
        // The map rectangle is only available once the map is created. It is therefore read lazily
        // on the first tick that sees the flag, and this read happens even while paused.
        if (!mMapInit)
        {
            if (mBattleManager.GetMapCreatedFlag())
            {
                mMapLimitLU = mBattleManager.GetTileMap().GetPostRaceLimited(BattleRaceLimitedMap.MAP_RLIMITED_LU);
                mMapLimitRD = mBattleManager.GetTileMap().GetPostRaceLimited(BattleRaceLimitedMap.MAP_RLIMITED_RD);

                mMapInit = true;
            }
        }

        // While paused nothing moves and no state changes, so bullets freeze in place mid-flight.
        if (mBattleManager.GetGamePauseFlag())
        {
            return;
        }

		// An active skill, or the first general unit at zero HP, clears every bullet that runs
		// this tick, whatever its state.
		if(mBattleManager.GetGameSkillFlag() || mBattleManager.GetGeneralUnit(0).GetHp() <= 0)
		{
			DeleteBullet();
			return;
		}

        // Refreshes the start-of-tick position that RotateUpdate uses to derive the travel
        // direction.
        mPosX = transform.localPosition.x;
        mPosY = transform.localPosition.y;

        switch (mBulletState)
		{
			//--------------------------
			case eBULLET_STATE.eSTATE_SHOT:
				{
					// Aim point and curve are fixed here; movement starts on the next tick.
					ShotInitCheck();
					mBulletState = eBULLET_STATE.eSTATE_MOVE;
				}
				break;
			case eBULLET_STATE.eSTATE_MOVE:
				{
					// MoveToTarget returns true on impact, arrival or timeout. The object is
					// hidden one tick later, in the attack state.
					if( MoveToTarget() == true )
					{
						mBulletState = eBULLET_STATE.eSTATE_ATTACK;
					}
				}
				break;
			case eBULLET_STATE.eSTATE_ATTACK:
				{
                    // Clears the additional skill and hides the bullet. An inactive object gets no
                    // FixedUpdate calls until the next SetTarget call reactivates it.
                    mAdditionalType = eADDITIONAL_SKILL_TYPE.eSKILL_NON;
                    mAdditionalMax = 0;
                    mAdditionalRate = 0.0f;

					gameObject.SetActive( false );
					mBulletState = eBULLET_STATE.eSTATE_INIT;
				}
				break;
		}

		// Runs in every state, so an idle but active bullet is kept at the same depth too.
		CalcPriority();
	}
    //--------------------------------------------------------------------------------------
    // 当たり判定専用の処理
    //--------------------------------------------------------------------------------------
    Boolean PlayerHitCheck()
    {
		// Hit test and damage for a bullet aimed at a player unit, and its return value ends the
		// flight in MoveToTarget. A null target ends the flight at once. On overlap it plays the
		// hit sound and applies damage computed for a boss shooter or, otherwise, an enemy
		// shooter. Without overlap the flight ends without damage once the bullet is within one
		// step of the aim point.
		Boolean eRet = false;

        if (mTargetPlayer == null)
        {
            return true;
        }

		Vector2 pos = new Vector2(transform.localPosition.x, transform.localPosition.y);
		// A hit is a circle of radius paramObjectHitRange at the bullet overlapping a circle of
		// the unit's bullet hit range at its current position.
		Single nowRange = mTargetPlayer.GetBulletHitRange();

        Single dist = 0.0f;

        // True when no end effect is configured; it is passed to SetDamage.
        Boolean eNoEffect = true;
        if (mBulletParamData.paramEndEffectID >= 0)
        {
            eNoEffect = false;
        }
		// 当たり判定パラメーターで設定した数値よりも小さくなったらHIT
		if( CollisionUtil.FastCircleCircleIntersect( pos, mBulletParamData.paramObjectHitRange, mTargetPlayer.GetNowPosition(), nowRange, out dist ) )
		{
            // mBreakSe is an SE ID and is mapped to the slot where that sound was loaded. With a
            // loaded list of 3, 8, 12 and mBreakSe 8, slot 1 is played; an ID not in the list
            // plays nothing.
            if (mBreakSe != -1)
            {
                for (Int32 i = 0; i < mBattleManager.mBattleRoot.GetAtkSeCountMax(); i++)
                {
                    if (mBattleManager.mBattleRoot.mLoadAtkSeList[i] == mBreakSe)
                    {
                        mBattleManager.GetAtkSeAudioManager().PlaySe(i);
                        break;
                    }
                }
            }

            // Here mUserID is read as a boss index, and in the else branch as an enemy index, so
            // mUserObject must match the kind of unit that fired.
            if (mUserObject == eOBJECT_TYPE.eBOSS_OBJECT)
            {
                if (mDamage > 0)
                {
                    // A critical happens when the shooter's paramCritical is greater than the roll
                    // from GetRandom(0, 100). A critical ignores the target's defence below.
                    Int32 nRand = mBattleManager.GetRandom(0, 100);
                    Boolean bCritical = false;
                    Int32 nAffinity = mBattleManager.GetElementAffinityVal(mBattleManager.GetBossUnit(mUserID).GetElementType(), mTargetPlayer.GetElementType());

                    // クリティカルの判定
                    if (mBattleManager.GetBossUnit(mUserID).GetBossParam().paramCritical > nRand)
                    {
                        bCritical = true;
                    }

                    Single eElm = mBattleManager.GetBossUnit(mUserID).GetElementVal(mTargetPlayer.GetElementType());
                    Single eAffinity = mBattleManager.GetAffinityRate(mBattleManager.GetBossUnit(mUserID).GetArmyType(), mTargetPlayer.GetArmyType());

                    // Example: mDamage 640, element value 1.0 and affinity rate 1.5 give ePower
                    // 96. An extra defence of 100 gives eDef 5, so eTotal is 91 before the random
                    // bonus, or 96 on a critical.
                    Single ePower = (Single)(mDamage * eElm * eAffinity * 0.1f);

                    Single eDef = 0.0f;
                    if (bCritical == false)
                    {
                        eDef = (Single)(mTargetPlayer.GetExDefense()) * 0.05f;
                    }

                    // The cast truncates toward zero, and any result of 0 or less becomes 1, so a
                    // positive-damage hit always does at least 1.
                    Int32 eTotal = (Int32)(ePower - eDef);

                    // ダメージ0の時は１ダメージ
                    if (eTotal <= 0)
                    {
                        eTotal = 1;
                    }
                    // Adds a random bonus between mDamage/64 and mDamage/32 using integer
                    // division. For mDamage 640 that is between 10 and 20; below 32 both bounds
                    // are 0.
                    eTotal += (mBattleManager.GetRandom((mDamage / 64), (mDamage / 32)));

                    // The target's own adjustment, computed from the subtotal, is added. The floor
                    // at 1 is then applied again in case that pushed the total to 0 or below.
                    Int32 nAddVal = mTargetPlayer.GetCalcAdditionalDefVal(eTotal);
                    eTotal += nAddVal;


                    if (eTotal <= 0)
                    {
                        eTotal = 1;
                    }

                    // エフェクトの出力
                    if (mBulletParamData.paramEndEffectID >= 0 && mTargetPlayer.GetHp() > 0)
                    {
                        Vector2 effPos = mTargetPlayer.GetNowPosition();
                        mBattleManager.GetEffectManager().OneShotBulletParticle(mBulletParamData.paramEndEffectID, effPos.x, effPos.y);
                    }
                    // Boss and enemy shooters pass -1 as attacker ID; only player shooters pass
                    // their own ID, in the other hit checks.
                    mTargetPlayer.SetAtkUnitID(-1);
                    mTargetPlayer.SetDamage(eTotal, eNoEffect);
                    mTargetPlayer.SetDamageVal(eTotal, bCritical, nAffinity, false);
                    mTargetPlayer.SetImpedimentUnitID(mUserID);
                    mTargetPlayer.SetAdditionalParam(mAdditionalType, mAdditionalMax, mAdditionalRate, -1, mDamage);
                }
                else
                {
                    // A zero-damage shot still registers a hit of 0 with the fixed affinity value
                    // 5 and records the shooter. It skips criticals, the additional skill and the
                    // end effect.
                    mTargetPlayer.SetAtkUnitID(-1);
                    mTargetPlayer.SetDamage(0, eNoEffect);
                    mTargetPlayer.SetDamageVal(0, false, 5);
                    mTargetPlayer.SetImpedimentUnitID(mUserID);

                }
            
            }
            else
            {
                // Non-boss shooters are read as enemy units and use the same formula. The
                // shooter's attack adjustment and the target's defence adjustment are both
                // computed from the same subtotal and then added.
                if (mDamage > 0)
                {
                    Int32 nRand = mBattleManager.GetRandom(0, 100);
                    Boolean bCritical = false;
                    Boolean bMagicAtk = false;
                    Int32 nAffinity = mBattleManager.GetElementAffinityVal(mBattleManager.GetEnemyUnit(mUserID).GetElementType(), mTargetPlayer.GetElementType());
                    
                    // クリティカルの判定
                    if (mBattleManager.GetEnemyUnit(mUserID).GetArmyParam().paramCritical > nRand)
                    {
                        bCritical = true;
                    }


                    Single eElm = mBattleManager.GetEnemyUnit(mUserID).GetElementVal(mTargetPlayer.GetElementType());
                    Single eAffinity = mBattleManager.GetAffinityRate(mBattleManager.GetEnemyUnit(mUserID).GetArmyType(), mTargetPlayer.GetArmyType());

                    Single ePower = (Single)(mDamage * eElm * eAffinity * 0.1f);

                    Single eDef = 0.0f;
                    if (bCritical == false)
                    {
                        eDef = (Single)(mTargetPlayer.GetExDefense()) * 0.05f;
                    }

                    Int32 eTotal = (Int32)(ePower - eDef);

                    // ダメージ0の時は１ダメージ
                    if (eTotal <= 0)
                    {
                        eTotal = 1;
                    }
                    eTotal += (mBattleManager.GetRandom((mDamage / 64), (mDamage / 32)));

                    Int32 nAddAtkVal = mBattleManager.GetEnemyUnit(mUserID).GetCalcAdditionalAtkVal(eTotal);
                    Int32 nAddVal = mTargetPlayer.GetCalcAdditionalDefVal(eTotal);
                    eTotal += nAddAtkVal;
                    eTotal += nAddVal;

                    if (eTotal <= 0)
                    {
                        eTotal = 1;
                    }

                    // エフェクトの出力
                    if (mBulletParamData.paramEndEffectID >= 0 && mTargetPlayer.GetHp() > 0)
                    {
                        Vector2 effPos = mTargetPlayer.GetNowPosition();
                        mBattleManager.GetEffectManager().OneShotBulletParticle(mBulletParamData.paramEndEffectID, effPos.x, effPos.y);
                    }
                    mTargetPlayer.SetAtkUnitID(-1);
                    mTargetPlayer.SetDamage(eTotal, eNoEffect, bMagicAtk);
                    mTargetPlayer.SetDamageVal(eTotal, bCritical, nAffinity, false);
                    mTargetPlayer.SetImpedimentUnitID( mUserID );
                    mTargetPlayer.SetAdditionalParam(mAdditionalType, mAdditionalMax, mAdditionalRate, -1, mDamage);
                }
                else
                {
                    mTargetPlayer.SetAtkUnitID(-1);
                    mTargetPlayer.SetDamage(0, eNoEffect );
                    mTargetPlayer.SetDamageVal(0, false, 5);
                    mTargetPlayer.SetImpedimentUnitID(mUserID);
                }
            }

			eRet = true;
        }
        else
        {
            // With no overlap, the flight ends without damage once the bullet is within mMoveSpeed
            // of the aim point fixed at launch, because the target is no longer there. For
            // example, speed 0.2 with 0.15 left to go ends here.
            if (CollisionUtil.FastCircleCircleIntersect(pos, 0.0f, mTargetPos, mMoveSpeed, out dist))
            {
                eRet = true;
            }
        }

        return eRet;
    }

    /// <summary>
    /// Same flow as PlayerHitCheck for an enemy target, with the shooter read as a boss or,
    /// otherwise, a player. Player shots add killer scaling and an army-type defence adjustment,
    /// flag wizard shots as magic and record the shooter as attacker. They also make flight-type
    /// enemies pick a closest long-range player. Every hit records the shooter as impediment and
    /// out-of-range unit.
    /// </summary>
    Boolean EnemyHitCheck()
    {
		Boolean eRet = false;

        // A null target ends the flight at once without damage.
        if (mTargetEnemy == null)
        {
            return true;
        }

		Vector2 pos = new Vector2(transform.localPosition.x, transform.localPosition.y);
		Single nowRange = mTargetEnemy.GetBulletHitRange();

        Single dist = 0.0f;

        Boolean eNoEffect = true;
        if (mBulletParamData.paramEndEffectID >= 0)
        {
            eNoEffect = false;
        }

		// 当たり判定パラメーターで設定した数値よりも小さくなったらHIT
        if (CollisionUtil.FastCircleCircleIntersect(pos, mBulletParamData.paramObjectHitRange, mTargetEnemy.GetNowPosition(), nowRange, out dist))
        {
            if (mBreakSe != -1)
            {
                for (Int32 i = 0; i < mBattleManager.mBattleRoot.GetAtkSeCountMax(); i++)
                {
                    if (mBattleManager.mBattleRoot.mLoadAtkSeList[i] == mBreakSe)
                    {
                        mBattleManager.GetAtkSeAudioManager().PlaySe(i);
                        break;
                    }
                }
            }

            if (mUserObject == eOBJECT_TYPE.eBOSS_OBJECT)
            {
                if (mDamage > 0)
                {
                    Int32 nRand = mBattleManager.GetRandom(0, 100);
                    Boolean bCritical = false;

                    Int32 nAffinity = mBattleManager.GetElementAffinityVal(mBattleManager.GetBossUnit(mUserID).GetElementType(), mTargetEnemy.GetElementType());

                    // クリティカルの判定
                    if (mBattleManager.GetBossUnit(mUserID).GetBossParam().paramCritical > nRand)
                    {
                        bCritical = true;
                    }
                    Single eElm = mBattleManager.GetBossUnit(mUserID).GetElementVal(mTargetEnemy.GetElementType());
                    Single eAffinity = mBattleManager.GetAffinityRate(mBattleManager.GetBossUnit(mUserID).GetArmyType(), mTargetEnemy.GetArmyType());
                    Single ePower = (Single)(mDamage * eElm * eAffinity * 0.1f);

                    Single eDef = 0.0f;
                    if (bCritical == false)
                    {
                        eDef = (Single)(mTargetEnemy.GetDefense()) * 0.05f;
                    }

                    Int32 eTotal = (Int32)(ePower - eDef);

                    // ダメージ0の時は１ダメージ
                    if (eTotal <= 0)
                    {
                        eTotal = 1;
                    }
                    eTotal += (mBattleManager.GetRandom((mDamage / 64), (mDamage / 32)));

                    Int32 nAddVal = mTargetEnemy.GetCalcAdditionalDefVal(eTotal);
                    eTotal += nAddVal;

                    if (eTotal <= 0)
                    {
                        eTotal = 1;
                    }
                    /* シスト型攻撃判定 */
                    if (mTargetEnemy.GetEnemyAIType() == eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE)
                    {
                        // エフェクトの出力
                        if (mBulletParamData.paramEndEffectID >= 0 && mTargetEnemy.GetHp() > 0)
                        {
                            // An avoid-type enemy shows the end effect only on a critical. Its
                            // SetDamage and SetDamageVal calls also get !bCritical as an extra
                            // flag, so normal hits and criticals are reported differently.
                            if (bCritical == true)
                            {
                                Vector2 effPos = mTargetEnemy.GetNowPosition();
                                mBattleManager.GetEffectManager().OneShotBulletParticle(mBulletParamData.paramEndEffectID, effPos.x, effPos.y);
                            }
                        }
                        mTargetEnemy.SetAtkUnitID(-1);
                        mTargetEnemy.SetDamage(eTotal, eNoEffect, false, !bCritical);
                        mTargetEnemy.SetDamageVal(eTotal, bCritical, nAffinity, false, !bCritical);
                        mTargetEnemy.SetImpedimentUnitID(mUserID);
                        mTargetEnemy.SetOutRangeUnitID(mUserID);
                        mTargetEnemy.SetAdditionalParam(mAdditionalType, mAdditionalMax, mAdditionalRate, -1, mDamage);
                    }
                    else
                    {
                        // エフェクトの出力
                        if (mBulletParamData.paramEndEffectID >= 0 && mTargetEnemy.GetHp() > 0)
                        {
                            Vector2 effPos = mTargetEnemy.GetNowPosition();
                            mBattleManager.GetEffectManager().OneShotBulletParticle(mBulletParamData.paramEndEffectID, effPos.x, effPos.y);
                        }
                        mTargetEnemy.SetAtkUnitID(-1);
                        mTargetEnemy.SetDamage(eTotal, eNoEffect);
                        mTargetEnemy.SetDamageVal(eTotal, bCritical, nAffinity, false);
                        mTargetEnemy.SetImpedimentUnitID(mUserID);
                        mTargetEnemy.SetOutRangeUnitID(mUserID);
                        mTargetEnemy.SetAdditionalParam(mAdditionalType, mAdditionalMax, mAdditionalRate, -1, mDamage);
                    }    

                    
                }
                else
                {
                    mTargetEnemy.SetAtkUnitID(-1);
                    mTargetEnemy.SetDamage(0, eNoEffect);
                    mTargetEnemy.SetDamageVal(0, false, 5);
                    mTargetEnemy.SetImpedimentUnitID(mUserID);
                    mTargetEnemy.SetOutRangeUnitID(mUserID);
                }

                
            }
            else
            {
                // In this branch mUserID is a player index.
                if (mDamage > 0)
                {
                    Int32 nRand = mBattleManager.GetRandom(0, 100);
                    Boolean bCritical = false;
                    Boolean bMagicAtk = false;

                    Int32 nAffinity = mBattleManager.GetElementAffinityVal(mBattleManager.GetPlayerUnit(mUserID).GetElementType(), mTargetEnemy.GetElementType());

                    // クリティカルの判定
                    if (mBattleManager.GetPlayerUnit(mUserID).GetArmyParam().paramCritical > nRand)
                    {
                        bCritical = true;
                    }
                    Single eElm = mBattleManager.GetPlayerUnit(mUserID).GetElementVal(mTargetEnemy.GetElementType());
                    Single eAffinity = mBattleManager.GetAffinityRate(mBattleManager.GetPlayerUnit(mUserID).GetArmyType(), mTargetEnemy.GetArmyType());

                    // 魔術師だったら
                    if (mBattleManager.GetPlayerUnit(mUserID).GetArmyType() == eARMY_TYPE.eWIZARD)
                    {
                        // A wizard shooter marks the damage as magic for SetDamage.
                        bMagicAtk = true;
                    }

                    Single ePower = (Single)(mDamage * eElm * eAffinity * 0.1f);

                    Single eDef = 0.0f;
                    if (bCritical == false)
                    {
                        eDef = (Single)(mTargetEnemy.GetDefense()) * 0.05f;
                    }

                    Int32 eTotal = (Int32)(ePower - eDef);

                    // ダメージ0の時は１ダメージ
                    if (eTotal <= 0)
                    {
                        eTotal = 1;
                    }
                    eTotal += (mBattleManager.GetRandom((mDamage / 64), (mDamage / 32)));

                    // Killer units force affinity value 3 and scale the total after the random
                    // bonus. For example, 50 with rate 1.5 becomes 75, truncated to an integer.
                    Boolean eUnitKiller = mBattleManager.GetPlayerUnit(mUserID).GetKillerUnitFlag();
                    if (eUnitKiller == true)
                    {
                        nAffinity = 3;
                        eTotal = (Int32)(eTotal * mBattleManager.GetPlayerUnit(mUserID).GetKillerRate());
                    }

                    Int32 nAddAtkVal = mBattleManager.GetPlayerUnit(mUserID).GetCalcAdditionalAtkVal(eTotal);
                    Int32 nAddVal = mTargetEnemy.GetCalcAdditionalDefVal(eTotal);
                    eTotal += nAddAtkVal;
                    eTotal += nAddVal;

                    // 兵種補正の更に補正を加算する
                    Int32 nAddAITypeVal = mTargetEnemy.GetCalcAITypeDefVal(eTotal, mBattleManager.GetPlayerUnit(mUserID).GetArmyType());
                    // Adds the enemy's defence adjustment for the shooter's army type, computed
                    // from the total after the attack and defence adjustments.
                    eTotal += nAddAITypeVal;

                    if (eTotal <= 0)
                    {
                        eTotal = 1;
                    }

                    /* シスト型攻撃判定 */

                    if (mTargetEnemy.GetEnemyAIType() == eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE)
                    {
                        // エフェクトの出力
                        if (mBulletParamData.paramEndEffectID >= 0 && mTargetEnemy.GetHp() > 0)
                        {
                            if (bCritical == true)
                            {
                                Vector2 effPos = mTargetEnemy.GetNowPosition();
                                mBattleManager.GetEffectManager().OneShotBulletParticle(mBulletParamData.paramEndEffectID, effPos.x, effPos.y);
                            }
                        }
                        // The player shooter's ID is recorded as attacker, unlike boss shots,
                        // which pass -1.
                        mTargetEnemy.SetAtkUnitID(mUserID);
                        mTargetEnemy.SetDamage(eTotal, eNoEffect, bMagicAtk, !bCritical);
                        mTargetEnemy.SetDamageVal(eTotal, bCritical, nAffinity, false, !bCritical);
                        mTargetEnemy.SetImpedimentUnitID( mUserID );
                        mTargetEnemy.SetOutRangeUnitID(mUserID);
                    }
                    else
                    {
                        // エフェクトの出力
                        if (mBulletParamData.paramEndEffectID >= 0 && mTargetEnemy.GetHp() > 0)
                        {
                            Vector2 effPos = mTargetEnemy.GetNowPosition();
                            mBattleManager.GetEffectManager().OneShotBulletParticle(mBulletParamData.paramEndEffectID, effPos.x, effPos.y);
                        }
                        mTargetEnemy.SetAtkUnitID(mUserID);
                        mTargetEnemy.SetDamage(eTotal, eNoEffect, bMagicAtk);
                        mTargetEnemy.SetDamageVal(eTotal, bCritical, nAffinity, false);
                        mTargetEnemy.SetImpedimentUnitID( mUserID );
                        mTargetEnemy.SetOutRangeUnitID(mUserID);
                    }

                    /* 特殊エネミーが敵を見つける処理 */
                    if (mTargetEnemy.GetEnemyAIType() == eSPECIAL_ENEMY_TYPE.eFLIGHT_TYPE)
                    {
                        // Flight-type enemies are handed the shooter's ID so they can pick a
                        // closest long-range player.
                        mTargetEnemy.SetClosestLongTypePlayer(mUserID, eSPECIAL_ENEMY_TYPE.eFLIGHT_TYPE);
                    }
                    // Runs after both the avoid-type and the normal branch above, passing the
                    // shooter's ID.
                    mTargetEnemy.SetAdditionalParam(mAdditionalType, mAdditionalMax, mAdditionalRate, mUserID, mDamage);
                }
                else
                {
                    mTargetEnemy.SetAtkUnitID(mUserID);
                    mTargetEnemy.SetDamage(0, eNoEffect);
                    mTargetEnemy.SetDamageVal(0, false, 5);
                    mTargetEnemy.SetImpedimentUnitID( mUserID );
                    mTargetEnemy.SetOutRangeUnitID(mUserID);
                }
            }

            eRet = true;
        }
        else
        {
            // With no overlap, the flight ends without damage once the bullet is within one step
            // of the launch-time aim point.
            if (CollisionUtil.FastCircleCircleIntersect(pos, 0.0f, mTargetPos, mMoveSpeed, out dist))
            {
                eRet = true;
            }
        }

        return eRet;
    }
    /// <summary>
    /// Hit test for a general target. Damage ignores element, army affinity and defence: it is
    /// mDamage / 10 truncated, at least 1, plus the random bonus. Enemy shooters also add their
    /// attack adjustment. A zero-damage shot still shows the end effect here; no attacker ID is
    /// recorded, and SetDamageVal gets affinity 0.
    /// </summary>
    Boolean GeneralHitCheck()
    {
        Boolean eRet = false;

        // A null target ends the flight at once without damage.
        if (mTargetGeneral == null)
        {
            return true;
        }

        Vector2 pos = new Vector2(transform.localPosition.x, transform.localPosition.y);
        Single nowRange = mTargetGeneral.GetBulletHitRange();

        Single dist = 0.0f;

        Boolean eNoEffect = true;
        if (mBulletParamData.paramEndEffectID >= 0)
        {
            eNoEffect = false;
        }

        // 当たり判定パラメーターで設定した数値よりも小さくなったらHIT
        if (CollisionUtil.FastCircleCircleIntersect(pos, mBulletParamData.paramObjectHitRange, mTargetGeneral.GetNowPosition(), nowRange, out dist))
        {
            if (mBreakSe != -1)
            {
                for (Int32 i = 0; i < mBattleManager.mBattleRoot.GetAtkSeCountMax(); i++)
                {
                    if (mBattleManager.mBattleRoot.mLoadAtkSeList[i] == mBreakSe)
                    {
                        mBattleManager.GetAtkSeAudioManager().PlaySe(i);
                        break;
                    }
                }
            }

            if (mUserObject == eOBJECT_TYPE.eBOSS_OBJECT)
            {
                if (mDamage > 0)
                {
                    Int32 nRand = mBattleManager.GetRandom(0, 100);
                    Boolean bCritical = false;

                    // クリティカルの判定
                    if (mBattleManager.GetBossUnit(mUserID).GetBossParam().paramCritical > nRand)
                    {
                        bCritical = true;
                    }
                    // Example: mDamage 100 gives 10 plus a bonus between 1 and 3, so 11 to 13
                    // before any attack adjustment.
                    Single eAffinity = 1.0f;

                    Single ePower = (Single)(mDamage * 1.0f * eAffinity * 0.1f);

                    Single eDef = 0.0f;
                    Int32 eTotal = (Int32)(ePower - eDef);

                    // ダメージ0の時は１ダメージ
                    if (eTotal <= 0)
                    {
                        eTotal = 1;
                    }
                    eTotal += (mBattleManager.GetRandom((mDamage / 64), (mDamage / 32)));

                    // エフェクトの出力
                    if (mBulletParamData.paramEndEffectID >= 0 && mTargetGeneral.GetHp() > 0)
                    {
                        Vector2 effPos = mTargetGeneral.GetNowPosition();
                        mBattleManager.GetEffectManager().OneShotBulletParticle(mBulletParamData.paramEndEffectID, effPos.x, effPos.y);
                    }
                    mTargetGeneral.SetDamage(eTotal, eNoEffect);
                    mTargetGeneral.SetDamageVal(eTotal, bCritical, 0);
                }
                else
                {
                    // エフェクトの出力
                    if (mBulletParamData.paramEndEffectID >= 0 && mTargetGeneral.GetHp() > 0)
                    {
                        Vector2 effPos = mTargetGeneral.GetNowPosition();
                        mBattleManager.GetEffectManager().OneShotBulletParticle(mBulletParamData.paramEndEffectID, effPos.x, effPos.y);
                    }
                    mTargetGeneral.SetDamage(0, eNoEffect);
                    mTargetGeneral.SetDamageVal(0, false, 0);
                }
            }
            else
            {
                // Non-boss shooters are read as enemy units.
                if (mDamage > 0)
                {
                    Int32 nRand = mBattleManager.GetRandom(0, 100);
                    Boolean bCritical = false;

                    // クリティカルの判定
                    if (mBattleManager.GetEnemyUnit(mUserID).GetArmyParam().paramCritical > nRand)
                    {
                        bCritical = true;
                    }
                    Single eAffinity = 1.0f;


                    Single ePower = (Single)(mDamage * 1.0f * eAffinity * 0.1f);

                    Single eDef = 0.0f;
                    Int32 eTotal = (Int32)(ePower - eDef);

                    // ダメージ0の時は１ダメージ
                    if (eTotal <= 0)
                    {
                        eTotal = 1;
                    }
                    eTotal += (mBattleManager.GetRandom((mDamage / 64), (mDamage / 32)));

                    Int32 nAddAtkVal = mBattleManager.GetEnemyUnit(mUserID).GetCalcAdditionalAtkVal(eTotal);
                    eTotal += nAddAtkVal;

                    if (eTotal <= 0)
                    {
                        eTotal = 1;
                    }
                    // エフェクトの出力
                    if (mBulletParamData.paramEndEffectID >= 0 && mTargetGeneral.GetHp() > 0)
                    {
                        Vector2 effPos = mTargetGeneral.GetNowPosition();
                        mBattleManager.GetEffectManager().OneShotBulletParticle(mBulletParamData.paramEndEffectID, effPos.x, effPos.y);
                    }
                    mTargetGeneral.SetDamage(eTotal, eNoEffect);
                    mTargetGeneral.SetDamageVal(eTotal, bCritical, 0);
                }
                else
                {
                    // エフェクトの出力
                    if (mBulletParamData.paramEndEffectID >= 0 && mTargetGeneral.GetHp() > 0)
                    {
                        Vector2 effPos = mTargetGeneral.GetNowPosition();
                        mBattleManager.GetEffectManager().OneShotBulletParticle(mBulletParamData.paramEndEffectID, effPos.x, effPos.y);
                    }
                    mTargetGeneral.SetDamage(0, eNoEffect);
                    mTargetGeneral.SetDamageVal(0, false, 0);
                }
            }


            eRet = true;
        }
        else
        {
            // With no overlap, the flight ends without damage once the bullet is within one step
            // of the launch-time aim point.
            if (CollisionUtil.FastCircleCircleIntersect(pos, 0.0f, mTargetPos, mMoveSpeed, out dist))
            {
                eRet = true;
            }
        }

        return eRet;
    }
    /// <summary>
    /// Hit test for a boss target, with the shooter read as an enemy or, otherwise, a player. The
    /// formula follows EnemyHitCheck, including criticals ignoring defence and player killer
    /// scaling. The boss adds no defence adjustment of its own, and no avoid or flight handling
    /// applies.
    /// </summary>
    Boolean BossHitCheck()
    {
		Boolean eRet = false;

        // A null target ends the flight at once without damage.
        if (mTargetBoss == null)
        {
            return true;
        }

        Vector2 pos = new Vector2(transform.localPosition.x, transform.localPosition.y);
        Single nowRange = mTargetBoss.GetBulletHitRange();

        Single dist = 0.0f;

        Boolean eNoEffect = true;
        if (mBulletParamData.paramEndEffectID >= 0)
        {
            eNoEffect = false;
        }

        // 当たり判定パラメーターで設定した数値よりも小さくなったらHIT
        if (CollisionUtil.FastCircleCircleIntersect(pos, mBulletParamData.paramObjectHitRange, mTargetBoss.GetNowPosition(), nowRange, out dist))
        {
            if (mBreakSe != -1)
            {
                for (Int32 i = 0; i < mBattleManager.mBattleRoot.GetAtkSeCountMax(); i++)
                {
                    if (mBattleManager.mBattleRoot.mLoadAtkSeList[i] == mBreakSe)
                    {
                        mBattleManager.GetAtkSeAudioManager().PlaySe(i);
                        break;
                    }
                }
            }

            // Only an enemy shooter takes this branch; every other shooter kind is read as a
            // player index below.
            if (mUserObject == eOBJECT_TYPE.eENEMY_OBJECT)
            {
                if (mDamage > 0)
                {
                    Int32 nRand = mBattleManager.GetRandom(0, 100);
                    Boolean bCritical = false;
                    Int32 nAffinity = mBattleManager.GetElementAffinityVal(mBattleManager.GetEnemyUnit(mUserID).GetElementType(), mTargetBoss.GetElementType());

                    sArmyParam eParam = mBattleManager.GetEnemyUnit(mUserID).GetArmyParam();


                    // クリティカルの判定
                    if (eParam.paramCritical > nRand)
                    {
                        bCritical = true;
                    }

                    Single eElm = mBattleManager.GetEnemyUnit(mUserID).GetElementVal(mTargetBoss.GetElementType());
                    Single eAffinity = mBattleManager.GetAffinityRate(mBattleManager.GetEnemyUnit(mUserID).GetArmyType(), mTargetBoss.GetArmyType());
                    Single ePower = (Single)(mDamage * eElm * eAffinity * 0.1f);

                    Single eDef = 0.0f;
                    if (bCritical == false)
                    {
                        eDef = (Single)(mTargetBoss.GetDefense()) * 0.05f;
                    }

                    Int32 eTotal = (Int32)(ePower - eDef);

                    // ダメージ0の時は１ダメージ
                    if (eTotal <= 0)
                    {
                        eTotal = 1;
                    }
                    eTotal += (mBattleManager.GetRandom((mDamage / 64), (mDamage / 32)));

                    Int32 nAddAtkVal = mBattleManager.GetEnemyUnit(mUserID).GetCalcAdditionalAtkVal(eTotal);

                    eTotal += nAddAtkVal;

                    if (eTotal <= 0)
                    {
                        eTotal = 1;
                    }

                    // エフェクトの出力
                    if (mBulletParamData.paramEndEffectID >= 0 && mTargetBoss.GetHp() > 0)
                    {
                        Vector2 effPos = mTargetBoss.GetNowPosition();
                        mBattleManager.GetEffectManager().OneShotBulletParticle(mBulletParamData.paramEndEffectID, effPos.x, effPos.y);
                    }
                    // Enemy shots pass -1 as attacker, while player shots below pass the shooter's
                    // ID.
                    mTargetBoss.SetAtkUnitID(-1);
                    mTargetBoss.SetDamage(eTotal, eNoEffect);
                    mTargetBoss.SetDamageVal(eTotal, bCritical, nAffinity, false);
                    mTargetBoss.SetAdditionalParam(mAdditionalType, mAdditionalMax, mAdditionalRate, -1,mDamage);
                }
                else
                {
                    mTargetBoss.SetAtkUnitID(-1);
                    mTargetBoss.SetDamage(0, eNoEffect);
                    mTargetBoss.SetDamageVal(0, false, 5, false);
                }
            }
            else
            {
                if (mDamage > 0)
                {
                    Int32 nRand = mBattleManager.GetRandom(0, 100);
                    Boolean bCritical = false;

                    Int32 nAffinity = mBattleManager.GetElementAffinityVal(mBattleManager.GetPlayerUnit(mUserID).GetElementType(), mTargetBoss.GetElementType());

                    // クリティカルの判定
                    if (mBattleManager.GetPlayerUnit(mUserID).GetArmyParam().paramCritical > nRand)
                    {
                        bCritical = true;
                    }
                    Single eElm = mBattleManager.GetPlayerUnit(mUserID).GetElementVal(mTargetBoss.GetElementType());
                    Single eAffinity = mBattleManager.GetAffinityRate(mBattleManager.GetPlayerUnit(mUserID).GetArmyType(), mTargetBoss.GetArmyType());

                    Single ePower = (Single)(mDamage * eElm * eAffinity * 0.1f);

                    Single eDef = 0.0f;
                    if (bCritical == false)
                    {
                        eDef = (Single)(mTargetBoss.GetDefense()) * 0.05f;
                    }

                    Int32 eTotal = (Int32)(ePower - eDef);

                    // ダメージ0の時は１ダメージ
                    if (eTotal <= 0)
                    {
                        eTotal = 1;
                    }
                    eTotal += (mBattleManager.GetRandom((mDamage / 64), (mDamage / 32)));

                    // Killer units force affinity 3 and scale the post-bonus total by the killer
                    // rate, as in EnemyHitCheck.
                    Boolean eUnitKiller = mBattleManager.GetPlayerUnit(mUserID).GetKillerUnitFlag();
                    if (eUnitKiller == true)
                    {
                        nAffinity = 3;
                        eTotal = (Int32)(eTotal * mBattleManager.GetPlayerUnit(mUserID).GetKillerRate());
                    }

                    Int32 nAddAtkVal = mBattleManager.GetPlayerUnit(mUserID).GetCalcAdditionalAtkVal(eTotal);
                    eTotal += nAddAtkVal;

                    if (eTotal <= 0)
                    {
                        eTotal = 1;
                    }

                    // エフェクトの出力
                    if (mBulletParamData.paramEndEffectID >= 0 && mTargetBoss.GetHp() > 0)
                    {
                        Vector2 effPos = mTargetBoss.GetNowPosition();
                        mBattleManager.GetEffectManager().OneShotBulletParticle(mBulletParamData.paramEndEffectID, effPos.x, effPos.y);
                    }
                    mTargetBoss.SetAtkUnitID( mUserID );
                    mTargetBoss.SetDamage(eTotal, eNoEffect );
                    mTargetBoss.SetDamageVal(eTotal, bCritical, nAffinity, false);
                    mTargetBoss.SetAdditionalParam(mAdditionalType, mAdditionalMax, mAdditionalRate, mUserID, mDamage);
                }
                else
                {
                    mTargetBoss.SetAtkUnitID(mUserID);
                    mTargetBoss.SetDamage(0, eNoEffect);
                    mTargetBoss.SetDamageVal(0, false, 5, false);
                }
            }

            eRet = true;
        }
        else
        {
            // With no overlap, the flight ends without damage once the bullet is within one step
            // of the launch-time aim point.
            if (CollisionUtil.FastCircleCircleIntersect(pos, 0.0f, mTargetPos, mMoveSpeed, out dist))
            {
                eRet = true;
            }
        }

        return eRet;
    }
    /// <summary>
    /// Area hit for shots aimed at a map point. Once the bullet is within mMoveSpeed of the point,
    /// it plays the hit sound and damages every unit on the other side that is listed as hittable,
    /// alive and within paramDamageRange plus the unit's own hit range. Enemy and boss shots hit
    /// players and generals, and any other shooter kind is read as a player and hits enemies and
    /// bosses. It returns true only on arrival; MoveToTarget spawns the single end effect.
    /// </summary>
    Boolean PosHitCheck()
    {
		Boolean eRet = false;

        Vector2 pos = new Vector2(transform.localPosition.x, transform.localPosition.y);
        Boolean eNoEffect = true;
        if (mBulletParamData.paramEndEffectID >= 0)
        {
            eNoEffect = false;
        }

        Single dist = 0.0f;
        // Arrival test: a zero-radius point against a circle of the current speed around the
        // bullet, so the bullet lands on the step that brings it within one step of the point.
        if (CollisionUtil.FastCircleCircleIntersect(pos, mMoveSpeed, mTargetPos, 0.0f, out dist))
        {
            if (mBreakSe != -1)
            {
                for (Int32 i = 0; i < mBattleManager.mBattleRoot.GetAtkSeCountMax(); i++)
                {
                    if (mBattleManager.mBattleRoot.mLoadAtkSeList[i] == mBreakSe)
                    {
                        mBattleManager.GetAtkSeAudioManager().PlaySe(i);
                        break;
                    }
                }
            }

            // プレイヤー側の当たり判定
            if (mUserObject == eOBJECT_TYPE.eENEMY_OBJECT || mUserObject == eOBJECT_TYPE.eBOSS_OBJECT)
            {
                // Walks the player IDs that the manager lists as hittable and skips units with no
                // HP left.
                for (Int32 i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
                {
                    Int32 nHitID = mBattleManager.GetPlayerHitEnableID(i);
                    if (mBattleManager.GetPlayerUnit(nHitID).GetHp() > 0)
                    {
                        Single HitRange = mBattleManager.GetPlayerUnit(nHitID).GetObjHitRange();
                        Vector2 HitPos = mBattleManager.GetPlayerUnit(nHitID).GetNowPosition();
                        dist = 0.0f;
                        // The splash overlap uses paramDamageRange and the unit's object hit
                        // range, not the bullet hit range used by the single-target checks.
                        if (CollisionUtil.FastCircleCircleIntersect(pos, mBulletParamData.paramDamageRange, HitPos, HitRange, out dist))
                        {
                            if (mUserObject == eOBJECT_TYPE.eENEMY_OBJECT)
                            {
                                if (mDamage > 0)
                                {
                                    Int32 nRand = mBattleManager.GetRandom(0, 100);
                                    Boolean bCritical = false;
                                    Boolean bMagicAtk = false;
                                    Int32 nAffinity = mBattleManager.GetElementAffinityVal(mBattleManager.GetEnemyUnit(mUserID).GetElementType(), mBattleManager.GetPlayerUnit(nHitID).GetElementType());

                                    sArmyParam eParam = mBattleManager.GetEnemyUnit(mUserID).GetArmyParam();
                                    // クリティカルの判定
                                    if (eParam.paramCritical > nRand)
                                    {
                                        bCritical = true;
                                    }
                                    Single eElm = mBattleManager.GetEnemyUnit(mUserID).GetElementVal(mBattleManager.GetPlayerUnit(nHitID).GetElementType());
                                    Single eAffinity = mBattleManager.GetAffinityRate(mBattleManager.GetEnemyUnit(mUserID).GetArmyType(), mBattleManager.GetPlayerUnit(nHitID).GetArmyType());
                                     // 魔術師だったら
                                    if (mBattleManager.GetEnemyUnit(mUserID).GetArmyType() == eARMY_TYPE.eWIZARD)
                                    {
                                        // An enemy wizard shooter marks its splash damage as
                                        // magic.
                                        bMagicAtk = true;
                                    }

                                    Single ePower = (Single)(mDamage * eElm * eAffinity * 0.1f);

                                    Single eDef = 0.0f;
                                    if (bCritical == false)
                                    {
                                        eDef = (Single)(mBattleManager.GetPlayerUnit(nHitID).GetExDefense()) * 0.05f;
                                    }

                                    Int32 eTotal = (Int32)(ePower - eDef);

                                    // ダメージ0の時は１ダメージ
                                    if (eTotal <= 0)
                                    {
                                        eTotal = 1;
                                    }
                                    eTotal += (mBattleManager.GetRandom((mDamage / 64), (mDamage / 32)));

                                    Int32 nAddAtkVal = mBattleManager.GetEnemyUnit(mUserID).GetCalcAdditionalAtkVal(eTotal);
                                    Int32 nAddVal = mBattleManager.GetPlayerUnit(nHitID).GetCalcAdditionalDefVal(eTotal);
                                    eTotal += nAddAtkVal;
                                    eTotal += nAddVal;

                                    if (eTotal <= 0)
                                    {
                                        eTotal = 1;
                                    }

                                    mBattleManager.GetPlayerUnit(nHitID).SetAtkUnitID(-1);
                                    mBattleManager.GetPlayerUnit(nHitID).SetDamage(eTotal, eNoEffect, bMagicAtk);
                                    mBattleManager.GetPlayerUnit(nHitID).SetDamageVal(eTotal, bCritical, nAffinity, false);
                                    mBattleManager.GetPlayerUnit(nHitID).SetImpedimentUnitID( mUserID );
                                    mBattleManager.GetPlayerUnit(nHitID).SetAdditionalParam(mAdditionalType, mAdditionalMax, mAdditionalRate, -1, mDamage);
                                }
                                else
                                {
                                    mBattleManager.GetPlayerUnit(nHitID).SetAtkUnitID(-1);
                                    mBattleManager.GetPlayerUnit(nHitID).SetDamage(0, eNoEffect);
                                    mBattleManager.GetPlayerUnit(nHitID).SetDamageVal(0, false, 5);
                                    mBattleManager.GetPlayerUnit(nHitID).SetImpedimentUnitID(mUserID);
                                }
                            }
                            else if (mUserObject == eOBJECT_TYPE.eBOSS_OBJECT)
                            {
                                if (mDamage > 0)
                                {
                                    Int32 nRand = mBattleManager.GetRandom(0, 100);
                                    Boolean bCritical = false;
                                    Int32 nAffinity = mBattleManager.GetElementAffinityVal(mBattleManager.GetBossUnit(mUserID).GetElementType(), mBattleManager.GetPlayerUnit(nHitID).GetElementType());

                                    sBossParam eParam = mBattleManager.GetBossUnit(mUserID).GetBossParam();
                                    // クリティカルの判定
                                    if (eParam.paramCritical > nRand)
                                    {
                                        bCritical = true;
                                    }
                                    Single eElm = mBattleManager.GetBossUnit(mUserID).GetElementVal(mBattleManager.GetPlayerUnit(nHitID).GetElementType());
                                    Single eAffinity = mBattleManager.GetAffinityRate(mBattleManager.GetBossUnit(mUserID).GetArmyType(), mBattleManager.GetPlayerUnit(nHitID).GetArmyType());
                                    Single ePower = (Single)(mDamage * eElm * eAffinity * 0.1f);

                                    Single eDef = 0.0f;
                                    if (bCritical == false)
                                    {
                                        eDef = (Single)(mBattleManager.GetPlayerUnit(nHitID).GetExDefense()) * 0.05f;
                                    }

                                    Int32 eTotal = (Int32)(ePower - eDef);

                                    // ダメージ0の時は１ダメージ
                                    if (eTotal <= 0)
                                    {
                                        eTotal = 1;
                                    }
                                    eTotal += (mBattleManager.GetRandom((mDamage / 64), (mDamage / 32)));

                                    Int32 nAddVal = mBattleManager.GetPlayerUnit(nHitID).GetCalcAdditionalDefVal(eTotal);
                                    eTotal += nAddVal;

                                    if (eTotal <= 0)
                                    {
                                        eTotal = 1;
                                    }

                                    mBattleManager.GetPlayerUnit(nHitID).SetAtkUnitID(-1);
                                    mBattleManager.GetPlayerUnit(nHitID).SetDamage(eTotal, eNoEffect);
                                    mBattleManager.GetPlayerUnit(nHitID).SetDamageVal(eTotal, bCritical, nAffinity, false);
                                    mBattleManager.GetPlayerUnit(nHitID).SetImpedimentUnitID( mUserID );
                                    mBattleManager.GetPlayerUnit(nHitID).SetAdditionalParam(mAdditionalType, mAdditionalMax, mAdditionalRate, -1, mDamage);
                                }
                                else
                                {
                                    mBattleManager.GetPlayerUnit(nHitID).SetAtkUnitID(-1);
                                    mBattleManager.GetPlayerUnit(nHitID).SetDamage(0, eNoEffect);
                                    mBattleManager.GetPlayerUnit(nHitID).SetDamageVal(0, false, 5);
                                    mBattleManager.GetPlayerUnit(nHitID).SetImpedimentUnitID(mUserID);
                                }
                            }
                        }
                    }
                }

                // Generals in range take the flat damage of GeneralHitCheck; no end effect is
                // spawned per unit here.
                for (Int32 i = 0; i < mBattleManager.GetGeneralHitEnableCount(); i++)
                {
                    Int32 nHitID = mBattleManager.GetGeneralHitEnableID(i);
                    if (mBattleManager.GetGeneralUnit(nHitID).GetHp() > 0)
                    {
                        Single HitRange = mBattleManager.GetGeneralUnit(nHitID).GetObjHitRange();
                        Vector2 HitPos = mBattleManager.GetGeneralUnit(nHitID).GetNowPosition();
                        dist = 0.0f;
                        if (CollisionUtil.FastCircleCircleIntersect(pos, mBulletParamData.paramDamageRange, HitPos, HitRange, out dist))
                        {
                            if (mUserObject == eOBJECT_TYPE.eENEMY_OBJECT)
                            {
                                if (mDamage > 0)
                                {
                                    Int32 nRand = mBattleManager.GetRandom(0, 100);
                                    Boolean bCritical = false;

                                    sArmyParam eParam = mBattleManager.GetEnemyUnit(mUserID).GetArmyParam();
                                    // クリティカルの判定
                                    if (eParam.paramCritical > nRand)
                                    {
                                        bCritical = true;
                                    }
                                    Single eAffinity = 1.0f;


                                    Single ePower = (Single)(mDamage * 1.0f * eAffinity * 0.1f);

                                    Single eDef = 0.0f;

                                    Int32 eTotal = (Int32)(ePower - eDef);

                                    // ダメージ0の時は１ダメージ
                                    if (eTotal <= 0)
                                    {
                                        eTotal = 1;
                                    }
                                    eTotal += (mBattleManager.GetRandom((mDamage / 64), (mDamage / 32)));

                                    Int32 nAddAtkVal = mBattleManager.GetEnemyUnit(mUserID).GetCalcAdditionalAtkVal(eTotal);
                                    eTotal += nAddAtkVal;

                                    if (eTotal <= 0)
                                    {
                                        eTotal = 1;
                                    }

                                    mBattleManager.GetGeneralUnit(nHitID).SetDamage(eTotal, eNoEffect);
                                    mBattleManager.GetGeneralUnit(nHitID).SetDamageVal(eTotal, bCritical, 0);
                                }
                                else
                                {
                                    mBattleManager.GetGeneralUnit(nHitID).SetDamage(0, eNoEffect);
                                    mBattleManager.GetGeneralUnit(nHitID).SetDamageVal(0, false, 0);
                                }


                            }
                            else if (mUserObject == eOBJECT_TYPE.eBOSS_OBJECT)
                            {
                                if (mDamage > 0)
                                {
                                    Int32 nRand = mBattleManager.GetRandom(0, 100);
                                    Boolean bCritical = false;


                                    sBossParam eParam = mBattleManager.GetBossUnit(mUserID).GetBossParam();
                                    // クリティカルの判定
                                    if (eParam.paramCritical > nRand)
                                    {
                                        bCritical = true;
                                    }
                                    Single eAffinity = 1.0f;


                                    Single ePower = (Single)(mDamage * 1.0f * eAffinity * 0.1f);

                                    Single eDef = 0.0f;


                                    Int32 eTotal = (Int32)(ePower - eDef);

                                    // ダメージ0の時は１ダメージ
                                    if (eTotal <= 0)
                                    {
                                        eTotal = 1;
                                    }
                                    eTotal += (mBattleManager.GetRandom((mDamage / 64), (mDamage / 32)));

                                    mBattleManager.GetGeneralUnit(nHitID).SetDamage(eTotal, eNoEffect);
                                    mBattleManager.GetGeneralUnit(nHitID).SetDamageVal(eTotal, bCritical, 0);
                                }
                                else
                                {
                                    mBattleManager.GetGeneralUnit(nHitID).SetDamage(0, eNoEffect);
                                    mBattleManager.GetGeneralUnit(nHitID).SetDamageVal(0, false, 0);
                                }

                            }
                        }
                    }
                }

            }
            else
            {
                // Any other shooter kind treats mUserID as a player index and applies
                // EnemyHitCheck's player formula to each live enemy in range.
                for (Int32 i = 0; i < mBattleManager.GetEnemyHitEnableCount(); i++)
                {
                    Int32 nHitID = mBattleManager.GetEnemyHitEnableID(i);
                    if (mBattleManager.GetEnemyUnit(nHitID).GetHp() > 0)
                    {
                        Single HitRange = mBattleManager.GetEnemyUnit(nHitID).GetObjHitRange();
                        Vector2 HitPos = mBattleManager.GetEnemyUnit(nHitID).GetNowPosition();
                        dist = 0.0f;
                        if (CollisionUtil.FastCircleCircleIntersect(pos, mBulletParamData.paramDamageRange, HitPos, HitRange, out dist))
                        {
                            if (mDamage > 0)
                            {
                                Int32 nRand = mBattleManager.GetRandom(0, 100);
                                Boolean bCritical = false;
                                Boolean bMagicAtk = false;

                                Int32 nAffinity = mBattleManager.GetElementAffinityVal(mBattleManager.GetPlayerUnit(mUserID).GetElementType(), mBattleManager.GetEnemyUnit(nHitID).GetElementType());
                                sArmyParam eParam = mBattleManager.GetPlayerUnit(mUserID).GetArmyParam();
                                // クリティカルの判定
                                if (eParam.paramCritical > nRand)
                                {
                                    bCritical = true;
                                }
                                Single eElm = mBattleManager.GetPlayerUnit(mUserID).GetElementVal(mBattleManager.GetEnemyUnit(nHitID).GetElementType());
                                Single eAffinity = mBattleManager.GetAffinityRate(mBattleManager.GetPlayerUnit(mUserID).GetArmyType(), mBattleManager.GetEnemyUnit(nHitID).GetArmyType());
                                // 魔術師だったら
                                if (mBattleManager.GetPlayerUnit(mUserID).GetArmyType() == eARMY_TYPE.eWIZARD)
                                {
                                    bMagicAtk = true;
                                }

                                Single ePower = (Single)(mDamage * eElm * eAffinity * 0.1f);

                                Single eDef = 0.0f;
                                if (bCritical == false)
                                {
                                    eDef = (Single)(mBattleManager.GetEnemyUnit(nHitID).GetDefense()) * 0.05f;
                                }

                                Int32 eTotal = (Int32)(ePower - eDef);

                                // ダメージ0の時は１ダメージ
                                if (eTotal <= 0)
                                {
                                    eTotal = 1;
                                }
                                eTotal += (mBattleManager.GetRandom((mDamage / 64), (mDamage / 32)));

                                Boolean eUnitKiller = mBattleManager.GetPlayerUnit(mUserID).GetKillerUnitFlag();
                                if (eUnitKiller == true)
                                {
                                    nAffinity = 3;
                                    eTotal = (Int32)(eTotal * mBattleManager.GetPlayerUnit(mUserID).GetKillerRate());
                                }

                                Int32 nAddAtkVal = mBattleManager.GetPlayerUnit(mUserID).GetCalcAdditionalAtkVal(eTotal);
                                Int32 nAddVal = mBattleManager.GetEnemyUnit(nHitID).GetCalcAdditionalDefVal(eTotal);
                                eTotal += nAddAtkVal;
                                eTotal += nAddVal;

                                // 兵種補正の更に補正を加算する
                                Int32 nAddAITypeVal = mBattleManager.GetEnemyUnit(nHitID).GetCalcAITypeDefVal(eTotal, mBattleManager.GetPlayerUnit(mUserID).GetArmyType());
                                eTotal += nAddAITypeVal;

                                if (eTotal <= 0)
                                {
                                    eTotal = 1;
                                }

                                /* シスト型攻撃判定 */
                                if (mBattleManager.GetEnemyUnit(nHitID).GetEnemyAIType() == eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE)
                                {
                                    /* 本来ありえない処理 */
                                    mBattleManager.GetEnemyUnit(nHitID).SetAtkUnitID(mUserID);
                                    mBattleManager.GetEnemyUnit(nHitID).SetDamage(eTotal, eNoEffect, bMagicAtk, !bCritical);
                                    mBattleManager.GetEnemyUnit(nHitID).SetDamageVal(eTotal, bCritical, nAffinity, false, !bCritical);
                                    mBattleManager.GetEnemyUnit(nHitID).SetImpedimentUnitID(mUserID);
                                    mBattleManager.GetEnemyUnit(nHitID).SetOutRangeUnitID(mUserID);
                                }
                                else
                                {
                                    mBattleManager.GetEnemyUnit(nHitID).SetAtkUnitID(mUserID);
                                    mBattleManager.GetEnemyUnit(nHitID).SetDamage(eTotal, eNoEffect, bMagicAtk);
                                    mBattleManager.GetEnemyUnit(nHitID).SetDamageVal(eTotal, bCritical, nAffinity, false);
                                    mBattleManager.GetEnemyUnit(nHitID).SetImpedimentUnitID(mUserID);
                                    mBattleManager.GetEnemyUnit(nHitID).SetOutRangeUnitID(mUserID);
                                }

                                /* 特殊エネミーが敵を見つける処理 */
                                if (mBattleManager.GetEnemyUnit(nHitID).GetEnemyAIType() == eSPECIAL_ENEMY_TYPE.eFLIGHT_TYPE)
                                {
                                    mBattleManager.GetEnemyUnit(nHitID).SetClosestLongTypePlayer(mUserID, eSPECIAL_ENEMY_TYPE.eFLIGHT_TYPE);
                                }
                                mBattleManager.GetEnemyUnit(nHitID).SetAdditionalParam(mAdditionalType, mAdditionalMax, mAdditionalRate, mUserID, mDamage);
                            }
                            else
                            {
                                mBattleManager.GetEnemyUnit(nHitID).SetAtkUnitID(mUserID);
                                mBattleManager.GetEnemyUnit(nHitID).SetDamage(0, eNoEffect);
                                mBattleManager.GetEnemyUnit(nHitID).SetDamageVal(0, false, 5);
                                mBattleManager.GetEnemyUnit(nHitID).SetImpedimentUnitID(mUserID);
                                mBattleManager.GetEnemyUnit(nHitID).SetOutRangeUnitID(mUserID);
                            }
                        }
                    }
                }

                // Bosses in range get BossHitCheck's player formula, including killer scaling.
                for (Int32 i = 0; i < mBattleManager.GetBossHitEnableCount(); i++)
                {
                    Int32 nHitID = mBattleManager.GetBossHitEnableID(i);
                    if (mBattleManager.GetBossUnit(nHitID).GetHp() > 0)
                    {
                        Single HitRange = mBattleManager.GetBossUnit(nHitID).GetObjHitRange();
                        Vector2 HitPos = mBattleManager.GetBossUnit(nHitID).GetNowPosition();
                        dist = 0.0f;
                        if (CollisionUtil.FastCircleCircleIntersect(pos, mBulletParamData.paramDamageRange, HitPos, HitRange, out dist))
                        {
                            if (mDamage > 0)
                            {
                                Int32 nRand = mBattleManager.GetRandom(0, 100);
                                Boolean bCritical = false;

                                Int32 nAffinity = mBattleManager.GetElementAffinityVal(mBattleManager.GetPlayerUnit(mUserID).GetElementType(), mBattleManager.GetBossUnit(nHitID).GetElementType());
                                sArmyParam eParam = mBattleManager.GetPlayerUnit(mUserID).GetArmyParam();
                                // クリティカルの判定
                                if (eParam.paramCritical > nRand)
                                {
                                    bCritical = true;
                                }
                                Single eElm = mBattleManager.GetPlayerUnit(mUserID).GetElementVal(mBattleManager.GetBossUnit(nHitID).GetElementType());
                                Single eAffinity = mBattleManager.GetAffinityRate(mBattleManager.GetPlayerUnit(mUserID).GetArmyType(), mBattleManager.GetBossUnit(nHitID).GetArmyType());
                                Single ePower = (Single)(mDamage * eElm * eAffinity * 0.1f);

                                Single eDef = 0.0f;
                                if (bCritical == false)
                                {
                                    eDef = (Single)(mBattleManager.GetBossUnit(nHitID).GetDefense()) * 0.05f;
                                }

                                Int32 eTotal = (Int32)(ePower - eDef);

                                // ダメージ0の時は１ダメージ
                                if (eTotal <= 0)
                                {
                                    eTotal = 1;
                                }
                                eTotal += (mBattleManager.GetRandom((mDamage / 64), (mDamage / 32)));

                                Boolean eUnitKiller = mBattleManager.GetPlayerUnit(mUserID).GetKillerUnitFlag();
                                if (eUnitKiller == true)
                                {
                                    nAffinity = 3;
                                    eTotal = (Int32)(eTotal * mBattleManager.GetPlayerUnit(mUserID).GetKillerRate());
                                }

                                Int32 nAddAtkVal = mBattleManager.GetPlayerUnit(mUserID).GetCalcAdditionalAtkVal(eTotal);
                                eTotal += nAddAtkVal;

                                if (eTotal <= 0)
                                {
                                    eTotal = 1;
                                }

                                mBattleManager.GetBossUnit(nHitID).SetAtkUnitID(mUserID);
                                mBattleManager.GetBossUnit(nHitID).SetDamage(eTotal, eNoEffect);
                                mBattleManager.GetBossUnit(nHitID).SetDamageVal(eTotal, bCritical, nAffinity, false);
                                mBattleManager.GetBossUnit(nHitID).SetAdditionalParam(mAdditionalType, mAdditionalMax, mAdditionalRate, mUserID, mDamage);
                            }
                            else
                            {
                                mBattleManager.GetBossUnit(nHitID).SetAtkUnitID(mUserID);
                                mBattleManager.GetBossUnit(nHitID).SetDamage(0, eNoEffect);
                                mBattleManager.GetBossUnit(nHitID).SetDamageVal(0, false, 5);
                            }
                        }
                    }
                }
            }


            // Arrival ends the flight even when no unit was in range.
            eRet = true;
        }

        return eRet;
    }

    /// <summary>ターゲットへの移動と当たり判定の処理</summary>
    Boolean MoveToTarget()
	{
		// Moves one step and re-aims the sprite, then runs the hit check for the target kind, so
		// the test sees this tick's new position. On an ending result it plays the default sound
		// when no SE is set and clears and hides the trails; for position shots it also spawns the
		// end effect at the bullet. The tick counter then forces an end after the limit.
		Boolean eRet = false;
        RotateUpdate();
        RotateAnim();

		switch(mBulletTarget)
		{
		case eBULLET_TARGET.eTARGET_PLAYER:
			{
				eRet = PlayerHitCheck();
				break;
			}
		case eBULLET_TARGET.eTARGET_ENEMY:
			{
				eRet = EnemyHitCheck();
				break;
			}
        case eBULLET_TARGET.eTARGET_GENERAL:
            {
                eRet = GeneralHitCheck();
                break;
            }
        case eBULLET_TARGET.eTARGET_BOSS:
            {
                eRet = BossHitCheck();
                break;
            }
        case eBULLET_TARGET.eTARGET_POS:
            {
                eRet = PosHitCheck();
                break;
            }
        }
		
		// Keeps z at 300 after RotateUpdate may have written z 0 on a curve step.
		CalcPriority();

		if(eRet == true)
		{
            // Default impact sound, used only when no SE ID was given. Player and enemy archers
            // play one sound and wizards another; boss shooters and other armies play none here.
            if (mBreakSe == -1)
            {
                if (mUserObject == eOBJECT_TYPE.ePLAYER_OBJECT)
                {
                    if (mBattleManager.GetPlayerUnit(mUserID).GetArmyType() == eARMY_TYPE.eARCHER)
                    {
                        mBattleManager.GetAudioManager().PlaySe(6);
                    }
                    else if (mBattleManager.GetPlayerUnit(mUserID).GetArmyType() == eARMY_TYPE.eWIZARD)
                    {
                        mBattleManager.GetAudioManager().PlaySe(7);
                    }
                }
                else if (mUserObject == eOBJECT_TYPE.eENEMY_OBJECT)
                {
                    if (mBattleManager.GetEnemyUnit(mUserID).GetArmyType() == eARMY_TYPE.eARCHER)
                    {
                        mBattleManager.GetAudioManager().PlaySe(6);
                    }
                    else if (mBattleManager.GetEnemyUnit(mUserID).GetArmyType() == eARMY_TYPE.eWIZARD)
                    {
                        mBattleManager.GetAudioManager().PlaySe(7);
                    }
                }
            }

			// Clears every ParticleRotate slot, root included, then hides the trail.
			if(mTrackParticleObject)
			{
                for (Int32 i = 0; i < mTrackChildCount + 1; i++)
                {
                    if (mTrackParticleRotate[i])
                    {
                        mTrackParticleRotate[i].ParticleClear();
                    }
                }

				mTrackParticleObject.SetActive(false);
			}
            if (mSubTrackParticleObject)
            {
                mSubTrackParticleObject.SetActive(false);
            }

            // Position shots spawn their end effect here at the bullet, because PosHitCheck spawns
            // none; unit hits spawn theirs at the unit.
            if (mBulletTarget == eBULLET_TARGET.eTARGET_POS)
            {
                if (mBulletParamData.paramEndEffectID >= 0)
                {
                    mBattleManager.GetEffectManager().OneShotBulletParticle(mBulletParamData.paramEndEffectID, this.transform.localPosition.x, this.transform.localPosition.y);
                }
            }
		}

		// Counts every move tick, hit or not. On the 301st call the counter passes 300, resets and
		// forces the end.
		mMaxActiveCount++;
		if( mMaxActiveCount > MAX_ACTIVE_COUNT )
		{
			mMaxActiveCount = 0;
			eRet = true;
		}

		return eRet;
	}
	//--------------------------------------------------------------------------------------
    // 共通更新処理 
    //--------------------------------------------------------------------------------------
    // 優先度の計算
    void CalcPriority()
	{
		// Sets z to 300 every time. This overrides the z of 0 written by ShotInitSetting and by
		// the Bezier step, so all bullets share one depth.
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 300.0f );
	}
	// 回転アップデート
    void RotateUpdate()
	{
		// Example: speed 0.1, acceleration 0.05 and max 0.2 give 0.15 on this tick and 0.2 on
		// every later one.
		mMoveSpeed += mBulletParamData.paramMoveSpeedAcceleration;
		if( mMoveSpeed > mBulletParamData.paramMoveMaxSpeed )
		{
			mMoveSpeed = mBulletParamData.paramMoveMaxSpeed;
		}

        if (mBezierEnable)
        {
            mNowDist += mMoveSpeed;
            // Curve time is the distance travelled over the straight launch distance, capped at 1.
            // At distance 10 and a steady 0.5 per tick it rises by 0.05 and reaches the end after
            // 20 ticks. With a launch distance of 0 and a positive speed the ratio is infinite,
            // and the cap turns it into 1.
            mBezierT = mNowDist/mTargetDist;

            if (mBezierT > 1.0f)
            {
                mBezierT = 1.0f;
            }

            Vector2 beizPos = mBezier.GetPointAtTime(mBezierT);

            // The direction is the new curve point minus the start-of-tick position, so the sprite
            // faces along the current curve segment.
            mPosVec.x = beizPos.x - mPosX;
            mPosVec.y = beizPos.y - mPosY;
            mPosVec.Normalize();    // 現在位置と移動の方向を比較する

            transform.localPosition = new Vector3(beizPos.x, beizPos.y, 0.0f);
        }
        else
        {
            // Straight mode steps the full speed toward the fixed aim point. On the point itself,
            // the zero vector normalises to zero and the bullet stops, and the arrival test in the
            // hit checks ends the flight.
            mPosVec.x = mTargetPos.x - mPosX;
            mPosVec.y = mTargetPos.y - mPosY;
            mPosVec.Normalize();	// 現在位置と移動の方向を比較する

            Vector3 move = new Vector3(mPosVec.x * mMoveSpeed, mPosVec.y * mMoveSpeed, 0.0f);
            transform.localPosition += move;
        }
	}
	// 回転アニメーション
    void RotateAnim()
	{
		// Rotate types other than the two below leave the transform unchanged.
		switch(mBulletParamData.paramBulletRotateType)
		{
			case eBULLET_ROTATE_TYPE.eZERO_ROTATE:
				break;

			case eBULLET_ROTATE_TYPE.eMOVE_ROTATE:
			{
				// Vector2.Angle is unsigned, from 0 to 180, so the sign comes from x. Heading
				// (1,0) gives z -90, heading (-1,0) gives +90, and straight down with x 0 gives
				// -180.
				Single angle = Vector2.Angle(mPosVecUp, mPosVec);
                if (mPosVec.x < 0.0f)
				{
					mRotateAngle.z = angle;
					transform.localEulerAngles = mRotateAngle;
				}
				else
				{
					mRotateAngle.z = -angle;
					transform.localEulerAngles = mRotateAngle;
				}

			}break;
		}
	}
	// 追尾初期化
    void ShotInitCheck()
	{
		// Unit targets are sampled once here; position shots keep the mTargetPos set by
		// SetTargetPosition.
		if(mBulletTarget == eBULLET_TARGET.eTARGET_PLAYER)
		{
			mTargetPos = mTargetPlayer.GetNowPosition();
		}
		else if(mBulletTarget == eBULLET_TARGET.eTARGET_ENEMY)
		{
			mTargetPos = mTargetEnemy.GetNowPosition();
		}
        else if (mBulletTarget == eBULLET_TARGET.eTARGET_GENERAL)
        {
            mTargetPos = mTargetGeneral.GetNowPosition();
        }
        else if (mBulletTarget == eBULLET_TARGET.eTARGET_BOSS)
        {
            mTargetPos = mTargetBoss.GetNowPosition();
        }

        mNowDist = 0.0f;

        Vector2 nowPos = new Vector2(mPosX,mPosY);
        mTargetDist = Vector2.Distance(nowPos,mTargetPos);
        // Each Bezier control direction is scaled to half the launch distance.
        Single dist = mTargetDist * 0.5f;

        mBezierEnable = false;

        mPosVec = mTargetPos - nowPos;
        mPosVec.Normalize();

        // Launch angles of 0.1 degree or less fly straight.
        if (mLaunchAngle > 0.1f)
        {
            mBezierEnable = true;

            // For leftward shots the angle is negated, so the rotations below bend the arc to the
            // same screen side. A 40 degree shot along (1,0) gets start direction (0.643, 0.766),
            // and one along (-1,0) gets (-0.643, 0.766); both have positive y.
            Single eAdj = 0.0f;

            Boolean eOn = false;

            // 左方向に向かうか
            if (mPosVec.x < 0.0f)
            {
                // -方向にしておく(本来であれば、右ベクトルを用意するのですが、角度を直接計算して-方向に変更で対処)
                eAdj = -mLaunchAngle * Mathf.Deg2Rad;

                // エフェクト出力
                if (mSubTrackParticleObject)
                {
                    mTrackParticleObject.SetActive(true);   // ストレートの方を表示
                    eOn = true;
                }
                else if (mTrackParticleObject)
                {
                    mTrackParticleObject.SetActive(true);   // ストレートの方を表示
                    eOn = true;
                }
            }
            else
            {
                // エフェクト出力
                if (mSubTrackParticleObject)
                {
                    mSubTrackParticleObject.SetActive(true);
                }
                else if (mTrackParticleObject)
                {
                    mTrackParticleObject.SetActive(true);   // ストレートの方を表示
                    eOn = true;
                }
                eAdj = mLaunchAngle * Mathf.Deg2Rad;
            }

            Vector2 start = new Vector2();
            Vector2 end = new Vector2();

            // With 40 degrees, the start direction is turned by 50 degrees and the end control by
            // -30 degrees.
            Single adjStart = eAdj * START_ADJUSTMENT_VAL;
            Single adjEnd = -eAdj * END_ADJUSTMENT_VAL;

            // Standard 2D rotation of mPosVec by adjStart.
            start.x = mPosVec.x * Mathf.Cos(adjStart) - mPosVec.y * Mathf.Sin(adjStart);
            start.y = mPosVec.x * Mathf.Sin(adjStart) + mPosVec.y * Mathf.Cos(adjStart);

            // The negated rotation of mPosVec by adjEnd, so this control points back from the
            // target. For a heading of (1,0) at 40 degrees it is (-0.866, 0.5).
            end.x = -mPosVec.x * Mathf.Cos(adjEnd) + mPosVec.y * Mathf.Sin(adjEnd);
            end.y = -mPosVec.x * Mathf.Sin(adjEnd) - mPosVec.y * Mathf.Cos(adjEnd);

            // The launch point, the two scaled control directions and the aim point go to
            // mBezier.SetData. For launch distance 10 in the 40 degree example, the scaled
            // controls are about (3.21, 3.83) and (-4.33, 2.5).
            mBezier.SetData(nowPos, start * dist, end * dist, mTargetPos);

            mBezierT = 0.0f;

            // Aims the sprite at where the curve will be at t 0.1, not straight at the target.
            CalcInitRotate();

            // Trail particles start only when a branch above set eOn.
            if (eOn == true)
            {
                for (Int32 i = 0; i < mTrackChildCount + 1; i++)
                {
                    if (mTrackParticleRotate[i])
                    {
                        mTrackParticleRotate[i].ParticleStart();
                    }
                }
            }
        }
        else if (mTrackParticleObject)
        {
            // Straight shots with a trail face the target at once, then show the trail and start
            // every particle slot.
            RotateAnim();

            mTrackParticleObject.SetActive(true);
            for (Int32 i = 0; i < mTrackChildCount + 1; i++)
            {
                if (mTrackParticleRotate[i])
                {
                    mTrackParticleRotate[i].ParticleStart();
                }
            }
        }
    }

    /// <summary>
    /// For curved shots, points mPosVec from the launch position toward the curve point at t 0.1
    /// before turning the sprite. For straight shots, RotateAnim uses the direction ShotInitCheck
    /// already set.
    /// </summary>
    void CalcInitRotate()
    {
        if (mBezierEnable)
        {
            Vector2 beizPos = mBezier.GetPointAtTime(0.1f);

            mPosVec.x = beizPos.x - mPosX;
            mPosVec.y = beizPos.y - mPosY;
            mPosVec.Normalize();    // 現在位置と移動の方向を比較する
        }

        RotateAnim();
    }

    //--------------------------------------------------------------------------------------
    // 共通の処理
    //--------------------------------------------------------------------------------------
    Boolean CheckLimitMapPos(Single posX,Single posY)
    {
        // マップの範囲を決める
        if(mMapLimitLU.x > posX)
        {
            // Returns true as soon as the point is outside any edge: left of LU.x, right of RD.x,
            // above LU.y or below RD.y. With LU (-10, 5) and RD (10, -5), the point (0, 6) is
            // outside and (0, 0) is inside.
            return true;
        }
        if(mMapLimitRD.x < posX)
        {
            return true;
        }
        if(mMapLimitLU.y < posY)
        {
            return true;
        }
        if(mMapLimitRD.y > posY)
        {
            return true;
        }
        return false;
    }
}
