/*
 * Keeps a row of page-indicator sprites in step with the centered mission page. Initialize adds
 * buttons until there is one per page under the centering grid, shows only the first area_num of
 * them and records the pages. Update refreshes the indicators whenever the centered page changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestMenuMissionScrollButton : MonoBehaviour
{
	[SerializeField]
	private UIGrid m_ScrollButtonGrid;

	[SerializeField]
	private Transform m_ButtonNode;

	[SerializeField]
	private GameObject m_PageGrid;

	private UICenterOnChild m_CenterItem;

	private List<QuestMissionPage> m_Pages = new List<QuestMissionPage>();

	private int m_AreaNum;

	private GameObject m_PrevItem;

	private List<UISprite> m_Sprites = new List<UISprite>();

	public void Initialize(int area_num)
	{
		m_AreaNum = area_num;
		m_CenterItem = m_PageGrid.SafeGetComponent<UICenterOnChild>();
		int childCount = m_ScrollButtonGrid.transform.childCount;
		int childCount2 = m_CenterItem.transform.childCount;
		// Buttons are only ever added, never removed, so the row grows until it matches the page
		// count.
		for (int i = childCount; i < childCount2; i++)
		{
			Transform transform = (Transform)Object.Instantiate(m_ButtonNode);
			transform.parent = m_ScrollButtonGrid.transform;
			transform.localScale = Vector3.one;
		}
		m_Sprites.Clear();
		childCount = m_ScrollButtonGrid.transform.childCount;
		for (int j = 0; j < childCount; j++)
		{
			Transform child = m_ScrollButtonGrid.transform.GetChild(j);
			if (child == null)
			{
				continue;
			}
			UISprite component = child.GetComponent<UISprite>();
			if (component == null)
			{
				continue;
			}
			m_Sprites.Add(component);
			if (j < area_num)
			{
				m_Sprites[j].gameObject.SetActive(true);
			}
			else
			{
				m_Sprites[j].gameObject.SetActive(false);
			}
		}
		m_Pages.Clear();
		int childCount3 = m_CenterItem.transform.childCount;
		for (int k = 0; k < childCount3; k++)
		{
			Transform child2 = m_CenterItem.transform.GetChild(k);
			if (child2 == null)
			{
				continue;
			}
			QuestMissionPage questMissionPage = child2.gameObject.GetComponent<QuestMissionPage>();
			if (!(questMissionPage == null))
			{
				m_Pages.Add(questMissionPage);
			}
		}
		m_ScrollButtonGrid.Reposition();
		AllButtonUpdate();
	}

	/// <summary>
	/// Recomputes only when the centered object differs from the one seen last time, so the sprites
	/// are not reset on every frame.
	/// </summary>
	private void Update()
	{
		if (!(m_CenterItem == null) && !(m_PrevItem == m_CenterItem.centeredObject))
		{
			AllButtonUpdate();
			m_PrevItem = m_CenterItem.centeredObject;
		}
	}

	/// <summary>
	/// Finds the centered page and maps it to an area as (QuestAreaSelectId + page Index) modulo
	/// the area count. Example: select id 1, page index 2 and two areas give 3 % 2 = 1.
	/// </summary>
	private void AllButtonUpdate()
	{
		for (int i = 0; i < m_Pages.Count; i++)
		{
			if (!(m_Pages[i].gameObject != m_CenterItem.centeredObject))
			{
				int num = dataContainer.QuestAreaSelectId + m_Pages[i].Index;
				num %= dataContainer.getCurrentQuestMap().area.Length;
				ButtonUpdate(num);
				break;
			}
		}
	}

	/// <summary>
	/// Wraps the index by m_AreaNum, then gives the sprite at that position the first page sprite
	/// and every other sprite the second.
	/// </summary>
	private void ButtonUpdate(int center_index)
	{
		for (int i = 0; i < m_Sprites.Count; i++)
		{
			UISprite uISprite = m_Sprites[i];
			center_index %= m_AreaNum;
			if (center_index == i)
			{
				uISprite.spriteName = "tx_c_page1";
			}
			else
			{
				uISprite.spriteName = "tx_c_page2";
			}
		}
	}
}
