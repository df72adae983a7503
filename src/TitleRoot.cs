/*
 * Drives the title screen: on start it checks a maintenance feed, then shows the title, waits for
 * a tap, logs in and moves to the "DataCheck" scene. Awake prepares the persistent device UUID and
 * saved volumes, and Start launches the _Maintenance coroutine. Update then runs the STATE
 * machine, which waits on MyMaintenanceFlg, on the client check and on ServerConnect finishing. An
 * account takeover branch (CONNECT, CONNECT_WAIT) starts from the ID popup and returns to INIT.
 * MyBackKeyAction records what Escape does next, and Update only acts on it in INIT_WAIT.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class TitleRoot : MonoBehaviour
{
	// サーバーコネクト
	[SerializeField] ServerConnect MyServerConnect;
	
	// タッチイベント
	[SerializeField] OnEventSendMessage MyTouchScreenOnEvent;

	// ID表示ラベル
	[SerializeField] UILabel MyIDLabel;
	
	// 全体表示オブジェクト
	[SerializeField] GameObject MyALLObject;

	// ボタン全体
	[SerializeField] GameObject MyButtonsObject;

	// タッチスクリーン表示オブジェクト
	[SerializeField] GameObject MyTouchScreenStartObject;

	// タイトルアニメーション表示オブジェクト
	[SerializeField] GameObject MyTitleAnimationStartObject;

	// ゲームサービスボタン
	[SerializeField] GameObject MyGameServiceButtonObject;
	[SerializeField] UISprite MyGameServiceButtonSprite;

	// 状態
	private enum STATE
	{
		/// <summary>
		/// MAINTENANCE is the starting state; Update stays here until _Maintenance sets
		/// MyMaintenanceFlg.
		/// </summary>
		MAINTENANCE,
		INIT,
		INIT_WAIT,
		LOGIN,
		LOGIN_WAIT,
		END,
		NEXT_SCENE,

		/// <summary>
		/// The takeover states are entered only from the ID popup's confirm button, and on
		/// completion Update goes back to INIT rather than END.
		/// </summary>
		CONNECT,
		CONNECT_WAIT,
	}

	// 戻るボタンのアクション
	private enum BACKKEY_ACTION
	{
		/// <summary>
		/// Update calls BackKeyAction only in INIT_WAIT, so these values matter only there and
		/// Escape is ignored in every other state.
		/// </summary>
		NONE,
		WAIT,
		WEBVIEW_CLOSE,
		POPUP_CLOSE,
		ALERT_CLOSE,
	}

	void Awake()
	{
		// 各種ゲーム上の設定値をリフレッシュ
		dataContainer.GameVariableInit();
		
		// ターゲットフレームレート設定
		Application.targetFrameRate = Global.DefaultFPS;
		
		// 非表示
		Global.SetActiveCompletion( MyALLObject, false );
		
		// 背景暗くしような
		FadeManager.Instance.Set( FadeManager.FadeColor.BLACK );
		FadeManager.Instance.Wait( false );
		
		// ローディングダイアログ閉じ忘れ防止
		LoadingIcon.Instance.OFF( null );

		// UUIDのセット
		if( !PlayerPrefs.HasKey( "UUID" ) )
		{
			// The UUID is generated only on first launch and saved, so later launches reuse the
			// same device info.
			Guid uuid = Guid.NewGuid();
			string uuidText = uuid.ToString();
			PlayerPrefs.SetString( "UUID", uuidText );
			PlayerPrefs.Save();
		}
		dataContainer.Deviceinfo = PlayerPrefs.GetString( "UUID" );
		dataContainer.RootPath = Application.persistentDataPath;
		
		// BGM,SEボリュームを保存値からセット
		if( PlayerPrefs.HasKey( "BGMVol" ) ) { MyPageData.m_BGMVolume = PlayerPrefs.GetFloat( "BGMVol" ); }
		if( PlayerPrefs.HasKey( "SEVol" ) ) { MyPageData.m_SEVolume = PlayerPrefs.GetFloat( "SEVol" ); }
		if( PlayerPrefs.HasKey( "VoiceVol" ) ) { MyPageData.m_VoiceVolume = PlayerPrefs.GetFloat( "VoiceVol" ); }

		// ログイン後にお知らせ表示するように設定
		MyPageData.m_LoginAfterNews = true;
		
		// Touch input stays off until the INIT state enables it after the client check passes.
		MyTouchScreenOnEvent.enabled = false;
	}

	void Start()
	{
		FadeManager.Instance.Wait( false );
		// With no saved dispID the label is left blank instead of showing "ID: ".
		MyIDLabel.text = PlayerPrefs.HasKey( "dispID" ) ? "ID: " + PlayerPrefs.GetString( "dispID" ) : string.Empty;
		
		// The state and flag are set before the coroutine starts, because Update polls the flag
		// from the first frame.
		MyState = STATE.MAINTENANCE;
		MyMaintenanceFlg = false;
		StartCoroutine( "_Maintenance" );

		MyBackKeyAction = BACKKEY_ACTION.NONE;
	}

	// タッチによる処理チェック
	public void Touch_Start()
	{
        // Only INIT_WAIT accepts the tap, so taps after the switch to LOGIN are ignored and login
        // starts once.
        if( MyState == STATE.INIT_WAIT )
        {
			MyServerConnect.titleCall = CommonAudio.PlayVOICE( CommonAudio.VOICE.TITLE_CALL );
			MyState = STATE.LOGIN;
        }
	}

	// ボタンActiveに基づいた処理をおこなう
	public void PressCall_Click( string code )
	{
		// Codes that match no case do nothing.
		switch( code )
		{
		// 背景
		case "TitleBG":
			Touch_Start();
			break;

		// 利用規約ボタン
		case "AgreementButton":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			// The close callback resets the back key to WAIT, so closing the web view by its own
			// control also restores the exit-window toggle.
			MyWebViewObject = Global.CreateWebViewObject();
			MyWebViewObject.GetComponent<WebViewPopup>().Opening(new WebViewPopup.InitialState().Set(
				"利用規約", 
				dataContainer.InfoURL+"webview_html/rules.html", 
				()=>{ MyBackKeyAction = BACKKEY_ACTION.WAIT; }));
			MyBackKeyAction = BACKKEY_ACTION.WEBVIEW_CLOSE;
			break;

		// ヘルプボタン
		case "ContactUsButton":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			MyWebViewObject = Global.CreateWebViewObject();
			MyWebViewObject.GetComponent<WebViewPopup>().Opening(new WebViewPopup.InitialState().Set(
				"ヘルプ", 
				dataContainer.InfoURL+"cms/help/12.php", 
				()=>{ MyBackKeyAction = BACKKEY_ACTION.WAIT; }));
			MyBackKeyAction = BACKKEY_ACTION.WEBVIEW_CLOSE;
			break;

		// キャッシュクリア
		case "CacheClearButton":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			CreateClearWindow();
			break;

		// 引き継ぎボタン
		case "IDConnectButton":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			// Confirmation takes two steps: OK on the ID popup opens a yes/no message, and only
			// Yes passes the id and password to ServerConnect and sets CONNECT, which Update
			// handles on its next frame.
			MyPopupIDWindow = new PopupIdConnect.Builder()
				.setOnOk( (PopupIdConnect x) =>
				{
					new PopupMessage.Builder()
						.setText( "本当に引き継いでもよろしいですか？" )
						.addButton( PopupButton.typeNo, null )
						.addButton( PopupButton.typeYes, (PopupMessage x2) =>
						{
							x2.close();
							x.delayClose();
							MyServerConnect.SetConnectID( x.id, x.pass );
							MyState = STATE.CONNECT;
						})
						.open();
				})
				.open();
			MyBackKeyAction = BACKKEY_ACTION.POPUP_CLOSE;
			break;

		// Google Game Service ボタン
		case "GameServiceButton":
			NativeGameService.GetInstance.ConnectAction();
			break;
		}
	}
	
	/// <summary>
	/// The download deadline moves forward whenever progress changes, so only a stalled transfer
	/// times out; e.g. with WWW_TIMEOUT 10 and progress rising at 3 s, the deadline becomes 13 s.
	/// </summary>
	IEnumerator _Maintenance()
	{
		// The tick count gives each request a different query string.
		using (WWW www = new WWW(dataContainer.ServerAddress("http://www.game.example/mainte/metaInfo.json?day=" + System.DateTime.Now.Ticks.ToString())))
		{
			float exitTime = Time.realtimeSinceStartup + dataContainer.WWW_TIMEOUT;
			float progress = 0f;
			do
			{
				if (progress != www.progress)
				{
					progress = www.progress;
					exitTime = Time.realtimeSinceStartup + dataContainer.WWW_TIMEOUT;
					Debug.Log(string.Format("MENTENANCE : {0}%", progress));
				}
				yield return null;
			}
			while (!www.isDone && Time.realtimeSinceStartup < exitTime);
			
			// On timeout or error the parsing, URL setup and maintenance redirect are skipped, but
			// the flag below is still set and the title proceeds.
			if (www.isDone && string.IsNullOrEmpty(www.error))
			{
				string state = "0";
				
				// 始めの文字が配列になっていないとエラー扱いになるため、リストタイプにして読み込む
				IList familyList;
				// A body that is a single object is wrapped in brackets so it parses as a
				// one-element list.
				if (www.text.StartsWith("["))
				{
					familyList = Json.Deserialize(www.text) as IList;
				}
				else
				{
					familyList = Json.Deserialize("[" + www.text + "]") as IList;
				}
				
				// A body that is empty or not JSON reads as an empty list: no maintenance.
				foreach (IDictionary person in familyList ?? new ArrayList())
				{
					// Each entry overwrites state, so the last one wins; an entry missing either
					// key sets "1". For example [{"maintenance":0,"message":"x"}] gives "0" and
					// the title continues.
					if (person.Contains("maintenance") && person.Contains("message"))
					{
						state = person["maintenance"].ToString();
						// A literal backslash-n in the message becomes a real line break.
						Global.MaintenaceMessage = person["message"].ToString().Replace("\\n","\n");
					}
					else
					{
						state = "1";
						Global.MaintenaceMessage = string.Empty;
					}
				}

				dataContainer.serverUrl = dataContainer.ServerAddress("http://cdn.game.example/summonroad_data/AssetBundle/android/");
				dataContainer.XUIResourceURL = dataContainer.ServerAddress("http://cdn.game.example");
				
				// Any value other than exactly "0" sends the player to the Maintenance scene.
				if( state.CompareTo( "0" ) != 0 )
				{
					Application.LoadLevel( "Maintenance" );
				}
			}
		}
		
		MyMaintenanceFlg = true;
	}
	
	
	void BackKeyAction()
	{
		switch( MyBackKeyAction )
		{
		case BACKKEY_ACTION.NONE:
			break;
		
		// While waiting, Escape toggles the exit window open or closed.
		case BACKKEY_ACTION.WAIT:
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			if( ApplicationExitWindow.isActive() == false )
			{
				ApplicationExitWindow.Open();
			}
			else
			{
				ApplicationExitWindow.Close();
			}
			break;
		
		case BACKKEY_ACTION.WEBVIEW_CLOSE:
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			// The web view is closed here, then Escape returns to toggling the exit window.
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
			MyBackKeyAction = BACKKEY_ACTION.WAIT;
			break;
		
		case BACKKEY_ACTION.POPUP_CLOSE:
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			PopupStackable.closeStack( MyPopupIDWindow );
			MyBackKeyAction = BACKKEY_ACTION.WAIT;
			break;
			
		case BACKKEY_ACTION.ALERT_CLOSE:
			// The cache alert resets the state itself through its buttons' _close callback.
			break;
		}
	}
	
	void CreateClearWindow()
	{
		string message = "キャッシュを削除しますか？\n削除するとディスク残容量が増える場合や、\nゲーム進行不能の問題が解消される場合があります\n削除後はコンテンツの再ダウンロードが発生します";
		// _close is shared by the No button and by the OK after cleaning, so every way out of the
		// dialog restores WAIT.
		System.Action _close = () =>
		{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			MyBackKeyAction = BACKKEY_ACTION.WAIT;
		};
		System.Action _clean = () =>
		{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			StartCoroutine( _CleanCache( _close ) );
		};
		
		new PopupMessage.Builder()
			.setText( message )
			.addButton( PopupButton.typeNo, (PopupMessage x) =>
			{ 
				x.close();
				_close();
			})
			.addButton( PopupButton.typeYes, (PopupMessage x) =>
			{
				x.close();
				_clean();
			})
			.open();
		// Set after opening, so Escape does nothing while the dialog is shown.
		MyBackKeyAction = BACKKEY_ACTION.ALERT_CLOSE;
	}
	
	IEnumerator _CleanCache( System.Action _close )
	{
		// Caching.CleanCache returns a bool, so the yield only delays the done popup by one frame,
		// whatever the result.
		yield return Caching.CleanCache();
		
		new PopupMessage.Builder()
			.setText( "キャッシュを削除しました。" )
			.addButton( PopupButton.typeOk, (PopupMessage x) =>
			{
				x.close();
				_close();
			})
			.open();
	}

	void Update()
	{
		switch (MyState)
		{
		// Once the check finishes, the title animation is shown while the buttons, touch prompt
		// and game service button stay hidden until INIT passes.
		case STATE.MAINTENANCE:
			if (MyMaintenanceFlg)
			{
				Global.SetActiveCompletion(MyALLObject, true);
				Global.SetActiveCompletion(MyButtonsObject, false);
				Global.SetActiveCompletion(MyTitleAnimationStartObject, true);
				Global.SetActiveCompletion(MyTouchScreenStartObject, false);
				Global.SetActiveCompletion(MyGameServiceButtonObject, false);
				CommonAudio.PlayBGM(CommonAudio.BGM.OPENING, true);
				MyServerConnect.Initialize();
				MyState = STATE.INIT;
			}
			break;
			
		case STATE.INIT:
			// isCheckClient is polled every frame; nothing below runs until it returns true.
			if(MyServerConnect.isCheckClient())
			{
                // Partytrack呼び出し
				Debug.Log("PartyTrack - Android");
				Partytrack.start(0, "YOUR_PARTYTRACK_APP_KEY");
				
				Global.SetActiveCompletion(MyButtonsObject, true);
				Global.SetActiveCompletion(MyTouchScreenStartObject, true);
				MyTouchScreenOnEvent.enabled = true;
				MyState = STATE.INIT_WAIT;
				MyBackKeyAction = BACKKEY_ACTION.WAIT;
				// Android専
				StartCoroutine(dataContainer.uploadDebugLog());
				
				Global.SetActiveCompletion(MyGameServiceButtonObject, true);
				// Resetting to 0 makes INIT_WAIT update the sprite on its first frame whenever
				// GameService is nonzero.
				MyBeforeGameServiceState = 0;
				
				// The saved setting is read only while GameService is still 0, and the native
				// service is initialised for 0 or 1.
				if (dataContainer.GameService == 0)
				{
					dataContainer.GameService = PlayerPrefs.GetInt("GAME_SERVICE", 0);
					if(dataContainer.GameService == 0 || dataContainer.GameService == 1)
					{
						NativeGameService.GetInstance.Init();
					}
				}
			}
			break;
			
		case STATE.INIT_WAIT:
			// The sprite is changed only when GameService differs from the last value applied.
			if(MyBeforeGameServiceState != dataContainer.GameService)
			{
				if(dataContainer.GameService == 1)
				{
					MyGameServiceButtonSprite.spriteName = "tx_m_game_btn_android_on";
				}
				else
				{
					MyGameServiceButtonSprite.spriteName = "tx_m_game_btn_android_off";
				}
				MyBeforeGameServiceState = dataContainer.GameService;
			}
			// 戻るボタン
			if( Input.GetKeyUp( KeyCode.Escape ) )
			{
				BackKeyAction();
			}
			break;
			
		// LOGIN lasts a single frame: it starts the connection and moves straight to LOGIN_WAIT.
		case STATE.LOGIN:
			StartCoroutine(dataContainer.setGeneralTime());
			LoadingIcon.Instance.ON();
			Global.SetActiveCompletion(MyTouchScreenStartObject, false);
			MyServerConnect.ConnectStart("Title");
			
			MyState = STATE.LOGIN_WAIT;
			break;
			
		case STATE.LOGIN_WAIT:
			if (MyServerConnect.IsFinished())
			{
				MyState = STATE.END;
			}
			break;
			
		case STATE.END:
			// The scene loads in the background but is held from activating until the 0.4 s fade
			// ends.
			MyAsyncOperation = Application.LoadLevelAsync("DataCheck");
			MyAsyncOperation.allowSceneActivation = false;
			FadeManager.Instance.FadeOut( 0.4f );
			MyState = STATE.NEXT_SCENE;
			break;
			
		case STATE.NEXT_SCENE:
			if( FadeManager.Instance.isEnd == true )
			{
				// This is set on every frame after the fade; the scene switches once loading also
				// completes.
				MyAsyncOperation.allowSceneActivation = true;
			}
			break;
			
		// 引き継ぎ
		case STATE.CONNECT:
			LoadingIcon.Instance.ON();
			MyServerConnect.ConnectStart("ConnectID");
			
			MyState = STATE.CONNECT_WAIT;
			break;
		case STATE.CONNECT_WAIT:
			if( MyServerConnect.IsFinished() == true )
			{
				LoadingIcon.Instance.OFF();
				if( MyServerConnect.isTakeover() == true )
				{
					new PopupMessage.Builder()
						.setTitle( "完了" )
						.setText( "[000000]データ引き継ぎが完了しました。\nもどるボタンでタイトル画面に戻ってください。" )
						.addButton( PopupButton.typeBack, (PopupMessage x)=>{ PopupStackable.closeStack(0); } )
						.open();
				}
				else
				{
					new PopupMessage.Builder()
						.setTitle( "完了" )
						.setText( "[000000]引き継ぎIDまたはパスワードに\n間違いがあります。" )
						.addButton( PopupButton.typeBack, (PopupMessage x)=>{ PopupStackable.closeStack(0); } )
						.open();
				}
				
				// Re-initialising and returning to INIT repeats the client check and the button
				// setup before the title is usable again.
				MyServerConnect.Initialize();
				
				MyState = STATE.INIT;
			}
			break;

		default:
			break;
		}
	}

	void OnDestroy()
	{
		// The web view created by the agreement or help button belongs to this screen and is
		// destroyed with it.
		Destroy( MyWebViewObject );
		MyWebViewObject = null;
	}
	
	
	private STATE MyState;
	private AsyncOperation MyAsyncOperation;

	/// <summary>
	/// Written only by _Maintenance and read by Update to leave MAINTENANCE.
	/// </summary>
	private bool MyMaintenanceFlg;
	private BACKKEY_ACTION MyBackKeyAction;
	private GameObject MyWebViewObject;
	private PopupStackable MyPopupIDWindow;
	
	/// <summary>
	/// Last GameService value shown on the button sprite, compared each frame in INIT_WAIT.
	/// </summary>
	private int MyBeforeGameServiceState;
}
