/*
 * Loads the battle's asset bundles one per frame and prepares each player card's final battle
 * stats. Update first checks every bundle handle for an error and stops on the first one that
 * failed. It then runs the category loaders and steps a state machine through player units,
 * enemies, bosses, bullets and attack sounds. The stages share one request slot (mBundleLoadFlag,
 * mAssetBundleID, m_AssetBundleObjects) and record each finished bundle in mUnloadList. When every
 * completion flag is set, the recorded bundles are unloaded and mLoadEndFlag ends loading.
 * SetPlayerData applies clan equipment, leader and friend skills, GvG and raid or musou boosts to
 * a card, then copies the results into mPlayerArmyParam.
 */
using System;
using UnityEngine;

public partial class BattleRoot : MonoBehaviour
{
    // ----------------------
    // 更新
    // ----------------------
    void Update()
    {
		// The whole body runs only while loading is unfinished and no error has been reported.
		// Nothing in this method clears mBundleErrorFlag, so after a failure Update stays idle
		// until that flag is cleared somewhere else.
		if(!mLoadEndFlag && !mBundleErrorFlag)
		{
            // エラーチェック
            if (m_AssetBundleObjects  != null && m_AssetBundleObjects.isError)
            {
                // The flag is set before the window is created, so later frames skip this block
                // and one failure produces one window. The return stops the rest of this frame's
                // loading. The checks run in a fixed order, and only the first failing handle in
                // that order is reported, each with its own reset callback.
                mBundleErrorFlag = true;
                CreateErrorBattleBundleWindow(m_AssetBundleObjects, BundleParamReset, this.gameObject);
                return;
            }

			
			// サウンドのエラーチェック
			if(m_SoundAssetBundleObjects  != null && m_SoundAssetBundleObjects.isError)
			{
				mBundleErrorFlag = true;
				CreateErrorBattleBundleWindow(m_SoundAssetBundleObjects, BundleSoundParamReset, this.gameObject);
				return;
			}

            // 共通データのエラーチェック
			if(m_CommonAssetBundleObjects  != null && m_CommonAssetBundleObjects.isError)
			{
				mBundleErrorFlag = true;
				CreateErrorBattleBundleWindow(m_CommonAssetBundleObjects, BundleCommonParamReset, this.gameObject);
				return;
			}

            // 属性ダメージデータのエラーチェック
            if (m_ElementDataAssetBundleObjects != null && m_ElementDataAssetBundleObjects.isError)
            {
				mBundleErrorFlag = true;
				CreateErrorBattleBundleWindow(m_ElementDataAssetBundleObjects, BundleElementDataParamReset, this.gameObject);
                return;
            }

            // スキルエフェクトデータのエラーチェック
            if (m_SkillEffectAssetBundleObjects != null && m_SkillEffectAssetBundleObjects.isError)
            {
				mBundleErrorFlag = true;
				CreateErrorBattleBundleWindow(m_SkillEffectAssetBundleObjects, BundleSkillEffectParamReset, this.gameObject);
                return;
            }

            // 討伐戦エフェクトデータのエラーチェック
            if (m_RaidEffectAssetBundleObjects != null && m_RaidEffectAssetBundleObjects.isError)
            {
				mBundleErrorFlag = true;
				CreateErrorBattleBundleWindow(m_RaidEffectAssetBundleObjects, BundleRaidEffectParamReset, this.gameObject);
                return;
            }

            // カットインデータのエラーチェック
            if (m_CutinAssetBundleObjects != null && m_CutinAssetBundleObjects.isError)
            {
				mBundleErrorFlag = true;
				CreateErrorBattleBundleWindow(m_CutinAssetBundleObjects, BundleCutinParamReset, this.gameObject);
                return;
            }

            // バトルデータのエラーチェック
            if (m_BattleAssetBundleObjects != null && m_BattleAssetBundleObjects.isError)
            {
				mBundleErrorFlag = true;
				CreateErrorBattleBundleWindow(m_BattleAssetBundleObjects, BundleBattleParamReset, this.gameObject);
                return;
            }

            // 初期化データのエラーチェック
            if (m_InitAssetBundleObjects != null && m_InitAssetBundleObjects.isError)
            {
				mBundleErrorFlag = true;
				CreateErrorBattleBundleWindow(m_InitAssetBundleObjects, BundleInitParamReset, this.gameObject);
                return;
            }

            // Collaboデータのエラーチェック
            if (m_CollaboAssetBundleObjects != null && m_CollaboAssetBundleObjects.isError)
            {
				mBundleErrorFlag = true;
				CreateErrorBattleBundleWindow(m_CollaboAssetBundleObjects, BundleCollaboParamReset, this.gameObject);
                return;
            }

            // Waveデータのエラーチェック
            if (m_WaveAssetBundleObjects != null && m_WaveAssetBundleObjects.isError)
            {
				mBundleErrorFlag = true;
				CreateErrorBattleBundleWindow(m_WaveAssetBundleObjects, BundleWaveParamReset, this.gameObject);
                return;
            }

            // その他データのロード
            LoadBundleSkillEffectUpdate();
            // These category loaders run every frame together with the skill-effect call above,
            // whatever mLoadState is. Their bundles therefore load alongside the unit state
            // machine below rather than after it.
            LoadBundleRaidEffectUpdate();
            LoadBundleElementDataUpdate();
            LoadBundleSoundUpdate();
            LoadBundleCutinUpdate();
            LoadBundleCommonUpdate();
            LoadBundleBattleUpdate();
            LoadBundleInitDataUpdate();
            LoadBundleCollaboUpdate();
            LoadBundleWaveUpdate();

            // Each stage handles one bundle at a time. When mBundleLoadFlag is false, a request is
            // started. When it is true, the stage waits for isDone. Only one request is ever
            // outstanding, and because m_AssetBundleObjects is also the first handle tested above,
            // a failed unit, bullet or sound bundle is caught by that error check on the next
            // frame.
            switch (mLoadState)
            {
				// プレイヤーユニット
				case LOAD_STATE.ePLAYER_LOAD:
					if(!mLoadPlayerUnitFlag)
					{
						// mLoadPlayerUnitCount indexes both mPlayerArmyParam and mPlayerUnitObj
						// and runs from 0 up to mBaseCardNum, so both arrays must hold at least
						// mBaseCardNum entries.
						if(mLoadPlayerUnitCount != mBaseCardNum)
						{
							// ロードを開始する。
							if(!mBundleLoadFlag)
							{
								// A paramID of -1 or below marks an empty slot. The slot gets a
								// null object and still counts toward mNowFile. Only one slot
								// advances per frame, whether it is skipped or finishes loading,
								// so each slot costs at least one frame.
								if(mPlayerArmyParam[mLoadPlayerUnitCount].paramID > -1)
								{
									// The asset name pads the image ID to four digits. For
									// example, image ID 37 gives "Unit0037".
									string url = Global.GetUnitImageUrl(mPlayerArmyParam[mLoadPlayerUnitCount].paramImageID);
									string[] names = {"Unit" + mPlayerArmyParam[mLoadPlayerUnitCount].paramImageID.ToString("D4")};
									mAssetBundleID = Global.assetBundleManager.Load(url, names, false, false);
									m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);
									
									mBundleLoadFlag = true;
								}
								else
								{
									mPlayerUnitObj[mLoadPlayerUnitCount] = null;
									mLoadPlayerUnitCount++;	
									mNowFile++;
								}
							}
							// ロード完了
							else if(m_AssetBundleObjects != null && m_AssetBundleObjects.isDone)
							{
								// Only the first loaded object is used, and it is cast to
								// GameObject. A bundle whose first asset is not a GameObject would
								// make this cast throw.
								mPlayerUnitObj[mLoadPlayerUnitCount] = (GameObject)m_AssetBundleObjects.Object[0].asset;
								m_AssetBundleObjects = null;
                                // Bundle IDs are collected here and unloaded together only after
                                // every stage has finished. mUnloadList must have room for every
                                // unit, enemy, boss, bullet and sound bundle loaded in one battle.
                                mUnloadList[mUnloadListCount] = mAssetBundleID;
                                mUnloadListCount++;
								// Clearing the ID and the busy flag lets the next frame start a
								// request for the next slot.
								mAssetBundleID = -1;
								mBundleLoadFlag = false;
								mLoadPlayerUnitCount++;
                                mNowFile++;
							}
						}

						// ロード完了
						if(mLoadPlayerUnitCount == mBaseCardNum)
						{
                            // This check runs in the same frame as the last increment, so the move
                            // to the enemy stage costs no extra frame. If mBaseCardNum is 0, the
                            // transition happens on the first pass. The counter is reset to 0
                            // here.
                            Debug.Log("UNITEND");
							mLoadPlayerUnitCount = 0;
							mLoadPlayerUnitFlag = true;
                            mLoadState = LOAD_STATE.eENEMY_LOAD;
						}
					}
					break;

				// 敵ユニット
				case LOAD_STATE.eENEMY_LOAD:
					if(!mLoadEnemyUnitFlag)
					{
						// The loop bound comes from QuestEnemyList.Length, but the index is used
						// on mEnemyArmyParam and mEnemyUnitObj, so those arrays must be at least
						// that long.
						if(mLoadEnemyUnitCount != dataContainer.QuestEnemyList.Length)
						{
							// ロードを開始する。
							if(!mBundleLoadFlag)
							{
								if(mEnemyArmyParam[mLoadEnemyUnitCount].paramID > -1)
								{
									// A non-negative image ID loads enemy art. A negative one
									// loads player unit art using the negated ID. For example, -12
									// loads unit 12 from the unit URL under the name "Unit0012".
									if(mEnemyArmyParam[mLoadEnemyUnitCount].paramImageID >= 0)
									{
										string url = Global.GetEnemyImageUrl(mEnemyArmyParam[mLoadEnemyUnitCount].paramImageID);
										string[] names = {"Enemy" + mEnemyArmyParam[mLoadEnemyUnitCount].paramImageID.ToString("D4")};
										mAssetBundleID = Global.assetBundleManager.Load(url, names, false, false);
										m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);
									}
									else
									{
										int unitId = - mEnemyArmyParam[mLoadEnemyUnitCount].paramImageID;
										string url = Global.GetUnitImageUrl(unitId);
										string[] names = {"Unit" + unitId.ToString("D4")};
										mAssetBundleID = Global.assetBundleManager.Load(url, names, false, false);
										m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);
									}

					                mBundleLoadFlag = true;
								}
								else
								{
									mEnemyUnitObj[mLoadEnemyUnitCount] = null;
									mLoadEnemyUnitCount++;	
                                    mNowFile++;
								}
							}
							// ロード完了
							else if(m_AssetBundleObjects != null && m_AssetBundleObjects.isDone)
							{
								mEnemyUnitObj[mLoadEnemyUnitCount] = (GameObject)m_AssetBundleObjects.Object[0].asset;
								m_AssetBundleObjects = null;
                                mUnloadList[mUnloadListCount] = mAssetBundleID;
                                mUnloadListCount++;
								mAssetBundleID = -1;
								mBundleLoadFlag = false;
								mLoadEnemyUnitCount++;
                                mNowFile++;
							}
						}

						// ロード完了
						if(mLoadEnemyUnitCount == dataContainer.QuestEnemyList.Length)
						{
                            // Once every enemy slot has been loaded or skipped, the counter is
                            // reset and the boss stage begins.
                            Debug.Log("ENEMYEND");
							mLoadEnemyUnitCount = 0;
							mLoadEnemyUnitFlag = true;
                            mLoadState = LOAD_STATE.eBOSS_LOAD;
						}
					}
					break;

				// ボスユニット
				case LOAD_STATE.eBOSS_LOAD:
					if(!mLoadBossUnitFlag)
					{
						// Bosses follow the same pattern. The bound is QuestBossList.Length, and
						// the index is used on mBossParam and mBossUnitObj.
						if(mLoadBossUnitCount != dataContainer.QuestBossList.Length)
						{
							// ロードを開始する。
							if(!mBundleLoadFlag)
							{
								if(mBossParam[mLoadBossUnitCount].paramID > -1)
								{
									string url = Global.GetBossImageUrl(mBossParam[mLoadBossUnitCount].paramImageID);
									string[] names = {"Boss" + mBossParam[mLoadBossUnitCount].paramImageID.ToString("D4")};
									mAssetBundleID = Global.assetBundleManager.Load(url, names, false, false);
									m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);
									
									mBundleLoadFlag = true;
								}
								else
								{
									mBossUnitObj[mLoadBossUnitCount] = null;
									mLoadBossUnitCount++;	
                                    mNowFile++;
								}
							}
							// ロード完了
							else if(m_AssetBundleObjects != null && m_AssetBundleObjects.isDone)
							{
								mBossUnitObj[mLoadBossUnitCount] = (GameObject)m_AssetBundleObjects.Object[0].asset;
								m_AssetBundleObjects = null;
                                mUnloadList[mUnloadListCount] = mAssetBundleID;
                                mUnloadListCount++;
								mAssetBundleID = -1;
								mBundleLoadFlag = false;
								mLoadBossUnitCount++;
                                mNowFile++;
							}
						}

						// ロード完了
						if(mLoadBossUnitCount == dataContainer.QuestBossList.Length)
						{
                            // CalcBattleSe is called after all bosses are done and before
                            // mLoadBulletCountMax and mLoadAtkSeCountMax are tested, which fixes
                            // its place in the order.
                            Debug.Log("BOSSEND");
							mLoadBossUnitCount = 0;
							mLoadBossUnitFlag = true;

							// バトルSE設定
							CalcBattleSe();

							// 弾ロードへ遷移
							if(mLoadBulletCountMax > 0)
							{
                            	// Empty stages are skipped by setting their done flags directly.
                            	// If there are no bullets and no sounds, both flags are set and
                            	// mNowFile rises once, matching the single increment the sound
                            	// stage adds when it finishes. mLoadState then stays at
                            	// eBOSS_LOAD, but the set boss flag keeps that case inert.
                            	mLoadState = LOAD_STATE.eBULLET_LOAD;
							}
							else
							{
								mLoadBulletFlag = true;

								// 攻撃SEロードへ遷移
								if(mLoadAtkSeCountMax > 0)
								{
									mLoadState = LOAD_STATE.eATK_SE_LOAD;
								}
								else
								{
									mLoadAtkSeFlag = true;
                                	mNowFile++;
								}
							}
						}
					}
					break;
				
				// 弾
				case LOAD_STATE.eBULLET_LOAD:
                    if (!mLoadBulletFlag)
					{
						// Unlike the unit stages, bullets have no empty-slot check, so every entry
						// of mLoadBulletList up to mLoadBulletCountMax is requested.
						if(mLoadBulletCount != mLoadBulletCountMax)
						{
							// ロードを開始する。
							if(!mBundleLoadFlag)
							{
								string url = Global.GetBulletEffectImageUrl(mLoadBulletList[mLoadBulletCount]);
								// The bullet asset name is not padded. For example, ID 5 gives
								// "BulletEffect5".
								string[] names = {"BulletEffect" + mLoadBulletList[mLoadBulletCount].ToString()};
								mAssetBundleID = Global.assetBundleManager.Load(url, names, false, false);
								m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);
								
								mBundleLoadFlag = true;
							}
							// ロード完了
							else if(m_AssetBundleObjects != null && m_AssetBundleObjects.isDone)
							{
								mBulletObj[mLoadBulletCount] = (GameObject)m_AssetBundleObjects.Object[0].asset;
								m_AssetBundleObjects = null;
                                mUnloadList[mUnloadListCount] = mAssetBundleID;
                                mUnloadListCount++;
								mAssetBundleID = -1;
								mBundleLoadFlag = false;
								mLoadBulletCount++;
                                mNowFile++;
							}
						}

						// ロード完了
						if(mLoadBulletCount == mLoadBulletCountMax)
						{
							// Once every bullet is loaded, the sound stage starts, or it is marked
							// done when there are no sounds. In that case mNowFile is incremented
							// here, as in the boss stage.
							Debug.Log("BULLETEND");
							mLoadBulletCount = 0;
							mLoadBulletFlag = true;

							// 攻撃SEロードへ遷移
							if(mLoadAtkSeCountMax > 0)
							{
								mLoadState = LOAD_STATE.eATK_SE_LOAD;
							}
							else
							{
								mLoadAtkSeFlag = true;
                            	mNowFile++;
							}
                        }
                    }
					break;
				
				// 攻撃SE
				case LOAD_STATE.eATK_SE_LOAD:
					if(!mLoadAtkSeFlag)
					{
						if(mLoadAtkSeCount != mLoadAtkSeCountMax)
						{
							// ロードを開始する。
							if(!mBundleLoadFlag)
							{
								// An entry of -1 or below stores a null clip and advances without
								// loading. Sound entries do not touch mNowFile individually.
								if(mLoadAtkSeList[mLoadAtkSeCount] > -1)
								{
									string url = Global.GetAtkSeDataUrl(mLoadAtkSeList[mLoadAtkSeCount]);
									// The sound bundle is requested with null names instead of a
									// name list.
									mAssetBundleID = Global.assetBundleManager.Load(url, null, false, false);
									m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);
									
									mBundleLoadFlag = true;
								}
								else
								{
									mAtkSeClip[mLoadAtkSeCount] = null;
									mLoadAtkSeCount++;	
								}
							}
							// ロード完了
							else if(m_AssetBundleObjects != null && m_AssetBundleObjects.isDone)
							{
								// The clip is taken from the AudioSource on the bundle's first
								// object, so that object must carry an AudioSource component.
								GameObject seObj = (GameObject)m_AssetBundleObjects.Object[0].asset;
								mAtkSeClip[mLoadAtkSeCount] = seObj.GetComponent<AudioSource>().clip;
	
								m_AssetBundleObjects = null;
                                mUnloadList[mUnloadListCount] = mAssetBundleID;
                                mUnloadListCount++;
								mAssetBundleID = -1;
								mBundleLoadFlag = false;
								mLoadAtkSeCount++;
							}
						}

						// Unlike the other stages, neither the counter nor mLoadState is changed
						// here. The set flag alone stops further sound work, and mNowFile rises
						// once for the whole sound stage.
						if(mLoadAtkSeCount == mLoadAtkSeCountMax)
						{
							mLoadAtkSeFlag = true;
                            mNowFile++;
							Debug.Log("ATKSEEND");
						}
					}
					break;
            }

			// Loading ends only when every flag is set, including those for backgrounds, card
			// images, voices, effects, cut-ins, events and waves that are not set by this state
			// machine. Any one flag staying false keeps this method polling every frame.
			if (!mLoadEndFlag &&
				mLoadPlayerUnitFlag  &&
				mLoadEnemyUnitFlag   &&
				mLoadBossUnitFlag    &&
				mLoadBulletFlag      &&
				mLoadAtkSeFlag       &&
				mLoadBgFlag          &&
				mLoadCardImageFlag   &&
                mLoadVoiceDataFlag   &&
                mLoadCommonEffectFlag &&
                mLoadCommonDataFlag   &&
                mLoadSkillEffectFlag  &&
                mLoadRaidEffectFlag  &&
				mLoadElementEffectFlag &&
				mLoadElementAtkFlag &&
				mLoadElementEnemyAtkFlag &&
                mLoadSceneEffectFlag &&
                mLoadCutInChrFlag    &&
                mLoadCutInFinishFlag &&
                mLoadGeneralFlag     &&
                mLoadEventFlag       &&
                mLoadInitDataFlag    &&
                mLoadCollaboFlag     &&
                mLoadWaveFlag
				){
                // Each bundle recorded by the stages is unloaded before Release is called on the
                // manager. Setting mLoadEndFlag afterwards turns off the whole Update body for
                // good.
                for (int i = 0; i < mUnloadListCount; i++)
                {
                    Global.assetBundleManager.Unload(mUnloadList[i]);
                }
                mUnloadListCount = 0;

                Global.assetBundleManager.Release();
                mLoadEndFlag = true;
            }
        }
    }

    // ----------------------
    // プレイヤー数値セット
    // ----------------------
    private void SetPlayerData(int nIndex, int nDataIndex)
    {
        // nIndex selects the card in dataContainer.QuestCardList. nDataIndex selects the slot in
        // mPlayerArmyParam, mKillerAtkRate and mKillerUnitFlag. The card's list position is stored
        // in its army slot.
        mPlayerArmyParam[nDataIndex].paramPosIndex = nIndex;

        // リーダースキル(初期化)
        mCalcHp = 0;
        // These accumulators are shared fields and are reset on every call, so bonuses totalled
        // for a previous card do not leak into this card's stats.
        mCalcAtk = 0;
        mCalcDef = 0;
        mCalcAttackSpeed = 0.0f;
        mCalcMoveSpeed = 0.0f;
        mCalcCritical = 0;
        mCalcSkillCost = 0.0f;

        // 団錬錬ステータスアップ
        if (dataContainer.ClanEquipBattle != null)
        {
            // Clan equipment values are applied only when battle clan equipment data exists. Three
            // of its values are passed for this card.
            adjustClanEquip(dataContainer.QuestCardList[nIndex],
                       dataContainer.ClanEquipBattle.equip_id2_val,
                       dataContainer.ClanEquipBattle.equip_id3_val,
                       dataContainer.ClanEquipBattle.equip_id4_val);
        }


        // リーダー
        adjustPlayerUnitFromLeaderSkill(dataContainer.QuestCardList[nIndex],
            dataContainer.QuestCardList[0].type1, dataContainer.QuestCardList[0].target1, dataContainer.QuestCardList[0].value1);
        // Card 0 in QuestCardList is the leader. Its three skill slots, each a type, target and
        // value, are applied to every card this method processes, including card 0 itself.
        adjustPlayerUnitFromLeaderSkill(dataContainer.QuestCardList[nIndex],
            dataContainer.QuestCardList[0].type2, dataContainer.QuestCardList[0].target2, dataContainer.QuestCardList[0].value2);
        adjustPlayerUnitFromLeaderSkill(dataContainer.QuestCardList[nIndex],
            dataContainer.QuestCardList[0].type3, dataContainer.QuestCardList[0].target3, dataContainer.QuestCardList[0].value3);

        // フレンド
        if (dataContainer.SupportUser.is_friend != eFRIEND_TYPE.eNOFRIEND)
        {
            // The friend's three leader skill slots, read from mFriendCardIndex, are added only
            // when the support user is marked as a friend.
            adjustPlayerUnitFromLeaderSkill(dataContainer.QuestCardList[nIndex],
                dataContainer.QuestCardList[mFriendCardIndex].type1, dataContainer.QuestCardList[mFriendCardIndex].target1, dataContainer.QuestCardList[mFriendCardIndex].value1);
            adjustPlayerUnitFromLeaderSkill(dataContainer.QuestCardList[nIndex],
                dataContainer.QuestCardList[mFriendCardIndex].type2, dataContainer.QuestCardList[mFriendCardIndex].target2, dataContainer.QuestCardList[mFriendCardIndex].value2);
            adjustPlayerUnitFromLeaderSkill(dataContainer.QuestCardList[nIndex],
                dataContainer.QuestCardList[mFriendCardIndex].type3, dataContainer.QuestCardList[mFriendCardIndex].target3, dataContainer.QuestCardList[mFriendCardIndex].value3);
        }

        // GvG
        if (mGvGModeFlag)
        {
            // In GvG the three skill slots of enemy list entry 0 feed a separate attack total.
            // That total is added to last_atk here, before the ordinary mCalcAtk addition below.
            mGvGCalcPlayerAtk = 0;

			adjustGvGPlayerUnitFromLeaderSkill(dataContainer.QuestCardList[nIndex],
                dataContainer.QuestEnemyList[0].type1, dataContainer.QuestEnemyList[0].value1);
            adjustGvGPlayerUnitFromLeaderSkill(dataContainer.QuestCardList[nIndex],
                dataContainer.QuestEnemyList[0].type2, dataContainer.QuestEnemyList[0].value2);
            adjustGvGPlayerUnitFromLeaderSkill(dataContainer.QuestCardList[nIndex],
                dataContainer.QuestEnemyList[0].type3, dataContainer.QuestEnemyList[0].value3);

            dataContainer.QuestCardList[nIndex].last_atk = dataContainer.QuestCardList[nIndex].last_atk + mGvGCalcPlayerAtk;
        }

        // Flat bonuses are added before any multiplicative boost. For example, last_atk 1000 plus
        // mCalcAtk 200 with boost_atk 1.5 gives 1800, not 1700.
        dataContainer.QuestCardList[nIndex].last_hp = dataContainer.QuestCardList[nIndex].last_hp + mCalcHp;
        dataContainer.QuestCardList[nIndex].last_atk = dataContainer.QuestCardList[nIndex].last_atk + mCalcAtk;
        dataContainer.QuestCardList[nIndex].last_def = dataContainer.QuestCardList[nIndex].last_def + mCalcDef;

        // Subjugationの場合は討伐戦でパラメータブースト
        if (mSubjugationFlag)
        {
            for (int i = 0; i < dataContainer.RaidBoostCard.Length; i++)
            {
                if (dataContainer.QuestCardList[nIndex].user_card_id == dataContainer.RaidBoostCard[i].user_card_id)
                {
                    // Boost cards are matched by user_card_id, and each match multiplies again.
                    // The int cast truncates, so 1001 × 1.5 = 1501.5 becomes 1501.
                    dataContainer.QuestCardList[nIndex].last_hp =  (int)(dataContainer.QuestCardList[nIndex].last_hp * dataContainer.RaidBoostCard[i].boost_hp);
                    dataContainer.QuestCardList[nIndex].last_atk = (int)(dataContainer.QuestCardList[nIndex].last_atk * dataContainer.RaidBoostCard[i].boost_atk);
                    dataContainer.QuestCardList[nIndex].last_def = (int)(dataContainer.QuestCardList[nIndex].last_def * dataContainer.RaidBoostCard[i].boost_def);
					mKillerAtkRate[nDataIndex] = dataContainer.RaidBoostCard[i].killer_boost;
						
					// Only a killer rate above 1.1 marks the unit. Nothing here clears
					// mKillerUnitFlag, so a flag set earlier for this slot stays set.
					if(mKillerAtkRate[nDataIndex] > 1.1f)
					{
						mKillerUnitFlag[nDataIndex] = true;
					}
				}
            }
        }
		// 無双の場合は無双でパラメータブースト
		else if(mMatchlessModeFlag)
		{
			// Musou boosts are checked only when raid mode is off, so the two boost tables are
			// never both applied to one card.
			for (int i = 0; i < dataContainer.MusouBoostCard.Length; i++)
            {
                if (dataContainer.QuestCardList[nIndex].user_card_id == dataContainer.MusouBoostCard[i].user_card_id)
                {
                    dataContainer.QuestCardList[nIndex].last_hp =  (int)(dataContainer.QuestCardList[nIndex].last_hp * dataContainer.MusouBoostCard[i].boost_hp);
                    dataContainer.QuestCardList[nIndex].last_atk = (int)(dataContainer.QuestCardList[nIndex].last_atk * dataContainer.MusouBoostCard[i].boost_atk);
                    dataContainer.QuestCardList[nIndex].last_def = (int)(dataContainer.QuestCardList[nIndex].last_def * dataContainer.MusouBoostCard[i].boost_def);
					mKillerAtkRate[nDataIndex] = dataContainer.MusouBoostCard[i].killer_boost;
						
					if(mKillerAtkRate[nDataIndex] > 1.1f)
					{
						mKillerUnitFlag[nDataIndex] = true;
					}
				}
            }
		}

        // AttackSpeed値が異常な値にならないように
        mCalcAttackSpeed = mCalcAttackSpeed + 1.0f;
        // One is added so the divisor is one plus the bonus. For example, a bonus of 0.25 turns
        // 2.0 into 2.0 / 1.25 = 1.6, and no bonus leaves the value unchanged. A bonus of exactly
        // -1.0 would make the divisor zero.
        dataContainer.QuestCardList[nIndex].attackSpeed = dataContainer.QuestCardList[nIndex].attackSpeed / mCalcAttackSpeed;
        // Move speed and critical bonuses are simply added, unlike attack speed, which is divided.
        dataContainer.QuestCardList[nIndex].moveSpeed = dataContainer.QuestCardList[nIndex].moveSpeed + mCalcMoveSpeed;
        dataContainer.QuestCardList[nIndex].critical = dataContainer.QuestCardList[nIndex].critical + mCalcCritical;
        Debug.Log("==========LastParamLeaderSkill========");
        Debug.Log("name = " + dataContainer.QuestCardList[nIndex].card_name);
        Debug.Log("lastHp = " + dataContainer.QuestCardList[nIndex].last_hp);
        Debug.Log("lastAtk = " + dataContainer.QuestCardList[nIndex].last_atk);
        Debug.Log("lastDef = " + dataContainer.QuestCardList[nIndex].last_def);
        Debug.Log("lastAtkSpeed = " + dataContainer.QuestCardList[nIndex].attackSpeed);
        Debug.Log("lastMoveSpeed = " + dataContainer.QuestCardList[nIndex].moveSpeed);
        Debug.Log("=============================");

        // paramID and paramImageID both take the card number, so any card with a card number of 0
        // or above is requested in the player load stage. paramAttackType starts as short and may
        // change below.
        mPlayerArmyParam[nDataIndex].paramID = dataContainer.QuestCardList[nIndex].cardno;
		mPlayerArmyParam[nDataIndex].paramArmyType = (eARMY_TYPE)dataContainer.QuestCardList[nIndex].army_type;
		mPlayerArmyParam[nDataIndex].paramElementType = (eELEMENT_TYPE)dataContainer.QuestCardList[nIndex].elementType;
		mPlayerArmyParam[nDataIndex].paramAttackType = eATTACK_TYPE.eSHORT_ATTACK;
		mPlayerArmyParam[nDataIndex].paramDamageType = (eDAMAGE_TYPE)dataContainer.QuestCardList[nIndex].damageType;
		mPlayerArmyParam[nDataIndex].paramRarityType = (eRARITY_TYPE)dataContainer.QuestCardList[nIndex].rarity;
		mPlayerArmyParam[nDataIndex].paramKind = 0;
		mPlayerArmyParam[nDataIndex].paramImageID = dataContainer.QuestCardList[nIndex].cardno;
		mPlayerArmyParam[nDataIndex].paramHp = dataContainer.QuestCardList[nIndex].last_hp;
		mPlayerArmyParam[nDataIndex].paramAttack = dataContainer.QuestCardList[nIndex].last_atk;
		mPlayerArmyParam[nDataIndex].paramDefense = dataContainer.QuestCardList[nIndex].last_def;
        mPlayerArmyParam[nDataIndex].paramCritical = dataContainer.QuestCardList[nIndex].critical;
		mPlayerArmyParam[nDataIndex].paramBulletID = dataContainer.QuestCardList[nIndex].bulletID;
		mPlayerArmyParam[nDataIndex].paramAtkSe = -1;
		mPlayerArmyParam[nDataIndex].paramAtkEndSe = -1;

        // The element attack ID depends on the bullet ID. A bullet ID of -1 gives army type ×
        // eNONE + element type, so army type 2 with element 3 gives 2 × eNONE + 3. A bullet ID of
        // 0 or above uses blStartEffectID, or the same formula when that is -1. Any other negative
        // bullet ID gives its absolute value, so -7 gives 7.
        if (mPlayerArmyParam[nDataIndex].paramBulletID == -1)
        {
            mPlayerArmyParam[nDataIndex].paramElementAtkID = ((int)mPlayerArmyParam[nDataIndex].paramArmyType * (int)eELEMENT_TYPE.eNONE) +
                (int)mPlayerArmyParam[nDataIndex].paramElementType;
        }
        else if (mPlayerArmyParam[nDataIndex].paramBulletID >= 0)
        {
            if (dataContainer.QuestCardList[nIndex].blStartEffectID == -1)
            {
                mPlayerArmyParam[nDataIndex].paramElementAtkID = ((int)mPlayerArmyParam[nDataIndex].paramArmyType * (int)eELEMENT_TYPE.eNONE) +
                    (int)mPlayerArmyParam[nDataIndex].paramElementType;
            }
            else
            {
                mPlayerArmyParam[nDataIndex].paramElementAtkID = dataContainer.QuestCardList[nIndex].blStartEffectID;
            }
        }
        else
        {
            mPlayerArmyParam[nDataIndex].paramElementAtkID = System.Math.Abs(mPlayerArmyParam[nDataIndex].paramBulletID);
        }

		mPlayerArmyParam[nDataIndex].paramSummonCost = dataContainer.QuestCardList[nIndex].cost;
		// Element values are stored as percentages and converted to fractions. For example, 50
		// becomes 0.5.
		mPlayerArmyParam[nDataIndex].paramElementRed = (float)dataContainer.QuestCardList[nIndex].elementRed * 0.01f;
		mPlayerArmyParam[nDataIndex].paramElementBlue = (float)dataContainer.QuestCardList[nIndex].elementBlue * 0.01f;
		mPlayerArmyParam[nDataIndex].paramElementGreen = (float)dataContainer.QuestCardList[nIndex].elementGreen * 0.01f;
		mPlayerArmyParam[nDataIndex].paramElementYellow = (float)dataContainer.QuestCardList[nIndex].elementYellow * 0.01f;
		mPlayerArmyParam[nDataIndex].paramElementPurple = (float)dataContainer.QuestCardList[nIndex].elementPurple * 0.01f;
        mPlayerArmyParam[nDataIndex].paramMoveSpeed = dataContainer.QuestCardList[nIndex].moveSpeed;
		mPlayerArmyParam[nDataIndex].paramAttackSpeed = dataContainer.QuestCardList[nIndex].attackSpeed;
		mPlayerArmyParam[nDataIndex].paramAttackRange = dataContainer.QuestCardList[nIndex].attackRange;
		mPlayerArmyParam[nDataIndex].paramBulletHitRange = dataContainer.QuestCardList[nIndex].bulletHitRange;
		mPlayerArmyParam[nDataIndex].paramObjectHitRange = dataContainer.QuestCardList[nIndex].objectHitRange;
		mPlayerArmyParam[nDataIndex].paramPriorityOffset = dataContainer.QuestCardList[nIndex].priorityOffset;
		mPlayerArmyParam[nDataIndex].paramIconOffset = dataContainer.QuestCardList[nIndex].iconOffset;
		mPlayerArmyParam[nDataIndex].paramSummonEffOffsetX = dataContainer.QuestCardList[nIndex].summonEffectOffsetX;
		mPlayerArmyParam[nDataIndex].paramSummonEffOffsetY = dataContainer.QuestCardList[nIndex].summonEffectOffsetY;
		mPlayerArmyParam[nDataIndex].paramHitEffOffsetX = dataContainer.QuestCardList[nIndex].hitEffectOffsetX;
		mPlayerArmyParam[nDataIndex].paramHitEffOffsetY = dataContainer.QuestCardList[nIndex].hitEffectOffsetY;
		mPlayerArmyParam[nDataIndex].paramMultiAttackRange = dataContainer.QuestCardList[nIndex].searchRange;
		mPlayerArmyParam[nDataIndex].paramAdditional = 0;
		mPlayerArmyParam[nDataIndex].paramAdditionalMax = 0;
		mPlayerArmyParam[nDataIndex].paramAdditionalRate = 0.0f;

		switch((eADDITIONAL_SKILL_TYPE)mPlayerArmyParam[nDataIndex].paramAdditional)
		{
			case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP:
				mUseUnitAtkUp = true;
				break;
			case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN:
				mUseUnitAtkDown = true;
				break;
			case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP:
				mUseUnitDefUp = true;
				break;
			case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN:
				mUseUnitDefDown = true;
				break;
			case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER:
				mUseUnitBarrier = true;
				break;
			case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW:
				mUseUnitSlow = true;
				break;
			case eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS:
				mUseUnitDark = true;
				break;
		}

		// 弾IDがあれば遠距離の所かだけ短距離の場合を記述
		if(mPlayerArmyParam[nDataIndex].paramBulletID > -1)
		{
			mPlayerArmyParam[nDataIndex].paramAttackType = eATTACK_TYPE.eLONG_ATTACK;

			if( mPlayerArmyParam[nDataIndex].paramDamageType >= eDAMAGE_TYPE.eTYPE_F_DAMAGE &&
				mPlayerArmyParam[nDataIndex].paramDamageType <= eDAMAGE_TYPE.eTYPE_H_DAMAGE &&
				mPlayerArmyParam[nDataIndex].paramArmyType != eARMY_TYPE.eARCHER &&
				mPlayerArmyParam[nDataIndex].paramArmyType != eARMY_TYPE.eWIZARD)
			{
				mPlayerArmyParam[nDataIndex].paramAttackType = eATTACK_TYPE.eSHORT_ATTACK;
			}
		}

		// 攻撃速度を補正する
		if(mPlayerArmyParam[nDataIndex].paramAttackType == eATTACK_TYPE.eSHORT_ATTACK)
		{
			// Attack speed is given a floor of 0.25 for short-range and 0.35 for long-range units.
			// For example, 0.2 becomes 0.25 for a short-range unit, while 0.3 becomes 0.35 for a
			// long-range one.
			if(mPlayerArmyParam[nDataIndex].paramAttackSpeed <= 0.25f)
			{
				mPlayerArmyParam[nDataIndex].paramAttackSpeed = 0.25f;
			}
		}
		else if(mPlayerArmyParam[nDataIndex].paramAttackType == eATTACK_TYPE.eLONG_ATTACK)
		{
			if(mPlayerArmyParam[nDataIndex].paramAttackSpeed <= 0.35f)
			{
				mPlayerArmyParam[nDataIndex].paramAttackSpeed = 0.35f;
			}
		}

        Debug.Log("Player");
        Debug.Log("Index = " + nIndex);
        Debug.Log("DataIndex = " + nDataIndex);
        Debug.Log("ImageID = " + mPlayerArmyParam[nDataIndex].paramImageID);
    }
}
