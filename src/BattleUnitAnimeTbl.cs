using UnityEngine;

/// <summary>
/// Animator state hashes of the battle units, one clip a facing. Each table is indexed by
/// eUNIT_ANIM_DIR (R, L, RU, LU), as UnitBaseAnim.PlayAnim reads them.
/// </summary>
public class BattleUnitAnimeTbl
{
	/// <summary>
	/// Only the R and RU hashes and the boss skill hashes are public. The L, LU and skill hashes
	/// are reached only through the direction tables below.
	/// </summary>
	public static readonly int Wait_R_Anim			= Animator.StringToHash("Base Layer.Wait_R");
	public static readonly int Wait_RU_Anim			= Animator.StringToHash("Base Layer.Wait_RU");
	public static readonly int Walk_R_Anim			= Animator.StringToHash("Base Layer.Walk_R");
	public static readonly int Walk_RU_Anim			= Animator.StringToHash("Base Layer.Walk_RU");
	public static readonly int Atk_R_Anim			= Animator.StringToHash("Base Layer.Atk_R");
	public static readonly int Atk_RU_Anim			= Animator.StringToHash("Base Layer.Atk_RU");
	public static readonly int Damage1_R_Anim		= Animator.StringToHash("Base Layer.Damage1_R");
	public static readonly int Damage1_RU_Anim		= Animator.StringToHash("Base Layer.Damage1_RU");
	public static readonly int Damage2_R_Anim		= Animator.StringToHash("Base Layer.Damage2_R");
	public static readonly int Damage2_RU_Anim		= Animator.StringToHash("Base Layer.Damage2_RU");
	/// <summary>
	/// Each of these has one clip with no facing suffix. The tables below repeat it for every
	/// direction.
	/// </summary>
	public static readonly int BossSkillAtkA_Anim	= Animator.StringToHash("Base Layer.BossSkillAtkA");
	public static readonly int BossSkillAtkB_Anim	= Animator.StringToHash("Base Layer.BossSkillAtkB");
	public static readonly int BossSkillAtkC_Anim	= Animator.StringToHash("Base Layer.BossSkillAtkC");

	/// <summary>
	/// Static readonly fields initialise in declaration order. These fields, and the ones above,
	/// must stay above the tables that copy them; a table moved above them would capture 0 instead
	/// of the hash.
	/// </summary>
	private static readonly int Wait_L_Anim			= Animator.StringToHash("Base Layer.Wait_L");
	private static readonly int Wait_LU_Anim		= Animator.StringToHash("Base Layer.Wait_LU");
	private static readonly int Walk_L_Anim			= Animator.StringToHash("Base Layer.Walk_L");
	private static readonly int Walk_LU_Anim		= Animator.StringToHash("Base Layer.Walk_LU");
	private static readonly int Atk_L_Anim			= Animator.StringToHash("Base Layer.Atk_L");
	private static readonly int Atk_LU_Anim			= Animator.StringToHash("Base Layer.Atk_LU");
	private static readonly int Damage1_L_Anim		= Animator.StringToHash("Base Layer.Damage1_L");
	private static readonly int Damage1_LU_Anim		= Animator.StringToHash("Base Layer.Damage1_LU");
	private static readonly int Damage2_L_Anim		= Animator.StringToHash("Base Layer.Damage2_L");
	private static readonly int Damage2_LU_Anim		= Animator.StringToHash("Base Layer.Damage2_LU");
	private static readonly int SkillWait_R_Anim	= Animator.StringToHash("Base Layer.SkillWait_R");
	private static readonly int SkillWait_L_Anim	= Animator.StringToHash("Base Layer.SkillWait_L");
	private static readonly int SkillWait_RU_Anim	= Animator.StringToHash("Base Layer.SkillWait_RU");
	private static readonly int SkillWait_LU_Anim	= Animator.StringToHash("Base Layer.SkillWait_LU");
	private static readonly int SkillAtk_R_Anim		= Animator.StringToHash("Base Layer.SkillAtk_R");
	private static readonly int SkillAtk_L_Anim		= Animator.StringToHash("Base Layer.SkillAtk_L");
	private static readonly int SkillAtk_RU_Anim	= Animator.StringToHash("Base Layer.SkillAtk_RU");
	private static readonly int SkillAtk_LU_Anim	= Animator.StringToHash("Base Layer.SkillAtk_LU");

	//向き別テーブル (eUNIT_ANIM_DIR順: R, L, RU, LU)
	public static readonly int[] UNIT_ANIM_WAIT_TBL			= { Wait_R_Anim, Wait_L_Anim, Wait_RU_Anim, Wait_LU_Anim };
	/// <summary>
	/// Every table must keep four entries in R, L, RU, LU order. A shorter table throws for a
	/// higher direction index, and a reordered one plays the wrong facing.
	/// </summary>
	public static readonly int[] UNIT_ANIM_WALK_TBL			= { Walk_R_Anim, Walk_L_Anim, Walk_RU_Anim, Walk_LU_Anim };
	public static readonly int[] UNIT_ANIM_ATK_TBL			= { Atk_R_Anim, Atk_L_Anim, Atk_RU_Anim, Atk_LU_Anim };
	public static readonly int[] UNIT_ANIM_DAMAGE1_TBL		= { Damage1_R_Anim, Damage1_L_Anim, Damage1_RU_Anim, Damage1_LU_Anim };
	public static readonly int[] UNIT_ANIM_DAMAGE2_TBL		= { Damage2_R_Anim, Damage2_L_Anim, Damage2_RU_Anim, Damage2_LU_Anim };
	public static readonly int[] UNIT_ANIM_SKILL_WAIT_TBL	= { SkillWait_R_Anim, SkillWait_L_Anim, SkillWait_RU_Anim, SkillWait_LU_Anim };
	public static readonly int[] UNIT_ANIM_SKILL_ATK_TBL	= { SkillAtk_R_Anim, SkillAtk_L_Anim, SkillAtk_RU_Anim, SkillAtk_LU_Anim };
	// ボス技は向きを持たないので全方向同じ
	public static readonly int[] UNIT_ANIM_BOSS_SKILL_ATK_A_TBL	= { BossSkillAtkA_Anim, BossSkillAtkA_Anim, BossSkillAtkA_Anim, BossSkillAtkA_Anim };
	/// <summary>
	/// Four copies of one hash let any eUNIT_ANIM_DIR value index these tables within range, the
	/// same way as the facing tables.
	/// </summary>
	public static readonly int[] UNIT_ANIM_BOSS_SKILL_ATK_B_TBL	= { BossSkillAtkB_Anim, BossSkillAtkB_Anim, BossSkillAtkB_Anim, BossSkillAtkB_Anim };
	public static readonly int[] UNIT_ANIM_BOSS_SKILL_ATK_C_TBL	= { BossSkillAtkC_Anim, BossSkillAtkC_Anim, BossSkillAtkC_Anim, BossSkillAtkC_Anim };
}
