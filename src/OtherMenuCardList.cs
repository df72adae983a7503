/*
 * Shows the card collection as horizontally scrolled pages and lets the player re-sort it.
 * Initialize fetches the card list from the server and stores it in dataContainer. Begin then
 * builds an index array over that list, sorts it by the saved sort type and direction, creates one
 * spacer widget per page and a pool of three page loaders. Every frame, Update reads the centred
 * page from m_GridItemList and assigns pooled loaders to that page and its two neighbours,
 * releasing loaders that scroll out of range. Picking a sort from the window calls ListReload,
 * which saves the choice and rebuilds the pages.
 */
using System;
using System.Collections.Generic;
using LitJson.CalreTo;
using CalreTo.SummonRoad;
using UnityEngine;
using Object = UnityEngine.Object;

// カードバインダーメニュー
public class OtherMenuCardList : MenuBaseSingleton<OtherMenuCardList>
{
	public MenuManagerBase Manager => OtherMenu.GetInstance();
	/// <summary>
	/// Pool size: one loader for the centred page and one for each neighbour, matching the
	/// three-page window kept in UpdateNodeActive.
	/// </summary>
	private const int ViewNodeNumMax = 3;
	private int m_PrevCenterIndex = -1;
	[SerializeField]
	private Transform m_CollPivot;
	[SerializeField]
	private Transform m_ViewPivot;
	[SerializeField]
	private CardListLoader m_Prefab;
	[SerializeField]
	private UIWidget m_StuffingPrefab;
	/// <summary>
	/// Pool of loaders, parallel to m_UseIndex: slot i of m_UseIndex holds the page index shown by
	/// m_Nodes[i], or -1 while that node is free and hidden.
	/// </summary>
	private List<CardListLoader> m_Nodes = new List<CardListLoader>();
	/// <summary>
	/// One widget per page, placed at ScreenWidth times the page index under m_CollPivot; its count
	/// is used as the page total.
	/// </summary>
	private List<UIWidget> m_Stuffings = new List<UIWidget>();
	private List<int> m_UseIndex = new List<int>();
	[SerializeField]
	private GridItemList m_GridItemList;

	public static OtherMenuCardList GetInstance() => GetInstance("Prefabs/MyPage/Other/CardBinderMenu");

	[SerializeField]
	private UISprite m_SortImage;
	[SerializeField]
	private OnClickCallAction m_SortButton;
	[SerializeField]
	private UILabel MyHelpMessage;

	/// <summary>
	/// Set only once the server list has been stored, so IsInitializeEnd holds the menu back until
	/// the data exists; End clears it so the next open fetches again.
	/// </summary>
	private bool m_IsGetZukanCardList;
	private Dictionary<string, AtlasNumber> m_AtlasNumbers;
	protected override void Awake()
	{
		base.Awake();
		// Looked up by key below: "HasNum", "TotalNum", "NowPage" and "TotalPage".
		m_AtlasNumbers = MyPageUtility.ListupComponent<AtlasNumber>(gameObject, false);
		gameObject.SetActive(false);
	}

	public override void Initialize()
	{
		if (!m_IsGetZukanCardList)
		{
			// Declared as null first so the lambda can refer to itself and hand itself to
			// PopupError.GetHandler.
			Action get_zukan_card = null;
			get_zukan_card = (() =>
			{
				WaitIcon.Go(0.8f);
				dataContainer.Cm.setTask(dataContainer.Con.GetZukanCardList((res) =>
				{
					Debug.Log("GetZukanCardList Complete.\n");
					dataContainer.ZukanCardList = res.ZukanCardList.ToArray();
					dataContainer.AllCardNum = res.AllCardNum;
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					// Raised last, after the list and count are stored and the wait icon stopped.
					m_IsGetZukanCardList = true;
				}, PopupError.GetHandler(get_zukan_card), () => { }, WaitIcon.Progress));
			});
			get_zukan_card();
		}
	}
	public override bool IsInitializeEnd()
	{
		return m_IsGetZukanCardList;
	}
	public override void Begin()
	{
		gameObject.SetActive(true);

		// カードソート順に影響を与えないように、UnitStatusParam用のリストを作成。
		dataContainer.CardParamIndexList = new int[dataContainer.ZukanCardList.Length];

		// Identity permutation: with 5 cards this gives {0,1,2,3,4}. Sorting reorders only this
		// array, so ZukanCardList keeps its server order and each sorted position still maps back
		// to a list entry.
		for(int i = 0; i < dataContainer.ZukanCardList.Length; ++i) {
			dataContainer.CardParamIndexList[i] = i;
		}

		MenuStatusBar.GetInstance().SetReturnBar(() =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyPageTransControl.Instance.Back();
		});

		m_SortButton.m_Action = (() =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			SortAction();
		});

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Library);

		// Sort first, so the pages built next follow the chosen order.
		ListSort();
		CardListCreate();

		SetSortBarTitle();
		m_GridItemList.Init();

		// 表彰情報
		int myCardNum = Array.FindAll(dataContainer.ZukanCardList, x => x.card_id != -1).Length;
		m_AtlasNumbers["HasNum"].m_Value = myCardNum;
		m_AtlasNumbers["TotalNum"].m_Value = dataContainer.ZukanCardList.Length;

		m_AtlasNumbers["NowPage"].m_Value = 1;
		// Read after CardListCreate, so it reflects the spacers just created.
		m_AtlasNumbers["TotalPage"].m_Value = m_Stuffings.Count;

		MyHelpMessage.text = dataContainer.MyHelpMessageContainer.PictureBook;
	}

	void CardListCreate()
	{
		int capacity = m_Prefab.Capacity;
		int all_num = dataContainer.ZukanCardList.Length;

		// Ceiling division: 25 cards with a capacity of 12 gives (25 + 11) / 12 = 3 pages.
		int pageNum = (all_num + capacity - 1) / capacity;
		pageNum -= m_Stuffings.Count;
		for(int i = m_Stuffings.Count ; i < pageNum ; i++)
		{
			var position = new Vector3((float)dataContainer.ScreenWidth * i, 0, 0);
			var stuff = (UIWidget)Object.Instantiate(m_StuffingPrefab, position, Quaternion.identity);
			stuff.transform.SetParent(m_CollPivot.transform, false);
			m_Stuffings.Add(stuff);
		}

		// Tops the pool up to three loaders, adding a free -1 slot to m_UseIndex for each new
		// node.
		for(int i = m_Nodes.Count ; i < ViewNodeNumMax ; i++)
		{
			CardListLoader node = (CardListLoader)Object.Instantiate(m_Prefab, Vector3.zero, Quaternion.identity);
			node.transform.SetParent(m_ViewPivot.transform, false);
			m_Nodes.Add(node);
			m_UseIndex.Add(-1);
		}

		// Frees and hides every node so that UpdateNodeActive reassigns pages against the current
		// order on the next frame.
		for(int i = 0; i <m_Nodes.Count ; i++) {
			m_UseIndex[i] = -1;
			m_Nodes[i].gameObject.SetActive(false);
		}

		// Scrolls back to a centred child when the pivot has a UICenterOnChild component.
		var center = m_CollPivot.gameObject.SafeGetComponent<UICenterOnChild>();
		if(center != null)
		{
			center.Recenter();
		}
	}
	public override bool IsBeginEnd()
	{
		return true;
	}

	public override void Terminate()
	{
		// Unloads and destroys each loader, then destroys each spacer, emptying both pools.
		for(int i = 0 ; i < m_Nodes.Count ; i++)
		{
			m_Nodes[i].Unload();
			Object.Destroy(m_Nodes[i].gameObject);
		}
		m_Nodes.Clear();
		
		for(int i = 0 ; i < m_Stuffings.Count ; i++)
		{
			Object.Destroy(m_Stuffings[i].gameObject);
		}
		m_Stuffings.Clear();
	}
	public override bool IsTerminateEnd()
	{
		return true;
	}

	public override void End()
	{
		m_IsGetZukanCardList = false;
		gameObject.SetActive(false);
	}

	private void Update()
	{
		UpdateNodeActive();
	}
	void UpdateNodeActive()
	{
		// Page index at the centre of the grid; it can be negative, which the checks below handle.
		int center_index = m_GridItemList.GetCenterObjectIndex();
		if(m_PrevCenterIndex != center_index) 
		{
			if(center_index >= 0) {
				m_PrevCenterIndex = center_index;
			}
		}
		for(int i = 0 ; i < m_Nodes.Count ; ++i) 
		{
			if(m_UseIndex[i] == -1) {continue;}
			// Keeps only pages from center-1 to center+1: with centre 4, nodes on pages 3, 4 and 5
			// stay, and a node on page 2 is unloaded and hidden.
			if(m_UseIndex[i] < (center_index - 1) || (center_index + 1) < m_UseIndex[i])
			{
				// 範囲外なので解放
				m_UseIndex[i] = -1;
				m_Nodes[i].Unload();
				m_Nodes[i].gameObject.SetActive(false);
			}
		}

		
		// The centre page is listed first so it gets a free node before its neighbours; indexes
		// below 0 or past the last page are skipped.
		int[] index_list = new int[]{center_index, center_index+1, center_index-1};
		foreach(int index in index_list) 
		{
			if(index < 0) {continue;}
			if(index >= m_Stuffings.Count) {continue;}
			SetNode(index);
		}

		// Starts loading each assigned node that has not finished, giving the centre page priority
		// 3 and its neighbours 1.
		for(int i = 0 ; i < m_Nodes.Count ; ++i) 
		{
			if(m_UseIndex[i] == -1) {continue;}
			if(m_Nodes[i].isLoadDone) {continue;}
			int priority = 1;
			if(m_UseIndex[i] == center_index)
				priority = 3;
			m_Nodes[i].Load(priority);
		}
		// Shown 1-based: centre index 0 displays page 1.
		m_AtlasNumbers["NowPage"].m_Value = center_index+1;
	}

	void SetNode(int index)
	{
		// A node already showing this page keeps it.
		bool hit = m_UseIndex.Exists(x => x == index);
		if(hit) {
			// 既に作られているので何もしない
			return;
		}
		// With no free slot the page stays empty; Update calls this again on the next frame.
		int useNodeIdx = m_UseIndex.FindIndex(x => x == -1);
		if(useNodeIdx == -1)
		{
			// 使えるノードがない
			return;
		}
		m_UseIndex[useNodeIdx] = index;
		var node = m_Nodes[useNodeIdx];
		node.transform.localPosition = new Vector3((float)dataContainer.ScreenWidth * index, 0, 0);
		int limit = m_Prefab.Capacity;
		// First list position on this page: page 2 with a capacity of 12 starts at 24.
		node.m_TopIndex = index * limit;
		// param_index is a position in the sorted order; CardParamIndexList turns it into the
		// ZukanCardList index passed to the status screen.
		node.m_FaceClick = (param_index) => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans(
				"UnitStatusParam",
				new MyPageTransControl.UNIT_STATUS_INFO(
					2,
					dataContainer.CardParamIndexList[param_index],
					() => 
					{
						// Marks the list as fetched before going back, so a later Initialize skips
						// the server request.
						m_IsGetZukanCardList = true;
						MyPageTransControl.Instance.Back();
					},
					null
				)
			);
		};
		node.gameObject.SetActive(true);
		node.Init();
	}

	/// <summary>
	/// The action and title arrays are paired by position. Each action calls ListReload with a sort
	/// type and a direction, where 1 is used for the "high" titles and 0 for the "low" ones and for
	/// class and element order.
	/// </summary>
	public void SortAction()
	{
		Action action1 = () => { ListReload(4, 1); };
		Action action2 = () => { ListReload(5, 1); };
		Action action3 = () => { ListReload(6, 1); };
		Action action4 = () => { ListReload(0, 1); };
		Action action5 = () => { ListReload(4, 0); };
		Action action6 = () => { ListReload(5, 0); };
		Action action7 = () => { ListReload(6, 0); };
		Action action8 = () => { ListReload(0, 0); };
		Action action9 = () => { ListReload(3, 0); };
		Action action10 = () => { ListReload(2, 0); };

		Action[] action = {action1, action2, action3, action4, action5, action6, action7, action8, action9, action10};
		string[] title_list = {"HPの高い順","ATKの高い順","DEFの高い順","レアリティの高い順","HPの低い順","ATKの低い順","DEFの低い順","レアリティの低い順","クラス順","属性順"};
		CardSortWindow.Open(MyPageData.m_BinderSortType, MyPageData.m_BinderSortDir, action, title_list);
	}
	/// <summary>
	/// Saves the chosen type and direction through dataContainer.save, then re-sorts, rebuilds the
	/// pages and updates the sort sprite before closing the window.
	/// </summary>
	void ListReload(int sort_type, int sort_mode)
	{
		MyPageData.m_BinderSortType = sort_type;
		MyPageData.m_BinderSortDir = sort_mode;
		dataContainer.save();

		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

		ListSort();
		CardListCreate();

		SetSortBarTitle();

		CardSortWindow.Close();
	}

	/// <summary>
	/// Picks the sort-bar sprite from the saved type and direction: direction 0 uses the "2"
	/// variant and 1 the "1" variant, while types 2, 3 and 10 have a single sprite.
	/// MakePixelPerfect then sizes the widget to the chosen sprite.
	/// </summary>
	void SetSortBarTitle()
	{
		switch (MyPageData.m_BinderSortType)
		{
		case 0:
			if(MyPageData.m_BinderSortDir == 0)
				m_SortImage.spriteName = "tx_c_search_rale2";
			else
				m_SortImage.spriteName = "tx_c_search_rale1";
			break;
		case 1:
			if(MyPageData.m_BinderSortDir == 0)
				m_SortImage.spriteName = "tx_c_search_lv2";
			else
				m_SortImage.spriteName = "tx_c_search_lv1";
			break;
		case 2:
			m_SortImage.spriteName = "tx_c_search_zokusei";
			break;
		case 3:
			m_SortImage.spriteName = "tx_c_search_heisyu";
			break;
		case 4:
			if(MyPageData.m_BinderSortDir == 0)
				m_SortImage.spriteName = "tx_c_search_hp2";
			else
				m_SortImage.spriteName = "tx_c_search_hp1";
			break;
		case 5:
			if(MyPageData.m_BinderSortDir == 0)
				m_SortImage.spriteName = "tx_c_search_atk2";
			else
				m_SortImage.spriteName = "tx_c_search_atk1";
			break;
		case 6:
			if(MyPageData.m_BinderSortDir == 0)
				m_SortImage.spriteName = "tx_c_search_def2";
			else
				m_SortImage.spriteName = "tx_c_search_def1";
			break;
		case 7:
			if(MyPageData.m_BinderSortDir == 0)
				m_SortImage.spriteName = "tx_c_search_cri2";
			else
				m_SortImage.spriteName = "tx_c_search_cri1";
			break;
		case 8:
			if(MyPageData.m_BinderSortDir == 0)
				m_SortImage.spriteName = "tx_c_search_hani2";
			else
				m_SortImage.spriteName = "tx_c_search_hani1";
			break;
		case 9:
			if(MyPageData.m_BinderSortDir == 0)
				m_SortImage.spriteName = "tx_c_search_sokudo2";
			else
				m_SortImage.spriteName = "tx_c_search_sokudo1";
			break;
		case 10:
			m_SortImage.spriteName = "tx_c_search_kakuseisuu";
			break;
		case 11:
			if(MyPageData.m_BinderSortDir == 0)
				m_SortImage.spriteName = "tx_c_search_sp2";
			else
				m_SortImage.spriteName = "tx_c_search_sp1";
			break;
		}
		m_SortImage.MakePixelPerfect();
	}

	/// <summary>
	/// Sorts the index array in place; a type with no case here, such as 8 or 9, leaves the current
	/// order unchanged.
	/// </summary>
	void ListSort()
	{
		switch (MyPageData.m_BinderSortType)
		{
		case 0:
			Array.Sort(dataContainer.CardParamIndexList, RareSort);
			break;
		case 1:
			Array.Sort(dataContainer.CardParamIndexList, LevelSort);
			break;
		case 2:
			Array.Sort(dataContainer.CardParamIndexList, ElementSort);
			break;
		case 3:
			Array.Sort(dataContainer.CardParamIndexList, ArmySort);
			break;
		case 4:
			Array.Sort(dataContainer.CardParamIndexList, HPSort);
			break;
		case 5:
			Array.Sort(dataContainer.CardParamIndexList, AtkSort);
			break;
		case 6:
			Array.Sort(dataContainer.CardParamIndexList, DefSort);
			break;
		case 7:
			Array.Sort(dataContainer.CardParamIndexList, CriSort);
			break;
		case 10:
			Array.Sort(dataContainer.CardParamIndexList, EvoSort);
			break;
		case 11:
			Array.Sort(dataContainer.CardParamIndexList, SpSort);
			break;
		}
	}

	/// <summary>
	/// Last tie-break by cardno; direction 0 sorts ascending and 1 descending, the same as every
	/// comparator below.
	/// </summary>
	int CardIdSort(int l, int r)
	{
		if(MyPageData.m_BinderSortDir == 0)
			return dataContainer.ZukanCardList[l].cardno - dataContainer.ZukanCardList[r].cardno;
		else
			return dataContainer.ZukanCardList[r].cardno - dataContainer.ZukanCardList[l].cardno;
	}

	/// <summary>
	/// Compares by rarity, then by cardno. Every other comparator falls back to this on a tie, so
	/// with HP descending two cards both at 500 HP and rarity 3 and 5 put the rarity 5 card first.
	/// </summary>
	int RareSort(int l, int r)
	{
		if(dataContainer.ZukanCardList[l].rarity == dataContainer.ZukanCardList[r].rarity)
			return CardIdSort(l, r);
		else
		{
			if(MyPageData.m_BinderSortDir == 0)
				return dataContainer.ZukanCardList[l].rarity - dataContainer.ZukanCardList[r].rarity;
			else
				return dataContainer.ZukanCardList[r].rarity - dataContainer.ZukanCardList[l].rarity;
		}
	}

	/// <summary>
	/// Same pattern as the comparators after it: compare one field and, when equal, defer to
	/// RareSort.
	/// </summary>
	int LevelSort(int l, int r)
	{
		if(dataContainer.ZukanCardList[l].max_level == dataContainer.ZukanCardList[r].max_level)
			return RareSort(l, r);
		else
		{
			if(MyPageData.m_BinderSortDir == 0)
				return dataContainer.ZukanCardList[l].max_level - dataContainer.ZukanCardList[r].max_level;
			else
				return dataContainer.ZukanCardList[r].max_level - dataContainer.ZukanCardList[l].max_level;
		}
	}

	int ElementSort(int l, int r)
	{
		if(dataContainer.ZukanCardList[l].elementType == dataContainer.ZukanCardList[r].elementType)
			return RareSort(l, r);
		else
		{
			if(MyPageData.m_BinderSortDir == 0)
				return dataContainer.ZukanCardList[l].elementType - dataContainer.ZukanCardList[r].elementType;
			else
				return dataContainer.ZukanCardList[r].elementType - dataContainer.ZukanCardList[l].elementType;
		}
	}

	int ArmySort(int l, int r)
	{
		if(dataContainer.ZukanCardList[l].army_type == dataContainer.ZukanCardList[r].army_type)
			return RareSort(l, r);
		else
		{
			if(MyPageData.m_BinderSortDir == 0)
				return dataContainer.ZukanCardList[l].army_type - dataContainer.ZukanCardList[r].army_type;
			else
				return dataContainer.ZukanCardList[r].army_type - dataContainer.ZukanCardList[l].army_type;
		}
	}

	int HPSort(int l, int r)
	{
		if (dataContainer.ZukanCardList[l].base_hp == dataContainer.ZukanCardList[r].base_hp)
			return RareSort(l, r);
		else
		{
			if (MyPageData.m_BinderSortDir == 0)
				return dataContainer.ZukanCardList[l].base_hp - dataContainer.ZukanCardList[r].base_hp;
			else
				return dataContainer.ZukanCardList[r].base_hp - dataContainer.ZukanCardList[l].base_hp;
		}
	}

	int AtkSort(int l, int r)
	{
		if (dataContainer.ZukanCardList[l].base_attack == dataContainer.ZukanCardList[r].base_attack)
			return RareSort(l, r);
		else
		{
			if(MyPageData.m_BinderSortDir == 0)
				return dataContainer.ZukanCardList[l].base_attack - dataContainer.ZukanCardList[r].base_attack;
			else
				return dataContainer.ZukanCardList[r].base_attack - dataContainer.ZukanCardList[l].base_attack;
		}
	}

	int DefSort(int l, int r)
	{
		if (dataContainer.ZukanCardList[l].base_defense == dataContainer.ZukanCardList[r].base_defense)
			return RareSort(l, r);
		else
		{
			if(MyPageData.m_BinderSortDir == 0)
				return dataContainer.ZukanCardList[l].base_defense - dataContainer.ZukanCardList[r].base_defense;
			else
				return dataContainer.ZukanCardList[r].base_defense - dataContainer.ZukanCardList[l].base_defense;
		}
	}

	int CriSort(int l, int r)
	{
		if(dataContainer.ZukanCardList[l].critical == dataContainer.ZukanCardList[r].critical)
			return RareSort(l, r);
		else
		{
			if(MyPageData.m_BinderSortDir == 0)
				return dataContainer.ZukanCardList[l].critical - dataContainer.ZukanCardList[r].critical;
			else
				return dataContainer.ZukanCardList[r].critical - dataContainer.ZukanCardList[l].critical;
		}
	}

	int EvoSort(int l, int r)
    {
        if (dataContainer.ZukanCardList[l].awake_max == dataContainer.ZukanCardList[r].awake_max)
            return RareSort(l, r);
        else
        {
            if (MyPageData.m_BinderSortDir == 0)
                return dataContainer.ZukanCardList[l].awake_max - dataContainer.ZukanCardList[r].awake_max;
            else
                return dataContainer.ZukanCardList[r].awake_max - dataContainer.ZukanCardList[l].awake_max;
        }
    }

	int SpSort(int l, int r)
	{
		if(dataContainer.ZukanCardList[l].sp == dataContainer.ZukanCardList[r].sp)
			return RareSort(l, r);
		else
		{
			if(MyPageData.m_BinderSortDir == 0)
				return dataContainer.ZukanCardList[l].sp - dataContainer.ZukanCardList[r].sp;
			else
				return dataContainer.ZukanCardList[r].sp - dataContainer.ZukanCardList[l].sp;
		}
	}

	/// <summary>
	/// True while any popup is open.
	/// </summary>
	bool PopupCheck()
	{
		if (PopupBase.PopupBaseTotal() > 0)
			return true;
		else
			return false;
	}

	//エミュレータ用の戻る処理
	public override bool Prev()
	{
		// Goes back only when no popup is open; returning true reports the back press as handled.
		if (!PopupCheck())
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyPageTransControl.Instance.Back();
			return true;
		}
		return false;
	}
}
