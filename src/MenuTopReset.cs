/*
 * Holding this object down for 180 frames in a row opens a popup asking whether to load the Title
 * scene.
 */
using System;
using UnityEngine;

public class MenuTopReset : MonoBehaviour
{
	private int m_Count;

	private bool m_Press;

	private void Start()
	{
		this.m_Count = 0;
		this.m_Press = false;
	}

	private void Update()
	{
		if (!this.m_Press)
		{
			this.m_Count = 0;
			return;
		}
		this.m_Count++;
		// Counted in frames, so the hold time depends on frame rate: 180 frames is 3 seconds at 60
		// fps.
		if (this.m_Count >= 180)
		{
			Action yes = delegate
			{
				Application.LoadLevel("Title");
			};
			new PopupMessage.Builder().setText("シーンセレクトに戻りますか？").addButton(PopupButton.typeNo, delegate(PopupMessage x)
			{
				x.close();
			}).addButton(PopupButton.typeYes, delegate(PopupMessage x)
			{
				x.close();
				yes();
			}).open();
			// Because the count resets here, holding on opens another popup after a further 180
			// frames.
			this.m_Count = 0;
		}
	}

	private void OnClick()
	{
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
	}

	private void OnPress(bool is_down)
	{
		this.m_Press = is_down;
	}
}
