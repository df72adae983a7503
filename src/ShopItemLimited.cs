/*
 * Fills a shop entry that has price and amount digits plus a decoration sprite, and makes a tap
 * start a purchase of that product. Awake indexes child number and sprite components by name, and
 * Set writes only those that exist.
 */
using LitJson.CalreTo;
using System.Collections.Generic;

public class ShopItemLimited : ShopItemBase
{
	private OnClickCallAction m_Click;

	private Dictionary<string, AtlasNumber> m_Values;

	private Dictionary<string, UISprite> m_Sprites;

	private void Awake()
	{
		this.m_Values = MyPageUtility.ListupComponent<AtlasNumber>(base.gameObject, false);
		this.m_Sprites = MyPageUtility.ListupComponent<UISprite>(base.gameObject, false);
		this.m_Click = base.GetComponent<OnClickCallAction>();
	}

	public override void Set(PaymentItemContainer item_data)
	{
		if (this.m_Values.ContainsKey("PriceValue"))
		{
			this.m_Values["PriceValue"].m_Value = item_data.unit_price;
		}
		if (this.m_Values.ContainsKey("AmountValue"))
		{
			this.m_Values["AmountValue"].m_Value = item_data.amount;
		}
		if (this.m_Sprites.ContainsKey("Deco1"))
		{
			UISprite uISprite = this.m_Sprites["Deco1"];
			// The first shop_item_list entry whose name_id matches the product picks the sprite;
			// with no match the prefab's sprite stays but is still resized.
			for (int i = 0; i < Global.shop_item_list.Length; i++)
			{
				if (item_data.product_id == Global.shop_item_list[i].name_id)
				{
					uISprite.spriteName = Global.shop_item_list[i].name_deco;
					break;
				}
			}
			uISprite.MakePixelPerfect();
		}
		if (this.m_Click != null)
		{
			this.m_Click.m_Action = delegate
			{
				UnityEngine.Debug.Log("purchase " + item_data.name);
				NativePluginBilling.purchase(item_data.product_id);
			};
		}
	}
}
