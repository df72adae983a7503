/*
 * Shows the player's hero quests as a two-column scrolling grid that reuses a fixed set of nodes,
 * with a running/cleared switch and a rarity filter. Initialize fetches the quest list from the
 * server and splits it into running and completed lists. Begin needs that data to be loaded; it
 * wires the three buttons and builds the first view. InitCardNode rebuilds m_ViewList and resets
 * the node-to-data mapping. Each frame UpdateNode hides nodes that have scrolled out of the window
 * around GetTopDataIndex and assigns free nodes to data indices that are not yet shown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson.CalreTo;
using CalreTo.SummonRoad;


public class QuestMenuSelectHero : MenuBaseSingleton<QuestMenuSelectHero>
{
	/// <summary>
	/// Cards per row. The grid height, the x/y placement in SetNode and the top index in
	/// GetTopDataIndex all depend on it.
	/// </summary>
	const int Column = 2;
	/// <summary>
	/// Size of the node pool. It is also the width of the data-index window in which nodes stay
	/// visible, in NodeActiveManager.
	/// </summary>
	const int ViewNodeNum = 16;	//ニューロン生成数

	const int CardNodeWidth = 348;
	/// <summary>
	/// Row pitch in pixels. It is used for node y positions, the total scroll height and the
	/// top-row calculation.
	/// </summary>
	const int CardNodeHeight = 114;

	/// <summary>
	/// Maps each pooled node to the m_ViewList index it shows. The value is -1 while the node is
	/// free and hidden.
	/// </summary>
	int[] m_CardNodesToLocalDataIndex;

	List<CardQuestContainer> m_RunList;
	List<CardQuestContainer> m_CompleteList;
	/// <summary>
	/// Filtered copy of the running or completed list. Only this copy is reordered and filtered, so
	/// the two source lists stay untouched between mode switches.
	/// </summary>
	List<CardQuestContainer> m_ViewList;

	[SerializeField]
	private UIWidget m_Pivot;

	private List<HeroQuestNode> m_CardNodes = new List<HeroQuestNode>();

	[SerializeField]
	private UIPanel m_CardPanel;

	[SerializeField]
	private UIScrollView m_CardPanelScroll;

	[SerializeField]
	private UIWidget m_TotalHeight;

	[SerializeField]
	private UILabel m_RefineType;

	[SerializeField]
	List<OnClickCallAction> m_Clicks = new List<OnClickCallAction>();

	[SerializeField]
	private UISprite m_ProgressButton;

	[SerializeField]
	private UISprite m_ClearButton;

	bool m_IsGetUserCardList;

	//共通LIST
	UIAtlas m_HeroAtlas;

	int m_ListMode;
	/// <summary>
	/// Current rarity filter as a RarityRefine value. It is combined with m_ListMode whenever the
	/// grid is rebuilt.
	/// </summary>
	int m_LifineMode;

	/// <summary>
	/// -1 means no unit to focus. Otherwise the matching quest picks the list mode in Begin and is
	/// moved to the top in InitCardNode.
	/// </summary>
	int m_StartUnitId = -1;
	bool m_IsStartView;

	public bool IsStartView
	{
		get { return m_IsStartView; }
		set { m_IsStartView = value; }
	}
	public int StartUnitID
	{
		get { return m_StartUnitId; }
		set { m_StartUnitId = value; }
	}
	//------正規------

	public static new QuestMenuSelectHero GetInstance()
	{
		return MenuBaseSingleton<QuestMenuSelectHero>.GetInstance( "Prefabs/MyPage/Quest/SelectHeroMenu" );
	}

	#region MenuManagerBase 仮想関数

	public MenuManagerBase Manager
	{
		get { return QuestMenu.GetInstance(); }
	}
	protected override void Awake()
	{
		base.Awake();

		IsStartView = false;
		m_ListMode = 0;
		this.gameObject.SetActive( false );
	}

	/// <summary>
	/// NOTE: 初期化開始
	/// </summary>
	public override void Initialize()
	{
		m_IsGetUserCardList = false;
		GetUserCardList( () =>
		{
			m_IsGetUserCardList = true; //初期化が終わったらTrueを返す
		} );
	}

	/// <summary>
	/// Wraps the request in a local action so that the error popup and the error handler can send
	/// the same request again. complete runs only after a response with Rescode 0, so
	/// IsInitializeEnd stays false until a request succeeds.
	/// </summary>
	void GetUserCardList( Action complete )
	{
		Debug.Log( "GetCardQuestList Start.\n" );
		Action get_user_card_list = null;
		get_user_card_list = () =>
		{
			WaitIcon.Go( 0.8f );
			dataContainer.Cm.setTask(
					dataContainer.Con.GetCardQuestList(
						GetCardQuestListRes =>
						{
							Debug.Log( "GetCardQuestList Complete.");
							WaitIcon.Stop();
							dataContainer.Cm.finish();
							if (GetCardQuestListRes.Rescode == 0)
							{
								var questlist = GetCardQuestListRes.QuestList.ToArray();
								// A quest whose card_story_id has not passed card_story_id_max
								// counts as running. For example, id 3 with max 5 is running, and
								// id 6 with max 5 is completed.
								var runlist = Array.FindAll(questlist, x => x.card_story_id <= x.card_story_id_max);
								m_RunList = new List<CardQuestContainer>(runlist);
								var comlist = Array.FindAll(questlist, x => x.card_story_id > x.card_story_id_max);
								m_CompleteList = new List<CardQuestContainer>(comlist);

								if (complete != null) complete();
							}
							else
							{
								//引数にリトライ用のコールバック
								PopupError.Open( null, get_user_card_list );
							}
						},
						   PopupError.GetHandler( get_user_card_list ),
						   //completeReasons
						   () =>
						   {

						   },
						   //progressCallback
						   WaitIcon.Progress
						)
					   );
		}; //Action
		get_user_card_list();
	}


	/// <summary>
	/// NOTE: 初期化終了
	/// </summary>
	public override bool IsInitializeEnd()
	{
		return m_IsGetUserCardList;
	}

	public override void Begin()
	{
		this.gameObject.SetActive( true );

		// Choosing the mode already shown only plays the cancel sound and does not rebuild the
		// grid.
		Action<int> change_mode = ( next_mode ) =>
		{
			if (m_ListMode == next_mode)
			{
				CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
			}
			else
			{
				//モードを切り替えた時。
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
				InitCardNode( next_mode, m_LifineMode );
			}
		};
		// Buttons 0 and 1 select the running and completed lists. After a rebuild the scroll
		// bounds are recalculated and clamped so the view does not stay past the new content
		// height.
		m_Clicks[0].m_Action = () =>
		{
			change_mode(0);
			m_CardPanelScroll.DisableSpring();
			m_CardPanelScroll.InvalidateBounds();
			m_CardPanelScroll.RestrictWithinBounds(true);
		};
		m_Clicks[1].m_Action = () =>
		{
			change_mode( 1 );
			m_CardPanelScroll.DisableSpring();
			m_CardPanelScroll.InvalidateBounds();
			m_CardPanelScroll.RestrictWithinBounds(true);
		};
		m_Clicks[2].m_Action = () =>
		{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			RefineAction();
		};

		// When the menu is opened for a specific unit, the list that holds it is chosen: running
		// if it appears in m_RunList, otherwise completed. This reads m_RunList, so the list must
		// have loaded first.
		if( StartUnitID != -1 )
		{
			//ユニットIDから画面を遷移させた場合
			if( m_RunList.Exists( x => StartUnitID == x.card_root_id ) )
			{
				m_ListMode = 0;
			}
			else
			{
				m_ListMode = 1;
			}
		}

		InitCardNode( m_ListMode, m_LifineMode );
		m_CardPanelScroll.DisableSpring();
		m_CardPanelScroll.InvalidateBounds();
		m_CardPanelScroll.RestrictWithinBounds(true);

		// When the menu is not shown at once, it starts transparent and FadeIn later brings the
		// alpha to 1.
		if( IsStartView )
		{
			m_Pivot.alpha = 1.0f;
			MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.HeroQuest );
		}
		else
		{
			m_Pivot.alpha = 0.0f;
		}
	}

	/// <summary>
	/// NOTE: 終了開始
	/// </summary>
	public override void Terminate()
	{
		// Resets the mode, the rarity filter and the focused unit so the next opening starts from
		// the default view.
		IsStartView = false;
		m_ListMode = 0;
		m_LifineMode = (int)RarityRefine.ALL;
		m_StartUnitId = -1;
	}

	public void FadeIn()
	{
		TweenAlpha.Begin( m_Pivot.gameObject, 0.4f, 1.0f );
		m_CardPanelScroll.ResetPosition();
		MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.HeroQuest );
	}

	public void FadeOut()
	{
		TweenAlpha.Begin( m_Pivot.gameObject, 0.4f, 0.0f );
		MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.World );
	}

	/// <summary>
	/// NOTE: 終了コード
	/// </summary>
	public override void End()
	{
		this.gameObject.SetActive( false );
	}

	#endregion

	void Update()
	{
		UpdateNode();
	}


	/// <summary>
	/// Every rebuild passes through here, so it must leave all nodes hidden and unmapped.
	/// UpdateNode then fills them in again over the following frames.
	/// </summary>
	void InitCardNode( int state_refine, int rarity_refine )
	{
		m_ListMode = state_refine;
		m_LifineMode = rarity_refine;

		// The pool only grows, up to ViewNodeNum nodes. Later calls reuse the nodes already
		// created.
		for( int i = m_CardNodes.Count; i < ViewNodeNum; i++ )
		{
			var node = HeroQuestNode.GetInstance( m_CardPanel.transform );
			var drag = node.gameObject.SafeGetComponent<UIDragScrollView>();
			drag.scrollView = m_CardPanel.GetComponent< UIScrollView >();
			m_CardNodes.Add( node );
		}

		this.m_CardNodesToLocalDataIndex = new int[this.m_CardNodes.Count];
		for( int i = 0; i < this.m_CardNodes.Count; i++ )
		{
			this.m_CardNodes[i].gameObject.SetActive( false );
			this.m_CardNodesToLocalDataIndex[i] = -1;
		}

		if( state_refine == (int)StateRefine.RUN )
		{
			m_ProgressButton.spriteName = "tx_c_btn_on";
			m_ClearButton.spriteName = "tx_c_btn_off";
		}
		else
		{
			m_ProgressButton.spriteName = "tx_c_btn_off";
			m_ClearButton.spriteName = "tx_c_btn_on";
		}

		//表示リストの切り替え
		if( state_refine == (int)StateRefine.RUN )
		{
			// Copies the source list so that RemoveAll and the reordering below do not change
			// m_RunList or m_CompleteList.
			m_ViewList = new List<CardQuestContainer>( m_RunList );
		}
		else
		{
			m_ViewList = new List<CardQuestContainer>( m_CompleteList );
		}

		//レアリティカード切り分け
		if( rarity_refine == (int)RarityRefine.ALL )
		{
			//そのまま全部
		}
		else if( rarity_refine == (int)RarityRefine.ONE )
		{
			// Each filter keeps a single rarity value. ONE keeps rarity 0, and so on up to SIX,
			// which keeps rarity 5.
			m_ViewList.RemoveAll( x => !(x.rarity == 0) );
		}
		else if( rarity_refine == (int)RarityRefine.TWO )
		{
			m_ViewList.RemoveAll( x => !( x.rarity == 1 ) );
		}
		else if( rarity_refine == (int)RarityRefine.THREE )
		{
			m_ViewList.RemoveAll( x => !( x.rarity == 2 ) );
		}
		else if( rarity_refine == (int)RarityRefine.FOUR )
		{
			m_ViewList.RemoveAll( x => !( x.rarity == 3 ) );
		}
		else if( rarity_refine == (int)RarityRefine.FIVE )
		{
			m_ViewList.RemoveAll( x => !( x.rarity == 4 ) );
		}
		else if( rarity_refine == (int)RarityRefine.SIX )
		{
			m_ViewList.RemoveAll( x => !( x.rarity == 5 ) );
		}

		if( m_StartUnitId != -1 )
		{
			// Moves the focused quest to index 0 so it appears in the first cell. If the filter
			// removed it, the order is left as it is.
			int find_index = m_ViewList.FindIndex( x => x.card_root_id == m_StartUnitId );
			if( find_index != -1 )
			{
				//最初の一番上にくるように入れ替え
				var temp = m_ViewList[find_index];
				m_ViewList.RemoveAt( find_index );
				m_ViewList.Insert( 0, temp );
			}
		}

		SetRefineBarTitle( rarity_refine );

		//スクロールバーの全体サイズの調整
		this.m_TotalHeight.height = ( ( m_ViewList.Count + Column - 1 ) / Column ) * CardNodeHeight;

		// With a height of 342, y = 171 - 200 + 143 = 114, so the widget is placed at -114.
		float y = this.m_TotalHeight.height / 2 - 200 + 143; //200=表示パネルサイズ 143=最初のItem中心からパネル上部までの距離
		this.m_TotalHeight.transform.localPosition = new Vector3( 0.0f, -y, 0.0f );
		m_CardPanelScroll.ResetPosition();

	}

	/// <summary>
	/// NOTE: スクロールしたら表示が切り替わるものは不要なので非表示にする
	/// </summary>
	void NodeActiveManager()
	{
		// Nodes are kept only while their data index is in [top, top + ViewNodeNum). Nodes outside
		// that range are freed so UpdateNode can reuse them.
		int index = GetTopDataIndex();
		if( index == -1 ) return;
		for( int i = 0; i < this.m_CardNodesToLocalDataIndex.Length; i++ )
		{
			if( this.m_CardNodesToLocalDataIndex[i] == -1 ) continue;

			if( index <= this.m_CardNodesToLocalDataIndex[i] && this.m_CardNodesToLocalDataIndex[i] < index + ViewNodeNum )
			{
				///有効な座標にいる
				continue;
			}

			this.m_CardNodesToLocalDataIndex[i] = -1;
			this.m_CardNodes[i].gameObject.SetActive( false );
		}
	}

	bool IsViewDataIndex( int index )
	{
		// Linear search of the mapping. A data index counts as shown if any node holds it.
		return Array.Exists( m_CardNodesToLocalDataIndex, x => x == index );
	}

	int GetViewDataIndex()
	{
		int index = GetTopDataIndex();
		if( index == -1 ) return -1;

		// Returns the first index, starting from the top row, that no node shows yet. It returns
		// -1 when every index in the scanned range is already shown.
		for( int i = index; i < index + this.m_CardNodesToLocalDataIndex.Length; i++ )
		{

			if( IsViewDataIndex( i ) )
			{
				continue;
			}
			return i;
		}

		return -1;
	}

	/// <summary>
	/// NOTE: 最後に作ったオブジェを動かして表示する
	/// </summary>
	void UpdateNode()
	{
		//無効化制御
		NodeActiveManager();

		// Fills at most ViewNodeNum / 2 nodes per frame. Each pass takes the next unshown data
		// index and gives it to the first free node. The loop stops once the index passes the end
		// of m_ViewList.
		for( int j = 0; j < ViewNodeNum / 2; j++ )
		{
			//2セットで行列させるためにループ回数は1/2
			int local_data_index = GetViewDataIndex();
			if( local_data_index == -1 ) return;
			if( local_data_index >= m_ViewList.Count ) return; //データの最大を超えるとき


			for( int i = 0; i < this.m_CardNodesToLocalDataIndex.Length; i++ )
			{
				if( this.m_CardNodesToLocalDataIndex[i] == -1 )
				{
					this.m_CardNodesToLocalDataIndex[i] = local_data_index;
					SetNode( i );
					break;
				}
			}


		}
	}

	/// <summary>
	/// NOTE: カードの情報から、ノードを設定
	/// </summary>
	void SetNode( int node_index )
	{
		var node = m_CardNodes[node_index];
		int data_index = m_CardNodesToLocalDataIndex[node_index];
		// An empty view list or an unmapped node leaves the node as it is, which is hidden.
		if( m_ViewList.Count == 0 ) return;
		if( data_index < 0 ) return;

		var card_data = m_ViewList[data_index];
		if( card_data == null ) return;

		Action info_callback = () =>
		{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			if( card_data != null )
			{
				// A quest with an unmet condition only shows a popup with require_msg. Otherwise
				// only a running quest opens the friend-selection transition. A completed quest
				// with no message does nothing on this tap.
				if( card_data.require_msg != string.Empty )
				{
					PopupMessage.Builder popup = new PopupMessage.Builder();
					popup.setText( "「開放条件:" + card_data.require_msg + "」が達成されていません。" )
					.addButton( PopupButton.typeOk, null )
					.open();
				}
				else if( card_data.card_story_id <= card_data.card_story_id_max )
				{
					dataContainer.CurrentCardQuest = card_data;
					dataContainer.QuestTypeID = dataContainer.QuestType.Hero;
					MyPageTransControl.Instance.Trans( "QuestFriendMenu", null );//コールバック使っていない模様
				}
			}
		};
		// Both story buttons store the card as the current quest before StartNovel changes the
		// scene.
		Action novel_callback1 = () =>
		{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			dataContainer.CurrentCardQuest = card_data;
			StartNovel( card_data.novel_part1 );

		};
		Action novel_callback2 = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			dataContainer.CurrentCardQuest = card_data;
			StartNovel( card_data.novel_part2 );
		};

		// Even data indices go in the left column and odd ones in the right. For example, index 5
		// gives x = -175 + 1 × 350 = 175 and y = 2 × 114 = 228, so the node is placed at (175,
		// -228).
		float x = -175.0f + m_CardNodesToLocalDataIndex[node_index] % Column * 350.0f;
		float y = m_CardNodesToLocalDataIndex[node_index] / Column * CardNodeHeight;
		node.transform.localPosition = new Vector3( x, -y, 0 );
		node.gameObject.SetActive( true );
		node.Initialize( card_data, info_callback, novel_callback1, novel_callback2 );
	}

	/// <summary>
	/// NOTE: グリッドの最初のデータを返す
	/// </summary>
	int GetTopDataIndex()
	{
		if( m_ViewList == null ) return -1;
		// Turns the panel's scroll offset into the first data index of the top visible row. For
		// example, a y of 570 gives (570 - 228) / 114 = 3 rows, so the index is 6.
		int y = (int)( this.m_CardPanel.transform.localPosition.y - 228 );
		int index = y / CardNodeHeight;
		index *= Column;
		// Clamps to the last item. With an empty list this gives -1, and the callers treat -1 as
		// nothing to show.
		index = Math.Min( index, m_ViewList.Count - 1 );
		return index;
	}

	void StartNovel( string[] novel_ids )
	{
		if( novel_ids == null ) return;
		if( novel_ids.Length == 0 ) return;

		//クエストから選出
		MyPageData.m_LastPage = MyPageData.LastPage.HeroQuest;

		//NOTE:ストーリーのみ再生
		BattleData.StoryOnlyFlag = true;

		//読み込むファイル名の更新
		int prev_c = 0;
		int after_c = 0;

		// Entries alternate between the story before and the story after. Even positions fill
		// StoryPrevList and odd positions fill StoryAfterList, and a null entry is written as
		// "0.0".
		for( int i = 0; i < novel_ids.Length; i++ )
		{
			if( i % 2 == 0 )
			{
				if( novel_ids[i] == null )	//存在しない場合は
				{
					BattleData.StoryPrevList[prev_c] = "0.0";
				}
				else
				{
					BattleData.StoryPrevList[prev_c] = novel_ids[i];
				}
				prev_c++;
			}
			else
			{
				if( novel_ids[i] == null )	//存在しない場合は
				{
					BattleData.StoryAfterList[after_c] = "0.0";
				}
				else
				{
					BattleData.StoryAfterList[after_c] = novel_ids[i];
				}
				after_c++;
			}
		}
		// Counts complete pairs only. For example, 5 ids fill 3 entries before and 2 after, and
		// StoryLoadMax is 2.
		BattleData.StoryLoadMax = novel_ids.Length / 2;

		MainMenu.GetInstance().ChangeSceneFade( "Story" );

	}

	// NOTE: レアリティの絞込み

	void RefineAction()
	{
		// The order of the actions matches btn_str_list, from All down through ★6 to ★1. Every
		// action keeps the current list mode.
		var action_array = new Action[]
		{
			() => ListReload( m_ListMode, (int)RarityRefine.ALL ),
			() => ListReload( m_ListMode, (int)RarityRefine.SIX ),
			() => ListReload( m_ListMode, (int)RarityRefine.FIVE ),
			() => ListReload( m_ListMode, (int)RarityRefine.FOUR ),
			() => ListReload( m_ListMode, (int)RarityRefine.THREE ),
			() => ListReload( m_ListMode, (int)RarityRefine.TWO ),
			() => ListReload( m_ListMode, (int)RarityRefine.ONE ),
		};

		string[] btn_str_list = {
								   "すべて",
								   "★6",
								   "★5",
								   "★4",
								   "★3",
								   "★2",
								   "★1",
							  };

		// Marks the active filter. A rarity mode is turned into a button position by subtracting
		// it from RarityRefine.SEVEN.
		if( m_LifineMode == (int)RarityRefine.ALL ) btn_str_list[0] += "(選択中)";
		else btn_str_list[(int)RarityRefine.SEVEN - m_LifineMode] += "(選択中)";
		//ウィンドウオープン
		CardSortWindow.Open( action_array, btn_str_list );
	}

	void ListReload( int refine_type, int refine_mode )
	{
		// Picking the active filter again only plays the cancel sound and leaves the window open.
		// A new filter rebuilds the grid and closes the window.
		if( m_LifineMode == refine_mode )
		{
			//そのモードを繰り返し選んだ時。
			CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
		}
		else
		{
			//モードを切り替えた時。
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			InitCardNode( m_ListMode, refine_mode );

			//動かないかもしれないので
			CardSortWindow.Close();
		}
	}

	void SetRefineBarTitle( int refine_mode )
	{
		string[] rarity_names = { "すべて", "★1", "★2", "★3", "★4", "★5", "★6" };
		// Indexes the labels by the raw RarityRefine value. The enum's values must therefore
		// follow this order, with ALL first and ★1 to ★6 after it.
		m_RefineType.text = rarity_names[refine_mode];
	}
}
