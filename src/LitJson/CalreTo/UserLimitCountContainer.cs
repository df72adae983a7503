namespace LitJson.CalreTo
{
  /// <summary>
  /// Usage counter: current_count counts up toward limit_count.
  /// </summary>
  public class UserLimitCountContainer
  {
    /// <summary>
    /// 制限カウントID
    /// </summary>
    public int count_limit_id;
    /// <summary>
    /// 現在使用数
    /// </summary>
    public long current_count;
    /// <summary>
    /// 制限カウント値
    /// </summary>
    public long limit_count;
        public string ToJson()
{
    return JsonMapper.ToJson(this);
}
    }
}
