/*
 * Deck selection screen of the party menu. Initialize builds eight deck nodes under the
 * center-on-child scroll and fills each one with a deck's four cards. The decks are rotated so the
 * first node shows TopDeckIndex. Initialize also wires node callbacks that open member selection
 * or card detail. Begin shows the screen and makes the page indicator follow whichever node is
 * centered. Terminate reads the centered deck back into TopDeckIndex and the active quest deck, so
 * the next Initialize starts from that deck.
 */
using System;
using System.Collections.Generic;
using CalreTo;
using LitJson.CalreTo;
using UnityEngine;

public class PartyMenuSelectParty : MenuBaseSingleton<PartyMenuSelectParty>
{
    /// <summary>
    /// Must be set before Begin or Prev runs: Begin hands it to the status bar's return button and
    /// Prev calls it directly.
    /// </summary>
    public System.Action m_ReturnAct;
    [SerializeField]
    private ListScrollButton m_Left = null;
    [SerializeField]
    private ListScrollButton m_Right = null;
    [SerializeField]
    private ScrollButton m_ScrollButton = null;
    [SerializeField]
    private UICenterOnChild m_Center = null;
    [SerializeField]
    private UIPanel m_Panel = null;
    [SerializeField]
    private OnClickCallAction m_ChangeViewButton = null;
    [SerializeField]
    private UILabel MyHelpMessage;
    /// <summary>
    /// Deck shown on the first node. Terminate stores the centered deck here, so the next
    /// Initialize rotates the nodes to start from it.
    /// </summary>
    private int m_TopDeckIndex;
    /// <summary>
    /// Either 0 or 1. The change-view button flips it and pushes the value to every node.
    /// </summary>
    private int m_IsViewLvHpAtkDef;
    private List<DeckOrderManager> m_Nodes = new List<DeckOrderManager>();
    
    public int TopDeckIndex
    {
        get { return m_TopDeckIndex; }
        set { m_TopDeckIndex = value; }
    }

    public static PartyMenuSelectParty GetInstance()
    {
        return MenuBaseSingleton<PartyMenuSelectParty>.GetInstance("Prefabs/MyPage/Party/SelectPartyMenu");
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
        // もし足りない分があれば、作成
        if (m_Nodes.Count < 8)
        {
            // Nodes are only created up to a count of eight and are kept in m_Nodes, so a repeated
            // Initialize reuses them instead of instantiating again.
            DeckOrderManager prefab = Resources.Load<DeckOrderManager>("Prefabs/MyPage/Party/DeckOrderNode");

            for (int i = m_Nodes.Count; i < 8; i++)
            {
                DeckOrderManager card = (DeckOrderManager)Instantiate(prefab, Vector3.zero, Quaternion.identity);
                card.transform.SetParent(m_Center.transform, false);
                card.name = "DeckNode" + i.ToString();

                m_Nodes.Add(card);
            }
        }

        // Resets the panel's x clip offset and x position together so the scroll view returns to
        // its first node. The y and z values are kept.
        m_Panel.clipOffset = new Vector2(0.0f, m_Panel.clipOffset.y);
        m_Panel.transform.localPosition = new Vector3(0.0f, m_Panel.transform.localPosition.y, m_Panel.transform.localPosition.z);

        int max = m_Nodes.Count;
        for (int load_count = 0; load_count < max; load_count++)
        {
            // Rotates the decks so node 0 shows TopDeckIndex. With TopDeckIndex 5 and eight nodes,
            // the nodes show decks 5, 6, 7, 0, 1, 2, 3, 4. view_deck_no is declared inside the
            // loop, so each closure below captures its own value.
            int view_deck_no = (TopDeckIndex + load_count) % max;

            // Slots 0 to 3 of the deck, in slot order.
            UserDetailCardContainer[] cards = new UserDetailCardContainer[]
            {
                dataContainer.GetUserDeckCard(view_deck_no, 0),
                dataContainer.GetUserDeckCard(view_deck_no, 1),
                dataContainer.GetUserDeckCard(view_deck_no, 2),
                dataContainer.GetUserDeckCard(view_deck_no, 3),
            };

            DeckOrderManager node = m_Nodes[load_count];

            // Tapping a slot opens member selection for this node's deck and the tapped slot.
            Action<int> member_select = (int card_index) =>
            {
                // 選択したデッキに遷移する
                MyPageTransControl.Instance.Trans("PartySelectMemberMenu", new MyPageTransControl.PARTY_SELECT_INFO(view_deck_no, card_index));
            };

            Action<long> detail_select = (long card_id) =>
            {
                // カードの詳細
                MyPageTransControl.Instance.Trans(
                    "UnitStatusParam",
                    new MyPageTransControl.UNIT_STATUS_INFO(
                        UnitStatusParam.ListType_GetMyUnit,
                        card_id,
                        () => { MyPageTransControl.Instance.Back(); }
                    )
                );
                
            };

            node.Set(view_deck_no, cards, member_select, detail_select);

            // Every node gets the same callback, and it refreshes the GVG deck of all nodes, so a
            // change made through one node reaches them all.
            node.m_UpdateGVGDeckAll = () => {
                m_Nodes.ForEach(x => {
                    x.UpdateGVGDeck();
                });
            };
        }

        m_Left.Initialize(max);
        m_Right.Initialize(max);

        m_IsViewLvHpAtkDef = 0;
        // Replaced on each Initialize. Each press flips the mode between 0 and 1 and applies it to
        // every non-null node.
        m_ChangeViewButton.m_Action = () =>
        {
            m_IsViewLvHpAtkDef++;
            m_IsViewLvHpAtkDef %= 2;
            m_Nodes.ForEach(x =>
            {
                if (x != null)
                {
                    x.SetViewLvHpAtkDef(m_IsViewLvHpAtkDef);
                }
            });
        };
    }

    public override bool IsInitializeEnd()
    {
        return true;
    }

    public override void Begin()
    {
        gameObject.SetActive(true);
        MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);
        MenuStatusBar.GetInstance().SetReturnBar(m_ReturnAct);
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.SelectParty);

        #region スクロールボタン

        int max = m_Nodes.Count;
        // The page indicator starts at TopDeckIndex and then follows whichever deck the
        // center-on-child scroll settles on.
        m_ScrollButton.Initialize(max);
        m_ScrollButton.Update(TopDeckIndex);

        m_Center.onCenter = (center_obj) =>
        {
            if (center_obj != null)
            {
                DeckOrderManager deck = center_obj.GetComponent<DeckOrderManager>();
                if (deck != null)
                {
                    m_ScrollButton.Update(deck.DeckIndex);
                }
            }
        };

        #endregion
        MyHelpMessage.text = dataContainer.MyHelpMessageContainer.PartyEdit;
    }

    public override bool IsBeginEnd()
    {
        return true;
    }

    public override void Terminate()
    {
        // 中央にあるデッキを取得
        DeckOrderManager center_deck = m_Center.centeredObject.GetComponent<DeckOrderManager>();
        // centeredObject must be non-null here. Its DeckIndex becomes both the first deck for the
        // next Initialize and the active quest deck.
        TopDeckIndex = center_deck.DeckIndex;
        dataContainer.QuestActiveDeckID = center_deck.DeckIndex;

        // Cleared so the indicator stops tracking the scroll while this menu is not shown.
        m_Center.onCenter = null;
    }

    public override bool IsTerminateEnd()
    {
        return true;
    }

    public override void End()
    {
        gameObject.SetActive(false);
    }

	bool PopupCheck()
	{
		if ( PopupBase.PopupBaseTotal() > 0 )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Back is ignored and false is returned while any popup is open. Otherwise the cancel sound
	/// plays and m_ReturnAct runs.
	/// </summary>
	public override bool Prev()
	{
		// ポップアップが出ている間は戻るボタンで戻らない
		if ( !PopupCheck() )
		{
			CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
			m_ReturnAct();
			return true;
		}
		return false;
	}
}
