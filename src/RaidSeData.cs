/*
 * Holds the int list mSkillSeList, set in the inspector.
 */
using UnityEngine;

public class RaidSeData : MonoBehaviour
{
	public int[]	mSkillSeList;

}//クラスの終り
