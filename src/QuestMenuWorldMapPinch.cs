/*
 * Pinch zoom for the world map: with exactly two touches it pauses scrolling and changes the
 * camera's orthographic size by the change in finger distance. Otherwise scrolling is re-enabled.
 */
using UnityEngine;

public class QuestMenuWorldMapPinch : MonoBehaviour 
{
	#region ワールドマップピンチイン
	[SerializeField]
	private Camera m_Target = null;
	
	[SerializeField]
	private UIScrollView m_ScrollView = null;
	
	private void Update () 
	{
		// 2本の指が触れているときの処理.
		if(Input.touchCount == 2) 
		{
			m_ScrollView.enabled = false;
			Touch t1 = Input.GetTouch(0);
			Touch t2 = Input.GetTouch(1);
			Vector2 t1b = t1.position - t1.deltaPosition;
			Vector2 t2b = t2.position - t2.deltaPosition;
			float oldTouchDistance = (t1b - t2b).magnitude;
			float touchDistance = (t1.position - t2.position).magnitude;
			// 2本の指の距離差によって拡大率が変化.
			float add = touchDistance - oldTouchDistance;
			// Spreading the fingers 20 pixels further apart subtracts 0.3, zooming in. The result
			// is clamped to 0.7 through 1.0.
			float fov = m_Target.orthographicSize - add * 0.015f;
			if(fov > 1f)
			{
				fov = 1.0f;
			}
			if(fov < 0.7f)
			{
				fov = 0.7f;
			}
			m_Target.orthographicSize = fov;
		} 
		else 
		{
			m_ScrollView.enabled = true;
		}
	}


	#endregion
}
