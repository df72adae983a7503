/*
 * In each frame where touch 0 goes down, spawns the tap effect prefab under this transform at that
 * point. Screen coordinates pass through m_Camera into world space and then into local space, with
 * z fixed at 0.
 */
using UnityEngine;

public class TapManager : MonoBehaviour {
	
	[SerializeField] GameObject m_TapEfcPrefab;
	[SerializeField] Camera m_Camera;
	
	void Update() {
		if (BattleInput.GetTouchDown(0)) {
			TapParticle( BattleInput.GetPositionX(0), BattleInput.GetPositionY(0) );
		}
	}
	
	public void TapParticle(float posX, float posY) {
		Vector3 pos = new Vector3(posX, posY,0);
		GameObject go	= Instantiate(m_TapEfcPrefab) as GameObject;
		go.transform.parent = transform;
		go.transform.localPosition = transform.InverseTransformPoint( m_Camera.ScreenToWorldPoint( pos ) );
		go.transform.localScale = Vector3.one;
		go.SetActive(true);
		go = null;
	}
}
