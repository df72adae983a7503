/*
 * Asks the user to confirm a new chat room. open loads the popup and adds No and Yes buttons,
 * where Yes runs onConfirm. It then picks an icon and bracketed prefix for the room type and
 * shifts the icon and name so they sit together, and the popup appears.
 */
using UnityEngine;
using System;
using CalreTo;
using CalreTo.SummonRoad;

public class ChatRoomCreateConfirm : PopupButtons
{
	[SerializeField] UIWidget m_Frame;
	[SerializeField] UILabel m_LabelTitle;
	[SerializeField] UILabel m_LabelText;
	[SerializeField] UISprite m_IconRoomType;
	[SerializeField] UILabel m_LabelRoomType;
	[SerializeField] UILabel m_LabelRoomName;

	public static void open(int roomType, string roomName, Action onConfirm)
	{
		var ins = PopupBase.load<ChatRoomCreateConfirm>("Prefabs/Frontmost/ChatRoomCreateConfirm");
		ins.internal_open(roomType, roomName, onConfirm);
	}
	
	void internal_open(int roomType, string roomName, Action onConfirm)
	{
		addButton(PopupButton.typeNo, null);
		addButton(PopupButton.typeYes, onConfirm);
		// Type codes 0 to 3 each pick a sprite and prefix; any other value gets an empty sprite
		// and "[?]".
		switch(roomType)
		{
		case 1:
			m_IconRoomType.spriteName = "tx_c_ch_roomsetting_icon_senyuu";
			m_LabelRoomName.text = "[戦友] " + roomName;
            break;
		case 0:
			m_IconRoomType.spriteName = "tx_c_ch_roomsetting_icon_zatugaku";
			m_LabelRoomName.text = "[雑談] " + roomName;
            break;
		case 2:
			m_IconRoomType.spriteName = "tx_c_ch_roomsetting_icon_situmon";
			m_LabelRoomName.text = "[質問] " + roomName;
            break;
		case 3:
			m_IconRoomType.spriteName = "tx_c_ch_roomsetting_icon_youbou";
			m_LabelRoomName.text = "[要望] " + roomName;
            break;
		default:
			m_IconRoomType.spriteName = string.Empty;
			m_LabelRoomName.text = "[?] " + roomName;
            break;
		}
		m_LabelRoomName.ProcessText();
		m_LabelRoomName.UpdateNGUIText();
		// The very wide rect keeps the measured text from wrapping. The icon goes left by half the
		// printed width plus 8, e.g. width 200 puts it at x = -108.
		NGUIText.rectWidth = 1000000;
		int roomNamePrintedWidth = (int)NGUIText.CalculatePrintedSize(m_LabelRoomName.text).x;
		m_IconRoomType.transform.localPosition = new Vector3( (roomNamePrintedWidth * -0.5f) - 8, 0);
		// The name label moves right by half the icon width minus 8.
		m_LabelRoomName.transform.localPosition = new Vector3(m_IconRoomType.width * 0.5f - 8,0);
		m_Frame.gameObject.SetActive(true);
		appear(null);
	}
}
