/*
 * Builds battle parameters for units from the shared dataContainer lists. SetHelpData turns one
 * MusouHelpMemberList entry into mClanArmyParam[nIndex]: it adds clan-equipment totals, multiplies
 * by matching boost cards, picks an attack type and enforces a minimum attack interval. The five
 * bullet setters each copy the bl* bullet fields of one source list into the matching bullet
 * parameter array, but only when that unit's army parameter has a BulletID greater than -1. They
 * also register the track and end effect IDs through SetAddBulletID. Each bullet setter reads the
 * army parameter's BulletID, so army parameters must be filled before the matching bullet setter
 * runs.
 */
using UnityEngine;
using System;

public partial class BattleRoot : MonoBehaviour
{
	/* クリアご褒美　兵のステータスを作る */
	private void SetHelpData(int nIndex)
	{
		// Records which slot this parameter occupies; help members use the same nIndex for
		// MusouHelpMemberList, mClanArmyParam and the mKillerHelp arrays.
		mClanArmyParam[nIndex].paramPosIndex = nIndex;


		/* 合成値の呼び出し */
		mCalcHp			=  0;
		mCalcAtk		=  0;
		mCalcDef		=  0;
		// The speed, critical and skill-cost totals are reset together with the others, but this
		// method reads only the HP, attack and defense totals.
		mCalcAttackSpeed=  0f;
		mCalcMoveSpeed	=  0f;
		mCalcCritical	=  0;
		mCalcSkillCost	= 0f;

		/* 家紋ステータス計算を行う */
		if (dataContainer.ClanEquipBattle != null) {
			// The mCalcHp, mCalcAtk and mCalcDef values present after this call are what get added
			// to the member's last_hp, last_atk and last_def below.
			adjustClanEquip(
			                dataContainer.MusouHelpMemberList[nIndex],
			                dataContainer.ClanEquipBattle.equip_id2_val,
			                dataContainer.ClanEquipBattle.equip_id3_val,
			                dataContainer.ClanEquipBattle.equip_id4_val
			);
		}

		// HP、攻撃力、防御力の合成分修正
		dataContainer.MusouHelpMemberList[nIndex].last_hp  += mCalcHp;
		// The last_* fields are changed in place on the dataContainer entry, so calling
		// SetHelpData twice for the same index adds the equipment values and applies the boosts a
		// second time.
		dataContainer.MusouHelpMemberList[nIndex].last_atk += mCalcAtk;
		dataContainer.MusouHelpMemberList[nIndex].last_def += mCalcDef;

		// Boost cards multiply after the equipment addition: last_hp 1000 plus 200 gives 1200, and
		// a boost_hp of 1.5 then gives 1800, where multiplying first would give 1700. Every entry
		// whose card_id matches applies, so two matching entries multiply twice.
		for (int i=0; i < dataContainer.MusouBoostCard.Length; i++) {
			if (dataContainer.MusouHelpMemberList[nIndex].card_id == dataContainer.MusouBoostCard[i].card_id) {
				// The int cast truncates toward zero, so 1001 × 1.5 = 1501.5 becomes 1501; the
				// same holds for attack and defense.
				dataContainer.MusouHelpMemberList[nIndex].last_hp  = (int)(dataContainer.MusouHelpMemberList[nIndex].last_hp  * dataContainer.MusouBoostCard[i].boost_hp);
				dataContainer.MusouHelpMemberList[nIndex].last_atk = (int)(dataContainer.MusouHelpMemberList[nIndex].last_atk * dataContainer.MusouBoostCard[i].boost_atk);
				dataContainer.MusouHelpMemberList[nIndex].last_def = (int)(dataContainer.MusouHelpMemberList[nIndex].last_def * dataContainer.MusouBoostCard[i].boost_def);
				// The killer rate is overwritten by each matching card and keeps its earlier value
				// when no card matches.
				mKillerHelpAtkRate[nIndex] = dataContainer.MusouBoostCard[i].killer_boost;
				// The unit flag is set only when the rate is above 1.1, so a rate of exactly 1.1
				// leaves it unchanged; nothing here ever clears it.
				if (mKillerHelpAtkRate[nIndex] > 1.1f) {
					mKillerHelpUnitFlag[nIndex] = true;
				}
			}
		}

		// cardno supplies both the parameter ID and the image ID.
		mClanArmyParam[nIndex].paramID					= dataContainer.MusouHelpMemberList[nIndex].cardno;
		mClanArmyParam[nIndex].paramArmyType			= (eARMY_TYPE)dataContainer.MusouHelpMemberList[nIndex].army_type;
		mClanArmyParam[nIndex].paramElementType			= (eELEMENT_TYPE)dataContainer.MusouHelpMemberList[nIndex].elementType;
		// Every help unit starts as a short-range attacker; the bullet ID check further down may
		// switch it to long range.
		mClanArmyParam[nIndex].paramAttackType			= eATTACK_TYPE.eSHORT_ATTACK;
		mClanArmyParam[nIndex].paramDamageType			= (eDAMAGE_TYPE)dataContainer.MusouHelpMemberList[nIndex].damageType;
		mClanArmyParam[nIndex].paramRarityType			= (eRARITY_TYPE)dataContainer.MusouHelpMemberList[nIndex].rarity;
		mClanArmyParam[nIndex].paramKind				= 0;
		mClanArmyParam[nIndex].paramImageID				= dataContainer.MusouHelpMemberList[nIndex].cardno;
		// These stats come from last_* after the equipment addition and boost multiplication, so
		// they must be copied only after the boost loop.
		mClanArmyParam[nIndex].paramHp					= dataContainer.MusouHelpMemberList[nIndex].last_hp;
		mClanArmyParam[nIndex].paramAttack	 			= dataContainer.MusouHelpMemberList[nIndex].last_atk;
		mClanArmyParam[nIndex].paramDefense				= dataContainer.MusouHelpMemberList[nIndex].last_def;
		mClanArmyParam[nIndex].paramCritical			= dataContainer.MusouHelpMemberList[nIndex].critical;
		mClanArmyParam[nIndex].paramBulletID			= dataContainer.MusouHelpMemberList[nIndex].bulletID;
		mClanArmyParam[nIndex].paramAtkSe				= -1;
		mClanArmyParam[nIndex].paramAtkEndSe			= -1;

		// The bullet ID picks paramElementAtkID in three ways. At -1 it is armyType*5 +
		// elementType, so army type 2 and element 3 give 13. At 0 or more it is the bullet start
		// effect when one is set, otherwise the same formula. Below -1 it is the absolute value,
		// so -4 gives 4.
		if (mClanArmyParam[nIndex].paramBulletID == -1) {
			// -1は兵種属性IDに対応
			mClanArmyParam[nIndex].paramElementAtkID = (int)mClanArmyParam[nIndex].paramArmyType*5 + (int)mClanArmyParam[nIndex].paramElementType;		// 兵種属性ID
		} else if (mClanArmyParam[nIndex].paramBulletID >= 0) {
			// 0以上はバレットとして扱う
			if (dataContainer.MusouHelpMemberList[nIndex].blStartEffectID == -1) {
				mClanArmyParam[nIndex].paramElementAtkID = (int)mClanArmyParam[nIndex].paramArmyType*5 + (int)mClanArmyParam[nIndex].paramElementType;	// 兵種属性ID
			} else {
				// SetHelpBulletData later copies this same blStartEffectID into
				// paramStartEffectID, so both parameters refer to the same effect.
				mClanArmyParam[nIndex].paramElementAtkID = dataContainer.MusouHelpMemberList[nIndex].blStartEffectID;										// 開始エフェクトID
			}
		} else {
			// -1未満は絶対値で属性IDに対応
			mClanArmyParam[nIndex].paramElementAtkID = System.Math.Abs(mClanArmyParam[nIndex].paramBulletID);								// 絶対値
		}

		// The member's cost becomes the summon cost unchanged.
		mClanArmyParam[nIndex].paramSummonCost			= dataContainer.MusouHelpMemberList[nIndex].cost;
		// Each element value is multiplied by 0.01, so 50 becomes 0.5.
		mClanArmyParam[nIndex].paramElementRed			= dataContainer.MusouHelpMemberList[nIndex].elementRed  * 0.01f;
		mClanArmyParam[nIndex].paramElementBlue			= dataContainer.MusouHelpMemberList[nIndex].elementBlue * 0.01f;
		mClanArmyParam[nIndex].paramElementGreen		= dataContainer.MusouHelpMemberList[nIndex].elementGreen * 0.01f;
		mClanArmyParam[nIndex].paramElementYellow		= dataContainer.MusouHelpMemberList[nIndex].elementYellow * 0.01f;
		mClanArmyParam[nIndex].paramElementPurple		= dataContainer.MusouHelpMemberList[nIndex].elementPurple * 0.01f;
		// Move speed, attack speed and the ranges are copied as is; only attack speed is adjusted
		// later, by the minimum interval below.
		mClanArmyParam[nIndex].paramMoveSpeed			= dataContainer.MusouHelpMemberList[nIndex].moveSpeed;
		mClanArmyParam[nIndex].paramAttackSpeed			= dataContainer.MusouHelpMemberList[nIndex].attackSpeed;
		mClanArmyParam[nIndex].paramAttackRange			= dataContainer.MusouHelpMemberList[nIndex].attackRange;
		mClanArmyParam[nIndex].paramBulletHitRange		= dataContainer.MusouHelpMemberList[nIndex].bulletHitRange;
		mClanArmyParam[nIndex].paramObjectHitRange		= dataContainer.MusouHelpMemberList[nIndex].objectHitRange;
		mClanArmyParam[nIndex].paramPriorityOffset		= dataContainer.MusouHelpMemberList[nIndex].priorityOffset;
		mClanArmyParam[nIndex].paramIconOffset			= dataContainer.MusouHelpMemberList[nIndex].iconOffset;
		mClanArmyParam[nIndex].paramSummonEffOffsetX	= dataContainer.MusouHelpMemberList[nIndex].summonEffectOffsetX;
		mClanArmyParam[nIndex].paramSummonEffOffsetY	= dataContainer.MusouHelpMemberList[nIndex].summonEffectOffsetY;
		mClanArmyParam[nIndex].paramHitEffOffsetX		= dataContainer.MusouHelpMemberList[nIndex].hitEffectOffsetX;
		mClanArmyParam[nIndex].paramHitEffOffsetY		= dataContainer.MusouHelpMemberList[nIndex].hitEffectOffsetY;
		// The member's searchRange is what feeds paramMultiAttackRange.
		mClanArmyParam[nIndex].paramMultiAttackRange	= dataContainer.MusouHelpMemberList[nIndex].searchRange;
		// All four additional-skill fields are fixed at 0 for help units.
		mClanArmyParam[nIndex].paramAdditionalAIType 	= 0;
		mClanArmyParam[nIndex].paramAdditional       	= 0;
		mClanArmyParam[nIndex].paramAdditionalMax    	= 0;
		mClanArmyParam[nIndex].paramAdditionalRate   	= 0;

		// 追加スキルごとの使用フラグ
		switch ((eADDITIONAL_SKILL_TYPE)mClanArmyParam[nIndex].paramAdditional) {
		// paramAdditional was just set to 0, so this switch sets at most the one flag whose
		// eADDITIONAL_SKILL_TYPE member has the value 0. These flags are only ever set to true
		// here.
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP:		/* 攻撃力アップ */
			mUseUnitAtkUp  = true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN:	/* 攻撃力ダウン */
			mUseUnitAtkDown  = true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP:		/* 防御力アップ */
			mUseUnitDefUp  = true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN:	/* 防御力ダウン */
			mUseUnitDefDown   = true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER:	/* 全体バリア */
			mUseUnitBarrier					= true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW:		/* スロウ */
			mUseUnitSlow					= true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS:	/* 闇 */
			mUseUnitDark					= true;
			break;
		}

		// A bullet ID greater than -1 makes the unit long range by default.
		if(mClanArmyParam[nIndex].paramBulletID > -1) {
			mClanArmyParam[nIndex].paramAttackType = eATTACK_TYPE.eLONG_ATTACK;

			// The range test compares enum integer values, so it covers every eDAMAGE_TYPE member
			// whose value lies from eDAMAGE_T_ARROW to eDAMAGE_T_FLAME. Units with such a damage
			// type that are neither archers nor wizards go back to short range but keep their
			// bullet ID.
			if ((int)mClanArmyParam[nIndex].paramDamageType >= (int)eDAMAGE_TYPE.eDAMAGE_T_ARROW &&
			    (int)mClanArmyParam[nIndex].paramDamageType <= (int)eDAMAGE_TYPE.eDAMAGE_T_FLAME &&
			    	mClanArmyParam[nIndex].paramArmyType != eARMY_TYPE.eARCHER &&
			    	mClanArmyParam[nIndex].paramArmyType != eARMY_TYPE.eWIZARD) {
				mClanArmyParam[nIndex].paramAttackType = eATTACK_TYPE.eSHORT_ATTACK;
			}
		}

		/* 攻撃速度が規定以下で変化する */
		if(mClanArmyParam[nIndex].paramAttackType == eATTACK_TYPE.eSHORT_ATTACK) {
			/* 接近攻撃で攻撃スピードが0.25秒より速い場合は0.25秒に変更する */
			if(mClanArmyParam[nIndex].paramAttackSpeed <= 0.25f) {
				// paramAttackType is always short or long at this point, so exactly one floor
				// applies. A short-range speed of 0.2 becomes 0.25, a long-range speed of 0.3
				// becomes 0.35, and larger values pass through unchanged.
				mClanArmyParam[nIndex].paramAttackSpeed = 0.25f;
			}
		} else if(mClanArmyParam[nIndex].paramAttackType == eATTACK_TYPE.eLONG_ATTACK) {
			/* 遠距離攻撃で攻撃スピードが0.35秒より速い場合は0.35秒に変更する */
			if(mClanArmyParam[nIndex].paramAttackSpeed <= 0.35f) {
				mClanArmyParam[nIndex].paramAttackSpeed = 0.35f;
			}
		}

		// Logs the slot index and image ID of each help unit for debugging.
		Debug.Log("Player");
		Debug.Log("Index = " + nIndex);
		Debug.Log("ImageID = " + mClanArmyParam[nIndex].paramImageID);
	}

	/* プレイヤーバレットデータセット */
	private void SetPlayerBulletData(int nIndex, int nDataIndex)
	{
		/* ------- バレットの設定 ------- */
		if(mPlayerArmyParam[nDataIndex].paramBulletID > -1)
		{
			// nIndex selects the QuestCardList entry, while nDataIndex selects the slot in
			// mPlayerArmyParam and mPlayerBulletParam, so a card may fill a slot other than its
			// list position. When the BulletID is -1 or lower, the bullet slot keeps whatever it
			// held before.
			mPlayerBulletParam[nDataIndex].paramBulletRotateType = (eBULLET_ROTATE_TYPE)dataContainer.QuestCardList[nIndex].blBulletRotateType;
			mPlayerBulletParam[nDataIndex].paramStartAnimIndex   = dataContainer.QuestCardList[nIndex].blStartAnimIndex;
			mPlayerBulletParam[nDataIndex].paramObjectHitRange	 = dataContainer.QuestCardList[nIndex].blObjectHitRange;
			mPlayerBulletParam[nDataIndex].paramDamageRange 	 = dataContainer.QuestCardList[nIndex].blDamageRange;
			mPlayerBulletParam[nDataIndex].paramMoveSpeed				= dataContainer.QuestCardList[nIndex].blMoveSpeed;
			mPlayerBulletParam[nDataIndex].paramMoveSpeedAcceleration	= dataContainer.QuestCardList[nIndex].blMoveSpeedAcceleration;
			mPlayerBulletParam[nDataIndex].paramMoveMaxSpeed			= dataContainer.QuestCardList[nIndex].blMoveMaxSpeed;
			mPlayerBulletParam[nDataIndex].paramEffectOffsetX		= dataContainer.QuestCardList[nIndex].blEffectOffsetX;
			mPlayerBulletParam[nDataIndex].paramEffectOffsetY		= dataContainer.QuestCardList[nIndex].blEffectOffsetY;
			mPlayerBulletParam[nDataIndex].paramStartEffectID		= dataContainer.QuestCardList[nIndex].blStartEffectID;
			mPlayerBulletParam[nDataIndex].paramTrackEffectID		= dataContainer.QuestCardList[nIndex].blTrackEffectID;
			mPlayerBulletParam[nDataIndex].paramSubTrackEffectID		= dataContainer.QuestCardList[nIndex].blSubTrackEffectID;
			mPlayerBulletParam[nDataIndex].paramEndEffectID		= dataContainer.QuestCardList[nIndex].blEndEffectID;

			// トラックエフェクトのロード
			if(mPlayerBulletParam[nDataIndex].paramTrackEffectID > -1) {
				// Only the track and end effects are registered through SetAddBulletID, each only
				// when above -1. Start and sub-track effect IDs are copied but not registered
				// here.
				SetAddBulletID(mPlayerBulletParam[nDataIndex].paramTrackEffectID);
			}
			// エンドエフェクトのロード
			if(mPlayerBulletParam[nDataIndex].paramEndEffectID > -1) {
				SetAddBulletID(mPlayerBulletParam[nDataIndex].paramEndEffectID);
			}
			// Dumps every copied bullet field to the console, framed by separator lines, together
			// with the slot and bullet ID.
			Debug.Log("=====================Bullet=========================");
			Debug.Log("id " + nDataIndex);
			Debug.Log("bullet_id " + mPlayerArmyParam[nDataIndex].paramBulletID);
			Debug.Log("rotate_type " + mPlayerBulletParam[nDataIndex].paramBulletRotateType);
			Debug.Log("start_anim " + mPlayerBulletParam[nDataIndex].paramStartAnimIndex);
			Debug.Log("objehit " + mPlayerBulletParam[nDataIndex].paramObjectHitRange);
			Debug.Log("damagerenge " + mPlayerBulletParam[nDataIndex].paramDamageRange);
			Debug.Log("move_speed " + mPlayerBulletParam[nDataIndex].paramMoveSpeed);
			Debug.Log("move_speed_a " + mPlayerBulletParam[nDataIndex].paramMoveSpeedAcceleration);
			Debug.Log("move_max " + mPlayerBulletParam[nDataIndex].paramMoveMaxSpeed);
			Debug.Log("eff_ofs_x " + mPlayerBulletParam[nDataIndex].paramEffectOffsetX);
			Debug.Log("eff_ofs_y " + mPlayerBulletParam[nDataIndex].paramEffectOffsetY);
			Debug.Log("start_eff " + mPlayerBulletParam[nDataIndex].paramStartEffectID);
			Debug.Log("track_eff " + mPlayerBulletParam[nDataIndex].paramTrackEffectID);
			Debug.Log("sub_eff " + mPlayerBulletParam[nDataIndex].paramSubTrackEffectID);
			Debug.Log("end_eff " + mPlayerBulletParam[nDataIndex].paramEndEffectID);
			Debug.Log("======================Bullet========================");
		}
	}

	/* エネミーバレットデータセット */
	private void SetEnemyBulletData(int nIndex)
	{
		/* ------- バレットの設定 ------- */
		if(mEnemyArmyParam[nIndex].paramBulletID > -1)
		{
			// Enemy bullets use one index for both QuestEnemyList and the enemy parameter arrays,
			// so the list order must match the slot order in mEnemyArmyParam.
			mEnemyBulletParam[nIndex].paramBulletRotateType = (eBULLET_ROTATE_TYPE)dataContainer.QuestEnemyList[nIndex].blBulletRotateType;
			mEnemyBulletParam[nIndex].paramStartAnimIndex   = dataContainer.QuestEnemyList[nIndex].blStartAnimIndex;
			mEnemyBulletParam[nIndex].paramObjectHitRange	= dataContainer.QuestEnemyList[nIndex].blObjectHitRange;
			mEnemyBulletParam[nIndex].paramDamageRange 	 = dataContainer.QuestEnemyList[nIndex].blDamageRange;
			mEnemyBulletParam[nIndex].paramMoveSpeed				= dataContainer.QuestEnemyList[nIndex].blMoveSpeed;
			mEnemyBulletParam[nIndex].paramMoveSpeedAcceleration			= dataContainer.QuestEnemyList[nIndex].blMoveSpeedAcceleration;
			mEnemyBulletParam[nIndex].paramMoveMaxSpeed				= dataContainer.QuestEnemyList[nIndex].blMoveMaxSpeed;
			mEnemyBulletParam[nIndex].paramEffectOffsetX		= dataContainer.QuestEnemyList[nIndex].blEffectOffsetX;
			mEnemyBulletParam[nIndex].paramEffectOffsetY		= dataContainer.QuestEnemyList[nIndex].blEffectOffsetY;
			mEnemyBulletParam[nIndex].paramStartEffectID		= dataContainer.QuestEnemyList[nIndex].blStartEffectID;
			mEnemyBulletParam[nIndex].paramTrackEffectID		= dataContainer.QuestEnemyList[nIndex].blTrackEffectID;
			mEnemyBulletParam[nIndex].paramSubTrackEffectID		= dataContainer.QuestEnemyList[nIndex].blSubTrackEffectID;
			mEnemyBulletParam[nIndex].paramEndEffectID		= dataContainer.QuestEnemyList[nIndex].blEndEffectID;
			// トラックエフェクトのロード
			if(mEnemyBulletParam[nIndex].paramTrackEffectID > -1) {
				// Same registration rule as player bullets: track effect first, then end effect,
				// each skipped when -1 or lower.
				SetAddBulletID(mEnemyBulletParam[nIndex].paramTrackEffectID);
			}
			// エンドエフェクトのロード
			if(mEnemyBulletParam[nIndex].paramEndEffectID > -1) {
				SetAddBulletID(mEnemyBulletParam[nIndex].paramEndEffectID);
			}
		}
	}

	/* ボスバレットデータセット */
	private void SetBossBulletData(int nIndex)
	{
		/* ------- バレットの設定 ------- */
		if(mBossParam[nIndex].paramBulletID > -1)
		{
			// Boss bullets follow the enemy pattern, using one nIndex for QuestBossList,
			// mBossParam and mBossBulletParam, and are written only when the boss has a bullet ID
			// above -1.
			mBossBulletParam[nIndex].paramBulletRotateType = (eBULLET_ROTATE_TYPE)dataContainer.QuestBossList[nIndex].blBulletRotateType;
			mBossBulletParam[nIndex].paramStartAnimIndex	= dataContainer.QuestBossList[nIndex].blStartAnimIndex;
			mBossBulletParam[nIndex].paramObjectHitRange	= dataContainer.QuestBossList[nIndex].blObjectHitRange;
			mBossBulletParam[nIndex].paramDamageRange 	 = dataContainer.QuestBossList[nIndex].blDamageRange;

			mBossBulletParam[nIndex].paramMoveSpeed				= dataContainer.QuestBossList[nIndex].blMoveSpeed;
			mBossBulletParam[nIndex].paramMoveSpeedAcceleration	= dataContainer.QuestBossList[nIndex].blMoveSpeedAcceleration;
			mBossBulletParam[nIndex].paramMoveMaxSpeed			= dataContainer.QuestBossList[nIndex].blMoveMaxSpeed;
			mBossBulletParam[nIndex].paramEffectOffsetX			= dataContainer.QuestBossList[nIndex].blEffectOffsetX;
			mBossBulletParam[nIndex].paramEffectOffsetY			= dataContainer.QuestBossList[nIndex].blEffectOffsetY;
			mBossBulletParam[nIndex].paramStartEffectID			= dataContainer.QuestBossList[nIndex].blStartEffectID;
			mBossBulletParam[nIndex].paramTrackEffectID			= dataContainer.QuestBossList[nIndex].blTrackEffectID;
			mBossBulletParam[nIndex].paramSubTrackEffectID		= dataContainer.QuestBossList[nIndex].blSubTrackEffectID;
			mBossBulletParam[nIndex].paramEndEffectID			= dataContainer.QuestBossList[nIndex].blEndEffectID;
			// トラックエフェクトのロード
			if(mBossBulletParam[nIndex].paramTrackEffectID > -1) {
				// Registers the boss track and end effects under the same above -1 rule.
				SetAddBulletID(mBossBulletParam[nIndex].paramTrackEffectID);
			}
			// エンドエフェクトのロード
			if(mBossBulletParam[nIndex].paramEndEffectID > -1) {
				SetAddBulletID(mBossBulletParam[nIndex].paramEndEffectID);
			}
		}
	}

	/* クラン報酬バレットデータセット */
	private void SetClanBulletData(int nIndex)
	{
		/* ------- バレットの設定 ------- */
		if(mClanArmyParam[nIndex].paramBulletID > -1)
		{
			// Clan reward units read ClanMemberCardList but write into mClanBulletParam, the same
			// array SetHelpBulletData fills. For any one index, whichever of the two runs last
			// decides the bullet values.
			mClanBulletParam[nIndex].paramBulletRotateType = (eBULLET_ROTATE_TYPE)dataContainer.ClanMemberCardList[nIndex].blBulletRotateType;
			mClanBulletParam[nIndex].paramStartAnimIndex = dataContainer.ClanMemberCardList[nIndex].blStartAnimIndex;
			mClanBulletParam[nIndex].paramObjectHitRange = dataContainer.ClanMemberCardList[nIndex].blObjectHitRange;
			mClanBulletParam[nIndex].paramDamageRange 	 = dataContainer.ClanMemberCardList[nIndex].blDamageRange;
			mClanBulletParam[nIndex].paramMoveSpeed		    = dataContainer.ClanMemberCardList[nIndex].blMoveSpeed;
			mClanBulletParam[nIndex].paramMoveSpeedAcceleration	= dataContainer.ClanMemberCardList[nIndex].blMoveSpeedAcceleration;
			mClanBulletParam[nIndex].paramMoveMaxSpeed = dataContainer.ClanMemberCardList[nIndex].blMoveMaxSpeed;
			mClanBulletParam[nIndex].paramEffectOffsetX = dataContainer.ClanMemberCardList[nIndex].blEffectOffsetX;
			mClanBulletParam[nIndex].paramEffectOffsetY = dataContainer.ClanMemberCardList[nIndex].blEffectOffsetY;
			mClanBulletParam[nIndex].paramStartEffectID = dataContainer.ClanMemberCardList[nIndex].blStartEffectID;
			mClanBulletParam[nIndex].paramTrackEffectID = dataContainer.ClanMemberCardList[nIndex].blTrackEffectID;
			mClanBulletParam[nIndex].paramSubTrackEffectID = dataContainer.ClanMemberCardList[nIndex].blSubTrackEffectID;
			mClanBulletParam[nIndex].paramEndEffectID = dataContainer.ClanMemberCardList[nIndex].blEndEffectID;
			// トラックエフェクトのロード
			if(mClanBulletParam[nIndex].paramTrackEffectID > -1) {
				// Track and end effects are registered exactly as for the other unit kinds.
				SetAddBulletID(mClanBulletParam[nIndex].paramTrackEffectID);
			}
			// エンドエフェクトのロード
			if(mClanBulletParam[nIndex].paramEndEffectID > -1) {
				SetAddBulletID(mClanBulletParam[nIndex].paramEndEffectID);
			}
			// Debug dump of the clan bullet slot, using the same field labels as the player dump.
			Debug.Log("=====================CLANBullet=========================");
			Debug.Log("id " + nIndex);
			Debug.Log("bullet_id " + mClanArmyParam[nIndex].paramBulletID);
			Debug.Log("rotate_type " + mClanBulletParam[nIndex].paramBulletRotateType);
			Debug.Log("start_anim " + mClanBulletParam[nIndex].paramStartAnimIndex);
			Debug.Log("objehit " + mClanBulletParam[nIndex].paramObjectHitRange);
			Debug.Log("damagerenge " + mClanBulletParam[nIndex].paramDamageRange);
			Debug.Log("move_speed " + mClanBulletParam[nIndex].paramMoveSpeed);
			Debug.Log("move_speed_a " + mClanBulletParam[nIndex].paramMoveSpeedAcceleration);
			Debug.Log("move_max " + mClanBulletParam[nIndex].paramMoveMaxSpeed);
			Debug.Log("eff_ofs_x " + mClanBulletParam[nIndex].paramEffectOffsetX);
			Debug.Log("eff_ofs_y " + mClanBulletParam[nIndex].paramEffectOffsetY);
			Debug.Log("start_eff " + mClanBulletParam[nIndex].paramStartEffectID);
			Debug.Log("track_eff " + mClanBulletParam[nIndex].paramTrackEffectID);
			Debug.Log("sub_eff " + mClanBulletParam[nIndex].paramSubTrackEffectID);
			Debug.Log("end_eff " + mClanBulletParam[nIndex].paramEndEffectID);
			Debug.Log("======================Bullet========================");
		}
	}

	/* 助っ人バレットデータセット */
	private void SetHelpBulletData(int nIndex)
	{
		/* ------- バレットの設定 ------- */
		if(mClanArmyParam[nIndex].paramBulletID > -1)
		{
			// Copies MusouHelpMemberList bullet fields into mClanBulletParam. The guard reads
			// mClanArmyParam[nIndex].paramBulletID, so SetHelpData must run first for this index
			// or the check sees the slot's earlier contents.
			mClanBulletParam[nIndex].paramBulletRotateType = (eBULLET_ROTATE_TYPE)dataContainer.MusouHelpMemberList[nIndex].blBulletRotateType;
			mClanBulletParam[nIndex].paramStartAnimIndex = dataContainer.MusouHelpMemberList[nIndex].blStartAnimIndex;
			mClanBulletParam[nIndex].paramObjectHitRange = dataContainer.MusouHelpMemberList[nIndex].blObjectHitRange;
			mClanBulletParam[nIndex].paramDamageRange 	 = dataContainer.MusouHelpMemberList[nIndex].blDamageRange;
			mClanBulletParam[nIndex].paramMoveSpeed				= dataContainer.MusouHelpMemberList[nIndex].blMoveSpeed;
			mClanBulletParam[nIndex].paramMoveSpeedAcceleration	= dataContainer.MusouHelpMemberList[nIndex].blMoveSpeedAcceleration;
			mClanBulletParam[nIndex].paramMoveMaxSpeed			= dataContainer.MusouHelpMemberList[nIndex].blMoveMaxSpeed;
			mClanBulletParam[nIndex].paramEffectOffsetX		= dataContainer.MusouHelpMemberList[nIndex].blEffectOffsetX;
			mClanBulletParam[nIndex].paramEffectOffsetY		= dataContainer.MusouHelpMemberList[nIndex].blEffectOffsetY;
			mClanBulletParam[nIndex].paramStartEffectID		= dataContainer.MusouHelpMemberList[nIndex].blStartEffectID;
			mClanBulletParam[nIndex].paramTrackEffectID		= dataContainer.MusouHelpMemberList[nIndex].blTrackEffectID;
			mClanBulletParam[nIndex].paramSubTrackEffectID	= dataContainer.MusouHelpMemberList[nIndex].blSubTrackEffectID;
			mClanBulletParam[nIndex].paramEndEffectID		= dataContainer.MusouHelpMemberList[nIndex].blEndEffectID;
			// トラックエフェクトのロード
			if(mClanBulletParam[nIndex].paramTrackEffectID > -1) {
				// Registers the helper's track effect, then its end effect, each only when above
				// -1.
				SetAddBulletID(mClanBulletParam[nIndex].paramTrackEffectID);
			}
			// エンドエフェクトのロード
			if(mClanBulletParam[nIndex].paramEndEffectID > -1) {
				SetAddBulletID(mClanBulletParam[nIndex].paramEndEffectID);
			}
			// Debug dump of the help bullet slot, in the same layout as the clan dump.
			Debug.Log("=====================HelpBullet=========================");
			Debug.Log("id " + nIndex);
			Debug.Log("bullet_id " + mClanArmyParam[nIndex].paramBulletID);
			Debug.Log("rotate_type " + mClanBulletParam[nIndex].paramBulletRotateType);
			Debug.Log("start_anim " + mClanBulletParam[nIndex].paramStartAnimIndex);
			Debug.Log("objehit " + mClanBulletParam[nIndex].paramObjectHitRange);
			Debug.Log("damagerenge " + mClanBulletParam[nIndex].paramDamageRange);
			Debug.Log("move_speed " + mClanBulletParam[nIndex].paramMoveSpeed);
			Debug.Log("move_speed_a " + mClanBulletParam[nIndex].paramMoveSpeedAcceleration);
			Debug.Log("move_max " + mClanBulletParam[nIndex].paramMoveMaxSpeed);
			Debug.Log("eff_ofs_x " + mClanBulletParam[nIndex].paramEffectOffsetX);
			Debug.Log("eff_ofs_y " + mClanBulletParam[nIndex].paramEffectOffsetY);
			Debug.Log("start_eff " + mClanBulletParam[nIndex].paramStartEffectID);
			Debug.Log("track_eff " + mClanBulletParam[nIndex].paramTrackEffectID);
			Debug.Log("sub_eff " + mClanBulletParam[nIndex].paramSubTrackEffectID);
			Debug.Log("end_eff " + mClanBulletParam[nIndex].paramEndEffectID);
			Debug.Log("======================Bullet========================");
		}
	}
}
