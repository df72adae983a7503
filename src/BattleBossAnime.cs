using UnityEngine;

/// <summary>
/// Animator state hashes of the bosses, one clip an action state. The skill table is indexed from
/// eBOSS_ANIMATION_STATE.sSTATE_BOSS_SKILL0.
/// </summary>
public class BattleBossAnime
{
	/// <summary>
	/// Hashed once when the class loads. Each string must equal the controller's full state path,
	/// layer name included, because StringToHash only hashes text and checks nothing.
	/// </summary>
	public static readonly int Boss_Wait_Anim	= Animator.StringToHash("Base Layer.Boss_Wait");
	public static readonly int Boss_Walk_Anim	= Animator.StringToHash("Base Layer.Boss_Walk");
	public static readonly int Boss_Atk1_Anim	= Animator.StringToHash("Base Layer.Boss_Atk1");
	public static readonly int Boss_Atk2_Anim	= Animator.StringToHash("Base Layer.Boss_Atk2");
	public static readonly int Boss_Damage_Anim	= Animator.StringToHash("Base Layer.Boss_Damage");
	public static readonly int Boss_Charge_Anim	= Animator.StringToHash("Base Layer.Boss_Charge");

	/// <summary>
	/// Six entries, Skill0 to Skill5. A skill index outside 0..5 throws IndexOutOfRangeException.
	/// </summary>
	public static readonly int[] BOSS_SKILL_ANIM_TBL = {
		Animator.StringToHash("Base Layer.Boss_Skill0"),
		Animator.StringToHash("Base Layer.Boss_Skill1"),
		Animator.StringToHash("Base Layer.Boss_Skill2"),
		Animator.StringToHash("Base Layer.Boss_Skill3"),
		Animator.StringToHash("Base Layer.Boss_Skill4"),
		Animator.StringToHash("Base Layer.Boss_Skill5"),
	};
}
