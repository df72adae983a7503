/*
 * Shows the return and percentage buttons separately and binds each to the caller's action after a
 * sound. Neither method hides the other button.
 */
using UnityEngine;
using System;

public class PercentageBar : MonoBehaviour
{
	[SerializeField] private OnClickCallAction	m_ReturnButton;
	[SerializeField] private OnClickCallAction	m_PercentageButton;

	public void SetReturn(Action act)
	{
		m_ReturnButton.gameObject.SetActive(true);

		Action func = delegate {
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			if(act != null)
				act();
		};
		m_ReturnButton.m_Action = func;
	}

	/// <summary>
	/// This button also plays the cancel sound, the same as return, and runs act only if it is
	/// non-null.
	/// </summary>
	public void SetPercentage(Action act)
	{
		m_PercentageButton.gameObject.SetActive(true);
		
		Action func = delegate {
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			if(act != null)
				act();
		};
		m_PercentageButton.m_Action = func;
	}
}
