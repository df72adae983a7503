/*
 * Keeps this transform's children in grid order, sorted along x or y, and uses that list to move a
 * UICenterOnChild to the previous or next item. Update rebuilds the list whenever the child count
 * changes. Prev and Next look up the currently centered object and center its neighbour, wrapping
 * to the other end when loop is set. After each rebuild, any UIWrapContent on the centering object
 * is refreshed.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridItemList : MonoBehaviour {

    public UICenterOnChild m_CenterOnChild;

    public enum Mode
    {
        Horizontal = 0,
        Vertical = 1,
    }
    public Mode m_Mode;

    List<GameObject> m_Object = new List<GameObject>();

    public void Init()
    {
        m_Object.Clear();

        // With no children, the list stays empty and the wrap content is only re-sorted.
        if (transform.childCount == 0)
        {
            UIWrapContent wrap = m_CenterOnChild.gameObject.GetComponent<UIWrapContent>();
            if (wrap != null)
            {
                wrap.SortBasedOnScrollMovement();
            }
            return;
        }

        int num = transform.childCount;
        for (int i = 0; i < num; i++)
        {
            m_Object.Add(transform.GetChild(i).gameObject);
        }

        // グリッドの並び順にしないといけない
        if (m_Mode == Mode.Horizontal)
        {
            // Sorts ascending by x; for example, children at x = 200, 0 and 100 become 0, 100,
            // 200. List.Sort is unstable, so items at equal positions may come out in any order.
            m_Object.Sort(
                delegate(GameObject a, GameObject b)
                {
                    if (a.transform.localPosition.x > b.transform.localPosition.x)
                    {
                        return 1;
                    }
                    else if (a.transform.localPosition.x < b.transform.localPosition.x)
                    {
                        return -1;
                    }
                    return 0;
                }
            );
        }
        else
        {
            // Sorts ascending by y, so the lowest item comes first.
            m_Object.Sort(
                delegate(GameObject a, GameObject b)
                {
                    if (a.transform.localPosition.y > b.transform.localPosition.y)
                    {
                        return 1;
                    }
                    else if (a.transform.localPosition.y < b.transform.localPosition.y)
                    {
                        return -1;
                    }
                    return 0;
                }
                );
        }

        UIWrapContent wrap2 = m_CenterOnChild.gameObject.GetComponent<UIWrapContent>();
        if (wrap2 != null)
        {
            wrap2.WrapContent();
        }
    }

    public GameObject Prev(GameObject now,bool loop = false)
    {
        // An object not in the list gives -1, and the result is null. Index 0 gives null unless
        // loop wraps to the last item.
        int index = m_Object.FindIndex(delegate(GameObject x){return x == now;});
        if (index > 0)
        {
            return m_Object[index - 1];
        }
        else
        {
            if (index == 0)
            {
                if (loop)
                {
                    return m_Object[m_Object.Count - 1];
                }
            }
        }
        return null;
    }

    public void Prev(bool loop = false)
    {
        if (m_CenterOnChild == null)
        {
            return;
        }

        // A null or unknown centered object makes the lookup fail, and nothing moves.
        GameObject prev = this.Prev(m_CenterOnChild.centeredObject, loop);
        if (prev == null)
        {
            return;
        }
        m_CenterOnChild.CenterOn(prev.transform);
    }

    public GameObject Next(GameObject now,bool loop = false)
    {
        int index = m_Object.FindIndex(delegate(GameObject x) { return x == now; });
        if (index == -1)
        {
            return null;
        }

        // Past the last item, the result is null, or the first item when loop is set.
        index++;
        if (index < m_Object.Count)
        {
            return m_Object[index];
        }
        else
        {
            if (loop)
            {
                return m_Object[0];
            }
        }
        return null;
    }

    public void Next(bool loop = false)
    {
        if (m_CenterOnChild == null)
        {
            return;
        }

        GameObject next = this.Next(m_CenterOnChild.centeredObject,loop);
        if (next == null)
        {
            return;
        }

        m_CenterOnChild.CenterOn(next.transform);
    }

    void Update()
    {
        // Only the count is compared, so children that are reordered or swapped without a count
        // change keep the old list.
        if (m_Object.Count != transform.childCount)
        {
            Init();
        }
    }

    public int GetCenterObjectIndex()
    {
        // Returns -1 when nothing is centered or the centered object is not in the list.
        return m_Object.FindIndex(delegate(GameObject x) { return x == m_CenterOnChild.centeredObject; });
    }
}
