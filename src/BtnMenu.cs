using Battle;
using UnityEngine;

/// <summary>
/// The battle's menu button: opens the pause menu. The escape key reaches it through
/// OnEscapePress when no other window is open.
/// </summary>
public class BtnMenu : MonoBehaviour
{
	public BattleManager_Script	mBattleManager;

	// タップしたことが通知される
	void OnClick()
	{
		OnEscapePress();
	}

	public void OnEscapePress()
	{
		// The menu opens only once the battle is running and nothing has paused it yet.
		if( mBattleManager.IsGameStartInitEnd() && !mBattleManager.GetGamePauseFlag() )
		{
			mBattleManager.GetAudioManager().PlaySe( Common.SE_ARMY_SELECT_1_INDEX );
			mBattleManager.GetMenuObj().SetActive( true );
			mBattleManager.SetGamePauseFlag( true );
		}
	}
}
