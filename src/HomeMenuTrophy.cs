/*
 * Shows the user's trophies as a scrolling list backed by a pool of ten TrophyNode objects, and
 * claims trophy rewards. Initialize requests the list into dataContainer.TrophyList, and
 * IsInitializeEnd waits for the response flag. Begin creates the pool, sizes the scroll plane and
 * resets scrolling. Each frame, Update first frees nodes whose row has left the five-row window,
 * then assigns free nodes to visible rows, with m_NodeUseDataID holding each node's row or -1.
 * Claiming a reward replaces TrophyList from the response and rebuilds the list through
 * ReloadList.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson.CalreTo;

public class HomeMenuTrophy : MenuBaseSingleton<HomeMenuTrophy>
{
    private List<TrophyNode> m_TrophyList = new List<TrophyNode>();

    /// <summary>
    /// Size of the node pool; Begin creates it once and keeps it for later openings.
    /// </summary>
    private const int NodeNum = 10;

    /// <summary>
    /// Rows filled per frame, starting at the top index; the remaining pool nodes stay free.
    /// </summary>
    private const int ViewNodeNum = 5;

    /// <summary>
    /// Kept parallel to m_TrophyList: entry i is the TrophyList index that node i shows, or -1 when
    /// node i is free.
    /// </summary>
    private List<int> m_NodeUseDataID = new List<int>();

    private Action m_ReturnAction;

    /// <summary>
    /// Vertical pitch of one row, used both to place rows and to convert scroll position into a row
    /// index.
    /// </summary>
    private const float m_NodeHeight = 146.0f;

    /// <summary>
    /// Starting local position of the pivot, captured in Awake as the reference for
    /// GetViewTopDataIndex.
    /// </summary>
    private Vector3 m_PanelBasePos;

    [SerializeField]
    private Transform m_Pivot;

    [SerializeField]
    private UIWidget m_Plane;

    [SerializeField]
    private UIScrollView m_ScrollView;

    private bool m_IsResponsData;              //レスポンスが帰ってきてるかどうか
    private bool m_PopupWindowOpen; //ポップアップウィンドウが開いているかどうか

    public Action ReturnAction
    {
        get { return m_ReturnAction; }
        set { m_ReturnAction = value; }
    }

    public static HomeMenuTrophy GetInstance()
    {
        return GetInstance("Prefabs/MyPage/Home/TrophyMenu");
    }

    public override MenuManagerBase Manager
    {
        get { return HomeMenuManager.GetInstance(); }
    }

    protected override void Awake()
    {
        base.Awake();
        this.gameObject.SetActive(false);
        ReturnAction = () =>
        {
            MyPageTransControl.Instance.Back();
        };

        // Taken before any scrolling, so later offsets are measured from the initial layout.
        m_PanelBasePos = m_Pivot.localPosition;
    }

    public override void Initialize()
    {
        // Reset so IsInitializeEnd reports false until this request returns.
        m_IsResponsData = false;
        //API通信　ここから---------------
        Action get_user_trophy = null;
        // Self-reference lets PopupError.GetHandler retry the same request.
        get_user_trophy = () =>
        {
            WaitIcon.Go();
            dataContainer.Cm.setTask(
                dataContainer.Con.GetUserTrophyList(
                (CalreTo.SummonRoad.GetUserTrophyListResponse GetUserTrophyListRes) =>
                {
                    Debug.Log("GetUserTrophyListRes Complete.\n");
                    dataContainer.TrophyList = GetUserTrophyListRes.TrophyList.ToArray();

                    dataContainer.Cm.finish();
                    WaitIcon.Stop();
                    m_IsResponsData = true;
                },
                PopupError.GetHandler(get_user_trophy),
                () =>
                {
                },
                WaitIcon.Progress)
            );
        };
        //------------------------
        //リスト取得
        //------------------------
        get_user_trophy();
    }

    public override bool IsInitializeEnd()
    {
        // True only after the trophy list response has been stored.
        return m_IsResponsData;
    }
    //ここまで-------------

    public override void Begin()
    {
        this.gameObject.SetActive(true);
        //------------------
        //ノードの初期化
        //------------------

        //------------------
        //ノード生成
        //------------------
        if (NodeNum - m_TrophyList.Count > 0)
        {
            // The prefab is loaded only when the pool is short; new nodes are parented under the
            // pivot with their scale reset to one.
            TrophyNode baseNode = Resources.Load<TrophyNode>("Prefabs/MyPage/Home/TrophyNode");
            for (int i = m_TrophyList.Count; i < NodeNum; i++)
            {
                TrophyNode node = (TrophyNode)GameObject.Instantiate(baseNode);
                node.transform.parent = m_Pivot;
                node.transform.localScale = Vector3.one;
                m_TrophyList.Add(node);
                m_NodeUseDataID.Add(-1);
            }
        }

        // All nodes are freed and hidden, so the next Update lays out rows afresh.
        for (int i = 0; i < m_TrophyList.Count; i++)
        {
            m_TrophyList[i].gameObject.SetActive(false);
            m_NodeUseDataID[i] = -1;
        }

        //------------------
        //共通ステータスバー
        //------------------
        MenuStatusBar.GetInstance().SetMoneyJuelBar_Return(ReturnAction);

        //------------------
        //スクロール用のあたり判定を生成
        //------------------
        m_Plane.height = (int)m_NodeHeight * dataContainer.TrophyList.Length;
        // With 10 trophies the height is 1460, so the plane is placed at y 730-73 = 657.
        int height = m_Plane.height / 2 - 73; //たぶん73は一番上と一番下が見切れないように
        //localPositionだからマイナスにするといろいろまずい
        m_Plane.transform.localPosition = new Vector3(0, height, 0);
        m_ScrollView.ResetPosition();

        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Trophy);
    }

    /// <summary>
    /// 見える範囲内のノードをアクティブにする
    /// </summary>
    private void UpdateActive()
    {
        //-------------------
        //テーブルのトップindex取得
        //-------------------
        int top_index = GetViewTopDataIndex();

        // Fills up to five rows, from top_index to top_index+4.
        for (int i = 0; i < ViewNodeNum; i++)
        {
            //------------
            //表示するindexの決定
            //------------
            int set_index = top_index + i;

            //------------
            //範囲外チェック
            //------------
            if (set_index < 0)
            {
                // A negative index means the view is above the first row, so that slot is skipped.
                continue;
            }

            //----------------------------
            //表示範囲内のindexをセットしているかどうか
            //----------------------------
            if (IsViewDataIndex(set_index))
            {
                // Rows already shown by some node are left as they are.
                continue;
            }

            //------------------
            //空いているIndex取得
            //------------------
            int free_index = GetFreeIndex();
            if (free_index == -1)
            {
                // With no free node, nothing more can be placed this frame.
                return;
            }

            //--------------
            //設定値の範囲チェック
            //--------------
            if (set_index >= dataContainer.TrophyList.Length)
            {
                // Past the end of the list, so every later slot is past it too and the loop ends.
                return;
            }
            if (free_index >= m_NodeUseDataID.Count)
            {
                return;
            }

            //------------
            //設定
            //------------

            int record_id = dataContainer.TrophyList[set_index].record_id;

            Action click = null;
            // Self-reference so a failed reward request can be retried by the error handler.
            click = () =>
            {
                WaitIcon.Go();
                dataContainer.Cm.setTask(
                    dataContainer.Con.GetUserTrophyReward(
                    record_id,
                    (CalreTo.SummonRoad.GetUserTrophyRewardResponse GetUserTrophyRewardRes) =>
                    {
                        Debug.Log("GetUserTrophyReward Complete.\n");
                        // The list is replaced before Rescode is checked, so a nonzero code still
                        // updates the data.
                        dataContainer.TrophyList = GetUserTrophyRewardRes.TrophyList.ToArray();

                        dataContainer.Cm.finish();
                        WaitIcon.Stop();
                        // On success the list is rebuilt and the scroll clamped, returning to the
                        // start with three rows or fewer, before the reward popup opens.
                        if (GetUserTrophyRewardRes.Rescode == 0)
                        {
                            //DB更新
                            ReloadList();
                            m_ScrollView.RestrictWithinBounds(true);
                            m_ScrollView.UpdatePosition();

                            if (dataContainer.TrophyList.Length <= 3)
                            {
                                m_ScrollView.ResetPosition();
                            }

                            string message = "" + GetUserTrophyRewardRes.RewardName + "を受け取りました。" + "\n" + "プレゼントボックスを確認してください。";
                            PopupMessage.Builder builder = new PopupMessage.Builder();
                            builder.setText(message).addButton(PopupButton.typeOk).open();
                        }
                        else
                        {
                            PopupError.Open();
                        }
                    },
                    PopupError.GetHandler(click),
                    () =>
                    {
                    },
                    WaitIcon.Progress)
                );
            };
            m_NodeUseDataID[free_index] = set_index;
            m_TrophyList[free_index].Set(dataContainer.TrophyList[set_index], click);
            // Rows run upward here: row 3 sits at y 438.
            m_TrophyList[free_index].transform.localPosition = new Vector3(0, m_NodeHeight * set_index, 0);
        }
    }

    /// <summary>
    /// 見えない範囲内のノードを非アクティブにする
    /// </summary>
    private void UpdateNonActive()
    {
        //-------------------
        //テーブルのトップindex取得
        //-------------------
        int top_index = GetViewTopDataIndex();

        // Frees every assigned node whose row is outside top_index to top_index+4.
        for (int i = 0; i < m_NodeUseDataID.Count; i++)
        {
            //空いているものは次へ
            if (m_NodeUseDataID[i] == -1)
            {
                continue;
            }

            //範囲外の物は開放
            if (m_NodeUseDataID[i] < top_index || m_NodeUseDataID[i] >= top_index + ViewNodeNum)
            {
                m_NodeUseDataID[i] = -1;
                m_TrophyList[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 見えているindexに対応しているかどうか
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private bool IsViewDataIndex(int index)
    {
        for (int i = 0; i < m_NodeUseDataID.Count; i++)
        {
            if (m_NodeUseDataID[i] == index)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// テーブルのスクロール座標から、今のトップのデータIndexをはじき出す
    /// </summary>
    /// <returns></returns>
    private int GetViewTopDataIndex()
    {
        //中央が基準点
        float pos_y = m_Pivot.localPosition.y + (m_PanelBasePos.y + m_NodeHeight);
        // Adds the base y and one row to the pivot y and divides by the row height, truncating
        // toward zero, then negates: pivot -500 with base 0 gives -354/146 = -2, so row 2.
        int line_index = (int)(pos_y / m_NodeHeight);

        line_index = -line_index;
        return line_index;
    }

    /// <summary>
    /// 空いているノードインデックス番台を出力
    /// </summary>
    /// <returns></returns>
    private int GetFreeIndex()
    {
        // Returns the first free node, or -1 when every node is in use.
        for (int i = 0; i < m_NodeUseDataID.Count; i++)
        {
            if (m_NodeUseDataID[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// リストを再構築する
    /// </summary>
    private void ReloadList()
    {
        // Frees all nodes, resizes and moves the plane like Begin does, then calls UpdateActive so
        // rows appear at once.
        for (int i = 0; i < m_TrophyList.Count; i++)
        {
            m_TrophyList[i].gameObject.SetActive(false);
            m_NodeUseDataID[i] = -1;
        }
        m_Plane.height = (int)m_NodeHeight * dataContainer.TrophyList.Length;
        int height = m_Plane.height / 2 - 73; //上下真ん中から表示するから全体長さ/2-あたり判定から73はおかしいとおもう
        //localPositionだからマイナスにするといろいろまずい
        m_Plane.transform.localPosition = new Vector3(0, height, 0);
        UpdateActive();
    }

    public override void End()
    {
        // Restores the default back action, discarding any replacement set through ReturnAction.
        ReturnAction = () =>
        {
            MyPageTransControl.Instance.Back();
        };
        this.gameObject.SetActive(false);
    }

    void Update()
    {
        // Freeing runs first, so UpdateActive has nodes available for newly visible rows.
        UpdateNonActive();
        UpdateActive();
    }

    //------------------keyEscape処理--------------------
    /// <summary>
    /// ポップアップウィンドウが開いているか調べる
    /// </summary>
    void PopupCheck()
    {
        bool Flag;
        // Any open PopupBase counts as an open alert window.
        Flag = RoughlyCheck_IsAlertWindowOpen(); //大まかなポップアップをとる。
        if (Flag)
        {
            //アラートウィンドウが開いている
            m_PopupWindowOpen = true;
        }
        else
        {
            m_PopupWindowOpen = false;
        }
    }

    /// <summary>
    /// 大まかなポップアップをとる。
    /// </summary>
    /// <returns></returns>
    bool RoughlyCheck_IsAlertWindowOpen()
    {
        if (PopupBase.PopupBaseTotal() > 0)
        {
            return true;
        }
        return false;
    }

    public override bool Prev()
    {
        // The back key closes the menu only when no popup is open; otherwise it returns false and
        // does nothing.
        PopupCheck();

        if (m_PopupWindowOpen == false)
        {
            //SEを鳴らす
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL); //SE

            // Awake and End both set this to MyPageTransControl.Instance.Back.
            m_ReturnAction();
            return true;
        }
        return false;
    }
    //ここまで------------------keyEscape処理--------------------
}
