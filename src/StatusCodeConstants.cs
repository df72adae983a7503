/// <summary>
/// Result codes named by their number.
/// </summary>
public static class StatusCodeConstants
{
	// ギルドバトル開始時にギルド未所属 (GVGMemberNode checks 601 for AnswerForGvgSupport)
	public const int RESCODE_0601 = 601;
}
