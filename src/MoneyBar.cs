/*
 * Shows either a return button or a shop button, never both, and wraps the caller's action so a
 * tap plays a sound first.
 */
using UnityEngine;
using System;

public class MoneyBar : MonoBehaviour
{
	[SerializeField] private OnClickCallAction	m_ReturnButton;
	[SerializeField] private OnClickCallAction	m_ShopButton;

	public void SetReturn(Action act)
	{
		m_ReturnButton.gameObject.SetActive(true);
		m_ShopButton.gameObject.SetActive(false);
		
		// The cancel sound plays even if act is null, and the old handler is replaced.
		Action func = delegate {
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			if(act != null)
				act();
		};
		m_ReturnButton.m_Action = func;
	}

	public void SetShop(Action act)
	{
		m_ReturnButton.gameObject.SetActive(false);
		m_ShopButton.gameObject.SetActive(true);
		
		Action func = delegate {
			// The shop tap plays the normal tap sound.
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if(act != null)
				act();
		};
		m_ShopButton.m_Action = func;
	}
}
