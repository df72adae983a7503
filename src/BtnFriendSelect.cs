using Battle;
using UnityEngine;

/// <summary>
/// Yes or No button of the friend request menu after a battle. A tap selects it; the selection is
/// cleared each time the menu opens.
/// </summary>
public class BtnFriendSelect : MonoBehaviour
{
	public BattleManager_Script	mBattleManager;

	private bool				mSelectFlag;

	void OnEnable()
	{
		mSelectFlag = false;
	}

	// タップしたことが通知される
	void OnClick()
	{
		if( mSelectFlag == false )
		{
			mBattleManager.GetAudioManager().PlaySe( Common.SE_ARMY_SELECT_1_INDEX );
			mSelectFlag = true;
		}
	}

	public bool IsSelect()
	{
		return mSelectFlag;
	}
}
