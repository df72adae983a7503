/*
 * Runs a unit's automatic extra attack. While mBitActive is set, BitShotUpdate picks a target by
 * mBitTargetType: a soldier on the opposing side, a general, or a boss. It fires pooled bullets
 * from mUnitBullet at that target, spaced at least mBitAttackSpeed seconds apart, and switches
 * itself off once the target's HP reaches zero. Each shot scales the unit's attack by
 * mBitDamageRate and plays a sound through AtkSePlay or ShortBitAtkSePlay, depending on the attack
 * type. It also aims at a random point on a ring around the target. BitTargetReset clears every
 * target ID and the active flag, and the enum lists the unit's battle states.
 */
using UnityEngine;
using System;

/// <summary>
/// ユニット処理のベースのクラス
/// </summary>
public partial class UnitBase : MonoBehaviour, IArmyParam
{
	/*---------------------------------------------------------
		Enum
	---------------------------------------------------------*/
    /// <summary>
    /// ユニットステータス
    /// </summary>
    public enum eUNIT_STATE
    {
        eSTATE_NONE = 0,			// 押した直後から始まる

        eSTATE_SKILL_WAIT,			// 該当スキルの初期ステート
        eSTATE_SKILL_DAMAGE,		// スキルダメージを与える
        eSTATE_SKILL_DAMAGE_WAIT,	// スキルダメージの待ち時間

        eSTATE_PARALYSIS_WAIT,		// まひ中の待機状態

        eSTATE_CONTINUE,			// 実攻撃中の継続処理

        eSTATE_WAIT,				// 待機
        eSTATE_MOVE,				// 移動中

        eSTATE_BATTLE,				// 戦闘中

        eSTATE_ORDER_MOVE,			// 命令移動（将のみ）

        eSTATE_PUSH_BACK,			// ノックバック中

        eSTATE_DEATH,				// 死亡中

        eSTATE_GAME_END				// ゲーム終了（死亡後状態）
    }

	/*---------------------------------------------------------
		Methods
	---------------------------------------------------------*/
    protected void BitShotUpdate()
    {
        // Nothing runs until mBitActive is set, and the matching target ID must already be valid,
        // because every branch below looks the target up by that ID before doing anything else.
        if (!mBitActive)
        {
            return;
        }

        // 固定のオートアイテム攻撃
        switch (mBitTargetType)
        {
            // A player unit looks its target up in the enemy list and an enemy unit looks in the
            // player list, so the same soldier ID is read from different lists depending on
            // mPlayerFlag.
            case eCHOICE_TYPE.eSOLDIER:   //兵士攻撃
                //プレイヤー側
                if (mPlayerFlag)
                {
                    //ターゲットのリセット
                    if (mBattleManager.GetEnemyUnit(mBitTargetUnitID).GetHp() <= 0)
                    {
                        // A dead target ends the run. The ID goes back to -1 and mBitActive is
                        // cleared, so later calls return at the top until the flag is set again.
                        mBitTargetUnitID = -1;
                        mBitActive = false;
                        return;
                    }

                    //バレット未使用のやつがあり、前の攻撃から、攻撃スピードだけ経っていたら
                    if (mUnitBullet[mBulletCount].IsStandby() &&
                        (Time.time - mBitAttackStart) >= mBitAttackSpeed)
                    {
                        //攻撃力（プレイヤーの特別計算）
                        int atk = mBattleManager.GetPlayerUnit(mUnitID).GetExAttack();
                        // On the player side the attack comes from GetExAttack of this unit's own
                        // entry in the player list rather than from paramAttack. endSe starts as
                        // the configured end sound and may be overridden below.
                        int endSe = mArmyParamData.paramAtkEndSe;

                        //弓兵の場合はここで攻撃を行う
                        float fTmpAtk = atk * mBitDamageRate;
                        // The cast truncates toward zero. For example, atk 155 with mBitDamageRate
                        // 0.3 gives 46.5, so 46 is sent.
                        int sendAtk = (int)fTmpAtk;
                        if (mArmyParamData.paramAttackType == eATTACK_TYPE.eLONG_ATTACK)
                        {
                            AtkSePlay();
                        }
                        else if(mArmyParamData.paramAttackType == eATTACK_TYPE.eSHORT_ATTACK)
                        {
                            ShortBitAtkSePlay();
                            // A short attack plays its end sound here, at launch, so the bullet is
                            // handed -1 instead of paramAtkEndSe. A long attack plays the normal
                            // attack sound and passes the configured end sound on.
                            endSe = (-1);
                        }

                        //target位置を出す
                        Vector2 pos = mBattleManager.GetEnemyUnit(mBitTargetUnitID).GetNowPosition();
                        // The aim point lies on a ring just outside the target's hit range. Its
                        // radius is the target's GetObjHitRange plus BIT_DIST.
                        float dist = mBattleManager.GetEnemyUnit(mBitTargetUnitID).GetObjHitRange() + BIT_DIST;
                        float ang = mBattleManager.GetRandom(0, 360);
                        // The random degrees are turned into radians by multiplying by π/180. Sin
                        // drives x and cos drives y, so 0 degrees points along +y. For example,
                        // angle 90 with dist 30 around (100, 50) gives (130, 50).
                        float posX = pos.x + (Mathf.Sin(ang * 0.017453292f) * dist);
                        float posY = pos.y + (Mathf.Cos(ang * 0.017453292f) * dist);

                        //弾にターゲットの情報を送信
                        mUnitBullet[mBulletCount].SetTargetEnemy(
                                            mBattleManager.GetEnemyUnit(mBitTargetUnitID),
                                            eOBJECT_TYPE.ePLAYER_OBJECT,
                                            GetID(),
                                            posX,
                                            posY,
                                            0.0f,
                                            sendAtk,
                                            endSe);

                        //追加効果を入れておく
                        mUnitBullet[mBulletCount].SetAdditionalParam(
                                        mInitAdditionalType,
                                        mInitAdditionalMax,
                                        mInitAdditionalRate);

                        //攻撃回数を増やす
                        mBulletCount++;
                        // mBulletCount walks the bullet pool as a ring. With mBulletMax 3 it goes
                        // 0, 1, 2, 0. If the slot it points at is not in standby, no shot is fired
                        // and the index stays put until that slot frees up.
                        mBulletCount %= mBulletMax;

                        //攻撃を開始させる時間を進める
                        mBitAttackStart = Time.time;
                    }
                }
                //敵軍側
                else
                {
                    //敵側のターゲットリストがなかったら
                    if (mBattleManager.GetPlayerUnit(mBitTargetUnitID).GetHp() <= 0)
                    {
                        // An enemy unit's soldier target is released the same way when the player
                        // unit it was aiming at has no HP left.
                        mBitTargetUnitID = -1;
                        mBitActive = false;
                        return;
                    }

                    //バレットに使われていないやつがあり、前動作から攻撃スピードが経っていたら
                    if (mUnitBullet[mBulletCount].IsStandby() &&
                        (Time.time - mBitAttackStart) >= mBitAttackSpeed)
                    {
                        //攻撃力
                        int atk = mArmyParamData.paramAttack;
                        // Enemy units use the plain paramAttack from their army data; only the
                        // player side reads GetExAttack.
                        int endSe = mArmyParamData.paramAtkEndSe;

                        //弓兵の場合はここで攻撃を行う
                        float fTmpAtk = atk * mBitDamageRate;
                        int sendAtk = (int)fTmpAtk;
                        if (mArmyParamData.paramAttackType == eATTACK_TYPE.eLONG_ATTACK)
                        {
                            AtkSePlay();
                        }
                        else if (mArmyParamData.paramAttackType == eATTACK_TYPE.eSHORT_ATTACK)
                        {
                            ShortBitAtkSePlay();
                            endSe = (-1);
                        }

                        //target位置を出す
                        Vector2 pos = mBattleManager.GetPlayerUnit(mBitTargetUnitID).GetNowPosition();
                        float dist = mBattleManager.GetPlayerUnit(mBitTargetUnitID).GetObjHitRange() + BIT_DIST;
                        float ang = mBattleManager.GetRandom(0, 360);
                        float posX = pos.x + (Mathf.Sin(ang * 0.017453292f) * dist);
                        float posY = pos.y + (Mathf.Cos(ang * 0.017453292f) * dist);

                        //弾にターゲットの情報を送信
                        mUnitBullet[mBulletCount].SetTargetPlayer(
                                            mBattleManager.GetPlayerUnit(mBitTargetUnitID),
                                            eOBJECT_TYPE.eENEMY_OBJECT,
                                            GetID(),
                                            posX,
                                            posY,
                                            0.0f,
                                            sendAtk,
                                            endSe);

                        //追加効果を入れておく
                        mUnitBullet[mBulletCount].SetAdditionalParam(
                                        mInitAdditionalType,
                                        mInitAdditionalMax,
                                        mInitAdditionalRate);

                        //攻撃回数を増やす
                        mBulletCount++;
                        mBulletCount %= mBulletMax;

                        //攻撃を開始させる時間を進める
                        mBitAttackStart = Time.time;
                    }
                }
                break;
            // General targets use their own ID field, mBitTargetGeneralID, and are looked up
            // through GetGeneralUnit, whichever side this unit is on.
            case eCHOICE_TYPE.eGENERAL:   //武将攻撃
                //敵側のターゲットリストがなかったら
                if (mBattleManager.GetGeneralUnit(mBitTargetGeneralID).GetHp() <= 0)
                {
                    mBitTargetGeneralID = -1;
                    mBitActive = false;
                    return;
                }

                //バレットに使われていないやつがあり、前動作から攻撃スピードが経っていたら
                if (mUnitBullet[mBulletCount].IsStandby() &&
                    (Time.time - mBitAttackStart) >= mBitAttackSpeed)
                {
                    //攻撃力（プレイヤーの特別計算）
                    int atk = mArmyParamData.paramAttack;
                    // For general and boss targets the player side swaps paramAttack for
                    // GetExAttack, which matches the rule the soldier branch applies per side.
                    if (mPlayerFlag)
                    {
                        atk = mBattleManager.GetPlayerUnit(mUnitID).GetExAttack();
                    }
                    int endSe = mArmyParamData.paramAtkEndSe;

                    //弓兵の場合はここで攻撃を行う
                    float fTmpAtk = atk * mBitDamageRate;
                    int sendAtk = (int)fTmpAtk;
                    if (mArmyParamData.paramAttackType == eATTACK_TYPE.eLONG_ATTACK)
                    {
                        AtkSePlay();
                    }
                    else if (mArmyParamData.paramAttackType == eATTACK_TYPE.eSHORT_ATTACK)
                    {
                        ShortBitAtkSePlay();
                        endSe = (-1);
                    }

                    //target位置を出す
                    Vector2 pos = mBattleManager.GetGeneralUnit(mBitTargetGeneralID).GetNowPosition();
                    float dist = mBattleManager.GetGeneralUnit(mBitTargetGeneralID).GetObjHitRange() + BIT_DIST;
                    float ang = mBattleManager.GetRandom(0, 360);
                    float posX = pos.x + (Mathf.Sin(ang * 0.017453292f) * dist);
                    float posY = pos.y + (Mathf.Cos(ang * 0.017453292f) * dist);


                    //弾にターゲットの情報を送信
                    mUnitBullet[mBulletCount].SetTargetGeneral(
                                        mBattleManager.GetGeneralUnit(mBitTargetGeneralID),
                                        eOBJECT_TYPE.eENEMY_OBJECT,
                                        GetID(),
                                        posX,
                                        posY,
                                        0.0f,
                                        sendAtk,
                                        endSe);

                    //攻撃回数を増やす
                    mBulletCount++;
                    mBulletCount %= mBulletMax;

                    //攻撃を開始させる時間を進める
                    mBitAttackStart = Time.time;
                }

                break;
            // Boss targets follow the same firing steps as generals but use mBitTargetBossID and
            // GetBossUnit.
            case eCHOICE_TYPE.eBOSS:   //敵大将へ直接
                //敵側のターゲットリストがなかったら
                if (mBattleManager.GetBossUnit(mBitTargetBossID).GetHp() <= 0)
                {
                    mBitTargetBossID = -1;
                    mBitActive = false;
                    return;
                }

                //バレットに使われていないやつがあり、前動作から攻撃スピードが経っていたら
                if (mUnitBullet[mBulletCount].IsStandby() &&
                    (Time.time - mBitAttackStart) >= mBitAttackSpeed)
                {
                    //攻撃力（プレイヤーの特別計算）
                    int atk = mArmyParamData.paramAttack;
                    if (mPlayerFlag)
                    {
                        atk = mBattleManager.GetPlayerUnit(mUnitID).GetExAttack();
                    }
                    int endSe = mArmyParamData.paramAtkEndSe;

                    //弓兵の場合はここで攻撃を行う
                    float fTmpAtk = atk * mBitDamageRate;
                    int sendAtk = (int)fTmpAtk;
                    if (mArmyParamData.paramAttackType == eATTACK_TYPE.eLONG_ATTACK)
                    {
                        AtkSePlay();
                    }
                    else if (mArmyParamData.paramAttackType == eATTACK_TYPE.eSHORT_ATTACK)
                    {
                        ShortBitAtkSePlay();
                        endSe = (-1);
                    }

                    //target位置を出す
                    Vector2 pos = mBattleManager.GetBossUnit(mBitTargetBossID).GetNowPosition();
                    float dist = mBattleManager.GetBossUnit(mBitTargetBossID).GetObjHitRange() + BIT_DIST;
                    float ang = mBattleManager.GetRandom(0, 360);
                    float posX = pos.x + (Mathf.Sin(ang * 0.017453292f) * dist);
                    float posY = pos.y + (Mathf.Cos(ang * 0.017453292f) * dist);


                    //弾にターゲットの情報を送信
                    mUnitBullet[mBulletCount].SetTargetBoss(
                                        mBattleManager.GetBossUnit(mBitTargetBossID),
                                        eOBJECT_TYPE.ePLAYER_OBJECT,
                                        GetID(),
                                        posX,
                                        posY,
                                        0.0f,
                                        sendAtk,
                                        endSe);

                    //追加効果を入れておく
                    mUnitBullet[mBulletCount].SetAdditionalParam(
                                    mInitAdditionalType,
                                    mInitAdditionalMax,
                                    mInitAdditionalRate);


                    //攻撃回数を増やす
                    mBulletCount++;
                    mBulletCount %= mBulletMax;

                    //攻撃を開始させる時間を進める
                    mBitAttackStart = Time.time;
                }

                break;
        }
    }

    /// <summary>
    /// Clears all three target IDs together with mBitActive, so that whichever mBitTargetType is
    /// set next starts from -1 and BitShotUpdate stays idle until it is set up again.
    /// </summary>
    private void BitTargetReset()
    {
        mBitTargetUnitID = -1;
        mBitTargetGeneralID = -1;
        mBitTargetBossID = -1;
        mBitActive = false;
    }

    // 攻撃音再生
    private void AtkSePlay()
    {
        // A paramAtkSe of -1 means no specific sound is set, so a default is taken from the
        // general audio manager based on the army type.
        if (mArmyParamData.paramAtkSe == -1)
        {
            // The table is indexed by (int)paramArmyType and has eight entries, so army type
            // values must stay within 0 to 7.
            int[]  seType = {0, 1, 2, 3, 5, 4, 0, 4};
            int se = seType[(int)mArmyParamData.paramArmyType];
            mBattleManager.GetAudioManager().PlaySe(se);
        }
        else
        {
            int atkSe = mArmyParamData.paramAtkSe;

            // The sound ID is not a playback index. The loop searches the loaded attack-sound list
            // for it, and if no entry matches, nothing is played.
            for (int si = 0; si < mBattleManager.mBattleRoot.GetAtkSeCountMax(); si++)
            {
                if (mBattleManager.mBattleRoot.mLoadAtkSeList[si] == atkSe)
                {
                    // The position si where the ID was found is what the attack-sound audio
                    // manager plays, so its order must match mLoadAtkSeList.
                    mBattleManager.GetAtkSeAudioManager().PlaySe(si);
                    break;
                }
            }
        }
    }

    // 終了後の攻撃音再生
    private void ShortBitAtkSePlay()
    {
        // Works the same way as AtkSePlay but keys on paramAtkEndSe. It falls back to the same
        // army-type table when that value is -1 and otherwise searches the same loaded list.
        if (mArmyParamData.paramAtkEndSe == -1)
        {
            int[]  seType = {0, 1, 2, 3, 5, 4, 0, 4};
            int se = seType[(int)mArmyParamData.paramArmyType];
            mBattleManager.GetAudioManager().PlaySe(se);
        }
        else
        {
            int atkSe = mArmyParamData.paramAtkEndSe;

            for (int si = 0; si < mBattleManager.mBattleRoot.GetAtkSeCountMax(); si++)
            {
                if (mBattleManager.mBattleRoot.mLoadAtkSeList[si] == atkSe)
                {
                    mBattleManager.GetAtkSeAudioManager().PlaySe(si);
                    break;
                }
            }
        }
    }
}
