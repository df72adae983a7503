/*
 * Shows the guild chat for the user's clan as chat type 1 and lets the user post. The send button
 * asks for confirmation and, on Yes, hands the text to the base table through mSendText. Begin
 * sets the close handler and picks the table or the not-in-guild panel. On the first visit it also
 * starts the chat tutorial.
 */
using UnityEngine;

public class ChatMenuGuild : ChatTableView
{
	[SerializeField]
    ChatWindow m_ChatWindow;
    [SerializeField]
    GameObject m_pivotGuildIsNotSelected;
    [SerializeField]
    GameObject m_pivotTable;

	[SerializeField]
	OnClickCallAction m_buttonSendChat;

	protected override int cGetChatType { get { return 1; } }
	protected override long cPlaceId { get { return dataContainer.UserBase.clan_id; } }
	protected override bool cIsHelp { get { return false; } }

	private void Awake()
	{
		gameObject.SetActive(false);

        m_buttonSendChat.m_Action = () =>
        {
			// Empty or whitespace-only input is ignored, with no sound and no popup.
			if(!string.IsNullOrEmpty(m_inputChat.value) && 0 < m_inputChat.value.Trim().Length)
			{
				CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);

				PopupInputReadonly.Builder b = new PopupInputReadonly.Builder();
				b.setTitle ("投稿確認").setDesc ("以下のメッセージを送信しますか？").setText (m_inputChat.value)
					.addButton (PopupButton.typeNo, null)
					.addButton (PopupButton.typeYes, (x) => {
						x.close();
						// Reads the input field at the moment Yes is pressed, not the text
						// captured for the popup.
						this.mSendText = m_inputChat.value;
					})
					.open ();
			}
        };
	}



	public override void Begin()
	{
		ChatMenu.GetInstance().SetCloseAction = () => {
			if (MyPageTransControl.Instance.LastTransCode == "ChatMenu" ||
				MyPageTransControl.Instance.LastTransCode == "GuildChatMenu") {
				MyPageTransControl.Instance.Close ();
			}
			else
			{
				MyPageTransControl.Instance.Back();
			}
		};

		gameObject.SetActive(true);
		m_ChatWindow.SetButton((int)ChatMenu.CHAT_TYPE.GUILD_LOG);

        if(dataContainer.IsJoinedClan())
        {
            m_pivotGuildIsNotSelected.SetActive(false);
            m_pivotTable.SetActive(true);
            initTable();

            clearTable();
        }
        else
        {
            m_pivotGuildIsNotSelected.SetActive(true);
            m_pivotTable.SetActive(false);
        }

		if (!MyPageTutorialData.Get(MyPageTutorialData.TutorialType.ChatTop))
		{
			MyPageTutorialManager.Set(
				MyPageTutorialManager.Type.Chat,
				()=>
				{
					// The flag is set only from the callback passed to MyPageTutorialManager.Set,
					// not at the moment the tutorial is started.
					MyPageTutorialData.Set(MyPageTutorialData.TutorialType.ChatTop, true);
				});
		}
	}

	public override void Terminate()
	{
		gameObject.SetActive(false);

		// prepareResume runs before releaseTable, while the table still exists.
		prepareResume();

		releaseTable();
	}

	public override bool Prev()
	{
		if (ChatMenu.GetInstance().IsOpenAlretMessageWindow())
		{
			return false;
		}

		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		if (MyPageTransControl.Instance.LastTransCode == "ChatMenu" ||
			MyPageTransControl.Instance.LastTransCode == "GuildChatMenu") {
			MyPageTransControl.Instance.Close ();
		} else
		{
			MyPageTransControl.Instance.Back();
		}
		return true;
	}
}
