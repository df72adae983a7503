/*
 * Builds the icon for one present entry inside a frame: each Set overload flattens its container
 * into the same six values, and _Set picks the icon by contents type. Most types create an
 * ItemIconPrefab from the item template and set it from a fixed Global texture name or an item id,
 * while contents type 2 creates a FaceIconPrefab from card, element and army values. Each created
 * icon is parented here at zero offset with unit scale. OnDestroy destroys the last created icons
 * and drops the template references.
 */
using UnityEngine;

/// <summary>
/// プレゼント用のフレーム共通の物.
/// </summary>
public class PresentItemFrameBase : MonoBehaviour
{
    /// <summary>
    /// プレゼント用のフレームインとしてItemIconPrefabを生成するためのリファレンス
    /// </summary>
    [SerializeField]
    private GameObject MyItemIconPrefabObject;
    /// <summary>
    /// Template for the face icon, used only for contents type 2.
    /// </summary>
    [SerializeField]
    private GameObject MyFaceIconPrefabObject;

    /// <summary>
    /// もらえるコンテンツや、数量情報などのための非表示オブジェクト
    /// </summary>
    [SerializeField]
    GameObject MyHideObject;

    /// <summary>
    /// Last created item icon; each InstantiateItem call replaces this reference.
    /// </summary>
    private ItemIconPrefab MyItemIconPrefab;
    private FaceIconPrefab MyFaceIconPrefab;

    /// <summary>
    /// 初期化処理から作成されるです。
    /// </summary>
    void Awake()
    {
        //その他テキストなどを配置するゲームオブジェクトを非表示にする
        MyHideObject.SetActive(false);
    }

    /// <summary>
    /// 指定された情報でセットアップ
    /// </summary>
    /// <param name="container">データコンテナ</param>
    public void Set(LitJson.CalreTo.LoginStampContainer container)
    {
        _Set(container.contents_type, container.amount, container.card_id,
            container.element_type,container.army_type,container.item_id);
    }

    /// <summary>
    /// 指定された情報でセットアップ
    /// </summary>
    /// <param name="container">データコンテナ</param>
    public void Set(LitJson.CalreTo.PresentContainer container)
    {
        _Set(container.contents_type, container.amount, container.card_id,
            container.element_type, container.army_type, container.item_id);
    }

    /// <summary>
    /// 指定された情報でセットアップ
    /// </summary>
    /// <param name="container">データコンテナ</param>
    public void Set(LitJson.CalreTo.UserTrophyContainer container)
    {
        // Trophies carry no card, element, army or item values, so -1 fills them; _Set reads those
        // only for types 2 and 4.
        _Set(container.contents_type, container.amount, -1, -1, -1,-1);
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    /// <param name="contents_type">プレゼントコンテンツタイプ</param>
    /// <param name="amount">数量</param>
    /// <param name="card_id">1人の信者</param>
    /// <param name="element_type">属性</param>
    /// <param name="army_type">陣営</param>
    /// <param name="item_id">アイテムID</param>
    private void _Set(int contents_type,int amount,int card_id,int element_type,int army_type,int item_id)
    {
        // default is grouped with 0, 7, 8 and 9, so any unlisted contents type shows the same icon
        // as type 0.
        switch (contents_type)
        {
            case 0:		//富
            case 7:
            case 8:
            case 9:
            default:
                InstantiateItem();
                MyItemIconPrefab.Set(ItemIconPrefab.ATLAS_TYPE.TOP, Global.PRESENT_TX_ITEM_UNI, amount);
                break;
            case 1:		//オーブ
                InstantiateItem();
                MyItemIconPrefab.Set(ItemIconPrefab.ATLAS_TYPE.TOP, Global.PRESENT_TX_ITEM_ORB, amount);
                break;
            case 2:		//信者
                InstantiateFace();
                MyFaceIconPrefab.Set(card_id, element_type, army_type);
                // The face icon is scaled by 1.18 after it has been set.
                MyFaceIconPrefab.Scale(1.18f);
                break;
            case 3:		//アーティファクト
                InstantiateItem();
                break;
            case 4:		//アイテム
                InstantiateItem();
                // The sprite name is the item id zero-padded to three digits, e.g. item 7 gives
                // tx_i_item007, while item 1234 gives tx_i_item1234.
                MyItemIconPrefab.Set(ItemIconPrefab.ATLAS_TYPE.ITEM, "tx_i_item" + item_id.ToString("D3"), amount);
                break;
            case 5:		//陣営ポイント
                InstantiateItem();
                MyItemIconPrefab.Set(ItemIconPrefab.ATLAS_TYPE.TOP, Global.PRESENT_TX_ITEM_JW, amount);
                break;
            case 6:		//メダギュン辞典メダル
                InstantiateItem();
                MyItemIconPrefab.Set(ItemIconPrefab.ATLAS_TYPE.TOP, Global.PRESENT_TX_ITEM_MEDAL, amount);
                break;
            case 10:    //ゲーム内フレンド上限UP
                InstantiateItem();
                MyItemIconPrefab.Set(ItemIconPrefab.ATLAS_TYPE.TOP, Global.PRESENT_TX_ITEM_FRIEND, amount);
                break;
        }
    }

    /// <summary>
    /// アイテムを生成
    /// </summary>
    private void InstantiateItem()
    {
        GameObject ResultObject = Instantiate(MyItemIconPrefabObject) as GameObject;
        // Assigning the parent keeps world scale, so local position and scale are reset to sit
        // centred on this frame at unit scale.
        ResultObject.transform.parent = gameObject.transform;
        ResultObject.transform.localPosition = Vector3.zero;
        ResultObject.transform.localScale = Vector3.one;
        MyItemIconPrefab = ResultObject.GetComponent<ItemIconPrefab>();
    }

    /// <summary>
    /// 信者を生成
    /// </summary>
    private void InstantiateFace()
    {
        // Same placement as InstantiateItem, but the face template is cloned and its
        // FaceIconPrefab is kept.
        GameObject ResultObject = Instantiate(MyFaceIconPrefabObject) as GameObject;
        ResultObject.transform.parent = gameObject.transform;
        ResultObject.transform.localPosition = Vector3.zero;
        ResultObject.transform.localScale = Vector3.one;
        MyFaceIconPrefab = ResultObject.GetComponent<FaceIconPrefab>();
    }

    /// <summary>
    /// 削除時処理.
    /// </summary>
    private void OnDestroy()
    {
        MyItemIconPrefabObject = null;
        // The created icon objects are destroyed along with this frame.
        if( MyItemIconPrefab != null )
        {
            Destroy( MyItemIconPrefab.gameObject );
            MyItemIconPrefab = null;
        }

        MyFaceIconPrefabObject = null;
        if( MyFaceIconPrefab != null )
        {
            Destroy( MyFaceIconPrefab.gameObject );
            MyFaceIconPrefab = null;
        }
    }
}
