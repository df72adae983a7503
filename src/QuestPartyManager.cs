/*
 * Builds one party page: a row of five small card views, where the first four show the cards of
 * deck m_DeckIndex and the fifth shows the support user's card, plus a deck number and a summed sp
 * total. A caller gets a page from GetInstance, sets m_DeckIndex and ViewAction, and then calls
 * Initialize with a Mode. Initialize creates any missing card views, fills each slot through
 * SetCard or SetDummyCard, and switches between the Round1 node and the number node. In GVG mode
 * each card also gets stat offsets based on its element.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson.CalreTo;
using CalreTo.SummonRoad;

public class QuestPartyManager : MonoBehaviour
{
    /// <summary>
    /// Values run in order from 0: Normal 0, Raid 1, GVG 2, Round1 3, Story 4, Musou 5.
    /// </summary>
    public enum Mode
    {
        Normal = 0,
        Raid,
        GVG,
        Round1,
        Story,
		Musou
    }

    public const string PrefabPath = "Prefabs/MyPage/Quest/QuestPartyNode";

    public int m_DeckIndex;

    /// <summary>
    /// Every card's click handler reads this property when the click happens, not when the handler
    /// is built. It can therefore be set or replaced after Initialize, and a click while it is null
    /// does nothing.
    /// </summary>
    public System.Action<long> ViewAction {set; get;}

    /// <summary>
    /// Index 0 displays the deck number and index 1 displays the sp total, so the serialized list
    /// needs at least two entries.
    /// </summary>
    [SerializeField]
    private List<AtlasNumber> m_AtlasNumber = new List<AtlasNumber>();

    /// <summary>
    /// SetCard reads this to decide whether GVG offsets apply, which is why Initialize stores it
    /// before any card is set.
    /// </summary>
    private Mode m_Mode;

    private List<CardSmall> m_Items;

    [SerializeField]
    private Transform m_ItemPivot;

    [SerializeField]
    private Transform m_NodeNo;

    [SerializeField]
    private Transform m_Round1;

    //--------------------------------------
    private void Awake()
    {
        // Initialize and SetCardNode need this list to exist, so it is created here rather than
        // lazily.
        m_Items = new List<CardSmall>();
    }

    //--------------------------------------
    public static QuestPartyManager GetInstance(Transform parent = null)
    {
        QuestPartyManager asset = Resources.Load<QuestPartyManager>(PrefabPath);
        QuestPartyManager manager = (QuestPartyManager)GameObject.Instantiate(asset);
        // With worldPositionStays false, the prefab keeps its local position, rotation and scale
        // relative to the new parent. A null parent places it at the scene root.
        manager.transform.SetParent(parent, false);
        return manager;
    }

    //--------------------------------------
    public void Initialize(Mode mode = Mode.Normal)
    {
        // Reuses the card views already made, so calling Initialize again, as a menu does on each
        // Begin, does not add duplicates.
        this.SetCardNode();

        this.m_Mode = mode;

        // Raid and Musou show the killer icon. Only Story passes the story flag, and only to the
        // four deck slots, because the support slot ignores it.
        bool is_killer = (mode == Mode.Raid || mode == Mode.Musou);
        bool is_story_killer = (mode == Mode.Story);
        int sp = 0;
        // Slots 0 to 3 are the deck members. An empty slot is hidden and adds nothing to sp. For
        // example, deck cards with sp 10, 20, none and 30, plus a support with 15, give a total of
        // 75.
        for(int i=0; i<4; i++)
        {
            CardSmall it_n = m_Items[i];
            UIDragScrollView scrollview_n = it_n.gameObject.SafeGetComponent<UIDragScrollView>();
            UserDetailCardContainer ucard_n = dataContainer.GetUserDeckCard(this.m_DeckIndex, i);
            if(null != ucard_n)
            {
                it_n.enabled = true;
                // In Round1 the deck slots use the dummy view, while the support slot below still
                // goes through the normal SetCard.
                if(m_Mode == Mode.Round1) {
                    this.SetDummyCard(it_n, ucard_n);
                } else {
                    this.SetCard(it_n, ucard_n, is_killer, is_story_killer);
                }
                sp += ucard_n.sp;
            }
            else
            {
                it_n.Hide();
            }
        }

        {
            CardSmall leader_card = m_Items[4];
            SupportUserListContainer su_container = dataContainer.SupportUser;
            // The support slot is filled without a null check, so SupportUser must be set before
            // Initialize.
            this.SetCard(leader_card, su_container, is_killer);
            sp += su_container.sp;
        }
        {
            // Shown one-based: deck index 0 displays as 1.
            int index = this.m_DeckIndex + 1;
            m_AtlasNumber[0].m_Value = index;
            m_AtlasNumber[1].m_Value = sp;
        }

        m_Round1.gameObject.SetActive(m_Mode == Mode.Round1);
        m_NodeNo.gameObject.SetActive(m_Mode != Mode.Round1);
    }

    //--------------------------------------
    private void SetCardNode()
    {
        Vector2[] pivots = new Vector2[]{
            new Vector2(-321.0f,-5.0f),
            new Vector2(-159.0f,-5.0f),
            new Vector2(3.0f,-5.0f),
            new Vector2(164.0f,-5.0f),
            new Vector2(328.0f,-5.0f),
        };
        // Starts at the current count so that only missing views are created. Each new view is
        // parented to m_ItemPivot at the matching local position, so that list index i always sits
        // at position i.
        for(int i=m_Items.Count; i<pivots.Length; i++)
        {
            CardSmall card_s = CardSmall.GetInstance(m_ItemPivot);
            card_s.transform.localPosition = new Vector3(pivots[i].x, pivots[i].y);
            m_Items.Add(card_s);
        }
    }

    //--------------------------------------
    private void SetDummyCard(CardSmall card_s, UserDetailCardContainer user_card)
    {
        System.Action<long> selected_action = null;
        {
            selected_action = (long card_id)=> {
                if(null != this.ViewAction)
                {
                    this.ViewAction(card_id);
                }
            };
        }

        UIDragScrollView scrollview_n = card_s.gameObject.SafeGetComponent<UIDragScrollView>();
        // The same forwarding handler is passed for all three callbacks, so every kind of
        // selection reports the card id to ViewAction.
        card_s.ViewPartyDummy(
            user_card,
            this.m_DeckIndex,
            selected_action,
            selected_action,
            selected_action
        );
    }

    //--------------------------------------
    private void SetCard(CardSmall card_s, UserDetailCardContainer user_card, bool is_kille_icon = false, bool is_story_killer = false)
    {
        System.Action<long> selected_action = null;
        {
            selected_action = (long card_id)=> {
                if(null != this.ViewAction)
                {
                    this.ViewAction(card_id);
                }
            };
        }

        UIDragScrollView scrollview_n = card_s.gameObject.SafeGetComponent<UIDragScrollView>();
        card_s.ViewParty(
            user_card,
            this.m_DeckIndex,
            selected_action,
            selected_action,
            selected_action,
            is_kille_icon,
            is_story_killer
        );

        // The offset is the card's last stat multiplied by the matching percent, negated for the
        // down element and cast to int, which truncates toward zero. For example, last_hp 1234
        // with percent 0.1 gives 123, or -123 for the down element. If both elements match, the
        // down branch runs second and wins. If neither matches, zeros are sent.
        if (this.m_Mode == Mode.GVG)
        {
            float _param_hp = 0.0f;
            float _param_atk = 0.0f;
            float _param_def = 0.0f;

            if (user_card.elementType == dataContainer.up_unit_element)
            {
                _param_hp = user_card.last_hp * dataContainer.up_unit_percent;
                _param_atk = user_card.last_atk * dataContainer.up_unit_percent;
                _param_def = user_card.last_def * dataContainer.up_unit_percent;
            }

            if (user_card.elementType == dataContainer.down_unit_element)
            {
                _param_hp = -(user_card.last_hp * dataContainer.down_unit_percent);
                _param_atk = -(user_card.last_atk * dataContainer.down_unit_percent);
                _param_def = -(user_card.last_def * dataContainer.down_unit_percent);
            }

            card_s.SetAddParams(
                new [] {
                    (int)_param_hp,
                    (int)_param_atk,
                    (int)_param_def,
                });
        }
    }

    //--------------------------------------
    private void SetCard(CardSmall card_s, SupportUserListContainer support_card, bool is_kille_icon = false)
    {
        System.Action<long> selected_action = null;
        {
            selected_action = (long card_id)=> {
                if(null != this.ViewAction)
                {
                    this.ViewAction(card_id);
                }
            };
        }

        UIDragScrollView scrollview_n = card_s.gameObject.SafeGetComponent<UIDragScrollView>();
        card_s.ViewSupport(
            support_card,
            selected_action,
            selected_action,
            selected_action,
            is_kille_icon,
            false
        );

        // Same GVG offset rule as the deck-card overload, applied to the support card's stats.
        if (this.m_Mode == Mode.GVG)
        {
            float _param_hp = 0.0f;
            float _param_atk = 0.0f;
            float _param_def = 0.0f;

            if (support_card.elementType == dataContainer.up_unit_element)
            {
                _param_hp = support_card.last_hp * dataContainer.up_unit_percent;
                _param_atk = support_card.last_atk * dataContainer.up_unit_percent;
                _param_def = support_card.last_def * dataContainer.up_unit_percent;
            }

            if (support_card.elementType == dataContainer.down_unit_element)
            {
                _param_hp = -(support_card.last_hp * dataContainer.down_unit_percent);
                _param_atk = -(support_card.last_atk * dataContainer.down_unit_percent);
                _param_def = -(support_card.last_def * dataContainer.down_unit_percent);
            }

            card_s.SetAddParams(
                new [] {
                    (int)_param_hp,
                    (int)_param_atk,
                    (int)_param_def,
                });
        }
    }
}
