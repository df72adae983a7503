/*
 * Fills a card face icon. A card id of -2 shows a fixed master icon with the frame and army marks
 * hidden. Any other id loads the card's small image and picks frame and army sprites from the
 * element and army values.
 */
using UnityEngine;

public class FaceIconPrefab : MonoBehaviour 
{
	[SerializeField]
	private BoxCollider MyBoxCollider;
	[SerializeField]
	private OnEventSendMessage MyOnEventSendMessage;
	[SerializeField]
	private UISprite MyBGSprite;
	[SerializeField]
	private UISprite MyFrameSprite;
	[SerializeField]
	private UISprite MyArmySprite;
	[SerializeField]
	private AssetBundleLoadUITexture MyFaceLoader;
	
	[SerializeField]
	private UITexture MyFaceTexture;

	void Awake()
	{
		// The collider starts disabled, so the icon takes no taps unless something enables it.
		MyBoxCollider.enabled = false;

	}

	public void Set(int card, int element, int army)
	{
		if(card == -2) {
			MyFrameSprite.gameObject.SetActive(false);
			MyArmySprite.gameObject.SetActive(false);
			MyFaceLoader.Load("Common/tx_c_icon_master", null, false);
			MyFaceTexture.gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
			MyFaceTexture.uvRect = new Rect(0f, 0f, 1f, 1f);

		}else {
			MyFrameSprite.spriteName = MyPageData.GetElementFaceFrameName (element);
			MyArmySprite.spriteName = MyPageData.GetArmyIconName (army);
			MyFaceLoader.Load(Global.GetSImageUrl(card), null, false);
		}
	}

	public void Scale( float scale )
	{
		gameObject.transform.localScale = new Vector3( scale, scale, 1.0f );
	}
}
