/*
 * Fills a plain shop entry with amount, summary and yen price labels and makes a tap purchase its
 * product.
 */
using LitJson.CalreTo;
using System.Collections.Generic;

public class ShopItemNormal : ShopItemBase
{
	private Dictionary<string, UILabel> m_Labels;

	private OnClickCallAction m_Click;

	private void Awake()
	{
		this.m_Labels = new Dictionary<string, UILabel>();
		UILabel[] componentsInChildren = base.GetComponentsInChildren<UILabel>();
		// Labels are keyed by object name; when names repeat, the first label found is kept.
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			string name = componentsInChildren[i].name;
			if (!this.m_Labels.ContainsKey(name))
			{
				this.m_Labels.Add(name, componentsInChildren[i]);
			}
		}
		this.m_Click = base.GetComponent<OnClickCallAction>();
	}

	public override void Set(PaymentItemContainer item_data)
	{
		// Each label is optional, so prefabs lacking one still work, while the click handler is
		// replaced on every call.
		if (this.m_Labels != null)
		{
			if (this.m_Labels.ContainsKey("JewelVal"))
			{
				this.m_Labels["JewelVal"].text = item_data.amount.ToString();
			}
			if (this.m_Labels.ContainsKey("Summary"))
			{
				this.m_Labels["Summary"].text = item_data.summary;
			}
			if (this.m_Labels.ContainsKey("Price"))
			{
				// A unit_price of 120 is shown as ￥120.
				this.m_Labels["Price"].text = "￥" + item_data.unit_price.ToString();
			}
		}
		this.m_Click.m_Action = delegate
		{
			UnityEngine.Debug.Log("purchase " + item_data.name);
			NativePluginBilling.purchase(item_data.product_id);
		};
	}
}
