/*
 * Places a hit area relative to mParent and reports it as a 2D centre and half size. With Debug
 * set, Awake stores the offset from the parent as a distance and a unit direction, and LateUpdate
 * rebuilds the local position from them using the parent's negated Euler angles.
 */
using UnityEngine;

public class DamagePosition : MonoBehaviour
{
	public bool				Debug;		// デバッグ表示＆位置
	public GameObject		mParent;		// 基点
	
	private float			mBaseDist;	// 基本となる距離
	private Vector3			mBaseDir;	// 基本となる方向

	//-------------------------------------------------
	//	初期化関数
	private void Awake()
	{
		if( Debug)
		{
			mBaseDir = new Vector3(0.0f, 0.0f, 0.0f);

			Vector3	pos1 = mParent.transform.localPosition;
			Vector3	pos2 = transform.localPosition;
			mBaseDist = Vector3.Distance( pos1, pos2 );

			// Offsets shorter than 0.1 keep a zero direction, and LateUpdate skips them.
			if( mBaseDist >= 0.1f )
			{
				mBaseDir = pos2 - pos1;
				mBaseDir.Normalize();
			}
		}
	}

	//-------------------------------------------------
	//	更新
	private void LateUpdate()
	{
		if( Debug && mBaseDist >= 0.1f)
		{
			Vector3	dir;
			Vector3	rot = mParent.transform.localEulerAngles;
			dir = Quaternion.Euler( -rot.x, -mParent.transform.localEulerAngles.y, -mParent.transform.localEulerAngles.z ) * mBaseDir;
			dir *= mBaseDist;
			transform.localPosition = dir;
			transform.localEulerAngles = -mParent.transform.localEulerAngles ;				// 位置座標から当たり判定の向きを求める				
		}
	}

	//-------------------------------------------------
	//	位置座標の取得
	public Vector2 GetPos()
	{
		Vector3	pos = transform.localPosition;
		// Adds this object's local X and Y to the parent's; Z is dropped.
		return	new Vector2( pos.x + mParent.transform.localPosition.x, transform.localPosition.y + mParent.transform.localPosition.y );
	}

	//-------------------------------------------------
	//	ハーフサイズ
	public Vector2 GetHalfSize()
	{
		Vector3	scl = transform.localScale;
		return	new Vector2( scl.x * 0.5f, transform.localScale.y * 0.5f );
	}
}
