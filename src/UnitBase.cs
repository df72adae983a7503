/*
 * Holds the shared state and the setup steps for one battle unit. SetUnitFirstInit stores the
 * battle manager and builds the unit's icon, HP bar, damage display, optional status-effect
 * objects, bullet pool and skill target marker from prefabs the manager supplies, then resets
 * every movement, target, fade, color and additional-effect field. SetArmyParam then copies a stat
 * set into the max-stat fields and derives random damage and the reflected-attack speed and rate.
 * It reads the manager and writes into the element array, and both are only set up by
 * SetUnitFirstInit. First-time setup also resets the ID, player, friend and GvG flags and the
 * level-up rates, so setters for those only take effect when called after it.
 */
using Battle;
using UnityEngine;

public partial class UnitBase : MonoBehaviour, IArmyParam {

	/// <summary>
	/// Assigned only in SetUnitFirstInit; SetArmyParam reads the attack range start rate from it,
	/// so setup must run first or that call has no manager to use.
	/// </summary>
	protected	BattleManager_Script	mBattleManager;

	/// <summary>
	/// Sizes mCheckBlock in SetUnitFirstInit; 16 is four times ROW_CHECK_BLOCK.
	/// </summary>
	protected	const	int				MAX_CHECK_BLOCK			= 16;		//!< 障害物チェックポイント数定数
	protected	const	int				ROW_CHECK_BLOCK			= 4;		//!< 障害物チェックポイント列数定数
	protected	const	int				MOVE_HIT_CHECK_MULTIPLE	= 2;		//!< 移動時用の衝突判定倍率
	protected	const	int				MAX_HIT_COUNT			= 2;		//!< 衝突時特殊処理値
	protected	const	int				WAIT_ANIM_COUNT_MAX		= 2;		//!< WAIT_ANIM_COUNT値カウンタ定数
	protected	const	int				RECALC_NUM				= 6;		//!< 目的地再設定回数
	protected	const	int				UNIT_HIT_MAX			= 5;		//!< ユニット同士衝突値
	protected	const	int				STOP_HIT_MAX			= 2;		//!< ユニット衝突停止時間値
	protected	const	float			CHECK_BREAK_BLOCK_DOT	= -0.5f;		//!< 障害物破壊判定内積角度値
	protected	const	float			REVERSAL_ANGLE			= 180.0f;	//!< 反転角定数
	protected	const	float			HALF_FLOAT_VAL			= 0.5f;		//!< 0.5の値定数
	protected	const	float			BATTLE_ANGLE_RAD		= -0.5f;	//!< 戦闘角度値
	protected	const	float			BLOCK_LINE_DIST			= 64.0f;	//!< ブロック長さ(1辺距離)
	protected	const	float			PLAYER_HIT_MARGIN		= 1.0f;		//!< プレイヤー衝突マージン値
	protected	const	float			GENERAL_WALL_HIT_MARGIN	= 2.0f;		//!< 将軍城壁衝突マージン値
	protected	const	float			GENERAL_HIT_MARGIN		= 1.0f;		//!< 将軍衝突マージン値
	protected	const	float			KNOCK_BACK_UNIT_VAL		= 30.0f;	//!< ノックバック基準距離
	/// <summary>
	/// Also used by SetArmyParam as the speed factor for the middle reflected-attack type, so
	/// changing it changes both uses.
	/// </summary>
	protected	const	float			UNIT_HIT_RET_VAL		= 0.75f;	//!< 衝突リトライ値
	/// <summary>
	/// Applied to every object created in SetUnitFirstInit and to the unit itself in SetArmyParam.
	/// </summary>
	protected	const	float			DEFAULT_SCALE			= 1.0f;		//!< デフォルトスケール
	protected	const	float			DEFAULT_ANIM_FRAMERATE	= 1.0f;		//!< デフォルトアニメフレームレート
	protected	const	float			LEVEL_UP_RATE			= 0.25f;	//!< レベルアップ時の割合
	protected	const	float			SKILL_DAMAGE_SHAKE_TIME	= 0.5f;		//!< 範囲攻撃最大振動時間
	protected	const	float			SKILL_DAMAGE_SHAKE_POW	= 5.0f;		//!< 範囲攻撃振動係数
	protected	const	float			SKILL_DAMAGE_PUSH_POW	= 10.0f;	//!< 範囲攻撃移動距離
	protected	const	float			SKILL_DAMAGE_PUSH_SPEED	= 0.5f;		//!< 範囲攻撃移動スピード

	/// <summary>
	/// Each COLOR_ group of three gives the red, green and blue parts of one tint; alpha is not
	/// part of any group.
	/// </summary>
	protected	const	float			COLOR_DAMAGE_R			= 1.0f;		//!< 通常ダメージ時赤成分値
	protected	const	float			COLOR_DAMAGE_G			= 0.15f;	//!< 通常ダメージ時緑成分値
	protected	const	float			COLOR_DAMAGE_B			= 0.00f;	//!< 通常ダメージ時青成分値
	protected	const	float			COLOR_HEAL_R			= 0.15f;	//!< 回復時赤成分値
	protected	const	float			COLOR_HEAL_G			= 1.0f;		//!< 回復時緑成分値
	protected	const	float			COLOR_HEAL_B			= 0.15f;	//!< 回復時青成分値
	protected	const	float			COLOR_POISON_R			= 0.85f;	//!< 毒時赤成分値
	protected	const	float			COLOR_POISON_G			= 0.00f;	//!< 毒時緑成分値
	protected	const	float			COLOR_POISON_B			= 0.85f;	//!< 毒時青成分値
	protected	const	float			COLOR_PARALYSIS_R		= 0.85f;	//!< 麻痺時赤成分値
	protected	const	float			COLOR_PARALYSIS_G		= 0.85f;	//!< 麻痺時緑成分値
	protected	const	float			COLOR_PARALYSIS_B		= 0.00f;	//!< 麻痺時青成分値
	protected	const	float			COLOR_SILENCE_R			= 0.25f;	//!< 沈黙時赤成分値
	protected	const	float			COLOR_SILENCE_G			= 0.25f;	//!< 沈黙時緑成分値
	protected	const	float			COLOR_SILENCE_B			= 1.00f;	//!< 沈黙時青成分値
	protected	const	float			COLOR_SKILL_RANGE_R		= 0.8f;		//!< 範囲効果色赤成分値
	protected	const	float			COLOR_SKILL_RANGE_G		= 0.8f;		//!< 範囲効果色緑成分値
	protected	const	float			COLOR_SKILL_RANGE_B		= 0.0f;		//!< 範囲効果色青成分値

	protected	const	int				COLOR_DAMAGE_COUNT		= 12;		//!< ダメージ色時間値

	private		const	float			LEFT_ADD_ICON_X			= -6.0f;	//!< 左状態変化移動値
	private		const	float			RIGHT_ADD_ICON_X		= 16.0f;	//!< 右状態変化移動値
	private		const	float			ADD_ICON_Y				= -40.0f;	//!< 上下状態変化移動値
	private		const	float			REVENGE_NORMAL			= 0.7f;		//!< 通常時復讐HP
	private		const	float			REVENGE_HARD			= 0.4f;		//!< 高難易度時復讐HP
	private		const	float			COLOR_A_MIN				= 0.01f;	//!< 色αデフォルト値
	private		const	float			RIGHT_ANGLE				= 90.0f;	//!< 直角値
	/// <summary>
	/// Divisor for the random damage range in SetArmyParam: an attack of 95 gives 95 / 10 = 9 by
	/// integer division.
	/// </summary>
	private		const	int				RANDOM_DAMAGE_RATE		= 10;		//!< ダメージ反映値比率

	private		const	int				ANIM_EVENT_PN			= 1;		//!< モーションイベント数値プラス値
	private		const	int				ANIM_EVENT_NN			= 2;		//!< モーションイベント数値マイナス値
	private		const	int				ANIM_EVENT_X_CHECK		= 10000000;	//!< モーションイベント倍率値
	private		const	int				ANIM_EVENT_Y_SET		= 10000;	//!< モーションイベント倍率値2
	/// <summary>
	/// C# has no octal literals, so the leading zero has no effect and this value is one thousand.
	/// </summary>
	private		const	int				ANIM_EVENT_Y_CHECK		= 01000;	//!< モーションイベント倍率値3
	private		const	int				ANIM_EVENT_X_VAL		= 10000;	//!< モーションイベント倍率値4
	private		const	float			BIT_DIST				= 80.0f;


	/// <summary>
	/// Parent of the unit and of most display objects it creates; taken from the battle manager in
	/// SetUnitFirstInit.
	/// </summary>
	protected	Transform				 	tPanelMain;			//!< メイン親パネルトランスフォーム
	protected	UnitBaseAnim				mUnitAnim;			//!< アニメーション再生コンポーネント情報
	protected	SpriteRenderer		  		mSpRenderer;		//!< ユニットスプライト描画クラス
	protected	GameObject					mChildrenObject;	//!< 子オブジェクトゲームオブジェクト
	protected	GameObject					mElementAuraObj;	//!< 属性オーラオブジェクト
	protected	GameObject[]				mElementAtk;		//!< ボック属性攻撃属性オブジェクト
	protected	UnitIcon_Script				mUnitIcon;			//!< 状態アイコンスクリプト
	protected	UnitHpBar_Script			mUnitHpBar;			//!< HPバースクリプト
	protected	UnitDamage					mUnitDamage;		//!< ダメージスクリプト
	protected	UnitElementIcon				mUnitElement;		//!< 属性アイコンスクリプト

	protected	UnitUserName				mUnitName;			//!< ユーザ名前情報
	protected	UnitSkillMaxEffect			mUnitEffect;		//!< スキル情報
	protected	UnitHealEffect				mUnitHeal;			//!< HP回復情報

	/// <summary>
	/// Bullet pool whose length is mBulletMax; every bullet setter loops over the whole pool.
	/// </summary>
	protected	Bullet_Script[]				mUnitBullet;		//!< ユニット弾丸情報

	protected	UnitSkillTarget				mUnitTarget;		//!< スキルターゲット表示情報
	protected	GameObject					mUnitBarrier;		//!< バリアオブジェクト
	protected	GameObject					mUnitSlow;			//!< 減速オブジェクト
	protected	GameObject					mUnitDark;			//!< 暗闇オブジェクト
	protected	GameObject					mUnitAtkUp;			//!< 攻撃力上昇オブジェクト
	protected	GameObject					mUnitAtkDown;		//!< 攻撃力低下オブジェクト
	protected	GameObject					mUnitDefUp;			//!< 防御力上昇オブジェクト
	protected	GameObject					mUnitDefDown;		//!< 防御力低下オブジェクト

	/// <summary>
	/// Last stat set passed to SetArmyParam, returned as-is by GetArmyParam.
	/// </summary>
	protected	sArmyParam					mArmyParamData;		//!< 軍隊ステータスパラメータ
	/// <summary>
	/// Starts equal to max HP when SetArmyParam runs.
	/// </summary>
	protected	int							mParamRevengeHp;	//!< 復讐判定HP
	protected	int							mParamMaxHp;		//!< 最大HP
	protected	int							mParamMaxAttack;	//!< 最大攻撃力
	protected	int							mParamMaxDefense;	//!< 最大防御力
	protected	float						mParamMaxAtkSpeed;	//!< 最大攻撃速度
	protected	int							mParamRandomDamage;	//!< ランダムダメージ値
	protected	float						mParamAttackRangeStart;	//!< 攻撃開始距離

	protected	float						mLevelUpHpRate;		//!< レベルアップ時の基本HP増加数
	protected	float						mLevelUpParamRate;	//!< レベルアップ時のステータス増加数

	protected	float						mParamMaxMoveSpeed;	//!< 最大移動速度
	protected	float						mParamMaxObjectHitRange;	//!< 衝突判定開始座標
	/// <summary>
	/// Six-entry array created in SetUnitFirstInit and filled per element by SetArmyParam; the
	/// no-element slot is fixed at 1.0.
	/// </summary>
	protected	float[]						mParamElementVal;	//!< 各属性加算値

	/// <summary>
	/// Target and obstacle IDs below use -1 to mean none; setup sets them all to -1 except mUnitID,
	/// which it sets to 0.
	/// </summary>
	protected	int							mUnitID;			//!< ユニットID保存用
	protected	int							mTargetUnitID;		//!< ユニット攻撃対象ユニットID保存用
	protected	int							mTargetGeneralID;	//!< ユニット攻撃対象部隊将軍ID保存用
	protected	int							mTargetBossID;		//!< ユニット攻撃対象大将軍ID保存用
	protected	int							mTargetOrderUnitID;		//!< ユニット攻撃対象指示ユニットID保存用
	protected	int							mTargetOrderGeneralID;	//!< ユニット攻撃対象指示部隊将軍ID保存用
	protected	int							mTargetOrderBossID;		//!< ユニット攻撃対象指示大将軍ID保存用

	protected	int							mImpedimentUnitID;	//!< お邪魔ユニットID保存用
	protected	int							mImpedimentGeneralID;	//!< お邪魔部隊将軍ID保存用
	protected	int							mImpedimentBossID;	//!< お邪魔大将軍ID保存用

	protected	int							mBridgeNo;			//!< ユニット乗り越え橋番号保存用
	protected	int							mPeakNo;			//!< ユニット乗り越え山番号保存用
	protected	int							mPeakMoveVal;		//!< ユニット乗り越え移動値

	protected	bool						mPlayerLockFlag;	//!< プレイヤー対象固定フラグ
	protected	bool						mPeakMoveFlag;		//!< 山移動フラグ
	protected	bool						mTargetPeak;		//!< 山対象フラグ
	protected	bool						mNextPeak;			//!< 山対象継続フラグ
	protected	bool						mEndPeak;			//!< 山継続終了フラグ
	protected	bool						mPriorityHit;		//!< ユニット優先判定フラグ

	protected	float						mPosInstantiateX;	//!< ユニット生成位置X座標保存用
	protected	float						mPosInstantiateY;	//!< ユニット生成位置Y座標保存用
	protected	float						mPosPointX;			//!< ユニットポイント到着位置X座標保存用
	protected	float						mPosPointY;			//!< ユニットポイント到着位置Y座標保存用
	protected	float						mAvoidancePointX;	//!< ユニット衝突リザーブポイント値X保存用
	protected	float						mAvoidancePointY;	//!< ユニット衝突リザーブポイント値Y保存用
	protected	float						mBeforePosX;		//!< 衝突移動前移動位置X座標保存用
	protected	float						mBeforePosY;		//!< 衝突移動前移動位置Y座標保存用
	protected	float						mDamageBasePosX;	//!< 通常ダメージ表示座標基準値X保存用
	protected	float						mDamageBasePosY;	//!< 通常ダメージ表示座標基準値Y保存用
	protected	float						mAttackStart;		//!< 攻撃開始時間判定用
	protected	float						mPushSpeed;			//!< ユニット押し出し移動速度
	protected	float						mPushSub;			//!< ユニット押し出し移動減速比率保存用
	protected	float						mBlockObjRange;		//!< 急激差分対策用のブロック内のオブジェクトへの距離

	protected	Vector2						mPosVec;			//!< プレイヤー移動ベクトル用
	protected	Vector2						mPushVec;			//!< 衝突時に参照するベクトル値
	protected	Vector2						mSkillVec;			//!< スキル攻撃時に参照するベクトル値
	protected	Vector2						mSkillDamageVec;	//!< スキルダメージ時に参照するベクトル値
	/// <summary>
	/// Four points created in setup, one per check position.
	/// </summary>
	protected	Vector2[]					mCheckPos;			//!< 進行方向に対してのチェックポイント位置格納用
	protected	Vector3						mPosPriority;		//!< 移動位置保存用
	protected	Vector3						mStartSkillPos;		//!< スキル開始時間判定用
	protected	Vector3						mBeforeSkillPos;	//!< 線形補間用の前に算出した座標値

	protected	bool						mContinuePush;		//!< 押し出し時継続フラグ
	protected	bool						mMarchMode;			//!< 行軍モード判定フラグ
	protected	bool						mManualMarchMode;	//!< 手動撤退行軍モード判定フラグ
	protected	bool						mSkillUseFlag;		//!< スキル使用フラグ
	protected	bool						mSkillDamageShake;	//!< スキルダメージ振動フラグ
	protected	bool						mSkillDamagePush;	//!< スキルダメージ押し出しフラグ
	protected	float						mSkillDamageShakeTime;	//!< スキルダメージ振動時間
	protected	float						mSkillDamagePushSpeed;	//!< スキルダメージ押し出し移動速度
	protected	bool						mSkillWaitDamageEnable;	//!< スキル待機ダメージ有効判定フラグ
	protected	int							mSkillWaitDamage;	//!< スキル待機ダメージ保存用
	protected	bool						mSkillWaitCritical;	//!< スキル待機クリティカル判定フラグ
	protected	int							mSkillWaitElement;	//!< スキル待機属性補正値保存用
	protected	Vector2						mMapLimitLU;		//!< マップ制限左上座標格納変数
	protected	Vector2						mMapLimitRD;		//!< マップ制限右下座標格納変数
	/// <summary>
	/// Holds MAX_CHECK_BLOCK entries, allocated fresh on each SetUnitFirstInit call.
	/// </summary>
	protected	int[]						mCheckBlock;		//!< 障害物格納バッファ
	protected	int							mTileTipWidth;		//!< タイルチップ横サイズ
	protected	int							mTileTipHeight;		//!< タイルチップ縦サイズ
	protected	int							mTileMapWidth;		//!< マップタイル横サイズ
	protected	int							mTileMapHeight;		//!< マップタイル縦サイズ
	protected	int							mTileMapNo;			//!< マップタイル地形値
	protected	int							mUnitMapAttr;		//!< ユニット地形効果値

	protected	bool						mChargeAtkFlag;		//!< 突撃攻撃判定フラグ
	protected	bool						mDeathFlag;			//!< ユニット死亡フラグ
	protected	bool						mRecoverySelect;	//!< 回復ユニット選出済みフラグ
	protected	bool						mRecoveryCancelFlag;	//!<	回復キャンセルフラグ

	protected	bool						mCheckHit;			//!< ユニット間衝突確認フラグ
	protected	bool						mUnitHitEnable;		//!< ユニット間衝突判定有効フラグ
	protected	bool						mPlayerHitEnable;	//!< プレイヤー衝突判定と移動継続有効フラグ

	protected	bool						mFriendUnitFlag;	//!< 同盟ユニットフラグ
	protected	bool						mGvGUnitFlag;		//!< GvGユニットフラグ
	protected	bool						mGvGActiveFlag;		//!< 移動開始フラグ
	protected	float						mGvGActiveTime;		//!< 移動開始時間

	private		bool						mSkillRange;		//!< スキル範囲効果フラグ
	protected	bool						mEventItemFlag;		//!< イベントアイテム効果有効フラグ

	protected	bool						mFadeOutAlpha;		//!< フェードアウト判定フラグ
	protected	bool						mFadeInAlpha;		//!< フェードイン判定フラグ
	protected	bool						mFadeEnd;			//!< フェード終了判定フラグ

	private		float						mAlpha;				//!< 現アルファ値
	private		float						mChangeAlpha;		//!< 目標アルファ値
	private		float						mAddAlpha;			//!< フェード加算値

	private		int							mFadeCount;			//!< フェード継続時間

	private		Color						mFadeColor;			//!< フェード色
	private		Color						mColor;				//!< 現在の描画色
	private		Color						mChangeColor;		//!< 変更したい描画色
	private		Color						mSubColor;			//!< 変更量
	private		Color						mBaseColor;			//!< 基準色保存用
	private		int							mColorCount;		//!< 色変更時間

	protected	int							mAtkUnitID;			//!< 攻撃ユニットID保存用
	protected	int							mPoisonAtkUnitID;	//!< 攻撃ユニットID保存用
	protected	bool						mAtkUnitSkill;		//!< 攻撃スキルフラグ保存用



	/// <summary>
	/// Both states start at eSTATE_NONE after setup.
	/// </summary>
	protected	eUNIT_STATE		mUnitState;
	protected	eUNIT_STATE		mBeforeState;

	protected	eCHOICE_TYPE 				mTargetType;		//!< ターゲットタイプ
	protected	bool						mPlayerFlag;		//!< プレイヤーフラグ
	protected	bool						mAnimRightFlag;		//!< 右向きフラグ
	protected	bool						mLockTarget;		//!< ユニット選択不可判定フラグ
	protected	bool						mLockTouchTarget;	//!< 範囲攻撃対象選択不可判定フラグ
	protected	bool						mGameEndFlag;		//!< ステージ終了判定フラグ
	protected	bool						mRaidFlag;			//!< 侵攻時判定フラグ
	protected	bool						mKillerUnitFlag;	//!< ユニット討伐数記録判定フラグ

	protected	float						mKillerRateVal;		//!< 討伐時の割合回復値保存用

	/// <summary>
	/// The five additional-effect arrays run in parallel, indexed by eADDITIONAL_SKILL_TYPE and
	/// sized to eSKILL_MAX.
	/// </summary>
	protected	bool[]						mAdditionalTypeFlag;	//!< 付加効果継続フラグ
	protected	int[]						mAdditionalCount;		//!< 付加効果継続カウント
	protected	int[]						mAdditionalCountMax;	//!< 付加効果継続最大値
	protected	float[]						mAdditionalRate;		//!< 付加効果値
	protected	int[]						mAdditionalVal;			//!< 付加値保存用

	protected	bool						mSpecialAbility;	//!< 特殊能力判定
	protected	bool						mUseAbility;		//!< 発動中判定
	protected	sAbilityParam				mAbilityParam;		//!< 特殊能力パラメータ
	protected	int							mAbilityUseTime;	//!< 特殊能力発動時間
	protected	int							mAbilityWaitTime;	//!< 特殊能力発動待機時間
	protected	bool						mAbilityCritical;	//!< 特殊能力クリティカル判定
	protected	bool						mAbilityShield;		//!< 特殊能力ダメージ無効判定
	protected	bool						mAbilitySkill;		//!< 特殊能力スキル範囲効果判定
	protected	bool						mAbilityAlive;		//!< 特殊能力生存判定
	protected	bool						mAbilityBomb;		//!< 特殊能力効果あり死亡判定
	protected	float						mExAuraSpeed;		//!< 特殊能力オーラ移動速度

	/// <summary>
	/// Reset to 0 by setup, while mBulletMax takes the BulletMax argument.
	/// </summary>
	protected	int							mBulletCount;		//!< 射撃保有数

	protected	int							mBulletMax;			//!< 射撃最大保有数

	protected	GameObject					mLevelUpEffect;		//!< レベルアップエフェクト

	/// <summary>
	/// These three are reset by SetArmyParam and then set by SetInitAdditionalParam, so that call
	/// must follow SetArmyParam.
	/// </summary>
	protected	eADDITIONAL_SKILL_TYPE		mInitAdditionalType;	//!< 付加効果生成初期値
	protected	int							mInitAdditionalMax;		//!< 付加効果最大継続数初期値
	protected	float						mInitAdditionalRate;	//!< 付加効果値初期値

	protected	float						mSkillDamageRate;	//!< スキル範囲効果割合

	protected	bool						mGvGEnemyUnit;		//!< GvG敵判定フラグ

	protected	bool						mLateDrawSkipFlag;	//!< 射撃更新処理ダメージカットフラグ
	protected	int							mLateDrawDamageVal;	//!< 射撃更新処理ダメージ保存用
	protected	int							mLateDrawRecoveryVal;	//!< 射撃更新処理回復値保存用

	/// <summary>
	/// Reflected-attack targets start at -1 in setup; speed and rate are derived from the damage
	/// type in SetArmyParam.
	/// </summary>
	protected	eCHOICE_TYPE 				mBitTargetType;		//!< 反射タイプ
	protected	int							mBitTargetUnitID;	//!< 反射対象ユニットID保存用
	protected	int							mBitTargetGeneralID;	//!< 反射対象部隊将軍ID保存用
	protected	int							mBitTargetBossID;	//!< 反射対象大将軍ID保存用
	protected	bool						mBitActive;			//!< 反射攻撃フラグ
	protected	float						mBitAttackStart;	//!< 反射攻撃開始時間
	protected	float						mBitAttackSpeed;	//!< 反射攻撃基準速度
	protected	float						mBitDamageRate;		//!< 反射攻撃割合


	//**
	//**パブリック関数
	//**


	//!<	軍事管理用パラメータの取得
	public sArmyParam GetArmyParam() {
		return mArmyParamData;
	}

	//!<	レベルアップ用パラメータ設定
	public void SetLevelUpDataSet( float fHpRate, float fParamRate )
	{
		mLevelUpHpRate	= fHpRate;
		mLevelUpParamRate = fParamRate;
	}

	//!<	軍事管理用パラメータの設定
	public void SetArmyParam( sArmyParam sParamData )
	{
		// Clears any earlier initial additional effect; SetInitAdditionalParam called before this
		// would be lost.
		mInitAdditionalType			= eADDITIONAL_SKILL_TYPE.eSKILL_NON;
		mInitAdditionalMax			= 0;
		mInitAdditionalRate			= 0.0f;

		mArmyParamData				= sParamData;

		// The max fields copy the stat set one for one, except attack range, which is scaled
		// below.
		mParamMaxHp					= mArmyParamData.paramHp;
		mParamMaxAttack				= mArmyParamData.paramAttack;
		mParamMaxDefense			= mArmyParamData.paramDefense;
		mParamMaxAtkSpeed			= mArmyParamData.paramAttackSpeed;
		mParamMaxMoveSpeed			= mArmyParamData.paramMoveSpeed;
		// Needs mBattleManager from SetUnitFirstInit; with range 100 and a rate of 0.8 this gives
		// 80.
		mParamAttackRangeStart		= mArmyParamData.paramAttackRange * mBattleManager.GetUnitAttackRangeStartRate();
		mParamMaxObjectHitRange		= mArmyParamData.paramObjectHitRange;
		// Starts equal to the new max HP.
		mParamRevengeHp				= mParamMaxHp;

		// Writes into the array allocated by SetUnitFirstInit; calling this first would index a
		// null array, and calling setup again later replaces these values with zeros.
		mParamElementVal[ (int)eELEMENT_TYPE.eELEMENT_RED ]		= mArmyParamData.paramElementRed;
		mParamElementVal[ (int)eELEMENT_TYPE.eELEMENT_BLUE ]	= mArmyParamData.paramElementBlue;
		mParamElementVal[ (int)eELEMENT_TYPE.eELEMENT_GREEN ]	= mArmyParamData.paramElementGreen;
		mParamElementVal[ (int)eELEMENT_TYPE.eELEMENT_YELLOW ]	= mArmyParamData.paramElementYellow;
		mParamElementVal[ (int)eELEMENT_TYPE.eELEMENT_PURPLE ]	= mArmyParamData.paramElementPurple;
		// The no-element slot is always 1.0, whatever the stat set holds.
		mParamElementVal[ (int)eELEMENT_TYPE.eELEMENT_NON ]		= 1.0f;

		// Integer division by RANDOM_DAMAGE_RATE: attack 95 gives 9, attack 5 gives 0.
		mParamRandomDamage			= mArmyParamData.paramAttack / RANDOM_DAMAGE_RATE;

		// A result of 0, for any attack from 0 to 9, is raised to 1 so the random damage range is
		// never zero.
		if( 0 == mParamRandomDamage ) {
			mParamRandomDamage	= 1;
		}
		// Resets the unit to DEFAULT_SCALE on every call, undoing any scale set before.
		transform.localScale			= new Vector3( DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE );

		//	特殊能力初期化
		mSpecialAbility				= false;
		mUseAbility					= false;
		mAbilityUseTime				= 0;
		mAbilityWaitTime			= 0;
		mAbilityCritical			= false;
		mAbilityShield				= false;
		mAbilitySkill				= false;
		mAbilityAlive				= false;
		mAbilityBomb				= false;
		// Also set to 1.0 in SetUnitFirstInit, so either call restores it.
		mExAuraSpeed				= 1.0f;

		//	レベルアップエフェクト初期化
		mLevelUpEffect				= null;

		//	反射単位攻撃ダメージ初期化
		mBitAttackSpeed				= mArmyParamData.paramAttackSpeed;
		// Damage types not in the switch keep the full attack speed and a rate of 1.0.
		mBitDamageRate				= 1.0f;
		switch( mArmyParamData.paramDamageType )
		{
		// Rapid type halves the speed value: an attack speed of 2.0 becomes 1.0, with rate 0.1 for
		// physical and 0.6 for any other attack type.
		case eDAMAGE_TYPE.eBIT_RAPID_DAMAGE:
			mBitAttackSpeed = mArmyParamData.paramAttackSpeed * 0.5f;
			if( eATTACK_TYPE.eATTACK_PHYSICAL == mArmyParamData.paramAttackType )
			{
				mBitDamageRate = 0.1f;
			}
			else
			{
				mBitDamageRate = 0.6f;
			}
			break;
		case eDAMAGE_TYPE.eBIT_MIDDLE_DAMAGE:
			// Middle type scales speed by 0.75, so 2.0 becomes 1.5, with rate 0.15 for physical
			// and 0.9 otherwise.
			mBitAttackSpeed = mArmyParamData.paramAttackSpeed * UNIT_HIT_RET_VAL;
			if( eATTACK_TYPE.eATTACK_PHYSICAL == mArmyParamData.paramAttackType )
			{
				mBitDamageRate = 0.15f;
			}
			else
			{
				mBitDamageRate = 0.9f;
			}
			break;
		// Slow type keeps the speed unchanged and uses rate 0.2 for physical or 1.2 otherwise.
		case eDAMAGE_TYPE.eBIT_SLOW_DAMAGE:
			mBitAttackSpeed = mArmyParamData.paramAttackSpeed;
			if( eATTACK_TYPE.eATTACK_PHYSICAL == mArmyParamData.paramAttackType )
			{
				mBitDamageRate = 0.2f;
			}
			else
			{
				mBitDamageRate = 1.2f;
			}
			break;
		}
	}

	//!<	軍事管理用付加効果パラメータの設定
	public void SetInitAdditionalParam( eADDITIONAL_SKILL_TYPE eAdditional, int nMax, float fRate = 0.0f )
	{
		// Only takes effect after SetArmyParam, which resets these three fields.
		mInitAdditionalType			= eAdditional;
		mInitAdditionalMax			= nMax;
		mInitAdditionalRate			= fRate;
	}

	//!<	軍事管理用射撃パラメータの設定
	public void SetBulletParam( sBulletParam sParamData, eARMY_TYPE setArmy, eELEMENT_TYPE setElement ) {
		// Loops over mBulletMax, so it needs the pool that SetUnitFirstInit creates; with a pool
		// of zero it does nothing.
		for( int nCount = 0; nCount < mBulletMax; nCount++ ) {
			mUnitBullet[ nCount ].SetBulletParam( sParamData, setArmy, setElement );
		}
	}

	//!<	クラン専用軍事管理用射撃パラメータの設定
	public void SetClanBulletParam( sBulletParam sParamData, eARMY_TYPE setArmy, eELEMENT_TYPE setElement, GameObject cObj ) {
		// Same pool walk as SetBulletParam, but it passes the extra object through to each bullet.
		for( int nCount = 0; nCount < mBulletMax; nCount++ ) {
			mUnitBullet[ nCount ].SetClanBulletParam( sParamData, setArmy, setElement, cObj );
		}
	}

	//!<	番号設定関数
	public	void	SetID( int set ) {
		// SetUnitFirstInit sets the ID to 0, so this must be called after setup.
		mUnitID	= set;
	}

	//!<	番号取得関数
	public	int	GetID() {
		return mUnitID;
	}

	//!<	プレイヤーフラグの設定
	public void SetPlayerFlag( bool set ) {
		// SetUnitFirstInit overwrites this flag with its bPlayer argument.
		mPlayerFlag	= set;
	}

	//!<	プレイヤーフラグの取得
	public bool GetPlayerFlag() {
		return mPlayerFlag;
	}

	//!<	対象固定フラグの取得
	public bool GetLockTarget() {
		return mLockTarget;
	}

	//!<	ターゲットタイプ取得
	public eCHOICE_TYPE GetTargetType() {
		return mTargetType;
	}

	//!<　衝突有効フラグの取得
	public bool GetHitEnable() {
		return mUnitHitEnable;
	}

	//!<　同盟ユニットフラグの取得
	public bool GetFriendUnitFlag()
	{
		return mFriendUnitFlag;
	}

	//!<　プレイヤー衝突有効フラグの取得
	public bool GetPlayerHitEnable()
	{
		return mPlayerHitEnable;
	}

	//!<　同盟ユニットフラグの設定
	public void SetFriendUnitFlag( bool bSet )
	{
		// Set to false by SetUnitFirstInit, so it must be called after setup.
		mFriendUnitFlag	=	bSet;
	}

	//!<	GvGユニットフラグの取得
	public bool GetGvGUnitFlag()
	{
		return mGvGUnitFlag;
	}

	//!<　GvGユニットフラグの設定
	public void SetGvGUnitFlag( bool bSet )
	{
		// Also set to false by SetUnitFirstInit.
		mGvGUnitFlag	=	bSet;
	}

	//!<	ランダム付与ダメージ取得
	public int GetRandomDamage() {
		return mParamRandomDamage;
	}

	//!<	ユニット初期化
	public	void	SetUnitFirstInit( BattleManager_Script cBattleManager, bool bPlayer, bool bClan = false, int BulletMax = 1 ) {

		//	バトルマネージャ情報参照
		mBattleManager			=	cBattleManager;

		// With bClan set, the animation and sprite lookups are skipped and those fields keep
		// whatever values they already had.
		if( !bClan )
		{
			//	ユニットアニメ描画コンポーネント情報取得
			mUnitAnim				= transform.GetComponentInChildren< UnitBaseAnim >();
			//	ユニットスプライト描画コンポーネント情報取得
			mSpRenderer				= transform.GetComponentInChildren< SpriteRenderer >();
		}

		// The icon, HP bar and damage display are created from manager prefabs without a null
		// check, parented to the main panel at unit scale, then given their own first-time setup.
		GameObject iconObj		= Instantiate( mBattleManager.GetIconObj(), new Vector3(0, 0, 0), Quaternion.identity ) as GameObject;

		tPanelMain				= mBattleManager.GetPanelMainTransform();

		iconObj.transform.parent			= tPanelMain;
		iconObj.transform.localScale	= new Vector3(DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE );
		mUnitIcon						= iconObj.GetComponent< UnitIcon_Script >();
		mUnitIcon.FirstInit();

		GameObject hpBarObj		= Instantiate( mBattleManager.GetHpBarObj(), new Vector3( 0, 0, 0 ), Quaternion.identity ) as GameObject;

		hpBarObj.transform.parent			= tPanelMain;
		hpBarObj.transform.localScale	= new Vector3( DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE );
		mUnitHpBar						= hpBarObj.GetComponent< UnitHpBar_Script >();
		mUnitHpBar.FirstInit();

		GameObject damageObj	= Instantiate( mBattleManager.GetDamageObj(), new Vector3( 0, 0, 0 ), Quaternion.identity ) as GameObject;

		damageObj.transform.parent	= tPanelMain;
		damageObj.transform.localScale	= new Vector3( DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE );
		mUnitDamage						= damageObj.GetComponent< UnitDamage >() as UnitDamage;
		mUnitDamage.FirstInit();

		// Each status-effect prefab is optional: if the manager returns null, that field is left
		// unassigned here and code using it must allow for a missing object.
		if( null != mBattleManager.GetBarrierObj() ) {
			mUnitBarrier							= Instantiate( mBattleManager.GetBarrierObj() ) as GameObject;

			// These objects are parented to the unit itself at local origin, so they follow it as
			// it moves.
			mUnitBarrier.transform.parent			= transform;
			mUnitBarrier.transform.localPosition	= new Vector3( 0, 0, 0 );
			mUnitBarrier.transform.localScale		= new Vector3( DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE );
			// They are created hidden and shown only when their effect is applied.
			mUnitBarrier.SetActive(false);
		}

		if( null != mBattleManager.GetSlowObj() ) {
			mUnitSlow								= Instantiate( mBattleManager.GetSlowObj() ) as GameObject;

			mUnitSlow.transform.parent				= transform;
			mUnitSlow.transform.localPosition		= new Vector3( 0, 0, 0 );
			mUnitSlow.transform.localScale			= new Vector3( DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE );
			mUnitSlow.SetActive(false);
		}

		if( null != mBattleManager.GetDarkObj() ) {
			mUnitDark								= Instantiate( mBattleManager.GetDarkObj() ) as GameObject;

			mUnitDark.transform.parent				= transform;
			mUnitDark.transform.localPosition		= new Vector3( 0, 0, 0 );
			mUnitDark.transform.localScale			= new Vector3( DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE );
			mUnitDark.SetActive(false);
		}

		if( null != mBattleManager.GetAtkUpObj() ) {
			mUnitAtkUp								= Instantiate( mBattleManager.GetAtkUpObj() ) as GameObject;

			mUnitAtkUp.transform.parent				= transform;
			mUnitAtkUp.transform.localPosition		= new Vector3( 0, 0, 0 );
			mUnitAtkUp.transform.localScale			= new Vector3( DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE );
			mUnitAtkUp.SetActive(false);
		}

		if( null != mBattleManager.GetAtkDownObj() ) {
			mUnitAtkDown							= Instantiate( mBattleManager.GetAtkDownObj() ) as GameObject;

			mUnitAtkDown.transform.parent			= transform;
			mUnitAtkDown.transform.localPosition	= new Vector3( 0, 0, 0 );
			mUnitAtkDown.transform.localScale		= new Vector3( DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE );
			mUnitAtkDown.SetActive(false);
		}

		if( null != mBattleManager.GetDefUpObj() ) {
			mUnitDefUp								= Instantiate( mBattleManager.GetDefUpObj() ) as GameObject;

			mUnitDefUp.transform.parent				= transform;
			mUnitDefUp.transform.localPosition		= new Vector3( 0, 0, 0 );
			mUnitDefUp.transform.localScale			= new Vector3( DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE );
			mUnitDefUp.SetActive(false);
		}

		if( null != mBattleManager.GetDefDownObj() ) {
			mUnitDefDown							= Instantiate( mBattleManager.GetDefDownObj() ) as GameObject;

			mUnitDefDown.transform.parent			= transform;
			mUnitDefDown.transform.localPosition	= new Vector3( 0, 0, 0 );
			mUnitDefDown.transform.localScale		= new Vector3( DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE );
			mUnitDefDown.SetActive(false);
		}

		//	プレイヤー情報のみの処理
		if( true == bPlayer ) {
			// Only player units get the element icon, name label, skill effect and heal effect;
			// for other units these fields are not assigned here.
			GameObject elementObj	= Instantiate( mBattleManager.GetElementObj(), new Vector3(0, 0, 0 ), Quaternion.identity ) as GameObject;

			elementObj.transform.parent				= tPanelMain;
			elementObj.transform.localScale			= new Vector3( DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE );
			mUnitElement							= elementObj.GetComponent< UnitElementIcon >();
			mUnitElement.FirstInit();

			GameObject	nameObj	= Instantiate( mBattleManager.GetNameObj(), new Vector3(0, 0, 0 ), Quaternion.identity ) as GameObject;

			mUnitName				= nameObj.GetComponent< UnitUserName >();
			// The name label goes under the UI panel, not the main panel, and gets both cameras
			// and the main panel transform in its setup.
			mUnitName.transform.parent	= mBattleManager.GetUIPanelObj().transform;
			mUnitName.transform.localScale	= new Vector3( DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE );
			mUnitName.FirstInit(mBattleManager.GetMainCamera(), mBattleManager.GetUICamera(), tPanelMain);

			GameObject effectObj	= Instantiate(mBattleManager.GetEffectObj(), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;

			effectObj.transform.parent				= tPanelMain;
			effectObj.transform.localScale			= new Vector3( DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE );
			mUnitEffect				= effectObj.GetComponent< UnitSkillMaxEffect >();
			mUnitEffect.FirstInit();

			GameObject healObj		= Instantiate( mBattleManager.GetHealObj(), new Vector3(0, 0, 0), Quaternion.identity ) as GameObject;

			healObj.transform.parent			= tPanelMain;
			healObj.transform.localScale	= new Vector3( DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE );
			mUnitHeal				= healObj.GetComponent< UnitHealEffect >();
			mUnitHeal.FirstInit();

		}

		//**スクリプト内で必要な初期化処理
		mBulletCount		= 0;
		// The pool size comes from the argument, which defaults to 1.
		mBulletMax			= BulletMax;

		//	射撃初期化
		mUnitBullet			= new Bullet_Script[ mBulletMax ];
		// One bullet object is created per pool slot, parented to the main panel and given the
		// manager in its own first-time setup; a BulletMax of 0 leaves an empty pool.
		for( int nCount = 0; nCount < mBulletMax; nCount++ ) {
			GameObject bulletObj	= Instantiate( mBattleManager.GetBulletObj(), new Vector3( 0, 0, 0 ), Quaternion.identity ) as GameObject;

			bulletObj.transform.parent	= tPanelMain;
			bulletObj.transform.localScale	= new Vector3( DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE );
			mUnitBullet[ nCount ]		= bulletObj.GetComponent< Bullet_Script >();
			mUnitBullet[ nCount ].SetBulletFirstInit( mBattleManager );
		}

		// The skill target marker is created for every unit, player or not.
		GameObject targetObj	= Instantiate( mBattleManager.GetTargetObj(), new Vector3(0, 0, 0), Quaternion.identity ) as GameObject;

		targetObj.transform.parent			= tPanelMain;
		targetObj.transform.localScale	= new Vector3( DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE );
		mUnitTarget				= targetObj.GetComponent< UnitSkillTarget >();
		mUnitTarget.FirstInit();

		//**現階ではパネルのchildrenとして登録
		transform.parent			= tPanelMain;

		//**移動情報初期化
		mUnitID					= 0;
		mTargetUnitID			= -1;
		mTargetGeneralID		= -1;
		mTargetBossID			= -1;
		mTargetOrderUnitID		= -1;
		mTargetOrderGeneralID	= -1;
		mTargetOrderBossID		= -1;

		mImpedimentUnitID		= -1;
		mImpedimentGeneralID	= -1;
		mImpedimentBossID		= -1;

		mBridgeNo				= 0;
		mPeakNo					= 0;
		mPeakMoveVal			= 0;

		mPlayerLockFlag			= false;
		mPeakMoveFlag			= false;
		mTargetPeak				= false;
		mNextPeak				= false;
		mEndPeak				= false;
		mPriorityHit			= false;

		mPosInstantiateX		= 0;
		mPosInstantiateY		= 0;
		mPosPointX				= 0;
		mPosPointY				= 0;
		mAvoidancePointX		= 0;
		mAvoidancePointY		= 0;
		// The pre-move position and the damage display base both start at the unit's position in
		// the panel.
		mBeforePosX				= transform.localPosition.x;
		mBeforePosY				= transform.localPosition.y;
		mDamageBasePosX			= mBeforePosX;
		mDamageBasePosY			= mBeforePosY;
		// Attack timing starts from the setup moment, so the first attack waits a full interval
		// from now.
		mAttackStart			= Time.time;
		mPushSub				= 0;
		mBlockObjRange			= 0.0f;

		mPosVec	 				= new Vector2();
		mPushVec	 			= new Vector2();
		mSkillVec				= new Vector2();
		mSkillDamageVec			= new Vector2();

		// Four check points, matching ROW_CHECK_BLOCK.
		mCheckPos				= new Vector2[ 4 ];

		mPosPriority			= new Vector3();
		mStartSkillPos			= new Vector3();
		mBeforeSkillPos			= new Vector3();

		mContinuePush			= false;
		mMarchMode				= false;
		mManualMarchMode		= false;
		mSkillUseFlag			= false;
		mSkillDamageShake		= false;
		mSkillDamagePush		= false;
		mSkillDamageShakeTime	= 0.0f;
		mSkillDamagePushSpeed	= 0.0f;
		mSkillWaitDamageEnable	= false;
		mSkillWaitDamage		= 0;
		mSkillWaitCritical		= false;
		mSkillWaitElement		= 0;

		mTileMapNo				= 0;
		mUnitMapAttr			= 0;

		// A fresh zeroed block buffer on each setup.
		mCheckBlock				= new int[ MAX_CHECK_BLOCK ];

		mChargeAtkFlag			= false;
		mDeathFlag				= false;
		mRecoverySelect			= false;
		mRecoveryCancelFlag		= false;

		mCheckHit				= false;
		mUnitHitEnable			= false;
		mFriendUnitFlag			= false;
		// Player hit checks start enabled while unit-to-unit hits start disabled.
		mPlayerHitEnable		= true;

		mGvGUnitFlag			= false;
		mGvGActiveFlag			= false;
		mGvGActiveTime			= 0.0f;

		mSkillRange				= false;

		mEventItemFlag			= false;

		mFadeOutAlpha			= false;
		// Starts as a finished fade-in at full alpha, so no fade runs until one is requested.
		mFadeInAlpha			= true;
		mFadeEnd				= true;

		mAlpha					= 1.0f;
		mChangeAlpha			= 1.0f;
		mAddAlpha				= 0.0f;
		mFadeCount				= 0;

		mAtkUnitID				= -1;
		mPoisonAtkUnitID		= -1;
		mAtkUnitSkill			= false;

		// The element array is allocated here, so SetArmyParam must follow; setting it up again
		// discards element values already written.
		mParamElementVal		= new float[ 6 ];

		// Level-up rates are zeroed here, so SetLevelUpDataSet must be called after setup.
		mLevelUpHpRate			= 0.0f;
		mLevelUpParamRate		= 0.0f;


		// All color state starts as opaque white, so no tint shows until a color change is
		// started.
		mFadeColor				= new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		mColor					= new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		mChangeColor			= new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		mSubColor				= new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		mBaseColor				= new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		mColorCount				= 0;
		
		mUnitState				= eUNIT_STATE.eSTATE_NONE;
		mBeforeState			= eUNIT_STATE.eSTATE_NONE;
		mTargetType				= eCHOICE_TYPE.eSOLDIER;
		// Overwrites any earlier SetPlayerFlag value.
		mPlayerFlag				= bPlayer;
		mLockTarget				= false;
		mLockTouchTarget		= false;
		mAnimRightFlag			= true;
		mGameEndFlag			= false;
		mRaidFlag				= false;
		mKillerUnitFlag			= false;

		mKillerRateVal			= 0.0f;

		mSkillDamageRate		= 1.0f;
		mExAuraSpeed			= 1.0f;

		// New arrays already hold zero, false and 0.0; the loop below writes the same defaults for
		// every effect slot.
		mAdditionalTypeFlag	= new bool[ (int)eADDITIONAL_SKILL_TYPE.eSKILL_MAX ];
		mAdditionalCount	= new int[ (int)eADDITIONAL_SKILL_TYPE.eSKILL_MAX ];
		mAdditionalCountMax	= new int[ (int)eADDITIONAL_SKILL_TYPE.eSKILL_MAX ];
		mAdditionalRate		= new float[ (int)eADDITIONAL_SKILL_TYPE.eSKILL_MAX ];
		mAdditionalVal		= new int[ (int)eADDITIONAL_SKILL_TYPE.eSKILL_MAX ];

		mGvGEnemyUnit		= false;

		mLateDrawSkipFlag	= false;
		mLateDrawDamageVal	= 0;
		// The recovery value starts at -1 while the damage value starts at 0.
		mLateDrawRecoveryVal	= -1;

		mBitTargetType			= eCHOICE_TYPE.eSOLDIER;
		mBitTargetUnitID		= -1;
		mBitTargetGeneralID		= -1;
		mBitTargetBossID		= -1;
		mBitActive				= false;
		// Reflected-attack timing also starts from the setup moment.
		mBitAttackStart			= Time.time;

		for( int nCount = 0; nCount < (int)eADDITIONAL_SKILL_TYPE.eSKILL_MAX; nCount++ )
		{
			mAdditionalTypeFlag[ nCount ]				= false;
			mAdditionalCount[ nCount ]					= 0;
			mAdditionalCountMax[ nCount ]				= 0;
			mAdditionalRate[ nCount ]					= 0.0f;
			mAdditionalVal[ nCount ]					= 0;
		}

		//	プレイヤーならHPバーを非表示に
		if( true == mPlayerFlag )
		{
			// Player units hide their HP bar, which was created unconditionally above.
			mUnitHpBar.SetActive( false );
		}
	}
}
