/*
 * A Unity component runs a scripted battle tutorial as a page state machine on top of
 * BattleManager_Script. Each frame, CheckMapInit waits for the map and general setup before it
 * opens page 1. CheckTapNext then moves through message parts and pages on taps. CheckWaitPage
 * watches battle conditions while the overlay is hidden (mWaitFlag) and opens the next page when
 * they are met. SetDrawPageInit shows a page and clears the wait, while SetWait hides every page
 * so the battle runs. Page 8 guides a drag from player unit 0 to a chosen enemy with an animated
 * hand, and the end state saves progress and loads the Tutorial scene.
 */
using Battle;
using UnityEngine;

public class BattleTutorial1 : MonoBehaviour
{
	/// <summary>
	/// Distance the hint hand moves along mHandDir on each MoveHandUpdate call; deltaTime is not
	/// used, so speed follows the frame rate.
	/// </summary>
	private const float HAND_SPEED = 10.0f;
	/// <summary>
	/// Once CollisionUtil.FastDistance from the hand to mHandEndPos is at or below this value, the
	/// hand snaps to the end point.
	/// </summary>
	private const float HAND_SPEED_LEN = 121.0f;

	/// <summary>
	/// Values double as indices into mPageObj, mMsgLabel, mPageNum and the rows of TutrialMsg.
	/// eSTATE_PAGE_END has no row and is only ever assigned directly.
	/// </summary>
	private enum eTUTRIAL_STATE
	{

		eSTATE_PAGE1	= 0,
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
		eSTATE_PAGE_END,

	}

	public BattleManager_Script mBattleManager;
	public Camera mUiCamera;

	public GameObject mBgObj;
	/// <summary>
	/// Indexed by page number; null entries are allowed here and in mMsgLabel, and SetDrawPageInit
	/// checks for them.
	/// </summary>
	public GameObject[] mPageObj;
	public UILabel[] mMsgLabel;
	/// <summary>
	/// Count of message parts per page; it must not exceed 2, the column count of TutrialMsg,
	/// because CheckTapNext reads column mMsgDrawCount while it is below this count.
	/// </summary>
	public int[] mPageNum;

	/// <summary>
	/// Parallel arrays of the same length. Button i summons card i+1, and CheckP3Tap keeps one
	/// button and arrow pair visible at a time.
	/// </summary>
	public GameObject[] mP3ButtonObj;
	public GameObject[] mP3ArrowObj;
	public TutorialButton[] mP3Button;

	public GameObject mP1Mask;

	public GameObject mP8UnitTapS;
	public GameObject mP8UnitTapE;
	public GameObject mP8Hand;
	public Animator mHandAnim;
	public BoxCollider mBoxTapS;
	public BoxCollider mBoxTapE;

	public TutorialButton mP11Button;

	/// <summary>
	/// Rows follow eTUTRIAL_STATE order and columns are successive message parts shown on tap;
	/// empty strings fill unused slots.
	/// </summary>
	private string[,] TutrialMsg = new string[,]
	{
		{ "君はここで、私達に指示を出してくれれば\n後は私達が戦うからね！","" },
		{ "とりあえず今回は私の仲間も連れてきたから\n下のアイコンをタップしてサモンポイント（SP）と\nいう特殊なポイントを消費し","さっそく仲間たちも召喚しましょ" },
		{ "","" },
		{ "上出来ね！さすがだわ！\nちなみにSPはある程度最初から持ってるんだけど\n魔物を倒すとドロップするのよ","BOOSTのレベルをあげると魔物がSPをドロップ\nする量がどんどん増えるよ" },
		{ "ちなみにアイコンにはいろんな情報がたくさん\n表示されているのよ！", "HPが０になるともう一度召喚しないといけないから\nこまめに表示をチェックしてね！" },
		{ "さあ魔物が向かってきたわね！\nさっさとやってしまいましょ！","" },
		{ "ちなみにこのボタンが「ON」のときは敵を見つけると\n自動で向かうんだけど、「OFF」のときは君が指示\nしないと私達は動けないの。","「ON」の時でも君が指示を\n出すともちろんそれに従うからね！早速指示を出してみて" },
		{ "", "" },
		{ "","" },
		{ "あっ！スキルゲージちょうど溜まったわね！\nスキルを使っていっきに全滅させましょ！","" },
		{ "","" },
	};

	private TouchManager	mTouchManager;
	private Vector3			mHandStartPos;
	private Vector3			mHandEndPos;
	private Vector2			mHandDir;
	/// <summary>
	/// Phase of the hand loop in MoveHandUpdate: 0 waits for the current animation, 1 moves the
	/// hand, 2 waits for the release animation.
	/// </summary>
	private int				mHandWaitState;
	/// <summary>
	/// Index of the enemy picked by SetP8Mask as the drag target; it stays -1 until then and is
	/// read by CheckWaitPage and CheckTouchSlide.
	/// </summary>
	private int				mLoackEnemyID;

	private Ray				mBoxRay;

	private int				mMsgDrawCount;
	private int				mMsgDrawMaxCount;
	/// <summary>
	/// Enemy score captured when page 6 starts the fight; CheckWaitPage freezes units once the
	/// score differs from this value.
	/// </summary>
	private int				mEnemyScore;

	/// <summary>
	/// True while the overlay is hidden; CheckTapNext does nothing and CheckWaitPage runs instead.
	/// </summary>
	private bool			mWaitFlag;
	private bool			mMapInitFlag;
	private bool			mPlayerAutoFlag;
	/// <summary>
	/// Set once a press lands on mBoxTapS; it stays true after a successful drag, so CheckWaitPage
	/// switches to watching the locked enemy's HP.
	/// </summary>
	private bool			mTapSlideFlag;
	private bool			mUnitMoveWait;

	private eTUTRIAL_STATE	mState;

	//===================================
	//	初期化
	//===================================
	void Awake()
	{
		// mState is left at its default, eSTATE_PAGE1, and the message counters stay zero until
		// CheckMapInit opens the first page.
		mHandStartPos		= new Vector3();
		mHandEndPos			= new Vector3();
		mHandDir			= new Vector2();

		mHandWaitState		= 0;

		mLoackEnemyID		= -1;

		mWaitFlag			= false;
		mMapInitFlag		= false;
		mPlayerAutoFlag		= false;
		mTapSlideFlag		= false;
		mUnitMoveWait		= false;
		
	}

	//===================================
	//	開始
	//===================================
	void Start()
	{
		// GameObject.Find returns null if no object has this name, so the scene must contain one.
		mTouchManager = GameObject.Find( "TouchManager" ).transform.GetComponent<TouchManager>();
		for( int i = 0; i < mP3Button.Length; i++ )
		{
			mP3Button[i].mUiCamera = mUiCamera;
		}

		mP11Button.mUiCamera = mUiCamera;
	}

	//===================================
	//	アップデート
	//===================================
	void Update()
    {
		// Map setup runs first so page 1 exists before taps are read, and CheckWaitPage runs after
		// CheckTapNext, so a SetWait call takes effect in the same frame.
		CheckMapInit();
		CheckTapNext();
		CheckWaitPage();
	}

	//===================================
	//	ページ描画初期化
	//===================================
	public void SetDrawPageInit( int nPageNo )
	{
		mWaitFlag		= false;
		mMsgDrawCount	= 0;
		mMsgDrawMaxCount = 0;
		// mWaitFlag is cleared above, so CheckTapNext handles this page from the next frame on.
		mState			= (eTUTRIAL_STATE)nPageNo;

		for( int i = 0; i < mPageObj.Length; i++ )
		{
			if( mPageObj[i] != null )
			{
				mPageObj[i].SetActive( false );
			}
		}

		// nPageNo must be below mPageObj.Length. When the label is null, mMsgDrawMaxCount stays 0,
		// so taps never advance the text and only the state switch moves on.
		if( mPageObj[nPageNo] != null )
		{

			if( mMsgLabel[nPageNo] != null )
			{
				Debug.Log( TutrialMsg[nPageNo, mMsgDrawCount] );
				mMsgLabel[nPageNo].text = TutrialMsg[nPageNo, mMsgDrawCount];
				mMsgDrawMaxCount = mPageNum[nPageNo];
			}
			mPageObj[nPageNo].SetActive( true );
		}
		mBgObj.SetActive( true );
	}

	//===================================
	//	タップで次のページに進む
	//===================================
	void CheckTapNext()
	{
		if( !mMapInitFlag || mWaitFlag )
		{
			return;
		}

		// Example with mPageNum 2: the first tap sets the count to 1 and shows column 1, and the
		// second sets it to 2, which equals the maximum, so the label is left alone and the switch
		// below changes page.
		if( mMsgDrawCount != mMsgDrawMaxCount && BattleInput.GetTouchDown( 0 ) )
		{
			mMsgDrawCount++;
			if( mMsgDrawCount != mMsgDrawMaxCount )
			{
				mMsgLabel[(int)mState].text = TutrialMsg[(int)mState, mMsgDrawCount];
			}
		}

		switch( mState )
		{

		case eTUTRIAL_STATE.eSTATE_PAGE1:
			if( mMsgDrawCount == mMsgDrawMaxCount )
			{
				SetDrawPageInit((int)eTUTRIAL_STATE.eSTATE_PAGE2);
			}
			break;

		case eTUTRIAL_STATE.eSTATE_PAGE2:
			if( mMsgDrawCount == mMsgDrawMaxCount )
			{
				SetDrawPageInit((int)eTUTRIAL_STATE.eSTATE_PAGE3);
			}
			break;

		case eTUTRIAL_STATE.eSTATE_PAGE3:
			CheckP3Tap();
			break;

		case eTUTRIAL_STATE.eSTATE_PAGE4:
			if( mMsgDrawCount == mMsgDrawMaxCount )
			{
				SetDrawPageInit((int)eTUTRIAL_STATE.eSTATE_PAGE5);
			}
			break;

		case eTUTRIAL_STATE.eSTATE_PAGE5:
			if( mMsgDrawCount == mMsgDrawMaxCount )
			{
				SetDrawPageInit((int)eTUTRIAL_STATE.eSTATE_PAGE6);
			}
			break;

		// Page 6 hides the overlay, unfreezes the game, shifts every enemy 250 units toward
		// negative x and starts the enemies.
		case eTUTRIAL_STATE.eSTATE_PAGE6:
			if( mMsgDrawCount == mMsgDrawMaxCount )
			{
				SetWait();
				mBattleManager.SetGameMoveStopFlag( false );
				for( int i=0; i<mBattleManager.GetEnemyCount(); i++ )
				{
					Vector2 vecPos = mBattleManager.GetEnemyUnit( i ).GetNowPosition();
					vecPos.x -= 250.0f;
					mBattleManager.GetEnemyUnit( i ).SetNowPosition( vecPos );
				}
				EnemyAutoStart();
				mEnemyScore = mBattleManager.GetEnemyScoreManager().GetScore();
				mUnitMoveWait = false;
			}
			break;


		// The state becomes page 8 without SetDrawPageInit, so page 8 is drawn only when
		// CheckWaitPage sees a hittable enemy.
		case eTUTRIAL_STATE.eSTATE_PAGE7:
			if( mMsgDrawCount == mMsgDrawMaxCount )
			{
				SetWait();
				EnemyAutoStart();
				mState = eTUTRIAL_STATE.eSTATE_PAGE8;
			}
			break;

		// This runs only after CheckWaitPage opens page 8 and clears the wait, because
		// CheckTapNext returns early while waiting.
		case eTUTRIAL_STATE.eSTATE_PAGE8:
			MoveHandUpdate();
			CheckTouchSlide();
			break;


		// Reached only after CheckWaitPage opens page 9 once the skill gauge is full; the tutorial
		// then goes straight to page 10 with no tap.
		case eTUTRIAL_STATE.eSTATE_PAGE9:
			SetDrawPageInit((int)eTUTRIAL_STATE.eSTATE_PAGE10);
			break;


		case eTUTRIAL_STATE.eSTATE_PAGE10:
			if( mMsgDrawCount == mMsgDrawMaxCount )
			{
				SetDrawPageInit((int)eTUTRIAL_STATE.eSTATE_PAGE11);
				// The skill button is placed over player unit 1 by the same panel-to-UI conversion
				// used for the masks.
				Vector2 vecPos = mBattleManager.GetPlayerUnit( 1 ).GetNowPosition();
				Vector3 vecMove = SetPosition( vecPos.x, vecPos.y );
				vecMove.z = -1.0f;
				mBattleManager.GetPlayerUnit( 1 ).ForceCalcInitPos();
				mP11Button.gameObject.transform.localPosition = vecMove;
			}
			break;

		case eTUTRIAL_STATE.eSTATE_PAGE11:
			if( mP11Button.IsPush() )
			{
				SetWait();
				EnemyAutoStart();
				// Forces skill 1 and flags every enemy with HP above zero as in skill range.
				mBattleManager.SetForceSkillID( 1 );
				for( int i = 0; i < mBattleManager.GetEnemyCount(); i++ )
				{
					if( mBattleManager.GetEnemyUnit( i ).GetHp() > 0 )
					{
						mBattleManager.GetEnemyUnit( i ).SetSkillRangeFlag( true );
					}
				}
			}
			break;


		case eTUTRIAL_STATE.eSTATE_PAGE_END:
			if( BattleInput.GetTouchDown( 0 ) )
			{
				// Reached after CheckWaitPage sees the enemy score hit zero and clears the wait.
				Global.Save_TutorialPhase( Global.TUTORIAL_STATE.BATTLE_END );
				Application.LoadLevel( "Tutorial" );
			}
			break;

		}
	}

	//===================================
	//	タップで操作せねばぐにゃあ
	//===================================
	void CheckP3Tap()
	{

		// Card 0 is summoned in CheckMapInit, so button i summons card i+1 at x = -panel.x - 360
		// and y = 100 - 50i, for example y = 100, 50 and 0 for i = 0, 1 and 2.
		for( int i = 0; i < mP3ButtonObj.Length; i++ )
		{
			if( mP3ButtonObj[i].activeSelf && mP3Button[i].IsPush() )
			{
				int nNum = i + 1;
				mBattleManager.SetSelectCard( nNum );
				mBattleManager.SummonUnit( -mBattleManager.GetPanelMainTransform().localPosition.x - 200.0f - 160.0f,
											 -1 * i * 50 + 100 );
				mBattleManager.GetPlayerUnit( nNum ).TutorialWaitSet();

				// Every button but the last hides itself and shows the next pair; the last, where
				// nNum equals the length, opens page 4.
				if( nNum < mP3ButtonObj.Length )
				{
					mP3ButtonObj[i].SetActive( false );
					mP3ArrowObj[i].SetActive( false );
					mP3Button[i].ReSet();

					mP3ButtonObj[nNum].SetActive( true );
					mP3ArrowObj[nNum].SetActive( true );
					mP3Button[nNum].ReSet();
				}
				else
				{
					SetDrawPageInit( (int)eTUTRIAL_STATE.eSTATE_PAGE4 );
				}
			}
		}
	}

	//===================================
	//	待ち状態にする
	//===================================
	public void SetWait()
	{
		// The counters are zeroed so no text advance can happen until a page is opened again.
		mWaitFlag = true;
		mMsgDrawCount = 0;
		mMsgDrawMaxCount = 0;
		for( int i = 0; i < mPageObj.Length; i++ )
		{
			if( mPageObj[i] != null )
			{
				mPageObj[i].SetActive( false );
			}
		}
		mBgObj.SetActive( false );
	}
	public bool IsWait()
	{
		return mWaitFlag;
	}

	//===================================
	//	マップ初期化してるかチェックして初期化
	//===================================
	void CheckMapInit()
	{
		// Runs one time only, once BattleManager reports both the map and the general ready. It
		// summons card 0 at x = -panel.x - 200, stops the timer and freezes game movement while
		// page 1 is shown.
		if( !mMapInitFlag )
		{
			if( mBattleManager.GetMapCreatedFlag() && mBattleManager.GetGeneralSetFlag() )
			{
				SetDrawPageInit( (int)eTUTRIAL_STATE.eSTATE_PAGE1 );
				SetP1Mask();

				mBattleManager.SetSelectCard( 0 );
				mBattleManager.SummonUnit( -mBattleManager.GetPanelMainTransform().localPosition.x - 200.0f,
											  0.0f );

				mBattleManager.GetTimerManager().TimerStop();
				mBattleManager.GetPlayerUnit( 0 ).TutorialWaitSet();
				mBattleManager.SetGameMoveStopFlag( true );

				mMapInitFlag = true;
			}
		}
	}


	//===================================
	//	味方自由動け
	//===================================
	void PlayerAutoStart()
	{
		// Resets player units 0 to 4, a fixed count rather than GetPlayerCount.
		for (int i = 0; i < 5; ++i)
			mBattleManager.GetPlayerUnit(i).ResetState();
	}

	void EnemyAutoStart()
	{
		for (int i = 0; i < mBattleManager.GetEnemyCount(); ++i)
			mBattleManager.GetEnemyUnit(i).ResetState();
	}

	void BossAutoStart()
	{
		// Calls ResetParam on each boss, unlike the other two helpers, which call ResetState.
		for( int i = 0; i < mBattleManager.GetBossCount(); i++ )
			mBattleManager.GetBossUnit( i ).ResetParam();
	}


	//===================================
	//	待ち状態になる条件の時の更新
	//===================================
	void CheckWaitPage()
	{
		// Each branch returns, so only the current state's condition is checked per frame.
		if( !mWaitFlag )
		{
			return;
		}

		if( mState == eTUTRIAL_STATE.eSTATE_PAGE6 )
		{
			// The player units are started once, the first time any enemy becomes hittable.
			if( !mPlayerAutoFlag && mBattleManager.GetEnemyHitEnableCount() > 0 )
			{
				PlayerAutoStart();
				mPlayerAutoFlag = true;
			}

			//雑魚移動で止める
			if( mEnemyScore != mBattleManager.GetEnemyScoreManager().GetScore() && !mUnitMoveWait )
			{
				UnitAllWait();
				mUnitMoveWait = true;
			}

			// Page 7 opens once both the yuni score and the SP score are above zero.
			if( mBattleManager.GetYuniScoreManager().GetScore() > 0 && mBattleManager.GetSpScoreManager().GetScore() > 0 ) 
			{
				SetDrawPageInit( (int)eTUTRIAL_STATE.eSTATE_PAGE7 );
			}
			return;
		}

		if( mState == eTUTRIAL_STATE.eSTATE_PAGE8 )
		{
			if( !mTapSlideFlag )
			{
				// Before the drag, the first hittable enemy freezes all units and opens page 8
				// with its markers. After the drag, the locked enemy's death freezes units and
				// sets page 9 while still waiting.
				if( mBattleManager.GetEnemyHitEnableCount() > 0 )
				{
					UnitAllWait();
					mBattleManager.SetGameMoveStopFlag( true );
					SetDrawPageInit( (int)eTUTRIAL_STATE.eSTATE_PAGE8 );
					SetP8Mask();
				}
			}
			else
			{
				if( mBattleManager.GetEnemyUnit( mLoackEnemyID ).GetHp() <= 0 )
				{
					UnitAllWait();
					mState = eTUTRIAL_STATE.eSTATE_PAGE9;
				}
			}
			return;
		}

		if( mState == eTUTRIAL_STATE.eSTATE_PAGE9 )
		{
			// Adds one skill point per frame until IsBattleSkillLimit(1) holds, then opens page 9.
			mBattleManager.AddSkillPoint( 1 );
			if( mBattleManager.IsBattleSkillLimit( 1 ) )
			{
				SetDrawPageInit( (int)eTUTRIAL_STATE.eSTATE_PAGE9 );
			}
			return;
		}

		if( mState == eTUTRIAL_STATE.eSTATE_PAGE11 )
		{
			// Clearing the wait lets the end state in CheckTapNext take the final tap.
			if( mBattleManager.GetEnemyScoreManager().GetScore() == 0 )
			{
				mBattleManager.SetClearOnlyEffect();
				mWaitFlag = false;
				mState = eTUTRIAL_STATE.eSTATE_PAGE_END;
			}
			return;
		}


	}

	//===================================
	//	ユニットの停止
	//===================================
	void UnitAllWait()
	{
		//プレイヤー側
		for( int i = 0;i < mBattleManager.GetPlayerCount(); i++ )
		{
			// Only player units and enemies with HP above zero are held; bosses below are held
			// whatever their HP.
			if( mBattleManager.GetPlayerUnit( i ).GetHp() > 0 )
			{
				mBattleManager.GetPlayerUnit( i ).ContinueSelectWait();
			}
		}

		//雑魚
		for( int i = 0; i < mBattleManager.GetEnemyCount(); i++ )
		{
			if( mBattleManager.GetEnemyUnit( i ).GetHp() > 0 )
			{
				mBattleManager.GetEnemyUnit( i ).ContinueSelectWait();
			}
		}

		//敵ボス
		for( int i = 0; i < mBattleManager.GetBossCount(); i++ )
		{
			mBattleManager.GetBossUnit( i ).ContinueSelectWait();
		}
	}

	//===================================
	//	fp1用のマスクをセットする
	//===================================
	void SetP1Mask()
	{

		// The mask is placed over general unit 0, with z set to -1.
		Vector2 vecPos = mBattleManager.GetGeneralUnit( 0 ).GetNowPosition();
		Vector3 vecMove = SetPosition( vecPos.x, vecPos.y );
		vecMove.z = -1.0f;
		mP1Mask.transform.localPosition = vecMove;
	}

	void SetP8Mask()
	{
		// The nearest enemy is measured from general unit 0 rather than player unit 0. The strict
		// comparison keeps the first enemy on ties, and with no hittable enemy the previous target
		// and end position remain.
		float fMax = float.MaxValue;

		Vector2 vecPos = mBattleManager.GetPlayerUnit( 0 ).GetNowPosition();
		Vector3 vecMove = SetPosition( vecPos.x, vecPos.y );
		vecMove.z = -1.0f;
		mP8UnitTapS.transform.localPosition = vecMove;
		mHandStartPos = vecMove;

		Vector2 vecMyPos = mBattleManager.GetGeneralUnit( 0 ).GetNowPosition();

		for( int i = 0; i < mBattleManager.GetEnemyHitEnableCount(); i++ )
		{
			int nEnemyID = mBattleManager.GetEnemyHitEnableID( i );
			Vector2 vecEnemyPos = mBattleManager.GetEnemyUnit( nEnemyID ).GetNowPosition();
			float fTempLength = CollisionUtil.FastDistance( vecMyPos, vecEnemyPos );
			if( fMax > fTempLength )
			{
				fMax = fTempLength;
				Vector3 vecMove2 = SetPosition( vecEnemyPos.x, vecEnemyPos.y );
				vecMove2.z = -1.0f;
				mP8UnitTapE.transform.localPosition = vecMove2;
				mHandEndPos = vecMove2;
				mLoackEnemyID = nEnemyID;
			}

		}

		// The marker offset is replayed from the hand's own position: markers at (100,0) and
		// (300,0) give an offset of (200,0) and a direction of (1,0), so a hand at (50,20) travels
		// to (250,20).
		Vector2 vecDif = new Vector2( mHandEndPos.x - mHandStartPos.x, mHandEndPos.y - mHandStartPos.y );

		mHandStartPos = mP8Hand.transform.localPosition;
		mHandEndPos = mHandStartPos;
		mHandEndPos.x += vecDif.x;
		mHandEndPos.y += vecDif.y;

		mHandDir = vecDif;
		mHandDir.Normalize();
	}


	Vector3 SetPosition( float pos_x, float pos_y )
	{
		// Adds the panel's local offset and then scales by 80/69: a point (100,0) with the panel
		// at (-50,10) becomes about (57.97,11.59).
		float fPosScale = 80.0f / 69.0f;

		Vector3 vecMove = new Vector3();
		vecMove.x = pos_x + mBattleManager.GetPanelMainTransform().localPosition.x;
		vecMove.y = pos_y + mBattleManager.GetPanelMainTransform().localPosition.y;
		vecMove.x *= fPosScale;
		vecMove.y *= fPosScale;

		return vecMove;
	}






	void CheckTouchSlide()
	{
		if( !mTapSlideFlag )
		{
			// Until a drag starts, the arrow is hidden every frame, and a press is tested against
			// the start box with a ray from the UI camera.
			mTouchManager.OffDrawArrow();

			if( BattleInput.GetTouchDown( 0 ) )
			{
				Vector3 vecScreenPos = new Vector3( BattleInput.GetPositionX( 0 ),
													 BattleInput.GetPositionY( 0 ), 0.0f );
				mBoxRay = mUiCamera.ScreenPointToRay( vecScreenPos );

				RaycastHit hitInfo;
				if( mBoxTapS.Raycast( mBoxRay, out hitInfo, Mathf.Infinity ) )
				{
					mBattleManager.GetPlayerUnit( 0 ).TutorialSetSelect( true );
					mTapSlideFlag = true;
				}
			}
		}
		else
		{
			//押しながらスライドしているとき
			if( mTapSlideFlag )
			{
				// While dragging, an arrow is drawn from unit 0 to the touch point, raised by the
				// unit's summon effect y offset.
				float fOffsetY = mBattleManager.GetPlayerUnit( 0 ).GetArmyParam().paramSummonEffOffsetY;
				Vector2 vecBasePos = mBattleManager.GetPlayerUnit( 0 ).GetNowPosition();
				Vector2 vecTouchPos = mTouchManager.GetTouchPos();
				mTouchManager.SetDrawArrow( vecBasePos, vecTouchPos, fOffsetY );

				if( BattleInput.GetTouchUp( 0 ) )
				{
					Vector3 vecScreenPos = new Vector3( BattleInput.GetPositionX( 0 ),
														 BattleInput.GetPositionY( 0 ), 0.0f );
					mBoxRay = mUiCamera.ScreenPointToRay( vecScreenPos );

					RaycastHit hitInfo;
					// A release over the end box sends unit 0 at the locked enemy, hides the
					// overlay, unfreezes the game and starts units 1 to 4 and the enemies.
					if( mBoxTapE.Raycast( mBoxRay, out hitInfo, Mathf.Infinity ) )
					{
						Vector2 vecTargetPos = mBattleManager.GetEnemyUnit( mLoackEnemyID ).GetNowPosition();
						mBattleManager.GetPlayerUnit( 0 ).TutorialSetSelect( false );
						mBattleManager.GetPlayerUnit( 0 ).ResetState();
						mBattleManager.GetPlayerUnit( 0 ).IsSelectObject( mLoackEnemyID, -1 );
						mBattleManager.GetPlayerUnit( 0 ).SetSelectPoint( vecTargetPos.x, vecTargetPos.y );

						SetWait();
						mBattleManager.SetGameMoveStopFlag( false );

						mBattleManager.GetPlayerUnit( 1 ).ResetState();
						mBattleManager.GetPlayerUnit( 2 ).ResetState();
						mBattleManager.GetPlayerUnit( 3 ).ResetState();
						mBattleManager.GetPlayerUnit( 4 ).ResetState();
						EnemyAutoStart();
						mTouchManager.OffDrawArrow();
					}
					else
					{
						// A release anywhere else cancels the drag, so the next press must hit the
						// start box again.
						mTouchManager.OffDrawArrow();
						mTapSlideFlag = false;
						mBattleManager.GetPlayerUnit( 0 ).TutorialSetSelect( false );
					}
				}
			}
		}
	}

	void MoveHandUpdate()
	{
		Vector3 vecMove;

		// The loop waits for the current animation to finish, then plays tuto_hand and moves the
		// hand. Near the end point it snaps there and plays tuto_hand_off, then after tuto_hand_on
		// returns to mHandStartPos.
		switch( mHandWaitState )
		{
		case 0:
			{
				AnimatorStateInfo anim = mHandAnim.GetCurrentAnimatorStateInfo( 0 );
				if( anim.normalizedTime >= 1.0f )
				{
					mHandAnim.Play( "tuto_hand", -1, 0.0f );
					mHandWaitState++;
				}
			}
			break;

		case 1:
			vecMove = mP8Hand.transform.localPosition;
			vecMove.x += ( mHandDir.x * HAND_SPEED );
			vecMove.y += ( mHandDir.y * HAND_SPEED );

			// For example, with the end 300 units away along x, twelve steps of 10 leave 180
			// units, and one more step leaves 170. The hand keeps moving until 130 remains (above
			// 121), and the next step (120) triggers the snap.
			if(  CollisionUtil.FastDistance( mHandEndPos, vecMove ) <= HAND_SPEED_LEN )
			{
				vecMove = mHandEndPos;
				mHandAnim.Play( "tuto_hand_off", -1, 0.0f );
				mHandWaitState++;
			}
			mP8Hand.transform.localPosition = vecMove;
			break;

		case 2:
			{
				AnimatorStateInfo anim = mHandAnim.GetCurrentAnimatorStateInfo( 0 );
				if( anim.normalizedTime >= 1.0f )
				{
					mHandAnim.Play( "tuto_hand_on", -1, 0.0f );
					mHandWaitState = 0;

					mP8Hand.transform.localPosition = mHandStartPos;
				}
			}
			break;
		}
	}

}
