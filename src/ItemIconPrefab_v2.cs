/*
 * Shows one reward or inventory icon on an NGUI sprite, with an optional amount label and a marker
 * object placed to its left. Every public Set overload turns its input into an atlas choice, a
 * sprite name and an amount, then passes all three to _Set, which applies them. _GetAtlas and
 * _GetTextureName both map a numeric contents type, and their switches group the types the same
 * way, so each name is looked up for the atlas it is shown from. Awake hides the sprite, number
 * and marker, so nothing shows until a Set call reaches _Set.
 */
using UnityEngine;
using LitJson.CalreTo;

public class ItemIconPrefab_v2 : MonoBehaviour {

    /// <summary>
    /// Selects which serialized atlas _Set assigns; NONE makes _Set return right after enabling the
    /// sprite, before atlas, name or number are touched.
    /// </summary>
    public enum ATLAS_TYPE
    {
        NONE,
        TOP,
        ITEM,
        COMMON,
    }

    [SerializeField ]	private UISprite MyItemSprite;
    /// <summary>
    /// Amount label; _Set writes its text and scale and reads its hasWidth to place MyXObject.
    /// </summary>
    [SerializeField ]	private AtlasNumber_v2 MyAtlasNumber;

    /// <summary>
    /// Marker shown next to the amount; it needs a UISprite, whose width _Set reads when
    /// positioning it.
    /// </summary>
    [SerializeField]	private GameObject MyXObject;
    [SerializeField]	private UIAtlas MyTopAtlas;
    [SerializeField]	private UIAtlas MyItemAtlas;
    /// <summary>
    /// Atlas assigned for ATLAS_TYPE.COMMON, which _GetAtlas returns only for contents type 3.
    /// </summary>
    [SerializeField]	private UIAtlas MyArtifactAtlas;
	
	#region プロパティ
	
	//----------------------------------------
	/// <summary>
	/// Widget の Depth を設定します.
	/// </summary>
	//----------------------------------------
    public int hasDepth
    {
        set
        {
			// The value is handed to Global.UIWidgetDepth_Start together with this transform; the
			// property has no getter, so the depth can't be read back from here.
			Global.UIWidgetDepth_Start( this.transform , value );
        }
    }

	#endregion
			
	#region 関数
	
	//----------------------------------------
	/// <summary>
	/// 設定情報を削除する.
	/// </summary>
	//----------------------------------------
    public void Set()
    {
        _Set(ATLAS_TYPE.NONE, string.Empty, -1);
    }

	//----------------------------------------
	/// <summary>
	/// 情報を設定します.
	/// </summary>
	/// <param name="contents_type"></param>
	/// <param name="item_id"></param>
	/// <param name="amount"></param>
	//----------------------------------------
    public void Set(int contents_type, int item_id, int amount)
    {
        // Atlas and name come from the same contents_type, so they stay paired; badge id and
        // rarity are fixed at -1, and _GetTextureName reads those only for contents type 3.
        _Set(_GetAtlas(contents_type), _GetTextureName(contents_type, -1, -1, item_id), amount);
    }

	//----------------------------------------
	/// <summary>
	/// 情報を設定します.
	/// </summary>
	/// <param name="id">ID.</param>
	//----------------------------------------
    public void Set(int id)
    {
        // Amount 0 fails the 1 <= num check in _Set, so an icon set by id alone never shows a
        // number or marker.
        int amount = 0;
        // Contents type 4 makes _GetTextureName look the name up by item id in
        // ItemCollectionDictionary, which matches the ITEM atlas chosen here.
        _Set(ATLAS_TYPE.ITEM, _GetTextureName(4, -1, -1, id), amount);
    }

	//----------------------------------------
	/// <summary>
	/// 情報を設定します.
	/// </summary>
	/// <param name="container"></param>
	//----------------------------------------
    public void Set(LoginStampContainer container)
    {
        // Login stamps carry every field _GetTextureName can use, so badge id, rarity and item id
        // are all forwarded and the contents type decides which of them is read.
        _Set(_GetAtlas(container.contents_type), _GetTextureName(container.contents_type, container.badge_id, container.badge_rarity, container.item_id), container.amount);
    }

	//----------------------------------------
	/// <summary>
	/// 情報を設定します.
	/// </summary>
	/// <param name="container"></param>
	//----------------------------------------
    public void Set(PresentContainer container)
    {
        // Same mapping as the login stamp overload, applied to a present entry's fields.
        _Set(_GetAtlas(container.contents_type), _GetTextureName(container.contents_type, container.badge_id, container.badge_rarity, container.item_id), container.amount);
    }

	//----------------------------------------
	/// <summary>
	/// 情報を設定します.
	/// </summary>
	/// <param name="container"></param>
	//----------------------------------------
    public void Set(UserTrophyContainer container)
    {
        // Only contents type and amount are forwarded with the ids at -1; the types whose name
        // lookup ignores the ids are 0, 1, 2 and 5 to 12.
        _Set(_GetAtlas(container.contents_type), _GetTextureName(container.contents_type, -1, -1, -1), container.amount);
    }

	//----------------------------------------
	/// <summary>
	/// 情報を設定します.
	/// </summary>
	/// <param name="container"></param>
	//----------------------------------------
    public void Set(UserItemContainer container)
    {
        // Inventory items use the ITEM atlas with contents type 4, and the held count becomes the
        // amount shown.
        _Set(ATLAS_TYPE.ITEM, _GetTextureName(4, -1, -1, container.item_id), container.count);
    }

	//----------------------------------------
	/// <summary>
	/// 情報を設定します.
	/// </summary>
	/// <param name="container"></param>
	//----------------------------------------
    public void Set(UserBadgeContainer container)
    {
        // Badges use COMMON with type 3, so the name comes from ArtifactCollectionDictionary by
        // badge id and adjusted rarity; amount -1 keeps the number and marker hidden.
        _Set(ATLAS_TYPE.COMMON, _GetTextureName(3, (int)container.badge_id, container.rarity, -1), -1);
    }
	
	#endregion
	
	#region プライベート関数
	
	//----------------------------------------
	/// <summary>
	/// レアリティの整形.
	/// </summary>
	/// <returns></returns>
	//----------------------------------------
    private int _ArtifactRarity(int rarity)
    {
        // アート化すると t_rarity が 2 足されるので補正
        return rarity > 2 ? rarity - 2 : 0;
    }

	//----------------------------------------
	/// <summary>
	/// Contents Type から Atlas を取得.
	/// </summary>
	/// <param name="contents_type"></param>
	/// <returns></returns>
	//----------------------------------------
    private ATLAS_TYPE _GetAtlas(int contents_type)
    {
        // Types 11 and 12 share the ITEM atlas with 4, and any type not listed also falls through
        // to ITEM.
        switch (contents_type)
        {
            case 0:
            case 1:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
                return ATLAS_TYPE.TOP;

            case 4:
            case 11:
            case 12:	return ATLAS_TYPE.ITEM;
            case 3:		return ATLAS_TYPE.COMMON;
            // Type 2 gets NONE, so _Set stops before it assigns an atlas or a name.
            case 2:		return ATLAS_TYPE.NONE;
            default:	return ATLAS_TYPE.ITEM;
        }
    }

	//----------------------------------------
	/// <summary>
	/// Contents Type　から 、Texture の Name を取得.
	/// </summary>
	/// <param name="contents_type"></param>
	/// <param name="badge_id"></param>
	/// <param name="badge_rarity"></param>
	/// <param name="item_id"></param>
	/// <returns></returns>
	//----------------------------------------
    private string _GetTextureName(int contents_type, int badge_id, int badge_rarity, int item_id)
    {
        switch (contents_type)
        {
            case 0:
            case 1:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
                // These eight types are keyed directly by contents type in
                // ContentsCollectionDictionary.
                return GameConst.ContentsCollectionDictionary[contents_type].IconTextureName;
			
            // Rarity goes through _ArtifactRarity before indexing IconTextureNames: it is lowered
            // by 2 and floored at 0, e.g. rarity 5 picks index 3, while rarity 1 or 2 picks index
            // 0.
            case 3:		return GameConst.ArtifactCollectionDictionary[badge_id].IconTextureNames[_ArtifactRarity(badge_rarity)];
            case 4:
            {
                        GameConst.ItemCollection collection = GameConst.ItemCollectionDictionary[item_id];
                        return collection.IconTextureName;
            }

            // Types 11 and 12 ignore item_id and use entry 300, the same entry _Set compares the
            // name against to hide the amount.
            case 11:    return GameConst.ItemCollectionDictionary[300].IconTextureName;
            case 12:    return GameConst.ItemCollectionDictionary[300].IconTextureName;

            // The empty name goes with the NONE atlas for type 2; unknown types also get an empty
            // name but the ITEM atlas.
            case 2:		return string.Empty;
            default:	return string.Empty;
        }
    }

	//----------------------------------------
	/// <summary>
	/// 情報を設定します.
	/// </summary>
	/// <param name="type"></param>
	/// <param name="name"></param>
	/// <param name="num"></param>
	//----------------------------------------
    private void _Set(ATLAS_TYPE type, string name, int num)
    {
        // Enabled before the type check, so even a NONE call turns on the sprite that Awake hid.
        MyItemSprite.enabled = true;

        switch (type)
        {
            case ATLAS_TYPE.NONE:		return;
            case ATLAS_TYPE.TOP:		MyItemSprite.atlas = MyTopAtlas;		break;
            case ATLAS_TYPE.ITEM:		MyItemSprite.atlas = MyItemAtlas;		break;
            case ATLAS_TYPE.COMMON:		MyItemSprite.atlas = MyArtifactAtlas;	break;
        }

        // MakePixelPerfect sizes the sprite to the chosen image, so it runs only after both atlas
        // and name are set.
        MyItemSprite.spriteName = name;
        MyItemSprite.MakePixelPerfect();

        // Icons whose name equals item entry 300's name, as types 11 and 12 produce, never show an
        // amount, whatever num is.
        if (name == GameConst.ItemCollectionDictionary[300].IconTextureName)
        {
            Global.SetActiveCompletion(MyAtlasNumber.gameObject, false);

            Global.SetActiveCompletion(MyXObject.gameObject, false);
            return;
        }

        // Only amounts of 1 or more show the number and marker; 0 and the -1 sent by badge calls
        // hide both.
        if (1 <= num)
        {
            Global.SetActiveCompletion(MyAtlasNumber.gameObject, true);

            Global.SetActiveCompletion(MyXObject.gameObject, true);
            MyAtlasNumber.hasValue = num.ToString();

            //桁数が多い時はScaleを小さくする
            if (num.ToString("D").Length >= 7)
            {
                //7桁以上
                MyAtlasNumber.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1);
            }
            else if (num.ToString("D").Length >= 6)
            {
                //6桁以上
                MyAtlasNumber.gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 1);
            }
            else
            {
                // The scale is reset for short amounts because a reused icon may still carry the
                // 0.8 or 0.9 scale from an earlier, longer one; e.g. 123456 has six digits and
                // gets 0.9, 1234567 gets 0.8.
                MyAtlasNumber.gameObject.transform.localScale = new Vector3(1, 1, 1);
            }

            // The marker is activated directly here as well as through SetActiveCompletion above,
            // then moved to the left of the number.
            MyXObject.SetActive(true);
            // x is the number's x minus its width minus half the marker's width, e.g. number at x
            // 40, width 30 and marker width 20 put the marker at x 0; y and z keep their current
            // values.
            MyXObject.transform.localPosition = new Vector3(
                                                            MyAtlasNumber.gameObject.transform.localPosition.x - MyAtlasNumber.hasWidth - (MyXObject.GetComponent<UISprite>().width / 2),
										                    MyXObject.transform.localPosition.y,
										                    MyXObject.transform.localPosition.z);

        }
        else
        {
            // Both are hidden so an earlier amount doesn't linger when this icon is set again
            // without one.
            Global.SetActiveCompletion(MyAtlasNumber.gameObject, false);

            Global.SetActiveCompletion(MyXObject.gameObject, false);
        }
    }
	
	#endregion
	
	#region Unity関数
	
	//----------------------------------------
	/// <summary>
	/// 開始処理.
	/// </summary>
	//----------------------------------------
    void Awake()
    {
        // Starts hidden so nothing shows until a Set overload has run _Set.
        MyItemSprite.enabled = false;
        MyAtlasNumber.gameObject.SetActive(false);

        MyXObject.SetActive(false);
    }

	//----------------------------------------
	/// <summary>
	/// 解放処理.
	/// </summary>
	//----------------------------------------
    void OnDestroy()
    {
        MyTopAtlas = null;
        MyItemAtlas = null;
        MyArtifactAtlas = null;
    }
	
	#endregion
			
}
