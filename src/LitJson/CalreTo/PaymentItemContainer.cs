/*
 * Describes one purchasable item: product id, unit price, amount, name, summary, reward and
 * time-limit ids, add_buy and add_free counts, and several dates.
 */
namespace LitJson.CalreTo
{
    public class PaymentItemContainer
    {
        public int payment_item_id;
        public string product_id;
        public int unit_price;
        public int amount;
        public string name;
        public string summary;
        public int reward_id;
        public int time_limit_id;
        public int add_buy;
        public int add_free;
        public string pay_limit_date;
        public string start_date;
        public string end_date;
        public string limit_date;
      	/// <summary>
      	/// end_time is a long, whereas the other date fields in this type are strings.
      	/// </summary>
      	public long end_time;

        public PaymentItemContainer() {}

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
