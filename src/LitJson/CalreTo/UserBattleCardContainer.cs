/*
 * Holds one user's battle card as a flat set of public fields layered on MasterCardContainer, and
 * turns it into JSON text through LitJson's JsonMapper. It has no logic beyond that, so callers
 * fill the fields directly and then call ToJson.
 */
using System;

namespace LitJson.CalreTo
{
	public class UserBattleCardContainer : MasterCardContainer
	{
		/// <summary>
		/// JsonMapper works from member names, so renaming any public field here changes the JSON
		/// key it is written under.
		/// </summary>
		public long user_card_id;
		public long user_id;
		public int level;
		public int elementRed;
		public int elementBlue;
		public int elementGreen;
		public int elementYellow;
		public int elementPurple;
		public int damageType;
		public float moveSpeed;
		public float attackRange;
		public float searchRange;
		public int bulletID;
		public float bulletHitRange;
		public float objectHitRange;
		public float rushSpeedMax;
		public float rushAcceleration;
		public float priorityOffset;
		public float iconOffset;
		public float summonEffectOffsetX;
		public float summonEffectOffsetY;
		public float hitEffectOffsetX;
		public float hitEffectOffsetY;
		public int blBulletRotateType;
		public int blStartAnimIndex;
		public float blObjectHitRange;
		public float blDamageRange;
		public float blMoveSpeed;
		public float blMoveSpeedAcceleration;
		public float blMoveMaxSpeed;
		public float blEffectOffsetX;
		public float blEffectOffsetY;
		public int blStartEffectID;
		public int blTrackEffectID;
		public int blSubTrackEffectID;
		public int blEndEffectID;
		public float damage_rate;
		public float recovery_rate;
		public int atk_count;
		/// <summary>
		/// Int16 fields accept only -32768 to 32767, so assigning an int value to them needs an
		/// explicit cast.
		/// </summary>
		public Int16 eff_type;
		public Int16 range_type;
		public int skill_cost;
		public Int16 cutin_type;
		public Int16 finish_type;
		public float rangeWid;
		public float rangeHei;
		public int eff_id;
		public int eff_sub_id;
		public int eff_unit_id;
		public int eff_unit_sub_id;
		public float eff_alpha;
		/// <summary>
		/// The three numbered groups are separate fields rather than arrays, so each slot is its
		/// own JSON key and a fourth slot would need new fields.
		/// </summary>
		public int additional_type1;
		public int additional_max1;
		public float additional_rate1;
		public int additional_type2;
		public int additional_max2;
		public float additional_rate2;
		public int additional_type3;
		public int additional_max3;
		public float additional_rate3;
		public int additional_element;
		public int skill_sub;
		public int type1;
		public int target1;
		public int value1;
		public int type2;
		public int target2;
		public int value2;
		public int type3;
		public int target3;
		public int value3;
		public int last_atk;
		public int last_def;
		public int last_hp;
		public int ex_critical;
		public int ex_base_hp;
		public int ex_base_attack;
		public int ex_base_defense;
		public int ex_leader_skill_id;
		public int ex_skill_id;
		public int ex_elementRed;
		public int ex_elementBlue;
		public int ex_elementGreen;
		public int ex_elementYellow;
		public int ex_elementPurple;
		public float ex_moveSpeed;
		public float ex_attackSpeed;
		public float ex_attackRange;
		public float ex_searchRange;
		public int help_time;

		/// <summary>
		/// The empty public parameterless constructor leaves every field at its default of zero.
		/// </summary>
		public UserBattleCardContainer()
		{
		}

		/// <summary>
		/// Because this method hides rather than overrides the base ToJson, a call through a
		/// MasterCardContainer-typed reference runs the base method instead.
		/// </summary>
		public new string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
}
