/*
 * Fills the battle parameter structs for one enemy, boss or clan-member slot per call, reading
 * entries from dataContainer's quest and clan lists. Each method zeroes shared accumulator fields,
 * calls adjust helpers for leader skills or clan equipment, then adds the accumulated bonuses back
 * into the container entry before copying it into mEnemyArmyParam, mBossParam or mClanArmyParam
 * and the matching drop struct. The methods share state: SetEnemyData sets mRaidUnitFlag when it
 * turns a guest soldier into the raid boss in subjugation battles, and SetBossData then skips boss
 * slot 0, so enemy setup must run before boss setup for that to apply. Enemy and clan setup also
 * choose short or long attack, clamp attack speed to a floor, and turn on battle-wide mUseUnit
 * flags for additional skills.
 */
using UnityEngine;
using System;
using Ionic.Zip;

/// <summary>
/// バトルデータのルートオブジェクト
/// </summary>
public partial class BattleRoot : MonoBehaviour
{
	/// <summary>
	/// 敵データの設定
	/// </summary>
	/// <param name="nIndex">設定する対象の番号</param>
	void SetEnemyData(int nIndex)
	{
		// These GvG accumulators are zeroed on every call, so nothing carries over from the
		// previous enemy index. Whatever the calls below leave in them is added to the unit only
		// in the GvG guest-soldier block further down.
		mGvGEnemyCalcHp           = 0;
		mGvGEnemyCalcAtk          = 0;
		mGvGEnemyCalcDef          = 0;
		mGvGEnemyCalcAttackSpeed  = 0.0f;
		mGvGEnemyCalcMoveSpeed    = 0.0f;
		mGvGEnemyCalcCritical     = 0;
		mGvGEnemyCalcSkillCost    = 0.0f;

		// 討伐戦でレイドボスを出現させる場合
		if (mSubjugationFlag &&									// 討伐戦
			dataContainer.QuestEnemyList[nIndex].cardno < 0 &&	// カード番号无し（ゲースト兵）
			!mRaidUnitFlag && 									// レイドボス生成してない
			dataContainer.QuestBossList.Length > 0) 			// レイドボス生成可能
		{
			// レイドボス設定
			dataContainer.QuestEnemyList[nIndex].last_hp  = dataContainer.QuestBossList[0].base_hp;
			// Only hp, attack and defense come from QuestBossList[0]. They are written into the
			// last_ fields, so the leader-skill and GvG bonuses below are stacked on top of the
			// boss values.
			dataContainer.QuestEnemyList[nIndex].last_atk = dataContainer.QuestBossList[0].base_attack;
			dataContainer.QuestEnemyList[nIndex].last_def = dataContainer.QuestBossList[0].base_defense;

			// Once set, later calls skip this conversion, so at most one guest soldier becomes the
			// raid boss while the flag stays true. SetBossData reads the same flag and returns
			// early for boss slot 0.
			mRaidUnitFlag = true;
		}

		// GvGモードか
		if (mGvGModeFlag)
		{
			// カード番号無し（ゲースト兵）
			if (dataContainer.QuestEnemyList[nIndex].cardno < 0)
			{
				// クランボスエクエフ効果
				if (dataContainer.ClanEquipBattleEnemy != null)
				{
					// Runs only for guest soldiers in GvG, and only when enemy clan equipment data
					// exists; with null equipment the accumulators stay at whatever the
					// leader-skill calls add.
					adjustGvGEnemyClanEquip(dataContainer.QuestEnemyList[nIndex],
											 dataContainer.ClanEquipBattleEnemy.equip_id2_val,
											 dataContainer.ClanEquipBattleEnemy.equip_id3_val,
											 dataContainer.ClanEquipBattleEnemy.equip_id4_val);
				}

				// ユーザーリーダースキル補正
				adjustGvGEnemyUnitFromLeaderSkill(dataContainer.QuestEnemyList[nIndex], dataContainer.QuestEnemyList[0].type1, dataContainer.QuestEnemyList[0].target1, dataContainer.QuestEnemyList[0].value1);
				// The skill slots come from QuestEnemyList[0], the first enemy entry, for every
				// index. When nIndex is 0, that entry is adjusted with its own slots.
				adjustGvGEnemyUnitFromLeaderSkill(dataContainer.QuestEnemyList[nIndex], dataContainer.QuestEnemyList[0].type2, dataContainer.QuestEnemyList[0].target2, dataContainer.QuestEnemyList[0].value2);
				adjustGvGEnemyUnitFromLeaderSkill(dataContainer.QuestEnemyList[nIndex], dataContainer.QuestEnemyList[0].type3, dataContainer.QuestEnemyList[0].target3, dataContainer.QuestEnemyList[0].value3);
			}

			// ユーザーネームとユーザー編成名を設定
			if (dataContainer.QuestEnemyList[nIndex].disp_name != null && dataContainer.QuestEnemyList[nIndex].disp_name.Length > 0)
			{
				// Name and formation name are stored only when disp_name is non-empty. The else
				// branch writes null to both so a slot does not keep names from an earlier setup.
				mGvGEnemyName[nIndex]     = dataContainer.QuestEnemyList[nIndex].name;
				mGvGEnemyUnitName[nIndex] = dataContainer.QuestEnemyList[nIndex].disp_name;
			}
			else
			{
				mGvGEnemyName[nIndex]     = null;
				mGvGEnemyUnitName[nIndex] = null;
			}
		}

		// ATKの補正値に関しては情報を受け取ってないので
		// リーダーが持ってるスキル情報でまかなう
		mCalcEnemyAtk = 0;
		// mCalcEnemyAtk is reset just above and then receives the three leader-skill slots of the
		// player's leader card, QuestCardList[0]. The total is added to last_atk once, after the
		// friend slots.
		adjustEnemyUnitFromLeaderSkill(dataContainer.QuestEnemyList[nIndex], dataContainer.QuestCardList[0].type1, dataContainer.QuestCardList[0].value1);
		adjustEnemyUnitFromLeaderSkill(dataContainer.QuestEnemyList[nIndex], dataContainer.QuestCardList[0].type2, dataContainer.QuestCardList[0].value2);
		adjustEnemyUnitFromLeaderSkill(dataContainer.QuestEnemyList[nIndex], dataContainer.QuestCardList[0].type3, dataContainer.QuestCardList[0].value3);
		
		// フレンド情報がある場合は計算するようにする
		if(dataContainer.SupportUser.is_friend != 0)
		{
			// The friend's three slots are read from QuestCardList[mFriendCardIndex] only when
			// SupportUser.is_friend is non-zero. They add to the same mCalcEnemyAtk total as the
			// leader.
			adjustEnemyUnitFromLeaderSkill(dataContainer.QuestEnemyList[nIndex], dataContainer.QuestCardList[mFriendCardIndex].type1, dataContainer.QuestCardList[mFriendCardIndex].value1);
			adjustEnemyUnitFromLeaderSkill(dataContainer.QuestEnemyList[nIndex], dataContainer.QuestCardList[mFriendCardIndex].type2, dataContainer.QuestCardList[mFriendCardIndex].value2);
			adjustEnemyUnitFromLeaderSkill(dataContainer.QuestEnemyList[nIndex], dataContainer.QuestCardList[mFriendCardIndex].type3, dataContainer.QuestCardList[mFriendCardIndex].value3);
		}
		
		// This writes back into the shared container entry, so the bonus stays in last_atk from
		// here on. It is included in the GvG zero check and in the logged Atk value below.
		dataContainer.QuestEnemyList[nIndex].last_atk += mCalcEnemyAtk;

		// GvGモード
		if (mGvGModeFlag)
		{
			// カード番号無し（ゲースト兵）
			if (dataContainer.QuestEnemyList[nIndex].cardno < 0)
			{
				// Hp, attack, defense, move speed and critical take their GvG bonuses by addition.
				// Attack speed is divided instead; see the next steps.
				dataContainer.QuestEnemyList[nIndex].last_hp        += mGvGEnemyCalcHp;
				dataContainer.QuestEnemyList[nIndex].last_atk       += mGvGEnemyCalcAtk;
				dataContainer.QuestEnemyList[nIndex].last_def       += mGvGEnemyCalcDef;
				// The accumulator becomes a divisor of one plus the bonus. Example: a bonus of
				// 0.25 gives 1.25, so an attackSpeed of 1.0 becomes 0.8. With no bonus the divisor
				// is 1 and the speed is unchanged.
				mGvGEnemyCalcAttackSpeed += 1.0f;
				// The divided value is later clamped to a floor of 0.25 or 0.35 depending on the
				// attack type chosen below.
				dataContainer.QuestEnemyList[nIndex].attackSpeed    /= mGvGEnemyCalcAttackSpeed;
				dataContainer.QuestEnemyList[nIndex].moveSpeed      += mGvGEnemyCalcMoveSpeed;
				dataContainer.QuestEnemyList[nIndex].critical       += mGvGEnemyCalcCritical;
			}
		}

		// パラメータに代入
		mEnemyArmyParam[nIndex].paramID				= dataContainer.QuestEnemyList[nIndex].id;
		// The raw integers from the container are cast straight to the enums, so their numbering
		// must match the enum values.
		mEnemyArmyParam[nIndex].paramArmyType		= (eARMY_TYPE)dataContainer.QuestEnemyList[nIndex].army_type;
		mEnemyArmyParam[nIndex].paramElementType    = (eELEMENT_TYPE)dataContainer.QuestEnemyList[nIndex].elementType;
		// Every enemy starts as short attack. The bullet check further down is the only place that
		// can switch it to long.
		mEnemyArmyParam[nIndex].paramAttackType		= eATTACK_TYPE.eSHORT_ATTACK;
		mEnemyArmyParam[nIndex].paramDamageType		= (eDAMAGE_TYPE)dataContainer.QuestEnemyList[nIndex].damageType;

		mEnemyArmyParam[nIndex].paramKind			= dataContainer.QuestEnemyList[nIndex].enemy_kind;
		// For guest soldiers, cardno, and therefore the image ID, is negative.
		mEnemyArmyParam[nIndex].paramImageID		= dataContainer.QuestEnemyList[nIndex].cardno;

		// The battle stats come from the adjusted last_ values. In GvG they may be replaced by the
		// base values just below.
		mEnemyArmyParam[nIndex].paramHp				= dataContainer.QuestEnemyList[nIndex].last_hp;
		mEnemyArmyParam[nIndex].paramAttack			= dataContainer.QuestEnemyList[nIndex].last_atk;
		mEnemyArmyParam[nIndex].paramDefense		= dataContainer.QuestEnemyList[nIndex].last_def;

		mEnemySkillDamageRate[nIndex]				= dataContainer.QuestEnemyList[nIndex].skill_damage_rate;
		
		// [GvG用]エラー対策（黒板の挙動不信で数値が未設定な時は最下級LV固定にするようにしています)
		if (mGvGModeFlag)
		{
			// In GvG, if any of the adjusted hp, attack or defense is zero or less, all three
			// params fall back to the base values. Example: last_def of 0 with base_defense 50
			// gives paramDefense 50. The container's last_ fields keep the failing values, and
			// those are what the logs at the end print.
			if (dataContainer.QuestEnemyList[nIndex].last_hp <= 0 ||
				dataContainer.QuestEnemyList[nIndex].last_atk <= 0 ||
				dataContainer.QuestEnemyList[nIndex].last_def <= 0)
			{
				// The same marker is logged before and after the fallback so it stands out in the
				// log.
				Debug.Log("====ERROR_ENEMY_LEVEL=====");
				mEnemyArmyParam[nIndex].paramHp			= dataContainer.QuestEnemyList[nIndex].base_hp;
				mEnemyArmyParam[nIndex].paramAttack		= dataContainer.QuestEnemyList[nIndex].base_attack;
				mEnemyArmyParam[nIndex].paramDefense	= dataContainer.QuestEnemyList[nIndex].base_defense;
				Debug.Log("====ERROR_ENEMY_LEVEL=====");
			}
		}

		mEnemyArmyParam[nIndex].paramCritical		= dataContainer.QuestEnemyList[nIndex].critical;
		// -1 is the default for the element attack ID; the bullet check below may replace it.
		mEnemyArmyParam[nIndex].paramElementAtkID	= -1;
		mEnemyArmyParam[nIndex].paramBulletID		= dataContainer.QuestEnemyList[nIndex].bulletID;
		mEnemyArmyParam[nIndex].paramAtkSe			= -1;
		mEnemyArmyParam[nIndex].paramAtkEndSe		= -1;

		// Three cases: a bulletID of -1 keeps the element attack ID at -1. A bulletID of 0 or more
		// uses blStartEffectID when that is not -1. Any value below -1 is negated, so a bulletID
		// of -7 gives an element attack ID of 7. Unlike clan members, enemies get no
		// army-and-element fallback ID.
		if (mEnemyArmyParam[nIndex].paramBulletID != -1)
		{
			if (mEnemyArmyParam[nIndex].paramBulletID >= 0)
			{
				if (dataContainer.QuestEnemyList[nIndex].blStartEffectID != -1)
				{
					mEnemyArmyParam[nIndex].paramElementAtkID = dataContainer.QuestEnemyList[nIndex].blStartEffectID;
				}
			}
			else
			{
				mEnemyArmyParam[nIndex].paramElementAtkID = Math.Abs(mEnemyArmyParam[nIndex].paramBulletID);
			}
		}

		// The element values are stored as percentages and scaled to factors, so an elementRed of
		// 150 becomes 1.5.
		mEnemyArmyParam[nIndex].paramElementRed		= dataContainer.QuestEnemyList[nIndex].elementRed    * 0.01f;
		mEnemyArmyParam[nIndex].paramElementBlue	= dataContainer.QuestEnemyList[nIndex].elementBlue   * 0.01f;
		mEnemyArmyParam[nIndex].paramElementGreen	= dataContainer.QuestEnemyList[nIndex].elementGreen  * 0.01f;
		mEnemyArmyParam[nIndex].paramElementYellow	= dataContainer.QuestEnemyList[nIndex].elementYellow * 0.01f;
		mEnemyArmyParam[nIndex].paramElementPurple	= dataContainer.QuestEnemyList[nIndex].elementPurple * 0.01f;

		mEnemyArmyParam[nIndex].paramMoveSpeed		= dataContainer.QuestEnemyList[nIndex].moveSpeed;
		mEnemyArmyParam[nIndex].paramAttackSpeed	= dataContainer.QuestEnemyList[nIndex].attackSpeed;
		mEnemyArmyParam[nIndex].paramAttackRange	= dataContainer.QuestEnemyList[nIndex].attackRange;
		mEnemyArmyParam[nIndex].paramBulletHitRange	= dataContainer.QuestEnemyList[nIndex].bulletHitRange;
		mEnemyArmyParam[nIndex].paramObjectHitRange	= dataContainer.QuestEnemyList[nIndex].objectHitRange;
		mEnemyArmyParam[nIndex].paramPriorityOffset	= dataContainer.QuestEnemyList[nIndex].priorityOffset;
		mEnemyArmyParam[nIndex].paramIconOffset		= dataContainer.QuestEnemyList[nIndex].iconOffset;
		mEnemyArmyParam[nIndex].paramHpBarOffset	= dataContainer.QuestEnemyList[nIndex].hpBarOffset;

		// Enemies have no summon-effect offset of their own. Its Y is three quarters of the HP bar
		// offset, so an hpBarOffset of 40 gives 30.
		mEnemyArmyParam[nIndex].paramSummonEffOffsetY	= mEnemyArmyParam[nIndex].paramHpBarOffset * 0.75f;

		mEnemyArmyParam[nIndex].paramMultiAttackRange	= dataContainer.QuestEnemyList[nIndex].searchRange;
		mEnemyArmyParam[nIndex].paramAdditionalAIType	= dataContainer.QuestEnemyList[nIndex].special_enemy_type;
		mEnemyArmyParam[nIndex].paramAdditional			= dataContainer.QuestEnemyList[nIndex].additional_type;
		// additional_max is scaled by 30 here, so 5 becomes 150. The logs below print the unscaled
		// value.
		mEnemyArmyParam[nIndex].paramAdditionalMax		= dataContainer.QuestEnemyList[nIndex].additional_max * 30;
		mEnemyArmyParam[nIndex].paramAdditionalRate		= dataContainer.QuestEnemyList[nIndex].additional_rate;

		// Each matched skill type only ever sets a battle-wide flag to true; nothing in these
		// methods clears them. Any single enemy with one of these skills turns the flag on, and
		// other types match no case.
		switch ((eADDITIONAL_SKILL_TYPE)mEnemyArmyParam[nIndex].paramAdditional) {
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP:
			// ATKアップ
			mUseUnitAtkUp = true;
			// The break statements keep each skill from also setting the next flag.
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN:
			// ATKダウン
			mUseUnitAtkDown = true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP:
			// DEFアップ
			mUseUnitDefUp = true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN:
			// DEFダウン
			mUseUnitDefDown = true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER:
			// バリア
			mUseUnitBarrier = true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW:
			// 鈍足
			mUseUnitSlow = true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS:
			// 暗闇
			mUseUnitDark = true;
			break;
		}

		// 遠隔かチェック
		if (mEnemyArmyParam[nIndex].paramBulletID > -1)
		{
			// Any bulletID of 0 or more counts as a ranged attack at first, including the IDs that
			// the element-attack block above maps to a start effect.
			mEnemyArmyParam[nIndex].paramAttackType = eATTACK_TYPE.eLONG_ATTACK;

			// This range check relies on the numeric order of eDAMAGE_TYPE, treating every value
			// from eBRE_PHA through eBRE_MAG as one group.
			if (mEnemyArmyParam[nIndex].paramDamageType >= eDAMAGE_TYPE.eBRE_PHA &&
				mEnemyArmyParam[nIndex].paramDamageType <= eDAMAGE_TYPE.eBRE_MAG)
			{
				// Within that damage group, only archers and wizards stay long-range; every other
				// army type with a bullet is turned back to short attack.
				if (mEnemyArmyParam[nIndex].paramArmyType != eARMY_TYPE.eARCHER &&
					mEnemyArmyParam[nIndex].paramArmyType != eARMY_TYPE.eWIZARD)
				{
					mEnemyArmyParam[nIndex].paramAttackType = eATTACK_TYPE.eSHORT_ATTACK;
				}
			}
		}

		// Attack speed has a floor that depends on the final attack type. Example: a short-range
		// value of 0.1 becomes 0.25, and a long-range value of 0.3 becomes 0.35. Values exactly at
		// the floor are reassigned to the same number.
		if (mEnemyArmyParam[nIndex].paramAttackType == eATTACK_TYPE.eSHORT_ATTACK)
		{
			if (mEnemyArmyParam[nIndex].paramAttackSpeed <= 0.25f)
			{
				mEnemyArmyParam[nIndex].paramAttackSpeed = 0.25f;
			}
		}
		else if (mEnemyArmyParam[nIndex].paramAttackType == eATTACK_TYPE.eLONG_ATTACK)
		{
			if (mEnemyArmyParam[nIndex].paramAttackSpeed <= 0.35f)
			{
				mEnemyArmyParam[nIndex].paramAttackSpeed = 0.35f;
			}
		}

		// Rarity defaults to N for every enemy; only the mode check below can raise it.
		mEnemyArmyParam[nIndex].paramRarityType = eRARITY_TYPE.eN;		// 普通ユニットは必ずN

		// 天下一武道会（R表記仕様）
		if (mMatchlessModeFlag)
		{
			// An R label is shown only in this mode and only when is_rare is exactly 1.
			if (dataContainer.QuestEnemyList[nIndex].is_rare == 1)
			{
				mEnemyArmyParam[nIndex].paramRarityType = eRARITY_TYPE.eR;
			}
		}

		// ドロップ情報を代入
		mEnemyDropItemParam[nIndex].paramDropSp				= dataContainer.QuestEnemyList[nIndex].drop_sp;

		// drop_sp is copied in every mode. Money and orb drops are taken from the data only
		// outside GvG.
		if (!mGvGModeFlag)
		{
			mEnemyDropItemParam[nIndex].paramDropMoney		= dataContainer.QuestEnemyList[nIndex].drop_money;
			mEnemyDropItemParam[nIndex].paramDropGj			= dataContainer.QuestEnemyList[nIndex].drop_orb;
		}
		else
		{
			// GvGの場合はドロップ無し・数値が不正
			mEnemyDropItemParam[nIndex].paramDropMoney		= 0;
			// In GvG both drops are forced to zero whatever the container holds.
			mEnemyDropItemParam[nIndex].paramDropGj			= 0;
		}

		// -1 item and badge IDs together with N rarity mark the slot as having no item or badge
		// drop from this setup.
		mEnemyDropItemParam[nIndex].paramDropItemID			= - 1;
		mEnemyDropItemParam[nIndex].paramDropBadgeID		= - 1;
		mEnemyDropItemParam[nIndex].paramDropItemRarity		= (int)eRARITY_TYPE.eN;
		mEnemyDropItemParam[nIndex].paramDropBadgeRarity	= (int)eRARITY_TYPE.eN;
		
		// These logs print the container's last_ values, which include every bonus applied above
		// but not the GvG base-value fallback.
		Debug.Log("Enemy");
		Debug.Log("Name : "       + dataContainer.QuestEnemyList[nIndex].name);
		Debug.Log("Hp : "         + dataContainer.QuestEnemyList[nIndex].last_hp);
		Debug.Log("Atk : "        + dataContainer.QuestEnemyList[nIndex].last_atk);
		Debug.Log("Def : "        + dataContainer.QuestEnemyList[nIndex].last_def);
		Debug.Log("HpBase : "     + dataContainer.QuestEnemyList[nIndex].base_hp);
		Debug.Log("AtkBase : "    + dataContainer.QuestEnemyList[nIndex].base_attack);
		Debug.Log("DefBase : "    + dataContainer.QuestEnemyList[nIndex].base_defense);
		Debug.Log("AddType : "    + dataContainer.QuestEnemyList[nIndex].additional_type);
		Debug.Log("AddMax : "     + dataContainer.QuestEnemyList[nIndex].additional_max);
		Debug.Log("AddRate : "    + dataContainer.QuestEnemyList[nIndex].additional_rate);
	}

	/// <summary>
	/// ボスデータの設定
	/// </summary>
	/// <param name="nIndex">設定する対象の番号</param>
	void SetBossData(int nIndex)
	{
		// 討伐戦でレイドボスを出現させる場合
		if (mSubjugationFlag &&	// 討伐戦
			mRaidUnitFlag && 	// レイドボス生成
			nIndex == 0) 		// 1体目
		{
			// ボスデータ無し設定
			mBossParam[nIndex].paramID = -1;
			// The early return sets only these two fields for slot 0. The rest of mBossParam[0]
			// and mBossDropItemParam[0] keep whatever they held. mRaidUnitFlag must already have
			// been set by SetEnemyData for this branch to run.
			mBossParam[nIndex].paramBulletID = -1;
			
			// 以下省略
			return;
		}

		// Bosses use their own accumulator with the same leader and friend slot pattern as
		// enemies. The total goes into base_attack, because bosses have no last_ stat fields here.
		mCalcBossAtk = 0;
		adjustBossUnitFromLeaderSkill(dataContainer.QuestBossList[nIndex], dataContainer.QuestCardList[0].type1, dataContainer.QuestCardList[0].value1);
		adjustBossUnitFromLeaderSkill(dataContainer.QuestBossList[nIndex], dataContainer.QuestCardList[0].type2, dataContainer.QuestCardList[0].value2);
		adjustBossUnitFromLeaderSkill(dataContainer.QuestBossList[nIndex], dataContainer.QuestCardList[0].type3, dataContainer.QuestCardList[0].value3);
		
		// フレンド情報がある場合は計算するようにする
		if(dataContainer.SupportUser.is_friend != 0)
		{
			adjustBossUnitFromLeaderSkill(dataContainer.QuestBossList[nIndex], dataContainer.QuestCardList[mFriendCardIndex].type1, dataContainer.QuestCardList[mFriendCardIndex].value1);
			adjustBossUnitFromLeaderSkill(dataContainer.QuestBossList[nIndex], dataContainer.QuestCardList[mFriendCardIndex].type2, dataContainer.QuestCardList[mFriendCardIndex].value2);
			adjustBossUnitFromLeaderSkill(dataContainer.QuestBossList[nIndex], dataContainer.QuestCardList[mFriendCardIndex].type3, dataContainer.QuestCardList[mFriendCardIndex].value3);
		}
		
		// Because the bonus is written into the shared boss entry, paramAttack, the anger attack
		// and the logged Atk all include it.
		dataContainer.QuestBossList[nIndex].base_attack += mCalcBossAtk;

		// パラメータに代入
		mBossParam[nIndex].paramID                 = dataContainer.QuestBossList[nIndex].id;
		mBossParam[nIndex].paramArmyType           = (eARMY_TYPE)dataContainer.QuestBossList[nIndex].army_type;
		mBossParam[nIndex].paramElementType        = (eELEMENT_TYPE)dataContainer.QuestBossList[nIndex].elementType;
		// Every boss gets eTYPE_ALL as its range type; no data field is read for it.
		mBossParam[nIndex].paramRangeType          = eRANGE_TYPE.eTYPE_ALL;

		mBossParam[nIndex].paramKind               = dataContainer.QuestBossList[nIndex].enemy_kind;
		mBossParam[nIndex].paramImageID            = dataContainer.QuestBossList[nIndex].cardno;

		mBossParam[nIndex].paramHp                 = dataContainer.QuestBossList[nIndex].base_hp;
		mBossParam[nIndex].paramAttack             = dataContainer.QuestBossList[nIndex].base_attack;

		// The anger attack is the boosted attack scaled by anger_attack as a percentage, truncated
		// by the int cast. Example: attack 1200 and anger_attack 150 give 1800.
		float fAngerAttack                         = mBossParam[nIndex].paramAttack;
		fAngerAttack                              *= dataContainer.QuestBossList[nIndex].anger_attack * 0.01f;
		mBossParam[nIndex].paramAngerAttack        = (int)fAngerAttack;

		mBossParam[nIndex].paramDefense            = dataContainer.QuestBossList[nIndex].base_defense;
		mBossParam[nIndex].paramCritical           = dataContainer.QuestBossList[nIndex].critical;

		// The boss bulletID is copied unchanged. Bosses get no element attack ID mapping and no
		// short-or-long choice.
		mBossParam[nIndex].paramBulletID           = dataContainer.QuestBossList[nIndex].bulletID;
		mBossParam[nIndex].paramAtkSe              = -1;
		mBossParam[nIndex].paramAtkEndSe           = -1;

		// The anger hp is the base hp scaled by anger_hp as a percentage, truncated. Example: hp
		// 10000 and anger_hp 30 give 3000.
		float fAngerHp                             = mBossParam[nIndex].paramHp;
		fAngerHp                                  *= dataContainer.QuestBossList[nIndex].anger_hp * 0.01f;
		mBossParam[nIndex].paramAngerHp            = (int)fAngerHp;
		mBossParam[nIndex].paramAngerProbability   = dataContainer.QuestBossList[nIndex].anger_probability;

		// Boss element values are percentage-scaled in the same way as enemies, so 80 becomes 0.8.
		mBossParam[nIndex].paramElementRed         = dataContainer.QuestBossList[nIndex].elementRed * 0.01f;
		mBossParam[nIndex].paramElementBlue        = dataContainer.QuestBossList[nIndex].elementBlue * 0.01f;
		mBossParam[nIndex].paramElementGreen       = dataContainer.QuestBossList[nIndex].elementGreen * 0.01f;
		mBossParam[nIndex].paramElementYellow      = dataContainer.QuestBossList[nIndex].elementYellow * 0.01f;
		mBossParam[nIndex].paramElementPurple      = dataContainer.QuestBossList[nIndex].elementPurple * 0.01f;

		mBossParam[nIndex].paramMoveSpeed          = dataContainer.QuestBossList[nIndex].moveSpeed;
		// Unlike enemies and clan members, a boss's attack speed is copied with no floor clamp.
		mBossParam[nIndex].paramAttackSpeed        = dataContainer.QuestBossList[nIndex].attackSpeed;
		mBossParam[nIndex].paramAttackRange        = dataContainer.QuestBossList[nIndex].attackRange;
		mBossParam[nIndex].paramBulletHitRange     = dataContainer.QuestBossList[nIndex].bulletHitRange;
		mBossParam[nIndex].paramObjectHitRange     = dataContainer.QuestBossList[nIndex].objectHitRange;
		// Push power, move and wait times and the anger sizes are copied as stored, with no
		// scaling.
		mBossParam[nIndex].paramPushPower          = dataContainer.QuestBossList[nIndex].push_power;
		mBossParam[nIndex].paramMoveTime           = dataContainer.QuestBossList[nIndex].move_time;
		mBossParam[nIndex].paramWaitTime           = dataContainer.QuestBossList[nIndex].wait_time;
		mBossParam[nIndex].paramAngerWid           = dataContainer.QuestBossList[nIndex].anger_wid;
		mBossParam[nIndex].paramAngerHei           = dataContainer.QuestBossList[nIndex].anger_hei;
		mBossParam[nIndex].paramAngerPushPower     = dataContainer.QuestBossList[nIndex].anger_push_power;

		mBossParam[nIndex].paramPriorityOffset     = dataContainer.QuestBossList[nIndex].priorityOffset;
		mBossParam[nIndex].paramIconOffset         = dataContainer.QuestBossList[nIndex].iconOffset;
		mBossParam[nIndex].paramHpBarOffset        = dataContainer.QuestBossList[nIndex].hpBarOffset;
		mBossParam[nIndex].paramDrawOffset	       = dataContainer.QuestBossList[nIndex].drawOffset;

		// The anger hit type is a direct integer-to-enum cast, so the data must use the enum's
		// numbering.
		mBossParam[nIndex].paramAngerHitType	   = (eBOSS_ANGER_HIT_TYPE)dataContainer.QuestBossList[nIndex].anger_hit_type;

		// ドロップ情報を代入
		mBossDropItemParam[nIndex].paramDropSp     = dataContainer.QuestBossList[nIndex].drop_sp;
		
		// The drop rule is the same as for enemies: drop_sp is always kept, while money and orb
		// drops are zero in GvG.
		if(!mGvGModeFlag)
		{
			mBossDropItemParam[nIndex].paramDropMoney  = dataContainer.QuestBossList[nIndex].drop_money;
			mBossDropItemParam[nIndex].paramDropGj     = dataContainer.QuestBossList[nIndex].drop_orb;
		}
		else
		{
			// GvGの場合はドロップ無し・数値が不正
			mBossDropItemParam[nIndex].paramDropMoney  = 0;
			mBossDropItemParam[nIndex].paramDropGj     = 0;
		}

		// Item and badge drops are always reset to none with N rarity.
		mBossDropItemParam[nIndex].paramDropItemID    = -1;
		mBossDropItemParam[nIndex].paramDropBadgeID   = -1;
		mBossDropItemParam[nIndex].paramDropItemRarity= (int)eRARITY_TYPE.eN;
		mBossDropItemParam[nIndex].paramDropBadgeRarity= (int)eRARITY_TYPE.eN;
		
		// The logged values are the container's base_ fields after the leader-skill attack bonus
		// has been added.
		Debug.Log("Boss");
		Debug.Log("Name : " + dataContainer.QuestBossList[nIndex].name);
		Debug.Log("Hp : " + dataContainer.QuestBossList[nIndex].base_hp);
		Debug.Log("Atk : " + dataContainer.QuestBossList[nIndex].base_attack);
		Debug.Log("Def : " + dataContainer.QuestBossList[nIndex].base_defense);
	}

	/// <summary>
	/// クランメンバーデータの設定
	/// </summary>
	/// <param name="nIndex">設定する対象の番号</param>
	void SetClanData(int nIndex)
	{
		// The slot index itself is stored as the position index.
		mClanArmyParam[nIndex].paramPosIndex			= nIndex;

		// The clan accumulators are zeroed on every call, so equipment bonuses from the previous
		// member are not carried over.
		mCalcHp = 0;
		mCalcAtk = 0;
		mCalcDef = 0;
		mCalcAttackSpeed = 0.0f;
		mCalcMoveSpeed = 0.0f;
		mCalcCritical = 0;
		mCalcSkillCost = 0.0f;
		
		// クランボスエクエフ効果
		if (dataContainer.ClanEquipBattle != null)
		{
			// Equipment effects apply only when ClanEquipBattle is non-null; otherwise the
			// additions below add zero.
			adjustClanEquip(dataContainer.ClanMemberCardList[nIndex],
							dataContainer.ClanEquipBattle.equip_id2_val,
							dataContainer.ClanEquipBattle.equip_id3_val,
							dataContainer.ClanEquipBattle.equip_id4_val);
		}

		// Only hp, attack and defense are added back, and they go into the shared card entry, so
		// the bonus stays in last_ for later reads.
		dataContainer.ClanMemberCardList[nIndex].last_hp				+= mCalcHp;
		dataContainer.ClanMemberCardList[nIndex].last_atk				+= mCalcAtk;
		dataContainer.ClanMemberCardList[nIndex].last_def				+= mCalcDef;

		// For clan members both the param ID and the image ID are the card number, where enemies
		// use the entry id for paramID.
		mClanArmyParam[nIndex].paramID					= dataContainer.ClanMemberCardList[nIndex].cardno;
		mClanArmyParam[nIndex].paramArmyType			= (eARMY_TYPE)dataContainer.ClanMemberCardList[nIndex].army_type;
		mClanArmyParam[nIndex].paramElementType			= (eELEMENT_TYPE)dataContainer.ClanMemberCardList[nIndex].elementType;
		mClanArmyParam[nIndex].paramAttackType			= eATTACK_TYPE.eSHORT_ATTACK;
		mClanArmyParam[nIndex].paramDamageType			= (eDAMAGE_TYPE)dataContainer.ClanMemberCardList[nIndex].damageType;
		// Rarity is cast from the card data rather than forced to N as it is for enemies.
		mClanArmyParam[nIndex].paramRarityType			= (eRARITY_TYPE)dataContainer.ClanMemberCardList[nIndex].rarity;

		// Kind is always 0 for clan members.
		mClanArmyParam[nIndex].paramKind				= 0;
		mClanArmyParam[nIndex].paramImageID				= dataContainer.ClanMemberCardList[nIndex].cardno;

		mClanArmyParam[nIndex].paramHp					= dataContainer.ClanMemberCardList[nIndex].last_hp;
		mClanArmyParam[nIndex].paramAttack				= dataContainer.ClanMemberCardList[nIndex].last_atk;
		mClanArmyParam[nIndex].paramDefense				= dataContainer.ClanMemberCardList[nIndex].last_def;
		mClanArmyParam[nIndex].paramCritical			= dataContainer.ClanMemberCardList[nIndex].critical;
		mClanArmyParam[nIndex].paramBulletID			= dataContainer.ClanMemberCardList[nIndex].bulletID;
		mClanArmyParam[nIndex].paramAtkSe				= -1;
		mClanArmyParam[nIndex].paramAtkEndSe			= -1;

		// With no bullet (-1), the element attack ID is built as army type times 5 plus element
		// type. Example: army value 2 and element value 3 give 13.
		if (mClanArmyParam[nIndex].paramBulletID == -1)
		{
			mClanArmyParam[nIndex].paramElementAtkID = (int)mClanArmyParam[nIndex].paramArmyType * 5 + (int)mClanArmyParam[nIndex].paramElementType;
		}
		else
		{
			// A bulletID of 0 or more uses blStartEffectID when it is set, and the same
			// army-and-element formula when it is -1. A bulletID below -1 is negated, as for
			// enemies.
			if (mClanArmyParam[nIndex].paramBulletID >= 0)
			{
				if (dataContainer.ClanMemberCardList[nIndex].blStartEffectID == -1)
				{
					mClanArmyParam[nIndex].paramElementAtkID = (int)mClanArmyParam[nIndex].paramArmyType * 5 + (int)mClanArmyParam[nIndex].paramElementType;
				}
				else
				{
					mClanArmyParam[nIndex].paramElementAtkID = dataContainer.ClanMemberCardList[nIndex].blStartEffectID;
				}
			}
			else
			{
				mClanArmyParam[nIndex].paramElementAtkID = Math.Abs(mClanArmyParam[nIndex].paramBulletID);
			}
		}

		// Summon cost is copied from the card's cost.
		mClanArmyParam[nIndex].paramSummonCost			= dataContainer.ClanMemberCardList[nIndex].cost;
		// Element values are percentage-scaled, so 100 becomes 1.0.
		mClanArmyParam[nIndex].paramElementRed			= dataContainer.ClanMemberCardList[nIndex].elementRed * 0.01f;
		mClanArmyParam[nIndex].paramElementBlue			= dataContainer.ClanMemberCardList[nIndex].elementBlue * 0.01f;
		mClanArmyParam[nIndex].paramElementGreen		= dataContainer.ClanMemberCardList[nIndex].elementGreen * 0.01f;
		mClanArmyParam[nIndex].paramElementYellow		= dataContainer.ClanMemberCardList[nIndex].elementYellow * 0.01f;
		mClanArmyParam[nIndex].paramElementPurple		= dataContainer.ClanMemberCardList[nIndex].elementPurple * 0.01f;
		mClanArmyParam[nIndex].paramMoveSpeed			= dataContainer.ClanMemberCardList[nIndex].moveSpeed;
		mClanArmyParam[nIndex].paramAttackSpeed			= dataContainer.ClanMemberCardList[nIndex].attackSpeed;
		mClanArmyParam[nIndex].paramAttackRange			= dataContainer.ClanMemberCardList[nIndex].attackRange;
		mClanArmyParam[nIndex].paramBulletHitRange		= dataContainer.ClanMemberCardList[nIndex].bulletHitRange;
		mClanArmyParam[nIndex].paramObjectHitRange		= dataContainer.ClanMemberCardList[nIndex].objectHitRange;

		mClanArmyParam[nIndex].paramPriorityOffset		= dataContainer.ClanMemberCardList[nIndex].priorityOffset;
		mClanArmyParam[nIndex].paramIconOffset			= dataContainer.ClanMemberCardList[nIndex].iconOffset;
		// Clan members read their summon and hit effect offsets straight from the card, where
		// enemies derive summon Y from the HP bar offset.
		mClanArmyParam[nIndex].paramSummonEffOffsetX	= dataContainer.ClanMemberCardList[nIndex].summonEffectOffsetX;
		mClanArmyParam[nIndex].paramSummonEffOffsetY	= dataContainer.ClanMemberCardList[nIndex].summonEffectOffsetY;
		mClanArmyParam[nIndex].paramHitEffOffsetX		= dataContainer.ClanMemberCardList[nIndex].hitEffectOffsetX;
		mClanArmyParam[nIndex].paramHitEffOffsetY		= dataContainer.ClanMemberCardList[nIndex].hitEffectOffsetY;

		mClanArmyParam[nIndex].paramMultiAttackRange	= dataContainer.ClanMemberCardList[nIndex].searchRange;
		// The additional-skill fields are all set to zero, so the switch below is given 0. Whether
		// that matches a case depends on the numeric values of eADDITIONAL_SKILL_TYPE.
		mClanArmyParam[nIndex].paramAdditionalAIType    = 0;
		mClanArmyParam[nIndex].paramAdditional			= 0;
		mClanArmyParam[nIndex].paramAdditionalMax		= 0;
		mClanArmyParam[nIndex].paramAdditionalRate		= 0.0f;

		switch ((eADDITIONAL_SKILL_TYPE)mClanArmyParam[nIndex].paramAdditional) {
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP:
			// ATKアップ
			mUseUnitAtkUp = true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN:
			// ATKダウン
			mUseUnitAtkDown = true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP:
			// DEFアップ
			mUseUnitDefUp = true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN:
			// DEFダウン
			mUseUnitDefDown = true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER:
			// バリア
			mUseUnitBarrier = true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW:
			// 鈍足
			mUseUnitSlow = true;
			break;
		case eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS:
			// 暗闇
			mUseUnitDark = true;
			break;
		}

		// 遠隔かチェック
		if (mClanArmyParam[nIndex].paramBulletID > -1)
		{
			// The ranged rule is the same as for enemies: a bulletID of 0 or more means long
			// attack, unless the damage type is in the eBRE_PHA to eBRE_MAG group and the army is
			// not archer or wizard.
			mClanArmyParam[nIndex].paramAttackType = eATTACK_TYPE.eLONG_ATTACK;

			if (mClanArmyParam[nIndex].paramDamageType >= eDAMAGE_TYPE.eBRE_PHA &&
				mClanArmyParam[nIndex].paramDamageType <= eDAMAGE_TYPE.eBRE_MAG)
			{
				if (mClanArmyParam[nIndex].paramArmyType != eARMY_TYPE.eARCHER &&
					mClanArmyParam[nIndex].paramArmyType != eARMY_TYPE.eWIZARD)
				{
					mClanArmyParam[nIndex].paramAttackType = eATTACK_TYPE.eSHORT_ATTACK;
				}
			}
		}

		// The same floors as for enemies apply: 0.25 for short attack and 0.35 for long attack.
		if (mClanArmyParam[nIndex].paramAttackType == eATTACK_TYPE.eSHORT_ATTACK)
		{
			if (mClanArmyParam[nIndex].paramAttackSpeed <= 0.25f)
			{
				mClanArmyParam[nIndex].paramAttackSpeed = 0.25f;
			}
		}
		else if (mClanArmyParam[nIndex].paramAttackType == eATTACK_TYPE.eLONG_ATTACK)
		{
			if (mClanArmyParam[nIndex].paramAttackSpeed <= 0.35f)
			{
				mClanArmyParam[nIndex].paramAttackSpeed = 0.35f;
			}
		}
		
		// The log shows the slot index and the image ID, which is the card number.
		Debug.Log("Player");
		Debug.Log("Index = " + nIndex);
		Debug.Log("ImageID = " + mClanArmyParam[nIndex].paramImageID);
	}
}
