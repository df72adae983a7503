/*
 * Sets up a completion popup. Initialize applies the atlas to every listed sprite when one is
 * given, sets the first sprite's name, wires the click, font and message, and applies the SE
 * volume. Open activates the popup, and PlaySE plays the sound at an index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScratchCompleteAnim : MonoBehaviour
{
	[SerializeField] private List<UISprite> m_Sprite;
	[SerializeField] private OnClickCallAction m_Click;
	[SerializeField] private UILabel m_Label;

	[SerializeField] private List<AudioSource> m_Se;

	public void Initialize(UIAtlas atlas, UIFont font, LitJson.CalreTo.ScratchPannelContainer scratch_data, string message, System.Action click)
	{
		if (atlas != null)
		{
			foreach (var sprite in m_Sprite)
			{
				sprite.atlas = atlas;
			}
		}
		// m_Sprite must contain at least one element.
		m_Sprite[0].spriteName = "tx_g_scratch_item13";
		m_Click.m_Action = click;
		m_Label.bitmapFont = font;
		m_Label.text = message;
		foreach (var se in m_Se)
		{
			se.volume = MyPageData.m_SEVolume;
		}
	}
	public void Open()
	{
		gameObject.SetActive(true);
	}
	public void PlaySE(int index)
	{
		// An index at or past the end of the list, or a null entry, plays nothing.
		if (index >= m_Se.Count)
			return;

		if (m_Se[index] == null)
			return;

		m_Se[index].Play();
	}
}
