/*
 * Keeps a row of page-indicator sprites in step with a page grid that centers one child at a time.
 * Initialize clones the button template until there is one sprite per page, shows only the first
 * area_num sprites and collects the page components. Update redraws the highlight only when the
 * centered page changes. The highlighted sprite comes from that page's Index offset by the
 * selected event quest, wrapped first by the story list length and then by the area count.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestMenuStoryMissionScrollButton : MonoBehaviour
{
	[SerializeField] private UIGrid m_ScrollButtonGrid;
	[SerializeField] private Transform m_ButtonNode;
	[SerializeField] private GameObject m_PageGrid;

	private UICenterOnChild m_CenterItem;
	private List<QuestStoryMissionPage2> m_Pages = new List<QuestStoryMissionPage2>();
	private List<UISprite> m_Sprites = new List<UISprite>();
	private int m_AreaNum;
	private GameObject m_PrevItem;

	public void Initialize( int area_num )
	{
		m_AreaNum = area_num;
		m_CenterItem = m_PageGrid.SafeGetComponent<UICenterOnChild>();

		int num = m_ScrollButtonGrid.transform.childCount;
		int max = m_CenterItem.transform.childCount;
		// Adds clones only for pages that have no button yet, so calling Initialize again does not
		// add duplicates.
		for (int i = num; i < max; ++i) {
			Transform tran = (Transform)Object.Instantiate(m_ButtonNode);
			tran.parent = m_ScrollButtonGrid.transform;
			tran.localScale = Vector3.one;
		}

		m_Sprites.Clear();
		num = m_ScrollButtonGrid.transform.childCount;
		for (int i = 0; i < num; ++i) {
			Transform child = m_ScrollButtonGrid.transform.GetChild( i );
			if( child == null ) continue;
			
			UISprite child_child	= child.GetComponent<UISprite>();
			if( child_child == null ) continue;
			
			m_Sprites.Add( child_child );
			// Sprites beyond area_num are hidden, so only the area's pages show indicators.
			if( i < area_num )
			{
				m_Sprites[i].gameObject.SetActive( true );
			}
			else
			{
				m_Sprites[i].gameObject.SetActive( false );
			}
		}

		m_Pages.Clear();
		max = m_CenterItem.transform.childCount;
		for (int i = 0; i < max; ++i) {
			Transform child = m_CenterItem.transform.GetChild( i );
			if( child == null ) continue;
			
			QuestStoryMissionPage2 gameObject	= child.gameObject.GetComponent<QuestStoryMissionPage2>();
			if( gameObject == null ) continue;

			m_Pages.Add( gameObject );
		}
		
		m_ScrollButtonGrid.Reposition();
		AllButtonUpdate();
	}
	
	void Update()
	{
		if (m_CenterItem == null) return;
		if (m_PrevItem == m_CenterItem.centeredObject) return;

		AllButtonUpdate();
		m_PrevItem = m_CenterItem.centeredObject;
	}

	void AllButtonUpdate()
	{
		for( int i = 0; i < m_Pages.Count; ++i ) {
			if( m_Pages[i].gameObject == m_CenterItem.centeredObject ) {
				// For example, EventQuestSelectId 3 with page Index 2 and 4 stories gives 5 % 4 =
				// 1.
				var center_index = dataContainer.EventQuestSelectId + m_Pages[i].Index;
				center_index %= dataContainer.Storylist.Length;
				ButtonUpdate( center_index );
				break;
			}
		}
	}

	void ButtonUpdate(int center_index)
	{
		for( int i = 0; i < m_Sprites.Count; ++i ) {
			var tmp = m_Sprites[i];
			// Wraps into the visible sprite range. With area_num 3, index 1 stays 1, so sprite 1
			// gets the highlighted sprite name and the rest get the other.
			center_index %= m_AreaNum;
			if( center_index == i )
			{
				tmp.spriteName = "tx_c_page1";
			}
			else
			{
				tmp.spriteName = "tx_c_page2";
			}
		}
	}
}
