namespace LitJson.CalreTo
{
  /// <summary>
  /// Badge (soul) the player owns, with the card and socket it is attached to.
  /// </summary>
  public class UserBadgeContainer
  {
    /// <summary>
    /// ソウル ID
    /// </summary>
    public long badge_id;
    /// <summary>
    /// ユーザーソウルID
    /// </summary>
    public long user_badge_id;
    /// <summary>
    /// カードID
    /// </summary>
    public long user_card_id;
    /// <summary>
    /// ソウル名
    /// </summary>
    public string badge_name;
    /// <summary>
    /// 説明文
    /// </summary>
    public string badge_text;
    /// <summary>
    /// パワー
    /// </summary>
    public float power;
    /// <summary>
    /// レアリティ
    /// </summary>
    public short rarity;
    /// <summary>
    /// ソケット番号
    /// </summary>
    public int position;
    /// <summary>
    /// リリース防止設定
    /// </summary>
    public int protect;
    /// <summary>
    /// お持ち帰り消費
    /// </summary>
    public int cost;
        public string ToJson()
{
    return JsonMapper.ToJson(this);
}
    }
}
