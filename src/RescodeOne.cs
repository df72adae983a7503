/// <summary>
/// Result values of single-card calls.
/// </summary>
public static class RescodeOne
{
	// PayoutCard の Rescode
	public enum PayoutCard
	{
		COMPLETE = 0,		// 売却完了
	}

	// EvolutionCard の State (dataContainer.EvolutionState; 0 is a new unit)
	public enum Evolution
	{
		ALREADY_HAS = 1,	// 所持済みのため覚醒に使用
		MAX_CARD = 2,		// 覚醒値最大のため売却
	}
}
