/*
 * Builds an icon for a present. GetInstance spawns the prefab from Resources and can parent it.
 * Awake collects the child sprites into a dictionary that Set reads by key. Set hides both kinds
 * of display, then either picks an atlas and sprite name for the contents type or shows a face
 * icon for cards.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemIcon : MonoBehaviour 
{
	[SerializeField]
	private UIAtlas 		m_TopMenu;			//トップ・メニュー画面と共通
	[SerializeField]
	private UIAtlas 		m_Item;				//アイテム入手画面などと共通
	[SerializeField]
	private UIAtlas 		m_Common;			//アイテム購入画面と共通

	private Dictionary<string, UISprite> m_Sprites = null;

	private FaceIcon 					m_FaceIcon;

	/// <summary>
	/// A flat copy of the present fields, so Set can also be fed values that do not come from a
	/// PresentContainer.
	/// </summary>
	public class Param
	{
		public int						m_ContentsType;			//プレゼント種別
		public int 						m_CardID;				//カードID
		public int 						m_CardElement;			//カード属性
		public int 						m_CardArmy;				//カードユニットタイプ
		public int 						m_ArtifactID;			//アーティファクトID
		public int						m_ArtifactRarity;		//アーティファクトレアリティ
		public int						m_ItemID;				//アイテムID

		public Param()
		{

		}

		public Param(LitJson.CalreTo.PresentContainer present)
		{
			m_ContentsType		= present.contents_type;
			m_CardID			= present.card_id;
			m_CardElement		= present.element_type;
			m_CardArmy			= present.army_type;
			m_ArtifactID		= present.badge_id;
			m_ArtifactRarity	= present.badge_rarity;
			m_ItemID			= present.item_id;
		}
	}

	public static ItemIcon  GetInstance(Transform parent = null)
	{
		string path = "Prefabs/MyPage/Common/ItemIcon";
		ItemIcon prefab = Resources.Load<ItemIcon>(path);

		// When a parent is given, SetParent with false keeps the prefab's local transform values.
		ItemIcon inst = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as ItemIcon;

		if( parent != null)
		{
			inst.transform.SetParent(parent, false);
		}

		return inst;
	}

	// Use this for initialization
	void Awake () 
	{
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(this.gameObject, false);
	}

	/// <summary>
	/// Shows the frame and names the Image sprite. The atlas must already be set so that the name
	/// resolves in the intended atlas.
	/// </summary>
	private void SetItme(string sprite_name)
	{
		m_Sprites["ItemFrame"].gameObject.SetActive(true);

		m_Sprites["Image"].spriteName = sprite_name;
		m_Sprites["Image"].MakePixelPerfect();
	}

	private void SetAtlas1()
	{
		SetItemAtlas(m_TopMenu);
	}

	private void SetAtlas2()
	{
		SetItemAtlas(m_Item);
	}

	private void SetAtlas3()
	{
		SetItemAtlas(m_Common);
	}

	private void SetItemAtlas(UIAtlas atlas)
	{
		m_Sprites["Image"].atlas = atlas;
	}

	public void Set(LitJson.CalreTo.PresentContainer param, float item_scale = 0.6f, float face_scale = 0.7f)
	{
		Param p = new Param(param);
		Set(p, item_scale, face_scale);
	}

	/// <summary>
	/// The face icon is created on the first call and reused later, so face_scale only takes effect
	/// on that first call. INVALID, BP_ITEM and BOX_ITEM leave both displays hidden. An unknown
	/// type logs an error and also shows nothing.
	/// </summary>
	public void Set(Param param, float item_scale = 0.6f, float face_scale = 0.7f)
	{
		m_Sprites["ItemFrame"].transform.localScale = Vector3.one * item_scale;

		//顔アイコン生成
		if( m_FaceIcon == null )
		{
			m_FaceIcon = FaceIcon.GetInstance(this.transform);
			m_FaceIcon.transform.localScale = Vector3.one * face_scale;
			m_FaceIcon.m_Depth = 2;
		}

		m_FaceIcon.gameObject.SetActive(false);
		m_Sprites["ItemFrame"].gameObject.SetActive(false);

		switch(param.m_ContentsType)
		{
		case (int)MyPageData.PresentType.INVALID:

			break;

		case (int)MyPageData.PresentType.OCTAVALUMN:
			//オクタバリューム
			SetAtlas1();
			SetItme("tx_t_login_icon_uni");
			break;

		case (int)MyPageData.PresentType.ORB:
			//カード錬成用のオーキッド
			SetAtlas1();
			SetItme("tx_t_login_icon_orb");
			break;

		case (int)MyPageData.PresentType.CARD:
			//カード
			m_FaceIcon.Set(param.m_CardID, param.m_CardElement, param.m_CardArmy);
			m_FaceIcon.gameObject.SetActive(true);
			break;

		case (int)MyPageData.PresentType.ARTIFACT:
			//オーメン
			SetAtlas3();

			// The artifact rarity is passed along with the artifact ID to pick the icon name.
			string icon_name = MyPageData.GetBadgeIconName(param.m_ArtifactID, param.m_ArtifactRarity);

			SetItme( icon_name );
			break;

		case (int)MyPageData.PresentType.PRESENT_ITEM:
			//アイテム
			string item_icon_name = string.Format("tx_i_item{0:D3}", param.m_ItemID);

			SetAtlas2();
			SetItme( item_icon_name );
			break;

		case (int)MyPageData.PresentType.JEWEL:
			//ジュエル
			SetAtlas1();
			SetItme("tx_t_login_icon_jw");
			break;

		case (int)MyPageData.PresentType.MEDAL:
			//メダル
			SetAtlas1();
			SetItme("tx_t_login_icon_medal");
			break;

		case (int)MyPageData.PresentType.BP_ITEM://BP購入アイテム（手動送信）
			break;

		case (int)MyPageData.PresentType.BOX_ITEM://BOX購入アイテム（手動送信）
			break;

		case (int)MyPageData.PresentType.FRIEND_NUM://フレンド登録可能数
			SetAtlas1();
			SetItme("tx_t_login_icon_friend");
			break;

		// Both pet types share one item-atlas sprite.
		case (int)MyPageData.PresentType.PET://ペット
		case (int)MyPageData.PresentType.PET_ITEM://ペットアイテム
			SetAtlas2();
			SetItme("tx_i_item300");
			break;

		default:
			Debug.LogError("ItemIcon - Set : " + param.m_ContentsType.ToString());
			break;
		}

	}

}
