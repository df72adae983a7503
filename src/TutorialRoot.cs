/*
 * Runs the tutorial as a frame-by-frame state machine over the tutorial phase saved in Global.
 * Each Update either loads the scene for the current phase, or, for an _END phase, saves the next
 * phase and queues a progress upload when connected. _LoadFunc starts an async load with
 * activation held back, then releases activation on a later call, so it depends on Update calling
 * it again while the phase is unchanged. MyState and MyAsyncOperation carry that load between
 * frames.
 */
using UnityEngine;


public class TutorialRoot : MonoBehaviour
{
	// 状態
	private enum STATE
	{
		INIT,
		LOAD,
		TRANS
	}

	void Awake()
	{
        // ターゲットフレームレート設定
		Application.targetFrameRate = Global.DefaultFPS;

        // When not connected, the Title scene is requested; the rest of Awake still runs.
        if( !dataContainer.Connecting )
        {
            Application.LoadLevel( "Title" );
        }
		// A NONE phase is saved as INIT so Update starts from the first step.
		if( Global.Get_TutorialPhase() == Global.TUTORIAL_STATE.NONE )
		{
			Global.Save_TutorialPhase( Global.TUTORIAL_STATE.INIT );
		}

        if( Global.firstDataCheck == false )
        {
            Application.LoadLevel( "DataCheck" );
        }
		
		MyState = STATE.INIT;
	}

	void Start()
	{
        LoadingIcon.Instance.OFF( null );
	}
	
	void Update()
	{
		// An _END case saves the next phase, which the next frame acts on: AGREEMENT_END saves
		// FIRST_DL and uploads progress 0, then the following frame loads FirstDownload.
		switch( Global.Get_TutorialPhase() )
		{
		// 初期状態の場合
		case Global.TUTORIAL_STATE.INIT:
			// 技術検証なら飛ばす
			if( Global.TutorialSkip == false )
			{
				// With TutorialSkip set, INIT goes straight to NAME_ENTRY, bypassing agreement,
				// download, prologue, both stories and battle.
				Global.Save_TutorialPhase( Global.TUTORIAL_STATE.AGREEMENT );
			}
			else
			{
				Global.Save_TutorialPhase( Global.TUTORIAL_STATE.NAME_ENTRY );
			}
			
			break;
			
		// チュートリアル1
		case Global.TUTORIAL_STATE.AGREEMENT:
			_LoadFunc( "Tutorial_Agreement" );
			break;
		case Global.TUTORIAL_STATE.AGREEMENT_END:
			Global.Save_TutorialPhase( Global.TUTORIAL_STATE.FIRST_DL );
			SetTutorialProgress( 0 );
			break;
			
		case Global.TUTORIAL_STATE.FIRST_DL:
			_LoadFunc( "FirstDownload" );
			break;
		case Global.TUTORIAL_STATE.FIRST_DL_END:
			Partytrack.sendEvent( 31005 );
			Global.Save_TutorialPhase( Global.TUTORIAL_STATE.PROLOGUE );
			SetTutorialProgress( 1 );
			break;
			
		// プロローグ
		case Global.TUTORIAL_STATE.PROLOGUE:
			_LoadFunc( "Prologue" );
			break;
		case Global.TUTORIAL_STATE.PROLOGUE_END:
			Global.Save_TutorialPhase( Global.TUTORIAL_STATE.STORY1 );
			SetTutorialProgress( 2 );
			break;
		
		// ストーリー1
		case Global.TUTORIAL_STATE.STORY1:
			_LoadFunc( "Story" );
			break;
		case Global.TUTORIAL_STATE.STORY1_END:
			Global.Save_TutorialPhase( Global.TUTORIAL_STATE.BATTLE );
			SetTutorialProgress( 3 );
			break;
			
		// バトル
		case Global.TUTORIAL_STATE.BATTLE:
			_LoadFunc( "BattleLoad" );
			break;
		case Global.TUTORIAL_STATE.BATTLE_END:
			Global.Save_TutorialPhase( Global.TUTORIAL_STATE.STORY2 );
			SetTutorialProgress( 4 );
			break;
			
		// ストーリー2
		case Global.TUTORIAL_STATE.STORY2:
			_LoadFunc( "Story" );
			break;
		case Global.TUTORIAL_STATE.STORY2_END:
			Global.Save_TutorialPhase( Global.TUTORIAL_STATE.NAME_ENTRY );
			SetTutorialProgress( 5 );
			break;
		
		// 名前入力
		case Global.TUTORIAL_STATE.NAME_ENTRY:
			_LoadFunc( "Tutorial_NameEntry" );
			break;
		case Global.TUTORIAL_STATE.NAME_ENTRY_END:
			// 技術検証なら飛ばす
			Partytrack.sendEvent( 31008 );
			// The skip path saves END without uploading, so progress values 6 and 7 are not sent.
			if( Global.TutorialSkip == false )
			{
				Global.Save_TutorialPhase( Global.TUTORIAL_STATE.STORY3 );
				SetTutorialProgress( 6 );
			}
			else
			{
				Global.Save_TutorialPhase( Global.TUTORIAL_STATE.END );
			}
			break;
			
		// ストーリー3
		case Global.TUTORIAL_STATE.STORY3:
			_LoadFunc( "Story" );
			break;
		case Global.TUTORIAL_STATE.STORY3_END:
			Global.Save_TutorialPhase( Global.TUTORIAL_STATE.END );
			SetTutorialProgress( 7 );
			break;
			
		// チュートリアル終了
		case Global.TUTORIAL_STATE.END:
            Global.Save_PanelMissionTutorialIsFirst();
            _LoadFunc( "Tutorial_Login" );
			break;
		
		// 初期化忘れ対処のため
		case Global.TUTORIAL_STATE.NONE:
		// Any other value restarts the flow at INIT.
		default:
			Global.Save_TutorialPhase( Global.TUTORIAL_STATE.INIT );
			break;
		
		}
	}
	
	void _LoadFunc( string name )
	{
		switch( MyState )
		{
		case STATE.INIT:
			// The first call begins loading but holds activation, and MyState becomes TRANS, so
			// the next frame's call allows the scene to activate once loading finishes.
			MyAsyncOperation = Application.LoadLevelAsync( name );
			MyAsyncOperation.allowSceneActivation = false;
			// 次の更新からトランジションへ
			MyState = STATE.TRANS;
			break;
		
		case STATE.LOAD:
			break;
		
		case STATE.TRANS:
			MyAsyncOperation.allowSceneActivation = true;
			break;
		}
	}


    // シーンチュートリアルのフェイズを進める
    private void SetTutorialProgress( int nID )
    {
        // Uploads only when connected; nID is the progress index 0 to 7, and the upload is queued
        // as a task on dataContainer.Cm.
        if( true == dataContainer.Connecting )
        {
            dataContainer.Cm.setTask( dataContainer.uploadUserProgress( nID ) );
        }
    }

	
	STATE MyState;
	AsyncOperation MyAsyncOperation;
}
