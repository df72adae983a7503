/*
 * Drives one general unit in battle. It stores the unit's parameters and HP and runs a per-tick
 * state machine in FixedUpdate that follows the battle manager's pause, skill and game-over flags.
 * It also fades and tints the sprite, keeps the HP bar, damage icon and draw depth in step with
 * the unit's position, and hands out five recovery slots around the unit to other units.
 * SetGeneralFirstInit must run before Start and the first FixedUpdate, because every later method
 * uses the manager, renderer, animator and UI objects it creates. Game over starts either when
 * SetDamage drops HP to zero or, in subjugation battles, when the timer runs out.
 */
using Battle;
using UnityEngine;

public class GeneralUnit : MonoBehaviour, IGeneralParam
{

	private const float DEF_RATE		=	0.6f;
	private const float DEFAULT_SCALE	=	 1.0f;
	/// <summary>
	/// Y rotation that CalcAnimPlane applies to mirror the unit when its direction vector points
	/// left.
	/// </summary>
	private const float REVERSAL_ANGLE	= 180.0f;

    /// <summary>
    /// Damage flash tint: SetDamage sets it instantly and FadeUpdate blends it back to mColor over
    /// COLOR_DAMAGE_COUNT ticks.
    /// </summary>
    private const float COLOR_DAMAGE_R = 1.0f;
    private const float COLOR_DAMAGE_G = 0.15f;
    private const float COLOR_DAMAGE_B = 0.0f;
    private const float COLOR_SKILL_RANGE_R = 0.8f;
    private const float COLOR_SKILL_RANGE_G = 0.8f;
    private const float COLOR_SKILL_RANGE_B = 0.0f;
    /// <summary>
    /// With 12, FadeUpdate adds mSubColor on ticks 11 through 1 and then snaps to mColor at 0.
    /// </summary>
    private const int COLOR_DAMAGE_COUNT = 12;

    /// <summary>
    /// Distance of each recovery slot from the unit's own position.
    /// </summary>
    private const float RECOVERY_POS_LEN = 96.0f;
    /// <summary>
    /// Kept as 32 squared and compared directly with the CollisionUtil.FastDistance result in
    /// GetRecoveryPosID.
    /// </summary>
    private const float CHECK_REC_LEN = 32.0f * 32.0f;

    private BattleManager_Script mBattleManager;
    private Transform tPanelMain;
    private GeneralBaseAnim mGeneralAnim; 
    private SpriteRenderer mSpRenderer;
	private UnitHpBar_Script mUnitHpBar;
    private UnitDamage mUnitDamage;

	/// <summary>
	/// HP is subtracted in place on this field, so GetHp and GetGeneralParam report the live value.
	/// </summary>
	private sGeneralParam mGeneralParamData;
   
	/// <summary>
	/// The HP captured by SetGeneralParam, which ResetParam restores and GetMaxHp returns.
	/// </summary>
	private int mParamMaxHp;
    private int mGeneralID;
    /// <summary>
    /// Direction vector; CalcAnimPlane reads only the sign of x, and init sets (1,0) so the unit
    /// starts facing right.
    /// </summary>
    private Vector2 mPosVec;
    private Vector3 mPosPriority;
    /// <summary>
    /// Lower-right map limit; only its y is used, as the depth baseline in CalcPriority.
    /// </summary>
    private Vector2 mMapLimitRD;
    /// <summary>
    /// Five slot offsets relative to the unit, each paired by index with the ID of the unit holding
    /// that slot, or -1 when it is free.
    /// </summary>
    private Vector2[] mBaseRecoveryPos;
    private int[] mRecoveryUseID;
    /// <summary>
    /// Set to 0 in SetGeneralFirstInit and not changed anywhere in this class.
    /// </summary>
    private int mTileMapNo;
    /// <summary>
    /// Once SetWinAnim sets this, WaitAnim returns early so the win animation is never replaced;
    /// nothing in this class clears it.
    /// </summary>
    private bool mBattleWinFlag;
    /// <summary>
    /// Set true at init and on every non-skill tick by HitEnableCheck; it gates facing, depth and
    /// icon updates.
    /// </summary>
    private bool mGeneralHitEnable;
    private bool mMoveAnimFlag;
    private bool mAnimRightFlag;
    private bool mSkillRange;
    
    // フェードパラメータ
    private bool mFadeOutAlpha;
    /// <summary>
    /// Besides "a fade-in is running", this also means "last fade was in", which FadeUpdate needs
    /// before it runs the damage-tint blend.
    /// </summary>
    private bool mFadeInAlpha;
    private bool mFadeEnd;
    /// <summary>
    /// Target alpha, 1 in this class; SetFadeIn and SetFadeOut divide it by the tick count to get
    /// the per-tick step.
    /// </summary>
    private float mAlpha;
    private float mChangeAlpha;
    private float mAddAlpha;
    private int mFadeCount;
    /// <summary>
    /// White with only alpha changed, so a running fade overwrites any damage tint.
    /// </summary>
    private Color mFadeColor;
    /// <summary>
    /// Normal sprite color, restored after tints and skill highlighting.
    /// </summary>
    private Color mColor;
    private Color mChangeColor;
    /// <summary>
    /// Per-tick increment that carries mChangeColor back toward mColor.
    /// </summary>
    private Color mSubColor;
    private Color mSkillRangeColor;
    /// <summary>
    /// Color saved by KeepColor and reapplied by ReturnColor.
    /// </summary>
    private Color mBaseColor;
    private int mColorCount;

    // ゲーム内状態管理
    public enum eGENERAL_STATE
    {
        eSTATE_NONE = 0,
        eSTATE_SKILL_WAIT,
        eSTATE_SKILL_DAMAGE,
        eSTATE_CONTINUE,
        eSTATE_WAIT,
        eSTATE_DEATH,
        eSTATE_GAME_END,
    };

    /// <summary>
    /// Selects the FixedUpdate branch: CONTINUE returns early, DEATH calls SetDeath on every tick,
    /// and GAME_END has no case here and is not set in this class.
    /// </summary>
    private eGENERAL_STATE mGeneralState;


	// 武将データ取得
    public sGeneralParam GetGeneralParam()
    {
		return mGeneralParamData;
    }

	// 武将データセット
    public void SetGeneralParam(sGeneralParam sParamData)
    {
		// The incoming HP becomes the max HP; defense is forced to 0 on every set, so GetDefense
		// returns 0.
		mGeneralParamData = sParamData;
		mParamMaxHp = mGeneralParamData.paramHp;
		mGeneralParamData.paramDefense = 0; 
		transform.localScale = new Vector3(DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE);
    }

    // 武将IDセット
    public void SetID(int set)
    {
        mGeneralID = set;
    }

    // 武将IDゲット
    public int GetID()
    {
        return mGeneralID;
    }

    // 武将HIT状態ゲット
    public bool GetHitEnable()
    {
        return mGeneralHitEnable;
    }

    // 初期処理群
    public void SetGeneralFirstInit(BattleManager_Script cBattleManager)
    {
        // Caches the components and manager used by every other method, so it must be called
        // before Start and FixedUpdate run.
        mBattleManager = cBattleManager;
        mGeneralAnim = GetComponent<GeneralBaseAnim>();
        mSpRenderer = GetComponent<SpriteRenderer>();
        tPanelMain = mBattleManager.GetPanelMainTransform();
        // HPバー
		GameObject hpBarObj = Instantiate(mBattleManager.GetHpBarObj(),new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
        hpBarObj.transform.parent = tPanelMain;
        hpBarObj.transform.localScale = new Vector3(DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE);
        mUnitHpBar = hpBarObj.GetComponent<UnitHpBar_Script>();
        mUnitHpBar.FirstInit();
        mUnitHpBar.SetActive(true);
        // アイコン
        GameObject iconObj = Instantiate(mBattleManager.GetDamageObj(), new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
        iconObj.transform.parent = tPanelMain;
        iconObj.transform.localScale = new Vector3(DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE);
        mUnitDamage = iconObj.GetComponent<UnitDamage>();
        mUnitDamage.FirstInit();

        // 武将
        transform.parent = tPanelMain;

        mBaseRecoveryPos = new Vector2[5];
        mRecoveryUseID = new int[5];

        mGeneralID = 0;
        mPosVec = new Vector2(DEFAULT_SCALE, 0.0f);
        mPosPriority = new Vector3(0.0f, 0.0f, 0.0f);
        mTileMapNo = 0;
        mBattleWinFlag = false;
        mGeneralHitEnable = true;
        mMoveAnimFlag = false;
        mSkillRange = false;

        mFadeOutAlpha = false;
        // The unit starts fully visible with no fade running, which lets damage tints play
        // immediately.
        mFadeInAlpha = true;
        mFadeEnd = true;
        mAlpha = DEFAULT_SCALE;
        mChangeAlpha = DEFAULT_SCALE;
        mAddAlpha = 0.0f;
        mFadeCount = 0;
        mFadeColor = new Color(DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE);
        mColor = new Color(DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE);
        mChangeColor = new Color(DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE); 
        mSubColor = new Color(DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE);
        mSkillRangeColor = new Color(COLOR_SKILL_RANGE_R, COLOR_SKILL_RANGE_G, COLOR_SKILL_RANGE_B, DEFAULT_SCALE);
        mBaseColor = new Color(DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE);
        mColorCount = 0;

        mGeneralState = eGENERAL_STATE.eSTATE_WAIT;
        mAnimRightFlag = true;

        mMapLimitRD = mBattleManager.GetTileMap().GetPostRaceLimited(BattleRaceLimitedMap.MAP_RLIMITED_RD);

        mGeneralAnim.PlayAnim(eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WAIT);

        // The offsets are up, up-right, right, down-right and down, all on the +x side. After
        // normalizing and scaling, (1,1) becomes about (67.9, 67.9) and (0,1) becomes (0, 96).
        mBaseRecoveryPos[0] = new Vector2(0.0f, DEFAULT_SCALE);
        mBaseRecoveryPos[1] = new Vector2(DEFAULT_SCALE, DEFAULT_SCALE);
        mBaseRecoveryPos[2] = new Vector2(DEFAULT_SCALE, 0.0f);
        mBaseRecoveryPos[3] = new Vector2(DEFAULT_SCALE, -DEFAULT_SCALE);
        mBaseRecoveryPos[4] = new Vector2(0.0f, -DEFAULT_SCALE);

        for (int zCount = 0; zCount < 5; zCount++)
        {
            mBaseRecoveryPos[zCount].Normalize();
            mBaseRecoveryPos[zCount] *= RECOVERY_POS_LEN;
            mRecoveryUseID[zCount] = -1;
        }
    }

    // 初期処理
    void Start()
    {
        // Relies on SetGeneralFirstInit having created mUnitHpBar before this runs.
        mUnitHpBar.SetInitHpData(mGeneralParamData.paramHp, UnitHpBar_Script.eHP_TYPE.ePLAYER_HP, -1);
    }
 
	// フレーム毎の処理
	void FixedUpdate ()
	{
        // While paused nothing advances, including fades and tint blends.
        if (mBattleManager.GetGamePauseFlag())
        {
            return;
        }

        // Called on every skill tick; SetSkillWait's guard turns repeats into no-ops and leaves
        // SKILL_DAMAGE in place.
        if (mBattleManager.GetGameSkillFlag())
        {
            SetSkillWait();
        }

        FadeUpdate();

        // 死亡チェック
        if (mGeneralParamData.paramHp <= 0)
        {
			if (mGeneralState != eGENERAL_STATE.eSTATE_DEATH)
            {
				mGeneralState = eGENERAL_STATE.eSTATE_DEATH;
            }
        }
        // 制圧戦のタイム切れチェック
        else if (mBattleManager.GetSubjugationFlag() == true && mBattleManager.GetTimerManager().IsTimeEnd() == true 
            && mBattleManager.GetContinueFlag() == false && mBattleManager.GetQuestResultType() == eRESULT_TYPE.eNO_RESULT)
        {
            mBattleManager.SetGameQuickFlag(false);
            mBattleManager.ContinueSelectWait();
            mBattleManager.GetGameSceneEffect().SetActive(true);
            mBattleManager.GetGameSceneEffect().DrawGameOver();
            mBattleManager.SetGameOverInitFlag(false);
            mBattleManager.GetAudioManager().PlaySe((int)AudioDefs.seCue.GAME_OVER);
            SetDeath();

            // ゲームオーバー
            {
                // 制圧戦時
                // ダメージが出たら接続要求
                if (mBattleManager.GetSubjugationFlag() == true && mBattleManager.GetRaidDamage() > 0 && mBattleManager.IsRaidConnectOrder() == false)
                {
                    // 接続要求
                    mBattleManager.SetRaidClearOrder();
                }
            }
        }

        // CONTINUE skips the state switch, facing, hit flag, icon placement and depth update.
        if (mGeneralState == eGENERAL_STATE.eSTATE_CONTINUE)
        {
            return;
        }

        switch (mGeneralState)
        {
            case eGENERAL_STATE.eSTATE_NONE:
				mGeneralState = eGENERAL_STATE.eSTATE_WAIT;
                break;
            case eGENERAL_STATE.eSTATE_SKILL_WAIT:
                CheckSkillWait();
                break;
            case eGENERAL_STATE.eSTATE_SKILL_DAMAGE:
                CheckSkillDamage();
                break;
            case eGENERAL_STATE.eSTATE_WAIT:
                WaitAnim();
                break;
            case eGENERAL_STATE.eSTATE_DEATH:
                SetDeath();
                break;
        }

        // アニメーションの反転関数
        CalcAnimPlane();

        // During a skill, the hit flag and UI positions are not refreshed, so the HP bar and icon
        // stay where they last were.
        if (!mBattleManager.GetGameSkillFlag())
        {
            // ヒットチェック
            HitEnableCheck();
            // アイコン移動
            UpdateUnitIcon();
        }

        //	描画優先度移動
        CalcPriority();
    }

    // ダメージ計算 ダメージ値 エフェクトフラグ
    public void SetDamage(int damage, bool effect)
    {
		// Tint, HP loss, animation and slot cancelling only happen while alive; a dead unit still
		// reaches AddDamage and the game-over check.
		if (mGeneralParamData.paramHp > 0)
		{
	        // カラーチェンジ セット
	        mChangeColor.r = COLOR_DAMAGE_R;
	        mChangeColor.g = COLOR_DAMAGE_G;
	        mChangeColor.b = COLOR_DAMAGE_B;
	        mChangeColor.a = mAlpha;
	        mColorCount = COLOR_DAMAGE_COUNT;
	        mSpRenderer.color = mChangeColor;
	        // With white mColor and mAlpha 1, (1,1,1,1) minus (1,0.15,0,1) is (0,0.85,1,0);
	        // divided by 12 that gives about (0,0.071,0.083,0) added per tick.
	        mSubColor = mColor - mChangeColor;
	        mSubColor /= mColorCount;

	        // ダメージ計算
			mGeneralParamData.paramHp -= damage;
	        // HPバー調整
			mUnitHpBar.SetHp(mGeneralParamData.paramHp);
            // エフェクト判定 
			if (effect == true && mGeneralParamData.paramHp > 0)
            {
				// The hit particle is only spawned when the unit survives the hit.
				mBattleManager.GetEffectManager().OneShotParticle(5, transform.localPosition.x, transform.localPosition.y);
            }
	        // HPチェック アニメーション
	        if (mGeneralParamData.paramHp > 0)
	        {
				// A damage reaction only interrupts the wait animation, not move, heal or other
				// animations.
				if (mGeneralAnim.GetAnimState() == eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WAIT)
	            {
					mGeneralAnim.PlayAnim(eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_DAMAGE);
	            }
	        }
	        else
	        {
	            mGeneralAnim.PlayAnim(eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_DOWN);
	        }
            // リカバーのキャンセル
            for (int zCount = 0; zCount < 5; zCount++)
            {
                if (mRecoveryUseID[zCount] != -1)
                {
                    mBattleManager.GetPlayerUnit(mRecoveryUseID[zCount]).SetRecoveryCancel();
                    mRecoveryUseID[zCount] = -1;
                }
            }
		}

        // Counted on every call, even when the unit is already dead.
        mBattleManager.AddDamage();
        // Also runs on hits after death, as long as no continue is pending and no result is set.
        if (mGeneralParamData.paramHp <= 0 
            && mBattleManager.GetContinueFlag() == false && mBattleManager.GetQuestResultType() == eRESULT_TYPE.eNO_RESULT)
        {
            mBattleManager.SetGameQuickFlag(false);
            mBattleManager.ContinueSelectWait();
            mBattleManager.GetGameSceneEffect().SetActive(true);
            mBattleManager.GetGameSceneEffect().DrawGameOver();
            mBattleManager.SetGameOverInitFlag(false);
            mBattleManager.GetAudioManager().PlaySe((int)AudioDefs.seCue.GAME_OVER);
            // Each mode asks for a result connection at most once, guarded by its connect-order
            // check. Subjugation and GvG need damage above zero, and matchless needs either kill
            // count above zero.
            if (mBattleManager.GetSubjugationFlag() == true)
            {
                if (mBattleManager.GetRaidDamage() > 0 && mBattleManager.IsRaidConnectOrder() == false)
                {
                    // 接続要求
                    mBattleManager.SetRaidClearOrder();
                }
            }
            else if (mBattleManager.GetGvGModeFlag() == true)
            {
                if (mBattleManager.GetGvGDamage() > 0 && mBattleManager.IsGvGConnectOrder() == false)
                {
                    // 接続要求.
                    mBattleManager.SetGvGClearOrder();
                }
            }
            else if (mBattleManager.GetMatchlessModeFlag() == true)
            {
                if (mBattleManager.GetMatKill() > 0 || mBattleManager.GetMatRKill() > 0)
                {
                    if (mBattleManager.IsMatchlessConnectOrder() == false)
                    {
                        // 接続要求.
                        mBattleManager.SetMatchlessClearOrder();
                    }
                }
            }
        }
    }

    // 現在HP取得
    public int GetHp()
    {
        return mGeneralParamData.paramHp;
    }

    // 最大HP取得
    public int GetMaxHp()
    {
        return mParamMaxHp;
    }

    // 攻撃受け範囲幅取得
    public float GetObjHitRange()
    {
		return mGeneralParamData.paramObjectHitRange;
    }

    // 弾受け範囲幅取得
    public float GetBulletHitRange()
    {
		return mGeneralParamData.paramBulletHitRange;
    }

    // 防御力取得
    public int GetDefense()
    {
		return mGeneralParamData.paramDefense;
    }

    // マトリックス優先度算出
    public void CalcPriority()
    {
        // Depth z = y - mMapLimitRD.y + 300, so a unit higher on the map gets a larger z. For
        // example, limit y -600 and y -100 give z = 800.
        if(mGeneralHitEnable)
        {
			mPosPriority.x	= transform.localPosition.x;
			mPosPriority.y	= transform.localPosition.y;
			mPosPriority.z	= -mMapLimitRD.y + (transform.localPosition.y);
			mPosPriority.z += 300;
			transform.localPosition = mPosPriority;
		}
    }

    // マトリックス優先度算出
    public void SetInitPrio()
    {
		// Same formula as CalcPriority, but applied even when the hit flag is false.
		mPosPriority.x	= transform.localPosition.x;
		mPosPriority.y	= transform.localPosition.y;
		mPosPriority.z	= -mMapLimitRD.y + (transform.localPosition.y);
		mPosPriority.z += 300;
		transform.localPosition = mPosPriority;
    }

    // 反転関数
    private void CalcAnimPlane()
    {
        if (mGeneralHitEnable)
        {
            // x of zero counts as facing right. The flag means the rotation is only written when
            // the facing actually changes.
            if (mPosVec.x >= 0)
            {
                if (!mAnimRightFlag)
                {
                    transform.rotation = Quaternion.Euler(0, 0, 0);
                    mAnimRightFlag = true;
                }
            }
            else
            {
                if (mAnimRightFlag)
                {
                    transform.rotation = Quaternion.Euler(0, REVERSAL_ANGLE, 0);
                    mAnimRightFlag = false;
                }
            }
        }
    }

    // 座標ゲット
    public Vector2 GetNowPosition()
    {
        Vector3 vTemp = transform.localPosition;
        return new Vector2(vTemp.x, transform.localPosition.y);
    }

    public Vector3 GetTransPosition()
    {
        return transform.localPosition;
    }

    // 座標セット
    public void SetNowPosition(Vector2 set)
    {
        // z is reset to 0 and then recomputed by CalcPriority, which only happens while the hit
        // flag is set.
        transform.localPosition = new Vector3(set.x, set.y, 0.0f);
        CalcPriority();
    }

    // 座標セット
    public void SetNowPosition(float fX, float fY)
    {
        transform.localPosition = new Vector3(fX, fY, 0.0f);
        CalcPriority();
    }

    // ベクトルゲット
    public Vector2 GetNowVec()
    {
        return mPosVec;
    }

    // ベクトルセット
    public void SetNowVec(Vector2 set)
    {
        mPosVec = set;
    }

    // 所属しているマップ取得
    public int GetMapNo()
    {
        return mTileMapNo;
    }

    // フェードアップデート関数
    private void FadeUpdate()
    {
        // A fade runs for 10 ticks. Fading in with step 0.1 gives alpha 0.1 on the first tick and
        // 0.9 on the ninth, and the tenth snaps to exactly 1 or 0 to cancel rounding.
        if (!mFadeEnd)
        {
            if (mFadeCount > 0)
            {
                --mFadeCount;

                if (mFadeCount == 0)
                {
                    if (mFadeInAlpha)
                    {
                        mChangeAlpha = DEFAULT_SCALE;
                    }
                    else if (mFadeOutAlpha)
                    {
                        mChangeAlpha = 0.0f;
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
        else if(mFadeInAlpha)
        {
            if (mColorCount > 0)
            {
                --mColorCount;
                 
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
    }

    // フェードアウトセット
    public void SetFadeOut()
    {
        mFadeCount = 10;
        // Starts from full alpha regardless of the current alpha.
        mChangeAlpha = DEFAULT_SCALE;
        mAddAlpha = -(mAlpha / mFadeCount);
        mFadeOutAlpha = true;
        mFadeInAlpha = false;
        mFadeEnd = false;
    }

    // フェードインセット
    public void SetFadeIn()
    {
        mFadeCount = 10;
        mChangeAlpha = 0.0f;
        mAddAlpha = (mAlpha / mFadeCount);
        mFadeOutAlpha = false;
        mFadeInAlpha = true;
        mFadeEnd = false;
    }

    // フェード状態ゲット
    public bool IsFade()
    {
        bool result = false;
        if (!mFadeEnd)
        {
            result = true;
        }
        return result;
    }

    // フェードインしていない時は強制フェードイン
    public void SetBaseFade()
    {
        // Fades in only if the last fade was a fade-out; otherwise it does nothing.
        if (!mFadeInAlpha)
        {
            SetFadeIn();
        }
    }

    // スキル発動用停止
    public void SetSkillWait()
    {
		// Living units already in a skill state are left alone, so repeated calls don't restart
		// the wait animation or toggle the HP bar.
		if (mGeneralParamData.paramHp > 0 &&
			mGeneralState != eGENERAL_STATE.eSTATE_SKILL_WAIT &&
			mGeneralState != eGENERAL_STATE.eSTATE_SKILL_DAMAGE)
        {
            mGeneralState = eGENERAL_STATE.eSTATE_SKILL_WAIT;
            mGeneralAnim.PlayAnim(eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WAIT);
            mSpRenderer.color = mColor;
            mUnitHpBar.SetActive(false);
        }
    }

    // スキル発動中の停止
    private void CheckSkillWait()
    {
        // While the skill runs, any non-wait animation is allowed to finish before wait resumes;
        // once the flag clears, the unit returns to WAIT and is made visible again.
        if (mBattleManager.GetGameSkillFlag())
        {
            if (mGeneralAnim.IsAnimEnd())
            {
                if (mGeneralAnim.GetAnimState() != eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WAIT)
                {
                    mGeneralAnim.PlayAnim(eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WAIT);
                }
            }
        }
        else
        {
            mGeneralState = eGENERAL_STATE.eSTATE_WAIT;
            mUnitHpBar.SetActive(true);
            SetBaseFade();
        }
    }

    // スキル当てた後
    public void SetSkillDamage()
    {
        // Survives the per-tick SetSkillWait call, because that guard skips SKILL_DAMAGE, and
        // lasts until CheckSkillDamage sees the skill flag cleared.
        mGeneralAnim.PlayAnim(eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_DAMAGE);
        mGeneralState = eGENERAL_STATE.eSTATE_SKILL_DAMAGE;
    }

    // スキル発動後の停止
    private void CheckSkillDamage()
    {
        if (!mBattleManager.GetGameSkillFlag())
        {
            mGeneralState = eGENERAL_STATE.eSTATE_WAIT;
            mGeneralAnim.PlayAnim(eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WAIT);
            SetBaseFade();
            mUnitHpBar.SetActive(true);
        }
    }
	

	// ダメージ表示
	public void SetDamageVal(int set, bool critical = false, int nVal = 0)
	{
		// Damage numbers are suppressed once the unit is in the DEATH state.
		if (mGeneralState != eGENERAL_STATE.eSTATE_DEATH)
        {
			mUnitDamage.SetDamage(set, critical, nVal);
        }
	}

    // コンティニュー時の停止
    public void ContinueSelectWait()
    {
		// A dead unit stays in DEATH and is not frozen for continue.
		if (mGeneralParamData.paramHp > 0)
        {
            mGeneralState = eGENERAL_STATE.eSTATE_CONTINUE;
            mGeneralAnim.PlayAnim(eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WAIT);
        }
    }

    // ヒットチェック
    private void HitEnableCheck()
    {
        // Sets the flag on every non-skill tick and never clears it.
        mGeneralHitEnable = true;
    }

    // コンティニューステート確認
    public bool IsContinue()
    {
        if (mGeneralState == eGENERAL_STATE.eSTATE_CONTINUE)
        {
            return true;
        }
        return false;
    }

    // スキルダメージステート確認
    public bool IsSkillDamage()
    {
        if (mGeneralState == eGENERAL_STATE.eSTATE_SKILL_DAMAGE)
        {
            return true;
        }
        return false;
    }

    // 死亡ステート確認
    public bool IsDeath()
    {
		if (mGeneralState == eGENERAL_STATE.eSTATE_DEATH)
        {
            return true;
        }
        return false;
    }

    // 待機アニメーション
    private void WaitAnim()
    {
        // After a win, the win animation is left untouched.
        if (mBattleWinFlag)
        {
            return;
        }

        if (mGeneralState == eGENERAL_STATE.eSTATE_WAIT)
        {
            if (!mMoveAnimFlag)
            {
                // Idle animations only switch when the current one has ended. Heal plays if any
                // hit-enabled player unit reports a heal effect, otherwise wait plays.
                if (mGeneralAnim.IsAnimEnd())
                { 
                    bool flag = false;
                    for (int wid = 0; wid < mBattleManager.GetPlayerHitEnableCount(); wid++)
                    {
                        int id = mBattleManager.GetPlayerHitEnableID(wid);
                        if (mBattleManager.GetPlayerUnit(id).IsHealEffect())
                        {
                            flag = true;
                        }
                    }
                    if (flag)
                    {
                        if (mGeneralAnim.GetAnimState() != eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_HEAL)
                        {
                            mGeneralAnim.PlayAnim(eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_HEAL);
                        }
                    }
                    else
                    {
                        if (mGeneralAnim.GetAnimState() != eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WAIT)
                        {
                            mGeneralAnim.PlayAnim(eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WAIT);
                        }
                    }
                }
            }
            else
            {
                // 移動時のアクセス
                if (mGeneralAnim.GetAnimState() != eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_MOVE)
                {
                    // Move takes over immediately, without waiting for the current animation to
                    // end.
                    mGeneralAnim.PlayAnim(eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_MOVE);
                }
            }
        }
    }

    // 死亡アニメーション    
    private void GeneralDeath()
    {
        // Deactivating the object also stops its FixedUpdate.
        gameObject.SetActive(false);
    }

    // 範囲内フラグ セット
    public void SetSkillRangeFlag(bool set)
    {
        mSkillRange = set;
        // The flag is always stored, but the sprite is only recolored while the skill menu is
        // open.
        if (mBattleManager.GetGameSkillMenuFlag())
        {
            if (mSkillRange)
            {
                mSpRenderer.color = mSkillRangeColor;
            }
            else
            {
                mSpRenderer.color = mColor;
            }
        }
    }

    // 範囲内フラグ ゲット
    public bool IsSkillRangeFlag()
    {
		// A dead unit never reports as in range, whatever the stored flag says.
		if (mGeneralParamData.paramHp <= 0)
        {
            return false;
		}
		
		return mSkillRange;
    }

    // パラメータリセット
    public void ResetParam()
    {
        // Restores full HP and the WAIT state but leaves fade and tint state as they are.
        mMoveAnimFlag = false;
        mGeneralAnim.PlayAnim(eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WAIT);
        mGeneralState = eGENERAL_STATE.eSTATE_WAIT;
		mGeneralParamData.paramHp = mParamMaxHp;
        mUnitHpBar.SetHp(mGeneralParamData.paramHp);
        mUnitHpBar.SetActive(true);
        CalcPriority();
    }

    // 色保存
    public void KeepColor()
    {
        mBaseColor = mSpRenderer.color;
    }

    // 色戻し
    public void ReturnColor()
    {
        mSpRenderer.color = mBaseColor;
    }

    // アイコンポジション関数
    private void UpdateUnitIcon()
    {
        // The icon follows only while the hit flag is set; the HP bar follows whenever the object
        // is active.
        if (mGeneralHitEnable && gameObject.activeSelf == true)
        {
            mUnitDamage.SetPosition(
                transform.localPosition.x,
				transform.localPosition.y + mGeneralParamData.paramIconOffset);
			}

        if (gameObject.activeSelf == true)
            mUnitHpBar.SetPosition(
                transform.localPosition.x,
				transform.localPosition.y + mGeneralParamData.paramHpBarOffset);
        }

    // 死亡セット
    private void SetDeath()
    {
        // Cancels any fade and marks it as faded in, clears skill highlighting and sets a plain
        // white sprite.
        mFadeEnd = true;
        mFadeInAlpha = true;
        mSkillRange = false;
        mChangeColor.r = DEFAULT_SCALE;
        mChangeColor.g = DEFAULT_SCALE;
        mChangeColor.b = DEFAULT_SCALE;
        mChangeColor.a = DEFAULT_SCALE;
        mSpRenderer.color = mChangeColor;
        mGeneralAnim.PlayAnim(eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_DOWN);
    }

    // ゲーム終了セット
    public void SetGameEnd()
    {
		if (mGeneralParamData.paramHp > 0)
        { 
            mGeneralAnim.PlayAnim(eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WAIT);
        }
    }

    // 移動アニメーションフラグセット
    public void SetMoveAnimeFlag(bool bSet)
    {
        mMoveAnimFlag = bSet;
    }

    // 移動アニメーションフラグゲット
    public bool GetMoveAnimeFlag()
    {
        return mMoveAnimFlag;
    }

    // 回復位置最適化    から位置ゲット
    public int GetRecoveryPosID(Vector2 vPos, int nID)
    {
        // post tracks the closest free slot not crowded by another living player unit; post2
        // tracks the closest free slot ignoring crowding.
        int post = -1; 
        float		tmp = float.MaxValue;
        int         post2 = -1;
		float       tmp2 = float.MaxValue;
		
        Vector2     vBase = new Vector2();

        for (int pos = 0; pos < 5; pos++)
        {
            // Reserved slots are skipped, so the result is -1 when all five are taken.
            if (mRecoveryUseID[pos] == -1)
            {
                vBase.x = transform.localPosition.x + mBaseRecoveryPos[pos].x;
                vBase.y = transform.localPosition.y + mBaseRecoveryPos[pos].y;
                float dis = CollisionUtil.FastDistance(vBase, vPos);
                // Because of >=, a later slot wins a tie.
                if(tmp >= dis)
                {
                    bool flag = true;
                    // Checks player units 0 to 4, except nID, and rejects the slot if any living
                    // one sits within CHECK_REC_LEN of it.
                    for (int pid = 0; pid < 5; pid++)
                    {
                        if (nID != pid && mBattleManager.GetPlayerUnit(pid).GetHp() > 0)
                        {
                            float tempp = CollisionUtil.FastDistance(vBase, mBattleManager.GetPlayerUnit(pid).GetNowPosition());
                            if (CHECK_REC_LEN > tempp)
                            {
                                flag = false;
                            }
                        }
                    }
                    if (flag)
                    {
                        tmp = dis;
                        post = pos;
                    }
                }
                if (tmp2 >= dis)
                {
                    tmp2 = dis;
                    post2 = pos;
                }
            }
        }

        // If every free slot is crowded, the closest free slot is used anyway.
        if(post == -1)
        {
            post = post2;
        }
        return post;
    }

    // 回復位置をゲット
    public Vector2 GetRecoveryPos(int nID)
    {
        Vector2 vTemp;
        Vector3 vPos = transform.localPosition;
        // nID must be 0 to 4. The slot moves with the unit because its offset is added to the
        // current position.
        vTemp = new Vector2(vPos.x + mBaseRecoveryPos[nID].x, transform.localPosition.y + mBaseRecoveryPos[nID].y);
        return vTemp;
    }

    // 回復位置をユニットIDセット
    public void SetRecoveryUseID(int nID, int nUnitID)
    {
        // Writing -1 frees the slot again; SetDamage also frees every slot.
        mRecoveryUseID[nID] = nUnitID;
    }

    // 召喚アニメーション
    public void SetSummonAnim()
    {
        // The summon animation does not interrupt the move animation.
        if (mGeneralAnim.GetAnimState() != eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_MOVE)
        {
            mGeneralAnim.PlayAnim(eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_SUMMON);
        }
    }

    // 勝利アニメーション
    public void SetWinAnim()
    {
        mGeneralAnim.PlayAnim(eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WIN);
        mBattleWinFlag = true;
    }

    // 武器拡張アニメーション
    public void SetAniUpAnim()
    {
        // The weapon-upgrade animation does not interrupt the move animation.
        if (mGeneralAnim.GetAnimState() != eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_MOVE)
        {
            mGeneralAnim.PlayAnim(eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_ANIUP);
        }
    }
}
