/*
 * Shows the leader and friend skill names and summaries in a stackable popup with a close button.
 * Open loads the prefab and fills four labels. Awake wires the close action. Update replaces the
 * frame's fade tween once it has finished and maps Escape to close on Android and the Windows and
 * macOS editors.
 */
using UnityEngine;
public class SkillInfoWindow : PopupStackable
{
	[SerializeField] private	UISprite			 	 m_Frame;
	[SerializeField] private	OnClickCallAction	 	 m_CloseButton;

	[SerializeField] private System.Collections.Generic.List<UILabel>	m_Labels = new System.Collections.Generic.List<UILabel>();

	public static SkillInfoWindow Open(string leader_skill_name, string leader_skill_summary,
                                       string friend_skill_name, string friend_skill_summary)
	{
		return PopupBase.load<SkillInfoWindow>( "Prefabs/Frontmost/SkillInfoWindow" )
						._Open( leader_skill_name, leader_skill_summary,
												   friend_skill_name, friend_skill_summary );
	}

	private SkillInfoWindow _Open(string leader_skill_name, string leader_skill_summary,
								  string friend_skill_name, string friend_skill_summary)
	{
		// Label order is fixed by the prefab: 0 and 1 hold the names, 2 and 3 hold the summaries,
		// leader first.
		m_Labels[0].text = leader_skill_name;
		m_Labels[1].text = friend_skill_name;

		m_Labels[2].text = leader_skill_summary;
		m_Labels[3].text = friend_skill_summary;

		appear();

		this.gameObject.SetActive(true);

		return this;
	}

	private void Awake()
	{
		this.gameObject.SetActive( false );

		m_CloseButton.m_Action = () =>
		{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			close();
		};
	}
	
	private void EscapeKeyAction()
	{
		if (Application.platform != RuntimePlatform.Android
		    && Application.platform != RuntimePlatform.WindowsEditor
		    && Application.platform != RuntimePlatform.OSXEditor)
		{
			return;
		}
		
		if (WaitIcon.IsMoving())
		{
			return;
		}

		if( Input.GetKeyUp( KeyCode.Escape ) == false )
		{
			return;
		}

		if( m_CloseButton != null
		    && m_CloseButton.m_Action != null )
		{
			m_CloseButton.m_Action();
		}
	}
	
	private void Update()
	{
		// Once the fade tween has disabled itself, the frame is marked dirty and the tween is
		// removed, so this branch runs once.
		TweenAlpha t = m_Frame.gameObject.GetComponent<TweenAlpha>();
		
		//	演出完了したフレームを通常フレームに差し替え
		if( t != null
		    && t.enabled == false )
		{
			if( m_Frame != null )
			{
				m_Frame.SetDirty();
			}
			
			Destroy( t );
		}
		
		EscapeKeyAction();
	}

	public override void close()
	{
		base.close ();
	}
}
