/*
 * Each LateUpdate sets local z to mBaseZ when the world yaw is near 0 and to -mBaseZ otherwise.
 */
using UnityEngine;

public class SubUnitObject : MonoBehaviour {

    public float mBaseZ;

    public void LateUpdate()
    {

        // Z軸を強制で変える関数
        float targetRotationY;

        Vector3 targetAngles = transform.eulerAngles;
        targetRotationY = targetAngles.y;

        // eulerAngles.y is reported from 0 to 360, so 180 and even 359.5 count as turned.
        if (targetRotationY > 1 || targetRotationY < -1)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -mBaseZ);
        }
        else
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, mBaseZ);
        }


    }
}
