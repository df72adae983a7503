/*
 * Plays a one-shot power-up animation over a transparent input fence, then runs a completion
 * callback and closes itself. Open loads the prefab and _Open creates the animator once and plays
 * the level-up sound. Update watches the first animator layer until normalizedTime passes 1.0.
 */
using System;
using UnityEngine;

public class PowerUpWindow : PopupBase
{
	private enum State
	{
		Non = 0,
		Init,
		Anim1,
	}

	private State m_State;

	[SerializeField] private Animator m_PrefabAnim1;
	private Animator m_Anim1;
	public static Animator Anim1;
	
	public System.Action m_complete;

	public static void Open( int card_no , System.Action complete )
	{
		// card_no is passed along, but _Open does not read it.
		PopupBase.load<PowerUpWindow>( "Prefabs/Frontmost/PowerUpWindow" )._Open( card_no , complete );
	}

	private void _Open( int card_no , System.Action complete )
	{
		PopupFence.create().setParent( this.transform ).setAlpha( 0.0f );
		this.gameObject.SetActive( true );
		
		m_complete = complete;

		if( m_Anim1 == null )
		{
			// Created only once per window instance; close() destroys it.
			m_Anim1 = (Animator)Instantiate( m_PrefabAnim1 );
			m_Anim1.transform.parent = this.transform;
			m_Anim1.transform.localScale = Vector3.one;
			m_Anim1.transform.localPosition = new Vector3( -237 , 0.0f , -0.9f );
		}
		m_Anim1.gameObject.SetActive( true );

		CommonAudio.PlaySE( CommonAudio.SE.UNIT_LVUP );

		m_State = State.Init;
	}
	
	/// <summary>
	/// The window stays inactive until _Open, so Update does not reach m_Anim1 before it exists.
	/// </summary>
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
			m_State = State.Anim1;
			break;
			
		case State.Anim1:
			
			break;
		}
		
		// A normalizedTime above 1.0 means the first layer has played through once.
		if( m_Anim1.GetCurrentAnimatorStateInfo( 0 ).normalizedTime > 1.0f )
		{
			m_Anim1.gameObject.SetActive( false );
			
			if( m_complete != null )
			{
				m_complete();
			}
			
			this.close();
		}
	}
	
	public override void close()
	{
		Destroy( m_Anim1.gameObject );
		base.close();
	}
}
