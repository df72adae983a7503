/*
 * Drives the end-of-battle friend request as a three-state machine: selecting, waiting for the
 * friend reply, and ending. Update polls the menu's flags and the battle manager's reply status to
 * advance. In the end state a full-screen sprite fades in, and once it is opaque the battle root
 * is destroyed and BattleEndScene is loaded.
 */
using Battle;
using UnityEngine;

public class FriendSelect : MonoBehaviour
{
	private const float  ADD_ALPHA = 0.1f;				//フェードイン値

	public BattleManager_Script  mBattleManager;		//078-043
	public FriendMenuDraw		 mFriendMenu;			//016-004
	public BtnFriendErrorCheck   mErrorCheck;			//085-001

	public UISprite  mFade;								//016-002

	bool  mInitFlag;									//016-005
	float	mAlpha;										//16-009
	Color	mColor;										//16-011

	//フレンド選択ステート
	enum  eFRIEND_STATE
	{
		eSELECT_STATE,									//フレンド選択中
		eWAIT_STATE,									//通信待ち状態
		eEND_STATE										//フレンド選択終了
	};

	//フレンド選択ステートナンバー
	eFRIEND_STATE  mState;								//016-006

	//***********************************************************
	void Awake()
	{
		mInitFlag = false;								//016-008
		mState = eFRIEND_STATE.eSELECT_STATE;			//016-007
		
		mAlpha = 0f;									//016-010
		// The fade sprite starts as fully transparent white; CheckEndEffect later raises only its
		// alpha.
		mColor = new Color( 1f, 1f, 1f, this.mAlpha );	//016-012
		mFade.color = this.mColor;						//016-013
	}

	//***********************************************089-031
	void  OnEnable()
	{
		this.mFriendMenu.gameObject.SetActive( true );	//フレンド画面を表示				089-043

		// Update does nothing until this flag is set, so the state machine starts only after the
		// first enable.
		this.mInitFlag = true;							//初期化フラグONにする				089-032
	}

	//***********************************************089-044
	public void FriendErrorDraw(int nType)
	{
		//申請結果を表示してメニューを閉じる
		if( nType == -1 )
		{
			// Result codes -1, 0, 1 and 2 each pick one error-check display; any other value sets
			// nothing on mErrorCheck but still closes the friend select object.
			this.mErrorCheck.SetNoError();		//フレンド申請可能状態
		}else if( nType == 0 )
		{
			this.mErrorCheck.SetMyFriendMax();	//フレンド申請不可能状態(自分のフレンドが満杯)
		}else if( nType == 1 )
		{
			this.mErrorCheck.SetOpponentFriendMax();	//フレンド申請不可能状態(友達のフレンドが満杯)
		}else if( nType == 2 )
		{
			this.mErrorCheck.SetOpponentListMax();	//フレンド申請不可能状態(友達の申請リストが満杯)
		}
		
		mBattleManager.GetFriendSelectObj().SetActive( false );	//フレンド選択画面を閉じる
	}

	//************************************************************

	void Update()
	{
		//初期化完了
		if( mInitFlag == true )
		{
			switch( mState )
			{
			//フレンド選択中
			case  eFRIEND_STATE.eSELECT_STATE:		//089-046
				//フレンド申請へ
				if( mFriendMenu.IsWaitFlag() == true )
				{
					this.mState = eFRIEND_STATE.eWAIT_STATE;
				//フレンド選択終了
				}else if( mFriendMenu.IsCloseEndFlag() == true )
				{
					this.mState = eFRIEND_STATE.eEND_STATE;
				}
				break;
				
			//通信待ち状態
			case  eFRIEND_STATE.eWAIT_STATE:
				//フレンドの応答通信が完了して、通信待ちフラグが開いている場合
				if( mBattleManager.IsFriendConnect() == true && mFriendMenu.IsWaitFlag() == true )
				{
					// Reached only once the battle manager reports the reply finished; the menu's
					// wait flag stays true after the menu deactivates itself, so that check does
					// not hold this back.
					this.mState = eFRIEND_STATE.eEND_STATE;
				}
				break;
				
			//フレンド選択終了
			case  eFRIEND_STATE.eEND_STATE:
				//表示終了演出終了
				if( CheckEndEffect() == true )
				{
					//バトルシーン終了
					Object.Destroy( mBattleManager.mBattleRoot.gameObject );
					Resources.UnloadUnusedAssets();
					// With StoryEndFlag false the story start flag is cleared and MyPage is
					// queued; otherwise Story is queued. Both routes load BattleEndScene first.
					if (BattleData.StoryEndFlag == false) {
						BattleData.StoryStartFlag = false;
						BattleData.NextSceneName = "MyPage";
						Application.LoadLevel("BattleEndScene");

					} else {
						BattleData.NextSceneName = "Story";
						Application.LoadLevel("BattleEndScene");
					}



				}
				break;
			}
		}
	}

	//---------------------------------------------------------

	//***********************************************************
	//終了演出
	bool  CheckEndEffect()
	{
		// Adds 0.1 alpha per call, clamped at 1, so from 0 the fade is full after about ten Update
		// frames and only then returns true.
		bool	bFlag = false;
		
		//フェードイン演出
		this.mAlpha += ADD_ALPHA;
		if(  mAlpha >= 1f )
		{
			bFlag = true;
			this.mAlpha = 1f;
		}
		this.mColor.a = this.mAlpha;
		this.mFade.color = this.mColor;
		
		return  bFlag;
	}
	
	//*****************************************************089-049
	
	public void OnEscapePress()
	{
		// Back input acts only once initialized and while still selecting; it bypasses the menu
		// flags and jumps straight to the end fade.
		if( this.mInitFlag == true )
		{
			if( this.mState == eFRIEND_STATE.eSELECT_STATE )
			{
				this.mBattleManager.GetAudioManager().PlaySe( Common.SE_ARMY_SELECT_1_INDEX );

				this.mFriendMenu.gameObject.SetActive( false );
				this.mState = eFRIEND_STATE.eEND_STATE;
			}
		}
	}
}
