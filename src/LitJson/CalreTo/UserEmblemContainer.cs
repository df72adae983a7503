namespace LitJson.CalreTo
{
  /// <summary>
  /// Emblem (title) the player owns, with its level progress and effects.
  /// </summary>
  public class UserEmblemContainer
  {
    /// <summary>
    /// Emblem ID
    /// </summary>
    public int user_emblem_id;

    /// <summary>
    /// Emblem名
    /// </summary>
    public string name;

    /// <summary>
    /// Emblem要約文
    /// </summary>
    public string summary;

    /// <summary>
    /// Emblemヒント文
    /// </summary>
    public string hint;

    /// <summary>
    /// Emblemレベル
    /// </summary>
    public int level;
    /// <summary>
    /// exp works toward next_exp, the same way as the emblem level.
    /// </summary>
    public int exp;
    public int next_exp;

    /// <summary>
    /// 新着かどうか
    /// </summary>
    public int is_new;
    /// <summary>
    /// Effects come in four type slots, 0 to 3. Each slot pairs a float value with a long limit.
    /// </summary>
    public float effect_value_type0;
    public long effect_limit_type0;
    public float effect_value_type1;
    public long effect_limit_type1;
    public float effect_value_type2;
    public long effect_limit_type2;
    public float effect_value_type3;
    public long effect_limit_type3;
        public string ToJson()
{
    return JsonMapper.ToJson(this);
}
    }
}
