/*
 * Shows a web page in a native web view, either inside a popup or across the whole screen in full
 * mode. Callers build an InitialState with its chained setters and pass it to Opening. Opening
 * replaces any earlier web view, loads the URL, sizes the view from the popup widget or to the
 * full screen, and moves the state to WAIT. Messages from the page are routed in Opening's
 * callback. Close runs the close action and the full-mode end action, then destroys the web view
 * and this popup.
 */
using UnityEngine;

public class WebViewPopup : PopupBase 
{

	#region Public/Serialize Member Variable

	/** タイトルLabel */
	[SerializeField]
	private UILabel MyTitleLabel;
	/** WebViewBasePrefabWidget */
	[SerializeField]
	private UIWidget MyWebViewWidget;
	/** ポップアップ枠 */
	[SerializeField]
	private GameObject MyPupupWindow;
	/** トップへ戻る ボタン */
	[SerializeField]
	private GameObject MyTopButton;

	/** WebView */
	private WebViewObject MyWebViewObject;
	/** 初期化情報のマージン一時保存領域 */
	public struct Margin
	{
		/// <summary>
		/// Pixel gaps between the web view and each screen edge, as produced by Calculation.
		/// </summary>
		public int top;
		public int bottom;
		public int left;
		public int right;
	};
	
	/** ステート管理 */
	private enum STATE { INIT, WAIT, END };
	/// <summary>
	/// Stays INIT until Opening sets WAIT, and the close button sets END.
	/// </summary>
	private STATE MyState;

	/** 
	 * ポップアップ初期情報 
	 * */
	public InitialState MyInitialState;
	public class InitialState
	{
		/** タイトル */
		public string MyTitle = string.Empty;
		/** WebViewで読み込むURL */
		public string MyURL = string.Empty;
		/** 可視状況 */
		public bool MyVisible = true;
		/** 閉じられるときに投げるアクション */
		public System.Action MyCloseAction;
		/** Widgetから送られるデータを受け取るアクション（統計を取るための）*/
		public System.Action<string> MyReceiverAction;
		/** 閉じるボタン情報 */
		public CloseButtonInfo MyCloseButtonInfo;
		/** フルモードか？ */
		public bool MyFullMode = false;
		/** フル画面モード時に呼び出されるアクション */
		public FullModeAction MyFullModeAction;
		/** トップへ戻るボタンを付けるか */
		public bool MyTopButton = false;
		/** WebViewのDestoroyをさせないフラグ (NOTICEページ用) */
		public bool MyDontDestroy = false;

		/** 閉じるボタン情報 */
		public class CloseButtonInfo
		{
			public int x;
			public int y;
			public int rot;
			public CloseButtonInfo(int x, int y, int rot = 0)
			{
				this.x = x;
				this.y = y;
				this.rot = rot;
			}
		}
		/** フルスクリーンモード開始/終了 呼び出し用のデリゲートインスタンスクラス */
		public class FullModeAction
		{
			public System.Action MyStart;
			public System.Action MyEnd;
			public FullModeAction(System.Action st, System.Action ed)
			{
				MyStart = st;
				MyEnd = ed;
			}
		};

		/**
		 * 設定入力補助メソッド
		 * */
		public InitialState Set(string a, string b, System.Action c)
		{
			// Set overwrites the title, URL and close action, so it should come first in a chain.
			// Calling SetChangeURL afterwards drops the parameters added here.
			this.MyTitle = a;
			/** ID情報を付加してサーバーに送る処理 */
			if (PlayerPrefs.HasKey ("dispID"))
			{
				var dispID = PlayerPrefs.GetString ("dispID");
				// When a display ID is saved, its UTF-8 bytes are enciphered in place with
				// RC4Util.Cipher and Base64-encoded. The result is sent as the msk query
				// parameter, followed by the client version as nkj.
				byte[] byteID = System.Text.Encoding.UTF8.GetBytes (dispID);
				LitJson.CalreTo.RC4Util.Cipher (ref byteID, "CIPHER_KEY_PLACEHOLDER");
				dispID = System.Convert.ToBase64String (byteID);
				b = b + "?msk=" + dispID;
				b = b + "&nkj=" + dataContainer.ClientVer;
			}
			this.MyURL = b;
			this.MyCloseAction = c;
			return this;
		}
		public InitialState SetURLParameter(string parameter)
		{
			// The text is appended as is, so it must carry its own ? or & separator.
			this.MyURL += parameter;
			return this;
		}
		public InitialState SetChangeURL(string change_url)
		{
			this.MyURL = change_url;
			return this;
		}
		public InitialState SetReceiver(System.Action<string> act)
		{
			this.MyReceiverAction = act;
			return this;
		}
		public InitialState SetFullMode(CloseButtonInfo info)
		{
			this.MyCloseButtonInfo = info;
			this.MyFullMode = true;
			return this;
		}
		public InitialState SetFullModeAction(FullModeAction full)
		{
			this.MyFullModeAction = full;
			return this;
		}
		public InitialState SetTopButton()
		{
			this.MyTopButton = true;
			return this;
		}
		public InitialState SetInvisible()
		{
			this.MyVisible = false;
			return this;
		}
		public InitialState SetDontDestroy()
		{
			this.MyDontDestroy = true;
			return this;
		}
	};

	#endregion


	#region Private Member Method
	/**
	 * スクリーンサイズ計算メソッド
	 * */
	public Margin Calculation(float x, float y, float h, float w)
	{
		Margin margin;

		// Free space is the screen size minus the widget size scaled by MyScreenRateH, a rate that
		// is used for widths too. Example: height 1136, widget height 800, rate 1 and y 20 give
		// 336 free pixels, a top margin of 148 and a bottom margin of 188. So a positive y moves
		// the view up and a positive x moves it right.
		float screenH = (Screen.height - (h * GameData.MyScreenRateH));
		float screenW = (Screen.width - (w * GameData.MyScreenRateH));
		margin.top = (int)(screenH / 2) - (int)(y * GameData.MyScreenRateH);
		margin.bottom = (int)(screenH / 2) + (int)(y * GameData.MyScreenRateH);
		margin.left = (int)(screenW / 2) + (int)(x * GameData.MyScreenRateH);
		margin.right = (int)(screenW / 2) - (int)(x * GameData.MyScreenRateH);

		return margin;
	}

	/**
	 * 閉じるメソッド
	 * */
	public void Close()
	{
		// The close action is required, since it is invoked directly. It runs before the full-mode
		// end action and before the web view and popup are destroyed.
		MyInitialState.MyCloseAction();
		/** フルスクリーンモード終了メソッドがあるなら呼び出す */
		if (MyInitialState.MyFullMode && MyInitialState.MyFullModeAction != null && MyInitialState.MyFullModeAction.MyEnd != null)
		{
			MyInitialState.MyFullModeAction.MyEnd();
		}
		if (MyWebViewObject != null)
		{
			MyWebViewObject.SetVisibility(false);
			Object.Destroy(MyWebViewObject.gameObject);
		}
		Object.Destroy(gameObject);
	}

	/** 
	 * が”くんされたときのメソッド 
	 * */
	public void PressCall_Click(string code)
	{
		switch (code)
		{
			case "Button_Close":
				CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
				Close();
				MyState = STATE.END;
				break;
			case "Button_Top":
				CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
				if(MyWebViewObject != null) MyWebViewObject.LoadURL( MyInitialState.MyURL );
				break;
		}
	}
	
	/**
	 * クローム重ね合わせメソッド
	 * */
	public void Opening(InitialState initState)
	{
		MyInitialState = initState;

		// The label's current text serves as the format string, so a {0} in it becomes the title.
		MyTitleLabel.text = string.Format(MyTitleLabel.text, MyInitialState.MyTitle);
		GameData.DebugLog = string.Format("WebView LoadURL : {0}", MyInitialState.MyURL);

		// トップページへもどるボタンの有無
		MyTopButton.SetActive(MyInitialState.MyTopButton);

		/**　動的更新処理　*/
		if (MyWebViewObject != null)
		{
			// A second Opening, as from a FULL: message, replaces the old web view instead of
			// stacking a new one on top.
			MyWebViewObject.SetVisibility(false);
			Object.Destroy(MyWebViewObject.gameObject);
		}

		/**　完全隠蔽の場合は最初からポップアップ部分も隠しておく　*/
		if (!MyInitialState.MyVisible)
		{
			// In invisible mode the popup frame and the child named Collider are hidden too.
			MyPupupWindow.SetActive(false);
			GameObject collider = transform.FindChild("Collider").gameObject;
			collider.SetActive(false);
		}

		/**　WebView初期化処理　*/
		MyWebViewObject = new GameObject("WebViewByGree_Common").AddComponent<WebViewObject>();
		if (MyInitialState.MyDontDestroy)
		{
			DontDestroyOnLoad(MyWebViewObject);
		}
		MyWebViewObject.Init(
			(msg) =>
			{
				GameData.DebugLog = string.Format("WebView ReceiveMessage : {0}", msg);
				// Page messages are routed here. Close acts like the close button and FULL:
				// reopens this popup in full mode. Other http links open outside the app, and
				// anything else goes to the receiver action if one is set.
				switch (msg)
				{
					case "support@contact.example":
						ContactUsMail.Call();
						break;
					case "Close":
						PressCall_Click("Button_Close");
						break;
					default:
						if (msg.StartsWith("FULL:"))
						{
							CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
							// The rest of the message becomes the URL, prefixed with
							// dataContainer.InfoURL unless it starts with http, so FULL:news/1
							// opens InfoURL plus news/1. The close, receiver and full-mode actions
							// carry over, and the close button goes at x equal to 90% of the
							// screen width and y 60.
							var url = msg.Replace("FULL:", string.Empty);
							InitialState new_state = new InitialState();
							Opening(new_state
							        .Set("フルモード",
							     url.StartsWith("http") ? url : dataContainer.InfoURL + url,
							     MyInitialState.MyCloseAction
							    )
							        .SetReceiver(MyInitialState.MyReceiverAction)
							        .SetFullMode(new InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60, 0))
							        .SetFullModeAction(MyInitialState.MyFullModeAction)
							    );
						}
						else if (msg.StartsWith("http"))
						{
							CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
							Application.OpenURL(msg);
						}
						else
						{
							if (MyInitialState.MyReceiverAction != null)
							{
								MyInitialState.MyReceiverAction(msg);
							}
						}
						break;
				}
			}
		);
		MyWebViewObject.LoadURL( MyInitialState.MyURL );
		
		/** フルモードではない場合 */
		if (!MyInitialState.MyFullMode)
		{
			// Only the widget's offset and its direct parent's offset are summed to find the
			// view's centre for Calculation.
			Vector3 position = MyWebViewWidget.parent.transform.localPosition + MyWebViewWidget.transform.localPosition;
			var m = Calculation(position.x, position.y, MyWebViewWidget.height, MyWebViewWidget.width);
			Debug.Log(string.Format("{0}/{1}/{2}/{3}", MyWebViewWidget.parent.transform.localPosition.x, MyWebViewWidget.parent.transform.localPosition.y, position.x, position.y));
			MyWebViewObject.SetMargins(m.left, m.top, m.right, m.bottom);
		}
		/** フルモードだった場合 */
		else
		{
			/** ポップアップの表示はfalse */
			MyPupupWindow.SetActive(false);
			/** WebViewが全画面に表示されるように */
			MyWebViewObject.SetMargins(0,0,0,0);
			/** 閉じるボタン情報が設定されていたら */
			if (MyInitialState.MyCloseButtonInfo != null)
			{
				/** 右上にくるくる付ける */
				MyWebViewObject.SetCloseButton((float)Screen.height / (float)dataContainer.ScreenHeight, MyInitialState.MyCloseButtonInfo.x, MyInitialState.MyCloseButtonInfo.y, MyInitialState.MyCloseButtonInfo.rot);
			}
			/** フルスクリーンモードが設定されていたら */
			if (MyInitialState.MyFullModeAction != null)
			{
				/** フルスクリーンモード開始メソッドがあるなら呼び出す */
				if (MyInitialState.MyFullModeAction.MyStart != null) MyInitialState.MyFullModeAction.MyStart();
			}
		}

		// Visibility is applied last, after the margins and any full-mode start action. Setting
		// WAIT then enables the Escape handling in Update.
		MyWebViewObject.SetVisibility(MyInitialState.MyVisible);

		MyState = STATE.WAIT;
	}

	#endregion

	#region MonoBehavior Method
		
	/**
	 * 初期化メソッド
	 * */
	void Awake()
	{
		base.init();
	}
	
	/**
	 * 毎フレーム更新メソッド
	 * */
	void Update()
	{
		switch (MyState)
		{
			/**
			 * INIT
			 * */
			case STATE.INIT:
				break;
			// Escape closes the popup only in full mode, where the popup frame is hidden.
			case STATE.WAIT:
				/** Escキーが押された場合 フルモード時のみ動作 */
				if (Input.GetKeyUp(KeyCode.Escape) && MyInitialState.MyFullMode ) PressCall_Click("Button_Close");
				break;
			case STATE.END:
				break;
		}
	}
	#endregion
}
