/*
 * Summary screen of the party menu. It shows the shared card list in summary mode, where every
 * card callback opens the unit status screen. It highlights the summary side button while active
 * and queues the party tutorial until that tutorial has finished. Back goes to the previous screen
 * unless a popup is open.
 */
using UnityEngine;
using System;
using CalreTo;

public class PartyMenuSummary : MenuBaseSingleton<PartyMenuSummary>
{
    private TweenAlpha m_TweenAlpha;
    /// <summary>
    /// Passed to the card list as ResetPosition on every Begin. Unlike the member screen, it is
    /// never cleared here.
    /// </summary>
    private bool m_SetCardList = true;

    public bool isSetCardList
    {
        get { return m_SetCardList; }
        set { m_SetCardList = value; }
    }

	public static PartyMenuSummary GetInstance()
    {
		return MenuBaseSingleton<PartyMenuSummary>.GetInstance("Prefabs/MyPage/Party/SummaryMenu");
	}

    public override MenuManagerBase Manager
    {
        get { return PartyMenu.GetInstance(); }
    }

	protected override void Awake()
	{
		base.Awake();

		// 初期状態は非表示
		gameObject.SetActive(false);
	}

    public override void Initialize()
    {
    }

    public override void Begin()
    {
		gameObject.SetActive(true);
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Summary);
        BackGroundManager.SetBG();

		// The card list is shared through MainMenu. The detail callback hides it before switching
		// to the unit status screen.
		MainMenu.GetInstance().hasCardList.gameObject.SetActive(true);

		Action<long> ListDetail = (id) =>
		{
			MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);
            MyPageTransControl.Instance.Trans(
                "UnitStatusParam",
                new MyPageTransControl.UNIT_STATUS_INFO(
                    UnitStatusParam.ListType_GetMyUnit,
                    id,
                    () => { MyPageTransControl.Instance.Back(); }
                )
            );
        };

        Action PickUpCard = () =>
        {
            MenuStatusBar.GetInstance().DisableBar();
        };


		// チュートリアルのフラグを確認する
		bool result = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.PartyTop);
		if (!result)		// falseだったらチュートリアルを実行する
		{
			MyPageTutorialManager.Set(MyPageTutorialManager.Type.Party, () =>
			{
				// フラグを更新する
				MyPageTutorialData.Set(MyPageTutorialData.TutorialType.PartyTop, true);
			});
        }

        MenuStatusBar.GetInstance().DisableBar();

        MainMenu.GetInstance().hasCardList.ResetPosition = m_SetCardList;
		// All three list callbacks open the detail screen.
		MainMenu.GetInstance().hasCardList.Set(CardList.MODE.SUMMARY, ListDetail, ListDetail, ListDetail);
        MainMenu.GetInstance().hasCardList.SetSideMenuSprite(CardList.SideButtonType.Summary, true);
		MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Party);
    }

    public override bool IsBeginEnd()
    {
        return true;
    }

    public override void Terminate()
    {
        // Undoes the side-menu highlight that Begin turned on.
        MainMenu.GetInstance().hasCardList.SetSideMenuSprite(CardList.SideButtonType.Summary, false);
    }

    public override bool IsTerminateEnd()
    {
        return true;
    }

    public override void End()
    {
        gameObject.SetActive(false);
    }

    public override bool Prev()
    {
		if (PopupBase.PopupBaseTotal() > 0)
		{
			return false;
		}

		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        MyPageTransControl.Instance.Back();
        return true;
    }
}
