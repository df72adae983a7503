/// <summary>
/// Plain holder of five public asset path strings, with no behaviour of its own.
/// </summary>
public class RaidBossConfigContainer {
	
	public string AssetPathAtlas;
	public string AssetPathBG;
	public string AssetPathPopMovie;
	public string AssetPathPopSE;
	public string AssetPathGachaButton;
}
