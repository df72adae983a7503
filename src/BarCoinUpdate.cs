/*
 * Each frame shows UserBase.money, leaving the label unchanged while UserBase is null.
 */
using UnityEngine;

public class BarCoinUpdate : MonoBehaviour
{
	[SerializeField] private UILabel	m_CoinValue;

	void	Update()
	{
		if(dataContainer.UserBase != null)
			m_CoinValue.text = dataContainer.UserBase.money.ToString();
	}
}
