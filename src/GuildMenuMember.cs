/*
 * Shows the current guild's member list in a scroll view that reuses a pool of six GuildMemberNode
 * objects instead of one node per member. Initialize fetches the list and the message lock times
 * from the server, and IsInitializeEnd reports false until that callback has run. Begin creates
 * the pool, builds an index array sorted by the sort type and direction saved in MyPageData, and
 * sizes the scroll content. From then on, Update derives the top visible record from the panel
 * position each frame, frees nodes outside the window and binds free nodes to newly visible
 * records. The sort popup rewrites the saved sort settings and rebuilds everything, and the
 * guild-wide message button enforces a cooldown measured from the last server update.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson.CalreTo;
using CalreTo.SummonRoad;

/// <summary>
/// ギルドメンバーメニュークラス
/// </summary>
public class GuildMenuMember : MenuBaseSingleton<GuildMenuMember> 
{
    /// <summary>ピボット</summary>
    [SerializeField] 
    private Transform m_Pivot = null;
    /// <summary>スクロールビュー</summary>
    private UIScrollView m_ScrollView = null;
    /// <summary>
    /// Its height is set to one NodeHeight per member, so it spans the whole list for the scroll
    /// view.
    /// </summary>
    [SerializeField]
    private UIWidget m_Widget = null;
    /// <summary>パネル</summary>
    private UIPanel m_Panel = null;
    /// <summary>ソート検索しているもの</summary>
    [SerializeField]
    private UISprite m_SortStringImage = null;
    /// <summary>
    /// The sort, view-mode and send actions are assigned in code; the send action is rebuilt by
    /// SetSendButton after each successful send.
    /// </summary>
    [SerializeField]
    private OnClickCallAction m_SortButton = null;
    [SerializeField]
    private OnClickCallAction m_ChangeView = null;
    [SerializeField]
    private OnClickCallAction m_SendMsg = null;

    /// <summary>表示ノード数</summary>
    private const int ViewNodeNum = 6;
    /// <summary>
    /// Vertical spacing of the rows: the record at sorted position p sits at local y = -180 * p.
    /// </summary>
    private const float NodeHeight = 180;

    /// <summary>ノードリスト</summary>
    private List<GuildMemberNode> m_Nodes;
    /// <summary>
    /// Sorted display order: entry p is the index into dataContainer.ClanMemberList of the member
    /// shown at position p.
    /// </summary>
    private int[] m_IndexList;

    /// <summary>
    /// Parallel to m_Nodes: each entry is the sorted position that node displays, or -1 when the
    /// node is free.
    /// </summary>
    private List<int> m_UseDateIndex;

    /// <summary>
    /// job_id of the local user's own entry in the list, or 0 when it is not found; every node
    /// receives it in SetNode.
    /// </summary>
    private int m_MyJob = 0;

    /// <summary>
    /// Set only from the member-fetch callback and cleared at each Initialize.
    /// </summary>
    private bool m_IsGuildMenuMember = false;

    /// <summary>メッセージ送信間隔(最大時)</summary>
    private long m_SendMsgIntervalMax = 0;
    /// <summary>メッセージ送信間隔(現在)</summary>
    private long m_SendMsgInterval = 0;
    /// <summary>現在の時間</summary>
    private float m_DateGetTime = 0f;

    /// <summary>ノード表示モード</summary>
    private int NodeViewMode = 0;

    /// <summary>戻るボタンアクション</summary>
    public System.Action m_ReturnAct = null;

    public static GuildMenuMember GetInstance()
    {
        return MenuBaseSingleton<GuildMenuMember>.GetInstance("Prefabs/MyPage/Guild/GuildMemberMenu");
    }

    /// <summary>
    /// マネージャー
    /// </summary>
    public override MenuManagerBase Manager { get { return GuildMenu.GetInstance(); } }

    /// <summary>
    /// 起動
    /// </summary>
    protected override void Awake()
    {
        // The scroll view and the panel are both taken from m_Pivot, so the pivot must carry both
        // components.
        base.Awake();
        m_Nodes = new List<GuildMemberNode>();
        m_UseDateIndex = new List<int>();

        m_ScrollView = m_Pivot.GetComponent<UIScrollView>();
        m_Panel = m_Pivot.GetComponent<UIPanel>();

        m_SortButton.m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            SortAction();
        };
        m_ChangeView.m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            ChangeViewMode();
        };

        // If the slider prefab loads, a copy is parented here keeping its local coordinates,
        // attached as the vertical scrollbar and reset to 0; without the prefab the view has no
        // scrollbar.
        UISlider bar = Resources.Load<UISlider>("Prefabs/MyPage/Common/MyPageSlider");
        if (bar != null)
        {
            UISlider gameObj = (UISlider)UnityEngine.Object.Instantiate(bar, new Vector3(452f, 26f, 0f), Quaternion.identity);
            if (gameObj != null)
            {
                gameObj.transform.SetParent(this.gameObject.transform, false);
                m_ScrollView.verticalScrollBar = gameObj;
                gameObj.value = 0;
            }
        }
        this.gameObject.SetActive(false);
    }

    #region Nodeの作成とソート、ソートボタン

    /// <summary>
    /// ノードを初期化(部屋作り)
    /// </summary>
    private void InitNodes()
    {
        // With no member list, no nodes are created and the sort title is left unchanged.
        if (dataContainer.ClanMemberList == null) return;

        GuildMemberNode base_node = (GuildMemberNode)Resources.Load<GuildMemberNode>("Prefabs/MyPage/Guild/GuildMemberNode");

        // Only missing nodes are created, up to six, so a later Begin reuses the pool until
        // Terminate destroys it.
        for (int i = m_Nodes.Count; i < ViewNodeNum; i++)
        {
            var newNode = Instantiate(base_node, Vector3.zero, Quaternion.identity) as GuildMemberNode;
            newNode.transform.SetParent(m_Pivot, false);
            m_Nodes.Add(newNode);
        }
        ResetNodes();

        SetSortBarTitle(MyPageData.m_GuildMemberSortType, MyPageData.m_GuildMemberSortDir);
    }

    /// <summary>
    /// ノードを初期化
    /// </summary>
    private void ResetNodes()
    {
        // ノード全を非アクティブに
        for (int i = 0; i < m_Nodes.Count; i++)
        {
            // Every node is hidden and marked free, so all bindings are rebuilt by the next
            // UpdateNode.
            m_Nodes[i].gameObject.SetActive(false);
        }
        m_UseDateIndex.Clear();
        for (int i = 0; i < m_Nodes.Count; i++)
        {
            m_UseDateIndex.Add(-1);
        }


        // The array starts as the identity order 0..n-1, and ListSort reorders it in place; the
        // member array itself is never reordered.
        m_IndexList = new int[dataContainer.ClanMemberList.Length];
        for (int i = 0; i < m_IndexList.Length; i++)
        {
            m_IndexList[i] = i;
        }
        ListSort();

        // The local user's entry is found by matching user_id against dataContainer.UserID.
        var me = Array.Find<ClanMemberContainer>(dataContainer.ClanMemberList, x => x.user_id == dataContainer.UserID);
        if (me != null)
        {
            m_MyJob = me.job_id;
        }
        else
        {
            m_MyJob = 0;
        }

        // With 10 members the height is 1800 and barPosY is 810, which puts the widget centre at y
        // -810, midway between row 0 at 0 and row 9 at -1620.
        m_Widget.height = (int)NodeHeight * dataContainer.ClanMemberList.Length;
        float barPosY = m_Widget.height / 2f - NodeHeight / 2;
        m_Widget.transform.localPosition = new Vector3(0, -barPosY, 0);

        // スクロールビュー再設定--
        m_ScrollView.RestrictWithinBounds( true );// スクロールの範囲設定
        m_ScrollView.UpdatePosition();
        // Lists of three or fewer members also get their scroll position reset.
        if (dataContainer.ClanMemberList.Length <= 3)
        {
            m_ScrollView.ResetPosition();
        }
    }

    /// <summary>
    /// ギルドメンバーの取得
    /// </summary>
    /// <param name="act">取得後の処理</param>
    private void GetClanMember(System.Action act = null)
    {
        // Declared null first so the lambda can give itself to PopupError.GetHandler for the
        // failure path.
        System.Action get_clan_member = null;
        get_clan_member = () =>
        {
            //通信中アイコンをセット
            WaitIcon.Go();

            dataContainer.Cm.setTask(dataContainer.Con.GetClanMember(
                        // 通信成功
                        delegate(GetClanMemberResponse getClanMemberRes)
                        {
                            Debug.Log("GetClanMember Complete.\n");
                            if (getClanMemberRes.MemberList != null)
                            {
                                // The stored list is replaced only when the response carries one;
                                // otherwise the previous list stays.
                                dataContainer.SetClanMemberList(getClanMemberRes.MemberList.ToArray());
                            }
                            // LockTime is the full interval shown in the cooldown message, and
                            // UnlockTime the remaining wait. The realtime stamp taken next lets
                            // SetSendButton subtract the time passed since this response.
                            m_SendMsgIntervalMax = getClanMemberRes.LockTime;
                            m_SendMsgInterval = getClanMemberRes.UnlockTime;

                            m_DateGetTime = Time.realtimeSinceStartup;

                            dataContainer.Cm.finish();

                            WaitIcon.Stop();

                            // The caller's action runs only after the task is finished and the
                            // icon stopped.
                            if (act != null) act();
                        },
                        //通信失敗
                        PopupError.GetHandler( get_clan_member ),
                        () => { },
                        progress => WaitIcon.Progress(progress)
                      ));
        };
        get_clan_member.Invoke();
    }

    #endregion

    #region スクロール

    /// <summary>
    /// ノードの表示状態・位置更新
    /// </summary>
    private void UpdateNode()
    {
        // Freeing comes before binding so that nodes leaving the window are available to the
        // records entering it; in the other order EnableNode could find no free node.
        int top_index = GetTopViewNodeIndex();

        DisableNode(top_index);

        EnableNode(top_index);
    }

    /// <summary>
    /// ノードの有効化
    /// </summary>
    /// <param name="top_index"></param>
    private void EnableNode(int top_index)
    {
        // そのデータが使用中かどうか判定し非アクティブノードにデータ入力
        for (int view_index = 0; view_index < m_UseDateIndex.Count; view_index++)
        {
            // Walks sorted positions from the top, one per pooled node, and stops at the end of
            // the list.
            int arridx = top_index + view_index;
            if (arridx >= m_IndexList.Length)//ソートしなおしても失われないように
            {
                return;
            }
            // ノードの持つスクロールデータレコードと現在のレコードが一致している場合。
            if (m_UseDateIndex.Exists(x => x == arridx))
			{
				continue;
			}
            else //生成
            {
                // Takes the first free node; when none is free, binding stops for this frame.
                int emptyindex = m_UseDateIndex.FindIndex(x => x == -1);
                if (emptyindex == -1)
                {
                    return;
                }
                m_UseDateIndex[emptyindex] = arridx;
                GuildMemberNode node = m_Nodes[emptyindex];
                SetNode(node, arridx);
            }
        }
    }

    /// <summary>
    /// ノードにデータを設定
    /// </summary>
    /// <param name="view_node"></param>
    /// <param name="view_data_index"></param>
    private void SetNode(GuildMemberNode view_node, int view_data_index)
    {
        // Maps the sorted position to the member index through m_IndexList before reading the
        // member.
        int dataindex = m_IndexList[view_data_index];
        // メンバーデータの取得
        ClanMemberContainer getData = dataContainer.ClanMemberList[dataindex];

        long user_id = getData.user_id;

        view_node.gameObject.SetActive(true);
        // The first callback opens the player's own profile when the tapped user_id is the local
        // user's, and otherwise opens the other player's profile by id. The second callback
        // rebuilds all rows through ResetNodes.
        view_node.Set(m_MyJob, getData,
            () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                if (user_id == dataContainer.UserBase.user_id)
                {
                    MyPageTransControl.Instance.Trans( "MyProfileMenu" , null );
                }
                else
                {
                    MyPageTransControl.Instance.Trans( "OtherProfileMenuID" , user_id );
                }
            },
            () =>
            {
                ResetNodes();
            }
        );//ボタン処理
        // Placement depends on the sorted position, not on the node's slot in the pool.
        view_node.transform.localPosition = new Vector3(0, -(NodeHeight * view_data_index), 0);
    }

    /// <summary>
    /// 非アクティブに更新
    /// </summary>
    private void DisableNode( int top_index )
    {
        // 使用しないノードのゲームオブジェクトを非アクティブ化し、使用中になっているの空きにする。
        for (int i = 0; i < m_Nodes.Count; i++)
        {
            // A node is kept only while its position lies in top..top+5; for example, with top 3
            // positions 3 to 8 stay and the others are freed. Free entries hold -1, which is below
            // any top, so they are hidden again harmlessly.
            if (m_UseDateIndex[i] < top_index || m_UseDateIndex[i] > top_index + ViewNodeNum - 1)
            {
                m_UseDateIndex[i] = -1;
                m_Nodes[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 最も上のレコードを取得
    /// </summary>
    /// <returns></returns>
    private int GetTopViewNodeIndex()
    {
        // Subtracts two row heights and divides by 180, truncating, then clamps at 0; a panel y of
        // 900 gives (900 - 360) / 180 = 3, and y 400 gives 0.
        var record = (int)(((float)(m_Panel.transform.localPosition.y) - NodeHeight - NodeHeight) / NodeHeight);
        return Math.Max(record, 0);
    }

    /// <summary>
    /// ノード表示モード切替
    /// </summary>
    private void ChangeViewMode()
    {
        //順番変更
        NodeViewMode = NodeViewMode == 0 ? 1 : 0;

        // The mode flips between 0 and 1, and only nodes currently bound to a record are told
        // about it.
        for (int i = 0; i < m_UseDateIndex.Count; i++)
        {
            if (m_UseDateIndex[i] == -1) continue;

            m_Nodes[i].ChangeView(NodeViewMode);
        }
    }

    #endregion

    #region Update

    /// <summary>
    /// Update.
    /// </summary>
    private void Update()
    {
        // Recomputes the visible window every frame while the menu is active.
        UpdateNode();
    }

    #endregion

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Initialize()
    {
        // The flag is cleared first, so IsInitializeEnd waits for this fetch even on a repeated
        // Initialize.
        m_IsGuildMenuMember = false;
        GetClanMember(() => { m_IsGuildMenuMember = true; });
    }

    public override bool IsInitializeEnd()
    {
        // Stays false until the member fetch has completed, whatever the base reports.
        if (!m_IsGuildMenuMember) return false;
        return base.IsInitializeEnd();
    }

    /// <summary>
    /// メニュー開始
    /// </summary>
    public override void Begin()
    {
        this.gameObject.SetActive(true);
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Member);

        // The node pool is built after the title and background are set, using the list fetched
        // during Initialize.
        BackGroundManager.SetBG((int)BackGroundManager.BGType.MYPAGE_GUILD);

        InitNodes();

        // A caller can set m_ReturnAct to replace the default Back action; Prev uses the same
        // choice.
        if (m_ReturnAct == null)
        {            
            MenuStatusBar.GetInstance().SetReturnBar(() =>
            {
                MyPageTransControl.Instance.Back();
            });
        }
        else
        {
            MenuStatusBar.GetInstance().SetReturnBar(m_ReturnAct);
        }

        // Rewires the send button each time the menu begins.
        SetSendButton();
    }

    private void SetSendButton()
    {
        // Sending is allowed when the rounded elapsed seconds exceed the remaining wait. For
        // example, with an UnlockTime of 120 stored at t = 1000, a press at t = 1100.4 gives 100
        // elapsed, so it is blocked with 20 seconds remaining.
        m_SendMsg.m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            float now = Time.realtimeSinceStartup;
            int pastSecond = Mathf.RoundToInt(now - m_DateGetTime);
            if (pastSecond > m_SendMsgInterval)
            {
                PopupSendMessageToGuild.Builder sendMessageToGuild = new PopupSendMessageToGuild.Builder();
                sendMessageToGuild.setSuccess(x =>
                {
                    // After a successful send, the new lock times and a fresh time stamp replace
                    // the old ones, and the button is rewired.
                    m_SendMsgIntervalMax = x.LockTime;
                    m_SendMsgInterval = x.UnlockTime;
                    m_DateGetTime = Time.realtimeSinceStartup;
                    SetSendButton();
                }).open();
            }
            else
            {
                // The message shows the full interval and the remaining wait, both formatted by
                // GetTimeStr.
                string maxstr = GetTimeStr((int)m_SendMsgIntervalMax);
                string intervalstr = GetTimeStr((int)(m_SendMsgInterval - pastSecond));
                string text = string.Format("[000000]一括送信は{0}に1回しかできません。[-]\n[000000]次回送信可能まで残り[-][FF0000]{1}[-][000000]です。[-]", maxstr, intervalstr);
                PopupMessage.Builder popup = new PopupMessage.Builder();
                popup.setText(text).addButton(PopupButton.typeOk, null).open();
            }
        };
    }

    /// <summary>
    /// Appends only the nonzero hour, minute and second parts: 3725 gives 1時間2分5秒 and 3600 gives
    /// 1時間. Zero or a negative count gives 0秒.
    /// </summary>
    private string GetTimeStr(int second)
    {
        TimeSpan ts = new TimeSpan(0, 0, second);
        string str = string.Empty;
        if (ts.Hours > 0) str += ts.Hours.ToString() + "時間";
        if (ts.Minutes > 0) str += ts.Minutes.ToString() + "分";
        if (ts.Seconds > 0) str += ts.Seconds.ToString() + "秒";
        if (ts.TotalSeconds <= 0) str += "0秒";
        return str;
    }

    /// <summary>
    /// Destroys every pooled node and empties the pool, so the next InitNodes creates six new ones.
    /// </summary>
    public override void Terminate()
    {
        for (int i = 0; i < m_Nodes.Count; i++)
        {
            Destroy(m_Nodes[i].gameObject);
        }
        m_Nodes.Clear();
    }

    /// <summary>
    /// 終了
    /// </summary>
    public override void End()
    {
        base.End();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 検索ソートのポップアップを出して、ノードを変更
    /// </summary>
    public void SortAction()
    {
        // Parallel to stringList: entry k of each array is the same choice. Each action passes a
        // sort type and a direction, where 1 is used everywhere except rank-low and joined days,
        // which pass 0.
        System.Action[] listAction =
        {
            //19:貢献度順
            () => { ListReload(19, 1); },

            //21:累計貢献度順
            () => { ListReload(21, 1); },

            //22:魔力供給値順
            () => { ListReload(22, 1); },

            //18:総合戦闘力
            () => { ListReload(18, 1); },

            //16:最終ログイン順
            () => { ListReload(16, 1); },

            //15:ランクの高い順
            () => { ListReload(15, 1); },

            //15:ランクの低い順
            () => { ListReload(15, 0); },

            //23:所属日数順
            () => { ListReload(23, 0); },

            //20:職位順
            () => { ListReload(20, 1); }
        };

        string[] stringList =
        {
            "貢献度順",
            "累計貢献度順",
            "魔力供給値順",
            "総合戦闘力順",
            "最終ログイン順",
            "ランクの高い順",
            "ランクの低い順",
            "所属日数順",
            "職位順"
        };

        // The saved type and direction are passed so the window can mark the current choice.
        CardSortWindow.Open(MyPageData.m_GuildMemberSortType, MyPageData.m_GuildMemberSortDir, listAction, stringList);
    }

    /// <summary>
    /// リロードする
    /// </summary>
    private void ListReload(int sort_type, int sort_mode)
    {
        //ソートタイプ
        MyPageData.m_GuildMemberSortType = sort_type;

        //昇順降順
        MyPageData.m_GuildMemberSortDir = sort_mode;

        // The choice is saved before rebuilding, so it carries over to later visits.
        dataContainer.save();

        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
       
        // ResetNodes rebuilds the identity order and sorts it with the new settings.
        ResetNodes();

        SetSortBarTitle(MyPageData.m_GuildMemberSortType, MyPageData.m_GuildMemberSortDir);

        CardSortWindow.Close();
    }

    private void SetSortBarTitle(int sort_type, int sort_mode)
    {
        // Sort types not listed keep the previous sprite; type 15 picks its sprite by direction.
        int id = sort_type;
        switch (id)
        {
            case 19:
                m_SortStringImage.spriteName = "tx_c_search_contribution";
                break;
            case 21:
                m_SortStringImage.spriteName = "tx_c_search_contributionall";
                break;
            case 22:
                m_SortStringImage.spriteName = "tx_c_search_magicall";
                break;
            case 18:
                m_SortStringImage.spriteName = "tx_c_search_combatall";
                break;
            case 16:
                m_SortStringImage.spriteName = "tx_c_search3_login";
                break;
            case 15:
                if (sort_mode == 0)
                {
                    m_SortStringImage.spriteName = "tx_c_search_rank2";
                }
                else
                {
                    m_SortStringImage.spriteName = "tx_c_search_rank1";
                }
                break;
            case 23:
                m_SortStringImage.spriteName = "tx_c_search_affiliation";
                break;
            case 20:
                m_SortStringImage.spriteName = "tx_c_search3_job";
                break;
        }
        // Resizes the sprite to fit whichever image was assigned.
        m_SortStringImage.MakePixelPerfect();
    }




    private void ListSort()
    {
        // An unknown sort type leaves the identity order, which is the member array's own order.
        switch (MyPageData.m_GuildMemberSortType)
        {
            case 19:
                Array.Sort<int>(m_IndexList, ContributionSort);
                break;
            case 21:
                Array.Sort<int>(m_IndexList, TotalContributionSort);
                break;
            case 22:
                Array.Sort<int>(m_IndexList, DonationSort);
                break;
            case 18:
                Array.Sort<int>(m_IndexList, UnitStrengthSort);
                break;
            case 16:
                Array.Sort<int>(m_IndexList, LoginDateSort);
                break;
            case 15:
                Array.Sort<int>(m_IndexList, RankSort);
                break;
            case 23:
                Array.Sort<int>(m_IndexList, GuildWorkingDaysSort);
                break;
            case 20:
                Array.Sort<int>(m_IndexList, JobSort);
                break;
        }
    }

    /// <summary>
    /// ソート方法:UserIDの小さい順
    /// </summary>
    private int UserIDSort(int l, int r)
    {
        // The comparers first guard against indices past the end of the list. Ties fall through a
        // chain ending in ascending user_id, which ignores the direction setting.
        if (l >= dataContainer.ClanMemberList.Length) return -1;
        if (r >= dataContainer.ClanMemberList.Length) return 1;
        return (int)(dataContainer.ClanMemberList[l].user_id - dataContainer.ClanMemberList[r].user_id);
    }

    /// <summary>
    /// ソート方法:時間
    /// </summary>
    private int LoginDateSort(int l, int r)
    {
        // Direction 0 orders by ascending time_ago and direction 1 by descending; equal values
        // fall back to contribution order.
        if (l >= dataContainer.ClanMemberList.Length) return -1;
        if (r >= dataContainer.ClanMemberList.Length) return 1;
        var memberL = dataContainer.ClanMemberList[l];
        var memberR = dataContainer.ClanMemberList[r];

        //timeagoは、近い方が大きい為、ソート逆からみる
        if (memberL.time_ago == memberR.time_ago)
        {
            return ContributionSort(l, r);
        }

        if (MyPageData.m_GuildMemberSortDir == 0)
        {
            return Math.Sign(memberL.time_ago - memberR.time_ago);
        }
        else
        {
            return Math.Sign(memberR.time_ago - memberL.time_ago);
        }
    }

    /// <summary>
    /// ソート方法:総合戦闘力
    /// </summary>
    private int UnitStrengthSort(int l, int r)
    {
        if (l >= dataContainer.ClanMemberList.Length) return -1;
        if (r >= dataContainer.ClanMemberList.Length) return 1;
        var memberL = dataContainer.ClanMemberList[l];
        var memberR = dataContainer.ClanMemberList[r];

        // Compares total_battle_param; ties fall back to contribution order.
        long lv = memberL.total_battle_param;
        long rv = memberR.total_battle_param;

        if (lv == rv)
        {
            return ContributionSort(l, r);
        }

        if (MyPageData.m_GuildMemberSortDir == 0)
        {
            return Math.Sign(lv - rv);
        }
        else
        {
            return Math.Sign(rv - lv);
        }
    }

    /// <summary>
    /// ソート方法:貢献度
    /// </summary>
    private int ContributionSort(int l, int r)
    {
        if (l >= dataContainer.ClanMemberList.Length) return -1;
        if (r >= dataContainer.ClanMemberList.Length) return 1;
        var memberL = dataContainer.ClanMemberList[l];
        var memberR = dataContainer.ClanMemberList[r];

        // Ties on cont_point fall back to user_id; direction 0 puts smaller points first and
        // direction 1 larger ones.
        if (memberL.cont_point == memberR.cont_point)
        {
            return UserIDSort(l, r);
        }

        if (MyPageData.m_GuildMemberSortDir == 0)
        {
            return memberL.cont_point - memberR.cont_point;
        }
        else
        {
            return memberR.cont_point - memberL.cont_point;
        }
    }

    /// <summary>
    /// ソート方法:貢献度合計
    /// </summary>
    private int TotalContributionSort(int l, int r)
    {
        if (l >= dataContainer.ClanMemberList.Length) return -1;
        if (r >= dataContainer.ClanMemberList.Length) return 1;
        var memberL = dataContainer.ClanMemberList[l];
        var memberR = dataContainer.ClanMemberList[r];

        // Same scheme on total_clan_point, with the sign of the difference as the result.
        if (memberL.total_clan_point == memberR.total_clan_point)
        {
            return UserIDSort(l, r);
        }

        if (MyPageData.m_GuildMemberSortDir == 0)
        {
            return Math.Sign(memberL.total_clan_point - memberR.total_clan_point);
        }
        else
        {
            return Math.Sign(memberR.total_clan_point - memberL.total_clan_point);
        }
    }

    /// <summary>
    /// ソート方法:魔力供給値
    /// </summary>
    private int DonationSort(int l, int r)
    {
        if (l >= dataContainer.ClanMemberList.Length) return -1;
        if (r >= dataContainer.ClanMemberList.Length) return 1;
        var memberL = dataContainer.ClanMemberList[l];
        var memberR = dataContainer.ClanMemberList[r];

        // Same scheme on total_equip_point.
        if (memberL.total_equip_point == memberR.total_equip_point)
        {
            return UserIDSort(l, r);
        }

        if (MyPageData.m_GuildMemberSortDir == 0)
        {
            return Math.Sign(memberL.total_equip_point - memberR.total_equip_point);
        }
        else
        {
            return Math.Sign(memberR.total_equip_point - memberL.total_equip_point);
        }
    }

    /// <summary>
    /// ソート方法:ランク
    /// </summary>
    private int RankSort(int l, int r)
    {
        if (l >= dataContainer.ClanMemberList.Length) return -1;
        if (r >= dataContainer.ClanMemberList.Length) return 1;
        var memberL = dataContainer.ClanMemberList[l];
        var memberR = dataContainer.ClanMemberList[r];

        // Direction 0 gives ascending rank, used for the rank-low choice, and direction 1
        // descending; ties fall back to contribution order.
        if (memberL.rank == memberR.rank)
        {
            return ContributionSort(l, r);
        }

        if (MyPageData.m_GuildMemberSortDir == 0)
        {
            return memberL.rank - memberR.rank;
        }
        else
        {
            return memberR.rank - memberL.rank;
        }
    }

    /// <summary>
    /// ソート方法:ギルド所属日数
    /// </summary>
    private int GuildWorkingDaysSort(int l, int r)
    {
        if (l >= dataContainer.ClanMemberList.Length) return -1;
        if (r >= dataContainer.ClanMemberList.Length) return 1;
        var memberL = dataContainer.ClanMemberList[l];
        var memberR = dataContainer.ClanMemberList[r];

        if (memberL.joined_date == memberR.joined_date)
        {
            return ContributionSort(l, r);
        }

        // Larger joined_date always comes first here, whatever the direction setting.
        return memberR.joined_date - memberL.joined_date;
    }

    /// <summary>
    /// ソート方法:ギルド職位
    /// </summary>
    private int JobSort(int l, int r)
    {
        if (l >= dataContainer.ClanMemberList.Length) return -1;
        if (r >= dataContainer.ClanMemberList.Length) return 1;
        var memberL = dataContainer.ClanMemberList[l];
        var memberR = dataContainer.ClanMemberList[r];

        if (memberL.job_id == memberR.job_id)
        {
            return ContributionSort(l, r);
        }

        // Higher job_id always comes first, whatever the direction; ties fall back to contribution
        // order.
        return memberR.job_id - memberL.job_id;
    }

    private bool PopupCheck()
    {
        // True while any popup counted by PopupBase is open.
        if (PopupBase.PopupBaseTotal() > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// With no popup open, it runs m_ReturnAct when set, otherwise Back, and returns true; with a
    /// popup open it returns false and does nothing.
    /// </summary>
    public override bool Prev()
    {
        if(!PopupCheck())
        {
            CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
            if(m_ReturnAct != null)
            {
                m_ReturnAct();
            }
            else
            {
                MyPageTransControl.Instance.Back();
            }
            return true;
        }
        return false;
    }
}
