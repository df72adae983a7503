/*
 * Shows the player's cards in a horizontally scrolling panel that reuses a fixed pool of card
 * widgets. Load frees every pool slot and can request a fresh card list. Set filters
 * dataContainer.UserCardList by mode, army and element, sorts the surviving indices and sizes the
 * panel to fit them. Each frame, Update fills free slots with the nearest unshown list positions
 * around the scroll position, and slider changes release slots that drifted ten or more positions
 * away. Sale selection toggles per-position flags and running totals, while sort and filter
 * choices are stored in MyPageData and rerun Set.
 */
using System.Collections.Generic;

using UnityEngine;

public class CardList : MonoBehaviour {
	/// <summary>
	/// Horizontal spacing of one card. List position p is drawn at x = p * 162, and the content
	/// width is count * 162.
	/// </summary>
	private const float CardWidth = 162f;
	/// <summary>
	/// Size of the widget pool (20). The arousal rarity checks also compare it with SelectItemID,
	/// next to the literal IDs 16 to 19.
	/// </summary>
	private const int m_NodeCount = 20;

	/// <summary>
	/// Loaded from Resources in Awake and instantiated lazily by UpdateNodes the first time a pool
	/// slot is used.
	/// </summary>
	private CardSmall m_Prefab;

	[SerializeField]
	private Transform m_RejectCard;

	[SerializeField]
	private Transform m_CardPivot;

	[SerializeField]
	private UIScrollView m_ScrollView;

	[SerializeField]
	private GameObject m_NormalBar;

	[SerializeField]
	private GameObject m_SaleBar;

	[SerializeField]
	private UIPanel m_Panel;

	[SerializeField]
	private UIWidget m_PanelWidth;

	[SerializeField]
	private UISlider m_Slider;

	[SerializeField]
	private UIScrollView m_PanelScroll;

	[SerializeField]
	private UIWidget m_SliderWidget;
	
	[SerializeField]
	private BoxCollider m_SliderBGCollider;

    [SerializeField]
    private AtlasNumber_v2 MyUnitOwnerShipNum;

	/// <summary>
	/// These three maps are filled in Awake by MyPageUtility.ListupComponent. Sprite and click
	/// entries are read with the indexer, so those keys must exist; label keys are checked with
	/// ContainsKey first.
	/// </summary>
	Dictionary<string, UISprite> m_Sprites;
	Dictionary<string, UILabel> m_Labels;
	Dictionary<string, OnClickCallAction> m_Clicks;

	private MODE m_Mode;
	private bool m_IsLoadEnd = false;
	/// <summary>
	/// Number of cards currently flagged for sale. m_TotalPrise holds the sum of their sell_price,
	/// and SetSaleFlag keeps the two in step.
	/// </summary>
	private int m_PriseCount = 0;
	/// <summary>
	/// Display variant passed to each widget's ViewParamLvHpAtkDef. It alternates between 0 and 1
	/// through ChangeView.
	/// </summary>
	private int m_IsViewLvHpAtkDef;

	private CardSmall[] m_CardSmalls;
	/// <summary>
	/// Maps a pool slot to a position in m_LocalCardIndex, with -1 meaning free. For example, slot
	/// 3 holding 12 means m_CardSmalls[3] shows UserCardList[m_LocalCardIndex[12]].
	/// </summary>
	private int[] m_CardSmallToListIndex;
	/// <summary>
	/// Filtered and sorted indices into dataContainer.UserCardList. m_IsSale is indexed by the same
	/// positions.
	/// </summary>
	private int[] m_LocalCardIndex;
	private bool[] m_IsSale;
	/// <summary>
	/// Set by Load and consumed once by Set, which then scrolls the view back to its start.
	/// </summary>
	private bool m_ResetPosition = false;

	private int m_TotalPrise = 0;

	private int m_SelectDeckIndex;
	private int m_SelectMemberIndex;
	private int m_SelectItemID;
	private bool m_IsTutorialMode = false;

	private System.Action<long> m_Click;
	private System.Action<long> m_Zoom;
	private System.Action<long> m_Press;
	/// <summary>
	/// Set assigns the press callback to this field as well. SortAction passes it back as the press
	/// argument when it reruns Set.
	/// </summary>
	private System.Action<long> m_LongPress;

	public MODE Mode
	{
		get {
			return m_Mode;
		}
	}

	public bool ResetPosition
	{
		get{
			return m_ResetPosition;
		}
		set{
			m_ResetPosition = value;
		}
	}

	public int TotalPrise
	{
		get{
			return m_TotalPrise;
		}
		set{
			m_TotalPrise= value;
		}
	}

	public int SelectDeckIndex
	{
		get{
			return m_SelectDeckIndex;
		}
		set{
			m_SelectDeckIndex = value;
		}
	}

	public int SelectMemberIndex
	{
		get{
			return m_SelectMemberIndex;
		}
		set{
			m_SelectMemberIndex = value;
		}
	}

	public int SelectItemID
	{
		get{
			return m_SelectItemID;
		}
		set{
			m_SelectItemID = value;
		}
	}

	public bool IsTutorialMode
	{
		get{
			return m_IsTutorialMode;
		}
		set{
			m_IsTutorialMode = value;
		}
	}
	
	/// <summary>
	/// Clears m_IsLoadEnd and sets it again only inside the request callback, which also stops the
	/// wait icon. Callers poll IsLoadEnd to know when the list is ready.
	/// </summary>
	private void GetUserCardList()
	{
		m_IsLoadEnd = false;
		Debug.Log ("GetUserCardList Start.\n");
		
		var begin = System.DateTime.Now;
		MyPageConnectAPI.UserCardList.Request( (GetUserCardListRes) => {
			WaitIcon.Stop();
			m_IsLoadEnd = true;
			return;
		});
	}

	/// <summary>
	/// Needs Awake to have allocated m_CardSmallToListIndex. It marks every slot free so that
	/// widgets are refilled after the next Set.
	/// </summary>
	public void Load()
	{
		m_CardPivot.gameObject.SetActive(false);
		m_ResetPosition = true;
		m_Mode = MODE.NON;
		m_IsViewLvHpAtkDef = 0;
		
		for( int i = 0; i < m_CardSmallToListIndex.Length; i++ ){
			m_CardSmallToListIndex[i] = -1;
		}

		// リロードフラグで判断
		if( dataContainer.IsReloadUserCardList ){
			// 最新のカードリストを取ってくる
			GetUserCardList();
		}else {
			// With no reload requested, the cached list is used and loading counts as finished at
			// once.
			m_IsLoadEnd = true;
		}
	}
	
	/// <summary>
	/// Rebuilds the filtered, sorted list for a mode and lays out the panel. It must run after
	/// Awake, which allocates the slot arrays. When the user card list is empty, m_LocalCardIndex
	/// becomes an empty array.
	/// </summary>
	public void Set(MODE mode, System.Action<long> zoom = null, System.Action<long> click = null, System.Action<long> press = null){
		// Releases assets that are no longer referenced before the list is rebuilt.
		Resources.UnloadUnusedAssets();
		this.gameObject.SetActive(true);
		m_CardPivot.gameObject.SetActive(true);
		m_Mode = mode;
		m_Click = click;
		m_Zoom = zoom;
		m_Press = press;
		m_LongPress = press;

		m_PriseCount = 0;
		TotalPrise = 0;
		
		// Empties the external sale list so it matches the counters that were just zeroed.
		if( m_Mode == MODE.SALE ){
			SelectSaleManager.GetInstance().ClearSaleList();
		}

		UpdateSaleLabel();

		int NumberOfCards = dataContainer.UserCardList.Length;
		if( NumberOfCards != 0 )
		{
			// Starts from every raw index 0..N-1; the two filters below remove entries in place.
			List<int> available_indices = new List<int>();
			for( int i = 0; i < NumberOfCards; i++ )
			{
				available_indices.Add( i );
			}

			// Keeps only cards whose rarity matches the selected item: 16→1, 17→2, 18→3, 19→4,
			// m_NodeCount (20)→5. Any other SelectItemID keeps everything. For example, with
			// SelectItemID 18 a card of rarity 2 is removed.
			if( m_Mode == MODE.AROUSAL ){
				available_indices.RemoveAll(
					(index) =>{

						int rarity = dataContainer.UserCardList[ index ].rarity;
						if( SelectItemID == 16 && rarity != 1 ){
							return true;
						}else if( SelectItemID == 17 && rarity != 2 ){
							return true;
						}else if( SelectItemID == 18 && rarity != 3 ){
							return true;
						}else if( SelectItemID == 19 && rarity != 4 ){
							return true;
						}else if( SelectItemID == m_NodeCount && rarity != 5 ){
							return true;
						}
						return false;
				});
			}
			
			available_indices.RemoveAll (
					(x)=>{
						// army_type and elementType become single-bit masks, and a card is dropped
						// when its bit is clear in the stored filter. For example, army_type 2
						// gives mask 4; a filter of 5 (bits 0 and 2) keeps the card, while a
						// filter of 3 drops it.
						MyPageData.FilterArmy army_filter = (MyPageData.FilterArmy)( 1 << dataContainer.UserCardList[x].army_type );
						if( (MyPageData.m_UserCardListArmyFilter & army_filter) == 0 ){
							return true;
						}
						
						MyPageData.FilterElement element_filter = (MyPageData.FilterElement)(1 << dataContainer.UserCardList[x].elementType);
						if( (MyPageData.m_UserCardListElementFilter & element_filter) == 0 ){
							return true;
						}

						return false;
					}
				);

			m_LocalCardIndex = available_indices.ToArray();

			// Sale flags are rebuilt for the new positions, so earlier selections are discarded,
			// matching the zeroed counters above.
			m_IsSale = new bool[ m_LocalCardIndex.Length ];
			for (int i = 0; i < m_IsSale.Length; i++) {
				m_IsSale [i] = false;
			}

			// An unknown stored sort type is replaced with 24 and written back before ListSort
			// runs, so ListSort always finds a matching case.
			MyPageData.m_UserCardListSortType = CheckSortSetting(MyPageData.m_UserCardListSortType);
			ListSort();

			SetSortBarTitle();
		}
		else
		{
			// An empty card list yields empty arrays, so the panel width is 0 and the owned count
			// shows 0. The sort bar title is left unchanged.
			m_LocalCardIndex = new int[ 0 ];
			m_IsSale = new bool[ 0 ];
		}

		MenuBar(m_Mode);

		// List positions may now refer to different cards, so every slot is freed and its widget
		// hidden. Update refills them on later frames.
		for (int i = 0; i < m_CardSmallToListIndex.Length; i++) {
			m_CardSmallToListIndex[i] = -1;
		}

		System.Array.ForEach(
			m_CardSmalls,
			(x)=>{
				if( x != null )
				{
					x.gameObject.SetActive(false);
				}
			}
		);
		
		string helpmessage = string.Empty;
		if( m_Mode == MODE.SUMMARY ){
			helpmessage = dataContainer.MyHelpMessageContainer.UnitList;
		}else if( m_Mode == MODE.PARTY_MEMBER ){
			helpmessage = dataContainer.MyHelpMessageContainer.PartyUnitSelect;
		}else if( m_Mode == MODE.POWER_UP ){
			helpmessage = dataContainer.MyHelpMessageContainer.UnitPowerUp;
		}else if( m_Mode == MODE.EVOLUTION ){
			helpmessage = dataContainer.MyHelpMessageContainer.UnitEvolution;
		}else if( m_Mode == MODE.SALE ){
			helpmessage = dataContainer.MyHelpMessageContainer.UnitSell;
		}else if( m_Mode == MODE.AROUSAL ){
			helpmessage = dataContainer.MyHelpMessageContainer.ItemUse;
		}else if( m_Mode == MODE.SALE_TUTORIAL ){
			helpmessage = dataContainer.MyHelpMessageContainer.UnitSell;
		}else{
			helpmessage = string.Empty;
		}
		if( m_Labels.ContainsKey("InfoText") ){
			m_Labels["InfoText"].text = helpmessage;
		}
		
		for( int i = 0; i < m_CardSmallToListIndex.Length; i++ ){
			if( m_CardSmallToListIndex[ i ] == -1 ){
				continue;
			}
			UpdateNode( i );
		}

		// Party-member and arousal screens use the wider layout, and every other mode uses the
		// narrower one. Both set the content width to count * CardWidth; for example, 10 cards
		// give width 1620.
		if( m_Mode == MODE.PARTY_MEMBER || m_Mode == MODE.AROUSAL ){
			m_Slider.transform.localPosition = new Vector3( 0, -173, 0 );
			m_SliderWidget.width = 817;
			m_Sprites["Background"].height = 890;
			m_SliderBGCollider.size = new Vector3( 890, 45, 1 );
			m_Panel.SetRect( 10, 9, 898, 400 );

			float panel_width = m_LocalCardIndex.Length * CardWidth;

			// When a non-leader member is being replaced, an extra leading card lets the player
			// remove the member, calling click with -1. The content grows by one card, and
			// UpdateNode shifts the real cards right to match.
			if( m_Mode == MODE.PARTY_MEMBER && SelectMemberIndex != 0 ){
				m_RejectCard.gameObject.SetActive( true );
				m_Clicks["RejectPartyCard"].m_Action = ()=>{
					click.Invoke( -1 );
				};
				panel_width += CardWidth;
			}else{
				m_RejectCard.gameObject.SetActive( false );
			}
			
			// Card 0 is centred at x = 0, so the width widget is offset by half a card (81). With
			// width 1620 its centre is at 729, spanning -81 to 1539.
			m_PanelWidth.transform.localPosition = new Vector3( panel_width / 2 - 81, 0, 0 );

			m_PanelWidth.width = ( int )panel_width;
			
			// Makes the slider and scroll view recompute their range from the new content width
			// straight away.
			m_Slider.ForceUpdate();
			m_PanelScroll.UpdatePosition();
		}else{
			m_Slider.transform.localPosition = new Vector3( -46, -173, 0 );
			m_SliderWidget.width = 712;
			m_Sprites["Background"].height = 782;
			m_SliderBGCollider.size = new Vector3( 782, 45, 1 );
			m_Panel.SetRect( -37, 0, 810, 378 );
			m_RejectCard.gameObject.SetActive( false );

			float panel_width = m_LocalCardIndex.Length * CardWidth;

			m_PanelWidth.transform.localPosition = new Vector3( panel_width / 2 - 81, 0, 0 );
			m_PanelWidth.width = ( int )panel_width;
			
			m_Slider.ForceUpdate();
			m_PanelScroll.UpdatePosition();
		}

		if( m_ResetPosition ){
			m_ScrollView.ResetPosition();
			m_ResetPosition = false;
		}

		// Rebound on every Set, so the view toggle always calls ChangeView regardless of the
		// previous binding.
		m_Clicks["ChangeViewButton"].m_Action = ()=>{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			ChangeView();
		};

        SetUnitMax( dataContainer.UnitMax );
    }

    private void SetUnitMax( int unit_max_value )
    {
        // The numerator is the filtered count, so active filters or the arousal rarity filter show
        // fewer cards than are owned. For example, 37 shown with UnitMax 100 gives "37/100".
        MyUnitOwnerShipNum.hasValue = string.Format( "{0}/{1}", m_LocalCardIndex.Length, unit_max_value );
    }

    /// <summary>
    /// Each label is optional; a missing key is skipped. Money is read directly from
    /// dataContainer.UserBase.
    /// </summary>
    private void UpdateSaleLabel(){
		if( m_Labels.ContainsKey( "TargetCount" ) ){
			m_Labels["TargetCount"].text = m_PriseCount.ToString();
		}
		if( m_Labels.ContainsKey( "TotalPrise" ) ){
			m_Labels["TotalPrise"].text = TotalPrise.ToString();
		}
		if( m_Labels.ContainsKey( "Money" ) ){
			m_Labels["Money"].text = dataContainer.UserBase.money.ToString();
		}
	}

	/// <summary>
	/// Searches only the pool slots currently bound to a list position. A card that is not on
	/// screen returns false and changes nothing. A match toggles its flag and returns the new
	/// state. For example, with sell_price 300, the first call adds 1 and 300 and the second call
	/// subtracts them again.
	/// </summary>
	public bool SetSaleFlag( long user_card_id )
	{
		for( int i = 0; i < m_CardSmalls.Length; i++ ){
			if( m_CardSmallToListIndex[ i ] == -1 ){
				continue;
			}

			var cardSmall = m_CardSmalls[i];
			if( cardSmall == null ){
				continue;
			}

			int node_index = m_CardSmallToListIndex[ i ];
			var userCard = dataContainer.UserCardList[ m_LocalCardIndex[ node_index ] ];
			
			if( userCard.user_card_id == user_card_id ){
				m_IsSale[ node_index ] = !m_IsSale[ node_index ];
				if( m_IsSale[ node_index ] ){
					m_PriseCount ++;
					TotalPrise += userCard.sell_price;
				}else{
					m_PriseCount --;
					TotalPrise -= userCard.sell_price;
				}

				UpdateSaleLabel();
				cardSmall.Reject = m_IsSale[ node_index ];
				return m_IsSale[ node_index ];//おわり
			}
		}
		return false;
	}

	/// <summary>
	/// Resets the counters and every position flag, then clears the Reject marker on every created
	/// widget, including hidden ones.
	/// </summary>
	public void ClearSaleFlag(){
		m_PriseCount = 0;
		TotalPrise = 0;
		UpdateSaleLabel();
		for( int i = 0; i < m_IsSale.Length; i ++ ){
			m_IsSale[ i ] = false;
		}

		for( int i = 0; i < m_CardSmalls.Length; i ++ ){
			if (m_CardSmalls [i] != null) {
				m_CardSmalls [i].Reject = false;
			}
		}
	}

	/// <summary>
	/// Chooses which bottom bar is visible. NON has no case, so both bars keep their current state.
	/// </summary>
	private void MenuBar( MODE mode ){
		switch( mode ){
		case MODE.SUMMARY:
			m_NormalBar.SetActive( true );
			m_SaleBar.SetActive( false );
			break;
		case MODE.PARTY_MEMBER:
			m_NormalBar.SetActive( false );
			m_SaleBar.SetActive( false );
			break;
		case MODE.POWER_UP:
			m_NormalBar.SetActive( true );
			m_SaleBar.SetActive( false );
			break;
		case MODE.EVOLUTION:
			m_NormalBar.SetActive( true );
			m_SaleBar.SetActive( false );
			break;
		case MODE.SALE:
			m_NormalBar.SetActive( false );
			m_SaleBar.SetActive( true );
			break;
		case MODE.AROUSAL:
			m_NormalBar.SetActive( false );
			m_SaleBar.SetActive( false );
			break;
		case MODE.SALE_TUTORIAL:
			m_NormalBar.SetActive( false );
			m_SaleBar.SetActive( true );
			break;
		}
	}

	public bool IsLoadEnd(){
		return m_IsLoadEnd;
	}

	/// <summary>
	/// Picks the banner sprite from the sort type and direction. An unknown type keeps the current
	/// sprite, but MakePixelPerfect still runs. The filter marker shows unless both the army and
	/// element filters are All.
	/// </summary>
	private void SetSortBarTitle(){
		string sprite = string.Empty;

		// 並び順に応じてソートタイプのバナーを切り替える
		switch(MyPageData.m_UserCardListSortType)
		{
			// レアリティ
		case 0:
			if( MyPageData.m_UserCardListSortDir == 0 ){
				sprite = "tx_c_search_rale2";
			}else{
				sprite = "tx_c_search_rale1";
			}
			break;
			// レベル
		case 1:
			if( MyPageData.m_UserCardListSortDir == 0 ){
				sprite = "tx_c_search_lv2";
			}else{
				sprite = "tx_c_search_lv1";
			}
			break;
			// HP
		case 4:
			if( MyPageData.m_UserCardListSortDir == 0 ){
				sprite = "tx_c_search_hp2";
			}else{
				sprite = "tx_c_search_hp1";
			}
			break;
			// 攻撃力
		case 5:
			if( MyPageData.m_UserCardListSortDir == 0 ){
				sprite = "tx_c_search_atk2";
			}else{
				sprite = "tx_c_search_atk1";
			}
			break;
			// 防御力
		case 6:
			if( MyPageData.m_UserCardListSortDir == 0 ){
				sprite = "tx_c_search_def2";
			}else{
				sprite = "tx_c_search_def1";
			}
			break;
			// クリティカル
		case 7:
			if( MyPageData.m_UserCardListSortDir == 0 ){
				sprite = "tx_c_search_cri2";
			}else{
				sprite = "tx_c_search_cri1";
			}
			break;
			// 攻撃間隔
		case 9:
			if ( MyPageData.m_UserCardListSortDir == 0) {
				sprite = "tx_c_search_sokudo1";
			} else {
				sprite = "tx_c_search_sokudo2";
			}
			break;
			// 覚醒数による
		case 10:
			if( MyPageData.m_UserCardListSortDir == 0 ){
				sprite = "tx_c_search_kakuseisuu2";
			}else{
				sprite = "tx_c_search_kakuseisuu1";
			}
			break;
			// 特殊能力
		case 11:
			if( MyPageData.m_UserCardListSortDir == 0 ){
				sprite = "tx_c_search_sp2";
			}else{
				sprite = "tx_c_search_sp1";
			}
			break;
			// 獲得順
		case 24:
			if( MyPageData.m_UserCardListSortDir == 0 ){
				sprite = "tx_c_search_get2";
			}else{
				sprite = "tx_c_search_get1";
			}
			break;
		}
		
		if( sprite != string.Empty )
			m_Sprites["SortTypeImage"].spriteName = sprite;
		m_Sprites["SortTypeImage"].MakePixelPerfect();


		if( MyPageData.m_UserCardListArmyFilter == MyPageData.FilterArmy.All && MyPageData.m_UserCardListElementFilter == MyPageData.FilterElement.All ){
			m_Sprites["IsFiltering"].gameObject.SetActive(false);
		}else{
			m_Sprites["IsFiltering"].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Runs before any Set or Load. It builds the component maps, binds the default navigation
	/// buttons, subscribes to the slider and allocates the pool arrays, and both Load and Set
	/// depend on those arrays.
	/// </summary>
	void Awake()
	{
		// Drags that start on the remove card are forwarded to the panel scroll view, so they
		// scroll the list like a normal card.
		UIDragScrollView drag = m_RejectCard.gameObject.SafeGetComponent<UIDragScrollView>();
		drag.scrollView = m_PanelScroll;

		m_Prefab = Resources.Load<CardSmall>( "Prefabs/MyPage/Common/CardSmall" );

		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(this.gameObject, false);
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(this.gameObject, false);
		m_Labels = MyPageUtility.ListupComponent<UILabel>(this.gameObject, false);

		m_Clicks["PartyMod"].m_Action = ()=>{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			MyPageTransControl.Instance.Trans( "PartyFormationMenu", dataContainer.QuestActiveDeckID );
		};

		m_Clicks["Evolution"].m_Action = ()=>{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			MyPageTransControl.Instance.Trans( "PartyEvolutionMenu", false );
		};

		m_Clicks["PowerUp"].m_Action = ()=>{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			MyPageTransControl.Instance.Trans( "PartyPowerUpMenu", false );
		};

		m_Clicks["Summary"].m_Action = ()=>{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			MyPageTransControl.Instance.Trans( "PartySummaryMenu", false );
		};

		m_Clicks["Sale"].m_Action = ()=>{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			MyPageTransControl.Instance.Trans( "PartySaleMenu", false );
		};

		m_Clicks["Summary2"].m_Action = ()=>{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			MyPageTransControl.Instance.Trans( "PartySummaryMenu", false );
		};

		m_Clicks["SortFrame"].m_Action = ()=>{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			SortAction();
		};
		
		// Every slider change runs NodeActiveManager, which recycles slots far from the new scroll
		// position.
		EventDelegate.Add( m_Slider.onChange, NodeActiveManager );

		// The object starts hidden, and Set activates it. Update therefore does not run until Set
		// has marked every slot -1, although new int arrays start at 0.
		this.gameObject.SetActive( false );

		m_CardSmalls = new CardSmall[ m_NodeCount ];
		m_CardSmallToListIndex = new int[ m_NodeCount ];
	}

	/// <summary>
	/// Derives the centre position from the panel's x offset: truncating integer division by 162,
	/// then taking the absolute value and clamping to the last position. For example, x = -1700
	/// gives 10. A slot holding 0 (distance 10) is then disposed and hidden, while a slot holding 1
	/// (distance 9) stays.
	/// </summary>
	private void NodeActiveManager()
	{
		int currnetIndex = ( int )m_Panel.transform.localPosition.x / ( int )CardWidth;
		currnetIndex = System.Math.Abs( currnetIndex );

		currnetIndex = System.Math.Min( currnetIndex, m_LocalCardIndex.Length - 1 );

		for( int i = 0; i < m_CardSmallToListIndex.Length; i++ ){
			if( m_CardSmallToListIndex[ i ] == -1 ){
				continue;
			}

			int distance = currnetIndex - m_CardSmallToListIndex[ i ];
			if( -10 < distance && distance < 10 ){
				continue;
			}
			m_CardSmallToListIndex[i] = -1;
			m_CardSmalls[i].Dispose();
			m_CardSmalls[i].gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// Candidates spread outward from the centre (0, +1, -1, up to ±4), each clamped to [0, last].
	/// The first one not already shown on any slot is returned, or -1 if all are shown. For
	/// example, with centre 0 and 3 cards, the candidates become 0, 1, 0, 2, 0, 2 and so on.
	/// </summary>
	private int GetLoadCardIndex( int center_index )
	{
		int[] loadIndex = new int[]{
										center_index,
										center_index + 1,
										center_index - 1,
										center_index + 2,
										center_index - 2,
										center_index + 3,
										center_index - 3,
										center_index + 4,
										center_index - 4,
									};
		foreach(int load_index in loadIndex){
			int check_idnex = load_index;
			check_idnex = System.Math.Max( check_idnex, 0 );
			check_idnex = System.Math.Min( check_idnex, m_LocalCardIndex.Length - 1 );
			if (!System.Array.Exists( m_CardSmallToListIndex, (y)=>{return y == check_idnex;} )) {
				return check_idnex;
			}
		}
		return -1;
	}

	/// <summary>
	/// Silently skips a slot whose chain of slot, position and raw index is out of range. Otherwise
	/// it sets the card's lock text for the current mode, then places, shows and fills the widget.
	/// </summary>
	private void UpdateNode( int node_index )
	{
		if( node_index < 0 || node_index >= m_CardSmallToListIndex.Length ){
			return;
		}
		
		int local_data_index = m_CardSmallToListIndex[ node_index ];
		if( local_data_index < 0 || local_data_index >= m_LocalCardIndex.Length )
		{
			return;
		}
		
		int user_card_index = m_LocalCardIndex[ local_data_index ];
		if( user_card_index < 0 || user_card_index >= dataContainer.UserCardList.Length )
		{
			return;
		}

		var cardSmall = m_CardSmalls[ node_index ];
		var userCard = dataContainer.UserCardList[ user_card_index ];
		
		cardSmall.NotSelectStr = string.Empty;
		// Position 3 lands at x = 486.
		float center_x = m_CardSmallToListIndex[ node_index ] * CardWidth;

		if( m_Mode == MODE.POWER_UP ){
			if( userCard.level >= userCard.max_level ){
				cardSmall.NotSelectStr = "Lv MAX";
			}
		}else if( m_Mode == MODE.AROUSAL ){
			if( userCard.awake >= userCard.awake_max )
			{
				cardSmall.NotSelectStr = "覚醒MAX";
			}
			else if( userCard.is_awake == 0 )
			{
				cardSmall.NotSelectStr = "覚醒のカケラが\n使えない\nユニットです";
			}
			else if( !( SelectItemID == 16 && userCard.rarity == 1 ||
				SelectItemID == 17 && userCard.rarity == 2 ||
				SelectItemID == 18 && userCard.rarity == 3 ||
				SelectItemID == 19 && userCard.rarity == 4 ||
				SelectItemID == m_NodeCount && userCard.rarity == 5 ) )
			{
				cardSmall.NotSelectStr = "選択できません";
			}
		}else if( m_Mode == MODE.SALE ){
			if (userCard.protect == 1) {
				cardSmall.NotSelectStr = "保護ユニット";
			}else if (dataContainer.UserBase.support_card_id == userCard.card_id) {
				cardSmall.NotSelectStr = "救援者設定中";
			}else if (dataContainer.UserBase.leader_card_id == userCard.card_id) {
				cardSmall.NotSelectStr = "アイコン設定中";
			}else{
				// リーダー設定中
				for( int i = 0; i < 8; i++ ){
					LitJson.CalreTo.UserDetailCardContainer check_card = dataContainer.GetUserDeckCard( i, 0 );
					if( check_card == null ){
						continue;
					}
					if( check_card.user_card_id == userCard.user_card_id ){
						cardSmall.NotSelectStr = "リーダー設定中";
						break;
					}
				}
			}
		}else if( m_Mode == MODE.EVOLUTION ){
			if( userCard.evo_lv >= userCard.evo_max )
			{
				cardSmall.NotSelectStr = "進化できません";
			}
		}else if( m_Mode == MODE.PARTY_MEMBER ){
			// Shifts by one card width to leave room for the remove card, matching the extra width
			// added in Set.
			if (m_SelectMemberIndex != 0) {
				center_x += CardWidth;
			}

			// 選択中
			LitJson.CalreTo.UserDetailCardContainer select_card = dataContainer.GetUserDeckCard( SelectDeckIndex, SelectMemberIndex );
			if( select_card != null ){
				if( userCard.user_card_id == select_card.user_card_id ){
					cardSmall.NotSelectStr = "選択中";
				}
			}else{
				LitJson.CalreTo.UserDetailCardContainer leader_card = dataContainer.GetUserDeckCard( SelectDeckIndex, 0 );
				if( leader_card != null ){
					if( userCard.user_card_id == leader_card.user_card_id ){
						cardSmall.NotSelectStr = "選択できません";
					}
				}
			}
		}

		// Tutorial mode clears any lock text that the mode checks set above.
		if( IsTutorialMode ){
			cardSmall.NotSelectStr = string.Empty;
		}

		// Shows the sale flag for this list position; the flag stays on the position, not the
		// slot.
		cardSmall.Reject = m_IsSale[ m_CardSmallToListIndex[ node_index ] ];
		cardSmall.transform.localPosition = new Vector3( center_x, 0, 0 );
		cardSmall.gameObject.SetActive( true );
		cardSmall.ViewUnit( userCard, m_Zoom, m_Click, m_Press, true, true, true );
		cardSmall.ViewParamLvHpAtkDef = m_IsViewLvHpAtkDef;
	}

	/// <summary>
	/// Fills at most 7 slots per frame. Each pass takes the nearest unshown position and the first
	/// free slot, and it returns early when either is missing. The centre is not clamped here
	/// because GetLoadCardIndex clamps its candidates.
	/// </summary>
	private void UpdateNodes()
	{
		int currnetIndex = ( int )m_Panel.transform.localPosition.x / ( int )CardWidth;
		currnetIndex = System.Math.Abs( currnetIndex );

		for( int i = 0; i < 7; i++ )
		{
			// 生成するインデックスを検索
			int source_index = GetLoadCardIndex( currnetIndex );
			if( source_index == -1 ){
				return;
			}
			// 生成するポインタを検索
			int target_index = System.Array.FindIndex( m_CardSmallToListIndex, (x)=>{ return x == -1;} );
			if( target_index == -1 ){
				return;
			}

			// The slot is claimed before the widget exists, so GetLoadCardIndex treats this
			// position as shown on the next pass.
			m_CardSmallToListIndex[ target_index ] = source_index;
			if( m_CardSmalls[ target_index ] == null )
			{
				CardSmall tempCardSmall =  ( CardSmall )Instantiate( m_Prefab, Vector3.zero, Quaternion.identity );
				// Parented without keeping its world position, so its local position is taken
				// relative to m_CardPivot.
				tempCardSmall.transform.SetParent( m_CardPivot, false );
				
				var drag = tempCardSmall.gameObject.SafeGetComponent<UIDragScrollView>();
				drag.scrollView = m_PanelScroll;

				m_CardSmalls[ target_index ] = tempCardSmall;
			}

			UpdateNode( target_index );
		}
	}

	void Update()
	{
		UpdateNodes();
	}
	
	/// <summary>
	/// Opens the sort window with the current settings. On confirm, the callback stores the new
	/// settings, saves them and reruns Set with the existing callbacks. It then refreshes the
	/// title, which also covers an empty list where Set skips it, and closes the window.
	/// </summary>
	public void SortAction()
	{
		// 現在の管理データをパラメータで渡す
		UnitGroupingWindow.SortParam param = new UnitGroupingWindow.SortParam();
		param.m_Army = MyPageData.m_UserCardListArmyFilter;
		param.m_Element = MyPageData.m_UserCardListElementFilter;
		param.m_Type = MyPageData.m_UserCardListSortType;
		param.m_Mode = MyPageData.m_UserCardListSortDir;
		
		System.Action<UnitGroupingWindow.SortParam> feedback_action = (x)=>{
			MyPageData.m_UserCardListArmyFilter = x.m_Army;
			MyPageData.m_UserCardListElementFilter = x.m_Element;
			MyPageData.m_UserCardListSortType = x.m_Type;
			MyPageData.m_UserCardListSortDir = x.m_Mode;
			dataContainer.save();
			Set( m_Mode, m_Zoom, m_Click, m_LongPress );
			SetSortBarTitle();
			UnitGroupingWindow.Close();
		};

		UnitGroupingWindow.Open( param, feedback_action );
	}

	/// <summary>
	/// Sort types without a comparer in ListSort fall back to 24.
	/// </summary>
	private int CheckSortSetting(int sort_type){
		switch(sort_type)
		{
			// 未知の並び順設定の場合は、獲得順で並び変える
			case 0:		// レアリティ
			case 1:		// レベル
			case 4:		// HP
			case 5:		// 攻撃力
			case 6:		// 防御力
			case 7:		// クリティカル
			case 9:		// 攻撃間隔
			case 10:	// 覚醒数
			case 11:	// 特殊能力
			case 24:	// 獲得順
				return sort_type;
			default:
				return  24;	// 獲得順
		}
	}

	/// <summary>
	/// Sorts m_LocalCardIndex in place; every comparer receives raw UserCardList indices.
	/// </summary>
	private void ListSort()
	{
		switch( MyPageData.m_UserCardListSortType )
		{
			case 0:
				System.Array.Sort( m_LocalCardIndex, RareSort );
			    break;
			case 1:
				System.Array.Sort( m_LocalCardIndex, LevelSort );
			    break;
			case 4:
				System.Array.Sort( m_LocalCardIndex, HPSort );
			    break;
			case 5:
				System.Array.Sort( m_LocalCardIndex, AtkSort );
			    break;
			case 6:
				System.Array.Sort( m_LocalCardIndex, DefSort );
				break;
			case 7:
				System.Array.Sort( m_LocalCardIndex, CriSort );
				break;
			case 10:
				System.Array.Sort( m_LocalCardIndex, EvoSort );
				break;
			case 11:
				System.Array.Sort( m_LocalCardIndex, SpSort );
				break;
			case 9:
				System.Array.Sort( m_LocalCardIndex, AttackSpeedSort );
				break;
			case 24:
				System.Array.Sort( m_LocalCardIndex, GetDateSort );
				break;
		}
	}

	/// <summary>
	/// Tie-breaker that ignores direction: higher rarity comes first, then higher cardno. For
	/// example, left rarity 5 against right rarity 3 gives 3 - 5 = -2, so left comes first.
	/// </summary>
	private int BasicSort(int l, int r)
	{
		var l_array = dataContainer.UserCardList[ l ];
		var r_array = dataContainer.UserCardList[ r ];
		if( l_array.rarity == r_array.rarity )
		{
			// リストから降順にする
			return r_array.cardno - l_array.cardno;
		}
		// リストから降順にする
		return r_array.rarity - l_array.rarity;
	}
	
	/// <summary>
	/// Direction 0 gives ascending cardno, and any other direction gives descending.
	/// </summary>
	private int CardIdSort(int l, int r)
	{
		var l_array = dataContainer.UserCardList[ l ].cardno;
		var r_array = dataContainer.UserCardList[ r ].cardno;
		
		if( MyPageData.m_UserCardListSortDir == 0 )
		{
			return l_array - r_array;
		}
		return r_array - l_array;
	}

	/// <summary>
	/// Each field comparer follows this pattern: direction 0 sorts ascending and any other value
	/// descending, with equal values falling back to BasicSort.
	/// </summary>
	private int RareSort(int l, int r)
	{
		var l_array = dataContainer.UserCardList[ l ].rarity;
		var r_array = dataContainer.UserCardList[ r ].rarity;
		
		if( l_array == r_array )
		{
			return BasicSort( l, r );
		}
		if( MyPageData.m_UserCardListSortDir == 0 )
		{
			return l_array - r_array;
		}
		return r_array - l_array;
	}

	private int LevelSort(int l, int r)
	{
		var l_array = dataContainer.UserCardList[ l ].level;
		var r_array = dataContainer.UserCardList[ r ].level;
		
		if( l_array == r_array )
		{
			return BasicSort( l, r );
		}
		if( MyPageData.m_UserCardListSortDir == 0 )
		{
			return l_array - r_array;
		}
		return r_array - l_array;
	}

	private int HPSort(int l, int r)
	{
		var l_array = dataContainer.UserCardList[ l ].last_hp;
		var r_array = dataContainer.UserCardList[ r ].last_hp;
		
		if( l_array == r_array )
		{
			return BasicSort( l, r );
		}
		if( MyPageData.m_UserCardListSortDir == 0 )
		{
			return l_array - r_array;
		}
		return r_array - l_array;
	}

	private int AtkSort(int l, int r)
	{
		var l_array = dataContainer.UserCardList[ l ].last_atk;
		var r_array = dataContainer.UserCardList[ r ].last_atk;
		
		if( l_array == r_array )
		{
			return BasicSort( l, r );
		}
		if( MyPageData.m_UserCardListSortDir == 0 )
		{
			return l_array - r_array;
		}
		return r_array - l_array;
	}

	private int DefSort(int l, int r)
	{
		var l_array = dataContainer.UserCardList[ l ].last_def;
		var r_array = dataContainer.UserCardList[ r ].last_def;
		
		if( l_array == r_array )
		{
			return BasicSort( l, r );
		}
		if( MyPageData.m_UserCardListSortDir == 0 )
		{
			return l_array - r_array;
		}
		return r_array - l_array;
	}

	private int CriSort(int l, int r)
	{
		var l_array = dataContainer.UserCardList[ l ].critical;
		var r_array = dataContainer.UserCardList[ r ].critical;
		
		if( l_array == r_array )
		{
			return BasicSort( l, r );
		}
		if( MyPageData.m_UserCardListSortDir == 0 )
		{
			return l_array - r_array;
		}
		return r_array - l_array;
	}

	private int EvoSort(int l, int r)
	{
		var l_array = dataContainer.UserCardList[ l ].awake;
		var r_array = dataContainer.UserCardList[ r ].awake;
		
		if( l_array == r_array )
		{
			return BasicSort( l, r );
		}
		if( MyPageData.m_UserCardListSortDir == 0 )
		{
			return l_array - r_array;
		}
		return r_array - l_array;
	}

	private int SpSort(int l, int r)
	{
		var l_array = dataContainer.UserCardList[ l ].sp;
		var r_array = dataContainer.UserCardList[ r ].sp;
		
		if( l_array == r_array )
		{
			return BasicSort( l, r );
		}
		if( MyPageData.m_UserCardListSortDir == 0 )
		{
			return l_array - r_array;
		}
		return r_array - l_array;
	}

	/// <summary>
	/// Speeds are scaled by 1000 and truncated, so 1.2345 becomes 1234. Speeds that differ by less
	/// than 0.001 can compare equal and fall to BasicSort.
	/// </summary>
	private int AttackSpeedSort(int l, int r)
	{
		int l_array = (int)(dataContainer.UserCardList[ l ].attackSpeed * 1000);
		int r_array = (int)(dataContainer.UserCardList[ r ].attackSpeed * 1000);
		
		if( l_array == r_array )
		{
			return BasicSort( l, r );
		}
		if( MyPageData.m_UserCardListSortDir == 0 )
		{
			return l_array - r_array;
		}
		return r_array - l_array;
	}
	

	/// <summary>
	/// The long dates are compared directly instead of subtracted, returning only -1 or 1 once
	/// equality has been handled.
	/// </summary>
	private int GetDateSort(int l, int r)
	{
		long l_array = dataContainer.UserCardList[ l ].get_date;
		long r_array = dataContainer.UserCardList[ r ].get_date;

		if( l_array == r_array )
		{
			return BasicSort( l, r );
		}
		if( MyPageData.m_UserCardListSortDir == 0 )
		{
			return l_array <= r_array ? -1 : 1;
		}
		return r_array <= l_array ? -1 : 1;
	}
	
	/// <summary>
	/// Alternates between 0 and 1 and applies the value to every created widget, hidden ones
	/// included. Widgets filled later pick it up in UpdateNode.
	/// </summary>
	public void ChangeView()
	{
		m_IsViewLvHpAtkDef ++;
		m_IsViewLvHpAtkDef %= 2;
		for( int i = 0; i < m_CardSmalls.Length; i++ )
		{
			if( m_CardSmalls[i] != null ){
				m_CardSmalls[i].ViewParamLvHpAtkDef = m_IsViewLvHpAtkDef;
			}
		}
	}

	/// <summary>
	/// index is a position in the filtered, sorted list, not a raw UserCardList index. The click
	/// callback receives that card's user_card_id.
	/// </summary>
	public void ClickTragetCard( int index )
	{
		if( m_Click == null ){
			return;
		}
		if( m_LocalCardIndex == null ){
			return;
		}
		
		if( index >= m_LocalCardIndex.Length ){
			return;
		}

		var card = dataContainer.UserCardList[ m_LocalCardIndex[ index ] ];
		if( card == null ){
			return;
		}
		
		m_Click( card.user_card_id );
	}

    /// <summary>
    /// Load sets NON, which MenuBar leaves unhandled and which shows no help text.
    /// </summary>
    public enum MODE
	{
		NON,
		SUMMARY,
		PARTY_MEMBER,
		POWER_UP,
		EVOLUTION,
		SALE,
		AROUSAL,
		SALE_TUTORIAL,
	}

	/// <summary>
	/// Non has no branch in either side-menu method, so passing it does nothing.
	/// </summary>
	public enum SideButtonType
	{
		Non = -1,
		PartyMod = 0,
		Evolution = 1,
		PowerUp = 2,
		Summary = 3,
		Sale = 4,
		Summary2 = 5,
		SaleConfine = 6,
	}
	
	/// <summary>
	/// Replaces the action that Awake bound for the matching button. SaleConfine is not bound in
	/// Awake, but its key must still exist in m_Clicks.
	/// </summary>
	public void SetSideMenuClickAction( SideButtonType type, System.Action click )
	{
		if( type == SideButtonType.PartyMod ){
			m_Clicks["PartyMod"].m_Action = click;
					
		}else if(type == SideButtonType.Evolution){
			m_Clicks["Evolution"].m_Action = click;
		}else if(type == SideButtonType.PowerUp){
			m_Clicks["PowerUp"].m_Action = click;
		}else if(type == SideButtonType.Summary){
			m_Clicks["Summary"].m_Action = click;
		}else if(type == SideButtonType.Sale){
			m_Clicks["Sale"].m_Action = click;
		}else if(type == SideButtonType.Summary2){
			m_Clicks["Summary2"].m_Action = click;
		}else if(type == SideButtonType.SaleConfine){
			m_Clicks["SaleConfine"].m_Action = click;
		}
	}

	/// <summary>
	/// Suffix 1 is used when inactive and suffix 2 when active. Evolution, PowerUp and Summary pass
	/// !active to ButtonCollider.Set, while SaleConfine passes active. PartyMod and Summary2 change
	/// nothing, and Sale changes only its sprite.
	/// </summary>
	public void SetSideMenuSprite( SideButtonType type, bool active )
	{
		if( type == SideButtonType.PartyMod ){			
		}else if(type == SideButtonType.Evolution){
			m_Sprites["Evolution"].spriteName = active == false ? "tx_p_btn_evo1" : "tx_p_btn_evo2";
			var col = m_Sprites["Evolution"].gameObject.GetComponent<ButtonCollider>();
			col.Set(!active);
		}else if(type == SideButtonType.PowerUp){
			m_Sprites["PowerUp"].spriteName = active == false ? "tx_p_btn_strong1" : "tx_p_btn_strong2";
			var col = m_Sprites["PowerUp"].gameObject.GetComponent<ButtonCollider>();
			col.Set(!active);
		}else if(type == SideButtonType.Summary){
			m_Sprites["Summary"].spriteName = active == false ? "tx_p_btn_sum1" : "tx_p_btn_sum2";
			var col = m_Sprites["Summary"].gameObject.GetComponent<ButtonCollider>();
			col.Set(!active);
		}else if(type == SideButtonType.Sale){
			m_Sprites["Sale"].spriteName = active == false ? "tx_p_btn_sale1" : "tx_p_btn_sale2";
		}else if(type == SideButtonType.Summary2){
		}else if(type == SideButtonType.SaleConfine){
			m_Sprites["SaleConfine"].spriteName = active == false ? "tx_p_btn_ok1" : "tx_p_btn_ok2";
			var col = m_Sprites["SaleConfine"].gameObject.GetComponent<ButtonCollider>();
			col.Set(active);
		}
	}
}
