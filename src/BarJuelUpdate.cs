/*
 * Each frame shows UserBase.juel, leaving the label unchanged while UserBase is null.
 */
using UnityEngine;

public class BarJuelUpdate : MonoBehaviour
{
	[SerializeField] private UILabel	m_JuelValue;

	void	Update()
	{
		if(dataContainer.UserBase != null)
			m_JuelValue.text = dataContainer.UserBase.juel.ToString();
	}
}
