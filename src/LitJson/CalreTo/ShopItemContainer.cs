namespace LitJson.CalreTo
{
  /// <summary>
  /// Item sold in the gold shop, with rarity, element and an optional sale deadline.
  /// </summary>
  public class ShopItemContainer
  {
    /// <summary>
    /// Shop slot ID for this entry, separate from item_id.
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
    /// <summary>購入ゴールド</summary>
    public int price;
    /// <summary>アイテムレアリティ(1.N 2.R 3.SR 4.SSR 5.PR)</summary>
    public short rarity;
    /// <summary>属性種別(0.中立(パッシブ) 1.赤 2.青 3.緑)</summary>
    public int elementType;
    /// <summary>
    /// 購入/交換期限を示す、UNIX タイム
    /// </summary>
    public string buy_limit_date;
    /// <summary>
    /// 期日限定アイテムの Assetbundle の URL
    /// </summary>
    public string limit_item_bundle_url;
        public string ToJson()
{
    return JsonMapper.ToJson(this);
}
    }
}
