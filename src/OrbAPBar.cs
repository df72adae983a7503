/*
 * Each frame redraws the AP numbers, slash layout and gauge width only when AP has changed, and
 * always refreshes the orb count label. The return and shop setters work as in the other bars:
 * they show one button and wrap the action with a sound.
 */
using UnityEngine;
using System;

public class OrbAPBar : MonoBehaviour
{
	const int GaugeWidth = 188;

	[SerializeField] private OnClickCallAction	m_ReturnButton;
	[SerializeField] private OnClickCallAction	m_ShopButton;

	[SerializeField] private AtlasNumber	m_Max;
	[SerializeField] private AtlasNumber	m_AP;
	[SerializeField] private UISprite		m_Slash;
	[SerializeField] private UISprite		m_Gauge;
	[SerializeField] private UILabel		m_Orb;

	private int			m_PrevAP;

	public void SetApOnly()
	{
		m_ReturnButton.gameObject.SetActive(false);
		m_ShopButton.gameObject.SetActive(false);
	}

	public void SetReturn(Action act)
	{
		m_ReturnButton.gameObject.SetActive(true);
		m_ShopButton.gameObject.SetActive(false);

		// The cancel sound plays even when act is null, and each call replaces the previous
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
	
	void	Start()
	{
		// The -1 start value makes the first UpdateAP draw unless AP is itself -1.
		m_PrevAP = -1;
	}

	/// <summary>
	/// Apの更新処理.
	/// </summary>
	void	UpdateAP()
	{
		if(dataContainer.UserBase == null) return;
		// Only ap is compared, so a change to max_ap alone does not redraw.
		if(m_PrevAP == dataContainer.UserBase.ap) return;

		m_Max.m_Value = dataContainer.UserBase.max_ap;
		m_AP.m_Value = dataContainer.UserBase.ap;
		m_PrevAP = m_AP.m_Value;

		Vector3 pos = m_Max.transform.localPosition;
		pos.x -= m_Max.Width;
		m_Slash.gameObject.transform.localPosition = pos;
		pos.x -= m_Slash.width;
		m_AP.gameObject.transform.localPosition = pos;

		int hpMax = dataContainer.UserBase.max_ap;
		// Clamping max to 1 keeps the percentage from dividing by zero.
		if(hpMax < 1) hpMax = 1;
		// Zero AP hides the gauge entirely rather than drawing it at zero width.
		if(m_AP.m_Value != 0)
		{
			m_Gauge.gameObject.SetActive(true);
			// The percentage is truncated before scaling: AP 7 of 30 gives per 23, so the width is
			// 188*23/100 = 43.
			int per = (m_AP.m_Value*100)/hpMax;
			m_Gauge.width = (GaugeWidth * per)/100;
		}
		else
		{
			m_Gauge.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Orbの更新処理.
	/// </summary>
	void	UpdateOrb()
	{
		if(dataContainer.UserBase != null)
			m_Orb.text = dataContainer.UserBase.orb.ToString();
	}

	/// <summary>
	/// Both updates run every frame, but the AP part exits early unless AP changed.
	/// </summary>
	void	Update()
	{
		//体力更新処理
		UpdateAP();
		//Orb所持数更新処理
		UpdateOrb();
	}
}
