/*
 * Runs a scripted battle tutorial as a page state machine on top of a BattleManager_Script. Update
 * runs three steps in order each frame. First it waits for the map to be built, then shows page 1
 * and summons the first hero. Next it handles taps that advance messages or trigger a page's
 * action. Last, while the tutorial is waiting, it polls the battle. SetDrawPageInit shows one page
 * with its first message and the background. SetWait hides every page and lets the battle run, and
 * CheckWaitPage pauses the units and opens the next page once a score, HP or distance condition is
 * met. Page 5 adds a looping demo hand and a swipe check, and the end state saves progress and
 * reloads the "Tutorial" scene on a tap.
 */
using Battle;
using UnityEngine;

// バトルチュートリアル
public class BattleTutorial2 : MonoBehaviour 
{
	// UI用
	private const float HAND_SPEED		= 10.0f;
	/// <summary>
	/// Equals (10 + 1)^2 = 121, the threshold MoveHandUpdate compares with
	/// CollisionUtil.FastDistance to snap the demo hand onto its end point.
	/// </summary>
	private const float HAND_SPEED_LEN	= (HAND_SPEED + 1f) * (HAND_SPEED + 1f);

	// 軌跡アイコン用
	private const int   PAGE2TAP_MAX     = 3;
	/// <summary>
	/// Tap count at which page 2 switches its label to the second message.
	/// </summary>
	private const int   PAGE2TAP_ELEMENT = 2;
	
	// チュートリアルシーケンス
	private enum eTUTRIAL_STATE
	{
		/// <summary>
		/// Values are cast to int and used as indices into mPageObj, mMsgLabel, mPageNum and the
		/// rows of TutrialMsg, so eSTATE_PAGE1 maps to row 0.
		/// </summary>
		eSTATE_PAGE1,
		eSTATE_PAGE2,
		eSTATE_PAGE3,
		eSTATE_PAGE4,
		eSTATE_PAGE5,
		eSTATE_PAGE6,
		eSTATE_PAGE7,
		eSTATE_PAGE8,
		eSTATE_PAGE_END
	};

	public BattleManager_Script 	mBattleManager;			// バトルマネージャー

// Public 変数
	public Camera mUiCamera;
	public GameObject[] mPageObj;			// チュートリアルページ分のオブジェクト
	public UILabel[]	mMsgLabel;			// チュートリアルメッセージ用ラベル
	/// <summary>
	/// A value n lets taps step through columns 1 to n-1 of TutrialMsg, which has two columns per
	/// row; reaching n ends the page's messages.
	/// </summary>
	public int[]		mPageNum;			// チュートリアルの表示メッセージの数
	public GameObject	mBgObj;				// チュートリアル時のタップ背景

	/// <summary>
	/// mP1ButtonObj, mP1ArrowObj and mP1Button are parallel arrays; CheckP1Tap uses the same index
	/// in all three.
	/// </summary>
	public GameObject[]	mP1ButtonObj;		// ページ1にてカードタップ用ボタンオブジェクト格納配列
	public GameObject[]	mP1ArrowObj;		// ページ1にて矢印オブジェクト格納配列
	public TutorialButton[]	mP1Button;		// ボタンの判定
	
	// ページ2
	public GameObject[] mP2Obj;

	// ページ5
	public GameObject 	mP5UnitTapS;		// 自キャラのタップ判定用オブジェクト
	public GameObject 	mP5UnitTapE;		// 自キャラのタップ判定用オブジェクト
	public GameObject	mP5Hand;			// お手本ハンド
	public Animator		mHandAnim;			// お手本ハンドアニメ用

	// スワイプ判定用
	public BoxCollider	mBoxTapS;	
	public BoxCollider	mBoxTapE;	
// Private 変数	
	private TouchManager		mTouchManager;			// タッチマネージャー

	// ページ6
	private Vector3 		mHandStartPos;			// ハンドの開始位置
	private Vector3 		mHandEndPos;			// ハンドの終了位置
	private Vector2 		mHandDir;			// ハンドの方向
	/// <summary>
	/// Cycles 0, 1, 2 in MoveHandUpdate: wait for the clip, slide the hand, wait for the release
	/// clip.
	/// </summary>
	private int				mHandWaitState;		// ハンドの状態

	private Ray				mBoxRay;			// ボックスとのレイ
	/// <summary>
	/// Index of the message column shown; it equals mMsgDrawMaxCount once the page's messages are
	/// done.
	/// </summary>
	private int				mMsgDrawCount;		// ページで現在表示されている数
	private int				mMsgDrawMaxCount;	// ページで表示できる最大数
// Private Var
	private int				mPage2IconCount;	// 軌跡タップして現在のアイコン数
	/// <summary>
	/// Enemy score saved when the page 2 battle resumes; CheckWaitPage compares against it to see
	/// an enemy fall.
	/// </summary>
	private int				mEnemyScore;		// 残りの敵の数
	/// <summary>
	/// While true, pages are hidden, CheckTapNext ignores input and CheckWaitPage polls the battle.
	/// </summary>
	private bool			mWaitFlag;			// バトル進行を止めるかどうか
	private bool			mMapInitFlag;		// マップの主力が完了しているかどうか
	/// <summary>
	/// True between a touch-down on the hero's tap box and the release on page 5.
	/// </summary>
	private bool			mTapSlideFlag;		// スワイプのフラグ
	private eTUTRIAL_STATE	mState;				// 今のチュートリアルで行っている状態

	// チュートリアルの内容
	private string[,] TutrialMsg = 
	{ 
		{
			// とりあえず0番目はなにもない初期状態
			"",
			""

		},
		{
			// チュートリアルbattle page1
			// 遠距離攻撃を説明
			"ちなみに私たち英雄は兵種や属性が決まっていて\nそれぞれいろんな特徴があるの。\nちなみに私はアーチャーだから遠距離攻撃なの",
			// 属性の説明
			"次に属性ね！\n炎は風に、水は炎に、風は水に強いという三すくみ\nになっていて、光は闇に強く、闇は光に強いのよ！",
		},
		{
			// チュートリアルbattle page2
			"おっと！なかなか魔物も強力ね・・・！\nHPの回復方法は２つあるの。アイコンをタップして\nSPを消費しアニマをアップさせること！",
			"ちなみにアニマアップをすると攻撃力と防御力も\nアップするの"
		},
		{
			// チュートリアルbattle page3
			"もうひとつは君！\n君には英雄を少しだけ回復させる力もあるの。\n早速、私を君のところまで操作で連れて行って",
			""
		},
		{
			// ページ4
			"実際にやってみせるからよく見ててね\nさっそく操作する英雄をドラッグで移動するよ",
			""
		},
		{
			"さあ、早速移動させるよ。\nまずはそのまま敵がいたら倒して、いなかったら\nそのまま私達のいるところまで" + 
			"歩いて来てな。",
			""
		},
		{
			"回復完了！\nある程度回復したら自動でまた戦闘に戻るの。\nさあ、ラストスパート！",
			""	
		},
		{
			// ページ8
			"おっと！ボスの登場ね\n本領発揮しちゃうから、今回だけは君は\n操作をせずにあとは私達に任せておいて！",
			"とっとと敵を全滅させて早くみんなのところに\n向かいましょ！"
		}
	};
/// <summary>
/// Awake
/// </summary>
	void Awake () 
	{
		mHandStartPos 	= new Vector3();
		mHandEndPos 	= new Vector3();
		mHandDir 		= new Vector2();

		// mState and the message counters are not set here; they stay 0 until the first
		// SetDrawPageInit.
		mHandWaitState = 0;

		mWaitFlag = false;

		// フラグの初期化
		mMapInitFlag = false;
		mTapSlideFlag = false;

		// カウンター類の初期化
		mPage2IconCount = 0; 
		mEnemyScore = 0;
	}
/// <summary>
/// Start
/// </summary>
	void Start () 
	{
		// オブジェクトを探して格納
		mTouchManager = GameObject.Find( "TouchManager" ).transform.GetComponent<TouchManager>();
		
		// ボタン
		for( int i=0; i<mP1Button.Length; i++ )
		{	
			// Each tutorial button is handed the UI camera so it can hit-test taps.
			mP1Button[i].mUiCamera = mUiCamera;
		}
	}

/// <summary>
/// Update
/// </summary>
	void Update () 
	{
		// マップ生成完了時の処理
		CheckMapInit();

		// タップ判定
		CheckTapNext();

		// 状態監視
		CheckWaitPage();
	}

/// <summary>
/// Set Message For Next Page
/// </summary>
	// ページ送り時の設定
	public void SetDrawPageInit( int nPageNo )
	{
		// Clearing the wait flag lets CheckTapNext process taps on the new page again.
		mWaitFlag = false;

		mMsgDrawCount = 0;
		mMsgDrawMaxCount = 0;

		mState = (eTUTRIAL_STATE)nPageNo;
		
		// All pages are hidden first, so only the requested page is visible afterwards.
		for( int i=0; i<mPageObj.Length; i++ )
		{
			// ページオブジェクト
			if( mPageObj[i] != null ) mPageObj[i].SetActive( false );
		}

		// If the page object or label is null, mMsgDrawMaxCount stays 0. The count then already
		// equals the max, so pages 3, 4, 6, 7 and 8 advance on the next frame without a tap.
		if( mPageObj[ nPageNo ] != null )
		{
			// メッセージ
			if( mMsgLabel[ nPageNo ] != null )
			{
				Debug.Log( TutrialMsg[ nPageNo, mMsgDrawCount ] );
				mMsgLabel[nPageNo].text = TutrialMsg[ nPageNo, mMsgDrawCount ];
				mMsgDrawMaxCount = mPageNum[ nPageNo ];
			}

			mPageObj[ nPageNo ].SetActive( true );
		}

		// 各ページと背景はセットで出す
		mBgObj.SetActive(true );
	}
/// <summary>
/// Tap Check during Tutorial 
/// </summary>
	// 画面タップ時の更新
	void CheckTapNext()
	{
		// 初期化待ちだったら処理をしない
		if( !mMapInitFlag || mWaitFlag ) return;
		
		// チュートリアル中のメッセージ送り
		// メッセージ表示数より少なくて、画面タップ時メッセージ送りする
		if( mState != eTUTRIAL_STATE.eSTATE_PAGE2 && 
			mMsgDrawCount != mMsgDrawMaxCount && 
			BattleInput.GetTouchDown( 0 ) )
		{
			// With mPageNum = 2, the first tap makes the count 1 and shows column 1. The second
			// tap makes it 2, which equals the max, so the label is left alone and the page's case
			// below moves on.
			mMsgDrawCount++;
			// ページで表示できるメッセージの最大数に達していなかったら表示する
			if ( mMsgDrawCount != mMsgDrawMaxCount ) 
			{
				mMsgLabel[ (int)mState ].text = TutrialMsg [ (int)mState, mMsgDrawCount ];
			}
		}

		// 状態別に見た時の更新
		switch( mState )
		{
			// Page 1 advances through card buttons, not through the message count.
			case eTUTRIAL_STATE.eSTATE_PAGE1:
				CheckP1Tap();
				break;
			case eTUTRIAL_STATE.eSTATE_PAGE2:
				CheckP2Tap();		
				break;
			case eTUTRIAL_STATE.eSTATE_PAGE3:
				// Page 4's tap masks are placed right after page 4 is shown, using the hero's and
				// the general's positions at that moment.
				if( mMsgDrawCount == mMsgDrawMaxCount )
				{
					SetDrawPageInit( (int)eTUTRIAL_STATE.eSTATE_PAGE4 );

					// タップ判定マスク配置
					SetP5Mask();
				}
				break;
			case eTUTRIAL_STATE.eSTATE_PAGE4:
				if( mMsgDrawCount == mMsgDrawMaxCount )
				{
					SetDrawPageInit( (int)eTUTRIAL_STATE.eSTATE_PAGE5 );
				}
				break;
			// The demo hand animation and the swipe check run together every frame on page 5.
			case eTUTRIAL_STATE.eSTATE_PAGE5:
				MoveHandUpdate();
				CheckTouchSlide();
				break;
			case eTUTRIAL_STATE.eSTATE_PAGE6:
				if( mMsgDrawCount == mMsgDrawMaxCount )
				{
					SetDrawPageInit( (int)eTUTRIAL_STATE.eSTATE_PAGE7 );
				}
				break;
			// After the last message the battle resumes with all units; SetWait makes mWaitFlag
			// true, so this case is not reached again, and CheckWaitPage then watches the distance
			// to the boss.
			case eTUTRIAL_STATE.eSTATE_PAGE7:
				if( mMsgDrawCount == mMsgDrawMaxCount )
				{
					SetWait();
					mBattleManager.SetGameMoveStopFlag( false );
					//敵と英雄の自動移動開始
					PlayerAutoStart();
					EnemyAutoStart();
					BossAutoStart();
				}
				break;
			// Same resume as page 7; CheckWaitPage then waits for the enemy score to reach 0.
			case eTUTRIAL_STATE.eSTATE_PAGE8:
				if( mMsgDrawCount == mMsgDrawMaxCount )
				{
					// バトル画面戻り
					SetWait();
					mBattleManager.SetGameMoveStopFlag( false );
					PlayerAutoStart();
					EnemyAutoStart();
					BossAutoStart();
				}
				break;
			case eTUTRIAL_STATE.eSTATE_PAGE_END:
				// Only reachable after CheckWaitPage sets the end state and clears mWaitFlag.
				if ( BattleInput.GetTouchDown( 0 ) == true ) 
				{
					// チュートリアル保存
					Global.Save_TutorialPhase( Global.TUTORIAL_STATE.BATTLE_END );
					
					// 強制レベルロード
					Application.LoadLevel( "Tutorial" );
				}
				break;
		}
	}

// Page1
/// <summary>
/// メッセージ送り中のカードタップ時操作
/// </summary>
	// タップ操作
	void CheckP1Tap()
	{
		// Card 0 was summoned in CheckMapInit, so button i summons card i + 1.
		for( int  i=0; i<mP1ButtonObj.Length; i++ )
		{

			if( mP1ButtonObj[ i ].activeSelf )
			{
				// タップ判定
				if ( mP1Button[ i ].IsPush() )
				{
					int nNextNo = i + 1;

					// カードを選択状態にする
					mBattleManager.SetSelectCard( nNextNo );
					// Summons at x = -(panel x) - 360 and y = 100 - i * 50; for example, i = 0
					// gives y 100 and i = 1 gives y 50.
					mBattleManager.SummonUnit(-(mBattleManager.GetPanelMainTransform().localPosition.x) - 360,100 - i * 50);
					// 攻撃開始
					mBattleManager.GetTimerManager().TimerStop();
					// Each new hero is made to wait until the battle is restarted.
					mBattleManager.GetPlayerUnit( nNextNo ).TutorialWaitSet();
					
					// カード数が5枚だったらチュートリアルのメッセージを動かす
					if ( nNextNo < mP1ButtonObj.Length )
					{
						// 今のボタンイベントを切る
						mP1ButtonObj[ i ].SetActive( false );
						mP1ArrowObj[ i ].SetActive( false );
						mP1Button[ i ].ReSet();
						// 次に行う処理を配置する
						mP1ButtonObj[ nNextNo ].SetActive( true );
						mP1ArrowObj[ nNextNo ].SetActive( true );
						mP1Button[ nNextNo ].ReSet();
					}
					else
					{
						// ページを最初から表示する
						SetDrawPageInit( (int)eTUTRIAL_STATE.eSTATE_PAGE2 );	
					}
				}
			}
		}
	}
// Page2

/// <summary>
/// 4つあるオブジェクトの中で３つ押したらメッセージを送る
/// </summary>
	// タップ操作
	void CheckP2Tap()
	{
		// Any touch counts here; the tap position is not checked.
		if( BattleInput.GetTouchDown( 0 ) )
		{
			// 上から順に
			
			// 現在押したページ分と同じ順番のオブジェクトをオフにする
			for( int i=0; i<mP2Obj.Length; i++ )
			{
				mP2Obj[i].SetActive( false );	
			}
			
			// 次のページカウントを加算して、最大数に達成していなかったら
			// 次のページオブジェクトを表示する
			mPage2IconCount++;

			// Trace: tap 1 sets the count to 1 and shows mP2Obj[1]. Tap 2 shows mP2Obj[2] and
			// message column 1. Tap 3 resets the count and resumes heroes and enemies (not
			// bosses), so mP2Obj needs at least three entries.
			if ( mPage2IconCount == PAGE2TAP_MAX ) 
			{
				// ボス前処理
				mPage2IconCount = 0;
				SetWait();
				
				PlayerAutoStart();
				EnemyAutoStart();

				// mState stays page 2 during the wait, so CheckWaitPage compares this snapshot
				// with the live score.
				mEnemyScore = mBattleManager.GetEnemyScoreManager().GetScore();
				mBattleManager.SetGameMoveStopFlag( false );
			}
			else 
			{	
				// 次のページオブジェクト表示
				mP2Obj[mPage2IconCount].SetActive( true );
				
				// ページ2まで行ったらメッセージ変えて自動送りして
				// 次の演出まで行ってもらう
				if ( mPage2IconCount == PAGE2TAP_ELEMENT )
				{
					mMsgLabel[(int)mState].text = TutrialMsg [ (int)mState, 1];
				}
			}
		}
	}

// 状態更新
/// <summary>
/// 停止
/// </summary>
	// バトルを止めて全ページを非表示にしてバトル画面表示
	public void SetWait()
	{		
		mWaitFlag = true;
		// それぞれのカウントを初期化	
		mMsgDrawCount = 0; 
		mMsgDrawMaxCount = 0; 
		// ページオブジェクトとメッセージを全部消す＋暗転解除	
		for( int i=0; i<mPageObj.Length; i++ )
		{
			// ページオブジェクト
			if( mPageObj[i] != null ) mPageObj[i].SetActive( false );
		}

		// Pairs with SetDrawPageInit, which turns the background on with each page.
		mBgObj.SetActive( false );
	}
/// <summary>
/// Get		
/// </summary>
	public bool IsWait()
	{
		// Lets other code see whether the tutorial has handed control back to the battle.
		return mWaitFlag;
	}
/// <summary>
/// Check Map Initialize 
/// </summary>
	// マップ生成の確認
	void CheckMapInit()
	{
		// バトル画面初期化フラグが立っていて、
		// マップ生成が完了された時
		if ( !mMapInitFlag && mBattleManager.GetMapCreatedFlag() ) 
		{			
			// ページを初期化
			SetDrawPageInit( (int)eTUTRIAL_STATE.eSTATE_PAGE1 ); 

			// 召喚
			mBattleManager.SetSelectCard( 0 );
			// Summons card 0 at x = -(panel x) - 200 and y 0.
			mBattleManager.SummonUnit( -(mBattleManager.GetPanelMainTransform().localPosition.x) - 200, 0 );

			// 敵と英雄の自動移動停止
			mBattleManager.GetTimerManager().TimerStop();
			mBattleManager.GetPlayerUnit( 0 ).TutorialWaitSet();
			// Runs once: mMapInitFlag blocks repeats and also gates CheckTapNext.
			mBattleManager.SetGameMoveStopFlag( true );
			mMapInitFlag = true;
		}
	}
/// <summary>
/// Hero AutoStart
/// </summary>
	// 英雄のオートモード開始
	void PlayerAutoStart()
	{
		// Resets player units 0 to 4 regardless of GetPlayerCount, so five player units must
		// exist.
		for( int i=0; i< 5; i++ )
		{
			//英雄のリセット
			mBattleManager.GetPlayerUnit( i ).ResetState();
		}
	}
/// <summary>
/// Enemy Auto Start
/// </summary>
	// 敵の自動操作開始
	void EnemyAutoStart()
	{
		for( int i=0; i<mBattleManager.GetEnemyCount(); i++ )
		{
			// 敵
			mBattleManager.GetEnemyUnit( i ).ResetState();			
		}
	}
/// <summary>
/// Boss Auto Start
/// </summary>
	// ボスの自動操作開始
	void BossAutoStart()
	{
		for( int i=0; i<mBattleManager.GetBossCount(); i++ )
		{
			// ボス
			mBattleManager.GetBossUnit( i ).ResetState();
		}
	}
/// <summary>
/// Case wait page state
/// </summary>
	// 状態監視
	void CheckWaitPage()
	{
		// Each branch checks the condition for the page that was active when SetWait was called.
		if ( mWaitFlag ) 
		{
			// ページが2から開始で状態が変わったら停止を行う
			if ( mState == eTUTRIAL_STATE.eSTATE_PAGE2 ) 
			{	
				// 敵が破壊されたら再戦する
				if ( mEnemyScore != mBattleManager.GetEnemyScoreManager().GetScore() )
				{
					// 敵を殺して次へ行く
					UnitAllWait();
					SetDrawPageInit( (int)eTUTRIAL_STATE.eSTATE_PAGE3 );
					mBattleManager.SetGameMoveStopFlag( true );
				}
			}
			// ページが5から開始でアイコンタップまでHPを減らす
			else if ( mState == eTUTRIAL_STATE.eSTATE_PAGE5 ) 
			{
				// HP満タンになったら、次のメッセージに進める
				if ( mBattleManager.GetPlayerUnit( 0 ).GetHp() == mBattleManager.GetPlayerUnit( 0 ).GetMaxHp() )
				{
					mBattleManager.SetGameMoveStopFlag( true );
					UnitAllWait();
					SetDrawPageInit( (int)eTUTRIAL_STATE.eSTATE_PAGE7 );
				}
			}
			// ページが7から開始でページ移動が完了したら０以外になるときにページが切り替わる
			else if ( mState == eTUTRIAL_STATE.eSTATE_PAGE7 ) 
			{
				Vector2 vGeneralPos 	= mBattleManager.GetGeneralUnit( 0 ).GetNowPosition();
				Vector2 vBossCharaPos 	= mBattleManager.GetBossUnit( 0 ).GetNowPosition();
				
				// Compares against 900 in whatever units GetNowPosition returns, using the first
				// general and the first boss.
				if ( Vector2.Distance( vGeneralPos, vBossCharaPos ) <= 900 )
				{
					// 敵を殺して次へ行く
					UnitAllWait();
					SetDrawPageInit( (int)eTUTRIAL_STATE.eSTATE_PAGE8 );
				}
			}
			// ページが8から開始でスコアが０になったらWaitを解除する
			else if ( mState == eTUTRIAL_STATE.eSTATE_PAGE8 ) 
			{
				// Plays only the clear effect and switches to the end state; clearing mWaitFlag
				// lets the end-state tap be read.
				if ( mBattleManager.GetEnemyScoreManager().GetScore() == 0 )
				{
					mBattleManager.SetClearOnlyEffect();
					mWaitFlag = false;
					mState = eTUTRIAL_STATE.eSTATE_PAGE_END;
				}
			}
		} // !mWaitFlag	
	}

	// 残っているキャラの 
	void UnitAllWait()
	{
		// Only living players and enemies are put into the wait; bosses are paused whatever their
		// HP.
		for ( int i = 0; i < mBattleManager.GetPlayerCount(); i++ ) 
		{
			if ( mBattleManager.GetPlayerUnit( i ).GetHp() > 0 )
			{
				mBattleManager.GetPlayerUnit( i ).ContinueSelectWait();
			}
		}
		
		for( int i=0; i<mBattleManager.GetEnemyCount(); i++ )
		{
			if ( mBattleManager.GetEnemyUnit( i ).GetHp() > 0 )
			{
				mBattleManager.GetEnemyUnit( i ).ContinueSelectWait();
			}
		}
		
		for( int i=0; i<mBattleManager.GetBossCount(); i++ )
		{
			mBattleManager.GetBossUnit( i ).ContinueSelectWait();
		}		
	}
/// <summary>
/// Set Tap Check Zone
/// </summary>
	// ページ5にてタップ判定用マスク配置
	void SetP5Mask()
	{
		// 上に描かれる攻撃可能エリアまたは補助スキル状態の選択範囲のイメージ
		// トレースしているトレースオブジェクトと同じ位置にキャラを配置する＋補助系の範囲のオフセット位置
		Vector2 vTargetPos = mBattleManager.GetPlayerUnit( 0 ).GetNowPosition();
		// The start tap box goes to hero 0's converted position and the end box to general 0's,
		// both at z = -1 so they sit in front.
		Vector3 vOffsetRange =  SetPosition( vTargetPos.x, vTargetPos.y );
		vOffsetRange.z = -1;
		mP5UnitTapS.transform.localPosition = vOffsetRange;
		mHandStartPos = vOffsetRange;

		vTargetPos = mBattleManager.GetGeneralUnit( 0 ).GetNowPosition();
		vOffsetRange =  SetPosition( vTargetPos.x, vTargetPos.y );
		vOffsetRange.z = -1;
		mP5UnitTapE.transform.localPosition = vOffsetRange;
		mHandEndPos = vOffsetRange;

		// The hero-to-general offset is applied from the hand's current position, so the demo
		// stroke has the same length and direction as the real drag.
		Vector2 direction = new Vector2( mHandEndPos.x - mHandStartPos.x, mHandEndPos.y - mHandStartPos.y );
		mHandStartPos = mP5Hand.transform.localPosition;
		
		mHandEndPos = mHandStartPos;
		mHandEndPos.x += direction.x;
		mHandEndPos.y += direction.y;

		mHandDir = direction;
		// A zero-length offset normalizes to zero in Unity, which would leave the hand in place.
		mHandDir.Normalize();
	}
	
	Vector3 SetPosition( float pos_x, float pos_y )
	{
		// Adds the main panel's local position, then scales both axes; for example, (100, 50) with
		// panel (-200, 0) becomes (-100, 50) * 1.1594203 ≈ (-115.94, 57.97).
		float fChange	= 1.1594203f;

		Vector3 vChangePos = new Vector3();

		// ポジションの取得
		vChangePos.x = pos_x + mBattleManager.GetPanelMainTransform().localPosition.x;
		vChangePos.y = pos_y + mBattleManager.GetPanelMainTransform().localPosition.y;

		// 拡大率を書ける。変更する
		vChangePos.x *= fChange;
		vChangePos.y *= fChange;

		return vChangePos;
	}
/// <summary>
/// Update Hand Tap 
/// </summary>
	// ページ5時スワイプ判定
	void CheckTouchSlide()
	{
		// Two phases: a touch-down inside mBoxTapS starts the drag, and a release inside mBoxTapE
		// completes it.
		if ( !mTapSlideFlag ) 
		{
			if ( BattleInput.GetTouchDown( 0 ) )
			{
				//タッチした位置を入れる。
				Vector3 vPos = new Vector3( BattleInput.GetPositionX(0),  BattleInput.GetPositionY(0), 0 );
				mBoxRay = this.mUiCamera.ScreenPointToRay(vPos);
				
				//BOX判定
				RaycastHit hit;
				if( mBoxTapS.Raycast (mBoxRay, out hit, Mathf.Infinity))
				{
					mBattleManager.GetPlayerUnit( 0 ).TutorialSetSelect( true );
					mTapSlideFlag = true;
				}
			}
		}
		else if ( mTapSlideFlag ) 
		{
			// While dragging, the arrow is redrawn each frame from hero 0 to the current touch.
			float fOffsetSummonY =  mBattleManager.GetPlayerUnit( 0 ).GetArmyParam().paramSummonEffOffsetY;
			
			Vector2 summonGridPos		= mBattleManager.GetPlayerUnit( 0 ).GetNowPosition();
			Vector2 currentPos			= mTouchManager.GetTouchPos();
			mTouchManager.SetDrawArrow( summonGridPos, 
			                            currentPos, 
			                            fOffsetSummonY ); 
			
			// スワイプ終了時判定したらWaitを開始する
			if ( BattleInput.GetTouchUp( 0 ) )
			{
				Vector3 vPos = new Vector3( BattleInput.GetPositionX(0),  BattleInput.GetPositionY(0), 0 );
				mBoxRay = this.mUiCamera.ScreenPointToRay(vPos);
				
				// 指定した位置に
				RaycastHit hit;
				// On a release inside the end box, hero 0 is sent into recovery mode at the
				// general's position. The other four heroes and all enemies resume, and SetWait
				// keeps mState at page 5 so CheckWaitPage waits for full HP.
				if( mBoxTapE.Raycast (mBoxRay, out hit, Mathf.Infinity))
				{					
					//キャラ毎の処理でない待ち時間0のキャラが動けないから此処で解除する。

					//回復場所の決定＋動き
					Vector2 vTapTargetPos = mBattleManager.GetGeneralUnit( 0 ).GetNowPosition();
					mBattleManager.GetPlayerUnit( 0 ).ResetState();
					mBattleManager.GetPlayerUnit( 0 ).IsSelectObject( -1, -1 );
					mBattleManager.GetPlayerUnit( 0 ).SetSelectPoint( vTapTargetPos.x, vTapTargetPos.y );
					mBattleManager.GetPlayerUnit( 0 ).SetRecoveryMode( vTapTargetPos.x, vTapTargetPos.y );

					SetWait();
					mBattleManager.SetGameMoveStopFlag( false );

					mBattleManager.GetPlayerUnit( 1 ).ResetState();
					mBattleManager.GetPlayerUnit( 2 ).ResetState();
					mBattleManager.GetPlayerUnit( 3 ).ResetState();
					mBattleManager.GetPlayerUnit( 4 ).ResetState();
					
					// 敵と英雄の自動移動開始
					EnemyAutoStart();

					// 終了時にUsingエフェクトがオンになっているのでオフする
					mTouchManager.OffDrawArrow();
				}
				// 違ったら戻す、のでリセットする
				else
				{
					// あってなかったらスワイプとエフェクトの調整を止める
					mTouchManager.OffDrawArrow();

					//スワイプ判定だけに戻る
					mTapSlideFlag = false;
					mBattleManager.GetPlayerUnit( 0 ).TutorialSetSelect( false );
				}
			}
		}
	}
	
// モーションを開始する
/// <summary>
/// Move Hand Update
/// </summary>
	// ハンドの状態更新
	void MoveHandUpdate()
	{
		switch ( mHandWaitState ) 
		{
	        //初動
			case 0:
				// モーション
				AnimatorStateInfo infoHandAnim = mHandAnim.GetCurrentAnimatorStateInfo( 0 );
				// Waits until the current clip has played once before starting the slide.
				if ( infoHandAnim.normalizedTime >= 1.0f ) 
				{
					mHandAnim.Play( "tuto_hand",-1,0.0f );
		            mHandWaitState++;
				}
				break;
			//指が動く
			case 1: 
				Vector3 vCurPos = mP5Hand.transform.localPosition;
				
				// Moves 10 units per frame along the unit direction found in SetP5Mask.
				vCurPos.x += mHandDir.x * HAND_SPEED;
				vCurPos.y += mHandDir.y * HAND_SPEED;
				// Once close enough, the hand snaps exactly onto the end point and the release
				// clip starts.
				if ( CollisionUtil.FastDistance( mHandEndPos, vCurPos ) <= HAND_SPEED_LEN ) 
				{
					vCurPos = mHandEndPos; 
					mHandAnim.Play( "tuto_hand_off",-1,0.0f );
					mHandWaitState++;	
				}
				mP5Hand.transform.localPosition = vCurPos;
				break;
			//アニメーション終了待ち
			case 2:
				// アニメーション終了	
				if ( mHandAnim.GetCurrentAnimatorStateInfo( 0 ).normalizedTime >= 1.0f ) 
				{
					// 先頭に戻す
					mHandAnim.Play( "tuto_hand_on",-1,0.0f );
					
					// Restarts the loop from the saved start position.
					mHandWaitState = 0;
					mP5Hand.transform.localPosition = mHandStartPos;
				}
				break;
		}
	}
} // end class
