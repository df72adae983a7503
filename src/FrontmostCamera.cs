/*
 * Keeps a single popup-camera instance through a weak static reference: a later copy destroys its
 * own game object, and the first publishes its popup root to Global.objectNGUIRoot.
 */
using UnityEngine;
using System;

//----------------------------------------
public class FrontmostCamera : MonoBehaviour {
	[NonSerialized]
	private static WeakReference m_Instance = new WeakReference(null);
	public static FrontmostCamera instance { get { return m_Instance.Target as FrontmostCamera; } }
	[SerializeField] Transform m_PopupRoot;
	public Transform popupRoot { get { return m_PopupRoot; } }
	
	void Awake () {
		if (m_Instance.Target != null) {
			Destroy (gameObject); // 2つ以上のインスタンスを生成できない
			return;
		}
		m_Instance.Target = this;
		Global.objectNGUIRoot = m_PopupRoot.gameObject;
	}
}
