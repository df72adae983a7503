/*
 * Runs an assigned action on NGUI's OnClick and logs the declaring type of the action's method, or
 * NULL when the delegate has no target.
 */
using UnityEngine;

public class OnClickCallAction : MonoBehaviour {
    public System.Action m_Action;

    void OnClick()
    {
        if (m_Action != null)
        {
            if(m_Action.Target != null)
            {
                Debug.Log("OnClickCallAction - OnClick(" + m_Action.Method.DeclaringType.FullName + ")");
            }
            else
            {
                Debug.Log("OnClickCallAction - OnClick( NULL )");
            }
            m_Action();
        }
    }
}
