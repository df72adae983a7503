/// <summary>
/// Leader skill effects (type1..3 of a card). 0 is no effect.
/// </summary>
struct eLEADER_SKILL_TYPE
{
	public const int eLEADER_SKILL_HP_UP					= 1;	// HP上昇
	public const int eLEADER_SKILL_ST_UP					= 2;	// 攻撃上昇
	public const int eLEADER_SKILL_AC_UP					= 3;	// 防御上昇
	public const int eLEADER_SKILL_AS_UP					= 4;	// 攻撃速度上昇
	public const int eLEADER_SKILL_MS_UP					= 5;	// 移動速度上昇
	public const int eLEADER_SKILL_CR_UP					= 6;	// クリティカル上昇
	public const int eLEADER_SKILL_SC_UP					= 7;	// スキルコスト
	public const int eLEADER_SKILL_GEN_ATK_DOWN				= 8;	// 敵攻撃低下
	public const int eLEADER_SKILL_GEN_ATK_DOWN_1_RED		= 9;
	public const int eLEADER_SKILL_GEN_ATK_DOWN_2_GREEN		= 10;
	public const int eLEADER_SKILL_GEN_ATK_DOWN_3_YELLOW	= 11;
	public const int eLEADER_SKILL_GEN_ATK_DOWN_4_BLUE		= 12;
	public const int eLEADER_SKILL_GEN_ATK_DOWN_5_PURPLE	= 13;
}

/// <summary>
/// Leader skill targets (target1..3 of a card): all units, one army type or one element.
/// </summary>
struct eLEADER_SKILL_UNIT
{
	public const int eLEADER_STTYPE_ALL				= 0;	// 全ユニット
	public const int eLEADER_SKILL_ATK_1_ARMY		= 1;
	public const int eLEADER_SKILL_LIFE_1_ARMY		= 2;
	public const int eLEADER_SKILL_SPD_1_ARMY		= 3;
	public const int eLEADER_SKILL_RNG_1_ARMY		= 4;
	public const int eLEADER_SKILL_FLT_1_ARMY		= 5;
	public const int eLEADER_SKILL_DEF_1_ARMY		= 6;
	public const int eLEADER_SKILL_SUP_1_ARMY		= 7;
	public const int eLEADER_SKILL_SEC_1_ARMY		= 8;
	public const int eLEADER_SKILL_1_RED			= 9;
	public const int eLEADER_SKILL_2_GREEN			= 10;
	public const int eLEADER_SKILL_3_YELLOW			= 11;
	public const int eLEADER_SKILL_4_BLUE			= 12;
	public const int eLEADER_SKILL_5_PURPLE			= 13;
}
