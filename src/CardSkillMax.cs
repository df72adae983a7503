/*
 * Shows only the mJobObj entry whose index equals the army type's integer value and hides every
 * other entry; SetActive and IsActive wrap this component's own GameObject.
 */
using System;
using UnityEngine;

public class CardSkillMax : MonoBehaviour
{
	public GameObject[]		mJobObj;

	public void SetArmyType( eARMY_TYPE eType )
	{
		int i, Type;
		
		Type = (int)eType;
		
		for( i = 0; i < mJobObj.Length; i ++ )
		{
			if( i != Type )
			{
				mJobObj[i].SetActive(false);
			}
			else
			{
				mJobObj[i].SetActive(true);
			}
		}
	}

	public void SetActive( bool bSet )
	{
		gameObject.SetActive(bSet);
	}

	public bool IsActive()
	{
		return gameObject.activeSelf;
	}
}
