/*
 * Runs the gacha draw animation screen. SetParam turns the draw's top rarity and stone type into
 * an effect level and gacha type. Initialize passes these, with EffectComplete as the finish
 * callback, to the child GachaSceneManager, and Begin starts the animation. When the effect ends,
 * EffectComplete sets GachaEffectWindow's callbacks and opens it: a single card leads to a unit
 * status screen or a popup chain, and several cards lead to the result list. SetParam must run
 * before Initialize, because Initialize reads the fields SetParam writes.
 */
using UnityEngine;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;

public class LotoAnimMenu : MenuBaseSingleton<LotoAnimMenu>
{
    [SerializeField]
    OnClickCallAction m_SkipButton;

	/// <summary>
	/// Used only for single-card results: called directly for a g_state 2 card, otherwise handed to
	/// the unit status screen.
	/// </summary>
	System.Action m_ReturnAction;
    /// <summary>
    /// Passed on to the result list screen by both the skip path and the multi-card completion
    /// path.
    /// </summary>
    System.Action m_Retry;

    int m_EffectLevel;
    /// <summary>
    /// Stays Non until SetParam runs, and Awake never sets m_EffectLevel, so it starts at 0.
    /// </summary>
    GachaSceneManager.GachaType m_GachaType;

    LotoMenuResultList.ResultType m_ResultType;

    GachaSceneManager m_GachaSceneManager;

    public enum LOTO_STONE
    {
        Normal = 0,
        Rare
    };
    public static LotoAnimMenu GetInstance()
    {
        return GetInstance("Prefabs/MyPage/Loto/LotoAnimMenu");
    }

    public override MenuManagerBase Manager
    {
        get
        {
            return LotoMenu.GetInstance();
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Looked up once here; Initialize, Begin, the skip action and the window callbacks all use
        // this reference.
        m_GachaSceneManager = GetComponentInChildren<GachaSceneManager>();

        m_ReturnAction = null;
        m_Retry = null;

        m_GachaType = GachaSceneManager.GachaType.Non;
        m_ResultType = LotoMenuResultList.ResultType.Noraml;

        // The menu stays hidden until Begin shows it.
        gameObject.SetActive(false);
    }

    public override void Initialize()
    {
        BackGroundManager.DisableBG();

        MenuFrame.SetTitlePlateActive(false);
        MenuStatusBar.GetInstance().DisableBar();

        m_SkipButton.gameObject.SetActive(false);
        // Uses whatever the last SetParam call stored in m_EffectLevel and m_GachaType.
        m_GachaSceneManager.Initilaize( EffectComplete, m_EffectLevel, m_GachaType );
    }

    public override void Begin()
    {
        gameObject.SetActive(true);
        m_GachaSceneManager.Begin();

        // Skipping is set up only when more than one card was drawn and user data is loaded.
        if (dataContainer.GachaResultList.Length > 1 && dataContainer.UserBase != null)
        {
            m_SkipButton.m_Action = () =>
            {
                m_GachaSceneManager.ForceRelease();
                // Skipping bypasses GachaEffectWindow's OnComplete, so the new juel and money are
                // copied here instead.
                End();
                if (dataContainer.UserBase != null)
                {
                    dataContainer.UserBase.juel = dataContainer.GachaNewJuel;
                    dataContainer.UserBase.money = dataContainer.GachaNewMoney;
                }
                MyPageTransControl.Instance.Trans("LotoResultListMenu", new MyPageTransControl.LOTO_RESULTLIST_INFO(m_ResultType, m_Retry));
                BackGroundManager.SetBG((int)BackGroundManager.BGType.MYPAGE_LOTO);
            };

            System.Action a = () => {
                m_SkipButton.gameObject.SetActive(true);
            };
            // The skip button stays hidden until the scene manager invokes this action.
            m_GachaSceneManager.SetSkipDraw(a);
        }
    }

    public override void End()
    {
        BackGroundManager.EnableBG();
        GachaEffectWindow.Close();

        m_SkipButton.gameObject.SetActive(false);

        gameObject.SetActive(false);
    }

    public override bool Prev()
    {
        // The back key skips only while the skip button is visible, and returns whether it did.
        if ( m_SkipButton.gameObject.activeSelf )
        {
            m_SkipButton.m_Action();
            return true;
        }
        return false;
    }

    public void SetTutorialWait( bool wait_active )
    {
        m_GachaSceneManager.SetTutorialWait( wait_active );
    }

    public void SetParam(System.Action return_act, LotoMenuResultList.ResultType result_type, LOTO_STONE stone_type = LOTO_STONE.Rare, int top_rarity = 0, System.Action retry = null)
    {
        m_ReturnAction = return_act;
        m_ResultType = result_type;
        m_Retry = retry;

        // For example, top_rarity 0 or 1 gives level 1, 3 gives level 2, and 4 or more gives level
        // 3.
        if (top_rarity < 2)
        {
            m_EffectLevel = 1;
        }
        else if (top_rarity < 4)
        {
            m_EffectLevel = 2;
        }
        else
        {
            m_EffectLevel = 3;
        }

        // Any other stone value leaves m_GachaType as it was.
        if (stone_type == LOTO_STONE.Normal)
        {
            m_GachaType = GachaSceneManager.GachaType.Friend;
        }
        else if (stone_type == LOTO_STONE.Rare)
        {
            m_GachaType = GachaSceneManager.GachaType.Rare; // 恋愛石
        }
    }

    void EffectComplete()
    {
        FadeManager.Instance.Wait(true);

        // Stays -1 unless several cards were drawn with user data loaded and the gacha type is not
        // Friend.
        int list_no = -1;
        if ( dataContainer.GachaResultList.Length == 1)
        {
            // For a single g_state 2 card, the message popups run after the last animation and the
            // return action runs on completion, with no unit status screen.
            if (dataContainer.GachaResultList[0].g_state == 2 )
            {
                GachaEffectWindow.OnLastaAnimEnd = () => { NotifyPopup(); };
            }
            else
            {
                GachaEffectWindow.OnLastaAnimEnd = null;
            }
            GachaEffectWindow.OnFadeEnd = () => { };
            GachaEffectWindow.OnComplete = () =>
            {
                dataContainer.UserBase.juel = dataContainer.GachaNewJuel;
                dataContainer.UserBase.money = dataContainer.GachaNewMoney;
                if (dataContainer.GachaResultList[0].g_state == 2)
                {
                    if (m_ReturnAction != null) m_ReturnAction();
                }
                else
                {
                    MyPageTransControl.Instance.Trans("LotoUnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(1, dataContainer.GachaResultList[0].user_card_id, m_ReturnAction, null));
                }
            };
        }
        else
        {
            GachaEffectWindow.OnLastaAnimEnd = null;
            GachaEffectWindow.OnFadeEnd = () => { };
            GachaEffectWindow.OnComplete = () =>
            {
                if (dataContainer.UserBase != null)
                {
                    dataContainer.UserBase.juel = dataContainer.GachaNewJuel;
                    dataContainer.UserBase.money = dataContainer.GachaNewMoney;
                }
                MyPageTransControl.Instance.Trans("LotoResultListMenu", new MyPageTransControl.LOTO_RESULTLIST_INFO(m_ResultType, m_Retry));
            };

            if (dataContainer.UserBase != null)
            {
                GachaEffectWindow.OnNextGachaAnim = () =>
                {
                    m_GachaSceneManager.NextGachaAnim();
                };

                GachaEffectWindow.OnForceRelease = () =>
                {
                    m_GachaSceneManager.ForceReleaseOnly();
                };

				// Friend draws, which come from the Normal stone, keep -1; other draws ask the
				// scene manager for the list number.
				if( m_GachaType == GachaSceneManager.GachaType.Friend ){
					list_no = -1;
				}else{
					list_no  = m_GachaSceneManager.GetListNo();
				}
            }
        }
        GachaEffectWindow.Open(dataContainer.GachaResultList, list_no);
    }

    void NotifyPopup()
    {
        // Collects only g_state 2 cards that have a non-empty message.
        List<UserDetailCardContainer> m_payout_list = new List<UserDetailCardContainer>();

        for (int i = 0; i < dataContainer.GachaResultList.Length; i++)
        {
            if (dataContainer.GachaResultList[i].g_state == 2 && dataContainer.GachaResultList[i].g_message != null && dataContainer.GachaResultList[i].g_message != string.Empty)
            {
                m_payout_list.Add(dataContainer.GachaResultList[i]);
            }
        }

        System.Action notify_popup = null;
        // Declared before it is assigned so the lambda can call itself. Each OK closes the current
        // popup and shows the next message, so two messages give two popups in order, and the
        // chain stops when the list is empty.
        notify_popup = () =>
        {
            if (m_payout_list.Count > 0)
            {
                string card_text = m_payout_list[0].g_message;
                m_payout_list.Remove(m_payout_list[0]);

                new PopupMessage.Builder()
                    .setTitle("確認")
                    .setText(card_text)
                    .setSortOrder(20)
                    .addButton(PopupButton.typeOk, (x) =>
                    {
                        x.close();
                        notify_popup();
                    })
                    .open();
            }
        };
        notify_popup();
    }
}
