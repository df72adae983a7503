/*
 * Drives the story mission menu, which shows one page per story entry in a horizontally scrolling,
 * wrapping grid with arrow buttons and a next-reward panel. Awake caches child labels and sprites
 * by name and hides the menu. Initialize parents it under the quest menu and starts the event
 * atlas, background and extra asset bundle loads. It also creates and fills the pages and wires
 * the web view button. IsInitializeEnd is polled until all of that has loaded, then Begin lays out
 * the pages, applies the atlas and shows the reward. Update and Prev act only in the Run state,
 * and End parks the menu again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using LitJson.CalreTo;

public class QuestMenuStoryMission2 : MenuBaseSingleton<QuestMenuStoryMission2>
{
	/// <summary>
	/// Prev and the review check in Update act only in Run, which Begin sets. AppReview and WebView
	/// block Prev until the popup's close callback sets Run again.
	/// </summary>
	private enum MenuState
	{
		Non,
		Run,
		AppReview,
		WebView,
	}
	
	private MenuState m_MenuState = MenuState.Non;
	
	/// <summary>
	/// Keyed by GameObject name, and the first sprite with a name wins. UpdateInfo indexes
	/// StateFrame, ItemFrame, Image1, Image2 and Badge directly, so these children must exist.
	/// </summary>
	private Dictionary<string, UISprite> m_Sprites;
	
	[SerializeField]
	private QuestMenuStoryMissionScrollButton m_ScrollButton;
	
	//実際に生成されて移動する壁紙
	private List<QuestStoryMissionPage2> m_Pages;
	
	[SerializeField]
	private ListScrollButton m_Left;
	[SerializeField]
	private ListScrollButton m_Right;
	[SerializeField]
	private Transform	Bench;
	[SerializeField]
	private GameObject m_PageGrid;
	/// <summary>
	/// All three are taken from m_PageGrid in Awake.
	/// </summary>
	private UICenterOnChild m_CenterOnChild;
	private GridItemList m_GridItemList;
	private UIWrapContent m_WrapContent;
	
	[SerializeField]
	private UIPanel m_PagePanel;
	
	[SerializeField]
	private OnClickCallAction m_WebViewInfoButton;


	private Dictionary<string, UILabel> m_Labels;

	private FaceIcon m_FaceIcon;
	[SerializeField]
	private Transform m_ItemIconPivot;

	/// <summary>
	/// Set by the atlas load callback in LoadPartsImage, and null when the event has no atlas_url
	/// or before the load finishes.
	/// </summary>
	private UIAtlas m_Atlas;
	private AssetBundleObjects m_AtlasAssetBundle;
	/// <summary>
	/// True while an atlas load is pending; IsInitializeEnd waits on it.
	/// </summary>
	private bool m_AtlasLoading = false;

	private AssetBundleObjects m_AssetBundleObjects;
	
	/// <summary>
	/// Created once, on the first Initialize, and reused on later calls.
	/// </summary>
	private AssetBundleLoader m_AssetBundleLoader;

	public static QuestMenuStoryMission2 GetInstance()
	{
		return MenuBaseSingleton<QuestMenuStoryMission2>.GetInstance( "Prefabs/MyPage/Quest/Story/SelectStoryMissionMenu2" );
	}

	/// <summary>
	/// Initialize parents this menu under the transform of the QuestMenu instance.
	/// </summary>
	public override MenuManagerBase Manager{ get{ return QuestMenu.GetInstance(); } } 

	protected override void Awake()
	{
		base.Awake();

		m_Pages = new List<QuestStoryMissionPage2>();
		
		m_Labels = new Dictionary<string, UILabel>();
		
		// ラベルリストをDictionaryに入れる(検索をしやすくする為)
		UILabel[] labels = GetComponentsInChildren<UILabel>();
		// Duplicate names are skipped, so the first label found under a name is kept.
		for( int l = 0; l < labels.Length; l++ )
		{
			if( m_Labels.ContainsKey( labels[l].name ) )
			{
				continue;
			}
			
			m_Labels.Add( labels[l].name, labels[l] );
		}

		m_Sprites = new Dictionary<string, UISprite>();
		
		UISprite[] AllSprites = GetComponentsInChildren<UISprite>();
		for( int i = 0; i < AllSprites.Length; i++ )
		{
			if( m_Sprites.ContainsKey( AllSprites[i].name ) )
			{
				continue;
			}
			m_Sprites.Add( AllSprites[i].name, AllSprites[i] );
		}

		m_CenterOnChild = m_PageGrid.GetComponent<UICenterOnChild>();
		m_GridItemList = m_PageGrid.GetComponent<GridItemList>();
		m_WrapContent = m_PageGrid.GetComponent<UIWrapContent>();

		// The menu stays hidden until Begin activates it.
		gameObject.SetActive( false );
	}
	
	public override void Initialize()
	{
		// Reparenting happens only on the first call; later calls keep the current parent and
		// layout.
		if( transform.parent == null )
		{
			transform.parent = Manager.transform;
			transform.localScale = Vector3.one;
			transform.localPosition = Vector3.zero;
		}
		
		// The atlas load is started before the other loads and runs alongside them.
		LoadPartsImage();
		
//		背景のロード
		string path = "Event/Bg/";
		string name = "tx_q_bg_story0";
		
		// Storylist[0] supplies the event-wide data, so Storylist must be non-empty; the default
		// background name is used when bd_url is null or empty.
		if( dataContainer.Storylist[0].eventdata.bd_url != null && dataContainer.Storylist[0].eventdata.bd_url != string.Empty )
		{
			name = dataContainer.Storylist[0].eventdata.bd_url;
		}

		BackGroundManager.LoadSetBGAssetBundle( path + name );

//		ページ数の決定
		int pageNum = dataContainer.Storylist.Length;
		// With two stories the grid gets four pages, which show the two stories in turn.
		if( pageNum == 2 )
		{
			pageNum = 4;
		}
		
		QuestStoryMissionPage2 prefab = Resources.Load<QuestStoryMissionPage2>( "Prefabs/MyPage/Quest/Story/StoryMissionNode2" );
		
		// Only missing pages are created. Pages persist across calls, so the list never shrinks,
		// and Begin parks any surplus pages.
		for( int i = m_Pages.Count; i < pageNum; i++ )
		{
			QuestStoryMissionPage2 one = (QuestStoryMissionPage2)Instantiate( prefab );
			
			one.transform.parent = m_PageGrid.transform;
			one.transform.localPosition = Vector3.one;
			one.transform.localPosition = Vector3.zero;
			
			m_Pages.Add( one );
		}
		
		// Every page, old or new, is renumbered so that Index matches its list position.
		for( int i = 0; i < m_Pages.Count; i++ )
		{
			m_Pages[ i ].Index = i;
		}
		
//		ページ初期化
		int currentnum = dataContainer.EventQuestSelectId;
		
		Action ShopAction = () =>
		{
			MyPageTransControl.Instance.Trans( "ShopMenu" );
		};
		
		Action TroubleController = () =>
		{
			dataContainer.QuestTypeID = dataContainer.QuestType.Story;
			MyPageTransControl.Instance.Trans( "QuestFriendMenu" );
		};
		
		for( int i = 0; i < pageNum; i++ )
		{
			// Rotates the stories so page 0 shows the selected one. For example, with 3 stories
			// and EventQuestSelectId 2, the pages get 2, 0, 1. With 2 stories and id 1, the four
			// pages get 1, 0, 1, 0. The id must be non-negative, since C# % keeps the sign of the
			// left operand.
			int pageindex = ( currentnum + i ) % dataContainer.Storylist.Length;
			EventQuestContainer questContainer = dataContainer.Storylist[ pageindex ];

			m_Pages[ i ].Initialize( questContainer, ShopAction, TroubleController );
		}
		
		List<string> ot_asurlList = new List<string>();
		
		// Gathers the distinct non-empty ext_bundle_url values from the first quest of each story.
		// Every story needs at least one quest.
		for( int i = 0; i < dataContainer.Storylist.Length; i++ )
		{
			var Container = dataContainer.Storylist[i];
			
			var quest0 = Container.quest[0];
			
			for( int q = 0;  q < quest0.ext_bundle_url.Length; q++ )
			{
				if( quest0.ext_bundle_url[q] == null ){ continue; }
				if( quest0.ext_bundle_url[q] == string.Empty ){ continue; }
				
				if( ot_asurlList.Contains( quest0.ext_bundle_url[q] ) ){ continue; }
				
				ot_asurlList.Add( quest0.ext_bundle_url[q] );
			}
		}
		
		if( m_AssetBundleLoader == null )
		{
			AssetBundleLoader prefab1 = Resources.Load<AssetBundleLoader>("OnRom/MyPage/AssetBundleLoader" );
			m_AssetBundleLoader = (AssetBundleLoader)Instantiate( prefab1 );
		}
		
		m_AssetBundleLoader.LoadAssetBundles( ot_asurlList.ToArray(), 2, false );
		
		// Does nothing when there are no stories or webview_url is empty. Otherwise it opens a
		// popup and sets WebView, and the popup's close callback restores Run.
		m_WebViewInfoButton.m_Action = delegate
		{	
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			
			if( dataContainer.Storylist == null ){ return;}
			if( dataContainer.Storylist.Length <= 0 ){ return;}
			
			if( dataContainer.Storylist[0].eventdata.webview_url != string.Empty )
			{
				m_MenuState = MenuState.WebView;
				
				var webViewPopup = Global.CreateWebViewObject().GetComponent<WebViewPopup>();
				
				webViewPopup.Opening(
					
					new WebViewPopup.InitialState()
					.Set( "報酬一覧", dataContainer.Storylist[ 0 ].eventdata.webview_url,
					delegate
					{
						m_MenuState = MenuState.Run;
					} )
					.SetURLParameter( "&page=0" )
					.SetReceiver( delegate( string link )
					{
						CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
						// A tapped link is handed to ChangeMenu, and the popup closes only when
						// ChangeMenu reports success.
						if( MainMenu.GetInstance().ChangeMenu( link, Manager ) )
						{
							webViewPopup.Close();
						}
					})
					.SetFullMode( new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60))
					.SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(()=>
					{
						// Full mode hides the main menu root on entry and shows it again on exit.
						Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
					}, ()=>
					{
						Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
					}))
				);
			}
			
		};
	}

	public override bool IsInitializeEnd()
	{
		// Ready only when the background, every shown page, the extra bundles and any requested
		// atlas have all loaded. Initialize must run first.
		if( IsInitializeCancel() ){ return false; }
		
		// Must be called after Initialize, because it reads m_Pages and m_AssetBundleLoader, which
		// Initialize sets up.
		if( !BackGroundManager.IsLoadSetBGAssetBundle() ){ return false; }
		
		int pageNum = dataContainer.Storylist.Length;
		// This page count must match the one in Initialize; otherwise the loop below reads pages
		// that were never initialised.
		if( pageNum == 2 )
		{
			pageNum = 4;
		}
		
		for( int i = 0; i < pageNum; i++ )
		{
			if( !m_Pages[i].IsInitialize() ){ return false; }
		}
		
		if( !m_AssetBundleLoader.IsComplete() ){ return false; }
		
		if( m_AtlasLoading ){ return false; }
		
		return true;
	}
	
	/// <summary>
	/// Each call makes a new AssetBundleLoadAuto and shows the wait icon, which Begin or the error
	/// path stops.
	/// </summary>
	private void LoadPartsImage()
	{
		WaitIcon.Go( 0.8f );

		var Prefab1 = Resources.Load<AssetBundleLoadAuto>( "Prefabs/System/AssetBundleLoadAuto" );
		
		var loader1 = (AssetBundleLoadAuto)Instantiate( Prefab1 );
		
		Action<UnityEngine.Object> TaskCallback = delegate( UnityEngine.Object asset )
		{
			// The load can finish after the menu is destroyed, so a destroyed object returns
			// early.
			if( this == null ){ return; }
			if( gameObject == null ){ return; }
			
			m_AtlasAssetBundle = null;
			m_AtlasLoading = false;
			
			// The loaded asset must be a GameObject. m_Atlas is set only when it carries a
			// UIAtlas; otherwise it stays null.
			GameObject gObj = (GameObject)asset;
			UIAtlas atlas = gObj.GetComponent<UIAtlas>();

			if( atlas != null )
			{
				m_Atlas = atlas;
			}
		};
		
		Action ErrorCallback = delegate
		{
			if( gameObject == null ){ return; }
			
			WaitIcon.Stop();
			
			// The error popup receives the pending loader handle, and its retry runs
			// LoadPartsImage again. m_AtlasLoading stays true until a later load succeeds, so
			// IsInitializeEnd keeps waiting.
			PopupError.Open
			(
				 m_AtlasAssetBundle,
				delegate
				{
					LoadPartsImage();
				}
			);
			
			m_AtlasAssetBundle = null;
		};

		// Cleared first so an old atlas never carries over. With a null or empty atlas_url,
		// nothing is loaded and the wait icon runs until Begin stops it.
		m_Atlas = null;
		m_AtlasLoading = false;
		
		string atlasname = dataContainer.Storylist[0].eventdata.atlas_url;
		if( string.IsNullOrEmpty( atlasname ) ){ return; }
		
		m_AtlasLoading = true;
		// The handle is held only while the load is pending, for use by the error popup.
		m_AtlasAssetBundle = loader1.LoadStart( "Event/quest/" + atlasname, TaskCallback, ErrorCallback, false );
	}
	
	//アクティブ
	public override void Begin()
	{
		// Must come after IsInitializeEnd returns true, so that the pages and the atlas are ready.
		gameObject.SetActive( true );

		WaitIcon.Stop();
		
		MoveArrow();

		MenuStatusBar.GetInstance().SetHpExpBar_Return( delegate()
		{
			MyPageTransControl.Instance.Trans( "EventQuestMenu", true );
		} );

		int pageNum = dataContainer.Storylist.Length;
		
		// The real story count is kept for the scroll button, while the arrows get the padded
		// count; 2 stories give 2 and 4.
		int setPageNum = pageNum;
		
		if( pageNum == 2 )
		{
			pageNum = 4;
		}

		for( int i = 0; i < m_Pages.Count; i++ )
		{
			if( i < pageNum )
			{
				m_Pages[ i ].gameObject.SetActive( true );
				
				m_Pages[ i ].transform.localScale = Vector3.one;

				// Pages sit 1136 units apart on x, so page 2 sits at 2272.
				float hosei = i * 1136.0f;
				m_Pages[ i ].transform.localPosition = new Vector3( hosei, 0.0f, 0.0f );
				
				// Pages receive a null atlas when none was loaded.
				m_Pages[ i ].SetAtlas( m_Atlas );
			}
			else
			{
				// Pages beyond pageNum leave the grid, so the grid holds only the pages that are
				// shown.
				m_Pages[ i ].transform.parent = Bench;
				m_Pages[ i ].gameObject.SetActive( false );
				m_Pages[ i ].transform.localPosition = Vector3.zero;
			}
		}
		
		// Re-sorting runs after the reparenting and positioning above, so it sees the final set of
		// pages.
		m_WrapContent.SortBasedOnScrollMovement();
		
		for( int i = 0; i < pageNum; i++ )
		{
			m_Pages[ i ].Begin();
		}

		m_PagePanel.transform.localPosition = new Vector3( 0.0f, 19.0f, 0.0f );
		m_PagePanel.clipOffset = new Vector2( 29.0f, 0.0f );

		// Recentres after the page and panel positions are set, so it centres against the new
		// layout.
		m_CenterOnChild.Recenter();
		m_GridItemList.m_CenterOnChild = m_CenterOnChild;
		
		m_ScrollButton.Initialize( setPageNum );
		m_Left.Initialize( pageNum );
		m_Right.Initialize( pageNum );
		
		UpdateInfo();
		
		MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.Mission );
		
		// Shows the background requested in Initialize.
		BackGroundManager.EnableBGAssetBundle();

		// Setting Run enables Prev and the review check in Update.
		m_MenuState = MenuState.Run;
	}
	
	//非アクティブ
	public override void End()
	{
		for( int i = 0; i < m_Pages.Count; i++ )
		{
			// Pages parked under Bench return to the grid, so the next Begin starts from the full
			// list.
			m_Pages[i].transform.parent = m_PageGrid.transform;
		}

		m_AssetBundleObjects = null;
		gameObject.SetActive( false );

		Resources.UnloadUnusedAssets();
	}
	
	//戻る
	public override bool Prev()
	{
		// Returns false, leaving the back action unhandled, while an alert window is open or a
		// popup holds the state.
		if( QuestMenu.GetInstance().IsOpenAlretMessageWindow() ){ return false; }
		if( m_MenuState != MenuState.Run ){ return false; }
		
		CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
		
		MyPageTransControl.Instance.Back();
		
		return true;
	}
	
	private void	Update()
	{
		switch( m_MenuState )
		{
			case MenuState.Run:
			
				// The flag is cleared as it is read, and AppReview stops a second window from
				// opening until the callback restores Run.
				if( dataContainer.IsPopupReviewWindow )
				{
					dataContainer.IsPopupReviewWindow = false;
					m_MenuState = MenuState.AppReview;
					
					Action Callback = delegate
					{
						m_MenuState = MenuState.Run;
					};
					
					OpenReviewWindow opn = new OpenReviewWindow();
					opn.Open( Callback );
					
				}
			break;
		}
	}

	//矢印の移動アニメーション
	private void MoveArrow()
	{
		// The right arrow moves from x 454 inward to 444 and back every second, looping; the left
		// arrow mirrors this at negative x.
		Vector3[] carve = new Vector3[3];
		carve[0] = new Vector3( 454.0f, 0.0f, 0.0f );
		carve[1] = new Vector3( 444.0f, 0.0f, 0.0f );
		carve[2] = new Vector3( 454.0f, 0.0f, 0.0f );
		
		Hashtable hash = new Hashtable();
		hash.Add("islocal",true);
		hash.Add("path",carve);
		hash.Add("movetopath",false);
		hash.Add("time",1.0f);
		hash.Add("easetype" , iTween.EaseType.linear );
		hash.Add( "looptype", iTween.LoopType.loop );
		iTween.MoveTo( m_Right.gameObject , hash );
		
		Vector3[] carve2 = new Vector3[3];
		carve2[0] = new Vector3( -454.0f, 0.0f, 0.0f );
		carve2[1] = new Vector3( -444.0f, 0.0f, 0.0f );
		carve2[2] = new Vector3( -454.0f, 0.0f, 0.0f );
		
		Hashtable hash2 = new Hashtable();
		hash2.Add("islocal",true);
		hash2.Add("path",carve2);
		hash2.Add("movetopath",false);
		hash2.Add("time",1.0f);
		hash2.Add("easetype" , iTween.EaseType.linear );
		hash2.Add( "looptype", iTween.LoopType.loop );
		iTween.MoveTo( m_Left.gameObject , hash2 );
		
		
	}
	
	private void UpdateInfo()
	{
		EventQuestContainer elementContainer = dataContainer.Storylist[0];

		PresentContainer reward = elementContainer.eventdata.next_reward;
		
		// A placeholder reward is used when next_reward is null, so the code below never reads
		// through a null reward.
		if( reward == null )
		{
			reward = new PresentContainer();
			reward.name = "ダミーデータ";
			reward.contents_type = 0;
			reward.card_id = 0;
			reward.element_type = 0;
			reward.army_type = 0;
			reward.badge_rarity = 0;
			reward.badge_id = 0;
		}

		// Labels are checked with ContainsKey, but the sprites below are indexed directly.
		if( m_Labels.ContainsKey("TotalPoint") )
		{
			m_Labels["TotalPoint"].text		= elementContainer.eventdata.text_1;
		}

		if( m_Labels.ContainsKey("NextPoint") )
		{
			m_Labels["NextPoint"].text		= elementContainer.eventdata.text_2;
		}

		if( m_Labels.ContainsKey("Reward") )
		{
			m_Labels["Reward"].text			= reward.name;
		}

		// The state frame is reskinned only when the event atlas was loaded.
		if( m_Atlas != null )
		{
			m_Sprites["StateFrame"].atlas		= m_Atlas;
			m_Sprites["StateFrame"].spriteName	= "tx_q_event_pointbg";
			m_Sprites["StateFrame"].MakePixelPerfect();
		}

		

		// The face icon is created once, under m_ItemIconPivot, and reused on later calls.
		if( m_FaceIcon == null )
		{
			FaceIcon prefab = (FaceIcon)Resources.Load<FaceIcon>("OnRom/MyPage/FaceIcon");
			m_FaceIcon = (FaceIcon)Instantiate(prefab);
			m_FaceIcon.transform.parent = m_ItemIconPivot;
			m_FaceIcon.transform.localScale = Vector3.one;
			m_FaceIcon.transform.localPosition = Vector3.zero;
			m_FaceIcon.m_Depth = 2;
		}

		// Every reward visual is hidden first, so a previous reward never stays visible; with
		// contents_id 0 or less, nothing is shown.
		m_FaceIcon.gameObject.SetActive(false);
		m_Sprites["ItemFrame"].enabled = false;
		m_Sprites["Image1"].enabled = false;
		m_Sprites["Image2"].enabled = false;
		m_Sprites["Badge"].enabled = false;
		
		if( reward.contents_id > 0 )
		{
			switch( (PresentContainer.CONTENT_TYPE)reward.contents_type )
			{
			case PresentContainer.CONTENT_TYPE.STONE:
				m_Sprites["ItemFrame"].enabled = true;
				m_Sprites["Image1"].enabled = true;
				m_Sprites["Image1"].spriteName = "tx_t_login_icon_uni";
				m_Sprites["Image1"].MakePixelPerfect();
				break;
				
			case PresentContainer.CONTENT_TYPE.ORB:
				m_Sprites["ItemFrame"].enabled = true;
				m_Sprites["Image1"].enabled = true;
				m_Sprites["Image1"].spriteName = "tx_t_login_icon_orb";
				m_Sprites["Image1"].MakePixelPerfect();
				break;
				
			case PresentContainer.CONTENT_TYPE.CARD:
				m_FaceIcon.Set( reward.card_id , reward.element_type , reward.army_type );
				m_FaceIcon.gameObject.SetActive(true);
				break;
				
			case PresentContainer.CONTENT_TYPE.BADGE:
				m_Sprites["ItemFrame"].enabled = true;
				m_Sprites["Badge"].enabled = true;
				
				string iconname		= MyPageData.GetBadgeIconName( reward.badge_id , reward.badge_rarity );
				m_Sprites["Badge"].spriteName	= iconname;
				m_Sprites["Badge"].MakePixelPerfect();
				break;
				
			case PresentContainer.CONTENT_TYPE.ITEM:
				// D3 pads to three digits: item_id 7 gives tx_i_item007, while 1234 gives
				// tx_i_item1234 with no truncation.
				string num_str	= reward.item_id.ToString("D3");
				m_Sprites["ItemFrame"].enabled = true;
				m_Sprites["Image2"].enabled = true;
				m_Sprites["Image2"].spriteName		= "tx_i_item" + num_str;
				m_Sprites["Image2"].MakePixelPerfect();
				break;
				
			case PresentContainer.CONTENT_TYPE.JEWEL:
				m_Sprites["ItemFrame"].enabled = true;
				m_Sprites["Image1"].enabled = true;
				m_Sprites["Image1"].spriteName = "tx_t_login_icon_jw";
				m_Sprites["Image1"].MakePixelPerfect();
				break;
				
			case PresentContainer.CONTENT_TYPE.MEDAL:
				m_Sprites["ItemFrame"].enabled = true;
				m_Sprites["Image1"].enabled = true;
				m_Sprites["Image1"].spriteName = "tx_t_login_icon_medal";
				m_Sprites["Image1"].MakePixelPerfect();
				break;
				
			// These types show no icon or frame.
			case PresentContainer.CONTENT_TYPE.TITLE:
				break;
				
			case PresentContainer.CONTENT_TYPE.ICON:
				break;
				
			case PresentContainer.CONTENT_TYPE.REPUTATION:
				break;
				
			case PresentContainer.CONTENT_TYPE.TICKET:
				break;
				
			case PresentContainer.CONTENT_TYPE.FRIEND:
				m_Sprites["ItemFrame"].enabled = true;
				m_Sprites["Image1"].enabled = true;
				m_Sprites["Image1"].spriteName = "tx_t_login_icon_friend";
				m_Sprites["Image1"].MakePixelPerfect();
				break;
				
			// An unknown type logs an error and leaves every reward visual hidden.
			default:
				Debug.LogError( "PresentNode - Set : " + reward.contents_type );
				break;
			}
		}

	}
	
	
}
