namespace LitJson.CalreTo
{
  /// <summary>
  /// Push notification switches per category and the inactivity timeout in seconds.
  /// </summary>
  public class UserSettingContainer
  {
    /// <summary>
    /// プッシュ通知　メンテナンス、運営通知
    /// </summary>
    public short is_push_type_master;
    /// <summary>
    /// プッシュ通知　クラン
    /// </summary>
    public short is_push_type_clan;
    /// <summary>
    /// プッシュ通知　HP全快
    /// </summary>
    public short is_push_type_hp;
    /// <summary>
    /// プッシュ通知　ダンジョンイベント、ボーナス
    /// </summary>
    public short is_push_type_explore;
    /// <summary>
    /// プッシュ通知　新着レター
    /// </summary>
    public short is_push_type_message;
    /// <summary>
    /// プッシュ通知　クランメンバー増加通知
    /// </summary>
    public short is_push_type_guild_welcome;
    /// <summary>
    /// プッシュ通知　クランへの参加申請、解除通知
    /// </summary>
    public short is_push_type_guild_apply;
    /// <summary>
    /// プッシュ通知　ダンジョンイベント開始通知
    /// </summary>
    public short is_push_type_midnight;
    /// <summary>
    /// インアクティブタイムアウト (秒)
    /// </summary>
    public int timeout_sec;
        public string ToJson()
{
    return JsonMapper.ToJson(this);
}
    }
}
