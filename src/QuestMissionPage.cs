/*
 * Builds one page of a quest-area mission screen with NGUI widgets, for the area found by adding
 * Index to the shared area selection. Awake indexes child labels, sprites, number displays and
 * click targets by GameObject name. Initialize then creates the icons and the cursor, starts the
 * title plate and decoration bundle loads, and calls SetPage. The caller then polls
 * IsInitiliazeEnd, which moves the title plate load forward on each call. SetPage fills the page
 * for Normal or Ex mode and rebinds every click action, and the mode switch button calls it again.
 * Selection state is shared with other screens through dataContainer, mainly the selection ids and
 * SelectAreaMode.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Ionic.Zlib;
using Ionic.Zip;

using LitJson.CalreTo;

public class QuestMissionPage : MonoBehaviour
{
	/// <summary>
	/// Offset added to dataContainer.QuestAreaSelectId before wrapping by the area count: selection
	/// 4, Index 1 and 5 areas give area (4+1)%5 = 0.
	/// </summary>
	public int Index;

	/// <summary>
	/// Called with Index and the new mode after the mode switch toggles; Initialize resets it to
	/// null, so subscribers must attach after Initialize.
	/// </summary>
	public Action<int, int> ChangeMode;

	/// <summary>
	/// Keyed by GameObject name; when names repeat, the first component found keeps the name.
	/// </summary>
	private Dictionary<string, UILabel> m_Labels;
	private Dictionary<string, UISprite> m_Sprites;

	[SerializeField] private Animator m_PrefabClearIcon;
	[SerializeField] private Animator m_PrefabCompleteIcon;

	/// <summary>
	/// Pivot name to the bundle URL requested for it; a pivot whose recorded URL matches is not
	/// loaded again.
	/// </summary>
	private Dictionary<string, string> m_LoadedObjectName;
	/// <summary>
	/// Pivot name to the decoration instantiated under it; an entry is destroyed when its pivot
	/// gets a different URL.
	/// </summary>
	private Dictionary<string, GameObject> m_LoadedObject;

	[SerializeField] private List<UISprite> m_NewIcon = new List<UISprite>();
	/// <summary>
	/// Filled in Initialize with one icon for each of the first three items, matching the three
	/// quest rows.
	/// </summary>
	private List<Animator> m_ClearIcon = new List<Animator>();
	private List<Animator> m_CompleteIcon = new List<Animator>();
	[SerializeField] private List<GameObject> m_Items = new List<GameObject>();
	[SerializeField] private List<Transform> m_DecorationPivot = new List<Transform>();
	[SerializeField] private List<Transform> m_DecorationPivotEx = new List<Transform>();
	private List<AssetBundleObjects> m_Objects = new List<AssetBundleObjects>();
	private Dictionary<string, OnClickCallAction> m_Click;
	[SerializeField] private GameObject m_PrefabCursor;
	private GameObject m_Cursor;
	[SerializeField] private Transform m_LevelPivot;
	[SerializeField] private UISprite m_AreaElement;
	[SerializeField] private UITexture m_TitlePlate;
	[SerializeField] private Transform m_Pivot;

	/// <summary>
	/// Number displays keyed by name; SetPage writes "EasyLPCost", "NormalLPCost" and "HardLPCost".
	/// </summary>
	private Dictionary<string, AtlasNumber> m_LPCostValue;

	/// <summary>
	/// Keyed by "Easy", "Normal", "Hard" and their "Ex" forms; SetPage hides every value and then
	/// shows only the keys for the current mode.
	/// </summary>
	private Dictionary<string, GameObject> m_LPInfo;
	/// <summary>
	/// Null or empty counts as finished in IsLPInfoLoadFinish.
	/// </summary>
	private List<string> m_Loading;

	/// <summary>
	/// Index into both the normal and the Ex area arrays.
	/// </summary>
	private int m_SelectArea;
	/// <summary>
	/// 0, 1 or 2 for Easy, Normal and Hard; it indexes disp_clear, the per-quest level arrays and
	/// the cursor names.
	/// </summary>
	private int m_SelectGameLevel;

	private QuestAreaContainer m_AreaData;
	/// <summary>
	/// Null whenever IsSelectExPage was false during Initialize.
	/// </summary>
	private QuestAreaContainer m_AreaDataEx;

	private string m_TitlePlateFileName = string.Empty;
	private AssetBundleObjects m_TitlePlateObjects;
	/// <summary>
	/// Handle from assetBundleManager.Load, passed later to Get and then Unload.
	/// </summary>
	private int				obj_load_no = Global.LoadInitialValue;

	private Action m_ChangeShop;
	private Action m_ChangeSelectFriend;
	
	void Awake()
	{
		// GetComponentsInChildren is called without includeInactive, so children that are inactive
		// at Awake are not indexed, and later lookups by their names throw KeyNotFoundException.
		m_Labels = new Dictionary<string, UILabel>();
		UILabel[] label = this.gameObject.GetComponentsInChildren<UILabel>();
		for( int i=0; i<label.Length; i++ )
		{
			string name = label[i].name;
			if( m_Labels.ContainsKey( name ) )
			{
				continue;
			}
			m_Labels.Add( name, label[i] );
		}

		m_Sprites = new Dictionary<string, UISprite>();
		UISprite[] sprite = this.gameObject.GetComponentsInChildren<UISprite>();
		for( int i=0; i<sprite.Length; i++ )
		{
			string name = sprite[i].name;
			if( m_Sprites.ContainsKey( name ) )
			{
				continue;
			}
			m_Sprites.Add( name, sprite[i] );
		}

		m_LPCostValue = new Dictionary<string, AtlasNumber>();
		AtlasNumber[] atlas_num = this.gameObject.GetComponentsInChildren<AtlasNumber>();
		for( int i=0; i<atlas_num.Length; i++ )
		{
			string name = atlas_num[i].name;
			if( m_LPCostValue.ContainsKey( name ) )
			{
				continue;
			}
			m_LPCostValue.Add( name, atlas_num[i] );
		}

		m_Click = new Dictionary<string, OnClickCallAction>();
		OnClickCallAction[] calls = this.gameObject.GetComponentsInChildren<OnClickCallAction>();
		for( int i=0; i<calls.Length; i++ )
		{
			string name = calls[i].name;
			if( m_Click.ContainsKey( name ) )
			{
				continue;
			}
			m_Click.Add( name, calls[i] );
		}

		m_LPInfo = new Dictionary<string, GameObject>();

		m_LoadedObjectName = new Dictionary<string, string>();
		m_LoadedObject = new Dictionary<string, GameObject>();
	}

	public void Initialize( Action change_shop = null, Action change_select_friend = null )
	{
		m_ChangeShop = change_shop;
		m_ChangeSelectFriend = change_select_friend;
		// Clears subscribers from an earlier use of this page.
		ChangeMode = null;

		// Starts at the current count, so calling Initialize again adds nothing once three icons
		// exist; m_Items needs at least three entries.
		for( int i=m_ClearIcon.Count; i<3; i++ )
		{
			GameObject obj = NGUITools.AddChild( m_Items[i].gameObject, m_PrefabClearIcon.gameObject );
			Animator anim = obj.GetComponent<Animator>();
			anim.transform.localPosition = new Vector3( -143, 47 );
			m_ClearIcon.Add( anim );
		}

		for( int i=m_CompleteIcon.Count; i<3; i++ )
		{
			GameObject obj = NGUITools.AddChild( m_Items[i].gameObject, m_PrefabCompleteIcon.gameObject );
			Animator anim = obj.GetComponent<Animator>();
			anim.transform.localPosition = new Vector3( -112, 47 );
			m_CompleteIcon.Add( anim );
		}

		if( m_Cursor == null )
		{
			m_Cursor = NGUITools.AddChild( m_LevelPivot.gameObject, m_PrefabCursor );
			m_Cursor.transform.localPosition = new Vector3( -342, -130 );
		}

		// m_AreaData must be set before IsSelectExPage runs, because that check reads
		// m_AreaData.isClear().
		m_SelectArea = dataContainer.QuestAreaSelectId + Index;
		m_SelectArea %= dataContainer.getCurrentQuestMap().area.Length;
		m_AreaData = dataContainer.getCurrentQuestMap().area[m_SelectArea];
		if( IsSelectExPage() )
		{
			m_AreaDataEx = dataContainer.getCurrentQuestMapEx().area[m_SelectArea];
		}
		else
		{
			m_AreaDataEx = null;
		}
		// Country is zero-based, so country 0 gives "tx_q_mission_name01".
		m_TitlePlateFileName = string.Format( "tx_q_mission_name{0:D2}", m_AreaData.area.country + 1 );
		InitNamePlateLoad( m_TitlePlateFileName );
		LoadLPInfo( m_AreaData, m_DecorationPivot.ToArray() );
		// With a null Ex area this only hides the Ex pivots.
		LoadLPInfo( m_AreaDataEx, m_DecorationPivotEx.ToArray() );
		// SetPage falls back to Normal if the stored mode is Ex but the Ex page can't be selected.
		this.SetPage( dataContainer.SelectAreaMode[m_SelectArea] );
	}

	private void LoadLPInfo( QuestAreaContainer area_data, Transform[] pivots )
	{
		// Every pivot is hidden first; SetPage later shows the ones for the current mode.
		for( int i=0; i<pivots.Length; i++ )
		{
			pivots[i].gameObject.SetActive( false );
		}

		if( area_data == null )
		{
			return;
		}

		if( area_data.quest == null )
		{
			return;
		}

		if( area_data.quest.Length == 0 )
		{
			return;
		}

		// Decoration URLs come only from the first quest, and URL i belongs to pivot i.
		if( area_data.quest[0].ext_bundle_url == null )
		{
			return;
		}

		for( int i=0; i<pivots.Length; i++ )
		{
			GameObject pivot = pivots[i].gameObject;

			if( i >= area_data.quest[0].ext_bundle_url.Length )
			{
				continue;
			}

			string url = area_data.quest[0].ext_bundle_url[i];
			if( url == null )
			{
				continue;
			}
			if( url == string.Empty )
			{
				continue;
			}

			string name = pivot.name;

			// If the pivot has a recorded URL and an object, a different URL destroys the object
			// and drops both records before loading again.
			if( m_LoadedObjectName.ContainsKey( name ) )
			{
				if( m_LoadedObjectName[name] == url )
				{
					continue;
				}

				if( m_LoadedObject.ContainsKey( name ) )
				{
					GameObject.Destroy( m_LoadedObject[name] );
					m_LoadedObject.Remove( name );
					m_LoadedObjectName.Remove( name );
				}
			}

			{
				// Declared as null first so the error retry delegate can call load again by name.
				Action<string> load = null;

				load = delegate( string url2 )
				{
					AssetBundleObjects objects = null;

					// Each attempt, retries included, instantiates a new loader from the Resources
					// prefab.
					AssetBundleLoadAuto auto_load = (AssetBundleLoadAuto)AssetBundleLoadAuto.Instantiate( Resources.Load<AssetBundleLoadAuto>( "Prefabs/System/AssetBundleLoadAuto" ) );

					// 読み込み完了
					Action<UnityEngine.Object> complete = delegate( UnityEngine.Object asset )
					{
						// Unity's == on a destroyed object returns true for null, so a page
						// destroyed during the load skips attaching.
						if( this != null )
						{
							if( this.gameObject != null )
							{
								GameObject m_LPInfoObject = (GameObject)GameObject.Instantiate( asset );
								// Only the first completion for a pivot name is parented under it,
								// reset to unit scale at the origin, and recorded.
								if( !m_LoadedObject.ContainsKey( name ) )
								{
									m_LPInfoObject.transform.parent = pivot.transform;
									m_LPInfoObject.transform.localScale = Vector3.one;
									m_LPInfoObject.transform.localPosition = Vector3.zero;

									m_LoadedObject.Add( name, m_LPInfoObject );
								}
							}
						}
						return;
					};

					// 読み込みエラー
					Action error = delegate ()
					{
						if( this.gameObject != null )
						{
							WaitIcon.Stop();

							// Passes this attempt's handle to the popup; its retry callback runs
							// load again with the same URL.
							PopupError.Open( objects, delegate ()
							{
								load( url2 );
								return;
							} );
						}
						return;
					};
					objects = auto_load.LoadStart( url2, complete, error, false );
					return;
				};
				// Recorded before the load starts, so a repeat call with the same URL skips the
				// pivot even while it is still loading.
				if( !m_LoadedObjectName.ContainsKey( name ) )
				{
					m_LoadedObjectName.Add( name, url );
				}
				load( url );
			}
		}
	}

	private bool IsLPInfoLoadFinish()
	{
		if( m_Loading == null )
		{
			return true;
		}

		if( m_Loading.Count == 0 )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Polled by the caller; each call moves the title plate load one step. It returns true only
	/// when LP info reports finished and the plate texture is set.
	/// </summary>
	public bool IsInitiliazeEnd()
	{
		this.NamePlateLoading();

		if( !this.IsLPInfoLoadFinish() )
		{
			return false;
		}

		return this.IsLoadedNamePlate();
	}


	public void View()
	{
		m_Pivot.gameObject.SetActive( true );
	}

	public void Hide()
	{
		m_Pivot.gameObject.SetActive( false );
	}

	private void SetGameLevel()
	{
		// Out-of-range shared ranks are reset, so -1 or 3 becomes 0 (Easy).
		if( dataContainer.QuestRankSelectId < 0 ||
			dataContainer.QuestRankSelectId >= 3 )
		{
			dataContainer.QuestRankSelectId = 0;
		}
		m_SelectGameLevel = dataContainer.QuestRankSelectId;

		GameLevelCursorUpdate();
	}

	private void GameLevelCursorUpdate()
	{
		string[] param = { "Easy", "Normal", "Hard" };
		// The cursor moves to the local position of the sprite named after the level, so sprites
		// "Easy", "Normal" and "Hard" must be indexed.
		string target = param[m_SelectGameLevel];

		Vector3 loc = m_Sprites[target].transform.localPosition;
		m_Cursor.transform.localPosition = new Vector3( loc.x, loc.y, loc.z );
	}

	private void UpdateMissionState( int mode )
	{
		// エキストラチェック
		QuestAreaContainer area = dataContainer.getCurrentQuestMap().area[m_SelectArea];
		// Asking for Ex when the Ex page can't be selected, or the Ex area has no entry, keeps the
		// normal area.
		if( mode == (int)QuestMapContainer.Mode.Ex && IsSelectExPage() )
		{
			QuestMapContainer containerEx = dataContainer.getCurrentQuestMapEx();
			if( containerEx != null &&
				containerEx.area != null &&
				m_SelectArea < containerEx.area.Length &&
				containerEx.area[m_SelectArea] != null )
			{
				area = containerEx.area[m_SelectArea];
			}
		}

		// Icon lists hold three entries indexed by quest, so an area with more than three quests
		// would go out of range.
		int count = area.quest.Length;

		for( int i=0; i<count; i++ )
		{
			bool new_icon = area.quest[i].disp_new;
			bool clear_icon = false;
			bool complete_icon = false;

			// クリアチェック
			if( area.quest[i].disp_clear[m_SelectGameLevel] )
			{
				clear_icon = true;
			}

			// コンプリートチェック
			for( int j=0; j<area.quest[i].quest.Length; j++ )
			{
				if( area.quest[i].isClear() )
				{
					complete_icon = true;
				}
			}

			// All three icons are reset first, so changing level or mode leaves no stale icon;
			// then only one shows, in the order complete, clear, new.
			m_CompleteIcon[i].gameObject.SetActive( false );
			m_ClearIcon[i].gameObject.SetActive( false );
			m_NewIcon[i].gameObject.SetActive( false );

			// アイコン表示
			if( complete_icon )
			{
				m_CompleteIcon[i].gameObject.SetActive( true );
				m_CompleteIcon[i].Play( "quest_complete" );
			}
			else if( clear_icon )
			{
				m_ClearIcon[i].gameObject.SetActive( true );
				m_ClearIcon[i].Play( "ani_quest_clear" );				
			}
			else if( new_icon )
			{
				m_NewIcon[i].gameObject.SetActive( true );
			}
		}
	}

	private void InitNamePlateLoad( string file_name )
	{
		// The wait icon is stopped only in the error path of NamePlateLoading.
		WaitIcon.Go( 0.8f );

		// Clearing the texture makes IsLoadedNamePlate false until the new plate arrives.
		m_TitlePlate.mainTexture = null;
		string assetpath = "Quest/Mission/" + file_name;
		obj_load_no = Global.assetBundleManager.Load( assetpath, null, false, false);
		m_TitlePlateObjects = Global.assetBundleManager.Get( obj_load_no );
	}

	private bool IsLoadedNamePlate()
	{
		if( m_TitlePlate.mainTexture == null )
		{
			return false;
		}

		return true;
	}

	private void NamePlateLoading()
	{
		if( m_TitlePlate.mainTexture != null )
		{
			return;
		}

		// Null before the first load and after an error, until the popup's retry calls
		// InitNamePlateLoad again.
		if( m_TitlePlateObjects == null )
		{
			return;
		}
		
		// エラーの場合
		if( m_TitlePlateObjects.isError )
		{
			WaitIcon.Stop();

			PopupError.Open( m_TitlePlateObjects, delegate()
			{
				this.InitNamePlateLoad( m_TitlePlateFileName );
				return;
			} );
			// Dropping the handle stops later polls from opening the error popup again.
			m_TitlePlateObjects = null;
			return;
		}
		
		// 読み込み完了までのループ
		if( !m_TitlePlateObjects.isDone )
		{
			return;
		}
		// The first asset is taken before the bundle is unloaded by its handle.
		GameObject go = (GameObject)m_TitlePlateObjects.Object[0].asset;

		Global.assetBundleManager.Unload(obj_load_no);

		// The texture is taken from a UITexture, else a UISprite, else a SpriteRenderer. If none
		// is found the texture stays null, so IsInitiliazeEnd never returns true.
		UITexture tex = go.GetComponent<UITexture>();
		if( tex != null )
		{
			m_TitlePlate.mainTexture = tex.mainTexture;
		}
		else
		{
			UISprite sprite = go.GetComponent<UISprite>();
			if( sprite != null )
			{
				m_TitlePlate.mainTexture = sprite.mainTexture;
			}
			else
			{
				SpriteRenderer render = go.GetComponent<SpriteRenderer>();
				if( render != null )
				{
					m_TitlePlate.mainTexture = render.sprite.texture;
				}
				else
				{
					return;
				}
			}
		}
		m_TitlePlate.MakePixelPerfect();
	}

	// エキストラページを選択できる状態かどうかを取得
	private bool IsSelectExPage()
	{
		// True only when the Ex map has an entry for this area and the normal area is cleared.
		if( dataContainer.getCurrentQuestMapEx() == null )
		{
			return false;
		}
		if( dataContainer.getCurrentQuestMapEx().area == null )
		{
			return false;
		}
		if( m_SelectArea >= dataContainer.getCurrentQuestMapEx().area.Length )
		{
			return false;
		}
		if( dataContainer.getCurrentQuestMapEx().area[m_SelectArea] == null )
		{
			return false;
		}
		if( !m_AreaData.isClear() )
		{
			return false;
		}
		return true;
	}

	public void SetPage( int mode )
	{
		if( !this.IsSelectExPage() )
		{
			mode = (int)QuestMapContainer.Mode.Normal;
		}

		// The chosen mode is written back, so Initialize on this area later reopens the same mode.
		dataContainer.SelectAreaMode[m_SelectArea] = mode;

		QuestAreaContainer area_data = null;
		if( mode == (int)QuestMapContainer.Mode.Normal )
		{
			area_data = m_AreaData;
		}
		else
		{
			area_data = m_AreaDataEx;
		}

		m_Labels["QuestName"].text = area_data.area.name;
		m_Labels["QuestInfo"].text = area_data.area.summary;

		QuestDataContainer quest;

		// LP costs come from the first quest's three level entries, indexed 0 to 2.
		if( area_data.quest[0] != null )
		{
			if( area_data.quest[0].quest[0] != null )
			{
				quest = area_data.quest[0];
				m_LPCostValue["EasyLPCost"].m_Value = quest.quest[0].cost;
				m_LPCostValue["NormalLPCost"].m_Value = quest.quest[1].cost;
				m_LPCostValue["HardLPCost"].m_Value = quest.quest[2].cost;

			}
		}

		int count = area_data.quest.Length;
		float offsetY = 0F;
		// Runs j = 2, 1, 0 and stacks only the quests that exist, 118 units apart: three quests
		// put Quest3 at 0, Quest2 at -118 and Quest1 at -236, and two quests hide item 2 and put
		// Quest2 at 0.
		for( int i=0; i<3; i++ )
		{
			int j = 3-1-i;
			if( area_data.quest.Length > j )
			{
				m_Items[j].SetActive( true );
				int j1 = j + 1;
				string questName = "Quest" + j1 + "Name";
				m_Labels[questName].text = area_data.quest[j].name;
				if( mode == (int)QuestMapContainer.Mode.Normal )
				{
					m_Labels[questName].color = new Color32( 32, 7, 3, 255 ); 
				}
				else
				{
					m_Labels[questName].color = new Color32( 255, 255, 255, 255 );
				}

				string questInfo = "Quest" + j1 + "Info";
				m_Labels[questInfo].text = area_data.quest[j].info;

				m_Items[j].transform.localPosition = new Vector3( 0, offsetY );
				offsetY -= 118;
			}
			else
			{
				m_Items[j].SetActive( false );
			}
		}

		int QuestClearNum = 0;
		// Fixed at 3 quests times 3 levels. The division is integer, so 4 clears give 400/9 = 44%.
		int QuestNum = 9;

		for( int i=0; i<area_data.quest.Length; i++ )
		{
			for( int j=0; j<area_data.quest[i].disp_clear.Length; j++ )
			{
				if( area_data.quest[i].disp_clear[j] )
				{
					QuestClearNum++;
				}
			}
		}
		int percent = (QuestClearNum * 100) / QuestNum;

		string percent_str = percent.ToString() + "%";
		m_Labels["Percent"].text = percent_str;
		m_Labels["Prise"].text = area_data.area.reward;

		m_AreaElement.spriteName = MyPageData.GetAreaElementIconName( area_data.area.element );

		string[] param = { "Q1L1", "Q1L2", "Q1L3",
			"Q2L1", "Q2L2", "Q2L3",
			"Q3L1", "Q3L2", "Q3L3"
		};
		for( int i=0; i<count; i++ )
		{
			QuestDataContainer data = area_data.quest[i];
			for( int j=0; j<data.disp_clear.Length; j++  )
			{
				// Index is quest*3 + level, so quest index 1 at level 2 gives "Q2L3".
				string target = param[i*3 + j];
				if( data.disp_clear[j] )
				{
					m_Sprites[target].gameObject.SetActive( true );
				}
				else
				{
					m_Sprites[target].gameObject.SetActive( false );
				}
			}
		}

		if( mode == (int)QuestMapContainer.Mode.Normal )
		{
			m_Sprites["Quest1"].spriteName = "tx_q_mission_btn";
			m_Sprites["Quest2"].spriteName = "tx_q_mission_btn";
			m_Sprites["Quest3"].spriteName = "tx_q_mission_btn";
		}
		else
		{
			m_Sprites["Quest1"].spriteName = "tx_q_mission_btn1";
			m_Sprites["Quest2"].spriteName = "tx_q_mission_btn1";
			m_Sprites["Quest3"].spriteName = "tx_q_mission_btn1";
		}

		m_Sprites["StageNo"].spriteName = "tx_q_mission_stage" + (1+m_SelectArea).ToString();
		m_Sprites["StageNo"].MakePixelPerfect() ;

		// Normal mode shows the normal decoration pivots that have a URL and hides the Ex ones; Ex
		// mode does the reverse.
		if( mode == (int)QuestMapContainer.Mode.Normal )
		{
			if( m_AreaData.quest[0].ext_bundle_url != null )
			{
				for( int i=0; i<m_AreaData.quest[0].ext_bundle_url.Length; i++ )
				{
					if( m_AreaData.quest[0].ext_bundle_url[i] == null )
					{
						continue;
					}
					if( m_AreaData.quest[0].ext_bundle_url[i] == string.Empty )
					{
						continue;
					}

					if( i >= m_DecorationPivot.Count )
					{
						continue;
					}

					m_DecorationPivot[i].gameObject.SetActive( true );
				}
			}

			if( m_AreaDataEx != null &&
				m_AreaDataEx.quest[0].ext_bundle_url != null )
			{
				for( int i=0; i<m_AreaDataEx.quest[0].ext_bundle_url.Length; i++ )
				{
					if( m_AreaDataEx.quest[0].ext_bundle_url[i] == null )
					{
						continue;
					}
					if( m_AreaDataEx.quest[0].ext_bundle_url[i] == string.Empty )
					{
						continue;
					}

					if( i >= m_DecorationPivotEx.Count )
					{
						continue;
					}

					m_DecorationPivotEx[i].gameObject.SetActive( false );
				}
			}
		}
		else
		{
			if( m_AreaData.quest[0].ext_bundle_url != null )
			{
				for( int i=0; i<m_AreaData.quest[0].ext_bundle_url.Length; i++ )
				{
					if( m_AreaData.quest[0].ext_bundle_url[i] == null )
					{
						continue;
					}
					if( m_AreaData.quest[0].ext_bundle_url[i] == string.Empty )
					{
						continue;
					}

					if( i >= m_DecorationPivot.Count )
					{
						continue;
					}

					m_DecorationPivot[i].gameObject.SetActive( false );
				}
			}

			if( m_AreaDataEx != null &&
				m_AreaDataEx.quest[0].ext_bundle_url != null )
			{
				for( int i=0; i<m_AreaDataEx.quest[0].ext_bundle_url.Length; i++ )
				{
					if( m_AreaDataEx.quest[0].ext_bundle_url[i] == null )
					{
						continue;
					}
					if( m_AreaDataEx.quest[0].ext_bundle_url[i] == string.Empty )
					{
						continue;
					}

					if( i >= m_DecorationPivotEx.Count )
					{
						continue;
					}

					m_DecorationPivotEx[i].gameObject.SetActive( true );
				}
			}
		}

		foreach( GameObject value in m_LPInfo.Values )
		{
			value.SetActive( false );
		}

		if( mode == (int)QuestMapContainer.Mode.Normal )
		{
			string[] param2 = { "Easy", "Normal", "Hard" };

			if( m_AreaData.quest[0].ext_bundle_url != null )
			{
				for( int i=0; i<m_AreaData.quest[0].ext_bundle_url.Length; i++ )
				{
					if( m_AreaData.quest[0].ext_bundle_url[i] == null )
					{
						continue;
					}
					if( m_AreaData.quest[0].ext_bundle_url[i] == string.Empty )
					{
						continue;
					}

					if( m_LPInfo.ContainsKey( param2[i] ) )
					{
						m_LPInfo[param2[i]].gameObject.SetActive( true );
					}
				}
			}
		}
		else
		{
			string[] param2 = { "EasyEx", "NormalEx", "HardEx" };
			if( m_AreaDataEx != null &&
				m_AreaDataEx.quest[0].ext_bundle_url != null )
			{
				for( int i=0; i<m_AreaDataEx.quest[0].ext_bundle_url.Length; i++ )
				{
					if( m_AreaDataEx.quest[0].ext_bundle_url[i] == null )
					{
						continue;
					}
					if( m_AreaDataEx.quest[0].ext_bundle_url[i] == string.Empty )
					{
						continue;
					}

					if( m_LPInfo.ContainsKey( param2[i] ) )
					{
						m_LPInfo[param2[i]].gameObject.SetActive( true );
					}
				}
			}
		}

		// エキストラページを選択できる状態かどうか
		if( this.IsSelectExPage() )
		{
			if( mode == (int)QuestMapContainer.Mode.Normal )
			{
				m_Sprites["ModeSwitch"].spriteName = "tx_q_mission_expert_btn1";
			}
			else
			{
				m_Sprites["ModeSwitch"].spriteName = "tx_q_mission_expert_btn0";
			}
			// ボタンアニメーションを有効
			this.SetButtonAnim( true );
		}
		else
		{
			m_Sprites["ModeSwitch"].spriteName = "tx_q_mission_expert_btn2";
			// ボタンアニメーションを無効
			this.SetButtonAnim( false );
		}

		// Must come before UpdateMissionState, because the clear icons depend on the selected
		// level.
		SetGameLevel();

		UpdateMissionState( mode );

		// Rebound on every SetPage, so the handlers capture the current mode and area_data.
		Action<int> select_level = delegate( int level )
		{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			// Only the page-local level changes here; the shared rank is written when a mission is
			// chosen.
			m_SelectGameLevel = level;

			UpdateMissionState( mode );
			GameLevelCursorUpdate();
			return;
		};

		m_Click["Easy"].m_Action = delegate ()
		{
			select_level(0);
			return;
		};
		m_Click["Normal"].m_Action = delegate ()
		{
			select_level(1);
			return;
		};
		m_Click["Hard"].m_Action = delegate ()
		{
			select_level(2);
			return;
		};


		Action<int> select_mission = delegate( int quest_index )
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			// Cost for the tapped quest at the current level is checked against UserBase.hp; when
			// it is enough, the full selection is stored and the select-friend callback runs.
			int lp_cost = area_data.quest[quest_index].quest[m_SelectGameLevel].cost;
			if( lp_cost <= dataContainer.UserBase.hp )
			{
				dataContainer.QuestAreaSelectId = m_SelectArea;
				dataContainer.QuestRankSelectId = m_SelectGameLevel;
				dataContainer.QuestDataSelectId = quest_index;
				dataContainer.QuestExSelect = dataContainer.SelectAreaMode[m_SelectArea];
				if( m_ChangeSelectFriend != null )
				{
					m_ChangeSelectFriend();
				}
			}
			else
			{
				// When LP is short, a RestWindow opens, and its callback stores only rank and area
				// before calling the shop callback.
				RestWindow window = new RestWindow();
				window.Open( delegate()
				{
						dataContainer.QuestRankSelectId = m_SelectGameLevel;
						dataContainer.QuestAreaSelectId = m_SelectArea;
						if( m_ChangeShop != null )
						{
							m_ChangeShop();
						}
						return;
				});
			}
			return;
		};

		m_Click["Quest1"].m_Action = delegate ()
		{
			select_mission( 0 );
			return;
		};
		m_Click["Quest2"].m_Action = delegate ()
		{
			select_mission( 1 );
			return;
		};
		m_Click["Quest3"].m_Action = delegate ()
		{
			select_mission( 2 );
			return;
		};


		// Toggles the stored mode between Normal and Ex, rebuilds the page, then reports the new
		// mode through ChangeMode.
		Action select_mode = delegate ()
		{
			// エキストラページを選択できない場合、ここで終了
			if( !this.IsSelectExPage() )
			{
				CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
				return;
			}

			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			if( dataContainer.SelectAreaMode[m_SelectArea] == (int)QuestMapContainer.Mode.Normal )
			{
				dataContainer.SelectAreaMode[m_SelectArea] = (int)QuestMapContainer.Mode.Ex;
			}
			else
			{
				dataContainer.SelectAreaMode[m_SelectArea] = (int)QuestMapContainer.Mode.Normal;
			}
			this.SetPage( dataContainer.SelectAreaMode[m_SelectArea] );
			if( ChangeMode != null )
			{
				ChangeMode( this.Index, dataContainer.SelectAreaMode[m_SelectArea] );
			}
		};

		m_Click["ModeSwitch"].m_Action = delegate ()
		{
			select_mode();
			return;
		};
	}

	// ボタンアニメーションのオンオフ
	public void SetButtonAnim( bool amim_on )
	{
		// Enabling adds a UIButtonScale when missing and sets its hover, pressed and duration
		// values from MyPageData; disabling only turns an existing one off.
		UIButtonScale uibs = m_Click["ModeSwitch"].gameObject.GetComponent<UIButtonScale>();
		if( amim_on )
		{
			if( uibs == null )
			{
				uibs = m_Click["ModeSwitch"].gameObject.AddComponent<UIButtonScale>();
			}
			if( uibs != null )
			{
				uibs.enabled = true;
				uibs.hover = MyPageData.m_ScaleHover;
				uibs.pressed = MyPageData.m_ScalePressedReduction_S_2;
				uibs.duration = MyPageData.m_ScaleDuration;
			}
		}
		else
		{
			if( uibs != null )
			{
				uibs.enabled = false;
			}
		}
	}

}
