/*
 * Shows a quest reward message with an item icon and an OK button that closes the window and then
 * runs an optional callback. The frame grows or shrinks with the message label. On Android and in
 * the Windows editor, Escape triggers the OK action.
 */
using System;
using UnityEngine;

public class QuestPresentWindow: PopupStackable
{
	[SerializeField] private	OnClickCallAction 	m_OKButton;
	[SerializeField] private	UILabel			  	m_Message;
	[SerializeField] private	UILabel				m_ItemName;
	[SerializeField] private	UIWidget			m_Frame;
	[SerializeField] private	Transform			m_ItemPivot;

	private ItemIcon	m_ItemIcon;

	public static void Open(
		string message
	  , string item_name
	  , ItemIcon.Param param
	  , System.Action complete = null
	  )
	{
		PopupBase.load<QuestPresentWindow>( "Prefabs/Frontmost/QuestPresentWindow" )._Open( message , item_name, param, complete );
	}

	private void _Open(
		 string message
	  ,  string item_name
	  , ItemIcon.Param param
	  , System.Action complete = null
	  )
	{
		// The icon is created once under the pivot and reused if _Open runs again.
		if( m_ItemIcon == null )
		{
			m_ItemIcon = ItemIcon.GetInstance( m_ItemPivot );
		}
		
		m_ItemIcon.transform.localPosition = new Vector3( 0, 11, 0 );
		
		m_ItemIcon.Set (param, 0.9f, 1.0f);
		
		// Measured before setting the text, so that after the change the height difference can be
		// applied to the frame.
		var orig_height = m_Message.height;
		m_Message.text = message;
		m_ItemName.text = item_name;

		//	フレーム
		m_Frame.height += m_Message.height - orig_height;
		
		//	OKボタン
		m_OKButton.m_Action = () =>
		{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			close();
			if (complete != null)
			{
				complete();
			}
		};
		
		appear();
		this.gameObject.SetActive(true);
	}

	private void EscapeKeyAction()
	{
		if (Application.platform != RuntimePlatform.Android
		    && Application.platform != RuntimePlatform.WindowsEditor )
		{
			return;
		}
		
		// Ignored while the wait icon is moving, so Escape does not close the window during a
		// request.
		if (WaitIcon.IsMoving())
		{
			return;
		}

		if( Input.GetKeyUp( KeyCode.Escape ) == false )
		{
			return;
		}

		//	ボタン処理呼び出し
		if (m_OKButton != null
		    && m_OKButton.m_Action != null)
		{
			m_OKButton.m_Action();
		}
	}

	private void Awake()
	{
		this.gameObject.SetActive( false );
	}

	private void Update()
	{
		EscapeKeyAction();
		
	}

	public override void close()
	{
		base.close ();
	}
}
