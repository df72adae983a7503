/*
 * Shows the users in dataContainer.UserList as a scrolling list in one of five modes, reusing a
 * pool of six row nodes as the panel scrolls. Initilaize turns the object on and calls Reset.
 * Reset fills in the count label, creates the nodes, builds and sorts a row-to-data index, sizes
 * the scroll plane and restores that mode's saved scrollbar value. Every frame, Update frees the
 * nodes whose rows left the view, fills the rows now in view through SetNode, and saves the
 * scrollbar value. SortAction opens a sort window whose choices call ListReload, which stores the
 * choice, re-sorts and frees every node so the next Update fills them again.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;
using CalreTo.SummonRoad;

public class UserList : MonoBehaviour
{
	/// <summary>
	/// Picks the request that reloads the list, the mode passed to each row node and the limit
	/// shown next to the count.
	/// </summary>
	public enum Mode
	{
		Friend,
		Favorite,
		Block,
		Consent,
		Request,
	}
	
	/// <summary>
	/// Size of the node pool, and the number of rows UpdateNodeActive asks for each frame, starting
	/// at the top visible row.
	/// </summary>
	private const int ViewNodeNum = 6;
	/// <summary>
	/// Row spacing: sorted row i sits at y = -146 * i, and the panel's y offset divided by this
	/// gives the top visible row.
	/// </summary>
	private const float NodeHeight = 146.0f;

	[SerializeField]
	private		UserListNode			m_Prefab = null;
	private		UIScrollView			m_ScrollView = null;
	[SerializeField]
	private		UILabel					m_UserCount = null;
	[SerializeField]
	private		UISprite				m_SortBar = null;
	[SerializeField]
	private		UIPanel					m_Panel = null;
	[SerializeField]
	private		UIWidget				m_Plane = null;
	[SerializeField]
	private		UISprite				m_ListCountFrame = null;

	[SerializeField]
	private OnClickCallAction m_LimitOpenButton = null;

	/// <summary>
	/// m_UseNodeIndex[i] is the sorted row shown by pool node i, or -1 when the node is free;
	/// m_UserListIndex maps a sorted row to its index in dataContainer.UserList.
	/// </summary>
	private		List<UserListNode>		m_Nodes = new List<UserListNode>();
	private		int[]					m_UseNodeIndex = null;
	private		int[]					m_UserListIndex = null;
	private		Mode					m_Mode = Mode.Friend;
	/// <summary>
	/// Keyed by Mode name; holds the last scrollbar value so that switching modes returns to where
	/// that list was left.
	/// </summary>
	private		Dictionary<string, float>	m_SliderValue = null;

	/// <summary>
	/// When true, the next Initilaize scrolls back to the top once and clears the flag.
	/// </summary>
	public bool ResetListPosition = false;

	private		CardSortWindow			popup_sort = null;

	/// <summary>
	/// Reset runs before ResetPosition so that the scroll bounds already match the new plane
	/// height.
	/// </summary>
	public void Initilaize(Mode mode)
	{
		gameObject.SetActive(true);

		// DEFAULT 閉じてる・・・
		m_LimitOpenButton.gameObject.SetActive (false);

		Reset( mode );
		if( ResetListPosition == true )
		{
			ResetListPosition = false;
			m_ScrollView.ResetPosition();
		}
	}

	/// <summary>
	/// Returns the first pool slot marked -1, or -1 when all slots show rows.
	/// </summary>
	private int GetFreeNodeIndex()
	{
		for( int i = 0; i < m_UseNodeIndex.Length; i++ )
		{
			if( m_UseNodeIndex[i] == -1 ){ return i; }
		}
		return -1;
	}

	/// <summary>
	/// Example: panel y 500 gives (500-146)/146 = 2.42, cast to 2. Panel y 100 gives -0.31, which
	/// truncates to 0. The result is clamped to the last row. Returns -1 for a null or empty list.
	/// </summary>
	private int GetViewTopNodeIndex()
	{
		if( dataContainer.UserList == null || dataContainer.UserList.Length == 0 ) { return -1; }
		int top = (int)((m_Panel.transform.localPosition.y - NodeHeight) / NodeHeight);
		if( top < 0 ){ top = 0; }
		else if( top >= dataContainer.UserList.Length )
		{
			top = dataContainer.UserList.Length -1;
		}
		return top;
	}

	/// <summary>
	/// Stops SetNode from giving a row that is already on screen to a second node.
	/// </summary>
	private bool IsViewDataIndex(int data_index)
	{
		for( int i = 0; i < m_UseNodeIndex.Length; i++ )
		{
			if(m_UseNodeIndex[i] == data_index ){ return true; }
		}
		return false;
	}

	/// <summary>
	/// First frees nodes outside rows [top, top+view_count-1], then requests six rows from the top.
	/// With 10 users and top 2, rows 2 to 7 stay or get filled.
	/// </summary>
	private void UpdateNodeActive()
	{
		int line_top = GetViewTopNodeIndex ();
		if (line_top == -1) { return; }
		
		int max_count = dataContainer.UserList == null ? 0 : dataContainer.UserList.Length;
		
		// With fewer than six users the kept window shrinks to the list size, for example rows top
		// to top+3 for four users.
		int view_count =  ViewNodeNum <= max_count ? ViewNodeNum : max_count;
		for (int i = 0; i < m_UseNodeIndex.Length; i++) 
		{
			if (m_UseNodeIndex [i] == -1) { continue; }
			if (m_UseNodeIndex [i] < line_top || m_UseNodeIndex [i] > line_top + view_count - 1) 
			{
				m_UseNodeIndex [i] = -1;
				m_Nodes [i].gameObject.SetActive (false);
			}
		}
		
		// Asks for six rows even near the end; SetNode ignores indexes past the last row.
		for (int i = 0; i < ViewNodeNum; i++) 
		{
			int index = line_top + i;
			SetNode (index);
		}
	}

	/// <summary>
	/// Skips a row that is out of range, already shown, or has no free node. It places the node by
	/// sorted row position, not by data index, so the sort order reads from top to bottom.
	/// </summary>
	private void SetNode(int index)
	{
		if( index >= m_UserListIndex.Length ){ return; }
		bool view_data_index = IsViewDataIndex( index );
		if( view_data_index == true ){ return; }
		
		int free_node_index = GetFreeNodeIndex();
		if( free_node_index == -1 ){ return; }
		
		m_UseNodeIndex[free_node_index] = index;
		m_Nodes[free_node_index].gameObject.SetActive( true );
		m_Nodes[free_node_index].transform.localPosition = new Vector3( 0.0f , -(NodeHeight * index) , 0.0f );
		
		// 追加部
		UserListNode.Mode node_mode = UserListNode.Mode.Friend;
		// Maps the sorted row to the raw entry through m_UserListIndex.
		UserListContainer user_info  = dataContainer.UserList[m_UserListIndex[index]];
		System.Action reload_act = null;
		MenuBase reload_menu = OtherMenuFriendList.GetInstance();
		
		// フレンド一覧にいます
		switch (m_Mode) 
		{
		// Each case builds a reload action. It fetches that mode's list, replaces
		// dataContainer.UserList, calls Reset with the same mode, then finishes the task and stops
		// the wait icon. PopupError.GetHandler(reload_act) is evaluated only when the action runs,
		// so by then reload_act already refers to the action itself.
		case Mode.Friend:
			node_mode = UserListNode.Mode.Friend;
			reload_menu = OtherMenuFriendList.GetInstance();
			reload_act = () =>
			{
				WaitIcon.Go(0.8f);
				dataContainer.Cm.setTask( dataContainer.Con.GetFriendList( (GetFriendListResponse getFriendListRes) => 
				                                                          {
					Debug.Log("GetFriendList Complete.\n");
					dataContainer.UserList = getFriendListRes.UserList.ToArray();
					Reset(Mode.Friend);
					dataContainer.Cm.finish();
					WaitIcon.Stop();
				}, 
				PopupError.GetHandler (reload_act), 
				() => 
				{
					
					
				}, 
				WaitIcon.Progress ));
			};
			break;
		case Mode.Favorite:
			node_mode = UserListNode.Mode.Favorite;
			reload_menu = OtherMenuProfileFavList.GetInstance();
			reload_act = () =>
			{
				WaitIcon.Go(0.8f);
				dataContainer.Cm.setTask( dataContainer.Con.GetFavoriteUserList((GetFavoriteUserListResponse GetFavoriteUserListRes) => 
				{
					Debug.Log("GetFavoriteUserList Complete.\n");
					dataContainer.UserList = GetFavoriteUserListRes.UserList.ToArray();
					// Favorite and Block set FriendListCapacity to 100, Consent and Request set it
					// to 30, and Friend leaves it unchanged.
					dataContainer.FriendListCapacity = 100;
					Reset(Mode.Favorite);
					dataContainer.Cm.finish();
					WaitIcon.Stop();
				}, 
				                                                                PopupError.GetHandler (reload_act), 
				() => 
				{
					
					
				}, 
				WaitIcon.Progress ));
			};
			break;
		case Mode.Block:
			node_mode = UserListNode.Mode.Block;
			reload_menu = OtherMenuProfileBlockList.GetInstance();
			reload_act = () =>
			{
				WaitIcon.Go(0.8f);
				dataContainer.Cm.setTask( dataContainer.Con.GetBlacklistUserList((GetBlacklistUserListResponse GetBlacklistUserListRes) => 
				{
					Debug.Log("GetBlacklistUserList Complete.\n");
					dataContainer.UserList = GetBlacklistUserListRes.UserList.ToArray();
					dataContainer.FriendListCapacity = 100;
					Reset(Mode.Block);
					dataContainer.Cm.finish();
					WaitIcon.Stop();
				}, 
				                                                                PopupError.GetHandler (reload_act), 
				() => 
				{
					
					
				}, 
				WaitIcon.Progress ));
			};
			break;
		case Mode.Consent:
			// Consent rows use the FromRequest node mode, while Request rows use ToRequest.
			node_mode = UserListNode.Mode.FromRequest;
			reload_menu = OtherMenuFriendConsent.GetInstance();
			reload_act = () =>	{ 
				WaitIcon.Go (0.8f);
				dataContainer.Cm.setTask (dataContainer.Con.GetFriendRequest (
				                          (GetFriendRequestResponse getFriendRequestRes) => {
					Debug.Log ("GetFriendRequest Complete.\n");
					dataContainer.UserList = getFriendRequestRes.UserList.ToArray ();
					dataContainer.FriendListCapacity = 30;
					Reset (Mode.Consent);
					dataContainer.Cm.finish ();
					WaitIcon.Stop ();
					},
				                                         PopupError.GetHandler (reload_act), () => {
					
					
				},
				                                         WaitIcon.Progress)
				                          );
			};
			break;
		case Mode.Request:
			node_mode = UserListNode.Mode.ToRequest;
			reload_menu = OtherMenuFriendRequest.GetInstance();
			reload_act = () =>	{ 
				WaitIcon.Go (0.8f);
				dataContainer.Cm.setTask (dataContainer.Con.GetFriendTargetRequest (
				                          (GetFriendTargetRequestResponse getFriendTargetRequestRes) => {
					Debug.Log ("GetFriendTargetRequest Complete.\n");
					dataContainer.UserList = getFriendTargetRequestRes.UserList.ToArray ();
					dataContainer.FriendListCapacity = 30;
					Reset (Mode.Request);
					dataContainer.Cm.finish ();
					WaitIcon.Stop ();
					},
				                                                PopupError.GetHandler (reload_act), () => {
					
					
				},
				                                                WaitIcon.Progress)
				                          );
			};
			break;
		}
		
		// Copied into a local so that the tap closure keeps this row's id.
		long user_id = user_info.user_id;
		System.Action node_act = ()=>{ /* DEFAULT NOP */ };
		
		// 自分の情報の場合
		if( user_id == dataContainer.UserBase.user_id ) 
		{
			// Tapping your own row opens your own profile; any other row opens that user's profile
			// by id.
			node_act = ()=>
			{
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
				MyPageTransControl.Instance.Trans("MyProfileMenu");
			};
		}
		else
		{
			node_act = ()=>
			{
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
				MyPageTransControl.Instance.Trans("OtherProfileMenuID",user_id);
			};
		}
		
		// The node receives both the list reload action and the tap action.
		m_Nodes[free_node_index].Set( user_info , node_mode , reload_act , node_act );
	}

	/// <summary>
	/// Reads dataContainer.UserList.Length with no null check. Nodes and index arrays are rebuilt
	/// before ListSort runs, and the plane is sized before the scroll view is restricted. Every
	/// node is turned off and marked free, so the next Update rebuilds the visible rows.
	/// </summary>
	private void Reset(Mode mode)
	{
		m_Mode = mode;

		if( mode == Mode.Friend )
		{
			m_ListCountFrame.gameObject.SetActive( true );
			// Friend shows the count against friend_count_max, Favorite and Block against 100,
			// Consent and Request against 30. The final else hides the frame and is reached only
			// for a value outside the five modes.
			m_UserCount.text = dataContainer.UserList.Length.ToString() + "/" + dataContainer.UserBase.friend_count_max.ToString();
		}
		else if( mode == Mode.Favorite )
		{
			m_ListCountFrame.gameObject.SetActive( true );
			m_UserCount.text = dataContainer.UserList.Length.ToString() + "/100";
		}
		else if( mode == Mode.Block )
		{
			m_ListCountFrame.gameObject.SetActive( true );
			m_UserCount.text = dataContainer.UserList.Length.ToString() + "/100";
		}
		else if( mode == Mode.Consent )
		{
			m_ListCountFrame.gameObject.SetActive( true );
			m_UserCount.text = dataContainer.UserList.Length.ToString() + "/" + 30.ToString();
		}
		else if( mode == Mode.Request )
		{
			m_ListCountFrame.gameObject.SetActive( true );
			m_UserCount.text = dataContainer.UserList.Length.ToString() + "/" + 30.ToString();
		}
		else
		{
			m_ListCountFrame.gameObject.SetActive( false );
		}

		// ノードの生成
		for( int i = m_Nodes.Count; i < ViewNodeNum; i++ )
		{
			// The pool grows only up to ViewNodeNum, so later Reset calls create no nodes until
			// Term has cleared the list.
			UserListNode node = (UserListNode)Instantiate( m_Prefab );
			node.transform.parent = m_Panel.transform;
			node.transform.localScale = Vector3.one;
			m_Nodes.Add( node );
		}
		
		// スクロールの領域の為のノード配置情報を反映する
		m_UseNodeIndex = new int[m_Nodes.Count];
		// Every node starts off and unassigned, so UpdateNodeActive places them all afresh.
		for( int i = 0; i < m_UseNodeIndex.Length; i++ )
		{
			m_Nodes[i].gameObject.SetActive( false );
			m_UseNodeIndex[i] = -1;
		}
		m_UserListIndex = new int[dataContainer.UserList.Length];
		// Starts as the identity mapping; ListSort then reorders it in place.
		for( int i = 0; i < m_UserListIndex.Length; i++ )
		{
			m_UserListIndex[i] = i;
		}
		
		// バーと同期して情報も並び変え
		ListSort ();
		SetSortBarTitle ();

		// 枠設定
		m_Plane.height = dataContainer.UserList.Length * (int)NodeHeight;
		// Example: 10 users give a height of 1460, so top = -730 + 73 = -657. That is the midpoint
		// of the row centres from 0 to -1314, so the plane covers every row.
		float top = (float)(- m_Plane.height / 2 + NodeHeight / 2);
		m_Plane.transform.localPosition = new Vector3 (0.0f, top, 0.0f);

		// 前回のスライダー数値を復元する
		string enum_text = mode.ToString ();
		// Restores this mode's scrollbar value saved by SaveSliderValue.
		if (m_SliderValue.ContainsKey (enum_text)) {
			m_ScrollView.verticalScrollBar.value = m_SliderValue [enum_text];
		}
		
		// Pulls the content back inside the resized bounds before the position update.
		m_ScrollView.RestrictWithinBounds (true);
		m_ScrollView.UpdatePosition ();
		
		// With three or fewer rows the list is reset to its start position.
		if (dataContainer.UserList.Length <= 3) {
			m_ScrollView.ResetPosition ();
		}
	}

	/// <summary>
	/// Turning the object off stops Update, which reads the arrays nulled here; the next Reset
	/// recreates the nodes.
	/// </summary>
	public void Term()
	{	// 解放処理
		for( int i = 0; i < m_Nodes.Count; i++ )
		{
			Destroy( m_Nodes[i].gameObject );
		}
		m_Nodes.Clear();
		m_UseNodeIndex = null;
		m_UserListIndex = null;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Adds a slider prefab as the vertical scrollbar when it loads. It seeds a 0 scroll value for
	/// each Mode name, which Reset and SaveSliderValue rely on, and hides the object until
	/// Initilaize is called.
	/// </summary>
	private void Awake()
	{
		// スクロール設定
		m_ScrollView = GetComponentInChildren<UIScrollView>();
		UISlider sliderPrefab = Resources.Load<UISlider>( "Prefabs/MyPage/Common/MyPageSlider" );
		if( sliderPrefab != null )
		{
			UISlider uiSlider = (UISlider)Instantiate( sliderPrefab );
			if( uiSlider != null )
			{
				uiSlider.transform.parent = gameObject.transform;
				uiSlider.transform.localScale = Vector3.one;
				uiSlider.transform.localPosition = new Vector3( 452.0f , 26.0f , 0.0f );
				m_ScrollView.verticalScrollBar = uiSlider;
			}
		}

		// スライダー移動情報の初期化
		m_SliderValue = new Dictionary<string, float>();
		string[] typeNames = System.Enum.GetNames( typeof( Mode ) );
		for( int i = 0; i < typeNames.Length; i++ )
		{
			m_SliderValue.Add( typeNames[i] , 0.0f );
		}


		gameObject.SetActive(false);
	}

	/// <summary>
	/// Runs after the rows are updated, so the value saved each frame matches the current position.
	/// </summary>
	private void Update()
	{
		UpdateNodeActive();
		SaveSliderValue();
	}

	/// <summary>
	/// Skips saving when there is no scroll view or scrollbar, or the mode name has no entry.
	/// </summary>
	private void SaveSliderValue()
	{
		if( m_ScrollView == null ){ return; }
		if( m_ScrollView.verticalScrollBar == null ){ return; }
		string text = m_Mode.ToString();
		if( m_SliderValue.ContainsKey( text ) == false ){ return; }
		m_SliderValue[text] = m_ScrollView.verticalScrollBar.value;
	}

	/// <summary>
	/// act and str are parallel arrays, so choice k shows str[k] and runs act[k]. The second
	/// argument is the direction: 0 gives ascending order in the comparers, 1 gives descending.
	/// </summary>
	public void SortAction()
	{
		System.Action[] act = new System.Action[]
		{
			()=>{ this.ListReload( 16, 1 ); },//最終ログイン順
			() => { this.ListReload( 3, 0 ); },//クラス順
			() => { this.ListReload( 2, 0 ); },//属性順
			() => { this.ListReload( 15, 1 ); },//ランクの高い順
			() => { this.ListReload( 4, 1 ); },//HPの高い順
			() => { this.ListReload( 5, 1 ); },//攻撃の高い順
			() => { this.ListReload( 6, 1 ); }, //防御の高い順
			() => { this.ListReload( 15, 0 ); },//ランクの低い順
			() => { this.ListReload( 4, 0 ); },//HPの低い順
			() => { this.ListReload( 5, 0 ); },//攻撃の低い順
			() => { this.ListReload( 6, 0 ); },//防御の低い順
		};
		
		string[] str = new string[]
		{
			"最終ログイン順",
			"クラス順",
			"属性順",
			"ランクの高い順",
			"HPの高い順",
			"ATKの高い順",
			"DEFの高い順",
			"ランクの低い順",
			"HPの低い順",
			"ATKの低い順",
			"DEFの低い順"
		};
		
		// キャッシュデータに持った情報で反映
		popup_sort = CardSortWindow.Open( MyPageData.m_UserListSortType , MyPageData.m_UserListSortDir , act , str );
	}

	/// <summary>
	/// Stores the sort type and direction in MyPageData and persists them through
	/// dataContainer.save.
	/// </summary>
	private void ListReload( int sort_type , int sort_mode )
	{
		// 情報の保存
		MyPageData.m_UserListSortType = sort_type;
		MyPageData.m_UserListSortDir = sort_mode;
		dataContainer.save();
		
		CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
		// Sorts, then frees every node, so the next Update fills the visible rows in the new
		// order.
		ListSort();
		
		for( int i = 0; i < m_UseNodeIndex.Length; i++ )
		{
			m_UseNodeIndex[i] = -1;
			m_Nodes[i].gameObject.SetActive(false);
		}
		SetSortBarTitle();
		CardSortWindow.Close ();
	}

	// 並び替え名称の反映
	private void SetSortBarTitle()
	{
		// 並び順にかかわる文章の反映
		switch( MyPageData.m_UserListSortType )
		{
		// Rank, HP, ATK and DEF choose the sprite ending in 2 for direction 0 and the one ending
		// in 1 otherwise. An unlisted type leaves the sprite unchanged.
		case 15:
			if( MyPageData.m_UserListSortDir == 0 )
			{
				m_SortBar.spriteName = "tx_c_search_rank2";
			}
			else
			{
				m_SortBar.spriteName = "tx_c_search_rank1";
			}
			break;

		case 4:
			if( MyPageData.m_UserListSortDir == 0 )
			{
				m_SortBar.spriteName = "tx_c_search_hp2";
			}
			else
			{
				m_SortBar.spriteName = "tx_c_search_hp1";
			}
			break;
			
		case 5:
			if( MyPageData.m_UserListSortDir == 0 )
			{
				m_SortBar.spriteName = "tx_c_search_atk2";
			}
			else
			{
				m_SortBar.spriteName = "tx_c_search_atk1";
			}
			break;
			
		case 6:
			if( MyPageData.m_UserListSortDir == 0 )
			{
				m_SortBar.spriteName = "tx_c_search_def2";
			}
			else
			{
				m_SortBar.spriteName = "tx_c_search_def1";
			}
			break;
			
		case 3:
			m_SortBar.spriteName = "tx_c_search_heisyu";
			break;

		case 2:
			m_SortBar.spriteName = "tx_c_search_zokusei";
			break;

		case 16:
			m_SortBar.spriteName = "tx_c_search3_login";
			break;
		}
		// Resizes the bar to match the chosen sprite.
		m_SortBar.MakePixelPerfect();
	}

	// フレンドキャッシュ情報のソートの実施
	private void ListSort()
	{
		// An unlisted sort type leaves m_UserListIndex in its current order.
		switch( MyPageData.m_UserListSortType )
		{
		case 15:
			System.Array.Sort( m_UserListIndex , RankSort );
			break;
		case 4:
			System.Array.Sort( m_UserListIndex , HPSort );
			break;
		case 5:
			System.Array.Sort( m_UserListIndex , AtkSort );
			break;
		case 6:
			System.Array.Sort( m_UserListIndex , DefSort );
			break;
		case 3:
			System.Array.Sort( m_UserListIndex , ArmySort );
			break;
		case 2:
			System.Array.Sort( m_UserListIndex , ElementSort );
			break;

		case 16:
			System.Array.Sort( m_UserListIndex , LoginDateSort );
			break;
		}
	}
	/// <summary>
	/// Final tie-break, ordering by user_id in the saved direction.
	/// </summary>
	private int UserIdSort		( int l , int r ){ if(MyPageData.m_UserListSortDir==0){ if( dataContainer.UserList[l].user_id		< dataContainer.UserList[r].user_id		){ return -1; } }else{ if( dataContainer.UserList[r].user_id		< dataContainer.UserList[l].user_id		){ return -1; } } return 1; }//UserIdSort
	/// <summary>
	/// Equal ranks fall back to UserIdSort. Example: with direction 0, ranks 10 and 7 give 3, so
	/// the rank-10 user sorts after: ascending.
	/// </summary>
	private int RankSort	( int l , int r ){ if( dataContainer.UserList[l].rank == dataContainer.UserList[r].rank )	{ return UserIdSort(l,r); } if(MyPageData.m_UserListSortDir==0){ return dataContainer.UserList[l].rank - dataContainer.UserList[r].rank; } return dataContainer.UserList[r].rank - dataContainer.UserList[l].rank; }
	/// <summary>
	/// Every attribute comparer here falls back to RankSort on a tie, so equal values are then
	/// ordered by rank and then by id.
	/// </summary>
	private int ElementSort	( int l , int r ){ if( dataContainer.UserList[l].elementType == dataContainer.UserList[r].elementType )	{ return RankSort(l,r); } if(MyPageData.m_UserListSortDir==0){ return dataContainer.UserList[l].elementType - dataContainer.UserList[r].elementType; } return dataContainer.UserList[r].elementType - dataContainer.UserList[l].elementType; }
	private int ArmySort	( int l , int r ){ if( dataContainer.UserList[l].army_type == dataContainer.UserList[r].army_type )	{ return RankSort(l,r); } if(MyPageData.m_UserListSortDir==0){ return dataContainer.UserList[l].army_type - dataContainer.UserList[r].army_type; } return dataContainer.UserList[r].army_type - dataContainer.UserList[l].army_type; }
	private int HPSort		( int l , int r ){ if( dataContainer.UserList[l].card_hp == dataContainer.UserList[r].card_hp )	{ return RankSort(l,r); } if(MyPageData.m_UserListSortDir==0){ return dataContainer.UserList[l].card_hp - dataContainer.UserList[r].card_hp; } return dataContainer.UserList[r].card_hp - dataContainer.UserList[l].card_hp; }
	private int AtkSort		( int l , int r ){ if( dataContainer.UserList[l].card_atk == dataContainer.UserList[r].card_atk )	{ return RankSort(l,r); } if(MyPageData.m_UserListSortDir==0){ return dataContainer.UserList[l].card_atk - dataContainer.UserList[r].card_atk; } return dataContainer.UserList[r].card_atk - dataContainer.UserList[l].card_atk; }
	private int DefSort		( int l , int r ){ if( dataContainer.UserList[l].card_def == dataContainer.UserList[r].card_def )	{ return RankSort(l,r); } if(MyPageData.m_UserListSortDir==0){ return dataContainer.UserList[l].card_def - dataContainer.UserList[r].card_def; } return dataContainer.UserList[r].card_def - dataContainer.UserList[l].card_def; }
	/// <summary>
	/// Math.Sign reduces the time_ago difference to -1, 0 or 1 for the int result.
	/// </summary>
	private int LoginDateSort(int l , int r ){ if( dataContainer.UserList[l].time_ago == dataContainer.UserList[r].time_ago )	{ return RankSort(l,r); } if(MyPageData.m_UserListSortDir==0){ return System.Math.Sign(dataContainer.UserList[l].time_ago - dataContainer.UserList[r].time_ago); } return System.Math.Sign(dataContainer.UserList[r].time_ago - dataContainer.UserList[l].time_ago); }

	/// <summary>
	/// True once a sort window has been opened and its reference is still held in popup_sort.
	/// </summary>
	public bool PopupCheck(){
		bool result = false;
		//有効判定にする
		if (popup_sort != null) {
			result = true;
		}

		return result;
	}

	/// <summary>
	/// Shows the button that Initilaize hides and gives it the action to run when clicked.
	/// </summary>
	public void LimitOpenClick( System.Action act )
	{
		m_LimitOpenButton.gameObject.SetActive (true);
		m_LimitOpenButton.m_Action = act;
	}

	/// <summary>
	/// Always uses the Friend format, the count against friend_count_max, whatever the current
	/// mode.
	/// </summary>
	public void UpdateUserCount()
	{
		m_UserCount.text = dataContainer.UserList.Length.ToString() + "/" + dataContainer.UserBase.friend_count_max.ToString();
	}
}
