/*
 * Draws a card face icon whose container overloads pass a card, element and army triple to _Set
 * (the trophy overload does nothing). _Set only picks sprites and stores the image path. The image
 * itself is loaded later from Update through _Load, once the object is active in the hierarchy.
 * This lets a parent create the icon inactive so that the image load starts only when it is shown.
 */
using UnityEngine;

public class FaceIconPrefab_v2 : MonoBehaviour 
{
	[SerializeField]
	private BoxCollider MyBoxCollider;
	[SerializeField]
	private OnEventSendMessage MyOnEventSendMessage;
	//	カードの背景
	[SerializeField]
	private UISprite MyBGSprite;
	//　カードの属性(右下)
	[SerializeField]
	private UISprite MyFrameSprite;
	//　属性フレーム(裏)、カードの上側枠
	[SerializeField]
	private UISprite MyElementSprite;
	//　軍団アイコン（王冠付き）
	[SerializeField]
	private UISprite MyArmySprite;
	[SerializeField]
	private AssetBundleLoadUITexture MyFaceLoader;	
	[SerializeField]
	private UITexture MyFaceTexture;

	//カードIMGのURL
	private string MyFacePath = string.Empty;

	/// <summary>
	/// The setter hands the base depth to Global.UIWidgetDepth_Start together with this transform,
	/// and there is no getter.
	/// </summary>
	public int hasDepth
	{
		set
		{
			Global.UIWidgetDepth_Start (transform, value);
		}
	}


	//誰がボタンを受け取るか指定する
	public GameObject hasReceiver
	{
		set
		{
			MyOnEventSendMessage.hasReceiver = value;
		}
	}

	public void Set()
	{
		// A card of -1 hides the frame and army marks and leaves the image path unchanged, so a
		// fresh icon loads no picture.
		_Set(-1, -1, -1);
	}
	public void Set(int card, int element, int army)
	{
		_Set(card, element, army);
    }
	public void Set(LitJson.CalreTo.LoginStampContainer container)
	{
        _Set(container.card_id, container.element_type, container.army_type);
	}
	public void Set(LitJson.CalreTo.PresentContainer container)
	{
		_Set(container.card_id, container.element_type, container.army_type);
	}
	public void Set(LitJson.CalreTo.UserTrophyContainer container)
	{
	}
	public void Set(LitJson.CalreTo.ClanContainer container)
	{
		_Set(container.master_card_id, container.master_card_element, container.master_card_army);
	}
	public void Set(LitJson.CalreTo.ClanMemberContainer container)
	{
		_Set(container.leader_card_id, container.elementType, container.army_type);
	}
	public void Set(LitJson.CalreTo.MessageContainer container)
	{
		_Set(container.leader_card_id, container.elementType, container.army_type);
	}
	public void Set(LitJson.CalreTo.SupportUserListContainer container)
	{
		_Set(container.leader_card_id, container.elementType, container.army_type);
		// Renames the message sender object after the user, so user_id 42 gives "U42".
		MyOnEventSendMessage.gameObject.name = string.Format("U{0}", (container.user_id));
	}
	public void Set(LitJson.CalreTo.UserDetailCardContainer container)
	{
		_Set(container.cardno, container.elementType, container.army_type);
	}

	public void Set(LitJson.CalreTo.UserListContainer container) {
		_Set(container.leader_card_id, container.elementType, container.army_type);
	}

	public void Set(LitJson.CalreTo.MasterCardContainer container) {
		_Set(container.cardno, container.elementType, container.army_type);
		// Here the sender object is named by the bare card_id, while the picture uses cardno.
		MyOnEventSendMessage.gameObject.name = string.Format("{0}", container.card_id);
	}

	public void Scale( float scale )
	{
		gameObject.transform.localScale = new Vector3( scale, scale, 1.0f );
	}

	public void Set( LitJson.CalreTo.RaidBossContainer container )
	{
		_Set (container.cardno, container.elementType, container.army_type);
	}
		
	void Awake()
	{
		MyBoxCollider.enabled = false;
	}

	public void _Set(int card, int element, int army)
	{
		//defaultの時は枠を表示しない
		if (card == -2) {
			MyFrameSprite.gameObject.SetActive (false);
			MyArmySprite.gameObject.SetActive (false);
			// A card of -2 stores a fixed master icon path instead of a card URL, enlarges the
			// texture by 10% and uses the full UV rectangle.
			MyFacePath = "Common/tx_c_icon_master";
			MyFaceTexture.gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
			MyFaceTexture.uvRect = new Rect(0f, 0f, 1f, 1f);
		}else if(card == -1) {
			MyFrameSprite.gameObject.SetActive(false);
			MyArmySprite.gameObject.SetActive (false);
		}else{
			// Element and army values missing from the GameConst tables hide the matching sprite
			// instead of leaving an old sprite name showing.
			if(GameConst.ElementCollectionDictionary.ContainsKey(element))
			{
				MyFrameSprite.gameObject.SetActive(true);
				
				//属性フレーム(裏)、カードの上側枠
				MyFrameSprite.spriteName = GameConst.ElementCollectionDictionary[element].FaceTopFrameTextureName;
			}
			else
			{
				MyFrameSprite.gameObject.SetActive(false);
			}
			
			//軍団アイコン　王冠付き
			if(GameConst.ArmyCollectionDictionary.ContainsKey(army))
			{
				MyArmySprite.gameObject.SetActive (true);
				MyArmySprite.spriteName = GameConst.ArmyCollectionDictionary[army].IconTextureName;
			}
			else
			{
				MyArmySprite.gameObject.SetActive (false);
			}
			
			//表示画像
			MyFacePath = Global.GetSImageUrl(card);
			
			
			
        }
    }

	public void _Load()
	{
		//URLが入っていたら読み込む
		if(MyFacePath != string.Empty && gameObject.activeInHierarchy)
		{
			// The path is cleared after the call, so the load runs once per _Set. While the object
			// is inactive the load waits and is checked again each frame.
			MyFaceLoader.Load( MyFacePath, null, false );
			MyFacePath = string.Empty;
		}
	}

	void Update()
	{
		_Load ();
	}
}
