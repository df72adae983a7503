/*
 * Shows the quest world map: one stage icon node per entry of dataContainer.QuestList on top of
 * two large map textures loaded from asset bundles, with looping sea and cloud motion. Awake
 * starts the background loops and hides the object. Callers then poll IsInitializeEnd, whose first
 * call runs Initialize and which returns true only after both textures are set and every node
 * reports its icon loaded. Begin then shows the map and plays the cloud opening, camera zoom and a
 * pan toward the last stage unless FastView is set. End hides it and clears FastView, so fast
 * display applies to one showing only.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ワールドマップ.
/// </summary>
public class QuestWorldMap : MonoBehaviour
{
	[SerializeField]
	QuestStageNode		m_Prefab		= null;		// 生成プレハブ

	[SerializeField]
	Transform			m_WorldImagePivot = null;

	/// <summary>
	/// Found in Awake by searching the parent chain; CameraSize drives its orthographicSize.
	/// </summary>
	Camera				m_Camera;					// カメラ
	
	[SerializeField]
	Transform			m_Sea1_1;					// 海１－１
	[SerializeField]
	Transform			m_Sea1_2;					// 海１－２
	[SerializeField]
	Transform			m_Cloud;					// 雲
	[SerializeField]
	Transform			m_OpenCloudLeft;			// 開く雲左
	[SerializeField]
	Transform			m_OpenCloudRight;			// 開く雲右
	[SerializeField]
	Transform			m_OpenCloudCenter;			// 開く雲中央

	[SerializeField]
	UIPanel				m_Panel;					// パネル

	[SerializeField]
	UIWidget			m_CollPlate;				// コリジョン板
	[SerializeField]
	UIPanel				m_CollPanel;				// コリジョンパネル
	[SerializeField]
	UIScrollView		m_Collider;					// コリジョン

	[SerializeField]
	UITexture          m_RightMap;  				// 右マップ

	[SerializeField]
	UITexture          m_LeftMap;  				// 左マップ

	/// <summary>
	/// Pooled stage nodes: Initialize only adds nodes when the quest list grows, never removes any,
	/// and Begin hides nodes past the list's length.
	/// </summary>
	List<QuestStageNode> m_Nodes = new List<QuestStageNode>();

	/// <summary>
	/// Handle from the pending right-map load; cleared when the texture is applied or the load
	/// fails.
	/// </summary>
	AssetBundleObjects m_RightMapBandle = null; // 右マップアセットバンドル

	AssetBundleObjects m_LeftMapBandle = null;  // 左マップアセットバンドル

	/// <summary>
	/// Set by Initialize; stays false while QuestList is null, so each IsInitializeEnd call retries
	/// initialization.
	/// </summary>
	bool	MyInit	= false;
	bool	m_FastView	= false;

	/// <summary>
	/// ステージノードとマップ画像を初期化する.
	/// </summary>
	public void Initialize()
	{
		if( dataContainer.QuestList == null )
		{
			return;
		}

		m_Panel.alpha = 1;

		for( int i = m_Nodes.Count; i < dataContainer.QuestList.Length; i++ )
		{
			QuestStageNode node = Instantiate( m_Prefab ) as QuestStageNode;
			node.transform.parent = m_WorldImagePivot;
			node.transform.localScale = Vector3.one;
			node.transform.localPosition = Vector3.zero;

			m_Nodes.Add( node );
		}

		for( int i = 0; i < dataContainer.QuestList.Length; i++ )
		{
			// Icon names are 1-based and two digits: country id 0 loads tx_q_world_map_icon01, id
			// 11 loads tx_q_world_map_icon12.
			string path = string.Format("tx_q_world_map_icon{0:D2}",  dataContainer.QuestList[ i ].country.id + 1 );
			m_Nodes[ i ].Load( path );
			m_Nodes[ i ].gameObject.SetActive( true );
		}

		// Both maps are requested on every Initialize call, each through its own loader instance.
		LoadRightMapImage();
		LoadLeftMapImage();
		MyInit	= true;
	}

	/// <summary>
	/// 初期化が終了しているかどうか.
	/// </summary>
	/// <returns></returns>
	public bool IsInitializeEnd()
	{
		// The first call only starts initialization and reports not-ready; readiness is checked on
		// later calls.
		if( MyInit == false )
		{
			Initialize();
			return false;
		}
		if( m_LeftMap.mainTexture == null )
		{
			return false;
		}

		if( m_RightMap.mainTexture == null )
		{
			return false;
		}

		// Every pooled node is checked, including any beyond the current list length.
		for( int i = 0; i < m_Nodes.Count; i++)
		{
			if( m_Nodes[ i ].IsLoadEnd() == false )
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// ワールドマップ表示
	/// </summary>
	public void Begin()
	{
		// Stops the wait icon that the map loads started with WaitIcon.Go.
		WaitIcon.Stop();

		gameObject.SetActive( true );

		// Leftover iTween and TweenAlpha components from a previous showing are destroyed so the
		// new animations do not run alongside them.
		iTween it = m_OpenCloudLeft.gameObject.GetComponent<iTween>();
		if( it != null )
		{
			GameObject.Destroy( it );
		}

		it = m_OpenCloudRight.gameObject.GetComponent<iTween>();
		if( it != null )
		{
			GameObject.Destroy( it );
		}

		iTween[] its = m_OpenCloudCenter.gameObject.GetComponents<iTween>();
		foreach( iTween i in its)
		{
			GameObject.Destroy( i );
		}

		TweenAlpha ta = m_Panel.gameObject.GetComponent<TweenAlpha>();
		if( ta != null )
		{
			GameObject.Destroy( ta );
		}


		// ステージノード初期化.
		if( dataContainer.QuestList != null )
		{
			int node_count =  dataContainer.QuestList.Length;
			for(int i = 0 ; i < m_Nodes.Count ; i++ )
			{
				if( i < node_count )
				{
					// A per-iteration copy: the click delegate must capture this node's index, not
					// the shared loop variable that ends at m_Nodes.Count.
					int stage_no = i;
					m_Nodes[ i ].gameObject.SetActive( true );
					Vector3 pos = new Vector3( dataContainer.QuestList[ i ].country.icon_x , dataContainer.QuestList[ i ].country.icon_y, 0 );
					m_Nodes[ i ].transform.localPosition = pos;
					
					m_Nodes[ i ].click = delegate()
					{
						CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

						dataContainer.QuestMapSelectId = stage_no;

						// 難易度選択をリセットするため、はじめににすべて0をしておく.
						for( int j = 0 ; j < dataContainer.SelectAreaMode.Length;j++)
						{
							dataContainer.SelectAreaMode[ j ] = 0;
						}

						MyPageTransControl.Instance.Trans( "QuestAreaMenu" , true );
					};

					m_Nodes[ i ].targetScrollView = m_Collider;
				}
				else
				{
					m_Nodes[ i ].gameObject.SetActive( false );
				}
			}
		}

		if(m_FastView == false)
		{
			// カメラ移動.
			LeftCloud();
			RightCloud();
			CenterCloud();

			System.Collections.Hashtable hash_table = new System.Collections.Hashtable();
			hash_table.Add( "from" , 1.0f );
			hash_table.Add( "to"   , 0.7f );
			hash_table.Add( "time" , 0.6f );
			hash_table.Add( "easetype" , iTween.EaseType.easeInOutSine );
			// iTween sends each interpolated value to CameraSize on this object, zooming the
			// orthographic camera from 1.0 to 0.7 over 0.6 s.
			hash_table.Add("onupdate", "CameraSize");

			iTween.ValueTo( gameObject , hash_table );
		}
		else
		{
			// Fast view skips the cloud animations, camera zoom and pan; the clouds are made
			// transparent at once.
			TweenAlpha.Begin( m_OpenCloudCenter.gameObject , 0      , 0);
			TweenAlpha.Begin( m_OpenCloudLeft.gameObject   , 0      , 0);
			TweenAlpha.Begin( m_OpenCloudRight.gameObject  , 0      , 0);
		}
		// The view centers on the last node in the list; with an empty or missing list index is -1
		// and the method stops here.
		int index = ( dataContainer.QuestList == null ) ? -1 : dataContainer.QuestList.Length - 1;

		if( index < 0 || index >= m_Nodes.Count )
		{
			return;
		}

		if(m_FastView == false)
		{
			Vector3 pos		= m_Nodes[ index ].transform.localPosition;
			float abs_pos_x = pos.x;
			// Pan limit per axis is half the difference between the collision plate and the
			// panel's view. Example: plate width 2560 and view width 1280 give 640, so a node at x
			// 900 is clamped to 640 and the panel moves to x -640.
			int hoge	= ( m_CollPlate.width - (int)m_CollPanel.GetViewSize().x )/ 2;

			if( abs_pos_x > hoge )
			{
				abs_pos_x = hoge;
			}
			else
			if( abs_pos_x < -hoge )
			{
				abs_pos_x = -hoge;
			}

			float abs_pos_y = pos.y;
			int high = (m_CollPlate.height - (int)m_CollPanel.GetViewSize().y )/ 2;

			if( abs_pos_y > high )
			{
				abs_pos_y = high;
			}
			else
			if( abs_pos_y < -high )
			{
				abs_pos_y = -high;
			}

				// パネル移動.
				Vector3 start = new Vector3( m_CollPanel.transform.localPosition.x , m_CollPanel.transform.localPosition.y , m_CollPanel.transform.localPosition.z );
				// The panel moves opposite to the node position so the node ends up near the view
				// center.
				Vector3 stop  = new Vector3( -abs_pos_x , -abs_pos_y , 0  );

				System.Collections.Hashtable hash_panel = new System.Collections.Hashtable();
				hash_panel.Add( "from" , start );
				hash_panel.Add( "to"   , stop );
				hash_panel.Add( "time" , 0.6f );
				hash_panel.Add( "easetype" , iTween.EaseType.easeInOutSine );
				hash_panel.Add( "onupdate" , "PanelMoveRelative" );
				// ValueTo runs on the panel object but its onupdate callback PanelMoveRelative is
				// sent to this object.
				hash_panel.Add( "onupdatetarget" , gameObject );

				iTween.ValueTo( m_CollPanel.gameObject , hash_panel ); // 現在選んでいるマップを中心にもってくる.
		}
	}

	/// <summary>
	/// 表示終了.
	/// </summary>
	public void End()
	{
		m_FastView = false;
		gameObject.SetActive( false );
	}

	/// <summary>
	/// 右マップロード
	/// </summary>
	void LoadRightMapImage()
	{
		// Shows the wait icon with argument 0.8; only the error handler here and Begin stop it.
		WaitIcon.Go( 0.8f );
		string		pass			= "Quest/World/tx_q_world_map1";
		// A new loader is instantiated from the prefab on every call, including retries.
		AssetBundleLoadAuto ab_load_api		= Instantiate( Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto") ) as AssetBundleLoadAuto;

		System.Action<Object> atmatk = delegate(Object asset)
		{
			GameObject image_asset		 = asset as GameObject;
			SpriteRenderer sprite_render = image_asset.GetComponent<SpriteRenderer>();

			if( sprite_render != null )
			{
				// The texture comes from the SpriteRenderer on the loaded prefab; SetDirty makes
				// the widget redraw with it.
				m_RightMap.mainTexture = sprite_render.sprite.texture;
				m_RightMap.SetDirty();
			}
			else
			{
				// Without a SpriteRenderer the texture stays null, so IsInitializeEnd keeps
				// returning false.
				return;
			}

			m_RightMapBandle		 = null;
		};
		System.Action error = delegate()
		{
			WaitIcon.Stop();

			// The error popup receives the load handle before it is cleared, and its callback
			// retries the whole load.
			PopupError.Open( m_RightMapBandle , delegate()
			{
				LoadRightMapImage();
			});

			m_RightMapBandle		= null;
		};

		m_RightMapBandle		= ab_load_api.LoadStart( pass ,atmatk , error );
	}

	/// <summary>
	/// 左マップロード
	/// </summary>
	void LoadLeftMapImage()
	{
		// Same flow as LoadRightMapImage, for the left half of the map.
		WaitIcon.Go( 0.8f );
		string		pass			= "Quest/World/tx_q_world_map0";
		AssetBundleLoadAuto ab_load_api		= Instantiate( Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto") ) as AssetBundleLoadAuto;

		System.Action<Object> atmatk = delegate(Object asset)
		{
			GameObject image_asset		 = asset as GameObject;
			SpriteRenderer sprite_render = image_asset.GetComponent<SpriteRenderer>();

			if( sprite_render != null )
			{
				m_LeftMap.mainTexture = sprite_render.sprite.texture;
				m_LeftMap.SetDirty();
			}
			else
			{
				return;
			}

			m_LeftMapBandle		 = null;
		};
		System.Action error = delegate()
		{
			WaitIcon.Stop();

			PopupError.Open( m_LeftMapBandle , delegate()
			{
				LoadLeftMapImage();
			});

			m_LeftMapBandle		= null;
		};

		m_LeftMapBandle		= ab_load_api.LoadStart( pass ,atmatk , error );
	}

	/// <summary>
	/// 中央の雲演出
	/// </summary>
	void CenterCloud()
	{
		m_OpenCloudCenter.transform.localScale = Vector3.one;
		// Duration 0 makes the cloud opaque at once; the later call fades it to transparent over
		// the same 0.8 s the scale-up to 3x takes.
		TweenAlpha.Begin( m_OpenCloudCenter.gameObject , 0.0f , 1.0f );

		System.Collections.Hashtable hash_table = new System.Collections.Hashtable();
		hash_table.Add( "scale" , new Vector3( 3.0f , 3.0f , 3.0f ) );
		hash_table.Add( "islocal" , true );
		hash_table.Add( "easetype" , iTween.EaseType.linear );
		hash_table.Add( "time" , 0.8f );
		
		iTween.ScaleTo( m_OpenCloudCenter.gameObject , hash_table );
		
		TweenAlpha.Begin( m_OpenCloudCenter.gameObject , 0.8f , 0.0f );
	}

	/// <summary>
	/// 左の雲演出
	/// </summary>
	void LeftCloud()
	{
		//----------------------------------------------
		// 雲左移動演出
		//----------------------------------------------
		m_OpenCloudLeft.transform.localScale = Vector3.one;
		// Reset to origin and scale 1 so each showing starts from the same state before the cloud
		// slides 640 units left while growing and fading.
		m_OpenCloudLeft.transform.localPosition = Vector3.zero;
		TweenAlpha.Begin( m_OpenCloudLeft.gameObject , 0.0f , 1.0f );

		System.Collections.Hashtable hash_table_left_m = new System.Collections.Hashtable();
		hash_table_left_m.Add( "position" , new Vector3( -640.0f , 0.0f , 0.0f ) );
		hash_table_left_m.Add( "islocal" , true );
		hash_table_left_m.Add( "easetype" , iTween.EaseType.linear );
		hash_table_left_m.Add( "time" , 0.8f );
		
		iTween.MoveTo( m_OpenCloudLeft.gameObject , hash_table_left_m );

		System.Collections.Hashtable hash_table_left_s = new System.Collections.Hashtable();
		hash_table_left_s.Add( "scale" , new Vector3( 3.0f , 3.0f , 3.0f ) );
		hash_table_left_s.Add( "islocal" , true );
		hash_table_left_s.Add( "easetype" , iTween.EaseType.linear );
		hash_table_left_s.Add( "time" , 0.8f );
		
		iTween.ScaleTo( m_OpenCloudLeft.gameObject , hash_table_left_s );
		
		TweenAlpha.Begin( m_OpenCloudLeft.gameObject , 0.8f , 0.0f );
	}
	
	/// <summary>
	/// 右の雲演出
	/// </summary>
	void RightCloud()
	{
		//----------------------------------------------
		// 雲右移動演出
		//----------------------------------------------
		m_OpenCloudRight.transform.localScale = Vector3.one;
		m_OpenCloudRight.transform.localPosition = Vector3.zero;
		TweenAlpha.Begin( m_OpenCloudRight.gameObject , 0.0f , 1.0f );

		System.Collections.Hashtable hash_table_right_m = new System.Collections.Hashtable();
		// Mirror of LeftCloud: 640 units to the right.
		hash_table_right_m.Add( "position" , new Vector3( 640.0f , 0.0f , 0.0f ) );
		hash_table_right_m.Add( "islocal" , true );
		hash_table_right_m.Add( "easetype" , iTween.EaseType.linear );
		hash_table_right_m.Add( "time" , 0.8f );

		iTween.MoveTo( m_OpenCloudRight.gameObject , hash_table_right_m );

		System.Collections.Hashtable hash_table_right_s = new System.Collections.Hashtable();
		hash_table_right_s.Add( "scale" , new Vector3( 3.0f , 3.0f , 3.0f ) );
		hash_table_right_s.Add( "islocal" , true );
		hash_table_right_s.Add( "easetype" , iTween.EaseType.linear );
		hash_table_right_s.Add( "time" , 0.8f );
		
		iTween.ScaleTo( m_OpenCloudRight.gameObject , hash_table_right_s );
		
		TweenAlpha.Begin( m_OpenCloudRight.gameObject , 0.8f , 0.0f );
	}
	
	/// <summary>
	/// 相対的にパネルを動かす
	/// </summary>
	/// <param name="value">Value.</param>
	void PanelMoveRelative( Vector3 value )
	{
		m_CollPanel.transform.localPosition = value;
		Vector2 clipOffset = m_CollPanel.clipOffset;
		// clipOffset is set to the negated position so the clipped window stays put on screen
		// while the content under it shifts.
		clipOffset.x		 = -value.x;
		clipOffset.y		 = -value.y;
		m_CollPanel.clipOffset = clipOffset;
	}

	/// <summary>
	/// カメラサイズを変える.
	/// </summary>
	/// <param name="value">Value.</param>
	void CameraSize(float value)
	{
		// Receives values 1.0 to 0.7 from the zoom tween in Begin.
		m_Camera.orthographicSize = value;
	}

	/// <summary>
	/// プロパティ：クエスト高速表示フラグ
	/// </summary>
	public bool FastView
	{
		set
		{
			m_FastView = value;
		}

		get
		{
			return m_FastView;
		}
	}

	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	void Awake()
	{
		// 代入.
		m_Camera = NGUITools.FindInParents<Camera>( transform.parent );

		// The two sea layers travel the same 256 units in 60 s and 120 s, so they drift at
		// different speeds; looptype loop restarts each tween from its start position.
		System.Collections.Hashtable	hash_1	= new System.Collections.Hashtable();
		hash_1.Add( "position" , new Vector3( -256.0f , 0.0f , 0.0f ) );
		hash_1.Add( "islocal"  , true );
		hash_1.Add( "easetype" , iTween.EaseType.linear );
		hash_1.Add( "time"     , 60.0f );
		hash_1.Add( "looptype" , iTween.LoopType.loop );

		iTween.MoveTo( m_Sea1_1.gameObject , hash_1 );

		System.Collections.Hashtable	hash_2	= new System.Collections.Hashtable();
		hash_2.Add( "position" , new Vector3( -256.0f , 0.0f , 0.0f ) );
		hash_2.Add( "islocal"  , true );
		hash_2.Add( "easetype" , iTween.EaseType.linear );
		hash_2.Add( "time"     , 120.0f );
		hash_2.Add( "looptype" , iTween.LoopType.loop );

		iTween.MoveTo( m_Sea1_2.gameObject , hash_2 );

		System.Collections.Hashtable	hash_3	= new System.Collections.Hashtable();
		// The cloud layer drifts diagonally toward (-1920, 1280) over 60 s, looping.
		hash_3.Add( "position" , new Vector3( -1920.0f , 1280.0f , 0.0f ) );
		hash_3.Add( "islocal"  , true );
		hash_3.Add( "easetype" , iTween.EaseType.linear );
		hash_3.Add( "time"     , 60.0f );
		hash_3.Add( "looptype" , iTween.LoopType.loop );

		iTween.MoveTo( m_Cloud.gameObject , hash_3 );

		// Starts hidden; Begin activates the object.
		gameObject.SetActive( false );
	}
}
