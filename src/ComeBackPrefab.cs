/*
 * Shows a comeback login-stamp screen. On Start it loads a story character, reads the current
 * stamp day from dataContainer.FirstLoginData, shows stamps already earned, and fills the item
 * frames and labels for today, tomorrow and the seventh day. Animation events then call
 * FaceChange, AnimationGet and the CheckEnd methods. Once the day is at least 6 or 7, those
 * methods stop the root animator and enable the end collider. A click on that collider ("End")
 * runs the close action from SetState at most once.
 */
using UnityEngine;
using LitJson;

public class ComeBackPrefab : MonoBehaviour
{
	[SerializeField]
	private BoxCollider MyEndCollider;
	[SerializeField]
	private Animator animeRoot;
	[SerializeField]
	private Animator animeToday;
	[SerializeField]
	private Animator animeTommorow;
	[SerializeField]
	private Animator anime7day;
	[SerializeField]
	private AssetBundleLoadStoryChr MyStoryChr;
	[SerializeField]
	private PresentItemFrameBase_v2[] MyDayItem;
	[SerializeField]
	private PresentItemFrameBase_v2 MyTodayItem;
	[SerializeField]
	private PresentItemFrameBase_v2 MyTommorowItem;
	[SerializeField]
	private PresentItemFrameBase_v2 My7DayItem;
	[SerializeField]
	private Animator[] animeDayGet;
	[SerializeField]
	private UILabel labelToday;
	[SerializeField]
	private UILabel labelTommorow;
	[SerializeField]
	private UILabel label7day;

	/// <summary>
	/// One-based stamp day set in Start, so day 3 uses index 2 of the stamp arrays for today.
	/// </summary>
	int MyNumDay;

	System.Action MyCloseAction;

	/// <summary>
	/// Set after the first close, so later "End" clicks do not call MyCloseAction again.
	/// </summary>
	bool MyCloseFlg;

	public bool isOpen
	{
		get
		{
			if (!MyStoryChr.isEnd)
			{
				return false;
			}
			return true;
		}
	}
	public void SetState(System.Action act)
	{
		MyCloseAction = act;
	}

	// イベント受け取り
	public void PressCall_Click(string code)
	{
		switch (code)
		{
			case "End":
				_CloseAction();
				break;

			default:
				break;
		}
	}

	// アニメ中の処理
	// 表情
	public void FaceChange()
	{
		MyStoryChr.hasFaceNo = 1;
	}

	// 印スタンプ
	public void AnimationGet()
	{
		// Converts the one-based day to today's stamp slot, then shows that stamp and starts its
		// animator. It relies on Start having set MyNumDay.
		animeDayGet[MyNumDay - 1].gameObject.SetActive(true);
		animeDayGet[MyNumDay - 1].enabled = true;
	}

	// 7日目以降終了
	public void CheckEnd_7day()
	{
		// On day 7 Start filled neither the tomorrow nor the seventh-day panel, so both animators
		// are hidden before the end collider appears.
		if (MyNumDay >= 7)
		{
			animeRoot.enabled = false;
			animeTommorow.gameObject.SetActive(false);
			animeTommorow.enabled = false;
			anime7day.gameObject.SetActive(false);
			anime7day.enabled = false;
			CallEnd();
		}
	}

	// 6日目終了
	public void CheckEnd_6day()
	{
		// On day 6, tomorrow already is the seventh day, so only the seventh-day panel is hidden.
		if (MyNumDay >= 6)
		{
			animeRoot.enabled = false;
			anime7day.gameObject.SetActive(false);
			anime7day.enabled = false;
			CallEnd();
		}
	}

	// 終了判定を出す
	public void CallEnd()
	{
		MyEndCollider.gameObject.SetActive(true);
	}

	// 画面を閉じるアクション
	void _CloseAction()
	{
		if (!MyCloseFlg)
		{
			// MyCloseAction must have been supplied through SetState before the end collider is
			// clicked.
			MyCloseAction();
			MyCloseFlg = true;
		}
	}

	// ボタンを無効化
	void Awake()
	{
		// Hides every stamp and the end collider so that Start can re-show only the days already
		// earned.
		for (int i = 0; i < animeDayGet.Length; i++)
		{
			animeDayGet[i].gameObject.SetActive(false);
			animeDayGet[i].enabled = false;
		}
		MyEndCollider.gameObject.SetActive(false);
	}

	// スタート
	void Start()
	{
		// キャラ
		MyStoryChr.Load("Story/Chr/chr001");

		// 今日のログインスタンプ
		MyNumDay = dataContainer.FirstLoginData.cb_login_stamp_day;

		// スタンプアイコン
		for (int i = 0; i < MyNumDay - 1; i++)
		{
			// For day 4 this shows slots 0 to 2 as static stamps with their animators off. Today's
			// slot is left for AnimationGet.
			animeDayGet[i].gameObject.SetActive(true);
			animeDayGet[i].enabled = false;
		}

		// 本日分以降
		for (int i = 0; i < MyDayItem.Length; i++)
		{
			// cb_login_stamp needs at least MyDayItem.Length entries.
			MyDayItem[i].Set(dataContainer.FirstLoginData.cb_login_stamp[i]);
		}

		// 今日
		MyTodayItem.Set(dataContainer.FirstLoginData.cb_login_stamp[MyNumDay - 1]);
		// cb_login_msg1 is a format string whose {0} receives today's item name.
		labelToday.text = string.Format(dataContainer.FirstLoginData.cb_login_msg1, dataContainer.FirstLoginData.cb_login_stamp[MyNumDay - 1].name);

		// 明日
		if (MyNumDay < 7)
		{
			// The one-based day used as a zero-based index is tomorrow's entry, so day 3 reads
			// index 3, the fourth day.
			MyTommorowItem.Set(dataContainer.FirstLoginData.cb_login_stamp[MyNumDay]);
			labelTommorow.text = string.Format(dataContainer.FirstLoginData.cb_login_msg2, dataContainer.FirstLoginData.cb_login_stamp[MyNumDay].name);
		}

		// 7日後
		if (MyNumDay < 6)
		{
			// Index 6 is the seventh and final entry of the cycle.
			My7DayItem.Set(dataContainer.FirstLoginData.cb_login_stamp[6]);
			label7day.text = string.Format(dataContainer.FirstLoginData.cb_login_msg3, dataContainer.FirstLoginData.cb_login_stamp[6].name);
		}
	}
}
