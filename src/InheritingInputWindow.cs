/*
 * Collects a new transfer password twice, validates it, confirms it and sends it with
 * SetUserChangePass; on success InheritingCheckWindow opens with the password and the returned
 * change limit. Open loads the prefab, and _Open wires the done, close and check buttons before
 * calling appear. Update polls Escape each frame to run the close button's action.
 */
using UnityEngine;
using System;
/* 
* 引き継ぎ設定　パスワード　入力ダイアログ
*/
public class InheritingInputWindow : PopupStackable
{

	[SerializeField] private OnClickCallAction m_DoneButton;
	[SerializeField] private OnClickCallAction m_CloseButton;
	[SerializeField] private UISprite m_WindowSprite;
	[SerializeField] private UIInput m_PassWord1; 
	[SerializeField] private UIInput m_PassWord2;
	[SerializeField] private OnClickCallAction m_Pass2Check;

	private PopupMessage m_PopupMessageWindow;
	void Awake()
	{
		gameObject.SetActive( false );
		m_PopupMessageWindow = null;
	}

	private void EscapeKeyAction()
	{
		// Escape is handled only in the Windows and macOS editors and on Android; other platforms
		// return here.
		if (
			(Application.platform != RuntimePlatform.WindowsEditor) &&
			(Application.platform != RuntimePlatform.Android) &&
			(Application.platform != RuntimePlatform.OSXEditor)
		)
			return;

		if (
			(WaitIcon.IsMoving()) 
		)
			return;

		//メッセージウィンドウ表示中はキーを効かなくする。
		if ( m_PopupMessageWindow != null )
			return;

		if (!Input.GetKeyUp(KeyCode.Escape))
			return;

		if (
			( m_CloseButton != null ) &&
			( m_CloseButton.m_Action != null )
		)
		{
			m_CloseButton.m_Action();
		}
	}

	private void Update()
	{
		EscapeKeyAction();
	}
	public static void Open( Action close_act = null )
	{
		PopupBase.load<InheritingInputWindow>("Prefabs/Frontmost/InheritingInputWindow")._Open( close_act );
	}

	private void _Open(Action close_act)
	{
		m_DoneButton.m_Action = () => {
			// Checks run in order: the two fields must match, then the length must be 4 to 8
			// inclusive. For example, a matching "abc" (3) fails the length check and "abcd"
			// passes.
			if (m_PassWord1.value != m_PassWord2.value)
			{	
				m_PopupMessageWindow = new PopupMessage.Builder()
				.setText("パスワードが確認用と異なっています。")
				.open();
			}
			else if( ( m_PassWord1.value.Length < 4) || (8 < m_PassWord1.value.Length ) )
			{
				m_PopupMessageWindow = new PopupMessage.Builder()
				.setText("パスワードは4文字以上8文字以下に\n納めてください。")
				.open();
            }
			else
			{

				m_PopupMessageWindow = new PopupMessage.Builder()
				.setText("このパスワードで本当によろしいですか？\n「" + m_PassWord1.value + "」")
				.addButton(PopupButton.typeNo,null)
				.addButton(PopupButton.typeYes,x => {
					// The confirmation and this window are closed, and close_act runs, before the
					// request starts, so any result popup appears with the input window already
					// gone.
					x.close();
					close();
						if (close_act != null)
						{
							close_act();
						}

					Action func = null;
					// func is declared null first so the lambda can pass itself to
					// PopupError.GetHandler.
					func = () => {
						WaitIcon.Go( 0.8f );
						dataContainer.Cm.setTask(dataContainer.Con.SetUserChangePass
							(
								m_PassWord1.value,
								SetUserChangePassRes =>
								{
									dataContainer.Cm.finish();
									WaitIcon.Stop();
									if (SetUserChangePassRes.Rescode != ResCode.typeSuccess)
									{
										// 失敗したとき
										m_PopupMessageWindow = new PopupMessage.Builder()
											.setText("引き継ぎIDの発行に失敗しました。")
											.open();
										return;
									}

									// 確認画面を表示
									InheritingCheckWindow.Open( m_PassWord1.value,SetUserChangePassRes.ChangeLimit );

								}
							,PopupError.GetHandler(func)
							, () => { }
							, WaitIcon.Progress
							));
					};
					func();
				})
				.open();
			}
		};

		m_CloseButton.m_Action = () => {	close(); if (close_act != null) close_act(); };

		// Runs from the second field's check; if the first field is empty, it takes focus away
		// from the second field and asks for the first to be filled.
		m_Pass2Check.m_Action = () => {
			if (m_PassWord1.value.Length == 0)
			{
				m_PassWord2.RemoveFocus();
				new PopupMessage.Builder()
				.setText("先にパスワード設定に入力をして下さい。")
				.open();
			}
		};

		appear(null);
	}
}
