/*
 * Each frame shows UserBase.medal followed by the fixed text "/9999", while UserBase is set.
 */
using UnityEngine;

public class BarMedalUpdate : MonoBehaviour
{
	[SerializeField] private UILabel	m_MedalValue;
	
	void	Update()
	{
		if(dataContainer.UserBase != null)
			m_MedalValue.text = dataContainer.UserBase.medal.ToString() + "/9999";
	}
}
