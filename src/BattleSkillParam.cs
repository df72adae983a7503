/*
 * Holds per-skill values set in the inspector: damage shake and push switches, and two times that
 * default to -1.
 */
using UnityEngine;

public class BattleSkillParam : MonoBehaviour 
{
	/*======================================================================= 
	 * EXTERNAL VALUE.
	=======================================================================*/
	public bool mDamageShake 	= false;
	public bool mDamagePush		= false;
	public float mAtkTime		= -1.0f;
	public float mDamageDrawTime= -1.0f;
}
