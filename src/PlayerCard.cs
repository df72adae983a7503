/*
 * Drives one unit card in the battle hand, the one for slot mCardID, and reads all its state from
 * BattleManager_Script. Start hides the gauges and clones this slot's element-wave particle if one
 * exists. It then either fills in the character, job and frame art or, for an empty slot, hides
 * the card parts and disables the collider, and finally reports SetCardInitEnd. While the card is
 * enabled, Update runs CheckSelectActive for the gauges, skill-ready effect and tint, CalcWaitTime
 * for the cooldown overlay, and CheckParamUpdate for the level, cost and HP numbers. OnPress, on
 * release over the card, summons the unit or, if it is already summoned, levels it up.
 */
using Battle;
using UnityEngine;

public class PlayerCard : MonoBehaviour
{
    private const int BTN_MAX = 6;
    private const int LEVEL_DRAW_L = 10;
    private const int CHECK_VAL0 = 1000;
    private const int CHECK_VAL1 = 100;
    private const int CHECK_VAL2 = 10;
    /// <summary>
    /// Darkest tint value: the floor of the low-HP pulse and the grey used when the cost cannot be
    /// paid.
    /// </summary>
    private const float RED_COLOR_VAL = 0.5f;
    /// <summary>
    /// Tint change per frame; a full swing between 1.0 and 0.5 takes 20 frames.
    /// </summary>
    private const float ADD_COLOR_VAL = 0.025f;
    /// <summary>
    /// HP fraction below which the card pulses red: with max HP 500, that means under 100 HP.
    /// </summary>
    private const float RATE_RED_HP = 0.2f;

    /// <summary>
    /// Indexed by (int)eELEMENT_TYPE in SetElementType; a value outside 0..4 throws
    /// IndexOutOfRangeException.
    /// </summary>
    private string[] FRAME_NAME_TBL =
    {
        "tx_cardframe_r",
        "tx_cardframe_b",
        "tx_cardframe_g",
        "tx_cardframe_y",
        "tx_cardframe_p"
    };

    /// <summary>
    /// Indexed by (int)eARMY_TYPE in SetArmyType; it has six entries, 0..5.
    /// </summary>
    private string[] JOB_NAME_TBL =
    {
        "tx_job_soldier",
        "tx_job_spear",
        "tx_job_bow",
        "tx_job_knight",
        "tx_job_magic",
        "tx_job_shield"
    };

    public BattleManager_Script mBattleManager;
    public int mCardID;

    public ScoreManager mCardLvSocre;
    public ScoreManager mCardCostSocre;
    public ScoreManager mCardHpScore;

    public CardSkillMax mCardSkillMax;

    public UISprite mBlackSprite;
    public UISprite mSkillSprite;
    public UISprite mFrameSprite;
    public UISprite mJobSprite;
    public UI2DSprite mChrSprite;

    public GameObject mCardChr;
    public GameObject mUiCameraObj;
    public GameObject mCardBlack;
    public GameObject mLifeFrameObj;
    public GameObject mLifeGaugeObj;
    public GameObject mSkillGaugeObj;
    public GameObject mNotSpObj;
    public GameObject mNoCardObj;
    public GameObject mCardLvObj;
    public GameObject mCardCostObj;
    public GameObject mCardJobObj;
    public GameObject mCardFrameObj;
    public GameObject mMaxObj;

    private Camera mUiCamera;
    private GameObject mElementWaveObj;
    private ParticleSystem mElementWaveParticle;

    private BoxCollider mBoxCollider;
    private Ray mBoxRay;

    private UIWidget mUiWidgetChr;
    private Color mColor;
    private Vector3 mLifeScale;
    private Vector3 mTouchPos;

    /// <summary>
    /// Last values pushed to the display, compared each frame so the widgets are touched only on a
    /// change. Start sets them to -1, so any first reading of 0 or more differs.
    /// </summary>
    private int mCardLvVal;
    private int mCardCostVal;
    private int mCardHpVal;
    private int mLifeVal;
    private int mSkillVal;

    /// <summary>
    /// Current green and blue tint level, kept between RED_COLOR_VAL and 1.0 by the clamps in
    /// CheckSelectActive.
    /// </summary>
    private float mCardRedVal;

    /// <summary>
    /// Whether the cooldown overlay is shown, so SetActive is called only when that changes.
    /// </summary>
    private bool mWaitFlag;
    /// <summary>
    /// Direction of the low-HP pulse: false while darkening toward RED_COLOR_VAL, true while
    /// brightening back to 1.0.
    /// </summary>
    private bool mRedFlag;
    private bool mEnable;
    /// <summary>
    /// Set when skill points reach max so sound 27 plays once, and cleared whenever the points fall
    /// below max.
    /// </summary>
    private bool mMaxSeFlag;

    // Use this for initialization
    void Start()
    {
        mUiCamera = mUiCameraObj.GetComponent<Camera>();

        mLifeFrameObj.SetActive(false);
        mLifeGaugeObj.SetActive(false);
        mSkillGaugeObj.SetActive(false);
        mNotSpObj.SetActive(false);
        mCardLvObj.SetActive(false);

        mCardLvSocre.OffVisible();
        mCardHpScore.OffVisible();

        mBoxCollider = GetComponent<BoxCollider>();

        mUiWidgetChr = mCardChr.GetComponent<UIWidget>();

        mColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        mLifeScale = new Vector3(1.0f, 1.0f, 1.0f);

        mTouchPos = new Vector3();

        // The element-wave effect is optional per slot. When it is absent, mElementWaveObj stays
        // null and the skill-ready badge shows directly.
        if(mBattleManager.mBattleRoot.mElementWaveObj[mCardID] != null)
        {
            mElementWaveObj = Instantiate(mBattleManager.mBattleRoot.mElementWaveObj[mCardID]) as GameObject;
            mElementWaveParticle = mElementWaveObj.GetComponent<ParticleSystem>();
            mElementWaveObj.transform.parent = this.transform;
            mElementWaveObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            mElementWaveObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            mElementWaveObj.SetActive(false);
        }

        mCardLvVal = -1;
        mCardCostVal = -1;
        mCardHpVal = -1;
        mCardRedVal = 1.0f;
        mLifeVal = -1;
        mSkillVal = -1;
        mWaitFlag = false;
        mRedFlag = false;
        mMaxSeFlag = false;

        mCardSkillMax.SetActive(false);

        // A paramID of -1 or lower marks an empty slot.
        if(mBattleManager.mBattleRoot.mPlayerArmyParam[mCardID].paramID > -1)
        {
            mNoCardObj.SetActive(false);
            SetChr(mBattleManager.mBattleRoot.mPlayerSprite[mCardID]);
            SetArmyType(mBattleManager.GetPlayerUnit(mCardID).GetArmyType());
            mCardSkillMax.SetArmyType(mBattleManager.GetPlayerUnit(mCardID).GetArmyType());
            SetElementType(mBattleManager.GetPlayerUnit(mCardID).GetElementType());
            // Called here so level, cost and HP show at once instead of waiting for the first
            // Update.
            CheckParamUpdate();
            mEnable = true;
        }
        else
        {
            mCardCostSocre.OffVisible();
            mCardCostObj.SetActive(false);
            mCardJobObj.SetActive(false);
            mCardFrameObj.SetActive(false);
            // With the collider disabled, the raycast in CheckOnButton cannot hit, and mEnable
            // false stops Update.
            mBoxCollider.enabled = false;
            mEnable = false;
        }

        mCardBlack.SetActive(false);

        // Both filled and empty slots report that setup has finished.
        mBattleManager.SetCardInitEnd(mCardID);
    }

    // Update is called once per frame
    void Update()
    {
        if(mEnable == true)
        {
            CheckSelectActive();
            CalcWaitTime();
            CheckParamUpdate();
        }
    }

    void CheckSelectActive()
    {
        // lb_OnFlag only gates the skill-ready effect. It is false during a skill, a pause or a
        // continue prompt, and once a result is decided.
        bool lb_OnFlag = true;
        if(mBattleManager.GetGameSkillFlag() == true
           || mBattleManager.GetGamePauseFlag() == true
           || mBattleManager.GetContinueFlag() == true
           || mBattleManager.GetQuestResultType() != eRESULT_TYPE.eNO_RESULT)
        {
            lb_OnFlag = false;
        }

        int li_Hp = mBattleManager.GetPlayerUnit(mCardID).GetHp();
        int li_MaxHp = mBattleManager.GetPlayerUnit(mCardID).GetMaxHp();
        int li_SkillPoint = mBattleManager.GetBattleSkillPoint(mCardID);
        int li_SkillPointMax = mBattleManager.GetBattleSkillPointMax(mCardID);
        float lf_HpRate = 0.0f;
        float lf_SkillRate = 0.0f;

        // Falling below max re-arms the one-shot skill-ready sound.
        if(li_SkillPoint != li_SkillPointMax)
        {
            mMaxSeFlag = false;
        }

        if(li_Hp > 0)
        {
            // Example: 150 of 500 HP gives 0.3, which becomes the gauge's x scale.
            lf_HpRate = ((float)li_Hp / (float)li_MaxHp);
            // The skill rate stays 0 when points are 0 or less.
            if(li_SkillPoint > 0)
            {
                lf_SkillRate = ((float)li_SkillPoint / (float)li_SkillPointMax);
            }

            // Records whether the gauges were already visible. If they were hidden, as after HP 0
            // or at the start, the scale and fill below are refreshed even when the values match
            // the cache.
            bool lb_Change = mLifeFrameObj.activeSelf;
            mLifeFrameObj.SetActive(true);
            mLifeGaugeObj.SetActive(true);
            mSkillGaugeObj.SetActive(true);
            mCardLvObj.SetActive(true);
            mCardLvSocre.CalcVisible();
            mCardHpScore.CalcVisible();

            if(mLifeVal != li_Hp || lb_Change == false)
            {
                mLifeVal = li_Hp;
                mLifeScale.x = lf_HpRate;
                mLifeGaugeObj.transform.localScale = mLifeScale;
            }

            if(mSkillVal != li_SkillPoint || lb_Change == false)
            {
                mSkillVal = li_SkillPoint;
                mSkillSprite.fillAmount = lf_SkillRate;
            }

            // Skill-ready sequence: with no wave effect the badge appears at once. Otherwise the
            // wave plays first; once the particle time reaches its duration (within 0.001), the
            // wave is hidden and the badge shown.
            if((li_SkillPoint == li_SkillPointMax) && (lb_OnFlag == true))
            {
                if(mMaxSeFlag == false)
                {
                    mMaxSeFlag = true;
                    mBattleManager.GetAudioManager().PlaySe(27);
                }
                if(mElementWaveObj == null)
                {
                    if(!mCardSkillMax.IsActive())
                    {
                        mCardSkillMax.SetActive(true);
                    }
                }
                else if(!mElementWaveObj.activeSelf && !mCardSkillMax.IsActive())
                {
                    mElementWaveObj.SetActive(true);
                }
                else if(mElementWaveObj.activeSelf && mElementWaveParticle.time >= mElementWaveParticle.duration - 0.001f)
                {
                    mElementWaveObj.SetActive(false);
                    mCardSkillMax.SetActive(true);
                }
            }
            else
            {
                // Points not at max, or the effect suppressed by lb_OnFlag: the wave and the badge
                // are both hidden.
                if(mElementWaveObj != null && mElementWaveObj.activeSelf)
                {
                    mElementWaveObj.SetActive(false);
                }
                if(mCardSkillMax.IsActive())
                {
                    mCardSkillMax.SetActive(false);
                }
            }
        }
        else
        {
            // HP 0 or below: the gauges, numbers and skill-ready effects are hidden.
            mLifeVal = li_Hp;
            mSkillVal = li_SkillPoint;
            mLifeFrameObj.SetActive(false);
            mLifeGaugeObj.SetActive(false);
            mSkillGaugeObj.SetActive(false);
            mCardLvObj.SetActive(false);
            if(mElementWaveObj != null)
            {
                mElementWaveObj.SetActive(false);
            }
            mCardSkillMax.SetActive(false);
            mCardLvSocre.OffVisible();
            mCardHpScore.OffVisible();
        }
        
        // When the cost is affordable, the tint reflects HP. Otherwise the card is greyed to 0.5
        // and the not-enough marker is shown.
        if(mBattleManager.GetArmyCost(mCardID) <= mBattleManager.GetCostCount())
        {
            mNotSpObj.SetActive(false);
            if(li_Hp > 0)
            {
                // At 20% HP or above, the tint eases back to white.
                if(lf_HpRate >= RATE_RED_HP)
                {
                    mCardRedVal += ADD_COLOR_VAL;
                    if(mCardRedVal >= 1.0f)
                    {
                        mCardRedVal = 1.0f;
                        mRedFlag = false;
                    }
                }
                else
                {
                    // Below 20% HP, green and blue pulse down 0.025 per frame to 0.5 and then back
                    // up to 1.0, a 40-frame cycle. Red stays at 1, so the card flashes red.
                    if(mRedFlag == false)
                    {
                        mCardRedVal -= ADD_COLOR_VAL;
                        if(mCardRedVal <= RED_COLOR_VAL)
                        {
                            mCardRedVal = RED_COLOR_VAL;
                            mRedFlag = true;
                        }
                    }
                    else
                    {
                        mCardRedVal += ADD_COLOR_VAL;
                        if(mCardRedVal >= 1.0f)
                        {
                            mCardRedVal = 1.0f;
                            mRedFlag = false;
                        }
                    }
                }
                mColor.r = 1.0f;
                mColor.g = mCardRedVal;
                mColor.b = mCardRedVal;
            }
            else
            {
                // A dead unit's card fades back to plain white from any pulse level.
                mLifeVal = 0;
                mLifeFrameObj.SetActive(false);
                mLifeGaugeObj.SetActive(false);
                mSkillGaugeObj.SetActive(false);
                mCardLvObj.SetActive(false);
                mCardLvSocre.OffVisible();
                mCardHpScore.OffVisible();
                mCardRedVal += ADD_COLOR_VAL;
                if(mCardRedVal >= 1.0f)
                {
                    mCardRedVal = 1.0f;
                }
                mColor.r = mCardRedVal;
                mColor.g = mCardRedVal;
                mColor.b = mCardRedVal;
                mRedFlag = false;
            }
        }
        else
        {
            mNotSpObj.SetActive(true);
            mColor.r = RED_COLOR_VAL;
            mColor.g = RED_COLOR_VAL;
            mColor.b = RED_COLOR_VAL;
            // Resetting the pulse makes it restart from full brightness once the cost is
            // affordable again.
            mCardRedVal = 1.0f;
            mRedFlag = false;
        }
        mUiWidgetChr.color = mColor;
    }

    void CalcWaitTime()
    {
        // A remaining wait above 0.01 shows the black overlay, filled to GetArmyRate; the flag
        // keeps SetActive from running every frame.
        if(mBattleManager.GetArmyWait(mCardID) > 0.01f)
        {
            if(mWaitFlag == false)
            {
                mCardBlack.SetActive(true);
                mWaitFlag = true;
            }
            mBlackSprite.fillAmount = mBattleManager.GetArmyRate(mCardID);
        }
        else
        {
            if(mWaitFlag == true)
            {
                mCardBlack.SetActive(false);
                mWaitFlag = false;
            }
        }
    }

    /// <summary>
    /// Acts only on release (pressed false) and outside the tutorial. The pointer must still be
    /// over this card, game start setup must be done, and no skill, skill menu, continue prompt or
    /// result may be active.
    /// </summary>
    void OnPress(bool pressed)
    {
        if(mBattleManager.IsTutorialFlag() == true) return;

        if(mBattleManager.GetContinueFlag() == false
           && mBattleManager.GetGameSkillMenuFlag() == false
           && mBattleManager.GetGameSkillFlag() == false
           && mBattleManager.IsGameStartInitEnd() == true
           && mBattleManager.GetQuestResultType() == eRESULT_TYPE.eNO_RESULT
           && pressed == false
           && CheckOnButton() == true)
        {
            // A tap on a card whose unit is not summoned starts the timer if needed and summons; a
            // tap on a summoned card tries a level-up.
            if(mBattleManager.IsSummonUnit(mCardID) == false)
            {
                if(mBattleManager.GetTimerManager().IsStartFlag() == false)
                {
                    mBattleManager.GetTimerManager().TimerStart();
                }
                mBattleManager.GameStartTime();
                mBattleManager.SetSelectCard(mCardID);
                // Summon x is the negated panel x minus 250, so with panel x -400 the unit spawns
                // at 150; y is fixed at 28. A failed summon plays sound 25.
                if(mBattleManager.SummonUnit(-mBattleManager.GetPanelMainTransform().localPosition.x-250.0f, 28.0f) == false)
                {
                    mBattleManager.GetAudioManager().PlaySe(25);
                }
            }
            else
            {
                if(mBattleManager.SetUnitLevelUp(mCardID) == true)
                {
                    mBattleManager.GetAudioManager().PlaySe(10);
                    // A successful level-up plays sound 10 and UI particle 3 at the card's local
                    // position.
                    mBattleManager.GetEffectManager().OneShotUIParticle(3, transform.localPosition.x, transform.localPosition.y, false);
                }
                else
                {
                    mBattleManager.GetAudioManager().PlaySe(25);
                }
            }
        }
    }

    /// <summary>
    /// Casts a ray from the UI camera through the screen position of pointer 0. Collider.Raycast
    /// tests only this card's collider, so other colliders cannot block the hit.
    /// </summary>
    bool CheckOnButton()
    {
        mTouchPos.x = BattleInput.GetPositionX(0);
        mTouchPos.y = BattleInput.GetPositionY(0);
        mTouchPos.z = 0.0f;
        
        mBoxRay = mUiCamera.ScreenPointToRay(mTouchPos);
        RaycastHit lo_BoxHit;
        if(mBoxCollider.Raycast(mBoxRay, out lo_BoxHit, Mathf.Infinity))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each value is pushed to its ScoreManager only when it differs from the cached one.
    /// </summary>
    void CheckParamUpdate()
    {
        int li_CardLv = mBattleManager.GetBattleCardLv(mCardID);

        if(mCardLvVal != li_CardLv)
        {
            mCardLvVal = li_CardLv;
            // From level 30 up, the number is hidden and the MAX object shown instead.
            if(mCardLvVal < 30)
            {
                mCardLvSocre.SetScore(mCardLvVal);
                mMaxObj.SetActive(false);
            }
            else
            {
                mCardLvSocre.OffVisible();
                mMaxObj.SetActive(true);
            }
        }

        int li_CardCost = mBattleManager.GetBattleCardCost(mCardID);

        if(mCardCostVal != li_CardCost)
        {
            mCardCostVal = li_CardCost;
            mCardCostSocre.SetScore(mCardCostVal);
        }

        int li_CardHp = mBattleManager.GetPlayerUnit(mCardID).GetHp();
        // Negative HP is displayed as 0.
        if(li_CardHp < 0)
        {
            li_CardHp = 0;
        }

        if(mCardHpVal != li_CardHp)
        {
            mCardHpVal = li_CardHp;
            mCardHpScore.SetScore(mCardHpVal);
        }
    }

    public void SetElementType(eELEMENT_TYPE eType)
    {
        mFrameSprite.spriteName = FRAME_NAME_TBL[((int)eType)];
        mFrameSprite.MakePixelPerfect();
    }

    public void SetArmyType(eARMY_TYPE eType)
    {
        mJobSprite.spriteName = JOB_NAME_TBL[((int)eType)];
        mJobSprite.MakePixelPerfect();
    }

    /// <summary>
    /// MakePixelPerfect resizes the widget to the new sprite's native size.
    /// </summary>
    public void SetChr(Sprite set)
    {
        mChrSprite.sprite2D = set;
        mChrSprite.MakePixelPerfect();
    }

}
