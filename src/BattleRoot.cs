/*
 * Holds the battle scene's prefabs, sounds, sprites and per-unit parameter tables, and prepares
 * them before loading begins. Awake, which Unity runs before Start, resets the load counters, load
 * flags and stage states, and allocates the fixed-size sound, killer-rate and unload arrays. Start
 * reads the quest from dataContainer and picks the mode: GvG, raid subjugation, matchless or
 * normal. It then sizes the per-unit arrays from the deck, enemy, boss and clan or helper lists,
 * fills army, bullet and skill parameters through the Set...Data methods, and works out the
 * starting cost. Last, it raises the start flag of each loading stage.
 */
using UnityEngine;

public partial class BattleRoot : MonoBehaviour
{
	public GameObject mCamera;

	public GameObject mUIRoot;

	public GameObject mUIRootBG;

	public GameObject[] mPlayerUnitObj;

	public GameObject[] mEnemyUnitObj;

	public GameObject[] mBossUnitObj;

	public GameObject[] mBulletObj;

	public GameObject mBgObj;

	public GameObject[] mBgAObj;

	public GameObject[] mBgBObj;

	public GameObject[] mCommonEffectObj;

	public GameObject[] mCommonDataObj;

	public GameObject[] mSkillEffectObj;

	public GameObject[] mSkillSubEffectObj;

	public GameObject[] mSkillUnitEffectObj;

	public GameObject[] mSkillSubUnitEffectObj;

	public GameObject[] mRaidEffectObj;

	public GameObject[] mElementChargeObj;

	public GameObject[] mElementWaveObj;

	public GameObject[] mElementAuraObj;

	public GameObject[] mElementKonaObj;

	public GameObject[] mElementLineObj;

	public GameObject[] mElementAtkObj;

	public GameObject[] mElementEnemyAtkObj;

	public GameObject[] mElementClanAtkObj;

	public Sprite[] mElementNameSprite;

	public GameObject[] mGeneralUnitObj;

	public UITexture mEventTexture;

	public UI2DSprite mCollaboChr;

	public AudioClip mCollaboSe0;

	public AudioClip mCollaboSe1;

	public GameObject m1stWaveObj;

	public GameObject m2ndWaveObj;

	public GameObject mFinalWaveObj;

	public AudioClip mWaveSe;

	public GameObject mInitEffectObj;

	public AudioClip mMainBgmClip;

	public AudioClip mBossBgmClip;

	public GameObject[] mSceneEffectObj;

	public AudioClip[] mVoiceClip;

	public AudioClip[] mSkillClip;

	private Texture2D[] mCutInTex;

	public Sprite[] mCutInChrSprite;

	public Sprite[] mCutInFinishSprite;

	public sArmyParam[] mPlayerArmyParam;

	public sArmyParam[] mEnemyArmyParam;

	public sBossParam[] mBossParam;

	public sArmyParam[] mClanArmyParam;

	public sBulletParam[] mPlayerBulletParam;

	public sBulletParam[] mEnemyBulletParam;

	public sBulletParam[] mBossBulletParam;

	public sBulletParam[] mClanBulletParam;

	public sSkillParam[] mPlayerSkillParam;

	public sBattleDropItemParam[] mEnemyDropItemParam;

	public sBattleDropItemParam[] mBossDropItemParam;

	public float[] mEnemySkillDamageRate;

	public string[] mGvGEnemyName;

	public string[] mGvGEnemyUnitName;

	public Sprite[] mPlayerSprite;

	public Sprite[] mSkillSprite;

	public int mEnableBadgeNum;

	public int mEnableItemNum;

	public bool[] mEnableBadgeList;

	public bool[] mEnableItemList;

	public int[] mSkillSeList;

	public int mBaseCost;

	public int mBaseGeneralHp;

	public bool mGvGModeFlag;

	public bool mSubjugationFlag;

	public bool mMatchlessModeFlag;

	public UnityEngine.Font mFont;

	public bool mUseUnitBarrier;

	public bool mUseUnitSlow;

	public bool mUseUnitDark;

	public bool mUseUnitAtkUp;

	public bool mUseUnitAtkDown;

	public bool mUseUnitDefUp;

	public bool mUseUnitDefDown;

	private int mCalcHp;

	private int mCalcAtk;

	private int mCalcDef;

	private float mCalcAttackSpeed;

	private float mCalcMoveSpeed;

	private int mCalcCritical;

	private float mCalcSkillCost;

	private int mCalcEnemyAtk;

	private int mGvGCalcPlayerAtk;

	private int mCalcBossAtk;

	/// <summary>
	/// Zero until Start, which sets it to 20 once the player, bullet and skill data have been
	/// filled.
	/// </summary>
	private int mDataUnitSkillMax;

	private bool mRaidUnitFlag;

	/// <summary>
	/// -1 means no collaboration. Start raises mLoadCollaboStart only when this holds another
	/// value; being public and serialized, that value can come from the scene.
	/// </summary>
	public int mCollaboID = -1;

	/// <summary>
	/// Extra player icon slots: 2 in GvG and 0 otherwise, so mPlayerSprite gets 5 + this entries,
	/// which is 7 in a GvG battle.
	/// </summary>
	private int mGvGStartIconCount;

	private int mGvGEnemyCalcHp;

	private int mGvGEnemyCalcAtk;

	private int mGvGEnemyCalcDef;

	private float mGvGEnemyCalcAttackSpeed;

	private float mGvGEnemyCalcMoveSpeed;

	private int mGvGEnemyCalcCritical;

	private float mGvGEnemyCalcSkillCost;

	private int mLoadPlayerUnitCount;

	private int mLoadEnemyUnitCount;

	private int mLoadBossUnitCount;

	private int mLoadSkillEffectCount;

	private int mLoadElementCount;

	private int mLoadCardCount;

	private int mLoadCutInChrCount;

	private int mLoadCutInFinishCount;

	private int mLoadGeneralCount;

	/// <summary>
	/// Player slot count, set to 5 in Awake: four deck positions plus the friend card. It sizes the
	/// player unit, army, bullet and skill arrays and is the first term of mMaxFile.
	/// </summary>
	private int mBaseCardNum;

	/// <summary>
	/// Compacted player slot that receives the friend card, whose deck source index is 4. Start
	/// sets it to 4 minus the number of empty deck positions; in the tutorial path it stays -1 and
	/// is not read.
	/// </summary>
	private int mFriendCardIndex;

	private int mLoadBulletCount;

	public int mLoadBulletCountMax;

	/// <summary>
	/// Sized in Start to twice the unit count, with every entry set to -1.
	/// </summary>
	public int[] mLoadBulletList;

	private int mLoadAtkSeCount;

	public int mLoadAtkSeCountMax;

	/// <summary>
	/// Sized the same way as mLoadBulletList, with every entry also starting at -1.
	/// </summary>
	public int[] mLoadAtkSeList;

	public AudioClip[] mAtkSeClip;

	private int mLoadRaidEffectCount;

	public int mLoadRaidEffectCountMax;

	public int[] mLoadRaidEffectList;

	/// <summary>
	/// One flag and rate per player slot (5 entries). Awake sets every flag to false and every rate
	/// to 1f.
	/// </summary>
	public bool[] mKillerUnitFlag;

	public float[] mKillerAtkRate;

	/// <summary>
	/// The help arrays have 25 entries, reset by their own loop in Awake to false and 1f.
	/// </summary>
	public bool[] mKillerHelpUnitFlag;

	public float[] mKillerHelpAtkRate;

	private int mAssetBundleID = -1;

	private int mNowFile;

	/// <summary>
	/// Expected file total, built only by additions in Start: 5 player cards, plus each enemy and
	/// each boss, plus one more. For example, 3 enemies and 1 boss give 5 + 3 + 1 + 1 = 10.
	/// </summary>
	private int mMaxFile;

	private bool mLoadFileInitFlag;

	private bool mBundleErrorFlag;

	private bool mLoadPlayerUnitFlag;

	private bool mLoadEnemyUnitFlag;

	private bool mLoadBossUnitFlag;

	private bool mLoadBulletFlag;

	private bool mLoadBgFlag;

	private bool mLoadCardImageFlag;

	private bool mLoadVoiceDataFlag;

	public bool mLoadSkillSeDataFlag;

	private bool mLoadCommonEffectFlag;

	private bool mLoadCommonDataFlag;

	private bool mLoadSkillEffectFlag;

	private bool mLoadRaidEffectFlag;

	private bool mLoadElementEffectFlag;

	private bool mLoadElementAtkFlag;

	private bool mLoadElementEnemyAtkFlag;

	private bool mLoadSceneEffectFlag;

	private bool mLoadCutInChrFlag;

	private bool mLoadCutInFinishFlag;

	private bool mLoadGeneralFlag;

	private bool mLoadEventFlag;

	private bool mLoadInitDataFlag;

	private bool mLoadAtkSeFlag;

	private bool mLoadCollaboFlag;

	private bool mLoadWaveFlag;

	private bool mLoadEndFlag;

	public bool mGetEventFlag;

	/// <summary>
	/// 300 entries, all -1 after Awake, with mUnloadListCount starting at 0.
	/// </summary>
	private int[] mUnloadList;

	private int mUnloadListCount;

	private AssetBundleObjects m_AssetBundleObjects;

	private bool mBundleLoadFlag;

	private bool mLoadSoundStart;

	private int mLoadSoundCount;

	private int mSoundAssetBundleID = -1;

	private AssetBundleObjects m_SoundAssetBundleObjects;

	private bool mSoundBundleLoadFlag;

	/// <summary>
	/// Parallel arrays with one entry per player slot (5). Awake sets bundle objects to null,
	/// bundle and start IDs to -1, max and count to 0, and the end and load flags to false.
	/// </summary>
	private AssetBundleObjects[] m_SePlayerAssetBundleObjects;

	private int[] mSePlayerAssetBundleID;

	public int[] mSePlayerStartID;

	public int[] mSePlayerMax;

	private int[] mSePlayerCount;

	public bool[] mSePlayerEnd;

	private bool[] mSePlayerBundleLoadFlag;

	private int mSeBossAssetBundleID = -1;

	private AssetBundleObjects m_SeBossAssetBundleObjects;

	public int mSeBossStartID;

	public int mSeBossMax;

	private int mSeBossCount;

	public bool mSeBossEnd;

	private bool mSeBossBundleLoadFlag;

	private bool mLoadElementDataStart;

	private int mElementDataAssetBundleID = -1;

	private AssetBundleObjects m_ElementDataAssetBundleObjects;

	private bool mElementDataBundleLoadFlag;

	private bool mLoadSkillEffectStart;

	private int mSkillEffectAssetBundleID = -1;

	private AssetBundleObjects m_SkillEffectAssetBundleObjects;

	private bool mSkillEffectBundleLoadFlag;

	private bool mLoadRaidEffectStart;

	private int mRaidEffectAssetBundleID = -1;

	private AssetBundleObjects m_RaidEffectAssetBundleObjects;

	private bool mRaidEffectBundleLoadFlag;

	private bool mLoadCutinStart;

	private int mCutinAssetBundleID = -1;

	private AssetBundleObjects m_CutinAssetBundleObjects;

	private bool mCutinBundleLoadFlag;

	private bool mLoadCommonStart;

	private int mCommonAssetBundleID = -1;

	private AssetBundleObjects m_CommonAssetBundleObjects;

	private bool mCommonBundleLoadFlag;

	private bool mLoadBattleStart;

	private int mBattleAssetBundleID = -1;

	private AssetBundleObjects m_BattleAssetBundleObjects;

	private bool mBattleBundleLoadFlag;

	private bool mLoadInitStart;

	private int mInitAssetBundleID = -1;

	private AssetBundleObjects m_InitAssetBundleObjects;

	private bool mInitBundleLoadFlag;

	private bool mAtkSeBundleLoadFlag;

	private AssetBundleObjects m_AtkSeAssetBundleObjects;

	private int mAtkSeAssetBundleID = -1;

	private int mClanAtkSeCount;

	private bool mLoadCollaboStart;

	private int mCollaboAssetBundleID = -1;

	private AssetBundleObjects m_CollaboAssetBundleObjects;

	private bool mCollaboBundleLoadFlag;

	private bool mLoadWaveStart;

	private int mWaveAssetBundleID = -1;

	private AssetBundleObjects m_WaveAssetBundleObjects;

	private bool mWaveBundleLoadFlag;

	/// <summary>
	/// Awake starts these stage machines at ePLAYER_LOAD, eELEMENT_EFFECT_LOAD, eCUTIN_CHR_LOAD,
	/// eSET_ELEMENT, eBG_LOAD and eCHR_COLLABO.
	/// </summary>
	private BattleRoot.LOAD_STATE mLoadState;

	private BattleRoot.ELEMENT_DATA_STATE mEffectDataState;

	private BattleRoot.CUTIN_STATE mCutinState;

	private BattleRoot.ELEMENT_STATE mElementState;

	private BattleRoot.BATTLE_STATE mBattleState;

	private BattleRoot.COLLABO_STATE mCollaboState;

	/// <summary>
	/// Runs before Start, so the values Start adds to or indexes begin in a known state. mMaxFile
	/// in particular must be 0 here, because Start only adds to it.
	/// </summary>
	private void Awake()
	{
		this.mDataUnitSkillMax = 0;
		this.mRaidUnitFlag = false;
		this.mGvGStartIconCount = 0;
		this.mLoadPlayerUnitCount = 0;
		this.mLoadEnemyUnitCount = 0;
		this.mLoadBossUnitCount = 0;
		this.mLoadSkillEffectCount = 0;
		this.mLoadElementCount = 0;
		this.mLoadCardCount = 0;
		this.mLoadCutInChrCount = 0;
		this.mLoadCutInFinishCount = 0;
		this.mLoadSoundCount = 0;
		this.mLoadGeneralCount = 0;
		this.mBaseCost = 0;
		this.mBaseGeneralHp = 0;
		this.mNowFile = 0;
		this.mMaxFile = 0;
		this.mLoadFileInitFlag = false;
		this.mBundleErrorFlag = false;
		this.mLoadPlayerUnitFlag = false;
		this.mLoadEnemyUnitFlag = false;
		this.mLoadBossUnitFlag = false;
		this.mLoadBulletFlag = false;
		this.mLoadBgFlag = false;
		this.mLoadCardImageFlag = false;
		this.mLoadVoiceDataFlag = false;
		this.mLoadSkillSeDataFlag = false;
		this.mLoadCommonEffectFlag = false;
		this.mLoadCommonDataFlag = false;
		this.mLoadSkillEffectFlag = false;
		this.mLoadRaidEffectFlag = false;
		this.mLoadElementEffectFlag = false;
		this.mLoadElementAtkFlag = false;
		this.mLoadElementEnemyAtkFlag = false;
		this.mLoadSceneEffectFlag = false;
		this.mLoadCutInChrFlag = false;
		this.mLoadCutInFinishFlag = false;
		this.mLoadGeneralFlag = false;
		this.mLoadEventFlag = false;
		this.mGetEventFlag = false;
		this.mLoadInitDataFlag = false;
		this.mLoadAtkSeFlag = false;
		this.mLoadCollaboFlag = false;
		this.mLoadWaveFlag = false;
		this.mLoadEndFlag = false;
		this.mGvGModeFlag = false;
		this.mSubjugationFlag = false;
		this.mMatchlessModeFlag = false;
		this.mBundleLoadFlag = false;
		this.mUseUnitBarrier = false;
		this.mUseUnitSlow = false;
		this.mUseUnitDark = false;
		this.mUseUnitAtkUp = false;
		this.mUseUnitAtkDown = false;
		this.mUseUnitDefUp = false;
		this.mUseUnitDefDown = false;
		this.mElementState = BattleRoot.ELEMENT_STATE.eSET_ELEMENT;
		this.mLoadState = BattleRoot.LOAD_STATE.ePLAYER_LOAD;
		// Five player slots: four deck positions and the friend card.
		this.mBaseCardNum = 5;
		this.mFriendCardIndex = -1;
		this.mLoadBulletCount = 0;
		this.mLoadBulletCountMax = 0;
		this.mLoadAtkSeCount = 0;
		this.mLoadAtkSeCountMax = 0;
		this.mLoadRaidEffectCount = 0;
		this.mLoadRaidEffectCountMax = 0;
		// Killer arrays are allocated before the loop below writes into them; the 5-entry arrays
		// share the SE player loop.
		this.mKillerUnitFlag = new bool[5];
		this.mKillerAtkRate = new float[5];
		this.mKillerHelpUnitFlag = new bool[25];
		this.mKillerHelpAtkRate = new float[25];
		this.mLoadSoundStart = false;
		this.mLoadSoundCount = 0;
		this.mSoundBundleLoadFlag = false;
		this.m_SePlayerAssetBundleObjects = new AssetBundleObjects[5];
		this.mSePlayerAssetBundleID = new int[5];
		this.mSePlayerStartID = new int[5];
		this.mSePlayerMax = new int[5];
		this.mSePlayerCount = new int[5];
		this.mSePlayerEnd = new bool[5];
		this.mSePlayerBundleLoadFlag = new bool[5];
		// One pass resets both the SE player arrays and the 5 killer entries, because both are
		// sized by player slot.
		for (int i = 0; i < 5; i++)
		{
			this.m_SePlayerAssetBundleObjects[i] = null;
			this.mSePlayerAssetBundleID[i] = -1;
			this.mSePlayerStartID[i] = -1;
			this.mSePlayerMax[i] = 0;
			this.mSePlayerCount[i] = 0;
			this.mSePlayerEnd[i] = false;
			this.mSePlayerBundleLoadFlag[i] = false;
			this.mKillerUnitFlag[i] = false;
			this.mKillerAtkRate[i] = 1f;
		}
		for (int j = 0; j < 25; j++)
		{
			this.mKillerHelpUnitFlag[j] = false;
			this.mKillerHelpAtkRate[j] = 1f;
		}
		this.m_SeBossAssetBundleObjects = null;
		this.mSeBossAssetBundleID = -1;
		this.mSeBossStartID = -1;
		this.mSeBossMax = 0;
		this.mSeBossCount = 0;
		this.mSeBossEnd = false;
		this.mSeBossBundleLoadFlag = false;
		this.mLoadElementDataStart = false;
		this.mElementDataBundleLoadFlag = false;
		this.mEffectDataState = BattleRoot.ELEMENT_DATA_STATE.eELEMENT_EFFECT_LOAD;
		this.mLoadSkillEffectStart = false;
		this.mSkillEffectBundleLoadFlag = false;
		this.mLoadRaidEffectStart = false;
		this.mRaidEffectBundleLoadFlag = false;
		this.mLoadCutinStart = false;
		this.mCutinBundleLoadFlag = false;
		this.mCutinState = BattleRoot.CUTIN_STATE.eCUTIN_CHR_LOAD;
		this.mLoadCommonStart = false;
		this.mCommonBundleLoadFlag = false;
		this.mLoadBattleStart = false;
		this.mBattleBundleLoadFlag = false;
		this.mBattleState = BattleRoot.BATTLE_STATE.eBG_LOAD;
		this.mLoadInitStart = false;
		this.mInitBundleLoadFlag = false;
		this.mAtkSeBundleLoadFlag = false;
		this.mClanAtkSeCount = 0;
		this.mLoadCollaboStart = false;
		this.mCollaboBundleLoadFlag = false;
		this.mCollaboState = BattleRoot.COLLABO_STATE.eCHR_COLLABO;
		this.mLoadWaveStart = false;
		this.mWaveBundleLoadFlag = false;
		// Every entry is set to -1 rather than left at the default 0.
		this.mUnloadList = new int[300];
		for (int k = 0; k < 300; k++)
		{
			this.mUnloadList[k] = -1;
		}
		this.mUnloadListCount = 0;
	}

	private void Start()
	{
		// A value of -1 makes Unity use the platform's default frame rate instead of a fixed cap.
		Application.targetFrameRate = -1;
		// The tutorial phase or a tutorial quest category takes the dummy-data path. The same test
		// recurs below to choose how player data and base cost are filled.
		if (Global.Get_TutorialPhase() == Global.TUTORIAL_STATE.BATTLE || dataContainer.QuestInfo.category == Global.QUEST_CATEGORY_TUTORIAL)
		{
			// Tutorial data comes from the BattleDummyRoot component of a prefab loaded from
			// Resources. It is set up with parameter 1 before any player data is read.
			GameObject gameObject = Resources.Load("OnRom/BattleData/DummyRoot") as GameObject;
			gameObject.GetComponent<BattleDummyRoot>().SetTutrialDummyParam(1);
		}
		else if (Global.Get_TutorialPhase() != Global.TUTORIAL_STATE.BATTLE)
		{
			// Counts down from 4 for each empty deck position among 0 to 3. With positions 1 and 3
			// empty the friend lands in slot 2, right after the two compacted deck cards.
			this.mFriendCardIndex = 4;
			for (int i = 0; i < 4; i++)
			{
				if (dataContainer.GetUserDeckCard(dataContainer.QuestActiveDeckID, i) == null)
				{
					this.mFriendCardIndex--;
				}
			}
			this.mGvGStartIconCount = 0;
			// The category picks the mode: 2 is GvG, 7 is raid subjugation and 9 is matchless.
			// Category 101 and any other value leave all three mode flags false, so at most one of
			// them is true after this chain.
			if (dataContainer.QuestInfo.category == 2)
			{
				Debug.Log("GVGQuest");
				this.mGvGModeFlag = true;
				this.mSubjugationFlag = false;
				this.mMatchlessModeFlag = false;
				// GvG adds two player icon slots.
				this.mGvGStartIconCount = 2;
			}
			else if (dataContainer.QuestInfo.category == 7)
			{
				Debug.Log("RaidQuest");
				this.mGvGModeFlag = false;
				this.mSubjugationFlag = true;
				this.mMatchlessModeFlag = false;
			}
			else if (dataContainer.QuestInfo.category == 9)
			{
				Debug.Log("MatchlessQuest");
				this.mGvGModeFlag = false;
				this.mSubjugationFlag = false;
				this.mMatchlessModeFlag = true;
			}
			else if (dataContainer.QuestInfo.category == 101)
			{
				Debug.Log("Round1Quest");
				this.mGvGModeFlag = false;
				this.mSubjugationFlag = false;
				this.mMatchlessModeFlag = false;
			}
			else
			{
				Debug.Log("NormalQuest");
				this.mGvGModeFlag = false;
				this.mSubjugationFlag = false;
				this.mMatchlessModeFlag = false;
			}
		}
		// Uses mBaseCardNum rather than the deck size, so all five player slots always count
		// toward the total.
		this.mMaxFile += this.mBaseCardNum;
		this.mMaxFile += dataContainer.QuestEnemyList.Length;
		this.mMaxFile += dataContainer.QuestBossList.Length;
		this.mMaxFile++;
		// Event card gain is enabled only outside GvG and matchless, and only when the quest has a
		// get-card list.
		if (!this.mGvGModeFlag && !this.mMatchlessModeFlag && dataContainer.QuestGetCardList != null)
		{
			this.mGetEventFlag = true;
		}
		this.mLoadFileInitFlag = true;
		this.mPlayerUnitObj = new GameObject[this.mBaseCardNum];
		this.mEnemyUnitObj = new GameObject[dataContainer.QuestEnemyList.Length];
		this.mBossUnitObj = new GameObject[dataContainer.QuestBossList.Length];
		// Unlike mMaxFile, this sizing uses QuestCardList.Length, and adds clan members in GvG or
		// helper members in matchless.
		int num = dataContainer.QuestCardList.Length + dataContainer.QuestEnemyList.Length + dataContainer.QuestBossList.Length;
		if (this.mGvGModeFlag)
		{
			num += dataContainer.ClanMemberCardList.Length;
		}
		else if (this.mMatchlessModeFlag)
		{
			num += dataContainer.MusouHelpMemberList.Length;
		}
		// Doubling leaves room for twice as many bullets as units. For example, 5 cards, 3
		// enemies, 1 boss and no clan give (5 + 3 + 1) * 2 = 18.
		num *= 2;
		this.mBulletObj = new GameObject[num];
		this.mLoadBulletList = new int[num];
		for (int j = 0; j < num; j++)
		{
			this.mLoadBulletList[j] = -1;
		}
		// Attack sound slots are sized exactly like the bullet slots above.
		int num2 = dataContainer.QuestCardList.Length + dataContainer.QuestEnemyList.Length + dataContainer.QuestBossList.Length;
		if (this.mGvGModeFlag)
		{
			num2 += dataContainer.ClanMemberCardList.Length;
		}
		else if (this.mMatchlessModeFlag)
		{
			num2 += dataContainer.MusouHelpMemberList.Length;
		}
		num2 *= 2;
		this.mAtkSeClip = new AudioClip[num2];
		this.mLoadAtkSeList = new int[num2];
		for (int k = 0; k < num2; k++)
		{
			this.mLoadAtkSeList[k] = -1;
		}
		this.mBgObj = new GameObject();
		// Fixed sizes: 3 background layers of each kind, 22 common effects, 23 common data
		// objects, and 5 of each skill and element effect.
		this.mBgAObj = new GameObject[3];
		this.mBgBObj = new GameObject[3];
		this.mCommonEffectObj = new GameObject[22];
		this.mCommonDataObj = new GameObject[23];
		this.mSkillEffectObj = new GameObject[5];
		this.mSkillSubEffectObj = new GameObject[5];
		this.mSkillUnitEffectObj = new GameObject[5];
		this.mSkillSubUnitEffectObj = new GameObject[5];
		this.mElementChargeObj = new GameObject[5];
		this.mElementWaveObj = new GameObject[5];
		this.mElementAuraObj = new GameObject[5];
		this.mElementKonaObj = new GameObject[5];
		this.mElementLineObj = new GameObject[5];
		// Element attack objects get two per player slot (10) and two per enemy. Clan or helper
		// members get four each, and the array stays null in the other modes.
		this.mElementAtkObj = new GameObject[this.mBaseCardNum * 2];
		this.mElementEnemyAtkObj = new GameObject[dataContainer.QuestEnemyList.Length * 2];
		this.mElementClanAtkObj = null;
		if (this.mGvGModeFlag)
		{
			this.mElementClanAtkObj = new GameObject[dataContainer.ClanMemberCardList.Length * 4];
		}
		else if (this.mMatchlessModeFlag)
		{
			this.mElementClanAtkObj = new GameObject[dataContainer.MusouHelpMemberList.Length * 4];
		}
		this.mElementNameSprite = new Sprite[5];
		this.mSceneEffectObj = new GameObject[1];
		this.mGeneralUnitObj = new GameObject[1];
		this.mInitEffectObj = new GameObject();
		this.mMainBgmClip = new AudioClip();
		this.mBossBgmClip = new AudioClip();
		this.mVoiceClip = new AudioClip[5];
		this.mCutInTex = new Texture2D[5];
		this.mCutInChrSprite = new Sprite[5];
		this.mCutInFinishSprite = new Sprite[5];
		this.mPlayerArmyParam = new sArmyParam[this.mBaseCardNum];
		this.mEnemyArmyParam = new sArmyParam[dataContainer.QuestEnemyList.Length];
		this.mBossParam = new sBossParam[dataContainer.QuestBossList.Length];
		this.mEnemySkillDamageRate = new float[dataContainer.QuestEnemyList.Length];
		// Clan parameters stay null outside GvG and matchless. GvG also gets an enemy name array
		// and an enemy unit name array, one entry per enemy.
		this.mClanArmyParam = null;
		this.mGvGEnemyName = null;
		this.mGvGEnemyUnitName = null;
		if (this.mGvGModeFlag)
		{
			this.mClanArmyParam = new sArmyParam[dataContainer.ClanMemberCardList.Length];
			this.mGvGEnemyName = new string[dataContainer.QuestEnemyList.Length];
			this.mGvGEnemyUnitName = new string[dataContainer.QuestEnemyList.Length];
		}
		else if (this.mMatchlessModeFlag)
		{
			this.mClanArmyParam = new sArmyParam[dataContainer.MusouHelpMemberList.Length];
		}
		this.mPlayerBulletParam = new sBulletParam[this.mBaseCardNum];
		this.mEnemyBulletParam = new sBulletParam[dataContainer.QuestEnemyList.Length];
		this.mBossBulletParam = new sBulletParam[dataContainer.QuestBossList.Length];
		this.mClanBulletParam = null;
		if (this.mGvGModeFlag)
		{
			this.mClanBulletParam = new sBulletParam[dataContainer.ClanMemberCardList.Length];
		}
		else if (this.mMatchlessModeFlag)
		{
			this.mClanBulletParam = new sBulletParam[dataContainer.MusouHelpMemberList.Length];
		}
		this.mPlayerSkillParam = new sSkillParam[this.mBaseCardNum];
		this.mEnemyDropItemParam = new sBattleDropItemParam[dataContainer.QuestEnemyList.Length];
		this.mBossDropItemParam = new sBattleDropItemParam[dataContainer.QuestBossList.Length];
		// Sized 7 in GvG and 5 otherwise, following mGvGStartIconCount.
		this.mPlayerSprite = new Sprite[5 + this.mGvGStartIconCount];
		this.mSkillSprite = new Sprite[5];
		if (Global.Get_TutorialPhase() == Global.TUTORIAL_STATE.BATTLE || dataContainer.QuestInfo.category == Global.QUEST_CATEGORY_TUTORIAL)
		{
			// The tutorial fills all five slots directly, with source index l going into slot l.
			for (int l = 0; l < 5; l++)
			{
				if (Global.Get_TutorialPhase() == Global.TUTORIAL_STATE.BATTLE || dataContainer.QuestInfo.category == Global.QUEST_CATEGORY_TUTORIAL)
				{
					this.SetPlayerData(l, l);
					this.SetPlayerBulletData(l, l);
					this.SetPlayerSkillData(l, l);
				}
			}
		}
		else
		{
			// num3 is the next free compacted slot, so present deck cards are packed to the front.
			// Source positions 0, 2 and 3 go into slots 0, 1 and 2.
			int num3 = 0;
			for (int m = 0; m < 4; m++)
			{
				if (dataContainer.GetUserDeckCard(dataContainer.QuestActiveDeckID, m) != null)
				{
					this.SetPlayerData(num3, m);
					this.SetPlayerBulletData(num3, m);
					this.SetPlayerSkillData(num3, m);
					num3++;
				}
				else
				{
					// For an empty deck position m, the -1 sentinels are written at slot m of the
					// army and skill parameter arrays.
					this.mPlayerArmyParam[m].paramID = -1;
					this.mPlayerSkillParam[m].paramEffectID = -1;
					this.mPlayerSkillParam[m].paramEffectSubID = -1;
					this.mPlayerSkillParam[m].paramEffectUnitID = -1;
					this.mPlayerSkillParam[m].paramEffectUnitSubID = -1;
					this.mPlayerSkillParam[m].paramFinishType = -1;
				}
			}
			// The friend card, at deck source index 4, goes into the slot right after the
			// compacted deck cards.
			this.SetPlayerData(this.mFriendCardIndex, 4);
			this.SetPlayerBulletData(this.mFriendCardIndex, 4);
			this.SetPlayerSkillData(this.mFriendCardIndex, 4);
		}
		this.mDataUnitSkillMax = 20;
		this.mBaseCost = 0;
		// The tutorial sums the cost field of all five quest cards. The normal path sums sp
		// instead.
		if (Global.Get_TutorialPhase() == Global.TUTORIAL_STATE.BATTLE || dataContainer.QuestInfo.category == Global.QUEST_CATEGORY_TUTORIAL)
		{
			for (int n = 0; n < 5; n++)
			{
				this.mBaseCost += dataContainer.QuestCardList[n].cost;
			}
		}
		else
		{
			int num4 = 0;
			for (int num5 = 0; num5 < 4; num5++)
			{
				if (dataContainer.GetUserDeckCard(dataContainer.QuestActiveDeckID, num5) != null)
				{
					// QuestCardList is read in compacted order through num4, which advances only
					// for present deck cards. It therefore has to line up with the slot order used
					// for SetPlayerData above.
					this.mBaseCost += dataContainer.QuestCardList[num4].sp;
					num4++;
				}
			}
			this.mBaseCost += dataContainer.QuestCardList[this.mFriendCardIndex].sp;
		}
		// Every battle adds a flat 250. Deck sp of 10, 20 and 30 plus friend sp 40 give 100 + 250
		// = 350 before any clan equipment or GvG boost.
		this.mBaseCost += 250;
		// Clan battle equipment supplies the general's base HP from equip_id0_val and adds
		// equip_id1_val to the cost. Without it, mBaseGeneralHp stays at the 0 set in Awake.
		if (dataContainer.ClanEquipBattle != null)
		{
			this.mBaseGeneralHp = dataContainer.ClanEquipBattle.equip_id0_val;
			this.mBaseCost += dataContainer.ClanEquipBattle.equip_id1_val;
		}
		if (this.mGvGModeFlag)
		{
			// GvG adds its boost sp on top of everything else.
			this.mBaseCost += dataContainer.GvgBoostSp;
		}
		// Enemy and boss parameter arrays were sized above to the same list lengths these loops
		// walk.
		for (int num6 = 0; num6 < dataContainer.QuestEnemyList.Length; num6++)
		{
			this.SetEnemyData(num6);
			this.SetEnemyBulletData(num6);
		}
		for (int num7 = 0; num7 < dataContainer.QuestBossList.Length; num7++)
		{
			this.SetBossData(num7);
			this.SetBossBulletData(num7);
		}
		// Clan members are filled only in GvG and helper members only in matchless, matching which
		// of the two lists sized mClanArmyParam.
		if (this.mGvGModeFlag)
		{
			for (int num8 = 0; num8 < dataContainer.ClanMemberCardList.Length; num8++)
			{
				this.SetClanData(num8);
				this.SetClanBulletData(num8);
			}
		}
		else if (this.mMatchlessModeFlag)
		{
			for (int num9 = 0; num9 < dataContainer.MusouHelpMemberList.Length; num9++)
			{
				this.SetHelpData(num9);
				this.SetHelpBulletData(num9);
			}
		}
		// The parameter tables are filled by this point, so the loading stages can start.
		this.mLoadElementDataStart = true;
		this.mLoadSkillEffectStart = true;
		this.mLoadCutinStart = true;
		this.mLoadCommonStart = true;
		this.mLoadSoundStart = true;
		this.mLoadBattleStart = true;
		this.mLoadInitStart = true;
		// Without a collaboration ID, the collabo stage skips its start flag and has its load flag
		// set up front.
		if (this.mCollaboID != -1)
		{
			this.mLoadCollaboStart = true;
		}
		else
		{
			this.mLoadCollaboFlag = true;
		}
		// Only matchless battles use wave objects. They get placeholder GameObjects and start the
		// wave load; other modes null the objects and wave sound and set the wave load flag
		// directly.
		if (this.mMatchlessModeFlag)
		{
			this.m1stWaveObj = new GameObject();
			this.m2ndWaveObj = new GameObject();
			this.mFinalWaveObj = new GameObject();
			this.mLoadWaveStart = true;
		}
		else
		{
			this.m1stWaveObj = null;
			this.m2ndWaveObj = null;
			this.mFinalWaveObj = null;
			this.mWaveSe = null;
			this.mLoadWaveFlag = true;
		}
	}
}
