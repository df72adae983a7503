/*
 * Fills one item row with a name, text and icon, and shows its use button only for items whose
 * use_flag is 1. When the button is hidden its callback is cleared, so a reused row cannot fire an
 * earlier item's action.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using LitJson.CalreTo;
using CalreTo.SummonRoad;

public class ItemListNode : MonoBehaviour
{
	[SerializeField] private ItemIconBase_v2 MyItem;
	[SerializeField] private OnClickCallAction m_UseButton;
	[SerializeField] private List<UILabel> m_Labels = new List<UILabel>();
	
	public void Set(UserItemContainer item_data, Action use_click = null)
	{
		m_Labels[0].text = item_data.item_name;
		m_Labels[1].text = item_data.item_text;
		MyItem.Set(item_data);
		
		if(item_data.use_flag == 1)
		{
			m_UseButton.gameObject.SetActive(true);
			m_UseButton.m_Action = use_click;
		}
		else
		{
			m_UseButton.gameObject.SetActive(false);
			m_UseButton.m_Action = null;
		}
	}
}
