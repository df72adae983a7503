/*
 * Shows the player's unit cards as a scrolling list for picking equipment slots, reusing a fixed
 * pool of node widgets. Reset filters the card indices by the stored army and element masks, sorts
 * them by the stored sort type, sizes the scroll collider and places the first rows. After that,
 * Update runs every frame: it frees nodes whose rows have scrolled far out of view and fills the
 * visible rows from the pool. The sort window path in CardListSortAction writes new settings into
 * MyPageData, saves them and calls Reset again.
 */
using System;
using System.Collections.Generic;
using LitJson.CalreTo;
using UnityEngine;

public class UnitListForEquip : MonoBehaviour
{
	public enum Mode
	{
		User,
		UserEject,
		UserSelect
	}

	/// <summary>
	/// Set by Reset; Update only does work for the three defined modes.
	/// </summary>
	private UnitListForEquip.Mode m_Mode;

	[SerializeField]
	private UILabel m_Num;

	[SerializeField]
	private UIPanel m_UserListPanel;

	[SerializeField]
	private UIScrollView m_UserListScrollView;

	[SerializeField]
	private BoxCollider m_UserListScrollCollider;

	[SerializeField]
	private UIWidget m_UserListCollider;

	[SerializeField]
	private UISlider m_Slider;

	[SerializeField]
	private OnClickCallAction m_SortButton;

	[SerializeField]
	private UILabel m_InfoValue;

	private const int ViewNodeCount = 20;

	/// <summary>
	/// Filtered and sorted indices into dataContainer.UserCardList. Row i of the list shows
	/// UserCardList[m_LocalUserCardListIndex[i]].
	/// </summary>
	private int[] m_LocalUserCardListIndex;

	private const int NodeHeight = 146;

	private Action<long> m_UserNodeFrameClick;

	private Action<long> m_UserNodeFaceClick;

	private Action<long> m_UserNodeFacebackClick;

	/// <summary>
	/// Pool of node widgets, filled up to 20 by Reset and never shrunk.
	/// </summary>
	private List<BadgeUserNode> m_UserNodeList = new List<BadgeUserNode>();

	/// <summary>
	/// Runs parallel to m_UserNodeList: entry i is the list row that node i shows, or -1 when that
	/// node is free.
	/// </summary>
	private List<int> m_UserNodeIndexList = new List<int>();

	/// <summary>
	/// Filled in Awake and looked up by the keys "TotalNum", "SortTypeImage" and "IsFiltering".
	/// </summary>
	private Dictionary<string, UISprite> m_Sprites;

	/// <summary>
	/// Loads the prefab from Resources and instantiates it. SetParent with false keeps the prefab's
	/// local transform under the new parent.
	/// </summary>
	public static UnitListForEquip GetInstance(Transform parent = null)
	{
		UnitListForEquip original = Resources.Load<UnitListForEquip>("Prefabs/MyPage/Other/UnitListForEquip");
		UnitListForEquip unitListForEquip = UnityEngine.Object.Instantiate(original, Vector3.zero, Quaternion.identity) as UnitListForEquip;
		if (parent != null)
		{
			unitListForEquip.transform.SetParent(parent, false);
		}
		return unitListForEquip;
	}

	/// <summary>
	/// Rebuilds the whole list. Callers must go through here before the list shows anything,
	/// because Awake leaves the object inactive and every index array is built here.
	/// </summary>
	public void Reset(UnitListForEquip.Mode mode, Action<long> frame_click = null, Action<long> face_click = null, Action<long> faceback_click = null, Action sort = null)
	{
		base.gameObject.SetActive(true);
		this.m_Mode = mode;
		switch (this.m_Mode)
		{
		case UnitListForEquip.Mode.User:
			this.ObjectLeft();
			this.m_InfoValue.text = "ユニットの装備一覧です。ユニットの装備スロットを選択して下さい。";
			break;
		case UnitListForEquip.Mode.UserEject:
			this.ObjectLeft();
			this.m_InfoValue.text = "取り外すアーティファクトを選択して下さい。";
			break;
		case UnitListForEquip.Mode.UserSelect:
			this.ObjectCenter();
			this.m_InfoValue.text = "ユニットの装備スロットを選択して下さい。";
			break;
		}
		this.m_SortButton.m_Action = sort;
		this.m_UserListPanel.gameObject.SetActive(true);
		this.m_UserListScrollCollider.gameObject.SetActive(true);
		List<int> list = new List<int>();
		for (int i = 0; i < dataContainer.UserCardList.Length; i++)
		{
			list.Add(i);
		}
		// Drops a card when its bit is missing from either mask. For example, army_type 2 tests
		// bit 1<<2 = 4 of the army filter, so the card survives only if that bit is set.
		list.RemoveAll((int x) => (1 << dataContainer.UserCardList[x].army_type & (int)MyPageData.m_UserCardListArmyFilter) == 0 || (1 << dataContainer.UserCardList[x].elementType & (int)MyPageData.m_UserCardListElementFilter) == 0);
		this.m_LocalUserCardListIndex = list.ToArray();
		// Replaces an unsupported stored sort type with 24 before sorting and titling.
		MyPageData.m_UserCardListSortType = this.CheckSortSetting(MyPageData.m_UserCardListSortType);
		this.CardListSort();
		this.CardListSetSortBarTitle();
		// Tops the pool up to 20 nodes, adding a -1 entry for each so the two lists stay the same
		// length.
		for (int j = this.m_UserNodeList.Count; j < 20; j++)
		{
			BadgeUserNode instance = BadgeUserNode.GetInstance(this.m_UserListPanel.transform);
			this.m_UserNodeList.Add(instance);
			this.m_UserNodeIndexList.Add(-1);
		}
		this.m_UserNodeList.ForEach(delegate(BadgeUserNode x)
		{
			if (x != null)
			{
				x.gameObject.SetActive(false);
			}
		});
		// Marks every node free, so the first update below places rows from scratch.
		for (int k = 0; k < this.m_UserNodeIndexList.Count; k++)
		{
			this.m_UserNodeIndexList[k] = -1;
		}
		this.m_UserNodeFrameClick = frame_click;
		this.m_UserNodeFaceClick = face_click;
		this.m_UserNodeFacebackClick = faceback_click;
		int num = this.m_LocalUserCardListIndex.Length;
		// The collider covers every row. With 3 rows, height is 438 and its centre is at -438/2 +
		// 73 = -146, which is the middle row's y. Row 0 is centred at 0, so its top edge sits at
		// 73.
		this.m_UserListCollider.height = 146 * num;
		float y = (float)(-this.m_UserListCollider.height / 2 + 73);
		this.m_UserListCollider.transform.localPosition = new Vector3(0f, y, 0f);
		this.m_Num.text = string.Format("{0}/{1}", num, dataContainer.UnitMax);
		this.m_Slider.ForceUpdate();
		// Only User mode scrolls the view back to the top. The other modes keep the current scroll
		// offset.
		if (this.m_Mode == UnitListForEquip.Mode.User)
		{
			this.m_UserListScrollView.UpdatePosition();
			this.m_UserListScrollView.ResetPosition();
		}
		// Releases out-of-range nodes before filling the visible rows, so enough pool entries are
		// free.
		this.ActiveUpdateUserNode();
		this.ViewUpdateUserNode();
	}

	/// <summary>
	/// Works out the first visible row from the panel's y scroll offset and asks SetUserNode for
	/// that row and the six after it. The int cast applies before the division by 146. For example,
	/// y = 730 gives (730 - 438) / 146 = 2, so rows 2 to 8 are requested.
	/// </summary>
	private void ViewUpdateUserNode()
	{
		int num = (int)(this.m_UserListPanel.transform.localPosition.y - 438f) / 146;
		num = Math.Max(num, 0);
		num = Math.Min(num, dataContainer.UserCardList.Length - 1);
		for (int i = 0; i < 7; i++)
		{
			int num2 = num + i;
			// Rows past the filtered list are skipped, so a short list fills fewer nodes.
			if (num2 < this.m_LocalUserCardListIndex.Length)
			{
				this.SetUserNode(num2, this.m_UserNodeFrameClick, this.m_UserNodeFaceClick, null);
			}
		}
	}

	/// <summary>
	/// Frees each node whose row is more than 7 rows from the first visible row, has no row, or is
	/// not below UserCardList.Length. A freed node is hidden and its slot reset to -1, so
	/// GetUnusedUserNodeIndex can hand it out again.
	/// </summary>
	private void ActiveUpdateUserNode()
	{
		if (dataContainer.UserCardList == null)
		{
			return;
		}
		int num = (int)(this.m_UserListPanel.transform.localPosition.y - 438f) / 146;
		num = Math.Max(num, 0);
		num = Math.Min(num, dataContainer.UserCardList.Length - 1);
		for (int i = 0; i < this.m_UserNodeIndexList.Count; i++)
		{
			if (this.m_UserNodeIndexList[i] >= dataContainer.UserCardList.Length || this.m_UserNodeIndexList[i] > num + 7 || this.m_UserNodeIndexList[i] < num - 7 || this.m_UserNodeIndexList[i] == -1)
			{
				this.m_UserNodeIndexList[i] = -1;
				this.m_UserNodeList[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Returns the first pool slot marked -1, or -1 when all slots are in use. In that case
	/// SetUserNode places nothing.
	/// </summary>
	private int GetUnusedUserNodeIndex()
	{
		for (int i = 0; i < this.m_UserNodeIndexList.Count; i++)
		{
			if (this.m_UserNodeIndexList[i] == -1)
			{
				if (i < this.m_UserNodeList.Count)
				{
					return i;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Shows one list row on a free pool node. It exits when the card list is missing, the row is
	/// out of range, or the row is already shown, so repeated calls every frame do not duplicate
	/// nodes.
	/// </summary>
	private void SetUserNode(int index, Action<long> frame_click = null, Action<long> face_click = null, Action<long> faceback_click = null)
	{
		if (dataContainer.UserCardList == null)
		{
			return;
		}
		if (index < 0)
		{
			return;
		}
		if (index >= this.m_LocalUserCardListIndex.Length)
		{
			return;
		}
		if (this.m_UserNodeIndexList.Exists((int x) => x == index))
		{
			return;
		}
		int unusedUserNodeIndex = this.GetUnusedUserNodeIndex();
		if (unusedUserNodeIndex == -1)
		{
			return;
		}
		float y = (float)-(float)146;
		UserDetailCardContainer userDetailCardContainer = dataContainer.UserCardList[this.m_LocalUserCardListIndex[index]];
		this.m_UserNodeIndexList[unusedUserNodeIndex] = index;
		BadgeUserNode badgeUserNode = this.m_UserNodeList[unusedUserNodeIndex];
		badgeUserNode.gameObject.SetActive(true);
		// Rows stack downward at 146 units each. Row 3, for example, sits at y = -438.
		badgeUserNode.transform.localPosition = new Vector3(0f, y * (float)index, 0f);
		// Only the frame click reaches the node. The face click passed in from ViewUpdateUserNode
		// is not forwarded here.
		badgeUserNode.Set(userDetailCardContainer, null, frame_click);
	}

	/// <summary>
	/// Collects the child sprites before hiding the object. The dictionary is then ready when Reset
	/// calls ObjectLeft or ObjectCenter.
	/// </summary>
	private void Awake()
	{
		this.m_Sprites = MyPageUtility.ListupComponent<UISprite>(base.gameObject, false);
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Reruns the release-then-fill pass every frame, so nodes follow the scroll position without
	/// scroll events.
	/// </summary>
	private void Update()
	{
		if (this.m_Mode == UnitListForEquip.Mode.User || this.m_Mode == UnitListForEquip.Mode.UserEject || this.m_Mode == UnitListForEquip.Mode.UserSelect)
		{
			this.ActiveUpdateUserNode();
			this.ViewUpdateUserNode();
		}
	}

	/// <summary>
	/// Centred layout for UserSelect. Each element sits 81 units right of its ObjectLeft position.
	/// Only x changes, because the panel's y is the scroll offset that the node updates read.
	/// </summary>
	private void ObjectCenter()
	{
		Vector3 localPosition = this.m_Sprites["TotalNum"].transform.localPosition;
		localPosition.x = -302f;
		this.m_Sprites["TotalNum"].transform.localPosition = localPosition;
		Vector3 localPosition2 = this.m_Slider.transform.localPosition;
		localPosition2.x = 403f;
		this.m_Slider.transform.localPosition = localPosition2;
		Vector3 localPosition3 = this.m_UserListPanel.transform.localPosition;
		localPosition3.x = 0f;
		this.m_UserListPanel.transform.localPosition = localPosition3;
		this.m_InfoValue.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Left-shifted layout for User and UserEject. It is the mirror of ObjectCenter, with the
	/// panel's y kept for the same reason.
	/// </summary>
	private void ObjectLeft()
	{
		Vector3 localPosition = this.m_Sprites["TotalNum"].transform.localPosition;
		localPosition.x = -383f;
		this.m_Sprites["TotalNum"].transform.localPosition = localPosition;
		Vector3 localPosition2 = this.m_Slider.transform.localPosition;
		localPosition2.x = 322f;
		this.m_Slider.transform.localPosition = localPosition2;
		Vector3 localPosition3 = this.m_UserListPanel.transform.localPosition;
		localPosition3.x = -81f;
		this.m_UserListPanel.transform.localPosition = localPosition3;
		this.m_InfoValue.transform.localPosition = new Vector3(-67f, -1f, 0f);
	}

	/// <summary>
	/// Opens the sort and filter window with the current settings. On confirm the callback saves
	/// the new settings, rebuilds the list with the callbacks and sort action already stored, and
	/// closes the window.
	/// </summary>
	public void CardListSortAction()
	{
		UnitGroupingWindow.SortParam sortParam = default(UnitGroupingWindow.SortParam);
		sortParam.m_Army = MyPageData.m_UserCardListArmyFilter;
		sortParam.m_Element = MyPageData.m_UserCardListElementFilter;
		sortParam.m_Type = MyPageData.m_UserCardListSortType;
		sortParam.m_Mode = MyPageData.m_UserCardListSortDir;
		Action<UnitGroupingWindow.SortParam> decideCallback = delegate(UnitGroupingWindow.SortParam x)
		{
			MyPageData.m_UserCardListArmyFilter = x.m_Army;
			MyPageData.m_UserCardListElementFilter = x.m_Element;
			MyPageData.m_UserCardListSortType = x.m_Type;
			MyPageData.m_UserCardListSortDir = x.m_Mode;
			dataContainer.save();
			this.Reset(this.m_Mode, this.m_UserNodeFrameClick, this.m_UserNodeFaceClick, this.m_UserNodeFacebackClick, this.m_SortButton.m_Action);
			this.CardListSetSortBarTitle();
			UnitGroupingWindow.Close();
		};
		UnitGroupingWindow.Open(sortParam, decideCallback);
	}

	/// <summary>
	/// Chooses the sort label sprite from the sort type and direction. A sort type not listed keeps
	/// the previous sprite name. The filter badge shows unless both filters are All.
	/// </summary>
	private void CardListSetSortBarTitle()
	{
		UISprite uISprite;
		if (!this.m_Sprites.TryGetValue("SortTypeImage", out uISprite))
		{
			return;
		}
		switch (MyPageData.m_UserCardListSortType)
		{
		case 0:
			if (MyPageData.m_UserCardListSortDir == 0)
			{
				uISprite.spriteName = "tx_c_search_rale2";
			}
			else
			{
				uISprite.spriteName = "tx_c_search_rale1";
			}
			break;
		case 1:
			if (MyPageData.m_UserCardListSortDir == 0)
			{
				uISprite.spriteName = "tx_c_search_lv2";
			}
			else
			{
				uISprite.spriteName = "tx_c_search_lv1";
			}
			break;
		case 4:
			if (MyPageData.m_UserCardListSortDir == 0)
			{
				uISprite.spriteName = "tx_c_search_hp2";
			}
			else
			{
				uISprite.spriteName = "tx_c_search_hp1";
			}
			break;
		case 5:
			if (MyPageData.m_UserCardListSortDir == 0)
			{
				uISprite.spriteName = "tx_c_search_atk2";
			}
			else
			{
				uISprite.spriteName = "tx_c_search_atk1";
			}
			break;
		case 6:
			if (MyPageData.m_UserCardListSortDir == 0)
			{
				uISprite.spriteName = "tx_c_search_def2";
			}
			else
			{
				uISprite.spriteName = "tx_c_search_def1";
			}
			break;
		case 7:
			if (MyPageData.m_UserCardListSortDir == 0)
			{
				uISprite.spriteName = "tx_c_search_cri2";
			}
			else
			{
				uISprite.spriteName = "tx_c_search_cri1";
			}
			break;
		case 9:
			if (MyPageData.m_UserCardListSortDir == 0)
			{
				uISprite.spriteName = "tx_c_search_sokudo1";
			}
			else
			{
				uISprite.spriteName = "tx_c_search_sokudo2";
			}
			break;
		case 10:
			if (MyPageData.m_UserCardListSortDir == 0)
			{
				uISprite.spriteName = "tx_c_search_kakuseisuu2";
			}
			else
			{
				uISprite.spriteName = "tx_c_search_kakuseisuu1";
			}
			break;
		case 11:
			if (MyPageData.m_UserCardListSortDir == 0)
			{
				uISprite.spriteName = "tx_c_search_sp2";
			}
			else
			{
				uISprite.spriteName = "tx_c_search_sp1";
			}
			break;
		case 24:
			if (MyPageData.m_UserCardListSortDir == 0)
			{
				uISprite.spriteName = "tx_c_search_get2";
			}
			else
			{
				uISprite.spriteName = "tx_c_search_get1";
			}
			break;
		}
		uISprite.MakePixelPerfect();
		if (MyPageData.m_UserCardListArmyFilter == MyPageData.FilterArmy.All && MyPageData.m_UserCardListElementFilter == MyPageData.FilterElement.All)
		{
			this.m_Sprites["IsFiltering"].gameObject.SetActive(false);
		}
		else
		{
			this.m_Sprites["IsFiltering"].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Passes through the sort types that have a title sprite. Any other value, such as 3, becomes
	/// 24.
	/// </summary>
	private int CheckSortSetting(int sort_type)
	{
		switch (sort_type)
		{
		case 0:
		case 1:
		case 4:
		case 5:
		case 6:
		case 7:
		case 9:
		case 10:
		case 11:
		case 24:
			return sort_type;
		}
		return 24;
	}

	/// <summary>
	/// Sorts the filtered index array in place. Each comparer receives the array's values, which
	/// are UserCardList indices, and not positions in the list.
	/// </summary>
	private void CardListSort()
	{
		switch (MyPageData.m_UserCardListSortType)
		{
		case 0:
			Array.Sort<int>(this.m_LocalUserCardListIndex, new Comparison<int>(this.RareSort));
			break;
		case 1:
			Array.Sort<int>(this.m_LocalUserCardListIndex, new Comparison<int>(this.LevelSort));
			break;
		case 4:
			Array.Sort<int>(this.m_LocalUserCardListIndex, new Comparison<int>(this.HPSort));
			break;
		case 5:
			Array.Sort<int>(this.m_LocalUserCardListIndex, new Comparison<int>(this.AtkSort));
			break;
		case 6:
			Array.Sort<int>(this.m_LocalUserCardListIndex, new Comparison<int>(this.DefSort));
			break;
		case 7:
			Array.Sort<int>(this.m_LocalUserCardListIndex, new Comparison<int>(this.CriSort));
			break;
		case 9:
			Array.Sort<int>(this.m_LocalUserCardListIndex, new Comparison<int>(this.AttackSpeedSort));
			break;
		case 10:
			Array.Sort<int>(this.m_LocalUserCardListIndex, new Comparison<int>(this.EvoSort));
			break;
		case 11:
			Array.Sort<int>(this.m_LocalUserCardListIndex, new Comparison<int>(this.SpSort));
			break;
		case 17:
			Array.Sort<int>(this.m_LocalUserCardListIndex, new Comparison<int>(this.CardIdSort));
			break;
		case 24:
			Array.Sort<int>(this.m_LocalUserCardListIndex, new Comparison<int>(this.GetDateSort));
			break;
		}
	}

	/// <summary>
	/// Last tie-breaker for every other comparer. Direction 0 puts lower card numbers first; any
	/// other direction puts them last.
	/// </summary>
	private int CardIdSort(int l, int r)
	{
		int cardno = dataContainer.UserCardList[l].cardno;
		int cardno2 = dataContainer.UserCardList[r].cardno;
		if (MyPageData.m_UserCardListSortDir == 0)
		{
			return cardno - cardno2;
		}
		return cardno2 - cardno;
	}

	/// <summary>
	/// This comparer and the others below share one pattern. Equal keys fall back to CardIdSort,
	/// direction 0 puts lower keys first, and any other direction reverses the order.
	/// </summary>
	private int RareSort(int l, int r)
	{
		int rarity = dataContainer.UserCardList[l].rarity;
		int rarity2 = dataContainer.UserCardList[r].rarity;
		if (rarity == rarity2)
		{
			return this.CardIdSort(l, r);
		}
		if (MyPageData.m_UserCardListSortDir == 0)
		{
			return rarity - rarity2;
		}
		return rarity2 - rarity;
	}

	private int LevelSort(int l, int r)
	{
		int level = dataContainer.UserCardList[l].level;
		int level2 = dataContainer.UserCardList[r].level;
		if (level == level2)
		{
			return this.CardIdSort(l, r);
		}
		if (MyPageData.m_UserCardListSortDir == 0)
		{
			return level - level2;
		}
		return level2 - level;
	}

	private int HPSort(int l, int r)
	{
		int last_hp = dataContainer.UserCardList[l].last_hp;
		int last_hp2 = dataContainer.UserCardList[r].last_hp;
		if (last_hp == last_hp2)
		{
			return this.CardIdSort(l, r);
		}
		if (MyPageData.m_UserCardListSortDir == 0)
		{
			return last_hp - last_hp2;
		}
		return last_hp2 - last_hp;
	}

	private int AtkSort(int l, int r)
	{
		int last_atk = dataContainer.UserCardList[l].last_atk;
		int last_atk2 = dataContainer.UserCardList[r].last_atk;
		if (last_atk == last_atk2)
		{
			return this.CardIdSort(l, r);
		}
		if (MyPageData.m_UserCardListSortDir == 0)
		{
			return last_atk - last_atk2;
		}
		return last_atk2 - last_atk;
	}

	private int DefSort(int l, int r)
	{
		int last_def = dataContainer.UserCardList[l].last_def;
		int last_def2 = dataContainer.UserCardList[r].last_def;
		if (last_def == last_def2)
		{
			return this.CardIdSort(l, r);
		}
		if (MyPageData.m_UserCardListSortDir == 0)
		{
			return last_def - last_def2;
		}
		return last_def2 - last_def;
	}

	private int CriSort(int l, int r)
	{
		int critical = dataContainer.UserCardList[l].critical;
		int critical2 = dataContainer.UserCardList[r].critical;
		if (critical == critical2)
		{
			return this.CardIdSort(l, r);
		}
		if (MyPageData.m_UserCardListSortDir == 0)
		{
			return critical - critical2;
		}
		return critical2 - critical;
	}

	private int EvoSort(int l, int r)
	{
		int awake = dataContainer.UserCardList[l].awake;
		int awake2 = dataContainer.UserCardList[r].awake;
		if (awake == awake2)
		{
			return this.CardIdSort(l, r);
		}
		if (MyPageData.m_UserCardListSortDir == 0)
		{
			return awake - awake2;
		}
		return awake2 - awake;
	}

	private int SpSort(int l, int r)
	{
		int sp = dataContainer.UserCardList[l].sp;
		int sp2 = dataContainer.UserCardList[r].sp;
		if (sp == sp2)
		{
			return this.CardIdSort(l, r);
		}
		if (MyPageData.m_UserCardListSortDir == 0)
		{
			return sp - sp2;
		}
		return sp2 - sp;
	}

	/// <summary>
	/// Attack speed is scaled by 1000 and truncated before comparing. For example, 0.8 and 0.8004
	/// both become 800, count as a tie and fall back to card number.
	/// </summary>
	private int AttackSpeedSort(int l, int r)
	{
		int num = (int)(dataContainer.UserCardList[l].attackSpeed * 1000f);
		int num2 = (int)(dataContainer.UserCardList[r].attackSpeed * 1000f);
		if (num == num2)
		{
			return this.CardIdSort(l, r);
		}
		if (MyPageData.m_UserCardListSortDir == 0)
		{
			return num - num2;
		}
		return num2 - num;
	}

	/// <summary>
	/// Long dates are compared with &lt;= rather than subtracted, because the difference of two
	/// longs does not fit the int result. Equal dates are caught earlier and passed to CardIdSort.
	/// </summary>
	private int GetDateSort(int l, int r)
	{
		long get_date = dataContainer.UserCardList[l].get_date;
		long get_date2 = dataContainer.UserCardList[r].get_date;
		if (get_date == get_date2)
		{
			return this.CardIdSort(l, r);
		}
		if (MyPageData.m_UserCardListSortDir == 0)
		{
			return (get_date <= get_date2) ? -1 : 1;
		}
		return (get_date2 <= get_date) ? -1 : 1;
	}
}
