/// <summary>
/// State filter of the hero quest list: RUN shows the quests in progress, any other value the completed.
/// </summary>
public enum StateRefine
{
	RUN = 0,	// 進行中
}
