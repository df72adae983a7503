/*
 * Whether to enable before playing; zero, the default value, does nothing.
 */
namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing		= 0,
		EnableThenPlay	= 1,
	}
}
