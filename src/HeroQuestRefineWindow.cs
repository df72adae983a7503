/*
 * Pop-up that binds one action to each supplied button, hides the rest, animates in, and destroys
 * itself when its close button is pressed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class HeroQuestRefineWindow : MonoBehaviour
{
	[SerializeField]
	List<OnClickCallAction> m_RefineButton = new List<OnClickCallAction>();
	[SerializeField]
	OnClickCallAction m_Close;

	[SerializeField]
	GameObject m_ScalePivot;

	/// <summary>
	/// Does nothing if the array is null or longer than m_RefineButton; with four buttons and two
	/// actions, only buttons 0 and 1 show.
	/// </summary>
	public void Open(Action[] refine_button)
	{
		if (refine_button == null)
		{ return; }
		if (refine_button.Length > m_RefineButton.Count)
		{ return; }

		//一気に消す
		for (int i = 0; i < m_RefineButton.Count; i++)
		{
			m_RefineButton[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < refine_button.Length; i++)
		{
			m_RefineButton[i].m_Action = refine_button[i];
			m_RefineButton[i].gameObject.SetActive(true);
		}

		// Starts at 0.2 scale and alpha 0.1, then grows to full size and fades in over 0.3
		// seconds.
		m_ScalePivot.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);


		TweenAlpha.Begin(m_ScalePivot, 0.0f, 0.1f);

		Hashtable hash = iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f),
		"time", 0.3f, "easetype", iTween.EaseType.easeInOutBack);
		iTween.ScaleTo(m_ScalePivot, hash);
		TweenAlpha.Begin(m_ScalePivot, 0.3f, 1.0f);

		m_Close.m_Action = delegate()
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			Close();
		};
	}

	public void Close()
	{
		gameObject.SetActive(false);
		Destroy(gameObject);
	}
}
