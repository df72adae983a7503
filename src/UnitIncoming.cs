/*
 * Places an incoming marker under a moving parent and cancels the parent's horizontal movement so
 * the marker holds its place. FixedUpdate hides it once the quest has a result or while a skill
 * runs, and records the skill case for IsSkillInvisible. FirstInit must supply the battle manager
 * before the first frame.
 */
using Battle;
using System;
using UnityEngine;

public class UnitIncoming : MonoBehaviour
{
	public void FirstInit(BattleManager_Script cSet)
	{
		this.mBattleManager = cSet;
		this.mPos = default(Vector3);
		this.mMoveX = 0f;
		this.mSkillInvisible = false;
	}

	private void FixedUpdate()
	{
		if (this.mBattleManager.GetGamePauseFlag())
		{
			return;
		}
		if (this.mBattleManager.GetQuestResultType() != eRESULT_TYPE.eNO_RESULT)
		{
			this.mSkillInvisible = false;
			this.SetInvisible();
			return;
		}
		if (this.mBattleManager.GetGameSkillFlag())
		{
			this.mSkillInvisible = true;
			this.SetInvisible();
			return;
		}
	}

	private void LateUpdate()
	{
		if (this.mBattleManager.GetGamePauseFlag() || this.mBattleManager.GetGameSkillFlag())
		{
			return;
		}
		float x = base.transform.parent.transform.localPosition.x;
		// If the parent's x reads 12.5 after 10 was recorded, the difference is 2.5 and local x
		// drops by 2.5. Shifts of 0.1 or less are skipped without updating mMoveX, so they build
		// up until one exceeds it.
		float num = x - this.mMoveX;
		if (Math.Abs(num) > 0.1f)
		{
			this.mPos = base.transform.localPosition;
			this.mPos.x = this.mPos.x - num;
			base.transform.localPosition = this.mPos;
			this.mMoveX = base.transform.parent.transform.localPosition.x;
		}
	}

	public void SetIncoming(float fX, float fY)
	{
		this.mPos.x = fX;
		this.mPos.y = fY;
		this.mPos.z = 5f;
		base.transform.localPosition = this.mPos;
		// Recording the parent's x here makes LateUpdate count movement only from this placement.
		this.mMoveX = base.transform.parent.transform.localPosition.x;
		this.mSkillInvisible = false;
		base.gameObject.SetActive(true);
	}

	public void SetInvisible()
	{
		base.gameObject.SetActive(false);
	}

	public void SetVisible()
	{
		base.gameObject.SetActive(true);
	}

	public bool IsActive()
	{
		return base.gameObject.activeSelf;
	}

	public bool IsSkillInvisible()
	{
		return this.mSkillInvisible;
	}

	private BattleManager_Script mBattleManager;

	private Vector3 mPos = default(Vector3);

	private float mMoveX;

	private bool mSkillInvisible;
}
