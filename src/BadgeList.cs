/*
 * Shows a scrolling list of the user's badges or, in the two user modes, of the user's cards,
 * drawing each list with a fixed pool of reusable nodes. Reset must run first: it picks the list
 * for the mode, builds an index array that maps sorted rows to positions in the data arrays, sorts
 * it and creates the node pool. Each frame, Update frees nodes scrolled far out of view and binds
 * free nodes to the rows near the panel position. In badge modes, SetSaleReserve toggles per-badge
 * sale flags and keeps a running price total, and SaleConfine sends the flagged badges to the
 * server and replaces the local badge list with its reply. The sort windows write the chosen sort
 * type and direction to MyPageData, save them, then re-sort and rebind the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BadgeList : MonoBehaviour {

	// 生成するカードノードの数
	const int ViewNodeCount = 20;

	// ノードの高さ
	const int NodeHeight = 146;

	// アーティファクトのソート種別
	const int BadgeSortTypeElement = 2;
	/// <summary>
	/// Sort type values are compared against MyPageData.m_UserBadgeListSortType, which persists
	/// between sessions, so they must keep these numbers.
	/// </summary>
	const int BadgeSortTypeMagicPower = 12;
	const int BadgeSortTypeQuality = 13;
	const int BadgeSortTypeProtected = 14;

	// アーティファクトのソート方向
	const int BadgeSortDirLow = 0;
	/// <summary>
	/// Low sorts small values first and High large values first, in every badge comparer except
	/// BadgeProtectSort, which ignores the direction.
	/// </summary>
	const int BadgeSortDirHigh = 1;

	/// <summary>
	/// Summay, PowerUp, Eject and Sale show the badge list; User and UserEject show the card list.
	/// Reset and Update branch on this split.
	/// </summary>
	public enum Mode {
		Summay,
		PowerUp,
		Eject,
		Sale,
		User,
		UserEject
	}
	/// <summary>
	/// Set only by Reset; Update does nothing until Reset has set a mode that shows a list.
	/// </summary>
	Mode m_Mode;

	[SerializeField]
	UILabel					m_Num;
	[SerializeField]
	UIPanel					m_BadgeListPanel;
	[SerializeField]
	UIScrollView			m_BadgeListScrollView;
	[SerializeField]
	BoxCollider				m_BadgeListScrollCollider;
	[SerializeField]
	UIWidget                m_BadgeListCollider;
	[SerializeField]
	UIPanel					m_UserListPanel;
	[SerializeField]
	UIScrollView			m_UserListScrollView;
	[SerializeField]
	BoxCollider				m_UserListScrollCollider;
	[SerializeField]
	UIWidget                m_UserListCollider;

	[SerializeField]
	UISprite				m_SortBar;
	[SerializeField]
	UISlider				m_Slider;
	[SerializeField]
	UISprite				m_IsFiltering;

	/// <summary>
	/// Pool of badge nodes; it grows to ViewNodeCount in Reset and is never shrunk.
	/// </summary>
	List<BadgeNode>			m_BadgeNodeList = new List<BadgeNode>();
	/// <summary>
	/// Parallel to m_BadgeNodeList: entry i holds the sorted row that node i shows, or -1 when the
	/// node is free.
	/// </summary>
	List<int>				m_BadgeNodeIndexList = new List<int>();
	/// <summary>
	/// Maps a sorted row to an index in dataContainer.UserBadgeList; sorting reorders this array
	/// and leaves the data array as it is.
	/// </summary>
	int[]					m_LocalUserBadgeListIndex;

	List<BadgeUserNode>		m_UserNodeList = new List<BadgeUserNode>();
	/// <summary>
	/// Parallel to m_UserNodeList, with the same -1 convention as m_BadgeNodeIndexList.
	/// </summary>
	List<int>				m_UserNodeIndexList = new List<int>();
	/// <summary>
	/// Indices into dataContainer.UserCardList for the cards that pass the army and element
	/// filters, in sorted order; its length is the number of rows.
	/// </summary>
	int[]					m_LocalUserCardListIndex;

	/// <summary>
	/// Sale flags indexed by position in dataContainer.UserBadgeList, not by sorted row, so node
	/// binding looks them up through m_LocalUserBadgeListIndex.
	/// </summary>
	bool[]					m_IsSale;

	Action<long> m_BadgeNodeFrameClick;

	Action<long> m_UserNodeFrameClick;
	Action<long> m_UserNodeFaceClick;
	Action<long> m_UserNodeFacebackClick;

	/// <summary>
	/// Sum of the cost of every badge whose sale flag is set; SetSaleReserve changes it in step
	/// with each flag.
	/// </summary>
	int m_TotalPrise;

	// 売却告知
	public void SaleConfine( Action list_reload ) {
		// Collected in sorted row order, since the loop walks rows and reads each row's data
		// index.
		List<string> user_badge_ids = new List<string>();

		for( int i=0 ; i<m_IsSale.Length ; ++i ) {
			int n = m_LocalUserBadgeListIndex[i];
			if( !m_IsSale[ n ] ) {
				continue;
			}

			user_badge_ids.Add( dataContainer.UserBadgeList[ n ].user_badge_id.ToString() );
		}

		// Read before the request, so both popups show the total that was reserved when the user
		// confirmed.
		int price = GetSaleReserveTotalPrise();

		new PopupMessage.Builder()
			.setText( "[000000]合計[ff0000]" + user_badge_ids.Count.ToString() + "[000000]個のアーティファクトを売却して\n"
				+ "[ff0000]" + price + "[000000]ユニと交換しますか？")
			.addButton( PopupButton.typeNo , null )
			.addButton( PopupButton.typeYes , delegate( PopupMessage x )
			{
				// Declared as null first so the delegate can pass itself to PopupError.GetHandler,
				// which lets the error handler run the same payout request again.
				Action func = null;
				// Keeps the confirmation popup from closing at once while the request is in
				// flight.
				x.delayClose();
				func = new Action( delegate
					{
						WaitIcon.Go( 0.8f );

						dataContainer.Cm.setTask(
							dataContainer.Con.PayoutBadge( user_badge_ids ,
								delegate( CalreTo.SummonRoad.PayoutBadgeResponse res )
								{
									WaitIcon.Stop();
									dataContainer.Cm.finish();

									Debug.Log( "PayoutBadge Complete.\n" );

									// The server's list replaces the local one; the caller's
									// list_reload has to rebuild indices and flags, because
									// m_IsSale and m_LocalUserBadgeListIndex still have the old
									// length.
									dataContainer.UserBadgeList = res.UserBadgeList.ToArray();
									dataContainer.UserBase.money = res.Money;

									list_reload();

									new PopupMessage.Builder()
										.setTitle( "完了" )
										.setText( "[ff0000]" + price + "[000000]ユニと交換しました。" )
										.addButton( PopupButton.typeClose , null )
										.open();
								} ,
								PopupError.GetHandler( func ) ,
								delegate { } ,
								WaitIcon.Progress
							)
						);
					}
				);
				func();
			})
			.open();
	}

	/// <summary>
	/// Toggles the sale flag of the badge with this id, but only if a node is currently showing it;
	/// a badge that is off screen is left unchanged. For example, reserving a badge of cost 300
	/// raises m_TotalPrise by 300, and toggling it again lowers it by 300.
	/// </summary>
	public void SetSaleReserve( long id ) {
		for( int i = 0; i < m_BadgeNodeList.Count; ++i ) {
			if( m_BadgeNodeIndexList[ i ] == -1 ) {
				continue;
			}

			BadgeNode node = m_BadgeNodeList[ i ];
			if( node == null ) {
				continue;
			}

			// nn is the sorted row and n the data index, which keys both m_IsSale and
			// UserBadgeList.
			int nn = m_BadgeNodeIndexList[ i ];
			int n = m_LocalUserBadgeListIndex[ nn ];

			LitJson.CalreTo.UserBadgeContainer user_badge = dataContainer.UserBadgeList[ n ];
			if( user_badge.user_badge_id != id ) {
				continue;
			}

			m_IsSale[ n ] = !m_IsSale[ n ];
			if( m_IsSale[ n ] ) {
				m_TotalPrise += user_badge.cost;
			}
			else {
				m_TotalPrise -= user_badge.cost;
			}

			m_BadgeNodeList[i].SetSaleReserve( m_IsSale[ n ] );
			// Stops at the first node that shows the id, since SetBadgeNode never binds one row to
			// two nodes.
			break;
		}
	}

	public int GetSaleReserveNum() {
		// Counts the true flags in m_IsSale.
		return Array.FindAll( m_IsSale , ( x ) => { return x; } ).Length;
	}

	public int GetSaleReserveTotalPrise() {
		return m_TotalPrise;
	}

	/// <summary>
	/// Clears every flag, the total and the reserve marker on each pooled node, active or not.
	/// </summary>
	public void ReserveClear() {
		m_TotalPrise = 0;

		for( int i=0 ; i<m_BadgeNodeList.Count ; ++i ) {
			m_BadgeNodeList[ i ].SetSaleReserve( false );
		}

		for( int i=0 ; i<m_IsSale.Length ; ++i ) {
			m_IsSale[ i ] = false;
		}
	}

	public void ResetPanelPosition() {
		m_BadgeListScrollView.ResetPosition();
	}

	public void RpcoderErrorHandler( string errorType , string message , string targetScene ) {
		Debug.Log( "GetUserCardList Error.\n" );
		dataContainer.Cm.finish();
		WaitIcon.Stop();
	}

	/// <summary>
	/// Callbacks are stored per list: frame_click alone is kept in badge modes, while all three are
	/// kept in user modes so CardListSortAction can pass them back into Reset.
	/// </summary>
	public void Reset( Mode mode , Action<long> frame_click = null , Action<long> face_click = null , Action<long> faceback_click = null )  {
		m_Mode = mode;

		if( m_Mode == Mode.Summay || m_Mode == Mode.PowerUp || m_Mode == Mode.Eject || m_Mode == Mode.Sale ) {
			// モードを設定
			m_BadgeListPanel.gameObject.SetActive( true );
			m_BadgeListScrollCollider.gameObject.SetActive( true );
			m_UserListPanel.gameObject.SetActive( false );
			m_UserListScrollCollider.gameObject.SetActive( false );

			// インデックスをクリア
			for( int i=0 ; i<m_BadgeNodeIndexList.Count ; ++i ) {
				// Marks every node free; the nodes stay active until the next Update, when
				// ActiveUpdateBadgeNode hides entries set to -1.
				m_BadgeNodeIndexList[ i ] = -1;
			}

			// Starts as the identity mapping, row i to data index i, before BadgeListSort reorders
			// it.
			m_LocalUserBadgeListIndex = new int[ dataContainer.UserBadgeList.Length ];
			for( int i=0 ; i<m_LocalUserBadgeListIndex.Length ; ++i ) {
				m_LocalUserBadgeListIndex[ i ] = i;
			}

			m_IsSale = new bool[ dataContainer.UserBadgeList.Length ];
			for( int i=0 ; i<m_IsSale.Length ; ++i ) {
				m_IsSale[ i ] = false;
			}

			m_TotalPrise = 0;

			// ソート
			BadgeListSort();
			BadgeSetSortBarTitle();

			// アイテムノードを生成
			for( int n=m_BadgeNodeList.Count ; n<ViewNodeCount ; ++n ) {
				BadgeNode unit = BadgeNode.GetInstance( m_BadgeListPanel.transform );
				// Gives each node a UIDragScrollView bound to the panel's scroll view, so dragging
				// on a node scrolls the list.
				UIDragScrollView drag = unit.gameObject.SafeGetComponent<UIDragScrollView>();
				drag.scrollView = m_BadgeListPanel.GetComponent<UIScrollView>();
				unit.gameObject.SetActive( false );
				m_BadgeNodeList.Add( unit );
				m_BadgeNodeIndexList.Add( -1 );
			}

			m_BadgeNodeFrameClick = frame_click;

			int reservStockCount = dataContainer.UserBadgeList.Length;

			// The collider spans every row so the scroll view has full content height. With 10
			// badges, height is 1460 and its centre sits at -730 + 73 = -657, covering y 73 down
			// to -1387, which matches rows placed at 0, -146, ..., -1314 with half height 73.
			m_BadgeListCollider.height	= NodeHeight * reservStockCount;
			float pos_height = ( -m_BadgeListCollider.height / 2 ) + 73;
			m_BadgeListCollider.transform.localPosition = new Vector3( 0 , pos_height , 0 );

			SetBadgeNum();
		}
		else {
			// モードを設定
			m_BadgeListPanel.gameObject.SetActive( false );
			m_BadgeListScrollCollider.gameObject.SetActive( false );
			m_UserListPanel.gameObject.SetActive( true );
			m_UserListScrollCollider.gameObject.SetActive( true );

			// インデックスをクリア
			for ( int i = 0; i < m_UserNodeIndexList.Count; i++ ) {
				// The user branch frees the nodes and also hides them straight away.
				m_UserNodeIndexList[i] = -1;
			}
			m_UserNodeList.ForEach(( BadgeUserNode x ) => 
			{
				if( x != null ) {
					x.gameObject.SetActive( false );
				}
			});

			List<int> userCardList = new List<int>();

			for( int i=0 ; i<dataContainer.UserCardList.Length ; ++i ) {
				userCardList.Add( i );
			}

			// Drops each card whose army or element bit is not set in the saved filter masks. For
			// example, a card with army_type 2 maps to bit 1 << 2 = 4 and is removed if that bit
			// is clear in m_UserCardListArmyFilter.
			userCardList.RemoveAll( ( int x ) => {
				MyPageData.FilterArmy army = 0;
				army = ( MyPageData.FilterArmy )( 1 << dataContainer.UserCardList[ x ].army_type );
				if( ( MyPageData.m_UserCardListArmyFilter & army ) == 0 ) {
					return true;
				}

				MyPageData.FilterElement element = 0;
				element = ( MyPageData.FilterElement )( 1 << dataContainer.UserCardList[ x ].elementType );
				if( ( MyPageData.m_UserCardListElementFilter & element ) == 0 ) {
					return true;
				}

				return false;
			} );

			m_LocalUserCardListIndex = userCardList.ToArray();

			// Writes a corrected sort type back to MyPageData before sorting, so the sort and the
			// sort bar title use the same value.
			MyPageData.m_UserCardListSortType = CheckSortSetting( MyPageData.m_UserCardListSortType );

			CardListSort();
			CardListSetSortBarTitle();

			// ユーザーノードを生成
			for ( int n = m_UserNodeList.Count; n < ViewNodeCount; n++ ) {
				BadgeUserNode unit = BadgeUserNode.GetInstance( m_UserListPanel.transform );
				unit.gameObject.SetActive( false );
				m_UserNodeList.Add( unit );
				m_UserNodeIndexList.Add( -1 );
			}
			m_UserNodeFrameClick = frame_click;
			m_UserNodeFaceClick = face_click;
			m_UserNodeFacebackClick = faceback_click;

			int cardCountMax = ( m_LocalUserCardListIndex.Length );
			m_UserListCollider.height	= NodeHeight * cardCountMax;
			float pos_height = ( -m_UserListCollider.height / 2 ) + 73;
			m_UserListCollider.transform.localPosition = new Vector3( 0 , pos_height , 0 );

			// Shows the filtered card count over a fixed 250.
			m_Num.text = cardCountMax.ToString() + "/" + 250.ToString();

			m_Slider.ForceUpdate();

			// Refreshes the scroll view bounds after the collider has been resized, then returns
			// to the top.
			m_UserListScrollView.UpdatePosition();
			m_UserListScrollView.ResetPosition();
		}
	}

	/// <summary>
	/// Binds the seven rows starting at the row under the top of the view. The cast applies before
	/// the division: a panel y of 730 gives (730 - 438) / 146 = 2, so rows 2 to 8 are bound; any y
	/// up to 438 gives row 0.
	/// </summary>
	void ViewUpdateBadgeNode() {
		int numberPosition = ( int )( this.m_BadgeListPanel.transform.localPosition.y - 438 ) / NodeHeight;
		numberPosition = Math.Max( numberPosition , 0 );
		numberPosition = Math.Min( numberPosition , dataContainer.UserBadgeList.Length - 1 );

		// SetBadgeNode skips rows that already have a node, so calling this every frame only binds
		// rows that are new.
		for( int i=0 ; i<7 ; ++i) {
			int index = numberPosition + i;
			if( index < dataContainer.UserBadgeList.Length ) {
				SetBadgeNode( index , m_BadgeNodeFrameClick );
			}
		}
	}

	/// <summary>
	/// Frees nodes whose row is more than seven rows from the current position, is past the end of
	/// the list, or is already marked -1. At row 2, nodes showing rows above 9 are freed.
	/// </summary>
	void ActiveUpdateBadgeNode() {
		int numberPosition = ( int )( this.m_BadgeListPanel.transform.localPosition.y - 438 ) / NodeHeight;
		numberPosition = Math.Max( numberPosition , 0 );
		numberPosition = Math.Min( numberPosition , dataContainer.UserBadgeList.Length - 1 );

		for ( int i = 0; i < m_BadgeNodeIndexList.Count; i++ ) {
			if ( m_BadgeNodeIndexList[ i ] >= dataContainer.UserBadgeList.Length
				|| m_BadgeNodeIndexList[ i ] > ( numberPosition + 7 )
				|| m_BadgeNodeIndexList[ i ] < ( numberPosition - 7 )
				|| m_BadgeNodeIndexList[ i ] == -1 ) {
				m_BadgeNodeIndexList[ i ] = -1;
				m_BadgeNodeList[ i ].gameObject.SetActive( false );
			}
		}
	}

	/// <summary>
	/// Returns the first free node, or -1 when all are bound, in which case SetBadgeNode leaves the
	/// row empty for now.
	/// </summary>
	int GetUnusedBadgeNodeIndex() {
		for ( int i = 0; i < m_BadgeNodeIndexList.Count; i++ ) {
			if ( m_BadgeNodeIndexList[ i ] == -1 ) {
				if( i < m_BadgeNodeList.Count ) {
					return i;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// index is a sorted row; the badge data comes from UserBadgeList at
	/// m_LocalUserBadgeListIndex[index].
	/// </summary>
	void SetBadgeNode( int index , Action<long> click = null ) {
		if( dataContainer.UserBadgeList == null ) {
			return;
		}

		if ( index < 0 || index >= dataContainer.UserBadgeList.Length ) {
			return;
		}

		if ( m_BadgeNodeIndexList.Exists ( ( x ) => x == index ) ) {
			return;
		}

		int unitNodeIndex = GetUnusedBadgeNodeIndex();
		if ( unitNodeIndex == -1 ) {
			return;
		}

		// Equal to -NodeHeight; row index is placed at y = -146 × index, so rows run downward from
		// 0.
		float tileY = -146;

		LitJson.CalreTo.UserBadgeContainer ubc = dataContainer.UserBadgeList[ m_LocalUserBadgeListIndex[ index ] ];

		BadgeNode unit = m_BadgeNodeList[unitNodeIndex];

		m_BadgeNodeIndexList[ unitNodeIndex ] = index;
		unit.gameObject.SetActive( true );
		unit.transform.localPosition = new Vector3( 0 , tileY * index , 0 );

		BadgeNode.Param param = new BadgeNode.Param();
		param.m_PowerUpMode = ( m_Mode == Mode.PowerUp );
		param.m_SaleMode = ( m_Mode == Mode.Sale );
		param.m_RemoveMode = ( m_Mode == Mode.Eject );
		param.m_UserBadgeId = ubc.user_badge_id;
		// Looked up by data index, so a node rebound after scrolling shows the same reserve state
		// as before.
		param.m_IsSaleReserve = m_IsSale[ m_LocalUserBadgeListIndex[ index ] ];
		unit.Set( ubc , param , click );
	}

	/// <summary>
	/// Same position arithmetic as ViewUpdateBadgeNode; rows are limited by the filtered index
	/// length.
	/// </summary>
	void ViewUpdateUserNode() {
		int numberPosition = (int)( this.m_UserListPanel.transform.localPosition.y - 438 ) / NodeHeight;
		numberPosition = Math.Max( numberPosition , 0 );
		numberPosition = Math.Min( numberPosition , dataContainer.UserCardList.Length - 1 );

		for( int i = 0; i < 7; ++i ) {
			int index = numberPosition + i;
			if ( index < m_LocalUserCardListIndex.Length ) {
				SetUserNode( index , m_UserNodeFrameClick , m_UserNodeFaceClick );
			}
		}
	}

	/// <summary>
	/// Same release rule as ActiveUpdateBadgeNode, measured against the unfiltered card count.
	/// </summary>
	void ActiveUpdateUserNode() {
		if ( dataContainer.UserCardList == null ) {
			return;
		}

		int numberPosition = (int)( this.m_UserListPanel.transform.localPosition.y - 438 ) / NodeHeight;
		numberPosition = Math.Max( numberPosition , 0 );
		numberPosition = Math.Min( numberPosition , dataContainer.UserCardList.Length - 1 );

		for ( int i = 0; i < m_UserNodeIndexList.Count; i++ ) {
			if ( m_UserNodeIndexList[ i ] >= dataContainer.UserCardList.Length
				|| m_UserNodeIndexList[ i ] > ( numberPosition + 7 )
				|| m_UserNodeIndexList[ i ] < ( numberPosition - 7 )
				|| m_UserNodeIndexList[ i ] == -1 ) {
				m_UserNodeIndexList[ i ] = -1;
				m_UserNodeList[ i ].gameObject.SetActive( false );
			}
		}
	}

	int GetUnusedUserNodeIndex() {
		for ( int i = 0; i < m_UserNodeIndexList.Count; i++ ) {
			if ( m_UserNodeIndexList[ i ] == -1 ) {
				if( i < m_UserNodeList.Count ) {
					return i;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Same as SetBadgeNode but for cards, using the filtered index array. faceback_click is
	/// accepted but not forwarded to the node; face_click goes to the card's face icon.
	/// </summary>
	void SetUserNode( int index , Action<long> frame_click = null , Action<long> face_click = null , Action<long> faceback_click = null ) {
		if( dataContainer.UserCardList == null ) {
			return;
		}

		if ( index < 0 || index >= m_LocalUserCardListIndex.Length ) {
			return;
		}

		if ( m_UserNodeIndexList.Exists ( ( x ) => x == index ) ) {
			return;
		}

		int unitNodeIndex = GetUnusedUserNodeIndex();
		if ( unitNodeIndex == -1 ) {
			return;
		}

		float tileY = -NodeHeight;

		LitJson.CalreTo.UserDetailCardContainer udc = dataContainer.UserCardList[ m_LocalUserCardListIndex[ index ] ];

		m_UserNodeIndexList[ unitNodeIndex ] = index;

		BadgeUserNode unit = m_UserNodeList[unitNodeIndex];
		unit.gameObject.SetActive( true );
		unit.transform.localPosition = new Vector3( 0 , tileY * index , 0 );

		unit.Set( udc , face_click , frame_click );
	}

	/// <summary>
	/// Frees distant nodes before binding new rows, so nodes freed this frame can be used for the
	/// rows now in view.
	/// </summary>
	void Update() {
		if ( m_Mode == Mode.Summay || m_Mode == Mode.PowerUp || m_Mode == Mode.Eject || m_Mode == Mode.Sale ) {
			ActiveUpdateBadgeNode();
			ViewUpdateBadgeNode();
		}
		else if( m_Mode == Mode.User || m_Mode == Mode.UserEject ) {
			ActiveUpdateUserNode();
			ViewUpdateUserNode();
		}
	}

	public void BadgeSortAction( Action reload = null ) {
		// Each entry pairs with the label at the same position in textList; the window calls the
		// entry the user picks.
		Action[] funcList = new Action[ 6 ] {
			delegate { BadgeListReload( BadgeSortTypeMagicPower , BadgeSortDirHigh , reload ); } ,
			delegate { BadgeListReload( BadgeSortTypeQuality , BadgeSortDirHigh , reload ); } ,
			delegate { BadgeListReload( BadgeSortTypeMagicPower , BadgeSortDirLow , reload ); } ,
			delegate { BadgeListReload( BadgeSortTypeQuality , BadgeSortDirLow , reload ); } ,
			delegate { BadgeListReload( BadgeSortTypeElement , BadgeSortDirHigh , reload ); } ,
			delegate { BadgeListReload( BadgeSortTypeProtected , BadgeSortDirHigh , reload ); }
		};

		string[] textList = new string[ 6 ] {
			"魔力値の高い順" ,
			"品質の高い順" ,
			"魔力値の低い順" ,
			"品質の低い順" ,
			"属性順" ,
			"保護順"
		};

		// The current saved type and direction are passed with the actions and labels.
		CardSortWindow.Open( MyPageData.m_UserBadgeListSortType , MyPageData.m_UserBadgeListSortDir , funcList , textList );
	}

	/// <summary>
	/// Stores and saves the new setting, re-sorts, then frees every node so Update rebinds them to
	/// the new order on the next frame.
	/// </summary>
	void BadgeListReload( int sort_type , int sort_mode , Action reload = null ) {
		MyPageData.m_UserBadgeListSortType = sort_type;
		MyPageData.m_UserBadgeListSortDir = sort_mode;

		dataContainer.save();

		CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
		BadgeListSort();

		for ( int i = 0; i < m_BadgeNodeIndexList.Count; i++ ) {
			m_BadgeNodeIndexList[ i ] = -1;
		}

		// Sale reservations and the total are cleared whenever the badge sort changes.
		for( int i=0 ; i<m_IsSale.Length ; ++i ) {
			m_IsSale[ i ] = false;
		}

		m_TotalPrise = 0;

		if( reload != null ) {
			reload();
		}

		BadgeSetSortBarTitle();
		CardSortWindow.Close();
	}

	/// <summary>
	/// Sort types without a case keep the previous sprite. The filtering marker is always hidden
	/// for badges.
	/// </summary>
	private void BadgeSetSortBarTitle() {
		switch( MyPageData.m_UserBadgeListSortType ) {
		case BadgeSortTypeMagicPower :
			if( MyPageData.m_UserBadgeListSortDir == BadgeSortDirLow ) {
				m_SortBar.spriteName = "tx_c_search3_mp2";
			}
			else {

				m_SortBar.spriteName = "tx_c_search3_mp1";
			}
			break;
			
		case BadgeSortTypeQuality :
			if( MyPageData.m_UserBadgeListSortDir == BadgeSortDirLow ) {
				m_SortBar.spriteName = "tx_c_search3_quality2";
			
			}
			else {
				m_SortBar.spriteName = "tx_c_search3_quality1";
			}
			break;
			
		case BadgeSortTypeProtected :
			m_SortBar.spriteName = "tx_c_search3_protection";
			break;

		case BadgeSortTypeElement :
			m_SortBar.spriteName = "tx_c_search_zokusei";
			break;

		}
		
		m_SortBar.MakePixelPerfect();
		m_IsFiltering.gameObject.SetActive( false );
	}

	/// <summary>
	/// A sort type not handled here leaves the index order as it is.
	/// </summary>
	void BadgeListSort() {
		switch( MyPageData.m_UserBadgeListSortType ) {
		case BadgeSortTypeMagicPower :
			Array.Sort( m_LocalUserBadgeListIndex , BadgeMagicPowerSort );
			break;
			
		case BadgeSortTypeQuality :
			Array.Sort( m_LocalUserBadgeListIndex , BadgeQualitySort );
			break;
			
		case BadgeSortTypeProtected :
			Array.Sort( m_LocalUserBadgeListIndex , BadgeProtectSort );
			break;

		case BadgeSortTypeElement :
			Array.Sort( m_LocalUserBadgeListIndex , BadgeElementSort );
			break;

		}
	}

	/// <summary>
	/// Final tie-breaker: the smaller user_badge_id comes first.
	/// </summary>
	int BadgeUniqueIdSort( int l, int r ) {
		return ( dataContainer.UserBadgeList[ l ].user_badge_id < dataContainer.UserBadgeList[ r ].user_badge_id ) ? -1 : 1;
	}

	/// <summary>
	/// Ties on power fall back to id order.
	/// </summary>
	int BadgeMagicPowerSort( int l, int r ) {
		if( dataContainer.UserBadgeList[ l ].power == dataContainer.UserBadgeList[ r ].power ) {
			return BadgeUniqueIdSort( l , r );
		}
		else if( MyPageData.m_UserBadgeListSortDir == BadgeSortDirLow ) {
			return ( dataContainer.UserBadgeList[ l ].power < dataContainer.UserBadgeList[ r ].power ) ? -1 : 1;
		}
		else {
			return ( dataContainer.UserBadgeList[ r ].power < dataContainer.UserBadgeList[ l ].power ) ? -1 : 1;
		}
	}

	/// <summary>
	/// Ties on rarity fall back to power, then id.
	/// </summary>
	int BadgeQualitySort( int l, int r ) {
		if( dataContainer.UserBadgeList[ l ].rarity == dataContainer.UserBadgeList[ r ].rarity ) {
			return BadgeMagicPowerSort( l , r );
		}
		if( MyPageData.m_UserBadgeListSortDir == BadgeSortDirLow ) {
			return dataContainer.UserBadgeList[ l ].rarity - dataContainer.UserBadgeList[ r ].rarity;
		}
		else {
			return dataContainer.UserBadgeList[ r ].rarity - dataContainer.UserBadgeList[ l ].rarity;
		}
	}
	
	/// <summary>
	/// Puts the higher protect value first whatever the direction; ties go to power, then id.
	/// </summary>
	int BadgeProtectSort( int l, int r ) {
		if( dataContainer.UserBadgeList[ l ].protect == dataContainer.UserBadgeList[ r ].protect ) {
			return BadgeMagicPowerSort( l , r );
		}
		return dataContainer.UserBadgeList[ r ].protect - dataContainer.UserBadgeList[ l ].protect;
	}
	
	/// <summary>
	/// Groups by badge_id in the chosen direction; ties go to power, then id.
	/// </summary>
	int BadgeElementSort(int l, int r ) {
		if( dataContainer.UserBadgeList[ l ].badge_id == dataContainer.UserBadgeList[ r ].badge_id ) {
			return BadgeMagicPowerSort( l , r );
		}
		if( MyPageData.m_UserBadgeListSortDir == BadgeSortDirLow ) {
			return ( dataContainer.UserBadgeList[ l ].badge_id < dataContainer.UserBadgeList[ r ].badge_id ) ? -1 : 1;
		}
		else {
			return ( dataContainer.UserBadgeList[ r ].badge_id < dataContainer.UserBadgeList[ l ].badge_id ) ? -1 : 1;
		}
	}

	/// <summary>
	/// Opens the grouping window with the saved filters and sort settings. The callback saves the
	/// choice and runs Reset again in the current mode with the stored callbacks, which refilters
	/// and resorts the cards.
	/// </summary>
	public void CardListSortAction() {
		UnitGroupingWindow.SortParam param = new UnitGroupingWindow.SortParam();
		param.m_Army = MyPageData.m_UserCardListArmyFilter;
		param.m_Element = MyPageData.m_UserCardListElementFilter;
		param.m_Type = MyPageData.m_UserCardListSortType;
		param.m_Mode = MyPageData.m_UserCardListSortDir;

		Action<UnitGroupingWindow.SortParam> call = delegate( UnitGroupingWindow.SortParam x )
		{
			MyPageData.m_UserCardListArmyFilter = x.m_Army;
			MyPageData.m_UserCardListElementFilter = x.m_Element;
			MyPageData.m_UserCardListSortType = x.m_Type;
			MyPageData.m_UserCardListSortDir = x.m_Mode;

			dataContainer.save();

			Reset( m_Mode , m_UserNodeFrameClick , m_UserNodeFaceClick , m_UserNodeFacebackClick );
			CardListSetSortBarTitle();
			UnitGroupingWindow.Close();
		};

		UnitGroupingWindow.Open( param , call );
	}

	/// <summary>
	/// Each sort type picks one of two sprites by direction. The filtering marker is shown when
	/// either the army or the element filter differs from All.
	/// </summary>
	private void CardListSetSortBarTitle() {
		switch( MyPageData.m_UserCardListSortType ) {
		case ( int )MyPageData.SortType.Rare :
			if( MyPageData.m_UserCardListSortDir == ( int )MyPageData.SortDir.HIGH ) {
				m_SortBar.spriteName = "tx_c_search_rale2";
			}
			else {
				m_SortBar.spriteName = "tx_c_search_rale1";
			}
			break;

		case ( int )MyPageData.SortType.Level :
			if( MyPageData.m_UserCardListSortDir == ( int )MyPageData.SortDir.HIGH ) {
				m_SortBar.spriteName = "tx_c_search_lv2";
			}
			else {
				m_SortBar.spriteName = "tx_c_search_lv1";
			}
			break;

		case ( int )MyPageData.SortType.HP :
			if( MyPageData.m_UserCardListSortDir == ( int )MyPageData.SortDir.HIGH ) {
				m_SortBar.spriteName = "tx_c_search_hp2";
			}
			else {
				m_SortBar.spriteName = "tx_c_search_hp1";
			}
			break;

		case ( int )MyPageData.SortType.Attack :
			if( MyPageData.m_UserCardListSortDir == ( int )MyPageData.SortDir.HIGH ) {
				m_SortBar.spriteName = "tx_c_search_atk2";
			}
			else {
				m_SortBar.spriteName = "tx_c_search_atk1";
			}
			break;

		case ( int )MyPageData.SortType.Defense :
			if( MyPageData.m_UserCardListSortDir == ( int )MyPageData.SortDir.HIGH ) {
				m_SortBar.spriteName = "tx_c_search_def2";
			}
			else {
				m_SortBar.spriteName = "tx_c_search_def1";
			}
			break;

		case ( int )MyPageData.SortType.Cri :
			if( MyPageData.m_UserCardListSortDir == ( int )MyPageData.SortDir.HIGH ) {
				m_SortBar.spriteName = "tx_c_search_cri2";
			}
			else {
				m_SortBar.spriteName = "tx_c_search_cri1";
			}
			break;

		case ( int )MyPageData.SortType.AttackSpeed :
			if( MyPageData.m_UserCardListSortDir == ( int )MyPageData.SortDir.HIGH ) {
				m_SortBar.spriteName = "tx_c_search_sokudo1";
			}
			else {
				m_SortBar.spriteName = "tx_c_search_sokudo2";
			}
			break;
			
		case ( int )MyPageData.SortType.CostChg :
			if( MyPageData.m_UserCardListSortDir == ( int )MyPageData.SortDir.HIGH ) {
				m_SortBar.spriteName = "tx_c_search_kakuseisuu2";
			}
			else {
				m_SortBar.spriteName = "tx_c_search_kakuseisuu1";
			}
			break;

		case ( int )MyPageData.SortType.SP :
			if( MyPageData.m_UserCardListSortDir == ( int )MyPageData.SortDir.HIGH ) {
				m_SortBar.spriteName = "tx_c_search_sp2";
			}
			else {
				m_SortBar.spriteName = "tx_c_search_sp1";
			}
			break;

		case ( int )MyPageData.SortType.Get :
			if( MyPageData.m_UserCardListSortDir == ( int )MyPageData.SortDir.HIGH ) {
				m_SortBar.spriteName = "tx_c_search_get2";
			}
			else {
				m_SortBar.spriteName = "tx_c_search_get1";
			}
			break;
		}
		
		m_SortBar.MakePixelPerfect();

		if( MyPageData.m_UserCardListArmyFilter == MyPageData.FilterArmy.All
			&& MyPageData.m_UserCardListElementFilter == MyPageData.FilterElement.All ) {
			m_IsFiltering.gameObject.SetActive( false );
		}
		else {
			m_IsFiltering.gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// Keeps the ten listed sort types; any other value, SortType.ID included, becomes Get.
	/// </summary>
	private int CheckSortSetting( int sort_type ) {
		switch( sort_type ) {
		case ( int )MyPageData.SortType.Rare :
		case ( int )MyPageData.SortType.Level :
		case ( int )MyPageData.SortType.HP :
		case ( int )MyPageData.SortType.Attack :
		case ( int )MyPageData.SortType.Defense :
		case ( int )MyPageData.SortType.Cri :
		case ( int )MyPageData.SortType.AttackSpeed :
		case ( int )MyPageData.SortType.CostChg :
		case ( int )MyPageData.SortType.SP :
		case ( int )MyPageData.SortType.Get :
			return sort_type;
			
		default:
			return ( int )MyPageData.SortType.Get;
		}
	}

	/// <summary>
	/// Sorts the filtered index array in place; each comparer receives two indices into
	/// UserCardList.
	/// </summary>
	void CardListSort() {
		switch ( MyPageData.m_UserCardListSortType ) {
			case ( int )MyPageData.SortType.ID:
			Array.Sort( m_LocalUserCardListIndex , CardIdSort );
			break;

		case ( int )MyPageData.SortType.Rare :
			Array.Sort( m_LocalUserCardListIndex , RareSort );
			break;

		case ( int )MyPageData.SortType.Level :
			Array.Sort( m_LocalUserCardListIndex , LevelSort );
			break;

		case ( int )MyPageData.SortType.HP :
			Array.Sort( m_LocalUserCardListIndex , HPSort );
			break;

		case ( int )MyPageData.SortType.Attack :
			Array.Sort( m_LocalUserCardListIndex , AtkSort );
			break;

		case ( int )MyPageData.SortType.Defense :
			Array.Sort( m_LocalUserCardListIndex , DefSort );
			break;

		case ( int )MyPageData.SortType.Cri :
			Array.Sort( m_LocalUserCardListIndex , CriSort );
			break;

		case ( int )MyPageData.SortType.CostChg :
			Array.Sort( m_LocalUserCardListIndex , EvoSort );
			break;

		case ( int )MyPageData.SortType.SP :
			Array.Sort( m_LocalUserCardListIndex , SpSort );
			break;
			
		case ( int )MyPageData.SortType.AttackSpeed :
			Array.Sort( m_LocalUserCardListIndex , AttackSpeedSort );
			break;

		case ( int )MyPageData.SortType.Get :
			Array.Sort( m_LocalUserCardListIndex , GetDateSort );
			break;
		}
	}

	/// <summary>
	/// Compares card numbers by subtraction, with the sign chosen by m_UserCardListSortDir; every
	/// other card comparer uses this to settle ties.
	/// </summary>
	int CardIdSort( int l , int r ) {
		int n_l = dataContainer.UserCardList[ l ].cardno;
		int n_r = dataContainer.UserCardList[ r ].cardno;
		if ( MyPageData.m_UserCardListSortDir == ( int )MyPageData.SortDir.HIGH ) {
			return n_l - n_r;
		}
		else {
			return n_r - n_l;
		}
	}

	/// <summary>
	/// Like the comparers after it, this orders by one stat in the saved direction and hands ties
	/// to CardIdSort.
	/// </summary>
	int RareSort( int l , int r ) {
		int n_l = dataContainer.UserCardList[ l ].rarity;
		int n_r = dataContainer.UserCardList[ r ].rarity;
		if ( n_l == n_r ) {
			return CardIdSort( l , r );
		}
		if ( MyPageData.m_UserCardListSortDir == ( int )MyPageData.SortDir.HIGH ) {
			return n_l - n_r;
		}
		else {
			return n_r - n_l;
		}
	}

	int LevelSort( int l , int r ) {
		int n_l = dataContainer.UserCardList[ l ].level;
		int n_r = dataContainer.UserCardList[ r ].level;
		if ( n_l == n_r ) {
			return CardIdSort( l , r );
		}
		if ( MyPageData.m_UserCardListSortDir == ( int )MyPageData.SortDir.HIGH ) {
			return n_l - n_r;
		}
		else {
			return n_r - n_l;
		}
	}

	int HPSort( int l , int r ) {
		int n_l = dataContainer.UserCardList[ l ].last_hp;
		int n_r = dataContainer.UserCardList[ r ].last_hp;
		if ( n_l == n_r ) {
			return CardIdSort( l , r );
		}
		if ( MyPageData.m_UserCardListSortDir == ( int )MyPageData.SortDir.HIGH ) {
			return n_l - n_r;
		}
		else {
			return n_r - n_l;
		}
	}

	int AtkSort( int l , int r ) {
		int n_l = dataContainer.UserCardList[ l ].last_atk;
		int n_r = dataContainer.UserCardList[ r ].last_atk;
		if ( n_l == n_r ) {
			return CardIdSort( l , r );
		}
		if ( MyPageData.m_UserCardListSortDir == ( int )MyPageData.SortDir.HIGH ) {
			return n_l - n_r;
		}
		else {
			return n_r - n_l;
		}
	}

	int DefSort( int l , int r ) {
		int n_l = dataContainer.UserCardList[ l ].last_def;
		int n_r = dataContainer.UserCardList[ r ].last_def;
		if ( n_l == n_r ) {
			return CardIdSort( l , r );
		}
		if ( MyPageData.m_UserCardListSortDir == ( int )MyPageData.SortDir.HIGH ) {
			return n_l - n_r;
		}
		else {
			return n_r - n_l;
		}
	}

	int CriSort( int l , int r ) {
		int n_l = dataContainer.UserCardList[ l ].critical;
		int n_r = dataContainer.UserCardList[ r ].critical;
		if ( n_l == n_r ) {
			return CardIdSort( l , r );
		}
		if ( MyPageData.m_UserCardListSortDir == ( int )MyPageData.SortDir.HIGH ) {
			return n_l - n_r;
		}
		else {
			return n_r - n_l;
		}
	}

	int EvoSort( int l , int r ) {
		int n_l = dataContainer.UserCardList[ l ].awake;
		int n_r = dataContainer.UserCardList[ r ].awake;
		if ( n_l == n_r ) {
			return CardIdSort( l , r );
		}
		if ( MyPageData.m_UserCardListSortDir == ( int )MyPageData.SortDir.HIGH ) {
			return n_l - n_r;
		}
		else {
			return n_r - n_l;
		}
	}

	int SpSort( int l , int r ) {
		int n_l = dataContainer.UserCardList[ l ].sp;
		int n_r = dataContainer.UserCardList[ r ].sp;
		if ( n_l == n_r ) {
			return CardIdSort( l , r );
		}
		if ( MyPageData.m_UserCardListSortDir == ( int )MyPageData.SortDir.HIGH ) {
			return n_l - n_r;
		}
		else {
			return n_r - n_l;
		}
	}

	int AttackSpeedSort( int l , int r ) {
		// Scales the float speed by 1000 and truncates, so speeds that differ by less than 0.001
		// compare equal: 1.2345 and 1.2349 both give 1234 and fall through to card number order.
		int n_l = (int)( dataContainer.UserCardList[ l ].attackSpeed * 1000 );
		int n_r = (int)( dataContainer.UserCardList[ r ].attackSpeed * 1000 );
		if ( n_l == n_r ) {
			return CardIdSort( l , r );
		}
		if ( MyPageData.m_UserCardListSortDir == ( int )MyPageData.SortDir.HIGH ) {
			return n_l - n_r;
		}
		else {
			return n_r - n_l;
		}
	}

	/// <summary>
	/// get_date is a long, so it is compared directly rather than subtracted into an int return
	/// value.
	/// </summary>
	int GetDateSort( int l , int r ) {
		long n_l = dataContainer.UserCardList[ l ].get_date;
		long n_r = dataContainer.UserCardList[ r ].get_date;
		if ( n_l == n_r ) {
			return CardIdSort( l , r );
		}
		if ( MyPageData.m_UserCardListSortDir == ( int )MyPageData.SortDir.HIGH ) {
			return n_l <= n_r ? -1 : 1;
		}
		else {
			return n_r <= n_l ? -1 : 1;
		}
	}

	/// <summary>
	/// Shows the badge count over badge_count_max and wraps the count in red markup when it exceeds
	/// the maximum, for example 105 of 100; "[-]" closes the colour.
	/// </summary>
	public void SetBadgeNum() {
		int badgeCnt = dataContainer.UserBadgeList.Length;
		if( badgeCnt > dataContainer.UserBase.badge_count_max ) {
			m_Num.text = "[FF0000]" + badgeCnt.ToString() + "[-]";
		}
		else {
			m_Num.text = badgeCnt.ToString();
		}
		m_Num.text += " / " + dataContainer.UserBase.badge_count_max.ToString();
	}
}
