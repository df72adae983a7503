using UnityEngine;

/// <summary>
/// Animator state hashes of the status icon above a unit, indexed by
/// UnitIcon_Script.eUNIT_ICON_TYPE.
/// </summary>
public class BattleUnitIconAnimeTbl
{
	public static readonly int[] UNIT_ICON_ANIM_ID_TBL = {
		Animator.StringToHash("Base Layer.Icon_Select"),		// eTYPE_SELECT
		Animator.StringToHash("Base Layer.Icon_Target"),		// eTYPE_TARGET
		Animator.StringToHash("Base Layer.Icon_Battle"),		// eTYPE_BATTLE
		Animator.StringToHash("Base Layer.Icon_Poison"),		// eTYPE_POISON
		Animator.StringToHash("Base Layer.Icon_Move"),			// eTYPE_MOVE
		Animator.StringToHash("Base Layer.Icon_ForceMove"),		// eTYPE_FORCE_MOVE
		Animator.StringToHash("Base Layer.Icon_Paralysis"),		// eTYPE_PARALYSIS
		Animator.StringToHash("Base Layer.Icon_Curse"),			// eTYPE_CURSE
	};
}
