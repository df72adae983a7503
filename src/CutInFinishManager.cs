using UnityEngine;

/// <summary>
/// Plays the finish cut-in of a skill: the finishing picture of the unit with the element line
/// effect of the unit. Set the sprite and call SetCutInPlayInit, then Play; it closes by itself.
/// </summary>
public class CutInFinishManager : MonoBehaviour
{
	/// <summary>
	/// Frames the finish cut-in stays on screen.
	/// </summary>
	private const int END_FRAME		= 30;
	private const int CUT_IN_MAX	= 5;

	public SpriteRenderer	mFinishRenderer;	//フィニッシュ画像

	private GameObject[]	mCutInEffect = new GameObject[CUT_IN_MAX];	//属性エフェクト
	private int				mCutInID;
	private int				mCutInType;			//フィニッシュタイプ
	private int				mFrame;
	private bool			mPlayFlag;

	//カットイン用属性エフェクトのセット
	public void SetCutInEffect( int nCardID, GameObject cEffect )
	{
		mCutInEffect[nCardID] = cEffect;
	}

	public void SetFinishSprite( Sprite cSprite )
	{
		mFinishRenderer.sprite = cSprite;
	}

	//カットイン再生の初期化
	public void SetCutInPlayInit( int nType )
	{
		mCutInType = nType;
		mFrame = 0;
		mPlayFlag = false;
	}

	//カットイン再生
	public void Play( int nID )
	{
		mCutInID = nID;
		mFrame = 0;
		mPlayFlag = true;
		if( mCutInEffect[mCutInID] != null )
		{
			mCutInEffect[mCutInID].SetActive( true );
		}
	}

	void Update()
	{
		if( !mPlayFlag )
		{
			return;
		}
		mFrame++;
		if( mFrame >= END_FRAME )
		{
			if( mCutInEffect[mCutInID] != null )
			{
				mCutInEffect[mCutInID].SetActive( false );
			}
			mPlayFlag = false;
		}
	}
}
