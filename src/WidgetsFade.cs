/*
 * Darkens a set of NGUI widgets toward black; Awake records each widget's starting colour, and
 * setting FadeValue lerps every widget from that colour, 0 giving the original and 1 pure black.
 */
using UnityEngine;
using System.Collections.Generic;

public class WidgetsFade : MonoBehaviour {

	[SerializeField] private List<UIWidget>				m_NGUIWidget	= new List<UIWidget>();

	private	float m_FadeValue;

	private List<Color>		m_WidgetDefaultColor = new List<Color>();

	public float FadeValue {
		get {
			return m_FadeValue;
		}
		set {
			// Assigning the current value again skips the recolour.
			if(m_FadeValue != value) {
				m_FadeValue = value;
				Fade(m_FadeValue);
			}
		}
	}

	private void Fade(float value) {
		for(int i = 0; i < m_NGUIWidget.Count; i++) {
			m_NGUIWidget[i].color = Color.Lerp(m_WidgetDefaultColor[i], Color.black, value);
		}
	}

	private void Awake () {
		for(int i = 0; i < m_NGUIWidget.Count; i++) {
			m_WidgetDefaultColor.Add(m_NGUIWidget[i].color);
		}
	}
}
