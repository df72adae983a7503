/*
 * Loads the battle's optional asset bundles one frame at a time: skill and raid effects, cut-in
 * art, init data, attack sound effects, collaboration art and sound, and wave banners. Each
 * Load…Update method is a small state machine driven by a start flag and a "bundle load" flag.
 * While that flag is false it starts one load and keeps its handle and request; while it is true
 * it polls isDone, takes Object[0].asset, and moves on. Because each loader keeps only one handle
 * and request, it has at most one bundle in flight at a time. Finished handles are collected in
 * mUnloadList (attack sound effects excepted), and OnDestroy releases them together with any
 * handles still held.
 */
using UnityEngine;

public partial class BattleRoot : MonoBehaviour
{
	private enum ELEMENT_DATA_STATE {
		eELEMENT_EFFECT_LOAD = 0,
		eELEMENT_ATK_LOAD,
		eELEMENT_ENEMY_ATK_LOAD,
		eELEMENT_DATA_NUM
	};
	private enum ELEMENT_STATE {
		eSET_ELEMENT = 0,
		eAURA_ELEMENT,
		eELEMENT_NUM
	};
	/// <summary>
	/// In LoadBundleSkillEffectUpdate only the first four values are used: compared with the load
	/// count modulo 4, they choose which of a skill's four effect IDs, and which array, the current
	/// step fills.
	/// </summary>
	private enum LOAD_STATE {
		ePLAYER_LOAD = 0,
		eENEMY_LOAD,
		eBOSS_LOAD,
		eBULLET_LOAD,
		eATK_SE_LOAD,
		eLOAD_NUM
	};
	/// <summary>
	/// Drives LoadBundleCutinUpdate: character textures first, then finish sprites; eCUTIN_NUM is
	/// the idle state after both are done.
	/// </summary>
	private enum CUTIN_STATE {
		eCUTIN_CHR_LOAD = 0,
		eCUTIN_FINISH_LOAD,
		eCUTIN_NUM
	};
	/// <summary>
	/// Drives LoadBundleCollaboUpdate through the character image, then the two sound effects;
	/// COLLABO_NUM matches no case, so the switch does nothing once loading has finished.
	/// </summary>
	private enum COLLABO_STATE {
		eCHR_COLLABO = 0,
		eSE0_COLLABO,
		eSE1_COLLABO,
		COLLABO_NUM
	};
	private enum BATTLE_STATE {
		eBG_LOAD = 0,
		eCARD_LOAD,
		eGENERAL_LOAD,
		eEVENT_LOAD,
		BATTLE_NUM
	};

	//======================================================================= 
	//skill effect_load.
	//======================================================================= 
	private void LoadBundleSkillEffectUpdate()
	{
		// Runs only between a start request and completion; mLoadSkillEffectFlag stays true
		// afterwards, so the work is not repeated.
		if(mLoadSkillEffectStart && (mLoadSkillEffectFlag == false))
		{	
			// The counter walks every skill and every slot in a single sequence: four steps per
			// skill. For example, count 9 gives slot 1 (sub effect) of skill 2.
			int nSetLoadState	= (mLoadSkillEffectCount % 4);
			int nLoadState		= (mLoadSkillEffectCount / 4);

			if(mSkillEffectBundleLoadFlag == false)
			{
				// Slot 0 reads paramEffectID into mSkillEffectObj, slot 1 paramEffectSubID into
				// mSkillSubEffectObj, slot 2 paramEffectUnitID into mSkillUnitEffectObj, and slot
				// 3 paramEffectUnitSubID into mSkillSubUnitEffectObj.
				if(nSetLoadState == (int)LOAD_STATE.ePLAYER_LOAD)
				{
					if(mPlayerSkillParam[nLoadState].paramEffectID != -1)
					{
						string pSkillEfcUrl = Global.GetSkillEffectImageUrl (mPlayerSkillParam[nLoadState].paramEffectID);

						// The asset name pads the ID to four digits, so effect 12 is requested as
						// "efc_skill0012".
						string[] pAssetName = new string[] {
							"efc_skill" + mPlayerSkillParam[nLoadState].paramEffectID.ToString ("D4"),
						};

						// Keeps both the handle, which is needed later for unloading, and the
						// request object that is polled on later frames.
						mSkillEffectAssetBundleID = Global.assetBundleManager.Load(pSkillEfcUrl, pAssetName, false, false);
						m_SkillEffectAssetBundleObjects = Global.assetBundleManager.Get (mSkillEffectAssetBundleID);
						mSkillEffectBundleLoadFlag = true;
					}
					else
					{
						// An ID of -1 means the slot has no effect: the slot is cleared and the
						// counter moves on in the same frame without starting a load.
						mSkillEffectObj[nLoadState] = null;
						mLoadSkillEffectCount++;
					}
				}
				else if(nSetLoadState == (int)LOAD_STATE.eENEMY_LOAD)
				{
					if(mPlayerSkillParam[nLoadState].paramEffectSubID != -1)
					{
						string pSkillEfcUrl = Global.GetSkillEffectImageUrl (mPlayerSkillParam[nLoadState].paramEffectSubID);
						
						string[] pAssetName = new string[] {
							"efc_skill" + mPlayerSkillParam[nLoadState].paramEffectSubID.ToString ("D4"),
						};
						
						mSkillEffectAssetBundleID = Global.assetBundleManager.Load(pSkillEfcUrl, pAssetName, false, false);
						m_SkillEffectAssetBundleObjects = Global.assetBundleManager.Get (mSkillEffectAssetBundleID);
						mSkillEffectBundleLoadFlag = true;
					}
					else
					{
						mSkillSubEffectObj[nLoadState] = null;
						mLoadSkillEffectCount++;
					}
				}
				else if(nSetLoadState == (int)LOAD_STATE.eBOSS_LOAD)
				{
					if(mPlayerSkillParam[nLoadState].paramEffectUnitID != -1)
					{
						string pSkillEfcUrl = Global.GetSkillEffectImageUrl (mPlayerSkillParam[nLoadState].paramEffectUnitID);
						
						string[] pAssetName = new string[] {
							"efc_skill" + mPlayerSkillParam[nLoadState].paramEffectUnitID.ToString ("D4"),
						};
						
						mSkillEffectAssetBundleID = Global.assetBundleManager.Load(pSkillEfcUrl, pAssetName, false, false);
						m_SkillEffectAssetBundleObjects = Global.assetBundleManager.Get (mSkillEffectAssetBundleID);
						mSkillEffectBundleLoadFlag = true;
					}
					else
					{
						mSkillUnitEffectObj[nLoadState] = null;
						mLoadSkillEffectCount++;
					}
				}
				else if(nSetLoadState == (int)LOAD_STATE.eBULLET_LOAD)
				{
					if(mPlayerSkillParam[nLoadState].paramEffectUnitSubID != -1)
					{
						string pSkillEfcUrl = Global.GetSkillEffectImageUrl (mPlayerSkillParam[nLoadState].paramEffectUnitSubID);
						
						string[] pAssetName = new string[] {
							"efc_skill" + mPlayerSkillParam[nLoadState].paramEffectUnitSubID.ToString ("D4"),
						};
						
						mSkillEffectAssetBundleID = Global.assetBundleManager.Load(pSkillEfcUrl, pAssetName, false, false);
						m_SkillEffectAssetBundleObjects = Global.assetBundleManager.Get (mSkillEffectAssetBundleID);
						mSkillEffectBundleLoadFlag = true;
					}
					else
					{
						mSkillSubUnitEffectObj[nLoadState] = null;
						mLoadSkillEffectCount++;
					}
				}
			}
			else
			{
				// Waits as many frames as the bundle needs; the slot was fixed when the load
				// began, because the counter is only advanced after the asset is stored.
				if((m_SkillEffectAssetBundleObjects != null) && (m_SkillEffectAssetBundleObjects.isDone == true))
				{
					if(nSetLoadState == (int)LOAD_STATE.ePLAYER_LOAD)
					{
						mSkillEffectObj[nLoadState] = (GameObject)m_SkillEffectAssetBundleObjects.Object[0].asset;
					}
					else if(nSetLoadState == (int)LOAD_STATE.eENEMY_LOAD)
					{
						mSkillSubEffectObj[nLoadState] = (GameObject)m_SkillEffectAssetBundleObjects.Object[0].asset;
					}
					else if(nSetLoadState == (int)LOAD_STATE.eBOSS_LOAD)
					{
						mSkillUnitEffectObj[nLoadState] = (GameObject)m_SkillEffectAssetBundleObjects.Object[0].asset;
					}
					else if(nSetLoadState == (int)LOAD_STATE.eBULLET_LOAD)
					{
						mSkillSubUnitEffectObj[nLoadState] = (GameObject)m_SkillEffectAssetBundleObjects.Object[0].asset;
					}
					
					// Drops the request and passes the handle to mUnloadList, so the loaded object
					// stays usable for the whole battle and is released in OnDestroy.
					m_SkillEffectAssetBundleObjects = null;

					mUnloadList[mUnloadListCount] = mSkillEffectAssetBundleID;
					mUnloadListCount++;
					mSkillEffectAssetBundleID = -1;

					mSkillEffectBundleLoadFlag = false;
					mLoadSkillEffectCount++;
				}
			}
			
			// The counter must land exactly on mDataUnitSkillMax for loading to finish; it is
			// reset to 0 so that a later start begins again from the first skill.
			if(mLoadSkillEffectCount == mDataUnitSkillMax)
			{
				Debug.Log ("SKILL_EFFECT_END");	

				mLoadSkillEffectCount = 0;

				mLoadSkillEffectFlag = true;
				mLoadSkillEffectStart = false;
			}
		}
	}

	//======================================================================= 
	//rade effect_load.
	//======================================================================= 
	private void LoadBundleRaidEffectUpdate()
	{
		// Works like the skill-effect loader, but with one effect per entry of mLoadRaidEffectList
		// and no asset-name filter (null is passed to Load).
		if(mLoadRaidEffectStart && (mLoadRaidEffectFlag == false))
		{
			// The outer check stops any list indexing once every entry has been handled, so a list
			// of zero length finishes on the first call.
			if(mLoadRaidEffectCount != mLoadRaidEffectCountMax)
			{
				if(mRaidEffectBundleLoadFlag == false)
				{
					// Negative entries leave their slot null and cost no load.
					if(mLoadRaidEffectList[mLoadRaidEffectCount] > -1)
					{
						string pSkillEfcUrl = Global.GetSkillEffectImageUrl (mLoadRaidEffectList[mLoadRaidEffectCount]);

						mRaidEffectAssetBundleID = Global.assetBundleManager.Load(pSkillEfcUrl, null, false, false);
						m_RaidEffectAssetBundleObjects = Global.assetBundleManager.Get (mRaidEffectAssetBundleID);
						mRaidEffectBundleLoadFlag = true;
					}
					else
					{
						mRaidEffectObj[mLoadRaidEffectCount] = null;
						mLoadRaidEffectCount++;
					}
				}
				else
				{
					if((m_RaidEffectAssetBundleObjects != null) && (m_RaidEffectAssetBundleObjects.isDone == true))
					{
						mRaidEffectObj[mLoadRaidEffectCount] = (GameObject)m_RaidEffectAssetBundleObjects.Object[0].asset;
						mRaidEffectBundleLoadFlag = false;
						m_RaidEffectAssetBundleObjects = null;

						mUnloadList[mUnloadListCount] = mRaidEffectAssetBundleID;
						mUnloadListCount++;
						mRaidEffectAssetBundleID = -1;
						
						mLoadRaidEffectCount++;
					}
				}
			}
			
			// Finishes in the same frame as the last store, because it is checked after the step
			// above rather than in an else branch.
			if(mLoadRaidEffectCount == mLoadRaidEffectCountMax)
			{
				Debug.Log ("RAID_END");	

				mLoadRaidEffectFlag = true;
				mLoadRaidEffectStart = false;
			}
		}
	}

	//======================================================================= 
	//cutin_load.
	//======================================================================= 
	private void LoadBundleCutinUpdate()
	{
		// Both stages share one handle, one request and one load flag, so the finish stage can
		// begin only after the character stage has stored its last texture.
		if(mLoadCutinStart)
		{
			switch(mCutinState)
			{
			case CUTIN_STATE.eCUTIN_CHR_LOAD:
				if(mLoadCutInChrFlag == false)
				{	
					// Exactly five cut-in slots are processed, matching mPlayerArmyParam indices 0
					// to 4.
					if(mLoadCutInChrCount != 5)
					{
						if(mCutinBundleLoadFlag == false)
						{
							// A unit with paramID -1 gets a null texture and a null sprite.
							if(mPlayerArmyParam[mLoadCutInChrCount].paramID > -1)
							{
								string pCutInChrUrl = Global.GetMImageUrl (mPlayerArmyParam[mLoadCutInChrCount].paramImageID);
								
								mCutinAssetBundleID = Global.assetBundleManager.Load(pCutInChrUrl, null, false, false);
								m_CutinAssetBundleObjects = Global.assetBundleManager.Get (mCutinAssetBundleID);
								mCutinBundleLoadFlag = true;
							}
							else
							{
								mCutInTex[mLoadCutInChrCount] = null;
								mCutInChrSprite[mLoadCutInChrCount] = null;
								mLoadCutInChrCount++;
							}
						}
						else
						{
							if((m_CutinAssetBundleObjects != null) && (m_CutinAssetBundleObjects.isDone == true))
							{
								GameObject pChrCutInObj = (GameObject)m_CutinAssetBundleObjects.Object[0].asset;
								UITexture pCutInTexData = pChrCutInObj.GetComponent<UITexture>();
								// Only the texture is kept at this point; SpriteCreate turns it
								// into a sprite later.
								mCutInTex[mLoadCutInChrCount] = (Texture2D)pCutInTexData.mainTexture;

								m_CutinAssetBundleObjects = null;

								mUnloadList[mUnloadListCount] = mCutinAssetBundleID;
								mUnloadListCount++;
								mCutinAssetBundleID = -1;

								mCutinBundleLoadFlag = false;
								mLoadCutInChrCount++;
							}
						}
					}
					
					// The count is reset to 0 here so that it can be reused on a later run.
					if(mLoadCutInChrCount == 5)
					{
						Debug.Log ("CUTIN_END");	
						mLoadCutInChrCount = 0;
						mLoadCutInChrFlag = true;
						mCutinState = CUTIN_STATE.eCUTIN_FINISH_LOAD;
					}
				}
				break;
			case CUTIN_STATE.eCUTIN_FINISH_LOAD:
				if(mLoadCutInFinishFlag == false)
				{	
					if(mLoadCutInFinishCount != 5)
					{
						if(mCutinBundleLoadFlag == false)
						{
							// Needs both a unit that is present and a skill whose paramFinishType
							// is not negative; if either is missing, the finish sprite is left
							// null.
							if((mPlayerArmyParam[mLoadCutInFinishCount].paramID > -1) && (mPlayerSkillParam[mLoadCutInFinishCount].paramFinishType > -1))
							{
								string pCutInChrUrl = Global.GetCutInC2ImageUrl (mPlayerArmyParam[mLoadCutInFinishCount].paramImageID);
								
								mCutinAssetBundleID = Global.assetBundleManager.Load(pCutInChrUrl, null, false, false);
								m_CutinAssetBundleObjects = Global.assetBundleManager.Get (mCutinAssetBundleID);
								mCutinBundleLoadFlag = true;
							}
							else
							{
								mCutInFinishSprite[mLoadCutInFinishCount] = null;
								mLoadCutInFinishCount++;
							}
						}
						else
						{
							if((m_CutinAssetBundleObjects != null) && (m_CutinAssetBundleObjects.isDone == true))
							{
								GameObject pChrCutInFinishObj = (GameObject)m_CutinAssetBundleObjects.Object[0].asset;
								// Keeps the sprite of the SpriteRenderer on the bundle's first
								// object.
								mCutInFinishSprite[mLoadCutInFinishCount] = pChrCutInFinishObj.GetComponent<SpriteRenderer>().sprite;
								
								m_CutinAssetBundleObjects = null;
								
								mUnloadList[mUnloadListCount] = mCutinAssetBundleID;
								mUnloadListCount++;
								mCutinAssetBundleID = -1;
								
								mCutinBundleLoadFlag = false;
								mLoadCutInFinishCount++;
							}
						}
					}
					
					if(mLoadCutInFinishCount == 5)
					{
						Debug.Log ("CUTIN_FINISH_END");	
						mLoadCutInFinishCount = 0;
						mLoadCutInFinishFlag = true;
						mLoadCutinStart = false;
						// Ends the cut-in loading: the start flag is cleared, and eCUTIN_NUM makes
						// later calls do nothing.
						mCutinState = CUTIN_STATE.eCUTIN_NUM;
					}
				}
				break;
			case CUTIN_STATE.eCUTIN_NUM:
				break;
			}
		}
	}

	//======================================================================= 
	//init_load.
	//======================================================================= 
	private void LoadBundleInitDataUpdate()
	{
		//initデータのロード
		if(mLoadInitStart && (mLoadInitDataFlag == false))
		{	
			if(mInitBundleLoadFlag == false)
			{
				// The first three branches each need exactly one of the three mode flags to be
				// set. With two flags set, for example GvG and subjugation together, none of them
				// matches and the choice falls through to the quest-category check, then to the
				// normal data.
				if((mGvGModeFlag == true) && (mSubjugationFlag == false) && (mMatchlessModeFlag == false))
				{
					string pInitBundleUrl = "BattleInitData/Data/BattleInitGData";
					
					string[] pAssetName = new string[] {
						"BattleInitGData",
					};
					
					mInitAssetBundleID = Global.assetBundleManager.Load(pInitBundleUrl, pAssetName, false, false);
					m_InitAssetBundleObjects = Global.assetBundleManager.Get (mInitAssetBundleID);
				}
				else if((mGvGModeFlag == false) && (mSubjugationFlag == true) && (mMatchlessModeFlag == false))
				{
					string pInitBundleUrl = "BattleInitData/Data/BattleInitSData";
					
					string[] pAssetName = new string[] {
						"BattleInitSData",
					};
					
					mInitAssetBundleID = Global.assetBundleManager.Load(pInitBundleUrl, pAssetName, false, false);
					m_InitAssetBundleObjects = Global.assetBundleManager.Get (mInitAssetBundleID);
				}
				else if((mGvGModeFlag == false) && (mSubjugationFlag == false) && (mMatchlessModeFlag == true))
				{
					string pInitBundleUrl = "BattleInitData/Data/BattleInitMData";
					
					string[] pAssetName = new string[] {
						"BattleInitMData",
					};
					
					mInitAssetBundleID = Global.assetBundleManager.Load(pInitBundleUrl, pAssetName, false, false);
					m_InitAssetBundleObjects = Global.assetBundleManager.Get (mInitAssetBundleID);
				}
				else if(dataContainer.QuestInfo.category == 10)   //BOSS
				{
					string pInitBundleUrl = "BattleInitData/Data/BattleInitBData";
					
					string[] pAssetName = new string[] {
						"BattleInitBData",
					};
					
					mInitAssetBundleID = Global.assetBundleManager.Load(pInitBundleUrl, pAssetName, false, false);
					m_InitAssetBundleObjects = Global.assetBundleManager.Get (mInitAssetBundleID);
				}
				else
				{
					string pInitBundleUrl = "BattleInitData/Data/BattleInitNData";
					
					string[] pAssetName = new string[] {
						"BattleInitNData",
					};
					
					mInitAssetBundleID = Global.assetBundleManager.Load(pInitBundleUrl, pAssetName, false, false);
					m_InitAssetBundleObjects = Global.assetBundleManager.Get (mInitAssetBundleID);
				}
				// Set on every path, because the if/else chain always starts one load.
				mInitBundleLoadFlag = true;
			}
			else
			{
				if((m_InitAssetBundleObjects != null) && (m_InitAssetBundleObjects.isDone == true))
				{	
					GameObject pInitObj = (GameObject)m_InitAssetBundleObjects.Object[0].asset;		
					GameObjectList pInitList = pInitObj.GetComponent<GameObjectList>();

					// The bundle's GameObjectList is read by position: entry 0 is the init effect,
					// and entries 1 and 2 must carry AudioSources for the main and boss BGM.
					mInitEffectObj = pInitList.ListData[0];

					mMainBgmClip = pInitList.ListData[1].GetComponent<AudioSource>().clip;
					mBossBgmClip = pInitList.ListData[2].GetComponent<AudioSource>().clip;
					
					m_InitAssetBundleObjects = null;
					
					mUnloadList[mUnloadListCount] = mInitAssetBundleID;
					mUnloadListCount++;
					mInitAssetBundleID = -1;
					
					Debug.Log ("INIT_DATA_END");	
					
					mInitBundleLoadFlag = false;
					mLoadInitStart = false;
					mLoadInitDataFlag = true;
				}
			}
		}
	}

	//======================================================================= 
	//point and item enable_check.
	//======================================================================= 
	private void EnablePointItemCheck()
	{
		// Builds two flag arrays sized by the counts that BattlePointItem reports, then marks the
		// rarities that appear in the quest's badge and item lists.
		BattlePointItem pPointItem = mCommonDataObj[(int)BattleDefine.COMMON_LIST.ePOINT_AND_ITEM_LIST].GetComponent<BattlePointItem>();
		mEnableBadgeNum = pPointItem.GetBadgeNum();
		mEnableItemNum	= pPointItem.GetItemNum();

		mEnableBadgeList = new bool[mEnableBadgeNum];
		mEnableItemList = new bool[mEnableItemNum];

		for(int i = 0 ; i < mEnableBadgeNum ; i++)
		{
			mEnableBadgeList[i] = false;
		}

		for(int i = 0 ; i < mEnableItemNum ; i++)
		{
			mEnableItemList[i] = false;
		}

		for(int i = 0 ; i < dataContainer.QuestBadgeList.Length ; i++)
		{
			// Rarity is shifted down by 2 and clamped at 0, so rarity 1 and rarity 2 both mark
			// index 0, and rarity 4 marks index 2. The same rarity met twice simply sets the same
			// flag again.
			int nIndex = dataContainer.QuestBadgeList[i].rarity - 2;

			if(nIndex < 0)
			{
				nIndex = 0;
			}

			mEnableBadgeList[nIndex] = true;
		}

		for(int i = 0 ; i < dataContainer.QuestItemList.Length ; i++)
		{
			int nIndex = dataContainer.QuestItemList[i].rarity - 2;

			if(nIndex < 0)
			{
				nIndex = 0;
			}

			mEnableItemList[nIndex] = true;
		}
	}

	/// <summary>
	/// Adds an attack sound-effect ID to the load list unless it is already there; it returns true
	/// only when the ID was added.
	/// </summary>
	public bool SetAtkSe(int nID)
	{
		for(int i = 0 ; i < mLoadAtkSeCountMax ; i++)
		{
			if(mLoadAtkSeList[i] == nID)
			{
				return false;
			}
		}

		// New IDs are written at the current end of the list. mLoadAtkSeCountMax is both the list
		// length and the next free index.
		mLoadAtkSeList[mLoadAtkSeCountMax] = nID;
		mLoadAtkSeCountMax++;

		return true;
	}

	/// <summary>
	/// Called repeatedly, it returns false while sound effects remain to be loaded and true once
	/// the loaded count reaches the list length. IDs added later through SetAtkSe are picked up on
	/// later calls, because loading carries on from mLoadAtkSeCount.
	/// </summary>
	public bool LoadBundleClanAtkSeUpdate()
	{
		if(mLoadAtkSeCount != mLoadAtkSeCountMax)
		{
			if(mAtkSeBundleLoadFlag == false)
			{
				// Entries of -1 or less get a null clip and are skipped without a load.
				if(mLoadAtkSeList[mLoadAtkSeCount] > -1)
				{
					string pSeUrlData = Global.GetAtkSeDataUrl(mLoadAtkSeList[mLoadAtkSeCount]);

					mAtkSeAssetBundleID = Global.assetBundleManager.Load(pSeUrlData, null, false, false);
					m_AtkSeAssetBundleObjects = Global.assetBundleManager.Get (mAtkSeAssetBundleID);
					mAtkSeBundleLoadFlag = true;
				}
				else
				{
					mAtkSeClip[mLoadAtkSeCount] = null;
					mLoadAtkSeCount++;
				}
			}
			else
			{
				if((m_AtkSeAssetBundleObjects != null) && (m_AtkSeAssetBundleObjects.isDone == true))
				{
					GameObject pExpObj = (GameObject)m_AtkSeAssetBundleObjects.Object[0].asset;	
					mAtkSeClip[mLoadAtkSeCount]	= pExpObj.GetComponent<AudioSource>().clip;
					
					m_AtkSeAssetBundleObjects = null;

					// Unlike the other loaders, this one unloads the bundle as soon as the clip
					// has been read, instead of deferring it to OnDestroy through mUnloadList.
					Global.assetBundleManager.Unload(mAtkSeAssetBundleID);
					mAtkSeAssetBundleID = -1;
					
					mAtkSeBundleLoadFlag = false;
					mLoadAtkSeCount++;
				}
			}
			
			return false;
		}

		// Clears the load flag on each completed call, so the next pass starts fresh.
		mAtkSeBundleLoadFlag = false;
		return true;
	}

	/// <summary>
	/// Returns the list length recorded by the last UpdateStartClanAtkSe call.
	/// </summary>
	public int GetStartClanAtkSe()
	{
		return mClanAtkSeCount;
	}

	public int GetAtkSeCountMax()
	{
		return mLoadAtkSeCountMax;
	}

	/// <summary>
	/// Records the current list length; entries at or above this index are those added through
	/// SetAtkSe since then.
	/// </summary>
	public void UpdateStartClanAtkSe()
	{
		mClanAtkSeCount = mLoadAtkSeCountMax;
	}

	/*======================================================================= 
	 * Collaboaction Function
	 =======================================================================*/
	private void LoadBundleCollaboUpdate()
	{
		//CollaboationINFO
		if(mLoadCollaboStart)
		{
			// Runs three loads in a fixed order. Each stage ends by switching mCollaboState, so
			// the next stage starts on a later frame.
			switch(mCollaboState)
			{
			case COLLABO_STATE.eCHR_COLLABO:
				if(mCollaboBundleLoadFlag == false)
				{
					//Chr Texture刺し替え
					string pImgUrl = "BattleUI/b_resuld_chr" + mCollaboID.ToString();
					
					// The character image path adds mCollaboID without padding, for example ID 3
					// gives "b_resuld_chr3".
					mCollaboAssetBundleID = Global.assetBundleManager.Load (pImgUrl, null, false, false);
					m_CollaboAssetBundleObjects = Global.assetBundleManager.Get (mCollaboAssetBundleID);
					mCollaboBundleLoadFlag = true;
				}
				else
				{
					if((m_CollaboAssetBundleObjects != null) && (m_CollaboAssetBundleObjects.isDone == true))
					{
						GameObject pImgObj = (GameObject)m_CollaboAssetBundleObjects.Object[0].asset;
						mCollaboChr = pImgObj.GetComponent<UI2DSprite>();
						
						mCollaboBundleLoadFlag = false;
						m_CollaboAssetBundleObjects = null;
						
						mUnloadList[mUnloadListCount] = mCollaboAssetBundleID;
						mUnloadListCount++;
						mCollaboAssetBundleID = -1;
						
						Debug.Log ("COLLABO_CHR_END");	
						mCollaboState = COLLABO_STATE.eSE0_COLLABO;
					}
				}
				break;
			case COLLABO_STATE.eSE0_COLLABO:
				if(mCollaboBundleLoadFlag == false)
				{
					//Se Set
					string pCollaboSEUrl0 = "Sound/SystemVoice/EventSysSe" + mCollaboID.ToString("00") + "_00";
					
					// The sound path pads the ID to two digits, so ID 3 loads "EventSysSe03_00".
					mCollaboAssetBundleID = Global.assetBundleManager.Load (pCollaboSEUrl0, null, false, false);
					m_CollaboAssetBundleObjects = Global.assetBundleManager.Get (mCollaboAssetBundleID);
					mCollaboBundleLoadFlag = true;
				}
				else
				{
					if((m_CollaboAssetBundleObjects != null) && (m_CollaboAssetBundleObjects.isDone == true))
					{
						GameObject pCollaboSE0Obj = (GameObject)m_CollaboAssetBundleObjects.Object[0].asset;
						mCollaboSe0 = pCollaboSE0Obj.GetComponent<AudioSource>().clip;
						
						mCollaboBundleLoadFlag = false;
						m_CollaboAssetBundleObjects = null;
						
						mUnloadList[mUnloadListCount] = mCollaboAssetBundleID;
						mUnloadListCount++;
						mCollaboAssetBundleID = -1;
						
						Debug.Log ("COLLABO_SE0_END");	
						mCollaboState = COLLABO_STATE.eSE1_COLLABO;
					}
				}
				break;
			case COLLABO_STATE.eSE1_COLLABO:
				if(mCollaboBundleLoadFlag == false)
				{
					//Se Set
					string pCollaboSEUrl1 = "Sound/SystemVoice/EventSysSe" + mCollaboID.ToString("00") + "_01";
					
					// Second sound of the same ID, with the "_01" suffix.
					mCollaboAssetBundleID = Global.assetBundleManager.Load (pCollaboSEUrl1, null, false, false);
					m_CollaboAssetBundleObjects = Global.assetBundleManager.Get (mCollaboAssetBundleID);
					mCollaboBundleLoadFlag = true;
				}
				else
				{
					if((m_CollaboAssetBundleObjects != null) && (m_CollaboAssetBundleObjects.isDone == true))
					{
						GameObject pCollaboSE1Obj = (GameObject)m_CollaboAssetBundleObjects.Object[0].asset;
						mCollaboSe1 = pCollaboSE1Obj.GetComponent<AudioSource>().clip;
						
						mCollaboBundleLoadFlag = false;
						m_CollaboAssetBundleObjects = null;
						
						mUnloadList[mUnloadListCount] = mCollaboAssetBundleID;
						mUnloadListCount++;
						mCollaboAssetBundleID = -1;
						
						Debug.Log ("COLLABO_SE1_END");	
						
						// Finishing the second sound sets the completion flag; COLLABO_NUM then
						// makes later calls do nothing.
						mLoadCollaboStart = false;
						mLoadCollaboFlag = true;
						mCollaboState = COLLABO_STATE.COLLABO_NUM;
					}
				}
				break;
			}
		}
	}

	/*======================================================================= 
	 * Wave Function
	 =======================================================================*/
	private void LoadBundleWaveUpdate()
	{	
		if(mLoadWaveStart)
		{				
			// Loads a single fixed bundle; once it has finished, mLoadWaveStart is false and the
			// method does nothing more.
			if(mWaveBundleLoadFlag == false)
			{
				string pWaveEffUrl = "BCData/Data/BCWave";
				
				mWaveAssetBundleID = Global.assetBundleManager.Load (pWaveEffUrl, null, false, false);
				m_WaveAssetBundleObjects = Global.assetBundleManager.Get (mWaveAssetBundleID);
				mWaveBundleLoadFlag = true;
			}
			else
			{
				if((m_WaveAssetBundleObjects != null) && (m_WaveAssetBundleObjects.isDone == true))
				{
					// The bundle's GameObjectList must hold at least four entries: three wave
					// objects, followed by an object whose AudioSource gives the wave sound
					// effect.
					GameObject pWaveObj = (GameObject)m_WaveAssetBundleObjects.Object[0].asset;		
					GameObjectList pWaveList = pWaveObj.GetComponent<GameObjectList>();
					m1stWaveObj = pWaveList.ListData[0];
					m2ndWaveObj	= pWaveList.ListData[1];
					mFinalWaveObj = pWaveList.ListData[2];

					mWaveSe	= pWaveList.ListData[3].GetComponent<AudioSource>().clip;
					
					mWaveBundleLoadFlag = false;
					m_WaveAssetBundleObjects = null;
					
					mUnloadList[mUnloadListCount] = mWaveAssetBundleID;
					mUnloadListCount++;
					mWaveAssetBundleID = -1;
					
					Debug.Log ("WAVE_END");	
					
					mLoadWaveStart = false;
					mLoadWaveFlag = true;
				}
			}
		}
	}

	//======================================================================= 
	//unload.
	//======================================================================= 
	void OnDestroy()
	{
		// Releases the handles still kept in the individual ID fields. Loaders that completed set
		// theirs to -1 and moved the handle into mUnloadList, which is released below.
		Global.assetBundleManager.Unload(mAssetBundleID);
		Global.assetBundleManager.Unload(mSoundAssetBundleID);
		Global.assetBundleManager.Unload(mSeBossAssetBundleID);

		if(mSePlayerAssetBundleID != null)
		{
			for(int i = 0 ; i < mSePlayerAssetBundleID.Length ; i++)
			{
				Global.assetBundleManager.Unload(mSePlayerAssetBundleID[i]);
			}
		}
		
		Global.assetBundleManager.Unload(mSeBossAssetBundleID);
		Global.assetBundleManager.Unload(mElementDataAssetBundleID);		
		Global.assetBundleManager.Unload(mSkillEffectAssetBundleID);
		Global.assetBundleManager.Unload(mRaidEffectAssetBundleID);	
		Global.assetBundleManager.Unload(mCutinAssetBundleID);	
		Global.assetBundleManager.Unload(mCommonAssetBundleID);	
		Global.assetBundleManager.Unload(mBattleAssetBundleID);	
		Global.assetBundleManager.Unload(mInitAssetBundleID);	
		Global.assetBundleManager.Unload(mAtkSeAssetBundleID);
		Global.assetBundleManager.Unload(mCollaboAssetBundleID);
		Global.assetBundleManager.Unload(mWaveAssetBundleID);
		
		// Releases every handle deferred by the loaders above, then empties the list.
		for(int i = 0 ; i < mUnloadListCount ; i++)
		{
			Global.assetBundleManager.Unload(mUnloadList[i]);
		}

		mUnloadListCount = 0;
	}

	//======================================================================= 
	//cutin_sprite_create.
	//======================================================================= 
	public void SpriteCreate()
	{
		// Converts the five cut-in textures loaded by LoadBundleCutinUpdate into sprites, so it
		// should run after the character stage has finished.
		for(int i = 0 ; i < 5 ; i++)
		{
			if(mCutInTex[i] != null)
			{	
				// The sprite covers the whole texture, with a centred pivot and one pixel per
				// unit. The texture reference is then cleared, so a second call leaves the sprites
				// unchanged.
				mCutInChrSprite[i] = Sprite.Create(mCutInTex[i], new Rect(0.0f , 0.0f , mCutInTex[i].width , mCutInTex[i].height) , new Vector2(0.5f , 0.5f) , 1f);
				mCutInTex[i] = null;
			}
		}
	}
}
