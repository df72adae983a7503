/*
 * Shows either a return button or a shop button; SetJuelOnly hides both. Each setter wraps the
 * caller's action so a tap plays a sound first. The bar also exposes the transform of a separate
 * sale icon parent.
 */
using UnityEngine;
using System;

public class MoneyJuelBar : MonoBehaviour
{
	[SerializeField] private OnClickCallAction	m_ReturnButton;
	[SerializeField] private OnClickCallAction	m_ShopButton;
	[SerializeField] private GameObject			MySaleIconParent;

	/// <summary>
	/// セールアイコン
	/// </summary>
	/// <returns>セールアイコン</returns>
	public Transform	GetShopButtonTransform()
	{
		// Returns the transform of MySaleIconParent, a separately assigned object, not that of
		// m_ShopButton.
		return MySaleIconParent.transform;	
	}


	public void SetReturn(Action act)
	{
		m_ReturnButton.gameObject.SetActive(true);
		m_ShopButton.gameObject.SetActive(false);
		
		// The cancel sound plays even when act is null, and each call replaces the earlier
		// handler.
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
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if(act != null)
				act();
		};
		m_ShopButton.m_Action = func;
	}

	public void SetJuelOnly()
	{
		m_ReturnButton.gameObject.SetActive(false);
		m_ShopButton.gameObject.SetActive(false);
	}
}
