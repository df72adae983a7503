/*
 * Plain data holder for two heal-related object references and a heal range width and height.
 */
using UnityEngine;

public class HealRangeData : MonoBehaviour {

    public GameObject HealObject;
    public GameObject HealSkillObject;

    public float HealRangeWid;
    public float HealRangeHei;
}
