using UnityEngine;

/// <summary>
/// サークル間矢印のクラス
/// </summary>
public class ArrowBar : MonoBehaviour
{
	/// <summary>
	/// 矢印の移動ベクトル.
	/// </summary>
	Vector2 mUpVec = new Vector2(0, 1);

	/// <summary>
	/// 矢印をセットする
	/// </summary>
	/// <param name='vStart'>
	/// ベクトル開始位置.
	/// </param>
	/// <param name='vEnd'>
	/// ベクトル終了位置.
	/// </param>
	public void SetStartEnd( Vector2 vStart, Vector2 vEnd ){
		// Vector2.Angle is unsigned (0 to 180), so the sign is chosen from x to rotate left or
		// right of up.
		Vector2 vec = new Vector2(vEnd.x - vStart.x, vEnd.y - vStart.y);
		Vector2 vecDis = vEnd - vStart;
		vecDis *= 0.5f;
		
		float angle = Vector2.Angle(this.mUpVec, vec);
		
		if(vec.x<0){
			this.transform.localEulerAngles = new Vector3(0,0,angle);
		}
		else{
			this.transform.localEulerAngles = new Vector3(0,0,-angle);
		}
		
		// The bar is placed at the midpoint between the two points and rotated to face along them.
		this.transform.localPosition = new Vector3(vStart.x + vecDis.x, vStart.y + vecDis.y, this.transform.localPosition.z);
		
		float len = Vector2.Distance(vStart, vEnd);
		// Length is scaled by 0.01, which assumes the bar art is 100 units tall at scale 1.
		float Height = len * 0.01f;
		this.transform.localScale = new Vector3(1,Height,1);
	}
	
	/// <summary>
	/// Ise the set active.
	/// </summary>
	/// <param name='set'>
	/// Set.
	/// </param>
	public void SetActive( bool set ){
		gameObject.SetActive(set);
	}
}
