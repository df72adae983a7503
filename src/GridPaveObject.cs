/*
 * Fills a UIGrid with m_Value copies of one child, rebuilding whenever Update sees that m_Value
 * has changed. SetChild cuts the grid down to a single child, uses it as the template and clones
 * it up to the count.
 */
using UnityEngine;

public class GridPaveObject : MonoBehaviour {

    [SerializeField]
    GameObject m_PaveObject;

    [SerializeField]
    UIGrid m_Grid;

    /// <summary>
    /// パネルの数
    /// </summary>
    public int m_Value;
    int m_ValuePrev;

    public UIWidget.Pivot m_Pivot = UIWidget.Pivot.Center;

    void Start()
    {
        SetChild();
    }

    void Update()
    {
        if (m_ValuePrev != m_Value)
        {
            SetChild();
        }
    }

    public void SetChild()
    {
        // Removes children until one remains. For example, m_Value 5 then adds 4 clones to that
        // template, while 0 or 1 leaves just the template.
        while (m_Grid.transform.childCount > 1)
        {
            NGUITools.Destroy(m_Grid.GetChild(0).gameObject);
        }

        m_PaveObject = m_Grid.GetChild(0).gameObject;

        int num = m_Grid.transform.childCount;
        int createnum = m_Value - num;
        for (int i = 0; i < createnum; i++)
        {
            GameObject obj = Instantiate(m_PaveObject) as GameObject;
            obj.transform.parent = m_Grid.transform;
            obj.transform.localScale = Vector3.one;
        }

        m_Grid.pivot = m_Pivot;
        m_Grid.Reposition();
        m_ValuePrev = m_Value;
    }
}
