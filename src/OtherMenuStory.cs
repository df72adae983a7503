/*
 * Shows the story menu as pooled list nodes across five views: a category page (event or main),
 * each category's story list, and a story's chapter list. Initialize either restores the view
 * saved in MyPageData after a played story, or clears state and fetches the novel lists from the
 * server, reporting completion through m_IsInitialize. Choosing a node sets m_Mode and calls
 * PageFadeOut. When the fade-out completes it runs PageFadeIn, which rebuilds the nodes through
 * SetNodes for the new mode and fades the panel back in. Picking a chapter records the return
 * point in MyPageData, fills the BattleData story lists and switches to the Story scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using CalreTo;
using CalreTo.SummonRoad;
using LitJson.CalreTo;

public class OtherMenuStory : MenuBaseSingleton<OtherMenuStory>
{
	[SerializeField]Transform m_Pivot;
	[SerializeField]UISlider m_Slider;
	[SerializeField]UIPanel m_Panel;
	[SerializeField]UIScrollView m_ScrollView;
	/// <summary>
	/// m_Mode is the view currently shown; m_StartMode lets a caller open the menu directly on a
	/// story list.
	/// </summary>
	ViewMode m_Mode;
	ViewMode m_StartMode;
	/// <summary>
	/// Pool of list nodes that only grows; SetNodes hides every node before the current view turns
	/// on the ones it needs.
	/// </summary>
	List<StoryListNode> m_NodeList = new List<StoryListNode>();

	/// <summary>
	/// Indices into the selected category's story array and into that story's chapter array;
	/// StartNovel copies them to MyPageData so Initialize can reopen the same view.
	/// </summary>
	int m_SelectStoryIndex;
	int m_SelectStoryChapterIndex;

	/// <summary>
	/// Callers set this before opening the menu; Begin reads it and Terminate resets it to
	/// Category.
	/// </summary>
	public ViewMode IsStartMode { private get { return m_StartMode; } set { m_StartMode = value; } }

	public static OtherMenuStory GetInstance() { return MenuBaseSingleton<OtherMenuStory>.GetInstance("Prefabs/MyPage/Story/StoryMenu"); }

	public override MenuManagerBase Manager { get { return OtherMenu.GetInstance(); } }

	protected override void Awake()
	{
		base.Awake();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// An area counts as cleared when each of its first three quests has at least one of
	/// disp_clear[0..2] set, and an area with fewer than three quests never counts. E.g. flags
	/// {F,T,F},{T,F,F},{F,F,F} fail on the third quest.
	/// </summary>
	bool IsAreaClear(QuestAreaContainer area_data)
	{
		if(area_data.quest.Length < 3)
			return false;

		bool clear = true;
		for(int i = 0; i < 3; i++)
		{
			if(!area_data.quest[i].disp_clear[0] && !area_data.quest[i].disp_clear[1] && !area_data.quest[i].disp_clear[2])
				clear = false;
		}

		return clear;
	}

	/// <summary>
	/// Builds NormalNovelList from QuestList, but only when no novel list is present and quest data
	/// exists; each quest map becomes one story titled by its country name.
	/// </summary>
	void CreateNovelFromQuestData()
	{
		if((dataContainer.NormalNovelList == null) || (dataContainer.NormalNovelList.Length == 0))
		{
			if(dataContainer.QuestList != null)
			{
				bool novel_create = false;
				StoryContainer[] story_list = new StoryContainer[dataContainer.QuestList.Length];
				for(int i = 0; i < story_list.Length; i++)
				{
					QuestMapContainer quest_map = dataContainer.QuestList[i];
					story_list[i] = new StoryContainer();
					StoryContainer story = story_list[i];
					story.event_title = quest_map.country.name;
					{
						// The chapter count is the number of leading cleared areas; counting stops
						// at the first uncleared area, so areas cleared after a gap are not
						// listed.
						int clear_chapter_max = 0;
						for(int j = 0; j < quest_map.area.Length; j++)
						{
							QuestAreaContainer area_data = quest_map.area[j];
							if(!IsAreaClear(area_data))
								break;
							++clear_chapter_max;
						}
						story.chapter = new ChapterContainer[clear_chapter_max];
					}
					for(int j = 0; j < story.chapter.Length; j++)
					{
						QuestAreaContainer area_data = quest_map.area[j];
						if(!IsAreaClear(area_data))
							break;
						story.chapter[j] = new ChapterContainer();
						ChapterContainer chapter = story.chapter[j];
						chapter.chapter_title = area_data.area.name;
						// Six novel slots per chapter, two per quest: even k takes quest k/2's
						// novel_prev and odd k its novel_after, e.g. k=3 gives quest 1's
						// novel_after. A slot is filled only if that quest has some disp_clear
						// flag set, otherwise it stays null.
						chapter.novel_no = new string[6];
						for(int k = 0; k < chapter.novel_no.Length; k++)
						{
							int quest_index = k / 2;
							if(quest_index >= area_data.quest.Length)
								break;

							for(int l = 0; l < area_data.quest[quest_index].disp_clear.Length; l++)
							{
								if(!area_data.quest[quest_index].disp_clear[l])
									continue;

								novel_create = true;

								if((k % 2) == 0)
									chapter.novel_no[k] = area_data.quest[quest_index].quest[0].novel_prev;
								else
									chapter.novel_no[k] = area_data.quest[quest_index].quest[0].novel_after;
							}
						}
					}
				}

				// If no slot in any chapter was filled, the list is set to null, so the main
				// category shows as empty instead of listing chapters with no novels.
				if(novel_create)
					dataContainer.NormalNovelList = story_list;
				else
					dataContainer.NormalNovelList = null;
			}
		}
	}

	/// <summary>
	/// Shows the wait icon and requests both novel lists. On success it stores them, finishes the
	/// task and sets m_IsInitialize, which IsInitializeEnd reports. The error handler is built from
	/// this same method.
	/// </summary>
	void GetQuestNovelList()
	{
		WaitIcon.Go( 0.8f );
		dataContainer.Cm.setTask( dataContainer.Con.GetQuestNovelList( 
				(GetQuestNovelListResponse getQuestNovelListResponse) => {
					Debug.Log ( "GetQuestNovelList Complete.\n" );

					dataContainer.NormalNovelList = getQuestNovelListResponse.Normalnovellist.ToArray();
					dataContainer.EventNovelList = getQuestNovelListResponse.Eventnovellist.ToArray();

					dataContainer.Cm.finish();
					WaitIcon.Stop();

					m_IsInitialize = true;
		}, PopupError.GetHandler( GetQuestNovelList), () => { },
				WaitIcon.Progress ) );
	}

	bool m_IsInitialize = false;
	/// <summary>
	/// Parents the menu under the manager on first use. The MainStory and EventStory modes fade
	/// straight in. Otherwise, a return from StoryView restores story, chapter and view from
	/// MyPageData, and any other entry resets slider positions, selection and cached lists to
	/// Category and reloads from the server.
	/// </summary>
	public override void Initialize()
	{
		if(transform.parent == null)
		{
			transform.parent = Manager.transform;
			transform.localScale = Vector3.one;
			transform.localPosition = Vector3.zero;
		}

		if((m_Mode == ViewMode.MainStory) || (m_Mode == ViewMode.EventStory))
		{
			PageFadeIn();
		}
		else
		{
			if(MyPageData.m_LastPage == MyPageData.LastPage.StoryView)
			{
				MyPageData.m_LastPage = MyPageData.LastPage.Non;
				m_SelectStoryIndex = MyPageData.m_LastPlayStory;
				m_SelectStoryChapterIndex = MyPageData.m_LastPlayStoryChapter;
				// 0 and 1 are the codes StartNovel writes for main and event stories.
				if(MyPageData.m_LastPlayStoryMode == 0)
					m_Mode = ViewMode.MainStoryChapter;
				else if(MyPageData.m_LastPlayStoryMode == 1)
					m_Mode = ViewMode.EventStoryChapter;

				m_IsInitialize = true;
			}
			else
			{
				MyPageData.m_SliderBarPosStory = 0f;
				MyPageData.m_SliderBarPosStoryChapter = 0f;
				m_SelectStoryIndex = 0;
				m_SelectStoryChapterIndex = 0;
				m_Mode = ViewMode.Category;

				dataContainer.QuestList = null;
				dataContainer.NormalNovelList = null;

				m_IsInitialize = false;
				GetQuestNovelList();
			}
		}
	}
	public override bool IsInitializeEnd() { return m_IsInitialize; }

	/// <summary>
	/// Instantiates the node prefab under m_Pivot and appends it to the pool; if the prefab can't
	/// be loaded, nothing is added.
	/// </summary>
	void AddNewNode()
	{
		StoryListNode from = Resources.Load< StoryListNode >( "Prefabs/MyPage/Story/StoryNode" );
		if( from != null )
		{
			StoryListNode add = UnityEngine.Object.Instantiate( from ) as StoryListNode;
			add.transform.parent = m_Pivot;
			add.transform.localScale = Vector3.one;
			m_NodeList.Add( add );
		}
	}

	/// <summary>
	/// The return point is saved first so that Initialize reopens this chapter list after the Story
	/// scene.
	/// </summary>
	void StartNovel(ChapterContainer chapter,ViewMode view_mode)
	{
		MyPageData.m_LastPage = MyPageData.LastPage.StoryView;
		MyPageData.m_LastPlayStory = m_SelectStoryIndex;
		MyPageData.m_LastPlayStoryChapter = m_SelectStoryChapterIndex;
		if((view_mode == ViewMode.MainStory) || (view_mode == ViewMode.MainStoryChapter))
			MyPageData.m_LastPlayStoryMode = 0;
		else if((view_mode == ViewMode.EventStory) || (view_mode == ViewMode.EventStoryChapter))
			MyPageData.m_LastPlayStoryMode = 1;

		BattleData.StoryOnlyFlag = true;

		// Both lists are reset to "0.0", then novel slot i goes to list i%2 at index i/2:
		// novel_no[0] goes to StoryPrevList[0] and novel_no[5] to StoryAfterList[2].
		string[][] base_list = new string[2][]{BattleData.StoryPrevList,BattleData.StoryAfterList};
		int i;
		for(i = 0; i < BattleData.StoryPrevList.Length; i++)
			BattleData.StoryPrevList[i] = "0.0";
		for(i = 0; i < BattleData.StoryAfterList.Length; i++)
			BattleData.StoryAfterList[i] = "0.0";
		for(i = 0; i < chapter.novel_no.Length; i++)
		{
			int a = i % 2;
			int b = i / 2;
			base_list[a][b] = chapter.novel_no[i];
			Debug.Log(a.ToString() + "," + b.ToString() + "," + chapter.novel_no[i].ToString());
		}
		BattleData.StoryLoadMax = 3;

		MainMenu main = MainMenu.GetInstance();
		main.ChangeSceneFade( "Story" );
	}

	/// <summary>
	/// Nodes stack 115 units apart by index, e.g. index 2 sits at y=230. With active=false the node
	/// is still shown but false is passed to its own SetActive, which is used for empty categories.
	/// </summary>
	void SetNode(int index,string title,Action click,bool active = true)
	{
		m_NodeList[index].gameObject.SetActive(true);
		m_NodeList[index].Set(title,click);
		m_NodeList[index].transform.localPosition = new Vector3(0f,0f + 115f * index,0f);
		m_NodeList[index].SetActive(active);
	}

	void PageFadeUpdate(float alpha)
	{
		m_Panel.alpha = alpha;
	}

	/// <summary>
	/// Rebuilds the nodes for the current m_Mode, then fades panel alpha from its current value to
	/// 1 over 0.15 s; iTween calls PageFadeUpdate by name on each step.
	/// </summary>
	void PageFadeIn()
	{
		SetNodes();
		Hashtable anim = new Hashtable();
		anim.Add("from",m_Panel.alpha);
		anim.Add("to",1f);
		anim.Add("time",0.15f);
		anim.Add("onupdate","PageFadeUpdate");
		anim.Add("onupdatetarget",gameObject);
		iTween.ValueTo(m_Panel.gameObject,anim);
	}

	/// <summary>
	/// Fades to 0 over 0.15 s, then iTween calls PageFadeIn, so a change to m_Mode made before this
	/// call is drawn only once the fade-out ends.
	/// </summary>
	void PageFadeOut()
	{
		Hashtable anim = new Hashtable();
		anim.Add("from",m_Panel.alpha);
		anim.Add("to",0f);
		anim.Add("time",0.15f);
		anim.Add("onupdate","PageFadeUpdate");
		anim.Add("onupdatetarget",gameObject);
		anim.Add("oncomplete","PageFadeIn");
		anim.Add("oncompletetarget",gameObject);
		iTween.ValueTo(m_Panel.gameObject,anim);
	}

	void SetCategoryNodes()
	{
		// Order matters: index 0 is event and index 1 is main, matching category_select and
		// base_list.
		string[] title_list = new string[]{
			"イベントストーリー",
			"メインストーリー",
		};

		Action[] category_select = new Action[2]
		{
			() =>
			{
				m_Mode = ViewMode.EventStory;
				PageFadeOut();
			},
			() =>
			{
				m_Mode = ViewMode.MainStory;
				PageFadeOut();
			}
		};

		StoryContainer[][] base_list = new StoryContainer[2][]
		{
			dataContainer.EventNovelList,dataContainer.NormalNovelList
		};

		for( int i = m_NodeList.Count; i < title_list.Length; i++ )
		{
			AddNewNode();
		}

		for(int i = 0; i < title_list.Length; i++)
		{
			// Per-iteration copy, so each closure keeps its own index rather than the shared loop
			// variable.
			int index = i;
			Action click = null;
			// A category with no stories still shows its node, but a tap plays the cancel sound
			// instead of opening it.
			if((base_list[i] == null) || (base_list[i].Length == 0))
			{
				click = () =>
				{
					CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				};
				SetNode(i,title_list[i],click,false);
			}
			else
			{
				click = () =>
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					category_select[index]();
				};
				SetNode(i,title_list[i],click);
			}
		}
	}

	void SetNormalStoryNodes()
	{
		// Nothing is listed when the main novel list is missing or empty.
		if((dataContainer.NormalNovelList == null) || (dataContainer.NormalNovelList.Length == 0))
			return;

		for( int i = m_NodeList.Count; i < dataContainer.NormalNovelList.Length; i++ )
		{
			AddNewNode();
		}

		for(int i = 0; i < dataContainer.NormalNovelList.Length; i++)
		{
			int index = i;
			Action click = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				m_SelectStoryIndex = index;
				MyPageData.m_SliderBarPosStory = m_Slider.value;
				m_Mode = ViewMode.MainStoryChapter;
				PageFadeOut();
			};
			string title = dataContainer.NormalNovelList[i].event_title;
			SetNode(i,title,click);
		}
	}

	void SetNormalStoryChapterNodes()
	{
		if((dataContainer.NormalNovelList == null) || (dataContainer.NormalNovelList.Length == 0))
			return;

		// m_SelectStoryIndex was set by a story node or restored from MyPageData and must lie
		// within this list.
		StoryContainer story = dataContainer.NormalNovelList[m_SelectStoryIndex];
		for( int i = m_NodeList.Count; i < story.chapter.Length; i++ )
		{
			AddNewNode();
		}

		for(int i = 0; i < story.chapter.Length; i++)
		{
			int index = i;
			Action click = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				// The chapter slider position is saved so the chapter list reopens at the same
				// scroll place after the story.
				m_SelectStoryChapterIndex = index;
				MyPageData.m_SliderBarPosStoryChapter = m_Slider.value;
				StartNovel(story.chapter[index],ViewMode.MainStoryChapter);
			};
			string title = story.chapter[i].chapter_title;
			SetNode(i,title,click);
		}
	}

	void SetEventStoryNodes()
	{
		for( int i = m_NodeList.Count; i < dataContainer.EventNovelList.Length; i++ )
		{
			AddNewNode();
		}

		for(int i = 0; i < dataContainer.EventNovelList.Length; i++)
		{
			int index = i;
			Action click = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				m_SelectStoryIndex = index;
				MyPageData.m_SliderBarPosStory = m_Slider.value;
				m_Mode = ViewMode.EventStoryChapter;
				PageFadeOut();
			};
			string title = dataContainer.EventNovelList[i].event_title;
			SetNode(i,title,click);
		}
	}

	void SetEventStoryChapterNodes()
	{
		StoryContainer story = dataContainer.EventNovelList[m_SelectStoryIndex];
		for( int i = m_NodeList.Count; i < story.chapter.Length; i++ )
		{
			AddNewNode();
		}

		for(int i = 0; i < story.chapter.Length; i++)
		{
			int index = i;
			Action click = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				m_SelectStoryChapterIndex = index;
				MyPageData.m_SliderBarPosStoryChapter = m_Slider.value;
				StartNovel(story.chapter[index],ViewMode.EventStoryChapter);
			};
			string title = story.chapter[i].chapter_title;
			SetNode(i,title,click);
		}
	}

	/// <summary>
	/// Hides all pooled nodes, then for each mode binds the return bar to one level up and builds
	/// the nodes. Category zeroes the slider. Story lists clear the saved chapter position and
	/// restore the story-list position. Chapter lists restore their position and reset the scroll
	/// only when the saved value is 0.
	/// </summary>
	void SetNodes()
	{
		int i;
		for(i = 0; i < m_NodeList.Count; i++)
			m_NodeList[i].gameObject.SetActive(false);

		MenuStatusBar bar = MenuStatusBar.GetInstance();
		if(m_Mode == ViewMode.Category)
		{
			bar.SetReturnBar(() =>
			{
				MyPageTransControl.Instance.Back();
			});
			SetCategoryNodes();
			m_Panel.Refresh();
			MyPageData.m_SliderBarPosStory = 0f;
			m_Slider.value = 0f;
			m_Slider.alpha = 0f;
			m_ScrollView.ResetPosition();
		}
		else if(m_Mode == ViewMode.MainStory)
		{
			bar.SetReturnBar(() =>
			{
				m_Mode = ViewMode.Category;
				MyPageData.m_SliderBarPosStory = m_Slider.value;
				PageFadeOut();
			});
			SetNormalStoryNodes();
			MyPageData.m_SliderBarPosStoryChapter = 0f;
			m_Panel.Refresh();
			m_ScrollView.ResetPosition();
			m_Slider.value = MyPageData.m_SliderBarPosStory;
		}
		else if(m_Mode == ViewMode.MainStoryChapter)
		{
			bar.SetReturnBar(() =>
			{
				m_Mode = ViewMode.MainStory;
				MyPageData.m_SliderBarPosStoryChapter = m_Slider.value;
				PageFadeOut();
			});
			SetNormalStoryChapterNodes();
			m_Panel.Refresh();
			m_Slider.value = MyPageData.m_SliderBarPosStoryChapter;
			if(MyPageData.m_SliderBarPosStoryChapter == 0f)
			{
				m_ScrollView.ResetPosition();
			}
		}
		else if(m_Mode == ViewMode.EventStory)
		{
			bar.SetReturnBar(() =>
			{
				m_Mode = ViewMode.Category;
				MyPageData.m_SliderBarPosStory = m_Slider.value;
				PageFadeOut();
			});
			SetEventStoryNodes();
			MyPageData.m_SliderBarPosStoryChapter = 0f;
			m_Panel.Refresh();
			m_ScrollView.ResetPosition();
			m_Slider.value = MyPageData.m_SliderBarPosStory;
		}
		else if(m_Mode == ViewMode.EventStoryChapter)
		{
			bar.SetReturnBar(() =>
			{
				m_Mode = ViewMode.EventStory;
				MyPageData.m_SliderBarPosStoryChapter = m_Slider.value;
				PageFadeOut();
			});
			SetEventStoryChapterNodes();
			m_Panel.Refresh();
			m_Slider.value = MyPageData.m_SliderBarPosStoryChapter;
			if(MyPageData.m_SliderBarPosStoryChapter == 0f)
			{
				m_ScrollView.ResetPosition();
			}
		}
	}

	/// <summary>
	/// Opens with a plain return bar, then applies IsStartMode: EventStory or MainStory overrides
	/// m_Mode, while Category leaves it alone. SetNodes then rebinds the return bar for the mode.
	/// </summary>
	public override void Begin()
	{
		gameObject.SetActive(true);

		Action callback_return = () => { MyPageTransControl.Instance.Back(); };
		MenuStatusBar bar = MenuStatusBar.GetInstance();
		bar.SetReturnBar( callback_return );
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Story);

		if(IsStartMode == ViewMode.EventStory)
			m_Mode = ViewMode.EventStory;
		else if(IsStartMode == ViewMode.MainStory)
			m_Mode = ViewMode.MainStory;

		SetNodes();
	}
	public override bool IsBeginEnd() { return true; }

	/// <summary>
	/// Resets the start mode so the next opening is not forced into a list.
	/// </summary>
	public override void Terminate()
	{
		IsStartMode = ViewMode.Category;
	}
	public override bool IsTerminateEnd() { return true; }

	public override void End()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Back input steps up one level, like the status bar's return. The slider is read before the
	/// fade rebuilds the page, so its value still belongs to the view being left.
	/// </summary>
	public override bool Prev()
	{
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		switch(m_Mode)
		{
			case(ViewMode.Category):{
				MyPageTransControl.Instance.Back();
				break;
			}
			case(ViewMode.MainStory):{
				m_Mode = ViewMode.Category;
				PageFadeOut();
				break;
			}
			case(ViewMode.EventStory):{
				m_Mode = ViewMode.Category;
				PageFadeOut();
				break;
			}
			case(ViewMode.EventStoryChapter):{
				m_Mode = ViewMode.EventStory;
				PageFadeOut();
				break;
			}
			case(ViewMode.MainStoryChapter):{
				m_Mode = ViewMode.MainStory;
				PageFadeOut();
				break;
			}
		}

		MyPageData.m_SliderBarPosStory = m_Slider.value;
		return true;
	}

	public enum ViewMode
	{
		Category,
		MainStory,
		MainStoryChapter,
		EventStory,
		EventStoryChapter,
	}
}
