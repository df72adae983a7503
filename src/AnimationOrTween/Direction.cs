/*
 * Signed play directions: Reverse and Forward are negatives, Toggle is zero.
 */
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse	= -1,
		Toggle	= 0,
		Forward	= 1,
	}
}
