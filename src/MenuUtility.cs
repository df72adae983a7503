/*
 * Activates the top menu object when this component first starts.
 */
using UnityEngine;

public class MenuUtility : MonoBehaviour {
        [SerializeField]
        private GameObject m_TopMenu;

	// Use this for initialization
	void Start () {
                m_TopMenu.SetActive(true);
	}
}
