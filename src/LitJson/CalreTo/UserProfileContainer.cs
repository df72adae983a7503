namespace LitJson.CalreTo
{
  /// <summary>
  /// Profile of another player as shown to others.
  /// </summary>
  public class UserProfileContainer
  {
    /// <summary>
    /// ユーザーID
    /// </summary>
    public long user_id;
    /// <summary>
    /// 表示用ユーザーID
    /// </summary>
    public long disp_id;
    /// <summary>
    /// リーダーカードID
    /// </summary>
    public int leader_card_id;
    /// <summary>
    /// リーダーカードレベル
    /// </summary>
    public int leader_card_level;
    /// <summary>
    /// リーダーカード属性タイプ
    /// </summary>
    public int leader_card_element_type;
    /// <summary>
    /// リーダーカードレアリティ
    /// </summary>
    public int leader_card_rarity;
    /// <summary>
    /// リーダーカード職種
    /// </summary>
    public int leader_card_army_type;
    /// <summary>
    /// ユーザー名
    /// </summary>
    public string name;
    /// <summary>
    /// クラン ID (0 の場合、クランに参加していません)
    /// </summary>
    public long clan_id;
    /// <summary>
    /// クラン名 (空文字の場合、クランに参加していません)
    /// </summary>
    public string clan_name;
    /// <summary>
    /// 最終ログイン日
    /// </summary>
    public string last_login;
    /// <summary>
    /// ランク
    /// </summary>
    public int rank;
    /// <summary>
    /// 経過時間（分）
    /// </summary>
    public long time_ago;
    /// <summary>
    /// 自己紹介
    /// </summary>
    public string profile;
    /// <summary>
    /// Emblem (title) the player has set.
    /// </summary>
    public int user_emblem_id;
        public string ToJson()
{
    return JsonMapper.ToJson(this);
}
    }
}
