/// <summary>
/// バトルで使用しているEnum、構造体定数
/// </summary>

/// <summary>
/// EBattleCommonData
/// </summary>
public enum eBATTLE_COMMON_DATA
{
	/// <summary>
	/// Values count up from zero with no gaps, so eCOMMON_DATA_NUM always equals the member count
	/// and can size a table indexed by these values; a new member goes before it.
	/// </summary>
	eCOMMON_DATA_ICON = 0,		// アイコン
	eCOMMON_DATA_LIFE,			// ライフ
	eCOMMON_DATA_BULLET,		// 弾 
	eCOMMON_DATA_DAMAGE,		// ダメージ
	eCOMMON_DATA_INCOMING,		// 予報
	eCOMMON_DATA_ELEMENT,		// 属性
	eCOMMON_DATA_SKILLMAX_EFFECT,// スキル効果
	eCOMMON_DATA_NAME,			// 名前
	eCOMMON_DATA_SELECT_RING,	// セレクトリング
	eCOMMON_DATA_ARROW,			// 矢印
	eCOMMON_DATA_ARROW_BAR,		// 矢印バー
	eCOMMON_DATA_POINT,			// ポイント
	eCOMMON_DATA_HEAL,			// 回復
	eCOMMON_DATA_GOAL,			// フィールドゴール門
	eCOMMON_DATA_TARGET,		// 目標.通知
	eCOMMON_DATA_EVENT_ITEM,	// 討伐
	eCOMMON_DATA_SLOW,			// スロー
	eCOMMON_DATA_DARK,			// やみ
	eCOMMON_DATA_BARRIER,		// バリア
	eCOMMON_DATA_ATKUP,			// 攻撃上昇
	eCOMMON_DATA_DEFUP,			// 防御上昇
	eCOMMON_DATA_ATKDOWN,		// 攻撃降下
	eCOMMON_DATA_DEFDOWN,		// 防御降下
	// 上記のEnumを増やした場合は、下のデータも増やすこと!
	eCOMMON_DATA_NUM,			// 要素数
};

/// <summary>
/// EBattleElementData
/// </summary>
public enum eBATTLE_ELEMENT_DATA
{
	/// <summary>
	/// Same pattern: each member indexes a per-element data slot and eELEMENT_DATA_NUM is the slot
	/// count, so insert new members above it.
	/// </summary>
	eELEMENT_DATA_CHARGE = 0,	// チャージのイベント
	eELEMENT_DATA_NAME,			// 属性の名前
	eELEMENT_DATA_KONA,			// 属性の粉
	eELEMENT_DATA_LINE,			// 進行方向の線
	eELEMENT_DATA_WAVE,			// 波動
	// 上記のEnumを増やした場合は、下のデータも増やすこと!
	eELEMENT_DATA_NUM,			// 要素数
};

/// <summary>
/// eBattleInitData
/// </summary>
public enum eBATTLE_INIT_DATA
{
	/// <summary>
	/// Members index the init data in order; eINIT_DATA_NUM (three here) is the count and must stay
	/// last.
	/// </summary>
	eINIT_DATA_EFFECT = 0,
	eINIT_DATA_BGM_NORMAL,		// 通常BGM
	eINIT_DATA_BGM_BOSS,		// ボスBGM
	// 上記のEnumを増やした場合は、下のデータも増やすこと!
	eINIT_DATA_NUM,
};

/// <summary>
/// eBattleScene
/// </summary>
public enum eBATTLE_SCENE
{
	eBATTLE_SCENE_BOSS = 0,		// ボス
	eBATTLE_SCENE_EFFECT_NUM,	// 要素数
};

/// <summary>
/// eBattleWaveData
/// </summary>
public enum eBATTLE_WAVE_DATA
{
	/// <summary>
	/// eWAVE_SE sits inside the run, so eWAVE_NUM counts it too: four entries, not three waves.
	/// </summary>
	eWAVE_1ST = 0,		// 1st
	eWAVE_2ND,			// 2nd
	eWAVE_FINAL,		// ファイナル
	eWAVE_SE,			// SE
	eWAVE_NUM,			// 要素数
};

/// <summary>
/// eBGM_Type
/// </summary>
public enum eBGM_TYPE
{
	/// <summary>
	/// No explicit values, so eBGM_NORMAL is 0 and eBGM_NUM is 3, usable as the size of a per-type
	/// table.
	/// </summary>
	eBGM_NORMAL,
	eBGM_BOSS,
	eBGM_RESULT,
	// 上記のEnumを増やした場合は、下のデータも増やすこと!
	eBGM_NUM,
};

/// <summary>
/// eBossAngerHitType
/// 位置は変えないこと
/// </summary>
public enum eBOSS_ANGER_HIT_TYPE
{
	/// <summary>
	/// Values are pinned explicitly; eHIT_TYPE_NUM is 3 only while these stay 0, 1 and 2 in order.
	/// </summary>
	eFRONT_HIT_TYPE = 0,
	eCENTER_HIT_TYPE = 1,
	eBACK_HIT_TYPE = 2,
	// 上記のEnumを増やした場合は、下のデータも増やすこと!
	eHIT_TYPE_NUM
};

/// <summary>
/// EBossAnimationState
/// </summary>
public enum eBOSS_ANIMATION_STATE
{
	/// <summary>
	/// Skill states use an "s" prefix yet still number on from CHARGE (SKILL0 is 6);
	/// eSTATE_BOSS_MAX is 12.
	/// </summary>
	eSTATE_BOSS_WAIT = 0,		// 待機
	eSTATE_BOSS_ATTACK01,		// 攻撃１
	eSTATE_BOSS_ATTACK02,		// 攻撃２
	eSTATE_BOSS_DAMAGE,			// ダメージ
	eSTATE_BOSS_MOVE,			// 移動
	eSTATE_BOSS_CHARGE,			// チャージ
	sSTATE_BOSS_SKILL0,			// スキル
	sSTATE_BOSS_SKILL1,			// スキル
	sSTATE_BOSS_SKILL2,			// スキル
	sSTATE_BOSS_SKILL3,			// スキル
	sSTATE_BOSS_SKILL4,			// スキル
	sSTATE_BOSS_SKILL5,			// スキル
	eSTATE_BOSS_MAX,
}

/// <summary>
/// EBULLETRotateType
/// </summary>
public enum eBULLET_ROTATE_TYPE
{
	eZERO_ROTATE,	// 回転を行わない
	eMOVE_ROTATE,	// 移動方向に向けて回転
	eBULLET_ROTATE_NUM,
}

/// <summary>
/// ECHOICE_TYPE
/// </summary>
public enum eCHOICE_TYPE
{
	eSOLDIER = 0,
	eGENERAL,
	eBOSS,
	eCHOICE_NUM,
	eAUTO = eSOLDIER,	// 兵士を自動選択
	eENEMY = eSOLDIER,	// 兵士(敵)
};


/// <summary>
/// EDamageType
/// </summary>
public enum eDAMAGE_TYPE
{
	/// <summary>
	/// Burst members run 2 to 5 consecutively (values 2 to 5), so a burst value matches its hit
	/// count.
	/// </summary>
	eSINGLE_DAMAGE,		// ダメージ単体
	eMULTI_DAMAGE,		// ダメージ複数
	e2BURST_DAMAGE,		// ダメージ2連撃
	e3BURST_DAMAGE,		// ダメージ3連撃
	e4BURST_DAMAGE,		// ダメージ4連撃
	e5BURST_DAMAGE,		// ダメージ5連撃
	eHALF_RANGE_DAMAGE,	// ダメージ　指定の範囲の半円
	eALL_RANGE_DAMAGE,	// ダメージ　指定の範囲の全て
	eDUAL_TARGET_DAMAGE,// ダメージ　直線とその斜めの範囲
	eBIT_RAPID_DAMAGE,	// ダメージ　弾が速いタイプ
	eBIT_MIDDLE_DAMAGE, // ダメージ　弾が中間タイプ
	eBIT_SLOW_DAMAGE,	// ダメージ　弾が遅いタイプ
	eSKILL_AURA_DAMAGE,	// ダメージ　スキル用
	eDAMAGE_NUM,		// 要素数
	// 範囲指定用の別名
	eDAMAGE_SINGLE2 = e2BURST_DAMAGE,		eDAMAGE_SINGLE5 = e5BURST_DAMAGE,		// 連撃
	eDAMAGE_FULL = eBIT_RAPID_DAMAGE,		eDAMAGE_EXTEND = eBIT_SLOW_DAMAGE,		// 移動型(ビット)
	eKNOCK_BACK = eBIT_RAPID_DAMAGE,		eRUSH_ATTACK = eBIT_SLOW_DAMAGE,		// 移動型(ビット)
	eTYPE_F_DAMAGE = eHALF_RANGE_DAMAGE,	eTYPE_H_DAMAGE = eDUAL_TARGET_DAMAGE,	// 範囲攻撃
	eBRE_PHA = eHALF_RANGE_DAMAGE,		eBRE_MAG = eDUAL_TARGET_DAMAGE,		// 範囲攻撃
	eDAMAGE_T_ARROW = eHALF_RANGE_DAMAGE,	eDAMAGE_T_FLAME = eDUAL_TARGET_DAMAGE,	// 範囲攻撃
	eMINE_DAMAGE = eHALF_RANGE_DAMAGE,	eAREA_DAMAGE = eDUAL_TARGET_DAMAGE,	// 範囲攻撃(ボム)
}

/// <summary>
/// EBattleElementType
/// </summary>
public enum eELEMENT_TYPE
{
	/// <summary>
	/// Five colours, 0 to 4, in the same order as the paramElementRed..Purple affinity fields of
	/// the unit and boss records.
	/// </summary>
	eRED = 0,
	eBLUE,
	eGREEN,
	eYELLOW,
	ePURPLE,
	eELEMENT_NUM,
	eELEMENT_RED = eRED,
	eELEMENT_BLUE = eBLUE,
	eELEMENT_GREEN = eGREEN,
	eELEMENT_YELLOW = eYELLOW,
	eELEMENT_PURPLE = ePURPLE,
	eELEMENT_NON = eELEMENT_NUM,	// 属性なし
	eNONE = eELEMENT_NUM,			// 属性なし
}

/// <summary>
/// 敵の役職
/// </summary>
public enum eENEMY_JOB_TYPE
{
	eENEMY_JOB_ATTACKER = 0,	// 攻撃兵
	eENEMY_JOB_HEALER,			// 癒し兵
	eENEMY_JOB_NUM,				// 要素数
}

/// <summary>
/// EGeneralAminationState
/// </summary>
public enum eGENERAL_ANIMATION_STATE
{
	eSTATE_GENERAL_WAIT = 0,
	eSTATE_GENERAL_DAMAGE,
	eSTATE_GENERAL_MOVE,
	eSTATE_GENERAL_DOWN,
	eSTATE_GENERAL_ANIUP,
	eSTATE_GENERAL_HEAL,
	eSTATE_GENERAL_SUMMON,
	eSTATE_GENERAL_WIN,
	eSTATE_GENERAL_MAX,
}


/// <summary>
/// HitType
/// </summary>
public enum eHIT_TYPE
{
	/// <summary>
	/// eTYPE_ALL also appears in eRANGE_TYPE, so references must be qualified with the enum name.
	/// </summary>
	eTYPE_ALL = 0,
	eTYPE_PLAYER,
	eTYPE_ENEMY,
	eTYPE_ONLY,
}

/// <summary>
/// EObejectType
/// </summary>
public enum eOBJECT_TYPE
{
	ePLAYER_OBJECT = 0,// 自兵
	eENEMY_OBJECT,     // 敵兵
	eGENERAL_OBJECT,   // 四天王
	eBOSS_OBJECT,      // ボス
	eOBJECT_MAX,	   // オブジェクトの最大数
}

/// <summary>
/// ERageSkillType
/// </summary>
public enum eRAGE_SKILL_TYPE
{
	eRAGE_SKILL_MULTI,		// 属性全体
	eRAGE_SKILL_DENSE,		// 属性1列
	eRAGE_SKILL_RANGE,		// 前1列
	eRAGE_SKILL_EXRANGE,	// 前2列
	eRAGE_SKILL_NUM,		// 要素数
}

/// <summary>
/// ERangetype
/// </summary>
public enum eRANGE_TYPE
{
	/// <summary>
	/// eTYPE_LOCK3 was appended after LOCK_SLOW rather than beside LOCK4, so numbering of the
	/// earlier members stays as it is.
	/// </summary>
	eTYPE_ALL = 0,
	eTYPE_LINE,
	eTYPE_SPHERE,
	eTYPE_CENTER,
	eTYPE_LOCK4,
	eTYPE_LOCK5,
	eTYPE_LOCKALL,
	eTYPE_DONUT,
	eTYPE_LOCK_RED,
	eTYPE_LOCK_BLUE,
	eTYPE_LOCK_GREEN,
	eTYPE_LOCK_YELLOW,
	eTYPE_LOCK_PURPLE,
	eTYPE_LOCK_MOVE,
	eTYPE_LOCK_SLOW,
	eTYPE_LOCK3,
	eTYPE_NUM,
	eTYPE_NONE = eTYPE_ALL,	// 範囲指定なし(全体)
}

/// <summary>
/// eRarityType
/// </summary>
public enum eRARITY_TYPE
{
	eN,		// コマン
	eR, 	// レアー
	eHR, 	// ハイレアー
	eSR, 	// スペアル
	eSSR, 	// スペシャアルひょぉーわん
	eLR, 	// レジェンドびゅーてぃふる
	eRARITY_NUM,
	N = eN,
	R = eR,
	HR = eHR,
	SR = eSR,
	SSR = eSSR,
	LR = eLR,
	MAX = eRARITY_NUM,
	eRARITY_STAR4 = eSSR,	// オーラ演出のあるレアリティ
};

/// <summary>
/// eResultType
/// </summary>
public enum eRESULT_TYPE
{
	eNO_RESULT,	// リザルト外
	eSUCCESS,	// 成功
	eFAILURE,	// 失敗
	eRESULT_NUM,
}

/// <summary>
/// ESEType
/// スキルの並びで必ず指定せよ
/// </summary>
public enum eSE_TYPE
{
	/// <summary>
	/// Order must follow the skill order, since values are used positionally; blank lines only
	/// group entries and add no values.
	/// </summary>
	eSE_SOL_ATK,    //兵士ノーマル攻撃
	eSE_LAN_ATK,    //槍兵ノーマル攻撃
	eSE_ARC_ATK,    //弓兵ノーマル攻撃
	eSE_KNI_ATK,    //剣士ノーマル攻撃
	eSE_BER_ATK,    //狂戦士ノーマル攻撃
	eSE_WIZ_ATK,    //呪術師ノーマル攻撃

	eSE_ARC_DAM,	//弓兵ノーマル攻撃(ダメージ)

	eSE_WIZ_DAM,	//呪術師ノーマル攻撃(ダメージ)

	eSE_UNIT_DEAD,      //ユニット死亡
	eSE_UNIT_SUMMON,    //ユニット召喚(統率)

	eSE_UNIT_UP,    //射程延長、移動速度上昇、防御上昇、攻撃上昇
	eSE_MAGIC_UP,   //アビリティ効果

	eSE_SKILL_CUTIN,    //スキル発動（スキルカットイン）

	eSE_TAP,    //引くボタンなど
	eSE_CANCEL, //取り消し

	eSE_SKILL_ATK1, //スキル強攻撃1
	eSE_SKILL_ATK2, //スキル強攻撃2

	eSE_MISSION_CLEAR,  //ミッンションクリア

	eSE_EXPLOSION,  //爆発、画面エフェクト

	eSE_CHARGE,     //（応援グラフタップ）充填(チャージ)、回復

	eSE_LEVEL_UP,   //レベルアップ

	eSE_ITEM_DROP,  //アイテムドロップ

	eSE_BOSS_ATK1,      //四天王・ボス単発攻撃
	/// <summary>
	/// The comments here say decrease for UP1 and increase for UP2, whatever the names suggest.
	/// </summary>
	eSE_SCORE_UP1,      //スコア減少
	eSE_SCORE_UP2,      //スコア増幅

	eSE_SP_NO,  //スタミナが足りない時

	eSE_BOSS_DEAD,      //四天王・ボス死亡

	eSE_SKILL_MAX,  //必殺ゲージMAX
	eSE_UNIT_LEVELUP,   			//ユニットレベルアップ
	eSE_QUEST_START,    			//クエスト開始
	eSE_BOSS_EVENT,     			//イベント戦ボス

	eSE_GAME_OVER,					//ゲームオーバー
	eSE_UNIT_RECOVERY,				//ユニット回復
	eSE_UNIT_REVORERY_NOW,			//ユニット回復スキル合わせ
	eSE_SUBJUGATION_EVENT,			//討伐イベント
	eSE_FINISH_CUTIN,				//ローネ専用
	eSE_NUM,
}

/// <summary>
/// SpecialType
/// </summary>
public enum eSPECIAL_ENEMY_TYPE
{
	eNORMAL_TYPE = 0,	// 通常　移動速度上昇
	eSLOW_TYPE,			// 減速　エリア内の移動速度減少
	eDARK_TYPE,			// やみ　一定時間まで通常の移動速度　エリアに入ると見えなくなる
	ePOISON_TYPE,		// 毒　　一定時間HP減り
	eHARD_TYPE,			// 固い　攻撃力高　移動速度低　ダメージ与えないと解除ができない
	eFLIGHT_TYPE,		// 飛行　通常の移動速度　エリア内で通常の攻撃、必殺は当たらない
	eAVOID_TYPE,		// 回避　移動速度上昇　エリア内で２回に１回攻撃無効
	eAVOIDEX_TYPE,		// 回避依頼　移動速度上昇　エリア内で３回に１回攻撃無効
	eSPECIAL_NUM,		// 数
}

/// <summary>
/// ESYSTEM_SE_TYPE
/// </summary>
public enum eSYSTEM_SE_TYPE
{
	/// <summary>
	/// Explicit values 5 and 6 start nothing from zero, so this enum cannot size or index a
	/// zero-based table.
	/// </summary>
	eSYSTEM_BATTLE_WIN = 5,		// バトル勝利
	eSYSTEM_BATTLE_LOSE = 6,	// バトル敗北
}

/// <summary>
/// EUnitAnimPattern
/// </summary>
public enum eUNIT_ANIM_DIR
{
	/// <summary>
	/// Four directions, right/left each plain and up; eDIR_MAX is 4.
	/// </summary>
	eDIR_R,
	eDIR_L,
	eDIR_RU,
	eDIR_LU,
	eDIR_MAX,
}


/// <summary>
/// eUnitAttackPattern
/// </summary>
public enum eUNIT_ATK_DIR
{
	/// <summary>
	/// Only right and right-up exist; eATK_MAX is 2.
	/// </summary>
	eATK_R,
	eATK_RU,
	eATK_MAX,
}

/// <summary>
/// eUnitType
/// </summary>
public enum eUNIT_TYPE
{
	eGROUND,
	eFLOATING,
	eDUAL,
	eUNIT_NUM,
}
/// <summary>
/// 兵士用構造体
/// </summary>
public struct sArmyParam
{
	/// <summary>
	/// Plain value struct: copies on assignment, and an unset record has every number at 0 and
	/// every enum at its 0 member.
	/// </summary>
	public int paramID;						//ID

	public int paramPosIndex;				//ポジションインデックス    

	public eARMY_TYPE paramArmyType;		//タイプ

	public eELEMENT_TYPE paramElementType;	//属性

	public eATTACK_TYPE paramAttackType;	//範囲タイプ

	public eDAMAGE_TYPE paramDamageType;	//ダメージタイプ

	public eRARITY_TYPE paramRarityType;	//レアリティ

	public int paramKind;					//種類
	public int paramImageID;				//使用されるIconID
	public int paramHp;						//ライフ
	public int paramAttack;					//攻撃力
	public int paramDefense;				//防御力
	public int paramCritical;				//クリティカル
	public int paramElementAtkID;			//属性攻撃エフェクトID
	/// <summary>
	/// 0 means a normal attack with no bullet.
	/// </summary>
	public int paramBulletID;				//弾ID(0なら通常攻撃)
	public int paramSummonCost;				//召喚コスト
	public int paramAtkSe;					//攻撃した時のSE
	public int paramAtkEndSe;				//攻撃が終わった時のSE
	public float paramElementRed;			//赤の相性
	public float paramElementBlue;			//青の相性
	public float paramElementGreen;			//緑の相性
	public float paramElementYellow;		//黄の相性
	public float paramElementPurple;		//紫の相性
	public float paramMoveSpeed;			//移動速度
	public float paramAttackSpeed;			//攻撃速度
	public float paramAttackRange;			//攻撃範囲
	public float paramBulletHitRange;		//弾同士が当たり判定を行う範囲
	public float paramObjectHitRange;		//オブジェクト同士が当たり判定を行う範囲
	public float paramPriorityOffset;		//優先オフセット
	public float paramIconOffset;			//アイコンオフセット
	public float paramSummonEffOffsetX;		//召喚エフェクト-X	
	public float paramSummonEffOffsetY;		//召喚エフェクト-Y
	public float paramHitEffOffsetX;		//敵の方を向いて撃つ時のエフェクト-X
	public float paramHitEffOffsetY;		//敵の方を向いて撃つ時のエフェクト-Y
	public float paramHpBarOffset;			//ライフバーのオフセット
	public float paramMultiAttackRange;		//複数攻撃のときの距離

	public int paramAdditionalAIType;		//追加AIタイプ
	/// <summary>
	/// The three fields below must keep this order, as the comments here demand.
	/// </summary>
	public int paramAdditional;				//順番変えるな！
	public int paramAdditionalMax;			//順番変えるな！
	public float paramAdditionalRate;		//順番変えるな！

}

/// <summary>
/// 戦闘後獲得アイテムパラメータ
/// </summary>
public struct sBattleDropItemParam
{

	/// <summary>
	/// All values are counts or IDs; a default record drops nothing, assuming 0 means none.
	/// </summary>
	public int paramDropSp;			//SP増加数
	public int paramDropMoney;		//お金増加数
	public int paramDropGj;			//コイン増加数

	public int paramDropItemID;		//アイテムID
	public int paramDropBadgeID;	//称号ID

	public int paramDropItemRarity;		//アイテムレアリティ
	public int paramDropBadgeRarity;	//称号レアリティ

}

/// <summary>
/// ボス用構造体
/// </summary>
public struct sBossParam
{
	public int paramID;						//ID
	public eARMY_TYPE paramArmyType;		//タイプ
	public eELEMENT_TYPE paramElementType;	//属性
	public eRANGE_TYPE paramRangeType;		//攻撃範囲タイプ
	public int paramKind;					//種類
	public int paramImageID;				//使用されるIconID
	public int paramHp;						//ライフ
	public int paramAttack;					//攻撃力
	public int paramAngerAttack;			//怒り攻撃力
	public int paramDefense;				//防御力
	public int paramCritical;				//クリティカル
	public int paramBulletID;				//弾ID(0なら通常攻撃)
	public int paramAngerHp;				//ライフ怒り
	public int paramAngerProbability;		//怒り確率
	public int paramAtkSe;					//攻撃した時のSE
	public int paramAtkEndSe;				//攻撃が終わった時のSE
	public float paramElementRed;			//赤の相性
	public float paramElementBlue;			//青の相性
	public float paramElementGreen;			//緑の相性
	public float paramElementYellow;		//黄の相性
	public float paramElementPurple;		//紫の相性
	public float paramMoveSpeed;			//移動速度
	public float paramAttackSpeed;			//攻撃速度
	public float paramAttackRange;			//攻撃範囲
	public float paramBulletHitRange;		//弾同士が当たり判定を行う範囲
	public float paramObjectHitRange;		//オブジェクト同士が当たり判定を行う範囲
	public float paramPushPower;			//押す力
	public float paramMoveTime;			//移動時間
	public float paramWaitTime;			//待機時間
	public float paramAngerWid;			//怒り領域
	public float paramAngerHei;			//怒り領域
	public float paramAngerPushPower;		//怒り押す力
	public float paramPriorityOffset;		//優先オフセット
	public float paramIconOffset;			//アイコンオフセット
	public float paramHpBarOffset;//HPの描画する座標オフセット
	public float paramDrawOffset;//描画する座標オフセット
	/// <summary>
	/// Only 0, 1 and 2 are defined hit types, matching eBOSS_ANGER_HIT_TYPE.
	/// </summary>
	public eBOSS_ANGER_HIT_TYPE paramAngerHitType;
};

/// <summary>
/// 弾用構造体
/// </summary>
public struct sBulletParam
{
	public eBULLET_ROTATE_TYPE paramBulletRotateType;	// 弾が回転するかどうか	

	public int paramStartAnimIndex;						// 生成時に再生するアニメーション番号
	public float paramObjectHitRange;					// オブジェクトとの当たり判定
	public float paramDamageRange;						// 散弾などのダメージの範囲
	/// <summary>
	/// The speed starts here, grows by the acceleration and is bounded by paramMoveMaxSpeed.
	/// </summary>
	public float paramMoveSpeed;						// 初速
	public float paramMoveSpeedAcceleration;			// 加速度
	public float paramMoveMaxSpeed;						// 最大速度

	// エフェクト用Offset
	public float paramEffectOffsetX;
	public float paramEffectOffsetY;

	// エフェクト
	public int paramStartEffectID;						// 生成時に出るエフェクト
	public int paramTrackEffectID;						// 弾に尾ひれをつけるエフェクト
	public int paramSubTrackEffectID;
	public int paramEndEffectID;						// 弾が消えたときに出るエフェクト
}

/// <summary>
/// 四天王パラメータ
/// </summary>
public struct sGeneralParam
{
	public int paramID;				//ID
	public int paramImageID;		//使用されるImageID
	public int paramHp;				//ライフ
	public int paramDefense;		//防御力
	public float paramBulletHitRange;//弾同士が当たり判定を行う範囲
	public float paramObjectHitRange;//オブジェクト同士が当たり判定を行う範囲
	public float paramPriorityOffset;//優先オフセット
	public float paramIconOffset;	//アイコンオフセット
	public float paramHpBarOffset;//HPの描画する座標オフセット

}

/// <summary>
/// スキル用構造体
/// </summary>
public struct sSkillParam
{
	public string paramSkillName;
	public string paramSkillSummary;

	public float paramDamageRate;		// ダメージ割合
	public float paramRecoveryRate;		// 回復割合
	public int paramAtkCount;			// 攻撃回数
	public eHIT_TYPE paramHitType;		// ヒットタイプ
	public eRANGE_TYPE paramRangeType;	// レンジタイプ
	public int paramCost;				// コスト
	public int paramCutinType;			// カットインタイプ	
	public int paramFinishType;			// 発動時のタイプ
	public float paramRangeWid;			// レンジの幅
	public float paramRangeHei;			// レンジの高さ
	/// <summary>
	/// The main ID is for no hit or pushing, the Sub ID for a hit or pulling.
	/// </summary>
	public int paramEffectID;			// エフェクトID		非当たり時,押す時	
	public int paramEffectSubID;		// エフェクトSubID	当たった時,引っ張る時
	public int paramEffectUnitID;		// 敵に出るエフェクト
	public int paramEffectUnitSubID;	// 味方に出るエフェクト
	public float paramEffectAlpha;		// エフェクトのアルファ



	// 順番変えるな！
	public eADDITIONAL_SKILL_TYPE paramAdditionalType1;
	public float paramAdditionalRate1;
	public int paramTimeCount1;
	public eADDITIONAL_SKILL_TYPE paramAdditionalType2;
	public float paramAdditionalRate2;
	public int paramTimeCount2;
	public eADDITIONAL_SKILL_TYPE paramAdditionalType3;
	public float paramAdditionalRate3;
	public int paramTimeCount3;
	public int paramTargetElement;


}

/// <summary>
/// ストーリー中で用いる立ち絵テクスチャのパラメータ
/// </summary>
public struct sStoryTexParam
{
	/// <summary>
	/// Body values place and scale the whole figure; clip values place and scale the cropped part.
	/// </summary>
	public float mBodyPx;				// 全身のx座標
	public float mBodyPy;				// 全身のy座標
	public float mBodySx;				// 全身のx倍率
	public float mBodySy;				// 全身のy倍率
	public float mClipOx;				// クリップのx座標
	public float mClipOy;				// クリップのy座標
	public float mClipSx;				// クリップのx倍率
	public float mClipSy;				// クリップのy倍率
}


/// <summary>
/// ボス専用　特殊能力用パラメータ
/// </summary>
public struct sAbilityParam
{
	public eABILITY_TYPE mAbilityType;	// 種類
	/// <summary>
	/// Probability, use time and cool time are whole numbers; their units are not fixed here.
	/// </summary>
	public int mProbability;			// 確率
	public int mUseTime;				// 使用時間
	public int mWaitTime;				// 使用後のクールタイム
}
