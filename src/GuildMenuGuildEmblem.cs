/*
 * Shows a guild's emblems in two tabs, normal and event, and lets a member with edit rights pick
 * one and send it to the server as the guild emblem. Initialize requests the emblem lists for the
 * user's own guild or for another guild, chosen by GuildID. The response then chains to a layout
 * XML request that decides the background, and IsInitializeEnd waits for both steps and any asset
 * bundle load. Once Begin has run, Update reads which invisible collision page the grid has
 * centered and refreshes the page counter and arrows. It also fills up to three reusable view
 * pages, 12 icons each, around that page. Tapping an icon shows its details, and a complete emblem
 * still flagged new is reported as read, which lowers that tab's badge count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildMenuGuildEmblem : MenuBaseSingleton<GuildMenuGuildEmblem>
{
	/// <summary>
	/// Icons per page, used to turn a list index into a page number and back, e.g. the item at
	/// index 25 sits on page 25 / 12 = 2.
	/// </summary>
	const int PAGE_ICON_NUM = 12;
	/// <summary>
	/// Value of is_new for an unread emblem; it is changed to NEW_READ locally once the read state
	/// is sent.
	/// </summary>
	const int IS_NEW = 1;
	const int NEW_READ = 0;
	/// <summary>
	/// Count of reusable view page objects; only the centered page and its two neighbours ever
	/// carry icons.
	/// </summary>
	const int VIEW_PAGE_NUM = 3;

	/// <summary>
	/// Shows "complete/total" on the normal tab and only the total on the event tab.
	/// </summary>
	[SerializeField]
	AtlasNumber_v2 MyEmblemOwnewrshipAtlasNumber;

	[SerializeField]
	AtlasNumber_v2 MyPageAtlasNumber;

	[SerializeField]
	ArrowButtonPrefab MyArrowLeftPrefab;

	[SerializeField]
	ArrowButtonPrefab MyArrowRightPrefab;

	[SerializeField]
	UILabel MyHelpMessage;

	public enum Emblem_Type
	{
		Normal = 0,

		// イベント
		Event,
	}

	/// <summary>
	/// Current tab; it decides which array m_UseList points at and which selection and center-page
	/// fields are read or written.
	/// </summary>
	private Emblem_Type m_type;

	/// <summary>
	/// Last centered page seen by UpdatePage; -1 makes the next frame treat the page as changed, so
	/// the cursor and arrows are refreshed.
	/// </summary>
	private int m_PrevPage = -1;

	/// <summary>
	/// Background ID saved in Initialize and restored in Terminate; -1 makes Terminate re-enable
	/// the asset bundle background instead.
	/// </summary>
	private int m_PrevBG = -1;

	public MenuManagerBase Manager
	{
		get { return GuildMenu.GetInstance(); } 
	}

	/// <summary>
	/// Back action run by Prev and the status bar; Begin fills in a default that steps back through
	/// MyPageTransControl when none was set.
	/// </summary>
	public System.Action m_Return_act;
	
	// ギルド表示ID
	public long GuildID 
	{
		// Compared with the user's clan_id to choose the own-guild request, to allow the user
		// button, and to show exp progress on incomplete emblems.
		private get;
		set;
	}

	private LitJson.CalreTo.ClanEmblemContainer[] m_NormalList;
	private LitJson.CalreTo.ClanEmblemContainer[] m_EventList;
	/// <summary>
	/// Holds the same array reference as m_NormalList or m_EventList, set by SetGuildEmblemList;
	/// all paging and counting reads this one.
	/// </summary>
	private LitJson.CalreTo.ClanEmblemContainer[] m_UseList;
	private LitJson.CalreTo.EmblemEffectContainer[] m_EffectList;

	public bool ChangeUserList 
	{
		// Set from outside; UserButton is shown only when this is true and the shown guild is the
		// user's own.
		private get;
		set;
	}

	/// <summary>
	/// 1 lets the user set the emblem and shows the OK button; taken from the server for the own
	/// guild and forced to 0 for other guilds.
	/// </summary>
	private int m_Edit;
	/// <summary>
	/// Unread counts per tab shown as badges; each successful read report lowers the count of the
	/// tab active at that moment.
	/// </summary>
	private int m_NormalNewNum;
	private int m_EventNewNum;
	/// <summary>
	/// Server event flag; DecompressXmlVer only accepts a BGData entry whose type maps to this
	/// value.
	/// </summary>
	private int m_GuildEventState;

	/// <summary>
	/// Background choice read from the layout XML: type 0 uses a local ID, type 1 an asset bundle
	/// URL.
	/// </summary>
	private class BGParam
	{
		public int m_BGType;
		public int m_BGId;
		public string m_BGUrl;
	}
	private BGParam m_BGParam;
	/// <summary>
	/// True once an asset bundle background load has been started, so IsInitializeEnd must also
	/// wait for that load.
	/// </summary>
	private bool m_IsLoadBG;

	/// <summary>
	/// Loads the menu from its prefab path on first use and returns the shared instance.
	/// </summary>
	public static GuildMenuGuildEmblem GetInstance() 
	{
		return MenuBaseSingleton<GuildMenuGuildEmblem>.GetInstance("Prefabs/MyPage/Emblem/GuildEmblemMenu");
	}

	/// <summary>
	/// Caches child components by object name and wires each button by name, so these keys must
	/// exist in the prefab; the menu then hides itself until Begin.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject, false);
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject, false);
		m_Colliders = MyPageUtility.ListupComponent<ButtonCollider>(gameObject, false);
		m_AtlasNumbers = MyPageUtility.ListupComponent<AtlasNumber>(gameObject, false);

		// Only moves the grid; UpdatePage notices the new centered page on a later frame and
		// refreshes the view.
		m_Clicks["LeftArrowButton"].m_Action = delegate()
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_GridItemList.Prev(false);
		};

		m_Clicks["RightArrowButton"].m_Action = delegate()
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_GridItemList.Next(false);
		};

		m_Clicks["OkButton"].m_Action = delegate()
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Sends a request only when the selection differs from the emblem already set;
			// otherwise a popup says it is already in use.
			if (dataContainer.IsSelectEmblemIcon != dataContainer.GuildSetEmblem)
			{
				SetClanEmblem(dataContainer.IsSelectEmblemIcon);
			}

			else
			{
				PopupMessage.Builder builder = new PopupMessage.Builder();
				builder.setTitle("確認").setText("現在設定中です")
					.addButton(PopupButton.typeClose, null).open();
			}
		};

		m_Clicks["NormalButton"].m_Action = delegate()
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ChangeModeType(Emblem_Type.Normal);
		};

		m_Clicks["EventButton"].m_Action = delegate()
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ChangeModeType(Emblem_Type.Event);
		};

		m_Clicks["UserButton"].m_Action = delegate()
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("UserEmblemMenuID", dataContainer.UserBase.user_id);
		};

		m_Clicks["EffectButton"].m_Action = delegate()
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Opens the effect window with the first entry of the effect list.
			GuildEmblemEffectWindow.Open(m_EffectList[0]);
		};

		gameObject.SetActive(false);
	}

	#region 初期化
	/// <summary>
	/// 初期化
	/// </summary>
	public override void Initialize()
	{
		// Resets per-visit state and starts the emblem request; m_BGParam stays null, which keeps
		// IsInitializeEnd false until the layout XML has been handled.
		m_ViewPages = new List<GuildEmblemPage>();
		m_CollisionPages = new List<GameObject>();

		m_type = Emblem_Type.Normal;
		m_NormalCenterIndex = 0;
		m_EventCenterIndex = 0;
		m_GuildEventState = 0;
		m_BGParam = null;
		m_IsLoadBG = false;
		m_PrevBG = BackGroundManager.GetPrevID();
		// -1 until the response stores the real emblem ID.
		dataContainer.GuildSetEmblem = -1;
		// The own guild gets edit rights and unread counts; any other guild is fetched by its ID
		// with both turned off.
		if (GuildID == dataContainer.UserBase.clan_id)
		{
			GetGuildEmblemList();
		}
		else
		{
			GetOtherGuildEmblemList();
		}
		m_PrevPage = -1;
	}

	public override bool IsInitializeEnd()
	{
		// && binds tighter than ||, so this passes for a local background or for a started and
		// finished bundle load; e.g. type 1 with the load still running returns false.
		if (m_BGParam == null)
		{
			return false;
		}

		if (m_BGParam.m_BGType == 0 || 
			m_IsLoadBG &&
			BackGroundManager.IsLoadSetBGAssetBundle())
		{
		}
		else
		{
			return false;
		}

		// Set by the emblem list callback on both success and error codes.
		return m_IsResponsData;
	}

	void GetGuildEmblemList()
	{
		m_IsResponsData = false;
		// Declared before assignment so the delegate can hand itself to PopupError.GetHandler and
		// the same request can be retried.
		System.Action get_clan_emblem_list = null;
		get_clan_emblem_list = delegate()
		{
			WaitIcon.Go(0.8f);

			dataContainer.Cm.setTask(dataContainer.Con.GetClanEmblemList(delegate(CalreTo.SummonRoad.GetClanEmblemListResponse getClanEmblemListRes)
			{
				Debug.Log("GetGuildEmblemList Complete.\n");
				dataContainer.Cm.finish();
				WaitIcon.Stop();

				// On success the lists and current emblem are stored, start pages computed and
				// m_UseList pointed at the current tab before the XML request is chained.
				if (getClanEmblemListRes.Rescode == 0)
				{
					m_NormalList = getClanEmblemListRes.ClanNormalEmblemList.ToArray();
					m_EventList = getClanEmblemListRes.ClanEventEmblemList.ToArray();
					m_EffectList = getClanEmblemListRes.ClanEmblemEffect.ToArray();
					m_GuildEventState = getClanEmblemListRes.IsEvent;
					dataContainer.GuildSetEmblem = getClanEmblemListRes.ClanEmblemId;
					m_Edit = getClanEmblemListRes.IsEdit;
					m_NormalNewNum = getClanEmblemListRes.ClanNormalEmblemNewNum;
					m_EventNewNum = getClanEmblemListRes.ClanEventEmblemNewNum;

					SetFirstSelectEmblem(dataContainer.GuildSetEmblem);
					SetGuildEmblemList(m_type);

					LoadXml();
				}
				else
				{
					PopupError.Open(null, null);
				}

				m_IsResponsData = true;

			}, PopupError.GetHandler(get_clan_emblem_list), delegate()
			{
			}, WaitIcon.Progress));
		};

		get_clan_emblem_list();
	}

	/// <summary>
	/// Same flow as GetGuildEmblemList for another guild, passing GuildID; edit rights and unread
	/// counts are zeroed, so no OK button or badges appear.
	/// </summary>
	void GetOtherGuildEmblemList()
	{
		m_IsResponsData = false;
		System.Action get_clan_emblem_list = null;
		get_clan_emblem_list = delegate()
		{
			WaitIcon.Go(0.8f);

			dataContainer.Cm.setTask(dataContainer.Con.GetOtherClanEmblemList(GuildID, delegate(CalreTo.SummonRoad.GetOtherClanEmblemListResponse getClanEmblemListRes)
			{
				Debug.Log("GetOtherClanEmblemList Complete.\n");
				dataContainer.Cm.finish();
				WaitIcon.Stop();

				if (getClanEmblemListRes.Rescode == 0)
				{
					m_NormalList = getClanEmblemListRes.ClanNormalEmblemList.ToArray();
					m_EventList = getClanEmblemListRes.ClanEventEmblemList.ToArray();
					m_EffectList = getClanEmblemListRes.ClanEmblemEffect.ToArray();
					m_GuildEventState = getClanEmblemListRes.IsEvent;
					dataContainer.GuildSetEmblem = getClanEmblemListRes.ClanEmblemId;
					m_Edit = 0;
					m_NormalNewNum = 0;
					m_EventNewNum = 0;

					SetFirstSelectEmblem(dataContainer.GuildSetEmblem);
					SetGuildEmblemList(m_type);

					LoadXml();
				}
				else
				{
					PopupError.Open(null, null);
				}

				m_IsResponsData = true;

			}, PopupError.GetHandler(get_clan_emblem_list), delegate()
			{
			}, WaitIcon.Progress));
		};

		get_clan_emblem_list();
	}

	void InitBG()
	{
		// Type 0 loads nothing here because Begin sets the default guild background; type 1 starts
		// the bundle load that IsInitializeEnd polls.
		switch (m_BGParam.m_BGType)
		{
			case 0:
				m_IsLoadBG = false;
				break;
			case 1:
				m_IsLoadBG = true;
				WaitIcon.Go(0.8f);
				BackGroundManager.LoadSetBGAssetBundle(m_BGParam.m_BGUrl);
				break;
		}
	}

	/// <summary>
	/// Clears both tab selections and finds the page holding the current emblem in each list, e.g.
	/// index 13 gives page 1; if the emblem is absent the center page keeps its earlier value.
	/// </summary>
	void SetFirstSelectEmblem(int guild_set_emblem)
	{
		m_NormalSelectEmblem = null;
		m_EventSelectEmblem = null;
		for (int n = 0; n < m_NormalList.Length; n++)
		{
			if (m_NormalList[n].clan_emblem_id == guild_set_emblem)
			{
				m_NormalCenterIndex = n / PAGE_ICON_NUM;
				break;
			}
		}

		for (int n = 0; n < m_EventList.Length; n++)
		{
			if (m_EventList[n].clan_emblem_id == guild_set_emblem)
			{
				m_EventCenterIndex = n / PAGE_ICON_NUM;
				break;
			}
		}
	}

	void SetGuildEmblemList(Emblem_Type setType)
	{
		// Points m_UseList at the tab's array; nothing is copied, so later reads see the server
		// arrays directly.
		switch(setType)
		{
			case Emblem_Type.Normal:
				m_UseList = m_NormalList;
				break;

			case Emblem_Type.Event:
				m_UseList = m_EventList;
				break;
		}
	}
	#endregion
	#region 表示処理

	public override void Begin()
	{
		// Needs Initialize to have finished, since m_BGParam is read here.
		WaitIcon.Stop();
		gameObject.SetActive(true);

		if (m_Return_act == null)
		{
			m_Return_act = delegate()
			{
                MyPageTransControl.Instance.Back();
			};
		}

		MenuStatusBar.GetInstance().SetReturnBar(m_Return_act);

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.GuildEmblem);

		// BG
		if (m_BGParam.m_BGType == 1)
		{
			BackGroundManager.EnableBGAssetBundle();
		}
		else
		{
			BackGroundManager.SetBG((int)BackGroundManager.BGType.MYPAGE_GUILD);
		}

		if(GuildID == dataContainer.UserBase.clan_id && ChangeUserList)
		{	
			m_Clicks["UserButton"].gameObject.SetActive(true);
		}
		else
		{
			m_Clicks["UserButton"].gameObject.SetActive(false);        
		}		

		MyHelpMessage.text = dataContainer.MyHelpMessageContainer.GuildEmblemList;
		GuildEmblemListCreate();
		// Badges are drawn before ResetViewType so they appear even when no emblem is selected.
		SetNewGuildEmblemView();
		ResetViewType();
	}

	/// <summary>
	/// Restores the tab's saved selection, rebuilds the pages for the current list and moves the
	/// panel to the saved center page.
	/// </summary>
	void ResetViewType()
	{
		if(m_UseList.Length > 0)
		{
			if(m_type == Emblem_Type.Normal)
			{
				SetSelectEmblem(m_NormalSelectEmblem);
			}
			else
			{
				SetSelectEmblem(m_EventSelectEmblem);
			}
		}
		else
		{
			SetSelectEmblem(null);
		}
		
		GuildEmblemListCreate();

		int centerIndex;
		if (m_type == Emblem_Type.Normal)
		{
			centerIndex = m_NormalCenterIndex;
		}
		else
		{
			centerIndex = m_EventCenterIndex;
		}
		// -1 is stored by ChangeModeType when no page was centered; the panel then stays where it
		// is.
		if (centerIndex == -1)
		{
		}
		else
		{
			if (centerIndex < m_CollisionPages.Count)
			{
				if (m_CollisionPages[centerIndex] != null)
				{
					SetPage(centerIndex);
					// Each page is 1136 units wide and the clip offset mirrors the position, e.g.
					// page 2 gives x = -2272 and a clip offset of 2272.
					m_Panel.transform.localPosition = new Vector3(centerIndex * -1136, 0, 0);
					m_Panel.clipOffset = new Vector2(-m_Panel.transform.localPosition.x, m_Panel.transform.localPosition.y);
					m_GridItemList.m_CenterOnChild.CenterOn(m_CollisionPages[centerIndex].transform);
				}
			}
		}
		// Recentering and reinitialising the grid after the jump keeps its centered child in step
		// with the new panel position.
		m_GridItemList.m_CenterOnChild.Recenter();
		m_GridItemList.Init();
		NumberFrameCreate();
		ChangeButtonImage();
	}

	/// <summary>
	/// The active tab gets the "1" normal or "eve1" sprite, and its collider is turned off so it
	/// cannot be pressed again.
	/// </summary>
	void ChangeButtonImage()
	{
		switch(m_type)
		{
			case Emblem_Type.Normal:
				m_Sprites["NormalImage"].spriteName = "tx_a_tab_normal1";
				m_Sprites["EventImage"].spriteName = "tx_a_tab_eve2";
				break;

			case Emblem_Type.Event:
				m_Sprites["NormalImage"].spriteName = "tx_a_tab_normal2";
				m_Sprites["EventImage"].spriteName = "tx_a_tab_eve1";
				break;
		}
		m_Colliders["NormalButton"].Set(m_type != Emblem_Type.Normal);
		m_Colliders["EventButton"].Set(m_type != Emblem_Type.Event);
	}
	#endregion

	#region Webアクセス

	/// <summary>
	/// Refused with a popup when m_Edit is 0; the stored emblem changes only when the server echoes
	/// back the requested ID.
	/// </summary>
	void SetClanEmblem(int clan_emblem_id)
	{
		if (m_Edit == 0)
		{
			PopupMessage.Builder builder = new PopupMessage.Builder();
			builder.setTitle("確認").setText("称号を変更する権限がありません。")
			.addButton(PopupButton.typeClose, null).open();
			return;
		}

		System.Action Set_clan_emblem = null;
		Set_clan_emblem = delegate()
		{
			WaitIcon.Go(0.8f);

			dataContainer.Cm.setTask(dataContainer.Con.SetClanEmblem(clan_emblem_id, delegate(CalreTo.SummonRoad.SetClanEmblemResponse getClanEmblemRes)
			{
				Debug.Log("SetClanEmblem Complete.\n");

				if (getClanEmblemRes.Rescode == 0)
				{
					if (getClanEmblemRes.ClanEmblemId == clan_emblem_id)
					{
						dataContainer.GuildSetEmblem = clan_emblem_id;
						PopupMessage.Builder builder = new PopupMessage.Builder();
						builder.setTitle("完了").setText("称号を設定しました")
							.addButton(PopupButton.typeClose, null).open();
					}
				}
				else
				{
					PopupError.Open(null, null);
				}

				// Unlike the list requests, the task is finished and the wait icon stopped only
				// after the result has been handled.
				dataContainer.Cm.finish();
				WaitIcon.Stop();

			}, PopupError.GetHandler(Set_clan_emblem), delegate()
			{
			}, WaitIcon.Progress));
		};
		Set_clan_emblem();
		
	}
	#endregion

	#region クラス

	/// <summary>
	/// Pageを作成します
	/// </summary>
	void GuildEmblemListCreate()
	{
		// Makes one empty collision object per page, ScreenWidth apart, for the grid to center on,
		// drops extra ones, then clears all view pages so SetPage refills them.
		int total_page_num = TotalPageNumCheck();

		// 衝突用
		for (int i = m_CollisionPages.Count; i < total_page_num; i++)
		{
			GameObject page = new GameObject();
			// The "Page" prefix followed by the index is parsed back by GetCenterPageIndex, so the
			// name format must stay as is.
			page.name = "Page" + i.ToString();
			page.transform.parent = m_CollPivot;
			page.transform.localScale = Vector3.one;
			page.transform.localPosition = new Vector3(dataContainer.ScreenWidth * i, 0.0f);
			m_CollisionPages.Add(page);
		}
		for (int i = total_page_num; i < m_CollisionPages.Count; i++)
		{
			Destroy(m_CollisionPages[i].gameObject);
			// Destroy takes effect later, so each entry is nulled and removed to shorten the list
			// at once.
			m_CollisionPages[i] = null;
		}
		m_CollisionPages.RemoveAll(x => x == null);
		for (int i = 0; i < m_CollisionPages.Count; i++)
		{
			m_CollisionPages[i].gameObject.SetActive(true);
		}

		// The view page prefab is loaded only when fewer than three view pages exist, so they are
		// made once and reused.
		if (VIEW_PAGE_NUM - m_ViewPages.Count > 0)
		{
			GuildEmblemPage viewPage = Resources.Load<GuildEmblemPage>("Prefabs/MyPage/Emblem/GuildEmblemPage");

			for (int i = m_ViewPages.Count; i < VIEW_PAGE_NUM; i++)
			{
				GuildEmblemPage obj = GameObject.Instantiate(viewPage, Vector3.zero, Quaternion.identity) as GuildEmblemPage;
				obj.name = "ViewPage" + i.ToString();
				obj.transform.parent = m_ViewPivot;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;
				m_ViewPages.Add(obj);
			}	
		}
		// Entry i is the page shown by view page i, or -1 when that view page is free.
		m_ViewPagesIndex = new int[m_ViewPages.Count];
		for (int i = 0; i < m_ViewPagesIndex.Length; i++)
		{
			m_ViewPagesIndex[i] = -1;
			m_ViewPages[i].Release();
		}
	}
	
	int GetViewPageIndex(int center_index)
	{
		// Tries the center page, then the right neighbour, then the left, and returns the first
		// one in range that no view page shows, e.g. center 0 with page 0 shown gives 1.
		int[] check_page = { center_index, center_index + 1, center_index - 1 };
		foreach (int page in check_page)
		{
			if (page < 0)
			{
				continue;
			}

			if (page >= m_CollisionPages.Count)
			{
				continue;
			}

			System.Predicate<int> is_exists = delegate(int x) { return x == page; };
			if (System.Array.Exists(m_ViewPagesIndex, is_exists))
			{
				continue;
			}

			return page;
		}
		return -1;
	}

	/// <summary>
	/// Frees every view page whose page lies outside center-1 to center+1, so only three
	/// neighbouring pages keep icons.
	/// </summary>
	void DisablePage(int center_index)
	{
		if (center_index < 0 || center_index >= m_CollisionPages.Count)
		{
			return;
		}

		for (int i = 0; i < m_ViewPagesIndex.Length; ++i)
		{
			// A free slot holds -1, which falls inside this range when the center is page 0, and
			// is then left as it is.
			if (m_ViewPagesIndex[i] >= center_index - 1 &&
				m_ViewPagesIndex[i] <= center_index + 1)
			{
				continue;
			}
			
			m_ViewPagesIndex[i] = -1;
			m_ViewPages[i].Release();
		}
	}

	/// <summary>
	/// Pageを変更します
	/// </summary>
	void SetPage(int page_index)
	{
		// Runs every frame and fills at most one free view page per call, and none while any view
		// page is still loading, so the three pages fill over several frames.
		if (page_index < 0 || page_index >= m_CollisionPages.Count)
		{
			return;
		}

		DisablePage(page_index);

		if (m_ViewPages.Exists(x => x.IsLoading()))
		{
			return;
		}

		int set_index = GetViewPageIndex(page_index);
		if (set_index == -1)
		{
			return;
		}
		int search_page = -1;
		for (int i = 0; i < m_ViewPagesIndex.Length; ++i)
		{
			if (m_ViewPagesIndex[i] == -1)
			{
				search_page = i;
				break;
			}
		}
		if (search_page == -1)
		{
			return;
		}

		// Index of the page's first icon, e.g. page 2 starts at 24; pages past the list end are
		// skipped.
		int use_index = set_index * PAGE_ICON_NUM;
		if (use_index < 0 || use_index >= m_UseList.Length)
		{
			return;
		}

		m_ViewPagesIndex[search_page] = set_index;
		// Puts the view page over its collision page so it scrolls with the grid.
		m_ViewPages[search_page].transform.localPosition = m_CollisionPages[set_index].transform.localPosition;
		// Stores the tapped emblem as the current tab's selection before showing its details.
		System.Action<LitJson.CalreTo.ClanEmblemContainer> call_back = delegate(LitJson.CalreTo.ClanEmblemContainer data)
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if(m_type == Emblem_Type.Normal)
			{
				m_NormalSelectEmblem = data;
			}
			else
			{
				m_EventSelectEmblem = data;
			}
			SetSelectEmblem(data);
		};

		m_ViewPages[search_page].Set(m_UseList, use_index, call_back);
	}

	/// <summary>
	/// New表示を消す
	/// </summary>
	void UpdateNewClanEmblem(LitJson.CalreTo.ClanEmblemContainer GuildEmblem)
	{
		// Reports only complete emblems that are still flagged new; the flag is cleared before the
		// request, so a repeat tap sends nothing.
		if(GuildEmblem == null)
		{
			return;
		}

		if(!CheckComplete(GuildEmblem))
		{
			return;
		}

		if(GuildEmblem.is_new != IS_NEW)
		{
			return;
		}

		string[] user_emblem_ids = new string[]{GuildEmblem.clan_emblem_id.ToString()};

		System.Action update_new_clan_emblem = null;
		update_new_clan_emblem = delegate()
		{
			GuildEmblem.is_new = NEW_READ;

			dataContainer.Cm.setTask(dataContainer.Con.UpdateNewClanEmblem(user_emblem_ids, delegate( CalreTo.SummonRoad.UpdateNewClanEmblemResponse getClanEmblemRes )
			{
				Debug.Log("UpdateNewClanEmblem Complete.\n");
				dataContainer.Cm.finish();

				UpdateNewGuildEmblemView();

			}, PopupError.GetHandler(update_new_clan_emblem), delegate()
			{
			}, WaitIcon.Progress));			
		};

		update_new_clan_emblem();
	}

	void UpdateNewGuildEmblemView()
	{
		// Lowers the count of the tab active when the response arrives.
		switch(m_type)
		{
			case Emblem_Type.Normal:
				m_NormalNewNum--;
				break;

			case Emblem_Type.Event:
				m_EventNewNum--;
				break;
		}

		SetNewGuildEmblemView();
	}

	/// <summary>
	/// Badges are hidden at zero or below; the number's parent object carries the badge frame.
	/// </summary>
	void SetNewGuildEmblemView()
	{
		GameObject objN = m_AtlasNumbers["NormalValue"].transform.parent.gameObject;
		GameObject objE = m_AtlasNumbers["EventValue"].transform.parent.gameObject;

		if(m_NormalNewNum <= 0)
		{
			objN.SetActive(false);
		}
		else
		{
			objN.SetActive(true);
			m_AtlasNumbers["NormalValue"].m_Value = m_NormalNewNum;
		}
		if(m_EventNewNum <= 0)
		{
			objE.SetActive(false);
		}
		else
		{
			objE.SetActive(true);
			m_AtlasNumbers["EventValue"].m_Value = m_EventNewNum;
		}
	}
	#endregion

	#region 判定処理
	/// <summary>
	/// Turns seconds into days and hours when at least one day is left, otherwise optional hours
	/// and minutes, e.g. 90061 gives "1日1時間", 3700 gives "1時間1分", 59 gives "0分".
	/// </summary>
	string GetLimitStr(long second)
	{
		System.TimeSpan time = new System.TimeSpan(0, 0, (int)second);
		string result = string.Empty;

		if(time.Days > 0)
		{
			result += time.Days.ToString() + "日";
			result += time.Hours.ToString() + "時間";
		}
		else
		{
			if(time.Hours > 0)
			{
				result += time.Hours.ToString() + "時間";
			}
			result += time.Minutes.ToString() + "分";
		}

		return result;
	}

	void SetSelectEmblem(LitJson.CalreTo.ClanEmblemContainer guild_emblem)
	{
		// No emblem: details are cleared, the selection ID becomes -1 and the OK button is greyed
		// and disabled for editors or hidden for others.
		if (guild_emblem == null)
		{
			m_Labels["EmblemTitle"].text = string.Empty;
			m_Labels["EmblemText"].text = string.Empty;
			m_Labels["EmblemHint"].text = string.Empty;

			if (m_Edit == 1)
			{
				m_Sprites["OkButtonFrame"].gameObject.SetActive(true);

				m_Sprites["OkButtonFrame"].spriteName = "tx_c_btn_m1_bla";
				m_Sprites["OkImage"].spriteName = "tx_c1_btn_ok1";
				m_Colliders["OkButton"].Set(false);
				m_Clicks["OkButton"].enabled = false;
			}

			else
			{
				m_Sprites["OkButtonFrame"].gameObject.SetActive(false);
			}

			dataContainer.IsSelectEmblemIcon = -1;
			return;
		}

		dataContainer.IsSelectEmblemIcon = guild_emblem.clan_emblem_id;
		m_Sprites["OkButtonFrame"].gameObject.SetActive(m_Edit == 1);
		m_Labels["EmblemTitle"].text = guild_emblem.name;

		string emblem_text = string.Empty;
		string emblem_status = string.Empty;

		// The three effect slots are read in order, and the first one with a positive value
		// decides the status: time left in green or expired in red when its limit is 0.
		long[] limit_array = {guild_emblem.effect_limit_type0, guild_emblem.effect_limit_type1, guild_emblem.effect_limit_type2};
		float[] value_array = {guild_emblem.effect_value_type0, guild_emblem.effect_value_type1, guild_emblem.effect_value_type2};
		for(int i = 0; i < limit_array.Length; i++)
		{
			long limit = limit_array[i];
			float value = value_array[i];
			if(value > 0 && limit > 0)
			{
				emblem_status += "[12FF00]効果時間:残り";
				emblem_status += GetLimitStr(limit_array[i]);
				emblem_status += "[-]";
				break;
			}
			else if(value > 0 && limit == 0)
			{
				emblem_status += "[FF3333]有効期間切れ[-]";
				break;
			}
		}

		// A complete emblem shows its summary and an active OK sprite; an incomplete one shows its
		// hint, plus exp/next_exp progress for the own guild.
		bool is_complete = CheckComplete(guild_emblem);
		if (is_complete)
		{
			emblem_text += guild_emblem.summary;
			m_Sprites["OkButtonFrame"].spriteName = "tx_c_btn_m1_re";
			m_Sprites["OkImage"].spriteName = "tx_c1_btn_ok";
		}
		else
		{
			emblem_text += guild_emblem.hint;
			m_Sprites["OkButtonFrame"].spriteName = "tx_c_btn_m1_bla";
			m_Sprites["OkImage"].spriteName = "tx_c1_btn_ok1";
			if(GuildID == dataContainer.UserBase.clan_id)
			{
				emblem_status += " [FF3333]" + guild_emblem.exp.ToString() + "/" + guild_emblem.next_exp.ToString() + "[-] ";
			}
		}
		m_Labels["EmblemHint"].text = emblem_status;
		// The collider needs a complete emblem and edit rights, while the click action only needs
		// a complete emblem.
		m_Colliders["OkButton"].Set(is_complete && m_Edit == 1);
		m_Labels["EmblemText"].text = emblem_text;
		m_Clicks["OkButton"].enabled = is_complete;
		UpdateNewClanEmblem(guild_emblem);
	}

	/// <summary>
	/// 完成してるかの判定
	/// </summary>
	bool CheckComplete(LitJson.CalreTo.ClanEmblemContainer GuildEmblem)
	{
		// Null counts as complete; otherwise an emblem is complete when exp equals next_exp.
		if(GuildEmblem == null)
		{
			return true;
		}
		
		return GuildEmblem.exp == GuildEmblem.next_exp;
	}

	/// <summary>
	/// 合計Pageを求める
	/// </summary>
	int TotalPageNumCheck()
	{
		// Ceiling division, e.g. 25 icons give (25 + 11) / 12 = 3 pages and 24 give 2; an empty
		// list gives 0, so displays use Math.Max(1, ...).
		return (m_UseList.Length + (PAGE_ICON_NUM - 1)) / PAGE_ICON_NUM;
	}

	/// <summary>
	/// 裏の処理で使うIndexを求める
	/// </summary>
	int GetCenterPageIndex()
	{
		// Reads the page number back from the centered collision object's name, e.g. "Page3" gives
		// 3; -1 when nothing is centered.
		GameObject go_centermost_child = m_GridItemList.m_CenterOnChild.centeredObject;
		if (go_centermost_child == null)
		{
			return -1;
		}

		return int.Parse(go_centermost_child.name.Replace("Page", string.Empty));
	}

	/// <summary>
	/// 完成しているEmblemの数
	/// </summary>
	int GetEmblemNumCheck()
	{
		// Counts complete emblems in the current tab for the ownership display.
		int num = 0;
		for(int i = 0; i < m_UseList.Length; i++)
		{
			if(CheckComplete(m_UseList[i]))
			{
				num++;
			}
		}
		return num;
	}
	#endregion

	#region 表示更新
	/// <summary>
	/// 数値表示
	/// </summary>
	void NumberFrameCreate()
	{
		if(m_type == Emblem_Type.Normal)
		{
			MyEmblemOwnewrshipAtlasNumber.hasValue = string.Format("{0}/{1}", GetEmblemNumCheck(), m_UseList.Length);
		}
		else
		{
			MyEmblemOwnewrshipAtlasNumber.hasValue = string.Format("{0}", m_UseList.Length);
		}

		// Uses m_PrevPage, so right after a reset this reads "0/N" until UpdatePage writes the
		// real page.
		MyPageAtlasNumber.hasValue = string.Format("{0}/{1}", m_PrevPage + 1, Math.Max(1, TotalPageNumCheck()));

		if (m_type == Emblem_Type.Event)
		{
			// The empty-list sprite is shown only on an empty event tab.
			m_Sprites["NonEmblem1"].gameObject.SetActive(m_UseList.Length == 0);
		}
		else
		{
			m_Sprites["NonEmblem1"].gameObject.SetActive(false);
		}
	}
	#endregion

	#region 引数なし処理
	/// <summary>
	/// 切り替え
	/// </summary>
	void ChangeModeType(Emblem_Type change)
	{
		// Saves the old tab's centered page before switching, so coming back restores the scroll
		// position; m_PrevPage is reset to force a full refresh.
		if (m_type == change)
		{
			return;
		}

		int use_num = GetCenterPageIndex();
		if (m_type == Emblem_Type.Normal)
		{
			m_NormalCenterIndex = use_num;
		}
		else
		{
			m_EventCenterIndex = use_num;
		}
		m_PrevPage = -1;
		m_type = change;
		SetGuildEmblemList(m_type);

		ResetViewType();
	}

	public override void Terminate()
	{
		// Restores the background that was active before the menu opened.
		if (m_PrevBG == -1)
		{
			BackGroundManager.EnableBGAssetBundle();
		}
		else
		{
			BackGroundManager.SetBG(m_PrevBG);
		}
	}

	public override void End()
	{
		// Destroys the generated pages; Initialize builds fresh lists on the next visit.
		for (int i = 0; i < m_ViewPages.Count; ++i)
		{
			Destroy(m_ViewPages[i].gameObject);
		}

		for (int i = 0; i < m_CollisionPages.Count; ++i)
		{
			Destroy(m_CollisionPages[i].gameObject);
		}

		gameObject.SetActive(false);
	}


	#endregion
	#region 進む戻るの処理

	/// <summary>
	/// 戻る
	/// </summary>
	public override bool Prev()
	{
		// Ignored while any popup is open, so a back press closes the popup first.
		if (0 < PopupBase.PopupBaseTotal())
		{
			return false;
		}

		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

		if (m_Return_act != null)
		{
			m_Return_act();
			return true;
		}

		return false;
	}
	#endregion

	#region Update処理
	/// <summary>
	/// 一連の処理
	/// </summary>
	void UpdatePage()
	{
		// No centered page shows "1/N" with both arrows stopped; a new center refreshes cursor and
		// arrows, and SetPage runs every frame to fill view pages.
		int center_page = GetCenterPageIndex();
		if (center_page == -1)
		{
			MyPageAtlasNumber.hasValue = string.Format("{0}/{1}", "1", Math.Max(1, TotalPageNumCheck()));
			MyArrowLeftPrefab.Stop();
			MyArrowRightPrefab.Stop();
			return;
		}

		MyPageAtlasNumber.hasValue = string.Format("{0}/{1}", center_page + 1, Math.Max(1, TotalPageNumCheck()));

		if (m_PrevPage != center_page)
		{
			SetCursor(center_page);
			m_PrevPage = center_page;
			if (m_PrevPage <= 0)
			{
				MyArrowLeftPrefab.Stop();
			}
			else
			{
				MyArrowLeftPrefab.Play();
			}
			// The right arrow stops on the last page, e.g. with 3 pages, center 2 gives 3 >= 3.
			if (m_PrevPage + 1 >= Math.Max(1, TotalPageNumCheck()))
			{
				MyArrowRightPrefab.Stop();
			}
			else
			{
				MyArrowRightPrefab.Play();
			}
		}

		SetPage(center_page);
	}


	/// <summary>
	/// カーソル操作
	/// </summary>
	void SetCursor(int center_page)
	{
		// Keeps the selection when the selected emblem is among the 12 icons of the new centered
		// page; otherwise it clears that tab's selection and the detail panel.
		if (m_type == Emblem_Type.Normal && m_NormalSelectEmblem == null)
		{
			return;
		}
		if (m_type == Emblem_Type.Event && m_EventSelectEmblem == null)
		{
			return;
		}

		int use_num = center_page * PAGE_ICON_NUM;
		for (int i = 0; i < PAGE_ICON_NUM; ++i)
		{
			if(m_UseList == null)
			{
				break;
			}

			if(use_num + i >= m_UseList.Length)
			{
				break;
			}
			LitJson.CalreTo.ClanEmblemContainer emblem = m_UseList[use_num + i];
			if (m_type == Emblem_Type.Normal)
			{
				if (emblem.clan_emblem_id == m_NormalSelectEmblem.clan_emblem_id)
				{
					return;
				}
			}
			else if (emblem.clan_emblem_id == m_EventSelectEmblem.clan_emblem_id)
			{
				return;
			}
		}
		
		if (m_type == Emblem_Type.Normal)
		{
			m_NormalSelectEmblem = null;
		}
		else
		{
			m_EventSelectEmblem = null;
		}
		
		SetSelectEmblem(null);
	}

	void Update()
	{
		UpdatePage();
	}
	#endregion

	#region DecompressXml
	/// <summary>
	/// Fetches the layout XML; on an error code a default BGParam of type 0 lets initialisation
	/// finish with the fixed guild background.
	/// </summary>
	void LoadXml()
	{
		System.Action get_xml = null;
		get_xml = delegate()
		{
			WaitIcon.Go(0.8f);
			
			dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("GuildEmblem.xml", delegate(CalreTo.SummonRoad.GetLayoutXmlResponse GetLayoutXmlRes)
			{
				dataContainer.Cm.finish();
				WaitIcon.Stop();

				if (GetLayoutXmlRes.Rescode == 0)
				{
					DecompressSwitching(GetLayoutXmlRes.XmlData);

					InitBG();
				}
				else
				{
					m_BGParam = new BGParam();
					PopupError.Open(null, null);
				}

			}, PopupError.GetHandler(get_xml), delegate()
			{
			}, WaitIcon.Progress));
		};
		
		get_xml();
	}

	void DecompressSwitching(string xml_text)
	{
		System.Xml.XmlDocument configDoc = new System.Xml.XmlDocument();
		// With no resolver, external DTDs and entities are not fetched while parsing.
		configDoc.XmlResolver = null;
		configDoc.LoadXml(xml_text);
		System.Xml.XmlElement configRoot = configDoc.DocumentElement;
		
		string xml_version = ((System.Xml.XmlElement)(configRoot["Version"])).InnerText;
		float version = float.Parse(xml_version, System.Globalization.CultureInfo.InvariantCulture);
		
		// Only version "0.1" is read; any other version leaves m_BGParam null, so IsInitializeEnd
		// stays false.
		switch (xml_version)
		{
			case "0.1":
				DecompressXmlVer(xml_text);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// xmlファイルのロード
	/// </summary>
	void DecompressXmlVer(string xml_text)
	{
		// The first BGData entry that matches the event state and has an Object child of type
		// Local or Assetbundle with an id wins; with no match BGParam keeps type 0.
		Debug.Log("xml Load start");

		System.Xml.XmlDocument configDoc = new System.Xml.XmlDocument();
		configDoc.XmlResolver = null;
		configDoc.LoadXml(xml_text);
		System.Xml.XmlElement configRoot = configDoc.DocumentElement;
		System.Xml.XmlNodeList obj_select_nodes = configRoot.GetElementsByTagName("BGData");

		m_BGParam = new BGParam();

		for (int i = 0; i < obj_select_nodes.Count; ++i)
		{
			System.Xml.XmlNode config_node = obj_select_nodes[i];
			System.Xml.XmlNode type_node = config_node.Attributes["type"];
			if (type_node == null)
			{
				continue;
			}
			Debug.Log("Xml Load 1");

			string type_string = type_node.Value;
			int type_index;
			// "Normal" maps to 0 and any other type to 1, matching the server's IsEvent flag.
			if (type_string == "Normal")
			{
				type_index = 0;
			}
			else
			{
				type_index = 1;
			}
			if (type_index != m_GuildEventState)
			{
				continue;
			}
			Debug.Log("Xml Load 2");

			System.Xml.XmlNode use_node = config_node.SelectSingleNode("Object");
			if (use_node == null)
			{
				continue;
			}
			Debug.Log("Xml Load 3");
			
			System.Xml.XmlNode obj_type_node = use_node.Attributes["type"];
			
			if (obj_type_node == null)
			{
				continue;
			}
			Debug.Log("Xml Load 4");
			
			int set_type = 0;
			if (obj_type_node.Value == "Local")
			{
				set_type = 0;
			}
			else if (obj_type_node.Value == "Assetbundle")
			{
				set_type = 1;
			}
			else
			{
				continue;
			}
			Debug.Log("Xml Load 5");
			
			System.Xml.XmlNode obj_value_node = use_node.Attributes["id"];
			if (obj_value_node == null)
			{
				continue;
			}
			
			m_BGParam.m_BGType = set_type;
			m_BGParam.m_BGId = 0;
			m_BGParam.m_BGUrl = string.Empty;
			if (m_BGParam.m_BGType == 0)
			{
				// Local entries hold a numeric background ID; Assetbundle entries keep the id text
				// as the bundle URL.
				m_BGParam.m_BGId = int.Parse(obj_value_node.Value);
			}
			else
			{
				m_BGParam.m_BGUrl = obj_value_node.Value;
			}
			Debug.Log("Xml Load BGType: " + m_BGParam.m_BGType.ToString() + "\nBGId: " + m_BGParam.m_BGId.ToString() + "\nBGUrl: " + m_BGParam.m_BGUrl.ToString());
			break;
		}
	}
	#endregion

	#region フィールド変数
	/// <summary>
	/// Keyed by child object name, filled in Awake.
	/// </summary>
	private Dictionary<string, UILabel> m_Labels;
	private Dictionary<string, OnClickCallAction> m_Clicks;
	private Dictionary<string, UISprite> m_Sprites;
	private Dictionary<string, ButtonCollider> m_Colliders;
	private Dictionary<string, AtlasNumber> m_AtlasNumbers;
	private bool m_IsResponsData;

	[SerializeField]
	GridItemList m_GridItemList;

	[SerializeField]
	Transform m_CollPivot;

	[SerializeField]
	Transform m_ViewPivot;

	[SerializeField]
	UIPanel m_Panel;

	List<GuildEmblemPage> m_ViewPages;
	/// <summary>
	/// Page shown by each view page, -1 when free; recreated by GuildEmblemListCreate.
	/// </summary>
	int[] m_ViewPagesIndex;

	List<GameObject> m_CollisionPages;

	/// <summary>
	/// Saved center page per tab, set from the current emblem or by ChangeModeType.
	/// </summary>
	int m_NormalCenterIndex;
	int m_EventCenterIndex;

	// ノーマル
	private LitJson.CalreTo.ClanEmblemContainer m_NormalSelectEmblem;

	// イベント
	private LitJson.CalreTo.ClanEmblemContainer m_EventSelectEmblem;
	#endregion
}
