namespace CalreTo
{
	/// <summary>
	/// Success value of a response Rescode, for case labels.
	/// </summary>
	public static class result
	{
		public const int Success = 0;
	}
}

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Success value of a response Rescode.
	/// </summary>
	public static class ResultCode
	{
		public const int SUCCESS = 0;
	}

	/// <summary>
	/// Success value of GetLayoutXmlResponse.Rescode.
	/// </summary>
	public static class GetLayoutXmlResponse_RESCODE
	{
		public const int SUCCESS = 0;
	}
}
