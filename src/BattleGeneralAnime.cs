using UnityEngine;

/// <summary>
/// Animator state hashes of the general (the player's commander), one clip an action state.
/// </summary>
public class BattleGeneralAnime
{
	/// <summary>
	/// StringToHash looks nothing up. If a state or the "Base Layer" is renamed in the controller,
	/// these hashes stop matching any state, and no error is raised here.
	/// </summary>
	public static readonly int General_Wait_Anim	= Animator.StringToHash("Base Layer.General_Wait");
	public static readonly int General_Damage_Anim	= Animator.StringToHash("Base Layer.General_Damage");
	public static readonly int General_Walk_Anim	= Animator.StringToHash("Base Layer.General_Walk");
	public static readonly int General_Down_Anim	= Animator.StringToHash("Base Layer.General_Down");
	public static readonly int General_AniUp_Anim	= Animator.StringToHash("Base Layer.General_AniUp");
	public static readonly int General_Heal_Anim	= Animator.StringToHash("Base Layer.General_Heal");
	public static readonly int General_Summon_Anim	= Animator.StringToHash("Base Layer.General_Summon");
	public static readonly int General_Win_Anim		= Animator.StringToHash("Base Layer.General_Win");
}
