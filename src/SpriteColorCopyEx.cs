/*
 * Each LateUpdate copies the target sprite's color and sorting order onto mMySprite. It also
 * places this object at local Z of mBaseZ or -mBaseZ, depending on its world Y rotation.
 */
using UnityEngine;

public class SpriteColorCopyEx : MonoBehaviour {
    public SpriteRenderer	mMySprite;
    public SpriteRenderer	mTargetSprite;
    public float	mBaseZ;

    public void LateUpdate() 
    {
        mMySprite.color = mTargetSprite.color;
        if(mMySprite.sortingOrder != mTargetSprite.sortingOrder)
        {
            mMySprite.sortingOrder = mTargetSprite.sortingOrder;
        }

        {
            // Unity reports this angle in degrees from 0 to 360; e.g. 180 gives -mBaseZ, while 0
            // keeps mBaseZ.
            float rad = transform.eulerAngles.y;
            if(rad > 1.0f || rad < -1.0f) {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -mBaseZ);
            }
            else {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, mBaseZ);
            }
        }
    }
}
