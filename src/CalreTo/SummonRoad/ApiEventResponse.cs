namespace CalreTo.SummonRoad
{
	/// <summary>
	/// The result codes that the event-style answers (AnswerRecruit ...) carry in Rescode
	/// </summary>
	public class ApiEventResponse
	{
		public enum EventResultStatus
		{
			Success = 0,
		}
	}
}
