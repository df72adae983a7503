/*
 * Drives the skill confirmation menu for the player unit the battle manager reports as the card
 * skill ID. Update decides each frame whether the confirm button can be pressed, and LateUpdate
 * redraws the card through OnEnable when that ID changes. SetPressYes spends a skill point, fires
 * the unit's ability, starts the skill sequence, unpauses and closes; SetPressNo clears selections
 * and target icons, unpauses and closes. SetPressUnitChange cycles the five player slots to the
 * next unit able to use its skill.
 */
using Battle;
using UnityEngine;

public class SkillMenuSelect : MonoBehaviour
{
    public BattleManager_Script mBattleManager;
    public TouchManager         mTouchManager;

    public BtnSkillMenuSelect   mBtnYes;
    public BtnSkillUnitSelect   mBtnLeft;
    public BtnSkillUnitSelect   mBtnRight;

    public UILabel              mLabelSkill;
    public UILabel              mLabelManual;

    public UISprite             mElementSprite;
    public UISprite             mJobSprite;
    public UI2DSprite[]         mIconSprite;
    public GameObject[]         mCardChr;

    /// <summary>
    /// Recomputed from scratch every Update; true lets the confirm button be pressed.
    /// </summary>
    private bool mEnable       = false;

    /// <summary>
    /// Player slot whose card is drawn; LateUpdate compares it with the battle manager's card skill
    /// ID.
    /// </summary>
    private int mDrawID = 0;

    /// <summary>
    /// Indexed by the unit's element type and army type cast to int, so those values must stay
    /// below 5 and 6.
    /// </summary>
    private string[] FRAME_NAME_TBL = {
        "tx_cardframe_r",
        "tx_cardframe_b",
        "tx_cardframe_g",
        "tx_cardframe_y",
        "tx_cardframe_p",
    };
    private string[] JOB_NAME_TBL = {
        "tx_job_soldier",
        "tx_job_spear",
        "tx_job_bow",
        "tx_job_knight",
        "tx_job_magic",
        "tx_job_shield",
    };

    void Awake()
    {
        mEnable = false;
    }

    void Update()
    {
        mEnable = false;

        bool bPlayer       = false; // 選択できるプレイヤーがいるか
        bool bEnemy        = false; // 選択できる敵がいるか
        int  nPlayerSelID  = -1;    // 選択中のプレイヤーID

        // In the tutorial the button is always enabled and every living enemy and boss is marked
        // in range; the early return skips the normal checks and the button sync below.
        if(mBattleManager.IsTutorialFlag()) {
            if(!mBtnYes.IsEnable()) {
                mBtnYes.SetEnable(true);
            }

            for (int i = 0; i < mBattleManager.GetEnemyCount(); ++i)
            {
                if (mBattleManager.GetEnemyUnit(i).GetHp() > 0)
                {
                    mBattleManager.GetEnemyUnit(i).SetSkillRangeFlag(true); // チュートリアルでは全て当たることにする
                }
            }
            for (int i = 0; i < mBattleManager.GetBossCount(); ++i)
            {
                if (mBattleManager.GetBossUnit(i).GetHp() > 0)
                {
                    mBattleManager.GetBossUnit(i).SetSkillRangeFlag(true);  // チュートリアルでは全て当たることにする
                }
            }
            return;
        }else{
            // プレイヤー
            for (int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); ++i)
            {
                // This loop does not stop early because it must also find the selected unit; if
                // several are selected, the last one found wins.
                int nID = mBattleManager.GetPlayerHitEnableID(i);
                // 生存している
                if (mBattleManager.GetPlayerUnit(nID).GetHp() > 0)
                {
                    // プレイヤーを選択できる
                    if (mBattleManager.GetPlayerUnit(nID).IsSelect())
                    {
                        nPlayerSelID = mBattleManager.GetPlayerUnit(nID).GetID();
                    }
                    if (mBattleManager.GetPlayerUnit(nID).IsSkillRangeFlag())
                    {
                        bPlayer = true;
                    }
                }
            }

            // 敵

            for (int i = 0; i < mBattleManager.GetEnemyHitEnableCount(); ++i)
            {
                // 一体でも倒せる敵がいれば、未選択でも終了ボタンを押せるようにする。
                int nID = mBattleManager.GetEnemyHitEnableID(i);
                    
                // Dead enemies are skipped; one living enemy in range is enough, so the loop
                // breaks.
                if (mBattleManager.GetEnemyUnit(nID).GetHp() <= 0)
                {
                    continue;
                }

                if (mBattleManager.GetEnemyUnit(nID).IsSkillRangeFlag())
                {
                    bEnemy = true;
                    break;
                }
            }

            // Enemies listed as on screen are checked the same way as those listed as hittable.
            for (int i = 0; i < mBattleManager.GetEnemyScreenEnableCount(); ++i)
            {
                // 一体でも倒せる敵がいれば、未選択でも終了ボタンを押せるようにする。
                int nID = mBattleManager.GetEnemyScreenEnableID(i);

                if (mBattleManager.GetEnemyUnit(nID).GetHp() <= 0)
                {
                    continue;
                }

                if (mBattleManager.GetEnemyUnit(nID).IsSkillRangeFlag())
                {
                    bEnemy = true;
                    break;
                }
            }

            for (int i = 0; i < mBattleManager.GetBossHitEnableCount(); ++i)
            {
                // 一体でも倒せる敵がいれば、未選択でも終了ボタンを押せるようにする。
                int nID = mBattleManager.GetBossHitEnableID(i);

                if (mBattleManager.GetBossUnit(nID).GetHp() <= 0)
                {
                    continue;
                }

                if (mBattleManager.GetBossUnit(nID).IsSkillRangeFlag())
                {
                    bEnemy = true;
                    break;
                }
            }

            // プレイヤー選択時のみ選択できる
            if (nPlayerSelID != -1)
            {
                // どちらかに当たれば、選択できる
                if (bPlayer || bEnemy)
                {
                    // Enabled only with a selected player and at least one living player or enemy
                    // in skill range.
                    mEnable = true;
                }
            }
        }

        // The button is touched only when its state differs, avoiding a SetEnable call every
        // frame.
        if (mEnable)
        {
            if (!mBtnYes.IsEnable())
            {
                mBtnYes.SetEnable(true);
            }
        }
        else
        {
            if (mBtnYes.IsEnable())
            {
                mBtnYes.SetEnable(false);
            }
        }
    }

    void LateUpdate()
    {
        // OnEnable doubles as the redraw routine when the target unit changes while the menu is
        // open.
        if(mDrawID != mBattleManager.GetCardSkillID()) {
            OnEnable();
        }
    }
    /// <summary>
    /// The menu deactivates itself last, after the battle state has been updated.
    /// </summary>
    public void SetPressYes()
    {
        // Touchの範囲更新
        mTouchManager.ForceRangeUpdate();

        // 決定音
        mBattleManager.GetAudioManager().PlaySe(Common.SE_ARMY_SELECT_1_INDEX);

        mBattleManager.UseBattleSkillPoint();
        mBattleManager.GetPlayerUnit(mBattleManager.GetCardSkillID()).OneShotAbility();

        mBattleManager.SetGameSkillFlag(true);

        // スキル演出の作成
        mBattleManager.GetSkillProductionManager().SetSkillStart();

        mBattleManager.SetGamePauseFlag(false);

        mBattleManager.SetGameSkillMenuFlag(false);

        gameObject.SetActive(false);

    }
    /// <summary>
    /// Deselects every selected hittable player and clears target icons on every listed player,
    /// enemy and boss before unpausing.
    /// </summary>
    public void SetPressNo()
    {
        mBattleManager.GetAudioManager().PlaySe(14);

        for (int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); ++i)
        {
            int  nPlayerSelID  = mBattleManager.GetPlayerHitEnableID(i);
            if (mBattleManager.GetPlayerUnit(nPlayerSelID).IsSelect())
            {
                mBattleManager.GetPlayerUnit(nPlayerSelID).SetSelect(false);
            }
        }

        for (int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); ++i)
        {
            int nID = mBattleManager.GetPlayerHitEnableID(i);
            mBattleManager.GetPlayerUnit(nID).SetSkillTargetIcon(false);
        }

        for (int i = 0; i < mBattleManager.GetEnemyHitEnableCount(); ++i)
        {
            int nID = mBattleManager.GetEnemyHitEnableID(i);
            mBattleManager.GetEnemyUnit(nID).SetSkillTargetIcon(false);
        }
        for (int i = 0; i < mBattleManager.GetEnemyScreenEnableCount(); ++i)
        {
            int nID = mBattleManager.GetEnemyScreenEnableID(i);
            mBattleManager.GetEnemyUnit(nID).SetSkillTargetIcon(false);
        }

        for (int i = 0; i < mBattleManager.GetBossHitEnableCount(); ++i)
        {
            int nID = mBattleManager.GetBossHitEnableID(i);
            mBattleManager.GetBossUnit(nID).SetSkillTargetIcon(false);
        }

        mBattleManager.SetGamePauseFlag(false);

        mBattleManager.SetGameSkillMenuFlag(false);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Searches at most five slots in the chosen direction for a living unit that passes
    /// IsBattleSkillLimit and is in a selectable skill state, then hands it to the touch manager;
    /// if none qualifies nothing changes. The card redraw follows in LateUpdate once the card skill
    /// ID differs from mDrawID.
    /// </summary>
    public void SetPressUnitChange(bool bAdd)
    {
        mBattleManager.GetAudioManager().PlaySe(Common.SE_ARMY_SELECT_1_INDEX);
        
        int nAdd = 0;
        int nCalc = 0;

        if (bAdd)
        {
            nAdd = 1;
        }
        else
        {
            nAdd = -1;
        }

        nCalc = mDrawID;

		for (int i = 0; i < 5; ++i)
		{
            nCalc += nAdd;
			nCalc %= 5;
			// C# % keeps the sign, so stepping left from 0 gives -1, which wraps to 4; stepping
			// right from 4 gives 5 % 5 = 0.
			if (nCalc < 0)
			{
				nCalc = 4;
			}

            if (mBattleManager.GetPlayerUnit(nCalc).GetHp() > 0 && mBattleManager.IsBattleSkillLimit(nCalc) && mBattleManager.GetPlayerUnit(nCalc).IsSelectSkillState())
            {
                mTouchManager.ChangeSkillSelectUnit(nCalc);
                break;
            }
        }
    }

    /// <summary>
    /// Copies the five portrait sprites from the battle root into the icons and hides all character
    /// cards; mIconSprite and mCardChr need at least five entries.
    /// </summary>
    public void InitSet()
    {
        // キャラIcon
        for (int i = 0; i < 5; ++i)
        {
            mIconSprite[i].sprite2D = mBattleManager.mBattleRoot.mPlayerSprite[i];
            mIconSprite[i].MakePixelPerfect();

            mCardChr[i].SetActive(false);
        }
    }

    /// <summary>
    /// Unity calls this on activation and LateUpdate calls it directly. The left and right buttons
    /// are enabled only when more than one unit can use its skill.
    /// </summary>
    void OnEnable()
    {
        int nCount = 0;
        bool bSelectCanSkill       = false; // スキルを選択できるかどうか

        for (int i = 0; i < 5; ++i)
        {
            // All cards are hidden first so that only mDrawID's card is shown below.
            mCardChr[i].SetActive(false);
            if(mBattleManager.GetPlayerUnit(i).GetHp() > 0 && mBattleManager.IsBattleSkillLimit(i) && mBattleManager.GetPlayerUnit(i).IsSelectSkillState()) {
                nCount++;
                if(nCount > 1) {
                    bSelectCanSkill = true;
                }
            }
        }

        // mDrawID must be a valid slot 0 to 4 for the table and array lookups below.
        mDrawID = mBattleManager.GetCardSkillID();

        mElementSprite.spriteName = FRAME_NAME_TBL[(int)mBattleManager.GetPlayerUnit(mDrawID).GetElementType()];
        mElementSprite.MakePixelPerfect();

        mJobSprite.spriteName = JOB_NAME_TBL[(int)mBattleManager.GetPlayerUnit(mDrawID).GetArmyType()];
        mJobSprite.MakePixelPerfect();

        // キャラ名
        mCardChr[mDrawID].SetActive(true);

        // スキル名
        mLabelSkill.text = mBattleManager.mBattleRoot.mPlayerSkillParam[mDrawID].paramSkillName;

        // スキル説明
        mLabelManual.text = mBattleManager.mBattleRoot.mPlayerSkillParam[mDrawID].paramSkillSummary;

        if (bSelectCanSkill)
        {
            mBtnLeft.SetEnable(true);
            mBtnRight.SetEnable(true);
        }
        else
        {
            mBtnLeft.SetEnable(false);
            mBtnRight.SetEnable(false);
        }
    }
}
