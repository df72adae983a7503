/*
 * Common base through which ShopMenu fills any shop entry from a payment item.
 */
using LitJson.CalreTo;

public abstract class ShopItemBase : UnityEngine.MonoBehaviour
{
	public abstract void Set(PaymentItemContainer item_data);
}
