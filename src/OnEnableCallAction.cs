/*
 * Invokes m_Action on each enable, provided the GameObject itself is active.
 */
using UnityEngine;

public class OnEnableCallAction : MonoBehaviour {
    public System.Action m_Action;

    private void OnEnable()
    {
        if (gameObject.activeSelf && m_Action != null)
        {
            m_Action.Invoke();
        }
    }
}
