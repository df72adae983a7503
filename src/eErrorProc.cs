/// <summary>
/// How a chat response ended: OK, or SERVER for a result code that opens the error popup.
/// </summary>
public enum eErrorProc
{
	OK,
	SERVER,
}
