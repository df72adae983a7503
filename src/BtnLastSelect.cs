using Battle;
using UnityEngine;

/// <summary>
/// Yes or No button of the quit confirm dialog. A tap raises the select flag once;
/// LastSelectMenu reads it and clears it again.
/// </summary>
public class BtnLastSelect : MonoBehaviour
{
	public BattleManager_Script	mBattleManager;

	private bool				mSelectFlag;

	void Awake()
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

	public void SetSelectFlag( bool bSet )
	{
		mSelectFlag = bSet;
	}

	public bool GetSelectFlag()
	{
		return mSelectFlag;
	}
}
