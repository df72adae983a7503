/*
 * Copies one card's skill data into a battle skill slot, and adds clan-equipment and leader-skill
 * bonuses to running stat totals for the player's units, enemies, GvG opponents and bosses. It
 * also clears per-category asset bundle load state and shows a retry-or-quit popup when a bundle
 * download fails. A per-frame loop loads a voice clip for each player battle slot, one bundle at a
 * time. The adjust methods only add to or subtract from shared mCalc and mGvG total fields and
 * never reset them, so the caller must zero those fields before each unit. SetAddBulletID raises
 * mMaxFile, which is the file total reported by GetMaxFile.
 */
using UnityEngine;
using Ionic.Zip;
using System;
using LitJson.CalreTo;
using System.Runtime.CompilerServices;

public partial class BattleRoot : MonoBehaviour
{
	/// <summary>
	/// Fills mPlayerSkillParam[nDataIndex] from QuestCardList[nIndex]. First it may reduce the
	/// card's own skill cost, then it copies fields across, then it turns on unit-wide status flags
	/// for any barrier, buff, debuff, slow or darkness effect the skill adds. The card entry itself
	/// is modified, so calling this twice for the same card divides its cost twice.
	/// </summary>
	private void SetPlayerSkillData(int nIndex,int nDataIndex)
	{
		Debug.Log("==========LastParamLeaderSkill========");
		Debug.Log("baseSkillCost = "+dataContainer.QuestCardList[nIndex].skill_cost.ToString());
		Debug.Log("======================================");
		//SkillCost
		if(dataContainer.QuestCardList[nIndex].skill_cost > 0)
		{
			// The divisor is mCalcSkillCost plus one. If an SC_UP leader skill of value 20 has
			// left mCalcSkillCost at 0.2, a base cost of 100 becomes 100 / 1.2 = 83.33, which is
			// truncated to 83. If the total is still 0, the divisor is 1 and the cost is
			// unchanged. The increment stays in the field after the call.
			mCalcSkillCost++;
			float fSkillCostWari  = (float)dataContainer.QuestCardList[nIndex].skill_cost;
			fSkillCostWari /= mCalcSkillCost;
			// The reduced cost is written back into the card list, and paramCost below reads it
			// from there. A cost of 0 or less skips the division and is copied as it is.
			dataContainer.QuestCardList[nIndex].skill_cost = (int)fSkillCostWari;
		}
		Debug.Log("==========LastParamLeaderSkill========");
		Debug.Log("lastSkillCost = "+dataContainer.QuestCardList[nIndex].skill_cost.ToString());
		Debug.Log("======================================");
		mPlayerSkillParam[nDataIndex].paramSkillName        = dataContainer.QuestCardList[nIndex].skill_name;
		mPlayerSkillParam[nDataIndex].paramSkillSummary     = dataContainer.QuestCardList[nIndex].skill_summary;
		mPlayerSkillParam[nDataIndex].paramDamageRate       = dataContainer.QuestCardList[nIndex].damage_rate;
		mPlayerSkillParam[nDataIndex].paramRecoveryRate     = dataContainer.QuestCardList[nIndex].recovery_rate;
		mPlayerSkillParam[nDataIndex].paramAtkCount         = dataContainer.QuestCardList[nIndex].atk_count;
		mPlayerSkillParam[nDataIndex].paramHitType          = (eHIT_TYPE)dataContainer.QuestCardList[nIndex].eff_type;
		mPlayerSkillParam[nDataIndex].paramRangeType        = (eRANGE_TYPE)dataContainer.QuestCardList[nIndex].range_type;
		mPlayerSkillParam[nDataIndex].paramCost             = dataContainer.QuestCardList[nIndex].skill_cost;
		mPlayerSkillParam[nDataIndex].paramCutinType        = dataContainer.QuestCardList[nIndex].cutin_type;
		mPlayerSkillParam[nDataIndex].paramFinishType       = dataContainer.QuestCardList[nIndex].finish_type;
		mPlayerSkillParam[nDataIndex].paramRangeWid         = dataContainer.QuestCardList[nIndex].rangeWid;
		mPlayerSkillParam[nDataIndex].paramRangeHei         = dataContainer.QuestCardList[nIndex].rangeHei;
		mPlayerSkillParam[nDataIndex].paramEffectID         = dataContainer.QuestCardList[nIndex].eff_id;
		mPlayerSkillParam[nDataIndex].paramEffectSubID      = dataContainer.QuestCardList[nIndex].eff_sub_id;
		mPlayerSkillParam[nDataIndex].paramEffectUnitID     = dataContainer.QuestCardList[nIndex].eff_unit_id;
		mPlayerSkillParam[nDataIndex].paramEffectUnitSubID  = dataContainer.QuestCardList[nIndex].eff_unit_sub_id;
		mPlayerSkillParam[nDataIndex].paramEffectAlpha      = dataContainer.QuestCardList[nIndex].eff_alpha;
		
		//スキルの付与１、２、３を種類から見て、バリアだったらバリアフラグをオンにしておく
		//Skill1
		mPlayerSkillParam[nDataIndex].paramAdditionalType1  = (eADDITIONAL_SKILL_TYPE)dataContainer.QuestCardList[nIndex].additional_type1;
		mPlayerSkillParam[nDataIndex].paramAdditionalRate1  = dataContainer.QuestCardList[nIndex].additional_rate1;
		// The stored maximum is multiplied by 30 to give the slot's time count, so an
		// additional_max1 of 5 becomes 150. The same scaling is used for slots 2 and 3.
		mPlayerSkillParam[nDataIndex].paramTimeCount1       = dataContainer.QuestCardList[nIndex].additional_max1*30;
		//Skill2
		mPlayerSkillParam[nDataIndex].paramAdditionalType2  = (eADDITIONAL_SKILL_TYPE)dataContainer.QuestCardList[nIndex].additional_type2;
		mPlayerSkillParam[nDataIndex].paramAdditionalRate2  = dataContainer.QuestCardList[nIndex].additional_rate2;
		mPlayerSkillParam[nDataIndex].paramTimeCount2       = dataContainer.QuestCardList[nIndex].additional_max2*30;
		//Skill3
		mPlayerSkillParam[nDataIndex].paramAdditionalType3  = (eADDITIONAL_SKILL_TYPE)dataContainer.QuestCardList[nIndex].additional_type3;
		mPlayerSkillParam[nDataIndex].paramAdditionalRate3  = dataContainer.QuestCardList[nIndex].additional_rate3;
		mPlayerSkillParam[nDataIndex].paramTimeCount3       = dataContainer.QuestCardList[nIndex].additional_max3*30;
		
		mPlayerSkillParam[nDataIndex].paramTargetElement    = dataContainer.QuestCardList[nIndex].additional_element;
		
		// Checks all three added-effect types of the skill. The matching unit flag is only ever
		// set to true here and never cleared, so the flags add up over every skill loaded. Types
		// that are not listed in the switch change nothing.
		foreach(eADDITIONAL_SKILL_TYPE addtionalSkillTemp in new eADDITIONAL_SKILL_TYPE[]{mPlayerSkillParam[nDataIndex].paramAdditionalType1,
			mPlayerSkillParam[nDataIndex].paramAdditionalType2,
			mPlayerSkillParam[nDataIndex].paramAdditionalType3})
		{
			switch(addtionalSkillTemp)
			{
			case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP:    mUseUnitAtkUp    = true;break;
			case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN:  mUseUnitAtkDown  = true;break;
			case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP:    mUseUnitDefUp    = true;break;
			case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN:  mUseUnitDefDown  = true;break;
			case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER:mUseUnitBarrier = true;break;
			case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW:		mUseUnitSlow     = true;break;
			case eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS:	mUseUnitDark     = true;break;
			}
		}
		// Debug dump of the finished skill slot, useful when checking cost reduction and the
		// scaled time counts.
		Debug.Log("====================Skill==========================");
		Debug.Log("id "+nDataIndex);
		Debug.Log("name "+mPlayerSkillParam[nDataIndex].paramSkillName);
		Debug.Log("d_rate "+mPlayerSkillParam[nDataIndex].paramDamageRate);
		Debug.Log("r_rate "+mPlayerSkillParam[nDataIndex].paramRecoveryRate);
		Debug.Log("atk_count "+mPlayerSkillParam[nDataIndex].paramAtkCount);
		Debug.Log("hit_type "+mPlayerSkillParam[nDataIndex].paramHitType);
		Debug.Log("range_type "+mPlayerSkillParam[nDataIndex].paramRangeType);
		Debug.Log("cost "+mPlayerSkillParam[nDataIndex].paramCost);
		Debug.Log("cutin_type "+mPlayerSkillParam[nDataIndex].paramCutinType);
		Debug.Log("finisy_type "+mPlayerSkillParam[nDataIndex].paramFinishType);
		Debug.Log("wid "+mPlayerSkillParam[nDataIndex].paramRangeWid);
		Debug.Log("hei "+mPlayerSkillParam[nDataIndex].paramRangeHei);
		Debug.Log("eff_id "+mPlayerSkillParam[nDataIndex].paramEffectID);
		Debug.Log("eff_sid "+mPlayerSkillParam[nDataIndex].paramEffectSubID);
		Debug.Log("eff_unit_id "+mPlayerSkillParam[nDataIndex].paramEffectUnitID);
		Debug.Log("eff_unit_sid "+mPlayerSkillParam[nDataIndex].paramEffectUnitSubID);
		Debug.Log("eff_alpha "+mPlayerSkillParam[nDataIndex].paramEffectAlpha);
		Debug.Log("add_type1"+mPlayerSkillParam[nDataIndex].paramAdditionalType1);
		Debug.Log("add_rate1"+mPlayerSkillParam[nDataIndex].paramAdditionalRate1);
		Debug.Log("add_max1"+mPlayerSkillParam[nDataIndex].paramTimeCount1);
		Debug.Log("add_type2"+mPlayerSkillParam[nDataIndex].paramAdditionalType2);
		Debug.Log("add_rate2"+mPlayerSkillParam[nDataIndex].paramAdditionalRate2);
		Debug.Log("add_max2"+mPlayerSkillParam[nDataIndex].paramTimeCount2);
		Debug.Log("add_type3"+mPlayerSkillParam[nDataIndex].paramAdditionalType3);
		Debug.Log("add_rate3"+mPlayerSkillParam[nDataIndex].paramAdditionalRate3);
		Debug.Log("add_max3"+mPlayerSkillParam[nDataIndex].paramTimeCount3);
		Debug.Log("add_element"+mPlayerSkillParam[nDataIndex].paramTargetElement);
		Debug.Log("======================Skill========================");
	}

	/// <summary>
	/// Becomes true once loading has finished. Callers poll this before calling SetGameActive.
	/// </summary>
	public bool IsLoadEnd()
	{
		return mLoadEndFlag; 
	}

	/// <summary>
	/// Turns on the battle camera and UI, then turns off this component's own GameObject, which
	/// stops its Update loop.
	/// </summary>
	public void SetGameActive()
	{
		mCamera.SetActive(true);
		mUIRoot.SetActive(true);
		gameObject.SetActive(false);
	}

	public int GetNowFile()
	{
		return mNowFile;
	}

	public int GetMaxFile()
	{
		return mMaxFile;
	}

	public bool GetLoadFileInitFlag()
	{
		return mLoadFileInitFlag;
	}

	/// <summary>
	/// Returns 0 when no main bundle is in flight, for example right after BundleParamReset has
	/// cleared the handle. Otherwise it returns the handle's own progress.
	/// </summary>
	public float GetBundleProgress()
	{
		if(m_AssetBundleObjects == null)
		{
			return 0;
		}
		return m_AssetBundleObjects.progress;
	}

	/// <summary>
	/// Shows a failure popup with the error cause from the bundle. Yes closes the popup and runs
	/// retry_act. No opens a second popup, and its OK button tears down battle state and leaves for
	/// the title screen.
	/// </summary>
	void CreateErrorBattleBundleWindow(AssetBundleObjects assetBundleObjects, Action retry_act, GameObject destroy_obj = null)
	{
		// ゲーム復帰用ポップアップ
		new PopupMessage.Builder()
			.setText("通信に失敗しました。" + Global.getErrorCauseString(assetBundleObjects)+ "\nリトライしますか？")
				.addButton(PopupButton.typeNo, delegate(PopupMessage pm) {
					pm.delayClose();

					new PopupMessage.Builder()
						.setText("タイトルに戻ります。")
							.addButton(PopupButton.typeOk, delegate(PopupMessage pm2) {
								pm2.close();

								// Clears Cm only when it exists, so this path also works when the
								// failure happens before Cm was created.
								if (dataContainer.Cm != null){
									dataContainer.Cm.Clear();
								}

								// Destroys the optional object passed in, then unloads assets that
								// nothing references any more, so the memory it held is freed
								// before the scene changes.
								if (destroy_obj != null) {
									GameObject.Destroy(destroy_obj);
									Resources.UnloadUnusedAssets();
								}

								// Releases all bundles held by the shared manager before the scene
								// change. This includes bundles still waiting in the unload list.
								Global.assetBundleManager.Release();
								
								// Clears the story flags so that the next battle does not start in
								// story mode.
								BattleData.StoryOnlyFlag  = false;
								BattleData.StoryStartFlag = false;
								BattleData.StoryEndFlag   = false;
								
								
								// タイトルへ戻す
								BattleData.NextSceneName    = "Title";
								
								// The battle end scene is loaded with NextSceneName already set to
								// Title.
								Application.LoadLevel("BattleEndScene");
							})
								.open();
				})
					.addButton(PopupButton.typeYes, delegate(PopupMessage pm) {
						pm.close();
					
						// リトライ実行
						retry_act();
					})
						.open();
	}

	/// <summary>
	/// Each Bundle...ParamReset method clears one bundle category: its load flag, its handle (set
	/// to null) and its ID (set to -1). Every one of them also clears the single shared
	/// mBundleErrorFlag, so resetting any one category also clears an error raised by another.
	/// </summary>
	public void BundleParamReset(){
		mBundleErrorFlag = false;
		mBundleLoadFlag	 = false;
		m_AssetBundleObjects = null;;
		mAssetBundleID = -1;
	}

	/// <summary>
	/// The voice-bundle version of the reset. LoadBundleSoundUpdate uses the same three fields.
	/// </summary>
	public void BundleSoundParamReset(){
		mBundleErrorFlag = false;
		mSoundBundleLoadFlag = false;
		m_SoundAssetBundleObjects = null;;
		mSoundAssetBundleID = -1;
	}

	public void BundleElementDataParamReset(){
		mBundleErrorFlag = false;
		mElementDataBundleLoadFlag = false;
		m_ElementDataAssetBundleObjects = null;;
		mElementDataAssetBundleID = -1;
	}

	public void BundleSkillEffectParamReset(){
		mBundleErrorFlag = false;
		mSkillEffectBundleLoadFlag = false;
		m_SkillEffectAssetBundleObjects = null;;
		mSkillEffectAssetBundleID = -1;
	}

	public void BundleRaidEffectParamReset(){
		mBundleErrorFlag = false;
		mRaidEffectBundleLoadFlag = false;
		m_RaidEffectAssetBundleObjects = null;;
		mRaidEffectAssetBundleID = -1;
	}

	public void BundleCutinParamReset(){
		mBundleErrorFlag = false;
		mCutinBundleLoadFlag = false;
		m_CutinAssetBundleObjects = null;;
		mCutinAssetBundleID = -1;
	}
	
	public void BundleBattleParamReset(){
		mBundleErrorFlag = false;
		mBattleBundleLoadFlag = false;
		m_BattleAssetBundleObjects = null;;
		mBattleAssetBundleID = -1;
	}
	
	public void BundleInitParamReset(){
		mBundleErrorFlag = false;
		mInitBundleLoadFlag = false;
		m_InitAssetBundleObjects = null;;
		mInitAssetBundleID = -1;
	}

	public void BundleCommonParamReset(){
		mBundleErrorFlag = false;
		mCommonBundleLoadFlag = false;
		m_CommonAssetBundleObjects = null;;
		mCommonAssetBundleID = -1;
	}

	public void BundleCollaboParamReset(){
		mBundleErrorFlag = false;
		mCollaboBundleLoadFlag = false;
		m_CollaboAssetBundleObjects = null;;
		mCollaboAssetBundleID = -1;
	}
	
	public void BundleWaveParamReset(){
		mBundleErrorFlag = false;
		mWaveBundleLoadFlag = false;
		m_WaveAssetBundleObjects = null;;
		mWaveAssetBundleID = -1;
	}

	/// <summary>
	/// Adds a percentage of the card's final HP, attack and defence to the running totals. For
	/// example, last_hp 2000 with a value of 5 adds floor(2000 × 0.05) = 100. A value below 0.1 is
	/// treated as no bonus and skipped.
	/// </summary>
	void adjustClanEquip(UserBattleCardContainer card, float clan_equip_id2_val, float clan_equip_id3_val, float clan_equip_id4_val)
	{
		if (clan_equip_id2_val >= 0.1f) mCalcHp      += (int)Math.Floor(card.last_hp * ((float)clan_equip_id2_val / 100f));
		if (clan_equip_id3_val >= 0.1f) mCalcAtk     += (int)Math.Floor(card.last_atk * ((float)clan_equip_id3_val / 100f));
		if (clan_equip_id4_val >= 0.1f) mCalcDef     += (int)Math.Floor(card.last_def * ((float)clan_equip_id4_val / 100f));
	}
	//リーダースキル
	Boolean adjustPlayerUnitFromLeaderSkill(UserBattleCardContainer card, int type, int target, float value)
	{
		// Target filter: the skill applies to every unit, or only to units of one army type, or
		// only to units of one element. If the card doesn't match, or the target code is unknown,
		// the method returns false and changes no totals.
		switch (target)
		{
			case eLEADER_SKILL_UNIT.eLEADER_STTYPE_ALL:
				break;
			case eLEADER_SKILL_UNIT.eLEADER_SKILL_ATK_1_ARMY: if (card.army_type != (int)eARMY_TYPE.eARMY_ATTACK) return false; break;
			case eLEADER_SKILL_UNIT.eLEADER_SKILL_LIFE_1_ARMY: if (card.army_type != (int)eARMY_TYPE.eARMY_LIFE)   return false; break;
			case eLEADER_SKILL_UNIT.eLEADER_SKILL_SPD_1_ARMY: if (card.army_type != (int)eARMY_TYPE.eARMY_MOBILITY)return false; break;
			case eLEADER_SKILL_UNIT.eLEADER_SKILL_RNG_1_ARMY: if (card.army_type != (int)eARMY_TYPE.eARMY_RANGED)  return false; break;
			case eLEADER_SKILL_UNIT.eLEADER_SKILL_FLT_1_ARMY: if (card.army_type != (int)eARMY_TYPE.eARMY_FLIGHT)  return false; break;
			case eLEADER_SKILL_UNIT.eLEADER_SKILL_DEF_1_ARMY: if (card.army_type != (int)eARMY_TYPE.eARMY_DEFENSE) return false; break;
			case eLEADER_SKILL_UNIT.eLEADER_SKILL_SUP_1_ARMY: if (card.army_type != (int)eARMY_TYPE.eARMY_SUPPORT) return false; break;
			case eLEADER_SKILL_UNIT.eLEADER_SKILL_SEC_1_ARMY: if (card.army_type != (int)eARMY_TYPE.eARMY_SECRETARY)return false; break;
			case eLEADER_SKILL_UNIT.eLEADER_SKILL_1_RED:      if (card.elementType != (int)eELEMENT_TYPE.eELEMENT_RED)  return false; break;
			case eLEADER_SKILL_UNIT.eLEADER_SKILL_2_GREEN:    if (card.elementType != (int)eELEMENT_TYPE.eELEMENT_GREEN)return false; break;
			case eLEADER_SKILL_UNIT.eLEADER_SKILL_3_YELLOW:   if (card.elementType != (int)eELEMENT_TYPE.eELEMENT_YELLOW) return false; break;
			case eLEADER_SKILL_UNIT.eLEADER_SKILL_4_BLUE:     if (card.elementType != (int)eELEMENT_TYPE.eELEMENT_BLUE) return false; break;
			case eLEADER_SKILL_UNIT.eLEADER_SKILL_5_PURPLE:   if (card.elementType != (int)eELEMENT_TYPE.eELEMENT_PURPLE) return false; break;
			default:return false;
		}
		// HP, attack, defence and critical gain a truncated percentage of the card's stat, so
		// last_atk 1500 with value 15 adds 225. Move speed gains a float share of moveSpeed.
		// Attack speed and skill cost gain value/100 directly, so a value of 20 adds 0.2 whatever
		// the card's stats. An unknown type still returns true with nothing changed.
		switch (type)
		{
			case eLEADER_SKILL_TYPE.eLEADER_SKILL_HP_UP: if (value >= 0.1f) mCalcHp += (int)(card.last_hp * (float)value / 100f); break;
			case eLEADER_SKILL_TYPE.eLEADER_SKILL_ST_UP: if (value >= 0.1f) mCalcAtk += (int)(card.last_atk * (float)value / 100f); break;
			case eLEADER_SKILL_TYPE.eLEADER_SKILL_AC_UP: if (value >= 0.1f) mCalcDef += (int)(card.last_def * (float)value / 100f); break;
			case eLEADER_SKILL_TYPE.eLEADER_SKILL_AS_UP: if (value >= 0.1f) mCalcAttackSpeed += (float)value / 100f; break;
			case eLEADER_SKILL_TYPE.eLEADER_SKILL_MS_UP: if (value >= 0.1f) mCalcMoveSpeed += card.moveSpeed * (float)value / 100f; break;
			case eLEADER_SKILL_TYPE.eLEADER_SKILL_CR_UP: if (value >= 0.1f) mCalcCritical += (int)(card.critical * (float)value / 100f); break;
			case eLEADER_SKILL_TYPE.eLEADER_SKILL_SC_UP: if (value >= 0.1f) mCalcSkillCost += (float)value / 100f; break;
		}
		Debug.Log("==========LeaderSkill========");
		Debug.Log("name = " + card.card_name);
		Debug.Log("baseHp = " + card.last_hp.ToString());
		Debug.Log("baseAtk = " + card.last_atk.ToString());
		Debug.Log("baseDef = " + card.last_def.ToString());
		Debug.Log("baseAtkSpeed = " + card.attackSpeed.ToString());
		Debug.Log("baseMoveSpeed = " + card.moveSpeed.ToString());
		Debug.Log("baseCritical = " + card.critical.ToString());
		Debug.Log("AddHp = " + mCalcHp.ToString());
		Debug.Log("AddAtk = " + mCalcAtk.ToString());
		Debug.Log("AddDef = " + mCalcDef.ToString());
		Debug.Log("AddAtkSpeed = " + mCalcAttackSpeed.ToString());
		Debug.Log("AddMoveSpeed = " + mCalcMoveSpeed.ToString());
		Debug.Log("AddCritical = " + mCalcCritical.ToString());
		Debug.Log("=============================");
		
		return true;
	}

	/// <summary>
	/// Applies a player leader skill that lowers an enemy's attack by subtracting a share of
	/// last_atk from mCalcEnemyAtk. The element-specific types compare the raw element codes 0 to 4
	/// and return false on a mismatch. The plain type and unknown types return true.
	/// </summary>
	Boolean adjustEnemyUnitFromLeaderSkill(EnemyContainer card, int type, float value)
	{
		switch (type)
		{
			//低げんき村
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_GEN_ATK_DOWN:if (value >= 0.1f) mCalcEnemyAtk -= (int)(card.last_atk * (float)value / 100f); break;
		// Applies only to enemies with element code 0. For example, last_atk 800 with a value of
		// 10 subtracts 80. Any other element leaves the total alone and makes the method return
		// false.
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_GEN_ATK_DOWN_1_RED:    if (card.elementType == 0) { if (value >= 0.1f) mCalcEnemyAtk -= (int)(card.last_atk * (float)value / 100f); } else return false; break;
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_GEN_ATK_DOWN_2_GREEN:    if (card.elementType == 1) { if (value >= 0.1f) mCalcEnemyAtk -= (int)(card.last_atk * (float)value / 100f); } else return false; break;
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_GEN_ATK_DOWN_3_YELLOW:   if (card.elementType == 2) { if (value >= 0.1f) mCalcEnemyAtk -= (int)(card.last_atk * (float)value / 100f); } else return false; break;
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_GEN_ATK_DOWN_4_BLUE:     if (card.elementType == 3) { if (value >= 0.1f) mCalcEnemyAtk -= (int)(card.last_atk * (float)value / 100f); } else return false; break;
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_GEN_ATK_DOWN_5_PURPLE:   if (card.elementType == 4) { if (value >= 0.1f) mCalcEnemyAtk -= (int)(card.last_atk * (float)value / 100f); } else return false; break;
		}
		return true;
	}

	/// ///////////////////////
	/// GvG用計算式
	/// ////////////////////
	void adjustGvGEnemyClanEquip(EnemyContainer card, float clan_equip_id2_val, float clan_equip_id3_val, float clan_equip_id4_val)
	{
		// The GvG copy of adjustClanEquip. It adds floored percentages of the opponent's stats to
		// the mGvGEnemyCalc totals instead of the player's totals.
		if (clan_equip_id2_val >= 0.1f) mGvGEnemyCalcHp      += (int)Math.Floor(card.last_hp * ((float)clan_equip_id2_val / 100f));
		if (clan_equip_id3_val >= 0.1f) mGvGEnemyCalcAtk     += (int)Math.Floor(card.last_atk * ((float)clan_equip_id3_val / 100f));
		if (clan_equip_id4_val >= 0.1f) mGvGEnemyCalcDef     += (int)Math.Floor(card.last_def * ((float)clan_equip_id4_val / 100f));
	}
	//リーダースキル
	Boolean adjustGvGEnemyUnitFromLeaderSkill(EnemyContainer card, int type, int target, float value)
	{
		// The same army-type or element filter as the player version, applied to a GvG opponent's
		// unit. A mismatch or an unknown target returns false before any total changes.
		switch (target)
		{
		case eLEADER_SKILL_UNIT.eLEADER_STTYPE_ALL:
			break;
		case eLEADER_SKILL_UNIT.eLEADER_SKILL_ATK_1_ARMY: if (card.army_type != (int)eARMY_TYPE.eARMY_ATTACK) return false; break;
		case eLEADER_SKILL_UNIT.eLEADER_SKILL_LIFE_1_ARMY: if (card.army_type != (int)eARMY_TYPE.eARMY_LIFE)   return false; break;
		case eLEADER_SKILL_UNIT.eLEADER_SKILL_SPD_1_ARMY: if (card.army_type != (int)eARMY_TYPE.eARMY_MOBILITY)return false; break;
		case eLEADER_SKILL_UNIT.eLEADER_SKILL_RNG_1_ARMY: if (card.army_type != (int)eARMY_TYPE.eARMY_RANGED)  return false; break;
		case eLEADER_SKILL_UNIT.eLEADER_SKILL_FLT_1_ARMY: if (card.army_type != (int)eARMY_TYPE.eARMY_FLIGHT)  return false; break;
		case eLEADER_SKILL_UNIT.eLEADER_SKILL_DEF_1_ARMY: if (card.army_type != (int)eARMY_TYPE.eARMY_DEFENSE) return false; break;
		case eLEADER_SKILL_UNIT.eLEADER_SKILL_SUP_1_ARMY: if (card.army_type != (int)eARMY_TYPE.eARMY_SUPPORT) return false; break;
		case eLEADER_SKILL_UNIT.eLEADER_SKILL_SEC_1_ARMY: if (card.army_type != (int)eARMY_TYPE.eARMY_SECRETARY)return false; break;
		case eLEADER_SKILL_UNIT.eLEADER_SKILL_1_RED:      if (card.elementType != (int)eELEMENT_TYPE.eELEMENT_RED)  return false; break;
		case eLEADER_SKILL_UNIT.eLEADER_SKILL_2_GREEN:    if (card.elementType != (int)eELEMENT_TYPE.eELEMENT_GREEN)return false; break;
		case eLEADER_SKILL_UNIT.eLEADER_SKILL_3_YELLOW:   if (card.elementType != (int)eELEMENT_TYPE.eELEMENT_YELLOW) return false; break;
		case eLEADER_SKILL_UNIT.eLEADER_SKILL_4_BLUE:     if (card.elementType != (int)eELEMENT_TYPE.eELEMENT_BLUE) return false; break;
		case eLEADER_SKILL_UNIT.eLEADER_SKILL_5_PURPLE:   if (card.elementType != (int)eELEMENT_TYPE.eELEMENT_PURPLE) return false; break;
		default:return false;
		}
		// The bonus rules match the player version but go to the mGvGEnemyCalc totals. Attack
		// speed and skill cost still add value/100 directly.
		switch (type)
		{
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_HP_UP: if (value >= 0.1f) mGvGEnemyCalcHp += (int)(card.last_hp * (float)value / 100f); break;
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_ST_UP: if (value >= 0.1f) mGvGEnemyCalcAtk += (int)(card.last_atk * (float)value / 100f); break;
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_AC_UP: if (value >= 0.1f) mGvGEnemyCalcDef += (int)(card.last_def * (float)value / 100f); break;
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_AS_UP: if (value >= 0.1f) mGvGEnemyCalcAttackSpeed += (float)value / 100f; break;
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_MS_UP: if (value >= 0.1f) mGvGEnemyCalcMoveSpeed += card.moveSpeed * (float)value / 100f; break;
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_CR_UP: if (value >= 0.1f) mGvGEnemyCalcCritical += (int)(card.critical * (float)value / 100f); break;
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_SC_UP: if (value >= 0.1f) mGvGEnemyCalcSkillCost += (float)value / 100f; break;
		}
		Debug.Log("==========GvGEnemyLeaderSkill========");
		Debug.Log("GvGEnemy_name = " + card.name);
		Debug.Log("GvGEnemy_baseHp = " + card.last_hp.ToString());
		Debug.Log("GvGEnemy_baseAtk = " + card.last_atk.ToString());
		Debug.Log("GvGEnemy_baseDef = " + card.last_def.ToString());
		Debug.Log("GvGEnemy_baseAtkSpeed = " + card.attackSpeed.ToString());
		Debug.Log("GvGEnemy_baseMoveSpeed = " + card.moveSpeed.ToString());
		Debug.Log("GvGEnemy_baseCritical = " + card.critical.ToString());
		Debug.Log("GvGEnemy_AddHp = " + mGvGEnemyCalcHp.ToString());
		Debug.Log("GvGEnemy_AddAtk = " + mGvGEnemyCalcAtk.ToString());
		Debug.Log("GvGEnemy_AddDef = " + mGvGEnemyCalcDef.ToString());
		Debug.Log("GvGEnemy_AddAtkSpeed = " + mGvGEnemyCalcAttackSpeed.ToString());
		Debug.Log("GvGEnemy_AddMoveSpeed = " + mGvGEnemyCalcMoveSpeed.ToString());
		Debug.Log("GvGEnemy_AddCritical = " + mGvGEnemyCalcCritical.ToString());
		Debug.Log("=============================");
		return true;
	}

	/// <summary>
	/// An opponent's GvG leader skill that lowers the attack of the player's units. It subtracts
	/// from mGvGCalcPlayerAtk, with the same element-code checks and return values as
	/// adjustEnemyUnitFromLeaderSkill.
	/// </summary>
	Boolean adjustGvGPlayerUnitFromLeaderSkill(UserBattleCardContainer card, int type, float value)
	{
		switch (type)
		{
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_GEN_ATK_DOWN:if (value >= 0.1f) mGvGCalcPlayerAtk -= (int)(card.last_atk * (float)value / 100f); break;
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_GEN_ATK_DOWN_1_RED:    if (card.elementType == 0) { if (value >= 0.1f) mGvGCalcPlayerAtk -= (int)(card.last_atk * (float)value / 100f); } else return false; break;
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_GEN_ATK_DOWN_2_GREEN:    if (card.elementType == 1) { if (value >= 0.1f) mGvGCalcPlayerAtk -= (int)(card.last_atk * (float)value / 100f); } else return false; break;
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_GEN_ATK_DOWN_3_YELLOW:   if (card.elementType == 2) { if (value >= 0.1f) mGvGCalcPlayerAtk -= (int)(card.last_atk * (float)value / 100f); } else return false; break;
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_GEN_ATK_DOWN_4_BLUE:     if (card.elementType == 3) { if (value >= 0.1f) mGvGCalcPlayerAtk -= (int)(card.last_atk * (float)value / 100f); } else return false; break;
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_GEN_ATK_DOWN_5_PURPLE:   if (card.elementType == 4) { if (value >= 0.1f) mGvGCalcPlayerAtk -= (int)(card.last_atk * (float)value / 100f); } else return false; break;
		}
		return true;
	}

	//ボス
	Boolean adjustBossUnitFromLeaderSkill(BossContainer card, int type,  float value)
	{
		// Lowers a boss's attack total. Unlike the enemy version, the share is taken from
		// base_attack rather than last_atk, so value 10 on a base_attack of 5000 subtracts 500
		// from mCalcBossAtk.
		switch (type)
		{
		//低げんき村
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_GEN_ATK_DOWN:if (value >= 0.1f) mCalcBossAtk -= (int)(card.base_attack * (float)value / 100f); break;
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_GEN_ATK_DOWN_1_RED:    if (card.elementType == 0) { if (value >= 0.1f) mCalcBossAtk -= (int)(card.base_attack * (float)value / 100f); } else return false; break;
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_GEN_ATK_DOWN_2_GREEN:    if (card.elementType == 1) { if (value >= 0.1f) mCalcBossAtk -= (int)(card.base_attack * (float)value / 100f); } else return false; break;
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_GEN_ATK_DOWN_3_YELLOW:   if (card.elementType == 2) { if (value >= 0.1f) mCalcBossAtk -= (int)(card.base_attack * (float)value / 100f); } else return false; break;
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_GEN_ATK_DOWN_4_BLUE:     if (card.elementType == 3) { if (value >= 0.1f) mCalcBossAtk -= (int)(card.base_attack * (float)value / 100f); } else return false; break;
		case eLEADER_SKILL_TYPE.eLEADER_SKILL_GEN_ATK_DOWN_5_PURPLE:   if (card.elementType == 4) { if (value >= 0.1f) mCalcBossAtk -= (int)(card.base_attack * (float)value / 100f); } else return false; break;
		}
		return true;
	}

	//ロードに弾を含める

	void SetAddBulletID(int nID)
	{
		// Linear scan of the IDs already queued, so each bullet ID is added at most once and a
		// duplicate returns with nothing changed.
		for(int i=0; i<mLoadBulletCountMax; i++)
		{
			if(mLoadBulletList[i] == nID)
			{
				return;
			}
		}
		
		// Appends at the current count and then raises the count. Each new ID also adds one to
		// mMaxFile, the file total used for load progress.
		mLoadBulletList[mLoadBulletCountMax] = nID;
		mLoadBulletCountMax++;

		mMaxFile++;
	}

	/// <summary>
	/// Called once per frame. It runs only after voice loading has started and until it is marked
	/// finished. Each call either starts one bundle download, finishes one, or skips an empty slot,
	/// and moves on a slot at a time up to PLAYER_BATTLE_OBJECT_MAX.
	/// </summary>
	void LoadBundleSoundUpdate()
	{

		if( mLoadSoundStart == true && mLoadVoiceDataFlag == false)
		{
			if(mLoadSoundCount != BtlConstant.PLAYER_BATTLE_OBJECT_MAX)
			{
				// No download is in flight, so the current slot either starts one or is skipped.
				if(mSoundBundleLoadFlag == false)
				{
					// A paramID of -1 or below marks an empty slot. It gets a null clip and the
					// counter moves on with no download.
					if(mPlayerArmyParam [mLoadSoundCount].paramID > -1)
					{
						int nSoundid = dataContainer.QuestCardList [mPlayerArmyParam [mLoadSoundCount].paramPosIndex].root_id;

						// Cards of platinum rarity or higher that are at their maximum evolution
						// level use their own card_id for the voice. All others use root_id.
						if(dataContainer.QuestCardList [mPlayerArmyParam [mLoadSoundCount].paramPosIndex].rarity >= eGACHA_RARE_TYPE.RARE_LV_PLATINUM &&
						   dataContainer.QuestCardList [mPlayerArmyParam [mLoadSoundCount].paramPosIndex].evo_max == dataContainer.QuestCardList [mPlayerArmyParam [mLoadSoundCount].paramPosIndex].evo_lv)
						{
							nSoundid = dataContainer.QuestCardList [mPlayerArmyParam [mLoadSoundCount].paramPosIndex].card_id;
						}

						string smartPhoneWebSoundPath = Global.GetVoiceDataUrl(nSoundid, true);
						
						// Starts the download and keeps its ID and its handle. The flag set below
						// makes the next frames wait for the handle instead of starting another
						// download.
						mSoundAssetBundleID = Global.assetBundleManager.Load(smartPhoneWebSoundPath,null , false , false);;
						m_SoundAssetBundleObjects = Global.assetBundleManager.Get(mSoundAssetBundleID);
						
						mSoundBundleLoadFlag = true;
					}
					else
					{
						mVoiceClip[mLoadSoundCount] = null;
						mLoadSoundCount++;
					}
				}
				else if(m_SoundAssetBundleObjects != null &&
				        m_SoundAssetBundleObjects.isDone == true)
				{
					// When the download finishes, the first asset in the bundle is taken as a
					// prefab, and its AudioSource clip becomes this slot's voice.
					GameObject soundPrefab = (GameObject)m_SoundAssetBundleObjects.Object[0].asset;
					mVoiceClip[mLoadSoundCount] = soundPrefab.GetComponent<AudioSource>().clip;
					
					m_SoundAssetBundleObjects = null;
					
					// The bundle ID goes into the unload list so it can be released later. Then
					// the handle and ID are cleared so the next slot can start its own download.
					mUnloadList[mUnloadListCount] = mSoundAssetBundleID;
					mUnloadListCount++;
					
					mSoundAssetBundleID = -1;
					mSoundBundleLoadFlag = false;
					
					mLoadSoundCount++;
				}
			}
			// This is checked outside the branches above, so finishing the last slot, whether by a
			// download or a skip, ends loading in the same frame. The counter is reset, and the
			// flags stop any further calls from doing work.
			if(mLoadSoundCount == BtlConstant.PLAYER_BATTLE_OBJECT_MAX)
			{
				mLoadSoundCount = 0;
				mLoadVoiceDataFlag = true;
				mLoadSoundStart = false;
				
				Debug.Log("VOICEEND");
			}
		}
	}
}
