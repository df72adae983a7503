/*
 * Plain data holder pairing an integer key with a help URL string.
 */
using UnityEngine;

public class BeginnerSUGachaInfoContainer
{
	public int KeyID;
	public string HelpURL;
	public BeginnerSUGachaInfoContainer(){;}
}
