/*
 * Shows a login-bonus stamp card for cycles of 3, 5, 7 or 14 days. SetState supplies the
 * collection and close callback before Start runs. Start picks the matching layout, fills the item
 * frames, sets past stamps, places a cursor on tomorrow's slot, and loads the background, title,
 * character and effect, using default paths when a path is empty. Opening reveals today's stamp.
 * FixedUpdate waits for that stamp animation to finish, then opens LoginBonusThanksPopup once. The
 * popup's OK callback enables the end collider, and clicking it closes the card once.
 */
using System;
using UnityEngine;
using LitJson.CalreTo;

public class LoginBonusPrefab : MonoBehaviour
{
	// ログインスタンプ種類
	public struct LoginBonusCollection
	{
		public int type;
		public LoginStampContainer[] container;
		public int day;
		public string msg1;
		public string msg2;
		public string limit;
		public string titlePath;
		public string bgPath;
		public string charPath;
		public string effPath;
		
		public LoginBonusCollection(int _type, LoginStampContainer[] _container, int _day, 
									string _msg1, string _msg2, string _limit, 
									string _titlePath, string _bgPath, string _charPath, string _effPath)
		{
			type = _type;
			container = _container;
			day = _day;
			msg1 = _msg1;
			msg2 = _msg2;
			limit = _limit;
			titlePath = _titlePath;
			bgPath = _bgPath;
			charPath = _charPath;
			effPath = _effPath;
		}
	}

	private const string TITLE_BEGINNER = "tx_t_login_title_bgn";
	private const string TITLE_LOGIN = "tx_t_login_title";

	[SerializeField]
	private AssetBundleLoadObject MyBGLoader;
	[SerializeField]
	private AssetBundleLoadUITexture MyTitleLoader;
	[SerializeField]
	private AssetBundleLoadUITexture MyCharactorLoader;
	[SerializeField]
	private AssetBundleLoadStoryChr MyStoryChrLoader;
	[SerializeField]
	private AssetBundleLoadObject MyEffectLoader;
	/// <summary>
	/// Shown in place of the loaded effect when effPath is empty.
	/// </summary>
	[SerializeField]
	private GameObject MyEffectDummy;

	[SerializeField]
	private GameObject MyItemFrameObject_3Day;
	[SerializeField]
	private GameObject MyItemFrameObject_5Day;
	[SerializeField]
	private GameObject MyItemFrameObject_7Day;
	[SerializeField]
	private GameObject MyItemFrameObject_14Day;
	[SerializeField]
	private PresentItemFrameBase_v2[] MyItemFrameBases_3Day;
	[SerializeField]
	private PresentItemFrameBase_v2[] MyItemFrameBases_5Day;
	[SerializeField]
	private PresentItemFrameBase_v2[] MyItemFrameBases_7Day;
	[SerializeField]
	private PresentItemFrameBase_v2[] MyItemFrameBases_14Day;

	[SerializeField]
	private UILabel MyMessageLabel;
	[SerializeField]
	private UILabel MyNextLabel;
	[SerializeField]
	private BoxCollider MyEndCollider;

	[SerializeField]
	private GameObject MyStampObject_3Day;
	[SerializeField]
	private GameObject MyStampObject_5Day;
	[SerializeField]
	private GameObject MyStampObject_7Day;
	[SerializeField]
	private GameObject MyStampObject_14Day;
	[SerializeField]
	private Animator[] MyStampAnimators_3Day;
	[SerializeField]
	private Animator[] MyStampAnimators_5Day;
	[SerializeField]
	private Animator[] MyStampAnimators_7Day;
	[SerializeField]
	private Animator[] MyStampAnimators_14Day;
	[SerializeField]
	private GameObject MyCursorObject;
	[SerializeField]
	private GameObject MyLoginBonusThanksPopupPrefab;
	[SerializeField]
	private GameObject MyLimitedFrameObject;
	[SerializeField]
	private UILabel MyLimitedDayLabel;

	LoginBonusCollection MyLoginBonusCollection;

	System.Action MyCloseAction;

	bool MyCloseFlg;

	string MyTitle;
	int MyDay;
	LoginStampContainer MyItemContainer;
	/// <summary>
	/// Set once the thanks popup has been opened, so FixedUpdate opens it only once.
	/// </summary>
	bool MyTanksFlg = false;

	/// <summary>
	/// Point at the arrays of the one layout chosen in Start. They stay null if Start has not run
	/// or returned early, and FixedUpdate checks for that.
	/// </summary>
	PresentItemFrameBase_v2[] MyItemFrameBases;
	Animator[] MyStampAnimators;
	GameObject MyLoginBonusThanksPopupObject;


	//
	// アニメーションを完全に読み終わったか
	//
	public bool isOpen
	{
		get
		{
			// A loader counts only while its GameObject is active, because Start deactivates
			// whichever character or effect loader is not used.
			if (MyBGLoader.gameObject.activeSelf && !MyBGLoader.isEnd)
				return false;
			if (MyTitleLoader.gameObject.activeSelf && !MyTitleLoader.isEnd)
				return false;
			if (MyCharactorLoader.gameObject.activeSelf && !MyCharactorLoader.isEnd)
				return false;
			if (MyStoryChrLoader.gameObject.activeSelf && !MyStoryChrLoader.isEnd)
				return false;
			if (MyEffectLoader.gameObject.activeSelf && !MyEffectLoader.isEnd)
				return false;

			return true;
		}
	}

	///
	/// MyPage からの受け渡し
	///
	public void SetState(LoginBonusCollection collection, System.Action act)
	{
		// Must happen before Start, which reads the collection and may call the close action.
		MyLoginBonusCollection = collection;
		MyCloseAction = act;
	}

	//
	// イベント受け取り
	//
	public void PressCall_Click(string code)
	{
		switch (code)
		{
			case "EndCollider":
				_CloseAction();
				break;

			default:
				break;
		}
	}

	public void Opening()
	{
		// Uses the cycle index computed in Start, so it must follow Start.
		MyStampAnimators[MyDay].gameObject.SetActive(true);
	}

	//
	// 画面を閉じるアクション
	//
	void _CloseAction()
	{
		if (!MyCloseFlg)
		{
			MyCloseAction();
			MyCloseFlg = true;
		}
	}

	//
	// ボタンを無効化
	//
	void Awake()
	{
		// Hides all four layouts so that only the one chosen in Start is visible.
		MyCloseFlg = false;
		MyEndCollider.gameObject.SetActive(false);
		MyNextLabel.gameObject.SetActive(false);

		MyTanksFlg = false;

		MyItemFrameObject_3Day.SetActive(false);
		MyItemFrameObject_5Day.SetActive(false);
		MyItemFrameObject_7Day.SetActive(false);
		MyItemFrameObject_14Day.SetActive(false);

		MyStampObject_3Day.SetActive(false);
		MyStampObject_5Day.SetActive(false);
		MyStampObject_7Day.SetActive(false);
		MyStampObject_14Day.SetActive(false);
	}

	//
	// スタート
	//
	void Start()
	{
		// For any day from 1 upward this gives the zero-based index within the cycle, wrapping
		// around when day is larger than the cycle length.
		MyDay = (MyLoginBonusCollection.day - 1) % Math.Max(MyLoginBonusCollection.container.Length, 1);

		// For a 7-day card on day 9, MyDay is (9-1)%7 = 1, the second slot. Any length other than
		// these four, including zero, calls the close callback and skips the rest of Start,
		// leaving MyStampAnimators null.
		switch (MyLoginBonusCollection.container.Length)
		{
			case 3:
				MyItemFrameObject_3Day.SetActive(true);
				MyStampObject_3Day.SetActive(true);
				MyItemFrameBases = MyItemFrameBases_3Day;
				MyStampAnimators = MyStampAnimators_3Day;
				break;
			case 5:
				MyItemFrameObject_5Day.SetActive(true);
				MyStampObject_5Day.SetActive(true);
				MyItemFrameBases = MyItemFrameBases_5Day;
				MyStampAnimators = MyStampAnimators_5Day;
				break;
			case 7:
				MyItemFrameObject_7Day.SetActive(true);
				MyStampObject_7Day.SetActive(true);
				MyItemFrameBases = MyItemFrameBases_7Day;
				MyStampAnimators = MyStampAnimators_7Day;
				break;
			case 14:
				MyItemFrameObject_14Day.SetActive(true);
				MyStampObject_14Day.SetActive(true);
				MyItemFrameBases = MyItemFrameBases_14Day;
				MyStampAnimators = MyStampAnimators_14Day;
				break;
			default:
				MyCloseAction();
				return;
		}

		// Title passed to the thanks popup.
		MyTitle = "プレゼント";
		MyMessageLabel.text = MyLoginBonusCollection.msg1;
		MyNextLabel.text = MyLoginBonusCollection.msg2;

		for (int i = 0; i < MyLoginBonusCollection.container.Length; ++i)
		{
			// Null entries are skipped, leaving that frame unset.
			if (MyLoginBonusCollection.container == null || MyLoginBonusCollection.container[i] == null)
				continue;

			// The layout's frame array must have at least container.Length elements.
			MyItemFrameBases[i].Set(MyLoginBonusCollection.container[i]);
		}

		for (int i = 0; i < MyLoginBonusCollection.container.Length; ++i)
		{
			// Earlier days keep their stamp visible with the animator disabled. Today's stamp and
			// later ones are hidden, and today's is revealed later by Opening.
			if (i < MyDay)
			{
				MyStampAnimators[i].enabled = false;
			}
			else if (i == MyDay)
			{
				MyStampAnimators[i].gameObject.SetActive(false);
			}
			else
			{
				MyStampAnimators[i].gameObject.SetActive(false);
			}
		}

		MyCursorObject.SetActive(false);
		// The cursor marks tomorrow's slot. On the last day of a cycle there is none, for example
		// MyDay 4 on a 5-day card, so it stays hidden.
		if (MyDay + 1 < MyLoginBonusCollection.container.Length)
		{
			// Moved under the grandparent of the next stamp and centred there.
			MyCursorObject.transform.parent = MyStampAnimators[MyDay + 1].transform.parent.transform.parent;
			MyCursorObject.transform.localPosition = Vector3.zero;

			switch (MyLoginBonusCollection.container.Length)
			{
				case 3:
				case 5:
				case 7:
					// 3-, 5- and 7-day layouts enlarge the cursor to 1.12, while the 14-day layout
					// keeps scale 1.
					MyCursorObject.transform.localScale = new Vector3(1.12f, 1.12f, 1f);
					break;
				case 14:
					MyCursorObject.transform.localScale = Vector3.one;
					break;
			}
		}

		// MyDay already lies within the cycle, so this indexes today's container.
		MyItemContainer = MyLoginBonusCollection.container[MyDay];

		// The limited-period frame appears only when a limit text is given.
		if (!string.IsNullOrEmpty(MyLoginBonusCollection.limit))
		{
			MyLimitedFrameObject.SetActive(true);
			MyLimitedDayLabel.text = MyLoginBonusCollection.limit;
		}
		else
		{
			MyLimitedFrameObject.SetActive(false);
			MyLimitedDayLabel.text = string.Empty;
		}

		if (!string.IsNullOrEmpty(MyLoginBonusCollection.bgPath))
		{
			MyBGLoader.Load(MyLoginBonusCollection.bgPath);
		}
		else
		{
			MyBGLoader.Load("BackGround/asset_c_bg0");
		}

		if (!string.IsNullOrEmpty(MyLoginBonusCollection.titlePath))
		{
			MyTitleLoader.Load(MyLoginBonusCollection.titlePath);
		}
		else
		{
            MyTitleLoader.Load("Campaign/tx_t_login_title");
		}

		// Exactly one character loader stays active. The other is deactivated so isOpen ignores
		// it.
		if (!string.IsNullOrEmpty(MyLoginBonusCollection.charPath))
		{
			MyCharactorLoader.Load(MyLoginBonusCollection.charPath);
			MyStoryChrLoader.gameObject.SetActive(false);
		}
		else
		{
			MyCharactorLoader.gameObject.SetActive(false);
			MyStoryChrLoader.Load("Story/Chr/chr001");
		}

		if (!string.IsNullOrEmpty(MyLoginBonusCollection.effPath))
		{
			MyEffectLoader.Load(MyLoginBonusCollection.effPath);
			MyEffectDummy.SetActive(false);
		}
		else
		{
			MyEffectLoader.gameObject.SetActive(false);
			MyEffectDummy.SetActive(true);
		}
	}

	void FixedUpdate()
	{
		// Waits until Start has chosen a layout and the popup has not yet been opened.
		if (MyStampAnimators != null && !MyTanksFlg)
		{
			// Fires once today's stamp animation in layer 0 has played through once, which is
			// normalizedTime 1.
			if (MyStampAnimators[MyDay].GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
			{
				// Kept so OnDestroy can destroy the popup if the card goes away first.
				MyLoginBonusThanksPopupObject = LoginBonusThanksPopup.Instance;

                // Passes the one-based login count as text and today's item. The callback runs
                // when the popup's OK is pressed.
                MyLoginBonusThanksPopupObject.GetComponent<LoginBonusThanksPopup>().Opening(new LoginBonusThanksPopup.InitialState().Set(MyTitle, MyLoginBonusCollection.day.ToString(), MyItemContainer, () => {
					MyEndCollider.gameObject.SetActive(true);
					// The cursor appears only when a next slot exists, the same test Start used
					// when placing it.
					if (MyDay + 1 < MyStampAnimators.Length)
						MyCursorObject.SetActive(true);
					MyMessageLabel.gameObject.SetActive(false);
					MyNextLabel.gameObject.SetActive(true);
					Destroy(MyLoginBonusThanksPopupObject);
				}));

				// Set right after opening so later frames do not open a second popup.
				MyTanksFlg = true;
			}
		}
	}

	void OnDestroy()
	{
		MyItemFrameBases = null;
		MyStampAnimators = null;
		MyLoginBonusThanksPopupPrefab = null;
		// Removes the popup if it is still open when the card is destroyed.
		Destroy(MyLoginBonusThanksPopupObject);
		MyLoginBonusThanksPopupObject = null;
	}
}
