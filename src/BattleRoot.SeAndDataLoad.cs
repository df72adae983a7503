/*
 * Builds the table of skill sound-effect IDs for one battle, then drives several frame-polled
 * asset-bundle loaders for sound effects, the shared battle data bundle, battle-specific assets
 * such as the background, unit images, general and event card, and per-unit element effects.
 * CalcBattleSe must run before LoadBundleSeUpdate, because it sizes mSkillSeList and mSkillClip
 * and records where each player's block and the combined boss/raid block start and how long they
 * are. Each loader does at most one step per call: either it issues one Load through
 * Global.assetBundleManager and raises a busy flag, or it polls isDone and copies assets into
 * BattleRoot fields, then clears the flag. All progress lives in BattleRoot fields such as
 * counters, busy flags and state enums. Bundle IDs from the common, battle and element loaders are
 * appended to mUnloadList, while SE bundles are unloaded as soon as their clip is taken.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System;

public partial class BattleRoot : MonoBehaviour
{
    #region SE読み込み
    /**
     * @brief スキルSEの読み込みリスト作成処理
     */
    private void CalcBattleSe()
    {
        // Counts the skill SE entries across players, bosses and, in subjugation mode, raid
        // enemies. The count sizes mSkillSeList and mSkillClip exactly, so the fill pass below
        // must visit the same components with the same null checks or it will overrun or leave
        // gaps.
        int skilleffectcount = 0;
        // Component references are cached in this counting pass and reused in the fill pass, so
        // both passes read the same lists. The player side is always five slots.
        BattleSeData[] battleSeDataList = new BattleSeData[5];
        BattleSeData[] bossSeDataList = new BattleSeData[dataContainer.QuestBossList.Length];
        RaidSeData[] raidSeDataList = new RaidSeData[dataContainer.QuestEnemyList.Length];
        RaidDataList[] raidDataList = new RaidDataList[dataContainer.QuestEnemyList.Length];
        AtkSeData atkSeData;

        for (int i = 0; i < 5; i++)
        {
            // A paramID of -1 marks an empty slot. Such a slot adds no SE, and its attack SE
            // fields are left untouched.
            if (mPlayerArmyParam[i].paramID > -1)
            {
                // A unit without a BattleSeData component, or with a null list, contributes
                // nothing to the count. The fill pass skips it by the same test.
                battleSeDataList[i] = mPlayerUnitObj[i].GetComponent<BattleSeData>();
                atkSeData = mPlayerUnitObj[i].GetComponent<AtkSeData>();

                if (battleSeDataList[i] != null && battleSeDataList[i].mSkillSeList != null)
                {
                    skilleffectcount += battleSeDataList[i].mSkillSeList.Length;
                }

                // The attack and attack-end SE IDs are copied onto the unit parameters and passed
                // to SetAtkSe. Without an AtkSeData component, both IDs become -1 and SetAtkSe is
                // not called.
                if (atkSeData != null)
                {
                    mPlayerArmyParam[i].paramAtkSe = atkSeData.mAtkSe;
                    mPlayerArmyParam[i].paramAtkEndSe = atkSeData.mAtkEndSe;
                    SetAtkSe(mPlayerArmyParam[i].paramAtkSe);
                    SetAtkSe(mPlayerArmyParam[i].paramAtkEndSe);
                }
                else
                {
                    mPlayerArmyParam[i].paramAtkSe = -1;
                    mPlayerArmyParam[i].paramAtkEndSe = -1;
                }
            }
        }

        // Bosses follow the same rules as players, with one entry per QuestBossList element.
        // mBossParam and mBossUnitObj must therefore hold at least that many entries.
        for (int i = 0; i < dataContainer.QuestBossList.Length; i++)
        {
            if (mBossParam[i].paramID > -1)
            {
                bossSeDataList[i] = mBossUnitObj[i].GetComponent<BattleSeData>();
                atkSeData = mBossUnitObj[i].GetComponent<AtkSeData>();

                if (bossSeDataList[i] != null && bossSeDataList[i].mSkillSeList != null)
                {
                    skilleffectcount += bossSeDataList[i].mSkillSeList.Length;
                }

                if (atkSeData != null)
                {
                    mBossParam[i].paramAtkSe = atkSeData.mAtkSe;
                    mBossParam[i].paramAtkEndSe = atkSeData.mAtkEndSe;
                    SetAtkSe(mBossParam[i].paramAtkSe);
                    SetAtkSe(mBossParam[i].paramAtkEndSe);
                }
                else
                {
                    mBossParam[i].paramAtkSe = -1;
                    mBossParam[i].paramAtkEndSe = -1;
                }
            }
        }

        // In subjugation mode, enemies are scanned for RaidSeData skill SE and RaidDataList effect
        // entries as well as attack SE. Otherwise only their attack SE is read.
        if (mSubjugationFlag)
        {
            // The raid effect counters restart at zero on every call. The max is summed in the
            // loop and then sizes mLoadRaidEffectList and mRaidEffectObj.
            mLoadRaidEffectCount = 0;
            mLoadRaidEffectCountMax = 0;

            for (int i = 0; i < dataContainer.QuestEnemyList.Length; i++)
            {
                if (mEnemyArmyParam[i].paramID > -1)
                {
                    // RaidSeData plays the same role for raid enemies that BattleSeData plays for
                    // players and bosses. Its entries are later tagged like boss SE.
                    raidSeDataList[i] = mEnemyUnitObj[i].GetComponent<RaidSeData>();
                    raidDataList[i] = mEnemyUnitObj[i].GetComponent<RaidDataList>();
                    atkSeData = mEnemyUnitObj[i].GetComponent<AtkSeData>();

                    if (raidSeDataList[i] != null && raidSeDataList[i].mSkillSeList != null)
                    {
                        skilleffectcount += raidSeDataList[i].mSkillSeList.Length;
                    }

                    // Each RaidDataList entry adds one raid effect slot. For example, two enemies
                    // with 3 and 1 entries give mLoadRaidEffectCountMax 4.
                    if (raidDataList[i] != null && raidDataList[i].ListData != null)
                    {
                        mLoadRaidEffectCountMax += raidDataList[i].ListData.Length;
                    }

                    if (atkSeData != null)
                    {
                        mEnemyArmyParam[i].paramAtkSe = atkSeData.mAtkSe;
                        mEnemyArmyParam[i].paramAtkEndSe = atkSeData.mAtkEndSe;
                        SetAtkSe(mEnemyArmyParam[i].paramAtkSe);
                        SetAtkSe(mEnemyArmyParam[i].paramAtkEndSe);
                    }
                    else
                    {
                        mEnemyArmyParam[i].paramAtkSe = -1;
                        mEnemyArmyParam[i].paramAtkEndSe = -1;
                    }
                }
            }

            // Both arrays are allocated only after the count is final. An enemy set with no
            // RaidDataList entries yields zero-length arrays, not null.
            mLoadRaidEffectList = new int[mLoadRaidEffectCountMax];
            mRaidEffectObj = new GameObject[mLoadRaidEffectCountMax];
        }
        else
        {
            // Without subjugation there are no raid effects: mLoadRaidEffectList is null and
            // mRaidEffectObj is not reallocated.
            mLoadRaidEffectCount = 0;
            mLoadRaidEffectCountMax = 0;
            mLoadRaidEffectList = null;

            for (int i = 0; i < dataContainer.QuestEnemyList.Length; i++)
            {
                raidSeDataList[i] = null;
                if (mEnemyArmyParam[i].paramID > -1)
                {
                    atkSeData = mEnemyUnitObj[i].GetComponent<AtkSeData>();

                    if (atkSeData != null)
                    {
                        mEnemyArmyParam[i].paramAtkSe = atkSeData.mAtkSe;
                        mEnemyArmyParam[i].paramAtkEndSe = atkSeData.mAtkEndSe;
                        SetAtkSe(mEnemyArmyParam[i].paramAtkSe);
                        SetAtkSe(mEnemyArmyParam[i].paramAtkEndSe);
                    }
                    else
                    {
                        mEnemyArmyParam[i].paramAtkSe = -1;
                        mEnemyArmyParam[i].paramAtkEndSe = -1;
                    }
                }
            }
        }

        // mLoadAtkSeCountMax is read only after every SetAtkSe call in this method.
        // mClanAtkSeCount therefore holds whatever value those calls left behind.
        mClanAtkSeCount = mLoadAtkSeCountMax;

        // mSkillSeList holds the player entries first, each player contiguous, followed by one
        // combined boss/raid block. mSkillClip is parallel to it and receives each clip at the
        // same index during loading.
        mSkillSeList = new int[skilleffectcount];
        mSkillClip = new AudioClip[skilleffectcount];

        // startcount is the next free index and carries across all three fill loops. For example,
        // player 0 with 2 SE, an empty player 1, player 2 with 3 and one boss with 2 give: player
        // 0 start 0, max 2; player 2 start 2, max 3; boss start 5, max 2; total 7.
        int startcount = 0;
        for (int i = 0; i < 5; i++)
        {
            if (mPlayerArmyParam[i].paramID > -1 && battleSeDataList[i] != null && battleSeDataList[i].mSkillSeList != null)
            {
                int tmpcount = 0;
                for (int j = 0; j < battleSeDataList[i].mSkillSeList.Length; j++)
                {
                    // Only a start index that still holds -1 is set, which happens at a player's
                    // first SE. mSePlayerStartID must be -1 before this runs, or the old start
                    // index is kept.
                    if (mSePlayerStartID[i] == -1)
                    {
                        mSePlayerStartID[i] = startcount;
                    }

                    mSkillSeList[startcount] = battleSeDataList[i].mSkillSeList[j];
                    tmpcount++;
                    startcount++;
                }

                // mSePlayerMax is written only for players that have an SE list. Other slots keep
                // their previous value.
                mSePlayerMax[i] = tmpcount;
            }
        }

        // bosscount counts only boss entries. Raid entries are added to mSeBossMax separately
        // after the raid loop.
        int bosscount = 0;
        for (int i = 0; i < dataContainer.QuestBossList.Length; i++)
        {
            if (mBossParam[i].paramID > -1 && bossSeDataList[i] != null && bossSeDataList[i].mSkillSeList != null)
            {
                for (int j = 0; j < bossSeDataList[i].mSkillSeList.Length; j++)
                {
                    // mSeBossStartID marks the first entry of the boss/raid block. Raid entries
                    // use the same test, so when no boss has SE, the block starts at the first
                    // raid entry.
                    if (mSeBossStartID == -1)
                    {
                        mSeBossStartID = startcount;
                    }

                    // Boss IDs are stored with 10000 added so that LoadBundleBossSe can tell them
                    // apart inside the shared block. For example, boss SE 25 is stored as 10025.
                    mSkillSeList[startcount] = bossSeDataList[i].mSkillSeList[j] + 10000;
                    startcount++;
                    bosscount++;
                }
            }
        }
        mSeBossMax = bosscount;

        if (mSubjugationFlag)
        {
            // Raid enemy SE are appended after the boss entries in the same block. They carry the
            // same +10000 tag, so they load through GetBossSeDataUrl.
            int raidcount = 0;
            int raideffectcount = 0;

            for (int i = 0; i < dataContainer.QuestEnemyList.Length; i++)
            {
                if (mEnemyArmyParam[i].paramID > -1)
                {
                    if (raidSeDataList[i] != null && raidSeDataList[i].mSkillSeList != null)
                    {
                        for (int j = 0; j < raidSeDataList[i].mSkillSeList.Length; j++)
                        {
                            if (mSeBossStartID == -1)
                            {
                                mSeBossStartID = startcount;
                            }

                            mSkillSeList[startcount] = raidSeDataList[i].mSkillSeList[j] + 10000;
                            startcount++;
                            raidcount++;
                        }
                    }

                    if (raidDataList[i] != null && raidDataList[i].ListData != null)
                    {
                        for (int j = 0; j < raidDataList[i].ListData.Length; j++)
                        {
                            // Only the mSkillID of each raid data entry is kept. The visiting
                            // order matches the counting pass, so raideffectcount ends equal to
                            // mLoadRaidEffectCountMax.
                            mLoadRaidEffectList[raideffectcount] = raidDataList[i].ListData[j].mSkillID;
                            raideffectcount++;
                        }
                    }
                }
            }

            // The boss loader walks mSeBossMax entries from mSeBossStartID, so raid SE load in the
            // same sequence as boss SE, right after them.
            mSeBossMax += raidcount;
            // The raid effect start flag is raised only in subjugation mode, after
            // mLoadRaidEffectList is filled.
            mLoadRaidEffectStart = true;
        }
        else
        {
            // With no raid effects, the start flag stays false and mLoadRaidEffectFlag is set at
            // once.
            mLoadRaidEffectStart = false;
            mLoadRaidEffectFlag = true;
        }
    }

    /// <summary>
    /// Advances SE loading by one step per call. The boss/raid block is finished first, then
    /// players 0 to 4 strictly in order, each through its own loader. This relies on CalcBattleSe
    /// having laid out mSkillSeList and the start and max values.
    /// </summary>
    public void LoadBundleSeUpdate()
    {
        if (mLoadSkillSeDataFlag == false)
        {
            if (mSeBossEnd == false)
            {
                LoadBundleBossSe();
            }
            else if (mSePlayerEnd[0] == false)
            {
                LoadBundlePlayerSe(0);
            }
            else if (mSePlayerEnd[1] == false)
            {
                LoadBundlePlayerSe(1);
            }
            else if (mSePlayerEnd[2] == false)
            {
                LoadBundlePlayerSe(2);
            }
            else if (mSePlayerEnd[3] == false)
            {
                LoadBundlePlayerSe(3);
            }
            else if (mSePlayerEnd[4] == false)
            {
                LoadBundlePlayerSe(4);
            }

            // Completion is checked in the same call as the last step. mLoadSkillSeDataFlag
            // becomes true on the call that ends the final slot, and later calls then do nothing.
            if (mSePlayerEnd[0] == true && mSePlayerEnd[1] == true && mSePlayerEnd[2] == true && mSePlayerEnd[3] == true && mSePlayerEnd[4] == true && mSeBossEnd == true)
            {
                Debug.Log("SEEND");
                mLoadSkillSeDataFlag = true;
            }
        }
    }

    /// <summary>
    /// Loads one player's SE one bundle at a time. A call with no request pending loads the ID at
    /// start+count. Later calls poll that request; once it is done, the clip is taken from the
    /// AudioSource on the first asset, the bundle is unloaded at once and the count advances. The
    /// slot ends when the count reaches mSePlayerMax.
    /// </summary>
    private void LoadBundlePlayerSe(int nIndex)
    {
        if (mSePlayerEnd[nIndex] == false)
        {
            // A failed bundle ends the whole slot. Its remaining mSkillClip entries stay null, and
            // the next call moves on to the next player.
            if (m_SePlayerAssetBundleObjects[nIndex] != null && m_SePlayerAssetBundleObjects[nIndex].isError == true)
            {
                mSePlayerEnd[nIndex] = true;
                return;
            }

            if (mSePlayerMax[nIndex] != mSePlayerCount[nIndex])
            {
                if (mSePlayerBundleLoadFlag[nIndex] == false)
                {
                    // For example, mSePlayerStartID 2 and mSePlayerCount 1 load the SE ID stored
                    // at index 3.
                    int i = mSkillSeList[mSePlayerStartID[nIndex] + mSePlayerCount[nIndex]];
                    string url = Global.GetSkillSeDataUrl(i);
                    mSePlayerAssetBundleID[nIndex] = Global.assetBundleManager.Load(url, null, false, false);
                    m_SePlayerAssetBundleObjects[nIndex] = Global.assetBundleManager.Get(mSePlayerAssetBundleID[nIndex]);
                    mSePlayerBundleLoadFlag[nIndex] = true;
                }
                else
                {
                    // While the request is not done, the call does nothing and the same bundle is
                    // polled on the next call.
                    if (m_SePlayerAssetBundleObjects[nIndex] != null && m_SePlayerAssetBundleObjects[nIndex].isDone)
                    {
                        GameObject obj = (GameObject)m_SePlayerAssetBundleObjects[nIndex].Object[0].asset;
                        AudioSource source = obj.GetComponent<AudioSource>();
                        // The clip is stored at the same index the ID was read from, which keeps
                        // mSkillClip parallel to mSkillSeList.
                        mSkillClip[mSePlayerStartID[nIndex] + mSePlayerCount[nIndex]] = source.clip;
                        m_SePlayerAssetBundleObjects[nIndex] = null;
                        // Only the clip reference is kept. The bundle is unloaded here instead of
                        // being queued in mUnloadList as the other loaders do.
                        Global.assetBundleManager.Unload(mSePlayerAssetBundleID[nIndex]);
                        mSePlayerAssetBundleID[nIndex] = -1;
                        mSePlayerBundleLoadFlag[nIndex] = false;
                        mSePlayerCount[nIndex]++;
                    }
                }
            }
            else
            {
                mSePlayerEnd[nIndex] = true;
            }
        }
    }

    /// <summary>
    /// Uses the same one-at-a-time polling as LoadBundlePlayerSe, over the single boss/raid block
    /// of mSeBossMax entries starting at mSeBossStartID. An error ends the whole block.
    /// </summary>
    private void LoadBundleBossSe()
    {
        if (mSeBossEnd == false)
        {
            if (m_SeBossAssetBundleObjects != null && m_SeBossAssetBundleObjects.isError == true)
            {
                mSeBossEnd = true;
                return;
            }

            if (mSeBossMax != mSeBossCount)
            {
                if (mSeBossBundleLoadFlag == false)
                {
                    // A value of 10000 or more carries the tag added in CalcBattleSe. The tag is
                    // removed and the boss URL is used, so 10025 loads GetBossSeDataUrl(25).
                    // Smaller values load through GetSkillSeDataUrl.
                    int value = mSkillSeList[mSeBossStartID + mSeBossCount];

                    if (value >= 10000)
                    {
                        value -= 10000;
                        string bossurl = Global.GetBossSeDataUrl(value);
                        mSeBossAssetBundleID = Global.assetBundleManager.Load(bossurl, null, false, false);
                        m_SeBossAssetBundleObjects = Global.assetBundleManager.Get(mSeBossAssetBundleID);
                        mSeBossBundleLoadFlag = true;
                    }
                    else
                    {
                        string normalurl = Global.GetSkillSeDataUrl(value);
                        mSeBossAssetBundleID = Global.assetBundleManager.Load(normalurl, null, false, false);
                        m_SeBossAssetBundleObjects = Global.assetBundleManager.Get(mSeBossAssetBundleID);
                        mSeBossBundleLoadFlag = true;
                    }
                }
                else
                {
                    // On completion, the bundle is handled exactly as in the player loader: clip
                    // copied to the parallel index, bundle unloaded, busy flag cleared, count
                    // advanced.
                    if (m_SeBossAssetBundleObjects != null && m_SeBossAssetBundleObjects.isDone)
                    {
                        GameObject obj = (GameObject)m_SeBossAssetBundleObjects.Object[0].asset;
                        AudioSource source = obj.GetComponent<AudioSource>();
                        mSkillClip[mSeBossStartID + mSeBossCount] = source.clip;
                        m_SeBossAssetBundleObjects = null;
                        Global.assetBundleManager.Unload(mSeBossAssetBundleID);
                        mSeBossAssetBundleID = -1;
                        mSeBossBundleLoadFlag = false;
                        mSeBossCount++;
                    }
                }
            }
            else
            {
                mSeBossEnd = true;
            }
        }
    }
    #endregion

    #region 共通データ読み込み
    /// <summary>
    /// Loads the common battle data bundle in two phases while mLoadCommonStart is set. The first
    /// call requests it with the tag BCData, and later calls poll it until it is done.
    /// </summary>
    private void LoadBundleCommonUpdate()
    {
        if (mLoadCommonStart == true)
        {
            if (mCommonBundleLoadFlag == false)
            {
                mCommonBundleLoadFlag = true;
                string url = Global.GetBcDataImageUrl();
                string[] tags = { "BCData" };
                // The busy flag is raised before the request, so a later call never issues a
                // second load for the same bundle.
                mCommonAssetBundleID = Global.assetBundleManager.Load(url, tags, false, false);
                m_CommonAssetBundleObjects = Global.assetBundleManager.Get(mCommonAssetBundleID);
            }
            else
            {
                if (m_CommonAssetBundleObjects != null && m_CommonAssetBundleObjects.isDone)
                {
                    // The prefab's GameObjectList holds three sublists in fixed order: index 0
                    // effects, 1 data objects, 2 scene effects. The loops below use fixed counts
                    // of 22, 23 and 1, so each sublist and each target array must hold at least
                    // that many entries.
                    GameObject battlePrefab = (GameObject)m_CommonAssetBundleObjects.Object[0].asset;
                    GameObjectList baseObj = battlePrefab.GetComponent<GameObjectList>();

                    GameObjectList effectList = baseObj.ListData[0].GetComponent<GameObjectList>();
                    GameObjectList dataList = baseObj.ListData[1].GetComponent<GameObjectList>();
                    GameObjectList sceneEffectList = baseObj.ListData[2].GetComponent<GameObjectList>();

                    for (int i = 0; i < 22; i++)
                    {
                        mCommonEffectObj[i] = effectList.ListData[i];
                    }

                    for (int i = 0; i < 23; i++)
                    {
                        mCommonDataObj[i] = dataList.ListData[i];
                    }

                    for (int i = 0; i < 1; i++)
                    {
                        mSceneEffectObj[i] = sceneEffectList.ListData[i];
                    }

                    // Data entry 7 must carry a UnitUserName component, which receives mFont here.
                    mCommonDataObj[7].GetComponent<UnitUserName>().SetFont(mFont);

                    m_CommonAssetBundleObjects = null;
                    // The bundle ID is queued in mUnloadList instead of being unloaded here, while
                    // the fields above still reference its assets. mUnloadListCount is the next
                    // free slot.
                    mUnloadList[mUnloadListCount] = mCommonAssetBundleID;
                    mUnloadListCount++;
                    mCommonAssetBundleID = -1;
                    // Clearing mLoadCommonStart stops further calls from doing anything. The three
                    // done flags are raised together, and EnablePointItemCheck runs only after the
                    // common objects are assigned.
                    mLoadCommonStart = false;
                    mCommonBundleLoadFlag = false;
                    mLoadCommonEffectFlag = true;
                    mLoadCommonDataFlag = true;
                    mLoadSceneEffectFlag = true;

                    EnablePointItemCheck();

                    Debug.Log("COMMON_DATA_END");
                }
            }
        }
    }
    #endregion

    #region バトルデータ読み込み
    /// <summary>
    /// Loads the battle-specific assets through a state machine: eBG_LOAD, then eCARD_LOAD, then
    /// eGENERAL_LOAD, then optionally eEVENT_LOAD, ending in BATTLE_NUM with mLoadBattleStart
    /// cleared. All phases share mBattleBundleLoadFlag and mBattleAssetBundleID, so only one bundle
    /// is pending at a time.
    /// </summary>
    private void LoadBundleBattleUpdate()
    {
        if (mLoadBattleStart == true)
        {
            switch (mBattleState)
            {
                case BATTLE_STATE.eBG_LOAD:
                    if (mLoadBgFlag == false)
                    {
                        // 背景
                        if (mBattleBundleLoadFlag == false)
                        {
                            // The background type from QuestInfo selects both the URL and the tag;
                            // type 3, for example, uses the tag "BattleBg3".
                            int type = dataContainer.QuestInfo.battlebg;
                            string url = Global.GetBattleBgImageUrl(type);
                            string[] tags = { "BattleBg" + type };
                            mBattleAssetBundleID = Global.assetBundleManager.Load(url, tags, false, false);
                            m_BattleAssetBundleObjects = Global.assetBundleManager.Get(mBattleAssetBundleID);
                            mBattleBundleLoadFlag = true;
                        }
                        else
                        {
                            if (m_BattleAssetBundleObjects != null && m_BattleAssetBundleObjects.isDone)
                            {
                                // mBgObj keeps the prefab asset itself, and its named children are
                                // picked out below.
                                mBgObj = (GameObject)m_BattleAssetBundleObjects.Object[0].asset;
                                mBattleBundleLoadFlag = false;
                                // The slots are cleared first, so any of a0..a2 or b0..b2 missing
                                // from the prefab stays null.
                                for (int i = 0; i < 3; i++)
                                {
                                    mBgAObj[i] = null;
                                    mBgBObj[i] = null;
                                }
                                // Children are matched by exact name: "a1" goes to mBgAObj[1] and
                                // "b2" to mBgBObj[2]. Any other name is ignored.
                                for (int i = 0; i < mBgObj.transform.childCount; i++)
                                {
                                    for (int j = 0; j < 3; j++)
                                    {
                                        if (mBgObj.transform.GetChild(i).name == "a" + j)
                                        {
                                            mBgAObj[j] = mBgObj.transform.GetChild(i).gameObject;
                                        }
                                        else if (mBgObj.transform.GetChild(i).name == "b" + j)
                                        {
                                            mBgBObj[j] = mBgObj.transform.GetChild(i).gameObject;
                                        }
                                    }
                                }
                                m_BattleAssetBundleObjects = null;
                                mUnloadList[mUnloadListCount] = mBattleAssetBundleID;
                                mUnloadListCount++;
                                mBattleAssetBundleID = -1;
                                Debug.Log("BGEND");
                                mLoadBgFlag = true;
                                mBattleState = BATTLE_STATE.eCARD_LOAD;
                            }
                        }
                    }
                    break;
                case BATTLE_STATE.eCARD_LOAD:
                    // ユニット用タイプ画像
                    if (mLoadCardImageFlag == false)
                    {
                        // Card slots 0 to 4 are player units, and slots from 5 up take leader
                        // cards from BattleMessage, one per mGvGStartIconCount. mPlayerSprite must
                        // hold at least 5 + mGvGStartIconCount entries.
                        if (mLoadCardCount != 5 + mGvGStartIconCount)
                        {
                            if (mBattleBundleLoadFlag == false)
                            {
                                if (mLoadCardCount < 5)
                                {
                                    // A player slot loads the SS image of its paramID. An empty
                                    // slot gets a null sprite and advances without any request.
                                    if (mPlayerArmyParam[mLoadCardCount].paramID > -1)
                                    {
                                        string url = Global.GetSSImageUrl(mPlayerArmyParam[mLoadCardCount].paramID);
                                        mBattleAssetBundleID = Global.assetBundleManager.Load(url, null, false, false);
                                        m_BattleAssetBundleObjects = Global.assetBundleManager.Get(mBattleAssetBundleID);
                                        mBattleBundleLoadFlag = true;
                                    }
                                    else
                                    {
                                        mPlayerSprite[mLoadCardCount] = null;
                                        mLoadCardCount++;
                                    }
                                }
                                else
                                {
                                    // Slot 5 reads BattleMessage[0], slot 6 reads
                                    // BattleMessage[1], and so on. A leader id of 0 or less counts
                                    // as no leader, and the sprite is left null.
                                    int leaderid = Convert.ToInt32(dataContainer.BattleMessage[mLoadCardCount - 5].leader_card_id);
                                    if (leaderid > 0)
                                    {
                                        string url = Global.GetSSImageUrl(leaderid);
                                        mBattleAssetBundleID = Global.assetBundleManager.Load(url, null, false, false);
                                        m_BattleAssetBundleObjects = Global.assetBundleManager.Get(mBattleAssetBundleID);
                                        mBattleBundleLoadFlag = true;
                                    }
                                    else
                                    {
                                        mPlayerSprite[mLoadCardCount] = null;
                                        mLoadCardCount++;
                                    }
                                }
                            }
                            else
                            {
                                if (m_BattleAssetBundleObjects != null && m_BattleAssetBundleObjects.isDone)
                                {
                                    GameObject sObj = (GameObject)m_BattleAssetBundleObjects.Object[0].asset;
                                    SpriteRenderer data = sObj.GetComponent<SpriteRenderer>();
                                    // The sprite comes from the SpriteRenderer on the first asset
                                    // of the bundle.
                                    mPlayerSprite[mLoadCardCount] = data.sprite;
                                    m_BattleAssetBundleObjects = null;
                                    mUnloadList[mUnloadListCount] = mBattleAssetBundleID;
                                    mUnloadListCount++;
                                    mBattleAssetBundleID = -1;
                                    mBattleBundleLoadFlag = false;
                                    mLoadCardCount++;
                                }
                            }
                        }

                        // The check runs after the step, so a trailing empty slot finishes the
                        // phase in the same call. mLoadCardCount is reset to 0 when the phase
                        // ends.
                        if (mLoadCardCount == 5 + mGvGStartIconCount)
                        {
                            Debug.Log("CARDEND");
                            mLoadCardCount = 0;
                            mLoadCardImageFlag = true;
                            mBattleState = BATTLE_STATE.eGENERAL_LOAD;
                        }
                    }
                    break;
                case BATTLE_STATE.eGENERAL_LOAD:
                    // 武将ユニット
                    if (mLoadGeneralFlag == false)
                    {
                        if (mBattleBundleLoadFlag == false)
                        {
                            mBattleBundleLoadFlag = true;
                            // One general is loaded per battle, from QuestInfo.hero_id. The tag
                            // pads the id to four digits, so hero_id 12 gives "General0012".
                            string url = Global.GetGeneralImageUrl(dataContainer.QuestInfo.hero_id);
                            string[] tags = { "General" + dataContainer.QuestInfo.hero_id.ToString("D4") };
                            mBattleAssetBundleID = Global.assetBundleManager.Load(url, tags, false, false);
                            m_BattleAssetBundleObjects = Global.assetBundleManager.Get(mBattleAssetBundleID);
                        }
                        else
                        {
                            if (m_BattleAssetBundleObjects != null && m_BattleAssetBundleObjects.isDone)
                            {
                                // mLoadGeneralCount indexes mGeneralUnitObj, and the phase ends as
                                // soon as it reaches 1.
                                mGeneralUnitObj[mLoadGeneralCount] = (GameObject)m_BattleAssetBundleObjects.Object[0].asset;
                                m_BattleAssetBundleObjects = null;
                                mUnloadList[mUnloadListCount] = mBattleAssetBundleID;
                                mUnloadListCount++;
                                mBattleAssetBundleID = -1;
                                mLoadGeneralCount++;
                                mBattleBundleLoadFlag = false;
                            }
                        }

                        if (mLoadGeneralCount == 1)
                        {
                            Debug.Log("GENERAL_END");
                            mLoadGeneralCount = 0;
                            mLoadGeneralFlag = true;
                            // Without mGetEventFlag, the event phase is skipped: mLoadEventFlag is
                            // set directly and battle loading finishes here.
                            if (mGetEventFlag == true)
                            {
                                mBattleState = BATTLE_STATE.eEVENT_LOAD;
                            }
                            else
                            {
                                mLoadEventFlag = true;
                                mLoadBattleStart = false;
                                mBattleState = BATTLE_STATE.BATTLE_NUM;
                            }
                        }
                    }
                    break;
                case BATTLE_STATE.eEVENT_LOAD:
                    if (mLoadEventFlag == false)
                    {
                        // An empty QuestGetCardList drops the event. mGetEventFlag is cleared and
                        // loading finishes without any request.
                        if (dataContainer.QuestGetCardList.Length == 0)
                        {
                            mLoadEventFlag = true;
                            mGetEventFlag = false;
                            mLoadBattleStart = false;
                            mBattleState = BATTLE_STATE.BATTLE_NUM;
                        }
                        else
                        {
                            if (mBattleBundleLoadFlag == false)
                            {
                                mBattleBundleLoadFlag = true;
                                // Only the first entry of QuestGetCardList is loaded, using its
                                // cardno.
                                string url = Global.GetSImageUrl(dataContainer.QuestGetCardList[0].cardno);
                                mBattleAssetBundleID = Global.assetBundleManager.Load(url, null, false, false);
                                m_BattleAssetBundleObjects = Global.assetBundleManager.Get(mBattleAssetBundleID);
                            }
                            else
                            {
                                if (m_BattleAssetBundleObjects != null && m_BattleAssetBundleObjects.isDone)
                                {
                                    Debug.Log("EVENT_END");
                                    GameObject sPrefab = (GameObject)m_BattleAssetBundleObjects.Object[0].asset;
                                    // The event image is kept as the UITexture component of the
                                    // first asset.
                                    mEventTexture = sPrefab.GetComponent<UITexture>();
                                    m_BattleAssetBundleObjects = null;
                                    mUnloadList[mUnloadListCount] = mBattleAssetBundleID;
                                    mUnloadListCount++;
                                    mBattleAssetBundleID = -1;
                                    mBattleBundleLoadFlag = false;
                                    mLoadEventFlag = true;
                                    mLoadBattleStart = false;
                                    mBattleState = BATTLE_STATE.BATTLE_NUM;
                                }
                            }
                        }
                    }
                    break;
            }
        }
    }
    #endregion

    #region エレメントデータ読み込み
    /// <summary>
    /// Loads per-unit element assets in three phases that share mLoadElementCount,
    /// mElementDataBundleLoadFlag and mElementDataAssetBundleID. The phases are player element
    /// effects (with an extra aura load for high rarity), player attack effects, then enemy attack
    /// effects. mLoadElementDataStart is cleared after the last phase.
    /// </summary>
    private void LoadBundleElementDataUpdate()
    {
        if (mLoadElementDataStart == true)
        {
            switch (mEffectDataState)
            {
                case ELEMENT_DATA_STATE.eELEMENT_EFFECT_LOAD:
                    // ユニットエレメント
                    if (mLoadElementEffectFlag == false)
                    {
                        // mLoadElementCount is the player slot, 0 to 4. An empty slot takes the
                        // else branch, which clears every element output and advances.
                        if (mPlayerArmyParam[mLoadElementCount].paramID > -1)
                        {
                            if (mElementDataBundleLoadFlag == false)
                            {
                                // The busy flag is raised before the switch. mElementState decides
                                // whether the element effect or the aura bundle is requested for
                                // the current slot.
                                mElementDataBundleLoadFlag = true;
                                int elementtype = (int)mPlayerArmyParam[mLoadElementCount].paramElementType;
                                switch (mElementState)
                                {
                                    case ELEMENT_STATE.eSET_ELEMENT:
                                        // ユニットエレメント生成エフェクト
                                        string effecturl = Global.GetElementEffectImageUrl(elementtype);
                                        string[] effecttags = { "ElementEffect" + elementtype };
                                        mElementDataAssetBundleID = Global.assetBundleManager.Load(effecturl, effecttags, false, false);
                                        m_ElementDataAssetBundleObjects = Global.assetBundleManager.Get(mElementDataAssetBundleID);
                                        break;
                                    case ELEMENT_STATE.eAURA_ELEMENT:
                                        // ユニットエレメントオーラエフェクト
                                        string auraurl = Global.GetElementAuraImageUrl(elementtype);
                                        // The aura tag pads the element type to four digits; type
                                        // 3, for example, gives "efc_element_aura0003".
                                        string[] auratags = { "efc_element_aura" + elementtype.ToString("D4") };
                                        mElementDataAssetBundleID = Global.assetBundleManager.Load(auraurl, auratags, false, false);
                                        m_ElementDataAssetBundleObjects = Global.assetBundleManager.Get(mElementDataAssetBundleID);
                                        break;
                                }
                            }
                            else
                            {
                                if (m_ElementDataAssetBundleObjects != null && m_ElementDataAssetBundleObjects.isDone)
                                {
                                    switch (mElementState)
                                    {
                                        case ELEMENT_STATE.eSET_ELEMENT:
                                            // The element effect prefab's list is in this order: 0
                                            // charge, 1 an object whose SpriteRenderer supplies
                                            // the name sprite, 2 kona, 3 line, 4 wave.
                                            GameObject battlePrefab = (GameObject)m_ElementDataAssetBundleObjects.Object[0].asset;
                                            GameObjectList baseObj = battlePrefab.GetComponent<GameObjectList>();
                                            mElementChargeObj[mLoadElementCount] = baseObj.ListData[0];

                                            GameObject element = baseObj.ListData[1];
                                            SpriteRenderer elementSprite = element.GetComponent<SpriteRenderer>();
                                            mElementNameSprite[mLoadElementCount] = elementSprite.sprite;

                                            mElementKonaObj[mLoadElementCount] = baseObj.ListData[2];
                                            mElementLineObj[mLoadElementCount] = baseObj.ListData[3];
                                            mElementWaveObj[mLoadElementCount] = baseObj.ListData[4];

                                            // A rarity type of 4 or more needs an aura. The state
                                            // switches to eAURA_ELEMENT without advancing the
                                            // slot, so the next request fetches the aura for the
                                            // same unit. Lower rarity sets the aura to null and
                                            // moves to the next slot.
                                            if (4 <= (int)mPlayerArmyParam[mLoadElementCount].paramRarityType)
                                            {
                                                mElementState = ELEMENT_STATE.eAURA_ELEMENT;
                                            }
                                            else
                                            {
                                                mElementAuraObj[mLoadElementCount] = null;
                                                mElementState = ELEMENT_STATE.eSET_ELEMENT;
                                                mLoadElementCount++;
                                            }
                                            m_ElementDataAssetBundleObjects = null;
                                            mUnloadList[mUnloadListCount] = mElementDataAssetBundleID;
                                            mUnloadListCount++;
                                            mElementDataAssetBundleID = -1;
                                            break;
                                        case ELEMENT_STATE.eAURA_ELEMENT:
                                            // The aura is the first asset itself. The state then
                                            // returns to eSET_ELEMENT for the next slot.
                                            mElementAuraObj[mLoadElementCount] = (GameObject)m_ElementDataAssetBundleObjects.Object[0].asset;
                                            mElementState = ELEMENT_STATE.eSET_ELEMENT;
                                            mLoadElementCount++;
                                            m_ElementDataAssetBundleObjects = null;
                                            mUnloadList[mUnloadListCount] = mElementDataAssetBundleID;
                                            mUnloadListCount++;
                                            mElementDataAssetBundleID = -1;
                                            break;
                                    }
                                    // The flag is cleared in both cases so the next call issues a
                                    // fresh request, either the aura or the next slot's effect.
                                    mElementDataBundleLoadFlag = false;
                                }
                            }
                        }
                        else
                        {
                            // The state is also reset, so an empty slot never leaves the next unit
                            // waiting for an aura load.
                            mElementState = ELEMENT_STATE.eSET_ELEMENT;
                            mElementDataBundleLoadFlag = false;
                            mElementChargeObj[mLoadElementCount] = null;
                            mElementWaveObj[mLoadElementCount] = null;
                            mElementAuraObj[mLoadElementCount] = null;
                            mElementKonaObj[mLoadElementCount] = null;
                            mElementLineObj[mLoadElementCount] = null;
                            mElementNameSprite[mLoadElementCount] = null;
                            mLoadElementCount++;
                        }

                        // The phase ends after slot 4. A team with three units and two empty slots
                        // still walks all five indices.
                        if (mLoadElementCount == 5)
                        {
                            Debug.Log("ELEMENT_EFFECT_END");
                            mLoadElementCount = 0;
                            mLoadElementEffectFlag = true;
                            mEffectDataState = ELEMENT_DATA_STATE.eELEMENT_ATK_LOAD;
                        }
                    }
                    break;
                case ELEMENT_DATA_STATE.eELEMENT_ATK_LOAD:
                    // ユニットエレメント攻撃エフェクト
                    if (mLoadElementAtkFlag == false)
                    {
                        // Player attack effects load by paramElementAtkID. Each slot owns two
                        // entries in mElementAtkObj, at slot*2 and slot*2+1; slot 3, for example,
                        // uses indices 6 and 7.
                        if (mElementDataBundleLoadFlag == false)
                        {
                            if (mPlayerArmyParam[mLoadElementCount].paramID > -1)
                            {
                                int id = mPlayerArmyParam[mLoadElementCount].paramElementAtkID;
                                string url = Global.GetAtkEffectImageUrl(id);
                                string[] tags = { "UnitAtkEffect" + id.ToString() };
                                mElementDataAssetBundleID = Global.assetBundleManager.Load(url, tags, false, false);
                                m_ElementDataAssetBundleObjects = Global.assetBundleManager.Get(mElementDataAssetBundleID);
                                mElementDataBundleLoadFlag = true;
                            }
                            else
                            {
                                for (int i = 0; i < 2; i++)
                                {
                                    mElementAtkObj[mLoadElementCount * 2 + i] = null;
                                }
                                mLoadElementCount++;
                            }
                        }
                        else
                        {
                            if (m_ElementDataAssetBundleObjects != null && m_ElementDataAssetBundleObjects.isDone)
                            {
                                GameObject battlePrefab = (GameObject)m_ElementDataAssetBundleObjects.Object[0].asset;
                                GameObjectList baseObj = battlePrefab.GetComponent<GameObjectList>();
                                mElementAtkObj[mLoadElementCount * 2] = baseObj.ListData[0];
                                mElementAtkObj[mLoadElementCount * 2 + 1] = baseObj.ListData[1];
                                m_ElementDataAssetBundleObjects = null;
                                mUnloadList[mUnloadListCount] = mElementDataAssetBundleID;
                                mUnloadListCount++;
                                mElementDataAssetBundleID = -1;
                                mElementDataBundleLoadFlag = false;
                                mLoadElementCount++;
                            }
                        }

                        // This phase ends when mLoadElementCount reaches mBaseCardNum rather than
                        // a fixed 5. mLoadElementCount is then reset for the enemy phase.
                        if (mLoadElementCount == mBaseCardNum)
                        {
                            Debug.Log("ELEMENT_ATK_END");
                            mLoadElementCount = 0;
                            mLoadElementAtkFlag = true;
                            mEffectDataState = ELEMENT_DATA_STATE.eELEMENT_ENEMY_ATK_LOAD;
                        }
                    }
                    break;
                case ELEMENT_DATA_STATE.eELEMENT_ENEMY_ATK_LOAD:
                    // 敵ユニットエレメント攻撃エフェクト
                    if (mLoadElementEnemyAtkFlag == false)
                    {
                        // Enemy attack effects use the same two-entries-per-slot layout in
                        // mElementEnemyAtkObj. An enemy whose paramID or paramElementAtkID is -1
                        // or less gets both entries nulled and is skipped.
                        if (mElementDataBundleLoadFlag == false)
                        {
                            if (mEnemyArmyParam[mLoadElementCount].paramID > -1)
                            {
                                if (mEnemyArmyParam[mLoadElementCount].paramElementAtkID > -1)
                                {
                                    int id = mEnemyArmyParam[mLoadElementCount].paramElementAtkID;
                                    string url = Global.GetAtkEffectImageUrl(id);
                                    string[] tags = { "UnitAtkEffect" + id.ToString() };
                                    mElementDataAssetBundleID = Global.assetBundleManager.Load(url, tags, false, false);
                                    m_ElementDataAssetBundleObjects = Global.assetBundleManager.Get(mElementDataAssetBundleID);
                                    mElementDataBundleLoadFlag = true;
                                }
                                else
                                {
                                    for (int i = 0; i < 2; i++)
                                    {
                                        mElementEnemyAtkObj[mLoadElementCount * 2 + i] = null;
                                    }
                                    mLoadElementCount++;
                                }
                            }
                            else
                            {
                                for (int i = 0; i < 2; i++)
                                {
                                    mElementEnemyAtkObj[mLoadElementCount * 2 + i] = null;
                                }
                                mLoadElementCount++;
                            }
                        }
                        else
                        {
                            if (m_ElementDataAssetBundleObjects != null && m_ElementDataAssetBundleObjects.isDone)
                            {
                                // The first two list entries of the attack effect prefab become
                                // the slot's pair, matching the player layout.
                                GameObject battlePrefab = (GameObject)m_ElementDataAssetBundleObjects.Object[0].asset;
                                GameObjectList baseObj = battlePrefab.GetComponent<GameObjectList>();
                                mElementEnemyAtkObj[mLoadElementCount * 2] = baseObj.ListData[0];
                                mElementEnemyAtkObj[mLoadElementCount * 2 + 1] = baseObj.ListData[1];
                                m_ElementDataAssetBundleObjects = null;
                                mUnloadList[mUnloadListCount] = mElementDataAssetBundleID;
                                mUnloadListCount++;
                                mElementDataAssetBundleID = -1;
                                mElementDataBundleLoadFlag = false;
                                mLoadElementCount++;
                            }
                        }

                        // The phase runs over every QuestEnemyList index. When it ends,
                        // mLoadElementDataStart is cleared and the state is set to
                        // eELEMENT_DATA_NUM, so later calls do nothing.
                        if (mLoadElementCount == dataContainer.QuestEnemyList.Length)
                        {
                            Debug.Log("ELEMENT_ENEMY_ATK_END");
                            mLoadElementCount = 0;
                            mLoadElementEnemyAtkFlag = true;
                            mLoadElementDataStart = false;
                            mEffectDataState = ELEMENT_DATA_STATE.eELEMENT_DATA_NUM;
                        }
                    }
                    break;
            }
        }
    }
    #endregion
}
