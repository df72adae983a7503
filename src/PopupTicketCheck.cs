/*
 * Lets the user choose how many of one item to exchange for tickets, with the total cost limited
 * by the tickets held and by an optional purchase limit. The builder gathers price, name, ticket
 * count, limit and callbacks, then open() loads the prefab and runs internal_open. internal_open
 * sets up the labels and starts at one unit. It then assigns plus and minus logic to the tap and
 * long-press handlers, which share m_Trade and m_Price and toggle the plus (index 0) and minus
 * (index 1) colliders. Callbacks receive the popup, so callers read the item name and the quantity
 * through GetItemName and GetTrade.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CalreTo.SummonRoad;

public class PopupTicketCheck : PopupButtons
{
	public class Builder
	{
		public int itemPrice;
		public string itemName;
		public int haveTicket;
		public Action<PopupTicketCheck> onOk;
		public Action<PopupTicketCheck> onBack;
		/// <summary>
		/// Int32.MaxValue leaves the quantity bounded only by the tickets held.
		/// </summary>
		public int buyLimit = Int32.MaxValue;  // 購入個数最大値

		public Builder setItemPrice(int itemPrice_)
		{
			itemPrice = itemPrice_;
			return this;
		}
		public Builder setItemName(string itemName_)
		{
			itemName = itemName_;
			return this;
		}
		public Builder setHaveTicket(int haveTicket_)
		{
			haveTicket = haveTicket_;
			return this;
		}
		public Builder setBuyLimit(int buyLimit_)
		{
			buyLimit = buyLimit_;
			return this;
		}
	
		public Builder setOnOk(Action<PopupTicketCheck> onOk_)
		{
			onOk = onOk_;
			return this;
		}
	
		public Builder setOnBack(Action<PopupTicketCheck> onBack_)
		{
			onBack = onBack_;
			return this;
		}

		public PopupTicketCheck open()
		{
			PopupTicketCheck popup = load<PopupTicketCheck>("Prefabs/Frontmost/PopupTicketCheck");
			popup.internal_open(this);
			return popup;
		}
	}
	[SerializeField]private UIWidget m_Frame;
	//タイトル
	[SerializeField]private UILabel m_LabelTitle;

	[SerializeField]private UILabel m_LabelItem;
	[SerializeField]private UILabel m_LabelTrade;
	[SerializeField]private UILabel m_LabelPrice;
	[SerializeField]private UILabel m_LabelhaveTicket;

	[SerializeField]private List<OnClickCallAction> m_Actions = new List<OnClickCallAction>();
	[SerializeField]private List<ButtonCollider> m_Colliders = new List<ButtonCollider>();
	[SerializeField]private List<OnLongPress> m_LongPress;
	private string m_itemName;
	/// <summary>
	/// Chosen quantity, starting at 1.
	/// </summary>
	private int m_Trade;
	/// <summary>
	/// Total ticket cost, kept equal to itemPrice * m_Trade.
	/// </summary>
	private int m_Price;
	private int m_haveTicket;
	private int m_buyLimit;

	public string GetItemName()
	{
		return m_itemName;
	}

	public int GetTrade()
	{
		return m_Trade;
	}

	private void UpdateLabel()
	{
		// The bracketed hex codes are label color tags that color the quantity.
		m_LabelTrade.text = "[ffc800]" + m_Trade.ToString() + "[000000]";
		m_LabelPrice.text = m_Price.ToString();
	}

	private void internal_open(Builder builder)
	{
		addButton(PopupButton.typeBack, builder.onBack != null ? new Action(() => { builder.onBack(this); }) : null);
		addButton(PopupButton.typeOk, builder.onOk != null ? new Action(() => { builder.onOk(this); }) : null);

		m_Trade = 1;
		m_Price = builder.itemPrice;
		m_haveTicket = builder.haveTicket;

		m_LabelItem.text = "[000000]チケットを[-][FF0000]" + builder.itemName + "[-][000000]と交換します。\n交換する個数を選択してください。[-]";

		m_LabelhaveTicket.text = "現在のチケット所持数：" + m_haveTicket;

		m_buyLimit = builder.buyLimit;
		m_itemName = builder.itemName;

		UpdateLabel();

		// 「＋」削除
		if (m_Price + builder.itemPrice > builder.haveTicket || m_buyLimit == 1)
		{
			m_Colliders[0].Set(false);
		}

		// 「ー」削除
		m_Colliders[1].Set(false);

		m_Actions[0].m_Action = () =>
		{
			// Another unit is allowed only if it still fits in the held tickets and stays within
			// the limit: price 50, 150 tickets, quantity 2 gives 100 + 50 <= 150, so the quantity
			// becomes 3.
			if (m_Price + builder.itemPrice <= builder.haveTicket && m_Trade + 1 <= m_buyLimit)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				if (m_Trade == 1)
				{
					m_Colliders[1].Set(true);
				}

				++m_Trade;

				// Recomputed from the quantity instead of added to, so the price stays an exact
				// multiple.
				m_Price = builder.itemPrice * m_Trade;

				// After the step, plus is disabled once one more unit would exceed the held
				// tickets or the quantity has reached the limit.
				if (m_Price + builder.itemPrice > builder.haveTicket || m_buyLimit <= m_Trade)
				{
					m_Colliders[0].Set(false);
				}

				UpdateLabel();
			}
			else
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			}
		};

		// Repeat step while plus is held; it matches the tap handler but gives no cancel sound.
		m_LongPress[0].reAction = () =>
		{
			if (m_Price + builder.itemPrice <= builder.haveTicket && m_Trade + 1 <= m_buyLimit)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				
				if (m_Trade == 1)
				{
					m_Colliders[1].Set(true);
				}
				
				++m_Trade;
				
				m_Price = builder.itemPrice * m_Trade;
				
				if (m_Price + builder.itemPrice > builder.haveTicket || m_buyLimit <= m_Trade)
				{
					m_Colliders[0].Set(false);
				}
				
				UpdateLabel();
			}
		};

		m_Actions[1].m_Action = () =>
		{
			if (m_Trade > 1)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				// Evaluated before the decrement, with the current price and quantity, to decide
				// whether plus is enabled again.
				if (m_Price <= builder.haveTicket || m_Trade < m_buyLimit)
				{
					m_Colliders[0].Set(true);
				}

				--m_Trade;

				m_Price = builder.itemPrice * m_Trade;

				if (m_Trade == 1)
				{
					m_Colliders[1].Set(false);
				}

				UpdateLabel();
			}
			else
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			}
		};

		// Repeat step while minus is held; it stops silently at a quantity of 1.
		m_LongPress[1].reAction = () =>
		{
			if (m_Trade > 1)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				
				if (m_Price <= builder.haveTicket || m_Trade < m_buyLimit)
				{
					m_Colliders[0].Set(true);
				}
				
				--m_Trade;
				
				m_Price = builder.itemPrice * m_Trade;
				
				if (m_Trade == 1)
				{
					m_Colliders[1].Set(false);
				}
				
				UpdateLabel();
			}
		};
		
		// フレーム
		UpdateAnchorsRecursive(m_Frame.transform);
		
		// 表示
		appear(null);
	}
}
