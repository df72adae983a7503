/*
 * Shows the guild battle log for the user's clan as chat type 3. Begin installs a close handler
 * that closes the chat screen when the last transition was ChatMenu or this menu's own code and
 * steps back otherwise. It then shows either the table, which is initialised and cleared, or a
 * not-in-guild panel.
 */
using UnityEngine;

public class ChatMenuBattleLog : LogTableView
{
	[SerializeField]
	ChatWindow m_ChatWindow;
	[SerializeField]
	GameObject m_pivotGuildIsNotSelected;
	[SerializeField]
	GameObject m_pivotTable;

	protected override int cGetChatType { get { return 3; } }
	protected override long cPlaceId { get { return dataContainer.UserBase.clan_id; } }
	protected override bool cIsHelp { get { return false; } }

	private void Awake()
	{
		gameObject.SetActive(false);
	}



	public override void Begin()
	{
		ChatMenu.GetInstance().SetCloseAction = () => {
			if (MyPageTransControl.Instance.LastTransCode == "ChatMenu" ||
				MyPageTransControl.Instance.LastTransCode == "GuildBattleLogMenu") {
				MyPageTransControl.Instance.Close ();
			}
			else
			{
				MyPageTransControl.Instance.Back();
			}
		};

		gameObject.SetActive(true);
		m_ChatWindow.SetButton((int)ChatMenu.CHAT_TYPE.GUILD_BATTLELOG);

        if(dataContainer.IsJoinedClan())
        {
			m_pivotGuildIsNotSelected.SetActive (false);
			m_pivotTable.SetActive (true);
			initTable();

			clearTable();
		} else
		{
			m_pivotGuildIsNotSelected.SetActive (true);
			m_pivotTable.SetActive (false);
		}
	}

	public override void Terminate()
	{
		gameObject.SetActive(false);

		releaseTable();
	}

	public override bool Prev()
	{
		// While any popup is open, the back key is refused by returning false, and no sound plays.
		if (ChatMenu.GetInstance().IsOpenAlretMessageWindow())
		{
			return false;
		}

		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

		if (MyPageTransControl.Instance.LastTransCode == "ChatMenu" ||
			MyPageTransControl.Instance.LastTransCode == "GuildBattleLogMenu") {
			MyPageTransControl.Instance.Close ();
		} else
		{
			MyPageTransControl.Instance.Back();
		}
		return true;
	}
}
