/*
 * Re-activates mShopMenuObj on any frame it is found inactive.
 */
using UnityEngine;
public class JewelSelect : MonoBehaviour 
{	
	public GameObject mShopMenuObj;
	
	void Update () 
	{
		if(!mShopMenuObj.activeSelf)
		{
			mShopMenuObj.SetActive(true);
		}
	}
}
