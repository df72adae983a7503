/*
 * Shows the daily mission screen opened from QuestMenu. Initialize resets the state to Non and
 * starts an asset-bundle load of a background map chosen from the current event quest data. The
 * load's finish callback copies the loaded texture onto m_LocalMap, and its error callback opens a
 * retry popup. Begin shows the menu, builds the view node from its prefab once, and hands it
 * friend and shop callbacks that switch screens; End destroys the node and drops the texture. In
 * Run, Update watches a shared review flag in dataContainer and holds AppReview until the review
 * window's OK callback restores Run, and Prev only goes back in Run.
 */
using UnityEngine;
using System;
using LitJson;

/*==========================================================================================================*/
/// <summary>
/// リバースデイリーミッションメニュー.
/// </summary>
/*==========================================================================================================*/
public class QuestMenuDailyMission : MenuBaseSingleton<QuestMenuDailyMission>
{
	/*--------------------------------------------------------------------------------------*/
	//!< メニュー状態
	/*--------------------------------------------------------------------------------------*/
	private enum MenuState
	{
		Non,		//!< 非稼働状態.
		Run,		//!< 起動中.
		AppReview,	//!< アプリレビュー中.
	}

	/// <summary>
	/// Non from Initialize until Begin sets Run; AppReview only while the review window opened by
	/// Update is showing.
	/// </summary>
	private MenuState m_MenuState;

	/// <summary>
	/// Template copied by Begin; m_ViewObject holds the live copy, which is null after Awake and
	/// after End, so the next Begin builds a new one.
	/// </summary>
	[SerializeField] private DailyEventNode		m_PrefabViewObject;
	private DailyEventNode						m_ViewObject;

	/// <summary>
	/// Target of the background image; set to null at the start of each load and in End.
	/// </summary>
	[SerializeField] private UITexture			m_LocalMap;

	/// <summary>
	/// Handle returned by LoadStart; the error callback passes it to PopupError before clearing it,
	/// and a successful load and End also clear it.
	/// </summary>
	private AssetBundleObjects					m_AssetBundleObjects;

	/*--------------------------------------------------------------------------------------*/
	//!< インスタンスを取得します.
	//!<
	//!< @return	インスタンス.
	/*--------------------------------------------------------------------------------------*/
	public static QuestMenuDailyMission GetInstance()
	{
		return MenuBaseSingleton<QuestMenuDailyMission>.GetInstance( "Prefabs/MyPage/Quest/SelectDailyMissionMenu" );
	}

	/*--------------------------------------------------------------------------------------*/
	/*!
	 * @brief			進行の取得
	 * @date			2015.12.10
	 * @return			進行
	 */
	/*--------------------------------------------------------------------------------------*/
	public MenuManagerBase Manager
	{
		// Returns the QuestMenu singleton rather than this menu.
		get { return QuestMenu.GetInstance(); }
	}

	/*--------------------------------------------------------------------------------------*/
	//!< 初期化.
	/*--------------------------------------------------------------------------------------*/
	protected override void Awake()
	{
		base.Awake();

		// The menu stays hidden until Begin activates it.
		this.gameObject.SetActive( false );

		m_ViewObject = null;
	}

	/*--------------------------------------------------------------------------------------*/
	/*!
	 * @brief			初期化
	 * @date			2015.12.10
	 */
	public override void Initialize()
	{
		LoadMapImage();

		// With Non, Update does nothing and Prev declines back navigation until Begin runs.
		m_MenuState = MenuState.Non;
	}

	/*==========================================================================================================*/

	public override bool IsInitializeEnd()
	{
		// A cancelled initialization never reports completion.
		if( IsInitializeCancel() == true ){ return false; }
		
		// Done once the current event quest holds at least one entry; the background image is not
		// awaited, so Begin can run while the map is still loading.
		if( dataContainer.getCurrentEventQuest().quest.Length > 0 )
		{
			return true;
		}
		
		return false;
	}
	
	/*--------------------------------------------------------------------------------------*/
	/*!
	 * @brief			デイリーミッション背景マップ画像の読み込み
	 * @date			2015.12.10
	 */
	private void LoadMapImage()
	{
		WaitIcon.Go( 0.8f );

		// Each call, including each retry from the error popup, makes a new loader instance.
		var loader		= Instantiate( Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto") ) as AssetBundleLoadAuto;
		var finishFunc	= new Action<UnityEngine.Object>(
			( asset ) =>
			{
				// The load completes later, possibly after this menu was destroyed; Unity's
				// overloaded equality makes a destroyed object compare equal to null, so the
				// texture is not touched then.
				if( this != null && this.gameObject != null )
				{
					m_AssetBundleObjects = null;

					GameObject obj        = (GameObject)asset;
					// A loaded object without a UITexture leaves the map empty, yet the wait icon
					// still stops.
					UITexture  imageLabel = obj.GetComponent<UITexture>();
					if( imageLabel != null )
					{
						m_LocalMap.mainTexture = imageLabel.mainTexture;
					}

					WaitIcon.Stop();
				}
			}
		);
		var errorFunc = new Action(
			() =>
			{
				if( this.gameObject != null )
				{
					WaitIcon.Stop();
			
					// The retry callback reruns this whole method, so a new wait icon and a new
					// loader are started.
					PopupError.Open
					(
						m_AssetBundleObjects,
						() =>
						{
							LoadMapImage();
						}
					);
					m_AssetBundleObjects = null;
				}
			}
		);

		// Cleared before the data checks so an earlier map never stays visible, even when no file
		// ends up being requested.
		m_LocalMap.mainTexture = null;

        LitJson.CalreTo.EventQuestContainer eventQuest = dataContainer.getCurrentEventQuest();
		// Any missing level of event data ends the load with no file request, and WaitIcon is
		// stopped.
		if( eventQuest == null )
		{
			WaitIcon.Stop();
			return;
		}
		if( eventQuest.quest == null || eventQuest.quest.Length == 0 )
		{
			WaitIcon.Stop();
			return;
		}
		if( eventQuest.quest[0].quest == null || eventQuest.quest[0].quest.Length == 0 )
		{
			WaitIcon.Stop();
			return;
		}

		var path     = "Event/Bg/";
		// Only the first quest of the first group is used; for example, a banner_url of "01" would
		// request "Event/Bg/tx_q_bg_week01".
		var filename = "tx_q_bg_week" + eventQuest.quest[0].quest[0].banner_url;
		m_AssetBundleObjects = loader.LoadStart( path + filename, finishFunc, errorFunc );
	}

	/*--------------------------------------------------------------------------------------*/
	/*!
	 * @brief			開始
	 * @date			2015.12.10
	 */
	public override void Begin()
	{
		this.gameObject.SetActive( true );

		m_MenuState = MenuState.Run;

		// The node is built only when absent, so repeated Begin calls without End reuse it.
		if( m_ViewObject == null )
		{
			m_ViewObject      = Instantiate( m_PrefabViewObject ) as DailyEventNode;
			// Parented to the menu and reset to its origin at unit scale so it sits inside this
			// menu's layout.
			m_ViewObject.transform.parent         = this.transform;
			m_ViewObject.transform.localPosition  = Vector3.zero;
			m_ViewObject.transform.localScale     = Vector3.one;
			m_ViewObject.gameObject.SetActive( true );
		}

		//フレンド指名ボタン
		System.Action	cb_Friend	= delegate()
		{
			// Marks the shared quest type as Daily before the transition; the drop mission menu
			// sets Drop at the same point.
			dataContainer.QuestTypeID = dataContainer.QuestType.Daily;
	        MyPageTransControl.Instance.Trans( "QuestFriendMenu", null );
		};

		//ショップボタン
		System.Action	cb_Shop		= delegate()
		{
			MyPageTransControl.Instance.Trans( "ShopMenu", null );
		};
		m_ViewObject.Initialize( cb_Friend, cb_Shop );

		// 共通のProfile.ReturnボタンのCallback設定
		System.Action cb_SubStatusReturn = delegate()
		{
			MyPageTransControl.Instance.Back();
		};
		// The shared status-bar return button is rebound on every Begin to go back one screen.
		MenuStatusBar.GetInstance().SetHpExpBar_Return( cb_SubStatusReturn );

		MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.Mission );

	}

	/*--------------------------------------------------------------------------------------*/
	/*!
	 * @brief			終了
	 * @date			2015.12.10
	 */
	public override void End()
	{
		// Destroying and nulling the node makes the next Begin build a fresh one.
		Destroy( m_ViewObject.gameObject );
		m_ViewObject = null;

		m_LocalMap.mainTexture = null;
		m_AssetBundleObjects   = null;

		this.gameObject.SetActive( false );
		
		// Runs after the texture and handle references are dropped, so this menu no longer holds
		// the map image.
		Resources.UnloadUnusedAssets();
	}

	/*--------------------------------------------------------------------------------------*/
	/*!
	 * @brief			終了開始
	 * @date			2015.12.10
	 * @return			終了開始フラグ
	 */
	public override bool Prev()
	{
        // An alert window open in QuestMenu blocks back navigation.
        if (QuestMenu.GetInstance().IsOpenAlretMessageWindow())
        {
            return false;
        }

		// In Non or AppReview, back is refused without playing the cancel sound.
		if( m_MenuState != MenuState.Run ){ return false; }
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}
	
	/*--------------------------------------------------------------------------------------*/
	/*!
	 * @brief			更新
	 * @date			2015.12.10
	 */
	private void Update()
	{
		switch( m_MenuState )
		{
		case MenuState.Non:
			break;
			
		case MenuState.Run:
            // レビューウィンドウ表示チェック
            if (dataContainer.IsPopupReviewWindow)
            {
                // The flag is cleared first so one request opens exactly one review window;
                // AppReview stops further checks until the OK callback restores Run.
                dataContainer.IsPopupReviewWindow = false;
                m_MenuState = MenuState.AppReview;
                System.Action ok = delegate()
                {
                    m_MenuState = MenuState.Run;
                };
                var reviewWindow = new OpenReviewWindow();
                reviewWindow.Open(ok);
            }
			break;

        case MenuState.AppReview:
			break;
		}
	}

	/*==========================================================================================================*/

}
