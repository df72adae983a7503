/// <summary>
/// Sound numbers of the battle's AudioManager that have a name.
/// </summary>
public class AudioDefs
{
	public enum seCue
	{
		GAME_OVER = 21,		// ゲームオーバー
	}
}
