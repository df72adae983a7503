/*
 * Shows the user's badges from dataContainer.UserBadgeList as a scrolling NGUI list that reuses a
 * small pool of BadgeNode objects. Reset must run first: it activates the object, builds the
 * sorted index array and the sale flags, creates the pool and lays out the collider. After that,
 * Update runs every frame, freeing nodes whose rows have scrolled out of range and then filling
 * the rows near the top of the view. In Sale mode, SetSaleReserve toggles reservations and keeps a
 * running price, and SaleConfine sends the reserved ids to the server. Sorting goes through
 * CardSortWindow to BadgeListReload, which stores the choice in MyPageData and re-sorts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson.CalreTo; // UserBadgeContainer
using CalreTo.SummonRoad; // PayoutBadgeResponse

public class ArtifactList : MonoBehaviour
{
	/// <summary>
	/// Size of the node pool. ViewUpdateBadgeNode fills only ViewNodeCount - 13 = 7 rows per frame,
	/// and ActiveUpdateBadgeNode keeps nodes that are within 7 rows of the start row.
	/// </summary>
	private const int ViewNodeCount = 20;
	/// <summary>
	/// Pixel spacing between rows: row i sits at y = -146 * i, and the collider is 146 * count
	/// tall.
	/// </summary>
	private const int NodeHeight = 146;

	public enum Mode
	{
		Summay,
		PowerUp,
		Eject,
		Sale,
		BadgeSelect,
	}

	private Mode m_Mode;

	[SerializeField]
	private UILabel m_Num;

	[SerializeField]
	private UIPanel m_BadgeListPanel;

	[SerializeField]
	private UIScrollView m_BadgeListScrollView;

	[SerializeField]
	private UIWidget m_BadgeListCollider;

	/// <summary>
	/// Parallel to m_BadgeNodeIndexList: m_BadgeNodeIndexList[i] is the sorted row shown by
	/// m_BadgeNodeList[i], or -1 when that node is free.
	/// </summary>
	private List<BadgeNode> m_BadgeNodeList = new List<BadgeNode>();
	private List<int> m_BadgeNodeIndexList = new List<int>();

	[SerializeField]
	private UISlider m_Slider;

	[SerializeField]
	private OnClickCallAction m_SortButton;

	/// <summary>
	/// Maps a sorted row to an index into dataContainer.UserBadgeList; only this array is permuted,
	/// and the data array keeps its order.
	/// </summary>
	private int[] m_LocalUserBadgeListIndex; // ソート結果

	/// <summary>
	/// Indexed by data index, not by sorted row, so every lookup goes through
	/// m_LocalUserBadgeListIndex first.
	/// </summary>
	bool[] m_IsSale; //売却予約済みフラグ
	private System.Action<long> m_BadgeNodeFrameClick;

	[SerializeField]
	private UILabel m_InfoValue; // カウント表示

	/// <summary>
	/// Sum of the cost of the reserved badges, kept up to date step by step in SetSaleReserve
	/// rather than recomputed.
	/// </summary>
	int m_TotalPrise;

	/// <summary>
	/// Sprites under this object keyed by name; "TotalNum" and "SortTypeImage" are looked up from
	/// here.
	/// </summary>
	private Dictionary<string, UISprite> m_Sprites;

	/// <summary>
	/// Awake deactivates the new instance, so it stays hidden until Reset is called; SetParent with
	/// false keeps the prefab's local layout.
	/// </summary>
	public static ArtifactList GetInstance( Transform parent = null )
	{
		ArtifactList resource = Resources.Load<ArtifactList>("Prefabs/MyPage/Other/ArtifactList");
		ArtifactList instance = Instantiate( resource, Vector3.zero, Quaternion.identity ) as ArtifactList;

		if ( parent != null ) {
			instance.transform.SetParent( parent, false );
		}

		return instance;
	}

	/// <summary>
	/// アーティファクト売却（リスト使用するのは売却機能のみ）
	/// </summary>
	public void SaleConfine( System.Action list_reload )
	{
		// Walks the rows in sorted order, checks the flag at each row's data index, and so
		// collects the ids in display order.
		List<string> user_badge_ids = new List<string>();

		for( int i=0; i < m_IsSale.Length; ++i ){
			int sort_index = m_LocalUserBadgeListIndex[i];
			if(m_IsSale[sort_index]){
				user_badge_ids.Add(dataContainer.UserBadgeList[sort_index].user_badge_id.ToString());
			}
		}

		// The price is captured before the request, so both the confirmation popup and the
		// completion popup show the same total.
		int price = GetSaleReserveTotalPrise();

		PopupMessage.Builder builder = new PopupMessage.Builder ();

		builder.setText("[000000]合計[ff0000]"+ 
						user_badge_ids.Count.ToString() + "[000000]個のアーティファクトを売却して\n"
						+ "[ff0000]" + price + "[000000]ユニと交換しますか？")
			.addButton(PopupButton.typeNo, null)
			.addButton(PopupButton.typeYes, (x) => 
			        {
				// func is declared as null first so that the lambda can pass a reference to itself
				// to PopupError.GetHandler.
				System.Action func = null;
				func = () => 
				{
					WaitIcon.Go( 0.8f );
					dataContainer.Cm.setTask( dataContainer.Con.PayoutBadge(
						user_badge_ids,
						(res) => {
							WaitIcon.Stop();
							dataContainer.Cm.finish();
							Debug.Log("PayoutBadge Complete.\n");
							// The server's remaining list and money replace the local values.
							// m_IsSale and m_LocalUserBadgeListIndex still have the old length
							// until Reset runs again.
							dataContainer.UserBadgeList = res.UserBadgeList.ToArray();
							dataContainer.UserBase.money = res.Money;
							
							list_reload();
							x.close();
							
							PopupMessage.Builder complete_builder = new PopupMessage.Builder ();
							complete_builder.setTitle("完了")
								.setText("[ff0000]" + price + "[000000]ユニと交換しました。")
								.addButton (PopupButton.typeClose, null)
								.open ();
						},
						PopupError.GetHandler(func),
						()=>{},
						WaitIcon.Progress) );
				};
				func();
			})
			.open ();
	}

	/// <summary>
	/// アーティファクト売却
	/// </summary>
	public void SetSaleReserve(long id)
	{
		// Searches only pooled nodes that currently have a row, so an id whose row is not on
		// screen changes nothing.
		for (int i=0; i < m_BadgeNodeList.Count; ++i )
		{
			if( m_BadgeNodeIndexList[i] == -1 ){
				continue;
			}
			
			var node = m_BadgeNodeList[i];
			if( node == null ){
				continue;
			}

			int real_index = m_BadgeNodeIndexList[i];
			int sort_index = m_LocalUserBadgeListIndex[real_index];//ソートしてる
			UserBadgeContainer data = dataContainer.UserBadgeList[sort_index];
			
			if ( data.user_badge_id != id ){
				continue;
			}
			
			// Toggles, so a second call with the same id undoes the first. For example, a badge
			// with cost 100 takes the total from 0 to 100, and a second tap takes it back to 0.
			m_IsSale[sort_index] = !m_IsSale[sort_index];
				
			if ( m_IsSale[sort_index] ){
				m_TotalPrise += data.cost;
			}else{
				m_TotalPrise -= data.cost;
			}
			
			
				m_BadgeNodeList[i].SetSaleReserve(m_IsSale[sort_index]);
			break;
		}
	}

	public int GetSaleReserveNum()
	{
		// Counts the reserved badges across the whole list, not just the visible rows.
		return Array.FindAll(m_IsSale, (x) => x ).Length;
	}

	public int GetSaleReserveTotalPrise()
	{
		return m_TotalPrise;
	}

	public void ReserveClear()
	{
		m_TotalPrise = 0;

		// Clears the reserve mark on every pooled node, including inactive ones, so that a reused
		// node does not show a stale mark.
		for( int i=0; i < m_BadgeNodeList.Count; ++i ){
			m_BadgeNodeList[i].SetSaleReserve(false);
		}

		
		for( int i=0; i < m_IsSale.Length; ++i ){
			m_IsSale[i] = false;
		}

	}
	
	public void ResetPanelPosition()
	{
		m_BadgeListScrollView.ResetPosition ();
	}

	/// <summary>
	/// Ignores its arguments; it only closes the task and stops the wait icon.
	/// </summary>
	public void RpcoderErrorHandler( string errorType, string message, string targetScene )
	{
		Debug.Log("GetUserCardList Error.\n");
		dataContainer.Cm.finish();
		WaitIcon.Stop();
	}

	public void Reset(Mode mode, System.Action<long> frame_click = null, System.Action<long> face_click = null, System.Action<long> faceback_click = null, System.Action sort = null)
	{
		// Activation comes first, so Update starts working on the next frame, after the arrays
		// below exist.
		this.gameObject.SetActive(true);
		m_SortButton.m_Action = sort;

		m_Mode = mode;

		switch( m_Mode )
		{
			case Mode.Summay:
				ObjectLeft();
				m_InfoValue.text = dataContainer.MyHelpMessageContainer.ArtifactList;
				break;
			case Mode.PowerUp:
				ObjectLeft();
				m_InfoValue.text = dataContainer.MyHelpMessageContainer.ArtifactPowerUpList;
				break;
			case Mode.Eject:
				ObjectLeft();
				m_InfoValue.text = dataContainer.MyHelpMessageContainer.ArtifactTakeOffList;
				break;
			case Mode.Sale:
				ObjectLeft();
				m_InfoValue.text = dataContainer.MyHelpMessageContainer.ArtifactSellList;
				break;
			case Mode.BadgeSelect:
				ObjectCenter();
				m_InfoValue.text = dataContainer.MyHelpMessageContainer.UnitEquitList;
				break;
		}

		// ****************************************
		// 初期化
		// ****************************************
		for (int i=0; i < m_BadgeNodeIndexList.Count; ++i )
		{
			m_BadgeNodeIndexList[i] = -1;
		}

		// ****************************************
		// ソート用配列初期化
		// ****************************************
		m_LocalUserBadgeListIndex = new int[dataContainer.UserBadgeList.Length];
		// Starts from the identity order; BadgeListSort then permutes it in place.
		for (int i=0; i < m_LocalUserBadgeListIndex.Length; ++i )
		{
			m_LocalUserBadgeListIndex[i] = i;//初期値は実データ配列
		}

		// ****************************************
		// セール用初期化
		// ****************************************
		m_IsSale = new bool[dataContainer.UserBadgeList.Length];
		for (int i=0; i < m_IsSale.Length; ++i )
		{
			m_IsSale[i] = false;
		}
		m_TotalPrise = 0;

		// ****************************************
		// ソート
		// ****************************************
		BadgeListSort();
		BadgeSetSortBarTitle();

		// ****************************************
		// ノードを生成
		// ****************************************
		for (int i=m_BadgeNodeList.Count; i < ViewNodeCount; ++i )
		{
			BadgeNode node = BadgeNode.GetInstance(m_BadgeListPanel.transform);
			UIDragScrollView drag_scroll = node.gameObject.SafeGetComponent<UIDragScrollView>();
			// Lets a drag that starts on a node scroll the list panel.
			drag_scroll.scrollView = m_BadgeListPanel.GetComponent<UIScrollView>();	// 縦スクロール
			node.gameObject.SetActive( false );
			
			this.m_BadgeNodeList.Add( node );
			this.m_BadgeNodeIndexList.Add( -1 );
		}
		// Passed to each node as its click handler in SetBadgeNode.
		this.m_BadgeNodeFrameClick = frame_click;
		
		// ****************************************
		// ノードの位置を調整
		// ****************************************
		int n = dataContainer.UserBadgeList.Length;
		// The collider spans every row so that the whole list can be dragged. For example, with n
		// = 10 the height is 1460 and y = -730 + 73 = -657, so the collider runs from 73 (the top
		// of row 0) down to -1387 (the bottom of row 9).
		this.m_BadgeListCollider.height = NodeHeight * n;
		
		float y = -this.m_BadgeListCollider.height / 2 + 73;
		this.m_BadgeListCollider.transform.localPosition = new Vector3(0, y, 0);

		// ****************************************
		// 残数表示
		// ****************************************
		this.SetBadgeNum();

		// ****************************************
		// スライダー更新
		// ****************************************
		this.m_Slider.ForceUpdate();

		// ****************************************
		// スクロールビューの位置を調整する
		// ****************************************
		if( m_Mode == Mode.Summay ){
			// The scroll position is reset only in Summay mode; the other modes keep the current
			// scroll.
			this.m_BadgeListScrollView.UpdatePosition();
			this.m_BadgeListScrollView.ResetPosition();
		}

		// ****************************************
		// 更新
		// ****************************************
		this.ActiveUpdateBadgeNode();
		this.ViewUpdateBadgeNode();
	}

	/// <summary>
	/// 魔法陣ノードワークを更新
	/// </summary>
	private void ViewUpdateBadgeNode()
	{
		// The cast applies before the division. A panel y of 438 gives row 0, and 438 + 146 * 5 =
		// 1168 gives row 5. For an empty list the clamp gives -1, and SetBadgeNode then rejects
		// every index.
		int start_index = (int)(m_BadgeListPanel.transform.localPosition.y - 438) / NodeHeight;
		start_index = Math.Max(start_index, 0);
		start_index = Math.Min(start_index, dataContainer.UserBadgeList.Length - 1);
		
		// Fills 7 rows from the start row; rows that are already shown return early in
		// SetBadgeNode.
		for (int i = 0; i < ViewNodeCount - 13; i++)//上から描画
		{
			int node_index = start_index + i;
			
			if (node_index >= dataContainer.UserBadgeList.Length)
			{
				continue;
			}
			
			this.SetBadgeNode(node_index, this.m_BadgeNodeFrameClick);//nodeを生成して登録
			
		}
	}
	/// <summary>
	/// 魔法陣ノードのアクティブを更新
	/// </summary>
	private void ActiveUpdateBadgeNode()
	{
		int start_index = (int)(m_BadgeListPanel.transform.localPosition.y - 438) / NodeHeight;
		start_index = Math.Max(start_index, 0);
		start_index = Math.Min(start_index, dataContainer.UserBadgeList.Length - 1);
		
		for (int i=0; i < m_BadgeNodeIndexList.Count; ++i)
		{
			// A node is released when its row is past the end of the list, more than 7 rows away
			// from the start row in either direction, or already free.
			if ((m_BadgeNodeIndexList[i] >= dataContainer.UserBadgeList.Length) ||
			    (m_BadgeNodeIndexList[i] > (start_index + ViewNodeCount - 13)) ||
			    (m_BadgeNodeIndexList[i] < (start_index - ViewNodeCount + 13))||
			    m_BadgeNodeIndexList[i] == -1)
			{
				// ここまできたら不要
				// "if ... m_BadgeNodeIndexList[i] == -1)"は無くても良いはずだけど念のため"-1"のチェックもする
				m_BadgeNodeIndexList[i] = -1;
				m_BadgeNodeList[i].gameObject.SetActive(false);
			} 
		}
	}
	
	/// <summary>
	/// 未使用ノード番号を検索して1件返す
	/// </summary>
	private int GetUnusedBadgeNodeIndex()
	{
		// Returns the first free slot, or -1 when all ViewNodeCount nodes are in use.
		for (int i=0; i < m_BadgeNodeIndexList.Count; ++i)
		{
			if (m_BadgeNodeIndexList[i] != -1)
			{
				continue;
			}
			
			if (i < m_BadgeNodeList.Count)
			{
				return i;
			}
		}
		
		// 未使用ノードが無い
		return -1;
	}
	
	/// <summary>
	/// index is a sorted row. The method returns without change when that row is already shown, so
	/// the calls made every frame only touch newly visible rows.
	/// </summary>
	private void SetBadgeNode(int index, System.Action<long> click = null)
	{
		// NULLチェック
		if (dataContainer.UserBadgeList == null)
		{
			return;
		}
		
		// 検索
		if ((index < 0) || (index >= dataContainer.UserBadgeList.Length))
		{
			return;
		}
		
		//表示中ならない
		if ( m_BadgeNodeIndexList.Exists( (int x) => { return (x == index);} ) )
		{
			return;
		}
		
		//非表示の中にノードがなかったら
		int unusedIndex = this.GetUnusedBadgeNodeIndex();
		if (unusedIndex < 0)
		{
			// 未使用ノード無い
			return;
		}
		
		float height = -NodeHeight;
		// The sorted row maps to a data index before the data is read.
		UserBadgeContainer data = dataContainer.UserBadgeList[m_LocalUserBadgeListIndex[index]];//ソートしてる場合注意
		
		// 配置初期化
		BadgeNode node = this.m_BadgeNodeList[unusedIndex];
		this.m_BadgeNodeIndexList[unusedIndex] = index;
		node.gameObject.SetActive( true );
		// The position comes from the sorted row, so a node moves when it is reused for another
		// row.
		node.transform.localPosition = new Vector3(0, height * index, 0);
		
		// 更新
		BadgeNode.Param param = new BadgeNode.Param();
		param.m_PowerUpMode = m_Mode == Mode.PowerUp; // 強化
		param.m_SaleMode = m_Mode == Mode.Sale; //売却
		param.m_RemoveMode = m_Mode == Mode.Eject;// 装着解除モード
		param.m_UserBadgeId = data.user_badge_id;
		// Read by data index, the same way SetSaleReserve writes it, so a reused node shows the
		// correct mark.
		param.m_IsSaleReserve = m_IsSale[m_LocalUserBadgeListIndex[index]];//他でソートしてる場合注意
		node.Set( data, param, click );
	}

	void Awake()
	{
		// Collects sprites once, then hides the object until Reset.
		m_Sprites = MyPageUtility.ListupComponent<UISprite>( this.gameObject, false );
		this.gameObject.SetActive( false );
	}

	void Update()
	{
		this.ActiveUpdateBadgeNode();
		this.ViewUpdateBadgeNode();	
	}



	/// <summary>
	/// Fixed x layout for BadgeSelect mode. Only x changes, which matters because the panel's y
	/// drives start_index.
	/// </summary>
	void ObjectCenter()
	{
		UISprite titile = m_Sprites["TotalNum"];
		Vector3 pos = titile.transform.localPosition;
		pos.x = -302f;
		titile.transform.localPosition = pos;
		
		Vector3 scroll_pos = m_Slider.transform.localPosition;
		scroll_pos.x = 403;
		m_Slider.transform.localPosition = scroll_pos;
		
		Vector3 list_pos = m_BadgeListPanel.transform.localPosition;
		list_pos.x = 0;
		m_BadgeListPanel.transform.localPosition =  list_pos;
		
		m_InfoValue.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Fixed x layout for every mode except BadgeSelect.
	/// </summary>
	void ObjectLeft()
	{
		UISprite titile = m_Sprites["TotalNum"];
		Vector3 pos = titile.transform.localPosition;
		pos.x = -383;
		titile.transform.localPosition = pos;
		
		Vector3 scroll_pos = m_Slider.transform.localPosition;
		scroll_pos.x = 322;
		m_Slider.transform.localPosition = scroll_pos;
		
		Vector3 list_pos = m_BadgeListPanel.transform.localPosition;
		list_pos.x = -81;
		m_BadgeListPanel.transform.localPosition =  list_pos;
		
		m_InfoValue.transform.localPosition = new Vector3(-67, -1, 0);
	}

	public void BadgeSortAction( Action reload = null )
	{
		// Each entry passes a sort type and a direction (1 or 0) to BadgeListReload; the order
		// matches name_list.
		Action[] list = new Action[]{
			() => BadgeListReload( 12, 1, reload ),	// 魔力値の高い順
			() => BadgeListReload( 13, 1, reload ),	// 品質の高い順
			() => BadgeListReload( 12, 0, reload ),	// 魔力値の低い順
			() => BadgeListReload( 13, 0, reload ),	// 品質の低い順
			() => BadgeListReload( 2, 1, reload ), 	// 属性順
			() => BadgeListReload( 14, 1, reload ), 	// 保護順
		};
		
		string[] name_list = new string[]{ "魔力値の高い順", "品質の高い順", "魔力値の低い順", "品質の低い順", "属性順","保護順" };
		
		// The window receives the current type and direction along with the actions.
		CardSortWindow.Open(MyPageData.m_UserBadgeListSortType, MyPageData.m_UserBadgeListSortDir, list, name_list);

	}

	void BadgeListReload( int sort_type, int sort_mode, Action reload = null )
	{
		// The choice is stored in MyPageData and then saved through dataContainer.save().
		MyPageData.m_UserBadgeListSortType = sort_type;
		MyPageData.m_UserBadgeListSortDir  = sort_mode;
		
		dataContainer.save();
		CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
		
		// Sorts the existing permutation in place; ties fall through to power and then to
		// user_badge_id.
		this.BadgeListSort();

		// 初期化
		for (int i=0; i < m_BadgeNodeIndexList.Count; ++i)
		{
			m_BadgeNodeIndexList[i] = -1;
		}

		// セール配列初期化
		for (int i=0; i < m_IsSale.Length; ++i)
		{
			m_IsSale[i] = false;
		}
		m_TotalPrise = 0;

		if( reload != null ){
			reload();
		}

		this.BadgeSetSortBarTitle();
		
		CardSortWindow.Close();
		
	}

	void BadgeSetSortBarTitle()
	{
		UISprite sort_type_sprite;
		if( !m_Sprites.TryGetValue("SortTypeImage", out sort_type_sprite ) ){
			return;
		}
		
		
		// Any other sort type leaves the sprite as it is.
		switch( MyPageData.m_UserBadgeListSortType ){
		case 12:
			if( MyPageData.m_UserBadgeListSortDir == 0 ){
				sort_type_sprite.spriteName = "tx_c_search3_mp2";
			}else{
				sort_type_sprite.spriteName = "tx_c_search3_mp1";
			}
			break;
		case 13:
			if( MyPageData.m_UserBadgeListSortDir == 0 ){
				sort_type_sprite.spriteName = "tx_c_search3_quality2";
			}else{
				sort_type_sprite.spriteName = "tx_c_search3_quality1";
			}
			break;
		case 2: sort_type_sprite.spriteName = "tx_c_search_zokusei"; break;
		case 14:sort_type_sprite.spriteName = "tx_c_search3_protection"; break;
		}
		sort_type_sprite.MakePixelPerfect();
	}
	
	void BadgeListSort()
	{
		// ソートタイプ
		switch( MyPageData.m_UserBadgeListSortType )
		{
		// Any other sort type leaves the order unchanged.
		case 12: Array.Sort( m_LocalUserBadgeListIndex, this.BadgeMagicPowerSort ); break;
		case 13: Array.Sort( m_LocalUserBadgeListIndex, this.BadgeQualitySort ); break;
		case 2:  Array.Sort( m_LocalUserBadgeListIndex, this.BadgeElementSort ); break;
		case 14: Array.Sort( m_LocalUserBadgeListIndex, this.BadgeProtectSort ); break;
		}
	}

	/// <summary>
	/// Orders by ascending user_badge_id and returns 1 when the ids are equal.
	/// </summary>
	private int BadgeUniqueIdSort(int l, int r )
	{
		if ( dataContainer.UserBadgeList[l].user_badge_id < dataContainer.UserBadgeList[r].user_badge_id ){ return -1; }
		return 1;
	}
	
	/// <summary>
	/// Direction 0 sorts ascending and anything else sorts descending. Equal power falls back to
	/// ascending id whatever the direction.
	/// </summary>
	private int BadgeMagicPowerSort(int l, int r )
	{
		if ( dataContainer.UserBadgeList[l].power == dataContainer.UserBadgeList[r].power ){ return this.BadgeUniqueIdSort(l, r);}
		
		if( MyPageData.m_UserBadgeListSortDir == 0 ){
			if ( dataContainer.UserBadgeList[l].power < dataContainer.UserBadgeList[r].power ){ return -1; }
			return 1;
		}
		
		if ( dataContainer.UserBadgeList[r].power < dataContainer.UserBadgeList[l].power ){ return -1; }
		return 1;
	}
	
	/// <summary>
	/// Rarity is compared by subtraction; only the sign matters to Array.Sort. Equal rarity falls
	/// back to the power comparison, which follows the direction.
	/// </summary>
	private int BadgeQualitySort(int l, int r )
	{
		if ( dataContainer.UserBadgeList[l].rarity == dataContainer.UserBadgeList[r].rarity ){ return this.BadgeMagicPowerSort(l, r);}
		
		if( MyPageData.m_UserBadgeListSortDir == 0 ){
			return dataContainer.UserBadgeList[l].rarity - dataContainer.UserBadgeList[r].rarity;
		}
		
		return dataContainer.UserBadgeList[r].rarity - dataContainer.UserBadgeList[l].rarity;
	}
	
	/// <summary>
	/// Sorts by protect, descending, whatever the direction; ties fall back to power.
	/// </summary>
	private int BadgeProtectSort(int l, int r )
	{
		if ( dataContainer.UserBadgeList[l].protect == dataContainer.UserBadgeList[r].protect ){ return this.BadgeMagicPowerSort(l, r);}
		return dataContainer.UserBadgeList[r].protect - dataContainer.UserBadgeList[l].protect;
	}
	
	/// <summary>
	/// Orders by badge_id according to the direction; equal ids fall back to power.
	/// </summary>
	private int BadgeElementSort(int l, int r )
	{
		if ( dataContainer.UserBadgeList[l].badge_id == dataContainer.UserBadgeList[r].badge_id ){ return this.BadgeMagicPowerSort(l, r);}
		
		if( MyPageData.m_UserBadgeListSortDir == 0 ){
			if ( dataContainer.UserBadgeList[l].badge_id < dataContainer.UserBadgeList[r].badge_id ){ return -1; }
			return 1;
		}
		
		if ( dataContainer.UserBadgeList[r].badge_id < dataContainer.UserBadgeList[l].badge_id ){ return -1; }
		return 1;
		
	}
	
	/// <summary>
	/// Shows "count/max" and turns the count red when it is over the maximum. For example, 52
	/// badges with a maximum of 50 gives "[FF0000]52[-]/50".
	/// </summary>
	public void SetBadgeNum()
	{
		int card_count = dataContainer.UserBadgeList.Length;
		if( card_count > dataContainer.UserBase.badge_count_max ){
			m_Num.text = "[FF0000]" + card_count.ToString() + "[-]";
		}else{
			m_Num.text = card_count.ToString();
		}
		m_Num.text += "/" + dataContainer.UserBase.badge_count_max.ToString();
	}
}
