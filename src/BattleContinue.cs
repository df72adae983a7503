/// <summary>
/// SP after a continue, as a rate of the starting SP, by the number of continues so far (the
/// count is capped at the last entry).
/// </summary>
public class BattleContinue
{
	public static readonly float[] BATTLE_CONTINUE_TBL = { 1.0f, 1.5f, 2.0f, 2.5f, 3.0f };
}
