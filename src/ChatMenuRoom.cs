/*
 * Shows the chat of the currently selected room as chat type 0, using dataContainer.ChatRoomId as
 * the place id, and lets the user post after a confirmation popup. Begin shows the table with the
 * room's icon and name for a valid id, and otherwise a deleted or not-selected panel. After
 * joining, it shows a joined message once. The roomIsDeleted override marks the stored id as
 * deleted and tears the table down.
 */
using UnityEngine;

public class ChatMenuRoom : ChatTableView
{
    /// <summary>
    /// Sentinel room id for a deleted room; -1 is treated as no room selected.
    /// </summary>
    public const long ChatRoomIdDeleted = -2;

    [SerializeField]
    ChatWindow m_ChatWindow;
    [SerializeField]
    ChatMenuRoomList m_ChatMenuRoomList;
    [SerializeField]
    GameObject m_pivotRoomIsDeleted;
    [SerializeField]
    GameObject m_pivotRoomIsNotSelected;
    [SerializeField]
    GameObject m_pivotTable;

    [SerializeField]
    UISprite m_imageRoomType;
    [SerializeField]
    UILabel m_labelRoomName;

	[SerializeField]
	OnClickCallAction m_buttonSendChat;

    /// <summary>
    /// One-shot flag: Begin clears it before showing the joined popup, so the message appears once
    /// each time it is set.
    /// </summary>
    public bool m_IsFirstRoomIn;

	protected override int cGetChatType { get { return 0; } }
	protected override long cPlaceId { get { return dataContainer.ChatRoomId; } }
	protected override bool cIsHelp { get { return false; } }

	private void Awake()
	{
		gameObject.SetActive(false);

        m_buttonSendChat.m_Action = () =>
        {
            // Follows the same send rule as the guild chat: whitespace-only input is ignored, and
            // the field is read again when Yes is pressed.
            if (!string.IsNullOrEmpty(m_inputChat.value) && 0 < m_inputChat.value.Trim().Length)
			{
				CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);

				PopupInputReadonly.Builder b = new PopupInputReadonly.Builder();
				b.setTitle ("投稿確認").setDesc ("以下のメッセージを送信しますか？").setText (m_inputChat.value)
					.addButton (PopupButton.typeNo, null)
					.addButton (PopupButton.typeYes, (x) => {
					x.close();
					this.mSendText = m_inputChat.value;
				})
					.open ();
			}
        };
	}



	public override void Begin()
	{
		//戻る処理だけは一致するので先だし
		ChatMenu.GetInstance().SetCloseAction = () => {
			if(MyPageTransControl.Instance.LastTransCode == "ChatMenu" ||
				MyPageTransControl.Instance.LastTransCode == "ChatRoomMenu")
			{
				MyPageTransControl.Instance.Close();
			}
			else
			{
				MyPageTransControl.Instance.Back();
			}
		};

		gameObject.SetActive(true);
		m_ChatWindow.SetButton((int)ChatMenu.CHAT_TYPE.ROOM_LOG);

        if(dataContainer.ChatRoomId != -1 && dataContainer.ChatRoomId != ChatRoomIdDeleted)
        {
            m_pivotRoomIsDeleted.SetActive(false);
            m_pivotRoomIsNotSelected.SetActive(false);
            m_pivotTable.SetActive(true);
            // Room types 1, 2 and 3 each pick their own icon; any other value, including 0, uses
            // the default icon.
            switch (dataContainer.ChatRoomType){
            default:
                m_imageRoomType.spriteName = "tx_c_ch_roomsetting_icon_zatugaku";
                break;
            case 1:
                m_imageRoomType.spriteName = "tx_c_ch_roomsetting_icon_senyuu";
                break;
            case 2:
                m_imageRoomType.spriteName = "tx_c_ch_roomsetting_icon_situmon";
                break;
            case 3:
                m_imageRoomType.spriteName = "tx_c_ch_roomsetting_icon_youbou";
                break;
            }
            m_labelRoomName.text = dataContainer.ChatRoomName;

            initTable();

            clearTable();
        }
        else
        {
            // Here the id is -1 or -2: -2 shows the deleted panel, and any other value shows the
            // not-selected panel.
            m_pivotRoomIsDeleted.SetActive(dataContainer.ChatRoomId == ChatRoomIdDeleted);
            m_pivotRoomIsNotSelected.SetActive(dataContainer.ChatRoomId != ChatRoomIdDeleted);
            m_pivotTable.SetActive(false);
        }

        if(m_IsFirstRoomIn)
        {
            m_IsFirstRoomIn = false;
            PopupMessage.Builder b = new PopupMessage.Builder();
            b.setText ("ルームに参加しました。")
                .addButton (PopupButton.typeOk, null)
                .open ();
        }
	}

    protected override void roomIsDeleted()
    {
        // Storing the sentinel makes the next Begin show the deleted panel instead of reloading
        // the room.
        dataContainer.ChatRoomId = ChatRoomIdDeleted;

        releaseTable();

        m_pivotRoomIsDeleted.SetActive(true);
        m_pivotRoomIsNotSelected.SetActive(false);
        m_pivotTable.SetActive(false);
    }

	public override void Terminate()
	{
		gameObject.SetActive(false);

		// As in the guild chat, prepareResume runs before the table is released.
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
			MyPageTransControl.Instance.LastTransCode == "ChatRoomMenu") {
			MyPageTransControl.Instance.Close ();
		} else
		{
			MyPageTransControl.Instance.Back();
		}
		return true;
	}
}
