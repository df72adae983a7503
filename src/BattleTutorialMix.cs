/*
 * Runs a scripted battle tutorial as a page state machine on top of a BattleManager_Script battle.
 * Each frame, Update first checks the skip button. CheckMapInit then does one-time setup once the
 * battle is ready, CheckTapNext advances pages that wait on the player while mWaitFlag is false,
 * and CheckWaitPage watches battle events while it is true. SetDrawPageInit shows a page and
 * clears mWaitFlag, and SetWait hides every page and sets it, so these two calls pass control
 * between the two checkers. The run ends in eSTATE_PAGE_END, where, as in the skip path, the
 * battle root is destroyed and the next scene is loaded.
 */
using Battle;
using UnityEngine;

/// <summary>
/// All battle control goes through mBattleManager; the class itself holds only tutorial progress,
/// the hand-guide animation state and references to HUD colliders it disables or scales.
/// </summary>
public class BattleTutorialMix : MonoBehaviour {

    /// <summary>
    /// Values are used directly as indexes into mPageObj, mMsgLabel, TutrialMsg and mPageNum, so
    /// this order must match those arrays. The numbering is not the play order: PAGE5 leads to
    /// PAGE7, the ADD pages are visited between numbered ones, and PAGE6 is reached from PAGE_ADD4.
    /// eSTATE_PAGE_END (25) has no message row and is only ever set by direct assignment.
    /// </summary>
    private enum eTUTRIAL_STATE {
        eSTATE_PAGE1 = 0,
        eSTATE_PAGE2,
        eSTATE_PAGE3,
        eSTATE_PAGE4,
        eSTATE_PAGE5,
        eSTATE_PAGE6,
        eSTATE_PAGE7,
        eSTATE_PAGE8,
        eSTATE_PAGE9,
        eSTATE_PAGE10,
        eSTATE_PAGE11,
        eSTATE_PAGE12,
        eSTATE_PAGE13,
        eSTATE_PAGE14,
        eSTATE_PAGE15,
        eSTATE_PAGE16,
        eSTATE_PAGE17,
        eSTATE_PAGE18,

        eSTATE_PAGE_ADD1,
        eSTATE_PAGE_ADD2,
        eSTATE_PAGE_ADD3,
        eSTATE_PAGE_ADD4,
        eSTATE_PAGE_ADD5,
        eSTATE_PAGE_ADD6,
        eSTATE_PAGE_ADD7,

        eSTATE_PAGE_END
    };

    /// <summary>
    /// One row per state from PAGE1 to PAGE_ADD7 (25 rows) with five columns each; the column is
    /// mMsgDrawCount, so a page shows column 0 on entry and column n after n taps. Only the first
    /// mPageNum entries of a row are ever shown, and rows of empty strings go with pages whose
    /// progress does not depend on text, such as PAGE3, PAGE9 and PAGE13.
    /// </summary>
    private string[,] TutrialMsg = new string[,]{
		{"戦うって、どうすればいいんだよ……！？",
		"あなたは召喚した英雄に命令を出してください。あなたの\n命令に応じ、英雄が力を振るいます",
		"","","",},
		{"次にクエストを進める上でこのSP（サモンポイント）と\nいうものがとても重要になります。このポイントの用途は\nいくつかあって、その使い方次第で",
		"あなたの命運が分かれることになります。\nしっかり憶えておいてください。",
		"今回は幸いなことに、英雄が仲間を連れてきてくれたよう\nですね。まずは下のアイコンをタップしてSPを消費し、\n残りの英雄も召喚してください。",
		"","",},
		{"","","","","",},
		{"お見事です！あなたのSPは最初からある程度溜まって\nいますが、魔物を倒すことによってさらに回収することが\nできます。",
		"BOOSTのレベルを上げることで、SPの回収量をもっと\n増やすこともできます。",
		"","","",},
		{"アイコンには様々な情報が表示されています。英雄のHP\nが0になると、もう一度召喚し直さなければなりません。\n表示情報はこまめにチェックしてください。",
		"","","","",},
		{"もうひとつ注意を。英雄には属性だけでなく、クラスも\n決まっています。これにも攻撃特性や相性などがあるので\n特性をうまく利用してクエストを進めてください",
		"もうひとつ注意を。英雄には属性だけでなく、クラスも\n決まっています。これにも攻撃特性や相性などがあるので\n特性をうまく利用してクエストを進めてください",
		"","","",},
		{"さあ、向かってくる魔物を蹴散らしてしまいましょう！",
		"この力でみんなを助けられるのなら、やってやるさ……！",
		"","","",},
		{"ちなみにこのボタンが『ON』のときは英雄が自動で\n敵を追いかけます。『OFF』になっていると、あなたの\n命令なしで英雄は動きません。",
		"もちろん、『ON』のときでもあなたの命令は有効です。\nさっそく新たな命令を出してください。",
		"","","",},
		{"","","","","",},
		{"","","","","",},
		{"魔物の狂暴化は予想以上に深刻ですね……！\nよく聞いてください。英雄のHPの回復方法は二つありま\nす。アイコンをタップしてSPを消費し、",
		"英雄のアニマをアップさせること、その効果により、\n英雄の攻撃力と防御力もアップします。\n早速消耗している英雄を回復させましょう。",
		"","","",},
		{"あちらにもう一人、回復が必要な英雄がいますね。\nそれでは、もう一つの回復方法をお伝えします。\nそれは、あなたの召喚陣です。",
		"召喚陣には英雄のHPを少しずつ回復させる力があります。\n彼を操作し、あなたのそばまで戻してください。",
		"","","",},
		{"","","","","",},
		{"","","","","",},
		{"回復が完了しました！英雄はHPがある程度回復すると\n自動で戦闘に復帰します。さあ、敵の殲滅まであと一押し\nです！",
		"","","","",},
		{"――ッ！ あの禍々しいレムレースは何だ……！？",
		"あれはボスですね。力を合わせて戦えば心配ありません。\nSPもたまったので、HPがなくなって撤退してしまった\n英雄をもう一度召喚しましょう！",
		"あなたが召喚した英雄の力を信じてください。",
		"","",},
		{"アイコンのゲージに注目してください。スキルゲージが\n溜まりましたよ！今こそ英雄の真の力を発動するとき\nです！",
		"","","","",},
		{"","","","","",},
		{"いけません！風属性の英雄が炎属性の敵に攻撃して\nしまったため、手痛い反撃を受けてしまいました。英雄と\n敵の属性相性が悪かったせいですね。",
		"","","","",},
		{"属性は五つあります。炎は風に、風は水に、水は炎に強い\nという三すくみになっています。また、光は闇に強く、\n闇は光に強いので注意してください。",
		"属性は五つあります。炎は風に、風は水に、水は炎に強い\nという三すくみになっています。また、光は闇に強く、\n闇は光に強いので注意してください。",
		"","","",},
		{"ですので、\n水属性の英雄で大打撃を与えてしまいましょう！\n英雄を操作して敵をロックオンしてください。",
		"","","","",},
		{"見事な指揮です！このように敵を属性に合わせて\nパーティーを組んだり、操作をすることがクエストクリア\nへの近道になります！",
		"","","","",},
		{"","","","","",},
		{"ご覧のように英雄のHPが回復し、攻撃力と防御力も\nアップしました！さらなる力で敵を撃破してくれること\nでしょう！",
		"","","","",},
		{"", "","","","",},
    };

    /// <summary>
    /// Number of message taps per page, indexed like TutrialMsg. When mMsgDrawCount reaches this
    /// value the page's exit branch in CheckTapNext can run; a 0 means it is reached at once with
    /// no tap, as on PAGE3 and PAGE14. Example: PAGE2 has 3, so taps move the label through columns
    /// 1 and 2 and the third tap moves to PAGE3.
    /// </summary>
    private int[] mPageNum = new int[]{
        2,3,0,2,1,
        2,2,2,0,0,
        2,2,0,0,1,
        2,1,2,1,2,
        1,1,0,1,0
    };

    [SerializeField]
    public BattleManager_Script mBattleManager;

    [SerializeField]
    public Camera			mUiCamera;

    [SerializeField]
    public GameObject      mBgObj;

    /// <summary>
    /// Indexed by eTUTRIAL_STATE; null entries are skipped when hiding and showing, so a state can
    /// have no overlay of its own.
    /// </summary>
    [SerializeField]
    public GameObject[]    mPageObj;

    /// <summary>
    /// Parallel to mPageObj; a null label leaves mMsgDrawMaxCount at 0, so that page counts as
    /// finished without taps.
    /// </summary>
    [SerializeField]
    public UILabel[]       mMsgLabel;

	/// <summary>
	/// mP3ButtonObj, mP3ArrowObj and mP3Button are parallel arrays: entry i summons card i + 1 on
	/// PAGE3, and only entries whose object is active are polled.
	/// </summary>
	[SerializeField]
	public GameObject[]    mP3ButtonObj;

	[SerializeField]
	public GameObject[]    mP3ArrowObj;

	[SerializeField]
	public TutorialButton[] mP3Button;

	[SerializeField]
	public GameObject		mP1Mask;

	[SerializeField]
	public UISprite		mFaceP1;

	[SerializeField]
	public UISprite		mFaceP7;

	[SerializeField]
	public UISprite		mFaceP16;

	[SerializeField]
	public GameObject		mP2Mask;

	[SerializeField]
	public GameObject		mP12Mask;

	[SerializeField]
	public GameObject		mP6Pic1Obj;

	[SerializeField]
	public GameObject		mP6Pic2Obj;

	[SerializeField]
	public GameObject		mPAdd1Mask;

	[SerializeField]
	public GameObject		mPAdd4Mask;

	[SerializeField]
	public GameObject		mP9UnitTapS;

	[SerializeField]
	public GameObject		mP9UnitTapE;

	[SerializeField]
	public GameObject		mP9Hand;

	/// <summary>
	/// Colliders hit-tested with rays from mUiCamera: a PAGE9 drag counts only if it starts in
	/// mBoxTapS and is released in mBoxTapE.
	/// </summary>
	[SerializeField]
	public BoxCollider		mBoxTapS;

	[SerializeField]
	public BoxCollider		mBoxTapE;

	[SerializeField]
	public GameObject		mP13UnitTapS;

	[SerializeField]
	public GameObject		mP13UnitTapE;

	[SerializeField]
	public GameObject		mP13Hand;

	[SerializeField]
	public GameObject		mAdd2UpShadow;

	[SerializeField]
	public GameObject		mAdd2DownShadow;

	/// <summary>
	/// Start and end colliders for the PAGE13 drag, used the same way.
	/// </summary>
	[SerializeField]
	public BoxCollider		mBoxTap13S;

	[SerializeField]
	public BoxCollider		mBoxTap13E;

	[SerializeField]
	public TutorialButton	mPAdd5Button;

	[SerializeField]
	public TutorialButton	mP18Button;

	[SerializeField]
	public TutorialButton	mPAdd7Button;

	[SerializeField]
	public Animator		mHandAnim;

	[SerializeField]
	public Animator		mHandAnim13;

    [SerializeField]
    public TutoSkipButton mSkipBtn;

	/// <summary>
	/// HUD colliders found in CheckMapInit and disabled there; the card colliders and faces are
	/// also scaled for press feedback on the tutorial's own buttons.
	/// </summary>
	private BoxCollider     mBtnMenuBoxObj;
	private BoxCollider     mBtnQuickBoxObj;
	private BoxCollider     mBtnAutoBoxObj;
	private BoxCollider     mBtnLvBoxObj;
	private BoxCollider		mBtnCard0BoxObj;
	private BoxCollider		mBtnCard1BoxObj;
	private BoxCollider		mBtnCard2BoxObj;
	private BoxCollider		mBtnCard3BoxObj;
	private BoxCollider		mBtnCard4BoxObj;
	private GameObject		mBtnCard0FaceObj;
	private GameObject		mBtnCard1FaceObj;
	private GameObject		mBtnCard2FaceObj;
	private GameObject		mBtnCard3FaceObj;
	private GameObject		mBtnCard4FaceObj;

	/// <summary>
	/// Found by object name in Start; draws the drag arrow from a unit to the finger and hides it
	/// again.
	/// </summary>
	private TouchManager	mTouchManager;
	/// <summary>
	/// Hand guide path in UI space, set by SetP9Mask or SetP13Mask and read by both MoveHandUpdate
	/// methods; only one of PAGE9 and PAGE13 is current at a time, so they share these fields.
	/// </summary>
	private Vector3			mHandStartPos = new Vector3();
	private Vector3			mHandEndPos = new Vector3();
	/// <summary>
	/// Hand position captured in Start; SetP9Mask puts the PAGE9 hand back here each time it builds
	/// a path.
	/// </summary>
	private Vector3			mP9HandBasePos;
	private Vector2			mHandDir = new Vector2();
	/// <summary>
	/// Hand loop phase: 0 waits for the press animation, 1 slides the hand, 2 waits for the release
	/// animation.
	/// </summary>
	private int				mHandWaitState;
	private Ray				mBoxRay;

	/// <summary>
	/// Enemy the PAGE9 drop orders its unit to attack; -1 until SetP9Mask finds a red enemy.
	/// </summary>
	private int				mLoackEnemyID;
	/// <summary>
	/// Index of the message now shown; when it equals mMsgDrawMaxCount the page's text is done.
	/// </summary>
	private int				mMsgDrawCount;
	private int				mMsgDrawMaxCount;
	/// <summary>
	/// True while the battle runs and CheckWaitPage waits for the next event; false while a page
	/// takes input in CheckTapNext.
	/// </summary>
	private	bool			mWaitFlag;
	/// <summary>
	/// Set once CheckMapInit has done its one-time setup; CheckTapNext does nothing before that.
	/// </summary>
	private bool			mMapInitFlag;
	/// <summary>
	/// False in the first PAGE9 round, where unit 0 is sent at the red enemy; true in the second,
	/// set on PAGE_ADD3, where unit 4 is sent instead.
	/// </summary>
	private bool			mElementAtkFlag;
	/// <summary>
	/// Makes PlayerAutoStart run only once during PAGE7.
	/// </summary>
	private bool			mPlayerAutoFlag;
	/// <summary>
	/// True once the PAGE9 drag has started on mBoxTapS; it stays true after a good drop, which
	/// tells CheckWaitPage the order was given rather than that the page still needs drawing.
	/// </summary>
	private bool			mTapSlideFlag;
	/// <summary>
	/// Same for PAGE13; nothing in this class clears it after a good drop.
	/// </summary>
	private bool			mTapSlideFlag13;
	/// <summary>
	/// Enemy score snapshot that PAGE7 compares against to notice the first score change.
	/// </summary>
	private int				mEnemyScore;
	/// <summary>
	/// Makes the PAGE7 UnitAllWait happen only once.
	/// </summary>
	private bool			mUnitMoveWait;
	/// <summary>
	/// Counts Update frames on PAGE18 in which the enemy score is 0.
	/// </summary>
	private int				mBossEndCount;
	/// <summary>
	/// Red enemy chosen by SetP9Mask; its HP decides when the second PAGE9 round ends.
	/// </summary>
	private int				mTargetRedEnemyID;
	/// <summary>
	/// Set by the first tap on PAGE_END; after it the class only waits for CheckAddWaitAlpha before
	/// leaving the scene.
	/// </summary>
	private bool			mEndFade;

	/// <summary>
	/// True only in the frame a tap advanced the message, so per-message effects fire once instead
	/// of every frame the count holds.
	/// </summary>
	private bool			mTapInit;
	/// <summary>
	/// Keeps the skip sound to a single play while SkipUpdate repeats every frame.
	/// </summary>
	private bool			mSkipSe;

	private eTUTRIAL_STATE	mState;

	/// <summary>
	/// Puts every progress flag and counter back to its first-run value; mLoackEnemyID starts at
	/// -1.
	/// </summary>
	void Awake () {
		mHandStartPos = new Vector3();
		mHandEndPos = new Vector3();
		mHandDir = new Vector2();
		mHandWaitState = 0;
		mBossEndCount = 0;
		mTargetRedEnemyID = 0;

		mLoackEnemyID = -1;
		mWaitFlag = false;
		mMapInitFlag = false;
		mElementAtkFlag = false;
		mPlayerAutoFlag = false;
		mTapSlideFlag = false;
		mTapSlideFlag13 = false;
		mUnitMoveWait = false;
		mEndFade = false;

		mTapInit = false;
		mSkipSe = false;
    }

    /// <summary>
    /// Gets references that need the scene to exist: the TouchManager, the UI camera given to every
    /// TutorialButton, and the hand's starting position.
    /// </summary>
    void Start () {
		mTouchManager = GameObject.Find("TouchManager").transform.GetComponent<TouchManager>();

		for(int i=0;i<mP3Button.Length;i++) {
			mP3Button[i].mUiCamera = mUiCamera;
		}

		mPAdd5Button.mUiCamera = mUiCamera;
		mP18Button.mUiCamera = mUiCamera;
		mPAdd7Button.mUiCamera = mUiCamera;

		mP9HandBasePos = mP9Hand.transform.localPosition;
    }

    /// <summary>
    /// Runs every frame once the skip button reports a skip, in place of the normal update. It
    /// hides the arrow and all pages, forces PAGE_END, and waits until CheckAddWaitAlpha returns
    /// true before destroying the battle root and loading the next scene. A quest whose category is
    /// not the tutorial category saves the BATTLE_END phase and goes to the Tutorial scene; the
    /// tutorial category goes to BattleEndScene with MyPage as the following scene.
    /// </summary>
    void SkipUpdate() {

        mTouchManager.OffDrawArrow();
        for(int i=0;i<mPageObj.Length;i++) {
            if(mPageObj[i] != null) {
                mPageObj[i].SetActive(false);
            }
        }

        mState = eTUTRIAL_STATE.eSTATE_PAGE_END;
        if (mBattleManager.CheckAddWaitAlpha() == true) {
            Destroy(mBattleManager.mBattleRoot.gameObject);
            Resources.UnloadUnusedAssets();
            if (dataContainer.QuestInfo.category != Global.QUEST_CATEGORY_TUTORIAL) {
                Global.Save_TutorialPhase(Global.TUTORIAL_STATE.BATTLE_END);
                Application.LoadLevel("Tutorial");
            }
            else {
                BattleData.StoryStartFlag = false;
                BattleData.NextSceneName = "MyPage";
                Application.LoadLevel("BattleEndScene");
            }
        }
    }

    /// <summary>
    /// Order matters: CheckMapInit must set mMapInitFlag before CheckTapNext acts, and a hand-over
    /// made by CheckTapNext through SetWait is seen by CheckWaitPage in the same frame.
    /// </summary>
    void Update () {
        // A skip returns before any other check, so no page logic runs after it.
        if (mSkipBtn.IsSkip() == true) {
            if (mSkipSe == false) {
                mBattleManager.GetAudioManager().PlaySe(Common.SE_ARMY_SELECT_1_INDEX);
                mSkipSe = true;

            }
            SkipUpdate();
            return;
        }

		CheckMapInit();

		CheckTapNext();

		CheckWaitPage();

		//味方が死んだら自動で交代
		if(!mBattleManager.GetGameMoveStopFlag() && mBattleManager.GetPlayerUnit(0).GetHp() <= 0){
			// Called every frame while unit 0 has no HP and the game is not stopped.
			mBattleManager.SetSubbUnitWait(0);
		}
    }

	/// <summary>
	/// Makes nPageNo the current page: resets the message counters, clears mWaitFlag so
	/// CheckTapNext takes over, hides every page object and shows only this one with column 0 of
	/// its text. mMsgDrawMaxCount is read from mPageNum only when the page has a label; otherwise
	/// it stays 0 and the page counts as finished at once. nPageNo indexes mPageObj, mMsgLabel,
	/// TutrialMsg and mPageNum directly, so it must be a state with an entry in all of them.
	/// </summary>
	public void SetDrawPageInit(int nPageNo) {
		mWaitFlag = false;
		mMsgDrawCount = 0;
		mMsgDrawMaxCount = 0;
		mState = (eTUTRIAL_STATE)nPageNo;

		for(int i=0;i<mPageObj.Length;i++) {
			if(mPageObj[i] != null) {
				mPageObj[i].SetActive(false);
			}
		}

		if(mPageObj[nPageNo] != null) {
			if(mMsgLabel[nPageNo] != null) {
				Debug.Log(TutrialMsg[nPageNo,mMsgDrawCount]);
				mMsgLabel[nPageNo].text = TutrialMsg[nPageNo,mMsgDrawCount];
				mMsgDrawMaxCount = mPageNum[nPageNo];
			}
			mPageObj[nPageNo].SetActive(true);
		}

        mBgObj.SetActive(true);
	}

	/// <summary>
	/// Handles pages that wait on the player while the battle is paused. A touch-down raises
	/// mMsgDrawCount by one until it reaches mMsgDrawMaxCount and shows the next column; the tap
	/// that reaches the max shows nothing new and lets the state's case move on. Most cases then
	/// call SetDrawPageInit for the next page, some call SetWait and restart units to hand control
	/// to CheckWaitPage, and drag or button pages poll their input every frame.
	/// </summary>
	private void CheckTapNext() {
		// Nothing runs before setup, and nothing while CheckWaitPage is in charge.
		if((mMapInitFlag == false) ||(mWaitFlag == true)){
			return;
		}

		mTapInit = false;
		// Example: PAGE1 has max 2. Entry shows column 0; the first tap makes the count 1 and
		// shows column 1; the second makes it 2, shows nothing, and PAGE1's case moves to PAGE2.
		if(mMsgDrawCount != mMsgDrawMaxCount && BattleInput.GetTouchDown(0)) {
			mMsgDrawCount++;
			mTapInit = true;
			if(mMsgDrawCount != mMsgDrawMaxCount) {
				mMsgLabel[(int)mState].text = TutrialMsg[(int)mState,mMsgDrawCount];
			}
		}

		switch(mState) {
		case eTUTRIAL_STATE.eSTATE_PAGE1:
			// Swaps the face sprite once, in the frame the second message appears.
			if(mMsgDrawCount == 1 && mTapInit) {
				mFaceP1.spriteName = "tx_tuto_navichara";
				mFaceP1.MakePixelPerfect();
			}

			if(mMsgDrawCount == mMsgDrawMaxCount){
				SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE2));
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE2:
			// The mask hides when the third message (count 2) appears.
			if(mMsgDrawCount == 2 && mTapInit) {
				mP2Mask.SetActive(false);
			}
			if(mMsgDrawCount == mMsgDrawMaxCount){
				SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE3));
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE3:
			if(mMsgDrawCount == mMsgDrawMaxCount){
				// PAGE3 has no text, so the card buttons are polled from its first frame.
				CheckP3Tap();
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE4:
			if(mMsgDrawCount == mMsgDrawMaxCount){
				SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE5));
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE5:
			if(mMsgDrawCount == mMsgDrawMaxCount){
				// PAGE5 goes straight to PAGE7; PAGE6 is shown later, from PAGE_ADD4.
				SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE7));
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE6:
			// The picture swaps when the second message appears.
			if(mMsgDrawCount == 1 && mTapInit) {
				mP6Pic1Obj.SetActive(false);
				mP6Pic2Obj.SetActive(true);
			}

			// SetWait hides the page first; the battle is then unpaused and players and enemies
			// restarted, and CheckWaitPage's PAGE6 branch ends this phase when two purple enemies
			// have fallen.
			if(mMsgDrawCount == mMsgDrawMaxCount){
				SetWait();
				mBattleManager.SetGameMoveStopFlag(false);
				PlayerAutoStart();
				EnemyAutoStart();
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE7:
			if(mMsgDrawCount == 1 && mTapInit) {
				mFaceP7.spriteName = "tx_tuto_navichara2";
				mFaceP7.MakePixelPerfect();
			}
			// Only enemies restart here; players start in CheckWaitPage once an enemy is
			// hit-enabled.
			if(mMsgDrawCount == mMsgDrawMaxCount){
				SetWait();
				mBattleManager.SetGameMoveStopFlag(false);
				//敵を見やすいように左に再配置
				for(int i=0; i<mBattleManager.GetEnemyCount();i++){
					Vector2 pos = mBattleManager.GetEnemyUnit(i).GetNowPosition();
					pos.x = pos.x - 250f;
					mBattleManager.GetEnemyUnit(i).SetNowPosition(pos);
				}
				EnemyAutoStart();

				// Snapshot taken after the shift; the PAGE7 wait branch freezes all units the
				// first time the score differs from it.
				mEnemyScore = mBattleManager.GetEnemyScoreManager().GetScore();
				mUnitMoveWait = false;
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE8:
			if(mMsgDrawCount == mMsgDrawMaxCount){
				SetWait();
				UnitAllWait();
				// State becomes PAGE9 without drawing it; with mWaitFlag set and mTapSlideFlag
				// false, CheckWaitPage draws PAGE9 and its masks later in this same frame.
				mState = eTUTRIAL_STATE.eSTATE_PAGE9;
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE9:
			// PAGE9 has two modes: with mWaitFlag false it loops the hand guide and takes the
			// drag, and after a good drop SetWait hands it to CheckWaitPage.
			MoveHandUpdate();
			CheckTouchSlide();
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE10:
			// Runs on entry with no tap: moves the PAGE_ADD1 mask over unit 0's UI position and
			// goes to PAGE_ADD1.
			Vector2 tutoVec = mBattleManager.GetPlayerUnit(0).GetNowPosition();
			Vector3 tutoPos = SetPosition(tutoVec.x,tutoVec.y);
			tutoPos.z = -1;
			mPAdd1Mask.transform.localPosition = tutoPos;
			SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE_ADD1));
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE11:
			if(mMsgDrawCount == mMsgDrawMaxCount){
				// After PAGE11's text comes the card 4 button page.
				SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE_ADD5));
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE12:
			if(mMsgDrawCount == mMsgDrawMaxCount){
				// The PAGE13 masks and hand path are built from current unit positions before the
				// page is shown.
				SetP13Mask();
				SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE13));
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE13:
			// Same two-mode pattern as PAGE9, for dragging unit 1 back to general 0.
			MoveHandUpdate13();
			CheckTouchSlide13();
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE14:
			if(mMsgDrawCount == mMsgDrawMaxCount){
				SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE15));
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE15:
			if(mMsgDrawCount == mMsgDrawMaxCount){
				// After PAGE15's text the battle resumes for everyone and CheckWaitPage waits for
				// general 0 to come within 700 units of boss 0. Bosses get BossAutoStart(false),
				// which calls ResetParam rather than ResetState.
				SetWait();
				mBattleManager.SetGameMoveStopFlag(false);
				PlayerAutoStart();
				EnemyAutoStart();
				BossAutoStart();
			}
			break;
		// PAGE16 is also used as a wait state: PAGE_ADD7 sets mState to PAGE16 with mWaitFlag true
		// and CheckWaitPage handles it, so this case runs only while the page is shown after
		// PAGE15.
		case eTUTRIAL_STATE.eSTATE_PAGE16:
			if(mMsgDrawCount == 1 && mTapInit) {
				mFaceP16.spriteName = "tx_tuto_navichara";
				mFaceP16.MakePixelPerfect();
			}
			if(mMsgDrawCount == mMsgDrawMaxCount){
				SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE_ADD7));
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE17:
			if(mMsgDrawCount == mMsgDrawMaxCount){

				// The page is shown before its skill button is moved over unit 1's current UI
				// position.
				SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE18));
        		Vector2 tutoSkillVec = mBattleManager.GetPlayerUnit(1).GetNowPosition();
				Vector3 tutoSkillPos = SetPosition(tutoSkillVec.x,tutoSkillVec.y);
				tutoSkillPos.z = -1;
				mBattleManager.GetPlayerUnit(1).ForceCalcInitPos();
				mP18Button.gameObject.transform.localPosition = tutoSkillPos;
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE18:
			// Unlike most pages, the button is polled every frame without checking the message
			// count.
			if(mP18Button.IsPush() == true){
				SetWait();
				mBattleManager.SetGameMoveStopFlag(false);
				mSkipBtn.gameObject.SetActive(false);
				EnemyAutoStart();
				// After the forced skill and the range flag on each living enemy, CheckWaitPage
				// waits for the enemy score to reach 0.
				mBattleManager.SetForceSkillID(1);

				for(int cnt = 0; cnt < mBattleManager.GetEnemyCount(); cnt++){
					if(mBattleManager.GetEnemyUnit(cnt).GetHp() > 0){
						mBattleManager.GetEnemyUnit(cnt).SetSkillRangeFlag(true);
					}
				}
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE_ADD1:
			if(mMsgDrawCount == mMsgDrawMaxCount){
				SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE_ADD2));
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE_ADD2:
			if(mMsgDrawCount == 1 && mTapInit) {
				mAdd2UpShadow.SetActive(true);
				mAdd2DownShadow.SetActive(false);
			}
			if(mMsgDrawCount == mMsgDrawMaxCount){
				SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE_ADD3));
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE_ADD3:
			if(mMsgDrawCount == mMsgDrawMaxCount){
				// Starts the second PAGE9 round: mElementAtkFlag switches the drag to unit 4, and
				// clearing mTapSlideFlag makes CheckWaitPage draw PAGE9 again.
				mElementAtkFlag = true;
				mTapSlideFlag = false;
				SetWait();
				UnitAllWait();
				mState = eTUTRIAL_STATE.eSTATE_PAGE9;
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE_ADD4:
			if(mMsgDrawCount == mMsgDrawMaxCount){
				SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE6));
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE_ADD5:
			// No text; the level-up button is polled from the first frame.
			CheckPAdd5Tap();
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE_ADD6:
			if(mMsgDrawCount == mMsgDrawMaxCount){
				// Moves to PAGE12 and places its mask over unit 1.
				SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE12));
        		Vector2 tutoVec2 = mBattleManager.GetPlayerUnit(1).GetNowPosition();
				Vector3 tutoPos2 = SetPosition(tutoVec2.x,tutoVec2.y);
				tutoPos2.z = -1;
				mP12Mask.transform.localPosition = tutoPos2;
			}
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE_ADD7:
			// No text; the summon button is polled from the first frame.
			CheckPAdd7Tap();
			break;
		case eTUTRIAL_STATE.eSTATE_PAGE_END:
			// The first tap after the clear effect turns off the game scene effect; later frames
			// wait for CheckAddWaitAlpha, then tear down and load the next scene the same way
			// SkipUpdate does.
			if(mEndFade == false){
				if(BattleInput.GetTouchDown(0) == true){
					mEndFade = true;
        			mBattleManager.GetGameSceneEffect().SetActive(false);
				}
			}
			else{
				if(mBattleManager.CheckAddWaitAlpha() == true){
					Destroy(mBattleManager.mBattleRoot.gameObject);
					Resources.UnloadUnusedAssets();

					if(dataContainer.QuestInfo.category != Global.QUEST_CATEGORY_TUTORIAL){
						Global.Save_TutorialPhase(Global.TUTORIAL_STATE.BATTLE_END);
						Application.LoadLevel("Tutorial");
					}
					else{
            			BattleData.StoryStartFlag = false;
						BattleData.NextSceneName = "MyPage";
						Application.LoadLevel("BattleEndScene");
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// Summons cards 1 to 4 one at a time. A push on active button i selects card i + 1, summons
	/// it, puts the new unit into tutorial wait and plays the card's press animation; the pushed
	/// button and arrow are then hidden and the next pair shown and reset, and after the last
	/// button PAGE4 follows. A held button keeps the card at 0.9 scale, and a release without a
	/// push tweens it back to 1.
	/// </summary>
	private void CheckP3Tap() {
		for(int i=0;i<mP3ButtonObj.Length;i++) {
			if(mP3ButtonObj[i].activeSelf == true) {
				if(mP3Button[i].IsPush() == true) {
					int nPushNum = i + 1;
					mBattleManager.SetSelectCard(nPushNum);
					// The x term subtracts the panel's x offset, the same offset SetPosition adds
					// back; y steps down 50 per card: card 1 at 100, card 2 at 50, card 3 at 0,
					// card 4 at -50.
					mBattleManager.SummonUnit(-mBattleManager.GetPanelMainTransform().localPosition.x - 360f,100 - i * 50);
					mBattleManager.GetPlayerUnit(nPushNum).TutorialWaitSet();

					if(nPushNum == 1){
						if(mBtnCard1BoxObj && mBtnCard1FaceObj){
							// Press feedback: snap to 0.9, then iTween back to 1 over 0.05
							// seconds; the checks skip it when a card has no collider or face.
							mBtnCard1BoxObj.gameObject.transform.localScale = new Vector3(0.9f,0.9f,1);
							iTween.ScaleTo(mBtnCard1BoxObj.gameObject,iTween.Hash("x",1,"y",1,"time",0.05f));
							mBtnCard1FaceObj.transform.localScale = new Vector3(0.9f,0.9f,1);
							iTween.ScaleTo(mBtnCard1FaceObj,iTween.Hash("x",1,"y",1,"time",0.05f));
						}
					}
					else if(nPushNum == 2){
						if(mBtnCard2BoxObj && mBtnCard2FaceObj){
							mBtnCard2BoxObj.gameObject.transform.localScale = new Vector3(0.9f,0.9f,1);
							iTween.ScaleTo(mBtnCard2BoxObj.gameObject,iTween.Hash("x",1,"y",1,"time",0.05f));
							mBtnCard2FaceObj.transform.localScale = new Vector3(0.9f,0.9f,1);
							iTween.ScaleTo(mBtnCard2FaceObj,iTween.Hash("x",1,"y",1,"time",0.05f));
						}
					}
					else if(nPushNum == 3){
						if(mBtnCard3BoxObj && mBtnCard3FaceObj){
							mBtnCard3BoxObj.gameObject.transform.localScale = new Vector3(0.9f,0.9f,1);
							iTween.ScaleTo(mBtnCard3BoxObj.gameObject,iTween.Hash("x",1,"y",1,"time",0.05f));
							mBtnCard3FaceObj.transform.localScale = new Vector3(0.9f,0.9f,1);
							iTween.ScaleTo(mBtnCard3FaceObj,iTween.Hash("x",1,"y",1,"time",0.05f));
						}
					}
					else if(nPushNum == 4){
						if(mBtnCard4BoxObj && mBtnCard4FaceObj){
							mBtnCard4BoxObj.gameObject.transform.localScale = new Vector3(0.9f,0.9f,1);
							iTween.ScaleTo(mBtnCard4BoxObj.gameObject,iTween.Hash("x",1,"y",1,"time",0.05f));
							mBtnCard4FaceObj.transform.localScale = new Vector3(0.9f,0.9f,1);
							iTween.ScaleTo(mBtnCard4FaceObj,iTween.Hash("x",1,"y",1,"time",0.05f));
						}
					}

					// Example with four buttons: pushing button 1 (card 2) hides pair 1 and shows
					// pair 2; pushing button 3 gives nPushNum 4, which is not below 4, so PAGE4 is
					// drawn.
					if(nPushNum < mP3ButtonObj.Length){
						mP3ButtonObj[i].SetActive(false);
						mP3ArrowObj[i].SetActive(false);
						mP3Button[i].ReSet();
						mP3ButtonObj[nPushNum].SetActive(true);
						mP3ArrowObj[nPushNum].SetActive(true);
						// The newly shown button is reset before the loop reaches it later in this
						// same pass.
						mP3Button[nPushNum].ReSet();
					}
					else{
						SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE4));
					}
				}
				else if(mP3Button[i].IsPressed() == true) {
					int nPushNum = i + 1;
					if(nPushNum == 1){
						if(mBtnCard1BoxObj && mBtnCard1FaceObj){
							mBtnCard1BoxObj.gameObject.transform.localScale = new Vector3(0.9f,0.9f,1);
							mBtnCard1FaceObj.transform.localScale = new Vector3(0.9f,0.9f,1);
						}
					}
					else if(nPushNum == 2){
						if(mBtnCard2BoxObj && mBtnCard2FaceObj){
							mBtnCard2BoxObj.gameObject.transform.localScale = new Vector3(0.9f,0.9f,1);
							mBtnCard2FaceObj.transform.localScale = new Vector3(0.9f,0.9f,1);
						}
					}
					else if(nPushNum == 3){
						if(mBtnCard3BoxObj && mBtnCard3FaceObj){
							mBtnCard3BoxObj.gameObject.transform.localScale = new Vector3(0.9f,0.9f,1);
							mBtnCard3FaceObj.transform.localScale = new Vector3(0.9f,0.9f,1);
						}
					}
					else if(nPushNum == 4){
						if(mBtnCard4BoxObj && mBtnCard4FaceObj){
							mBtnCard4BoxObj.gameObject.transform.localScale = new Vector3(0.9f,0.9f,1);
							mBtnCard4FaceObj.transform.localScale = new Vector3(0.9f,0.9f,1);
						}
					}
				}
				else if(mP3Button[i].IsNonPush() == true) {
					int nPushNum = i + 1;
					if(nPushNum == 1){
						if(mBtnCard1BoxObj && mBtnCard1FaceObj){
							iTween.ScaleTo(mBtnCard1BoxObj.gameObject,iTween.Hash("x",1,"y",1,"time",0.05f));
							iTween.ScaleTo(mBtnCard1FaceObj,iTween.Hash("x",1,"y",1,"time",0.05f));
						}
					}
					else if(nPushNum == 2){
						if(mBtnCard2BoxObj && mBtnCard2FaceObj){
							iTween.ScaleTo(mBtnCard2BoxObj.gameObject,iTween.Hash("x",1,"y",1,"time",0.05f));
							iTween.ScaleTo(mBtnCard2FaceObj,iTween.Hash("x",1,"y",1,"time",0.05f));
						}
					}
					else if(nPushNum == 3){
						if(mBtnCard3BoxObj && mBtnCard3FaceObj){
							iTween.ScaleTo(mBtnCard3BoxObj.gameObject,iTween.Hash("x",1,"y",1,"time",0.05f));
							iTween.ScaleTo(mBtnCard3FaceObj,iTween.Hash("x",1,"y",1,"time",0.05f));
						}
					}
					else if(nPushNum == 4){
						if(mBtnCard4BoxObj && mBtnCard4FaceObj){
							iTween.ScaleTo(mBtnCard4BoxObj.gameObject,iTween.Hash("x",1,"y",1,"time",0.05f));
							iTween.ScaleTo(mBtnCard4FaceObj,iTween.Hash("x",1,"y",1,"time",0.05f));
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Hands control from CheckTapNext to CheckWaitPage: sets mWaitFlag, clears the message
	/// counters and hides every page and the background. It does not unpause the battle; callers
	/// that want units to move call SetGameMoveStopFlag(false) themselves.
	/// </summary>
	public void SetWait() {
		mWaitFlag = true;
		mMsgDrawCount = 0;
		mMsgDrawMaxCount = 0;

		for(int i=0;i<mPageObj.Length;i++) {
			if(mPageObj[i] != null) {
				mPageObj[i].SetActive(false);
			}
		}

        mBgObj.SetActive(false);
	}

	public bool IsWait() {
		return mWaitFlag;
	}

	/// <summary>
	/// One-time setup once the map, the general, the scene effect and game-start init all report
	/// ready; mMapInitFlag keeps it from running again. It shows PAGE1, summons card 0 as unit 0,
	/// stops the timer, disables the HUD and card colliders, pauses the battle and, for the
	/// tutorial quest category only, shows the skip button.
	/// </summary>
	private void CheckMapInit() {
		if(mMapInitFlag == false && mBattleManager.GetMapCreatedFlag() == true && mBattleManager.GetGeneralSetFlag() == true && mBattleManager.GetGameSceneEffect().IsEndFlag() == true && mBattleManager.IsGameStartInitEnd() == true){

			SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE1));

			SetP1Mask();

			mBattleManager.SetSelectCard(0);
			Vector3 vSummonPosition =  mBattleManager.GetPanelMainTransform().localPosition;
			mBattleManager.SummonUnit(-vSummonPosition.x - 200f,0);
			mBattleManager.GetTimerManager().TimerStop();
			mBattleManager.GetPlayerUnit(0).TutorialWaitSet();

			mBtnMenuBoxObj = GameObject.Find("Button_Menu").GetComponent<BoxCollider>();
			mBtnQuickBoxObj = GameObject.Find("Button_Quick").GetComponent<BoxCollider>();
			mBtnAutoBoxObj = GameObject.Find("Button_Auto").GetComponent<BoxCollider>();
			mBtnLvBoxObj = GameObject.Find("Button_Lv").GetComponent<BoxCollider>();

			// Card slots 0 to 4 are kept for the press animations; slot i is the card summoned as
			// unit i.
			mBtnCard0BoxObj = mBattleManager.mPlayerCard[0].transform.gameObject.GetComponent<BoxCollider>();
			mBtnCard1BoxObj = mBattleManager.mPlayerCard[1].transform.gameObject.GetComponent<BoxCollider>();
			mBtnCard2BoxObj = mBattleManager.mPlayerCard[2].transform.gameObject.GetComponent<BoxCollider>();
			mBtnCard3BoxObj = mBattleManager.mPlayerCard[3].transform.gameObject.GetComponent<BoxCollider>();
			mBtnCard4BoxObj = mBattleManager.mPlayerCard[4].transform.gameObject.GetComponent<BoxCollider>();

			mBtnCard0FaceObj = mBattleManager.mPlayerCard[0].mCardChr;
			mBtnCard1FaceObj = mBattleManager.mPlayerCard[1].mCardChr;
			mBtnCard2FaceObj = mBattleManager.mPlayerCard[2].mCardChr;
			mBtnCard3FaceObj = mBattleManager.mPlayerCard[3].mCardChr;
			mBtnCard4FaceObj = mBattleManager.mPlayerCard[4].mCardChr;

			if(mBtnMenuBoxObj){
				mBtnMenuBoxObj.enabled = false;
			}
			if(mBtnQuickBoxObj){
				mBtnQuickBoxObj.enabled = false;
			}
			if(mBtnAutoBoxObj){
				mBtnAutoBoxObj.enabled = false;
			}
			if(mBtnLvBoxObj){
				mBtnLvBoxObj.enabled = false;
			}
			if(mBtnCard0BoxObj){
				mBtnCard0BoxObj.enabled = false;
			}
			if(mBtnCard1BoxObj){
				mBtnCard1BoxObj.enabled = false;
			}
			if(mBtnCard2BoxObj){
				mBtnCard2BoxObj.enabled = false;
			}
			if(mBtnCard3BoxObj){
				mBtnCard3BoxObj.enabled = false;
			}
			if(mBtnCard4BoxObj){
				mBtnCard4BoxObj.enabled = false;
			}

			// The battle stays paused until a page calls SetGameMoveStopFlag(false).
			mBattleManager.SetGameMoveStopFlag(true);

			if(dataContainer.QuestInfo.category == Global.QUEST_CATEGORY_TUTORIAL){
				mSkipBtn.gameObject.SetActive(true);
			}

			mMapInitFlag = true;
		}
	}

	/// <summary>
	/// Restarts player units 0 to 4 with ResetState; the count is fixed at five and, unlike the
	/// enemy version, units without HP are not skipped.
	/// </summary>
	private void PlayerAutoStart() {
		for(int i=0; i < 5;i++){
			mBattleManager.GetPlayerUnit(i).ResetState();/*automodeをONにして追いかけて攻撃を開始する*/
		}
	}
	/// <summary>
	/// Restarts each enemy that still has HP.
	/// </summary>
	private void EnemyAutoStart() {
		for(int i=0;i<mBattleManager.GetEnemyCount();i++) {
			if(mBattleManager.GetEnemyUnit(i).GetHp() > 0){
				mBattleManager.GetEnemyUnit(i).ResetState();/*automodeをONにして追いかけて攻撃を開始する*/
			}
		}
	}
	/// <summary>
	/// false calls ResetParam on every boss and true calls ResetState; PAGE15 uses the default and
	/// PAGE_ADD7 passes true.
	/// </summary>
	private void BossAutoStart(bool bState = false) {
		for(int i=0;i<mBattleManager.GetBossCount();i++) {
			if(bState == false){
				mBattleManager.GetBossUnit(i).ResetParam();
			}
			else{
				mBattleManager.GetBossUnit(i).ResetState();/*automodeをONにして追いかけて攻撃を開始する*/
			}
		}
	}
	/// <summary>
	/// Runs while mWaitFlag is true and turns battle events into the next page. Each branch polls
	/// one condition for the current state and, when it is met, usually pauses the game, freezes
	/// units with UnitAllWait and calls SetDrawPageInit, which clears mWaitFlag and returns control
	/// to CheckTapNext.
	/// </summary>
	private void CheckWaitPage() {
		if(mWaitFlag == true) {
			if(mState == eTUTRIAL_STATE.eSTATE_PAGE6) {
				// Counts purple enemies with no HP, whenever they fell.
				int nPurpleKoCount = 0;
				for(int i=0;i<mBattleManager.GetEnemyCount();i++) {
					if(mBattleManager.GetEnemyUnit(i).GetElementType() == eELEMENT_TYPE.ePURPLE && mBattleManager.GetEnemyUnit(i).GetHp() <= 0) {
						nPurpleKoCount++;
					}
				}
				if(nPurpleKoCount >= 2) {			//パープルを２体倒した
					UnitAllWait();
					mBattleManager.SetGameMoveStopFlag(true);
					SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE11));
				}
			}
			else if(mState == eTUTRIAL_STATE.eSTATE_PAGE7) {
				// Player units start once any enemy is hit-enabled, after the leftward shift made
				// on PAGE7.
				if(mPlayerAutoFlag == false && mBattleManager.GetEnemyHitEnableCount() > 0) {
					PlayerAutoStart();
					mPlayerAutoFlag = true;
				}
				// The first change to the enemy score freezes all units, once.
				if(mEnemyScore != mBattleManager.GetEnemyScoreManager().GetScore() && mUnitMoveWait == false) {
					UnitAllWait();
					mUnitMoveWait = true;
				}

				// Both the Yuni and SP score managers must be above 0 to move on to PAGE8.
				if(mBattleManager.GetYuniScoreManager().GetScore() > 0 && mBattleManager.GetSpScoreManager().GetScore() > 0) {
					mBattleManager.SetGameMoveStopFlag(true);
					SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE8));
				}
			}
			else if(mState == eTUTRIAL_STATE.eSTATE_PAGE9) {	//倒すまで特定の行動を続ける
				// First check of each round: draw PAGE9 and build the masks and hand path;
				// SetDrawPageInit clears mWaitFlag, so this branch runs once until a drop calls
				// SetWait.
				if(mTapSlideFlag == false){
					//チュートリアルをページに表示
					SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE9));
					//英雄とレッドの座標にタップ説明用エフェクトを表示する
					SetP9Mask();
					mEnemyScore = mBattleManager.GetEnemyScoreManager().GetScore();
				}
				else if(mElementAtkFlag == false){
					// The first round ends when unit 0 falls, leading to PAGE10.
					if(mBattleManager.GetPlayerUnit(0).GetHp() <= 0){
						UnitAllWait();
						mBattleManager.SetGameMoveStopFlag(true);
						SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE10));
					}
				}
				else {
					// The second round ends when the red enemy picked by SetP9Mask has no HP;
					// PAGE_ADD4 is then shown with its mask over unit 4.
					if(mBattleManager.GetEnemyUnit(mTargetRedEnemyID).GetHp() <= 0){
						UnitAllWait();
						mBattleManager.SetGameMoveStopFlag(true);
						SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE_ADD4));
						Vector2 tutoVec = mBattleManager.GetPlayerUnit(4).GetNowPosition();
						Vector3 tutoPos = SetPosition(tutoVec.x,tutoVec.y);
						tutoPos.z = -1;
						mPAdd4Mask.transform.localPosition = tutoPos;
					}
				}
			}
			else if(mState == eTUTRIAL_STATE.eSTATE_PAGE13) {
				// Exact equality: unit 1 must be back to full HP. PAGE14 is passed over and PAGE15
				// follows.
				if(mBattleManager.GetPlayerUnit(1).GetHp() == mBattleManager.GetPlayerUnit(1).GetMaxHp()){
					mBattleManager.SetGameMoveStopFlag(true);
					UnitAllWait();
					SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE15));
				}
			}
			else if(mState == eTUTRIAL_STATE.eSTATE_PAGE15) {
				Vector2 unitPos = mBattleManager.GetGeneralUnit(0).GetNowPosition();
				Vector2 bossPos = mBattleManager.GetBossUnit(0).GetNowPosition();
				if(Vector2.Distance(unitPos,bossPos) <= 700f){
					mBattleManager.SetGameMoveStopFlag(true);
					UnitAllWait();
					SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE16));
				}
			}
			else if(mState == eTUTRIAL_STATE.eSTATE_PAGE16) {
				// Example: with max HP 1000 this acts once boss HP is below 500.
				if(mBattleManager.GetBossUnit(0).GetHp() < (mBattleManager.GetBossUnit(0).GetMaxHp()/2)){
					// Called every frame the boss stays under half until IsBattleSkillLimit(1)
					// returns true, and only then does PAGE17 show.
					mBattleManager.AddSkillPoint(1);
					if(mBattleManager.IsBattleSkillLimit(1) == true){
						mBattleManager.SetGameMoveStopFlag(true);
						UnitAllWait();
            			SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE17));
					}
				}
			}
			else if(mState == eTUTRIAL_STATE.eSTATE_PAGE18) {
				if(mBattleManager.GetEnemyScoreManager().GetScore() == 0){
					mBossEndCount++;
					// mBossEndCount counts frames with enemy score 0 and is not reset when the
					// score rises; at 60 frames per second reaching 60 takes about one second.
					if(mBossEndCount >= 60){
						mBattleManager.SetClearOnlyEffect();
						// mWaitFlag is cleared and the state set directly, without
						// SetDrawPageInit, so no page is drawn; PAGE_END in CheckTapNext then
						// waits for a tap.
						mWaitFlag = false;
						mState = eTUTRIAL_STATE.eSTATE_PAGE_END;
					}
				}
			}
		}
	}

	/// <summary>
	/// Freezes units through ContinueSelectWait: players and enemies only while they have HP,
	/// bosses always.
	/// </summary>
	private void UnitAllWait() {
		for(int i=0;i<mBattleManager.GetPlayerCount();i++) {
			if(mBattleManager.GetPlayerUnit(i).GetHp() > 0){
				mBattleManager.GetPlayerUnit(i).ContinueSelectWait();
			}
		}
		for(int i=0;i<mBattleManager.GetEnemyCount();i++) {
			if(mBattleManager.GetEnemyUnit(i).GetHp() > 0){
				mBattleManager.GetEnemyUnit(i).ContinueSelectWait();
			}
		}
		for(int i=0;i<mBattleManager.GetBossCount();i++) {
			mBattleManager.GetBossUnit(i).ContinueSelectWait();
		}
	}

	/// <summary>
	/// Places the PAGE1 mask over general 0; every mask in this class gets z = -1.
	/// </summary>
	private void SetP1Mask(){
		Vector2 unitPos = mBattleManager.GetGeneralUnit(0).GetNowPosition();
		Vector3 tutoPos = SetPosition(unitPos.x,unitPos.y);
		tutoPos.z = -1;
		mP1Mask.transform.localPosition = tutoPos;
	}

	/// <summary>
	/// Builds the PAGE9 guide. The start mask goes on unit 0, or on unit 4 in the second round; the
	/// end mask goes on a hit-enabled red enemy, whose ID becomes both the drag target and the
	/// round's target. If several red enemies qualify, the last in the list wins; if none does, the
	/// end position and the IDs keep their earlier values.
	/// </summary>
	private void SetP9Mask(){
		Vector2 unitPos = mBattleManager.GetPlayerUnit(0).GetNowPosition();
		if(mElementAtkFlag == true){
			unitPos = mBattleManager.GetPlayerUnit(4).GetNowPosition();
		}
		Vector3 tutoPos = SetPosition(unitPos.x,unitPos.y);
		tutoPos.z = -1;
		mP9UnitTapS.transform.localPosition = tutoPos;

		mHandStartPos = tutoPos;
		// Restarts the hand loop at phase 0 with the press animation from its beginning.
		mHandAnim.Play("tuto_hand_on", -1, 0f);
		mHandWaitState = 0;
		mP9Hand.transform.localPosition = mP9HandBasePos;

		for(int i=0;i<mBattleManager.GetEnemyHitEnableCount();i++) {
			int nID = mBattleManager.GetEnemyHitEnableID(i);
			if(mBattleManager.GetEnemyUnit(nID).GetElementType() == eELEMENT_TYPE.eRED){
				mTargetRedEnemyID = nID;
				unitPos = mBattleManager.GetEnemyUnit(nID).GetNowPosition();
				Vector3 tutoPos1 = SetPosition(unitPos.x,unitPos.y);
				tutoPos1.z = -1;
				mP9UnitTapE.transform.localPosition = tutoPos1;

				mHandEndPos = tutoPos1;
				mLoackEnemyID = nID;
			}
		}

		// Example: a unit at UI (-200, 50) and an enemy at (100, 150) give an offset of (300,
		// 100); with the hand at (-180, 20) the path ends at (120, 120) and mHandDir is about
		// (0.95, 0.32).
		Vector2 handBaseVec = new Vector2(mHandEndPos.x-mHandStartPos.x,mHandEndPos.y-mHandStartPos.y);

		mHandStartPos = mP9Hand.transform.localPosition;
		mHandEndPos = mHandStartPos;
		mHandEndPos.x += handBaseVec.x;
		mHandEndPos.y += handBaseVec.y;
		mHandDir = handBaseVec;
		mHandDir.Normalize();
		mHandWaitState = 0;
	}

	/// <summary>
	/// Builds the PAGE13 guide the same way: start mask on unit 1, end mask on general 0, and a
	/// hand path with that offset starting from mP13Hand's current position. Unlike SetP9Mask it
	/// neither moves the hand to a base position nor restarts its animation.
	/// </summary>
	private void SetP13Mask(){
		Vector2 unitPos = mBattleManager.GetPlayerUnit(1).GetNowPosition();
		Vector3 tutoPos = SetPosition(unitPos.x,unitPos.y);
		tutoPos.z = -1;
		mP13UnitTapS.transform.localPosition = tutoPos;
		mHandStartPos = tutoPos;

		unitPos = mBattleManager.GetGeneralUnit(0).GetNowPosition();
		Vector3 tutoPos1 = SetPosition(unitPos.x,unitPos.y);
		tutoPos1.z = -1;
		mP13UnitTapE.transform.localPosition = tutoPos1;
		mHandEndPos = tutoPos1;

		Vector2 handBaseVec = new Vector2(mHandEndPos.x-mHandStartPos.x,mHandEndPos.y-mHandStartPos.y);

		mHandStartPos = mP13Hand.transform.localPosition;
		mHandEndPos = mHandStartPos;
		mHandEndPos.x += handBaseVec.x;
		mHandEndPos.y += handBaseVec.y;
		mHandDir = handBaseVec;
		mHandDir.Normalize();
		mHandWaitState = 0;
	}

	/// <summary>
	/// Converts a battle position to UI local space: add the main panel's local offset, then scale
	/// by PIXCELL_VALUE. Example: battle (100, 50) with the panel at (-300, 0) gives (-200, 50),
	/// then about (-231.9, 58.0). z is left at 0 for callers to set.
	/// </summary>
	private Vector3 SetPosition(float pos_x,float pos_y) {
		const float PIXCELL_VALUE = 1.1594203f;		//1ピクセルの値
		Vector3 vec =  new Vector3();
		vec.x = pos_x + mBattleManager.GetPanelMainTransform().localPosition.x;
		vec.y = pos_y + mBattleManager.GetPanelMainTransform().localPosition.y;
		vec.x = vec.x * PIXCELL_VALUE;
		vec.y = vec.y * PIXCELL_VALUE;
		return vec;
	}

	/// <summary>
	/// The PAGE9 drag has two phases, tracked by mTapSlideFlag. A touch-down inside mBoxTapS
	/// selects the acting unit (0, or 4 once mElementAtkFlag is set), and while the finger is held
	/// the arrow is drawn from that unit to the finger each frame. A release inside mBoxTapE clears
	/// the unit and points it at mLoackEnemyID at that enemy's position, hands over with SetWait,
	/// resets the other units and restarts enemies; a release anywhere else deselects and allows
	/// another try.
	/// </summary>
	private void CheckTouchSlide() {
		if(mTapSlideFlag == false){
			// Keeps any arrow hidden until a valid drag starts.
			mTouchManager.OffDrawArrow();
			if(BattleInput.GetTouchDown(0)){
				Vector3 touchpos = new Vector3(BattleInput.GetPositionX(0),BattleInput.GetPositionY(0),0);
				// Touch positions are screen pixels, so the ray comes from the UI camera and is
				// tested against this one collider only.
				mBoxRay = mUiCamera.ScreenPointToRay(touchpos);
				RaycastHit outCol = new RaycastHit();
				if (mBoxTapS.Raycast(mBoxRay, out outCol, Mathf.Infinity))
				{
					if(mElementAtkFlag == false){
						mBattleManager.GetPlayerUnit(0).TutorialSetSelect(true);
						mBattleManager.GetPlayerUnit(4).TutorialSetSelect(false);
					}
					else{
						mBattleManager.GetPlayerUnit(0).TutorialSetSelect(false);
						mBattleManager.GetPlayerUnit(4).TutorialSetSelect(true);
					}
					mTapSlideFlag = true;
				}
			}
		}
		else if(mTapSlideFlag == true){
			Vector2 plPos;
			float fOfffsetY;
			if(mElementAtkFlag == false){
				sArmyParam pGenaralParam = mBattleManager.GetPlayerUnit(0).GetArmyParam();
				fOfffsetY = pGenaralParam.paramSummonEffOffsetY;
				plPos = mBattleManager.GetPlayerUnit(0).GetNowPosition();
			}
			else{
				fOfffsetY = mBattleManager.GetPlayerUnit(4).GetArmyParam().paramSummonEffOffsetY;
				plPos = mBattleManager.GetPlayerUnit(4).GetNowPosition();
			}
			Vector2 tPos = mTouchManager.GetTouchPos();
			// The Y offset from the unit's army parameters is passed to SetDrawArrow along with
			// the unit and touch positions.
			mTouchManager.SetDrawArrow(plPos,tPos,fOfffsetY);

			if(BattleInput.GetTouchUp(0)){
				Vector3 touchpos = new Vector3(BattleInput.GetPositionX(0),BattleInput.GetPositionY(0),0);
				mBoxRay = mUiCamera.ScreenPointToRay(touchpos);
				RaycastHit outCol = new RaycastHit();
				if (mBoxTapE.Raycast(mBoxRay, out outCol, Mathf.Infinity))
				{
					// The target point is the locked enemy's battle position at the moment of
					// release.
					Vector2 selVec = mBattleManager.GetEnemyUnit(mLoackEnemyID).GetNowPosition();
					if(mElementAtkFlag == false){
						mBattleManager.GetPlayerUnit(0).TutorialSetSelect(false);
						mBattleManager.GetPlayerUnit(0).ResetState();/*自キャラclearして*/
						mBattleManager.GetPlayerUnit(0).IsSelectObject(mLoackEnemyID, -1);/*敵をAIにセットする*/
						mBattleManager.GetPlayerUnit(0).SetSelectPoint(selVec.x,selVec.y);
					}
					else{
						mBattleManager.GetPlayerUnit(4).TutorialSetSelect(false);
						mBattleManager.GetPlayerUnit(4).ResetState();/*自キャラclearして*/
						mBattleManager.GetPlayerUnit(4).IsSelectObject(mLoackEnemyID, -1);/*敵をAIにセットする*/
						mBattleManager.GetPlayerUnit(4).SetSelectPoint(selVec.x,selVec.y);
					}
					SetWait();
					// Unit 4 is reset here only when it was not the unit given the order above,
					// so its select point is kept.
					mBattleManager.GetPlayerUnit(1).ResetState();/*自キャラclearして*/
					mBattleManager.GetPlayerUnit(2).ResetState();/*自キャラclearして*/
					mBattleManager.GetPlayerUnit(3).ResetState();/*自キャラclearして*/
					if(mElementAtkFlag == false){
						mBattleManager.GetPlayerUnit(4).ResetState();/*自キャラclearして*/
					}
					EnemyAutoStart();/*動き出す*/
					mTouchManager.OffDrawArrow();
				}
				else{
					mTouchManager.OffDrawArrow();
					// After a failed drop the next touch-down must start inside mBoxTapS again.
					mTapSlideFlag = false;
					if(mElementAtkFlag == false){
						mBattleManager.GetPlayerUnit(0).TutorialSetSelect(false);
					}
					else{
						mBattleManager.GetPlayerUnit(4).TutorialSetSelect(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// The PAGE13 drag for unit 1 has the same phases as CheckTouchSlide. A good drop sends unit 1,
	/// with no enemy target (-1, -1), to general 0's position and calls SetRecoveryMode there;
	/// unlike the PAGE9 drop it also unpauses the battle and resets units 2 to 4.
	/// </summary>
	private void CheckTouchSlide13() {
		if(mTapSlideFlag13 == false){
			if(BattleInput.GetTouchDown(0)){
				Vector3 touchpos = new Vector3(BattleInput.GetPositionX(0),BattleInput.GetPositionY(0),0);
				mBoxRay = mUiCamera.ScreenPointToRay(touchpos);
				RaycastHit outCol = new RaycastHit();
				if (mBoxTap13S.Raycast(mBoxRay, out outCol, Mathf.Infinity))
				{
					mBattleManager.GetPlayerUnit(1).TutorialSetSelect(true);
					mTapSlideFlag13 = true;
				}
			}
		}
		else if(mTapSlideFlag13 == true){
			sArmyParam pGenaralParam = mBattleManager.GetPlayerUnit(1).GetArmyParam();
			float fOfffsetY = pGenaralParam.paramSummonEffOffsetY;
			Vector2 plPos = mBattleManager.GetPlayerUnit(1).GetNowPosition();
			Vector2 tPos = mTouchManager.GetTouchPos();
			mTouchManager.SetDrawArrow(plPos,tPos,fOfffsetY);
			if(BattleInput.GetTouchUp(0)){
				Vector3 touchpos = new Vector3(BattleInput.GetPositionX(0),BattleInput.GetPositionY(0),0);
				mBoxRay = mUiCamera.ScreenPointToRay(touchpos);
				RaycastHit outCol = new RaycastHit();
				if (mBoxTap13E.Raycast(mBoxRay, out outCol, Mathf.Infinity))
				{
					Vector2 selVec = mBattleManager.GetGeneralUnit(0).GetNowPosition();
					mBattleManager.GetPlayerUnit(1).ResetState();/*自キャラclearして*/
					mBattleManager.GetPlayerUnit(1).IsSelectObject(-1, -1);
					mBattleManager.GetPlayerUnit(1).SetSelectPoint(selVec.x,selVec.y);
					mBattleManager.GetPlayerUnit(1).SetRecoveryMode(selVec.x,selVec.y);

					SetWait();
					mBattleManager.SetGameMoveStopFlag(false);
					mBattleManager.GetPlayerUnit(2).ResetState();/*自キャラclearして*/
					mBattleManager.GetPlayerUnit(3).ResetState();/*自キャラclearして*/
					mBattleManager.GetPlayerUnit(4).ResetState();/*自キャラclearして*/
					EnemyAutoStart();/*動き出す*/
					mTouchManager.OffDrawArrow();
				}
				else{
					mTouchManager.OffDrawArrow();
					mTapSlideFlag13 = false;
					mBattleManager.GetPlayerUnit(1).TutorialSetSelect(false);
				}
			}
		}
	}


	/// <summary>
	/// The hand moves 10 UI units per frame in phase 1.
	/// </summary>
	private const float HAND_SPEED = (10.0f);
	/// <summary>
	/// (10 + 1) * (10 + 1) = 121, compared with FastDistance to decide that the hand has reached
	/// mHandEndPos.
	/// </summary>
	private const float HAND_SPEED_LEN = ((HAND_SPEED+1)*(HAND_SPEED+1));

	/// <summary>
	/// Loops the PAGE9 hand. Phase 0 waits for the current animation's normalizedTime to reach 1,
	/// then plays tuto_hand; phase 1 steps the hand along mHandDir; phase 2 waits for tuto_hand_off
	/// to finish, then replays tuto_hand_on and puts the hand back at mHandStartPos. The loop
	/// repeats until the page changes.
	/// </summary>
	private void MoveHandUpdate() {
		AnimatorStateInfo ASInfo;
		switch(mHandWaitState){
		case 0:
			ASInfo = mHandAnim.GetCurrentAnimatorStateInfo(0);
			if(ASInfo.normalizedTime >= 1.0f ){
				mHandAnim.Play("tuto_hand", -1, 0f);
				mHandWaitState++;
			}
			break;
		case 1:
			Vector3 pos = mP9Hand.transform.localPosition;
			pos.x += mHandDir.x * HAND_SPEED;
			pos.y += mHandDir.y * HAND_SPEED;
			// Snaps to the exact end within the threshold, so the final step cannot carry the hand
			// past it.
			if(CollisionUtil.FastDistance(mHandEndPos,pos) <= HAND_SPEED_LEN){
				pos = mHandEndPos;
				mHandAnim.Play("tuto_hand_off", -1, 0f);
				mHandWaitState++;
			}
			mP9Hand.transform.localPosition = pos;
			break;
		case 2:
			ASInfo = mHandAnim.GetCurrentAnimatorStateInfo(0);
			if(ASInfo.normalizedTime >= 1.0f ){
				mHandAnim.Play("tuto_hand_on", -1, 0f);
				mHandWaitState = 0;
				mP9Hand.transform.localPosition = mHandStartPos;
			}
			break;
		}
	}

	/// <summary>
	/// Same three-phase loop for mP13Hand and mHandAnim13, on the path built by SetP13Mask.
	/// </summary>
	private void MoveHandUpdate13() {
		AnimatorStateInfo ASInfo;
		switch(mHandWaitState){
		case 0:
			ASInfo = mHandAnim13.GetCurrentAnimatorStateInfo(0);
			if(ASInfo.normalizedTime >= 1.0f ){
				mHandAnim13.Play("tuto_hand", -1, 0f);
				mHandWaitState++;
			}
			break;
		case 1:
			Vector3 pos = mP13Hand.transform.localPosition;
			pos.x += mHandDir.x * HAND_SPEED;
			pos.y += mHandDir.y * HAND_SPEED;
			if(CollisionUtil.FastDistance(mHandEndPos,pos) <= HAND_SPEED_LEN){
				pos = mHandEndPos;
				mHandAnim13.Play("tuto_hand_off", -1, 0f);
				mHandWaitState++;
			}
			mP13Hand.transform.localPosition = pos;
			break;
		case 2:
			ASInfo = mHandAnim13.GetCurrentAnimatorStateInfo(0);
			if(ASInfo.normalizedTime >= 1.0f ){
				mHandAnim13.Play("tuto_hand_on", -1, 0f);
				mHandWaitState = 0;
				mP13Hand.transform.localPosition = mHandStartPos;
			}
			break;
		}
	}

	/// <summary>
	/// Polls the PAGE_ADD5 button. A push selects card 4, calls SetUnitLevelUp(4), plays the card's
	/// press animation, a sound and a UI particle at the button, and moves to PAGE_ADD6. Holding
	/// and releasing only change card 4's scale, as in CheckP3Tap.
	/// </summary>
	private void CheckPAdd5Tap() {
		if(mPAdd5Button.IsPush() == true){
			mBattleManager.SetSelectCard(4);
			mBattleManager.SetUnitLevelUp(4);

			if(mBtnCard4BoxObj && mBtnCard4FaceObj){
				mBtnCard4BoxObj.gameObject.transform.localScale = new Vector3(0.9f,0.9f,1);
				iTween.ScaleTo(mBtnCard4BoxObj.gameObject,iTween.Hash("x",1,"y",1,"time",0.05f));
				mBtnCard4FaceObj.transform.localScale = new Vector3(0.9f,0.9f,1);
				iTween.ScaleTo(mBtnCard4FaceObj,iTween.Hash("x",1,"y",1,"time",0.05f));
			}

			mBattleManager.GetAudioManager().PlaySe(10);
			mBattleManager.GetEffectManager().OneShotUIParticle (3, mPAdd5Button.gameObject.transform.localPosition.x, mPAdd5Button.gameObject.transform.localPosition.y, false);

			SetDrawPageInit((int)(eTUTRIAL_STATE.eSTATE_PAGE_ADD6));
		}
		else if(mPAdd5Button.IsPressed() == true) {
			if(mBtnCard4BoxObj && mBtnCard4FaceObj){
				mBtnCard4BoxObj.gameObject.transform.localScale = new Vector3(0.9f,0.9f,1);
				mBtnCard4FaceObj.transform.localScale = new Vector3(0.9f,0.9f,1);
			}
		}
		else if(mPAdd5Button.IsNonPush() == true) {
			if(mBtnCard4BoxObj && mBtnCard4FaceObj){
				iTween.ScaleTo(mBtnCard4BoxObj.gameObject,iTween.Hash("x",1,"y",1,"time",0.05f));
				iTween.ScaleTo(mBtnCard4FaceObj,iTween.Hash("x",1,"y",1,"time",0.05f));
			}
		}
	}

	/// <summary>
	/// Polls the PAGE_ADD7 button. A push summons card 0 again as unit 0, with the same x offset as
	/// PAGE3 and y 100, puts it into tutorial wait, hands control to CheckWaitPage and restarts
	/// players, enemies and bosses, the bosses through ResetState.
	/// </summary>
	private void CheckPAdd7Tap() {
		if(mPAdd7Button.IsPush() == true){
			mBattleManager.SetSelectCard(0);
			Vector3 vSummonPosition =  mBattleManager.GetPanelMainTransform().localPosition;
			mBattleManager.SummonUnit(-vSummonPosition.x - 360f,100f);
			mBattleManager.GetPlayerUnit(0).TutorialWaitSet();

			if(mBtnCard0BoxObj && mBtnCard0FaceObj){
				mBtnCard0BoxObj.gameObject.transform.localScale = new Vector3(0.9f,0.9f,1);
				iTween.ScaleTo(mBtnCard0BoxObj.gameObject,iTween.Hash("x",1,"y",1,"time",0.05f));
				mBtnCard0FaceObj.transform.localScale = new Vector3(0.9f,0.9f,1);
				iTween.ScaleTo(mBtnCard0FaceObj,iTween.Hash("x",1,"y",1,"time",0.05f));
			}
			SetWait();
			mBattleManager.SetGameMoveStopFlag(false);
			PlayerAutoStart();
			EnemyAutoStart();
			BossAutoStart(true);
			// The state is set directly to PAGE16 without drawing it, so CheckWaitPage's PAGE16
			// branch runs next.
			mState = eTUTRIAL_STATE.eSTATE_PAGE16;
		}
		else if(mPAdd7Button.IsPressed() == true) {
			if(mBtnCard0BoxObj && mBtnCard0FaceObj){
				mBtnCard0BoxObj.gameObject.transform.localScale = new Vector3(0.9f,0.9f,1);
				mBtnCard0FaceObj.transform.localScale = new Vector3(0.9f,0.9f,1);
			}
		}
		else if(mPAdd7Button.IsNonPush() == true) {
			if(mBtnCard0BoxObj && mBtnCard0FaceObj){
				iTween.ScaleTo(mBtnCard0BoxObj.gameObject,iTween.Hash("x",1,"y",1,"time",0.05f));
				iTween.ScaleTo(mBtnCard0FaceObj,iTween.Hash("x",1,"y",1,"time",0.05f));
			}
		}
	}
}
