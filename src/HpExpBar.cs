/*
 * Switches the bar between a return button and a shop button; SetHpExpOnly hides both. Each setter
 * wraps the caller's action so that tapping first plays a sound effect.
 */
using UnityEngine;
using System;

public class HpExpBar : MonoBehaviour
{
	[SerializeField] private OnClickCallAction	m_ReturnButton;
	[SerializeField] private OnClickCallAction	m_ShopButton;

	public void SetReturn(Action act)
	{
		m_ReturnButton.gameObject.SetActive(true);
		m_ShopButton.gameObject.SetActive(false);
		
		// The sound plays even when act is null, and each call replaces the earlier handler.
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
			// The shop tap uses the normal tap sound instead of cancel.
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if(act != null)
				act();
		};
		m_ShopButton.m_Action = func;
	}

	public void	SetHpExpOnly()
	{
		m_ReturnButton.gameObject.SetActive(false);
		m_ShopButton.gameObject.SetActive(false);
	}
}
