/*
 * Disable choices whose signs match Direction: -1 after reverse, 1 after forward.
 */
namespace AnimationOrTween
{
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable		= 0,
		DisableAfterForward = 1,
	}
}
