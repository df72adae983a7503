/*
 * Keeps an ordered list of node objects for an NGUI scroll view, lays them out, and centers on and
 * steps between them. Add parents each node and places it at a running base position that moves by
 * one node's size along the scroll direction. Renew only sets a flag, and the next Update runs
 * _Renew, which re-enables and sorts the wrap content or resets the scroll view, recenters, and
 * then centers on a requested node. Prev, Next, Jump and GetCenterIndex work through the list
 * order and the center-on-child component, while Reset disables both helpers and destroys the
 * nodes and every child of this object.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ノードのリスト管理.
/// </summary>
public class NodeListBase : MonoBehaviour
{
    [SerializeField]    private UIScrollView MyUIScrollView;
    [SerializeField]    private UIWrapContent MyUIWrapContent;
    /// <summary>
    /// Optional; without it Prev, Next and Jump return at once, and isSpringPanel only reports a
    /// pending renew.
    /// </summary>
    [SerializeField]    private UICenterOnChild MyUICenterOnChild;

    /// <summary>
    /// Node order used by Prev, Next, Jump and GetCenterIndex; filled by Add, or by _Renew from the
    /// current children when it is still empty.
    /// </summary>
    private List<GameObject> MyNodeObjectList = new List<GameObject>();
    /// <summary>
    /// Local position the next added node gets; Add advances it and Reset sets it back to zero.
    /// </summary>
    private Vector3 MyBasePosition = Vector3.zero;
    /// <summary>
    /// Set by Renew and cleared at the end of _Renew; while it is set, isSpringPanel reports true.
    /// </summary>
    private bool MyRenew = false;
    /// <summary>
    /// Node to center on once the pending renew runs; _Renew clears it after use.
    /// </summary>
    private GameObject MyJumpObject;

    #region プロパティ

    //----------------------------------------
    /// <summary>
    /// 取得：UIScrollView.
    /// </summary>
    //----------------------------------------
    public UIScrollView hasUIScrollView
    {
        get
        {
            return MyUIScrollView;
        }
    }

    //----------------------------------------
    /// <summary>
    /// 確認：UIScrollView が設定されているか.
    /// </summary>
    //----------------------------------------
    public bool isUIScrollView
    {
        get
        {
            return (MyUIScrollView != null);
        }
    }

    //----------------------------------------
    /// <summary>
    /// 確認：UIWrapContent が設定されているか.
    /// </summary>
    //----------------------------------------
    public bool isUIWrapContent
    {
        get
        {
            return (MyUIWrapContent != null);
        }
    }

    //----------------------------------------
    /// <summary>
    /// 確認：UICenterOnChild が設定されているか.
    /// </summary>
    //----------------------------------------
    public bool isUICenterOnChild
    {
        get
        {
            return (MyUICenterOnChild != null);
        }
    }

    //----------------------------------------
    /// <summary>
    /// 確認：スプリング処理中か.
    /// </summary>
    //----------------------------------------
    public bool isSpringPanel
    {
        get
        {
            // A pending renew counts as moving, so this reads true until the next Update has run
            // _Renew.
            if (MyRenew)
            {
                return true;
            }

            if (isUICenterOnChild)
            {
                // The SpringPanel is fetched from the scroll view's object, so this path needs
                // MyUIScrollView set whenever the center-on-child component is; the spring's
                // enabled flag is taken as the moving state.
                SpringPanel springPanel = MyUIScrollView.gameObject.GetComponent<SpringPanel>();
                if (springPanel != null)
                {
                    return springPanel.enabled;
                }
            }

            return false;
        }
    }

    #endregion

    #region 関数

    //----------------------------------------
    /// <summary>
    /// 情報をリセットする.
    /// </summary>
    //----------------------------------------
    public void Reset()
    {
        if (isUIWrapContent)
        {
            // Both helpers are disabled before the nodes are destroyed, and _Renew enables them
            // again.
            MyUIWrapContent.enabled = false;
        }

        if (isUICenterOnChild)
        {
            MyUICenterOnChild.enabled = false;
        }

        foreach (GameObject obj in MyNodeObjectList)
        {
            Destroy(obj);
        }

        MyNodeObjectList.Clear();

        // Also destroys children that never went through Add; Unity's Destroy takes effect at the
        // end of the frame, so these objects still exist until then.
        foreach (Transform t in gameObject.transform)
        {
            Destroy(t.gameObject);
        }

        // Restarts the layout so the next Add lands at the origin.
        MyBasePosition = Vector3.zero;
    }

    //----------------------------------------
    /// <summary>
    /// ノードを追加する.
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="basePos"></param>
    //----------------------------------------
    public void Add(GameObject obj, Vector3 basePos)
    {
        // Add still advances the running base position, so later nodes added without a position
        // continue from the computed layout, not from basePos.
        Add(obj);
        obj.transform.localPosition = basePos;
    }

    //----------------------------------------
    /// <summary>
    /// ノードを追加する.
    /// </summary>
    /// <param name="obj"></param>
    //----------------------------------------
    public void Add(GameObject obj)
    {
        if (isUIWrapContent)
        {
            // With wrap content, nodes stay under this object; without it they go under the scroll
            // view if there is one, else under this object.
            obj.transform.parent = this.transform;
        }
        else
        {
            if (isUIScrollView)
            {
                obj.transform.parent = MyUIScrollView.transform;
            }
            else
            {
                obj.transform.parent = this.transform;
            }
        }

        // Scale is forced to one because assigning transform.parent keeps world scale, which can
        // leave an unexpected local scale.
        obj.transform.localPosition = MyBasePosition;
        obj.transform.localScale = Vector3.one;

        MyNodeObjectList.Add(obj);

        if (isUIScrollView)
        {
            // Spacing comes from wrap content's item size when positive, else from the node
            // widget's size plus an 8-unit gap; with neither it stays 0 and nodes stack at one
            // spot.
            float offsetSize = 0.0f;

            if (MyUIWrapContent != null && 0 < MyUIWrapContent.itemSize)
            {
                offsetSize = MyUIWrapContent.itemSize;
            }
            else
            {
                UIWidget widget = obj.GetComponent<UIWidget>();
                if (widget != null)
                {
                    switch (MyUIScrollView.movement)
                    {
                        case UIScrollView.Movement.Horizontal:
                            // E.g. a 100-wide widget in a horizontal view moves the next node 108
                            // to the right.
                            offsetSize = widget.width + 8.0f;
                            break;

                        case UIScrollView.Movement.Vertical:
                            offsetSize = widget.height + 8.0f;
                            break;
                    }
                }
            }
            switch (MyUIScrollView.movement)
            {
                case UIScrollView.Movement.Horizontal:
                    MyBasePosition = new Vector3(MyBasePosition.x + offsetSize, MyBasePosition.y, MyBasePosition.z);
                    break;

                case UIScrollView.Movement.Vertical:
                    // Vertical lists grow downward, so y decreases; with 60-high widgets, nodes
                    // land at 0, -68, -136.
                    MyBasePosition = new Vector3(MyBasePosition.x, MyBasePosition.y - offsetSize, MyBasePosition.z);
                    break;
            }
        }
    }

    //----------------------------------------
    /// <summary>
    /// 手前に移動します.
    /// </summary>
    /// <param name="loop"></param>
    //----------------------------------------
    public void Prev(bool loop = false)
    {
        if (!isUICenterOnChild)
        {
            return;
        }

        // _Prev returns null when the centered object is not in the list, or is the first node
        // without loop, and then nothing moves.
        GameObject next = _Prev(MyUICenterOnChild.centeredObject, loop);

        if (next == null)
        {
            return;
        }

        MyUICenterOnChild.CenterOn(next.transform);
    }

    //----------------------------------------
    /// <summary>
    /// 次のページに移動します.
    /// </summary>
    /// <param name="loop"></param>
    //----------------------------------------
    public void Next(bool loop = false)
    {
        if (!isUICenterOnChild)
        {
            return;
        }

        // _Next returns null for the last node without loop or for an unknown centered object,
        // leaving the view where it is.
        GameObject next = _Next(MyUICenterOnChild.centeredObject, loop);

        if (next == null)
        {
            return;
        }

        MyUICenterOnChild.CenterOn(next.transform);
    }

    //----------------------------------------
    /// <summary>
    /// Index 指定でジャンプ.
    /// </summary>
    /// <param name="no"></param>
    //----------------------------------------
    public void Jump(int no)
    {
        // Indexes the list directly, so no must be in 0 to Count - 1 or List throws
        // ArgumentOutOfRangeException.
        Jump(MyNodeObjectList[no]);
    }

    //----------------------------------------
    /// <summary>
    /// オブジェクト指定でジャンプ.
    /// </summary>
    /// <param name="to"></param>
    //----------------------------------------
    public void Jump(GameObject to)
    {
        if (!isUICenterOnChild)
        {
            return;
        }

        if (to == null)
        {
            return;
        }

        MyUICenterOnChild.CenterOn(to.transform);
    }

    //----------------------------------------
    /// <summary>
    /// 中央オブジェクトのインデックスを取得する.
    /// </summary>
    /// <returns>-1:見つからない</returns>
    //----------------------------------------
    public int GetCenterIndex()
    {
        for (int i = 0; i < MyNodeObjectList.Count; ++i)
        {
            if (MyNodeObjectList[i] == MyUICenterOnChild.centeredObject)
            {
                return i;
            }
        }

        return -1;
    }

    //----------------------------------------
    /// <summary>
    /// 情報を最新化する.
    /// </summary>
    //----------------------------------------
    public void Renew(GameObject jumpObj = null)
    {
        if (isUIWrapContent)
        {
            // initSort is switched off before the deferred renew; _Renew then sorts explicitly
            // with SortBasedOnScrollMovement.
            MyUIWrapContent.initSort = false;
        }
        MyRenew = true;

        // Stored rather than used now, so the jump happens only after _Renew has recentered.
        MyJumpObject = jumpObj;
    }

    //----------------------------------------
    /// <summary>
    /// 一つ前のオブジェクトを返す.
    /// </summary>
    /// <param name="now"></param>
    /// <param name="loop"></param>
    /// <returns></returns>
    //----------------------------------------
    private GameObject _Prev(GameObject now, bool loop)
    {
        for (int i = 0; i < MyNodeObjectList.Count; ++i)
        {
            if (MyNodeObjectList[i] == now)
            {
                // At index 0 only loop wraps to the last node; without it no later entry matches
                // and the scan returns null, e.g. in a list of 3 centered on index 0, loop gives
                // index 2.
                if (i == 0)
                {
                    if (loop)
                    {
                        return MyNodeObjectList[MyNodeObjectList.Count - 1];
                    }
                }
                else
                {
                    return MyNodeObjectList[i - 1];
                }
            }
        }

        return null;
    }

    //----------------------------------------
    /// <summary>
    /// 一つ後のオブジェクトを返す.
    /// </summary>
    /// <param name="now"></param>
    /// <param name="loop"></param>
    /// <returns></returns>
    //----------------------------------------
    private GameObject _Next(GameObject now, bool loop)
    {
        for (int i = 0; i < MyNodeObjectList.Count; ++i)
        {
            if (MyNodeObjectList[i] == now)
            {
                // Mirror of _Prev: the last node wraps to index 0 only when loop is set.
                if (i == MyNodeObjectList.Count - 1)
                {
                    if (loop)
                    {
                        return MyNodeObjectList[0];
                    }
                }
                else
                {
                    return MyNodeObjectList[i + 1];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Runs from Update after a Renew call; the order matters: wrap content is sorted and wrapped,
    /// or the scroll view reset, before Recenter, and the requested jump is applied last so it wins
    /// over Recenter.
    /// </summary>
    private void _Renew()
    {
        // ひとつも追加されていない場合は、子要素をそのまま追加
        if (MyNodeObjectList.Count == 0)
        {
            // Nodes placed under this object without Add are taken in sibling order, with the
            // positions they already have.
            foreach (Transform obj in gameObject.transform)
            {
                MyNodeObjectList.Add(obj.gameObject);
            }
        }

        if (isUIWrapContent)
        {
            MyUIWrapContent.enabled = true;
            MyUIWrapContent.SortBasedOnScrollMovement();
            MyUIWrapContent.WrapContent();
        }
        else if (isUICenterOnChild)
        {
            // Without wrap content, the scroll view is reset to its start before the
            // center-on-child recenters.
            MyUIScrollView.ResetPosition();
        }

        if (isUICenterOnChild)
        {
            MyUICenterOnChild.enabled = true;
            MyUICenterOnChild.Recenter();

            if (MyJumpObject != null)
            {
                MyUICenterOnChild.CenterOn(MyJumpObject.transform);
                MyJumpObject = null;
            }
        }

        // Cleared last, so isSpringPanel stays true for the whole renew.
        MyRenew = false;
    }
	
    //----------------------------------------
    /// <summary>
    /// 更新処理.
    /// </summary>
    //----------------------------------------
    void Update()
    {
        // Several Renew calls before the next Update lead to a single _Renew.
        if (MyRenew)
        {
            _Renew();
        }
    }

    #endregion
}
