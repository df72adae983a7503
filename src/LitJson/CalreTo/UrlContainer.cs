namespace LitJson.CalreTo
{
  /// <summary>
  /// Asset bundle link paired with the CRC hash used to check the download.
  /// </summary>
  public class UrlContainer
  {
    /// <summary>
    /// アセットバンドルのダウンロードURL。
    /// </summary>
    public string url;
    /// <summary>
    /// アセットバンドルダウンロード完了後のCRCチェック時利用するハッシュ文字列
    /// </summary>
    public string crc;
        public string ToJson()
{
    return JsonMapper.ToJson(this);
}
    }
}
