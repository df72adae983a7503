/*
 * Runs the battle result screen as a per-frame state machine in Update. OnEnable picks the title
 * art and sends mState into either the normal-quest branch or the GvG branch. Each branch waits
 * until the battle manager reports the clear connection finished, runs its Init method once, then
 * calls its Effect method every frame until it returns true. The Effect methods count displayed
 * values up a step per frame with a sound, and a touch jumps them to their final values. A chain
 * starting at eSTATE_INIT shows an experience gauge panel, an optional rank-up panel and a drop/AP
 * panel in that order. The end states raise mFade's alpha, destroy the battle root and load the
 * battle-end scene.
 */
using Battle;
using UnityEngine;

/// <summary>
/// リザルト表示処理クラス
/// </summary>

public class ResultMenu : MonoBehaviour
{

    /// <summary>
    /// Source of every value this screen shows: drop tables, bonuses, mode and clear flags, the
    /// user data from before the battle, the audio manager, and the battle root that is destroyed
    /// on exit. OnEnable reads its mode flags before any Update runs.
    /// </summary>
    public BattleManager_Script mBattleManager;

    /// <summary>
    /// OnEnable leaves exactly one of these three title objects active. The raid title also stands
    /// in for uncleared raid, matchless and GvG results.
    /// </summary>
    public GameObject mNormalTitle;
    public GameObject mGvGTitle;
    public GameObject mRaidTitle;

	/// <summary>
	/// mResult1, mResult2 and mResult3 are the exp, drop/AP and rank-up panels of the eSTATE_INIT
	/// chain. The other three are the panels of the per-mode branches. Matchless init hides
	/// mResultNormal before it shows mResultMatchless, so the two never appear together.
	/// </summary>
	public GameObject mResult1;
	public GameObject mResult2;
	public GameObject mResult3;
    public GameObject mResultNormal;
    public GameObject mResultGvG;
    public GameObject mResultMatchless;
	public GameObject mResBgObj;

    public UISprite mMissionName;
    public UILabel mQuestMsg1;
    public UILabel mQuestMsg2;

    /// <summary>
    /// mExpGage is scaled on x by the gauge rate, 0 to 1 within the current rank.
    /// mExpGageScoreManager shows the same rate times mFLO_TO_INT, so a rate of 0.456 displays as
    /// 45.
    /// </summary>
    public GameObject mExpGage;
    public ScoreManager mExpGageScoreManager;
    public GameObject mTimeBonusObj;
    public GameObject mTimeBonusValObj;

    public ScoreManager mTimeBonusScoreManager;

	public GameObject mRankUpObj;

	public UILabel mExpLabel;
	public UILabel mYuniLabel;
	public UILabel mGjLabel;

	public GameObject mApObj;
    public ScoreManager mApScoreManager;


    /// <summary>
    /// The slot arrays cap how many drops the drop panel lists. Each name array is indexed with the
    /// same counter as its slot array, so it must be at least as long. The normal branch also uses
    /// these two lengths as caps when it fills mResGetItem.
    /// </summary>
    public BattleItemSelect[] mBattleItem;
	public BattleBadgeSelect[] mBattleBadge;

	public UILabel[] mBattleItemName;
	public UILabel[] mBattleBadgeName;

	/// <summary>
	/// Before-battle rank, max HP and friend count, shown beside the current values in
	/// CheckResult3Init.
	/// </summary>
	public UILabel mRankBeforeLabel;
	public UILabel mHpBeforeLabel;
	public UILabel mFriendBeforeLabel;

	public UILabel mRankNowLabel;
	public UILabel mHpNowLabel;
	public UILabel mFriendNowLabel;



    // ノーマルクエストクリア時(スタンプランク,獲得アイテム,AP表示)

    public GameObject mTimeObj;
    /// <summary>
    /// Normal-branch widgets. The yuni and orb label arrays are indexed by NORMAL_IND, ADD_IND and
    /// ONLY_IND, so each needs at least three entries. mGetItemObj and mResGetItem share the reveal
    /// counter mNormalGetItemCount, so they are parallel arrays.
    /// </summary>
    public ScoreManager mNormalTimeScoreManager;
    public UILabel[] mGetYuniLabel;
    public UILabel[] mGetOrbLabel;
    public GameObject[] mGetItemObj;
    public ResGetItem[] mResGetItem;
    public UILabel mGetApLabel;
    public ItemDetail mItemDetail;
    public EventItemDetail mEventItemDetail;



    // GvGクエストクリア時
    public ScoreManager mBaseScoreManager;
    /// <summary>
    /// Each GvG score manager counts from 0 up to the matching mGvG...Max value. mBaseScoreManager
    /// is set once in one step, with no count-up.
    /// </summary>
    public ScoreManager mTimeScoreManager;
    public ScoreManager mComboBonusScoreManager;
    public ScoreManager mBases1ScoreManager;
    public ScoreManager mBases2ScoreManager;
    public ScoreManager mCompBonusScoreManager;
    public ScoreManager mAcquisitionScoreManager;
    /// <summary>
    /// mTimePlusSp is switched to the minus sprite when the time bonus is negative. The plus
    /// objects slide right by mGVG_PLUS_SLIDE for each digit the shown value lacks.
    /// </summary>
    public UISprite mTimePlusSp;
    public GameObject mTimePlusObj;
    public GameObject mComboPlusObj;
    public GameObject mBases1CrossObj;
    public GameObject mBases2CrossObj;
    public GameObject mCompPlusObj;
    public GameObject mBases1Title;
    public GameObject mBases2Title;

    /// <summary>
    /// When a completion bonus exists, both frames are raised by mGVG_COMP_UP and mPointWidget
    /// grows by mGVG_COMP_ADD_SIZE to make room for that row.
    /// </summary>
    public GameObject mBaseFrameObj;
    public GameObject mPointFrameObj;
    public UIWidget mPointWidget;

    //マッチレスクエストクリア時
    public ScoreManager mKillScoreManager;
    /// <summary>
    /// Matchless score managers. They count up like the GvG ones, and the kill, R-kill and stage
    /// rows have a sliding plus object.
    /// </summary>
    public ScoreManager mRKillScoreManager;
    public ScoreManager mStageScoreManager;
    public ScoreManager mKillAllScoreManager;

    public GameObject mKillPlusObj;
    public GameObject mRKillPlusObj;
    public GameObject mStagePlusObj;



    /// <summary>
    /// Shown on every uncleared result: raid, matchless or GvG.
    /// </summary>
    public GameObject mMissFaceObj;


	/// <summary>
	/// Slots in the yuni and orb label arrays. NORMAL_IND and ADD_IND hold the base and bonus
	/// amounts when a time bonus applies. ONLY_IND holds the single amount otherwise.
	/// </summary>
	private const int NORMAL_IND = 0;
	private const int ADD_IND = 1;
	private const int ONLY_IND = 2;

    /// <summary>
    /// Frames each normal-branch step waits before revealing the next value. A touch during most
    /// steps sets it to 0, so the remaining steps then advance on consecutive frames.
    /// </summary>
    private int mMainWait;

    /// <summary>
    /// True when the battle root reports an event card. It makes the AP step wait for a tap that
    /// opens mEventItemDetail.
    /// </summary>
    private bool mEventItemFlag;

	/// <summary>
	/// Top-level screen states. eSTATE_INIT through eSTATE_END form the exp, rank-up and drop
	/// chain. The _NORMAL, _GVG and _MAT groups are the per-mode branches, which OnEnable selects.
	/// eSTATE_NUM has no case.
	/// </summary>
	enum eRESULT_STATE
	{
		eSTATE_INIT,
		eSTART_RESUT1,
		eSTART_RESUT1_WAIT,
		eSTATE_NEXT,
		eSTATE_RANKUP,
		eSTART_RESUT2,
		eSTART_RESUT2WAIT,
		eSTATE_END,
        eSTATE_INIT_NORMAL,
        eSTATE_NORMAL,
        eSTATE_NORMAL_WAIT,
        eSTATE_INIT_GVG,
        eSTATE_GVG,
        eSTATE_GVG_WAIT,
        eSTATE_GVG_END,
        eSTATE_INIT_MAT,
        eSTATE_MAT,
        eSTATE_MAT_WAIT,	

		eSTATE_NUM,
	}


	/// <summary>
	/// Starts at eSTATE_INIT by default, but OnEnable assigns eSTATE_INIT_NORMAL or eSTATE_INIT_GVG
	/// before the first Update.
	/// </summary>
	private eRESULT_STATE mState;


	/// <summary>
	/// Stages of CheckResult1Effect in order. eR1_NUM marks completion; no case handles it, so the
	/// switch does nothing once it is reached.
	/// </summary>
	enum eR1_STATE
	{
		eR1_EXP,
		eR1_TIME,
		eR1_YUNI,
		eR1_GJ,

		eR1_NUM,
	}

    /// <summary>
    /// Stages of CheckResult2Effect: reveal the drops one by one, then slide the AP object into
    /// place.
    /// </summary>
    enum eR2_STATE
    {
        eR2_ITEM,
        eR2_AP,

        eR2_NUM,
    }

    /// <summary>
    /// Stages of CheckResultNormalEffect. eNORMAL_ITEM_D idles while a rare-item detail popup is
    /// open until a tap returns to eNORMAL_ITEM. eNORMAL_EVENT is set once the event detail is
    /// shown and has no case of its own.
    /// </summary>
    enum eNORMAL_STATE
    {
        eNORMAL_TIME,
        eNORMAL_YUNI,
        eNORMAL_ORB,
        eNORMAL_ITEM,
        eNORMAL_ITEM_D,
        eNORMAL_AP,
        eNORMAL_EVENT,

        eNORMAL_NUM,
    }

    /// <summary>
    /// GvG count-up order. eGVG_COMP is skipped when there is no completion bonus. eGVG_BASES
    /// animates only one of the two base rows, chosen by the attack flag.
    /// </summary>
    enum eGVG_STATE
    {
        eGVG_TIME,
        eGVG_COMBO,
        eGVG_BASES,
        eGVG_COMP,
        eGVG_ACQ,

        eGVG_NUM,
    }

    /// <summary>
    /// Matchless count-up order. Finishing eMAT_KILLALL ends the effect.
    /// </summary>
    enum eMAT_STATE
    {
        eMAT_KILL,
        eMAT_RKILL,
        eMAT_STAGE,
        eMAT_KILLALL,

        eMAT_NUM,
    }

    private eR1_STATE mR1State;
    private eR2_STATE mR2State;
    private eNORMAL_STATE mNORMALState;
    private eGVG_STATE mGvGState;

    private eMAT_STATE mMatState;

    /// <summary>
    /// Gauge fractions of one rank's bar. mBaseGageVal is the before-battle fill and mNextGageVal
    /// the after-battle fill. mAddGageVal is the fill added per displayed exp point, and mGageRate
    /// is the fill currently drawn.
    /// </summary>
    private float mBaseGageVal;
	private float mNextGageVal;
	private float mAddGageVal;
	private float mGageRate;

	/// <summary>
	/// mLevelUpCount is the number of ranks gained. mLevelNowCount is how many times the animated
	/// gauge has wrapped past full so far.
	/// </summary>
	private int mLevelUpCount;
	private int mLevelNowCount;

	/// <summary>
	/// mExpVal is the exp counter shown, rising by 1 per frame. mExpGageVal is the gauge as a whole
	/// percentage. mExpGageNextMax is the final percentage the gauge lands on.
	/// </summary>
	private int mExpVal;
	private int mExpGageVal;
	private int mExpGageNextMax;

	/// <summary>
	/// Frame counters for the pauses between the time-bonus, yuni and GJ reveals of the exp panel.
	/// Each is reset to 0 when its reveal fires or when a touch finishes the panel.
	/// </summary>
	private int mTimeWaitVal;
	private int mYuniWaitVal;
	private int mGJWaitVal;

	private int mGetYuniVal;
	private int mGetGJVal;

	/// <summary>
	/// mR2Wait counts frames before the drops start appearing. The Max fields are how many item and
	/// badge slots were filled. The Now fields are how many of those are visible so far.
	/// </summary>
	private int mR2Wait;
    private int mDrawItemMax;
	private int mDrawBadgeMax;
	private int mDrawItemNow;
	private int mDrawBadgeNow;

	/// <summary>
	/// mApObjPos is the AP object's resting position. mApObjNowPos starts mDOWN_Y below it and
	/// climbs back each frame.
	/// </summary>
	private Vector3 mApObjPos;
	private Vector3 mApObjNowPos;



    /// <summary>
    /// Normal-branch values: gained yuni and orb, their time-bonus parts, and AP.
    /// mNormalGetItemCount and mNormalGetItemNum give reveal progress and total drops. mNormalApSe
    /// stops the AP sound repeating while the branch waits for the event tap.
    /// </summary>
    private int mNormalYuniVal;
    private int mNormalYuniAddVal;
    private int mNormalOrbVal;
    private int mNormalOrbAddVal;
    private int mNormalGetItemCount;
    private int mNormalGetItemNum;
    private int mNormalApVal;
    private int mNormalWait;
    private bool mNormalApSe;


    /// <summary>
    /// Layout positions of the plus objects, read in CheckResultGvGInit. Every slide is measured
    /// from these, so offsets never accumulate.
    /// </summary>
    private Vector3 mGvGTimePlusPos;
    private Vector3 mGvGComboPlusPos;
    private Vector3 mGvGCompPlusPos;

    /// <summary>
    /// For each GvG row, Val is the number shown now, Max is the target and Add is the step per
    /// frame.
    /// </summary>
    private int mGvGTimeVal;
    private int mGvGComboVal;
    private int mGvGBases1Val;
    private int mGvGBases2Val;
    private int mGvGCompVal;
    private int mGvGAcquisitionVal;

    private int mGvGBasePoint;
    private int mGvGTimeMax;
    private int mGvGComboMax;
    private int mGvGBases1Max;
    private int mGvGBases2Max;
    private int mGvGCompMax;
    private int mGvGAcquisitionMax;

    private int mGvGTimeAdd;
    private int mGvGComboAdd;
    private int mGvGBases1Add;
    private int mGvGBases2Add;
    private int mGvGCompAdd;
    private int mGvGAcquisitionAdd;



    /// <summary>
    /// Matchless counterparts of the GvG Val/Max/Add triples and plus positions.
    /// </summary>
    private Vector3 mMatKillPlusPos;
    private Vector3 mMatRKillPlusPos;
    private Vector3 mMatStagePlusPos;

    private int mMatKillVal;
    private int mMatRKillVal;
    private int mMatStageVal;
    private int mMatKillAllVal;

    private int mMatKillMax;
    private int mMatRKillMax;
    private int mMatStageMax;
    private int mMatKillAllMax;

    private int mMatKillAdd;
    private int mMatRKillAdd;
    private int mMatStageAdd;
    private int mMatKillAllAdd;




    /// <summary>
    /// Overlay whose alpha CheckEndEffect raises to 1 before the scene changes.
    /// </summary>
    public UISprite mFade;

    private float mAlpha;
    private Color mColor;

    /// <summary>
    /// Alpha added per frame by CheckEndEffect, so the fade takes about ten frames.
    /// </summary>
    private const float mFADE = 0.1f;

    /// <summary>
    /// Turns a gauge fraction into a whole percentage: 0.73 × 100 gives 73.
    /// </summary>
    private const float mFLO_TO_INT = 100.0f;
    /// <summary>
    /// The AP object starts 300 units low and rises 25 per frame, so the slide takes 12 frames.
    /// </summary>
    private const float mDOWN_Y = 300.0f;
    private const float mAP_SPEED = 25.0f;

    /// <summary>
    /// Offset per missing digit for plus signs next to right-aligned numbers. For example, a value
    /// of 5 under a four-digit layout gets 3 × 26 = 78.
    /// </summary>
    private const float mGVG_PLUS_SLIDE = 26.0f;
    /// <summary>
    /// Upward shift of the GvG frames and extra point-widget height applied when a completion bonus
    /// row is shown.
    /// </summary>
    private const float mGVG_COMP_UP = 69.0f;
    private const int mGVG_COMP_ADD_SIZE = 65;



    /// <summary>
    /// Both the frame delay between steps and the divisor that makes large counts finish in about
    /// 30 frames.
    /// </summary>
    private const int mWAIT_COUNT = 30;


    /// <summary>
    /// Clears all animation state, makes the fade overlay fully transparent and sets the default
    /// per-step delay. mFade must be assigned, because its colour is written here.
    /// </summary>
    void Awake()
    {
		mBaseGageVal = 0.0f;
		mNextGageVal = 0.0f;
		mAddGageVal = 0.0f;
		mGageRate = 0.0f;

		mLevelUpCount = 0;
		mLevelNowCount = 0;
		mExpVal = 0;
		mExpGageVal = 0;
		mExpGageNextMax = 0;

		mTimeWaitVal = 0;
		mYuniWaitVal = 0;
		mGJWaitVal = 0;
		mGetYuniVal = 0;
		mGetGJVal = 0;
		mR2Wait = 0;
		mDrawItemMax = 0;
		mDrawBadgeMax = 0;
		mDrawItemNow = 0;
		mDrawBadgeNow = 0;
		mApObjPos = new Vector3 (0, 0, 0);
		mApObjNowPos = new Vector3 (0, 0, 0);



        mNormalYuniVal = 0;
        mNormalYuniAddVal = 0;
        mNormalOrbVal = 0;
        mNormalOrbAddVal = 0;
        mNormalGetItemCount = 0;
        mNormalGetItemNum = 0;
        mNormalApVal = 0;
        mNormalWait = 0;
        mNormalApSe = false;


        mGvGTimePlusPos = new Vector3(0, 0, 0);
        mGvGComboPlusPos = new Vector3(0, 0, 0);
        mGvGCompPlusPos = new Vector3(0, 0, 0);

        mGvGTimeVal = 0;
        mGvGComboVal = 0;
        mGvGBases1Val = 0;
        mGvGBases2Val = 0;
        mGvGCompVal = 0;
        mGvGAcquisitionVal = 0;

        mGvGBasePoint = 0;
        mGvGTimeMax = 0;
        mGvGComboMax = 0;
        mGvGBases1Max = 0;
        mGvGBases2Max = 0;
        mGvGCompMax = 0;
        mGvGAcquisitionMax = 0;
        
        mGvGTimeAdd = 0;
        mGvGComboAdd = 0;
        mGvGBases1Add = 0;
        mGvGBases2Add = 0;
        mGvGCompAdd = 0;
        mGvGAcquisitionAdd = 0;


        mMatKillPlusPos = new Vector3(0, 0, 0);
        mMatRKillPlusPos = new Vector3(0, 0, 0);
        mMatStagePlusPos = new Vector3(0, 0, 0);

        mMatKillVal = 0;
        mMatRKillVal = 0;
        mMatStageVal = 0;
        mMatKillAllVal = 0;

        mMatKillMax = 0;
        mMatRKillMax = 0;
        mMatStageMax = 0;
        mMatKillAllMax = 0;

        mMatKillAdd = 0;
        mMatRKillAdd = 0;
        mMatStageAdd = 0;
        mMatKillAllAdd = 0;


        // The overlay is white-tinted with alpha 0 so that CheckEndEffect can raise the alpha
        // alone.
        mAlpha = 0.0f;
        mColor = new Color(1.0f, 1.0f, 1.0f, mAlpha);

        mFade.color = mColor;

        mMainWait = mWAIT_COUNT;
    }
	
    /// <summary>
    /// Advances the current state once per frame. Transitions happen only here; the Check methods
    /// only report whether their stage has finished.
    /// </summary>
    void Update()
    {
        switch (mState)
		{
			case eRESULT_STATE.eSTATE_INIT:
				// Initialises the exp panel once, then runs its count-up every frame from the next
				// state.
				InitResut1();
				mState = eRESULT_STATE.eSTART_RESUT1;
				break;
			case eRESULT_STATE.eSTART_RESUT1:
				//演出開始
				if( CheckResult1Effect() == true )
				{
					// With no rank gained, go straight to waiting for the tap that opens the drop
					// panel. A rank-up first waits for a tap, then shows the rank-up panel.
					if( mBattleManager.IsLevelUp() == false )
					{
			            mState = eRESULT_STATE.eSTATE_NEXT;
					}
					else
					{
						mState = eRESULT_STATE.eSTART_RESUT1_WAIT;
					}
	            }
				break;
			case eRESULT_STATE.eSTART_RESUT1_WAIT:
				if(BattleInput.GetTouchDown(0)){
					mState = eRESULT_STATE.eSTATE_RANKUP;
				}
				break;
            case eRESULT_STATE.eSTATE_NEXT:
				// CheckResult2Init returns true only on the frame a touch arrives, so this state
				// waits here for that tap.
				if( CheckResult2Init() == true )
				{
					mState = eRESULT_STATE.eSTART_RESUT2;
				}
				break;
			case eRESULT_STATE.eSTATE_RANKUP:
				// Shows the rank-up panel and moves on at once; eSTATE_NEXT then waits for the tap
				// that replaces it with the drop panel.
				CheckResult3Init();
				mState = eRESULT_STATE.eSTATE_NEXT;
				break;
			case eRESULT_STATE.eSTART_RESUT2:
				if( CheckResult2Effect() == true )
				{
        			mState = eRESULT_STATE.eSTART_RESUT2WAIT;						
				}
				break;

			case eRESULT_STATE.eSTART_RESUT2WAIT:
				if(BattleInput.GetTouchDown(0)){
					mState = eRESULT_STATE.eSTATE_END;
				}
			break;

			case eRESULT_STATE.eSTATE_END:
                //フレンド申請処理がなければ終了に行くためのチェックを救済する
                if ((dataContainer.SupportUser.is_friend != 0) || (dataContainer.SupportUser.is_npc != 0) || (dataContainer.UserBase.friend_count >= dataContainer.UserBase.friend_count_max))
                {
				    if (CheckEndEffect() == true)
				    {
					    // Reached on the frame the fade completes. The battle root is destroyed
					    // and unused assets are unloaded before the battle-end scene is loaded.
					    GameObject.Destroy(mBattleManager.mBattleRoot.gameObject);
					    Resources.UnloadUnusedAssets();
                        // StoryEndFlag picks where the battle-end scene continues. When it is
                        // false, the story-start flag is also cleared and play returns to MyPage;
                        // otherwise it goes to Story with both flags left as they are.
                        if (BattleData.StoryEndFlag == false)
                        {
						    BattleData.StoryStartFlag = false;
						    BattleData.NextSceneName = "MyPage";
						    Application.LoadLevel ("BattleEndScene");
                        }
                        else
                        {
                            BattleData.NextSceneName = "Story";
                            Application.LoadLevel ("BattleEndScene");
                        }
				    }
                }
                else
                {
                    mBattleManager.GetFriendSelectObj().SetActive(true);
                    mBattleManager.GetResultObj().SetActive(false);
                    mResBgObj.SetActive(false);
                }
				break;





            //------------------------------------------------------------
            // ノーマルクエスト クリア時 (スタンプランク,獲得アイテム,AP表示)

            case eRESULT_STATE.eSTATE_INIT_NORMAL:
                // Init is held back until the battle manager reports the clear connection
                // finished, so the values it reads reflect the post-battle user data.
                if (mBattleManager.IsEndClearConnect() == true)
                {
				    CheckResultNormalInit();
				    mState = eRESULT_STATE.eSTATE_NORMAL;
                }
				break;

			case eRESULT_STATE.eSTATE_NORMAL:
				if( CheckResultNormalEffect() == true )
				{
                    // mNormalWait is reused as the post-effect delay counter, so it restarts from
                    // 0 here.
                    mNormalWait = 0;
                    mState = eRESULT_STATE.eSTATE_NORMAL_WAIT;						
				}
				break;

            case eRESULT_STATE.eSTATE_NORMAL_WAIT:
                // Outside matchless mode, a tap counts only after more than mWAIT_COUNT frames, so
                // the reveal's own finishing tap cannot close the screen. The counter is clamped
                // so it stops growing while it waits. In matchless mode, a tap at once starts the
                // matchless tally on top of the normal results.
                if (mBattleManager.GetMatchlessModeFlag() == false)
                {
                    mNormalWait++;
                    if (mNormalWait > mWAIT_COUNT)
                    {
                        mNormalWait = mWAIT_COUNT;
                        if (BattleInput.GetTouchDown(0) == true)
                        {
						    mState = eRESULT_STATE.eSTATE_END;
					    }
                    }
                }
                else
                {
                    if (BattleInput.GetTouchDown(0) == true)
                    {
						mState = eRESULT_STATE.eSTATE_INIT_MAT;
					}
                }
				break;
            // ノーマルクエスト クリア時 (スタンプランク,獲得アイテム,AP表示)
            //------------------------------------------------------------



            //------------------------------------------------------------
            // GvGクエスト クリア時

            case eRESULT_STATE.eSTATE_INIT_GVG:
                // Same gate as the normal branch: GvG values are read only after the clear
                // connection finishes.
                if (mBattleManager.IsEndClearConnect() == true)
                {
				    CheckResultGvGInit();
				    mState = eRESULT_STATE.eSTATE_GVG;
                }
				break;

			case eRESULT_STATE.eSTATE_GVG:
				if( CheckResultGvGEffect() == true )
				{
                    mNormalWait = 0;
                    mState = eRESULT_STATE.eSTATE_GVG_WAIT;						
				}
				break;

            case eRESULT_STATE.eSTATE_GVG_WAIT:
                // Same 31-frame guard as the normal branch before a tap ends the GvG result.
                mNormalWait++;
                if (mNormalWait > mWAIT_COUNT)
                {
                    mNormalWait = mWAIT_COUNT;
                    if (BattleInput.GetTouchDown(0) == true)
                    {
						mState = eRESULT_STATE.eSTATE_GVG_END;
					}
                }
				break;

            case eRESULT_STATE.eSTATE_GVG_END:
			    // GvG skips the friend-request check and the story branch. Both story flags are
			    // cleared and play returns to MyPage once the fade completes.
			    if (CheckEndEffect() == true)
				{
					GameObject.Destroy(mBattleManager.mBattleRoot.gameObject);
					Resources.UnloadUnusedAssets();
					BattleData.StoryStartFlag = false;
                    BattleData.StoryEndFlag = false;
					BattleData.NextSceneName = "MyPage";
					Application.LoadLevel ("BattleEndScene");
				}
				break;
            // GvGクエスト クリア時
            //------------------------------------------------------------



            //------------------------------------------------------------
            // マッチレスクエスト クリア時

            case eRESULT_STATE.eSTATE_INIT_MAT:
                if (mBattleManager.IsEndClearConnect() == true)
                {
				    // Matchless init hides the normal panel and shows the matchless one. Its
				    // count-up then follows the same wait-and-tap pattern and finishes in
				    // eSTATE_END, where the friend check applies.
				    CheckResultMatchlessInit();
				    mState = eRESULT_STATE.eSTATE_MAT;
                }
				break;

			case eRESULT_STATE.eSTATE_MAT:
				if( CheckResultMatchlessEffect() == true )
				{
                    mNormalWait = 0;
                    mState = eRESULT_STATE.eSTATE_MAT_WAIT;						
				}
				break;

            case eRESULT_STATE.eSTATE_MAT_WAIT:
                mNormalWait++;
                if (mNormalWait > mWAIT_COUNT)
                {
                    mNormalWait = mWAIT_COUNT;
                    if (BattleInput.GetTouchDown(0) == true)
                    {
						mState = eRESULT_STATE.eSTATE_END;
					}
                }
				break;

            // マッチレスクエスト クリア時
            //------------------------------------------------------------
		}
    }

	/// <summary>
	/// Prepares the exp panel: voice, gauge start values from CalcExp, hidden time-bonus row, and
	/// money and orb gains computed but left blank until their reveal.
	/// </summary>
	private void InitResut1()
	{
		mBattleManager.GetAudioManager().PlayVoice( 5 );
		mExpVal = 0;
		mExpLabel.text = mExpVal.ToString();

		// CalcExp sets mGageRate and mExpGageVal to the before-battle fill, so the gauge first
		// draws where it was before the battle.
		CalcExp();

		mExpGage.transform.localScale = new Vector3(mGageRate, 1.0f, 1.0f );
		mExpGageScoreManager.SetScore( mExpGageVal );
        


		mTimeBonusObj.SetActive( false );
		mTimeBonusValObj.SetActive( false );

		if( mBattleManager.IsTimeBonus() == true )
		{
			// Only the value is set here. The time-bonus objects stay hidden until eR1_TIME or a
			// touch shows them.
			mTimeBonusScoreManager.SetScore( 50 );
		}


		// Gains are current totals minus the totals saved before the battle; for example, 1500
		// yuni now and 1200 before gives 300.
		mGetYuniVal = dataContainer.UserBase.money - mBattleManager.GetBeforeUserBase().money;
		mGetGJVal = dataContainer.UserBase.orb - mBattleManager.GetBeforeUserBase().orb;
		mYuniLabel.text = string.Empty;
		mGjLabel.text = string.Empty;


		mR1State = eR1_STATE.eR1_EXP;
	
        mResult1.SetActive( true );

	}

	/// <summary>
	/// Advances one exp-panel stage per call and returns true once everything is shown. A touch on
	/// any frame skips to the final state and also returns true.
	/// </summary>
	private bool CheckResult1Effect()
	{
		bool flag = false;

		switch( mR1State )
		{
			case eR1_STATE.eR1_EXP:
				// The counter rises by exactly 1 per frame, so an exp gain of 120 takes 120 frames
				// unless it is skipped.
				mExpVal++;

				// While ranks remain to be gained, crossing 1.0 wraps the gauge by subtracting 1
				// and plays the rank-up cue. After the last wrap, the fill is capped at
				// mNextGageVal so it stops where the new rank's bar really is. For example, from
				// 0.9 with a step of 0.15 and one rank gained: 1.05 wraps to 0.05, then rises to
				// the cap.
				mGageRate += mAddGageVal;
				if( 1.0f <= mGageRate )
				{
					if( mLevelNowCount != mLevelUpCount )
					{
						mGageRate -= 1.0f;
						mLevelNowCount++;

						mBattleManager.GetAudioManager().PlaySe(20);
						mRankUpObj.SetActive(true);
					}
				}

				if( mLevelNowCount == mLevelUpCount )
				{
					if( mNextGageVal <= mGageRate )
					{
						mGageRate = mNextGageVal;
					}				
				}

				mExpGageVal = (int)(mGageRate * mFLO_TO_INT);

				mBattleManager.GetAudioManager().PlaySe(23);
                // When the counter reaches the gained exp, the gauge snaps to its exact final
                // values, which removes float drift from the repeated additions. The next stage is
                // the time bonus only when one applies.
                if (mExpVal >= dataContainer.GetExp)
				{
					mExpVal = dataContainer.GetExp;
					mGageRate = mNextGageVal;
					mExpGageVal = mExpGageNextMax;

					if( mBattleManager.IsTimeBonus() == true )
					{
						mR1State = eR1_STATE.eR1_TIME;
					}
					else
					{
						mR1State = eR1_STATE.eR1_YUNI;
					}
				}

				mExpLabel.text = mExpVal.ToString();
		 		mExpGage.transform.localScale = new Vector3(mGageRate, 1.0f, 1.0f );
		 		mExpGageScoreManager.SetScore( mExpGageVal );
				break;

			case eR1_STATE.eR1_TIME:
				// Each later reveal waits mWAIT_COUNT frames, then shows its value with a sound
				// and passes on to the next stage.
				mTimeWaitVal++;
				if( mTimeWaitVal >= mWAIT_COUNT )
				{
					mTimeWaitVal = 0;
					mTimeBonusObj.SetActive( true );
					mTimeBonusValObj.SetActive( true );
					mBattleManager.GetAudioManager().PlaySe(23);
					mR1State = eR1_STATE.eR1_YUNI;
				}
				break;

			case eR1_STATE.eR1_YUNI:
				mYuniWaitVal++;
				if( mYuniWaitVal >= mWAIT_COUNT )
				{
					mYuniWaitVal = 0;
					mYuniLabel.text = mGetYuniVal.ToString();
					mBattleManager.GetAudioManager().PlaySe(23);
					mR1State = eR1_STATE.eR1_GJ;
				}
				break;

			case eR1_STATE.eR1_GJ:
				mGJWaitVal++;
				if( mGJWaitVal >= mWAIT_COUNT )
				{
					mGJWaitVal = 0;
					mGjLabel.text = mGetGJVal.ToString();
					mBattleManager.GetAudioManager().PlaySe(23);
					mR1State = eR1_STATE.eR1_NUM;
    				flag = true;
				}
				break;

		}

		// Skip: jump the exp counter and gauge to their final values and fill in every label. The
		// stage counters are zeroed so no half-finished pause lingers.
		if( BattleInput.GetTouchDown(0) == true )
		{
			mExpVal = dataContainer.GetExp;
			mGageRate = mNextGageVal;
			mExpGageVal = mExpGageNextMax;
			mExpLabel.text = mExpVal.ToString();
	 		mExpGage.transform.localScale = new Vector3(mGageRate, 1.0f, 1.0f );
	 		mExpGageScoreManager.SetScore( mExpGageVal );


            if (mBattleManager.IsTimeBonus() == true)
            {
                mTimeBonusObj.SetActive(true);
                mTimeBonusValObj.SetActive(true);
            }

			mYuniLabel.text = mGetYuniVal.ToString();
			mGjLabel.text = mGetGJVal.ToString();

			mTimeWaitVal = 0;
			mYuniWaitVal = 0;
			mGJWaitVal = 0;

			// If the animation had not yet passed every rank-up, the rank-up cue and object are
			// produced here instead.
			if( mLevelNowCount != mLevelUpCount )
			{
				mBattleManager.GetAudioManager().PlaySe(20);
				mRankUpObj.SetActive(true);
			}

			flag = true;
		}
		return flag;
	}

	/// <summary>
	/// Does nothing until a touch arrives. On that frame it swaps in the drop panel, starts the AP
	/// slide from below, fills the item and badge slots hidden, and returns true.
	/// </summary>
	private bool CheckResult2Init()
	{
		bool flag = false;

if(BattleInput.GetTouchDown(0) == true){

		mResult1.SetActive( false );
		mResult3.SetActive( false );
		mR2Wait = 0;

		int ap = dataContainer.GetAp;
		mApScoreManager.SetScore( ap );
		// The resting position is saved before moving the object down by mDOWN_Y, so the slide in
		// CheckResult2Effect knows where to stop.
		mApObjPos = mApObj.transform.localPosition;
		mApObjNowPos = mApObjPos;
		mApObjNowPos.y = mApObjNowPos.y - mDOWN_Y;
		mApObj.transform.localPosition = mApObjNowPos;

		int i;

		for( i = 0; i < mBattleItem.Length; i++ )
		{
			mBattleItem[i].SetActive( false );
		}

		for( i = 0; i < mBattleBadge.Length; i++ )
		{
			mBattleBadge[i].SetActive( false );
		}

		for( i = 0; i < mBattleItemName.Length; i++ )
		{
			mBattleItemName[i].gameObject.SetActive(false);
		}

		for( i = 0; i < mBattleBadgeName.Length; i++ )
		{
			mBattleBadgeName[i].gameObject.SetActive(false);
		}

	
		// Drop tables are recalculated before the scan reads them.
		mBattleManager.CalcGetObject();
		int itemNum = 0;
		int badgeNum = 0;
		int itemMax = mBattleItem.Length;
		int badgeMax = mBattleBadge.Length;

        // Scans drop indices 49 down to 0, so higher indices fill the first slots. Items and
        // badges are collected in the same pass, but each stops on its own once its slot array is
        // full. Indices with a count of 0 or less are left out.
        for( i = 49; i >= 0; i-- )
		{
			if( itemNum < itemMax )
			{
				if( 0 < mBattleManager.GetDropItemIndexVal(i) )
				{

					mBattleItem[itemNum].SetSpriteData( i );
					mBattleItemName[itemNum].text = mBattleManager.GetDropItemName(i);
					mBattleItem[itemNum].SetVal(mBattleManager.GetDropItemIndexVal(i));
					mBattleItem[itemNum].SetActive(false);

					mBattleItemName[itemNum].gameObject.SetActive(false);
					itemNum++;
				}
			}

			if( badgeNum < badgeMax )
			{
				if( 0 < mBattleManager.GetDropBadgeIndexVal(i) )
				{
					mBattleBadge[badgeNum].SetSpriteData( i );
					mBattleBadgeName[badgeNum].text = mBattleManager.GetDropBadgeName(i);
					mBattleBadge[badgeNum].SetVal(mBattleManager.GetDropBadgeIndexVal(i));
					mBattleBadge[badgeNum].SetActive(false);

					mBattleBadgeName[badgeNum].gameObject.SetActive(false);
					badgeNum++;
				}
			}
		}

		// Records how many slots were filled so that the reveal and the skip touch only those
		// slots.
		mDrawItemMax = itemNum;
		mDrawBadgeMax = badgeNum;
		mDrawItemNow = 0;
		mDrawBadgeNow = 0;


        mResult2.SetActive( true );

		flag = true;

}
		return flag;
	}




	/// <summary>
	/// Reveals the filled item and badge slots, then slides AP into place; returns true when the
	/// slide ends or on a touch.
	/// </summary>
	private bool CheckResult2Effect()
	{
		bool flag = false;


		switch( mR2State )
		{
			case eR2_STATE.eR2_ITEM:
				mR2Wait++;
				// mR2Wait is not reset after it passes mWAIT_COUNT, so after the first 30 frames
				// one item and one badge appear on every frame until both lists are done.
				if( mR2Wait >= mWAIT_COUNT )
				{
					if( mDrawItemMax > mDrawItemNow )
					{	
						mBattleItem[mDrawItemNow].SetActive( true );
						mBattleItemName[mDrawItemNow].gameObject.SetActive(true);
						
						mDrawItemNow++;
					}

					if( mDrawBadgeMax > mDrawBadgeNow )
					{
						mBattleBadge[mDrawBadgeNow].SetActive( true );	
						mBattleBadgeName[mDrawBadgeNow].gameObject.SetActive(true);
						
						mDrawBadgeNow++;
					}
				}

				// When nothing dropped, both counts are already equal, so the AP slide starts on
				// the first frame.
				if( mDrawItemMax == mDrawItemNow)
				{
					if( mDrawBadgeMax == mDrawBadgeNow )
					{
						mR2Wait = 0;
						mR2State = eR2_STATE.eR2_AP;
					}
				}
				break;

			case eR2_STATE.eR2_AP:
				// Rises mAP_SPEED per frame and clamps at the saved resting height, which the
				// opening offset reaches in 12 frames.
				mApObjNowPos.y += mAP_SPEED;
				if( mApObjPos.y <= mApObjNowPos.y )
				{
					mApObjNowPos.y = mApObjPos.y;
    				flag = true;
				}

				mApObj.transform.localPosition = mApObjNowPos;

				break;
		}

		// Skip: show every filled slot and put AP at rest at once.
		if( BattleInput.GetTouchDown(0) == true )
		{
			int i;
			for( i = 0; i < mDrawItemMax; i++ )
			{
				mBattleItem[i].SetActive( true );
						mBattleItemName[i].gameObject.SetActive(true);
			}
			for( i = 0; i < mDrawBadgeMax; i++ )
			{
				mBattleBadge[i].SetActive( true );
						mBattleBadgeName[i].gameObject.SetActive(true);
			}
			mApObj.transform.localPosition = mApObjPos;
			flag = true;
		}
		return flag;
	}




	/// <summary>
	/// Replaces the exp panel with the rank-up panel, showing rank, max HP and friend count before
	/// the battle beside the current values.
	/// </summary>
	private void CheckResult3Init()
	{
		mResult1.SetActive( false );

		mRankBeforeLabel.text = mBattleManager.GetBeforeUserBase().rank.ToString();
		mHpBeforeLabel.text = mBattleManager.GetBeforeUserBase().max_hp.ToString();
		mFriendBeforeLabel.text = mBattleManager.GetBeforeFriendNum().ToString();

		mRankNowLabel.text = dataContainer.UserBase.rank.ToString();
		mHpNowLabel.text = dataContainer.UserBase.max_hp.ToString();
		mFriendNowLabel.text = mBattleManager.GetAfterFriendNum().ToString();

		mResult3.SetActive( true );
	}

    /// <summary>
    /// Raises the overlay alpha by mFADE per call and returns true once it reaches 1. mAlpha is
    /// never lowered, so after one full fade any later call returns true at once.
    /// </summary>
    private bool CheckEndEffect()
    {
        bool flag = false;
        mAlpha += mFADE;

        if (mAlpha >= 1.0f)
        {
            flag = true;
            mAlpha = 1.0f;
        }

        mColor.a = mAlpha;
        mFade.color = mColor;

        return flag;
    }

    /// <summary>
    /// Works out the gauge fill before and after the battle and how much fill each displayed exp
    /// point adds. With a zero or negative exp, a fill of 0 is used without dividing.
    /// </summary>
    private void CalcExp()
    {
		if( mBattleManager.GetBeforeUserBase().exp > 0.01f )
		{
			mBaseGageVal = (float)mBattleManager.GetBeforeUserBase().exp / (float)mBattleManager.GetBeforeUserBase().next_exp;
		}
		else
		{
			mBaseGageVal = 0.0f;
		}

		if( dataContainer.UserBase.exp > 0.01f )
		{
			mNextGageVal = (float)dataContainer.UserBase.exp / (float)dataContainer.UserBase.next_exp;
		}
		else
		{
			mNextGageVal = 0.0f;
		}

        
		mGageRate = mBaseGageVal;
		// Start and end fills in whole percent, truncated; for example, 0.456 gives 45.
		mExpGageVal = (int)(mBaseGageVal * mFLO_TO_INT);
		mExpGageNextMax = (int)(mNextGageVal * mFLO_TO_INT);

		if( mBattleManager.IsLevelUp() == false )
		{
			mLevelUpCount = 0;
	        // Without a rank-up, the fill moves linearly from the old fraction to the new one. For
	        // example, 30/100 before, 50/100 after and 20 exp gained give (0.5 − 0.3) / 20 = 0.01
	        // per frame.
	        mAddGageVal = (mNextGageVal - mBaseGageVal) / dataContainer.GetExp;

		}
		else
		{
			// With rank-ups, the step is the rest of the old bar plus the new fill plus the rank
			// difference, spread over the gained exp. For example, 0.8 before, 0.2 after, one rank
			// and 14 exp give (0.2 + 0.2 + 1) / 14 = 0.1 per frame.
			mLevelUpCount = dataContainer.UserBase.rank - mBattleManager.GetBeforeUserBase().rank;
	        mAddGageVal = 1.0f - mBaseGageVal;
	        mAddGageVal += mNextGageVal;

	        mAddGageVal += mLevelUpCount;

	        mAddGageVal /= dataContainer.GetExp;
		}
    }





    //------------------------------------------------------------
    // ノーマルクエスト クリア時 (スタンプランク,獲得アイテム,AP表示)


    void OnEnable()
    {


        // Chooses the titles for the mode and the outcome and sets the branch that Update runs
        // next. Uncleared raid and matchless results show the raid title and the miss face.
        // Cleared matchless plays the voice here, because the normal branch's init does not.
        if (mBattleManager.GetGvGModeFlag() == false)
        {
            mNormalTitle.SetActive(true);
            mGvGTitle.SetActive(false);
            mRaidTitle.SetActive(false);

            mMissFaceObj.SetActive(false);
            if (mBattleManager.GetSubjugationFlag() == true)
            {
                if (mBattleManager.GetRaidClear() == false)
                {
                    mNormalTitle.SetActive(false);
                    mRaidTitle.SetActive(true);

                    mMissFaceObj.SetActive(true);
                }
            }
            else if (mBattleManager.GetMatchlessModeFlag() == true)
            {
                if (mBattleManager.GetMatchlessClear() == false)
                {
                    mNormalTitle.SetActive(false);
                    mRaidTitle.SetActive(true);

                    mMissFaceObj.SetActive(true);
                }
                else
                {
                    mBattleManager.GetAudioManager().PlayVoice(5);
                }
            }

            mResBgObj.SetActive(true);
            mState = eRESULT_STATE.eSTATE_INIT_NORMAL;
            // The normal reveal starts at the time stage. CheckResultNormalInit moves it to yuni
            // when there is no time bonus.
            mNORMALState = eNORMAL_STATE.eNORMAL_TIME;
        }

        //------------------------------------------------------------
        // GvGクエスト クリア時

        else
        {
            mNormalTitle.SetActive(false);
            mGvGTitle.SetActive(true);
            mRaidTitle.SetActive(false);

            mMissFaceObj.SetActive(false);

            mResBgObj.SetActive(true);

            //敗退のときはGvGではなくレイドのタイトルを表示
            if (mBattleManager.GetGvGClear() == false)
            {
                mGvGTitle.SetActive(false);
                mRaidTitle.SetActive(true);

                mMissFaceObj.SetActive(true);
            }

            mState = eRESULT_STATE.eSTATE_INIT_GVG;
            mGvGState = eGVG_STATE.eGVG_TIME;
        }
        // GvGクエスト クリア時
        //------------------------------------------------------------
    }




    /// <summary>
    /// Clears the normal panel, reads the gains and collects every drop into mResGetItem, then
    /// shows the panel. The reveal itself runs in CheckResultNormalEffect.
    /// </summary>
    private void CheckResultNormalInit()
    {
        mEventItemFlag = false;

        // A touch in the previous reveal may have set this to 0, so the default delay is restored.
        mMainWait = mWAIT_COUNT;

        

        mTimeObj.SetActive(false);
        mNormalTimeScoreManager.SetScore(50);

        // Without a time bonus, the time row is never revealed and the reveal starts at yuni.
        if (mBattleManager.IsTimeBonus() == false)
        {
            mNORMALState = eNORMAL_STATE.eNORMAL_YUNI;
        }

        int i;
        for (i = 0; i < mGetYuniLabel.Length; i++)
        {
            mGetYuniLabel[i].text = string.Empty;
        }
        for (i = 0; i < mGetOrbLabel.Length; i++)
        {
            mGetOrbLabel[i].text = string.Empty;
        }

        for (i = 0; i < mGetItemObj.Length; i++)
        {
            mGetItemObj[i].SetActive(false);
        }

        mGetApLabel.text = string.Empty;


        //------------------------
        //プレイヤーデータより取得したものから
        //差分を抜く

        //ユニ
        mNormalYuniAddVal = mBattleManager.GetTimeBonusYuni();
        mNormalOrbAddVal = mBattleManager.GetTimeBonuOrb();
        // Gains are current totals minus the before-battle totals. The bonus parts come separately
        // from the battle manager and appear in brackets next to them.
        mNormalYuniVal = dataContainer.UserBase.money - mBattleManager.GetBeforeUserBase().money;

        //オーブ
        mNormalOrbVal = dataContainer.UserBase.orb - mBattleManager.GetBeforeUserBase().orb;
        mNormalApVal = dataContainer.GetAp;



        //------------------------
        //獲得アイテム

        mBattleManager.CalcGetObject();
        int itemNum = 0;
        int inum = 0;
        int badgeNum = 0;
        int itemMax = mBattleItem.Length;
        int badgeMax = mBattleBadge.Length;

        // Badges are placed first, from index 49 down, then items continue from the same position,
        // so mResGetItem lists every badge before any item. The caps reuse the drop-panel slot
        // array lengths, so mResGetItem must hold at least both lengths together.
        for (i = 49; i >= 0; i--)
        {
            if (badgeNum < badgeMax)
            {
                if (0 < mBattleManager.GetDropBadgeIndexVal(i))
                {
                    mResGetItem[itemNum].SetParam(true,
                                            mBattleManager.GetDropBadgeRarity(i),
                                            mBattleManager.GetDropBadgeElement(i),
                                            mBattleManager.GetDropBadgeIndexVal(i),
                                            mBattleManager.GetDropBadgeName(i),
											mBattleManager.GetDropBadgeText(i));
                    itemNum++;
                    badgeNum++;
                }
            }
        }

        for (i = 49; i >= 0; i--)
        {
            if (inum < itemMax)
            {
                if (0 < mBattleManager.GetDropItemIndexVal(i))
                {
                    mResGetItem[itemNum].SetParam(false,
                                            mBattleManager.GetDropItemRarity(i),
                                            mBattleManager.GetDropItemElement(i),
                                            mBattleManager.GetDropItemIndexVal(i),
                                            mBattleManager.GetDropItemName(i),
											mBattleManager.GetDropItemText(i));

                    itemNum++;
                    inum++;
                }
            }
        }
        //------------------------

        mEventItemFlag = mBattleManager.mBattleRoot.mGetEventFlag;

        // The event card's name fields are read from the first entry of QuestGetCardList, so that
        // list must be non-empty whenever the battle root sets the event flag.
        if (mEventItemFlag == true)
        {
            mEventItemDetail.SetParam(mBattleManager.mBattleRoot.mEventTexture,
                                        dataContainer.QuestGetCardList[0].card_name,
                                        dataContainer.QuestGetCardList[0].name_f);
        }

        // Total entries to reveal, badges and items together.
        mNormalGetItemNum = itemNum;





        //------------------------

        mResultNormal.SetActive(true);
    }



    /// <summary>
    /// Reveals time, yuni, orb, each drop and AP in turn, each after more than mMainWait frames.
    /// Returns true when AP is shown, or, when there is an event card, on the tap that opens its
    /// detail.
    /// </summary>
    private bool CheckResultNormalEffect()
    {
        bool flag = false;

        switch (mNORMALState)
        {
            case eNORMAL_STATE.eNORMAL_TIME:
                mNormalWait++;
                // The test is strictly greater, so the default delay of 30 means 31 frames per
                // step, and a delay of 0 after a skip touch means one frame.
                if (mNormalWait > mMainWait)
                {
                    mTimeObj.SetActive(true);
                    mNormalWait = 0;
                    mBattleManager.GetAudioManager().PlaySe(23);
                    mNORMALState = eNORMAL_STATE.eNORMAL_YUNI;
                }
                break;

            case eNORMAL_STATE.eNORMAL_YUNI:
                mNormalWait++;
                if (mNormalWait > mMainWait)
                {
                    // With a time bonus, the base and bracketed bonus go into two label slots, for
                    // example "+300" and "(+50)". Without one, the single amount goes into the
                    // third slot.
                    if (mBattleManager.IsTimeBonus() == true)
                    {
                        mGetYuniLabel[NORMAL_IND].text = "+" + mNormalYuniVal.ToString();
                        mGetYuniLabel[ADD_IND].text = "(+" + mNormalYuniAddVal.ToString() + ")";
                    }
                    else
                    {
                        mGetYuniLabel[ONLY_IND].text = "+" + mNormalYuniVal.ToString();
                    }

                    mNormalWait = 0;
                    mBattleManager.GetAudioManager().PlaySe(23);
                    mNORMALState = eNORMAL_STATE.eNORMAL_ORB;
                }
                break;

            case eNORMAL_STATE.eNORMAL_ORB:
                mNormalWait++;
                if (mNormalWait > mMainWait)
                {
                    if (mBattleManager.IsTimeBonus() == true)
                    {
                        mGetOrbLabel[NORMAL_IND].text = "+" + mNormalOrbVal.ToString();
                        mGetOrbLabel[ADD_IND].text = "(+" + mNormalOrbAddVal.ToString() + ")";
                    }
                    else
                    {
                        mGetOrbLabel[ONLY_IND].text = "+" + mNormalOrbVal.ToString();
                    }

                    mNormalWait = 0;
                    mBattleManager.GetAudioManager().PlaySe(23);
                    mNORMALState = eNORMAL_STATE.eNORMAL_ITEM;
                }
                break;


            case eNORMAL_STATE.eNORMAL_ITEM:
                bool itemdet = false;

                mNormalWait++;
                if (mNormalWait > mMainWait)
                {
                    // Shows the next drop. Rarity 2 or higher also opens the detail popup and
                    // pauses in eNORMAL_ITEM_D until a tap.
                    if (mNormalGetItemCount < mNormalGetItemNum)
                    {
                        mGetItemObj[mNormalGetItemCount].SetActive(true);

                        if (mResGetItem[mNormalGetItemCount].GetRarity() >= 2)
                        {
                            mItemDetail.SetParam(mResGetItem[mNormalGetItemCount].IsBadge(),
                                                mResGetItem[mNormalGetItemCount].GetElement(),
                                                mResGetItem[mNormalGetItemCount].GetRarity(),
                                                mResGetItem[mNormalGetItemCount].GetName(),
												mResGetItem[mNormalGetItemCount].GetText());
                            mItemDetail.gameObject.SetActive(true);
                            itemdet = true;
                        }

                        mNormalGetItemCount++;
                        mNormalWait = 0;
                        mBattleManager.GetAudioManager().PlaySe(23);
                    }
                }


                // The branch moves to AP only when every drop is shown and no popup opened this
                // frame. With zero drops this happens on the first frame of the stage.
                if (itemdet == false)
                {
                    if (mNormalGetItemCount == mNormalGetItemNum)
                    {
                        mNormalWait = 0;
                        mNORMALState = eNORMAL_STATE.eNORMAL_AP;
                    }
                }
                else
                {
                    mNormalWait = 0;
                    mNORMALState = eNORMAL_STATE.eNORMAL_ITEM_D;
                }
                break;

            // Waits while the popup is open; the tap handling below closes it and resumes the item
            // stage.
            case eNORMAL_STATE.eNORMAL_ITEM_D:
                break;




            case eNORMAL_STATE.eNORMAL_AP:
                mNormalWait++;
                if (mNormalWait > mMainWait)
                {
                    mGetApLabel.text = "+" + mNormalApVal.ToString();
                    // Without an event card the reveal finishes here. With one, the sound plays
                    // once and the stage keeps returning false until a tap opens the event detail.
                    if (mEventItemFlag == false)
                    {
                        mBattleManager.GetAudioManager().PlaySe(23);
                        flag = true;
                    }
                    else
                    {
                        if (mNormalApSe == false)
                        {
                            mBattleManager.GetAudioManager().PlaySe(23);
                            mNormalApSe = true;
                        }
                    }
                }
                break;
        }

        // A touch runs after the switch, so it acts on the stage just set. It closes an open
        // popup, opens the event detail at AP, and otherwise drops the per-step delay to 0. At AP
        // without an event card it does nothing.
        if (BattleInput.GetTouchDown(0) == true)
        {
            if (mNORMALState == eNORMAL_STATE.eNORMAL_ITEM_D)
            {
                mItemDetail.gameObject.SetActive(false);
                mNORMALState = eNORMAL_STATE.eNORMAL_ITEM;
            }
            else if (mNORMALState == eNORMAL_STATE.eNORMAL_AP)
            {
                if (mEventItemFlag == true)
                {
                    mNORMALState = eNORMAL_STATE.eNORMAL_EVENT;
                    mEventItemDetail.gameObject.SetActive(true);
                    flag = true;
                }
            }
            else
            {
                mMainWait = 0;
            }
        }

        return flag;
    }
    // ノーマルクエスト クリア時 (スタンプランク,獲得アイテム,AP表示)
    //------------------------------------------------------------



    //------------------------------------------------------------
    // GvGクエスト クリア時

    private void CheckResultGvGInit()
    {
        // Zeroes and hides every GvG row and plus sign and records plus-sign positions. It then
        // reads the bonus targets, adapts the layout for a completion bonus, normalises negative
        // values and picks per-frame steps.
        if (mBattleManager.GetGvGClear() == true)
        {
            mBattleManager.GetAudioManager().PlayVoice(5);
        }


        mBaseScoreManager.SetScore(0);
        mTimeScoreManager.SetScore(0);
        mComboBonusScoreManager.SetScore(0);
        mBases1ScoreManager.SetScore(0);
        mBases2ScoreManager.SetScore(0);
        mCompBonusScoreManager.SetScore(0);
        mAcquisitionScoreManager.SetScore(0);

        mBaseScoreManager.OffVisible();
        mTimeScoreManager.OffVisible();
        mComboBonusScoreManager.OffVisible();
        mBases1ScoreManager.OffVisible();
        mBases2ScoreManager.OffVisible();
        mCompBonusScoreManager.OffVisible();
        mAcquisitionScoreManager.OffVisible();

        mTimePlusObj.SetActive(false);
        mComboPlusObj.SetActive(false);
        mBases1CrossObj.SetActive(false);
        mBases2CrossObj.SetActive(false);
        mCompPlusObj.SetActive(false);

        // Captured after the objects are hidden but before any slide, so later slides use the
        // layout position.
        mGvGTimePlusPos = mTimePlusObj.transform.localPosition;
        mGvGComboPlusPos = mComboPlusObj.transform.localPosition;
        mGvGCompPlusPos = mCompPlusObj.transform.localPosition;

        mGvGTimeVal = 0;
        mGvGComboVal = 0;
        mGvGBases1Val = 0;
        mGvGBases2Val = 0;
        mGvGCompVal = 0;
        mGvGAcquisitionVal = 0;

        // Only one base row is titled and animated: row 2 when the attack flag is set, row 1
        // otherwise.
        if (mBattleManager.IsGvGAttackFlag() == true)
        {
            mBases1Title.SetActive(false);
            mBases2Title.SetActive(true);

        }
        else
        {
            mBases1Title.SetActive(true);
            mBases2Title.SetActive(false);
        }

        mGvGBasePoint = mBattleManager.GetGvGBasePoint();

        mGvGTimeMax = mBattleManager.GetGvGTimeBonus();
        mGvGComboMax = mBattleManager.GetGvGComboBonus();
        // Both base rows take the same bring bonus; the attack flag decides which one is shown.
        mGvGBases1Max = mBattleManager.GetGvGBringBonus();
        mGvGBases2Max = mBattleManager.GetGvGBringBonus();
        mGvGCompMax = mBattleManager.GetGvGCompBonus();
        mGvGAcquisitionMax = mBattleManager.GetGvGPoint();

        Debug.Log("============================================");
        Debug.Log("mGvGTimeMax = " + mGvGTimeMax.ToString() );
        Debug.Log("mGvGComboMax = " + mGvGComboMax.ToString() );
        Debug.Log("mGvGBases1Max = " + mGvGBases1Max.ToString() );
        Debug.Log("mGvGBases2Max = " + mGvGBases2Max.ToString() );
        Debug.Log("mGvGCompMax = " + mGvGCompMax.ToString() );
        Debug.Log("mGvGAcquisitionMax = " + mGvGAcquisitionMax.ToString() );
        Debug.Log("============================================");
        // Adds a row for the completion bonus when there is one.
        if (mGvGCompMax > 0)
        {
            Vector3 pos = new Vector3(0, 0, 0);
            pos = mBaseFrameObj.transform.localPosition;
            pos.y += mGVG_COMP_UP;
            mBaseFrameObj.transform.localPosition = pos;

            pos = mPointFrameObj.transform.localPosition;
            pos.y += mGVG_COMP_UP;
            mPointFrameObj.transform.localPosition = pos;

            int size = mPointWidget.height;
            size += mGVG_COMP_ADD_SIZE;
            mPointWidget.height = size;
        }

        // A negative time bonus swaps the plus sprite for a minus one and counts up its absolute
        // value. The other rows clamp negatives to 0.
        if (mGvGTimeMax < 0)
        {
            mTimePlusSp.spriteName = "tx_number_minus";
            mTimePlusSp.MakePixelPerfect();
            mGvGTimeMax = System.Math.Abs(mGvGTimeMax);
        }

        if (mGvGComboMax < 0)
        {
            mGvGComboMax = 0;
        }

        if (mGvGBases1Max < 0)
        {
            mGvGBases1Max = 0;
        }

        if (mGvGBases2Max < 0)
        {
            mGvGBases2Max = 0;
        }

        if (mGvGCompMax < 0)
        {
            mGvGCompMax = 0;
        }

        if (mGvGAcquisitionMax < 0)
        {
            mGvGAcquisitionMax = 0;
        }


        // Large targets step by Max / 30 (integer division), so they finish in about 30 frames;
        // targets of 30 or less step by 1. For example, 95 steps by 3 and reaches 95 on the 32nd
        // frame, where it is clamped; 0 finishes on the first frame.
        if (mGvGTimeMax > mWAIT_COUNT)
        {
            mGvGTimeAdd = mGvGTimeMax / mWAIT_COUNT;
        }
        else
        {
            mGvGTimeAdd = 1;
        }

        if (mGvGComboMax > mWAIT_COUNT)
        {
            mGvGComboAdd = mGvGComboMax / mWAIT_COUNT;
        }
        else
        {
            mGvGComboAdd = 1;
        }

        if (mGvGBases1Max > mWAIT_COUNT)
        {
            mGvGBases1Add = mGvGBases1Max / mWAIT_COUNT;
        }
        else
        {
            mGvGBases1Add = 1;
        }

        if (mGvGBases2Max > mWAIT_COUNT)
        {
            mGvGBases2Add = mGvGBases2Max / mWAIT_COUNT;
        }
        else
        {
            mGvGBases2Add = 1;
        }

        if (mGvGCompMax > mWAIT_COUNT)
        {
            mGvGCompAdd = mGvGCompMax / mWAIT_COUNT;
        }
        else
        {
            mGvGCompAdd = 1;
        }

        if (mGvGAcquisitionMax > mWAIT_COUNT)
        {
            mGvGAcquisitionAdd = mGvGAcquisitionMax / mWAIT_COUNT;
        }
        else
        {
            mGvGAcquisitionAdd = 1;
        }

        // The base point is shown at once; only the bonus rows count up.
        mBaseScoreManager.SetScore(mGvGBasePoint);
        mResultGvG.SetActive(true);
    }

    /// <summary>
    /// Counts up one GvG row per frame in the order time, combo, base, completion, acquisition,
    /// with a sound each frame. Returns true when acquisition reaches its target or on a touch.
    /// </summary>
    private bool CheckResultGvGEffect()
    {
        bool flag = false;

        switch (mGvGState)
        {
            case eGVG_STATE.eGVG_TIME:
                mGvGTimeVal += mGvGTimeAdd;
                // When it overshoots the target, the value is clamped and the next row begins on
                // the following frame.
                if (mGvGTimeVal >= mGvGTimeMax)
                {
                    mGvGTimeVal = mGvGTimeMax;
                    mGvGState = eGVG_STATE.eGVG_COMBO;
                }

                float px = mGVG_PLUS_SLIDE;
                Vector3 pos = new Vector3(0, 0, 0);
                pos = mGvGTimePlusPos;
                // Shifts the plus sign right by one mGVG_PLUS_SLIDE for each digit under four. A
                // value of 7 adds 78, 42 adds 52, 999 adds 26, and 1000 or more adds nothing.
                if (mGvGTimeVal < 1000)
                {
                    pos.x += px;
                    if (mGvGTimeVal < 100)
                    {
                        pos.x += px;
                        if (mGvGTimeVal < 10)
                        {
                            pos.x += px;
                        }
                    }
                }

                mTimePlusObj.SetActive(true);
                mTimeScoreManager.SetScore(mGvGTimeVal);
                mTimePlusObj.transform.localPosition = pos;

                mBattleManager.GetAudioManager().PlaySe(23);
                break;

            case eGVG_STATE.eGVG_COMBO:
                mGvGComboVal += mGvGComboAdd;
                if (mGvGComboVal >= mGvGComboMax)
                {
                    mGvGComboVal = mGvGComboMax;
                    mGvGState = eGVG_STATE.eGVG_BASES;
                }

                mComboBonusScoreManager.SetScore(mGvGComboVal);

                float px2 = mGVG_PLUS_SLIDE;
                Vector3 pos2 = new Vector3(0, 0, 0);
                pos2 = mGvGComboPlusPos;
                if (mGvGComboVal < 1000)
                {
                    pos2.x += px2;
                    if (mGvGComboVal < 100)
                    {
                        pos2.x += px2;
                        if (mGvGComboVal < 10)
                        {
                            pos2.x += px2;
                        }
                    }
                }

                mComboPlusObj.SetActive(true);
                mComboPlusObj.transform.localPosition = pos2;

                mBattleManager.GetAudioManager().PlaySe(23);
                break;

            case eGVG_STATE.eGVG_BASES:
                if (mBattleManager.IsGvGAttackFlag() == false)
                {
                    mGvGBases1Val += mGvGBases1Add;
                    if (mGvGBases1Val >= mGvGBases1Max)
                    {
                        mGvGBases1Val = mGvGBases1Max;
                        // After the base row, the completion row runs only when there is a
                        // completion bonus; otherwise acquisition is next.
                        if (mGvGCompMax > 0)
                        {
                            mGvGState = eGVG_STATE.eGVG_COMP;
                        }
                        else
                        {
                            mGvGState = eGVG_STATE.eGVG_ACQ;
                        }
                    }

                    mBases1ScoreManager.SetScore(mGvGBases1Val);
                    mBases1CrossObj.SetActive(true);
                }
                else
                {
                    mGvGBases2Val += mGvGBases2Add;
                    if (mGvGBases2Val >= mGvGBases2Max)
                    {
                        mGvGBases2Val = mGvGBases2Max;
                        if (mGvGCompMax > 0)
                        {
                            mGvGState = eGVG_STATE.eGVG_COMP;
                        }
                        else
                        {
                            mGvGState = eGVG_STATE.eGVG_ACQ;
                        }
                    }

                    mBases2ScoreManager.SetScore(mGvGBases2Val);
                    mBases2CrossObj.SetActive(true);
                }

                mBattleManager.GetAudioManager().PlaySe(23);
                break;

            case eGVG_STATE.eGVG_COMP:
                mGvGCompVal += mGvGCompAdd;
                if (mGvGCompVal >= mGvGCompMax)
                {
                    mGvGCompVal = mGvGCompMax;
                    mGvGState = eGVG_STATE.eGVG_ACQ;
                }

                mCompBonusScoreManager.SetScore(mGvGCompVal);

                float px3 = mGVG_PLUS_SLIDE;
                Vector3 pos3 = new Vector3(0, 0, 0);
                pos3 = mGvGCompPlusPos;
                // The completion row is laid out for five digits, so a value of 7 shifts by 4 × 26
                // = 104.
                if (mGvGCompVal < 10000)
                {
                    pos3.x += px3;
                    if (mGvGCompVal < 1000)
                    {
                        pos3.x += px3;
                        if (mGvGCompVal < 100)
                        {
                            pos3.x += px3;
                            if (mGvGCompVal < 10)
                            {
                                pos3.x += px3;
                            }
                        }
                    }
                }

                mCompPlusObj.SetActive(true);
                mCompPlusObj.transform.localPosition = pos3;

                mBattleManager.GetAudioManager().PlaySe(23);
                break;

            case eGVG_STATE.eGVG_ACQ:
                mGvGAcquisitionVal += mGvGAcquisitionAdd;
                if (mGvGAcquisitionVal >= mGvGAcquisitionMax)
                {
                    mGvGAcquisitionVal = mGvGAcquisitionMax;
                    flag = true;
                }

                mAcquisitionScoreManager.SetScore(mGvGAcquisitionVal);

                mBattleManager.GetAudioManager().PlaySe(23);
                break;
        }

        // Skip: set every row to its target and redraw the scores and plus positions from the
        // saved layout. The completion score and plus are touched only when that row exists.
        if (BattleInput.GetTouchDown(0) == true)
        {
            mGvGTimeVal = mGvGTimeMax;
            mGvGComboVal = mGvGComboMax;
            mGvGBases1Val = mGvGBases1Max;
            mGvGBases2Val = mGvGBases2Max;
            mGvGCompVal = mGvGCompMax;
            mGvGAcquisitionVal = mGvGAcquisitionMax;

            mTimeScoreManager.SetScore(mGvGTimeVal);
            mComboBonusScoreManager.SetScore(mGvGComboVal);
            if (mGvGCompVal > 0)
            {
                mCompBonusScoreManager.SetScore(mGvGCompVal);
            }

            if (mBattleManager.IsGvGAttackFlag() == false)
            {
                mBases1ScoreManager.SetScore(mGvGBases1Val);
                mBases1CrossObj.SetActive(true);
			}
			else
			{
                mBases2ScoreManager.SetScore(mGvGBases2Val);
                mBases2CrossObj.SetActive(true);
			}

			mAcquisitionScoreManager.SetScore(mGvGAcquisitionVal);

            float px4 = mGVG_PLUS_SLIDE;
            Vector3 pos4 = new Vector3(0, 0, 0);
            pos4 = mGvGTimePlusPos;
            if (mGvGTimeVal < 1000)
            {
                pos4.x += px4;
                if (mGvGTimeVal < 100)
                {
                    pos4.x += px4;
                    if (mGvGTimeVal < 10)
                    {
                        pos4.x += px4;
                    }
                }
            }

            mTimePlusObj.SetActive(true);
            mTimePlusObj.transform.localPosition = pos4;
            

            px4 = mGVG_PLUS_SLIDE;
            pos4 = mGvGComboPlusPos;
            if (mGvGComboVal < 1000)
            {
                pos4.x += px4;
                if (mGvGComboVal < 100)
                {
                    pos4.x += px4;
                    if (mGvGComboVal < 10)
                    {
                        pos4.x += px4;
                    }
                }
            }

            mComboPlusObj.SetActive(true);
            mComboPlusObj.transform.localPosition = pos4;

            if (mGvGCompMax > 0)
            {
                px4 = mGVG_PLUS_SLIDE;
                pos4 = mGvGCompPlusPos;
                if (mGvGCompVal < 10000)
                {
                    pos4.x += px4;
                    if (mGvGCompVal < 1000)
                    {
                        pos4.x += px4;
                        if (mGvGCompVal < 100)
                        {
                            pos4.x += px4;
                            if (mGvGCompVal < 10)
                            {
                                pos4.x += px4;
                            }
                        }
                    }
                }

                mCompPlusObj.SetActive(true);
                mCompPlusObj.transform.localPosition = pos4;

            }

            mBattleManager.GetAudioManager().PlaySe(23);
            flag = true;
        }

        return flag;
    }
    // GvGクエスト クリア時
    //------------------------------------------------------------


    //------------------------------------------------------------
    // マッチレスクエスト クリア時

    private void CheckResultMatchlessInit()
    {
        // Zeroes and hides the four matchless rows, records plus positions, reads and clamps the
        // targets, and picks steps the same way as GvG. It then replaces the normal panel with the
        // matchless one.
        mKillScoreManager.SetScore(0);
        mRKillScoreManager.SetScore(0);
        mStageScoreManager.SetScore(0);
        mKillAllScoreManager.SetScore(0);

        mKillScoreManager.OffVisible();
        mRKillScoreManager.OffVisible();
        mStageScoreManager.OffVisible();
        mKillAllScoreManager.OffVisible();

        mKillPlusObj.SetActive(false);
        mRKillPlusObj.SetActive(false);
        mStagePlusObj.SetActive(false);

        mMatKillPlusPos = mKillPlusObj.transform.localPosition;
        mMatRKillPlusPos = mRKillPlusObj.transform.localPosition;
        mMatStagePlusPos = mStagePlusObj.transform.localPosition;
        
        mMatKillVal = 0;
        mMatRKillVal = 0;
        mMatStageVal = 0;
        mMatKillAllVal = 0;

        mMatKillMax = mBattleManager.GetMatKill();
        mMatRKillMax = mBattleManager.GetMatRKill();
        mMatStageMax = mBattleManager.GetMatStage();
        mMatKillAllMax = mBattleManager.GetMatKillAll();

        Debug.Log("============================================");
        Debug.Log("mMatKillMax = " + mMatKillMax.ToString() );
        Debug.Log("mMatRKillMax = " + mMatRKillMax.ToString() );
        Debug.Log("mMatStageMax = " + mMatStageMax.ToString() );
        Debug.Log("mMatKillAllMax = " + mMatKillAllMax.ToString() );
        Debug.Log("============================================");

        if (mMatKillMax < 0)
        {
            mMatKillMax = 0;
        }

        if (mMatRKillMax < 0)
        {
            mMatRKillMax = 0;
        }

        if (mMatStageMax < 0)
        {
            mMatStageMax = 0;
        }

        if (mMatKillAllMax < 0)
        {
            mMatKillAllMax = 0;
        }

        // Same rule as GvG: targets above 30 step by Max / 30, the rest by 1.
        if (mMatKillMax > mWAIT_COUNT)
        {
            mMatKillAdd = mMatKillMax / mWAIT_COUNT;
        }
        else
        {
            mMatKillAdd = 1;
        }

        if (mMatRKillMax > mWAIT_COUNT)
        {
            mMatRKillAdd = mMatRKillMax / mWAIT_COUNT;
        }
        else
        {
            mMatRKillAdd = 1;
        }

        if (mMatStageMax > mWAIT_COUNT)
        {
            mMatStageAdd = mMatStageMax / mWAIT_COUNT;
        }
        else
        {
            mMatStageAdd = 1;
        }

        if (mMatKillAllMax > mWAIT_COUNT)
        {
            mMatKillAllAdd = mMatKillAllMax / mWAIT_COUNT;
        }
        else
        {
            mMatKillAllAdd = 1;
        }


        mResultNormal.SetActive(false);
        mResultMatchless.SetActive(true);
    }

    /// <summary>
    /// Counts the matchless rows in order kill, R-kill, stage, total kill, one row per frame with a
    /// sound. Returns true when the total reaches its target or on a touch.
    /// </summary>
    private bool CheckResultMatchlessEffect()
    {
        bool flag = false;

        switch (mMatState)
        {
            case eMAT_STATE.eMAT_KILL:
                mMatKillVal += mMatKillAdd;
                if (mMatKillVal >= mMatKillMax)
                {
                    mMatKillVal = mMatKillMax;
                    mMatState = eMAT_STATE.eMAT_RKILL;
                }

                float px = mGVG_PLUS_SLIDE;
                Vector3 pos = new Vector3(0, 0, 0);
                pos = mMatKillPlusPos;
                // Same digit-based slide as the GvG time row: 26 per missing digit below four
                // digits.
                if (mMatKillVal < 1000)
                {
                    pos.x += px;
                    if (mMatKillVal < 100)
                    {
                        pos.x += px;
                        if (mMatKillVal < 10)
                        {
                            pos.x += px;
                        }
                    }
                }

                mKillPlusObj.SetActive(true);
                mKillScoreManager.SetScore(mMatKillVal);
                mKillPlusObj.transform.localPosition = pos;

                mBattleManager.GetAudioManager().PlaySe(23);
                break;

            case eMAT_STATE.eMAT_RKILL:
                mMatRKillVal += mMatRKillAdd;
                if (mMatRKillVal >= mMatRKillMax)
                {
                    mMatRKillVal = mMatRKillMax;
                    mMatState = eMAT_STATE.eMAT_STAGE;
                }

                float px2 = mGVG_PLUS_SLIDE;
                Vector3 pos2 = new Vector3(0, 0, 0);
                pos2 = mMatRKillPlusPos;
                if (mMatRKillVal < 1000)
                {
                    pos2.x += px2;
                    if (mMatRKillVal < 100)
                    {
                        pos2.x += px2;
                        if (mMatRKillVal < 10)
                        {
                            pos2.x += px2;
                        }
                    }
                }

                mRKillPlusObj.SetActive(true);
                mRKillScoreManager.SetScore(mMatRKillVal);
                mRKillPlusObj.transform.localPosition = pos2;

                mBattleManager.GetAudioManager().PlaySe(23);
                break;

            case eMAT_STATE.eMAT_STAGE:
                mMatStageVal += mMatStageAdd;
                if (mMatStageVal >= mMatStageMax)
                {
                    mMatStageVal = mMatStageMax;
                    mMatState = eMAT_STATE.eMAT_KILLALL;
                }

                float px3 = mGVG_PLUS_SLIDE;
                Vector3 pos3 = new Vector3(0, 0, 0);
                pos3 = mMatStagePlusPos;
                if (mMatStageVal < 1000)
                {
                    pos3.x += px3;
                    if (mMatStageVal < 100)
                    {
                        pos3.x += px3;
                        if (mMatStageVal < 10)
                        {
                            pos3.x += px3;
                        }
                    }
                }

                mStagePlusObj.SetActive(true);
                mStageScoreManager.SetScore(mMatStageVal);
                mStagePlusObj.transform.localPosition = pos3;

                mBattleManager.GetAudioManager().PlaySe(23);
                break;

            // The total row has no plus sign, so only its score is updated.
            case eMAT_STATE.eMAT_KILLALL:
                mMatKillAllVal += mMatKillAllAdd;
                if (mMatKillAllVal >= mMatKillAllMax)
                {
                    mMatKillAllVal = mMatKillAllMax;
                    flag = true;
                }

                mKillAllScoreManager.SetScore(mMatKillAllVal);

                mBattleManager.GetAudioManager().PlaySe(23);
                break;
        }

        // Skip: set all four rows to their targets and place the three plus signs for the final
        // values.
        if (BattleInput.GetTouchDown(0) == true)
        {
            mMatKillVal = mMatKillMax;
            mMatRKillVal = mMatRKillMax;
            mMatStageVal = mMatStageMax;
            mMatKillAllVal = mMatKillAllMax;

            mKillScoreManager.SetScore(mMatKillVal);
            mRKillScoreManager.SetScore(mMatRKillVal);
            mStageScoreManager.SetScore(mMatStageVal);
            mKillAllScoreManager.SetScore(mMatKillAllVal);

            float px4 = mGVG_PLUS_SLIDE;
            Vector3 pos4 = new Vector3(0, 0, 0);
            pos4 = mMatKillPlusPos;
            if (mMatKillVal < 1000)
            {
                pos4.x += px4;
                if (mMatKillVal < 100)
                {
                    pos4.x += px4;
                    if (mMatKillVal < 10)
                    {
                        pos4.x += px4;
                    }
                }
            }

            mKillPlusObj.SetActive(true);
            mKillPlusObj.transform.localPosition = pos4;
            

            px4 = mGVG_PLUS_SLIDE;
            pos4 = mMatRKillPlusPos;
            if (mMatRKillVal < 1000)
            {
                pos4.x += px4;
                if (mMatRKillVal < 100)
                {
                    pos4.x += px4;
                    if (mMatRKillVal < 10)
                    {
                        pos4.x += px4;
                    }
                }
            }

            mRKillPlusObj.SetActive(true);
            mRKillPlusObj.transform.localPosition = pos4;



            px4 = mGVG_PLUS_SLIDE;
            pos4 = mMatStagePlusPos;
            if (mMatStageVal < 1000)
            {
                pos4.x += px4;
                if (mMatStageVal < 100)
                {
                    pos4.x += px4;
                    if (mMatStageVal < 10)
                    {
                        pos4.x += px4;
                    }
                }
            }

            mStagePlusObj.SetActive(true);
            mStagePlusObj.transform.localPosition = pos4;



            mBattleManager.GetAudioManager().PlaySe(23);
            flag = true;
        }

        return flag;
    }

    // マッチレスクエスト クリア時
    //------------------------------------------------------------
}
