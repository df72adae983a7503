/*
 * Watches the Animator on the same object and runs a one-shot callback once the current layer-0
 * state reaches its end. The action given to FinishOnceAction is cleared after it runs, so each
 * assignment fires at most once.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class MyPageAnimator : MonoBehaviour {

    Animator m_Animator;
    System.Action m_FinishOnceAction;

    /// <summary>
    /// 終わったかどうか
    /// </summary>
    public bool isEnd
    {
        get
        {
            if (m_Animator == null)
            {
                return true;
            }

            // normalizedTime reaches 1 after one full play; a looping state also counts as ended
            // from its first cycle on.
            AnimatorStateInfo state = m_Animator.GetCurrentAnimatorStateInfo(0);
            if (state.normalizedTime < 1.0f)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// 終了時に１回よばれる
    /// </summary>
    public System.Action FinishOnceAction
    {
        set
        {
            m_FinishOnceAction = value;
        }
    }

    void Awake()
    {
        if (m_Animator == null)
        {
            m_Animator = gameObject.GetComponent<Animator>();
        }
    }

    void Update()
    {
        // Polled every frame, so an action assigned while the state has already ended fires on the
        // next Update.
        if (isEnd)
        {
            if (m_FinishOnceAction != null)
            {
                m_FinishOnceAction();
                m_FinishOnceAction = null;
            }
        }
    }
}
