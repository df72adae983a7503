/*
 * Each frame copies current and max AP from dataContainer.UserBase into the number widgets, lays
 * them out as "AP/max" and sets the gauge fill to AP divided by max. It does nothing while
 * UserBase is null.
 */
using UnityEngine;

public class BarApUpdate : MonoBehaviour
{
	[SerializeField] private AtlasNumber	m_Max;
	[SerializeField] private AtlasNumber	m_AP;
	[SerializeField] private UISprite		m_Slash;
	[SerializeField] private UISprite		m_Gauge;
	
	void	Update()
	{
		if(dataContainer.UserBase == null)
			return;

		m_Max.m_Value = dataContainer.UserBase.max_ap;
		m_AP.m_Value = dataContainer.UserBase.ap;

		// Starting at the max number, x moves left by its width to place the slash, then by the
		// slash width to place AP, so the group ends where max ends.
		Vector3 pos = m_Max.transform.localPosition;
		pos.x -= m_Max.Width;
		m_Slash.gameObject.transform.localPosition = pos;
		pos.x -= m_Slash.width;
		m_AP.gameObject.transform.localPosition = pos;

		m_Gauge.fillAmount = (float)m_AP.m_Value/(float)m_Max.m_Value;
	}
}
