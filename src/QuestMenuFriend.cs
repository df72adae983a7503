/*
 * Shows a scrollable list of supporters the player can pick before a quest. Initialize fills the
 * supporter array from a value passed to SetParam, from the data container's cached list, or from
 * a server request, and IsInitializeEnd reports ready once that array exists. Begin sorts the
 * array by the saved sort type and direction, creates one node per supporter under the pivot,
 * fills the nodes and wires the sort and view-toggle buttons. The sort window's actions later
 * re-sort and refill the same nodes. End destroys the nodes so the next Begin rebuilds them.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestMenuFriend : MenuBaseSingleton<QuestMenuFriend>
{
	/// <summary>
	/// Vertical spacing between supporter nodes; node i sits at y = -146 * i, so the fourth node (i
	/// = 3) is at -438.
	/// </summary>
	private const float NodeHeight = 146f;

	[SerializeField]
	private Transform m_AreaParts;

	[SerializeField]
	private Transform m_Pivot;

	[SerializeField]
	private UISprite m_SortBar;

	[SerializeField]
	private global::OnClickCallAction m_SortButton;

	[SerializeField]
	private UIScrollView m_ScrollView;

	[SerializeField]
	private global::OnClickCallAction m_ChangeView;

	[SerializeField]
	private UILabel MyHelpMessage;

	/// <summary>
	/// Nodes created in NodeCreate and destroyed in End; re-sorting refills these same objects in
	/// place.
	/// </summary>
	private List<global::QuestSupporterNode> m_Items;

	private System.Action m_ReturnAction;

	/// <summary>
	/// 0 shows each node's stats and 1 its skills; the change-view button flips between the two.
	/// </summary>
	private int m_ViewMode;

	private global::LitJson.CalreTo.SupportUserListContainer[] m_SupportUserList;

	/// <summary>
	/// Set whenever the list is supplied or fetched; Begin then resets the scroll position once and
	/// clears the flag.
	/// </summary>
	private bool m_RePotision;

	public static global::QuestMenuFriend GetInstance()
	{
		return global::MenuBaseSingleton<global::QuestMenuFriend>.GetInstance("Prefabs/MyPage/Quest/SelectFriendMenu");
	}

	public override global::MenuManagerBase Manager
	{
		get
		{
			return global::QuestMenu.GetInstance();
		}
	}

	protected override void Awake()
	{
		base.Awake();
		m_Items = new List<global::QuestSupporterNode>();
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Keeps an existing array first, then reuses the data container's cached list, and asks the
	/// server only when neither exists. The request is asynchronous, so IsInitializeEnd stays false
	/// until the callback assigns the array.
	/// </summary>
	private void GetQuestSupportList()
	{
		if (m_SupportUserList != null)
		{
			return;
		}
		if (dataContainer.SupportUserList != null)
		{
			m_SupportUserList = dataContainer.SupportUserList;
			return;
		}
		// Declared as null before it is assigned so that the lambda can hand itself to
		// PopupError.GetHandler.
		System.Action get_quest_supporter = null;
		get_quest_supporter = delegate
		{
			global::WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetQuestSupporterList(delegate(global::CalreTo.SummonRoad.GetQuestSupporterListResponse getQuestSupporterListRes)
			{
				dataContainer.Cm.finish();
				UnityEngine.Debug.Log("GetQuestSupporterList Complete.\n");
				// Null entries are dropped before the list is stored and cached, so the comparers
				// and NodeDataLoad receive no null supporters.
				getQuestSupporterListRes.SupportUserList.RemoveAll((global::LitJson.CalreTo.SupportUserListContainer x) => (x == null) ? true : false);
				dataContainer.SupportUserList = getQuestSupporterListRes.SupportUserList.ToArray();
				m_SupportUserList = dataContainer.SupportUserList;
				m_RePotision = true;
			}, global::PopupError.GetHandler(get_quest_supporter)));
		};
		get_quest_supporter();
	}

	public System.Action GetReturnAction()
	{
		return m_ReturnAction;
	}

	/// <summary>
	/// A null support_user_list clears the held array, so the next Initialize takes the cached or
	/// fetched list; passing an array makes Initialize keep it as is.
	/// </summary>
	public void SetParam(System.Action return_action, global::LitJson.CalreTo.SupportUserListContainer[] support_user_list = null)
	{
		m_ReturnAction = return_action;
		m_RePotision = true;
		m_SupportUserList = support_user_list;
	}

	public override void Initialize()
	{
		GetQuestSupportList();
	}

	public override bool IsInitializeEnd()
	{
		return m_SupportUserList != null;
	}

	public override void Begin()
	{
		base.gameObject.SetActive(true);
		global::MenuFrame.SetTitlePlate(global::MenuFrame.TitlePlateType.Support);
		global::WaitIcon.Stop();
		m_SortButton.m_Action = delegate
		{
			global::CommonAudio.PlaySE(global::CommonAudio.SE.NOMAL_TAP);
			SortAction();
		};
		global::MenuStatusBar.GetInstance().SetReturnBar(m_ReturnAction);
		m_ChangeView.m_Action = delegate
		{
			global::CommonAudio.PlaySE(global::CommonAudio.SE.NOMAL_TAP);
			m_ViewMode = ((m_ViewMode == 0) ? 1 : 0);
			SetMode(m_ViewMode);
		};
		// Sorting has to come before node filling, because NodeDataLoad binds node i to whatever
		// element sits at index i at that moment.
		ListSort();
		SetSortBarTitle();
		NodeCreate();
		NodeDataLoad();
		SetMode(0);
		// While the quest tutorial is unfinished, the tutorial is advanced and the first supporter
		// in the sorted order is preselected.
		bool flag = global::MyPageTutorialData.Get(global::MyPageTutorialData.TutorialType.Quest);
		if (!flag)
		{
			global::MyPageTutorialManager.Forward(global::MyPageTutorialManager.Type.Quest);
			dataContainer.SupportUser = m_SupportUserList[0];
		}
		if (m_RePotision)
		{
			m_ScrollView.ResetPosition();
			m_RePotision = false;
		}
		MyHelpMessage.text = dataContainer.MyHelpMessageContainer.Partner;
	}

	/// <summary>
	/// NodeCreate appends rather than replaces, so without this cleanup each Begin would add
	/// another full set of nodes.
	/// </summary>
	public override void End()
	{
		for (int i = 0; i < m_Items.Count; i++)
		{
			Object.Destroy(m_Items[i].gameObject);
			m_Items[i] = null;
		}
		m_Items.Clear();
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Going back is refused, and false returned, while an alert window or any popup is open.
	/// Otherwise the cancel sound plays and the return action from SetParam runs, or the previous
	/// screen is restored when none was given.
	/// </summary>
	public override bool Prev()
	{
		if (global::QuestMenu.GetInstance().IsOpenAlretMessageWindow())
		{
			return false;
		}
		if (global::PopupBase.PopupBaseTotal() > 0)
		{
			return false;
		}
		global::CommonAudio.PlaySE(global::CommonAudio.SE.CANCEL);
		if (m_ReturnAction != null)
		{
			m_ReturnAction();
		}
		else
		{
			global::MyPageTransControl.Instance.Back();
		}
		return true;
	}

	/// <summary>
	/// Binds each node to the supporter at the same index, stopping at the shorter of the node list
	/// and the array. For each node it builds click handlers, GvG stat bonuses and killer-icon
	/// flags, then places it in a single column.
	/// </summary>
	private void NodeDataLoad()
	{
		for (int i = 0; i < m_Items.Count && i < m_SupportUserList.Length; i++)
		{
			// Declared inside the loop body, so each closure below captures its own supporter
			// rather than the last one.
			global::LitJson.CalreTo.SupportUserListContainer supporter = m_SupportUserList[i];
			// Selecting a node stores the supporter and opens the confirmation screen for the
			// current quest type; any type not named here goes to QuestConfirmationMenu.
			System.Action node_click = delegate
			{
				dataContainer.SupportUser = supporter;
				if (dataContainer.QuestTypeID == dataContainer.QuestType.Story)
				{
					global::MyPageTransControl.Instance.Trans("StartStoryQuestMenu");
				}
				else if (dataContainer.QuestTypeID == dataContainer.QuestType.Round1)
				{
					global::MyPageTransControl.Instance.Trans("StartRound1Menu");
				}
				else if (dataContainer.QuestTypeID == dataContainer.QuestType.MiniStory)
				{
					global::MyPageTransControl.Instance.Trans("StartMiniStoryQuestMenu");
				}
				else if (dataContainer.QuestTypeID == dataContainer.QuestType.GVG)
				{
					global::MyPageTransControl.Instance.Trans("QuestGvGConfirmationMenu");
				}
				else
				{
					global::MyPageTransControl.Instance.Trans("QuestConfirmationMenu");
				}
			};
			// Tapping the face opens the supporter's unit status screen, and that screen's back
			// action returns here.
			System.Action face_click = delegate
			{
				global::MyPageTransControl.Instance.Trans("UnitStatusParam", new global::MyPageTransControl.UNIT_STATUS_INFO(0, supporter.user_id, delegate
				{
					global::MyPageTransControl.Instance.Back();
				}));
			};
			global::QuestSupporterNode.Param param = new global::QuestSupporterNode.Param();
			// In GvG, a supporter whose element matches the boosted element gets a positive bonus,
			// and one matching the weakened element gets a negative bonus, each truncated toward
			// zero. Example: last_hp 1005 at a percent of 0.1 gives +100 or -100. If both elements
			// match, the negative block runs last and overwrites the positive one.
			if (dataContainer.QuestTypeID == dataContainer.QuestType.GVG)
			{
				if (supporter.elementType == dataContainer.up_unit_element)
				{
					param.m_BonusHp = (int)((float)supporter.last_hp * dataContainer.up_unit_percent);
					param.m_BonusAtk = (int)((float)supporter.last_atk * dataContainer.up_unit_percent);
					param.m_BonusDef = (int)((float)supporter.last_def * dataContainer.up_unit_percent);
				}
				if (supporter.elementType == dataContainer.down_unit_element)
				{
					param.m_BonusHp = -(int)((float)supporter.last_hp * dataContainer.down_unit_percent);
					param.m_BonusAtk = -(int)((float)supporter.last_atk * dataContainer.down_unit_percent);
					param.m_BonusDef = -(int)((float)supporter.last_def * dataContainer.down_unit_percent);
				}
			}
			param.m_NodeClick = node_click;
			param.m_FaceClick = face_click;
			// Raid and Musou quests both set the raid-killer flag; only Story sets the
			// story-killer flag.
			if (dataContainer.QuestTypeID == dataContainer.QuestType.RaidMain)
			{
				param.m_IsRaidKiller = IsRaidKillerIcon(supporter.leader_card_id);
			}
			if (dataContainer.QuestTypeID == dataContainer.QuestType.Musou)
			{
				param.m_IsRaidKiller = IsMusouKillerIcon(supporter.leader_card_id);
			}
			if (dataContainer.QuestTypeID == dataContainer.QuestType.Story)
			{
				param.m_IsStoryKiller = IsStoryKillerIcon(supporter.leader_card_id);
			}
			param.m_Type = supporter.is_npc;
			global::QuestSupporterNode questSupporterNode = m_Items[i];
			questSupporterNode.gameObject.SetActive(true);
			questSupporterNode.Set(supporter, param);
			questSupporterNode.transform.localPosition = new Vector3(0f, (float)i * -NodeHeight, 0f);
		}
	}

	/// <summary>
	/// Adds one node per supporter; does nothing when the array is null, which leaves NodeDataLoad
	/// with no nodes to fill.
	/// </summary>
	private void NodeCreate()
	{
		if (m_SupportUserList == null)
		{
			return;
		}
		for (int i = 0; i < m_SupportUserList.Length; i++)
		{
			global::QuestSupporterNode instance = global::QuestSupporterNode.GetInstance(m_Pivot);
			m_Items.Add(instance);
		}
	}

	/// <summary>
	/// Returns false when there is no raid info; otherwise the raid info decides by leader card id.
	/// </summary>
	private bool IsRaidKillerIcon(int card_id)
	{
		if (dataContainer.CommonRaidInfo == null)
		{
			return false;
		}
		return dataContainer.CommonRaidInfo.IsKillerUnit(card_id);
	}

	/// <summary>
	/// Returns false when there is no Musou info, when the current Musou type is Period, or when
	/// the quest type is not Musou; only past all three checks does the Musou info decide.
	/// </summary>
	private bool IsMusouKillerIcon(int card_id)
	{
		if (dataContainer.MusouInfo == null)
		{
			return false;
		}
		if (dataContainer.CurrentMusouType == (int)MusouType.Period)
		{
			return false;
		}
		if (dataContainer.QuestTypeID != dataContainer.QuestType.Musou)
		{
			return false;
		}
		return dataContainer.MusouInfo.IsKillerUnit(card_id);
	}

	/// <summary>
	/// Returns true only when the story info lists the card id among its sp_card_ids; a missing
	/// info or a missing list gives false.
	/// </summary>
	private bool IsStoryKillerIcon(int card_id)
	{
		if (dataContainer.CommonStoryInfo == null)
		{
			return false;
		}
		if (dataContainer.CommonStoryInfo.sp_card_ids == null)
		{
			return false;
		}
		return System.Array.Exists(dataContainer.CommonStoryInfo.sp_card_ids, (int x) => x == card_id);
	}

	/// <summary>
	/// 0 switches every node to its stat view; any other value switches every node to its skill
	/// view.
	/// </summary>
	private void SetMode(int view_mode)
	{
		if (view_mode == 0)
		{
			m_Items.ForEach(delegate(global::QuestSupporterNode x)
			{
				x.ActiveViewParam();
			});
		}
		else
		{
			m_Items.ForEach(delegate(global::QuestSupporterNode x)
			{
				x.ActiveViewSkill();
			});
		}
	}

	/// <summary>
	/// Opens the sort window with ten choices, and each label in text_list pairs with the action at
	/// the same index. The first five actions pass direction 1 and the last five pass direction 0,
	/// each group over types 4, 5, 6, 15 and 0. The saved type and direction are passed along with
	/// them.
	/// </summary>
	public void SortAction()
	{
		System.Action[] action_list = new System.Action[10]
		{
			delegate
			{
				ListReload(4, 1);
			},
			delegate
			{
				ListReload(5, 1);
			},
			delegate
			{
				ListReload(6, 1);
			},
			delegate
			{
				ListReload(15, 1);
			},
			delegate
			{
				ListReload(0, 1);
			},
			delegate
			{
				ListReload(4, 0);
			},
			delegate
			{
				ListReload(5, 0);
			},
			delegate
			{
				ListReload(6, 0);
			},
			delegate
			{
				ListReload(15, 0);
			},
			delegate
			{
				ListReload(0, 0);
			}
		};
		string[] text_list = new string[10] { "HPの高い順", "ATKの高い順", "DEFの高い順", "ランクの高い順", "レアリティの高い順", "HPの低い順", "ATKの低い順", "DEFの低い順", "ランクの低い順", "レアリティの低い順" };
		global::CardSortWindow.Open(global::MyPageData.m_SupporterSortType, global::MyPageData.m_SupporterSortDir, action_list, text_list);
	}

	/// <summary>
	/// Saves the chosen type and direction, re-sorts, refills the existing nodes without recreating
	/// them because the supporter count is unchanged, then closes the window.
	/// </summary>
	private void ListReload(int sort_type, int sort_mode)
	{
		global::MyPageData.m_SupporterSortType = sort_type;
		global::MyPageData.m_SupporterSortDir = sort_mode;
		dataContainer.save();
		global::CommonAudio.PlaySE(global::CommonAudio.SE.NOMAL_TAP);
		ListSort();
		SetSortBarTitle();
		NodeDataLoad();
		global::CardSortWindow.Close();
	}

	/// <summary>
	/// Picks the sort bar sprite from the saved type and direction. Types 2, 3 and 10 ignore
	/// direction, types 1 and 15 share a sprite, and any type not listed keeps the previous sprite.
	/// MakePixelPerfect then resizes the bar to fit the new sprite.
	/// </summary>
	private void SetSortBarTitle()
	{
		switch (global::MyPageData.m_SupporterSortType)
		{
		case 0:
			if (global::MyPageData.m_SupporterSortDir == 0)
			{
				m_SortBar.spriteName = "tx_c_search_rale2";
			}
			else
			{
				m_SortBar.spriteName = "tx_c_search_rale1";
			}
			break;
		case 1:
		case 15:
			if (global::MyPageData.m_SupporterSortDir == 0)
			{
				m_SortBar.spriteName = "tx_c_search_rank2";
			}
			else
			{
				m_SortBar.spriteName = "tx_c_search_rank1";
			}
			break;
		case 2:
			m_SortBar.spriteName = "tx_c_search_zokusei";
			break;
		case 3:
			m_SortBar.spriteName = "tx_c_search_heisyu";
			break;
		case 4:
			if (global::MyPageData.m_SupporterSortDir == 0)
			{
				m_SortBar.spriteName = "tx_c_search_hp2";
			}
			else
			{
				m_SortBar.spriteName = "tx_c_search_hp1";
			}
			break;
		case 5:
			if (global::MyPageData.m_SupporterSortDir == 0)
			{
				m_SortBar.spriteName = "tx_c_search_atk2";
			}
			else
			{
				m_SortBar.spriteName = "tx_c_search_atk1";
			}
			break;
		case 6:
			if (global::MyPageData.m_SupporterSortDir == 0)
			{
				m_SortBar.spriteName = "tx_c_search_def2";
			}
			else
			{
				m_SortBar.spriteName = "tx_c_search_def1";
			}
			break;
		case 7:
			if (global::MyPageData.m_SupporterSortDir == 0)
			{
				m_SortBar.spriteName = "tx_c_search_cri2";
			}
			else
			{
				m_SortBar.spriteName = "tx_c_search_cri1";
			}
			break;
		case 8:
			if (global::MyPageData.m_SupporterSortDir == 0)
			{
				m_SortBar.spriteName = "tx_c_search_hani2";
			}
			else
			{
				m_SortBar.spriteName = "tx_c_search_hani1";
			}
			break;
		case 9:
			if (global::MyPageData.m_SupporterSortDir == 0)
			{
				m_SortBar.spriteName = "tx_c_search_sokudo2";
			}
			else
			{
				m_SortBar.spriteName = "tx_c_search_sokudo1";
			}
			break;
		case 10:
			m_SortBar.spriteName = "tx_c_search_kakuseisuu";
			break;
		case 11:
			if (global::MyPageData.m_SupporterSortDir == 0)
			{
				m_SortBar.spriteName = "tx_c_search_sp2";
			}
			else
			{
				m_SortBar.spriteName = "tx_c_search_sp1";
			}
			break;
		}
		m_SortBar.MakePixelPerfect();
	}

	/// <summary>
	/// Sorts the array in place by the saved type; only types 0, 1, 15, 4, 5 and 6 have a comparer,
	/// and any other type leaves the current order.
	/// </summary>
	private void ListSort()
	{
		switch (global::MyPageData.m_SupporterSortType)
		{
		case 0:
			System.Array.Sort(m_SupportUserList, RaritySort);
			break;
		case 1:
		case 15:
			System.Array.Sort(m_SupportUserList, RankSort);
			break;
		case 4:
			System.Array.Sort(m_SupportUserList, HPSort);
			break;
		case 5:
			System.Array.Sort(m_SupportUserList, AtkSort);
			break;
		case 6:
			System.Array.Sort(m_SupportUserList, DefSort);
			break;
		}
	}

	/// <summary>
	/// Final tie-break by leader card id. Direction 0 returns l minus r, giving ascending order;
	/// any other direction reverses the order.
	/// </summary>
	private int CardIdSort(global::LitJson.CalreTo.SupportUserListContainer l, global::LitJson.CalreTo.SupportUserListContainer r)
	{
		if (global::MyPageData.m_SupporterSortDir == 0)
		{
			return l.leader_card_id - r.leader_card_id;
		}
		return r.leader_card_id - l.leader_card_id;
	}

	/// <summary>
	/// Orders by rarity and falls back to card id on a tie. Example with direction 1: rarities 5
	/// and 3 give 3 - 5 = -2, so the rarity 5 entry comes first.
	/// </summary>
	private int RaritySort(global::LitJson.CalreTo.SupportUserListContainer l, global::LitJson.CalreTo.SupportUserListContainer r)
	{
		if (l.rarity == r.rarity)
		{
			return CardIdSort(l, r);
		}
		if (global::MyPageData.m_SupporterSortDir == 0)
		{
			return l.rarity - r.rarity;
		}
		return r.rarity - l.rarity;
	}

	/// <summary>
	/// Orders by rank and falls back to card id on a tie; the HP, attack and defence comparers fall
	/// back to this one.
	/// </summary>
	private int RankSort(global::LitJson.CalreTo.SupportUserListContainer l, global::LitJson.CalreTo.SupportUserListContainer r)
	{
		if (l.rank == r.rank)
		{
			return CardIdSort(l, r);
		}
		if (global::MyPageData.m_SupporterSortDir == 0)
		{
			return l.rank - r.rank;
		}
		return r.rank - l.rank;
	}

	/// <summary>
	/// The HP, attack and defence comparers share one pattern: compare the stat according to the
	/// direction and, on a tie, defer to RankSort and then to card id. Example with direction 0:
	/// equal HP of 5000 with ranks 40 and 30 puts the rank 30 entry first.
	/// </summary>
	private int HPSort(global::LitJson.CalreTo.SupportUserListContainer l, global::LitJson.CalreTo.SupportUserListContainer r)
	{
		if (l.card_hp == r.card_hp)
		{
			return RankSort(l, r);
		}
		if (global::MyPageData.m_SupporterSortDir == 0)
		{
			return l.card_hp - r.card_hp;
		}
		return r.card_hp - l.card_hp;
	}

	private int AtkSort(global::LitJson.CalreTo.SupportUserListContainer l, global::LitJson.CalreTo.SupportUserListContainer r)
	{
		if (l.card_atk == r.card_atk)
		{
			return RankSort(l, r);
		}
		if (global::MyPageData.m_SupporterSortDir == 0)
		{
			return l.card_atk - r.card_atk;
		}
		return r.card_atk - l.card_atk;
	}

	private int DefSort(global::LitJson.CalreTo.SupportUserListContainer l, global::LitJson.CalreTo.SupportUserListContainer r)
	{
		if (l.card_def == r.card_def)
		{
			return RankSort(l, r);
		}
		if (global::MyPageData.m_SupporterSortDir == 0)
		{
			return l.card_def - r.card_def;
		}
		return r.card_def - l.card_def;
	}
}
