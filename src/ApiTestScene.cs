/*
 * Runs a debug login handshake, then loads the API test layout. Start must run first because it
 * creates the Cm and Con objects that every later step uses. mStat carries the flow. Update starts
 * FirstAuth and Login itself, and the server callbacks move the state on: FIRST_AUTH_WAIT to
 * LOGIN_BEGIN, and LOGIN_WAIT to LOAD. FirstAuth sends an exported RSA public key and uses the
 * private key to decrypt the shared key it gets back. Login copies the response fields into
 * dataContainer.
 */
using UnityEngine;
using System;
using LitJson;
using System.Security.Cryptography;
using System.Text;
using System.Linq;
using CalreTo.SummonRoad;

public class ApiTestScene : MonoBehaviour
{
	private enum STAT
	{
		INIT,
		FIRST_AUTH_WAIT,
		LOGIN_BEGIN,
		LOGIN_WAIT,
		UPDATE,
		END,
		LOAD
	}
	/// <summary>
	/// Update never leaves FIRST_AUTH_WAIT or LOGIN_WAIT by itself; only the FirstAuth and Login
	/// success callbacks move the state on.
	/// </summary>
	private STAT mStat = STAT.INIT;


	// Use this for initialization
	void Start ()
	{
		//接続サーバはとりあえずローカル
		dataContainer.BaseURL = dataContainer.ServerAddress("http://203.0.113.10:10380");
		dataContainer.XUIResourceURL = dataContainer.ServerAddress("http://203.0.113.10:10390");

		dataContainer.Cm = new LitJson.CalreTo.ConnectManager ();
		dataContainer.Con = new CalreTo.SummonRoad.Connecter(dataContainer.BaseURL);
		dataContainer.Con.ErrorHandler = new RpcoderErrorHandler( dataContainer.Cm.defaultErrorHandler );
		
		dataContainer.Connecting = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch( mStat )
		{
		// The state changes in the same frame as the call, so each request is sent only once; the
		// wait states do nothing here.
		case STAT.INIT		: FirstAuth();						mStat = STAT.FIRST_AUTH_WAIT;	break;
		case STAT.LOGIN_BEGIN: Login();							mStat = STAT.LOGIN_WAIT;		break;
		case STAT.LOAD		:
			XUIManager.getInstance().loadXml("XUI/debug/ApiTest.xml");
			mStat = STAT.UPDATE;
			break;
		case STAT.UPDATE	: break;
		}
		
		// This call runs on every frame in every state, so Cm keeps being updated while the scene
		// waits for the auth and login responses.
		dataContainer.Cm.update();
	}


	void FirstAuth()
	{
		dataContainer.Con.setClientVersion( dataContainer.ClientVer.ToString() );

		// Each call makes a new key pair, so a retry of FirstAuth also sends a new public key.
		dataContainer.Rsa = new RSACryptoServiceProvider();
		
		lock (dataContainer.EncodedPublicKey)
		{
			// ExportCspBlob(false) exports only the public parameters; the private key stays in
			// Rsa and decrypts Shared below.
			dataContainer.EncodedPublicKey = Convert.ToBase64String(dataContainer.Rsa.ExportCspBlob(false));
		}
		
		dataContainer.Cm.setTask(dataContainer.Con.FirstAuth(
			dataContainer.EncodedPublicKey,
			(faRes)=>{
				string SessionId = faRes.SessionId;
				string Shared = faRes.Shared;
				
				string SharedKey = String.Empty;
				// The session id is stored before decryption, so it stays set even when decryption
				// fails.
				dataContainer.Con.setSessionId( SessionId );
				//復号したらキーとして認識
				byte[] encrypted = Convert.FromBase64String( Shared );
				try{
					// With false, the Decrypt call uses PKCS#1 v1.5 padding. On failure the task
					// is finished and a retry popup reruns FirstAuth, while mStat stays
					// FIRST_AUTH_WAIT.
					byte[] decryptBuffer = dataContainer.Rsa.Decrypt(encrypted, false);
					SharedKey = Encoding.UTF8.GetString( decryptBuffer );
				}catch( Exception ){
					dataContainer.Cm.finish();
					PopupError.Open( retry: FirstAuth );
					return;
				}
				
				dataContainer.Con.setSharedKey( SharedKey );
				
				Debug.Log( "SetSharedKey" );
				dataContainer.Cm.finish();
				dataContainer.load();
				// The next Update sees LOGIN_BEGIN and calls Login.
				mStat = STAT.LOGIN_BEGIN;
			},
			PopupError.GetHandler( FirstAuth )
		));
	}

	void Login()
	{
		dataContainer.AccountID = "7";
		dataContainer.Devicetype = 0;		//他端末から接続してきていれば1になる
		
		dataContainer.Cm.setTask(dataContainer.Con.Login(dataContainer.AccountID, dataContainer.Devicetype, dataContainer.Deviceinfo,
			(loginRes)=>{
				// The state is set before Rescode is checked, so the next Update loads the XUI
				// layout even when a popup below will send the player back to Title.
				mStat = STAT.LOAD;
				
				dataContainer.BestSupportUserName = loginRes.BestSupportUserName;
				dataContainer.SupportCount = loginRes.SupportCount;
				dataContainer.SupportFp = loginRes.SupportFp;
				
				//初回起動の場合のみデータが入ってる
				if( loginRes.FirstLoginData.Any() )
					dataContainer.FirstLoginData = loginRes.FirstLoginData[0];
				
				dataContainer.NewsList = loginRes.NewsList.ToArray();
				
				dataContainer.UserExpTbl = loginRes.UserExpTbl.ToArray();
				dataContainer.ExpTbl = loginRes.ExpTbl.ToArray();
				dataContainer.NovelChar = loginRes.NovelChar.ToArray();
				
				dataContainer.ChatRoomId = loginRes.ChatRoomId;
				dataContainer.ChatRoomName = loginRes.ChatRoomName;
				dataContainer.ChatRoomInfo = String.Empty;
				dataContainer.ChatRoomType = loginRes.ChatRoomType;
				
				dataContainer.Cm.finish();
				
				Action load_level_title = ()=> { Application.LoadLevel("Title"); };
				// Rescode 0 continues. Codes 1 and 3 show the account message, and any other code
				// shows the failure message; both popups return to Title on OK.
				switch( loginRes.Rescode )
				{
				case 0:
					Global.After3DTimeNotification();
					break;
				case 1:
				case 3:
					new PopupMessage.Builder()
						.setText( "アカウント情報に不備があります。\nお問い合わせを行なってください。" )
							.addButton( PopupButton.typeOk, (x)=>{ x.close(); load_level_title(); } )
								.open();
					break;
				default:
					new PopupMessage.Builder()
						.setText( "通信に失敗しました。\nタイトル画面に戻ります。" )
							.addButton( PopupButton.typeOk, (x)=>{ x.close(); load_level_title(); } )
								.open();
					break;
				}
			},
			PopupError.GetHandler(Login)
		));
	}
}
