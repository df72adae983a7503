/*
 * Shows a ranking list that can be longer than the screen by reusing a fixed pool of nine
 * GvGRankNode rows while m_ViewList is scrolled. Awake builds the pool. On every frame, Update
 * frees rows whose data index has left the visible window and assigns the missing indices to free
 * rows through SetNode. Row positions and the content height both derive from RankNodeHeight, and
 * the first visible index comes from the panel's local y. Tapping a row or its guild button moves
 * to a profile or guild screen. That screen is handed an action that reopens the ranking window
 * with its tab, month and slider state.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson.CalreTo;
using CalreTo.SummonRoad;

public class GVGMenuMonthRanking : MonoBehaviour {

	/// <summary>
	/// This is the pool size and also the width of the visible index window used by
	/// NodeActiveManager and GetViewDataIndex.
	/// </summary>
	private const int ViewNodeNum = 9;
	private const int RankNodeHeight = 57;	//Unity.PX

	[SerializeField]
	private UIPanel m_RankPanel;
	[SerializeField]
	private UIScrollView m_RankPanelScroll;
	
	/// <summary>
	/// Its height is set to the full list height in InitRankNode, so the scroll view's bounds cover
	/// every entry.
	/// </summary>
	[SerializeField]
	private UIWidget m_TotalHeight;		//thisを生成した親の親.
	
	[SerializeField]
	private UISlider m_RankSliderBar;
	
	public GuildRankingContainer[] m_ViewList = new GuildRankingContainer[0];
	
	private bool m_ListGuldMode;
	private int m_ListPointType;
	
	private GVGMonthRankingWindow m_RankingWindow;
	
	/// <summary>
	/// This list and m_RankNodesToLocalDataIndex run in parallel. Entry i of the array is the
	/// m_ViewList index shown by node i, or -1 when that node is free and hidden.
	/// </summary>
	private List<GvGRankNode> m_RankNodes = new List<GvGRankNode>();
	
	//nodeIndex to dataIndex
	private int[] m_RankNodesToLocalDataIndex;
	
	public GVGMonthRankingWindow RankingWindow{ set{ m_RankingWindow = value; } }
	
	/// <summary>
	/// Loads the prefab from Resources and instantiates it, reparenting it only when a parent is
	/// given. Local position and scale are reset in either case.
	/// </summary>
	public static GVGMenuMonthRanking GetInstance( Transform parent = null )
	{
		const string path = "Prefabs/MyPage/Guild/GVGRankingMenu";
		GVGMenuMonthRanking resource = Resources.Load< GVGMenuMonthRanking >( path );
		
		GVGMenuMonthRanking win = Object.Instantiate( resource ) as GVGMenuMonthRanking;
		
		if( parent != null )
		{
			win.transform.parent = parent;
		}
		win.transform.localPosition = Vector3.zero;
		win.transform.localScale = Vector3.one;
		
		return win;
	}
	
	/// <summary>
	/// Resets to per-user mode with point type 0 and builds the pool at once through
	/// GetUserRankList and Begin. The object is deactivated and then reactivated during this.
	/// </summary>
	private void Awake()
	{
		m_ListGuldMode = false;
		m_ListPointType = 0;
		
		gameObject.SetActive( false );

		GetUserRankList();
	}
	
	private void GetUserRankList()
	{
		Debug.Log("GetCardQuestList Start.\n");
		
		System.Action win_complete = delegate( )
		{
			//load complete.
		};
		
		win_complete();

		Begin();
	}
	
	private void Begin()
	{
		gameObject.SetActive( true );
		
		InitRankNode();
		
		// Once the pool is laid out, the scroll bounds are recalculated and the content is held
		// inside them.
		m_RankPanelScroll.DisableSpring();
		m_RankPanelScroll.InvalidateBounds();
		m_RankPanelScroll.RestrictWithinBounds( true );
	}
	
	public void Reset()
	{
		//Panel init.
		m_RankPanelScroll.ResetPosition();
	}

	private void Update()
	{
		UpdateNode();
	}
	
	private void InitRankNode()
	{
		// The loop starts from the current count, so repeated calls from SetListParam only top the
		// pool up to nine and never duplicate nodes. Every node is then freed, so the next Update
		// reassigns all of them.
		for( int i = m_RankNodes.Count; i < ViewNodeNum; i++ )
		{
			GvGRankNode node = null;
			node = GvGRankNode.GetInstance( m_RankPanel.transform );
			node.MonhRanking = this;
			node.SetScrollView( m_RankPanel.GetComponent<UIScrollView>() );
			
			m_RankNodes.Add( node );
		}
		
		m_RankNodesToLocalDataIndex = new int[ m_RankNodes.Count ];
		for( int i = 0; i < m_RankNodes.Count; i++ )
		{
			m_RankNodes[i].gameObject.SetActive( false );
			m_RankNodesToLocalDataIndex[i] = -1;
		}
		
		// Example: 20 entries give a height of 20 * 57 = 1140, and back_to_home_y = 1140 / 2 - 28
		// = 542, so the widget moves to y = -542.
		m_TotalHeight.height = m_ViewList.Length * RankNodeHeight;
		float back_to_home_y = (m_TotalHeight.height / 2) - 28;	//foot_h/2

		m_TotalHeight.transform.localPosition = new Vector3( 0, -back_to_home_y, 0 );

		m_RankPanelScroll.ResetPosition();
	}

	//localIndexは基本的に変わらない,変えない.
	//ビューに対してdataIndexが既に位置しているか確認し、外れたものを削除する
	private void NodeActiveManager()
	{
		// The kept window is [top, top + 9). For example, a top of 5 keeps indices 5 to 13 and
		// frees and hides any node showing another index.
		int top_data_index = GetTopDataIndex();
		if( top_data_index == -1 ) return;
		
		for( int i = 0; i < m_RankNodesToLocalDataIndex.Length; i++ )
		{
			if( m_RankNodesToLocalDataIndex[i] == -1 ) continue;
			//既にﾋｯﾄしてあれば次
			if( top_data_index <= m_RankNodesToLocalDataIndex[i]
			   && m_RankNodesToLocalDataIndex[i] < top_data_index + ViewNodeNum )
			{
				continue;
			}
			
			//ここでヒットしていないのでリセット
			m_RankNodesToLocalDataIndex[i] = -1;
			m_RankNodes[i].gameObject.SetActive( false );
			
		}//end for.
	}
	
	private bool IsViewDataIndex( int index )
	{
		return System.Array.Exists(m_RankNodesToLocalDataIndex,
		                           delegate(int x)
		                           {
			if( x == index ) {
				return true;
			}else{
				return false;
			}
		});
	}
	
	private int GetViewDataIndex()
	{
		int top_data_index = GetTopDataIndex();
		if( top_data_index == -1 ) return - 1;
		
		// Scans as many indices as there are nodes, starting at the top, and returns the first one
		// not shown by any node. It returns -1 when all are shown. The result can lie past the end
		// of m_ViewList, which UpdateNode checks.
		for( int i = top_data_index; i < top_data_index + m_RankNodesToLocalDataIndex.Length; i++ )
		{
			//inIndexがﾋｯﾄしていたら次
			if( IsViewDataIndex( i ) ) continue;
			//なければここを返す
			return i;
		}
		
		return -1;
	}
	
	/// <summary>
	/// 表示範囲内で未割り当てのdataIndexを空きノードに割り当てる
	/// </summary>
	private void UpdateNode()
	{
		NodeActiveManager();
		
		// Each pass puts at most one index on the first free node, so up to eight per frame. The
		// loop stops as soon as nothing is missing or the next index lies past the end of the
		// list.
		for( int j = 0; j < (ViewNodeNum - 1); j++ )
		{
			int index = GetViewDataIndex();
			if( index == -1 ) return;
			
			if( index >= m_ViewList.Length ) {
				return;
			}
			
			//updateはここじゃなきゃいけないので、生成タイミングを斬る.
			for( int i = 0; i < m_RankNodesToLocalDataIndex.Length; i++ )
			{
				if( m_RankNodesToLocalDataIndex[i] == -1 )
				{
					m_RankNodesToLocalDataIndex[i] = index;
					SetNode( i );
					//1ループで抜け、表示内しか回ってないからSetNodeした分OverHeadは無い
					break;
				}
			}//end for.. 1x.
		}//end for.
	}
	
	private void SetNode( int node_index )
	{
		GvGRankNode node = m_RankNodes[ node_index ];
		int dataIndex = m_RankNodesToLocalDataIndex[ node_index ];

		// On an empty list, a negative index or a null entry, this returns before the node is
		// activated, so the node stays hidden while still mapped.
		if( m_ViewList.Length == 0 )return;

		//dataIndexを信じれるかはわからんが.
		if( dataIndex < 0 )
		{
			return;
		}
		
		GuildRankingContainer rank_data = m_ViewList[dataIndex];
		if( rank_data == null )
		{
			return;
		}
		
		// rank_hit marks the player's own row: by user_id in user mode, or by clan_id in guild
		// mode. It also picks the my-profile screen over the other-profile screen.
		bool rank_hit = false;
		if( !m_ListGuldMode )
		{
			if( rank_data.user_id == dataContainer.UserBase.user_id ) rank_hit = true;
		}
		else
		{
			if( rank_data.clan_id == dataContainer.UserBase.clan_id ) rank_hit = true;
		}
		
		System.Action row_call_action = delegate()
		{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			
			// act is handed to the next screen. It reopens the ranking window with the year,
			// month, tabs, old-rank flag and slider value read from m_RankingWindow at the moment
			// it runs.
			System.Action act = delegate()
			{
				GVGMonthRankingWindow.ReOpen( m_RankingWindow.GetYear(), m_RankingWindow.GetMonh(),
				                             m_RankingWindow.IsUserTab(), m_RankingWindow.IsOldRank(),
				                             m_RankingWindow.GetUserTabID(), m_RankingWindow.GetGuildTabID(),
				                             m_RankingWindow.GetSliderValue() );
			};
			
			if( rank_hit )
			{
				MyPageTransControl.Instance.Trans( "GvGRankingMyProfile", new MyPageTransControl.GVG_RANKING_INFO(rank_data.user_id, act));
			}
			else
			{
				MyPageTransControl.Instance.Trans( "GvGRankingOtherProfile", new MyPageTransControl.GVG_RANKING_INFO(rank_data.user_id, act));
			}
			
			m_RankingWindow.close();
			
		};//end Action.
		
		System.Action guild_btn = null;
		// guild_btn is assigned after its declaration so that RankingError can take it as the
		// retry action. A clan_id of -1 shows a notice instead of sending a request.
		guild_btn = delegate()
		{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			if( rank_data.clan_id == -1 )
			{
				PopupMessage.Builder builder = new PopupMessage.Builder ();
				builder.setTitle("確認").setText("ギルドが解散されている為\n表示することができません。").addButton(PopupButton.typeClose, null).open();
				return;
			}

			WaitIcon.Go( 0.8f );
			dataContainer.Cm.setTask (dataContainer.Con.GetClanInfo (rank_data.clan_id,
			                                                         (GvgClanRes) => {
					dataContainer.Cm.finish();
					//wait off.
					WaitIcon.Stop();
					
			         // An empty ClanInfo gets the same notice as a clan_id of -1. Otherwise the
			         // first entry opens GuildDetailInfoWindow, whose three callbacks lead to the
			         // member list, the leader's profile or the emblem screen.
			         if( GvgClanRes.ClanInfo.Count == 0 )
					{
						PopupMessage.Builder builder = new PopupMessage.Builder ();
						builder.setTitle("確認")
							   .setText("ギルドが解散されている為\n表示することができません。")
							   .addButton(PopupButton.typeClose, null)
							   .open();
						return;
					}
					
					ClanListContainer clan_data = GvgClanRes.ClanInfo[0];
					
					System.Action ret_act = delegate()
					{
						GVGMonthRankingWindow.ReOpen( m_RankingWindow.GetYear(), m_RankingWindow.GetMonh(),
						                             m_RankingWindow.IsUserTab(), m_RankingWindow.IsOldRank(),
						                             m_RankingWindow.GetUserTabID(), m_RankingWindow.GetGuildTabID(),
						                             m_RankingWindow.GetSliderValue() );
					};
					
					System.Action<long> member_act = delegate( long guild_id )
					{
						CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
						
						MyPageTransControl.Instance.Trans( "GvGRankingOtherMemberMenuID", new MyPageTransControl.GVG_RANKING_INFO(guild_id, ret_act));
						m_RankingWindow.close();
					};
					
					System.Action<long> face_click = delegate( long leader_user_id )
					{
						CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
						if( leader_user_id == dataContainer.UserBase.user_id )
						{
							MyPageTransControl.Instance.Trans( "GvGRankingMyProfile", new MyPageTransControl.GVG_RANKING_INFO(leader_user_id, ret_act));
						}
						else
						{
							MyPageTransControl.Instance.Trans( "GvGRankingOtherProfile", new MyPageTransControl.GVG_RANKING_INFO(leader_user_id, ret_act));
						}
						
						m_RankingWindow.close();
					};
					
					System.Action<long> emblem_click = delegate( long guild_id )
					{
						CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
						if( guild_id == -1) return;
						MyPageTransControl.Instance.Trans( "GvGRankingEmblemMenuID", new MyPageTransControl.GVG_RANKING_INFO(guild_id, ret_act));
						m_RankingWindow.close();
					};
					
					GuildDetailInfoWindow.Open( clan_data, delegate()
					{
						member_act( clan_data.clan_id );
					},delegate()
					{
						face_click( clan_data.leader_user_id );
					},delegate()
					{
						emblem_click ( clan_data.clan_id );
					});
				
				},m_RankingWindow.RankingError( guild_btn ),delegate(){}, WaitIcon.Progress));
		};//end Action.

		float x = 0;
		// Rows sit at their data index times 57 below the content origin. For example, index 3 is
		// placed at y = -171.
		float y = m_RankNodesToLocalDataIndex[ node_index ] * RankNodeHeight;
		
		node.transform.localPosition = new Vector3( x, -y, 0 );
		
		node.gameObject.SetActive( true );
		
		bool guild_flg = m_ListGuldMode;
		int point_type = m_ListPointType;
		
		node.Initialize( rank_data, rank_hit, guild_flg, point_type,
		                 row_call_action, guild_btn);
		
	}//end SetNode.
	
	private int GetTopDataIndex()
	{
		if( m_ViewList == null ) return -1;

		// Example: a panel y of 285 gives (285 - 114) / 57 = 3. The result is clamped to the last
		// index, so an empty list yields -1, which callers treat as nothing to show.
		int index = (int)(m_RankPanel.transform.localPosition.y - 114) / RankNodeHeight;
		index = Mathf.Min( index, m_ViewList.Length - 1 );
		
		return index;
	}
	
	/// <summary>
	/// The flag selects user (false) or guild (true) ranking. InitRankNode then frees every node
	/// and sizes the content from m_ViewList's current length, so the list is read at this point.
	/// </summary>
	public void SetListParam( bool _ListType, int _RankingType )
	{
		m_ListGuldMode = _ListType;
		m_ListPointType = _RankingType;
		
		InitRankNode();
	}

	public float GetSliderValue()
	{
		return m_RankSliderBar.sliderValue;
	}
	
	public void SetSliderValue( float value )
	{
		m_RankSliderBar.sliderValue = value;
	}

	public void SetMyRankingChange()
	{
		m_RankingWindow.SetMyRankingChange();
	}

}
