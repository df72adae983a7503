/*
 * Adds a shop ID and price to master card data, for JSON output.
 */
namespace LitJson.CalreTo
{
  public class ShopCardContainer : MasterCardContainer
  {
    public int shop_id;
    public int price;
        public string ToJson()
{
    return JsonMapper.ToJson(this);
}
    }
}
