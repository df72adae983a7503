/*
 * Holds the tip lines that BattleLoadAsync hands to Tips.ResetTips.
 */
using UnityEngine;

public class ChrTips : MonoBehaviour
{
	[Multiline]
	public string[] tips_str;
}
