using UnityEngine;
using System;

/// <summary>
/// Shows the shop button and binds it to play the tap sound, then the caller's action. It also
/// exposes the transform of a separate sale icon parent.
/// </summary>
public class TicketBar : MonoBehaviour
{
	[SerializeField] private OnClickCallAction	m_ShopButton;
	[SerializeField] private GameObject			MySaleIconParent;

	/// <summary>
	/// セールアイコン
	/// </summary>
	/// <returns>セールアイコン</returns>
	public Transform	GetShopButtonTransform()
	{
		// Returns MySaleIconParent's transform, not the shop button's.
		return MySaleIconParent.transform;
	}

	public void SetShop(Action act)
	{
		m_ShopButton.gameObject.SetActive(true);
		
		// Each call replaces the previous handler, and the sound plays even when act is null.
		Action func = delegate {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if(act != null)
				act();
		};
		m_ShopButton.m_Action = func;
	}
}
