/*
 * Runs the login sequence as a per-frame state machine: a version check, then a first
 * authorization with an RSA key pair, then the tutorial, a new registration, an account takeover
 * by ID and password, or a login, and finally loading help text. Initialize sets up the shared
 * connection objects in dataContainer, starts key generation on a thread and begins the version
 * check; ConnectStart then chooses the branch by its code. Each step first moves to its _WAIT
 * state so Update does not start it twice, and the server callback sets the next state.
 * IsFinished, isCheckClient and isTakeover expose the outcome.
 */
using UnityEngine;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using CalreTo.SummonRoad;
using LitJson;
using LitJson.CalreTo;
using System.Threading;
using System;
using System.Security.Cryptography;

public class ServerConnect : MonoBehaviour
{
    private enum STATE
    {
        NON,					// ...無
        CHECK,					// ...クライアントバージョンチェック
        CHECK_WAIT,				// ...クライアントバージョンチェック中
        FIRSTAUTH,              // ...ファーストオーソリ
		FIRSTAUTH_WAIT,         // ...ファーストオーソリAPI中
        MAINTENANCE,			// ...メンテナンス
		MAINTENANCE_WAIT,		// ...メンテナンス画面表示中
		TUTORIAL,				// ...チュートリアル
		TUTORIAL_WAIT,			// ...チュートリアル中
		REGIST,					// ...新規ユーザー作成
		REGIST_WAIT,			// ...新規ユーザー作成中
      
        CONNECTID,              // ...ConnectID作成
		CONNECTID_WAIT,         // ...ConnectID作成中
        
        LOGIN,                  // ...ログイン
		LOGIN_WAIT,				// ...ログイン中
		MASTERDATA,				// ....マスターデータ取得
		MASTERDATA_WAIT,		// ....マスターデータ取得中
		FINISH,					// ...終わり
    };

    /// <summary>
    /// Starts at FIRSTAUTH, but Initialize switches it to CHECK, and Update does nothing while
    /// dataContainer.Connecting is false.
    /// </summary>
    private STATE MyState = STATE.FIRSTAUTH;
    /// <summary>
    /// Branch key read by FirstAuth; it stays null if ConnectStart is never called, and a string
    /// switch on null takes the default branch.
    /// </summary>
    private string Code;
	private string change_id = string.Empty;
	private string change_pass = string.Empty;

	private bool bTakeover = false;	// ...機種変更したか

	/// <summary>
	/// Background thread that builds the RSA key; bEncodedPublicKey turns true once it has stored
	/// the public key.
	/// </summary>
	private Thread Thread;
	private bool bEncodedPublicKey = false;

	/// <summary>
	/// Set only after a version check whose response code is not 102; no step in this class leaves
	/// CHECK_WAIT, so ConnectStart has to be called for the sequence to continue.
	/// </summary>
	private bool bCheckClient = false;

	/// <summary>
	/// Voice handle checked by Tutorial; the scene change waits while CommonAudio reports this
	/// voice as playing.
	/// </summary>
	public int titleCall = -1;

	/// <summary>
	/// 初期化 
	/// </summary>
	public void Initialize()
	{
		// An earlier manager is cleared before it is replaced, so each Initialize builds new
		// manager and connecter objects.
		if (dataContainer.Cm != null)
		{
			dataContainer.Cm.Clear();
		}

		dataContainer.Cm = new ConnectManager();
		dataContainer.Con = new Connecter(dataContainer.BaseURL);
		dataContainer.Con.ErrorHandler = new RpcoderErrorHandler(dataContainer.Cm.defaultErrorHandler);

		dataContainer.Connecting = true;

		dataContainer.Con.setClientVersion(dataContainer.ClientVer.ToString());

		bEncodedPublicKey = false;
		// Key generation runs off the main thread, and Update holds FIRSTAUTH until it finishes.
		Thread = new Thread(_RSAInit);
		Thread.Start();

		dataContainer.Devicetype = 0; // Android
		
		setState(STATE.CHECK);
	}

	public void ConnectStart(string code){
		// Recognised values are "Title", "Tutorial" and "ConnectID"; any other value is handled
		// like "Title".
		Code = code;
		setState (STATE.FIRSTAUTH);
	}
    
    public bool IsFinished()
    {
        return MyState == STATE.FINISH;
    }

	/// <summary>
	/// ConnectIDとパスを設定
	/// </summary>
	/// <param name="id">ID.</param>
	/// <param name="pass">Pass.</param>
	public void SetConnectID(string id, string pass)
	{
		change_id = id;
		change_pass = pass;
	}

	/// <summary>
	/// 機種変更したかを返す
	/// </summary>
	/// <returns><c>true</c>, 機種変更に成功, <c>false</c> そのほか条件.</returns>
	public bool isTakeover()
	{
		return bTakeover;
	}

	public bool isCheckClient()
	{
		return bCheckClient;
	}

	/// <summary>
	/// デバッグ用、データをすべて消去する
	/// </summary>
	public void SaveDataDelete()
	{
		dataContainer.saveDelete();

		// チュートリアルフェーズセーブ
		PlayerPrefs.DeleteKey("TutorialPhase");

		// チュートリアルのセーブデータ型番
		PlayerPrefs.DeleteKey("TutorialName");
	}

	private void setState(STATE state)
    {
        MyState = state;
    }
    
	/// <summary>
	/// RSAの情報を設定 
	/// </summary>
	private void _RSAInit()
    {
        // Creates a new key pair; only the public part (ExportCspBlob(false)) is sent, Base64
        // encoded, and the private part later decrypts the shared key in FirstAuth.
        dataContainer.Rsa = new RSACryptoServiceProvider();
		
		lock (dataContainer.EncodedPublicKey)
		{
			dataContainer.EncodedPublicKey = Convert.ToBase64String(dataContainer.Rsa.ExportCspBlob(false));
		}

		// Set after the key string is stored, and Update starts FirstAuth only once this is true.
		bEncodedPublicKey = true;
    }

	/// <summary>
	/// クライアントのバージョンをチェック 
	/// </summary>
	private void CheckClientVersion()
	{
		setState(STATE.CHECK_WAIT);

		dataContainer.Cm.setTask(
			dataContainer.Con.CheckClientVersion(
				dataContainer.ClientVer,
				dataContainer.Devicetype,
			    (Response)=>
			{
				Debug.Log("CheckClientVersion Complete");
				dataContainer.Cm.finish();
				
				// Code 102 opens a popup whose button opens the store URL from the response, and
				// bCheckClient stays false.
				if (Response.Rescode == 102)
				{
					PopupMessage.Builder builder = new PopupMessage.Builder();
					builder.setText("[000000]新しいバージョンがあります。\nストアでアップデートを行ってください。").addButton(PopupButton.typeUpdate,(PopupMessage x)=>{Application.OpenURL(Response.Storeurl);}).open();
					
				}
				else
				{
					bCheckClient = true;
				}
			}, 
			PopupError.GetHandler(()=>
			 {
				// On a communication error, the popup's retry callback repeats the whole version
				// check.
				CheckClientVersion();
			 })
			)
		);
	}
	
    /// <summary>
    /// ファーストオーソリAPIを通信 
    /// </summary>
    private void FirstAuth()
    {
		setState(STATE.FIRSTAUTH_WAIT);

		LoadingIcon.Instance.ON();

		dataContainer.Cm.setTask(
            dataContainer.Con.FirstAuth(
			dataContainer.EncodedPublicKey, 
			(Response) =>
			{
				Debug.Log("FirstAuth Complete");
				
				dataContainer.Cm.finish();

				// キングの遷移先URLを保存
				string kingurl = Response.KingUrl;
				// The URL is stored only when the response carries a non-empty one; otherwise an
				// earlier saved value is kept.
				if (kingurl != null && kingurl != string.Empty)
				{
					PlayerPrefs.SetString("KingUrl", kingurl);
					PlayerPrefs.Save();
				}

				// セッションIDをセットする
				string SessionId = Response.SessionId;
				// The session ID and the shared key are set on the connecter here, ahead of every
				// later request in this sequence.
				dataContainer.Con.setSessionId(SessionId);

				// RSAで復号化してセットする
				string FirstAuth_Shared = Response.Shared;
				// The shared value arrives Base64 encoded and encrypted for the public key sent
				// above; it is decrypted with PKCS#1 v1.5 padding (fOAEP false) and read as UTF-8.
				byte[] bs = Convert.FromBase64String(FirstAuth_Shared);
				string str = string.Empty;
				// If decryption throws, the error is only logged and an empty shared key is set.
				try
				{
					byte[] dec = dataContainer.Rsa.Decrypt(bs,false);
					str = System.Text.Encoding.UTF8.GetString(dec);
				}
				catch(Exception e)
				{
					Debug.Log(e);
				}

				dataContainer.Con.setSharedKey(str);
				Debug.Log("SetSharedKey");

				switch (Code)
				{
				case "Title":
				default:
					// ロードだけして終わり
					dataContainer.load();
					Debug.Log(dataContainer.AccountID);
					// Without a saved login the flow moves to the tutorial scene; with one it goes
					// on to log in.
					if (dataContainer.IsLogin() == false)
					{
						// アカウントが登録されていないのでチュートリアルに遷移
						setState(STATE.TUTORIAL);
					}
					else
					{
						// アカウントが登録されているのでLoginに進む
						setState(STATE.LOGIN);

						// キング引き継ぎ状態かチェック
						int king_status = PlayerPrefs.GetInt("CrossKing", 0);
						// A CrossKing value of 3, which ConnectID can store during a takeover,
						// makes this create the CrossKing prefab at the origin.
						if (king_status == 3)
						{
							GameObject cross_king = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CrossKing") as GameObject
							                                      , new Vector3(0.0f, 0.0f, 0.0f)
							                                      , Quaternion.identity) as GameObject;
						}
					}
					break;

				case "Tutorial":
					// 新規登録
					setState(STATE.REGIST);
					break;
                
				case "ConnectID":
					// ConnectID
					setState(STATE.CONNECTID);
					break;
				}
			}
			, PopupError.GetHandler(()=>
			 {
				FirstAuth();
			 })
			)
		);
    }

	/// <summary>
	/// メンテナンス画面に遷移 
	/// </summary>
    private void Maintenance()
    {
		// Loads the maintenance scene and ends the sequence at once, with no server call.
		setState(STATE.MAINTENANCE_WAIT);
		Application.LoadLevel("Maintenance");
		setState(STATE.FINISH);
	}

	/// <summary>
	/// チュートリアルに遷移 
	/// </summary>
	private void Tutorial()
	{
		// TITLEコールが流れていない場合は処理を進める
		if (CommonAudio.isPlayVOICE(titleCall) == false)
		{
			// While the voice is playing the state stays TUTORIAL, so Update tries again every
			// frame until the voice ends.
			setState(STATE.TUTORIAL_WAIT);
			Application.LoadLevel("Tutorial");

			setState(STATE.FINISH);
		}
	}

	/// <summary>
	/// 新規登録  
	/// </summary>
    private void Regist()
    {
		setState(STATE.REGIST_WAIT);

		// Pending local notifications are cancelled before the account is created.
		NativePluginLocalNotification.Cancel();

		dataContainer.Username = Global.Get_TutorialName();

		// An empty tutorial name is replaced by "ERROR", so registration sends a non-empty name.
		if (dataContainer.Username == string.Empty) {
			dataContainer.Username = "ERROR";
		}

		LoadingIcon.Instance.ON();

		dataContainer.Cm.setTask(dataContainer.Con.RegistUser(dataContainer.Username, 
			dataContainer.Devicetype,
			dataContainer.Deviceinfo,
            (Response) =>
            {
                Debug.Log("RegistUser Complete");
				dataContainer.Cm.finish();	

				dataContainer.AccountID = Response.AccountId;
				
				dataContainer.save();
				
				// A new account is saved and goes straight on to LOGIN.
				setState(STATE.LOGIN);

            }
            ,PopupError.GetHandler()
            )
        );
    }

	/// <summary>
	/// ConnectIDを使用し、ログインを試みる 
	/// </summary>
    private void ConnectID()
    {
		setState(STATE.CONNECTID_WAIT);

		LoadingIcon.Instance.ON();


		dataContainer.Cm.setTask(dataContainer.Con.DoUserChange(
			change_id, 
			change_pass,
			dataContainer.Deviceinfo,
			(Response)=>
			{
				dataContainer.Cm.finish();

				// Only response code 0 saves the new account ID, marks all tutorials as cleared
				// and sets bTakeover.
				if(Response.Rescode == 0)
				{
					// アカウントＩＤを設定
					int iIsKingTransfered = PlayerPrefs.GetInt("CrossKing", 0);

					// まだキング引き継ぎ情報を確認していない場合
					if( iIsKingTransfered == 0 )
					{
						// アプリの初起動か確認する
						string pkey = PlayerPrefs.GetString("pkey");

						// CrossKing is written only while it is still 0: a missing, empty or "-1"
						// pkey stores 3, and any other pkey stores 2.
						if ( pkey == null )
						{
							// 初起動　キング引き継ぎ准備中状態にする
							PlayerPrefs.SetInt("CrossKing", 3);
						}
						else if ( pkey == string.Empty )
						{
							PlayerPrefs.SetInt("CrossKing", 3);
						}
						else if ( pkey == "-1" )
						{
							PlayerPrefs.SetInt("CrossKing", 3);
						}
						else
						{
							// 初起動じゃない
							PlayerPrefs.SetInt("CrossKing", 2);
						}

						PlayerPrefs.Save();
					}
					
					dataContainer.AccountID = Response.AccountId.ToString();

					dataContainer.save();
					
					MyPageTutorialData.AllTutorialClear();
					
					bTakeover = true;
					
				}
				else
				{
					// 機種変更失敗
					bTakeover = false;
				}
				
				// FINISH is set for both outcomes, so callers tell them apart with isTakeover.
				setState(STATE.FINISH);
			}
			, PopupError.GetHandler(()=>
			 {
				ConnectID();
			 }) 
		));
    }

	/// <summary>
	/// ログイン 
	/// </summary>
	private void Login()
	{
		setState(STATE.LOGIN_WAIT);

		string accid = string.Empty;
		string ope_sys = string.Empty;
		string device = string.Empty;
		string carrier = string.Empty;
		string gaid = string.Empty;
		
		// The device ID is read from Android's Settings.Secure android_id through the current
		// activity's content resolver.
		AndroidJavaClass uc       = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = uc.GetStatic<AndroidJavaObject>("currentActivity"); 
		AndroidJavaObject resolver = activity.Call<AndroidJavaObject>("getContentResolver");
		AndroidJavaClass secure   = new AndroidJavaClass("android.provider.Settings$Secure");
		accid = secure.CallStatic<string>("getString", resolver, "android_id");
		
		AndroidJavaClass uc2       = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity2 = uc2.GetStatic<AndroidJavaObject>("currentActivity"); 
		// The advertising ID is requested next; when the user has limited ad tracking, the device
		// ID is sent in its place.
		AndroidJavaClass AdID   = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient");
		AndroidJavaObject IdInfo    = AdID.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo",activity2);
		bool isLimitAdTrackingEnabledValue = IdInfo.Call<bool>("isLimitAdTrackingEnabled");
		if (isLimitAdTrackingEnabledValue)
		{	
			gaid = accid;
		}
		else
		{
			gaid = IdInfo.Call<string>("getId").ToString();
		}
		ope_sys = SystemInfo.operatingSystem;
		device = SystemInfo.deviceModel;
		carrier = "100107";

		LoadingIcon.Instance.ON();

		// The device info is one comma-separated string of the saved Deviceinfo, screen size,
		// device ID, OS, model, carrier and advertising ID; for example, a 1080 by 1920 screen
		// adds "1080X1920".
		dataContainer.Cm.setTask(dataContainer.Con.Login(dataContainer.AccountID, 
            dataContainer.Devicetype,
			dataContainer.Deviceinfo + "," + Screen.width.ToString() + "X" + Screen.height.ToString() + "," + accid + "," + ope_sys + "," + device + "," + carrier + "," + gaid,
            (Response) =>
            {
				Debug.Log("Login Complete");
				
				dataContainer.Cm.finish();	
                
                // These fields are copied for every response code, before the code is checked;
                // FirstLoginData is taken only when its list has an entry.
                dataContainer.BestSupportUserName = Response.BestSupportUserName;
                dataContainer.SupportCount = Response.SupportCount;
                dataContainer.SupportFp = Response.SupportFp;
                
                // チュートリアル状況を項目ごとに分ける
                if (Response.FirstLoginData.Any())
                    dataContainer.FirstLoginData = Response.FirstLoginData[0];
                
                dataContainer.UserExpTbl = Response.UserExpTbl.ToArray();
                dataContainer.ExpTbl = Response.ExpTbl.ToArray();
                dataContainer.NovelChar = Response.NovelChar.ToArray();
				dataContainer.ChatRoomId = Response.ChatRoomId;
				dataContainer.ChatRoomName = Response.ChatRoomName;
				dataContainer.ChatRoomInfo = string.Empty;
				dataContainer.ChatRoomType = Response.ChatRoomType;

				dataContainer.UserSetting = Response.UserSetting[0];
				
				switch( Response.Rescode )
				{
				  // Only code 0 continues to the help text step; codes 1 and 3, and any other
				  // code, show a popup whose OK button returns to the Title scene.
				  case 0:
					// 3D通知設定
					Global.After3DTimeNotification();
				
					// 正常終了
					setState(STATE.MASTERDATA);
					
					break;
						
				  case 1:
				  case 3:
					// アカウント情報に誤り有り
					LoadingIcon.Instance.OFF();
				
					PopupMessage.Builder msgBuilder1 = new PopupMessage.Builder();
				
					msgBuilder1.setText("アカウント情報に不備があります。\nお問い合わせを行なってください。").addButton(PopupButton.typeOk,
						(PopupMessage x) =>
						{
							x.close();
							Application.LoadLevel("Title");
						}
						).open();
					break;
                        
				  default:
					// エラー タイトルに戻る
					LoadingIcon.Instance.OFF();
				
					PopupMessage.Builder msgBuilder2 = new PopupMessage.Builder();
				
					msgBuilder2.setText("通信に失敗しました。\nタイトル画面に戻ります。").addButton(PopupButton.typeOk,
						(PopupMessage x) =>
						{
							x.close();
							Application.LoadLevel("Title");
						}
						).open();
					break;
				}
            }
            , PopupError.GetHandler()
            )
        );

		// Runs right after the request is queued, before its response arrives.
		Global.Delete_TutorialPhase();

	}

	private void GetHelpMessage()
	{
		// Reuses LOGIN_WAIT as its busy state, so Update does not call it again while the request
		// is pending.
		setState(STATE.LOGIN_WAIT);

		LoadingIcon.Instance.ON();

		dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("HelpMessage.txt",(res) => 
		{
			LoadingIcon.Instance.OFF();

			// A failed read still finishes with an empty help container; a successful one parses
			// the JSON list and keeps its first entry.
			if(!(( 0 == res.Rescode ))) {
				// 文章が読み込めない
				dataContainer.MyHelpMessageContainer = new dataContainer.HelpMessageContainer();
				setState(STATE.FINISH);
			}else {
				
				dataContainer.MyHelpMessageContainer = ((System.Collections.Generic.List<dataContainer.HelpMessageContainer> )LitJson.JsonMapper.ToObject<List<dataContainer.HelpMessageContainer>>(res.XmlData)).First<dataContainer.HelpMessageContainer>();
				setState(STATE.FINISH);
			}

		}
		, PopupError.GetHandler( () => { GetHelpMessage();  } )
		));
	}
    
	/// <summary>
	/// ステートにより処理を分ける 
	/// </summary>
	private void Update()
    {
        // Proceeds only while connecting, when the manager's update returns true and once the
        // public key string is set; otherwise it waits for the next frame.
        if (dataContainer.Connecting == false)
        {
            return;
        }
         
		if (dataContainer.Cm.update() == false)
		{
			return;
		}

		if (dataContainer.EncodedPublicKey == string.Empty)
		{
			return;
		}



        // Each handler moves to its _WAIT state first, so a step runs once; FIRSTAUTH is also held
        // until the key thread is done, and NON, the _WAIT states and FINISH do nothing.
        switch(MyState)
        {
            case STATE.NON:
                
                break;
			case STATE.CHECK:
				CheckClientVersion();
				break;
            case STATE.FIRSTAUTH:
				if (bEncodedPublicKey)
				{
                	FirstAuth();
				}
                break;
		    case STATE.MAINTENANCE:
                Maintenance();
				break;
			case STATE.TUTORIAL:
				
				Tutorial();
				
				break;
			case STATE.REGIST:
				Regist();
			break;
		    case STATE.CONNECTID:
                ConnectID();
				break;
            case STATE.LOGIN:
                Login();
				break;
			case STATE.MASTERDATA:
				GetHelpMessage();
				break;
			case STATE.FINISH:

				break;
        }
    
    }
}
