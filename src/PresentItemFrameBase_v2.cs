/*
 * Shows the icon for one present, login-stamp or trophy entry inside a frame, creating either an
 * ItemIconPrefab_v2 or a FaceIconPrefab_v2. Each Set overload calls CheckContensType first, which
 * destroys the previous icon and instantiates the right kind as a side effect, then hands the
 * whole container to that icon and copies this frame's widget depth onto it. Contents type 2 picks
 * the face icon, scaled by 1.18; all other types, listed or not, get an item icon. Each Set
 * replaces the icon tracked by MyObject.
 */
using UnityEngine;

/// <summary>
/// プレゼント用のフレーム共通の物.
/// </summary>
public class PresentItemFrameBase_v2 : MonoBehaviour
{
    /// <summary>
    /// プレゼント用のフレームインとしてItemIconPrefabを生成するためのリファレンス
    /// </summary>
    [SerializeField]
    private GameObject MyItemIconPrefabObject;
    [SerializeField]
    private GameObject MyFaceIconPrefabObject;

    /// <summary>
    /// もらえるコンテンツや、数量情報などのための非表示オブジェクト
    /// </summary>
    [SerializeField]
    GameObject MyHideObject;

    private ItemIconPrefab_v2 MyItemIconPrefab;
    private FaceIconPrefab_v2 MyFaceIconPrefab;
    /// <summary>
    /// The icon object shown now, of either kind; _Destroy removes it before a new one is made.
    /// </summary>
    private GameObject MyObject;

    /// <summary>
    /// Optional; when this object has no UIWidget, the icon keeps its own depth.
    /// </summary>
    private UIWidget MyUIWidget;

    /// <summary>
    /// 初期化処理から作成されるです。
    /// </summary>
    void Awake()
    {
        //その他テキストなどを配置するゲームオブジェクトを非表示にする
        MyHideObject.SetActive(false);

        MyUIWidget = gameObject.GetComponent<UIWidget>();
    }

    /// <summary>
    /// 指定された情報でセットアップ
    /// </summary>
    /// <param name="container">データコンテナ</param>
    public void Set(LitJson.CalreTo.LoginStampContainer container)
    {
        // The check must run first because it creates the icon that MyItemIconPrefab or
        // MyFaceIconPrefab then refers to.
        if( !CheckContensType( container.contents_type ) )
        {
            MyItemIconPrefab.Set(container);
            // Depth is copied after Set, so the icon's widgets are layered from this frame's
            // depth.
            if (MyUIWidget != null)
                MyItemIconPrefab.hasDepth = MyUIWidget.depth;
        }
        else
        {
            MyFaceIconPrefab.Set(container);
            MyFaceIconPrefab.Scale(1.18f);
            if (MyUIWidget != null)
                MyFaceIconPrefab.hasDepth = MyUIWidget.depth;
        }
    }

    /// <summary>
    /// 指定された情報でセットアップ
    /// </summary>
    /// <param name="container">データコンテナ</param>
    public void Set(LitJson.CalreTo.PresentContainer container)
    {
        if (!CheckContensType(container.contents_type))
        {
            MyItemIconPrefab.Set(container);
            if (MyUIWidget != null)
                MyItemIconPrefab.hasDepth = MyUIWidget.depth;
        }
        else
        {
            MyFaceIconPrefab.Set(container);
            MyFaceIconPrefab.Scale(1.18f);
            if (MyUIWidget != null)
                MyFaceIconPrefab.hasDepth = MyUIWidget.depth;
        }
    }

    /// <summary>
    /// 指定された情報でセットアップ
    /// </summary>
    /// <param name="container">データコンテナ</param>
    public void Set(LitJson.CalreTo.UserTrophyContainer container)
    {
        // Trophies take the same path; the icon's own Set decides which container fields it reads.
        if (!CheckContensType(container.contents_type))
        {
            MyItemIconPrefab.Set(container);
            if (MyUIWidget != null)
                MyItemIconPrefab.hasDepth = MyUIWidget.depth;
        }
        else
        {
            MyFaceIconPrefab.Set(container);
            MyFaceIconPrefab.Scale(1.18f);
            if (MyUIWidget != null)
                MyFaceIconPrefab.hasDepth = MyUIWidget.depth;
        }
    }

    /// <summary>
    /// 信者かどうか
    /// </summary>
    /// <param name="contents_type"></param>
    /// <returns></returns>
    private bool CheckContensType(int contents_type)
    {
        // Returns true only for type 2, and every branch creates its icon before returning.
        switch (contents_type)
        {
            case 0:
            case 1:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
                _InstantiateItem();
                return false;

            case 2:		//信者
                _InstantiateFace();
                return true;
        }

        // Unknown types get an item icon, so the field used next is always a fresh one.
        _InstantiateItem();
        return false;
    }

    /// <summary>
    /// アイテムを生成
    /// </summary>
    private void _InstantiateItem()
    {
        // The previous icon is removed first so repeated Set calls don't stack icons under this
        // frame.
        _Destroy();
        MyObject = Instantiate(MyItemIconPrefabObject) as GameObject;
        // Local position and scale are reset after reparenting so the icon sits centred at unit
        // scale.
        MyObject.transform.parent = gameObject.transform;
        MyObject.transform.localPosition = Vector3.zero;
        MyObject.transform.localScale = Vector3.one;
        MyItemIconPrefab = MyObject.GetComponent<ItemIconPrefab_v2>();
    }

    /// <summary>
    /// 信者を生成
    /// </summary>
    private void _InstantiateFace()
    {
        _Destroy();
        MyObject = Instantiate(MyFaceIconPrefabObject) as GameObject;
        MyObject.transform.parent = gameObject.transform;
        MyObject.transform.localPosition = Vector3.zero;
        MyObject.transform.localScale = Vector3.one;
        MyFaceIconPrefab = MyObject.GetComponent<FaceIconPrefab_v2>();
    }

    private void _Destroy()
    {
        if (MyObject != null)
        {
            // Passed to Global.SetActiveCompletion with false before Destroy, which only takes
            // effect at the end of the frame.
            Global.SetActiveCompletion(MyObject, false);
            Destroy(MyObject);
        }
    }
    /// <summary>
    /// 削除時処理.
    /// </summary>
    private void OnDestroy()
    {
        // The current icon objects are destroyed when this frame goes away.
        MyItemIconPrefabObject = null;
        if (MyItemIconPrefab != null)
        {
            Destroy(MyItemIconPrefab.gameObject);
            MyItemIconPrefab = null;
        }

        MyFaceIconPrefabObject = null;
        if (MyFaceIconPrefab != null)
        {
            Destroy(MyFaceIconPrefab.gameObject);
            MyFaceIconPrefab = null;
        }
    }
}
