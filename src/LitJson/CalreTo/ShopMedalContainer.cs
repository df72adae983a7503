namespace LitJson.CalreTo
{
  /// <summary>
  /// メダル問屋で扱う商品情報
  /// </summary>
  public class ShopMedalContainer
  {
    /// <summary>
    /// Shop slot ID for this entry; buy_count counts up toward buy_limit.
    /// </summary>
    public int shop_id;
    /// <summary>アイテム ID</summary>
    public int item_id;
    /// <summary>アイテム名</summary>
    public string item_name;
    /// <summary>アイテム種別(1.武器(武器カードを召喚) 2.ポーション 3.スキルカード 4.投擲具 5.進化素材 6.覚醒素材)</summary>
    public short item_type;
    /// <summary>アイテム説明文</summary>
    public string item_text;
    /// <summary>獲得時に使う ID の値</summary>
    public int get_id;
    /// <summary>購入メダル数</summary>
    public int price;
    /// <summary>現在までの購入数</summary>
    public int buy_count;
    /// <summary>最大購入可能量</summary>
    public int buy_limit;
        public string ToJson()
{
    return JsonMapper.ToJson(this);
}
    }
}
