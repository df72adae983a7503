/*
 * Shows the items the user owns as a scrolling list drawn with a small recycled pool of row nodes.
 * Initialize asks the server for the user's items, stores them in dataContainer.UserItemList and
 * clears checkZero if any item has a positive count; IsInitializeEnd reports true once that
 * response has been handled. Begin builds a filtered, sorted local copy, sizes the list widget
 * from it, and resets or keeps the scroll position. Every Update switches between the list and the
 * empty alert, then binds the pooled nodes to the rows under the current scroll position.
 * Terminate destroys the pool, so the next Begin builds a fresh one.
 */
using System.Collections.Generic;
using CalreTo;
using LitJson.CalreTo;

public class OtherMenuItem : MenuBaseSingleton<OtherMenuItem>
{
	#region エディタから設定
	/// <summary>
	/// Parent transform for every instantiated row node.
	/// </summary>
	[UnityEngine.SerializeField] private UnityEngine.Transform m_Pivot;
	[UnityEngine.SerializeField] private ItemListNode m_Prefab;
	[UnityEngine.SerializeField] private UIPanel m_Panel;
	[UnityEngine.SerializeField] private UIWidget m_Widget;
	[UnityEngine.SerializeField] private UIScrollView m_ScrollView;
	[UnityEngine.SerializeField] private UnityEngine.GameObject objectItemList;
	[UnityEngine.SerializeField] private UnityEngine.GameObject objectAlert;
	#endregion
	
	#region メソッド
	static public OtherMenuItem GetInstance()
	{
		return MenuBaseSingleton<OtherMenuItem>.GetInstance(
			   "Prefabs/MyPage/Other/ItemMenu"
			   );
	}
	public MenuManagerBase Manager { get { return OtherMenu.GetInstance(); } }
	#endregion
	
	#region 変数
	//ノード数
	const int ViewNodeNumMax = 6;
	/// <summary>
	/// ViewNodeNumMax is the size of the node pool; NodeHeight is the spacing per row, used both
	/// for the widget height and for each node's y position.
	/// </summary>
	const int NodeHeight = 148;
	
	//ノード管理リスト
	private List<ItemListNode> m_Nodes = new List<ItemListNode>();
	/// <summary>
	/// Parallel to m_Nodes: entry i is the index into m_LocalUserItemList that node i currently
	/// shows, or -1 when that node is free.
	/// </summary>
	private List<int> m_UseIndex = new List<int>();
	
	/// <summary>
	/// While true, UpdateNodeActive shows objectAlert instead of the list; it only becomes false
	/// when the server response has an item with a positive count.
	/// </summary>
	private bool checkZero = false;
	
	private bool m_IsGetUserItemList = false;
	/// <summary>
	/// Set from outside; Begin consumes it once to reset the scroll view to the top instead of
	/// keeping the current position.
	/// </summary>
	private bool m_IsListPositonReset = false;
	public bool IsListPositonReset
	{
		get { return m_IsListPositonReset; }
		set { m_IsListPositonReset = value; }
	}

	/// <summary>
	/// Starts empty so that an Update before the first Begin returns early in UpdateNodeActive.
	/// </summary>
	private UserItemContainer[] m_LocalUserItemList = new UserItemContainer[0];
	
	#endregion

	#region 初期化関係
	/// <summary>
	/// 起動関連
	/// 呼ばれるタイミング：アプリケーション起動時
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		// Kept hidden until Begin activates it.
		gameObject.SetActive( false );
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public override void Initialize()
	{
		//ユーザ所有のアイテムを取得する
		m_IsGetUserItemList = false;
		// Set before the request so that a failed or empty response leaves the alert showing.
		checkZero = true;
		// Declared as null first so the lambda can pass itself to PopupError.GetHandler as the
		// retry action.
		System.Action get_user_item=null;

		//ネットワーク処理
		get_user_item =()=>
				       {
							WaitIcon.Go(0.8f);
				       		// The response callback finishes the task, stores the list, scans it
				       		// for owned items and then raises m_IsGetUserItemList.
				       		dataContainer.Cm.setTask(
				       			dataContainer.Con.GetUserItemList(
				       				(CalreTo.SummonRoad.GetUserItemListResponse GetUserItemtRes) =>
				                    {
				        				UnityEngine.Debug.Log("GetUserItemList Complete.\n");
				        				
				        				//タスク成功
				        				dataContainer.Cm.finish();
				        				
				        				//clientManageクラスのなかに、ユーザがもつ、Item一覧を格納している
				        				dataContainer.UserItemList = GetUserItemtRes.UserItemList.ToArray();
										// Stops at the first item with a positive count; one is
										// enough to hide the alert.
										for(int i=0;i<dataContainer.UserItemList.Length;i++)
										{
											if(dataContainer.UserItemList[i].count > 0)
											{
												checkZero = false;
												break;
											}
										}
				        				
				        				//おわり
				        				m_IsGetUserItemList = true;
										// The flag set just above is what IsInitializeEnd returns,
										// so the menu waits for this callback.
										WaitIcon.Stop();
				                    }
				            	, PopupError.GetHandler( get_user_item )
				            	,()=>{},(float progress)=>{WaitIcon.Progress(progress);}
				    ));
					
				   };
		
		//そして通信してくだされ
		get_user_item();
	}
	
	public override bool IsInitializeEnd()
	{
		return m_IsGetUserItemList;
	}

	#endregion
	
	public override void Begin()
	{
		gameObject.SetActive( true );
		
		MenuStatusBar.GetInstance().SetReturnBar(()=>{ MyPageTransControl.Instance.Back(); });
		
		MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.Item );
		
		// Must run before the scroll view calls below, because it sets the widget height that the
		// scroll view measures.
		InitNode();
		//実際にスクロールビューに、ビジュアルに反映させる
		if( m_IsListPositonReset )
		{
			// Cleared here so only the next Begin resets the position.
			m_IsListPositonReset=false;
			m_ScrollView.ResetPosition();
		}
		else
		{
			m_ScrollView.UpdatePosition();
		}
	}
	
	public override bool IsBeginEnd ()
	{
		return true;
	}
	
	public override void Terminate ()
	{
		TermNode();
	}
	
	public override bool IsTerminateEnd ()
	{
		return true;
	}
	
	public override void End ()
	{
		gameObject.SetActive( false );
	}
	
	public override bool Prev()
	{
		//キャンセル音楽
		CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
		
		MyPageTransControl.Instance.Back();
		return true;
	}
	
	//--- フレーム処理 ---
	
	void Update()
	{
		//表示ノードの個数の処理
		UpdateNodeActive();
	}
	
	private void InitNode()
	{
		//ノード確保
		for(int i= m_Nodes.Count ; i < ViewNodeNumMax ; i++)
		{
			// The loop starts at the current pool size, so it only tops the pool up to
			// ViewNodeNumMax nodes.
			ItemListNode node = (ItemListNode)UnityEngine.Object.Instantiate(m_Prefab);
			node.transform.parent = m_Pivot;
			node.transform.localScale = UnityEngine.Vector3.one;
			
			node.gameObject.SetActive(false);
			
			// Both lists grow together, keeping m_Nodes and m_UseIndex the same length.
			m_Nodes.Add(node);
			m_UseIndex.Add(-1);
		}
		
		//ノード初期化
		for(int i= 0 ; i < m_Nodes.Count ; i++)
		{
			//無効に
			m_Nodes[i].gameObject.SetActive(false);
			//未使用に
			m_UseIndex[i] = -1;
		}
		
		//ユーザーのデータより、実際に所有しているアイテムリストを作成
		List<UserItemContainer> item_list = new List<UserItemContainer>();
		// Items with a count of zero are left out of the local list and never shown.
		for( int index=0 ; index < dataContainer.UserItemList.Length ; index++ )
		{
			if(dataContainer.UserItemList[index].count > 0)
			{
				item_list.Add( dataContainer.UserItemList[index] );
			}
		}
		m_LocalUserItemList = item_list.ToArray();
		
		//広さを決める
		m_Widget.height = NodeHeight * m_LocalUserItemList.Length;
		
		// For 10 items the height is 1480 and the offset is 740 - 74 = 666, so the widget is
		// placed at y = -666.
		float tabOffSet=(m_Widget.height/2)-74;
		m_Widget.transform.localPosition = new UnityEngine.Vector3( 0.0f , - tabOffSet , 0.0f );
		
		// Orders by item_type, then elementType, then rarity, each ascending.
		ListSort();
		
	}
	
	private void TermNode()
	{
		//ノード破棄
		for(int i= 0 ; i < m_Nodes.Count ; i++)
		{
			UnityEngine.Object.Destroy(m_Nodes[i].gameObject);
		}
		m_Nodes.Clear();
		m_UseIndex.Clear();
		
		//念のためローカルリストのクリア
		m_LocalUserItemList = new UserItemContainer[0];
	}
	
	private void UpdateNodeActive()
	{
		if(checkZero)
		{
			objectItemList.SetActive(false);
			objectAlert.SetActive(true);
		}
		else
		{
			objectItemList.SetActive(true);
			objectAlert.SetActive(false);
		}		
		
		// With no rows, nodes are left untouched after the alert toggle.
		if(m_LocalUserItemList == null || m_LocalUserItemList.Length == 0)
		{
			return;
		}
		
		//現在のビューの上端のノードインデックスをチェックする
		int index = GetViewTopNodeIndex();
		if(index == -1)
		{
			return;
		}
		
		int total = m_LocalUserItemList.Length;
		// Example: 10 items with a top index of 3 gives num 6, so rows 3 to 8 stay bound and nodes
		// holding any other row are freed.
		int num = (ViewNodeNumMax>=total) ? total : ViewNodeNumMax;
		//見えない物は無効に
		for(int i = 0 ; i < m_UseIndex.Count ; i++)
		{
			//表示されていないノード内のインデックス
			if( (m_UseIndex[i] < index) || (m_UseIndex[i] > index + num - 1) )
			{
				m_UseIndex[i] = -1;
				m_Nodes[i].gameObject.SetActive(false);
			}
		}
		
		for( int i=0 ; i < m_UseIndex.Count ; i++)
		{
			// Tries rows index to index + pool size - 1; SetNode skips those past the end of the
			// list.
			int node_index = index + i;
			SetNode( node_index );
		}
	}
	
	private void SetNode( int index )
	{
		if(m_LocalUserItemList == null || index < 0 || index >= m_LocalUserItemList.Length)
		{
			return;
		}
		
		//座標
		float y = (float)index * NodeHeight;
		// Rows run downward, so row 2 sits at y = -296.
		y = -y;
		
		//既に使っていれば座標を更新
		for(int i=0 ; i<m_UseIndex.Count ; i++)
		{
			// A node already bound to this row only gets its position refreshed; Set is not called
			// again.
			if(m_UseIndex[i]==index)
			{
				m_Nodes[i].transform.localPosition = new UnityEngine.Vector3(0.0f,y,0.0f);
				return;
			}
		}
		
		//使っていなければ設定
		
		//アイテム取得
		var item_container = m_LocalUserItemList[index];
		
		if(item_container.count != 0)
		{
			int free_index = FreeIndex();
			// When every node is in use the row is skipped this frame and tried again on the next
			// Update.
			if(free_index==-1)
			{
				return;
			}
			
			//データの設定
			m_UseIndex[free_index] = index;

			// Defaults to a no-op; only items with use_flag 1 get a tap that moves to
			// SelectTargetCardMenu with the item id.
			var OnSelectFunc = new System.Action(()=>{});
			if(item_container.use_flag == 1)
			{
				// Copied into a local so the tap lambda keeps this row's item id.
				int UseItemID = item_container.item_id;
				OnSelectFunc =()=>{
									CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
									MyPageTransControl.Instance.Trans("SelectTargetCardMenu",UseItemID);
			                	};
			}
			m_Nodes[free_index].Set(item_container,OnSelectFunc);
			m_Nodes[free_index].transform.localPosition = new UnityEngine.Vector3(0.0f,y,0.0f);
			m_Nodes[free_index].gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Returns the first pool slot marked -1, or -1 when every node is bound.
	/// </summary>
	private int FreeIndex()
	{
		for(int i=0 ; i < m_UseIndex.Count ; i++)
		{
			//未使用配列の添字
			if(m_UseIndex[i]==-1)
			{
				return i;
			}
		}
		return -1;
	}

	private int GetViewTopNodeIndex()
	{
		//y軸、上から下にいくときにマイナスに、下から上にいくときはプラスです
		//そしてPanelの中心を調整してます
		int tabOffSet1=296;
		// The panel's local y minus 296, clamped at 0, divided by NodeHeight; for example y = 740
		// gives 444 / 148 = 3.
		int positionY=(int)m_Panel.transform.localPosition.y - tabOffSet1;
		if( positionY < 0 )
		{
			positionY = 0;
		}
		
		//表示位置(y位置)-Panelの中心位置) / ノードの高さは。一番上(上ならマイナス、下ならプラス)はマイナスなので、足せば負の数になってる
		int index= positionY / NodeHeight;
		
		return index;
	}

	#region もと: AllUnitList
	#region ソート処理
	private void ListSort()
	{
		System.Array.Sort( m_LocalUserItemList , EvoItemSort );
	}
	
	private int RaritySort( UserItemContainer l , UserItemContainer r )
	{
		// Comparers return the plain difference, so smaller values sort first.
		return l.rarity - r.rarity;
	}	

	private int ElementSort( UserItemContainer l , UserItemContainer r )
	{
		if(l.elementType==r.elementType)
		{
			return RaritySort(l,r);
		}
		return l.elementType - r.elementType;
	}	
	
	private int EvoItemSort( UserItemContainer l , UserItemContainer r )
	{
		if(l.item_type==r.item_type)
		{
			return ElementSort(l,r);
		}
		return l.item_type - r.item_type;
	}			
	#endregion	
	#endregion	
}
