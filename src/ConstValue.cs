/// <summary>
/// Answer values sent to the server.
/// </summary>
public static class ConstValue
{
	// 加入申請への回答 (AnswerRecruit; AnswerScout joins with 1 as well)
	public enum Recruit
	{
		Reject = 0,		// 拒否
		Accept = 1,		// 承認
	}
}
