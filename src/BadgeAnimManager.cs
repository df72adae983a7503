using UnityEngine;
using System.Collections.Generic;

public class BadgeAnimManager : MonoBehaviour {
	[SerializeField]Animator m_Anim;
	[SerializeField]List<UISprite> m_Before;
	[SerializeField]List<UISprite> m_After;

	public bool isEnd{
		get{
			// Reports finished once layer 0's current state reaches normalizedTime 1.0; a looping
			// state reaches this after its first loop.
			if (m_Anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f) return false;
			return true;
		}
	}

	/// <summary>
	/// Activates the object first; the lists need at least one before and three after sprites.
	/// </summary>
	public void Set(string before_badge, string after_badge){
		gameObject.SetActive(true);
		m_Before[0].spriteName = before_badge;
		m_Before[0].MakePixelPerfect();
		m_Before[0].transform.localScale = Vector3.one * 2;

		m_After[0].spriteName = after_badge;
		m_After[1].spriteName = after_badge;
		m_After[2].spriteName = after_badge;

		m_After[0].MakePixelPerfect();
		m_After[1].MakePixelPerfect();
		m_After[2].MakePixelPerfect();
		// Scale is set after MakePixelPerfect, so each sprite shows at twice its native size.
		m_After[0].transform.localScale = Vector3.one * 2;
		m_After[1].transform.localScale = Vector3.one * 2;
		m_After[2].transform.localScale = Vector3.one * 2;
	}
}
