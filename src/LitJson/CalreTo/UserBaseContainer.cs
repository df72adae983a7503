namespace LitJson.CalreTo
{
  /// <summary>プレイヤーの基本情報</summary>
  public class UserBaseContainer
  {
    /// <summary>プレイヤー ID</summary>
    public long user_id;
    /// <summary>プレイヤーの固有 ID</summary>
    public long disp_id;
    /// <summary>リーダーカード ID</summary>
    public int leader_card_id;
    /// <summary>サポートカード ID</summary>
    public int support_card_id;
    /// <summary>プレイヤーのランク</summary>
    public int rank;
    /// <summary>プレイヤー名</summary>
    public string name;
    /// <summary>自己紹介文</summary>
    public string profile;
    /// <summary>クランの ID (0 の場合、クランに参加していません)</summary>
    public long clan_id;
    /// <summary>クラン名 (空文字の場合、クランに参加していません)</summary>
    public string clan_name;
    /// <summary>クランマスターかどうか (1 の場合マスター、0 の場合メンバー)</summary>
    public int is_clan_master;
    /// <summary>現在 AP</summary>
    public int ap;
    /// <summary>最大 AP</summary>
    public int max_ap;
    /// <summary>現在 HP</summary>
    public float hp;
    /// <summary>最大 HP</summary>
    public float max_hp;
    /// <summary>全回復までのタイム</summary>
    public int comp_recovery_time;
    /// <summary>次の回復までの時間</summary>
    public int recovery_time;
    /// <summary>現在経験値</summary>
    public int exp;
    /// <summary>次のランクアップで必要な経験値</summary>
    public int next_exp;
    /// <summary>現在宝石</summary>
    public int juel;
    /// <summary>現在ゴールド</summary>
    public int money;
    /// <summary>未使用</summary>
    public int orb;
    /// <summary>錬金メダル数</summary>
    public int medal;
    /// <summary>GvGに出場可能な戦士数</summary>
    public int gvg_deck_no;
    /// <summary>リーダー付与メッセージ情報</summary>
    public string gvg_message;
    /// <summary>選択中の国 ID</summary>
    public int current_country_id;
    /// <summary>選択中の街 ID</summary>
    public int current_area_id;
    /// <summary>リーダーに設定している戦士の固有 ID (端末ローカルのユーザーデータには含まれない)</summary>
    public long leader_user_card_id;
    /// <summary>サポーターに設定している戦士の固有 ID (端末ローカルのユーザーデータには含まれない)</summary>
    public long support_user_card_id;
    /// <summary>プレーヤー称号 ID</summary>
    public int user_emblem_id;
    /// <summary>遊び始めた日付</summary>
    public string regist_date;
    /// <summary>遊んだ日数</summary>
    public int play_day;
    /// <summary>フレンド人数</summary>
    public int friend_count;
    /// <summary>フレンド人数の上限値</summary>
    public int friend_count_max;
    /// <summary>バッヂ上限数</summary>
    public int badge_count_max;
    /// <summary>ポイント購入したフレンド人数</summary>
    public int friend_count_max_ex;
    /// <summary>ポイント購入したバッヂ上限数</summary>
    public int badge_count_max_ex;
    /// <summary>ミッションに更新有無</summary>
    public int is_update_mission;
    /// <summary>ミッショングループ情報</summary>
    public int[] comp_mission_group_ids;
    /// <summary>既読ニュースの情報</summary>
    public int[] read_news_list;
    /// <summary>既読バナーの情報</summary>
    public int[] read_banner_list;
    /// <summary>購入期間限定商品の情報</summary>
    public string[] limited_pay_list;
    /// <summary>キャンペーンステータス</summary>
    public string campaign_stat;
    /// <summary>初心者かどうか</summary>
    public int is_beginner;
    /// <summary>ドロップ増加ワード</summary>
    public int is_daily_drop_up;
        public string ToJson()
{
    return JsonMapper.ToJson(this);
}
    }
}
