/*
 * Lets the player change the badges equipped on one card. Initialize fetches the badge and card
 * lists, Begin copies the card's equips into a working array and wires the buttons, and slot taps,
 * list taps and the reject button edit only that copy until confirm sends all slots in one
 * request. The list is virtual: Update calls ViewUpdate each frame to bind a pool of ten nodes to
 * the seven rows under the scroll panel. Sorting reorders an index array into
 * dataContainer.UserBadgeList, not the list. m_CardData must be set before Begin.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson.CalreTo;
using CalreTo.SummonRoad;

public class UnitStatusBadge : MenuBaseSingleton<UnitStatusBadge>
{
    public static UnitStatusBadge GetInstance()
    {
        // Hands this screen's prefab path to the base singleton lookup.
        return GetInstance("Prefabs/MyPage/UnitStatus/UnitBadgeMenu");
    }

    public MenuManagerBase Manager { get { return OtherMenu.GetInstance(); } }

    [SerializeField]
    UIPanel m_Panel; 

    [SerializeField]
    UIWidget m_Plane;

    /// <summary>
    /// Size of the node pool; ViewUpdate binds at most seven of these rows at a time.
    /// </summary>
    const int ViewNodeNum = 10;

    /// <summary>
    /// Height in local units of one list row; also the plane height per badge and the step that
    /// maps the panel's scroll position to a row.
    /// </summary>
    const int NodeHeight = 148;

    /// <summary>
    /// Pooled list rows, created once by SetBadgeList and reused across rebuilds and sorts.
    /// </summary>
    List<BadgeNodeSmall> m_Nodes = new List<BadgeNodeSmall>();

    [SerializeField]
    List<UISprite> m_BadgeFrame = new List<UISprite>();

    [SerializeField]
    List<UISprite> m_BadgeImage = new List<UISprite>();

    [SerializeField]
    List<OnClickCallAction> m_BadgeClick = new List<OnClickCallAction>();

    /// <summary>
    /// Permutation of indexes into dataContainer.UserBadgeList: sorted row r shows
    /// UserBadgeList[m_LocalUserBadgeListIndex[r]].
    /// </summary>
    int[] m_LocalUserBadgeListIndex = null;

    [SerializeField]
    UILabel m_SelectBadgeName;

    [SerializeField]
    UILabel m_SelectBadgeInfo;

    [SerializeField]
    UISprite m_Cursor;

    [SerializeField]
    OnClickCallAction m_Confine;

    [SerializeField]
    OnClickCallAction m_SortButton;

    [SerializeField]
    UISprite m_SortBar;

    [SerializeField]
    ButtonCollider m_ButtonCollider;

    [SerializeField]
    OnClickCallAction m_RejectButton;

    [SerializeField]
    LeaderCardImage m_LeaderCardImage;

    /// <summary>
    /// Parallel to m_Nodes: entry i is the sorted row that node i currently shows, or -1 when the
    /// node is free.
    /// </summary>
    int[] m_ViewIndexList;

    float m_PanelBaseY;

    /// <summary>
    /// Card being edited; Begin hides the screen when it is null.
    /// </summary>
    public UserDetailCardContainer m_CardData = null;

    /// <summary>
    /// Working copy of the card's slots, one per equippable slot. An empty slot holds a container
    /// whose badge_id and user_badge_id are -1. Slot taps, list taps and the reject button change
    /// it, and confirm sends it.
    /// </summary>
    private UserBadgeContainer[] m_LocalCardBadge = null;
    /// <summary>
    /// Slot the cursor is on; list taps and the reject button write into this slot.
    /// </summary>
    private int m_SelectBadgeIndex;

    private bool m_IsGetBadgeList = false;
    /// <summary>
    /// Set by a successful equip response. Update then counts m_EquipBadgeMultiPopupInterval down
    /// before it refreshes the list and shows the result popup.
    /// </summary>
    private bool m_EquipBadgeMulti = false;
    private float m_EquipBadgeMultiPopupInterval = 0f;

    protected override void Awake()
    {
        base.Awake();

        gameObject.SetActive(false);
        // Records the panel's y before any scrolling.
        m_PanelBaseY = m_Panel.transform.localPosition.y;
    }

    public override void Initialize()
    {
        // Clears the flags so IsInitializeEnd waits for the new fetch and no earlier deferred
        // equip popup fires.
        m_IsGetBadgeList = false;
        m_EquipBadgeMulti = false;
        m_EquipBadgeMultiPopupInterval = 0f;

        Debug.Log("GetUserBadgeList Start.\n");

        // Declared as null first so the lambda can pass itself to PopupError.GetHandler as the
        // action to run again on error.
        System.Action get_user_badge_list = null;
        get_user_badge_list = () =>
        {
            WaitIcon.Go(0.8f);

            dataContainer.Cm.setTask(
            dataContainer.Con.GetUserBadgeList(
            (GetUserBadgeListRes) =>
            {
                Debug.Log("GetUserBadgeList Complete.\n");

                // Both shared lists are replaced before the flag is raised, so Begin reads the
                // fresh data.
                dataContainer.UserBadgeList = GetUserBadgeListRes.UserBadgeList.ToArray();
                dataContainer.UserCardList = GetUserBadgeListRes.UserCardList.ToArray();
                dataContainer.Cm.finish();

                WaitIcon.Stop();
                m_IsGetBadgeList = true;
            },
            PopupError.GetHandler(get_user_badge_list),
            () =>
            {
            },
            WaitIcon.Progress));
        };
        get_user_badge_list();
    }

    public override bool IsInitializeEnd()
    {
        return m_IsGetBadgeList;
    }


    public override void Begin()
    {
        if (m_CardData == null)
        {
            gameObject.SetActive(false);
            return;
        }

        // Clears the sort window reference that Prev checks.
        popup_sort = null;

		// The slot count depends on the card's rarity and awake values. It sizes the working copy
		// here, and SetBadgeCase uses it to split the frames into usable and locked ones.
		int EquipBadgeNum = MyPageData.GetEquipBadgeNum(m_CardData.rarity, m_CardData.awake);

        m_LocalCardBadge = new UserBadgeContainer[EquipBadgeNum];

        for (int i = 0; i < m_LocalCardBadge.Length; ++i)
        {
            // The array holds its own entries. Edits replace entries instead of changing the
            // containers fetched here.
            long user_badge_id = dataContainer.GetEquipUserBadgeID(m_CardData, i);

            m_LocalCardBadge[i] = dataContainer.getUserBadge(user_badge_id);
        }

        gameObject.SetActive(true);

        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.UnitStatus);

        // The return bar goes back through MyPageTransControl, as Prev does.
        MenuStatusBar.GetInstance().SetReturnBar(() =>
        {
            MyPageTransControl.Instance.Back();
        });

        m_SortButton.m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            BadgeSortAction();
        };
        
        // Reject empties the selected slot by replacing it with a fresh container whose ids are
        // -1, the empty marker checked throughout. SetBadgeCase then redraws the slots and
        // re-evaluates the confirm button.
        m_RejectButton.m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            m_LocalCardBadge[m_SelectBadgeIndex] = new UserBadgeContainer();
            m_LocalCardBadge[m_SelectBadgeIndex].user_badge_id = -1;
            m_LocalCardBadge[m_SelectBadgeIndex].badge_id = -1;
            SetBadgeCase();
        };

        SetCursor(0);
        SetBadgeCase();

        // SetBadgeList resets the index array to list order, so BadgeListSort must follow it to
        // apply the saved sort.
        SetBadgeList();

        BadgeListSort();
        BadgeSetSortBarTitle();


        // Loads the card's image by its card number.
        m_LeaderCardImage.Reload(Global.GetMImageUrl(m_CardData.cardno));

        m_Confine.m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            // The duplicate check runs first. The request is only built into a closure below and
            // is sent only when the check passes.
            bool errFlg = CheckErrorBadge();

            // The request always carries five slot values. Slots beyond this card's count, and
            // empty slots, are sent as "-1". Example: three slots with slot 1 empty give [id0,
            // "-1", id2, "-1", "-1"].
            string[] user_badge_ids = new string[5];

            for (int i = 0; i < user_badge_ids.Length; ++i)
            {
                if(i < m_LocalCardBadge.Length && m_LocalCardBadge[i].badge_id != -1)
                {
                    user_badge_ids[i] = m_LocalCardBadge[i].user_badge_id.ToString();
                }
                else
                {
                    user_badge_ids[i] = "-1";
                }
            }

            System.Action equip_badge_multi = null;
            // Uses the same self-referencing pattern as Initialize so the error handler can resend
            // the request.
            equip_badge_multi = () =>
            {
                WaitIcon.Go(0.8f);

                dataContainer.Cm.setTask(
                    dataContainer.Con.EquipBadgeMulti(user_badge_ids, m_CardData.user_card_id,
                    (EquipBadgeMultiRes) => 
                    {
                            dataContainer.Cm.finish();

                            Debug.Log("EquipBadgeMulti Complete.\n");
                            Debug.Log("EquipBadgeMulti ResCode." + EquipBadgeMultiRes.Rescode.ToString());

                            // On success the popup and the list rebuild are deferred to Update by 0.5
                            // seconds, and the wait icon stays up until then; on a failure code it
                            // is stopped at once.
                            if(EquipBadgeMultiRes.Rescode == CalreTo.SummonRoad.ResultCode.SUCCESS)
                            {
                                m_EquipBadgeMulti = true;
                                m_EquipBadgeMultiPopupInterval = 0.5f;
                                dataContainer.UserBadgeList = EquipBadgeMultiRes.UserBadgeList.ToArray();
                                dataContainer.UserCardList = EquipBadgeMultiRes.UserCardList.ToArray();
                            }
                            else
                            {
                                WaitIcon.Stop();

                                PopupError.Open();
                            }
                    }, PopupError.GetHandler(equip_badge_multi), () => {}, WaitIcon.Progress));
            };


            // A failed check shows an OK-only message popup and sends nothing.
            if (errFlg)
            {
                string message = "装備できるアーティファクトは\n1種類に付き1つまでです。";
                PopupMessage.Builder builder = new PopupMessage.Builder();
                builder.setText(message);
                builder.addButton(PopupButton.typeOk);
                builder.open();
            }
            else
            {
                equip_badge_multi();
            }
        };

    }

    /// <summary>
    /// Returns true when the edit must not be confirmed. The first pass fails on any two non-empty
    /// slots with the same badge_id; for example, slots holding badge ids 7, -1 and 7 fail. The
    /// second pass takes each slot whose badge is owned by another card and asks checkUnitBadge
    /// whether that card conflicts with what this card currently holds in the same slot.
    /// </summary>
    bool CheckErrorBadge()
    {
        bool result = false;

        for (int i = 0; i < m_LocalCardBadge.Length; ++i)
        {
            if (m_LocalCardBadge[i].badge_id == -1)
            {
                continue;
            }

            for (int j = i + 1; j < m_LocalCardBadge.Length; ++j)
            {
                if (m_LocalCardBadge[j].badge_id == -1)
                {
                    continue;
                }

                if (m_LocalCardBadge[i].badge_id == m_LocalCardBadge[j].badge_id)
                {
                    result = true;
                    return result;
                }
            }
        }
        
        // Reads this card's slots from the shared card list rather than the working copy, so
        // posBadge reflects the equips from the last server response.
        UserDetailCardContainer unit = dataContainer.getUserCardContainer(m_CardData.user_card_id);
        int[] posBadge = GetCardBadgePosList(unit);

        for (int i = 0; i < m_LocalCardBadge.Length; ++i)
        {
            // Badges already on this card, or on no card, need no cross-card check.
            if(m_CardData.user_card_id == m_LocalCardBadge[i].user_card_id ||
                m_LocalCardBadge[i].user_card_id == -1)
            {
                continue;
            }

            // posBadge has five entries, so this indexing relies on the slot count being at most
            // five.
            if (checkUnitBadge(m_LocalCardBadge[i], posBadge[i]))
            {
                result = true;
                return result;
            }
        }

        return result;
    }


    /// <summary>
    /// Gathers a card's five slot values in slot order, so index i matches working-copy slot i.
    /// </summary>
    public int[] GetCardBadgePosList(UserDetailCardContainer card)
    {
        int[] posBadge = new int[] { card.badge_pos0_id, card.badge_pos1_id, card.badge_pos2_id, card.badge_pos3_id, card.badge_pos4_id };
        return posBadge;
    }


    /// <summary>
    /// Returns true when the card that owns badge already holds pos_badge_id in a slot other than
    /// the one badge occupies. There is no conflict when the two ids match or either side is -1.
    /// Example: the badge sits in slot 2 of its owner, this card holds id 5 in the target slot, and
    /// the owner also holds id 5 in slot 0, so the result is true.
    /// </summary>
    bool checkUnitBadge(UserBadgeContainer badge, int pos_badge_id)
    {
        bool result = false;
        
        if(badge.badge_id == pos_badge_id || badge.badge_id == -1 || pos_badge_id == -1)
        {
            return result;
        }

        //既に装着している端末を持つカードがあればエラー　交換でもエラー
        UserDetailCardContainer card = dataContainer.getUserCardContainer(badge.user_card_id);
        int[] posBadge = GetCardBadgePosList(card);

        for(int i = 0; i < posBadge.Length; ++i)
        {
            if (posBadge[i] == pos_badge_id && badge.position != i)
            {
                result = true;
                return result;
            }
        }

        return result;
    }



    /// <summary>
    /// Has no range check: index must be below m_BadgeFrame.Count. Callers pass 0 or a usable slot
    /// index.
    /// </summary>
    void SetCursor( int index )
    {
        m_SelectBadgeIndex = index;

        m_Cursor.transform.localPosition = m_BadgeFrame[index].transform.localPosition;
    }

    /// <summary>
    /// Redraws the slot row from the working copy, re-arms the slot buttons, and refreshes the
    /// selection text and the confirm button. It runs after every edit to the working copy.
    /// </summary>
    void SetBadgeCase()
    {
        int EquipBadgeNum = MyPageData.GetEquipBadgeNum(m_CardData.rarity, m_CardData.awake);

        for (int i = 0; i < m_BadgeFrame.Count; ++i)
        {
            // Frames below the equippable count use one sprite and the locked frames the other.
            if (i < EquipBadgeNum)
            {
                m_BadgeFrame[i].spriteName = "tx_m_badge_btn_f1";
            }
            else
            {
                m_BadgeFrame[i].spriteName = "tx_m_badge_btn_f2";
            }
        }

        for( int i = 0; i < m_BadgeImage.Count; ++i )
        {
            // An icon is shown only for an equippable slot that exists in the working copy and is
            // not empty.
            if (i >= EquipBadgeNum)
            {
                m_BadgeImage[i].gameObject.SetActive(false);
                continue;
            }

            if (i >= m_LocalCardBadge.Length)
            {
                m_BadgeImage[i].gameObject.SetActive(false);
                continue;
            }
            
            if(m_LocalCardBadge[i].badge_id == -1)
            {
                m_BadgeImage[i].gameObject.SetActive(false);
                continue;
            }

            UserBadgeContainer userBadge = m_LocalCardBadge[i];

            m_BadgeImage[i].gameObject.SetActive(true);

            m_BadgeImage[i].spriteName = MyPageData.GetBadgeIconName(userBadge.badge_id, (int)userBadge.rarity);

            m_BadgeImage[i].MakePixelPerfect();
        }

        UpdateSelectBadgeInfo();

        // Each usable slot captures its own copy of the index for the closure. Locked slots only
        // play the tap sound and leave the cursor where it is.
        for( int i = 0; i < m_BadgeClick.Count; ++i )
        {
            if(i < EquipBadgeNum)
            {
                int index = i;
                m_BadgeClick[i].m_Action = () =>
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    SetCursor( index );
                    UpdateSelectBadgeInfo();
                };
            }
            else
            {
                m_BadgeClick[i].m_Action = () =>
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                };
            }
        }

        DoneButtonUpdate();
    }

    /// <summary>
    /// Shows the name and power of the badge in the selected slot, or blanks both when the slot is
    /// out of range or empty. The details are looked up again in the shared list by user badge id.
    /// </summary>
    void UpdateSelectBadgeInfo()
    {
        if( m_SelectBadgeIndex >= m_LocalCardBadge.Length )
        {
            m_SelectBadgeName.text = string.Empty;
            m_SelectBadgeInfo.text = string.Empty;
            return;
        }

        if (m_LocalCardBadge[m_SelectBadgeIndex].badge_id == -1)
        {
            m_SelectBadgeName.text = string.Empty;
            m_SelectBadgeInfo.text = string.Empty;
            return;
        }


        UserBadgeContainer userBadge = dataContainer.getUserBadge(m_LocalCardBadge[m_SelectBadgeIndex].user_badge_id);

        m_SelectBadgeName.text = userBadge.badge_name;
        m_SelectBadgeInfo.text = userBadge.power.ToString();
    }

    /// <summary>
    /// Builds the pool once: up to ViewNodeNum nodes, parented to the scroll panel and hidden. It
    /// then marks every node free, resets the index array to list order and sizes the plane to fit
    /// all badges.
    /// </summary>
    void SetBadgeList()
    {
        if (ViewNodeNum - m_Nodes.Count > 0)
        {
            BadgeNodeSmall BadgeNodePrefab = UnityEngine.Resources.Load<BadgeNodeSmall>("Prefabs/MyPage/UnitStatus/BadgeNodeSmall");

            for (int i = m_Nodes.Count; i < ViewNodeNum; ++i)
            {
                BadgeNodeSmall BadgeNode = (BadgeNodeSmall)Object.Instantiate(BadgeNodePrefab);
                BadgeNode.transform.parent = m_Panel.transform;
                BadgeNode.transform.localScale = Vector3.one;
                BadgeNode.transform.localPosition = Vector3.zero;
                BadgeNode.gameObject.SetActive(false);

                m_Nodes.Add(BadgeNode);
            }
        }

        m_ViewIndexList = new int[m_Nodes.Count];

        for (int i = 0; i < m_ViewIndexList.Length; ++i)
        {
            m_ViewIndexList[i] = -1;
        }

        m_LocalUserBadgeListIndex = new int[dataContainer.UserBadgeList.Length];

        for (int i = 0; i < m_LocalUserBadgeListIndex.Length; ++i)
        {
            m_LocalUserBadgeListIndex[i] = i;
        }

        // Example: 20 badges give a plane height of 2960 and a y of -1480 + 74 - 148 = -1554.
        m_Plane.height = dataContainer.UserBadgeList.Length * NodeHeight;

        float panelBaseY = (-m_Plane.height / 2 + 74) - NodeHeight;

        m_Plane.transform.localPosition = new Vector3(0f, panelBaseY, 0f);
    }

    /// <summary>
    /// Returns the first free pool node, or -1 when all of them are bound.
    /// </summary>
    int GetUnusedNodeIndex()
    {
        for (int i = 0; i < m_ViewIndexList.Length; ++i)
        {
            if (m_ViewIndexList[i] == -1)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// True when some pool node already shows the sorted row index.
    /// </summary>
    bool IsUesdNode(int index)
    {
        for (int i = 0; i < m_ViewIndexList.Length; ++i)
        {
            if (m_ViewIndexList[i] == index)
            {
                return true;
            }
        }

        return false;
    }




    /// <summary>
    /// Maps the panel's y to the first visible row. It frees the nodes whose row has left the
    /// seven-row window, then binds free nodes to the window's rows that are not yet shown.
    /// </summary>
    void ViewUpdate()
    {
        // Only the difference is truncated before the division. Example: y = 938 gives 938 - 444 =
        // 494, and 494 / 148 = 3.
        int viewStartIndex = (int)(m_Panel.transform.localPosition.y - 444.0f) / NodeHeight;
        // Keeps the start within the list's rows.
        if (viewStartIndex < 0)
        {
            viewStartIndex = 0;
        }
        else if (viewStartIndex >= dataContainer.UserBadgeList.Length)
        {
            viewStartIndex = dataContainer.UserBadgeList.Length - 1;
        }

        for (int i = 0; i < m_ViewIndexList.Length; ++i)
        {
            // Free nodes hold -1, which lies below any non-negative start, so they are hidden
            // again here as well.
            if (m_ViewIndexList[i] < viewStartIndex || m_ViewIndexList[i] >= viewStartIndex + 7)
            {
                m_ViewIndexList[i] = -1;
                m_Nodes[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < 7; ++i )
        {
            int view_index = viewStartIndex + i;

            if (view_index >= dataContainer.UserBadgeList.Length)
            {
                break;
            }

            bool isUesed = IsUesdNode(view_index);

            if (isUesed)
            {
                continue;
            }

            int unusedIndex = GetUnusedNodeIndex();

            if (unusedIndex == -1)
            {
                break;
            }
            
            System.Action OnClickAction = null;
            // The closure captures the row, not the badge, and resolves the row through the index
            // array when tapped. After a re-sort, BadgeListReload frees every node, so each node
            // is rebound to the new order on the next frame.
            OnClickAction = () =>
            {
                UserBadgeContainer UserBadgeNode = dataContainer.UserBadgeList[m_LocalUserBadgeListIndex[view_index]];

                bool errFlg = false;

                // A badge that already sits in any slot of the working copy is refused with the
                // cancel sound, so one badge cannot fill two slots.
                for (int badgeslot = 0; badgeslot < m_LocalCardBadge.Length; ++badgeslot)
                {
                    if (m_LocalCardBadge[badgeslot].user_badge_id == UserBadgeNode.user_badge_id)
                    {
                        errFlg = true;
                        break;
                    }
                }

                if (!errFlg)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                    // Replaces whatever was in the selected slot. Whether the badge came from
                    // another card is checked only at confirm.
                    m_LocalCardBadge[m_SelectBadgeIndex] = UserBadgeNode;
                    SetBadgeCase();
                    UpdateSelectBadgeInfo();
                }
                else
                {
                    CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
                }
            };

            m_Nodes[unusedIndex].gameObject.SetActive(true);
            m_Nodes[unusedIndex].Set(dataContainer.UserBadgeList[m_LocalUserBadgeListIndex[view_index]], OnClickAction);

            // Row r sits at y = -(r + 1) * 148; for example, row 3 is at -592.
            m_Nodes[unusedIndex].transform.localPosition = new Vector3(0f, -view_index * NodeHeight - NodeHeight, 0f);
            m_ViewIndexList[unusedIndex] = view_index;
        }
    }

    /// <summary>
    /// Enables the confirm button only when some working slot's user badge id differs from the
    /// card's equipped id at the same slot.
    /// </summary>
    void DoneButtonUpdate()
    {
        bool isChanged = false;

        for (int i = 0; i < m_LocalCardBadge.Length; ++i)
        {
            long equipUserBadgeID = dataContainer.GetEquipUserBadgeID(m_CardData, i);

            if (m_LocalCardBadge[i].user_badge_id != equipUserBadgeID)
            {
                isChanged = true;
                break;
            }
        }

        m_ButtonCollider.Set(isChanged);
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
        gameObject.SetActive(false);
    }

    void Update()
    {
        // Runs every frame so the bound rows follow scrolling.
        ViewUpdate();

        if (m_EquipBadgeMulti)
        {
            // Counts down the 0.5-second delay set by the equip response.
            m_EquipBadgeMultiPopupInterval -= Time.deltaTime;

            if(m_EquipBadgeMultiPopupInterval < 0f)
            {
                m_EquipBadgeMulti = false;

                WaitIcon.Stop();

                // Rebuilds the rows from the new shared badge list and re-sorts them, with
                // SetBadgeList first and BadgeListSort second.
                SetBadgeList();

                BadgeListSort();

                DoneButtonUpdate();

                PopupMessage.Builder builder = new PopupMessage.Builder();
                builder.setText("アーティファクトを変更しました。");
                builder.addButton(PopupButton.typeOk);
                builder.open();
            }
        }
    }

    /// <summary>
    /// Set when the sort window opens and cleared only in Begin; Prev checks it before going back.
    /// </summary>
    private CardSortWindow popup_sort = null;

    /// <summary>
    /// アーティファクト編集画面でのソート条件選択
    /// </summary>
    public void BadgeSortAction()
    {
        // Entry i of funcs pairs with entry i of texts. Power and Rarity each appear with
        // direction 1 and with direction 0, while Element and Protect appear only with direction
        // 1.
        System.Action[] funcs = new System.Action[]
        {
            () => { BadgeListReload( MyPageData.UserBadgeListSortType.Power, 1 ); },
            () => { BadgeListReload( MyPageData.UserBadgeListSortType.Rarity, 1 ); },
            () => { BadgeListReload( MyPageData.UserBadgeListSortType.Power, 0 ); },
            () => { BadgeListReload( MyPageData.UserBadgeListSortType.Rarity, 0 ); },
            () => { BadgeListReload( MyPageData.UserBadgeListSortType.Element, 1 ); },
            () => { BadgeListReload( MyPageData.UserBadgeListSortType.Protect, 1 ); },
        };
        string[] texts = new string[]
        {
            "魔力値の高い順",
            "品質の高い順",
            "魔力値の低い順",
            "品質の低い順",
            "属性順",
            "保護順",
        };
        
        popup_sort = CardSortWindow.Open(
            MyPageData.m_UserBadgeListSortType,
            MyPageData.m_UserBadgeListSortDir,
            funcs,
            texts
        );
    }

    /// <summary>
    /// Saves the chosen type and direction in MyPageData and persists them, then re-sorts the index
    /// array. It frees every pool node because their rows now map to different badges, and
    /// ViewUpdate rebinds them on the next frame.
    /// </summary>
    void BadgeListReload(int sort_type, int sort_mode)
    {
        MyPageData.m_UserBadgeListSortType = sort_type;
        MyPageData.m_UserBadgeListSortDir = sort_mode;
        dataContainer.save();

        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

        BadgeListSort();
        for (int i = 0; i < m_ViewIndexList.Length; ++i)
        {
            m_ViewIndexList[i] = -1;
            m_Nodes[i].gameObject.SetActive(false);
        }
        BadgeSetSortBarTitle();

        CardSortWindow.Close();
    }

    /// <summary>
    /// Power and Rarity pick the sort bar sprite by direction. Protect and Element use one sprite
    /// each, and any other type leaves the sprite as it was.
    /// </summary>
    void BadgeSetSortBarTitle()
    {
        switch (MyPageData.m_UserBadgeListSortType)
        {
            case MyPageData.UserBadgeListSortType.Power:
                if (MyPageData.m_UserBadgeListSortDir == 0)
                {
                    m_SortBar.spriteName = "tx_c_search3_mp2";
                }
                else
                {
                    m_SortBar.spriteName = "tx_c_search3_mp1";
                }
                break;
            case MyPageData.UserBadgeListSortType.Rarity:
                if (MyPageData.m_UserBadgeListSortDir == 0)
                {
                    m_SortBar.spriteName = "tx_c_search3_quality2";
                }
                else
                {
                    m_SortBar.spriteName = "tx_c_search3_quality1";
                }
                break;
            case MyPageData.UserBadgeListSortType.Protect:
                m_SortBar.spriteName = "tx_c_search3_protection";
                break;
            case MyPageData.UserBadgeListSortType.Element:
                m_SortBar.spriteName = "tx_c_search_zokusei";
                break;
        }
        m_SortBar.MakePixelPerfect();
    }


    /// <summary>
    /// Sorts only the index array: each comparer receives two indexes into
    /// dataContainer.UserBadgeList. A type that matches no case leaves the current order.
    /// </summary>
    void BadgeListSort()
    {
        switch (MyPageData.m_UserBadgeListSortType)
        {
            case MyPageData.UserBadgeListSortType.Power:
                System.Array.Sort(m_LocalUserBadgeListIndex, this.BadgeMagicPowerSort);
                break;
            case MyPageData.UserBadgeListSortType.Rarity:
                System.Array.Sort(m_LocalUserBadgeListIndex, this.BadgeQualitySort);
                break;
            case MyPageData.UserBadgeListSortType.Protect:
                System.Array.Sort(m_LocalUserBadgeListIndex, this.BadgeProtectSort);
                break;
            case MyPageData.UserBadgeListSortType.Element:
                System.Array.Sort(m_LocalUserBadgeListIndex, this.BadgeElementSort);
                break;
        }
    }

    /// <summary>
    /// Final tie-break by ascending user badge id. It never returns 0: equal ids yield 1.
    /// </summary>
    int BadgeUniqueIdSort(int l, int r)
    {
        if (dataContainer.UserBadgeList[l].user_badge_id < dataContainer.UserBadgeList[r].user_badge_id)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// Direction 0 puts lower power first; any other value puts higher power first. Equal power
    /// falls back to ascending id whatever the direction. Example: powers 30 and 50 with direction
    /// 1 put 50 first.
    /// </summary>
    int BadgeMagicPowerSort(int l, int r)
    {
        if (dataContainer.UserBadgeList[l].power == dataContainer.UserBadgeList[r].power)
        {
            return BadgeUniqueIdSort(l, r);
        }

        if (MyPageData.m_UserBadgeListSortDir == 0)
        {
            if (dataContainer.UserBadgeList[l].power < dataContainer.UserBadgeList[r].power)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
        else
        {
            if (dataContainer.UserBadgeList[r].power < dataContainer.UserBadgeList[l].power)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
    }

    /// <summary>
    /// The rarity difference decides the order, ascending for direction 0 and descending otherwise.
    /// Equal rarity falls back to the power order in the same direction.
    /// </summary>
    int BadgeQualitySort(int l, int r)
    {
        if (dataContainer.UserBadgeList[l].rarity == dataContainer.UserBadgeList[r].rarity)
        {
            return BadgeMagicPowerSort(l, r);
        }

        if (MyPageData.m_UserBadgeListSortDir == 0)
        {
            return dataContainer.UserBadgeList[l].rarity - dataContainer.UserBadgeList[r].rarity;
        }
        else
        {
            return dataContainer.UserBadgeList[r].rarity - dataContainer.UserBadgeList[l].rarity;
        }
    }

    /// <summary>
    /// Higher protect always comes first, whatever the direction. Ties fall back to the power
    /// order, which does follow the direction.
    /// </summary>
    int BadgeProtectSort(int l, int r)
    {
        if (dataContainer.UserBadgeList[l].protect == dataContainer.UserBadgeList[r].protect)
        {
            return BadgeMagicPowerSort(l, r);
        }

        return dataContainer.UserBadgeList[r].protect - dataContainer.UserBadgeList[l].protect;
    }

    /// <summary>
    /// Orders by badge_id, ascending for direction 0 and descending otherwise; the sort window
    /// offers only direction 1. Equal ids fall back to the power order.
    /// </summary>
    int BadgeElementSort(int l, int r)
    {
        if (dataContainer.UserBadgeList[l].badge_id == dataContainer.UserBadgeList[r].badge_id)
        {
            return BadgeMagicPowerSort(l, r);
        }

        if (MyPageData.m_UserBadgeListSortDir == 0)
        {
            if (dataContainer.UserBadgeList[l].badge_id < dataContainer.UserBadgeList[r].badge_id)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
        else
        {
            if (dataContainer.UserBadgeList[r].badge_id < dataContainer.UserBadgeList[l].badge_id)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
    }

    /// <summary>
    /// Refreshed by PopupCheck just before Prev reads it.
    /// </summary>
    bool m_PopupWindowOpen = false;

    /// <summary>
    /// Marks a popup as open when popup_sort is set or the popup count is above zero.
    /// </summary>
    void PopupCheck()
    {
        if(popup_sort == null && !RoughlyCheck_IsAlertWindowOpen())
        {
            m_PopupWindowOpen = false;
        }
        else
        {
            m_PopupWindowOpen = true;
        }
    }

    bool RoughlyCheck_IsAlertWindowOpen()
    {
        if (PopupBase.PopupBaseTotal() > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Back input leaves the screen only when PopupCheck finds no popup; in that case it plays the
    /// cancel sound and returns true. Otherwise it returns false and the screen stays.
    /// </summary>
    public override bool Prev()
    {
        PopupCheck();
        if (!m_PopupWindowOpen)
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            MyPageTransControl.Instance.Back();
            return true;
        }

        return false;
    }
}
