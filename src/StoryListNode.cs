/*
 * One row of a story list, showing a title and running a click action; its button collider can be
 * switched on or off.
 */
using UnityEngine;
using System;

public class StoryListNode : MonoBehaviour {

    [SerializeField]
    private UILabel m_StoryTitle;
    [SerializeField]
    private OnClickCallAction m_Click;
    [SerializeField]
    private ButtonCollider m_ButtonCollider;

    /// <summary>
    /// ボタンコライダの有効・無効を切り替えます。
    /// </summary>
    public void SetActive(bool enabled) {
        m_ButtonCollider.Set(enabled);
    }

    /// <summary>
    /// ストーリーリストのノード
    /// ストーリータイトルとクリックのアクションだけ指定しておけば他には影響がないはず
    /// </summary>
    public void Set(string title, Action click = null) {
        m_StoryTitle.text = title;
        // With the default null, the click carries no action.
        m_Click.m_Action = click;
    }
}
