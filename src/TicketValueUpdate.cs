/*
 * Each frame shows UserBase.medal, the same field the medal bar reads, without a suffix.
 */
using UnityEngine;

public class TicketValueUpdate : MonoBehaviour
{
	[SerializeField] private UILabel	m_Value;
		
	void	Update()
	{
		if(dataContainer.UserBase != null)
			m_Value.text = dataContainer.UserBase.medal.ToString();
	}
}
