/*
 * Popup that shows a card's large image and details. Open loads the prefab and fills in the texts;
 * LoadImage fetches the image bundle behind a wait icon and, on success, animates the card from a
 * left offset to the centre while turning it on its side, growing it and fading it and its
 * controls in. The close button and the blocking collider hide and reshow the info plate and
 * return button, and the return button closes the popup.
 */
using UnityEngine;
using System.Collections;

public class ZoomCardImage : PopupBase {
	private const float EffectTime = 0.4f;

	[SerializeField] private UITexture m_Image;
	[SerializeField] private Transform m_InfoPlate;
	[SerializeField] private UISprite m_InfoPlateFrame;
	[SerializeField] private OnClickCallAction m_ReturnButton;
	[SerializeField] private UISprite m_ReturnButtonImage;
	[SerializeField] private OnClickCallAction m_InfoButton;
	[SerializeField] private UISprite m_InfoButtonImage;
	[SerializeField] private OnClickCallAction m_CloseButton;
	[SerializeField] private UILabel m_Info;
	[SerializeField] private UILabel m_CardName;
	[SerializeField] private UILabel m_CardNickName;
	[SerializeField] private UISprite m_BG;
	[SerializeField] private OnClickCallAction m_BlockCollider;

	private AssetBundleObjects m_Objects;

	private int m_CardNo;

	private int obj_load_no = Global.LoadInitialValue;

	/// <summary>
	/// A null param opens nothing.
	/// </summary>
	public static void Open(LitJson.CalreTo.UserDetailCardContainer param = null) {
		if (param != null) {
			PopupBase.load<ZoomCardImage>("Prefabs/Frontmost/ZoomCardImage")._Open(param);
		}
	}

	private void _Open(LitJson.CalreTo.UserDetailCardContainer param) {
		LoadImage(param.cardno);

		gameObject.SetActive(true);
		m_InfoPlate.gameObject.SetActive(true);
		m_ReturnButton.gameObject.SetActive(true);

		m_Info.text = param.card_summary;
		m_CardName.text = param.card_name;
		m_CardNickName.text = param.name_f;
		m_BG.alpha = 0.0f;
		m_ReturnButtonImage.alpha = 0.0f;
		m_InfoPlateFrame.alpha = 0.0f;
	}

	private void LoadImage(int card_no)
	{
		m_CardNo = card_no;
		string resourcePath = Global.GetLImageUrl(card_no);
		obj_load_no = Global.assetBundleManager.Load(resourcePath);

		m_Objects = Global.assetBundleManager.Get(obj_load_no);

		m_Image.enabled = false;
		WaitIcon.Go ();

		AssetBundleLoadAuto asset_bundle_load = (AssetBundleLoadAuto)Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));

		System.Action<UnityEngine.Object> success = (asset) => {
			
			WaitIcon.Stop();

			// Every tween below waits this long before starting except the background fade, which
			// uses it as its duration instead.
			float delay = 0.2f;
			GameObject source1 = (GameObject)asset;
			UITexture source2 = source1.GetComponent<UITexture>();

			m_Image.mainTexture = source2.mainTexture;
			m_Image.enabled = true;
			
			m_Image.transform.localPosition = new Vector3(-236, 0.0f, 0.0f);
			m_Image.transform.localRotation = Quaternion.identity;
			m_Image.width = 568;
			m_Image.height = 640;

			//カードを移動
			Hashtable hashMove = iTween.Hash(
				"position", Vector3.zero,   
				"islocal", true,
				"easetype", iTween.EaseType.easeOutBack,
				"time", EffectTime,
				"delay", delay
				);
			iTween.MoveTo(m_Image.gameObject, hashMove);

			//カードを横向きに回転
			Hashtable hashRotate = iTween.Hash(
				"rotation", new Vector3(0f, 0f, 90), 
				"islocal", true,
				"easetype", iTween.EaseType.easeOutBack,
				"time", EffectTime,
				"delay", delay
				);
			// A 90-degree turn about z, so the 640-wide by 960-high end size set by the two value
			// tweens shows as a landscape card.
			iTween.RotateTo(m_Image.gameObject, hashRotate);

			//カードの縦に伸ばす
			Hashtable hashScaleY = iTween.Hash(
				"from", 568,
				"to", 640,
				"time", EffectTime,
				"onupdate", "SetWidth",
				"delay", delay
				);
			// iTween calls SetWidth and SetHeight by name on this object each update, so those
			// methods must keep their names and float parameter.
			iTween.ValueTo(gameObject, hashScaleY);

			//カードの横に伸ばす
			Hashtable hashScaleX = iTween.Hash(
				"from", 640,
				"to", 960,
				"time", EffectTime,
				"onupdate", "SetHeight",
				"delay", delay
				);

			iTween.ValueTo(gameObject, hashScaleX);

			//画像をフェードイン
			m_Image.alpha = 0.0f;
			TweenAlpha tween_alpha = TweenAlpha.Begin(m_Image.gameObject, EffectTime, 1.0f);
			tween_alpha.delay = delay;
			
			//戻るボタン表示
			m_ReturnButtonImage.alpha = 0.5f;
			TweenAlpha tween_alpha_return = TweenAlpha.Begin(m_ReturnButtonImage.gameObject, EffectTime, 1.0f);
			tween_alpha_return.delay = delay;

			//情報プレート表示
			m_InfoPlateFrame.alpha = 0.0f;
			TweenAlpha tween_alpha_plate = TweenAlpha.Begin(m_InfoPlateFrame.gameObject, EffectTime, 1.0f);
			tween_alpha_plate.delay = delay;

			//BG表示
			m_BG.alpha = 0.0f;
			TweenAlpha tween_bg= TweenAlpha.Begin(m_BG.gameObject, delay, 1.0f);


		};
		System.Action error = () => {
			WaitIcon.Stop();
			// The retry reloads the same card through the stored m_CardNo.
			PopupError.Open(m_Objects, () => {
				LoadImage(m_CardNo);
			});
			m_Objects = null;
		};
		// m_Objects now holds what LoadStart returns rather than the manager entry, which is
		// released on the next line.
		m_Objects = asset_bundle_load.LoadStart(resourcePath, success, error);
		Global.assetBundleManager.Unload(obj_load_no);
	}
	
	private void SetWidth(float w)
	{
		m_Image.width = (int)w;
	}

	private void SetHeight(float h)
	{
		m_Image.height = (int)h;
	}


	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () {
		m_CloseButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_InfoPlate.gameObject.SetActive(false);
			m_ReturnButton.gameObject.SetActive(false);
		};

		m_BlockCollider.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_InfoPlate.gameObject.SetActive(true);
			m_ReturnButton.gameObject.SetActive(true);
		};

		m_ReturnButton.m_Action = () => {
			Resources.UnloadUnusedAssets();
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			close();
		};

		// Starts hidden; _Open activates it.
		gameObject.SetActive(false);
	}


	public override void close()
	{
		m_Objects = null;
		base.close();
	}
}
