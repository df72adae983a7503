/*
 * Plays a raid-boss entry effect: after a short delay it shows the entry animation and plays a
 * voice once. When the animation ends, it fades in a boss info node and waits for a screen tap.
 * Initiliaze must supply the atlas and animator before Open. Update moves from Init to Wait, then
 * Anim, then ClickWait. The tap destroys the animator, stops the voice and raises OnClick.
 */
using System;
using UnityEngine;

using CalreTo.SummonRoad;
public class RaidNewModelEffect : MonoBehaviour
{
	private enum State
	{
		Non = 0,
		Init,
		Wait,
		Anim,
		ClickWait
	}
	
	private State m_State;
	
	/// <summary>
	/// Raised when the animation has finished, before any tap.
	/// </summary>
	public System.Action OnComplete;
	public System.Action OnClick;

	[SerializeField] private Transform				 m_CameraPivot;
	[SerializeField] private OnClickCallAction	 	 m_ScreenClick;
	
	private Animator 				m_Anim;
	private UIAtlas					m_RaidAtlas;	//	レイドアトラス
	private LitJson.CalreTo.RaidBossContainer 	m_RaidBossData; //	データ
	private RaidVersusSimpleNode	m_RaidVersusSimpleNode; // シンプルノード

	private float					m_WaitTime = 0;

	System.Action					m_PlayVoice;
    System.Action					m_StopVoice;


	/// <summary>
	/// Only the first call adopts the given animator, by reparenting it under the camera pivot;
	/// later calls keep it and only hide it.
	/// </summary>
	public void Initiliaze( LitJson.CalreTo.RaidBossContainer raid_boss, Animator netry_anim, UIAtlas raid_atlas , System.Action play_voice , System.Action stop_voice)
	{
		m_RaidAtlas = raid_atlas;
		m_RaidBossData = raid_boss;
		m_PlayVoice = play_voice;
        m_StopVoice = stop_voice;

		//	アニメ
		if( m_Anim == null )
		{
			m_Anim = netry_anim;
			m_Anim.transform.parent = m_CameraPivot;
			m_Anim.transform.localScale = Vector3.one;
			m_Anim.transform.localPosition = Vector3.zero;
		}

		if( m_Anim != null )
		{
			m_Anim.gameObject.SetActive( false );
		}
	}

	public bool Isinitiliazed()
	{
		// Open is ignored until both the atlas and the animator are set.
		if( m_RaidAtlas == null ){ return false; }
		if( m_Anim == null ){ return false; }

		return true;
	}

	void Close()
	{
		_Close();
	}

	public void Open()
	{
		if( Isinitiliazed() == false )
		{
			return;
		}
	
		_Open();
	}
	
	private void _Open()
	{
		this.gameObject.SetActive( true );

		// A new boss node is loaded and instantiated on each open, starting fully transparent.
		RaidVersusSimpleNode raidSimpleNode_temp = Resources.Load<RaidVersusSimpleNode>( "Prefabs/MyPage/Raid/RaidVersusSimpleNode" );
		m_RaidVersusSimpleNode = (RaidVersusSimpleNode)Instantiate( raidSimpleNode_temp );
		m_RaidVersusSimpleNode.transform.parent 		= m_CameraPivot;
		m_RaidVersusSimpleNode.transform.localScale 	= Vector3.one;
		m_RaidVersusSimpleNode.transform.localPosition 	= new Vector3( 0, -145, 0 );
		m_RaidVersusSimpleNode.Initialize( m_RaidAtlas );
		m_RaidVersusSimpleNode.SetData( m_RaidBossData );
		TweenAlpha.Begin( m_RaidVersusSimpleNode.gameObject , 0.0f , 0.0f );


		m_State = State.Init;
	}

	private void _Close()
	{
		Destroy(m_Anim.gameObject);
		this.gameObject.SetActive( false );
	}
	
	private void Awake()
	{
		this.gameObject.SetActive( false );
		m_State = State.Non;
	}
	
	private void Update()
	{
		switch( m_State )
		{
		case State.Non:
			break;
			
		case State.Init:
		
			m_State = State.Wait;
			
			break;
		case State.Wait:

			m_WaitTime += Time.deltaTime;

			//	少し待ってから演出を出す
			if( m_WaitTime > 0.4f )
			{
				m_State = State.Anim;
				m_Anim.gameObject.SetActive( true );


				if( m_PlayVoice != null )
				{
					m_PlayVoice();
					// Cleared after use, so the voice plays at most once per Initiliaze.
					m_PlayVoice = null;
				}
			}
			
			break;
			
		case State.Anim:
		
			if( m_Anim.GetCurrentAnimatorStateInfo( 0 ).normalizedTime > 1.0f )
			{
				m_State = State.ClickWait;
			
				// The boss node fades from 0 to 1 alpha immediately (duration 0).
				TweenAlpha.Begin( m_RaidVersusSimpleNode.gameObject , 0.0f , 1.0f );

				Action func =() =>
				{
					this._Close();
					if( m_StopVoice != null )
					{
						m_StopVoice();
					}

					if( OnClick != null )
					{
						OnClick();
					}
				};

				// The tap handler is bound only now, so tapping before the animation ends has no
				// effect.
				m_ScreenClick.m_Action = func;

				if( OnComplete != null ){ OnComplete(); }
			}
			
			break;
		case State.ClickWait:

			break;
		}
	}
}
