/*
 * Runs one battle scene as the hub that unit, UI and effect scripts call back into. Awake
 * allocates every fixed-size table. Start reads BattleRoot data to build the deck units and, in
 * the clan and helper modes, extra helper units, then applies audio and speed options. Each fixed
 * step ticks summon waits and skill points, advances enemy waves, and rebuilds the lists of units
 * that can be hit and the per-tile buckets, which other scripts read through the getters. Server
 * calls for start, clear, record, continue, friend and rescue go through dataContainer.Cm with
 * retry popups. The mode flags and CreateMapList must be set before Start and the first fixed
 * step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CalreTo.SummonRoad;
using System;
using Battle;
using Ionic.Zip;
using LitJson.CalreTo;

namespace Battle {
	/// <summary>
	/// Start fetches EffectManager_Script and PointItemManager with GetComponent, so both must sit
	/// on the same GameObject as this script. The battle result, wave index and hit lists kept here
	/// are the shared state that other unit scripts query each frame.
	/// </summary>
	public class BattleManager_Script : MonoBehaviour
	{
		private const int PLACEMENT_CHECK_NUM 		= 4;

		/// <summary>
		/// One value with several roles: the capacity of each tile's unit bucket in CalcMapHitUnit,
		/// the default summon wait cap, the card level cap in SetUnitLevelUp, and the value Start
		/// assigns to Application.targetFrameRate.
		/// </summary>
		private const int MAP_UNIT_MAX 				= 30;
		private const int GAMEOVER_DAMAGE 			= 10;

		/// <summary>
		/// GetSummonUnitPos searches a grid of at most this many columns stepping left from the
		/// touch point, with SUMMON_UNIT_HEI_MAX rows tried per column.
		/// </summary>
		private const int SUMMON_UNIT_WID_MAX 		= 4;
		private const int SUMMON_UNIT_HEI_MAX 		= 3;

		/// <summary>
		/// Sizes both the drop tables and mCountRecordEnemy. A drop entry sits at rarityIndex *
		/// Common.ELEMENT_TYPE_MAX + element, so the rarity and element ranges must keep that
		/// product below 50.
		/// </summary>
		public const int MAX_DROP_TYPE 				= 50;
		/// <summary>
		/// Number of on-screen drop slots. A drop whose kind fits no slot and finds no free one is
		/// still counted in the drop tables but gets no slot.
		/// </summary>
		private const int MAX_DRAW_DROP				= 10;

		private const float SUMMON_UNIT_RADIUS 		= 60.0f;
		/// <summary>
		/// Grid step for summon placement. Half of it, 32, is the radius given to CheckHitUnit for
		/// both circles, so two centres closer than one step count as overlapping.
		/// </summary>
		private const float SUMMON_UNIT_SIZE 		= 64.0f;

		/// <summary>
		/// Fade step per call of CheckSubWaitAlpha and CheckAddWaitAlpha, so a full fade between 0
		/// and 1 takes about ten calls.
		/// </summary>
		private const float ADD_ALPHA 				= 0.1f;

		// BATTLE
		public BattleRoot 				mBattleRoot;
		public TimerManager 			mTimeManager;
		/// <summary>
		/// Of the six HUD counters, this class itself writes only the enemy-remaining and SP ones,
		/// in CalcStatePoint on every fixed step. The others are handed out through getters.
		/// </summary>
		public ScoreManager 			mGJScoreManager;
		public ScoreManager 			mYuniScoreManager;
		public ScoreManager 			mBadgeScoreManager;
		public ScoreManager 			mItemScoreManager;
		public ScoreManager 			mSpScoreManager;
		public ScoreManager 			mEnemyScoreManager;

		// BATTLE_UI
		public GameObject				mContinueSelectObj;
		/// <summary>
		/// Update's Escape handling and OnApplicationPause both test these panels' activeSelf, in a
		/// fixed priority order, to decide which one should react.
		/// </summary>
		public GameObject				mContinueCheckObj;
		public GameObject				mJewelSelectObj;
		public GameObject				mResultMenuObj;
		public GameObject				mUnitLevelUpObj;
		public GameObject				mMenuSelectObj;
		public GameObject				mLastSelectObj;
		public GameObject				mFriendSelectObj;
		public GameObject				mWaitPanelObj;
		public GameObject				mFriendErrorCheckObj;
		public UISprite					mWaitPanelSp;
		public GameObject				mClearBackObj;

		// CAMERA
		public Camera					mMainCamera;
		public Camera 					mUICamera;
		public GameObject				mUIRoot;

		// CUT_IN
		public GameObject 				mChrCutInCamera;
		public CutInChrManager			mCutInChrManager;
		public GameObject 				mFinishCutInCamera;
		public CutInFinishManager 		mCutInFinishManager;

		// MAP
		public TileMap 					mTileMap;
		public BaseScrollMap 			mBaseScrollMap;

		// AUDIO
		public AudioManager				mAudioManager;
		public AudioManager				mSkillAudioManager;
		public AudioManager				mAtkSeAudioManager;

		// COLLABO
		public GameObject				mContinueChrObj;
		public GameObject				mMenuChrObj;
		public GameObject				mResultChrObj;
		public GameObject				mLvUpChrObj;
		public UI2DSprite				mContinueCollaboObj;
		public UI2DSprite				mMenuCollaboObj;
		public UI2DSprite				mResultCollaboObj;
		public UI2DSprite				mLvUpCollaboObj;

		// Matchless
		public GameObject				mMatchlessLabelObj;
		public UILabel					mMatchlessLabelNo;

		// PANEL
		public GameObject				mPanelMainObj;
		public GameObject				mUIPanelObj;
		/// <summary>
		/// Created in Start and shaken by iTween in AddDamage. FixedUpdate copies its y offset onto
		/// mPanelMainObj, so the panel moves while this empty object is the one being animated.
		/// </summary>
		private GameObject				mShakeObj;
		private GameObject				mSkillDamageObj;
		public Transform			tPanelMain;

		// CONST CLASS
		public CameraMain_Script				mCameraMain;
		/// <summary>
		/// Start activates every entry of this array, so every slot must be assigned in the
		/// inspector.
		/// </summary>
		public PlayerCard[] 					mPlayerCard;
		public SkillMenuSelect					mSkillMenuSelect;
		public BtnMenu							mBtnMenu;
		public BtnFriendErrorCheck				mBtnFriendErrorCheck;
		private EffectManager_Script 			mEffManagerScript;
		private PointItemManager				mPointItemManager;
		private SkillProductionManager			mSkillProductionManager;
		private BattleSkillDamage				mSkillDamage;
		private GameSceneEffect					mGameSceneEffect;

		// PREFAB
		private GameObject						mIconObj;
		private GameObject						mHpBarObj;
		private GameObject						mBulletObj;
		private GameObject						mDamageObj;
		private GameObject						mIncomingObj;
		private GameObject						mElementObj;
		private GameObject						mEffectObj;
		private GameObject						mNameObj;
		private GameObject						mHealObj;
		private GameObject						mTargetObj;
		private GameObject						mBarrierObj;
		private GameObject						mSlowObj;
		private GameObject						mDarkObj;
		private GameObject						mAtkUpObj;
		private GameObject						mAtkDownObj;
		private GameObject						mDefUpObj;
		private GameObject						mDefDownObj;

		// WAVE_EFFECT
		GameObject								mWave1stObj;
		GameObject								mWave2ndObj;
		GameObject								mWaveFinalObj;
		Animator								mWave1stAnimator;
		Animator								mWave2ndAnimator;
		Animator								mWaveFinalAnimator;
		/// <summary>
		/// Set once a banner has been shown, so SetWaveEffect plays each wave banner and its sound
		/// at most once per battle.
		/// </summary>
		bool									mWave1stFlag;
		bool									mWave2ndFlag;
		bool									mWaveFinalFlag;

		// SKILL_ANIM_TRANS
		private Transform[]						mSkillAnimCameraTrans;
		private Transform[]						mSkillEnemyTrans;

		// BEFORE_USER_BASE
		private UserBaseContainer 				mBeforeUserBase;

		// RESULT_TYPE
		private eRESULT_TYPE		mBattleResult;

		// GAME_FLAG
		private bool 		mBattleStartInitEndFlag;
		private bool 		mBattleGeneralSetEndFlag;
		private bool 		mBattleStartFlag;
		private bool 		mBattlePauseFlag;
		private bool 		mBattleContinueFlag;
		private bool 		mBattleStartTimeFlag;

		// SKILL_FLAG
		private bool 		mBattleSkillMenuFlag;
		/// <summary>
		/// True while a skill production plays. While it is set, the hit lists and tile buckets are
		/// not rebuilt, the wave timers do not advance, the shake is not applied, and the matchless
		/// wave banners are hidden.
		/// </summary>
		private bool 		mBattleSkillFlag;
		private bool 		mBattleQuickFlag;
		private bool 		mBattleManualFlag;
		private bool 		mBattleSkillSkipFlag;

		// TUTORIAL_FLAG
		private bool 		mBattleTutorialFlag;

		// POSITION_FLAG
		private bool 		mBattleMoveStopFlag;

		// MAP_CREATED
		private bool 		mBattleMapCreated;

		// MODE_FLAG
		private bool 		mGvGModeFlag;
		private bool 		mSubjugationFlag;
		private bool 		mMatchlessModeFlag;

		// CLEAR_FLAG
		private bool 		mBossEnd;
		private bool 		mGoalEnd;
		private bool 		mFinishBossEnd;

		// LEVEL_UP_FLAG
		private bool 		mLevelUpFlag;
		private bool		mTimeBonusFlag;

		// SHOP_USE_FLAG
		private bool		mShopUse;

		// OVER_FLAG
		private bool 		mGameOverInitFlag;

		// SKILL_SE_FLAG
		private bool 		mSkillSeLoadFlag;
		/// <summary>
		/// Marks which players' skill sound clips have already been copied into mSkillAudioManager,
		/// so Update copies each player's block only once.
		/// </summary>
		private bool[]	 	mSkillSePlayerEnd;
		private bool 		mSkillSeBossEnd;

		// FORCE_SKILL_ID
		private int 		mForceSkillID;

		// TIME_BONUS
		private int 		mTimeBonusYuni;
		private int 		mTimeBonusOrb;

		// LEVEL_UP_VAL
		private int 		mLevelUpVal;


		// COUNT_PLAYER
		private int 		mCountPlayer;

		// COUNT_ENEMY
		private int			mCountEnemy;

		// COUNT_GENERAL
		private int 		mCountGeneral;

		// COUNT_BOSS
		private int 		mCountBoss;

		// COUNT_WAVE
		private int 		mCountWave;

		// COUNT_SUMMON
		private int 		mCountCrushing;
		private int 		mCountCrushingUnit;
		private int 		mCountCrushingEnemy;
		private int 		mCountCrushingBoss;
		/// <summary>
		/// Total enemy count over all waves, set by CalcWaveMaxEnemy. Clear detection compares it
		/// with mCountCrushingEnemy.
		/// </summary>
		private int 		mCountWaveMaxEnemy;
		
		// RECORD_ENEMY
		private short[]		mCountRecordEnemy;
		
		// RECORD_SKILL_ENEMY
		private int 		mCountSkillCrushingEnemy;
		private int 		mCountSkillCombo;
		
		// RECORD_DATA
		private int					mRecordMaxDamage;
		/// <summary>
		/// One flag per army type and per element, marking which type landed the final blow.
		/// CheckFinishAttack sets them and SetRecordOrder sends them.
		/// </summary>
		private bool[]				mRecordFinishArmy;
		private bool[]				mRecordFinishElement;
		private bool				mRecordFinishSkill;
		private bool				mRecordUnitDead;
		private bool				mRecordAnimaUp;
		private bool				mRecordSpUp;
		private bool				mRecordFinishCheck;
		
		// RAID_DATA
		private int					mRaidDamage;
		private bool 				mRaidClear;
		
		// CLAN_DATA
		private int 				mGvGDamage;
		private bool 				mGvGClear;

		// MATCH
		private bool 				mMatchlessClear;

		// COST_LEVEL
		private int 		mCostLevel;
		
		// COST_NEXT_LEVEL
		private int 		mCostNextLevelVal;
		
		// COUNT_COST
		private int 		mCountCost;
		/// <summary>
		/// Upper bound for mCountCost, set to 99999 in Start. AddCostCount and both continue
		/// methods clamp to it.
		/// </summary>
		private int 		mCountCostNum;
		
		// START_COST
		private int 		mStartCost;
		
		// CONTINUE_COUNT
		private int 		mContinueCount;
		
		// COST_ADD_RATE
		private float 		mCostAddRate;
		
		// NOW_WAVE
		private int 		mNowWave;
		
		// CARD_ID
		private int 		mCardId;
		
		// CARD_SKILL_ID
		private int 		mCardSkillID;
		
		// TIMESCALE
		private float 		mBattleTimeScale;
		
		// ELAPSED_TIME
		private float 		mBattleElapsedTime;
		
		// WAVE_UPDATE_TIME
		private float 		mBattleWaveUpdateTime;
		
		// GVG_RESCUE_TIME
		private float 		mBattleGvGRescueTime;

		// DAMAGE_SHAKE_TIME
		private float 		mDamageShakeTime;

		// NEXT_WAVE_TIME
		private float 		mNextWaveTime;

		/// <summary>
		/// Each Set method appends a whole list rather than replacing the contents, so these hold
		/// lists of point lists in the order the map builder adds them.
		/// </summary>
		private ArrayList			mListPoint;			//	WayPoint	リスト
		private ArrayList			mListPointPeak;		//	Peak		リスト
		private ArrayList			mListPointCircle;	//	Circle		リスト

		/// <summary>
		/// Twenty-five slots. The first Common.PLAYER_MAX hold the deck units, including dummies
		/// for empty cards. Start appends clan or helper units after them, and mCountPlayer counts
		/// the slots that are filled.
		/// </summary>
		private PlayerUnit[] 		mPlayerUnit;			// PLAYERUNIT	配列
		private EnemyUnit[]			mEnemyUnit;				// ENEMY		配列
		private GeneralUnit[]		mGeneralUnit;			// GENERAL		配列
		private BossUnit[]			mBossUnit;				// BOSS			配列
		private sArmyParam[]		mArmyParamData;			// ARMY_PARAM	配列

		/// <summary>
		/// Compact index lists rebuilt by CalcHitEnableUnit. Only the first mXxxHitEnableCount
		/// entries are valid, and later entries keep stale ids from earlier steps.
		/// </summary>
		private int[] 				mPlayerHitEnableID;					// PLAYER_HIT_ENABLE	配列
		private int[] 				mEnemyHitEnableID;					// ENEMY_HIT_ENABLE		配列
		private int[] 				mEnemyScreenEnableID;				// ENEMY_SCREEN_ENABLE	配列
		private int[] 				mGeneralHitEnableID;				// GENERAL_HIT_ENABLE	配列
		private int[] 				mBossHitEnableID;					// BOSS_HIT_ENABLE		配列
		
		// HIT_ENABLE_COUNT
		private int 				mPlayerHitEnableCount;
		private int 				mEnemyHitEnableCount;
		private int 				mEnemyScreenEnableCount;
		private int 				mGeneralHitEnableCount;
		private int 				mBossHitEnableCount;
		
		// CARD
		private int[]				mBattleCardCost;
		private int[] 				mBattleTpUpCost;
		private int[] 				mBattleSummonCost;
		private int[] 				mBattleCardLv;
		private int[] 				mBattleUnitWait;
		private int[] 				mBattleUnitWaitCalcMax;

		// SKILL_POINT
		private int[]				mBattleSkillPoint;
		private int[] 				mBattleSkillPointMax;

		private int[] 				mLastBattleCardLv;
		private int[] 				mLastBattleCardCost;

		private bool[]				mBattleCardInitEnd;
		
		/// <summary>
		/// Skill combo state: which players have cast within the current window, how many casts are
		/// chained, the deadline of the window, and the multiplier read from SKILL_COMBO_RATE_TBL.
		/// </summary>
		private bool[]				mBattleSkillComboFlag;
		private int 				mBattleSkillComboCount;
		private float 				mBattleSkillComboTime;
		private float 				mBattleSkillComboRate;
		
		/// <summary>
		/// Enemy count per wave, up to 20 waves. A zero entry marks the wave after the last one, so
		/// the wave updaters stop advancing when they reach it.
		/// </summary>
		private int[]				mNextWaveEnemy;

		/// <summary>
		/// Tile attribute grid indexed [x, y], provided by SetListStart. GetTouchMapAttribute reads
		/// it after its bounds checks.
		/// </summary>
		private int[,]				mPosOnMap;			// MAP位置	配列
		private int[]				mMapAttr;			// マップチップ	配列
		private int 				mMapTipMax;
		
		/// <summary>
		/// Per-tile buckets of hit-enabled unit ids, each sized [tile count, MAP_UNIT_MAX] by
		/// CreateMapList. The count arrays give how many entries of each tile's row are valid.
		/// </summary>
		private int[,]				mMapPlayerID;		// MAP_PLAYER_ID	配列
		private int[,]				mMapEnemyID;		// MAP_ENEMY_ID		配列
		
		private int[]				mMapPlayerCount;	// MAP_PLAYER_COUNT	配列
		private int[]				mMapEnemyCount;		// MAP_ENEMY_COUNT	配列

		// DROP_OBJECT
		private int[]				mItemIndexList;
		private int[]				mBadgeIndexList;
		private int[]				mItemRarityList;
		private int[]				mBadgeRarityList;
		private int[]				mItemElementList;
		private int[]				mBadgeElementList;
		private string[]			mItemNameList;
		private string[]			mBadgeNameList;
		private string[]			mItemEfficacyList;
		private string[]			mBadgeEfficacyList;

		// DROP_LIST
		private int[]				mDrawDropRarity;
		private int[]				mDropNumList;
		private bool[]				mDropBadgeFlag;

		// RENEWAL_USER_PARAM
		private int 		mBeforeUserExp;
		private int 		mAfterUserExp;
		private int 		mBeforUserLv;
		private int 		mAfterUserLv;
		private float 		mBeforeUserGageRate;
		private float 		mAfterUserGageRate;

		// RENEWAL_CARD_PARAM
		private int[]		mBeforeExp;
		private int[]		mAfterExp;
		private int[]		mBeforeCardLv;
		private int[]		mAfterCardLv;
		private int[]		mCardMaxLv;
		private float[]		mBeforeGageRate;
		private float[]		mAfterGageRate;

		/// <summary>
		/// Helper queue. mGvGAnserList marks members already queued. mGvGSummonList holds
		/// player-slot indices in queue order, with mGvGAnserCount entries queued and mGvGLoadCount
		/// already taken. mGvGActiveUnit counts helpers currently summoned.
		/// </summary>
		private bool[] 		mGvGAnserList;
		private int[]		mGvGSummonList;
		private int 		mGvGActiveUnit;
		private int 		mGvGAnserCount;
		private int 		mGvGLoadCount;

		private BattleCommonParam 	mBattleCommonParam;
		private UnitAffinity		mUnitAffinity;
		private ElementAffinity 	mElementAffinity;

		// RANDOM_INSTANCE
		private MersenneTwister 	mMTRandom;

		// RENEWAL_FRIEND_NUM
		private int 		mBeforeFriendNum;
		private int 		mAfterFriendNum;

		// CONNECT_FLAG
		private bool 		mStartConnectFlag;
		private bool 		mClearConnectFlag;
		private bool 		mRecordConnectFlag;
		private bool 		mGvGConnectOrderFlag;
		private bool 		mRaidConnectOrderFlag;
		private bool 		mMatchlessConnectOrderFlag;
		private bool 		mContinueConnectFlag;
		private bool 		mFriendConnectFlag;
		private bool 		mConnectWaitFlag;
		private bool 		mRescueConnectWaitFlag;

		// GVG
		private bool 		mGvgAttackFlag;
		private int 		mGvgBasePoint;
		private int 		mGvgTimeBonus;
		private int 		mGvgComboBonus;
		private int 		mGvgBringBonus;
		private int 		mGvgCompBonus;
		private int 		mGvgPoint;

		// MATCH
		private int 		mMatKill;
		private int 		mMatRKill;
		private int 		mMatStage;
		private int			mMatKillAll;

		// DAMAGE
		private int 		mDamageAll;

		// COMMENT
		private StartComment		mGvGPlayerComment;
		private StartComment		mGvGEnemyComment;

		// GVG
		private enum GVG_U_STATE
		{
			NON_STATE = 0,

			INIT_STATE,
			ATK_STATE,
			SET_STATE,
			ATK_SE,
			LOAD_STATE,

			NUM_STATE
		};

		private GVG_U_STATE 		mGvGuState;

		// ASSETBUNDLE
		private AssetBundleObjects 	m_AssetBundleObjects = null;

		// LOADING
		private float 				mAlpha;
		private Color				mColor;
		private int 				mAssetBundleID = -1;

		// ALERT
		private bool 				mAlertFlag;

		/// <summary>
		/// Runs before any Start, so other scripts can call setters such as SetEnemyUnit,
		/// SetNextWaveEnemy or the mode-flag setters during their own Start and find the arrays
		/// already allocated. mWaitPanelSp must be assigned in the inspector, because the last line
		/// writes an opaque white colour to it.
		/// </summary>
		private void Awake()
		{
			// SKILLANIM
			mSkillProductionManager = new SkillProductionManager();

			// CONTAINER
			mBeforeUserBase = new UserBaseContainer();

			// RESULT_TYPE
			mBattleResult = eRESULT_TYPE.eNO_RESULT;
			
			// GAME_FLAG
			mBattleStartInitEndFlag = false;
			mBattleGeneralSetEndFlag = false;
			mBattleStartFlag = false;
			mBattlePauseFlag = false;
			mBattleContinueFlag = false;
			mBattleStartTimeFlag = false;

			// SKILL_FLAG
			mBattleSkillMenuFlag = false;
			mBattleSkillFlag = false;
			mBattleQuickFlag = false;
			mBattleManualFlag = false;
			mBattleSkillSkipFlag = false;
			
			// TUTORIAL_FLAG
			mBattleTutorialFlag = false;
			
			// POSITION_FLAG
			mBattleMoveStopFlag = false;
			
			// MAP_FLAG
			mBattleMapCreated = false;
			
			// CLEAR_FLAG
			mBossEnd = true;
			mGoalEnd = false;
			mFinishBossEnd = false;
			
			// LEVEL_UP_FLAG
			mLevelUpFlag = false;
			mTimeBonusFlag = false;
			
			// SHOP_USE_FLAG
			mShopUse = false;
			
			// OVER_FLAG
			mGameOverInitFlag = false;
			
			// SKILL_SE_FLAG
			mSkillSeLoadFlag = false;

			mSkillSePlayerEnd = new bool[5];
			for(int i=0; i<5; ++i)
			{
				mSkillSePlayerEnd[i] = false;
			}

			mSkillSeBossEnd = false;

			// WAVE_FLAG
			mWave1stFlag = false;
			mWave2ndFlag = false;
			mWaveFinalFlag = false;

			// FORCE_SKILL_ID
			mForceSkillID = -1;
			
			// TIME_BONUS
			mTimeBonusYuni = 0;
			mTimeBonusOrb = 0;
			
			// LEVEL_UP_VAL
			mLevelUpVal = 0;
			
			// COUNT_PLAYER
			mCountPlayer = 0;
			
			// COUNT_ENEMY
			mCountEnemy = 0;
			
			// COUNT_GENERAL
			mCountGeneral = 0;
			
			// COUNT_BOSS
			mCountBoss = 0;
			
			// COUNT_WAVE
			mCountWave = 0;
			
			// COUNT_SUMMON
			mCountCrushing = 0;
			mCountCrushingUnit = 0;
			mCountCrushingEnemy = 0;
			mCountCrushingBoss = 0;
			mCountWaveMaxEnemy = 0;
			
			// RECORD_DATA
			mCountRecordEnemy = new short[MAX_DROP_TYPE];
			
			// RECORD_SKILL_ENEMY
			mCountSkillCrushingEnemy = 0;
			mCountSkillCombo = 0;
			
			// RECORD_DATA
			mRecordMaxDamage = 0;
			mRecordFinishArmy = new bool[Common.ARMY_TYPE_MAX];
			mRecordFinishElement = new bool[Common.ELEMENT_TYPE_MAX];
			mRecordFinishSkill = false;
			mRecordUnitDead = false;
			mRecordAnimaUp = false;
			mRecordSpUp = false;
			mRecordFinishCheck = false;
			
			for(int i=0; i<Common.ARMY_TYPE_MAX; ++i)
			{
				mRecordFinishArmy[i] = false;
			}
			
			for(int i=0; i<Common.ELEMENT_TYPE_MAX; ++i)
			{
				mRecordFinishElement[i] = false;
			}
			
			// RAID_DATA
			mRaidDamage = 0;
			mRaidClear = false;
			
			// CLAN_DATA
			mGvGDamage = 0;
			mGvGClear = false;

			// MATCH
			mMatchlessClear = false;
			
			// COST_LEVEL
			mCostLevel = 0;
			
			// COST_NEXT_LEVEL
			mCostNextLevelVal = 0;
			
			// COUNT_COST
			mCountCost 		= 0;
			mCountCostNum	= 0;
			
			// START_COST
			mStartCost = 0;
			
			// CONTINUE_COUNT
			mContinueCount = 0;
			
			// COST_ADD_RATE
			mCostAddRate = 0.0f;
			
			// NOW_WAVE
			mNowWave = 0;
			
			// CARD_ID
			mCardId = -1;
			
			// CARD_SKILL_ID
			mCardSkillID = -1;
			
			// ELAPSED_TIME
			mBattleElapsedTime = 0.0f;
			
			// WAVE_UPDATE_TIME
			mBattleWaveUpdateTime = 0.0f;
			
			// GVG_RESCUE_TIME
			mBattleGvGRescueTime = 0.0f;
			
			// DAMAGE_SHAKE_TIME
			mDamageShakeTime = 0.0f;
			
			// NEXT_WAVE_TIME
			mNextWaveTime = 0.0f;
			
			mListPoint = new ArrayList();
			mListPointPeak = new ArrayList();
			mListPointCircle = new ArrayList();
			
			mMapTipMax = 0;
			
			// Same capacity of 25 as mPlayerHitEnableID and the helper arrays below. Deck slots
			// plus helpers must never exceed 25.
			mPlayerUnit = new PlayerUnit[25];
			mEnemyUnit = new EnemyUnit[Battle.Common.ENEMY_MAX];
			mGeneralUnit = new GeneralUnit[Battle.Common.GENERAL_MAX];
			mBossUnit = new BossUnit[Battle.Common.BOSS_MAX];
			mArmyParamData = new sArmyParam[Common.PLAYER_MAX];
			
			// HIT_ENABLE
			mPlayerHitEnableID = new int[25];
			mEnemyHitEnableID = new int[Battle.Common.ENEMY_MAX];
			mEnemyScreenEnableID = new int[Battle.Common.ENEMY_MAX];
			mGeneralHitEnableID = new int[Battle.Common.GENERAL_MAX];
			mBossHitEnableID = new int[Battle.Common.BOSS_MAX];
			
			// HIT_ENABLE_COUNT
			mPlayerHitEnableCount = 0;
			mEnemyHitEnableCount = 0;
			mEnemyScreenEnableCount = 0;
			mGeneralHitEnableCount = 0;
			mBossHitEnableCount = 0;
			
			// CARD
			mBattleCardCost = new int[Battle.Common.PLAYER_MAX];
			mBattleTpUpCost = new int[Battle.Common.PLAYER_MAX];
			mBattleSummonCost = new int[Battle.Common.PLAYER_MAX];
			mBattleCardLv = new int[Battle.Common.PLAYER_MAX];
			mBattleUnitWait = new int[Battle.Common.PLAYER_MAX];
			mBattleUnitWaitCalcMax = new int[Battle.Common.PLAYER_MAX];

			// SKILL_POINT
			mBattleSkillPoint = new int[Common.PLAYER_MAX];
			mBattleSkillPointMax = new int[Common.PLAYER_MAX];
			
			mLastBattleCardLv = new int[Battle.Common.PLAYER_MAX];
			mLastBattleCardCost = new int[Battle.Common.PLAYER_MAX];
			
			mBattleCardInitEnd = new bool[Common.PLAYER_MAX];
			
			for(int i=0; i<Common.PLAYER_MAX; ++i)
			{
				mBattleCardInitEnd[i] = false;
			}
			
			mBattleSkillComboFlag = new bool[Common.PLAYER_MAX];
			
			mBattleSkillComboCount = 0;
			mBattleSkillComboTime = 0.0f;
			// Combo state starts at table entry 0, the same value CalcSkillCombo restores when a
			// combo window expires.
			mBattleSkillComboRate = BattleSkill.SKILL_COMBO_RATE_TBL[mBattleSkillComboCount];
			
			// SKILL_ANIM_TRANS
			mSkillAnimCameraTrans = new Transform[Battle.Common.PLAYER_MAX];
			mSkillEnemyTrans = new Transform[Battle.Common.PLAYER_MAX];
			
			mNextWaveEnemy = new int[20];
			
			/* ドロップ一覧の初期化 */
			mItemIndexList = new int[MAX_DROP_TYPE];
			mBadgeIndexList = new int[MAX_DROP_TYPE];
			mItemRarityList = new int[MAX_DROP_TYPE];
			mBadgeRarityList = new int[MAX_DROP_TYPE];
			mItemElementList = new int[MAX_DROP_TYPE];
			mBadgeElementList = new int[MAX_DROP_TYPE];
			mItemNameList = new string[MAX_DROP_TYPE];
			mBadgeNameList = new string[MAX_DROP_TYPE];
			mItemEfficacyList = new string[MAX_DROP_TYPE];
			mBadgeEfficacyList = new string[MAX_DROP_TYPE];

			mDrawDropRarity = new int[MAX_DRAW_DROP];
			mDropNumList = new int[MAX_DRAW_DROP];
			mDropBadgeFlag = new bool[MAX_DRAW_DROP];
			
			// RENEWAL_USER_PARAM
			mBeforeUserExp = 0;
			mAfterUserExp = 0;
			mBeforUserLv = 0;
			mAfterUserLv = 0;
			mBeforeUserGageRate = 0.0f;
			mAfterUserGageRate = 0.0f;
			
			// RENEWAL_CARD_PARAM
			mBeforeExp = new int[Common.DECK_CARD_MAX];
			mAfterExp = new int[Common.DECK_CARD_MAX];
			mBeforeCardLv = new int[Common.DECK_CARD_MAX];
			mAfterCardLv = new int[Common.DECK_CARD_MAX];
			mCardMaxLv = new int[Common.DECK_CARD_MAX];
			mBeforeGageRate = new float[Common.DECK_CARD_MAX];
			mAfterGageRate = new float[Common.DECK_CARD_MAX];
			
			// GVG
			mGvGAnserList = new bool[25];
			mGvGSummonList = new int[25];
			mGvGActiveUnit = 0;
			mGvGAnserCount = 0;
			mGvGLoadCount = 0;
			
			mBattleCommonParam = new BattleCommonParam();
			mUnitAffinity = new UnitAffinity();
			mElementAffinity = new ElementAffinity();
			
			mMTRandom = new MersenneTwister();
			
			// RENEWAL_FRIEND_NUM
			mBeforeFriendNum = 0;
			mAfterFriendNum = 0;
			
			// CONNECT_FLAG
			mStartConnectFlag = false;
			mClearConnectFlag = false;
			mRecordConnectFlag = false;
			mGvGConnectOrderFlag = false;
			mRaidConnectOrderFlag = false;
			mMatchlessConnectOrderFlag = false;
			mContinueConnectFlag = false;
			mFriendConnectFlag = false;
			mConnectWaitFlag = false;
			mRescueConnectWaitFlag = false;
			
			// GVG
			mGvgAttackFlag = false;
			mGvgBasePoint = 0;
			mGvgTimeBonus = 0;
			mGvgComboBonus = 0;
			mGvgBringBonus = 0;
			mGvgCompBonus = 0;
			mGvgPoint = 0;
			
			// MATCH
			mMatKill = 0;
			mMatRKill = 0;
			mMatStage = 0;
			mMatKillAll = 0;
			
			// DAMAGE
			mDamageAll = 0;

			// COMMENT_OBJ
			mGvGPlayerComment = null;
			mGvGEnemyComment = null;

			// LOADING_EFFECT
			mAlpha = 1.0f;
			// The wait panel begins fully opaque. CheckSubWaitAlpha then fades it out once the
			// start request has succeeded.
			mColor = new Color(1,1,1,mAlpha);
			mWaitPanelSp.color = mColor;
		}
		
		
		// Use this for initialization
		void Start ()
		{
			// CHAT
			{
				Debug.Log("=====================CHAT================================");
				Debug.Log(dataContainer.GvgGetSupportAnswerChatId);
				Debug.Log("=====================CHAT================================");
			}

			// Start then builds scene objects in a set order: helper objects and managers, prefab
			// references, common parameters, per-card costs and skill points, audio, deck units,
			// helper units, drop tables, time scale and the option flags. mGvGModeFlag,
			// mMatchlessModeFlag and mSubjugationFlag are read here, so their setters only affect
			// setup when called before Start.
			mShakeObj = new GameObject();
			mShakeObj.name = "ShakeObject";

			mSkillDamageObj = new GameObject();
			mSkillDamageObj.name = "SkillDamageObject";
			mSkillDamageObj.AddComponent<BattleSkillDamage>();
			mSkillDamage = mSkillDamageObj.GetComponent<BattleSkillDamage>();

			// EFFECT_MANAGER
			mEffManagerScript = GetComponent<EffectManager_Script>();
			mEffManagerScript.LoadSetting(mPanelMainObj, mUIPanelObj, mUICamera);
			
			// POINT_MANAGER
			mPointItemManager = GetComponent<PointItemManager>();
			mPointItemManager.FirstInit(mBattleRoot.mGetEventFlag);
			
			// SKILLANIM_PRODUCTION
			mSkillProductionManager.mBattleManager = this;
			mSkillProductionManager.mCameraMain = mCameraMain;
			mSkillProductionManager.mMoveCamera = tPanelMain.GetComponent<MoveCamera_Script>();
			mSkillProductionManager.mUIRoot = mUIRoot;
			mSkillProductionManager.mChrCutInCamera = mChrCutInCamera;
			mSkillProductionManager.mCutInChrManager = mCutInChrManager;
			mSkillProductionManager.mFinishCutInCamera = mFinishCutInCamera;
			mSkillProductionManager.mCutInFinishManager = mCutInFinishManager;
			mSkillProductionManager.Init();
			
			mTileMap.gameObject.SetActive(true);
			
			// Prefab references picked by fixed positions in BattleRoot.mCommonDataObj. The order
			// of that inspector array must match these positions.
			mIconObj 		= mBattleRoot.mCommonDataObj[0];
			mHpBarObj 		= mBattleRoot.mCommonDataObj[1];
			mBulletObj 		= mBattleRoot.mCommonDataObj[2];
			mDamageObj 		= mBattleRoot.mCommonDataObj[3];
			mIncomingObj 	= mBattleRoot.mCommonDataObj[4];
			mElementObj 	= mBattleRoot.mCommonDataObj[5];
			mEffectObj 		= mBattleRoot.mCommonDataObj[6];
			mNameObj 		= mBattleRoot.mCommonDataObj[7];
			mHealObj 		= mBattleRoot.mCommonDataObj[12];
			mTargetObj 		= mBattleRoot.mCommonDataObj[14];
			
			// The status-effect prefabs are only taken when BattleRoot enables that feature.
			// Otherwise they stay null and the matching getters return null.
			if(mBattleRoot.mUseUnitSlow)
			{
				mSlowObj 	= mBattleRoot.mCommonDataObj[16];
			}
			else
			{
				mSlowObj 	= null;
			}
			
			if(mBattleRoot.mUseUnitDark)
			{
				mDarkObj 	= mBattleRoot.mCommonDataObj[17];
			}
			else
			{
				mDarkObj 	= null;
			}
			
			if(mBattleRoot.mUseUnitBarrier)
			{
				mBarrierObj = mBattleRoot.mCommonDataObj[18];
			}
			else
			{
				mBarrierObj = null;
			}
			
			if(mBattleRoot.mUseUnitAtkUp)
			{
				mAtkUpObj 	= mBattleRoot.mCommonDataObj[19];
			}
			else
			{
				mAtkUpObj 	= null;
			}
			
			if(mBattleRoot.mUseUnitAtkDown)
			{
				mAtkDownObj = mBattleRoot.mCommonDataObj[21];
			}
			else
			{
				mAtkDownObj = null;
			}
			
			if(mBattleRoot.mUseUnitDefUp)
			{
				mDefUpObj 	= mBattleRoot.mCommonDataObj[20];
			}
			else
			{
				mDefUpObj 	= null;
			}
			
			if(mBattleRoot.mUseUnitDefDown)
			{
				mDefDownObj = mBattleRoot.mCommonDataObj[22];
			}
			else
			{
				mDefDownObj = null;
			}
			
			// COMMON_PARAM
			mBattleCommonParam.SetBattleCommonParamData();
			mUnitAffinity.SetAffinityData();
			mElementAffinity.SetAffinityData();
			
			mSkillMenuSelect.InitSet();
			
			// Interval between timed waves. UpdateWaveEnemyTime adds it to mBattleWaveUpdateTime
			// each time a wave is released.
			mNextWaveTime = mBattleCommonParam.GetBaseWaveTime();
			
			mBattleCardLv[0] = 1;
			mBattleCardLv[1] = 1;
			mBattleCardLv[2] = 1;
			mBattleCardLv[3] = 1;
			mBattleCardLv[4] = 1;
			
			mBattleUnitWait[0] = 0;
			mBattleUnitWait[1] = 0;
			mBattleUnitWait[2] = 0;
			mBattleUnitWait[3] = 0;
			mBattleUnitWait[4] = 0;

			mBattleUnitWaitCalcMax[0] = MAP_UNIT_MAX;
			mBattleUnitWaitCalcMax[1] = MAP_UNIT_MAX;
			mBattleUnitWaitCalcMax[2] = MAP_UNIT_MAX;
			mBattleUnitWaitCalcMax[3] = MAP_UNIT_MAX;
			mBattleUnitWaitCalcMax[4] = MAP_UNIT_MAX;

			// SKILL_POINT
			mBattleSkillPoint[0] = 0;
			mBattleSkillPoint[1] = 0;
			mBattleSkillPoint[2] = 0;
			mBattleSkillPoint[3] = 0;
			mBattleSkillPoint[4] = 0;

			mBattleSkillPointMax[0] = mBattleRoot.mPlayerSkillParam[0].paramCost;
			mBattleSkillPointMax[1] = mBattleRoot.mPlayerSkillParam[1].paramCost;
			mBattleSkillPointMax[2] = mBattleRoot.mPlayerSkillParam[2].paramCost;
			mBattleSkillPointMax[3] = mBattleRoot.mPlayerSkillParam[3].paramCost;
			mBattleSkillPointMax[4] = mBattleRoot.mPlayerSkillParam[4].paramCost;

			// A card whose skill costs 0 or less gets a maximum of 100 and starts full.
			// FixedUpdate only recharges cards with paramCost > 0, so these slots simply stay
			// full.
			if(mBattleSkillPointMax[0] <= 0)
			{
				mBattleSkillPointMax[0] = 100;
				mBattleSkillPoint[0] = mBattleSkillPointMax[0];
			}
			if(mBattleSkillPointMax[1] <= 0)
			{
				mBattleSkillPointMax[1] = 100;
				mBattleSkillPoint[1] = mBattleSkillPointMax[1];
			}
			if(mBattleSkillPointMax[2] <= 0)
			{
				mBattleSkillPointMax[2] = 100;
				mBattleSkillPoint[2] = mBattleSkillPointMax[2];
			}
			if(mBattleSkillPointMax[3] <= 0)
			{
				mBattleSkillPointMax[3] = 100;
				mBattleSkillPoint[3] = mBattleSkillPointMax[3];
			}
			if(mBattleSkillPointMax[4] <= 0)
			{
				mBattleSkillPointMax[4] = 100;
				mBattleSkillPoint[4] = mBattleSkillPointMax[4];
			}

			// WAVE_EFFECT
			mWave1stObj = null;
			mWave2ndObj = null;
			mWaveFinalObj = null;
			// Matchless mode builds three wave banners under the scrolling panel, hidden until
			// SetWaveEffect runs. It starts every skill gauge full, hides the timer and shows the
			// remaining-helper label.
			if(mMatchlessModeFlag == true)
			{
				mWave1stObj = Instantiate(mBattleRoot.m1stWaveObj) as GameObject;
				mWave1stObj.transform.parent = tPanelMain;
				mWave1stObj.transform.localPosition = new Vector3(0f, 0f, 0f);
				mWave1stObj.transform.localScale = new Vector3(1f, 1f, 1f);

				mWave1stAnimator = mWave1stObj.GetComponent<Animator>();
				mWave1stObj.SetActive(false);
				
				mWave2ndObj = Instantiate(mBattleRoot.m2ndWaveObj) as GameObject;
				mWave2ndObj.transform.parent = tPanelMain;
				mWave2ndObj.transform.localPosition = new Vector3(0f, 0f, 0f);
				mWave2ndObj.transform.localScale = new Vector3(1f, 1f, 1f);

				mWave2ndAnimator = mWave2ndObj.GetComponent<Animator>();
				mWave2ndObj.SetActive(false);
				
				mWaveFinalObj = Instantiate(mBattleRoot.mFinalWaveObj) as GameObject;
				mWaveFinalObj.transform.parent = tPanelMain;
				mWaveFinalObj.transform.localPosition = new Vector3(0f, 0f, 0f);
				mWaveFinalObj.transform.localScale = new Vector3(1f, 1f, 1f);

				mWaveFinalAnimator = mWaveFinalObj.GetComponent<Animator>();
				mWaveFinalObj.SetActive(false);

				mBattleSkillPoint[0] = mBattleSkillPointMax[0];
				mBattleSkillPoint[1] = mBattleSkillPointMax[1];
				mBattleSkillPoint[2] = mBattleSkillPointMax[2];
				mBattleSkillPoint[3] = mBattleSkillPointMax[3];
				mBattleSkillPoint[4] = mBattleSkillPointMax[4];


				mTimeManager.SetVisible(false);
				mMatchlessLabelObj.SetActive(true);
				mAudioManager.mSeClip[Common.SE_BF_WAVE_INDEX] = mBattleRoot.mWaveSe;
			}
				
			mCostLevel = 1;
			mCostNextLevelVal = mBattleCommonParam.GetStartBoostSp();
			
			mBattleSkillComboCount = 0;
			mBattleSkillComboTime = 0.0f;
			mBattleSkillComboRate = BattleSkill.SKILL_COMBO_RATE_TBL[mBattleSkillComboCount];
			
			mCountCost 		= mBattleRoot.mBaseCost;
			
			// Resets the combo flags set in an earlier round. Awake already allocated the array
			// with false values.
			for(int i=0; i<4; ++i)
			{
				mBattleSkillComboFlag[i] = false;
			}
			
			mCountCostNum = 99999;
			
			mStartCost = mCountCost;
			
			mCostAddRate = mBattleCommonParam.GetStartBoostRate();
			
			mAudioManager.SetVoiceVolume(MyPageData.m_VoiceVolume);
			mAudioManager.SetBgmVolume(MyPageData.m_BGMVolume);
			mAudioManager.SetSeVolume(MyPageData.m_SEVolume);

			CommonAudio.SetVoiceVolume(MyPageData.m_VoiceVolume);
			CommonAudio.SetBGMVoluem(MyPageData.m_BGMVolume);
			CommonAudio.SetSeVolume(MyPageData.m_SEVolume);

			mSkillAudioManager.SetVoiceVolume(MyPageData.m_VoiceVolume);
			mSkillAudioManager.SetBgmVolume(MyPageData.m_BGMVolume);
			mSkillAudioManager.SetSeVolume(MyPageData.m_SEVolume);
			
			mAtkSeAudioManager.SetVoiceVolume(MyPageData.m_VoiceVolume);
			mAtkSeAudioManager.SetBgmVolume(MyPageData.m_BGMVolume);
			mAtkSeAudioManager.SetSeVolume(MyPageData.m_SEVolume);

			// VOICE_CLIP
			for(int i=0; i<5; ++i)
			{
				mAudioManager.mVoiceClip[i] = mBattleRoot.mVoiceClip[i];
			}
			
			mSkillAudioManager.mSeClip = new AudioClip[mBattleRoot.mSkillClip.Length];
			for(int i=0; i<mBattleRoot.mSkillClip.Length; ++i)
			{
				mSkillAudioManager.mSeClip[i] = mBattleRoot.mSkillClip[i];
			}
			
			mAtkSeAudioManager.mSeClip = new AudioClip[mBattleRoot.mAtkSeClip.Length];
			for(int i=0; i<mBattleRoot.mAtkSeClip.Length; ++i)
			{
				mAtkSeAudioManager.mSeClip[i] = mBattleRoot.mAtkSeClip[i];
			}
			
			// mCountPlayer is still 0 here, so it advances in step with i and each deck card lands
			// in the player slot with the same index.
			for(int i=0; i<Common.PLAYER_MAX; ++i)
			{
				// ARMY_DATA
				mArmyParamData[mCountPlayer] = mBattleRoot.mPlayerArmyParam[mCountPlayer];
				
				if(mBattleRoot.mPlayerArmyParam[mCountPlayer].paramID > -1)
				{
					// OBJECT
					GameObject tGameObj = Instantiate(mBattleRoot.mPlayerUnitObj[mCountPlayer], new Vector3(0, 0, 0),Quaternion.identity) as GameObject;
					tGameObj.SetActive(true);

					// SKILLANIM
					mSkillAnimCameraTrans[mCountPlayer] = tGameObj.transform.Find("AnimCamera");
					mSkillEnemyTrans[mCountPlayer] = tGameObj.transform.Find("EnemyTrans");

					GameObject tPlayerObj = new GameObject();
					tPlayerObj.name = "Player"+i;
					tPlayerObj.AddComponent<PlayerUnit>();
					
					tGameObj.transform.parent = tPlayerObj.transform;
					
					mPlayerUnit[mCountPlayer] = tPlayerObj.transform.GetComponent<PlayerUnit>();
					// Works out the last argument of SetUnitFirstInit. A long-range unit gets 1, 2
					// if its attack speed is below 1.0, or 3 below 0.4. Single-target types
					// SINGLE2 to SINGLE5 then multiply it by the enum's integer value, and FULL to
					// EXTEND add 2, so a 0.3-speed long-range FULL unit gets 5.
					int nLB = 1;
					if(mArmyParamData[mCountPlayer].paramAttackType == eATTACK_TYPE.eLONG_ATTACK)
					{
						if(mArmyParamData[mCountPlayer].paramAttackSpeed < 1.0f)
						{
							nLB = 2;
							if(mArmyParamData[mCountPlayer].paramAttackSpeed < 0.4f)
							{
								nLB = 3;
							}
						}
					}
					
					if(mArmyParamData[mCountPlayer].paramDamageType >= eDAMAGE_TYPE.eDAMAGE_SINGLE2 && mArmyParamData[mCountPlayer].paramDamageType <= eDAMAGE_TYPE.eDAMAGE_SINGLE5)
					{
						nLB *= (int)mArmyParamData[mCountPlayer].paramDamageType;
					}
					else if(mArmyParamData[mCountPlayer].paramDamageType >= eDAMAGE_TYPE.eDAMAGE_FULL && mArmyParamData[mCountPlayer].paramDamageType <= eDAMAGE_TYPE.eDAMAGE_EXTEND)
					{
						nLB += 2;
					}
					
					mPlayerUnit[mCountPlayer].SetUnitFirstInit(this, true, false, nLB);
					mPlayerUnit[mCountPlayer].SetChildrenObject(tGameObj);
					mPlayerUnit[mCountPlayer].CheckShadowEnable();
					
					// The last deck slot is marked as the friend's unit. Tutorial setup later
					// clears this mark on slot 4.
					if(i == Common.PLAYER_MAX-1)
					{
						mPlayerUnit[mCountPlayer].SetFriendUnitFlag(true);
						mPlayerUnit[mCountPlayer].SetFriendUnitName();
					}

					mPlayerUnit[mCountPlayer].SetArmyParam(mArmyParamData[mCountPlayer]);
					mPlayerUnit[mCountPlayer].SetLevelUpDataSet(mBattleCommonParam.GetUnitLifeRecoveryRate(), mBattleCommonParam.GetUnitParamUpRate());
					mPlayerUnit[mCountPlayer].SetRecoveryParam(mBattleCommonParam.GetRecoveryCount(), mBattleCommonParam.GetRarityRate());
					
					mPlayerUnit[mCountPlayer].SetID(mCountPlayer);
					mPlayerUnit[mCountPlayer].SetElementAura(mCountPlayer);
					mPlayerUnit[mCountPlayer].SetElementAtk(mCountPlayer);
					mPlayerUnit[mCountPlayer].SetUnitExAura();
					mPlayerUnit[mCountPlayer].SetSkillBgmSe();
					
					// Subjugation and matchless modes both copy per-card killer flags and attack
					// rates from BattleRoot. Other modes leave the unit's own defaults.
					if(mSubjugationFlag)
					{
						mPlayerUnit[mCountPlayer].SetKillerUnitFlag(mBattleRoot.mKillerUnitFlag[mCountPlayer]);
						mPlayerUnit[mCountPlayer].SetKillerRate(mBattleRoot.mKillerAtkRate[mCountPlayer]);
					}
					else if(mMatchlessModeFlag)
					{
						mPlayerUnit[mCountPlayer].SetKillerUnitFlag(mBattleRoot.mKillerUnitFlag[mCountPlayer]);
						mPlayerUnit[mCountPlayer].SetKillerRate(mBattleRoot.mKillerAtkRate[mCountPlayer]);
					}
					
					if(mArmyParamData[mCountPlayer].paramBulletID > -1)
					{
						mPlayerUnit[mCountPlayer].SetBulletParam(mBattleRoot.mPlayerBulletParam[mCountPlayer], mPlayerUnit[mCountPlayer].GetArmyType(), mPlayerUnit[mCountPlayer].GetElementType());
					}
					
					mPlayerUnit[mCountPlayer].SummonWait();
					
					// SKILL_ANIM
					mSkillProductionManager.SetCutInCharSkillImage(mCountPlayer, (int)mPlayerUnit[mCountPlayer].GetElementType(), mBattleRoot.mPlayerSkillParam[mCountPlayer].paramSkillName);
					
					// DOPPELGANGER
					if(mBattleRoot.mPlayerArmyParam[mCountPlayer].paramRarityType < eRARITY_TYPE.eRARITY_STAR4)
					{
						mPlayerUnit[mCountPlayer].CreateDoppelUnit(Common.DOPPEL_UNIT_NUM);
						Color tColor = new Color(1.0f, 1.0f, 1.0f, 0.8f);
						Color tAuraColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
						tColor = BattleSkill.SKILL_DOPPEL_COLOR_TBL[(int)mPlayerUnit[mCountPlayer].GetElementType()];
						tAuraColor = BattleSkill.SKILL_AURA_COLOR_TBL[(int)mPlayerUnit[mCountPlayer].GetElementType()];
						tColor.a = 0.8f;
						
						for(int j=0; j<Common.DOPPEL_UNIT_NUM; ++j)
						{
							// OBJECT
							GameObject tGameObjDoppel = Instantiate(mBattleRoot.mPlayerUnitObj[mCountPlayer], new Vector3(0, 0, 0),Quaternion.identity) as GameObject;
							tGameObjDoppel.SetActive(true);
							
							// SKILLANIM
							GameObject tDoppelObj = new GameObject();
							tDoppelObj.name = "Doppel" + i + j;
							
							tGameObjDoppel.transform.parent = tDoppelObj.transform;
							tDoppelObj.AddComponent<DoppelgangerUnit>();
							
							DoppelgangerUnit tDoppelSc = tDoppelObj.GetComponent<DoppelgangerUnit>();
							tDoppelSc.transform.parent = this.tPanelMain;
							tDoppelSc.mParentTrans = tPlayerObj.transform;
							tDoppelSc.mParentAnim = tGameObj.GetComponent<UnitBaseAnim>();
							tDoppelSc.mChildrenObject = tGameObjDoppel;
							tDoppelSc.SetInitLateFrame(Common.DOPPEL_UNIT_INIT_LATE*(j+1), tColor, tAuraColor);
							tDoppelSc.SetInitAuraWaitFrame(Common.DOPPEL_UNIT_INIT_LATE_AURA*(j+1));
							tColor.a -= 0.15f;
							mPlayerUnit[mCountPlayer].SetDoppelUnit(j, tDoppelSc);

							tDoppelSc.SetActive(false);
						}
					}
				}
				else
				{
					// An empty card still gets an inactive dummy PlayerUnit, so every slot below
					// mCountPlayer holds an object that loops can call into.
					GameObject tPlayerObj = new GameObject();
					tPlayerObj.SetActive(false);
					tPlayerObj.AddComponent<PlayerUnit>();
					mPlayerUnit[mCountPlayer] = tPlayerObj.transform.GetComponent<PlayerUnit>();
					mPlayerUnit[mCountPlayer].SetDummy(mCountPlayer);
				}
				
				++mCountPlayer;
			}
			
			// GVG
			if(mGvGModeFlag == true || mMatchlessModeFlag == true)
			{
				for(int i=0; i<25; ++i)
				{
					mGvGAnserList[i] = false;
					mGvGSummonList[i] = -1;
				}
				mGvGAnserCount = 0;
				mGvGActiveUnit = 0;
				mGvGLoadCount = 0;
				
				int nGvGMax = 0;
				if(mGvGModeFlag == true)
				{
					nGvGMax = dataContainer.ClanMemberCardList.Length;
				}
				else
				if(mMatchlessModeFlag == true)
				{
					nGvGMax = dataContainer.MusouHelpMemberList.Length;
				}
				
				for(int i=0; i<nGvGMax; ++i)
				{
					// OBJECT
					GameObject tPlayerObj = new GameObject();
					tPlayerObj.name = "GvGPlayer"+i;
					tPlayerObj.AddComponent<PlayerUnit>();
					mPlayerUnit[mCountPlayer] = tPlayerObj.transform.GetComponent<PlayerUnit>();
					
					int nLB = 1;
					if(mBattleRoot.mClanArmyParam[i].paramAttackType == eATTACK_TYPE.eLONG_ATTACK)
					{
						if(mBattleRoot.mClanArmyParam[i].paramAttackSpeed < 1.0f)
						{
							nLB = 2;
							if(mBattleRoot.mClanArmyParam[i].paramAttackSpeed < 0.4f)
							{
								nLB = 3;
							}
						}
					}
					
					if(mBattleRoot.mClanArmyParam[i].paramDamageType >= eDAMAGE_TYPE.eDAMAGE_SINGLE2 && mBattleRoot.mClanArmyParam[i].paramDamageType <= eDAMAGE_TYPE.eDAMAGE_SINGLE5)
					{
						nLB *= (int)mBattleRoot.mClanArmyParam[i].paramDamageType;
					}
					else if(mBattleRoot.mClanArmyParam[i].paramDamageType >= eDAMAGE_TYPE.eDAMAGE_FULL && mBattleRoot.mClanArmyParam[i].paramDamageType <= eDAMAGE_TYPE.eDAMAGE_EXTEND)
					{
						nLB += 2;
					}

					mPlayerUnit[mCountPlayer].SetUnitFirstInit(this, true, true, nLB);
					mPlayerUnit[mCountPlayer].SetArmyParam(mBattleRoot.mClanArmyParam[i]);
					mPlayerUnit[mCountPlayer].SetID(mCountPlayer);
					mPlayerUnit[mCountPlayer].SetGvGUnitFlag(true);
					
					// All three branches on clan level pass the same help_time, so the active time
					// is just the member's help_time at present.
					if(mGvGModeFlag == true)
					{
						mPlayerUnit[mCountPlayer].SetGvGUnitName(dataContainer.ClanMemberCardList[i].user_name);
						mPlayerUnit[mCountPlayer].SummonWait();
						int nLV = dataContainer.ClanMemberCardList[i].level;
						float fHelpTime = dataContainer.ClanMemberCardList[i].help_time;
						if(nLV < Battle.Common.CLAN_LV_LEVEL1)
						{
							mPlayerUnit[mCountPlayer].SetGvGActiveTime(fHelpTime);
						}
						else
						if(nLV < Battle.Common.CLAN_LV_LEVEL2)
						{
							mPlayerUnit[mCountPlayer].SetGvGActiveTime(fHelpTime);
						}
						else
						{
							mPlayerUnit[mCountPlayer].SetGvGActiveTime(fHelpTime);
						}

						{
							Debug.Log("============CLAN_MENBER==============");
							Debug.Log("name = " + dataContainer.ClanMemberCardList[i].user_name);
							Debug.Log("UnitID = " + mCountPlayer);
							Debug.Log("============CLAN_MENBER==============");
						}
					}
					else
					if(mMatchlessModeFlag == true)
					{
						mPlayerUnit[mCountPlayer].SetKillerUnitFlag(mBattleRoot.mKillerHelpUnitFlag[i]);
						mPlayerUnit[mCountPlayer].SetKillerRate(mBattleRoot.mKillerHelpAtkRate[i]);
						mPlayerUnit[mCountPlayer].SetGvGUnitName(dataContainer.MusouHelpMemberList[i].user_name);
						mPlayerUnit[mCountPlayer].SummonWait();
						int nLV = dataContainer.MusouHelpMemberList[i].level;
						float fHelpTime = dataContainer.MusouHelpMemberList[i].help_time;
						if(nLV < Battle.Common.MUSOU_LV_LEVEL1)
						{
							mPlayerUnit[mCountPlayer].SetGvGActiveTime(fHelpTime);
						}
						else
						if(nLV < Battle.Common.MUSOU_LV_LEVEL2)
						{
							mPlayerUnit[mCountPlayer].SetGvGActiveTime(fHelpTime);
						}
						else
						{
							mPlayerUnit[mCountPlayer].SetGvGActiveTime(fHelpTime);
						}
						{
							Debug.Log("============HELP_MENBER==============");
							Debug.Log("name = " + dataContainer.MusouHelpMemberList[i].user_name);
							Debug.Log("UnitID = " + mCountPlayer);
							Debug.Log("============HELP_MENBER==============");
						}

						mGvGAnserList[mGvGAnserCount] = true;
						mGvGSummonList[mGvGAnserCount] = mCountPlayer;
						++mGvGAnserCount;
					}
					++mCountPlayer;
				}
				
				if(mMatchlessModeFlag == true)
				{
					mMatchlessLabelNo.text = mGvGAnserCount.ToString();
				}
				else
				if(mGvGModeFlag == true)
				{
					// Clan mode adds the two start-comment objects under the UI panel.
					// SetBattleStartInitEnd triggers them later.
					var tGameObj = (GameObject)Resources.Load("Prefabs/Battle/StartComment/StartComment");
					var tGameObjG = (GameObject)Instantiate(tGameObj);
					var tGameObjE = (GameObject)Instantiate(tGameObj);
					mGvGPlayerComment = tGameObjG.transform.GetComponent<StartComment>();
					mGvGEnemyComment = tGameObjE.transform.GetComponent<StartComment>();
					mGvGPlayerComment.mBattleManager = this;
					mGvGEnemyComment.mBattleManager = this;
					mGvGPlayerComment.transform.parent = mUIPanelObj.transform;
					mGvGEnemyComment.transform.parent = mUIPanelObj.transform;
					mGvGPlayerComment.transform.localPosition = new Vector3(0f, 0f, 0f);
					mGvGEnemyComment.transform.localPosition = new Vector3(0f, 0f, 0f);
					mGvGPlayerComment.transform.localScale = new Vector3(1f, 1f, 1f);
					mGvGEnemyComment.transform.localScale = new Vector3(1f, 1f, 1f);
					mGvGPlayerComment.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
					mGvGEnemyComment.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
					mGvGPlayerComment.SetPlayerComment();
					mGvGEnemyComment.SetEnemyComment();
				}
			}
			
			// Per-card costs: the first summon costs paramSummonCost, and after that the card's
			// cost becomes the rarity's level-up cost (see SummonUnit). Empty cards keep 0 for all
			// three costs.
			for(int i=0; i<Common.PLAYER_MAX; ++i)
			{
				if(mBattleRoot.mPlayerArmyParam[i].paramID > -1)
				{
					mBattleTpUpCost[i] = mBattleCommonParam.GetRarityTpUp(mArmyParamData[i].paramRarityType);
					mBattleUnitWaitCalcMax[i] = mBattleCommonParam.GetRarityWaitCount(mArmyParamData[i].paramRarityType);
					mBattleSummonCost[i] = mArmyParamData[i].paramSummonCost;
					mBattleCardCost[i] = mBattleSummonCost[i];
				}
				else
				{
					mBattleTpUpCost[i] = 0;
					mBattleSummonCost[i] = 0;
					mBattleCardCost[i] = 0;
				}
			}
			
			// ドロップリストの初期化
			for(int i=0; i<MAX_DROP_TYPE; ++i)
			{
				mItemIndexList[i] = 0;
				mBadgeIndexList[i] = 0;
				mItemRarityList[i] = 0;
				mBadgeRarityList[i] = 0;
				mItemElementList[i] = 0;
				mBadgeElementList[i] = 0;
				mItemNameList[i] = string.Empty;
				mBadgeNameList[i] = string.Empty;
				mItemEfficacyList[i] = string.Empty;
				mBadgeEfficacyList[i] = string.Empty;
			}
			
			for(int i=0; i<MAX_DRAW_DROP; ++i)
			{
				mDrawDropRarity[i] = 0;
				mDropNumList[i] = 0;
				mDropBadgeFlag[i] = false;
			}
			
			// Resets the speed to normal before the option flags below may double it.
			mBattleTimeScale = 1.0f;
			Application.targetFrameRate = MAP_UNIT_MAX;
			Time.timeScale = mBattleTimeScale;
			
			// The tutorial check also sets mBattleTutorialFlag, which skips the start request in
			// SetStartOrder and blocks the Escape and pause-menu handling.
			if(Global.Get_TutorialPhase() == Global.TUTORIAL_STATE.BATTLE || dataContainer.QuestInfo.category == Global.QUEST_CATEGORY_TUTORIAL )
			{
				mBattleTutorialFlag = true;
				GameObject prefab = Resources.Load( "OnRom/BattleData/BattleTutorial/TutorialMixPanel" ) as GameObject;
				GameObject MixPanel = (GameObject)Instantiate(prefab, new Vector3(0,0,0),Quaternion.identity);
				MixPanel.transform.parent = mUICamera.transform;
				MixPanel.transform.localPosition = new Vector3(0,0,0);
				MixPanel.transform.localScale = new Vector3(1,1,1);
				MixPanel.transform.GetComponent<BattleTutorialMix>().mBattleManager = this;
				MixPanel.transform.GetComponent<BattleTutorialMix>().mUiCamera = mUICamera;			
				mPlayerUnit[4].SetFriendUnitFlag(false);
			}

			// COLLABO_EFFECT
			if(mBattleRoot.mCollaboID != -1)
			{
				mContinueChrObj.SetActive(false);
				mMenuChrObj.SetActive(false);
				mResultChrObj.SetActive(false);
				mLvUpChrObj.SetActive(false);
				
				mContinueCollaboObj.sprite2D = mBattleRoot.mCollaboChr.sprite2D;
				mContinueCollaboObj.MakePixelPerfect();
				mContinueCollaboObj.gameObject.SetActive(true);

				mMenuCollaboObj.sprite2D = mBattleRoot.mCollaboChr.sprite2D;
				mMenuCollaboObj.MakePixelPerfect();
				mMenuCollaboObj.gameObject.SetActive(true);
				
				mResultCollaboObj.sprite2D = mBattleRoot.mCollaboChr.sprite2D;
				mResultCollaboObj.MakePixelPerfect();
				mResultCollaboObj.gameObject.SetActive(true);

				mLvUpCollaboObj.sprite2D = mBattleRoot.mCollaboChr.sprite2D;
				mLvUpCollaboObj.MakePixelPerfect();
				mLvUpCollaboObj.gameObject.SetActive(true);

				mAudioManager.mVoiceClip[Common.CUT_IN_BOSS_VOICE_INDEX] = mBattleRoot.mCollaboSe0;
				mAudioManager.mVoiceClip[Common.CUT_IN_BOSS_GET_VOICE_INDEX] = mBattleRoot.mCollaboSe1;
			}
			
			// SUBJUGATION_TIMER
			if(mSubjugationFlag == true)
			{
				mTimeManager.SetMaxTime(dataContainer.QuestInfo.timelimit);
				mTimeManager.SetReverseFlag(true);
			}
						
			// OPTION_DATA
			for(int i=0; i<mPlayerCard.Length; ++i)
			{
				mPlayerCard[i].gameObject.SetActive(true);
			}
			
			// The auto-battle option maps to manual mode being off. Tutorial battles then force
			// manual, quick speed and skill skip all off, whatever the options say.
			if(MyPageData.m_BattleAuto == true)
			{
				SetGameManualFlag(false);
			}
			else
			{
				SetGameManualFlag(true);
			}

			SetGameQuickFlag(MyPageData.m_BattleSpeed);
			SetSkillSkipFlag(MyPageData.m_BattleSkillEffect);
			
			if(Global.Get_TutorialPhase() == Global.TUTORIAL_STATE.BATTLE || dataContainer.QuestInfo.category == Global.QUEST_CATEGORY_TUTORIAL )
			{
				SetGameManualFlag(false);
				SetGameQuickFlag(false);
				SetSkillSkipFlag(false);
			}
		}
		
		// Update is called once per frame
		private void Update ()
		{
			// Taps make a click particle except during a skill production. On Android and in the
			// Windows editor, Escape (the Android back key) closes the topmost open dialog in the
			// order tested below, and falls back to opening the battle menu.
			if(mBattleSkillFlag == false)
			{
				if(BattleInput.GetTouchDown(0) == true)
				{
					mEffManagerScript.OneShotUIParticle(Common.PAR_EVENT_CLICK_EFFECT_ID, BattleInput.GetPositionX(0), BattleInput.GetPositionY(0), true);
				}
	
				if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
				{
					if(IsTutorialFlag() == false && mAlertFlag == false)
					{
						if(Input.GetKeyUp(KeyCode.Escape))
						{
							if(mMenuSelectObj.activeSelf == true)
							{
								mAudioManager.PlaySe(Common.SE_ARMY_SELECT_1_INDEX);
								mMenuSelectObj.SetActive(false);
								SetGamePauseFlag(false);
							}
							else
							if(mLastSelectObj.activeSelf == true)
							{
								mLastSelectObj.GetComponent<LastSelectMenu>().OnEscapePress();
							}
							else
							if(mSkillMenuSelect.gameObject.activeSelf == true)
							{
								mSkillMenuSelect.SetPressNo();
							}
							else
							if(mContinueSelectObj.activeSelf == true)
							{
								mContinueSelectObj.GetComponent<ContinueMenu>().OnEscapePress();
							}
							else
							if(mContinueCheckObj.activeSelf == true)
							{
								if(IsConnectWait() == false)
								{
									CommonUIRoot.Instance.isFront = true;
									mAudioManager.PlaySe(Common.SE_ARMY_SELECT_1_INDEX);
									mJewelSelectObj.SetActive(true);
									mContinueCheckObj.SetActive(false);
								}
							}
							else
							if(mJewelSelectObj.activeSelf == true)
							{
								// Going back from the jewel panel waits for any pending request,
								// the shop check flag, and no other popup being open, so it cannot
								// close underneath a dialog still in use.
								if(IsConnectWait() == false && MyPageData.m_IsShopJuelCheck == true && PopupBase.PopupBaseTotal() == 0)
								{
									mAudioManager.PlaySe(Common.SE_ARMY_SELECT_1_INDEX);
									mContinueSelectObj.SetActive(true);
									mJewelSelectObj.SetActive(false);
									CommonUIRoot.Instance.isFront = false;
								}
							}
							else
							if(mFriendSelectObj.activeSelf == true)
							{
								mFriendSelectObj.GetComponent<FriendSelect>().OnEscapePress();
							}
							else
							if(mFriendErrorCheckObj.activeSelf == true)
							{
								mBtnFriendErrorCheck.OnEscapePress();
							}
							else
							{
								mBtnMenu.OnEscapePress();
							}
						}
					}
				}
			}
			
			// Drives the shared request queue one step per frame while a connection is active. The
			// server calls below only make progress because of this pump.
			if(dataContainer.Connecting == true)
			{
				if(dataContainer.Cm.update())
				{
					// ERROR
				}
			}
			
			// Once the start request has succeeded, skill sound bundles keep loading and each
			// finished block is copied into the skill audio manager: the boss block once, and each
			// player's block once, tracked per player.
			if(mSkillSeLoadFlag == false && mStartConnectFlag == true)
			{
				// SKILL_SE
				mBattleRoot.LoadBundleSeUpdate();
				
				if(mBattleRoot.mSeBossEnd == true && mSkillSeBossEnd == false)
				{
					if(mBattleRoot.mSeBossMax > 0)
					{
						for(int i=0; i<mBattleRoot.mSeBossMax; ++i)
						{
							mSkillAudioManager.mSeClip[mBattleRoot.mSeBossStartID+i] = mBattleRoot.mSkillClip[mBattleRoot.mSeBossStartID+i];
						}
					}
					mSkillSeBossEnd = true;
				}
				
				for(int i=0; i<Common.PLAYER_MAX; ++i)
				{
					if(mBattleRoot.mSePlayerEnd[i] == true && mSkillSePlayerEnd[i] == false)
					{
						if(mBattleRoot.mSePlayerMax[i] > 0)
						{
							for(int j=0; j<mBattleRoot.mSePlayerMax[i]; ++j)
							{
								mSkillAudioManager.mSeClip[mBattleRoot.mSePlayerStartID[i]+j] = mBattleRoot.mSkillClip[mBattleRoot.mSePlayerStartID[i]+j];
							}
						}
						mSkillSePlayerEnd[i] = true;
					}
				}
				
				if(mBattleRoot.mLoadSkillSeDataFlag == true)
				{
					mSkillSeLoadFlag = true;
				}
			}
			
			// The helper loader runs only in clan and matchless modes, outside skill productions,
			// and until a result is decided.
			if(mGvGModeFlag == true || mMatchlessModeFlag == true)
			{
				if(mBattleSkillFlag == false)
				{
					if(mBattleResult == eRESULT_TYPE.eNO_RESULT)
					{
						CheckUnitLoad();
					}
				}
			}
		}
		
		/// <summary>
		/// Summon waits and skill points tick per fixed step, not per second. For example, a card
		/// with a wait of 30 becomes usable after 30 unpaused steps once the timer runs, and a
		/// skill gauge fills by one point per step until its maximum.
		/// </summary>
		private void FixedUpdate()
		{
			if(mBattlePauseFlag == false)
			{
				if(mBattleStartTimeFlag == true)
				{
					if(mTimeManager.IsStartFlag() == true)
					{
						// SUMMON_WAIT
						for(int i=0; i<Common.PLAYER_MAX; ++i)
						{
							if(mBattleUnitWait[i] > 0)
							{
								mBattleUnitWait[i] -= 1;
							}
							
							if(mPlayerUnit[i].GetHp() > 0 && mBattleRoot.mPlayerSkillParam[i].paramCost > 0)
							{
								// SKILL_POINT
								++mBattleSkillPoint[i];
								if(mBattleSkillPoint[i] > mBattleSkillPointMax[i])
								{
									mBattleSkillPoint[i] = mBattleSkillPointMax[i];
								}
							}
						}
					}
				}
			}
			
			// In clan mode, asks the server for rescue answers every Common.GVG_RESCUE_TIME of
			// battle time. It does not poll again while a previous poll is pending.
			if(mGvGModeFlag == true)
			{
				if(mBattleStartFlag == true)
				{
					if(mTimeManager.IsStartFlag() == true)
					{
						if(mRescueConnectWaitFlag == false)
						{
							if(mBattleGvGRescueTime+Battle.Common.GVG_RESCUE_TIME <= mTimeManager.GetFloatTime())
							{
								CheckRescue();
								mBattleGvGRescueTime = mTimeManager.GetFloatTime();
							}
						}
					}
				}
			}
			
			// After the shake deadline set by AddDamage, any leftover vertical offset is cleared
			// and the shake tween stopped. During the shake, the shake object's y is copied onto
			// the panel each step, except while a skill production controls the panel.
			if(mDamageShakeTime < mTimeManager.GetFloatTime() && mBattleSkillFlag == false)
			{
				if(Mathf.Abs(mPanelMainObj.transform.localPosition.y) > 0.01f || Mathf.Abs(mShakeObj.transform.localPosition.y) > 0.01f)
				{
					// Shake
					iTween.Stop(mShakeObj);
					mShakeObj.transform.localPosition = new Vector3(0f, 0f, 0f);
					mPanelMainObj.transform.localPosition = new Vector3(mPanelMainObj.transform.localPosition.x, 0f, mPanelMainObj.transform.localPosition.z);
				}
			}
			else
			{
				// PanelPos
				Vector3 setPos = mPanelMainObj.transform.localPosition;
				// Shake
				if(mBattleSkillFlag == false)
				{
					setPos.y = mShakeObj.transform.localPosition.y;
				}
				// PanelPos
				mPanelMainObj.transform.localPosition = setPos;
			}
			
			// Matchless waves advance on kill counts and all other modes on a timer.
			if(mMatchlessModeFlag == true)
			{
				UpdateWaveEnemy();
			}
			else
			{
				UpdateWaveEnemyTime();
			}
			// CalcHitEnableUnit must run before CalcMapHitUnit, which builds the tile buckets from
			// the id lists it has just written.
			mSkillProductionManager.Update();
			CalcStatePoint();
			CalcHitEnableUnit();
			CalcMapHitUnit();
			CalcSkillCombo();
		}
		
		/// <summary>
		/// Each active matchless wave banner is moved by the negated panel offset, so it stays
		/// fixed on screen while the map scrolls. It is hidden once its animation has played
		/// through or a skill production starts.
		/// </summary>
		void LateUpdate()
		{
			if(mMatchlessModeFlag == true)
			{
				if(mWave1stObj.activeSelf == true)
				{
					if(mBattleSkillFlag == false)
					{
						mWave1stObj.transform.localPosition = -tPanelMain.localPosition;

						AnimatorStateInfo tInfo = mWave1stAnimator.GetCurrentAnimatorStateInfo(0);
						if(tInfo.normalizedTime >= 1.0f)
						{
							mWave1stObj.SetActive(false);
						}
					}
					else
					{
						mWave1stObj.SetActive(false);
					}
				}

				if(mWave2ndObj.activeSelf == true)
				{
					if(mBattleSkillFlag == false)
					{
						mWave2ndObj.transform.localPosition = -tPanelMain.localPosition;

						AnimatorStateInfo tInfo = mWave2ndAnimator.GetCurrentAnimatorStateInfo(0);
						if(tInfo.normalizedTime >= 1.0f)
						{
							mWave2ndObj.SetActive(false);
						}
					}
					else
					{
						mWave2ndObj.SetActive(false);
					}
				}

				if(mWaveFinalObj.activeSelf == true)
				{
					if(mBattleSkillFlag == false)
					{
						mWaveFinalObj.transform.localPosition = -tPanelMain.localPosition;

						AnimatorStateInfo tInfo = mWaveFinalAnimator.GetCurrentAnimatorStateInfo(0);
						if(tInfo.normalizedTime >= 1.0f)
						{
							mWaveFinalObj.SetActive(false);
						}
					}
					else
					{
						mWaveFinalObj.SetActive(false);
					}
				}
			}
		}

		/// <summary>
		/// Kill-driven waves: when the kills in the current wave reach that wave's enemy count, the
		/// wave index advances, the kill counter resets and every enemy is told the new wave. For
		/// example, with 5 enemies in wave 0, the fifth kill moves the battle to wave 1.
		/// </summary>
		private void UpdateWaveEnemy()
		{
			if(mBattleStartTimeFlag == true && mBattleContinueFlag == false && mBattleSkillFlag == false)
			{
				if(mBattleResult == eRESULT_TYPE.eNO_RESULT)
				{
					if(mNextWaveEnemy[mNowWave] != 0)
					{
						if(mNextWaveEnemy[mNowWave] == mCountCrushing)
						{
							++mNowWave;
							mCountCrushing = 0;
							for(int i=0; i<mCountEnemy; i++)
							{
								mEnemyUnit[i].ReinforcementEnemy(mNowWave);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Timed waves. With a 20-second interval and the battle starting at time 0, the first
		/// release is at 20 and the next at 40. Adding the interval instead of resetting from the
		/// current time keeps the schedule, so after a long stall the step catches up one wave at a
		/// time.
		/// </summary>
		private void UpdateWaveEnemyTime()
		{
			if(mBattleStartTimeFlag == true && mBattleContinueFlag == false && mBattleSkillFlag == false)
			{
				if(mBattleResult == eRESULT_TYPE.eNO_RESULT)
				{
					if(mNextWaveEnemy[mNowWave] != 0)
					{
						if(mBattleWaveUpdateTime <= mTimeManager.GetFloatTime())
						{
							mBattleWaveUpdateTime += mNextWaveTime;
							++mNowWave;
							mCountCrushing = 0;
							for(int i=0; i<mCountEnemy; i++)
							{
								mEnemyUnit[i].ReinforcementEnemy(mNowWave);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Restarts the countdown to the next timed wave from the current timer value.
		/// </summary>
		public void ResetWaveEnemyTime()
		{
			mBattleWaveUpdateTime = mTimeManager.GetFloatTime() + mNextWaveTime;
		}

		private void CharacterUnitAliveSort()
		{
			
		}

		/// <summary>
		/// Remaining-enemy display. With 30 wave enemies, 12 killed, and 1 boss still alive, it
		/// shows 19.
		/// </summary>
		private void CalcStatePoint()
		{
			int nNum = (mCountWaveMaxEnemy - mCountCrushingEnemy) + (mCountBoss - mCountCrushingBoss);
			mEnemyScoreManager.SetScore(nNum);
			
			mSpScoreManager.SetScore(mCountCost);
		}
		
		// 当たり判定可能なユニットの配列の作成
		public void CalcHitEnableUnit ()
		{
			// The five lists are rebuilt from zero on every call. An enemy goes into either the
			// hit list or, when it cannot be hit but is alive and on screen, the screen list,
			// never both. Skill productions freeze the lists as they were.
			if(mBattleSkillFlag == false)
			{
				mPlayerHitEnableCount = 0;
				mEnemyHitEnableCount = 0;
				mEnemyScreenEnableCount = 0;
				mGeneralHitEnableCount = 0;
				mBossHitEnableCount = 0;
				
				for (int i = 0; i < mCountPlayer; i++)
				{
					if (mPlayerUnit[i].GetHitEnable() == true)
					{
						mPlayerHitEnableID[mPlayerHitEnableCount] = i;
						mPlayerHitEnableCount++;
					}
				}
				
				for (int i = 0; i < mCountEnemy; i++)
				{
					if (mEnemyUnit[i].GetHitEnable() == true)
					{
						mEnemyHitEnableID[mEnemyHitEnableCount] = i;
						mEnemyHitEnableCount++;
					}
					else
					if(mEnemyUnit[i].GetHp() > 0 && mEnemyUnit[i].GetScreenEnable() == true)
					{
						mEnemyScreenEnableID[mEnemyScreenEnableCount] = i;
						mEnemyScreenEnableCount++;
					}
				}
				
				for (int i = 0; i < mCountGeneral; i++)
				{
					if (mGeneralUnit[i].GetHitEnable() == true)
					{
						mGeneralHitEnableID[mGeneralHitEnableCount] = i;
						mGeneralHitEnableCount++;
					}
				}
				
				for (int i = 0; i < mCountBoss; i++)
				{
					if (mBossUnit[i].GetHitEnable() == true)
					{
						mBossHitEnableID[mBossHitEnableCount] = i;
						mBossHitEnableCount++;
					}
				}
			}
		}
		
		// マップに配置されたユニットの配列の作成
		private void CalcMapHitUnit ()
		{
			// Sorts the hit-enabled player and enemy ids into per-tile buckets. A tile keeps at
			// most MAP_UNIT_MAX units of each side, and extra units are left out of that tile's
			// bucket for the step. GetMapNo must return a tile below mMapTipMax, and CreateMapList
			// must have run first.
			if(mBattleSkillFlag == false)
			{
				int nNo;
				
				for (int i = 0; i < mMapTipMax; i++)
				{
					mMapPlayerCount[i] = 0;
					mMapEnemyCount[i] = 0;
				}
				
				nNo = -1;
				for (int i = 0; i < mPlayerHitEnableCount; i++)
				{
					nNo = mPlayerUnit[mPlayerHitEnableID[i]].GetMapNo();
					if(mMapPlayerCount[nNo] < MAP_UNIT_MAX)
					{
						mMapPlayerID[nNo,mMapPlayerCount[nNo]] = mPlayerHitEnableID[i];
						mMapPlayerCount[nNo]++;
					}
				}
				
				for (int i = 0; i < mEnemyHitEnableCount; i++)
				{
					nNo = mEnemyUnit[mEnemyHitEnableID[i]].GetMapNo();
					if(mMapEnemyCount[nNo] < MAP_UNIT_MAX)
					{
						mMapEnemyID[nNo,mMapEnemyCount[nNo]] = mEnemyHitEnableID[i];
						mMapEnemyCount[nNo]++;
					}
				}
			}
		}

		/// <summary>
		/// Once the combo deadline passes, every cast flag is cleared and the count and rate go
		/// back to table entry 0.
		/// </summary>
		private void CalcSkillCombo()
		{
			if(mBattleSkillComboCount > 0)
			{
				if(mBattleSkillComboTime < mTimeManager.GetFloatTime())
				{
					for(int i=0; i<Common.PLAYER_MAX; ++i)
					{
						mBattleSkillComboFlag[i] = false;
					}
					
					mBattleSkillComboCount = 0;
					mBattleSkillComboTime = 0.0f;
					mBattleSkillComboRate = BattleSkill.SKILL_COMBO_RATE_TBL[mBattleSkillComboCount];
				}
			}
		}

		/// <summary>
		/// Starting the battle sets the baselines for the elapsed time, the next timed wave and the
		/// rescue polling. GameStartTime sets the same baselines but only the first time.
		/// </summary>
		public void SetGameStartFlag(bool bSet)
		{
			mBattleStartFlag = bSet;
			if(mBattleStartFlag == true)
			{
				mBattleElapsedTime = mTimeManager.GetFloatTime();
				mBattleWaveUpdateTime = mBattleElapsedTime + mNextWaveTime;
				mBattleGvGRescueTime = mTimeManager.GetFloatTime();
			}
		}
		
		public bool GetGameStartFlag()
		{
			return mBattleStartFlag;
		}

		public bool IsGameStartInitEnd()
		{
			return mBattleStartInitEndFlag;
		}

		public void GameStartTime()
		{
			if(mBattleStartTimeFlag == false)
			{
				mBattleStartTimeFlag = true;
				
				mBattleElapsedTime = mTimeManager.GetFloatTime();
				mBattleWaveUpdateTime = mBattleElapsedTime + mNextWaveTime;
				mBattleGvGRescueTime = mTimeManager.GetFloatTime();
			}
		}
		
		public bool GetGameStartTimeFlag()
		{
			return mBattleStartTimeFlag;
		}
		
		/// <summary>
		/// Pausing stops all scaled time and cancels any running shake. Unpausing restores the
		/// current speed, 1 or 2, chosen by SetGameQuickFlag.
		/// </summary>
		public void SetGamePauseFlag(bool bSet)
		{
			mBattlePauseFlag = bSet;
			if(mBattlePauseFlag == true)
			{
				// Shake
				iTween.Stop(mShakeObj);
				mShakeObj.transform.localPosition = new Vector3(0f, 0f, 0f);
				mDamageShakeTime = 0.0f;
				Time.timeScale = 0;
			}
			else
			{
				Time.timeScale = mBattleTimeScale;
			}
		}
		
		public bool GetGamePauseFlag()
		{
			return mBattlePauseFlag;
		}
		
		/// <summary>
		/// Highlights or restores the colours of the units in the lists from the latest
		/// CalcHitEnableUnit. The true and false calls should see the same lists so that every
		/// KeepColor has a matching ReturnColor.
		/// </summary>
		public void SetGameSkillMenuFlag(bool bSet)
		{
			mBattleSkillMenuFlag = bSet;
			if(mBattleSkillMenuFlag == true)
			{
				for (int i = 0; i < mPlayerHitEnableCount; i++)
				{
					int nID = mPlayerHitEnableID[i];
					mPlayerUnit[nID].KeepColor();
				}
				for (int i = 0; i < mEnemyHitEnableCount; i++)
				{
					int nID = mEnemyHitEnableID[i];
					mEnemyUnit[nID].KeepColor();
				}
				for (int i = 0; i < mEnemyScreenEnableCount; i++)
				{
					int nID = mEnemyScreenEnableID[i];
					mEnemyUnit[nID].KeepColor();
				}
				for (int i = 0; i < mBossHitEnableCount; i++)
				{
					int nID = mBossHitEnableID[i];
					mBossUnit[nID].KeepColor();
				}
			}
			else
			{
				for (int i = 0; i < mPlayerHitEnableCount; i++)
				{
					int nID = mPlayerHitEnableID[i];
					mPlayerUnit[nID].ReturnColor();
				}
				for (int i = 0; i < mEnemyHitEnableCount; i++)
				{
					int nID = mEnemyHitEnableID[i];
					mEnemyUnit[nID].ReturnColor();
				}
				for (int i = 0; i < mEnemyScreenEnableCount; i++)
				{
					int nID = mEnemyScreenEnableID[i];
					mEnemyUnit[nID].ReturnColor();
				}
				for (int i = 0; i < mBossHitEnableCount; i++)
				{
					int nID = mBossHitEnableID[i];
					mBossUnit[nID].ReturnColor();
				}
			}
		}
		
		public bool GetGameMoveStopFlag()
		{
			return mBattleMoveStopFlag;
		}
		
		public void SetGameMoveStopFlag(bool bSet)
		{
			mBattleMoveStopFlag = bSet;
		}
		
		public bool GetGameSkillMenuFlag()
		{
			return mBattleSkillMenuFlag;
		}
		
		public void SetGameSkillFlag(bool bSet)
		{
			mBattleSkillFlag = bSet;
		}
		
		public bool GetGameSkillFlag()
		{
			return mBattleSkillFlag;
		}
		
		/// <summary>
		/// While paused, only the stored speed changes, and SetGamePauseFlag applies it when the
		/// game resumes.
		/// </summary>
		public void SetGameQuickFlag(bool bSet)
		{
			mBattleQuickFlag = bSet;
			
			if(mBattleQuickFlag == false)
			{
				mBattleTimeScale = 1.0f;
			}
			else
			{
				mBattleTimeScale = 2.0f;
			}
			
			if(mBattlePauseFlag == false)
			{
				Time.timeScale = mBattleTimeScale;
			}
		}

		public void SetFinishEndTimeScale()
		{
			Time.timeScale = 0.35f;
		}
		
		public bool GetGameQuickFlag()
		{
			return mBattleQuickFlag;
		}
		
		/// <summary>
		/// Only the switch from auto to manual tells units to go manual, and only living deck units
		/// receive it, not clan or helper units. Setting true again or switching back to false
		/// changes only the flag.
		/// </summary>
		public void SetGameManualFlag(bool bSet)
		{
			if(mBattleManualFlag == false)
			{
				if(bSet == true)
				{
					for(int i=0; i<mCountPlayer; ++i)
					{
						if(mPlayerUnit[i].GetGvGUnitFlag() == false)
						{
							if(mPlayerUnit[i].GetHp() > 0)
							{
								mPlayerUnit[i].SetManual();
							}
						}
					}
				}
			}
			mBattleManualFlag = bSet;
		}
		
		public bool GetGameManuaFlag()
		{
			return mBattleManualFlag;
		}

		public void SetSkillSkipFlag(bool bSet)
		{
			mBattleSkillSkipFlag = bSet;
		}
		
		public bool GetSkillSkipFlag()
		{
			return mBattleSkillSkipFlag;
		}

		public void SetContinueFlag(bool bSet)
		{
			mBattleContinueFlag = bSet;
		}
		
		public bool GetContinueFlag()
		{
			return mBattleContinueFlag;
		}

		public void SetMapCreatedFlag(bool bSet)
		{
			mBattleMapCreated = bSet;
		}

		public bool GetMapCreatedFlag()
		{
			return mBattleMapCreated;
		}

		public void SetBossEnd(bool bSet)
		{
			mBossEnd = bSet;
		}

		public bool GetBossEnd()
		{
			return mBossEnd;
		}

		public Transform GetPanelMainTransform()
		{
			return tPanelMain;
		}
		
		public GameObject GetContinueObj()
		{
			return mContinueSelectObj;
		}
		
		public GameObject GetContinueCheckObj()
		{
			return mContinueCheckObj;
		}
		
		public GameObject GetJewelSelectObj()
		{
			return mJewelSelectObj;
		}
		
		public GameObject GetResultObj()
		{
			return mResultMenuObj;
		}

		public GameObject GetUnitLevelUpObj()
		{
			return mUnitLevelUpObj;
		}

		public GameObject GetMenuObj()
		{
			return mMenuSelectObj;
		}

		public GameObject GetLastSelectObj()
		{
			return mLastSelectObj;
		}

		public GameObject GetFriendSelectObj()
		{
			return mFriendSelectObj;
		}
		
		public GameObject GetClearBackObj()
		{
			return mClearBackObj;
		}

		public GameObject GetIconObj()
		{
			return mIconObj;
		}
		
		public GameObject GetHpBarObj()
		{
			return mHpBarObj;
		}
		
		public GameObject GetIncomingObj()
		{
			return mIncomingObj;
		}
		
		public GameObject GetDamageObj()
		{
			return mDamageObj;
		}
		
		public GameObject GetBulletObj()
		{
			return mBulletObj;
		}
		
		public GameObject GetElementObj()
		{
			return mElementObj;
		}
		
		public GameObject GetEffectObj()
		{
			return mEffectObj;
		}
		
		public GameObject GetNameObj()
		{
			return mNameObj;
		}
		
		public GameObject GetHealObj()
		{
			return mHealObj;
		}
		
		public GameObject GetTargetObj()
		{
			return mTargetObj;
		}
		
		public GameObject GetSlowObj()
		{
			return mSlowObj;
		}
		
		public GameObject GetDarkObj()
		{
			return mDarkObj;
		}
		
		public GameObject GetBarrierObj()
		{
			return mBarrierObj;
		}
		
		public GameObject GetAtkUpObj()
		{
			return mAtkUpObj;
		}
		
		public GameObject GetAtkDownObj()
		{
			return mAtkDownObj;
		}
		
		public GameObject GetDefUpObj()
		{
			return mDefUpObj;
		}
		
		public GameObject GetDefDownObj()
		{
			return mDefDownObj;
		}
		
		public Camera GetMainCamera()
		{
			return mMainCamera;
		}
		
		public Camera GetUICamera()
		{
			return mUICamera;
		}

		public GameObject GetPanelMainObj()
		{
			return mPanelMainObj;
		}
		
		public GameObject GetUIPanelObj()
		{
			return mUIPanelObj;
		}

		// 指定座標・サイズにユニットが重なっているか判定する
		private bool CheckHitUnit(Vector2 vPos, float fRange)
		{
			// Both circles use fRange as radius, so with the 32 radius from GetSummonUnitPos a
			// point counts as taken when a player or enemy centre lies within about 64. Generals
			// and bosses are not tested.
			float t = 0;
			
			for (int i = 0; i < mPlayerHitEnableCount; i++)
			{
				int nID = mPlayerHitEnableID[i];
				if (CollisionUtil.FastCircleCircleIntersect(vPos, fRange, mPlayerUnit[nID].GetNowPosition(), fRange, out t))
				{
					return true;
				}
			}
			
			for (int i = 0; i < mEnemyHitEnableCount; i++)
			{
				int nID = mEnemyHitEnableID[i];
				if (CollisionUtil.FastCircleCircleIntersect(vPos, fRange, mEnemyUnit[nID].GetNowPosition(), fRange, out t))
				{
					return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// Tries positions in a fixed order with a 64 step (S) around the point (X, Y): first
		/// (X,Y), then (X,Y+S) and (X,Y-S), then (X-S, Y±S), then (X-2S, Y±S), and then (X-3S, Y)
		/// twice. It returns the first free one, or the last one tried if every position is taken.
		/// </summary>
		private Vector2 GetSummonUnitPos(float fX, float fY)
		{
			Vector2 vGetPos = new Vector2(fX, fY);
			Vector2 vSummonPos;
			vSummonPos = new Vector2();
			
			int nHeiNum = 0;
			bool bPlusFlag = true;
			float fRange = (SUMMON_UNIT_SIZE*0.5f);
			
			for (int x = 0; x < SUMMON_UNIT_WID_MAX; ++x)
			{
				vSummonPos.x = vGetPos.x - (SUMMON_UNIT_SIZE * x);
				nHeiNum = 0;
				bPlusFlag = true;
				
				for (int y = 0; y < SUMMON_UNIT_HEI_MAX; ++y)
				{
					if (x == 0 && y == 0)
					{
						// 最初はセットする位置そのものなのでチェックしない
						vSummonPos.y = vGetPos.y;
					}
					else
					{
						if (y == 0) continue;	// 上か下のチェックなので中央は飛ばす
						
						if (x != (SUMMON_UNIT_WID_MAX-1))
						{
							if (bPlusFlag == true)
							{
								nHeiNum++;
								vSummonPos.y = vGetPos.y + (SUMMON_UNIT_SIZE * nHeiNum);
								bPlusFlag = false;
							}
							else
							{
								vSummonPos.y = vGetPos.y - (SUMMON_UNIT_SIZE * nHeiNum);
								bPlusFlag = true;
							}
						}
						else
						{
							// 最後の列は中央のみ行きたいのでここで抜ける
							vSummonPos.y = vGetPos.y;
						}
					}
					
					
					// この座標にセット出来るかを判定
					if (!CheckHitUnit(vSummonPos, fRange))
					{
						return vSummonPos;
					}
				}
			}
			
			return vSummonPos;
		}

		/// <summary>
		/// Restores the level and cost saved by ResetUnitLevel. A saved value of 0 means nothing
		/// was saved, so level 1 and the first summon cost are used. The summon wait is cleared.
		/// </summary>
		public void SummonAliveUnit(int nID)
		{
			mBattleUnitWait[nID] = 0;
			
			if(mLastBattleCardLv[nID] == 0)
			{
				mLastBattleCardLv[nID] = 1;
			}
			
			if(mLastBattleCardCost[nID] == 0)
			{
				mLastBattleCardCost[nID] = mBattleSummonCost[nID];
			}
			
			mBattleCardLv[nID] = mLastBattleCardLv[nID];
			mBattleCardCost[nID] = mLastBattleCardCost[nID];
			
			mPlayerUnit[nID].ResetLastLevel();
			
			mPlayerUnit[nID].SummonAgain();
		}

		/// <summary>
		/// mCardId must hold a valid card index from SetSelectCard. With 300 SP and a card cost of
		/// 100, the unit is placed at a free spot, SP drops to 200, and the card's cost becomes its
		/// level-up cost. Failing the wait check also clears the selection, but failing the cost
		/// check keeps it.
		/// </summary>
		public bool SummonUnit(float fMapPosX, float fMapPosY)
		{
			// BATTLE_WAIT
			if(mBattleUnitWait[mCardId] > 0)
			{
				SetSelectCard(-1);
				return false;
			}

			int nCost = mCountCost;
			if(nCost >= mBattleCardCost[mCardId])
			{
				Vector2 vSummonPos = GetSummonUnitPos(fMapPosX, fMapPosY);
			
				nCost -= mBattleCardCost[mCardId];
				mCountCost = nCost;
				mPlayerUnit[mCardId].SetNowPosition(vSummonPos);
				mPlayerUnit[mCardId].SummonAgain();
				mBattleCardCost[mCardId] = mBattleTpUpCost[mCardId];
				SetSelectCard(-1);
				mGeneralUnit[0].SetSummonAnim();
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Places a helper near the left edge of the current view, 360 left of the panel's scrolled
		/// origin at height 28, and counts it as active against the limit used in CheckUnitLoad.
		/// </summary>
		public void GvGSummonUnit(int nID)
		{
			Vector2 vSummonPos = GetSummonUnitPos(-tPanelMain.localPosition.x-360f, 28f);
			
			mPlayerUnit[nID].SetNowPosition(vSummonPos);
			mPlayerUnit[nID].SummonAgain();
			++mGvGActiveUnit;
		}

		/// <summary>
		/// Moves every hit-enabled player unit back to the summon area. Each call to
		/// GetSummonUnitPos sees the units already moved, so they spread over the grid.
		/// </summary>
		public void ResetSummonPoint()
		{
			SetSelectCard(-1);
			
			for (int i = 0; i < mPlayerHitEnableCount; i++)
			{
				Vector2 vSummonPos = GetSummonUnitPos(-tPanelMain.localPosition.x-360f, 28f);
				mPlayerUnit[mPlayerHitEnableID[i]].SetNowPosition(vSummonPos);
			}
		}
		
		public void SetSelectCard(int cardId)
		{
			mCardId = cardId;
		}
		
		public int GetCardID()
		{
			return mCardId;
		}
		
		public void SetCardSkillID(int cardId)
		{
			mCardSkillID = cardId;
		}
		
		public int GetCardSkillID()
		{
			return mCardSkillID;
		}
		
		public void SetListPoint(ArrayList list)
		{
			mListPoint.Add(list);
		}
		
		public ArrayList GetListPoint()
		{
			return mListPoint;
		}
		
		public void SetListPointPeak(ArrayList list)
		{
			mListPointPeak.Add(list);
		}
		
		public ArrayList GetListPointPeak()
		{
			return mListPointPeak;
		}
		
		public void SetListCircle(ArrayList list)
		{
			mListPointCircle.Add(list);
		}
		
		public ArrayList GetListCircle()
		{
			return mListPointCircle;
		}
		
		public void SetListStart(int[,] arr)
		{
			mPosOnMap = arr;
		}
		
		public int[,] GetListStart()
		{
			return mPosOnMap;
		}
		
		public void SetUnitMapAttribute(int[] attr)
		{
			mMapAttr = attr;
		}
		
		public int GetUnitMapAttribute(int map_no)
		{
			return mMapAttr[map_no];
		}

		public SkillProductionManager GetSkillProductionManager()
		{
			return mSkillProductionManager;
		}

		public BattleSkillDamage GetSkillDamage()
		{
			return mSkillDamage;
		}

		public float GetAffinityRate(eARMY_TYPE eMyArmy, eARMY_TYPE eTargetArmy)
		{
			return mUnitAffinity.GetAffinityRate(eMyArmy, eTargetArmy);
		}
		
		public int GetElementAffinityVal(eELEMENT_TYPE eMyElement, eELEMENT_TYPE eTargetElement)
		{
			return mElementAffinity.GetAffinityVal(eMyElement, eTargetElement);
		}

		public float GetUnitAttackRangeStartRate()
		{
			return mBattleCommonParam.GetUnitAttackRangeStartRate();
		}

		/// <summary>
		/// Returns ATTR_INVALID outside the limits between the upper-left and lower-right corners,
		/// where y grows upward. Inside, it converts to tile indices with y measured down from 320.
		/// With 64-pixel tiles, (200, 100) maps to x=3 and y=(320-100)/64=3.
		/// </summary>
		public int GetTouchMapAttribute ( float posX, float posY)
		{
			int retValue = BattleTouchMapAttr.ATTR_INVALID;
			Vector2 mStartScroll = mTileMap.GetPostRaceLimited(BattleRaceLimitedMap.MAP_RLIMITED_LU);
			Vector2 mEndScroll = mTileMap.GetPostRaceLimited(BattleRaceLimitedMap.MAP_RLIMITED_RD);
			
			{	
				if (mStartScroll.x > posX)
				{
					return retValue;
				}
				
				if (mEndScroll.x < posX)
				{
					return retValue;
				}
				
				if (mStartScroll.y < posY)
				{
					return retValue;
				}
				
				if (mEndScroll.y > posY)
				{
					return retValue;
				}
				
				int indexX = (int)(posX / mTileMap.GetTipWidth());
				int indexY = (int)(-(posY-320.0f) / mTileMap.GetTipHeight());
				
				retValue = mPosOnMap[indexX, indexY];
			}
			return retValue;
		}
		
		public void AddPlayerCount()
		{
			++mCountPlayer;
		}
		
		public int GetPlayerCount()
		{
			return mCountPlayer;
		}
		
		public void AddEnemyCount()
		{
			++mCountEnemy;
		}
		
		public int GetEnemyCount()
		{
			return mCountEnemy;
		}
			
		public void AddGeneralCount()
		{
			++mCountGeneral;
		}
		
		public int GetGeneralCount()
		{
			return mCountGeneral;
		}
		
		public void AddBossCount()
		{
			++mCountBoss;
		}
		
		public int GetBossCount()
		{
			return mCountBoss;
		}
			
		/// <summary>
		/// Valid only for indices below the matching Get...HitEnableCount of the current step.
		/// </summary>
		public int GetPlayerHitEnableID(int no){ return mPlayerHitEnableID[no]; }
		public int GetEnemyHitEnableID(int no){ return mEnemyHitEnableID[no]; }
		public int GetEnemyScreenEnableID(int no){ return mEnemyScreenEnableID[no]; }
		public int GetGeneralHitEnableID(int no){ return mGeneralHitEnableID[no]; }
		public int GetBossHitEnableID(int no){ return mBossHitEnableID[no]; }
		
		public int GetPlayerHitEnableCount(){ return mPlayerHitEnableCount; }
		public int GetEnemyHitEnableCount(){ return mEnemyHitEnableCount; }
		public int GetEnemyScreenEnableCount(){ return mEnemyScreenEnableCount; }
		public int GetGeneralHitEnableCount(){ return mGeneralHitEnableCount; }
		public int GetBossHitEnableCount(){ return mBossHitEnableCount; }
		
		public int GetPlayerHitMapID(int nMapNo, int nIndex){ return mMapPlayerID[nMapNo,nIndex]; }
		public int GetEnemyHitMapID(int nMapNo, int nIndex){ return mMapEnemyID[nMapNo,nIndex]; }
		
		public int GetPlayerHitMapCount(int nMapNo){ return mMapPlayerCount[nMapNo]; }
		public int GetEnemyHitMapCount(int nMapNo){ return mMapEnemyCount[nMapNo]; }
		
		public void AddWaveCount()
		{
			++mCountWave;
		}
		
		public int GetWaveCount()
		{
			return mCountWave;
		}
		
		/// <summary>
		/// Any player unit lost clears the "no unit lost" entry in the record payload.
		/// </summary>
		public void AddCrushingUnitCount()
		{
			++mCountCrushingUnit;
			mRecordUnitDead = true;
		}
		
		public int GetCrushingUnitCount()
		{
			return mCountCrushingUnit;
		}
		
		/// <summary>
		/// When no enemy is alive, the next timed wave is pulled in to at most GetMaxNextWaveTime
		/// away: with the release due at 50, the time now 30 and a maximum of 5, it moves to 35.
		/// The kill is then counted, and clearing every wave enemy and boss wins the battle.
		/// </summary>
		public void AddCrushingCount( bool bRare = false )
		{
			bool bWaveEnd = true;
			for(int i=0; i<mCountEnemy; ++i)
			{
				if(mEnemyUnit[i].GetHp() > 0)
				{
					bWaveEnd = false;
					break;
				}
			}
			
			if(bWaveEnd == true)
			{
				float fDiff = mBattleWaveUpdateTime - mTimeManager.GetFloatTime();
				if(fDiff > mBattleCommonParam.GetMaxNextWaveTime())
				{
					mBattleWaveUpdateTime = mTimeManager.GetFloatTime() + mBattleCommonParam.GetMaxNextWaveTime();
				}
			}
			
			if(mMatchlessModeFlag == true)
			{
				mMatKill++;
				if(bRare == true)
				{
					mMatRKill++;
				}
			}

			++mCountCrushing;
			++mCountCrushingEnemy;
			
			// Win condition, also checked in AddBossCrushingCount. Whichever of the two counts the
			// last kill is the one that calls SetBattleClear.
			if (mCountWaveMaxEnemy - mCountCrushingEnemy == 0
				&& mCountBoss - mCountCrushingBoss == 0)
			{
				SetBattleClear();
			}
		}
		
		public bool IsAllCrushingEnemy()
		{
			if (mCountWaveMaxEnemy - mCountCrushingEnemy == 0)
			{
				return true;
			}
			
			return false;
		}

		public int GetCrushingCount()
		{
			return mCountCrushing;
		}
		
		/// <summary>
		/// A boss kill counts as both a normal and a rare kill in matchless mode. Ending the battle
		/// from here also marks that a boss made the finish.
		/// </summary>
		public void AddBossCrushingCount()
		{
			++mCountCrushingBoss;
			if(mMatchlessModeFlag == true)
			{
				mMatKill++;
				mMatRKill++;
			}

			if (mCountWaveMaxEnemy - mCountCrushingEnemy == 0
				&& mCountBoss - mCountCrushingBoss == 0)
			{
				mFinishBossEnd = true;
				SetBattleClear();
			}
		}
		
		public int GetBossRump()
		{
			return mCountBoss - mCountCrushingBoss;
		}

		public void SetNextWaveEnemy(int wave, int enemy_num)
		{
			mNextWaveEnemy[wave] = enemy_num;
		}
		
		public int GetNextWaveEnemy(int wave)
		{
			return mNextWaveEnemy[wave];
		}

		public void SetNowWave(int bSet)
		{
			mNowWave = bSet;
		}

		public int GetNowWave()
		{
			return mNowWave;
		}
		
		/// <summary>
		/// Sums the per-wave counts over the first mCountWave waves, so SetNextWaveEnemy and
		/// AddWaveCount must be done before calling it.
		/// </summary>
		public void CalcWaveMaxEnemy()
		{
			mCountWaveMaxEnemy = 0;
			for (int i = 0; i < mCountWave; i++)
			{
				mCountWaveMaxEnemy += mNextWaveEnemy[i];
			}
		}
		
		public int GetWaveMaxEnemy()
		{
			return mCountWaveMaxEnemy;
		}

		public void AddRecordCrushingEnemy(int nKind)
		{
			mCountRecordEnemy[nKind]++;
		}

		public void AddSkillCrushingEnemy()
		{
			++mCountSkillCrushingEnemy;
		}
		
		/// <summary>
		/// Float division, so when no wave enemies are registered the result is NaN and no
		/// exception is thrown.
		/// </summary>
		public float GetAnnihilationRate()
		{
			float fAnni = (float)mCountCrushingEnemy / (float)mCountWaveMaxEnemy;
			return fAnni;
		}
		
		public PlayerUnit GetPlayerUnit(int id)
		{
			return mPlayerUnit[id];
		}
		
		public void SetEnemyUnit(int id, EnemyUnit enemy)
		{
			mEnemyUnit[id] = enemy;
		}
		
		public EnemyUnit GetEnemyUnit(int id)
		{
			return mEnemyUnit[id];
		}
		
		public void SetGeneralUnit(int id, GeneralUnit general)
		{
			mGeneralUnit[id] = general;
		}
		
		public GeneralUnit GetGeneralUnit(int id)
		{
			return mGeneralUnit[id];
		}
		
		public void SetBossUnit(int id, BossUnit boss)
		{
			mBossUnit[id] = boss;
		}
		
		public BossUnit GetBossUnit(int id)
		{
			return mBossUnit[id];
		}
		
		public void SetUnitWait(int nID)
		{
			mBattleUnitWait[nID] = mBattleUnitWaitCalcMax[nID];
		}
		
		public void SetSubbUnitWait(int nID)
		{
			--mBattleUnitWait[nID];
			if(mBattleUnitWait[nID] <= 0)
			{
				mBattleUnitWait[nID] -= 1;
			}
		}

		/// <summary>
		/// Saves the current level and cost for SummonAliveUnit, then drops the card back to level
		/// 1 and its first summon cost.
		/// </summary>
		public void ResetUnitLevel(int nID)
		{
			mLastBattleCardLv[nID] = mBattleCardLv[nID];
			mLastBattleCardCost[nID] = mBattleCardCost[nID];
			
			mBattleCardLv[nID] = 1;
			mBattleCardCost[nID] = mBattleSummonCost[nID];
			
			mPlayerUnit[nID].ResetLevel();
		}

		/// <summary>
		/// Spends the card's cost from SP. Below the level cap, the level rises and the cost grows
		/// by the level-up step: level 2 costing 150 with a step of 50 becomes level 3 costing 200.
		/// At the cap the SP is still spent, but the unit is told it is already at maximum.
		/// </summary>
		public bool SetUnitLevelUp(int nID)
		{
			int nLevel = mCountCost;
			if(nLevel >= mBattleCardCost[nID])
			{
				nLevel -= mBattleCardCost[nID];
				mCountCost = nLevel;
				mRecordAnimaUp = true;
				if(mBattleCardLv[nID] < MAP_UNIT_MAX)
				{
					mBattleCardLv[nID]++;
					mBattleCardCost[nID] += mBattleTpUpCost[nID];
					mPlayerUnit[nID].SetLevelUp(false);
				}
				else
				{
					mPlayerUnit[nID].SetLevelUp(true);
				}
				mGeneralUnit[0].SetAniUpAnim();
				return true;
			}
			return false;
		}
		
		public bool IsSummonUnit(int nID)
		{
			if(mPlayerUnit[nID].GetHp() > 0)
			{
				return true;
			}
			return false;
		}
		
		public float scaleCal ()
		{
			return mCameraMain.GetPosScale() * mCameraMain.GetCameraScaleReciprocal() * mCameraMain.GetCameraInitScale();
		}
		
		public float GetGameScale()
		{
			return (mCameraMain.GetGameScale());
		}
		
		public TileMap GetTileMap()
		{
			return mTileMap;
		}

		public BaseScrollMap GetBaseScrollMap()
		{
			return mBaseScrollMap;
		}
		
		/// <summary>
		/// Tile origin is x=0, y=320, with tile rows counted downward. MapNoToGamePos and CalcMapNo
		/// use the same convention.
		/// </summary>
		public void GamePosToMap (float fPosX, float fPosY, out int nMapX, out int nMapY)
		{
			nMapX = (int)(fPosX / mTileMap.GetTipWidth());
			nMapY = (int)(-(fPosY-320.0f) / mTileMap.GetTipHeight());
		}
		
		/// <summary>
		/// Returns the centre of the tile, with tiles numbered row by row. With a width of 10 and
		/// 64-pixel tiles, tile 23 is x=3, y=2, centred at (224, 160). CalcMapNo(224, 160) gives
		/// back 23.
		/// </summary>
		public void MapNoToGamePos (int nMapNo, out float fPosX, out float fPosY)
		{
			int nMapX = nMapNo % mTileMap.GetMapWidth();
			int nMapY = nMapNo / mTileMap.GetMapWidth();
			
			fPosX = nMapX * mTileMap.GetTipWidth();
			fPosY = -nMapY * mTileMap.GetTipHeight();
			fPosY += 320.0f;
			
			fPosX +=  (mTileMap.GetTipWidth() * 0.5f);
			fPosY -=  (mTileMap.GetTipHeight() * 0.5f);
		}
		
		public int CalcMapNo (float fPosX, float fPosY)
		{
			int nMapX = (int)(fPosX / mTileMap.GetTipWidth());
			int nMapY = (int)(-(fPosY-320.0f) / mTileMap.GetTipHeight());
			
			int nMapNo =  mTileMap.GetMapWidth() * nMapY + nMapX;
			
			return nMapNo;
		}

		public ScoreManager GetGjScoreManager()
		{
			return mGJScoreManager;
		}
		
		public ScoreManager GetYuniScoreManager()
		{
			return mYuniScoreManager;
		}
		
		public ScoreManager GetBadgeScoreManager()
		{
			return mBadgeScoreManager;
		}
		
		public ScoreManager GetItemScoreManager()
		{
			return mItemScoreManager;
		}
		
		public ScoreManager GetSpScoreManager()
		{
			return mSpScoreManager;
		}
		
		public ScoreManager GetEnemyScoreManager()
		{
			return mEnemyScoreManager;
		}
		
		public EffectManager_Script GetEffectManager()
		{
			return mEffManagerScript;
		}
		
		public AudioManager GetAudioManager()
		{
			return mAudioManager;
		}

		public AudioManager GetSkillAudioManager()
		{
			return mSkillAudioManager;
		}

		public AudioManager GetAtkSeAudioManager()
		{
			return mAtkSeAudioManager;
		}

		/// <summary>
		/// Freezes every living unit for the continue dialog, clears player skill targets, and
		/// stops the timer. SetBattleContinueSelect undoes the last two.
		/// </summary>
		public void ContinueSelectWait()
		{
			for(int i=0; i<mCountPlayer; ++i)
			{
				if(mPlayerUnit[i].GetHp() > 0)
				{
					mPlayerUnit[i].ContinueSelectWait();
										
					// BattleSkill
					mPlayerUnit[i].IsSelectObject(-1, -1);
				}
			}

			for(int i=0; i<mCountEnemy; ++i)
			{
				if(mEnemyUnit[i].GetHp() > 0)
				{
					mEnemyUnit[i].ContinueSelectWait();
				}
			}
			
			for(int i=0; i<mCountGeneral; ++i)
			{
				if(mGeneralUnit[i].GetHp() > 0)
				{
					mGeneralUnit[i].ContinueSelectWait();
				}
			}

			for(int i=0; i<mCountBoss; ++i)
			{
				if(mBossUnit[i].GetHp() > 0)
				{
					mBossUnit[i].ContinueSelectWait();
				}
			}
			
			mTimeManager.TimerStop();
			mBattleContinueFlag = true;
		}
		
		public eRESULT_TYPE GetQuestResultType()
		{
			return mBattleResult;
		}

		/// <summary>
		/// Returns a value in [s, e): s=2, e=5 gives 2, 3 or 4. When s equals e it returns s
		/// without drawing a number.
		/// </summary>
		public int GetRandom(int s, int e)
		{
			int nNum = e - s;
			if(nNum == 0)
			{
				return s;
			}
			
			int nVal = (int)mMTRandom.genrand_uint32();
			nVal = Math.Abs(nVal);
			
			return ( (nVal % nNum)+s );
		}
		
		public sArmyParam GetPlayerArmyParam(int cardID)
		{
			return mArmyParamData[cardID];
		}
		
		public int GetArmyCost(int id)
		{
			return mBattleCardCost[id];
		}
		
		public float GetArmyWait(int id)
		{
			return mBattleUnitWait[id];
		}
		
		/// <summary>
		/// Fraction of the summon wait still remaining: 15 of 30 gives 0.5.
		/// </summary>
		public float GetArmyRate(int id)
		{
			float fRate = (float)((float)mBattleUnitWait[id] / (float)mBattleUnitWaitCalcMax[id]);
			return fRate;
		}
						
		public int GetCostLevel()
		{
			return mCostLevel;
		}
		
		public void SetCostLevel(int set)
		{
			mCostLevel = set;
		}
		
		public float GetCostAddRate()
		{
			return mCostAddRate;
		}
		
		public float GetCostAddRateVal()
		{
			return mBattleCommonParam.GetAddBoostRate();
		}
		
		public void SetCostAddRate(float set)
		{
			mRecordSpUp = true;
			mCostAddRate = set;
		}
		
		public int GetCostNextLevelVal()
		{
			return mCostNextLevelVal;
		}
		
		public int GetCostAddNextLevelVal()
		{
			return mBattleCommonParam.GetAddBoostSp();
		}
		
		public void SetCostNextLevelVal(int set)
		{
			mCostNextLevelVal = set;
		}
		
		public int GetCostCount()
		{
			return mCountCost;
		}
		
		public void SetCostCount(int set)
		{
			mCountCost = set;
		}
		
		public void AddCostCount(int set)
		{
			mCountCost += set;
			if(mCountCostNum < mCountCost)
			{
				mCountCost = mCountCostNum;
			}
		}
		
		public float GetLimitLeftX()
		{
			return mTileMap.GetPostRaceLimited(BattleRaceLimitedMap.MAP_RLIMITED_LU).x;
		}
		
		public int GetBattleCardCost(int id)
		{
			return mBattleCardCost[id];
		}
		
		/// <summary>
		/// Ids past the deck, for clan and helper units, always report level 1.
		/// </summary>
		public int GetBattleCardLv(int id)
		{
			if(id > Common.PLAYER_MAX-1)
			{
				return 1;
			}
			
			return mBattleCardLv[id];
		}

		public void UseBattleSkillPoint()
		{
			mBattleSkillPoint[mCardSkillID] = 0;
		}
		
		public int GetBattleSkillPoint(int id)
		{
			return mBattleSkillPoint[id];
		}

		/// <summary>
		/// Adds val and clamps to 0 and the maximum, so negative values drain the gauge.
		/// </summary>
		public void SetBattleSkillPoint(int id, int val)
		{
			int nVal = mBattleSkillPoint[id] + val;

			if(nVal >= mBattleSkillPointMax[id])
			{
				mBattleSkillPoint[id] = mBattleSkillPointMax[id];
			}
			else
			{
				if(nVal < 0)
				{
					nVal = 0;
				}
				mBattleSkillPoint[id] = nVal;
			}
		}
		
		public int GetBattleSkillPointMax(int id)
		{
			return mBattleSkillPointMax[id];
		}

		public bool IsBattleSkillLimit(int id)
		{
			if(mBattleSkillPoint[id] >= mBattleSkillPointMax[id])
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Must run before the first CalcMapHitUnit. It allocates the tile buckets for nTipMax
		/// tiles and replaces any earlier buckets.
		/// </summary>
		public void CreateMapList(int nTipMax)
		{
			mMapTipMax = nTipMax;
			
			mMapPlayerID = new int[mMapTipMax, MAP_UNIT_MAX];
			mMapEnemyID = new int[mMapTipMax, MAP_UNIT_MAX];
			
			mMapPlayerCount = new int[mMapTipMax];
			mMapEnemyCount = new int[mMapTipMax];
			
			for (int i = 0; i < mMapTipMax; i++)
			{
				mMapPlayerCount[i] = 0;
				mMapEnemyCount[i] = 0;
			}
		}
		
		public TimerManager GetTimerManager()
		{
			return mTimeManager;
		}

		/// <summary>
		/// Shakes 10 units vertically for 0.5 seconds. FixedUpdate applies the shake to the panel
		/// until the deadline set here and then snaps the panel back.
		/// </summary>
		public void AddDamage()
		{
			// SKILL_FREEZE
			mShakeObj.transform.localPosition = new Vector3(0f, 0f, 0f);
			iTween.ShakePosition(mShakeObj, iTween.Hash("y", 10, "time", 0.5));
			mDamageShakeTime = mTimeManager.GetFloatTime() + 0.5f;
		}
		
		/// <summary>
		/// Each new caster extends the window and takes the rate from the count before it is
		/// raised: the first caster gets table entry 0, a second different caster entry 1. The same
		/// player casting again restarts the chain at entry 0. A chain in which every player has
		/// cast adds one full combo.
		/// </summary>
		public void SetSkillCombo(int nID)
		{
			if(mBattleSkillComboFlag[nID] == false)
			{
				mBattleSkillComboFlag[nID] = true;
				
				mBattleSkillComboTime = mTimeManager.GetFloatTime() + Common.SKILL_COMBO_REAL_DELAY;
				
				mBattleSkillComboRate = BattleSkill.SKILL_COMBO_RATE_TBL[mBattleSkillComboCount];
				
				++mBattleSkillComboCount;
				
				bool bTotalCombo = true;
				for(int i=0; i<Common.PLAYER_MAX; ++i)
				{
					if(mBattleSkillComboFlag[i] == false)
					{
						bTotalCombo = false;
					}
				}
				
				if(bTotalCombo == true)
				{
					++mCountSkillCombo;
				}
			}
			else
			{
				for(int i=0; i<Common.PLAYER_MAX; ++i)
				{
					mBattleSkillComboFlag[i] = false;
				}
				
				mBattleSkillComboCount = 0;
				
				mBattleSkillComboFlag[nID] = true;
				
				mBattleSkillComboTime = mTimeManager.GetFloatTime() + Common.SKILL_COMBO_REAL_DELAY;
				
				mBattleSkillComboRate = BattleSkill.SKILL_COMBO_RATE_TBL[mBattleSkillComboCount];
				
				++mBattleSkillComboCount;
			}
			
			Debug.Log("==============================");
			Debug.Log("mBattleSkillComboRate = " + mBattleSkillComboRate);
			Debug.Log("==============================");
		}
		
		public int GetSkillComboCount()
		{
			return mBattleSkillComboCount;
		}
		
		public float GetSkillComboRate()
		{
			return mBattleSkillComboRate;
		}
		
		public bool IsSkillCombo()
		{
			bool bRet = (mBattleSkillComboCount > 0);
			return bRet;
		}
		
		/// <summary>
		/// Only the first call tells every unit that the game has ended and records bGoal. Later
		/// calls leave the result as success and change nothing else.
		/// </summary>
		public void SetBattleClear(bool bGoal = false)
		{
			if(mBattleResult != eRESULT_TYPE.eSUCCESS)
			{
				mGoalEnd = bGoal;
				for(int i=0; i<mCountPlayer; ++i)
				{
					mPlayerUnit[i].SetGameEnd();
				}
				for(int i=0; i<mCountEnemy; ++i)
				{
					mEnemyUnit[i].SetGameEnd();
				}
				for(int i=0; i<mCountGeneral; ++i)
				{
					mGeneralUnit[i].SetGameEnd();
				}
				for(int i=0; i<mCountBoss; ++i)
				{
					mBossUnit[i].SetGameEnd();
				}
			}
			
			mBattleResult = eRESULT_TYPE.eSUCCESS;
		}
		
		public void SetBattleGameOver()
		{
			mBattleResult = eRESULT_TYPE.eFAILURE;
		}
		
		/// <summary>
		/// SetBattleInitData must have run first, because this uses the scene effect it creates.
		/// </summary>
		public void SetBattleStartInitEnd()
		{
			mBattleStartInitEndFlag = true;
			
			mWaitPanelObj.SetActive(false);
			
			mGameSceneEffect.SetActive(true);
			mGameSceneEffect.DrawStart();
			
			if(mGvGModeFlag == true)
			{
				mGvGPlayerComment.SetStartComment();
				mGvGEnemyComment.SetStartComment();
			}

			mAudioManager.PlaySe(Common.SE_BF_GATE_OPEN_INDEX);
			mAudioManager.SetLoopBgm(true);
			mAudioManager.PlayBgm(Common.BGM_BF_NORMAL_INDEX);
		}
		
		public void SetBattleInitData()
		{
			GameObject prefab = mBattleRoot.mInitEffectObj;
			GameObject initEffect = (GameObject)Instantiate(prefab, new Vector3(0,0,0),Quaternion.identity);
			initEffect.transform.parent = mUIPanelObj.transform;
			initEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
			initEffect.transform.localScale = new Vector3(1f, 1f, 1f);
			initEffect.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
			mGameSceneEffect = initEffect.GetComponent<GameSceneEffect>();

			mAudioManager.mBgmClip[Common.BGM_BF_NORMAL_INDEX] = mBattleRoot.mMainBgmClip;
			mAudioManager.mBgmClip[Common.BGM_BF_BOSS_INDEX] = mBattleRoot.mBossBgmClip;
		}
				
		/// <summary>
		/// Continuing refills every skill gauge and clears every wait. SP is reset to the starting
		/// SP times BATTLE_CONTINUE_TBL[count], with the count capped at 4, so that table needs at
		/// least 5 entries. If entry 0 were 0.5 and the start cost 1000, the first continue would
		/// give 500.
		/// </summary>
		public void SetBattleContinueSelect()
		{
			//			 ユニットのウェイト
			for(int i=0; i<Common.PLAYER_MAX; ++i)
			{
				mBattleUnitWait[i] = 0;
				mBattleSkillPoint[i] = mBattleSkillPointMax[i];
			}
			
			if(mContinueCount >= 4)
			{
				mContinueCount = 4;
			}
			
			float fVal = mStartCost * BattleContinue.BATTLE_CONTINUE_TBL[mContinueCount];
			
			++mContinueCount;
			
			mCountCost = (int)fVal;
			if(mCountCostNum < mCountCost)
			{
				mCountCost = mCountCostNum;
			}
			
			mTimeManager.TimerStart();
			mBattleContinueFlag = false;
		}
		
		/// <summary>
		/// Same calculation as SetBattleContinueSelect without raising the count, so it can preview
		/// the SP the next continue would give.
		/// </summary>
		public int GetContinueAfterSp()
		{
			int nCnt = mContinueCount;
			if(nCnt >= 4)
			{
				nCnt = 4;
			}
			
			float fVal = mStartCost * BattleContinue.BATTLE_CONTINUE_TBL[nCnt];
			
			int nRet = (int)fVal;
			if(mCountCostNum < nRet)
			{
				nRet = mCountCostNum;
			}
			
			return nRet;
		}

		/// <summary>
		/// Items and badges pass an index, so 0 is valid and only negatives are dropped. Other
		/// point types pass an amount and are only created when it is positive.
		/// </summary>
		public void SetPointCreate(BattlePointItem.ePOINT_TYPE eType, int nPoint, Vector2 vPos, int nRarity = 0)
		{
			if(eType == BattlePointItem.ePOINT_TYPE.TYPE_ITEM || eType == BattlePointItem.ePOINT_TYPE.TYPE_BADGE)
			{
				if(nPoint >= 0)
				{
					mPointItemManager.PointItemCreate(eType, nPoint, vPos, nRarity);
				}
			}
			else
			{
				if(nPoint > 0)
				{
					mPointItemManager.PointItemCreate(eType, nPoint, vPos, 0);
				}
			}
		}
		
		public void SetEventCreate(Vector2 vPos)
		{
			mPointItemManager.EventItemCreate(vPos);
		}

		public GameSceneEffect GetGameSceneEffect()
		{
			return mGameSceneEffect;
		}

		/// <summary>
		/// Tutorials skip the server. Otherwise ProcessQuest must succeed before the wait panel
		/// fades out. A transport error offers a retry that calls this method again, and a non-zero
		/// result code sends the player to the title.
		/// </summary>
		public void SetStartOrder()
		{
			if(mBattleTutorialFlag == true)
			{
				mStartConnectFlag = true;
			}
			else
			{
				WaitIcon.Go(0f);
				mConnectWaitFlag = true;
				// SERVER_CONNECT
				mStartConnectFlag = false;
				
				dataContainer.Cm.setTask(
					dataContainer.Con.ProcessQuest( new Action<CalreTo.SummonRoad.ProcessQuestResponse>( (processQuestRes) => {
						if(processQuestRes.Rescode == 0)
						{
							mConnectWaitFlag = false;
							// ERROR_NONE
							mStartConnectFlag = true;
							dataContainer.Cm.finish();
							WaitIcon.Stop();
						}
						else
						{
							CreateErrorBattleResultWindow(mBattleRoot.gameObject);
						}
					}),
						CreateErrorWindow( ()=>{SetStartOrder();},mBattleRoot.gameObject ),
						()=>{},
					WaitIcon.Progress )
				);
			}
		}
		
		public bool IsEndStartConnect()
		{
			if(mStartConnectFlag)
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Sends one tracking event when the rank crosses 4 and another when it crosses 10. It
		/// needs the before and after ranks from the clear response.
		/// </summary>
		private void _RankEventCall()
		{
			if( mBeforUserLv < 4 && mAfterUserLv >= 4 )
			{
				Partytrack.sendEvent( 47608 );
			}
			
			if( mBeforUserLv < 10 && mAfterUserLv >= 10 )
			{
				Partytrack.sendEvent( 38234 );
			}
		}
		
		/// <summary>
		/// Reports the clear, and on success fills the before/after data for the result screens.
		/// dataContainer.UserBase is read and kept in mBeforeUserBase before SetUserBase replaces
		/// it. It then chains into SetRecordOrder, and IsEndClearConnect only turns true once both
		/// requests have finished.
		/// </summary>
		public void SetClearOrder()
		{
			WaitIcon.Go(0.8f);
			mConnectWaitFlag = true;
			// SERVER_CONNECT
			mClearConnectFlag = false;
						
			dataContainer.Cm.setTask(
				dataContainer.Con.ClearQuest(dataContainer.QuestInfo.id, mTimeManager.GetIntTime(), mCountRecordEnemy[0], mCountRecordEnemy[1], mCountRecordEnemy[2], mCountSkillCrushingEnemy, mCountSkillCombo,
											 new Action<CalreTo.SummonRoad.ClearQuestResponse>( (questClearRes ) => {
						if(questClearRes.Rescode == 0)
						{
							dataContainer.IsEncountRaid = questClearRes.IsEncountRaid;
							 
							// RANK_UP
							mBeforeUserExp = dataContainer.UserBase.exp;
							mAfterUserExp = questClearRes.UserBase[0].exp;
							mBeforUserLv = dataContainer.UserBase.rank;
							mAfterUserLv = questClearRes.UserBase[0].rank;
							
							_RankEventCall();
							
							{
								// Gauge fill within the current rank. Suppose the totals are 100
								// at index rank-1 and 250 at index rank, and exp is 160: the fill
								// is (160-100)/(250-100) = 0.4. Rank must be at least 1; past the
								// table's last rank, and at exp at or below the rank's base, the
								// fill is 0.
								int nExpVal = dataContainer.UserExpTbl[mBeforUserLv-1].total;
								int nUpExp = mBeforeUserExp - nExpVal;
								int nNeedExp = ((mBeforUserLv < dataContainer.UserExpTbl.Length) ? dataContainer.UserExpTbl[mBeforUserLv].total : nExpVal) - nExpVal;
								if(nUpExp > 0 && nNeedExp > 0)
								{
									mBeforeUserGageRate = (float)nUpExp / (float)nNeedExp;
								}
								else
								{
									mBeforeUserGageRate = 0;
								}
							}
							
							{
								int nExpVal = dataContainer.UserExpTbl[mAfterUserLv-1].total;
								int nUpExp = mAfterUserExp - nExpVal;
								int nNeedExp = ((mAfterUserLv < dataContainer.UserExpTbl.Length) ? dataContainer.UserExpTbl[mAfterUserLv].total : nExpVal) - nExpVal;
								if(nUpExp > 0 && nNeedExp > 0)
								{
									mAfterUserGageRate = (float)nUpExp / (float)nNeedExp;
								}
								else
								{
									mAfterUserGageRate = 0;
								}
							}
							
							mLevelUpVal = (questClearRes.UserBase[0].rank-dataContainer.UserBase.rank);
							if(mLevelUpVal > 0)
							{
								mLevelUpFlag = true;
							}
			
							if(questClearRes.TimebonusMoney > 0
								|| questClearRes.TimebonusOrb > 0)
							{
								mTimeBonusFlag = true;
								mTimeBonusYuni = questClearRes.TimebonusMoney;
								mTimeBonusOrb = questClearRes.TimebonusOrb;
							}
							
							mBeforeUserBase = dataContainer.UserBase;
							
							// ENDLEVEL_UP
							int nCnt = 0;
							// The response card lists are compact: nCnt only advances for occupied
							// deck slots. With cards in slots 0 and 2, response entries 0 and 1
							// fill slots 0 and 2. An after_lv of 0 means the level did not change.
							for(int i=0; i<Common.DECK_CARD_MAX; ++i)
							{
								if(dataContainer.GetUserDeckCard(dataContainer.QuestActiveDeckID, i) != null)
								{
									mBeforeExp[i] = questClearRes.LvUpCardList[nCnt].prev_exp;
									mAfterExp[i] = mBeforeExp[i] + questClearRes.LvUpCardList[nCnt].get_exp;
									mBeforeCardLv[i] = dataContainer.QuestCardList[nCnt].level;
									mAfterCardLv[i] = questClearRes.LvUpCardList[nCnt].after_lv;
									mCardMaxLv[i] = dataContainer.QuestCardList[nCnt].max_level;
									
									if(mAfterCardLv[i] == 0)
									{
										mAfterCardLv[i] = mBeforeCardLv[i];
									}
									
									{
										// Card gauges use ExpTbl[level] as the next level's total
										// without a check on the table length, so a card's level
										// must be below the table length.
										int nExpVal = dataContainer.ExpTbl[mBeforeCardLv[i]-1].total;
										int nUpExp = mBeforeExp[i] - nExpVal;
										int nNeedExp = (dataContainer.ExpTbl[mBeforeCardLv[i]].total-nExpVal);
										if(nUpExp > 0)
										{
											mBeforeGageRate[i] = (float)nUpExp / (float)nNeedExp;
										}
										else
										{
											mBeforeGageRate[i] = 0;
										}
									}
									
									{
										int nExpVal = dataContainer.ExpTbl[mAfterCardLv[i]-1].total;
										int nUpExp = mAfterExp[i] - nExpVal;
										int nNeedExp = (dataContainer.ExpTbl[mAfterCardLv[i]].total-nExpVal);
										if(nUpExp > 0)
										{
											mAfterGageRate[i] = (float)nUpExp / (float)nNeedExp;
										}
										else
										{
											mAfterGageRate[i] = 0;
										}
									}
									++nCnt;
								}
							}
							
							// ENDADDFRIEND
							mBeforeFriendNum = questClearRes.LvUpUser[0].before_friend_max;
							mAfterFriendNum = questClearRes.LvUpUser[0].after_friend_max;
							
							dataContainer.SetUserBase(questClearRes.UserBase[0]);
							Debug.Log("ClearQUest HP =" + dataContainer.UserBase.hp);
							dataContainer.UserCardList = questClearRes.UserCardList.ToArray();
							dataContainer.UserDeckList = questClearRes.UserDeckList.ToArray();
							
							dataContainer.UpdateUserDeck(dataContainer.UserDeckList);
							
							// ERROR_NONE
							mClearConnectFlag = true;
							mConnectWaitFlag = false;
							dataContainer.Cm.finish();
							WaitIcon.Stop();
							SetRecordOrder(true);
						}
						else
						{
							CreateErrorBattleResultWindow(mBattleRoot.gameObject);
						}
					}),
					CreateErrorWindow( ()=>{SetClearOrder();},mBattleRoot.gameObject),
					()=>{},
					WaitIcon.Progress )
				);
		}
		
		public bool IsEndClearConnect()
		{
			if(mClearConnectFlag && mRecordConnectFlag)
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Reports clan damage, unless it holds -1, which is sent unchanged. A live enemy adds its
		/// missing HP and a dead enemy from a wave already reached adds its full HP: 100 max with
		/// 40 left adds 60. A total of 0 is sent as 1.
		/// </summary>
		public void SetGvGClearOrder()
		{
			WaitIcon.Go(0f);
			mConnectWaitFlag = true;
			// SERVER_CONNECT
			mClearConnectFlag = false;
			mGvGConnectOrderFlag = true;
			
			if(mGvGDamage != -1)
			{
				mGvGDamage = 0;
				
				for(int i=0; i<mCountEnemy; ++i)
				{
					if(mEnemyUnit[i].GetHp() > 0)
					{
						mGvGDamage += (mEnemyUnit[i].GetMaxHp() - mEnemyUnit[i].GetHp());
					}
					else
					{
						if(GetNowWave() >= mEnemyUnit[i].GetWaveNo())
						{
							mGvGDamage += mEnemyUnit[i].GetMaxHp();
						}
					}
				}
				
				if(mGvGDamage == 0)
				{
					mGvGDamage = 1;
				}
			}
			
			dataContainer.Cm.setTask(
				dataContainer.Con.ClearGvgQuest(mTimeManager.GetIntTime(), mCountRecordEnemy[0], mCountRecordEnemy[1], mCountRecordEnemy[2], mCountSkillCrushingEnemy, mCountSkillCombo, mGvGDamage,
											 new Action<CalreTo.SummonRoad.ClearGvgQuestResponse>( (ClearGvgQuestRes ) => {
						if(ClearGvgQuestRes.Rescode == 0)
						{
							if(ClearGvgQuestRes.Action == 0 || ClearGvgQuestRes.Action == 1)
							{
								mGvgAttackFlag = true;
							}
							else
							{
								mGvgAttackFlag = false;
							}
							
							mGvgBasePoint = ClearGvgQuestRes.PointBase;
							mGvgTimeBonus = ClearGvgQuestRes.TimeBonus;
							mGvgComboBonus = ClearGvgQuestRes.ComboBonus;
							mGvgBringBonus = 1;
							mGvgCompBonus = ClearGvgQuestRes.BringPoint;
							
							if(ClearGvgQuestRes.IsBring != 0)
							{
								mGvgBringBonus = 2;
							}
							
							// GvgPoint counts twice when IsBring is set, then BringPoint is added:
							// 300 with IsBring and 50 gives 650.
							mGvgPoint = (ClearGvgQuestRes.GvgPoint*mGvgBringBonus) + mGvgCompBonus;
							
							{
								Debug.Log("=====================GVG=======================");
								Debug.Log("mGvgBasePoint = " + mGvgBasePoint);
								Debug.Log("mGvgTimeBonus = " + mGvgTimeBonus);
								Debug.Log("mGvgComboBonus = " + mGvgComboBonus);
								Debug.Log("mGvgBringBonus = " + mGvgBringBonus);
								Debug.Log("mGvgCompBonus = " + mGvgCompBonus);
								Debug.Log("mGvgPoint = " + mGvgPoint);
								Debug.Log("=====================GVG=======================");
							}
							
							// ERROR_NONE
							mClearConnectFlag = true;
							mConnectWaitFlag = false;
							dataContainer.Cm.finish();
							WaitIcon.Stop();
							SetRecordOrder(false);
						}
						else
						{
							CreateErrorBattleResultWindow(mBattleRoot.gameObject);
						}
					}),
					CreateErrorWindow( ()=>{SetGvGClearOrder();},mBattleRoot.gameObject),
					()=>{},
					WaitIcon.Progress )
				);
		}
		
		public bool IsGvGConnectOrder()
		{
			return mGvGConnectOrderFlag;
		}
		
		/// <summary>
		/// Sends the time left rather than the time used, floored at 0: a 180 limit after 200
		/// elapsed sends 0. The rest of the response handling follows SetClearOrder, but the record
		/// request is sent with the lighter wait icon.
		/// </summary>
		public void SetRaidClearOrder()
		{
			WaitIcon.Go(0f);
			mConnectWaitFlag = true;
			// SERVER_CONNECT
			mClearConnectFlag = false;
			mRaidConnectOrderFlag = true;
			
			int nTimeLimit = dataContainer.QuestInfo.timelimit - mTimeManager.GetIntTime();
			if(nTimeLimit <= 0)
			{
				nTimeLimit = 0;
			}
				
			dataContainer.Cm.setTask(
				dataContainer.Con.ClearRaidQuest(nTimeLimit, mCountRecordEnemy[0], mCountRecordEnemy[1], mCountRecordEnemy[2], mCountSkillCrushingEnemy, mCountSkillCombo,  mRaidDamage, 
					new Action<CalreTo.SummonRoad.ClearRaidQuestResponse>( (ClearRaidQuestRes ) => {
						if(ClearRaidQuestRes.Rescode == 0)
						{
							dataContainer.RaidRescode = ClearRaidQuestRes.RaidRescode;
							
							mBeforeUserExp = dataContainer.UserBase.exp;
							mAfterUserExp = ClearRaidQuestRes.UserBase[0].exp;
							mBeforUserLv = dataContainer.UserBase.rank;
							mAfterUserLv = ClearRaidQuestRes.UserBase[0].rank;
							
							_RankEventCall();
							
							{
								int nExpVal = dataContainer.UserExpTbl[mBeforUserLv-1].total;
								int nUpExp = mBeforeUserExp - nExpVal;
								int nNeedExp = ((mBeforUserLv < dataContainer.UserExpTbl.Length) ? dataContainer.UserExpTbl[mBeforUserLv].total : nExpVal) - nExpVal;
								if(nUpExp > 0 && nNeedExp > 0)
								{
									mBeforeUserGageRate = (float)nUpExp / (float)nNeedExp;
								}
								else
								{
									mBeforeUserGageRate = 0;
								}
							}
							
							{
								int nExpVal = dataContainer.UserExpTbl[mAfterUserLv-1].total;
								int nUpExp = mAfterUserExp - nExpVal;
								int nNeedExp = ((mAfterUserLv < dataContainer.UserExpTbl.Length) ? dataContainer.UserExpTbl[mAfterUserLv].total : nExpVal) - nExpVal;
								if(nUpExp > 0 && nNeedExp > 0)
								{
									mAfterUserGageRate = (float)nUpExp / (float)nNeedExp;
								}
								else
								{
									mAfterUserGageRate = 0;
								}
							}
							
							mLevelUpVal = (ClearRaidQuestRes.UserBase[0].rank-dataContainer.UserBase.rank);
							if(mLevelUpVal > 0)
							{
								mLevelUpFlag = true;
							}
			
							if(ClearRaidQuestRes.TimebonusMoney > 0
								|| ClearRaidQuestRes.TimebonusOrb > 0)
							{
								mTimeBonusFlag = true;
								mTimeBonusYuni = ClearRaidQuestRes.TimebonusMoney;
								mTimeBonusOrb = ClearRaidQuestRes.TimebonusOrb;
							}
							
							mBeforeUserBase = dataContainer.UserBase;
							
							// ENDLEVEL_UP
							int nCnt = 0;
							for(int i=0; i<Common.DECK_CARD_MAX; ++i)
							{
								if(dataContainer.GetUserDeckCard(dataContainer.QuestActiveDeckID, i) != null)
								{
									mBeforeExp[i] = ClearRaidQuestRes.LvUpCardList[nCnt].prev_exp;
									mAfterExp[i] = mBeforeExp[i] + ClearRaidQuestRes.LvUpCardList[nCnt].get_exp;
									mBeforeCardLv[i] = dataContainer.QuestCardList[nCnt].level;
									mAfterCardLv[i] = ClearRaidQuestRes.LvUpCardList[nCnt].after_lv;
									mCardMaxLv[i] = dataContainer.QuestCardList[nCnt].max_level;
									
									if(mAfterCardLv[i] == 0)
									{
										mAfterCardLv[i] = mBeforeCardLv[i];
									}
									
									{
										int nExpVal = dataContainer.ExpTbl[mBeforeCardLv[i]-1].total;
										int nUpExp = mBeforeExp[i] - nExpVal;
										int nNeedExp = (dataContainer.ExpTbl[mBeforeCardLv[i]].total-nExpVal);
										if(nUpExp > 0)
										{
											mBeforeGageRate[i] = (float)nUpExp / (float)nNeedExp;
										}
										else
										{
											mBeforeGageRate[i] = 0;
										}
									}
									
									{
										int nExpVal = dataContainer.ExpTbl[mAfterCardLv[i]-1].total;
										int nUpExp = mAfterExp[i] - nExpVal;
										int nNeedExp = (dataContainer.ExpTbl[mAfterCardLv[i]].total-nExpVal);
										if(nUpExp > 0)
										{
											mAfterGageRate[i] = (float)nUpExp / (float)nNeedExp;
										}
										else
										{
											mAfterGageRate[i] = 0;
										}
									}
									++nCnt;
								}
							}
							
							// ENDADDFRIEND
							mBeforeFriendNum = ClearRaidQuestRes.LvUpUser[0].before_friend_max;
							mAfterFriendNum = ClearRaidQuestRes.LvUpUser[0].after_friend_max;
							
							
							dataContainer.SetUserBase(ClearRaidQuestRes.UserBase[0]);
							dataContainer.UserCardList = ClearRaidQuestRes.UserCardList.ToArray();
							dataContainer.UserDeckList = ClearRaidQuestRes.UserDeckList.ToArray();
							
							dataContainer.UpdateUserDeck(dataContainer.UserDeckList);

							// ERROR_NONE
							mClearConnectFlag = true;
							mConnectWaitFlag = false;
							dataContainer.Cm.finish();
							WaitIcon.Stop();
							SetRecordOrder(false);
						}
						else
						{
							CreateErrorBattleResultWindow(mBattleRoot.gameObject);
						}
					}),
					CreateErrorWindow( ()=>{SetRaidClearOrder();},mBattleRoot.gameObject),
					()=>{},
					WaitIcon.Progress )
				);
		}
		
		public bool IsRaidConnectOrder()
		{
			return mRaidConnectOrderFlag;
		}

		/// <summary>
		/// The server's kill, rare and stage counts replace the local ones, and their sum becomes
		/// the matchless total. This mode never has a time bonus.
		/// </summary>
		public void SetMatchlessClearOrder()
		{
			WaitIcon.Go(0f);
			mConnectWaitFlag = true;
			// SERVER_CONNECT
			mClearConnectFlag = false;
			mMatchlessConnectOrderFlag = true;

			dataContainer.Cm.setTask(
				dataContainer.Con.ClearMusouQuest(mTimeManager.GetIntTime(), mCountRecordEnemy[0], mCountRecordEnemy[1], mCountRecordEnemy[2], mCountSkillCrushingEnemy, mCountSkillCombo, mMatKill, mMatRKill, 
					new Action<CalreTo.SummonRoad.ClearMusouQuestResponse>( (ClearMusouQuestRes ) => {
						if(ClearMusouQuestRes.Rescode == 0)
						{
							mTimeBonusFlag = false;
							mTimeBonusYuni = 0;
							mTimeBonusOrb = 0;
							mMatKill = ClearMusouQuestRes.KillCount;
							mMatRKill = ClearMusouQuestRes.RareBonus;
							mMatStage = ClearMusouQuestRes.StageBonus;
							mMatKillAll = mMatKill + mMatRKill + mMatStage;
							
							mBeforeUserBase = dataContainer.UserBase;
							
							dataContainer.SetUserBase(ClearMusouQuestRes.UserBase[0]);
							dataContainer.UserCardList = ClearMusouQuestRes.UserCardList.ToArray();
							dataContainer.UserDeckList = ClearMusouQuestRes.UserDeckList.ToArray();
							
							dataContainer.UpdateUserDeck(dataContainer.UserDeckList);
							
							// ERROR_NONE
							mClearConnectFlag = true;
							mConnectWaitFlag = false;
							dataContainer.Cm.finish();
							WaitIcon.Stop();
							SetRecordOrder(false);
						}
						else
						{
							CreateErrorBattleResultWindow(mBattleRoot.gameObject);
						}
					}),
					CreateErrorWindow( ()=>{SetMatchlessClearOrder();},mBattleRoot.gameObject),
					()=>{},
					WaitIcon.Progress )
				);
		}
		
		public bool IsMatchlessConnectOrder()
		{
			return mMatchlessConnectOrderFlag;
		}

		
		/// <summary>
		/// Sends a 60-entry string record. Entries 0-3 are skill kills, full combos, a finish by
		/// skill and the highest damage. Entries 4-6 are 1 when no unit was lost, no card was
		/// levelled, and SP growth was never raised. Entries 10-19 and 40-59 are kill counts for
		/// kinds 0-29. The finishing army and element flags start at 20 and 30, so they stay apart
		/// only when each type count is at most 10.
		/// </summary>
		public void SetRecordOrder( bool bBlack = true )
		{
			if(bBlack)
			{
				WaitIcon.Go(0.8f);
			}
			else
			{
				WaitIcon.Go(0f);
			}
			mConnectWaitFlag = true;
			// SERVER_CONNECT
			mRecordConnectFlag = false;
			
			// RECORD_DATA
			const int RECORD_MAX = 60;
			string[] tRecordData = new string[RECORD_MAX];
			for(int i=0; i<RECORD_MAX; ++i)
			{
				tRecordData[i] = "0";
			}
			
			tRecordData[0] = mCountSkillCrushingEnemy.ToString();
			tRecordData[1] = mCountSkillCombo.ToString();
			
			if(mRecordFinishSkill == true)
			{
				tRecordData[2] = "1";
			}
			
			tRecordData[3] = mRecordMaxDamage.ToString();
			
			if(mRecordUnitDead == false)
			{
				tRecordData[4] = "1";
			}
			
			if(mRecordAnimaUp == false)
			{
				tRecordData[5] = "1";
			}
			
			if(mRecordSpUp == false)
			{
				tRecordData[6] = "1";
			}
			
			tRecordData[10] = mCountRecordEnemy[ 0].ToString();
			tRecordData[11] = mCountRecordEnemy[ 1].ToString();
			tRecordData[12] = mCountRecordEnemy[ 2].ToString();
			tRecordData[13] = mCountRecordEnemy[ 3].ToString();
			tRecordData[14] = mCountRecordEnemy[ 4].ToString();
			tRecordData[15] = mCountRecordEnemy[ 5].ToString();
			tRecordData[16] = mCountRecordEnemy[ 6].ToString();
			tRecordData[17] = mCountRecordEnemy[ 7].ToString();
			tRecordData[18] = mCountRecordEnemy[ 8].ToString();
			tRecordData[19] = mCountRecordEnemy[ 9].ToString();
			
			for(int i=0; i<Common.ARMY_TYPE_MAX; ++i)
			{
				if(mRecordFinishArmy[i] == true)
				{
					tRecordData[20+i] = "1";
				}
			}
			
			for(int i=0; i<Common.ELEMENT_TYPE_MAX; ++i)
			{
				if(mRecordFinishElement[i] == true)
				{
					tRecordData[30+i] = "1";
				}
			}
			
			tRecordData[40] = mCountRecordEnemy[10].ToString();
			tRecordData[41] = mCountRecordEnemy[11].ToString();
			tRecordData[42] = mCountRecordEnemy[12].ToString();
			tRecordData[43] = mCountRecordEnemy[13].ToString();
			tRecordData[44] = mCountRecordEnemy[14].ToString();
			tRecordData[45] = mCountRecordEnemy[15].ToString();
			tRecordData[46] = mCountRecordEnemy[16].ToString();
			tRecordData[47] = mCountRecordEnemy[17].ToString();
			tRecordData[48] = mCountRecordEnemy[18].ToString();
			tRecordData[49] = mCountRecordEnemy[19].ToString();
			tRecordData[50] = mCountRecordEnemy[20].ToString();
			tRecordData[51] = mCountRecordEnemy[21].ToString();
			tRecordData[52] = mCountRecordEnemy[22].ToString();
			tRecordData[53] = mCountRecordEnemy[23].ToString();
			tRecordData[54] = mCountRecordEnemy[24].ToString();
			tRecordData[55] = mCountRecordEnemy[25].ToString();
			tRecordData[56] = mCountRecordEnemy[26].ToString();
			tRecordData[57] = mCountRecordEnemy[27].ToString();
			tRecordData[58] = mCountRecordEnemy[28].ToString();
			tRecordData[59] = mCountRecordEnemy[29].ToString();
			
			dataContainer.Cm.setTask(
				dataContainer.Con.SendQuestRecord(tRecordData,
					new Action<CalreTo.SummonRoad.SendQuestRecordResponse>( (RecordRes) => {
						if(RecordRes.Rescode == 0)
						{
							// After a tutorial battle, GetInitialUnits must also succeed before
							// the record counts as done. It reloads the offer, the shop banners
							// sorted by ascending ShopCount, the story list and two tutorial
							// result lists.
							if(dataContainer.QuestInfo.category == Global.QUEST_CATEGORY_TUTORIAL)
							{
								// TUTORIALです
								
								// NEXT_CONNECT
								dataContainer.Cm.setTask(
									dataContainer.Con.GetInitialUnits(
										new Action<CalreTo.SummonRoad.GetInitialUnitsResponse>((getInitialUnitsRes) =>
										{
											if(getInitialUnitsRes.Rescode == 0) {
												
												dataContainer.ClearTutorialScore(dataContainer.QuestInfo.section);
						
												// OfferParam
												dataContainer.SetOfferParam(getInitialUnitsRes.offerRate,getInitialUnitsRes.offerUnitId);
												
												// Shop
												dataContainer.StoreData.Clear();
												if( dataContainer.SaleGacha != null )
												{
													foreach(var dummy in getInitialUnitsRes.GachaBanner5 )
													{
														dummy.ShopType = 8;
														dataContainer.SaleGacha.banners.Add(dummy);
													}
													
													var sorted = new List<CalreTo.SummonRoad.CarouselGachaBanner>( dataContainer.SaleGacha.banners );
													sorted.Sort(
														delegate( CalreTo.SummonRoad.CarouselGachaBanner x, CalreTo.SummonRoad.CarouselGachaBanner y) {
													    	return x.ShopCount - y.ShopCount;
													});
													dataContainer.SaleGacha.banners = sorted;
												}
												
												// NextTutorial
												dataContainer.StoryData.Clear();
												if(getInitialUnitsRes.StoryData != null)
												{
													int cnt = getInitialUnitsRes.StoryData.Length;
													for(int i=0; i<cnt; ++i)
													{
														dataContainer.StoryData.Add(getInitialUnitsRes.StoryData[i]);
													}
												}
												
												// Hairyo
												dataContainer.MyPageTutoReulst.Clear();
												// Only whether the server value is positive matters
												// here: the list gets two fixed entries in that case
												// and stays empty otherwise.
												int nMyPageTutoResult = getInitialUnitsRes.MypageTutorialResult;
												if(nMyPageTutoResult > 0)
												{
													dataContainer.MyPageTutoReulst.Add("test1");
													dataContainer.MyPageTutoReulst.Add("test2");
												}
												// 「1」は仲間選択をすでに完了している。
												dataContainer.StoryTitleTutoReulst.Clear();
												int nStoryTitleResult = getInitialUnitsRes.StoryTitleTutorialResult;
												if(nStoryTitleResult > 0)
												{
													dataContainer.StoryTitleTutoReulst.Add("test1");
													dataContainer.StoryTitleTutoReulst.Add("test2");
												}
												
												mRecordConnectFlag = true;
												mConnectWaitFlag = false;
												dataContainer.Cm.finish();
												WaitIcon.Stop();
											}
											else{
												Debug.Log("getInitialUnitsRes.Rescode="+getInitialUnitsRes.Rescode);
												CreateErrorBattleResultWindow(mBattleRoot.gameObject);
											}
										}),
										CreateErrorWindow(()=>{SetRecordOrder();},mBattleRoot.gameObject),
										()=>{},
										WaitIcon.Progress
									)
								);
							}
							else
							{
								mRecordConnectFlag = true;
								mConnectWaitFlag = false;
								dataContainer.Cm.finish();
								WaitIcon.Stop();
							}
						}
						else
						{
							CreateErrorBattleResultWindow(mBattleRoot.gameObject);
						}
					}),
					CreateErrorWindow( ()=>{SetRecordOrder();},mBattleRoot.gameObject),
					()=>{},
					WaitIcon.Progress )
				);
		}
		
		/// <summary>
		/// Result 0 is a paid continue and updates the jewel balance. Result 2 marks the continue
		/// request done but sets mShopUse, so the caller can open the shop instead. Any other code
		/// goes to the title.
		/// </summary>
		public void SetContinueOrder()
		{
			mShopUse = false;
			WaitIcon.Go(0.8f);
			mConnectWaitFlag = true;
			// SERVER_CONNECT
			mContinueConnectFlag = false;
						
			dataContainer.Cm.setTask(
				dataContainer.Con.ContinueQuest(dataContainer.QuestInfo.id,
						new Action<CalreTo.SummonRoad.ContinueQuestResponse>( (continueRes) => {
						
						if(continueRes.Rescode == 0)
						{
							// 0: 成功
							dataContainer.UserBase.juel = continueRes.Juel;
							mShopUse = false;
							mContinueConnectFlag = true;
							mConnectWaitFlag = false;
							dataContainer.Cm.finish();
							WaitIcon.Stop();
						}
						else
						if(continueRes.Rescode == 2)
						{
							// 2: ジュエルが足りない
							mShopUse = true;
							mContinueConnectFlag = true;
							mConnectWaitFlag = false;
							dataContainer.Cm.finish();
							WaitIcon.Stop();
						}
						else
						{
							CreateErrorBattleResultWindow(mBattleRoot.gameObject);
						}
					}),
					CreateErrorWindow(()=>{SetContinueOrder();},mBattleRoot.gameObject),
					()=>{},
					WaitIcon.Progress
				)
			);
		}
		
		public bool IsEndContinueConnect()
		{
			if(mContinueConnectFlag)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Sends a friend request to the support user. The request counts as done whatever the
		/// result code, and the code only picks which message FriendSelect shows, with -1 for every
		/// unlisted code.
		/// </summary>
		public void SetFriendOrder()
		{
			WaitIcon.Go(0.8f);
			mConnectWaitFlag = true;
			// SERVER_CONNECT
			mFriendConnectFlag = false;
			
			string[] nFriendIdList = new string[1];
			nFriendIdList[0] = dataContainer.SupportUser.user_id.ToString();

            dataContainer.Cm.setTask(
			dataContainer.Con.FriendRequest(nFriendIdList,
				new Action<CalreTo.SummonRoad.FriendRequestResponse>( (friendRequestRes) => {

					mFriendConnectFlag = true;
					mConnectWaitFlag = false;

					if(friendRequestRes.Rescode == 3)
					{
						// 申請対象のユーザが、自分をブロックしているユーザである。
						mFriendSelectObj.GetComponent<FriendSelect>().FriendErrorDraw(0);
					}
					else
					if(friendRequestRes.Rescode == 4)
					{
						// 申請対象のユーザが、自分をフレンドとして登録済みである。
						mFriendSelectObj.GetComponent<FriendSelect>().FriendErrorDraw(1);
					}
					else
					if(friendRequestRes.Rescode == 9)
					{
						// 本日のフレンド申請数上限に達した。
						mFriendSelectObj.GetComponent<FriendSelect>().FriendErrorDraw(2);
					}
					else
					{
						mFriendSelectObj.GetComponent<FriendSelect>().FriendErrorDraw(-1);
					}
				
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					
				}),
				CreateErrorFriendWindow( ()=>{SetFriendOrder();},mBattleRoot.gameObject ),
				()=>{},
				WaitIcon.Progress )
			);
		}
		
		public bool IsFriendConnect()
		{
			if(mFriendConnectFlag == true)
			{
				return true;
			}
			return false;
		}

		public bool IsConnectWait()
		{
			return mConnectWaitFlag;
		}
		
		public bool IsShopUse()
		{
			return mShopUse;
		}

		public Transform GetSkillAnimTrans(int nID)
		{
			return mSkillAnimCameraTrans[nID];
		}

		public Transform GetSkillEnemyTrans(int nID)
		{
			return mSkillEnemyTrans[nID];
		}

		/// <summary>
		/// Polls the server for clan members who answered the rescue call. Each answering member is
		/// queued once, guarded by mGvGAnserList, as player slot j + DEFAULT_SUMMON_OFFSET,
		/// matching the slot Start gave that member. long.Parse throws a FormatException if the
		/// stored chat id is not numeric.
		/// </summary>
		private void CheckRescue()
		{
			mRescueConnectWaitFlag = true;
			
			{
				// 取得判定用ID
				long chatID = long.Parse(dataContainer.GvgGetSupportAnswerChatId);
				
				// 最終取得日時
				string lastCheckDate = dataContainer.GvgGetSupportAnswerLastCheckDate;
				
				// Server
				dataContainer.Cm.setTask( dataContainer.Con.GetGvgSupportAnswer(chatID, lastCheckDate, 
					new Action<CalreTo.SummonRoad.GetGvgSupportAnswerResponse>( (GetGvgSupportAnswerRes) => {
					
					if(GetGvgSupportAnswerRes == null)
					{
						
					}
					else
					{
						for(int i=0; i<GetGvgSupportAnswerRes.UserIdList.Count; ++i)
						{
							for(int j=0; j<dataContainer.ClanMemberCardList.Length; ++j)
							{
								if(GetGvgSupportAnswerRes.UserIdList[i].user_id == dataContainer.ClanMemberCardList[j].user_id
														&& mGvGAnserList[j] == false)
								{
									mGvGAnserList[j] = true;
									mGvGSummonList[mGvGAnserCount] = j + Common.DEFAULT_SUMMON_OFFSET;
									++mGvGAnserCount;
								}
							}
						}
					}
					
					mRescueConnectWaitFlag = false;
					
					dataContainer.Cm.finish();
				})));
			}
		}
		
		/// <summary>
		/// Builds the handler for transport errors. Yes closes the popup and runs retry_act. No
		/// shows a second popup that clears the request queue, destroys destroy_obj and loads the
		/// end scene, which then heads to the title.
		/// </summary>
		private RpcoderErrorHandler CreateErrorWindow( System.Action retry_act, GameObject destroy_obj = null )
		{
			RpcoderErrorHandler errorHandler = new RpcoderErrorHandler( delegate(string errorType, string message, string targetScene, object errorData ){
				WaitIcon.Stop();
				CommonUIRoot.Instance.isFront = true;
				mAlertFlag = true;
				new PopupMessage.Builder()
					.setText("通信に失敗しました。" + Global.getErrorCauseString(errorData) + "\nリトライしますか？" )
					.addButton(
						PopupButton.typeNo,
						(x) => {
							x.delayClose();
							new PopupMessage.Builder()
								.setText("タイトル画面に戻ります。")
								.addButton(
									PopupButton.typeOk,
									(x2) => {
										x2.close();
										CommonUIRoot.Instance.isFront = false;
										mAlertFlag = false;
										if(dataContainer.Cm != null)
										{
											dataContainer.Cm.Clear();
										}
										if(destroy_obj != null)
										{
											Destroy(destroy_obj);
											Resources.UnloadUnusedAssets();
										}
										BattleData.StoryStartFlag = false;
										BattleData.StoryEndFlag = false;
										BattleData.NextSceneName = "Title";
										Application.LoadLevel( "BattleEndScene" );
									}
								).open();
						}
					)
					.addButton( 
						PopupButton.typeYes, 
						(x) => {
							x.close();
							CommonUIRoot.Instance.isFront = false;
							mAlertFlag = false;
							retry_act();
						 } 
					)
					.open();
			});
			return errorHandler;
		}
		
		/// <summary>
		/// Same choice as CreateErrorWindow, but declining leaves through the end scene to the
		/// story when BattleData.StoryEndFlag is set, and to the my-page screen otherwise.
		/// </summary>
		private RpcoderErrorHandler CreateErrorFriendWindow( System.Action retry_act, GameObject destroy_obj = null )
		{
			RpcoderErrorHandler errorHandler = new RpcoderErrorHandler( delegate(string errorType, string message, string targetScene, object errorData ){
				WaitIcon.Stop();
				CommonUIRoot.Instance.isFront = true;
				mAlertFlag = true;
				new PopupMessage.Builder()
					.setText("通信に失敗しました。" + Global.getErrorCauseString(errorData) + "\nリトライしますか？" )
					.addButton(
						PopupButton.typeNo,
						(x) => {
							x.delayClose();
							new PopupMessage.Builder()
								.setText("フレンド申請できませんでした。")
								.addButton(
									PopupButton.typeOk,
									(x2) => {
										x2.close();
										CommonUIRoot.Instance.isFront = false;
										mAlertFlag = false;
										if(dataContainer.Cm != null)
										{
											dataContainer.Cm.Clear();
										}
										if(destroy_obj != null)
										{
											Destroy(destroy_obj);
											Resources.UnloadUnusedAssets();
										}
										if(BattleData.StoryEndFlag)
										{
											BattleData.NextSceneName = "Story";
											Application.LoadLevel( "BattleEndScene" );
										}
										else
										{
											BattleData.StoryStartFlag = false;
											BattleData.NextSceneName = "MyPage";
											Application.LoadLevel( "BattleEndScene" );
										}
									}
								).open();
						}
					)
					.addButton( 
						PopupButton.typeYes, 
						(x) => {
							x.close();
							CommonUIRoot.Instance.isFront = false;
							mAlertFlag = false;
							retry_act();
						 } 
					)
					.open();
			});
			return errorHandler;
		}
		
		/// <summary>
		/// Used when the server answers with an error code. There is no retry: it also releases the
		/// asset bundle manager before leaving through the end scene towards the title.
		/// </summary>
		public void CreateErrorBattleResultWindow( GameObject destroy_obj = null )
		{
			WaitIcon.Stop();
			CommonUIRoot.Instance.isFront = true;
			mAlertFlag = true;
			new PopupMessage.Builder()
				.setText("通信に失敗しました。\nタイトルに戻ります。" )
				.addButton(
					PopupButton.typeOk,
					(x) => {
						x.close();
						CommonUIRoot.Instance.isFront = false;
						mAlertFlag = false;
						if(dataContainer.Cm != null)
						{
							dataContainer.Cm.Clear();
						}
						if(destroy_obj != null)
						{
							Destroy(destroy_obj);
							Resources.UnloadUnusedAssets();
						}
						Global.assetBundleManager.Release();
						BattleData.StoryStartFlag = false;
						BattleData.StoryEndFlag = false;
						BattleData.NextSceneName = "Title";
						Application.LoadLevel( "BattleEndScene" );
					}
				).open();
		}

		/// <summary>
		/// The table index combines rarity and element. Rarity is counted from 2-star and floored
		/// at 0, so if ELEMENT_TYPE_MAX were 6, rarity index 2 and element 3 would land at 15. When
		/// shown on screen, the drop joins an existing item slot of the same rarity, or else takes
		/// the first free slot.
		/// </summary>
		public void SetDropItemIndex(int nID, bool bDrop = true)
		{
			int nElement = dataContainer.QuestItemList[nID].elementType;
			int nRarity = (int)dataContainer.QuestItemList[nID].rarity - Battle.Common.RARITY_STAR2_INDEX;
			if(nRarity < 0)
			{
				nRarity = 0;
			}
			
			int nRarityIndex = nRarity;
			nRarity *= Battle.Common.ELEMENT_TYPE_MAX;
			mItemRarityList[nRarity+nElement] = nRarityIndex;
			mItemElementList[nRarity+nElement] = nElement;
			mItemNameList[nRarity+nElement] = dataContainer.QuestItemList[nID].item_name;
			mItemEfficacyList[nRarity+nElement] = dataContainer.QuestItemList[nID].item_text;
			mItemIndexList[nRarity+nElement]++;
			
			if(bDrop == true)
			{
				bool bCreate = false;
				int nSetIndex = -1;
				// The loop keeps looking for a matching slot after finding a free one, so a match
				// anywhere among the ten slots wins over the first free slot.
				for(int i=0; i<MAX_DRAW_DROP; ++i)
				{
					if(bCreate == false)
					{
						if(mDropNumList[i] > 0)
						{
							if(mDropBadgeFlag[i] == false && mDrawDropRarity[i] == nRarityIndex)
							{
								mDropNumList[i]++;
								bCreate = true;
								break;
							}
						}
						else
						{
							if(nSetIndex == -1)
							{
								nSetIndex = i;
							}
						}
					}
				}
				
				if(bCreate == false && nSetIndex != -1)
				{
					mDrawDropRarity[nSetIndex] = nRarityIndex;
					mDropNumList[nSetIndex] = 1;
					mDropBadgeFlag[nSetIndex] = false;
				}
			}
		}
		
		public int GetDropItemIndexVal(int nIndex)
		{
			return mItemIndexList[nIndex];
		}
		
		public string GetDropItemName(int nIndex)
		{
			return mItemNameList[nIndex];
		}

		public string GetDropItemText(int nIndex)
		{
			return mItemEfficacyList[nIndex];
		}

		public int GetDropItemRarity(int nIndex)
		{
			return mItemRarityList[nIndex];
		}

		public int GetDropItemElement(int nIndex)
		{
			return mItemElementList[nIndex];
		}

		/// <summary>
		/// Same layout as SetDropItemIndex, with badge_id taking the place of the element in the
		/// index. Badges only merge with badge slots.
		/// </summary>
		public void SetDropBadgeIndex(int nID, bool bDrop = true)
		{
			int nBadgeID = (int)dataContainer.QuestBadgeList[nID].badge_id;
			int nRarity = (int)dataContainer.QuestBadgeList[nID].rarity - Battle.Common.RARITY_STAR2_INDEX;
			if(nRarity < 0)
			{
				nRarity = 0;
			}

			int nRarityIndex = nRarity;
			nRarity *= Battle.Common.ELEMENT_TYPE_MAX;

			mBadgeRarityList[nRarity+nBadgeID] = nRarityIndex;
			mBadgeElementList[nRarity+nBadgeID] = nBadgeID;
			mBadgeNameList[nRarity+nBadgeID] = dataContainer.QuestBadgeList[nID].badge_name;
			mBadgeEfficacyList[nRarity+nBadgeID] = dataContainer.QuestBadgeList[nID].badge_text;
			mBadgeIndexList[nRarity+nBadgeID]++;
			
			if(bDrop == true)
			{
				bool bCreate = false;
				int nSetIndex = -1;
				for(int i=0; i<MAX_DRAW_DROP; ++i)
				{
					if(bCreate == false)
					{
						if(mDropNumList[i] > 0)
						{
							if(mDropBadgeFlag[i] == true && mDrawDropRarity[i] == nRarityIndex)
							{
								mDropNumList[i]++;
								bCreate = true;
								break;
							}
						}
						else
						{
							if(nSetIndex == -1)
							{
								nSetIndex = i;
							}
						}
					}
				}
				
				if(bCreate == false && nSetIndex != -1)
				{
					mDrawDropRarity[nSetIndex] = nRarityIndex;
					mDropNumList[nSetIndex] = 1;
					mDropBadgeFlag[nSetIndex] = true;
				}
			}
		}
		
		public int GetDropBadgeIndexVal(int nIndex)
		{
			return mBadgeIndexList[nIndex];
		}
		
		public string GetDropBadgeName(int nIndex)
		{
			return mBadgeNameList[nIndex];
		}
		
		public string GetDropBadgeText(int nIndex)
		{
			return mBadgeEfficacyList[nIndex];
		}
		
		public int GetDropBadgeRarity(int nIndex)
		{
			return mBadgeRarityList[nIndex];
		}
		
		public int GetDropBadgeElement(int nIndex)
		{
			return mBadgeElementList[nIndex];
		}
		
		/// <summary>
		/// Rebuilds the counts from the full quest item and badge lists without touching the
		/// on-screen slots. The rarity and element arrays are not cleared here, only overwritten
		/// for the entries that occur.
		/// </summary>
		public void CalcGetObject()
		{
			for(int i=0; i<MAX_DROP_TYPE; ++i)
			{
				mItemIndexList[i] = 0;
				mBadgeIndexList[i] = 0;
				mItemNameList[i] = string.Empty;
				mBadgeNameList[i] = string.Empty;
				mItemEfficacyList[i] = string.Empty;
				mBadgeEfficacyList[i] = string.Empty;
			}
			
			for(int i=0; i<dataContainer.QuestItemList.Length; ++i)
			{
				SetDropItemIndex(i, false);
			}
			
			for(int i=0; i<dataContainer.QuestBadgeList.Length; ++i)
			{
				SetDropBadgeIndex(i, false);
			}
		}
		
		public bool IsGoalEnd()
		{
			return mGoalEnd;
		}
		
		public bool IsFinishBossEnd()
		{
			return mFinishBossEnd;
		}
		
		public UserBaseContainer GetBeforeUserBase()
		{
			return mBeforeUserBase;
		}

		public bool IsLevelUp()
		{
			return mLevelUpFlag;
		}

		public bool IsTimeBonus()
		{
			return mTimeBonusFlag;
		}

		public int GetTimeBonusYuni()
		{
			return mTimeBonusYuni;
		}

		public int GetTimeBonuOrb()
		{
			return mTimeBonusOrb;
		}

		public int GetBeforeFriendNum()
		{
			return mBeforeFriendNum;
		}

		public int GetAfterFriendNum()
		{
			return mAfterFriendNum;
		}
		
		public int GetBeforeUserExp()
		{
			return mBeforeUserExp;
		}
		
		public int GetAfterUserExp()
		{
			return mAfterUserExp;
		}
		
		public int GetBeforeUserLv()
		{
			return mBeforUserLv;
		}
		
		public int GetAfterUserLv()
		{
			return mAfterUserLv;
		}
		
		public float GetBeforeUserGageRate()
		{
			return mBeforeUserGageRate;
		}
		
		public float GetAfterUserGageRate()
		{
			return mAfterUserGageRate;
		}
		// LEVEL_UP_PARAM
		
		public int GetBeforeExp(int nIndex)
		{
			return mBeforeExp[nIndex];
		}
		
		public int GetAfterExp(int nIndex)
		{
			return mAfterExp[nIndex];
		}
		
		public int GetBeforeCardLv(int nIndex)
		{
			return mBeforeCardLv[nIndex];
		}
		
		public int GetAfterCardLv(int nIndex)
		{
			return mAfterCardLv[nIndex];
		}

		public int GetMaxCardLv(int nIndex)
		{
			return mCardMaxLv[nIndex];
		}

		public float GetBeforeGageRate(int nIndex)
		{
			return mBeforeGageRate[nIndex];
		}
		
		public float GetAfterGageRate(int nIndex)
		{
			return mAfterGageRate[nIndex];
		}
		
		public void AddSkillPoint(int nIndex)
		{
			mBattleSkillPoint[nIndex]++;
			if(mBattleSkillPoint[nIndex] > mBattleSkillPointMax[nIndex])
			{
				mBattleSkillPoint[nIndex] = mBattleSkillPointMax[nIndex];
			}
		}	

		public void SetForceSkillID(int nID)
		{
			mForceSkillID = nID;
		}
		
		public int GetForceSkillID()
		{
			return mForceSkillID;
		}
		
		public bool IsTutorialFlag()
		{
			return mBattleTutorialFlag;
		}

		public void SetClearOnlyEffect()
		{
			// SET_UI
			mGameSceneEffect.SetActive(true);
			mClearBackObj.SetActive(true);
			mGameSceneEffect.DrawClear();
			mAudioManager.PlayBgm(Common.BGM_BF_CLEAR_INDEX);
			mAudioManager.PlaySe(Common.SE_BF_FINISH_INDEX);
			// WIN
			mGeneralUnit[0].SetWinAnim();
		}

		public void SetGeneralSetFlag(bool bSet)
		{
			mBattleGeneralSetEndFlag = bSet;
		}
		
		public bool GetGeneralSetFlag()
		{
			return mBattleGeneralSetEndFlag;
		}

		public void SetGvGModeFlag(bool bSet)
		{
			mGvGModeFlag = bSet;
		}
		
		public bool GetGvGModeFlag()
		{
			return mGvGModeFlag;
		}

		public void SetSubjugationFlag(bool bSet)
		{
			mSubjugationFlag = bSet;
		}
		
		public bool GetSubjugationFlag()
		{
			return mSubjugationFlag;
		}

		public void SetMatchlessModeFlag(bool bSet)
		{
			mMatchlessModeFlag = bSet;
		}
		
		public bool GetMatchlessModeFlag()
		{
			return mMatchlessModeFlag;
		}

		public bool GetAllCardInitEnd()
		{
			for(int i=0; i<Common.PLAYER_MAX; ++i)
			{
				if(mBattleCardInitEnd[i] == false)
				{
					return false;
				}
			}
			return true;
		}
		
		public void SetCardInitEnd(int nIndex)
		{
			mBattleCardInitEnd[nIndex] = true;
		}

		/// <summary>
		/// Only fades out after the start request has succeeded. It returns true once the panel
		/// reaches alpha 0, so the caller should keep calling it until then.
		/// </summary>
		public bool CheckSubWaitAlpha()
		{
			bool bRet = false;
			
			if(mStartConnectFlag == true)
			{
				mWaitPanelObj.SetActive(true);
				mAlpha -= ADD_ALPHA;
				if(mAlpha <= 0.0f)
				{
					bRet = true;
					mAlpha = 0.0f;
				}
				mColor.a = mAlpha;
				mWaitPanelSp.color = mColor;
			}
			
			return bRet;
		}
		
		public bool CheckAddWaitAlpha()
		{
			bool bRet = false;
			
			mWaitPanelObj.SetActive(true);
			mAlpha += ADD_ALPHA;
			if(mAlpha >= 1.0f)
			{
				bRet = true;
				mAlpha = 1.0f;
			}
			mColor.a = mAlpha;
			mWaitPanelSp.color = mColor;
			
			return bRet;
		}

		public void SetGameOverInitFlag(bool bSet)
		{
			mGameOverInitFlag = bSet;
		}

		public bool GetGameOverInitFlag()
		{
			return mGameOverInitFlag;
		}

		public int GetDropNum(int nIndex)
		{
			return (mDropNumList[nIndex]);
		}
		
		public int GetDropRarity(int nIndex)
		{
			return (mDrawDropRarity[nIndex]);
		}
		
		public bool GetDropBadgeFlag(int nIndex)
		{
			return (mDropBadgeFlag[nIndex]);
		}

		public bool IsGvGAttackFlag()
		{
			return mGvgAttackFlag;
		}

		public int GetGvGBasePoint()
		{
			return mGvgBasePoint;
		}

		public int GetGvGTimeBonus()
		{
			return mGvgTimeBonus;
		}

		public int GetGvGComboBonus()
		{
			return mGvgComboBonus;
		}

		public int GetGvGBringBonus()
		{
			return mGvgBringBonus;
		}

		public int GetGvGCompBonus()
		{
			return mGvgCompBonus;
		}

		public int GetGvGPoint()
		{
			return mGvgPoint;
		}

		public int GetMatKill()
		{
			return mMatKill;
		}
		
		public int GetMatRKill()
		{
			return mMatRKill;
		}
		
		public int GetMatStage()
		{
			return mMatStage;
		}
		
		public int GetMatKillAll()
		{
			return mMatKillAll;
		}

		public void AddDamageAll(int nAdd)
		{
			mDamageAll += nAdd;
		}
		
		public int GetDamageAll()
		{
			return mDamageAll;
		}

		/// <summary>
		/// Loads one helper at a time, one state per call, from Update. NON waits for a free active
		/// slot and a queued helper. INIT creates the unit body from its bundle. ATK and SET load
		/// its attack effects. ATK_SE loads new attack sounds. LOAD summons it once the battle is
		/// running. A bundle error skips that helper and returns to NON.
		/// </summary>
		public bool CheckUnitLoad()
		{
			bool bRet = false;

			if(m_AssetBundleObjects != null)
			{
				if(m_AssetBundleObjects.isError == true)
				{
					if(mBattlePauseFlag == false)
					{
						if(mBattleStartTimeFlag == true)
						{
							if(mTimeManager.IsStartFlag() == true)
							{
								m_AssetBundleObjects = null;
								Global.assetBundleManager.Unload(mAssetBundleID);
								mAssetBundleID = -1;
								
								Debug.Log("LOAD_ERROR");
								
								mGvGLoadCount++;
								if(mMatchlessModeFlag == true)
								{
									int nNum = mGvGAnserCount-mGvGLoadCount;
									mMatchlessLabelNo.text = nNum.ToString();
								}
								
								mGvGuState = GVG_U_STATE.NON_STATE;
							}
						}
					}
				}
			}
			
			switch(mGvGuState)
			{
				case GVG_U_STATE.NON_STATE:
					{
						int nMax = Common.GVG_SUMMON_MAX;
						if(mMatchlessModeFlag == true)
						{
							nMax = Common.HELP_SUMMON_MAX;
						}
						
						if(mGvGActiveUnit < nMax)
						{
							// A queued helper whose paramID is -1 is never taken, so the loader
							// keeps retrying the same queue entry.
							if(mGvGAnserCount > mGvGLoadCount)
							{
								Debug.Log("NON_STATE");
								
								int nIndex = mGvGSummonList[mGvGLoadCount] - Common.DEFAULT_SUMMON_OFFSET;
								
								if(mBattleRoot.mClanArmyParam[nIndex].paramID > -1)
								{
									string strUrl = Global.GetUnitImageUrl(mBattleRoot.mClanArmyParam[nIndex].paramImageID);
									var targetPathList = new string[] { "Unit" + mBattleRoot.mClanArmyParam[nIndex].paramImageID.ToString("D4") };
									
									mAssetBundleID = Global.assetBundleManager.Load(strUrl, targetPathList, false, false);
									m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);
									mGvGuState = GVG_U_STATE.INIT_STATE;
								}
							}
						}
					}
					break;
					
				case GVG_U_STATE.INIT_STATE:
					{
						if(m_AssetBundleObjects != null)
						{
							if(m_AssetBundleObjects.isDone == true)
							{
								Debug.Log("INIT_STATE");
								
								GameObject tGameObj = Instantiate(m_AssetBundleObjects.Object[0].asset as GameObject, new Vector3(0, 0, 0),Quaternion.identity) as GameObject;
								tGameObj.SetActive(true);

								AtkSeData tAtkSeData = tGameObj.GetComponent<AtkSeData>();
								if(tAtkSeData != null)
								{
									int nIndex = mGvGSummonList[mGvGLoadCount] - Common.DEFAULT_SUMMON_OFFSET;
									
									mBattleRoot.mClanArmyParam[nIndex].paramAtkSe = tAtkSeData.mAtkSe;
									mBattleRoot.mClanArmyParam[nIndex].paramAtkEndSe = tAtkSeData.mAtkEndSe;

									mBattleRoot.SetAtkSe(mBattleRoot.mClanArmyParam[nIndex].paramAtkSe);
									mBattleRoot.SetAtkSe(mBattleRoot.mClanArmyParam[nIndex].paramAtkEndSe);
									
									mPlayerUnit[mGvGSummonList[mGvGLoadCount]].SetAtkSeNo(mBattleRoot.mClanArmyParam[nIndex].paramAtkSe, mBattleRoot.mClanArmyParam[nIndex].paramAtkEndSe);
								}

								mPlayerUnit[mGvGSummonList[mGvGLoadCount]].SetChildObjectParam(tGameObj.GetComponent<UnitBaseAnim>(), tGameObj.GetComponent<SpriteRenderer>());
						 
								tGameObj.transform.parent = mPlayerUnit[mGvGSummonList[mGvGLoadCount]].transform;
								tGameObj.transform.localPosition = new Vector3(0, 0, 0);
								tGameObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
								mPlayerUnit[mGvGSummonList[mGvGLoadCount]].SetChildrenObject(tGameObj);

								m_AssetBundleObjects = null;
								Global.assetBundleManager.Unload(mAssetBundleID);
								mAssetBundleID = -1;
								
								if(mSkillSeLoadFlag == true)
								{
									Global.assetBundleManager.Release();
								}
								
								mGvGuState = GVG_U_STATE.ATK_STATE;
							}
						}
					}
					break;
					
				case GVG_U_STATE.ATK_STATE:
					{
						Debug.Log("ATK_STATE");
						
						int nIndex = mGvGSummonList[mGvGLoadCount] - Common.DEFAULT_SUMMON_OFFSET;
						
						int nAtkElementID = mBattleRoot.mClanArmyParam[nIndex].paramElementAtkID;
						string strUrl = Global.GetAtkEffectImageUrl(nAtkElementID);
						var targetPathList = new string[] { "UnitAtkEffect" + nAtkElementID.ToString() };
						mAssetBundleID = Global.assetBundleManager.Load(strUrl, targetPathList, false, false);
						m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);
						mGvGuState = GVG_U_STATE.SET_STATE;
					}
					break;
					
				case GVG_U_STATE.SET_STATE:
					{
						if(m_AssetBundleObjects != null)
						{
							if(m_AssetBundleObjects.isDone == true)
							{
								Debug.Log("SET_STATE");
								
								GameObject tAtkObj = m_AssetBundleObjects.Object[0].asset as GameObject;
								var tList = tAtkObj.GetComponent<GameObjectList>();

								int nIndex = mGvGSummonList[mGvGLoadCount] - Common.DEFAULT_SUMMON_OFFSET;
								
								// Each helper owns two consecutive effect entries in
								// mElementClanAtkObj, at member index times 2 and the entry after
								// it.
								mBattleRoot.mElementClanAtkObj[nIndex*2] = tList.ListData[0];
								mBattleRoot.mElementClanAtkObj[(nIndex*2)+1] = tList.ListData[1];
								mPlayerUnit[mGvGSummonList[mGvGLoadCount]].SetElementClanAtk(nIndex);
								
								m_AssetBundleObjects = null;
								Global.assetBundleManager.Unload(mAssetBundleID);
								mAssetBundleID = -1;
								
								if(mBattleRoot.mClanArmyParam[nIndex].paramBulletID > -1)
								{
									Debug.Log("NEXT_L");

									mPlayerUnit[mGvGSummonList[mGvGLoadCount]].SetBulletParam(mBattleRoot.mClanBulletParam[nIndex], mPlayerUnit[mGvGSummonList[mGvGLoadCount]].GetArmyType(), mPlayerUnit[mGvGSummonList[mGvGLoadCount]].GetElementType());
									
									// 攻撃SE読み込み
									if(mBattleRoot.GetStartClanAtkSe() == mBattleRoot.GetAtkSeCountMax())
									{
										mGvGuState = GVG_U_STATE.LOAD_STATE;
									}
									else
									{
										mGvGuState = GVG_U_STATE.ATK_SE;
									}
								}
								else
								{
									Debug.Log("NEXT_L");

									// 攻撃SE読み込み
									if(mBattleRoot.GetStartClanAtkSe() == mBattleRoot.GetAtkSeCountMax())
									{
										mGvGuState = GVG_U_STATE.LOAD_STATE;
									}
									else
									{
										mGvGuState = GVG_U_STATE.ATK_SE;
									}
								}
								
								if(mSkillSeLoadFlag == true)
								{
									Global.assetBundleManager.Release();
								}
							}
						}
					}
					break;
					
				case GVG_U_STATE.ATK_SE:
					{
						if(mBattleRoot.LoadBundleClanAtkSeUpdate())
						{
							// SKILL_SE
							for(int i=mBattleRoot.GetStartClanAtkSe(); i<mBattleRoot.GetAtkSeCountMax(); ++i)
							{
								mAtkSeAudioManager.mSeClip[i] = mBattleRoot.mAtkSeClip[i];
							}
							
							mBattleRoot.UpdateStartClanAtkSe();
							Global.assetBundleManager.Release();
							
							mGvGuState = GVG_U_STATE.LOAD_STATE;
						}
					}
					break;
					
				case GVG_U_STATE.LOAD_STATE:
					{
						if(mBattlePauseFlag == false)
						{
							if(mBattleStartTimeFlag == true)
							{
								if(mTimeManager.IsStartFlag() == true)
								{
									Debug.Log("LOAD_STATE");
									
									GvGSummonUnit(mGvGSummonList[mGvGLoadCount]);
									
									mGvGLoadCount++;
									if(mMatchlessModeFlag == true)
									{
										int nNum = mGvGAnserCount-mGvGLoadCount;
										mMatchlessLabelNo.text = nNum.ToString();
									}
									
									mGvGuState = GVG_U_STATE.NON_STATE;
								}
							}
						}
					}
					break;
			}
			
			return bRet;
		}

		public int GetMaxAllEnemy()
		{
			int nMax = mCountWaveMaxEnemy + mCountBoss;
			return nMax;
		}
		
		public int GetCrushingAllEnemy()
		{
			int nMax = mCountCrushingEnemy + mCountCrushingBoss;
			return nMax;
		}

		/// <summary>
		/// Frees one active helper slot, so CheckUnitLoad's NON state can bring in the next queued
		/// helper.
		/// </summary>
		public void SetSubActiveClanUnit()
		{
			--mGvGActiveUnit;
		}

		// RAID_DATA
		public void AddRaidDamage(int nAdd)
		{
			mRaidDamage += nAdd;
		}
		
		public void SetRaidDamage(int nSet)
		{
			mRaidDamage = nSet;
		}
		
		public int GetRaidDamage()
		{
			return mRaidDamage;
		}
		
		public void SetRaidClear(bool bSet)
		{
			mRaidClear = bSet;
		}
		
		public bool GetRaidClear()
		{
			return mRaidClear;
		}
		
		// CLAN_DATA
		public void AddGvGDamage(int nAdd)
		{
			mGvGDamage += nAdd;
		}
		
		public void SetGvGDamage(int nSet)
		{
			mGvGDamage = nSet;
		}
		
		public int GetGvGDamage()
		{
			return mGvGDamage;
		}
		
		public void SetGvGClear(bool bSet)
		{
			mGvGClear = bSet;
		}
		
		public bool GetGvGClear()
		{
			return mGvGClear;
		}

		// MATCH_DATA
		public void SetMatchlessClear(bool bSet)
		{
			mMatchlessClear = bSet;
		}
		
		public bool GetMatchlessClear()
		{
			return mMatchlessClear;
		}

		public void SetRecordMaxDamage(int nDamage)
		{
			if(mRecordMaxDamage < nDamage)
			{
				mRecordMaxDamage = nDamage;
			}
		}
		
		/// <summary>
		/// Must be called before the killing blow is counted, while exactly one enemy or boss
		/// remains. Only the first such call with a player id, nID &gt;= 0, records the finishing
		/// army and element, and also marks a skill finish when bSkill is set.
		/// </summary>
		public void CheckFinishAttack(int nID, bool bSkill = false)
		{
			if(mRecordFinishCheck == false)
			{
				int nRemain = (mCountWaveMaxEnemy-mCountCrushingEnemy) + (mCountBoss-mCountCrushingBoss);
				if(nRemain == 1)
				{
					if(nID >= 0)
					{
						mRecordFinishArmy[(int)mPlayerUnit[nID].GetArmyType()] = true;
						mRecordFinishElement[(int)mPlayerUnit[nID].GetElementType()] = true;
						if(bSkill == true)
						{
							mRecordFinishSkill = true;
						}
						mRecordFinishCheck = true;
					}
				}
			}
		}

		public void DebugHitDrawSet()
		{
		}

		/// <summary>
		/// Raises the application pause event.
		/// </summary>
		/// <param name="pauseStatus">If set to <c>true</c> pause status.</param>
		private void OnApplicationPause(bool pauseStatus)
		{
			// When the app is sent to the background during normal play, this opens the battle
			// menu through mBtnMenu. It does nothing if any dialog is already open, a request is
			// pending, an alert is shown, a skill plays, or this is a tutorial.
			if(pauseStatus)
			{
				if(mBattleSkillFlag == false)
				{
					if(IsTutorialFlag() == false)
					{
						if(mAlertFlag == false)
						{
							if(mMenuSelectObj.activeSelf != true)
							{
								if(mLastSelectObj.activeSelf != true)
								{
									if(mSkillMenuSelect.gameObject.activeSelf != true)
									{
										if(mContinueSelectObj.activeSelf != true)
										{
											if(mContinueCheckObj.activeSelf != true)
											{
												if(IsConnectWait() == false)
												{
													if(mJewelSelectObj.activeSelf != true)
													{
														if(mFriendSelectObj.activeSelf != true)
														{
															if(mFriendErrorCheckObj.activeSelf != true)
															{
																mBtnMenu.OnEscapePress();
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		private void OnDestroy()
		{
			// Releases the bundle CheckUnitLoad may still be loading. When nothing is loading, the
			// id passed here is -1.
			Global.assetBundleManager.Unload(mAssetBundleID);
		}

		/// <summary>
		/// Matchless mode only: waves 0, 1 and 2 show the first, second and final banner with the
		/// wave sound, each at most once per battle. Other wave numbers show nothing.
		/// </summary>
		public void SetWaveEffect(int nWave)
		{
			if(mMatchlessModeFlag == true)
			{
				if(nWave == 0)
				{
					if(mWave1stFlag == false)
					{
						mWave1stFlag = true;
						mWave1stObj.transform.parent = tPanelMain;
						mWave1stObj.SetActive(true);
						mAudioManager.PlaySe(Common.SE_BF_WAVE_INDEX);
					}
				}
				else
				if(nWave == 1)
				{
					if(mWave2ndFlag == false)
					{
						mWave2ndFlag = true;
						mWave2ndObj.transform.parent = tPanelMain;
						mWave2ndObj.SetActive(true);
						mAudioManager.PlaySe(Common.SE_BF_WAVE_INDEX);
					}
				}
				else
				if(nWave == 2)
				{
					if(mWaveFinalFlag == false)
					{
						mWaveFinalFlag = true;
						mWaveFinalObj.transform.parent = tPanelMain;
						mWaveFinalObj.SetActive(true);
						mAudioManager.PlaySe(Common.SE_BF_WAVE_INDEX);
					}
				}
			}
		}
	}
}
