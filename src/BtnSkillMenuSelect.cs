using UnityEngine;

/// <summary>
/// Yes button of the skill menu: fires the chosen skill. SkillMenuSelect turns it on and off every
/// frame; a tap does nothing while it is off.
/// </summary>
public class BtnSkillMenuSelect : MonoBehaviour
{
	public SkillMenuSelect	mSkillMenuSelect;

	private bool			mEnable;

	public void SetEnable( bool bSet )
	{
		mEnable = bSet;
	}

	public bool IsEnable()
	{
		return mEnable;
	}

	// タップしたことが通知される
	void OnClick()
	{
		if( mEnable )
		{
			mSkillMenuSelect.SetPressYes();
		}
	}
}
