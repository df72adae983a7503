using UnityEngine;

/// <summary>
/// Left or right arrow of the skill menu: steps to the previous or next unit that can use its
/// skill. mAdd is set in the inspector (true: next, false: previous).
/// </summary>
public class BtnSkillUnitSelect : MonoBehaviour
{
	public SkillMenuSelect	mSkillMenuSelect;
	public bool				mAdd;

	private bool			mEnable;

	public void SetEnable( bool bSet )
	{
		mEnable = bSet;
	}

	// タップしたことが通知される
	void OnClick()
	{
		if( mEnable )
		{
			mSkillMenuSelect.SetPressUnitChange( mAdd );
		}
	}
}
