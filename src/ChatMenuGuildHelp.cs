/*
 * Shows the guild help log for the user's clan as chat type 2 and is the only menu here whose
 * cIsHelp is true. Begin installs a close handler that closes the chat screen when the last
 * transition was ChatMenu or this menu's own code, and steps back otherwise. It shows the table
 * only when the user has joined a clan.
 */
using UnityEngine;

public class ChatMenuGuildHelp : LogTableView
{
	[SerializeField]
    ChatWindow m_ChatWindow;
    [SerializeField]
    GameObject m_pivotGuildIsNotSelected;
    [SerializeField]
    GameObject m_pivotTable;

	protected override int cGetChatType { get { return 2; } }
	protected override long cPlaceId { get { return dataContainer.UserBase.clan_id; } }
	protected override bool cIsHelp { get { return true; } }

	private void Awake()
	{
		gameObject.SetActive(false);
	}



	public override void Begin()
	{
		ChatMenu.GetInstance().SetCloseAction = () => {
			if (MyPageTransControl.Instance.LastTransCode == "ChatMenu" ||
				MyPageTransControl.Instance.LastTransCode == "GuildHelpChatMenu") {
				MyPageTransControl.Instance.Close ();
			}
			else
			{
				MyPageTransControl.Instance.Back();
			}
		};

		gameObject.SetActive(true);
		m_ChatWindow.SetButton((int)ChatMenu.CHAT_TYPE.GUILD_HELP);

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
	}

	public override void Terminate()
	{
		gameObject.SetActive(false);

		releaseTable();
	}

	public override bool Prev()
	{
		// Popups block the back key. Otherwise it plays the cancel sound and follows the same
		// close-or-back rule as the close button.
		if (ChatMenu.GetInstance().IsOpenAlretMessageWindow())
		{
			return false;
		}

		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		if (MyPageTransControl.Instance.LastTransCode == "ChatMenu" ||
			MyPageTransControl.Instance.LastTransCode == "GuildHelpChatMenu") {
			MyPageTransControl.Instance.Close ();
		} else
		{
			MyPageTransControl.Instance.Back();
		}
		return true;
	}
}
