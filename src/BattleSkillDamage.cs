/*
 * Keeps a one-shot timer that raises a "skill damage" flag, either at once or after a set number
 * of seconds. mSkillDamageTime holds an absolute Time.time deadline, or -1 when no timer is
 * running. Update raises the flag on the first frame after that deadline.
 */
using UnityEngine;

public class BattleSkillDamage : MonoBehaviour {

	private float mSkillDamageTime;
	private bool  mSkillDamageFlag;

	// 初期化.
	void Awake () 
	{
		mSkillDamageTime = -1.0f;
		mSkillDamageFlag = false;
	}

	// 更新.
	void Update () 
	{
		if(mSkillDamageTime > 0.0f)
		{
			if(mSkillDamageTime < Time.time)
			{
				mSkillDamageTime	= -1.0f;
				mSkillDamageFlag	= true;
			}
		}
	}

	// ダメージ持続時間セット.
	public void SetSkillDamage (float fTime = -1.0f) 
	{
		mSkillDamageTime = fTime;

		// A negative time raises the flag at once. Otherwise the flag is cleared until the
		// deadline: for example, a call with 2 at time 10 raises it on the first frame after time
		// 12.
		if(mSkillDamageTime < 0.0f)
		{
			mSkillDamageFlag = true;
		}
		else
		{
			mSkillDamageTime += Time.time;
			mSkillDamageFlag = false;
		}
	}

	// ダメージ持続フラグゲット.
	public bool GetSkillDamageFlag ()
	{
		return mSkillDamageFlag;
	}

	//======================================================================= 
	//damage_flag_set.
	//======================================================================= 
	public void SetSkillDamageFlag(bool bSet)
	{
		mSkillDamageFlag = bSet;
	}
}
