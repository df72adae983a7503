/*
 * Shows the single return button and binds it to play the cancel sound, then run the given action
 * if there is one.
 */
using UnityEngine;
using System;

public class ReturnBar : MonoBehaviour
{
	[SerializeField] private OnClickCallAction	m_ReturnButton;

	public void SetReturn(Action act)
	{
		m_ReturnButton.gameObject.SetActive(true);
		
		Action func = delegate {
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			if(act != null)
				act();
		};
		// Each call replaces any handler set before.
		m_ReturnButton.m_Action = func;
	}
}
