/*
 * Holds a list of raid skill data set in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class RaidDataList: MonoBehaviour
{
	public RaidSkillData[]	ListData;
}
