namespace LitJson.CalreTo
{
  /// <summary>
  /// One slot of a deck: deck number, slot position and the owned card placed there.
  /// </summary>
  public class UserDeckContainer
  {
    /// <summary>
    /// プレーヤID
    /// </summary>
    public long user_id;
    /// <summary>
    /// デッキ番号
    /// </summary>
    public int deck_id;
    /// <summary>
    /// 枠番号
    /// </summary>
    public int pos;
    /// <summary>
    /// ユーザカルドID
    /// </summary>
    public long user_card_id;
    /// <summary>
    /// 利用中かどうか
    /// </summary>
    public int is_active;
        public string ToJson()
{
    return JsonMapper.ToJson(this);
}
    }
}
