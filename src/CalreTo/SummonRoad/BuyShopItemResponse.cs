/*
 * Carries a response code, player data, bought items, bought cards and a sale mode. Parse(string)
 * turns text into a JsonData tree for Parse(JsonData), and ToString writes the five values back as
 * one JSON object in a fixed key order.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

#pragma warning disable 168 // variable declared but not used.
#pragma warning disable 219 // variable assigned but not used.
#pragma warning disable 414 // private field assigned but not used.

namespace CalreTo.SummonRoad
{
  public class BuyShopItemResponse
  {
    // レスポンスコード
    public int Rescode { get; set; }
    // プレイヤー情報
    public List<UserBaseContainer> UserBase { get; set; }
    // 購入したアイテム一覧
    public List<ShopItemContainer> ShopItemList { get; set; }
    // 購入したカード一覧
    public List<ShopCardContainer> ShopCardList { get; set; }
    /// <summary>
    /// Emitted last as a bare value, not as a bracketed list.
    /// </summary>
    public int ShopSaleMode { get; set; }

    public override string ToString()
    {
      // All three lists must be non-null, since Select throws on a null source; an empty list
      // becomes [].
      string[] parameters = {
            "\"rescode\":" + Rescode.ToJson(),
            "\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
            "\"shop_item_list\":[" + string.Join(",", ShopItemList.Select(i => i.ToJson()).ToArray()) + "]",
            "\"shop_card_list\":[" + string.Join(",", ShopCardList.Select(i => i.ToJson()).ToArray()) + "]",
            "\"shop_sale_mode\":" + ShopSaleMode.ToJson()
          };
      return "{" + string.Join(",", parameters) + "}";

    }

    public static BuyShopItemResponse Parse(string json)
    {
      JsonData jsonData = LitJson.JsonMapper.ToObject(json);
      return Parse(jsonData);
    }

    public static BuyShopItemResponse Parse(JsonData jsonData)
    {
      BuyShopItemResponse instance = null;
      instance = jsonData.Create(instance);
      return instance;
    }
  }
}
