/*
 * Shows a yes/no friend-request prompt with the player's character portrait, frame and job icon
 * beside the support user's name, rank, last login and level. Each enable resets both result
 * flags, refills the display and replays the open animation. Update watches the two buttons. The
 * chosen button sets its flag and deactivates the menu. The owning screen polls those flags
 * through IsWaitFlag and IsCloseEndFlag.
 */
using Battle;
using UnityEngine;
using System.Collections;

public class FriendMenuDraw : MonoBehaviour
{
	public  BattleManager_Script  mBattleManager;		//078-011

	public UI2DSprite	mChrSprite;						//078-012
	public UISprite		mFrameSprite;					//078-013
	public UISprite		mJobSprite;						//078-014
	
	public UILabel		mFriendNameLabel;				//078-015
	public UILabel		mRankLabel;						//078-016
	public UILabel		mLoginLabel;					//078-017
	public UILabel		mFriendMsgLabel;				//078-018
	public UILabel		mFriendLvLabel;					//078-022
	public BtnFriendSelect		mBtnYes;				//078-019
	public BtnFriendSelect		mBtnNo;					//078-020
	
	public GameObject	mWindow;						// 作成日変更 2014/03/03

	bool		mWaitFlag;								//078-021
	bool		mCloseEndFlag;							//078-024
	
	private const float	OpenTime = 0.3f;				// 作成日変更 2014/03/03

	/// <summary>
	/// Indexed by the cast of paramElementType, so that value must be 0 to 4 or the lookup throws
	/// IndexOutOfRangeException.
	/// </summary>
	private readonly string[]	FRAME_NAME_TBL =		//078-023
	{
		"tx_cardframe_r", 
		"tx_cardframe_b", 
		"tx_cardframe_g",
		"tx_cardframe_y",
		"tx_cardframe_p",
	};

	/// <summary>
	/// Indexed by the cast of paramArmyType, which must be 0 to 5 for the same reason.
	/// </summary>
	private readonly string[]	JOB_NAME_TBL   =		//078-024
	{
		"tx_job_soldier", 
		"tx_job_spear",
		"tx_job_bow",
		"tx_job_knight",
		"tx_job_magic",
		"tx_job_shield",
	};

	void Awake()
	{
		this.mWaitFlag = false;							//078-025
		this.mCloseEndFlag = false;						//078-026
	}

	
	// 作成日変更 2014/03/03
	void OnEnable()										//078-027
	{
		// Flags are cleared here as well as in Awake because the menu deactivates itself on every
		// choice and is enabled again for the next prompt; stale flags would end that prompt at
		// once.
		this.mWaitFlag = false;							//078-028
		this.mCloseEndFlag = false;						//078-029

		//操作キャラを表示する						078-030
		this.mChrSprite.sprite2D		= mBattleManager.mBattleRoot.mPlayerSprite[4];
		this.mFrameSprite.spriteName	= FRAME_NAME_TBL[ (int)mBattleManager.mBattleRoot.mPlayerArmyParam[ 4 ].paramElementType ];
		this.mJobSprite.spriteName		= JOB_NAME_TBL[ (int)mBattleManager.mBattleRoot.mPlayerArmyParam[ 4 ].paramArmyType ];	
		
		this.mChrSprite.MakePixelPerfect();
		this.mFrameSprite.MakePixelPerfect();
		this.mJobSprite.MakePixelPerfect();
		
		//フレンド情報を表示する						078-031
		this.mFriendNameLabel.text = dataContainer.SupportUser.name;
		this.mRankLabel.text = dataContainer.SupportUser.rank.ToString();
		this.mLoginLabel.text = SummonUtil.GetLastTime( dataContainer.SupportUser.time_ago );
		this.mFriendMsgLabel.text = "フレンド申請しますか？";
		
		this.mFriendLvLabel.text = "Lv" + dataContainer.SupportUser.card_level;			//078-032
		
		this.mBtnYes.gameObject.SetActive(true);										//078-034
		this.mBtnNo.gameObject.SetActive(true);											//078-035
	
 
		// Starts the window at 0.2 scale and 0.1 alpha, then scales it to 1 with an overshooting
		// ease and fades it to full alpha, both over OpenTime.
		this.mWindow.transform.localScale = new Vector3( 0.2f, 0.2f, 0.2f );
		TweenAlpha.Begin( mWindow.gameObject, 0f, 0.1f );
		Hashtable hash = iTween.Hash("scale", Vector3.one, "time", OpenTime, "easetype", iTween.EaseType.easeInOutBack );
		iTween.ScaleTo( mWindow.gameObject, hash );
		TweenAlpha.Begin( mWindow.gameObject, OpenTime, 1f );
		
	}

	//***************************************************089-048
	void Update()
	{
		// Yes is checked first, so if both buttons report selected in the same frame only the wait
		// flag is set.
		if( this.mBtnYes.IsSelect() )		//ボタンの選択状態
		{
			this.mWaitFlag = true;				//通信待ち状態にする

			this.gameObject.SetActive( false );	//メニューを無効化

		}else if( this.mBtnNo.IsSelect() )
		{
			this.mCloseEndFlag = true;			//フレンド選択終了状態にする

			this.gameObject.SetActive( false );	//メニューを無効化

		}
	}

	//***************************************************089-045
	public bool IsWaitFlag()
	{
		return this.mWaitFlag;		//フレンド申請状態を取得する
	}

	//***************************************************089-046
	public bool IsCloseEndFlag()
	{
		return this.mCloseEndFlag;	//選択終了状態を取得する
	}
}
