/*
 * Holds a click callback and a sound effect for a bonus animation, and sets the sound's volume
 * from the shared SE volume when Initialize runs.
 */
using UnityEngine;

public class ScratchBonusAnim : MonoBehaviour
{
	[SerializeField] private OnClickCallAction m_Click;
	[SerializeField] private AudioSource m_Source;

	public void Initialize(System.Action click)
	{
		m_Click.m_Action = click;
		m_Source.volume = MyPageData.m_SEVolume;
	}

	public void PlaySe()
	{
		m_Source.Play();
	}
}
