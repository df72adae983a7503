namespace LitJson.CalreTo
{
  /// <summary>
  /// Boosted stat values for one owned card.
  /// </summary>
  public class UserCardBoostContainer
  {
    /// <summary>
    /// ユーザーカードID
    /// </summary>
    public long user_card_id;
    /// <summary>
    /// カードID
    /// </summary>
    public int card_id;
    /// <summary>
    /// 最大攻撃力
    /// </summary>
    public float boost_atk;
    /// <summary>
    /// 最大防御力
    /// </summary>
    public float boost_def;
    /// <summary>
    /// 最大HP
    /// </summary>
    public float boost_hp;
    /// <summary>
    /// 強化アタック
    /// </summary>
    public float killer_boost;
        public string ToJson()
{
    return JsonMapper.ToJson(this);
}
    }
}
