namespace LitJson.CalreTo
{
  /// <summary>
  /// Time limit on a feature; 0 means it is lifted, and any other value is a UNIX time in seconds.
  /// </summary>
  public class UserLimitContainer
  {
    /// <summary>
    /// 制限ID
    /// </summary>
    public int limit_id;
    /// <summary>
    ///制限有効終了時刻(UNIXTIME秒)<br />
    ///									0：解除状態、(0以外)：制限設定時刻
    /// </summary>
    public long limit_time;
        public string ToJson()
{
    return JsonMapper.ToJson(this);
}
    }
}
