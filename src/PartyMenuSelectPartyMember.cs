/*
 * Member selection screen: shows the shared card list in party-member mode for the deck and slot
 * in SelectDeckIndex and SelectMemberIndex. Picking a card sends an update-deck request. On
 * success the cached deck list is replaced and the screen goes back. Codes 530 and 531 show a
 * popup first, and any other code goes back directly. Viewing a card opens the unit status screen,
 * whose return comes back here.
 */
using UnityEngine;
using LitJson.CalreTo;
using CalreTo;
using System;


public class PartyMenuSelectPartyMember : MenuBaseSingleton<PartyMenuSelectPartyMember>
{
    /// <summary>
    /// Deck and slot the picked card is written to. Begin copies both to the card list, and
    /// UpdateDeck sends both in the request.
    /// </summary>
    public int SelectDeckIndex;
    public int SelectMemberIndex;
    /// <summary>
    /// Card picked in the list, held until UpdateDeck builds its request.
    /// </summary>
    private long m_UpdateDeckUserCardId;
    /// <summary>
    /// true only until the next Begin. Begin passes it to the card list as ResetPosition and then
    /// clears it, so later visits keep the list position unless it is set to true again.
    /// </summary>
    private bool m_IsResetListPosition = true;


    public bool isResetListPosition
    {
        get { return m_IsResetListPosition; }
        set { m_IsResetListPosition = value; }
    }


	public static PartyMenuSelectPartyMember GetInstance()
    {
        return MenuBaseSingleton<PartyMenuSelectPartyMember>.GetInstance("Prefabs/MyPage/Party/SelectPatryMemberMenu");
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

    
    public override bool IsInitializeEnd()
    {
        return true;
    }

    private void UpdateDeck()
    {
        // Declared as null before being assigned so the lambda can pass itself to
        // PopupError.GetHandler as the retry action.
        System.Action update_deck = null;
        update_deck = () =>
        {
            WaitIcon.Go(0.8f);

            dataContainer.Cm.setTask(
                dataContainer.Con.UpdateDeck(
                    m_UpdateDeckUserCardId,
                    SelectDeckIndex,
                    SelectMemberIndex,
                    (getUpdateDeckResponse) =>
                    {
                        Debug.Log("UpdateDeck Complete.\n");
                        // finish and WaitIcon.Stop run before the result code is checked, so every
                        // outcome below ends the task the same way.
                        dataContainer.Cm.finish();
                        WaitIcon.Stop();
                        if (getUpdateDeckResponse.Rescode == 0)
                        {
                            //更新したデッキカードリストをセットし直す
                            dataContainer.UserDeckList = getUpdateDeckResponse.UserDeckList.ToArray();
                            // The cached deck list is replaced with the response's list and pushed
                            // to UpdateUserDeck before going back.
                            dataContainer.UpdateUserDeck(dataContainer.UserDeckList);
                            
                            ReturnAction();
                        }
                        else if(getUpdateDeckResponse.Rescode == 530 || getUpdateDeckResponse.Rescode == 531)
                        {
                            // Codes 530 and 531 each get a confirmation popup with their own
                            // message. Pressing OK closes it and goes back like a success, but
                            // without touching the cached decks.
                            string title = string.Empty;
                            string text = string.Empty;
                            if(getUpdateDeckResponse.Rescode == 530)
                            {
                                title = "確認";
                                text = "[FF0000]ギルドバトル開催中はデッキの変更ができません。[-]";
                            }
                            else if(getUpdateDeckResponse.Rescode == 531)
                            {
                                title = "確認";
                                text = "[FF0000]ギルドバトルイベント開催中はデッキの変更ができません。[-]";
                            }
                            var builder = new PopupMessage.Builder();
                            builder
                                .setTitle(title)
                                .setText(text)
                                .addButton(PopupButton.typeOk, (x) => { x.close(); ReturnAction(); })
                                .open();
                        }
                        else
                        {
                            // Any other code goes back straight away and leaves the cached deck
                            // list unchanged.
                            MyPageTransControl.Instance.Back();
                        }

                    },
                    PopupError.GetHandler(update_deck),
                    () => { },
                    new System.Action<float>(WaitIcon.Progress)
                )
            );
        };
        update_deck();

    }

    public override void Begin()
    {
        gameObject.SetActive(true);
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.SelectParty);

        Action<long> ListDetail = (user_card_id) =>
        {
			MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);
			MyPageTransControl.Instance.Trans(
                "UnitStatusParam",
                new MyPageTransControl.UNIT_STATUS_INFO(
                    UnitStatusParam.ListType_GetMyUnit,
                    user_card_id,
                    () => { MyPageTransControl.Instance.Back(); }
                )
            );
		};

        // Picking a card stores its id and sends the update at once, with no confirmation step.
        Action<long> PickUpCard = (user_card_id) =>
        {
            m_UpdateDeckUserCardId = user_card_id;
            this.UpdateDeck();
        };

        // The status bar's return button and Prev both go back through ReturnAction.
        MenuStatusBar.GetInstance().SetReturnBar(() => ReturnAction());

		MainMenu.GetInstance().hasCardList.SelectDeckIndex = SelectDeckIndex;
        MainMenu.GetInstance().hasCardList.SelectMemberIndex = SelectMemberIndex;
        MainMenu.GetInstance().hasCardList.ResetPosition = m_IsResetListPosition;
        m_IsResetListPosition = false;
        // Detail is bound to the first and third callbacks and picking to the second.
        MainMenu.GetInstance().hasCardList.Set(CardList.MODE.PARTY_MEMBER, ListDetail, PickUpCard, ListDetail);
    }
    

    public override bool IsBeginEnd()
    {
        return true;
    }

    public override void Terminate()
    {
    }

    public override bool IsTerminateEnd()
    {
        return true;
    }

    public override void End()
    {
		// The card list belongs to MainMenu and is shared, so leaving this screen hides it as well
		// as this menu.
		MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);
		gameObject.SetActive(false);
    }

    private void ReturnAction()
    {
        MyPageTransControl.Instance.Back();
    }

    /// <summary>
    /// Ignored while any popup is open. Unlike the deck screen, this plays no cancel sound.
    /// </summary>
    public override bool Prev()
    {
		if (PopupBase.PopupBaseTotal() > 0)
		{
			return false;
		}

		ReturnAction();
        return true;
    }
}
