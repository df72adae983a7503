namespace LitJson.CalreTo
{
  /// <summary>
  /// World city with its ID and name.
  /// </summary>
  public class WorldCityContainer
  {
    /// <summary>
    /// 街の固有キー
    /// </summary>
    public int world_city_id;

    /// <summary>
    /// 街の名前
    /// </summary>
    public string name;
        public string ToJson()
{
    return JsonMapper.ToJson(this);
}
    }
}
