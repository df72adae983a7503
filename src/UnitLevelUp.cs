/*
 * Runs the post-battle experience screen: it shows up to four party members' cards, animates the
 * player's rank gauge and each card's level gauge from before-battle to after-battle values, then
 * steps through detail popups. OnEnable resets every field and lays out the card frames. Update
 * then walks a state machine: it waits for the battle manager's IsEndClearConnect, calls
 * InitLevelUp (which calls CalcExp) once, and runs CheckLvUpEffect every frame until the gauges
 * settle or the screen is tapped. Later taps open UserLevelUpDetail and then UnitLevelUpDetail
 * once per levelled card, and the last tap swaps the level-up object for the result object.
 */
using Battle;
using System.Collections.Generic;
using UnityEngine;

public class UnitLevelUp : MonoBehaviour
{
    /// <summary>
    /// Screen states in the order Update moves through them. START lasts one frame, WAIT waits for
    /// IsEndClearConnect, LVUP animates the gauges, and TAP waits for the first tap. USER_LVUP and
    /// UNIT_LVUP show the popups, and UNIT_LVUP_RESET bridges from one card popup to the next.
    /// </summary>
    private enum eLEVELUP_STATE
    {
        eSTATE_START = 0,
        eSTATE_WAIT,
        eSTATE_LVUP,
        eSTATE_TAP,
        eSTATE_USER_LVUP,
        eSTATE_UNIT_LVUP,
        eSTATE_UNIT_LVUP_RESET,

        eSTATE_NUM
    }

    public BattleManager_Script mBattleManager;
    public GameObject mNormalTitleObj;
    public GameObject mRaidTitleObj;
    public GameObject mMissFaceObj;
    public UILabel mUserExpLabel;
    public UILabel mUserRankLabel;
    public GameObject mUserGage;
    public GameObject mUserGageFrame;
    public GameObject mRankUpObj;
    public GameObject mBlackFrontObj;
    public GameObject mResBgObj;
    public UserLevelUpDetail mUserLevelUpDtObj;
    public UnitLevelUpDetail mUnitLevelUpDtObj;
    /// <summary>
    /// The length of mLvUpFrameObj sizes every per-slot array below. Those arrays, the UI arrays
    /// and mExpGage are indexed by display slot, which is the packed position of a present party
    /// member, not its party slot.
    /// </summary>
    public GameObject[] mLvUpFrameObj;
    public GameObject[] mLvUpObj;
    public GameObject[] mExpGage;
    public UI2DSprite[] mChrSprite;
    public UISprite[] mJobSprite;
    public UISprite[] mElementSprite;
    public UILabel[] mLevelNowLabel;
    public UILabel[] mLevelMaxLabel;

    /// <summary>
    /// Number of frames the gauge and experience animations are spread over: each per-frame step is
    /// a total change divided by 30, so an uninterrupted animation takes about 30 Update calls.
    /// </summary>
    private const float GAGE_COUNT_MAX = 30.0f;

	/// <summary>
	/// Player rank gauge: base and next are the before and after fill rates from the battle
	/// manager, and mAddGageVal is the per-frame step. mGageRate is the value currently drawn, and
	/// it wraps past 1.0 once per rank gained.
	/// </summary>
	private float mBaseGageVal;
    private float mNextGageVal;
    private float mAddGageVal;
    private float mGageRate;

    /// <summary>
    /// Ranks the player gained, and how many of them the animation has shown so far; the rank label
    /// is the before rank plus the shown count.
    /// </summary>
    private int mUserLevelUpCount;
    private int mUserLevelNowCount;

    /// <summary>
    /// Experience counter shown as "+N": mExpCalcVal accumulates mExpAddVal as a float, and mExpVal
    /// is its truncated value, clamped to dataContainer.GetExp once reached.
    /// </summary>
    private int mExpVal;
    private float mExpAddVal;
    private float mExpCalcVal;

    /// <summary>
    /// Per display slot: levels before (mLevelNow, raised as the animation passes each level),
    /// after and max, plus levels to gain and levels counted so far. The gauge arrays hold the
    /// before, after, current and per-frame step values.
    /// </summary>
    private int[] mGetExp;
    private int[] mLevelNowCount;
    private int[] mLevelUpCount;
    private int[] mLevelMax;
    private int[] mLevelNext;
    private int[] mLevelNow;
    private float[] mGageBaseRate;
    private float[] mGageNextRate;
    private float[] mGageNowRate;
    private float[] mAddGageRate;
    private Vector3[] mGageScale;

    private int mActiveCount;

    /// <summary>
    /// Set by CalcExp when the player ranked up; it sends the first tap to the user rank popup.
    /// </summary>
    private bool mUserLevelUpNextFlag;
    /// <summary>
    /// Indexed by party slot 0 to 3, not by display slot. A true entry marks a card whose popup is
    /// still to be shown, and mUnitLevelUpDataID holds that card's display slot.
    /// </summary>
    private bool[] mUnitLevelUpNextFlag;
    private int[] mUnitLevelUpDataID;
    /// <summary>
    /// Popups shown so far, compared with the number of cards that levelled; the screen ends when
    /// the two match.
    /// </summary>
    private int mUnitLevelUpCount;
    private int mUnitLevelUpNum;

    private eLEVELUP_STATE mState = eLEVELUP_STATE.eSTATE_START;

    /// <summary>
    /// Indexed by the player unit's element type cast to int, so that value must stay within these
    /// five entries.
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
    /// Indexed by the unit's army type cast to int, so that value must stay within these six
    /// entries.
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
    

	// Use this for initialization
	void OnEnable()
    {
        // The normal title is the default. The raid title and miss face replace it only for a
        // subjugation whose raid was not cleared, which is the same condition that skips the clear
        // voice in InitLevelUp.
        this.mNormalTitleObj.SetActive(true);
        this.mRaidTitleObj.SetActive(false);
        this.mMissFaceObj.SetActive(false);
        if ((mBattleManager.GetSubjugationFlag()) && (!mBattleManager.GetRaidClear()))
        {
            this.mNormalTitleObj.SetActive(false);
            this.mRaidTitleObj.SetActive(true);
            this.mMissFaceObj.SetActive(true);
        }
        this.mResBgObj.SetActive(true);

        // Labels stay blank through the WAIT state until CalcExp and InitLevelUp fill them.
        this.mUserExpLabel.text = string.Empty;
        this.mUserRankLabel.text = string.Empty;
        
        for ( int i = 0 ; i < this.mLevelNowLabel.Length ; i++ )
        {
            this.mLevelNowLabel[i].text = string.Empty;
        }

        for (int i = 0; i < this.mLevelMaxLabel.Length; i++)
        {
            this.mLevelMaxLabel[i].text = string.Empty;
        }

        this.mBaseGageVal = 0f;
        this.mNextGageVal = 0f;
        this.mAddGageVal = 0.0f;
        this.mGageRate = 0.0f;

        this.mUserLevelUpCount = 0;
        this.mUserLevelNowCount = 0;

        this.mExpVal = 0;
        this.mExpAddVal = 0.0f;
        this.mExpCalcVal = 0f;

        this.mGetExp = new int[this.mLvUpFrameObj.Length];
        this.mLevelNowCount = new int[this.mLvUpFrameObj.Length];
        this.mLevelUpCount = new int[this.mLvUpFrameObj.Length];
        this.mLevelMax = new int[this.mLvUpFrameObj.Length];
        this.mLevelNext = new int[this.mLvUpFrameObj.Length];
        this.mLevelNow = new int[this.mLvUpFrameObj.Length];
        this.mGageBaseRate = new float[this.mLvUpFrameObj.Length];
        this.mGageNextRate = new float[this.mLvUpFrameObj.Length];
        this.mGageNowRate = new float[this.mLvUpFrameObj.Length];
        this.mAddGageRate = new float[this.mLvUpFrameObj.Length];
        this.mGageScale = new Vector3[this.mLvUpFrameObj.Length];

        this.mUserLevelUpNextFlag = false;

        // The unit flag arrays always have four entries, one per party slot, whatever the length
        // of mLvUpFrameObj.
        this.mUnitLevelUpNextFlag = new bool[4];

        this.mUnitLevelUpDataID = new int[4];

        this.mUnitLevelUpCount = 0;
        this.mUnitLevelUpNum = 0;

        // ChrCount packs present members into display slots 0, 1, 2 and so on. Slots with no
        // player sprite are skipped, so filled party slots 0 and 2 become display slots 0 and 1.
        // InitLevelUp repeats the same skip so its indices match.
        int ChrCount = 0;
        for (int i = 0; i < 4; i++)
        {
            this.mUnitLevelUpNextFlag[i] = false;
            this.mUnitLevelUpDataID[i] = 0;
            if ( mBattleManager.mBattleRoot.mPlayerSprite[i] != null )
            {
                this.mChrSprite[ChrCount].sprite2D = mBattleManager.mBattleRoot.mPlayerSprite[i];
                this.mChrSprite[ChrCount].MakePixelPerfect();

                this.mJobSprite[ChrCount].spriteName = this.JOB_NAME_TBL[(int)mBattleManager.GetPlayerUnit(i).GetArmyType()];
                this.mJobSprite[ChrCount].MakePixelPerfect();

                this.mElementSprite[ChrCount].spriteName = this.FRAME_NAME_TBL[(int)mBattleManager.GetPlayerUnit(i).GetElementType()];
                this.mElementSprite[ChrCount].MakePixelPerfect();

                ChrCount++;
            }
        }

        Vector3 vPos = new Vector3();
        float fX;
        // The frames are laid out for four cards, and fewer cards are recentred by moving the
        // first frames. With frames at x -300, -100, 100 and 300, one card puts frame 0 at the
        // midpoint of frames 1 and 2 (x 0) and keeps its own y and z.
        if (ChrCount == 1)
        {
            fX = this.mLvUpFrameObj[2].transform.localPosition.x;
            fX = fX - this.mLvUpFrameObj[1].transform.localPosition.x;
            fX = fX * 0.5f;
            fX = fX + this.mLvUpFrameObj[1].transform.localPosition.x;
            vPos = this.mLvUpFrameObj[0].transform.localPosition;
            vPos.x = fX;
            this.mLvUpFrameObj[0].transform.localPosition = vPos;
        }
        else if(ChrCount == 2)
        {
            // Two cards take the exact positions of frames 1 and 2, which are -100 and 100 in the
            // example.
            vPos = this.mLvUpFrameObj[1].transform.localPosition;
            this.mLvUpFrameObj[0].transform.localPosition = vPos;
            vPos = this.mLvUpFrameObj[2].transform.localPosition;
            this.mLvUpFrameObj[1].transform.localPosition = vPos;
        }
        else if(ChrCount == 3)
        {
            // Three cards sit at the midpoints of neighbouring frames (-200, 0 and 200 in the
            // example), taking y and z from the next frame. Each midpoint reads frames that have
            // not moved yet, so the order from 0 to 2 matters.
            vPos = this.mLvUpFrameObj[1].transform.localPosition;
            vPos.x = vPos.x - this.mLvUpFrameObj[0].transform.localPosition.x;
            vPos.x = vPos.x * 0.5f;
            vPos.x = vPos.x + this.mLvUpFrameObj[0].transform.localPosition.x;
            this.mLvUpFrameObj[0].transform.localPosition = vPos;

            vPos = this.mLvUpFrameObj[2].transform.localPosition;
            vPos.x = vPos.x - this.mLvUpFrameObj[1].transform.localPosition.x;
            vPos.x = vPos.x * 0.5f;
            vPos.x = vPos.x + this.mLvUpFrameObj[1].transform.localPosition.x;
            this.mLvUpFrameObj[1].transform.localPosition = vPos;

            vPos = this.mLvUpFrameObj[3].transform.localPosition;
            vPos.x = vPos.x - this.mLvUpFrameObj[2].transform.localPosition.x;
            vPos.x = vPos.x * 0.5f;
            vPos.x = vPos.x + this.mLvUpFrameObj[2].transform.localPosition.x;
            this.mLvUpFrameObj[2].transform.localPosition = vPos;
        }

        // The player gauge and rank-up marker stay hidden until InitLevelUp shows the gauge.
        mUserGageFrame.SetActive(false);
        mRankUpObj.SetActive(false);

        for (int i = 0; i < this.mLvUpFrameObj.Length; i++)
        {
            this.mGetExp[i] = 0;
            this.mLevelNowCount[i] = 0;
            this.mLevelUpCount[i] = 0;
            this.mLevelMax[i] = 0;
            this.mLevelNext[i] = 0;
            this.mLevelNow[i] = 0;
            this.mGageBaseRate[i] = 0.0f;
            this.mGageNextRate[i] = 0.0f;
            this.mGageNowRate[i] = 0.0f;
            this.mAddGageRate[i] = 0.0f;
            this.mGageScale[i].x = 0.0f;
            this.mGageScale[i].y = 1.0f;
            this.mGageScale[i].z = 1.0f;
            this.mLvUpFrameObj[i].SetActive(false);
            this.mLvUpObj[i].SetActive(false);
        }

        this.mActiveCount = 0;

        this.mState = eLEVELUP_STATE.eSTATE_START;
	}

    // Update is called once per frame
    void Update()
    {
        // The final tap in TAP, USER_LVUP or UNIT_LVUP hides the level-up object and shows the
        // result object without changing mState.
        switch (mState)
        {
            case eLEVELUP_STATE.eSTATE_START:
                {
                    this.mState = eLEVELUP_STATE.eSTATE_WAIT;
                }
            break;
            case eLEVELUP_STATE.eSTATE_WAIT:
                {
                    // Nothing is initialised until IsEndClearConnect returns true. InitLevelUp
                    // then runs exactly once, reading the before and after values from the battle
                    // manager and dataContainer.
                    if ( mBattleManager.IsEndClearConnect() )
                    {
                        InitLevelUp();
                        this.mState = eLEVELUP_STATE.eSTATE_LVUP;
                    }
                }
                break;
        case eLEVELUP_STATE.eSTATE_LVUP:
            {
                // CheckLvUpEffect returns true once every gauge has settled, or when a tap snaps
                // them all to their final values.
                if (this.CheckLvUpEffect())
                {
                    this.mState = eLEVELUP_STATE.eSTATE_TAP;
                }
            }
            break;
        case eLEVELUP_STATE.eSTATE_TAP:
            {
                if (BattleInput.GetTouchDown(0))
                {
                    // The tap clears the rank-up marker and the per-card level-up markers before
                    // any popup opens.
                    mRankUpObj.SetActive(false);
                    for (int i = 0; i < this.mLvUpFrameObj.Length; i++)
                    {
                        this.mLvUpObj[i].SetActive(false);
                    }

                    // The player rank popup comes first and shows rank, max HP and friend count
                    // before and after. Card popups follow from USER_LVUP.
                    if ( this.mUserLevelUpNextFlag )
                    {
                        this.mUserLevelUpDtObj.SetParam(this.mBattleManager.GetBeforeUserBase().rank, (int)this.mBattleManager.GetBeforeUserBase().max_hp, this.mBattleManager.GetBeforeFriendNum(), dataContainer.UserBase.rank, (int)dataContainer.UserBase.max_hp, this.mBattleManager.GetAfterFriendNum());
                        this.mBlackFrontObj.SetActive(true);
                        this.mBattleManager.GetAudioManager().PlaySe(28);
                        this.mUserLevelUpDtObj.gameObject.SetActive(true);
                        this.mState = eLEVELUP_STATE.eSTATE_USER_LVUP;
                    }
                    else
                    {
                        if (mUnitLevelUpNum > 0)
                        {
                            // Opens the popup for the lowest party slot still flagged and clears
                            // its flag, so the next search moves on to the following card.
                            for (int i = 0; i < this.mUnitLevelUpNextFlag.Length; i++)
                            {
                                if (this.mUnitLevelUpNextFlag[i])
                                {
                                    this.mUnitLevelUpNextFlag[i] = false;
                                    SetCardDetail(i, mUnitLevelUpDataID[i]);
                                    this.mUnitLevelUpCount++;
                                    break;
                                }
                            }
                            // mBlackFrontObj is switched on here or in the user branch above,
                            // before the first popup, and stays on behind the later ones.
                            this.mBlackFrontObj.SetActive(true);
                            this.mBattleManager.GetAudioManager().PlaySe(28);
                            this.mUnitLevelUpDtObj.gameObject.SetActive(true);
                            this.mState = eLEVELUP_STATE.eSTATE_UNIT_LVUP;
                        }
                        else
                        {
                            // With no rank-up and no card levelled, the first tap ends the screen.
                            this.mBattleManager.GetUnitLevelUpObj().SetActive(false);
                            this.mBattleManager.GetResultObj().SetActive(true);
                        }
                    }
                }
            }
            break;
        case eLEVELUP_STATE.eSTATE_USER_LVUP:
            {
                if (BattleInput.GetTouchDown(0))
                {
                    this.mUserLevelUpDtObj.gameObject.SetActive(false);

                    if (mUnitLevelUpNum > 0)
                    {
                        for (int i = 0; i < this.mUnitLevelUpNextFlag.Length; i++)
                        {
                            if (this.mUnitLevelUpNextFlag[i])
                            {
                                this.mUnitLevelUpNextFlag[i] = false;
                                SetCardDetail(i, mUnitLevelUpDataID[i]);
                                this.mUnitLevelUpCount++;
                                break;
                            }
                        }
                        // mBlackFrontObj is already on from TAP, so only the sound and the card
                        // popup are needed here.
                        this.mBattleManager.GetAudioManager().PlaySe(28);
                        this.mUnitLevelUpDtObj.gameObject.SetActive(true);
                        this.mState = eLEVELUP_STATE.eSTATE_UNIT_LVUP;
                    }
                    else
                    {
                        this.mBattleManager.GetUnitLevelUpObj().SetActive(false);
                        this.mBattleManager.GetResultObj().SetActive(true);
                    }
                }
            }
            break;
        case eLEVELUP_STATE.eSTATE_UNIT_LVUP:
            {
                if (BattleInput.GetTouchDown(0))
                {
                    this.mUnitLevelUpDtObj.gameObject.SetActive(false);

                    // Once as many popups have been shown as cards levelled, the screen ends.
                    // Otherwise the next card is opened from UNIT_LVUP_RESET on the next frame.
                    if ((this.mUnitLevelUpNum == this.mUnitLevelUpCount))
                    {
                        this.mBattleManager.GetUnitLevelUpObj().SetActive(false);
                        this.mBattleManager.GetResultObj().SetActive(true);
                    }
                    else
                    {
                        this.mState = eLEVELUP_STATE.eSTATE_UNIT_LVUP_RESET;
                    }
                }
            }
            break;
        case eLEVELUP_STATE.eSTATE_UNIT_LVUP_RESET:
            {
                // The card popup is deactivated in UNIT_LVUP and re-enabled here on a later frame,
                // so its OnEnable slide-in runs again for each card.
                for (int i = 0; i < this.mUnitLevelUpNextFlag.Length; i++)
                {
                    if (this.mUnitLevelUpNextFlag[i])
                    {
                        this.mUnitLevelUpNextFlag[i] = false;
                        SetCardDetail(i, mUnitLevelUpDataID[i]);
                        this.mUnitLevelUpCount++;
                        break;
                    }
                }
                this.mBattleManager.GetAudioManager().PlaySe(28);
                this.mUnitLevelUpDtObj.gameObject.SetActive(true);
                this.mState = eLEVELUP_STATE.eSTATE_UNIT_LVUP;
            }
            break;
        }
    }

    private void InitLevelUp()
    {
        // The clear voice is skipped for a subjugation whose raid was not cleared.
        bool bVoiceFlag = true;
        if ((this.mBattleManager.GetSubjugationFlag() == true) && (this.mBattleManager.GetRaidClear() == false))
        {
            bVoiceFlag = false;
        }

        if (bVoiceFlag == true)
        {
            this.mBattleManager.GetAudioManager().PlayVoice(5);
        }

        // ユーザーゲージの表示をバトル開始時に戻す
        mUserGageFrame.SetActive(true);
        // CalcExp sets up the player gauge before the per-card values.
        CalcExp();

        int i = 0;
        // j walks party slots and i counts display slots. Empty slots are skipped exactly as
        // OnEnable did, so each card's data lands in the frame that shows its sprite.
        for (int j = 0; j < 4; j++)
        {
            if (this.mBattleManager.mBattleRoot.mPlayerSprite[j] != null)
            {
                this.mGetExp[i] = this.mBattleManager.GetAfterExp(j) - this.mBattleManager.GetBeforeExp(j);
                this.mLevelMax[i] = this.mBattleManager.GetMaxCardLv(j);
                this.mLevelNow[i] = this.mBattleManager.GetBeforeCardLv(j);
                this.mLevelNext[i] = this.mBattleManager.GetAfterCardLv(j);
                // Levels gained; a positive value flags the card for a popup, and the gauge must
                // then wrap once per level before stopping at the after rate.
                this.mLevelUpCount[i] = this.mLevelNext[i] - this.mLevelNow[i];
                this.mGageBaseRate[i] = this.mBattleManager.GetBeforeGageRate(j);

                this.mGageNextRate[i] = this.mBattleManager.GetAfterGageRate(j);

                this.mGageNowRate[i] = this.mGageBaseRate[i];

                if (this.mLevelUpCount[i] > 0)
                {
                    this.mUnitLevelUpNextFlag[j] = true;
                    this.mUnitLevelUpDataID[j] = i;
                    this.mUnitLevelUpNum++;

                    // The step is (base + next + levels gained) / 30, because 1 - (1 - base)
                    // equals base. For base 0.4, next 0.2 and one level, that is (0.4 + 0.2 + 1) /
                    // 30, about 0.053 per frame.
                    float fTmp = 1.0f - (1.0f - this.mGageBaseRate[i]);
                    fTmp = fTmp + this.mGageNextRate[i];
                    fTmp = fTmp + this.mLevelUpCount[i];

                    this.mAddGageRate[i] = fTmp / GAGE_COUNT_MAX;
                }
                else
                {
                    // Without a level, the step is next minus base spread over 30 frames, so 0.2
                    // to 0.5 gives 0.01 per frame. A difference of 0.01 or less, including zero,
                    // is applied whole in one frame.
                    this.mAddGageRate[i] = this.mGageNextRate[i] - this.mGageBaseRate[i];
                    if (this.mAddGageRate[i] > 0.01f)
                    {
                        this.mAddGageRate[i] /= GAGE_COUNT_MAX;
                    }
                }

                // The gauge starts at the before rate, and the frame is shown only once its values
                // are set.
                this.mGageScale[i].x = this.mGageNowRate[i];
                this.mExpGage[i].transform.localScale = this.mGageScale[i];
                this.mLevelNowLabel[i].text = this.mLevelNow[i].ToString();
                this.mLevelMaxLabel[i].text = this.mLevelMax[i].ToString();
                this.mLvUpFrameObj[i].SetActive(true);
                
                i++;
            }
        }

        // Number of display slots filled; CheckLvUpEffect animates only these.
        this.mActiveCount = i;
    }

    private bool CheckLvUpEffect()
    {
        // LowerFlag ends up true only when the player counter and every active card gauge have
        // reached their final values; any unfinished part clears it.
        bool LowerFlag = true;

        // Experience climbs by GetExp / 30 per call, so the player side finishes after about 30
        // frames; for example, 90 experience rises by 3 per frame.
        this.mExpCalcVal += this.mExpAddVal;
        this.mExpVal = (int)(this.mExpCalcVal);

        this.mGageRate += this.mAddGageVal;
        // Passing 1.0 wraps the gauge and counts one rank while ranks remain to be shown. After
        // the last rank, the gauge is clamped at the after rate below instead.
        if (this.mGageRate >= 1.0f)
        {
            if (this.mUserLevelNowCount != this.mUserLevelUpCount)
            {
                this.mGageRate -= 1.0f;
                this.mUserLevelNowCount++;

                int Lv = this.mBattleManager.GetBeforeUserBase().rank;
                Lv += this.mUserLevelNowCount;
                this.mUserRankLabel.text = "RANK " + Lv.ToString();

                mRankUpObj.SetActive(true);
            }
        }
        if (this.mUserLevelNowCount == this.mUserLevelUpCount)
        {
            if (this.mNextGageVal <= this.mGageRate)
            {
                this.mGageRate = this.mNextGageVal;
            }
        }

        // The player side is judged finished by the experience counter, not the gauge. On reaching
        // GetExp, the counter, gauge and rank label snap to their final values.
        if ( this.mExpVal >= dataContainer.GetExp )
        {
            this.mExpVal = dataContainer.GetExp;
            this.mGageRate = this.mNextGageVal;
            this.mUserRankLabel.text = "RANK " + dataContainer.UserBase.rank.ToString();
        }
        else
        {
            LowerFlag = false;
        }

        this.mUserExpLabel.text = "+" + this.mExpVal.ToString();
        this.mUserGage.transform.localScale = new Vector3(this.mGageRate, 1.0f, 1.0f);
        // Each card gets the same wrap and clamp as the player gauge, and every wrap also shows
        // the level-up marker and raises the level label.
        for (int i = 0; i < this.mActiveCount; i++)
        {
            this.mGageNowRate[i] += this.mAddGageRate[i];
            if (this.mGageNowRate[i] >= 1.0f)
            {
                if (this.mLevelNowCount[i] != this.mLevelUpCount[i])
                {
                    this.mGageNowRate[i] -= 1.0f;
                    this.mLevelNowCount[i]++;
                    this.mLevelNow[i]++;
                    this.mLevelNowLabel[i].text = this.mLevelNow[i].ToString();

                    this.mLvUpObj[i].SetActive(true);
                }
            }
            // A card counts as finished only once all its levels are counted and its gauge has
            // reached the after rate.
            if (this.mLevelNowCount[i] == this.mLevelUpCount[i])
            {
                if (this.mGageNextRate[i] <= this.mGageNowRate[i])
                {
                    this.mGageNowRate[i] = this.mGageNextRate[i];
                }
                else
                {
                    LowerFlag = false;
                }
            }
            else
            {
                LowerFlag = false;
            }

            this.mGageScale[i].x = this.mGageNowRate[i];
            this.mExpGage[i].transform.localScale = this.mGageScale[i];
        }

        // A tap skips the animation: every counter, gauge and label jumps to its after value, and
        // the method reports done.
        if (BattleInput.GetTouchDown(0))
        {
            // The rank-up marker is shown if the animation had not yet reached all the gained
            // ranks.
            if ( this.mUserLevelNowCount != this.mUserLevelUpCount )
            {
                mRankUpObj.SetActive(true);
            }
            this.mExpVal = dataContainer.GetExp;
            this.mGageRate = this.mNextGageVal;
            this.mUserExpLabel.text = "+" + this.mExpVal.ToString();
            this.mUserGage.transform.localScale = new Vector3(this.mGageRate, 1.0f, 1.0f);
            this.mUserRankLabel.text = "RANK " + dataContainer.UserBase.rank.ToString();

            for (int i = 0; i < mActiveCount; i++)
            {
                this.mLevelNowLabel[i].text = this.mLevelNext[i].ToString();
                this.mGageScale[i].x = this.mGageNextRate[i];
                this.mExpGage[i].transform.localScale = this.mGageScale[i];
                // Cards still short of their after level had not shown their level-up marker yet,
                // so it is shown now.
                if (this.mLevelNow[i] != this.mLevelNext[i])
                {
                    this.mLvUpObj[i].SetActive(true);
                }
            }

            LowerFlag = true;
        }

        // The tick sound plays on every frame that the animation is still running.
        if (!LowerFlag)
        {
            this.mBattleManager.GetAudioManager().PlaySe(23);
        }

        return LowerFlag;
    }

    private void CalcExp()
    {
        // Prepares the player-side animation: the rank label starts at the before rank, and the
        // per-frame experience and gauge steps are derived here.
        this.mUserRankLabel.text = "RANK " + this.mBattleManager.GetBeforeUserBase().rank.ToString();
        if (dataContainer.GetExp > 0)
        {
            // GetExp is divided by a float constant, so the step can be fractional. With no
            // experience, the step of 1 lets the counter finish on the first frame.
            this.mExpAddVal = dataContainer.GetExp / GAGE_COUNT_MAX;
        }
        else
        {
            this.mExpAddVal = 1f;
        }


        this.mBaseGageVal = this.mBattleManager.GetBeforeUserGageRate();
        this.mNextGageVal = this.mBattleManager.GetAfterUserGageRate();
        this.mGageRate = this.mBaseGageVal;

        if (!this.mBattleManager.IsLevelUp())
        {
            this.mUserLevelUpCount = 0;
            float fTmp = this.mNextGageVal - this.mBaseGageVal;
            // A rise above 0.01 is spread over 30 frames, so 0.3 to 0.6 gives 0.01 per frame. A
            // smaller rise is divided by GetExp instead.
            if (fTmp > 0.01f)
            {
                this.mAddGageVal = fTmp / GAGE_COUNT_MAX;
            }
            else
            {
                this.mAddGageVal = fTmp / dataContainer.GetExp;
            }
        }
        else
        {
            this.mUserLevelUpNextFlag = true;

            // Ranks gained are the after user level minus the before user level. The step uses the
            // same (base + next + ranks) / 30 formula as the card gauges.
            this.mUserLevelUpCount = this.mBattleManager.GetAfterUserLv() - this.mBattleManager.GetBeforeUserLv();

            float fTmp = 1.0f - (1.0f - this.mBaseGageVal);
            fTmp = fTmp + this.mNextGageVal;
            fTmp = fTmp + this.mUserLevelUpCount;

            this.mAddGageVal = fTmp / GAGE_COUNT_MAX;
        }
        this.mUserGage.transform.localScale = new Vector3(this.mGageRate, 1.0f, 1.0f);
    }

    private void SetCardDetail(int nCutInID, int nDataID)
    {
        // Finds the user card that matches the quest card at display slot nDataID and pushes its
        // before and after stats to the card popup. If no user card matches, the popup keeps
        // whatever it last showed.
        for ( int i = 0 ; i < dataContainer.UserCardList.Length ; i++ )
        {
            if (dataContainer.QuestCardList[nDataID].user_card_id == dataContainer.UserCardList[i].user_card_id)
            {
                // The quest card's level is shown as the base level and the user card's current
                // level as the new one; stats for both come from GetAdjustCardParam on the same
                // user card.
                int nChrLv = dataContainer.QuestCardList[nDataID].level;
                int nChrHp = 0;
                int nChrAtk = 0;
                int nChrDef = 0;
                Dictionary<string, int> ChrParam = MyPageData.GetAdjustCardParam(nChrLv, dataContainer.UserCardList[i]);

                // A missing key leaves the stat at 0, because TryGetValue sets its out value to
                // the default when the key is absent.
                ChrParam.TryGetValue("hp", out nChrHp);
                ChrParam.TryGetValue("attack", out nChrAtk);
                ChrParam.TryGetValue("defence", out nChrDef);

                int nNewLv = dataContainer.UserCardList[i].level;
                int nNewHp = 0;
                int nNewAtk = 0;
                int nNewDef = 0;
                Dictionary<string, int> NewParam = MyPageData.GetAdjustCardParam(nNewLv, dataContainer.UserCardList[i]);

                NewParam.TryGetValue("hp", out nNewHp);
                NewParam.TryGetValue("attack", out nNewAtk);
                NewParam.TryGetValue("defence", out nNewDef);

                // nCutInID is the party slot, so the cut-in sprite is looked up by party slot
                // while the card data uses the display slot.
                this.mUnitLevelUpDtObj.SetParam(this.mBattleManager.mBattleRoot.mCutInChrSprite[nCutInID],
                    dataContainer.QuestCardList[nDataID].level, nChrHp, nChrAtk, nChrDef, nNewLv, nNewHp, nNewAtk, nNewDef);

                break;
            }
        }
    }
}
