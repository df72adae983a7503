/// <summary>
/// Timing shared by the screens that wait on the server.
/// </summary>
public static class AppCoroutine
{
	// 通信中アイコンを出すまでの時間 (the 0.8 s the other screens pass to WaitIcon.Go)
	public const float WAIT_ICON_APPEAR_TIME = 0.8f;
}
