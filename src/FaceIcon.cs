/*
 * Shows a card face icon made of a background, a face texture, an element frame or a non-element
 * frame, and an army icon. Set and SetFrame choose which of these parts are visible from the card,
 * element and army numbers. LoadImage starts an asset bundle load for the card, and Update polls
 * it each frame. When the load finishes, Update either copies the texture into the face image or,
 * for card -2, adds a master icon as a child. The load handle and result are kept in obj_load_no
 * and m_Objects, and Release and OnDestroy unload them.
 */
using UnityEngine;

/**
 * @brief 顔アイコン表示・作成
 * プレハブで配置・削除するかこのクラスで生成・破棄する
 * 他クラスからの呼び出し想定じゃなくて、基本MonoBehaviour Editor からHierarchy内のプレハブから差し替え
 */
public class FaceIcon : MonoBehaviour
{
	/** @brief プレハブのパス */
	public const string PrefabPath = "OnRom/MyPage/FaceIcon";
    /// <summary>
    /// Card number that LoadImage maps to the leader image path instead of a card image URL.
    /// </summary>
    private const int GAMEMASTER = -2;

	[SerializeField] private UITexture	m_FaceImage;			//!< 顔画像
	[SerializeField] private UISprite	m_FaceFrame;			//!< 属性枠フレーム
    [SerializeField] private UISprite   m_NonElementFrame;      //!< 非属性枠フレーム
	[SerializeField] private UISprite	m_BG;					//!< 背景
	[SerializeField] private UISprite	m_ArmyIcon;				//!< 軍アイコン
	[SerializeField] private UIButtonScale m_ButtonScale;		//!< UIButtonScale
	[SerializeField] private BoxCollider m_Collider;			//!< BoxCollider
	[SerializeField] private OnClickCallAction	m_Click;		//!< クリックしたときの動作を登録
	[SerializeField] private UIWidget   m_Widget;				//!< UI表示するかどうか
    /// <summary>
    /// Created once by Update for card -2; after that, Set and SetFrame only show or hide it.
    /// </summary>
    private GameObject  m_MasterIcon = null;
	private bool m_IsFaceImageDone = false;	//< Load済みか
	/// <summary>
	/// Remembered so that Load and the error retry reload the same card.
	/// </summary>
	private int  m_CardNo = 0;
    /// <summary>ゲームのレベルアップ等で使用</summary>
    public static FaceIcon GetInstance(Transform parent)
    {
        FaceIcon prefab = Resources.Load<FaceIcon>(PrefabPath);
        // The prefab is loaded from Resources on each call; SetParent with false keeps the
        // prefab's local position, rotation and scale under the new parent.
        FaceIcon obj    = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as FaceIcon;
        if (parent != null)
        {
            obj.transform.SetParent(parent, false);
        }
        return obj;
    }
    // フェイスアイコンのdepthプロパティ
	private int _depth;
	public int m_Depth
	{
		get
		{
			return _depth;
		}
		set
		{
            // Setting the value it already has does nothing, so assigning 0 to a new icon leaves
            // the widget depths alone. Setting 10 puts the background at 10, the face at 11, both
            // frames at 12 and the army icon at 13.
            if (_depth != value)
            {
                _depth = value;
                m_BG.depth = _depth;
                m_FaceImage.depth = _depth + 1;
                m_FaceFrame.depth = _depth + 2;
                if (m_NonElementFrame != null) {
                    m_NonElementFrame.depth = _depth + 2;
                }
                m_ArmyIcon.depth = _depth + 3;
            }
		}
	}
	
	public System.Action Click {
        private get { return m_Click.m_Action; }
        // Assigning an action also turns button scaling on or off, so there is press feedback only
        // when something will run.
        set { m_Click.m_Action = value; SetButtonScaleEnabled(); }
    }
	public bool IsFaceImageDone {
        get { return m_IsFaceImageDone; }
    }

	/**
	 * @brief フェイス枠だけ表示する
	 * 一時的に使うために表示のみ
	 */
	public void SetFrame(int card_no, int element_type, int army_type)
	{
		m_CardNo = card_no;
		// Card -1 or 0 means an empty slot, which shows only the background. Any other card shows
		// its frame and army icon, but the face is not loaded until Load is called.
		if(card_no == -1 || card_no == 0)
		{
			m_BG.enabled			= true;
			m_FaceImage.mainTexture		= null;	
			m_FaceFrame.enabled			= false;
			m_ArmyIcon.enabled			= false;
			m_FaceImage.enabled			= false;
			m_IsFaceImageDone		= false;
			m_Widget.enabled		= false;
            // m_NonElementFrame may be unassigned, so it is checked as elsewhere.
            if (m_NonElementFrame != null) {
                m_NonElementFrame.enabled = false;
            }
		}
		else
		{
			m_BG.enabled			= true;
			m_FaceFrame.spriteName	= MyPageData.GetElementFaceFrameName(element_type);
			m_FaceFrame.enabled		= true;
			m_ArmyIcon.spriteName	= MyPageData.GetArmyIconName(army_type);
			m_ArmyIcon.enabled		= true;
			m_FaceImage.enabled			= false;
			m_IsFaceImageDone		= false;
			m_Widget.enabled		= true;
            if (m_NonElementFrame != null) {
                m_NonElementFrame.enabled = false;
            }
		}
        if (m_MasterIcon != null) m_MasterIcon.gameObject.SetActive(false);
        SetButtonScaleEnabled();
	}
	public void Load()
	{
		// Load does nothing if a face is already shown; otherwise it loads the card stored by
		// SetFrame.
		if(m_FaceImage.enabled) {
            return;
        }
		LoadImage(m_CardNo);
	}
	/**
	 * @brief フェイスアイコン設定
	 * @param[in] card_no カードNo 0でフレーム表示にする
	 * @param[in] element_type 属性タイプ. 0 〜 5 ※EnumElementType.cs 参照
	 * @param[in] army_type 陣営タイプ -1で非表示
	 */
	public void Set(int card_no, int element_type, int army_type)
	{
        if (m_MasterIcon != null) m_MasterIcon.gameObject.SetActive(false);
        SetButtonScaleEnabled();
        if (m_NonElementFrame != null) {
            m_NonElementFrame.enabled = false;
        }
        if (card_no == -1 || card_no == 0)
		{
			m_BG.enabled			= true;
			m_FaceImage.mainTexture		= null;
			m_FaceImage.enabled			= false;
			m_FaceFrame.enabled			= false;
			m_ArmyIcon.enabled			= false;
			m_IsFaceImageDone		= false;
            m_Widget.enabled = false;
		}
		else if(card_no == -2)
		{
			// The leader bundle is loaded only when no master icon exists yet; later calls just
			// reactivate the one already built.
			if(m_MasterIcon == null)
			{
				m_BG.enabled = true;
                m_FaceImage.enabled = false;
				m_FaceFrame.enabled = false;
				m_ArmyIcon.enabled  = false;
				m_IsFaceImageDone   = false;
                m_Widget.enabled = false;
				LoadImage(card_no);
			}
			else
			{
                m_MasterIcon.gameObject.SetActive(true);
			}
		}
		else
		{
            // 属性
            if (element_type == -1) {
                if (m_NonElementFrame != null) {
                    m_NonElementFrame.enabled = true;
                }
                // Element -1 uses the non-element frame in place of the element frame.
                m_FaceFrame.enabled = false;
            } else {
                m_FaceFrame.enabled = true;
                m_FaceFrame.spriteName	= MyPageData.GetElementFaceFrameName(element_type);
            }
            // 陣営
            if (army_type == -1) {
                m_ArmyIcon.enabled = false;
            } else {
                m_ArmyIcon.enabled = true;
                m_ArmyIcon.spriteName = MyPageData.GetArmyIconName(army_type);
            }

			m_BG.enabled			= true;
			m_FaceImage.enabled			= false;
			m_IsFaceImageDone		= false;
            // The widget stays hidden until Update has applied the loaded texture.
            m_Widget.enabled = false;
			LoadImage(card_no);
		}
    }
	public void Set(LitJson.CalreTo.UserDetailCardContainer param)
	{
		Set(param.cardno, param.elementType, param.army_type);
	}

	void LoadImage(int card_no)
    {
		m_CardNo = card_no;
		string url;
		if(card_no == -2)
		{
			url = "Common/tx_c_icon_master"; // リーダー用画像.
		}
		else
		{
			url = Global.GetSImageUrl(card_no);
		}
		// A load that has not finished is unloaded first, so only one load handle is ever kept in
		// obj_load_no.
		if(m_Objects != null && !m_Objects.isDone)
			Global.assetBundleManager.Unload(obj_load_no);
		obj_load_no	= Global.assetBundleManager.Load(url, null, true, false);
		m_Objects  = Global.assetBundleManager.Get(obj_load_no);
		// Calling Update right away applies the result in this same call if the load is already
		// done, instead of waiting a frame.
		Update();
	}
    public void Release()
    {
		m_BG.enabled		= true;
		m_FaceImage.enabled			= false;
		m_FaceImage.mainTexture		= null;
		if(m_Objects != null)
        	Global.assetBundleManager.Unload(obj_load_no);
		m_Objects		= null;
		m_IsFaceImageDone	= false;
        m_Widget.enabled = false;
    }		
	public void SetCollider(bool enabled) {
        m_Collider.enabled = enabled;
	}

    private void SetButtonScaleEnabled() {
        // Button scaling is on only while a click action is set.
        m_ButtonScale.enabled = !(this.m_Click.m_Action == null);
    }

	//--------------------------------------------------//

	// アセットバンドル読み込み用
	private int obj_load_no = Global.LoadInitialValue;

	private AssetBundleObjects m_Objects	= null;	

	void OnDestroy() {
		if(	m_Objects != null) {
			Global.assetBundleManager.Unload(obj_load_no);
		}
	}

	void Awake()
	{
		m_FaceImage.depth		= m_Depth;
		m_FaceFrame.depth		= m_Depth + 1;
        if (m_NonElementFrame != null) {
            m_NonElementFrame.depth = m_Depth + 1;
        }
		m_ArmyIcon.depth		= m_Depth + 2;
	}
	// Update is called once per frame
    void Update()
    {
		if (m_Objects == null) {
            return;
        }

		if (m_Objects.isError) {
			// The popup's close callback retries the same card. m_Objects is cleared so the popup
			// opens once, not every frame.
			PopupError.Open(m_Objects, delegate(){
				// PopupErrorを閉じた時のコールバック
				LoadImage(m_CardNo);
				// リトライ
			});
			m_Objects = null;
            return;
        }
		if (!m_Objects.isDone) {
			return;
		}
		// These guards make sure a finished load is applied only once.
		if(m_FaceImage.enabled) {
            return;
        }
		if (m_IsFaceImageDone) {
            return;
        }
		// マスター画像
		if(m_CardNo == GAMEMASTER) {
			GameObject icon_obj = (GameObject)m_Objects.Object[0].asset;
			Global.assetBundleManager.Unload(obj_load_no);

			// The master icon is added as a child at the local origin with scale one and a fixed
			// depth of 5. m_Objects is kept, so later frames stop at the m_IsFaceImageDone check.
			m_MasterIcon = (GameObject)Instantiate(icon_obj);
			m_MasterIcon.GetComponent<UITexture>().depth = 5;
			m_MasterIcon.transform.parent = transform;
			m_MasterIcon.transform.localScale = Vector3.one;
			m_MasterIcon.transform.localPosition = Vector3.zero;
			m_MasterIcon.gameObject.SetActive(true);
			m_IsFaceImageDone = true;
		}else{
			GameObject icon_obj = (GameObject)m_Objects.Object[0].asset;
			Global.assetBundleManager.Unload(obj_load_no);
			
			UITexture ref_texture = icon_obj.GetComponent<UITexture>();
			if(ref_texture == null) {
				return;
			}
			// The texture is copied from the bundle's prefab, and the background is hidden behind
			// the now visible face.
			m_FaceImage.mainTexture		= ref_texture.mainTexture;
			m_FaceImage.enabled			= true;
			m_Objects					= null;
			
			m_BG.enabled				= false;
			m_IsFaceImageDone			= true;
			m_Widget.enabled			= true;
		}    
	}
}
