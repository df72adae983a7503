/*
 * Holds an inspector-set integer array, mSkillSeList, for other components to read.
 */
using UnityEngine;


public class BattleSeData : MonoBehaviour {
	public int[] mSkillSeList;
}
