/*
 * Acts as a previous or next arrow for a GridItemList: a click plays the tap sound and centers the
 * neighbouring item, wrapping when Loop is set. Initialize greys the arrow out and disables its
 * collider when there is at most one item.
 */
using UnityEngine;

public class ListScrollButton : MonoBehaviour {
    public enum Mode
    {
        Prev = 0,
        Next = 1,
    }

    [SerializeField] UIGrid m_Grid;
    [SerializeField] GridItemList m_GridItemList;
    [SerializeField] BoxCollider m_BoxCollider;
    [SerializeField] UISprite m_Sprite;
    [SerializeField] SpriteRenderer m_SpriteRenderer;       // SpriteRenderer専用の処理
    public Mode m_Mode;
    public bool Loop;

    public void Initialize(int num)
    {
        // With 0 or 1 items there is nothing to scroll to, so the collider is turned off and the
        // button receives no clicks.
        if (num <= 1)
        {
            m_BoxCollider.enabled = false;
            if (m_Sprite != null)
            {
                m_Sprite.color = Color.gray;
            }

            if( m_SpriteRenderer != null)
            {
                m_SpriteRenderer.color = Color.gray;
            }
        }
        else
        {
            m_BoxCollider.enabled = true;
            if (m_Sprite != null)
            {
                m_Sprite.color = Color.white;
            }

            if( m_SpriteRenderer != null)
            {
                m_SpriteRenderer.color = Color.white;
            }
        }
    }

    void OnClick()
    {
        if (m_GridItemList == null)
        {
            return;
        }

		CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);

        // Any mode other than Prev is treated as Next.
        if (m_Mode == Mode.Prev)
        {
            m_GridItemList.Prev(Loop);
        }
        else
        {
            m_GridItemList.Next(Loop);
        }
    }
}
