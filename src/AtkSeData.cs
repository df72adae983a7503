/*
 * Holds two public integers, mAtkSe and mAtkEndSe, for other code to read.
 */
using UnityEngine;

public class AtkSeData : MonoBehaviour
{
	public int mAtkSe;
	public int mAtkEndSe;
}
