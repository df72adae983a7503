/// <summary>
/// A part (page) of a gacha's advert, GachaPartsContainer.type.
/// </summary>
public static class GachaPart
{
	public enum Type
	{
		Unit = 1,	// ユニット紹介 (the parts that take a tag sprite)
	}
}
