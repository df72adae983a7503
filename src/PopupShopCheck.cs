/*
 * Two-button confirmation popup for the shop: the typeUnder button calls onNo and the typeOver
 * button calls onOk, each receiving the popup itself.
 */
using System;
using UnityEngine;

public class PopupShopCheck : PopupButtons
{
	public class Builder
	{
		public Action<PopupShopCheck> onOk;
		public Action<PopupShopCheck> onNo;
		public Builder setOnOk(Action<PopupShopCheck> onOk_) { onOk = onOk_; return this; }
		public Builder setOnNo(Action<PopupShopCheck> onNo_) { onNo = onNo_; return this; }
		public PopupShopCheck open() { var popup = load<PopupShopCheck>("Prefabs/Frontmost/PopupShopCheck"); popup.internal_open(this); return popup; }
	}

	[SerializeField] UIWidget m_Frame;
	[SerializeField] UILabel m_LabelTitle;

	void internal_open(Builder builder)
	{
		// A callback left unset gives that button a null action instead of a wrapper.
		addButton(PopupButton.typeUnder, builder.onNo != null ? () => { builder.onNo(this); } : (Action)null);
		addButton(PopupButton.typeOver, builder.onOk != null ? () => { builder.onOk(this); } : (Action)null);

		// Anchors are refreshed after the buttons are added and before appear.
		UpdateAnchorsRecursive(m_Frame.transform);

		appear(null);
	}
}
