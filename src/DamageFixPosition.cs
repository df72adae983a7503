/*
 * Reports a fixed 2D hit area: its centre is the local position shifted by mBasePos, and its half
 * size is half the local X and Y scale.
 */
using UnityEngine;

public class DamageFixPosition : MonoBehaviour
{
	public Vector2	mBasePos;

	public Vector2 GetPos()
	{
		Vector3	pos = gameObject.transform.localPosition;
		return	new Vector2( pos.x + mBasePos.x, gameObject.transform.localPosition.y + mBasePos.y );
	}

	public Vector2 GetHalfSize()
	{
		Vector3 scl = gameObject.transform.localScale;
		return	new Vector2( scl.x * 0.5f, gameObject.transform.localScale.y * 0.5f );
	}
}
