/*
 * Lays out a row of page-indicator sprites in a grid, with optional arrows at either end, and
 * highlights the current page. Initialize must run first: it grows the pooled list by cloning the
 * template, shows only the first count entries, places the arrows around the grid and shifts
 * everything for the chosen pivot. Update(int) then switches sprite names using the same list and
 * view count.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollButton : MonoBehaviour {
	public enum Pivot{
		Left,
		Right,
		Center
	}

	[SerializeField] private UIGrid m_ScrollButtonGrid;
	[SerializeField] private Transform m_ScrollButtonChild;
	/// <summary>
	/// Pool of indicator transforms; the first entry is the serialized template itself, later ones
	/// are clones parented to the grid. Entries are never removed, only deactivated.
	/// </summary>
	List<Transform> m_ButtonChild = new List<Transform>();
	[SerializeField] private UISprite m_LeftArrow;
	[SerializeField] private UISprite m_RightArrow;

	private int m_ViewCount = 0;
	public Pivot m_Pivot = Pivot.Center;

	public void Initialize (int count) {
		m_ViewCount = count;
		if(m_ButtonChild.Count == 0) {
			m_ButtonChild.Add(m_ScrollButtonChild);
		}

		//パネル枚数とオブジェクト枚数を合わす
		int list_num = m_ButtonChild.Count;
		// Clones only the shortfall, so when count is not above the pooled size the loop does not
		// run; e.g. 2 pooled and count 5 gives 3 clones.
		for(int i = 0; i < count - list_num; i++) {
			Transform clone = (Transform)Instantiate(m_ScrollButtonChild);
			clone.parent = m_ScrollButtonGrid.transform;
			clone.localScale = Vector3.one;
			m_ButtonChild.Add(clone);
		}

		//不要なパネルを非表示
		for(int i = 0; i < m_ButtonChild.Count; i++) {
			if(i < m_ViewCount) {
				m_ButtonChild[i].gameObject.SetActive(true);
			} else {
				m_ButtonChild[i].gameObject.SetActive(false);
			}
		}
		m_ScrollButtonGrid.Reposition();

		Vector3 center = m_ScrollButtonGrid.transform.parent.localPosition ;
		// Half the grid span; e.g. 5 children at cellWidth 40 give 100, so a 30-wide left arrow
		// lands at center.x - 115 and the right one at center.x + 115.
		float child_width = m_ScrollButtonGrid.GetChildList().size * m_ScrollButtonGrid.cellWidth / 2;
		
		//中央基準の矢印の座標を計算して設定
		if(m_LeftArrow != null && m_RightArrow != null) {
			Vector3 left_position = new Vector3(center.x - child_width - (m_LeftArrow.width / 2), center.y, center.z);
			Vector3 right_position = new Vector3(center.x + child_width + (m_RightArrow.width / 2), center.y, center.z);
			
			m_LeftArrow.transform.localPosition = left_position;
			m_RightArrow.transform.localPosition = right_position;
		}
		//ピボット調整
		AdjustmentPivot();
	}

	private void AdjustmentPivot() {
		//ピボット調整
		float child_width = m_ScrollButtonGrid.GetChildList().size * m_ScrollButtonGrid.cellWidth; //子の総サイズ
		if(m_LeftArrow != null) {
			child_width = child_width + m_LeftArrow.width;
		}
		if(m_RightArrow != null) {
			child_width = child_width + m_RightArrow.width;
		}
		// Half the total width of cells plus arrows; e.g. 5 cells of 40 and two 30-wide arrows
		// give 130, which Left adds to x and Right subtracts. The grid's position is replaced
		// outright with y and z reset to 0, while the arrows are offset from where Initialize put
		// them.
		child_width = child_width / 2;

		//中央
		if(m_Pivot == Pivot.Center) {
			//何もしない
		}
		//左
		else if(m_Pivot == Pivot.Left) {
			m_ScrollButtonGrid.transform.localPosition = new Vector3(child_width, 0.0f, 0.0f);
			if(m_LeftArrow != null) {
				m_LeftArrow.transform.localPosition = m_LeftArrow.transform.localPosition + new Vector3(child_width, 0.0f, 0.0f);
			}
			if(m_RightArrow != null) {
				m_RightArrow.transform.localPosition = m_RightArrow.transform.localPosition + new Vector3(child_width, 0.0f, 0.0f);
			}
		}
		//右
		else if(m_Pivot == Pivot.Right) {
			m_ScrollButtonGrid.transform.localPosition = new Vector3(-child_width, 0.0f, 0.0f);
			if(m_LeftArrow != null) {
				m_LeftArrow.transform.localPosition = m_LeftArrow.transform.localPosition + new Vector3(-child_width, 0.0f, 0.0f);
			}
			if(m_RightArrow != null) {
				m_RightArrow.transform.localPosition = m_RightArrow.transform.localPosition + new Vector3(-child_width, 0.0f, 0.0f);
			}
		}
	}
		
	public void Update () {
	}

	public void Update(int white_index) {

		// Index i is shared between the grid's child list and m_ButtonChild; only the first
		// m_ViewCount entries change, the one at white_index getting the first sprite and the rest
		// the second.
		for (int i = 0; i < m_ScrollButtonGrid.GetChildList().size; i++) {
			UISprite UI = m_ButtonChild [i].GetComponent<UISprite> ();

			if (i < m_ViewCount) {
				if (white_index == i) {
					UI.spriteName = "tx_c_page1"; 
				} else {
					UI.spriteName = "tx_c_page2"; 
				}
				
			}
		
		}
	}


}
