/*
 * Each LateUpdate copies the target sprite's color and sorting order onto mMySprite, so it mirrors
 * the target's tint and draw order.
 */
using UnityEngine;

public class SpriteColorCopy : MonoBehaviour {
	public SpriteRenderer	mMySprite;
	public SpriteRenderer	mTargetSprite;

    public void LateUpdate() 
	{
		mMySprite.color = mTargetSprite.color;
		if(mMySprite.sortingOrder != mTargetSprite.sortingOrder)
		{
			mMySprite.sortingOrder = mTargetSprite.sortingOrder;
		}
    }
}
