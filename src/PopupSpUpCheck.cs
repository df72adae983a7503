/*
 * Runs a dialog where the user picks a spend amount in steps of one, each step costing 10 AP, up
 * to the AP passed to the builder. The builder collects the callbacks and the current AP, then
 * open() loads the prefab and calls internal_open, which wires the plus and minus handlers. Tap
 * and long-press handlers share m_SpUpVal and switch the plus and minus colliders on and off at
 * the limits. The OK and No callbacks receive the popup, so callers read the chosen step count
 * through GetSpVal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupSpUpCheck : PopupButtons
{
	public class Builder
	{
		public Action<PopupSpUpCheck> onOk;
		public Action<PopupSpUpCheck> onNo;
		/// <summary>
		/// Defaults to 300 when setNowAp is not called, which gives a step limit of 30.
		/// </summary>
		public int m_NowAp = 300;

		public Builder setOnOk(Action<PopupSpUpCheck> onOk_)
		{
			onOk = onOk_;
			return this;
		}
	
		public Builder setOnNo(Action<PopupSpUpCheck> onNo_)
		{
			onNo = onNo_;
			return this;
		}

		public Builder setNowAp(int nSet)
		{
			m_NowAp = nSet;
			return this;
		}

		/// <summary>
		/// Fill the builder before calling open(), because internal_open reads every field at that
		/// moment.
		/// </summary>
		public PopupSpUpCheck open()
		{
			PopupSpUpCheck popup = load<PopupSpUpCheck>("Prefabs/Frontmost/PopupSpUpCheck");
			popup.internal_open(this);
			return popup;
		}
	}
	[SerializeField]private UIWidget m_Frame;
	//タイトル
	[SerializeField]private UILabel m_LabelTitle;

	[SerializeField]private UILabel m_LabelSubAp;
	[SerializeField]private UILabel m_LabelUseVal;

	[SerializeField]private List<OnClickCallAction> m_Actions = new List<OnClickCallAction>();
	[SerializeField]private List<ButtonCollider> m_Colliders = new List<ButtonCollider>();
	[SerializeField]private List<OnLongPress> m_LongPress;
	/// <summary>
	/// Chosen step count, kept between 1 and m_MaxSpUpVal by the handlers.
	/// </summary>
	private int m_SpUpVal = 0;
	/// <summary>
	/// AP shown as the cost, always m_SpUpVal * 10 after each change.
	/// </summary>
	private int m_SubApVal = 0;
	private int m_MaxSpUpVal = 0;

	public int GetSpVal()
	{
		return m_SpUpVal;
	}

	private void UpdateLabel()
	{
		m_LabelSubAp.text = m_SubApVal.ToString();
		m_LabelUseVal.text = m_SpUpVal.ToString();
	}

	private void internal_open(Builder builder)
	{
		addButton(PopupButton.typeNo, builder.onNo != null ? new Action(() => { builder.onNo(this); }) : null);
		addButton(PopupButton.typeYes, builder.onOk != null ? new Action(() => { builder.onOk(this); }) : null);

		// Integer division drops the remainder: 305 AP gives a limit of 30 steps, and 9 AP gives
		// 0.
		m_MaxSpUpVal = builder.m_NowAp / 10;
		m_SpUpVal = 1;
		m_SubApVal = 10;

		// Index 1 is the minus button, which starts disabled because the count starts at its
		// minimum of 1.
		m_Colliders[1].Set(false);
		m_Actions[0].m_Action = () =>
		{
			if (m_SpUpVal < m_MaxSpUpVal)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				// Leaving 1 re-enables minus before the increment, and reaching the limit then
				// disables plus (index 0).
				if (m_SpUpVal == 1)
				{
					m_Colliders[1].Set(true);
				}

				++m_SpUpVal;

				if (m_SpUpVal == m_MaxSpUpVal)
				{
					m_Colliders[0].Set(false);
				}

				m_SubApVal = m_SpUpVal * 10;
				UpdateLabel();
			}
			else
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			}
		};

		// Repeat step while plus is held; it matches the tap handler except that it plays no
		// cancel sound at the limit.
		m_LongPress[0].reAction = () =>
		{
			if (m_SpUpVal < m_MaxSpUpVal)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				if (m_SpUpVal == 1)
				{
					m_Colliders[1].Set(true);
				}
				
				++m_SpUpVal;
				
				if (m_SpUpVal == m_MaxSpUpVal)
				{
					m_Colliders[0].Set(false);
				}
				
				m_SubApVal = m_SpUpVal * 10;
				UpdateLabel();
			}
		};

		m_Actions[1].m_Action = () =>
		{
			if (m_SpUpVal > 1)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				// Stepping down from the limit re-enables plus before decrementing, so plus turns
				// back on at, for example, 29 of 30.
				if (m_SpUpVal == m_MaxSpUpVal)
				{
					m_Colliders[0].Set(true);
				}

				--m_SpUpVal;

				if (m_SpUpVal == 1)
				{
					m_Colliders[1].Set(false);
				}

				m_SubApVal = m_SpUpVal * 10;
				UpdateLabel();
			}
			else
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			}
		};
		
		// Repeat step while minus is held; it stops silently at 1.
		m_LongPress[1].reAction = () =>
		{
			if (m_SpUpVal > 1)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				
				if (m_SpUpVal == m_MaxSpUpVal)
				{
					m_Colliders[0].Set(true);
				}
				
				--m_SpUpVal;
				
				if (m_SpUpVal == 1)
				{
					m_Colliders[1].Set(false);
				}
				
				m_SubApVal = m_SpUpVal * 10;
				UpdateLabel();
			}
		};

		// フレーム
		UpdateAnchorsRecursive(m_Frame.transform);
		
		// 表示
		appear(null);
	}
}
