using UnityEngine;

/// <summary>
/// Plays the character cut-in of a skill: the unit's picture, its name plate, the skill name,
/// the chain number and the element effect of the unit. Set the parts, call SetCutInPlayInit and
/// Play, then wait for IsSkillStart (the attack may begin) or IsEnd (the cut-in is over).
/// </summary>
public class CutInChrManager : MonoBehaviour
{
	/// <summary>
	/// Frames from Play until the attack may start, and until the cut-in has closed.
	/// </summary>
	private const int SKILL_START_FRAME	= 40;
	private const int END_FRAME			= 60;
	private const int CUT_IN_MAX		= 5;

	public SpriteRenderer	mChrRenderer;		//キャラ画像
	public SpriteRenderer	mNameRenderer;		//名前画像
	public UILabel			mSkillNameLabel;	//スキル名
	public UILabel			mChainLabel;		//チェイン数

	private GameObject[]	mCutInEffect = new GameObject[CUT_IN_MAX];	//属性エフェクト
	private int				mCutInID;			//カットインするユニット
	private int				mCutInType;			//カットインタイプ
	private int				mFrame;
	private bool			mPlayFlag;
	private bool			mSkillStartFlag;
	private bool			mEndFlag;

	void Awake()
	{
		mCutInID = 0;
		mCutInType = 0;
		mFrame = 0;
		mPlayFlag = false;
		mSkillStartFlag = false;
		// True means idle, so IsEnd reports finished before any cut-in starts.
		mEndFlag = true;
	}

	//カットイン用属性エフェクトのセット
	public void SetCutInEffect( int nCardID, GameObject cEffect )
	{
		mCutInEffect[nCardID] = cEffect;
	}

	public void SetCutInID( int nID )
	{
		mCutInID = nID;
	}

	public void SetChrSprite( Sprite cSprite )
	{
		mChrRenderer.sprite = cSprite;
	}

	public void SetNameSprite( Sprite cSprite )
	{
		mNameRenderer.sprite = cSprite;
	}

	public void SetSkillName( string strName )
	{
		mSkillNameLabel.text = strName;
	}

	//チェイン数 (1以上で表示)
	public void SetChainNo( int nNo )
	{
		if( nNo > 0 )
		{
			mChainLabel.text = nNo.ToString() + " Chain";
			mChainLabel.gameObject.SetActive( true );
		}
		else
		{
			mChainLabel.gameObject.SetActive( false );
		}
	}

	//カットイン再生の初期化
	public void SetCutInPlayInit( int nType )
	{
		mCutInType = nType;
		mFrame = 0;
		mPlayFlag = false;
		mSkillStartFlag = false;
		mEndFlag = false;
	}

	//カットイン再生
	public void Play()
	{
		mFrame = 0;
		mPlayFlag = true;
		if( mCutInEffect[mCutInID] != null )
		{
			mCutInEffect[mCutInID].SetActive( true );
		}
	}

	public bool IsSkillStart()
	{
		return mSkillStartFlag;
	}

	public bool IsEnd()
	{
		return mEndFlag;
	}

	void Update()
	{
		if( !mPlayFlag )
		{
			return;
		}
		mFrame++;
		if( mFrame >= SKILL_START_FRAME )
		{
			mSkillStartFlag = true;
		}
		if( mFrame >= END_FRAME )
		{
			// The effect of the unit is hidden again and the cut-in waits for the next Play.
			if( mCutInEffect[mCutInID] != null )
			{
				mCutInEffect[mCutInID].SetActive( false );
			}
			mPlayFlag = false;
			mEndFlag = true;
		}
	}
}
