/*
 * Runs the yes/no window for leaving a battle. OnEnable resets the choice and pops the window from
 * 0.2 to full scale while fading it in. Update polls the two buttons. Yes fades mFade to opaque,
 * then destroys the battle root, clears the BattleData story flags and loads BattleEndScene with
 * MyPage as the next scene. No, or escape, hides this window and re-shows the battle menu.
 */
using Battle;
using UnityEngine;
using System.Collections;



public class LastSelectMenu : MonoBehaviour 
{
	private const float 	OpenTime		= 0.3f;
	private const float		ADD_ALPHA		= 0.1f;
	
	public BattleManager_Script	mBattleManager;
	public BtnLastSelect		mBtnYes;
	public BtnLastSelect		mBtnNo;
	public UISprite				mFade;
	public GameObject			mWindow;
	
	/// <summary>
	/// -1 while undecided, 0 after yes, 1 after no.
	/// </summary>
	private int					mSelectBtn;
	private float				mAlpha;
	private Color				mColor;
	
	private void Awake()
	{
		mAlpha				= 0.0f;
		mColor				= new Color( 1.0f , 1.0f , 1.0f , mAlpha );
		mFade.color			= mColor;
		mSelectBtn			= -1;
		
	}
	
	void Update () 
	{
		if( mSelectBtn == -1 )
		{
			if( mBtnYes.GetSelectFlag() )
			{
				mBtnNo.SetSelectFlag( true );
				mSelectBtn = 0;
			}
			else if( mBtnNo.GetSelectFlag() )
			{
				mBtnYes.SetSelectFlag( true );
				mSelectBtn = 1;
			}
		}
		else if( mSelectBtn == 0 )
		{
			// mAlpha grows by 0.1 each frame, so the exit waits about ten frames until the fade
			// reaches 1.0.
			if( CheckEndEffect() )
			{
				Destroy( mBattleManager.mBattleRoot.gameObject );
				Resources.UnloadUnusedAssets();
				
				BattleData.StoryStartFlag = false;
				BattleData.StoryEndFlag = false;
				BattleData.NextSceneName = "MyPage";
				Application.LoadLevel( "BattleEndScene" );
			}
		}
		else if( mSelectBtn == 1 )
		{
			mSelectBtn = -1;
			mBtnYes.SetSelectFlag( false );
			mBtnNo.SetSelectFlag( false );
			mBattleManager.GetMenuObj().SetActive( true );
			mBattleManager.GetLastSelectObj().SetActive( false );
		}
		
	}
	
	private bool CheckEndEffect()
	{
		bool		retFlag;
		
		retFlag = false;
		
		mAlpha += ADD_ALPHA;
		if( mAlpha >= 1.0f )
		{
			retFlag = true;
			mAlpha = 1.0f;
		}
		mColor.a = mAlpha;
		mFade.color = mColor;
		
		return( retFlag );
		
	}
	
	private void OnEnable()
	{
		mSelectBtn = -1;
		mBtnYes.SetSelectFlag( false );
		mBtnNo.SetSelectFlag( false );
		
		mWindow.transform.localScale = new Vector3( 0.2f , 0.2f , 0.2f );
		// Zero duration sets the window alpha to 0.1 at once; the tween below then brings it to 1
		// over OpenTime.
		TweenAlpha.Begin( mWindow.gameObject , 0.0f , ADD_ALPHA );
		// ignoretimescale lets the window open even while the time scale is zero.
		Hashtable hashTween = iTween.Hash( "scale", Vector3.one, "time", OpenTime, "easetype", iTween.EaseType.easeInOutBack, "ignoretimescale", true );
		iTween.ScaleTo( mWindow.gameObject , hashTween );
		TweenAlpha.Begin( mWindow.gameObject , OpenTime , 1.0f );
		
	}
	
	public void OnEscapePress()
	{
		// Ignored once yes is chosen, so the exit fade cannot be cancelled.
		if( mSelectBtn != 0 )
		{
			mBattleManager.GetAudioManager().PlaySe( Common.SE_ARMY_SELECT_1_INDEX );
			
			mSelectBtn = -1;
			mBtnYes.SetSelectFlag( false );
			mBtnNo.SetSelectFlag( false );
			mBattleManager.GetMenuObj().SetActive( true );
			mBattleManager.GetLastSelectObj().SetActive( false );
		}
	}
}
