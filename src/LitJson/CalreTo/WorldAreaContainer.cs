namespace LitJson.CalreTo
{
  /// <summary>
  /// Stage area inside a world city. element 0 means all elements.
  /// </summary>
  public class WorldAreaContainer
  {
    /// <summary>
    /// エリアの固有番号
    /// </summary>
    public int world_area_id;
    /// <summary>ステージ番号 ステージ番号</summary>
    public int number;
    /// <summary>
    /// 所属先のワールドのId
    /// </summary>
    public int world_city_id;
    /// <summary>
    /// 街の名前
    /// </summary>
    public string name;
    /// <summary>
    /// 街の紹介
    /// </summary>
    public string summary;
    /// <summary>
    /// 属性
    /// 0：全属性
    /// 1：赤
    /// 2：青
    /// 3：緑
    /// </summary>
    public int element;
        public string ToJson()
{
    return JsonMapper.ToJson(this);
}
    }
}
