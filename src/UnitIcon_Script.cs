/*
 * Shows a status icon above a unit, with an animation that follows the chosen icon type, held at a
 * position reapplied each FixedUpdate.
 */
using UnityEngine;

public class UnitIcon_Script : MonoBehaviour
{
	public void SetActive(bool set)
	{
		if (!base.gameObject.activeSelf)
		{
			base.transform.localPosition = this.mPosition;
		}
		base.gameObject.SetActive(set);
	}

	public void SetPosition(float pos_x, float pos_y)
	{
		this.mPosition.x = pos_x;
		this.mPosition.y = pos_y;
		this.mPosition.z = 20f;
	}

	public void SetIcon(UnitIcon_Script.eUNIT_ICON_TYPE eIcon)
	{
		// ChangeAnim runs only when the type changes. FirstInit sets eTYPE_SELECT without playing
		// it, so a following SetIcon(eTYPE_SELECT) does nothing.
		if (this.eIconType != eIcon)
		{
			this.eIconType = eIcon;
			// The enum value indexes the animation id table, so the enum's order must match the
			// table's.
			this.mBaseAnimator.ChangeAnim(BattleUnitIconAnimeTbl.UNIT_ICON_ANIM_ID_TBL[(int)this.eIconType], 0f);
		}
	}

	public void FirstInit()
	{
		this.mPosition = default(Vector3);
		this.eIconType = UnitIcon_Script.eUNIT_ICON_TYPE.eTYPE_SELECT;
		base.gameObject.SetActive(false);
	}

	private void Start()
	{
	}

	private void FixedUpdate()
	{
		base.transform.localPosition = this.mPosition;
	}

	private UnitIcon_Script.eUNIT_ICON_TYPE eIconType;

	public BaseAnimator mBaseAnimator;

	private Vector3 mPosition = default(Vector3);

	public enum eUNIT_ICON_TYPE
	{
		eTYPE_SELECT,
		eTYPE_TARGET,
		eTYPE_BATTLE,
		eTYPE_POISON,
		eTYPE_MOVE,
		eTYPE_FORCE_MOVE,
		eTYPE_PARALYSIS,
		eTYPE_CURSE,
		eTYPE_NUM
	}
}
