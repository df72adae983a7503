namespace LitJson.CalreTo
{
  /// <summary>
  /// Item in the player's inventory with its shop and use flags and the count held.
  /// </summary>
  public class UserItemContainer
  {
    /// <summary>
    /// アイテムID
    /// </summary>
    public int item_id;
    /// <summary>
    /// アイテム名
    /// </summary>
    public string item_name;
    /// <summary>
    /// アイテム種別(1.武器(武器カードを召喚) 2.ポーション 3.スキルカード 4.投擲具 5.進化素材 6.覚醒素材)
    /// </summary>
    public short item_type;
    /// <summary>
    /// アイテム説明文
    /// </summary>
    public string item_text;
    /// <summary>
    /// 獲得時に使うIDの値
    /// </summary>
    public int get_id;
    /// <summary>
    /// アイテムレアリティ(1.N 2.Ｒ 3.ＳＲ 4.ＳＳＲ 5.ＰＲ)
    /// </summary>
    public short rarity;
    /// <summary>
    /// 属性種別(0.中立(パッシブ) 1.赤 2.青 3.緑)
    /// </summary>
    public int elementType;
    /// <summary>
    /// ショップ出現フラグ(0 ＮＧ：ショップ出現しない、1ＯＫ：ショップ出現する)
    /// </summary>
    public short shop_flag;
    /// <summary>
    /// 使用フラグ(0ＮＧ：使用不可、使用しても反応しない。 1ＯＫ：使用可能、使用するとサーバに通信して使用処理を開始する。)
    /// </summary>
    public short use_flag;
    /// <summary>
    /// 優先度（クライアントの処理用です。数が大きい方が優先度が高い。）
    /// </summary>
    public short priority;
    /// <summary>
    /// 所持数
    /// </summary>
    public int count;
        public string ToJson()
{
    return JsonMapper.ToJson(this);
}
    }
}
