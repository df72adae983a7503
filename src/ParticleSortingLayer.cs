/*
 * Puts a particle system's renderer on the "foreground" sorting layer with the inspector's sorting
 * order, falling back to a ParticleSystem on the same object. Update re-applies the order whenever
 * it differs. If no particle system is found, Start returns early and Update does nothing.
 */
using UnityEngine;

/**
 * パーティクルのソートレイヤーを調整するためのスクリプト
 * Inspecterでm_SortingOrderにセットされたインスタンスだけを動かす
 * 再生されるときは毎度m_SortingOrderの値でセットし直す
 */
public class ParticleSortingLayer : MonoBehaviour {
	[SerializeField] private ParticleSystem m_ParticleSystme;	/// パーティクル.
	[SerializeField] private int m_SortingOrder;	/// ソート順.

	// Use this for initialization
	void Start () {
		if (m_ParticleSystme == null) {
			/// パーティクルがセットされていなければ自己を探す
			m_ParticleSystme = gameObject.GetComponent<ParticleSystem>();
			if (m_ParticleSystme == null) {
				return;
			}
		}

		/// Sorting Layerを合わせる
		m_ParticleSystme.renderer.sortingLayerName = "foreground";
		m_ParticleSystme.renderer.sortingOrder = m_SortingOrder;
	}

	void Update () {
		if (m_ParticleSystme == null) {
			return;
		}

		/// 更新処理
		if (m_ParticleSystme.renderer.sortingOrder != m_SortingOrder) {
			m_ParticleSystme.renderer.sortingOrder = m_SortingOrder;
		}
	}
}
