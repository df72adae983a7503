/// <summary>
/// Vertical placement choices, with TOP as zero, the default value.
/// </summary>
public enum iAdGravity
{
	TOP,
	BOTTOM
}
