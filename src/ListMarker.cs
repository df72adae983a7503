/*
 * Draws one marker sprite per active child of a UICenterOnChild, spaced in a row centred on this
 * transform. Start builds the markers once. Update works out the centered item's index among
 * active children and re-skins the markers only when that index changes.
 */
using UnityEngine;

public class ListMarker : MonoBehaviour {
    public UICenterOnChild m_CenterOnChild;

    public GameObject m_NGUISpritePrefab;

    public UIAtlas m_Atlas;
    public string m_SpriteNameEnable;
    public string m_SpriteNameDisable;

    /// <summary>
    /// m_Space is the distance between marker centres. m_PrevMarker starts at -1 so that the first
    /// Update always paints.
    /// </summary>
    float m_Space = 34.0f;
    int m_PrevMarker = -1;

    void Start()
    {
        CreateChild();
    }

    void Update()
    {
        if (m_CenterOnChild != null)
        {
            // Counts active children before the centered one. If nothing is centered, current
            // equals the active count, no marker matches, and all show disabled.
            int current = 0;
            for (int i = 0; i < m_CenterOnChild.transform.childCount; i++)
            {
                Transform t = m_CenterOnChild.transform.GetChild(i);
                if (t.gameObject == m_CenterOnChild.centeredObject)
                {
                    break;
                }

                if (t.gameObject.activeSelf)
                {
                    current++;
                }
            }

            if (m_PrevMarker == current)
            {
                return;
            }

            for (int i = 0; i < transform.childCount; i++)
            {
                Transform t = transform.GetChild(i);
                UISprite sp = t.gameObject.SafeGetComponent<UISprite>();

                if (current == i)
                {
                    sp.spriteName = m_SpriteNameEnable;
                    m_PrevMarker = current;
                }
                else
                {
                    sp.spriteName = m_SpriteNameDisable;
                }
                // Resizes to the sprite's native size, since the enabled and disabled sprites can
                // differ.
                sp.MakePixelPerfect();
            }
        }
    }

    void CreateChild()
    {
        if (m_CenterOnChild == null)
        {
            return;
        }

        int num = m_CenterOnChild.transform.childCount;
        if (num == 0)
        {
            return;
        }

        // Inactive children are not counted. Because markers are built only in Start, children
        // activated later get no marker.
        for (int i = 0; i < m_CenterOnChild.transform.childCount; i++)
        {
            Transform t = m_CenterOnChild.transform.GetChild(i);
            if (t != null)
            {
                if (t.gameObject.activeSelf == false)
                {
                    num--;
                }
            }
        }

        // 奇数か偶数か
        bool isOdd = (num % 2) == 1;
        // Uses integer halving. For 3 markers the start is -34, giving -34, 0, 34. For 4 markers
        // it is -68 + 17, giving -51, -17, 17, 51.
        float start = -(num / 2 * m_Space);
        if (isOdd == false)
        {
            start += m_Space / 2;
        }

        for (int i = 0; i < num; i++)
        {
            GameObject obj = Instantiate(m_NGUISpritePrefab) as GameObject;
            if (obj == null)
            {
                break;
            }
            obj.name = "Marker" + i.ToString();
            obj.transform.parent = this.transform;
            obj.transform.localPosition = new Vector3(start, 0, 0);
            obj.transform.localEulerAngles = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            UISprite sp = obj.SafeGetComponent<UISprite>();

            sp.atlas = m_Atlas;

            sp.spriteName = m_SpriteNameDisable;
            sp.MakePixelPerfect();
            start += m_Space;
        }
    }
}
