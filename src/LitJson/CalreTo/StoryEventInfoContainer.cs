namespace LitJson.CalreTo
{
  /// <summary>
  /// Fever state and SP bonus settings for a story event quest.
  /// </summary>
  public class StoryEventInfoContainer
  {
    /// <summary>
    /// feever_stat starts at -1, so it stays -1 when the JSON leaves that field out.
    /// </summary>
    public int event_storyquest_id;
    /// <summary>
    /// 発生率
    /// </summary>
    public int feever_stat = -1;

    /// <summary>
    /// フィーバー発生可能値
    /// </summary>
    public long feever_limit;

    /// <summary>
    /// フィーバー発生値
    /// </summary>
    public int feever_start_stat;

    /// <summary>
    /// フィーバー継続可能値
    /// </summary>
    public long feever_up_limit;

    /// <summary>
    /// フィーバー発生値（次回）
    /// </summary>
    public int feever_start_stat_next;

    /// <summary>
    /// フィーバー継続可能日時（次回）
    /// </summary>
    public long feever_up_start_next;

    /// <summary>
    /// フィーバー継続可能値
    /// </summary>
    public long feever_up_limit_next;

    /// <summary>
    /// 今回フィーバーかどうか
    /// </summary>
    public int is_new_feever;

    /// <summary>
    /// SPが優遇されるカードIDのリスト
    /// </summary>
    public int[] sp_card_ids;

    /// <summary>
    /// 優遇レート
    /// </summary>
    public float sp_card_point_rate;
        public string ToJson()
{
    return JsonMapper.ToJson(this);
}
    }
}
