/// <summary>
/// Holds one entry of element gacha settings, keyed by KeyID: a unit ID for each of five colors, a
/// pair of gacha IDs per color (the fields ending in 1 and 10), bonus text and a help page address.
/// It only carries data and has no behavior.
/// </summary>
public class ElementGachaContainer
{
    // キーID
    public int KeyID;

    // ユニットID
    public _UnitIDs UnitIDs;

    /// <summary>
    /// ガチャID
    /// </summary>
    public _GachaIDs GachaIDs;

    /// <summary>
    /// 特典Info
    /// </summary>
	public string BonusInfo;

    /// <summary>
    /// チュートリアル画像WEBView
    /// </summary>
	public string HelpURL;

    /// <summary>
    /// ユニットID
    /// </summary>
    public class _UnitIDs
    {
        public int Red;
        public int Blue;
        public int Green;
        public int Yellow;
        public int Purple;
    }

    /// <summary>
    /// ガチャID
    /// </summary>
    public class _GachaIDs
    {
        public int Red1;
        public int Red10;
        public int Blue1;
        public int Blue10;
        public int Green1;
        public int Green10;
        public int Yellow1;
        public int Yellow10;
        public int Purple1;
        public int Purple10;
    }
}
