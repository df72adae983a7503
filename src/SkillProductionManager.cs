/*
 * Runs the full-screen skill presentation in battle and applies the skill's damage, healing and
 * additional effects to the units in range. The caller first runs Init to find the background and
 * front overlays, then SetSkillStartParam to store the user, the skill IDs and the per-target base
 * damage, then optionally SetSkillAdditionalParam1..3, then SetSkillStart, and then calls Update
 * every frame. Update steps a state machine: fade and reposition, camera zoom, aura, character
 * cut-in, skill animation, camera return. Animation events from the user's unit apply hits one at
 * a time, while the skip path applies every hit at once. A separate skill BGM state fades the
 * battle BGM down and back on each Update.
 */
using Battle;
using UnityEngine;

public class SkillProductionManager {

	private const int DAMAGE_DRAW_VAL_WAIT = 20;
	private const int DAMAGE_DRAW_END_WAIT = 40;
	private const int MULTI_HIT_VAL = 2;
	private const float FIRST_CUTIN_BACK_ALPHA = 0.8f;
	private const float CHECK_ENABLE_VAL = 0.1f;
	private const float SKIL_BGM_CANGE_VAL = 6f;

	/// <summary>
	/// Every step reaches units, the effect and audio managers, the timer and the scroll map
	/// through this reference, so it must be assigned before any other method here is called.
	/// </summary>
	public BattleManager_Script mBattleManager;		//バトルマネージャー
	public CameraMain_Script	mCameraMain;		//メインカメラ
	public MoveCamera_Script	mMoveCamera;		//移動カメラ
	public GameObject mUIRoot;						//UIルート

	/// <summary>
	/// Only activated here, right before the character cut-in plays. This class never turns it off
	/// again.
	/// </summary>
	public GameObject mChrCutInCamera;				//キャラカットインカメラ
	public CutInChrManager mCutInChrManager;		//キャラカットインマネージャー

	/// <summary>
	/// Activated once per skill, on the first finish event, right before the finish cut-in plays.
	/// </summary>
	public GameObject mFinishCutInCamera;			//フィニッシュカットインカメラ
	public CutInFinishManager mCutInFinishManager;	//フィニッシュカットインマネージャー

	/// <summary>
	/// Both are found by Init. The front overlay gives the black and white flashes that open and
	/// close the sequence. The back layer dims the stage behind the unit to about 0.8.
	/// </summary>
	SkillBack mSkillBack;			//スキル用背景
	SkillBack mSkillFront;			//スキル用前景
	GameObject mSkillParticleObject;//スキル用パーティクルオブジェクト

	Vector2 mSkillPos = new Vector2();		//スキルを使った場所
	/// <summary>
	/// Local position of the skill enemy transform, captured on the first frame the user's
	/// animation raises its enemy-trans event. Later frames move the targets by their offset from
	/// this point.
	/// </summary>
	Vector3 mBaseEnemyTransPos = new Vector3();		//スキル演出対象動かす場所

	/// <summary>
	/// Last time scale applied from an animation time event. SetSkillStart resets it to -1 so that
	/// the first event always differs by more than 0.01 and is applied.
	/// </summary>
	float mSkillTimeScale;			//スキル処理でのタイムスケール
	/// <summary>
	/// Selects the persistent particle fetched through GetSkillParticle when the skill attack
	/// begins.
	/// </summary>
	int   mSkillMainID;				//スキルの背景ID
	/// <summary>
	/// Selects the one-shot particle spawned on each in-range unit at every hit. -1 turns these
	/// particles off.
	/// </summary>
	int   mSkillUnitID;				//スキル演出のユニットID
	/// <summary>
	/// Index of the player unit using the skill. It also indexes the cut-in sprite arrays and the
	/// 5-entry skill name array, so with a skill name it must stay below 5.
	/// </summary>
	int   mUseUnitID;				//演出に使っているユニット
	/// <summary>
	/// Hits applied so far, counted up once per hit event. It is compared with the maximum to find
	/// the last hit.
	/// </summary>
	int   mSkillAtkCount;			//攻撃回数
	int   mSkillAtkCountMax;		//最大攻撃回数

	/// <summary>
	/// False until the enemy-trans event fires. After that, CheckSkillAnimParam moves the targets
	/// every frame instead of waiting for the event.
	/// </summary>
	bool  mEnemyTransFlag;			//エネミー移動フラグ
	/// <summary>
	/// Keeps the finish cut-in and its sound to a single play per skill.
	/// </summary>
	bool  mFinishCutInFlag;			//フィニッシュカットイン用フラグ
	/// <summary>
	/// Set once a closing overlay fade has started. SkillEffectUpdate and SkillSkipUpdate wait for
	/// both this flag and the end of that fade before they wrap up.
	/// </summary>
	bool  mFinishFadeFlag;			//フィニッシュフェード用フラグ
	/// <summary>
	/// Makes the hit-reaction call on the targets happen only once per skill.
	/// </summary>
	bool  mSkillAnimHit;			//ヒットイベント用フラグ
	/// <summary>
	/// When set, the next hit uses finish damage, and the remaining hits are queued as extra
	/// damage. It is set by the damage event or by reaching the last of several hits, and each hit
	/// clears it again.
	/// </summary>
	bool  mSkillAnimDamage;			//ヒットイベント用フラグ
	/// <summary>
	/// Records that the cameras have already been attached to the skill animation transform, so
	/// that they are not attached a second time.
	/// </summary>
	bool mSkillAnimCamera;			//カメラ用フラグ
	
	/// <summary>
	/// Sized 5 in the constructor and indexed by card ID in SetCutInCharSkillImage, so card IDs run
	/// 0 to 4.
	/// </summary>
	int[] mElementType;				//カットイン用属性
	string[] mSkillName;			//カットイン用スキル名
	/// <summary>
	/// Per-target base damage, indexed by unit ID: 25 players, 100 enemies, 10 bosses.
	/// CalcSkillDamage rewrites only the entries of units in range. Other entries keep values from
	/// earlier skills.
	/// </summary>
	int[] mSkillPlayerNormalDamage;	//プレイヤー通常ダメージ
	int[] mSkillPlayerFinishDamage;	//プレイヤーフィニッシュダメージ
	int[] mSkillEnemyNormalDamage;	//エネミー通常ダメージ
	int[] mSkillEnemyFinishDamage;	//エネミーフィニッシュダメージ
	int[] mSkillBossNormalDamage;	//ボス通常ダメージ
	int[] mSkillBossFinishDamage;	//ボスフィニッシュダメージ
	/// <summary>
	/// When this is nonzero, hits heal instead of dealing damage. SetSkillStartParam zeroes it for
	/// each skill and sets it only on the recovery branch.
	/// </summary>
	int mSkillRecoveryHp;			//スキルの回復Hp

	/// <summary>
	/// First of three effect slots. Every slot is cleared in SetSkillStartParam and filled through
	/// SetSkillAdditionalParam1..3. When slot 1 is eSKILL_NON, none of the three slots is applied.
	/// </summary>
	eADDITIONAL_SKILL_TYPE mInitAdditionalType1;//スキルの効果
	int mInitAdditionalMax1;		//継続時間
	float mInitAdditionalRate1;		//効果値

	eADDITIONAL_SKILL_TYPE mInitAdditionalType2;//スキルの効果
	int mInitAdditionalMax2;		//継続時間
	float mInitAdditionalRate2;		//効果値

	eADDITIONAL_SKILL_TYPE mInitAdditionalType3;//スキルの効果
	int mInitAdditionalMax3;		//継続時間
	float mInitAdditionalRate3;		//効果値

	/// <summary>
	/// True when neither the damage rate nor the recovery rate is above 0.1. Hits then only count
	/// toward applying the additional effects.
	/// </summary>
	bool mAdditionalOnly;			//スキルエフェクト演出があるか

	/// <summary>
	/// True from SetSkillStart until CameraEndUpdate finishes, and reported by
	/// IsSkillProductionFlag.
	/// </summary>
	bool  mSkillProductionFlag;		//演出のオンオフ用
	/// <summary>
	/// Read once per skill in SetSkillStart. It decides both the branch taken after the camera move
	/// and which wrap-up path runs.
	/// </summary>
	bool  mSkillSkipFlag;				//スキップのオンオフ用
	/// <summary>
	/// Set only on the non-skip path when the user's unit has its own skill sound. With the flag
	/// off, the BGM states stay at NON.
	/// </summary>
	bool  mSkillBgmSeFlag;				//独自BGM用フラグ
	int   mSkillBgmSeID;				//登録した独自BGM
	/// <summary>
	/// Channel returned when the skill audio manager plays the registered sound. It stays -1 until
	/// CheckSkillAnimSe sees that sound.
	/// </summary>
	int   mSkillBgmSeUseID;				//独自BGMの使用Id
	/// <summary>
	/// Volume moved each frame during the BGM fades. It is the BGM setting divided by 6, so 0.6
	/// gives 0.1 per frame. When the setting is 0.1 or lower, the step is 1.
	/// </summary>
	float mSkillBgmSubVal;				//独自BGMの音量変更値
	/// <summary>
	/// Compared with 0.8 when the cut-in ends, to choose between fading the background out or in
	/// from its current level.
	/// </summary>
	float mSkillBackAlpha;				//演出時の背景透明度
	
	eSKILL_STATE mSkillState;			//ステート状態
	eSKILL_BGM_STATE mSkillBgmState;	//サウンドステート状態
	
	/// <summary>
	/// NON means idle. BGM_OFF lowers the battle BGM each frame. MAIN holds it at zero while the
	/// skill sound plays. BGM_ON raises the BGM and lowers the skill sound until the setting is
	/// reached.
	/// </summary>
	private enum eSKILL_BGM_STATE
	{
		eSTATE_NON,
		eSTATE_BGM_OFF,
		eSTATE_MAIN,
		eSTATE_BGM_ON,
	}
	
	/// <summary>
	/// The run order differs from the declared order. The normal path is MOVE_INIT, MOVE_END,
	/// CAMERA_START, UNIT_AURA, CUTIN_CHR, SKILL_EFFECT, CAMERA_END and back to INIT. The skip path
	/// goes CAMERA_START, CUTIN_CHR, SKILL_SKIP, CAMERA_END. Update does nothing in INIT.
	/// </summary>
	private enum eSKILL_STATE
	{
		eSTATE_INIT,				//初期化
		eSTATE_MOVE_INIT,			//移動初期化
		eSTATE_MOVE_END,			//移動終了
		eSTATE_CUTIN_CHR,			//キャラカットイン
		eSTATE_CAMERA_START,		//カメラ開始
		eSTATE_UNIT_AURA,			//ユニットオーラ
		eSTATE_SKILL_EFFECT,		//スキルエフェクト
		eSTATE_CAMERA_END,			//カメラ終了
		eSTATE_SKILL_SKIP,			//スキップ
	}

	//コンストラクタ
	public SkillProductionManager()
	{
		// The -1 values mark that no unit or skill is set yet. The array sizes below set the
		// largest IDs that later indexing accepts.
		mSkillTimeScale = -1.0f;
		mSkillMainID = -1;
		mSkillUnitID = -1;
		mSkillBackAlpha = 1.0f;
		mUseUnitID = -1;
		mSkillAtkCount = 0;
		mSkillAtkCountMax = 0;
		mEnemyTransFlag = false;
		mSkillProductionFlag = false;
		mSkillSkipFlag = false;
		mSkillBgmSeFlag = false;
		mSkillBgmSeID = -1;
		mSkillBgmSeUseID = -1;
		mSkillBgmSubVal = 0.0f;
		mSkillBgmState = eSKILL_BGM_STATE.eSTATE_NON;
		mFinishCutInFlag = false;
		mFinishFadeFlag = false;
		mSkillAnimHit = false;
		mSkillAnimDamage = false;
		mSkillAnimCamera = false;
		mElementType = new int[5];
		mSkillName = new string[5];
		mSkillPlayerNormalDamage = new int[25];
		mSkillPlayerFinishDamage = new int[25];
		mSkillEnemyNormalDamage = new int[100];
		mSkillEnemyFinishDamage = new int[100];
		mSkillBossNormalDamage = new int[10];
		mSkillBossFinishDamage = new int[10];
		mSkillRecoveryHp = 0;
		mInitAdditionalType1 = eADDITIONAL_SKILL_TYPE.eSKILL_NON;
		mInitAdditionalMax1 = 0;
		mInitAdditionalRate1 = 0.0f;
		mInitAdditionalType2 = eADDITIONAL_SKILL_TYPE.eSKILL_NON;
		mInitAdditionalMax2 = 0;
		mInitAdditionalRate2 = 0.0f;
		mInitAdditionalType3 = eADDITIONAL_SKILL_TYPE.eSKILL_NON;
		mInitAdditionalMax3 = 0;
		mInitAdditionalRate3 = 0.0f;
		mAdditionalOnly = false;
		// INIT keeps Update idle, apart from the BGM step, until SetSkillStart moves the state on.
		mSkillState = eSKILL_STATE.eSTATE_INIT;
	}

	//イイ感じにセットする用
	public void SetCutInCharSkillImage(int nCardID,int nElement,string sName)
	{
		// Registers cut-in resources per card. nCardID indexes the battle root's element line and
		// element objects and the 5-entry element and name arrays, so it must be 0 to 4.
		mCutInFinishManager.SetCutInEffect(nCardID,mBattleManager.mBattleRoot.mElementLineObj[nCardID]);//イイ感じに
		mCutInChrManager.SetCutInEffect(nCardID,mBattleManager.mBattleRoot.mElementKonaObj[nCardID]);//イイ感じに
		mElementType[nCardID] = nElement;//イイ感じに
		mSkillName[nCardID] = sName;//イイ感じに
	}

	//スキルつかった時の移動を設置する
	public void SetSkillStartParam(float fPosX,float fPosY,
									int nUseUnitID, 
									int nSkillMainID,int nSkillUnitID,
									float fAlpha = 1.0f, 
									int nMaxAttack = 1, float fDamageRate = 1.0f, float fRecoveryRate = 0.0f)
	{

		//追加効果用パラメータ
		mInitAdditionalType1 = eADDITIONAL_SKILL_TYPE.eSKILL_NON;
		// All three effect slots are cleared here. SetSkillAdditionalParam1..3 must therefore be
		// called after this method for the same skill, or their values are lost.
		mInitAdditionalMax1 = 0;
		mInitAdditionalRate1 = 0.0f;

		mInitAdditionalType2 = eADDITIONAL_SKILL_TYPE.eSKILL_NON;
		mInitAdditionalMax2 = 0;
		mInitAdditionalRate2 = 0.0f;

		mInitAdditionalType3 = eADDITIONAL_SKILL_TYPE.eSKILL_NON;
		mInitAdditionalMax3 = 0;
		mInitAdditionalRate3 = 0.0f;
		
		mSkillPos.x = fPosX;
		mSkillPos.y = fPosY;
		mUseUnitID = nUseUnitID;
		mSkillMainID = nSkillMainID;
		mSkillUnitID = nSkillUnitID;
		// Stored as the background level that CutInChrUpdate compares with 0.8.
		mSkillBackAlpha = fAlpha;
		// Cleared so that a recovery amount left from a previous skill cannot send this skill's
		// hits down the healing path.
		mSkillRecoveryHp = 0;

		//効果のみのスキルか
		mAdditionalOnly = false;
		//追加効果のみであるか
		if(fDamageRate > 0.1f)
		{
			// Fills the per-target normal and finish damage arrays for every unit in range, once,
			// before the animation starts.
			CalcSkillDamage(nMaxAttack,fDamageRate);
		}
		else if(fRecoveryRate > 0.1f)
		{
			// Healing per hit is the user's attack times the rate, truncated. For example, 1500 ×
			// 0.3 gives 450.
			float fHp = mBattleManager.GetPlayerUnit(mUseUnitID).GetAttack() * fRecoveryRate;
			mSkillRecoveryHp = (int)fHp;
		}
		else
		{
			// No damage and no healing: hits only count toward the point where the additional
			// effects are applied.
			mAdditionalOnly = true;
		}
		
		// The hit counter restarts at zero. nMaxAttack is the number of hits the animation is
		// expected to raise.
		mSkillAtkCount = 0;
		mSkillAtkCountMax = nMaxAttack;
	}

	//スキルつかった時の移動の初期化
	public void SetSkillStart()
	{
		// Read once here, so a change to the skip setting during the sequence has no effect until
		// the next skill.
		mSkillSkipFlag = mBattleManager.GetSkillSkipFlag();
		//スキル前景をかぶせる
		mSkillFront.gameObject.SetActive(true);
		// MoveInitUpdate waits for this front overlay fade to end before it moves the user, the
		// background and the cameras.
		mSkillFront.SetBlack();
		mSkillFront.SetFadeOut(0.1f,1.0f);
		
		//スキルフラグをオンに。
		mSkillProductionFlag = true;
		
		// The sprites and the skill name are looked up by the user's unit ID. mSkillName has 5
		// entries, so the ID must be below 5.
		mCutInChrManager.SetCutInID(mUseUnitID);
		mCutInChrManager.SetChrSprite(mBattleManager.mBattleRoot.mCutInChrSprite[mUseUnitID]);//イイ感じにしよう
		mCutInChrManager.SetNameSprite(mBattleManager.mBattleRoot.mElementNameSprite[mUseUnitID]);//イイ感じにしよう
		mCutInChrManager.SetSkillName(mSkillName[mUseUnitID]);
		//コンボ数
		mBattleManager.SetSkillCombo(mUseUnitID);
		// SetSkillCombo must run before the count is read so that it includes this skill. A count
		// of 3 shows chain number 1.
		mCutInChrManager.SetChainNo(mBattleManager.GetSkillComboCount() - 2);
		
		//持ち時間を止める
		mBattleManager.GetTimerManager().TimerStop();
		
		//いろんなものを設定しよう
		mSkillState = eSKILL_STATE.eSTATE_MOVE_INIT;
		// Every per-skill flag and sound field is reset here, so that nothing left from the
		// previous skill changes this sequence.
		mSkillTimeScale = -1.0f;
		mEnemyTransFlag = false;	
		mFinishCutInFlag = false;
		mFinishFadeFlag = false;
		mSkillAnimHit = false;
		mSkillAnimDamage = false;
		mSkillAnimCamera = false;
		mSkillBgmSeFlag = false;
		mSkillBgmSeID = -1;
		mSkillBgmSeUseID = -1;
		mSkillBgmState = eSKILL_BGM_STATE.eSTATE_NON;
		
		// When skipping, the BGM state stays NON, so SkillBgmUpdate does nothing for the whole
		// skill.
		if(!mSkillSkipFlag)
		{
			mSkillBgmSeFlag = mBattleManager.GetPlayerUnit(mUseUnitID).IsSkillBgmSe();
			if(mSkillBgmSeFlag)
			{
				mSkillBgmSeID = mBattleManager.GetPlayerUnit(mUseUnitID).GetSkillBgmSeID();
				mSkillBgmState = eSKILL_BGM_STATE.eSTATE_BGM_OFF;

				//イイ感じに
				if(MyPageData.m_BGMVolume > 0.1f)
				{
					// The step is one sixth of the setting. With 0.6 the BGM drops 0.1 per frame
					// and reaches zero after about six frames.
					mSkillBgmSubVal = MyPageData.m_BGMVolume / 6.0f;//イイ感じに
				}
				else
				{
					// A setting of 0.1 or lower drops to zero in one frame.
					mSkillBgmSubVal = 1;
				}
			}

		}

		//移動対象をフェードアウトさせる
		for(int i=0;i < mBattleManager.GetPlayerHitEnableCount();i++)
		{
			// Player units outside the range fade out, except the user. Every listed unit, in
			// range or not, loses its target icon and gets the skip setting.
			int nId = mBattleManager.GetPlayerHitEnableID(i);
			
			if(!mBattleManager.GetPlayerUnit(nId).IsSkillRangeFlag())
			{
				if(mUseUnitID != nId)
				{
					mBattleManager.GetPlayerUnit(nId).SetFadeOut();
				}
			}
			
			mBattleManager.GetPlayerUnit(nId).SetSkillTargetIcon(false);
			mBattleManager.GetPlayerUnit(nId).SkillSkipParamReset();
			mBattleManager.GetPlayerUnit(nId).SetLateSkipFlag(mSkillSkipFlag);
		}

		for(int i=0;i < mBattleManager.GetEnemyHitEnableCount();i++)
		{
			// Hit-enabled enemies outside the range fade out. Every listed enemy has its target
			// icon cleared and receives the skip setting.
			int nId = mBattleManager.GetEnemyHitEnableID(i);
			
			if(!mBattleManager.GetEnemyUnit(nId).IsSkillRangeFlag())
			{
				if(mUseUnitID != nId)
				{
					mBattleManager.GetEnemyUnit(nId).SetFadeOut();
				}
				else
				{
					mBattleManager.GetEnemyUnit(nId).SetFadeOut();
				}
			}

			mBattleManager.GetEnemyUnit(nId).SetSkillTargetIcon(false);
			mBattleManager.GetEnemyUnit(nId).SkillSkipParamReset();
			mBattleManager.GetEnemyUnit(nId).SetLateSkipFlag(mSkillSkipFlag);
		}

		for(int i=0;i < mBattleManager.GetEnemyScreenEnableCount();i++)
		{
			// Enemies in the on-screen list get the same treatment as the hit-enabled ones.
			int nId = mBattleManager.GetEnemyScreenEnableID(i);
			
			if(!mBattleManager.GetEnemyUnit(nId).IsSkillRangeFlag())
			{
				if(mUseUnitID != nId)
				{
					mBattleManager.GetEnemyUnit(nId).SetFadeOut();
				}
				else
				{
					mBattleManager.GetEnemyUnit(nId).SetFadeOut();
				}
			}

			mBattleManager.GetEnemyUnit(nId).SetSkillTargetIcon(false);
			mBattleManager.GetEnemyUnit(nId).SkillSkipParamReset();
			mBattleManager.GetEnemyUnit(nId).SetLateSkipFlag(mSkillSkipFlag);
		}

		for(int i=0;i < mBattleManager.GetGeneralCount();i++)
		{
			// General units fade when alive, without any range check.
			if(mBattleManager.GetGeneralUnit(i).GetHp() > 0)
			{
				mBattleManager.GetGeneralUnit(i).SetFadeOut();
			}
		}

		for(int i=0;i < mBattleManager.GetBossHitEnableCount();i++)
		{
			int nId = mBattleManager.GetBossHitEnableID(i);
			
			// Bosses outside the range fade out. Every listed boss has its icon cleared and its
			// skip parameters reset.
			if(!mBattleManager.GetBossUnit(nId).IsSkillRangeFlag())
			{
				mBattleManager.GetBossUnit(nId).SetFadeOut();
			}
			
			mBattleManager.GetBossUnit(nId).SetSkillTargetIcon(false);
			mBattleManager.GetBossUnit(nId).SkillSkipParamReset();
			mBattleManager.GetBossUnit(nId).SetLateSkipFlag(mSkillSkipFlag);
		}

	}
	//演出中かどうか
	public bool IsSkillProductionFlag()
	{
		// True from SetSkillStart until CameraEndUpdate has restored the UI, the timer and the
		// unit fades.
		return mSkillProductionFlag;
	}

	//初期化
	public void Init()
	{
		// GameObject.Find returns only active objects, so both overlays must be active in the
		// scene when Init runs. They are then hidden until a skill turns them on.
		mSkillBack = GameObject.Find("SkillBack").transform.GetComponent<SkillBack>();
		mSkillFront = GameObject.Find("SkillFront").transform.GetComponent<SkillBack>();
		mSkillBack.gameObject.SetActive(false);
		mSkillFront.gameObject.SetActive(false);
	}

	public void Update()
	{
		// Runs one step of the current state each frame. INIT has no case, so an idle manager only
		// advances the BGM fades.
		switch(mSkillState)
		{
		//移動初期化
		case eSKILL_STATE.eSTATE_MOVE_INIT:
			MoveInitUpdate();
			break;
		//移動終了
		case eSKILL_STATE.eSTATE_MOVE_END:
			MoveEndUpdate();
			break;
		//キャラカットイン
		case eSKILL_STATE.eSTATE_CUTIN_CHR:
			CutInChrUpdate();
			break;
		//カメラ開始
		case eSKILL_STATE.eSTATE_CAMERA_START:
			CameraStartUpdate();
			break;
		//攻撃アニメ中
		case eSKILL_STATE.eSTATE_UNIT_AURA:
			UnitAuraUpdate();
			// Animation sound events are checked during the aura and during the skill effect. Hit,
			// fade and time events are handled only during the effect.
			CheckSkillAnimSe();
			break;
		//スキルエフェクト
		case eSKILL_STATE.eSTATE_SKILL_EFFECT:
			SkillEffectUpdate();
			CheckSkillAnimSe();
			CheckSkillAnimParam();
			break;
		//カメラ終了
		case eSKILL_STATE.eSTATE_CAMERA_END:
			CameraEndUpdate();
			break;
		case eSKILL_STATE.eSTATE_SKILL_SKIP:
			SkillSkipUpdate();
			break;
		}
		
		//サウンド用
		SkillBgmUpdate();
	}

	/// <summary>
	/// Waits for the opening overlay fade. It then puts the user at its skill position, scrolls the
	/// background to the user's height, moves the in-range targets relative to the user's skill Z,
	/// hides the UI and starts the camera zoom and move toward the user.
	/// </summary>
	private void MoveInitUpdate()
	{
		//フェードインが終わったら
		if(mSkillFront.IsFadeEnd())
		{
			//ユニットの位置を初期化
			mBattleManager.GetPlayerUnit(mUseUnitID).SetMoveStartSkillPos();

			//背景移動設定。スキルを使用したユニットに物理的に移動。
			Vector2 vPos = mBattleManager.GetPlayerUnit(mUseUnitID).GetNowPosition();
			// The background follows the user's current y, so the stage scrolls to where the skill
			// is used.
			mBattleManager.GetBaseScrollMap().SetMoveBgPosY(vPos.y);
			
			//移動対象を再起初期化しよう
			float fAtkUnitZ = mBattleManager.GetPlayerUnit(mUseUnitID).GetSkillBaseZ();
			
			for(int i=0;i < mBattleManager.GetEnemyHitEnableCount();i++)
			{
				int nId = mBattleManager.GetEnemyHitEnableID(i);
				
				if(mBattleManager.GetEnemyUnit(nId).IsSkillRangeFlag())
				{
					// Only in-range enemies are moved. They are placed relative to the attacker's
					// skill Z, so they are positioned in front of or behind the user accordingly.
					mBattleManager.GetEnemyUnit(nId).StartSkillPosInit(fAtkUnitZ);
				}
			}

			for(int i=0;i < mBattleManager.GetEnemyScreenEnableCount();i++)
			{
				int nId = mBattleManager.GetEnemyScreenEnableID(i);
				
				if(mBattleManager.GetEnemyUnit(nId).IsSkillRangeFlag())
				{
					mBattleManager.GetEnemyUnit(nId).StartSkillPosInit(fAtkUnitZ);
				}
			}

			for(int i=0;i < mBattleManager.GetBossHitEnableCount();i++)
			{
				int nId = mBattleManager.GetBossHitEnableID(i);
					
				if(mBattleManager.GetBossUnit(nId).IsSkillRangeFlag())
				{
					mBattleManager.GetBossUnit(nId).StartSkillPosInit(fAtkUnitZ);
				}

				// Each hit-enabled boss, in range or not, is told here that the skill animation
				// setup is done.
				mBattleManager.GetBossUnit(nId).SkillAnimInitEnd();
			}

			//UIRootを非表示に
			mUIRoot.SetActive(false);
			
			//移動を再設定しよう
			mCameraMain.SetSkillFlag(true);
			// Both cameras stay in skill mode until CameraEndUpdate turns it off.
			mMoveCamera.SetSkillFlag(true);
			mCameraMain.SetSkillStart(2.0f);
			mMoveCamera.SetSkillStart(mBattleManager.GetPlayerUnit(mUseUnitID).GetNowPosition());
			mSkillState = eSKILL_STATE.eSTATE_MOVE_END;
		}
	}

	/// <summary>
	/// Advances both cameras each frame. It moves on only when the zoom and the move have both
	/// finished.
	/// </summary>
	private void MoveEndUpdate()
	{
		mCameraMain.SkillUpdate();
		mMoveCamera.SkillUpdate();
		
		//移動が終了したら
		if(!mCameraMain.IsSkillScaleFlag() && !mMoveCamera.IsSkillMoveFlag())
		{
			mSkillFront.SetFadeIn(0.1f);
			// The aura state comes next. The character cut-in is entered only after the aura, or
			// directly on the skip path.
			mSkillState = eSKILL_STATE.eSTATE_CAMERA_START;
		}
	}

	private void CutInChrUpdate()
	{
		// Attaches the cameras to the animation transform as soon as the user's animation asks for
		// it, and only once.
		if(!mSkillAnimCamera && mBattleManager.GetPlayerUnit(mUseUnitID).IsAnimCamera())
		{
			mCameraMain.SetStartSkillTrans(mBattleManager.GetSkillAnimTrans(mUseUnitID));
			mMoveCamera.SetStartSkillTrans(mBattleManager.GetSkillAnimTrans(mUseUnitID));
			mSkillAnimCamera = true;
		}
		
		//カットイン終了、もしくはカットインスキップいずれかに引っかかったら
		if(mCutInChrManager.IsEnd() || mCutInChrManager.IsSkillStart())
		{
			if(!mSkillSkipFlag)
			{
				//フェードインを始めるよ
				if(mSkillBackAlpha > 0.8f)
				{
					mSkillBack.SetMidstreamFadeOut(0.1f,mSkillBackAlpha);
				}
				else if(mSkillBackAlpha < 0.8f)
				{
					mSkillBack.SetMidstreamFadeIn(0.1f,mSkillBackAlpha);
				}
				
				
				//移動対象にスキル確認アニメ正式開始を通達する
				//スキルパーティクル登録をしよう
				mSkillParticleObject = mBattleManager.GetEffectManager().GetSkillParticle(mSkillMainID);
				mSkillParticleObject.transform.parent 		= mBattleManager.GetPanelMainTransform();
				mSkillParticleObject.transform.localScale 	= new Vector3(1,1,1);

				//オーラを消して
				if(mBattleManager.mBattleRoot.mPlayerArmyParam[mUseUnitID].paramRarityType < eRARITY_TYPE.eRARITY_STAR4)
				{
					mBattleManager.GetPlayerUnit(mUseUnitID).AuraEnd();
				}
				else
				{
					mBattleManager.GetPlayerUnit(mUseUnitID).SSRAuraEnd();
				}
				mSkillParticleObject.transform.localPosition 	= mBattleManager.GetPlayerUnit(mUseUnitID).GetTransPosition();
				mSkillParticleObject.SetActive(true);
				mBattleManager.GetPlayerUnit(mUseUnitID).SetSkillAtkAnim();
				if(mBattleManager.mBattleRoot.mPlayerArmyParam[mUseUnitID].paramRarityType < eRARITY_TYPE.eRARITY_STAR4)
				{
					mBattleManager.GetPlayerUnit(mUseUnitID).DoppelStart();
				}
				
				// When the animation never asked for the camera, the cameras are attached to its
				// transform here so that the effect is still framed.
				if(!mSkillAnimCamera)
				{
					mCameraMain.SetStartSkillTrans(mBattleManager.GetSkillAnimTrans(mUseUnitID));
					mMoveCamera.SetStartSkillTrans(mBattleManager.GetSkillAnimTrans(mUseUnitID));
				}
				
				//次のステートへ。
				mSkillState = eSKILL_STATE.eSTATE_SKILL_EFFECT;
			}
			else
			{
				// Skip path: a white overlay fade begins and the finish flag is set, so
				// SkillSkipUpdate applies all hits once this fade ends.
				mSkillFront.SetWhite();
				mSkillFront.gameObject.SetActive(true);
				mSkillFront.SetFadeOut(0.2f, 1.0f);
				mFinishFadeFlag = true;
				mSkillState = eSKILL_STATE.eSTATE_SKILL_SKIP;
			}
		}
	}

	/// <summary>
	/// Waits for the zoom and move, then shows the black background fading to 0.8. The non-skip
	/// path goes to the aura. The skip path goes straight to the cut-in.
	/// </summary>
	private void CameraStartUpdate()
	{
		mCameraMain.SkillUpdate();
		mMoveCamera.SkillUpdate();
		
		//移動が終了したら
		if(!mCameraMain.IsSkillScaleFlag() && !mMoveCamera.IsSkillMoveFlag())
		{
			// Attaches the cameras early when the animation already asks for it, and records that
			// so that no later state attaches them again.
			if(mBattleManager.GetPlayerUnit(mUseUnitID).IsAnimCamera())
			{
				mCameraMain.SetStartSkillTrans(mBattleManager.GetSkillAnimTrans(mUseUnitID));
				mMoveCamera.SetStartSkillTrans(mBattleManager.GetSkillAnimTrans(mUseUnitID));
				mSkillAnimCamera = true;
			}
			
			//スキル用背景表示
			mSkillBack.gameObject.SetActive(true);
			
			mSkillBack.SetBlack();
			//背景フェードを入れようぬおおお
			if(!mSkillSkipFlag)
			{
				//オーラを出して
				if(mBattleManager.mBattleRoot.mPlayerArmyParam[mUseUnitID].paramRarityType < eRARITY_TYPE.eRARITY_STAR4)
				{
					// Below STAR4 only the wait animation plays. STAR4 and above also start the
					// SSR aura and pass 0.025 instead of 0.05 for the background fade.
					mBattleManager.GetPlayerUnit(mUseUnitID).SetSkillWaitAnim();
					mSkillBack.SetFadeOut(0.05f, 0.8f);
				}
				else
				{
					mBattleManager.GetPlayerUnit(mUseUnitID).SSRAuraStart();
					mBattleManager.GetPlayerUnit(mUseUnitID).SetSkillWaitAnim();
					mSkillBack.SetFadeOut(0.025f, 0.8f);
				}
			
				// UnitAuraUpdate waits for this background fade to end before it starts the
				// cut-in.
				mSkillState = eSKILL_STATE.eSTATE_UNIT_AURA;
				
				//SEを鳴らす場所
				mBattleManager.GetAudioManager ().PlaySe (19);
			}
			else
			{
				// On skip, the camera is marked as attached so that later states never attach it,
				// and the aura state is bypassed.
				mSkillAnimCamera = true;
				mSkillBack.SetFadeOut(0.1f, 0.8f);
				//ボイス
				mBattleManager.GetAudioManager().PlayVoice(mUseUnitID);
				
				//カットインを設置する
				mCutInChrManager.SetCutInPlayInit(mBattleManager.mBattleRoot.mPlayerSkillParam[mUseUnitID].paramCutinType);
				// The cut-in camera is activated before Play so that the cut-in is visible from
				// its first frame.
				mChrCutInCamera.SetActive(true);
				mCutInChrManager.Play();
				mSkillState = eSKILL_STATE.eSTATE_CUTIN_CHR;

				mBattleManager.GetAudioManager().PlaySe (12);
			}
		}
	}
	
	private void UnitAuraUpdate()
	{

		// Below STAR4 there is nothing to wait for. STAR4 and above wait until the aura animation
		// ends or passes its normal end time.
		bool bFlag = false;
		if(mBattleManager.mBattleRoot.mPlayerArmyParam[mUseUnitID].paramRarityType < eRARITY_TYPE.eRARITY_STAR4)
		{
			bFlag = true;
		}
		else
		{
			bFlag = mBattleManager.GetPlayerUnit(mUseUnitID).IsAnimEnd();
			if(!bFlag)
			{
				bFlag = mBattleManager.GetPlayerUnit(mUseUnitID).IsAnimNormalTimeEnd();
			}

		}
		// Attaches the cameras during the aura when the animation requests it, once per skill.
		if(!mSkillAnimCamera && mBattleManager.GetPlayerUnit(mUseUnitID).IsAnimCamera())
		{
			mCameraMain.SetStartSkillTrans(mBattleManager.GetSkillAnimTrans(mUseUnitID));
			mMoveCamera.SetStartSkillTrans(mBattleManager.GetSkillAnimTrans(mUseUnitID));
			mSkillAnimCamera = true;
		}
		
		//背景フェードとユニット待機が終了したら
		if(bFlag && mSkillBack.IsFadeEnd())
		{
			//ボイス
			mBattleManager.GetAudioManager().PlayVoice(mUseUnitID);
			
			//カットインを設置する
			mCutInChrManager.SetCutInPlayInit(mBattleManager.mBattleRoot.mPlayerSkillParam[mUseUnitID].paramCutinType);
			// Same cut-in start as the skip branch in CameraStartUpdate, reached once the aura and
			// the background fade have both finished.
			mChrCutInCamera.SetActive(true);
			mCutInChrManager.Play();
			mSkillState = eSKILL_STATE.eSTATE_CUTIN_CHR;
			
			mBattleManager.GetAudioManager().PlaySe (12);
		}
	}

	/// <summary>
	/// Advances the cameras each frame until a closing fade, started from CheckSkillAnimParam, has
	/// finished. It then starts the camera return and restores the unit, the background and the
	/// time scale.
	/// </summary>
	private void SkillEffectUpdate()
	{
		mCameraMain.SkillUpdate();
		mMoveCamera.SkillUpdate();
		
		//フェードが終了したら終了する
		if(mFinishFadeFlag && mSkillFront.IsFadeEnd())
		{

			//移動抜けを再設定しよう
			mCameraMain.SetEndSkillTrans();
			mMoveCamera.SetEndSkillTrans();
			mCameraMain.SetSkillEnd();
			mMoveCamera.SetSkillEnd();
			
			//ユニットの位置を戻してあげよう
			mBattleManager.GetPlayerUnit(mUseUnitID).SetForceWaitAnim();
			// Puts the user back at its pre-skill spot. CameraEndUpdate repeats this and the
			// background reset after the camera settles.
			mBattleManager.GetPlayerUnit(mUseUnitID).SetBeforeSkillPos();
			//背景も
			mBattleManager.GetBaseScrollMap().SetBaseBgPosY();
			
			//2倍速に戻そう
			if(!mBattleManager.GetGameQuickFlag())
			{
				// The time scale returns to 1, or to 2 in quick mode, overriding any value set
				// from animation time events.
				Time.timeScale = 1.0f;
			}
			else
			{
				Time.timeScale = 2.0f;
			}

			if(mBattleManager.mBattleRoot.mPlayerArmyParam[mUseUnitID].paramRarityType < eRARITY_TYPE.eRARITY_STAR4)
			{
				// Only below STAR4, the same rarity split that started the doppel in
				// CutInChrUpdate.
				mBattleManager.GetPlayerUnit(mUseUnitID).DoppelEnd();
			}
			
			//カメラ切り替え
			mSkillState = eSKILL_STATE.eSTATE_CAMERA_END;
		}
	}

	/// <summary>
	/// Waits for the camera return. It then restores the units, the UI, the cameras and the timer,
	/// clears the production flag and goes back to INIT.
	/// </summary>
	private void CameraEndUpdate()
	{
		mCameraMain.SkillUpdate();
		mMoveCamera.SkillUpdate();
		
		//移動が終了したら
		if(!mCameraMain.IsSkillScaleFlag() && !mMoveCamera.IsSkillMoveFlag())
		{
			//ユニットの位置を戻してあげよう
			mBattleManager.GetPlayerUnit(mUseUnitID).SetBeforeSkillPos();
			//背景も
			mBattleManager.GetBaseScrollMap().SetBaseBgPosY();
			
			// The particle and the skill BGM exist only on the non-skip path, so only that path
			// cleans them up.
			if(!mSkillSkipFlag)
			{
				//パーティクルはいらないんやで
				Object.Destroy(mSkillParticleObject);
				SkillBgmEnd();
			}
			
			// The cameras leave skill mode only once their return motion has finished.
			mCameraMain.SetSkillFlag(false);
			mMoveCamera.SetSkillFlag(false);
			//終わったので各情報を初期化しよう
			mSkillState = eSKILL_STATE.eSTATE_INIT;
			// From here IsSkillProductionFlag reports false and Update goes idle.
			mSkillProductionFlag = false;
			
			//UIを戻そう
			mUIRoot.SetActive(true);
			// Overlays fade away again, and the battle manager's skill flag is cleared after them.
			mSkillBack.SetFadeIn(0.1f);
			mSkillFront.SetFadeIn(0.1f);
			
			mBattleManager.SetGameSkillFlag(false);
			
			// The battle timer resumes only outside the tutorial. In the tutorial, every player
			// unit is deselected instead.
			if(!mBattleManager.IsTutorialFlag())
			{
				mBattleManager.GetTimerManager().TimerStart();
			}

			//スキル使用インフォ中に、セレクト状態を戻せ
			if(mBattleManager.IsTutorialFlag())
			{
				for(int i=0;i < mBattleManager.GetPlayerCount();i++)
				{
					mBattleManager.GetPlayerUnit(i).TutorialSetSelect(false);
				}
			}
			
			// Every listed unit gets its normal fade back, whether or not it was in range or faded
			// out.
			for(int i=0;i < mBattleManager.GetPlayerHitEnableCount();i++)
			{
				int nId = mBattleManager.GetPlayerHitEnableID(i);
				mBattleManager.GetPlayerUnit(nId).SetSelect(false);
				mBattleManager.GetPlayerUnit(nId).SetBaseFade();
			}
			
			for(int i=0;i < mBattleManager.GetEnemyHitEnableCount();i++)
			{
				int nId = mBattleManager.GetEnemyHitEnableID(i);
				mBattleManager.GetEnemyUnit(nId).SetBaseFade();
			}

			for(int i=0;i < mBattleManager.GetEnemyScreenEnableCount();i++)
			{
				int nId = mBattleManager.GetEnemyScreenEnableID(i);
				mBattleManager.GetEnemyUnit(nId).SetBaseFade();
			}

			for(int i=0;i < mBattleManager.GetGeneralCount();i++)
			{
				mBattleManager.GetGeneralUnit(i).SetBaseFade();
			}

			for(int i=0;i < mBattleManager.GetBossHitEnableCount();i++)
			{
				int nId = mBattleManager.GetBossHitEnableID(i);
				mBattleManager.GetBossUnit(nId).SetBaseFade();
			}

			//重いので不要データを開放する
			Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// Runs each frame of the skill effect. It reacts to the user's animation events: target
	/// movement, the damage and hit events, the time scale, the hit reaction, the closing fade and
	/// the finish cut-in.
	/// </summary>
	private void CheckSkillAnimParam()
	{
		//トランスの位置算出
		if(!mEnemyTransFlag)
		{
			// The first event frame only records the base position. Movement starts on the next
			// frame.
			if(mBattleManager.GetPlayerUnit(mUseUnitID).GetEventEnemyTrans())
			{
				mEnemyTransFlag = true;
				mBaseEnemyTransPos = mBattleManager.GetSkillEnemyTrans(mUseUnitID).localPosition;
			}
		}
		else
		{
			Vector3 vNowPos = mBattleManager.GetSkillEnemyTrans(mUseUnitID).localPosition;
			// The offset uses x and y only. A base of (10, 5) and a current position of (14, 2)
			// give (4, -3), and every in-range enemy and boss receives it.
			Vector2 vTransAmount = new Vector2(vNowPos.x - mBaseEnemyTransPos.x,mBattleManager.GetSkillEnemyTrans(mUseUnitID).localPosition.y - mBaseEnemyTransPos.y);
			
			for(int i=0;i < mBattleManager.GetEnemyHitEnableCount();i++)
			{
				int nID = mBattleManager.GetEnemyHitEnableID(i);
				if(mBattleManager.GetEnemyUnit(nID).IsSkillRangeFlag())
				{
						mBattleManager.GetEnemyUnit(nID).UpdateSkillPosAnim(vTransAmount);
				}
			}

			for(int i=0;i < mBattleManager.GetEnemyScreenEnableCount();i++)
			{
				int nID = mBattleManager.GetEnemyScreenEnableID(i);
				if(mBattleManager.GetEnemyUnit(nID).IsSkillRangeFlag())
				{
						mBattleManager.GetEnemyUnit(nID).UpdateSkillPosAnim(vTransAmount);
				}
			}

			for(int i=0;i < mBattleManager.GetBossHitEnableCount();i++)
			{
				int nID = mBattleManager.GetBossHitEnableID(i);
					
				if(mBattleManager.GetBossUnit(nID).IsSkillRangeFlag())
				{
					mBattleManager.GetBossUnit(nID).UpdateSkillPosAnim(vTransAmount);
				}
			}
		}		
		
		// The damage event marks the next hit as the finish hit and is turned off right away, so
		// one event affects one hit.
		if(!mSkillAnimDamage && mBattleManager.GetPlayerUnit(mUseUnitID).GetEventDamage())
		{
			mSkillAnimDamage = true;
			mBattleManager.GetPlayerUnit(mUseUnitID).OffEventDamage();
		}
		//攻撃中演出パラメータ
		//ヒットした瞬間に使う
		if(mBattleManager.GetPlayerUnit(mUseUnitID).GetEventHitEffect())
		{
			//ダメージを与える処理をもっかい見ておこう
			if(!mAdditionalOnly)
			{
				// A zero recovery amount means a damage skill. Any other amount heals.
				if(mSkillRecoveryHp == 0)
				{
					SkillDamageValEffect();
				}
				else
				{
					SkillRecoveryValEffect();
				}
			}
			else
			{
				// Additional-only skills apply their effects on the last hit, or earlier on a
				// damage event. With a maximum of 3, the third hit applies them.
				mSkillAtkCount++;
				if(mSkillAtkCount == mSkillAtkCountMax || mSkillAnimDamage)
				{
					SetSkillAdditionalFinish();
				}
				mSkillAnimDamage = false;
			}
			
			//ヒット・エフェクト・作成
			if(mSkillUnitID != -1)
			{
				// One particle is spawned at each in-range unit in every list, players included.
				for(int i=0;i < mBattleManager.GetPlayerHitEnableCount();i++)
				{
					int nID = mBattleManager.GetPlayerHitEnableID(i);
					if(mBattleManager.GetPlayerUnit(nID).IsSkillRangeFlag())
					{
						mBattleManager.GetEffectManager().OneShotSkillParticle(mSkillUnitID,mBattleManager.GetPlayerUnit(nID).GetTransPosition());
					}
				}
				
				for(int i=0;i < mBattleManager.GetEnemyHitEnableCount();i++)
				{
					int nID = mBattleManager.GetEnemyHitEnableID(i);
					if(mBattleManager.GetEnemyUnit(nID).IsSkillRangeFlag())
					{
						mBattleManager.GetEffectManager().OneShotSkillParticle(mSkillUnitID,mBattleManager.GetEnemyUnit(nID).GetTransPosition());
					}
				}

				for(int i=0;i < mBattleManager.GetEnemyScreenEnableCount();i++)
				{
					int nID = mBattleManager.GetEnemyScreenEnableID(i);
					if(mBattleManager.GetEnemyUnit(nID).IsSkillRangeFlag())
					{
						mBattleManager.GetEffectManager().OneShotSkillParticle(mSkillUnitID,mBattleManager.GetEnemyUnit(nID).GetTransPosition());
					}
				}

				for(int i=0;i < mBattleManager.GetBossHitEnableCount();i++)
				{
					int nID = mBattleManager.GetBossHitEnableID(i);
					
					if(mBattleManager.GetBossUnit(nID).IsSkillRangeFlag())
					{
						mBattleManager.GetEffectManager().OneShotSkillParticle(mSkillUnitID,mBattleManager.GetBossUnit(nID).GetTransPosition());
					}
				}
			}
			
			// The hit event is turned off after it is handled, so the next frame does not apply
			// the same hit again.
			mBattleManager.GetPlayerUnit(mUseUnitID).SetEventHitEffectOff();
		}
		
		//タイム・スケールを変更する
		if(mBattleManager.GetPlayerUnit(mUseUnitID).GetTimeEvent() > 0)
		{
			// The event value is multiplied by 1, or by 2 in quick mode. In quick mode an event of
			// 0.5 gives 1.0. The scale is written only when it changes by more than 0.01.
			if(!mBattleManager.GetGameQuickFlag())
			{
				float fTimeScale = 1.0f * mBattleManager.GetPlayerUnit(mUseUnitID).GetTimeEvent();
				if(System.Math.Abs(mSkillTimeScale - fTimeScale) > 0.01f)
				{
					mSkillTimeScale = fTimeScale;
					Time.timeScale = mSkillTimeScale;
				}
			}
			else
			{
				float fTimeScale = 2.0f * mBattleManager.GetPlayerUnit(mUseUnitID).GetTimeEvent();
				if(System.Math.Abs(mSkillTimeScale - fTimeScale) > 0.01f)
				{
					mSkillTimeScale = fTimeScale;
					Time.timeScale = mSkillTimeScale;
				}
			}
		}
		
		//ヒット・イベントを流してあげる
		if(!mSkillAnimHit && mBattleManager.GetPlayerUnit(mUseUnitID).GetEventHit())
		{
			// A wizard user passes true to the enemy hit reaction. Bosses get the call without
			// this flag.
			bool bFlag = false;
			if(mBattleManager.GetPlayerUnit(mUseUnitID).GetArmyType() == eARMY_TYPE.eWIZARD)
			{
				bFlag = true;
			}
			
			for(int i=0;i < mBattleManager.GetEnemyHitEnableCount();i++)
			{
				int nID = mBattleManager.GetEnemyHitEnableID(i);
					
				//死んでなかったら
				if(mBattleManager.GetEnemyUnit(nID).IsSkillRangeFlag() && mBattleManager.GetEnemyUnit(nID).GetHp() > 0)
				{
						mBattleManager.GetEnemyUnit(nID).SetSkillDamage(bFlag);
				}
			}

			for(int i=0;i < mBattleManager.GetEnemyScreenEnableCount();i++)
			{
				int nID = mBattleManager.GetEnemyScreenEnableID(i);
					
				//死んでなかったら
				if(mBattleManager.GetEnemyUnit(nID).IsSkillRangeFlag() && mBattleManager.GetEnemyUnit(nID).GetHp() > 0)
				{
						mBattleManager.GetEnemyUnit(nID).SetSkillDamage(bFlag);
				}
			}

			for(int i=0;i < mBattleManager.GetBossHitEnableCount();i++)
			{
				int nID = mBattleManager.GetBossHitEnableID(i);
					
				//死んでなかったら
				if(mBattleManager.GetBossUnit(nID).IsSkillRangeFlag() && mBattleManager.GetBossUnit(nID).GetHp() > 0)
				{
					mBattleManager.GetBossUnit(nID).SetSkillDamage();
				}
			}

			mSkillAnimHit = true;
		}
		
		//白・黒欲しい
		if(!mFinishFadeFlag)
		{
			// The first of the black event, the white event or the end of the attack animation
			// starts the closing fade. Later frames skip this block.
			if(mBattleManager.GetPlayerUnit(mUseUnitID).GetEventBlack())
			{
				mSkillFront.SetBlack();
				mSkillFront.gameObject.SetActive(true);
				mSkillFront.SetFadeOut(0.1f, 1.0f);
				mFinishFadeFlag = true;

				if(mSkillBgmSeFlag)
				{
					// When the skill has its own sound, the closing fade also starts raising the
					// battle BGM and lowering the skill sound.
					mSkillBgmState = eSKILL_BGM_STATE.eSTATE_BGM_ON;
				}

			}
			else if(mBattleManager.GetPlayerUnit(mUseUnitID).GetEventWhite())
			{
				mSkillFront.SetWhite();
				mSkillFront.gameObject.SetActive(true);
				mSkillFront.SetFadeOut(0.1f, 1.0f);
				mFinishFadeFlag = true;

				if(mSkillBgmSeFlag)
				{
					mSkillBgmState = eSKILL_BGM_STATE.eSTATE_BGM_ON;
				}

			}
			else if(mBattleManager.GetPlayerUnit(mUseUnitID).GetAnimState() == eANIMATION_STATE.eSTATE_SKILL_ATK && mBattleManager.GetPlayerUnit(mUseUnitID).IsAnimNormalTimeEnd())
			{
				// When the animation raises neither fade event, a white fade starts once the skill
				// attack passes its normal end time, so the effect state always reaches its
				// wrap-up.
				mSkillFront.SetWhite();
				mSkillFront.gameObject.SetActive(true);
				mSkillFront.SetFadeOut(0.1f, 1.0f);
				mFinishFadeFlag = true;

				if(mSkillBgmSeFlag)
				{
					mSkillBgmState = eSKILL_BGM_STATE.eSTATE_BGM_ON;
				}
			}
		}
		
		//フィニッシュカットイン
		if(!mFinishCutInFlag && mBattleManager.GetPlayerUnit(mUseUnitID).GetEventFinish())
		{
			// Set before the cut-in starts so that later frames that still report the finish event
			// do not replay it.
			mFinishCutInFlag = true;
			
			mCutInFinishManager.SetFinishSprite(mBattleManager.mBattleRoot.mCutInFinishSprite[mUseUnitID]);
			mCutInFinishManager.SetCutInPlayInit(mBattleManager.mBattleRoot.mPlayerSkillParam[mUseUnitID].paramFinishType);
			mFinishCutInCamera.SetActive(true);
			mCutInFinishManager.Play(mUseUnitID);
			
			//SEを慣らそう
			mBattleManager.GetAudioManager().PlaySe(35);
		}
		
	}

	/// <summary>
	/// Plays the sound the animation asks for. The requested number is looked up in the skill sound
	/// list, and the position found is what gets played.
	/// </summary>
	private void CheckSkillAnimSe()
	{
		//スキルアニメーションイベントSE
		int nSkillId = mBattleManager.GetPlayerUnit(mUseUnitID).GetAnimSeNo();
		// A negative number means no sound was requested this frame.
		if(nSkillId >= 0)
		{
			int nIndex = -1;
			// Linear search. The first match wins, and a number not in the list plays nothing.
			for(int i=0;i < mBattleManager.mBattleRoot.mSkillSeList.Length;i++)
			{
				if(mBattleManager.mBattleRoot.mSkillSeList[i] == nSkillId)
				{
					nIndex = i;
					break;
				}
			}
			
			if(nIndex >= 0)
			{
				// The skill audio manager returns the channel it used. That channel is remembered
				// only for the sound registered as the skill's BGM.
				int nUseId = mBattleManager.GetSkillAudioManager().PlaySe(nIndex);
				if(mSkillBgmSeFlag)
				{
					if(nSkillId == mSkillBgmSeID)
					{
						Debug.Log(nUseId.ToString());
						mSkillBgmSeUseID = nUseId;
						// The skill BGM plays at the BGM volume setting rather than the sound
						// effect setting, so it blends with the fading battle BGM.
						mBattleManager.GetSkillAudioManager().SetSeVolume(MyPageData.m_BGMVolume,mSkillBgmSeUseID);
					}
				}
			}
		}
	}

	//ダメージを与えるかイベント
	private void SkillDamageValEffect()
	{
		// The random bonus on each hit is drawn between attack / 64 and attack / 32. An attack of
		// 3200 gives bounds of 50 and 100.
		int nBaseAtk = mBattleManager.GetPlayerUnit(mUseUnitID).GetAttack();
		int nTotalDmg = 0;
		
		bool bCritical = false;
		//クリティカル状態か
		if(mBattleManager.GetPlayerUnit(mUseUnitID).IsAbilityCritical())
		{
			bCritical = true;
		}

		//攻撃回数++
		mSkillAtkCount++;
		
		// Only a skill with more than one hit gets a finish hit. On a single-hit skill the damage
		// event alone can set it.
		if(mSkillAtkCount == mSkillAtkCountMax && mSkillAtkCountMax > 1)
		{
			mSkillAnimDamage = true;
		}
		
		// Friendly units in range take damage too. Each in-range player unit with HP left is
		// processed.
		for(int i=0;i < mBattleManager.GetPlayerHitEnableCount();i++)
		{
			int nID = mBattleManager.GetPlayerHitEnableID(i);
			if(mBattleManager.GetPlayerUnit(nID).IsSkillRangeFlag() && mBattleManager.GetPlayerUnit(nID).GetHp() > 0)
			{
				int nIsElement = mBattleManager.GetElementAffinityVal(mBattleManager.GetPlayerUnit(mUseUnitID).GetElementType(), mBattleManager.GetPlayerUnit(nID).GetElementType());
				
				//ダメージ量を変更～
				if(!mSkillAnimDamage)
				{
					// The base per-hit damage from CalcSkillDamage plus the random bonus. The
					// finish value is twice the normal base.
					nTotalDmg = mSkillPlayerNormalDamage[nID] + mBattleManager.GetRandom(nBaseAtk / 64,nBaseAtk / 32);
				}
				else
				{
					nTotalDmg = mSkillPlayerFinishDamage[nID] + mBattleManager.GetRandom(nBaseAtk / 64,nBaseAtk / 32);
				}
			
				//コンボレート
				float fDamage = nTotalDmg;
				// The combo rate scales the damage and the result is truncated. 120 at 1.25 gives
				// 150.
				fDamage *= mBattleManager.GetSkillComboRate();
				nTotalDmg = (int)fDamage;
				
				//ゾンビキラー
				if(mBattleManager.GetPlayerUnit(mUseUnitID).GetKillerUnitFlag())
				{
					// The killer flag replaces the element code with 3 and scales the damage by
					// the killer rate.
					nIsElement = 3;
					nTotalDmg = (int)(nTotalDmg * mBattleManager.GetPlayerUnit(mUseUnitID).GetKillerRate());
				}

				//攻撃スタック後のダメージ量
				int nAddVal = mBattleManager.GetPlayerUnit(mUseUnitID).GetCalcAdditionalAtkVal(nTotalDmg);
				int nDefVal = mBattleManager.GetPlayerUnit(nID).GetCalcAdditionalDefVal(nTotalDmg);
				
				// The attacker's additional attack value and the target's additional defence value
				// are both computed from the same damage, then added to it.
				nTotalDmg = nTotalDmg + nAddVal;
				nTotalDmg = nTotalDmg + nDefVal;
				
				// Every hit deals at least 1 damage, whatever the offsets.
				if(nTotalDmg <= 0)
				{
					nTotalDmg = 1;
				}
				
				//本体
				mBattleManager.GetPlayerUnit(nID).SetAtkUnitID(-1);
				// Player targets record -1 as attacker, while enemies and bosses record the user.
				// The damage is both applied and queued for display.
				mBattleManager.GetPlayerUnit(nID).SetDamageVal(nTotalDmg, bCritical, nIsElement,true,false);
				mBattleManager.GetPlayerUnit(nID).SetSkillAddDamageVal(nTotalDmg, bCritical, nIsElement);
				
				//fin演出用に_回ダメージを加算しよう
				if(mSkillAnimDamage && mSkillAtkCount != mSkillAtkCountMax)
				{
					// An early finish queues the hits that were not reached, from the current
					// count to the maximum inclusive. At hit 2 of 4 this adds entries for counts
					// 2, 3 and 4, each built from the normal base.
					for(int j=mSkillAtkCount;j <= mSkillAtkCountMax;j++)
					{
						int nAddDmg = mSkillPlayerNormalDamage[nID] + mBattleManager.GetRandom(nBaseAtk / 64,nBaseAtk / 32);
						//コンボレート
						float fAddDmg = nAddDmg;
						fAddDmg *= mBattleManager.GetSkillComboRate();
						nAddDmg = (int)fAddDmg;
						
						//ゾンビキラー
						if(mBattleManager.GetPlayerUnit(mUseUnitID).GetKillerUnitFlag())
						{
							nAddDmg = (int)(nAddDmg * mBattleManager.GetPlayerUnit(mUseUnitID).GetKillerRate());
						}
						int nAddAddVal = mBattleManager.GetPlayerUnit(mUseUnitID).GetCalcAdditionalAtkVal(nAddDmg);
						int nAddDefVal = mBattleManager.GetPlayerUnit(nID).GetCalcAdditionalDefVal(nAddDmg);
						
						nAddDmg = nAddDmg + nAddAddVal;
						nAddDmg = nAddDmg + nAddDefVal;
						if(nAddDmg <= 0)
						{
							nAddDmg = 1;
						}
						mBattleManager.GetPlayerUnit(nID).SetSkillAddDamageVal(nAddDmg, bCritical, nIsElement);
					}
				}
			}
		}
		
		for(int i=0;i < mBattleManager.GetEnemyHitEnableCount();i++)
		{
			int nID = mBattleManager.GetEnemyHitEnableID(i);
			if(mBattleManager.GetEnemyUnit(nID).IsSkillRangeFlag() && mBattleManager.GetEnemyUnit(nID).GetHp() > 0)
			{
				// Enemies use the same steps as players, plus the enemy's own skill damage rate
				// and an AI-type defence offset that depends on the user's army type.
				int nIsElement = mBattleManager.GetElementAffinityVal(mBattleManager.GetPlayerUnit(mUseUnitID).GetElementType(), mBattleManager.GetEnemyUnit(nID).GetElementType());
				
				//ダメージ量を変更～
				if(!mSkillAnimDamage)
				{
					nTotalDmg = mSkillEnemyNormalDamage[nID] + mBattleManager.GetRandom(nBaseAtk / 64,nBaseAtk / 32);
				}
				else
				{
					nTotalDmg = mSkillEnemyFinishDamage[nID] + mBattleManager.GetRandom(nBaseAtk / 64,nBaseAtk / 32);
				}
				
				//コンボレート
				float fDamage = nTotalDmg;
				fDamage *= mBattleManager.GetSkillComboRate();
				// Applied after the combo rate, before truncation. 100 × 1.2 × 0.5 gives 60.
				fDamage *= mBattleManager.GetEnemyUnit(nID).GetSkillDamageRate();
				nTotalDmg = (int)fDamage;
				
				//ゾンビキラー
				if(mBattleManager.GetPlayerUnit(mUseUnitID).GetKillerUnitFlag())
				{
					nIsElement = 3;
					nTotalDmg = (int)(nTotalDmg * mBattleManager.GetPlayerUnit(mUseUnitID).GetKillerRate());
				}

				//攻撃スタック後のダメージ量
				int nAddVal = mBattleManager.GetPlayerUnit(mUseUnitID).GetCalcAdditionalAtkVal(nTotalDmg);
				int nDefVal = mBattleManager.GetEnemyUnit(nID).GetCalcAdditionalDefVal(nTotalDmg);
				nTotalDmg = nTotalDmg + nAddVal;
				nTotalDmg = nTotalDmg + nDefVal;
				
				//AI防御力上昇値を適応する
				int nAITypeDefVal = mBattleManager.GetEnemyUnit(nID).GetCalcAITypeDefVal(nTotalDmg ,mBattleManager.GetPlayerUnit(mUseUnitID).GetArmyType());
				// The AI-type offset is computed from the damage already adjusted by the attack
				// and defence offsets.
				nTotalDmg = nTotalDmg + nAITypeDefVal;
				
				if(nTotalDmg <= 0)
				{
					nTotalDmg = 1;
				}
				
				//本体
				mBattleManager.GetEnemyUnit(nID).SetAtkUnitID(mUseUnitID);
				// The enemy records the user as its attacker, so the battle manager can credit the
				// user.
				mBattleManager.GetEnemyUnit(nID).SetDamageVal(nTotalDmg, bCritical, nIsElement,true,false);
				mBattleManager.GetEnemyUnit(nID).SetSkillAddDamageVal(nTotalDmg, bCritical, nIsElement);
				
				//fin演出用に_回ダメージを加算しよう
				if(mSkillAnimDamage && mSkillAtkCount != mSkillAtkCountMax)
				{
					for(int j=mSkillAtkCount;j <= mSkillAtkCountMax;j++)
					{
						int nAddDmg = mSkillEnemyNormalDamage[nID] + mBattleManager.GetRandom(nBaseAtk / 64,nBaseAtk / 32);
						//コンボレート
						float fAddDmg = nAddDmg;
						fAddDmg *= mBattleManager.GetSkillComboRate();
						nAddDmg = (int)fAddDmg;
						
						//ゾンビキラー
						if(mBattleManager.GetPlayerUnit(mUseUnitID).GetKillerUnitFlag())
						{
							nAddDmg = (int)(nAddDmg * mBattleManager.GetPlayerUnit(mUseUnitID).GetKillerRate());
						}

						int nAddAddVal = mBattleManager.GetPlayerUnit(mUseUnitID).GetCalcAdditionalAtkVal(nAddDmg);
						int nAddDefVal = mBattleManager.GetEnemyUnit(nID).GetCalcAdditionalDefVal(nAddDmg);
						nAddDmg = nAddDmg + nAddAddVal;
						nAddDmg = nAddDmg + nAddDefVal;
						int nAddAITypeDefVal = mBattleManager.GetEnemyUnit(nID).GetCalcAITypeDefVal(nAddDmg ,mBattleManager.GetPlayerUnit(mUseUnitID).GetArmyType());
						nAddDmg = nAddDmg + nAddAITypeDefVal;
						if(nAddDmg <= 0)
						{
							nAddDmg = 1;
						}
						mBattleManager.GetEnemyUnit(nID).SetSkillAddDamageVal(nAddDmg, bCritical, nIsElement);
					}

				}
				
			}
		}

		// Enemies in the on-screen list are handled exactly like the hit-enabled enemies.
		for(int i=0;i < mBattleManager.GetEnemyScreenEnableCount();i++)
		{
			int nID = mBattleManager.GetEnemyScreenEnableID(i);
			if(mBattleManager.GetEnemyUnit(nID).IsSkillRangeFlag() && mBattleManager.GetEnemyUnit(nID).GetHp() > 0)
			{
				int nIsElement = mBattleManager.GetElementAffinityVal(mBattleManager.GetPlayerUnit(mUseUnitID).GetElementType(), mBattleManager.GetEnemyUnit(nID).GetElementType());
				
				//ダメージ量を変更～
				if(!mSkillAnimDamage)
				{
					nTotalDmg = mSkillEnemyNormalDamage[nID] + mBattleManager.GetRandom(nBaseAtk / 64,nBaseAtk / 32);
				}
				else
				{
					nTotalDmg = mSkillEnemyFinishDamage[nID] + mBattleManager.GetRandom(nBaseAtk / 64,nBaseAtk / 32);
				}
				
				//コンボレート
				float fDamage = nTotalDmg;
				fDamage *= mBattleManager.GetSkillComboRate();
				fDamage *= mBattleManager.GetEnemyUnit(nID).GetSkillDamageRate();
				nTotalDmg = (int)fDamage;
				
				//ゾンビキラー
				if(mBattleManager.GetPlayerUnit(mUseUnitID).GetKillerUnitFlag())
				{
					nIsElement = 3;
					nTotalDmg = (int)(nTotalDmg * mBattleManager.GetPlayerUnit(mUseUnitID).GetKillerRate());
				}

				//攻撃スタック後のダメージ量
				int nAddVal = mBattleManager.GetPlayerUnit(mUseUnitID).GetCalcAdditionalAtkVal(nTotalDmg);
				int nDefVal = mBattleManager.GetEnemyUnit(nID).GetCalcAdditionalDefVal(nTotalDmg);
				nTotalDmg = nTotalDmg + nAddVal;
				nTotalDmg = nTotalDmg + nDefVal;
				
				//AI防御力上昇値を適応する
				int nAITypeDefVal = mBattleManager.GetEnemyUnit(nID).GetCalcAITypeDefVal(nTotalDmg ,mBattleManager.GetPlayerUnit(mUseUnitID).GetArmyType());
				nTotalDmg = nTotalDmg + nAITypeDefVal;

				if(nTotalDmg <= 0)
				{
					nTotalDmg = 1;
				}
				
				//本体
				mBattleManager.GetEnemyUnit(nID).SetAtkUnitID(mUseUnitID);
				mBattleManager.GetEnemyUnit(nID).SetDamageVal(nTotalDmg, bCritical, nIsElement,true,false);
				mBattleManager.GetEnemyUnit(nID).SetSkillAddDamageVal(nTotalDmg, bCritical, nIsElement);
				
				//fin演出用に_回ダメージを加算しよう
				if(mSkillAnimDamage && mSkillAtkCount != mSkillAtkCountMax)
				{
					for(int j=mSkillAtkCount;j <= mSkillAtkCountMax;j++)
					{
						int nAddDmg = mSkillEnemyNormalDamage[nID] + mBattleManager.GetRandom(nBaseAtk / 64,nBaseAtk / 32);
						//コンボレート
						float fAddDmg = nAddDmg;
						fAddDmg *= mBattleManager.GetSkillComboRate();
						nAddDmg = (int)fAddDmg;
						
						//ゾンビキラー
						if(mBattleManager.GetPlayerUnit(mUseUnitID).GetKillerUnitFlag())
						{
							nAddDmg = (int)(nAddDmg * mBattleManager.GetPlayerUnit(mUseUnitID).GetKillerRate());
						}

						int nAddAddVal = mBattleManager.GetPlayerUnit(mUseUnitID).GetCalcAdditionalAtkVal(nAddDmg);
						int nAddDefVal = mBattleManager.GetEnemyUnit(nID).GetCalcAdditionalDefVal(nAddDmg);
						nAddDmg = nAddDmg + nAddAddVal;
						nAddDmg = nAddDmg + nAddDefVal;
						int nAddAITypeDefVal = mBattleManager.GetEnemyUnit(nID).GetCalcAITypeDefVal(nAddDmg ,mBattleManager.GetPlayerUnit(mUseUnitID).GetArmyType());
						nAddDmg = nAddDmg + nAddAITypeDefVal;
						if(nAddDmg <= 0)
						{
							nAddDmg = 1;
						}
						mBattleManager.GetEnemyUnit(nID).SetSkillAddDamageVal(nAddDmg, bCritical, nIsElement);
					}

				}
				
			}
		}

		// Bosses take no defence offset, no AI offset and no skill damage rate, and SetDamageVal
		// is called with four arguments.
		for(int i=0;i < mBattleManager.GetBossHitEnableCount();i++)
		{
			int nID = mBattleManager.GetBossHitEnableID(i);
			if(mBattleManager.GetBossUnit(nID).IsSkillRangeFlag() && mBattleManager.GetBossUnit(nID).GetHp() > 0)
			{
				int nIsElement = mBattleManager.GetElementAffinityVal(mBattleManager.GetPlayerUnit(mUseUnitID).GetElementType(), mBattleManager.GetBossUnit(nID).GetElementType());

				//ダメージ量を変更～
				if(!mSkillAnimDamage)
				{
					nTotalDmg = mSkillBossNormalDamage[nID] + mBattleManager.GetRandom(nBaseAtk / 64,nBaseAtk / 32);
				}
				else
				{
					nTotalDmg = mSkillBossFinishDamage[nID] + mBattleManager.GetRandom(nBaseAtk / 64,nBaseAtk / 32);
				}
				//コンボレート
				float fDamage = nTotalDmg;
				fDamage *= mBattleManager.GetSkillComboRate();
				nTotalDmg = (int)fDamage;
				
				//ゾンビキラー
				if(mBattleManager.GetPlayerUnit(mUseUnitID).GetKillerUnitFlag())
				{
					nIsElement = 3;
					nTotalDmg = (int)(nTotalDmg * mBattleManager.GetPlayerUnit(mUseUnitID).GetKillerRate());
				}

				//攻撃スタック後のダメージ量
				int nAddVal = mBattleManager.GetPlayerUnit(mUseUnitID).GetCalcAdditionalAtkVal(nTotalDmg);
				nTotalDmg = nTotalDmg + nAddVal;
				
				if(nTotalDmg <= 0)
				{
					nTotalDmg = 1;
				}
				//本体
				mBattleManager.GetBossUnit(nID).SetAtkUnitID(mUseUnitID);
				mBattleManager.GetBossUnit(nID).SetDamageVal(nTotalDmg, bCritical, nIsElement,true);
				mBattleManager.GetBossUnit(nID).SetSkillAddDamageVal(nTotalDmg, bCritical, nIsElement);
				
				//fin演出用に_回ダメージを加算しよう
				if(mSkillAnimDamage && mSkillAtkCount != mSkillAtkCountMax)
				{
					for(int j=mSkillAtkCount;j <= mSkillAtkCountMax;j++)
					{
						int nAddDmg = mSkillBossNormalDamage[nID] + mBattleManager.GetRandom(nBaseAtk / 64,nBaseAtk / 32);
						//コンボレート
						float fAddDmg = nAddDmg;
						fAddDmg *= mBattleManager.GetSkillComboRate();
						nAddDmg = (int)fAddDmg;
						
						//ゾンビキラー
						if(mBattleManager.GetPlayerUnit(mUseUnitID).GetKillerUnitFlag())
						{
							nAddDmg = (int)(nAddDmg * mBattleManager.GetPlayerUnit(mUseUnitID).GetKillerRate());
						}

						int nAddAddVal = mBattleManager.GetPlayerUnit(mUseUnitID).GetCalcAdditionalAtkVal(nAddDmg);
						nAddDmg = nAddDmg + nAddAddVal;
						if(nAddDmg <= 0)
						{
							nAddDmg = 1;
						}
						mBattleManager.GetBossUnit(nID).SetSkillAddDamageVal(nAddDmg, bCritical, nIsElement);
					}
					
				}
				
			}
		}
		
		//フィニッシュに突入
		if(mSkillAtkCount == mSkillAtkCountMax || mSkillAnimDamage)
		{
			// Additional effects land after the last hit, or after a finish hit that came early.
			SetSkillAdditionalFinish();
		}
		
		// Cleared so that a damage event affects only the hit that followed it.
		mSkillAnimDamage = false;
	}
	
	//回復させる
	private void SkillRecoveryValEffect()
	{
		//攻撃回数++
		mSkillAtkCount++;
		
		// Each hit heals the same fixed amount for every alive in-range player and enemy. Bosses
		// are not healed.
		for(int i=0;i < mBattleManager.GetPlayerHitEnableCount();i++)
		{
			int nID = mBattleManager.GetPlayerHitEnableID(i);
			if(mBattleManager.GetPlayerUnit(nID).IsSkillRangeFlag() && mBattleManager.GetPlayerUnit(nID).GetHp() > 0)
			{
				mBattleManager.GetPlayerUnit(nID).SkillRecoveryHp(mSkillRecoveryHp);
			}
		}
		
		for(int i=0;i < mBattleManager.GetEnemyHitEnableCount();i++)
		{
			int nID = mBattleManager.GetEnemyHitEnableID(i);
			if(mBattleManager.GetEnemyUnit(nID).IsSkillRangeFlag() && mBattleManager.GetEnemyUnit(nID).GetHp() > 0)
			{
				mBattleManager.GetEnemyUnit(nID).SkillRecoveryHp(mSkillRecoveryHp);
			}
		}

		for(int i=0;i < mBattleManager.GetEnemyScreenEnableCount();i++)
		{
			int nID = mBattleManager.GetEnemyScreenEnableID(i);
			if(mBattleManager.GetEnemyUnit(nID).IsSkillRangeFlag() && mBattleManager.GetEnemyUnit(nID).GetHp() > 0)
			{
				mBattleManager.GetEnemyUnit(nID).SkillRecoveryHp(mSkillRecoveryHp);
			}
		}
		
		//フィニッシュに突入
		if(mSkillAtkCount == mSkillAtkCountMax || mSkillAnimDamage)
		{
			// The same rule as for damage: effects are applied on the last hit or after a damage
			// event.
			SetSkillAdditionalFinish();
		}
		mSkillAnimDamage = false;
	}
	
	//スキルで使われるダメージ値を計算しよう
	private void CalcSkillDamage(int nAtkCount, float fAtkRate)
	{
		//攻撃属性ベースで計算
		float fBaseAtk = mBattleManager.GetPlayerUnit(mUseUnitID).GetAttack();
		fBaseAtk *= fAtkRate;
		
		int nBaseAtk = (int)fBaseAtk;
		
		mSkillAtkCount = 0;
		mSkillAtkCountMax = nAtkCount;
		
		for(int i=0;i < mBattleManager.GetPlayerHitEnableCount();i++)
		{
			int nID = mBattleManager.GetPlayerHitEnableID(i);
			if(mBattleManager.GetPlayerUnit(nID).IsSkillRangeFlag())
			{
				//属性係数と兵種有利係数を参照
				float fElementVal = mBattleManager.GetPlayerUnit(mUseUnitID).GetElementVal( mBattleManager.GetPlayerUnit(nID).GetElementType() );
				float fAffinityVal = mBattleManager.GetAffinityRate( mBattleManager.GetPlayerUnit(mUseUnitID).GetArmyType() , mBattleManager.GetPlayerUnit(nID).GetArmyType() );//兵種有利
				
				//計算式を算出
				float fMultiAtk = nBaseAtk * fElementVal * fAffinityVal * 0.1f;
				float fMultiDef = mBattleManager.GetPlayerUnit(nID).GetDefense() *  0.05f;
				
				//クリティカル状態なら、クリティカル時に
				if(mBattleManager.GetPlayerUnit(mUseUnitID).IsAbilityCritical())
				{
					// A critical user ignores defence, so the example above stays at 300.
					fMultiDef = 0.0f;
				}
				
				// The total is truncated and raised to at least 1 before it is split per hit.
				int nTotalDmg = (int)(fMultiAtk - fMultiDef);
				
				//計算したダメージがマイナスだと
				if(nTotalDmg <= 0)
				{
					nTotalDmg = 1;
				}

				mSkillPlayerNormalDamage[nID] = nTotalDmg;
				// Split across hits with integer division, so nAtkCount must be at least 1. 260
				// over 3 hits gives 86, and a total of 1 over 3 hits gives 0 per hit.
				mSkillPlayerNormalDamage[nID] /= nAtkCount;
				// The finish hit doubles the per-hit value: 86 becomes 172.
				mSkillPlayerFinishDamage[nID] = mSkillPlayerNormalDamage[nID] + mSkillPlayerNormalDamage[nID];
			}
		}
		
		// Hit-enabled enemies use the same formula, with their own element, army type and defence.
		for(int i=0;i < mBattleManager.GetEnemyHitEnableCount();i++)
		{
			int nID = mBattleManager.GetEnemyHitEnableID(i);
			if(mBattleManager.GetEnemyUnit(nID).IsSkillRangeFlag())
			{
				//属性係数と兵種有利係数を参照
				float fElementVal = mBattleManager.GetPlayerUnit(mUseUnitID).GetElementVal( mBattleManager.GetEnemyUnit(nID).GetElementType() );
				float fAffinityVal = mBattleManager.GetAffinityRate( mBattleManager.GetPlayerUnit(mUseUnitID).GetArmyType() , mBattleManager.GetEnemyUnit(nID).GetArmyType() );//兵種有利
				
				//計算式を算出
				float fMultiAtk = nBaseAtk * fElementVal * fAffinityVal * 0.1f;
				float fMultiDef = mBattleManager.GetEnemyUnit(nID).GetDefense() *  0.05f;
				
				//クリティカル状態なら、クリティカル時に
				if(mBattleManager.GetPlayerUnit(mUseUnitID).IsAbilityCritical())
				{
					fMultiDef = 0.0f;
				}
				
				int nTotalDmg = (int)(fMultiAtk - fMultiDef);
				
				//計算したダメージがマイナスだと
				if(nTotalDmg <= 0)
				{
					nTotalDmg = 1;
				}
				
				mSkillEnemyNormalDamage[nID] = nTotalDmg;
				mSkillEnemyNormalDamage[nID] /= nAtkCount;
				mSkillEnemyFinishDamage[nID] = mSkillEnemyNormalDamage[nID] + mSkillEnemyNormalDamage[nID];
			}
		}

		// On-screen enemies write the same enemy arrays, so an ID in both lists ends up with the
		// value from this loop.
		for(int i=0;i < mBattleManager.GetEnemyScreenEnableCount();i++)
		{
			int nID = mBattleManager.GetEnemyScreenEnableID(i);
			if(mBattleManager.GetEnemyUnit(nID).IsSkillRangeFlag())
			{
				//属性係数と兵種有利係数を参照
				float fElementVal = mBattleManager.GetPlayerUnit(mUseUnitID).GetElementVal( mBattleManager.GetEnemyUnit(nID).GetElementType() );
				float fAffinityVal = mBattleManager.GetAffinityRate( mBattleManager.GetPlayerUnit(mUseUnitID).GetArmyType() , mBattleManager.GetEnemyUnit(nID).GetArmyType() );//兵種有利
				
				//計算式を算出
				float fMultiAtk = nBaseAtk * fElementVal * fAffinityVal * 0.1f;
				float fMultiDef = mBattleManager.GetEnemyUnit(nID).GetDefense() *  0.05f;
				
				//クリティカル状態なら、クリティカル時に
				if(mBattleManager.GetPlayerUnit(mUseUnitID).IsAbilityCritical())
				{
					fMultiDef = 0.0f;
				}
				
				int nTotalDmg = (int)(fMultiAtk - fMultiDef);
				
				//計算したダメージがマイナスだと
				if(nTotalDmg <= 0)
				{
					nTotalDmg = 1;
				}
				
				mSkillEnemyNormalDamage[nID] = nTotalDmg;
				mSkillEnemyNormalDamage[nID] /= nAtkCount;
				mSkillEnemyFinishDamage[nID] = mSkillEnemyNormalDamage[nID] + mSkillEnemyNormalDamage[nID];
			}
		}

		// Bosses use the same formula and store into the 10-entry boss arrays.
		for(int i=0;i < mBattleManager.GetBossHitEnableCount();i++)
		{
			int nID = mBattleManager.GetBossHitEnableID(i);
			if(mBattleManager.GetBossUnit(nID).IsSkillRangeFlag())
			{
				//属性係数と兵種有利係数を参照
				float fElementVal = mBattleManager.GetPlayerUnit(mUseUnitID).GetElementVal( mBattleManager.GetBossUnit(nID).GetElementType() );
				float fAffinityVal = mBattleManager.GetAffinityRate( mBattleManager.GetPlayerUnit(mUseUnitID).GetArmyType() , mBattleManager.GetBossUnit(nID).GetArmyType() );//兵種有利
				
				//計算式を算出
				float fMultiAtk = nBaseAtk * fElementVal * fAffinityVal * 0.1f;
				float fMultiDef = mBattleManager.GetBossUnit(nID).GetDefense() *  0.05f;
				
				//クリティカル状態なら、クリティカル時に
				if(mBattleManager.GetPlayerUnit(mUseUnitID).IsAbilityCritical())
				{
					fMultiDef = 0.0f;
				}
				
				int nTotalDmg = (int)(fMultiAtk - fMultiDef);
				
				//計算したダメージがマイナスだと
				if(nTotalDmg <= 0)
				{
					nTotalDmg = 1;
				}
				
				mSkillBossNormalDamage[nID] = nTotalDmg;
				mSkillBossNormalDamage[nID] /= nAtkCount;
				mSkillBossFinishDamage[nID] = mSkillBossNormalDamage[nID] + mSkillBossNormalDamage[nID];
			}
		}

	}
	
	//スキルに効果を追加する用の成分
	public void SetSkillAdditionalParam1(eADDITIONAL_SKILL_TYPE eType, float fRate, int nTime)
	{
		// Slot 1 decides whether any slot is applied. fRate becomes the effect value and nTime the
		// duration.
		mInitAdditionalType1 = eType;
		mInitAdditionalMax1 = nTime;
		mInitAdditionalRate1 = fRate;
	}

	public void SetSkillAdditionalParam2(eADDITIONAL_SKILL_TYPE eType, float fRate, int nTime)
	{
		// Slot 2 is only applied when slot 1 holds an effect.
		mInitAdditionalType2 = eType;
		mInitAdditionalMax2 = nTime;
		mInitAdditionalRate2 = fRate;
	}

	public void SetSkillAdditionalParam3(eADDITIONAL_SKILL_TYPE eType, float fRate, int nTime)
	{
		// Slot 3 is only applied when slot 1 holds an effect.
		mInitAdditionalType3 = eType;
		mInitAdditionalMax3 = nTime;
		mInitAdditionalRate3 = fRate;
	}
	
	//フィニッシュの追加効果をスタート
	private void SetSkillAdditionalFinish()
	{
		// With no effect in slot 1, nothing is applied, even when slots 2 or 3 are set.
		if(mInitAdditionalType1 == eADDITIONAL_SKILL_TYPE.eSKILL_NON)
		{
			return;
		}
		
		// The user's attack is passed with each effect, and -1 is passed along with it.
		int nBaseAtk = mBattleManager.GetPlayerUnit(mUseUnitID).GetAttack();
		
		//効果の発動先を記述
		for(int i=0;i < mBattleManager.GetPlayerHitEnableCount();i++)
		{
			int nID = mBattleManager.GetPlayerHitEnableID(i);
			// All three slots go to every alive in-range player, with slots 2 and 3 passed as they
			// are, eSKILL_NON included.
			if(mBattleManager.GetPlayerUnit(nID).IsSkillRangeFlag() && mBattleManager.GetPlayerUnit(nID).GetHp() > 0)
			{
				mBattleManager.GetPlayerUnit(nID).SetAdditionalParam(mInitAdditionalType1, mInitAdditionalMax1, mInitAdditionalRate1,-1,nBaseAtk);
				mBattleManager.GetPlayerUnit(nID).SetAdditionalParam(mInitAdditionalType2, mInitAdditionalMax2, mInitAdditionalRate2,-1,nBaseAtk);
				mBattleManager.GetPlayerUnit(nID).SetAdditionalParam(mInitAdditionalType3, mInitAdditionalMax3, mInitAdditionalRate3,-1,nBaseAtk);
			}
		}
		
		// Enemies in both lists receive the same three slots. Bosses receive none.
		for(int i=0;i < mBattleManager.GetEnemyHitEnableCount();i++)
		{
			int nID = mBattleManager.GetEnemyHitEnableID(i);
			if(mBattleManager.GetEnemyUnit(nID).IsSkillRangeFlag() && mBattleManager.GetEnemyUnit(nID).GetHp() > 0)
			{
				mBattleManager.GetEnemyUnit(nID).SetAdditionalParam(mInitAdditionalType1, mInitAdditionalMax1, mInitAdditionalRate1,-1,nBaseAtk);
				mBattleManager.GetEnemyUnit(nID).SetAdditionalParam(mInitAdditionalType2, mInitAdditionalMax2, mInitAdditionalRate2,-1,nBaseAtk);
				mBattleManager.GetEnemyUnit(nID).SetAdditionalParam(mInitAdditionalType3, mInitAdditionalMax3, mInitAdditionalRate3,-1,nBaseAtk);
			}
		}

		for(int i=0;i < mBattleManager.GetEnemyScreenEnableCount();i++)
		{
			int nID = mBattleManager.GetEnemyScreenEnableID(i);
			if(mBattleManager.GetEnemyUnit(nID).IsSkillRangeFlag() && mBattleManager.GetEnemyUnit(nID).GetHp() > 0)
			{
				mBattleManager.GetEnemyUnit(nID).SetAdditionalParam(mInitAdditionalType1, mInitAdditionalMax1, mInitAdditionalRate1,-1,nBaseAtk);
				mBattleManager.GetEnemyUnit(nID).SetAdditionalParam(mInitAdditionalType2, mInitAdditionalMax2, mInitAdditionalRate2,-1,nBaseAtk);
				mBattleManager.GetEnemyUnit(nID).SetAdditionalParam(mInitAdditionalType3, mInitAdditionalMax3, mInitAdditionalRate3,-1,nBaseAtk);
			}
		}

	}
	
	//ダメージ一括での処理
	//スキップ時に使いますウホ
	private void SkillDamageAll()
	{
		// Skip path: every hit is computed in one call and only queued through
		// SetSkillAddDamageVal, without the per-hit SetDamageVal used in SkillDamageValEffect.
		int nBaseAtk = mBattleManager.GetPlayerUnit(mUseUnitID).GetAttack();
		int nTotalDmg = 0;
		
		bool bCritical = false;
		//クリティカル状態か
		if(mBattleManager.GetPlayerUnit(mUseUnitID).IsAbilityCritical())
		{
			bCritical = true;
		}
		
		bool bFinishFlag = false;
		
		//スキル回数分ループしなければいけませんっと
		for(int j=0;j < mSkillAtkCountMax;j++)
		{
			// With more than one hit, only the last hit uses finish damage. With a maximum of 3,
			// hits 0 and 1 are normal and hit 2 is the finish.
			if(j == (mSkillAtkCountMax-1) && mSkillAtkCountMax > 1)
			{
				bFinishFlag = true;
			}
			
			for(int i=0;i < mBattleManager.GetPlayerHitEnableCount();i++)
			{
				int nID = mBattleManager.GetPlayerHitEnableID(i);
				if(mBattleManager.GetPlayerUnit(nID).IsSkillRangeFlag() && mBattleManager.GetPlayerUnit(nID).GetHp() > 0)
				{
					int nIsElement = mBattleManager.GetElementAffinityVal(mBattleManager.GetPlayerUnit(mUseUnitID).GetElementType(), mBattleManager.GetPlayerUnit(nID).GetElementType());
					
					//ダメージ量を変更～
					if(!bFinishFlag)
					{
						// The same per-target formula as the per-hit path: base plus random,
						// combo, killer, then attack and defence offsets, at least 1.
						nTotalDmg = mSkillPlayerNormalDamage[nID] + mBattleManager.GetRandom(nBaseAtk / 64,nBaseAtk / 32);
					}
					else
					{
						nTotalDmg = mSkillPlayerFinishDamage[nID] + mBattleManager.GetRandom(nBaseAtk / 64,nBaseAtk / 32);
					}

					//コンボレート
					float fDamage = nTotalDmg;
					fDamage *= mBattleManager.GetSkillComboRate();
					nTotalDmg = (int)fDamage;
				
					//ゾンビキラー
					if(mBattleManager.GetPlayerUnit(mUseUnitID).GetKillerUnitFlag())
					{
						nIsElement = 3;
						nTotalDmg = (int)(nTotalDmg * mBattleManager.GetPlayerUnit(mUseUnitID).GetKillerRate());
					}

					//攻撃スタック後のダメージ量
					int nAddVal = mBattleManager.GetPlayerUnit(mUseUnitID).GetCalcAdditionalAtkVal(nTotalDmg);
					int nDefVal = mBattleManager.GetPlayerUnit(nID).GetCalcAdditionalDefVal(nTotalDmg);
					
					nTotalDmg = nTotalDmg + nAddVal;
					nTotalDmg = nTotalDmg + nDefVal;
					
					if(nTotalDmg <= 0)
					{
						nTotalDmg = 1;
					}
					
					//本体
					mBattleManager.GetPlayerUnit(nID).SetAtkUnitID(-1);
					mBattleManager.GetPlayerUnit(nID).SetSkillAddDamageVal(nTotalDmg, bCritical, nIsElement);
				}
			}
			
			for(int i=0;i < mBattleManager.GetEnemyHitEnableCount();i++)
			{
				int nID = mBattleManager.GetEnemyHitEnableID(i);
				if(mBattleManager.GetEnemyUnit(nID).IsSkillRangeFlag() && mBattleManager.GetEnemyUnit(nID).GetHp() > 0)
				{
					int nIsElement = mBattleManager.GetElementAffinityVal(mBattleManager.GetPlayerUnit(mUseUnitID).GetElementType(), mBattleManager.GetEnemyUnit(nID).GetElementType());
					
					//ダメージ量を変更～
					if(!bFinishFlag)
					{
						// Enemies also get their skill damage rate and the AI-type defence offset,
						// as in the per-hit path.
						nTotalDmg = mSkillEnemyNormalDamage[nID] + mBattleManager.GetRandom(nBaseAtk / 64,nBaseAtk / 32);
					}
					else
					{
						nTotalDmg = mSkillEnemyFinishDamage[nID] + mBattleManager.GetRandom(nBaseAtk / 64,nBaseAtk / 32);
					}

					//コンボレート
					float fDamage = nTotalDmg;
					fDamage *= mBattleManager.GetSkillComboRate();
					fDamage *= mBattleManager.GetEnemyUnit(nID).GetSkillDamageRate();
					nTotalDmg = (int)fDamage;
				
					//ゾンビキラー
					if(mBattleManager.GetPlayerUnit(mUseUnitID).GetKillerUnitFlag())
					{
						nIsElement = 3;
						nTotalDmg = (int)(nTotalDmg * mBattleManager.GetPlayerUnit(mUseUnitID).GetKillerRate());
					}
					//攻撃スタック後のダメージ量
					int nAddVal = mBattleManager.GetPlayerUnit(mUseUnitID).GetCalcAdditionalAtkVal(nTotalDmg);
					int nDefVal = mBattleManager.GetEnemyUnit(nID).GetCalcAdditionalDefVal(nTotalDmg);
					nTotalDmg = nTotalDmg + nAddVal;
					nTotalDmg = nTotalDmg + nDefVal;
					
					//AI防御力上昇値を適応する
					int nAITypeDefVal = mBattleManager.GetEnemyUnit(nID).GetCalcAITypeDefVal(nTotalDmg ,mBattleManager.GetPlayerUnit(mUseUnitID).GetArmyType());
					nTotalDmg = nTotalDmg + nAITypeDefVal;
					
					if(nTotalDmg <= 0)
					{
						nTotalDmg = 1;
					}
					
					//本体
					mBattleManager.GetEnemyUnit(nID).SetAtkUnitID(mUseUnitID);
					mBattleManager.GetEnemyUnit(nID).SetSkillAddDamageVal(nTotalDmg, bCritical, nIsElement);
				}
			}

			for(int i=0;i < mBattleManager.GetEnemyScreenEnableCount();i++)
			{
				int nID = mBattleManager.GetEnemyScreenEnableID(i);
				if(mBattleManager.GetEnemyUnit(nID).IsSkillRangeFlag() && mBattleManager.GetEnemyUnit(nID).GetHp() > 0)
				{
					int nIsElement = mBattleManager.GetElementAffinityVal(mBattleManager.GetPlayerUnit(mUseUnitID).GetElementType(), mBattleManager.GetEnemyUnit(nID).GetElementType());
					
					//ダメージ量を変更～
					if(!bFinishFlag)
					{
						nTotalDmg = mSkillEnemyNormalDamage[nID] + mBattleManager.GetRandom(nBaseAtk / 64,nBaseAtk / 32);
					}
					else
					{
						nTotalDmg = mSkillEnemyFinishDamage[nID] + mBattleManager.GetRandom(nBaseAtk / 64,nBaseAtk / 32);
					}

					//コンボレート
					float fDamage = nTotalDmg;
					fDamage *= mBattleManager.GetSkillComboRate();
					fDamage *= mBattleManager.GetEnemyUnit(nID).GetSkillDamageRate();
					nTotalDmg = (int)fDamage;
				
					//ゾンビキラー
					if(mBattleManager.GetPlayerUnit(mUseUnitID).GetKillerUnitFlag())
					{
						nIsElement = 3;
						nTotalDmg = (int)(nTotalDmg * mBattleManager.GetPlayerUnit(mUseUnitID).GetKillerRate());
					}
					//攻撃スタック後のダメージ量
					int nAddVal = mBattleManager.GetPlayerUnit(mUseUnitID).GetCalcAdditionalAtkVal(nTotalDmg);
					int nDefVal = mBattleManager.GetEnemyUnit(nID).GetCalcAdditionalDefVal(nTotalDmg);
					nTotalDmg = nTotalDmg + nAddVal;
					nTotalDmg = nTotalDmg + nDefVal;
					
					//AI防御力上昇値を適応する
					int nAITypeDefVal = mBattleManager.GetEnemyUnit(nID).GetCalcAITypeDefVal(nTotalDmg ,mBattleManager.GetPlayerUnit(mUseUnitID).GetArmyType());
					nTotalDmg = nTotalDmg + nAITypeDefVal;
					
					if(nTotalDmg <= 0)
					{
						nTotalDmg = 1;
					}
					
					//本体
					mBattleManager.GetEnemyUnit(nID).SetAtkUnitID(mUseUnitID);
					mBattleManager.GetEnemyUnit(nID).SetSkillAddDamageVal(nTotalDmg, bCritical, nIsElement);
				}
			}

			for(int i=0;i < mBattleManager.GetBossHitEnableCount();i++)
			{
				int nID = mBattleManager.GetBossHitEnableID(i);
				if(mBattleManager.GetBossUnit(nID).IsSkillRangeFlag() && mBattleManager.GetBossUnit(nID).GetHp() > 0)
				{
					int nIsElement = mBattleManager.GetElementAffinityVal(mBattleManager.GetPlayerUnit(mUseUnitID).GetElementType(), mBattleManager.GetBossUnit(nID).GetElementType());
					
					//ダメージ量を変更～
					if(!bFinishFlag)
					{
						// Bosses skip the defence offset, the AI offset and the damage rate here
						// too.
						nTotalDmg = mSkillBossNormalDamage[nID] + mBattleManager.GetRandom(nBaseAtk / 64,nBaseAtk / 32);
					}
					else
					{
						nTotalDmg = mSkillBossFinishDamage[nID] + mBattleManager.GetRandom(nBaseAtk / 64,nBaseAtk / 32);
					}
					
					//コンボレート
					float fDamage = nTotalDmg;
					fDamage *= mBattleManager.GetSkillComboRate();
					nTotalDmg = (int)fDamage;
				
					//ゾンビキラー
					if(mBattleManager.GetPlayerUnit(mUseUnitID).GetKillerUnitFlag())
					{
						nIsElement = 3;
						nTotalDmg = (int)(nTotalDmg * mBattleManager.GetPlayerUnit(mUseUnitID).GetKillerRate());
					}
					//攻撃スタック後のダメージ量
					int nAddVal = mBattleManager.GetPlayerUnit(mUseUnitID).GetCalcAdditionalAtkVal(nTotalDmg);
					nTotalDmg = nTotalDmg + nAddVal;
					
					if(nTotalDmg <= 0)
					{
						nTotalDmg = 1;
					}
					
					//本体
					mBattleManager.GetBossUnit(nID).SetAtkUnitID(mUseUnitID);
					mBattleManager.GetBossUnit(nID).SetSkillAddDamageVal(nTotalDmg, bCritical, nIsElement);
				}
			}
		}

		// Effects are applied once after all hits, still gated by slot 1.
		SetSkillAdditionalFinish();
	}
	
	//回復一括
	private void SkillRecoveryAll()
	{
		//スキル回数分ループしなければいけませんっと
		for(int j=0;j < mSkillAtkCountMax;j++)
		{
			// Heals each alive in-range player and enemy once per hit, passing false as the second
			// argument.
			for(int i=0;i < mBattleManager.GetPlayerHitEnableCount();i++)
			{
				int nID = mBattleManager.GetPlayerHitEnableID(i);
				if(mBattleManager.GetPlayerUnit(nID).IsSkillRangeFlag() && mBattleManager.GetPlayerUnit(nID).GetHp() > 0)
				{
					mBattleManager.GetPlayerUnit(nID).SkillRecoveryHp(mSkillRecoveryHp, false);
				}
			}
			
			for(int i=0;i < mBattleManager.GetEnemyHitEnableCount();i++)
			{
				int nID = mBattleManager.GetEnemyHitEnableID(i);
				if(mBattleManager.GetEnemyUnit(nID).IsSkillRangeFlag() && mBattleManager.GetEnemyUnit(nID).GetHp() > 0)
				{
					mBattleManager.GetEnemyUnit(nID).SkillRecoveryHp(mSkillRecoveryHp, false);
				}
			}

			for(int i=0;i < mBattleManager.GetEnemyScreenEnableCount();i++)
			{
				int nID = mBattleManager.GetEnemyScreenEnableID(i);
				if(mBattleManager.GetEnemyUnit(nID).IsSkillRangeFlag() && mBattleManager.GetEnemyUnit(nID).GetHp() > 0)
				{
					mBattleManager.GetEnemyUnit(nID).SkillRecoveryHp(mSkillRecoveryHp, false);
				}
			}
		}
		
		// Effects follow the healing once, as after the last hit of the per-hit path.
		SetSkillAdditionalFinish();
	}
	
	//スキップ演出シーケンス
	private void SkillSkipUpdate()
	{
		//フェードが終了したら終了する
		if(mFinishFadeFlag && mSkillFront.IsFadeEnd())
		{
			//移動を再設定しよう
			mCameraMain.SetEndSkillTrans();
			// Runs after the white skip fade ends, with the same camera, position and time scale
			// restore as SkillEffectUpdate.
			mMoveCamera.SetEndSkillTrans();
			mCameraMain.SetSkillEnd();
			mMoveCamera.SetSkillEnd();
			
			//ユニットの位置を戻してあげよう
			mBattleManager.GetPlayerUnit(mUseUnitID).SetForceWaitAnim();
			mBattleManager.GetPlayerUnit(mUseUnitID).SetBeforeSkillPos();
			//背景も
			mBattleManager.GetBaseScrollMap().SetBaseBgPosY();
			
			//二倍速に戻そう
			if(!mBattleManager.GetGameQuickFlag())
			{
				Time.timeScale = 1.0f;
			}
			else
			{
				Time.timeScale = 2.0f;
			}

			// The same choice as at each hit event: damage when there is no recovery amount,
			// otherwise healing, and effects only for additional-only skills.
			if(!mAdditionalOnly)
			{
				if(mSkillRecoveryHp == 0)
				{
					SkillDamageAll();
				}
				else
				{
					SkillRecoveryAll();
				}
			}
			else
			{
				SetSkillAdditionalFinish();
			}
			
			//カメラ終了に行こうぜー
			mSkillState = eSKILL_STATE.eSTATE_CAMERA_END;
		}
	}

	//サウンド
	private void SkillBgmUpdate()
	{
		// Called every frame from Update. Only the BGM_OFF and BGM_ON states change volumes.
		switch(mSkillBgmState)
		{
		//BGMは消え
		case eSKILL_BGM_STATE.eSTATE_BGM_OFF:
			// With a step of 0.1 from 0.6, the BGM drops each frame. It is clamped to 0 when a
			// step would go below zero, and MAIN then holds the BGM there.
			float fVol = mBattleManager.GetAudioManager().GetBgmVolume();
			fVol -= mSkillBgmSubVal;
			if(fVol < 0)
			{
				fVol = 0;
				mBattleManager.GetAudioManager().SetBgmVolume(fVol);
				mSkillBgmState = eSKILL_BGM_STATE.eSTATE_MAIN;
			}
			else
			{
				mBattleManager.GetAudioManager().SetBgmVolume(fVol);
			}

			break;

		//独自BGMだけになる
		case eSKILL_BGM_STATE.eSTATE_BGM_ON:
			// The battle BGM rises by one step while the skill sound falls by one step, clamped at
			// 0.
			float fVol2 = mBattleManager.GetAudioManager().GetBgmVolume();
			
			float fSeVol = mBattleManager.GetSkillAudioManager().GetSeVolume(mSkillBgmSeUseID);
			
			fVol2 += mSkillBgmSubVal;
			fSeVol -= mSkillBgmSubVal;

			if(fSeVol < 0)
			{
				fSeVol = 0;
			}

			// Once the BGM would pass the setting, it is set exactly to the setting. The skill
			// sound is stopped and its channel gets the sound effect volume back.
			if(fVol2 > MyPageData.m_BGMVolume)
			{
				fVol2 = MyPageData.m_BGMVolume;
				mBattleManager.GetAudioManager().SetBgmVolume(fVol2);
				
				mBattleManager.GetSkillAudioManager().StopSe(mSkillBgmSeUseID);
				mBattleManager.GetSkillAudioManager().SetSeVolume(MyPageData.m_SEVolume,mSkillBgmSeUseID);
				
				mSkillBgmState = eSKILL_BGM_STATE.eSTATE_NON;
			}
			else
			{
				mBattleManager.GetAudioManager().SetBgmVolume(fVol2);
				mBattleManager.GetSkillAudioManager().SetSeVolume(fSeVol,mSkillBgmSeUseID);
			}
			break;
		}
	}
	
	//BgmSeを終了
	private void SkillBgmEnd()
	{
		// When any BGM fade is still active as the sequence ends, both volumes are restored at
		// once and the skill sound is stopped.
		if(mSkillBgmState != eSKILL_BGM_STATE.eSTATE_NON)
		{
			mBattleManager.GetAudioManager().SetBgmVolume(MyPageData.m_BGMVolume);
			
			mBattleManager.GetSkillAudioManager().StopSe(mSkillBgmSeUseID);
			mBattleManager.GetSkillAudioManager().SetSeVolume(MyPageData.m_SEVolume,mSkillBgmSeUseID);
			
			mSkillBgmState = eSKILL_BGM_STATE.eSTATE_NON;
		}
	}

}
