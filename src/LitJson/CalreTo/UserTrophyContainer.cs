namespace LitJson.CalreTo
{
  /// <summary>
  /// トロフィー情報
  /// </summary>
  public class UserTrophyContainer
  {
    /// <summary>
    /// レコードID
    /// </summary>
    public int record_id;
    /// <summary>
    /// トロフィーレベル
    /// </summary>
    public int record_level;
    /// <summary>
    /// 前ユーザーレコードID
    /// </summary>
    public int pre_record_id;
    /// <summary>
    /// レコード名
    /// </summary>
    public string name;
    /// <summary>
    /// 達成条件値
    /// </summary>
    public int norm;
    /// <summary>
    /// 現在値
    /// </summary>
    public int value;
    /// <summary>
    /// 報酬獲得済みかどうか（1：獲得済み、0：未獲得）
    /// </summary>
    public int is_get_reward;
    /// <summary>コンテンツ ID（コンテンツタイプ＋ユニット ID）</summary>
    public int contents_id;
    /// <summary>
    /// コンテンツタイプ
    ///					0:カード
    /// </summary>
    public int contents_type;
    /// <summary>
    /// 報酬アイテム名
    /// </summary>
    public string reward_name;
    /// <summary>
    /// 報酬ユニット名
    /// </summary>
    public string unit_name;
    /// <summary>
    /// 報酬アイテム数
    /// </summary>
    public int amount;
    /// <summary>
    /// サブパラメータ
    /// </summary>
    public int sub_param;
    public int is_special;
        public string ToJson()
{
    return JsonMapper.ToJson(this);
}
    }
}
