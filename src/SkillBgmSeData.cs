/*
 * Holds one inspector-set integer for the music played when a skill triggers.
 */
using UnityEngine;

public class SkillBgmSeData : MonoBehaviour
{
    public int       mSkillBgmSe; //  スキル発動時に再生する曲
}
