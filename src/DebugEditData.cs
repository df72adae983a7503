/*
 * Runs an in-game debug screen where a tester edits the player's account data on the server
 * through Unity immediate-mode GUI controls. Start requests a snapshot through getDebugData, which
 * copies the response lists and user record into dataContainer and returns to the menu. OnGUI
 * draws one screen per m_state value, and each apply button sends a numbered edit through
 * Con.EditDebugData. Every completion callback calls getDebugData again, so the values shown are
 * refetched after each edit. Update turns single-finger drags into pos_scroll, which the long list
 * screens use as a vertical offset and clamp on each pass.
 */
using CalreTo.SummonRoad;
using UnityEngine;

public class DebugEditData : MonoBehaviour
{
	/// <summary>
	/// One value per screen. The default value is 0, the menu, so the menu is drawn from the first
	/// OnGUI call, even before the first getDebugData response has filled the lists.
	/// </summary>
	private enum State
	{
		STATE_DEBUG_MENU = 0,
		STATE_DEBUG_ITEM_GET = 1,
		STATE_DEBUG_CLAN_EQUIP_EXP = 2,
		STATE_DEBUG_GVG_JOIN_POINT = 3,
		STATE_DEBUG_SP = 4,
		STATE_DEBUG_UNIT_LEVEL = 5,
		STATE_DEBUG_UNIT_GET = 6,
		STATE_DEBUG_BADGE_GET = 7,
		STATE_DEBUG_MONEY = 8,
		STATE_DEBUG_JUEL = 9,
		STATE_DEBUG_ORB = 10,
		STATE_DEBUG_TICKET = 11,
		STATE_DEBUG_PEXP = 12,
		STATE_DEBUG_FP = 13,
		STATE_DEBUG_QUEST = 14,
		STATE_DEBUG_CLAN_RATE = 15
	}

	private GUIStyle gui_style;

	private DebugEditData.State m_state;

	/// <summary>
	/// Where the current touch began, shifted by the scroll offset at that moment. A new drag
	/// therefore continues from the current scroll position instead of snapping back to zero.
	/// </summary>
	private Vector2 pos_start = new Vector2(0f, 0f);

	private Vector2 pos_now = new Vector2(0f, 0f);

	/// <summary>
	/// Vertical list offset in GUI pixels; only y is used. Each list screen clamps it to between
	/// -(40 × row count × scale) and 0, and resetTouch zeroes it on every data refresh.
	/// </summary>
	private Vector2 pos_scroll = new Vector2(0f, 0f);

	/// <summary>
	/// Multiplier for all GUI rectangles, based on a 1024-pixel-wide layout; Start sets it from the
	/// screen width.
	/// </summary>
	private float scale = 1f;

	/// <summary>
	/// Card id typed on the card-get screen; that screen keeps it at 1 or above.
	/// </summary>
	private int select_card_id = 1;

	/// <summary>
	/// Edit codes passed as the first argument of EditDebugData, one per editing screen. The menu's
	/// one-shot buttons pass literal codes instead of these fields.
	/// </summary>
	private int DEBUG_EDIT_TYPE_ITEM_GET = 5;

	private int DEBUG_EDIT_TYPE_CLAN_EQUIP_EXP = 7;

	private int DEBUG_EDIT_TYPE_GVG_JOIN_POINT = 8;

	private int DEBUG_EDIT_TYPE_SP = 9;

	private int DEBUG_EDIT_TYPE_UNIT_LEVEL = 10;

	private int DEBUG_EDIT_TYPE_UNIT_GET = 12;

	private int DEBUG_EDIT_TYPE_BADGE_GET = 13;

	private int DEBUG_EDIT_TYPE_CLEAR_QUEST = 14;

	private int DEBUG_EDIT_TYPE_CLAN_RATE = 17;

	private int DEBUG_EDIT_TYPE_MONEY = 20;

	private int DEBUG_EDIT_TYPE_ORB = 21;

	private int DEBUG_EDIT_TYPE_JUEL = 22;

	private int DEBUG_EDIT_TYPE_MEDAL = 23;

	private int DEBUG_EDIT_TYPE_FP = 24;

	private int DEBUG_EDIT_TYPE_EXP = 25;

	/// <summary>
	/// Fetches the debug snapshot and, when it arrives, replaces every debug list and the user
	/// record in dataContainer. Values typed but not yet applied are overwritten, because the text
	/// fields read straight from these objects. The callback also resets scrolling and returns to
	/// the menu, so every applied edit ends on the menu showing fresh values.
	/// </summary>
	private void getDebugData()
	{
		dataContainer.Cm.setTask(dataContainer.Con.GetDebugData(delegate(GetDebugDataResponse GetDebugDataRes)
		{
			Debug.Log("GetDebugData Complete.\n");
			// The response lists are turned into arrays because OnGUI indexes them and uses Length
			// for the scroll limits.
			dataContainer.DebugCardList = GetDebugDataRes.DebugCardList.ToArray();
			dataContainer.DebugUserCardList = GetDebugDataRes.DebugUserCardList.ToArray();
			dataContainer.DebugItemList = GetDebugDataRes.DebugItemList.ToArray();
			dataContainer.DebugClanEquipList = GetDebugDataRes.DebugClanEquipList.ToArray();
			dataContainer.DebugQuestList = GetDebugDataRes.DebugQuestList.ToArray();
			dataContainer.DebugQuestUnlockList = GetDebugDataRes.DebugQuestUnlockList.ToArray();
			// Only the first UserBase record is kept; the money, juel, orb, medal, exp and ap
			// screens all read and write this one object.
			dataContainer.UserBase = GetDebugDataRes.UserBase[0];
			// Scrolling is reset so that a list opened after the refresh starts at its top row
			// instead of a stale offset.
			resetTouch();
			WaitIcon.Stop();
			dataContainer.Cm.finish();
			// Returning to the menu here is what closes an editing screen after a successful
			// apply.
			m_state = State.STATE_DEBUG_MENU;
		}));
	}

	/// <summary>
	/// Unity can call OnGUI several times per frame, once per GUI event, and GUI.Button returns
	/// true only on the event that completes a click. Each case draws its controls and writes
	/// text-field edits straight back into dataContainer fields, so those fields are the only
	/// storage for the text boxes.
	/// </summary>
	public void OnGUI()
	{
		switch (m_state)
		{
		case State.STATE_DEBUG_MENU:
		{
			// The Back button on the menu leaves this scene by loading the MyPage scene.
			if (GUI.Button(new Rect(20f * scale, 20f * scale, 128f * scale, 64f * scale), "戻る"))
			{
				Application.LoadLevel("MyPage");
			}
			if (GUI.Button(new Rect(150f * scale, 70f * scale, 256f * scale, 64f * scale), "最終ログインを一日前に"))
			{
				// One-shot action: sends a literal edit code with "0" in all three parameters,
				// then refreshes through getDebugData.
				dataContainer.Cm.setTask(dataContainer.Con.EditDebugData(16, "0", "0", "0", delegate(EditDebugDataResponse EditDebugDataRes)
				{
					Debug.Log("EditDebugDataRes.\n");
					dataContainer.Cm.finish();
					getDebugData();
				}));
				// Leaving the switch here skips drawing the rest of the menu for this GUI pass
				// only; the next pass draws it again.
				break;
			}
			if (GUI.Button(new Rect(150f * scale, 150f * scale, 256f * scale, 64f * scale), "アイテム取得"))
			{
				m_state = State.STATE_DEBUG_ITEM_GET;
			}
			if (GUI.Button(new Rect(150f * scale, 230f * scale, 256f * scale, 64f * scale), "兵団施設値"))
			{
				m_state = State.STATE_DEBUG_CLAN_EQUIP_EXP;
			}
			if (GUI.Button(new Rect(150f * scale, 310f * scale, 256f * scale, 64f * scale), "AP"))
			{
				m_state = State.STATE_DEBUG_GVG_JOIN_POINT;
			}
			if (GUI.Button(new Rect(150f * scale, 390f * scale, 256f * scale, 64f * scale), "SP"))
			{
				m_state = State.STATE_DEBUG_SP;
			}
			if (GUI.Button(new Rect(150f * scale, 470f * scale, 256f * scale, 64f * scale), "カードレベル変更"))
			{
				m_state = State.STATE_DEBUG_UNIT_LEVEL;
			}
			if (GUI.Button(new Rect(450f * scale, 70f * scale, 256f * scale, 64f * scale), "ギルドレート変更"))
			{
				m_state = State.STATE_DEBUG_CLAN_RATE;
			}
			if (GUI.Button(new Rect(450f * scale, 150f * scale, 256f * scale, 64f * scale), "カード取得"))
			{
				m_state = State.STATE_DEBUG_UNIT_GET;
			}
			if (GUI.Button(new Rect(450f * scale, 230f * scale, 256f * scale, 64f * scale), "バッジ取得"))
			{
				m_state = State.STATE_DEBUG_BADGE_GET;
			}
			if (GUI.Button(new Rect(450f * scale, 310f * scale, 256f * scale, 64f * scale), "お金"))
			{
				m_state = State.STATE_DEBUG_MONEY;
			}
			if (GUI.Button(new Rect(450f * scale, 390f * scale, 256f * scale, 64f * scale), "オーブ"))
			{
				m_state = State.STATE_DEBUG_ORB;
			}
			if (GUI.Button(new Rect(450f * scale, 470f * scale, 256f * scale, 64f * scale), "ジュエル"))
			{
				m_state = State.STATE_DEBUG_JUEL;
			}
			// In this else-if chain, clicking either of the first two right-column buttons means
			// the buttons in the final else are not drawn on that pass.
			if (GUI.Button(new Rect(750f * scale, 70f * scale, 256f * scale, 64f * scale), "図鑑全開放"))
			{
				dataContainer.Cm.setTask(dataContainer.Con.EditDebugData(18, "0", "0", "0", delegate(EditDebugDataResponse EditDebugDataRes)
				{
					Debug.Log("EditDebugDataRes.\n");
					dataContainer.Cm.finish();
					getDebugData();
				}));
			}
			else if (GUI.Button(new Rect(750f * scale, 5f * scale, 256f * scale, 40f * scale), "未進化カード全開放"))
			{
				dataContainer.Cm.setTask(dataContainer.Con.EditDebugData(19, "0", "0", "0", delegate(EditDebugDataResponse EditDebugDataRes)
				{
					Debug.Log("EditDebugDataRes.\n");
					dataContainer.Cm.finish();
					getDebugData();
				}));
			}
			else
			{
				if (GUI.Button(new Rect(750f * scale, 150f * scale, 256f * scale, 64f * scale), "チケット"))
				{
					m_state = State.STATE_DEBUG_TICKET;
				}
				if (GUI.Button(new Rect(750f * scale, 230f * scale, 256f * scale, 64f * scale), "プレイヤー経験値"))
				{
					m_state = State.STATE_DEBUG_PEXP;
				}
				if (GUI.Button(new Rect(750f * scale, 310f * scale, 256f * scale, 64f * scale), "フレンドポイント"))
				{
					m_state = State.STATE_DEBUG_FP;
				}
				if (GUI.Button(new Rect(750f * scale, 390f * scale, 256f * scale, 64f * scale), "クエストアンロック"))
				{
					m_state = State.STATE_DEBUG_QUEST;
				}
				if (GUI.Button(new Rect(750f * scale, 470f * scale, 256f * scale, 64f * scale), "プレゼント99個"))
				{
					dataContainer.Cm.setTask(dataContainer.Con.EditDebugData(15, "0", "0", "0", delegate(EditDebugDataResponse EditDebugDataRes)
					{
						Debug.Log("EditDebugDataRes.\n");
						dataContainer.Cm.finish();
						getDebugData();
					}));
				}
			}
			break;
		}
		case State.STATE_DEBUG_ITEM_GET:
		{
			// Clamps the item list scroll. For example, with 10 items at scale 1 the offset stays
			// between -400 and 0, so the last row can scroll to just above the screen top.
			if (pos_scroll.y > 0f)
			{
				pos_scroll.y = 0f;
			}
			else if (pos_scroll.y < (float)(-(40 * dataContainer.DebugItemList.Length)) * scale)
			{
				pos_scroll.y = (float)(-(40 * dataContainer.DebugItemList.Length)) * scale;
			}
			// Y of the first row: 20 pixels below the top, shifted by the scroll offset. With an
			// offset of -120, the first row is drawn at y = -100, off screen.
			int num = 20 + (int)pos_scroll.y;
			for (int i = 0; i < dataContainer.DebugItemList.Length; i++)
			{
				string text = "ID:" + dataContainer.DebugItemList[i].item_id + "  " + dataContainer.DebugItemList[i].item_name;
				GUI.TextArea(new Rect(150f * scale, num, 300f * scale, 40f * scale), text);
				// The count box shows the stored count. Whatever the user types comes back as text
				// and is parsed into the same field.
				string s = GUI.TextArea(new Rect(450f * scale, num, 100f * scale, 40f * scale), string.Empty + dataContainer.DebugItemList[i].count);
				// If parsing fails, for example on an empty box or on "5x", TryParse writes 0, so
				// the box shows 0 on the next pass.
				int.TryParse(s, out dataContainer.DebugItemList[i].count);
				if (GUI.Button(new Rect(550f * scale, num, 100f * scale, 40f * scale), "適用"))
				{
					// Sends the item id as the first parameter and the typed count as the second.
					// Only the clicked row is sent.
					dataContainer.Cm.setTask(dataContainer.Con.EditDebugData(DEBUG_EDIT_TYPE_ITEM_GET, dataContainer.DebugItemList[i].item_id + string.Empty, dataContainer.DebugItemList[i].count + string.Empty, "0", delegate(EditDebugDataResponse EditDebugDataRes)
					{
						Debug.Log("EditDebugDataRes.\n");
						dataContainer.Cm.finish();
						getDebugData();
					}));
					// Stops the row loop after a click, so the remaining rows are not drawn on
					// this pass.
					break;
				}
				// Rows are spaced by the same 40 × scale pixels used in the scroll limit above.
				// The last row's top therefore reaches y = 20 at the lowest offset.
				num += (int)(40f * scale);
			}
			if (GUI.Button(new Rect(20f * scale, 20f * scale, 128f * scale, 64f * scale), "戻る"))
			{
				m_state = State.STATE_DEBUG_MENU;
			}
			break;
		}
		case State.STATE_DEBUG_CLAN_EQUIP_EXP:
			// A null or empty equipment list only shows a label; no edit controls are drawn.
			if (dataContainer.DebugClanEquipList == null || dataContainer.DebugClanEquipList.Length == 0)
			{
				GUI.Label(new Rect(100f * scale, 200f * scale, 100f * scale, 20f * scale), "未所属");
			}
			else
			{
				// Five panels read entries 0 to 4 directly, each showing its value, exp / next_exp
				// and level, so this branch expects at least five entries.
				GUI.TextArea(new Rect(100f * scale, 200f * scale, 100f * scale, 80f * scale), string.Concat("主人公のHP\n", dataContainer.DebugClanEquipList[0].value, "\n", dataContainer.DebugClanEquipList[0].exp, " / ", dataContainer.DebugClanEquipList[0].next_exp, "\nLv ", dataContainer.DebugClanEquipList[0].lv));
				GUI.TextArea(new Rect(220f * scale, 200f * scale, 100f * scale, 80f * scale), string.Concat("SPボーナス\n", dataContainer.DebugClanEquipList[1].value, "\n", dataContainer.DebugClanEquipList[1].exp, " / ", dataContainer.DebugClanEquipList[1].next_exp, "\nLv ", dataContainer.DebugClanEquipList[1].lv));
				GUI.TextArea(new Rect(340f * scale, 200f * scale, 100f * scale, 80f * scale), string.Concat("ユニットのHP\n", dataContainer.DebugClanEquipList[2].value, "\n", dataContainer.DebugClanEquipList[2].exp, " / ", dataContainer.DebugClanEquipList[2].next_exp, "\nLv ", dataContainer.DebugClanEquipList[2].lv));
				GUI.TextArea(new Rect(460f * scale, 200f * scale, 100f * scale, 80f * scale), string.Concat("ユニットのATK\n", dataContainer.DebugClanEquipList[3].value, "\n", dataContainer.DebugClanEquipList[3].exp, " / ", dataContainer.DebugClanEquipList[3].next_exp, "\nLv ", dataContainer.DebugClanEquipList[3].lv));
				GUI.TextArea(new Rect(580f * scale, 200f * scale, 100f * scale, 80f * scale), string.Concat("ユニットのDEF\n", dataContainer.DebugClanEquipList[4].value, "\n", dataContainer.DebugClanEquipList[4].exp, " / ", dataContainer.DebugClanEquipList[4].next_exp, "\nLv ", dataContainer.DebugClanEquipList[4].lv));
				// The x position of the edit column starts at 100 and steps by 120 × scale. At
				// scale 1 this gives 100, 220, 340, 460 and 580, which lines up with the panels
				// above.
				int num2 = 100;
				for (int j = 0; j < 5; j++)
				{
					string s2 = GUI.TextArea(new Rect((float)num2, 300f * scale, 100f * scale, 30f * scale), string.Empty + dataContainer.DebugClanEquipList[j].exp);
					// The exp box edits the local copy of the entry; nothing is sent until the
					// button below is clicked.
					int.TryParse(s2, out dataContainer.DebugClanEquipList[j].exp);
					if (GUI.Button(new Rect((float)num2, 350f * scale, 100f * scale, 30f * scale), "魔力設定"))
					{
						// Sends the slot index j, from 0 to 4, as the first parameter and the
						// typed exp as the second.
						dataContainer.Cm.setTask(dataContainer.Con.EditDebugData(DEBUG_EDIT_TYPE_CLAN_EQUIP_EXP, j + string.Empty, dataContainer.DebugClanEquipList[j].exp + string.Empty, "0", delegate(EditDebugDataResponse EditDebugDataRes)
						{
							Debug.Log("EditDebugDataRes.\n");
							dataContainer.Cm.finish();
							getDebugData();
						}));
						break;
					}
					num2 += (int)(120f * scale);
				}
			}
			if (GUI.Button(new Rect(20f * scale, 20f * scale, 128f * scale, 64f * scale), "戻る"))
			{
				m_state = State.STATE_DEBUG_MENU;
			}
			break;
		case State.STATE_DEBUG_GVG_JOIN_POINT:
		{
			GUI.TextArea(new Rect(50f * scale, 100f * scale, 200f * scale, 20f * scale), "AP");
			string s3 = GUI.TextArea(new Rect(250f, 100f, 100f, 20f), string.Empty + dataContainer.UserBase.ap);
			// Edits ap on the shared UserBase record. The apply button sends this value as the
			// only real parameter.
			int.TryParse(s3, out dataContainer.UserBase.ap);
			if (GUI.Button(new Rect(400f * scale, 100f * scale, 100f * scale, 20f * scale), "適用"))
			{
				dataContainer.Cm.setTask(dataContainer.Con.EditDebugData(DEBUG_EDIT_TYPE_GVG_JOIN_POINT, dataContainer.UserBase.ap + string.Empty, "0", "0", delegate(EditDebugDataResponse EditDebugDataRes)
				{
					Debug.Log("EditDebugDataRes.\n");
					dataContainer.Cm.finish();
					getDebugData();
				}));
			}
			else if (GUI.Button(new Rect(20f * scale, 20f * scale, 128f * scale, 64f * scale), "戻る"))
			{
				m_state = State.STATE_DEBUG_MENU;
			}
			break;
		}
		case State.STATE_DEBUG_SP:
		{
			// The SP value is stored only in dataContainer.DebugBoostSp. The apply button here
			// just returns to the menu without calling EditDebugData.
			GUI.TextArea(new Rect(50f * scale, 100f * scale, 200f * scale, 20f * scale), "SPブースト");
			string s4 = GUI.TextArea(new Rect(250f * scale, 100f * scale, 100f * scale, 20f * scale), string.Empty + dataContainer.DebugBoostSp);
			int.TryParse(s4, out dataContainer.DebugBoostSp);
			if (GUI.Button(new Rect(450f * scale, 100f * scale, 100f * scale, 20f * scale), "適用"))
			{
				m_state = State.STATE_DEBUG_MENU;
			}
			if (GUI.Button(new Rect(20f * scale, 20f * scale, 128f * scale, 64f * scale), "戻る"))
			{
				m_state = State.STATE_DEBUG_MENU;
			}
			break;
		}
		case State.STATE_DEBUG_UNIT_LEVEL:
		{
			// Same clamping as the item list, but measured against the number of owned cards.
			if (pos_scroll.y > 0f)
			{
				pos_scroll.y = 0f;
			}
			else if (pos_scroll.y < (float)(-(40 * dataContainer.DebugUserCardList.Length)) * scale)
			{
				pos_scroll.y = (float)(-(40 * dataContainer.DebugUserCardList.Length)) * scale;
			}
			int num3 = 20 + (int)pos_scroll.y;
			for (int k = 0; k < dataContainer.DebugUserCardList.Length; k++)
			{
				string text2 = "ID:" + dataContainer.DebugUserCardList[k].card_id + " " + dataContainer.DebugUserCardList[k].card_name;
				GUI.TextArea(new Rect(150f * scale, num3, 300f * scale, 40f * scale), text2);
				// The level box edits the level on the local card entry. The server receives an
				// exp amount derived from it, not the level itself.
				string s5 = GUI.TextArea(new Rect(450f * scale, num3, 100f * scale, 40f * scale), string.Empty + dataContainer.DebugUserCardList[k].level);
				int.TryParse(s5, out dataContainer.DebugUserCardList[k].level);
				if (GUI.Button(new Rect(550f * scale, num3, 100f * scale, 40f * scale), "適用"))
				{
					// Converts the typed level into total exp by finding the ExpTbl row whose lv
					// matches it. For example, typing 5 sends that row's total. If no row matches,
					// num4 stays 0 and 0 is sent.
					int num4 = 0;
					for (int l = 0; l < dataContainer.ExpTbl.Length; l++)
					{
						if (dataContainer.ExpTbl[l].lv == dataContainer.DebugUserCardList[k].level)
						{
							num4 = dataContainer.ExpTbl[l].total;
							break;
						}
					}
					// Identifies the card by user_card_id, the owned instance, rather than
					// card_id, so duplicate copies of one card can be set separately.
					dataContainer.Cm.setTask(dataContainer.Con.EditDebugData(DEBUG_EDIT_TYPE_UNIT_LEVEL, dataContainer.DebugUserCardList[k].user_card_id + string.Empty, num4 + string.Empty, "0", delegate(EditDebugDataResponse EditDebugDataRes)
					{
						Debug.Log("EditDebugDataRes.\n");
						dataContainer.Cm.finish();
						getDebugData();
					}));
					break;
				}
				num3 += (int)(40f * scale);
			}
			if (GUI.Button(new Rect(20f * scale, 20f * scale, 128f * scale, 64f * scale), "戻る"))
			{
				m_state = State.STATE_DEBUG_MENU;
			}
			break;
		}
		case State.STATE_DEBUG_UNIT_GET:
		{
			// The id box at the top lets any card id be requested directly, including ids not in
			// the list below.
			string s6 = select_card_id + string.Empty;
			s6 = GUI.TextArea(new Rect(600f * scale, 50f, 100f * scale, 40f * scale), s6);
			int.TryParse(s6, out select_card_id);
			// Clamps typed ids below 1, including the 0 that a failed parse writes, back to 1.
			if (select_card_id <= 1)
			{
				select_card_id = 1;
			}
			// When the direct-get button is clicked, the list and Back button below are not drawn
			// on that pass.
			if (GUI.Button(new Rect(700f * scale, 50f, 60f * scale, 40f * scale), "取得"))
			{
				dataContainer.Cm.setTask(dataContainer.Con.EditDebugData(DEBUG_EDIT_TYPE_UNIT_GET, select_card_id + string.Empty, "0", "0", delegate
				{
					// Sets IsReloadUserCardList before refreshing, since this edit adds a card
					// rather than changing a value.
					dataContainer.IsReloadUserCardList = true;
					dataContainer.Cm.finish();
					getDebugData();
				}));
			}
			else
			{
				if (pos_scroll.y > 0f)
				{
					pos_scroll.y = 0f;
				}
				else if (pos_scroll.y < (float)(-(40 * dataContainer.DebugCardList.Length)) * scale)
				{
					pos_scroll.y = (float)(-(40 * dataContainer.DebugCardList.Length)) * scale;
				}
				int num5 = 20 + (int)pos_scroll.y;
				for (int m = 0; m < dataContainer.DebugCardList.Length; m++)
				{
					string text3 = "ID:" + dataContainer.DebugCardList[m].card_id + " " + dataContainer.DebugCardList[m].card_name;
					GUI.TextArea(new Rect(150f * scale, num5, 300f * scale, 40f * scale), text3);
					if (GUI.Button(new Rect(450f * scale, num5, 100f * scale, 40f * scale), "取得"))
					{
						dataContainer.Cm.setTask(dataContainer.Con.EditDebugData(DEBUG_EDIT_TYPE_UNIT_GET, dataContainer.DebugCardList[m].card_id + string.Empty, "0", "0", delegate
						{
							dataContainer.IsReloadUserCardList = true;
							dataContainer.Cm.finish();
							getDebugData();
						}));
						break;
					}
					num5 += (int)(40f * scale);
				}
				if (GUI.Button(new Rect(20f * scale, 20f * scale, 128f * scale, 64f * scale), "戻る"))
				{
					m_state = State.STATE_DEBUG_MENU;
				}
			}
			break;
		}
		case State.STATE_DEBUG_BADGE_GET:
		{
			GUI.TextArea(new Rect(50f * scale, 100f * scale, 200f * scale, 20f * scale), "バッジパワー");
			string s7 = GUI.TextArea(new Rect(250f * scale, 100f * scale, 100f * scale, 20f * scale), string.Empty + dataContainer.DebugBadgePower);
			// Badge power is parsed as a float. Failed input becomes 0, and the float's string
			// form is what gets sent.
			float.TryParse(s7, out dataContainer.DebugBadgePower);
			// The five element buttons only choose DebugBadgeId from 0 to 4; nothing is sent until
			// the apply button is clicked.
			if (GUI.Button(new Rect(50f * scale, 130f * scale, 30f * scale, 20f * scale), "火"))
			{
				dataContainer.DebugBadgeId = 0;
			}
			if (GUI.Button(new Rect(80f * scale, 130f * scale, 30f * scale, 20f * scale), "水"))
			{
				dataContainer.DebugBadgeId = 1;
			}
			if (GUI.Button(new Rect(110f * scale, 130f * scale, 30f * scale, 20f * scale), "風"))
			{
				dataContainer.DebugBadgeId = 2;
			}
			if (GUI.Button(new Rect(140f * scale, 130f * scale, 30f * scale, 20f * scale), "光"))
			{
				dataContainer.DebugBadgeId = 3;
			}
			if (GUI.Button(new Rect(170f * scale, 130f * scale, 30f * scale, 20f * scale), "闇"))
			{
				dataContainer.DebugBadgeId = 4;
			}
			if (GUI.Button(new Rect(50f * scale, 160f * scale, 100f * scale, 20f * scale), "適用"))
			{
				// Sends the selected element id and the typed power together. The last chosen
				// element stays in dataContainer between visits.
				dataContainer.Cm.setTask(dataContainer.Con.EditDebugData(DEBUG_EDIT_TYPE_BADGE_GET, dataContainer.DebugBadgeId + string.Empty, dataContainer.DebugBadgePower + string.Empty, "0", delegate(EditDebugDataResponse EditDebugDataRes)
				{
					Debug.Log("EditDebugDataRes.\n");
					dataContainer.Cm.finish();
					getDebugData();
				}));
			}
			else if (GUI.Button(new Rect(20f * scale, 20f * scale, 128f * scale, 64f * scale), "戻る"))
			{
				m_state = State.STATE_DEBUG_MENU;
			}
			break;
		}
		case State.STATE_DEBUG_MONEY:
		{
			GUI.TextArea(new Rect(50f * scale, 100f * scale, 200f * scale, 20f * scale), "お金");
			string s8 = GUI.TextArea(new Rect(250f * scale, 100f * scale, 100f * scale, 20f * scale), string.Empty + dataContainer.UserBase.money);
			// Money is edited in place on UserBase and sent as the only real parameter. Failed
			// input becomes 0.
			int.TryParse(s8, out dataContainer.UserBase.money);
			if (GUI.Button(new Rect(400f * scale, 100f * scale, 100f * scale, 20f * scale), "適用"))
			{
				dataContainer.Cm.setTask(dataContainer.Con.EditDebugData(DEBUG_EDIT_TYPE_MONEY, dataContainer.UserBase.money + string.Empty, "0", "0", delegate(EditDebugDataResponse EditDebugDataRes)
				{
					Debug.Log("EditDebugDataRes.\n");
					dataContainer.Cm.finish();
					getDebugData();
				}));
				// Leaves the switch after sending, so the Back buttons below are not drawn on that
				// pass.
				break;
			}
			if (GUI.Button(new Rect(20f * scale, 20f * scale, 128f * scale, 64f * scale), "戻る"))
			{
				m_state = State.STATE_DEBUG_MENU;
			}
			if (GUI.Button(new Rect(20f * scale, 20f * scale, 128f * scale, 64f * scale), "戻る"))
			{
				m_state = State.STATE_DEBUG_MENU;
			}
			break;
		}
		case State.STATE_DEBUG_JUEL:
		{
			GUI.TextArea(new Rect(50f * scale, 100f * scale, 200f * scale, 20f * scale), "ジュエル");
			string s9 = GUI.TextArea(new Rect(250f * scale, 100f * scale, 100f * scale, 20f * scale), string.Empty + dataContainer.UserBase.juel);
			// Same pattern as money, for the juel field and edit code.
			int.TryParse(s9, out dataContainer.UserBase.juel);
			if (GUI.Button(new Rect(400f * scale, 100f * scale, 100f * scale, 20f * scale), "適用"))
			{
				dataContainer.Cm.setTask(dataContainer.Con.EditDebugData(DEBUG_EDIT_TYPE_JUEL, dataContainer.UserBase.juel + string.Empty, "0", "0", delegate(EditDebugDataResponse EditDebugDataRes)
				{
					Debug.Log("EditDebugDataRes.\n");
					dataContainer.Cm.finish();
					getDebugData();
				}));
				break;
			}
			if (GUI.Button(new Rect(20f * scale, 20f * scale, 128f * scale, 64f * scale), "戻る"))
			{
				m_state = State.STATE_DEBUG_MENU;
			}
			if (GUI.Button(new Rect(20f * scale, 20f * scale, 128f * scale, 64f * scale), "戻る"))
			{
				m_state = State.STATE_DEBUG_MENU;
			}
			break;
		}
		case State.STATE_DEBUG_ORB:
		{
			GUI.TextArea(new Rect(50f * scale, 100f * scale, 200f * scale, 20f * scale), "オーブ");
			string s10 = GUI.TextArea(new Rect(250f, 100f, 100f, 20f), string.Empty + dataContainer.UserBase.orb);
			// Same pattern as money, for the orb field and edit code.
			int.TryParse(s10, out dataContainer.UserBase.orb);
			if (GUI.Button(new Rect(400f * scale, 100f * scale, 100f * scale, 20f * scale), "適用"))
			{
				dataContainer.Cm.setTask(dataContainer.Con.EditDebugData(DEBUG_EDIT_TYPE_ORB, dataContainer.UserBase.orb + string.Empty, "0", "0", delegate(EditDebugDataResponse EditDebugDataRes)
				{
					Debug.Log("EditDebugDataRes.\n");
					dataContainer.Cm.finish();
					getDebugData();
				}));
			}
			else if (GUI.Button(new Rect(20f * scale, 20f * scale, 128f * scale, 64f * scale), "戻る"))
			{
				m_state = State.STATE_DEBUG_MENU;
			}
			break;
		}
		case State.STATE_DEBUG_TICKET:
		{
			GUI.TextArea(new Rect(50f * scale, 100f * scale, 200f * scale, 20f * scale), "チケット");
			// This screen is labelled as tickets but reads and writes UserBase.medal, and it sends
			// DEBUG_EDIT_TYPE_MEDAL.
			string s11 = GUI.TextArea(new Rect(250f * scale, 100f * scale, 100f * scale, 20f * scale), string.Empty + dataContainer.UserBase.medal);
			int.TryParse(s11, out dataContainer.UserBase.medal);
			if (GUI.Button(new Rect(400f * scale, 100f * scale, 100f * scale, 20f * scale), "適用"))
			{
				dataContainer.Cm.setTask(dataContainer.Con.EditDebugData(DEBUG_EDIT_TYPE_MEDAL, dataContainer.UserBase.medal + string.Empty, "0", "0", delegate(EditDebugDataResponse EditDebugDataRes)
				{
					Debug.Log("EditDebugDataRes.\n");
					dataContainer.Cm.finish();
					getDebugData();
				}));
			}
			else if (GUI.Button(new Rect(20f * scale, 20f * scale, 128f * scale, 64f * scale), "戻る"))
			{
				m_state = State.STATE_DEBUG_MENU;
			}
			break;
		}
		case State.STATE_DEBUG_PEXP:
		{
			GUI.TextArea(new Rect(50f * scale, 100f * scale, 200f * scale, 20f * scale), "経験値");
			string s12 = GUI.TextArea(new Rect(250f * scale, 100f * scale, 100f * scale, 20f * scale), string.Empty + dataContainer.UserBase.exp);
			// Player exp is sent as a raw amount under DEBUG_EDIT_TYPE_EXP; no level table lookup
			// happens here.
			int.TryParse(s12, out dataContainer.UserBase.exp);
			if (GUI.Button(new Rect(400f * scale, 100f * scale, 100f * scale, 20f * scale), "適用"))
			{
				dataContainer.Cm.setTask(dataContainer.Con.EditDebugData(DEBUG_EDIT_TYPE_EXP, dataContainer.UserBase.exp + string.Empty, "0", "0", delegate(EditDebugDataResponse EditDebugDataRes)
				{
					Debug.Log("EditDebugDataRes.\n");
					dataContainer.Cm.finish();
					getDebugData();
				}));
			}
			else if (GUI.Button(new Rect(20f * scale, 20f * scale, 128f * scale, 64f * scale), "戻る"))
			{
				m_state = State.STATE_DEBUG_MENU;
			}
			break;
		}
		case State.STATE_DEBUG_FP:
		{
			GUI.TextArea(new Rect(50f * scale, 100f * scale, 200f * scale, 20f * scale), "フレンドポイント");
			// Unlike the other screens, the raw text is kept as a string in
			// DebugAddContentsAmount. Non-numeric text stays visible in the box.
			string s13 = GUI.TextArea(new Rect(250f * scale, 100f * scale, 100f * scale, 20f * scale), string.Empty + dataContainer.DebugAddContentsAmount);
			dataContainer.DebugAddContentsAmount = s13;
			int result = 0;
			// The text is parsed separately into a local value, so non-numeric input is shown as
			// typed but sends 0.
			int.TryParse(s13, out result);
			if (GUI.Button(new Rect(400f * scale, 100f * scale, 100f * scale, 20f * scale), "適用"))
			{
				dataContainer.Cm.setTask(dataContainer.Con.EditDebugData(DEBUG_EDIT_TYPE_FP, result + string.Empty, "0", "0", delegate(EditDebugDataResponse EditDebugDataRes)
				{
					Debug.Log("EditDebugDataRes.\n");
					dataContainer.Cm.finish();
					getDebugData();
				}));
			}
			else if (GUI.Button(new Rect(20f * scale, 20f * scale, 128f * scale, 64f * scale), "戻る"))
			{
				m_state = State.STATE_DEBUG_MENU;
			}
			break;
		}
		case State.STATE_DEBUG_QUEST:
		{
			// The quest list scrolls like the other lists; its rows have no input box, only an
			// unlock button.
			if (pos_scroll.y > 0f)
			{
				pos_scroll.y = 0f;
			}
			else if (pos_scroll.y < (float)(-(40 * dataContainer.DebugQuestList.Length)) * scale)
			{
				pos_scroll.y = (float)(-(40 * dataContainer.DebugQuestList.Length)) * scale;
			}
			int num6 = 20 + (int)pos_scroll.y;
			for (int n = 0; n < dataContainer.DebugQuestList.Length; n++)
			{
				string text4 = "ID:" + dataContainer.DebugQuestList[n].id + "  " + dataContainer.DebugQuestList[n].name;
				GUI.TextArea(new Rect(150f * scale, num6, 300f * scale, 40f * scale), text4);
				if (GUI.Button(new Rect(550f * scale, num6, 100f * scale, 40f * scale), "解放"))
				{
					// Sends only the quest id. The refresh that follows replaces DebugQuestList
					// and DebugQuestUnlockList together.
					dataContainer.Cm.setTask(dataContainer.Con.EditDebugData(DEBUG_EDIT_TYPE_CLEAR_QUEST, dataContainer.DebugQuestList[n].id + string.Empty, "0", "0", delegate(EditDebugDataResponse EditDebugDataRes)
					{
						Debug.Log("EditDebugDataRes.\n");
						dataContainer.Cm.finish();
						getDebugData();
					}));
					break;
				}
				num6 += (int)(40f * scale);
			}
			if (GUI.Button(new Rect(20f * scale, 20f * scale, 128f * scale, 64f * scale), "戻る"))
			{
				m_state = State.STATE_DEBUG_MENU;
			}
			break;
		}
		case State.STATE_DEBUG_CLAN_RATE:
			// The rate can only be edited once ClanTop has been loaded. While it is null, only the
			// message asking the user to open the guild screen is shown.
			if (dataContainer.ClanTop == null)
			{
				GUI.TextArea(new Rect(50f * scale, 100f * scale, 200f * scale, 20f * scale), "一度ギルド画面へ入ってください");
			}
			else
			{
				GUI.TextArea(new Rect(50f * scale, 100f * scale, 200f * scale, 20f * scale), "ギルドレート");
				string s14 = GUI.TextArea(new Rect(250f * scale, 100f * scale, 100f * scale, 20f * scale), string.Empty + dataContainer.ClanTop.clan_rate);
				// Edits clan_rate directly on the cached ClanTop object, so the typed value stays
				// in that cache even if it is never applied.
				int.TryParse(s14, out dataContainer.ClanTop.clan_rate);
				if (GUI.Button(new Rect(400f * scale, 100f * scale, 100f * scale, 20f * scale), "適用"))
				{
					dataContainer.Cm.setTask(dataContainer.Con.EditDebugData(DEBUG_EDIT_TYPE_CLAN_RATE, dataContainer.ClanTop.clan_rate + string.Empty, "0", "0", delegate(EditDebugDataResponse EditDebugDataRes)
					{
						Debug.Log("EditDebugDataRes.\n");
						dataContainer.Cm.finish();
						getDebugData();
					}));
					break;
				}
			}
			if (GUI.Button(new Rect(20f * scale, 20f * scale, 128f * scale, 64f * scale), "戻る"))
			{
				m_state = State.STATE_DEBUG_MENU;
			}
			break;
		}
	}

	private void Start()
	{
		// The data request is sent first, and the reply arrives later through the callback. The
		// menu does not need the data, so it can be drawn before the reply arrives.
		getDebugData();
		// Scales the 1024-wide layout to the screen. For example, a 2048-pixel-wide screen gives a
		// scale of 2, and a 128 × 64 button becomes 256 × 128.
		scale = (float)Screen.width / 1024f;
		gui_style = new GUIStyle();
		// The font size follows the same scale: 20 at scale 1, 40 at scale 2.
		gui_style.fontSize = (int)(20f * scale);
	}

	private void Update()
	{
		// Touch is read every frame, outside OnGUI, so dragging updates pos_scroll on any screen.
		onTouch();
	}

	/// <summary>
	/// Turns the first finger's drag into a vertical scroll offset. Unity touch y grows upward,
	/// while GUI y grows downward.
	/// </summary>
	private void onTouch()
	{
		if (Input.touchCount != 0)
		{
			Touch touch = Input.GetTouch(0);
			// When a touch begins, it records the touch point shifted by the current offset, so
			// the drag continues from where the list already is.
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				pos_start = touch.position;
				pos_now = touch.position;
				pos_start.y += pos_scroll.y;
				pos_now.y += pos_scroll.y;
			}
			else
			{
				pos_now = touch.position;
				// Offset is the anchor minus the current y. For example, a touch beginning at y =
				// 300 with offset -40 stores 260; moving to y = 400 gives 260 - 400 = -140, so the
				// rows move up.
				pos_scroll.y = (int)(pos_start.y - pos_now.y);
			}
		}
	}

	/// <summary>
	/// Zeroes the anchor, the current point and the offset together. A drag still in progress then
	/// measures from zero rather than from a stale anchor.
	/// </summary>
	private void resetTouch()
	{
		pos_start = new Vector2(0f, 0f);
		pos_now = new Vector2(0f, 0f);
		pos_scroll = new Vector2(0f, 0f);
	}
}
