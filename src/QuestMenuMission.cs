/*
 * Shows the quest areas of the current map as horizontally scrolling pages. Initialize creates or
 * reuses page objects up to the view count, parks any extras on the bench and starts loading the
 * distinct asset bundles named by each area's first quest. IsInitializeEnd then waits for every
 * visible page. Begin wires the status bar, mirrors pages, centers the panel, sets up scroll dots
 * and arrows and fades the area in, after which Update watches for a pending review popup. End
 * moves every page back under the grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestMenuMission : MenuBaseSingleton<QuestMenuMission>
{
	/// <summary>
	/// Update checks for the review popup only in Run; Review blocks further checks until the
	/// popup's OK returns the state to Run.
	/// </summary>
	private enum MenuState
	{
		Non = 0,
		Run = 1,
		Review = 2
	}

	private MenuState m_MenuState;

	[SerializeField]
	private Transform m_MissionParts;

	[SerializeField]
	private FadeSprite m_AreaFade;

	[SerializeField]
	private QuestMenuMissionScrollButton m_ScrollButton;

	[SerializeField]
	private QuestMissionPage m_PagePrefab;

	[SerializeField]
	private ListScrollButton m_Left;

	[SerializeField]
	private ListScrollButton m_Right;

	[SerializeField]
	private Transform Bench;

	[SerializeField]
	private GameObject m_PageGrid;

	[SerializeField]
	private UICenterOnChild m_CenterOnChild;

	[SerializeField]
	private GridItemList m_GridItemList;

	[SerializeField]
	private UIPanel m_PagePanel;

	[SerializeField]
	private UIWrapContent m_WrapContent;

	private List<QuestMissionPage> m_Pages = new List<QuestMissionPage>();

	private AssetBundleLoader m_AssetBundleLoader;

	/// <summary>
	/// True until the first Begin, which skips re-sorting the wrap content; every later Begin
	/// re-sorts and re-wraps it before showing the pages.
	/// </summary>
	private bool m_IsWrapContentStart = true;

	/// <summary>
	/// Keeps the raid return button from starting the raid transition more than once per Begin.
	/// </summary>
	private bool MyRaidMoveFlg;

	public static global::QuestMenuMission GetInstance()
	{
		return global::MenuBaseSingleton<global::QuestMenuMission>.GetInstance("Prefabs/MyPage/Quest/SelectMissionMenu");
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
		m_IsWrapContentStart = true;
		base.gameObject.SetActive(false);
	}

	public override void Initialize()
	{
		m_MenuState = MenuState.Non;
		int num = ViewPageNum();
		// Pages are only ever added, so a map with fewer areas reuses the existing objects and the
		// surplus is parked in the loop below.
		for (int i = m_Pages.Count; i < num; i++)
		{
			QuestMissionPage questMissionPage = (QuestMissionPage)Object.Instantiate(m_PagePrefab);
			questMissionPage.transform.parent = m_PageGrid.transform;
			questMissionPage.transform.localScale = Vector3.one;
			questMissionPage.transform.localPosition = Vector3.zero;
			m_Pages.Add(questMissionPage);
		}
		System.Action action_shop = delegate
		{
			global::MyPageTransControl.Instance.Trans("ShopMenu");
		};
		System.Action action_select_mission_quest = delegate
		{
			dataContainer.QuestTypeID = dataContainer.QuestType.Normal;
			if (dataContainer.QuestExSelect == 1)
			{
				dataContainer.QuestTypeID = dataContainer.QuestType.Expert;
			}
			dataContainer.IsStoryQuest = 1;
			global::MyPageTransControl.Instance.Trans("QuestFriendMenu");
		};
		// Visible pages sit 1136 units apart in x, so page 3 lands at 3408; surplus pages are
		// hidden, moved under Bench and deactivated.
		for (int j = 0; j < m_Pages.Count; j++)
		{
			QuestMissionPage questMissionPage2 = m_Pages[j];
			questMissionPage2.Index = j;
			if (j < num)
			{
				questMissionPage2.gameObject.SetActive(true);
				questMissionPage2.Hide();
				questMissionPage2.transform.localScale = Vector3.one;
				float x = (float)j * 1136f;
				questMissionPage2.transform.localPosition = new Vector3(x, 0f, 0f);
				questMissionPage2.Initialize(action_shop, action_select_mission_quest);
				continue;
			}
			questMissionPage2.gameObject.SetActive(false);
			questMissionPage2.Hide();
			questMissionPage2.transform.parent = Bench;
			questMissionPage2.gameObject.SetActive(false);
			questMissionPage2.transform.localPosition = Vector3.zero;
		}
		// Collects bundle URLs from the first quest of each area, skipping null, empty and
		// repeated entries, so each bundle is requested once.
		List<string> list = new List<string>();
		global::LitJson.CalreTo.QuestAreaContainer[] area = dataContainer.getCurrentQuestMap().area;
		foreach (global::LitJson.CalreTo.QuestAreaContainer questAreaContainer in area)
		{
			global::LitJson.CalreTo.QuestDataContainer questDataContainer = questAreaContainer.quest[0];
			for (int k = 0; k < questDataContainer.ext_bundle_url.Length; k++)
			{
				if (questDataContainer.ext_bundle_url[k] == null)
				{
					continue;
				}
				string item = questDataContainer.ext_bundle_url[k];
				if (item == string.Empty)
				{
					continue;
				}
				if (list.Contains(item))
				{
					continue;
				}
				list.Add(item);
			}
		}
		// The loader is created on the first Initialize and reused afterwards.
		if (m_AssetBundleLoader == null)
		{
			AssetBundleLoader original = Resources.Load<AssetBundleLoader>("OnRom/MyPage/AssetBundleLoader");
			m_AssetBundleLoader = (AssetBundleLoader)Object.Instantiate(original);
		}
		m_AssetBundleLoader.LoadAssetBundles(list.ToArray(), 2);
	}

	public override bool IsInitializeEnd()
	{
		for (int i = 0; i < m_Pages.Count; i++)
		{
			int num = ViewPageNum();
			if (i < num && !m_Pages[i].IsInitiliazeEnd())
			{
				return false;
			}
		}
		return base.IsInitializeEnd();
	}

	public override void Begin()
	{
		global::WaitIcon.Stop();
		base.gameObject.SetActive(true);
		MyRaidMoveFlg = false;
		bool flag = global::MyPageTutorialData.Get(global::MyPageTutorialData.TutorialType.Quest);
		if (!flag)
		{
			global::MyPageTutorialManager.Forward(global::MyPageTutorialManager.Type.Quest);
		}
		System.Action return_func = delegate
		{
			if (!MyRaidMoveFlg)
			{
				MyRaidMoveFlg = true;
				global::MyPageTransControl.Instance.Trans("RaidMainMenu", false);
			}
		};
		// The raid return button is offered only when raid info exists and a boss has appeared.
		if (dataContainer.CommonRaidInfo != null && dataContainer.CommonRaidInfo.appeared_boss > 0)
		{
			global::MenuStatusBar.GetInstance().SetHpExpRaidBar_Return(ReturnArea, return_func);
		}
		else
		{
			global::MenuStatusBar.GetInstance().SetHpExpBar_Return(ReturnArea);
		}
		int scroll_button_num = dataContainer.getCurrentQuestMap().area.Length;
		int view_page_num = ViewPageNum();
		if (!m_IsWrapContentStart)
		{
			m_WrapContent.SortBasedOnScrollMovement();
			m_WrapContent.WrapContent();
		}
		m_IsWrapContentStart = false;
		for (int i = 0; i < view_page_num; i++)
		{
			// When two areas are shown as four pages, a mode change on one page is copied to its
			// twin two slots away (0 with 2, 1 with 3). With any other area count,
			// scroll_button_num equals view_page_num and nothing is mirrored.
			m_Pages[i].ChangeMode = delegate(int index, int mode)
			{
				if (scroll_button_num != view_page_num)
				{
					if (index == 0)
					{
						m_Pages[2].SetPage(mode);
					}
					else if (index == 1)
					{
						m_Pages[3].SetPage(mode);
					}
					else if (index == 2)
					{
						m_Pages[0].SetPage(mode);
					}
					else if (index == 3)
					{
						m_Pages[1].SetPage(mode);
					}
				}
			};
			m_Pages[i].View();
		}
		m_PagePanel.transform.localPosition = new Vector3(0f, 19f, 0f);
		m_PagePanel.clipOffset = new Vector2(29f, 0f);
		m_CenterOnChild.Recenter();
		m_GridItemList.m_CenterOnChild = m_CenterOnChild;
		m_ScrollButton.Initialize(scroll_button_num);
		m_Left.Initialize(view_page_num);
		m_Right.Initialize(view_page_num);
		m_AreaFade.Depth = -1;
		m_AreaFade.FadeOut(0.2f, 0.5f);
		global::MenuFrame.SetTitlePlate(global::MenuFrame.TitlePlateType.Mission);
		m_MenuState = MenuState.Run;
	}

	/// <summary>
	/// Reparents every page to the grid, undoing the bench moves from Initialize, so the pages are
	/// found there again next time.
	/// </summary>
	public override void End()
	{
		for (int i = 0; i < m_Pages.Count; i++)
		{
			m_Pages[i].transform.parent = m_PageGrid.transform;
		}
		m_AreaFade.Fade(0f);
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Only an open alert window blocks going back here; otherwise the cancel sound plays and the
	/// previous screen is restored.
	/// </summary>
	public override bool Prev()
	{
		if (global::QuestMenu.GetInstance().IsOpenAlretMessageWindow())
		{
			return false;
		}
		global::CommonAudio.PlaySE(global::CommonAudio.SE.CANCEL);
		ReturnArea();
		return true;
	}

	private void Update()
	{
		switch (m_MenuState)
		{
		case MenuState.Run:
			if (dataContainer.IsPopupReviewWindow)
			{
				dataContainer.IsPopupReviewWindow = false;
				m_MenuState = MenuState.Review;
				System.Action on_ok = delegate
				{
					m_MenuState = MenuState.Run;
				};
				global::OpenReviewWindow openReviewWindow = new global::OpenReviewWindow();
				openReviewWindow.Open(on_ok);
			}
			break;
		case MenuState.Non:
		case MenuState.Review:
			break;
		}
	}

	public void ReturnArea()
	{
		global::MyPageTransControl.Instance.Back();
	}

	/// <summary>
	/// Returns the area count, except that two areas become four pages; for example, 2 areas give 4
	/// pages and 3 areas give 3.
	/// </summary>
	private int ViewPageNum()
	{
		int num = dataContainer.getCurrentQuestMap().area.Length;
		if (num == 2)
		{
			num = 4;
		}
		return num;
	}
}
