/*
 * Shows current and max HP as "HP/max" with a width-based gauge. Update redraws only when hp
 * differs from the last drawn value. Above max, the digits turn yellow and the gauge switches
 * sprite at full width.
 */
using UnityEngine;

public class BarHpUpdate : MonoBehaviour
{
	const int GaugeWidth = 188;
	
	[SerializeField] private AtlasNumber	m_Max;
	[SerializeField] private AtlasNumber	m_HP;
	[SerializeField] private UISprite		m_Slash;
	[SerializeField] private UISprite 		m_Gauge;

	private int		m_PrevHp = 0;

	void	Start()
	{
		// Passing 0 records 0 as the previous HP while the widgets still show the real HP, so the
		// first Update redraws whenever HP is non-zero.
		UpdateHP(0);
	}
	
	void	Update()
	{
		if(dataContainer.UserBase != null && m_PrevHp != (int)dataContainer.UserBase.hp)
			UpdateHP((int)dataContainer.UserBase.hp);
	}

	void	UpdateHP(int hp)
	{
		if(dataContainer.UserBase == null) return;

		m_Max.m_Value = (int)dataContainer.UserBase.max_hp;
		m_HP.m_Value = (int)dataContainer.UserBase.hp;

		m_PrevHp = hp;

		Vector3 pos = m_Max.transform.localPosition;
		pos.x -= m_Max.Width;
		m_Slash.gameObject.transform.localPosition = pos;
		pos.x -= m_Slash.width;
		m_HP.gameObject.transform.localPosition = pos;

		int hpMax = (int)dataContainer.UserBase.max_hp;
		// Clamping max to 1 keeps the percentage from dividing by zero.
		if(hpMax < 1) hpMax = 1;
		// The percentage uses the hp argument, not the field. Example: hp 150 of max 100 gives per
		// 150, which takes the over-100 branches.
		float  per = m_PrevHp*100.0f / hpMax;
		if(per > 100)
		{
			foreach(Transform t in m_HP.transform)
				t.GetComponent<UISprite>().color = Color.yellow;
		}
		else
		{
			foreach(Transform t in m_HP.transform)
				t.GetComponent<UISprite>().color = Color.white;
		}

		// The percentage is truncated before scaling: hp 50 of 100 gives 188*50/100 = 94. A result
		// below m_Gauge.minWidth hides the gauge instead.
		int gaugeW = (GaugeWidth * (int)per)/100;
		if(gaugeW < m_Gauge.minWidth)
		{
			m_Gauge.gameObject.SetActive(false);
		}
		else
		{
			if(per > 100)
			{
				m_Gauge.spriteName = "tx_c_gage_frame_gage_rd";
				// Overfilled HP is drawn at the full 188 width rather than beyond it.
				gaugeW = GaugeWidth;
			}
			else m_Gauge.spriteName = "tx_c_gage_frame_gage_gr";

			m_Gauge.gameObject.SetActive(true);
		}

		m_Gauge.width = gaugeW;
	}
}
