namespace LitJson.CalreTo
{
  /// <summary>
  /// ストーリーイベントポイント
  /// </summary>
  public class StoryEventPointRewardContainer
  {
    /// <summary>
    /// ポイント
    /// </summary>
    public int point;
    /// <summary>
    /// コンテンツID
    /// </summary>
    public int contents_id;
    /// <summary>
    /// フィーバー値
    /// </summary>
    public int feever_stat;
    /// <summary>
    /// プレゼントデータ
    /// </summary>
    public PresentContainer present;
        public string ToJson()
{
    return JsonMapper.ToJson(this);
}
    }
}
