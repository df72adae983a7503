using UnityEngine;
using System;

/// <summary>
/// Manages a sort button together with return and shop buttons. The sort action is bound without
/// changing visibility. The other setters show either return or shop, and SetSort hides both.
/// </summary>
public class SortBar : MonoBehaviour
{
	[SerializeField] private OnClickCallAction	m_ReturnButton;
	[SerializeField] private OnClickCallAction	m_ShopButton;
	[SerializeField] private OnClickCallAction	m_SortButton;

	/// <summary>
	/// Only the handler is set; which buttons are visible stays as it was.
	/// </summary>
	public void SetSortAction(Action act)
	{
		Action	func = delegate {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if(act != null)
				act();
		};
		m_SortButton.m_Action = func;
	}

	public void SetSortReturn(Action act)
	{
		m_ReturnButton.gameObject.SetActive(true);
		m_ShopButton.gameObject.SetActive(false);
		
		// The cancel sound plays even when act is null.
		Action func = delegate {
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			if(act != null)
				act();
		};
		m_ReturnButton.m_Action = func;
	}

	public void SetSortShop(Action act)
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

	/// <summary>
	/// Hides return and shop but leaves the sort button as it is.
	/// </summary>
	public void SetSort()
	{
		m_ReturnButton.gameObject.SetActive(false);
		m_ShopButton.gameObject.SetActive(false);
	}
}
