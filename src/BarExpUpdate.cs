using UnityEngine;

public class BarExpUpdate : MonoBehaviour
{
	const int GaugeWidth = 188;
	

	[SerializeField] private AtlasNumber m_EXP;
	[SerializeField] private UISprite m_Gauge;
	private int m_PrevExp = -1;

	void	Start()
	{
		UpdateExp();
	}

	void	Update()
	{
		UpdateExp();
	}

	void	UpdateExp()
	{
		if(dataContainer.UserBase == null)
			return;
		
		// Recomputes only when exp changes; the -1 start forces a first pass.
		if(m_PrevExp == dataContainer.UserBase.exp)
			return;
		m_PrevExp = dataContainer.UserBase.exp;

		// Progress is measured inside the current rank: the rank-1 entry is its floor, the rank
		// entry the next threshold; past the table's last rank it is the floor again and the bar shows 0.
		int minExp = dataContainer.UserExpTbl[dataContainer.UserBase.rank - 1].total;
		int maxExp = (dataContainer.UserBase.rank < dataContainer.UserExpTbl.Length) ? dataContainer.UserExpTbl[dataContainer.UserBase.rank].total : minExp;
		int exp = dataContainer.UserBase.exp;

		// Example: floor 100, next 300, exp 200 gives 50 percent and width 94.
		int deltaExp = exp - minExp;
		int deltaMaxExp = maxExp - minExp;
		if(deltaMaxExp < 1)
			m_EXP.m_Value = 0;
		else
			m_EXP.m_Value = deltaExp*100 / deltaMaxExp;

		if(deltaMaxExp < 1)
			m_Gauge.width = 0;
		else
			m_Gauge.width = deltaExp*GaugeWidth / deltaMaxExp;
	}
}
