/*
 * Copies this object's local position onto the map panel every frame.
 */
using UnityEngine;

public class SetWorldMapPosition : MonoBehaviour {

	// マップパネル
    [SerializeField]
	private Transform m_WorldMapViewPanel = null;

	void Update () {
		// Transformの値をセット
		m_WorldMapViewPanel.localPosition = transform.localPosition;
	}
}
