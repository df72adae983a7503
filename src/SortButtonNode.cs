/*
 * Binds a caption and a click action to a sort button; a null name keeps the current caption,
 * while the click action is always replaced, even by null.
 */
using System;
using UnityEngine;

public class SortButtonNode : MonoBehaviour
{
	[SerializeField] private OnClickCallAction	m_Click;
	[SerializeField] private UILabel			m_ButtonName;

	public void Set( string name , Action click )
	{
		if( name != null )
		{
			m_ButtonName.text = name;
		}

		m_Click.m_Action = click;
	}
}
