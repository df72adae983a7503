/*
 * Top page of the Other menu: a set of buttons, each leading to another menu or, for the tutorial
 * button, to a replayed tutorial battle. Awake collects the OnClickCallAction components under the
 * object into m_Clicks, and Start, which Unity runs after Awake, binds an action to each by key.
 * The lifecycle methods only toggle visibility, title plate, background and status bar.
 */
using System.Collections.Generic;

using UnityEngine;
using CalreTo.SummonRoad;

public class OtherMenuTop : MenuBaseSingleton< OtherMenuTop >
{
	/// <summary>
	/// Keyed by string; Start looks up fixed keys, and a key absent from the prefab throws
	/// KeyNotFoundException.
	/// </summary>
	Dictionary< string , OnClickCallAction > m_Clicks;

	public static OtherMenuTop GetInstance() { return MenuBaseSingleton<OtherMenuTop>.GetInstance("Prefabs/MyPage/Other/OtherTopMenu"); }
	public override MenuManagerBase Manager { get { return OtherMenu.GetInstance(); } }

	protected override void Awake()
	{
		base.Awake();
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject,false);
		gameObject.SetActive(false);
	}

	public override void Initialize()
	{
	}
	public override bool IsInitializeEnd() { return true; }

	public override void Begin()
	{
		gameObject.SetActive(true);

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Menu);
		BackGroundManager.SetBG((int)BackGroundManager.BGType.MYPAGE);

		// This page shows no status bar; back input reaches Prev.
		MenuStatusBar bar = MenuStatusBar.GetInstance();
		bar.DisableBar();
	}
	public override bool IsBeginEnd() { return true; }

	public override void Terminate()
	{
	}
	public override bool IsTerminateEnd() { return true; }

	public override void End()
	{
		gameObject.SetActive(false);
	}

	public override bool Prev()
	{
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}

	void Start()
	{
		// Each ordinary button plays the tap sound and asks MyPageTransControl to move to the
		// named menu with a null argument.
		m_Clicks["Badge"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("ArtifactMenu", null);
		};
		m_Clicks["Setting"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("SettingMenu", null);
		};
		m_Clicks["Profile"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("MyProfileMenu", null);
		};
		m_Clicks["Friend"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("FriendMenu", null);
		};
		m_Clicks["CardList"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("CardListMenu", null);
		};
		m_Clicks["SerialCode"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("SerialCodeMenu", null);
		};
        m_Clicks["FullDownload"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            MyPageTransControl.Instance.Trans("DownloadMenu", null);
        };
		m_Clicks["Item"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("ItemMenu", null);
		};
		m_Clicks["HowToPlay"].m_Action = () =>
		{
	        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("HowToPlayMenu", null);
		};
		m_Clicks["Rule"].m_Action = () =>
		{
	        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("RuleMenu", null);
		};
		// Unlike the other buttons, this one plays the cancel sound and leaves the menu system. It
		// builds a new quest info with the tutorial category, marks LastPage as ReBattleTutorial
		// and loads the BattleLoad scene.
		m_Clicks["ReTutorial"].m_Action = () =>
		{
	        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			dataContainer.QuestInfo = new LitJson.CalreTo.DbResQuest();
			dataContainer.QuestInfo.category = Global.QUEST_CATEGORY_TUTORIAL;
			MyPageData.m_LastPage = MyPageData.LastPage.ReBattleTutorial;
	        MainMenu main = MainMenu.GetInstance();
	        main.ChangeSceneFade( "BattleLoad" );
		};
		m_Clicks["Story"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("StoryMenu", null);
		};
	}
}
