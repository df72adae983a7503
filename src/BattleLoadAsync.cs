/*
 * Runs the loading screen shown before the Battle scene. Start creates the BattleRoot prefab,
 * keeps it across scene loads and leaves it inactive; Update then calls BundleLoad each frame,
 * which walks a state machine loading one asset bundle at a time: the UI atlas, the background,
 * the character with its tips and, for collaborations, three voice clips. Each stage requests its
 * bundle on one call and polls isDone on later calls, unloading it before advancing. Once the root
 * is active, Update forwards its file progress to DLManager, fades out when it ends, then loads
 * "Battle"; a bundle error opens a retry popup instead.
 */
using UnityEngine;

public class BattleLoadAsync : MonoBehaviour {

	//ロード状態
	private enum INIT_LOAD_STATE
	{
		/// <summary>
		/// Stages advance in declaration order; the normal path goes from eCHR_LOAD straight to
		/// eEND_LOAD, and only collaborations pass through the three voice stages.
		/// </summary>
		eBASE_LOAD,
		eBG_LOAD,
		eCHR_LOAD,
		eVOICE0_LOAD,
		eVOICE1_LOAD,
		eVOICE2_LOAD,
		eEND_LOAD,

		eINIT_LOAD_NUM,
	};

	/// <summary>
	/// Given to Application.targetFrameRate in Awake; in Unity -1 means the platform's default rate
	/// rather than a fixed cap.
	/// </summary>
	private const int		BATTLE_LOAD_FPS		= -1;

	/// <summary>
	/// Tip panel kept hidden until the last bundle stage finishes, then switched on together with
	/// the DLManager object and the battle root.
	/// </summary>
	[SerializeField]
	GameObject	Tips;

	/// <summary>
	/// Every sprite here is pointed at the UIAtlas taken from the first bundle,
	/// BattleLoad/BattleLoad.
	/// </summary>
	[SerializeField]
	UISprite[]					mBundleSprite;
	//--------------------------
	//ローカル情報
	[SerializeField]	Tips	TipsData;
	private AsyncOperation		mAsync;
	/// <summary>
	/// Kept inactive, so its own Start and Update do not run, until the bundle stages finish;
	/// DontDestroyOnLoad carries it into the Battle scene.
	/// </summary>
	private GameObject			mBattleRootObj;
	private BattleRoot			mBattleRoot;
	public GameObject			mDrawCamera;
	public	DLManager			mDLManager;
	public	AudioManager		mAudioManager;

	private bool				mDLManagerInit;
	/// <summary>
	/// Set when the fade-out starts; from then Update only waits for the fade to end before
	/// changing scene.
	/// </summary>
	private bool				mAutoLoad;
	/// <summary>
	/// Set when the last bundle stage finishes; it switches Update from BundleLoad to tracking the
	/// root's progress.
	/// </summary>
	private bool				mInitLoad;
	/// <summary>
	/// While true, Update stops calling BundleLoad; only BundleParamReset, run from the retry
	/// button, clears it.
	/// </summary>
	private bool				mBundleErrorFlag;	//バンドル失敗フラグ
	/// <summary>
	/// False means the current stage must still request its bundle; true means it is polling isDone
	/// on the bundle already requested.
	/// </summary>
	private bool				mLoadFlag;
	private	bool				mCollaboFlag;
	/// <summary>
	/// True only after all three collaboration voice clips are in the audio manager; TouchVoice
	/// waits on it before playing collaboration voices.
	/// </summary>
	private bool				mCollaboLoad;
	/// <summary>
	/// -1 selects the normal assets; any other value is built into the character and voice bundle
	/// names.
	/// </summary>
	private int					mCollaboID;

	/// <summary>
	/// Handle for the current stage's bundle, null between stages; Update checks its isError before
	/// each BundleLoad call.
	/// </summary>
	private AssetBundleObjects	m_AssetBundleObjects;
	private int                 mAssetBundleID;
	private INIT_LOAD_STATE		mInitLoadState;
	//--------------------------

	void Awake()
	{
		Application.targetFrameRate    = BATTLE_LOAD_FPS;
		mBundleErrorFlag				= false;
		mLoadFlag						= false;
		mCollaboFlag					= false;
		mCollaboLoad					= false;
		// Awake runs before Start, so this -1 stays unless Start finds that collaboration applies.
		mCollaboID						= -1;
		mInitLoadState = INIT_LOAD_STATE.eBASE_LOAD;
		Global.GarbageCollection( true, true );
	}

	// Use this for initialization
	void Start ()
	{
		Resources.UnloadUnusedAssets();

		mDLManagerInit		= false;
		mAutoLoad			= false;
		mInitLoad			= false;

		//バトルルートを作成する
		if( Global.Get_TutorialPhase() != Global.TUTORIAL_STATE.BATTLE &&
			dataContainer.QuestInfo.category != Global.QUEST_CATEGORY_TUTORIAL )
		{
			// Collaboration is only considered outside the battle tutorial and tutorial quests;
			// otherwise the normal assets are used.
			mCollaboID = dataContainer.CollaborationType;
			if( mCollaboID >= 0 )
			{
				mCollaboFlag = true;
			}
		}
		GameObject	objRoot	= Resources.Load( "OnRom/BattleData/BattleRoot" ) as GameObject;
		mBattleRootObj	= GameObject.Instantiate( objRoot ) as GameObject;
		mBattleRootObj.name = "BattleRoot";
		mBattleRoot = mBattleRootObj.GetComponent<BattleRoot>();
		mBattleRoot.mCollaboID = mCollaboID;

		//ルートを削除しない
		DontDestroyOnLoad( mBattleRootObj );
		mBattleRootObj.SetActive( false );

		mAudioManager.SetVoiceVolume( MyPageData.m_VoiceVolume );
		mAudioManager.SetBgmVolume( MyPageData.m_BGMVolume );
		mAudioManager.SetSeVolume( MyPageData.m_SEVolume );

		CommonAudio.SetVoiceVolume( MyPageData.m_VoiceVolume );
		CommonAudio.SetBGMVoluem( MyPageData.m_BGMVolume );
		CommonAudio.SetSeVolume( MyPageData.m_SEVolume );

		// Paired with Wait(false), which Update calls when the root reports its file count or when
		// a bundle error is found.
		FadeManager.Instance.Wait( true );
		LoadingIcon.Instance.OFF( null );
   }


   

    // Update is called once per frame
	void Update()
	{
		if( !mAutoLoad )
		{
			if( !mInitLoad )
			{
				if( !mBundleErrorFlag )
				{
					if( m_AssetBundleObjects != null )
					{
						if( m_AssetBundleObjects.isError )
						{
							//ダウンロード失敗時
							FadeManager.Instance.Wait( false );
							mBundleErrorFlag	= true;
							// The root is passed so that choosing to return to the title destroys
							// it; DontDestroyOnLoad would otherwise keep it alive.
							CreateErrorBundleWindow( BundleParamReset, mBattleRootObj );
							return;
						}
					}
					//バンドルをロードする
					BundleLoad();
				}
			}
			else
			{
	 			if( !mDLManagerInit )
				{
					// DLManager's maximum is set only once the root reports its file list ready,
					// so progress is never shown against an unset total.
					if( mBattleRoot.GetLoadFileInitFlag() )
					{
						FadeManager.Instance.Wait( false );
						mDLManager.SetMaxFile( mBattleRoot.GetMaxFile() );
						mDLManagerInit = true;
					}
				}
				else
				{
					mDLManager.SetNowFile( mBattleRoot.GetNowFile() );
					mDLManager.SetLoadPercentEffect( mBattleRoot.IsLoadEnd() );
				}

				if( mBattleRoot.IsLoadEnd() )
				{
					FadeManager.Instance.FadeOut(0.4f);
					mAutoLoad = true;
				}
			}
		}
		else
		{
			if( FadeManager.Instance.isEnd )
			{
				// 座標Spriteを作成する
				mBattleRoot.SpriteCreate();

				Application.LoadLevel("Battle");
			}
		}
	}

	//エラーウインドウ作成
	void CreateErrorBundleWindow( System.Action retry_act, GameObject destroy_obj = null )
	{
		PopupMessage.Builder builder = new PopupMessage.Builder();
		// The cause text is read from the current bundle handle, so the window must be built
		// before BundleParamReset clears it.
		builder.setText( "通信に失敗しました。" + Global.getErrorCauseString( m_AssetBundleObjects ) + "\nリトライしますか？" )
		.addButton( PopupButton.typeNo, delegate( PopupMessage m ) {
			// いいえ
			m.delayClose();

			PopupMessage.Builder _builder = new PopupMessage.Builder();
			_builder.setText( "タイトル画面に戻ります。" )
			.addButton( PopupButton.typeOk, delegate( PopupMessage m2 ) {
				// はい
				m2.close();
				if( dataContainer.Cm != null )
				{
					dataContainer.Cm.Clear();
				}
				if( destroy_obj != null )
				{
					GameObject.Destroy( destroy_obj );
				}
				Global.assetBundleManager.Release();
				Application.LoadLevel( "Title" );
			} )
			.open();

		} )
		.addButton( PopupButton.typeYes, delegate( PopupMessage m ) {
			// はい
			m.close();
			retry_act.Invoke();
		} )
		.open();
	}

	//バンドルパラメータリセット
	void BundleParamReset()
	{
		// mInitLoadState is left unchanged, so the next BundleLoad call requests the failed
		// stage's bundle again instead of starting over.
		mBundleErrorFlag		= false;
		mLoadFlag				= false;

		m_AssetBundleObjects	= null;
		mAssetBundleID			= -1;

		Global.assetBundleManager.Release();
	}

	//ローカルファイルロード
	void BundleLoad()
	{
	 	switch( mInitLoadState )
		{
		case INIT_LOAD_STATE.eBASE_LOAD:

			if( !mLoadFlag )
			{
				string	strFileName		= "BattleLoad/BattleLoad";
				mAssetBundleID			= Global.assetBundleManager.Load( strFileName );
				m_AssetBundleObjects	= Global.assetBundleManager.Get( mAssetBundleID );
				mLoadFlag			= true;
			}
			else
			{
				if( m_AssetBundleObjects != null && m_AssetBundleObjects.isDone )
				{
					GameObject obj = null;

					obj	= ( ( GameObject )m_AssetBundleObjects.Object[0].asset );

					UIAtlas atlas = obj.GetComponent<UIAtlas>();
					for( int i = 0; i < mBundleSprite.Length; i++ )
					{
						mBundleSprite[i].atlas =atlas;
					}

					mLoadFlag							= false;
					m_AssetBundleObjects				= null;
					Global.assetBundleManager.Unload( mAssetBundleID );
            		mAssetBundleID						= -1;
					mInitLoadState = INIT_LOAD_STATE.eBG_LOAD;	
				}
			}
			break;
		case INIT_LOAD_STATE.eBG_LOAD:
			if( !mLoadFlag )
			{
				string	strFileName		= "BattleLoad/b_tips_bg_l";
				mAssetBundleID			= Global.assetBundleManager.Load( strFileName );
				m_AssetBundleObjects	= Global.assetBundleManager.Get( mAssetBundleID );
				mLoadFlag				= true;
			}
			else
			{
			    if( m_AssetBundleObjects != null && m_AssetBundleObjects.isDone )
				{
					GameObject	obj = m_AssetBundleObjects.Object[0].asset as GameObject;
					GameObject	bgObj		= GameObject.Instantiate( obj ) as GameObject;
					// Setting parent keeps the world position, so the prefab's local position and
					// scale are copied back to place it as authored under the draw camera.
					bgObj.transform.parent				= mDrawCamera.transform.transform;
					bgObj.transform.localPosition	= obj.transform.localPosition;
					bgObj.transform.localScale		= obj.transform.localScale;

					//深度を設定する
					UIWidget widget = bgObj.GetComponent<UIWidget>();
					if( widget != null )
					{
						widget.depth = 0;
					}

					mLoadFlag				= false;
					m_AssetBundleObjects	= null;
					Global.assetBundleManager.Unload( mAssetBundleID );
	            	mAssetBundleID			= -1;
					mInitLoadState = INIT_LOAD_STATE.eCHR_LOAD;	
				}
			}
			break;
		case INIT_LOAD_STATE.eCHR_LOAD:
		    if( !mLoadFlag )
			{
				// Example: mCollaboID 3 loads "BattleLoad/b_tips_bg_r3"; -1 loads the fixed normal
				// bundle.
				if( mCollaboID == -1 )
				{
					//通常
					string	strFileName		= "BattleLoad/b_tips_bg_rm";
					mAssetBundleID			= Global.assetBundleManager.Load( strFileName );
					m_AssetBundleObjects	= Global.assetBundleManager.Get( mAssetBundleID );
				}
				else
				{
					//コラボ
					string	strFileName		= "BattleLoad/b_tips_bg_r" + mCollaboID.ToString();
					mAssetBundleID			= Global.assetBundleManager.Load( strFileName );
					m_AssetBundleObjects	= Global.assetBundleManager.Get( mAssetBundleID );
				}
				mLoadFlag				= true;
			}
			else
			{
			    if( m_AssetBundleObjects != null && m_AssetBundleObjects.isDone )
				{
					GameObject obj = m_AssetBundleObjects.Object[0].asset as GameObject;
					GameObject chrObj			= GameObject.Instantiate( obj ) as GameObject;
					chrObj.transform.parent				= mDrawCamera.transform.transform;
					chrObj.transform.localPosition		= obj.transform.localPosition;
					chrObj.transform.localScale		= obj.transform.localScale;

					//深度を設定する
					UIWidget widget = chrObj.GetComponent<UIWidget>();
					if( widget != null )
					{
						widget.depth = 0;
					}

					mLoadFlag				= false;
					m_AssetBundleObjects	= null;
					Global.assetBundleManager.Unload( mAssetBundleID );
					mAssetBundleID			= -1;

					ChrTips tips = chrObj.GetComponent<ChrTips>();
					if( tips != null )
					{
						// A ChrTips on the character replaces the default tip list, so the tips
						// shown belong to that character.
						TipsData.ResetTips( tips.tips_str );
					}

					if( mCollaboID == -1 )
					{
						//通常ロードの場合負荷軽減の為、Atlasをここで解放
						Global.assetBundleManager.Release();
						Resources.UnloadUnusedAssets();

						mDLManager.gameObject.SetActive( true );
            			Tips.SetActive( true );
						mBattleRootObj.SetActive( true );
						mInitLoad			= true;
						mInitLoadState		= INIT_LOAD_STATE.eEND_LOAD;
					}
					else
					{
						//コラボの場合はボイスもロードする
						mInitLoadState = INIT_LOAD_STATE.eVOICE0_LOAD;	
					}

				}
			}
			break;
		case INIT_LOAD_STATE.eVOICE0_LOAD:
		    if( !mLoadFlag )
			{
				// Example: mCollaboID 3 gives "Sound/SystemVoice/EventSysSe03_02"; the next two
				// stages use _03 and _04.
				string	strFileName;
				//ボイスファイルロード
				strFileName		= "Sound/SystemVoice/EventSysSe" + mCollaboID.ToString( "00" ) + "_02";
				mAssetBundleID			= Global.assetBundleManager.Load( strFileName );
				m_AssetBundleObjects	= Global.assetBundleManager.Get( mAssetBundleID );
				mLoadFlag				= true;
			}
			else
			{
			    if( m_AssetBundleObjects != null && m_AssetBundleObjects.isDone )
				{
					GameObject vObject = m_AssetBundleObjects.Object[0].asset as GameObject;
					AudioSource source = vObject.GetComponent<AudioSource>();
					mAudioManager.mVoiceClip[0] = source.clip;

					mLoadFlag				= false;
					m_AssetBundleObjects	= null;
					Global.assetBundleManager.Unload( mAssetBundleID );
					mAssetBundleID			= -1;
					mInitLoadState = INIT_LOAD_STATE.eVOICE1_LOAD;	
				}
			}
			break;
		case INIT_LOAD_STATE.eVOICE1_LOAD:
		    if( !mLoadFlag )
			{
				string	strFileName;
				//ボイスファイルロード
				strFileName		= "Sound/SystemVoice/EventSysSe" + mCollaboID.ToString( "00" ) + "_03";
				mAssetBundleID			= Global.assetBundleManager.Load( strFileName );
				m_AssetBundleObjects	= Global.assetBundleManager.Get( mAssetBundleID );
				mLoadFlag				= true;
			}
			else
			{
			    if( m_AssetBundleObjects != null && m_AssetBundleObjects.isDone )
				{
					GameObject vObject = m_AssetBundleObjects.Object[0].asset as GameObject;
					AudioSource source = vObject.GetComponent<AudioSource>();
					mAudioManager.mVoiceClip[1] = source.clip;

					mLoadFlag				= false;
					m_AssetBundleObjects	= null;
					Global.assetBundleManager.Unload( mAssetBundleID );
					mAssetBundleID			= -1;
					mInitLoadState = INIT_LOAD_STATE.eVOICE2_LOAD;	
				}
			}
			break;
		case INIT_LOAD_STATE.eVOICE2_LOAD:
		    if( !mLoadFlag )
			{
				string	strFileName;
				//ボイスファイルロード
				strFileName		= "Sound/SystemVoice/EventSysSe" + mCollaboID.ToString( "00" ) + "_04";
				mAssetBundleID			= Global.assetBundleManager.Load( strFileName );
				m_AssetBundleObjects	= Global.assetBundleManager.Get( mAssetBundleID );
				mLoadFlag				= true;
			}
			else
			{
			    if( m_AssetBundleObjects != null && m_AssetBundleObjects.isDone )
				{
					GameObject vObject = m_AssetBundleObjects.Object[0].asset as GameObject;
					AudioSource source = vObject.GetComponent<AudioSource>();
					mAudioManager.mVoiceClip[2] = source.clip;

					mLoadFlag				= false;
					m_AssetBundleObjects	= null;
					Global.assetBundleManager.Unload( mAssetBundleID );
					mAssetBundleID			= -1;

					//負荷軽減の為、Atlasをここで解放
					Global.assetBundleManager.Release();
					Resources.UnloadUnusedAssets();

					mDLManager.gameObject.SetActive( true );
    				Tips.SetActive( true );
					mBattleRootObj.SetActive( true );
					mInitLoad			= true;
					// Same completion as the normal path, plus mCollaboLoad, which lets TouchVoice
					// start playing collaboration voices.
					mCollaboLoad		= true;
					mInitLoadState		= INIT_LOAD_STATE.eEND_LOAD;	
				}
			}
			break;
		}
	}

	//コラボフラグの取得
	public bool GetCollaboFlag()
	{
		return	mCollaboFlag;
	}

	//コラボロードフラグの取得
	public bool GetCollaboLoad()
	{
		return	mCollaboLoad;
	}
}
