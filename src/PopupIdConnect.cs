/*
 * Popup with id and password inputs plus Back and Take buttons. The Take button hands the popup
 * itself to onOk, so the caller can read id and pass.
 */
using System;
using UnityEngine;

public class PopupIdConnect : PopupButtons
{
	public class Builder
	{
		public Action<PopupIdConnect> onOk;

		public Builder setOnOk(Action<PopupIdConnect> onOk_) { onOk = onOk_; return this; }

		public PopupIdConnect open() { var popup = load<PopupIdConnect>("Prefabs/Frontmost/PopupIdConnect"); popup.internal_open(this); return popup; }
	}

	[SerializeField] UIWidget m_Frame;
	[SerializeField] UILabel m_LabelTitle;
	[SerializeField] UIInput m_InputId;
	[SerializeField] UIInput m_InputPass;

	void internal_open(Builder builder)
	{
		addButton(PopupButton.typeBack, null);
		addButton(PopupButton.typeTake, builder.onOk != null ? () => { builder.onOk(this); } : (Action)null);

		UpdateAnchorsRecursive(m_Frame.transform);
		onChange();

		appear(null);
	}

	public string id { get { return m_InputId.value; } set { m_InputId.value = value; } }
	public string pass { get { return m_InputPass.value; } set { m_InputPass.value = value; } }

	public void onChange()
	{
		// Take is enabled only when the id is exactly 12 characters and the password is at least
		// 4; for example, an 11-character id keeps it disabled. It is called once at open so the
		// button starts in the matching state.
		setButtonEnabled(PopupButton.typeTake, m_InputId.value.Length == 12 && 4 <= m_InputPass.value.Length);
	}
}
