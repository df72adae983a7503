/*
 * Drives the quest world-select menu, which switches between the world map and two sub-menus,
 * event quests and hero quests, through two animated buttons it spawns from prefabs. Initialize
 * must run before Begin: it rebuilds the button instances, and Begin then wires their click
 * actions, picks the status bar and plays the resting animations for the chosen starting mode.
 * SetEventQuest and SetHeroQuest toggle m_MenuState between a sub-menu and SelectWorld, drive page
 * transitions and fade the matching sub-menu. Prev sends the back action through those same
 * methods, and Update opens a pending review popup only while in SelectWorld.
 */
using UnityEngine;

public class QuestMenuWorld : MenuBaseSingleton<QuestMenuWorld> {
	/// <summary>
	/// Non is the state before Begin. AppReview is held while the review popup is open, and Update
	/// does nothing in it until the popup's callback restores SelectWorld.
	/// </summary>
	enum MenuState
	{
		Non = 0,
		SelectWorld,
		SelectEvent,
		SelectHero,
        SelectRaid,
		AppReview
	}

	[SerializeField]
	private Transform m_EventButtonPivot = null;
	[SerializeField]
	private Animator m_EventButtonAnimPrefab = null;
	private Animator m_EventButtonAnim = null;
	private BoxCollider m_EventButtonCollider = null;
	private OnClickCallAction m_EventButton = null;

	[SerializeField]
	private Transform m_HeroButtonPivot = null;
	[SerializeField]
	private Animator m_HeroButtonAnimPrefab = null;
	private Animator m_HeroButtonAnim = null;
	private BoxCollider m_HeroButtonCollider = null;
	private OnClickCallAction m_HeroButton = null;

	/// <summary>
	/// Prev, Update and both toggle methods branch on this value.
	/// </summary>
	private MenuState m_MenuState = MenuState.Non;

	public static QuestMenuWorld GetInstance()
	{
		string menuFollPath = "Prefabs/MyPage/Quest/SelectWorldMenu";
		return MenuBaseSingleton<QuestMenuWorld>.GetInstance(menuFollPath);
	}

	#region StartingMode
	private enum StartingMode
	{
		WorldSelect,
		EventQuest,
		HeroQuest
	}
	/// <summary>
	/// Only Begin reads this. Awake and Terminate reset it to WorldSelect.
	/// </summary>
	private StartingMode m_StartingMode = StartingMode.WorldSelect;
	#endregion

	#region Utility
	public MenuManagerBase Manager
	{
		get
		{
			return QuestMenu.GetInstance();
		}
	}

	public bool FastView
	{
		get
		{
			return MainMenu.GetInstance().hasQuestWorldMap.FastView;
		}
		set
		{
			MainMenu.GetInstance().hasQuestWorldMap.FastView = value;
		}
	}
	#endregion

	#region Stasrting setting
	public void DefaultStarting()
	{
		m_StartingMode = StartingMode.WorldSelect;
	}
	public void EventQuestStarting()
	{
		m_StartingMode = StartingMode.EventQuest;
	}
	public void HeroQuestStarting()
	{
		m_StartingMode = StartingMode.HeroQuest;
	}
	#endregion //メニューの開始設定

	#region MenuState
	/// <summary>
	/// Acts as a toggle. Outside SelectEvent it pushes the event page, animates the event button to
	/// its selected pose, hides the hero button and fades in the event menu. Inside SelectEvent it
	/// reverses all of that. A button tap passes true and Prev passes false.
	/// </summary>
	void SetEventQuest (bool button)
	{
		if (m_MenuState != MenuState.SelectEvent) 
		{
			m_MenuState = MenuState.SelectEvent;

			MyPageTransControl.Instance.Trans("EventQuestMenu", true);

			m_EventButtonAnim.Play("q_btn_event1");
			m_HeroButtonAnim.Play("q_btn_heroVanish_D");

			QuestMenuEvent.GetInstance().FadeIn();

		}
		else
		{
			m_MenuState = MenuState.SelectWorld;
			m_EventButtonAnim.Play("q_btn_world1");
			m_HeroButtonAnim.Play ("q_btn_heroAppear");

			QuestMenuEvent.GetInstance().FadeOut();

			// For a tap, Back only lands on the world menu when that was the previous page.
			// Otherwise the code transitions to it explicitly.
			if (button)
			{
				if (MyPageTransControl.Instance.GetPreviousCode == "QuestWorldMenu")
				{
					MyPageTransControl.Instance.Back();
				}
				else
				{
					MyPageTransControl.Instance.Trans("QuestWorldMenu", null);
				}
				return;
			}

			MyPageTransControl.Instance.Back();
		}
	}




	/// <summary>
	/// Mirrors SetEventQuest for the hero sub-menu, with the roles of the two button animations
	/// swapped.
	/// </summary>
	void SetHeroQuest (bool button)
	{
		if(m_MenuState != MenuState.SelectHero)
		{
			m_MenuState = MenuState.SelectHero;

			MyPageTransControl.Instance.Trans("HeroQuestMenu", true);

			m_EventButtonAnim.Play("q_btn_eventVanish_D");
			m_HeroButtonAnim.Play("q_btn_hero1");

			QuestMenuSelectHero.GetInstance().FadeIn();
		}
		else
		{
			m_MenuState = MenuState.SelectWorld;
			m_EventButtonAnim.Play ("q_btn_eventAppear");
			m_HeroButtonAnim.Play ("q_btn_hworld1");

			QuestMenuSelectHero.GetInstance().FadeOut();

			if (button)
			{
				if (MyPageTransControl.Instance.GetPreviousCode == "QuestWorldMenu")
				{
					MyPageTransControl.Instance.Back();
				}
				else
				{
					MyPageTransControl.Instance.Trans("QuestWorldMenu", null);
				}
				return;
			}

			MyPageTransControl.Instance.Back();
		}
	}
	#endregion

	#region 
	/// <summary>
	/// Runs with the object hidden. Any existing button instances are destroyed before new ones are
	/// made, so calling it again does not stack duplicate buttons under the pivots.
	/// </summary>
	public override void Initialize()
	{
		m_MenuState = MenuState.Non;

		MainMenu.GetInstance().hasQuestWorldMap.Initialize();

        //クエストチュートリアル
        if (!MyPageTutorialData.Get(MyPageTutorialData.TutorialType.Quest))
        {
            // The callback marks the quest tutorial as seen, so the registration happens only
            // until that flag is set.
            MyPageTutorialManager.Set(MyPageTutorialManager.Type.Quest, () =>
            {
                MyPageTutorialData.Set(MyPageTutorialData.TutorialType.Quest, true);
            });
        }

		gameObject.SetActive(false);

		if(m_EventButtonAnim != null)
		{
			GameObject.Destroy(m_EventButtonAnim.gameObject);
		}

		m_EventButtonAnim = (Animator)GameObject.Instantiate(m_EventButtonAnimPrefab, transform.position, Quaternion.identity);
		m_EventButtonAnim.transform.parent = m_EventButtonPivot;
		// The prefab's world position is reused as the local offset under the pivot.
		m_EventButtonAnim.transform.localPosition = m_EventButtonAnimPrefab.transform.position;
		m_EventButtonAnim.transform.localScale = Vector3.one * 1.1f;

		if(m_HeroButtonAnim != null)
		{
			GameObject.Destroy(m_HeroButtonAnim.gameObject);
		}

		m_HeroButtonAnim = (Animator)GameObject.Instantiate(m_HeroButtonAnimPrefab, transform.position, Quaternion.identity);
		m_HeroButtonAnim.transform.parent = m_HeroButtonPivot;
		m_HeroButtonAnim.transform.localPosition = m_HeroButtonAnimPrefab.transform.position;
		m_HeroButtonAnim.transform.localScale = Vector3.one * 1.1f;
	}


	/// <summary>
	/// Readiness depends only on the world map finishing its own initialization.
	/// </summary>
	public override bool IsInitializeEnd()
	{
		return MainMenu.GetInstance().hasQuestWorldMap.IsInitializeEnd();
	}

    /// <summary>
    /// Guards the raid action so that repeated taps start only one transition to RaidMainMenu per
    /// Begin.
    /// </summary>
    bool MyRaidMoveFlg = false;

	public override void Begin()
	{
		gameObject.SetActive(true);
        MyRaidMoveFlg = false;

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.World);

		// Base 設定.
		BackGroundManager.SetBG((int)BackGroundManager.BGType.MYPAGE);

		// 初期設定.
		m_MenuState = MenuState.SelectWorld;

		// チュートリアル1
		if (!MyPageTutorialData.Get(MyPageTutorialData.TutorialType.Quest)) 
		{
			MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Quest);
		}

		// The wait icon is stopped only once QuestMenu reports it is initialized.
		if (QuestMenu.GetInstance().isInited)
		{
			WaitIcon.Stop();
		}

        // The raid bar, with its tap action, is shown only when raid info exists and appeared_boss
        // is above zero.
        if (dataContainer.CommonRaidInfo != null && dataContainer.CommonRaidInfo.appeared_boss > 0)
        { 
			System.Action action = delegate()
			{
				if(MyRaidMoveFlg == false)
				{
	                MyRaidMoveFlg = true;
			        MyPageTransControl.Instance.Trans("RaidMainMenu", false);
				}
			};

            MenuStatusBar.GetInstance().SetHpExpRaidBar(action);
        }
        else
        {
            MenuStatusBar.GetInstance().SetHpExpBar();
        }

        // ボタンイベントパート.
        UIWidget eventWidget = m_EventButtonAnim.gameObject.SafeGetComponent<UIWidget>();
		// Both buttons are 120 by 120. The hero widget uses depth 7 against 6 here, so it draws
		// above the event button where they overlap.
		eventWidget.width = 120;
		eventWidget.height = 120;
		eventWidget.depth = 6;
		eventWidget.autoResizeBoxCollider = true;
		eventWidget.ResizeCollider();

		m_EventButtonCollider = m_EventButtonAnim.gameObject.SafeGetComponent<BoxCollider>();
		m_EventButton = m_EventButtonAnim.gameObject.SafeGetComponent<OnClickCallAction>();
		// Plain assignment replaces the action on every Begin, so handlers do not pile up.
		m_EventButton.m_Action = delegate()
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			SetEventQuest(true);
		};

		// ボタンヒーローパート.
		UIWidget heroWidget = m_HeroButtonAnim.gameObject.SafeGetComponent<UIWidget>();
		heroWidget.width = 120;
		heroWidget.height = 120;
		heroWidget.depth = 7;
		heroWidget.autoResizeBoxCollider = true;
		heroWidget.ResizeCollider();

		m_HeroButtonCollider = m_HeroButtonAnim.gameObject.SafeGetComponent<BoxCollider>();
		m_HeroButton = m_HeroButtonAnim.gameObject.SafeGetComponent<OnClickCallAction>();
		m_HeroButton.m_Action = delegate()
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			SetHeroQuest(true);
		};

		MainMenu.GetInstance().hasQuestWorldMap.Begin();

		// The state is set directly rather than through SetEventQuest or SetHeroQuest, so no
		// transition or FadeIn is issued here. Only the resting "default" poses are played.
		if (m_StartingMode == StartingMode.EventQuest) 
		{
			m_MenuState = MenuState.SelectEvent;
			m_EventButtonAnim.Play("q_btn_worlddefault");
			m_HeroButtonAnim.Play("q_btn_heroVanishdefault");
			
		}
		else if (m_StartingMode == StartingMode.HeroQuest) 
		{
			m_MenuState = MenuState.SelectHero;
			m_EventButtonAnim.Play("q_btn_eventVanishdefault");
			m_HeroButtonAnim.Play("q_btn_hworld2default");
		}
		else
		{
			m_EventButtonAnim.Play("q_btn_eventdefault");
			m_HeroButtonAnim.Play("q_btn_herodefault");
		}
	}

	public override void Terminate()
	{
		DefaultStarting();
	}

	public override void End()
	{
		MainMenu.GetInstance().hasQuestWorldMap.End();

		gameObject.SetActive(false);
	}

	/// <summary>
	/// The cancel sound always plays and true is always returned. In Non or AppReview nothing else
	/// happens.
	/// </summary>
	public override bool Prev()
	{
        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        if (m_MenuState == MenuState.SelectEvent) 
		{
			SetEventQuest(false);
		}
		else if (m_MenuState == MenuState.SelectHero) 
		{
			SetHeroQuest(false);
		}
		else if (m_MenuState == MenuState.SelectWorld) 
		{
			// The page goes back only when both button animators are in looping states. A back
			// press during a non-looping button animation is ignored.
			if (m_EventButtonAnim.GetCurrentAnimatorStateInfo(0).loop)
			{
				if (m_HeroButtonAnim.GetCurrentAnimatorStateInfo(0).loop)
				{
					MyPageTransControl.Instance.Back();
				}
			}
		}

		return true;
	}

	/// <summary>
	/// The menu stays hidden until Begin activates it.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		DefaultStarting();

		gameObject.SetActive(false);
	}

	private void Update()
	{
		switch (m_MenuState) 
		{
			case MenuState.Non:
				break;

			case MenuState.SelectWorld:
				// The flag is cleared as soon as it is seen. Switching to AppReview stops any
				// recheck until the popup's callback returns to SelectWorld.
				if( dataContainer.IsPopupReviewWindow )
				{
					dataContainer.IsPopupReviewWindow = false;
					m_MenuState = MenuState.AppReview;
					System.Action eventAction = delegate()
						{
							m_MenuState = MenuState.SelectWorld;
						};
					OpenReviewWindow reviewPopup = new OpenReviewWindow();
					reviewPopup.Open(eventAction);
				}
				break;

			case MenuState.SelectEvent:
				break;
		}
	}
	#endregion
}
